/*
 * Returns one page of admin log rows as gbk XML for a logged-in admin session. Optional filters on
 * admin name, IP, log type, day and text form one shared where fragment. That fragment is used
 * first by a count query and then by the paged row query. The count goes out in a result2 element
 * for paging, followed by one result element per row, newest first. Without the session, a single
 * pseudo-row with a login notice and runType -2 is returned.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;


public partial class getDB_getAdminLog : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string result = "<?xml version='1.0' encoding='gbk'?><root>";
        if (Session["adminLogin"] != null && Session["adminLogin"].ToString() == "yes")
        {
            string showNum = Request.QueryString["showNum"] ?? "15";
            string adminName    = Request.QueryString["adminName"] ?? "";
            string runIP    = Request.QueryString["runIP"] ?? "";
            string logType  = Request.QueryString["adminLogType"] ?? "-1";
            string runTime  = Request.QueryString["runTime"] ?? "";
            string runInfo  = Request.QueryString["runInfo"] ?? "";
            string pageNum = Request.QueryString["pageNum"] ?? "1";
            int intShowNum = 20;
            int intPageNum = 1;
            int sign = 0;
            // TryParse writes 0 to its out value when parsing fails, so a non-numeric showNum or
            // pageNum yields 0 rather than the initial 20 or 1.
            int.TryParse(showNum, out intShowNum);
            int.TryParse(pageNum, out intPageNum);

            DataSet ds = null;
            string conditionSql = "";
            // "where 1=1" lets every filter start with " and", whether or not an earlier filter
            // was added.
            string strSql = string.Format("select * from adminLog where 1=1");
            string strSqlCount = string.Format("select count(*) from adminLog where 1=1");
            if (adminName != "")
            {
                conditionSql += string.Format(" and adminName='{0}'", EscapeSql(adminName));

            }
            if (runIP != "")
            {
                conditionSql += string.Format(" and runIP='{0}'", EscapeSql(runIP));

            }
            int intLogType;
            // The default "-1" means all types, and a non-numeric value is also ignored.
            if (logType != "-1" && int.TryParse(logType, out intLogType))
            {
                conditionSql += string.Format(" and runType={0}", intLogType);
            }
            if (runTime != "")
            {
                // The filter covers 24 hours starting at the parsed date-time, with both bounds
                // formatted by the current culture.
                DateTime  dtBegin = Convert.ToDateTime(runTime);
                DateTime  dtEnd = dtBegin.AddDays(1);
                conditionSql += string.Format(" and runTime>='{0}' and runTime<'{1}'", dtBegin, dtEnd);
            }
            if (runInfo != "")
            {
                conditionSql += string.Format(" and runInfo like '%{0}%'", EscapeSql(runInfo));

            }
            strSqlCount += conditionSql;
              
            LanbeDexConnMySqlDB connMySqlDB = new LanbeDexConnMySqlDB();

            int recordCount     = Convert.ToInt32(connMySqlDB.getAValue(strSqlCount));

            //count值，用于分页控制
            result += "<result2>";
            result += string.Format("<count>{0}</count>", recordCount);            
            result += "</result2>";
            
            // This is the row offset for MySQL's limit. pageNum 3 with showNum 15 gives sign 30,
            // so "limit 30,15" returns rows 31 to 45 of the sorted result.
            sign=((intPageNum-1)*intShowNum);
            strSql = strSql + conditionSql + string.Format(" order by runTime desc limit {0},{1}", sign, intShowNum);

            ds = connMySqlDB.getMySqlDataSet(strSql);

            
            for (int k = 0, n = ds.Tables[0].Rows.Count; k < n; k++)
            {
                result += "<result>";
                result += string.Format("<id>{0}</id>", ds.Tables[0].Rows[k]["id"].ToString());
                result += string.Format("<adminName>{0}</adminName>", ds.Tables[0].Rows[k]["adminName"].ToString());
                result += string.Format("<runIP>{0}</runIP>", ds.Tables[0].Rows[k]["runIP"].ToString());
                result += string.Format("<runType>{0}</runType>", ds.Tables[0].Rows[k]["runType"].ToString());
                result += string.Format("<runInfo>{0}</runInfo>", ds.Tables[0].Rows[k]["runInfo"].ToString());
                result += string.Format("<runTime>{0}</runTime>", ds.Tables[0].Rows[k]["runTime"].ToString());
                result += "</result>";
            }  
            
        }
        else
        {
            // This fixed pseudo-row has the same shape as real rows, with runType -2, and tells
            // the client to log in again.
            result += "<result>";
            result += string.Format("<id>{0}</id>", "0");
            result += string.Format("<adminName>{0}</adminName>", "操作");
            result += string.Format("<runIP>{0}</runIP>", "超时");
            result += string.Format("<runType>{0}</runType>", "-2");
            result += string.Format("<runInfo>{0}</runInfo>", "请重新登录!!!!!!!!!!!!!!!!!!!!");
            result += string.Format("<runTime>{0}</runTime>", "--");
            result += "</result>";
        }
        result += "</root>";

        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset="gbk";
        Response.Write(result);
        Response.End();
    }

    /// <summary>
    /// Doubles backslashes and single quotes so MySQL reads them as literal characters inside the
    /// quoted string; for example, a'b\c becomes a''b\\c.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
    
}
