/*
 * Registers users. Loading the page is refused with a message when the isUp flag of the first
 * information row is false. The button handler inserts a users row only if no row already has the
 * escaped name.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class lanbedexAdmin_up : System.Web.UI.Page
{
    private LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();


    protected void Page_Load(object sender, EventArgs e)
    {
        string str = "select * from information";
        DataSet ds = new DataSet();
        ds = lanbedexConnMySqlDB.getMySqlDataSet(str);
        if (Convert.ToBoolean(ds.Tables[0].Rows[0]["isUp"].ToString()) == false)
        {
            WebHelper.msgBox(this, "暂停注册！", "default.aspx");
            return;
        }
    }
    protected void btnUp_Click(object sender, EventArgs e)
    {

        string userHost = Request.UserHostAddress;
        // The name is escaped the same way as in login.aspx, so the lookup and the later login
        // compare the same stored name.
        string safeName = txtName.Text.Replace("\\", "\\\\").Replace("'", "''");

        string str = string.Format("select userName from users where userName='{0}'", safeName);
        DataSet ds = new DataSet();

        try
        {
            ds = lanbedexConnMySqlDB.getMySqlDataSet(str);
        }
        catch
        {
            WebHelper.msgBox(this, "连接服务器失败!", "");
            return;
        }
        if (ds.Tables[0].Rows.Count == 0)
        {
            string tempStr = "insert into users(userName,userPwd,userUpTime,userExpiration,userUpIP) values('{0}','{1}','{2}','{3}','{4}')";

            // The password is stored as jiajiemi.Encrypt with sKey and sLV, which login.aspx
            // recomputes and compares. userExpiration is set to the registration time, so
            // login.aspx rejects the account as expired until that column holds a later time.
            string str2 = string.Format(tempStr, safeName, jiajiemi.Encrypt(txtPwd.Text, jiajiemi.sKey, jiajiemi.sLV),
                DateTime.Now, DateTime.Now, userHost);
            try
            {
                lanbedexConnMySqlDB.excuteSqlStr(str2);
                WebHelper.msgBox(this, "注册成功！", "login.aspx");
            }
            catch
            {
                WebHelper.msgBox(this, "注册失败!", "");
            }
        }
        else
        {
            WebHelper.msgBox(this, "账号已存在，请重新选择！", "up.aspx");
        }


    }
}
