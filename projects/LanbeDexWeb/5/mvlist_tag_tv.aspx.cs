/*
 * Builds one page of a filtered TV-series listing (class id 11) from the query string, with the
 * same flow as the movie tag page but without a star filter. Page_Load clamps the type, area, time
 * and sort ids, appends SQL conditions, and splits the query into an unpaged copy for counting and
 * a paged copy. bindMovies calls getMovieListHTML, which renders the rows, puts a getJishu result
 * under each poster and counts the unpaged rows, then builds the paging bar. Results go into
 * ViewState and Literal1.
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
/// Page code behind for the TV tag listing; work happens only on the first GET.
/// </summary>
public class _4_mvlist_tag_tv : System.Web.UI.Page
{
    protected Literal Literal1;

    /// <summary>
    /// Builds the query and scripts from the query string, then binds the list; the query is copied
    /// to sqlAll only after every condition and the order by have been added.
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
            // Type ids allowed here are 1 to 25, one fewer than the movie page, to match this
            // page's getTypeName.
            int filterIDType = 26;
            int filterIDArea = 19;
            int filterIDTime = 18;
            int trueTime = 0;
            int filterIDSort = 6;
            int sortID = 0;
            string downloadFirstInfo = "";
            string sqlAll = "";
            // The base query is limited to class id 11 and has no MovieRecommendLevel column, so
            // no star data is read.
            string sqlMovies = "select m.movieID,m.moviename,m.movieplayer,m.MovieJoinTime,m.HitCount,m.MonthHit,m.MoviePlacard,m.movieClassID,mc.MovieClassName,ma.MovieAreaName,m.isAll,m.tags from movie m,movieclass mc,moviearea ma where m.MovieAreaID=ma.MovieAreaID and m.MovieClassID=mc.MovieClassID and m.IsDelete =false and m.MovieClassID=11";
            string strTypeID = "";
            string strAreaID = "";
            string strTimeID = "";
            string strSortID = "";
            int typeID = 0;
            int areaID = 0;
            int timeID = 0;
            int pageIndex = 1;
            string strPageIndex = "0";
            int startIndex = 0;
            int movieShows = 18;

            strTypeID = Request.QueryString["typeID"] ?? "0";
            int.TryParse(strTypeID, out typeID);

            strAreaID = Request.QueryString["areaID"] ?? "0";
            int.TryParse(strAreaID, out areaID);

            strTimeID = Request.QueryString["timeID"] ?? "0";
            int.TryParse(strTimeID, out timeID);

            strSortID = Request.QueryString["sortID"] ?? "0";
            int.TryParse(strSortID, out sortID);

            // A non-numeric page index parses to 0 and is then clamped to page 1, the same as a
            // negative value.
            strPageIndex = Request.QueryString["pageIndex"] ?? "1";
            int.TryParse(strPageIndex, out pageIndex);
            if (pageIndex < 1)
            {
                pageIndex = 1;
            }

            keyWord = Request.QueryString["keyWord"] ?? "";
            albumID = Request.QueryString["albumID"] ?? "";
            albumName = Request.QueryString["albumName"] ?? "";

            // Type ids outside 1 to 25 fall back to 0, which adds no tag condition.
            if (typeID > filterIDType - 1 || typeID < 0)
            {
                typeID = 0;
            }
            if (typeID > 0 && typeID < filterIDType)
            {
                // Uses the TV tag names; typeID 1 gives like '%；言情；%'.
                sqlMovies += string.Format(" and m.tags like '%；{0}；%'", getTypeName(typeID));
            }
            js_selected += string.Format("idSelected({0},{1},\"selected\",\"type\");", typeID, filterIDType);

            // Areas 1 to 14 match directly and 15 to 18 select fixed groups of area ids.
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
                // timeID 4 to 17 select one year: timeID 4 gives "2000", and timeID 14 gives
                // trueTime 10 and "2010".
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

            // Keyword and album filters are escaped with escapeSql before going into the LIKE
            // literals.
            if (keyWord != "" && keyWord != "undefined")
            {
                sqlMovies += string.Format(" and (movieName like '%{0}%' or movieplayer like '%{1}%')", escapeSql(keyWord), escapeSql(keyWord));
            }
            if (albumID.Length == 36 && albumName.Length > 0)
            {
                sqlMovies += string.Format(" and albumIDs like '%{0}%'", escapeSql(albumID));
            }

            // Unknown sort ids fall back to 0, newest first.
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

            sqlAll = sqlMovies;
            // Page 2 gives offset 18, so the limit is "18,18".
            startIndex = (pageIndex - 1) * movieShows;
            sqlMovies += string.Format(" limit {0},{1}", startIndex, movieShows);

            js_filter += "<script type=\"text/javascript\">";
            // The star argument is passed as a fixed 0 because this page has no star filter.
            js_filter += string.Format("setFilterStr('{0}','{1}','{2}','{3}','{4}','{5}','{6}','mvlist_tag_tv.aspx','{7}');", typeID, areaID, timeID, sortID, HttpUtility.JavaScriptStringEncode(keyWord), HttpUtility.JavaScriptStringEncode(albumID), HttpUtility.JavaScriptStringEncode(albumName), 0);
            js_filter += string.Format("setFilterUrlAgain({0},'type',{1},{2},{3},{4},'mvlist_tag_tv.aspx',{5});", filterIDType, typeID, areaID, timeID, sortID, 0);
            js_filter += string.Format("setFilterUrlAgain({0},'area',{1},{2},{3},{4},'mvlist_tag_tv.aspx',{5});", filterIDArea, typeID, areaID, timeID, sortID, 0);
            js_filter += string.Format("setFilterUrlAgain({0},'time',{1},{2},{3},{4},'mvlist_tag_tv.aspx',{5});", filterIDTime, typeID, areaID, timeID, sortID, 0);
            js_filter += string.Format("setFilterUrlAgain({0},'sort',{1},{2},{3},{4},'mvlist_tag_tv.aspx',{5});", filterIDSort, typeID, areaID, timeID, sortID, 0);
            js_filter += "</script>";

            // Keys match the movie page, except that no xingjiStr is stored.
            ViewState.Add("js_filter", js_filter);
            ViewState.Add("js_selected", js_selected);

            int totalCount = 0;
            // This bindMovies overload has no starLevel, and its paging links leave it out.
            bindMovies(sqlAll, sqlMovies, pageIndex, movieShows, typeID, areaID, timeID, sortID, keyWord, albumID, albumName, out totalCount);
            // The tip shows only for a real keyword with zero total rows; both encodings exist for
            // the same reason as on the movie page.
            if (keyWord != "" && keyWord != "undefined" && totalCount == 0)
            {
                downloadFirstInfo = string.Format("<script type=\"text/javascript\">setTipInfo('DBis0','没有查到数据！<a style=\"color:Red; font-size:14px;\" href=\"downloadFirst.aspx?keyWord={0}\">点我设置\"{1}\"优先下载,等下次来的时候可以观看！</font></a>')</script>", HttpUtility.JavaScriptStringEncode(Server.UrlEncode(keyWord)), HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(keyWord)));
            }
            ViewState.Add("downloadFirstInfo", downloadFirstInfo);
        }
    }

    /// <summary>
    /// Doubles backslashes and single quotes for use inside a quoted SQL literal.
    /// </summary>
    private string escapeSql(string value)
    {
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }

    /// <summary>
    /// Renders the paged rows and then counts the unpaged rows into moviesCount. Unlike the movie
    /// page, it does not read the version and shows the getJishu text in a tip span.
    /// </summary>
    private string getMovieListHTML(string sqlAll, string sql, int sortID, out int moviesCount)
    {
        StringBuilder sb = new StringBuilder();
        string aID = "";
        string movieName = "";
        string moviePlayer = "";
        string monthHits = "";
        string totleHits = "";
        string pic = "";
        string joinTime = "";
        string strMovieClassID = "";
        string strMovieClassName = "";
        string strMovieAreaName = "";
        string strMovieType = "";
        string homePic = "11";
        string homePicTV = "13";
        bool isSerial = false;

        LanbeDexConnMySqlDB db = new LanbeDexConnMySqlDB();
        // There is no version lookup here; the paged query is the first database call.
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

            // A backslash path is reduced to its file name under ../pic/.
            if (pic.Contains(@"\"))
            {
                pic = "../pic/" + pic.Substring(pic.LastIndexOf(@"\") + 1);
            }
            strMovieType = strMovieAreaName + strMovieClassName;

            // Every row here has class id 11, so getJishu runs for each one, and its result
            // replaces the area and class text as the tip.
            if (strMovieClassID == homePic || strMovieClassID == homePicTV)
            {
                isSerial = Convert.ToBoolean(ds2.Tables[0].Rows[i]["isAll"]);
                strMovieType = db.getJishu(aID, strMovieClassID, isSerial);
            }

            // The title and alt text keep the quality markers, which are stripped only afterwards.
            sb.AppendFormat("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\">",
            aID, movieName);
            sb.AppendFormat("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" />",
            pic, movieName);
            // Only the first matching marker is stripped and turned into a badge span.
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
            // The tip text from getJishu is written inside the poster link.
            sb.AppendFormat("<span class=\"mTipBottom\">{0}</span>",strMovieType);
            sb.Append("</a>");
            sb.AppendFormat("<h3><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></h3>",
                    aID, movieName, movieName);
            sb.AppendFormat("<p>主演：{0}</p>", moviePlayer);
            sb.AppendFormat("<p>更新：{0}</p>", joinTime);
            // Monthly-hit sorts show MonthHit, so the number matches the ordering.
            if (sortID == 2 || sortID == 3)
            {
                totleHits = monthHits;
            }
            sb.AppendFormat("<p>播放：{0}次</p>", totleHits);
            sb.Append("</div>");
        }

        // Loads the full unpaged result only to count its rows.
        DataSet dss = db.getMySqlDataSet(sqlAll);
        moviesCount = dss.Tables[0].Rows.Count;

        return sb.ToString();
    }

    /// <summary>
    /// Stores the list HTML, computes the page count from the total, and builds the paging bar; the
    /// total is returned through filmsCount.
    /// </summary>
    private void bindMovies(string sqlAll, string sql, int pageIndex, int movieShows, int typeID, int areaID, int timeID, int sortID, string keyWord, string albumID, string albumName, out int filmsCount)
    {
        int totalCount = 0;
        ViewState.Add("movieList", getMovieListHTML(sqlAll, sql, sortID, out totalCount));

        // Ceiling division: 18 rows give 1 page, 19 rows give 2.
        int pageCount = totalCount / movieShows;
        if (totalCount % movieShows > 0)
        {
            pageCount++;
        }
        string strUrl = "&typeID={0}&areaID={1}&timeID={2}&sortID={3}&keyWord={4}&albumID={5}&albumName={6}";
        strUrl = string.Format(strUrl, typeID, areaID, timeID, sortID, Server.UrlEncode(keyWord), HttpUtility.UrlEncode(albumID), Server.UrlEncode(albumName));
        PagingBar pb = new PagingBar("quotes");
        pb.LeftSize = 4;
        pb.PageCount = pageCount;
        pb.PageIndex = pageIndex;
        // The literal "{0}" after pageIndex is left in the URL, and the filter values follow it.
        pb.Url = "mvlist_tag_tv.aspx?pageIndex={0}" + strUrl;
        Literal1.Text = pb.BuildLinkHtml();
        filmsCount = totalCount;
    }
    /// <summary>
    /// Maps TV type ids 1 to 25 to tag text; other ids return "全部". The same number can mean a
    /// different tag than on the movie page.
    /// </summary>
    private string getTypeName(int typeID)
    {
        string tyname = "全部";
        switch (typeID)
        {
            case 1:
                tyname = "言情";
                break;
            case 2:
                tyname = "历史";
                break;
            case 3:
                tyname = "战争";
                break;
            case 4:
                tyname = "谍战";
                break;
            case 5:
                tyname = "武侠";
                break;
            case 6:
                tyname = "古装";
                break;
            case 7:
                tyname = "现代";
                break;
            case 8:
                tyname = "年代";
                break;
            case 9:
                tyname = "都市";
                break;
            case 10:
                tyname = "农村";
                break;
            case 11:
                tyname = "偶像";
                break;
            case 12:
                tyname = "刑侦";
                break;
            case 13:
                tyname = "悬疑";
                break;
            case 14:
                tyname = "情景";
                break;
            case 15:
                tyname = "家庭";
                break;
            case 16:
                tyname = "宫廷";
                break;
            case 17:
                tyname = "励志";
                break;
            case 18:
                tyname = "军事";
                break;
            case 19:
                tyname = "儿童";
                break;
            case 20:
                tyname = "喜剧";
                break;
            case 21:
                tyname = "商战";
                break;
            case 22:
                tyname = "神话";
                break;
            case 23:
                tyname = "科幻";
                break;
            case 24:
                tyname = "穿越";
                break;
            case 25:
                tyname = "反腐";
                break;
        }
        return tyname;
    }
}
