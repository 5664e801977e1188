/*
 * Shuts down torrent downloader handles held in the panel's in-memory task tables and writes the
 * resulting row state back to MySQL. The closing methods select rows with a non-zero mh handle
 * from dtAllTask, dtPhone or dtFinish. For each row they adjust State and ifpause, call
 * UPDownloadedTo150, remove the torrent hash from FTKernelAPI, release and close the downloader,
 * then zero mh. UpdateDB and UpdateDBPhone then push State, size, rate, pause flag, path and a
 * fresh FinishTime to downloadnew or downloadnew_m, keyed by fileid. Most steps catch their own
 * errors and append them to log files in the startup folder, so one failing row or call does not
 * stop the others; an external-component exception from Release exits the application.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using MySql.Data; 
using System.IO.Compression;
using System.Data.SqlClient;
namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        /// <summary>
        /// Writes each row back to the downloadnew table, one UPDATE per row matched on fileid. It
        /// returns true when every row was written, including an empty array. It returns false on
        /// the first failure, which leaves the rows after it unwritten while earlier updates stay
        /// committed.
        /// </summary>
        private bool UpdateDB(DataRow[] drs)
        {
            try
            {
                foreach (DataRow dr in drs)
                {
                    // A fresh parameter set is built for each row, so values from one row never
                    // carry into the next statement.
                    MySqlParameter[] paras = new MySqlParameter[]{
                new MySqlParameter("State",MySqlDbType.VarChar),
                new MySqlParameter("MovieSize",MySqlDbType.VarChar),
                new MySqlParameter("MovieRate",MySqlDbType.VarChar),
                new MySqlParameter("FinishTime",MySqlDbType.DateTime),
                new MySqlParameter("fileid",MySqlDbType.VarChar),
                new MySqlParameter("IfPause",MySqlDbType.VarChar),
                new MySqlParameter("MovieUrl",MySqlDbType.VarChar)
            };
                    // A State of "1" is turned into "0" in the DataRow itself, not only in the
                    // parameter, so the in-memory table matches what is stored. For example, a row
                    // at "1" is saved as "0", and a row at "4" is saved unchanged.
                    if (dr["State"].ToString().Trim() == "1")
                    {
                        dr["State"] = "0";
                    }
                    paras[0].Value = dr["State"].ToString();
                    paras[1].Value = dr["MovieSize"].ToString();
                    paras[2].Value = dr["MovieRate"].ToString();
                    // FinishTime is always the moment of this save, formatted as a MySQL datetime
                    // string; any FinishTime value in the row is ignored.
                    paras[3].Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    paras[4].Value = dr["fileid"].ToString();
                    paras[5].Value = dr["IfPause"].ToString();
                    paras[6].Value = dr["MovieUrl"].ToString();
                    try
                    {
                        // MySQL parameters use the ?Name prefix, and each name here must match one
                        // entry in paras. The column values go in as parameters rather than being
                        // joined into the SQL text.
                        MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set State=?State,MovieSize=?MovieSize,MovieRate=?MovieRate,FinishTime=?FinishTime,IfPause=?IfPause,MovieUrl=?MovieUrl where fileid = ?fileid", paras);
                    }
                    catch (Exception ex)
                    {
                        // Logging a failure opens the log in append mode, writes one timestamped
                        // line and closes it, so each error is saved to disk at once.
                        StreamWriter sr = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                        sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "panelDownload.cs19");
                        sr.Flush();
                        sr.Close();
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Reached when reading a row fails, for example when a column named above is
                // missing from the table, before any SQL for that row runs.
                StreamWriter sr = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "updatedb");
                sr.Flush();
                sr.Close();                
                return false;
            }
        }

        /// <summary>
        /// Same per-row update as UpdateDB, including the State "1" to "0" change and the early
        /// false on the first failure. It targets downloadnew_m and logs to panelDownloadm.log, and
        /// it is used for rows that come from dtPhone.
        /// </summary>
        private bool UpdateDBPhone(DataRow[] drs)
        {
            try
            {
                foreach (DataRow dr in drs)
                {
                    MySqlParameter[] paras = new MySqlParameter[]{
                new MySqlParameter("State",MySqlDbType.VarChar),
                new MySqlParameter("MovieSize",MySqlDbType.VarChar),
                new MySqlParameter("MovieRate",MySqlDbType.VarChar),
                new MySqlParameter("FinishTime",MySqlDbType.DateTime),
                new MySqlParameter("fileid",MySqlDbType.VarChar),
                new MySqlParameter("IfPause",MySqlDbType.VarChar),
                new MySqlParameter("MovieUrl",MySqlDbType.VarChar)
            };
                    if (dr["State"].ToString().Trim() == "1")
                    {
                        dr["State"] = "0";
                    }
                    paras[0].Value = dr["State"].ToString();
                    paras[1].Value = dr["MovieSize"].ToString();
                    paras[2].Value = dr["MovieRate"].ToString();
                    paras[3].Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    paras[4].Value = dr["fileid"].ToString();
                    paras[5].Value = dr["IfPause"].ToString();
                    paras[6].Value = dr["MovieUrl"].ToString();
                    try
                    {
                        MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew_m set State=?State,MovieSize=?MovieSize,MovieRate=?MovieRate,FinishTime=?FinishTime,IfPause=?IfPause,MovieUrl=?MovieUrl where fileid = ?fileid", paras);
                    }
                    catch (Exception ex)
                    {
                        StreamWriter sr = File.AppendText(Application.StartupPath + "\\panelDownloadm.log");
                        sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "panelDownload.cs19");
                        sr.Flush();
                        sr.Close();
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                StreamWriter sr = File.AppendText(Application.StartupPath + "\\panelDownloadm.log");
                sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "updatedb");
                sr.Flush();
                sr.Close();
                return false;
            }
        }
        /// <summary>
        /// Closes every open downloader in dtAllTask and then dtPhone, persists their rows, and
        /// runs the two finish handlers. When b is true it also rebuilds the UDPT context. All
        /// exceptions end in OnCloseDownloader.log, and the caller gets no result.
        /// </summary>
        public void OnCloseDownloader(bool b)
        {
            try
            {
                if (dtAllTask != null)
                {
                    // The pass counter limits the retry loop to three passes over the table.
                    int a = 0;
                    // The two handles are freed before any downloader is released. HandleFree
                    // swallows its own errors, so a handle that is already freed does not stop the
                    // shutdown.
                    HandleFree();
                    
                    while (a < 3)
                    {
                        a++;
                    // Each pass selects only rows whose mh is not '0'. A row that is fully
                    // processed has mh set to 0, so it drops out of later passes. Rows still
                    // selected on a later pass, such as ones whose mh cannot be parsed, are
                    // visited again, up to three times. An empty selection ends the loop at once.
                    DataRow[] drAlls = dtAllTask.Select("mh<>'0'");
                    if (drAlls.Length > 0)
                    {
                        foreach (DataRow drAll in drAlls)
                        {
                            try
                            {
                                // A row whose mh reads as 0, or fails to parse as an unsigned
                                // integer, is skipped without any release or DB update in this
                                // pass. It is still part of drAlls, so UpdateDB below still writes
                                // it back.
                                if (0 == Convert.ToUInt32(drAll["mh"].ToString()))
                                {
                                    continue;
                                }
                            }
                            catch
                            {
                                continue;
                            }
                            try
                            {
                                // Rows not in State "4" are reset to State "0", and their ifpause
                                // is raised to at least 8. For example, "" or "3" becomes "8",
                                // while "9" stays "9". Rows in State "4" keep both values and skip
                                // UPDownloadedTo150.
                                if (drAll["State"].ToString() != "4")
                                {
                                    drAll["State"] = "0";
                                    // If ifpause is not a number, int.Parse throws here. The catch
                                    // below logs it, State has already been set to "0", and
                                    // UPDownloadedTo150 is skipped for that row.
                                    if (drAll["ifpause"].ToString() == "" || int.Parse(drAll["ifpause"].ToString()) < 8)
                                    {
                                        drAll["ifpause"] = "8";
                                    }
                                    // This call takes the downloader handle and runs before
                                    // FTK_Downloader_Release further down, while the handle has
                                    // not yet been released.
                                    this.UPDownloadedTo150(Convert.ToUInt32(drAll["mh"].ToString()));
                                }
                            }
                            catch (Exception ex)
                            {
                                StreamWriter sr = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log");
                                sr.WriteLine(System.DateTime.Now.ToString()+" "+ex.Message + "下载完入服务库出错");
                                sr.Flush();
                                sr.Close();                            
                            }
                            try
                            {
                                // The torrent's SHA1 is removed from the kernel's global list
                                // before the downloader is released. Its own try keeps a failure
                                // here from stopping the release.
                                FTKernelAPI.FTK_GlobalVar_RemoveTorrentSHA1(drAll["SHA1"].ToString());
                            }
                            catch (Exception ex)
                            {
                                StreamWriter sr = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log");
                                sr.WriteLine(System.DateTime.Now.ToString()+" "+ex.Message
                                    + " "+drAll["movieurl"].ToString()+" "+ drAll["SHA1"].ToString() +" RemoveTorrent错误");
                                sr.Flush();
                                sr.Close();                            
                            }
                            // A file named OnClose.log in the startup folder is deleted below only
                            // if Release returns without throwing.
                            setDeleteLog("OnClose.log", drAll["movieurl"].ToString());
                            try
                            {
                                // If Release throws, the catch below sets mh to 0 and logs the
                                // failure. It exits the application when the message is the
                                // external-component exception text, in either Chinese or English.
                                FTKernelAPI.FTK_Downloader_Release(Convert.ToUInt32(drAll["mh"].ToString()));
                                if (File.Exists(Application.StartupPath + "\\OnClose.log"))
                                {
                                    try
                                    {
                                        File.Delete(Application.StartupPath + "\\OnClose.log");
                                    }
                                    catch (Exception ex)
                                    {
                                        StreamWriter sr = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                                        sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message+ " sadfsdfdeleteeoncolose");
                                        sr.Flush();
                                        sr.Close();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                StreamWriter sr = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log");
                                sr.WriteLine(System.DateTime.Now.ToString()+" "+ex.Message + " "+drAll["MovieUrl"].ToString()+" "+drAll["mh"].ToString()+ " Release错误");
                                sr.Flush();
                                sr.Close();                                   
                                // mh is zeroed before the Close call below, so after a failed
                                // Release, FTK_Downloader_Close receives 0 for this row.
                                drAll["mh"] = 0;
                                if (ex.Message.Contains("外部组件发生异常")
                                    || ex.Message.Contains("External component has thrown an exception"))
                                {
                                    Application.Exit();
                                }
                            }
                            try
                            {
                                // Close runs whether or not Release succeeded, and any failure is
                                // only logged.
                                FTKernelAPI.FTK_Downloader_Close(Convert.ToUInt32(drAll["mh"].ToString()));

                            }
                            catch (Exception ex)
                            {
                                StreamWriter sr = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log");
                                sr.WriteLine(System.DateTime.Now.ToString()+" "+ex.Message + " "+drAll["mh"].ToString()+ " close错误");
                                sr.Flush();
                                sr.Close();

                            }
                            // Zeroing mh marks the row as handled, so the next pass's Select
                            // leaves it out.
                            drAll["mh"] = 0;                                               
                        }
                        // The whole selection is written to downloadnew after the pass, including
                        // rows skipped by the mh check. The return value is not checked, so a
                        // failed write shows only in panelDownload.log.
                        UpdateDB(drAlls);                        
                    }
                    else
                    {
                        break;
                    }
                    }
                }

                // dtPhone goes through the same three-pass sequence as dtAllTask above, with its
                // rows saved to downloadnew_m.
                if (dtPhone != null)
                {
                    int a = 0;
                    // HandleFree runs a second time here. Any exception from freeing the handles
                    // again is swallowed inside it.
                    HandleFree();
                    while (a < 3)
                    {
                        a++;
                        DataRow[] drAlls = dtPhone.Select("mh<>'0'");
                        if (drAlls.Length > 0)
                        {
                            foreach (DataRow drAll in drAlls)
                            {
                                try
                                {
                                    if (0 == Convert.ToUInt32(drAll["mh"].ToString()))
                                    {
                                        continue;
                                    }
                                }
                                catch
                                {
                                    continue;
                                }
                                try
                                {
                                    if (drAll["State"].ToString() != "4")
                                    {
                                        drAll["State"] = "0";
                                        if (drAll["ifpause"].ToString() == "" || int.Parse(drAll["ifpause"].ToString()) < 8)
                                        {
                                            drAll["ifpause"] = "8";
                                        }
                                        this.UPDownloadedTo150(Convert.ToUInt32(drAll["mh"].ToString()));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    StreamWriter sr = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log");
                                    sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "下载完入服务库出错");
                                    sr.Flush();
                                    sr.Close();
                                }
                                try
                                {
                                    FTKernelAPI.FTK_GlobalVar_RemoveTorrentSHA1(drAll["SHA1"].ToString());
                                }
                                catch (Exception ex)
                                {
                                    StreamWriter sr = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log");
                                    sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message
                                        + " " + drAll["movieurl"].ToString() + " " + drAll["SHA1"].ToString() + " RemoveTorrent错误");
                                    sr.Flush();
                                    sr.Close();
                                }
                                setDeleteLog("OnClose.log", drAll["movieurl"].ToString());
                                try
                                {
                                    FTKernelAPI.FTK_Downloader_Release(Convert.ToUInt32(drAll["mh"].ToString()));
                                    if (File.Exists(Application.StartupPath + "\\OnClose.log"))
                                    {
                                        try
                                        {
                                            File.Delete(Application.StartupPath + "\\OnClose.log");
                                        }
                                        catch (Exception ex)
                                        {
                                            StreamWriter sr = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                                            sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + " sadfsdfdeleteeoncolose");
                                            sr.Flush();
                                            sr.Close();
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    StreamWriter sr = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log");
                                    sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + " " + drAll["MovieUrl"].ToString() + " " + drAll["mh"].ToString() + " Release错误");
                                    sr.Flush();
                                    sr.Close();
                                    drAll["mh"] = 0;
                                    if (ex.Message.Contains("外部组件发生异常")
                                        || ex.Message.Contains("External component has thrown an exception"))
                                    {
                                        Application.Exit();
                                    }
                                }
                                try
                                {
                                    FTKernelAPI.FTK_Downloader_Close(Convert.ToUInt32(drAll["mh"].ToString()));

                                }
                                catch (Exception ex)
                                {
                                    StreamWriter sr = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log");
                                    sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + " " + drAll["mh"].ToString() + " close错误");
                                    sr.Flush();
                                    sr.Close();

                                }
                                drAll["mh"] = 0;
                            }
                            // Phone rows are written through UpdateDBPhone, which targets
                            // downloadnew_m.
                            UpdateDBPhone(drAlls);
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // The finish handlers run after both tables have been processed, even when either
                // table is null.
                OnCloseFinish();
                OnCloseFinishPhone();
                // Only when b is true is the UDPT context torn down and rebuilt; otherwise it is
                // left as it is.
                if (b)
                {
                    ReUDPTContext();
                }
            }
            catch (Exception ex)
            {
                // Catches anything the inner blocks let through, such as a failing Select. In that
                // case the rest of the shutdown, including the finish handlers and the UDPT
                // rebuild, is skipped.
                StreamWriter sr = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log");
                sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "paddd22gdsfg");
                sr.Flush();
                sr.Close();
            }
        }

        /// <summary>
        /// Closes only the dtPhone downloaders, using the same three-pass sequence as
        /// OnCloseDownloader, and then runs OnCloseFinishPhone. It does not free the handles or
        /// touch the UDPT context. Its logs and marker file use the m-suffixed names
        /// OnCloseDownloaderm.log, panelDownloadm.log and OnClosem.log.
        /// </summary>
        public void OnCloseDownloaderPhone(bool b)
        {
            try
            {

                if (dtPhone != null)
                {
                    int a = 0;
                    while (a < 3)
                    {
                        a++;
                        DataRow[] drAlls = dtPhone.Select("mh<>'0'");
                        if (drAlls.Length > 0)
                        {
                            foreach (DataRow drAll in drAlls)
                            {
                                try
                                {
                                    if (0 == Convert.ToUInt32(drAll["mh"].ToString()))
                                    {
                                        continue;
                                    }
                                }
                                catch
                                {
                                    continue;
                                }
                                try
                                {
                                    if (drAll["State"].ToString() != "4")
                                    {
                                        drAll["State"] = "0";
                                        if (drAll["ifpause"].ToString() == "" || int.Parse(drAll["ifpause"].ToString()) < 8)
                                        {
                                            drAll["ifpause"] = "8";
                                        }
                                        this.UPDownloadedTo150(Convert.ToUInt32(drAll["mh"].ToString()));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    StreamWriter sr = File.AppendText(Application.StartupPath + "\\OnCloseDownloaderm.log");
                                    sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "下载完入服务库出错");
                                    sr.Flush();
                                    sr.Close();
                                }
                                try
                                {
                                    FTKernelAPI.FTK_GlobalVar_RemoveTorrentSHA1(drAll["SHA1"].ToString());
                                }
                                catch (Exception ex)
                                {
                                    StreamWriter sr = File.AppendText(Application.StartupPath + "\\OnCloseDownloaderm.log");
                                    sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message
                                        + " " + drAll["movieurl"].ToString() + " " + drAll["SHA1"].ToString() + " RemoveTorrent错误");
                                    sr.Flush();
                                    sr.Close();
                                }
                                // Uses OnClosem.log instead of OnClose.log. That file is deleted
                                // below only when Release succeeds, just as in the shared shutdown
                                // path.
                                setDeleteLog("OnClosem.log", drAll["movieurl"].ToString());
                                try
                                {
                                    FTKernelAPI.FTK_Downloader_Release(Convert.ToUInt32(drAll["mh"].ToString()));
                                    if (File.Exists(Application.StartupPath + "\\OnClosem.log"))
                                    {
                                        try
                                        {
                                            File.Delete(Application.StartupPath + "\\OnClosem.log");
                                        }
                                        catch (Exception ex)
                                        {
                                            StreamWriter sr = File.AppendText(Application.StartupPath + "\\panelDownloadm.log");
                                            sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + " sadfsdfdeleteeoncolose");
                                            sr.Flush();
                                            sr.Close();
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    StreamWriter sr = File.AppendText(Application.StartupPath + "\\OnCloseDownloaderm.log");
                                    sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + " " + drAll["MovieUrl"].ToString() + " " + drAll["mh"].ToString() + " Release错误");
                                    sr.Flush();
                                    sr.Close();
                                    drAll["mh"] = 0;
                                    if (ex.Message.Contains("外部组件发生异常")
                                        || ex.Message.Contains("External component has thrown an exception"))
                                    {
                                        Application.Exit();
                                    }
                                }
                                try
                                {
                                    FTKernelAPI.FTK_Downloader_Close(Convert.ToUInt32(drAll["mh"].ToString()));

                                }
                                catch (Exception ex)
                                {
                                    StreamWriter sr = File.AppendText(Application.StartupPath + "\\OnCloseDownloaderm.log");
                                    sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + " " + drAll["mh"].ToString() + " close错误");
                                    sr.Flush();
                                    sr.Close();

                                }
                                drAll["mh"] = 0;
                            }
                            // Phone rows are saved to downloadnew_m, and the return value is not
                            // checked.
                            UpdateDBPhone(drAlls);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                // Runs only after the loop ends, either because no selected rows remain or after
                // the third pass.
                OnCloseFinishPhone();
            }
            catch (Exception ex)
            {
                StreamWriter sr = File.AppendText(Application.StartupPath + "\\OnCloseDownloaderm.log");
                sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "paddd22gdsfg");
                sr.Flush();
                sr.Close();
            }
        }

        /// <summary>
        /// Frees ftkHandle and fpeercallHandle, each in its own try, so a failure on the first
        /// still lets the second be freed. Calling it more than once is tolerated because every
        /// exception is swallowed.
        /// </summary>
        private void HandleFree()
        {
            try
            {
                ftkHandle.Free();
            }
            catch { }

            try
            {
                fpeercallHandle.Free();
            }
            catch { }
        }
        /// <summary>
        /// Rebuilds the UDPT context: it frees the handles, disconnects, releases, and then calls
        /// UDPTContext. Each step is guarded separately, so a failed disconnect or release still
        /// lets the context be recreated.
        /// </summary>
        private void ReUDPTContext()
        {
            HandleFree();
            try
            {
                FTKernelAPI.FTK_UDPT_Disconnect();
            }
            catch
            {

            }
            try
            {
                FTKernelAPI.FTK_UDPT_Release();
            }
            catch
            {

            }
            try
            {
                UDPTContext();
            }
            catch { }

        }
        /// <summary>
        /// Stops one task found by fileid, sets its State to the given value, releases its
        /// downloader and saves the row. It looks in dtAllTask first and then dtPhone, and IfPhone
        /// records which table to write back to. When state is "3", the task's partial file is also
        /// deleted.
        /// </summary>
        public void OnCloseDownloader(string fileid, string state)
        {
            bool IfPhone = false;
            try
            {
                DataRow[] drAlls = dtAllTask.Select(string.Format("fileid='{0}'", fileid));
                
                if (!(drAlls.Length > 0))
                {
                    // If the fileid is in neither table, this selection is also empty, IfPhone
                    // stays true, and nothing below runs.
                    drAlls = dtPhone.Select(string.Format("fileid='{0}'", fileid));
                    IfPhone = true;
                }
                if (drAlls.Length > 0)
                {
                    
                    foreach (DataRow drAll in drAlls)
                    {
                        try
                        {
                            // The SHA1 is removed and State is set before the mh check, so a row
                            // without an open downloader still gets its new State saved.
                            FTKernelAPI.FTK_GlobalVar_RemoveTorrentSHA1(drAll["SHA1"].ToString());
                        }
                        catch (Exception ex)
                        {
                            StreamWriter sr = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                            sr.WriteLine(System.DateTime.Now.ToString()+" "+ex.Message+ " RemoveTorrent ");
                            sr.Flush();
                            sr.Close();
                        }
                        drAll["State"] = state;
                        // This conversion is not guarded. If mh does not parse, the outer catch is
                        // reached, so the remaining rows and the DB write are skipped.
                        if (0 == Convert.ToUInt32(drAll["mh"].ToString()))
                        {
                            continue;
                        }
                        try
                        {
                            // Runs before Release, while the downloader handle has not yet been
                            // released.
                            this.UPDownloadedTo150(Convert.ToUInt32(drAll["mh"].ToString()));
                        }
                        catch (Exception ex)
                        {
                            StreamWriter sr = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                            sr.WriteLine(System.DateTime.Now.ToString()+" "+ex.Message + "下载完入服务库-出错");
                            sr.Flush();
                            sr.Close();
                        }
                        try
                        {
                            FTKernelAPI.FTK_Downloader_Release(Convert.ToUInt32(drAll["mh"].ToString()));
                        }
                        catch (Exception ex)
                        {
                            StreamWriter sr = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                            sr.WriteLine(System.DateTime.Now.ToString()+" "+ex.Message+ " Release");
                            sr.Flush();
                            sr.Close();                           
                            // After a failed Release, mh becomes 0, so the Close below receives 0.
                            // The application exits when the message is the external-component
                            // exception text.
                            drAll["mh"] = 0;
                            if (ex.Message.Contains("外部组件发生异常")
                                || ex.Message.Contains("External component has thrown an exception"))
                            {
                                Application.Exit();
                            }
                        }
                        try
                        {
                            FTKernelAPI.FTK_Downloader_Close(Convert.ToUInt32(drAll["mh"].ToString()));
                            
                        }
                        catch (Exception ex)
                        {
                            StreamWriter sr = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                            sr.WriteLine(System.DateTime.Now.ToString()+" "+ex.Message+ " Close");
                            sr.Flush();
                            sr.Close();
                        }
                        drAll["mh"] = 0;
                        // A state of "3" also deletes the temporary download file. For example,
                        // movieurl C:\dl\a.mkv leads to deleting C:\dl\a.mkv.fbt!, removing C:\dl
                        // if it has no files left, and clearing movieurl.
                        if (state=="3")
                        {
                            try
                            {
                                string FilePath = drAll["movieurl"].ToString();
                                // Empty or one-character paths are skipped, so movieurl is left
                                // unchanged for them.
                                if (FilePath.Length > 1)
                                {
                                    FilePath += ".fbt!";
                                    if (File.Exists(FilePath))
                                    {
                                        File.Delete(FilePath);
                                    }
                                    // The directory is taken from the last backslash. A path
                                    // without one makes Substring throw; the empty catch swallows
                                    // it, and movieurl keeps its value.
                                    FilePath = FilePath.Substring(0, FilePath.LastIndexOf("\\"));
                                    // Only files are counted. A directory that still holds
                                    // subdirectories makes Directory.Delete throw, and that is
                                    // swallowed too.
                                    if (!(Directory.GetFiles(FilePath).Length > 0))
                                    {
                                        Directory.Delete(FilePath);                                        
                                    }
                                    drAll["movieurl"] = "";
                                }
                            }
                            catch
                            { }
                        }
                    }
                    // The row is saved to the table it came from. UpdateDB or UpdateDBPhone will
                    // also turn a State of "1" into "0".
                    if (IfPhone)
                    {
                        UpdateDBPhone(drAlls);
                    }
                    else
                    {
                        UpdateDB(drAlls);
                    }
                }
            }
            catch (Exception ex)
            {
                StreamWriter sr = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                sr.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "paddd22gddfdfdfsfg");
                sr.Flush();
                sr.Close();
            }
        }

        /// <summary>
        /// Releases and closes the downloaders of dtFinish rows that match a MovieID, then zeroes
        /// their mh. The table rows change in memory only, since nothing is written to the database
        /// here.
        /// </summary>
        public void OnCloseDownloaderDel(string moiveid)
        {
            try
            {
                DataRow[] drAlls = dtFinish.Select("MovieID='" + moiveid + "'");

                if (drAlls.Length > 0)
                {
                    
                    foreach (DataRow drAll in drAlls)
                    {
                        // SHA1 removal and the Close below have no try of their own. An exception
                        // from either goes to the outer catch and skips the remaining rows.
                        FTKernelAPI.FTK_GlobalVar_RemoveTorrentSHA1(drAll["SHA1"].ToString());
                        // Rows whose mh is 0 have already been released, so only the SHA1 removal
                        // is applied to them.
                        if (0 == Convert.ToUInt32(drAll["mh"].ToString()))
                        {
                            continue;
                        }
                        try
                        {
                            FTKernelAPI.FTK_Downloader_Release(Convert.ToUInt32(drAll["mh"].ToString()));
                        }
                        catch (Exception ex)
                        {
                            StreamWriter sr = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                            sr.WriteLine(System.DateTime.Now.ToString() + moiveid.ToString()
                                + " " +ex.Message + "paddd22gddfdfdfsere32dfdfsfg");
                            sr.Flush();
                            sr.Close();                            
                            // As in the other close paths, a failed Release sets mh to 0 before
                            // Close is called. It exits the application on the external-component
                            // exception text.
                            drAll["mh"] = 0;
                            if (ex.Message.Contains("外部组件发生异常")
                                || ex.Message.Contains("External component has thrown an exception"))
                            {
                                Application.Exit();
                            }
                        }
                        FTKernelAPI.FTK_Downloader_Close(Convert.ToUInt32(drAll["mh"].ToString()));
                        // mh is set to 0 after Close, so the row counts as having no open
                        // downloader.
                        drAll["mh"] = 0;                        
                    }
                }
            }
            catch (Exception ex)
            {
                // The log line holds the time, the movie id and the error message.
                StreamWriter sr = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                sr.WriteLine(System.DateTime.Now.ToString() + moiveid.ToString()
                    + " " + ex.Message + "paddd22gddfdfdfsere32dfdfsfg");
                sr.Flush();
                sr.Close();
            }
        }
    }
}
