using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class lanbedexAdmin_userEdit : System.Web.UI.Page
{
    protected TextBox txtUserName;
    protected DropDownList ddlUserLevels;
    protected TextBox txtExpiration;
    protected CheckBox chkboxLock;
    protected CheckBox chkboxFree;
    protected Button btnChangeUserInfo;
    protected HtmlForm form1;
    LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
    private static string escapeSql(string value)
    {
        return (value ?? "").Replace("\\", "\\\\").Replace("'", "''");
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Expires 0 marks the response as already expired, so a reopened popup loads the current
        // row instead of a cached copy.
        this.Page.Response.Expires = 0;
        if (!IsPostBack)
        {
            WebHelper.isAdmin();
            string userID = Request.QueryString["userID"] ?? "";
            if (userID != "")
            {
                userLevels.loadUserLevels2(this.ddlUserLevels);//加载用户级别下拉
                int userIDValue;
                // A non-numeric userID leaves userIDValue at 0, so the query looks up userid 0.
                int.TryParse(userID, out userIDValue);
                string strSql = string.Format("select userName,userLevelID,userExpiration,userIsLock,userIsFree from users where userid={0}", userIDValue);
                DataSet ds = new DataSet();
                try
                {
                    // Any failure reading the row, such as no match or an unconvertible value, is
                    // swallowed by the empty catch, leaving the controls as they were.
                    ds = this.lanbedexConnMySqlDB.getMySqlDataSet(strSql);
                    this.txtUserName.Text = ds.Tables[0].Rows[0]["userName"].ToString();
                    // The stored level id is used as the dropdown position, so level id N selects
                    // item N counting from 0.
                    this.ddlUserLevels.SelectedIndex = Convert.ToInt32(ds.Tables[0].Rows[0]["userLevelID"].ToString());
                    this.txtExpiration.Text = ds.Tables[0].Rows[0]["userExpiration"].ToString();
                    bool userIsLock = Convert.ToBoolean(ds.Tables[0].Rows[0]["userIsLock"]);
                    bool userIsFree = Convert.ToBoolean(ds.Tables[0].Rows[0]["userIsFree"]);
                    if (userIsLock)
                    {
                        this.chkboxLock.Checked = true;
                    }
                    if (userIsFree)
                    {
                        this.chkboxFree.Checked = true;
                    }
                }
                catch
                {
                }
            }
            else
            {
                // With no userID, the top-level window is sent to login.aspx.
                Response.Write("<script>top.location.href='" + "login.aspx'</script>");
            }
        }
    }
    /// <summary>
    /// 修改会员信息
    /// </summary>
    protected void btnChangeUserInfo_Click(object sender, EventArgs e)
    {
        WebHelper.isAdmin();
        string pageIndexStr = Request.QueryString["pageIndex"] ?? "1";
        int pageIndex = 1;
        // These defaults, page 1, level -1, sort 0 and no search, are passed back to usersRun so
        // its list returns to the same view.
        int.TryParse(pageIndexStr, out pageIndex);
        string userLevelsStr = Request.QueryString["userLevelID"] ?? "-1";
        string sortIDStr = Request.QueryString["sortID"] ?? "0";
        string searchStr = Request.QueryString["searchStr"] ?? "";
        int userLevelID = -1;
        int sortID = 0;
        int.TryParse(userLevelsStr, out userLevelID);
        int.TryParse(sortIDStr, out sortID);
        // The level written is the dropdown position, mirroring how Page_Load selected it.
        // Convert.ToDateTime throws on unparseable text before the try, so in that case the
        // failure message is not shown. The row is matched by the name in the text box.
        string updateStr = string.Format("update users set userLevelID={0},userExpiration='{1}',userIsLock={2},userIsFree={3} where userName='{4}'",
            this.ddlUserLevels.SelectedIndex, Convert.ToDateTime(this.txtExpiration.Text), this.chkboxLock.Checked, this.chkboxFree.Checked, escapeSql(this.txtUserName.Text));
        try
        {
            this.lanbedexConnMySqlDB.excuteSqlStr(updateStr);
            // The page index and search text are URL-encoded and then JavaScript-encoded because
            // they land inside a single-quoted script string. The level and sort values are
            // already ints.
            Response.Write("<script>alert('成功！');self.close();window.dialogArguments.location='usersRun.aspx?pageIndex=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(pageIndexStr)) + "&userLevelID=" + userLevelID + "&sortID=" + sortID + "&searchStr=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(searchStr)) + "'</script>");
        }
        catch
        {
            WebHelper.msgBox(this, "修改失败!", "");
        }
    }
}
