/*
 * Chooses the player page for a movie and redirects there. Names containing "(3D版)" go to mv.aspx
 * with playType 3. A SavePath containing ":" picks vodPlay.aspx or playType 2, and any other
 * SavePath picks cmpPlay.aspx or playType 1. An isPlay setting of "1" selects the VOD pages, and
 * any other value, including none, selects mv.aspx. Movies with no rows go to error.htm.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MySql.Data.MySqlClient;

public partial class turn : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //播放状态 0是bf 1是vod
        string bofang = ConfigurationManager.AppSettings["isPlay"];

        string movieID = Request.QueryString["movieID"] ?? "";
        // Missing parameters get defaults instead of throwing, and num falls back to "0".
        string num = Request.QueryString["num"] ?? "0";

        string moviename = "";
        string savepath = "";

        // Without ORDER BY, limit 1 returns whichever matching child row MySQL yields first.
        string strSql = string.Format(@"select m.moviename,cm.SavePath from movie as m,childMovie as cm where m.movieid=cm.movieid and cm.movieID='{0}' limit 1", movieID.Replace("\\", "\\\\").Replace("'", "''"));
        LanbeDexConnMySqlDB Smd = new LanbeDexConnMySqlDB();
        DataSet Sds = Smd.getMySqlDataSet(strSql);
        if (Sds != null && Sds.Tables[0].Rows.Count > 0)
        {
            savepath = Sds.Tables[0].Rows[0]["savepath"].ToString();
            moviename = Sds.Tables[0].Rows[0]["moviename"].ToString();
            if (moviename.Contains("(3D版)"))
            {
                Response.Redirect("mv.aspx?movieID=" + movieID + "&playType=3");
            }
            else if (savepath.Contains(":"))
            {
                if (bofang == "1")
                {
                    Response.Redirect("vodPlay.aspx?movieID=" + movieID + "&num=" + num);
                }
                else
                {
                    Response.Redirect("mv.aspx?movieID=" + movieID + "&playType=2");
                }
            }
            else
            {
                if (bofang == "1")
                {
                    Response.Redirect("cmpPlay.aspx?movieID=" + movieID + "&num=" + num);
                }
                else
                {
                    Response.Redirect("mv.aspx?movieID=" + movieID + "&playType=1");
                }
            }
        }
        else
        {
            Response.Redirect("error.htm");
        }
    }
}
