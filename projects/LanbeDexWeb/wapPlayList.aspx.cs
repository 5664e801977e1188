/*
 * Returns an XML play list of a movie's parts for the wap player. The host is the current
 * request's host name joined to the nginx listen port. The cs query value carries movieID,
 * movieClassID and num separated by "|". Parts are read from childmovie in an order chosen by
 * class and by whether every PartNumber is numeric. Each SavePath is decrypted into a stream URL,
 * and the <list> is written as text/xml; any failed check leaves an empty <list></list>.
 */
using System;

using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class wapPlayList : System.Web.UI.Page
{
    /// <summary>
    /// The third field of cs, set only when cs is split.
    /// </summary>
    public string num = "";
	protected void Page_Load(object sender, EventArgs e)
	{
        string strNGinxIni = new LanbeDexConnMySqlDB().getNgInfo();

        string playListString = "<list>";

        // Without configuration text the response is just the empty list.
        if (strNGinxIni.Length > 0)
        {
                string netBarIP = "";
                int netBarPort = 0;
                // A missing or non-numeric listen value leaves the port at 0, which fails the
                // check below.
                int.TryParse(getKeyValue(strNGinxIni, "listen"),out netBarPort);

                string currentUrl = Request.Url.ToString();

                if (currentUrl != null && currentUrl != "" && currentUrl.Contains("http://"))
                {
                    netBarIP = currentUrl.Substring(7);
                    netBarIP = netBarIP.Remove(netBarIP.IndexOf("/"));
                    if (netBarIP.Contains(":"))
                    {
                        netBarIP = netBarIP.Remove(netBarIP.IndexOf(":"));
                    }
                }
                else
                {
                    netBarIP = "";
                }
                

                if (netBarIP.Length >= 1 && netBarPort >= 1)
                {
                    // The request's port is replaced by the listen port, e.g. "host:81".
                    netBarIP = netBarIP + ":" + netBarPort;

                    string queryString = Request.QueryString["cs"] ?? "";

                    // E.g. "M|13|0" splits into movieID "M", class "13" and num "0"; cs needs at
                    // least three fields because strs[2] is read.
                    if (queryString.Contains("|"))
                    {
                        string[] strs = queryString.Split('|');
                        string movieID = strs[0];
                        string movieClassID = strs[1];
                        num = strs[2];
                        // Only movie IDs longer than 30 characters are looked up; shorter ones
                        // yield an empty list.
                        if (movieID.Length > 30)
                        {
                            LanbeDexConnMySqlDB db = new LanbeDexConnMySqlDB();

                            // Escaping happens after the length check, so the check sees the raw
                            // value.
                            movieID = escapeSqlValue(movieID);

                            string playSql = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", movieID);
                            string playSql2 = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) desc", movieID);
                            // The bare PartNumber in the where clause keeps rows whose value
                            // converts to a nonzero number in MySQL, sorted numerically by
                            // PartNumber+0.
                            string playSql3 = string.Format("select * from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", movieID);


                            string movieCountSql = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", movieID);
                            string movieCountSql2 = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", movieID);

                            //判断影音的PartNumber是否包含汉字 如果包含不能使用另外一种方法进行连接


                            if (movieClassID == "13")
                            {
                                // Class "13" uses descending text order.
                                playSql = playSql2;
                            }
                            else
                            {
                                // Equal counts mean every part is numeric, so numeric order is
                                // used, e.g. "1", "2", "10" instead of text order "1", "10", "2".
                                // Otherwise the ascending text order of playSql stays.
                                string isNumberMovieCount = db.getAValue(movieCountSql2).ToString();

                                string allMovieCount = db.getAValue(movieCountSql).ToString();

                                if (isNumberMovieCount == allMovieCount)
                                {
                                    playSql = playSql3;
                                }
                                else
                                {
                                    playSql = playSql;
                                }
                            }

                            


                            DataSet ds = db.getMySqlDataSet(playSql);

                            string movieSavePath = "";
                            string partNumber = "";
                            string playStringUrl = "";
                            string randomNumber = "";
                            string childMovieID = "";

                            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                            {
                                childMovieID = ds.Tables[0].Rows[i]["ChildMovieID"].ToString();
                                randomNumber = ds.Tables[0].Rows[i]["randomNumber"].ToString();
                                movieSavePath = ds.Tables[0].Rows[i]["SavePath"].ToString();

                                // Every SavePath is decrypted here, with no ":" test. The first
                                // two characters are then dropped and backslashes become slashes,
                                // e.g. "D:\films\a.flv" becomes "/films/a.flv".
                                movieSavePath = jiajiemi.Decrypt(movieSavePath, jiajiemi.sKey2, jiajiemi.sLV2);
                                movieSavePath = movieSavePath.Substring(2);
                                movieSavePath = movieSavePath.Replace("\\", "/");

                                partNumber = ds.Tables[0].Rows[i]["PartNumber"].ToString();
                                partNumber = partNumber.Trim();
                                playStringUrl = "http://" + netBarIP + movieSavePath;

                                // Ampersands are written as "&amp;" because the URL sits inside an
                                // XML attribute, and the doubled braces leave a literal
                                // "{start_bytes}".
                                playStringUrl = playStringUrl + "?" + string.Format("start={{start_bytes}}&amp;mid={0}&amp;pn={1}&amp;rn={2}&amp;lanbedex={3}", childMovieID, partNumber, randomNumber, getRadomNumber());

                                // The label is only the trimmed part number, without the movie
                                // name.
                                playListString += string.Format("<m type=\"2\" src=\"{0}\" lrc=\"\" stream=\"true\" label=\"{1}\" />", playStringUrl, partNumber.Trim());

                            }
                        }

                    }



                }
            


        }

        // The closing tag is added whether or not any entries were written.
        playListString += "</list>";


        // Buffered output is cleared before the XML is written, and Response.End stops the page so
        // no markup follows.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Write(playListString);
        Response.End();
	}

    private string getKeyValue(string str, string key)
    {
        return new LanbeDexConnMySqlDB().getKeyValue(str, key);
    }

    private string getRadomNumber()
    {
        return new LanbeDexConnMySqlDB().getRadomNumber();
    }

    /// <summary>
    /// Null stays null; otherwise backslashes and then single quotes are doubled.
    /// </summary>
    private string escapeSqlValue(string value)
    {
        if (value == null)
        {
            return value;
        }
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
}
