/*
 * Windows service that acts as a watchdog: it keeps the FastMovieItem program and the lanbedex
 * service running and dismisses leftover error dialogs on the desktop. InitializeComponent enables
 * two timers when the service is constructed. timer1 runs every 200 s, or every ImportTimeSpan
 * minutes from the config, and calls GetIfStart and CheckLanbedex; timer2 runs every 60 s and
 * calls Check. OnStart runs all three once right away, and OnStop disables both timers. GetIfStart
 * launches an updater when neither the program nor an updater is running, and otherwise calls
 * ClearMSG to click OK on matching dialogs; errors go to a size-rotated log through OutPut.
 */
using System;
using System.ServiceProcess;
using System.Timers;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;

namespace FastMovieItemServers
{
    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// Win32 message that makes a button behave as if clicked; ClearMSG posts it to a dialog's
        /// OK button.
        /// </summary>
        private const int BM_CLICK = 0xF5;

        /// <summary>
        /// Queues the message on the target window's thread and returns without waiting, so the
        /// click is not confirmed to have happened.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        public static extern int PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// With IntPtr.Zero as the parent this searches top-level windows. Passing the previous
        /// match as hwndChildAfter lets the dialog scans step through every matching window in
        /// turn.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindowEx")]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        /// <summary>
        /// Copies at most cch characters, counting the terminating null, of the window's caption
        /// into lpString.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetWindowText(IntPtr hwnd, StringBuilder lpString, int cch);

