/*
 * Builds the HTML fragments for a listing page of movies in class 11 on the first, non-postback
 * request, and stores each one in ViewState for the page to emit. A recommended block takes up to
 * 14 rows flagged Recommended. When none are flagged, it falls back to the newest rows of the
 * class. Next come four newest-by-join-time blocks and four most-hit ranking blocks, one per area
 * filter, and a notice text comes last. Every block reads rows through getMySqlDataSet on the
 * shared helper, rewrites backslash poster paths into pic/ file names and concatenates markup
 * string by string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class dianshiju : System.Web.UI.Page
{
    /// <summary>
    /// A single helper instance per page object, used for every query in Page_Load and for the
    /// per-row getJishu calls.
    /// </summary>
    private LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Everything is built only on the initial request. On a postback the ViewState entries
        // added here come back with the page, so nothing is queried again.
        if (!IsPostBack)
        {

            string sql = "";
            string str = "";
            string str1 = "";
            int pSize = 0;
            string movieId = "";
            string movieName = "";
            // Default placeholder only. Each row overwrites it with its MoviePlacard value, and
            // the markup's onerror handler falls back to the same image.
            string moviePic = "images/nopicture.jpg";
            string movieClassId = "";
            string movieClassName = "";
            string movieplay = "";
            string moviehhit = "";

            // These are compared with each row's movieClassID as ordinal strings, so "11" matches
            // but "011" would not.
            string DongManID = "11";
            string DongGuanID = "13";

            // Collects the recommended block from whichever branch below runs, and is stored under
            // benZhanTuiJian afterwards.
            string pString = "";

            DateTime timeDate = System.DateTime.Now;

            DataSet dsx = null;


            // Row cap for the recommended block; both the Recommended query and its fallback put
            // it in their limit clause.
            pSize = 14;
            string[] sqlyx;
            string[] strfg;
            int numbyx;
            int sx;

            // Non-deleted, Recommended rows of class 11, newest MovieJoinTime first, joined to
            // movieclass for the class name shown in each card's tip.
            sql = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID from movie as a,movieclass as b where a.movieClassID=11 and a.IsDelete = false and a.Recommended = true and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", pSize);
            dsx = lanbedexConnMySqlDB.getMySqlDataSet(sql);
            // Only the first table is read; zero rows here sends control to the fallback query.
            numbyx = dsx.Tables[0].Rows.Count;

            if (numbyx > 0)
            {
                for (sx = 0; sx < numbyx; sx++)
                {
                    movieId = dsx.Tables[0].Rows[sx]["movieID"].ToString();
                    movieName = dsx.Tables[0].Rows[sx]["movieName"].ToString();
                    movieClassName = dsx.Tables[0].Rows[sx]["MovieClassName"].ToString();
                    movieClassId = dsx.Tables[0].Rows[sx]["MovieClassID"].ToString();
                    moviePic = dsx.Tables[0].Rows[sx]["MoviePlacard"].ToString();
                    if (moviePic.Contains("\\"))
                    {
                        moviePic = "pic/" + moviePic.Substring(moviePic.LastIndexOf("\\") + 1);
                    }

                    // For class 11 rows the tip label becomes the getJishu result wrapped in a
                    // fixed prefix and suffix. For class 13 rows it becomes the getJishu result
                    // alone, so each matching row costs one extra getJishu call.
                    if (movieClassId == DongManID)
                    {
                        movieClassName = "更新至" + lanbedexConnMySqlDB.getJishu(movieId) + "集";
                    }

                    if (movieClassId == DongGuanID)
                    {
                        movieClassName = lanbedexConnMySqlDB.getJishu(movieId);
                    }

                    // Each card is a mDisplayOne div holding a poster link with the tip at its
                    // bottom, then a text link; both point to turn.aspx with the movie ID.
                    pString += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    pString += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" /><span class=\"mTipBottom\">{4}</span></a>", movieId, movieName, moviePic, movieName, movieClassName);
                    pString += string.Format("</div><span><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", movieId, movieName, movieName);
                }
            }
            else
            {
                // Fallback with the same class and ordering but no Recommended filter, so the
                // block still fills with the latest entries.
                sql = string.Format("select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.movieClassID=11 and a.IsDelete = false and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit {0}", pSize);
                dsx = lanbedexConnMySqlDB.getMySqlDataSet(sql);
                numbyx = dsx.Tables[0].Rows.Count;
                if (numbyx > 0)
                {
                    for (sx = 0; sx < numbyx; sx++)
                    {
                        movieId = dsx.Tables[0].Rows[sx]["movieID"].ToString();
                        movieName = dsx.Tables[0].Rows[sx]["movieName"].ToString();
                        movieClassName = dsx.Tables[0].Rows[sx]["MovieClassName"].ToString();
                        moviePic = dsx.Tables[0].Rows[sx]["MoviePlacard"].ToString();
                        if (moviePic.Contains("\\"))
                        {
                            moviePic = "pic/" + moviePic.Substring(moviePic.LastIndexOf("\\") + 1);
                        }
                        movieClassId = dsx.Tables[0].Rows[sx]["MovieClassID"].ToString();

                        if (movieClassId == DongManID)
                        {
                            movieClassName = "更新至" + lanbedexConnMySqlDB.getJishu(movieId) + "集";
                        }

                        if (movieClassId == DongGuanID)
                        {
                            movieClassName = lanbedexConnMySqlDB.getJishu(movieId);
                        }

                        pString += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                        pString += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" /><span class=\"mTipBottom\">{4}</span>", movieId, movieName, moviePic, movieName, movieClassName);
                        // Only the first matching tag suffix is stripped from the name and adds
                        // its badge span inside the poster link. The poster's title and alt above
                        // keep the full name, while the text link below uses the stripped one.
                        if (movieName.Contains("(高清版)"))
                        {
                            movieName = movieName.Replace("(高清版)", "");
                            pString += "<span class=\"chaoqing2\"></span>";
                        }
                        else if (movieName.Contains("(3D版)"))
                        {
                            movieName = movieName.Replace("(3D版)", "");
                            pString += "<span class=\"sanD\"></span>";
                        }
                        pString += string.Format("</a></div><span><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", movieId, movieName, movieName);
                    }
                }
                else
                {
                    // With no rows from either query, the block holds only a fixed text message.
                    pString += "暂无电影";
                }
            }

            ViewState.Add("benZhanTuiJian", pString);



            //最近更新的10个
            pSize = 10;
            // Four queries for the newest 10 non-deleted class 11 rows that differ only in the
            // area filter, with index 1 taking two area IDs. The index order decides which
            // ViewState key each result lands in.
            sqlyx = new string[4];
            sqlyx[0] = "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=1 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + pSize;
            sqlyx[1] = "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and (a.MovieAreaID=2 or a.MovieAreaID=3) and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + pSize;
            sqlyx[2] = "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=5 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + pSize;
            sqlyx[3] = "select a.moviename,a.MovieId,a.MoviePlacard,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=4 and a.MovieClassID = b.MovieClassID order by a.MovieJoinTime desc limit " + pSize;


            // An alias of sqlyx here; strfg is later reassigned to a new array for the ranking
            // blocks.
            strfg = sqlyx;
            for (int i = 0; i < strfg.Length; i++)
            {
                // Per-query reset, so each area's cards in str1 start empty.
                dsx = null;
                str = "";
                numbyx = 0;
                str1 = "";
                sql = strfg[i];
                dsx = lanbedexConnMySqlDB.getMySqlDataSet(sql);
                numbyx = dsx.Tables[0].Rows.Count;
                // An area with no rows leaves str1 empty, and that empty string is still stored
                // under its key.
                for (sx = 0; sx < numbyx; sx++)
                {
                    movieId = dsx.Tables[0].Rows[sx]["movieID"].ToString();
                    movieName = dsx.Tables[0].Rows[sx]["movieName"].ToString();
                    movieClassName = dsx.Tables[0].Rows[sx]["MovieClassName"].ToString();
                    moviePic = dsx.Tables[0].Rows[sx]["MoviePlacard"].ToString();
                    if (moviePic.Contains("\\"))
                    {
                        moviePic = "pic/" + moviePic.Substring(moviePic.LastIndexOf("\\") + 1);
                    }
                    movieClassId = dsx.Tables[0].Rows[sx]["MovieClassID"].ToString();

                    if (movieClassId == DongManID)
                    {
                        movieClassName = "更新至" + lanbedexConnMySqlDB.getJishu(movieId) + "集";
                    }

                    if (movieClassId == DongGuanID)
                    {
                        movieClassName = lanbedexConnMySqlDB.getJishu(movieId);
                    }

                    str1 += "<div class=\"mDisplayOne\"><div class=\"picDiv\">";
                    str1 += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" /><span class=\"mTipBottom\">{4}</span>", movieId, movieName, moviePic, movieName, movieClassName);
                    if (movieName.Contains("(高清版)"))
                    {
                        movieName = movieName.Replace("(高清版)", "");
                        str1 += "<span class=\"chaoqing2\"></span>";
                    }
                    else if (movieName.Contains("(3D版)"))
                    {
                        movieName = movieName.Replace("(3D版)", "");
                        str1 += "<span class=\"sanD\"></span>";
                    }
                    str1 += string.Format("</a></div><span><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></span></div>", movieId, movieName, movieName);
                }
                // Index i maps to alribex_nd, alribex_gt, alribex_hj and alribex_mj in that order,
                // matching the order of the four queries.
                switch (i)
                {
                    case 0:
                        ViewState.Add("alribex_nd", str1);
                        break;
                    case 1:
                        ViewState.Add("alribex_gt", str1);
                        break;
                    case 2:
                        ViewState.Add("alribex_hj", str1);
                        break;
                    case 3:
                        ViewState.Add("alribex_mj", str1);
                        break;
                }
            }




            // Ranking blocks use the same four area filters ordered by HitCount descending, and
            // also select MoviePlayer and hitCount for the list rows.
            pSize = 10;
            strfg = new string[4];
            strfg[0] = "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=1 and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit " + pSize;
            strfg[1] = "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and (a.MovieAreaID=2 or a.MovieAreaID=3) and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit " + pSize;
            strfg[2] = "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=5 and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit " + pSize;
            strfg[3] = "select a.moviename,a.MovieId,a.MoviePlacard,a.MoviePlayer,a.hitCount,b.MovieClassName,a.movieClassID from movie as a,MovieClass as b where a.IsDelete = false and a.MovieClassID=11 and a.MovieAreaID=4 and a.MovieClassID = b.MovieClassID order by a.HitCount desc limit " + pSize;
            // Here sx walks the queries and i walks the rows, the reverse of the previous loop.
            for (sx = 0; sx < strfg.Length; sx++)
            {
                dsx = null;
                str1 = "";
                numbyx = 0;
                str = "";
                sql = strfg[sx];
                dsx = lanbedexConnMySqlDB.getMySqlDataSet(sql);
                numbyx = dsx.Tables[0].Rows.Count;
                for (int i = 0; i < numbyx; i++)
                {
                    movieId = dsx.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = dsx.Tables[0].Rows[i]["movieName"].ToString();
                    movieClassName = dsx.Tables[0].Rows[i]["MovieClassName"].ToString();
                    movieplay = dsx.Tables[0].Rows[i]["MoviePlayer"].ToString();
                    moviehhit = dsx.Tables[0].Rows[i]["hitCount"].ToString();
                    moviePic = dsx.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    if (moviePic.Contains("\\"))
                    {
                        moviePic = "pic/" + moviePic.Substring(moviePic.LastIndexOf("\\") + 1);
                    }
                    // Row 0 gets a full card with poster, top1 badge, optional tag badge, class
                    // name, hit count and MoviePlayer text. Rows 1 and 2 get num1 list entries and
                    // later rows get num entries, each showing rank i+1 and the hit count; for
                    // example the third row (i=2) shows rank 3 with class num1.
                    if (i == 0)
                    {
                        str1 += "<li class=\"mrListOne\"><div class=\"imgDiv\">";
                        str1 += string.Format("<a href=\"turn.aspx?movieID={0}\" title=\"{1}\"><span class=\"top1\"></span>", movieId, movieName);
                        // Only the top card checks the tag suffixes, using the chaoqing3 and sanD2
                        // badge classes. The stripped name feeds the image alt and the name link,
                        // while the poster link title above keeps the full name.
                        if (movieName.Contains("(高清版)"))
                        {
                            movieName = movieName.Replace("(高清版)", "");
                            str1 += "<span class=\"chaoqing3\"></span>";
                        }
                        else if (movieName.Contains("(3D版)"))
                        {
                            movieName = movieName.Replace("(3D版)", "");
                            str1 += "<span class=\"sanD2\"></span>";
                        }
                        str1 += string.Format("<img src=\"{0}\" alt=\"{1}\" onerror=\"src='images/nopicture.jpg'\" /></a> </div>", moviePic, movieName);
                        str1 += string.Format("<p class=\"mrListOneName\"><a href=\"turn.aspx?movieID={0}\" title=\"{1}\">{2}</a></p>", movieId, movieName, movieName);
                        str1 += string.Format("<p>类型：{0}</p><p>播放：{1}次</p><p>主演：{2}</p></li>", movieClassName, moviehhit, movieplay);

                    }
                    else if (i < 3)
                    {
                        str1 += string.Format("<li><span class=\"num1\">{0}</span><span class=\"mrListName\"><a href=\"turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>", i + 1, movieId, movieName, movieName, moviehhit);
                    }
                    else
                    {
                        str1 += string.Format("<li><span class=\"num\">{0}</span><span class=\"mrListName\"><a href=\"turn.aspx?movieID={1}\" title=\"{2}\">{3}</a></span>{4}</li>", i + 1, movieId, movieName, movieName, moviehhit);
                    }
                }
                // Results go to sortNd, sortGt, sortHj and sortMj in query order.
                switch (sx)
                {
                    case 0:
                        ViewState.Add("sortNd", str1);
                        break;
                    case 1:
                        ViewState.Add("sortGt", str1);
                        break;
                    case 2:
                        ViewState.Add("sortHj", str1);
                        break;
                    case 3:
                        ViewState.Add("sortMj", str1);
                        break;
                }
            }


            // Default notice text, kept when the information table has no rows or its first row's
            // abort value is empty.
            str = "欢迎光临本站，本影院提供优质的电影服务。如果您在公告场合观看本站，请保管好自己的财物，防止丢失和被窃";
            // Only the first row of the information table is read.
            sql = string.Format("select abort from information");
            dsx = lanbedexConnMySqlDB.getMySqlDataSet(sql);
            numbyx = dsx.Tables[0].Rows.Count;
            if (numbyx > 0)
            {
                str = dsx.Tables[0].Rows[0]["abort"].ToString();
                if (str == "")
                {
                    str = "欢迎光临本站，本影院提供优质的电影服务。如果您在公告场合观看本站，请保管好自己的财物，防止丢失和被窃";
                }
            }
            // Stored under gonggao whether it came from the table or from the default.
            ViewState.Add("gonggao", str);
        }
    }
}
