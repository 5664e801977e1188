using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

public class lanbedexAdmin_usersOnLine : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            WebHelper.isAdmin();
            // The table is not built on this page. If it is null or has no rows, a single "no
            // users" row is shown instead.
            DataTable dt = (DataTable)HttpContext.Current.Application["DataTalbeOnline"];
            StringBuilder sb = new StringBuilder();
            sb.Append("<table cellpadding=\"5px\" border=\"1px\" cellspacing=\"0\" bordercolor=\"#BED1E5\">");
            sb.Append("<thead><tr class=\"tablibg\">");
            sb.Append("<td>用户</td><td>用户地址</td><td>开始时间</td><td>最后活动时间</td><td>最后停留的网页地址</td>");
            sb.Append("</tr></thead><tbody>");
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sb.Append("<tr>");
                    // Each field is HTML-encoded before insertion. The last-visited URL is used
                    // both as the link target and as the link text.
                    sb.AppendFormat("<td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td><a href=\"{4}\" target='_blank'>{4}</a></td>", HttpUtility.HtmlEncode(dt.Rows[i]["UserName"].ToString()), HttpUtility.HtmlEncode(dt.Rows[i]["UserAddress"].ToString()), HttpUtility.HtmlEncode(dt.Rows[i]["LoginTime"].ToString()), HttpUtility.HtmlEncode(dt.Rows[i]["LastActiveTime"].ToString()), HttpUtility.HtmlEncode(dt.Rows[i]["LastActiveURL"].ToString()));
                    sb.Append("</tr>");
                }
                // The total is the row count, so it counts entries in the table rather than
                // distinct user names.
                sb.AppendFormat("<tr><td colspan=\"5\">总共在线人数：{0}</td></tr>", dt.Rows.Count.ToString());
            }
            else
            {
                sb.Append("<tr><td colspan=\"5\">没有在线用户!</td></tr>");
            }
            sb.Append("</tbody></table>");
            this.ViewState.Add("sb", sb);
        }
    }
}
