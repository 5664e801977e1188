/*
 * Turns an encrypted file reference into a streaming URL on the same host and plays it. Page_Load
 * reads the listen port from getNgInfo's text through getKeyValue and takes the host name from the
 * request URL. It then decrypts pu into a path and counts a play for movieID. Finally it either
 * redirects to the URL or stores a video tag in ViewState as playStr. When a check fails, a short
 * message is written and playStr stays empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class m_mPlay : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string pu = Request.QueryString["pu"] ?? "";
        string movieID = Request.QueryString["movieID"] ?? "";

        string pathVideoFormat = Request.QueryString["rn"] ?? "12";
        string mid = Request.QueryString["mid"] ?? ""; //影片单集ID
        string pn = Request.QueryString["pn"] ?? "";
        string server_name = "";
        string fileName = "";
        string pageStr = "";
        string movieURL = "";

        LanbeDexConnMySqlDB LanbeDexConnDBMySql = new LanbeDexConnMySqlDB();

        string ngContent = LanbeDexConnDBMySql.getNgInfo();
        if (ngContent == "")
        {
            Response.Write("服务器配置有问题，请正确配置流媒体服务器！");
            // Response.End stops the request here, so no URL is built without the configuration.
            Response.End();
        }
        int listenPort = 0;

        int.TryParse(LanbeDexConnDBMySql.getKeyValue(ngContent, "listen"), out listenPort);

        string urlStr = Request.Url.ToString();
        if (urlStr != null || urlStr != "" && urlStr.Contains("http://"))
        {
            server_name = urlStr.Substring(7);
            server_name = server_name.Remove(server_name.IndexOf("/"));
            if (server_name.Contains(":"))
            {
                server_name = server_name.Remove(server_name.IndexOf(":"));
            }
        }
        else
        {
            server_name = "";
        }

        if (pu.Contains(":"))
        {
            Response.Write("不支持此电影格式的播放!");
        }
        else if (server_name.Length > 6 && pu.Length > 10)
        {
            try
            {
                fileName = jiajiemi.Decrypt(pu, jiajiemi.sKey2, jiajiemi.sLV2);
                // The first two characters of the decrypted path are dropped and backslashes
                // become slashes, so a decrypted value D:\v\a.mp4 yields /v/a.mp4.
                fileName = fileName.Substring(2);
                fileName = fileName.Replace(@"\", "/");
                movieURL = "http://" + server_name + ":" + listenPort + fileName;
                movieURL += "?lanbedex=" + LanbeDexConnDBMySql.getRadomNumber();
                movieURL += string.Format("&mid={0}&pn={1}&rn={2}", mid, pn, pathVideoFormat);

                //插入播放统计
                string sqlUpdateClicked = string.Format("update movie_m set HitCount=HitCount+1,MonthHit=MonthHit+1 where movieid='{0}'", movieID.Replace("\\", "\\\\").Replace("'", "''"));
                // The counter update runs before the play choice, so both the redirect and the
                // video tag add one play to HitCount and MonthHit.
                LanbeDexConnDBMySql.excuteSqlStr(sqlUpdateClicked);
                //判断是否是苹果手机

                checkMobile ck = new checkMobile();

                if (ck.isIphone())
                {
                    Response.Redirect(movieURL);
                }
                else
                {

                    pageStr = string.Format("<video id=\"video\" width=\"100%\" height=\"100%\" preload=\"none\" controls=\"controls\" autoplay=\"autoplay\" type=\"video/mp4\" src=\"{0}\" tabindex=\"0\"></video>", HttpUtility.HtmlAttributeEncode(movieURL));
                }
            }
            catch
            {
                Response.Write("出错了！");
            }

        }
        else
        {
            Response.Write("ip错误！");
        }

        this.ViewState.Add("playStr", pageStr);
    }
}
