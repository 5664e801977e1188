/*
 * Records each visit with OnLine, then makes the browser reload the page every two minutes, so the
 * visit is recorded again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class playOnLine : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //本地在线
        OnLine check = new OnLine();
        check.CheckOnline(Request.UserHostAddress,"游客",Request.Url.ToString(),Request.UserHostAddress);

         string script = "<script>function reflesh(){";
          script += "document.location.reload();}";
          // 2*60*1000 ms is 120000 ms, after which the page reloads itself.
          script += "setTimeout('reflesh()',2*60*1000);</script>";
          Page.ClientScript.RegisterStartupScript(GetType(), "javaScript", script);
    }
}
