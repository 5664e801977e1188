/*
 * Master page that runs on the first load of each page. It reads the information settings row and
 * stops the site by redirecting to Expired.aspx?qk=1 when the homepage flag is 1. Otherwise it
 * builds a footer string from a notice chosen by versionID, catalogue and download counts, the
 * online visitor count and hidden counter scripts. The footer goes into ViewState under ad and the
 * site name under name, and the name also becomes the page title. Postbacks skip the work and rely
 * on ViewState keeping both values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class qiyi : System.Web.UI.MasterPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LanbeDexConnMySqlDB mysqlDB = new LanbeDexConnMySqlDB();
            string sqlStrCount = "select * from information";
            int DateDay = 0;
            int onLineCount = 0;
           

            DataSet infoDS = mysqlDB.getMySqlDataSet(sqlStrCount);
            
       

            // 网站开关

            string homePage = infoDS.Tables[0].Rows[0]["homepage"].ToString();

            if (homePage == "1")
            {
                Response.Redirect("Expired.aspx?qk=1");
            }


            string strADInfo = infoDS.Tables[0].Rows[0]["AD"].ToString();
            string Name = infoDS.Tables[0].Rows[0]["Name"].ToString();
            string versionID = infoDS.Tables[0].Rows[0]["versionID"].ToString();
            string port = infoDS.Tables[0].Rows[0]["port"].ToString();
            string urlAdresss = Request.Url.ToString();
            int.TryParse(versionID, out DateDay);



            strADInfo = "";
            string strmiansheng1 = "本程序仅供技术爱好研究使用。由本程序造成的一切纠纷,直接或间接造成的损失，由使用者承担。从您使用本程序的一刻起，即视为您已经接受本声明！<br />";
            strmiansheng1 += "建议您购买正版电影使用，谢谢!";


            string strmiansheng2 = "本程序仅供技术爱好研究,免费使用。由本程序造成的一切纠纷,直接或间接造成的损失，由使用者承担。从您使用本程序的一刻起，即视为您已经接受本声明！<br />";
            strmiansheng2 += "建议您购买正版软件使用！购买地址：<a href=\"http://www.vendor.example\">http://www.vendor.example</a><br />";

            {
                string strmiansheng3 = "Copyright2013 示例信息科技有限公司 视听节目许可证号0000000 冀网文[2013]0000-000号 冀B2-00000000";

                if (DateDay == 6)
                {
                    strADInfo = strmiansheng3;
                }
                else if (DateDay == 1 || DateDay == 4)
                {
                    strADInfo = strmiansheng1;
                }
                else
                {
                    strADInfo = strmiansheng2;
                }
            }

            string sqlStr = "";
            // When isField reports QvodState for the download table, finished downloads also count
            // rows whose QvodState is 4; otherwise only State and XLState are checked. Today's
            // counts compare against today's date as text from ToShortDateString.
            if (mysqlDB.isField("QvodState", "download"))
             {
                 sqlStr = "SELECT Count(movieid) as allCount,(select count(movieid) from `netclientdb`.`movie` where movieJoinTime>'" + DateTime.Now.ToShortDateString() + "') as todayCount,(select count(ChildMovieID) from childmovie) as allChildCount,(select count(id) from download where FinishTime>'" + DateTime.Now.ToShortDateString() + "' and (State='4' or XLState=4 or QvodState=4)) as downCount" + " FROM `netclientdb`.`movie`";
             }
            else
             {
                 sqlStr = "SELECT Count(movieid) as allCount,(select count(movieid) from `netclientdb`.`movie` where movieJoinTime>'" + DateTime.Now.ToShortDateString() + "') as todayCount,(select count(ChildMovieID) from childmovie) as allChildCount,(select count(id) from download where FinishTime>'" + DateTime.Now.ToShortDateString() + "' and (State='4' or XLState=4)) as downCount" + " FROM `netclientdb`.`movie`";
             }
          
             
            // If the statistics query or its columns fail, the catch keeps the notice without the
            // counts.
            try
            {

                // 影片信息

                infoDS = mysqlDB.getMySqlDataSet(sqlStr);
                strADInfo = strADInfo
                    + "<br />本站总共有影视<font color='#ff671d'>" + infoDS.Tables[0].Rows[0]["allCount"].ToString()
                    + "</font>部，<font color='#ff671d'>"
                    + infoDS.Tables[0].Rows[0]["allChildCount"].ToString()
                    + "</font>集.今日更新<font color='#ff671d'>"
                    + infoDS.Tables[0].Rows[0]["todayCount"].ToString()
                    + "</font>部，<font color='#ff671d'>"
                    +infoDS.Tables[0].Rows[0]["downCount"].ToString()
                    + "</font>集";

            }
            catch
            {


            }

            Page.Title = Name;


            // 统计在线人数
            OnLine online = new OnLine();
            //获取访问者IP

            online.CheckOnline((Request.UserHostAddress), "游客", (Request.Url.ToString()), Request.UserHostAddress);

            //取回数据表，显示当前在线人数

            DataTable dt = (DataTable)HttpContext.Current.Application["DataTalbeOnline"];

            // The visitor count is the row count of the table kept in application state under
            // DataTalbeOnline, read after CheckOnline records this visitor by address. A missing
            // table would throw here.
            onLineCount = dt.Rows.Count;
  

            strADInfo = strADInfo + "<br />在线活动人数：" + onLineCount.ToString() + "人";


            // The counter scripts sit in a hidden span, so they load without showing anything in
            // the footer.
            strADInfo += "<span style=\"display:none;\">";
            strADInfo += "<script language=\"javascript\" src=\"http://count11.51yes.com/click.aspx?id=YOUR_51YES_ID&logo=1\" charset=\"gb2312\"></script>";
            strADInfo += "<script type=\"text/javascript\" src=\"http://js.tongji.linezing.com/YOUR_LINEZING_ID/tongji.js\"></script><noscript><a href=\"http://www.linezing.com\"><img src=\"http://img.tongji.linezing.com/YOUR_LINEZING_ID/tongji.gif\"/></a></noscript>";
            strADInfo += "</span>";
            // Values added to ViewState during load are saved with the page, which is why
            // postbacks can skip this block.
            ViewState.Add("ad", strADInfo);

            ViewState.Add("name", Name);


        }
    }
}
