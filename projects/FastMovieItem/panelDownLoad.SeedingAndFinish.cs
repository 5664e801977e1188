/*
 * Picks save folders, starts seeding finished torrents through FTKernelAPI, checks their state and
 * records finished downloads in MySQL. PC and phone copies of each routine differ only in which
 * table, tracker list, SQL table and log names they use. In the finished tables (dtFinish,
 * dtFinishPhone) the "mh" column holds the downloader handle as text, with "0" meaning no handle
 * is open. DownloadUP writes that column, RefreshUP and the start limit read it, and
 * DownlaodTaskFinishbt sets it back to 0. Errors are caught inside each method and appended to log
 * files instead of being rethrown.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ServiceProcess;
using System.DirectoryServices;
using System.Management;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using Obdeza.Remoting;


namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        /// <summary>
        /// Returns a random save folder for a file of nFileSize, in the same units that
        /// MhPublic.GetFreeSpace returns. When more than one folder is configured, it keeps only
        /// local drives whose free space, less the MessageSize margin, is larger than the file, and
        /// picks one of those at random. If no folder qualifies, it picks from all of _saveDirPath.
        /// </summary>
        private string GetDownPath(float nFileSize)
        {
            try
            {
                string p = "";
                List<string> AllFile = new List<string>();
                string GetPath = "";
                // With exactly one configured folder this filter is skipped, so that folder is
                // returned even if it lacks space or is not a local drive.
                if (_saveDirPath.Length > 1)
                {
                    float FreeSpace = 0;
                    foreach (string sr in _saveDirPath)
                    {
                        if (!FastMovieItem.AppCode.MhPublic.CheckLocalDrives(sr))
                            continue;
                        FreeSpace = Convert.ToSingle(FastMovieItem.AppCode.MhPublic.GetFreeSpace(sr));
                        // Example: with free space 1000 and MessageSize 200, a file of 700
                        // qualifies because 700 < 800. With free space 850 it does not, because
                        // 700 < 650 is false.
                        if (nFileSize < FreeSpace - MessageSize)
                        {
                            AllFile.Add(sr);
                        }
                    }
                }
                Random ro = new Random();
                int lt = 0;
                if (AllFile.Count > 0)
                {
                    lt = ro.Next(AllFile.Count);
                    GetPath = AllFile[lt].ToString();
                }
                else
                {
                    // Fallback when no folder passed the filter: free space is ignored here. If
                    // _saveDirPath is empty, Next(0) returns 0, indexing throws, and the catch
                    // below returns "".
                    lt = ro.Next(_saveDirPath.Length);
                    GetPath = _saveDirPath[lt].ToString();
                }
                // Folds each doubled backslash into one, so a stored "D:\\movies" becomes
                // "D:\movies".
                p = GetPath.Replace("\\\\", "\\");
                return p;
            }
            catch
            {
                // An empty string means no folder could be chosen; callers have to check for it.
                return "";
            }
        }

        /// <summary>
        /// Starts seeding one finished item found by its info hash in dtFinish. It only goes ahead
        /// when the row has no open handle and its decrypted movieurl names a file that exists. It
        /// opens the stored torrent bytes, opens a downloader, hooks the NAT peer callback, adds
        /// web seeds from the decrypted MovieFromUrl and the sAnnounced trackers, and then calls
        /// Init3 and Execute with SavePath set to that existing file. On success the downloader
        /// handle stays in the row's mh column and is registered by SHA1.
        /// </summary>
        private void DownloadUP(string InfoHash)
        {
            // md and mt hold native handles; 0 means none. Every exit path below must close any
            // handle that is nonzero.
            uint md = 0;
            uint mt = 0;
            DataRow[] dr = null;
            string msg = string.Empty;
            string PointDir = System.Windows.Forms.Application.StartupPath;
            bool cr = false;
            string SavePath = null;
            byte[] ft = new byte[0];
            // One flag per file in the torrent, sized from the file count and left at 0 for each
            // file before being passed to Init3.
            byte[] JudgeSelFile = null;
            int FileCount = 0;
            try
            {
                if (InfoHash != "")
                {

                    // Start limit: if more than 60 rows already hold a handle, nothing starts.
                    // With exactly 60 active rows the check passes, so the count can reach 61.
                    DataRow[] drnos = dtFinish.Select("mh<>'0'");
                    if (drnos.Length > 60)
                    {
                        return;
                    }
                    // The hash is placed directly into the filter text. If several rows match,
                    // only dr[0] is used.
                    dr = dtFinish.Select("SHA1='" + InfoHash + "'");
                    if (dr.Length > 0)
                    {

                        // A nonzero mh means this row is already seeding. Returning here, after a
                        // line in dddd.log, keeps a second downloader from being opened for the
                        // same row.
                        if (dr[0]["mh"].ToString() != "0")
                        {
                            using (StreamWriter wf = File.AppendText(Application.StartupPath + "\\dddd.log"))
                            {
                                wf.WriteLine("" + InfoHash.ToString() + "," + dr[0]["mh"].ToString() + "," + dr[0]["moviename"].ToString() + "," + dr[0]["realname"].ToString() + "");

                                wf.Flush();
                                wf.Close();
                            }
                            return;
                        }
                        else if (dr[0]["movieurl"].ToString() != "")
                        {
                            msg = dr[0]["movieurl"].ToString();
                            if (msg.ToString() == "")
                            {
                                return;
                            }
                            else
                            {
                                try
                                {
                                    // movieurl is stored encrypted. If decryption fails, the row's
                                    // SHA1 is blanked, so later lookups by this hash no longer
                                    // find it.
                                    msg = Decrypt(msg, sKey, sLV);
                                }
                                catch
                                {
                                    dr[0]["SHA1"] = "";
                                    return;
                                }
                                // Seeding needs the finished file on disk; an empty or missing
                                // path ends the call before any native handle is opened.
                                if (msg.ToString() == "" || !File.Exists(msg))
                                { return; }
                            }
                            SavePath = msg.Replace("\\\\", "\\");
                        }
                        else
                        {
                            return;
                        }

                        ft = dr[0]["torrent"] as byte[];
                        IntPtr ptr = IntPtr.Zero;
                        // A zero return is treated as failure. Nothing is open yet, so the method
                        // just returns.
                        mt = FTKernelAPI.FTK_Torrent_OpenObj(ft, ft.Length, 0, pwd, false, false, ptr);
                        if (0 == mt)
                        {

                            return;
                        }
                        FileCount = FTKernelAPI.FTK_Torrent_GetFilesCount(mt);
                        JudgeSelFile = new byte[FileCount];
                        for (int j = 0; j < FileCount; j++)
                        {
                            JudgeSelFile[j] = 0;
                        }
                        // The handle is written into mh straight after Open. From then on the row
                        // counts toward the 60-row limit, and each failure path below has to reset
                        // mh to 0.
                        md = FTKernelAPI.FTK_Downloader_Open();

                        dr[0]["mh"] = md.ToString();

                        // The delegate is kept in a field and held by a GCHandle so it is not
                        // garbage-collected while native code can still call it.
                        nat_peer_cb = new FTKernelAPI.FTK_NAT_PEER_CALLBACK(ftk_nat_peer_cb);

                        fpeercallHandle = GCHandle.Alloc(nat_peer_cb);
                        FTKernelAPI.FTK_Downloader_SetNatPeerCB(md, nat_peer_cb);
                        string TuiUrl = dr[0]["MovieFromUrl"].ToString();
                        try
                        {
                            // If MovieFromUrl cannot be decrypted, paneldizhi.log is recreated
                            // (CreateText truncates it), both handles are closed and mh is reset
                            // before returning.
                            TuiUrl = Decrypt(TuiUrl, sKey, sLV);
                        }
                        catch
                        {
                            using (StreamWriter wf2 = File.CreateText(Application.StartupPath + "\\paneldizhi.log"))
                            {
                                wf2.WriteLine(DateTime.Now.ToString() + "  ddfsdfasdfasdfasdffdsfsd");
                                wf2.Flush();
                                wf2.Close();
                            }
                            FTKernelAPI.FTK_Downloader_Close(md);
                            FTKernelAPI.FTK_Torrent_Close(mt);
                            mt = 0;
                            md = 0;
                            dr[0]["mh"] = 0;
                            return;
                        }
                        // '|' is the separator for the web-seed list; the decrypted URL is passed
                        // as both string arguments.
                        FTKernelAPI.FTK_Downloader_PreInitWebSeedURLPaths(md, '|', TuiUrl, TuiUrl);
                        FTKernelAPI.FTK_Downloader_PreInitTrackers(md, sAnnounced);
                        // Init3 gets the same torrent bytes and pwd used for OpenObj, SavePath
                        // pointing at the existing file, and Config.INI from the startup folder. A
                        // false result undoes everything below.
                        cr = FTKernelAPI.FTK_Downloader_Init3(md, ft, ft.Length, JudgeSelFile, FileCount, false, SavePath, PointDir + "\\Config.INI", null, null, true, pwd, 0);
                        if (!cr)
                        {
                            FTKernelAPI.FTK_Downloader_Close(md);
                            FTKernelAPI.FTK_Torrent_Close(mt);
                            mt = 0;
                            md = 0;
                            dr[0]["mh"] = 0;
                            return;
                        }

                        cr = FTKernelAPI.FTK_Downloader_Execute(md);
                        if (!cr)
                        {
                            FTKernelAPI.FTK_Downloader_Close(md);
                            FTKernelAPI.FTK_Torrent_Close(mt);
                            mt = 0;
                            md = 0;
                            dr[0]["mh"] = 0;
                            return;
                        }
                        // The hash is registered against the downloader. Only the downloader
                        // handle is kept after this, so the torrent object is closed and mt is
                        // cleared.
                        FTKernelAPI.FTK_GlobalVar_AddTorrentSHA1(InfoHash, md);
                        FTKernelAPI.FTK_Torrent_Close(mt);
                        mt = 0;
                        using (StreamWriter wf = File.AppendText(Application.StartupPath + "\\upd.log"))
                        {
                            wf.WriteLine(DateTime.Now.ToString() + "  " + InfoHash.ToString() + "," + SavePath + "");

                            wf.Flush();
                            wf.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Catch-all cleanup: resets mh on the matched row and closes any handle still
                // nonzero. Because each normal close also sets its variable to 0, no handle is
                // closed twice here.
                using (StreamWriter wf = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    wf.WriteLine(DateTime.Now.ToString() + " " + e.Message + "pane2r343434");
                    wf.Flush();
                    wf.Close();
                }

                if (dr != null)
                {
                    if (dr.Length > 0)
                    {
                        if (dr[0]["mh"].ToString() != "0")
                        {
                            dr[0]["mh"] = 0;
                        }
                    }
                }
                if (md != 0)
                {
                    FTKernelAPI.FTK_Downloader_Close(md);
                    md = 0;
                }
                if (mt != 0)
                {
                    FTKernelAPI.FTK_Torrent_Close(mt);
                    mt = 0;
                }
            }
        }

        /// <summary>
        /// Same steps as DownloadUP, but against dtFinishPhone and the sAnnouncedPhone trackers. It
        /// logs to ddddm.log, updm.log and panelDownloadm.log, and shares paneldizhi.log with the
        /// PC routine. The 60-row limit counts only phone rows.
        /// </summary>
        private void DownloadUPPhone(string InfoHash)
        {
            uint md = 0;
            uint mt = 0;
            DataRow[] dr = null;
            string msg = string.Empty;
            string PointDir = System.Windows.Forms.Application.StartupPath;
            bool cr = false;
            string SavePath = null;
            byte[] ft = new byte[0];
            byte[] JudgeSelFile = null;
            int FileCount = 0;
            try
            {
                if (InfoHash != "")
                {

                    // The limit is counted on the phone table only, so PC and phone seeding each
                    // have their own limit.
                    DataRow[] drnos = dtFinishPhone.Select("mh<>'0'");
                    if (drnos.Length > 60)
                    {
                        return;
                    }
                    dr = dtFinishPhone.Select("SHA1='" + InfoHash + "'");
                    if (dr.Length > 0)
                    {

                        if (dr[0]["mh"].ToString() != "0")
                        {
                            using (StreamWriter wf = File.AppendText(Application.StartupPath + "\\ddddm.log"))
                            {
                                wf.WriteLine("" + InfoHash.ToString() + "," + dr[0]["mh"].ToString() + "," + dr[0]["moviename"].ToString() + "," + dr[0]["realname"].ToString() + "");

                                wf.Flush();
                                wf.Close();
                            }
                            return;
                        }
                        else if (dr[0]["movieurl"].ToString() != "")
                        {
                            msg = dr[0]["movieurl"].ToString();
                            if (msg.ToString() == "")
                            {
                                return;
                            }
                            else
                            {
                                try
                                {
                                    msg = Decrypt(msg, sKey, sLV);
                                }
                                catch
                                {
                                    // If decryption fails, the phone row's SHA1 is blanked, so
                                    // later lookups by this hash no longer find it.
                                    dr[0]["SHA1"] = "";
                                    return;
                                }
                                if (msg.ToString() == "" || !File.Exists(msg))
                                { return; }
                            }
                            SavePath = msg.Replace("\\\\", "\\");
                        }
                        else
                        {
                            return;
                        }

                        ft = dr[0]["torrent"] as byte[];
                        IntPtr ptr = IntPtr.Zero;
                        mt = FTKernelAPI.FTK_Torrent_OpenObj(ft, ft.Length, 0, pwd, false, false, ptr);
                        if (0 == mt)
                        {

                            return;
                        }
                        FileCount = FTKernelAPI.FTK_Torrent_GetFilesCount(mt);
                        JudgeSelFile = new byte[FileCount];
                        for (int j = 0; j < FileCount; j++)
                        {
                            JudgeSelFile[j] = 0;
                        }
                        md = FTKernelAPI.FTK_Downloader_Open();

                        // From this point the phone row counts as active; the failure paths below
                        // reset it to 0.
                        dr[0]["mh"] = md.ToString();

                        nat_peer_cb = new FTKernelAPI.FTK_NAT_PEER_CALLBACK(ftk_nat_peer_cb);

                        fpeercallHandle = GCHandle.Alloc(nat_peer_cb);
                        FTKernelAPI.FTK_Downloader_SetNatPeerCB(md, nat_peer_cb);
                        string TuiUrl = dr[0]["MovieFromUrl"].ToString();
                        try
                        {
                            TuiUrl = Decrypt(TuiUrl, sKey, sLV);
                        }
                        catch
                        {
                            using (StreamWriter wf2 = File.CreateText(Application.StartupPath + "\\paneldizhi.log"))
                            {
                                wf2.WriteLine(DateTime.Now.ToString() + "  ddfsdfasdfasdfasdffdsfsd");
                                wf2.Flush();
                                wf2.Close();
                            }
                            FTKernelAPI.FTK_Downloader_Close(md);
                            FTKernelAPI.FTK_Torrent_Close(mt);
                            mt = 0;
                            md = 0;
                            dr[0]["mh"] = 0;
                            return;
                        }
                        FTKernelAPI.FTK_Downloader_PreInitWebSeedURLPaths(md, '|', TuiUrl, TuiUrl);
                        FTKernelAPI.FTK_Downloader_PreInitTrackers(md, sAnnouncedPhone);
                        cr = FTKernelAPI.FTK_Downloader_Init3(md, ft, ft.Length, JudgeSelFile, FileCount, false, SavePath, PointDir + "\\Config.INI", null, null, true, pwd, 0);
                        if (!cr)
                        {
                            FTKernelAPI.FTK_Downloader_Close(md);
                            FTKernelAPI.FTK_Torrent_Close(mt);
                            mt = 0;
                            md = 0;
                            dr[0]["mh"] = 0;
                            return;
                        }

                        cr = FTKernelAPI.FTK_Downloader_Execute(md);
                        if (!cr)
                        {
                            FTKernelAPI.FTK_Downloader_Close(md);
                            FTKernelAPI.FTK_Torrent_Close(mt);
                            mt = 0;
                            md = 0;
                            dr[0]["mh"] = 0;
                            return;
                        }
                        // Registers the phone item's hash in the same global table used by
                        // DownloadUP.
                        FTKernelAPI.FTK_GlobalVar_AddTorrentSHA1(InfoHash, md);
                        FTKernelAPI.FTK_Torrent_Close(mt);
                        mt = 0;
                        using (StreamWriter wf = File.AppendText(Application.StartupPath + "\\updm.log"))
                        {
                            wf.WriteLine(DateTime.Now.ToString() + "  " + InfoHash.ToString() + "," + SavePath + "");

                            wf.Flush();
                            wf.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                using (StreamWriter wf = File.AppendText(Application.StartupPath + "\\panelDownloadm.log"))
                {
                    wf.WriteLine(DateTime.Now.ToString() + " " + e.Message + "pane2r343434");
                    wf.Flush();
                    wf.Close();
                }

                if (dr != null)
                {
                    if (dr.Length > 0)
                    {
                        // Only a nonzero mh is reset, so a row that never got a handle is left
                        // alone.
                        if (dr[0]["mh"].ToString() != "0")
                        {
                            dr[0]["mh"] = 0;
                        }
                    }
                }
                if (md != 0)
                {
                    FTKernelAPI.FTK_Downloader_Close(md);
                    md = 0;
                }
                if (mt != 0)
                {
                    FTKernelAPI.FTK_Torrent_Close(mt);
                    mt = 0;
                }
            }
        }

        /// <summary>
        /// Polls every dtFinish row with a nonzero mh and reads its downloader state. Only the
        /// fatal-error and terminate states write to ReFresh.log; no handle is closed and mh is not
        /// changed here.
        /// </summary>
        private void RefreshUP()
        {
            DataRow[] drnos;
            uint HandlensNo = 0;
            try
            {
                drnos = dtFinish.Select("mh<>'0'");
                if (drnos.Length > 0)
                {
                    HandlensNo = 0;
                    foreach (DataRow drno in drnos)
                    {

                        // mh is stored as text. A value that is not numeric throws, and the outer
                        // catch then ends the whole loop, so later rows are not checked on that
                        // pass.
                        HandlensNo = Convert.ToUInt32(drno["mh"].ToString());

                        switch (FTKernelAPI.FTK_Downloader_GetState(HandlensNo))
                        {
                            case FTKernelAPI.DLSTATE.DLSTATE_DOWNLOAD:
                                break;
                            case FTKernelAPI.DLSTATE.DLSTATE_CHECKING:
                                break;
                            case FTKernelAPI.DLSTATE.DLSTATE_FETALERR:
                                // The relative path puts ReFresh.log in the current working
                                // directory, which need not be the startup folder.
                                using (StreamWriter wf = File.AppendText("ReFresh.log"))
                                {
                                    wf.WriteLine(DateTime.Now.ToString() + " " + drno["MovieUrl"].ToString() + " 错误");
                                    wf.Flush();
                                    wf.Close();
                                }
                                break;
                            case FTKernelAPI.DLSTATE.DLSTATE_TERMINATE:
                                using (StreamWriter wf = File.AppendText("ReFresh.log"))
                                {
                                    wf.WriteLine(DateTime.Now.ToString() + " " + drno["MovieUrl"].ToString() + " 停止");
                                    wf.Flush();
                                    wf.Close();
                                }
                                break;
                            case FTKernelAPI.DLSTATE.DLSTATE_PAUSING:
                                break;

                            default:
                                break;
                        }


                    }

                }
            }
            catch (Exception e)
            {
                using (StreamWriter wf = File.AppendText("ReFresh.log"))
                {
                    wf.WriteLine(DateTime.Now.ToString() + " " + e.Message + " 错误");
                    wf.Flush();
                    wf.Close();
                }
            }
        }

        /// <summary>
        /// Completion callback for PC items. It finishes the item and then calls
        /// DownloadTaskRandomStart. If the first call throws, the second is skipped and only a log
        /// line is written.
        /// </summary>
        internal void dlMant_OnDownLoadFinish(object drso)
        {
            try
            {
                FinishDownloadInPath(drso);
                DownloadTaskRandomStart();
            }
            catch (Exception e)
            {
                using (StreamWriter wf = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    wf.WriteLine(DateTime.Now.ToString() + " " + e.Message + "panelDownload.cs1dfdfdfdggh3");
                    wf.Flush();
                    wf.Close();
                }
            }
        }

        /// <summary>
        /// Phone version of the completion callback, with the same order and the same skip-on-error
        /// behaviour, logging to panelDownloadm.log.
        /// </summary>
        internal void dlMant_OnDownLoadFinishPhone(object drso)
        {
            try
            {
                FinishDownloadInPathPhone(drso);
                DownloadTaskRandomStartPhone();
            }
            catch (Exception e)
            {
                using (StreamWriter wf = File.AppendText(Application.StartupPath + "\\panelDownloadm.log"))
                {
                    wf.WriteLine(DateTime.Now.ToString() + " " + e.Message + "panelDownload.cs1dfdfdfdggh3");
                    wf.Flush();
                    wf.Close();
                }
            }
        }

        /// <summary>
        /// Pauses a task by calling OnCloseDownloader with the file id and mode "2"; any exception
        /// is only logged.
        /// </summary>
        private void DownlaodTaskPause(string fileid)
        {
            try
            {
                OnCloseDownloader(fileid,"2");
            }
            catch (Exception e)
            {
                using (StreamWriter wf = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    wf.WriteLine(DateTime.Now.ToString() + " " + e.Message + "pausedfsdfsdf");
                    wf.Flush();
                    wf.Close();
                }
            }
        }

        /// <summary>
        /// Reports the amount a downloader has downloaded, in gigabytes, to the remote Hello object
        /// under the current username. The byte count is divided by 1024^3, so 1,610,612,736 bytes
        /// gives 1.5.
        /// </summary>
        private void UPDownloadedTo150(uint m_Downloader)
        {
            double lv = 0;
            try
            {
                try
                {
                    // If the statistic cannot be read, lv stays 0, and the check below then skips
                    // the remote call.
                    lv = (Convert.ToDouble(FTKernelAPI.FTK_Stat_GetDownloaded(m_Downloader) / (1024.0 * 1024 * 1024)));
                }
                catch (Exception e)
                {
                    using (StreamWriter wf = File.AppendText("panelDownload.log"))
                    {
                        wf.WriteLine(DateTime.Now.ToString() + " " + e.Message + "得到数量错误");
                        wf.Flush();
                        wf.Close();
                    }
                }

                if (lv > 0)
                {
                    // Activator.GetObject only builds a proxy; the network call happens at
                    // SetDownloadNumBT, and its errors reach the outer catch.
                    Hello RemoteObject = Activator.GetObject(typeof(Hello), tcpUrl) as Hello;
                    RemoteObject.SetDownloadNumBT(username, lv);
                    RemoteObject = null;
                }
            }
            catch (Exception e)
            {
                using (StreamWriter wf = File.AppendText("panelDownload.log"))
                {
                    wf.WriteLine(DateTime.Now.ToString() + " " + e.Message + "下载完入服务库操作 ----- 错误");
                    wf.Flush();
                    wf.Close();
                }
            }
        }

        /// <summary>
        /// Re-checks a finished PC row. If its movie file exists, the item is recorded through
        /// DownloadFinishToDB. Otherwise the downloadnew row for the same fileid gets state '3' and
        /// a line goes to ReOperDB.log.
        /// </summary>
        private void ReFinish(DataRow dr)
        {
            try
            {


                string GetExt = "";


                string MovieUrl = dr["movieurl"].ToString();
                if (MovieUrl.Contains("."))
                {
                    GetExt = MovieUrl.Substring(MovieUrl.LastIndexOf(".") + 1).ToString();
                    if (GetExt == ".fbt!")
                    {
                        return;
                    }
                }
                try
                {
                    // A colon is taken to mark a plain path such as "C:\...", so only values
                    // without one are decrypted. If decryption fails, the error is swallowed and
                    // the original value is tested below.
                    if (MovieUrl.IndexOf(":") < 0)
                    {
                        MovieUrl = Decrypt(MovieUrl, sKey, sLV);
                    }
                }
                catch
                {

                }

                if (File.Exists(MovieUrl))
                {
                    DownloadFinishToDB(dr);
                }
                else
                {
                    // The fileid is passed as a parameter rather than built into the SQL.
                    MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set state='3' where fileid=@fileid", new MySqlParameter("@fileid", dr["fileid"].ToString()));
                    using (StreamWriter wf = File.AppendText(Application.StartupPath + "\\ReOperDB.log"))
                    {
                        wf.WriteLine(DateTime.Now.ToString() + " " + dr["moviename"].ToString() + "  " + dr["realname"].ToString() + " 已不存在");
                        wf.Flush();
                        wf.Close();
                    }
                }
                // This completion line is written in both branches. It goes to ReOperDB.log
                // relative to the current directory, which may be a different file from the
                // StartupPath log written just above.
                using (StreamWriter wf = File.AppendText("ReOperDB.log"))
                {
                    wf.WriteLine(DateTime.Now.ToString() + " " + dr["Moviename"].ToString() + dr["realname"].ToString() + "入库完成");
                    wf.Flush();
                    wf.Close();
                }
            }
            catch (Exception e)
            {
                using (StreamWriter wf = File.AppendText("ReOperDB.log"))
                {
                    wf.WriteLine(DateTime.Now.ToString() + " " + e.Message + "下载完再入库等操作 ----- 错误");
                    wf.Flush();
                    wf.Close();
                }
            }

        }

        /// <summary>
        /// Phone version of ReFinish: it uses DownloadFinishToDBPhone, updates downloadnew_m and
        /// logs to ReOperDBm.log.
        /// </summary>
        private void ReFinishPhone(DataRow dr)
        {
            try
            {


                string GetExt = "";


                string MovieUrl = dr["movieurl"].ToString();
                if (MovieUrl.Contains("."))
                {
                    GetExt = MovieUrl.Substring(MovieUrl.LastIndexOf(".") + 1).ToString();
                    if (GetExt == ".fbt!")
                    {
                        return;
                    }
                }
                try
                {
                    // As in ReFinish, only values without a colon are decrypted, and a decryption
                    // failure leaves the stored value in place.
                    if (MovieUrl.IndexOf(":") < 0)
                    {
                        MovieUrl = Decrypt(MovieUrl, sKey, sLV);
                    }
                }
                catch
                {

                }

                if (File.Exists(MovieUrl))
                {
                    DownloadFinishToDBPhone(dr);
                }
                else
                {
                    // A missing phone file sets state '3' in downloadnew_m for this fileid.
                    MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew_m set state='3' where fileid=@fileid", new MySqlParameter("@fileid", dr["fileid"].ToString()));
                    using (StreamWriter wf = File.AppendText(Application.StartupPath + "\\ReOperDBm.log"))
                    {
                        wf.WriteLine(DateTime.Now.ToString() + " " + dr["moviename"].ToString() + "  " + dr["realname"].ToString() + " 已不存在");
                        wf.Flush();
                        wf.Close();
                    }
                }
                using (StreamWriter wf = File.AppendText("ReOperDBm.log"))
                {
                    wf.WriteLine(DateTime.Now.ToString() + " " + dr["Moviename"].ToString() + dr["realname"].ToString() + "入库完成");
                    wf.Flush();
                    wf.Close();
                }
            }
            catch (Exception e)
            {
                using (StreamWriter wf = File.AppendText("ReOperDBm.log"))
                {
                    wf.WriteLine(DateTime.Now.ToString() + " " + e.Message + "下载完再入库等操作 ----- 错误");
                    wf.Flush();
                    wf.Close();
                }
            }

        }

        /// <summary>
        /// Records a finished PC movie with three OperDB calls in order: marking it done by movie
        /// id, adding the child movie record from url, file id and real name, and fetching its
        /// picture. If one call throws, the calls after it are skipped and the error is logged.
        /// </summary>
        private void DownloadFinishToDB(DataRow dr)
        {
            try
            {
                OperDB.DownOKInToDB(dr["movieid"].ToString());
                 // The differently cased column names all resolve because DataRow column lookup
                 // ignores case when names differ only by case.
                 OperDB.IntoChilldMovie(dr["MovieID"].ToString(), dr["movieurl"].ToString(), dr["FileID"].ToString(), dr["RealName"].ToString());
                 OperDB.DownloadPicByMovieID(dr["MovieId"].ToString());
            }
            catch (Exception e)
            {
                using (StreamWriter wf = File.AppendText("panelDownload.log"))
                {
                    wf.WriteLine(DateTime.Now.ToString() + " " + e.Message + "下载完入库等操作 ----- 错误");
                    wf.Flush();
                    wf.Close();
                }
            }

        }

        /// <summary>
        /// Phone version of DownloadFinishToDB; the same three steps use the Phone OperDB calls,
        /// with errors logged to panelDownloadm.log.
        /// </summary>
        private void DownloadFinishToDBPhone(DataRow dr)
        {
            try
            {
                OperDB.DownOKInToDBPhone(dr["movieid"].ToString());
                OperDB.IntoChilldMoviePhone(dr["MovieID"].ToString(), dr["movieurl"].ToString(), dr["FileID"].ToString(), dr["RealName"].ToString());
                OperDB.DownloadPicByMovieIDPhone(dr["MovieId"].ToString());
            }
            catch (Exception e)
            {
                using (StreamWriter wf = File.AppendText("panelDownloadm.log"))
                {
                    wf.WriteLine(DateTime.Now.ToString() + " " + e.Message + "下载完入库等操作 ----- 错误");
                    wf.Flush();
                    wf.Close();
                }
            }

        }

        /// <summary>
        /// Gives a file the extension detected from its content. MhPublic.GetExt reads the real
        /// type, and if it differs from the name's extension the file is moved to the new name and
        /// the row's movieurl is updated. When b is true, the download table is updated for the
        /// same fileid. Any failure, including a target name that already exists, is silently
        /// ignored.
        /// </summary>
        private void GetTrueExtAndReName(DataRow dr, bool b)
        {
            try
            {

                FileInfo fi = new FileInfo(dr["movieurl"].ToString());
                string lastEX = "";
                try
                {
                    // The current extension is lower-cased and stripped of its dot, so "Movie.AVI"
                    // gives "avi".
                    lastEX = fi.Extension.Replace(".", "").ToLower();
                }
                catch
                {

                }
                string ex = FastMovieItem.AppCode.MhPublic.GetExt(fi.FullName);

                // Nothing is renamed when either extension is empty.
                if (ex.ToString() != "" && lastEX.ToString() != "")
                {
                    // Pairs that both contain "rm", such as a name ending in rmvb with a detected
                    // rm, count as a match and are left alone.
                    if (ex.ToString().Contains("rm") && lastEX.Contains("rm"))
                    {

                    }
                    else
                    {
                        if (ex.ToString() != lastEX.ToString())
                        {
                            // Example: "D:\a.avi" with a detected "mkv" becomes "D:\a.mkv".
                            string nn = fi.FullName.Replace(fi.Extension, "." + ex + "");

                            File.Move(fi.FullName, nn);
                            dr["movieurl"] = nn;
                            if (b)
                            {
                                MySqlHelper.ExecuteNonQuery(connectionString, "update download set movieurl=@movieurl where fileid=@fileid", new MySqlParameter("@movieurl", nn), new MySqlParameter("@fileid", dr["fileid"].ToString()));

                            }

                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Finalises a completed PC download passed in as a DataRow[] and acts on the first row
        /// only. It marks state "4" and clears ifpause, then reports the downloaded amount while
        /// the handle in mh is still valid. It then hands the handle and SHA1 to FinishDownload,
        /// sets mh to 0, saves the rows with UpdateDB and records the movie. Errors go to
        /// panelDownload.log.
        /// </summary>
        private void DownlaodTaskFinishbt(object dro)
        {
            try
            {
                DataRow[] dr = (DataRow[])dro;
                if (dr.Length > 0)
                {
                    dr[0]["State"] = "4";
                    dr[0]["ifpause"] = "";
                    // Reading the statistics needs the open handle, so this runs before the handle
                    // is passed to FinishDownload.
                    UPDownloadedTo150(Convert.ToUInt32(dr[0]["mh"].ToString()));
                    FinishDownload(Convert.ToUInt32(dr[0]["mh"].ToString()), dr[0]["SHA1"].ToString());
                    // mh is cleared before UpdateDB, so the saved row no longer shows a handle and
                    // it stops counting toward the seeding limit.
                    dr[0]["mh"] = 0;



                    UpdateDB(dr);
                    DownloadFinishToDB(dr[0]);
                }


            }
            catch (Exception e)
            {
                using (StreamWriter wf = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    wf.WriteLine(DateTime.Now.ToString() + " " + e.Message + "panelDownload.cs14");
                    wf.Flush();
                    wf.Close();
                }
            }
        }

    }
}
