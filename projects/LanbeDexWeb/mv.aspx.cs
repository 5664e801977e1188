/*
 * Renders the play page for the one movie named by the movieID query string. On first load it
 * reads the movie's details, records a hit and builds the episode link list in the form chosen by
 * playType. It then builds a top-ten list, a newest-in-class list and a set of tag links for the
 * movie's class. Each block becomes an HTML string stored in ViewState under its own key; the
 * later blocks reuse movieClassID and movieClassName set by the first, and the episode links reuse
 * the host taken from the request URL. An empty id or an unknown movie is sent to Error.htm before
 * any of this runs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
using TELVOVEL;
using MySql.Data;
using MySql.Data.MySqlClient;
using System.Web.UI.HtmlControls;

public class mv : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // All work runs only on the first request, so a postback neither rebuilds the HTML nor
        // counts another hit; the strings stay in ViewState across postbacks.
        if (!this.IsPostBack)
        {
            DataSet _ds = null;
            // A missing movieID becomes empty and is redirected below, and a missing playType
            // defaults to 1, which gives plain links to cmpPlay.aspx.
            string MovieId = Request.QueryString["movieID"] ?? "";
            string playType = Request.QueryString["playType"] ?? "1";
            // The escaped value goes inside the single-quoted literals of every movie and
            // childmovie query below; the raw MovieId is still used for the empty check, the
            // related-list comparison and the link parameters.
            string safeMovieId = MySqlHelper.EscapeString(MovieId);

            string firstIMG = "";
            string movieID = "";
            string movieName = "";
            string moviePlayer = "";
            string movieClassName = "";
            string movieArea = "";
            string movieDirector = "";
            string movieClassID = "";
            string plot = "";
            string maxPlot = "";
            string movieAge = "";
            int vodHits = 0;
            int count = 0;
            StringBuilder sbMovieInfo = new StringBuilder();
            string strWjurl = "";
            string HtmlTxts = "";
            string HtmlTxt = "";
            string starHtml = "";

            #region 斑马电影播放页面信息代码
            // A non-numeric playType makes Convert.ToInt32 throw here. Types 1 and 2 build HTTP
            // paths and type 3 builds a UNC path; the link style treats 2 and 3 specially and
            // handles every other value like 1.
            int playTypeInt = Convert.ToInt32(playType);
            // Joins movie to its area, class and user level, so a movie that is deleted or lacks
            // any of these joined rows returns nothing and leads to Error.htm.
            string sqlStr = string.Format("select a.MovieId,a.MovieName,a.MovieClassID,a.MovieAreaID,a.MovieJoinTime,a.MovieDirector,a.MoviePlayer,a.MovieBrief,a.MoviePlacard,a.HitCount,a.MovieAge,a.userLevelID,b.MovieAreaName,c.MovieClassName,ul.userLevelName,a.MovieRecommendLevel from movie a,moviearea b,movieclass c,userlevels ul where a.userLevelID=ul.userLevelID and a.MovieAreaID=b.MovieAreaID and a.MovieClassID=c.MovieClassID and a.isDelete=0 and a.MovieId='{0}'", safeMovieId);
            // sqlStr2, sqlStr3 and sqlStr6 order parts as text with spaces removed and converted
            // to gbk, with sqlStr6 the descending form; sqlStr2 is replaced below in every case
            // before it is used.
            string sqlStr2 = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", safeMovieId);
            string sqlStr3 = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", safeMovieId);
            string sqlStr6 = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) desc", safeMovieId);
            // The bare "and PartNumber" condition keeps only rows whose PartNumber MySQL converts
            // to a nonzero number, and PartNumber+0 sorts them numerically, so 2 comes before 10.
            string sqlStr4 = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", safeMovieId);
            // sqlStr5 counts all parts and sqlStr7 only the numeric nonzero ones, so equal counts
            // mean the numeric ordering of sqlStr4 drops no rows.
            string sqlStr5 = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", safeMovieId);
            string sqlStr7 = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", safeMovieId);

            //点击次数自动加1的SQL语句
            string updateSql = string.Format("update movie set HitCount=HitCount+1,MonthHit=MonthHit+1 where isdelete=0 and  MovieID='{0}'", safeMovieId);

            LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
            if (MovieId != "")
            {
                _ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
                count = _ds.Tables[0].Rows.Count;
                if (_ds != null)
                {
                    if (count > 0)
                    {
                        // Hit counters are touched only once the movie is known to exist, and
                        // clearMonthHit runs before the increment.
                        lanbedexConnMySqlDB.clearMonthHit();
                        lanbedexConnMySqlDB.excuteSqlStr(updateSql);

                        firstIMG = _ds.Tables[0].Rows[0]["MoviePlacard"].ToString();
                        // Stored placards may be full Windows paths, and only the file name is
                        // kept under pic/, e.g. D:\img\a.jpg becomes pic/a.jpg; a value without a
                        // backslash is used as stored.
                        if (firstIMG.Contains("\\"))
                        {
                            firstIMG = "pic/" + firstIMG.Substring(firstIMG.LastIndexOf("\\") + 1);
                        }
                        movieName = _ds.Tables[0].Rows[0]["MovieName"].ToString();
                        moviePlayer = _ds.Tables[0].Rows[0]["MoviePlayer"].ToString();
                        movieArea = _ds.Tables[0].Rows[0]["MovieAreaName"].ToString();
                        movieDirector = _ds.Tables[0].Rows[0]["MovieDirector"].ToString();
                        movieClassID = _ds.Tables[0].Rows[0]["MovieClassID"].ToString();
                        movieClassName = _ds.Tables[0].Rows[0]["MovieClassName"].ToString();

                        plot = _ds.Tables[0].Rows[0]["MovieBrief"].ToString();
                        // The header summary is cut to 75 characters and followed by ".." and a
                        // link to the plot tab, which shows the full text below.
                        if (plot.Length > 75)
                        {
                            maxPlot = plot.Substring(0, 75);
                        }
                        else
                        {
                            maxPlot = plot;
                        }
                        string movieJoinTime = _ds.Tables[0].Rows[0]["MovieJoinTime"].ToString();
                        // HitCount was read before the update ran, so adding one shows the count
                        // including this visit; a value that doesn't parse leaves 0 and shows 1.
                        int.TryParse(_ds.Tables[0].Rows[0]["HitCount"].ToString(), out vodHits);

                        vodHits++;

                        movieAge = _ds.Tables[0].Rows[0]["MovieAge"].ToString();

                        string MovieRecommendLevel = _ds.Tables[0].Rows[0]["MovieRecommendLevel"].ToString();
                        // Each recommendation level point adds one star span, e.g. level 3 gives
                        // three stars followed by the label, and 0 or less adds nothing; a
                        // non-numeric level makes Convert.ToInt32 throw.
                        if (Convert.ToInt32(MovieRecommendLevel) > 0)
                        {
                            for (int i = 0; i < Convert.ToInt32(MovieRecommendLevel); i++)
                            {
                                starHtml += "<span class=\"star\"></span>";
                            }
                            starHtml += "<span class=\"starName\">推荐：</span>";
                        }

                        // The header card holds the poster with a fallback image on load error,
                        // the name with its stars, class, area, actors, director, year, play count
                        // and shortened summary, followed by an iframe banner.
                        sbMovieInfo.Append("<div class=\"movieFrame\"><div class=\"movieInfo\">");
                        sbMovieInfo.AppendFormat("<img alt=\"{0}\" src=\"{1}\" onerror=\"src='images/nopicture.jpg'\" />", movieName, firstIMG);
                        sbMovieInfo.Append("<div class=\"movieInfoContent\">");
                        sbMovieInfo.AppendFormat("<div class=\"movieName\"><h2>{0}</h2>{1}</div>", movieName, starHtml);
                        sbMovieInfo.AppendFormat("<span class=\"mic250\">类别：{0}</span><span class=\"mic250\">地区：{1}</span>", movieClassName, movieArea);
                        sbMovieInfo.AppendFormat("<span class=\"mic500\">主演：{0}</span>", moviePlayer);
                        sbMovieInfo.AppendFormat("<span class=\"mic250\">导演：{0}</span><span class=\"mic250\">年份：{1}</span>", movieDirector, movieAge);
                        sbMovieInfo.AppendFormat("<span class=\"mic500\">播放：{0}次</span>", vodHits);
                        sbMovieInfo.AppendFormat("<span class=\"micIntroduction\">{0}..<a onclick=\"switchM(2,2,'selected','moviet','moviec')\" href=\"#moviet2\">详细>> </a>", maxPlot);
                        sbMovieInfo.Append("</span></div></div></div>");
                        sbMovieInfo.AppendFormat("<div class=\"ad705\"><iframe width=\"705px\" height=\"60px\" src=\"wheelSowing/bofangye/bofangye_1.html\" frameborder=\"0\" scrolling=\"no\"></iframe></div>");

                        ViewState.Add("movieInfo", sbMovieInfo.ToString());

                    }
                    else
                    {
                        // Response.Redirect(string) ends the request, so none of the code after it
                        // runs for an unknown movie or an empty id.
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
            try
            {
                strWjurl = Request.Url.ToString();
            }
            catch
            {
                strWjurl = Request.Url.ToString();
            }
            string strWjurls = "";
            if (strWjurl != null && strWjurl != "" && strWjurl.Contains("http://"))
            {
                strWjurls = strWjurl.Substring(7);
                strWjurls = strWjurls.Remove(strWjurls.IndexOf("/"));
            }
            else
            {
                Response.Redirect("Default.aspx");
            }
            string str_html = "";
            string li = "<li>";
            // Class 13 lists parts in descending text order; other classes use numeric order when
            // every part number is numeric and nonzero, and ascending text order otherwise. For
            // parts 1, 2 and 10, numeric order gives 1, 2, 10 while text order gives 1, 10, 2.
            if (movieClassID == "13")
            {
                sqlStr2 = sqlStr6;
            }
            else
            {
                // getAValue supplies the single count from each query, and the two counts are
                // compared as strings.
                string ArrtheMovieEpisodes = lanbedexConnMySqlDB.getAValue(sqlStr7).ToString();
                string ArrtheMovieEpisodes2 = lanbedexConnMySqlDB.getAValue(sqlStr5).ToString();
                if (ArrtheMovieEpisodes == ArrtheMovieEpisodes2)
                {
                    sqlStr2 = sqlStr4;
                }
                else
                {
                    sqlStr2 = sqlStr3;
                }
            }
            _ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr2);
            count = _ds.Tables[0].Rows.Count;

            if (_ds != null)
            {
                if (count > 0)
                {
                    // The num in each link is the row's position i in the chosen ordering, not its
                    // PartNumber.
                    for (int i = 0; i < _ds.Tables[0].Rows.Count; i++)
                    {
                        string savePath = _ds.Tables[0].Rows[i]["SavePath"].ToString();
                        string childMovieID = _ds.Tables[0].Rows[i]["ChildMovieID"].ToString();
                        string loadPath = "";

                        string NumNo = _ds.Tables[0].Rows[i]["PartNumber"].ToString().Trim();
                        if (savePath != "")
                        {
                            // SavePath is split into its first character and everything after its
                            // third, e.g. E:\movies\a.rmvb gives mvyuns E and affixname
                            // movies\a.rmvb; an empty SavePath leaves loadPath empty.
                            string mvyuns = savePath.Substring(0, 1);
                            string affixname = savePath.Substring(3);

                            if (playTypeInt == 1 || playTypeInt == 2)
                            {
                                affixname = affixname.Replace("\\", "/");
                                loadPath = "http://" + strWjurls + "/" + mvyuns + "/" + affixname;
                            }
                            else if (playTypeInt == 3)
                            {
                                // Type 3 drops the port and builds a UNC share path, e.g.
                                // \\host\E\movies\a.rmvb; strWjurls itself is shortened, so later
                                // rows reuse the port-free host.
                                if (strWjurls.Contains(":"))
                                {
                                    strWjurls = strWjurls.Remove(strWjurls.IndexOf(":"));
                                }
                                loadPath = "\\\\" + strWjurls + "\\" + mvyuns + "\\" + affixname;
                            }
                        }


                        //判断是不是中文
                        if (i == 0)
                        {
                            // The first part number alone sets the li style for the whole list: if
                            // it has any multi-byte UTF-8 character or more than three characters,
                            // e.g. Part1, every item gets class hanzi, while 12 keeps plain li.
                            if (NumNo.Length != Encoding.UTF8.GetBytes(NumNo).Length || NumNo.Length > 3)
                            {
                                li = "<li class=\"hanzi\">";
                            }
                            else {
                                li = "<li>";
                            }
                        }
                        //如果是的话，而且不包含“-”的话。就补完整
                        if (li == "<li>" && NumNo.Length == Encoding.UTF8.GetBytes(NumNo).Length && !NumNo.Contains("-"))
                        {
                            // In plain lists, ASCII part numbers without a dash get the play
                            // prefix, so 12 becomes 播放 12, while 1-2 and any value with non-ASCII
                            // characters stay as they are.
                            NumNo = "播放 " + NumNo;
                        }


                        str_html = str_html + li;

                        // MovieId is URL-encoded for the query string; for type 2 it is also
                        // JavaScript-string and attribute encoded because it sits inside a
                        // window.open call within an onclick attribute.
                        string movieIdParam = HttpUtility.UrlEncode(MovieId);
                        if (playTypeInt == 2)
                        {
                            // Type 2 opens BLTLB2.aspx in a fixed-size popup, passing the row
                            // position and the movie's class.
                            str_html = str_html + "<a href=\"#\" onclick=\"window.open ('../BLTLB2.aspx?movieID=" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(movieIdParam)) + "&num=" + i + "&movieClassID=" + movieClassID + "','newwindow','top=150,left=200,width=645,height=440,toolbar=no,menubar=no,scrollbars=no,resizable=yes,location=no,status=no')\">" + NumNo + "</a></li>";

                        }
                        else if (playTypeInt == 3)
                        {
                            // Type 3 links use the lanbedex: scheme with loadPath passed through
                            // jiajiemi.Encrypt with its sKey and sLV.
                            loadPath = jiajiemi.Encrypt(loadPath, jiajiemi.sKey, jiajiemi.sLV);
                            str_html = str_html + "<a href='lanbedex://" + loadPath + "')\">" + NumNo + "</a></li>";
                        }
                        else
                        {
                            // Every other type links to cmpPlay.aspx in a new tab with the row
                            // position.
                            str_html = str_html + "<a target=\"_blank\" href=\"cmpPlay.aspx?movieID=" + HttpUtility.HtmlAttributeEncode(movieIdParam) + "&num=" + i + "\">" + NumNo + "</a></li>";
                        }
                    }
                }
                else
                {
                    // With no part rows, the list holds only the text saying no episodes are
                    // provided.
                    str_html = str_html + "没有提供集数</li>";
                }
            }
            else
            {
                str_html = str_html + "没有提供集数</li>";
            }

            // Two headings call switchM with their tab number to switch between moviec1, which
            // holds the episode links, and moviec2, hidden at first, which holds the full plot;
            // the block is stored under play_plot_down.
            StringBuilder allMV = new StringBuilder();
            allMV.Append("<div class=\"moviePlayTitle movieTitle\">");
            allMV.Append("    <h2 onclick=\"switchM(1,2,'selected','moviet','moviec')\" id=\"moviet1\" class=\"selected\"><span>剧集列表</span></h2>");
            allMV.Append("    <h2 onclick=\"switchM(2,2,'selected','moviet','moviec')\" id=\"moviet2\"><span>剧情介绍</span></h2>");
            allMV.Append("</div>");
            allMV.Append("<div class=\"moviePlayInfo\">");
            allMV.Append("    <ul id=\"moviec1\" class=\"moviePlayList\">");
            allMV.AppendFormat("{0}", str_html);
            allMV.Append("    </ul>");
            allMV.Append("    <ul id=\"moviec2\" class=\"moviePlayList\" style=\"display:none;\">");
            allMV.AppendFormat("        <li class=\"jieshao\">{0}</li>", plot);
            allMV.Append("   </ul>");
            allMV.Append("</div>");

            ViewState.Add("play_plot_down", allMV.ToString());

            #endregion


            #region 斑马电影热播列表
            // The ten undeleted movies of the same class with the highest hitCount, using the
            // movieClassID read by the header query; the block is stored under sortHtml.
            string sqlStr8 = string.Format("select m.movieID,m.movieName,m.MoviePlacard,ma.movieAreaName,m.hitCount,m.moviePlayer from movie m,moviearea ma where m.movieAreaID=ma.movieAreaID and m.isDelete=0 and movieClassID={0} order by m.hitCount desc limit 10", movieClassID);
            _ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr8);
            count = _ds.Tables[0].Rows.Count;
            HtmlTxts = HtmlTxts + string.Format("<div class=\"mrTitle\">{0}热播排行</div><ul class=\"mrList\">", movieClassName);
            for (int i = 0; i < count; i++)
            {
                movieID = _ds.Tables[0].Rows[i]["movieID"].ToString();
                movieName = _ds.Tables[0].Rows[i]["movieName"].ToString();
                moviePlayer = _ds.Tables[0].Rows[i]["MoviePlayer"].ToString();
                movieArea = _ds.Tables[0].Rows[i]["movieAreaName"].ToString();
                vodHits = Convert.ToInt32(_ds.Tables[0].Rows[i]["hitCount"].ToString());
                firstIMG = _ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                if (firstIMG.Contains("\\"))
                {
                    firstIMG = "pic/" + firstIMG.Substring(firstIMG.LastIndexOf("\\") + 1);
                }

                // Rank 1 gets a card with poster, area, plays and actors, ranks 2 and 3 use class
                // num1, and ranks 4 to 10 use class num, each showing i+1 and the hit count.
                if (i == 0)
                {
                    HtmlTxts = HtmlTxts + "<li class=\"mrListOne\"><div class=\"imgDiv\">";
                    HtmlTxts = HtmlTxts + string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\"><span class=\"top1\"></span>", movieID, movieName);
                    // The (高清版) marker is removed from the shown name and replaced by a badge
                    // span, while the link title written just before still carries it.
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        HtmlTxts = HtmlTxts + "<span class=\"chaoqing3\"></span>";
                    }
                    HtmlTxts = HtmlTxts + string.Format("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>", firstIMG, movieName);
                    HtmlTxts = HtmlTxts + string.Format("<p class=\"mrListOneName\"><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></p>", movieID, movieName, movieName);
                    HtmlTxts = HtmlTxts + string.Format("<p>地区：{0}</p><p>播放：{1}次</p><p>主演：{2}</p></li>", movieArea, vodHits, moviePlayer);
                }
                else if (i < 3)
                {
                    HtmlTxts = HtmlTxts + string.Format("<li><span class=\"num1\">{0}</span><span class=\"mrListName\"><a href=\"turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>", i + 1, movieID, movieName, movieName, vodHits);
                }
                else
                {
                    HtmlTxts = HtmlTxts + string.Format("<li><span class=\"num\">{0}</span><span class=\"mrListName\"><a href=\"turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>", i + 1, movieID, movieName, movieName, vodHits);
                }
            }
            HtmlTxts = HtmlTxts + string.Format("</ul><div class=\"mrListMore\"><a href=\"mvlist.aspx?typeID={0}&sortID=4\">更多>></a></div>", movieClassID);
            ViewState.Add("sortHtml", HtmlTxts);
            #endregion

            #region 斑马电影相关推荐
            // Takes the six newest movies of the class by MovieJoinTime and skips the current one
            // by comparing against the raw MovieId. Since num<=4 allows at most five entries, six
            // rows give five shown whether or not the current movie is among them.
            sqlStr8 = string.Format("select movieId,movieName,MoviePlacard from movie where movieClassID={0} and isDelete=0 order by MovieJoinTime desc limit 6", movieClassID);
            _ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr8);
            count = _ds.Tables[0].Rows.Count;
            int num = 0;
            for (int i = 0; i < count; i++)
            {
                movieID = _ds.Tables[0].Rows[i]["movieid"].ToString();
                if (movieID != MovieId && num <= 4)
                {
                    movieName = _ds.Tables[0].Rows[i]["movieName"].ToString();
                    firstIMG = _ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    if (firstIMG.Contains("\\"))
                    {
                        firstIMG = "pic/" + firstIMG.Substring(firstIMG.LastIndexOf("\\") + 1);
                    }
                    HtmlTxt = HtmlTxt + "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    HtmlTxt = HtmlTxt + string.Format("<a href=\"turn.aspx?movieID={0}\"><img src=\"{1}\" alt=\"{2}\" onerror=\"src='images/nopicture.jpg'\" />", movieID, firstIMG, movieName);
                    // Same marker handling as the hot list but with badge class chaoqing2, and the
                    // alt text written just before keeps the marker.
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        HtmlTxt = HtmlTxt + "<span class=\"chaoqing2\"></span>";
                    }
                    HtmlTxt = HtmlTxt + string.Format("</a></div><span><a href=\"turn.aspx?movieID={0}\">{1}</a></span></div>", movieID, movieName);
                    num++;
                }

            }

            ViewState.Add("guessHtml", HtmlTxt);
            #endregion

            #region 斑马电影类别标签
            // A class ID that doesn't parse leaves 0 and takes the first branch. IDs below 10 get
            // fifteen mvlist_tag_mv links, 11 gets fifteen mvlist_tag_tv links, and any other ID,
            // including 10 and everything from 12 up, gets five movie tag links and ten TV tag
            // links; the block is stored under classStr.
            int typeLabel = 0;//type类别
            int.TryParse(movieClassID, out typeLabel);
            StringBuilder classStr = new StringBuilder();
            if (typeLabel < 10)
            {
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=9\">犯罪</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=10\">冒险</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=11\">惊悚</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=12\">悬疑</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=13\">奇幻</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=14\">传记</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=15\">历史</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=16\">古装</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=17\">武侠</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=18\">警匪</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=19\">枪战</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=20\">灾难</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=21\">偶像</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=22\">歌舞</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=23\">文艺</a>");
            }
            else if (typeLabel == 11)
            {
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=1\">言情</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=3\">战争</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=4\">谍战</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=5\">武侠</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=6\">古装</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=7\">现代</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=8\">年代</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=9\">都市</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=11\">偶像</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=15\">家庭</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=16\">宫廷</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=17\">励志</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=20\">喜剧</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=21\">商战</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=24\">穿越</a>");
            }
            else
            {
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=9\">犯罪</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=11\">惊悚</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=17\">武侠</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=19\">枪战</a>");
                classStr.Append("<a href=\"mvlist_tag_mv.aspx?typeID=20\">灾难</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=3\">战争</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=4\">谍战</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=6\">古装</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=8\">年代</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=9\">都市</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=11\">偶像</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=16\">宫廷</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=17\">励志</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=21\">商战</a>");
                classStr.Append("<a href=\"mvlist_tag_tv.aspx?typeID=24\">穿越</a>");
            }
            ViewState.Add("classStr", classStr.ToString());
            #endregion
        }
    }
}
