/*
 * Handles sign-in. A first (non-postback) load clears the session and the lanbedexUser cookie and
 * removes the user from the online list. The submit handler looks the user up by name, then checks
 * expiry, the password via jiajiemi.Encrypt, and whether the account is already online. On success
 * it fills the session keys, updates the login statistics, registers the user as online,
 * optionally writes a 30-day cookie, and redirects.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class login : System.Web.UI.Page
{
    private LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();




    protected void Page_Load(object sender, EventArgs e)
    {
        // Every non-postback load acts as a logout, so opening this page signs out the current
        // user before the form is shown.
        if (IsPostBack == false)
        {
			Session["userLogin"] = null;			
            Session["userName"] = null;
            // delUserOnLine has to run before userID is cleared, because it is called with that
            // ID.
            if(Session["userID"]!=null)//退出把在线用户的数据写入到数据库            
            {
                OnLine online=new OnLine();
                online.delUserOnLine(Session["userID"].ToString());
            }
            Session["userID"] = null;
            if(Request.Cookies["lanbedexUser"] !=null)
            {
                // A browser cookie cannot be deleted directly; sending a cookie with the same name
                // that expired five days ago makes the browser drop it.
                HttpCookie aCookie = new HttpCookie("lanbedexUser");
                aCookie.Expires = DateTime.Now.AddDays(-5);
                Response.Cookies.Remove("lanbedexUser");//删除服务器上的cookie      
                Response.Cookies.Add(aCookie);               
            }
            chkboxRememberMe.Checked = true;
        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {                
            // The same escaped name is reused later in the update statement in str2.
            string safeName = txtName.Text.Replace("\\", "\\\\").Replace("'", "''");
            string str = string.Format("select * from users where userName = '{0}'", safeName);
        
            DataSet ds = new DataSet();
            try
            {
                ds = lanbedexConnMySqlDB.getMySqlDataSet(str);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Expiry is checked before the password. A value that Convert.ToDateTime
                    // cannot parse throws and ends in the outer catch with the connection-failure
                    // message.
                    DateTime expiredTime =Convert.ToDateTime(ds.Tables[0].Rows[0]["userExpiration"].ToString());
                    if (expiredTime < DateTime.Now)
                    {
                        WebHelper.msgBox(this, "账号已过期，请联系管理员", "");
                        return;
                    }
                    string password = ds.Tables[0].Rows[0]["userPwd"].ToString();
                    // The typed password is encrypted with the same key and vector that up.aspx
                    // uses at registration, then compared as text with the stored userPwd.
                    if (jiajiemi.Encrypt(txtPwd.Text, jiajiemi.sKey, jiajiemi.sLV) == password)
                    {
                        OnLine onLine = new OnLine();
                        // isOnLine blocks a second concurrent sign-in for the same userID.
                        if (onLine.isOnLine(ds.Tables[0].Rows[0]["userID"].ToString()))
                        {
                            WebHelper.msgBox(this, "您的账号已经登录，不能重复登录！", "");
                        }
                        else
                        {
                            string userHost = Request.UserHostAddress;
                            string str2 = "update users set userLoginCount=userLoginCount+1,userEndIP='" + userHost + "',userEndTime='" + DateTime.Now + "' where userName = '" + safeName + "'";
                            try
                            {
                                Session["userID"] = ds.Tables[0].Rows[0]["userID"].ToString();
                                Session["userName"] = ds.Tables[0].Rows[0]["userName"].ToString();
                                Session["userLevelID"] = ds.Tables[0].Rows[0]["userLevelID"].ToString();
                                // userIsFree is kept in the session as the string "1" or "0", not
                                // as a bool.
                                if (Convert.ToBoolean(ds.Tables[0].Rows[0]["userIsFree"]) == true)
                                {
                                    Session["userIsFree"] = "1";
                                }
                                else
                                {
                                    Session["userIsFree"] = "0";
                                }
                                lanbedexConnMySqlDB.excuteSqlStr(str2);

                                // CheckOnline receives the referrer, or an empty string when the
                                // request has none.
                                onLine.CheckOnline(Session["userID"].ToString(), Session["userName"].ToString(), Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : "", Request.UserHostAddress);
                            
                                if (chkboxRememberMe.Checked)
                                {
                                    HttpCookie aCookie = new HttpCookie("lanbedexUser");
                                    // The cookie stores the user name joined to the stored
                                    // userPwd, encrypted once more; for example, name abc with
                                    // stored value XYZ encrypts abcXYZ.
                                    string password_Encrypt = jiajiemi.Encrypt((ds.Tables[0].Rows[0]["userName"].ToString() + password), jiajiemi.sKey, jiajiemi.sLV); 
                                    aCookie.Values.Add("userID", ds.Tables[0].Rows[0]["userID"].ToString());
                                    aCookie.Values.Add("userName", ds.Tables[0].Rows[0]["userName"].ToString());
                                    aCookie.Values.Add("userPwd",password_Encrypt);
                                    
                                    aCookie.Expires = DateTime.Now.AddDays(30);
                                    HttpContext.Current.Response.Cookies.Add(aCookie);
                                }

                                Session["userLogin"] = "yes";
                                if (Session["loginUrl"] == null)
                                {
                                    Response.Redirect("Default.aspx");
                                }
                                else
                                {
                                    Response.Redirect(Session["loginUrl"].ToString());
                                }
                            }
                            catch
                            {
                                WebHelper.msgBox(this, "登陆失败!", "");
                            }
                        }
                    }
                    else
                    {
                        WebHelper.msgBox(this, "账号或者密码错误！", "");
                    }

                }
                else
                {
                    WebHelper.msgBox(this, "无此账号!", "login.aspx");
                }
            }
            catch
            {
                // Any exception not handled inside ends up here, including database errors and
                // failed date conversion.
                WebHelper.msgBox(this, "连接服务器失败!", "");
            }
    }
}
