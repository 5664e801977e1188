/*
 * Returns up to 100 undeleted movies whose names contain a search text, as an XML list of IDs and
 * names. The text is URL-decoded and trimmed. Lengths from 1 to 19 run the query, and anything
 * else returns an empty root element.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

public partial class m_hiddenSearch : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("<?xml version='1.0' encoding='gb2312'?><root>");

        LanbeDexConnMySqlDB LanbeDexConnDB = new LanbeDexConnMySqlDB();

        // Without txt the default "0" is searched, so a bare request lists names containing 0.
        string txt = Request.QueryString["txt"] ?? "0";

        // QueryString values are already decoded once, so this second decode turns %2541 in the
        // URL into A.
        txt = Server.UrlDecode(txt);
        txt = txt.Trim();
        
        string sqlStr = "select movieID,movieName from movie_m where IsDelete=false";

        if (txt.Length > 0 && txt.Length < 20)
        {
            sqlStr += string.Format(" and movieName like '%{0}%'", txt.Replace("\\", "\\\\").Replace("'", "''"));
            sqlStr += " limit 100";
            DataSet dSet = LanbeDexConnDB.getMySqlDataSet(sqlStr);

            int iCount = dSet.Tables[0].Rows.Count;

            if (iCount > 0)
            {

                string movieID = "";
                string moviename = "";

                for (int i = 0; i < iCount; i++)
                {
                    sb.AppendLine("<movie>");

                    movieID = dSet.Tables[0].Rows[i]["movieID"].ToString();
                    sb.AppendLine(string.Format("<movieID>{0}</movieID>", movieID));

                    moviename = dSet.Tables[0].Rows[i]["movieName"].ToString();
                    sb.AppendLine(string.Format("<movieName>{0}</movieName>", System.Security.SecurityElement.Escape(moviename)));

                    sb.AppendLine("</movie>");
                }
            }
        }

        sb.AppendLine("</root>");
        // The XML replaces whatever the page had buffered, and Response.End stops the request so
        // no page markup follows.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312";
        Response.Write(sb);
        Response.End();
    }
}
