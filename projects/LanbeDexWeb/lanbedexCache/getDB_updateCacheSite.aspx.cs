/*
 * Saves two per-site switches in the cachesite table from one packed query-string value, then
 * restarts the cache service when anything changed. The value is accepted only for an admin
 * session, when the referrer contains wangzhanpeizhi.aspx, and when the value contains a '|' and
 * no quote or space. Every entry updates its own row; the service restart goes through a Remoting
 * proxy and happens only if at least one row was updated. Each admin attempt, whether it succeeds
 * or fails, is written with code 9 to the admin log.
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
using System.Runtime.Remoting;

public class getDB_updateCacheSite : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Opened here and closed once after all branches.
        string xmlStr = "<?xml version='1.0' encoding='gbk'?><root>";
        // Format is "id-hit-down" entries joined by '|'; "3-1-0|5-0-1" sets site 3 to hit on and
        // download off, and site 5 to hit off and download on. A single entry needs a trailing
        // '|', because a value without any '|' is rejected.
        string setSiteStr = Request.QueryString["setSiteStr"] ?? "";
        string logMsg = "";
        if (Session["adminLogin"] != null
            && Session["adminLogin"].ToString() == "yes")
        {
            adminLog adminLogSel = new adminLog();
           // The Referer header is optional, so a missing referrer fails the check below.
           object urlOld= Request.UrlReferrer;
            if (urlOld != null && urlOld.ToString().ToLower().Contains("wangzhanpeizhi.aspx")
                 && setSiteStr.Contains("|") && !setSiteStr.Contains("'")
                && !setSiteStr.Contains(" "))
            {
                try
                {

                    LanbeDexConnMySqlDB conn = new LanbeDexConnMySqlDB();

                    bool isOpenHit = true;//站点是否开启查看命中率功能
                    bool isOpenDown = true;//站点是否开启客户端下载功能
                    int id = 0;
                    int updateRows = 0;
                    // Reused for each entry; indexes 0, 1 and 2 are read without checking the
                    // length.
                    string[] strArr = new string[] { };

                    // The bools are formatted as True or False, which MySQL reads as its boolean
                    // keywords.
                    string sql = "update cachesite set isOpenHit={0},isOpenDownLoad={1} where id={2}";
                    string[] sArr = setSiteStr.Split('|');
                    for (int i = 0; i < sArr.Length; i++)
                    {
                        // Entries without '-', such as the empty piece after a trailing '|', are
                        // skipped.
                        if (sArr[i].Contains("-"))
                        {
                            strArr = sArr[i].Split('-');
                            // A non-numeric id becomes 0.
                            Int32.TryParse(strArr[0], out id);
                            // Only the text "1" turns a switch on; any other value turns it off.
                            if (strArr[1] == "1")
                            {
                                isOpenHit = true;
                            }
                            else
                            {
                                isOpenHit = false;
                            }
                            if (strArr[2] == "1")
                            {
                                isOpenDown = true;
                            }
                            else
                            {
                                isOpenDown = false;
                            }
                            // An entry counts as saved only when the update reports more than zero
                            // rows. An entry with fewer than three parts throws, which jumps to
                            // the outer catch after earlier entries have already been written.
                            if (conn.excuteSqlStr(string.Format(sql, isOpenHit, isOpenDown, id)) > 0)
                            {
                                updateRows++;
                            }
                        }
                    }
                    // One updated row is enough for the whole request to report success.
                    if (updateRows > 0)
                    {
                        logMsg = "修改成功！";
                        xmlStr += "<result>";
                        xmlStr += string.Format("<msg>{0}</msg>", logMsg);
                        xmlStr += "</result>";

                        // Activator.GetObject returns a proxy without contacting the endpoint, so
                        // an unreachable service only fails at the call inside the try below.
                        Detected.Detect inter =
                          (Detected.Detect)Activator.GetObject(
                           typeof(Detected.Detect), "tcp://localhost:12321/Hi");
                        try
                        {
                            inter.reStartService("lanbedex cache");
                        }
                        catch (Exception ex)
                        {
                            // The error is added to the logged message but not to the XML, which
                            // has already been built.
                            logMsg += ex.Message;
                        }
                    }
                    else
                    {
                        logMsg = "修改失败！"; xmlStr += "<result>";
                        xmlStr += string.Format("<msg>{0}</msg>", logMsg);
                        xmlStr += "</result>";
                    }
                }
                catch
                {
                    // Any exception in parsing or updating gives the same rejection text as a
                    // failed precondition.
                    logMsg = "修改操作违规！修改失败！"; xmlStr += "<result>";
                    xmlStr += string.Format("<msg>{0}</msg>", logMsg);
                    xmlStr += "</result>";
                }
            }
            else
            {
                logMsg = "修改操作违规！修改失败！"; xmlStr += "<result>";
                xmlStr += string.Format("<msg>{0}</msg>", logMsg);
                xmlStr += "</result>";
            }
            // Runs for every admin request that reaches this branch, with the final logMsg.
            adminLogSel.insertAdminLog
                (Session["adminName"].ToString(),
                 Request.UserHostAddress, 9, logMsg);
        }
        else
        {
            // Reply to a missing or expired admin session; nothing is logged.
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
}
