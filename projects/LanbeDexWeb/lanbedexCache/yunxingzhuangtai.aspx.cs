/*
 * Runs three queries on every request, postbacks included, and leaves their results in ViewState
 * as ready-made HTML. The first gives the three newest hits, the second the downloads whose State
 * is '1', and the third the largest and total flow_up over the 24 hours ending at con.testTimeStr.
 * Both lists use the same row layout: zebra striping, a 1-based index, names over 16 characters
 * shortened with the full name as tooltip, and sizes from con.GetDiskSizeString.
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


public class RunStatusPage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // 服务请求日志
        LanbeDexConnMySqlDB con = new LanbeDexConnMySqlDB();

        string sql = "";
        // Inner joins drop hits whose fileId has no cachechildmovie row or whose host, compared by
        // its last two labels, has no cacheSite match; only the three newest hits come back.
        sql = string.Format("select h.userIP,h.hitTime,f.fileName,f.fileSize,c.siteName from hitLog as h,cachechildmovie as f,cacheSite as c where h.fileId=f.cachefileID and SUBSTRING_INDEX(f.srvhost,'.',-2)=c.httphost order by h.hitTime desc limit 3");
        DataSet ds = null;
        ds = con.getMySqlDataSet(sql);
        int cnt = ds.Tables[0].Rows.Count;

        string fileName = "";
        string tmpfileName2;
        string tmpfilename;
        int filenameLen = 0;
        string hitHtmlStr = "";

        long finishsize = 0;

        for (int i = 0; i < cnt; i++)
        {
            fileName = ds.Tables[0].Rows[i]["fileName"].ToString();
            // A NULL fileSize gives an empty string, on which Convert.ToInt64 throws and the
            // request fails.
            finishsize = Convert.ToInt64(ds.Tables[0].Rows[i]["fileSize"].ToString());
            filenameLen = fileName.Length;
            // E.g. a 30-character name shows as its first 8 characters, then ..., then its last 8,
            // 19 characters in all.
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

            if (i % 2 == 0)
            {
                hitHtmlStr += "<tr bgcolor=\"#EBEBEB\">";
            }
            else
            {
                hitHtmlStr += "<tr>";
            }

            hitHtmlStr += string.Format("<td height=\"25\" align=\"left\" valign=\"middle\" class=\"number\">{0}</td>", i + 1);
            // The query returns userIP; DataRow name lookups fall back to case-insensitive
            // matching, so userIp finds it.
            hitHtmlStr += string.Format("<td height=\"25\" align=\"left\" valign=\"middle\">{0}</td>", HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["userIp"].ToString()));
            hitHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\" title=\"{0}\">{1}</td>", HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["fileName"].ToString()), HttpUtility.HtmlEncode(fileName));
            hitHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\">{0}</td>", con.GetDiskSizeString(finishsize));
            hitHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\">{0}</td>", HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["siteName"].ToString()));
            hitHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\">{0}</td>", HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["hitTime"].ToString()));
            hitHtmlStr += string.Format("</tr>");

        }


        // Rebuilt on every request; StateBag.Add overwrites a value restored from a postback.
        this.ViewState.Add("hitHtmlStr", hitHtmlStr);

        // 正在下载列表
        sql = "select ci.userIP,ci.fileName,ci.downLoadSize,ci.MovieSize,ci.FinishTime,ci.MovieRate,cs.siteName from cachedownload as ci,cacheSite as cs where SUBSTRING_INDEX(ci.httphost,'.',-2)=cs.httphost and ci.State='1' order by ci.FinishTime desc";
        ds = con.getMySqlDataSet(sql);
        cnt = ds.Tables[0].Rows.Count;

        string downladingHtmlStr = "";
        string userIp = "";
        string sitename = "";
        long movieSize = 0;
        long downLoadSize = 0;
        int progress = 0;

        for (int i = 0; i < cnt; i++)
        {
            userIp = ds.Tables[0].Rows[i]["userIP"].ToString();
            fileName = ds.Tables[0].Rows[i]["fileName"].ToString();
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

            // NULL downLoadSize, MovieSize or MovieRate values make Convert.ToInt64 throw.
            downLoadSize = Convert.ToInt64(ds.Tables[0].Rows[i]["downLoadSize"].ToString());
            long movieRate = Convert.ToInt64(ds.Tables[0].Rows[i]["MovieRate"].ToString());
            sitename = ds.Tables[0].Rows[i]["siteName"].ToString();
            // A zero MovieSize gives 0; the result is computed but not rendered.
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
            downladingHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\" title=\"{0}\">{1}</td>", HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["fileName"].ToString()), HttpUtility.HtmlEncode(fileName));
            // The size shown is the total MovieSize, not the downloaded amount.
            downladingHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\">{0}</td>", con.GetDiskSizeString(movieSize));
            downladingHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\">{0}</td>", HttpUtility.HtmlEncode(sitename));
            downladingHtmlStr += string.Format("<td height=\"25\" align=\"right\" valign=\"middle\">{0}</td>", HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["FinishTime"].ToString()));

            downladingHtmlStr += "</tr>";

        }

        this.ViewState.Add("downladingHtmlStr", downladingHtmlStr);


        // 峰值/节省带宽 
        DateTime dateTime1 = Convert.ToDateTime(con.testTimeStr);
        // The window ends at the parsed testTimeStr and starts exactly 24 hours earlier, e.g.
        // 18:00 back to 18:00 the day before; an unparseable testTimeStr throws in
        // Convert.ToDateTime.
        DateTime dateTime2 = dateTime1.AddDays(-1);

        // Both ends are inclusive; the DateTime values are inserted in the current culture's
        // default string form, and runTime is compared against that text.
        sql = string.Format("select max(flow_up) as maxUp,sum(flow_up) as sumUp from runInfo where runTime<='{0}' and runTime>='{1}'", dateTime1, dateTime2);
        ds = con.getMySqlDataSet(sql);
        long maxUp=0;
        long sumUp=0;
        // MAX and SUM without GROUP BY return one row even when nothing matches; a NULL becomes an
        // empty string, TryParse fails and the value stays 0.
        long.TryParse(ds.Tables[0].Rows[0]["maxUp"].ToString(), out maxUp);
        long.TryParse(ds.Tables[0].Rows[0]["sumUp"].ToString(), out sumUp);

        // The markup, span tags included, is stored as is, with both figures formatted like the
        // size columns.
        string db_24 = string.Format("最近24小时服务高峰：<span>{0}</span><br>最近24小时节省带宽：<span>{1}</span>",
            con.GetDiskSizeString(maxUp), con.GetDiskSizeString(sumUp));
        this.ViewState.Add("db_24", db_24);

        Page.Title = "运行状态";
    }
}
