/*
 * Asks a remotely hosted Detect object to back up or restore the MySQL database, and answers with
 * a gbk XML message. The caller needs adminLogin set to "yes" in the session and a referer
 * containing xitonggongju.aspx; otherwise a timeout message is returned. The backup value "1"
 * backs up, "0" restores, and any other value gets a violation message. Each path adds one result
 * element with a msg child inside root.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using Detected;


public partial class lanbedexCache_getDB_backup : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string result = "<?xml version='1.0' encoding='gbk'?><root>";
        string backup = Request.QueryString["backup"] ?? "";
        string msg = "";
        string referer = "";
        try
        {
            referer = Request.UrlReferrer.ToString();
        }
        catch
        { }
        if (referer.Contains("xitonggongju.aspx") && Session["adminLogin"] != null && Session["adminLogin"].ToString() == "yes")
        {
            if (backup == "1" || backup == "0")
            {
                bool done = false;
                try
                {
                    // Activator.GetObject only builds a remoting proxy for the TCP endpoint; a
                    // connection failure shows up on the first method call and lands in the catch
                    // below.
                    Detected.Detect dd = (Detected.Detect)Activator.GetObject(typeof(Detected.Detect), "tcp://localhost:12321/Hi");
                    if (backup == "1")//备份
                    {
                        done = dd.mysqlBackup();
                        msg = "备份";
                    }
                    else//恢复
                    {
                        done = dd.mysqlRestore();
                        msg = "恢复";
                    }
                    if (done)
                    {
                        msg += "成功!";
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

        }
        else
        {
            result += "<result>";
            result += string.Format("<msg>{0}</msg>", "操作超时！");
            result += "</result>";
        }

        result += "</root>";

        // Clear drops any page markup so the body is only the XML string; End stops the rest of
        // the page pipeline.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gbk";
        Response.Write(result);
        Response.End();
    }
}
