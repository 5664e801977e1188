/*
 * Passes the client address, 游客 and the page URL to OnLine.CheckOnline on each load, then
 * registers a startup script that reloads the page, so that call repeats while it stays open.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class playOnLine : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        OnLine o = new OnLine();
        // The client address is passed twice, as the first and the last argument.
        o.CheckOnline(Request.UserHostAddress, "游客", Request.Url.ToString(), Request.UserHostAddress);
        
        //2分钟刷新,如果关闭了页面2分钟后踢出在线列表
        string script = "<script>function reflesh(){";
        script += "document.location.reload();}";
        script += "setTimeout('reflesh()',2*60*1000);</script>";
        Page.ClientScript.RegisterStartupScript(GetType(), "javaScript", script);
    }
}
