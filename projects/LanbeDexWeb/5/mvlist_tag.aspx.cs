/*
 * Renders one page of a filterable movie list and stores its parts in ViewState for the markup.
 * Page_Load reads the filter, sort, star, page, keyword and album parameters from the query
 * string. It turns each one into a clause appended to a base join of movie, movieclass and
 * moviearea, and builds script calls that mark selected filters and rebuild filter links.
 * bindMovies passes the paged query to getMovieListHTML, which also runs the unpaged query to
 * count all matches; that count sizes the PagingBar. A zero count with a keyword adds a
 * downloadFirst.aspx link, and versionID 3 hides the star filter box.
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
using System.Text;
using System.Data.Odbc;
using MySql.Data;
using MySql.Data.MySqlClient;

public partial class _4_mvlist_tag : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            string js_selected = "";

            string js_filter = "";

            string str_date = "";


            // k1 holds the year offset for timeID values of 4 and above.
            int k1 = 0;
            // n1 is the number of sort choices. sortID outside 0 to n1-1 is reset to 0, and n1 is
            // passed to idSelected and setFilterUrlAgain as the sort link count.
            int n1 = 6;
            // m first holds the row offset for LIMIT, then bindMovies overwrites it through its
            // out parameter with the total match count.
            int m = 0;

            int n = 6;//等于id("star")下可点击的a标签个数
            #region 变量声明
            string sql_where = "";
            string pageIndex_str = "";
            #endregion

            string sql = "select m.movieID,m.moviename,m.movieplayer,m.MovieJoinTime,m.HitCount,m.MonthHit,m.MoviePlacard,m.movieClassID,mc.MovieClassName,ma.MovieAreaName,m.isAll,m.MovieRecommendLevel from movie m,movieclass mc,moviearea ma where m.MovieAreaID=ma.MovieAreaID and m.MovieClassID=mc.MovieClassID and m.IsDelete =false";

            string typeID_str = "";
            string areaID_str = "";
            string timeID_str = "";
            string sortID_str = "";
            string keyWord = "";
            string albumID = "";
            string albumName = "";

            #region 获取筛选条件参数
            typeID_str = Request.QueryString["typeID"] == null ? "0" : Request.QueryString["typeID"];//得到的是字符串
            int typeID = 0; //最终是0到10之间的数
            // TryParse leaves typeID at 0 on non-numeric input, so a bad value behaves like no
            // type filter. The same holds for areaID, timeID, sortID and starLevel.
            int.TryParse(typeID_str, out typeID);

            areaID_str = Request.QueryString["areaID"] == null ? "0" : Request.QueryString["areaID"];
            int areaID = 0;
            int.TryParse(areaID_str, out areaID);

            timeID_str = Request.QueryString["timeID"] == null ? "0" : Request.QueryString["timeID"];
            int timeID = 0;
            int.TryParse(timeID_str, out timeID); 

            sortID_str = Request.QueryString["sortID"] == null ? "0" : Request.QueryString["sortID"];
            int sortID = 0;
            int.TryParse(sortID_str, out sortID);

            string starLevelStr = Request.QueryString["starLevel"] == null ? "0" : Request.QueryString["starLevel"];
            int starLevel = 0;
            int.TryParse(starLevelStr, out starLevel);

            pageIndex_str = Request.QueryString["pageIndex"] == null ? "1" : Request.QueryString["pageIndex"];
            int pageIndex = 1;
            int.TryParse(pageIndex_str, out pageIndex);

            keyWord = Request.QueryString["keyWord"] == null ? "" : Request.QueryString["keyWord"];

            albumID = Request.QueryString["albumID"] == null ? "" : Request.QueryString["albumID"];
            albumName = Request.QueryString["albumName"] == null ? "" : Request.QueryString["albumName"];
            #endregion

            // Each count is the highest valid ID plus one. It is also the link count passed to
            // idSelected and setFilterUrlAgain, and an ID above count-1 or below 0 is reset to 0.
            const int HTML_TYPE_COUNT = 10+1;
            const int HTML_AREA_COUNT = 18+1;
            const int HTML_TIME_COUNT = 17+1;

            // Rows per page, used both as the LIMIT size and as the divisor for the page count in
            // bindMovies.
            const int SHOW_MOVIE_COUNT = 18;

            #region 各种集合判断过滤

            // 0 applies no class filter. 3 to 6 map to MovieClassID 10, 12, 13 and 14. 7, 8 and 10
            // match a version tag in movieName, and 9 selects recommended movies. 1 and 2 reach
            // the last branch and use their own value as MovieClassID.
            if (typeID > (HTML_TYPE_COUNT - 1) || typeID < 0) {
                typeID = 0;
            } else if (typeID == 3) {
                sql_where += " and m.MovieClassID=10";
            } else if (typeID == 4) {
                sql_where += " and m.MovieClassID=12";
            } else if (typeID == 5) {
                sql_where += " and m.MovieClassID=13";
            } else if (typeID == 6) {
                sql_where += " and m.MovieClassID=14";
            } else if (typeID == 7) {
                sql_where += " and m.movieName like '%(高清版)%'";
            } else if (typeID == 9) {
                sql_where += " and m.Recommended=true";
            } else if (typeID == 8) {
                sql_where += " and m.movieName like '%(粤语版)%'";
            } else if (typeID == 10) {
                sql_where += " and m.movieName like '%(3D版)%'";
            } else if (typeID > 0 && typeID < 15) {
                sql_where += string.Format(" and m.MovieClassID={0}", typeID);
            }
            // The normalized typeID is passed, so an out-of-range parameter is marked as selection
            // 0, matching the unfiltered query.
            js_selected = js_selected + string.Format("idSelected({0},{1},\"selected\",\"type\");", typeID, HTML_TYPE_COUNT);

            // 1 to 14 filter on that MovieAreaID directly, while 15 to 18 select fixed groups of
            // area IDs; for example 17 gives MovieAreaID in (2,3).
            if (areaID > (HTML_AREA_COUNT - 1) || areaID < 0) {
                areaID = 0;
            } else if (areaID > 0 && areaID < 15) {
                sql_where += string.Format(" and m.MovieAreaID={0}", areaID);
            } else if (areaID == 15) {
                sql_where += " and m.MovieAreaID<4";
            } else if (areaID == 16) {
                sql_where += " and m.MovieAreaID in (4,7,8,11,12,13)";
            } else if (areaID == 17) {
                sql_where += " and m.MovieAreaID in (2,3)";
            } else if (areaID == 18) {
                sql_where += " and m.MovieAreaID in (5,6)";
            }
            js_selected = js_selected + string.Format("idSelected({0},{1},\"selected\",\"area\");", areaID, HTML_AREA_COUNT);

            if (timeID > (HTML_TIME_COUNT - 1) || timeID < 0) {
                timeID = 0;
            } else if (timeID == 1) {
                // timeID 1 to 3 are ranges: before 1980, 1980 to 1989 and 1990 to 1999.
                sql_where += " and m.MovieAge<1980";
            } else if (timeID == 2) {
                sql_where += " and m.MovieAge<1990 and m.MovieAge>1979";
            } else if (timeID == 3) {
                sql_where += " and m.MovieAge<2000 and m.MovieAge>1989";
            } else if (timeID > 3) {
                // timeID 4 and above map to single years from 2000 with k1 = timeID - 4: 4 gives
                // 2000, 13 gives 2009, and 17 gives k1 13, which uses the 20 prefix to form 2013.
                k1 = timeID - 4;
                if (k1 < 10) {
                    str_date = "200" + k1.ToString();
                } else {
                    str_date = "20" + k1.ToString();
                }
                sql_where += string.Format(" and m.MovieAge={0}", str_date);
            }
            js_selected = js_selected + string.Format("idSelected({0},{1},\"selected\",\"time\");", timeID, HTML_TIME_COUNT);

            // starLevel is not range-checked: any positive value filters on MovieRecommendLevel,
            // and 0 or a negative value shows every level.
            if (starLevel > 0)
            {
                sql_where += string.Format(" and m.MovieRecommendLevel={0}", starLevel);
            }
            js_selected = js_selected + string.Format("idSelected({0},{1},\"selected\",\"star\");", starLevel, n);

            // The literal undefined is treated like an empty keyword. A keyword matches either the
            // movie name or the player list.
            if (keyWord != "" && keyWord != "undefined")
            {
                sql_where += string.Format(" and (movieName like '%{0}%' or movieplayer like '%{1}%')", escapeSql(keyWord), escapeSql(keyWord));
            }

            // The album filter applies only when albumID is exactly 36 characters and albumName is
            // non-empty. albumIDs is matched by substring, so a movie listing several album IDs
            // matches on any of them.
            if (albumID.Length == 36 && albumName.Length > 0)
            {
                sql_where += string.Format(" and albumIDs like '%{0}%'", escapeSql(albumID));
            }

            // The ORDER BY clause is appended after every WHERE condition so the LIMIT added later
            // follows it. sortID 0, newest join time first, is also the fallback.
            if (sortID > n1 - 1 || sortID < 0) {
                sortID = 0;
            }

            if (sortID == 0) {
                sql_where += " order by m.MovieJoinTime desc";
            } else if (sortID == 1) {
                sql_where += " order by m.MovieJoinTime asc";
            } else if (sortID == 2) {
                sql_where += " order by m.MonthHit desc";
            } else if (sortID == 3) {
                sql_where += " order by m.MonthHit asc";
            } else if (sortID == 4) {
                sql_where += " order by m.HitCount desc";
            } else if (sortID == 5) {
                sql_where += " order by m.HitCount asc";
            }
            js_selected = js_selected + string.Format("idSelected({0},{1},\"selected\",\"sort\");", sortID, n1);

            #endregion

            #region 生成过滤条件点击后跳转的url

            js_filter += "<script type=\"text/javascript\">";
            // Text arguments go through escapeJs because they come from the query string and land
            // inside single-quoted script literals; the others are ints.
            js_filter += string.Format("setFilterStr('{0}','{1}','{2}','{3}','{4}','{5}','{6}','mvlist_tag.aspx','{7}');", typeID, areaID, timeID, sortID, escapeJs(keyWord), escapeJs(albumID), escapeJs(albumName), starLevel);

            // These four calls pass seven format arguments but use only {0} to {4} and {6}, so the
            // literal 0 at index 5 is never written. The star call below puts starLevel at {5}
            // instead.
            js_filter += string.Format("setFilterUrlAgain({0},'type',{1},{2},{3},{4},'mvlist_tag.aspx',{6});", HTML_TYPE_COUNT, typeID, areaID, timeID, sortID, 0, starLevel);
            js_filter += string.Format("setFilterUrlAgain({0},'area',{1},{2},{3},{4},'mvlist_tag.aspx',{6});", HTML_AREA_COUNT, typeID, areaID, timeID, sortID, 0, starLevel);
            js_filter += string.Format("setFilterUrlAgain({0},'time',{1},{2},{3},{4},'mvlist_tag.aspx',{6});", HTML_TIME_COUNT, typeID, areaID, timeID, sortID, 0, starLevel);
            js_filter += string.Format("setFilterUrlAgain({0},'sort',{1},{2},{3},{4},'mvlist_tag.aspx',{6});", n1, typeID, areaID, timeID, sortID, 0, starLevel);

            js_filter += string.Format("setFilterUrlAgain({0},'star',{1},{2},{3},{4},'mvlist_tag.aspx',{5});", n, typeID, areaID, timeID, sortID, starLevel);

             js_filter += "</script>";

             ViewState.Add("js_filter", js_filter);
             ViewState.Add("js_selected", js_selected);
             #endregion

             // sqlAll keeps the filtered, sorted query without LIMIT for counting. Example:
             // pageIndex 3 gives offset (3-1)*18 = 36, so the page query ends in limit 36,18.
             sql += sql_where;
             string sqlAll = sql;

             m = (pageIndex - 1) * SHOW_MOVIE_COUNT;
             sql += string.Format(" limit {0},{1}", m, SHOW_MOVIE_COUNT);
             // bindMovies writes movieList and the pager HTML, and returns through m the number of
             // matches across all pages.
             bindMovies(sqlAll, sql, pageIndex, SHOW_MOVIE_COUNT, typeID, areaID, timeID, sortID, keyWord, albumID, albumName, out m, starLevel);

             #region 根据搜索的关键词查询结果为0时，则提示用户尽快提供资源,并提供链接到界面让用户设置影片下载优先
          
             string downloadFirstInfo = "";
             // The hint appears only when a real keyword matched nothing on any page, not merely
             // on the current one.
             if (keyWord != "" && keyWord != "undefined" && m==0)
             {
                 // The keyword is URL-encoded for the href and HTML-encoded for the label. Both
                 // are then passed through escapeJs because the whole markup sits inside a
                 // single-quoted setTipInfo argument.
                 downloadFirstInfo = string.Format("<script type=\"text/javascript\">setTipInfo('DBis0','没有查到数据！<a style=\"color:Red; font-size:14px;\" href=\"downloadFirst.aspx?keyWord={0}\">点我设置\"{1}\"优先下载,等下次来的时候可以观看！</font></a>')</script>", escapeJs(Server.UrlEncode(keyWord)), escapeJs(HttpUtility.HtmlEncode(keyWord)));
                
             }
              ViewState.Add("downloadFirstInfo",downloadFirstInfo);
            
             #endregion
            #region 获取电影版本和星级HTML
             string xingjiStr = "<div class=\"filterContentOne\"";
             #region 电影暴风显示版本类型
             //查询数据库获取版本信息
             string sqlVersion = "select * from information";
             LanbeDexConnMySqlDB connMySqlDB = new LanbeDexConnMySqlDB();
             System.Data.DataSet ds = connMySqlDB.getMySqlDataSet(sqlVersion);
             int versionID = Convert.ToInt32(ds.Tables[0].Rows[0]["versionID"].ToString());
             // For versionID 3 the star filter box is still emitted with its links but hidden with
             // display:none.
             if (versionID == 3)//3.暴风影音版
             {
                 xingjiStr += " style=\"display:none;\"";
             }
             #endregion
             xingjiStr += ">";
             xingjiStr += "<div class=\"filterContentOneTitle\">按星级</div>";
             xingjiStr += "<div id=\"star\" class=\"filterContentOneInfo\">";
             // Each link id is star followed by its starLevel value, 0 to 5, giving the six links
             // counted by n.
             xingjiStr += "<a id=\"star0\" href=\"mvlist_tag_mv.aspx?starLevel=0\">全部</a> |";
             xingjiStr += "<a id=\"star5\" href=\"mvlist_tag_mv.aspx?starLevel=5\"> 五星</a> |";
             xingjiStr += "<a id=\"star4\" href=\"mvlist_tag_mv.aspx?starLevel=4\"> 四星</a> |";
             xingjiStr += "<a id=\"star3\" href=\"mvlist_tag_mv.aspx?starLevel=3\"> 三星</a> |";
             xingjiStr += "<a id=\"star2\" href=\"mvlist_tag_mv.aspx?starLevel=2\"> 二星</a> |";
             xingjiStr += "<a id=\"star1\" href=\"mvlist_tag_mv.aspx?starLevel=1\"> 一星</a>";
             xingjiStr += "</div>";
             xingjiStr += "</div>";
             ViewState.Add("xingjiStr", xingjiStr);
            #endregion
        }
    }


    #region 操作界面的方法

    /// <summary>
    /// 查询电影列表并生成HTML
    /// </summary>
    /// <param name="sql"></param>
    private string getMovieListHTML(string sqlAll,string sql,int sortID, out int moviesCount)
    {
        // Runs the paged query and emits one movieListOne div per row. It then runs sqlAll only to
        // count every match and returns that count through moviesCount. versionID decides whether
        // star images are drawn.
        System.Text.StringBuilder sbMovieHtml = new System.Text.StringBuilder();//电影列表的HTML

        string movieID = "";
        string movieName = "";
        string moviePlayer = "";
        string moviePlacard = "";
        string monthHit = "";
        string hitCount = "";
        string upDateTime = "";
        string hit = "";
        string movieClassID = "";
        string movieClassName = "";
        string movieAreaName = "";

        // getJishu is called for rows whose class ID is 11 or 13, together with the row's isAll
        // flag.
        string zhuanjiClassID = "11";
        string dongmaClassID = "13";

        bool isAll = false;
        string starLevel = "";
        int movieLevel = 0;
        //1查询数据库获取电影信息列表
        LanbeDexConnMySqlDB connMySqlDB = new LanbeDexConnMySqlDB();


        string sqlVersion = "select * from information";
        System.Data.DataSet ds = connMySqlDB.getMySqlDataSet(sqlVersion);
        int versionID = Convert.ToInt32(ds.Tables[0].Rows[0]["versionID"].ToString());

        System.Data.DataSet dsMovie = connMySqlDB.getMySqlDataSet(sql);
        int rowCount = dsMovie.Tables[0].Rows.Count;//电影集合的长度
        for (int j = 0; j < rowCount; j++)
        {
            //电影列表字符串拼接
            sbMovieHtml.Append("<div class=\"movieListOne\">");

            movieID = dsMovie.Tables[0].Rows[j]["movieID"].ToString();
            movieName = dsMovie.Tables[0].Rows[j]["movieName"].ToString();
            moviePlayer = dsMovie.Tables[0].Rows[j]["moviePlayer"].ToString();
            moviePlacard = dsMovie.Tables[0].Rows[j]["MoviePlacard"].ToString();
          
            monthHit = dsMovie.Tables[0].Rows[j]["MonthHit"].ToString();
            hitCount = dsMovie.Tables[0].Rows[j]["HitCount"].ToString();
            upDateTime = dsMovie.Tables[0].Rows[j]["MovieJoinTime"].ToString();
            movieClassID = dsMovie.Tables[0].Rows[j]["movieClassID"].ToString();
            movieClassName = dsMovie.Tables[0].Rows[j]["movieClassName"].ToString();
            movieAreaName = dsMovie.Tables[0].Rows[j]["movieAreaName"].ToString();

            // A placard stored as a backslash path is reduced to its file name under ../pic/, so a
            // value ending in \a\b.jpg becomes ../pic/b.jpg. Values without a backslash are used
            // unchanged.
            if (moviePlacard.Contains("\\"))
            {
                moviePlacard = "../pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf("\\") + 1);
            }

            if (movieClassID == zhuanjiClassID || movieClassID == dongmaClassID)
            {
                // isAll is read only for these two classes; Convert.ToBoolean throws on a DBNull
                // value, so such rows need it set.
                isAll = Convert.ToBoolean(dsMovie.Tables[0].Rows[j]["isAll"]);
                connMySqlDB.getJishu(movieID, movieClassID, isAll);
            }

            sbMovieHtml.AppendFormat("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\">", movieID, movieName);//播放电影的界面
            sbMovieHtml.AppendFormat("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" />", moviePlacard, movieName);//电影海报

            // The tag is removed from the displayed name after title and alt have used the full
            // name, and a badge span is shown in its place. A name with both tags loses only the
            // high-definition one.
            if (movieName.Contains("(高清版)")) {

                movieName = movieName.Replace("(高清版)", "");
                sbMovieHtml.Append("<span class=\"chaoqing2\"></span>");

            } else if (movieName.Contains("(3D版)")) {

                movieName = movieName.Replace("(3D版)", "");
                sbMovieHtml.Append("<span class=\"sanD\"></span>");
            }

            // For version 3 no star markup is drawn. Otherwise one xingImg div is emitted per
            // level, so level 3 gives three, while 0 or an unparseable value draws nothing.
            if (versionID != 3)//3.暴风影音版，不显示星级图片
            {
                starLevel = dsMovie.Tables[0].Rows[j]["MovieRecommendLevel"].ToString();
                Int32.TryParse(starLevel, out movieLevel);
                if (movieLevel > 0)
                {
                    sbMovieHtml.AppendFormat("<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\">推荐:</div>");  
                    for (int i=0;i<movieLevel;i++)
                    {
                        sbMovieHtml.Append("<div class=\"xingImg\"></div>");
                    }
                    sbMovieHtml.Append("</div></span>");
                }
             
            }

            sbMovieHtml.Append("</a>");

            sbMovieHtml.AppendFormat("<h3><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></h3>", movieID, movieName, movieName);//电影名
            sbMovieHtml.AppendFormat("<p>主演：{0}</p>", moviePlayer);//主演
            sbMovieHtml.AppendFormat("<p>更新：{0}</p>", upDateTime);//更新时间
            // The shown play count follows the sort: monthly hits when sorting by MonthHit (2 or
            // 3), total hits otherwise.
            if (sortID == 2 || sortID == 3)//播放按月点击或者
            {
                hit = monthHit;
            }
            else//按总点击
            {
                hit = hitCount;
            }
            sbMovieHtml.AppendFormat("<p>播放：{0}次</p>", hit);//总播放
          
            sbMovieHtml.Append("</div>");
        }

        // Every matching row is fetched again without LIMIT just to read Rows.Count, so the pager
        // and the zero-result hint see the full total.
        moviesCount = connMySqlDB.getMySqlDataSet(sqlAll).Tables[0].Rows.Count;

        return sbMovieHtml.ToString();
    }

    /// <summary>
    /// 根据所在页绑定电影，并分页
    /// </summary>
    /// <param name="pageIndex">当前页数</param>
    /// <param name="movieShows">每页电影个数</param>
    private void bindMovies(string sqlAll,string sql, int pageIndex, int movieShows, int typeID, int areaID, int timeID, int sortID, string keyWord, string albumID, string albumName, out int filmsCount, int starLevel)
    {
        //3.得到电影页对应的列表
        int filmsCountTwo = 0;
 

        // getMovieListHTML fills movieList and returns the total match count in filmsCountTwo.
        ViewState.Add("movieList", getMovieListHTML(sqlAll,sql,sortID, out filmsCountTwo));


        // Ceiling division: 40 matches at 18 per page gives 40/18 = 2 plus 1 for the remainder 4,
        // so 3 pages; 0 matches gives 0 pages.
        int filmPageCount = filmsCountTwo / movieShows;//得到一共有多少了，非整数，需要+1

        if (filmsCountTwo % movieShows > 0)
        {
            filmPageCount = filmPageCount + 1;
        }

        #region 分页
        string parameter = "&typeID={0}&areaID={1}&timeID={2}&sortID={3}&keyWord={4}&albumID={5}&albumName={6}&starLevel={7}";//url参数
        // Current filters are carried into every page link, with text values URL-encoded.
        // parameter is formatted before it is joined to Url, so only the pageIndex placeholder
        // remains there.
        parameter = string.Format(parameter, typeID, areaID, timeID, sortID, Server.UrlEncode(keyWord), HttpUtility.UrlEncode(albumID), Server.UrlEncode(albumName), starLevel);
        PagingBar pbFilm = new PagingBar("quotes");
        pbFilm.LeftSize = 4;
        pbFilm.PageCount = filmPageCount;//总页数
        pbFilm.PageIndex = pageIndex;//当前页数
        pbFilm.Url = "mvlist_tag.aspx?pageIndex={0}" + parameter;//对应的模板链接
        Literal1.Text = pbFilm.BuildLinkHtml();//创建页面html
        // The total goes back to Page_Load, where zero together with a keyword triggers the
        // downloadFirst hint.
        filmsCount = filmsCountTwo;
        #endregion
    }

    /// <summary>
    /// 转义SQL字符串中的特殊字符
    /// </summary>
    private static string escapeSql(string value)
    {
        // Backslashes are doubled, then single quotes, matching the other pages' escaping for
        // MySQL literals.
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }

    /// <summary>
    /// 转义JavaScript字符串中的字符
    /// </summary>
    private static string escapeJs(string value)
    {
        StringBuilder sb = new StringBuilder(value.Length);
        foreach (char c in value)
        {
            if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9'))
            {
                sb.Append(c);
            }
            else
            {
                sb.AppendFormat("\\u{0:x4}", (int)c);
            }
        }
        return sb.ToString();
    }
    #endregion
}
