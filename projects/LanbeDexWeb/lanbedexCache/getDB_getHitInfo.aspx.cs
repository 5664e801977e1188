/*
 * Returns a page of hit-log entries, each joined to its cached file and site, as GBK-encoded XML
 * for an admin session. Filters from the query string form one WHERE suffix that is shared by a
 * count query and a paged select ordered by hit time. The count goes in <result2><count> and each
 * hit in a <result> element carrying file name, size, site name, client IP and hit time. A request
 * without an admin session gets a single placeholder <result> that holds a re-login message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using LanbeDexSqlDBSitesX;
using System.Net.NetworkInformation;
using System.Security.Cryptography;

public class getDB_getHitInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Opened here and closed once, after either branch.
        string xmlStr = "<?xml version='1.0' encoding='gbk'?><root>";

        // Only the exact string "yes" under adminLogin grants access.
        if (Session["adminLogin"] != null
            && Session["adminLogin"].ToString() == "yes")
        {
            // Absent parameters take the defaults shown, and "" or "-1" means no filter. A present
            // but empty siteID is not "-1", so it filters on ''.
            string showNumStr = Request.QueryString["showNum"] ?? "20";
            string fileName = Request.QueryString["fileName"] ?? "";
            string siteID = Request.QueryString["siteID"] ?? "-1";
            string userIP = Request.QueryString["userIP"] ?? "";
            string hitTimeStr = Request.QueryString["hitTime"] ?? "";
            string pageNumStr = Request.QueryString["pageNum"] ?? "1";
            int showNum = 20;
            int pageNum = 1;
            int startNum = 0;

            // A failed parse sets the out value to 0 rather than leaving the default, so
            // non-numeric text yields showNum 0 or pageNum 0.
            Int32.TryParse(showNumStr, out showNum);
            Int32.TryParse(pageNumStr, out pageNum);

            DataSet ds = null;

            string secTerms = "";
            // Three-way join: hitLog.fileID links each hit to its cachechildmovie row, and the
            // last two dot-separated labels of srvhost link that row to cacheSite.httphost. A file
            // with several hits therefore appears once per hit.
            string sql = string.Format("select fi.*,cs.siteName,hl.userIP,hl.hitTime from cachechildmovie as fi,cacheSite as cs,hitLog as hl where fi.cachefileID=hl.fileID and SUBSTRING_INDEX(fi.srvhost,'.',-2)=cs.httphost");
            string sqlCount = string.Format("select count(*) from cachechildmovie as fi,cacheSite as cs,hitLog as hl where fi.cachefileID=hl.fileID and SUBSTRING_INDEX(fi.srvhost,'.',-2)=cs.httphost");
            if (fileName != "")
            {
                // EscapeSql leaves % and _ untouched, so they still act as LIKE wildcards.
                secTerms += string.Format(" and fi.fileName like '%{0}%'", EscapeSql(fileName));
            }
            if (siteID != "-1")
            {
                // Matches against the host suffix, so siteID must be an httphost string.
                secTerms += string.Format(" and SUBSTRING_INDEX(fi.srvhost,'.',-2)='{0}'", EscapeSql(siteID));
            }

            if (userIP != "")
            {
                // Exact match on the stored address text.
                secTerms += string.Format(" and hl.userIP='{0}'", EscapeSql(userIP));

            }
            if (hitTimeStr != "")
            {
                // Throws on unparseable text, which is not caught here. The window runs from the
                // parsed moment for one day, and both bounds are formatted with the current
                // culture.
                DateTime sDT = Convert.ToDateTime(hitTimeStr);
                DateTime eDT = sDT.AddDays(1);
                secTerms += string.Format(" and hl.hitTime>='{0}' and hl.hitTime<'{1}'", sDT, eDT);
            }
            sqlCount += secTerms;
            LanbeDexConnMySqlDB conn = new LanbeDexConnMySqlDB();
            // Counted before paging so the total ignores pageNum and showNum.
            int countRes = Convert.ToInt32(conn.getAValue(sqlCount));

            xmlStr += "<result2>";
            xmlStr += string.Format("<count>{0}</count>", countRes);
            xmlStr += "</result2>";

            // For example, pageNum 2 and showNum 20 give startNum 20, so "limit 20,20" returns
            // hits 21 to 40.
            startNum = (pageNum - 1) * showNum;
            sql += secTerms + string.Format(" order by hl.hitTime desc limit {0},{1}", startNum, showNum);
            ds = conn.getMySqlDataSet(sql);

            int rowCount = ds.Tables[0].Rows.Count;
            for (int i = 0; i < rowCount; i++)
            {
                xmlStr += "<result>";
                // Text values are XML-escaped; fileSize and hitTime are written as plain ToString
                // output.
                xmlStr += string.Format("<fileName>{0}</fileName>", System.Security.SecurityElement.Escape(ds.Tables[0].Rows[i]["fileName"].ToString()));
                xmlStr += string.Format("<fileSize>{0}</fileSize>", ds.Tables[0].Rows[i]["fileSize"].ToString());
                xmlStr += string.Format("<siteName>{0}</siteName>", System.Security.SecurityElement.Escape(ds.Tables[0].Rows[i]["siteName"].ToString()));
                xmlStr += string.Format("<userIP>{0}</userIP>", System.Security.SecurityElement.Escape(ds.Tables[0].Rows[i]["userIP"].ToString()));
                xmlStr += string.Format("<hitTime>{0}</hitTime>", ds.Tables[0].Rows[i]["hitTime"].ToString());
                xmlStr += "</result>";
            }
        }
        else
        {
            // Mirrors the element names of a real row so the client can parse the placeholder the
            // same way.
            xmlStr += "<result>";
            xmlStr += string.Format("<fileName>{0}</fileName>", "操作超时请重新登录！！！");
            xmlStr += string.Format("<fileSize>{0}</fileSize>", "0");
            xmlStr += string.Format("<siteName>{0}</siteName>", "--");
            xmlStr += string.Format("<userIP>{0}</userIP>", "--");
            xmlStr += string.Format("<hitTime>{0}</hitTime>", "操作超时请重新登录！！！");
            xmlStr += "</result>";
        }
        xmlStr += "</root>";

        // Replaces buffered page output with the XML alone and ends the response.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gbk";
        Response.Write(xmlStr);
        Response.End();
    }

    /// <summary>
    /// Doubles each backslash and single quote so the value can sit inside a '...' literal; input
    /// a'b becomes a''b.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
}
