using System.Diagnostics;
using System.Windows.Forms;
using UpdateSD;

namespace DetectUpdateD
{
    static class Program
    {
        /// <summary>
        /// 检测升级: the service (when the client is not running) and the client's 更新升级 menu
        /// start it. The first part whose version differs from the server's is updated by
        /// UpdateSD.exe, which then starts the client; else the client is started when it is not
        /// running.
        /// </summary>
        static void Main()
        {
            try
            {
                Process p = new Process();
                p.StartInfo.WorkingDirectory = Application.StartupPath;
                string downThing = GetDownThing(Application.StartupPath + "\\version.xml", DownloadThings.serverXmlUrl);
                if (downThing != "")
                {
                    p.StartInfo.FileName = Application.StartupPath + "\\UpdateSD.exe";
                    p.StartInfo.Arguments = downThing;
                    Common.Start(p);
                }
                else if (Process.GetProcessesByName(DownloadThings.FastMovieItem).Length < 1)
                {
                    p.StartInfo.FileName = Application.StartupPath + "\\" + DownloadThings.FastMovieItem + ".exe";
                    Common.Start(p);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The first part DownloadThings names whose version in the server's version.xml differs
        /// from the local one (compared as the client's MhPublic.isDownS does); "" when none.
        /// </summary>
        static string GetDownThing(string localXml, string serverXml)
        {
            Common c = new Common();
            foreach (string downThing in new string[] { DownloadThings.FastMovieItem, DownloadThings.FastMovieWebSite, DownloadThings.FastMovieWebSite2 })
            {
                string serverVersion = c.getServerVersion(serverXml, downThing);
                if (serverVersion != "" && serverVersion != c.getServerVersion(localXml, downThing))
                    return downThing;
            }
            return "";
        }
    }
}
