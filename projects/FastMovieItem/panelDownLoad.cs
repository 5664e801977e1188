/*
 * Drives a download task panel. Initialization reads saved settings through MhPublic, picks a
 * download folder, fills a two-branch tree of movie classes and loads up to 20 pending tasks from
 * the MySQL table downloadnew. When phone downloads are on, it does the same for downloadnew_m.
 * Two custom window messages carry native 20-byte buffers, which are handed to FTKernelAPI or
 * DownloadUP. PanelDownLoad_Init sets shared state such as bIsUsePhone, _htMovieClass and _frmRM
 * before the task binders read it, so its call order matters. Most methods catch their own
 * exceptions and write a line to a log file in the application folder instead of throwing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using FastMovieItem.AppCode;
using MySql.Data.MySqlClient;
using System.Configuration.Install;
using ImportProgram;

namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 电影类型
        /// </summary>
        public Hashtable _htMovieClass= new Hashtable();
        /// <summary>
        /// 最大下载数
        /// </summary>
        private int _MaxDownloadNumber=3;
        /// <summary>
        /// 重新开始的时间
        /// </summary>
        private int _pauseSecond=100;
        /// <summary>
        /// Stays null unless the config table has a row whose isAgency is not "1". Any reader must
        /// allow for null.
        /// </summary>
        DataTable dttime = null;
        /// <summary>
        /// 代表过期会删除
        /// </summary>
        bool view = false;
        /// <summary>
        /// 代表出壳后删除
        /// </summary>
        bool hide = false;
        /// <summary>
        /// 代表从本地下载
        /// </summary>
        bool down = false;
        /// <summary>
        /// 代表从不下载
        /// </summary>
        bool notdown = false;
        /// <summary>
        /// These values are copied from Program and FastMovie static members when the control is
        /// constructed. Later reassignments of those statics are not seen here.
        /// </summary>
        string viewFile = Program.View;
        string username = Program.UserName;
        string BarLevel = FastMovie.NetBarDownLevel;
        string sKey = FastMovie.sKey;
        string sLV = FastMovie.sLV;
        int iVersionID = Program.VersionID;
        bool bIsRun = false;
        bool bIsUpTaskRun = false;
        bool bIsHideRun = false;
        bool bIsShareRun = false;
        bool bIsAutoRun = false;
        bool bIsRandomRun = false;
        bool bIsShareRunPhone = false;
        bool bIsRandomRunPhone = false;
        bool bIsRunPhone = false;
        bool bIsAutoRunPhone = false;
        bool bIsUpTaskRunPhone = false;
        bool bDelGQ = false;
        bool bDelZY = false;
        /// <summary>
        /// After PanelDownLoad_Init this is either empty or ends with a backslash, so file names
        /// can be appended directly.
        /// </summary>
        string sDownPath = "";
        /// <summary>
        /// Holds distinct class-16 movie names from downloadnew, plus names from the movie table
        /// that end in the HD suffix. BindWorkTask builds it, and it stays null if class 16 is
        /// absent.
        /// </summary>
        DataTable dtgq = null;
        DataTable dtgqPhone = null;
        /// <summary>
        /// Stays false until GetDownInfo runs. GetDownInfo turns it on when the setting is missing,
        /// which is the opposite default from phone downloads.
        /// </summary>
        bool bIsUseLanbeDex = false;

        public panelDownLoad()
        {
            InitializeComponent();
            // The embedded browser starts loading a fixed notice page as soon as the control is
            // built, independent of PanelDownLoad_Init.
            webBrowser1.Url = new Uri("http://www.movie-notice.example/gonggaox.htm", UriKind.Absolute);
        }

        /// <summary>
        /// Messages TEST and TEST_UP carry pointers to native buffers of at least 20 bytes each. This
        /// handler copies them and then frees them with Marshal.FreeHGlobal, so it owns them.
        /// Senders must allocate with Marshal.AllocHGlobal and must not free or reuse the buffers
        /// after posting.
        /// </summary>
        protected override void DefWndProc(ref System.Windows.Forms.Message m)
        {
            try
            {
                // Only the two custom message ids are handled here. Every other message goes to
                // the base implementation, so normal window behavior is kept.
                switch (m.Msg)
                {
                    case TEST:
                        {
                            IntPtr wParam = m.WParam;
                            IntPtr lParam = m.LParam;
                            // Exactly 20 bytes are copied into managed arrays before the native
                            // buffers are released. The managed copies are the only ones used
                            // after the frees.
                            byte[] pWParam = new byte[20];
                            BytePtr_to_Byte(wParam, pWParam, 20);
                            byte[] pLParam = new byte[20];
                            BytePtr_to_Byte(lParam, pLParam, 20);
                            // The bytes from LParam are passed first and the bytes from WParam
                            // second.
                            FTKernelAPI.FTK_UDPT_RemoteCallPeer(pLParam, pWParam);
                            // Both buffers are freed only after the remote call returns. If any
                            // step above throws, control jumps to the catch and these frees are
                            // not reached.
                            Marshal.FreeHGlobal(wParam);
                            Marshal.FreeHGlobal(lParam);
                        }
                        break;
                    case TEST_UP:
                        {
                            IntPtr wParam = m.WParam;
                            byte[] pWParam = new byte[20];
                            BytePtr_to_Byte(wParam, pWParam, 20);
                            // Only WParam is used for this message. Its 20 bytes are turned into a
                            // hex string by BTAPI.Bytes2HexString before being handed to
                            // DownloadUP.
                            DownloadUP(BTAPI.Bytes2HexString(pWParam));
                            Marshal.FreeHGlobal(wParam);
                        }
                        break;
                    default:
                        base.DefWndProc(ref m);
                        break;
                }
            }
            catch (Exception ex)
            {
                // File.CreateText overwrites messa.log, so it keeps only the most recent
                // message-handling error. The other handlers in this file append instead.
                StreamWriter sw = File.CreateText(Application.StartupPath + "\\messa.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message+"pasdfsdfsdfsdf");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Dispose();
                }
            }
        }
        
        private void PanelDownLoad_Init()
        {
            try
            {
                // Reading Handle creates the control's window if it does not exist yet. The handle
                // is stored in m_hMainWnd.
                m_hMainWnd = this.Handle;
                /////////////////////电影时间限制
                DataSet dts = MySqlHelper.ExecuteDataset(connectionString, "select isAgency from config limit 1");
                // Movie time limits are loaded only when a config row exists and its isAgency
                // value is not "1".
                if (dts.Tables[0].Rows.Count > 0)
                {
                    if (dts.Tables[0].Rows[0][0].ToString() != "1")
                    {
                        dttime = MySqlHelper.ExecuteDataset(connectionString, "select * from timetasknew").Tables[0];
                    }
                }
                try
                {
                    // A missing or non-numeric setting makes int.Parse throw. The catch then
                    // restores 3 both in memory and in the saved setting.
                    _MaxDownloadNumber = int.Parse(MhPublic.GetXLInfo("MaxDownloadNumberNew"));
                }
                catch
                {
                    _MaxDownloadNumber = 3;
                    MhPublic.SetValue("MaxDownloadNumberNew", "3");
                }
                #region 设置消息大小
                try
                {
                    // Same pattern as above: an unreadable message setting falls back to 3 and is
                    // written back.
                    MessageSize = Convert.ToSingle(MhPublic.GetXLInfo("message"));
                }
                catch
                {
                    MessageSize = 3;
                    MhPublic.SetValue("message", "3");
                }
                #endregion
                try
                {
                    // If GetXLInfo returns null, the ToString call throws and the path becomes
                    // empty, which sends it through the default-folder branch below.
                    sDownPath = MhPublic.GetXLInfo("DownPath").ToString();
                }
                catch
                {
                    sDownPath = "";
                }
                #region 初始化下载路径
                // With no saved path, the drive with the most free space is used, plus a
                // LanbedexDownload folder. If that also yields an empty string, nothing is saved,
                // and the path stays empty for this run.
                if (sDownPath == "")
                {
                    sDownPath = MhPublic.GetBigFreeSpaceDir();
                    if (sDownPath != "")
                    {
                        sDownPath += "LanbedexDownload\\";
                        MhPublic.SetValue("DownPath", sDownPath);
                    }
                }
                else
                {
                    // Adds a trailing backslash and saves the result, so "D:\Movies" becomes
                    // "D:\Movies\" and later runs read it already normalized.
                    if (!sDownPath.EndsWith("\\"))
                    {
                        sDownPath += "\\";
                        MhPublic.SetValue("DownPath", sDownPath);
                    }
                }
                #endregion
                // GetDownInfo must run before the bIsUsePhone check further down, because it is
                // what sets that flag from the saved setting.
                GetDelInfo();
                GetDownInfo();
                // BindType fills _htMovieClass, which BindWorkTask reads when it checks for class
                // 16, so it has to run first.
                BindType();
                _autoClassTimes = MhPublic.retClassTime();
                _autoRStartTimes = MhPublic.retRTime();
                // The "as" cast gives null when the parent form is not a frmDownload. The next
                // line then throws, and the outer catch logs it and skips the rest of
                // initialization, including task binding.
                parentForm = this.ParentForm as frmDownload;
                _frmRM = parentForm.Owner as ReghtMenu;
                #region 删除老的日志文件
                // The listed log files are deleted at every start. OnCloseDownloader.log is
                // removed only when it exceeds 102400 bytes. Failures here, such as a locked file,
                // are ignored.
                try
                {
                    if (System.IO.File.Exists(Application.StartupPath + "\\panelDownload.log"))
                    {
                        System.IO.File.Delete(Application.StartupPath + "\\panelDownload.log");
                    }
                    if (System.IO.File.Exists(Application.StartupPath + "\\upd.log"))
                    {
                        System.IO.File.Delete(Application.StartupPath + "\\upd.log");
                    }
                    if (System.IO.File.Exists(Application.StartupPath + "\\panelDownloadm.log"))
                    {
                        System.IO.File.Delete(Application.StartupPath + "\\panelDownloadm.log");
                    }
                    if (System.IO.File.Exists(Application.StartupPath + "\\updm.log"))
                    {
                        System.IO.File.Delete(Application.StartupPath + "\\updm.log");
                    }
                    if (System.IO.File.Exists(Application.StartupPath + "\\ReFresh.log"))
                    {
                        System.IO.File.Delete(Application.StartupPath + "\\ReFresh.log");
                    }
                    if (System.IO.File.Exists(Application.StartupPath + "\\Share.log"))
                    {
                        System.IO.File.Delete(Application.StartupPath + "\\Share.log");
                    }
                    if (System.IO.File.Exists(Application.StartupPath + "\\Sharem.log"))
                    {
                        System.IO.File.Delete(Application.StartupPath + "\\Sharem.log");
                    }
                    System.IO.FileInfo logInfo = new FileInfo(Application.StartupPath + "\\OnCloseDownloader.log");
                    if (logInfo.Exists && logInfo.Length > 102400)
                    {
                        logInfo.Delete();
                    }
                }
                catch
                {
                }
                #endregion
                Button_Init();
                SetState();
                string strWhere = "";
                DataSet ds = null;
                // In MySQL, AND binds tighter than OR, so this WHERE has four independent
                // branches. A row qualifies if it was joined within 15 days and is outside classes
                // 10, 11, 12, 13, 17 and 20; or joined within 7 days and inside those classes; or
                // has an extension level of 9 at any age; or has a row movielevel of 'A'. Every
                // branch also requires state below 3, IsAutoAudit '0' and notdownload 0. The
                // windows here are measured from the database's now().
                strWhere = "select d.id from downloadnew d, movieclass m,downloadext e where "
                    + " TaskJoinTime>=(SELECT date_add(now(),interval -15 day)) "
                    + " and  d.State<3  and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and e.notdownload=0 and d.movieclassid not in (10,11,12,13,17,20) "
                    + " or TaskJoinTime>=(SELECT date_add(now(),interval -7 day)) "
                    + " and d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and e.notdownload=0  and d.movieclassid in (10,11,12,13,17,20) "
                    + " or state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel=9 and e.notdownload=0 "
                    + " or d.movielevel='A' "
                    + " and state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and e.notdownload=0 "
                    + " ";
                ds = MySqlHelper.ExecuteDataset(connectionString, strWhere);
                // When nothing qualifies, the server task update is asked for with 200 if
                // downloadnew is completely empty, and with 100 if it only has no qualifying rows.
                if (ds.Tables[0].Rows.Count <= 0)
                {
                    DataTable tmpdt = MySqlHelper.ExecuteDataset(connectionString, "select id from downloadnew").Tables[0];
                    if (tmpdt.Rows.Count <= 0)
                    {
                        UpDateTaskServer(200);
                    }
                    else
                    {
                        UpDateTaskServer(100);
                    }
                }
                // The phone branch repeats the same check on downloadnew_m. It also calls addTask
                // when that table is completely empty.
                if (bIsUsePhone)
                {
                    strWhere = "select d.id from downloadnew_m d, movieclass m,downloadext e where "
                         + " TaskJoinTime>=(SELECT date_add(now(),interval -15 day)) "
                         + " and  d.State<3  and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and e.notdownload=0 and d.movieclassid not in (10,11,12,13,17,20) "
                         + " or TaskJoinTime>=(SELECT date_add(now(),interval -7 day)) "
                         + " and d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and e.notdownload=0  and d.movieclassid in (10,11,12,13,17,20) "
                         + " or state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel=9 and e.notdownload=0 "
                         + " or d.movielevel='A' "
                         + " and state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and e.notdownload=0 ";
                    ds = MySqlHelper.ExecuteDataset(connectionString, strWhere);
                    if (ds.Tables[0].Rows.Count <= 0)
                    {
                        DataTable tmpdt = MySqlHelper.ExecuteDataset(connectionString, "select id from downloadnew_m").Tables[0];
                        if (tmpdt.Rows.Count <= 0)
                        {
                            UpDateTaskServerPhone(200);
                            addTask();
                        }
                        else
                        {
                            UpDateTaskServerPhone(100);
                        }
                    }
                    BindWorkTaskPhone();
                }
                // Tasks are bound only after the phone branch, and ShowStartTasks runs last, so it
                // sees the tables filled by both binders.
                BindWorkTask();
                ShowStartTasks();
                if (ds != null)
                {
                    ds.Dispose();
                }
                try
                {
                    GetDownloadPath();
                    // AutoHideThread starts only when the View value captured at construction is
                    // not "1".
                    if (viewFile != "1")
                    {
                        AutoHideThread();
                    }
                }
                catch (Exception ex)
                {
                    // This inner handler keeps a failure in the download-path or auto-hide step
                    // from reaching the outer catch. It is logged with its own tag.
                    StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                    try
                    {
                        sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message+"panelDownload.cs23");
                        sw.Flush();
                        sw.Close();
                    }
                    finally
                    {
                        if (sw != null) sw.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "初始化错误");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Dispose();
                }
            }
        }
        /// <summary>
        /// 获取下载信息
        /// </summary>
        public void GetDownInfo()
        {
            try
            {
                string sValue = "";
                try
                {
                    sValue = MhPublic.GetXLInfo("IsUsePhone").ToString();
                }
                catch
                {
                }
                // An empty or unreadable value turns phone downloads off and saves "0", so the
                // next start reads an explicit value.
                if (sValue == "")
                {
                    bIsUsePhone = false;
                    MhPublic.SetValue("IsUsePhone", "0");
                }
                else
                {
                    // The setting is read again here. Any value other than "1" leaves bIsUsePhone
                    // at whatever it already held.
                    if (MhPublic.GetXLInfo("IsUsePhone").ToString() == "1")
                    {
                        bIsUsePhone = true;
                    }
                }
                sValue = "";
                try
                {
                    sValue = MhPublic.GetXLInfo("IsUseLanbeDex").ToString();
                }
                catch
                {
                }
                // A missing value turns bIsUseLanbeDex on and saves "1". A value other than "1"
                // leaves the field unchanged.
                if (sValue == "")
                {
                    bIsUseLanbeDex = true;
                    MhPublic.SetValue("IsUseLanbeDex", "1");
                }
                else
                {
                    if (sValue == "1")
                    {
                        bIsUseLanbeDex = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any unexpected failure disables both options before logging, so later code
                // treats both as off.
                bIsUsePhone = false;
                bIsUseLanbeDex = false;
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message+"初始化手机下载错误");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        private void GetIsRestart()
        {
            int restart = 0;
            try
            {
                // A parse failure saves "24" but leaves restart at 0. The zero check below then
                // turns that into 24 as well.
                restart = int.Parse(MhPublic.GetXLInfo("Restart").ToString());
            }
            catch
            {
                MhPublic.SetValue("Restart", "24");
            }
            if(restart==0)
            {
                restart = 24;
            }
            // Only 1 to 36 hours are accepted. For example, 24 gives 24*60*60*1000 = 86,400,000
            // ms, and 36 gives 129,600,000, which still fits in an int. A negative value or one
            // above 36 leaves the timer untouched.
            if (restart > 0 && restart <= 36)
            {
                tmRestart.Interval = restart * 60 * 60 * 1000;
                tmRestart.Enabled = true;
            }
        }
        /// <summary>
        /// 获取删除过期
        /// </summary>
        private static void GetDelInfo()
        {
            try
            {
                // cheokdel and iZY are static, since this method is static. They are shared by
                // every instance of the control.
                cheokdel = MhPublic.GetXLInfo("cheOk");
                if (cheokdel == "1")
                {
                    try
                    {
                        // DeleteVariety is read only when cheOk is "1". A parse failure leaves iZY
                        // at its previous value.
                        iZY = int.Parse(MhPublic.GetXLInfo("DeleteVariety").ToString());
                    }
                    catch
                    {
                    }
                }
            }
            catch(Exception ex)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message+"得到删除信息错误");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        #region 绑定
        private static void BindSpeed()
        {
            double double_tmp = 0.0;
            try
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // The value is read straight from the executable's .config file as XML rather
                    // than through the configuration API. The loop stops at the first appSettings
                    // child whose key is "sudu".
                    xmlDoc.Load(System.Windows.Forms.Application.ExecutablePath + ".config");
                    XmlNode node = xmlDoc.SelectSingleNode("//appSettings");
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        XmlNode xe = node.ChildNodes.Item(i);
                        if (xe.Attributes["key"].Value == "sudu")
                        {
                            double_tmp = double.Parse(xe.Attributes["value"].Value.ToString());
                            break;
                        }
                    }
                }
                catch
                {
                    // Any failure, such as a missing file or a child node without a key attribute,
                    // counts as no limit.
                    double_tmp = 0.0;
                }
                // Zero or NaN means no limit was configured. The method then returns without
                // calling the kernel, so any rate already set stays in force.
                if (double.IsNaN(double_tmp) || double_tmp == 0)
                {
                    return;
                }
                // The configured number is scaled by 1024 before it is passed on. For example, 200
                // becomes 204800.
                double_tmp *= 1024;
                try
                {
                    FTKernelAPI.FTK_Context_SetFixMaxDownloadRate(double_tmp);
                }
                catch (Exception ex)
                {
                    // This log path is relative, so it lands in the current working directory and
                    // is overwritten each time.
                    StreamWriter sw2 = File.CreateText("bindspeed.log");
                    try
                    {
                        sw2.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + "weffwd33ssd");
                        sw2.Flush();
                        sw2.Close();
                    }
                    finally
                    {
                        if (sw2 != null) sw2.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "bindpeedddd");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Dispose();
                }
            }
        }
        private void BindType()
        {
            try
            {
                // Class 15 and classes whose IsAutoAudit is not '0' are excluded, and ascending
                // order makes the row order predictable.
                DataSet ds = MySqlHelper.ExecuteDataset(connectionString, "SELECT MovieClassID,MovieClassName FROM `netclientdb`.`movieclass` where IsAutoAudit='0' and MovieClassID<>15 order by MovieClassID asc");
                DataTable MovieTypes = ds.Tables[0];
                // The first row, which is the lowest remaining MovieClassID, is dropped before the
                // tree is built. If the query returns no rows, RemoveAt throws, and the catch
                // leaves both the tree and _htMovieClass unfilled.
                MovieTypes.Rows.RemoveAt(0);
                // These nodes come from the tree built in the designer. Under the first root,
                // children 0 to 5 receive the groups in the order all, finished, waiting, stopped,
                // waiting to share and not passed. The second root has only children 0 to 4.
                TreeNode tpAllDownloading = treeView1.Nodes[0].Nodes[0];
                TreeNode tpStopDownload = treeView1.Nodes[0].Nodes[3];
                TreeNode tpWaitDownload = treeView1.Nodes[0].Nodes[2];
                TreeNode tpWaitShare = treeView1.Nodes[0].Nodes[4];
                TreeNode tpFinishDownload = treeView1.Nodes[0].Nodes[1];
                TreeNode tpNoPassTask = treeView1.Nodes[0].Nodes[5];
                TreeNode tpAllDownloading1 = treeView1.Nodes[1].Nodes[0];
                TreeNode tpStopDownload1 = treeView1.Nodes[1].Nodes[3];
                TreeNode tpWaitShare1 = treeView1.Nodes[1].Nodes[4];
                TreeNode tpFinishDownload1 = treeView1.Nodes[1].Nodes[1];
                TreeNode tpWaitDownload1 = treeView1.Nodes[1].Nodes[2];
                if (MovieTypes.Rows.Count > 0)
                {
                    // Each class gets six nodes under the first root and five under the second.
                    // Every node is tagged with the class id string, and the image index differs
                    // by status group.
                    foreach (DataRow dtr in MovieTypes.Rows)
                    {
                        // Hashtable.Add rejects a duplicate key, so a repeated class id would end
                        // the loop through the catch.
                        _htMovieClass.Add(dtr["MovieClassID"].ToString(), dtr["MovieClassName"].ToString());
                        TreeNode tn = new TreeNode();
                        tn.Tag = dtr["MovieClassID"].ToString();
                        tn.Text = dtr["MovieClassName"].ToString();
                        tn.SelectedImageIndex = 1;
                        tn.ImageIndex = 1;
                        TreeNode tn1 = new TreeNode();
                        tn1.Tag = dtr["MovieClassID"].ToString();
                        tn1.Text = dtr["MovieClassName"].ToString();
                        tn1.SelectedImageIndex = 4;
                        tn1.ImageIndex = 4;
                        TreeNode tn2 = new TreeNode();
                        tn2.Tag = dtr["MovieClassID"].ToString();
                        tn2.Text = dtr["MovieClassName"].ToString();
                        tn2.SelectedImageIndex = 3;
                        tn2.ImageIndex = 3;
                        TreeNode tn3 = new TreeNode();
                        tn3.Tag = dtr["MovieClassID"].ToString();
                        tn3.Text = dtr["MovieClassName"].ToString();
                        tn3.SelectedImageIndex = 5;
                        tn3.ImageIndex = 5;
                        TreeNode tn4 = new TreeNode();
                        tn4.Tag = dtr["MovieClassID"].ToString();
                        tn4.Text = dtr["MovieClassName"].ToString();
                        tn4.SelectedImageIndex = 2;
                        tn4.ImageIndex = 2;
                        TreeNode tn5 = new TreeNode();
                        tn5.Tag = dtr["MovieClassID"].ToString();
                        tn5.Text = dtr["MovieClassName"].ToString();
                        tn5.SelectedImageIndex = 6;
                        tn5.ImageIndex = 6;
                        tpAllDownloading.Nodes.Add(tn);
                        tpStopDownload.Nodes.Add(tn1);
                        tpWaitDownload.Nodes.Add(tn2);
                        tpWaitShare.Nodes.Add(tn3);
                        tpFinishDownload.Nodes.Add(tn4);
                        tpNoPassTask.Nodes.Add(tn5);
                        TreeNode tn6 = new TreeNode();
                        tn6.Tag = dtr["MovieClassID"].ToString();
                        tn6.Text = dtr["MovieClassName"].ToString();
                        tn6.SelectedImageIndex = 1;
                        tn6.ImageIndex = 1;
                        TreeNode tn7 = new TreeNode();
                        tn7.Tag = dtr["MovieClassID"].ToString();
                        tn7.Text = dtr["MovieClassName"].ToString();
                        tn7.SelectedImageIndex = 3;
                        tn7.ImageIndex = 3;
                        TreeNode tn8 = new TreeNode();
                        tn8.Tag = dtr["MovieClassID"].ToString();
                        tn8.Text = dtr["MovieClassName"].ToString();
                        tn8.SelectedImageIndex = 3;
                        tn8.ImageIndex = 3;
                        TreeNode tn9 = new TreeNode();
                        tn9.Tag = dtr["MovieClassID"].ToString();
                        tn9.Text = dtr["MovieClassName"].ToString();
                        tn9.SelectedImageIndex = 4;
                        tn9.ImageIndex = 4;
                        TreeNode tn10 = new TreeNode();
                        tn10.Tag = dtr["MovieClassID"].ToString();
                        tn10.Text = dtr["MovieClassName"].ToString();
                        tn10.SelectedImageIndex = 2;
                        tn10.ImageIndex = 2;
                        tpAllDownloading1.Nodes.Add(tn6);
                        tpStopDownload1.Nodes.Add(tn7);
                        tpWaitShare1.Nodes.Add(tn9);
                        tpFinishDownload1.Nodes.Add(tn10);
                        tpWaitDownload1.Nodes.Add(tn8);
                    }
                }
                // The first root's all-downloading node is selected, and both roots are expanded
                // once all class nodes are in place.
                treeView1.SelectedNode = tpAllDownloading;
                treeView1.Nodes[0].Expand();
                MovieTypes.Dispose();
                treeView1.Nodes[1].Expand();
                ds.Dispose();
            }
            catch (Exception errmsg)
            {
                StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + errmsg.Message+"初始化下载列表错误");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Dispose();
                }
            }
        }
        /// <summary>
        /// 下载按钮初始化
        /// </summary>
        private void Button_Init()
        {
            ToolStripButton tsb;
            try
            {
                foreach (ToolStripItem item in tsMain.Items)
                {
                    // The exact type is compared, so classes derived from ToolStripButton keep
                    // their own layout.
                    if (item.GetType().Equals(typeof(ToolStripButton)))
                    {
                        tsb = item as ToolStripButton;
                        tsb.TextImageRelation = TextImageRelation.ImageAboveText;
                        tsb.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    }
                }
            }
            catch (Exception ex)
            {
                StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message+"批量修改工具栏按钮");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Dispose();
                }
            }
        }
        /// <summary>
        /// 绑定下载任务
        /// </summary>
        public void BindWorkTask()
        {
            try
            {
                string sql = null;
                DataSet ds = null;
                try
                {
                    #region 新版获取最新时间
                    // Server time is passed as a parameter, so the 15-day and 7-day windows follow
                    // the server clock rather than the local one.
                    string strServerTime = MhPublic.GetServertime();
                    // The branches are the same as in PanelDownLoad_Init, with moviearea joined in
                    // for the area name. Paused tasks sort first (ifpause desc), followed by
                    // extension level, row level, state, newest join time and name. At most 20
                    // rows are returned.
                    sql = "select d.id, d.movieid,d.moviename,d.state,d.movieurl,d.torrent,d.ifpause,d.moviefromurl,d.taskjointime,d.moviesize,d.movierate,d.realname,d.movieclassid,m.movieclassname,d.fileid,d.filetype,d.mh,e.movielevel,d.movielevel as movielevel1,d.movieage,d.movieplayer,a.movieareaname from downloadnew d,movieclass m,downloadext e,moviearea a where "
                    + " TaskJoinTime>=(SELECT date_add(@serverTime,interval -15 day)) "
                    + " and d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0 and d.movieclassid not in (10,11,12,13,17,20) "
                    + " or TaskJoinTime>=(SELECT date_add(@serverTime,interval -7 day)) "
                    + " and d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0  and d.movieclassid in (10,11,12,13,17,20) "
                    + " or state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel=9 and d.movieareaid=a.movieareaid and e.notdownload=0 "
                    + " or d.movielevel='A' "
                    + " and state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0 order by d.ifpause desc,e.movielevel asc,d.movielevel asc, d.State desc, d.TaskJoinTime desc,d.RealName asc limit 20";
                    #endregion
                    ds = MySqlHelper.ExecuteDataset(connectionString, sql, new MySqlParameter("@serverTime", strServerTime));
                }
                catch (Exception ex)
                {
                    StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                    try
                    {
                        sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message+"panelDownload.cs2");
                        sw.Flush();
                        sw.Close();
                    }
                    finally
                    {
                        if (sw != null) sw.Dispose();
                    }
                    // When the query fails, the method returns early and dtAllTask keeps its
                    // previous contents.
                    return;
                }
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        // This uses _frmRM, which PanelDownLoad_Init sets before calling this
                        // method. An empty result only shows a balloon tip, and the empty table is
                        // still bound.
                        _frmRM.notifyIcon1.ShowBalloonTip(1000, "提示", "服务器暂时没有要更新的电影！请等待！", ToolTipIcon.Info);
                    }
                    dtAllTask = ds.Tables[0];
                    dtAllTask.TableName = "downloadnew";
                    // The defaults are assigned after the columns are added. Rows already loaded
                    // therefore hold DBNull in SHA1 and ReSort, and only rows added later get an
                    // empty string.
                    dtAllTask.Columns.Add("SHA1", typeof(string));
                    dtAllTask.Columns["SHA1"].DefaultValue ="";
                    dtAllTask.Columns.Add("ReSort", typeof(string));
                    dtAllTask.Columns["ReSort"].DefaultValue = "";
                    // The table schema, including related tables, is written over datatable.schema
                    // on every bind.
                    dtAllTask.WriteXmlSchema(Application.StartupPath + "\\datatable.schema", true);
                    ds.Dispose();
                }
                // The class-16 name list is built only if BindType registered class 16.
                if (_htMovieClass.Contains("16"))
                {
                    dtgq = MySqlHelper.ExecuteDataset(connectionString, "select distinct(MovieName) from downloadnew where movieclassid='16'").Tables[0];
                    DataTable dt = MySqlHelper.ExecuteDataset(connectionString, "select moviename from movie where moviename like '%(高清版)'").Tables[0];
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Single quotes are doubled for the DataTable.Select filter, so O'Brien is
                        // matched as 'O''Brien'. Only names not already in dtgq are imported.
                        DataRow[] drd = dtgq.Select("moviename='" + dr["moviename"].ToString().Replace("'", "''") + "'");
                        if (drd.Length <= 0)
                        {
                            dtgq.ImportRow(dr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "绑定下载任务");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Dispose();
                }
            }
        }
        /// <summary>
        /// 绑定下载任务
        /// </summary>
        public void BindWorkTaskPhone()
        {
            try
            {
                string sql = null;
                DataSet ds = null;
                try
                {
                    #region 新版获取最新时间
                    // Unlike BindWorkTask, this version measures the windows from the local clock,
                    // formatted as a string.
                    string strServerTime = DateTime.Now.ToString();
                    // The branches are the same as for the PC table but against downloadnew_m. The
                    // sort also uses the MovieLevel1 alias, and at most 20 rows are returned.
                    sql = "select d.id, d.movieid,d.moviename,d.state,d.movieurl,d.torrent,d.ifpause,d.moviefromurl,d.taskjointime,d.moviesize,d.movierate,d.realname,d.movieclassid,m.movieclassname,d.fileid,d.filetype,d.mh,e.movielevel,d.movielevel as movielevel1,d.movieage,d.movieplayer,a.movieareaname from downloadnew_m d,movieclass m,downloadext e,moviearea a where "
                    + " TaskJoinTime>=(SELECT date_add(@serverTime,interval -15 day)) "
                    + " and d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0 and d.movieclassid not in (10,11,12,13,17,20) "
                    + " or TaskJoinTime>=(SELECT date_add(@serverTime,interval -7 day)) "
                    + " and d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0  and d.movieclassid in (10,11,12,13,17,20) "
                    + " or state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel=9 and d.movieareaid=a.movieareaid and e.notdownload=0 "
                    + " or d.movielevel='A' "
                    + " and state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0 order by d.ifpause desc,e.movielevel asc,MovieLevel1 asc, d.State desc, d.TaskJoinTime desc,d.RealName asc limit 20";
                    #endregion
                    ds = MySqlHelper.ExecuteDataset(connectionString, sql, new MySqlParameter("@serverTime", strServerTime));
                }
                catch (Exception ex)
                {
                    StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                    try
                    {
                        sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message+"panelDowsfsnload.cs2");
                        sw.Flush();
                        sw.Close();
                    }
                    finally
                    {
                        if (sw != null) sw.Dispose();
                    }
                    return;
                }
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        _frmRM.notifyIcon1.ShowBalloonTip(1000, "提示", "服务器暂时没有要更新的手机电影！请等待！", ToolTipIcon.Info);
                    }
                    dtPhone = ds.Tables[0];
                    dtPhone.TableName = "downloadnew_m";
                    dtPhone.Columns.Add("SHA1", typeof(string));
                    dtPhone.Columns["SHA1"].DefaultValue = "";
                    dtPhone.Columns.Add("ReSort", typeof(string));
                    dtPhone.Columns["ReSort"].DefaultValue = "";
                    // The phone schema goes to its own file, so it does not overwrite the PC
                    // schema.
                    dtPhone.WriteXmlSchema(Application.StartupPath + "\\datatablephone.schema", true);
                    ds.Dispose();
                }
                if (_htMovieClass.Contains("16"))
                {
                    // The phone list of HD names draws on downloadnew_m and movie_m, using the
                    // same rules as dtgq.
                    dtgqPhone = MySqlHelper.ExecuteDataset(connectionString, "select distinct(MovieName) from downloadnew_m where movieclassid='16'").Tables[0];
                    DataTable dt = MySqlHelper.ExecuteDataset(connectionString, "select moviename from movie_m where moviename like '%(高清版)'").Tables[0];
                    foreach (DataRow dr in dt.Rows)
                    {
                        DataRow[] drd = dtgqPhone.Select("moviename='" + dr["moviename"].ToString().Replace("'", "''") + "'");
                        if (drd.Length <= 0)
                        {
                            dtgqPhone.ImportRow(dr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Phone binding errors go to panelDownloadm.log, separate from the PC log.
                StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownloadm.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "绑定下载任务");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Dispose();
                }
            }
        }
        #endregion
    }
}
