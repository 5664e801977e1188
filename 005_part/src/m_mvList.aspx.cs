/*
 * Page_Load does no work, so this code prepares no data for the page.
 */
using System;



public partial class m_mvList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
