/*
 * Writes a plain notice chosen by the qk query value. A value of 1 gives the platform-expired
 * message with a contact link, and 2 asks the administrator to set up the site. Anything else,
 * including a missing value, asks that a required service be running.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Expired : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string qk = Request.QueryString["qk"] ?? "0";

        if (qk == "1")
        {
            Response.Write("您所用平台已经到期，续费请联系QQ：<a target=\"_blank\" href=\"http://wpa.qq.com/msgrd?v=3&uin=10000&site=qq&menu=yes\"><img border=\"0\" src=\"http://wpa.qq.com/pa?p=2:10000:41\" alt=\"点击这里给我发消息\" title=\"点击这里给我发消息\"></a>");
        }
        else if (qk == "2")
        {
            Response.Write("请联系管理员设置FastMovieWebSite2站点作为网站！");
        }
        else
        {
            Response.Write("请确认“detect service”服务是开启状态，如果没有开启，请通知管理员开启服务，以免影响观看。");
          
        }


    }
}
