/*
 * Writes a bare HTML page whose script loads a client-side player plugin and hands it the stored
 * parts of a movie. The host is taken from the request URL, and the movie's childMovie rows are
 * read in PartNumber order. Each SavePath becomes an HTTP URL on that host: the part matching
 * childMovieID is played and the rest are queued. The generated CheckPlayer function runs on body
 * load and asks for installation when the plugin cannot be created. Otherwise it calls play().
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class playYG : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            string movieID = Request.QueryString["movieID"].ToString();//当前播放影片ID
            string childMovieID = Request.QueryString["childMovieID"].ToString();
            string url = "";
            try
            {
                url = Request.Url.ToString();
            }
            catch
            {
                url = Request.Url.ToString();
            }
            string domainName = "";
            if (url != null && url != "" && url.Contains("http://"))
            {
                domainName = url.Substring(7);
                domainName = domainName.Remove(domainName.IndexOf("/"));
            }

            else
            {
                Response.Redirect("Error.htm");
            }
            Response.Write("<html><body style=\"background-color:Black;width:0;height:0\" onLoad=\"javascript:CheckPlayer();\">\n");
            Response.Write("<OBJECT id= \"VGPDemo\" classid=\"clsid:8F114728-7F1F-4EC7-97BD-8AB664F0F6B3\" width =\"0\" height =\"0\"></OBJECT>\n");
            Response.Write("<script>\n");

            Response.Write("function CheckPlayer()\n");
            Response.Write("{\n");

            // The emitted script probes for the plugin by creating it. On failure it asks to
            // install, opening the installer from the opener window when there is one and then
            // closing this window.
            Response.Write("try \n { \n var oTest = new ActiveXObject(\"VGPlayer.WebPlayer7p2p\");\n }\n");
            Response.Write("catch(e)\n");
            Response.Write("{\n");
            Response.Write("       if(window.opener == undefined)\n");
            Response.Write("{ \n window.alert(\"首次点播将安装播放器插件...\"); \n window.open(\"bfq/webPlayer.exe\"); \n }\n");
            Response.Write("        else{ window.opener.alert(\"首次点播将安装播放器插件...\");\n window.opener.open(\"bfq/WebPlayer.exe\"); \n self.close(); \n }\n");
            Response.Write(" return false;}\n");

            Response.Write("delete oTest;\n");
            Response.Write("play(); \n");
            Response.Write(" return true; \n");
            Response.Write("}\n");
            Response.Write("function play(){\n");
            // Doubling backslashes and quotes keeps movieID inside the MySQL string literal.
            // Ascending PartNumber sets the order in which parts reach the player.
            string strSql3 = string.Format(@"select * from childMovie where movieID='{0}' order by PartNumber asc", movieID.Replace("\\", "\\\\").Replace("'", "''"));
            LanbeDexConnMySqlDB Jmd = new LanbeDexConnMySqlDB();
            DataSet Sds = Jmd.getMySqlDataSet(strSql3);
            if (Sds != null && Sds.Tables[0].Rows.Count > 0)
            {
                Response.Write("resizeTo(0, 0);\n");
                Response.Write("var vStart = VGPDemo.StartPlayer();\n");
                // Any StartPlayer result other than "0" ends play() before any URL is added.
                Response.Write(" if (vStart !=\"0\")\n {alert(\"运行播放器失败，请检查客户端！\");return;}\n");

                for (int i = 0; i < Sds.Tables[0].Rows.Count; i++)
                {
                    string sUrl = Sds.Tables[0].Rows[i]["SavePath"].ToString();
                    string sAddUrl = "";
                    string sName = "";
                    if (sUrl != "")
                    {
                        string sPartition = sUrl.Substring(0, 1);
                        string mid = sUrl.Substring(3);

                        mid = mid.Replace("\\", "/");
                        sName = mid.Substring(mid.LastIndexOf("/") + 1);
                        mid = mid.Remove(mid.LastIndexOf("/"));
                        mid = Server.UrlEncode(mid);
                        sAddUrl = "http://" + domainName + "/" + sPartition + "/" + mid + "/" + sName;
                        // Server.UrlEncode turns spaces into "+", and this line turns them back
                        // into literal spaces.
                        sAddUrl = sAddUrl.Replace("+", " ");

                        //取出点击播放的那部分
                        if (childMovieID == Sds.Tables[0].Rows[i]["ChildMovieID"].ToString())
                        {
                            Response.Write("VGPDemo.PlayURL(\"" + sAddUrl + "\",\"" + sName + "\");\n");
                        }
                        else
                        {
                            Response.Write("VGPDemo.ADDURL(\"" + sAddUrl + "\",\"" + sName + "\");\n");
                        }
                    }
                }
                // Once the playlist has been handed to the plugin, the script closes the top-level
                // window.
                Response.Write("window.top.opener=null;\n");
                Response.Write("window.top.open('','_self');\n");
                Response.Write("window.top.close();\n");
                Response.Write("}</script>\n");
            }
            else
            {
                // With no rows, play() stays empty and only an error text follows the script.
                Response.Write("}</script>运行出错!");
            }
            Response.Write("</body></html>");
        }
        catch
        {
            Response.Redirect("Error.htm");
        }
    }
}
