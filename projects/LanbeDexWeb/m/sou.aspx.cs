/*
 * Code-behind for sou.aspx; Page_Load is empty, so no query runs and nothing is put into
 * ViewState.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class m_sou : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
