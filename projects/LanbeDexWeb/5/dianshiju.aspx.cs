/*
 * Renders the landing content for class-11 rows on first load: a recommended strip, four
 * latest-update strips, four hit-count rankings and an announcement. Each block is stored as an
 * HTML string in ViewState. Every query runs through the one shared lanbedexConnMySqlDB instance,
 * and each strip entry gets its label from getJishu. The update and ranking blocks each loop over
 * four queries that differ only in their area condition, and a query's position in its array picks
 * the ViewState key it is saved under. An empty result leaves an empty string, except for the
 * recommended strip and the announcement, which have fallbacks.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class dianshiju : System.Web.UI.Page
{
    /// <summary>
    /// One helper per page instance, shared by every query in Page_Load.
    /// </summary>
    private LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Content is built only on the first request; a postback rebuilds nothing here.
        if (!IsPostBack)
        {
            string sql = "";
            string alribex = "";
            int movieCount = 0;
            int recordCount = 0;
            string movieName = "";  //影片名
            string movieID = "";    //影片ID
            // This initial value is overwritten by every row read. The same image path is also
            // each img tag's onerror fallback.
            string moviePlacard = "images/nopicture.jpg";     //影片海报地址
            string movieJoinTime = "";  //影片最近一次集数
            string hitCount = "";       //播放次数
            string ClassID = "";
            string placard = "";
            string movieplayer = "";
            string benZhanTuiJian = "";
            bool IsLunLuAll = false;
            DataSet ds = null;

            // The fallback query below uses the same limit of 14.
            int toCount = 14;//推荐前14个
            // Takes the newest rows flagged Recommended, ordered by MovieJoinTime descending.
            sql = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll from movie as a,movieclass as b where a.movieClassID=11 and a.IsDelete = false and a.Recommended = true and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", toCount);
            ds = lanbedexConnMySqlDB.getMySqlDataSet(sql);
            recordCount = ds.Tables[0].Rows.Count;
            // When no row is flagged, the strip falls back to the 14 newest class-11 rows. When
            // there are none at all, it falls back to a plain text message.
            if (recordCount > 0)
            {
                for (int i = 0; i < recordCount; i++)
                {
                    movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                    movieJoinTime = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                    ClassID = ds.Tables[0].Rows[i]["MovieClassID"].ToString();
                    moviePlacard = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    // A path with backslashes is cut to the file name after the last one and
                    // placed under ../pic/; other paths are kept as stored.
                    if (moviePlacard.Contains("\\"))
                    {
                        moviePlacard = "../pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf("\\") + 1);
                    }
                    IsLunLuAll = Convert.ToBoolean(ds.Tables[0].Rows[i]["isAll"]);
                    // The mTipBottom label shows the getJishu result, which replaces the class
                    // name read a few lines above.
                    movieJoinTime = lanbedexConnMySqlDB.getJishu(movieID, ClassID, IsLunLuAll);

                    benZhanTuiJian += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    benZhanTuiJian += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" /><span class=\"mTipBottom\">{4}</span></a>", movieID, movieName, moviePlacard, movieName, movieJoinTime);
                    benZhanTuiJian += string.Format("</div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", movieID, movieName, movieName);
                }
            }
            else
            {
                // This is the same query without the Recommended condition.
                sql = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll from movie as a,MovieClass as b where a.movieClassID=11 and a.IsDelete = false and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", toCount);
                ds = lanbedexConnMySqlDB.getMySqlDataSet(sql);
                recordCount = ds.Tables[0].Rows.Count;
                if (recordCount > 0)
                {
                    for (int i = 0; i < recordCount; i++)
                    {
                        movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                        movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                        movieJoinTime = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                        moviePlacard = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                        if (moviePlacard.Contains("\\"))
                        {
                            moviePlacard = "../pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf("\\") + 1);
                        }
                        ClassID = ds.Tables[0].Rows[i]["MovieClassID"].ToString();
                        IsLunLuAll = Convert.ToBoolean(ds.Tables[0].Rows[i]["isAll"]);
                        movieJoinTime = lanbedexConnMySqlDB.getJishu(movieID, ClassID, IsLunLuAll);
                        benZhanTuiJian += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                        benZhanTuiJian += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" /><span class=\"mTipBottom\">{4}</span>", movieID, movieName, moviePlacard, movieName, movieJoinTime);
                        // A high-definition name gets the chaoqing2 badge and a 3D name the sanD
                        // badge. The suffix is removed from the name used in the caption link.
                        if (movieName.Contains("(高清版)"))
                        {
                            movieName = movieName.Replace("(高清版)", "");
                            benZhanTuiJian += "<span class=\"chaoqing2\"></span>";
                        }
                        else if (movieName.Contains("(3D版)"))
                        {
                            movieName = movieName.Replace("(3D版)", "");
                            benZhanTuiJian += "<span class=\"sanD\"></span>";
                        }
                        benZhanTuiJian += string.Format("</a></div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", movieID, movieName, movieName);
                    }
                }
                else
                {
                    benZhanTuiJian += "暂无电影";
                }
            }
            // The key is always added, even when its value is only the fallback text.
            this.ViewState.Add("benZhanTuiJian", benZhanTuiJian);

            #region 最近更新
            // Each area query keeps the 10 newest rows.
            int tCount = 10;//每区域更新最新电影电视剧前10个
            // The four queries differ only in area: 1, then 2 or 3, then 5, then 4. Their array
            // order maps to the keys alribex_nd, alribex_gt, alribex_hj and alribex_mj.
            string[] sqlArray = new string[]
            {
            "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=1 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+tCount,
            "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and (a.MovieAreaID=2 or a.MovieAreaID=3) and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+tCount,
            "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=5 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+tCount,
            "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=4 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+tCount
            };
            foreach (string sqlStr in sqlArray)
            {
                ds = null;
                movieName = "";
                movieCount = 0;
                // Reset per query so one area's HTML never carries into the next key.
                alribex = "";
                sql = sqlStr;
                ds = lanbedexConnMySqlDB.getMySqlDataSet(sql);
                movieCount = ds.Tables[0].Rows.Count;
                for (int i = 0; i < movieCount; i++)
                {
                    movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                    movieJoinTime = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                    moviePlacard = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    if (moviePlacard.Contains("\\"))
                    {
                        moviePlacard = "../pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf("\\") + 1);
                    }
                    ClassID = ds.Tables[0].Rows[i]["MovieClassID"].ToString();
                    IsLunLuAll = Convert.ToBoolean(ds.Tables[0].Rows[i]["isAll"]);
                    movieJoinTime = lanbedexConnMySqlDB.getJishu(movieID, ClassID, IsLunLuAll);
                    alribex += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    alribex += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" /><span class=\"mTipBottom\">{4}</span>", movieID, movieName, moviePlacard, movieName, movieJoinTime);
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        alribex += "<span class=\"chaoqing2\"></span>";
                    }
                    else if (movieName.Contains("(3D版)"))
                    {
                        movieName = movieName.Replace("(3D版)", "");
                        alribex += "<span class=\"sanD\"></span>";
                    }
                    alribex += string.Format("</a></div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", movieID, movieName, movieName);
                }
                // Array.IndexOf finds the current query's position. The four strings all differ,
                // so each one reaches its own case.
                switch (Array.IndexOf(sqlArray, sqlStr))
                {
                    case 0:
                        this.ViewState.Add("alribex_nd", alribex);
                        break;
                    case 1:
                        this.ViewState.Add("alribex_gt", alribex);
                        break;
                    case 2:
                        this.ViewState.Add("alribex_hj", alribex);
                        break;
                    case 3:
                        this.ViewState.Add("alribex_mj", alribex);
                        break;
                }
            }
            #endregion

            #region 排行
            // Each ranking takes the 10 rows with the highest HitCount in its area.
            tCount = 10;
            // These queries select MoviePlayer and hitCount but not isAll, so the ranking entries
            // do not call getJishu.
            string[] sqlArray2 = new string[]
            {
            "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=1 and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit "+tCount,
            "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and (a.MovieAreaID=2 or a.MovieAreaID=3) and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit "+tCount,
            "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=5 and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit "+tCount,
            "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=4 and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit "+tCount
            };
            foreach (string sqlStr in sqlArray2)
            {
                ds = null;
                // ClassID is reused as the HTML accumulator for one ranking list and is emptied
                // for each area.
                ClassID = "";
                movieCount = 0;
                sql = sqlStr;
                ds = lanbedexConnMySqlDB.getMySqlDataSet(sql);
                movieCount = ds.Tables[0].Rows.Count;
                for (int i = 0; i < movieCount; i++)
                {
                    movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                    movieJoinTime = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                    movieplayer = ds.Tables[0].Rows[i]["MoviePlayer"].ToString();
                    hitCount = ds.Tables[0].Rows[i]["hitCount"].ToString();
                    // placard carries the hit count shown in the list.
                    placard = hitCount;
                    moviePlacard = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    if (moviePlacard.Contains("\\"))
                    {
                        moviePlacard = "../pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf("\\") + 1);
                    }
                    // Rank 1 gets a full block with poster, badge, name, class name, play count
                    // and players. Ranks 2 and 3 use the num1 number style, and ranks 4 to 10 use
                    // the num style. Each of these shows i + 1 as its 1-based rank, followed by
                    // the hit count.
                    if (i == 0)
                    {
                        ClassID += "<li class=\"mrListOne\"><div class=\"imgDiv\">";
                        ClassID += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><span class=\"top1\"></span>",movieID, movieName);
                        if (movieName.Contains("(高清版)"))
                        {
                            movieName = movieName.Replace("(高清版)", "");
                            ClassID += "<span class=\"chaoqing3\"></span>";
                        }
                        else if (movieName.Contains("(3D版)"))
                        {
                            movieName = movieName.Replace("(3D版)", "");
                            ClassID += "<span class=\"sanD\"></span>";
                        }

                        // The alt text and caption use the name after any suffix has been
                        // stripped.
                        ClassID += string.Format("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>", moviePlacard, movieName);
                        ClassID += string.Format("<p class=\"mrListOneName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></p>", movieID, movieName, movieName);
                        ClassID += string.Format("<p>类型：{0}</p><p>播放：{1}次</p><p>主演：{2}</p></li>", movieJoinTime, placard, movieplayer);
                    }
                    else if (i < 3)
                    {
                        ClassID += string.Format("<li><span class=\"num1\">{0}</span><span class=\"mrListName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>", (i + 1), movieID, movieName, movieName, placard);
                    }
                    else
                    {
                        ClassID += string.Format("<li><span class=\"num\">{0}</span><span class=\"mrListName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>", (i + 1), movieID, movieName, movieName, placard);
                    }
                }
                // Positions 0..3 map to sortNd, sortGt, sortHj and sortMj, in the same area order
                // as the update block.
                switch (Array.IndexOf(sqlArray2, sqlStr))
                {
                    case 0:
                        this.ViewState.Add("sortNd", ClassID);
                        break;
                    case 1:
                        this.ViewState.Add("sortGt", ClassID);
                        break;
                    case 2:
                        this.ViewState.Add("sortHj", ClassID);
                        break;
                    case 3:
                        this.ViewState.Add("sortMj", ClassID);
                        break;
                }
            }
            #endregion

            #region 公告
            // This default is kept when the information table has no rows.
            string gg = "欢迎光临本站，本影院提供优质的电影服务。如果您在公告场合观看本站，请保管好自己的财物，防止丢失和被窃";

            // Only the first returned row's abort value is used.
            string sql_gg = "select abort from information";
            ds = lanbedexConnMySqlDB.getMySqlDataSet(sql_gg);
            recordCount = ds.Tables[0].Rows.Count;
            if (recordCount > 0)
            {
                gg = ds.Tables[0].Rows[0]["abort"].ToString();
                // An empty stored value is replaced by the same default text.
                if (gg == "")
                {
                    gg = "欢迎光临本站，本影院提供优质的电影服务。如果您在公告场合观看本站，请保管好自己的财物，防止丢失和被窃";
                }
            }
            // The announcement is stored under gonggao.
            this.ViewState.Add("gonggao", gg);
            #endregion
        }
    }
}
