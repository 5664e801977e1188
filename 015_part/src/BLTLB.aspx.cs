/*
 * Builds the playlist for one movie's episodes. It escapes the movieID query value, picks one of
 * three orderings for the childmovie rows, turns each row's SavePath into a URL on the current
 * host, and stores the joined list in ViewState under BLTUrls for the page markup. The ordering
 * depends on movieClassID from the query string and, for other classes, on two count queries run
 * first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class BLTLB : System.Web.UI.Page
{
    /// <summary>
    /// Doubles each backslash and each single quote so the value can sit inside the single-quoted
    /// MySQL literals below, e.g. O'Brien becomes O''Brien.
    /// </summary>
    private static string EscapeSqlValue(string value)
    {
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        string movieID = Request.QueryString["movieID"] ?? "";
        string movieClassID = Request.QueryString["movieClassID"] ?? "";
        string sqlMovieID = EscapeSqlValue(movieID);
        LanbeDexConnMySqlDB mysqlDB = new LanbeDexConnMySqlDB();

        string sqlStr = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", sqlMovieID);

        string sqlStrZheng = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", sqlMovieID);
        string sqlStrFan = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) desc", sqlMovieID);
        string sqlStrZhengShuZhong = string.Format("select * from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", sqlMovieID);

        string sqlStrShuziCount = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", sqlMovieID);

        string sqlStrShuziCountGroup = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", sqlMovieID);

        // Class 13 lists parts in descending text order. For any other class, the condition 'and
        // PartNumber' makes MySQL keep only rows whose PartNumber reads as a non-zero number. If
        // that count equals the total, every part is numeric and numeric order is used, so 1, 2,
        // 10 come out in that order instead of the text order 1, 10, 2. A single part such as
        // Extra makes the counts differ, and text order applies.
        if (movieClassID == "13")
        {
            sqlStr = sqlStrFan;
        }
        else
        {
            string shuziCount = mysqlDB.getAValue(sqlStrShuziCountGroup).ToString();
            string zongCount = mysqlDB.getAValue(sqlStrShuziCount).ToString();

            if (shuziCount == zongCount)
            {
                sqlStr = sqlStrZhengShuZhong;
            }
            else
            {
                sqlStr = sqlStrZheng;
            }
        }
        DataSet ds = mysqlDB.getMySqlDataSet(sqlStr);
        string movieUrl = "";
        string pp = "";
        string moviePath = "";
        string raname = "";
        string jishu = "";
        string path = "";
        string hostName = "";
        hostName = Request.Url.ToString();

        if (hostName == null || hostName == "" || !hostName.Contains("http://"))
        {
            Response.Redirect("Default.aspx");
        }
        else
        {
            hostName = hostName.Substring(7);
            hostName = hostName.Remove(hostName.IndexOf("/"));
        }

        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            moviePath = ds.Tables[0].Rows[i]["SavePath"].ToString();
            // 盘名
            pp = moviePath.Substring(0, 1);
            // 文件夹
            raname = moviePath.Remove(moviePath.LastIndexOf("\\"));
            raname = raname.Substring(raname.LastIndexOf("\\") + 1);
            // 集数
            jishu = moviePath.Substring(moviePath.LastIndexOf("\\") + 1);
            jishu = jishu.Remove(jishu.LastIndexOf("."));
            // 文件
            path = moviePath.Substring(3);
            path = path.Replace("\\", "/");
            string url = "http://" + hostName + "/" + pp + "/" + path;
            if (url.Contains(" "))
            {
                url = url.Replace(" ", "%20");
            }
            // Each entry is a caption naming the folder and part, then '|', then the URL and a
            // closing '?', appended in query order.
            movieUrl += "正在播放《" + raname + "》第" + jishu + "集|" + url + "?";
        }
        ViewState.Add("BLTUrls", movieUrl);
    }
}
