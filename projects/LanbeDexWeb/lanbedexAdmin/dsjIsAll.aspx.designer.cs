public partial class lanbedexAdmin_dsjIsAll
{
    protected global::System.Web.UI.WebControls.Literal Literal1;
    protected global::System.Web.UI.WebControls.TextBox txtMovieInfo;
}
