public partial class lanbedexAdmin_ipAreasRun
{
    protected global::System.Web.UI.WebControls.DropDownList ddlIpProperty;
    protected global::System.Web.UI.WebControls.TextBox txtBeginIP;
    protected global::System.Web.UI.WebControls.TextBox txtEndIP;
    protected global::System.Web.UI.WebControls.TextBox txtIPContent;
}
