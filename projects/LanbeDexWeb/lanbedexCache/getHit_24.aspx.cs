/*
 * Returns hour-by-hour hit counts from hitLog for the last 24 hours as gb2312 XML. The data is
 * sent only when the session's adminLogin is "yes"; otherwise the reply is an empty root element.
 * Rows are grouped by hour and sorted ascending, so the first row supplies startDateTime, and each
 * row adds a result holding its hour and count.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class getHit_24 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string xmlmsg = "<?xml version='1.0' encoding='gb2312'?><root>";


        if (Session["adminLogin"] != null && Session["adminLogin"].ToString() == "yes")
        {
            LanbeDexConnMySqlDB xjMySql = new LanbeDexConnMySqlDB();
            DataSet ds = null;

            DateTime nowTime = Convert.ToDateTime(xjMySql.testTimeStr);
            // Going back 23 hours and cutting to the hour gives 24 hourly buckets. At 14:35 the
            // lower bound is 15:00 the previous day, so the buckets run from 15 through 14.
            DateTime preTime = nowTime.AddHours(-23);

            string preStr = preTime.ToString("yyyy-MM-dd HH");

            string sqlstr = string.Format("select count(*) as hitCount,hitTime from hitLog where hitTime<='{0}' and hitTime>='{1}' group by DATE_FORMAT(hitTime,'%Y-%m-%d %H') order by hitTime asc", nowTime, preStr);

            ds = xjMySql.getMySqlDataSet(sqlstr);

            int liu_count = ds.Tables[0].Rows.Count;

            DateTime theTime = nowTime;
            for (int i = 0; i < liu_count; i++)
            {
                theTime = Convert.ToDateTime(ds.Tables[0].Rows[i]["hitTime"].ToString());

                if (i == 0)
                {
                    xmlmsg += "<startDateTime>";
                    xmlmsg += string.Format("<year>{0}</year>", theTime.Year.ToString());
                    xmlmsg += string.Format("<month>{0}</month>", theTime.Month.ToString());
                    xmlmsg += string.Format("<day>{0}</day>", theTime.Day.ToString());
                    xmlmsg += string.Format("<hour>{0}</hour>", theTime.Hour.ToString());
                    xmlmsg += "</startDateTime>";
                }

                xmlmsg += "<result>";
                xmlmsg += string.Format("<dateTime>{0}</dateTime>", theTime.ToString("yyyy-MM-dd HH"));
                xmlmsg += string.Format("<dtCount>{0}</dtCount>", ds.Tables[0].Rows[i]["hitCount"].ToString());
                xmlmsg += "</result>";
            }
        }
        
        xmlmsg += "</root>";

        // Clear drops any buffered output and End stops the page lifecycle, so only this XML
        // reaches the client.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312";
        Response.Write(xmlmsg);
        Response.End();
    }
}
