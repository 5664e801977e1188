/*
 * The entry point picks its action from the command-line arguments. With no arguments, or with
 * "start", it opens Form1 unless another FastMovieItem process already exists. With "stop", it
 * finds the running window by its title and posts the EXIT message to it. The static fields hold
 * state that other code shares: the connection string, the login details and the mapping status.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace FastMovieItem
{
    static class Program
    {
        /// <summary>
        /// USER is the Windows WM_USER base, so EXIT works out to 0x0400 + 105 = 0x0469.
        /// </summary>
        public const int USER = 0x0400;
        //发送消息（异步）
        [DllImport("User32.dll")]
        public static extern int PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        //查找窗口
        [DllImport("User32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        //查找窗体
        [DllImport("user32.dll", EntryPoint = "FindWindowEx")]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);  
        //设置为主窗体
        public static IntPtr m_hMainWnd = IntPtr.Zero;

        //退出消息
        public const int EXIT = USER + 105;
        //本地数据库连接字符串
        public static string connectionString = FastMovie.connectionString;
        //登录后的账户信息：用户名、剩余天数、查看标志、版本
        public static string UserName = "";
        public static int Day = 0;
        public static string View = "0";
        public static int VersionID = 0;
        //端口映射状态(GetPortInfo写入)
        public static int Ismapping = 0;
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main111()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Process[] processes = Process.GetProcessesByName("FastMovieItem");
            if (processes.Length > 1)
            {
            }
            else
            {
                Application.Run(new Form1());
            }
        }
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Process[] processes;
            if (args.Length == 0)
            {
                // The result includes the current process, so a count above 1 means another
                // instance is already running.
                processes = Process.GetProcessesByName("FastMovieItem");
                if (processes.Length > 1)
                {
                    return;
                }
                else
                {
                    Application.Run(new Form1());
                }
            }
            else
            {
                // Application.Run blocks until the form closes, and the loop then goes on to any
                // remaining arguments.
                foreach(string item in args)
                { 
                // Dashes and slashes are stripped first, so "-start", "/start" and "--start" all
                // match. The comparison is ordinal and case-sensitive, so "Start" does not match.
                if (string.Equals(item.Replace("-", "").Replace("/", ""), "start"))
                {
                    processes = Process.GetProcessesByName("FastMovieItem");
                    if (processes.Length > 1)
                    {
                        return;
                    }
                    else
                    {
                        // The form receives the whole argument array, not only the matching item.
                        Application.Run(new Form1(args));
                    }
                }
                else if (string.Equals(item.Replace("-", "").Replace("/", ""), "stop"))
                {
                    //退出程序
                    IntPtr hwnd = Program.FindWindow(null, "迅捷缓存下载");
                    // If no window has that title, there is nothing to stop.
                    if (hwnd == IntPtr.Zero)
                    {
                        return;
                    }
                    else
                    {
                        // PostMessage queues the message and returns at once. It does not wait for
                        // the target window to close.
                        Program.PostMessage(hwnd, EXIT, IntPtr.Zero, IntPtr.Zero);
                    }
                }
                }

            }
        }
    }
}
