/*
 * Serves the player page for the movie named by the movieID query string, on every request
 * including postbacks. It reads the streaming server's listen port from the config path returned
 * by getNgInfo and takes the host from the request URL. It then loads the movie's details, raises
 * its hit counters, and builds an XML playlist of its child parts whose URLs point at that host
 * and port. It also builds a recommendation grid and a script tail. Each fragment goes into
 * ViewState under movieInfo, albumInfo, playUrlList, benZhanTuiJian and playGG1, while netBarName
 * and num are exposed as public fields.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LanbeDexConnMySQLDB;


public partial class cmpPlay : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        Session["loginUrl"] = Request.Url.ToString(); //如果没有登陆，就会返回到登陆页
        int port = 0;
        string serverIPstr = "";

        LanbeDexConnMySqlDB sqlConn = new LanbeDexConnMySqlDB();

        string ngFilePath = sqlConn.getNgInfo();

        // An empty config path stops the page here. Response.End ends the response, so nothing
        // below runs.
        if (ngFilePath == "")
        {
            Response.Write("服务器配置有问题，请正确配置流媒体服务器！");
            Response.End();
        }

        // If the "listen" value is missing or not numeric, TryParse leaves port at 0, which the
        // check below rejects.
        int.TryParse(sqlConn.getKeyValue(ngFilePath, "listen"), out port); //获取节点监听端口名称

        string serverIP = Request.Url.ToString();

        if (serverIP != null && serverIP != "" && serverIP.Contains("http://"))
        {
            serverIPstr = serverIP.Substring(7);
            serverIPstr = serverIPstr.Remove(serverIPstr.IndexOf("/"));
            if (serverIPstr.Contains(":"))
            {
                serverIPstr = serverIPstr.Remove(serverIPstr.IndexOf(":"));
            }
        }
        else
        {
            serverIPstr = "";
        }
        // Both a host and a positive port are required, otherwise the response ends with an error
        // message.
        if (serverIPstr.Length < 1 || port < 1)
        {
            Response.Write("获取服务器ip或者端口失败!");
            Response.End();
        }
        // The streaming server is addressed on the same host as this page but on the configured
        // port, for example "srv:8090".
        serverIPstr = serverIPstr + ":" + port;

        string movieID = Request.QueryString["movieID"] ?? "";  //当前组件唯一标识符
        // Backslashes and single quotes are doubled so the id can sit inside the single-quoted
        // literals of the SQL strings built below.
        movieID = movieID.Replace("\\", "\\\\").Replace("'", "''");
        // A missing num defaults to "0" and is kept in the public field.
        num = Request.QueryString["num"] ?? "0";


        DataSet myDs = null;
        string p_loca_movie_placard = "";
        string p_loca_movie_name = "";
        string p_loca_movie_player = "";
        string p_loca_movie_area = "";
        string p_loca_movie_director = "";
        string p_loca_movie_classID = "";
        string p_loca_movie_class = "";
        string p_loca_movie_brief = "";
        string albumIDs = "";
        string albumInform = "";
        int hitCount = 0;
        StringBuilder localstr_sb = new StringBuilder();

        string loca_movie_infor = string.Format("select a.MovieId,a.MovieName,a.MovieClassID,a.MovieAreaID,a.MovieJoinTime,a.MovieDirector,a.MoviePlayer,a.MovieBrief,a.MoviePlacard,a.HitCount,a.MovieAge,a.userLevelID,b.MovieAreaName,c.MovieClassName,ul.userLevelName,a.MovieRecommendLevel,a.albumIDs from movie a,moviearea b,movieclass c,userlevels ul where a.userLevelID=ul.userLevelID and a.MovieAreaID=b.MovieAreaID and a.MovieClassID=c.MovieClassID and a.isDelete=0 and a.MovieId='{0}'",
                                                    movieID);
        string hitCountStr = string.Format("update movie set HitCount=HitCount+1,MonthHit=MonthHit+1 where isdelete=0 and  MovieID='{0}'", movieID);

        string strinformation = @"select * from information";
        DataSet dsinformation = sqlConn.getMySqlDataSet(strinformation);
        // Only the first row of the information table is read. versionID decides the script tail
        // at the end, and name fills netBarName.
        string ifRelease = dsinformation.Tables[0].Rows[0]["versionID"].ToString();

        //显示网吧名称-------------3.0-------------------
        netBarName = dsinformation.Tables[0].Rows[0]["name"].ToString();
        // 获取电影基本信息
        if (movieID != "")
        {
            // The details query joins area, class and user level, so a movie missing any of those
            // rows is treated the same as one that is not found.
            myDs = sqlConn.getMySqlDataSet(loca_movie_infor);

            int count2 = myDs.Tables[0].Rows.Count;
            if (myDs != null)
            {
                if (count2 > 0)
                {
                    // clearMonthHit runs before the increment, and both run only when the movie
                    // was found.
                    sqlConn.clearMonthHit();
                    sqlConn.excuteSqlStr(hitCountStr);

                    p_loca_movie_placard = myDs.Tables[0].Rows[0]["MoviePlacard"].ToString();
                    if (p_loca_movie_placard.Contains("\\"))
                    {
                        p_loca_movie_placard = "../pic/" + p_loca_movie_placard.Substring(p_loca_movie_placard.LastIndexOf("\\") + 1);
                    }
                    p_loca_movie_name = myDs.Tables[0].Rows[0]["MovieName"].ToString();
                    p_loca_movie_player = myDs.Tables[0].Rows[0]["MoviePlayer"].ToString();
                    p_loca_movie_area = myDs.Tables[0].Rows[0]["MovieAreaName"].ToString();
                    p_loca_movie_director = myDs.Tables[0].Rows[0]["MovieDirector"].ToString();
                    p_loca_movie_classID = myDs.Tables[0].Rows[0]["MovieClassID"].ToString();
                    p_loca_movie_class = myDs.Tables[0].Rows[0]["MovieClassName"].ToString();
                    p_loca_movie_brief = myDs.Tables[0].Rows[0]["MovieBrief"].ToString();
                    albumIDs = myDs.Tables[0].Rows[0]["albumIDs"].ToString();

                    // A series box is added only when albumIDs is non-empty. Otherwise albumInform
                    // stays empty but is still stored below.
                    if (albumIDs.Length > 0)
                    {
                        albumInform = "<div style=\"margin:0 auto; padding-left:5px; padding-right:5px; border:solid 1px #e3e3e3; width:960px; line-height:30px;\">";
                        albumInform = albumInform + "本片所属系列：" + sqlConn.getAlbumInfo(albumIDs);
                        albumInform += "</div>";
                    }

                    if (p_loca_movie_brief.Length > 75)
                    {
                        p_loca_movie_brief.Substring(0, 75);
                    }

                    string p_loca_movie_joinTime = myDs.Tables[0].Rows[0]["MovieJoinTime"].ToString();
                    // The row was read before the update, so adding one makes the shown count
                    // match the stored count after this visit.
                    int.TryParse(myDs.Tables[0].Rows[0]["HitCount"].ToString(), out hitCount);
                    hitCount++;
                    string p_loca_movie_age = myDs.Tables[0].Rows[0]["MovieAge"].ToString();
                    // The encoded id is used in every mv.aspx link, each carrying playType=1.
                    string movieIDAttr = HttpUtility.HtmlEncode(movieID);

                    localstr_sb.Append("<ul class=\"mrList\" style=\"height:358px; overflow:hidden;\">");
                    localstr_sb.AppendFormat("<li class=\"mrListOne\"><div class=\"imgDiv\"><a href=\"mv.aspx?movieID={0}&playType=1\" title=\"{1}\">", movieIDAttr, p_loca_movie_name);
                    localstr_sb.AppendFormat("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>", p_loca_movie_placard, p_loca_movie_name);
                    localstr_sb.AppendFormat("<p class=\"mrListOneName\"><a href=\"mv.aspx?movieID={0}&playType=1\" title=\"{1}\">{2}</a></p>", movieIDAttr, p_loca_movie_name, p_loca_movie_name);
                    localstr_sb.AppendFormat("<p>地区：{0}</p>", p_loca_movie_area);
                    localstr_sb.AppendFormat("<p>类型：{0}</p>", p_loca_movie_class);
                    localstr_sb.AppendFormat("<p>播放：{0}次</p></li>", hitCount);
                    localstr_sb.AppendFormat("<li class=\"mvInfo\">主演：{0}</li>", p_loca_movie_player);
                    // The brief is shown with at most 145 characters.
                    if (p_loca_movie_brief.Length > 145)
                    {
                        p_loca_movie_brief = p_loca_movie_brief.Substring(0, 145);
                    }
                    localstr_sb.AppendFormat("<li class=\"mvInfo\">简介：{0}</li>", p_loca_movie_brief);
                    localstr_sb.Append("</ul>");
                    localstr_sb.Append("<div class=\"mrListMore\">");
                    localstr_sb.AppendFormat("<a href=\"mv.aspx?movieID={0}&playType=1\">详情>></a>", movieIDAttr);
                    localstr_sb.Append("</div>");

                    ViewState.Add("movieInfo", localstr_sb.ToString());
                }
                else
                {
                    // 电影ID错误（该电影ID数据库没有搜索到）
                    Response.Redirect("Error.htm");
                }
            }
            else
            {
                // 电影ID错误（该电影ID数据库没有搜索到）
                Response.Redirect("Error.htm");
            }

        }
        else
        {
            // 电影ID错误（该电影ID数据库没有搜索到）
            Response.Redirect("Error.htm");
        }
        // Reached only for a found movie, because Response.Redirect ends the response by default.
        ViewState.Add("albumInfo", albumInform);


        // 检索影片地址
        // 电影分割部分处理
        string loca_movie_addr_infor = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", movieID);
        // The part ordering is chosen by class. Class 13 lists parts in descending text order.
        // Otherwise two counts are compared: all parts, and parts whose PartNumber is truthy in
        // MySQL's numeric context. When the counts match, parts are sorted numerically, so
        // "1","2","10" stay in that order; otherwise they are sorted as text with spaces removed,
        // giving "1","10","2".
        string episodes11 = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", movieID);
        string episodes12 = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) desc", movieID);
        string episodes13 = string.Format("select * from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", movieID);
        string episodes11_ = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", movieID);
        string episodes13_ = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", movieID);
        if (p_loca_movie_classID == "13")
        {
            loca_movie_addr_infor = episodes12;
        }
        else
        {
            // getAValue's results are compared as strings, so the two counts must print
            // identically.
            string countRecord = sqlConn.getAValue(episodes13_).ToString();
            string countRecord2 = sqlConn.getAValue(episodes11_).ToString();
            if (countRecord == countRecord2)
            {
                loca_movie_addr_infor = episodes13;
            }
            else
            {
                loca_movie_addr_infor = episodes11;
            }
        }
        myDs = sqlConn.getMySqlDataSet(loca_movie_addr_infor);

        string movieSavePath = "";
        string movieName = "";
        string partNumber = "";
        string partNumberHyperLink = "";
        string pID = "";
        string movieNameStr = "";
        string fileType = "";
        string finalResult = "<list>";

        // An empty result leaves finalResult as just "<list></list>".
        for (int i = 0; i < myDs.Tables[0].Rows.Count; i++)
        {
            pID = myDs.Tables[0].Rows[i]["ChildMovieID"].ToString();
            movieNameStr = myDs.Tables[0].Rows[i]["randomNumber"].ToString(); //这个值保持不变，一次点播这个ID不变
            movieSavePath = myDs.Tables[0].Rows[i]["SavePath"].ToString();
            // A path without a colon is passed through jiajiemi.Decrypt with sKey2 and sLV2. A
            // path that already has a colon, such as a drive path, is used as stored.
            if (!movieSavePath.Contains(":"))
            {
                movieSavePath = jiajiemi.Decrypt(movieSavePath, jiajiemi.sKey2, jiajiemi.sLV2); //解密
            }
            // Dropping the first two characters removes a drive prefix. For example,
            // "D:\movies\a.mp4" becomes "\movies\a.mp4", and after the slash swap,
            // "/movies/a.mp4".
            movieSavePath = movieSavePath.Substring(2); //取出后面的内容
            movieSavePath = movieSavePath.Replace(@"\", @"/"); //替换斜杠

            // The extension includes its dot, for example ".mp4", and is compared lowercased
            // below.
            fileType = movieSavePath.Substring(movieSavePath.LastIndexOf("."));
            partNumber = myDs.Tables[0].Rows[i]["PartNumber"].ToString();
            partNumber = partNumber.Trim();

            partNumberHyperLink = "http://" + serverIPstr + movieSavePath;
            // .galvitia files get only the {start_seconds} placeholder. All other files get
            // {start_bytes} plus mid, pn, rn and a lanbedex value from getRadomNumber. The braces
            // are left as literal text.
            if (fileType.ToLower() == ".galvitia")
            {
                partNumberHyperLink += @"?start={start_seconds}";
            }
            else
            {
                partNumberHyperLink += @"?start={start_bytes}&mid=" + pID + @"&pn=" + partNumber + @"&rn=" + movieNameStr + @"&lanbedex=" + sqlConn.getRadomNumber();
            }
            // Each part becomes one element, for example <m type="2" src="..." lrc=""
            // stream="true" label="1-Name" />, whose label joins the trimmed part number and the
            // movie name.
            finalResult += @"<m type=" + "\"2\"" + @" src=" + "\"" + partNumberHyperLink + "\""
                    + @" lrc=" + "\"" + "\"" + " stream=" + "\"" + "true" + "\""
                    + @" label=" + "\"" + partNumber.Trim() + "-" + p_loca_movie_name + "\""
                    + " />";
        }
        finalResult += "</list>";
        // 返回播放URL
        ViewState.Add("playUrlList", finalResult);

        //--20111215 增加本站推荐--------------------------
        int firstFewRecords = 10; //获取记录数量
        // movieCassIDGain and serName hold the class IDs 11 and 13 that get special captions, and
        // firstFewRecords caps both recommendation queries at 10 rows.
        int recommendLevel = 0;
        string recommendStr = "";
        string movieCassIDGain = "11";
        string serName = "13";
        string movieClassName = "";
        string movieClassID = "";
        string moviePlacard = "";
        string recommendLevelStr = "";
        // The first choice is the 10 newest movies flagged Recommended and not deleted.
        string recommend_str = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,movieclass as b where a.IsDelete = false and a.Recommended = true and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}",
                                                 firstFewRecords);

        myDs = sqlConn.getMySqlDataSet(recommend_str);
        int count = myDs.Tables[0].Rows.Count;

        if (count > 0)
        {
            for (int j = 0; j < count; j++)
            {
                movieID = myDs.Tables[0].Rows[j]["movieID"].ToString();
                movieName = myDs.Tables[0].Rows[j]["movieName"].ToString();
                movieClassName = myDs.Tables[0].Rows[j]["MovieClassName"].ToString();
                movieClassID = myDs.Tables[0].Rows[j]["MovieClassID"].ToString();
                moviePlacard = myDs.Tables[0].Rows[j]["MoviePlacard"].ToString();
                if (moviePlacard.Contains("\\"))
                {
                    moviePlacard = "../pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf("\\") + 1);
                }
                // Class 11 captions wrap getJishu's value as "更新至…集", while class 13 uses
                // getJishu's value unchanged.
                if (movieClassID == movieCassIDGain)  //添加判断选集类型电影
                {
                    movieClassName = "更新至" + sqlConn.getJishu(movieID) + "集";
                }
                else if (movieClassID == serName)
                {
                    movieClassName = sqlConn.getJishu(movieID);
                }
                recommendStr += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";

                recommendStr += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", movieID, movieName, moviePlacard, movieName);
                recommendLevelStr = myDs.Tables[0].Rows[j]["MovieRecommendLevel"].ToString();
                int.TryParse(recommendLevelStr, out recommendLevel);
                // One xingImg div is added per level, so level 3 gives three. A level of 0, below
                // 0 or not parsable adds no star box at all.
                if (recommendLevel > 0)
                {
                    recommendStr += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                    for (int i = 0; i < recommendLevel; i++)
                    {
                        recommendStr += "<div class=\"xingImg\"></div>";
                    }
                    recommendStr += "</div></span>";
                }
                recommendStr += string.Format("</a></div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>",
                       movieID, movieName, movieName);
            }
        }
        else
        {
            // When no movie is flagged Recommended, the 10 newest non-deleted movies of any kind
            // are used instead.
            recommend_str = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}",
                                                firstFewRecords);
            myDs = sqlConn.getMySqlDataSet(recommend_str);
            count = myDs.Tables[0].Rows.Count;

            if (count > 0)
            {
                for (int j = 0; j < count; j++)
                {
                    movieID = myDs.Tables[0].Rows[j]["movieID"].ToString();
                    movieName = myDs.Tables[0].Rows[j]["movieName"].ToString();
                    movieClassName = myDs.Tables[0].Rows[j]["MovieClassName"].ToString();
                    moviePlacard = myDs.Tables[0].Rows[j]["MoviePlacard"].ToString();
                    if (moviePlacard.Contains("\\"))
                    {
                        moviePlacard = "../pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf("\\") + 1);
                    }
                    movieClassID = myDs.Tables[0].Rows[j]["MovieClassID"].ToString();
                    if (movieClassID == movieCassIDGain)  //添加判断选集类型电影
                    {
                        movieClassName = "更新至" + sqlConn.getJishu(movieID) + "集";
                    }
                    else if (movieClassID == serName)
                    {
                        movieClassName = sqlConn.getJishu(movieID);
                    }
                    recommendStr += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";

                    recommendStr += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", movieID, movieName, moviePlacard, movieName);
                    recommendLevelStr = myDs.Tables[0].Rows[j]["MovieRecommendLevel"].ToString();
                    int.TryParse(recommendLevelStr, out recommendLevel);
                    if (recommendLevel > 0)
                    {
                        recommendStr += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                        for (int i = 0; i < recommendLevel; i++)
                        {
                            recommendStr += "<div class=\"xingImg\"></div>";
                        }
                        recommendStr += "</div></span>";
                    }
                    // Only this fallback branch handles markers in the name. The first matching
                    // marker, "(高清版)" or "(3D版)", is removed from the shown name and replaced by a
                    // badge span.
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        recommendStr += "<span class=\"chaoqing2\"></span>";
                    }
                    else if (movieName.Contains("(3D版)"))
                    {
                        movieName = movieName.Replace("(3D版)", "");
                        recommendStr += "<span class=\"sanD\"></span>";
                    }
                    recommendStr += string.Format("</a></div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>",
                           movieID, movieName, movieName);
                }
            }
            else
            {
                // The placeholder text is used only when both queries return no rows.
                recommendStr += "暂无电影";
            }
        }
        ViewState.Add("benZhanTuiJian", recommendStr); // 本站推荐


        //加载播放页广告----------------------

        string gg_Pic = "document.getElementById(\"player\").innerHTML = htm;</script>";


        // The string assigns htm to the player element's innerHTML and then closes a script
        // element. jiajiemi.gg1 is appended after it unless versionID is "4".
        if (ifRelease != "4")
            gg_Pic += jiajiemi.gg1;
        ViewState.Add("playGG1", gg_Pic);

    }

    //-------------------------------------------
    protected new System.Web.Profile.DefaultProfile Profile
    {
        // Exposes the request's profile typed as DefaultProfile by casting Context.Profile.
        get { return ((System.Web.Profile.DefaultProfile)(this.Context.Profile)); }
    }
    protected global::System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    /// <summary>
    /// Filled from the information table's name column on every request.
    /// </summary>
    public string netBarName = "";
    /// <summary>
    /// Holds the num query value, or "0" when it is absent.
    /// </summary>
    public string num = "0";
}
