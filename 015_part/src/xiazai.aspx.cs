/*
 * Serves a stored movie file as a download on the page's first request. A positive numeric childID
 * from the query string is required, and the versionID in the first information row must be "1".
 * The SavePath of the matching childmovie row is then read; a path without a colon is first passed
 * through jiajiemi.Decrypt, and an existing file is streamed as an attachment. When a check fails,
 * the page writes an HTML message with a link to default.aspx instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Text;


public partial class xiazai : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
     
        if (!IsPostBack)
        {
            string childID = Request.QueryString["childID"] ?? "";
            if (childID != "")
            {
                int childid = 0;
                // TryParse leaves childid at 0 for input such as "abc", so the check below rejects
                // it along with zero and negatives.
                int.TryParse(childID, out childid);
                if (childid > 0)
                {
                    LanbeDexConnMySqlDB mysqlDB = new LanbeDexConnMySqlDB();
                    DataSet infoDS1 = mysqlDB.getMySqlDataSet("select versionID,PlayType from information");
                    // Only the first row of information decides whether downloads are offered.
                    string versionID = infoDS1.Tables[0].Rows[0]["versionID"].ToString();

                    if (versionID == "1")
                    {

                        DataSet movieChildDS = mysqlDB.getMySqlDataSet("select SavePath from childmovie where ChildMovieID=" + childid.ToString());
                        if (movieChildDS.Tables[0].Rows.Count > 0)
                        {
                            string SavePath = movieChildDS.Tables[0].Rows[0]["SavePath"].ToString();
                            // A colon marks a plain drive path such as "D:\movies\a.mp4"; any
                            // other value is treated as encrypted text.
                            if (!SavePath.Contains(":"))
                            {
                                SavePath = jiajiemi.Decrypt(SavePath, jiajiemi.sKey2, jiajiemi.sLV2);
                            }
                            if (System.IO.File.Exists(SavePath))

                            {
                                // Keeps the text after the last backslash, so "D:\movies\a.mp4"
                                // gives "a.mp4"; with no backslash, LastIndexOf returns -1 and the
                                // whole path is kept.
                                string filename = SavePath.Substring(SavePath.LastIndexOf("\\") + 1);
                                Response.ContentType = "application/octet-stream";
                                Response.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlEncode(filename, System.Text.Encoding.UTF8));
                                // TransmitFile writes the file straight to the response without
                                // loading it into memory.
                                Response.TransmitFile(SavePath);
                            }
                            else
                            {
                                Response.Write("<h2>服务器已没有此电影的下载链接！赶快通知网管！</h2><br><a href='default.aspx'>点我到电影首页</a>");
                            }
                        }
                        else
                        {
                            Response.Write("<h2>服务器已没有此电影的下载链接！</h2><br><a href='default.aspx'>点我到电影首页</a>");
                        }
                    }
                    else
                    {
                        Response.Write("<h2>VIP版才有下载电影功能！</h2><br><a href='default.aspx'>点我到电影首页</a>");
                    }

                }
                else
                {
                    Response.Write("<h2>您是不是访问错了！</h2><br><a href='default.aspx'>点我到电影首页</a>");
                }

            }
            else
            {
                Response.Write("<h2>您是不是访问错了！</h2><br><a href='default.aspx'>点我到电影首页</a>");
            }
        }

    }
}