        /// <summary>
        /// ImportTimeSpan is read before InitializeComponent. The sfile field initializer has
        /// already run at this point, so a failure inside GetInfo can still log through OutPut.
        /// </summary>
        public Service1()
        {
            string sAttribute = "";
            try
            {
                sAttribute = GetInfo("ImportTimeSpan");

            }
            catch
            {
            }
            // Creates both timers already enabled, so they start counting here rather than in
            // OnStart. The interval override below must follow this call, because timer1 does not
            // exist before it.
            InitializeComponent();

            int i;
            // An empty value, from a missing key or a failed read, keeps the designer's interval
            // of 200000 ms.
            if (sAttribute != "")
            {
                try
                {
                    // A non-numeric value throws here and is ignored, keeping the default
                    // interval.
                    i = int.Parse(sAttribute);
                    if (i > 0 || i < 180)
                    {
                        // Converts minutes to milliseconds: a value of 5 gives 5 * 60000 = 300000
                        // ms, so GetIfStart and CheckLanbedex run every five minutes.
                        timer1.Interval = i * 60000;//调调时间为多长
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Main log file beside the executable; OutPut appends to it and renames it once it grows
        /// too large.
        /// </summary>
        string sfile = Application.StartupPath + "\\FastMovieItem.log";
        /// <summary>
        /// 获取config里的一些信息
        /// </summary>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public string GetInfo(string sKey)
        {
            string sInfo = "";
            try
            {
                XmlDocument doc = new XmlDocument();
                // External entities and DTDs are not resolved while the config is loaded.
                doc.XmlResolver = null;
                // ExecutablePath is the service's own exe, so for Foo.exe this reads
                // Foo.exe.config.
                doc.Load(Application.ExecutablePath + ".config");
                XmlNode xNode;
                XmlElement xElem1;
                // Without an appSettings section xNode is null, so the loop throws and the catch
                // logs the error and returns an empty string.
                xNode = doc.SelectSingleNode("//appSettings");
                for (int i = 0; i < xNode.ChildNodes.Count; i++)
                {
                    // Each child is cast to XmlElement, so an XML comment or other non-element
                    // child throws and ends the lookup in the catch. A child without a key
                    // attribute does the same.
                    xElem1 = (XmlElement)xNode.ChildNodes.Item(i);
                    if (xElem1.Attributes["key"].Value == sKey)
                    {
                        sInfo = xElem1.Attributes["value"].Value.ToString();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                OutPut(ex.Message + "\t得到信息出错\t" + sKey);
            }


            return sInfo;
        }

        /// <summary>
        /// Runs each check once at startup so none of them waits for the first timer tick.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            GetIfStart();
            Check();
            CheckLanbedex();
        }

        /// <summary>
        /// Only stops the timers; a callback already running on a thread-pool thread finishes on
        /// its own.
        /// </summary>
        protected override void OnStop()
        {
            timer1.Enabled = false;
            timer2.Enabled = false;
        }

        /// <summary>
        /// If a FastMovieItem process exists, dialogs are cleared. If not, and no DetectUpdateW or
        /// DetectUpdateD process is running either, DetectUpdateD.exe from the startup folder is
        /// launched, with DetectUpdateW.exe as the fallback. If neither file exists, nothing
        /// happens.
        /// </summary>
        private void GetIfStart()
        {
            try
            {
                //访问下载管理器，判断是否需要启动下载管理器
                Process[] processes = Process.GetProcessesByName("FastMovieItem");
                if (processes.Length < 1)
                {
                    processes = Process.GetProcessesByName("DetectUpdateW");
                    if (processes.Length < 1)
                    {
                        processes = Process.GetProcessesByName("DetectUpdateD");
                        if (processes.Length < 1)
                        {
                            //获取DetectUpdateD.exe的全路径
                            string filepath = Application.StartupPath + "\\DetectUpdateD.exe";
                            //如果路径下文件存在，则通过process启动该文件
                            if (System.IO.File.Exists(filepath))
                            {
                                Process p = new System.Diagnostics.Process();
                                p.StartInfo.FileName = filepath;
                                p.Start();
                                // Close only releases this Process object's handle; the launched
                                // program keeps running.
                                p.Close();

                            }
                            else
                            {
                                filepath = Application.StartupPath + "\\DetectUpdateW.exe";
                                if (System.IO.File.Exists(filepath))
                                {
                                    Process p = new System.Diagnostics.Process();
                                    p.StartInfo.FileName = filepath;
                                    p.Start();
                                    p.Close();

                                }
                            }
                        }
                    }
                }
                else
                {
                    // Dialog cleanup is tried only while FastMovieItem is running.
                    ClearMSG();
                }
            }
            catch (Exception ex)
            {
                OutPut(ex.Message + "\t判断下载出错");
            }
        }
        /// <summary>
        /// A missing lanbedex process triggers a restart of the lanbedex service through net stop and net
        /// start in a hidden cmd.
        /// </summary>
        private void CheckLanbedex()
        {
            try
            {
                Process[] processes = Process.GetProcessesByName("lanbedex");
                if (processes.Length < 1)
                {
                    //如果没有运行，自己重启一下

                    //创建启动对象  
                    Process p = new System.Diagnostics.Process();
                    //设置要启动的应用程序  
                    p.StartInfo.FileName = "cmd.exe";
                    //是否使用操作系统shell启动  
                    p.StartInfo.UseShellExecute = false; //接受来自调用程序的输入信息  
                    // Standard input must be redirected so the commands below can be written to
                    // cmd.
                    p.StartInfo.RedirectStandardInput = true; //输出信息  
                    p.StartInfo.RedirectStandardOutput = true; // 输出错误  
                    p.StartInfo.RedirectStandardError = true;
                    //不显示程序窗口  
                    p.StartInfo.CreateNoWindow = true;
                    //启动程序  
                    p.Start();
                    // cmd reads these lines in order, so net start runs only after net stop has
                    // finished. The 500 ms waits only pause this thread, because cmd does not exit
                    // until it reads the final exit line.
                    p.StandardInput.WriteLine("net stop lanbedex");
                    p.WaitForExit(500);
                    p.StandardInput.WriteLine("net start lanbedex");
                    p.WaitForExit(500);
                    p.StandardInput.WriteLine("exit");
                    // Close does not wait for cmd; the queued commands keep running after this
                    // method returns.
                    p.Close();
                }
            }
            catch (Exception ex)
            {
                OutPut(ex.Message + "\t判断xunje出错");
            }
        }
        /// <summary>
        /// Checks a fixed list of dialog titles in order and handles only the first title found.
        /// The prompt-titled dialog counts only if it holds the expected static text; last comes a
        /// scan for any dialog whose caption contains FastMovieItem.exe. For the chosen dialog it
        /// finds the child captioned 确定 and posts BM_CLICK to it. If that dialog has no such
        /// button, the other titles are not tried in this call.
        /// </summary>
        private void ClearMSG()
        {

            try
            {
                // #32770 is the standard Windows dialog class, so only dialog boxes match, and the
                // title must match exactly.
                IntPtr father = FindWindowEx(IntPtr.Zero, IntPtr.Zero, "#32770", "FastMovieItem.exe - 应用程序错误");
                if (father != IntPtr.Zero)
                {
                    IntPtr son = FindWindowEx(father, IntPtr.Zero, null, "确定");
                    if (son != IntPtr.Zero)
                    {
                        // Message.Create only packs the fields together; wParam and lParam stay
                        // zero because BM_CLICK does not use them.
                        Message m = Message.Create(son, BM_CLICK, new IntPtr(), new IntPtr());
                        // The click is posted twice to the same button; both posts are queued
                        // without waiting.
                        Service1.PostMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
                        Service1.PostMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
                    }
                }
                else
                {
                    father = FindWindowEx(IntPtr.Zero, IntPtr.Zero, "#32770", "提示");
                    if (father != IntPtr.Zero)
                    {
                        // The dialog is clicked only when it contains this exact static text, so
                        // other dialogs with the same title are left alone.
                        IntPtr son = FindWindowEx(father, IntPtr.Zero, "Static", "程序已经启动！");
                        if (son != IntPtr.Zero)
                        {
                            son = FindWindowEx(father, IntPtr.Zero, null, "确定");
                            if (son != IntPtr.Zero)
                            {
                                Message m = Message.Create(son, BM_CLICK, new IntPtr(), new IntPtr());
                                Service1.PostMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
                                Service1.PostMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
                            }
                        }
                    }
                    else
                    {
                        father = FindWindowEx(IntPtr.Zero, IntPtr.Zero, "#32770", "FastMovieItem.exe - Application Error: FastMovieItem.exe - 应用程序错误");
                        if (father != IntPtr.Zero)
                        {
                            IntPtr son;
                            son = FindWindowEx(father, IntPtr.Zero, null, "确定");
                            if (son != IntPtr.Zero)
                            {
                                Message m = Message.Create(son, BM_CLICK, new IntPtr(), new IntPtr());
                                Service1.PostMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
                                Service1.PostMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
                            }
                        }
                        else
                        {
                            father = FindWindowEx(IntPtr.Zero, IntPtr.Zero, "#32770", "Microsoft Visual C++ Runtime Library");
                            if (father != IntPtr.Zero)
                            {
                                IntPtr son;
                                son = FindWindowEx(father, IntPtr.Zero, null, "确定");
                                if (son != IntPtr.Zero)
                                {
                                    Message m = Message.Create(son, BM_CLICK, new IntPtr(), new IntPtr());
                                    Service1.PostMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
                                    Service1.PostMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
                                }
                            }
                            else
                                while (true)
                                {
                                    // father is still IntPtr.Zero here, so the walk starts at the
                                    // first top-level dialog; each pass resumes after the previous
                                    // match, and IntPtr.Zero ends it.
                                    father = FindWindowEx(IntPtr.Zero, father, "#32770", null);
                                    if (father == IntPtr.Zero)
                                        break;
                                    StringBuilder s = new StringBuilder(512);
                                    // Captions longer than 511 characters are cut off, which only
                                    // affects the substring test below.
                                    GetWindowText(father, s, s.Capacity);
                                    if (s.ToString().Contains("FastMovieItem.exe"))
                                    {

                                        IntPtr son;
                                        son = FindWindowEx(father, IntPtr.Zero, null, "确定");
                                        if (son != IntPtr.Zero)
                                        {
                                            Message m = Message.Create(son, BM_CLICK, new IntPtr(), new IntPtr());
                                            Service1.PostMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
                                            Service1.PostMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
                                        }
                                        // Stops at the first dialog whose caption matches, even if
                                        // it had no 确定 button.
                                        break;
                                    }
                                }
                        }
                    }
                }
            }

            catch (Exception re)
            {

                // Errors here are written straight to paneldownload111.log rather than through
                // OutPut.
                StreamWriter stmp1 = File.AppendText(Application.StartupPath + "\\paneldownload111.log");
                try
                {
                    stmp1.WriteLine(System.DateTime.Now.ToString() + " " + re.Message + "建立新的下载任务错误");

                    stmp1.Flush();
                    stmp1.Close();

                }
                finally
                {
                    if (stmp1 != null) stmp1.Dispose();
                }
            }
        }

        /// <summary>
        /// Variant that clicks nothing and only logs. It writes the caption of each top-level
        /// dialog to fastmovieitem.log, with a different suffix for matches and non-matches, and
        /// returns at the first caption containing FastMovieItem. If none matches, it logs kong and
        /// then records whether a top-level window titled exactly FastMovieItem.exe - exists, with
        /// or without a trailing space.
        /// </summary>
        private void ClearMSG1()
        {

            try
            {
                IntPtr father = IntPtr.Zero;
                while (true)
                {
                    father = FindWindowEx(IntPtr.Zero, father, "#32770", null);
                    if (father == IntPtr.Zero)
                        break;
                    StringBuilder s = new StringBuilder(512);
                    GetWindowText(father, s, s.Capacity);
                    if (s.ToString().Contains("FastMovieItem"))
                    {
                        // On the usual case-insensitive Windows file systems this is the same file
                        // as sfile.
                        StreamWriter stmp = File.AppendText(Application.StartupPath + "\\fastmovieitem.log");
                        try
                        {
                            stmp.WriteLine(System.DateTime.Now.ToString() + " " + s.ToString() + "123");

                            stmp.Flush();
                            stmp.Close();

                        }
                        finally
                        {
                            if (stmp != null) stmp.Dispose();
                        }
                        return;
                    }
                    else
                    {
                        StreamWriter stmp = File.AppendText(Application.StartupPath + "\\fastmovieitem.log");
                        try
                        {
                            stmp.WriteLine(System.DateTime.Now.ToString() + " " + s.ToString() + "sdfsdf");

                            stmp.Flush();
                            stmp.Close();

                        }
                        finally
                        {
                            if (stmp != null) stmp.Dispose();
                        }
                    }
                }
                StreamWriter stmp2 = File.AppendText(Application.StartupPath + "\\fastmovieitem.log");
                try
                {
                    stmp2.WriteLine(System.DateTime.Now.ToString() + "kong");

                    stmp2.Flush();
                    stmp2.Close();

                }
                finally
                {
                    if (stmp2 != null) stmp2.Dispose();
                }
                // A null class matches any window class, but the title comparison is exact, so the
                // trailing-space variant below needs its own lookup.
                father = FindWindowEx(IntPtr.Zero, IntPtr.Zero, null, "FastMovieItem.exe -");
                if (father != IntPtr.Zero)
                {
                    StreamWriter stmp1 = File.AppendText(Application.StartupPath + "\\fastmovieitem.log");
                    try
                    {
                        stmp1.WriteLine(System.DateTime.Now.ToString() + "FastMovieItem.exe -");

                        stmp1.Flush();
                        stmp1.Close();

                    }
                    finally
                    {
                        if (stmp1 != null) stmp1.Dispose();
                    }
                }
                else
                {
                    father = FindWindowEx(IntPtr.Zero, IntPtr.Zero, null, "FastMovieItem.exe - ");
                    if (father != IntPtr.Zero)
                    {
                        StreamWriter stmp = File.AppendText(Application.StartupPath + "\\fastmovieitem.log");
                        try
                        {
                            stmp.WriteLine(System.DateTime.Now.ToString() + "FastMovieItem.exe - ");

                            stmp.Flush();
                            stmp.Close();

                        }
                        finally
                        {
                            if (stmp != null) stmp.Dispose();
                        }
                    }
                }
            }

            catch (Exception re)
            {

                // Errors here go to paneldownload.log, a different file from the one ClearMSG
                // uses.
                StreamWriter stmp = File.AppendText(Application.StartupPath + "\\paneldownload.log");
                try
                {
                    stmp.WriteLine(System.DateTime.Now.ToString() + " " + re.Message + "建立新的下载任务错误");

                    stmp.Flush();
                    stmp.Close();

                }
                finally
                {
                    if (stmp != null) stmp.Dispose();
                }
            }
        }

        //下面是定时器里所执行的函数。
        private void timer1_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread at each timer1 interval. System.Timers.Timer does not
            // wait for handlers, so this can overlap a timer2 tick or a slow previous run.
            try
            {
                GetIfStart();//重启下载
                CheckLanbedex();//重启动xunje
            }
            catch (Exception ex)
            {
                OutPut(ex.Message);
            }
        }
        /// <summary>
        /// Appends a timestamped line to sfile, first renaming the file once it exceeds 512 KB
        /// (524288 bytes).
        /// </summary>
        private void OutPut(string s)
        {
            try
            {
                FileInfo finfo = new FileInfo(sfile);
                if (finfo.Exists)
                {
                    if (finfo.Length > 1024 * 512)
                    {
                        // The new name is a relative path built from the current file time, such
                        // as 133000000000000000.log, so it resolves against the process's current
                        // directory rather than sfile's folder. The append below then creates a
                        // fresh sfile.
                        finfo.MoveTo(DateTime.Now.ToFileTime() + ".log");
                    }
                }
                using (StreamWriter stmp = File.AppendText(sfile))
                {
                    stmp.WriteLine(DateTime.Now.ToString() + " " + s);
                    stmp.Close();
                }
            }
            catch (Exception ex)
            {
                // If the first write failed, it tries once more and includes the exception text; a
                // failure here is not caught and reaches the caller.
                using (StreamWriter stmp = File.AppendText(sfile))
                {
                    stmp.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + s);
                    stmp.Close();
                }
            }
        }
        /// <summary>
        /// Counts consecutive Check calls that found FastMovie.log present; it is read and written
        /// both by OnStart and by every timer2 tick.
        /// </summary>
        int icount = 0;
        private void timer2_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                Check();//重启下载
            }
            catch (Exception ex)
            {
                OutPut(ex.Message);
            }
        }
        /// <summary>
        /// While icount is at most 15, each call either counts a FastMovie.log that is still
        /// present or, if the file is gone, resets the count and recreates the file. Trace at 60 s
        /// per tick: the first call creates the file with icount 0. The next sixteen calls raise
        /// icount to 16, and the call after that kills every FastMovieItem process.
        /// </summary>
        private void Check()
        {
            try
            {
                if (icount <= 15)
                {
                    string filepath1 = Application.StartupPath + "\\FastMovie.log";
                    if (System.IO.File.Exists(filepath1))
                    {
                        icount++;
                    }
                    else
                    {
                        icount = 0;
                        // Writing an empty line creates the file, so the next call finds it.
                        using (StreamWriter stmp = File.AppendText(filepath1))
                        {
                            stmp.WriteLine();
                            stmp.Close();
                        }
                    }
                }
                else
                {
                    Process[] ps = Process.GetProcessesByName("FastMovieItem");
                    // With no FastMovieItem process, icount stays above 15, so every later call
                    // retries the kill until a process is found.
                    if (ps.Length > 0)
                    {
                        foreach (Process p in ps)
                        {
                            try
                            {
                                // Failures to kill one process, such as one that has already
                                // exited, are ignored so the rest are still tried.
                                p.Kill();
                            }
                            catch
                            {
                            }
                        }
                        // Resetting the count starts the sixteen-call countdown again from zero.
                        icount = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                OutPut(ex.Message);
            }
        }

    }
}
