/*
 * Renders the movies of one album as HTML cards. Page_Load takes albumID and albumName from the
 * query string. Only when albumID is longer than 30 characters does it query movie_m for undeleted
 * movies whose albumIDs text contains that ID. Each row becomes a link to mv.aspx showing the
 * poster, name, actors, update time and play count. The card HTML and the encoded album name go to
 * ViewState, and short IDs and empty results both yield a single placeholder link.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class m_albumList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string albumID = Request.QueryString["albumID"] ?? "";
        string albumName = Request.QueryString["albumName"] ?? "";
        
        string albumListStr = "";
        string sqlstr1 = "select movieID,movieName,MoviePlacard,MoviePlayer,MovieJoinTime,HitCount,MonthHit from movie_m where IsDelete=false";
        // The length test gates the query: an ID of 30 characters or fewer never reaches the
        // database.
        if (albumID.Length > 30)
        {
            // Backslashes and single quotes are doubled so the ID is read as one MySQL string
            // literal, and the like pattern matches the ID anywhere inside albumIDs.
            sqlstr1 += string.Format(" and albumIDs like '%{0}%'", albumID.Replace("\\", "\\\\").Replace("'", "''"));
            LanbeDexConnMySqlDB LanbeDexConnDB = new LanbeDexConnMySqlDB();
            DataSet dSet = LanbeDexConnDB.getMySqlDataSet(sqlstr1);

            int rowCounter = dSet.Tables[0].Rows.Count;
            if (rowCounter > 0)
            {
                string movieID = "";
                string movieName = "";
                string moviePlacard = "";
                string moviePlayer = "";
                string movieJoinTime = "";
                string hitCount = "";

                for (int i = 0; i < rowCounter; i++)
                {
                    movieID = dSet.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = dSet.Tables[0].Rows[i]["movieName"].ToString();
                    moviePlacard = dSet.Tables[0].Rows[i]["MoviePlacard"].ToString();
                    // A placard stored as a backslash path keeps only its file name under ../pic/,
                    // e.g. C:\img\a.jpg becomes ../pic/a.jpg; values without a backslash pass
                    // through unchanged.
                    if (moviePlacard.Contains(@"\"))
                    {
                        moviePlacard = "../pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf(@"\") + 1);
                    }

                    moviePlayer = dSet.Tables[0].Rows[i]["moviePlayer"].ToString();
                    movieJoinTime = dSet.Tables[0].Rows[i]["MovieJoinTime"].ToString();
                    hitCount = dSet.Tables[0].Rows[i]["hitCount"].ToString();

                    albumListStr += "<a href=\"mv.aspx?movieID=" + movieID + "\">";
                    albumListStr += "    <img src=\"" + HttpUtility.HtmlEncode(moviePlacard) + "\" alt=\"" + HttpUtility.HtmlEncode(movieName) + "\" />";
                    albumListStr += "    <span class=\"mvInfo\">";
                    albumListStr += "        <h3>" + HttpUtility.HtmlEncode(movieName) + "</h3><br />";
                    albumListStr += "        <span>演员：" + HttpUtility.HtmlEncode(moviePlayer) + "</span><br />";
                    albumListStr += "        <span>更新：" + movieJoinTime + "</span><br />";
                    albumListStr += "        <span>播放：" + hitCount + "次</span>";
                    albumListStr += "    </span>";
                    albumListStr += "    <span class=\"playBtn\"></span>";
                    albumListStr += "</a>";
                }
            }
            else
            {
                albumListStr += "<a href=\"#\">没有了</a>";
            }
        }
        else {
            albumListStr += "<a href=\"#\">没有了</a>";
        }

        this.ViewState.Add("albumName", HttpUtility.HtmlEncode(albumName));
        this.ViewState.Add("albumListStr", albumListStr);
    }
}
