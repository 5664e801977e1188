using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class lanbedexAdmin_dsjIsAllTip : System.Web.UI.Page
{
    protected HtmlForm form1;
    private static string escapeSql(string value)
    {
        return (value ?? "").Replace("\\", "\\\\").Replace("'", "''");
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            WebHelper.isAdmin();
            string editID = Request.QueryString["editID"] ?? "";
            string movieIsAll = Request.QueryString["isAll"]??"0";
            string updateStr="";
            string tips="";
            if (editID != "")
            {
                if (movieIsAll=="1")
                {
                    updateStr = "update movie set isAll = true where";
                }
                else
                {
                    updateStr = "update movie set isAll = false where";
                }
                // For example, "3,,5" splits into "3", "", "5" and gives "movieID = '3' or movieID
                // = '5'". Empty parts add nothing.
                if (editID.Contains(","))
                {
                    string[] editIDs = editID.Split(',');
                    for (int i = 0; i < editIDs.Length; i++)
                    {
                        if (i == 0 && editIDs[i] != "")
                        {
                            updateStr = updateStr + " movieID = '" + escapeSql(editIDs[i]) + "'";
                        }
                        else if (editIDs[i] != "")
                        {
                            updateStr = updateStr + " or movieID = '" + escapeSql(editIDs[i]) + "'";
                        }
                    }
                }
                else
                {
                    updateStr = updateStr + " movieID='" + escapeSql(editID) + "'";
                }
                LanbeDexConnMySqlDB dbC = new LanbeDexConnMySqlDB();
                // If no row changed, tips stays empty and Response.Write outputs nothing.
                if (dbC.excuteSqlStr(updateStr) > 0)
                {
                    tips = "处理成功!<a href=\"dsjIsAll.aspx\">返回</a>";
                }
            }
            else
            {
                tips = "没有要处理的请求!<a href=\"dsjIsAll.aspx\">返回</a>";
            }
            Response.Write(tips);
        }
    }
}
