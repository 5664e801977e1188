using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Runtime.CompilerServices;
using System.Data;
using System.Drawing.Imaging;

public  class videoCache : System.Web.UI.MasterPage {
    
    protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    
    protected void Page_Load(object sender, EventArgs e) {
        // Pages without the admin session get only a script that shows a timeout message and goes
        // back to the login page.
        if(Session["adminLogin"]!=null && Session["adminLogin"].ToString() == "yes") //先做安全验证
        {
            String serverInfo = "";
            this.ViewState.Add("serverInfo", serverInfo);
        }
        else
        {
            this.Response.Write("<script>alert('操作超时!请重新登录！');location.replace('default.aspx','_self');</script>");
            this.Response.End();
        }
    }
}
