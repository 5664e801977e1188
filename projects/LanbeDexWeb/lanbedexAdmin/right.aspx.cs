/*
 * Builds the admin home panel from three sources: last-login details from the session, three
 * site-wide switches read from the information table, and a short table of users currently online.
 * On the first load it refreshes the online list through OnLine.checkOnLineInDB, then reads the
 * DataTable held in Application state. The login text and the table HTML are stored in ViewState.
 * Each checkbox handler writes its checkbox's new state back to the matching information column.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class lanbedexAdmin_right : System.Web.UI.Page
{
    /// <summary>
    /// One connection wrapper per page instance, shared by the load and all three checkbox
    /// handlers.
    /// </summary>
    LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
    protected void Page_Load(object sender, EventArgs e)
    {
        WebHelper.isAdmin();
        if (!IsPostBack)
        {
            // Expects adminEndTime, adminEndIP and adminLoginCount in the session; if an entry is
            // missing, ToString throws.
            string adminInfo = "您上次登录时间是："
                + Session["adminEndTime"].ToString()
                + " 登录ip是：" + Session["adminEndIP"].ToString()
                + " 总共登陆了 " + Session["adminLoginCount"].ToString() + " 次";
            this.ViewState.Add("adminInfo", adminInfo);
            // Only the first information row is read, while the checkbox updates below have no
            // WHERE clause and so set the same flag on every row.
            string selInfomationSql = "select MemberFunction,limitIP,isUp from information limit 1";
            DataSet ds = lanbedexConnMySqlDB.getMySqlDataSet(selInfomationSql);
            bool memberFunction = Convert.ToBoolean(ds.Tables[0].Rows[0]["MemberFunction"]);
            bool limitIP = Convert.ToBoolean(ds.Tables[0].Rows[0]["limitIP"]);
            bool isUp = Convert.ToBoolean(ds.Tables[0].Rows[0]["isUp"]);
            // Each checkbox mirrors its flag.
            if (memberFunction)
            {
                this.chkUser.Checked = true;
            }
            else
            {
                this.chkUser.Checked = false;
            }
            if (limitIP)
            {
                chkIP.Checked = true;
            }
            else
            {
                chkIP.Checked = false;
            }
            if (isUp)
            {
                chkUp.Checked = true;
            }
            else
            {
                this.chkUp.Checked = false;
            }
            OnLine myOnLine = new OnLine();
            // Called before Application["DataTalbeOnline"] is read; that entry is cast to
            // DataTable and may be null, which the check below handles.
            myOnLine.checkOnLineInDB();
            //获取在线用户
            DataTable dt = (DataTable)System.Web.HttpContext.Current.Application["DataTalbeOnline"];
            //生成一个页面HTML
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("<table cellpadding=\"5px\" border=\"1px\" cellspacing=\"0\" bordercolor=\"#BED1E5\">");
            sb.Append("<thead><tr class=\"tablibg\">");
            sb.Append("<td>用户</td><td>用户地址</td><td>开始时间</td><td>最后活动时间</td><td>最后停留的网页地址</td>");
            sb.Append("</tr></thead><tbody>");
            if (dt != null&&dt.Rows.Count>0)
            {
                // Shows at most five users: with 3 online, i becomes 3; with 12 online, it stays 5
                // and the footer still reports 12.
                int i = 5;
                if (i>dt.Rows.Count)
                {
                    i = dt.Rows.Count;
                }
                for (int j = 0; j < i; j++)
                {
                    sb.Append("<tr>");
                    // Every cell value is HTML-encoded, including the URL that is used as both
                    // link target and link text.
                    sb.AppendFormat("<td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td><a href='{4}' target='_blank'>{4}</a></td>",
                        HttpUtility.HtmlEncode(dt.Rows[j]["UserName"].ToString()), HttpUtility.HtmlEncode(dt.Rows[j]["UserAddress"].ToString()), HttpUtility.HtmlEncode(dt.Rows[j]["LoginTime"].ToString()),
                        HttpUtility.HtmlEncode(dt.Rows[j]["LastActiveTime"].ToString()), HttpUtility.HtmlEncode(dt.Rows[j]["LastActiveURL"].ToString()));
                    sb.Append("</tr>");
                }
                sb.AppendFormat("<tr><td colspan=\"5\">总共在线人数：{0}&nbsp;&nbsp;&nbsp;&nbsp;<a href='usersOnLine.aspx'>查看更多</a></td></tr>", dt.Rows.Count.ToString());
            }
            else
            {
                sb.Append("<tr><td colspan=\"5\">没有在线用户!</td></tr>");
            }
            sb.Append("</tbody></table>");
            // The StringBuilder object itself is stored in ViewState, not its string.
            this.ViewState.Add("sb", sb);
        }
    }
    protected void chkUser_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            // The bool's string form True or False is appended as the SQL value.
            string updateStr = "update information set MemberFunction = " + chkUser.Checked;
            lanbedexConnMySqlDB.excuteSqlStr(updateStr);
            WebHelper.msgBox(this, "修改成功！", "");
        }
        catch
        {
            WebHelper.msgBox(this, "修改失败！", "");
        }
    }
    protected void chkIP_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            // Same pattern as chkUser_CheckedChanged, writing the LimitIP column.
            string updateStr = "update information set LimitIP = " + chkIP.Checked;
            lanbedexConnMySqlDB.excuteSqlStr(updateStr);
            WebHelper.msgBox(this, "修改成功！", "");
        }
        catch
        {
            WebHelper.msgBox(this, "修改失败！", "");
        }
    }
    protected void chkUp_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            // Same pattern again, writing the isUp column.
            string updateStr = "update information set isUp = " + chkUp.Checked;
            lanbedexConnMySqlDB.excuteSqlStr(updateStr);
            WebHelper.msgBox(this, "修改成功！", "");
        }
        catch
        {
            WebHelper.msgBox(this, "修改失败！", "");
        }
    }
}
