/*
 * Helpers the client calls to read settings, check disks and files, query or clean the MySQL
 * database through Program.connectionString, rewrite playlists and write the web server
 * configuration. Many of them swallow exceptions and return "", 0 or false instead of throwing.
 * The deletion and playlist helpers append the exception message to MhPublic.cs.log in the current
 * working directory. Some do not catch at all and let the caller handle failures: the database
 * readers, GetBinaryUserData, InstallService and getStringHashHex. SetNginxConf relies on
 * GetWebSitePath and GetInformationIP returning "" when nothing is found.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using MySql.Data.MySqlClient;

namespace FastMovieItem.AppCode
{
    partial class MhPublic
    {
        /// <summary>
        /// 根据key得到程序配置文件(exe.config)AppSettings中的Value，没有时为""
        /// </summary>
        public static string GetXLInfo(string key)
        {
            string ret = "";
            try
            {
                XmlDocument xDoc = new XmlDocument();
                // The file is loaded from disk on every call, so a value written since the last
                // call is seen without restarting.
                xDoc.Load(Application.ExecutablePath + ".config");
                // Only the first add element with this key is read; a later duplicate key in the
                // file is ignored.
                XmlElement xElem = (XmlElement)xDoc.SelectSingleNode("//appSettings/add[@key='" + key + "']");
                if (xElem != null)
                    ret = xElem.GetAttribute("value");
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// 安装目录(含FastMovieWebSite)：注册表HKLM\SOFTWARE\lanbedex\path的path值
        /// </summary>
        public static string GetWebSitePath()
        {
            try
            {
                // OpenSubKey returns null for a missing key and GetValue returns null for a
                // missing value, so both checks are needed before ToString.
                RegistryKey reg = Registry.LocalMachine.OpenSubKey("SOFTWARE\\lanbedex\\path");
                if (reg != null && reg.GetValue("path") != null)
                    return reg.GetValue("path").ToString();
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// 还原服务器用BinaryFormatter序列化的DataSet
        /// </summary>
        public static DataSet GetBinaryUserData(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                // Errors are not caught here; a stream that does not hold a DataSet makes the cast
                // or the deserializer throw to the caller.
                return (DataSet)new BinaryFormatter().Deserialize(ms);
            }
        }

        /// <summary>
        /// 本地文件是否就是该种子的内容(单文件种子的大小)
        /// </summary>
        public static bool SHA1IsEqual(uint hTorrent, string path)
        {
            try
            {
                FileInfo fi = new FileInfo(path);
                // Only the length is compared, not a hash. A missing file, or any exception from
                // the native call, gives false.
                return fi.Exists && (ulong)fi.Length == FTKernelAPI.FTK_Torrent_GetFileSize(hTorrent);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 新旧两个种子是否同一内容，且本地文件与之相符
        /// </summary>
        public static bool SHA1IsEqual(uint hNew, uint hOld, string path)
        {
            try
            {
                // Both info-hash strings are read from native ANSI pointers; equal strings mean
                // the same torrent, and then the size check on hNew decides.
                string sNew = Marshal.PtrToStringAnsi(FTKernelAPI.FTK_Torrent_GetHexInfoHash(hNew));
                string sOld = Marshal.PtrToStringAnsi(FTKernelAPI.FTK_Torrent_GetHexInfoHash(hOld));
                return sNew == sOld && SHA1IsEqual(hNew, path);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 路径所在盘的剩余空间(G)
        /// </summary>
        public static object GetFreeSpace(string path)
        {
            try
            {
                // GetFullPath resolves a relative path against the current directory before taking
                // its root, so "movies" in a process running in D:\app tests D:\.
                DriveInfo di = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path)));
                return di.AvailableFreeSpace / 1073741824.0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 盘符存在且是本地硬盘
        /// </summary>
        public static bool CheckLocalDrives(string drive)
        {
            try
            {
                // A null or blank string is rejected first, because Substring on an empty string
                // would throw.
                if (drive == null || drive.Trim() == "")
                    return false;
                // Only the first character is used, so "D", "D:" and "D:\Movies" all test drive D.
                DriveInfo di = new DriveInfo(drive.Substring(0, 1));
                return di.IsReady && di.DriveType == DriveType.Fixed;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 剩余空间最大的本地硬盘根目录，如"D:\\"；没有时为""
        /// </summary>
        public static string GetBigFreeSpaceDir()
        {
            string ret = "";
            long max = 0;
            try
            {
                foreach (DriveInfo di in DriveInfo.GetDrives())
                {
                    // The strict comparison keeps the earlier drive on a tie. Because max starts
                    // at 0, a drive with no free space is never chosen. If a drive throws partway
                    // through the loop, the best drive found so far is still returned.
                    if (di.IsReady && di.DriveType == DriveType.Fixed && di.AvailableFreeSpace > max)
                    {
                        max = di.AvailableFreeSpace;
                        ret = di.RootDirectory.FullName;
                    }
                }
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// 从文件头读出的视频类型，认不出时为""
        /// </summary>
        public static string GetExt(string file)
        {
            byte[] h = new byte[12];
            try
            {
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    // A missing or locked file, or one shorter than 12 bytes, gives "".
                    if (fs.Read(h, 0, 12) < 12)
                        return "";
                }
            }
            catch
            {
                return "";
            }
            // The ASCII decoding only serves the plain-text signatures; signatures with bytes
            // above 0x7F are tested on the raw bytes instead.
            string a = Encoding.ASCII.GetString(h);
            if (a.StartsWith(".RMF"))
                return "rmvb";
            // Bytes 8 to 10 carry the form type after the RIFF header.
            if (a.StartsWith("RIFF") && a.Substring(8, 3) == "AVI")
                return "avi";
            if (h[0] == 0x1A && h[1] == 0x45 && h[2] == 0xDF && h[3] == 0xA3)
                return "mkv";
            // The tests run in order and the first match wins, so this test on bytes 4 to 7 only
            // applies when the earlier tests failed.
            if (a.Substring(4, 4) == "ftyp")
                return "mp4";
            if (h[0] == 0x30 && h[1] == 0x26 && h[2] == 0xB2 && h[3] == 0x75)
                return "wmv";
            if (a.StartsWith("FLV"))
                return "flv";
            // After the 00 00 01 prefix, either of two fourth-byte values is accepted.
            if (h[0] == 0 && h[1] == 0 && h[2] == 1 && (h[3] == 0xBA || h[3] == 0xB3))
                return "mpg";
            return "";
        }

        /// <summary>
        /// MySQL的bin目录：XJMySQL服务的ImagePath所在目录；取不到时为""
        /// </summary>
        public static string GetMySqlPath()
        {
            try
            {
                RegistryKey reg = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\XJMySQL");
                if (reg != null && reg.GetValue("ImagePath") != null)
                {
                    string s = reg.GetValue("ImagePath").ToString();
                    // The path is cut at the first "mysqld", found case-insensitively, then
                    // stripped of quotes, spaces and a trailing backslash. For example,
                    // "\"C:\mysql\bin\mysqld.exe\" --defaults-file=x" gives C:\mysql\bin. Without
                    // "mysqld", IndexOf gives -1, Substring throws and "" is returned.
                    s = s.Substring(0, s.ToLower().IndexOf("mysqld")).Trim('"', ' ');
                    return s.TrimEnd('\\');
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// 清除所有设置过的优先下载
        /// </summary>
        public static bool ClearBarLevel()
        {
            try
            {
                // Rows at level 9 are reset to 0; the method returns false only when the query
                // throws.
                MySqlHelper.ExecuteNonQuery(Program.connectionString, "update downloadext set movielevel=0 where movielevel=9", null);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 删除过期电影：封面、子影片文件和记录，电影置为已删除
        /// </summary>
        public static void DelMovie(DataRow dr)
        {
            // Works on the PC tables; DelMoviePhone does the same with movie_m and childmovie_m.
            DelMovie(dr, "movie", "childmovie");
        }

        public static void DelMoviePhone(DataRow dr)
        {
            DelMovie(dr, "movie_m", "childmovie_m");
        }

        /// <summary>
        /// The steps run in this order: delete the poster file, read the child paths, flag the
        /// movie isdelete=1 (its row is kept), delete the child rows, then delete the files and the
        /// folder. An exception stops the remaining steps and is only logged, so a failure after
        /// the database changes can leave files on disk.
        /// </summary>
        private static void DelMovie(DataRow dr, string movie, string childmovie)
        {
            try
            {
                if (File.Exists(dr["MoviePlacard"].ToString()))
                    File.Delete(dr["MoviePlacard"].ToString());
                MySqlParameter p = new MySqlParameter("MovieId", dr["MovieId"].ToString());
                // This query has to run before the delete below removes the rows that hold the
                // paths.
                DataTable dt = MySqlHelper.ExecuteDataset(Program.connectionString, "select SavePath from " + childmovie + " where MovieID=?MovieId", p).Tables[0];
                MySqlHelper.ExecuteNonQuery(Program.connectionString, "update " + movie + " set isdelete=1 where MovieId=?MovieId", new MySqlParameter("MovieId", dr["MovieId"].ToString()));
                MySqlHelper.ExecuteNonQuery(Program.connectionString, "delete from " + childmovie + " where MovieId=?MovieId", new MySqlParameter("MovieId", dr["MovieId"].ToString()));
                foreach (DataRow drc in dt.Rows)
                {
                    string path = drc["SavePath"].ToString();
                    // Paths without ":\" are stored encrypted and are decrypted with
                    // FastMovie.sKey and FastMovie.sLV before use.
                    if (!path.Contains(":\\"))
                        path = panelDownLoad.Decrypt(path, FastMovie.sKey, FastMovie.sLV);
                    if (File.Exists(path))
                        File.Delete(path);
                }
                string filepath = dr["FilePath"].ToString();
                // The empty check keeps "" away from the recursive Directory.Delete.
                if (filepath != "" && Directory.Exists(filepath))
                    Directory.Delete(filepath, true);
            }
            catch (Exception ex)
            {
                using (StreamWriter writer = File.AppendText("MhPublic.cs.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 删除过期电影");
                }
            }
        }

        /// <summary>
        /// 删除文件夹及其内容
        /// </summary>
        public static void DeleteFolder(string dir)
        {
            try
            {
                // Attributes such as read-only are cleared only on the top-level files, so that
                // Directory.Delete can remove them; files in subfolders keep theirs.
                foreach (string f in Directory.GetFiles(dir))
                {
                    File.SetAttributes(f, FileAttributes.Normal);
                }
                Directory.Delete(dir, true);
            }
            catch (Exception ex)
            {
                using (StreamWriter writer = File.AppendText("MhPublic.cs.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + dir);
                }
            }
        }

        /// <summary>
        /// 共享名改变后改写播放列表
        /// </summary>
        public static void EditRamFilesShareName(string dir, string shareName, string ip)
        {
            // The three public wrappers differ only in which playlist extension they rewrite.
            EditShareName(dir, "*.ram", shareName, ip);
        }

        public static void EditSmplFilesShareName(string dir, string shareName, string ip)
        {
            EditShareName(dir, "*.smpl", shareName, ip);
        }

        public static void EditM3uFilesShareName(string dir, string shareName, string ip)
        {
            EditShareName(dir, "*.m3u", shareName, ip);
        }

        // 列表里的地址为 \\ip\共享名\...，把共享名换成新的
        private static void EditShareName(string dir, string pattern, string shareName, string ip)
        {
            try
            {
                string head = "\\\\" + ip + "\\";
                foreach (string file in Directory.GetFiles(dir, pattern))
                {
                    // Reading and writing with Encoding.Default keeps the system ANSI code page,
                    // so non-ASCII file names survive the rewrite.
                    string[] lines = File.ReadAllLines(file, Encoding.Default);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        int k = lines[i].IndexOf(head);
                        if (k < 0)
                            continue;
                        int end = lines[i].IndexOf('\\', k + head.Length);
                        if (end > 0)
                            lines[i] = lines[i].Substring(0, k + head.Length) + shareName + lines[i].Substring(end);
                    }
                    // Every matching file is rewritten even when nothing changed. An error stops
                    // the loop, so later files keep the old name.
                    File.WriteAllLines(file, lines, Encoding.Default);
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter writer = File.AppendText("MhPublic.cs.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + dir);
                }
            }
        }

        /// <summary>
        /// 网吧信息中的客户端访问IP
        /// </summary>
        public static string GetInformationIP()
        {
            object o = MySqlHelper.ExecuteScalar(Program.connectionString, "select clientip from information");
            // A null result (no row) and DBNull both come out as "".
            return o == null ? "" : o.ToString();
        }

        /// <summary>
        /// 数据库的当前时间
        /// </summary>
        public static string GetServertime()
        {
            object o = MySqlHelper.ExecuteScalar(Program.connectionString, "select now()");
            // Uses the database clock rather than the local one; a failed query throws to the
            // caller.
            return Convert.ToDateTime(o).ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 硬盘序列号(取不到时为"")
        /// </summary>
        public static string GetSystemSerialNumber()
        {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("select SerialNumber from Win32_PhysicalMedia");
                foreach (ManagementObject mo in searcher.Get())
                {
                    // The first medium that reports a serial is used, so WMI's enumeration order
                    // decides which disk that is.
                    if (mo["SerialNumber"] != null)
                        return mo["SerialNumber"].ToString().Trim();
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// 安装(true)或卸载(false)服务程序
        /// </summary>
        public static void InstallService(string exePath, bool install)
        {
            // The installers of the exe run as installutil runs them (Mono has no ManagedInstallerClass.InstallHelper).
            AssemblyInstaller installer = new AssemblyInstaller(exePath, null);
            installer.UseNewContext = true;
            System.Collections.Hashtable state = new System.Collections.Hashtable();
            if (install)
            {
                // Commit receives the same state dictionary that Install filled.
                installer.Install(state);
                installer.Commit(state);
            }
            else
                installer.Uninstall(null);
        }

        /// <summary>
        /// 写nginx配置：每个下载盘的影片库目录(盘符 + "LANBEDEX"，DownPath 建的)一个 location，在站点播放地址
        /// 所用的路径下(保存路径去掉头两个字符，"D:\DLANBEDEX\..." 为 /DLANBEDEX/...)
        /// </summary>
        public static bool SetNginxConf(List<string> paths, string sysDrive)
        {
            try
            {
                // When the registry value is missing, GetWebSitePath gives "" and the path becomes
                // \nginx\conf at the root of the current drive.
                string dir = GetWebSitePath() + "\\nginx\\conf";
                Directory.CreateDirectory(dir);
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("worker_processes 1;");
                sb.AppendLine("events { worker_connections 1024; }");
                sb.AppendLine("http {");
                sb.AppendLine("    server {");
                sb.AppendLine("        listen 8080;");
                string ip = GetInformationIP();
                if (ip != "")
                    sb.AppendLine("        server_name " + ip + ";");
                foreach (string p in paths)
                {
                    // Only the first letter is compared, so the system drive never gets a
                    // location.
                    if (p.Substring(0, 1).ToUpper() == sysDrive.Substring(0, 1).ToUpper())
                        continue;
                    // "D:\" gives D, this system's root "/" none
                    string letter = p.ToUpper().Replace(":\\", "").TrimEnd('/');
                    // For "D:\", letter is "D" and the written line is "location /DLANBEDEX/ {
                    // alias D:/DLANBEDEX/; }". For "/", letter is "" and both the url and the
                    // alias are "/LANBEDEX/".
                    string url = "/" + letter + "LANBEDEX/";
                    sb.AppendLine("        location " + url + " { alias " + (p.Contains(":") ? letter + ":" : "") + url + "; }");
                }
                sb.AppendLine("    }");
                sb.AppendLine("}");
                // The whole file is overwritten each time from the current list.
                File.WriteAllText(dir + "\\nginx.conf", sb.ToString());
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 域名解析为IP，失败时为""
        /// </summary>
        public static string DNSToIP(string host)
        {
            try
            {
                // The first IPv4 address is returned; a host with only IPv6 addresses, or a failed
                // lookup, gives "".
                foreach (IPAddress ip in Dns.GetHostAddresses(host))
                {
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        return ip.ToString();
                }
            }
            catch
            {
            }
            return "";
        }

        public static string getIPInfo(string IP_URL, string infoAbout, string enCoding)
        {
            return getIPInfo11(IP_URL, infoAbout, enCoding);
        }

        /// <summary>
        /// 从ip.qq.com取本机公网IP
        /// </summary>
        public static string getIPInfoqq(string IP_URL, string infoAbout, string enCoding)
        {
            string s = getIPInfo11(IP_URL, infoAbout, enCoding);
            // Returns the trimmed text after the first occurrence of infoAbout. When the marker is
            // absent, the whole response is returned.
            int k = s.IndexOf(infoAbout);
            return k >= 0 ? s.Substring(k + infoAbout.Length).Trim() : s;
        }

        public static ulong GetHTTPFileSize(string sURL)
        {
            return YouKuApiHelper.GetHTTPFileSize(sURL);
        }

        /// <summary>
        /// 字符串(ASCII)的SHA1，40位大写十六进制
        /// </summary>
        public static string getStringHashHex(string s)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] bytestr = encoding.GetBytes(s);
            // 20 bytes is the SHA1 digest size; the native call fills this unmanaged buffer, which
            // is then copied out and freed.
            IntPtr pHash = MarshalExt.AllocHGlobal(20);
            FTKernelAPI.FTK_Ext_GetDataSHA1(bytestr, bytestr.Length, pHash);
            byte[] vch = new byte[20];
            Marshal.Copy(pHash, vch, 0, 20);
            MarshalExt.FreeHGlobal(pHash);

            string strRes = HexUtils.Bytes2HexString(vch);
            return strRes;
        }

        /// <summary>
        /// 片名是否已作为片名或别名存在于表中("Movie"/"Movie_m")
        /// </summary>
        public static bool isMovieOtherName(string name, string table)
        {
            // Any table value other than "Movie_m" means Movie, so only these two fixed names
            // reach the SQL text.
            string sql = "select count(*) from " + (table == "Movie_m" ? "Movie_m" : "Movie") + " where MovieName=?name or MovieOtherName=?name";
            return Convert.ToInt32(MySqlHelper.ExecuteScalar(Program.connectionString, sql, new MySqlParameter("?name", name))) > 0;
        }

        /// <summary>
        /// 隐藏分类的时间段(timetask config=0)：{开始, 结束}
        /// </summary>
        public static List<string[]> retClassTime()
        {
            List<string[]> list = new List<string[]>();
            // config is compared as the text '0'. Rows come back in the database's order, each as
            // {StartTime, EndTime} strings.
            DataTable dt = MySqlHelper.ExecuteDataset(Program.connectionString, "select StartTime,EndTime from timetask where config='0'").Tables[0];
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(new string[] { dr["StartTime"].ToString(), dr["EndTime"].ToString() });
            }
            return list;
        }

        /// <summary>
        /// 定时重启时间(timetask config=2)
        /// </summary>
        public static List<DateTime[]> retRTime()
        {
            List<DateTime[]> list = new List<DateTime[]>();
            DataTable dt = MySqlHelper.ExecuteDataset(Program.connectionString, "select StartTime from timetask where config='2'").Tables[0];
            foreach (DataRow dr in dt.Rows)
            {
                // Each array holds one time. A StartTime that does not parse throws, and no list
                // is returned.
                list.Add(new DateTime[] { Convert.ToDateTime(dr["StartTime"].ToString()) });
            }
            return list;
        }

        /// <summary>
        /// 删除文件：1 已删除，0 不存在，2 删除失败(空间不足时的提示)
        /// </summary>
        public static int retdelfile(string path)
        {
            try
            {
                // The existence check comes first so that a missing file (0) is distinct from a
                // failed delete (2).
                if (!File.Exists(path))
                    return 0;
                // Clearing the attributes lets read-only files be deleted too.
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
                return 1;
            }
            catch
            {
                return 2;
            }
        }

        /// <summary>
        /// 打开帮助文件help.chm中的一页
        /// </summary>
        public void openHelp(string htm)
        {
            try
            {
                // Unlike the other helpers, this is an instance method. HelpNavigator.Topic opens
                // the named page inside help.chm, and errors are ignored.
                Help.ShowHelp(null, Application.StartupPath + "\\help.chm", HelpNavigator.Topic, htm);
            }
            catch
            {
            }
        }
    }
}
