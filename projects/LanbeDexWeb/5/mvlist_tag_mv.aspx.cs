/*
 * Builds one page of a filtered movie listing from the query string. Page_Load clamps each filter
 * id to its range and adds a SQL condition for it, then splits the finished query into an unpaged
 * copy for counting and a paged copy with a limit clause. bindMovies calls getMovieListHTML, which
 * renders the paged rows to HTML and counts the unpaged rows; bindMovies then works out the page
 * count and builds the paging bar. The listing HTML, the filter-state scripts, the no-result tip
 * and the star-filter block are stored in ViewState under separate keys. The row "versionID" in
 * the information table decides whether star ratings appear at all.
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

/// <summary>
/// Page code behind for the movie tag listing; every result is built on the first GET, and
/// postbacks rebuild nothing.
/// </summary>
public class _4_mvlist_tag_mv : System.Web.UI.Page
{
    /// <summary>
    /// Receives the paging bar HTML built in bindMovies.
    /// </summary>
    protected Literal Literal1;

    /// <summary>
    /// Parses the filters, builds the SQL and the client scripts, then binds the list. The query
    /// must be fully built before it is copied into sqlAll, or the count would not match the
    /// listing's filters.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            string js_selected = "";
            string js_filter = "";
            string strMovieAge = "";
            string keyWord = "";
            string albumID = "";
            string albumName = "";
            // Option counts for each filter group, used both as upper bounds (valid ids are 0 to
            // count-1) and passed to the idSelected and setFilterUrlAgain scripts; type allows 1
            // to 26, area 1 to 18, time 1 to 17 and sort 0 to 5.
            int filterIDType = 27;
            int filterIDArea = 19;
            int filterIDTime = 18;
            int trueTime = 0;
            int filterIDSort = 6;
            int sortID = 0;
            int filterIDStar = 6;
            string downloadFirstInfo = "";
            string sqlAll = "";
            // Base query joins movie to its class and area, skips deleted rows and keeps only
            // class ids below 10; each filter below appends an "and" condition to it.
            string sqlMovies = "select m.movieID,m.moviename,m.movieplayer,m.MovieJoinTime,m.HitCount,m.MonthHit,m.MoviePlacard,m.movieClassID,mc.MovieClassName,ma.MovieAreaName,m.isAll,m.tags,m.MovieRecommendLevel from movie m,movieclass mc,moviearea ma where m.MovieAreaID=ma.MovieAreaID and m.MovieClassID=mc.MovieClassID and m.IsDelete =false and m.MovieClassID<10";
            string strTypeID = "";
            string strAreaID = "";
            string strTimeID = "";
            string strSortID = "";
            string strStarLevel = "";
            int typeID = 0;
            int areaID = 0;
            int timeID = 0;
            int starLevel = 0;
            int pageIndex = 1;
            string strPageIndex = "0";
            int startIndex = 0;
            // Rows per page; it sets the limit size and is also the divisor for the page count.
            int movieShows = 18;

            // A missing parameter falls back to "0", and a value that does not parse leaves the
            // out variable at 0, so either case means "no filter".
            strTypeID = Request.QueryString["typeID"] ?? "0";
            int.TryParse(strTypeID, out typeID);

            strAreaID = Request.QueryString["areaID"] ?? "0";
            int.TryParse(strAreaID, out areaID);

            strTimeID = Request.QueryString["timeID"] ?? "0";
            int.TryParse(strTimeID, out timeID);

            strSortID = Request.QueryString["sortID"] ?? "0";
            int.TryParse(strSortID, out sortID);

            strStarLevel = Request.QueryString["starLevel"] ?? "0";
            int.TryParse(strStarLevel, out starLevel);

            // A non-numeric page index parses to 0, and this clamp turns it and any negative value
            // into page 1.
            strPageIndex = Request.QueryString["pageIndex"] ?? "1";
            int.TryParse(strPageIndex, out pageIndex);
            if (pageIndex < 1)
            {
                pageIndex = 1;
            }

            keyWord = Request.QueryString["keyWord"] ?? "";
            albumID = Request.QueryString["albumID"] ?? "";
            albumName = Request.QueryString["albumName"] ?? "";

            // Out-of-range type ids become 0, so the next check adds no tag condition and
            // idSelected marks "all".
            if (typeID > filterIDType - 1 || typeID < 0)
            {
                typeID = 0;
            }
            if (typeID > 0 && typeID < filterIDType)
            {
                // Matches the tag name wrapped in full-width semicolons, so only a whole tag entry
                // matches; typeID 3 gives like '%；喜剧；%'. getTypeName returns fixed text, so no
                // escaping is applied.
                sqlMovies += string.Format(" and m.tags like '%；{0}；%'", getTypeName(typeID));
            }
            js_selected += string.Format("idSelected({0},{1},\"selected\",\"type\");", typeID, filterIDType);

            // Ids 1 to 14 filter on one area id directly, while 15 to 18 each select a fixed group
            // of area ids; 0 and reset values add nothing.
            if (areaID > filterIDArea - 1 || areaID < 0)
            {
                areaID = 0;
            }
            else if (areaID > 0 && areaID < 15)
            {
                sqlMovies += string.Format(" and m.MovieAreaID={0}", areaID);
            }
            else if (areaID == 15)
            {
                sqlMovies += " and m.MovieAreaID<4";
            }
            else if (areaID == 16)
            {
                sqlMovies += " and m.MovieAreaID in (4,7,8,11,12,13)";
            }
            else if (areaID == 17)
            {
                sqlMovies += " and m.MovieAreaID in (2,3)";
            }
            else if (areaID == 18)
            {
                sqlMovies += " and m.MovieAreaID in (5,6)";
            }
            js_selected += string.Format("idSelected({0},{1},\"selected\",\"area\");", areaID, filterIDArea);

            // Time ids 1 to 3 pick whole ranges of MovieAge, and ids 4 to 17 pick a single year.
            if (timeID > filterIDTime - 1 || timeID < 0)
            {
                timeID = 0;
            }
            else if (timeID == 1)
            {
                sqlMovies += " and m.MovieAge<1980";
            }
            else if (timeID == 2)
            {
                sqlMovies += " and m.MovieAge<1990 and m.MovieAge>1979";
            }
            else if (timeID == 3)
            {
                sqlMovies += " and m.MovieAge<2000 and m.MovieAge>1989";
            }
            else if (timeID > 3)
            {
                // Maps timeID to a year by offset: timeID 7 gives trueTime 3 and "2003", and
                // timeID 15 gives trueTime 11 and "2011". The two branches keep the year four
                // digits long.
                trueTime = timeID - 4;
                if (trueTime < 10)
                {
                    strMovieAge = "200" + trueTime.ToString();
                }
                else
                {
                    strMovieAge = "20" + trueTime.ToString();
                }
                sqlMovies += string.Format(" and m.MovieAge={0}", strMovieAge);
            }
            js_selected += string.Format("idSelected({0},{1},\"selected\",\"time\");", timeID, filterIDTime);

            // Only positive star levels add a condition; the value is an int, so it is inserted
            // into the SQL as a number.
            if (starLevel > 0)
            {
                sqlMovies += string.Format(" and m.MovieRecommendLevel={0}", starLevel);
            }
            js_selected += string.Format("idSelected({0},{1},\"selected\",\"star\");", starLevel, filterIDStar);


            // The literal text "undefined" is treated like an empty keyword. Both name and player
            // are searched with the same escaped keyword.
            if (keyWord != "" && keyWord != "undefined")
            {
                sqlMovies += string.Format(" and (movieName like '%{0}%' or movieplayer like '%{1}%')", escapeSql(keyWord), escapeSql(keyWord));
            }
            // The album filter needs a 36-character id and a non-empty name together; with either
            // missing, the album parameters are ignored.
            if (albumID.Length == 36 && albumName.Length > 0)
            {
                sqlMovies += string.Format(" and albumIDs like '%{0}%'", escapeSql(albumID));
            }

            // Any unknown sort id falls back to 0, newest first, so every query gets exactly one
            // order by.
            if (sortID > filterIDSort - 1 || sortID < 0)
            {
                sortID = 0;
            }
            if (sortID == 0)
            {
                sqlMovies += " order by m.MovieJoinTime desc";
            }
            else if (sortID == 1)
            {
                sqlMovies += " order by m.MovieJoinTime asc";
            }
            else if (sortID == 2)
            {
                sqlMovies += " order by m.MonthHit desc";
            }
            else if (sortID == 3)
            {
                sqlMovies += " order by m.MonthHit asc";
            }
            else if (sortID == 4)
            {
                sqlMovies += " order by m.HitCount desc";
            }
            else if (sortID == 5)
            {
                sqlMovies += " order by m.HitCount asc";
            }
            js_selected += string.Format("idSelected({0},{1},\"selected\",\"sort\");", sortID, filterIDSort);

            // sqlAll keeps the filtered and ordered query without a limit, so its row count is the
            // total across all pages.
            sqlAll = sqlMovies;
            // Zero-based row offset: page 3 gives (3-1)*18 = 36, so the limit is "36,18".
            startIndex = (pageIndex - 1) * movieShows;
            sqlMovies += string.Format(" limit {0},{1}", startIndex, movieShows);

            js_filter += "<script type=\"text/javascript\">";
            // Free-text values go into single-quoted JavaScript strings, so they are
            // JavaScript-encoded; the ids are already clamped ints.
            js_filter += string.Format("setFilterStr('{0}','{1}','{2}','{3}','{4}','{5}','{6}','mvlist_tag_mv.aspx','{7}');", typeID, areaID, timeID, sortID, HttpUtility.JavaScriptStringEncode(keyWord), HttpUtility.JavaScriptStringEncode(albumID), HttpUtility.JavaScriptStringEncode(albumName), starLevel);
            // One setFilterUrlAgain call per filter group, each with that group's option count and
            // the current values of every filter.
            js_filter += string.Format("setFilterUrlAgain({0},'type',{1},{2},{3},{4},'mvlist_tag_mv.aspx',{5});", filterIDType, typeID, areaID, timeID, sortID, starLevel);
            js_filter += string.Format("setFilterUrlAgain({0},'area',{1},{2},{3},{4},'mvlist_tag_mv.aspx',{5});", filterIDArea, typeID, areaID, timeID, sortID, starLevel);
            js_filter += string.Format("setFilterUrlAgain({0},'time',{1},{2},{3},{4},'mvlist_tag_mv.aspx',{5});", filterIDTime, typeID, areaID, timeID, sortID, starLevel);
            js_filter += string.Format("setFilterUrlAgain({0},'sort',{1},{2},{3},{4},'mvlist_tag_mv.aspx',{5});", filterIDSort, typeID, areaID, timeID, sortID, starLevel);
            js_filter += string.Format("setFilterUrlAgain({0},'star',{1},{2},{3},{4},'mvlist_tag_mv.aspx',{5});", filterIDStar, typeID, areaID, timeID, sortID, starLevel);
            js_filter += "</script>";

            ViewState.Add("js_filter", js_filter);
            ViewState.Add("js_selected", js_selected);

            int totalCount = 0;
            // totalCount comes back from the unpaged count and drives the no-result tip below.
            bindMovies(sqlAll, sqlMovies, pageIndex, movieShows, typeID, areaID, timeID, sortID, keyWord, albumID, albumName, out totalCount, starLevel);

            // The "download first" tip appears only when a real keyword found nothing.
            if (keyWord != "" && keyWord != "undefined" && totalCount == 0)
            {
                // The keyword is URL-encoded for the href and HTML-encoded for the visible text,
                // and each is then JavaScript-encoded because both sit inside a single-quoted
                // setTipInfo argument.
                downloadFirstInfo = string.Format("<script type=\"text/javascript\">setTipInfo('DBis0','没有查到数据！<a style=\"color:Red; font-size:14px;\" href=\"downloadFirst.aspx?keyWord={0}\">点我设置\"{1}\"优先下载,等下次来的时候可以观看！</font></a>')</script>", HttpUtility.JavaScriptStringEncode(Server.UrlEncode(keyWord)), HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(keyWord)));
            }
            ViewState.Add("downloadFirstInfo", downloadFirstInfo);

            string straddFilterXingji;
            string sqladdFilterXingji;
            LanbeDexConnMySqlDB db_addFilterXingji;
            DataSet dsaddFilterXingji;
            int versionIDaddFilterXingji;
            straddFilterXingji = "<div class=\"filterContentOne\"";
            // Reads the first row of the information table; an empty table makes Rows[0] throw.
            sqladdFilterXingji = "select * from information";
            db_addFilterXingji = new LanbeDexConnMySqlDB();
            dsaddFilterXingji = db_addFilterXingji.getMySqlDataSet(sqladdFilterXingji);
            versionIDaddFilterXingji = Convert.ToInt32(dsaddFilterXingji.Tables[0].Rows[0]["versionID"].ToString());
            // For version 3 the star filter block is still emitted but hidden with display:none,
            // which matches getMovieListHTML leaving out star badges for that version.
            if (versionIDaddFilterXingji == 3)
            {
                straddFilterXingji += " style=\"display:none;\"";
            }
            straddFilterXingji += ">";
            straddFilterXingji += "<div class=\"filterContentOneTitle\">按星级</div>";
            straddFilterXingji += "<div id=\"star\" class=\"filterContentOneInfo\">";
            // Each star link sets only starLevel, so choosing a star level drops the other filters
            // from the URL.
            straddFilterXingji += "<a id=\"star0\" href=\"mvlist_tag_mv.aspx?starLevel=0\">全部</a> |";
            straddFilterXingji += "<a id=\"star5\" href=\"mvlist_tag_mv.aspx?starLevel=5\"> 五星</a> |";
            straddFilterXingji += "<a id=\"star4\" href=\"mvlist_tag_mv.aspx?starLevel=4\"> 四星</a> |";
            straddFilterXingji += "<a id=\"star3\" href=\"mvlist_tag_mv.aspx?starLevel=3\"> 三星</a> |";
            straddFilterXingji += "<a id=\"star2\" href=\"mvlist_tag_mv.aspx?starLevel=2\"> 二星</a> |";
            straddFilterXingji += "<a id=\"star1\" href=\"mvlist_tag_mv.aspx?starLevel=1\"> 一星</a>";
            straddFilterXingji += "</div>";
            straddFilterXingji += "</div>";
            ViewState.Add("xingjiStr", straddFilterXingji);
        }
    }

    /// <summary>
    /// Doubles backslashes and single quotes so the value stays inside a quoted SQL literal; a'b
    /// becomes a''b and a\b becomes a\\b.
    /// </summary>
    private string escapeSql(string value)
    {
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }

    /// <summary>
    /// Runs the paged query and renders one movieListOne block per row, then runs the unpaged query
    /// only to count its rows into moviesCount. sortID decides which hit count is shown.
    /// </summary>
    private string getMovieListHTML(string sqlAll, string sql, int sortID, out int moviesCount)
    {
        StringBuilder sb = new StringBuilder();
        string aID = "";
        string movieName = "";
        string moviePlayer = "";
        string monthHits = "";
        string totleHits = "";
        string starNumber = "";
        string pic = "";
        string joinTime = "";
        string strMovieClassID = "";
        string strMovieClassName = "";
        string strMovieAreaName = "";
        string strMovieType = "";
        // Class ids that trigger the getJishu lookup for a row.
        string homePic = "11";
        string homePicTV = "13";
        string strJishu = "";
        bool isSerial = false;
        int iStarLevel = 0;

        LanbeDexConnMySqlDB db = new LanbeDexConnMySqlDB();

        string sqlVersion = "select * from information";
        DataSet ds = db.getMySqlDataSet(sqlVersion);
        // The version decides, per row, whether star badges are rendered.
        int versionID = Convert.ToInt32(ds.Tables[0].Rows[0]["versionID"].ToString());
        DataSet ds2 = db.getMySqlDataSet(sql);
        int hangs = ds2.Tables[0].Rows.Count;

        for (int i = 0; i < hangs; i++)
        {
            sb.Append("<div class=\"movieListOne\">");
            aID = ds2.Tables[0].Rows[i]["movieID"].ToString();
            movieName = ds2.Tables[0].Rows[i]["movieName"].ToString();
            moviePlayer = ds2.Tables[0].Rows[i]["moviePlayer"].ToString();
            pic = ds2.Tables[0].Rows[i]["MoviePlacard"].ToString();
            monthHits = ds2.Tables[0].Rows[i]["MonthHit"].ToString();
            totleHits = ds2.Tables[0].Rows[i]["HitCount"].ToString();
            joinTime = ds2.Tables[0].Rows[i]["MovieJoinTime"].ToString();
            strMovieClassID = ds2.Tables[0].Rows[i]["movieClassID"].ToString();
            strMovieClassName = ds2.Tables[0].Rows[i]["movieClassName"].ToString();
            strMovieAreaName = ds2.Tables[0].Rows[i]["movieAreaName"].ToString();

            // A poster path containing backslashes is reduced to its file name under ../pic/;
            // "d\e\f.jpg" becomes "../pic/f.jpg".
            if (pic.Contains(@"\"))
            {
                pic = "../pic/" + pic.Substring(pic.LastIndexOf(@"\") + 1);
            }
            strMovieType = strMovieAreaName + strMovieClassName;

            // For class 11 or 13 the isAll column is converted to bool and passed to getJishu.
            if (strMovieClassID == homePic || strMovieClassID == homePicTV)
            {
                isSerial = Convert.ToBoolean(ds2.Tables[0].Rows[i]["isAll"]);
                strJishu = db.getJishu(aID, strMovieClassID, isSerial);
            }

            // The title and alt text use the full name, because the quality markers are only
            // removed after these two tags are written.
            sb.AppendFormat("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\">",
            aID, movieName);
            sb.AppendFormat("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" />",
            pic, movieName);
            // Only the first matching marker is handled: a "(高清版)" or "(3D版)" suffix is removed
            // from the shown name and replaced by a badge span.
            if (movieName.Contains("(高清版)"))
            {
                movieName = movieName.Replace("(高清版)", "");
                sb.Append("<span class=\"chaoqing2\"></span>");
            }
            else if (movieName.Contains("(3D版)"))
            {
                movieName = movieName.Replace("(3D版)", "");
                sb.Append("<span class=\"sanD\"></span>");
            }
            // Star badges are shown except in version 3, and only for a positive parsed level; a
            // value that does not parse becomes 0 and shows nothing.
            if (versionID != 3)
            {
                starNumber = ds2.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                int.TryParse(starNumber, out iStarLevel);
                if (iStarLevel > 0)
                {
                    sb.AppendFormat("<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\">推荐:</div>");
                    // Writes one xingImg div per star level, so level 3 gives three divs.
                    for (int si = 0; si < iStarLevel; si++)
                    {
                        sb.Append("<div class=\"xingImg\"></div>");
                    }
                    sb.Append("</div></span>");
                }
            }
            sb.Append("</a>");
            sb.AppendFormat("<h3><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></h3>",
                    aID, movieName, movieName);
            sb.AppendFormat("<p>主演：{0}</p>", moviePlayer);
            sb.AppendFormat("<p>更新：{0}</p>", joinTime);
            // When sorting by monthly hits (sortID 2 or 3), the play count shows MonthHit so the
            // number matches the sort order.
            if (sortID == 2 || sortID == 3)
            {
                totleHits = monthHits;
            }
            sb.AppendFormat("<p>播放：{0}次</p>", totleHits);
            sb.Append("</div>");
        }

        // A second round trip with no limit; every matching row is loaded only to read the count.
        DataSet dss = db.getMySqlDataSet(sqlAll);
        moviesCount = dss.Tables[0].Rows.Count;

        return sb.ToString();
    }

    /// <summary>
    /// Stores the rendered list, works out the page count from the total, and builds the paging bar
    /// links that keep the current filters. The total is returned through filmsCount.
    /// </summary>
    private void bindMovies(string sqlAll, string sql, int pageIndex, int movieShows, int typeID, int areaID, int timeID, int sortID, string keyWord, string albumID, string albumName, out int filmsCount, int starLevel)
    {
        int totalCount = 0;
        ViewState.Add("movieList", getMovieListHTML(sqlAll, sql, sortID, out totalCount));

        // Ceiling division: 37 rows at 18 per page give 2 with a remainder of 1, so 3 pages; 0
        // rows give 0 pages.
        int pageCount = totalCount / movieShows;
        if (totalCount % movieShows > 0)
        {
            pageCount++;
        }
        // Carries every filter into the paging links so that changing page keeps the same result
        // set.
        string strUrl = "&typeID={0}&areaID={1}&timeID={2}&sortID={3}&keyWord={4}&albumID={5}&albumName={6}&starLevel={7}";
        strUrl = string.Format(strUrl, typeID, areaID, timeID, sortID, Server.UrlEncode(keyWord), HttpUtility.UrlEncode(albumID), Server.UrlEncode(albumName), starLevel);
        PagingBar pb = new PagingBar("quotes");
        pb.LeftSize = 4;
        pb.PageCount = pageCount;
        pb.PageIndex = pageIndex;
        // The "{0}" after pageIndex is added after strUrl is formatted, so it stays in Url as
        // literal text.
        pb.Url = "mvlist_tag_mv.aspx?pageIndex={0}" + strUrl;
        Literal1.Text = pb.BuildLinkHtml();
        filmsCount = totalCount;
    }
    /// <summary>
    /// Maps type ids 1 to 26 to the tag text that is stored in m.tags; any other id returns "全部".
    /// </summary>
    private string getTypeName(int typeID)
    {
        string tyname = "全部";
        switch (typeID)
        {
            case 1:
                tyname = "动作";
                break;
            case 2:
                tyname = "爱情";
                break;
            case 3:
                tyname = "喜剧";
                break;
            case 4:
                tyname = "科幻";
                break;
            case 5:
                tyname = "恐怖";
                break;
            case 6:
                tyname = "战争";
                break;
            case 7:
                tyname = "伦理";
                break;
            case 8:
                tyname = "剧情";
                break;
            case 9:
                tyname = "犯罪";
                break;
            case 10:
                tyname = "冒险";
                break;
            case 11:
                tyname = "惊悚";
                break;
            case 12:
                tyname = "悬疑";
                break;
            case 13:
                tyname = "奇幻";
                break;
            case 14:
                tyname = "传记";
                break;
            case 15:
                tyname = "历史";
                break;
            case 16:
                tyname = "古装";
                break;
            case 17:
                tyname = "武侠";
                break;
            case 18:
                tyname = "警匪";
                break;
            case 19:
                tyname = "枪战";
                break;
            case 20:
                tyname = "灾难";
                break;
            case 21:
                tyname = "偶像";
                break;
            case 22:
                tyname = "歌舞";
                break;
            case 23:
                tyname = "文艺";
                break;
            case 24:
                tyname = "儿童";
                break;
            case 25:
                tyname = "微电影";
                break;
            case 26:
                tyname = "纪录片";
                break;
        }
        return tyname;
    }
}
