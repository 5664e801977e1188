/*
 * Builds the mobile home page: a site name and banner text from the information table, then four
 * blocks of up to six newest undeleted movies each. Page_Load reads the first information row,
 * redirects to ../Expired.aspx when its homepage value is "1", and fills in fallback text for an
 * empty name or a blank ad. It then runs four queries in order and stores each block's HTML in
 * ViewState under the key matching its array index.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class m_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DataSet dSet = new DataSet();

        LanbeDexConnMySqlDB LanbeDexConnDB = new LanbeDexConnMySqlDB();

        string sqlstr1 = "select name,ad,homepage from information limit 1;";
        dSet = LanbeDexConnDB.getMySqlDataSet(sqlstr1);
        // With no information row all three values become empty strings, so the name and ad
        // fallbacks below apply and no redirect happens.
        string netBarName = dSet.Tables[0].Rows.Count > 0 ? dSet.Tables[0].Rows[0]["name"].ToString() : "";
        string gg = dSet.Tables[0].Rows.Count > 0 ? dSet.Tables[0].Rows[0]["ad"].ToString() : "";
        string homepage = dSet.Tables[0].Rows.Count > 0 ? dSet.Tables[0].Rows[0]["homepage"].ToString() : "";

        if (homepage == "1")
        {
            // Response.Redirect with one argument ends the request, so nothing below runs for an
            // expired site.
            Response.Redirect("../Expired.aspx?qk=1");
        }

        if (netBarName == "")
        {
            netBarName = "星光影院";
        }

        if (gg.Trim() == "")
        {
            // The ad is checked after trimming, so a whitespace-only ad is also replaced by the
            // name plus the greeting.
            gg = netBarName + "祝您看片愉快！！！";
        }

        this.ViewState.Add("netBarName", netBarName);
        this.ViewState.Add("gg", gg);

        //////////////////////    遍历影片信息


        string movieID = "";
        string movieName = "";
        string pic = "";


        // Index 0 takes MovieClassID below 10, index 1 takes 11, index 2 takes 10 and index 3
        // takes 13; the switch below relies on this order to pick each ViewState key.
        string[] sqlStr = new string[4];
        sqlStr[0] = "select moviename,MovieId,MoviePlacard from movie_m where IsDelete = false and MovieClassID<10 order by MovieJoinTime desc limit 6";
        sqlStr[1] = "select moviename,MovieId,MoviePlacard from movie_m where IsDelete = false and MovieClassID=11 order by MovieJoinTime desc limit 6";
        sqlStr[2] = "select moviename,MovieId,MoviePlacard from movie_m where IsDelete = false and MovieClassID=10 order by MovieJoinTime desc limit 6";
        sqlStr[3] = "select moviename,MovieId,MoviePlacard from movie_m where IsDelete = false and MovieClassID=13 order by MovieJoinTime desc limit 6";

        string str = "";
        int iRow = 0;
        for (int j = 0; j < sqlStr.Length; j++)
        {
            dSet = null;
            sqlstr1 = "";
            iRow = 0;

            // str is reset for each query, so each ViewState entry holds only its own six or fewer
            // cards.
            str = "";
            sqlstr1 = sqlStr[j];
            dSet = LanbeDexConnDB.getMySqlDataSet(sqlstr1);

            iRow = dSet.Tables[0].Rows.Count;
            for (int i = 0; i < iRow; i++)
            {

                // The queries select MovieId and moviename, but DataRow lookup by name falls back
                // to a case-insensitive match, so movieID and movieName still resolve.
                movieID = dSet.Tables[0].Rows[i]["movieID"].ToString();
                movieName = dSet.Tables[0].Rows[i]["movieName"].ToString();
                pic = dSet.Tables[0].Rows[i]["MoviePlacard"].ToString();
                if (pic.Contains(@"\"))
                {
                    pic = "../pic/" + pic.Substring(pic.LastIndexOf(@"\") + 1);
                }

                str += "<div class=\"movieListOne\">";
                str += string.Format("<p class=\"moviePic\"><a href=\"mv.aspx?movieID={0}\"><img alt=\"{1}\" src=\"{2}\" /></a></p>", movieID, HttpUtility.HtmlEncode(movieName), HttpUtility.HtmlEncode(pic));
                str += string.Format("<p class=\"movieName\"><a href=\"mv.aspx?movieID={0}\">{1}</a></p>", movieID, HttpUtility.HtmlEncode(movieName));
                str += "</div>";

            }
            switch (j)
            {
                case 0:
                    this.ViewState.Add("alribex_dy", str);
                    break;
                case 1:
                    this.ViewState.Add("alribex_dsj", str);
                    break;
                case 2:
                    this.ViewState.Add("alribex_dm", str);
                    break;
                case 3:
                    this.ViewState.Add("alribex_zy", str);
                    break;
            }
        }
    }
}
