/*
 * Keeps the local MySQL movie data in step with a remote service reached through a .NET Remoting
 * proxy at tcpUrld. Two timer handlers drive it: one calls DownloadCount for some iVersionID
 * values, and the other starts a background thread running AutoHide. AutoHide passes locally
 * listed movies that the remote deleted list contains to MhPublic's delete helpers, then rewrites
 * the NotDownload flags in downloadext to match that list. The static tag and play-URL methods
 * each choose between a full pass and a pass limited by the newest local timestamp, depending on
 * whether MhPublic.GetXLInfo returns an empty string for their key. The flags bIsHideRun,
 * bIsTagsRun and bIsUrlListRun make a call return without work while another run of the same job
 * holds the flag, and every exit path clears the flag again.
 */
using System;
using System.Data;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Microsoft.Win32;
using System.Security.Permissions;
using System.Drawing.Drawing2D;
using Obdeza.Remoting;
using FastMovieItem.AppCode;
namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        /// <summary>
        /// 定时刷新防假死
        /// </summary>
        private void tmRefresh_Tick(object sender, EventArgs e)
        {
            try
            {
                // The body runs only for these three iVersionID values. For any other value the
                // tick does nothing.
                if (6 == iVersionID || 1 == iVersionID || 4 == iVersionID)
                {

                    // tmRefreshTask is switched on here if it is off, so after the first
                    // qualifying tick the other timer keeps running alongside this one.
                    if (!tmRefreshTask.Enabled)
                    {
                        tmRefreshTask.Enabled = true;
                    }
                    // DownloadCount is called with true on every qualifying tick.
                    DownloadCount(true);
                }
            }
            catch (Exception ex)
            {
                // The path has no folder, so panelDownLoad.log is resolved against the process's
                // current directory, not Application.StartupPath as Refreshtags.log is below. Each
                // catch in this file writes its own fixed suffix after the message, so a log line
                // can be matched to the catch that wrote it.
                using (StreamWriter sw2 = File.AppendText("panelDownLoad.log"))
                {
                    sw2.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffw341243dfsd23ssd");
                    sw2.Flush();
                    sw2.Close();
                }

            }
        }
        /// <summary>
        /// Each tick of this timer starts one AutoHide pass on a new thread. The timer thread
        /// therefore returns at once and does not wait for the remote call or the database work.
        /// </summary>
        private void tmUpdateDelete_Tick(object sender, EventArgs e)
        {
            try
            {
                AutoHideThread();

            }
            catch (Exception ex)
            {
                using (StreamWriter sw2 = File.AppendText("panelDownLoad.log"))
                {
                    sw2.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffdddfdfdf 23ssd");
                    sw2.Flush();
                    sw2.Close();
                }

            }
        }

        private void AutoHideThread()
        {
            try
            {
                // Each call creates a fresh Thread object, so the check and Start below act on
                // this new instance only.
                System.Threading.Thread tch = new System.Threading.Thread(new ThreadStart(AutoHide));
                // As a background thread it does not keep the process alive on exit, so a pass can
                // be cut off mid-way when the application closes.
                tch.IsBackground = true;
                if (tch.IsAlive)
                {
                    tch.Abort();
                }
                // Start returns immediately. If ticks come faster than a pass finishes, AutoHide's
                // bIsHideRun check turns the extra threads into no-ops.
                tch.Start();
            }
            catch (Exception ex)
            {
                using (StreamWriter sw2 = File.AppendText("panelDownLoad.log"))
                {
                    sw2.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "weffdddfddfsdfsdfsd3ssd");
                    sw2.Flush();
                    sw2.Close();
                }
                // The test looks at the exception's message text, not its type. The application
                // exits only when that text contains the full type name.
                if (ex.Message.Contains("System.OutOfMemoryException"))
                {
                    Application.Exit();
                }
            }

        }
        /// <summary>
        /// 影片隐藏
        /// </summary>
        private void AutoHide()
        {
            try
            {
                // The flag is read and then set as two separate steps. The pass runs only when no
                // earlier pass has left it true. Both the normal end and the outer catch set it
                // back to false.
                if (!bIsHideRun)
                {
                    bIsHideRun = true;

                    // Activator.GetObject only builds a proxy for tcpUrld. The network is first
                    // used by the GetMovieDeleted call on the next line, so connection errors
                    // surface there and fall to the outer catch.
                    Obdeza.Remoting.Hello remObject = (Obdeza.Remoting.Hello)Activator.GetObject(typeof(Obdeza.Remoting.Hello), tcpUrld);
                    // dtable (lower-case t) holds the remote deleted list and is matched through
                    // its Id column. dTable (capital T) is reused below for each local query.
                    // Mixing up the two names would silently compare a table with itself.
                    DataTable dtable = remObject.GetMovieDeleted().Tables[0];

                    DataTable dTable;
                    // Only rows that are not yet deleted, have Recommended=0, and belong to a
                    // movieclass with serverid=10 are candidates. Any other local movie is never
                    // touched by this pass.
                    string strSql = "select MovieId, MovieName,MoviePlacard,FilePath, IsDelete from movie m,movieclass c where isdelete=0 and m.movieclassid=c.movieclassid and c.serverid=10 and m.Recommended=0";
                    dTable = MySqlHelper.ExecuteDataset(connectionString, strSql).Tables[0];
                    try
                    {
                        string id = "";

                        // This loop sits in its own try, so a failure stops only the rest of the
                        // movie rows. The movie_m pass and the downloadext sync still run.
                        foreach (DataRow dr in dTable.Rows)
                        {
                            id = dr["MovieId"].ToString();
                            // The id is placed in quotes in a DataTable filter expression, so the
                            // match is on the Id column compared with that text. For example,
                            // MovieId 42 becomes the filter Id = '42'.
                            DataRow[] moviecheck = dtable.Select(string.Format("Id = '{0}'", id));
                            if (moviecheck.Length > 0)
                            {
                                // The whole local row is passed to MhPublic.DelMovie, so that
                                // helper receives MovieId, MovieName, MoviePlacard, FilePath and
                                // IsDelete.
                                MhPublic.DelMovie(dr);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        using (StreamWriter sw2 = File.AppendText("panelDownLoad.log"))
                        {
                            sw2.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 设置clientext出错");
                            sw2.Flush();
                            sw2.Close();
                        }

                    }
                    // The same selection and matching is repeated for movie_m against the same
                    // remote list. Matched rows go to MhPublic.DelMoviePhone instead of DelMovie.
                    strSql = "select MovieId, MovieName,MoviePlacard,FilePath, IsDelete from movie_m m,movieclass c where isdelete=0 and m.movieclassid=c.movieclassid and c.serverid=10 and m.Recommended=0";
                    dTable = MySqlHelper.ExecuteDataset(connectionString, strSql).Tables[0];
                    try
                    {
                        string id = "";

                        foreach (DataRow dr in dTable.Rows)
                        {
                            id = dr["MovieId"].ToString();
                            DataRow[] moviecheck = dtable.Select(string.Format("Id = '{0}'", id));
                            if (moviecheck.Length > 0)
                            {
                                MhPublic.DelMoviePhone(dr);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        using (StreamWriter sw2 = File.AppendText("panelDownLoad.log"))
                        {
                            sw2.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 设置clientext出错");
                            sw2.Flush();
                            sw2.Close();
                        }

                    }

                    // Brings downloadext in line with the remote list in three writes: clear the
                    // flag on ids no longer listed, set it on listed ids that already have a row,
                    // and insert rows for listed ids that have none. Each write has its own try,
                    // so one failing statement does not stop the others.
                    try
                    {
                        // The whole downloadext table is read once. Both loops below work on this
                        // snapshot, and neither the update nor the insert refreshes it.
                        dTable = MySqlHelper.ExecuteDataset(connectionString, "select MovieID,NotDownload from downloadext").Tables[0];
                        string id = "";
                        // The prefix ends in "values ". One "('id',1)," group is appended per
                        // missing id, so a trailing comma later means at least one group was
                        // added.
                        string strSqlIn = "insert into downloadext(MovieID,NotDownload) values ";
                        string updateCD = "";

                        updateCD = "";

                        // First step: rows currently flagged 1 whose id is absent from the remote
                        // list get the flag cleared. This only ever touches ids not in dtable.
                        foreach (DataRow dr in dTable.Select("NotDownload=1"))
                        {

                            id = dr["MovieId"].ToString();
                            DataRow[] moviecheck = dtable.Select(string.Format("Id = '{0}'", id));
                            if (!(moviecheck.Length > 0))
                            {
                                // Each id is escaped, quoted and followed by a comma. For ids 9
                                // and 12 the list reads '9','12', before the trailing comma is
                                // trimmed.
                                updateCD += "'" + MySqlHelper.EscapeString(id) + "',";
                            }
                        }
                        try
                        {
                            if (updateCD != "")
                            {
                                if (updateCD.EndsWith(","))
                                {
                                    // TrimEnd removes every trailing comma. Since each entry adds
                                    // exactly one, this leaves a valid IN list.
                                    updateCD = updateCD.TrimEnd(',');
                                }
                                // The extra NotDownload=1 condition limits the statement to the
                                // rows the snapshot showed as flagged.
                                string strSqlUp = "update downloadext set NotDownload=0  where MovieId in (" + updateCD + ") and NotDownload=1";
                                MySqlHelper.ExecuteNonQuery(connectionString, strSqlUp);
                            }
                        }
                        catch (Exception udex)
                        {
                            using (StreamWriter sw2 = File.AppendText("panelDownLoad.log"))
                            {
                                sw2.WriteLine(DateTime.Now.ToString() + " " + udex.Message + " 设置ext出错up0");
                                sw2.Flush();
                                sw2.Close();
                            }

                        }
                        updateCD = "";
                        id = "";
                        // Second step: walk the remote list instead. It touches only ids that are
                        // in dtable, so it never overlaps the first step, and the snapshot being
                        // stale after the first update does not matter. Example: remote ids 5 and
                        // 7, with downloadext rows (5,0) and (9,1). The first step clears 9, this
                        // step sets 5 to 1, and the insert adds ('7',1).
                        foreach (DataRow dr in dtable.Rows)
                        {

                            id = dr["Id"].ToString();
                            DataRow[] moviecheck = dTable.Select(string.Format("MovieId = '{0}'", id));
                            if (moviecheck.Length > 0)
                            {
                                // The value is compared as text. Any value other than "1", such as
                                // 0 or an empty string from a null, counts as not flagged.
                                if (moviecheck[0]["NotDownload"].ToString() != "1")
                                {
                                    updateCD += "'" + MySqlHelper.EscapeString(id) + "',";
                                }
                            }
                            else
                            {
                                // An id with no downloadext row becomes a new row flagged 1.
                                strSqlIn += "('" + MySqlHelper.EscapeString(id) + "',1),";
                            }

                        }
                        try
                        {
                            if (updateCD != "")
                            {
                                if (updateCD.EndsWith(","))
                                {
                                    updateCD = updateCD.TrimEnd(',');
                                }
                                // Unlike the first update, this one has no extra NotDownload
                                // condition. Every collected id is set to 1.
                                string strSqlUp = "update downloadext set NotDownload=1  where MovieId in (" + updateCD + ")";
                                MySqlHelper.ExecuteNonQuery(connectionString, strSqlUp);
                            }
                        }
                        catch (Exception udex)
                        {
                            using (StreamWriter sw2 = File.AppendText("panelDownLoad.log"))
                            {
                                sw2.WriteLine(DateTime.Now.ToString() + " " + udex.Message + " 设置ext出错up");
                                sw2.Flush();
                                sw2.Close();
                            }

                        }
                        try
                        {
                            // The insert runs only when the string ends in a comma, which happens
                            // only after at least one value group was appended. With no missing
                            // ids, the bare prefix is never executed.
                            if (strSqlIn.EndsWith(","))
                            {
                                strSqlIn = strSqlIn.TrimEnd(',');
                                MySqlHelper.ExecuteNonQuery(connectionString, strSqlIn);
                            }
                        }
                        catch (Exception ex2)
                        {
                            using (StreamWriter sw2 = File.AppendText("panelDownLoad.log"))
                            {
                                sw2.WriteLine(DateTime.Now.ToString() + " " + ex2.Message + " 设置ext出错in");
                                sw2.Flush();
                                sw2.Close();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        using (StreamWriter sw2 = File.AppendText("panelDownLoad.log"))
                        {
                            sw2.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 设置ext出错");
                            sw2.Flush();
                            sw2.Close();
                        }
                    }
                    // Clearing bIsHideRun here is what lets the next timer tick start a new pass.
                    // This point is reached even when the inner trys logged errors, because they
                    // catch everything.
                    remObject = null;
                    dtable.Dispose();
                    dTable.Dispose();
                    bIsHideRun = false;
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw2 = File.AppendText("panelDownLoad.log"))
                {
                    sw2.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffddf2s1123423ssd");
                    sw2.Flush();
                    sw2.Close();
                }
                // This path covers failures outside the inner trys, such as the remote call or the
                // first local query. Resetting the flag here keeps one failed pass from blocking
                // all later ones.
                bIsHideRun = false;
            }
        }
        /// <summary>
        /// Full tag sync for movie and then movie_m against the complete remote tag list. Each
        /// local row that differs from its remote row takes the remote tags, tagstime and
        /// MovieRecommendLevel. Local rows with no remote match get MovieRecommendLevel 0, but only
        /// if that table's loop had no errors. A clean pass ends with
        /// MhPublic.SetValue("MovieRecommendLevel", "1").
        /// </summary>
        public static void GetMovieTagsNew()
        {
            string strSQL;
            DataTable dTable;
            DataRow[] foundRows;
            string strUpdate;
            string strID;
            bool bChecked;
            DataTable dTable2;
            byte[] b;
            try
            {
                // bIsTagsRun is shared with GetMovieTags. A call made while either method holds it
                // returns without doing anything.
                if (!bIsTagsRun)
                {

                    bIsTagsRun = true;
                    // Only rows with isUpdateTags=0 take part. Rows with any other value are
                    // neither updated nor reset to level 0.
                    strSQL = "select movieid,tags,tagstime,MovieRecommendLevel from movie where isUpdateTags=0 order by tagstime desc";
                    dTable = MySqlHelper.ExecuteDataset(connectionString, strSQL).Tables[0];
                    strUpdate = "";
                    strID = "";
                    bChecked = true;
                    // When the movie table has no such rows, the whole body is skipped, including
                    // the remote call and the movie_m pass.
                    if (dTable.Rows.Count > 0)
                    {
                        Obdeza.Remoting.Hello remObject = (Obdeza.Remoting.Hello)Activator.GetObject(typeof(Obdeza.Remoting.Hello), tcpUrld);
                        b = remObject.GetMovieTagsNewbyted();
                        // The remote side returns bytes that MhPublic.GetBinaryUserData turns into
                        // a DataSet. Its first table is read through the columns id, tags,
                        // tagstime and MovieRecommendLevel. The same dTable2 is reused for
                        // movie_m.
                        dTable2 = MhPublic.GetBinaryUserData(b).Tables[0];

                        foreach (DataRow dr in dTable.Rows)
                        {
                            try
                            {
                                // The movieID value goes into the filter as quoted text with no
                                // escaping, unlike the IN lists built below.
                                foundRows = dTable2.Select("id='" + dr["movieID"].ToString() + "'");
                                if (foundRows.Length > 0)
                                {
                                    // Tags are compared after trimming, while tagstime and
                                    // MovieRecommendLevel are compared as raw strings. A row is
                                    // rewritten if any one of the three differs, and rows that
                                    // already match are left untouched.
                                    if (dr["tags"].ToString().Trim() != foundRows[0]["tags"].ToString().Trim() || dr["tagstime"].ToString() != foundRows[0]["tagstime"].ToString() || dr["MovieRecommendLevel"].ToString() != foundRows[0]["MovieRecommendLevel"].ToString())
                                    {
                                        // The statement is parameterized and stored in strUpdate,
                                        // so the catch below logs the SQL template without the
                                        // values.
                                        strUpdate = "update movie set tags=@tags,MovieRecommendLevel=@MovieRecommendLevel,tagstime=@tagstime where movieid=@movieid";
                                        MySqlHelper.ExecuteNonQuery(connectionString, strUpdate,
                                            new MySqlParameter("@tags", foundRows[0]["tags"].ToString().Trim()),
                                            new MySqlParameter("@MovieRecommendLevel", foundRows[0]["MovieRecommendLevel"].ToString().Trim()),
                                            new MySqlParameter("@tagstime", foundRows[0]["tagstime"].ToString().Trim()),
                                            new MySqlParameter("@movieid", dr["movieID"].ToString()));
                                    }

                                }
                                else
                                {
                                    // A local id missing from the remote list is collected,
                                    // escaped and quoted, for the level reset after the loop.
                                    strID += "'" + MySqlHelper.EscapeString(dr["movieid"].ToString()) + "'" + ",";
                                }


                            }
                            catch (Exception ex)
                            {
                                // One failed row is enough to clear bChecked. That cancels both
                                // the level reset and the SetValue call for this table, while rows
                                // already updated stay updated.
                                if (bChecked)
                                {
                                    bChecked = false;
                                }

                                using (StreamWriter sw2 = File.AppendText(Application.StartupPath + "\\Refreshtags.log"))
                                {
                                    sw2.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 更新标签错误 " + strUpdate.ToString());
                                    sw2.Flush();
                                    sw2.Close();
                                }
                            }
                        }
                        // The reset and the SetValue call run only if every row in the movie loop
                        // went through without an exception.
                        if (bChecked)
                        {
                            if (strID != "")
                            {
                                if (strID.EndsWith(","))
                                {
                                    strID = strID.TrimEnd(',');
                                }
                                // Movies the remote list no longer contains get
                                // MovieRecommendLevel 0, in one IN statement.
                                MySqlHelper.ExecuteNonQuery(connectionString, "update movie set MovieRecommendLevel=0 where movieid in (" + strID.ToString() + ")");

                            }
                            // The value "1" is stored under the key "MovieRecommendLevel". That is
                            // the same key GetMovieTags passes to MhPublic.GetXLInfo when it
                            // chooses between the full and the limited pass.
                            MhPublic.SetValue("MovieRecommendLevel", "1");
                        }


                        // The movie_m pass starts with a new local query and resets bChecked and
                        // strID, so the result of the movie pass does not carry over.
                        strSQL = "select movieid,tags,tagstime,MovieRecommendLevel from movie_m where isUpdateTags=0 order by tagstime desc";
                        dTable = MySqlHelper.ExecuteDataset(connectionString, strSQL).Tables[0];
                        bChecked = true;
                        strID = "";
                        foreach (DataRow dr in dTable.Rows)
                        {
                            try
                            {
                                foundRows = dTable2.Select("id='" + dr["movieID"].ToString() + "'");
                                if (foundRows.Length > 0)
                                {
                                    if (dr["tags"].ToString().Trim() != foundRows[0]["tags"].ToString().Trim() || dr["tagstime"].ToString() != foundRows[0]["tagstime"].ToString() || dr["MovieRecommendLevel"].ToString() != foundRows[0]["MovieRecommendLevel"].ToString())
                                    {

                                        strUpdate = "update movie_m set tags=@tags,MovieRecommendLevel=@MovieRecommendLevel,tagstime=@tagstime where movieid=@movieid";
                                        MySqlHelper.ExecuteNonQuery(connectionString, strUpdate,
                                            new MySqlParameter("@tags", foundRows[0]["tags"].ToString().Trim()),
                                            new MySqlParameter("@MovieRecommendLevel", foundRows[0]["MovieRecommendLevel"].ToString().Trim()),
                                            new MySqlParameter("@tagstime", foundRows[0]["tagstime"].ToString().Trim()),
                                            new MySqlParameter("@movieid", dr["movieID"].ToString()));

                                    }
                                }
                                else
                                {
                                    strID += "'" + MySqlHelper.EscapeString(dr["movieid"].ToString()) + "'" + ",";
                                }


                            }
                            catch (Exception ex)
                            {
                                if (bChecked)
                                {
                                    bChecked = false;
                                }
                                using (StreamWriter sw2 = File.AppendText(Application.StartupPath + "\\Refreshtags.log"))
                                {
                                    sw2.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 更新标签错误 " + strUpdate.ToString());
                                    sw2.Flush();
                                    sw2.Close();
                                }
                            }
                        }
                        if (bChecked)
                        {
                            if (strID != "")
                            {
                                if (strID.EndsWith(","))
                                {
                                    strID = strID.TrimEnd(',');
                                }
                                MySqlHelper.ExecuteNonQuery(connectionString, "update movie_m set MovieRecommendLevel=0 where movieid in (" + strID.ToString() + ")");

                            }
                            // Called again for movie_m, so after a clean run of both tables
                            // SetValue is called twice with the same key and value.
                            MhPublic.SetValue("MovieRecommendLevel", "1");
                        }
                        // The completion line is written whenever the remote data was fetched,
                        // even if some rows logged errors above.
                        using (StreamWriter swhh = File.AppendText(Application.StartupPath + "\\Refreshtags.log"))
                        {
                            swhh.WriteLine(DateTime.Now.ToString() + " 更新标签完成 ");
                            swhh.Flush();
                            swhh.Close();
                        }
                    }
                    bIsTagsRun = false;
                }
            }
            catch (Exception ex)
            {
                // File.CreateText replaces the file's contents, so after an outer failure
                // Refreshtags.log holds only this line. The per-row catches append instead.
                using (StreamWriter sw2 = File.CreateText(Application.StartupPath + "\\Refreshtags.log"))
                {
                    sw2.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "更新标签错误");
                    sw2.Flush();
                    sw2.Close();
                }
                bIsTagsRun = false;
            }
        }
        /// <summary>
        /// Full play-URL sync: inserts each remote row whose videoPlayUrl_ is not already present
        /// locally, and never updates existing rows. When no insert fails, it records "1" under the
        /// key "videoplayurllist" through MhPublic.SetValue.
        /// </summary>
        public static void GetvideoplayurllistA()
        {
            string strSQL;
            DataTable dTable;
            DataRow[] foundRows;
            string strID;
            bool bChecked;
            DataTable dTable2;
            byte[] b;
            try
            {
                // bIsUrlListRun is shared with Getvideoplayurllist, which can also call this
                // method after releasing the flag.
                if (!bIsUrlListRun)
                {

                    bIsUrlListRun = true;
                    // The whole local table is loaded once as the lookup set for videoPlayUrl_.
                    // Rows inserted during the loop are not added to it.
                    strSQL = "select * from videoplayurllist";
                    dTable = MySqlHelper.ExecuteDataset(connectionString, strSQL).Tables[0];

                    strID = "";


                    bChecked = true;

                    Obdeza.Remoting.Hello remObject = (Obdeza.Remoting.Hello)Activator.GetObject(typeof(Obdeza.Remoting.Hello), tcpUrld);
                    // This overload takes no argument, which sets it apart from the timestamped
                    // call in Getvideoplayurllist.
                    b = remObject.Getvideoplayurllistbyte();
                    dTable2 = MhPublic.GetBinaryUserData(b).Tables[0];

                    foreach (DataRow dr in dTable2.Rows)
                    {
                        try
                        {
                            // Remote and local rows are matched only on videoPlayUrl_. Other
                            // columns that differ are not compared.
                            foundRows = dTable.Select("videoPlayUrl_='" + dr["videoPlayUrl_"].ToString() + "'");
                            if (!(foundRows.Length > 0))
                            {
                                // All seven values are passed as parameters converted to strings,
                                // so a null remote column is stored as an empty string.
                                MySqlHelper.ExecuteNonQuery(connectionString, "insert into videoplayurllist(movieid,episode,videoUrl,videoPlayUrl,updateTime,webSite,videoPlayUrl_) values (@movieid,@episode,@videoUrl,@videoPlayUrl,@updateTime,@webSite,@videoPlayUrl_)",
                                    new MySqlParameter("@movieid", dr["movieid"].ToString()),
                                    new MySqlParameter("@episode", dr["episode"].ToString()),
                                    new MySqlParameter("@videoUrl", dr["videoUrl"].ToString()),
                                    new MySqlParameter("@videoPlayUrl", dr["videoPlayUrl"].ToString()),
                                    new MySqlParameter("@updateTime", dr["updateTime"].ToString()),
                                    new MySqlParameter("@webSite", dr["webSite"].ToString()),
                                    new MySqlParameter("@videoPlayUrl_", dr["videoPlayUrl_"].ToString()));

                            }


                        }
                        catch (Exception ex)
                        {
                            // A single failed insert clears bChecked, and then the
                            // "videoplayurllist" value is not written on this run.
                            if (bChecked)
                            {
                                bChecked = false;
                            }

                            using (StreamWriter sw2 = File.AppendText(Application.StartupPath + "\\Refreshtags.log"))
                            {
                                sw2.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 更新标签错误 " + strID.ToString());
                                sw2.Flush();
                                sw2.Close();
                            }
                        }
                    }

                    if (bChecked)
                    {

                        // Written only after a pass with no failed insert. That is the key
                        // Getvideoplayurllist passes to MhPublic.GetXLInfo to decide between this
                        // full pass and the limited one.
                        MhPublic.SetValue("videoplayurllist", "1");
                    }


                    using (StreamWriter swhh = File.AppendText(Application.StartupPath + "\\Refreshtags.log"))
                    {
                        swhh.WriteLine(DateTime.Now.ToString() + " 更新标签完成 ");
                        swhh.Flush();
                        swhh.Close();
                    }


                    bIsUrlListRun = false;
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw2 = File.CreateText(Application.StartupPath + "\\Refreshtags.log"))
                {
                    sw2.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "更新标签错误");
                    sw2.Flush();
                    sw2.Close();
                }
                bIsUrlListRun = false;
            }
        }

        /// <summary>
        /// Tag sync entry point. If MhPublic.GetXLInfo("MovieRecommendLevel") gives an empty
        /// string, or throws, it runs the full GetMovieTagsNew. Otherwise it asks the remote side
        /// only for tags newer than the local newest tagstime, then applies the same
        /// compare-and-update to movie and movie_m. This path neither resets missing ids to level 0
        /// nor calls SetValue.
        /// </summary>
        public static void GetMovieTags()
        {
            string xinfo = "";
            try
            {

                // Any exception from GetXLInfo is swallowed, which leaves xinfo empty and sends
                // the call down the full path.
                xinfo = MhPublic.GetXLInfo("MovieRecommendLevel");
            }
            catch
            {

            }
            if (xinfo == "")
            {
                // The full path is taken before this method checks bIsTagsRun. GetMovieTagsNew
                // checks the same flag itself.
                GetMovieTagsNew();
                return;
            }
            try
            {
                if (!bIsTagsRun)
                {

                    bIsTagsRun = true;
                    string strSQL = "select movieid,tags,tagstime,MovieRecommendLevel from movie where isUpdateTags=0 order by tagstime desc";
                    DataTable dTable = MySqlHelper.ExecuteDataset(connectionString, strSQL).Tables[0];
                    string strUpdate = "";
                    if (dTable.Rows.Count > 0)
                    {
                        // Rows are sorted by tagstime descending, so row 0 gives the largest
                        // tagstime under MySQL's ordering for that column. Its text is sent as it
                        // stands.
                        string chgtime = dTable.Rows[0]["tagstime"].ToString();

                        Obdeza.Remoting.Hello remObject = (Obdeza.Remoting.Hello)Activator.GetObject(typeof(Obdeza.Remoting.Hello), tcpUrld);
                        // GetMovieTagsNewd receives that text as its only argument. Its reply is
                        // decoded into dTable2 the same way as in the full pass.
                        byte[] b = remObject.GetMovieTagsNewd(chgtime);
                        DataTable dTable2 = MhPublic.GetBinaryUserData(b).Tables[0];

                        foreach (DataRow dr in dTable.Rows)
                        {
                            try
                            {
                                // Local rows with no match in the reply are skipped silently here,
                                // not collected for a reset.
                                DataRow[] foundRows = dTable2.Select("id='" + dr["movieID"].ToString() + "'");
                                if (foundRows.Length > 0)
                                {
                                    if (dr["tags"].ToString().Trim() != foundRows[0]["tags"].ToString().Trim() || dr["tagstime"].ToString() != foundRows[0]["tagstime"].ToString() || dr["MovieRecommendLevel"].ToString() != foundRows[0]["MovieRecommendLevel"].ToString())
                                    {
                                        strUpdate = "update movie set tags=@tags,MovieRecommendLevel=@MovieRecommendLevel,tagstime=@tagstime where movieid=@movieid";
                                        MySqlHelper.ExecuteNonQuery(connectionString, strUpdate,
                                            new MySqlParameter("@tags", foundRows[0]["tags"].ToString().Trim()),
                                            new MySqlParameter("@MovieRecommendLevel", foundRows[0]["MovieRecommendLevel"].ToString().Trim()),
                                            new MySqlParameter("@tagstime", foundRows[0]["tagstime"].ToString().Trim()),
                                            new MySqlParameter("@movieid", dr["movieID"].ToString()));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                using (StreamWriter sw2 = File.AppendText(Application.StartupPath + "\\Refreshtags.log"))
                                {
                                    sw2.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 更新标签错误 " + strUpdate.ToString());
                                    sw2.Flush();
                                    sw2.Close();
                                }
                            }
                        }
                        // movie_m is compared against the same reply, which was fetched with the
                        // timestamp from movie only. This whole step is skipped when movie has no
                        // isUpdateTags=0 rows.
                        strSQL = "select movieid,tags,tagstime,MovieRecommendLevel from movie_m where isUpdateTags=0 order by tagstime desc";
                        dTable = MySqlHelper.ExecuteDataset(connectionString, strSQL).Tables[0];
                        foreach (DataRow dr in dTable.Rows)
                        {
                            try
                            {
                                DataRow[] foundRows = dTable2.Select("id='" + dr["movieID"].ToString() + "'");
                                if (foundRows.Length > 0)
                                {
                                    if (dr["tags"].ToString().Trim() != foundRows[0]["tags"].ToString().Trim() || dr["tagstime"].ToString() != foundRows[0]["tagstime"].ToString() || dr["MovieRecommendLevel"].ToString() != foundRows[0]["MovieRecommendLevel"].ToString())
                                    {
                                        strUpdate = "update movie_m set tags=@tags,MovieRecommendLevel=@MovieRecommendLevel,tagstime=@tagstime where movieid=@movieid";
                                        MySqlHelper.ExecuteNonQuery(connectionString, strUpdate,
                                            new MySqlParameter("@tags", foundRows[0]["tags"].ToString().Trim()),
                                            new MySqlParameter("@MovieRecommendLevel", foundRows[0]["MovieRecommendLevel"].ToString().Trim()),
                                            new MySqlParameter("@tagstime", foundRows[0]["tagstime"].ToString().Trim()),
                                            new MySqlParameter("@movieid", dr["movieID"].ToString()));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                using (StreamWriter sw2 = File.AppendText(Application.StartupPath + "\\Refreshtags.log"))
                                {
                                    sw2.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 更新标签错误 " + strUpdate.ToString());
                                    sw2.Flush();
                                    sw2.Close();
                                }
                            }
                        }

                    }

                    bIsTagsRun = false;
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw2 = File.CreateText(Application.StartupPath + "\\Refreshtags.log"))
                {
                    sw2.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "更新标签错误");
                    sw2.Flush();
                    sw2.Close();
                }
                bIsTagsRun = false;
            }
        }

        /// <summary>
        /// Play-URL sync entry point. An empty result from MhPublic.GetXLInfo("videoplayurllist"),
        /// or an empty local table, leads to the full GetvideoplayurllistA. Otherwise it asks the
        /// remote side for rows after the newest local updateTime and writes each one with INSERT
        /// ... ON DUPLICATE KEY UPDATE.
        /// </summary>
        public static void Getvideoplayurllist()
        {
            string xinfo = "";
            try
            {
                // An exception here is swallowed, leaving xinfo empty, so the full pass runs.
                xinfo = MhPublic.GetXLInfo("videoplayurllist");
            }
            catch
            {

            }
            if (xinfo == "")
            {
                GetvideoplayurllistA();
                return;
            }

            try
            {
                if (!bIsUrlListRun)
                {

                    bIsUrlListRun = true;
                    // Rows are sorted by updateTime descending so row 0 below carries the newest
                    // timestamp.
                    string strSQL = "select * from videoplayurllist order by updateTime desc";
                    DataTable dTable = MySqlHelper.ExecuteDataset(connectionString, strSQL).Tables[0];

                    string strUpdate = "";
                    string strID = "";
                    // The flag is cleared before calling GetvideoplayurllistA. That method checks
                    // the same flag, and would return without work if it were still set.
                    if (dTable.Rows.Count == 0)
                    {
                        bIsUrlListRun = false;
                        GetvideoplayurllistA();
                        return;
                    }
                    // The newest local updateTime, as text, becomes the argument for the remote
                    // call.
                    string chgtime = dTable.Rows[0]["updateTime"].ToString();

                    Obdeza.Remoting.Hello remObject = (Obdeza.Remoting.Hello)Activator.GetObject(typeof(Obdeza.Remoting.Hello), tcpUrld);
                    // The same remote method as the full pass, called through the overload that
                    // takes the timestamp string.
                    byte[] b = remObject.Getvideoplayurllistbyte(chgtime);
                    DataTable dTable2 = MhPublic.GetBinaryUserData(b).Tables[0];

                    foreach (DataRow dr in dTable2.Rows)
                    {
                        try
                        {
                            // Which existing row gets updated depends on the unique keys defined
                            // on videoplayurllist. The update list rewrites every column except
                            // videoPlayUrl_, so on a duplicate the stored videoPlayUrl_ stays as
                            // it was.
                            MySqlHelper.ExecuteNonQuery(connectionString, "insert into videoplayurllist(movieid,episode,videoUrl,videoPlayUrl,updateTime,webSite,videoPlayUrl_) values (@movieid,@episode,@videoUrl,@videoPlayUrl,@updateTime,@webSite,@videoPlayUrl_) on DUPLICATE KEY UPDATE movieid=VALUES(movieid),episode=VALUES(episode),videoUrl=VALUES(videoUrl),updateTime=VALUES(updateTime),webSite=VALUES(webSite),videoPlayUrl=VALUES(videoPlayUrl)",
                                new MySqlParameter("@movieid", dr["movieid"].ToString()),
                                new MySqlParameter("@episode", dr["episode"].ToString()),
                                new MySqlParameter("@videoUrl", dr["videoUrl"].ToString()),
                                new MySqlParameter("@videoPlayUrl", dr["videoPlayUrl"].ToString()),
                                new MySqlParameter("@updateTime", dr["updateTime"].ToString()),
                                new MySqlParameter("@webSite", dr["webSite"].ToString()),
                                new MySqlParameter("@videoPlayUrl_", dr["videoPlayUrl_"].ToString()));
                        }
                        catch (Exception ex)
                        {
                            // strUpdate is never assigned in this method, so these log lines carry
                            // the message and the fixed text only.
                            using (StreamWriter sw2 = File.AppendText(Application.StartupPath + "\\Refreshtags.log"))
                            {
                                sw2.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 更新标签错误 " + strUpdate.ToString());
                                sw2.Flush();
                                sw2.Close();
                            }
                        }
                    }

                    // This path never calls MhPublic.SetValue, so only a clean full pass records
                    // the "videoplayurllist" value.
                    bIsUrlListRun = false;
                }
            }
            catch (Exception ex)
            {
                // As in the other outer catches, CreateText empties Refreshtags.log before writing
                // this line.
                using (StreamWriter sw2 = File.CreateText(Application.StartupPath + "\\Refreshtags.log"))
                {
                    sw2.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "更新标签错误");
                    sw2.Flush();
                    sw2.Close();
                }
                bIsUrlListRun = false;
            }
        }
    }
}
