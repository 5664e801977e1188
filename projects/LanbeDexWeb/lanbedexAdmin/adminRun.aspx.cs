using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class lanbedexAdmin_adminRun : System.Web.UI.Page
{
    protected TextBox txtName;
    protected TextBox txtPwd;
    protected Button btnChange;
    protected HtmlForm frmAdmin;
    private static string escapeSql(string value)
    {
        // Doubles backslashes and single quotes so the value sits inside a single-quoted SQL
        // literal, and turns null into an empty string; for example O'Neil becomes O''Neil.
        return (value ?? "").Replace("\\", "\\\\").Replace("'", "''");
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        WebHelper.isAdmin();
        if (!IsPostBack)
        {
            // Each of these session keys must be present, or ToString on a null entry throws.
            string adminInfo = "您上次登录时间是：" + Session["adminEndTime"].ToString() + " 登录ip是：" + Session["adminEndIP"].ToString() + " 总共登陆了 " + Session["adminLoginCount"].ToString() + " 次";
            this.ViewState.Add("adminInfo", adminInfo);
            txtName.Text = Session["adminName"].ToString();
        }
    }
    protected void btnChange_Click(object sender, EventArgs e)
    {
        string update = "update admins set adminName='" + escapeSql(this.txtName.Text) + "'";
        // A blank or whitespace-only password leaves adminPwd unchanged. Any other value is
        // encrypted with the same call that login.aspx uses to compare passwords.
        if (this.txtPwd.Text.Trim() != "")
        {
            update = update + ",adminPwd='" + escapeSql(jiajiemi.Encrypt(this.txtPwd.Text, jiajiemi.sKey, jiajiemi.sLV)) + "'";
        }
        update += " where adminID =1";
        try
        {
            LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
            lanbedexConnMySqlDB.excuteSqlStr(update);
            WebHelper.msgBox(this, "修改成功！", "");
        }
        catch
        {
            WebHelper.msgBox(this, "修改失败!", "");
        }
    }
}
