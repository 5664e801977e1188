/*
 * Admin dialog page that deletes one or more users by the numeric ids in the delID query string.
 * It then closes itself and sends the opener window back to the user list with its paging, level,
 * sort and search values restored. The outcome message and the script to run are left in ViewState
 * as delInfo and jsStr.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class lanbedexAdmin_userDelete : System.Web.UI.Page
{
    public string jsStr = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        Response.Expires = 0;//不让缓存
        WebHelper.isAdmin();
        //在页面第一次加载
        if (!IsPostBack)
        {
            string delInfo = "";
            string str_delID = Request.QueryString["delID"] ?? "";
            if (str_delID != "")
            {
                string pageIndex = Request.QueryString["pageIndex"] ?? "";
                string userLevelID = Request.QueryString["userLevelID"] ?? "";
                string sortID = Request.QueryString["sortID"] ?? "";
                string searchStr = Request.QueryString["searchStr"] ?? "";
                // All three list parameters are needed to rebuild the return URL; without them
                // nothing is deleted.
                if (pageIndex == "" || userLevelID == "" || sortID == "")
                {
                    delInfo = "删除出错！";
                    jsStr += "self.close();";
                }
                else
                {
                    try
                    {
                        string updateSqlstr = "";
                        if (str_delID.Contains(","))
                        {
                            // A comma list such as "3,7" becomes delete from users where userid =
                            // 3 or userid = 7, and an empty piece from a trailing comma is
                            // skipped.
                            string[] arr_delID = str_delID.Split(',');
                            updateSqlstr = "delete from users where";
                            for (int i = 0; i < arr_delID.Length; i++)
                            {
                                if (i == 0 && arr_delID[i] != "")
                                {
                                    // long.Parse throws on any non-numeric id, which lands in the
                                    // catch and reports failure before any SQL runs.
                                    updateSqlstr += " userid = " + long.Parse(arr_delID[i]);
                                }
                                else if (arr_delID[i] != "")
                                {
                                    updateSqlstr += " or userid = " + long.Parse(arr_delID[i]);
                                }
                            }
                        }
                        else
                        {
                            updateSqlstr = string.Format("delete from users where userid={0}", long.Parse(str_delID));
                        }

                        LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
                        lanbedexConnMySqlDB.excuteSqlStr(updateSqlstr);
                        delInfo = "删除成功！";
                        // Each value is URL-encoded and then JavaScript-string-encoded because it
                        // is placed inside a quoted URL in the script text.
                        jsStr += "self.close(); " +
                            "window.dialogArguments.location='usersRun.aspx?pageIndex=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(pageIndex)) +
                                "&userLevelID=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(userLevelID)) + "&sortID=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(sortID)) + "&searchStr=" + HttpUtility.JavaScriptStringEncode(Server.UrlEncode(searchStr)) + "';";
                    }
                    catch
                    {
                        delInfo = "删除失败！";
                        jsStr += "self.close();";
                    }
                }
            }
            else
            {
                // A missing delID is treated as a lost login, and the opener is sent to
                // login.aspx.
                delInfo = "请先登录！";
                jsStr += "self.close();window.dialogArguments.location='login.aspx';";
            }

            //delInfo存到ViewState
            this.ViewState.Add("delInfo", delInfo);
            this.ViewState.Add("jsStr", jsStr);
        }
    }
}
