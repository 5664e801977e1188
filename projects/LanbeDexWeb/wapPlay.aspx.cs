/*
 * Builds the relative URL of wapPlayList.aspx from the movieID, movieClassID and num query values
 * and exposes it, along with num, as public fields.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class wapPlay : System.Web.UI.Page
{
    public string playList = "";
    public string num = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        string movieID = "";
        string movieClassID = "";
        movieID = Request.QueryString["movieID"] ?? "";
        movieClassID = Request.QueryString["movieClassID"] ?? "";
        num = Request.QueryString["num"] ?? "0";
        // The three values are joined with "|" into one cs value; e.g. M, 13 and 0 give
        // "../wapPlayList.aspx?cs=M|13|0", which wapPlayList splits on "|".
        playList = string.Format("../wapPlayList.aspx?cs={0}|{1}|{2}",movieID,movieClassID,num);
    }
}
