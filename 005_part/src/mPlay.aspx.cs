/*
 * Builds a streaming address for one movie part. It takes the host from the request URL, the port
 * from the streaming server config and the path from the decrypted pu parameter. It adds one to
 * the movie's total and monthly hit counts, then redirects iPhones to the stream and gives other
 * clients an HTML5 video tag through ViewState.
 */
using System;



public partial class m_mPlay : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string pu = Request.QueryString["pu"] ?? "";
        string movieID = Request.QueryString["movieID"] ?? "";

        

        string ip = "";
        string newPu = "";

        string playUrl = "";
        string playStr = "";

        LanbeDexConnMySqlDB myConn = new LanbeDexConnMySqlDB();

        string ngInfo = myConn.getNgInfo();
        // An empty config writes a setup message and ends the request before any other step runs.
        if (ngInfo == "")
        {
            Response.Write("服务器配置有问题，请正确配置流媒体服务器！");
            Response.End();
        }

        int port = 0;
        // A listen value that cannot be parsed leaves port at 0.
        int.TryParse(myConn.getKeyValue(ngInfo, "listen"), out port);



        string tempUrl = Request.Url.ToString();
        if (tempUrl != null || tempUrl != "" && tempUrl.Contains("http://"))
        {
            ip = tempUrl.Substring(7);
            ip = ip.Remove(ip.IndexOf("/"));
            if (ip.Contains(":"))
            {
                ip = ip.Remove(ip.IndexOf(":"));
            }
        }
        else { ip = ""; }

        // A pu value containing ":" is refused with a message, and playStr stays empty.
        if (pu.Contains(":"))
        {
            Response.Write("不支持此电影格式的播放!");
        }
        else if (ip.Length > 6 && pu.Length > 10)
        {
            try
            {
                // After decryption, the first two characters are dropped and backslashes become
                // "/" so the remainder can be appended to the URL as a path.
                newPu = jiajiemi.Decrypt(pu, jiajiemi.sKey2, jiajiemi.sLV2);
                newPu = newPu.Substring(2);
                newPu = newPu.Replace("\\", "/");

                playUrl ="http://" + ip + ":" + port + newPu;
                // Both counters are incremented before the branch, so iPhone redirects and video
                // tags count the same way.
                string updateStr = string.Format("update movie set HitCount=HitCount+1,MonthHit=MonthHit+1 where movieid='{0}'", movieID.Replace("\\", "\\\\").Replace("'", "''"));
                myConn.excuteSqlStr(updateStr);

                checkMobile checkMo = new checkMobile();
                if (checkMo.isIphone() == true)
                {
                    Response.Redirect(playUrl);
                }
                else
                {
                    playStr = string.Format("<video id=\"video\" width=\"100%\" height=\"100%\" preload=\"none\" controls=\"controls\" autoplay=\"autoplay\" type=\"video/mp4\" src=\"{0}\" tabindex=\"0\"></video>", playUrl);
                }

            }

            catch { Response.Write("出错了！"); }

        }
        else { Response.Write("ip错误！"); }

        ViewState.Add("playStr", playStr);

    }
}
