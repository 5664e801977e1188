/*
 * Builds the play page for one movie on its first request. It reads the movieID and playType query
 * values, loads the movie's details, raises its hit counters, and stores finished HTML fragments
 * in ViewState under movieInfo, play_plot_down, sortHtml, guessHtml and classStr. One database
 * helper and a set of local strings are reused across the sections, so the order of steps matters:
 * movieClassID and movieClassName from the detail query feed the episode list, the ranking, the
 * suggestions and the category links. Episode links take a different form for each playType, and a
 * missing or unknown movie redirects to Error.htm.
 */
using System;
using System.Text;
using System.Data;
using System.Web;


/// <summary>
/// Defines only Page_Load and fills no server controls; every output fragment goes into ViewState.
/// </summary>
public class MoviePlayPage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Nothing is rebuilt on postback, so the ViewState entries added on the first request are
        // the ones that remain.
        if (!IsPostBack)
        {
            DataSet ds =null;
            // An absent movieID becomes "", which takes the Error.htm redirect below.
            string movieID = Request.QueryString["movieID"]??"";
            // playType defaults to "1". Convert.ToInt32 parses it before any query runs, so a
            // non-numeric value throws a FormatException there.
            string playType = Request.QueryString["playType"]?? "1";
            string picPath = "", movieName = "", movieClassID = "", movieAreaName = "", movieJoinTime = "", movieActor = "";
            string movieDirector = "", movieClassName="", allChildUrl = "", movieBrief = "",movieBriefLess="", playUrl = "", savePath = "", showSavePath = "", playName = "";
            string movieAge ="",recommendLevel="";
            int showHitCount=0,partCount=0, partAllCount = 0, partOnCount = 0;
            StringBuilder movieInfo = new StringBuilder();            
            string upStr="";
            string sortHtml="", guessHtml="";
            int ptype = Convert.ToInt32(playType);
            // Backslashes and single quotes are doubled so the ID can sit inside the single-quoted
            // literals of every query below; for example, a'b becomes a''b.
            string safeMovieID = movieID.Replace("\\", "\\\\").Replace("'", "''");
            //查询影片信息
            string selectMovieInfo = string.Format("select a.MovieId,a.MovieName,a.MovieClassID,a.MovieAreaID,a.MovieJoinTime,a.MovieDirector,a.MoviePlayer,a.MovieBrief,a.MoviePlacard,a.HitCount,a.MovieAge,a.userLevelID,b.MovieAreaName,c.MovieClassName,ul.userLevelName,a.MovieRecommendLevel from movie a,moviearea b,movieclass c,userlevels ul where a.userLevelID=ul.userLevelID and a.MovieAreaID=b.MovieAreaID and a.MovieClassID=c.MovieClassID and a.isDelete=0 and a.MovieId='{0}'", safeMovieID);
            //查询子影片
            string selectChildAsc = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", safeMovieID);
            // Descending text order of part names; it is chosen only for movie class 13.
            string selectChildDesc = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) desc", safeMovieID);
            // In MySQL, "and PartNumber" keeps only rows whose name converts to a nonzero number,
            // and PartNumber+0 sorts them numerically. That puts "2" before "12", which text order
            // would reverse.
            string selectChildNumAsc = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", safeMovieID);
            string selectChildAllCount = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", safeMovieID);
            // Counts only the rows that pass the same numeric filter. The result is compared with
            // the total count to pick the ordering.
            string selectChildOnCount = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", safeMovieID);

            // Raises both HitCount and MonthHit by one for the undeleted movie.
            string updateHitCount = string.Format("update movie set HitCount=HitCount+1,MonthHit=MonthHit+1 where isdelete=0 and  MovieID='{0}'", safeMovieID);

            LanbeDexConnMySqlDB xj = new LanbeDexConnMySqlDB();

            //查询影片详情 start
            if (movieID != "")
            {
                ds = xj.getMySqlDataSet(selectMovieInfo);
                // partCount is reused as a plain row counter by each query section below.
                partCount = ds.Tables[0].Rows.Count;
                if (ds != null)
                {
                    if (partCount > 0)
                    {
                        xj.clearMonthHit();//判断是否超过月初
                        xj.excuteSqlStr(updateHitCount);//增加点击数

                        picPath = ds.Tables[0].Rows[0]["MoviePlacard"].ToString();//海报
                        // Placard values holding a Windows path are reduced to the file name under
                        // pic/; for example, D:\img\a.jpg becomes pic/a.jpg.
                        if (picPath.Contains("\\"))
                            picPath = "pic/" + picPath.Substring(picPath.LastIndexOf("\\")+1);
                        movieName = ds.Tables[0].Rows[0]["MovieName"].ToString();//影片名称
                        movieActor = ds.Tables[0].Rows[0]["MoviePlayer"].ToString();//主演
                        movieAreaName = ds.Tables[0].Rows[0]["MovieAreaName"].ToString();//地区
                        movieDirector = ds.Tables[0].Rows[0]["MovieDirector"].ToString();//导演
                        movieClassID = ds.Tables[0].Rows[0]["MovieClassID"].ToString();//类型ID
                        movieClassName = ds.Tables[0].Rows[0]["MovieClassName"].ToString();//类型名称
                        movieBrief = ds.Tables[0].Rows[0]["MovieBrief"].ToString();//简介
                        // The summary is the first 75 characters; a shorter brief is used whole.
                        if (movieBrief.Length > 75) movieBriefLess = movieBrief.Substring(0, 75);
                        else movieBriefLess = movieBrief;//摘要
                        movieJoinTime = ds.Tables[0].Rows[0]["MovieJoinTime"].ToString();//添加时间
                        int.TryParse(ds.Tables[0].Rows[0]["HitCount"].ToString(), out showHitCount);
                        // The row was read before the update above ran, so the shown count adds
                        // the visit that was just recorded.
                        showHitCount++;//点击量+1（在库的数显示少1）
                        movieAge = ds.Tables[0].Rows[0]["MovieAge"].ToString();//年份
                        recommendLevel = ds.Tables[0].Rows[0]["MovieRecommendLevel"].ToString();
                        // recommendLevel must be numeric or Convert.ToInt32 throws. A level of 3
                        // yields three star spans followed by the label span, and 0 or less leaves
                        // upStr empty.
                        if (Convert.ToInt32(recommendLevel) > 0)
                        {
                            for (int i = 0; i < Convert.ToInt32(recommendLevel); i++)
                            {
                                upStr += "<span class=\"star\"></span>";
                            }
                            upStr += "<span class=\"starName\">推荐：</span>";
                        }

                        movieInfo.Append("<div class=\"movieFrame\"><div class=\"movieInfo\">");
                        // If the poster file fails to load, the browser swaps in
                        // images/nopicture.jpg.
                        movieInfo.AppendFormat("<img alt=\"{0}\" src=\"{1}\" onerror=\"src='images/nopicture.jpg'\" />", movieName, picPath);
                        movieInfo.Append("<div class=\"movieInfoContent\">");
                        movieInfo.AppendFormat("<div class=\"movieName\"><h2>{0}</h2>{1}</div>", movieName,upStr);
                        movieInfo.AppendFormat("<span class=\"mic250\">类别：{0}</span><span class=\"mic250\">地区：{1}</span>", movieClassName, movieAreaName);
                        movieInfo.AppendFormat("<span class=\"mic500\">主演：{0}</span>", movieActor);
                        movieInfo.AppendFormat("<span class=\"mic250\">导演：{0}</span><span class=\"mic250\">年份：{1}</span>", movieDirector, movieAge);
                        movieInfo.AppendFormat("<span class=\"mic500\">播放：{0}次</span>", showHitCount);
                        // The "more" link calls switchM with the same arguments as the second tab
                        // header built later, so it opens the synopsis tab.
                        movieInfo.AppendFormat("<span class=\"micIntroduction\">{0}..<a onclick=\"switchM(2,2,'selected','moviet','moviec')\" href=\"#moviet2\">详细>> </a>", movieBriefLess);                        
                        movieInfo.Append("</span></div></div></div>");
                        movieInfo.AppendFormat("<div class=\"ad705\"><iframe width=\"705px\" height=\"60px\" src=\"wheelSowing/bofangye/bofangye_1.html\" frameborder=\"0\" scrolling=\"no\"></iframe></div>");
                        ViewState.Add("movieInfo",movieInfo.ToString());
                    }
                    else { Response.Redirect("Error.htm"); }
                }
                else { Response.Redirect("Error.htm"); }
            }
            else { Response.Redirect("Error.htm"); }
            //查询影片详情 end
            //用 IP 及端口 显示主机名称 start 
            string ip="", hostName="";
            try
            {
                ip = Request.Url.ToString();
            }
            catch 
            {
                ip = Request.Url.ToString();
            }
            if (ip != null && ip != "" && ip.Contains("http://"))
            {
                hostName = ip.Substring(7);
                hostName = hostName.Remove(hostName.IndexOf("/"));
            }
            else
            {
                Response.Redirect("Default.aspx");
            }
            //用 IP 及端口 显示主机名称 end

            string playInfo = "";//播放列表
            // Holds the opening tag for every list item. It is settled by the first episode name
            // and then reused for all rows.
            string order = "<li>";//检测添加的class是否出现数字或中文
            // The raw query value is URL-encoded for hrefs and then JavaScript-string encoded for
            // the quoted window.open argument.
            string linkMovieID = HttpUtility.UrlEncode(Request.QueryString["movieID"] ?? "");
            string scriptMovieID = HttpUtility.JavaScriptStringEncode(linkMovieID);

            // Class 13 lists parts in descending text order. Other classes use numeric order only
            // when every part passes the numeric filter. For parts 1, 2, 10 both counts are 3,
            // giving 1, 2, 10; adding a part named "Extra" makes the counts 3 and 4, so text order
            // is used.
            if (movieClassID == "13")
            {
                allChildUrl = selectChildDesc;
            }
            else
            {
                // getAValue's result is turned into a string and parsed, so int.Parse throws if
                // that text is not an integer.
                partOnCount = int.Parse(xj.getAValue(selectChildOnCount).ToString());
                partAllCount = int.Parse(xj.getAValue(selectChildAllCount).ToString());
                if (partOnCount == partAllCount)
                {
                    allChildUrl = selectChildNumAsc;
                }
                else
                {
                    allChildUrl = selectChildAsc;
                }
            }
            

            ds = xj.getMySqlDataSet(allChildUrl);
            partCount = ds.Tables[0].Rows.Count;
            if (ds != null)
            {
                if (partCount > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        savePath = ds.Tables[0].Rows[i]["SavePath"].ToString();//获得子影片存储路径
                        // From here on, movieID holds the child record's ID; the type 5 link uses
                        // it.
                        movieID = ds.Tables[0].Rows[i]["ChildMovieID"].ToString();//获得子影片ID
                        playUrl = "";

                        playName = ds.Tables[0].Rows[i]["PartNumber"].ToString().Trim();
                        if (savePath != "")
                        {
                            showSavePath = savePath.Substring(0, 1);
                            savePath = savePath.Substring(3);
                            if (ptype == 1 || ptype == 2)
                            {
                                savePath = savePath.Replace("\\", "/");
                                playUrl = "http://" + hostName + "/" + showSavePath + "/" + savePath;
                            }
                            else if (ptype == 3)
                            {
                                // The port is cut from hostName itself, so it stays removed for
                                // every later row. The result looks like \\host\E\movies\a.mp4.
                                if (hostName.Contains(":"))
                                { hostName = hostName.Remove(hostName.IndexOf(":")); }

                                playUrl = "\\\\" + hostName + "\\" + showSavePath + "\\" + savePath;
                            }
                        }

                        if (i == 0)
                        {
                            // The first name picks the hanzi style when it has non-ASCII
                            // characters (its UTF-8 byte count exceeds its length) or more than
                            // three characters. For example, "12" keeps the plain tag, while
                            // "1080" and any Chinese name switch to hanzi.
                            if (playName.Length != Encoding.UTF8.GetBytes(playName).Length || playName.Length > 3)
                            {
                                order = "<li class=\"hanzi\">";
                            }
                            else
                            {
                                order = "<li>";
                            }
                            
                        }
                        // Only in plain-tag lists do short ASCII names without a hyphen get the
                        // play label prefix. For example, "5" gains it, while "1-2" keeps its bare
                        // name.
                        if (order == "<li>" && playName.Length == Encoding.UTF8.GetBytes(playName).Length && !playName.Contains("-"))
                        {
                            playName = "播放 "+playName;
                        }

                        playInfo += order;
                        // num is the zero-based position of the row in the order chosen above.
                        // Type 2 opens a popup, 4 links to wapPlay.aspx, 5 to videoPlay.aspx by
                        // child ID, and every other value to cmpPlay.aspx.
                        if (ptype == 2)
                            playInfo += "<a href=\"#\" onclick=\"window.open ('../BLTLB2.aspx?movieID=" + scriptMovieID + "&num=" + i + "&movieClassID=" + movieClassID + "','newwindow','top=150,left=200,width=645,height=440,toolbar=no,menubar=no,scrollbars=no,resizable=yes,location=no,status=no')\">" + playName + "</a></li>";
                        else if (ptype == 3)
                        {
                            playUrl = jiajiemi.Encrypt(playUrl, jiajiemi.sKey, jiajiemi.sLV);                    
                            playInfo +="<a href='lanbedex://"+playUrl+"')\">" + playName + "</a></li>";
                        }
                        else if (ptype == 4)
                            playInfo += "<a target=\"_blank\" href=\"wapPlay.aspx?movieID=" + linkMovieID + "&num=" + i + "&movieClassID=" + movieClassID + "\">" + playName + "</a></li>";
                        else if (ptype == 5)
                            playInfo += "<a target=\"_blank\" href=\"videoPlay.aspx?cID=" + movieID + "\">" + playName + "</a></li>";
                        else
                            playInfo += "<a target=\"_blank\" href=\"cmpPlay.aspx?movieID=" + linkMovieID + "&num=" + i + "\">" + playName + "</a></li>";
                    }
                }
                else { playInfo += "没有提供集数</li>"; }
            }
            else { playInfo += "没有提供集数</li>"; }

            //剧集与简介 start
            StringBuilder playPlotDown = new StringBuilder();
            // The header ids moviet1/moviet2 and the list ids moviec1/moviec2 are the names passed
            // to switchM, which toggles between the episode and synopsis tabs.
            playPlotDown.Append("<div class=\"moviePlayTitle movieTitle\">");
            playPlotDown.Append("    <h2 onclick=\"switchM(1,2,'selected','moviet','moviec')\" id=\"moviet1\" class=\"selected\"><span>剧集列表</span></h2>");
            playPlotDown.Append("    <h2 onclick=\"switchM(2,2,'selected','moviet','moviec')\" id=\"moviet2\"><span>剧情介绍</span></h2>");
            playPlotDown.Append("</div>");
            playPlotDown.Append("<div class=\"moviePlayInfo\">");
            playPlotDown.Append("    <ul id=\"moviec1\" class=\"moviePlayList\">");
            playPlotDown.AppendFormat("{0}",playInfo);
            playPlotDown.Append("    </ul>");
            playPlotDown.Append("    <ul id=\"moviec2\" class=\"moviePlayList\" style=\"display:none;\">");
            // The synopsis tab shows the full brief, not the 75-character summary.
            playPlotDown.AppendFormat("        <li class=\"jieshao\">{0}</li>",movieBrief);
            playPlotDown.Append("   </ul>");
            playPlotDown.Append("</div>");

            ViewState.Add("play_plot_down", playPlotDown.ToString());
            //剧集与简介 end
            //热播排行 start
            string topSql = string.Format("select m.movieID,m.movieName,m.MoviePlacard,ma.movieAreaName,m.hitCount,m.moviePlayer from movie m,moviearea ma where m.movieAreaID=ma.movieAreaID and m.isDelete=0 and movieClassID={0} order by m.hitCount desc limit 10", movieClassID);
            string actor="",area="";
            int movieHit=0;
            ds = xj.getMySqlDataSet(topSql);
            partCount = ds.Tables[0].Rows.Count;
            sortHtml += string.Format("<div class=\"mrTitle\">{0}热播排行</div><ul class=\"mrList\">",movieClassName);
            for (int i = 0; i < partCount; i++)
            {
                movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                actor = ds.Tables[0].Rows[i]["MoviePlayer"].ToString();
                area = ds.Tables[0].Rows[i]["movieAreaName"].ToString();
                // Convert.ToInt32 throws if a hitCount value is not an integer.
                movieHit = Convert.ToInt32(ds.Tables[0].Rows[i]["hitCount"].ToString());
                picPath = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                if (picPath.Contains("\\"))
                    picPath = "pic/" + picPath.Substring(picPath.LastIndexOf("\\") + 1);
                // Rank 1 gets a card with poster, area, plays and actors. Ranks 2 and 3 use the
                // num1 style and the rest use num; the shown rank is i+1.
                if (i == 0)
                {
                    sortHtml += "<li class=\"mrListOne\"><div class=\"imgDiv\">";
                    sortHtml += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\" target=\"_blank\"><span class=\"top1\"></span>", movieID, movieName);
                    // The title attribute above was formatted before this step, so it keeps the
                    // marker. The alt text and link text use the stripped name, and a badge span
                    // is added instead.
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        sortHtml += "<span class=\"chaoqing3\"></span>";
                    }
                    sortHtml +=string.Format("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>",picPath,movieName);
                    sortHtml += string.Format("<p class=\"mrListOneName\"><a href=\"turn.aspx?movieID={0}\" title=\"{1}\" target=\"_blank\">{2}</a></p>", movieID, movieName, movieName);
                    sortHtml += string.Format("<p>地区：{0}</p><p>播放：{1}次</p><p>主演：{2}</p></li>", area, movieHit, actor);
                }
                else if (i < 3)
                {
                    sortHtml += string.Format("<li><span class=\"num1\">{0}</span><span class=\"mrListName\"><a href=\"turn.aspx?movieID={1}\" title=\"{2}\" target=\"_blank\">{3}</a></span>{4}</li>", i + 1, movieID, movieName, movieName, movieHit);
                }
                else
                {
                    sortHtml += string.Format("<li><span class=\"num\">{0}</span><span class=\"mrListName\"><a href=\"turn.aspx?movieID={1}\" title=\"{2}\" target=\"_blank\">{3}</a></span>{4}</li>", i + 1, movieID, movieName, movieName, movieHit);
                }
            }
            // The "more" link opens the class list with sortID=4.
            sortHtml += string.Format("</ul><div class=\"mrListMore\"><a href=\"mvlist.aspx?typeID={0}&sortID=4\">更多>></a></div>", movieClassID);
            ViewState.Add("sortHtml",sortHtml);
            //热播排行 end
            //猜你喜欢 start
            string guessSql = string.Format("select movieId,movieName,MoviePlacard from movie where movieClassID={0} and isDelete=0 order by MovieJoinTime desc limit 6", movieClassID);

            ds = xj.getMySqlDataSet(guessSql);
            partCount = ds.Tables[0].Rows.Count;
            int cou = 0;
            for (int i = 0; i < partCount; i++)
            {
                movieID = ds.Tables[0].Rows[i]["movieid"].ToString();
                // The current movie is skipped by comparing with the raw query value, and cou<=4
                // allows five entries at most. With six rows fetched, five remain even when the
                // current movie is among them.
                if (movieID != Request.QueryString["movieID"] && cou<=4)
                {
                    movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                    picPath = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    if (picPath.Contains("\\"))
                        picPath = "pic/" + picPath.Substring(picPath.LastIndexOf("\\") + 1);
                    guessHtml += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    guessHtml += string.Format("<a href=\"turn.aspx?movieID={0}\" target=\"_blank\"><img src=\"{1}\" alt=\"{2}\" onerror=\"src='images/nopicture.jpg'\" />",movieID,picPath,movieName);
                    // The alt text was already formatted with the marker. Only the caption below
                    // the image loses it, and the badge sits inside the link after the image.
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        guessHtml += "<span class=\"chaoqing2\"></span>";
                    }
                    guessHtml += string.Format("</a></div><span><a href=\"turn.aspx?movieID={0}\" target=\"_blank\">{1}</a></span></div>", movieID, movieName);
                    cou ++;
                }                
            }
            this.ViewState.Add("guessHtml", guessHtml);
            //猜你喜欢 end

            //类别链接 start
            int typeID = 0;
            
            StringBuilder typeBuider = new StringBuilder();

            // If movieClassID is not numeric, typeID stays 0 and falls into the first branch.
            int.TryParse(movieClassID,out typeID);
            // Values below 10 get movie tag links and exactly 11 gets TV tag links. Any other
            // value, including 10 and everything above 11, gets a mixed set.
            if (typeID < 10)
            {
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=9\">犯罪</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=10\">冒险</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=11\">惊悚</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=12\">悬疑</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=13\">奇幻</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=14\">传记</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=15\">历史</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=16\">古装</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=17\">武侠</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=18\">警匪</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=19\">枪战</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=20\">灾难</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=21\">偶像</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=22\">歌舞</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=23\">文艺</a>");
            }
            else if (typeID == 11)
            {
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=1\">言情</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=3\">战争</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=4\">谍战</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=5\">武侠</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=6\">古装</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=7\">现代</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=8\">年代</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=9\">都市</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=11\">偶像</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=15\">家庭</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=16\">宫廷</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=17\">励志</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=20\">喜剧</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=21\">商战</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=24\">穿越</a>");
            }
            else
            {
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=9\">犯罪</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=11\">惊悚</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=17\">武侠</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=19\">枪战</a>");
                typeBuider.Append("<a href=\"mvlist_tag_mv.aspx?typeID=20\">灾难</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=3\">战争</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=4\">谍战</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=6\">古装</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=8\">年代</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=9\">都市</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=11\">偶像</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=16\">宫廷</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=17\">励志</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=21\">商战</a>");
                typeBuider.Append("<a href=\"mvlist_tag_tv.aspx?typeID=24\">穿越</a>");
            }
            // Stored under classStr, the last of the five ViewState fragments built here.
            ViewState.Add("classStr",typeBuider.ToString());
            //类别链接 end
        }

    }

}
