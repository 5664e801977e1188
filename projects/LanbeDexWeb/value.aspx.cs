/*
 * Exposes the URL-decoded movieurl and moviename as protected fields for the markup, with each
 * backslash in the URL replaced by *, which play.aspx reverses.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class value : System.Web.UI.Page
{  
    protected string movieurl = "";
    protected string moviename = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        movieurl = Server.UrlDecode(Request.QueryString["movieurl"].ToString()); 
        movieurl=movieurl.Replace("\\","*");    
        moviename = Server.UrlDecode(Request.QueryString["moviename"].ToString());
    }
}
