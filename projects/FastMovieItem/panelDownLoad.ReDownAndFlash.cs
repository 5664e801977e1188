/*
 * Handles context-menu actions on the download list and the side download of a flash archive. The
 * re-download and priority actions read the selected or checked rows of lvMain and write MySQL
 * tables through connectionString, switching to the _m tables when the top tree node's text
 * contains 手机. They then rebuild the list. DownloadFlash, StopDownloadflash and DecompressFlash
 * share the m_hDownloaderflash handle and the m_sHexInfoValflash hash: starting a download fills
 * them and stopping it clears them. DecompressFlash unpacks the flash.rar that the download writes
 * to the startup folder. A tray helper sweeps mouse-move messages across the notification-area
 * toolbar.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Diagnostics;

using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections.Generic;
using FastMovieItem.AppCode;


namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        /// <summary>
        /// Sequential layout of four ints in left, top, right, bottom order, matching the Win32
        /// RECT that GetClientRect fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct RECT
        {
            internal int left;
            internal int top;
            internal int right;
            internal int bottom;
        }

        /// <summary>
        /// Resets each selected row so it is downloaded again. For each row it removes the matching
        /// child part row and any soft-deleted movie row, then puts the downloadnew row back to
        /// state '0' with ifpause 7 and an empty URL.
        /// </summary>
        private void ReDownA()
        {
            try
            {
                string sTopNodeName = "";
                sTopNodeName = GetTreeViewText();
                try
                {
                    List<string> SelectList = new List<string>();
                    string sMovieName = "";
                    string sMovieId = "";
                    string sql = "";
                    string downloadnew = "downloadnew";
                    string movie = "movie";
                    string childmovie = "childmovie";
                    // The downloadext update further down is not switched by this test and always
                    // targets the same table.
                    if (sTopNodeName.Contains("手机"))
                    {
                        downloadnew = "downloadnew_m";
                        movie = "movie_m";
                        childmovie = "childmovie_m";
                    }
                    foreach (ListViewItem item in this.lvMain.SelectedItems)
                    {
                        sql = "";
                        sMovieId = "";
                        sMovieName = "";
                        sMovieId = item.Name.ToString();
                        // Rows are de-duplicated by item.Name (the fileid), while the deletes
                        // below key on item.Tag (the movieid).
                        if (!SelectList.Contains(sMovieId))
                        {
                            SelectList.Add(sMovieId);
                            try
                            {
                                // Keeps only the text after the last backslash, or else after the
                                // last comma. With no comma, LastIndexOf gives -1, so Substring(0)
                                // keeps the whole text. For example, "a\b\ep3" becomes "ep3".
                                sMovieName = item.SubItems[0].Text.ToString();
                                if (sMovieName.Contains("\\"))
                                {
                                    sMovieName = sMovieName.Substring(sMovieName.LastIndexOf("\\") + 1);
                                }
                                else
                                {

                                    sMovieName = sMovieName.Substring(sMovieName.LastIndexOf(",") + 1);
                                }
                                // Right-aligns the part name in 80 characters to match the stored
                                // PartNumber format. For example, "03" becomes 78 spaces followed
                                // by "03".
                                sMovieName = sMovieName.PadLeft(80, ' ');
                                try
                                {
                                    MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "delete from " + childmovie + " where movieid=@movieid and PartNumber=@partnumber", new MySql.Data.MySqlClient.MySqlParameter("@movieid", item.Tag.ToString()), new MySql.Data.MySqlClient.MySqlParameter("@partnumber", sMovieName));
                                }
                                catch { }
                            }
                            catch
                            {

                            }
                            // Each of these deletes and resets swallows its own failure, so the
                            // fileid reset below still runs.
                            try
                            {
                                MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "delete from " + movie + " where movieid=@movieid and isdelete=1", new MySql.Data.MySqlClient.MySqlParameter("@movieid", item.Tag.ToString()));
                            }
                            catch { }
                            try
                            {
                                MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "update downloadext set notdownload=0,movielevel=1 where movieid=@movieid", new MySql.Data.MySqlClient.MySqlParameter("@movieid", item.Tag.ToString()));
                            }
                            catch { }
                            // These two updates have no local catch. A failure here skips every
                            // remaining selected row and goes to the ReDown.log handler.
                            sql = "update " + downloadnew + " set state='0',ifpause=7,movieurl='' where fileid=@fileid";
                            MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySql.Data.MySqlClient.MySqlParameter("@fileid", item.Name.ToString()));
                            // Every reset row gets level 'G' except rows already at level 'A',
                            // which keep their level.
                            sql = "update " + downloadnew + " set movielevel='G' where fileid=@fileid and movielevel<>'A'";
                            MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySql.Data.MySqlClient.MySqlParameter("@fileid", item.Name.ToString()));
                        }
                    }
                }
                catch (Exception ex)
                {
                    using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\ReDown.log"))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 重新入库错");
                        sw.Flush();
                        sw.Close();
                    }
                }
                // The reload runs whether or not the loop above failed, so the list always
                // reflects what was written.
                if (sTopNodeName.Contains("手机"))
                {
                    ReLoadListViewPhone(false);
                }
                else
                {
                    ReLoadListView(false);
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\ReDown.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 重新入库错sdf");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Passes true to ReDown. The part-check item below passes false.
        /// </summary>
        private void tsmibtnReDown_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("你确认要强制用软件下载选中的电影吗？", "友情提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ReDown(true);
            }
        }

        private void tsmiReDownPart_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("你确认要强制用软件重新检查选中的影片集数吗？(如果本地不存在这些集数,将用软件下载这些集数)", "友情提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ReDown(false);

            }
        }

        private void tsmiReDownPartA_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("你确认要重新下载选中的影片集数吗？", "友情提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ReDownA();
            }
        }

        private void toolStripLabel5_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Starts a background download of flash.rar, which sits next to the update URL. It stores
        /// the downloader handle and content hash in the shared fields that StopDownloadflash later
        /// clears.
        /// </summary>
        private void DownloadFlash()
        {
            try
            {

                string strPath = Application.StartupPath;

                string strTorrentFile = FastMovie.UpdateUrlFd;
                // Keeps everything up to the last '/' and appends flash.rar. For example,
                // "x/y/update.ini" becomes "x/y/flash.rar".
                strTorrentFile = strTorrentFile.Substring(0, strTorrentFile.LastIndexOf("/"));

                strTorrentFile += "/flash.rar";
                string szTorrentFil = strPath + "\\Log\\flash.torrent";
                if (File.Exists(szTorrentFil))
                {
                    File.Delete(szTorrentFil);
                }




                //种子存储路径返回值
                byte[] szTorrentFile = new byte[1];
                // Fills the one-byte output buffer with zero before it is handed to
                // FTK_Downloader_Init7.
                int init = 0;
                for (; init < 1; init++)
                {
                    szTorrentFile[init] = 0;
                }

                ulong hlSize;
                hlSize = MhPublic.GetHTTPFileSize(strTorrentFile);

                
                //计算文件分块
                uint Blocks;

                // Rounds up to 512 KiB blocks. For example, 1,048,577 bytes gives 1,048,576 /
                // 524,288 + 1 = 3.
                Blocks = (uint)((hlSize - 1) / 524288) + 1;

                //获取hash值
                m_sHexInfoValflash = MhPublic.getStringHashHex(strTorrentFile);
                // Without a size or hash nothing is opened, so m_hDownloaderflash keeps its
                // earlier value.
                if (hlSize == 0 || m_sHexInfoValflash == "")
                {
                    return;
                }



                //打开下载模块
                m_hDownloaderflash = FTKernelAPI.FTK_Downloader_Open();


                




                bool bRetVal = false;


                byte byFlag = 0x40;

                // The piece size of 524288 matches the block size above. The whole range from 0 to
                // hlSize is requested, and the file is written to StartupPath\flash.rar, where
                // DecompressFlash looks for it.
                bRetVal = FTKernelAPI.FTK_Downloader_Init7(m_hDownloaderflash, byFlag, strTorrentFile, strTorrentFile, "flash.rar", m_sHexInfoValflash, 524288, hlSize, 0, hlSize, szTorrentFil, szTorrentFile, 1, false, strPath + "\\flash.rar", strPath + "\\Config.INI", null, null, false, null, 0);
                if (bRetVal == false)
                {
                    // On either failure the handle is closed and zeroed, so StopDownloadflash
                    // treats the download as not running.
                    FTKernelAPI.FTK_Downloader_Close(m_hDownloaderflash);
                    m_hDownloaderflash = 0;
                    return;
                }


                bRetVal = FTKernelAPI.FTK_Downloader_Execute(m_hDownloaderflash);
                if (bRetVal == false)
                {
                    FTKernelAPI.FTK_Downloader_Close(m_hDownloaderflash);
                    m_hDownloaderflash = 0;
                    return;
                }
                // Registers the hash against the handle. StopDownloadflash removes this
                // registration before it releases the handle.
                FTKernelAPI.FTK_GlobalVar_AddTorrentSHA1(m_sHexInfoValflash, m_hDownloaderflash);


            }
            catch (Exception e)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\flash.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + e.Message + "开始下载出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Does nothing when no download is open. Otherwise it unregisters the hash, releases and
        /// closes the handle, and resets both shared fields.
        /// </summary>
        private void StopDownloadflash()
        {
            try
            {
                if (0 == m_hDownloaderflash)
                {
                    return;
                }

                FTKernelAPI.FTK_GlobalVar_RemoveTorrentSHA1(m_sHexInfoValflash);


                FTKernelAPI.FTK_Downloader_Release(m_hDownloaderflash);
                FTKernelAPI.FTK_Downloader_Close(m_hDownloaderflash);
                m_hDownloaderflash = 0;
                m_sHexInfoValflash = "";
            }

            catch (Exception e)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\flash.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + e.Message + "出错");
                    sw.Flush();
                    sw.Close();
                }
                // On failure only the handle is zeroed. m_sHexInfoValflash keeps its value.
                m_hDownloaderflash = 0;
            }
        }

        /// <summary>
        /// When flash.rar exists, extracts it into the web site folder by writing an unrar command
        /// to a hidden cmd.exe.
        /// </summary>
        private void DecompressFlash()
        {
            try
            {
                string szRarFile = Application.StartupPath + "\\flash.rar";
                if (File.Exists(szRarFile))
                {
                    //解压在网站根目录下

                    string WebSitePath = MhPublic.GetWebSitePath() + "\\";

                    // Creates the target folder so rar.exe has somewhere to extract to.
                    if (!Directory.Exists(WebSitePath))
                        Directory.CreateDirectory(WebSitePath);

                    Process proc = new Process();
                    proc.StartInfo.FileName = "cmd.exe";
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.RedirectStandardInput = true;
                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.RedirectStandardError = true;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.Start();
                    // x -r -y extracts with folder structure, recursing and answering yes to
                    // prompts. Paths are quoted so spaces survive.
                    proc.StandardInput.WriteLine("\"" + Application.StartupPath + "\\rar.exe\" x -r -y \"" + szRarFile + "\" \"" + WebSitePath + "\"");
                    // Close releases this Process object without waiting, so the method returns
                    // while extraction may still be running.
                    proc.Close();
                }
            }
            catch (Exception e)
            {
                // The relative path resolves against the current directory, and CreateText
                // replaces any earlier login.log.
                using (StreamWriter w = File.CreateText("login.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "  " + e.Message + "flash");
                    w.Flush();
                    w.Close();
                }
            }
        }

        #region ==========在系统托盘上划过获取图标指针信息=============

        /// <summary>
        /// Walks the window tree Shell_TrayWnd, TrayNotifyWnd, SysPager, ToolbarWindow32 and
        /// returns the last handle found. Each lookup uses the previous result as its parent.
        /// </summary>
        public static IntPtr TrayToolbarWindow32()
        {

            IntPtr FindTrayWindow;//指定系统桌面类是ShelL_TrayWnd的句柄
            IntPtr NotifyWnd;  // 获取系统托盘中的证知区TrayNotifyWnd的句柄

            IntPtr SysPager; //指定证知区中的窗口类 SysPager 的句柄

            FindTrayWindow = FindWindow("Shell_TrayWnd", null);
            NotifyWnd = FindWindowEx(FindTrayWindow, IntPtr.Zero, "TrayNotifyWnd", null);
            SysPager = FindWindowEx(NotifyWnd, IntPtr.Zero, "SysPager", null);
            IntPtr ToolbarWindow32 = FindWindowEx(SysPager, IntPtr.Zero, "ToolbarWindow32", null);
            return ToolbarWindow32;
        }

        /// <summary>
        /// Posts one WM_MOUSEMOVE for every x from 0 to the toolbar's client width minus 1, all at
        /// y = 14. The lParam packs y in the high word and x in the low word, so x = 5 gives (14
        /// &lt;&lt; 16) + 5 = 917509.
        /// </summary>
        private void MyMouseMove()
        {
            IntPtr hWnd = TrayToolbarWindow32();
            if (hWnd != IntPtr.Zero)
            {
                RECT r;
                GetClientRect(hWnd, out r);
                for (int i = 0; i < r.right; i++)
                    PostMessage(hWnd, WM_MOUSEMOVE, IntPtr.Zero, (IntPtr)((14 << 16) + i));

            }

        }
        #endregion

        
        /// <summary>
        /// Static delegates bound to GetDownloadPath and BindSpeed, so other code can trigger a
        /// path or speed reload without an instance.
        /// </summary>
        public static DownloadSettingChangeHandel DownloadSetting_OnChange = new DownloadSettingChangeHandel(GetDownloadPath);
        public delegate void DownloadSettingChangeHandel();
        public static DownLoadMaxSpeedChangeHandle DownloadMaxSpeed_OnChange = new DownLoadMaxSpeedChangeHandle(BindSpeed);//变更下载参数
        public delegate void DownLoadMaxSpeedChangeHandle();
        /// <summary>
        /// These values are copied from FastMovie once, when the type initializes. Later changes to
        /// FastMovie are not seen here.
        /// </summary>
        private static string tcpUrl = FastMovie.TcpUrl.ToString();
        private static string tcpUrld = FastMovie.TcpUrld.ToString();
        private static string tcpTaskd = FastMovie.TcpTaskd.ToString();
        private static string tcpTaskPhone = FastMovie.TcpTaskPhone.ToString();
        private static string connectionString = Program.connectionString;

        //设置可用磁盘空间大小
        private static float MessageSize = 3.00F;


        /// <summary>
        /// Being static, this field keeps the callback delegate reachable for the life of the type.
        /// </summary>
        public static FTKernelAPI.FTK_UPDT_PEERCALL_CALLBACK ftk_udpt_func = new FTKernelAPI.FTK_UPDT_PEERCALL_CALLBACK(ftk_udpt_cnt_func);
        private static bool bIsAddChildRun = false;
        private static bool bIsTagsRun = false;
        private static bool bIsUrlListRun = false;
        public static bool bIsUsePhone = false;

        private static int iZY = 3;
        private static string cheokdel = "";

        #region//获取计算机时间

        /// <summary>
        /// Fields follow the Win32 SYSTEMTIME order as eight 16-bit values.
        /// </summary>
        private struct SYSTEMTIME
        {
            public short year;
            public short month;
            public short dayOfWeek;
            public short day;
            public short hour;
            public short minute;
            public short second;
            public short milliseconds;
        }
        #endregion

        private delegate void DelListViewItemCallback(string listViewItemName);

        private delegate void SetDel(string slogname, string stext);

        private void tsmiNotDown_Click(object sender, EventArgs e)
        {
            DelTask();
        }

        private static MySql.Data.MySqlClient.MySqlParameter[] GetMovieLevelParams(List<string> movieIds, string level)
        {
            List<MySql.Data.MySqlClient.MySqlParameter> parms = new List<MySql.Data.MySqlClient.MySqlParameter>();
            for (int i = 0; i < movieIds.Count; i++)
            {
                parms.Add(new MySql.Data.MySqlClient.MySqlParameter("@id" + i.ToString(), movieIds[i]));
            }
            parms.Add(new MySql.Data.MySqlClient.MySqlParameter("@level", level ?? ""));
            return parms.ToArray();
        }

        /// <summary>
        /// Marks the checked movies as priority downloads. It calls P_Set_MovieLevel for each
        /// movie, sets movielevel to BarLevel in both download tables, and then refreshes the
        /// waiting view.
        /// </summary>
        private void SetBarLevel()
        {
            string sTopNodeName = "";
            string sMiddleNodeName = "";

            try
            {
                // A level-2 node supplies its parent's text as the top name and its Tag as the
                // sub-filter. With no node selected, the exception reaches the setlevel.log
                // handler.
                if (treeView1.SelectedNode.Level == 2)
                {
                    sTopNodeName = treeView1.SelectedNode.Parent.Text.ToString();
                    sMiddleNodeName = treeView1.SelectedNode.Tag.ToString();
                }
                else
                {
                    sTopNodeName = treeView1.SelectedNode.Text.ToString();
                }
                if (MessageBox.Show("是否要将选中的影片设置优先下载(选择一集,默认设置整部优先下载)", "优先下载", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    List<string> SelectList = new List<string>();
                    string sMovieId = "";
                    // Uses the checked rows, not the selected rows.
                    if (lvMain.CheckedItems.Count > 0)
                    {
                        foreach (ListViewItem item in lvMain.CheckedItems)
                        {
                            try
                            {
                                sMovieId = item.Tag.ToString();
                                if (sMovieId != "")
                                {
                                    // Skips rows whose seventh column is already 3, 1, 2, B or G.
                                    // The rest are de-duplicated by movieid.
                                    if (item.SubItems[6].Text.ToString() != "3" && item.SubItems[6].Text.ToString() != "1" && item.SubItems[6].Text.ToString() != "2" && item.SubItems[6].Text.ToString() != "B" && item.SubItems[6].Text.ToString() != "G")
                                    {
                                        if (!SelectList.Contains(sMovieId))
                                        {
                                            SelectList.Add(sMovieId);

                                        }
                                    }

                                }
                            }

                            catch (Exception ex)
                            {
                                // A bad row shows its error and the loop moves on to the next row.
                                MessageBox.Show(ex.Message);

                            }
                        }
                        if (SelectList.Count > 0)
                        {
                            string sql = "";
                            sMovieId = "";
                            int iParam = 0;
                            foreach (string sMovieTId in SelectList)
                            {
                                try
                                {
                                    // Pumps UI messages between the per-movie procedure calls.
                                    System.Windows.Forms.Application.DoEvents();
                                    // Builds the placeholder list in the same order
                                    // GetMovieLevelParams numbers its parameters.
                                    sMovieId = sMovieId + "@id" + iParam.ToString() + ",";
                                    iParam++;
                                    sql = "call P_Set_MovieLevel(@movieid,1,'" + "1" + "')";
                                    MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySql.Data.MySqlClient.MySqlParameter("@movieid", sMovieTId));

                                }
                                catch
                                {

                                }

                            }

                            if (sMovieId.EndsWith(","))
                            {
                                // Trims the trailing comma. For two movies, "@id0,@id1," becomes
                                // "@id0,@id1".
                                sMovieId = sMovieId.Substring(0, sMovieId.Length - 1);
                            }

                            sql = "";
                            sql = "update downloadnew set movielevel=@level,ifpause='7' where movieid in (" + sMovieId + ")";
                            if (sql != "")
                            {
                                // Both the regular and the _m table are updated, whichever tree
                                // branch is shown.
                                MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, sql, GetMovieLevelParams(SelectList, BarLevel));
                                sql = "update downloadnew_m set movielevel=@level,ifpause='7' where movieid in (" + sMovieId + ")";
                                MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, sql, GetMovieLevelParams(SelectList, BarLevel));
                            }

                        }

                        // This message also appears when every checked row was filtered out and
                        // nothing was written.
                        MessageBox.Show("设置优先下载完成");
                        if (sTopNodeName != "")
                        {
                            ClearTasks();
                            // Only the waiting branch is shown again. The list is cleared for any
                            // other non-empty top name.
                            if (sTopNodeName == "等待下载")
                            {
                                if (sMiddleNodeName == "")
                                {
                                    ShowWaitTasks();
                                }
                                else
                                {
                                    ShowWaitTasks(sMiddleNodeName);
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("请先选中要设置优先下载的影片");
                    }
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText("setlevel.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + "fldsfdfdsfash");
                    sw.Flush();
                    sw.Close();
                }
                MessageBox.Show("设置优先下载失败,请重试");

            }
        }

        private void tsmiSetBarLevel_Click(object sender, EventArgs e)
        {
            SetBarLevel();
        }



    }
}
