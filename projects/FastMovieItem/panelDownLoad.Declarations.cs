using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using FastMovieItem.Properties;
using MySql.Data.MySqlClient;

namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        /// <summary>
        /// Pipe-separated list of announce URLs; its first entry equals sAnnounce. The Phone pair
        /// below follows the same pattern.
        /// </summary>
        private const string sAnnounced = "http://track.tracker.example:6969/announce|http://track1.tracker.example:6969/announce";
        private const string sAnnounce = "http://track.tracker.example:6969/announce";
        private const string sAnnouncedPhone = "http://ptrack.tracker.example:16969/announce|http://ptrack1.tracker.example:16969/announce";
        private const string sAnnouncePhone = "http://ptrack.tracker.example:16969/announce";
        private const string pwd = "PASSWORD_PLACEHOLDER";
        private const int BM_CLICK = 0xf5;
        private const int SW_HIDE = 0;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_SHOWNOACTIVATE = 4;
        private const int SW_RESTORE = 9;
        private const int SW_SHOWDEFAULT = 10;
        /// <summary>
        /// TEST and TEST_UP lie above USER, in the range Windows leaves for messages a program
        /// defines for itself.
        /// </summary>
        public const int USER = 0x400;
        public const int TEST = 0x465;
        public const int TEST_UP = 0x467;
        private const int WM_MOUSEMOVE = 0x200;
        private ToolStrip tsMain;
        private SplitContainer spcMain;
        private TreeView treeView1;
        private ColumnHeader clMovieName;
        private ColumnHeader clMovieClass;
        private ColumnHeader clMovieSize;
        private ColumnHeader clDownLoadedSize;
        private ColumnHeader clDownLoadSpeed;
        private ToolStripButton tsbtnTaskStart;
        private ToolStripButton tsbtnTaskPause;
        private ToolStripButton tsbtnTaskDelete;
        private ToolStripSeparator toolStripSeparator1;
        private ColumnHeader clTaskState;
        internal DoubleBufferListView lvMain;
        private ColumnHeader clMovieAge;
        private ColumnHeader clSavePath;
        private System.Windows.Forms.Timer tmRefreshTask;
        private System.Windows.Forms.Timer tmUpdateDownloadTB;
        private BackgroundWorker bgwForUpdateTimer;
        private ImageList imageList1;
        private System.Windows.Forms.Timer tmAutoTime;
        private ToolStripSplitButton tsbnCysz;
        private ToolStripMenuItem tsbnCyszMenuWbsz;
        private ToolStripMenuItem tsbnCyszMenuOperDB;
        private ToolStripMenuItem tsbnCyszMenuDownSet;
        private ToolStripMenuItem tsbnCyszMenuDelSet;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSplitButton toolStripSplitButton1;
        private ToolStripMenuItem 在线客服534223829ToolStripMenuItem;
        private ToolStripMenuItem 关于我们ToolStripMenuItem;
        private System.Windows.Forms.Timer tmUpdateServer;
        private System.Windows.Forms.Timer tmUpdateTask;
        private System.Windows.Forms.Timer tmRefresh;
        private System.Windows.Forms.Timer tmUpdateDelete;
        private ToolStripMenuItem tsbNetBarWebSetting;
        private System.Windows.Forms.Timer tmTimeDownload;
        private ComboBox cmbSearch;
        private Button tbAdd;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem tsmibtnADD;
        private ToolStripMenuItem tsmibtnDel;
        private ToolStripMenuItem tsbnCyszMenuModifyMovie;
        private ColumnHeader clMovieLevel;
        private ToolStripMenuItem tsmibutShowInfo;
        private System.Windows.Forms.Timer tmUDPTDoWork;
        private ToolStripLabel toolStripLabel1;
        private ToolStripLabel toolStripLabel2;
        private ToolStripLabel toolStripLabel5;
        private System.Windows.Forms.Timer tmUpdateService;
        private ColumnHeader clMovieAreaName;
        private ColumnHeader clMoviePlayer;
        private ColumnHeader clmh;
        private ToolStripMenuItem tsbnCyszMenuImport;
        private WebBrowser webBrowser1;
        private ToolStripMenuItem tsmibtnHelp;
        private System.Windows.Forms.Timer tmRestart;
        private ToolStripMenuItem tsmibtnReDown;
        private ToolStripMenuItem tsmiNotDown;
        private ToolStripMenuItem tsmiSetBarLevel;
        private ToolStripMenuItem tsmiReDownPart;
        private ToolStripMenuItem tsmiReDownPartA;
        private ToolStripLabel toolStripLabel3;
        private ToolStripButton tsbnGxSj;
        public DataTable dtAllTask;
        public DataTable dtFinish;
        public DataTable dtPhone;
        public DataTable dtFinishPhone;
        public static string[] _saveDirPath;
        private frmDownload parentForm;
        private ReghtMenu _frmRM;
        private List<string[]> _autoClassTimes;
        private List<DateTime[]> _autoRStartTimes;
        /// <summary>
        /// SendMessage blocks until the target window has handled the message; PostMessage below
        /// only queues it and returns at once.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// cch is the buffer size including the terminating null, so the StringBuilder needs at
        /// least that capacity or the text is cut short.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowText")]
        public static extern int GetWindowText(IntPtr hwnd, StringBuilder lpString, int cch);
        /// <summary>
        /// Returns without waiting for the target window; the SW_ constants above are its nCmdShow
        /// values.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [DllImport("User32.dll", EntryPoint="PostMessage")]
        public static extern int PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Returns IntPtr.Zero when no window matches, so callers must check before sending
        /// messages to the handle.
        /// </summary>
        [DllImport("User32.dll", EntryPoint="FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", EntryPoint = "FindWindowEx")]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);
        /// <summary>
        /// Changes the machine clock and needs the system-time privilege; without it the call
        /// returns false and the clock stays as it was.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetLocalTime")]
        private static extern bool SetLocalTime(ref SYSTEMTIME time);
        public static uint downloaderShow;
        /// <summary>
        /// A delegate passed to native code has to stay reachable for as long as native code may
        /// call it; these static fields hold such references.
        /// </summary>
        private static GCHandle ftkHandle;
        private static GCHandle fpeercallHandle;
        private static IntPtr m_hMainWnd;
        private uint m_hDownloaderflash;
        private string m_sHexInfoValflash;
        public static FTKernelAPI.FTK_NAT_PEER_CALLBACK nat_peer_cb;
        [DllImport("User32.dll", EntryPoint="GetClientRect")]
        public static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// Managed components are released only on an explicit Dispose, not from the finalizer. The
        /// base call runs last so the control's handle outlives them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
