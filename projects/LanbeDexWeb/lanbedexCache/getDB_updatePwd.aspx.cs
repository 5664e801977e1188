/*
 * Changes the password of the fixed admin account after checking the old one, for a logged-in
 * admin session, and answers with a gbk XML message. The request needs a referer containing
 * xitonggongju.aspx. After trimming, the old and new passwords must be non-empty and contain no
 * quote or space. A count query must find exactly one adminInfo row with that account and old
 * password before the update runs. Each logged-in attempt, accepted or not, is written to the
 * admin log with type 3.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class getDB_updatePwd : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string result = "<?xml version='1.0' encoding='gbk'?><root>";
        string oldPwd = Request.QueryString["oldPwd"] ?? "";
        string newPwd = Request.QueryString["newPwd"] ?? "";
        // The account id is fixed, so only the admin account's password can be changed here.
        string name = "admin";
        string msg = "";
        if (Session["adminLogin"] != null && Session["adminLogin"].ToString() == "yes")
        {
            // Trimming happens before both the length check and the query, so leading or trailing
            // spaces never count as part of a password.
            oldPwd = oldPwd.Trim();
            newPwd = newPwd.Trim();
            adminLog adminLog = new adminLog();

            // The query is built here but runs only after the referer and input checks below pass.
            string strSql = string.Format("select count(*) from adminInfo where adminID='{0}' and adminPwd='{1}'", name, EscapeSql(oldPwd));
            object referer = Request.UrlReferrer;
            if (referer != null && referer.ToString().Contains("xitonggongju.aspx") && oldPwd.Length > 0 && newPwd.Length > 0 && !oldPwd.Contains("'") && !newPwd.Contains("'") && !oldPwd.Contains(" ") && !newPwd.Contains(" "))
            {
                try
                {
                    LanbeDexConnMySqlDB connMySqlDB = new LanbeDexConnMySqlDB();
                    int recordCount = Convert.ToInt32(connMySqlDB.getAValue(strSql));

                    // Exactly one match is required. Zero matches, or more than one row, take the
                    // wrong-old-password branch.
                    if (1 == recordCount)
                    { ;

                        string strSql1 = string.Format("update adminInfo set adminPwd='{0}' where adminID='{1}'", EscapeSql(newPwd), name);

                        recordCount = connMySqlDB.excuteSqlStr(strSql1);

                        // A positive return from excuteSqlStr counts as a successful update.
                        if (recordCount > 0)
                        {
                            msg = "修改密码成功！";
                            result += "<result>";
                            result += string.Format("<msg>{0}</msg>", msg);
                            result += "</result>";
                        }
                        else
                        {
                            msg = "修改密码失败！";
                            result += "<result>";
                            result += string.Format("<msg>{0}</msg>", msg);
                            result += "</result>";
                        }

                    }
                    else
                    {
                        msg = "输入旧密码错误！修改失败！";
                        result += "<result>";
                        result += string.Format("<msg>{0}</msg>", msg);
                        result += "</result>";
                    }
                }
                catch
                {
                    msg = "修改密码操作违规！修改失败！";
                    result += "<result>";
                    result += string.Format("<msg>{0}</msg>", msg);
                    result += "</result>";
                }
            }
            else
            {
                msg = "修改密码操作违规！修改失败！";
                result += "<result>";
                result += string.Format("<msg>{0}</msg>", msg);
                result += "</result>";
                
            }


            // Logs the outcome text of every logged-in attempt, including rejected input.
            adminLog.insertAdminLog(Session["adminName"].ToString(), Request.UserHostAddress, 3, msg);

        }
        else
        {
            result += "<result>";
            result += string.Format("<msg>{0}</msg>", "操作超时！修改失败！");
            result += "</result>";
        }

        result += "</root>";

        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gbk";
        Response.Write(result);
        Response.End();
    }

    /// <summary>
    /// Doubles backslashes and single quotes so MySQL reads them as literal characters inside the
    /// quoted string; a\b becomes a\\b.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
}
