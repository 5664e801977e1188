/*
 * Downloads an update package over HTTP through the FTKernel downloader, shows its progress and
 * then installs it. Form1_Load starts the FTK context and calls download; on failure it cleans up
 * and exits, otherwise it asks "Detect Service" to stop. timer1_Tick then polls the handle that
 * download stored in m_hDownloader, logs and displays progress against m_ulTotalFileSize, and once
 * every byte is present it releases the downloader and context, extracts the archive, records the
 * new version, starts the service and FastMovieItem if needed, and exits.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using FastMovieItem;
using System.Diagnostics;
using System.ServiceProcess;
using System.IO;
using DetectUpdateD;



namespace UpdateSD
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Downloader handle from FTK_Downloader_Open; zero means no downloader, which StopDownload
        /// and timer1_Tick both test before using it.
        /// </summary>
        private uint m_hDownloader = 0;
        /// <summary>
        /// Package base name: Form1_Load builds the URL from it plus ".rar", and timer1_Tick uses
        /// it for the local archive path and the version entry.
        /// </summary>
        private string downThing ="";
        private string m_sHexInfoVal;
        private UInt64 m_ulTotalFileSize;
        /// <summary>
        /// Count of 1 MiB pieces, rounded up: 2,500,000 bytes gives 2,499,999 / 1,048,576 = 2, plus
        /// 1 = 3.
        /// </summary>
        private UInt32 m_nPieceCount;
        string ProvisionalTorrent = Application.StartupPath + @"\UpdateSD.torrent";
        private Common c = new Common();
        /// <summary>
        /// Stopped once the download starts and started again after extraction.
        /// </summary>
        private ServiceController detectService = new ServiceController("Detect Service");
        /// <summary>
        /// Holding the delegate in a static field keeps it referenced for as long as native code
        /// may call it.
        /// </summary>
        private static FTKernelAPI.FTK_CALLBACK_FUNC s_cntFunc;
        

        public Form1()
        {
            InitializeComponent();
        }

        public Form1(string downStr)
        {
            downThing = downStr;
            InitializeComponent();
        }

        /// <summary>
        /// Registered through FTK_Context_NotifyCB in StartContext; it always returns false.
        /// </summary>
        public static bool ftk_cnt_func(uint nSocket, IntPtr pData)
        {
            return false;
        }

        public static bool ftk_nat_peer_cb(IntPtr pInfoHash, string sIP, ushort nPort, IntPtr pPeerID)
        {
            Debug.WriteLine(@"ftk_nat_peer_cb");
            Debug.WriteLine(sIP);

            byte[] byInfoHash = new byte[20];
            BytePtr_to_Byte(pInfoHash, byInfoHash, 20);

            byte[] byPeerID = new byte[20];
            BytePtr_to_Byte(pPeerID, byPeerID, 20);

            return true;
        }

        /// <summary>
        /// pData must point to at least nLength readable bytes.
        /// </summary>
        static private void BytePtr_to_Byte(IntPtr pData, byte[] byData, int nLength)
        {
            System.Runtime.InteropServices.Marshal.Copy(pData, byData, 0, nLength);
        }

        /// <summary>
        /// Computes the SHA-1 of the ASCII bytes of s natively into a 20-byte unmanaged buffer,
        /// then returns it as hex; download uses this as the info-hash string for the URL.
        /// </summary>
        static private string getStringHashHex(string s)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] bytestr = encoding.GetBytes(s);
            IntPtr pHash = MarshalExt.AllocHGlobal(20);
            FTKernelAPI.FTK_Ext_GetDataSHA1(bytestr, bytestr.Length, pHash);
            byte[] vch = new byte[20];
            BytePtr_to_Byte(pHash, vch, 20);
            MarshalExt.FreeHGlobal(pHash);

            string strRes = HexUtils.Bytes2HexString(vch);
            return strRes;

        }

        /// <summary>
        /// Setup runs only when the context is not yet initialized; the license, torrent-file
        /// options and user agent are set before Run, and the callback is registered after it.
        /// </summary>
        public void StartContext()
        {
            bool bRes = FTKernelAPI.FTK_Context_IsInit();
            if (false == bRes)
            {
                string s = @"YOUR_FTK_LICENSE_KEY";
                FTKernelAPI.FTK_License_Set(s);

                FTKernelAPI.FTK_Context_TorrentFile(false, false);
                FTKernelAPI.FTK_Http_UserAgent("Mozilla/4.0 (compatible; MSIE 4.0; WindowsNT 5.0)");

                bRes = FTKernelAPI.FTK_FTK_Context_IsRunning();
                if (false == bRes)
                {
                    FTKernelAPI.FTK_Context_Run();
                    Debug.Assert(FTKernelAPI.FTK_FTK_Context_IsRunning());
                    FTKernelAPI.FTK_CALLBACK_FUNC func = s_cntFunc = ftk_cnt_func;
                    FTKernelAPI.FTK_Context_NotifyCB(func);

                }
            }
        }

        /// <summary>
        /// Guarded by FTK_Context_IsInit, so it is skipped when no context exists.
        /// </summary>
        public void ReleaseContext()
        {
            if (true == FTKernelAPI.FTK_Context_IsInit())
            {
                FTKernelAPI.FTK_Context_Release();
            }
        }

        /// <summary>
        /// Releases and closes the handle, then zeroes it so later ticks and calls do nothing.
        /// </summary>
        private void StopDownload()
        {
            if (0 == m_hDownloader)
                return;
            FTKernelAPI.FTK_Downloader_Release(m_hDownloader);
            FTKernelAPI.FTK_Downloader_Close(m_hDownloader);
            m_hDownloader = 0;
        }
        /// <summary>
        /// Callers never pass d = 0, because download returns before opening a handle when the size
        /// is zero.
        /// </summary>
        private double PERCENT(UInt64 n, UInt64 d)
        {
            return (100.0 * (n) / (d));
        }


        public bool download(string HTTPFileURL)
        {
            try
            {
                // Download directory from local configuration, with a trailing backslash.
                string path = c.getLocalInfo("path", "path") + @"\";
                byte[] passwordHash = new byte[1];
                for (int i = 0; i < 1; ++i)
                {
                    passwordHash[i] = 0;
                }

                m_ulTotalFileSize = c.GetRemoteHTTPFileSize(HTTPFileURL);

                // A zero size counts as failure before any handle is opened.
                if (0 == m_ulTotalFileSize)
                    return false;

                m_nPieceCount = ((uint)((m_ulTotalFileSize - 1) / 1048576)) + 1;

                //取得哈稀值
                m_sHexInfoVal = getStringHashHex(HTTPFileURL);

                // Text after the last '/'; with no '/', LastIndexOf gives -1 and the whole URL is
                // used.
                String sFileName = HTTPFileURL.Substring(HTTPFileURL.LastIndexOf(@"/") + 1);
                String sTarFile = path + sFileName;

                m_hDownloader = FTKernelAPI.FTK_Downloader_Open();

                byte nMode = 64;
                bool bRes = false;

                // The 1,048,576-byte piece size matches the piece-count formula above, and the
                // range covers the whole file, 0 to m_ulTotalFileSize.
                bRes = FTKernelAPI.FTK_Downloader_Init7(m_hDownloader, nMode, HTTPFileURL,
                        // MP2P file
                        "",
                        sFileName, m_sHexInfoVal, 1048576u, m_ulTotalFileSize, 0, m_ulTotalFileSize,
                        ProvisionalTorrent, passwordHash, 1,

                        // HTTP file		
                        false, sTarFile, null, Application.StartupPath + @"\downTSD.log",
                        null,
                        false, null, 0);

                // Closing and zeroing here keeps StopDownload from touching a handle that failed
                // to initialize.
                if (false == bRes)
                {
                    FTKernelAPI.FTK_Downloader_Close(m_hDownloader);
                    m_hDownloader = 0;
                    return false;
                }

                bRes = FTKernelAPI.FTK_Downloader_Execute(m_hDownloader);

                if (false == bRes)
                {
                    FTKernelAPI.FTK_Downloader_Close(m_hDownloader);
                    m_hDownloader = 0;

                    return false;
                }
                return true;
            }
            catch
            {
                // An exception can leave m_hDownloader open; Form1_Load then calls StopDownload on
                // the false result.
                return false;
            }
             
        } 

        private void Form1_Load(object sender, EventArgs e)
        {
            StartContext();

            progressBar1.Maximum = 100;
            progressBar1.Value = 0;
            // Ticks return early until download stores a nonzero handle.
            timer1.Enabled = true;
            String URL = DownloadThings.serverURL + @"/" + downThing + ".rar";

            bool ret = download(URL);
            if (!ret)
            {
                // Releases whatever download left open before exiting.
                StopDownload();
                ReleaseContext();
                Application.Exit();
            }
            else 
            {
                // Mono's ServiceController has no Refresh/Status (NotImplementedException): the stop
                // then fails as on a machine without the service, and the update goes on.
                try
                {
                detectService.Refresh();
                // A stop is requested only when the service is neither stopped nor stopping; all
                // errors are ignored.
                if (detectService.Status == ServiceControllerStatus.Stopped || detectService.Status == ServiceControllerStatus.StopPending)
                { }
                else
                {
                    try
                    {
                        detectService.Stop();
                    }
                    catch
                    { }
                }
                }
                catch
                { }
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (downThing == DownloadThings.FastMovieItem)
            {
                label1.Text = "正在升级服务，请稍候...";
            }
            // No active downloader, so there is no progress to read.
            if (0 == m_hDownloader)
            {
                return;
            }

            int percent = 0;
            UInt64 ulHaveFileSizeByte = FTKernelAPI.FTK_Stat_GetTotalFileHaveSize(m_hDownloader);
            
            // The relative path appends "time==bytes" lines to updateSD.log in the current working
            // directory.
            StreamWriter sw = File.AppendText("updateSD.log");
            try
            {
                 sw.WriteLine(System.DateTime.Now.ToString()+"=="+ulHaveFileSizeByte.ToString());
            }
            finally
            {
                if (sw != null)
                    sw.Dispose();
            }
            // For example, 524,288 of 1,048,576 bytes gives 50.0, truncated to 50.
            percent = (int)PERCENT(ulHaveFileSizeByte, m_ulTotalFileSize);
            progressBar1.Value = percent;
            // Completion requires exact equality with the size reported before the download.
            if (ulHaveFileSizeByte == m_ulTotalFileSize)
            {
                string sysPath = c.getLocalInfo("path", "path");
                string localVerxml = sysPath + @"\FastMovie\version.xml";
                // The server version is read before teardown so it can be written after a
                // successful extraction.
                string serverVersion = c.getServerVersion(DownloadThings.serverXmlUrl, downThing);
                // Downloader and context are released before processes are ended and the archive
                // is unpacked.
                StopDownload();
                ReleaseContext();
                c.killProcess("DetectService");
                string downRarPath = sysPath + @"\" + downThing + ".rar";
                // Extracts into the configured directory; version.xml is updated only when this
                // returns true.
                bool ret = c.decompression(downRarPath, sysPath);
                if (ret)
                {
                    c.updateLocalVersion(localVerxml, downThing, serverVersion);
                }
                try
                {
                    detectService.Refresh();
                    // Starts the service unless it is already running or starting; failures are
                    // ignored.
                    if (!(detectService.Status == ServiceControllerStatus.Running || detectService.Status == ServiceControllerStatus.StartPending))
                    {
                        detectService.Start();
                    }
                }
                catch
                {

                }
                try
                {
                    // FastMovieItem.exe is launched from the FastMovie folder only when no process
                    // of that name exists.
                    Process[] sp = System.Diagnostics.Process.GetProcessesByName("FastMovieItem");
                    if (sp.Length > 0)
                    { }
                    else
                    {
                        Process ps = new Process();
                        ps.StartInfo.WorkingDirectory = sysPath + @"\FastMovie";
                        ps.StartInfo.FileName = sysPath + @"\FastMovie\FastMovieItem.exe";
                        Common.Start(ps);
                    }
                }
                catch
                {
                }
                // Exits whether or not extraction or the restarts succeeded.
                Application.Exit();
            }
        }
    }
}
