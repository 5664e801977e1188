/*
 * Drives the download panel's startup, periodic upkeep and user actions for two task lists, one
 * for PC downloads (dtAllTask, the downloadnew table) and one for phone downloads (dtPhone and
 * dtFinishPhone, the downloadnew_m table). On load it starts background threads and several
 * timers, checks port mapping, and reports client versions and stats to a remote Hello object
 * obtained from tcpUrl. It then binds finished lists, shares torrents and may auto-start tasks.
 * The refresh timer repeatedly refreshes tasks, watches the flash download, and exits the program
 * when marker files demand it. Native downloader handles live in each row's "mh" column, and 0
 * means no handle. Most steps catch their own exceptions and append a line to a log file so that
 * later steps still run.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using FastMovieItem.AppCode;
using MySql.Data.MySqlClient;
using Microsoft.Win32;
using System.Diagnostics;
using Obdeza.Remoting;
using System.Threading;
using System.Management;
using System.Configuration.Install;

namespace FastMovieItem
{
    /// <summary>
    /// 速影主界面下载项目
    /// </summary>
    public partial class panelDownLoad : UserControl
    {
        #region 公开事件

        /// <summary>
        /// 关闭mh,释放0
        /// </summary>
        /// <param name="moiveid">电影id</param>
        public void OnCloseDownloaderDelPhone(string moiveid)
        {
            try
            {
                DataRow[] arr = dtFinishPhone.Select("MovieID='" + moiveid + "'");
                if (arr.Length > 0)
                {
                    foreach (DataRow dr in arr)
                    {
                        // Runs before the mh check, so a row with no live handle still has its
                        // torrent hash unregistered.
                        FTKernelAPI.FTK_GlobalVar_RemoveTorrentSHA1(dr["SHA1"].ToString());
                        if (0 == Convert.ToUInt32(dr["mh"].ToString()))
                        {
                            continue;
                        }
                        else
                        {
                            try
                            {
                                FTKernelAPI.FTK_Downloader_Release(Convert.ToUInt32(dr["mh"].ToString()));
                            }
                            catch (Exception e)
                            {
                                using (StreamWriter s = File.AppendText(Application.StartupPath + @"\panelDownload.log"))
                                {
                                    s.WriteLine(DateTime.Now.ToString() + moiveid.ToString() + " " + e.Message + "paddd22gddfdfdfsere32dfdfsfg");
                                    s.Flush();
                                    s.Close();
                                }
                                dr["mh"] = 0;
                                if (e.Message.Contains("外部组件发生异常") || e.Message.Contains("External component has thrown an exception"))
                                {
                                    Application.Exit();
                                }
                            }
                            // Closing follows release, and mh is zeroed afterwards so later passes
                            // treat the row as idle.
                            FTKernelAPI.FTK_Downloader_Close(Convert.ToUInt32(dr["mh"].ToString()));
                            dr["mh"] = 0;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                using (StreamWriter s = File.AppendText(Application.StartupPath + @"\panelDownload.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + moiveid.ToString() + " " + e.Message + "paddd22gddfdfdfsere32dfdfsfg");
                    s.Flush();
                    s.Close();
                }
            }
        }

        /// <summary>
        /// 立即更新下载列表
        /// </summary>
        public void UpdateDownloadTable()
        {
            try
            {
                tmUpdateDownloadTB_Tick(new object(), new EventArgs());
            }
            catch (Exception e)
            {
                using (StreamWriter s = File.AppendText(Application.StartupPath + @"\panelDownload.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + " " + e.Message + "手动更新下载列表出错");
                    s.Flush();
                    s.Close();
                }
            }
        }

        /// <summary>
        /// 重新启动系统
        /// </summary>
        public void ReStartComputer()
        {
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = "cmd.exe";
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                // The /t 15 delay gives the kill command and Application.Exit time to run before
                // the restart happens.
                p.StandardInput.WriteLine("shutdown /r /t 15");
                p.StandardInput.WriteLine("taskkill /f /im fastmovieitem.exe /t");
                p.Close();
                Application.Exit();
            }
            catch (Exception e)
            {
                using (StreamWriter s = File.AppendText(Application.StartupPath + @"\panelDownload.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + " " + e.Message + "重启服务器出错");
                    s.Flush();
                    s.Close();
                }
            }
        }
        #endregion


        #region 帮助方法--系统级别
        /// <summary>
        /// 设置XL状态
        /// </summary>
        private void SetState()
        {
            try
            {
                string sql = "";
                try
                {
                    // A missing or non-numeric DeleteVariety value makes int.Parse throw, and the
                    // empty catch skips only the expiry step. The state reset below still runs.
                    int month = int.Parse(MhPublic.GetXLInfo("DeleteVariety"));
                    // The month count is concatenated into the SQL text, but it has already passed
                    // int.Parse, so only an integer can reach the statement.
                    MySqlHelper.ExecuteNonQuery(connectionString," update downloadnew set state=3,movieurl='' where movieclassid=13 and realname<(SELECT date_add(now(),interval -"+month+" month)) and realname like '%-%' and state<3", new MySqlParameter[0]);
                    MySqlHelper.ExecuteNonQuery(connectionString, " update downloadnew_m set state=3,movieurl='' where movieclassid=13 and realname<(SELECT date_add(now(),interval -" + month + " month)) and realname like '%-%' and state<3", new MySqlParameter[0]);
                }
                catch
                {
                }
                // State 1 is treated as "in progress". Returning it to 0 with mh=0 lets those
                // tasks be started again under fresh handles.
                sql = "update downloadnew set state='0',mh=0 where state='1'";
                MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter[0]);
                MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew_m set state='0',mh=0 where state='1'", new MySqlParameter[0]);
            }
            catch (Exception e)
            {
                using (StreamWriter s = File.AppendText(Application.StartupPath + @"\panelDownload.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + " " + e.Message + "parsdfdsfsdf");
                    s.Flush();
                    s.Close();
                }
            }
        }

        /// <summary>
        /// 设置所有partnumber
        /// </summary>
        private void SetAllPartNumber(string movieid)
        {
            try
            {
                DataRow[] drs = dtAllTask.Select("ifpause<>'' and movieid='" + movieid + "'");
                DataRow[] exitDrs = dtAllTask.Select("movieid='" + movieid + "'");
                // When every row already has a non-empty value, the counts match and nothing is
                // written.
                if (drs.Length < exitDrs.Length)
                {
                    string sql = "update downloadnew set ifpause=@ifpause where movieid=@movieid ";
                    MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("@ifpause", drs[0]["ifpause"].ToString()), new MySqlParameter("@movieid", movieid));
                    foreach (DataRow dr in exitDrs)
                    {
                        dr["ifpause"] = drs[0]["ifpause"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                using (StreamWriter s = File.AppendText(Application.StartupPath + @"\panelDownload.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + " " + e.Message + "partnumberddd");
                    s.Flush();
                    s.Close();
                }
            }
        }

        /// <summary>
        /// 设置所有partnumber
        /// </summary>
        private void SetAllPartNumberPhone(string movieid)
        {
            try
            {
                DataRow[] drs = dtPhone.Select("ifpause<>'' and movieid='" + movieid + "'");
                DataRow[] exitDrs = dtPhone.Select("movieid='" + movieid + "'");
                if (drs.Length < exitDrs.Length)
                {
                    string sql = "update downloadnew_m set ifpause=@ifpause where movieid=@movieid ";
                    MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("@ifpause", drs[0]["ifpause"].ToString()), new MySqlParameter("@movieid", movieid));
                    foreach (DataRow dr in exitDrs)
                    {
                        dr["ifpause"] = drs[0]["ifpause"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                using (StreamWriter s = File.AppendText(Application.StartupPath + @"\panelDownloadm.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + " " + e.Message + "partnumberddd");
                    s.Flush();
                    s.Close();
                }
            }
        }

        /// <summary>
        ///更新数据库中的目录
        /// </summary>
        private void FindFBT()
        {
            try
            {
                foreach (string di in _saveDirPath)
                {
                    SerachFile(di, ".fbt!");
                }
            }
            catch (Exception e)
            {
                using (StreamWriter s = File.AppendText("panelDownLoad.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + " " + e.Message + "下载路径");
                    s.Flush();
                    s.Close();
                }
            }
        }

        /// <summary>
        ///更新数据库中的目录
        /// </summary>
        /// <param name="fileDirectory">搜寻目录</param>
        /// <param name="pattern">搜索文件级别</param>
        public void SerachFile(string fileDirectory, string pattern)
        {
            try
            {
                // 取得与搜索的样式匹配的文件
                DirectoryInfo dirInfo = new DirectoryInfo(fileDirectory);
                FileSystemInfo[] fileSinfos = dirInfo.GetFileSystemInfos();
                string wasteStr = "";
                string wasteStr2 = "";
                string fileNew = "";
                DataTable ldt = null;
                foreach (FileSystemInfo fSinfo in fileSinfos)
                {

                    // 如果是一个目录,则递归调用本函数继续寻找
                    if (fSinfo is DirectoryInfo)
                    {
                        SerachFile(fSinfo.FullName, pattern);
                    }
                    // 如果是子文件，根据模式进行处理
                    else
                    {
                        // FileSystemInfo.Extension starts at the last dot, so "abc.rmvb.fbt!"
                        // yields ".fbt!". The comparison is case-sensitive.
                        if (fSinfo.Extension == pattern)
                        {
                            // Worked example: "abc.rmvb.fbt!" in D:\Movies\Titanic gives fileNew
                            // "abc.rmvb", wasteStr "abc" (the realname) and wasteStr2 "Titanic"
                            // (the MovieName used in the query).
                            fileNew = fSinfo.Name.Substring(0, fSinfo.Name.LastIndexOf("."));
                            wasteStr = fSinfo.Name.Substring(0, fSinfo.Name.LastIndexOf("."));
                            wasteStr = wasteStr.Substring(0, wasteStr.LastIndexOf("."));
                            wasteStr2 = fileDirectory.Substring(fileDirectory.LastIndexOf(@"\") + 1);
                            ldt = MySqlHelper.ExecuteDataset(connectionString, "select MovieUrl,RealName from downloadnew where  MovieName=@MovieName", new MySqlParameter("@MovieName", wasteStr2)).Tables[0];
                            if (ldt.Rows.Count > 0)
                            {
                                if (ldt.Rows[0]["MovieUrl"].ToString() != "")
                                {
                                    // When RealName is set, the row is one file of a multi-part
                                    // movie and MovieUrl holds a full file path. The stored path
                                    // is compared with directory + "\" + fileNew, ignoring case.
                                    if (ldt.Rows[0]["RealName"].ToString() != "")
                                    {
                                        if (ldt.Rows[0]["MovieUrl"].ToString().ToUpper() != fileDirectory.ToUpper() + "\\" + fileNew.ToUpper())
                                        {
                                            // On a mismatch, only the ".fbt!" marker file is
                                            // removed. The directory itself is deleted only if
                                            // that leaves it with no files at all.
                                            if (File.Exists(fileDirectory + @"\" + fileNew + pattern))
                                            {
                                                File.Delete(fileDirectory + @"\" + fileNew + pattern);
                                            }
                                            if (Directory.Exists(fileDirectory))
                                            {
                                                DirectoryInfo di = new DirectoryInfo(fileDirectory);
                                                if (di.GetFiles().Length == 0)
                                                {
                                                    Directory.Delete(fileDirectory);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (ldt.Rows[0]["MovieUrl"].ToString().ToUpper() != fileDirectory.ToUpper())
                                        {
                                            if (Directory.Exists(fileDirectory))
                                            {
                                                MhPublic.DeleteFolder(fileDirectory);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // When MovieUrl is empty, the row takes this location.
                                    // Multi-part rows are matched by both MovieName and RealName
                                    // and store the uppercased directory plus the file name.
                                    // Single rows store just the uppercased directory.
                                    if (ldt.Rows[0]["RealName"].ToString() != "")
                                    {
                                        MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set ifpause='6', MovieUrl=@MovieUrl where MovieName=@MovieName and RealName=@RealName", new MySqlParameter("@MovieUrl", fileDirectory.ToUpper() + @"\" + fileNew), new MySqlParameter("@MovieName", wasteStr2), new MySqlParameter("@RealName", wasteStr));
                                    }
                                    else
                                    {
                                        MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set ifpause='6', MovieUrl=@MovieUrl where MovieName=@MovieName", new MySqlParameter("@MovieUrl", fileDirectory.ToUpper()), new MySqlParameter("@MovieName", wasteStr2));
                                    }
                                }
                            }  
                        }
                    }
                }
            }
            catch (Exception e)
            {
                using (StreamWriter s = File.AppendText("panelDownLoad.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + " " + e.Message + "we1sdfsdfsdfd");
                    s.Flush();
                    s.Close();
                }
            }
        }

        #endregion

        #region 属性值

        /// <summary>
        /// 电影分类信息
        /// </summary>
        public Hashtable MovieClass
        {
            get { return _htMovieClass; }
        }
        #endregion

        /// <summary>
        /// 加载下载列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelDownLoad_Load(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    Thread thCheckSystemTime = new Thread(CheckSystemTime);
                    thCheckSystemTime.IsBackground = true;   
                    thCheckSystemTime.Start();   
                }
                catch
                {
                    
                }
                try
                {
                    MyMouseMove();
                }
                catch
                {

                }
                lvMain.Items.Clear();
                PanelDownLoad_Init();
                // These four timers start before the BitTorrent context is created by
                // BTAPI.StartContext, so their first ticks can occur while the rest of this method
                // is still running.
                tmRefresh.Start();
                tmUpdateService.Start();
                tmUpdateServer.Start();
                tmUpdateTask.Start();
                BTAPI.StartContext();
                // GetPortInfo runs synchronously here and makes network and remote calls before
                // the rest of startup continues.
                GetPortInfo();
                BindSpeed();
                // The flash package is downloaded only when no flash downloader handle exists yet.
                // Its completion is detected later in tmRefreshTask_Tick.
                if (0 == this.m_hDownloaderflash)
                {
                    Thread thDownloadFlash = new Thread(DownloadFlash);
                    thDownloadFlash.IsBackground = true;
                    if (thDownloadFlash.IsAlive)
                    {
                        thDownloadFlash.Abort();
                    }
                    thDownloadFlash.Start();
                }
                try
                {
                    // The scheduled-download timer is enabled only when a schedule table (dttime)
                    // is present. IfInAutoDownTimeNew reads the same table.
                    if (dttime != null)
                    {
                        tmTimeDownload.Enabled = true;
                    }
                }
                catch (Exception ee)
                {
                    using (StreamWriter s = File.AppendText(@"panelDownLoad.log"))
                    {
                        s.WriteLine(DateTime.Now.ToString() + "        " + ee.Message + "weffwdsdstimedown");
                        s.Flush();
                        s.Close();
                    }
                }
                tmRefreshTask.Enabled = true;
                BindworkFinish();
                BindworkFinishPhone();
                UDPTContext();
                CallBack_Init();
                ShareTorrent();
                ShareTorrentPhone();
                tmUDPTDoWork.Enabled = true;
                try
                {
                    // The auto timer runs only if at least one automatic class time or restart
                    // time has been configured.
                    if (_autoClassTimes.Count > 0 || _autoRStartTimes.Count > 0)
                    {
                        tmAutoTime.Start();
                    }
                }
                catch (Exception ee)
                {
                    using (StreamWriter s = File.AppendText(@"panelDownLoad.log"))
                    {
                        s.WriteLine(DateTime.Now.ToString() + "        " + ee.Message + "weffwdstimerestar");
                        s.Flush();
                        s.Close();
                    }
                }
                try
                {
                    // Deletion upkeep runs unless viewFile is "1". The same viewFile value is
                    // passed to UpdateSeverInfo below, which converts it to an integer.
                    if (viewFile != "1")
                    {
                        tmUpdateDelete.Start();
                    }
                }
                catch (Exception ee)
                {
                    using (StreamWriter s = File.AppendText(@"panelDownLoad.log"))
                    {
                        s.WriteLine(DateTime.Now.ToString() + "        " + ee.Message + "weffwdupdelet");
                        s.Flush();
                        s.Close();
                    }
                }
                // Tasks start automatically at load only for version ids 1, 4 and 6. Other
                // versions wait for the timers or the user.
                if (1 == iVersionID || 6 == iVersionID || 4 == iVersionID)
                {                    
                    AutoStartTask(true); 
                }
                Thread thread = new Thread(UpdateSeverInfo);
                thread.IsBackground = true;
                thread.Start(viewFile);
                try
                {
                    Thread thread1 = new Thread(ReOperDB);
                    thread1.IsBackground = true;
                    thread1.Start();
                }
                catch
                {

                }
            }
            catch (Exception ee)
            {
                using (StreamWriter s = File.AppendText(@"panelDownLoad.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + "        " + ee.Message + "weffwdsdsdsdfsdfs234231dfsdfsdsdffsdfsdf2sdf34fs234sdfd32a23423ssd");
                    s.Flush();
                    s.Close();
                }
            }
        }
        /// <summary>
        /// 开启一个线程去检查硬盘中存在但列表中不存在的文件格式
        /// </summary>
        private void CheckMoviePathThread()
        {
            try
            {
                string str = "";
                try
                {
                    str = MhPublic.GetXLInfo("CheckMoviePath");
                }
                catch
                {

                }
                if (str!="2")
                {
                    Thread th = new Thread(CheckFileExt);
                    th.IsBackground = true;
                    th.Start();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 获取端口测试结果
        /// </summary>
        public static void GetPortInfo()
        {
            string url = "http://porttest.example";

            int mapping = 0;
            string s1 = MhPublic.getIPInfo(url, "TCP测试", "utf-8");
            // Success is detected only by the page text containing "成功". Any other response,
            // including an error text, counts as a failure.
            if (s1.IndexOf("成功") >= 0)
            {
                Program.Ismapping = 1;
                mapping = 1;
            }
            else
            {
                s1 = MhPublic.getIPInfo(url, "TCP测试", "utf-8");
                if (s1.IndexOf("成功") >= 0)
                {
                    Program.Ismapping = 1;
                    mapping = 1;
                }
                else
                {
                    Program.Ismapping = 0;
                    mapping = 0;
                }
            }

            // Activator.GetObject only creates a .NET Remoting proxy. Connection errors surface on
            // the method calls, which is why each call has its own try block.
            Hello h = (Hello)Activator.GetObject(typeof(Hello), tcpUrl);
            try
            {
                h.IsMapping(mapping.ToString(), Program.UserName);
            }
            catch
            {
            }

            //获取用户的IP地址
            string getlocalurl = "http://iframe.ip138.com/ic.asp";
            string userip = MhPublic.getIPInfo(getlocalurl, "您的IP是：[", "gb2312");
            // An empty result or "失败" from the first IP page triggers a second page with a
            // different marker. Whatever that returns is submitted, even if it is empty.
            if (userip == "" || userip == "失败")
            {
                userip = MhPublic.getIPInfoqq("http://ip.qq.com", "您当前的IP为：", "gb2312");
            }

            try
            {
                h.submitUserIpInfo(userip, Program.UserName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 更新服务器端用户信息
        /// </summary>
        public void UpdateSeverInfo(object o)
        {
            string viewflag = (string)o;
            Hello h = Activator.GetObject(typeof(Hello), tcpUrl) as Hello;
            try
            {
                string serial = MhPublic.GetSystemSerialNumber();
                string detect = "0.0.0.0";
                string detectup = "0.0.0.0";
                string update = "0.0.0.0";
                try
                {
                    FileVersionInfo myFileVersion = FileVersionInfo.GetVersionInfo(Application.StartupPath + @"\DetectService.exe");
                    detect = myFileVersion.ProductVersion;
                }
                catch
                {
                }
                try
                {
                    FileVersionInfo myFileVersion = FileVersionInfo.GetVersionInfo(Application.StartupPath + @"\DetectUpdateD.exe");
                    detectup = myFileVersion.ProductVersion;
                }
                catch
                {
                }
                try
                {
                    FileVersionInfo myFileVersion = FileVersionInfo.GetVersionInfo(Application.StartupPath + @"\UpdateSD.exe");
                    update = myFileVersion.ProductVersion;
                }
                catch
                {
                }
                int iMovieNum = 0;
                int iMonthHit = 0;
                GetMovieInfo(out iMovieNum, out iMonthHit);
                bool ilocalCanDownload = false;
                GetDriverInfo(out ilocalCanDownload);
                bool ilocalCanDel = GetIfCanDel();
                // When nothing can be deleted, the warning form is created through BeginInvoke
                // because this method is not running on the UI thread.
                if (!ilocalCanDel)
                {
                    string iMessage = "硬盘空间已满\n且全部是不自动删除的经典大片\n请添加硬盘或手动删除";
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        PopForm iPopForm = new PopForm(iMessage);
                        iPopForm.Show();
                    });
                }
                // The play type defaults to "7" when the information table cannot be read or has
                // no row.
                string Playtype = "7";
                try
                {
                    DataRow dr = MySqlHelper.ExecuteDataRow(connectionString, "select playtype from information limit 1", null);
                    Playtype = dr["playtype"].ToString();
                }
                catch
                { 
                }
                h.UpdateVersion(Program.UserName, Application.ProductVersion.ToString(), serial, detect, detectup, update, Playtype, Convert.ToInt32(viewflag), ilocalCanDel, 0, iMovieNum, iMonthHit, ilocalCanDownload);
                h = null;
            }
            catch
            {
                h = null;
            }
        }

        /// <summary>
        /// 获取电影数量及本月点击量
        /// </summary>
        /// <param name="iMovieNum">电影数量</param>
        /// <param name="iMonthHit">本月点击量</param>
        private static void GetMovieInfo(out int iMovieNum, out int iMonthHit)
        {
            iMovieNum = 0;
            iMonthHit = 0;
            try
            {
                string sql = "";
                try
                {
                    sql = "select sum(monthhit) monthhit,count(*) num from movie where isdelete=0";
                    DataRow dr = MySqlHelper.ExecuteDataRow(connectionString, sql);
                    iMovieNum = int.Parse(dr["num"].ToString());
                    iMonthHit = int.Parse(dr["monthhit"].ToString());
                }
                catch
                {
                }
            }
            catch (Exception e)
            {
                // Uses CreateText, so this log is overwritten each time rather than appended to.
                using (StreamWriter s = File.CreateText(Application.StartupPath + @"\GetMovieINfo.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + " " + e.Message + "paddfsdfdsfsdffg");
                    s.Flush();
                    s.Close();
                }
            }
        }




        #region 菜单

        /// <summary>
        /// 树菜单点击事件
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                TreeNode n = e.Node;
                if (n.Level == 2)
                {
                    ClearTasks();
                    switch (n.Parent.Text)
                    {
                        case "正在下载":
                            ShowTasksForClassAndState(n.Tag.ToString());
                            break;
                        case "已下载":
                            // The finished view reuses the class-and-state query with state "4",
                            // which is the code for completed tasks.
                            ShowTasksForClassAndState(n.Tag.ToString(), "4");
                            break;
                        case "预定电影":
                            ShowAllTasks(n.Tag.ToString());
                            break;
                        case "已删除":
                            ShowDelTasks(n.Tag.ToString());
                            break;
                        case "等待下载":
                            ShowWaitTasks(n.Tag.ToString());
                            break;
                        case "永不下载":
                            ShowNotDownTasks(n.Tag.ToString());
                            break;
                        case "手机正在下载":
                            ShowTasksForClassAndStatePhone(n.Tag.ToString());
                            break;
                        case "手机已下载":
                            ShowTasksForClassAndStatePhone(n.Tag.ToString(), "4");
                            break;
                        case "手机预定电影":
                            ShowAllTasksPhone(n.Tag.ToString());
                            break;
                        case "手机已删除":
                            ShowDelTasksPhone(n.Tag.ToString());
                            break;
                        case "手机等待下载":
                            ShowWaitTasksPhone(n.Tag.ToString());
                            break;
                    }
                }
                else if (n.Level == 1)
                {
                    ClearTasks();
                    switch (n.Text)
                    {
                        case "正在下载":
                            ShowStartTasks();
                            break;
                        case "已下载":
                            ShowFinishTasks();
                            break;
                        case "预定电影":
                            ShowAllTasks();
                            break;
                        case "已删除":
                            ShowDelTasks();
                            break;
                        case "等待下载":
                            ShowWaitTasks();
                            break;
                        case "永不下载":
                            ShowNotDownTasks();
                            break;
                        case "手机正在下载":
                            ShowStartTasksPhone();
                            break;
                        case "手机已下载":
                            ShowFinishTasksPhone();
                            break;
                        case "手机预定电影":
                            ShowAllTasksPhone();
                            break;
                        case "手机已删除":
                            ShowDelTasksPhone();
                            break;
                        case "手机等待下载":
                            ShowWaitTasksPhone();
                            break;
                    }
                }
            }
            catch (Exception ee)
            {
                using (StreamWriter s = File.AppendText(@"panelDownLoad.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + "        " + ee.Message + "weffwdsds234231dsdfsdfs234231dfsdfsdsdffsdfsdf2sdf34fs234sdfd32a23423ssd");
                    s.Flush();
                    s.Close();
                }
            }
        }
        #endregion

        #region 定时器
        /// <summary>
        /// 下载计时器事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmRefreshTask_Tick(object sender, EventArgs e)
        {
            try
            {
                if (bIsUseLanbeDex)
                {
                    if (!bIsRun)
                    {
                        RefreshTask();
                    }
                    else
                    {
                        FileInfo onFi = new FileInfo(Application.StartupPath + @"\OnClose.log");
                        // Worked example: for a marker created at 10:00, every tick from 10:08
                        // onwards while a refresh is still running deletes the file and exits. A
                        // marker that does not exist never triggers an exit.
                        if (onFi.Exists && DateTime.Now >= onFi.CreationTime.AddMinutes(8))
                        {
                            onFi.Delete();
                            Application.Exit();
                        }
                    }
                }
                if (bIsUsePhone)
                {
                    if (!bIsRunPhone)
                    {
                        RefreshTaskPhone();
                    }
                    else
                    {
                        FileInfo onFi = new FileInfo(Application.StartupPath + @"\OnClosem.log");
                        if (onFi.Exists && DateTime.Now >= onFi.CreationTime.AddMinutes(8))
                        {
                            onFi.Delete();
                            Application.Exit();
                        }
                    }
                }
            }
            catch
            { 
            }
            try
            {
                if (0 != m_hDownloaderflash)
                {
                    // Once the flash download finishes, the downloader is stopped and
                    // decompression runs on a background thread to keep the tick short.
                    if (FTKernelAPI.FTK_Downloader_IsFinished(m_hDownloaderflash))
                    {
                        StopDownloadflash();
                        Thread thDecompressFlash = new Thread(DecompressFlash);
                        thDecompressFlash.IsBackground = true;
                        thDecompressFlash.Start();
                    }
                }
            }
            catch
            {

            }
            try
            {
                IFExit();
            }
            catch (Exception ee)
            {
                using (StreamWriter s = File.AppendText(@"panelDownLoad.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "退出错误sd");
                    s.Flush();
                    s.Close();
                }
            }
            try
            {
                DelFastMovieLog();
            }
            catch (Exception ee)
            {
                using (StreamWriter s = File.AppendText(@"panelDownLoad.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + "        " + ee.Message + "asdfdffgfgfdgfgfdf3ssd");
                    s.Flush();
                    s.Close();
                }
            }
        }

        /// <summary>
        /// 删除FastMovie.log
        /// </summary>
        private void DelFastMovieLog()
        {
            try
            {
                string viewstr = Application.StartupPath + @"\FastMovie.log";
                if (File.Exists(viewstr))
                {
                    FileInfo fiuphone = new FileInfo(viewstr);
                    if (fiuphone.Attributes.ToString().IndexOf("ReadOnly") != -1)
                    {
                        fiuphone.Attributes = FileAttributes.Normal;
                    }
                    File.Delete(viewstr);
                }
            }
            catch (Exception e)
            {
                using (StreamWriter s = File.AppendText("panelDownLoad.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + "  " + e.Message + "sadf123213qwesd");
                    s.Flush();
                    s.Close();
                }
            }
        }

        /// <summary>
        /// 退出程序的检查
        /// </summary>
        private void IFExit()
        {
            try
            {
                string Path = Application.StartupPath + "\\auto.dat";
                if (File.Exists(Path))
                {
                    try
                    {
                        FileInfo fi = new FileInfo(Path);
                        if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        {
                            fi.Attributes = FileAttributes.Normal;
                        }
                        File.Delete(Path);
                    }
                    catch { }
                    Application.Exit();
                }
            }
            catch
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// 判断是否在自动下载的时间段内
        /// </summary>
        /// <returns></returns>
        private bool IfInAutoDownTimeNew()
        {
            bool ifAuto = false;
            try
            {
                if (dttime != null)
                {
                    DateTime t = DateTime.Now;
                    int iweek = Convert.ToInt16(t.DayOfWeek);
                    DataRow[] drs = dttime.Select("ID=" + iweek + "");
                    if (drs.Length > 0)
                    {
                        int ih = t.Hour;
                        if (drs[0]["time" + ih + ""].ToString() == "True")
                        {
                            ifAuto = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                using (StreamWriter s = File.AppendText(@"panelDownLoad.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + "        " + e.Message + "判断是否在下载时间段内出错");
                    s.Flush();
                    s.Close();
                }
            }
            return ifAuto;
        }
        #endregion

        #region 菜单事件
        /// <summary>
        /// 启动任务
        /// </summary>
        /// <param name="sender">事件触发源</param>
        /// <param name="e">事件参数</param>
        private void tsbtnTaskStart_Click(object sender, EventArgs e)
        {
            DataRow[] drs = null;
            try
            {
                foreach (ListViewItem item in lvMain.SelectedItems)
                {
                    if (dtAllTask != null && bIsUseLanbeDex)
                    {
                        drs = dtAllTask.Select(string.Format("fileid='{0}'", item.Name));
                        try
                        {
                            if (drs.Length > 0)
                            {
                                if (0 == Convert.ToUInt32(drs[0]["mh"].ToString()))
                                {
                                    DownloadStart(item.Name);
                                }
                            }
                        }
                        catch (Exception ee)
                        {
                            using (StreamWriter s = File.AppendText(@"panelDownLoad.log"))
                            {
                                s.WriteLine(DateTime.Now.ToString() + "        " + ee.Message + "weffw3421ddfsd3ssd");
                                s.Flush();
                                s.Close();
                            }
                        }
                    }
                    if (dtPhone != null && bIsUsePhone)
                    {

                        drs = dtPhone.Select(string.Format("fileid='{0}'", item.Name));
                        try
                        {
                            if (drs.Length > 0)
                            {
                                if (0 == Convert.ToUInt32(drs[0]["mh"].ToString()))
                                {
                                    DownloadStartPhone(item.Name);
                                }
                            }
                        }
                        catch (Exception ee)
                        {
                            using (StreamWriter s = File.AppendText(@"panelDownLoad.log"))
                            {
                                s.WriteLine(DateTime.Now.ToString() + "        " + ee.Message + "weffw3421dasdfsddfsd3ssd");
                                s.Flush();
                                s.Close();
                            }
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                using (StreamWriter s = File.AppendText(@"panelDownLoad.log"))
                {
                    s.WriteLine(DateTime.Now.ToString() + "        " + ee.Message + "weffw3421dsdsdsdfsd34fsd23ssd");
                    s.Flush();
                    s.Close();
                }
            }
        }
        #endregion
    }
}
