/*
 * Builds a filtered, sorted and paged movie listing on the first request. Query-string values for
 * type, area, era, sort order, keyword and album become clauses appended to one SQL string. The
 * same values are emitted as JavaScript calls that mark the selected options and rebuild the
 * filter links. Page_Load keeps the SQL without its limit clause for counting and passes both
 * versions to bindMovies, which calls getMovieListHTML to run the page query, render each movie as
 * HTML and count the full result. The rendered list, the scripts and a no-results hint are stored
 * in ViewState, and the paging bar goes into Literal1.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
public partial class mvlist : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // All work sits inside this branch, so the query runs only on the initial request and
        // nothing is recomputed on postback.
        if (!IsPostBack)
        {
            #region 参数设置
            string js_selected = "";
            string js_filter = "";
            string movieDataCondition = "";
            string year = "";
            string downloadFirstInfo = "";
            // The base query joins movie with its class and area tables and skips deleted rows;
            // every filter below is appended as " and ..." and must keep that leading space.
            string sqlString = "select m.movieID,m.moviename,m.movieplayer,m.MovieJoinTime,m.HitCount,m.MonthHit,m.MoviePlacard,m.movieClassID,mc.MovieClassName,ma.MovieAreaName from movie m,movieclass mc,moviearea ma where m.MovieAreaID=ma.MovieAreaID and m.MovieClassID=mc.MovieClassID and m.IsDelete =false";

            //url筛选参数
            string typeIDStr = "";
            string areaIDStr = "";
            string timeIDStr = "";
            string sortIDStr = "";
            string keyWord = "";
            string albumID = "";
            string albumName = "";


            //转为字符型,便于拼接js
            int typeID = 0;
            int areaID = 0;
            int timeID = 0;
            int sortID = 0;
            string pageIndexStr = "0";
            int pageIndex = 1;

            // These are the option counts per filter group: valid ids run from 0 to count minus 1,
            // and each count is also passed to the client idSelected and setFilterUrlAgain calls.
            int typeCount = 20;
            int areaCount = 19;
            int timeCount = 17;
            int yearS = 0;
            int sortMax = 6;
            int filmsCount = 0;//电影总数

            int startIndex = 0;
            // Eighteen movies per page, used both for the limit offset and for the page count in
            // bindMovies.
            int pageSize = 18;

            //接收url参数
            typeIDStr = Request.QueryString["typeID"] ?? "0";
            // TryParse sets the id to 0 when the value is not a number, which the checks below
            // treat as no filter.
            int.TryParse(typeIDStr, out typeID);
            areaIDStr = Request.QueryString["areaID"] ?? "0";
            int.TryParse(areaIDStr, out areaID);
            timeIDStr = Request.QueryString["timeID"] ?? "0";
            int.TryParse(timeIDStr, out timeID);
            sortIDStr = Request.QueryString["sortID"] ?? "0";
            int.TryParse(sortIDStr, out sortID);
            pageIndexStr = Request.QueryString["pageIndex"] ?? "1";
            int.TryParse(pageIndexStr, out pageIndex);
            keyWord = Request.QueryString["keyWord"] ?? "";
            albumID = Request.QueryString["albumID"] ?? "";
            albumName = Request.QueryString["albumName"] ?? "";
            #endregion

            #region 分类
            #region 类型
            // Out-of-range ids fall back to 0, which adds no condition; 1 to 14 map straight to a
            // class id, and 15 to 19 are grouped or name-based filters.
            if (typeID > typeCount - 1 || typeID < 0)
            {
                typeID = 0;
            }
            else if (typeID == 15)//剧场包罗风格类型数值小于10
            {
                sqlString += " and m.MovieClassID<10";
            }
            else if (typeID == 16)//高清
            {
                sqlString += " and m.movieName like '%(高清版)%'";
            }
            else if (typeID == 17)//推荐
            {
                sqlString += " and m.Recommended=true";
            }
            else if (typeID == 18)//粤语
            {
                sqlString += " and m.movieName like '%(粤语版)%'";
            }
            else if (typeID == 19)//3D
            {
                sqlString += " and m.movieName like '%(3D版)%'";
            }
            else if (typeID > 0 && typeID < 15)
            {
                sqlString += string.Format(" and m.MovieClassID={0}", typeID);
            }

            // Built after the reset, so the client marks the corrected id rather than the
            // requested one.
            js_selected = string.Format("idSelected({0},{1},\"selected\",\"type\");", typeID, typeCount);
            #endregion

            #region 区域
            // As with type, 0 means all areas; 1 to 14 are direct area ids and 15 to 18 expand to
            // fixed sets of area ids.
            if (areaID > areaCount - 1 || areaID < 0)
            {
                areaID = 0;
            }
            else if (areaID > 0 && areaID < 15)
            {
                sqlString += string.Format(" and m.MovieAreaID={0}", areaID);
            }
            else if (areaID == 15)//欧美
            {
                sqlString += " and m.MovieAreaID<4";
            }
            else if (areaID == 16)//日韩
            {
                sqlString += " and m.MovieAreaID in (4,7,8,11,12,13)";
            }
            else if (areaID == 17)//大陆
            {
                sqlString += " and m.MovieAreaID in (2,3)";
            }
            else if (areaID == 18)//港台
            {
                sqlString += " and m.MovieAreaID in (5,6)";
            }
            js_selected += string.Format("idSelected({0},{1},\"selected\",\"area\");", areaID, areaCount);
            #endregion

            #region 年代
            // timeID 1 to 3 select decades before 2000; 4 and up select a single year.
            if (timeID > timeCount - 1 || timeID < 0)
            {
                timeID = 0;
            }
            else if (timeID == 1)
            {
                sqlString += " and m.MovieAge<1980";
            }
            else if (timeID == 2)
            {
                sqlString += " and m.MovieAge<1990 and m.MovieAge>1979";
            }
            else if (timeID == 3)
            {
                sqlString += " and m.MovieAge<2000 and m.MovieAge>1989";
            }
            else if (timeID > 3)
            {
                // The year is timeID minus 4, padded to four digits: timeID 4 gives yearS 0 and
                // "2000", timeID 14 gives 10 and "2010", and the highest valid id, 16, gives
                // "2012".
                yearS = timeID - 4;
                if (yearS < 10)
                {
                    year = "200" + yearS.ToString();
                }
                else
                {
                    year = "20" + yearS.ToString();
                }
                sqlString += string.Format(" and m.MovieAge={0}", year);
            }
            js_selected += string.Format("idSelected({0},{1},\"selected\",\"time\");", timeID, timeCount);
            #endregion

            #region 搜索关键字
            //判断名字或者主演是否为空
            if (keyWord != "" && keyWord != "undefined")
            {
                // Backslashes and single quotes are doubled so the keyword stays inside the quoted
                // LIKE pattern; the same escaped text is matched against both the name and the
                // actor columns.
                string keyWordSql = keyWord.Replace("\\", "\\\\").Replace("'", "''");
                sqlString += string.Format(" and (movieName like '%{0}%' or movieplayer like '%{1}%')", keyWordSql, keyWordSql);
            }

            //判断专辑:专辑id约定为以36长度guid,并且专辑名长度大于0,更容易提高效率
            if (albumID.Length == 36 && albumName.Length > 0)
            {
                // albumIDs is matched by substring, so the id only needs to appear somewhere in
                // the stored value.
                string albumIDSql = albumID.Replace("\\", "\\\\").Replace("'", "''");
                sqlString += string.Format(" and albumIDs like '%{0}%'", albumIDSql);
            }

            #endregion

            #region 排序
            // Unlike the filters, this reset is a separate if, so an invalid sortID falls into
            // case 0 and the list is shown newest first.
            if (sortID > sortMax - 1 || sortID < 0)
            {
                sortID = 0;
            }
            if (sortID == 0)
            {
                sqlString += " order by m.MovieJoinTime desc";
            }
            else if (sortID == 1)
            {
                sqlString += " order by m.MovieJoinTime asc";
            }
            else if (sortID == 2)
            {
                sqlString += " order by m.MonthHit desc";
            }
            else if (sortID == 3)
            {
                sqlString += " order by m.MonthHit asc";
            }
            else if (sortID == 4)
            {
                sqlString += " order by m.HitCount desc";
            }
            else if (sortID == 5)
            {
                sqlString += " order by m.HitCount asc";
            }
            js_selected += string.Format("idSelected({0},{1},\"selected\",\"sort\");", sortID, sortMax);
            #endregion
            #endregion

            // The copy is taken after ORDER BY but before LIMIT; getMovieListHTML runs it to count
            // all matching rows.
            movieDataCondition = sqlString;
            //分页
            startIndex = (pageIndex - 1) * pageSize;
            // For example, pageIndex 3 gives startIndex (3-1)*18 = 36 and " limit 36,18", which
            // selects rows 37 to 54.
            sqlString += string.Format(" limit {0},{1}", startIndex, pageSize);
            js_filter += "<script type=\"text/javascript\">";
            // Text values are JavaScript-encoded because they land inside single-quoted script
            // literals; the numeric ids are already range-checked integers.
            js_filter += string.Format("setFilterStr('{0}','{1}','{2}','{3}','{4}','{5}','{6}','mvlist.aspx');",
                typeID, areaID, timeID, sortID,
                HttpUtility.JavaScriptStringEncode(keyWord),
                HttpUtility.JavaScriptStringEncode(albumID),
                HttpUtility.JavaScriptStringEncode(albumName));
            // One call per filter group, each given the group's option count and all four current
            // ids, so the links in one group keep the selections of the others.
            js_filter += string.Format("setFilterUrlAgain({0},'type',{1},{2},{3},{4},'mvlist.aspx');", typeCount, typeID, areaID, timeID, sortID);
            js_filter += string.Format("setFilterUrlAgain({0},'area',{1},{2},{3},{4},'mvlist.aspx');", areaCount, typeID, areaID, timeID, sortID);
            js_filter += string.Format("setFilterUrlAgain({0},'time',{1},{2},{3},{4},'mvlist.aspx');", timeCount, typeID, areaID, timeID, sortID);
            js_filter += string.Format("setFilterUrlAgain({0},'sort',{1},{2},{3},{4},'mvlist.aspx');", sortMax, typeID, areaID, timeID, sortID);
            js_filter += "</script>";

            // Together with "movieList" added in bindMovies and "downloadFirstInfo" below, these
            // are the ViewState keys this page fills.
            ViewState.Add("js_filter", js_filter);
            ViewState.Add("js_selected", js_selected);

            // filmsCount comes back as the total number of matches across all pages, not the row
            // count on this page.
            bindMovies(movieDataCondition, sqlString, pageIndex, pageSize, typeID, areaID, timeID, sortID, keyWord, albumID, albumName, out filmsCount);


            #region 无查询结果下载优先
            // Shown only for a real keyword search that has zero total matches.
            if (keyWord != "" && keyWord != "undefined" && filmsCount == 0)
            {
                // The keyword is URL-encoded for the href query and HTML-encoded for the visible
                // text, and both are then JavaScript-encoded because the whole snippet is a
                // single-quoted setTipInfo argument.
                downloadFirstInfo = string.Format("<script type=\"text/javascript\">setTipInfo('DBis0','没有查到数据！<a style=\"color:Red; font-size:14px;\" href=\"downloadFirst.aspx?keyWord={0}\">点我设置\"{1}\"优先下载,等下次来的时候可以观看！</font></a>')</script>",
             HttpUtility.JavaScriptStringEncode(Server.UrlEncode(keyWord)),
             HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(keyWord)));
            }
            // Added even when empty, so the key exists after every first load.
            ViewState.Add("downloadFirstInfo", downloadFirstInfo);
            #endregion
        }
    }

    /// <summary>
    /// 获取电影列表视频列表的html类型的字符串
    /// </summary>
    /// <param name="sqlAll">获取本次列表的所有记录</param>
    /// <param name="sql">获取本页的所有记录</param>
    /// <param name="sortID">用于判断使用哪种类型的排序结果</param>
    /// <param name="moviesCount">结果总数</param>
    /// <returns></returns>
    private string getMovieListHTML(string sqlAll,string sql,int sortID, out int moviesCount)
    {
        // Two queries run: sql supplies the rows rendered here, and sqlAll is used only to count;
        // the count reads every row of the unpaged result.
        StringBuilder sb = new StringBuilder();
        string movieIDTemp = "";
        string movieNameTemp = "";
        string ActortTemp = "";
        string movieImageTemp = "";
        string hitCountTemp = "";
        string monthHitTemp = "";
        string movieClassIDTemp = "";
        string movieClassNameTemp = "";
        string movieAreaNameTemp = "";
        string movieJoinTimeTemp = "";
        string moviebottomTips = "";
        // Class ids are compared as strings against the text of the movieClassID column.
        string juqingpian = "11";//剧情片ID
        string dongmanpian = "13";//动漫片ID
        LanbeDexConnMySqlDB mySql = new LanbeDexConnMySqlDB();
        DataSet ds = mySql.getMySqlDataSet(sql);
        int cLoop = ds.Tables[0].Rows.Count;
        // Each row becomes one movieListOne div holding a poster link, a title heading, the
        // actors, the join time and a play count.
        for (int i = 0; i < cLoop; i++)
        {
            sb.Append("<div class=\"movieListOne\">");
            movieIDTemp = ds.Tables[0].Rows[i]["movieID"].ToString();
            movieNameTemp = ds.Tables[0].Rows[i]["movieName"].ToString();
            ActortTemp = ds.Tables[0].Rows[i]["moviePlayer"].ToString();
            movieImageTemp = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
            monthHitTemp = ds.Tables[0].Rows[i]["MonthHit"].ToString();
            hitCountTemp = ds.Tables[0].Rows[i]["HitCount"].ToString();
            movieJoinTimeTemp = ds.Tables[0].Rows[i]["MovieJoinTime"].ToString();
            movieClassIDTemp = ds.Tables[0].Rows[i]["movieClassID"].ToString();
            movieClassNameTemp = ds.Tables[0].Rows[i]["movieClassName"].ToString();
            movieAreaNameTemp = ds.Tables[0].Rows[i]["movieAreaName"].ToString();
            string monthHit = "";
            // Windows-style paths are cut to the file name under ../pic/, e.g. "D:\img\a.jpg"
            // becomes "../pic/a.jpg"; values without a backslash are used as they are.
            if (movieImageTemp.Contains("\\"))
            {
                movieImageTemp = "../pic/" + movieImageTemp.Substring(movieImageTemp.LastIndexOf("\\") + 1);
            }
            moviebottomTips = movieAreaNameTemp + movieClassNameTemp;
            // The default tip is the area name plus the class name; class 11 replaces it with the
            // getJishu result wrapped in 更新至…集, and class 13 with the getJishu result alone, each
            // costing an extra call per such row.
            if (movieClassIDTemp == juqingpian)
            {
                moviebottomTips = "更新至" + mySql.getJishu(movieIDTemp) + "集";
            }
            else if (movieClassIDTemp == dongmanpian)
            {
                moviebottomTips = mySql.getJishu(movieIDTemp);
            }
            
            // The title and alt attributes use the full name including any version tag, since the
            // stripping happens after these lines.
            sb.AppendFormat("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\">",movieIDTemp,movieNameTemp);
            sb.AppendFormat("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" />",movieImageTemp,movieNameTemp);
            // The tag is removed from the displayed title and replaced by a badge span; only the
            // first matching tag is handled, so a name containing both keeps "(3D版)".
            if (movieNameTemp.Contains("(高清版)"))
            {
                movieNameTemp = movieNameTemp.Replace("(高清版)", "");
                sb.Append("<span class=\"chaoqing2\"></span>");
            }
            else if (movieNameTemp.Contains("(3D版)"))
            {
                movieNameTemp = movieNameTemp.Replace("(3D版)", "");
                sb.Append("<span class=\"sanD\"></span>");
            }
            sb.AppendFormat("<span class=\"mTipBottom\">{0}</span>",moviebottomTips);
            sb.Append("</a>");
            sb.AppendFormat("<h3><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></h3>",movieIDTemp,movieNameTemp,movieNameTemp);
            sb.AppendFormat("<p>主演：{0}</p>",ActortTemp);
            sb.AppendFormat("<p>更新：{0}</p>",movieJoinTimeTemp);
            // The count shows MonthHit when sorting by monthly hits (2 or 3) and total HitCount
            // otherwise, so the number shown matches the sort.
            if (sortID == 2 || sortID == 3)
            {
                monthHit = monthHitTemp;
            }
            else
            {
                monthHit = hitCountTemp;
            }
            sb.AppendFormat("<p>播放：{0}次</p>",monthHit);
            sb.Append("</div>");
        }

        //返回结果总数
        moviesCount = mySql.getMySqlDataSet(sqlAll).Tables[0].Rows.Count;
        return sb.ToString();
    }

    /// <summary>
    /// 绑定视频和分页列表
    /// </summary>
    /// <param name="sqlAll">获取本次列表的所有记录</param>
    /// <param name="sql">获取本页的所有记录</param>
    /// <param name="pageIndex">当前页</param>
    /// <param name="movieShows">每页显示的数量</param>
    /// <param name="typeID">电影类型,点击查询后</param>
    /// <param name="areaID">地区</param>
    /// <param name="timeID">年代</param>
    /// <param name="sortID">排序方式</param>
    /// <param name="keyWord">关键字</param>
    /// <param name="albumID">专辑id</param>
    /// <param name="albumName">专辑名(保存在cookie里,做url跳转)</param>
    /// <param name="filmsCount">返回记录总数</param>
    private void bindMovies(string sqlAll,string sql, int pageIndex, int movieShows, int typeID, int areaID, int timeID, int sortID, string keyWord, string albumID, string albumName,out int filmsCount)
    {
        int MovieCount = 0;
        ViewState.Add("movieList", getMovieListHTML(sqlAll, sql, sortID, out MovieCount));

        // Ceiling division: 37 movies at 18 per page gives 2 with remainder 1, so 3 pages; zero
        // movies gives 0 pages.
        int TotalPage = MovieCount / movieShows;
        if (MovieCount % movieShows > 0)
        {
            TotalPage++;
        }
        // Carries every filter so that paging links keep the current selection; the text values
        // are URL-encoded.
        string tempStr = "&typeID={0}&areaID={1}&timeID={2}&sortID={3}&keyWord={4}&albumID={5}&albumName={6}";
        string urlParameter = string.Format(tempStr,
            typeID,areaID,timeID,sortID,
            Server.UrlEncode(keyWord),HttpUtility.UrlEncode(albumID),Server.UrlEncode(albumName));

        #region 获取分页字符串
        PagingBar pb = new PagingBar("quotes");
        pb.LeftSize = 4;
        pb.PageCount = TotalPage;
        pb.PageIndex = pageIndex;
        // The {0} after pageIndex= is concatenated, not formatted here, so it stays literal in the
        // Url handed to PagingBar.
        pb.Url = "mvlist.aspx?pageIndex={0}" + urlParameter;
        Literal1.Text = pb.BuildLinkHtml();
        #endregion
        // Handed back so Page_Load can decide whether to offer the download hint.
        filmsCount = MovieCount;
    }
}
