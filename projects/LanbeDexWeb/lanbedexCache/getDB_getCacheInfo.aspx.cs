/*
 * Returns one page of cache download records as gbk XML for a logged-in admin session. Each record
 * joins cachedownload to cachelog by cacheID, and to cacheSite by the last two labels of the
 * download's host. Optional filters on file name, user IP, site, disk, log type and day build one
 * where fragment. The count query and the paged row query share that fragment. The count is sent
 * in result2 for paging, then one result element per row, newest log time first.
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


public partial class getDB_getCacheInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string result = "<?xml version='1.0' encoding='gbk'?><root>";
        if (Session["adminLogin"] != null && Session["adminLogin"].ToString() == "yes")
        {
            string showNum = Request.QueryString["showNum"] ?? "20";
            string fileName = Request.QueryString["fileName"] ?? "";
            string userIP = Request.QueryString["userIP"] ?? "";
            string siteID = Request.QueryString["siteID"] ?? "-1";
            string disk  = Request.QueryString["disk"] ?? "-1";
            string typeID = Request.QueryString["typeID"] ?? "-1";
            string cacheTime = Request.QueryString["cacheTime"] ?? "";
            string pageNum = Request.QueryString["pageNum"] ?? "1";
            int intShowNum = 20;
            int intPageNum = 1;
            int sign = 0;
            // A non-numeric showNum or pageNum becomes 0, because TryParse resets its out value on
            // failure.
            int.TryParse(showNum, out intShowNum);
            int.TryParse(pageNum, out intPageNum);

            DataSet ds = null;
            string conditionSql = "";
            string strSql = string.Format("select ci.userIP,ci.filename,ci.MovieSize,ci.disk,cl.type,cl.logTime,cs.siteName from cachedownload as ci,cacheSite as cs,cachelog as cl where ci.cacheID=cl.cacheID and SUBSTRING_INDEX(ci.httphost,'.',-2)=cs.httphost");
            string strSqlCount = string.Format("select count(*) from cachedownload as ci,cacheSite as cs,cachelog as cl where ci.cacheID=cl.cacheID and SUBSTRING_INDEX(ci.httphost,'.',-2)=cs.httphost");
            if (fileName != "")
            {
                conditionSql += string.Format(" and ci.filename like '%{0}%'", EscapeSql(fileName));

            }
            if (userIP != "")
            {
                conditionSql += string.Format(" and ci.userIP='{0}'", EscapeSql(userIP));

            }
            // siteID is compared with that same two-label host, so the client sends a domain
            // string here, not a number.
            if (siteID != "-1")
            {
                conditionSql += string.Format(" and SUBSTRING_INDEX(ci.httphost,'.',-2)='{0}'", EscapeSql(siteID));

            }
            if (disk != "-1")
            {
                conditionSql += string.Format(" and ci.disk='{0}'", EscapeSql(disk));

            }

            int intTypeID;
            if (typeID != "-1" && int.TryParse(typeID, out intTypeID))
            {
                conditionSql += string.Format(" and cl.type={0}", intTypeID);

            }
            if (cacheTime != "")
            {
                // The filter covers the 24 hours starting at the parsed date-time, with both
                // bounds formatted by the current culture.
                DateTime dtBegin = Convert.ToDateTime(cacheTime);
                DateTime dtEnd = dtBegin.AddDays(1);
                conditionSql += string.Format(" and cl.logTime>='{0}' and cl.logTime<'{1}'", dtBegin, dtEnd);
               
            }
            strSqlCount += conditionSql;
              
            LanbeDexConnMySqlDB connMySqlDB = new LanbeDexConnMySqlDB();

            int recordCount = Convert.ToInt32(connMySqlDB.getAValue(strSqlCount));

            //count值，用于分页控制
            result += "<result2>";
            result += string.Format("<count>{0}</count>", recordCount);            
            result += "</result2>";
            
            // This is the offset for limit: page 2 with 20 per page gives sign 20, so "limit
            // 20,20" returns rows 21 to 40.
            sign = ((intPageNum - 1) * intShowNum);
            strSql = strSql + conditionSql + string.Format(" order by cl.logTime desc limit {0},{1}", sign, intShowNum);

            ds = connMySqlDB.getMySqlDataSet(strSql);

            
            for (int k = 0, n = ds.Tables[0].Rows.Count; k < n; k++)
            {
                result += "<result>";
                // SecurityElement.Escape replaces <, >, &, quotes and apostrophes with XML
                // entities, so stored text keeps the element well-formed.
                result += string.Format("<fileName>{0}</fileName>", System.Security.SecurityElement.Escape(ds.Tables[0].Rows[k]["filename"].ToString()));
                result += string.Format("<fileSize>{0}</fileSize>", System.Security.SecurityElement.Escape(ds.Tables[0].Rows[k]["movieSize"].ToString()));
                result += string.Format("<siteName>{0}</siteName>", System.Security.SecurityElement.Escape(ds.Tables[0].Rows[k]["siteName"].ToString()));
                // disk is reused here for each row's value, and an empty value is replaced with a
                // single space before it is written.
                disk=ds.Tables[0].Rows[k]["disk"].ToString();
                if (disk == "")
                {
                    disk = " ";
                }
                result += string.Format("<disk>{0}</disk>", System.Security.SecurityElement.Escape(disk));
                result += string.Format("<type>{0}</type>", ds.Tables[0].Rows[k]["type"].ToString());
                result += string.Format("<userIP>{0}</userIP>", System.Security.SecurityElement.Escape(ds.Tables[0].Rows[k]["userIP"].ToString()));
                result += string.Format("<logTime>{0}</logTime>", ds.Tables[0].Rows[k]["logTime"].ToString());  
                result += "</result>";
            }  
            
        }
        else
        {
            // This pseudo-row has the row shape and type -2, and carries the login-again notice in
            // place of data.
            result += "<result>";
            result += string.Format("<fileName>{0}</fileName>", "请重新登录！！！！！");
            result += string.Format("<fileSize>{0}</fileSize>", "--");
            result += string.Format("<siteName>{0}</siteName>", "--");
            result += string.Format("<disk>{0}</disk>", "--");
            result += string.Format("<type>{0}</type>", "-2");
            result += string.Format("<userIP>{0}</userIP>", "操作超时");
            result += string.Format("<logTime>{0}</logTime>", "请重新登录！！！");
            result += "</result>";
        }
        result += "</root>";

        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gbk";
        Response.Write(result);
        Response.End();
    }

    /// <summary>
    /// Doubles backslashes and single quotes so MySQL reads them as literal characters inside the
    /// quoted string; a'b\c becomes a''b\\c.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
    
}
