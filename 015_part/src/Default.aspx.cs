/*
 * Builds the home page on its first request: it reads the site settings from the first row of the
 * information table, then runs a fixed series of MySQL queries through one LanbeDexConnMySqlDB
 * object and turns each result into an HTML fragment. Each fragment is stored in ViewState under
 * its own key (ad, name, gonggao, benZhanTuiJian, alribex_*, sort_*). ViewState carries these
 * values across postbacks, and nothing is rebuilt on a postback. The locals declared at the top
 * are shared by all regions and overwritten region by region, so each region sets the variables it
 * reads before using them. A homepage value of "1" redirects away right after the settings query,
 * before any fragment is built.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public partial class _Default : System.Web.UI.Page
{
    /// <summary>
    /// ASP.NET calls this on every request for the page. The regions inside run in a fixed order
    /// because ad is built up across several of them and only stored at the end.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // All the work runs only on the first request; a postback relies on the fragments already
        // kept in ViewState.
        if (!IsPostBack)
        {
            // This one instance serves every query below, as well as the isField and getJishu
            // calls.
            LanbeDexConnMySqlDB mysql = new LanbeDexConnMySqlDB();//数据库操作对象


            string sql_str = "select * from information";
            // Stays 0 when the versionID column is not an integer. That falls into the last branch
            // of the notice choice and still shows stars in the listings, because stars are hidden
            // only for 3.
            int versionID = 0;

            // Reused in every region as the row count of the current result set.
            int resultTotal = 0;//电影总数量
            #region 数据检查
            // Only row 0 of this result is read, so the information table must hold at least one
            // row.
            DataSet ds_information = mysql.getMySqlDataSet(sql_str);

            //跳转
            string homepages = ds_information.Tables[0].Rows[0]["homepage"].ToString();
            // Response.Redirect(string) ends the response, so nothing below runs when the value is
            // "1"; any other value, including empty, carries on.
            if (homepages == "1")
            {
                Response.Redirect("Expired.aspx?qk=1");
            }
            // Each column goes through ToString, so a NULL column (DBNull) becomes an empty string
            // rather than null.
            string ad = ds_information.Tables[0].Rows[0]["AD"].ToString();
            string name = ds_information.Tables[0].Rows[0]["Name"].ToString();
            string vID = ds_information.Tables[0].Rows[0]["versionID"].ToString();
            string sport = ds_information.Tables[0].Rows[0]["port"].ToString();
            string gonggao = ds_information.Tables[0].Rows[0]["abort"].ToString();
            string nowUrl = Request.Url.ToString(); //获取当前完整URL地址

            // Holds the poster path of the current row; it is overwritten for each row in the
            // later regions.
            string moviePlacard = "images/nopicture.jpg";//图片
            string searchResult = "";//列表HTML
            string mHtml1 = "";
            string searchVoteListResult = "";
            string albumName = "";//专辑名
            string albumID = "";//专辑ID
            string movieID = "";//电影ID
            string movieName = ""; //电影名
            string hemCount = ""; //项目数量
            // Reused as the row limit and set again before each region: 15, 43, 10, 8, then 10.
            int totalCount = 0; //数量
            int movieRecommendLevelNum = 0;
            string movieClassName = ""; //分类名
            string movieClassID = ""; //分类ID
            string movieAreaName = ""; //地区名
            string movieStar = "";
            // Holds the play count that is shown; the ranking loop copies monthHit into it for
            // each row.
            string hitsPid = "0";

            string movieHot = "";//热推电影

            string playTime = "";//下载时间

            // These are compared as text with the MovieClassID column. Class "11" gets a getJishu
            // label with a prefix and a suffix, and class "13" gets the getJishu result alone.
            string siteID = "11";
            string siteID2 = "13";

            // The index of each label decides its ViewState key in the album loop (0 gives
            // alribex_jdxl, 3 gives alribex_dyjx). The last label is matched against albumClass1
            // instead of albumClass.
            string[] xiewen = { "经典系列", "国内明星", "国外明星", "经典影视" };
            string mHtml = "";
            string movieRecommendLevel = "";

            //主页公告名称显示处理
            int.TryParse(vID, out versionID);
            gonggao = ds_information.Tables[0].Rows[0]["abort"].ToString();
            // An empty or NULL abort column falls back to the fixed welcome notice.
            if (gonggao == "")
            {
                gonggao = "欢迎光临本站，本影院提供优质的电影服务。如果您在公告场合观看本站，请保管好自己的财物，防止丢失和被窃";
            }
            ViewState.Add("gonggao", gonggao);

            ad="";
            string Youfa = "本程序仅供技术爱好研究使用。由本程序造成的一切纠纷,直接或间接造成的损失，由使用者承担。从您使用本程序的一刻起，即视为您已经接受本声明！<br />";
            Youfa += "建议您购买正版电影使用，谢谢!";
            string lite_Youfa = "本程序仅供技术爱好研究,免费使用。由本程序造成的一切纠纷,直接或间接造成的损失，由使用者承担。从您使用本程序的一刻起，即视为您已经接受本声明！<br />";
            lite_Youfa += "建议您购买正版软件使用！购买地址：<a href=\"http://www.store.example\">http://www.store.example</a><br />";
            string lite_banquan = "Copyright2013 示例软件公司 视听节目许可证号0310548 冀网文[2013]0052-001号 冀B2-20090398";
            //授权认证
            if (versionID == 6)
            {
                ad = lite_banquan;
            }
            else if (versionID == 1 || versionID == 4)
            {
                ad = Youfa;
            }
            else
            {
                ad = lite_Youfa;
            }
            #endregion


            #region 网站在播资源数
            string zaiBoShu;
            // When isField returns true for QvodState and download, the finished-download count
            // also accepts QvodState=4. Otherwise only State='4' or XLState=4 count.
            if (mysql.isField("QvodState", "download"))
            {
                // todayCount and downCount compare against DateTime.Now.ToShortDateString(), so
                // the text compared follows the server's current culture date format. All four
                // counts come back as columns of a single row.
                sql_str = "SELECT Count(movieid) as allCount,(select count(movieid) from `netclientdb`.`movie` where movieJoinTime>'" + DateTime.Now.ToShortDateString() + "') as todayCount,(select count(ChildMovieID) from childmovie) as allChildCount,(select count(id) from download where FinishTime>'" + DateTime.Now.ToShortDateString() + "' and (State='4' or XLState=4 or QvodState=4)) as downCount FROM `netclientdb`.`movie`";
            }
            else
            {
                sql_str = "SELECT Count(movieid) as allCount,(select count(movieid) from `netclientdb`.`movie` where movieJoinTime>'" + DateTime.Now.ToShortDateString() + "') as todayCount,(select count(ChildMovieID) from childmovie) as allChildCount,(select count(id) from download where FinishTime>'" + DateTime.Now.ToShortDateString() + "' and (State='4' or XLState=4)) as downCount FROM `netclientdb`.`movie`";
            }
            //读取电影总数
            try
            {
                // The empty catch swallows any failure in this query or in reading its row, and ad
                // then stays as the version text alone.
                ds_information = mysql.getMySqlDataSet(sql_str);
                // The version text stays at the front, followed by a line break and the total,
                // episode, today and finished counts, each in an orange font tag.
                zaiBoShu = ad + "<br />本站总共有影视<font color='#ff671d'>" + ds_information.Tables[0].Rows[0]["allCount"].ToString() + "</font>部，<font color='#ff671d'>" + ds_information.Tables[0].Rows[0]["allChildCount"].ToString() + "</font>集.今日更新<font color='#ff671d'>" + ds_information.Tables[0].Rows[0]["todayCount"].ToString() + "</font>部，<font color='#ff671d'>" + ds_information.Tables[0].Rows[0]["downCount"].ToString() + "</font>集";
                ad = zaiBoShu;
            }
            catch { }
            #endregion



            #region 最近更新
            // This is an initial value only; DateTime.TryParse overwrites it for each row below.
            DateTime nowDate = System.DateTime.Now;
            totalCount = 15;
            if (mysql.isField("QvodState", "download"))
            {
                // Takes the newest finished downloads by FinishTime, capped at totalCount (15).
                // The QvodState test mirrors the one in the count query above.
                sql_str = "select MovieID,MovieName,RealName,FinishTime,MoviePlayer from download as d where FinishTime>'00-00-00' and (State='4' or XLState=4 or QvodState=4) order by FinishTime desc limit " + totalCount;
            }
            else
            {
                sql_str = "select MovieID,MovieName,RealName,FinishTime,MoviePlayer from download as d where FinishTime>'00-00-00' and (State='4' or XLState=4) order by FinishTime desc limit " + totalCount;
            }
            // May return fewer than 15 rows; the padding step after the loop fills the gap.
            ds_information = mysql.getMySqlDataSet(sql_str);
            resultTotal = ds_information.Tables[0].Rows.Count;
            for (int x = 0; x < resultTotal; x++)
            {
                movieID = ds_information.Tables[0].Rows[x]["movieID"].ToString();
                movieName = ds_information.Tables[0].Rows[x]["MovieName"].ToString();
                // realName is shown in brackets after the name and is also appended to the name in
                // the link title.
                hemCount = ds_information.Tables[0].Rows[x]["realName"].ToString(); //列表集数
                movieStar = ds_information.Tables[0].Rows[x]["MoviePlayer"].ToString();

                // On a parse failure nowDate becomes DateTime.MinValue, so the label reads "1-1".
                // Month and day are written without leading zeros.
                DateTime.TryParse(ds_information.Tables[0].Rows[x]["FinishTime"].ToString(), out nowDate);
                int month = nowDate.Month;
                playTime = month + "-" + nowDate.Day;

                // The first three positions get class num1 and the rest get num; x + 1 is the
                // 1-based rank shown.
                if (x < 3)
                {
                    searchResult += string.Format("<li><span class=\"num1\">{0}</span><span class=\"mrListName\"><a href=\"turn.aspx?movieID={1}\" title=\"{2}\">{3}</a>[{4}]</span>{5}</li>",
                        x + 1,
                        movieID,
                        movieName + hemCount,
                        movieName,
                        hemCount,
                        playTime
                        );
                }
                else
                {
                    searchResult += string.Format("<li><span class=\"num\">{0}</span><span class=\"mrListName\"><a href=\"turn.aspx?movieID={1}\" title=\"{2}\">{3}</a>[{4}]</span>{5}</li>",
                        x + 1,
                        movieID,
                        movieName + hemCount,
                        movieName,
                        hemCount,
                        playTime
                        );
                }

            }
            // Pads the list to exactly totalCount items. For example, with 12 rows, positions 13
            // to 15 become placeholder entries stamped with today's month and day.
            if (resultTotal < totalCount)
            {
                playTime = DateTime.Now.Month + "-" + DateTime.Now.Day;
                for (int x = resultTotal; x < totalCount; x++)
                {
                    // Uses the same num1 rule as above, so placeholders landing in the first three
                    // positions keep the top style, as when no rows come back at all.
                    if (x < 3)
                    {
                        searchResult += string.Format("<li><span class=\"num1\">{0}</span><span class=\"mrListName\"><a href=\"#\" title=\"…\">暂无电影</a></span>{1}</li>",
                            x + 1,
                            playTime
                            );
                    }
                    else
                    {
                        searchResult += string.Format("<li><span class=\"num\">{0}</span><span class=\"mrListName\"><a href=\"#\" title=\"…\">暂无电影</a></span>{1}</li>",
                            x + 1,
                            playTime
                            );
                    }
                }
            }
            // The padded 15-item list is stored under alribex_xz.
            ViewState.Add("alribex_xz", searchResult);
            #endregion
            #region 最新专辑

            // Up to 43 albums per category.
            totalCount = 43;
            for (int i = 0; i < xiewen.Length; i++)
            {
                // Reset for each label, so an empty category stores an empty string instead of the
                // previous category's links.
                ds_information = null;
                resultTotal = 0;
                searchResult = "";
                if (xiewen[i] == "经典影视")
                {
                    // Lists only albums with movieCount>0, most recently updated first; the label
                    // text is placed directly into the SQL string.
                    sql_str = String.Format("select albumID,albumName,albumPic from album where movieCount>0 and albumClass1='{0}' order by localUpdateTime desc limit {1}",
                                                xiewen[i],
                                                totalCount
                                              );
                }
                else
                {
                    sql_str = String.Format("select albumID,albumName,albumPic from album where movieCount>0 and albumClass='{0}' order by localUpdateTime desc limit {1}",
                                                xiewen[i],
                                                totalCount
                                              );
                }
                ds_information = mysql.getMySqlDataSet(sql_str);
                resultTotal = ds_information.Tables[0].Rows.Count;
                if (resultTotal > 0)
                {
                    for (int x = 0; x < resultTotal; x++)
                    {
                        albumID = ds_information.Tables[0].Rows[x]["albumID"].ToString();
                        albumName = ds_information.Tables[0].Rows[x]["albumName"].ToString();
                        // Each link passes albumID and albumName to mvlist.aspx and shows
                        // albumName as its text.
                        searchResult += string.Format("<a href=\"mvlist.aspx?albumID={0}&albumName={1}\">{2}</a>",
                            albumID,
                            albumName,
                            albumName
                            );
                    }
                }
                int han = i;

                // Maps the label index to its key. A label added to xiewen also needs a new case
                // here, or its links are built and then dropped.
                switch (han)
                {
                    case 0:
                        ViewState.Add("alribex_jdxl", searchResult);
                        break;
                    case 1:
                        ViewState.Add("alribex_gnmx", searchResult);
                        break;
                    case 2:
                        ViewState.Add("alribex_gwmx", searchResult);
                        break;
                    case 3:
                        ViewState.Add("alribex_dyjx", searchResult);
                        break;
                }
            }
            #endregion

            #region 本站推荐

            // Ten movies: the recommended ones first, with the else branch below as a fallback
            // when none are recommended.
            totalCount = 10;
            // Joins movie to movieclass for the class name, keeps rows with IsDelete false and
            // Recommended true, and orders them newest MovieJoinTime first.
            sql_str = String.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,movieclass as b where a.IsDelete = false and a.Recommended = true and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}",
                totalCount
                );
            ds_information = mysql.getMySqlDataSet(sql_str);
            resultTotal = ds_information.Tables[0].Rows.Count;
            if (resultTotal > 0)
            {
                for (int x = 0; x < resultTotal; x++)
                {
                    movieID = ds_information.Tables[0].Rows[x]["movieID"].ToString();
                    movieName = ds_information.Tables[0].Rows[x]["movieName"].ToString();
                    movieClassName = ds_information.Tables[0].Rows[x]["MovieClassName"].ToString();
                    movieClassID = ds_information.Tables[0].Rows[x]["MovieClassID"].ToString();
                    moviePlacard = ds_information.Tables[0].Rows[x]["MoviePlacard"].ToString();
                    // A stored path with backslashes keeps only its file name under pic/; for
                    // example, a value ending in posters\a.jpg becomes pic/a.jpg. Values without a
                    // backslash are used unchanged.
                    if (moviePlacard.Contains("\\"))
                    {
                        moviePlacard = "pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf("\\") + 1);
                    }
                    if (movieClassID == siteID)
                    {
                        movieClassName = "更新至" + mysql.getJishu(movieID) + "集";
                    }
                    else if (movieClassID == siteID2)
                    {
                        movieClassName = mysql.getJishu(movieID);
                    }

                    mHtml += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    mHtml += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />",
                        movieID,
                        movieName,
                        moviePlacard,
                        movieName,
                        movieClassName
                        );
                    // Stars are drawn unless versionID is 3. A level of "3" yields three xingImg
                    // divs, while zero, negative or non-numeric levels (TryParse gives 0) add no
                    // star box.
                    if (versionID != 3)
                    {
                        movieRecommendLevel = ds_information.Tables[0].Rows[x]["MovieRecommendLevel"].ToString();
                        int.TryParse(movieRecommendLevel, out movieRecommendLevelNum);
                        if (movieRecommendLevelNum > 0)
                        {
                            mHtml += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                            for (int i = 0; i < movieRecommendLevelNum; i++)
                            {
                                mHtml += "<div class=\"xingImg\"></div>";
                            }
                            mHtml += "</div></span>";
                        }
                    }

                    // Closes the link and the picture div, then adds the name as a caption link;
                    // in this branch the name keeps any (高清版) or (3D版) marker.
                    mHtml += string.Format("</a></div><span><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>",
                        movieID,
                        movieName,
                        movieName
                        );
                }

            }
            else
            {
                // Fallback when nothing is recommended: the ten newest movies not marked deleted,
                // regardless of Recommended.
                sql_str = String.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}",
                totalCount
                );
                ds_information = mysql.getMySqlDataSet(sql_str);
                resultTotal = ds_information.Tables[0].Rows.Count;
                if (resultTotal > 0)
                {
                    for (int x = 0; x < resultTotal; x++)
                    {
                        movieID = ds_information.Tables[0].Rows[x]["movieID"].ToString();
                        movieName = ds_information.Tables[0].Rows[x]["movieName"].ToString();
                        movieClassName = ds_information.Tables[0].Rows[x]["MovieClassName"].ToString();
                        moviePlacard = ds_information.Tables[0].Rows[x]["MoviePlacard"].ToString();
                        if (moviePlacard.Contains("\\"))
                        {
                            moviePlacard = "pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf("\\") + 1);
                        }
                        movieClassID = ds_information.Tables[0].Rows[x]["MovieClassID"].ToString();

                        if (movieClassID == siteID)
                        {
                            movieClassName = "更新至" + mysql.getJishu(movieID) + "集";
                        }
                        else if (movieClassID == siteID2)
                        {
                            movieClassName = mysql.getJishu(movieID);
                        }
                        mHtml += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                        mHtml += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />",
                            movieID,
                            movieName,
                            moviePlacard,
                            movieName,
                            movieClassName
                            );
                        if (versionID != 3)
                        {
                            movieRecommendLevel = ds_information.Tables[0].Rows[x]["MovieRecommendLevel"].ToString();
                            int.TryParse(movieRecommendLevel, out movieRecommendLevelNum);
                            if (movieRecommendLevelNum > 0)
                            {
                                mHtml += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                                for (int i = 0; i < movieRecommendLevelNum; i++)
                                {
                                    mHtml += "<div class=\"xingImg\"></div>";
                                }
                                mHtml += "</div></span>";
                            }
                        }
                        // Only the first matching marker is handled. A name containing (高清版) loses
                        // every occurrence of it and gets the chaoqing2 badge, while a (3D版)
                        // marker in the same name stays.
                        if (movieName.Contains("(高清版)"))
                        {
                            movieName = movieName.Replace("(高清版)", "");
                            mHtml += "<span class=\"chaoqing2\"></span>";
                        }
                        else if (movieName.Contains("(3D版)"))
                        {
                            movieName = movieName.Replace("(3D版)", "");
                            mHtml += "<span class=\"sanD\"></span>";
                        }
                        mHtml += string.Format("</a></div><span><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>",
                            movieID,
                            movieName,
                            movieName
                            );
                    }
                }
                else
                {
                    // Reached only when both queries return no rows; the region then holds just
                    // the no-movie text.
                    mHtml += "暂无电影";
                }
            }
            ViewState.Add("benZhanTuiJian", mHtml);
            #endregion


            #region 每日更新
            // Eight rows per tab for the first twelve queries; the last two queries carry their
            // own limit of 4.
            totalCount = 8;
            // Array order is the key order of the switch below: index 0 covers all classes under
            // 10, 1 to 5 cover classes 1, 3, 2, 5 and 6, and 6 covers class 11. Indexes 7 to 11
            // cover class 11 in areas 1, 2, 3, 5 and 4, and 12 and 13 cover classes 10 and 13.
            string[] testArr = { 
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + totalCount,
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=1 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + totalCount,
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=3 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + totalCount,
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=2 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + totalCount,
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=5 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + totalCount,
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=6 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + totalCount,
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + totalCount,
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=1 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + totalCount,
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=2 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + totalCount,
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=3 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + totalCount,
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=5 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + totalCount,
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=4 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + totalCount,
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=10 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit 4",
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=13 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit 4"
                };

            for (int i = 0; i < testArr.Length; i++)
            {
                // Reset for each query, so a tab with no rows stores an empty string.
                ds_information = null;
                sql_str = "";
                resultTotal = 0;
                mHtml1 = "";
                sql_str = testArr[i];
                ds_information = mysql.getMySqlDataSet(sql_str);
                resultTotal = ds_information.Tables[0].Rows.Count;
                for (int x = 0; x < resultTotal; x++)
                {
                    movieID = ds_information.Tables[0].Rows[x]["movieID"].ToString();
                    movieName = ds_information.Tables[0].Rows[x]["movieName"].ToString();
                    movieClassName = ds_information.Tables[0].Rows[x]["MovieClassName"].ToString();
                    moviePlacard = ds_information.Tables[0].Rows[x]["MoviePlacard"].ToString();
                    if (moviePlacard.Contains("\\"))
                    {
                        moviePlacard = "pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf("\\") + 1);
                    }
                    movieClassID = ds_information.Tables[0].Rows[x]["MovieClassID"].ToString();
                    // Uses the same card markup as the recommended region, plus the mainTabInfoOne
                    // class.
                    mHtml1 += "<div class=\"mDisplayOne mainTabInfoOne\"><div class=\"picDiv\">";
                    mHtml1 += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />",
                        movieID,
                        movieName,
                        moviePlacard,
                        movieName,
                        movieClassName
                        );
                    // Here class 11 and class 13 cards show their getJishu label in an mTipBottom
                    // span and get no stars. Every other class gets stars, unless versionID is 3.
                    if (movieClassID == siteID)
                    {
                        movieClassName = "更新至" + mysql.getJishu(movieID) + "集";
                        mHtml1 += string.Format("<span class=\"mTipBottom\">{0}</span>",
                            movieClassName
                            );
                    }
                    else if (movieClassID == siteID2)
                    {
                        movieClassName = mysql.getJishu(movieID);
                        mHtml1 += string.Format("<span class=\"mTipBottom\">{0}</span>",
                            movieClassName
                            );
                    }
                    else
                        if (versionID != 3)
                        {
                            movieRecommendLevel = ds_information.Tables[0].Rows[x]["MovieRecommendLevel"].ToString();
                            int.TryParse(movieRecommendLevel, out movieRecommendLevelNum);
                            if (movieRecommendLevelNum > 0)
                            {
                                mHtml1 += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                                for (int y = 0; y < movieRecommendLevelNum; y++)
                                {
                                    mHtml1 += "<div class=\"xingImg\"></div>";
                                }
                                mHtml1 += "</div></span>";
                            }
                        }
                    // The badge check runs after the label or stars, so the badge span follows
                    // them inside the link, and the caption uses the name with the marker removed.
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        mHtml1 += "<span class=\"chaoqing2\"></span>";
                    }
                    else if (movieName.Contains("(3D版)"))
                    {
                        movieName = movieName.Replace("(3D版)", "");
                        mHtml1 += "<span class=\"sanD\"></span>";
                    }
                    mHtml1 += string.Format("</a></div><span><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>",
                        movieID,
                        movieName,
                        movieName
                        );
                }

                int han1 = i;
                // Maps each of the fourteen query indexes to a key; a query added to testArr needs
                // a matching case here.
                switch (han1)
                {
                    case 0:
                        ViewState.Add("alribex_dy", mHtml1);
                        break;
                    case 1:
                        ViewState.Add("alribex_dz", mHtml1);
                        break;
                    case 2:
                        ViewState.Add("alribex_xj", mHtml1);
                        break;
                    case 3:
                        ViewState.Add("alribex_aq", mHtml1);
                        break;
                    case 4:
                        ViewState.Add("alribex_kb", mHtml1);
                        break;
                    case 5:
                        ViewState.Add("alribex_zz", mHtml1);
                        break;
                    case 6:
                        ViewState.Add("alribex_dsj", mHtml1);
                        break;
                    case 7:
                        ViewState.Add("alribex_dsj_nd", mHtml1);
                        break;
                    case 8:
                        ViewState.Add("alribex_dsj_xg", mHtml1);
                        break;
                    case 9:
                        ViewState.Add("alribex_dsj_tw", mHtml1);
                        break;
                    case 10:
                        ViewState.Add("alribex_dsj_hj", mHtml1);
                        break;
                    case 11:
                        ViewState.Add("alribex_dsj_mj", mHtml1);
                        break;
                    case 12:
                        ViewState.Add("alribex_dm", mHtml1);
                        break;
                    case 13:
                        ViewState.Add("alribex_zy", mHtml1);
                        break;
                }
            }


            #region 排行榜数据加载

            totalCount = 10;
            // Four ranking lists ordered by monthHit, descending: classes under 10 and class 11
            // take 10 rows, classes 10 and 13 take 6. Only the class 11 query joins moviearea, so
            // only it returns MovieAreaName.
            string[] secTestArr = {"select m.MovieId,m.moviename,m.MonthHit,m.HitCount,m.MoviePlacard,m.MoviePlayer,mc.MovieClassName from movie as m,movieclass as mc where m.MovieClassID<10 and m.MovieClassID=mc.MovieClassID and m.IsDelete = false order by m.monthHit desc limit 10",
                                   "select m.MovieId,m.moviename,m.MonthHit,m.HitCount,m.MoviePlacard,m.MoviePlayer,mc.MovieClassName,ma.MovieAreaName from movie as m,movieclass as mc,moviearea as ma where m.MovieClassID=11 and m.MovieClassID=mc.MovieClassID and m.MovieAreaID=ma.MovieAreaID and m.IsDelete = false order by m.monthHit desc limit 10",
                                   "select m.MovieId,m.moviename,m.MonthHit,m.HitCount,m.MoviePlacard,m.MoviePlayer,mc.MovieClassName from movie as m,movieclass as mc where m.MovieClassID=10 and m.MovieClassID=mc.MovieClassID and m.IsDelete = false order by m.monthHit desc limit 6",
                                   "select m.MovieId,m.moviename,m.MonthHit,m.HitCount,m.MoviePlacard,m.MoviePlayer,mc.MovieClassName from movie as m,movieclass as mc where m.MovieClassID=13 and m.MovieClassID=mc.MovieClassID and m.IsDelete = false order by m.monthHit desc limit 6"
                };
            for (int i = 0; i < secTestArr.Length; i++)
            {
                ds_information = null;
                searchVoteListResult = "";
                sql_str = "";
                resultTotal = 0;

                sql_str = secTestArr[i];
                ds_information = mysql.getMySqlDataSet(sql_str);
                resultTotal = ds_information.Tables[0].Rows.Count;
                for (int x = 0; x < resultTotal; x++)
                {
                    movieID = ds_information.Tables[0].Rows[x]["movieID"].ToString();
                    movieName = ds_information.Tables[0].Rows[x]["movieName"].ToString();
                    movieClassName = ds_information.Tables[0].Rows[x]["MovieClassName"].ToString();
                    movieStar = ds_information.Tables[0].Rows[x]["MoviePlayer"].ToString();
                    movieHot = ds_information.Tables[0].Rows[x]["monthHit"].ToString();
                    // The count shown is the monthly hit count, not HitCount.
                    hitsPid = movieHot;
                    moviePlacard = ds_information.Tables[0].Rows[x]["MoviePlacard"].ToString();
                    if (moviePlacard.Contains("\\"))
                    {
                        moviePlacard = "pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf("\\") + 1);
                    }
                    // Row 0 of the first two lists becomes a featured entry with a poster, a type
                    // or area line, plays and players. In lists 2 and 3, row 0 falls to the x < 3
                    // branch as a plain top-styled line.
                    if (x == 0 && i < 2)
                    {
                        searchVoteListResult += "<li class=\"hotListOne\"><div class=\"imgDiv\">";
                        searchVoteListResult += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\"><span class=\"top1\"></span>",
                            movieID,
                            movieName
                            );
                        if (movieName.Contains("(高清版)"))
                        {
                            movieName = movieName.Replace("(高清版)", "");
                            searchVoteListResult += "<span class=\"chaoqing3\"></span>";

                        }
                        else if (movieName.Contains("(3D版)"))
                        {
                            movieName = movieName.Replace("(3D版)", "");
                            searchVoteListResult += "<span class=\"sanD2\"></span>";
                        }
                        searchVoteListResult += string.Format("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>",
                            moviePlacard,
                            movieName
                            );
                        searchVoteListResult += string.Format("<p class=\"hotListOneName\"><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></p>",
                            movieID,
                            movieName,
                            movieName
                            );
                        // MovieAreaName is read only for list 1, the only query that selects it.
                        // Reading it for another list would throw, because the DataRow indexer
                        // rejects a missing column.
                        if (i == 1)
                        {
                            movieAreaName = ds_information.Tables[0].Rows[x]["MovieAreaName"].ToString();
                            searchVoteListResult += string.Format("<p>地区：{0}</p>", movieAreaName);

                        }
                        else
                        {
                            searchVoteListResult += string.Format("<p>类型：{0}</p>", movieClassName);
                        }
                        // For example, a monthHit of 250 produces 播放：250次, followed by the
                        // MoviePlayer text.
                        searchVoteListResult += string.Format("<p>播放：{0}次</p><p>主演：{1}</p></li>", hitsPid, movieStar);
                    }
                    else if (x < 3)
                    {

                        // List rows keep any (高清版) or (3D版) marker in the name, because the marker
                        // is stripped only in the featured entry.
                        searchVoteListResult += string.Format("<li><span class=\"hotnum1\">{0}</span><span class=\"hotListName\"><a href=\"turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>",
                            x + 1,
                            movieID,
                            movieName,
                            movieName,
                            hitsPid
                            );

                    }
                    else
                    {
                        searchVoteListResult += string.Format("<li><span class=\"hotnum\">{0}</span><span class=\"hotListName\"><a href=\"turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>",
                            x + 1,
                            movieID,
                            movieName,
                            movieName,
                            hitsPid
                            );
                    }
                }

                int han2 = i;
                // Maps each index to its key; a query added to secTestArr needs its own case.
                switch (han2)
                {
                    case 0:
                        ViewState.Add("sort_dy", searchVoteListResult);
                        break;
                    case 1:
                        ViewState.Add("sort_dsj", searchVoteListResult);
                        break;
                    case 2:
                        ViewState.Add("sort_dm", searchVoteListResult);
                        break;
                    case 3:
                        ViewState.Add("sort_zy", searchVoteListResult);
                        break;
                }
            }
            #endregion
            #endregion
            // The page title is the Name column from the information row read at the start.
            this.Page.Title = name;

            //本地在线
            OnLine check = new OnLine();
            // Registers this request with OnLine, passing the client address twice, the guest
            // label and the full URL.
            check.CheckOnline(Request.UserHostAddress, "游客", Request.Url.ToString(), Request.UserHostAddress);
            // Reads the DataTable held application-wide under the key "DataTalbeOnline". The entry
            // must exist by this line, because its Rows count is read directly.
            DataTable goldData = (DataTable)System.Web.HttpContext.Current.Application["DataTalbeOnline"];
            int allsum = goldData.Rows.Count;
            // The row count of that table is shown as the number of active visitors.
            ad = ad + "<br />在线活动人数：" + allsum.ToString() + "人";
            // Two external counter scripts are wrapped in a span hidden by display:none; the
            // scripts still load while the span itself shows nothing.
            ad += "<span style=\"display:none;\">";
            ad += "<script language=\"javascript\" src=\"http://count11.51yes.com/click.aspx?id=YOUR_51YES_ID&logo=1\" charset=\"gb2312\"></script>";
            ad += "<script type=\"text/javascript\" src=\"http://js.tongji.linezing.com/YOUR_LINEZING_ID/tongji.js\"></script><noscript><a href=\"http://www.linezing.com\"><img src=\"http://img.tongji.linezing.com/YOUR_LINEZING_ID/tongji.gif\"/></a></noscript>";
            ad += "</span>";
            // ad now carries the version text, the counts, the visitor number and the counter
            // scripts, and it is stored together with the site name.
            ViewState.Add("ad", ad);
            ViewState.Add("name", name);
        }
    }
}
