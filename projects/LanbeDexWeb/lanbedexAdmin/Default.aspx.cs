/*
 * Runs LanbeDexConnMySqlDB.runMysql on each load of this entry page and then sends the browser to
 * login.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class lanbedexAdmin_Default : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
        lanbedexConnMySqlDB.runMysql();
        // Response.Redirect ends the response by default, so runMysql has to be called before this
        // line.
        Response.Redirect("login.aspx");
    }
}
