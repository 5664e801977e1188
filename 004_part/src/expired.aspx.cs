/*
 * Writes one of two fixed messages chosen by the qk query value: exactly "1" gives the
 * platform-expired notice with a QQ contact link, and any other or missing value gives the
 * reminder to keep the detect service running.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Expired : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string qk = Request.QueryString["qk"] == null ? "0" : Request.QueryString["qk"];
        if (qk == "1")
        {
            Response.Write("您所用平台已经到期，续费请联系QQ：<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&uin=12345678&site=qq&menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:12345678:41\" alt=\"点击这里给我发消息\" title=\"点击这里给我发消息\"></a>");
        }
        else
        {
            Response.Write("请确认“detect service”服务是开启状态，如果没有开启，请通知管理员开启服务，以免影响观看。");
        }
    }
}
