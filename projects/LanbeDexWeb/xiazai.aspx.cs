/*
 * Serves a stored movie file as a download when the page is first requested with a positive
 * integer childID in the query string. It reads versionID from the first row of the information
 * table, and only when that value is "1" or "4" does it look up SavePath for the given
 * ChildMovieID. A path without a colon is decrypted first, then the file is streamed from disk if
 * it exists. Every other case writes a short HTML message linking back to default.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class xiazai : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // A missing childID becomes empty, so absent and blank values take the same error
            // branch.
            string childMovieId = Request.QueryString["childID"] ?? "";

            if (childMovieId != "")
            {
                int childNumberId = 0;

                // TryParse leaves 0 on failure, so "abc", "0" and "-5" all get the same message as
                // an empty value.
                int.TryParse(childMovieId, out childNumberId);

                if (childNumberId > 0)
                {
                    LanbeDexConnMySqlDB xjSql = new LanbeDexConnMySqlDB();

                    DataSet templateType =xjSql.getMySqlDataSet("select versionID,PlayType from information");
                    string templateTypeInt = templateType.Tables[0].Rows[0]["versionID"].ToString();


                    if (templateTypeInt == "1" || templateTypeInt == "4")
                    {                       
                        // childNumberId is an int here, so only a number reaches the query text.
                        string downloadName = string.Format("select SavePath from childmovie where ChildMovieID={0}", childNumberId);
                        DataSet ds = xjSql.getMySqlDataSet(downloadName);

                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            string filePath = ds.Tables[0].Rows[0]["SavePath"].ToString();
                            // A value with a colon, such as "D:\movies\a.rmvb", is used as a plain
                            // path, and any other value is treated as encrypted.
                            if (!filePath.Contains(":"))
                            {
                                filePath = jiajiemi.Decrypt(filePath, jiajiemi.sKey2, jiajiemi.sLV2);
                            }

                            if (File.Exists(filePath))
                            {
                                // "D:\movies\a.rmvb" gives "a.rmvb"; with no backslash,
                                // LastIndexOf returns -1 and the whole path is kept.
                                string Files_Name = filePath.Substring(filePath.LastIndexOf("\\") + 1);

                                Response.ContentType = "application/octet-stream";//指明response的类型，此属性使得客户端WEB显示下载窗体
                                //添加头信息，指定要存储的名字
                                Response.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlEncode(Files_Name, System.Text.Encoding.UTF8));

                                // TransmitFile sends the file without loading it into server
                                // memory.
                                Response.TransmitFile(filePath);//直接写硬盘文件地址方式下载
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
