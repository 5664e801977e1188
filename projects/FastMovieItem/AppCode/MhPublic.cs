/*
 * Static helpers that read machine details through WMI and DNS (adapter MACs and addresses,
 * processor ids, drive sizes), total free space on movie-class drives listed in a MySQL table, and
 * keep a name, password and flag in key.xml, encoding the first two with OnCode and decoding them
 * with OffCode. Encode and Decode turn free text into an escaped form and back. The remaining
 * methods take a movie file or folder and write small pointer files (.url shortcuts, .smpl XML
 * playlists, .ram single-line URLs) whose target is built from a host IP, the drive letter, an
 * optional share name and the path with its "X:\" prefix removed. Many methods catch every
 * exception and overwrite a fixed log file in the current directory with the message, so callers
 * get no error back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Collections;
using System.Data;
using System.Management;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FastMovieItem.AppCode
{
    partial class MhPublic
    {
        /// <summary>
        /// 获取磁盘信息
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out UInt64 lpFreeBytesAvailable, out UInt64 lpTotalNumberOfBytes, out UInt64 lpTotalNumberOfFreeBytes);
        /// <summary>
        /// Writes one key under a section of an INI-style file; CharSet.Ansi makes the strings
        /// marshal as ANSI text.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet = CharSet.Ansi)]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filepath);
        /// <summary>
        /// Reads a key from an INI-style file into retval, limited to size characters, and returns
        /// def's text when the key is absent.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retval, int size, string filePath);

        /// <summary>
        /// Bound to the ANSI entry point GetDriveTypeA, so the drive string is marshalled as ANSI;
        /// the int result is the Win32 drive-type code.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetDriveTypeA")]
        public static extern int GetDriveType(string nDrive);

        /// <summary>
        /// 获取主机IP地址
        /// </summary>
        /// <returns>主机IP地址</returns>
        public static string GetIP()
        {
            // Takes the addresses registered for the local host name in the order DNS returns
            // them, so the result may be IPv4 or IPv6 whichever comes first.
            IPAddress[] ips = Dns.GetHostAddresses(Dns.GetHostName());
            // An empty address list makes ips[0] throw; nothing here catches it.
            return ips[0].ToString();
        }
        /// <summary>
        /// 获取物理MAC，IP地址，子网掩码
        /// </summary>
        /// <returns></returns>
        public static string[] GetMAC_IP_Subnet()
        {
            // Slots are MAC, IP and subnet; all three stay null when no adapter passes the filter
            // below.
            string[] result = new string[3];
            ManagementClass MC = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection MOC = MC.GetInstances();
            foreach (ManagementObject MO in MOC)
            {
                // Only IP-enabled adapters count, and four fixed MAC values are skipped outright;
                // the first adapter that passes wins because of the break.
                if (Convert.ToBoolean(MO["ipEnabled"]) == true && MO["MACAddress"].ToString() != "00:53:45:00:00:00" && MO["MACAddress"].ToString() != "00:00:00:00:00:00" && MO["MACAddress"].ToString() != "00:50:56:C0:00:08" && MO["MACAddress"].ToString() != "00:50:56:C0:00:01")
                {
                    // The colon separators become dashes, so "AA:BB:..." is returned as
                    // "AA-BB-...".
                    result[0] = Convert.ToString(MO["MACAddress"]).Replace(":", "-");
                    // Only the first entry of the IPAddress and IPSubnet arrays is used, which
                    // pairs the first address with the first mask of that adapter.
                    result[1] = ((string[])(MO["IPAddress"]))[0].ToString();
                    result[2] = ((string[])(MO["IPSubnet"]))[0].ToString();
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// 获取MAC地址，物理地址
        /// </summary>
        /// <returns></returns>
        public static string[] getMac()
        {
            // Unlike GetMAC_IP_Subnet this gathers every adapter that passes the same filter, not
            // just the first.
            List<string> list = new List<string>();
            try
            {
                ManagementClass MC = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection MOC = MC.GetInstances();
                foreach (ManagementObject MO in MOC)
                {
                    // Same filter as GetMAC_IP_Subnet: IP-enabled and not one of the four listed
                    // MAC values.
                    if (Convert.ToBoolean(MO["ipEnabled"]) == true && MO["MACAddress"].ToString() != "00:53:45:00:00:00" && MO["MACAddress"].ToString() != "00:00:00:00:00:00" && MO["MACAddress"].ToString() != "00:50:56:C0:00:08" && MO["MACAddress"].ToString() != "00:50:56:C0:00:01")
                    {
                        list.Add(Convert.ToString(MO["MACAddress"]).Replace(":", "-"));
                    }
                }
                return list.ToArray();
            }
            catch (Exception e)
            {
                // File.CreateText replaces any existing log, so only the latest failure is kept;
                // the list collected before the exception is still returned.
                StreamWriter w = File.CreateText("DownloadError2341.log");
                w.WriteLine(DateTime.Now.ToString() + " " + e.Message + "234jh87345tr234323f232sdfhydfgs");
                w.Flush();
                w.Close();
                return list.ToArray();
            }
        }
        /// <summary>
        /// 获取CPU号
        /// </summary>
        /// <returns></returns>
        public static string[] GetCpuInfo()
        {
            // One entry per Win32_Processor instance, so a multi-socket machine yields several
            // ids.
            List<string> list = new List<string>();
            try
            {
                ManagementClass cimobject1 = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = cimobject1.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // A processor whose ProcessorId is null makes ToString throw, which lands in
                    // the catch and returns the ids gathered so far.
                    list.Add(mo.Properties["ProcessorId"].Value.ToString());
                }
                return list.ToArray();
            }
            catch (Exception e)
            {
                // Overwrites the same log file that getMac uses, so whichever of the two fails
                // last is what remains.
                StreamWriter w = File.CreateText("DownloadError2341.log");
                w.WriteLine(DateTime.Now.ToString() + " " + e.Message + "234jh87345tdfdfdfsadr234323f232sdfhydfgs");
                w.Flush();
                w.Close();
                return list.ToArray();
            }
        }
        /// <summary>
        /// driver must be a WMI device id such as "C:" (letter plus colon, no backslash), since it
        /// is placed verbatim in the object path.
        /// </summary>
        public static string[] GetDriverInfo(string driver)
        {
            // The key is quoted inside the path string, e.g. "C:" gives
            // win32_logicaldisk.deviceid="C:".
            ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"" + driver + "\"");
            string[] info = new string[3];
            disk.Get();
            // Keeps only the first character of Name, so "C:" is shown as the letter C.
            info[0] = "盘符:" + disk["Name"].ToString().Substring(0, 1);
            // Bytes are divided by 1073741824 (2^30), so a Size of 214748364800 becomes 200 and is
            // shown with a G suffix.
            info[1] = "总共空间:" + string.Format("{0:0.3f}", Convert.ToString(Convert.ToDouble(disk["Size"].ToString()) / 1073741824)) + "G";
            info[2] = "可用空间:" + string.Format("{0:0.3f}", Convert.ToString(Convert.ToDouble(disk["FreeSpace"].ToString()) / 1073741824)) + "G";
            return info;
        }
        /// <summary>
        /// 获取电影分类目录盘符的剩余容量
        /// </summary>
        /// <returns></returns>
        public static double GetDriverInfo()
        {
            // Free space accumulates in units of 2^30 bytes across every local drive named in the
            // class path.
            double FreeSpace = 0;
            // Excludes the class rows with ids 0 and 15; ExecuteDataRow returns only the first
            // matching row, so only that row's ClassPath is read.
            string SQL = "select ClassPath from movieclass where MovieClassID<>0 and MovieClassID<>15";
            DataRow dr = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataRow(Program.connectionString, SQL);
            string sdrivalueInfo = dr["ClassPath"].ToString();
            // ClassPath holds a comma-separated list of folder paths, one per drive.
            string[] tmpArray = sdrivalueInfo.Split(',');
            string driver = string.Empty;
            foreach (string tmpStr in tmpArray)
            {
                // A 9-character entry such as "D:\\MOVIE" (double backslash) loses "\\MOVIE" and
                // becomes "D:"; a shorter one such as "E:\MOVIE" loses "\MOVIE" and also becomes
                // "E:".
                if (tmpStr.Length == 9)
                {
                    driver = tmpStr.Replace("\\\\MOVIE", string.Empty);
                }
                else
                {
                    driver = tmpStr.Replace("\\MOVIE", string.Empty);
                }
                // Entries that CheckLocalDrives rejects are skipped, so they add nothing to the
                // total and no WMI lookup is made for them.
                if (!MhPublic.CheckLocalDrives(driver))
                    continue;
                ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"" + driver + "\"");
                disk.Get();
                // Adds this drive's free bytes divided by 2^30, e.g. 53687091200 free adds 50.
                FreeSpace = FreeSpace + (Convert.ToDouble(disk["FreeSpace"].ToString()) / 1073741824);
            }
            // Returns 0 when no entry passes the local-drive check.
            return FreeSpace;
        }
        public static string GetDriverInfo_(string driver)
        {
            string info = "";
            // Cuts any path down to its first two characters, so "D:\Movies\a.mkv" becomes the
            // device id "D:"; a string shorter than two characters throws.
            driver = driver.Substring(0, 2);
            ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"" + driver + "\"");
            disk.Get();
            // Free space in units of 2^30 bytes, returned as text with no unit suffix.
            info = string.Format("{0:0.3f}", Convert.ToString(Convert.ToDouble(disk["FreeSpace"].ToString()) / 1073741824));
            return info;
        }
        private static string GetDisk(string disk)
        {
            // Builds the same device-id path as the other drive helpers but reads FreeSpace
            // through the indexer without an explicit Get call.
            ManagementObject mdisk = new ManagementObject("win32_logicaldisk.deviceid=\"" + disk + "\"");
            string s = string.Format("{0:0.3f}", Convert.ToString(Convert.ToDouble(mdisk["FreeSpace"]) / 1073741824));
            return s;
        }
        //保存姓名和密码
        public void SetNameAndPwd(string name, string pwd, int flag)
        {
            // The name and the password are each combined with a different fixed string; OffCode
            // in GetNameAndPwd must use the same string for each field or decoding fails.
            string sname = MhPublic.OnCode(name, "abcdefgh12345678");
            string spwd = MhPublic.OnCode(pwd, "12345678abcdefgh");
            string des = Application.StartupPath + "\\key.xml";
            // The old file is deleted first so the new document replaces it entirely.
            if (File.Exists(des))
            {
                File.Delete(des);
            }
            XmlWriterSettings s = new XmlWriterSettings();
            s.Indent = true;//设置有子孙元素处换行
            s.NewLineOnAttributes = true;//设置在指定行的第一个特性之前换行
            XmlWriter w = XmlWriter.Create(des, s);
            w.WriteStartDocument();
            // Root element key carries author and date attributes; the child order name, pwd, flag
            // is the order GetNameAndPwd returns its items in.
            w.WriteStartElement("key");
            w.WriteAttributeString("author", "devuser");
            w.WriteAttributeString("date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            w.WriteElementString("name", sname);
            w.WriteElementString("pwd", spwd);
            // The flag is stored as plain decimal text, not encoded.
            w.WriteElementString("flag", flag.ToString());
            w.WriteEndElement();
            w.WriteEndDocument();
            w.Flush();
            w.Close();
        }
        //获取姓名和密码
        public ArrayList GetNameAndPwd()
        {
            // Items come back in document order, which SetNameAndPwd writes as decoded name,
            // decoded password, flag string; the list is empty when key.xml is missing.
            ArrayList list = new ArrayList();
            string source = Application.StartupPath + "\\key.xml";
            if (!File.Exists(source))
            {
                return list;
            }
            XmlReader r = XmlReader.Create(source);
            while (r.Read())
            {
                if (r.NodeType == XmlNodeType.Element)
                {
                    // Only elements named name, pwd and flag are used; the key root element and
                    // its attributes are ignored.
                    if (r.Name == "name")
                    {
                        string sname = r.ReadString();
                        // The stored text is passed as OffCode's first argument and the same fixed
                        // string used at save time as its second, reversing OnCode's addition.
                        list.Add(OffCode(sname, "abcdefgh12345678"));
                    }
                    else if (r.Name == "pwd")
                    {
                        string spwd = r.ReadString();
                        list.Add(OffCode(spwd, "12345678abcdefgh"));
                    }
                    else if (r.Name == "flag")
                    {
                        string sflag = r.ReadString();
                        list.Add(sflag);
                    }
                }
            }
            r.Close();
            return list;
        }
        //加密函数
        public static string OnCode(string key, string code)
        {
            // The result is built over the second argument's length: a copy of it is made and then
            // the first argument is added onto it position by position.
            char[] jia = new char[code.Length];
            //定义一个用来存储加密后的字符串
            string finCode = "";
            for (int i = 0; i < code.Length; i++)
            {
                jia[i] = Convert.ToChar(code[i]);
            }
            // Each character of the first argument is added to the character at the same index of
            // the second, e.g. "A" (65) on "BC" gives char 131 then C; a first argument longer
            // than the second runs past jia and throws.
            for (int j = 0; j < key.Length; j++)
            {
                jia[j] = Convert.ToChar(Convert.ToInt32(key[j]) + Convert.ToInt32(jia[j]));
                finCode += jia[j].ToString();//连接字符

            }
            // Starts where the added part ends and copies the untouched tail of the second
            // argument, so the output length always equals the second argument's length.
            for (int h = finCode.Length; h < jia.Length; h++)
            {
                finCode += jia[h].ToString();
            }
            return finCode;
        }
        //解密函数
        public string OffCode(string key, string code)
        {
            // Works over a copy of the second argument and subtracts it from the first, undoing
            // OnCode when the first argument is an OnCode result and the second is the same fixed
            // string.
            char[] jie = new char[code.Length];
            string finCode = "";
            for (int i = 0; i < code.Length; i++)  //初始化字符数组
            {
                jie[i] = Convert.ToChar(code[i]);
            }
            for (int j = 0; j < key.Length; j++)  //assic解码
            {
                // Continuing the OnCode example, char 131 minus B (66) gives 65, back to A; a
                // negative difference makes Convert.ToChar throw.
                jie[j] = Convert.ToChar(Convert.ToInt32(key[j]) - Convert.ToInt32(jie[j]));
                // Characters that come out as whitespace after the subtraction are dropped instead
                // of appended.
                if (jie[j].ToString().Trim().Length <= 0 || jie[j].ToString().Trim() == "")
                    continue;
                finCode += jie[j].ToString();
            }
            // Only the first argument's length is walked, so the result never has more characters
            // than that string.
            return finCode;
        }
        /// <summary>
        /// 将片源信息转为Html格式
        /// </summary>
        /// <returns></returns>
        public static string Encode(string chr)
        {
            // Null input yields an empty string rather than throwing.
            if (chr == null)
                return "";
            // The ampersand is escaped first so the entities added by the later steps are not
            // escaped a second time.
            chr = chr.Replace("&", "&amp;");
            chr = chr.Replace("<", "&lt;");
            chr = chr.Replace(">", "&gt;");
            // Line feeds become the pseudo-tag <bb>, and carriage returns below become <->, so
            // multi-line text survives as a single line; Decode maps both back.
            chr = chr.Replace("\n", "<bb>");
            chr = chr.Replace("\"", "&quot;");
            chr = chr.Replace("\\", "\\\\");//对"\" 单个转换
            chr = chr.Replace("'", "&#39;");
            // Underscores are tripled before the keyword rewrites run, so the single underscores
            // those rewrites add stay single, e.g. "a_b" becomes "a___b" while "exec" becomes
            // "eXec_".
            chr = chr.Replace("_", "___");
            chr = chr.Replace(" ", "&nbsp;");
            // These replacements are case-sensitive, so only the lower-case spellings of the
            // listed words are altered.
            chr = chr.Replace("char", "ChAr_");
            chr = chr.Replace("exec", "eXec_");
            chr = chr.Replace("xp_cmdshell", "xp-cmdshell");
            chr = chr.Replace("\r", "<->");
            // A question mark is written as &apos;, and Decode turns &apos; back into a question
            // mark.
            chr = chr.Replace("?", "&apos;");
            chr = chr.Replace("select", "_select");
            chr = chr.Replace("delete", "_delete");
            chr = chr.Replace("update", "_update");
            return chr;
        }
        /// <summary>
        /// 将片源信息解码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string Decode(string str)
        {
            // Each entity is matched with and without its trailing semicolon, so text whose
            // semicolons were lost still decodes.
            str = str.Replace("&lt;", "<");
            str = str.Replace("&lt", "<");
            str = str.Replace("&gt;", ">");
            str = str.Replace("&gt", ">");
            str = str.Replace("<bb>", "\n");
            str = str.Replace("&quot;", "\"");
            str = str.Replace("&quot", "\"");
            str = str.Replace("\\\\", @"\");
            str = str.Replace("&#39;", "'");
            str = str.Replace("&#39", "'");
            // Collapsing "___" runs before the "_select"-style rewrites, so a tripled underscore
            // is turned back into one first and the keyword markers are then stripped, mirroring
            // Encode's order.
            str = str.Replace("___", "_");
            str = str.Replace("&nbsp;", " ");
            str = str.Replace(";nbsp", "");
            str = str.Replace("&nbsp", " ");
            str = str.Replace("ChAr_", "char");
            str = str.Replace("eXec_", "exec");
            str = str.Replace("xp-cmdshell", "xp_cmdshell");
            str = str.Replace("_select", "select");
            str = str.Replace("_delete", "delete");
            str = str.Replace("_update", "update");
            str = str.Replace("<->", "\r");
            str = str.Replace("&apos;", "?");
            str = str.Replace("&apos", "?");
            // Every &amp form, and any bare "amp", is removed here rather than mapped back to an
            // ampersand.
            str = str.Replace("&amp;", "");
            str = str.Replace("&amp", "");
            str = str.Replace(";amp", "");
            str = str.Replace("amp", "");
            return str;
        }
        //在网站的movieqd目录下写入url快捷方式文件
        private static void WriteUrlFile(string dirName, string fileName, string urlLine)
        {
            // The target folder is resolved relative to the process's current directory, not to
            // the savePath the callers receive.
            string dir = Path.Combine("..", "FastMovieWebSite", "movieqd", dirName);
            // When that folder does not exist nothing is written and no error is raised.
            if (!Directory.Exists(dir))
                return;
            // append false overwrites any existing shortcut of the same name; the text uses the
            // system default code page.
            using (StreamWriter w = new StreamWriter(Path.Combine(dir, fileName + ".url"), false, Encoding.Default))
            {
                // Writes the InternetShortcut section header followed by the caller's URL= line,
                // the two lines an Internet shortcut file needs.
                w.WriteLine("[InternetShortcut] ");
                w.WriteLine(urlLine);
            }
        }
        public static void SinglCreateQd(string path, string savePath, string dirName, string ip)
        {
            try
            {
                if (File.Exists(path))
                {
                    FileInfo smfi = new FileInfo(path);
                    if (MhPublic.CheckMovieFileType(smfi.Name))
                    {
                        // Creates savePath\dirName if needed; the shortcut itself is written by
                        // WriteUrlFile under its own folder.
                        if (!Directory.Exists(savePath + "\\" + dirName))
                        {
                            Directory.CreateDirectory(savePath + "\\" + dirName);
                        }
                        // Keeps only the drive letter of the file's root, e.g. "D" for D:\.
                        string roorName = Directory.GetDirectoryRoot(smfi.DirectoryName).Substring(0, 1);
                        string filePath = path;
                        // Start is the colon's index plus 2 and length is the path length minus 3,
                        // which drops the "X:\" prefix when the colon is at index 1:
                        // "D:\Movies\a.mkv" (15 chars) gives "Movies\a.mkv".
                        string FileName = filePath.Substring(smfi.DirectoryName.IndexOf(':') + 2, filePath.Length - 3);
                        string httpStr = @"file:////" + ip + "/" + roorName + "/" + FileName.Replace('\\', '/');
                        WriteUrlFile(dirName, smfi.Name, "URL=  " + httpStr + " ");
                    }
                }
            }
            catch (Exception e)
            {
                // Overwrites MhPublic.log with the latest failure; the exception is not passed on.
                StreamWriter w = File.CreateText("MhPublic.log");
                w.WriteLine(DateTime.Now.ToString() + " " + e.Message + "fdferewrwerer");
                w.Flush();
                w.Close();
            }
        }
        //=================================文件输出到url格式的快照文件
        public static void CreateQD(string path, string savePath, string dirName, string ip)
        {
            try
            {
                string[] files;
                if (Directory.Exists(path))
                {
                    // Only files directly inside path are listed; subfolders are not searched.
                    files = Directory.GetFiles(path);
                    string roorName = "";
                    string FilePath = "";
                    string FileName = "";
                    string httpStr = "";
                    foreach (string item in files)
                    {
                        FileInfo smfi = new FileInfo(item);
                        if (MhPublic.CheckMovieFileType(smfi.Name))
                        {
                            // The same target folder is checked on every matching file, so it is
                            // only created when the first movie file is found.
                            if (!Directory.Exists(savePath + "\\" + dirName))
                            {
                                Directory.CreateDirectory(savePath + "\\" + dirName);
                            }

                            roorName = Directory.GetDirectoryRoot(smfi.DirectoryName).Substring(0, 1);
                            FilePath = path;
                            // Here the substring rule is applied to the folder path itself:
                            // "D:\Movies" (9 chars) gives "Movies", and the file name is appended
                            // after a slash.
                            FileName = FilePath.Substring(smfi.DirectoryName.IndexOf(':') + 2, FilePath.Length - 3);
                            httpStr = @"file:////" + ip + @"/" + roorName + @"/" + FileName.Replace('\\', '/') + @"/" + smfi.Name.ToString();
                            WriteUrlFile(dirName, smfi.Name, "URL= " + httpStr + " ");
                        }
                    }
                }
                else
                {
                    if (File.Exists(path))
                    {
                        FileInfo smfi = new FileInfo(path);
                        if (MhPublic.CheckMovieFileType(smfi.Name))
                        {
                            if (!Directory.Exists(savePath + "\\" + dirName))
                            {
                                Directory.CreateDirectory(savePath + "\\" + dirName);
                            }
                            string roorName = Directory.GetDirectoryRoot(smfi.DirectoryName).Substring(0, 1);
                            string FilePath = path;
                            // For a single file the path minus its drive prefix is taken, and a
                            // slash plus the file name is then added, as in the folder branch.
                            string FileName = FilePath.Substring(smfi.DirectoryName.IndexOf(':') + 2, FilePath.Length - 3);
                            string httpStr = @"file:////" + ip + @"/" + roorName + @"/" + FileName.Replace('\\', '/') + @"/" + smfi.Name.ToString();
                            // This branch writes "URL=" with no spaces around the value, unlike
                            // the two other shortcut writers.
                            WriteUrlFile(dirName.ToString(), smfi.Name, "URL=" + httpStr.ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                StreamWriter w = File.CreateText("MhPublic.log");
                w.WriteLine(DateTime.Now.ToString() + " " + e.Message + "asdfsadfsdf");
                w.Flush();
                w.Close();
            }
        }
        /// <summary>
        /// 为了兼容VOL3.0产生的FSB文件，在单片导入时用这个函数
        /// </summary>
        /// <param name="path"></param>
        /// <param name="savePath"></param>
        /// <param name="dirName"></param>
        /// <param name="ip"></param>
        public static void SinglCreateSmpl(string path, string savePath, string dirName, string ip)
        {
            try
            {
                if (File.Exists(path))
                {
                    FileInfo smfi = new FileInfo(path);
                    if (MhPublic.CheckMovieFileType(smfi.Name))
                    {
                        // The playlist file is named after the movie file with .smpl appended,
                        // e.g. a.mkv.smpl.
                        string strsaveFile = savePath + "\\" + dirName + "\\" + smfi.Name + ".smpl";
                        // Content is only written once the target file exists; otherwise the else
                        // branch prepares it and calls this method again.
                        if (File.Exists(strsaveFile))
                        {
                            string strSharedName = "";
                            try
                            {
                                // A missing or failing share-name lookup leaves the share name
                                // empty, which selects the colon-based path rule below.
                                strSharedName = GetXLInfo("MovieShareName").ToString();
                            }
                            catch
                            {
                            }
                            // Opens with append false, so an existing playlist is replaced in
                            // full.
                            using (StreamWriter w = new StreamWriter(strsaveFile, false, System.Text.Encoding.Default))
                            {
                                string roorName = Directory.GetDirectoryRoot(smfi.DirectoryName).Substring(0, 1);
                                string FilePath = path;
                                string FileName = "";
                                // With share name MOVIE, "D:\MOVIE\Action\a.mkv" first drops "D:\"
                                // and then everything through the next backslash, leaving
                                // "Action\a.mkv" under the share "DMOVIE".
                                if (strSharedName == "MOVIE")
                                {
                                    FileName = FilePath.Substring(smfi.DirectoryName.IndexOf("\\") + 1);
                                    FileName = FileName.Substring(FileName.IndexOf("\\") + 1);
                                }
                                else if (strSharedName == "$")
                                {
                                    FileName = FilePath.Substring(smfi.DirectoryName.IndexOf("\\") + 1);
                                }
                                else
                                {
                                    // Any other share name uses the colon rule from SinglCreateQd,
                                    // removing "X:\" from the full path.
                                    FileName = FilePath.Substring(smfi.DirectoryName.IndexOf(':') + 2, FilePath.Length - 3);
                                }
                                // The share part of the path is the drive letter with the share
                                // name appended.
                                roorName = roorName + strSharedName;
                                w.WriteLine(@"<?xml version=""1.0"" encoding=""GB2312""?>");
                                // The playlist has one item whose path is the backslash prefix,
                                // the IP, the drive-plus-share name and the relative file path.
                                w.WriteLine(@"<PlayList><item name=""1"" time="""" path=""\\\\" + ip + @"\" + roorName + @"\" + FileName + @"""/></PlayList>");
                                w.Flush();
                                w.Close();
                            }
                        }
                        else
                        {
                            // If the folder exists an empty playlist file is created; if not, the
                            // folder is made and the file is left for the next call, so a cold
                            // start takes up to three calls before content is written.
                            if (Directory.Exists(savePath + "\\" + dirName))
                            {
                                FileStream vps = new FileStream(strsaveFile, FileMode.OpenOrCreate);
                                vps.Flush();
                                vps.Close();
                            }
                            else
                            {
                                Directory.CreateDirectory(savePath + "\\" + dirName);
                            }
                            // The recursive call re-runs the checks and writes the playlist once
                            // the file is present; an exception at any depth goes to the catch of
                            // that call.
                            SinglCreateSmpl(path, savePath, dirName, ip);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Overwrites DownloadError.log with the latest failure; the exception is not
                // passed on.
                StreamWriter w = File.CreateText("DownloadError.log");
                w.WriteLine(DateTime.Now.ToString() + " " + e.Message + "wefsdfsdfwe");
                w.Flush();
                w.Close();
            }
        }
        //==============================上传时是单片时调用这个函数文件输出到FSB格式的快照文件
        public static void CreateSMPL(string path, string savePath, string dirName, string ip)
        {
            try
            {
                string strSharedName = "";
                //查询分享盘符
                try
                {
                    // Looked up once for the whole run; a failure leaves it empty and selects the
                    // colon-based path rule.
                    strSharedName = GetXLInfo("MovieShareName").ToString();
                }
                catch
                {
                }
                string[] files;
                if (Directory.Exists(path))
                {
                    // Only files directly inside path are handled; subfolders are skipped.
                    files = Directory.GetFiles(path);
                    string strsaveFile = "";
                    string roorName = "";
                    string FilePath = "";
                    string FileName = "";
                    foreach (string item in files)
                    {
                        FileInfo smfi = new FileInfo(item);
                        if (MhPublic.CheckMovieFileType(smfi.Name))
                        {
                            strsaveFile = savePath + "\\" + dirName + "\\" + smfi.Name + ".smpl";
                            if (File.Exists(strsaveFile))
                            {
                                // An existing .smpl is rewritten from scratch with a one-item
                                // playlist for this file.
                                using (StreamWriter w = new StreamWriter(strsaveFile, false, System.Text.Encoding.Default))
                                {
                                    // The drive letter comes from the root of the path argument,
                                    // which for a folder is the same drive as each file in it.
                                    roorName = Directory.GetDirectoryRoot(path).Substring(0, 1);
                                    FilePath = smfi.FullName;


                                    // Same three share-name cases as SinglCreateSmpl: MOVIE strips
                                    // the drive and one more folder level, "$" strips only the
                                    // drive, others use the colon rule.
                                    if (strSharedName == "MOVIE")
                                    {
                                        FileName = FilePath.Substring(smfi.DirectoryName.IndexOf("\\") + 1);
                                        FileName = FileName.Substring(FileName.IndexOf("\\") + 1);
                                    }
                                    else if (strSharedName == "$")
                                    {
                                        FileName = FilePath.Substring(smfi.DirectoryName.IndexOf("\\") + 1);
                                    }
                                    else
                                    {
                                        FileName = FilePath.Substring(smfi.DirectoryName.IndexOf(':') + 2, FilePath.Length - 3);
                                    }
                                    roorName = roorName + strSharedName;
                                    w.WriteLine(@"<?xml version=""1.0"" encoding=""GB2312""?>");
                                    w.WriteLine(@"<PlayList><item name=""1"" time="""" path=""\\\\" + ip + @"\" + roorName + @"\" + FileName + @"""/></PlayList>");
                                    w.Flush();
                                    w.Close();
                                }
                            }
                            else
                            {
                                // A missing playlist file is created empty, or its folder created,
                                // before recursing.
                                if (Directory.Exists(savePath + "\\" + dirName))
                                {
                                    FileStream vps = new FileStream(strsaveFile, FileMode.OpenOrCreate);
                                    vps.Flush();
                                    vps.Close();
                                }
                                else
                                {
                                    Directory.CreateDirectory(savePath + "\\" + dirName);
                                }
                                // The recursive call restarts the whole folder pass; when it
                                // returns, this loop carries on with the remaining files, which
                                // then already have playlist files and are written again.
                                CreateSMPL(path, savePath, dirName, ip);
                            }
                        }
                    }
                }
                else
                {
                    // A path that is neither an existing folder nor an existing file does nothing.
                    if (File.Exists(path))
                    {
                        FileInfo smfi = new FileInfo(path);
                        if (MhPublic.CheckMovieFileType(smfi.Name))
                        {
                            string strsaveFile = savePath + "\\" + dirName + "\\" + smfi.Name + ".smpl";
                            if (File.Exists(strsaveFile))
                            {
                                using (StreamWriter w = new StreamWriter(strsaveFile, false, System.Text.Encoding.Default))
                                {
                                    // For a single file the drive letter comes from that file's
                                    // own path.
                                    string roorName = Directory.GetDirectoryRoot(path).Substring(0, 1);
                                    string FilePath = smfi.FullName;
                                    string FileName = "";
                                    if (strSharedName == "MOVIE")
                                    {
                                        FileName = FilePath.Substring(smfi.DirectoryName.IndexOf("\\") + 1);
                                        FileName = FileName.Substring(FileName.IndexOf("\\") + 1);
                                    }
                                    else if (strSharedName == "$")
                                    {
                                        FileName = FilePath.Substring(smfi.DirectoryName.IndexOf("\\") + 1);
                                    }
                                    else
                                    {
                                        FileName = FilePath.Substring(smfi.DirectoryName.IndexOf(':') + 2, FilePath.Length - 3);
                                    }
                                    // As in the folder branch, the share segment is the drive
                                    // letter followed by the share name, e.g. D plus MOVIE gives
                                    // DMOVIE.
                                    roorName = roorName + strSharedName;
                                    w.WriteLine(@"<?xml version=""1.0"" encoding=""GB2312""?>");
                                    w.WriteLine(@"<PlayList><item name=""1"" time="""" path=""\\\\" + ip + @"\" + roorName + @"\" + FileName + @"""/></PlayList>");
                                    w.Flush();
                                    w.Close();
                                }
                            }
                            else
                            {
                                if (Directory.Exists(savePath + "\\" + dirName))
                                {
                                    FileStream vps = new FileStream(strsaveFile, FileMode.OpenOrCreate);
                                    vps.Flush();
                                    vps.Close();
                                }
                                else
                                {
                                    Directory.CreateDirectory(savePath + "\\" + dirName);
                                }
                                // Calling again with the same single-file path writes the playlist
                                // once the file exists, after at most two preparation calls.
                                CreateSMPL(path, savePath, dirName, ip);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Overwrites DownloadError.log with the latest failure; the exception is not
                // passed on.
                StreamWriter w = File.CreateText("DownloadError.log");
                w.WriteLine(DateTime.Now.ToString() + " " + e.Message + "wefsdfsdfwefsd");
                w.Flush();
                w.Close();
            }
        }

        //兼容VOL3.0产生的RAM文件，在单片移动时用这个函数
        public static void SinglCreateRam(string path, string savePath, string dirName, string ip)
        {
            try
            {
                if (File.Exists(path))
                {
                    FileInfo smfi = new FileInfo(path);
                    if (MhPublic.CheckMovieFileType(smfi.Name))
                    {
                        string strSharedName = "";
                        try
                        {
                            strSharedName = GetXLInfo("MovieShareName").ToString();
                        }
                        catch
                        {
                        }
                        // The target is the movie file name with .ram appended; like the .smpl
                        // writers it is only filled in once it already exists.
                        string strsaveFile = savePath + "\\" + dirName + "\\" + smfi.Name + ".ram";
                        if (File.Exists(strsaveFile))
                        {
                            using (StreamWriter w = new StreamWriter(strsaveFile, false, System.Text.Encoding.Default))
                            {
                                // Path rules match SinglCreateSmpl: drive letter from the file's
                                // root, and the relative path chosen by the share name.
                                string roorName = Directory.GetDirectoryRoot(smfi.DirectoryName).Substring(0, 1);
                                string FilePath = path;
                                string FileName = "";
                                if (strSharedName == "MOVIE")
                                {
                                    FileName = FilePath.Substring(smfi.DirectoryName.IndexOf("\\") + 1);
                                    FileName = FileName.Substring(FileName.IndexOf("\\") + 1);
                                }
                                else if (strSharedName == "$")
                                {
                                    FileName = FilePath.Substring(smfi.DirectoryName.IndexOf("\\") + 1);
                                }
                                else
                                {
                                    FileName = FilePath.Substring(smfi.DirectoryName.IndexOf(':') + 2, FilePath.Length - 3);
                                }
                                roorName = roorName + strSharedName;
                                w.WriteLine(@"file:////" + ip + @"/" + roorName + @"/" + FileName.Replace('\\', '/'));
                                w.Flush();
                                w.Close();
                            }
                        }
                        else
                        {
                            // Creates an empty target file if its folder exists, otherwise creates
                            // the folder first, then recurses to write the content.
                            if (Directory.Exists(savePath + "\\" + dirName))
                            {
                                FileStream vps = new FileStream(strsaveFile, FileMode.OpenOrCreate);
                                vps.Flush();
                                vps.Close();
                            }
                            else
                            {
                                Directory.CreateDirectory(savePath + "\\" + dirName);
                            }
                            SinglCreateRam(path, savePath, dirName, ip);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Overwrites DownloadError.log with the latest failure; the exception is not
                // passed on.
                StreamWriter w = File.CreateText("DownloadError.log");
                w.WriteLine(DateTime.Now.ToString() + " " + e.Message + "wefsdfsdfwe");
                w.Flush();
                w.Close();
            }
        }
    }
}
