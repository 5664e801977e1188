/*
 * Builds a playback URL for one cached movie and stores it in ViewState under "url". The port
 * comes from the "listen" value of the configuration named by getNgInfo, and the host from the
 * request URL. The path comes from the savepath of the cachechildmovie row matching cachefileID.
 * On each failure the code writes a message and calls Response.End, which stops the page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class lanbedexCache_ckplay : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LanbeDexConnMySqlDB xjMySqlDB = new LanbeDexConnMySqlDB();
        string configfullName = xjMySqlDB.getNgInfo();

        if (configfullName == "")
        {
            Response.Write("服务器配置有问题，请正确配置流媒体服务器！");
            Response.End();
        }

        string serverIp = "";
        int serverPort = 0;

        // TryParse leaves serverPort at 0 on failure, and the check below rejects that.
        int.TryParse(xjMySqlDB.getKeyValue(configfullName,"listen"),out serverPort);

        string theurl = Request.Url.ToString();

        if (theurl != null || theurl != "" && theurl.Contains("http://"))
        {
            serverIp = theurl.Substring(7);
            serverIp = serverIp.Remove(serverIp.IndexOf("/"));
            if(serverIp.Contains(":"))
            {
                serverIp = serverIp.Remove(serverIp.IndexOf(":"));
            }
        }
        else
        {
            serverIp = "";
        }

        if(serverIp.Length < 1 || serverPort < 1)
        {
            Response.Write("获取服务器ip或者端口失败!");
            Response.End();
        }

        serverIp += ":" + serverPort;

        string cachefileID = Request.QueryString["cachefileID"] ?? "";
        long cachefileNum;

        if (cachefileID.Length > 0 && long.TryParse(cachefileID, out cachefileNum))
        {
            DataSet ds = null;
            
            string sqlstr = string.Format("select savepath from cachechildmovie where cachefileID={0}", cachefileNum);

            ds = xjMySqlDB.getMySqlDataSet(sqlstr);

            string saveUrl = "";

            string theUrl = "";

            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                saveUrl = ds.Tables[0].Rows[0]["SavePath"].ToString();

                if (saveUrl.Length > 2)
                {
                    saveUrl = saveUrl.Substring(2);
                    saveUrl = saveUrl.Replace("\\", "/");
                    theUrl = "http://" + serverIp + saveUrl;
                    theUrl += "?start=0";
                }
            }

            ViewState.Add("url", theUrl);
        }
        else
        {
            Response.Write("操作错误！");
            Response.End();
        }
    }
}
