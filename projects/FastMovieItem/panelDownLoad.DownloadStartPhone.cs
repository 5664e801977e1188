/*
 * Starts one BitTorrent download through FTKernelAPI for a row of dtPhone chosen by fileid, and
 * also repairs stored file paths on disk and in the database. DownloadStartPhone runs a chain of
 * gates first: version, time window, save path, an HD copy, the row's state, the number of running
 * tasks, episode order and the movie's delete flag. Only then does it open the torrent, check for
 * an existing copy, pick a save path, check free disk space, set trackers and web seeds, and start
 * the downloader. Many exits that mark rows as removed or finished pass control to
 * DownloadTaskRandomStartPhone, so another task starts in place of this one. The row's mh column
 * holds the live downloader handle as a string, and "0" means none. CheckMoviePath and
 * CheckFileExt each walk the childmovie table once, move files and rewrite their paths, and record
 * a "CheckMoviePath" value only when every row succeeds.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.IO;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

using System.Management;

using Microsoft.Win32;


using System.Data.SqlClient;
using System.Runtime.InteropServices;

using System.ServiceProcess;

using System.Security.Cryptography;
using System.Windows.Forms.VisualStyles;
using FastMovieItem.AppCode;
using FastMovieItem.Properties;

namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        /// <summary>
        /// fileid must match a row in dtPhone. Most refusals return silently or only write a log or
        /// a tray balloon. Any exception not caught locally ends in the outer catch, which logs its
        /// message to panelDownload.log.
        /// </summary>
        private void DownloadStartPhone(string fileid)
        {

            try
            {
                // Version IDs 2, 3 and 5, or an empty sDownPath, end the call before anything else
                // is checked, and nothing is logged.
                if (3 == iVersionID ||2 == iVersionID || 5 == iVersionID || sDownPath == "")
                {
                    return;
                }
                // The download time window is checked only when dttime is set. Outside the window
                // the user sees a balloon and a line goes to panelDownload.log.
                if (dttime != null)
                {
                    if (!IfInAutoDownTimeNew())
                    {
                        _frmRM.notifyIcon1.ShowBalloonTip(2000, "提示", "现在不在你设置的下载时间范围内!", ToolTipIcon.Info);
                        setDeleteLog("panelDownload.log", "现在不在你设置的下载时间范围内!");
                        return;
                    }
                }
                // _saveDirPath is needed further down to decide which drive gets the free-space
                // cleanup loop, so a null value stops the start here.
                if (_saveDirPath==null )
                {
                    _frmRM.notifyIcon1.ShowBalloonTip(1000, "提示", "你还没有设置你的下载路径,请到常用设置-下载路径设置!", ToolTipIcon.Info);
                    return;
                }
                DataRow[] files = null;
                int mh = 0;
                string fsha1 = string.Empty;
                string oldfn = string.Empty;
                string appath = Application.StartupPath;
                bool ok = false;
                string fileSavePath = null;
                byte[] abyTorrentData = new byte[0];
                byte[] abyFilesPriority = null;
                uint pTorrent = 0;
                int nFilesCount = 0;
                bool isSingleFile = false;
                int iMovieLevel = 0;
                // Only files[0] is used from here on. If several rows share the fileid the others
                // are ignored, and no row at all means there is nothing to start.
                files = dtPhone.Select(string.Format("fileid='{0}'", fileid));

                if (files.Length <= 0) { return; }

                // This HD check runs only when dtgqPhone has rows. Rows of class "16" take the
                // else branch and do not return.
                if (dtgqPhone != null && dtgqPhone.Rows.Count > 0)//判断该影片是否已经下载完成高清版
                {
                    if (files[0]["movieclassid"].ToString() != "16")
                    {
                        // Both bracket styles are matched. For a moviename of "X", the filter
                        // accepts "X(高清版)" or "X（高清版）".
                        DataRow[] getgaoqing = dtgqPhone.Select("moviename='" + files[0]["moviename"].ToString() + "(高清版)' or moviename='" + files[0]["moviename"].ToString() + "（高清版）'");
                        if (getgaoqing.Length > 0)
                        {
                            // On a match, every dtPhone row of the same movieid gets State 3 and
                            // loses its list item. The database rows are set to state 3 by
                            // movieid, and another task is started instead of this one.
                            DataRow[] delfiles = dtPhone.Select("movieid='" + files[0]["movieid"].ToString() + "'");
                            foreach (DataRow file_upDown in delfiles)
                            {
                                file_upDown["State"] = 3;
                                try
                                {
                                    DelListViewItemByName(file_upDown["fileid"].ToString());
                                }
                                catch { }
                            }

                            MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew_m set state=3 where movieid=@movieid", new MySqlParameter("@movieid", files[0]["movieid"].ToString()));
                            DownloadTaskRandomStartPhone();
                            return;
                        }
                    }
                    else
                    {
                        // Both suffix forms are stripped, so "X(高清版)" becomes "X". That base name
                        // goes to downloadgaoqingPhone, and the method then carries on starting
                        // this file.
                        string sDownMovieNamegaoqing = files[0]["moviename"].ToString().Replace("(高清版)", "").Replace("（高清版）", "");
                        downloadgaoqingPhone(sDownMovieNamegaoqing);
                    }
                }

                // The row may start only when mh is "0" (no downloader handle) and State is "0" or
                // "2". For example, mh "0" with State "1" writes name, realname, mh and state to
                // reca.log and returns.
                if (files[0]["mh"].ToString() != "0" || (files[0]["State"].ToString() != "0" && files[0]["State"].ToString() != "2"))
                {
                    var s = "reca.log";
                    setDeleteLog(s,(files[0]["moviename"].ToString() + " " + files[0]["realname"].ToString() + " 返回 " + files[0]["mh"].ToString() + " " + files[0]["state"].ToString()));
                    return;
                }



                // Rows with a non-zero mh count as running unless their state is 4. int.Parse on a
                // non-numeric setting throws, and the outer catch logs it.
                int iMaxNumber = dtPhone.Select("mh<>'0' and state<>'4'").Length;  // 判断正在下载的个数
                int iAlowMaxDownloadTaskNumber = int.Parse(FastMovie.AlowMaxDownloadTaskNumber);
                // Reaching the limit also blocks the start. With a limit of 3 and 3 rows running,
                // nothing new starts.
                if (iMaxNumber >= iAlowMaxDownloadTaskNumber)
                {
                    _frmRM.notifyIcon1.ShowBalloonTip(1000, "提示", "你的下载任务太多", ToolTipIcon.Info);
                    return;
                }

                //影片和剧集的相互判断
                if (files[0]["RealName"].ToString() != "" && (files[0]["MovieClassID"].ToString() == "11" || files[0]["MovieClassID"].ToString() == "17" || files[0]["MovieClassID"].ToString() == "20"))
                {
                    try
                    {
                        // If MovieLevel does not parse, iMovieLevel stays 0, and the second query
                        // below is chosen.
                        iMovieLevel = int.Parse(files[0]["MovieLevel"].ToString());
                    }
                    catch { }
                    // An empty ReSort makes the method reload the whole series from the database
                    // before it picks which episode to start.
                    if (files[0]["ReSort"].ToString() == "")//判断此集是不是剧集中的第一集
                    {
                        DataTable dtfile;
                        // The two queries differ in how they use downloadext. A non-zero level
                        // joins it, requires movielevel<>0 and notdownload=0, and takes movielevel
                        // from it. Level 0 excludes movies that have a downloadext row with
                        // notdownload<1. Both keep State<3 and IsAutoAudit '0'. Both sort by
                        // realname cast to a signed integer, so "10" comes after "9".
                        if (iMovieLevel != 0)
                        {
                            dtfile = MySqlHelper.ExecuteDataset(connectionString, "select d.id, d.movieid,d.moviename,d.state,d.movieurl,d.torrent,d.ifpause,d.moviefromurl,d.taskjointime,d.moviesize,d.movierate,d.realname,d.movieclassid,m.movieclassname,d.fileid,d.filetype,d.mh,e.movielevel,d.movieage,d.movieplayer,a.movieareaname from downloadnew_m d,movieclass m,moviearea a,downloadext e where d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0 and d.movieid=@movieid order by cast(realname as signed)", new MySqlParameter("@movieid", files[0]["movieid"].ToString())).Tables[0];
                        }
                        else
                        {
                            dtfile = MySqlHelper.ExecuteDataset(connectionString, "select d.id, d.movieid,d.moviename,d.state,d.movieurl,d.torrent,d.ifpause,d.moviefromurl,d.taskjointime,d.moviesize,d.movierate,d.realname,d.movieclassid,m.movieclassname,d.fileid,d.filetype,d.mh,d.movielevel,d.movieage,d.movieplayer,a.movieareaname from downloadnew_m d,movieclass m,moviearea a where d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieareaid=a.movieareaid and movieid not in (select movieid from downloadext where notdownload<1) and d.movieid=@movieid order by cast(realname as signed)", new MySqlParameter("@movieid", files[0]["movieid"].ToString())).Tables[0];
                        }
                        // dtfileb holds this movie's rows in memory that are still at state 0.
                        DataRow[] dtfileb = dtPhone.Select("movieid='" + files[0]["MovieID"].ToString() + "' and state=0 ");
                        if (dtfileb.Length > 0)//已经有剧集在下载中（防止多个剧集同时下载）
                        {
                            // The series is merged only when the database holds more episodes than
                            // are waiting in memory. Each database episode whose fileid is absent
                            // from dtPhone is imported. Any without a list item keyed by fileid is
                            // added with status "等待", with class name, level and area taken from
                            // files[0].
                            if (dtfile.Rows.Count > dtfileb.Length)//数据库中剧集集数大于该剧集在正在下载的剧集中的点
                            {
                                foreach (DataRow dr in dtfile.Rows)
                                {

                                    DataRow dr_1 = dr;
                                    DataRow[] dtfile_1 = dtPhone.Select("fileid='" + dr["fileid"].ToString() + "'");
                                    if (dtfile_1.Length <= 0)
                                    {
                                        dtPhone.ImportRow(dr_1);
                                    }
                                    if (!lvMain.Items.ContainsKey(dr["fileid"].ToString()))
                                    {
                                        ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(), files[0]["MovieClassName"].ToString(), dr["MovieSize"].ToString(), dr["MovieRate"].ToString(), null, ("等待"), null, files[0]["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), files[0]["MovieAreaName"].ToString()));
                                    }
                                }
                            }
                        }



                    }

                    // Among this movie's waiting rows, MinStr picks one fileid. If it is not this
                    // one, the method calls itself for that fileid and returns, so episodes start
                    // in that order. The recursive call passes every gate above again.
                    DataRow[] brofiles = dtPhone.Select("movieid='" + files[0]["MovieID"].ToString() + "' and state=0 ");
                    if (brofiles.Length > 0)//判断兄弟集（该剧集的其他集数）
                    {
                        string fminStr = MinStr(brofiles);
                        if (fminStr != fileid.ToString())
                        {
                            DownloadStartPhone(fminStr);
                            return;
                        }
                    }
                }
                int bDel = 0;
                string pmid = "";
                string sqlmid = "";

                // int.Parse throws on a non-numeric class id, which the outer catch logs. Only
                // classes below SW_SHOWDEFAULT look up an HD-named movie in movie_m.
                if (int.Parse(files[0]["movieclassid"].ToString()) < SW_SHOWDEFAULT)
                {
                    pmid = files[0]["moviename"].ToString() + "(高清版)";
                }
                if (pmid != "")//高清版检查
                {
                    sqlmid = "select isDelete,filepath from movie_m where  moviename=@moviename";
                    // This lookup binds @moviename. If movie_m holds any row with the HD name,
                    // every dtPhone row of this movie gets State 3 and loses its list item.
                    // UpdateDBPhone saves them, and the next task starts.
                    DataTable dtmidd = MySqlHelper.ExecuteDataset(connectionString, sqlmid, new MySqlParameter("@moviename", pmid)).Tables[0];
                    if (dtmidd.Rows.Count > 0)
                    {
                        DataRow[] delfiles = dtPhone.Select("movieid='" + files[0]["movieid"].ToString() + "'");
                        foreach (DataRow file_upDown in delfiles)
                        {
                            try
                            {
                                file_upDown["State"] = 3;
                                DelListViewItemByName(file_upDown["fileid"].ToString());
                            }
                            catch { }
                        }
                        UpdateDBPhone(delfiles);
                        DownloadTaskRandomStartPhone();

                        return;
                    }
                    // With no HD copy, the query switches to a lookup by MovieId, which the call
                    // below binds with @movieid.
                    sqlmid = "select isDelete,filepath from movie_m where MovieId = @movieid";

                }
                else
                {
                    sqlmid = "select isDelete,filepath from movie_m where MovieId = @movieid";
                }
                // isDelete is read from the first matching row only. With no row, bDel stays 0 and
                // the download goes ahead.
                DataTable dtmid = MySqlHelper.ExecuteDataset(connectionString, sqlmid, new MySqlParameter("@movieid", files[0]["MovieID"].ToString())).Tables[0];//删造成种子失效

                if (dtmid.Rows.Count > 0)
                {
                    bDel = int.Parse(dtmid.Rows[0]["isDelete"].ToString());
                }
                // A movie flagged isDelete=1 is removed the same way as in the HD case: State 3
                // for all its rows, list items removed, the database updated, and the next task
                // started.
                if (bDel == 1)
                {

                    DataRow[] delfiles = dtPhone.Select("movieid='" + files[0]["movieid"].ToString() + "'");
                    foreach (DataRow file_upDown in delfiles)
                    {
                        try
                        {
                            file_upDown["State"] = 3;
                            DelListViewItemByName(file_upDown["fileid"].ToString());
                        }
                        catch { }
                    }
                    UpdateDBPhone(delfiles);
                    DownloadTaskRandomStartPhone();
                    return;
                }
                // The torrent bytes come straight from the row's torrent column and are opened
                // with pwd.
                abyTorrentData = files[0]["torrent"] as byte[];
                IntPtr sss = new IntPtr();
                pTorrent = FTKernelAPI.FTK_Torrent_OpenObj(abyTorrentData, abyTorrentData.Length, 0, pwd, false, false, sss);
                // A zero handle means the torrent could not be opened. File.CreateText overwrites
                // 下载任务出错.log each time, so it holds only the latest failure.
                if (0u == pTorrent)
                {
                    using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\下载任务出错.log"))
                    {
                        sw.WriteLine(DateTime.Now + "   " + files[0]["MovieName"].ToString());
                        sw.Flush();
                        sw.Close();
                    }
                    return;
                }
                nFilesCount = FTKernelAPI.FTK_Torrent_GetFilesCount(pTorrent);
                // Every file in the torrent gets priority 1. The array length matches nFilesCount,
                // which Init3 receives below.
                abyFilesPriority = new byte[nFilesCount];
                for (var j = 0; j < nFilesCount; ++j)
                {
                    abyFilesPriority[j] = 1;
                }
                // '%' characters are removed from the hex info-hash before it is stored in SHA1.
                // The same string is registered with FTK_GlobalVar_AddTorrentSHA1 once the
                // downloader runs.
                string sfsha1 = Marshal.PtrToStringAnsi(FTKernelAPI.FTK_Torrent_GetHexInfoHash(pTorrent));
                sfsha1 = sfsha1.Replace("%", "");
                files[0]["SHA1"] = sfsha1;
                // The downloader handle opened here is closed explicitly in the existing-file
                // branches and when web-seed setup, Init3 or Execute fails.
                uint pDowner = FTKernelAPI.FTK_Downloader_Open();
                isSingleFile = FTKernelAPI.FTK_Torrent_IsFile(pTorrent); //true : single file mode.
                // Only single-file torrents are checked against a copy already on disk. Multi-file
                // torrents take the else branch, which reuses movie_m's folder.
                if (isSingleFile)//判断影片是否存在（相同的单文件影片）
                {
                    bool afileexist = false;

                    // For classes 11, 10, 13, 17 and 20, an earlier download of the same movie is
                    // wiped through DeleteALLMoviePhone, and its movie_m row is deleted.
                    // afileexist then skips the hash comparison, so the file downloads anew.
                    if (files[0]["movieclassid"].ToString() == "11" || files[0]["movieclassid"].ToString() == "10" || files[0]["movieclassid"].ToString() == "13" || files[0]["movieclassid"].ToString() == "17" || files[0]["movieclassid"].ToString() == "20")
                    {
                        if (OperDB.OldMovieIsExistPhone(files[0]["movieid"].ToString()))//判断是否有同样剧集下载过
                        {
                            afileexist = true;
                            DataRow upold = MySqlHelper.ExecuteDataRow(connectionString, "select * from movie_m where movieid=@movieid", new MySqlParameter("@movieid", files[0]["movieid"].ToString()));
                            DeleteALLMoviePhone(upold);
                            MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie_m where movieid=@movieid", new MySqlParameter("@movieid", files[0]["movieid"].ToString()));
                        }
                    }

                    // FileIsExistPhone returns a stored path, or "" when there is none. A
                    // non-empty value is written to MovieUrl before any decryption.
                    string sMoviexists = OperDB.FileIsExistPhone(files[0]["MovieID"].ToString(), files[0]["RealName"].ToString());
                    if (sMoviexists != "")
                    {
                        files[0]["MovieUrl"] = sMoviexists;
                        try
                        {
                            // A value without ":\" is treated as encrypted and is decrypted with
                            // the FastMovie keys. A plain drive path in the listed classes is
                            // cleared, and the old movie data is wiped as above. Exceptions here
                            // are swallowed, which leaves sMoviexists as it was.
                            if (!sMoviexists.Contains(":\\"))
                            {
                                sMoviexists = Decrypt(sMoviexists, FastMovie.sKey, FastMovie.sLV);
                            }
                            else
                            {
                                if (files[0]["movieclassid"].ToString() == "11" || files[0]["movieclassid"].ToString() == "10" || files[0]["movieclassid"].ToString() == "13" || files[0]["movieclassid"].ToString() == "17" || files[0]["movieclassid"].ToString() == "20")
                                {
                                    sMoviexists = "";//继续下载
                                    afileexist = true;
                                    DataRow upold = MySqlHelper.ExecuteDataRow(connectionString, "select * from movie_m where movieid=@movieid", new MySqlParameter("@movieid", files[0]["movieid"].ToString()));
                                    DeleteALLMoviePhone(upold);
                                    MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie_m where movieid=@movieid", new MySqlParameter("@movieid", files[0]["movieid"].ToString()));//清空影片库中的数据
                                }
                            }
                        }
                        catch { }
                        // When the old record was wiped, this whole check is skipped and the
                        // method goes on to download.
                        if (!afileexist)
                        {
                            // A hash mismatch means the file on disk is not this torrent's
                            // content. The row is marked 7 and dropped from the list, and this
                            // task gives way to another.
                            if (!MhPublic.SHA1IsEqual(pTorrent, sMoviexists))
                            {

                                // For classes below SW_SHOWDEFAULT, or class 16, with several rows
                                // for the movie, rows with a different RealName get State 3 and
                                // rows with this RealName get 7. All of their list items go, and
                                // one UpdateDBPhone call saves them. Otherwise only this row gets
                                // State 7.
                                if (Convert.ToInt16(files[0]["MovieClassID"].ToString()) < SW_SHOWDEFAULT || files[0]["movieclassid"].ToString() == "16")
                                {

                                    DataRow[] dffs = dtPhone.Select("movieid='" + files[0]["MovieID"].ToString() + "'");
                                    if (dffs.Length > 1)
                                    {
                                        for (int i = 0; i < dffs.Length; i++)
                                        {
                                            if (dffs[i]["RealName"].ToString() != files[0]["RealName"].ToString())
                                            {
                                                dffs[i]["State"] = 3;
                                            }
                                            else
                                            {
                                                dffs[i]["State"] = 7;
                                            }

                                            try
                                            {
                                                DelListViewItemByName(dffs[i]["fileid"].ToString());
                                            }
                                            catch
                                            {


                                            }
                                        }
                                        UpdateDBPhone(dffs);
                                    }
                                    else
                                    {
                                        files[0]["State"] = 7;
                                        UpdateDBPhone(files);
                                        try
                                        {
                                            DelListViewItemByName(fileid);
                                        }
                                        catch
                                        {


                                        }
                                    }
                                }
                                else
                                {
                                    files[0]["State"] = 7;
                                    UpdateDBPhone(files);
                                    try
                                    {
                                        DelListViewItemByName(fileid);
                                    }
                                    catch
                                    {


                                    }
                                }


                                // Both handles are closed and the locals zeroed before the next
                                // task is started.
                                FTKernelAPI.FTK_Downloader_Close(pDowner);
                                FTKernelAPI.FTK_Torrent_Close(pTorrent);
                                pTorrent = 0;
                                fsha1 = null;
                                pDowner = 0;
                                DownloadTaskRandomStartPhone();
                                return;
                            }
                            else
                            {
                                // A matching hash means the file is already complete. State 4 is
                                // saved, which the running-task count above leaves out.
                                files[0]["state"] = 4;
                                UpdateDBPhone(files);//更新数据库

                                FTKernelAPI.FTK_Downloader_Close(pDowner);
                                FTKernelAPI.FTK_Torrent_Close(pTorrent);
                                pTorrent = 0;
                                fsha1 = null;
                                pDowner = 0;
                                DownloadTaskRandomStartPhone();
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // For a multi-file torrent, movie_m's filepath with doubled backslashes
                    // collapsed becomes MovieUrl and is saved at once.
                    if (dtmid.Rows.Count > 0)
                    {
                        oldfn = dtmid.Rows[0]["filepath"].ToString();
                        fileSavePath = oldfn.Replace("\\\\", "\\");
                        files[0]["MovieUrl"] = fileSavePath;
                        UpdateDBPhone(files);
                    }
                }






                //文件路径
                if (files[0]["movieurl"].ToString() != "")
                {
                    // A stored MovieUrl is reused with doubled backslashes collapsed, so
                    // "D:\\M\\X" becomes "D:\M\X".
                    oldfn = files[0]["movieurl"].ToString();
                    fileSavePath = oldfn.Replace("\\\\", "\\");
                }
                else
                {
                    // sDownPath and moviename are joined with no separator added. If the folder
                    // cannot be created, the error is appended to panelDownload.log and the method
                    // carries on.
                    fileSavePath = sDownPath + files[0]["moviename"].ToString();
                    try
                    {
                        if (!Directory.Exists(fileSavePath))
                        {
                            Directory.CreateDirectory(fileSavePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "panelDownload.cs7");
                            sw.Flush();
                            sw.Close();
                        }
                    }

                    // A single-file torrent gets a full file path, for example "...\X\01.mkv" from
                    // RealName "01" and FileType "mkv".
                    if (isSingleFile)
                    {
                        fileSavePath = fileSavePath + "\\" + files[0]["RealName"].ToString() + "." + files[0]["FileType"].ToString();
                    }
                }
                // Free-space checks run only when bIsUseLanbeDex is false.
                if (!bIsUseLanbeDex)
                {
                    bool bFileDrive = false;
                    // The drive is matched by the path's first letter. For "E:\Movies\X" this
                    // looks for "E:\" inside each _saveDirPath entry.
                    foreach (string s in _saveDirPath)
                    {
                        if (s.Contains(fileSavePath.Substring(0, 1) + ":\\"))
                        {
                            bFileDrive = true;
                            break;
                        }
                    }
                    if (bFileDrive)
                    {
                        int count = 0;
                        // On a managed drive, up to six passes call DeleteMovie while free space
                        // minus MessageSize is under 1. For example, 5 free and MessageSize 5
                        // gives 0, so a pass runs. Six passes without enough space log an error
                        // and return.
                        while (count < 6)
                        {
                            float drtv = Convert.ToSingle(MhPublic.GetFreeSpace(fileSavePath));
                            if (1 > drtv - MessageSize)//判断磁盘空间大小
                            {
                                DeleteMovie(fileSavePath.Substring(0, 1));//删除过期的影片释放空间
                                count++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        if (count >= 6)
                        {
                            setDeleteLog("panelDownload.log", " 开始下载出错,磁盘空间不足，请手动删除！");
                            return;
                        }
                    }
                    else
                    {
                        // On any other drive nothing is deleted. Free space below 3, in
                        // GetFreeSpace's units, or a GetIfCanDel failure overwrites 开始下载出错.log and
                        // returns.
                        float drtv = Convert.ToSingle(MhPublic.GetFreeSpace(fileSavePath));
                        if (3 > drtv)//判断磁盘空间大小
                        {
                            using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\开始下载出错.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + "\t开始下载出错,磁盘空间不足,请检查临时下载目录所在的空间 ");
                                sw.Flush();
                                sw.Close();
                            }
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
                            return;
                        }
                    }
                }

                // mh takes the downloader handle here, so this row now counts as running. The
                // failure paths below reset it to 0.
                files[0]["mh"] = pDowner.ToString();

                string sMovieFromUrl = files[0]["MovieFromUrl"].ToString();
                try
                {
                    // This decryption uses the instance fields sKey and sLV. The NAT callback
                    // delegate is kept in a field and held by GCHandle.Alloc so the garbage
                    // collector does not reclaim it while native code holds its pointer.
                    sMovieFromUrl = Decrypt(sMovieFromUrl, sKey, sLV);
                    nat_peer_cb = new FTKernelAPI.FTK_NAT_PEER_CALLBACK(ftk_nat_peer_cb);
                    fpeercallHandle = GCHandle.Alloc(nat_peer_cb);
                    FTKernelAPI.FTK_Downloader_SetNatPeerCB(pDowner, nat_peer_cb);

                    try
                    {
                        string s1 = sMovieFromUrl.Substring(sMovieFromUrl.IndexOf(":")+1).ToString();
                        s1 = s1.Substring(s1.IndexOf(":") + 1).ToString();
                        s1 = s1.Substring(s1.IndexOf("/") + 1).ToString();
                        string s2 = s1.Substring(s1.IndexOf("/") + 1).ToString();
                        string sadd = "";
                        // Classes 11, 17 and 20 get the "TV/" prefix. Any class other than 10 and
                        // 12 gets "rmvb/". Classes 10 and 12 keep the decrypted URL unchanged.
                        if (files[0]["MovieClassID"].ToString() == "11" || files[0]["MovieClassID"].ToString() == "17" || files[0]["MovieClassID"].ToString() == "20")
                        {
                            sadd = "TV/";
                        }
                        else
                        {
                            if (files[0]["MovieClassID"].ToString() != "12" && files[0]["MovieClassID"].ToString() != "10")
                            {
                                sadd = "rmvb/";
                            }
                        }
                        if (sadd != "")
                        {
                            // Two seed URLs built from the prefix and s2 are put in front of the
                            // original, joined by '|'. An example is
                            // ".../TV/b.rmvb|.../TV/b.rmvb|<original>". A parse failure is logged
                            // to paneldizhi.log and the original URL is kept.
                            sMovieFromUrl = "http://seed1.example:16110/" + sadd + s2 + "|" + "http://seed2.example:15110/" + sadd + s2 + "|" + sMovieFromUrl;
                        }
                    }
                    catch(Exception ex)
                    {
                      
                        using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\paneldizhi.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + ex.Message+ " 追加地址错误");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                    FTKernelAPI.FTK_Downloader_PreInitTrackers(pDowner, sAnnouncedPhone);
                    // sMovieFromUrl is passed as a '|'-separated list of web seeds.
                    FTKernelAPI.FTK_Downloader_PreInitWebSeedURLPaths(pDowner, '|', sMovieFromUrl, sMovieFromUrl);

                }
                catch
                {
                    // Any failure in decryption or tracker setup closes both handles, resets mh to
                    // 0 and returns. The log file is overwritten.
                    using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\paneldizhi.log"))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + " ddfsdfasdfasdfasdffdsfsd");
                        sw.Flush();
                        sw.Close();
                    }

                    FTKernelAPI.FTK_Downloader_Close(pDowner);
                    files[0]["mh"] = 0;
                    FTKernelAPI.FTK_Torrent_Close(pTorrent);
                    pTorrent = 0;
                    return;
                }

                // Init3 gets the torrent bytes, the per-file priorities, the save path, Config.INI
                // from the startup folder, and pwd. On failure both handles are closed and mh goes
                // back to 0.
                ok = FTKernelAPI.FTK_Downloader_Init3(pDowner, abyTorrentData, abyTorrentData.Length, abyFilesPriority, nFilesCount, false, fileSavePath, appath + @"\Config.INI", null, null, false, pwd, 0u);
                if (!ok)
                {
                    FTKernelAPI.FTK_Downloader_Close(pDowner);
                    pDowner = 0;
                    files[0]["mh"] = 0;
                    FTKernelAPI.FTK_Torrent_Close(pTorrent);
                    pTorrent = 0;
                    fsha1 = null;
                    return;
                }
                // Execute is called only after Init3 has succeeded.
                ok = FTKernelAPI.FTK_Downloader_Execute(pDowner); // Execute AFTER initialized all the way
                if (!ok)
                {

                    FTKernelAPI.FTK_Downloader_Close(pDowner);
                    FTKernelAPI.FTK_Torrent_Close(pTorrent);
                    pTorrent = 0;
                    fsha1 = null;
                    pDowner = 0;
                    files[0]["mh"] = 0;
                    return;
                }
                FTKernelAPI.FTK_GlobalVar_AddTorrentSHA1(sfsha1, pDowner);

                // The torrent's total size replaces moviesize, and State becomes "1". An empty
                // ifpause defaults to "8".
                ulong ulTotalDownSize = FTKernelAPI.FTK_Torrent_GetFileSize(pTorrent);
                files[0]["moviesize"] = ulTotalDownSize;
                files[0]["State"] = "1";
                if (files[0]["ifpause"].ToString() == "")
                {
                    files[0]["ifpause"] = "8";
                }

                // The torrent object is no longer needed once the downloader runs. The downloader
                // handle stays open, and its value lives on in mh.
                FTKernelAPI.FTK_Torrent_Close(pTorrent);
               
                pTorrent = 0;
                // MovieUrl ends up as the final save path, and UpdateDB1Phone saves the row.
                if (files[0]["MovieUrl"].ToString() != fileSavePath)
                {
                    files[0]["MovieUrl"] = fileSavePath;
                }
                UpdateDB1Phone(files);//更新数据库

            }
            catch (Exception ex)
            {
                setDeleteLog("panelDownload.log", ex.Message + "开始下载出错");

            }
        }

        /// <summary>
        /// Flattens repeated folder names in childmovie savepaths. Each file moves up to the first
        /// ancestor whose name differs from its own folder's name, and the database paths follow
        /// it.
        /// </summary>
        public void CheckMoviePath()
        {
            /*
             * 扫描childmovie的savepath 提出其父级目录命中movie表中的filename目录
             * 逐步删除任务下载目录与子目录
             */
            try
            {
                // Rows come sorted by movieid and then savepath descending, so rows of the same
                // movie are handled one after another.
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, "select movieid,savepath from childmovie order by movieid,savepath desc").Tables[0];
                string sChildname = "";
                string sOldurl = "";
                string sNewurl = "";
                string sChilparentname = "";
                string sChilfname = "";

                string sMovieid = "";
                List<string> doneMovieList = new List<string>();
                bool isChangePath = true;//是否修改了目录结构
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        sMovieid = dr["movieid"].ToString();
                        sOldurl = dr["savepath"].ToString();
                        FileInfo fi = new System.IO.FileInfo(sOldurl);
                        sChilfname = fi.Name;
                        // sChildname is the name of the file's immediate folder. For
                        // "D:\M\X\X\a.rmvb" it is "X".
                        sChildname = fi.DirectoryName.Substring(fi.DirectoryName.LastIndexOf("\\") + 1).ToString();//获取父目录名
                        string si = fi.DirectoryName;
                        // A file in a drive root, such as "D:\a.rmvb", has DirectoryName "D:\",
                        // which gives an empty name, so the row is skipped.
                        if (sChildname.ToString() == "")//跳过根目录
                        {
                            continue;
                        }
                        // The walk climbs while ancestors share the folder's name. From "D:\M\X\X"
                        // it reaches "D:\M\X" (still "X") and then "D:\M" ("M"), where it stops,
                        // so sNewurl is "D:\M\X\a.rmvb". If it runs out of backslashes, Substring
                        // throws and the row is logged as failed.
                        while (true)
                        {
                            si = si.Substring(0, si.LastIndexOf("\\"));//获取父级目录完整路径
                            sChilparentname = si.Substring(si.LastIndexOf("\\") + 1);
                            if (sChildname != sChilparentname)//命中则 继续深入一层比较目录 否则返回
                            {
                                break;
                            }
                        }
                        sNewurl = si + "\\" + sChildname + "\\" + fi.Name;
                        // With no repeated name the new path equals the old one, and the row is
                        // left alone.
                        if (sNewurl != sOldurl)//如果新路径与旧路径不相同进行修改
                        {
                            // The file is moved before the database is touched, so childmovie and
                            // downloadnew are rewritten only after a successful move.
                            File.Move(sOldurl, sNewurl);//转移文件
                            MySqlHelper.ExecuteNonQuery(connectionString, "update childmovie set savepath=@newurl where savepath=@oldurl", new MySqlParameter("@newurl", sNewurl), new MySqlParameter("@oldurl", sOldurl));
                            MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set MovieUrl=@newurl where MovieUrl=@oldurl", new MySqlParameter("@newurl", sNewurl), new MySqlParameter("@oldurl", sOldurl));
                            // Each movie's filepath is fixed at most once per run, tracked in
                            // doneMovieList. A failure there is logged and leaves the movie off
                            // the list, so a later row of that movie retries it.
                            if (!doneMovieList.Contains(sMovieid))
                            {
                                try
                                {
                                    DataRow drm = MySqlHelper.ExecuteDataRow(connectionString, "select filepath from movie where movieid=@movieid", new MySqlParameter("@movieid", sMovieid));
                                    if (drm["filepath"].ToString() != "")
                                    {
                                        DirectoryInfo dri = new DirectoryInfo(drm["filepath"].ToString());
                                        if (dri.Exists)
                                        {
                                            sChildname = dri.Name;
                                            // The folder path is cut after the first occurrence of
                                            // its own name. For "D:\M\X\X", the name "X" first
                                            // appears at index 5, giving "D:\M\X".
                                            sNewurl = drm["filepath"].ToString().Substring(0, drm["filepath"].ToString().IndexOf(sChildname) + sChildname.Length);
                                            if (dri.FullName != sNewurl)//如果新目录与原目录不同进行修改
                                            {
                                                MySqlHelper.ExecuteNonQuery(connectionString, "update movie set filepath=@filepath where movieid=@movieid", new MySqlParameter("@filepath", sNewurl), new MySqlParameter("@movieid", sMovieid));
                                            }
                                        }

                                    }
                                    if (!doneMovieList.Contains(sMovieid))
                                    {
                                        doneMovieList.Add(sMovieid);
                                    }
                                }
                                catch (Exception exu)
                                {
                                    using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\CheckMoviePath.log"))
                                    {
                                        sw.WriteLine(DateTime.Now.ToString() + " " + exu.Message + "检查路径出错m" + sMovieid);
                                        sw.Flush();
                                        sw.Close();
                                    }
                                }
                            }
                            try
                            {
                                // The old folder is deleted only when it is empty. Any error there
                                // is ignored.
                                if (fi.Directory.GetFiles().Length <= 0 && fi.Directory.GetDirectories().Length <= 0)
                                {
                                    Directory.Delete(fi.Directory.ToString());
                                }
                            }
                            catch
                            {

                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // A single failed row clears isChangePath, so "1" is stored only when
                        // every row either succeeded or was skipped.
                        if (isChangePath)
                        {
                            isChangePath = false;
                        }
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\CheckMoviePath.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "检查路径出错c" + dr["savepath"].ToString());
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }

                if (isChangePath)
                {
                    MhPublic.SetValue("CheckMoviePath", "1");
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\CheckMoviePath.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "检查路径出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }


        /// <summary>
        /// Renames stored files with a ".flv" extension to ".lanbedex". Only encrypted savepaths,
        /// those without ':', are read; each one is decrypted, and the new path is encrypted again
        /// before it is saved.
        /// </summary>
        private void CheckFileExt()
        {
            try
            {
                // Only savepaths without ':' are read, which the summary treats as the encrypted
                // ones.
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, "select ChildMovieID,savepath from childmovie where savepath not like '%:%'").Tables[0];
                string sOldurl = "";
                string sNewurl = "";

                string sSavepatheExt = "";

                bool b = true;
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        sOldurl = dr["savepath"].ToString();
                        sOldurl = Decrypt(sOldurl, sKey, sLV);
                        System.IO.FileInfo fi = new System.IO.FileInfo(sOldurl);
                        sSavepatheExt = fi.Extension;
                        if (sSavepatheExt.ToLower() == ".flv")
                        {
                            // A match is found case-insensitively, but Replace uses fi.Extension's
                            // own casing. "D:\M\x.FLV" becomes "D:\M\x.lanbedex".
                            sNewurl = fi.FullName.Replace(fi.Extension, ".lanbedex");
                            File.Move(fi.FullName, sNewurl);//转移文件
                            // The database row is updated, keyed by childmovieid, only after the
                            // move succeeds. The new path is stored encrypted again.
                            sNewurl = Encrypt(sNewurl, sKey, sLV);
                            MySqlHelper.ExecuteNonQuery(connectionString, "update childmovie set savepath=@savepath where childmovieid=@childmovieid", new MySqlParameter("@savepath", sNewurl), new MySqlParameter("@childmovieid", dr["childmovieid"].ToString()));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failed row clears b, so "2" is stored only when every row succeeded.
                        // The log records the still-encrypted savepath from the row.
                        if (b)
                        {
                            b = false;
                        }
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\CheckMoviePath.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "检查路径出错c" + dr["savepath"].ToString());
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }
                if (b)
                {
                    MhPublic.SetValue("CheckMoviePath", "2");
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\CheckMoviePath.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "检查路径出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
    }
}
