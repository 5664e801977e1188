/*
 * Lists the movies of one album as linked cards, each showing the poster, name, actors, update
 * time and play count. A movie belongs to the album when its albumIDs column contains the albumID
 * parameter. The page title is the albumName parameter sent by the album page, not a value read
 * from the database.
 */
using System;
using System.Data;
using System.Web;



public partial class m_albumList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e) {
        string albumID = Request.QueryString["albumID"] ?? "";

        string albumName = Request.QueryString["albumName"] ?? "";


        string resultStr = "";

        string sqlStr = "select movieID,movieName,MoviePlacard,MoviePlayer,MovieJoinTime,HitCount,MonthHit from movie where IsDelete=false";
        // IDs of 30 characters or fewer skip the query and get the same "没有了" link as an album
        // with no movies.
        if (albumID.Length > 30)
        {
            // A substring match, so a movie matches if the ID appears anywhere in albumIDs. There
            // is no ORDER BY, so the row order is left to the database.
            sqlStr += string.Format(" and albumIDs like '%{0}%'" , albumID.Replace("\\", "\\\\").Replace("'", "''"));

            LanbeDexConnMySqlDB myConn = new LanbeDexConnMySqlDB();

            DataSet ds = myConn.getMySqlDataSet(sqlStr);

            int count = ds.Tables[0].Rows.Count;
            if (count > 0)
            {
                string movieID = "";
                string movieName = "";
                string pic = "";
                string player = "";
                string joinTime = "";
                string hitCount = "";

                for (int i = 0; i < count; i++)
                {
                    movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                    pic = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    // Same poster rule as the other pages: a backslash path becomes its file name
                    // under ../pic/.
                    if (pic.Contains("\\"))
                    {
                        pic = "../pic/" + pic.Substring(pic.LastIndexOf("\\") + 1);
                    }
                    player = ds.Tables[0].Rows[i]["moviePlayer"].ToString();
                    joinTime = ds.Tables[0].Rows[i]["MovieJoinTime"].ToString();
                    hitCount = ds.Tables[0].Rows[i]["hitCount"].ToString();

                    resultStr += "<a href=\"mv.aspx?movieID=" + movieID + "\">";
                    resultStr += "    <img src=\"" + HttpUtility.HtmlEncode(pic) + "\" alt=\"" + HttpUtility.HtmlEncode(movieName) + "\" />";
                    resultStr += "    <span class=\"mvInfo\">";
                    resultStr += "        <h3>" + HttpUtility.HtmlEncode(movieName) + "</h3><br />";
                    resultStr += "        <span>演员：" + HttpUtility.HtmlEncode(player) + "</span><br />";
                    resultStr += "        <span>更新：" + HttpUtility.HtmlEncode(joinTime) + "</span><br />";
                    resultStr += "        <span>播放：" + HttpUtility.HtmlEncode(hitCount) + "次</span>";
                    resultStr += "    </span>";
                    resultStr += "    <span class=\"playBtn\"></span>";
                    resultStr += "</a>";
                }
            }
            else { resultStr += "<a href=\"#\">没有了</a>"; }
        }
        else { resultStr += "<a href=\"#\">没有了</a>"; }



        // The title is whatever the link sent, HTML-encoded before it is stored.
        ViewState.Add("albumName", HttpUtility.HtmlEncode(albumName));
        ViewState.Add("albumListStr", resultStr);
    }
}
