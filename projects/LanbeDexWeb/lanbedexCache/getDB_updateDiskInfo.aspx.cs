/*
 * Adds or removes a drive letter in the diskinfo table for a logged-in admin session whose referer
 * contains fuwuqipeizhi.aspx, matched case-insensitively. updateType "1" inserts diskName and "0"
 * deletes it, and both values must be exactly one character. The XML answer carries only "1" for
 * success or "0" for anything else. The readable outcome text goes to the admin log with type 8.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class getDB_updateDiskInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string result = "<?xml version='1.0' encoding='gbk'?><root>";
        string updateType = Request.QueryString["updateType"] ?? "";

        string diskName = Request.QueryString["diskName"] ?? "";
        string msg = "";
        if (Session["adminLogin"] != null && Session["adminLogin"].ToString() == "yes")
        {
            adminLog adminLog = new adminLog();
            

            object referer = Request.UrlReferrer;
            // The length checks reject empty or multi-character values before any SQL is built; a
            // type such as "2" passes here and is rejected inside.
            if (referer != null && referer.ToString().ToLower().Contains("fuwuqipeizhi.aspx") && updateType.Length == 1 && diskName.Length == 1)
            {
                try
                {
                    LanbeDexConnMySqlDB connMySqlDB = new LanbeDexConnMySqlDB();
                    string strSql = "";
                    if (updateType =="1" || updateType=="0")
                    {
                        if (updateType == "1")
                        {
                            // msg holds the readable text for the log; the client never sees it,
                            // only the 1 or 0 code.
                            strSql = string.Format("insert into diskinfo(diskName) values('{0}')", EscapeSql(diskName));
                            msg = "设置盘符" + diskName;
                        }
                        else if (updateType == "0")
                        {
                            strSql = string.Format("delete from diskInfo where diskName='{0}'", EscapeSql(diskName));
                            msg = "取消盘符" + diskName;
                        }

                        
                        int recordCount = connMySqlDB.excuteSqlStr(strSql);

                        // A positive return from excuteSqlStr is reported as "1", and any other
                        // return as "0".
                        if (recordCount > 0)
                        {
                            msg += "成功！";
                            result += "<result>";
                            result += string.Format("<msg>{0}</msg>", "1");
                            result += "</result>";
                        }
                        else
                        {
                            msg += "失败！";
                            result += "<result>";
                            result += string.Format("<msg>{0}</msg>", "0");
                            result += "</result>";
                        }
                    }
                    else
                    {
                        msg = "修改磁盘信息操作违规！修改失败！";
                        result += "<result>";
                        result += string.Format("<msg>{0}</msg>", "0");
                        result += "</result>";
                        
                    }
                    
                }
                catch
                {
                    msg = "修改磁盘信息操作违规！修改失败！";
                    result += "<result>";
                    result += string.Format("<msg>{0}</msg>", "0");
                    result += "</result>";
                }
            }
            else
            {
                msg = "修改磁盘信息操作违规！修改失败！";
                result += "<result>";
                result += string.Format("<msg>{0}</msg>", "0");
                result += "</result>";

            }


            // This runs for every logged-in request, including rejected ones, so the log records
            // each attempt.
            adminLog.insertAdminLog(Session["adminName"].ToString(), Request.UserHostAddress, 8, msg);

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
    /// Doubles backslashes, then single quotes, so a one-character diskName of ' is written as ''
    /// inside the literal.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
}
