/*
 * Reads movieID, num and movieClassID from the query string and stores markup for two iframes in
 * ViewState under "bfHtml". The first fills the page and loads BLTLB.aspx with those three values,
 * and the second is a hidden 1-pixel frame that loads playOnLine.aspx.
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

public partial class BLTLB2 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        
        string movieID = Request.QueryString["movieID"].ToString();
        string num = Server.UrlDecode(Request.QueryString["num"].ToString());
        string movieClassID = Request.QueryString["movieClassID"].ToString();

        // num was URL-decoded above, and every value is URL-encoded again here, so each reaches
        // the src encoded once; e.g. "a b" is written as "a+b".
        string bfHtml = string.Format("<iframe src=\"BLTLB.aspx?movieID={0}&num={1}&movieClassID={2}\" style=\"height:100%;width:100%;margin:0; padding:0; border:0;\"></iframe>",Server.UrlEncode(movieID),Server.UrlEncode(num),Server.UrlEncode(movieClassID));

        bfHtml += "<iframe src=\"playOnLine.aspx\" style=\"display:none;height:1px;width:1px;border:0px;\"></iframe>";

        ViewState.Add("bfHtml", bfHtml);
    }
}
