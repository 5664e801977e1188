/*
 * Returns one page of cached-file records as GBK-encoded XML, but only to a session whose
 * adminLogin value is "yes". Query-string parameters become a single WHERE suffix that is appended
 * to both a count query and a paged select, so the reported total and the returned rows use the
 * same filters. The total goes in a <result2><count> element and each row in its own <result>
 * element. Without an admin session, the response holds one placeholder <result> whose cacheType
 * is -2. EscapeSql prepares the free-text values before they go inside quoted literals.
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

public class getDB_getFileInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The root element is opened here and closed once, after whichever branch runs, so both
        // the data reply and the placeholder reply are well-formed.
        string xmlStr = "<?xml version='1.0' encoding='gbk'?><root>";

        // A missing key, or any value other than the exact string "yes", falls through to the
        // placeholder reply.
        if (Session["adminLogin"] != null
            && Session["adminLogin"].ToString() == "yes")
        {
            // An absent parameter gets its default, and "-1" or "" means no filter. A parameter
            // that is present but empty is not "-1", so siteID= or disk= adds a filter that
            // compares against ''.
            string showNumStr = Request.QueryString["showNum"] ?? "20";
            string fileName = Request.QueryString["fileName"] ?? "";
            string siteID = Request.QueryString["siteID"] ?? "-1";
            string disk = Request.QueryString["disk"] ?? "-1";
            string cacheTypeID = Request.QueryString["cacheTypeID"] ?? "-1";
            string cacheTimeStr = Request.QueryString["cacheTime"] ?? "";
            string pageNumStr = Request.QueryString["pageNum"] ?? "1";
            int showNum = 20;
            int pageNum = 1;
            int startNum = 0;

            // TryParse writes 0 into its out argument when parsing fails, so non-numeric text
            // replaces the defaults of 20 and 1 with 0.
            Int32.TryParse(showNumStr, out showNum);
            Int32.TryParse(pageNumStr, out pageNum);

            DataSet ds = null;

            // Shared by both queries; each condition starts with " and" so it can follow the join
            // condition directly.
            string secTerms = "";
            // SUBSTRING_INDEX with -2 keeps everything after the second-to-last dot, so a srvhost
            // of a.b.c is matched against a cacheSite httphost of b.c.
            string sql = string.Format("select fi.*,cs.siteName from cachechildmovie as fi,cacheSite as cs where SUBSTRING_INDEX(fi.srvhost,'.',-2)=cs.httphost");
            string sqlCount = string.Format("select count(*) from cachechildmovie as fi,cacheSite as cs where SUBSTRING_INDEX(fi.srvhost,'.',-2)=cs.httphost");
            if (fileName != "")
            {
                // Substring match. EscapeSql handles only backslashes and quotes, so any % or _
                // typed by the user still acts as a LIKE wildcard.
                secTerms += string.Format(" and fi.fileName like '%{0}%'", EscapeSql(fileName));
            }
            if (siteID != "-1")
            {
                // siteID is compared with the two-label host suffix, so callers must pass an
                // httphost value, not a numeric key.
                secTerms += string.Format(" and SUBSTRING_INDEX(fi.srvhost,'.',-2)='{0}'", EscapeSql(siteID));
            }
            if (disk != "-1")
            {
                secTerms += string.Format(" and fi.disk='{0}'", EscapeSql(disk));

            }
            if (cacheTypeID != "-1")
            {
                int cacheType = 0;
                // A non-numeric cacheTypeID becomes 0; the value is inserted unquoted as an
                // integer.
                Int32.TryParse(cacheTypeID, out cacheType);
                secTerms += string.Format(" and fi.cacheType={0}", cacheType);

            }
            if (cacheTimeStr != "")
            {
                // Convert.ToDateTime throws on text it cannot parse, and nothing here catches
                // that. The bounds are written with DateTime's default current-culture formatting
                // and cover exactly 24 hours from the parsed moment.
                DateTime sDT = Convert.ToDateTime(cacheTimeStr);
                DateTime eDT = sDT.AddDays(1);
                secTerms += string.Format(" and fi.cacheTime>='{0}' and fi.cacheTime<'{1}'", sDT, eDT);
            }
            sqlCount += secTerms;

            LanbeDexConnMySqlDB conn = new LanbeDexConnMySqlDB();
            // The count is taken before the page is fetched, so the total covers every matching
            // row and not just the requested page.
            int countRes = Convert.ToInt32(conn.getAValue(sqlCount));
            xmlStr += "<result2>";
            xmlStr += string.Format("<count>{0}</count>", countRes);
            xmlStr += "</result2>";

            // Turns the 1-based page number into an offset: pageNum 3 with showNum 20 gives
            // startNum 40, so "limit 40,20" returns matches 41 to 60.
            startNum = (pageNum - 1) * showNum;
            // Rows are ordered newest first by cacheTime.
            sql += secTerms + string.Format(" order by fi.cacheTime desc limit {0},{1}", startNum, showNum);
            ds = conn.getMySqlDataSet(sql);

            int rowCount = ds.Tables[0].Rows.Count;
            for (int i = 0; i < rowCount; i++)
            {
                xmlStr += "<result>";
                // Text columns go through SecurityElement.Escape, while the numeric columns and
                // cacheTime are written with plain ToString.
                xmlStr += string.Format("<fileName>{0}</fileName>", System.Security.SecurityElement.Escape(ds.Tables[0].Rows[i]["fileName"].ToString()));
                xmlStr += string.Format("<fileSize>{0}</fileSize>", ds.Tables[0].Rows[i]["fileSize"].ToString());
                xmlStr += string.Format("<siteName>{0}</siteName>", System.Security.SecurityElement.Escape(ds.Tables[0].Rows[i]["siteName"].ToString()));
                xmlStr += string.Format("<disk>{0}</disk>", System.Security.SecurityElement.Escape(ds.Tables[0].Rows[i]["disk"].ToString()));
                xmlStr += string.Format("<cacheType>{0}</cacheType>", ds.Tables[0].Rows[i]["cacheType"].ToString());
                xmlStr += string.Format("<hitCount>{0}</hitCount>", ds.Tables[0].Rows[i]["hitCount"].ToString());
                xmlStr += string.Format("<cacheTime>{0}</cacheTime>", ds.Tables[0].Rows[i]["cacheTime"].ToString());
                xmlStr += string.Format("<cachefileID>{0}</cachefileID>", ds.Tables[0].Rows[i]["cachefileID"].ToString());
                xmlStr += "</result>";
            }
        }
        else
        {
            // The placeholder keeps the element names of a real row, so the client can parse it
            // the same way; cacheType -2 marks it.
            xmlStr += "<result>";
            xmlStr += string.Format("<fileName>{0}</fileName>", "操作超时请重新登录！");
            xmlStr += string.Format("<fileSize>{0}</fileSize>", "0");
            xmlStr += string.Format("<siteName>{0}</siteName>", "--");
            xmlStr += string.Format("<disk>{0}</disk>", "--");
            xmlStr += string.Format("<cacheType>{0}</cacheType>", "-2");
            xmlStr += string.Format("<hitCount>{0}</hitCount>", "--");
            xmlStr += string.Format("<cacheTime>{0}</cacheTime>", "操作超时请重新登录！！！");
            xmlStr += string.Format("<cachefileID>{0}</cachefileID>", "--");
            xmlStr += "</result>";
        }
        xmlStr += "</root>";

        // Clear discards any page markup already buffered, so the body holds only the XML. End
        // stops further page processing once the XML has been written.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gbk";
        Response.Write(xmlStr);
        Response.End();
    }

    /// <summary>
    /// Doubles each backslash and each single quote; for example, O'a\b becomes O''a\\b. Null input
    /// would throw, but every caller defaults its value with ??.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
}
