/*
 * Lists the stored IP ranges and adds new ones. On the first request, Page_Load fills the property
 * dropdown, queries every ipArea row and builds HTML table rows into ViewState under "ipInfo". The
 * add button checks the begin and end IP text boxes and turns each into a number with
 * WebHelper.returnBigIP. It then inserts both the text and numeric forms, and the dropdown index
 * as the type.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class lanbedexAdmin_ipAreasRun : System.Web.UI.Page
{
    /// <summary>
    /// One connection helper per page instance, used by the listing query in Page_Load and the
    /// insert in the add handler.
    /// </summary>
    LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
    protected void Page_Load(object sender, EventArgs e)
    {
        WebHelper.isAdmin();//判断登录账号有没有权限操作这个页面
        if (!IsPostBack)
        {
            // Item order matters: index 0 is a placeholder that the add handler rejects, and
            // indexes 1 and 2 are stored directly as the row's type.
            ddlIpProperty.Items.Clear();
            ddlIpProperty.Items.Add("选择属性");
            ddlIpProperty.Items.Add("允许访问");
            ddlIpProperty.Items.Add("免费观看");
            string sqlStr = "select * from ipArea";
            string strInfo = "";
            DataSet ds = new DataSet();
            ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
            // An empty table gives a single cell spanning six columns, matching the six cells
            // written for each row.
            if (ds.Tables[0].Rows.Count == 0)
            {
                strInfo += "<td colspan=\"6\">您暂时没有设置</td>";
            }
            else
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    strInfo += "<tr>";
                    strInfo += "<td>" + ds.Tables[0].Rows[i]["ipAreaID"].ToString() + "</td>";
                    strInfo += "<td>" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["beginIP"].ToString()) + "</td>";
                    strInfo += "<td>" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["endIP"].ToString()) + "</td>";
                    // Type values match the dropdown indexes: 1 is the allow entry, 2 the free
                    // entry, and any other value shows as an error.
                    if (ds.Tables[0].Rows[i]["type"].ToString() == "1")
                    {
                        strInfo += "<td>允许</td>";
                    }
                    else if (ds.Tables[0].Rows[i]["type"].ToString() == "2")
                    {
                        strInfo += "<td>免费</td>";
                    }
                    else
                    {
                        strInfo += "<td>出错</td>";
                    }
                    strInfo += "<td>" + HttpUtility.HtmlEncode(ds.Tables[0].Rows[i]["remarks"].ToString()) + "</td>";
                    // The delete link passes the row's ipAreaID to ipAreaEdit.aspx as delID.
                    strInfo += "<td><a href=\"ipAreaEdit.aspx?delID=" + ds.Tables[0].Rows[i]["ipAreaID"].ToString() + "\">删除</a></td>";
                    strInfo += "</tr>";
                }
            }
            // The HTML is built only on the first request and kept in ViewState, so it is not
            // rebuilt on postbacks.
            this.ViewState.Add("ipInfo", strInfo);
        }
    }


    protected void btnAddIpProperty_Click(object sender, EventArgs e)
    {
        try
        {
            if (ddlIpProperty.SelectedIndex > 0 && txtBeginIP.Text.Length < 16 && txtBeginIP.Text.Length>6 && txtEndIP.Text.Length<16 && txtEndIP.Text.Length >  6 && txtIPContent.Text.Length > 0 && txtBeginIP.Text.Contains(".") && txtEndIP.Text.Contains("."))
            {
                string[] beforeStr = txtBeginIP.Text.Split('.');
                if (beforeStr.Length == 4)
                {
                    string beforeResultStr = "";
                    // A part that is not numeric makes Convert.ToInt32 throw, and the catch below
                    // shows the generic input-error message.
                    int intIP1 = Convert.ToInt32(beforeStr[0].ToString());
                    int intIP2 = Convert.ToInt32(beforeStr[1].ToString());
                    int intIP3 = Convert.ToInt32(beforeStr[2].ToString());
                    int intIP4 = Convert.ToInt32(beforeStr[3].ToString());
                    beforeResultStr = WebHelper.returnBigIP(intIP1, intIP2, intIP3, intIP4);
                    // An empty string from returnBigIP is treated as an invalid begin IP.
                    if (beforeResultStr != "")
                    {
                        long returntBeforeLong = Convert.ToInt64(beforeResultStr);
                        string[] afterStr = txtEndIP.Text.Split('.');
                        if (afterStr.Length == 4)
                        {
                            intIP1 = Convert.ToInt32(afterStr[0].ToString());
                            intIP2 = Convert.ToInt32(afterStr[1].ToString());
                            intIP3 = Convert.ToInt32(afterStr[2].ToString());
                            intIP4 = Convert.ToInt32(afterStr[3].ToString());
                            string afterResultStr = WebHelper.returnBigIP(intIP1, intIP2, intIP3, intIP4);
                            if (afterResultStr != "")
                            {
                                long returntabfterLong = Convert.ToInt64(afterResultStr);
                                // The typed IP strings and their numeric forms are both stored.
                                // ddlIpProperty.SelectedIndex becomes the type, so choosing the
                                // second entry saves type 1.
                                string sqlInsertStr = string.Format("insert into ipArea(beginIP,endIP,beginIP2,endIP2,type,remarks) values('{0}','{1}','{2}','{3}',{4},'{5}')", escapeSqlStr(txtBeginIP.Text), escapeSqlStr(txtEndIP.Text), returntBeforeLong, returntabfterLong, ddlIpProperty.SelectedIndex, escapeSqlStr(txtIPContent.Text));
                                lanbedexConnMySqlDB.excuteSqlStr(sqlInsertStr);
                                // Passing the page's own URL reloads it, so Page_Load runs as a
                                // first request and lists the new row.
                                WebHelper.msgBox(this, "添加成功！", "ipAreasRun.aspx");
                            }
                            else
                            {
                                WebHelper.msgBox(this, "结束ip填写错误", "");
                            }
                        }
                    }
                    else
                    {
                        WebHelper.msgBox(this, "开始ip填写错误", "");
                    }
                }
                else
                {
                    WebHelper.msgBox(this, "开始ip填写错误", "");
                }
            }
            else
            {
                WebHelper.msgBox(this, "填写有误！请检查!", "");
            }
        }
        catch
        {
            // Any exception in parsing or inserting ends here with the same message as failed
            // validation.
            WebHelper.msgBox(this, "填写有误！请检查!", "");
        }
    }

    /// <summary>
    /// Null gives an empty string.
    /// </summary>
    private static string escapeSqlStr(string value)
    {
        if (value == null)
        {
            return "";
        }
        // Doubles backslashes and single quotes so the text fits inside a quoted literal, for
        // example O'Brien\ becomes O''Brien\\.
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
}
