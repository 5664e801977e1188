/*
 * Writes a plain-text notice chosen by the qk query value: "1" gives the renewal message, and any
 * other value, including a missing one, gives the service-check message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// Expired.aspx 的摘要说明
/// </summary>
public partial class Expired : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string alarmNumber = Request.QueryString["qk"] ?? "0";
        if (alarmNumber == "1")
        {
            Response.Write("您所用平台已经到期，请先续费！");
            return;
        }

        Response.Write("请确认“detect service”服务是开启状态，如果没有开启，请通知管理员开启服务，以免影响观看。");
    }

}
