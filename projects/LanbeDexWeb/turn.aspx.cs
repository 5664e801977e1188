/*
 * Chooses the player page for a movie. Page_Load keeps the movieID query value. turnWap reads the
 * template and member setting from the information table and loads the movie's first part. It then
 * picks a page from the device type, the 3D and blu-ray markers, whether SavePath contains ":",
 * and the isPlay and isAllVodPlay app settings, and returns a URL with movie, part and playType
 * values. turnVideo returns an mv.aspx URL for long movie IDs, and both methods rely on movieID as
 * set by Page_Load.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class turn : System.Web.UI.Page
{
    /// <summary>
    /// The raw movieID query value, "" when absent; turnWap escapes it only inside its SQL.
    /// </summary>
    public string movieID = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        movieID = Request.QueryString["movieID"] ?? "";
    }

    public string turnWap()
    {
        string strUrl = "";
        string num = Request.QueryString["num"] ?? "0";
        string movieClassID = "";
        string childMovieID = "";
        string savePath = "";
        string movieName = "";
        string movieDefinition="";
        string templateID = "";
        string playType = "";

        string strSql = "";
        strSql = "select * from information";
        LanbeDexConnMySqlDB db = new LanbeDexConnMySqlDB();
        DataSet ds = db.getMySqlDataSet(strSql);
        // Only templates "4" and "5" are kept, and any other value becomes "5". A slash is
        // appended so the template works as a folder prefix, e.g. "5/mv.aspx".
        templateID = ds.Tables[0].Rows[0]["Template"].ToString();
        
        if (templateID != "4" && templateID != "5")
        {
            templateID = "5";
        }
        templateID += "/";

        // MemberFunction of the first information row; when true it overrides the page chosen
        // below.
        bool memberMovie = Convert.ToBoolean(ds.Tables[0].Rows[0]["MemberFunction"]);


        // Joins the movie with its parts and takes the first part by PartNumber order; its
        // SavePath steers the choice and its ID goes into the URL.
        strSql = string.Format("select m.moviename,m.MovieClassID,m.MovieDefinition,cm.SavePath,cm.childMovieID from movie as m,childMovie as cm where m.movieid=cm.movieid and cm.movieID='{0}' order by cm.PartNumber limit 1", escapeSqlValue(movieID));
        ds = db.getMySqlDataSet(strSql);

        // With no part found, the template's default.aspx is returned instead.
        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            childMovieID = ds.Tables[0].Rows[0]["childMovieID"].ToString();
            savePath = ds.Tables[0].Rows[0]["savepath"].ToString();
            movieName = ds.Tables[0].Rows[0]["moviename"].ToString();
            movieDefinition=ds.Tables[0].Rows[0]["MovieDefinition"].ToString();
            
            movieClassID = ds.Tables[0].Rows[0]["MovieClassID"].ToString();

            string isPlay = System.Configuration.ConfigurationManager.AppSettings["isPlay"];
            string isAllVodPlay = System.Configuration.ConfigurationManager.AppSettings["isAllVodPlay"];

            string playThePageWap = "wapPlay.aspx";//wap播放页面
            string playThePageDefault = "mv.aspx";//默认播放页面
            string playThePageYG = "playYG.aspx";//外网播放页面
            string playThePageVod = "vodPlay.aspx";//vod播放页面
            string playThePageCmp = "cmpPlay.aspx";//cmp播放页面


            checkMobile cm = new checkMobile();
            // Mobile devices get wapPlay.aspx when isPlay is "1", otherwise mv.aspx with playType
            // "4".
            if (cm.isMobileDevice())
            {
                //如果是手机
                if (isPlay == "1")
                {
                    strUrl = playThePageWap;
                }
                else
                {
                    strUrl = playThePageDefault;
                    playType = "4";
                }
            }
            else
            {
                //如果是非手机
                if (movieName.Contains("(3D版)"))
                {
                    //如果是3D影音 直接跳转到默认播放 并且赋值为3
                    strUrl = playThePageDefault;
                    // A 3D title or a blu-ray definition sends any non-mobile client to mv.aspx
                    // with playType "3", before the SavePath test.
                    playType = "3";
                }
                else if (movieDefinition == "蓝光")
                {
                    //如果是蓝光 直接跳转到默认播放 并且赋值为3
                    strUrl = playThePageDefault;
                    playType = "3";
                }
                else
                {
                    //如果含有：为外网资料库 直接跳转到外网播放页面
                    if (savePath.Contains(":"))
                    {
                        // With ":" in SavePath and isPlay "1", playYG.aspx is chosen when
                        // isAllVodPlay is "2" and vodPlay.aspx otherwise. With any other isPlay,
                        // mv.aspx is chosen with playType "6" or "2" on the same test.
                        if (isPlay == "1")
                        {
                            if (isAllVodPlay == "2")
                            {
                                strUrl = playThePageYG;
                            }
                            else
                            {
                                strUrl = playThePageVod;
                            }
                        }
                        else
                        {
                            if (isAllVodPlay == "2")
                            {
                                strUrl = playThePageDefault;
                                playType = "6";
                            }
                            else
                            {
                                strUrl = playThePageDefault;
                                playType = "2";
                            }
                        }

                    }
                    else
                    {
                        
                        // Without ":" and with isPlay "1", vodPlay.aspx is chosen when
                        // isAllVodPlay is "1" and cmpPlay.aspx otherwise. With any other isPlay,
                        // mv.aspx is chosen with playType "2" or "1" on the same test.
                        if (isPlay == "1")
                        {
                            if (isAllVodPlay == "1")
                            {
                                strUrl = playThePageVod;
                            }
                            else
                            {
                                strUrl = playThePageCmp;
                            }

                        }
                        else
                        {
                            if (isAllVodPlay == "1")
                            {
                                strUrl = playThePageDefault;
                                playType = "2";

                            }
                            else
                            {
                                strUrl = playThePageDefault;
                                playType = "1";
                            }
                        }
                    }
                }
            }

            // Only the page changes here and playType keeps its earlier value, so a mobile request
            // with isPlay "1" ends at mv.aspx with an empty playType.
            if (memberMovie)
            {
                //如果是会员专享 跳转到默认播放
                strUrl = playThePageDefault;
            }

            // wapPlay.aspx and playYG.aspx are returned without the template folder; every other
            // page gets it, e.g. "5/cmpPlay.aspx".
            if (!strUrl.Contains(playThePageYG) && !strUrl.Contains(playThePageWap))
            {
                strUrl = templateID + strUrl;
            }

            // E.g. a non-mobile part without ":" and with isPlay "1" and isAllVodPlay "2" gives
            // "5/cmpPlay.aspx?movieID=M&num=0&movieClassID=3&playType=&childMovieID=7".
            strUrl = strUrl + "?movieID=" + movieID + "&num=" + num + "&movieClassID=" + movieClassID + "&playType=" + playType + "&childMovieID=" + childMovieID;
        }
        else
        {
            strUrl = templateID + "default.aspx";
        }

        return strUrl;
    }

    public string turnVideo()
    {
        string strUrl = "";

        // Returns "" unless movieID is longer than 30 characters; in that case it points to
        // mv.aspx with playType "5".
        if (movieID.Length > 30)
        {
            strUrl = "mv.aspx?movieID=" + movieID + "&playType=5";
        }

        return strUrl;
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
