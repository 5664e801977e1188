/*
 * Redirects every request for this page to Default.aspx in the parent folder.
 */
using System;

public partial class LegacyDefaultRedirectPage : System.Web.UI.Page
{
    protected void Page_Load(Object sender, EventArgs e)
    {
        Response.Redirect("../Default.aspx");
    }
}
