/*
 * Copies movieurl unchanged and a URL-decoded moviename into ViewState; unlike playBLT, the URL is
 * neither passed through jiajiemi.Decrypt nor space-escaped.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class playBLT2 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string movieUrl = Request.QueryString["movieurl"].ToString();
        string movieName = Server.UrlDecode(Request.QueryString["moviename"].ToString());//中文名
        this.ViewState.Add("movieurl", movieUrl);
        this.ViewState.Add("moviename", movieName);
    }
}
