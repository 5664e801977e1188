/*
 * Builds the HTML fragments of a movie home page on the first request and stores each one in
 * ViewState under its own key. Page_Load runs its sections in a fixed order: recent downloads,
 * recent high-definition titles, four album series, recommended movies, newest movies for four
 * area groups, most-played movies for the same groups, then the announcement text. Each section
 * runs one or more queries through the shared lanbedexConnMySqlDB helper and concatenates list or
 * div markup from the rows of Tables[0]. Locals such as num, picUrl and alribex_gqdy are reused
 * across sections, so a section can depend on values left by the one before it. The versionID read
 * first decides whether star ratings are drawn.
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


public partial class dianying : System.Web.UI.Page
{
    /// <summary>
    /// One helper instance per page object. Every query in Page_Load goes through its
    /// getMySqlDataSet, and the code always reads the first table of the returned DataSet.
    /// </summary>
    LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Markup is built only on the initial request. On postbacks no query runs, and the page
        // relies on the values already added to ViewState, which ASP.NET carries in the
        // round-tripped view state.
        if (!IsPostBack)
        {
            string sqlStr = "";
            string alribex_xz = "";
            string alribex_gqdy = "";
            string alribex_gt = "";
            string alribex_hgt = "";
            int num = 0;
            int rowsCount = 0;
            int recommendLevel = 0;
            string movieClassName = "";
            string movieArea = "";
            string picUrl = "images/nopicture.jpg";
            string albumPic = "";
            string movieDefinition = "";
            string movieID = "";
            string movieName = "";
            string realName = "";
            string albumID = "";
            string albumName = "";
            DataSet ds;
            
            // Album class names queried in the series section. Their order fixes which ViewState
            // key each result goes to: index 0 goes to alribex_jdxl and index 3 to alribex_dyjx.
            // Each name also appears in that series' placeholder text.
            string[] imgClassArr = {"经典系列", "国内明星", "国外明星", "电影奖项"};

            string versionSql = "select * from information";
            DataSet versionDs = lanbedexConnMySqlDB.getMySqlDataSet(versionSql);
            // The information table must have at least one row whose versionID converts to an int.
            // Rows[0] throws on an empty table, and Convert.ToInt32 throws on non-numeric text. A
            // value of 3 suppresses the star-rating markup in the recommended and area sections.
            int localVersionID = Convert.ToInt32(versionDs.Tables[0].Rows[0]["versionID"].ToString());

            ///最近更新下载
            sqlStr = "select MovieID,MovieName,RealName,FinishTime from (select MovieID,max(MovieName) as MovieName,max(RealName) as RealName,max(FinishTime) as FinishTime from downloadNew where MovieClassID<10 and FinishTime > '00-00-00' and State='4' group by movieid) as temp order by FinishTime desc limit 15";
            // The subquery collapses downloadNew to one row per movieid, taking the max of each
            // column. It keeps only classes below 10, State '4' and a FinishTime above '00-00-00'.
            // The outer query then returns the 15 with the latest FinishTime.
            ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
            rowsCount = ds.Tables[0].Rows.Count;
            DateTime dt = DateTime.Now;
            for (int i = 0; i < rowsCount; i++)
            {
                movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                movieName = ds.Tables[0].Rows[i]["MovieName"].ToString();
                realName = ds.Tables[0].Rows[i]["realName"].ToString();
                DateTime.TryParse(ds.Tables[0].Rows[i]["FinishTime"].ToString(), out dt);
                // Each download becomes a plain list item linking to ../turn.aspx with the movie
                // ID, with the movie name as link text.
                alribex_xz += "<li><a target=\"_blank\" href=\"../turn.aspx?movieID=" + movieID + "\">" + movieName + "</a></li>";
            }
            if (rowsCount < num)
            {
                for (int i = 0; i < num - rowsCount; i++)
                {
                    alribex_xz += "<li>暂无下载电影" + "&nbsp;&nbsp;</li>";
                }
            }
            // Stored under alribex_xz. With no download rows this is the empty string.
            this.ViewState.Add("alribex_xz", alribex_xz);

            ///最近更新-高清电影
            num = 7;
            // Up to 7 of the newest movies by MovieJoinTime whose name contains 高清. num stays 7
            // afterwards and is reused as the limit and list length of the series section below.
            sqlStr = "select movieID,movieName,MoviePlacard from movie where movieName like '%高清%' order by MovieJoinTime desc limit " + num.ToString();
            ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
            rowsCount = ds.Tables[0].Rows.Count;
            if (rowsCount > 0)
            {
                for (int i = 0; i < rowsCount; i++)
                {
                    movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = ds.Tables[0].Rows[i]["MovieName"].ToString();
                    picUrl = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    // A poster stored as a Windows-style path is reduced to its file name under
                    // ../pic/; for example, C:\posters\a.jpg becomes ../pic/a.jpg. Values without
                    // a backslash are used unchanged. The same rewrite recurs in every later
                    // section that shows posters.
                    if (picUrl.Contains("\\"))
                    {
                        picUrl = "../pic/" + picUrl.Substring(picUrl.LastIndexOf("\\") + 1);
                    }
                    // The first row gets the large album1 item with the poster, whose onerror
                    // swaps in images/nopicture.jpg if the image fails to load. Later rows are
                    // text links only.
                    if (i == 0)
                    {
                        alribex_gqdy += "<li class=\"album1\"><a target=\"_blank\" href=\"../turn.aspx?movieID=" + movieID + "\"><img src=\"" + picUrl + "\" onerror=\"src='images/nopicture.jpg'\" alt=\"\" /></a><span><a target=\"_blank\" href=\"../turn.aspx?movieID=" + movieID + "\">" + movieName + "</a></span></li>";
                    }
                    else
                    {
                        alribex_gqdy += "<li class=\"albumLink\"><a target=\"_blank\" href=\"../turn.aspx?movieID=" + movieID + "\">" + movieName + "</a></li>";
                    }
                }
                // Pads the list to exactly num items, so 4 found movies add 3 placeholder links.
                if (rowsCount < num)
                {
                    for (int i = 0; i < num - rowsCount; i++)
                    {
                        alribex_gqdy += "<li class=\"albumLink\">暂无高清电影</li>";
                    }
                }
            }
            else
            {
                // With no rows at all, the same 7-item shape is filled with placeholders. The
                // first one uses the album1 layout and shows the default picture.
                for (int i = 0; i < num; i++)
                {
                    if (i == 0)
                    {
                        alribex_gqdy += "<li class=\"album1\"><a href=\"#\"><img src=\"images/nopicture.jpg\" alt=\"\" /></a><span>暂无高清电影</span></li>";
                    }
                    else
                    {
                        alribex_gqdy += "<li class=\"albumLink\">暂无高清电影</li>";
                    }
                }
            }
            this.ViewState.Add("alribex_gqdy", alribex_gqdy);

            ///最近更新-大片系列
            for (int j = 0; j < imgClassArr.Length; j++)
            {
                // alribex_gqdy is reused as the buffer for each series and must be cleared here.
                // Without this, each series would include the markup of the previous ones. ds and
                // rowsCount are reset the same way.
                ds = null;
                rowsCount = 0;
                alribex_gqdy = "";
                // Selects albums of the current class that have at least one movie, newest
                // localUpdateTime first. The limit is num, which is still 7 from the
                // high-definition section.
                sqlStr = string.Format("select albumID,albumName,albumPic from album where movieCount>0 and albumClass='{0}' order by localUpdateTime desc limit {1}", imgClassArr[j], num);
                ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
                rowsCount = ds.Tables[0].Rows.Count;
                if (rowsCount > 0)
                {
                    for (int i = 0; i < rowsCount; i++)
                    {
                        albumID = ds.Tables[0].Rows[i]["albumID"].ToString();
                        albumName = ds.Tables[0].Rows[i]["albumName"].ToString();
                        albumPic = ds.Tables[0].Rows[i]["albumPic"].ToString();
                        if (albumPic.Contains("\\"))
                        {
                            albumPic = "../pic/" + albumPic.Substring(albumPic.LastIndexOf("\\") + 1);
                        }
                        if (i == 0)
                        {
                            // Album links go to mvlist.aspx with both albumID and albumName in the
                            // query string. The name also serves as alt text and link text.
                            alribex_gqdy += string.Format("<li class=\"album1\"><a href=\"mvlist.aspx?albumID={0}&albumName={1}\"><img src=\"{2}\" onerror=\"src='images/nopicture.jpg'\" alt=\"{3}\" /></a><span><a href=\"mvlist.aspx?albumID={4}&albumName={5}\">{6}</a></span></li>", albumID, albumName, albumPic, albumName, albumID, albumName, albumName);
                        }
                        else
                        {
                            alribex_gqdy += string.Format("<li class=\"albumLink\"><a href=\"mvlist.aspx?albumID={0}&albumName={1}\">{2}</a></li>", albumID, albumName, albumName);
                        }
                    }
                    // Padding and the empty case follow the high-definition rules, with the class
                    // name in the placeholder text. For example, 2 albums in the first class yield
                    // 5 placeholders naming 经典系列.
                    if (rowsCount < num)
                    {
                        for (int i = 0; i < num - rowsCount; i++)
                        {
                            alribex_gqdy += "<li class=\"albumLink\">暂无" + imgClassArr[j] + "系列</li>";
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < num; i++)
                    {
                        if (i == 0)
                        {
                            alribex_gqdy += "<li class=\"album1\"><a href=\"#\"><img src=\"images/nopicture.jpg\" alt=\"\" /></a><span>暂无" + imgClassArr[j] + "系列</span></li>";
                        }
                        else
                        {
                            alribex_gqdy += "<li class=\"albumLink\">暂无" + imgClassArr[j] + "系列</li>";
                        }
                    }
                }
                // j selects the key, so the order of imgClassArr must match these four cases.
                switch (j)
                {
                    case 0:
                        this.ViewState.Add("alribex_jdxl", alribex_gqdy);
                        break;
                    case 1:
                        this.ViewState.Add("alribex_gnmx", alribex_gqdy);
                        break;
                    case 2:
                        this.ViewState.Add("alribex_gwmx", alribex_gqdy);
                        break;
                    case 3:
                        this.ViewState.Add("alribex_dyjx", alribex_gqdy);
                        break;
                    default:
                        break;
                }
            }

            ///本站推荐
            num = 14;
            // Clears the buffer left by the last series before the recommended block is built in
            // it.
            alribex_gqdy = "";
            // Selects the newest 14 movies that are recommended, not deleted and in a class below
            // 10. The join with movieclass supplies the class name.
            sqlStr = string.Format(@"select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.MovieDefinition from movie as a,movieclass as b where a.movieClassID<10 and a.IsDelete = false and a.Recommended = true and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", num);
            ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
            rowsCount = ds.Tables[0].Rows.Count;
            if (rowsCount > 0)
            {
                for (int i = 0; i < rowsCount; i++)
                {
                    movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                    movieClassName = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                    ds.Tables[0].Rows[i]["MovieClassID"].ToString();
                    movieDefinition = ds.Tables[0].Rows[i]["MovieDefinition"].ToString();
                    picUrl = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    if (picUrl.Contains("\\"))
                    {
                        picUrl = "../pic/" + picUrl.Substring(picUrl.LastIndexOf("\\") + 1);
                    }
                    alribex_gqdy += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    alribex_gqdy += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", movieID, movieName, picUrl, movieName);
                    // Stars are drawn only when the version is not 3 and MovieRecommendLevel
                    // parses to a positive int. A failed parse leaves recommendLevel at 0, so no
                    // stars are drawn. A level of 3 gives the xingBox container with three xingImg
                    // divs.
                    if (localVersionID != 3)
                    {
                        string temp = ds.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                        int.TryParse(temp, out recommendLevel);
                        if (recommendLevel > 0)
                        {
                            alribex_gqdy += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                            for (int j = 0; j < recommendLevel; j++)
                            {
                                alribex_gqdy += "<div class=\"xingImg\"></div>";
                            }
                            alribex_gqdy += "</div></span>";
                        }
                    }
                    // Only one badge is added: a 蓝光 definition wins, otherwise the first matching
                    // name suffix. When a suffix matches it is removed from movieName. The link
                    // title and alt above were already written with the full name, so only the
                    // caption on the final line shows the shortened name. A 蓝光 movie keeps any
                    // suffix in its caption.
                    if (movieDefinition == "蓝光")
                    {
                        alribex_gqdy += "<span class=\"languang2\"></span>";
                    }
                    else if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        alribex_gqdy += "<span class=\"chaoqing2\"></span>";
                    }
                    else if (movieName.Contains("(粤语版)"))
                    {
                        movieName = movieName.Replace("(粤语版)", "");
                        alribex_gqdy += "<span class=\"yueyu2\"></span>";
                    }
                    else if (movieName.Contains("(3D版)"))
                    {
                        movieName = movieName.Replace("(3D版)", "");
                        alribex_gqdy += "<span class=\"sanD\"></span>";
                    }
                    alribex_gqdy += string.Format("</a></div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", movieID, movieName, movieName);
                }
            }
            else
            {
                // Fallback when no movie is marked recommended. It selects the same columns for
                // the newest 14 non-deleted movies in classes below 10, without the Recommended
                // filter.
                sqlStr = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.movieClassID<10 and a.IsDelete = false and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", num);
                ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
                rowsCount = ds.Tables[0].Rows.Count;
                if (rowsCount > 0)
                {
                    for (int i = 0; i < rowsCount; i++)
                    {
                        movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                        movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                        movieClassName = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                        movieDefinition = ds.Tables[0].Rows[i]["MovieDefinition"].ToString();
                        picUrl = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                        if (picUrl.Contains("\\"))
                        {
                            picUrl = "../pic/" + picUrl.Substring(picUrl.LastIndexOf("\\") + 1);
                        }
                        ds.Tables[0].Rows[i]["MovieClassID"].ToString();
                        alribex_gqdy += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                        alribex_gqdy += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", movieID, movieName, picUrl, movieName);
                        // Same badge and star rules as the recommended branch, but the badge is
                        // appended before the stars here, so the markup order inside the link
                        // differs.
                        if (movieDefinition == "蓝光")
                        {
                            alribex_gqdy += "<span class=\"languang2\"></span>";
                        }
                        else if (movieName.Contains("(高清版)"))
                        {
                            movieName = movieName.Replace("(高清版)", "");
                            alribex_gqdy += "<span class=\"chaoqing2\"></span>";
                        }
                        else if (movieName.Contains("(粤语版)"))
                        {
                            movieName = movieName.Replace("(粤语版)", "");
                            alribex_gqdy += "<span class=\"yueyu2\"></span>";
                        }
                        else if (movieName.Contains("(3D版)"))
                        {
                            movieName = movieName.Replace("(3D版)", "");
                            alribex_gqdy += "<span class=\"sanD\"></span>";
                        }
                        if (localVersionID != 3)
                        {
                            string temp = ds.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                            int.TryParse(temp, out recommendLevel);
                            if (recommendLevel > 0)
                            {
                                alribex_gqdy += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                                for (int j = 0; j < recommendLevel; j++)
                                {
                                    alribex_gqdy += "<div class=\"xingImg\"></div>";
                                }
                                alribex_gqdy += "</div></span>";
                            }
                        }
                        alribex_gqdy += string.Format("</a></div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", movieID, movieName, movieName);
                    }
                }
                else
                {
                    // Reached only when both queries return nothing. The block is then plain text
                    // without div wrappers.
                    alribex_gqdy += "暂无电影";
                }
            }
            // Stored under benZhanTuiJian, whichever branch produced it.
            this.ViewState.Add("benZhanTuiJian", alribex_gqdy);

            ///名家大片
            num = 10;
            string[] alribex_mjss = new string[4];
            // Four queries that differ only in the MovieAreaID filter: 1; 2,3; 5,6; and
            // 4,7,8,11,12,13. Each returns the newest 10 non-deleted movies in classes below 10.
            // The position in this array decides the ViewState key.
            alribex_mjss[0] = @"select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID=1 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + num;
            alribex_mjss[1] = @"select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(2,3) and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + num;
            alribex_mjss[2] = @"select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(5,6) and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + num;
            alribex_mjss[3] = @"select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(4,7,8,11,12,13) and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + num;

            foreach (string movieImgSql in alribex_mjss)
            {
                ds = null;
                sqlStr = "";
                rowsCount = 0;
                // alribex_gt is cleared for each area group. A group with no rows stores an empty
                // string, since this section adds no placeholders.
                alribex_gt = "";
                sqlStr = movieImgSql;
                ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
                rowsCount = ds.Tables[0].Rows.Count;
                for (int i = 0; i < rowsCount; i++)
                {
                    movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                    movieDefinition = ds.Tables[0].Rows[i]["MovieDefinition"].ToString();
                    picUrl = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    if (picUrl.Contains("\\"))
                    {
                        picUrl = "../pic/" + picUrl.Substring(picUrl.LastIndexOf("\\") + 1);
                    }
                    ds.Tables[0].Rows[i]["MovieClassID"].ToString();
                    alribex_gt += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    alribex_gt += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", movieID, movieName, picUrl, movieName);
                    // Badge and star rules repeat the fallback recommended branch: badge first,
                    // then stars.
                    if (movieDefinition == "蓝光")
                    {
                        alribex_gt += "<span class=\"languang2\"></span>";
                    }
                    else if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        alribex_gt += "<span class=\"chaoqing2\"></span>";
                    }
                    else if (movieName.Contains("(粤语版)"))
                    {
                        movieName = movieName.Replace("(粤语版)", "");
                        alribex_gt += "<span class=\"yueyu2\"></span>";
                    }
                    else if (movieName.Contains("(3D版)"))
                    {
                        movieName = movieName.Replace("(3D版)", "");
                        alribex_gt += "<span class=\"sanD\"></span>";
                    }
                    if (localVersionID != 3)
                    {
                        string temp = ds.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                        int.TryParse(temp, out recommendLevel);
                        if (recommendLevel > 0)
                        {
                            alribex_gt += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                            for (int j = 0; j < recommendLevel; j++)
                            {
                                alribex_gt += "<div class=\"xingImg\"></div>";
                            }
                            alribex_gt += "</div></span>";
                        }
                    }
                    alribex_gt += string.Format("</a></div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", movieID, movieName, movieName);
                }
                // The key comes from the position of the current SQL string in alribex_mjss.
                // IndexOf returns the first equal entry, and the four strings differ in their area
                // filter, so each maps to its own index from 0 to 3.
                int numInt = Array.IndexOf(alribex_mjss, movieImgSql);
                switch (numInt)
                {
                    case 0:
                        this.ViewState.Add("alribex_nd", alribex_gt);
                        break;
                    case 1:
                        this.ViewState.Add("alribex_gt", alribex_gt);
                        break;
                    case 2:
                        this.ViewState.Add("alribex_rh", alribex_gt);
                        break;
                    case 3:
                        this.ViewState.Add("alribex_om", alribex_gt);
                        break;
                    default:
                        break;
                }
            }
            
            ///pc端排行榜
            num = 10;
            string[] alribex_pcph = new string[4];
            // Same four area groups as above, now ordered by HitCount descending. These queries
            // also return MoviePlayer and hitCount for the ranking text.
            alribex_pcph[0] = @"select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID=1 and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit " + num;
            alribex_pcph[1] = @"select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(2,3) and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit " + num;
            alribex_pcph[2] = @"select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(5,6) and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit " + num;
            alribex_pcph[3] = @"select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(4,7,8,11,12,13) and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit " + num;
            foreach (string pch in alribex_pcph)
            {
                ds = null;
                sqlStr = "";
                rowsCount = 0;
                alribex_hgt = "";
                sqlStr = pch;
                ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
                rowsCount = ds.Tables[0].Rows.Count;
                for (int i = 0; i < rowsCount; i++)
                {
                    movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                    movieClassName = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                    // In this section, movieArea holds the MoviePlayer value and albumName holds
                    // the hit count. These reused locals feed the 主演 and 播放 lines of the top entry
                    // and the trailing count on the other rows.
                    movieArea = ds.Tables[0].Rows[i]["MoviePlayer"].ToString();
                    movieDefinition = ds.Tables[0].Rows[i]["MovieDefinition"].ToString();
                    realName = ds.Tables[0].Rows[i]["hitCount"].ToString();
                    albumName = realName;
                    picUrl = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    if (picUrl.Contains("\\"))
                    {
                        picUrl = "../pic/" + picUrl.Substring(picUrl.LastIndexOf("\\") + 1);
                    }
                    // The top row is the large mrListOne entry with the top1 marker, a badge, the
                    // poster, type, play count and MoviePlayer. Only this row gets a badge, using
                    // the languang3, chaoqing3, yueye3 or sanD2 classes. Rows 2 and 3 use the num1
                    // rank style and the rest use num. The rank shown is i + 1, so the fourth row
                    // shows 4 with class num.
                    if (i == 0)
                    {
                        alribex_hgt += "<li class=\"mrListOne\"><div class=\"imgDiv\">";
                        alribex_hgt += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><span class=\"top1\"></span>", movieID, movieName);
                        if (movieDefinition == "蓝光")
                        {
                            alribex_hgt += "<span class=\"languang3\"></span>";
                        }
                        else if (movieName.Contains("(高清版)"))
                        {
                            movieName = movieName.Replace("(高清版)", "");
                            alribex_hgt += "<span class=\"chaoqing3\"></span>";
                        }
                        else if (movieName.Contains("(粤语版)"))
                        {
                            movieName = movieName.Replace("(粤语版)", "");
                            alribex_hgt += "<span class=\"yueye3\"></span>";
                        }
                        else if (movieName.Contains("(3D版)"))
                        {
                            movieName = movieName.Replace("(3D版)", "");
                            alribex_hgt += "<span class=\"sanD2\"></span>";
                        }
                        alribex_hgt += string.Format("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>", picUrl, movieName);

                        alribex_hgt += string.Format("<p class=\"mrListOneName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></p>", movieID, movieName, movieName);
                        alribex_hgt += string.Format("<p>类型：{0}</p><p>播放：{1}次</p><p>主演：{2}</p></li>", movieClassName, albumName, movieArea);
                    }
                    else if (i < 3) 
                    {
                        alribex_hgt += string.Format("<li><span class=\"num1\">{0}</span><span class=\"mrListName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>", (i + 1), movieID, movieName, movieName, albumName);
                    }
                    else
                    {
                        alribex_hgt += string.Format("<li><span class=\"num\">{0}</span><span class=\"mrListName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>", (i + 1), movieID, movieName, movieName, albumName);
                    }
                }
                // As with the region lists, the key depends on each SQL string being unique within
                // alribex_pcph.
                int numInt = Array.IndexOf(alribex_pcph, pch);
                switch (numInt)
                {
                    case 0:
                        this.ViewState.Add("sortNd", alribex_hgt);
                        break;
                    case 1:
                        this.ViewState.Add("sortGt", alribex_hgt);
                        break;
                    case 2:
                        this.ViewState.Add("sortRh", alribex_hgt);
                        break;
                    case 3:
                        this.ViewState.Add("sortOm", alribex_hgt);
                        break;
                    default:
                        break;
                }
            }

            ///公告
            string abort = "欢迎光临本站，本影院提供优质的电影服务。如果您在公告场合观看本站，请保管好自己的财物，防止丢失和被窃";
            string sqlStr1 = "select abort from information";
            ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr1);
            rowsCount = ds.Tables[0].Rows.Count;
            // Only the first row of information is read. The default announcement is kept when the
            // table has no rows or that row's abort value is empty.
            if (rowsCount > 0)
            {
                abort = ds.Tables[0].Rows[0]["abort"].ToString();
                if (abort == "")
                {
                    abort = "欢迎光临本站，本影院提供优质的电影服务。如果您在公告场合观看本站，请保管好自己的财物，防止丢失和被窃";
                }
            }
            // Stored under gonggao, the last value this method adds to ViewState.
            this.ViewState.Add("gonggao", abort);
        }
    }
}
