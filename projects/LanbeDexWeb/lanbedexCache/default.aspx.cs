/*
 * Handles the cache admin login page, and every request first marks the session as logged out. A
 * posted name and password are checked against adminInfo with parameters, and each attempt is
 * logged. Success sets adminLogin to "yes", which other cache pages test before answering. A visit
 * without a name asks a remoting object isYes and redirects to Expired.aspx on a no or on any
 * error. If the answer is yes, it creates tables from cacheTable.sql when runInfo is missing and
 * stores the port the site was reached on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MySql.Data.MySqlClient;

public partial class lanbedexCache_default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Session["adminLogin"] = "no";

        //检测
        string lname = Request.Form["txtUserName"];
        string lpasswd = Request.Form["txtPassword"];

        LanbeDexConnMySqlDB conn = new LanbeDexConnMySqlDB();
        if (lname != null && lname != "")
        {
            // Names or passwords containing a quote or backslash, and empty or missing passwords,
            // are refused without a query.
            if ((!lname.Contains("'")) && (!lname.Contains("\\")) && (lpasswd != null) && (lpasswd != "") && (!lpasswd.Contains("'")) && (!lpasswd.Contains("\\")))
            {
                try
                {
                    string sqlstr = "select adminName from adminInfo where adminID=@adminID and adminPwd=@adminPwd limit 1";
                    object ob = MySqlHelper.ExecuteScalar(connDB.connstr, sqlstr, new MySqlParameter("@adminID", lname), new MySqlParameter("@adminPwd", lpasswd));
                    
                    adminLog thelog = new adminLog();
                    if (ob != null)
                    {
                        Session["adminLogin"] = "yes";
                        Session["adminName"] = ob;
                        thelog.insertAdminLog(ob.ToString(), Request.UserHostAddress, 0, "登录成功");
                        Response.Redirect("yunxingzhuangtai.aspx", false);
                    }
                    else
                    {
					    thelog.insertAdminLog(lname, Request.UserHostAddress, 0, "登录失败");

                        Response.Write("<script>alert('账号或密码错误!');location.replace('default.aspx','_self');</script>");
                    }
                }
                catch
                {
                    Response.Write("<script>alert('操作违规!请重新登录！');location.replace('default.aspx','_self');</script>");
                }
            }
            else
            {
                Response.Write("<script>alert('操作违规!请重新登录！');location.replace('default.aspx','_self');</script>");
                return;
            }
        }
        else
        {
            // Activator.GetObject only builds a proxy; the TCP connection is first tried at isYes,
            // and its failure goes to the catch and Expired.aspx.
            Detected.Detect theRemoteObject = (Detected.Detect)Activator.GetObject(
               typeof(Detected.Detect), "tcp://localhost:12321/Hi");
            try
            {
                if (!theRemoteObject.isYes())
                {
                    HttpContext.Current.Response.Redirect("../Expired.aspx");
                }
                else
                {
                    mysqlRun mr = new mysqlRun();
                    if (!mr.isTable("runInfo"))
                    {
                        string sqlf = Server.MapPath("../") + "cacheTable.sql";
                        theRemoteObject.runSqlFile(sqlf);
                    }

                    
                    
                    string aurl = Request.Url.ToString();
                    string thePort = "80";
                    aurl = aurl.Substring(7);
                    aurl = aurl.Remove(aurl.IndexOf("/"));
                    if (aurl.Contains(":"))
                    {
                        thePort = aurl.Substring(aurl.IndexOf(":") + 1);
                    }

                    conn.excuteSqlStr(string.Format("update information set Port={0}", thePort));
                    
                }
            }
            catch
            {
                HttpContext.Current.Response.Redirect("../Expired.aspx");
            }
        }
    }
}
