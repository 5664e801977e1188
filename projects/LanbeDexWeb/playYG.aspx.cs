/*
 * Writes a whole HTML page by hand. The script checks for a client ActiveX player, offers an
 * installer if the check fails, and otherwise calls play(), whose body is generated from the
 * childMovie rows of one movie. Each row's SavePath becomes an http URL on the requested host; the
 * row that matches childMovieID is played and the others are queued. Hit counters change only when
 * rows exist, and any server-side exception redirects to Error.htm.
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
            // movieID is escaped for quoted SQL literals, while childMovieID is only compared with
            // each row's ChildMovieID in C#.
            string serverStrIn = Request.QueryString["movieID"].ToString().Replace("\\", "\\\\").Replace("'", "''");
            string childMID = Request.QueryString["childMovieID"].ToString();
            string referFOrCur = "";
            try
            {
                referFOrCur = Request.Url.ToString();
            }
            catch
            {
                referFOrCur = Request.Url.ToString();
            }
            ////改为本站站点，不然播放器不能播，站点和播放地址非同一个地址会有问题。
   
            string siteName = "";
            if (referFOrCur != null && referFOrCur != "" && referFOrCur.Contains("http://"))
            {
                siteName = referFOrCur.Substring(7);
                siteName = siteName.Remove(siteName.IndexOf("/"));
            }
            else
            {
                Response.Redirect("Error.htm");
            }        

            Response.Write("<html><body style=\"background-color:Black;width:0;height:0\" onLoad=\"javascript:CheckPlayer();\">\n" );
            Response.Write("<OBJECT id= \"VGPDemo\" classid=\"clsid:8F114728-7F1F-4EC7-97BD-8AB664F0F6B3\" width =\"0\" height =\"0\"></OBJECT>\n");
            Response.Write("<script>\n");
            Response.Write("function CheckPlayer()\n");
            Response.Write("{\n");
            Response.Write("try \n");
            // If creating VGPlayer.WebPlayer7p2p fails, the script alerts and opens the installer,
            // using the opener window when there is one, and returns before play() is called.
            Response.Write("{ \n var oTest = new ActiveXObject(\"VGPlayer.WebPlayer7p2p\");\n }\n");
            Response.Write("catch(e)\n");
            Response.Write("{\n");
            Response.Write("       if(window.opener == undefined)\n");
            Response.Write("{ \n window.alert(\"首次点播将安装播放器插件...\"); \n window.open(\"bfq/webPlayer.exe\"); \n }\n");
            Response.Write("        else{ window.opener.alert(\"首次点播将安装播放器插件...\");\n window.opener.open(\"bfq/WebPlayer.exe\"); \n self.close(); \n }\n");
            Response.Write(" return false;");
            Response.Write("}\n");
            Response.Write("delete oTest;\n");
            Response.Write("play(); \n");
            Response.Write(" return true; \n");
            Response.Write("}\n");
            Response.Write("function play(){\n");

            string clickCountStr = string.Format("update movie set HitCount=HitCount+1,MonthHit=MonthHit+1 where isdelete=0 and  MovieID='{0}'", serverStrIn);
            // Rows are ordered by PartNumber as the column stores it, without the GBK or numeric
            // ordering used in BLTLB.
            string serverStr = string.Format("select * from childMovie where movieID='{0}' order by PartNumber asc", serverStrIn);
            LanbeDexConnMySqlDB XJSql = new LanbeDexConnMySqlDB();
            DataSet ds = XJSql.getMySqlDataSet(serverStr);
            // With no rows, the play() body and the script block are closed at once, and the
            // counters stay unchanged.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                XJSql.clearMonthHit();
                XJSql.excuteSqlStr(clickCountStr);//播放前点击次数按一次点击处理

                Response.Write("resizeTo(0, 0);\n");
                // StartPlayer must return "0" before any URL is passed; any other result shows an
                // alert and leaves play() early.
                Response.Write("var vStart = VGPDemo.StartPlayer();\n");
                Response.Write(" if (vStart !=\"0\")\n {alert(\"运行播放器失败，请检查客户端！\");return;}\n");

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    string realLocalPath =ds.Tables[0].Rows[i]["SavePath"].ToString();
                    string urlTemp = "";
                    string partNumber = "";

                    if (realLocalPath != "")
                    {
                        string driveLetter = realLocalPath.Substring(0, 1); ;
                        string realLocalPath1 = realLocalPath.Substring(3);
                        realLocalPath1 = realLocalPath1.Replace("\\", "/"); ;
                        partNumber = realLocalPath1.Substring(realLocalPath1.LastIndexOf("/") + 1);
                        realLocalPath1 = realLocalPath1.Remove(realLocalPath1.LastIndexOf("/"));
                        realLocalPath1 = Server.UrlEncode(realLocalPath1);
                        urlTemp = "http://" + siteName + "/" + driveLetter + "/" + realLocalPath1 + "/" + partNumber;
                        // UrlEncode writes spaces as +, and this turns them back into spaces; a
                        // literal + in the path was already encoded as %2b.
                        urlTemp = urlTemp.Replace("+", " ");
                        // partNumber here holds the file name, which becomes the second argument
                        // of PlayURL or ADDURL.
                        if (childMID == ds.Tables[0].Rows[i]["ChildMovieID"].ToString())
                        {
                            Response.Write("VGPDemo.PlayURL(\"" + urlTemp + "\",\"" + partNumber + "\");\n");
                        }
                        else
                        {
                            Response.Write("VGPDemo.ADDURL(\"" + urlTemp + "\",\"" + partNumber + "\");\n");
                        }

                    }
                 }
                // Once all URLs have been handed to the player, the script clears opener and
                // reopens the top window as _self before calling close().
                Response.Write("window.top.opener=null;\n");
                Response.Write("window.top.open('','_self');\n");
                Response.Write("window.top.close();\n");
                Response.Write("}</script>\n");
            }
            else
            {
                Response.Write("}</script>运行出错!");
            }

            Response.Write("</body></html>");
        }
        catch
        {
            // Any exception, such as a missing movieID or childMovieID making ToString throw,
            // sends the client to Error.htm.
            Response.Redirect("Error.htm");
        }
    }
}
