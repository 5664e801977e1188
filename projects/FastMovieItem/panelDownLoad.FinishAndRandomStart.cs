/*
 * Finishes completed downloads, picks the next queued task to start, and writes task rows back to
 * MySQL, with each step mirrored for a second queue whose names end in Phone. A finished row is
 * marked State "4" and its downloader handle released. The file is then moved to a drive path from
 * GetDownPath, under a one-character random folder and an encrypted file name, and that encrypted
 * path is saved to the row and the database. DownloadTaskRandomStart and its Phone twin pick from
 * the in-memory tables dtAllTask and dtPhone, using the shared mh column where '0' marks a row
 * with no open downloader. The Phone variants use dtPhone, table downloadnew_m and
 * panelDownloadm.log in place of dtAllTask, downloadnew and panelDownload.log.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Data;
using MySql.Data.MySqlClient;
using FastMovieItem.AppCode;
using System.Data.SqlClient;
using System.Security.Cryptography;
namespace FastMovieItem
{
    public partial class panelDownLoad : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// 完成任务  下载完成移动文件 完活（包括入库）
        /// </summary>
        private void FinishDownloadInPath(object dro)
        {
            // Any exception, including a bad cast of dro, ends up in this catch and is appended to
            // panelDownload.log. That log path is relative, so it resolves against the current
            // working directory, while other handlers here write under Application.StartupPath.
            try
            {
                // The argument arrives as object and must be a DataRow[]; any other type throws
                // InvalidCastException, which is caught below. Only the first row is processed;
                // further rows are ignored except as they are passed to UpdateDB at the end.
                System.Data.DataRow[] drs = (System.Data.DataRow[])dro;
                string filepath = "";
                float lastsize = 0;
                int i = 0;
                if (drs.Length > 0)
                {
                    // State "4" and an empty ifpause are set in memory before the file is moved.
                    // On any early return below, the row keeps these values while the database
                    // writes at the end of the move never run.
                    drs[0]["State"] = "4";
                    drs[0]["ifpause"] = "";
                    //连接150
                    UPDownloadedTo150(Convert.ToUInt32(drs[0]["mh"].ToString()));
                    //关闭句柄
                    FinishDownload(Convert.ToUInt32(drs[0]["mh"].ToString()), drs[0]["SHA1"].ToString());
                    // mh must be read by both calls above before it is zeroed here. mh 0 is the
                    // marker DownloadTaskRandomStart and DownlaodTaskDelete use for a row with no
                    // open downloader.
                    drs[0]["mh"] = 0;
                    try
                    {
                        string filename;
                        // Before the move, movieurl holds the plain local path of the finished
                        // download; after the move it is replaced with the encrypted destination
                        // path.
                        filename = drs[0]["movieurl"].ToString();
                        if (!File.Exists(filename))
                        {
                            // A missing source file is logged and the method returns without a
                            // move or any database update.
                            StreamWriter sw = File.AppendText("panelDownload.log");
                            sw.WriteLine(DateTime.Now.ToString() + filename + "下载完入库操作 - 错误");
                            sw.Flush();
                            sw.Close();
                            return;
                        }
                        // Integer division on the long byte count yields whole gigabytes rounded
                        // down, before the result becomes a float. For example, 2,684,354,560
                        // bytes (2.5 GB) gives 2, and any file under 1 GB gives 0.
                        FileInfo f = new FileInfo(filename);
                        //检测磁盘空间
                        //判断文件大小是否大于1G；
                        lastsize = f.Length / 1024 / 1024 / 1024;
                        //得到磁盘路径
                        filepath = GetDownPath(lastsize);
                        if (filepath.ToString().Trim() == "")
                        {
                            StreamWriter sw = File.AppendText("panelDownload.log");
                            sw.WriteLine(DateTime.Now.ToString() + filename + " 得到新路径错误下载完入库操作 - 错误1");
                            sw.Flush();
                            sw.Close();
                            return;
                        }
                        // The first character of the chosen path is treated as a drive letter, so
                        // "D:\movies" yields "D". A missing drive shows a balloon tip and leaves
                        // the file where it is.
                        string sD = filepath.Substring(0, 1);
                        if (!MhPublic.CheckLocalDrives(sD))
                        {
                            _frmRM.notifyIcon1.ShowBalloonTip(1000, "提示", "你的" + sD.ToString().ToUpper() + "盘已不存在，请检查！", ToolTipIcon.Info);
                            return;
                        }
                        //判断磁盘空间是否足够,循序次数为10次
                        while (i < SW_SHOWDEFAULT)
                        {
                            float disksize = Convert.ToSingle(MhPublic.GetFreeSpace(filepath));
                            if (lastsize > (disksize - MessageSize))
                            {
                                //不够删除后再检测
                                DeleteMovie("");
                                i++;
                            }
                            else
                            {
                                //够就退出
                                break;
                            }
                        }
                        // The counter reaches SW_SHOWDEFAULT only when the loop ran out without a
                        // break. In that case the user is told to free space by hand and the
                        // downloaded file stays in place.
                        if (!(i < SW_SHOWDEFAULT))
                        {
                            _frmRM.notifyIcon1.ShowBalloonTip(1000, "提示", "磁盘空间不足，请手动删除！", ToolTipIcon.Info);
                            return;
                        }
                        if (filepath.ToString() == "")
                        {
                            StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                            sw.WriteLine(DateTime.Now.ToString() + " " + filename + " 入库出错,路径空");
                            sw.Flush();
                            sw.Close();
                            return;
                        }
                        // A trailing backslash is needed so the random folder and file name append
                        // as path segments. For example, "D:\movies" becomes "D:\movies\".
                        if (!filepath.EndsWith("\\"))
                        {
                            filepath += "\\";
                        }
                        //随机字符
                        string randomstring = "";
                        // A one-character folder from GetRadomString gives, for example,
                        // "D:\movies\" + "K\" = "D:\movies\K\". The empty check only matters if
                        // GetRadomString returned nothing, in which case the file goes straight
                        // into filepath.
                        randomstring = GetRadomString(1);
                        if (randomstring != "")
                        {
                            randomstring += "\\";
                        }
                        filepath = filepath + randomstring;
                        if (!System.IO.Directory.Exists(filepath))
                        {
                            System.IO.Directory.CreateDirectory(filepath);
                        }
                        string filename1;
                        // The name to encrypt is two random characters, then movieid, a "|" and
                        // realname. For example, "7Q" + "1024" + "|" + realname is passed through
                        // Encrypt with sKey and sLV, and the filetype column supplies the
                        // extension.
                        filename1 = GetRadomString(2);
                        filename1 = filename1 + drs[0]["movieid"].ToString() + "|" + drs[0]["realname"].ToString();
                        //ENcode
                        filename1 = Encrypt(filename1, sKey, sLV);
                        filepath = filepath + filename1 + "." + drs[0]["filetype"].ToString() + "";
                        try
                        {
                            // If no file exists at the destination, the download is moved there.
                            // Otherwise the existing destination is kept and the downloaded source
                            // is deleted, with delete failures ignored.
                            if (!System.IO.File.Exists(filepath))
                            {
                                System.IO.File.Move(filename, filepath);
                            }
                            else
                            {
                                try
                                {
                                    f.Delete();
                                }
                                catch
                                {
                                }
                            }
                            try
                            {
                                // The source folder is removed once it holds no files.
                                // Directory.Delete without the recursive flag throws if subfolders
                                // remain, and that exception is swallowed.
                                if (Directory.GetFiles(f.DirectoryName).Length > 0)
                                {
                                }
                                else
                                {
                                    Directory.Delete(f.DirectoryName);
                                }
                            }
                            catch
                            {
                            }
                            // The full destination path is encrypted again as a whole before it is
                            // stored in movieurl. Readers of this column therefore get an
                            // encrypted path, not a usable file path.
                            filepath = Encrypt(filepath, sKey, sLV);
                            drs[0]["movieurl"] = filepath.ToString();
                            // DownloadFinishToDB receives the single finished row first, then
                            // UpdateDB writes the whole array, so both see the encrypted movieurl.
                            DownloadFinishToDB(drs[0]);
                            UpdateDB(drs);
                        }
                        catch (System.Exception e)
                        {
                            // Move or database failures are logged with the destination path. That
                            // path is plain or encrypted depending on whether the failure came
                            // before or after the Encrypt step above.
                            StreamWriter sw = File.AppendText("panelDownload.log");
                            sw.WriteLine(DateTime.Now.ToString() + "  " + e.Message + "movepath" + filepath + "");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                    catch (System.Exception ee)
                    {
                        // This catches failures from the checks and path building above, such as
                        // FileInfo or GetDownPath throwing, after State and mh have already been
                        // changed in memory.
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "movecuo");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }
            }
            catch (System.Exception ee)
            {
                StreamWriter sw = File.AppendText("panelDownload.log");
                sw.WriteLine(DateTime.Now.ToString() + "        " + ee.Message + "findishdownload");
                sw.Flush();
                sw.Close();
            }
        }
        /// <summary>
        /// 完成method
        /// </summary>
        private void FinishDownloadInPathPhone(object dro)
        {
            // Follows FinishDownloadInPath step for step for rows of the phone queue. It logs to
            // panelDownloadm.log and persists through DownloadFinishToDBPhone and UpdateDBPhone
            // instead.
            try
            {
                System.Data.DataRow[] drs = (System.Data.DataRow[])dro;
                string filepath = "";
                float lastsize = 0;
                int i = 0;
                if (drs.Length > 0)
                {
                    // As in the main variant, State "4", the cleared ifpause and mh 0 live only in
                    // memory until UpdateDBPhone runs after a successful move.
                    drs[0]["State"] = "4";
                    drs[0]["ifpause"] = "";
                    //连接150
                    UPDownloadedTo150(Convert.ToUInt32(drs[0]["mh"].ToString()));
                    //关闭句柄
                    FinishDownload(Convert.ToUInt32(drs[0]["mh"].ToString()), drs[0]["SHA1"].ToString());
                    drs[0]["mh"] = 0;
                    try
                    {
                        string filename;

                        filename = drs[0]["movieurl"].ToString();
                        if (!File.Exists(filename))
                        {
                            StreamWriter sw = File.AppendText("panelDownloadm.log");
                            sw.WriteLine(DateTime.Now.ToString() + filename + "下载完入库操作 - 错误");
                            sw.Flush();
                            sw.Close();
                            return;
                        }
                        FileInfo f = new FileInfo(filename);
                        //检测磁盘空间
                        //判断文件大小是否大于1G；
                        lastsize = f.Length / 1024 / 1024 / 1024;
                        //得到磁盘路径
                        filepath = GetDownPath(lastsize);
                        if (filepath.ToString().Trim() == "")
                        {
                            StreamWriter sw = File.AppendText("panelDownloadm.log");
                            sw.WriteLine(DateTime.Now.ToString() + filename + " 得到新路径错误下载完入库操作 - 错误1");
                            sw.Flush();
                            sw.Close();
                            return;
                        }
                        string sD = filepath.Substring(0, 1);
                        if (!MhPublic.CheckLocalDrives(sD))
                        {
                            _frmRM.notifyIcon1.ShowBalloonTip(1000, "提示", "你的" + sD.ToString().ToUpper() + "盘已不存在，请检查！", ToolTipIcon.Info);
                            return;
                        }
                        //判断磁盘空间是否足够,循序次数为10次
                        while (i < SW_SHOWDEFAULT)
                        {
                            float disksize = Convert.ToSingle(MhPublic.GetFreeSpace(filepath));
                            if (lastsize > (disksize - MessageSize))
                            {
                                //不够删除后再检测
                                DeleteMovie("");
                                i++;
                            }
                            else
                            {
                                //够就退出
                                break;
                            }
                        }
                        if (!(i < SW_SHOWDEFAULT))
                        {
                            _frmRM.notifyIcon1.ShowBalloonTip(1000, "提示", "磁盘空间不足，请手动删除！", ToolTipIcon.Info);
                            return;
                        }
                        if (filepath.ToString() == "")
                        {
                            StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownloadm.log");
                            sw.WriteLine(DateTime.Now.ToString() + " " + filename + " 入库出错,路径空");
                            sw.Flush();
                            sw.Close();
                            return;
                        }
                        if (!filepath.EndsWith("\\"))
                        {
                            filepath += "\\";
                        }
                        //随机字符
                        string randomstring = "";
                        randomstring = GetRadomString(1);
                        if (randomstring != "")
                        {
                            randomstring += "\\";
                        }
                        filepath = filepath + randomstring;
                        if (!System.IO.Directory.Exists(filepath))
                        {
                            System.IO.Directory.CreateDirectory(filepath);
                        }
                        string filename1;
                        // Two random characters, movieid, "|" and realname are encrypted together
                        // to form the stored file name.
                        filename1 = GetRadomString(2);
                        filename1 = filename1 + drs[0]["movieid"].ToString() + "|" + drs[0]["realname"].ToString();
                        //ENcode
                        filename1 = Encrypt(filename1, sKey, sLV);
                        filepath = filepath + filename1 + "." + drs[0]["filetype"].ToString() + "";
                        try
                        {
                            // An existing file at the destination is kept and the new download is
                            // deleted instead of overwriting it.
                            if (!System.IO.File.Exists(filepath))
                            {
                                System.IO.File.Move(filename, filepath);
                            }
                            else
                            {
                                try
                                {
                                    f.Delete();
                                }
                                catch
                                {
                                }
                            }
                            try
                            {
                                if (Directory.GetFiles(f.DirectoryName).Length > 0)
                                {
                                }
                                else
                                {
                                    Directory.Delete(f.DirectoryName);
                                }
                            }
                            catch
                            {
                            }
                            // The encrypted full path replaces movieurl before
                            // DownloadFinishToDBPhone and UpdateDBPhone store the row.
                            filepath = Encrypt(filepath, sKey, sLV);
                            drs[0]["movieurl"] = filepath.ToString();
                            DownloadFinishToDBPhone(drs[0]);
                            UpdateDBPhone(drs);
                        }
                        catch (System.Exception e)
                        {
                            StreamWriter sw = File.AppendText("panelDownloadm.log");
                            sw.WriteLine(DateTime.Now.ToString() + "  " + e.Message + "movepath" + filepath + "");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                    catch (System.Exception ee)
                    {
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownloadm.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "movecuo");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }
            }
            catch (System.Exception ee)
            {
                StreamWriter sw = File.AppendText("panelDownloadm.log");
                sw.WriteLine(DateTime.Now.ToString() + "        " + ee.Message + "findishdownload");
                sw.Flush();
                sw.Close();
            }
        }
        /// <summary>
        /// 产生随机字符串
        /// </summary>
        /// <param name="iLength"></param>
        /// <returns></returns>
        private string GetRadomString(int iLength)
        {
            // The pool holds 36 characters, the digits 0–9 followed by A–Z, matching the bound
            // passed to rd.Next below.
            char[] iArrayCh = new char[]{
                '0','1','2','3','4','5','6','7','8','9',
                'A','B','C','D','E','F','G','H','I','J','K','L','M','N','O','P','Q','R','S','T','U','V','W','X','Y','Z'};
            StringBuilder bd = new StringBuilder(36);
            // A new Random is created for every call, seeded by the system clock.
            Random rd = new Random();
            for (int i = 0; i < iLength; i++)
            {
                // rd.Next(36) returns 0 through 35, so every index into the 36-entry pool is
                // valid. An iLength of 0 or less skips the loop and returns "".
                bd.Append(iArrayCh[rd.Next(36)]);
            }
            return bd.ToString();
        }

        /// <summary>
        /// Releases a downloader handle and removes its torrent SHA1 from the global list.
        /// FinishDownloadInPath calls this after UPDownloadedTo150 has used the same handle.
        /// </summary>
        private void FinishDownload(uint m_Downloader, string m_hexInfo)
        {
            try
            {
                // A handle of 0 means no downloader is open, so nothing is released.
                if (0 == m_Downloader)
                    return;//m_Downloader is not valid!
                // The SHA1 is removed from the global list first, then the handle is released and
                // finally closed, all through FTKernelAPI.
                FTKernelAPI.FTK_GlobalVar_RemoveTorrentSHA1(m_hexInfo);
                FTKernelAPI.FTK_Downloader_Release(m_Downloader);
                FTKernelAPI.FTK_Downloader_Close(m_Downloader);
                // m_Downloader is a by-value parameter, so this clears only the local copy.
                // Callers zero the row's mh column themselves.
                m_Downloader = 0;
            }
            catch (System.Exception ee)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "finishasdfsdff");
                    sw.Flush();
                    sw.Close();
                }
                // The message is matched in both the Chinese and the English wording of the
                // external-component exception. On a match the whole application exits after
                // logging.
                if (ee.Message.Contains("外部组件发生异常") || ee.Message.Contains("External component has thrown an exception"))
                {
                    Application.Exit();
                }
            }
        }
        #region 下载任务
        //下载中任务放弃，不做处理,需要清除Listview
        private void DownlaodTaskDelete(string fileid)
        {
            try
            {
                System.Data.DataRow[] drs = null;
                // If dtAllTask is null, nothing is changed, not even the database row.
                if (dtAllTask != null)
                {
                    // fileid is inserted into the filter text as is, inside single quotes.
                    drs = dtAllTask.Select(string.Format("fileid='{0}'", fileid));
                    if (drs.Length > 0)
                    {
                        // With no open downloader, the in-memory row is set to "3" and saved
                        // through UpdateDB directly.
                        if (Convert.ToUInt32(drs[0]["mh"].ToString()) == 0)
                        {
                            drs[0]["State"] = "3";
                            UpdateDB(drs);
                            try
                            {
                                DelListViewItemByName(fileid);
                            }
                            catch
                            {
                            }
                            return;
                        }
                        else
                        {
                            try
                            {
                                // With an open downloader, the close and the state "3" are handed
                                // to OnCloseDownloader. Removing the list item is tried
                                // afterwards, and its failure is ignored.
                                OnCloseDownloader(fileid, "3");
                                try
                                {
                                    DelListViewItemByName(fileid);
                                }
                                catch
                                {
                                }
                            }
                            catch (System.Exception ee)
                            {
                                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "panelDownload.cs15");
                                    sw.Flush();
                                    sw.Close();
                                }
                            }
                        }
                    }
                    else
                    {
                        //在数据中查找
                        MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set state='3' where fileid=?fileid", new MySqlParameter("?fileid", fileid));
                        try
                        {
                            DelListViewItemByName(fileid);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (System.Exception ee)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "panelDownlerefcs1sfdff6");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Starts at most one task per call. Idle rows (state 0) come first; rows with state 2 are
        /// tried only when none are idle. When neither exists, the database is checked for a
        /// backlog large enough to reload the list.
        /// </summary>
        public void DownloadTaskRandomStart()
        {
            try
            {
                // Pumps pending UI messages before the table is queried.
                Application.DoEvents();
                System.Data.DataRow[] drs = null;
                //线程池中查询
                try
                {
                    // Candidates have no open downloader (mh '0'). They are sorted by ifpause
                    // descending, then MovieLevel and MovieLevel1 ascending, newest TaskJoinTime,
                    // then RealName, and only the first row is started.
                    drs = dtAllTask.Select("state=0 and mh='0'", "ifpause desc,MovieLevel asc,MovieLevel1 asc,TaskJoinTime desc,RealName asc");
                }
                catch (System.Exception ee)
                {
                    using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "panelDownload.cs1sfgggghdfsdf6");
                        sw.Flush();
                        sw.Close();
                    }
                }
                if (drs.Length > 0)
                {
                    try
                    {
                        DownloadStart(drs[0]["fileid"].ToString());

                    }
                    catch (System.Exception ee)
                    {
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "panelDownload.cs1sdf2dfdfsd34sdfsdf6");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }
                else
                {
                    try
                    {
                        // The state 2 pass uses the same ordering without MovieLevel1.
                        drs = dtAllTask.Select("State=2 and mh='0'", "ifpause desc,MovieLevel asc,TaskJoinTime desc,RealName asc");
                    }
                    catch (System.Exception ee)
                    {
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "panelDownload.cs132dfdfd4sdf2346");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                    if (drs.Length > 0)
                    {
                        // Waits _pauseSecond milliseconds, the unit Thread.Sleep takes for an int,
                        // before starting a state 2 task.
                        System.Threading.Thread.Sleep(_pauseSecond);
                        try
                        {
                            DownloadStart(drs[0]["fileid"].ToString());
                        }
                        catch (System.Exception ee)
                        {
                            using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "panelDownload.234sdfcs1sdsfdfsddfsdf6");
                                sw.Flush();
                                sw.Close();
                            }
                        }
                    }
                    else
                    {
                        // bIsRandomRun keeps a second call from running the database check while
                        // one is in progress. It is cleared after the check and also in the outer
                        // catch, so an exception cannot leave it set.
                        if (!bIsRandomRun)
                        {
                            bIsRandomRun = true;

                            DataTable dtPending;

                            // SQL binds AND tighter than OR, so a row matches any one of four
                            // groups. The groups are: joined within 15 days with a class outside
                            // the listed ids; joined within 7 days with a class inside them;
                            // e.movielevel 9 at any date; or d.movielevel 'A'. Every group also
                            // requires State below 3, the class joins with IsAutoAudit '0', and
                            // notdownload 0. Only the row count is used.
                            dtPending = MySqlHelper.ExecuteDataset(connectionString, "select d.id from downloadnew d,movieclass m,downloadext e where TaskJoinTime>=(SELECT date_add(now(),interval -15 day)) and "
                                        + " d.State<3  and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' "
                                        + " and d.movieid=e.movieid and e.movielevel<>0 and e.notdownload=0 " + " " + " "
                                        + " and d.movieclassid not in (10,11,12,13,17,20) or TaskJoinTime>=(SELECT date_add(now(),interval -7 day)) and d.State<3 "
                                        + " and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and e.notdownload=0 "
                                        + "and d.movieclassid in (10,11,12,13,17,20) "
                                        + " or state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel=9 and e.notdownload=0 "
                                        + "or d.movielevel='A'  and state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and e.notdownload=0 ").Tables[0];

                            // A reload happens only when the count exceeds SW_SHOWDEFAULT and also
                            // exceeds the in-memory rows below state 3. For example, 40 database
                            // rows against 25 in memory reloads the list if 40 is above
                            // SW_SHOWDEFAULT.
                            if (dtPending.Rows.Count > SW_SHOWDEFAULT && dtPending.Rows.Count > dtAllTask.Select("state<3").Length)
                            {
                                ReLoadListView(false);
                            }
                            bIsRandomRun = false;
                        }

                    }
                }
            }
            catch (System.Exception ee)
            {
                bIsRandomRun = false;
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "panelDownload.ddfffgdsfsdfdd22dfsdf6");

                    sw.Flush();
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Same selection as DownloadTaskRandomStart, run against dtPhone, DownloadStartPhone,
        /// table downloadnew_m and the bIsRandomRunPhone guard. It does not pump UI messages first.
        /// </summary>
        public void DownloadTaskRandomStartPhone()
        {
            try
            {
                System.Data.DataRow[] drs = null;
                //线程池中查询
                try
                {
                    // Idle phone rows without a downloader are ordered by ifpause descending, then
                    // MovieLevel, MovieLevel1, newest TaskJoinTime and RealName, and the first row
                    // is started.
                    drs = dtPhone.Select("state=0 and mh='0'", "ifpause desc,MovieLevel asc,MovieLevel1 asc,TaskJoinTime desc,RealName asc");
                }
                catch (System.Exception ee)
                {
                    using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownloadm.log"))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "panelDownload.cs1sfgggghdfsdf6");
                        sw.Flush();
                        sw.Close();
                    }
                }
                if (drs.Length > 0)
                {
                    try
                    {
                        DownloadStartPhone(drs[0]["fileid"].ToString());

                    }
                    catch (System.Exception ee)
                    {
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownloadm.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "panelDownload.cs1sdf2dfdfsd34sdfsdf6");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }
                else
                {
                    try
                    {
                        drs = dtPhone.Select("State=2 and mh='0'", "ifpause desc,MovieLevel asc,TaskJoinTime desc,RealName asc");
                    }
                    catch (System.Exception ee)
                    {
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownloadm.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "panelDownload.cs132dfdfd4sdf2346");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                    if (drs.Length > 0)
                    {
                        // State 2 phone rows wait _pauseSecond milliseconds before
                        // DownloadStartPhone is called.
                        System.Threading.Thread.Sleep(_pauseSecond);
                        try
                        {
                            DownloadStartPhone(drs[0]["fileid"].ToString());
                        }
                        catch (System.Exception ee)
                        {
                            using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownloadm.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "panelDownload.234sdfcs1sdsfdfsddfsdf6");
                                sw.Flush();
                                sw.Close();
                            }
                        }
                    }
                    else
                    {
                        // bIsRandomRunPhone guards the phone queue independently of bIsRandomRun,
                        // so both database checks can run at once.
                        if (!bIsRandomRunPhone)
                        {
                            bIsRandomRunPhone = true;

                            DataTable dtPending;

                            dtPending = MySqlHelper.ExecuteDataset(connectionString, "select d.id from downloadnew_m d,movieclass m,downloadext e where TaskJoinTime>=(SELECT date_add(now(),interval -15 day)) and "
                                        + " d.State<3  and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' "
                                        + " and d.movieid=e.movieid and e.movielevel<>0 and e.notdownload=0 " + " " + " "
                                        + " and d.movieclassid not in (10,11,12,13,17,20) or TaskJoinTime>=(SELECT date_add(now(),interval -7 day)) and d.State<3 "
                                        + " and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and e.notdownload=0 "
                                        + "and d.movieclassid in (10,11,12,13,17,20) "
                                        + " or state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel=9 and e.notdownload=0 "
                                        + "or d.movielevel='A'  and state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and e.notdownload=0 ").Tables[0];

                            // ReLoadListViewPhone(false) runs only when the downloadnew_m backlog
                            // exceeds both SW_SHOWDEFAULT and dtPhone's count of rows below state
                            // 3.
                            if (dtPending.Rows.Count > SW_SHOWDEFAULT && dtPending.Rows.Count > dtPhone.Select("state<3").Length)
                            {
                                ReLoadListViewPhone(false);
                            }
                            bIsRandomRunPhone = false;
                        }

                    }
                }
            }
            catch (System.Exception ee)
            {
                // The flag is cleared here so a failed database query does not block later checks.
                bIsRandomRunPhone = false;
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownloadm.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "panelDownload.ddfffgdsfsdfdd22dfsdf6");

                    sw.Flush();
                    sw.Close();
                }
            }
        }
        #endregion
        #region 防止线程状态，刷新数据库数据
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="drs"></param>
        private bool UpdateDB1(System.Data.DataRow[] drs)
        {
            // Writes each row's State, MovieSize, MovieRate, IfPause and MovieUrl to downloadnew
            // by fileid, with FinishTime set to now. It returns true when every row succeeds and
            // true for an empty array.
            try
            {
                foreach (System.Data.DataRow dr in drs)
                {
                    MySqlParameter[] parameters = {
					    new MySqlParameter("State", MySqlDbType.VarChar),
					    new MySqlParameter("MovieSize", MySqlDbType.VarChar),
					    new MySqlParameter("MovieRate", MySqlDbType.VarChar),
					    new MySqlParameter("FinishTime", MySqlDbType.DateTime),
					    new MySqlParameter("fileid", MySqlDbType.VarChar),
					    new MySqlParameter("IfPause", MySqlDbType.VarChar),
					    new MySqlParameter("MovieUrl", MySqlDbType.VarChar)};

                    // Values are read from the row's current in-memory state, so MovieUrl carries
                    // whatever the row holds, such as the encrypted path after a finished move.
                    parameters[0].Value = dr["State"].ToString();//状态
                    parameters[1].Value = dr["MovieSize"].ToString();
                    parameters[2].Value = dr["MovieRate"].ToString();
                    // FinishTime is sent as text in "yyyy-MM-dd HH:mm:ss" form, taken from the
                    // local clock at the time of the write.
                    parameters[3].Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    parameters[4].Value = dr["fileid"].ToString();
                    parameters[5].Value = dr["IfPause"].ToString();
                    parameters[6].Value = dr["MovieUrl"].ToString();
                    try
                    {

                        // Each row is its own statement with no transaction. On a failure part-way
                        // through, earlier rows stay updated and the method returns false at once.
                        MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set State=?State,MovieSize=?MovieSize,MovieRate=?MovieRate,FinishTime=?FinishTime,IfPause=?IfPause,MovieUrl=?MovieUrl where fileid = ?fileid", parameters);
                        //如果MovieClassID是12或13就不传
                        if (dr["MovieClassID"].ToString() != "12" && dr["MovieClassID"].ToString() != "13")
                        {
                            //move下完改数据库
                            SetAllPartNumber(dr["MovieID"].ToString());
                        }
                    }
                    catch (System.Exception ee)
                    {
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "panelDownload.cs19");
                            sw.Flush();
                            sw.Close();
                        }
                        // Returns at the first failed row, so later rows in the array are not
                        // written.
                        return false;
                    }
                }
                return true;
            }
            catch (System.Exception ee)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "updatedb1");
                    sw.Flush();
                    sw.Close();
                }
                return false;
            }
        }
        private bool UpdateDB1Phone(System.Data.DataRow[] drs)
        {
            try
            {
                foreach (System.Data.DataRow dr in drs)
                {
                    // Same seven parameters as UpdateDB1, filled from each phone row.
                    MySqlParameter[] parameters = {
					    new MySqlParameter("State", MySqlDbType.VarChar),
					    new MySqlParameter("MovieSize", MySqlDbType.VarChar),
					    new MySqlParameter("MovieRate", MySqlDbType.VarChar),
					    new MySqlParameter("FinishTime", MySqlDbType.DateTime),
					    new MySqlParameter("fileid", MySqlDbType.VarChar),
					    new MySqlParameter("IfPause", MySqlDbType.VarChar),
					    new MySqlParameter("MovieUrl", MySqlDbType.VarChar)};

                    parameters[0].Value = dr["State"].ToString();//状态
                    parameters[1].Value = dr["MovieSize"].ToString();
                    parameters[2].Value = dr["MovieRate"].ToString();
                    parameters[3].Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    parameters[4].Value = dr["fileid"].ToString();
                    parameters[5].Value = dr["IfPause"].ToString();
                    parameters[6].Value = dr["MovieUrl"].ToString();
                    try
                    {

                        // Writes to downloadnew_m. Rows whose MovieClassID is not 12 or 13 then go
                        // through SetAllPartNumberPhone.
                        MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew_m set State=?State,MovieSize=?MovieSize,MovieRate=?MovieRate,FinishTime=?FinishTime,IfPause=?IfPause,MovieUrl=?MovieUrl where fileid = ?fileid", parameters);
                        //如果MovieClassID是12或13就不传
                        if (dr["MovieClassID"].ToString() != "12" && dr["MovieClassID"].ToString() != "13")
                        {
                            //move下完改数据库
                            SetAllPartNumberPhone(dr["MovieID"].ToString());
                        }
                    }
                    catch (System.Exception ee)
                    {
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownloadm.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "panelDownload.cs19");
                            sw.Flush();
                            sw.Close();
                        }
                        // The first failing row logs to panelDownloadm.log and stops the loop,
                        // leaving earlier rows written.
                        return false;
                    }
                }
                return true;
            }
            catch (System.Exception ee)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownloadm.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "updatedb1");
                    sw.Flush();
                    sw.Close();
                }
                return false;
            }
        }
        #endregion
    }
}
