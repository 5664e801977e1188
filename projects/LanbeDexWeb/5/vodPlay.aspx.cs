/*
 * Builds the data for one movie's play page, with links carrying playType=2 and two kinds of part
 * URL. Parts whose SavePath holds a colon are served straight from the request host under their
 * drive letter; the others are decrypted and pointed at the streaming listen port with a query
 * string. Each part becomes one caption-and-URL entry in BLTUrls and one clickable list item in
 * playUrlList, and a skin archive URL on the request host goes to bltSkin. The movie summary and
 * up to ten recommended movies are stored in ViewState as HTML, and any Redirect or End on the way
 * stops the remaining steps.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Text;
using System.Data.OleDb;

public partial class vodPlay : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //ViewState是保存到的是form里的input 中
        string movieid = Request.QueryString["movieID"] == null ? "" : Request.QueryString["movieID"];
        // Escaping backslashes before quotes keeps the backslash added for a quote from being
        // doubled, e.g. it's becomes it\'s; the movie-specific queries embed only this value.
        string sqlMovieId = movieid.Replace("\\", "\\\\").Replace("'", "\\'");
        DataSet dt = null;
        string Img = "", Name = "",Player="",Area="",Director="", classID = "", MovieClassName = "", Brief = "", HitCount = "",Age="";

        int hitCount = 0;
        int recordedCount = 0;
        StringBuilder sb = new StringBuilder();

        //获取最新推荐开始
        string sql0 = String.Format("select a.MovieId,a.MovieName,a.MovieClassID,a.MovieAreaID,a.MovieJoinTime,a.MovieDirector,a.MoviePlayer,a.MovieBrief,a.MoviePlacard,a.HitCount,a.MovieAge,a.userLevelID,b.MovieAreaName,c.MovieClassName,ul.userLevelName,a.MovieRecommendLevel from movie a,moviearea b,movieclass c,userlevels ul where a.userLevelID=ul.userLevelID and a.MovieAreaID=b.MovieAreaID and a.MovieClassID=c.MovieClassID and a.isDelete=0 and a.MovieId='{0}'",sqlMovieId);
        //获取最新推荐结束 

        //更新播放次数开始
        string sql1 = string.Format("update movie set HitCount=HitCount+1,MonthHit=MonthHit+1 where isdelete=0 and  MovieID='{0}'", sqlMovieId);
        
        //获取无版权防复制设置开始
        string sql2 = String.Format("select * from information");      
        LanbeDexConnMySqlDB cmpInfo = new LanbeDexConnMySqlDB();

        // Empty streaming settings end the request here, before the information row or any movie
        // is read.
        string ngInfo = cmpInfo.getNgInfo();
        if (ngInfo == "")
        {
            Response.Write("服务器配置有问题，请正确配置流媒体服务器！");
            Response.End();
        }
        int nglisten = 0;
        // nglisten is used only for parts whose SavePath has no colon, and stays 0 when listen is
        // missing or not a number.
        int.TryParse(cmpInfo.getKeyValue(ngInfo, "listen"), out nglisten);

        //记录administrator是版本信息
        DataSet generalInfo=cmpInfo.getMySqlDataSet(sql2);
        string versionId = generalInfo.Tables[0].Rows[0]["versionID"].ToString();

        // Without a movieID the page redirects to Error.htm, which ends the response.
        if (movieid != "")
        {
            // Deleted movies and movies lacking a matching area, class or user-level row return no
            // rows and also go to Error.htm.
            dt = cmpInfo.getMySqlDataSet(sql0);
            recordedCount = dt.Tables[0].Rows.Count;
            if (dt != null)
            {
                if (recordedCount > 0)
                {
                //更新月热播次数归0,只执行一次
                     cmpInfo.clearMonthHit();
                     // The hit counters are raised before the request host is checked, so a
                     // request later sent to Default.aspx has still counted a play.
                     cmpInfo.excuteSqlStr(sql1);

                     Img = dt.Tables[0].Rows[0]["MoviePlacard"].ToString();
                     if (Img.Contains("\\"))
                     {
                         Img = "../pic/" + Img.Substring(Img.LastIndexOf("\\") + 1);
                     }
                    Name = dt.Tables[0].Rows[0]["MovieName"].ToString();
                    Player = dt.Tables[0].Rows[0]["MoviePlayer"].ToString();
                    Area = dt.Tables[0].Rows[0]["MovieAreaName"].ToString();
                    Director = dt.Tables[0].Rows[0]["MovieDirector"].ToString();
                    classID = dt.Tables[0].Rows[0]["MovieClassID"].ToString();
                    MovieClassName = dt.Tables[0].Rows[0]["MovieClassName"].ToString();
                    Brief = dt.Tables[0].Rows[0]["MovieBrief"].ToString();
                    string JoinTime = dt.Tables[0].Rows[0]["MovieJoinTime"].ToString();
                    int.TryParse(dt.Tables[0].Rows[0]["HitCount"].ToString(), out hitCount);
                    // Adding one to the value read before sql1 shows the count after this play,
                    // e.g. a stored 9 is shown as 10; an unparsable count is shown as 1.
                    hitCount = hitCount + 1;
                    Age = dt.Tables[0].Rows[0]["MovieAge"].ToString();

                    sb.Append("<ul class=\"mrList\" style=\"height:358px; overflow:hidden;\">");
                    // Name and Img are HTML-encoded, and the movie ID is URL-encoded in each
                    // mv.aspx link.
                    sb.AppendFormat("<li class=\"mrListOne\"><div class=\"imgDiv\"><a href=\"mv.aspx?movieID={0}&playType=2\" title=\"{1}\">", HttpUtility.UrlEncode(movieid), HttpUtility.HtmlEncode(Name));
                    sb.AppendFormat("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>", HttpUtility.HtmlEncode(Img), HttpUtility.HtmlEncode(Name));
                    sb.AppendFormat("<p class=\"mrListOneName\"><a href=\"mv.aspx?movieID={0}&playType=2\" title=\"{1}\">{2}</a></p>", HttpUtility.UrlEncode(movieid), HttpUtility.HtmlEncode(Name), HttpUtility.HtmlEncode(Name));
                    sb.AppendFormat("<p>地区：{0}</p>", Area);
                    sb.AppendFormat("<p>类型：{0}</p>", MovieClassName);
                    sb.AppendFormat("<p>播放：{0}次</p></li>", hitCount);
                    sb.AppendFormat("<li class=\"mvInfo\">主演：{0}</li>", Player);
                    // Briefs are cut to 145 characters at most.
                    if (Brief.Length > 145)
                    {
                        Brief = Brief.Substring(0, 145);
                    }
                    sb.AppendFormat("<li class=\"mvInfo\">简介：{0}</li>", Brief);
                    sb.Append("</ul>");
                    sb.Append("<div class=\"mrListMore\">");
                    sb.AppendFormat("<a href=\"mv.aspx?movieID={0}&playType=2\">详情>></a>", HttpUtility.UrlEncode(movieid));
                    sb.Append("</div>");
                    this.ViewState.Add("movieInfo", sb.ToString());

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
        //获取最新推荐结束

        //获取单部电影分集信息开始
        string sql3_0 = String.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", sqlMovieId);
        string sql3 = String.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", sqlMovieId);
        string sql4 = String.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) desc", sqlMovieId);
        string sql5 = String.Format("select * from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", sqlMovieId);

        string sql6 = String.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", sqlMovieId);
        string sql7 = String.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", sqlMovieId);

        // Class ID 13 gets descending text order; other classes use numeric order only when the
        // sql7 and sql6 counts agree, that is when every part number reads as a nonzero number in
        // MySQL, e.g. parts 1, 2, 10 sort numerically but 1, 2, SP sort by text.
        if (classID == "13")
        {
            sql3 = sql4;
        }
        else
        {
            string allCountStr1 = cmpInfo.getAValue(sql7).ToString();
            string allCountStr2 = cmpInfo.getAValue(sql6).ToString();
            if (allCountStr1 == allCountStr2) sql3 = sql5;
            else
            {
                sql3 = sql3_0;
            }

        }

        dt = cmpInfo.getMySqlDataSet(sql3);


        string savePath = "";
        string path = "";
        string jiShu = "";
        string tmp = "";

        string psdUrl = "";//电影链接解密过的密码
        string defaultEncodeStr = "";//更换默认解密码之前的电影播放列表
        string childMovieId = "";
        string randomNumber = "";

        string playUrlList = "";

        string hostUrl = "";
        // This host keeps any port, so for text host:8080/vodPlay.aspx after the scheme hostUrl is
        // host:8080.
        Uri url = Request.Url;
        if (url != null && url.ToString() != "" && url.ToString().Contains("http://"))
        {
            hostUrl = url.ToString().Substring(7);
            hostUrl = hostUrl.Remove(hostUrl.IndexOf("/"));
        }
        else
        {
            // Non-http URLs redirect to Default.aspx, ending the response before any part URL is
            // built.
            Response.Redirect("Default.aspx");
        }

        // The skin URL points at /bfq/skin_xunlei2.zip on the request host and port.
        string tmpUrl = "http://" + hostUrl + "/bfq/skin_xunlei2.zip";
        this.ViewState.Add("bltSkin", tmpUrl);

        for (int j = 0; j < dt.Tables[0].Rows.Count; j++)
        {
            savePath = dt.Tables[0].Rows[j]["SavePath"].ToString();
            jiShu = dt.Tables[0].Rows[j]["PartNumber"].ToString().Trim();
            // A colon marks a plain path: its first character becomes the first URL segment and
            // the text after the drive letter, colon and backslash the rest, so D:\films\a b.mp4
            // gives a URL ending in host:8080/D/films/a%20b.mp4.
            if (savePath.Contains(":"))
            {
                tmp = savePath.Substring(0, 1);
                path = savePath.Substring(3);
                path = path.Replace("\\", "/");
                psdUrl = "http://" + hostUrl + "/" + tmp + "/" + path;

                // Only spaces are percent-encoded; other characters in the path stay as stored.
                if (psdUrl.Contains(" "))
                {
                    psdUrl = psdUrl.Replace(" ", "%20");
                }
            }
            else
            {
                // Other paths use the listen port instead: host:8080 loses its port and becomes
                // host:8081 when nglisten is 8081.
                string tmpHostUrl = hostUrl;
                if (tmpHostUrl.Contains(":")) tmpHostUrl = tmpHostUrl.Remove(tmpHostUrl.IndexOf(":"));
                tmpHostUrl = tmpHostUrl + ":" + nglisten.ToString();//添加ng端口号

                childMovieId = dt.Tables[0].Rows[j]["ChildMovieID"].ToString();
                randomNumber = dt.Tables[0].Rows[j]["randomNumber"].ToString();
                savePath = jiajiemi.Decrypt(savePath, jiajiemi.sKey2, jiajiemi.sLV2);

                // The first two decrypted characters are dropped and backslashes become slashes,
                // so the decrypted text is expected to begin with a drive letter and colon.
                savePath = savePath.Substring(2);
                savePath = savePath.Replace("\\", "/");
                psdUrl = "http://" + tmpHostUrl + savePath;
                string tmp1 = psdUrl; string tmp2 = "";
                // Doubled braces leave the literal {start_bytes} in the query, followed by the
                // ChildMovieID, the trimmed part number, the randomNumber of the row and a new
                // getRadomNumber() value for each part.
                tmp2 = "?start={{start_bytes}}&mid={0}&pn={1}&rn={2}&lanbedex={3}";
                psdUrl = tmp1 + string.Format(tmp2, childMovieId, jiShu, randomNumber, cmpInfo.getRadomNumber());
            }

                // Each part adds one entry, a caption and its URL joined by a bar and ended by an
                // asterisk, e.g. 正在播放《Name》- 01|url*; two parts give two such entries back to
                // back.
                defaultEncodeStr = defaultEncodeStr + "正在播放《" + Name + "》- " + jiShu + "|" + psdUrl + "*";

            // The index j of each list item matches the entry order in BLTUrls, and clicking the
            // item sets movieSets to that index before calling Set_MovieSets.
            playUrlList = playUrlList + "<li id=\"pul" + j + "\">" + "<a href=\"#\" onclick=\"movieSets=" + j + ";Set_MovieSets();\">" + jiShu.Trim() + "</a></li>";
        }

        // Both strings stay empty when the movie has no parts.
        this.ViewState.Add("BLTUrls", defaultEncodeStr);
        this.ViewState.Add("playUrlList", playUrlList);
        //获取单部电影分集信息结束

        //获取本站推荐电影开始
        string movieName = "";
        string faceImgUrl = "";

        int showLevel = 0;
        string level = "";

        // Both recommendation queries take at most ten movies, newest MovieJoinTime first.
        int topCount = 10;
        string anime = "11", record = "13";

        string topMoviesHtmlStr = "";

        //1：优先显示最新添加电影
        string sql10 = String.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,movieclass as b where a.IsDelete = false and a.Recommended = true and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", topCount);
        // Recommended, non-deleted movies come first.
        dt = cmpInfo.getMySqlDataSet(sql10);
        recordedCount = dt.Tables[0].Rows.Count;
        if (recordedCount > 0)
        {
            for (int i = 0; i < recordedCount; i++)
            {
                movieid = dt.Tables[0].Rows[i]["movieID"].ToString();
                movieName = dt.Tables[0].Rows[i]["movieName"].ToString();
                MovieClassName = dt.Tables[0].Rows[i]["MovieClassName"].ToString();
                classID = dt.Tables[0].Rows[i]["MovieClassID"].ToString();

                faceImgUrl = dt.Tables[0].Rows[i]["MoviePlacard"].ToString();
                if (faceImgUrl.Contains("\\"))
                {
                    faceImgUrl = "../pic/" + faceImgUrl.Substring(faceImgUrl.LastIndexOf("\\") + 1);
                }

                if (classID == anime)
                {
                    MovieClassName = "更新至" + cmpInfo.getJishu(movieid) + "集";
                }
                else if (classID == record)
                {
                    MovieClassName = cmpInfo.getJishu(movieid);
                }

                topMoviesHtmlStr += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";

                // The card links to ../turn.aspx with the movie ID as stored.
                topMoviesHtmlStr += String.Format("<a href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", movieid, movieName, faceImgUrl, movieName);

                level = dt.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                int.TryParse(level, out showLevel);
                // One star div per recommendation level, e.g. level 2 gives two xingImg divs;
                // levels of 0 or below, or unparsable ones, give none.
                if (showLevel > 0)
                {
                    topMoviesHtmlStr += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                    for (int j = 0; j < showLevel; j++)
                    {
                        topMoviesHtmlStr += "<div class=\"xingImg\"></div>";
                    }
                    topMoviesHtmlStr += "</div></span>";
                }
                topMoviesHtmlStr += String.Format("</a></div><span><a href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", movieid, movieName, movieName);
            }
        }
        else
        {
            //2:如果最新添加电影为0则显示最近活跃
            sql10 = String.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", topCount);
            // Runs only when no movie is flagged Recommended, and drops that filter.
            dt = cmpInfo.getMySqlDataSet(sql10);
            recordedCount = dt.Tables[0].Rows.Count;

            if (recordedCount > 0)
            {
                for (int i = 0; i < recordedCount; i++)
                {
                    movieid = dt.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = dt.Tables[0].Rows[i]["movieName"].ToString();
                    MovieClassName = dt.Tables[0].Rows[i]["MovieClassName"].ToString();

                    faceImgUrl = dt.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    if (faceImgUrl.Contains("\\"))
                    {
                        faceImgUrl = "../pic/" + faceImgUrl.Substring(faceImgUrl.LastIndexOf("\\") + 1);
                    }
                    classID = dt.Tables[0].Rows[i]["MovieClassID"].ToString();
                    if (classID == anime)
                    {
                        MovieClassName = "更新至" + cmpInfo.getJishu(movieid) + "集";
                    }
                    else if (classID == record)
                    {
                        MovieClassName = cmpInfo.getJishu(movieid);
                    }



                    topMoviesHtmlStr += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    topMoviesHtmlStr += String.Format("<a href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", movieid, movieName, faceImgUrl, movieName);

                    level = dt.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                    int.TryParse(level, out showLevel);
                    if (showLevel > 0)
                    {
                        topMoviesHtmlStr += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                        for (int j = 0; j < showLevel; j++)
                        {
                            topMoviesHtmlStr += "<div class=\"xingImg\"></div>";
                        }
                        topMoviesHtmlStr += "</div></span>";
                    }

                    // In this fallback list alone, the (高清版) marker, checked first, or else the
                    // (3D版) marker is removed from the caption and replaced by a badge span.
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        topMoviesHtmlStr += "<span class=\"chaoqing2\"></span>";

                    }
                    else if (movieName.Contains("(3D版)"))
                    {
                        movieName = movieName.Replace("(3D版)", "");
                        topMoviesHtmlStr += "<span class=\"sanD\"></span>";

                    }
                    topMoviesHtmlStr += String.Format("</a></div><span><a href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", movieid, movieName, movieName);
                }
            }
            else
            {
                // Shown when neither query finds a movie.
                topMoviesHtmlStr += "暂无电影";
            }

        }

        this.ViewState.Add("benZhanTuiJian", topMoviesHtmlStr);
        //获取本站推荐电影结束
    }
}
