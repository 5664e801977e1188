/*
 * Builds an HTML5 <video> tag for the one part given by the cID query value. The host and port
 * both come from the nginx configuration text (server_name and listen). The part's SavePath is
 * decrypted and turned into a URL path, and the MIME type is picked from its extension. The tag is
 * stored in ViewState under "playUrl", which stays "" when any step fails.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

public partial class video : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string playUrl = "";
        // A missing cID gives "", so nothing is looked up and an empty playUrl is stored.
        string childMovieID = Request.QueryString["cID"] ?? "";
        if (childMovieID.Length > 0)
        {
            //取得本地ini设置的nginx服务器ip和端口
            string strNGinxIni = new LanbeDexConnMySqlDB().getNgInfo();
            if (strNGinxIni.Length > 0)
            {
                // Unlike the play list pages, the host here is server_name from the configuration,
                // not the request URL; both it and a positive listen port are needed.
                string netBarIP = getKeyValue(strNGinxIni, "server_name");
                int netBarPort = 0;
                int.TryParse(getKeyValue(strNGinxIni, "listen"), out netBarPort);

                if (netBarIP.Length >= 1 && netBarPort >= 1)
                {
                    netBarIP = netBarIP + ":" + netBarPort;

                    long childMovieIDNumber;
                    // Only an ID that parses as a long is used, and it is placed unquoted in the
                    // query.
                    if (childMovieID.Length > 0 && long.TryParse(childMovieID, out childMovieIDNumber))
                    {
                        LanbeDexConnMySqlDB db = new LanbeDexConnMySqlDB();
                        string playSql = string.Format("select * from childmovie where ChildMovieID={0}", childMovieID);

                        DataSet ds = db.getMySqlDataSet(playSql);

                        // Exactly one matching part is needed; zero or several rows leave playUrl
                        // empty.
                        if (ds != null && ds.Tables[0].Rows.Count == 1)
                        {
                            string savePath = "";
                            string partNumber = "";
                            string movieUrl = "";
                            string randomNumber = "";
                            string childMovieIDCmp = "";
                            string typeCode = "";

                            string type = "video/flv";

                            childMovieIDCmp = ds.Tables[0].Rows[0]["ChildMovieID"].ToString();
                            randomNumber = ds.Tables[0].Rows[0]["randomNumber"].ToString();
                            savePath = ds.Tables[0].Rows[0]["SavePath"].ToString();

                            // SavePath is always decrypted here, with no ":" test. The first two
                            // characters are then dropped and backslashes become slashes.
                            savePath = jiajiemi.Decrypt(savePath, jiajiemi.sKey2, jiajiemi.sLV2);
                            savePath = savePath.Substring(2);
                            savePath = savePath.Replace("\\", "/");

                            // The extension is the text after the last "."; e.g.
                            // "/films/a.galvitia" gives "galvitia" and type video/mp4. "lanbedex"
                            // gives video/x-flv, and any other extension keeps video/flv.
                            typeCode = savePath.Substring(savePath.LastIndexOf('.')+1);


                            if (typeCode == "lanbedex")
                            {
                                type = "video/x-flv";
                            }
                            else if (typeCode == "galvitia")
                            {
                                type = "video/mp4";
                            }


                            partNumber = ds.Tables[0].Rows[0]["PartNumber"].ToString();
                            partNumber = partNumber.Trim();
                            movieUrl = "http://" + netBarIP + savePath;

                            // The doubled braces leave a literal "{start_bytes}" placeholder. The
                            // other values are the part ID, the part number, the stored random
                            // number and getRadomNumber.
                            movieUrl = movieUrl + "?" + string.Format("start={{start_bytes}}&mid={0}&pn={1}&rn={2}&lanbedex={3}", childMovieIDCmp, partNumber, randomNumber, getRadomNumber());

                            playUrl = string.Format("<video width=\"100%\" height=\"100%\" id=\"player1\" src=\"{0}\" type=\"{1}\" controls=\"controls\" preload=\"none\">请安装Flash插件或者升级支持Html5的浏览器</video>", movieUrl, type);
                        }
                    }
                    
                }

                
            }
        }
        ViewState.Add("playUrl", playUrl);
    }

    /// <summary>
    /// Each helper call creates its own LanbeDexConnMySqlDB.
    /// </summary>
    private string getKeyValue(string str, string key)
    {
        return new LanbeDexConnMySqlDB().getKeyValue(str, key);
    }

    private string getRadomNumber()
    {
        return new LanbeDexConnMySqlDB().getRadomNumber();
    }
}
