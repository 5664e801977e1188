/*
 * Returns every row of the cachesite table as a GBK-encoded XML document, with one cacheSite
 * element per row. Only a session whose adminLogin value is "yes" gets the rows. Any other session
 * gets just a fixed result/msg element. The XML is built up in a single string, closed with
 * </root> on both paths, and then written as the whole response.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;

public partial class getCacheSiteInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //先拼接到xml节点
        string xmlmsg = "<?xml version='1.0' encoding='gbk'?><root>";

        // These hold the current row's values and are overwritten on every pass of the loop.
        string id = "";
        string siteName = "";
        string isOpenHit = "";
        string isOpenDownload = "";
        string cacheTheMiniNum = "";
        string isClean = "";
        string httphost = "";

        // The connection object is created before the session check, so it exists even when the
        // request is rejected.
        LanbeDexConnMySqlDB conn = new LanbeDexConnMySqlDB();

        if (Session["adminLogin"] != null && Session["adminLogin"].ToString() == "yes")
        {
            DataSet dsSiteinfo = conn.getMySqlDataSet("select * from cachesite");
            // If the table has no rows, the response is just the declaration followed by
            // <root></root>.
            for (int k = 0; k < dsSiteinfo.Tables[0].Rows.Count; k++)
            {
                id = dsSiteinfo.Tables[0].Rows[k]["id"].ToString();
                siteName = dsSiteinfo.Tables[0].Rows[k]["siteName"].ToString();
                isOpenHit = dsSiteinfo.Tables[0].Rows[k]["isOpenHit"].ToString();
                isOpenDownload = dsSiteinfo.Tables[0].Rows[k]["isOpenDownLoad"].ToString();
                cacheTheMiniNum = dsSiteinfo.Tables[0].Rows[k]["cacheTheMiniNum"].ToString();
                isClean = dsSiteinfo.Tables[0].Rows[k]["isClean"].ToString();

                httphost = dsSiteinfo.Tables[0].Rows[k]["httphost"].ToString();

                xmlmsg += "<cacheSite>";
                xmlmsg += string.Format("<id>{0}</id>", id);
                xmlmsg += string.Format("<siteName>{0}</siteName>", siteName);
                xmlmsg += string.Format("<isOpenHit>{0}</isOpenHit>", isOpenHit);
                xmlmsg += string.Format("<isOpenDownLoad>{0}</isOpenDownLoad>", isOpenDownload);
                xmlmsg += string.Format("<cacheTheMiniNum>{0}</cacheTheMiniNum>", cacheTheMiniNum);
                xmlmsg += string.Format("<isClean>{0}</isClean>", isClean);
                xmlmsg += string.Format("<httphost>{0}</httphost>", httphost);
                xmlmsg += "</cacheSite>";
            }
        }
        else
        {
            xmlmsg += "<result><msg>操作超时！</msg></result>";
        }

        xmlmsg += "</root>";

        // Clear discards anything the page has already buffered, so only the XML is sent, and
        // Charset matches the gbk declaration. End stops the page from writing any further output.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gbk";
        Response.Write(xmlmsg);
        Response.End();
    }
}
