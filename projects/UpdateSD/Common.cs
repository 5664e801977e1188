using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Xml;
using Microsoft.Win32;

namespace UpdateSD
{
    /// <summary>
    /// 升级用的公共方法 (Form1 calls them; the DetectUpdateD program shares them)
    /// </summary>
    class Common
    {
        /// <summary>
        /// 读取安装信息: value key of HKLM\SOFTWARE\lanbedex\section, as the client's
        /// SetWebSite.getFastMovieItemPath reads the install root; "" when missing.
        /// </summary>
        public string getLocalInfo(string section, string key)
        {
            RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\lanbedex\" + section);
            if (reg == null)
                return "";
            return Convert.ToString(reg.GetValue(key, ""));
        }

        /// <summary>
        /// 取得文件长度: 0 on any failure.
        /// </summary>
        public ulong GetRemoteHTTPFileSize(string url)
        {
            ulong size = 0;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "HEAD";
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    size = (ulong)response.ContentLength;
                }
            }
            catch
            {
                size = 0;
            }
            return size;
        }

        /// <summary>
        /// 读取版本号: the text of element under the root of the version.xml at xmlUrl (a URL or a
        /// file); "" when either is missing.
        /// </summary>
        public string getServerVersion(string xmlUrl, string element)
        {
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(xmlUrl);
                XmlNode node = xd.DocumentElement.SelectSingleNode(element);
                if (node != null)
                    return node.InnerText;
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// 杀死进程
        /// </summary>
        public void killProcess(string processName)
        {
            foreach (Process p in Process.GetProcessesByName(processName))
            {
                try
                {
                    p.Kill();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// 解压: unpacks the RAR archive into destDir with unar, overwriting; true when it succeeds.
        /// </summary>
        public bool decompression(string rarPath, string destDir)
        {
            try
            {
                Process proc = new Process();
                // unar gets the paths with this system's separator
                rarPath = rarPath.Replace('\\', Path.DirectorySeparatorChar);
                destDir = destDir.Replace('\\', Path.DirectorySeparatorChar);
                proc.StartInfo.FileName = "unar";
                proc.StartInfo.Arguments = "-q -f -D -o \"" + destDir + "\" \"" + rarPath + "\"";
                proc.StartInfo.UseShellExecute = false;
                proc.Start();
                proc.WaitForExit();
                return proc.ExitCode == 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 更新本地版本号: sets element of the version.xml at xmlPath, creating both when missing.
        /// </summary>
        public void updateLocalVersion(string xmlPath, string element, string version)
        {
            XmlDocument xd = new XmlDocument();
            if (File.Exists(xmlPath))
                xd.Load(xmlPath);
            else
                xd.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\" ?><version></version>");
            XmlNode node = xd.DocumentElement.SelectSingleNode(element);
            if (node == null)
                node = xd.DocumentElement.AppendChild(xd.CreateElement(element));
            node.InnerText = version;
            xd.Save(xmlPath);
        }

        /// <summary>
        /// Starts p. Under Mono a program runs under the runtime binary of the program that starts
        /// it and is listed under that file's name: where a hard link of the runtime named after
        /// the program stands beside it (scripts/service.sh makes them), p runs through it, given
        /// its path with this system's separator (the runtime takes the program's folder from it).
        /// </summary>
        public static void Start(Process p)
        {
            string file = p.StartInfo.FileName.Replace('\\', Path.DirectorySeparatorChar);
            string link = Path.ChangeExtension(file, null);
            if (File.Exists(link))
            {
                p.StartInfo.Arguments = "\"" + file + "\" " + p.StartInfo.Arguments;
                p.StartInfo.FileName = link;
            }
            p.Start();
        }
    }
}
