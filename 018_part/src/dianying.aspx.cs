/*
 * Builds the HTML fragments of a movie site's front page on the first request. It runs a series of
 * MySQL queries through one shared LanbeDexConnMySqlDB helper and stores each fragment as a string
 * in ViewState under its own key. Page_Load works through fixed sections in order: recent finished
 * downloads, newest HD titles, four album categories, recommended movies with a fallback to the
 * newest movies, four area lists by join time, four area lists by hit count, and a site notice.
 * Locals such as ds, i, j, showMovieCount and the movie fields are reused from section to section,
 * so a section sees whatever the previous one left in them; for example, the album queries reuse
 * showMovieCount = 7 from the HD list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class dianying : System.Web.UI.Page
{

    /// <summary>
    /// The single database helper for the page. Every query below goes through its getMySqlDataSet,
    /// and getJishu is also called through it for two movie classes. ASP.NET creates a new page
    /// object for each request, so each request gets its own instance.
    /// </summary>
    LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Everything below runs only on the first request. On a postback no query runs and nothing
        // is added to ViewState here.
        if (!IsPostBack)
        {
            string sqlStr = "";

            string MovieBaoliaoStr = "";
            string photoStr = "";
            string NianduStr = "";
            string SortNdstr = "";
            string AomenStr = "";
            int showMovieCount = 0;
            int rowCount = 0;
            int i = 0;
            int j = 0;
            string movieID = "";
            string movieName = "";
            string moviePic = "images/nopicture.jpg";
            string moviePlayer = "";
            string hitCount = "";
            string hypeCount = "";
            string movieClassId = "";
            string movieClassName = "";
            string albumID = "";
            string albumName = "";
            string albumPic = "images/nopicture.jpg";
            // Album category labels. The index of each label picks its ViewState key in the switch
            // at the end of the album loop, and the label itself is also inserted into the SQL and
            // into the placeholder text.
            string[] albumTypeArr = { "经典系列", "国内明星", "国外明星", "电影奖项" };
            //判断资料更新版本
            string jiaocaiUpdate = "11";      //教材，视频多少集
            string sifangUpdate = "13";      //私房，视频至多少集
            DateTime DownloadTime = DateTime.Now;
            DataSet ds = null;
            sqlStr = "select * from information";
            // Reads the information table; only its first row is used.
            DataSet dsVersion = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
            // Requires the information table to have at least one row with a numeric versionID.
            // Rows[0] on an empty table throws, and so does Convert.ToInt32 on text such as "",
            // which stops the whole page load. The value is used only to hide star ratings when it
            // equals 3.
            int versionIDIndex = Convert.ToInt32(dsVersion.Tables[0].Rows[0]["versionID"].ToString());

            // The inner query keeps one row per movie (group by movieid) among downloads with
            // MovieClassID below 10, a FinishTime after the zero date and State '4'. The outer
            // query orders those rows by FinishTime and takes the 15 latest.
            sqlStr = "select MovieID,MovieName,RealName,FinishTime from (select MovieID,MovieName,RealName,FinishTime from downloadNew where MovieClassID<10 and FinishTime > '00-00-00' and State='4' group by movieid) as temp order by FinishTime desc limit 15"; 
            ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
            rowCount = ds.Tables[0].Rows.Count;
            for (i = 0; i < rowCount; i++)
            {
                movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                movieName = ds.Tables[0].Rows[i]["MovieName"].ToString();
                string RealName = ds.Tables[0].Rows[i]["realName"].ToString();
                DateTime.TryParse(ds.Tables[0].Rows[i]["FinishTime"].ToString(), out DownloadTime);

                // Each download becomes one list item linking to turn.aspx with the movie ID in
                // the query string. If the query returns no rows, SortNdstr stays empty.
                SortNdstr += "<li><a target=\"_blank\" href=\"turn.aspx?movieID=" + movieID + "\">" + movieName + "</a></li>";
            }

            if (rowCount < showMovieCount)
            {
                for (i = 0; i < showMovieCount - rowCount; i++)
                {
                    SortNdstr += "<li>暂无下载电影&nbsp;&nbsp;</li>";
                }
            }

            // StateBag.Add replaces any earlier value stored under the same key.
            this.ViewState.Add("alribex_xz", SortNdstr);

            #region 最近高清电影信息

            // Seven slots. Both the query limit and the padding below use this count, and the
            // album section reuses it unchanged.
            showMovieCount = 7;
            // Selects the newest movies whose name contains 高清, with the most recent MovieJoinTime
            // first.
            sqlStr = "select movieID,movieName,MoviePlacard from movie where movieName like '%高清%' order by MovieJoinTime desc limit " + showMovieCount.ToString();
            ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
            rowCount = ds.Tables[0].Rows.Count;
            if (rowCount > 0)
            {
                for (i = 0; i < rowCount; i++)
                {
                    movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = ds.Tables[0].Rows[i]["MovieName"].ToString();
                    moviePic = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    // A poster stored as a Windows path is reduced to its file name under pic/;
                    // for example, C:\posters\a.jpg becomes pic/a.jpg. A value without a backslash
                    // is used as stored. Every section below repeats the same rule.
                    if (moviePic.Contains("\\"))
                    {
                        moviePic = "pic/" + moviePic.Substring(moviePic.LastIndexOf("\\") + 1);
                    }
                    // Only the first row gets the large album1 entry with a poster, and its
                    // onerror swaps in images/nopicture.jpg if the poster fails to load. Later
                    // rows are plain text links.
                    if (i == 0)//第一张大图片
                    {
                        NianduStr += "<li class=\"album1\"><a href=\"" + "turn.aspx?movieID=" + movieID + "\" target=\"_blank\"><img src=" + "\""
                                    + moviePic + "\" onerror=\"src='images/nopicture.jpg'\" alt=\"\" /></a><span><a target=\"_blank\" href=\"" + "turn.aspx?movieID=" + movieID
                                    + "\">" + movieName + "</a></span></li>";
                    }
                    else
                    {
                        NianduStr += "<li class=\"albumLink\"><a href=\"" + "turn.aspx?movieID=" + movieID + "\" target=\"_blank\">" + movieName + "</a></li>";
                    }
                }
                //判断是否有这7个，如果没有显示暂无相关信息
                if (rowCount < showMovieCount)
                {
                    // Padding keeps the list at seven entries. For example, 4 rows give one album1
                    // item, three links and three placeholders.
                    for (i = 0; i < showMovieCount - rowCount; i++)
                    {
                        NianduStr += "<li class=\"albumLink\">暂无高清电影</li>";
                    }
                }
            }
            else
            {
                // With no rows, all seven entries are placeholders. The first is shaped like
                // album1, with the default image and a "#" link, so the layout matches a filled
                // list.
                for (j = 0; j < showMovieCount; j++)
                {
                    if (j == 0)
                    {
                        NianduStr += "<li class=\"album1\"><a href=\"#\"><img src=\"images/nopicture.jpg\" alt=\"\" /></a><span>暂无高清电影</span></li>";
                    }
                    else
                    {
                        NianduStr += "<li class=\"albumLink\">暂无高清电影</li>";
                    }
                }
            }

            this.ViewState.Add("alribex_gqdy", NianduStr);

            #endregion

            #region 专题推荐，每个专题分类7条数据

            for (i = 0; i < albumTypeArr.Length; i++)//分别有经典系列、国内明星、国外明星、电影奖项四个分类，循环4次
            {
                // Resets for each category. photoStr grows with +=, so without this reset the
                // previous category's items would be carried into the next key.
                ds = null;
                j = 0;
                photoStr = "";
                // The category label is formatted straight into the SQL. Only albums with
                // movieCount above 0 are listed, newest localUpdateTime first, limited to
                // showMovieCount, which is still 7.
                sqlStr = string.Format("select albumID,albumName,albumPic from album where movieCount>0 and albumClass='{0}' order by localUpdateTime desc limit {1}", albumTypeArr[i], showMovieCount);
                ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
                // Here j holds this category's row count; the next category overwrites it.
                j = ds.Tables[0].Rows.Count;
                if (j > 0)
                {
                    for (int k = 0; k < j; k++)
                    {

                        albumID = ds.Tables[0].Rows[k]["albumID"].ToString();
                        albumName = ds.Tables[0].Rows[k]["albumName"].ToString();
                        albumPic = ds.Tables[0].Rows[k]["albumPic"].ToString();
                        if (albumPic.Contains("\\"))
                        {
                            albumPic = "pic/" + albumPic.Substring(albumPic.LastIndexOf("\\") + 1);
                        }

                        if (k == 0)
                        {
                            // The first album gets the picture entry. Both of its links go to
                            // mvlist.aspx with albumID and albumName in the query string, and the
                            // name also serves as alt text and caption.
                            photoStr += string.Format("<li class=\"album1\"><a href=\"mvlist.aspx?albumID={0}&albumName={1}\"><img src=\"{2}\" onerror=\"src='images/nopicture.jpg'\" alt=\"{3}\" /></a><span><a href=\"mvlist.aspx?albumID={4}&albumName={5}\">{6}</a></span></li>", albumID, albumName, albumPic, albumName, albumID, albumName, albumName);
                        }
                        else
                        {
                            photoStr += string.Format("<li class=\"albumLink\"><a href=\"mvlist.aspx?albumID={0}&albumName={1}\">{2}</a></li>", albumID, albumName, albumName);
                        }
                    }

                    // Pads the category to seven entries with placeholder text built from its
                    // label, the same way the HD list is padded.
                    if (j < showMovieCount)
                    {
                        for (int k = 0; k < showMovieCount - j; k++)
                        {
                            photoStr += "<li class=\"albumLink\">暂无" + albumTypeArr[i] + "系列</li>";
                        }
                    }

                }
                else
                {
                    for (int k = 0; k < showMovieCount; k++)
                    {

                        if (k == 0)
                        {
                            photoStr += "<li class=\"album1\"><a href=\"#\"><img src=\"images/nopicture.jpg\" alt=\"\" /></a><span>暂无" + albumTypeArr[i] + "系列</span></li>";
                        }
                        else
                        {
                            photoStr += "<li class=\"albumLink\">暂无" + albumTypeArr[i] + "系列</li>";
                        }
                    }
                }

                // The mapping from index to key must follow the order of albumTypeArr. An index
                // outside 0 to 3 would store nothing.
                switch (i)
                {
                    case 0:
                        this.ViewState.Add("alribex_jdxl", photoStr);
                        break;
                    case 1:
                        this.ViewState.Add("alribex_gnmx", photoStr);
                        break;
                    case 2:
                        this.ViewState.Add("alribex_gwmx", photoStr);
                        break;
                    case 3:
                        this.ViewState.Add("alribex_dyjx", photoStr);
                        break;
                }
            }

            #endregion

            #region 本站推荐

            // Fourteen entries for this section. The value is formatted into both the recommended
            // query and its fallback.
            showMovieCount = 14;
            // Joins movie with movieclass to get the class name. It keeps movies that are not
            // deleted, are recommended and have a class ID below 10, newest MovieJoinTime first.
            sqlStr = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,movieclass as b where a.movieClassID<10 and a.IsDelete = false and a.Recommended = true and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", showMovieCount);
            ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
            rowCount = ds.Tables[0].Rows.Count;
            if (rowCount > 0)
            {
                for (i = 0; i < rowCount; i++)
                {
                    movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                    movieClassName = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                    movieClassId = ds.Tables[0].Rows[i]["MovieClassID"].ToString();
                    moviePic = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    if (moviePic.Contains("\\"))
                    {
                        moviePic = "pic/" + moviePic.Substring(moviePic.LastIndexOf("\\") + 1);
                    }

                    // For class 11, the label becomes 更新至N集, with N taken from getJishu(movieID).
                    // For class 13, the label is getJishu's result alone.
                    if (movieClassId == jiaocaiUpdate)
                    {
                        movieClassName = "更新至" + lanbedexConnMySqlDB.getJishu(movieID) + "集";
                    }
                    else if (movieClassId == sifangUpdate)
                    {
                        movieClassName = lanbedexConnMySqlDB.getJishu(movieID) + "";
                    }

                    // Each movie becomes one mDisplayOne block: a poster link, optional stars
                    // inside that link, then a caption link. The tags opened here are closed by
                    // the Format call that follows the stars.
                    MovieBaoliaoStr += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    MovieBaoliaoStr += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\" target=\"_blank\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", movieID, movieName, moviePic, movieName);

                    //版本不为3时加上星级
                    if (versionIDIndex != 3)
                    {
                        string xingjiStr = ds.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                        // TryParse leaves j at 0 when MovieRecommendLevel is empty or not a
                        // number, so no star box is drawn. A level of 3 emits three xingImg divs.
                        // j is free here because this section does not use it as a counter.
                        int.TryParse(xingjiStr, out j);
                        if (j > 0)
                        {
                            MovieBaoliaoStr += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                            for (int k = 0; k < j; k++)
                            {
                                MovieBaoliaoStr += "<div class=\"xingImg\"></div>";
                            }
                            MovieBaoliaoStr += "</div></span>";
                        }
                    }

                    MovieBaoliaoStr += string.Format("</a></div><span><a href=\"turn.aspx?movieID={0}\" title=\"{1}\" target=\"_blank\">{2}</a></span></div>", movieID, movieName, movieName);
                }
            }
            else//没有推荐时显示最新电影
            {
                // The same query without the Recommended condition. When no movie is recommended,
                // the newest undeleted movies with a class ID below 10 fill the section instead.
                sqlStr = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.movieClassID<10 and a.IsDelete = false and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", showMovieCount);
                ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
                rowCount = ds.Tables[0].Rows.Count;
                if (rowCount > 0)
                {
                    for (i = 0; i < rowCount; i++)
                    {
                        movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                        movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                        movieClassName = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                        moviePic = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                        if (moviePic.Contains("\\"))
                        {
                            moviePic = "pic/" + moviePic.Substring(moviePic.LastIndexOf("\\") + 1);
                        }

                        movieClassId = ds.Tables[0].Rows[i]["MovieClassID"].ToString();
                        if (movieClassId == jiaocaiUpdate)
                        {
                            movieClassName = "更新至" + lanbedexConnMySqlDB.getJishu(movieID) + "集";
                        }
                        else if (movieClassId == sifangUpdate)
                        {
                            movieClassName = lanbedexConnMySqlDB.getJishu(movieID) + "";
                        }

                        MovieBaoliaoStr += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                        MovieBaoliaoStr += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\" target=\"_blank\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", movieID, movieName, moviePic, movieName);

                        // Only this fallback branch adds badges. A name containing (高清版) gets a
                        // chaoqing2 span; otherwise a name containing (3D版) gets a sanD span; in
                        // both cases the tag is removed from the name. The title and alt were
                        // written before this step, so they keep the tag: for "X(高清版)", the alt is
                        // "X(高清版)" and the caption is "X".
                        if (movieName.Contains("(高清版)"))
                        {
                            movieName = movieName.Replace("(高清版)", "");
                            MovieBaoliaoStr += "<span class=\"chaoqing2\"></span>";
                        }
                        else if (movieName.Contains("(3D版)"))
                        {
                            movieName = movieName.Replace("(3D版)", "");
                            MovieBaoliaoStr += "<span class=\"sanD\"></span>";

                        }

                        //版本不为3时加上星级
                        if (versionIDIndex != 3)
                        {
                            string xingjiStr = ds.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                            int.TryParse(xingjiStr, out j);
                            if (j > 0)
                            {
                                MovieBaoliaoStr += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                                for (int k = 0; k < j; k++)
                                {
                                    MovieBaoliaoStr += "<div class=\"xingImg\"></div>";
                                }
                                MovieBaoliaoStr += "</div></span>";
                            }
                        }

                        MovieBaoliaoStr += string.Format("</a></div><span><a href=\"turn.aspx?movieID={0}\" title=\"{1}\" target=\"_blank\">{2}</a></span></div>", movieID, movieName, movieName);
                    }
                }
                else
                {
                    // When no movies match at all, the section holds plain text instead of blocks.
                    MovieBaoliaoStr += "暂无电影";
                }

            }
            this.ViewState.Add("benZhanTuiJian", MovieBaoliaoStr);
            #endregion

            #region 大陆、香港、欧美、日韩排行榜

            showMovieCount = 10;
            // The four queries differ only in their MovieAreaID filter (1; 2,3; 5,6;
            // 4,7,8,11,12,13), and each lists the ten newest movies of its areas by MovieJoinTime.
            // The limit is concatenated when the array is built, so later changes to
            // showMovieCount do not affect these strings.
            string[] massCheckArr = {"select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID=1 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+showMovieCount,
                                     "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(2,3) and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+showMovieCount,
                                     "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(5,6) and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+showMovieCount,
                                     "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(4,7,8,11,12,13) and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+showMovieCount};//第一表示大陆，2、3表示香港，5、6表示欧美，4、7、8、11、12、13表示日韩

            for (i = 0; i < massCheckArr.Length; i++)//分别有大陆，香港欧美日韩四个分类，循环4次
            {
                // ds, rowCount and AomenStr are reset for each area. AomenStr grows with +=, so
                // without the reset one area's blocks would leak into the next key. An area with
                // no rows stores an empty string, because no placeholder is added.
                ds = null;
                sqlStr = "";
                rowCount = 0;
                AomenStr = "";
                sqlStr = massCheckArr[i];
                ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
                rowCount = ds.Tables[0].Rows.Count;
                for (int k = 0; k < rowCount; k++)
                {
                    movieID = ds.Tables[0].Rows[k]["movieID"].ToString();
                    movieName = ds.Tables[0].Rows[k]["movieName"].ToString();
                    moviePic = ds.Tables[0].Rows[k]["MoviePlacard"].ToString();
                    if (moviePic.Contains("\\"))
                    {
                        moviePic = "pic/" + moviePic.Substring(moviePic.LastIndexOf("\\") + 1);
                    }
                    movieClassId = ds.Tables[0].Rows[k]["MovieClassID"].ToString();

                    AomenStr += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    AomenStr += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\" target=\"_blank\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", movieID, movieName, moviePic, movieName);

                    // Badges and name trimming work as in the fallback recommended list: the
                    // caption loses the tag, while the title and alt keep it.
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        AomenStr += "<span class=\"chaoqing2\"></span>";
                    }
                    else if (movieName.Contains("(3D版)"))
                    {
                        movieName = movieName.Replace("(3D版)", "");
                        AomenStr += "<span class=\"sanD\"></span>";

                    }

                    //版本不为3时加上星级
                    if (versionIDIndex != 3)
                    {
                        string xingjiStr = ds.Tables[0].Rows[k]["MovieRecommendLevel"].ToString();
                        // j is reused here as the star count. The star loop counts with m because
                        // k is already the row index.
                        int.TryParse(xingjiStr, out j);
                        if (j > 0)
                        {
                            AomenStr += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                            for (int m = 0; m < j; m++)
                            {
                                AomenStr += "<div class=\"xingImg\"></div>";
                            }
                            AomenStr += "</div></span>";
                        }
                    }

                    AomenStr += string.Format("</a></div><span><a href=\"turn.aspx?movieID={0}\" title=\"{1}\" target=\"_blank\">{2}</a></span></div>", movieID, movieName, movieName);
                }

                switch (i)
                {
                    case 0:
                        this.ViewState.Add("alribex_nd", AomenStr);
                        break;
                    case 1:
                        this.ViewState.Add("alribex_gt", AomenStr);
                        break;
                    case 2:
                        this.ViewState.Add("alribex_rh", AomenStr);
                        break;
                    case 3:
                        this.ViewState.Add("alribex_om", AomenStr);
                        break;
                }
            }

            #endregion

            #region 大陆、香港、欧美、日韩人气榜

            // Set again to 10 before the popularity queries are built, since they concatenate the
            // value the same way.
            showMovieCount = 10;
            // Uses the same area filters as the newest lists, but orders by HitCount descending.
            // These queries also return MoviePlayer and hitCount for the ranking rows.
            string[] massZoneArr = { "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID=1 and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit "+showMovieCount,
                                     "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(2,3) and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit "+showMovieCount,
                                     "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(5,6) and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit " + showMovieCount,
                                     "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(4,7,8,11,12,13) and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit " + showMovieCount };//第一表示大陆，2、3表示香港，5、6表示欧美，4、7、8、11、12、13表示日韩

            for (i = 0; i < massZoneArr.Length; i++)
            {
                ds = null;
                sqlStr = "";
                j = 0;
                AomenStr = "";
                sqlStr = massZoneArr[i];
                ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
                // j is the row count for this area and bounds the row loop below.
                j = ds.Tables[0].Rows.Count;
                for (int k = 0; k < j; k++)
                {

                    movieID = ds.Tables[0].Rows[k]["movieID"].ToString();
                    movieName = ds.Tables[0].Rows[k]["movieName"].ToString();
                    movieClassName = ds.Tables[0].Rows[k]["MovieClassName"].ToString();
                    moviePlayer = ds.Tables[0].Rows[k]["MoviePlayer"].ToString();
                    hitCount = ds.Tables[0].Rows[k]["hitCount"].ToString();
                    // The hit count is shown as-is as the play count; hypeCount holds the same
                    // text.
                    hypeCount = hitCount; ;
                    moviePic = ds.Tables[0].Rows[k]["MoviePlacard"].ToString();
                    if (moviePic.Contains("\\"))
                    {
                        moviePic = "pic/" + moviePic.Substring(moviePic.LastIndexOf("\\") + 1);
                    }

                    if (k == 0)//第一张大图片
                    {
                        // Rank 1 gets the full mrListOne entry: the top1 marker and an optional
                        // badge inside the link, then the poster, and after that paragraphs with
                        // the name, class name, play count and lead actors.
                        AomenStr += "<li class=\"mrListOne\"><div class=\"imgDiv\">";
                        AomenStr += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\" target=\"_blank\"><span class=\"top1\"></span>", movieID, movieName);

                        // These badges use their own classes (chaoqing3, sanD2). Here the name is
                        // trimmed after the link title is written but before the img alt, so the
                        // alt and the caption lack the tag while the title keeps it.
                        if (movieName.Contains("(高清版)"))
                        {
                            movieName = movieName.Replace("(高清版)", "");
                            AomenStr += string.Format("<span class=\"chaoqing3\"></span>");
                        }
                        else if (movieName.Contains("(3D版)"))
                        {
                            movieName = movieName.Replace("(3D版)", "");
                            AomenStr += "<span class=\"sanD2\"></span>";

                        }
                        AomenStr += string.Format("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>", moviePic, movieName);
                        AomenStr += string.Format("<p class=\"mrListOneName\"><a href=\"turn.aspx?movieID={0}\" title=\"{1}\" target=\"_blank\">{2}</a></p>", movieID, movieName, movieName);
                        AomenStr += string.Format("<p>类型：{0}</p><p>播放：{1}次</p><p>主演：{2}</p></li>", movieClassName, hypeCount, moviePlayer);
                    }
                    else
                    {
                        // Ranks 2 and 3 (k = 1, 2) use the num1 style, and rank 4 onward uses num.
                        // The number shown is k + 1, so a full list runs from 2 to 10 below the
                        // top entry. These rows show the hit count after the name, without a
                        // poster.
                        if (k < 3)
                        {
                            AomenStr += string.Format("<li><span class=\"num1\">{0}</span><span class=\"mrListName\"><a href=\"turn.aspx?movieID={1}\" title=\"{2}\" target=\"_blank\">{3}</a></span>{4}</li>", k + 1, movieID, movieName, movieName, hypeCount);
                        }
                        else
                        {
                            AomenStr += string.Format("<li><span class=\"num\">{0}</span><span class=\"mrListName\"><a href=\"turn.aspx?movieID={1}\" title=\"{2}\" target=\"_blank\">{3}</a></span>{4}</li>", k + 1, movieID, movieName, movieName, hypeCount);
                        }
                    }
                }

                switch (i)
                {
                    case 0:
                        this.ViewState.Add("sortNd", AomenStr);
                        break;
                    case 1:
                        this.ViewState.Add("sortGt", AomenStr);
                        break;
                    case 2:
                        this.ViewState.Add("sortRh", AomenStr);
                        break;
                    case 3:
                        this.ViewState.Add("sortOm", AomenStr);
                        break;
                }
            }

            #endregion

            //公告
            string abortStr = "欢迎光临本站，本影院提供优质的电影服务。如果您在公告场合观看本站，请保管好自己的财物，防止丢失和被窃";
            // The site notice comes from information.abort. With no row, the built-in text stays.
            // An empty value, including a database null (whose ToString is ""), is replaced by the
            // same text, so gonggao is never empty.
            string sqlAbortStr = "select abort from information";
            ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlAbortStr);
            int tempCount = ds.Tables[0].Rows.Count;
            if (tempCount > 0)
            {
                abortStr = ds.Tables[0].Rows[0]["abort"].ToString();
                if (abortStr == "")
                {
                    abortStr = "欢迎光临本站，本影院提供优质的电影服务。如果您在公告场合观看本站，请保管好自己的财物，防止丢失和被窃";
                }
            }
            this.ViewState.Add("gonggao", abortStr);
        }

    }
}
