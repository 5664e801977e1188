/*
 * Renders the play page for one movie. It loads the movie with its area, class and user level by a
 * join, increments its hit counters and builds an info panel. It then orders the movie's parts the
 * same way as the BLTLB page, turning each SavePath into a URL and an episode button. Finally it
 * builds a recommended list that falls back to the newest titles. Each result is a string stored
 * in ViewState for the markup, and a missing movieID or unknown movie redirects to Error.htm
 * before the later steps run.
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

public partial class vodPlay : System.Web.UI.Page
{
    /// <summary>
    /// Doubles backslashes and single quotes so the movieID can be placed inside the single-quoted
    /// literals of the queries below, e.g. 5'1 becomes 5''1.
    /// </summary>
    private static string EscapeSqlValue(string value)
    {
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        string movieID = Request.QueryString["movieID"] ?? "";
        string sqlMovieID = EscapeSqlValue(movieID);
        DataSet ds = null;
        string movieImage = "";
        string movieName = "";
        string MoviePlayer = "";
        string MovieAreaName = "";
        string MovieDirector = "";
        string MovieClassID = "";
        string MovieClassName = "";
        string MovieBrief = "";
        string MovieJoinTime = "";
        int HitCount = 0;
        string MovieAge = "";
        int count = 0;
        StringBuilder movieInfo = new StringBuilder();
        // The join keeps only undeleted movies whose area, class and user level rows all exist, so
        // a movie lacking any of them is treated as not found.
        string sqlStrBofang = string.Format("select a.MovieId,a.MovieName,a.MovieClassID,a.MovieAreaID,a.MovieJoinTime,a.MovieDirector,a.MoviePlayer,a.MovieBrief,a.MoviePlacard,a.HitCount,a.MovieAge,a.userLevelID,b.MovieAreaName,c.MovieClassName,ul.userLevelName,a.MovieRecommendLevel from movie a,moviearea b,movieclass c,userlevels ul where a.userLevelID=ul.userLevelID and a.MovieAreaID=b.MovieAreaID and a.MovieClassID=c.MovieClassID and a.isDelete=0 and a.MovieId='{0}'", sqlMovieID);
        // Adds one to both the total and the monthly hit counters in one statement.
        string sqlStrBofangUpdate = string.Format("update movie set HitCount=HitCount+1,MonthHit=MonthHit+1 where isdelete=0 and  MovieID='{0}'", sqlMovieID);
        // 获取是否VIP
        string sqlStr = "select * from information";

        LanbeDexConnMySqlDB mysqlDB = new LanbeDexConnMySqlDB();
        // Reads the first row of the information table, so that table must hold at least one row
        // or the indexing throws.
        DataSet dsVersion = mysqlDB.getMySqlDataSet(sqlStr);
        string versionID = dsVersion.Tables[0].Rows[0]["versionID"].ToString();


        // Response.Redirect with one argument ends the request. Each Error.htm branch therefore
        // stops the page, and the playlist and recommendation code below runs only for a found
        // movie.
        if (movieID != "")
        {
            ds = mysqlDB.getMySqlDataSet(sqlStrBofang);
            count = ds.Tables[0].Rows.Count;
            if (ds != null)
            {
                if (count > 0)
                {


                    // clearMonthHit runs before the increment, so whatever it does to the monthly
                    // counters happens before this view is counted.
                    mysqlDB.clearMonthHit();
                    mysqlDB.excuteSqlStr(sqlStrBofangUpdate);

                    movieImage = ds.Tables[0].Rows[0]["MoviePlacard"].ToString();

                    // 让图片出现当程序文件夹为盘符情况下。

                    if (movieImage.Contains("\\"))
                    {
                        // A placard stored as a disk path keeps only its file name under pic/,
                        // e.g. D:\site\pic\a.jpg becomes pic/a.jpg; other values are used as they
                        // are.
                        movieImage = "pic/" + movieImage.Substring(movieImage.LastIndexOf("\\") + 1);
                    }


                    movieName = ds.Tables[0].Rows[0]["MovieName"].ToString();
                    MoviePlayer = ds.Tables[0].Rows[0]["MoviePlayer"].ToString();

                    MovieAreaName = ds.Tables[0].Rows[0]["MovieAreaName"].ToString();
                    MovieDirector = ds.Tables[0].Rows[0]["MovieDirector"].ToString();
                    MovieClassID = ds.Tables[0].Rows[0]["MovieClassID"].ToString();
                    MovieClassName = ds.Tables[0].Rows[0]["MovieClassName"].ToString();


                    MovieBrief = ds.Tables[0].Rows[0]["MovieBrief"].ToString();
                    MovieJoinTime = ds.Tables[0].Rows[0]["MovieJoinTime"].ToString();
                    // HitCount comes from the row read before the update, so one is added to show
                    // the value just written; an unparsable count shows as 1.
                    int.TryParse(ds.Tables[0].Rows[0]["HitCount"].ToString(), out HitCount);
                    HitCount = HitCount + 1;
                    MovieAge = ds.Tables[0].Rows[0]["MovieAge"].ToString();



                    // Only the movieID is URL-encoded for the links; the name, image and other
                    // fields go into the HTML as read.
                    string urlMovieID = HttpUtility.UrlEncode(movieID);
                    movieInfo.Append("<ul class=\"mrList\" style=\"height:358px; overflow:hidden;\">");
                    movieInfo.AppendFormat("<li class=\"mrListOne\"><div class=\"imgDiv\"><a href=\"mv.aspx?movieID={0}\" title=\"{1}\">", urlMovieID, movieName);
                    movieInfo.AppendFormat("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>", movieImage, movieName);
                    movieInfo.AppendFormat("<p class=\"mrListOneName\"><a href=\"mv.aspx?movieID={0}\" title=\"{1}\">{2}</a></p>", urlMovieID, movieName, movieName);
                    movieInfo.AppendFormat("<p>地区：{0}</p>", MovieAreaName);
                    movieInfo.AppendFormat("<p>类型：{0}</p>", MovieClassName);
                    movieInfo.AppendFormat("<p>播放：{0}次</p></li>", HitCount);
                    movieInfo.AppendFormat("<li class=\"mvInfo\">主演：{0}</li>", MoviePlayer);
                    // Briefs longer than 145 characters are cut to their first 145, with nothing
                    // appended.
                    if (MovieBrief.Length > 145)
                    {
                        MovieBrief = MovieBrief.Substring(0, 145);
                    }
                    movieInfo.AppendFormat("<li class=\"mvInfo\">简介：{0}</li>", MovieBrief);
                    movieInfo.Append("</ul>");
                    movieInfo.Append("<div class=\"mrListMore\">");
                    movieInfo.AppendFormat("<a href=\"mv.aspx?movieID={0}\">详情>></a>", urlMovieID);
                    movieInfo.Append("</div>");

                    ViewState.Add("movieInfo", movieInfo.ToString());

                }
                else
                {
                    Response.Redirect("Error.htm");
                }

            }
            else
            {

                Response.Redirect("Error.htm");
            }

        }
        else
        {
            Response.Redirect("Error.htm");
        }

        // These queries repeat the BLTLB ordering: descending or ascending text order on
        // PartNumber with spaces removed under GBK, or numeric order via PartNumber+0.
        string sqlStrZheng = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", sqlMovieID);
        string sqlStrFan = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) desc", sqlMovieID);
        string sqlStrZhengShuZhong = string.Format("select * from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", sqlMovieID);

        string sqlStrShuziCount = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", sqlMovieID);

        string sqlStrShuziCountGroup = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", sqlMovieID);

        // The class here comes from the movie row, not the query string. For other classes, the
        // 'and PartNumber' condition counts only parts whose PartNumber reads as a non-zero
        // number. When that equals the total count, numeric order puts 1, 2, 10 in that order;
        // otherwise text order would give 1, 10, 2.
        if (MovieClassID == "13")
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
        ds = mysqlDB.getMySqlDataSet(sqlStr);
        string movieUrl = "";
        string pp = "";
        string moviePath = "";
        string raname = "";
        string jishu = "";
        string path = "";
        string hostName = "";
        string PlayUrlList = "";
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
            // This caption puts the folder name, a dash and the part name before the '|' and URL,
            // with '?' closing each entry.
            movieUrl += "正在播放《" + raname + "》- " + jishu + "|" + url + "?";

            // The button for row i sets movieSets to i, the same index that entry has in BLTUrls,
            // because both strings are built in this one loop.
            PlayUrlList += "<li id=\"pul" + i + "\"><a href=\"#\" onclick=\"movieSets=" + i + ";Set_MovieSets();\">" + jishu + "</a></li>";
        }


        ViewState.Add("BLTUrls", movieUrl);
        ViewState.Add("playUrlList", PlayUrlList);


        // The player skin is fetched from the same host and port as the page.
        string bltSkin = "http://" + hostName + "/bfq/skin_xunlei2.zip";

        ViewState.Add("bltSkin", bltSkin);


        // 本站推荐 
        string benZhanTuiJian = "";

        // At most ten titles are shown in the recommended block.
        int allRow = 10;

        int Recommendcount = 0;

        // Class 11 titles get an updated-to-N-episodes label around getJishu's result, class 13
        // titles get that result alone, and others keep their class name.
        string playClassMovieC1 = "11";
        string playClassMovieC2 = "13";


        // 推荐
        string sqlStrT = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,movieclass as b where a.IsDelete = false and a.Recommended = true and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", allRow);

        // Recommended, undeleted titles come newest first. Only when none exist does the else
        // branch list the newest titles of any kind.
        DataSet DS = mysqlDB.getMySqlDataSet(sqlStrT);
        count = DS.Tables[0].Rows.Count;

        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                // movieID, movieName and the other locals are reused for each title. The current
                // movie's strings are already in ViewState, so overwriting the locals here changes
                // nothing shown for it.
                movieID = DS.Tables[0].Rows[i]["movieID"].ToString();
                movieName = DS.Tables[0].Rows[i]["movieName"].ToString();
                MovieClassName = DS.Tables[0].Rows[i]["MovieClassName"].ToString();
                MovieClassID = DS.Tables[0].Rows[i]["MovieClassID"].ToString();
                movieImage = DS.Tables[0].Rows[i]["MoviePlacard"].ToString();


                // 让图片出现当程序文件夹为盘符情况下。
                if (movieImage.Contains("\\"))
                {
                    movieImage = "pic/" + movieImage.Substring(movieImage.LastIndexOf("\\") + 1);
                }

                if (MovieClassID == playClassMovieC1)
                {

                    MovieClassName = "更新至" + mysqlDB.getJishu(movieID) + "集";

                }
                else
                    if (MovieClassID == playClassMovieC2)
                    {
                        MovieClassName = mysqlDB.getJishu(movieID);
                    }


                benZhanTuiJian += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                benZhanTuiJian += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", movieID, movieName, movieImage, movieName);
                string Recommend = DS.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                // A recommend level of 3 adds three star divs inside the star box; a level of 0,
                // or text that does not parse, adds no box.
                int.TryParse(Recommend, out Recommendcount);
                if (Recommendcount > 0)
                {
                    benZhanTuiJian += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                    for (int j = 0; j < Recommendcount; j++)
                    {
                        benZhanTuiJian += "<div class=\"xingImg\"></div>";
                    }
                    benZhanTuiJian += "</div></span>";
                }
                benZhanTuiJian += string.Format("</a></div><span><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", movieID, movieName, movieName);

            }



        }
        else
        {

            

            // 新上
            sqlStrT = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", allRow);

            // The fallback uses the same query without the Recommended filter, so it returns any
            // undeleted titles, newest first.
            DS = mysqlDB.getMySqlDataSet(sqlStrT);
            count = DS.Tables[0].Rows.Count;

            if (count > 0)
            {

                for (int i = 0; i < count; i++)
                {
                    movieID = DS.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = DS.Tables[0].Rows[i]["movieName"].ToString();
                    MovieClassName = DS.Tables[0].Rows[i]["MovieClassName"].ToString();
                    movieImage = DS.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    // 让图片出现当程序文件夹为盘符情况下。
                    if (movieImage.Contains("\\"))
                    {
                        movieImage = "pic/" + movieImage.Substring(movieImage.LastIndexOf("\\") + 1);
                    }

                    MovieClassID = DS.Tables[0].Rows[i]["MovieClassID"].ToString();
                    if (MovieClassID == playClassMovieC1)
                    {

                        MovieClassName = "更新至" + mysqlDB.getJishu(movieID) + "集";

                    }
                    else
                        if (MovieClassID == playClassMovieC2)
                        {
                            MovieClassName = mysqlDB.getJishu(movieID);
                        }

                    benZhanTuiJian += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    benZhanTuiJian += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", movieID, movieName, movieImage, movieName);

                    string Recommend = DS.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                    int.TryParse(Recommend, out Recommendcount);
                    if (Recommendcount > 0)
                    {
                        benZhanTuiJian += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                        for (int j = 0; j < Recommendcount; j++)
                        {
                            benZhanTuiJian += "<div class=\"xingImg\"></div>";
                        }
                        benZhanTuiJian += "</div></span>";
                    }
                    // In this list only, a name carrying the bracketed HD tag has it removed from
                    // the shown title and gains a badge span. Otherwise the 3D tag is handled the
                    // same way, so when both appear only the HD tag is removed and badged.
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        benZhanTuiJian += "<span class=\"chaoqing2\"></span>";
                    }
                    else
                        if(movieName.Contains("(3D版)"))
                        {
                            movieName = movieName.Replace("(3D版)", "");
                            benZhanTuiJian += "<span class=\"sanD\"></span>";
                        }

                    benZhanTuiJian += string.Format("</a></div><span><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", movieID, movieName, movieName);

                }



            }

            else
            {
                // With no titles at all, the block is just a no-movies message.
                benZhanTuiJian += "暂无电影";
            }


        }



        // Stored after either branch, so the markup finds this key whenever the page was not
        // redirected.
        ViewState.Add("benZhanTuiJian", benZhanTuiJian);
    }
}
