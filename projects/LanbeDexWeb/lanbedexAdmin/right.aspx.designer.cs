public partial class lanbedexAdmin_right
{
    protected global::System.Web.UI.WebControls.CheckBox chkUser;
    protected global::System.Web.UI.WebControls.CheckBox chkIP;
    protected global::System.Web.UI.WebControls.CheckBox chkUp;
}
