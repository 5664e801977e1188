public partial class lanbedexAdmin_usersRun
{
    protected global::System.Web.UI.WebControls.DropDownList ddlUserLevels;
    protected global::System.Web.UI.WebControls.DropDownList ddlUserInfo;
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    protected global::System.Web.UI.WebControls.Literal Literal1;
}
