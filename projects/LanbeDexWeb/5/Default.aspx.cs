/*
 * Builds the home page of a movie site on the first request and leaves postbacks alone. It tries
 * to restore a login from a cookie, records the visitor in an online list, and reads site settings
 * from the first row of the information table. It then runs a series of MySQL queries through one
 * LanbeDexConnMySqlDB instance and turns each result into an HTML fragment. Each fragment is
 * stored in ViewState under a fixed key (for example "ad", "benZhanTuiJian", "alribex_dy" or
 * "sort_dsj"). If the homepage switch is set, the request is redirected away before any list is
 * built.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

public partial class _5_Default : System.Web.UI.Page
{
    /// <summary>
    /// All work sits inside the !IsPostBack branch, so the fragments are built only on the first
    /// request. On a postback the page renders from the ViewState values that were saved by that
    /// first run.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
             // This one connection object serves every query in the method and the getJishu calls,
             // so the method opens no other connection.
             LanbeDexConnMySqlDB conn = new LanbeDexConnMySqlDB();
            
             //登录返回
            Session["loginUrl"] = Request.Url.ToString();
            
            // The same OnLine instance is used both to remove a user after a failed cookie login
            // and to register the current visitor.
            OnLine online = new OnLine();
            //自动登录
            if ((Session["userLogin"] == null) && (Request.Cookies["lanbedexUser"] != null) && (Request.Cookies["lanbedexUser"].HasKeys))
            {
                // Auto-login is tried only when the session has no userLogin value and the
                // lanbedexUser cookie carries subkeys. The stored userName and userPwd values are
                // checked through users.isUserWithCookie.
                if (!users.isUserWithCookie(Request.Cookies["lanbedexUser"].Values["userName"].ToString(),
                    Request.Cookies["lanbedexUser"].Values["userPwd"].ToString()))
                {
                    // When the cookie credentials are rejected, the userID from the same cookie is
                    // removed from the online list. The user is then alerted and pointed at
                    // ../login.aspx.
                    online.delUserOnLine((Request.Cookies["lanbedexUser"].Values["userID"].ToString()));
                    AlertBox.msgBox(this.Page, "自动登录失败！", "../login.aspx");
                }
            }
            //检查同时创建在线人员

            if ((Session["userID"] != null) && (Session["userName"].ToString() != null))
            {
                // A visitor with a session userID is recorded under that ID and name, together
                // with the current URL and client IP.
                online.CheckOnline(Session["userID"].ToString(), Session["userName"].ToString(), Request.Url.ToString(), Request.UserHostAddress);
            }
            else
            {
                // A visitor without a session is recorded with the client IP as the ID and a fixed
                // guest name. Two guests behind one address therefore share one entry.
                online.CheckOnline(Request.UserHostAddress, "游客", Request.Url.ToString(), Request.UserHostAddress);
            }

            // Only row 0 of the information table is read from here on, so the table must hold at
            // least one row. With an empty table, Rows[0] throws.
            string s = "select * from information";
            // versionFlag stays 0 unless versionID parses as an integer, because int.TryParse
            // writes 0 on failure. It selects the footer text and whether recommendation stars are
            // drawn.
            int versionFlag = 0;
            int count = 0;
            DataSet ds = conn.getMySqlDataSet(s);
            string switchStr = ds.Tables[0].Rows[0]["homepage"].ToString();
            // A homepage value of exactly "1" sends the visitor to Expired.aspx?qk=1.
            // Response.Redirect(string) ends the response, so none of the queries below run in
            // that case.
            if (switchStr == "1")
            {
                Response.Redirect("Expired.aspx?qk=1");
            }

            string ad = ds.Tables[0].Rows[0]["AD"].ToString();
            string Name = ds.Tables[0].Rows[0]["Name"].ToString();
            string versionID = ds.Tables[0].Rows[0]["versionID"].ToString();
            string port = ds.Tables[0].Rows[0]["port"].ToString(); ;
            string gonggao = ds.Tables[0].Rows[0]["abort"].ToString();
            // Convert.ToBoolean needs a non-null MemberFunction value. A DBNull in that column
            // throws InvalidCastException here.
            bool memberFunction = Convert.ToBoolean(ds.Tables[0].Rows[0]["MemberFunction"]);
            string urll = Request.Url.ToString();
            int.TryParse(versionID, out versionFlag);
            string user = "";
            // Login and logout links are added only when the member feature is on. Otherwise user
            // stays empty and the footer simply starts with "<br />".
            if (memberFunction)
            {
                if (Session["userLogin"] == null)
                {
                    user += "请先&nbsp;&nbsp;<a href='../login.aspx'>登录</a>";
                }
                else
                {
                    // A logged-in session gets a link that opens ../userInfo.aspx in a fixed-size
                    // popup window.
                    user += "登录成功！<a href='#' onclick=\"window.open ('../userInfo.aspx','newwindow','top=150,left=200,width=460,height=215,toolbar=no,menubar=no,scrollbars=no,resizable=yes,location=no,status=no')\">查看个人信息</a>";
                    // The logout link points at ../login.aspx as well.
                    user += "&nbsp;&nbsp;<a href='../login.aspx'>注销登录</a>";
                }
            }

            gonggao = ds.Tables[0].Rows[0]["abort"].ToString();
            // An empty notice column is replaced by a built-in welcome text, so the "gonggao"
            // ViewState entry is never empty.
            if (gonggao == "")
            {
                gonggao = "欢迎光临本站，本影院提供优质的电影服务。如果您在公告场合观看本站，请保管好自己的财物，防止丢失和被窃";
            }
            ViewState.Add("gonggao", gonggao);
            ad = "";
            string va1 = "本程序仅供技术爱好研究使用。由本程序造成的一切纠纷,直接或间接造成的损失，由使用者承担。从您使用本程序的一刻起，即视为您已经接受本声明！<br />";
            va1 += "建议您购买正版电影使用，谢谢!";
            string va2 = "本程序仅供技术爱好研究,免费使用。由本程序造成的一切纠纷,直接或间接造成的损失，由使用者承担。从您使用本程序的一刻起，即视为您已经接受本声明！<br />";
            va2 += "建议您购买正版软件使用！购买地址：<a href=\"http://www.sample-vendor.example\">http://www.sample-vendor.example</a><br />";
            string va3 = "Copyright2013 示例信息科技有限公司 视听节目许可证号0000000 冀网文[2013]0000-000号 冀B2-00000000";
            // The footer depends on versionFlag: 6 selects va3, 1 or 4 selects va1, and every
            // other value selects va2. That includes 0 from an unparsable versionID; for example,
            // versionID "abc" gives 0 and then va2.
            if (versionFlag == 6)
            {
                ad = va3;
            }
            else if (versionFlag == 1 || versionFlag == 4)
            {
                ad = va1;
            }
            else
            {
                ad = va2;
            }
            // The member links come first, then a line break, then the chosen footer. Later steps
            // append more lines to this same string.
            ad = user + "<br />" + ad;

            // One row returns four counts: all movies, movies whose join time is after today, all
            // child-movie rows, and downloadNew rows with State '4' finished after today. The date
            // literal comes from DateTime.Now.ToShortDateString(), so its text follows the
            // server's current culture.
            s = "SELECT Count(movieid) as allCount,(select count(movieid) from `netclientdb`.`movie` where movieJoinTime>'" + DateTime.Now.ToShortDateString() +
                "') as todayCount,(select count(ChildMovieID) from childmovie) as allChildCount,(select count(id) from downloadNew where FinishTime>'" + DateTime.Now.ToShortDateString() +
                "' and State='4') as downCount FROM `netclientdb`.`movie`";
            // Any failure in the statistics query is swallowed. The footer then lacks the
            // statistics line, but the rest of the page still renders.
            try
            {
                ds = conn.getMySqlDataSet(s);
                ad = ad + "<br />本站总共有影视<font color='#ff671d'>" + ds.Tables[0].Rows[0]["allCount"].ToString()
                    + "</font>部，<font color='#ff671d'>" + ds.Tables[0].Rows[0]["allChildCount"].ToString()
                    + "</font>集.今日更新<font color='#ff671d'>" + ds.Tables[0].Rows[0]["todayCount"].ToString()
                    + "</font>部，<font color='#ff671d'>" + ds.Tables[0].Rows[0]["downCount"].ToString() + "</font>集";
            }
            catch
            {
            }

            string oldPic, newPic, pic;
            int a, b, c;
            string url, Player, Schedule, Typename, id, key, label, UserLogin,
                types, areas, joinTime, HitCount, Act, newgonggao,
                aliright, bgColor, typeNames, MovieClassID, albumName, albumID, TvTag
                , oldImg;
            int t = 0;
            bool IsAll;
            string[] classstr = { "经典系列", "国内明星", "国外明星", "经典影视" };
            url = "";
            oldPic = "";
            newPic = "";
            pic = "";
            a = 0;
            b = 0;
            c = 0;
            Player = "";
            Schedule = "";
            Typename = "";
            id = "";
            key = "";
            label = "";
            oldImg = "images/nopicture.jpg";
            UserLogin = "";
            types = "";
            typeNames = "";
            areas = "";
            joinTime = "";
            HitCount = "0";
            Act = "";
            newgonggao = "";
            aliright = "";
            bgColor = "";
            MovieClassID = "";
            albumName = "";
            albumID = "";
            // TvTag "11" and FTvTag "13" are compared as strings with the MovieClassID column
            // text. Matching rows get an extra label from conn.getJishu.
            TvTag = "11";
            string FTvTag = "13";
            string recommendLevel = "";
            string definition = "";
            string recommends = "";
            int rLevel;
            // 在线播放最近更新 
            string zxgxStr = "";
            // If a FinishTime does not parse, DateTime.TryParse sets updateTime to
            // DateTime.MinValue. The item then shows the date "1-1".
            DateTime updateTime = System.DateTime.Now;

            // rLevel is reused in several roles. It is a row limit here (15), the album limit
            // later (43), the recommendation limit (10) and the category limit (8), and it also
            // holds each movie's star count.
            rLevel = 15;
            // This reads the 15 most recently finished downloads with State '4', newest first.
            s = "select MovieID,MovieName,RealName,FinishTime,MoviePlayer from downloadNew as d where FinishTime>'00-00-00' and State='4' order by FinishTime desc limit " + rLevel;
            ds = conn.getMySqlDataSet(s);
            count = ds.Tables[0].Rows.Count;
            for (int i = 0; i < count; i++)
            {//电影ID，电影名,真实名称,完成时间
                id = ds.Tables[0].Rows[i]["movieID"].ToString();
                // Names are HTML-encoded before they go into attributes and link text. The ID and
                // date are inserted as they are.
                key = HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["MovieName"].ToString());
                // The column is named "realName" here but RealName in the query. DataRow lookup by
                // name ignores case when the name is unambiguous, so it still resolves.
                label = HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["realName"].ToString());
                Player = ds.Tables[0].Rows[i]["MoviePlayer"].ToString();
                DateTime.TryParse(ds.Tables[0].Rows[i]["FinishTime"].ToString(), out updateTime);
                Schedule = updateTime.Month.ToString() + "-" + updateTime.Day.ToString();
                // The first three entries get the num1 class and the rest get num. The visible
                // rank is i + 1, so ranks run from 1 to 15.
                if (i < 3)
                {
                    // The tooltip joins the name and the real name, while the link text shows only
                    // the name and the real name follows in brackets.
                    zxgxStr += string.Format("<li><span class=\"num1\">{0}</span><span class=\"mrListName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={1}\" title=\"{2}\">{3}</a>[{4}]</span>{5}</li>", i + 1, id, key + label, key, label, Schedule);
                }
                else
                {
                    zxgxStr += string.Format("<li><span class=\"num\">{0}</span><span class=\"mrListName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={1}\" title=\"{2}\">{3}</a>[{4}]</span>{5}</li>", i + 1, id, key + label, key, label, Schedule);
                }
            }
            // The list is padded to 15 entries with placeholder items dated today, and numbering
            // continues from count + 1. For example, 12 rows give placeholders 13 to 15, all with
            // class num because j is at least 3.
            if (count < rLevel)
            {
                Schedule = System.DateTime.Now.Month + "-" + System.DateTime.Now.Day;
                for (int j = count; j < rLevel; j++)
                {
                    if (j < 3)
                    {
                        zxgxStr += String.Format("<li><span class=\"num1\">{0}</span><span class=\"mrListName\"><a href=\"#\" title=\"…\">暂无电影</a></span>{1}</li>", j + 1, Schedule);
                    }
                    else
                    {
                        zxgxStr += String.Format("<li><span class=\"num\">{0}</span><span class=\"mrListName\"><a href=\"#\" title=\"…\">暂无电影</a></span>{1}</li>", j + 1, Schedule);
                    }
                }
            }
            // The fragment is stored under alribex_xz.
            this.ViewState.Add("alribex_xz", zxgxStr);

            // Each album category shows up to 43 albums, updated most recently first. Only albums
            // with movieCount above 0 are listed.
            rLevel = 43;
            //专辑最近更新
            for (int j = 0; j < classstr.Length; j++)
            {
                // The state is reset for each category, so a category with no rows stores an empty
                // string rather than the previous category's links.
                ds = null;
                count = 0;
                url = "";
                // Only the last classstr entry is matched against the albumClass1 column. The
                // other three entries are matched against albumClass.
                if (classstr[j] == "经典影视")
                {
                    s = String.Format("select albumID,albumName,albumPic from album" +
                     " where movieCount>0 and albumClass1='{0}' order by localUpdateTime desc limit {1}", classstr[j], rLevel);

                }
                else
                {
                    s = String.Format("select albumID,albumName,albumPic from album" +
                     " where movieCount>0 and albumClass='{0}' order by localUpdateTime desc limit {1}", classstr[j], rLevel);

                }
                ds = conn.getMySqlDataSet(s);
                count = ds.Tables[0].Rows.Count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        albumID = ds.Tables[0].Rows[i]["albumID"].ToString();
                        albumName = HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["albumName"].ToString());

                        // The encoded album name is used both in the albumName query-string value
                        // and as the link text of the mvlist.aspx link.
                        url += String.Format("<a href=\"mvlist.aspx?albumID={0}&albumName={1}\">{2}</a>", albumID, albumName, albumName);
                    }
                }
                // The index j links classstr to its key: 0 goes to alribex_jdxl, 1 to
                // alribex_gnmx, 2 to alribex_gwmx and 3 to alribex_dyjx. Reordering classstr
                // changes which block each list appears in.
                switch (j)
                {
                    case 0:
                        this.ViewState.Add("alribex_jdxl", url);
                        break;
                    case 1:
                        this.ViewState.Add("alribex_gnmx", url);
                        break;
                    case 2:
                        this.ViewState.Add("alribex_gwmx", url);
                        break;
                    case 3:
                        this.ViewState.Add("alribex_dyjx", url);
                        break;
                }
            }

            // The recommendation block shows up to 10 movies that are flagged Recommended and not
            // deleted, newest join time first.
            rLevel = 10;
            //本站推荐
            s = String.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition " +
                        "from movie as a , movieclass as b " +
                        "where a.IsDelete = false and a.Recommended = true and a.MovieClassID = b.MovieClassID " +
                        "order by a.MovieJoinTime desc limit {0}", rLevel);

            ds = conn.getMySqlDataSet(s);
            count = ds.Tables[0].Rows.Count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    // The key "movieID" matches the selected MovieId column through the same
                    // case-insensitive DataRow lookup.
                    id = ds.Tables[0].Rows[i]["movieID"].ToString();
                    key = HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["movieName"].ToString());

                    Typename = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                    MovieClassID = ds.Tables[0].Rows[i]["MovieClassID"].ToString();
                    definition = ds.Tables[0].Rows[i]["MovieDefinition"].ToString();
                    pic = HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["MoviePlacard"].ToString());
                    // A poster path that contains a backslash is reduced to its file name under
                    // ../pic/. For example, "D:\posters\a.jpg" becomes "../pic/a.jpg", while paths
                    // without a backslash are used as stored.
                    if (pic.Contains("\\"))
                    {
                        pic = "../pic/" + pic.Substring(pic.LastIndexOf("\\") + 1);
                    }
                    // For rows whose class equals TvTag or FTvTag, isAll must be a non-null value
                    // that converts to bool. It is passed with the ID and class to conn.getJishu.
                    if (MovieClassID == TvTag || MovieClassID == FTvTag)
                    {
                        IsAll = Convert.ToBoolean(ds.Tables[0].Rows[i]["isAll"]);
                        Typename = conn.getJishu(id, MovieClassID, IsAll);
                    }
                    recommends += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    // The image tooltip and alt text use the name before any edition suffix is
                    // removed below. A broken poster falls back to images/nopicture.jpg through
                    // onerror.
                    recommends += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", id, key, pic, key);

                    // Stars are drawn unless versionFlag is 3. One xingImg div is added per unit
                    // of MovieRecommendLevel; for example, "4" gives four divs, while "0" or a
                    // non-numeric value gives no star box at all.
                    if (versionFlag != 3)
                    {
                        recommendLevel = ds.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                        // Overwriting rLevel here does not affect the fallback query below. That
                        // query runs only when this loop ran zero times, so rLevel still holds 10
                        // there.
                        int.TryParse(recommendLevel, out rLevel);
                        if (rLevel > 0)
                        {
                            recommends += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                            for (int star = 0; star < rLevel; star++)
                            {
                                recommends += "<div class=\"xingImg\"></div>";
                            }
                            recommends += "</div></span>";

                        }
                    }

                    // Only one badge is added per movie. A definition of "蓝光" takes priority;
                    // otherwise the first matching edition suffix is removed from the visible name
                    // and its badge is added.
                    if (definition == "蓝光")
                    {
                        recommends += "<span class=\"languang2\"></span>";
                    }
                    else if (key.Contains("(高清版)"))
                    {
                        key = key.Replace("(高清版)", "");
                        recommends += "<span class=\"chaoqing2\"></span>";
                    }
                    else if (key.Contains("(粤语版)"))
                    {
                        key = key.Replace("(粤语版)", "");
                        recommends += "<span class=\"yueyu2\"></span>";
                    }
                    else if (key.Contains("(3D版)"))
                    {
                        key = key.Replace("(3D版)", "");
                        recommends += "<span class=\"sanD\"></span>";
                    }

                    // The caption link uses the name with the suffix removed, so the caption can
                    // differ from the image tooltip above.
                    recommends += string.Format("</a></div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", id, key, key);
                }
            }
            else
            {
                // If no movie is flagged as recommended, this query falls back to the 10 newest
                // non-deleted movies of any class. The markup built for them is the same as above.
                s = String.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition" +
                            " from movie as a , MovieClass as b" +
                            " where a.IsDelete = false and a.MovieClassID = b.MovieClassID" +
                            " order by a.MovieJoinTime desc limit {0}", rLevel);
                ds = conn.getMySqlDataSet(s);
                count = ds.Tables[0].Rows.Count;
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        id = ds.Tables[0].Rows[i]["movieID"].ToString();
                        key = HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["movieName"].ToString());
                        Typename = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                        pic = HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["MoviePlacard"].ToString());
                        definition = ds.Tables[0].Rows[i]["MovieDefinition"].ToString();
                        if (pic.Contains("\\"))
                        {
                            pic = "../pic/" + pic.Substring(pic.LastIndexOf("\\") + 1);
                        }
                        MovieClassID = ds.Tables[0].Rows[i]["MovieClassID"].ToString();
                        if (MovieClassID == TvTag || MovieClassID == FTvTag)
                        {
                            IsAll = Convert.ToBoolean(ds.Tables[0].Rows[i]["isAll"]);
                            Typename = conn.getJishu(id, MovieClassID, IsAll);
                        }
                        recommends += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                        recommends += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", id, key, pic, key);
                        if (versionFlag != 3)
                        {
                            recommendLevel = ds.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                            int.TryParse(recommendLevel, out rLevel);
                            if (rLevel > 0)
                            {
                                recommends += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                                for (int star = 0; star < rLevel; star++)
                                {
                                    recommends += "<div class=\"xingImg\"></div>";
                                }
                                recommends += "</div></span>";

                            }
                        }

                        if (definition == "蓝光")
                        {
                            recommends += "<span class=\"languang2\"></span>";
                        }
                        else if (key.Contains("(高清版)"))
                        {
                            key = key.Replace("(高清版)", "");
                            recommends += "<span class=\"chaoqing2\"></span>";
                        }
                        else if (key.Contains("(粤语版)"))
                        {
                            key = key.Replace("(粤语版)", "");
                            recommends += "<span class=\"yueyu2\"></span>";
                        }
                        else if (key.Contains("(3D版)"))
                        {
                            key = key.Replace("(3D版)", "");
                            recommends += "<span class=\"sanD\"></span>";
                        }

                        recommends += string.Format("</a></div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", id, key, key);
                    }
                }
                else
                {
                    // If both queries return nothing, the block shows a single placeholder text
                    // instead of cards.
                    recommends += "暂无电影";
                }
            }
            // The recommendation fragment is stored under benZhanTuiJian.
            this.ViewState.Add("benZhanTuiJian", recommends);


            // The limit 8 is concatenated into the query strings when the array is built. Later
            // changes to rLevel inside the loop do not affect these queries.
            rLevel = 8;
            // There are 14 queries, and each one's array index decides its ViewState key in the
            // switch below. Index 0 covers class IDs below 10, indexes 1 to 5 cover single
            // classes, 6 covers class 11, 7 to 11 cover class 11 split by area ID, and 12 and 13
            // cover classes 10 and 13 with a limit of 4.
            string[] alribex_sql ={
                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition "+
                                "from movie as a , MovieClass as b "+
                                "where a.IsDelete = false and a.MovieClassID<10 and a.MovieClassID = b.MovieClassID "+
                                "order by a.MovieJoinTime desc limit "+rLevel,

                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition "+
                                "from movie as a , MovieClass as b "+
                                "where a.IsDelete = false and a.MovieClassID=1 and a.MovieClassID = b.MovieClassID "+
                                "order by a.MovieJoinTime desc limit "+rLevel,

                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition "+
                                "from movie as a , MovieClass as b "+
                                "where a.IsDelete = false and a.MovieClassID=3 and a.MovieClassID = b.MovieClassID "+
                                "order by a.MovieJoinTime desc limit "+rLevel,

                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition "+
                                "from movie as a , MovieClass as b "+
                                "where a.IsDelete = false and a.MovieClassID=2 and a.MovieClassID = b.MovieClassID "+
                                "order by a.MovieJoinTime desc limit "+rLevel,

                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition "+
                                "from movie as a , MovieClass as b "+
                                "where a.IsDelete = false and a.MovieClassID=5 and a.MovieClassID = b.MovieClassID "+
                                "order by a.MovieJoinTime desc limit "+rLevel,

                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition "+
                                "from movie as a , MovieClass as b "+
                                "where a.IsDelete = false and a.MovieClassID=6 and a.MovieClassID = b.MovieClassID "+
                                "order by a.MovieJoinTime desc limit "+rLevel,

                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition "+
                                "from movie as a , MovieClass as b "+
                                "where a.IsDelete = false and a.MovieClassID=11 and a.MovieClassID = b.MovieClassID "+
                                "order by a.MovieJoinTime desc limit "+rLevel,

                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition "+
                                "from movie as a , MovieClass as b "+
                                "where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=1 and a.MovieClassID = b.MovieClassID "+
                                "order by a.MovieJoinTime desc limit "+rLevel,

                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition "+
                                "from movie as a , MovieClass as b "+
                                "where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=2 and a.MovieClassID = b.MovieClassID "+
                                "order by a.MovieJoinTime desc limit "+rLevel,

                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition "+
                                "from movie as a , MovieClass as b "+
                                "where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=3 and a.MovieClassID = b.MovieClassID "+
                                "order by a.MovieJoinTime desc limit "+rLevel,

                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition "+
                                "from movie as a , MovieClass as b "+
                                "where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=5 and a.MovieClassID = b.MovieClassID "+
                                "order by a.MovieJoinTime desc limit "+rLevel,

                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition "+
                                "from movie as a , MovieClass as b "+
                                "where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=4 and a.MovieClassID = b.MovieClassID "+
                                "order by a.MovieJoinTime desc limit "+rLevel,

                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition "+
                                "from movie as a , MovieClass as b "+
                                "where a.IsDelete = false and a.MovieClassID=10 and a.MovieClassID = b.MovieClassID "+
                                "order by a.MovieJoinTime desc limit 4",

                                "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.isAll,a.MovieDefinition "+
                                "from movie as a , MovieClass as b "+
                                "where a.IsDelete = false and a.MovieClassID=13 and a.MovieClassID = b.MovieClassID "+
                                "order by a.MovieJoinTime desc limit 4"
                              };

            StringBuilder sb = new StringBuilder();
            for (int j = 0; j < alribex_sql.Length; j++)
            {
                ds = null;
                s = "";
                count = 0;
                // types is cleared for each query, so every key receives only the cards from its
                // own query.
                types = "";
                s = alribex_sql[j];
                ds = conn.getMySqlDataSet(s);
                count = ds.Tables[0].Rows.Count;

                for (int i = 0; i < count; i++)
                {
                    id = ds.Tables[0].Rows[i]["movieID"].ToString();
                    key = HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["movieName"].ToString());
                    Typename = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                    definition = ds.Tables[0].Rows[i]["MovieDefinition"].ToString();
                    pic = HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["MoviePlacard"].ToString());
                    if (pic.Contains("\\"))
                    {
                        pic = "../pic/" + pic.Substring(pic.LastIndexOf("\\") + 1);
                    }
                    MovieClassID = ds.Tables[0].Rows[i]["MovieClassID"].ToString();
                    types += "<div class=\"mDisplayOne mainTabInfoOne\"><div class=\"picDiv\">";
                    types += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", id, key, pic, key);

                    // Rows of class TvTag or FTvTag show the getJishu label in an mTipBottom span
                    // instead of stars. The class below 10 list at index 0 never takes this path.
                    if (MovieClassID == TvTag)
                    {
                        IsAll = Convert.ToBoolean(ds.Tables[0].Rows[i]["isAll"]);
                        Typename = conn.getJishu(id, MovieClassID, IsAll);
                        types += string.Format("<span class=\"mTipBottom\">{0}</span>", Typename);
                    }
                    else if (MovieClassID == FTvTag)
                    {
                        IsAll = Convert.ToBoolean(ds.Tables[0].Rows[i]["isAll"]);
                        Typename = conn.getJishu(id, MovieClassID, IsAll);
                        types += string.Format("<span class=\"mTipBottom\">{0}</span>", Typename);
                    }
                    else
                    {
                        // For all other classes, stars follow the same versionFlag-3 and
                        // recommendation-level rule as the recommendation block.
                        if (versionFlag != 3)
                        {
                            recommendLevel = ds.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                            int.TryParse(recommendLevel, out rLevel);
                            if (rLevel > 0)
                            {
                                types += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                                for (int star = 0; star < rLevel; star++)
                                {
                                    types += "<div class=\"xingImg\"></div>";
                                }
                                types += "</div></span>";

                            }
                        }
                    }
                    if (definition == "蓝光")
                    {
                        types += "<span class=\"languang2\"></span>";
                    }
                    else if (key.Contains("(高清版)"))
                    {
                        key = key.Replace("(高清版)", "");
                        types += "<span class=\"chaoqing2\"></span>";
                    }
                    else if (key.Contains("(粤语版)"))
                    {
                        key = key.Replace("(粤语版)", "");
                        types += "<span class=\"yueyu2\"></span>";
                    }
                    else if (key.Contains("(3D版)"))
                    {
                        key = key.Replace("(3D版)", "");
                        types += "<span class=\"sanD\"></span>";
                    }

                    types += string.Format("</a></div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", id, key, key);
                }
                // The key order must match the alribex_sql order. Adding or reordering a query
                // without updating this switch stores its fragment under the wrong key, and an
                // index above 13 is silently dropped.
                switch (j)
                {
                    case 0:
                        this.ViewState.Add("alribex_dy", types);
                        break;
                    case 1:
                        this.ViewState.Add("alribex_dz", types);
                        break;
                    case 2:
                        this.ViewState.Add("alribex_xj", types);
                        break;
                    case 3:
                        this.ViewState.Add("alribex_aq", types);
                        break;
                    case 4:
                        this.ViewState.Add("alribex_kb", types);
                        break;
                    case 5:
                        this.ViewState.Add("alribex_zz", types);
                        break;
                    case 6:
                        this.ViewState.Add("alribex_dsj", types);
                        break;
                    case 7:
                        this.ViewState.Add("alribex_dsj_nd", types);
                        break;
                    case 8:
                        this.ViewState.Add("alribex_dsj_xg", types);
                        break;
                    case 9:
                        this.ViewState.Add("alribex_dsj_tw", types);
                        break;
                    case 10:
                        this.ViewState.Add("alribex_dsj_hj", types);
                        break;
                    case 11:
                        this.ViewState.Add("alribex_dsj_mj", types);
                        break;
                    case 12:
                        this.ViewState.Add("alribex_dm", types);
                        break;
                    case 13:
                        this.ViewState.Add("alribex_zy", types);
                        break;
                }
            }

            // Four hot lists are ordered by monthHit, highest first: class IDs below 10 (10 rows),
            // class 11 joined with moviearea (10 rows), class 10 (6 rows) and class 13 (6 rows).
            string[] alribex_sql1 ={
                                "select m.MovieId,m.moviename,m.MonthHit,m.HitCount,m.MoviePlacard,m.MoviePlayer,mc.MovieClassName,m.MovieDefinition "+
                                "from movie as m , movieclass as mc "+
                                "where m.MovieClassID<10 and m.MovieClassID=mc.MovieClassID and m.IsDelete = false "+
                                "order by m.monthHit desc limit 10",

                                "select m.MovieId,m.moviename,m.MonthHit,m.HitCount,m.MoviePlacard,m.MoviePlayer,mc.MovieClassName,ma.MovieAreaName,m.MovieDefinition "+
                                "from movie as m , movieclass as mc ,moviearea as ma "+
                                "where m.MovieClassID=11 and m.MovieClassID=mc.MovieClassID and m.MovieAreaID=ma.MovieAreaID and m.IsDelete = false "+
                                "order by m.monthHit desc limit 10",

                                "select m.MovieId,m.moviename,m.MonthHit,m.HitCount,m.MoviePlacard,m.MoviePlayer,mc.MovieClassName,m.MovieDefinition "+
                                "from movie as m , movieclass as mc "+
                                "where m.MovieClassID=10 and m.MovieClassID=mc.MovieClassID and m.IsDelete = false "+
                                "order by m.monthHit desc limit 6",

                                "select m.MovieId,m.moviename,m.MonthHit,m.HitCount,m.MoviePlacard,m.MoviePlayer,mc.MovieClassName,m.MovieDefinition "+
                                "from movie as m , movieclass as mc "+
                                "where m.MovieClassID=13 and m.MovieClassID=mc.MovieClassID and m.IsDelete = false "+
                                "order by m.monthHit desc limit 6"
                              };

            string hotStr = "";
            string MovieAreaName = "";
            for (int j = 0; j < alribex_sql1.Length; j++)
            {
                ds = null;
                // hotStr is reset per list, so an empty result stores an empty string under that
                // list's key.
                hotStr = "";
                count = 0;
                s = alribex_sql1[j];
                ds = conn.getMySqlDataSet(s);
                count = ds.Tables[0].Rows.Count;
                for (int i = 0; i < count; i++)
                {//电影ID，电影名
                    id = ds.Tables[0].Rows[i]["movieID"].ToString();
                    key = HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["movieName"].ToString());
                    Typename = ds.Tables[0].Rows[i]["MovieClassName"].ToString();
                    Player = HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["MoviePlayer"].ToString());
                    definition = ds.Tables[0].Rows[i]["MovieDefinition"].ToString();
                    // The number shown as the play count is the monthHit column, copied into
                    // HitCount through joinTime, and not the HitCount column.
                    joinTime = ds.Tables[0].Rows[i]["monthHit"].ToString();
                    HitCount = joinTime;
                    pic = HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["MoviePlacard"].ToString());
                    if (pic.Contains("\\"))
                    {
                        pic = "../pic/" + pic.Substring(pic.LastIndexOf("\\") + 1);
                    }
                    // Only the first row of the first two lists becomes a large card with poster,
                    // badge, type or area, play count and actors. Every other row becomes a ranked
                    // line: class hotnum1 for ranks 1 to 3 and hotnum after that. For example, row
                    // 0 of list 2 is a ranked line with rank 1.
                    if (i == 0 && j < 2)
                    {
                        hotStr += "<li class=\"hotListOne\"><div class=\"imgDiv\">";
                        hotStr += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><span class=\"top1\"></span>", id, key);

                        // The hot-list cards use their own badge classes (languang3, chaoqing3,
                        // yueyu3, sanD2) with the same priority and suffix removal as the other
                        // blocks.
                        if (definition == "蓝光")
                        {
                            hotStr += "<span class=\"languang3\"></span>";
                        }
                        else if (key.Contains("(高清版)"))
                        {
                            key = key.Replace("(高清版)", "");
                            hotStr += "<span class=\"chaoqing3\"></span>";
                        }
                        else if (key.Contains("(粤语版)"))
                        {
                            key = key.Replace("(粤语版)", "");
                            hotStr += "<span class=\"yueyu3\"></span>";
                        }
                        else if (key.Contains("(3D版)"))
                        {
                            key = key.Replace("(3D版)", "");
                            hotStr += "<span class=\"sanD2\"></span>";
                        }

                        hotStr += string.Format("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>", pic, key);

                        hotStr += string.Format("<p class=\"hotListOneName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></p>", id, key, key);
                        // Only the second query joins moviearea and selects MovieAreaName, so the
                        // area is read only when j is 1. The other result sets have no such
                        // column.
                        if (j == 1)
                        {
                            MovieAreaName = HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["MovieAreaName"].ToString());
                            hotStr += string.Format("<p>地区：{0}</p>", MovieAreaName);
                        }
                        else
                        {
                            hotStr += string.Format("<p>类型：{0}</p>", Typename);
                        }
                        // MoviePlayer has already been HTML-encoded and is shown as the lead-actor
                        // line of the card.
                        hotStr += string.Format("<p>播放：{0}次</p><p>主演：{1}</p></li>", HitCount, Player);
                    }
                    else if (i < 3)
                    {
                       hotStr += string.Format("<li><span class=\"hotnum1\">{0}</span><span class=\"hotListName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>", i + 1, id, key, key, HitCount);
                    }
                    else
                    {
                        hotStr += string.Format("<li><span class=\"hotnum\">{0}</span><span class=\"hotListName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>", i + 1, id, key, key, HitCount);
                    }
                }
                // These keys follow the alribex_sql1 order: sort_dy, sort_dsj, sort_dm and
                // sort_zy.
                switch (j)
                {
                    case 0:
                        this.ViewState.Add("sort_dy", hotStr);
                        break;
                    case 1:
                        this.ViewState.Add("sort_dsj", hotStr);
                        break;
                    case 2:
                        this.ViewState.Add("sort_dm", hotStr);
                        break;
                    case 3:
                        this.ViewState.Add("sort_zy", hotStr);
                        break;
                }
            }

            // The browser title comes from the Name column of the information row.
            this.Page.Title = Name;
            OnLine online1 = new OnLine();

            // The application entry "DataTalbeOnline" (spelled this way) must already hold a
            // DataTable at this point. Its row count is shown as the number of visitors online.
            DataTable dt = (DataTable)HttpContext.Current.Application["DataTalbeOnline"];
            int OnLineCount = dt.Rows.Count;
            ad = ad + "<br />在线活动人数：" + OnLineCount.ToString() + "人";
            // External statistics scripts are appended inside a span hidden with display:none, so
            // they load without showing anything.
            ad += "<span style=\"display:none;\">";
            ad += "<script language=\"javascript\" src=\"http://count11.51yes.com/click.aspx?id=COUNTER_ID&logo=1\" charset=\"gb2312\"></script>";
            ad += "<script type=\"text/javascript\" src=\"http://js.tongji.linezing.com/SITE_ID/tongji.js\"></script><noscript><a href=\"http://www.linezing.com\"><img src=\"http://img.tongji.linezing.com/SITE_ID/tongji.gif\"/></a></noscript>";
            ad += "</span>";
            // The finished "ad" string is, in order: member links, footer, the statistics line
            // when its query succeeded, the online count, and the hidden scripts.
            this.ViewState.Add("ad", ad);

            // The site name is also stored in ViewState for the markup to read.
            this.ViewState.Add("name", Name);
        }
    }
}
