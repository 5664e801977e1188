/*
 * Asks a remotely hosted Detect object to restart or shut down the machine for a logged-in admin
 * session, and answers with a gbk XML message. bRestart "1" means restart and "0" means shut down.
 * Any other value gets a violation message and makes no remote call. Every logged-in request
 * writes its outcome to the admin log, with type 4 for a restart or invalid input and 5 for a
 * shutdown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;

using Detected;

public partial class getDB_reStartPC : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string result = "<?xml version='1.0' encoding='gbk'?><root>";
        string bRestart = Request.QueryString["bRestart"] ?? "";
        string msg = "";
        // logType stays 4 when bRestart is invalid, so such attempts are logged under the restart
        // type.
        int logType = 4;//日志类型，重启或关机
        if (Session["adminLogin"] != null && Session["adminLogin"].ToString() == "yes")
        {
            adminLog adminLog = new adminLog();
            if (bRestart == "1" || bRestart == "0")
            {
                bool b_restart = true;
                if (bRestart == "0")
                {
                    b_restart = false;
                }
                if (b_restart)
                {
                    msg = "重启服务器";
                    logType = 4;
                }
                else
                {
                    msg = "关机";
                    logType = 5;
                }

                try
                {
                    // GetObject returns a remoting proxy without connecting; a failure to reach
                    // the endpoint shows up at DoExitWindows and goes to the catch.
                    Detect dd = (Detect)Activator.GetObject(typeof(Detect), "tcp://localhost:12321/Hi");
                                   

                    if (dd.DoExitWindows(b_restart))
                    {
                        // On success the operation name gets an in-progress prefix and the message
                        // ends with "...". A failure appends a failure suffix instead.
                        msg = "正在" + msg;
                        result += "<result>";
                        result += string.Format("<msg>{0}...</msg>", msg);
                        result += "</result>";
                    }
                    else
                    {
                        msg += "失败！";
                        result += "<result>";
                        result += string.Format("<msg>{0}</msg>", msg);
                        result += "</result>";
                    }
                }
                catch
                {
                    // msg already holds the operation name here, so the failure text says which
                    // operation was attempted.
                    msg = string.Format("操作违规！{0}失败！", msg);
                    result += "<result>";
                    result += string.Format("<msg>{0}</msg>", msg);
                    result += "</result>";
                }

            }
            else
            {
                msg = "操作违规！";
                result += "<result>";
                result += string.Format("<msg>{0}</msg>", msg);
                result += "</result>";
            }

            adminLog.insertAdminLog(Session["adminName"].ToString(), Request.UserHostAddress, logType, msg);
        }
        else
        {
            result += "<result>";
            result += string.Format("<msg>{0}</msg>", "操作超时！");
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
