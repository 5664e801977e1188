/*
 * Builds the home page of a movie site on the first request only. It first checks a remember-me
 * cookie, records the visitor in the online list and reads the first row of the information
 * settings table, whose versionID and MemberFunction values steer later sections. It then runs one
 * MySQL query per section and turns the rows into HTML strings. Each string is stored in ViewState
 * under a fixed key instead of being assigned to controls. One LanbeDexConnMySqlDB instance and a
 * set of reused locals (ds1, sql, id, mname, picurl, level, newcarto) carry through all sections,
 * so each section overwrites or resets them before use.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
public partial class _Default : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Does all its work inside the IsPostBack check. The sections run top to bottom and share the
    /// locals declared before the first movie section.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // On a postback ASP.NET restores the ViewState entries added on the first load, so nothing
        // below runs or queries the database again.
        if (!IsPostBack)
        {
            LanbeDexConnMySqlDB dbo = new LanbeDexConnMySqlDB();
            OnLine online = new OnLine();
            // Auto-login is attempted only when the session has no userLogin entry and the
            // lanbedexUser cookie carries subkeys. HasKeys makes sure the Values lookups read a
            // keyed cookie. When users.isUserWithCookie rejects the stored name and password, the
            // cookie's userID is passed to delUserOnLine, and WebHelper.msgBox gets the failure
            // text and the login page path.
            if (Session["userLogin"] == null && Request.Cookies["lanbedexUser"] != null && Request.Cookies["lanbedexUser"].HasKeys)
            {
                if (!users.isUserWithCookie(Request.Cookies["lanbedexUser"].Values["userName"].ToString(), Request.Cookies["lanbedexUser"].Values["userPwd"].ToString()))
                {
                    online.delUserOnLine(Request.Cookies["lanbedexUser"].Values["userID"].ToString());
                    WebHelper.msgBox(this.Page, "自动登录失败！", "../login.aspx");
                }
            }
            // A visitor with session user data is recorded under the session ID and name. Anyone
            // else is recorded with the client address as the ID and the fixed guest label as the
            // name. In both cases the current URL and address are passed along.
            if (Session["userID"] != null && Session["userName"].ToString() != null)
            {
                online.CheckOnline(Session["userID"].ToString(), Session["userName"].ToString(), Request.Url.ToString(), Request.UserHostAddress);
            }
            else
            {
                online.CheckOnline(Request.UserHostAddress, "游客", Request.Url.ToString(), Request.UserHostAddress);
            }
            #region lot paramters
            // Only the first row of the information table is read, so the table needs at least one
            // row or Rows[0] throws.
            string sql = "select * from information";
            int versionID = 0;
            int iMemberOnline = 0;
            DataSet ds1 = dbo.getMySqlDataSet(sql);
            String webHomePage = ds1.Tables[0].Rows[0]["homepage"].ToString();
            // A homepage value of exactly "1" sends the visitor to Expired.aspx?qk=1.
            // Response.Redirect(url) ends the response, so none of the queries below run in that
            // case.
            if (webHomePage == "1")
            {
                Response.Redirect("../Expired.aspx?qk=1");
            }
            String AD = ds1.Tables[0].Rows[0]["AD"].ToString();
            String MovieName = ds1.Tables[0].Rows[0]["Name"].ToString();
            String versionID_str = ds1.Tables[0].Rows[0]["versionID"].ToString();
            String port = ds1.Tables[0].Rows[0]["port"].ToString();
            string abort = ds1.Tables[0].Rows[0]["abort"].ToString();
            // MemberFunction must hold something Convert.ToBoolean accepts, such as a bool, a
            // number or "True"/"False" text. A DBNull value makes the conversion throw.
            Boolean isMemberFunction = Convert.ToBoolean(ds1.Tables[0].Rows[0]["MemberFunction"]);
            String userRequestUrl = Request.Url.ToString();

            // TryParse leaves versionID at 0 for empty or non-numeric text. A value of 0 selects
            // the AD2 footer and still shows stars, because only versionID 3 hides them.
            int.TryParse(versionID_str, out versionID);
            #region 首页公告
            // abort is read a second time. An empty value is replaced with the built-in welcome
            // notice before being stored under the gonggao key.
            abort = ds1.Tables[0].Rows[0]["abort"].ToString();
            if (abort == "")
            {
                abort = "欢迎光临本站，本影院提供优质的电影服务。如果您在公告场合观看本站，请保管好自己的财物，防止丢失和被窃";
            }
            this.ViewState.Add("gonggao", abort);

            #endregion
            #region 首页卡通动画
            String userInfo = "";
            // The login links appear only when MemberFunction is true; otherwise userInfo stays
            // empty. Session["userLogin"] chooses between a login prompt and a popup link to
            // userInfo.aspx plus a logout link that also points to login.aspx.
            if (isMemberFunction)
            {
                if (Session["userLogin"] == null)
                {
                    userInfo += "请先&nbsp;&nbsp;<a href='../login.aspx'>登录</a>";
                }
                else
                {
                    userInfo += "登录成功！<a href='#' onclick=\"window.open ('../userInfo.aspx','newwindow','top=150,left=200,width=460,height=215,toolbar=no,menubar=no,scrollbars=no,resizable=yes,location=no,status=no')\">查看个人信息</a>";
                    userInfo += "&nbsp;&nbsp;<a href='../login.aspx'>注销登录</a>";
                }
            }
            this.ViewState.Add("userInfo", userInfo);
            #endregion
            #region 其他
            // The AD value from the settings row is thrown away here. The footer is picked by
            // versionID: 6 gives the licence line, 1 or 4 gives AD1, and every other value,
            // including 0 from a failed parse, gives AD2.
            AD = "";
            String AD1 = "本程序仅供技术爱好研究使用。由本程序造成的一切纠纷,直接或间接造成的损失，由使用者承担。从您使用本程序的一刻起，即视为您已经接受本声明！<br />";
            AD1 += "建议您购买正版电影使用，谢谢!";
            String AD2 = "本程序仅供技术爱好研究,免费使用。由本程序造成的一切纠纷,直接或间接造成的损失，由使用者承担。从您使用本程序的一刻起，即视为您已经接受本声明！<br />";
            AD2 += "建议您购买正版软件使用！购买地址：<a href=\"http://www.moviesoft.example\">http://www.moviesoft.example</a><br />";
            String license_lanbedex = "Copyright2013 示例信息科技有限公司 视听节目许可证号0000000 冀网文[2013]0000-000号 冀B2-00000000";
            if (versionID == 6)
            {
                AD = license_lanbedex;
            }
            else if (versionID == 1 || versionID == 4)
            {
                AD = AD1;
            }
            else
            {
                AD = AD2;
            }
            // One query returns a single row with four counts: all movies, movies joined after
            // today's date, all child episodes, and downloads with State '4' finished after
            // today's date. The date text comes from DateTime.Now.ToShortDateString, so its format
            // follows the server's current culture.
            sql = "SELECT Count(movieid) as allCount,(select count(movieid) from `netclientdb`.`movie` where movieJoinTime>'" + DateTime.Now.ToShortDateString() + "') as todayCount,(select count(ChildMovieID) from childmovie) as allChildCount,(select count(id) from downloadNew where FinishTime>'" + DateTime.Now.ToShortDateString() + "' and State='4') as downCount FROM `netclientdb`.`movie`";
            // Any exception from this query or its column reads is swallowed. The footer then
            // keeps only the chosen notice text, without the counts.
            try
            {
                ds1 = dbo.getMySqlDataSet(sql);
                AD = AD + "<br />本站总共有影视<font color='#ff671d'>" + ds1.Tables[0].Rows[0]["allCount"].ToString()
                    + "</font>部，<font color='#ff671d'>" + ds1.Tables[0].Rows[0]["allChildCount"].ToString()
                    + "</font>集.今日更新<font color='#ff671d'>" + ds1.Tables[0].Rows[0]["todayCount"].ToString()
                    + "</font>部，<font color='#ff671d'>" + ds1.Tables[0].Rows[0]["downCount"].ToString()
                    + "</font>集";
            }
            catch
            {
            }
            #endregion
            // These locals are shared by every movie section below. Each section overwrites them
            // row by row, and newcarto is reset or appended per block.
            string newcartoon = "";//最近更新
            string newcartoon2 = "";
            string newcarto = "";//最近更新
            string picurl = "images/nopicture.jpg";
            int num = 0;
            int time = 0;
            string id = "";
            string mplayerurl = "";
            string time2 = "";
            string playerurl = "";
            string playernum = "0";
            string mname = "";
            string realname = "";
            string moiveClass = "";
            string movieclassid = "";
            string movielevel = "";
            int level = 0;//几星推荐
            // bh and bh1 are compared as text with the MovieClassID column's string form. For
            // classes "11" and "13", dbo.getJishu produces the label stored in moiveClass.
            string bh = "11";
            string bh1 = "13";
            // The array order decides the ViewState key chosen by the switch in the loop below.
            // Only the last entry is matched against albumClass1; the first three are matched
            // against albumClass.
            string[] sortname = new string[] { "经典系列", "国内明星", "国外明星", "经典影视" };
            string videoNum = "";
            bool isAll = false;
            DateTime jmtime = DateTime.Now;
            #region 最近更新
            num = 15;
            // Takes up to 15 finished downloads (State '4') whose FinishTime compares above the
            // literal '00-00-00', newest first.
            sql = "select MovieID,MovieName,RealName,FinishTime,MoviePlayer from downloadNew as d where FinishTime>'00-00-00' and State='4' order by FinishTime desc limit " + num;
            ds1 = dbo.getMySqlDataSet(sql);
            time = ds1.Tables[0].Rows.Count;
            for (int i = 0; i < time; i++)
            {
                id = ds1.Tables[0].Rows[i]["movieID"].ToString();
                mname = ds1.Tables[0].Rows[i]["MovieName"].ToString();
                realname = ds1.Tables[0].Rows[i]["realName"].ToString();
                // When FinishTime does not parse, TryParse sets jmtime to DateTime.MinValue, so
                // that row shows the date "1-1".
                DateTime.TryParse(ds1.Tables[0].Rows[i]["FinishTime"].ToString(), out jmtime);
                // Builds a month-day string without zero padding; for example, a finish time on
                // March 5 shows as "3-5".
                time2 = jmtime.Month.ToString() + "-" + jmtime.Day.ToString();
                // Ranks 1 to 3 get the num1 style and later ranks get num. The shown rank is i +
                // 1, so it runs from 1 to 15.
                if (i < 3)
                {
                    newcartoon += string.Format("<li><span class=\"num1\">{0}</span><span class=\"mrListName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={1}\" title=\"{2}\">{3}</a>[{4}]</span>{5}</li>", i + 1, id, mname + realname, mname, realname, time2);
                }
                else
                {
                    newcartoon += string.Format("<li><span class=\"num\">{0}</span><span class=\"mrListName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={1}\" title=\"{2}\">{3}</a>[{4}]</span>{5}</li>", i + 1, id, mname + realname, mname, realname, time2);
                }
            }
            // Pads the list to exactly num entries with placeholder rows dated today. For example,
            // 12 rows returned adds placeholders ranked 13, 14 and 15, each styled num.
            if (time < num)
            {
                time2 = DateTime.Now.Month + "-" + DateTime.Now.Day;
                for (int i = time; i < num; i++)
                {
                    if (i < 3)
                    {
                        newcartoon += string.Format("<li><span class=\"num1\">{0}</span><span class=\"mrListName\"><a href=\"#\" title=\"…\">暂无电影</a></span>{1}</li>", i + 1, time2);
                    }
                    else
                    {
                        newcartoon += string.Format("<li><span class=\"num\">{0}</span><span class=\"mrListName\"><a href=\"#\" title=\"…\">暂无电影</a></span>{1}</li>", i + 1, time2);
                    }
                }
            }
            // Stored under alribex_xz even when every entry is a placeholder.
            this.ViewState.Add("alribex_xz", newcartoon);
            #endregion
            #region 最近更新--其他分类
            // Each album category below is capped at 43 links.
            num = 43;
            for (int i = 0; i < sortname.Length; i++)
            {
                // ds1, time and newcartoon2 are reset per category, so a category with no rows
                // stores an empty string instead of the previous category's links.
                ds1 = null;
                time = 0;
                newcartoon2 = "";
                if (sortname[i] == "经典影视")
                {
                    // The category name is placed into the SQL as a quoted literal, and albums
                    // with movieCount 0 are left out.
                    sql = string.Format("select albumID,albumName,albumPic from album where movieCount>0 and albumClass1='{0}' order by localUpdateTime desc limit {1}", sortname[i], num);
                }
                else
                {
                    sql = string.Format("select albumID,albumName,albumPic from album where movieCount>0 and albumClass='{0}' order by localUpdateTime desc limit {1}", sortname[i], num);
                }

                ds1 = dbo.getMySqlDataSet(sql);
                time = ds1.Tables[0].Rows.Count;
                if (time > 0)
                {
                    for (int j = 0; j < time; j++)
                    {
                        string albumid = ds1.Tables[0].Rows[j]["albumID"].ToString();
                        string albumname = ds1.Tables[0].Rows[j]["albumName"].ToString();
                        // Each album becomes a link to mvlist.aspx carrying its ID and name in the
                        // query string, with the name repeated as the link text.
                        newcartoon2 += string.Format("<a href=\"mvlist.aspx?albumID={0}&albumName={1}\">{2}</a>", albumid, albumname, albumname);
                    }
                }
                // Maps the loop index to a key: 0 to alribex_jdxl, 1 to alribex_gnmx, 2 to
                // alribex_gwmx, 3 to alribex_dyjx. Reordering sortname without changing this
                // switch swaps the blocks.
                switch (i)
                {
                    case 0:
                        this.ViewState.Add("alribex_jdxl", newcartoon2);
                        break;
                    case 1:
                        this.ViewState.Add("alribex_gnmx", newcartoon2);
                        break;
                    case 2:
                        this.ViewState.Add("alribex_gwmx", newcartoon2);
                        break;
                    case 3:
                        this.ViewState.Add("alribex_dyjx", newcartoon2);
                        break;
                }
            }
            #endregion
            #region 本站推荐
            // Shows up to 10 non-deleted movies flagged Recommended, newest joined first. If none
            // are flagged, the else branch runs the same query without the Recommended filter, so
            // the block still shows the 10 newest movies.
            num = 10;
            sql = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll,a.MovieRecommendLevel,a.MovieDefinition from movie as a,movieclass as b where a.IsDelete = false and a.Recommended = true and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", num);
            ds1 = dbo.getMySqlDataSet(sql);
            time = ds1.Tables[0].Rows.Count;
            if (time > 0)
            {
                for (int i = 0; i < time; i++)
                {
                    id = ds1.Tables[0].Rows[i]["movieID"].ToString();
                    mname = ds1.Tables[0].Rows[i]["movieName"].ToString();
                    moiveClass = ds1.Tables[0].Rows[i]["MovieClassName"].ToString();
                    movieclassid = ds1.Tables[0].Rows[i]["MovieClassID"].ToString();
                    videoNum = ds1.Tables[0].Rows[i]["MovieDefinition"].ToString();
                    picurl = ds1.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    // A poster path containing a backslash is treated as a local file path. Only
                    // the part after the last backslash is kept and prefixed with ../pic/, so
                    // "D:\posters\a.jpg" becomes "../pic/a.jpg". Paths without a backslash are
                    // used unchanged.
                    if (picurl.Contains(@"\"))
                    {
                        picurl = "../pic/" + picurl.Substring(picurl.LastIndexOf(@"\") + 1);
                    }
                    if (movieclassid == bh || movieclassid == bh1)
                    {
                        // Only rows of class 11 or 13 read isAll, so that column must be non-null
                        // for those classes or Convert.ToBoolean throws.
                        isAll = Convert.ToBoolean(ds1.Tables[0].Rows[i]["isAll"]);
                        moiveClass = dbo.getJishu(id, movieclassid, isAll);
                    }
                    newcarto += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    // Both links open turn.aspx in a new window. The img onerror handler swaps in
                    // images/nopicture.jpg when the poster fails to load.
                    newcarto += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", id, mname, picurl, mname);
                    // Stars are skipped when versionID is 3. Otherwise a MovieRecommendLevel that
                    // parses above 0 adds one xingImg div per level; a level of 4 adds four, and
                    // text that does not parse gives 0 and no stars.
                    if (versionID != 3)
                    {
                        movielevel = ds1.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                        int.TryParse(movielevel, out level);
                        if (level > 0)
                        {
                            newcarto += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                            for (int k = 0; k < level; k++)
                            {
                                newcarto += "<div class=\"xingImg\"></div>";
                            }
                            newcarto += "</div></span>";
                        }
                    }
                    // Each movie gets at most one badge. A MovieDefinition of 蓝光 wins and leaves
                    // the name unchanged. Otherwise the first matching name suffix, checked in the
                    // order 高清版, 粤语版, 3D版, picks the badge and is removed from the name. For
                    // example, "X(粤语版)" is shown as "X" with the yueyu2 badge.
                    if (videoNum == "蓝光")
                    {
                        newcarto += "<span class=\"languang2\"></span>";
                    }
                    else if (mname.Contains("(高清版)"))
                    {
                        mname = mname.Replace("(高清版)", "");
                        newcarto += "<span class=\"chaoqing2\"></span>";
                    }
                    else if (mname.Contains("(粤语版)"))
                    {
                        mname = mname.Replace("(粤语版)", "");
                        newcarto += "<span class=\"yueyu2\"></span>";
                    }
                    else if (mname.Contains("(3D版)"))
                    {
                        mname = mname.Replace("(3D版)", "");
                        newcarto += "<span class=\"sanD\"></span>";
                    }
                    // The caption and its title use mname after any suffix removal, while the
                    // poster's title and alt above kept the full name.
                    newcarto += string.Format("</a></div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", id, mname, mname);
                }
            }
            else
            {
                // Fallback query: identical columns and order, but without the Recommended filter.
                sql = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", num);
                ds1 = dbo.getMySqlDataSet(sql);
                time = ds1.Tables[0].Rows.Count;
                if (time > 0)
                {
                    for (int i = 0; i < time; i++)
                    {
                        id = ds1.Tables[0].Rows[i]["movieID"].ToString();
                        mname = ds1.Tables[0].Rows[i]["movieName"].ToString();
                        moiveClass = ds1.Tables[0].Rows[i]["MovieClassName"].ToString();
                        videoNum = ds1.Tables[0].Rows[i]["MovieDefinition"].ToString();
                        picurl = ds1.Tables[0].Rows[i]["MoviePlacard"].ToString();
                        if (picurl.Contains(@"\"))
                        {
                            picurl = "../pic/" + picurl.Substring(picurl.LastIndexOf(@"\") + 1);
                        }
                        movieclassid = ds1.Tables[0].Rows[i]["MovieClassID"].ToString();
                        if (movieclassid == bh || movieclassid == bh1)
                        {
                            isAll = Convert.ToBoolean(ds1.Tables[0].Rows[i]["isAll"]);
                            moiveClass = dbo.getJishu(id, movieclassid, isAll);
                        }
                        newcarto += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                        newcarto += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", id, mname, picurl, mname);
                        if (versionID != 3)
                        {
                            movielevel = ds1.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                            int.TryParse(movielevel, out level);
                            if (level > 0)
                            {
                                newcarto += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                                for (int k = 0; k < level; k++)
                                {
                                    newcarto += "<div class=\"xingImg\"></div>";
                                }
                                newcarto += "</div></span>";
                            }
                        }
                        if (videoNum == "蓝光")
                        {
                            newcarto += "<span class=\"languang2\"></span>";
                        }
                        else if (mname.Contains("(高清版)"))
                        {
                            mname = mname.Replace("(高清版)", "");
                            newcarto += "<span class=\"chaoqing2\"></span>";
                        }
                        else if (mname.Contains("(粤语版)"))
                        {
                            mname = mname.Replace("(粤语版)", "");
                            newcarto += "<span class=\"yueyu2\"></span>";
                        }
                        else if (mname.Contains("(3D版)"))
                        {
                            mname = mname.Replace("(3D版)", "");
                            newcarto += "<span class=\"sanD\"></span>";
                        }
                        newcarto += string.Format("</a></div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", id, mname, mname);
                    }
                }
                else
                {
                    // Reached only when the movie table has no non-deleted rows at all; the block
                    // then shows plain placeholder text.
                    newcarto += "暂无电影";
                }
            }
            // Both branches store their HTML under the same benZhanTuiJian key.
            this.ViewState.Add("benZhanTuiJian", newcarto);
            #endregion
            #region 最近更新 最新电影,最新电视剧，最新动漫
            // num is concatenated into the query strings when the array is built, so changing it
            // after that line does not change these queries. The last two queries use a fixed
            // limit of 4.
            num = 8;
            // Fourteen queries whose index order must match the switch below: 0 is every class
            // below 10; 1 to 5 are classes 1, 3, 2, 5 and 6; 6 is class 11; 7 to 11 are class 11
            // for areas 1, 2, 3, 5 and 4; 12 is class 10; 13 is class 13. Queries 0 to 5 do not
            // select isAll, which works only because none of them can return class 11 or 13.
            string[] sort = new string[]
            {
              "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+num,
              "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=1 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+num,
              "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=3 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+num,
              "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=2 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+num,
              "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=5 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+num,
              "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=6 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+num,
              "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+num,
              "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=1 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+num,
              "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=2 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+num,
              "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=3 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+num,
              "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=5 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+num,
              "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=4 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+num,
              "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=10 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit 4",
              "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.isAll,a.MovieRecommendLevel,a.MovieDefinition from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=13 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit 4"
            };
            // newcarto is reset for each query, so each key holds only its own cards, and an empty
            // result stores an empty string.
            for (int j = 0; j < sort.Length; j++)
            {
                ds1 = null;
                sql = "";
                time = 0;
                newcarto = "";
                sql = sort[j];
                ds1 = dbo.getMySqlDataSet(sql);
                time = ds1.Tables[0].Rows.Count;
                for (int i = 0; i < time; i++)
                {
                    id = ds1.Tables[0].Rows[i]["movieID"].ToString();
                    mname = ds1.Tables[0].Rows[i]["movieName"].ToString();
                    moiveClass = ds1.Tables[0].Rows[i]["MovieClassName"].ToString();
                    videoNum = ds1.Tables[0].Rows[i]["MovieDefinition"].ToString();
                    picurl = ds1.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    if (picurl.Contains(@"\"))
                    {
                        picurl = "../pic/" + picurl.Substring(picurl.LastIndexOf(@"\") + 1);
                    }
                    movieclassid = ds1.Tables[0].Rows[i]["MovieClassID"].ToString();
                    newcarto += "<div class=\"mDisplayOne mainTabInfoOne\"><div class=\"picDiv\">";
                    newcarto += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" />", id, mname, picurl, mname);
                    // In this block, classes 11 and 13 show the getJishu text in an mTipBottom
                    // span instead of stars. Other classes get stars unless versionID is 3.
                    if (movieclassid == bh || movieclassid == bh1)
                    {
                        isAll = Convert.ToBoolean(ds1.Tables[0].Rows[i]["isAll"]);
                        moiveClass = dbo.getJishu(id, movieclassid, isAll);
                        newcarto += string.Format("<span class=\"mTipBottom\">{0}</span>", moiveClass);
                    }
                    else if (versionID != 3)
                    {
                        movielevel = ds1.Tables[0].Rows[i]["MovieRecommendLevel"].ToString();
                        int.TryParse(movielevel, out level);
                        if (level > 0)
                        {
                            newcarto += "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                            for (int k = 0; k < level; k++)
                            {
                                newcarto += "<div class=\"xingImg\"></div>";
                            }
                            newcarto += "</div></span>";
                        }
                    }

                    // Uses the same single-badge rule as the recommended block, so a matched
                    // suffix is removed before the caption is written.
                    if (videoNum == "蓝光")
                    {
                        newcarto += "<span class=\"languang2\"></span>";
                    }
                    else if (mname.Contains("(高清版)"))
                    {
                        mname = mname.Replace("(高清版)", "");
                        newcarto += "<span class=\"chaoqing2\"></span>";
                    }
                    else if (mname.Contains("(粤语版)"))
                    {
                        mname = mname.Replace("(粤语版)", "");
                        newcarto += "<span class=\"yueyu2\"></span>";
                    }
                    else if (mname.Contains("(3D版)"))
                    {
                        mname = mname.Replace("(3D版)", "");
                        newcarto += "<span class=\"sanD\"></span>";
                    }
                    newcarto += string.Format("</a></div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", id, mname, mname);
                }
                // Maps query index to key: 0 alribex_dy, 1 alribex_dz, 2 alribex_xj, 3 alribex_aq,
                // 4 alribex_kb, 5 alribex_zz, 6 alribex_dsj, 7 to 11 the alribex_dsj area keys in
                // array order, 12 alribex_dm, 13 alribex_zy.
                switch (j)
                {
                    case 0:
                        this.ViewState.Add("alribex_dy", newcarto);
                        break;
                    case 1:
                        this.ViewState.Add("alribex_dz", newcarto);
                        break;
                    case 2:
                        this.ViewState.Add("alribex_xj", newcarto);
                        break;
                    case 3:
                        this.ViewState.Add("alribex_aq", newcarto);
                        break;
                    case 4:
                        this.ViewState.Add("alribex_kb", newcarto);
                        break;
                    case 5:
                        this.ViewState.Add("alribex_zz", newcarto);
                        break;
                    case 6:
                        this.ViewState.Add("alribex_dsj", newcarto);
                        break;
                    case 7:
                        this.ViewState.Add("alribex_dsj_nd", newcarto);
                        break;
                    case 8:
                        this.ViewState.Add("alribex_dsj_xg", newcarto);
                        break;
                    case 9:
                        this.ViewState.Add("alribex_dsj_tw", newcarto);
                        break;
                    case 10:
                        this.ViewState.Add("alribex_dsj_hj", newcarto);
                        break;
                    case 11:
                        this.ViewState.Add("alribex_dsj_mj", newcarto);
                        break;
                    case 12:
                        this.ViewState.Add("alribex_dm", newcarto);
                        break;
                    case 13:
                        this.ViewState.Add("alribex_zy", newcarto);
                        break;
                }
            }
            #endregion
            #region 最热电影--头部
            // Four ranking lists ordered by monthHit: classes below 10 (top 10), class 11 joined
            // with moviearea for the area name (top 10), class 10 (top 6) and class 13 (top 6).
            string[] sort2 = new string[]
            {
               "select m.MovieId,m.moviename,m.MonthHit,m.HitCount,m.MoviePlacard,m.MoviePlayer,mc.MovieClassName,m.MovieDefinition from movie as m,movieclass as mc where m.MovieClassID<10 and m.MovieClassID=mc.MovieClassID and m.IsDelete = false order by m.monthHit desc limit 10"
               ,"select m.MovieId,m.moviename,m.MonthHit,m.HitCount,m.MoviePlacard,m.MoviePlayer,mc.MovieClassName,ma.MovieAreaName,m.MovieDefinition from movie as m,movieclass as mc,moviearea as ma where m.MovieClassID=11 and m.MovieClassID=mc.MovieClassID and m.MovieAreaID=ma.MovieAreaID and m.IsDelete = false order by m.monthHit desc limit 10",
               "select m.MovieId,m.moviename,m.MonthHit,m.HitCount,m.MoviePlacard,m.MoviePlayer,mc.MovieClassName,m.MovieDefinition from movie as m,movieclass as mc where m.MovieClassID=10 and m.MovieClassID=mc.MovieClassID and m.IsDelete = false order by m.monthHit desc limit 6",
               "select m.MovieId,m.moviename,m.MonthHit,m.HitCount,m.MoviePlacard,m.MoviePlayer,mc.MovieClassName,m.MovieDefinition from movie as m,movieclass as mc where m.MovieClassID=13 and m.MovieClassID=mc.MovieClassID and m.IsDelete = false order by m.monthHit desc limit 6"
            };
            for (int j = 0; j < sort2.Length; j++)
            {
                ds1 = null;
                // playerurl is reset per list, so each sort_ key holds only its own list.
                playerurl = "";
                time = 0;
                sql = sort2[j];
                ds1 = dbo.getMySqlDataSet(sql);
                time = ds1.Tables[0].Rows.Count;
                for (int i = 0; i < time; i++)
                {
                    id = ds1.Tables[0].Rows[i]["movieID"].ToString();
                    mname = ds1.Tables[0].Rows[i]["movieName"].ToString();
                    moiveClass = ds1.Tables[0].Rows[i]["MovieClassName"].ToString();
                    mplayerurl = ds1.Tables[0].Rows[i]["MoviePlayer"].ToString();
                    videoNum = ds1.Tables[0].Rows[i]["MovieDefinition"].ToString();
                    // The count shown as plays is monthHit, not the HitCount column the query also
                    // selects.
                    playernum = ds1.Tables[0].Rows[i]["monthHit"].ToString();
                    picurl = ds1.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    if (picurl.Contains(@"\"))
                    {
                        picurl = "../pic/" + picurl.Substring(picurl.LastIndexOf(@"\") + 1);
                    }
                    // Only the first row of the first two lists becomes a large card with poster,
                    // badge, type or area, play count and cast. In the last two lists the first
                    // row is an ordinary ranked item.
                    if (i == 0 && j < 2)
                    {
                        playerurl += "<li class=\"hotListOne\"><div class=\"imgDiv\">";
                        playerurl += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\"><span class=\"top1\"></span>", id, mname);
                        if (videoNum == "蓝光")
                        {
                            playerurl += "<span class=\"languang3\"></span>";
                        }
                        else if (mname.Contains("(高清版)"))
                        {
                            mname = mname.Replace("(高清版)", "");
                            playerurl += "<span class=\"chaoqing3\"></span>";
                        }
                        else if (mname.Contains("(粤语版)"))
                        {
                            mname = mname.Replace("(粤语版)", "");
                            playerurl += "<span class=\"yueyu3\"></span>";
                        }
                        else if (mname.Contains("(3D版)"))
                        {
                            mname = mname.Replace("(3D版)", "");
                            playerurl += "<span class=\"sanD2\"></span>";
                        }
                        playerurl += string.Format("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>", picurl, mname);
                        playerurl += string.Format("<p class=\"hotListOneName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></p>", id, mname, mname);
                        //-------以下优化排版---根据类型，更换相应信息 地区/类型
                        if (j == 1)
                        {
                            // Only the class 11 query selects MovieAreaName, so the area is read
                            // only when j is 1; other lists show the class name instead.
                            moiveClass = ds1.Tables[0].Rows[i]["MovieAreaName"].ToString();
                            playerurl += string.Format("<p>地区：{0}</p>", moiveClass);
                        }
                        else 
                        {
                            playerurl += string.Format("<p>类型：{0}</p>", moiveClass);
                        }
                        // MoviePlayer is printed as the cast line, and playernum is the monthHit
                        // value.
                        playerurl += string.Format("<p>播放：{0}次</p><p>主演：{1}</p></li>", playernum, mplayerurl);
                    }
                    else if (i < 3)
                    {
                        // Ranks 1 to 3 use hotnum1 and later ranks use hotnum. Because the big
                        // card takes rank 1 in the first two lists, their small items start at
                        // rank 2.
                        playerurl += string.Format("<li><span class=\"hotnum1\">{0}</span><span class=\"hotListName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>", i + 1, id, mname, mname, playernum);
                    }
                    else
                    {
                        playerurl += string.Format("<li><span class=\"hotnum\">{0}</span><span class=\"hotListName\"><a target=\"_blank\" href=\"../turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>", i + 1, id, mname, mname, playernum);
                    }
                }
                // Maps list index to key: 0 sort_dy, 1 sort_dsj, 2 sort_dm, 3 sort_zy.
                switch (j)
                {
                    case 0:
                        this.ViewState.Add("sort_dy", playerurl);
                        break;
                    case 1:
                        this.ViewState.Add("sort_dsj", playerurl);
                        break;
                    case 2:
                        this.ViewState.Add("sort_dm", playerurl);
                        break;
                    case 3:
                        this.ViewState.Add("sort_zy", playerurl);
                        break;
                }
            }
            #endregion
            // The browser title and the name ViewState entry both come from the Name column of the
            // settings row.
            this.Page.Title = MovieName;
            OnLine ol = new OnLine();
            // The online count is the row count of the DataTalbeOnline application entry. That
            // entry must already hold a DataTable; if it is missing, di is null and the Rows
            // access throws.
            DataTable di = (DataTable)System.Web.HttpContext.Current.Application["DataTalbeOnline"];
            iMemberOnline = di.Rows.Count;
            AD = AD + "<br />在线活动人数：" + iMemberOnline.ToString() + "人";
            // The hidden span holds external counter scripts, so they load with the page without
            // adding visible content to the footer.
            AD = AD + "<span style=\"display:none;\">";
            AD = AD + ("<script language=\"javascript\" src=\"http://count4.51yes.com/click.aspx?id=YOUR_51YES_SITE_ID&logo=1\" charset=\"gb2312\"></script>");
            AD = AD + "<script type=\"text/javascript\" src=\"http://js.tongji.linezing.com/YOUR_LINEZING_SITE_ID/tongji.js\"></script><noscript><a href=\"http://www.linezing.com\"><img src=\"http://img.tongji.linezing.com/YOUR_LINEZING_SITE_ID/tongji.gif\"/></a></noscript>";
            AD = AD + "</span>";
            // The ad key ends up holding the footer notice, the optional content counts, the
            // online count and the hidden counter scripts, in that order.
            this.ViewState.Add("ad", AD);
            this.ViewState.Add("name", MovieName);
            #endregion
        }
    }
}
