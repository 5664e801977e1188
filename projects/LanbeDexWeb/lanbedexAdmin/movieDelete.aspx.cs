/*
 * Deletes one or more movie rows named by the delID query string on first load only, then stores a
 * status message and a JavaScript snippet in ViewState under "delInfo" and "jsStr". A
 * comma-separated delID becomes one DELETE with OR-joined movieID tests, and a single ID becomes a
 * plain equality test. On success the script closes the window and sends the dialog's opener back
 * to moviesRun.aspx with the paging, class, index and search values. If required values are
 * missing or an error is thrown, it only closes the window.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class lanbedexAdmin_movieDelete : System.Web.UI.Page
{

    /// <summary>
    /// Script text built during load and copied into ViewState; it starts empty on each request.
    /// </summary>
    public string jsStr = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // An expiry of zero asks the browser not to reuse a cached copy, so each open runs the
        // delete again.
        this.Page.Response.Expires=0;
        WebHelper.isAdmin();
        if (!IsPostBack)
        {
            string str = "";
            string delID = Request.QueryString["delID"] ?? "";
            if (delID != "")
            {
                string pageIndex = Request.QueryString["pageIndex"] ?? "";//页数
                string movieClassID = Request.QueryString["movieClassID"] ?? "";
                string movieInfoIndex = Request.QueryString["movieInfoIndex"] ?? "";

                string searchStr = Request.QueryString["searchStr"] ?? "";
                // searchStr is not checked, so an empty search still passes.
                if (pageIndex == "" || movieClassID == "" || movieInfoIndex == "")
                {
                    str = "删除出错！";
                    jsStr += "self.close();";
                }
                else
                {
                    try
                    {
                        string sqlStr = "";
                        // Empty parts are skipped. For example, "3,,7," gives "delete from movie
                        // where movieID = '3' or movieID = '7'".
                        if (delID.Contains(","))
                        {
                            string[] afterStr = delID.Split(',');
                            sqlStr = "delete from movie where";
                            for (int i = 0; i < afterStr.Length; i++)
                            {
                                if (i == 0 && afterStr[i] != "")
                                {
                                    sqlStr = sqlStr + " movieID = '" + escapeSqlStr(afterStr[i]) + "'";
                                }
                                else if (afterStr[i] != "")
                                {
                                    sqlStr = sqlStr + " or movieID = '" + escapeSqlStr(afterStr[i]) + "'";
                                }
                            }
                        }
                        else
                        {
                            sqlStr = string.Format("delete from movie where movieID='{0}'", escapeSqlStr(delID));
                        }
                        LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
                        lanbedexConnMySqlDB.excuteSqlStr(sqlStr);
                        str = "删除成功！";
                        // Each value is JavaScript-string encoded because it sits inside a
                        // single-quoted script literal.
                        jsStr += "self.close(); window.dialogArguments.location='moviesRun.aspx?pageIndex=" + HttpUtility.JavaScriptStringEncode(pageIndex) + "&movieClassID=" + HttpUtility.JavaScriptStringEncode(movieClassID) + "&movieInfoIndex=" + HttpUtility.JavaScriptStringEncode(movieInfoIndex) + "&searchStr=" + HttpUtility.JavaScriptStringEncode(searchStr) + "';";
                    }
                    catch
                    {
                        // Any exception from building or running the SQL ends here, and only the
                        // window is closed.
                        str = "删除失败！";
                        jsStr += "self.close();";
                    }
                }
            }
            else
            {
                // Reached whenever delID is missing or empty: the page shows a login prompt and
                // sends the opener to login.aspx.
                str = "请先登录！";
                jsStr += "self.close();window.dialogArguments.location='login.aspx';";
            }
            this.ViewState.Add("delInfo", str);
            this.ViewState.Add("jsStr", jsStr);
        }
    }

    /// <summary>
    /// Backslashes are doubled before quotes, so the quote doubling is not altered afterwards; null
    /// yields an empty string. For example, a'b becomes a''b.
    /// </summary>
    private static string escapeSqlStr(string value)
    {
        if (value == null)
        {
            return "";
        }
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
}
