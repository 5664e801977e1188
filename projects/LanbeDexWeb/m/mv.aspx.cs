/*
 * Shows one movie's detail page with its list of playable parts. Page_Load first reads the site
 * name and ad the same way the home page does, redirecting when homepage is "1". For an ID longer
 * than 30 characters it then loads the movie, joined with its area, class and user level, and its
 * parts from childmovie_m. The poster link and every part link point at mPlay.aspx with pu,
 * movieID, rn, mid and pn, the same set mPlay reads. The results go to ViewState as movieInfo,
 * jishu and jianjie.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class m_mv : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DataSet dSet = new DataSet();

        LanbeDexConnMySqlDB LanbeDexConnDB = new LanbeDexConnMySqlDB();

        string sqlstr1 = "select name,ad,homepage from information limit 1;";
        dSet = LanbeDexConnDB.getMySqlDataSet(sqlstr1);
        // Rows[0] is read without a count check, so this page needs at least one information row.
        string netBarName = dSet.Tables[0].Rows[0]["name"].ToString();
        string gg = dSet.Tables[0].Rows[0]["ad"].ToString();
        string homepage = dSet.Tables[0].Rows[0]["homepage"].ToString();

        if (homepage == "1")
        {
            Response.Redirect("../Expired.aspx?qk=1");
        }

        if (netBarName == "")
        {
            netBarName = "星光影院";
        }

        if (gg.Trim() == "")
        {
            gg = netBarName + "祝您看片愉快！！！";
        }

        this.ViewState.Add("netBarName", netBarName);
        this.ViewState.Add("gg", gg);

        string movieID = Request.QueryString["movieID"] ?? "";  //电影ID
        string movieInfo = "";  //电影展示区源码
        string jishu = ""; //集数
        string jianjie = "";    //简介
        string pic = "";    //海报
        string movieName = "";  //影片名
        string movieDirector = ""; //导演
        string MoviePlayer = "";   //演员
        string MovieAreaName = ""; //地区
        string MovieClassName = ""; //类型
        string MovieAge = "";  //年代
        string HitCount = ""; //点击
        string MovieJoinTime = ""; //时间
        string randomNumber = "";   //随机数
        string flvID="";

        // A shorter or missing ID skips both queries and leaves all three ViewState entries empty.
        if (movieID.Length > 30)
        {
            // The inner joins need matching moviearea, movieclass and userlevels rows; a movie
            // missing any of them returns no row and shows nothing.
            sqlstr1 = string.Format("select a.MovieId,a.MovieName,a.MovieClassID,a.MovieAreaID,a.MovieJoinTime,a.MovieDirector,a.MoviePlayer,a.MovieBrief,a.MoviePlacard,a.HitCount,a.MovieAge,a.userLevelID,b.MovieAreaName,c.MovieClassName,ul.userLevelName,a.MovieRecommendLevel from movie_m a,moviearea b,movieclass c,userlevels ul where a.userLevelID=ul.userLevelID and a.MovieAreaID=b.MovieAreaID and a.MovieClassID=c.MovieClassID and a.isDelete=0 and a.MovieId='{0}'", movieID.Replace("\\", "\\\\").Replace("'", "''"));
            dSet = LanbeDexConnDB.getMySqlDataSet(sqlstr1);
            if (dSet.Tables[0].Rows.Count > 0)
            {
                // Poster paths stored with backslashes are cut to ../pic/ plus the file name, as
                // on the list pages.
                pic = dSet.Tables[0].Rows[0]["MoviePlacard"].ToString();
                if (pic.Contains(@"\"))
                {
                    pic = "../pic/" + pic.Substring(pic.LastIndexOf(@"\") + 1);
                }
                movieName = dSet.Tables[0].Rows[0]["movieName"].ToString();
                movieDirector = dSet.Tables[0].Rows[0]["MovieDirector"].ToString();

                // Director and actor names get ? replaced by · and ・ normalised to ·, the same
                // rule hiddenMvList applies to actors.
                if (movieDirector.Contains("?"))
                {
                    movieDirector = movieDirector.Replace("?", "·");
                }
                if (movieDirector.Contains("・"))
                {
                    movieDirector = movieDirector.Replace("・", "·");
                }

                MoviePlayer = dSet.Tables[0].Rows[0]["MoviePlayer"].ToString();

                if (MoviePlayer.Contains("?"))
                {
                    MoviePlayer = MoviePlayer.Replace("?", "·");
                }
                if (MoviePlayer.Contains("・"))
                {
                    MoviePlayer = MoviePlayer.Replace("・", "·");
                }

                MovieAreaName = dSet.Tables[0].Rows[0]["MovieAreaName"].ToString();
                MovieClassName = dSet.Tables[0].Rows[0]["MovieClassName"].ToString();
                MovieAge = dSet.Tables[0].Rows[0]["MovieAge"].ToString();
                HitCount = dSet.Tables[0].Rows[0]["HitCount"].ToString();
                MovieJoinTime = dSet.Tables[0].Rows[0]["MovieJoinTime"].ToString();
                jianjie = dSet.Tables[0].Rows[0]["MovieBrief"].ToString();


                // Parts sort by PartNumber with spaces removed, compared as gbk text, so labels
                // sort as strings: 1, 10, 2 rather than 1, 2, 10.
                sqlstr1 = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID,randomNumber from childmovie_m where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", movieID.Replace("\\", "\\\\").Replace("'", "''"));

                dSet = LanbeDexConnDB.getMySqlDataSet(sqlstr1);

                string serverPath = "";
                string PartNumber = "";

                if (dSet != null)
                {
                    int iRowCounter = dSet.Tables[0].Rows.Count;
                    if (iRowCounter > 0)
                    {
                        for (int j = 0; j < iRowCounter; j++)
                        {
                            // Only the first part builds serverPath, so the poster opens part one,
                            // with the same parameters as the part links below.
                            if (j == 0)
                            {
                                // SavePath leads the string because the poster link prefixes it
                                // with pu=, so the appended pieces become separate query
                                // parameters.
                                serverPath = dSet.Tables[0].Rows[j]["SavePath"].ToString() + "&movieID=" + movieID + "&rn=" + dSet.Tables[0].Rows[j]["randomNumber"].ToString().Trim() + "&mid=" + dSet.Tables[0].Rows[j]["ChildMovieID"].ToString().Trim() + "&pn=" + dSet.Tables[0].Rows[j]["PartNumber"].ToString().Trim();
                            }

                            PartNumber = dSet.Tables[0].Rows[j]["PartNumber"].ToString().Trim();
                            // randomNumber travels as rn, which mPlay reads as pathVideoFormat and
                            // passes back on the stream URL.
                            randomNumber = dSet.Tables[0].Rows[j]["randomNumber"].ToString().Trim();
                            flvID = dSet.Tables[0].Rows[j]["ChildMovieID"].ToString().Trim();

                            // A single part gets one link with class liji and the fixed label 立即播放
                            // instead of its PartNumber; several parts get one link each, labelled
                            // by PartNumber.
                            if (iRowCounter == 1)
                            {
                                jishu += "<a class=\"liji\" href=\"mPlay.aspx?pu=" + dSet.Tables[0].Rows[j]["SavePath"].ToString() + "&movieID=" + movieID + "&rn=" + randomNumber + "&mid=" + flvID + "&pn=" + PartNumber + "\" target=\"_blank\">";
                                PartNumber = "立即播放";
                                jishu += string.Format("{0}</a>", PartNumber);
                            }
                            else
                            {
                                jishu += string.Format("<a href=\"mPlay.aspx?pu={0}&movieID={2}&rn={3}&mid={4}&pn={1}\" target=\"_blank\">{1}</a>", dSet.Tables[0].Rows[j]["SavePath"].ToString(), PartNumber, movieID, randomNumber, flvID);
                            }
                        }
                    }
                }

                // With no parts serverPath stays empty, so the poster link carries an empty pu.
                // mPlay answers that with its ip错误！ message because pu is shorter than 11
                // characters.
                movieInfo += string.Format("<a href=\"mPlay.aspx?pu={0}\" target=\"_blank\"><img src=\"{1}\" alt=\"{2}\" /></a>", serverPath, pic, movieName);
                movieInfo += "<div class=\"mvInfo\">";
                movieInfo += string.Format("<h3>{0}</h3>", movieName);
                movieInfo += string.Format("<span>导演：{0}</span>", movieDirector);
                movieInfo += string.Format("<span>主演：{0}</span>", MoviePlayer);
                movieInfo += string.Format("<span>类型：{0}{1}</span>", MovieAreaName, MovieClassName);
                movieInfo += string.Format("<span>上映：{0}</span>", MovieAge);
                movieInfo += string.Format("<span>播放：{0}次</span>", HitCount);
                movieInfo += string.Format("<span>更新：{0}</span>", MovieJoinTime);
                movieInfo += "</div>";

            }
        }
        this.ViewState.Add("movieInfo", movieInfo);
        this.ViewState.Add("jishu", jishu);
        this.ViewState.Add("jianjie", jianjie);
    }

}
