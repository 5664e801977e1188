/*
 * Builds the mobile home page. It reads the site name and banner text from the first row of the
 * information table and falls back to defaults when either is blank. It then runs four fixed movie
 * queries and turns each result into an HTML fragment of up to six poster tiles that link to
 * mv.aspx. Each value is stored in ViewState under its own key for the page markup to write out.
 */
using System;
using System.Data;



public partial class m_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e) {
        DataSet ds = new DataSet();
        LanbeDexConnMySqlDB myConn = new LanbeDexConnMySqlDB();

        string netBarName = "";
        string gg = "";

        string sqlStr = "select name,ad from information limit 1;";
        ds = myConn.getMySqlDataSet(sqlStr);
        // The Rows.Count guard turns an empty information table into blank strings, which the next
        // two lines then replace with defaults.
        netBarName = ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0]["name"].ToString() : "";
        gg = ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0]["ad"].ToString() : "";
        if (netBarName == "") { netBarName = "迅捷宽屏"; }
        // This runs after the name fallback, so an empty table gives a banner built from the
        // default name.
        if (gg.Trim() == "") { gg = netBarName + "祝您看片愉快！！！"; }
        ViewState.Add("netBarName", netBarName);
        ViewState.Add("gg", gg);

        string movieID = "";
        string movieName = "";
        string pic = "";

        // The four queries differ only in the MovieClassID filter (below 10, 11, 10 and 13), and
        // each takes the six newest rows by MovieJoinTime. The array order must match the cases in
        // the switch below.
        string[] sqlStrArr = new string[] { "select moviename,MovieId,MoviePlacard from movie where IsDelete = false and MovieClassID<10 order by MovieJoinTime desc limit 6", "select moviename,MovieId,MoviePlacard from movie where IsDelete = false and MovieClassID=11 order by MovieJoinTime desc limit 6", "select moviename,MovieId,MoviePlacard from movie where IsDelete = false and MovieClassID=10 order by MovieJoinTime desc limit 6", "select moviename,MovieId,MoviePlacard from movie where IsDelete = false and MovieClassID=13 order by MovieJoinTime desc limit 6" };
        string resultStr = "";
        int count = 0;

        for (int k = 0; k < sqlStrArr.Length; k++)
        {
            ds = null;
            sqlStr = "";
            count = 0;
            // Reset on each pass so that one category's tiles do not carry over into the next
            // ViewState key.
            resultStr = "";
            sqlStr = sqlStrArr[k];
            ds = myConn.getMySqlDataSet(sqlStr);
            count = ds.Tables[0].Rows.Count;
            for (int i = 0; i < count; i++)
            {
                movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                pic = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                // A poster stored as a backslash path is reduced to its file name under ../pic/.
                // For example, "x\\y\\a.jpg" becomes "../pic/a.jpg". Values without a backslash
                // are used unchanged.
                if (pic.Contains("\\"))
                {
                    pic = "../pic/" + pic.Substring(pic.LastIndexOf("\\") + 1);
                }


                resultStr += "<div class=\"movieListOne\">";
                resultStr += string.Format("<p class=\"moviePic\"><a href=\"mv.aspx?movieID={0}\"><img alt=\"{1}\" src=\"{2}\" /></a></p>", movieID, System.Web.HttpUtility.HtmlEncode(movieName), System.Web.HttpUtility.HtmlEncode(pic));
                resultStr += string.Format("<p class=\"movieName\"><a href=\"mv.aspx?movieID={0}\">{1}</a></p>", movieID, System.Web.HttpUtility.HtmlEncode(movieName));
                resultStr += "</div>";

            }
            // Maps the query index to its ViewState key. A fifth query would need a new case here,
            // or its HTML would be built and then dropped.
            switch (k)
            {
                case 0:
                    ViewState.Add("alribex_dy",resultStr);break;
                case 1:
                    ViewState.Add("alribex_dsj", resultStr); break;
                case 2:
                    ViewState.Add("alribex_dm", resultStr); break;
                case 3:
                    ViewState.Add("alribex_zy", resultStr); break;
            }
        }
    }
}
