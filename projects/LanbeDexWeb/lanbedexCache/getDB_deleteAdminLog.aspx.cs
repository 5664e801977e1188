/*
 * Deletes rows from the adminLog table and answers with a gbk XML message. It needs a logged-in
 * admin session, a referer containing xitonggongju.aspx and a non-empty ids value. ids "0" deletes
 * every row, and a comma-containing list deletes the listed ids. Any other shape, a list with no
 * usable id, or an exception inside the try all give the same violation message. Each logged-in
 * attempt then writes its outcome text to the admin log with type 6.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;


public partial class getDB_deleteAdminLog : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string result = "<?xml version='1.0' encoding='gbk'?><root>";
        string ids = Request.QueryString["ids"] ?? "";
        string msg = "";
        
        if (Session["adminLogin"] != null && Session["adminLogin"].ToString() == "yes")
        {
            adminLog adminLog = new adminLog();
            // This base statement has no condition. The "0" branch runs it as is, and the list
            // branch appends a where clause.
            string strSql = "delete from adminLog";
            object referer = Request.UrlReferrer;
            if (referer != null && referer.ToString().Contains("xitonggongju.aspx") && ids.Length > 0)
            {
                try
                {
                    LanbeDexConnMySqlDB connMySqlDB = new LanbeDexConnMySqlDB();
                    
                    if (ids == "0")
                    {
                        // A positive return from excuteSqlStr counts as success; any other return
                        // gives the failure message.
                        if (connMySqlDB.excuteSqlStr(strSql) > 0)
                        {
                            msg = "删除全部日志成功！";
                            result += "<result>";
                            result += string.Format("<msg>{0}</msg>", msg);
                            result += "</result>";
                        }
                        else
                        {
                            msg = "删除全部日志失败！";
                            result += "<result>";
                            result += string.Format("<msg>{0}</msg>", msg);
                            result += "</result>";
                        }
                    }
                    else if (ids.Contains(","))
                    {
                        string[] strArr = ids.Split(new char[] { ',' });
                        string conditionSql = "";
                        int intID;
                        int num = 0;
                        for (int i = 0; i < strArr.Length; i++)
                        {
                            if (strArr[i] != "")
                            {
                                // A non-numeric part leaves intID at 0, because TryParse sets its
                                // out value to 0 on failure, so the check below skips it.
                                int.TryParse(strArr[i], out intID);
                                if (intID > 0)
                                {
                                    // The first valid id opens the where clause and later ones add
                                    // or-terms. For "3,abc,,5" the empty part and "abc" are
                                    // skipped, giving " where id=3 or id=5" with num 2.
                                    if (conditionSql != "")
                                    {
                                        conditionSql += string.Format(" or id={0}", intID);
                                        num++;

                                    }
                                    else
                                    {
                                        conditionSql = string.Format(" where id={0}", intID);
                                        num++;
                                    }
                                }
                            }

                        }

                        if (conditionSql != "")
                        {
                            strSql += conditionSql;
                            if (connMySqlDB.excuteSqlStr(strSql) > 0)
                            {
                                // num counts the ids placed in the condition, not the rows
                                // actually removed.
                                msg = string.Format("共删除{0}条日志，删除成功！", num);
                                result += "<result>";
                                result += string.Format("<msg>{0}</msg>", msg);
                                result += "</result>";
                            }
                            else
                            {
                                msg = "删除日志失败！";
                                result += "<result>";
                                result += string.Format("<msg>{0}</msg>", msg);
                                result += "</result>";
                            }
                        }
                        else
                        {
                            msg = "删除日志操作违规！删除失败！";
                            result += "<result>";
                            result += string.Format("<msg>{0}</msg>", msg);
                            result += "</result>";
                        }
                    }
                    else
                    {
                        msg = "删除日志操作违规！删除失败！";
                        result += "<result>";
                        result += string.Format("<msg>{0}</msg>", msg);
                        result += "</result>";
                    }
                                      

                }
                catch
                {
                    msg = "删除日志操作违规！删除失败！";
                    result += "<result>";
                    result += string.Format("<msg>{0}</msg>", msg);
                    result += "</result>";
                }
            }
            else
            {
                msg = "删除日志操作违规！删除失败！";
                result += "<result>";
                result += string.Format("<msg>{0}</msg>", msg);
                result += "</result>";

            }

            // The log entry is inserted after the delete, so even a delete-all leaves this entry
            // in the table.
            adminLog.insertAdminLog(Session["adminName"].ToString(), Request.UserHostAddress, 6, msg);
        }
        else
        {
            result += "<result>";
            result += string.Format("<msg>{0}</msg>", "操作超时！删除失败！");
            result += "</result>";
        }

        result += "</root>";

        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gbk";
        Response.Write(result);
        Response.End();
    }
}
