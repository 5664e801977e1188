/*
 * Reads movieurl and moviename from the query string, passes the URL through jiajiemi.Decrypt and
 * URL-decoding, re-encodes its spaces, and stores both values in ViewState for the page markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class playBLT : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string movieUrl = Request.QueryString["movieurl"].ToString();
        movieUrl = jiajiemi.Decrypt(movieUrl, jiajiemi.sKey, jiajiemi.sLV);
        movieUrl = Server.UrlDecode(movieUrl);
        string movieName = Server.UrlDecode(Request.QueryString["moviename"].ToString());//中文名
        // Only spaces are re-encoded; every other character stays as UrlDecode left it.
        if (movieUrl.Contains(" "))
        {
            movieUrl = movieUrl.Replace(" ", "%20");
        }

        this.ViewState.Add("movieurl", movieUrl);   
        this.ViewState.Add("moviename", movieName);
    }
}
