/*
 * Builds two HTML table bodies from the database on every request, postbacks included. The first
 * lists the five newest cached files. The second lists downloads whose State is '1' and whose host
 * matches a site. Each row gets a 1-based index, a shortened file name with the full name as
 * tooltip, a size formatted by con.GetDiskSizeString, and text from the joined cacheSite row. Both
 * fragments go into ViewState under fixed keys before the title is set.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public class DataRecordPage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LanbeDexConnMySqlDB con = new LanbeDexConnMySqlDB();

        string sql = "";
        // SUBSTRING_INDEX(f.srvhost,'.',-2) keeps the last two dot-separated labels, so host a.b.c
        // matches a cacheSite httphost of b.c; files with no matching site are left out.
        sql = string.Format("select f.fileName,f.fileSize,c.siteName,f.disk,f.cacheType,f.cacheTime from cachechildmovie as f,cacheSite as c where SUBSTRING_INDEX(f.srvhost,'.',-2)=c.httphost order by f.cacheTime desc limit 5");
        DataSet ds = null;
        ds = con.getMySqlDataSet(sql);
        // With no rows the loop is skipped and an empty string is stored, so the page gets no
        // table rows.
        int cnt = ds.Tables[0].Rows.Count;

        string fileName="";
        string tmpfileName2;
        string tmpfilename;
        string cacheType;
        int filenameLen=0;
        string cacheHtmlStr = "";

        long finishsize = 0;

        for (int i = 0; i < cnt; i++)
        {
            fileName = ds.Tables[0].Rows[i]["fileName"].ToString();
            // A NULL fileSize becomes an empty string, and Convert.ToInt64 throws a
            // FormatException on it, ending the request with an error.
            finishsize = Convert.ToInt64(ds.Tables[0].Rows[i]["fileSize"].ToString());
            filenameLen = fileName.Length;
            // Names over 16 characters keep their first and last eight with an ellipsis between,
            // e.g. abcdefghijklmnopqrst (20) shows as abcdefgh...mnopqrst; a 16-character name is
            // shown whole.
            if (filenameLen > 16)
            {
                tmpfileName2 = fileName.Substring(0, 8);
                tmpfilename = fileName.Substring(filenameLen - 8, 8);
                fileName = tmpfileName2 + "..." + tmpfilename;

            }
            else
            {
                fileName = fileName;
            }

            cacheType = ds.Tables[0].Rows[i]["cacheType"].ToString();
            // Only the exact string 0 picks the first label; any other value, including the empty
            // string from a NULL column, picks the second.
            if (cacheType=="0")
            {
                cacheType = "下载缓存";
            }
            else
            {
                cacheType = "导入缓存";
            }

            // Rows with an even index, the first, third and so on, get the grey background.
            if (i % 2 == 0)
            {
                cacheHtmlStr += "<tr bgcolor=\"#EBEBEB\">";
            }
            else
            {
                cacheHtmlStr += "<tr>";
            }
            cacheHtmlStr += string.Format("<td height=\"25\" align=\"left\" valign=\"middle\" class=\"number\">{0}</td>", i + 1);

            // The tooltip carries the full stored name and the cell carries the shortened one;
            // both are HTML-encoded because they come from the database.
            cacheHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\" title=\"{0}\">{1}</td>", HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["fileName"].ToString()), HttpUtility.HtmlEncode(fileName));
            cacheHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\">{0}</td>", con.GetDiskSizeString(finishsize));
            cacheHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\">{0}</td>", HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["siteName"].ToString()));
            cacheHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\">{0}</td>", HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["disk"].ToString()));
            cacheHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\">{0}</td>", cacheType);
            cacheHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\">{0}</td>", HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["cacheTime"].ToString()));
            cacheHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\"><a href=\"javascript:alert('暂不支持!')\"><img src=\"images/down.png\" width=\"46\" height=\"16\"></a></td>");
            cacheHtmlStr += string.Format("</tr>");

        }
        // StateBag.Add replaces any value restored on a postback, so the fragment reflects the
        // current query each time.
        this.ViewState.Add("cacheHtmlStr", cacheHtmlStr);


        // No limit here: every download with State '1' whose host matches a site is listed, newest
        // FinishTime first.
        sql = "select ci.*,cs.siteName from cachedownload as ci,cacheSite as cs where  SUBSTRING_INDEX(ci.httphost,'.',-2)=cs.httphost and ci.State='1' order by ci.FinishTime desc";
        ds = con.getMySqlDataSet(sql);
        cnt = ds.Tables[0].Rows.Count;

        string downladingHtmlStr = "";
        string userIp="";
        string sitename="";
        long movieSize = 0;
        long downLoadSize = 0;
        int progress = 0;

        for (int i = 0; i < cnt; i++)
        {
            userIp = ds.Tables[0].Rows[i]["userIP"].ToString();
            // DataRow name lookups fall back to a case-insensitive match when no exact one exists,
            // so this key also finds a column spelled fileName.
            fileName = ds.Tables[0].Rows[i]["filename"].ToString();
            movieSize = Convert.ToInt64(ds.Tables[0].Rows[i]["MovieSize"].ToString());
            filenameLen = fileName.Length;
            if (filenameLen > 16)
            {
                tmpfileName2 = fileName.Substring(0, 8);
                tmpfilename = fileName.Substring(filenameLen - 8, 8);
                fileName = tmpfileName2 + "..." + tmpfilename;

            }
            else
            {
                fileName = fileName;
            }

            // A NULL in downLoadSize or MovieRate, like one in MovieSize above, makes
            // Convert.ToInt64 throw.
            downLoadSize = Convert.ToInt64(ds.Tables[0].Rows[i]["downLoadSize"].ToString());
            long movieRate = Convert.ToInt64(ds.Tables[0].Rows[i]["MovieRate"].ToString());
            sitename = ds.Tables[0].Rows[i]["siteName"].ToString();
            // 0 when MovieSize is 0; e.g. 250 of 1000 bytes gives 25.
            progress = movieSize == 0 ? 0 : Convert.ToInt32(downLoadSize * 100 / movieSize);
            if (i % 2 == 0)
            {
                downladingHtmlStr += "<tr bgcolor=\"#EBEBEB\">";
            }
            else
            {
                downladingHtmlStr += "<tr>";
            }
            downladingHtmlStr += string.Format("<td height=\"25\" align=\"center\" valign=\"middle\" class=\"number\">{0}</td>", i + 1);
            downladingHtmlStr += string.Format("<td height=\"25\" align=\"left\" valign=\"middle\">{0}</td>", HttpUtility.HtmlEncode(userIp));
            downladingHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\" title=\"{0}\">{1}</td>", HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["filename"].ToString()), HttpUtility.HtmlEncode(fileName));
            // The size column shows the full MovieSize, not the bytes downloaded so far.
            downladingHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\">{0}</td>", con.GetDiskSizeString(movieSize));
            downladingHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\">{0}</td>", HttpUtility.HtmlEncode(sitename));
            downladingHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\">{0}</td>", HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["FinishTime"].ToString()));
            
            downladingHtmlStr += "</tr>";

        }
        this.ViewState.Add("downladingHtmlStr", downladingHtmlStr);

       Page.Title = "数据记录";
    }
}
