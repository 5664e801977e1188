/*
 * Records the visitor as a guest in the online list, using the client address as both the ID and
 * the IP, together with the page URL. It also registers a script that reloads the page every two
 * minutes, so CheckOnline runs again for as long as the page stays open.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// playOnLine.aspx 的摘要说明
/// </summary>
public partial class playOnLine : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {              
        OnLine onLine = new OnLine();
        onLine.CheckOnline(Request.UserHostAddress, "游客", Request.Url.ToString(), Request.UserHostAddress);
       
        string str;

        //页面自动刷新  （1000表示1秒钟）
        str = "<script>function reflesh(){";
        str += "document.location.reload();}";
        str += "setTimeout('reflesh()',2*60*1000);</script>";
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "javaScript", str);
    }
}
