/*
 * Reads the movieurl and moviename query values on load, turns them into a link and an
 * HTML-encoded title, and stores both in ViewState.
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
        string movieurl = Request.QueryString["movieurl"].ToString();
        // The value passes through jiajiemi.Decrypt before URL decoding.
        movieurl = jiajiemi.Decrypt(movieurl, jiajiemi.sKey, jiajiemi.sLV);
        movieurl = Server.UrlDecode(movieurl);
        //获取视频名称
        string moviename = Server.HtmlEncode(Server.UrlDecode(Request.QueryString["moviename"].ToString()));
        if (movieurl.Contains(" "))
        {
            // Spaces are escaped after decoding, so "a b.flv" becomes "a%20b.flv".
            movieurl = movieurl.Replace(" ", "%20");
        }
        this.ViewState.Add("movieurl", movieurl);
        this.ViewState.Add("moviename", moviename);
    }
}
