/*
 * Builds the play page for one movie: it reads the streaming server's name and listen port from a
 * config file beside the site folder, then loads the movie chosen by the movieID query value,
 * raises its hit counters and renders its summary HTML. Next it turns the movie's childmovie rows
 * into a <list> of <m> entries whose src points at that server. Last it renders up to ten
 * recommended movies, or the ten newest when none are recommended. Results go into ViewState under
 * movieInfo, playUrlList and benZhanTuiJian, and into the public netBarName and num fields.
 */
using System;

public partial class cmpPlay : System.Web.UI.Page
{
    /// <summary>
    /// Filled from the "name" column of the first row of the information table.
    /// </summary>
    public string netBarName = "";
	/// <summary>
	/// Copied unchanged from the "num" query value, or "0" when that is absent.
	/// </summary>
	public string num = "0";
    protected void Page_Load(object sender, EventArgs e)
    {

        //获取服务器ip和端口
        string filePath = Server.MapPath("~");
        // A trailing backslash is stripped first so the next Remove cuts off the site folder
        // itself. For example, "D:\web\site\" becomes "D:\web\site", then "D:\web\", then
        // "D:\web\FastMovie\log\temp.dat".
        if (filePath.EndsWith(@"\"))
            filePath = filePath.Remove(filePath.LastIndexOf(@"\"));
        filePath = filePath.Remove(filePath.LastIndexOf('\\') + 1);
        filePath = filePath + @"FastMovie\log\temp.dat";
        // Response.End stops the request here, so the read below never runs on a missing file.
        if (!System.IO.File.Exists(filePath))
        {
            Response.Write("服务器配置有问题，请正确配置流媒体服务器！");
            Response.End();
        }
        System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open);
        // The config text is decoded as GB2312.
        System.IO.StreamReader sr = new System.IO.StreamReader(fs, System.Text.Encoding.GetEncoding("GB2312"));
        string conText = sr.ReadToEnd();
        sr.Close();
        fs.Close();

        conText = conText.Replace("/r/n", "");
        conText = conText.Replace("/n", "");
        // Replaces each pair of spaces with one in a single pass, because getKeyValue skips
        // exactly one separator character after the key.
        conText = conText.Replace("  ", " ");
        string serverName = getKeyValue(conText, "server_name");
        int port = 0;
        int.TryParse(getKeyValue(conText, "listen"), out port);
        // A missing or non-numeric listen value leaves port at 0, which is caught here.
        if (serverName.Length < 1 || port < 1)
        {
            Response.Write("获取服务器ip或者端口失败!");
            Response.End();
        }
        serverName = serverName + ":" + port;









		string movieID = Request.QueryString["movieID"] == null ? "" : Request.QueryString["movieID"];
		num = (Request.QueryString["num"] == null ? "0" : Request.QueryString["num"]);
        // Doubles backslashes and single quotes so the value stays inside the '{0}' literals of
        // the queries below. For example, a'b becomes a''b.
        string sqlMovieID = movieID.Replace("\\", "\\\\").Replace("'", "''");

        System.Data.DataSet ds = null;


        string moviePlacard = "";
        string movieName = "";
        string moviePlayer = "";
        string movieAreaName = "";// 地区
        string movieDirector = "";
        string movieClassID = "";
        string movieClassName = "";
        string movieBrief = "";
        string movieJoinTime = "";
        int hitCount = 0;
        string movieAge = "";
		
		//用于展示电影详情的内容
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        string sql = string.Format(@"select a.MovieId,a.MovieName,a.MovieClassID,a.MovieAreaID,a.MovieJoinTime,a.MovieDirector,a.MoviePlayer,a.MovieBrief,a.MoviePlacard,a.HitCount,a.MovieAge,a.userLevelID,b.MovieAreaName,c.MovieClassName,ul.userLevelName,a.MovieRecommendLevel from movie a,moviearea b,movieclass c,userlevels ul where a.userLevelID=ul.userLevelID and a.MovieAreaID=b.MovieAreaID and a.MovieClassID=c.MovieClassID and a.isDelete=0 and a.MovieId='{0}'", sqlMovieID);
        string upString = string.Format("update movie set HitCount=HitCount+1,MonthHit=MonthHit+1 where isdelete=0 and  MovieID='{0}'", sqlMovieID);

        string sqls = "select * from information";
        // Rows[0] is read without a count check, so the information table must hold at least one
        // row.
        LanbeDexConnMySqlDB dbconn = new LanbeDexConnMySqlDB();
        System.Data.DataSet InfoDs = dbconn.getMySqlDataSet(sqls);
        string versionID = InfoDs.Tables[0].Rows[0]["versionID"].ToString();
        netBarName = InfoDs.Tables[0].Rows[0]["name"].ToString();

        int rows = 0;
        if (movieID != "")
        {
            ds = dbconn.getMySqlDataSet(sql);

            rows = ds.Tables[0].Rows.Count;


            if (ds != null)
            {
                if (rows > 0)
                {
                    // clearMonthHit runs before upString, which adds one to both HitCount and
                    // MonthHit.
                    dbconn.clearMonthHit();
                    dbconn.excuteSqlStr(upString);

                    moviePlacard = ds.Tables[0].Rows[0]["MoviePlacard"].ToString();
                    // Keeps only the file name under pic/. For example, "x\y\a.jpg" becomes
                    // "pic/a.jpg".
                    if (moviePlacard.Contains(@"\"))
                        moviePlacard = "pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf(@"\") + 1);
                    movieName = ds.Tables[0].Rows[0]["MovieName"].ToString();
                    moviePlayer = ds.Tables[0].Rows[0]["MoviePlayer"].ToString();
                    movieAreaName = ds.Tables[0].Rows[0]["MovieAreaName"].ToString();
                    movieDirector = ds.Tables[0].Rows[0]["MovieDirector"].ToString();
                    movieClassID = ds.Tables[0].Rows[0]["MovieClassID"].ToString();
                    movieClassName = ds.Tables[0].Rows[0]["MovieClassName"].ToString();
                    movieBrief = ds.Tables[0].Rows[0]["MovieBrief"].ToString();
                    movieJoinTime = ds.Tables[0].Rows[0]["MovieJoinTime"].ToString();
                    int.TryParse(ds.Tables[0].Rows[0]["HitCount"].ToString(), out hitCount);
                    //播放数增加
                    hitCount = hitCount + 1;
                    movieAge = ds.Tables[0].Rows[0]["MovieAge"].ToString();


                    sb.Append(@"<ul class=""mrList"" style=""height:358px; overflow:hidden;"">");
                    sb.AppendFormat(@"<li class=""mrListOne""><div class=""imgDiv""><a href=""mv.aspx?movieID={0}"" title=""{1}"">", movieID, movieName);
                    sb.AppendFormat(@"<img src=""{0}"" alt=""{1}"" onerror=""src='images/nopicture.jpg'"" /></a> </div>", moviePlacard, movieName);
                    sb.AppendFormat(@"<p class=""mrListOneName""><a href=""mv.aspx?movieID={0}"" title=""{1}"">{2}</a></p>", movieID, movieName, movieName);
                    sb.AppendFormat(@"<p>地区：{0}</p>", movieAreaName);
                    sb.AppendFormat(@"<p>类型：{0}</p>", movieClassName);
                    sb.AppendFormat(@"<p>播放：{0}次</p></li>", hitCount);
                    sb.AppendFormat(@"<li class=""mvInfo"">主演：{0}</li>", moviePlayer);
                    // The brief is cut to its first 145 characters.
                    if (movieBrief.Length > 145)
                        movieBrief = movieBrief.Substring(0, 145);
                    sb.AppendFormat(@"<li class=""mvInfo"">简介：{0}</li>", movieBrief);
                    sb.Append(@"</ul>");


                    sb.Append(@"<div class=""mrListMore"">");
                    sb.AppendFormat(@"<a href=""mv.aspx?movieID={0}"">详情>></a>", movieID);
                    sb.Append(@"</div>");

                    ViewState.Add("movieInfo", sb.ToString());
                }
                else
                {
                    // Redirects to Error.htm when the movie is not found, when the data set is
                    // null, or when movieID is empty.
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


        string sqlUrl = string.Format(@"select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", sqlMovieID);

        string sqlUrl1 = string.Format(@"select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", sqlMovieID);
        string sqlUrl2 = string.Format(@"select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) desc", sqlMovieID);
        // In MySQL, "and PartNumber" keeps only rows whose part number converts to a non-zero
        // number, and PartNumber+0 sorts by that number.
        string sqlUrl3 = string.Format(@"select * from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", sqlMovieID);//用于分集电影

        string sqlUrl4 = string.Format(@"select count(PartNumber) as allCount from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", sqlMovieID);
        string sqlUrl5 = string.Format(@"select count(PartNumber) as allCount from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", sqlMovieID);//用于分集电影
        // Class "13" gets descending text order. For other classes, the two counts are compared.
        // If every part number is numeric, the counts are equal and numeric order is used, so
        // parts 1, 2, 10 stay in that order instead of the text order 1, 10, 2. Otherwise the text
        // is converted to GBK with spaces removed and sorted ascending.
        if (movieClassID == "13")//倒序排序电影
            sqlUrl = sqlUrl2;
        else
        {
            string result = (dbconn.getAValue(sqlUrl5)).ToString();//分集连续电影的个数
            string result1 = (dbconn.getAValue(sqlUrl4)).ToString();//电影个数
            if (result == result1)
                sqlUrl = sqlUrl3;
            else
                sqlUrl = sqlUrl1;
        }


        ds = dbconn.getMySqlDataSet(sqlUrl);

        string randomRumber = "";
        string videoUrl = "";
        string videoUrl0_7 = "";
        string partNum = "";

        string playUrlList = "<list>";

        // Builds one <m> entry per episode row.
        for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
        {
            randomRumber = ds.Tables[0].Rows[j]["randomNumber"].ToString();

            videoUrl = ds.Tables[0].Rows[j]["SavePath"].ToString();
            // SavePath is stored encrypted and is decrypted with jiajiemi's sKey2 and sLV2.
            videoUrl = jiajiemi.Decrypt(videoUrl, jiajiemi.sKey2, jiajiemi.sLV2);
            // Drops the first two characters and turns backslashes into slashes. For example,
            // "D:\mv\a.mp4" becomes "/mv/a.mp4".
            videoUrl = videoUrl.Substring(2);
            videoUrl = videoUrl.Replace(@"\", "/");
            partNum = ds.Tables[0].Rows[j]["PartNumber"].ToString();

            videoUrl0_7 = "http://" + serverName + videoUrl;
            videoUrl0_7 += string.Format("?start={{start_bytes}}&mid={0}&pn={1}&rn={2}", movieID, partNum, randomRumber);

            // movieName still holds the played movie's name here, because the recommendation loop
            // below overwrites it later.
            playUrlList += string.Format(@"<m type=""2"" src=""{0}"" lrc="""" stream=""true"" label=""{1}"" />", videoUrl0_7, movieName + "-" + partNum.Trim());
        }
        playUrlList += "</list>";
        ViewState.Add("playUrlList", playUrlList);


        string listStr = "";
        int count = 10;
        int movieRecommendLevel = 0;//电影推荐度
        string uzhuangliu = "11";
        string daMan="13";

        // Lists up to count (10) recommended movies that are not deleted, newest first.
        string sql1 = string.Format(@"select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,movieclass as b where a.IsDelete = false and a.Recommended = true and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", count);
        ds = dbconn.getMySqlDataSet(sql1);
        rows = ds.Tables[0].Rows.Count;
        if (rows > 0)
        {
            for (int i = 0; i < rows; i++)
            {
                // From here on, movieID, movieName, movieClassID and the other locals hold each
                // listed movie and no longer the played one.
                movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                movieClassName = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                movieClassID = ds.Tables[0].Rows[i]["MovieClassID"].ToString();
                moviePlacard = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                if (moviePlacard.Contains(@"\"))
                    moviePlacard = "pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf(@"\") + 1);
                // For class uzhuangliu ("11"), the class name is replaced with "更新至" + getJishu +
                // "集". For daMan ("13"), the getJishu result is used as it is.
                if (movieClassID == uzhuangliu)//u状态栏电影显示更新集数
                {
                    movieClassName = "更新至" + dbconn.getJishu(movieID) + "集";
                }
                else if (movieClassID == daMan)//大慢 
                {
                    movieClassName = dbconn.getJishu(movieID);
                }

                listStr += @"<div class=""mDisplayOne""><div class=""picDiv"">";
				listStr += string.Format(@"<a href=""turn.aspx?movieID={0}"" title=""{1}""><img src=""{2}"" alt=""{3}"" onerror=""src='images/nopicture.jpg'"" />", movieID, movieName, moviePlacard, movieName);
                string recommendLevel = ds.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();//电影推荐度
                int.TryParse(recommendLevel, out movieRecommendLevel);
                if (movieRecommendLevel > 0)
                {
                    listStr += @"<span class=""xing""><div class=""xingBox""><div class=""xingFont""></div>";
                    // One xingImg div is added per recommendation level. For example, level 3
                    // gives three divs, and level 0 or an unparsable value adds no star box at
                    // all.
                    for (int k = 0; k < movieRecommendLevel; k++)
                    {
                        listStr += @"<div class=""xingImg""></div>";
                    }
                    listStr += @"</div></span>";


                }
                listStr += string.Format(@"</a></div><span><a href=""turn.aspx?movieID={0}"" title=""{1}"">{2}</a></span></div>", movieID, movieName, movieName);

            }
        }
        else
        {
            // This fallback runs only when no movie is recommended. It lists the ten newest movies
            // that are not deleted.
            sql1 = string.Format(@"select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", count);

            ds = dbconn.getMySqlDataSet(sql1);
            rows = ds.Tables[0].Rows.Count;
            if (rows > 0)
            {
                for (int i = 0; i < rows; i++)
                {
                    movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                    movieClassName = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                    moviePlacard = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    if (moviePlacard.Contains(@"\"))
                        moviePlacard = "pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf(@"\") + 1);
                    movieClassID = ds.Tables[0].Rows[i]["MovieClassID"].ToString();
                    if (movieClassID == uzhuangliu)//u状态栏电影显示更新集数
                    {
                        movieClassName = "更新至" + dbconn.getJishu(movieID) + "集";
                    }
                    else if (movieClassID == daMan)//大慢
                    {
                        movieClassName = dbconn.getJishu(movieID);
                    }

                    listStr += @"<div class=""mDisplayOne""><div class=""picDiv"">";
					listStr += string.Format(@"<a href=""turn.aspx?movieID={0}"" title=""{1}""><img src=""{2}"" alt=""{3}"" onerror=""src='images/nopicture.jpg'"" />", movieID, movieName, moviePlacard, movieName);
                    string recommendLevel = ds.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();//电影推荐度
                    int.TryParse(recommendLevel, out movieRecommendLevel);
                    if (movieRecommendLevel > 0)
                    {
                        listStr += @"<span class=""xing""><div class=""xingBox""><div class=""xingFont""></div>";
                        for (int k = 0; k < movieRecommendLevel; k++)
                        {
                            listStr += @"<div class=""xingImg""></div>";
                        }
                        listStr += @"</div></span>";
                    }




                    // This branch applies only in the fallback list. A name containing "(高清版)" or
                    // "(3D版)" loses that tag and gets a chaoqing2 or sanD badge span instead. Only
                    // the first matching tag is handled.
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        listStr += @"<span class=""chaoqing2""></span>";

                    }
                    else if (movieName.Contains("(3D版)"))
                    {
                        movieName = movieName.Replace("(3D版)", "");
                        listStr += @"<span class=""sanD""></span>";

                    }
                    listStr += string.Format(@"</a></div><span><a href=""turn.aspx?movieID={0}"" title=""{1}"">{2}</a></span></div>", movieID, movieName, movieName);

                }
            }
            else
            {
                // When the fallback query also returns no rows, the list shows only this text.
                listStr += "暂无电影";
            }

        }
        ViewState.Add("benZhanTuiJian", listStr);
    }

    /// <summary>
    /// Returns the text after key and one separator character, up to the next ';'. For example,
    /// "listen 8080;" gives "8080".
    /// </summary>
    private string getKeyValue(string str, string key)
    {

        // IndexOf finds the first occurrence of key, so the key's text must not appear earlier in
        // the file.
        str = str.Substring(str.IndexOf(key) + key.Length + 1);
        // When no ';' follows the key, IndexOf returns -1 and Substring throws
        // ArgumentOutOfRangeException.
        str = str.Substring(0, str.IndexOf(";"));
        return str;
    }
}
