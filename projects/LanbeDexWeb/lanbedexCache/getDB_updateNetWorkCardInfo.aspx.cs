/*
 * Creates, updates or deletes one networkcardinfo row, identified by cardID, from query-string
 * values, then notifies a local service over .NET Remoting. The change is applied only for an
 * admin session, a non-empty ip, a referrer containing fuwuqipeizhi.aspx, a non-empty id without
 * quotes or spaces, and a type above -2. An existing row is deleted when type is -1 and updated
 * otherwise; an unknown card is inserted. After a successful write, the cache service is
 * restarted, and a process is stopped first when the card's old or new type is 1. Each admin
 * attempt is logged with code 7.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

using LanbeDexSqlDBSitesX;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using LanbedexServerAppConfig;
using System.Runtime.Remoting;
using System.Net.Sockets;

public class getDB_updateNetWorkCardInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Opened here and closed once after all branches.
        string xmlStr = "<?xml version='1.0' encoding='gbk'?><root>";
        string id = Request.QueryString["cardID"] ?? "";
        string type = Request.QueryString["type"] ?? "-2";
        string ip = Request.QueryString["ip"] ?? "";
        // -2 means "not supplied or not numeric" and fails the type > -2 check. oldTySet keeps -2
        // when no row existed.
        int tySet = -2;
        int oldTySet = -2;
        try
        {
            // Convert.ToInt32 throws for "" or non-numeric text, and the catch maps that to -2.
            tySet = Convert.ToInt32(type);
        }
        catch
        {
            tySet = -2;
        }
        string logMsg = "";
        // ip must be non-empty even for a delete. When it is empty, the request gets the same
        // timeout reply as an expired session.
        if (Session["adminLogin"] != null
            && Session["adminLogin"].ToString() == "yes"
            && ip != "")
        {
            adminLog adminLogSel = new adminLog();
            object urlOld = Request.UrlReferrer;

            // Accepted only when referred from the server settings page, with an id (a Windows
            // card GUID, an interface name such as eth0 here) holding no quote or space; type -1
            // means delete.
            if (urlOld != null && urlOld.ToString().ToLower().Contains("fuwuqipeizhi.aspx")
                && id.Length > 0 && !id.Contains("'") && !id.Contains(" ") && tySet > -2)
            {
                try
                {
                    LanbeDexConnMySqlDB conn = new LanbeDexConnMySqlDB();
                    // The row count decides between an insert and an update or delete.
                    int sel =
                        Convert.ToInt32(conn.getAValue(string.Format("select count(*) from networkcardInfo where cardID='{0}'", EscapeSql(id))));

                    string sql = "";
                    if (sel > 0)
                    {
                        // Read before any change so the old type can decide below whether the
                        // process must be stopped.
                        oldTySet = Convert.ToInt32(conn.getAValue
                            (string.Format("select type from networkcardInfo where cardID='{0}'", EscapeSql(id))));
                        if (tySet == -1)//删除网卡记录
                        {
                            sql = string.Format("delete from networkcardinfo where cardID='{0}'", EscapeSql(id));
                        }
                        else
                        {
                            // Replaces both the type and the stored ip; the id itself is not
                            // changed.
                            sql = string.Format("update networkcardinfo set type={1},ip='{2}' where cardID='{0}'", EscapeSql(id), tySet, EscapeSql(ip));


                        }

                    }
                    else
                    {
                        // A new card is stored with the requested type and ip.
                        sql = string.Format("insert into networkcardinfo(cardID,type,ip) values('{0}',{1},'{2}')", EscapeSql(id), tySet, EscapeSql(ip));
                    }
                    // Success is judged by affected rows; zero means nothing changed and no
                    // service call is made.
                    int res = conn.excuteSqlStr(sql);
                    if (res > 0)
                    {
                        logMsg = "修改网卡信息成功！";
                        xmlStr += "<result>";
                        xmlStr += string.Format("<msg>{0}</msg>", logMsg);
                        xmlStr += "</result>";


                        // GetObject only builds a proxy, so connection errors appear at the calls
                        // below, each inside its own try.
                        Detected.Detect inter =
                            (Detected.Detect)Activator.GetObject(
                             typeof(Detected.Detect), "tcp://localhost:12321/Hi");

                        if (oldTySet == 1 || tySet == 1)//如果把这个网卡以前是外网，或以后是外网，则要关闭迅捷下载，因为要改IP
                        {
                            try
                            {
                                inter.killProcess("xunjedown");
                            }
                            catch
                            {
                            }
                        }
                        // Runs after every successful write, including a delete. A failure is
                        // appended to the logged message only, because the XML is already final.
                        try
                        {
                            inter.reStartService("lanbedex cache");
                        }
                        catch (Exception ex)
                        {
                            logMsg += ex.Message;
                        }
                    }
                    else
                    {
                        logMsg = "修改网卡信息失败！";
                        xmlStr += "<result>";
                        xmlStr += string.Format("<msg>{0}</msg>", logMsg);
                        xmlStr += "</result>";
                    }
                }
                catch
                {
                    // Database errors, or a stored type that cannot be converted, produce the same
                    // rejection text as a failed precondition.
                    logMsg = "修改网卡信息操作违规！修改失败！";
                    xmlStr += "<result>";
                    xmlStr += string.Format("<msg>{0}</msg>", logMsg);
                    xmlStr += "</result>";
                }


            }
            else
            {
                logMsg = "修改网卡信息操作违规！修改失败！";
                xmlStr += "<result>";
                xmlStr += string.Format("<msg>{0}</msg>", logMsg);
                xmlStr += "</result>";
            }
            // Logs every admin attempt that reaches this branch with the final message.
            adminLogSel.insertAdminLog
                (Session["adminName"].ToString(),
                 Request.UserHostAddress, 7, logMsg);
        }
        else
        {
            xmlStr += "<result>";
            xmlStr += string.Format("<msg>{0}</msg>", "操作超时！修改失败！");
            xmlStr += "</result>";
        }
        xmlStr += "</root>";

        // Replaces buffered page output with the XML alone and ends the response.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gbk";
        Response.Write(xmlStr);
        Response.End();
    }

    /// <summary>
    /// Doubles each backslash and each single quote for use inside a quoted literal; for example,
    /// eth'0 becomes eth''0.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
}
