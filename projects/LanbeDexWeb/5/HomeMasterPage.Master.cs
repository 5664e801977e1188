/*
 * On the first, non-postback load, this master page records the current URL in session, checks
 * returning visitors' cookie login, and registers the visitor in the online tracking. It then
 * reads the site settings row and redirects to an expiry page when the homepage flag is "1".
 * Otherwise it builds one HTML banner string from login links, a notice chosen by version, movie
 * and download counts, the online count and hidden tracking scripts. The banner and the site name
 * are stored in ViewState under "ad" and "name".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
public partial class HomeMasterPage : System.Web.UI.MasterPage
{
    protected void Page_Load(object sender, EventArgs e)
    {

        // Postbacks skip all of this; the banner and name stay available through ViewState.
        if (!IsPostBack)
        {
            LanbeDexConnMySqlDB pbcon = new LanbeDexConnMySqlDB();
            // This is overwritten on each first load, so the session holds the URL of the most
            // recently opened page that uses this master.
            Session["loginUrl"] = Request.Url.ToString();
            #region 在线
            OnLine onLine = new OnLine();
            // The cookie is checked only when the session has no userLogin and the cookie has
            // subkeys; a failed check removes the cookie's userID from the online list and alerts
            // the user, sending them to the login page.
            if (Session["userLogin"] == null && Request.Cookies["lanbedexUser"] != null && Request.Cookies["lanbedexUser"].HasKeys)
            {
                if (!users.isUserWithCookie(Request.Cookies["lanbedexUser"].Values["userName"].ToString(), Request.Cookies["lanbedexUser"].Values["userPwd"].ToString()))
                {
                    onLine.delUserOnLine(Request.Cookies["lanbedexUser"].Values["userID"].ToString());
                    AlertBox.msgBox(this.Page, "自动登录失败！", "../login.aspx");
                }


            }
            // Signed-in users are tracked by userID and name; guests use their IP address as the
            // id, with the guest label as the name.
            if (Session["userID"] != null && Session["userName"].ToString() != null)
            {
                onLine.CheckOnline(Session["userID"].ToString(), Session["userName"].ToString(), Request.Url.ToString(), Request.UserHostAddress);
            }
            else
            {
                onLine.CheckOnline(Request.UserHostAddress, "游客", Request.Url.ToString(), Request.UserHostAddress);
            }
            #endregion
            string strSql = "select * from information";
            int i_versionID = 0;
            int i_er = 0;
            DataSet dserInfo = new DataSet();
            dserInfo = pbcon.getMySqlDataSet(strSql);
            // Only the first row of the settings table is read; Response.Redirect ends the
            // response, so nothing after it runs for that request.
            string homepage = dserInfo.Tables[0].Rows[0]["homepage"].ToString();
            if (homepage == "1")
            {
                Response.Redirect("Expired.aspx?qk=1");
            }

            string str_AD = dserInfo.Tables[0].Rows[0]["AD"].ToString();
            string str_Name = dserInfo.Tables[0].Rows[0]["Name"].ToString();
            string str_versionID = dserInfo.Tables[0].Rows[0]["versionID"].ToString();
            string port = dserInfo.Tables[0].Rows[0]["port"].ToString();
            bool isMemberFunction = Convert.ToBoolean(dserInfo.Tables[0].Rows[0]["MemberFunction"]);
            string url = Request.Url.ToString();


            // A non-numeric versionID leaves i_versionID at 0, which falls through to the v10
            // notice.
            int.TryParse(str_versionID, out i_versionID);
            string userLogin = "";
            // With member functions off, userLogin stays empty and the banner begins with a bare
            // line break.
            if (isMemberFunction)
            {
                if (Session["userLogin"] == null)
                {
                    userLogin += "请先&nbsp;&nbsp;<a href='../login.aspx'>登录</a>";
                }
                else
                {
                    userLogin += "登录成功！<a href='#' onclick=\"window.open ('../userInfo.aspx','newwindow','top=150,left=200,width=460,height=215,toolbar=no,menubar=no,scrollbars=no,resizable=yes,location=no,status=no')\">查看个人信息</a>";
                    userLogin += "&nbsp;&nbsp;<a href='../login.aspx'>注销登录</a>";
                }
            }
            // The AD column is replaced by a version-based notice: 6 gives v0, 1 or 4 gives v20,
            // and any other value, for example 3, gives v10.
            str_AD = "";
            string v20 = "本程序仅供技术爱好研究使用。由本程序造成的一切纠纷,直接或间接造成的损失，由使用者承担。从您使用本程序的一刻起，即视为您已经接受本声明！<br />";
            v20 += "建议您购买正版电影使用，谢谢!";
            string v10 = "本程序仅供技术爱好研究,免费使用。由本程序造成的一切纠纷,直接或间接造成的损失，由使用者承担。从您使用本程序的一刻起，即视为您已经接受本声明！<br />";
            v10 += "建议您购买正版软件使用！购买地址：<a href=\"http://www.software-vendor.example\">http://www.software-vendor.example</a><br />";
            string v0 = "Copyright2013 示例信息科技有限公司 视听节目许可证号0310548 冀网文[2013]0052-001号 冀B2-20090398";
            if (i_versionID == 6)
            {
                str_AD = v0;
            }
            else if (i_versionID == 1 || i_versionID == 4)
            {
                str_AD = v20;
            }
            else { str_AD = v10; }

            str_AD = userLogin + "<br />" + str_AD;
            // "Today" is compared as text against DateTime.Now.ToShortDateString(), so the result
            // depends on the server's date format; downloads count only when State is '4'.
            strSql = "SELECT Count(movieid) as allCount,(select count(movieid) from `netclientdb`.`movie` where movieJoinTime>'" + DateTime.Now.ToShortDateString() + "') as todayCount,(select count(ChildMovieID) from childmovie) as allChildCount,(select count(id) from downloadNew where FinishTime>'" + DateTime.Now.ToShortDateString() + "' and State='4') as downCount FROM `netclientdb`.`movie`";
            // If this query throws, the statistics line is left out and the rest of the banner is
            // still built.
            try
            {
                dserInfo = pbcon.getMySqlDataSet(strSql);
                str_AD += "<br />本站总共有影视<font color='#ff671d'>" + dserInfo.Tables[0].Rows[0]["allCount"].ToString() + "</font>部，<font color='#ff671d'>" + dserInfo.Tables[0].Rows[0]["allChildCount"].ToString() + "</font>集.今日更新<font color='#ff671d'>" + dserInfo.Tables[0].Rows[0]["todayCount"].ToString() + "</font>部，<font color='#ff671d'>"
                + dserInfo.Tables[0].Rows[0]["downCount"].ToString() + "</font>集";
            }
            catch { }

            this.Page.Title = str_Name;
            OnLine onlines = new OnLine();
            DataTable dt;
            // The online count is the row count of a DataTable shared application-wide under
            // "DataTalbeOnline".
            dt = (DataTable)System.Web.HttpContext.Current.Application["DataTalbeOnline"];
            i_er = dt.Rows.Count;
            str_AD += "<br />在线活动人数：" + i_er.ToString() + "人";
            // The hidden span keeps the visible output of the tracking scripts off the page while
            // the scripts still load.
            str_AD += "<span style=\"display:none;\">";
            str_AD += "<script language=\"javascript\" src=\"http://count11.51yes.com/click.aspx?id=YOUR_51YES_SITE_ID&logo=1\" charset=\"gb2312\"></script>";
            str_AD += "<script type=\"text/javascript\" src=\"http://js.tongji.linezing.com/YOUR_LINEZING_SITE_ID/tongji.js\"></script><noscript><a href=\"http://www.linezing.com\"><img src=\"http://img.tongji.linezing.com/YOUR_LINEZING_SITE_ID/tongji.gif\"/></a></noscript>";
            str_AD += "</span>";
            ViewState.Add("ad", str_AD);
            ViewState.Add("name", str_Name);


        }

    }


}
