/*
 * Builds the movie detail page. It loads the site name and banner as the home page does. Then, for
 * a movie ID longer than 30 characters, it joins movie with the area, class and user level tables
 * for the details and reads the childmovie rows to build mPlay.aspx play links. The poster and
 * info block, the part links and the brief go to ViewState, and each stays empty when the ID is
 * short or not found.
 */
using System;
using System.Data;
using System.Web;




public partial class m_mv : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DataSet ds = new DataSet();
        LanbeDexConnMySqlDB myConn = new LanbeDexConnMySqlDB();

        string netBarName = "";
        string gg = "";

        string sqlStr = "select name,ad from information limit 1;";
        ds = myConn.getMySqlDataSet(sqlStr);
        // Unlike the home page, there is no row-count check here, so the information table needs
        // at least one row.
        netBarName = ds.Tables[0].Rows[0]["name"].ToString();
        gg = ds.Tables[0].Rows[0]["ad"].ToString();
        if (netBarName == "") { netBarName = "迅捷宽屏"; }
        if (gg.Trim() == "") { gg = netBarName + "祝您看片愉快！！！"; }
        ViewState.Add("netBarName", netBarName);
        ViewState.Add("gg", gg);

        string movieID = Request.QueryString["movieID"] ?? "";

        string movieInfo = "";
        string jishu = "";
        string jianjie = "";

        string pic = "";
        string movieName = "";
        string director = "";
        string player = "";
        string movieArea = "";
        string movieClass = "";
        string movieAge = "";
        string hitCount = "";
        string joinTime = "";

        if (movieID.Length > 30)
        {
            // These are inner joins, so a movie whose area, class or user level has no matching
            // row returns zero rows and is treated as not found.
            sqlStr = string.Format("select a.MovieId,a.MovieName,a.MovieClassID,a.MovieAreaID,a.MovieJoinTime,a.MovieDirector,a.MoviePlayer,a.MovieBrief,a.MoviePlacard,a.HitCount,a.MovieAge,a.userLevelID,b.MovieAreaName,c.MovieClassName,ul.userLevelName,a.MovieRecommendLevel from movie a,moviearea b,movieclass c,userlevels ul where a.userLevelID=ul.userLevelID and a.MovieAreaID=b.MovieAreaID and a.MovieClassID=c.MovieClassID and a.isDelete=0 and a.MovieId='{0}'", movieID.Replace("\\", "\\\\").Replace("'", "''"));
            ds = myConn.getMySqlDataSet(sqlStr);
            if (ds.Tables[0].Rows.Count > 0)
            {
                pic = ds.Tables[0].Rows[0]["MoviePlacard"].ToString();
                if (pic.Contains("\\"))
                {
                    pic = "../pic/" + pic.Substring(pic.LastIndexOf("\\") + 1);
                }
                movieName = ds.Tables[0].Rows[0]["movieName"].ToString();
                director = ds.Tables[0].Rows[0]["MovieDirector"].ToString();
                // The "?" and "・" characters become "·" as in the list endpoint. An empty director
                // or actor field is left blank here rather than set to "无".
                if (director.Contains("?"))
                {
                    director = director.Replace("?", "·");
                }
                if (director.Contains("・"))
                {
                    director = director.Replace("・", "·");
                }
                player = ds.Tables[0].Rows[0]["MoviePlayer"].ToString();
                if (player.Contains("?"))
                {
                    player = player.Replace("?", "·");
                }
                if (player.Contains("・"))
                {
                    player = player.Replace("・", "·");
                }
                movieArea = ds.Tables[0].Rows[0]["MovieAreaName"].ToString();
                movieClass = ds.Tables[0].Rows[0]["MovieClassName"].ToString();
                movieAge = ds.Tables[0].Rows[0]["MovieAge"].ToString();
                hitCount = ds.Tables[0].Rows[0]["HitCount"].ToString();
                joinTime = ds.Tables[0].Rows[0]["MovieJoinTime"].ToString();
                jianjie = ds.Tables[0].Rows[0]["MovieBrief"].ToString();
                
                
                
                // Parts are sorted by PartNumber with spaces removed and compared as GBK text. The
                // comparison is textual, so "10" sorts before "2".
                sqlStr = string.Format("select PartNumber,SavePath,MovieID,ChildMovieID from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", movieID.Replace("\\", "\\\\").Replace("'", "''"));
                ds = myConn.getMySqlDataSet(sqlStr);

                string subPu = "";
                string subPartName = "";

                if (ds != null)
                {
                    int count = ds.Tables[0].Rows.Count;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            // The first part's SavePath also becomes the target of the poster link
                            // built below.
                            if (i == 0)
                            {
                                subPu = ds.Tables[0].Rows[i]["SavePath"].ToString();
                            }
                            subPartName = ds.Tables[0].Rows[i]["PartNumber"].ToString().Trim();
                            // A movie with one part gets a single "立即播放" button with class liji.
                            // With more parts, each link shows its trimmed part number.
                            if (count == 1)
                            {
                                subPartName = "立即播放";

                                // SavePath is passed as pu exactly as stored. mPlay.aspx decrypts
                                // it and refuses values containing ":".
                                jishu += string.Format("<a class=\"liji\" href=\"mPlay.aspx?pu={0}&movieID={2}\" target=\"_blank\">{1}</a>", ds.Tables[0].Rows[i]["SavePath"].ToString(), subPartName, HttpUtility.UrlEncode(movieID));

                            }
                            else
                            {
                                jishu += string.Format("<a href=\"mPlay.aspx?pu={0}&movieID={2}\" target=\"_blank\">{1}</a>", ds.Tables[0].Rows[i]["SavePath"].ToString(), subPartName, HttpUtility.UrlEncode(movieID));
                            }
                        }

                    }
                }
                // With no parts, subPu stays empty. mPlay.aspx then answers the poster link with
                // "ip错误！", because pu is not longer than 10 characters.
                movieInfo += string.Format("<a href=\"mPlay.aspx?pu={0}&movieID={3}\" target=\"_blank\"><img src=\"{1}\" alt=\"{2}\" /></a>", subPu, pic, movieName, HttpUtility.UrlEncode(movieID));
                movieInfo += "<div class=\"mvInfo\">";
                movieInfo += string.Format("<h3>{0}</h3>", movieName);
                movieInfo += string.Format("<span>导演：{0}</span>", director);
                movieInfo += string.Format("<span>主演：{0}</span>", player);
                movieInfo += string.Format("<span>类型：{0}{1}</span>", movieArea, movieClass);
                movieInfo += string.Format("<span>上映：{0}</span>", movieAge);
                movieInfo += string.Format("<span>播放：{0}次</span>", hitCount);
                movieInfo += string.Format("<span>更新：{0}</span>", joinTime);
                movieInfo += "</div>";


            }
        }




        ViewState.Add("movieInfo", movieInfo);
        ViewState.Add("jishu", jishu);
        ViewState.Add("jianjie", jianjie);
    }

}
