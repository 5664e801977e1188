/*
 * Builds the HTML fragments of a movie play page on first load and hands them to the markup
 * through the ViewState keys movieInfo, play_plot_down, sortHtml, guessHtml, classStr and playGG1.
 * The movieID query value selects one undeleted movie joined with its area, class and user level.
 * A missing ID or no row redirects to Error.htm; otherwise the movie's hit counters are increased.
 * Settings from the information table, the client IP and session values then decide between an
 * episode list built from childmovie rows, with link shape chosen by playType, and a message
 * saying why playback is refused. Last come a top-10 ranking and up to five recent titles from the
 * same class, genre links chosen by class ID, and an ad fragment gated by versionID.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
public partial class MoviePlayPage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        #region 第一次加载
        // All fragments are built only on the first request; on postback the page relies on the
        // values already stored in ViewState.
        if (!IsPostBack)
        {
            //定义变量
            DataSet ds = null;
            /*电影ID*/
            string movieID = Request.QueryString["movieID"] != null ? Request.QueryString["movieID"] : "";
            // sqlMovieID feeds the quoted SQL literals. urlMovieID feeds links, some of which sit
            // inside single-quoted JavaScript strings; UrlEncode leaves apostrophes as they are,
            // so they are turned into %27 to keep the value from closing those strings.
            string sqlMovieID = movieID.Replace("\\", "\\\\").Replace("'", "''");
            string urlMovieID = HttpUtility.UrlEncode(movieID).Replace("'", "%27");
            /*播放类型 1,默认播放器
             2,播放器点击时弹出播放窗口，地址从服务器发出
             3，播放器点击是直接播放，地址从用户端发送
             4,wap播放器
             5,视频播放器
             6,用户登录播放器
             */
            string playType = !string.IsNullOrEmpty(Request.QueryString["playType"]) ? Request.QueryString["playType"] : "1";
            string iconPath = "";//小图片路径
            string movieName = "";//电影名称
            string movieClassId = "";
            string moviePlayer = "";//演员名称
            string movieArea = "";//影片地区
            string movieClassName = "";//影片类别名称
            string movieDirector = "";//影片导演
            string albumStr = "";
            string movieBrief = "";//影片简介
            string albumIDs = "";
            int count = 0;
            string movieInfoStr = "";//影片信息，标题栏
            string MovieYear = "";
            string movieRecommendLevel = "";
            string userLevelName = "";
            string recommendStr = "";//影片推荐级别
            string sortHtml = "";
            string guessHtml = "";
            string listMovieID = "";
            int hitCount = 0;//点击次数
            int movieUserLevelID = 0;//影片观看级别
            // playType must be numeric here, or Convert.ToInt32 throws. Only types 1, 2 and 3
            // build a file path for each part. Values outside 2 to 6 use the default popup link in
            // the episode loop.
            int pType = Convert.ToInt32(playType);
            int k = 0;
            string netType = "";

            /*当前影片信息sql语句*/
            string movieSql = string.Format("select a.MovieId,a.MovieName,a.MovieClassID,a.MovieAreaID,a.MovieJoinTime,a.MovieDirector,a.MoviePlayer,a.MovieBrief,a.MoviePlacard,a.HitCount,a.MovieAge,a.userLevelID,b.MovieAreaName,c.MovieClassName,ul.userLevelName,a.MovieRecommendLevel,a.albumIDs from movie a,moviearea b,movieclass c,userlevels ul where a.userLevelID=ul.userLevelID and a.MovieAreaID=b.MovieAreaID and a.MovieClassID=c.MovieClassID and a.isDelete=0 and a.MovieId='{0}'", sqlMovieID);
            /*设置播放地址sql*/
            string palySqlStr = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", sqlMovieID);
            // These queries list parts in text order after removing spaces and converting to gbk;
            // the descending form is used for class 13. With parts "1", "2" and "10", text order
            // gives 1, 10, 2.
            string SortParSqlStr = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", sqlMovieID);
            string SortParDescSqlStr = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) desc", sqlMovieID);
            // In MySQL, "and PartNumber" keeps only rows whose PartNumber evaluates to a non-zero
            // number, and PartNumber+0 sorts them numerically. For "1", "2" and "10" this gives 1,
            // 2, 10. Rows such as "上集" are dropped.
            string SortInterPar = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", sqlMovieID);
            string maxPartSql = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", sqlMovieID);
            // Counts only the numeric-looking parts, while maxPartSql counts all parts. The two
            // counts are compared later to choose between SortInterPar and SortParSqlStr.
            string maxPartSql2 = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", sqlMovieID);
            /*更新点击次数sql*/
            string updateHitCount = string.Format("update movie set HitCount=HitCount+1,MonthHit=MonthHit+1 where isdelete=0 and  MovieID='{0}'", sqlMovieID);
            /*取得当前系统版本*/
            string infoStr = "select * from information";

            // A single connection helper instance serves every query and update on this page.
            LanbeDexConnMySqlDB ConnDataFac = new LanbeDexConnMySqlDB();
            DataSet infoDs = ConnDataFac.getMySqlDataSet(infoStr);
            // versionID controls two things below: "3" suppresses the recommendation stars and "4"
            // suppresses the ad fragment.
            string versionID = infoDs.Tables[0].Rows[0]["versionID"].ToString();
            /*影片信息*/
            if (movieID != "")
            {

                // The query is an inner join with moviearea, movieclass and userlevels. A movie
                // lacking a matching row in any of them yields no rows and therefore the Error.htm
                // redirect.
                ds = ConnDataFac.getMySqlDataSet(movieSql);
                count = ds.Tables[0].Rows.Count;
                if (ds != null)
                {
                    if (count > 0)
                    {
                        /*添加更新点击次数*/
                        ConnDataFac.clearMonthHit();
                        // clearMonthHit is called first; this update then adds 1 to both HitCount
                        // and MonthHit of the undeleted movie.
                        ConnDataFac.excuteSqlStr(updateHitCount);
                        iconPath = ds.Tables[0].Rows[0]["MoviePlacard"].ToString();
                        #region 处理图片
                        // A placard path containing backslashes is reduced to its file name under
                        // ../pic/, so D:\img\a.jpg becomes ../pic/a.jpg. Paths without a backslash
                        // are used as stored.
                        if (iconPath.Contains("\\"))
                        {
                            iconPath = "../pic/" + iconPath.Substring((iconPath.LastIndexOf("\\") + 1));
                        }
                        #endregion
                        movieName = ds.Tables[0].Rows[0]["MovieName"].ToString();
                        moviePlayer = ds.Tables[0].Rows[0]["MoviePlayer"].ToString();
                        movieArea = ds.Tables[0].Rows[0]["MovieAreaName"].ToString();
                        movieDirector = ds.Tables[0].Rows[0]["MovieDirector"].ToString();
                        movieClassId = ds.Tables[0].Rows[0]["MovieClassID"].ToString();
                        movieClassName = ds.Tables[0].Rows[0]["MovieClassName"].ToString();
                        movieBrief = ds.Tables[0].Rows[0]["MovieBrief"].ToString();
                        albumIDs = ds.Tables[0].Rows[0]["albumIDs"].ToString();
                        #region 处理简介+更多
                        // Album membership takes precedence over the brief. A brief longer than 75
                        // characters is cut to its first 75 and followed by a link that switches
                        // to the second tab, where the full brief is written later.
                        if (albumIDs.Length > 0)
                        {
                            albumStr = "本片属于：" + ConnDataFac.getAlbumInfo(albumIDs);
                        }
                        else if (movieBrief.Length > 75)
                        {
                            albumStr = movieBrief.Substring(0, 75) + "..<a onclick=\"switchM(2,2,'selected','moviet','moviec')\" href=\"#moviet2\">介绍>> </a>";
                        }
                        else
                        {
                            albumStr = movieBrief;
                        }
                        #endregion
                        // The count is incremented locally so the displayed number matches the
                        // update already run. A non-numeric HitCount leaves 0, which is shown as
                        // 1.
                        int.TryParse(ds.Tables[0].Rows[0]["HitCount"].ToString(), out hitCount);
                        hitCount++;
                        MovieYear = ds.Tables[0].Rows[0]["MovieAge"].ToString();
                        #region 是否处理推荐影片
                        if (versionID != "3")
                        {
                            movieRecommendLevel = ds.Tables[0].Rows[0]["MovieRecommendLevel"].ToString();
                            // MovieRecommendLevel must parse as an integer. A level of 3 produces
                            // three star spans followed by the label span; 0 or less produces
                            // nothing.
                            if (Convert.ToInt32(movieRecommendLevel) > 0)
                            {

                                for (k = 0; k < Convert.ToInt32(movieRecommendLevel); k++)
                                {
                                    recommendStr += "<span class=\"star\"></span>";
                                }
                                recommendStr += "<span class=\"starName\">推荐：</span>";
                            }
                        }
                        #endregion
                        #region 设置 Viewstate影片信息
                        movieInfoStr += "<div class=\"movieFrame\"><div class=\"movieInfo\">";
                        movieInfoStr += string.Format("<img alt=\"{0}\" src=\"{1}\" onerror=\"src='images/nopicture.jpg'\" />", movieName, iconPath);
                        movieInfoStr += "<div class=\"movieInfoContent\">";
                        movieInfoStr += string.Format("<div class=\"movieName\"><h2>{0}</h2>{1}</div>", movieName, recommendStr);
                        movieInfoStr += string.Format("<span class=\"mic250\">类别：{0}</span><span class=\"mic250\">地区：{1}</span>", movieClassName, movieArea);
                        movieInfoStr += string.Format("<span class=\"mic500\">主演：{0}</span>", moviePlayer);
                        movieInfoStr += string.Format("<span class=\"mic250\">导演：{0}</span><span class=\"mic250\">年份：{1}</span>", movieDirector, MovieYear);
                        movieInfoStr += string.Format("<span class=\"mic500\">播放：{0}次</span>", hitCount);
                        movieInfoStr += string.Format("<span class=\"micIntroduction\">{0}", albumStr);
                        movieInfoStr += "</span></div></div></div>";
                        movieInfoStr += "<div class=\"ad705\"><iframe width=\"705px\" height=\"60px\" src=\"wheelSowing/bofangye/bofangye_1.html\" frameborder=\"0\" scrolling=\"no\"></iframe></div>";
                        this.ViewState.Add("movieInfo", movieInfoStr);
                        #endregion

                        /*影片观看级别*/
                        movieUserLevelID = Convert.ToInt32(ds.Tables[0].Rows[0]["userLevelID"].ToString());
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
            /*截取本次访问连接*/

            #region 判断访问来源，取得ip地址
            try
            {
                // netType first holds the full request URL and, after trimming, only the host with
                // any port.
                netType = Request.Url.ToString();
            }
            catch
            {

                netType = Request.Url.ToString();

            }


            if (netType != null && netType != "" && netType.Contains("http://"))
            {
                netType = netType.Substring(7);

                netType = netType.Remove(netType.IndexOf("/"));
            }
            else
            {
                Response.Redirect("Default.aspx");
            }
            #endregion

            string playStr = "";
            string liStr = "<li>";
            // MemberFunction turns on the login, expiry and level checks; limitIP turns on the
            // per-address rules from the users class.
            bool movieFuncOpen = Convert.ToBoolean(infoDs.Tables[0].Rows[0]["MemberFunction"]);
            bool limitIPOpen = Convert.ToBoolean((infoDs.Tables[0].Rows[0]["limitIP"]));
            bool movieFunc;
            bool limitIP;
            bool freeIPAddr = false;
            if (movieFuncOpen == false)
            {
                movieFunc = false;
            }
            else
            {
                movieFunc = true;
            }
            // limitIP ends up true only when IP limiting is on and users.isLimitIP reports the
            // client address as limited.
            if (limitIPOpen == false || (limitIPOpen == true && users.isLimitIP(Request.UserHostAddress.ToString()) == false))
            {
                limitIP = false;
            }
            else
            {
                limitIP = true;
            }
            string userIsFree = "";
            // The free flag is read only when a userID is also in session and the flag is
            // non-empty.
            if (Session["userID"] != null && Session["userIsFree"] != null && Session["userIsFree"].ToString() != "")
            {
                userIsFree = Session["userIsFree"].ToString();
            }
            // Free access comes either from an address that users.isFree accepts while IP limiting
            // is on, or from a session userIsFree value of "1".
            if ((limitIPOpen == true && users.isFree(Request.UserHostAddress.ToString()) == true) || userIsFree == "1")
            {
                freeIPAddr = true;
            }

            // Because && binds tighter than ||, freeIPAddr alone grants playback whatever limitIP
            // is. Otherwise the client must not be IP-limited and one of these must hold:
            // membership off, movie level 0, or a logged-in, unexpired user whose session
            // userLevelID is at least the movie's.
            if (freeIPAddr == true
                || (movieFunc == false || movieUserLevelID == 0 ||
            (movieFunc == true && Session["userID"] != null && users.isExpiration(Session["UserID"].ToString()) == false && movieUserLevelID <= Convert.ToInt32(Session["userLevelID"])))
            && limitIP == false)
            {
                #region 排序sql语句

                // Class ID 13 goes straight to descending text order and skips the count
                // comparison.
                if (movieClassId == "13")
                {
                    palySqlStr = SortParDescSqlStr;

                }
                else
                {
                    // Equal counts mean every part looks numeric, so numeric ordering is used. For
                    // "1", "2" and "10" both counts are 3. Adding a "花絮" part makes them 3 and 4,
                    // which falls back to text order.
                    string maxparNumStr = ConnDataFac.getAValue(maxPartSql2).ToString();
                    string parNumStr = ConnDataFac.getAValue(maxPartSql).ToString();
                    if (maxparNumStr == parNumStr)
                    {
                        palySqlStr = SortInterPar;
                    }
                    else
                    {
                        palySqlStr = SortParSqlStr;
                    }
                }
                #endregion

                ds = ConnDataFac.getMySqlDataSet(palySqlStr);
                count = ds.Tables[0].Rows.Count;
                if (ds != null)
                {
                    if (count > 0)
                    {
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            // The loop runs once per childmovie row and appends one list item to
                            // playStr.
                            string partFolder = ds.Tables[0].Rows[i]["SavePath"].ToString();
                            string movieChildID = ds.Tables[0].Rows[i]["ChildMovieID"].ToString();
                            string partPath = "";
                            string partNumber = ds.Tables[0].Rows[i]["PartNumber"].ToString().Trim();
                            if (partFolder != "")
                            {
                                // SavePath is expected in the form "D:\dir\file": the first
                                // character is taken as the drive and Substring(3) drops "D:\".
                                // Any non-empty SavePath must therefore have at least three
                                // characters.
                                string partPan = partFolder.Substring(0, 1);
                                string partFolderRest = partFolder.Substring(3);
                                if (pType == 1 || pType == 2)
                                {
                                    partFolderRest = partFolderRest.Replace("\\", "/");
                                    partPath = "http://" + netType + "/" + partPan + "/" + partFolderRest;
                                }
                                else if (pType == 3)
                                {
                                    if (netType.Contains(":"))
                                    {
                                        // The port is removed from netType itself, so the change
                                        // carries over to later rows. The same example becomes
                                        // \\srv\D\movies\a.mp4.
                                        netType = netType.Remove(netType.IndexOf(":"));
                                    }
                                    partPath = "\\\\" + netType + "\\" + partPan + "\\" + partFolderRest;
                                }

                            }
                            //设置标题栏
                            if (i == 0)
                            {
                                // Only the first row decides the item tag for the whole list. If
                                // its part number contains non-ASCII characters (the UTF-8 byte
                                // count exceeds the character count) or is longer than three
                                // characters, every item gets the "hanzi" class.
                                if (partNumber.Length != Encoding.UTF8.GetBytes(partNumber).Length || partNumber.Length > 3)
                                {
                                    liStr = "<li class=\"hanzi\">";
                                }
                                else
                                {
                                    liStr = "<li>";
                                }
                            }
                            //处理数字集数
                            if (liStr == "<li>")
                            {
                                // In plain-tag mode, ASCII part numbers without "-" are prefixed
                                // with "播放 ", so "12" becomes "播放 12", while "1-2" is left as is.
                                if (partNumber.Length == Encoding.UTF8.GetBytes(partNumber).Length && !partNumber.Contains("-"))
                                {
                                    partNumber = "播放 " + partNumber;
                                }
                            }
                            playStr = playStr + liStr;
                            // Link forms differ by type: type 2 passes num as the zero-based index
                            // i, while type 4 and the default pass i+1. Type 5 passes only the
                            // ChildMovieID, and type 6 passes both movieID and ChildMovieID.
                            if (pType == 2)
                            {
                                playStr = playStr + "<a href=\"#\" onclick=\"window.open ('../BLTLB2.aspx?movieID=" + urlMovieID + "&num=" + i + "&movieClassID=" + movieClassId + "','newwindow','top=150,left=200,width=645,height=440,toolbar=no,menubar=no,scrollbars=no,resizable=yes,location=no,status=no')\">" + partNumber + "</a></li>";

                            }
                            else if (pType == 3)
                            {
                                // Type 3 encrypts the UNC path with the key and IV held by
                                // CryptoHelper and puts the result in a custom URL scheme link.
                                partPath = CryptoHelper.Encrypt(partPath, CryptoHelper.sKey, CryptoHelper.sLV);
                                playStr = playStr + "<a href='lanbedex://" + partPath + "')\">" + partNumber + "</a></li>";
                            }
                            else if (pType == 4)
                            {
                                playStr = playStr + "<a target=\"_blank\" href=\"../wapPlay.aspx?movieID=" + urlMovieID + "&num=" + (i + 1) + "&movieClassID=" + movieClassId + "\">" + partNumber + "</a></li>";

                            }
                            else if (pType == 5)
                            {
                                playStr = playStr + "<a target=\"_blank\" href=\"../videoPlay.aspx?cID=" + movieChildID + "\">" + partNumber + "</a></li>";

                            }
                            else if (pType == 6)
                            {
                                string userChildID = ds.Tables[0].Rows[i]["ChildMovieID"].ToString();
                                playStr = playStr + "<a href='../playYG.aspx?movieID=" + urlMovieID + "&childMovieID=" + userChildID + "' target='_blank')\">" + partNumber + "</a></li>";

                            }
                            else
                            {
                                playStr = playStr + "<a href=\"#\" onclick=\"window.open ('../cmpPlay2.aspx?movieID=" + urlMovieID + "&num=" + (i + 1) + "&movieClassID=" + movieClassId + "','newwindow','top=150,left=200,width=645,height=440,toolbar=no,menubar=no,scrollbars=no,resizable=yes,location=no,status=no')\">" + partNumber + "</a></li>";
                            }
                        }
                    }
                    else
                    {
                        playStr = playStr + "没有提供集数</li>";
                    }
                }
                else
                {
                    playStr = playStr + "没有提供集数</li>";
                }
            }
            else
            {
                // Refusal messages are tested in this order: IP limit, not logged in, expired or
                // locked account, and level too low. Only the first match is shown, and the last
                // one names the required level.
                if (limitIP == true)
                {
                    playStr += "<li>限制观看</li>";
                }
                else if (movieFunc == true && Session["userID"] == null)
                {
                    playStr += "<li>此影片需要登陆后观看，如果您没有账号，请先<a class=\"bright\" href=\"../up.aspx\">注册</a>,如果有请<a class=\"bright\" href=\"../login.aspx\">登录</a></li>";
                }
                else if (movieFunc == true && users.isExpiration(Session["UserID"].ToString()) == true)
                {
                    playStr += "<li>您账号已过期或者被管理员锁定，请联系管理员</li>";
                }
                else if (movieFunc == true && movieUserLevelID > Convert.ToInt32(Session["userLevelID"]))
                {
                    playStr = playStr + "<li>会员级别在" + userLevelName + "及以上的级别才能看此电影</li>";
                }
            }
            // Two tabs are written: moviec1 holds the episode list or refusal message, and moviec2
            // holds the full brief, hidden until switchM shows it.
            StringBuilder play_plot_down = new StringBuilder();
            play_plot_down.Append("<div class=\"moviePlayTitle movieTitle\">");
            play_plot_down.Append("    <h2 onclick=\"switchM(1,2,'selected','moviet','moviec')\" id=\"moviet1\" class=\"selected\"><span>剧集列表</span></h2>");
            play_plot_down.Append("    <h2 onclick=\"switchM(2,2,'selected','moviet','moviec')\" id=\"moviet2\"><span>剧情介绍</span></h2>");
            play_plot_down.Append("</div>");
            play_plot_down.Append("<div class=\"moviePlayInfo\">");
            play_plot_down.Append("    <ul id=\"moviec1\" class=\"moviePlayList\">");
            play_plot_down.AppendFormat("{0}", playStr);
            play_plot_down.Append("    </ul>");
            play_plot_down.Append("    <ul id=\"moviec2\" class=\"moviePlayList\" style=\"display:none;\">");
            play_plot_down.AppendFormat("        <li class=\"jieshao\">{0}</li>", movieBrief);
            play_plot_down.Append("   </ul>");
            play_plot_down.Append("</div>");
            this.ViewState.Add("play_plot_down", play_plot_down.ToString());
            #region 设置排行榜
            // Takes the ten most-played undeleted movies of the current movie's class, which may
            // include the current movie. movieClassId is inserted unquoted, so it has to be
            // numeric for this query to succeed.
            string MoviesortSql = string.Format("select m.movieID,m.movieName,m.MoviePlacard,ma.movieAreaName,m.hitCount,m.moviePlayer from movie m,moviearea ma where m.movieAreaID=ma.movieAreaID and m.isDelete=0 and movieClassID={0} order by m.hitCount desc limit 10", movieClassId);
            
            ds = ConnDataFac.getMySqlDataSet(MoviesortSql);
            count = ds.Tables[0].Rows.Count;
            sortHtml += string.Format("<div class=\"mrTitle\">{0}热播排行</div><ul class=\"mrList\">", movieClassName);
            for (int i_count = 0; i_count < count; i_count++)
            {
                listMovieID = ds.Tables[0].Rows[i_count]["movieID"].ToString();
                movieName = ds.Tables[0].Rows[i_count]["movieName"].ToString();
                moviePlayer = ds.Tables[0].Rows[i_count]["MoviePlayer"].ToString();
                movieArea = ds.Tables[0].Rows[i_count]["movieAreaName"].ToString();
                hitCount = Convert.ToInt32(ds.Tables[0].Rows[i_count]["hitCount"].ToString());
                iconPath = ds.Tables[0].Rows[i_count]["MoviePlacard"].ToString();
                if (iconPath.Contains("\\"))
                {
                    iconPath = "../pic/" + iconPath.Substring((iconPath.LastIndexOf("\\") + 1));
                }
                // The first entry gets the picture block and the top1 badge. Entries two and three
                // use the "num1" style and the rest "num", each numbered i_count+1. Only the first
                // entry has its "(高清版)" tag replaced by a badge.
                if (i_count == 0)
                {
                    sortHtml += "<li class=\"mrListOne\"><div class=\"imgDiv\">";
                    sortHtml += string.Format("<a href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><span class=\"top1\"></span>", listMovieID, movieName);
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        sortHtml += "<span class=\"chaoqing3\"></span>";
                    }


                    sortHtml += string.Format("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>", iconPath, movieName);
                    sortHtml += string.Format("<p class=\"mrListOneName\"><a href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></p>", listMovieID, movieName, movieName);
                    sortHtml += string.Format("<p>地区：{0}</p><p>播放：{1}次</p><p>主演：{2}</p></li>", movieArea, hitCount, moviePlayer);
                }
                else if (i_count < 3)
                {
                    sortHtml += string.Format("<li><span class=\"num1\">{0}</span><span class=\"mrListName\"><a href=\"../turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>", i_count + 1, listMovieID, movieName, movieName, hitCount);
                }
                else
                {
                    sortHtml += string.Format("<li><span class=\"num\">{0}</span><span class=\"mrListName\"><a href=\"../turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>", i_count + 1, listMovieID, movieName, movieName, hitCount);
                }
            }
            sortHtml += string.Format("</ul><div class=\"mrListMore\"><a href=\"mvlist.aspx?typeID={0}&sortID=4\">更多>></a></div>", movieClassId);
            #endregion
            this.ViewState.Add("sortHtml", sortHtml);
            #region 猜您喜欢
            // Six newest titles are fetched so that five remain after the current movie is
            // skipped. j counts written entries, and the loop breaks at the sixth candidate once j
            // reaches 5.
            string guessSql = string.Format("select movieId,movieName,MoviePlacard,MovieDefinition from movie where movieClassID={0} and isDelete=0 order by MovieJoinTime desc limit 6", movieClassId);
            ds = ConnDataFac.getMySqlDataSet(guessSql);
            count = ds.Tables[0].Rows.Count;
            int j = 0;
            string movieHDStr = "";
            for (int i_count = 0; i_count < count; i_count++)
            {
                listMovieID = ds.Tables[0].Rows[i_count]["movieid"].ToString();
                if (listMovieID != movieID)
                {
                    if (j <= 4)
                    {
                        movieName = ds.Tables[0].Rows[i_count]["movieName"].ToString();
                        movieHDStr = ds.Tables[0].Rows[i_count]["MovieDefinition"].ToString();
                        iconPath = ds.Tables[0].Rows[i_count]["MoviePlacard"].ToString();
                        if (iconPath.Contains("\\"))
                        {
                            iconPath = "../pic/" + iconPath.Substring((iconPath.LastIndexOf("\\") + 1));
                        }
                        guessHtml += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                        guessHtml += string.Format("<a href=\"../turn.aspx?movieID={0}\"><img src=\"{1}\" alt=\"{2}\" onerror=\"src='images/nopicture.jpg'\" />", listMovieID, iconPath, movieName);
                        // At most one badge is added, in priority order: MovieDefinition "蓝光",
                        // then a "(高清版)" tag, then a "(3D版)" tag. A name tag is stripped only when
                        // its badge is the one used.
                        if (movieHDStr == "蓝光")
                        {
                            guessHtml += "<span class=\"languang2\"></span>";
                        }
                        else if (movieName.Contains("(高清版)"))
                        {
                            movieName = movieName.Replace("(高清版)", "");
                            guessHtml += "<span class=\"chaoqing2\"></span>";
                        }
                        else if (movieName.Contains("(3D版)"))
                        {
                            movieName = movieName.Replace("(3D版)", "");
                            guessHtml += "<span class=\"sanD\"></span>";
                        }
                        guessHtml += string.Format("</a></div><span><a href=\"../turn.aspx?movieID={0}\">{1}</a></span></div>", listMovieID, movieName);
                        j++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            this.ViewState.Add("guessHtml", guessHtml);
            #endregion
            #region 影片类别
            int movieClassIdInt = 0;
            StringBuilder classStr = new StringBuilder();
            int.TryParse(movieClassId, out movieClassIdInt);
            // A movieClassId that fails to parse leaves 0 and so gets the first set. IDs below 10
            // get the movie genre links, 11 gets the TV genre links, and any other value gets a
            // mixed set.
            if (movieClassIdInt < 10)//电影类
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
            else if (movieClassIdInt == 11)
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
            this.ViewState.Add("classStr", classStr.ToString());
            #endregion
            #region 广告
            // The fragment starts with three closing div tags. CryptoHelper.gg1 is appended unless
            // versionID is "4".
            string playGG1 = "</div></div></div>";
            if (versionID != "4")
            {
                playGG1 += CryptoHelper.gg1;
            }
            this.ViewState.Add("playGG1", playGG1);
            #endregion
        }
        #endregion
    }
}
