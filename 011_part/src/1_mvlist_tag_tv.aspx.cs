/*
 * Builds one page of a filtered, sorted listing of class-11 rows on first load. Query-string
 * filters are clamped to their ranges and turned into SQL conditions appended to a base join. Each
 * filter is paired with JavaScript calls that restore the filter controls. Page_Load assembles two
 * queries, the full filtered one and the same one with a limit clause, and hands both to
 * bindMovies. bindMovies stores the row HTML from getMovieListHTML and builds paging links from
 * the total count. The filter scripts, the selection script, the list HTML and an optional
 * no-result tip each go into ViewState under their own key.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;

public partial class _4_mvlist_tag_tv : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Everything is built only on the first request; a postback rebuilds nothing here.
        if (!IsPostBack)
        {
            string time_Str = "";
            string js_filter = "";
            string selected = "";
            int moviesCount = 0;
            string keyWord = "";
            // Each count is one past the highest valid ID of its filter and is also passed to the
            // client scripts as the number of options. An ID outside 0..count-1 falls back to 0,
            // which adds no condition.
            int typeCount = 26;
            int areaCount = 19;
            int timeCount = 18;
            int time1 = 0;
            int limitCount = 6;
            string downloadFirstInfo = "";
            // The base query joins movie, movieclass and moviearea, skips deleted rows and keeps
            // only class 11. Each filter below appends an and-clause, so the order by and limit
            // clauses must be appended last, in that order.
            string mySqlStr = "select m.movieID,m.moviename,m.movieplayer,m.MovieJoinTime,m.HitCount,m.MonthHit,m.MoviePlacard,m.movieClassID,mc.MovieClassName,ma.MovieAreaName,m.isAll,m.tags from movie m,movieclass mc,moviearea ma where m.MovieAreaID=ma.MovieAreaID and m.MovieClassID=mc.MovieClassID and m.IsDelete =false and m.MovieClassID=11";
            string typeID_Str = "";
            string areaID_Str = "";
            string timeID_Str = "";
            string sortID_Str = "";
            int typeID = 0;
            int areaID = 0;
            int timeID = 0;
            int sortID = 0;
            string pageIndex_Str = "0";
            int pageIndex = 1;
            int startIndex = 0;
            int movieShows = 18;
            typeID_Str = Request.QueryString["typeID"] ?? "0";
            // A missing parameter defaults to the text "0", and int.TryParse writes 0 for any
            // unparsable value, so bad input also means no filter.
            int.TryParse(typeID_Str, out typeID);
            areaID_Str = Request.QueryString["areaID"] ?? "0";
            int.TryParse(areaID_Str, out areaID);
            timeID_Str = Request.QueryString["timeID"] ?? "0";
            int.TryParse(timeID_Str, out timeID);
            sortID_Str = Request.QueryString["sortID"] ?? "0";
            int.TryParse(sortID_Str, out sortID);
            pageIndex_Str = Request.QueryString["pageIndex"] ?? "1";
            // A missing pageIndex defaults to 1. A non-numeric one parses to 0 and is raised to 1
            // by the check below.
            int.TryParse(pageIndex_Str, out pageIndex);
            if (pageIndex < 1)
            {
                pageIndex = 1;
            }
            keyWord = Request.QueryString["keyWord"] ?? "";
            string albumID = Request.QueryString["albumID"] ?? "";
            string albumName = Request.QueryString["albumName"] ?? "";
            if (typeID > typeCount - 1 || typeID < 0)
            {
                typeID = 0;
            }
            if (typeID > 0 && typeID < typeCount)
            {
                // Tags are matched as a name enclosed in full-width semicolons. For example,
                // typeID 3 appends like '%；战争；%'. The text comes from getTypeName, so only its
                // fixed names are placed in the SQL.
                mySqlStr += string.Format(" and m.tags like '%；{0}；%'", getTypeName(typeID));
            }
            // Appends a client call that marks the chosen option. The same pattern follows for
            // area, time and sort, so the selection string ends up with four calls in that order.
            selected += string.Format("idSelected({0},{1},\"selected\",\"type\");", typeID, typeCount);
            // Area IDs 1..14 filter on MovieAreaID directly, while 15..18 each select a fixed set
            // of area IDs. 0 adds no clause.
            if (areaID > areaCount - 1 || areaID < 0)
            {
                areaID = 0;
            }
            else if (areaID > 0 && areaID < 15)
            {
                mySqlStr += string.Format(" and m.MovieAreaID={0}", areaID);
            }
            else if (areaID == 15)
            {
                mySqlStr += " and m.MovieAreaID<4";
            }
            else if (areaID == 16)
            {
                mySqlStr += " and m.MovieAreaID in (4,7,8,11,12,13)";
            }
            else if (areaID == 17)
            {
                mySqlStr += " and m.MovieAreaID in (2,3)";
            }
            else if (areaID == 18)
            {
                mySqlStr += " and m.MovieAreaID in (5,6)";
            }
            selected += string.Format("idSelected({0},{1},\"selected\",\"area\");", areaID, areaCount);
            // Time IDs 1..3 are ranges of MovieAge, and 4..17 are single years. time1 = timeID - 4
            // is written as "200" plus the digit when below 10, and as "20" plus the number from
            // 10 up. For example, timeID 7 gives 2003 and timeID 15 gives 2011.
            if (timeID > timeCount - 1 || timeID < 0)
            {
                timeID = 0;
            }
            else if (timeID == 1)
            {
                mySqlStr += " and m.MovieAge<1980";
            }
            else if (timeID == 2)
            {
                mySqlStr += " and m.MovieAge<1990 and m.MovieAge>1979";
            }
            else if (timeID == 3)
            {
                mySqlStr += " and m.MovieAge<2000 and m.MovieAge>1989";
            }
            else if (timeID > 3)
            {
                time1 = timeID - 4;
                if (time1 < 10)
                {
                    time_Str = "200" + time1.ToString();
                }
                else
                {
                    time_Str = "20" + time1.ToString();
                }
                mySqlStr += string.Format(" and m.MovieAge={0}", time_Str);
            }
            selected += string.Format("idSelected({0},{1},\"selected\",\"time\");", timeID, timeCount);
            // The literal text "undefined" is treated the same as an empty keyword. A keyword
            // matches either the name column or the player column.
            if (keyWord != "" && keyWord != "undefined")
            {
                mySqlStr += string.Format(" and (movieName like '%{0}%' or movieplayer like '%{1}%')", escapeSql(keyWord), escapeSql(keyWord));
            }
            // The album filter applies only when albumID is exactly 36 characters and albumName is
            // non-empty. albumName never enters the SQL; it is only carried into the scripts and
            // paging links.
            if (albumID.Length == 36 && albumName.Length > 0)    //专辑
            {
                mySqlStr += string.Format(" and albumIDs like '%{0}%'", escapeSql(albumID));
            }
            //{"新片上传","旧片上传","月度热播","月度冷播","总冷播","总热播"};
            if (sortID > limitCount - 1 || sortID < 0)
            {
                // Out-of-range sort IDs become 0, so the default order is newest MovieJoinTime
                // first.
                sortID = 0;
            }
            if (sortID == 0)
            {
                mySqlStr += " order by m.MovieJoinTime desc";
            }
            else if (sortID == 1)
            {
                mySqlStr += " order by m.MovieJoinTime asc";
            }
            else if (sortID == 2)
            {
                mySqlStr += " order by m.MonthHit desc";
            }
            else if (sortID == 3)
            {
                mySqlStr += " order by m.MonthHit asc";
            }
            else if (sortID == 4)
            {
                mySqlStr += " order by m.HitCount desc";
            }
            else if (sortID == 5)
            {
                mySqlStr += " order by m.HitCount asc";
            }
            selected += string.Format("idSelected({0},{1},\"selected\",\"sort\");", sortID, limitCount);
            // This snapshot is taken after the order by clause but before the limit clause.
            // getMovieListHTML runs it only to count every matching row for the page total.
            string sqlStrAll = mySqlStr;
            // MySQL limit takes offset,count. With 18 per page, pageIndex 3 gives offset 36, which
            // selects matches 37 to 54.
            startIndex = (pageIndex - 1) * movieShows;
            mySqlStr += string.Format(" limit {0},{1}", startIndex, movieShows);
            //筛选功能
            js_filter += "<script type=\"text/javascript\">";
            // Text parameters are JavaScript-string-encoded because they are placed inside
            // single-quoted script arguments. The four IDs are already clamped integers.
            js_filter += string.Format("setFilterStr('{0}','{1}','{2}','{3}','{4}','{5}','{6}','mvlist_tag_tv.aspx');", typeID, areaID, timeID, sortID, HttpUtility.JavaScriptStringEncode(keyWord), HttpUtility.JavaScriptStringEncode(albumID), HttpUtility.JavaScriptStringEncode(albumName));
            // There is one setFilterUrlAgain call per filter group, each given its option count
            // plus all four current IDs. The keyword and album values are not passed to these
            // calls.
            js_filter += string.Format("setFilterUrlAgain({0},'type',{1},{2},{3},{4},'mvlist_tag_tv.aspx');", typeCount, typeID, areaID, timeID, sortID);
            js_filter += string.Format("setFilterUrlAgain({0},'area',{1},{2},{3},{4},'mvlist_tag_tv.aspx');", areaCount, typeID, areaID, timeID, sortID);
            js_filter += string.Format("setFilterUrlAgain({0},'time',{1},{2},{3},{4},'mvlist_tag_tv.aspx');", timeCount, typeID, areaID, timeID, sortID);
            js_filter += string.Format("setFilterUrlAgain({0},'sort',{1},{2},{3},{4},'mvlist_tag_tv.aspx');", limitCount, typeID, areaID, timeID, sortID);
            js_filter += "</script>";
            this.ViewState.Add("js_filter", js_filter);
            this.ViewState.Add("js_selected", selected);

            // bindMovies returns the total number of matches, not the page size, through
            // moviesCount.
            bindMovies(sqlStrAll, mySqlStr, pageIndex, movieShows, typeID, areaID, timeID, sortID, keyWord, albumID, albumName, out moviesCount);
            if (keyWord != "" && keyWord != "undefined" && moviesCount == 0)
            {
                // The tip is built only for a real keyword with zero total matches. Otherwise an
                // empty string is stored, so the downloadFirstInfo key is always added.
                downloadFirstInfo = string.Format("<script type=\"text/javascript\">setTipInfo('DBis0','没有查到\"{0}\"的相关信息！')</script>", HttpUtility.JavaScriptStringEncode(keyWord));
            }
            this.ViewState.Add("downloadFirstInfo", downloadFirstInfo);
        }
    }
    /// <summary>
    /// Doubles each backslash, then each single quote, so such characters in the value are read by
    /// MySQL as text inside the quoted literal. For example, it's becomes it''s.
    /// </summary>
    private string escapeSql(string value)
    {
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
    /// <summary>
    /// 根据sql字符串得到相应的列表html
    /// </summary>
    /// <param name="sqlAll"></param>
    /// <param name="sql"></param>
    /// <param name="sortID"></param>
    /// <param name="moviesCount"></param>
    /// <returns></returns>
    private string getMovieListHTML(string sqlAll, string sql, int sortID, out int moviesCount)
    {
        // Runs the page query and appends one movieListOne block per row. It then runs the
        // unlimited query only to count its rows into moviesCount. Both queries go through the
        // same myDB object.
        StringBuilder HtmlSb = new StringBuilder();
        string movieID, movieName, moviePlayer, moviePlacard, monthHit, hitCount, movieJoinTime, movieClassID, movieClassName, movieAreaName, jishu;
        // These class IDs are compared as strings against each row's movieClassID. Rows of either
        // class show a label from getJishu instead of the area name plus the class name.
        string lunLuShow = "11";
        string mJieMuShow = "13";
        bool isAll = false;
        LanbeDexConnMySqlDB myDB = new LanbeDexConnMySqlDB();
        DataSet ds = myDB.getMySqlDataSet(sql);
        // An empty page yields an empty string, but the count query below still runs.
        int recordCount = ds.Tables[0].Rows.Count;
        for (int i = 0; i < recordCount; i++)
        {
            HtmlSb.Append("<div class=\"movieListOne\">");
            movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
            movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
            moviePlayer = ds.Tables[0].Rows[i]["moviePlayer"].ToString();
            moviePlacard = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
            monthHit = ds.Tables[0].Rows[i]["MonthHit"].ToString();
            hitCount = ds.Tables[0].Rows[i]["HitCount"].ToString();
            movieJoinTime = ds.Tables[0].Rows[i]["MovieJoinTime"].ToString();
            movieClassID = ds.Tables[0].Rows[i]["movieClassID"].ToString();
            movieClassName = ds.Tables[0].Rows[i]["movieClassName"].ToString();
            movieAreaName = ds.Tables[0].Rows[i]["movieAreaName"].ToString();

            // A stored path containing backslashes is cut to the file name after the last one and
            // placed under ../pic/. For example, a value ending in \posters\a.jpg becomes
            // ../pic/a.jpg. Paths without a backslash are used as stored.
            if (moviePlacard.Contains("\\"))
            {
                moviePlacard = "../pic/" + moviePlacard.Substring((moviePlacard.LastIndexOf("\\") + 1));
            }
            jishu = movieAreaName + movieClassName;
            if (movieClassID == lunLuShow || movieClassID == mJieMuShow)
            {
                // isAll is read only for these two classes and converted with Convert.ToBoolean
                // before being passed to getJishu.
                isAll = Convert.ToBoolean(ds.Tables[0].Rows[i]["isAll"]);
                jishu = myDB.getJishu(movieID, movieClassID, isAll);
            }
            // The link title and the image alt use the full name, written before the quality
            // suffix is stripped below.
            HtmlSb.AppendFormat("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">", movieID, movieName);
            HtmlSb.AppendFormat("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" />", moviePlacard, movieName);
            // At most one suffix is handled per row: a high-definition name gets the chaoqing2
            // badge and a 3D name gets the sanD badge. Only the heading shows the shortened name.
            if (movieName.Contains("(高清版)"))
            {
                movieName = movieName.Replace("(高清版)", "");
                HtmlSb.Append("<span class=\"chaoqing2\"></span>");
            }
            else if (movieName.Contains("(3D版)"))
            {
                movieName = movieName.Replace("(3D版)", "");
                HtmlSb.Append("<span class=\"sanD\"></span>");
            }
            HtmlSb.AppendFormat("<span class=\"mTipBottom\">{0}</span>", jishu);
            HtmlSb.Append("</a>");
            HtmlSb.AppendFormat("<h3><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></h3>", movieID, movieName, movieName);
            HtmlSb.AppendFormat("<p>主演：{0}</p>", moviePlayer);
            HtmlSb.AppendFormat("<p>更新：{0}</p>", movieJoinTime);

            // The two monthly-hit sorts show MonthHit so the number matches the order. Every other
            // sort shows the total HitCount.
            if (sortID == 2 || sortID == 3)
            {
                monthHit = "<p>播放：" + monthHit + "次</p>";
            }
            else
            {
                monthHit = "<p>播放：" + hitCount + "次</p>";
            }
            HtmlSb.Append(monthHit);
            HtmlSb.Append("</div>");
        }
        // The whole filtered set is loaded only to read its row count.
        DataSet dsAll = myDB.getMySqlDataSet(sqlAll);
        moviesCount = dsAll.Tables[0].Rows.Count;
        return HtmlSb.ToString();
    }
    /// <summary>
    /// 绑定电影列表
    /// </summary>
    /// <param name="sql"></param>
    /// <param name="pageIndex"></param>
    /// <param name="movieShows">每页显示</param>
    /// <param name="filmsCount"></param>
    private void bindMovies(string sqlAll, string sql, int pageIndex, int movieShows, int typeID, int areaID, int timeID, int sortID, string keyWord, string albumID, string albumName, out int filmsCount)
    {
        // Stores the list HTML under movieList, derives the page count and renders the paging bar
        // into Literal1, then passes the total back to the caller.
        int tempCount = 0;
        this.ViewState.Add("movieList", getMovieListHTML(sqlAll, sql, sortID, out tempCount));
        // This is ceiling division: 37 matches at 18 per page gives 2 full pages plus a remainder,
        // so 3 pages. 0 matches gives 0 pages.
        int pageCount = tempCount / movieShows;
        if (tempCount % movieShows > 0)
        {
            pageCount += 1;
        }
        string paraInfor = "&typeID={0}&areaID={1}&timeID={2}&sortID={3}&keyWord={4}&albumID={5}&albumName={6}";
        // Text filters are URL-encoded so they survive as query-string values in every paging
        // link.
        paraInfor = string.Format(paraInfor, typeID, areaID, timeID, sortID, HttpUtility.UrlEncode(keyWord), HttpUtility.UrlEncode(albumID), HttpUtility.UrlEncode(albumName));
        PagingBar pb = new PagingBar("quotes");
        pb.LeftSize = 4;
        pb.PageCount = pageCount;
        pb.PageIndex = pageIndex;
        // string.Format above has already filled its own placeholders, so {0} is the only
        // placeholder left in pb.Url.
        pb.Url = "mvlist_tag_tv.aspx?pageIndex={0}" + paraInfor;
        Literal1.Text = pb.BuildLinkHtml();

        filmsCount = tempCount;
    }
    /// <summary>
    /// Maps 1..25 to the tag names used by the LIKE filter. Any other ID, including 0, returns 全部.
    /// </summary>
    private string getTypeName(int typeID)
    {
        string typeName = "全部";
        switch (typeID)
        {
            case 1:
                typeName = "言情";
                break;
            case 2:
                typeName = "历史";
                break;
            case 3:
                typeName = "战争";
                break;
            case 4:
                typeName = "谍战";
                break;
            case 5:
                typeName = "武侠";
                break;
            case 6:
                typeName = "古装";
                break;
            case 7:
                typeName = "现代";
                break;
            case 8:
                typeName = "年代";
                break;
            case 9:
                typeName = "都市";
                break;
            case 10:
                typeName = "农村";
                break;
            case 11:
                typeName = "偶像";
                break;
            case 12:
                typeName = "刑侦";
                break;
            case 13:
                typeName = "悬疑";
                break;
            case 14:
                typeName = "情景";
                break;
            case 15:
                typeName = "家庭";
                break;
            case 16:
                typeName = "宫廷";
                break;
            case 17:
                typeName = "励志";
                break;
            case 18:
                typeName = "军事";
                break;
            case 19:
                typeName = "儿童";
                break;
            case 20:
                typeName = "喜剧";
                break;
            case 21:
                typeName = "商战";
                break;
            case 22:
                typeName = "神话";
                break;
            case 23:
                typeName = "科幻";
                break;
            case 24:
                typeName = "穿越";
                break;
            case 25:
                typeName = "反腐";
                break;
        }
        return typeName;
    }
}
