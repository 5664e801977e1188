/*
 * Returns the runInfo rows of the last hour, with upload and download flow, as gb2312 XML. The
 * data is sent only when the session's adminLogin is "yes"; otherwise the root is empty. Rows come
 * oldest first: the first supplies startDateTime, and each adds a result with its minute and flows
 * scaled down by 1024*1024.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class getRun_1 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string xmlmsg = "<?xml version='1.0' encoding='gb2312'?><root>";

        if (Session["adminLogin"] != null && Session["adminLogin"].ToString() == "yes")
        {
            LanbeDexConnMySqlDB xjMySql = new LanbeDexConnMySqlDB();
            DataSet ds = null;

            DateTime nowTime = Convert.ToDateTime(xjMySql.testTimeStr);
            DateTime preTime = nowTime.AddHours(-1);

            // The lower bound is one hour back, cut to the minute, so at 14:35:50 it becomes
            // 13:35.
            string preStr = preTime.ToString("yyyy-MM-dd HH:mm");

            string sqlstr = string.Format("select * from runInfo where runTime<='{0}' and runTime>='{1}' order by runTime asc", nowTime, preStr);

            ds = xjMySql.getMySqlDataSet(sqlstr);

            int liu_count = ds.Tables[0].Rows.Count;

            DateTime theTime = nowTime;
            double up_float = 0;
            double down_float = 0;

            for (int i = 0; i < liu_count; i++)
            {
                theTime = Convert.ToDateTime(ds.Tables[0].Rows[i]["runTime"].ToString());

                if (i == 0)
                {
                    xmlmsg += "<startDateTime>";
                    xmlmsg += string.Format("<year>{0}</year>", theTime.Year.ToString());
                    xmlmsg += string.Format("<month>{0}</month>", theTime.Month.ToString());
                    xmlmsg += string.Format("<day>{0}</day>", theTime.Day.ToString());
                    xmlmsg += string.Format("<hour>{0}</hour>", theTime.Hour.ToString());
                    xmlmsg += string.Format("<second>{0}</second>", theTime.Second.ToString());
                    xmlmsg += "</startDateTime>";
                }
                up_float = Convert.ToDouble(ds.Tables[0].Rows[i]["flow_up"].ToString());
                down_float = Convert.ToDouble(ds.Tables[0].Rows[i]["flow_down"].ToString());

                xmlmsg += "<result>";
                xmlmsg += string.Format("<dateTime>{0}</dateTime>", theTime.ToString("yyyy-MM-dd HH:mm"));
                // Dividing by 1024*1024 and rounding to two places turns 1572864 into 1.5 and
                // 3145728 into 3.
                xmlmsg += string.Format("<flow_up>{0}</flow_up>", Math.Round((up_float / (1024 * 1024)),2).ToString());
                xmlmsg += string.Format("<flow_down>{0}</flow_down>", Math.Round((down_float / (1024 * 1024)),2).ToString());
                xmlmsg += "</result>";
            }
        }

        xmlmsg += "</root>";

        // Clear drops any buffered output and End stops the page, so the reply holds only this
        // XML.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312";
        Response.Write(xmlmsg);
        Response.End();
    }
}
