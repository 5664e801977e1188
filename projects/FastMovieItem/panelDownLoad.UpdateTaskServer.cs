/*
 * Keeps local MySQL download task tables and movie recommendation levels in step with remote Hello
 * objects reached through .NET Remoting. UpDateTaskServer and UpDateTaskServerPhone pull a batch
 * of tasks from the server and deserialize it into a DataTable. Each task whose FileID is not yet
 * in downloadnew or downloadnew_m is inserted with State '0', then an MhPublic rule step for the
 * same table runs. tmUpdateTask_Tick starts background threads for the download task update and
 * for the tag and play-url refreshes, and tmUpdateServer_Tick logs a line and ends the
 * application. IsRefreshMovieRecommendLevel starts RefreshMovieRecommendLevel once, guarded by a
 * stored flag, and that method copies changed levels from the server into movie and movie_m.
 * Failures are written to log files and swallowed rather than raised to the caller.
 */
using System;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Data;
using System.IO;
using Obdeza.Remoting;
using System.Runtime.Remoting;
using System.Threading;
using System.Configuration.Install;
using FastMovieItem.AppCode;

namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        //获取任务列表

        private void UpDateTaskServer(int num)
        {
            // num is passed unchanged to GetSingleTaskNewd. The returned byte array is
            // deserialized by MhPublic.GetBinaryUserData, and its first table holds one row per
            // task. If the remote call or the deserialization throws, dtTask stays null. The first
            // foreach below then throws, control lands in the outermost catch, and
            // Rule_UpTo_downloadext is not run for that call.
            DataTable dtTask = null;
            byte[] getTaskByte = null;
            Hello hello = null;
            DataSet ds_Task = null;
            try
            {
                // Activator.GetObject only builds a remoting proxy for the URL in tcpTaskd and
                // does not contact the server, so a wrong or unreachable address first shows up
                // when GetSingleTaskNewd is called inside the inner try.
                hello = Activator.GetObject(typeof(Hello), tcpTaskd) as Hello;

                #region 更新任务列表
                try
                {
                    getTaskByte = hello.GetSingleTaskNewd(num);
                   
                    dtTask = MhPublic.GetBinaryUserData(getTaskByte).Tables[0];
                }
                catch (Exception ex)
                {
                    // Within this method each catch appends a different trailing literal after the
                    // exception message, and that literal is the only thing that tells these
                    // panelDownLoad.log lines apart.
                    StreamWriter sw = File.AppendText("panelDownLoad.log");
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdwsadsdde2a23423ssd");
                    sw.Flush();
                    sw.Close();
                sw.Dispose();
                }
                // This snapshot of every FileID already queued locally is read once, before the
                // loop. Rows inserted below are not added to it, so two rows with the same FileID
                // in one server batch are both inserted.
                ds_Task = MySqlHelper.ExecuteDataset(connectionString, "select FileID from downloadnew");
                // With an empty local table nothing could match, so every fetched row is inserted
                // without the Select lookup that the else branch performs.
                if (ds_Task.Tables[0].Rows.Count == 0)
                {
                    foreach (DataRow theRow in dtTask.Rows)
                    {
                        // as Byte[] yields null when the column holds DBNull or a non-binary
                        // value, and the blob parameter then carries null.
                        Byte[] tTorrent = theRow["Torrent"] as Byte[];

                        // A fresh array is built for each row because values are assigned in place
                        // by index. pars[0] to pars[12] below must stay aligned with the order of
                        // names in this list.
                        MySqlParameter[] pars = new MySqlParameter[] {
							new MySqlParameter("MovieID",MySqlDbType.String),
							new MySqlParameter("MovieName",MySqlDbType.String),
							new MySqlParameter("MovieClassID",MySqlDbType.String), 
							new MySqlParameter("Torrent",MySqlDbType.Blob),
							new MySqlParameter("TaskJoinTime",MySqlDbType.String),
							new MySqlParameter("FileID",MySqlDbType.String),
							new MySqlParameter("FileUrl",MySqlDbType.String),
							new MySqlParameter("RealName",MySqlDbType.String),
							new MySqlParameter("FileType",MySqlDbType.String),
							new MySqlParameter("MovieLevel",MySqlDbType.String),
                            new MySqlParameter("MovieAge",MySqlDbType.Int32),
							new MySqlParameter("MoviePlayer",MySqlDbType.String),
							new MySqlParameter("MovieAreaID",MySqlDbType.Int32)
							};
                        pars[0].Value = theRow["MovieID"].ToString().Trim();
                        pars[1].Value = theRow["MovieName"].ToString().Trim();
                        pars[2].Value = theRow["MovieClassID"].ToString().Trim();
                        pars[3].Value = tTorrent;
                        // The text is parsed with the current culture and rewritten as
                        // year-month-day with a 24-hour time and seconds, the form MySQL accepts
                        // for datetime text. This and the other conversions run outside the
                        // insert's try, so an unparseable value throws to the outer catch and the
                        // rest of the batch is not inserted.
                        pars[4].Value = Convert.ToDateTime(theRow["TaskJoinTime"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss");
                        pars[5].Value = theRow["FileID"].ToString().Trim();
                        // The FileUrl parameter fills the MovieFromUrl column in the INSERT, not a
                        // column named FileUrl.
                        pars[6].Value = theRow["FileUrl"].ToString().Trim();
                        pars[7].Value = theRow["RealName"].ToString().Trim();
                        pars[8].Value = theRow["FileType"].ToString().Trim();
                        pars[9].Value = theRow["MovieLevel"].ToString().Trim();
                        pars[10].Value = theRow["MovieAge"].ToString().Trim();
                        pars[11].Value = theRow["MoviePlayer"].ToString().Trim();
                        pars[12].Value = theRow["MovieAreaID"].ToString().Trim();


                        try
                        {
                           
                            // State is written as the literal '0' for every new task. It is never
                            // taken from the server row.
                            MySqlHelper.ExecuteNonQuery(connectionString, "insert into downloadnew(MovieID,MovieName,MovieClassID,Torrent,State,TaskJoinTime,FileID,MovieFromUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID) values(?MovieID,?MovieName,?MovieClassID,?Torrent,'0',?TaskJoinTime,?FileID,?FileUrl,?RealName,?FileType,?MovieLevel,?MovieAge,?MoviePlayer,?MovieAreaID)", pars);
                        }
                        catch (Exception ex)
                        {
                            StreamWriter sw = File.AppendText("panelDownLoad.log");
                            sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffw1sdfdf1sd");
                            sw.Flush();
                            sw.Close();
                            sw.Dispose();
                        }

                    }
                }
                else
                {
                    // Reused across iterations. It only ever holds the matches for the current
                    // row's FileID.
                    DataRow[] Rows1 = null;
                    foreach (DataRow theRow in dtTask.Rows)
                    {
                        // Lower-case "torrent" still finds the Torrent column, because DataRow
                        // lookup by name is case-insensitive when no two columns differ only by
                        // case.
                        Byte[] tTorrent = theRow["torrent"] as Byte[];

                        MySqlParameter[] pars = new MySqlParameter[] {
							new MySqlParameter("MovieID",MySqlDbType.String),
							new MySqlParameter("MovieName",MySqlDbType.String),
							new MySqlParameter("MovieClassID",MySqlDbType.String), 
							new MySqlParameter("Torrent",MySqlDbType.Blob),
							new MySqlParameter("TaskJoinTime",MySqlDbType.String),
							new MySqlParameter("FileID",MySqlDbType.String),
							new MySqlParameter("FileUrl",MySqlDbType.String),
							new MySqlParameter("RealName",MySqlDbType.String),
							new MySqlParameter("FileType",MySqlDbType.String),
							new MySqlParameter("MovieLevel",MySqlDbType.String),
                            new MySqlParameter("MovieAge",MySqlDbType.Int32),
							new MySqlParameter("MoviePlayer",MySqlDbType.String),
							new MySqlParameter("MovieAreaID",MySqlDbType.Int32)
							};
                        pars[0].Value = theRow["MovieID"].ToString().Trim();
                        pars[1].Value = theRow["MovieName"].ToString().Trim();
                        pars[2].Value = theRow["MovieClassID"].ToString().Trim();
                        pars[3].Value = tTorrent;
                        pars[4].Value = Convert.ToDateTime(theRow["TaskJoinTime"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss");
                        pars[5].Value = theRow["FileID"].ToString().Trim();
                        pars[6].Value = theRow["FileUrl"].ToString().Trim();
                        pars[7].Value = theRow["RealName"].ToString().Trim();
                        pars[8].Value = theRow["FileType"].ToString().Trim();
                        pars[9].Value = theRow["MovieLevel"].ToString().Trim();
                        pars[10].Value = theRow["MovieAge"].ToString().Trim();
                        pars[11].Value = theRow["MoviePlayer"].ToString().Trim();
                        pars[12].Value = theRow["MovieAreaID"].ToString().Trim();
                        try
                        {

                            // DataTable.Select parses an expression string, so single quotes in
                            // the FileID are doubled to keep the literal intact. For example, ab'c
                            // becomes FileID='ab''c'.
                            Rows1 = ds_Task.Tables[0].Select("FileID='" + theRow["FileID"].ToString().Replace("'", "''") + "'");
                            // Only a FileID absent from the snapshot is inserted. A match skips
                            // the row without logging anything.
                            if (Rows1.Length == 0)
                            {
                                try
                                {
                                    MySqlHelper.ExecuteNonQuery(connectionString, "insert into downloadnew(MovieID,MovieName,MovieClassID,Torrent,State,TaskJoinTime,FileID,MovieFromUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID) values(?MovieID,?MovieName,?MovieClassID,?Torrent,'0',?TaskJoinTime,?FileID,?FileUrl,?RealName,?FileType,?MovieLevel,?MovieAge,?MoviePlayer,?MovieAreaID)", pars);
                                }
                                catch (Exception ex)
                                {
                                    StreamWriter sw = File.AppendText("panelDownLoad.log");
                                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "w24df23d");
                                    sw.Flush();
                                    sw.Close();
                                    sw.Dispose();
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            // Reached when the Select expression itself fails. The row is skipped
                            // and the loop continues with the next task.
                            StreamWriter sw = File.AppendText("panelDownLoad.log");
                            sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsds23414sdddsdffsdfd34sdfd32a23423ssd");
                            sw.Flush();
                            sw.Close();
                            sw.Dispose();
                        }
                    }
                }
                // These two steps run only when everything above completed without reaching the
                // outer catch.
                hello = null;
                ds_Task.Dispose();
                #endregion
                try
                {
                    // Called only after the whole insert pass has finished, with false as its
                    // argument. A failure here is logged under its own catch and leaves the
                    // inserted rows in place.
                    MhPublic.Rule_UpTo_downloadext(false);
                }
                catch (Exception ex)
                {
                    StreamWriter sw = File.AppendText("panelDownLoad.log");
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefssd");
                    sw.Flush();
                    sw.Close();
                    sw.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Catches what the inner handlers do not: a failed local FileID query, a null
                // dtTask, or a conversion error while building parameters. In every such case the
                // rule step above is skipped.
                StreamWriter sw = File.AppendText("panelDownLoad.log");
                sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsds2341fffsdsdffsdfsdf2sdf34fs234sdfd32a23423ssd");
                sw.Flush();
                sw.Close();
                sw.Dispose();
            }
        }

        /// <summary>
        /// Follows the same flow as UpDateTaskServer for the phone tables: a proxy from
        /// tcpTaskPhone, GetSingleTaskNewdPhone, the local table downloadnew_m, and
        /// Rule_UpTo_downloadextPhone afterwards. A change to the column list or parameter mapping
        /// has to be made in all four INSERT statements, across both methods and both branches, to
        /// keep them identical apart from the table name.
        /// </summary>
        private void UpDateTaskServerPhone(int num)
        {
            DataTable dtTask = null;
            byte[] getTaskByte = null;
            Hello hello = null;
            DataSet ds_Task = null;
            try
            {
                hello = Activator.GetObject(typeof(Hello), tcpTaskPhone) as Hello;

                #region 更新任务列表
                try
                {
                    getTaskByte = hello.GetSingleTaskNewdPhone(num);
                   
                    dtTask = MhPublic.GetBinaryUserData(getTaskByte).Tables[0];
                }
                catch (Exception ex)
                {
                    // These log literals are the same ones UpDateTaskServer writes, and both
                    // methods use panelDownLoad.log, so a line in that log does not show which
                    // method wrote it.
                    StreamWriter sw = File.AppendText("panelDownLoad.log");
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdwsadsdde2a23423ssd");
                    sw.Flush();
                    sw.Close();
                sw.Dispose();
                }
                // The duplicate check looks at the phone table only. A FileID already present in
                // downloadnew does not stop an insert here.
                ds_Task = MySqlHelper.ExecuteDataset(connectionString, "select FileID from downloadnew_m");
                if (ds_Task.Tables[0].Rows.Count == 0)
                {
                    foreach (DataRow theRow in dtTask.Rows)
                    {
                        Byte[] tTorrent = theRow["Torrent"] as Byte[];

                        MySqlParameter[] pars = new MySqlParameter[] {
							new MySqlParameter("MovieID",MySqlDbType.String),
							new MySqlParameter("MovieName",MySqlDbType.String),
							new MySqlParameter("MovieClassID",MySqlDbType.String), 
							new MySqlParameter("Torrent",MySqlDbType.Blob),
							new MySqlParameter("TaskJoinTime",MySqlDbType.String),
							new MySqlParameter("FileID",MySqlDbType.String),
							new MySqlParameter("FileUrl",MySqlDbType.String),
							new MySqlParameter("RealName",MySqlDbType.String),
							new MySqlParameter("FileType",MySqlDbType.String),
							new MySqlParameter("MovieLevel",MySqlDbType.String),
                            new MySqlParameter("MovieAge",MySqlDbType.Int32),
							new MySqlParameter("MoviePlayer",MySqlDbType.String),
							new MySqlParameter("MovieAreaID",MySqlDbType.Int32)
							};
                        pars[0].Value = theRow["MovieID"].ToString().Trim();
                        pars[1].Value = theRow["MovieName"].ToString().Trim();
                        pars[2].Value = theRow["MovieClassID"].ToString().Trim();
                        pars[3].Value = tTorrent;
                        // As in the desktop method, a bad TaskJoinTime throws outside the insert's
                        // try and ends the pass for the remaining rows.
                        pars[4].Value = Convert.ToDateTime(theRow["TaskJoinTime"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss");
                        pars[5].Value = theRow["FileID"].ToString().Trim();
                        pars[6].Value = theRow["FileUrl"].ToString().Trim();
                        pars[7].Value = theRow["RealName"].ToString().Trim();
                        pars[8].Value = theRow["FileType"].ToString().Trim();
                        pars[9].Value = theRow["MovieLevel"].ToString().Trim();
                        pars[10].Value = theRow["MovieAge"].ToString().Trim();
                        pars[11].Value = theRow["MoviePlayer"].ToString().Trim();
                        pars[12].Value = theRow["MovieAreaID"].ToString().Trim();


                        try
                        {

                            MySqlHelper.ExecuteNonQuery(connectionString, "insert into downloadnew_m(MovieID,MovieName,MovieClassID,Torrent,State,TaskJoinTime,FileID,MovieFromUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID) values(?MovieID,?MovieName,?MovieClassID,?Torrent,'0',?TaskJoinTime,?FileID,?FileUrl,?RealName,?FileType,?MovieLevel,?MovieAge,?MoviePlayer,?MovieAreaID)", pars);
                        }
                        catch (Exception ex)
                        {
                            StreamWriter sw = File.AppendText("panelDownLoad.log");
                            sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffw1sdfdf1sd");
                            sw.Flush();
                            sw.Close();
                            sw.Dispose();
                        }

                    }
                }
                else
                {
                    DataRow[] Rows1 = null;
                    foreach (DataRow theRow in dtTask.Rows)
                    {
                        Byte[] tTorrent = theRow["torrent"] as Byte[];

                        MySqlParameter[] pars = new MySqlParameter[] {
							new MySqlParameter("MovieID",MySqlDbType.String),
							new MySqlParameter("MovieName",MySqlDbType.String),
							new MySqlParameter("MovieClassID",MySqlDbType.String), 
							new MySqlParameter("Torrent",MySqlDbType.Blob),
							new MySqlParameter("TaskJoinTime",MySqlDbType.String),
							new MySqlParameter("FileID",MySqlDbType.String),
							new MySqlParameter("FileUrl",MySqlDbType.String),
							new MySqlParameter("RealName",MySqlDbType.String),
							new MySqlParameter("FileType",MySqlDbType.String),
							new MySqlParameter("MovieLevel",MySqlDbType.String),
                            new MySqlParameter("MovieAge",MySqlDbType.Int32),
							new MySqlParameter("MoviePlayer",MySqlDbType.String),
							new MySqlParameter("MovieAreaID",MySqlDbType.Int32)
							};
                        pars[0].Value = theRow["MovieID"].ToString().Trim();
                        pars[1].Value = theRow["MovieName"].ToString().Trim();
                        pars[2].Value = theRow["MovieClassID"].ToString().Trim();
                        pars[3].Value = tTorrent;
                        pars[4].Value = Convert.ToDateTime(theRow["TaskJoinTime"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss");
                        pars[5].Value = theRow["FileID"].ToString().Trim();
                        pars[6].Value = theRow["FileUrl"].ToString().Trim();
                        pars[7].Value = theRow["RealName"].ToString().Trim();
                        pars[8].Value = theRow["FileType"].ToString().Trim();
                        pars[9].Value = theRow["MovieLevel"].ToString().Trim();
                        pars[10].Value = theRow["MovieAge"].ToString().Trim();
                        pars[11].Value = theRow["MoviePlayer"].ToString().Trim();
                        pars[12].Value = theRow["MovieAreaID"].ToString().Trim();
                        try
                        {

                            // Uses the same quote-doubled FileID lookup as the desktop method,
                            // matched against the downloadnew_m snapshot taken before the loop.
                            Rows1 = ds_Task.Tables[0].Select("FileID='" + theRow["FileID"].ToString().Replace("'", "''") + "'");
                            if (Rows1.Length == 0)
                            {
                                try
                                {
                                    MySqlHelper.ExecuteNonQuery(connectionString, "insert into downloadnew_m(MovieID,MovieName,MovieClassID,Torrent,State,TaskJoinTime,FileID,MovieFromUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID) values(?MovieID,?MovieName,?MovieClassID,?Torrent,'0',?TaskJoinTime,?FileID,?FileUrl,?RealName,?FileType,?MovieLevel,?MovieAge,?MoviePlayer,?MovieAreaID)", pars);
                                }
                                catch (Exception ex)
                                {
                                    StreamWriter sw = File.AppendText("panelDownLoad.log");
                                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "w24df23d");
                                    sw.Flush();
                                    sw.Close();
                                    sw.Dispose();
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            StreamWriter sw = File.AppendText("panelDownLoad.log");
                            sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsds23414sdddsdffsdfd34sdfd32a23423ssd");
                            sw.Flush();
                            sw.Close();
                            sw.Dispose();
                        }
                    }
                }
                hello = null;
                ds_Task.Dispose();
                #endregion
                try
                {
                    // Runs only when the fetch, the snapshot query and the insert pass all got
                    // through without reaching the outer catch.
                    MhPublic.Rule_UpTo_downloadextPhone(false);
                }
                catch (Exception ex)
                {
                    StreamWriter sw = File.AppendText("panelDownLoad.log");
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefssd");
                    sw.Flush();
                    sw.Close();
                    sw.Dispose();
                }
            }
            catch (Exception ex)
            {
                StreamWriter sw = File.AppendText("panelDownLoad.log");
                sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsds2341fffsdsdffsdfsdf2sdf34fs234sdfd32a23423ssd");
                sw.Flush();
                sw.Close();
                sw.Dispose();
            }
        }

        /// <summary>
        /// Appends a start line to UpdateServer.log and then calls Application.Exit, which closes
        /// the forms and message loops. The background threads from tmUpdateTask_Tick do not keep
        /// the process alive after that.
        /// </summary>
        private void tmUpdateServer_Tick(object sender, EventArgs e)
        {
            using (StreamWriter sw2 = File.AppendText("UpdateServer.log"))
            {
                sw2.WriteLine(DateTime.Now.ToString() + " UpdateServer开始");
                sw2.Flush();
                sw2.Close();
            }

            Application.Exit();
        }

        public void tmUpdateTask_Tick(object sender, EventArgs e)
        {

            // Each tick starts two new threads and returns at once. It does not wait for them or
            // check whether threads from an earlier tick are still running, so slow runs can
            // overlap.
            try
            {
                System.Threading.Thread myThread = new System.Threading.Thread(new System.Threading.ThreadStart(UpdateDownloadTask));
                // Because this is a background thread, the process can end while it is still
                // working, for example after tmUpdateServer_Tick calls Application.Exit.
                myThread.IsBackground = true;
                if (myThread.IsAlive)
                {
                    myThread.Abort();
                }
                myThread.Start();

                //更新影片标签中含有子标签的标签信息
                //更新影片播放地址列表: after the tags on the same thread (as OperateDataBase runs them), since both
                //write Refreshtags.log and a second writer's failure there ends the program
                System.Threading.Thread myThread_MovieTags = new System.Threading.Thread(delegate () { GetMovieTags(); Getvideoplayurllist(); });
                // Also a background thread. The tag and play-url refreshes run one after the other
                // inside it, never in parallel with each other.
                myThread_MovieTags.IsBackground = true;
                if (myThread_MovieTags.IsAlive)
                {
                    myThread_MovieTags.Abort();
                }
                myThread_MovieTags.Start();

            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText("panelDownLoad.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffw341243f32a23423ssd");
                    sw.Flush();
                    sw.Close();
                }
                // The test is on the message text, not the exception type. An
                // OutOfMemoryException's default message names its type, so this matches and ends
                // the application, while any other failure is only logged.
                if (ex.Message.Contains("System.OutOfMemoryException"))
                {
                    Application.Exit();
                }

            }
        }

        private void IsRefreshMovieRecommendLevel()
        {

            // Starts RefreshMovieRecommendLevel at most once per stored flag. When GetXLInfo
            // returns nothing or throws, the job starts on a background thread and the flag is set
            // to "1". Later calls then find it set and do nothing.
            try
            {
                //检查此任务是否执行

                string isRe = "";

                // A failed read is swallowed and leaves isRe empty, which counts the same as the
                // flag never having been set.
                try
                {
                    isRe = MhPublic.GetXLInfo("RefreshMovieRecommendLevel");
                }
                catch
                {
                }

                if (isRe == "")
                {

                    try
                    {
                        Thread threadOne = new Thread(RefreshMovieRecommendLevel);
                        threadOne.IsBackground = true;
                        threadOne.Start();
                    }
                    catch
                    {
                    }
                    // The flag is stored right after Start, before the refresh has done any work,
                    // and also when Start itself threw. If the process ends mid-refresh, later
                    // calls will not start it again.
                    MhPublic.SetValue("RefreshMovieRecommendLevel", "1");
                }
            }
            catch (Exception ex)
            {
                // CreateText overwrites EnableDown.log, so only the latest failure from this
                // method is kept there.
                using (StreamWriter sw = File.CreateText("EnableDown.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "fasdsdf");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        public void RefreshMovieRecommendLevel()
        {

            // Compares each non-deleted movie's stored recommend level with the server's value
            // from GetMovieRecommendLeveld and writes the server value back when they differ. It
            // does this first for movie and then for movie_m, using one proxy from tcpUrld for
            // both passes.
            try
            {
                string sqlS = "select movieid,tagstime,MovieRecommendLevel from movie where isdelete=0";
                // The whole table is loaded in one query and the server is called once per row, so
                // a run takes longer the more non-deleted movies there are.
                DataTable dtMovie = MySqlHelper.ExecuteDataset(connectionString, sqlS).Tables[0];
                string sqlU = "";
                string movieid = "";
                Hello hello = Activator.GetObject(typeof(Hello), tcpUrld) as Hello;
                if (dtMovie.Rows.Count > 0)
                {
                    DataSet dsMovieRecommendLevel=null;
                    foreach (DataRow Dr in dtMovie.Rows)
                    {
                        try{
                        movieid = Dr["movieid"].ToString();
                        dsMovieRecommendLevel = hello.GetMovieRecommendLeveld(movieid);
                        // The server result is used only when it is non-null and its first row
                        // carries a non-blank level. An empty result table makes Rows[0] throw,
                        // and the per-row catch logs that and moves on to the next movie.
                        if (dsMovieRecommendLevel != null && dsMovieRecommendLevel.Tables[0].Rows[0]["MovieRecommendLevel"].ToString().Trim()!="")
                        {
                            // The compare uses the raw strings, but the update writes the trimmed
                            // server value. For example, a server " 3" against a stored "3" counts
                            // as different, and the row is set to "3".
                            if (Dr["MovieRecommendLevel"].ToString() != dsMovieRecommendLevel.Tables[0].Rows[0]["MovieRecommendLevel"].ToString())
                            {
                                sqlU = "update movie set MovieRecommendLevel=?MovieRecommendLevel where movieid=?movieid";
                                // The level and the movie id go in as parameters, so neither needs
                                // quote escaping here.
                                MySqlHelper.ExecuteNonQuery(connectionString, sqlU, new MySqlParameter("MovieRecommendLevel", dsMovieRecommendLevel.Tables[0].Rows[0]["MovieRecommendLevel"].ToString().Trim()), new MySqlParameter("movieid", movieid));
                            }
                        }
                        }
                        catch (Exception ex)
                        {
                                // Per-row failures are appended and the loop carries on with the
                                // next movie. This log path is built from Application.StartupPath,
                                // while the other logs in this class use relative names.
                                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\RefreshMovieRecommendLevel.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 更新级别错误 ");
                                    sw.Flush();
                                    sw.Close();
                                }
                        }
                    }
                }
                // The second pass repeats the compare-and-update for movie_m with the same proxy
                // and the same GetMovieRecommendLeveld call, keyed by movieid.
                sqlS = "select movieid,tagstime,MovieRecommendLevel from movie_m where isdelete=0";
                dtMovie = MySqlHelper.ExecuteDataset(connectionString, sqlS).Tables[0];
                movieid="";
                if (dtMovie.Rows.Count > 0)
                {
                    DataSet dsMovieRecommendLevel = null;
                    foreach (DataRow Dr in dtMovie.Rows)
                    {
                        try
                        {
                            movieid = Dr["movieid"].ToString();
                            dsMovieRecommendLevel = hello.GetMovieRecommendLeveld(movieid);
                            if (dsMovieRecommendLevel != null && dsMovieRecommendLevel.Tables[0].Rows[0]["MovieRecommendLevel"].ToString().Trim() != "")
                            {
                                if (Dr["MovieRecommendLevel"].ToString() != dsMovieRecommendLevel.Tables[0].Rows[0]["MovieRecommendLevel"].ToString())
                                {
                                    sqlU = "update movie_m set MovieRecommendLevel=?MovieRecommendLevel where movieid=?movieid";
                                    MySqlHelper.ExecuteNonQuery(connectionString, sqlU, new MySqlParameter("MovieRecommendLevel", dsMovieRecommendLevel.Tables[0].Rows[0]["MovieRecommendLevel"].ToString().Trim()), new MySqlParameter("movieid", movieid));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\RefreshMovieRecommendLevel.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 更新级别错误m ");
                                sw.Flush();
                                sw.Close();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only failures outside the per-row try reach here, such as a failed select or
                // proxy creation, and a failure in the movie pass also skips the movie_m pass.
                // CreateText truncates RefreshMovieRecommendLevel.log, which discards the per-row
                // lines appended earlier in the run.
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\RefreshMovieRecommendLevel.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "更新级别错误");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
    }
}
