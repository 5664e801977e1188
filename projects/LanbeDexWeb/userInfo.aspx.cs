/*
 * Shows the logged-in user's level, expiry date, lock flag and free flag as HTML table rows,
 * stored in ViewState under "userInfo". The data comes from users joined with userlevels, matched
 * on the session's userName. The button handler sets a new password, which is encrypted before it
 * is written to users.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

public partial class userInfo : System.Web.UI.Page
{
    /// <summary>
    /// One connection helper per page instance, shared by Page_Load and the button handler.
    /// </summary>
    LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();

    protected void Page_Load(object sender, EventArgs e)
    {
        // WebHelper.isUser runs before the session is read.
        WebHelper.isUser();

        StringBuilder sb = new StringBuilder();
        if (Session["userName"] != null)
        {
            string userName = Session["userName"].ToString();

            // The user name is escaped for its quoted literal, and the join adds the level name.
            string strSql = string.Format("select u.*,ul.userlevelName from users as u,userlevels as ul where u.userName='{0}' and u.userLevelID=ul.userLevelID", escapeSqlValue(userName));

            DataSet ds = new DataSet();
            ds = lanbedexConnMySqlDB.getMySqlDataSet(strSql);
            // Only the first matching row is shown. No row, or no user name in the session, yields
            // a single error row instead.
            if (ds.Tables[0].Rows.Count > 0)
            {
                sb.AppendFormat("<tr><td align=\"right\">级别：</td><td align=\"left\">{0}</td></tr>", ds.Tables[0].Rows[0]["userLevelName"].ToString());
                sb.AppendFormat("<tr><td align=\"right\">到期时间：</td><td align=\"left\">{0}</td></tr>", ds.Tables[0].Rows[0]["userExpiration"].ToString());
                string islock = "";
                // userIsLock and userIsFree are converted to bool and shown as yes/no words.
                if (Convert.ToBoolean(ds.Tables[0].Rows[0]["userIsLock"]))
                {
                    islock = "是";
                }
                else
                {
                    islock = "否";
                }
                sb.AppendFormat("<tr><td align=\"right\">是否锁定：</td><td align=\"left\">{0}</td></tr>", islock);

                string isfree = "";
                if (Convert.ToBoolean(ds.Tables[0].Rows[0]["userIsFree"]))
                {
                    isfree = "是";
                }
                else
                {
                    isfree = "否";
                }
                sb.AppendFormat("<tr><td align=\"right\">是否免费：</td><td align=\"left\">{0}</td></tr>", isfree);

            }
            else
            {
                sb.Append("<tr><td></td><td>返回数据出错!</td></tr>");
            }
        }
        else
        {
            sb.Append("<tr><td></td><td>返回数据出错!</td></tr>");
        }

        // The StringBuilder itself is stored, not its string.
        ViewState.Add("userInfo", sb);
        
    }
    protected void btnChangeUserInfo_Click(object sender, EventArgs e)
    {
        // A password that is empty after trimming gets a prompt and no update.
        if (txtPwd.Text.Trim() != "")
        {
            try
            {
                // The trimmed password is encrypted with sKey and sLV, a different pair from the
                // sKey2/sLV2 that the play pages use for SavePath.
                string pwd = jiajiemi.Encrypt(txtPwd.Text.Trim(), jiajiemi.sKey, jiajiemi.sLV);

                // Both values are escaped. Session["userName"] is read here, so with no session
                // its ToString throws and the catch below runs.
                string changeSql = string.Format("update users set userPwd='{0}' where userName='{1}'", escapeSqlValue(pwd), escapeSqlValue(Session["userName"].ToString()));
                lanbedexConnMySqlDB.excuteSqlStr(changeSql);
                WebHelper.msgBox(this, "修改成功！", "");
                return;
            }
            catch
            {
                // Any exception in the try block, including the missing-session case, shows a
                // message and sends the user to login.aspx.
                WebHelper.msgBox(this, "请先登录!", "login.aspx");
            }

        }
        else
        {
            WebHelper.msgBox(this, "请先输入密码！","");
            return;
        }

    }

    private string escapeSqlValue(string value)
    {
        if (value == null)
        {
            return value;
        }
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
}
