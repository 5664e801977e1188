public partial class lanbedexAdmin_movieEditWithClass
{
    protected global::System.Web.UI.WebControls.DropDownList ddlMovieClass;
    protected global::System.Web.UI.WebControls.DropDownList ddlUserLevel;
}
