/*
 * Builds the home page's movie listings on the first request only. It runs a sequence of SQL
 * queries through one LanbeDexConnMySqlDB instance, turns each result set into an HTML fragment,
 * and stores each fragment in view state under its own key. The versionID is read first because it
 * later decides whether recommendation stars are emitted. The sections then run in this order:
 * latest downloads, HD movies, four album categories, recommended movies with a fallback query,
 * four area tabs by join time, four area rankings by hit count, and the scrolling notice. Locals
 * such as topMvNum, drgome, movieImg and recdLevel are shared across sections, so each section
 * sets or resets the ones it relies on.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class dianying : System.Web.UI.Page
{
    /// <summary>
    /// One database helper per page instance. Every query and every getJishu lookup below goes
    /// through it.
    /// </summary>
    LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();

    /// <summary>
    /// All markup is built here as strings, and only when the request is not a postback. On a
    /// postback nothing is queried or rebuilt, and the page keeps whatever values were stored in
    /// view state on the first request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //访问该页面不需要提交数据（即第一次访问该页面）
        if (!IsPostBack)
        {
            // These locals are reused by every section that follows. A value left over from one
            // section can carry into the next unless that section reassigns it.
            String sql = "";
            String mvnewDown = "";      //下载电影
            String mvGQ = "";           //高清电影
            String gdlh = "";       //图片路径
            String dyjx = "";       //本站推荐
            String dmdm = "";       //按地区的最新电影
            int topMvNum = 0;    //电影排名数目
            int i = 0;
            String movieID = "";
            String movieName = "";
            String movieClassName = "";
            String movieImg = "images/nopicture.jpg";
            int recdLevel = 0;
            int j = 0;
            String movieClassID = "";

            String drgome = "";

            String jdxl_id = "";
            String jdxl_name = "";
            String jdxl_img = "images/nopicture.jpg";

            // These two IDs are compared as strings against MovieClassID values read from the
            // rows. They only change the class-name text in the recommended section.
            String SClassID = "11";     //电视剧的编号
            String SClassID2 = "13";    //动漫演唱会的编号

            // The order of these four category names must match the switch on k further down.
            // Index 0 is stored under alribex_jdxl, 1 under alribex_gnmx, 2 under alribex_gwmx and
            // 3 under alribex_dyjx.
            string[] catlog ={ "经典系列", "国内明星", "国外明星", "电影奖项" };

            mvnewDown = "";     //保存"最新下载" 的内容
            mvGQ ="";           //保存"高清电影" 的内容

            DateTime dtUpdateTime = System.DateTime.Now;    //记录更新时间

            DataSet sqlDt = null;

            //获取版本号
            sql = "select * from information";
            // The information table must return at least one row whose versionID parses as an
            // integer. Rows[0] on an empty table, or a non-numeric value, throws before any
            // section is built.
            sqlDt = lanbedexConnMySqlDB.getMySqlDataSet(sql);
            // versionFlag is only ever compared with 3. Any other value makes the recommended, tab
            // and ranking sections append star ratings.
            int versionFlag = Convert.ToInt32(sqlDt.Tables[0].Rows[0]["versionID"].ToString());

            // 最新下载
            if (lanbedexConnMySqlDB.isField("QvodState", "download"))
            {
                // This is the query used when isField reports QvodState for the download table. It
                // differs from the other branch only by also accepting QvodState=4. Both take at
                // most 15 rows with MovieClassID below 10, one per movieid, newest FinishTime
                // first.
                sql = "select MovieID,MovieName,RealName,FinishTime from (select MovieID,MovieName,RealName,FinishTime from download where "
                    + " MovieClassID<10 and FinishTime > '00-00-00' and (State='4' or XLState=4 or QvodState=4) group by movieid) as temp order by FinishTime desc limit 15";
            }
            else
            {
                sql = "select MovieID,MovieName,RealName,FinishTime from (select MovieID,MovieName,RealName,FinishTime from download where "
                   + " MovieClassID<10 and FinishTime > '00-00-00' and (State='4' or XLState=4) group by movieid) as temp order by FinishTime desc limit 15";
            }
            // Each row becomes a single list item that links to turn.aspx with the movie's ID. The
            // movie name is inserted as the link text exactly as stored.
            sqlDt = lanbedexConnMySqlDB.getMySqlDataSet(sql);
            i = sqlDt.Tables[0].Rows.Count;
            for (int h = 0; h < i; h++)
            {
                movieID = sqlDt.Tables[0].Rows[h]["movieID"].ToString();
                movieName = sqlDt.Tables[0].Rows[h]["MovieName"].ToString();
                String realName = sqlDt.Tables[0].Rows[h]["realName"].ToString();
                DateTime.TryParse(sqlDt.Tables[0].Rows[h]["FinishTime"].ToString(), out dtUpdateTime);
                mvnewDown = mvnewDown + "<li><a href=\"turn.aspx?movieID=" + movieID + "\">" + movieName + "</a></li>";
            }
            if (i < topMvNum)     //若数据库中查询到的电影数目不足，则需要补充
            {
                for (int h = 0; h < topMvNum - i; h++)
                {
                    mvnewDown += "<li>暂无下载电影&nbsp;&nbsp;</li>";
                }
            }
            // The finished download list is stored under alribex_xz. If the query returned no
            // rows, this is an empty string.
            this.ViewState.Add("alribex_xz", mvnewDown);//保存"最新下载"的内容

            // 获取最新的高清电影
            topMvNum = 7;
            // The limit of 7 set here is still in effect for the album categories below. Both the
            // HD list and each album list therefore hold at most 7 entries and are padded up to 7.
            sql = "select movieID,movieName,MoviePlacard from movie where movieName like '%高清%' order by MovieJoinTime desc limit " + topMvNum.ToString();
            sqlDt = lanbedexConnMySqlDB.getMySqlDataSet(sql);
            i = sqlDt.Tables[0].Rows.Count;
            if (i > 0)
            {
                for (int h = 0; h < i; h++)
                {
                    movieID = sqlDt.Tables[0].Rows[h]["movieID"].ToString();
                    movieName = sqlDt.Tables[0].Rows[h]["MovieName"].ToString();
                    movieImg = sqlDt.Tables[0].Rows[h]["MoviePlacard"].ToString();
                    // Stored poster paths that contain backslashes are reduced to their file name
                    // under pic/. For example, C:\data\posters\a1.jpg becomes pic/a1.jpg. A value
                    // with no backslash is used unchanged.
                    if (movieImg.Contains("\\"))
                    {
                        movieImg = "pic/" + movieImg.Substring(movieImg.LastIndexOf("\\") + 1);
                    }
                    // The first row becomes the featured item (class album1) with a poster and a
                    // linked caption. Each later row is a text-only albumLink item.
                    if (h == 0)
                    {
                        mvGQ = mvGQ + "<li class=\"album1\"><a href=\"turn.aspx?movieID=" + movieID + "\">" + "<img src=\"" + movieImg + "\" onerror=\"src='images/nopicture.jpg'\" alt=\"\" /></a><span>" + "<a href=\"turn.aspx?movieID=" + movieID + "\">" + movieName + "</a></span></li>";
                    }
                    else
                    {
                        mvGQ = mvGQ + "<li class=\"albumLink\"><a href=\"turn.aspx?movieID=" + movieID + "\">" + movieName + "</a></li>";
                    }
                }
                // Padding keeps the list at exactly topMvNum items. For example, 4 rows give 3
                // extra placeholder items, for 7 in total.
                if (i < topMvNum)     //若数据库中查询到的电影数目不足，则需要补充
                {
                    for (int h = 0; h < topMvNum - i; h++)
                    {
                        mvGQ = mvGQ + "<li class=\"albumLink\">暂无高清电影</li>";
                    }
                }
            }
            else
            {
                // With no rows at all, the list is still 7 items long: a placeholder featured item
                // with the default picture, followed by 6 placeholder links.
                for (int h = 0; h < topMvNum; h++)
                {
                    if (h == 0)
                    {
                        mvGQ = mvGQ + "<li class=\"album1\"><a href=\"#\"><img src=\"images/nopicture.jpg\" alt=\"\" /></a><span>暂无高清电影</span></li>";
                    }
                    else
                    {
                        mvGQ = mvGQ + "<li class=\"albumLink\">暂无高清电影</li>";
                    }
                }
            }
            // From here on, movieImg keeps the last HD poster value until the recommended section
            // assigns it again.
            this.ViewState.Add("alribex_gqdy", mvGQ);      //保存"高清电影" 的内容

            //---------获取 经典系列 国内明星 国外明星 电影奖项--------
            for (int k = 0; k < catlog.Length; k++)
            {

                sqlDt = null;
                i = 0;
                drgome = "";
                // The category name is placed inside the SQL as a quoted literal. Only albums with
                // movieCount above 0 are listed, newest localUpdateTime first, at most topMvNum
                // (still 7) of them.
                sql = String.Format("select albumID,albumName,albumPic from album where movieCount>0 and albumClass='{0}' order by localUpdateTime desc limit {1}", catlog[k], topMvNum);
                sqlDt = lanbedexConnMySqlDB.getMySqlDataSet(sql);
                i = sqlDt.Tables[0].Rows.Count;
                if (i > 0)
                {
                    for (int h = 0; h < i; h++)
                    {
                        jdxl_id = sqlDt.Tables[0].Rows[h]["albumID"].ToString();
                        jdxl_name = sqlDt.Tables[0].Rows[h]["albumName"].ToString();
                        jdxl_img = sqlDt.Tables[0].Rows[h]["albumPic"].ToString();
                        // The same backslash stripping is applied to album pictures. Album links
                        // go to mvlist.aspx and carry both albumID and albumName in the query
                        // string.
                        if (jdxl_img.Contains("\\"))
                        {
                            jdxl_img = "pic/" + jdxl_img.Substring(jdxl_img.LastIndexOf("\\") + 1);
                        }
                        // As with the HD list, the first album is featured with its picture, and
                        // its name is used as both the alt text and the caption. The remaining
                        // albums are plain links.
                        if (h == 0)
                        {
                            drgome = drgome + "<li class=\"album1\">"
                                + "<a href=\"mvlist.aspx?albumID=" + jdxl_id + "&albumName="
                                + jdxl_name + "\">" + "<img src=\"" + jdxl_img + "\" onerror=\"src='images/nopicture.jpg'\" alt=\"" + jdxl_name
                                + "\" /></a><span>" + "<a href=\"mvlist.aspx?albumID="
                                + jdxl_id + "&albumName="
                                + jdxl_name + "\">"
                                + jdxl_name + "</a></span></li>";
                        }
                        else
                        {
                            drgome = drgome + "<li class=\"albumLink\"><a href=\"mvlist.aspx?albumID="
                                + jdxl_id + "&albumName="
                                + jdxl_name + "\">"
                                + jdxl_name + "</a></li>";
                        }
                    }
                    // A short category is padded with placeholder items that include the category
                    // name, so each category always renders topMvNum items.
                    if (i < topMvNum)     //若数据库中查询到的数目不足，则需要补充
                    {
                        for (int h = 0; h < topMvNum - i; h++)
                        {
                            drgome = drgome + "<li class=\"albumLink\">暂无" + catlog[k] + "系列</li>";
                        }
                    }
                }
                else
                {
                    // An empty category gets one placeholder featured item and topMvNum minus 1
                    // placeholder links. All of them use the same category-specific placeholder
                    // text.
                    for (int h = 0; h < topMvNum; h++)
                    {
                        if (h == 0)
                        {
                            drgome = drgome + "<li class=\"album1\">"
                                + "<a href=\"#\">" + "<img src=\"images/nopicture.jpg\" alt=\"\" /></a><span>"
                                + "暂无" + catlog[k] + "系列</span></li>";
                        }
                        else
                        {
                            drgome = drgome + "<li class=\"albumLink\">暂无" + catlog[k] + "系列</li>";
                        }
                    }
                }

                // The loop index picks the view-state key. drgome is reset at the top of each
                // pass, so each key receives only its own category's markup.
                switch (k)
                {
                    case 0: this.ViewState.Add("alribex_jdxl", drgome); break;
                    case 1: this.ViewState.Add("alribex_gnmx", drgome); break;
                    case 2: this.ViewState.Add("alribex_gwmx", drgome); break;
                    case 3:
                        this.ViewState.Add("alribex_dyjx", drgome);
                        break;
                    default: break;
                }

            }


            //--本站推荐：标注为首页推荐的最新电影--
            // 最新电影 14 条
            topMvNum = 14;
            // The first attempt lists up to 14 movies flagged Recommended that are not deleted and
            // have a class ID below 10. They are joined to movieclass for the class name and
            // ordered by MovieJoinTime, newest first.
            sql = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,movieclass as b where a.movieClassID<10 and a.IsDelete = false and a.Recommended = true and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", topMvNum);
            sqlDt = lanbedexConnMySqlDB.getMySqlDataSet(sql);
            i = sqlDt.Tables[0].Rows.Count;
            if (i > 0)
            {
                for (int h = 0; h < i; h++)
                {
                    movieID = sqlDt.Tables[0].Rows[h]["movieID"].ToString();
                    movieName = sqlDt.Tables[0].Rows[h]["movieName"].ToString();
                    movieClassName = sqlDt.Tables[0].Rows[h]["MovieClassName"].ToString();
                    movieClassID = sqlDt.Tables[0].Rows[h]["MovieClassID"].ToString();
                    movieImg = sqlDt.Tables[0].Rows[h]["MoviePlacard"].ToString();
                    if (movieImg.Contains("\\"))
                    {
                        movieImg = "pic/" + movieImg.Substring(movieImg.LastIndexOf("\\") + 1);
                    }
                    // For the two special class IDs, the class name is replaced using getJishu.
                    // For SClassID the result is wrapped in surrounding text, and for SClassID2 it
                    // is used as is.
                    if (movieClassID == SClassID)
                    {
                        movieClassName = "更新至" + lanbedexConnMySqlDB.getJishu(movieID) + "集";
                    }
                    else if (movieClassID == SClassID2)
                    {
                        movieClassName = lanbedexConnMySqlDB.getJishu(movieID);
                    }

                    dyjx = dyjx + "<div class=\"mDisplayOne\"><div class=\"picDiv\">"
                        + "<a href=\"turn.aspx?movieID=" + movieID
                        + "\" title=\"" + movieName
                        + "\">" + "<img src=\"" + movieImg
                        + "\" alt=\"" + movieName + "\" onerror=\"src='images/nopicture.jpg'\" />";

                    // Stars are drawn only when versionFlag is not 3. The recommend level is read
                    // into movieClassID before parsing, so that variable no longer holds the class
                    // ID after this point in the row.
                    if (versionFlag != 3)
                    {
                        movieClassID = sqlDt.Tables[0].Rows[h]["MovieRecommendLevel"].ToString();
                        // A value that does not parse leaves recdLevel at 0, and then no star
                        // block is written.
                        int.TryParse(movieClassID, out recdLevel);
                        if (recdLevel > 0)
                        {
                            dyjx = dyjx + "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                            // One star div is emitted per level. For example, a
                            // MovieRecommendLevel of 3 gives three xingImg divs inside a single
                            // xingBox.
                            for (j = 0; j < recdLevel; j++)
                            {
                                dyjx = dyjx + "<div class=\"xingImg\"></div>";
                            }
                            dyjx = dyjx + "</div></span>";
                        }
                    }

                    dyjx = dyjx + "</a></div><span><a href=\"turn.aspx?movieID=" + movieID
                        + "\" title=\"" + movieName + "\">" + movieName
                        + "</a></span></div>";

                }
            }
            else            //若不能从区分的查询，则考虑到兼容性，只能补充默认查询
            {
                // This fallback runs only when no recommended rows were found. It takes the 14
                // newest non-deleted movies with a class ID below 10, whatever their Recommended
                // flag. The picture here goes through gdlh instead of movieImg.
                sql = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.movieClassID<10 and a.IsDelete = false and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", topMvNum);
                sqlDt = lanbedexConnMySqlDB.getMySqlDataSet(sql);
                i = sqlDt.Tables[0].Rows.Count;
                if (i > 0)
                {
                    for (int h = 0; h < i; h++)
                    {
                        movieID = sqlDt.Tables[0].Rows[h]["movieID"].ToString();
                        movieName = sqlDt.Tables[0].Rows[h]["movieName"].ToString();
                        movieClassName = sqlDt.Tables[0].Rows[h]["MovieClassName"].ToString();
                        gdlh = sqlDt.Tables[0].Rows[h]["MoviePlacard"].ToString();
                        if (gdlh.Contains("\\"))
                        {
                            gdlh = "pic/" + gdlh.Substring(gdlh.LastIndexOf("\\") + 1);
                        }
                        movieClassID = sqlDt.Tables[0].Rows[h]["MovieClassID"].ToString();
                        if (movieClassID == SClassID)
                        {
                            movieClassName = "更新至" + lanbedexConnMySqlDB.getJishu(movieID) + "集";
                        }
                        else if (movieClassID == SClassID2)
                        {
                            movieClassName = lanbedexConnMySqlDB.getJishu(movieID);
                        }
                        dyjx = dyjx + "<div class=\"mDisplayOne\"><div class=\"picDiv\">"
                            + "<a href=\"turn.aspx?movieID=" + movieID + "\" title=\"" + movieName + "\">"
                            + "<img src=\"" + gdlh + "\" alt=\"" + movieName + "\" onerror=\"src='images/nopicture.jpg'\" />";
                        // Only this fallback branch, and not the recommended branch above, strips
                        // the HD or 3D marker from the name and adds a badge span. The img alt was
                        // written before the stripping, so it keeps the full name, while the title
                        // and link text use the shortened one.
                        if (movieName.Contains("(高清版)"))
                        {
                            movieName = movieName.Replace("(高清版)", "");
                            dyjx += "<span class=\"chaoqing2\"></span>";
                        }
                        else if (movieName.Contains("(3D版)"))
                        {
                            movieName = movieName.Replace("(3D版)", "");
                            dyjx += "<span class=\"sanD\"></span>";
                        }
                        if (versionFlag != 3)
                        {
                            movieClassID = sqlDt.Tables[0].Rows[h]["MovieRecommendLevel"].ToString();
                            int.TryParse(movieClassID, out recdLevel);
                            if (recdLevel > 0)
                            {
                                dyjx = dyjx + "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                                for (j = 0; j < recdLevel; j++)
                                {
                                    dyjx = dyjx + "<div class=\"xingImg\"></div>";
                                }
                                dyjx = dyjx + "</div></span>";
                            }
                        }
                        dyjx = dyjx + "</a></div><span><a href=\"turn.aspx?movieID=" + movieID
                        + "\" title=\"" + movieName + "\">" + movieName
                        + "</a></span></div>";
                    }
                }
                else
                {
                    // If even the fallback returns no rows, the block is just the placeholder
                    // text, with no wrapping markup.
                    dyjx += "暂无电影";
                }
            }
            // Both the recommended branch and the fallback branch end up in this single key.
            this.ViewState.Add("benZhanTuiJian", dyjx);     //本站推荐


            /*****组织Tab内容*****/
            topMvNum = 10;       //10个电影
            // Each query selects up to 10 non-deleted movies with a class ID below 10, limited to
            // one set of MovieAreaID values and ordered by MovieJoinTime, newest first. The
            // position in this array decides the view-state key used in the switch below.
            string[] sqls ={ 
                               "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID=1 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+topMvNum,
                               "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(2,3) and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+topMvNum,
                               "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(5,6) and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+topMvNum,
                               "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID,a.MovieRecommendLevel from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(4,7,8,11,12,13) and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit "+topMvNum
                              };

            // dmdm, sql and i are reset on each pass so that one area's markup never leaks into
            // the next.
            for (int k = 0; k < sqls.Length; k++)
            {
                sqlDt = null;
                sql = "";
                i = 0;
                dmdm = "";

                sql = sqls[k];

                sqlDt = lanbedexConnMySqlDB.getMySqlDataSet(sql);
                i = sqlDt.Tables[0].Rows.Count;
                // Unlike the HD and album lists, these tabs are never padded. An area with fewer
                // rows simply shows fewer blocks, and an area with none stores an empty string.
                for (int h = 0; h < i; h++)
                {
                    movieID = sqlDt.Tables[0].Rows[h]["movieID"].ToString();
                    movieName = sqlDt.Tables[0].Rows[h]["movieName"].ToString();
                    movieImg = sqlDt.Tables[0].Rows[h]["MoviePlacard"].ToString();
                    if (movieImg.Contains("\\"))
                    {
                        movieImg = "pic/" + movieImg.Substring(movieImg.LastIndexOf("\\") + 1);
                    }
                    movieClassID = sqlDt.Tables[0].Rows[h]["MovieClassID"].ToString();

                    dmdm = dmdm + "<div class=\"mDisplayOne\"><div class=\"picDiv\">"
                        + "<a href=\"turn.aspx?movieID=" + movieID
                        + "\" title=\"" + movieName
                        + "\">" + "<img src=\"" + movieImg
                        + "\" alt=\"" + movieName + "\" onerror=\"src='images/nopicture.jpg'\" />";
                    // As in the fallback section, the HD or 3D marker is removed from the name and
                    // a badge span is added. The alt attribute was already written with the
                    // unmodified name.
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        dmdm += "<span class=\"chaoqing2\"></span>";
                    }
                    else if (movieName.Contains("(3D版)"))
                    {
                        movieName = movieName.Replace("(3D版)", "");
                        dmdm += "<span class=\"sanD\"></span>";
                    }
                    // The star rules are the same as in the recommended section. Stars are skipped
                    // when versionFlag is 3, and an unparsable or non-positive level adds nothing.
                    if (versionFlag != 3)
                    {
                        movieClassID = sqlDt.Tables[0].Rows[h]["MovieRecommendLevel"].ToString();
                        int.TryParse(movieClassID, out recdLevel);
                        if (recdLevel > 0)
                        {
                            dmdm = dmdm + "<span class=\"xing\"><div class=\"xingBox\"><div class=\"xingFont\"></div>";
                            for (j = 0; j < recdLevel; j++)
                            {
                                dmdm = dmdm + "<div class=\"xingImg\"></div>";
                            }
                            dmdm = dmdm + "</div></span>";
                        }
                    }

                    dmdm = dmdm + "</a></div><span><a href=\"turn.aspx?movieID=" + movieID
                        + "\" title=\"" + movieName + "\">" + movieName
                        + "</a></span></div>";

                }

                // Keys alribex_nd, alribex_gt, alribex_rh and alribex_om correspond to indexes 0
                // to 3 of sqls.
                switch (k)
                {
                    case 0: this.ViewState.Add("alribex_nd", dmdm); break;
                    case 1: this.ViewState.Add("alribex_gt", dmdm); break;
                    case 2: this.ViewState.Add("alribex_rh", dmdm); break;
                    case 3:
                        this.ViewState.Add("alribex_om", dmdm);
                        break;
                    default: break;
                }
            }

            /*---------------电影精彩排行榜--------------*/
            String mvPLay = "", mvLevel = "";       //主演，播放量

            // The rankings reuse the same four area filters as the tabs, but they order by
            // HitCount, highest first, and also select MoviePlayer and hitCount.
            topMvNum = 10;
            //--按播放量最高排序

            string[] sqls2 ={ 
                               "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID=1 and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit "+topMvNum,
                               "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(2,3) and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit "+topMvNum,
                               "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(5,6) and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit "+topMvNum,
                               "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID<10 and a.MovieAreaID in(4,7,8,11,12,13) and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit "+topMvNum
                              };

            for (int k = 0; k < sqls2.Length; k++)
            {
                sqlDt = null;
                sql = "";
                drgome = "";
                i = 0;
                sql = sqls2[k];
                // drgome is reset above for each area, so it is reused here without mixing in the
                // album markup built earlier.
                sqlDt = lanbedexConnMySqlDB.getMySqlDataSet(sql);
                i = sqlDt.Tables[0].Rows.Count;
                for (int h = 0; h < i; h++)
                {
                    movieID = sqlDt.Tables[0].Rows[h]["movieID"].ToString();
                    movieName = sqlDt.Tables[0].Rows[h]["movieName"].ToString();
                    movieClassName = sqlDt.Tables[0].Rows[h]["MovieClassName"].ToString();
                    mvPLay = sqlDt.Tables[0].Rows[h]["MoviePlayer"].ToString();
                    mvLevel = sqlDt.Tables[0].Rows[h]["hitCount"].ToString();
                    // The hit count is shown as its raw string from the database, with no number
                    // formatting.
                    String hitCnt = mvLevel.ToString();
                    movieImg = sqlDt.Tables[0].Rows[h]["MoviePlacard"].ToString();
                    if (movieImg.Contains("\\"))
                    {
                        movieImg = "pic/" + movieImg.Substring(movieImg.LastIndexOf("\\") + 1);
                    }
                    // Rank 1 gets the full entry: a top1 marker, an optional badge, the poster,
                    // the name, class name, play count and the MoviePlayer text. Here the marker
                    // is stripped before the img tag, so the alt text also uses the shortened
                    // name.
                    if (h == 0)      //排行榜第一名显示图片和详细信息
                    {
                        drgome = drgome + "<li class=\"mrListOne\"><div class=\"imgDiv\">"
                            + "<a href=\"turn.aspx?movieID=" + movieID
                            + "\" title=\"" + movieName + "\">"
                            + "<span class=\"top1\"></span>";
                        if (movieName.Contains("(高清版)"))
                        {
                            movieName = movieName.Replace("(高清版)", "");
                            drgome += "<span class=\"chaoqing3\"></span>";
                        }
                        else if (movieName.Contains("(3D版)"))
                        {
                            movieName = movieName.Replace("(3D版)", "");
                            drgome += "<span class=\"sanD2\"></span>";
                        }

                        drgome = drgome + "<img src=\"" + movieImg
                            + "\" alt=\"" + movieName + "\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>";
                        drgome = drgome + "<p class=\"mrListOneName\"><a href=\"turn.aspx?movieID=" + movieID
                            + "\" title=\"" + movieName + "\">" + movieName
                            + "</a></p>";
                        drgome = drgome + "<p>类型：" + movieClassName + "</p><p>播放：" + hitCnt + "次</p>";
                        drgome = drgome + "<p>主演：" + mvPLay + "</p></li>";
                    }
                    else if (h < 3)
                    {
                        // Ranks 2 and 3 use the num1 style and ranks 4 to 10 use num. The
                        // displayed rank is h+1, so h=1 shows 2. These rows show only the name and
                        // the hit count, with no picture.
                        drgome = drgome + "<li><span class=\"num1\">" + (h + 1)
                            + "</span><span class=\"mrListName\"><a href=\"turn.aspx?movieID=" + movieID
                            + "\" title=\"" + movieName + "\">" + movieName + "</a></span>" + hitCnt
                            + "</li>";
                    }
                    else
                    {
                        // For the lower ranks the name is used exactly as read, so any HD or 3D
                        // marker stays in the text.
                        drgome = drgome + "<li><span class=\"num\">" + (h + 1)
                            + "</span><span class=\"mrListName\"><a href=\"turn.aspx?movieID=" + movieID
                            + "\" title=\"" + movieName + "\">" + movieName + "</a></span>" + hitCnt
                            + "</li>";
                    }
                }

                // Keys sortNd, sortGt, sortRh and sortOm follow the same index order as the area
                // queries in sqls2.
                switch (k)
                {
                    case 0: this.ViewState.Add("sortNd", drgome); break;
                    case 1: this.ViewState.Add("sortGt", drgome); break;
                    case 2: this.ViewState.Add("sortRh", drgome); break;
                    case 3:
                        this.ViewState.Add("sortOm", drgome);
                        break;
                    default: break;
                }
            }


            //------滚动提示语-------
            string gonggao = "欢迎光临本站，本影院提供优质的电影服务。如果您在公告场合观看本站，请保管好自己的财物，防止丢失和被窃";
            // The notice text is read from the abort column of the first information row.
            sql = "select abort from information";
            sqlDt = lanbedexConnMySqlDB.getMySqlDataSet(sql);
            i = sqlDt.Tables[0].Rows.Count;
            if (i > 0)
            {
                // A database null turns into an empty string through ToString, so both a null and
                // an empty value fall back to the default text. If the table has no rows, the
                // default set above is kept.
                gonggao = sqlDt.Tables[0].Rows[0]["abort"].ToString();
                if (gonggao == "")
                {
                    gonggao = "欢迎光临本站，本影院提供优质的电影服务。如果您在公告场合观看本站，请保管好自己的财物，防止丢失和被窃";
                }
            }
            // This is the last value stored. Every key written in this method is set once per
            // first request.
            this.ViewState.Add("gonggao", gonggao);
        }
    }
}
