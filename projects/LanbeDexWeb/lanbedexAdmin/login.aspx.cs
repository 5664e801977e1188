using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class lanbedexAdmin_login : System.Web.UI.Page
{
    protected TextBox txtName;
    protected TextBox txtPwd;
    protected Button btnSubmit;
    protected HtmlForm frmLogin;
    LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
    protected void Page_Load(object sender, EventArgs e)
    {
        // This also runs on the submit postback before btnSubmit_Click, so the flag is set again
        // only when credentials match.
        Session["adminLogin"] = null;
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        string selectSqlStr = "select * from admins limit 1";
        DataSet ds = new DataSet();
        ds = this.lanbedexConnMySqlDB.getMySqlDataSet(selectSqlStr);
        // Only the first row is compared. An empty admins table makes this indexing throw, because
        // it sits outside the try.
        string adminName = ds.Tables[0].Rows[0]["adminName"].ToString();
        string adminPwd = ds.Tables[0].Rows[0]["adminPwd"].ToString();
        if (this.txtName.Text == adminName && jiajiemi.Encrypt(this.txtPwd.Text, jiajiemi.sKey, jiajiemi.sLV) == adminPwd)
        {
            string hostIP = Request.UserHostAddress;
            string updateSql = "update admins set adminLoginCount=adminLoginCount+1,adminEndIP='" + hostIP + "',adminEndTime='" + DateTime.Now + "' where adminID = 1";
            try
            {
                // Session is filled from the row read before the UPDATE, so it holds the previous
                // login's IP, time and count rather than the current ones.
                Session["adminName"] = ds.Tables[0].Rows[0]["adminName"].ToString();
                Session["adminEndIP"] = ds.Tables[0].Rows[0]["adminEndIP"].ToString();
                Session["adminEndTime"] = ds.Tables[0].Rows[0]["adminEndTime"].ToString();
                Session["adminLoginCount"] = ds.Tables[0].Rows[0]["adminLoginCount"].ToString();
                this.lanbedexConnMySqlDB.excuteSqlStr(updateSql);
                Session["adminLogin"] = "yes";
                Response.Redirect("main.aspx");
            }
            catch
            {
                WebHelper.msgBox(this, "登陆失败!", "");
            }
        }
        else
        {
            WebHelper.msgBox(this, "账号或者密码错误！", "");
        }
    }
}
