/*
 * Serves a keyword search for movies to queue for priority download, and applies the chosen
 * priorities. It stores a downloadList block in ViewState as moviesHTML and a setTipInfo script as
 * setTip. With a non-empty keyWord, after spaces are removed, it lists matching non-deleted movies
 * already on the site as turn.aspx links. It then lists matching unfinished download rows as
 * chkbox checkboxes and matching assistdownload rows as chkbox2 checkboxes. With no keyWord,
 * movieIDs and movieIDs2 are read as runs of 36-character IDs, the matching rows are set to level
 * G, and the outcome goes into setTip. Otherwise a prompt to enter a movie name is shown.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using MySql.Data.MySqlClient;
using System.Data.Odbc;

public partial class _4_downloadFirst : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // All work runs only when the page is not a postback, so both ViewState keys are written
        // only on the first request.
        if (!Page.IsPostBack)
        {
            string keyWord = Request.QueryString["keyWord"] == null ? "" : Request.QueryString["keyWord"];//得到搜索关键词

            // movieIDs targets the download table and movieIDs2 targets assistdownload. Each is
            // read as IDs of exactly 36 characters joined with no separator, and only their
            // lengths are checked below.
            string movieIDs = Request.QueryString["movieIDs"] == null ? "" : Request.QueryString["movieIDs"];//得到要优先下载的影片IDs

            string movieIDs2 = Request.QueryString["movieIDs2"] == null ? "" : Request.QueryString["movieIDs2"];//得到要优先下载的影片IDs

            string movieID = "";//一条数据的ID
            string movieName = "";
            string moviePlayer = "";

            string sql = "";
            string whereStr2 = "";
            string setTip = "";

            int filmsCount = 0;
            int i = 0;
            int j = 0;
            int paramLengthOne = 0;
            int paramLengthTwo = 0;
            // Lengths are taken before the update loops shorten movieIDs and movieIDs2, so they
            // still give the original ID counts.
            paramLengthOne = movieIDs.Length;
            paramLengthTwo = movieIDs2.Length;
           
          
            System.Text.StringBuilder sbMoviesHTML = new System.Text.StringBuilder();

            LanbeDexConnMySqlDB connMySqlDB = new LanbeDexConnMySqlDB();

            // The wrapper is opened on every path and closed after the branches, so the markup
            // always has its outer div even with no items.
            sbMoviesHTML.Append("<div class=\"downloadList\"><ul>");//就算没有数据也要有外壳div

            // Removing every space means a keyword made only of spaces counts as empty and falls
            // through to the priority-update branch.
            keyWord = keyWord.Replace(" ", ""); 
           //当搜索的时故需要开始进行以下条件的搜索
            if (keyWord != "")
            {

                System.Data.DataSet ds = null;//定义数据集

                string sqlVersion = "select * from information";
                ds = connMySqlDB.getMySqlDataSet(sqlVersion);
                // versionID must hold an integer string; Convert.ToInt32 throws FormatException
                // otherwise. Only the value 3 changes the assistdownload query below.
                int versionID = Convert.ToInt32(ds.Tables[0].Rows[0]["versionID"].ToString());



                #region    ================一、查询所要搜索的关键词在本站的影片有哪些
                // Substring match on movieName among rows with IsDelete false. escapeSql handles
                // quotes and backslashes, while % and _ in the keyword keep their LIKE wildcard
                // meaning.
                sql = string.Format("select movieID,movieName,moviePlayer from movie where IsDelete = false and movieName like '%{0}%'", escapeSql(keyWord));
                //进行数据库查询操作
                ds = connMySqlDB.getMySqlDataSet(sql);
                filmsCount = ds.Tables[0].Rows.Count;//取得行数
                if (filmsCount > 0)
                {
                    // This heading and its rows appear only when at least one site movie matches;
                    // the keyword is HTML-encoded because it comes from the query string.
                    sbMoviesHTML.AppendFormat("<li>&nbsp;&nbsp;&nbsp;&nbsp;<font color=\"#4C7E07\">本站已存在\"{0}\"的相关电影列表，点击电影名查看：</font></li>", HttpUtility.HtmlEncode(keyWord));
                    for (i = 0; i < filmsCount; i++)
                    {
                        //将查找到的内容进行数据附值
                        movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                        movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                        moviePlayer = ds.Tables[0].Rows[i]["MoviePlayer"].ToString();//主演名，表演者

                        // Movies already on the site get a link to turn.aspx instead of a
                        // checkbox, so they cannot be selected for priority.
                        sbMoviesHTML.AppendFormat("<li><a href=\"turn.aspx?movieID={0}\">", movieID);
                        sbMoviesHTML.AppendFormat("《{0}》</a>&nbsp;主演：{1}", movieName, moviePlayer);
                        sbMoviesHTML.Append("</li>");
                    }
                }
            

                #endregion

                #region ==============二、查询所要搜索的关键词在下载软件还在下载的版本
              
                        // When isField("QvodState", "download") is true, a row stays in the list
                        // if any of State, XLState or QvodState differs from 4. Otherwise only
                        // State and XLState are compared.
                        if (connMySqlDB.isField("QvodState", "download"))
                        {
                            // group by movieID collapses several download rows of one movie into a
                            // single checkbox.
                            sql = string.Format("select MovieID,MovieName,MoviePlayer from download where (State!='4' or XLState!=4 or QvodState!=4) and moviename like '%{0}%' group by movieID", escapeSql(keyWord));
                        }
                        else
                        {
                            sql = string.Format("select MovieID,MovieName,MoviePlayer from download where (State!='4' or XLState!=4) and moviename like '%{0}%' group by movieID", escapeSql(keyWord));
                        }
                        //进行数据库查询操作
                        ds = connMySqlDB.getMySqlDataSet(sql);
                        // Unlike the site-movie query, an empty result here still adds a line
                        // saying the keyword is not offered, so this section always adds at least
                        // one item.
                        filmsCount = ds.Tables[0].Rows.Count;//取得行数
                        if (filmsCount > 0)
                        {
                            sbMoviesHTML.AppendFormat("<li>&nbsp;&nbsp;&nbsp;&nbsp;<font color=\"#ff671d\">在软件等待下载中\"{0}\"的相关电影列表，选择电影设置优先下载：</font></li>", HttpUtility.HtmlEncode(keyWord));

                            for (i = 0; i < filmsCount; i++)
                            {
                                //将查找到的内容进行数据附值
                                movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                                movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                                moviePlayer = ds.Tables[0].Rows[i]["MoviePlayer"].ToString();//主演名，表演者

                                // Each checkbox value is the row's movieID. The name chkbox keeps
                                // these apart from the chkbox2 boxes of the assistdownload list.
                                sbMoviesHTML.AppendFormat("<li><input name=\"chkbox\" type=\"checkbox\"  value=\"{0}\" />", movieID);
                                sbMoviesHTML.AppendFormat("《{0}》&nbsp;主演：{1}", movieName, moviePlayer);
                                sbMoviesHTML.Append("</li>");
                            }
                        }
                        else
                        {
                            sbMoviesHTML.AppendFormat("<li>&nbsp;&nbsp;&nbsp;&nbsp;“{0}”在软件下载中暂时没提供！</li>", HttpUtility.HtmlEncode(keyWord));
                        }


                        #region 搜索Qvod版本优先下载的电影
                        // For versionID 3 the assistdownload query also drops rows whose
                        // MovieLevel is B, L, U, V, W, X or Y. Other versions require only
                        // QvodState other than 4.
                        if (versionID == 3)//3.暴风影音版
                        {
                            sql = string.Format("select MovieID,MovieName,MoviePlayer from assistdownload where QvodState != 4 and MovieLevel != 'B' and MovieLevel != 'L' and MovieLevel != 'U' and MovieLevel != 'V' and MovieLevel != 'W' and MovieLevel != 'X' and MovieLevel != 'Y' and moviename like '%{0}%' group by movieID", escapeSql(keyWord));
                        }
                        else
                        {
                            sql = string.Format("select MovieID,MovieName,MoviePlayer from assistdownload where QvodState != 4 and moviename like '%{0}%' group by movieID", escapeSql(keyWord));
                        }
             
                        //进行数据库查询操作
                        ds = connMySqlDB.getMySqlDataSet(sql);
                        filmsCount = ds.Tables[0].Rows.Count;//取得行数
                        // Same shape as the download list: a heading and chkbox2 rows when matches
                        // exist, otherwise a single not-offered line.
                        if (filmsCount > 0)
                        {
                            sbMoviesHTML.AppendFormat("<li>&nbsp;&nbsp;&nbsp;&nbsp;<font color=\"#ff671d\">在软件Qvod等待下载中\"{0}\"的相关电影列表，选择电影设置优先下载：</font></li>", HttpUtility.HtmlEncode(keyWord));

                            for (i = 0; i < filmsCount; i++)
                            {
                                //将查找到的内容进行数据附值
                                movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                                movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                                moviePlayer = ds.Tables[0].Rows[i]["MoviePlayer"].ToString();//主演名，表演者

                                sbMoviesHTML.AppendFormat("<li><input name=\"chkbox2\" type=\"checkbox\"  value=\"{0}\" />", movieID);
                                sbMoviesHTML.AppendFormat("《{0}》&nbsp;主演：{1}", movieName, moviePlayer);
                                sbMoviesHTML.Append("</li>");
                            }
                        }
                        else
                        {
                            sbMoviesHTML.AppendFormat("<li>&nbsp;&nbsp;&nbsp;&nbsp;“{0}”在软件Qvod下载中暂时没提供！</li>", HttpUtility.HtmlEncode(keyWord));
                        }
                        #endregion
                        #endregion
             }
                #region =================当搜索到的内容为空时，用户信息的处理
                
                    else if ((paramLengthOne > 35 && paramLengthOne % 36 == 0) || (paramLengthTwo > 35 && paramLengthTwo % 36 == 0))//满足其中一个才执行
                    {
                        // Reached only with an empty keyword. A list qualifies when its length is
                        // a positive multiple of 36: length 72 means two IDs, while 50 is ignored.
                        // Either list alone enables the branch, and each qualifying list gets its
                        // own update.
                        string returnMsg = "";
                        if (paramLengthOne > 35 && paramLengthOne % 36 == 0)
                        {
                            // i is reused as the ID count. Each pass takes the first 36
                            // characters, then removes that ID from movieIDs so the next ID moves
                            // to the front.
                            i = paramLengthOne / 36;
                            // Example with two IDs A and B: the statement becomes update download
                            // set IfPause='9',MovieLevel='G' where movieID='A' or movieID='B'.
                            sql = "update download set IfPause='9',MovieLevel='G' where";
                            for (j = 0; j < i; j++)
                            {
                                movieID = movieIDs.Substring(0, 36);
                                // The first condition is written without or, so the text after
                                // where starts with a plain comparison.
                                if (j == 0)
                                {
                                    whereStr2 = string.Format(" movieID='{0}'", escapeSql(movieID));
                                }
                                else
                                {
                                    whereStr2 = string.Format(" or movieID='{0}'", escapeSql(movieID));

                                }
                                movieIDs = movieIDs.Replace(movieID, "");
                                sql += whereStr2;
                            }

                            // A return above zero reports success. Zero, as when none of the IDs
                            // exists, reports failure.
                            if (connMySqlDB.excuteSqlStr(sql) > 0)//更新成功！
                            {
                                returnMsg = "设置软件优先下载成功!";
                            }
                            else
                            {
                                returnMsg = "设置软件优先下载失败!";
                            }
                        }

                        // Checked independently of the first list, so both updates can run in one
                        // request and their messages are concatenated in returnMsg.
                        if (paramLengthTwo > 35 && paramLengthTwo % 36 == 0)
                        {
                            i = paramLengthTwo / 36;//取得id个数
                            // Unlike the download update, only movielevel is set here and IfPause
                            // is left untouched.
                            sql = "update assistdownload set movielevel='G' where";
                            for (j = 0; j < i; j++)
                            {
                                movieID = movieIDs2.Substring(0, 36);
                                if (j == 0)
                                {
                                    whereStr2 = string.Format(" movieID='{0}'", escapeSql(movieID));
                                }
                                else
                                {
                                    whereStr2 = string.Format(" or movieID='{0}'", escapeSql(movieID));
                                }
                                movieIDs2 = movieIDs2.Replace(movieID, "");
                                sql += whereStr2;
                            }
                            if (connMySqlDB.excuteSqlStr(sql) > 0)//更新成功！
                            {
                                returnMsg = returnMsg + "设置软件Qvod优先下载成功!";
                            }
                            else
                            {
                                returnMsg = returnMsg + "设置软件Qvod优先下载失败!";
                            }
                        }

                        // setTip is non-empty only on this branch. returnMsg is placed inside a
                        // single-quoted argument of setTipInfo, whose first argument is the
                        // element id setTip.
                        setTip = string.Format("<script>setTipInfo('setTip','{0}');</script>", returnMsg);
                    }
                    else
                    {
                        // Shown when the keyword is empty and neither ID list has a valid length,
                        // such as a visit with no query string at all.
                        sbMoviesHTML.Append("<li>&nbsp;&nbsp;&nbsp;&nbsp;请输入电影名查询！</li>");
                    }

                #endregion

            sbMoviesHTML.Append("</ul></div>");//就算没有数据也要有外壳div

            // Both keys are written on every first load; setTip stays empty unless the
            // priority-update branch ran.
            ViewState.Add("moviesHTML", sbMoviesHTML);
            ViewState.Add("setTip", setTip);
        }
    }

    /// <summary>
    /// 转义SQL字符串中的特殊字符
    /// </summary>
    private static string escapeSql(string value)
    {
        // Backslashes are doubled, then single quotes, so a'b becomes a''b inside a quoted MySQL
        // literal.
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
}
