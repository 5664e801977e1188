/*
 * Copies the movieurl query value unchanged and the URL-decoded moviename value into ViewState
 * under "movieurl" and "moviename".
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class playWP9 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string movieUrl = Request.QueryString["movieurl"].ToString();
        string movieName = Server.UrlDecode(Request.QueryString["moviename"].ToString());

        ViewState.Add("movieurl", movieUrl);
        ViewState.Add("moviename", movieName);

    }
}
