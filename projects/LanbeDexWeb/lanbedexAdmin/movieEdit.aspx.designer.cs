public partial class lanbedexAdmin_movieEdit
{
    protected global::System.Web.UI.WebControls.DropDownList ddlMovieClass;
    protected global::System.Web.UI.WebControls.DropDownList ddlUserLevel;
    protected global::System.Web.UI.WebControls.DropDownList ddlRecommend;
    protected global::System.Web.UI.WebControls.DropDownList ddlQXD;
}
