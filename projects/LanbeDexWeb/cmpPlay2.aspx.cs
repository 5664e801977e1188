/*
 * Builds the play list for one movie. The stream host is the current request's host name joined to
 * the listen port from the nginx configuration text, and if either is missing the page writes an
 * error and ends. The movie row is looked up and its hit counters are raised. Its parts are read
 * from childmovie in an order chosen by class and by whether every PartNumber is numeric. Each
 * part becomes an <m> entry built from its SavePath, and the whole <list> XML is stored in
 * ViewState under "playUrlList".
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

public partial class cmpPlay2 : System.Web.UI.Page
{
    /// <summary>
    /// Filled from the name column of the first information row.
    /// </summary>
    public string netBarName = "";
    /// <summary>
    /// Set from the num query value, defaulting to "0"; Page_Load does nothing further with it.
    /// </summary>
    public string num = "0";
    protected void Page_Load(object sender, EventArgs e)
    {
        LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();

        string strNGinxIni = lanbedexConnMySqlDB.getNgInfo();

        // An empty configuration string writes an error message, and Response.End stops the
        // request, so nothing below runs without it.
        if (strNGinxIni == "")
        {
            Response.Write("服务器配置有问题，请正确配置流媒体服务器！");
            Response.End();
        }

        
        string netBarIP = "";
        int netBarPort = 0;
        // A missing or non-numeric listen value leaves netBarPort at 0, which the check below
        // rejects.
        int.TryParse(lanbedexConnMySqlDB.getKeyValue(strNGinxIni, "listen"), out netBarPort);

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

        // Either failure writes an error message and ends the request.
        if (netBarIP.Length < 1 || netBarPort < 1)
        {
            Response.Write("获取服务器ip或者端口失败!");
            Response.End();
        }

        // The request's own port is replaced by the nginx listen port; e.g. "host" and 81 give
        // "host:81".
        netBarIP = netBarIP + ":" + netBarPort;

        // Backslashes and single quotes are doubled so the ID can sit inside the single-quoted
        // literals of the queries below.
        string movieID = escapeSqlValue(Request.QueryString["movieID"] ?? "");
        num = Request.QueryString["num"] ?? "0";

        DataSet ds = null;
        string movieName = "";
        string movieClassID = "";
        int movieIDCount = 0;
        StringBuilder sb = new StringBuilder();

        string movieSql = string.Format("select a.MovieId,a.MovieName,a.MovieClassID,a.MovieAreaID,a.MovieJoinTime,a.MovieDirector,a.MoviePlayer,a.MovieBrief,a.MoviePlacard,a.HitCount,a.MovieAge,a.userLevelID,b.MovieAreaName,c.MovieClassName,ul.userLevelName,a.MovieRecommendLevel from movie a,moviearea b,movieclass c,userlevels ul where a.userLevelID=ul.userLevelID and a.MovieAreaID=b.MovieAreaID and a.MovieClassID=c.MovieClassID and a.isDelete=0 and a.MovieId='{0}'", movieID);

        // Adds one to both HitCount and MonthHit of the movie if it is not deleted.
        string updateMovieSql = string.Format("update movie set HitCount=HitCount+1,MonthHit=MonthHit+1 where isdelete=0 and  MovieID='{0}'", movieID);
        

        // The information table must have at least one row; versionID is read from it, and its
        // name becomes netBarName.
        string versionSql = "select * from information";
        DataSet dsVersion = lanbedexConnMySqlDB.getMySqlDataSet(versionSql);
        string versionID = dsVersion.Tables[0].Rows[0]["versionID"].ToString();
        this.netBarName = dsVersion.Tables[0].Rows[0]["name"].ToString();

        // A missing movie ID, a null result or no matching movie that is not deleted each redirect
        // to Error.htm. Response.Redirect ends the request, so the code after this block runs only
        // for a movie that was found.
        if (movieID != "")
        {
            ds = lanbedexConnMySqlDB.getMySqlDataSet(movieSql);
            movieIDCount = ds.Tables[0].Rows.Count;
            if (ds != null)
            {
                if (movieIDCount > 0)
                {
                    // clearMonthHit is called first and the HitCount/MonthHit increment second, in
                    // that order.
                    lanbedexConnMySqlDB.clearMonthHit();
                    lanbedexConnMySqlDB.excuteSqlStr(updateMovieSql);

                    movieName = ds.Tables[0].Rows[0]["MovieName"].ToString();
                    movieClassID = ds.Tables[0].Rows[0]["MovieClassID"].ToString();

                }
                else
                {
                    Response.Redirect("Error.htm");
                }
            }
            else
            {
                Response.Redirect("Error.htm");
            }
        }
        else
        {
            Response.Redirect("Error.htm");
        }

        

        // Text order: spaces are removed from PartNumber and it is converted to gbk before
        // sorting, which decides how part names with non-ASCII characters are ordered.
        string playSql = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", movieID);

        string playSql2 = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", movieID);
        string playSql3 = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) desc", movieID);
        // The bare PartNumber in the where clause is a MySQL truth test, so only rows whose
        // PartNumber converts to a nonzero number are kept, and PartNumber+0 sorts them
        // numerically.
        string playSql4 = string.Format("select * from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", movieID);


        string movieCountSql = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", movieID);
        string movieCountSql2 = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", movieID);

        //判断影音的PartNumber是否包含汉字 如果包含不能使用另外一种方法进行连接


        if (movieClassID == "13")
        {
            // Class "13" lists parts in descending text order, and the numeric check is skipped.
            playSql = playSql3;
        }
        else
        {
            // If the rows that pass the numeric test equal all rows, every part is numbered and
            // numeric order is used; e.g. "1", "2", "10" then sort as 1, 2, 10, not the text order
            // 1, 10, 2. Otherwise ascending text order is used.
            string isNumberMovieCount = lanbedexConnMySqlDB.getAValue(movieCountSql2).ToString();

            string allMovieCount = lanbedexConnMySqlDB.getAValue(movieCountSql).ToString();

            if (isNumberMovieCount == allMovieCount)
            {
                playSql = playSql4;
            }
            else
            {
                playSql = playSql2;
            }
        }

        ds = lanbedexConnMySqlDB.getMySqlDataSet(playSql);

        string movieSavePath = "";
        string partNumber = "";
        string playStringUrl = "";
        string randomNumber = "";
        string childMovieID = "";
        
        string playStrUrl = "<list>";

        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            childMovieID = ds.Tables[0].Rows[i]["ChildMovieID"].ToString();
            randomNumber = ds.Tables[0].Rows[i]["randomNumber"].ToString();
            movieSavePath = ds.Tables[0].Rows[i]["SavePath"].ToString();
            //判断地址是否加密
            if (!movieSavePath.Contains(":"))
            {
                // A SavePath with no ":" is treated as encrypted and decrypted with sKey2 and
                // sLV2; one containing ":" is used as stored.
                movieSavePath = jiajiemi.Decrypt(movieSavePath, jiajiemi.sKey2, jiajiemi.sLV2);
            }
            movieSavePath = movieSavePath.Substring(2);
            movieSavePath = movieSavePath.Replace("\\", "/");

            partNumber = ds.Tables[0].Rows[i]["PartNumber"].ToString();
            partNumber = partNumber.Trim();
            playStringUrl = "http://" + netBarIP + movieSavePath;
            // The doubled braces make string.Format write a literal "{start_bytes}" placeholder.
            // The other values are the part ID, the part number, the stored random number and a
            // fresh getRadomNumber value.
            playStringUrl = playStringUrl + "?" + string.Format("start={{start_bytes}}&mid={0}&pn={1}&rn={2}&lanbedex={3}", childMovieID, partNumber, randomNumber, lanbedexConnMySqlDB.getRadomNumber());

            // The label is the trimmed part number, a hyphen and the movie name, e.g. "3-Name".
            playStrUrl += string.Format("<m type=\"2\" src=\"{0}\" lrc=\"\" stream=\"true\" label=\"{1}\" />", playStringUrl, partNumber.Trim() + "-" + movieName);

        }

        playStrUrl += "</list>";

        // Holds one <m> entry per part row, wrapped in <list>.
        ViewState.Add("playUrlList", playStrUrl);
    }

    /// <summary>
    /// Returns null for null; otherwise doubles each backslash and then each single quote, e.g.
    /// O'K\ becomes O''K\\.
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
