/*
 * Builds the content of a movie play page on the first, non-postback request and stores it as HTML
 * strings in ViewState under "movieInfo", "play_plot_down", "sortHtml", "guessHtml" and
 * "classStr". The movie is looked up by the movieID query value. An empty ID or no match redirects
 * to Error.htm; a found movie gets its hit counters incremented. Whether the episode list is shown
 * or replaced by a message depends on site settings read from the first row of the information
 * table, plus session values for the user, the free flag and the user's level. The playType query
 * value picks the link format for each episode. The page also builds a top-ten list and a list of
 * recent titles for the same class, and a fixed set of tag links chosen by class ID, all through
 * one LanbeDexConnMySqlDB instance.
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
using System.Xml.Linq;
using System.Web.SessionState;
using System.Text;

public partial class MoviePlayPage : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Everything is built only when IsPostBack is false; a postback rebuilds nothing and relies on
    /// the ViewState strings stored during the first request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {     
            DataSet ds = null;
            // An absent movieID becomes empty, which leads to the Error.htm redirect further down;
            // an absent playType falls back to "1".
            string movieID = Request.QueryString["movieID"]??"";
            string playType = Request.QueryString["playType"]??"1";

            string movieClassID = "";                        
            string movieName = "";
            string moviePlayer = "";
            string movieAreaName = "";
            string movieDirector = "";
            string movieClassName="";

            string movieIntroduction = "";
            string movieIntroductionSmall="";
            string movieHitCount = "";
            string movieAge = "";
            string movieRecommendLevel = "";
            string movieInfoHtml = "";
            int hitCount = 0;
            int count = 0;

            string querryPage = "";
            string strUrl = "";
            string subStrUrl = "";

            StringBuilder sbPlay = new StringBuilder();//播放地址列表
            string strSql = "";                        //数据库comd
            string strSql2 = "";
            string strSql3 = "";            
            string strSql4 = "";
            string strSql5 = "";
            string strSql6 = "";

            string strSql7 = "";
            string strSql8 = "";
            string sqlInfo="";

            string playListStr = "";

            int userLevelNum = 0;
            string userLevelName = "";

            // memberPlay and limitIp hold the raw site settings, while the is* flags below are the
            // per-request decisions derived from them and from the session.
            bool memberPlay = false;
            bool limitIp = false;

            bool isLimitIp = false;
            bool isMemberPlay = false;

            bool isLimitIPFree = false;

            string userIsFree = "";

            StringBuilder movieInfoFrameSB = new StringBuilder();

            // playListStr briefly carries the raw playType so it can be normalised; it is later
            // reused to hold the opening li tag of the episode list.
            playListStr = playType;
            // Passing playType through an int makes a value such as "02" compare equal to "2" in
            // the string tests on playType further down.
            playType = Convert.ToInt32(playListStr).ToString();

            // Backslashes and single quotes are doubled so the ID can sit inside the single-quoted
            // literals of the MySQL statements below; for example O'Neil becomes O''Neil.
            string safeMovieID = movieID.Replace("\\", "\\\\").Replace("'", "''");

            // Joins the movie to its area, class and user-level rows and keeps only an undeleted
            // movie with this ID; only the first returned row is read.
            strSql = string.Format("select a.MovieId,a.MovieName,a.MovieClassID,a.MovieAreaID,a.MovieJoinTime,a.MovieDirector,a.MoviePlayer,a.MovieBrief,a.MoviePlacard,a.HitCount,a.MovieAge,a.userLevelID,b.MovieAreaName,c.MovieClassName,ul.userLevelName,a.MovieRecommendLevel from movie a,moviearea b,movieclass c,userlevels ul where a.userLevelID=ul.userLevelID and a.MovieAreaID=b.MovieAreaID and a.MovieClassID=c.MovieClassID and a.isDelete=0 and a.MovieId='{0}'", safeMovieID);
            // strSql2 and strSql3 are the same ascending text sort: spaces are stripped from
            // PartNumber and it is converted to gbk, so parts sort by that character set's
            // ordering.
            strSql2 = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", safeMovieID);           
            strSql3 = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", safeMovieID);
            // strSql4 is the same text sort but descending; it is used only for class "13".
            strSql4 = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) desc", safeMovieID);
            // The bare "and PartNumber" condition makes MySQL evaluate PartNumber as a number, so
            // only parts whose value converts to a nonzero number remain; PartNumber+0 then sorts
            // them numerically.
            strSql5 = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", safeMovieID);
            // strSql6 counts every part of the movie, and strSql7 counts only those passing the
            // numeric condition; equal counts later select the numeric sort.
            strSql6 = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", safeMovieID);
            strSql7 = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", safeMovieID);
            //更新媒体点击数
            strSql8 = string.Format("update movie set HitCount=HitCount+1,MonthHit=MonthHit+1 where isdelete=0 and  MovieID='{0}'", safeMovieID);
            // Only the first row of the information table is read, for versionID, MemberFunction
            // and limitIP, so that table is expected to have at least one row.
            sqlInfo = "select * from information";

            LanbeDexConnMySqlDB conn = new LanbeDexConnMySqlDB();           
            DataSet dsInfo = conn.getMySqlDataSet(sqlInfo);

            string version = dsInfo.Tables[0].Rows[0]["versionID"].ToString();

            connVGDB conn1 = new connVGDB();

            // Response.Redirect with a single argument ends the response, so none of the code
            // below runs for an empty ID or an unknown movie.
            if (movieID != "")
            {
                ds = conn.getMySqlDataSet(strSql);
                count = ds.Tables[0].Rows.Count;


                if (ds != null)
                {
                    if (count > 0)
                    {
                        // clearMonthHit runs before the increment on every view of a found movie.
                        conn.clearMonthHit();//2012-05-18,月历史记录清除
                        // The database counter changes here, but the number shown on the page is
                        // derived separately from the value read before this update.
                        conn.excuteSqlStr(strSql8);//增加媒体点击数
                        
                        // Keeps only the text after the last backslash of MoviePlacard, for
                        // example "D:\pics\a.jpg" gives "a.jpg" and then "../pic/a.jpg"; a value
                        // without a backslash is kept whole.
                        string picUrl = ds.Tables[0].Rows[0]["MoviePlacard"].ToString().Split('\\')[ds.Tables[0].Rows[0]["MoviePlacard"].ToString().Split('\\').Length - 1];                        

                        picUrl = "../pic/" + picUrl;
                        movieID = ds.Tables[0].Rows[0]["MovieId"].ToString();
                        movieName = ds.Tables[0].Rows[0]["MovieName"].ToString();

                        moviePlayer = ds.Tables[0].Rows[0]["MoviePlayer"].ToString();
                        movieAreaName = ds.Tables[0].Rows[0]["MovieAreaName"].ToString();
                        movieDirector = ds.Tables[0].Rows[0]["MovieDirector"].ToString();
                        movieClassID = ds.Tables[0].Rows[0]["MovieClassID"].ToString();
                        movieClassName = ds.Tables[0].Rows[0]["MovieClassName"].ToString();
                        

                        movieIntroduction = ds.Tables[0].Rows[0]["MovieBrief"].ToString();
                        // The short brief takes at most the first 75 characters, and ".." is
                        // appended even when the brief was not cut.
                        if (movieIntroduction.Length > 75)
                        {
                            movieIntroductionSmall = movieIntroduction.Substring(0, 75);
                        }
                        else
                        {
                            movieIntroductionSmall = movieIntroduction;
                        }
                        movieIntroductionSmall += "..";
                        
                        string movieJoinTime = ds.Tables[0].Rows[0]["MovieJoinTime"].ToString();
                        // hitCount is the value read before the update plus one, so the page
                        // counts this view; a value that fails to parse leaves 0, so the page
                        // shows 1.
                        int.TryParse(ds.Tables[0].Rows[0]["HitCount"].ToString(), out hitCount);
                        hitCount++;
                        movieAge = ds.Tables[0].Rows[0]["MovieAge"].ToString();
                        // Outside version "3", one star span is added per recommend level, then a
                        // label span; for example level 3 gives three stars. Level 0 or below adds
                        // nothing. Despite its name, movieHitCount holds this star markup.
                        if (version != "3")
                        {
                            movieRecommendLevel = ds.Tables[0].Rows[0]["MovieRecommendLevel"].ToString();
                            if (Convert.ToInt32(movieRecommendLevel) > 0)
                            {
                                for (int i = 0; i < Convert.ToInt32(movieRecommendLevel); i++)
                                {
                                    movieHitCount += "<span class=\"star\"></span>";
                                }
                                movieHitCount += "<span class=\"starName\">推荐：</span>";
                            }
                        }

                        // Poster with a fallback image on load error, name with stars, class,
                        // area, cast, director, year, play count and the short brief; the brief's
                        // link calls switchM to open the second tab built further down.
                        movieInfoFrameSB.Append("<div class=\"movieFrame\"><div class=\"movieInfo\">");
                        movieInfoFrameSB.AppendFormat("<img alt=\"{0}\" src=\"{1}\" onerror=\"src='images/nopicture.jpg'\" />", movieName, picUrl);
                        movieInfoFrameSB.Append("<div class=\"movieInfoContent\">");
                        movieInfoFrameSB.AppendFormat("<div class=\"movieName\"><h2>{0}</h2>{1}</div>", movieName, movieHitCount);
                        movieInfoFrameSB.AppendFormat("<span class=\"mic250\">类别：{0}</span><span class=\"mic250\">地区：{1}</span>", movieClassName, movieAreaName);
                        movieInfoFrameSB.AppendFormat("<span class=\"mic500\">主演：{0}</span>", moviePlayer);
                        movieInfoFrameSB.AppendFormat("<span class=\"mic250\">导演：{0}</span><span class=\"mic250\">年份：{1}</span>", movieDirector, movieAge);
                        movieInfoFrameSB.AppendFormat("<span class=\"mic500\">播放：{0}次</span>", hitCount);
                        movieInfoFrameSB.AppendFormat("<span class=\"micIntroduction\">{0}<a onclick=\"switchM(2,2,'selected','moviet','moviec')\" href=\"#moviet2\">详细>> </a>", movieIntroductionSmall);

                        movieInfoFrameSB.Append("</span></div></div></div>");


                        // A fixed 705x60 iframe is appended after the info block for every movie.
                        movieInfoFrameSB.AppendFormat("<div class=\"ad705\"><iframe width=\"705px\" height=\"60px\" src=\"wheelSowing/bofangye/bofangye_1.html\" frameborder=\"0\" scrolling=\"no\"></iframe></div>");
                        
                        
                        ViewState.Add("movieInfo", movieInfoFrameSB.ToString());                                            

                        // The movie's userLevelID is the minimum member level needed to play it; 0
                        // lets the access test below pass without any session check.
                        userLevelNum = Convert.ToInt32(ds.Tables[0].Rows[0]["userLevelID"].ToString());
                        userLevelName = ds.Tables[0].Rows[0]["userLevelName"].ToString();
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
            }
            else
            {
                Response.Redirect("Error.htm");
            }

            try
            {
                strUrl = Request.Url.ToString();
            }
            catch
            {
                strUrl = Request.Url.ToString();
            }       
            // Only an http or https request URL continues; Authority gives the host, plus ":port"
            // for a non-default port, and the episode URLs below are built from it.
            if (strUrl != null && strUrl != "" && (strUrl.StartsWith("http://") || strUrl.StartsWith("https://")))
            {
                subStrUrl = Request.Url.Authority;
            }
            else
            {
                Response.Redirect("Default.aspx");
            }

            // The episode HTML starts empty, and the tag defaults to a plain li until the first
            // episode name decides otherwise.
            movieInfoHtml = "";
            playListStr = "<li>";

            // The settings columns are converted to bool, so MemberFunction turns member-only
            // playback on and limitIP turns the address checks on.
            memberPlay = Convert.ToBoolean(dsInfo.Tables[0].Rows[0]["MemberFunction"]);
            limitIp = Convert.ToBoolean(dsInfo.Tables[0].Rows[0]["limitIP"]);
            isLimitIp = false;
            isMemberPlay = false;
            isLimitIPFree = false;
        
            if (memberPlay == false)
            {
                isMemberPlay = false;
            }
            else
            {
                isMemberPlay = true;
            }

            //是否有IP限制
            if (limitIp && users.isLimitIP(Request.UserHostAddress.ToString()))
            {
                isLimitIp = true;
            }
            else
            {
                isLimitIp = false;
            }

            userIsFree = "";

            // The free flag comes from the session only when a userID is present and the flag is
            // non-empty; otherwise it stays empty.
            if (Session["userID"] !=null && Session["userIsFree"] != null && Session["userIsFree"].ToString() != "")
            {
                userIsFree = Session["userIsFree"].ToString();
            }


            // && binds tighter than ||, so this reads (limitIp && users.isFree(address)) ||
            // userIsFree == "1"; a session free flag of "1" counts even when the IP setting is
            // off.
            if (limitIp && users.isFree(Request.UserHostAddress.ToString()) || userIsFree == "1")
            {
                isLimitIPFree = true;
            }

            // Allowed when the free flag is set, or when the address is not limited and one of
            // these holds: member mode is off, the movie's level is 0, or a logged-in, non-expired
            // user's session level is at least the movie's level. Example: member mode on, movie
            // level 2, session level 3 passes; session level 1 falls through to the level message
            // below.
            if (isLimitIPFree || (isMemberPlay == false || userLevelNum == 0 || isMemberPlay == true && Session["userID"] != null && users.isExpiration(Session["UserID"].ToString()) == false && userLevelNum <= Convert.ToInt32(Session["userLevelID"])) && isLimitIp == false)
            {
                // Class "13" lists parts in descending text order; other classes use the numeric
                // sort when every part passes the numeric test, otherwise the ascending text sort.
                if (movieClassID == "13")
                {
                    strSql2 = strSql4;
                }
                else
                {
                    // Both counts are compared as strings; for parts "1", "2" and "10" both are 3,
                    // so the numeric order 1, 2, 10 replaces the text order 1, 10, 2.
                    if (conn.getAValue(strSql7).ToString() == conn.getAValue(strSql6).ToString())
                    {
                        strSql2 = strSql5;
                    }
                    else
                    {
                        strSql2 = strSql3;
                    }
                }

                ds = conn.getMySqlDataSet(strSql2);
                count = ds.Tables[0].Rows.Count;
                
                if (ds != null)
                {
                    if (count > 0)
                    {                                    
                        // Each row is one part. SavePath is expected to look like
                        // "E:\movies\a.mp4": the first character becomes the drive name "E" and
                        // everything from the fourth character becomes "movies\a.mp4".
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            querryPage = ds.Tables[0].Rows[i]["SavePath"].ToString();
                            string childMovieID = ds.Tables[0].Rows[i]["ChildMovieID"].ToString();
                            strUrl = "";
                            string strName = ds.Tables[0].Rows[i]["PartNumber"].ToString().Trim();
                            if (querryPage != "")
                            {
                                string driveName = querryPage.Substring(0, 1);
                                string subUrlLast = querryPage.Substring(3);
                                if (playType == "1" || playType == "2")
                                {
                                    subUrlLast = subUrlLast.Replace("\\", @"/");
                                    strUrl = "http://" + subStrUrl + "/" + driveName + "/" + subUrlLast;
                                }
                                else if (playType == "3")
                                {
                                    // Type 3 builds a backslash path to the host. Any ":port" is
                                    // cut from subStrUrl, and because subStrUrl itself is changed,
                                    // later rows find no colon to remove.
                                    if (subStrUrl.Contains(":"))
                                    {
                                        subStrUrl = subStrUrl.Remove(subStrUrl.IndexOf(":"));
                                    }
                                    strUrl = "\\\\" + subStrUrl + "\\" + driveName + "\\" + subUrlLast;
                                }
                            }                                                                                                            

                            // Only the first part's name sets the tag for the whole list: a name
                            // with non-ASCII characters (its UTF-8 byte count differs from its
                            // length) or longer than three characters gives the "hanzi" class. For
                            // example "12" gives a plain li, while "1-10" gives the class.
                            if (i == 0)
                            {
                                int nameLength = strName.Length;
                                int byteLength = System.Text.Encoding.UTF8.GetBytes(strName).Length;
                                if (nameLength != byteLength || nameLength > 3)
                                {
                                    playListStr = "<li class=\"hanzi\">";
                                }
                                else
                                {
                                    playListStr = "<li>";
                                }
                            }

                            // With the plain tag, ASCII names without a hyphen get a fixed text
                            // prefix and a space, so "5" is shown with that prefix before "5".
                            if (playListStr == "<li>") {
                                if (strName.Length == System.Text.Encoding.UTF8.GetBytes(strName).Length && !strName.Contains("-")) {
                                    strName = "播放 " + strName;
                                }
                            
                            }

                            movieInfoHtml += playListStr;
                            // Type 2 passes the zero-based row index as num, while types 1 and 4
                            // pass index plus one, so the same part has different num values
                            // across these pages.
                            if (playType == "2")//2
                            {
                                movieInfoHtml = movieInfoHtml + "<a href=\"#\" onclick=\"window.open ('../BLTLB2.aspx?movieID=" + movieID + "&num=" + i + "&movieClassID=" + movieClassID + "','newwindow','top=150,left=200,width=645,height=440,toolbar=no,menubar=no,scrollbars=no,resizable=yes,location=no,status=no')\">" + strName + "</a></li>";
                            }
                            else if (playType == "3")//3
                            {            
                                strUrl = jiajiemi.Encrypt(strUrl, jiajiemi.sKey, jiajiemi.sLV);
                                movieInfoHtml = movieInfoHtml + "<a href='lanbedex://" + strUrl + "')\">" + strName + "</a></li>";
                                
                            }
                            else if (playType == "4")//4
                            {
                                movieInfoHtml = movieInfoHtml + "<a target=\"_blank\" href=\"../wapPlay.aspx?movieID=" + movieID + "&num=" + (i+1) + "&movieClassID=" + movieClassID + "\">" + strName + "</a></li>";
                                
                                
                            }
                            else if (playType == "5")//5
                            {
                                // Types 5 and 6 address the part by its ChildMovieID instead of a
                                // position number.
                                movieInfoHtml = movieInfoHtml + "<a target=\"_blank\" href=\"../videoPlay.aspx?cID=" + childMovieID + "\">" + strName + "</a></li>";
                                
                            }
                            else if (playType == "6")//6
                            {
                                string childID=ds.Tables[0].Rows[i]["ChildMovieID"].ToString();
                                movieInfoHtml = movieInfoHtml + "<a href='../playYG.aspx?movieID=" + movieID + "&childMovieID=" + childID + "' target='_blank')\">" + strName + "</a></li>";
                                
                            }
                            else//1
                            {                                         
                                // Any playType other than 2 to 6, including 1, falls to this
                                // branch and opens cmpPlay2.aspx in a popup window.
                                movieInfoHtml = movieInfoHtml + "<a href=\"#\" onclick=\"window.open ('../cmpPlay2.aspx?movieID=" + movieID + "&num=" + (i + 1) + "&movieClassID=" + movieClassID + "','newwindow','top=150,left=200,width=645,height=440,toolbar=no,menubar=no,scrollbars=no,resizable=yes,location=no,status=no')\">" + strName + "</a></li>";                                           
                            }
                        }
                    }
                    else
                    {                                    
                        // Reached when the chosen part query returns no rows.
                        movieInfoHtml += "没有提供集数</li>";
                    }
                }
                else
                {                                
                    movieInfoHtml += "没有提供集数</li>";
                }
            }
            else if (isLimitIp)
            {
                movieInfoHtml += "<li>限制观看</li>";
            }
            else if (isMemberPlay == true && Session["userID"] == null)
            {
                
                movieInfoHtml += "<li>此影片需要登陆后观看，如果您没有账号，请先<a href=\"../up.aspx\">注册</a>,如果有请<a href=\"../login.aspx\">登录</a></li>";
            }
            else if (isMemberPlay == true && users.isExpiration(Session["UserID"].ToString()))
            {
                movieInfoHtml += "<li>您账号已过期或者被管理员锁定，请联系管理员</li>";
            }
            else if (isMemberPlay == true && userLevelNum > Convert.ToInt32(Session["userLevelID"]))
            {
                movieInfoHtml += "<li>会员级别在" + userLevelName + "及以上的级别才能看此电影</li>";                                              
            }                                                

            // Two tabs: the first header and list hold the episodes and are shown; the second hold
            // the full brief and start hidden. Each header calls switchM with its own tab index.
            sbPlay.Append("<div class=\"moviePlayTitle movieTitle\">");            
            sbPlay.Append("    <h2 onclick=\"switchM(1,2,'selected','moviet','moviec')\" id=\"moviet1\" class=\"selected\"><span>剧集列表</span></h2>");
            sbPlay.Append("    <h2 onclick=\"switchM(2,2,'selected','moviet','moviec')\" id=\"moviet2\"><span>剧情介绍</span></h2>");
            sbPlay.Append("</div>");
            sbPlay.Append("<div class=\"moviePlayInfo\">");
            sbPlay.Append("    <ul id=\"moviec1\" class=\"moviePlayList\">");
            sbPlay.AppendFormat("{0}", movieInfoHtml);//剧集代码
            sbPlay.Append("    </ul>");
            sbPlay.Append("    <ul id=\"moviec2\" class=\"moviePlayList\" style=\"display:none;\">");
            sbPlay.AppendFormat("        <li class=\"jieshao\">{0}</li>", movieIntroduction);
            sbPlay.Append("   </ul>");
            sbPlay.Append("</div>");

            // The episode and brief block is stored as "play_plot_down".
            ViewState.Add("play_plot_down", sbPlay.ToString());

            // movieID is overwritten in the loops below, so the current ID is kept here to leave
            // this movie out of the recent list.
            string currentMovieID = movieID;
            // Up to ten undeleted movies of the same class, highest hitCount first; movieClassID
            // is the value read from this movie's row.
            strSql = string.Format("select m.movieID,m.movieName,m.MoviePlacard,ma.movieAreaName,m.hitCount,m.moviePlayer from movie m,moviearea ma where m.movieAreaID=ma.movieAreaID and m.isDelete=0 and m.movieClassID={0} order by m.hitCount desc limit 10", movieClassID);
            ds = conn.getMySqlDataSet(strSql);
            count = ds.Tables[0].Rows.Count;
            string movieTitleIndexHtml = "";
            string movieIndexHtml = "";

            //热门排行
            movieTitleIndexHtml += "<div class=\"mrTitle\">"+movieClassName+"热播排行</div><ul class=\"mrList\">";                  
            // Rank 1 gets a large entry with image, area, play count and cast. Ranks 2 and 3 use
            // the num1 style and later ranks use num; the shown rank is the index plus one.
            for (int i = 0; i < count; i++)
            {
                movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                moviePlayer = ds.Tables[0].Rows[i]["MoviePlayer"].ToString();
                movieAreaName = ds.Tables[0].Rows[i]["movieAreaName"].ToString();
                hitCount = Convert.ToInt32(ds.Tables[0].Rows[i]["hitCount"].ToString());
                querryPage = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                // Unlike the poster path built for the current movie, only a path containing a
                // backslash is cut to its file name under "../pic/"; any other value is used as it
                // stands.
                if (querryPage.Contains("\\"))
                {
                    querryPage = "../pic/" + querryPage.Substring((querryPage.LastIndexOf("\\"))+1);
                }

                
                if (i == 0)
                {
                    movieTitleIndexHtml += "<li class=\"mrListOne\"><div class=\"imgDiv\">";
                    movieTitleIndexHtml += "<a target=\"_blank\" href=\"../turn.aspx?movieID=" + movieID + "\" title=\"" + movieName + "\"><span class=\"top1\"></span>";                    
                    
                    // A name containing the marker loses it and gains a badge span. The link title
                    // written just above keeps the marker, while the image alt and the name text
                    // below do not.
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        movieTitleIndexHtml += "<span class=\"chaoqing3\"></span>";
                    }

                    movieTitleIndexHtml += "<img src=\"" + querryPage + "\" alt=\"" + movieName + "\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>";
                    movieTitleIndexHtml += "<p class=\"mrListOneName\"><a target=\"_blank\" href=\"../turn.aspx?movieID=" + movieID + "\" title=\"" + movieName + "\">" + movieName + "</a></p>";
                    movieTitleIndexHtml += "<p>地区：" + movieAreaName + "</p><p>播放：" + hitCount + "次</p><p>主演：" + moviePlayer + "</p></li>";

                }
                else if (i < 3)
                {
                    movieTitleIndexHtml += "<li><span class=\"num1\">" + (i + 1) + "</span><span class=\"mrListName\"><a target=\"_blank\" href=\"../turn.aspx?movieID=" + movieID + "\" title=\"" + movieName + "\">" + movieName + "</a></span>" + hitCount + "</li>";
                }
                else
                {
                    movieTitleIndexHtml += "<li><span class=\"num\">" + (i + 1) + "</span><span class=\"mrListName\"><a target=\"_blank\" href=\"../turn.aspx?movieID=" + movieID + "\" title=\"" + movieName + "\">" + movieName + "</a></span>" + hitCount + "</li>";
                }
            }
            // The "more" link repeats the class and adds sortID=4.
            movieTitleIndexHtml += "</ul><div class=\"mrListMore\"><a href=\"mvlist.aspx?typeID="+movieClassID+"&sortID=4\">更多>></a></div>";
            ViewState.Add("sortHtml", movieTitleIndexHtml);

            
            //猜你喜欢

            strSql = string.Format("select movieId,movieName,MoviePlacard from movie where movieClassID={0} and isDelete=0 order by MovieJoinTime desc limit 6", movieClassID);
            ds = conn.getMySqlDataSet(strSql);
            count = ds.Tables[0].Rows.Count;
            int indexCount = 0;
            for (int i = 0; i < count; i++)
            {
                movieID = ds.Tables[0].Rows[i]["movieid"].ToString();
                // indexCount <= 4 allows indexes 0 to 4, so at most five entries are shown; if the
                // current movie is not among the six, the sixth is dropped.
                if (movieID != currentMovieID && indexCount<=4)
                {
                    movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                    querryPage = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();

                    if (querryPage.Contains("\\"))
                    {
                        querryPage = "../pic/" + querryPage.Substring((querryPage.LastIndexOf("\\"))+1);
                    }
                    movieIndexHtml += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    movieIndexHtml += "<a target=\"_blank\" href=\"../turn.aspx?movieID=" + movieID + "\"><img src=\"" + querryPage + "\" alt=\"" + movieName + "\" onerror=\"src='images/nopicture.jpg'\" />";
                    // Here the image alt written just above keeps the marker, and only the link
                    // text below shows the name without it.
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        movieIndexHtml += "<span class=\"chaoqing2\"></span>";
                    }
                    movieIndexHtml += "</a></div><span><a target=\"_blank\" href=\"../turn.aspx?movieID=" + movieID + "\">" + movieName + "</a></span></div>";
                    indexCount++;
                }
            }
            ViewState.Add("guessHtml", movieIndexHtml);
           
            // A class ID that does not parse leaves catchInt at 0 and takes the first branch.
            // Class 11 gets the tv tag links, and 10 or 12 and above get the mixed set.
            int catchInt = 0;
            StringBuilder movieClassNavigationSB = new StringBuilder();
            int.TryParse(movieClassID, out catchInt);

            if (catchInt < 10)
            {
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_mv.aspx?typeID=9\">犯罪</a><a href=\"mvlist_tag_mv.aspx?typeID=10\">冒险</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_mv.aspx?typeID=11\">惊悚</a><a href=\"mvlist_tag_mv.aspx?typeID=12\">悬疑</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_mv.aspx?typeID=13\">奇幻</a><a href=\"mvlist_tag_mv.aspx?typeID=14\">传记</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_mv.aspx?typeID=15\">历史</a><a href=\"mvlist_tag_mv.aspx?typeID=16\">古装</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_mv.aspx?typeID=17\">武侠</a><a href=\"mvlist_tag_mv.aspx?typeID=18\">警匪</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_mv.aspx?typeID=19\">枪战</a><a href=\"mvlist_tag_mv.aspx?typeID=20\">灾难</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_mv.aspx?typeID=21\">偶像</a><a href=\"mvlist_tag_mv.aspx?typeID=22\">歌舞</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_mv.aspx?typeID=23\">文艺</a>");
            }
            else if (catchInt == 11)//通用电视剧
            {
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=1\">言情</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=3\">战争</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=4\">谍战</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=5\">武侠</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=6\">古装</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=7\">现代</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=8\">年代</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=9\">都市</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=11\">偶像</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=15\">家庭</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=16\">宫廷</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=17\">励志</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=20\">喜剧</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=21\">商战</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=24\">穿越</a>");
            }
            else
            {
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_mv.aspx?typeID=9\">犯罪</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_mv.aspx?typeID=11\">惊悚</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_mv.aspx?typeID=17\">武侠</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_mv.aspx?typeID=19\">枪战</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_mv.aspx?typeID=20\">灾难</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=3\">战争</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=4\">谍战</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=6\">古装</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=8\">年代</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=9\">都市</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=11\">偶像</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=16\">宫廷</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=17\">励志</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=21\">商战</a>");
                movieClassNavigationSB.Append("<a href=\"mvlist_tag_tv.aspx?typeID=24\">穿越</a>");
            };
            // The tag links are stored as "classStr" for the page to render.
            ViewState.Add("classStr", movieClassNavigationSB.ToString());
        }
    }
}
