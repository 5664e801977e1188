/*
 * Starts one queued movie download. It looks up the task by file id in the in-memory task table
 * dtAllTask and runs a chain of gate checks: version, download time window, save paths,
 * high-definition duplicates, running-task limit, series episode order and deleted movies. If all
 * pass, it opens the stored torrent through FTKernelAPI and hands it to a native downloader. The
 * task row is the shared state: its State, mh, SHA1, MovieUrl and moviesize columns are rewritten
 * as the method goes and saved through UpdateDB or UpdateDB1. Whenever a task is cancelled, or
 * finishes without a download, DownloadTaskRandomStart is called so another queued task can take
 * the slot.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ImportProgram;
using System.Runtime.InteropServices;
using RMath = System.Math;
using System.IO;
using MySql.Data.MySqlClient;
using System.ServiceProcess;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using FastMovieItem.AppCode;

namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        /// <summary>
        /// 下载影片
        /// </summary>
        private void DownloadStart(string fileid)
        {
            try
            {
                // Versions 2, 3 and 5, or an empty base download directory, start nothing at all;
                // the call returns silently before any task lookup.
                if (3 == iVersionID || 2 == iVersionID || 5 == iVersionID || sDownPath == "")
                    return;

                #region 判断是否在自动下载时间内
                // The time-window check applies only when a schedule table has been loaded; with
                // dttime null, downloads may start at any time.
                if (dttime != null)
                {
                    if (!IfInAutoDownTimeNew())
                    {
                        _frmRM.notifyIcon1.ShowBalloonTip(2000, "提示", "现在不在你设置的下载时间范围内!", ToolTipIcon.Info);
                        setDeleteLog("panelDownload.log", "现在不在你设置的下载时间范围内!");
                        return;
                    }
                }
                #endregion

                #region 判断是否设置了下载位置
                // _saveDirPath is scanned later for the drive letter of the target path, so a null
                // list stops here and the user is told to set a download path.
                if (_saveDirPath == null)
                {
                    _frmRM.notifyIcon1.ShowBalloonTip(1000, "提示", "你还没有设置你的下载路径,请到常用设置-下载路径设置!", ToolTipIcon.Info);
                    return;
                }
                #endregion
                string path;
                DataRow[] rows = null;
                DataRow addedrow;
                DataTable dtmoviebetween;
                DataTable dtMh1;

                // cur holds the parsed MovieLevel for series tasks and stays 0 when that value is
                // missing or not an integer.
                int cur = 0;

                string fpath = string.Empty;

                // strSDKPath is the executable's folder, used to find the Config.INI passed to the
                // native downloader.
                string strSDKPath = System.Windows.Forms.Application.StartupPath;
                bool ret = false;
                byte[] tobj = new byte[0];

                // filecheck gets one byte per file in the torrent, and every byte is set to 1, so
                // all files are selected.
                byte[] filecheck = null;

                UInt32 k_torrent = 0;
                int s = 0;
                bool isfile = false;
                UInt32 k_downer = 0;
                UInt64 ssize;

                //在下载队列里面，查找要交给sdk下载的这条任务
                rows = dtAllTask.Select(string.Format("fileid='{0}'", fileid));
                // An unknown file id is ignored; all later code reads rows[0], so everything below
                // relies on at least one match.
                if (rows.Length <= 0)
                    return;

                #region 高清检测
                // When a high-definition catalogue (dtgq) is loaded, a normal task is dropped if
                // an HD edition of the same title exists, and an HD task (class 16) calls
                // downloadgaoqing with the bare title.
                if (dtgq != null && dtgq.Rows.Count > 0)
                {
                    if (rows[0]["movieclassid"].ToString() != "16")
                    {
                        //检测是否存在高清版资源
                        DataRow[] GQrows = dtgq.Select("moviename='" + rows[0]["moviename"].ToString() + "(高清版)' or moviename='" + rows[0]["moviename"].ToString() + "（高清版）'");
                        // The HD name is matched with both half-width and full-width parentheses.
                        // On a match, every task of this movieid gets State 3 in memory and in the
                        // downloadnew table, and its list item is removed. Removal errors are
                        // swallowed so one bad item does not stop the rest.
                        if (GQrows.Length > 0)
                        {
                            DataRow[] rowss = dtAllTask.Select("movieid='" + rows[0]["movieid"].ToString() + "'");
                            foreach (DataRow row in rowss)
                            {
                                addedrow = row;
                                addedrow["State"] = 3;
                                try
                                {
                                    DelListViewItemByName(addedrow["fileid"].ToString());
                                }
                                catch
                                {
                                }
                            }
                            MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set state=3 where movieid=@movieid",
                                new MySqlParameter("@movieid", rows[0]["movieid"].ToString()));
                            DownloadTaskRandomStart();
                            return;
                        }
                    }
                    else
                    {
                        // A title ending in either form of the HD suffix is cut back to the plain
                        // title, which downloadgaoqing receives; this HD task then goes on through
                        // the remaining checks.
                        string truemoviename = rows[0]["moviename"].ToString().Replace("(高清版)", "").Replace("（高清版）", "");
                        downloadgaoqing(truemoviename);
                    }
                }
                #endregion

                #region 限制下载个数和不重复下载
                // Only idle tasks may start: mh must be "0" (no downloader handle) and State must
                // be 0 or 2. Anything else is logged to reca.log with title, episode, mh and state
                // and then skipped, so the same task is not started twice.
                if (rows[0]["mh"].ToString() != "0" || (rows[0]["State"].ToString() != "0" && rows[0]["State"].ToString() != "2"))
                {
                    string logdir = "reca.log";
                    setDeleteLog(logdir, rows[0]["moviename"].ToString() + " " + rows[0]["realname"].ToString() + " 返回 " + rows[0]["mh"].ToString() + " " + rows[0]["state"].ToString());
                    return;//表示当前任务正在下载
                }


                //获取所有运行中的下载任务
                DataRow[] rowstate = dtAllTask.Select("mh<>'0' and state<>'4'");
                // Running tasks are those holding a handle (mh not '0') that are not finished
                // (state 4). Once their count reaches FastMovie.AlowMaxDownloadTaskNumber, for
                // example 3 of 3, the call returns and the task stays queued.
                if (rowstate.Length >= int.Parse(FastMovie.AlowMaxDownloadTaskNumber))
                    return;
                #endregion

                #region 将相同影片的子任务加入进来
                // Series classes 11, 17 and 20 with a non-empty episode name are handled per
                // episode. Missing episodes are pulled from the database into the queue, and the
                // episode MinStr picks among the waiting ones is started instead of the requested
                // one.
                if (rows[0]["RealName"].ToString() != ""
                    && (rows[0]["MovieClassID"].ToString() == "11" || rows[0]["MovieClassID"].ToString() == "17" || rows[0]["MovieClassID"].ToString() == "20"))
                {
                    try
                    {
                        // A blank or non-numeric MovieLevel throws here and is swallowed, leaving
                        // cur at 0, which selects the ordinary-series query below.
                        cur = int.Parse(rows[0]["MovieLevel"].ToString());
                    }
                    catch
                    { 
                    }

                    #region 补充剧集任务
                    // Episodes are topped up from the database only when ReSort is empty.
                    if (rows[0]["ReSort"].ToString() == "")
                    {
                        if (cur != 0)
                        {
                            #region 高清第三方剧集
                            // With a nonzero level, episodes come from downloadext rows whose
                            // movielevel is nonzero and notdownload is 0. Both queries keep only
                            // rows with State below 3 in classes whose IsAutoAudit is '0', ordered
                            // numerically by realname.
                            dtmoviebetween = MySqlHelper.ExecuteDataset(connectionString
                             , "select d.id, d.movieid,d.moviename,d.state,d.movieurl,d.torrent,d.ifpause" +
                          ",d.moviefromurl,d.taskjointime,d.moviesize,d.movierate,d.realname,d.movieclassid" +
                          ",m.movieclassname,d.fileid,d.filetype,d.mh,e.movielevel,d.movieage,d.movieplayer" +
                          ",a.movieareaname from downloadnew d,movieclass m" +
                          ",moviearea a" +
                          ",downloadext e" +
                          " where d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid" +
                          " and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0" +
                          " and d.movieid=@movieid" +
                          " order by cast(realname as signed)",
                          new MySqlParameter("@movieid", rows[0]["movieid"].ToString())).Tables[0];
                            #endregion
                        }
                        else
                        {
                            #region 普通剧集
                            // Ordinary series leave out any movieid that has a downloadext row
                            // with notdownload below 1.
                            dtmoviebetween = MySqlHelper.ExecuteDataset(connectionString
                          , "select d.id, d.movieid,d.moviename,d.state,d.movieurl,d.torrent,d.ifpause" +
                          ",d.moviefromurl,d.taskjointime,d.moviesize,d.movierate,d.realname,d.movieclassid" +
                          ",m.movieclassname,d.fileid,d.filetype,d.mh,d.movielevel,d.movieage,d.movieplayer" +
                          ",a.movieareaname from downloadnew d,movieclass m" +
                          ",moviearea a" +
                          " where d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieareaid=a.movieareaid" +
                          " and movieid not in (select movieid from downloadext where notdownload<1)" +
                          " and d.movieid=@movieid" +
                          " order by cast(realname as signed)",
                          new MySqlParameter("@movieid", rows[0]["movieid"].ToString())).Tables[0];

                            #endregion
                        }
                        // Top-up happens only when at least one episode of this movie is already
                        // waiting (state 0) and the database returns more rows than are waiting.
                        // For example, 5 database rows against 2 waiting rows imports the missing
                        // episodes.
                        DataRow[] rowss = dtAllTask.Select("movieid='" + rows[0]["MovieID"].ToString() + "' and state=0 ");
                        if (rowss.Length > 0)
                        {
                            if (dtmoviebetween.Rows.Count > rowss.Length)
                            {
                                foreach (DataRow addrow in dtmoviebetween.Rows)
                                {
                                    addedrow = addrow;
                                    // A row is imported only when its fileid is not yet in
                                    // dtAllTask, and a list item is added only when lvMain has no
                                    // item keyed by that fileid, so repeated calls duplicate
                                    // neither.
                                    DataRow[] rowlist = dtAllTask.Select("fileid='" + addedrow["fileid"].ToString() + "'");
                                    if (!(rowlist.Length > 0))
                                    {
                                        this.dtAllTask.ImportRow(addedrow);
                                    }
                                    if (!this.lvMain.Items.ContainsKey(addedrow["fileid"].ToString()))
                                    {
                                        // The list item shows "movie\episode" as its name, but
                                        // takes class name, level and area from the requested
                                        // task's row, not from the imported row.
                                        this.ListView_AddItem(new DownloadMovieInfoBean(addedrow["MovieID"].ToString(),
                                                                             addedrow["MovieName"].ToString() + "\\" + addedrow["RealName"].ToString(),
                                                                             rows[0]["MovieClassName"].ToString()
                                                                             , addedrow["MovieSize"].ToString(),
                                                                             addedrow["MovieRate"].ToString(), null, "等待", null, rows[0]["MovieLevel"].ToString(), null, addedrow["fileid"].ToString(), addedrow["MovieAge"].ToString(), addedrow["MoviePlayer"].ToString(), rows[0]["MovieAreaName"].ToString()));
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    #region
                    // Among all waiting episodes of this movie, MinStr picks one file id. If it
                    // differs from the requested id, the method restarts with it and this call
                    // ends, so the gate checks run again for the chosen episode.
                    DataRow[] bwrows = dtAllTask.Select("movieid='" + rows[0]["MovieID"].ToString() + "' and state=0 ");
                    if (bwrows.Length > 0)
                    {
                        string newFileID = MinStr(bwrows);
                        if (newFileID != fileid.ToString())
                        {
                            DownloadStart(newFileID);
                            return;
                        }

                    }
                    #endregion

                }
                #endregion

                #region  判断当前要下载的影片是否有删除
                int isdelete = 0;
                string trueName = "";
                string strSQL1 = "";
                // For classes below 10, a row in the movie table named with the HD suffix means an
                // HD copy already exists. The whole movie is then cancelled as above, but saved
                // through UpdateDB.
                if (Convert.ToInt32(rows[0]["movieclassid"].ToString()) < 10)
                {
                    trueName = rows[0]["moviename"].ToString() + "(高清版)";
                }
                if (trueName != "")
                {
                    strSQL1 = "select isDelete,filepath from movie where  moviename=@moviename";
                    dtMh1 = MySqlHelper.ExecuteDataset(connectionString, strSQL1, new MySqlParameter("@moviename", trueName)).Tables[0];
                    if (dtMh1.Rows.Count > 0)
                    {
                        DataRow[] rowss = dtAllTask.Select("movieid='" + rows[0]["movieid"].ToString() + "'");
                        foreach (DataRow row in rowss)
                        {
                            addedrow = row;
                            try
                            {
                                addedrow["State"] = 3;
                                DelListViewItemByName(addedrow["fileid"].ToString());
                            }
                            catch
                            {
                            }
                        }
                        UpdateDB(rowss);
                        DownloadTaskRandomStart();
                        return;
                    }
                    else
                        strSQL1 = "select isDelete,filepath from movie where MovieId = @movieid";
                }
                else
                    strSQL1 = "select isDelete,filepath from movie where MovieId = @movieid";

                // When no HD row applies, the lookup uses this movie's own id. The dtMh1 from this
                // query is reused later for the filepath of multi-file torrents, and isDelete
                // stays 0 when the movie has no row.
                dtMh1 = MySqlHelper.ExecuteDataset(connectionString, strSQL1, new MySqlParameter("@movieid", rows[0]["MovieID"].ToString())).Tables[0];
                if (dtMh1.Rows.Count > 0)
                {
                    isdelete = int.Parse(dtMh1.Rows[0]["isDelete"].ToString());
                }
                // A movie flagged as deleted (isDelete 1) cancels all its queued tasks with State
                // 3 and frees the slot for another task.
                if (isdelete == 1)
                {
                    DataRow[] rowss = dtAllTask.Select("movieid='" + rows[0]["movieid"].ToString() + "'");
                    foreach (DataRow row in rowss)
                    {
                        addedrow = row;
                        try
                        {
                            addedrow["State"] = 3;
                            DelListViewItemByName(addedrow["fileid"].ToString());
                        }
                        catch
                        {

                        }
                    }
                    
                    UpdateDB(rowss);
                    DownloadTaskRandomStart();
                    return;
                }
                #endregion

                // The torrent is stored as bytes in the task row and opened from memory with the
                // password pwd; a zero handle means the open failed.
                tobj = rows[0]["torrent"] as byte[];

                Int32 bufflen = tobj.Length;
                IntPtr errcode = new IntPtr();
                k_torrent = FTKernelAPI.FTK_Torrent_OpenObj(tobj, bufflen, 0, pwd, false, false, errcode);
                if (0 == k_torrent)
                {
                    // File.CreateText overwrites this error log each time, so it holds only the
                    // most recent failing title.
                    using (StreamWriter sw = File.CreateText(System.Windows.Forms.Application.StartupPath + "\\下载任务出错.log"))
                    {
                        sw.WriteLine(DateTime.Now + "   " + rows[0]["MovieName"].ToString());
                        sw.Flush();
                        sw.Close();
                    }
                    return;
                }

                s = FTKernelAPI.FTK_Torrent_GetFilesCount(k_torrent);
                filecheck = new byte[s];
                for (int i = 0; i < s; i++)
                {
                    filecheck[i] = 1;
                }


                // The hex info hash, with any '%' removed, is stored in the row's SHA1 column and
                // later registered against the downloader handle.
                string infohash = Marshal.PtrToStringAnsi(FTKernelAPI.FTK_Torrent_GetHexInfoHash(k_torrent));

                infohash = infohash.Replace("%", "");
                rows[0]["SHA1"] = infohash;


                // From here on, each return below closes both the downloader and the torrent
                // handle before leaving.
                k_downer = FTKernelAPI.FTK_Downloader_Open();

                // A single-file torrent can be checked against a file already on disk. A
                // multi-file torrent takes its folder from the movie table's filepath instead.
                isfile = FTKernelAPI.FTK_Torrent_IsFile(k_torrent);
                if (isfile)
                {

                    // For series and for classes 10 and 13, an older stored copy of the movie is
                    // deleted through DeleteALLMovie first; IsDelOldMovie then forces a fresh
                    // download.
                    bool IsDelOldMovie = false;
                    if (rows[0]["movieclassid"].ToString() == "11"
                        || rows[0]["movieclassid"].ToString() == "10"
                        || rows[0]["movieclassid"].ToString() == "13"
                        || rows[0]["movieclassid"].ToString() == "17"
                        || rows[0]["movieclassid"].ToString() == "20")
                    {
                        if (OperDB.OldMovieIsExist(rows[0]["movieid"].ToString()))
                        {
                            IsDelOldMovie = true;
                            DataRow drPath = MySqlHelper.ExecuteDataRow(connectionString,
                               "select * from movie where movieid=@movieid",
                               new MySqlParameter("@movieid", rows[0]["movieid"].ToString()));
                            DeleteALLMovie(drPath, true);
                        }
                    }
                    
                    // FileIsExist returns a stored path for this movie and episode, or an empty
                    // string when there is none.
                    string filepath1 = OperDB.FileIsExist(rows[0]["MovieID"].ToString(), rows[0]["RealName"].ToString());
                    if (filepath1 != "")
                    {
                        rows[0]["MovieUrl"] = filepath1;

                        try
                        {
                            // A path without ":\" is treated as encrypted and decrypted with
                            // FastMovie's key and IV. For the listed classes, a plain drive path
                            // instead discards the old copy. Exceptions from either branch are
                            // ignored.
                            if (!filepath1.Contains(":\\"))
                            {
                                filepath1 = Decrypt(filepath1, FastMovie.sKey, FastMovie.sLV);
                            }
                            else
                            {
                                if (rows[0]["movieclassid"].ToString() == "11"
                                    || rows[0]["movieclassid"].ToString() == "10"
                                    || rows[0]["movieclassid"].ToString() == "13"
                                    || rows[0]["movieclassid"].ToString() == "17"
                                    || rows[0]["movieclassid"].ToString() == "20")
                                {
                                    filepath1 = "";
                                    IsDelOldMovie = true;
                                    DataRow drPath = MySqlHelper.ExecuteDataRow(connectionString,
                                  "select * from movie where movieid=@movieid",
                                  new MySqlParameter("@movieid", rows[0]["movieid"].ToString()));
                                    DeleteALLMovie(drPath, true);
                                }
                            }
                        }
                        catch { }
                        // If nothing was deleted, the existing file is kept only when MovieUrl
                        // holds no drive colon and MhPublic.SHA1IsEqual confirms it matches the
                        // torrent. The task is then marked finished (state 4) with no download.
                        // Otherwise the stored movie is removed and the task downloads afresh.
                        if (!IsDelOldMovie)
                        {
                            if ((rows[0]["MovieUrl"].ToString().IndexOf(":") > 0 ||
                               !MhPublic.SHA1IsEqual(k_torrent, filepath1)))
                            {
                                rows[0]["movieurl"] = "";
                                DataRow drPath = MySqlHelper.ExecuteDataRow(connectionString,
                               "select * from movie where movieid=@movieid",
                               new MySqlParameter("@movieid", rows[0]["movieid"].ToString()));
                                DeleteALLMovie(drPath, true);
                            }
                            else
                            {
                                rows[0]["state"] = 4;
                                UpdateDB(rows);
                                FTKernelAPI.FTK_Downloader_Close(k_downer);
                                FTKernelAPI.FTK_Torrent_Close(k_torrent);
                                k_torrent = 0;
                                infohash = null;
                                k_downer = 0;
                                DownloadTaskRandomStart();
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Doubled backslashes from the database are collapsed, so D:\\films becomes
                    // D:\films.
                    if (dtMh1.Rows.Count > 0)
                    {
                        fpath = dtMh1.Rows[0]["filepath"].ToString();
                        path = fpath.Replace("\\\\", "\\");
                        rows[0]["MovieUrl"] = path;

                        UpdateDB(rows);
                    }
                }
                // A stored URL with a drive colon after its first character is reused as the
                // target. Otherwise the target is sDownPath plus the movie name, created if
                // missing, with "RealName.FileType" appended for a single file.
                if (rows[0]["movieurl"].ToString().Trim() != "" && rows[0]["movieurl"].ToString().IndexOf(":") > 0)
                {
                    fpath = rows[0]["movieurl"].ToString();
                    path = fpath.Replace("\\\\", "\\");
                }
                else
                {
                    // sDownPath is joined directly to the movie name, with no separator added
                    // here.
                    path = sDownPath + rows[0]["moviename"].ToString();

                    try
                    {
                        if (!(Directory.Exists(path)))
                        {
                            Directory.CreateDirectory(path);

                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A failure to create the directory is only logged; the download still
                        // goes on with this path.
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "panelDownload.cs7");
                            sw.Flush();
                            sw.Close();
                        }
                    }


                    if (isfile)
                        path = path + "\\" + rows[0]["RealName"].ToString() + "." + rows[0]["FileType"].ToString();
                }

                bool bOk = false;

                // bOk is set when the target's drive letter, as in "D:\", appears in any
                // configured save directory.
                foreach (string valuedir in _saveDirPath)
                {
                    if (valuedir.Contains(path.Substring(0, 1) + ":\\"))
                    {
                        bOk = true;
                        break;
                    }
                }

                if (bOk)
                {
                    int i;
                    // Up to six rounds: while free space minus MessageSize is below 1, DeleteMovie
                    // frees space on that drive and the check repeats. Enough space breaks the
                    // loop early; if all six rounds fail, i ends at 6 and the start is abandoned.
                    for (i = 0; i < 6; i++)
                    {
                        float f_DriverSize = System.Convert.ToSingle(MhPublic.GetFreeSpace(path));

                        if (1 > f_DriverSize - MessageSize)
                        {
                            this.DeleteMovie(path.Substring(0, 1));
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (i >= 6)
                    {
                        setDeleteLog("panelDownload.log", " 开始下载出错,磁盘空间不足，请手动删除！");
                        FTKernelAPI.FTK_Downloader_Close(k_downer);
                        FTKernelAPI.FTK_Torrent_Close(k_torrent);
                        return;
                    }
                }
                else
                {
                    // Targets on other drives get no cleanup rounds. With free space below 3, or
                    // when GetIfCanDel returns false, the start is abandoned and an overwritten
                    // log records why.
                    float f_DriverSize = System.Convert.ToSingle(MhPublic.GetFreeSpace(path));

                    if (3 > f_DriverSize)
                    {
                        using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\开始下载出错.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + "\t开始下载出错,磁盘空间不足,请检查临时下载目录所在的空间 ");
                            sw.Flush();
                            sw.Close();
                        }
                        FTKernelAPI.FTK_Downloader_Close(k_downer);
                        FTKernelAPI.FTK_Torrent_Close(k_torrent);
                        return;
                    }
                    if (!GetIfCanDel())
                    {
                        using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\开始下载出错.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + "\t开始下载出错,所选下载路径的磁盘空间已不足,自动删除失败,请手动删除");
                            sw.Flush();
                            sw.Close();
                        }
                        FTKernelAPI.FTK_Downloader_Close(k_downer);
                        FTKernelAPI.FTK_Torrent_Close(k_torrent);
                        return;
                    }
                }


                // Storing the downloader handle in mh marks this task as running for the duplicate
                // and concurrency checks; each failure below resets it to 0.
                rows[0]["mh"] = k_downer.ToString();

                string urllist = rows[0]["MovieFromUrl"].ToString();
                //播放地址
                try
                {
                    // MovieFromUrl holds the encrypted source address and is decrypted with the
                    // panel's key and IV before use.
                    urllist = Decrypt(urllist, sKey, sLV);
                    // The NAT peer callback delegate is kept in a field and held by a GCHandle, so
                    // the garbage collector does not reclaim it while native code can still call
                    // it.
                    nat_peer_cb = ftk_nat_peer_cb;
                    fpeercallHandle = GCHandle.Alloc(nat_peer_cb);
                    FTKernelAPI.FTK_Downloader_SetNatPeerCB(k_downer, nat_peer_cb);
                    try
                    {
                        string name1 = urllist.Substring(urllist.IndexOf(":") + 1).ToString();
                        name1 = name1.Substring(name1.IndexOf(":") + 1).ToString();
                        name1 = name1.Substring(name1.IndexOf("/") + 1).ToString();
                        string movieurl = name1.Substring(name1.IndexOf("/") + 1).ToString();

                        // Series classes use the TV/ folder, classes 10 and 12 add no mirrors, and
                        // every other class uses rmvb/.
                        string cp = "";
                        if (rows[0]["MovieClassID"].ToString() == "11"
                            || rows[0]["MovieClassID"].ToString() == "17"
                            || rows[0]["MovieClassID"].ToString() == "20")
                        {
                            cp = "TV/";
                        }
                        else if (rows[0]["MovieClassID"].ToString() == "12"
                            || rows[0]["MovieClassID"].ToString() == "10")
                        {
                            cp = "";
                        }
                        else
                        {
                            cp = "rmvb/";
                        }
                        // Eight fixed mirror addresses are placed ahead of the decrypted source,
                        // all separated by '|' so the downloader can split them into web-seed
                        // paths.
                        if (cp != "")
                            urllist = "http://iptv.vod-mirror.example:10700/" + cp + movieurl
                                + "|http://iptv.vod-mirror.example:10710/" + cp + movieurl
                                + "|http://iptv2.vod-mirror.example:10700/" + cp + movieurl
                                + "|http://iptv2.vod-mirror.example:10710/" + cp + movieurl
                                + "|http://iptv1.vod-mirror.example:10700/" + cp + movieurl
                                + "|http://iptv3.vod-mirror.example:10700/" + cp + movieurl
                                + "|http://iptv0.vod-mirror.example:10700/" + cp + movieurl
                                + "|http://huanchong.vod-mirror.example:15100/" + cp + movieurl
                            + "|" + urllist;
                    }
                    catch (System.Exception ex)
                    {
                        // A parsing error leaves the decrypted source as the only web seed.
                        using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\paneldizhi.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + ex.Message.ToString() + " 追加地址错误");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                    // Trackers from sAnnounced and the '|'-separated web seeds are set before
                    // FTK_Downloader_Init3 runs.
                    FTKernelAPI.FTK_Downloader_PreInitTrackers(k_downer, sAnnounced);
                    FTKernelAPI.FTK_Downloader_PreInitWebSeedURLPaths(k_downer, '|', urllist, urllist);
                }
                catch
                {
                    // A failure in decryption or callback setup aborts the start, closing both
                    // handles and resetting mh to 0.
                    using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\paneldizhi.log"))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + " ddfsdfasdfasdfasdffdsfsd");
                        sw.Flush();
                        sw.Close();
                    }
                    FTKernelAPI.FTK_Downloader_Close(k_downer);
                    rows[0]["mh"] = 0;
                    FTKernelAPI.FTK_Torrent_Close(k_torrent);
                    k_torrent = 0;
                    return;
                }

                // The downloader is initialized from the same torrent bytes, with all files
                // selected, the target path and the Config.INI beside the executable.
                ret = FTKernelAPI.FTK_Downloader_Init3
                (k_downer, tobj, tobj.Length, filecheck, s, false, path
                , strSDKPath + "\\Config.INI", null, null, false, pwd, 0);
                if (!ret)
                {
                    FTKernelAPI.FTK_Downloader_Close(k_downer);
                    k_downer = 0;
                    rows[0]["mh"] = 0;
                    FTKernelAPI.FTK_Torrent_Close(k_torrent);
                    k_torrent = 0;
                    infohash = null;
                    return;
                }

                // Execute starts the transfer; if it fails, the task returns to idle with mh 0.
                ret = FTKernelAPI.FTK_Downloader_Execute(k_downer);
                if (!ret)
                {
                    FTKernelAPI.FTK_Downloader_Close(k_downer);
                    FTKernelAPI.FTK_Torrent_Close(k_torrent);
                    k_torrent = 0;
                    infohash = null;
                    k_downer = 0;
                    rows[0]["mh"] = 0;

                    return;
                }
                // After a successful start, the info hash is registered globally against the
                // downloader handle, and the total size read from the torrent is stored as
                // moviesize.
                FTKernelAPI.FTK_GlobalVar_AddTorrentSHA1(infohash, k_downer);
                ssize = FTKernelAPI.FTK_Torrent_GetFileSize(k_torrent);


                rows[0]["moviesize"] = ssize;

                // State 1 marks the task as downloading, and an empty ifpause defaults to 8.
                rows[0]["State"] = "1";

                if (rows[0]["ifpause"].ToString() == "")
                {
                    rows[0]["ifpause"] = "8";
                }
                // Only the torrent handle is closed here; the downloader stays open, and its
                // handle is kept in mh.
                FTKernelAPI.FTK_Torrent_Close(k_torrent);
                k_torrent = 0;
                if (rows[0]["MovieUrl"].ToString() != path)
                {
                    rows[0]["MovieUrl"] = path;
                }
                // The updated row, including the final target path, is saved through UpdateDB1.
                UpdateDB1(rows);

            }
            catch (System.Exception ex)
            {
                // Any other exception is only logged with its message; the row keeps whatever
                // columns were already changed.
                setDeleteLog("panelDownload.log", ex.Message + "开始下载出错");
            }
        }
    }
}
