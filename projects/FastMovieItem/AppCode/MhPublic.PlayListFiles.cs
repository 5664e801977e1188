using System;
using System.Text;
using System.IO;
using System.Management;
using System.Windows.Forms;

namespace FastMovieItem.AppCode
{
    partial class MhPublic
    {
        /// <summary>
        /// Mini-播放列表处理
        /// </summary>
        /// <param name="path">源影片目录</param>
        /// <param name="savePath">文件生成目录</param>
        public static void CreateRAM(string path, string savePath, string dirName, string ip)
        {
            // Any exception in this pass stops the rest of this call's files and is logged. A
            // nested call from the restart below catches its own errors, so the outer loop goes on
            // after it returns.
            try
            {
                // Stays empty when GetXLInfo fails or returns null, because ToString on null
                // throws into the empty catch. An empty value selects the plain-drive branch
                // below.
                string szMovieShareType = "";
                try
                {
                    szMovieShareType = GetXLInfo("MovieShareName").ToString();
                }
                catch
                {
                }

                // A folder is handled file by file, at its top level only. A single file takes the
                // else branch. A path that is neither does nothing.
                if (Directory.Exists(path))
                {
                    string[] files = Directory.GetFiles(path);
                    string szFileName = "";
                    foreach (string file in files)
                    {
                        FileInfo files1 = new FileInfo(file);
                        if (CheckMovieFileType(files1.Name))
                        {
                            // The output keeps the full movie name and adds .ram, so a.rmvb
                            // becomes savePath\dirName\a.rmvb.ram.
                            szFileName = savePath + "\\" + dirName + "\\" + files1.Name + ".ram";
                            // Content is written only into a .ram file that already exists. A
                            // missing one is created empty by the else branch and then filled by
                            // the restarted call.
                            if (File.Exists(szFileName))
                            {
                                // append is false, so any earlier contents are replaced by the
                                // single URL line.
                                using (StreamWriter wrRam = new StreamWriter(szFileName, false, Encoding.Default))
                                {
                                    // Keeps only the drive letter, so D:\ gives D. It is later
                                    // joined with the share type to form the share name.
                                    string driveLetter = Directory.GetDirectoryRoot(path).Substring(0, 1);
                                    string szRoot = files1.FullName;
                                    string szMoviePath = "";
                                    if (szMovieShareType == "MOVIE")
                                    {
                                        // Skips the drive prefix. For D:\Movies\Action\a.rmvb, the
                                        // directory D:\Movies\Action has its first backslash at
                                        // index 2, so the cut starts at 3 and yields
                                        // Movies\Action\a.rmvb.
                                        szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf("\\") + 1);
                                        // For the MOVIE type, the first folder is dropped as well,
                                        // giving Action\a.rmvb. A file directly on the drive root
                                        // has no further backslash, so IndexOf returns -1 and the
                                        // name stays whole.
                                        szMoviePath = szMoviePath.Substring(szMoviePath.IndexOf("\\") + 1);
                                    }
                                    else if (szMovieShareType == "$")
                                    {
                                        // With "$", the share name becomes like D$ and the whole
                                        // path below the drive root is kept.
                                        szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf("\\") + 1);
                                    }
                                    else
                                    {
                                        // Starts after "X:\" (the colon at 1, plus 2, gives 3).
                                        // The length Length-3 ends exactly at the end of the
                                        // string, so this matches the "$" result for a drive path.
                                        szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf(':') + 2, szRoot.Length - 3);
                                    }
                                    // The share name becomes DMOVIE, D$, or a plain D when the
                                    // type is empty.
                                    driveLetter += szMovieShareType;
                                    wrRam.WriteLine("file:////" + ip + "/" + driveLetter + "/" + szMoviePath.Replace('\\', '/'));
                                    wrRam.Flush();
                                    wrRam.Close();
                                }
                            }
                            else
                            {
                                // For a missing output, the first restart creates only the folder,
                                // the next creates the empty file, and the one after writes it. A
                                // new folder therefore costs two extra passes.
                                if (Directory.Exists(savePath + "\\" + dirName))
                                {
                                    // Opening with OpenOrCreate and closing at once leaves an
                                    // empty file, so that File.Exists succeeds on the restart.
                                    using (FileStream sw = new FileStream(szFileName, FileMode.OpenOrCreate))
                                    {
                                        sw.Flush();
                                        sw.Close();
                                    }
                                }
                                else
                                {
                                    Directory.CreateDirectory(savePath + "\\" + dirName);
                                }
                                // Restarts the whole scan with the same arguments, so files before
                                // this one are written again. When it returns, this loop carries
                                // on and rewrites the files that the nested pass already produced.
                                CreateRAM(path, savePath, dirName, ip);
                            }
                        }
                    }
                }
                else 
                {
                    // Single-file form: the same steps as the folder loop, applied to path itself.
                    if (File.Exists(path))
                    {
                        FileInfo files1 = new FileInfo(path);
                        if (CheckMovieFileType(files1.Name))
                        {
                            string szFileName = savePath + "\\" + dirName + "\\" + files1.Name + ".ram";
                            if (File.Exists(szFileName))
                            {
                                Encoding fileEncode = Encoding.GetEncoding(1252);
                                using (StreamWriter wrRam = new StreamWriter(szFileName, false, Encoding.Default))
                                {
                                    // GetDirectoryRoot accepts a file path as well and returns its
                                    // drive root.
                                    string driveLetter = Directory.GetDirectoryRoot(path).Substring(0, 1);
                                    string szRoot = files1.FullName;
                                    string szMoviePath = "";
                                    if (szMovieShareType == "MOVIE")
                                    {
                                        szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf("\\") + 1);
                                        szMoviePath = szMoviePath.Substring(szMoviePath.IndexOf("\\") + 1);
                                    }
                                    else if (szMovieShareType == "$")
                                    {
                                        szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf("\\") + 1);
                                    }
                                    else
                                    {
                                        // Same cut as in the folder loop: from index 3 to the end
                                        // of the full name.
                                        szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf(':') + 2, szRoot.Length - 3);
                                    }
                                    driveLetter += szMovieShareType;
                                    // The same URL form as in the folder branch, so EditRamFiles
                                    // can edit both kinds.
                                    wrRam.WriteLine("file:////" + ip + "/" + driveLetter + "/" + szMoviePath.Replace('\\', '/'));
                                    wrRam.Flush();
                                    wrRam.Close();
                                }
                            }
                            else
                            {
                                if (Directory.Exists(savePath + "\\" + dirName))
                                {
                                    using (FileStream sw = new FileStream(szFileName, FileMode.OpenOrCreate))
                                    {
                                        sw.Flush();
                                        sw.Close();
                                    }
                                }
                                else
                                {
                                    Directory.CreateDirectory(savePath + "\\" + dirName);
                                }
                                // Restarts, as in the folder branch, until the .ram file exists
                                // and has been written.
                                CreateRAM(path, savePath, dirName, ip);
                            }
                        }
                    }
                }
            }
            catch (Exception Exp)
            {
                // File.CreateText truncates, so the log holds only the latest error. The relative
                // name resolves against the current working directory.
                using (StreamWriter sw = File.CreateText("DownloadError.log"))
                {
                    // Writes the timestamp and the exception message, followed by a fixed literal
                    // suffix.
                    sw.WriteLine(DateTime.Now.ToString() + " " + Exp.Message + "wefsdfsdfwefsd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }


        /// <summary>
        /// 单个视频生成播放列表
        /// </summary>
        /// <param name="path"></param>
        /// <param name="savePath"></param>
        /// <param name="dirName"></param>
        /// <param name="ip"></param>
        public static void SinglCreateM3u(string path, string savePath, string dirName, string ip)
        {
            // Handles one file only. A folder path or a missing path does nothing, because
            // File.Exists is false for both.
            try
            {
                if (File.Exists(path))
                {
                    FileInfo files1 = new FileInfo(path);
                    // Names that CheckMovieFileType rejects get no playlist.
                    if (CheckMovieFileType(files1.Name))
                    {
                        // The .pls output sits beside the .ram outputs under savePath\dirName, so
                        // a.avi gives a.avi.pls.
                        string szFileName = savePath + "\\" + dirName + "\\" + files1.Name + ".pls";
                        if (File.Exists(szFileName))
                        {
                            // The share type is read only once the target file exists. It stays
                            // empty if GetXLInfo fails.
                            string szMovieShareType = "";

                            try
                            {
                                szMovieShareType = GetXLInfo("MovieShareName").ToString();
                            }
                            catch
                            {
                            }
                            Encoding fileEncode = Encoding.GetEncoding(1252);
                            using (StreamWriter wrm3u = new StreamWriter(szFileName, false, Encoding.Default))
                            {
                                // The drive letter comes from the file's own directory, which has
                                // the same root as the file path.
                                string driveLetter = Directory.GetDirectoryRoot(files1.DirectoryName).Substring(0, 1);
                                // The offsets below are measured on the full directory name but
                                // cut from path as passed. They line up only when path is an
                                // absolute drive path.
                                string szRoot = path;
                                string szMoviePath = "";
                                if (szMovieShareType == "MOVIE")
                                {
                                    szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf("\\") + 1);
                                    szMoviePath = szMoviePath.Substring(szMoviePath.IndexOf("\\") + 1);
                                }
                                else if (szMovieShareType == "$")
                                {
                                    szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf("\\") + 1);
                                }else
                                {
                                    // From index 3 to the end, so D:\Movies\a.avi gives
                                    // Movies\a.avi.
                                    szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf(':') + 2, szRoot.Length - 3);
                                }
                                driveLetter += szMovieShareType;
                                wrm3u.WriteLine("File1=\\\\" + ip + "\\" + driveLetter + "\\" + szMoviePath);
                                wrm3u.Flush();
                                wrm3u.Close();
                            }
                        }
                        else
                        {
                            // A missing target first gets its folder, or an empty file if the
                            // folder already exists.
                            if (Directory.Exists(savePath + "\\" + dirName))
                            {
                                using (FileStream sw = new FileStream(szFileName, FileMode.OpenOrCreate))
                                {
                                    sw.Flush();
                                    sw.Close();
                                }
                            }
                            else
                            {
                                Directory.CreateDirectory(savePath + "\\" + dirName);
                            }
                            // Recurses with the same arguments until the .pls exists and has been
                            // written, with at most two nested calls.
                            SinglCreateM3u(path, savePath, dirName, ip);
                        }
                    }
                }
            }
            catch (Exception Exp)
            {
                // Same logging as CreateRAM: the file is truncated, so only the newest message
                // remains.
                using (StreamWriter sw = File.CreateText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + Exp.Message + "wefsdfsdfwe");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// m3u播放列表处理
        /// </summary>
        /// <param name="path">源影片目录</param>
        /// <param name="savePath">文件生成目录</param>
        /// <param name="ip">服务器IP</param>
        public static void CreateM3U(string path, string savePath, string dirName, string ip)
        {
            try
            {
                string szMovieShareType = "";


                try
                {
                    // Left empty on failure, which selects the plain drive letter as the share
                    // name.
                    szMovieShareType = GetXLInfo("MovieShareName").ToString();
                }
                catch
                {
                }

                // Only top-level files of the folder are used; subfolders are not entered.
                if (Directory.Exists(path))
                {
                    string[] files = Directory.GetFiles(path);
                    foreach (string file in files)
                    {
                        FileInfo files1 = new FileInfo(file);
                        if (CheckMovieFileType(files1.Name))
                        {
                            // Each movie gets its own .pls named after the full file name.
                            string szFileName = savePath + "\\" + dirName + "\\" + files1.Name + ".pls";
                            if (File.Exists(szFileName))
                            {
                                Encoding fileEncode = Encoding.GetEncoding(1252);

                                using (StreamWriter wrm3u = new StreamWriter(szFileName, false, Encoding.Default))
                                {
                                    // The root is taken from the folder, which shares its drive
                                    // with every file in it.
                                    string driveLetter = Directory.GetDirectoryRoot(path).Substring(0, 1);
                                    string szRoot = files1.FullName;
                                    string szMoviePath = "";
                                    if (szMovieShareType == "MOVIE")
                                    {
                                        // Drops "X:\" first. For MOVIE, the next line also drops
                                        // the first folder, so D:\Movies\Action\a.avi gives
                                        // Action\a.avi.
                                        szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf("\\") + 1);
                                        szMoviePath = szMoviePath.Substring(szMoviePath.IndexOf("\\") + 1);
                                    }
                                    else if (szMovieShareType == "$")
                                    {
                                        szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf("\\") + 1);
                                    }
                                    else
                                    {
                                        // Start 3 plus length Length-3 ends exactly at the end of
                                        // the string, giving the path below the drive root.
                                        szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf(':') + 2, szRoot.Length - 3);
                                    }
                                    driveLetter += szMovieShareType;
                                    // Only one entry, File1=, is written for each movie file.
                                    wrm3u.WriteLine("File1=\\\\" + ip + "\\" + driveLetter + "\\" + szMoviePath);
                                    wrm3u.Flush();
                                    wrm3u.Close();
                                }
                            }
                            else
                            {
                                // A missing target creates the folder, or the empty file if the
                                // folder already exists, and then the scan runs again.
                                if (Directory.Exists(savePath + "\\" + dirName))
                                {
                                    using (FileStream sw = new FileStream(szFileName, FileMode.OpenOrCreate))
                                    {
                                        sw.Flush();
                                        sw.Close();
                                    }
                                }
                                else
                                {
                                    Directory.CreateDirectory(savePath + "\\" + dirName);
                                }
                                // Rescans from the start, so earlier files are written again, and
                                // the outer loop continues afterwards.
                                CreateM3U(path, savePath, dirName, ip);
                            }
                        }
                    }
                }
                else
                {
                    // For a single file, the same steps run without the loop.
                    if (File.Exists(path))
                    {
                        FileInfo files1 = new FileInfo(path);
                        if (CheckMovieFileType(files1.Name))
                        {
                            string szFileName = savePath + "\\" + dirName + "\\" + files1.Name + ".pls";
                            if (File.Exists(szFileName))
                            {
                                Encoding fileEncode = Encoding.GetEncoding(1252);
                                using (StreamWriter wrm3u = new StreamWriter(szFileName, false, Encoding.Default))
                                {
                                    string driveLetter = Directory.GetDirectoryRoot(path).Substring(0, 1);
                                    string szRoot = files1.FullName;
                                    string szMoviePath = "";
                                    if (szMovieShareType == "MOVIE")
                                    {
                                        szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf("\\") + 1);
                                        szMoviePath = szMoviePath.Substring(szMoviePath.IndexOf("\\") + 1);
                                    }
                                    else if (szMovieShareType == "$")
                                    {
                                        szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf("\\") + 1);
                                    }
                                    else
                                    {
                                        szMoviePath = szRoot.Substring(files1.DirectoryName.IndexOf(':') + 2, szRoot.Length - 3);
                                    }
                                    driveLetter += szMovieShareType;
                                    // Same UNC line as the folder branch, so EditM3uFiles can edit
                                    // both kinds.
                                    wrm3u.WriteLine("File1=\\\\" + ip + "\\" + driveLetter + "\\" + szMoviePath);
                                    wrm3u.Flush();
                                    wrm3u.Close();
                                }
                            }
                            else
                            {
                                if (Directory.Exists(savePath + "\\" + dirName))
                                {
                                    using (FileStream sw = new FileStream(szFileName, FileMode.OpenOrCreate))
                                    {
                                        sw.Flush();
                                        sw.Close();
                                    }
                                }
                                else
                                {
                                    Directory.CreateDirectory(savePath + "\\" + dirName);
                                }
                                // Restarts until this file's .pls exists and has been filled.
                                CreateM3U(path, savePath, dirName, ip);
                            }
                        }
                    }
                }
            }
            catch (Exception Exp)
            {
                // Only the most recent error is kept, since CreateText truncates the log.
                using (StreamWriter sw = File.CreateText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + Exp.Message + "wefsdfsdfwefsd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// 验证文件名是否影片文件类型
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool CheckMovieFileType(string filePath) {
            // GetExtension includes the dot, so ".RMVB" becomes ".rmvb". A name without an
            // extension gives an empty string and returns false below.
            string extension = System.IO.Path.GetExtension(filePath).ToLower();
            // The pipe-separated list is searched as plain text, so a match anywhere counts.
            // Fragments of an entry, such as "pe" in "mpeg" or "vb" in "rmvb", also pass.
            string types = "rm|rmvb|wav|mpg|mpeg|mpv|mps|m2v|m1v|mpe|mpa|avi|mp4|m4e|asf|asx|wm|wmx|mkv|3gp|mov|wmv|ts|dat|vob|m2ts|flv|tp|";
            // Requires the dot plus at least two characters, so ".rm" passes and one-letter
            // extensions fail.
            if (extension.Length > 2)
            {
                // Drops the leading dot before searching the list.
                if (types.IndexOf(extension.Substring(1, extension.Length - 1)) >= 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 验证文件名是否影片文件类型
        /// </summary>
        /// <param name="szMovieName"></param>
        /// <returns></returns>
        public static bool CheckMovieType(string szMovieName)
        {
            // Takes the text after the last dot without using Path. A name with no dot has
            // LastIndexOf -1, so the whole name is tested, and "avi" alone is accepted.
            string extension = szMovieName.Substring(szMovieName.LastIndexOf(".") + 1).ToLower();
            // Uses the same list and the same substring search as CheckMovieFileType, so the two
            // lists must be changed together.
            string types = "rm|rmvb|wav|mpg|mpeg|mpv|mps|m2v|m1v|mpe|mpa|avi|mp4|m4e|asf|asx|wm|wmx|mkv|3gp|mov|wmv|ts|dat|vob|m2ts|flv|tp|";
            // Two or more characters are required, so a two-letter extension such as "rm"
            // is accepted.
            if (extension.Length > 1)
            {
                // The extension has no leading dot, so it is tested whole.
                if (types.IndexOf(extension) >= 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 验证图片类型
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool CheckImageFileType(string filePath)
        {
            // There is no lowercasing here, so the match against the format string is
            // case-sensitive.
            string extension = System.IO.Path.GetExtension(filePath);
            // The format list comes from FastMovie.ImageFormat and is searched as plain text, so
            // any substring of it matches.
            string types = FastMovie.ImageFormat;
            // A name with no extension gives an empty string, and Substring(1, -1) then throws
            // ArgumentOutOfRangeException. Nothing here catches it, so the caller receives it.
            if (types.IndexOf(extension.Substring(1, extension.Length - 1)) >= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 编辑配置文件中的appSettings下的add
        /// </summary>
        /// <param name="appKey">要编辑的key</param>
        /// <param name="appValue">需要编辑成的value值</param>
        public static void SetValue(string appKey, string appValue)
        {
            // Any failure is logged, such as a missing config file or no appSettings node. The
            // file is saved only if every step before Save succeeds.
            try
            {
                System.Xml.XmlDocument objXmlDoc = new System.Xml.XmlDocument();
                    // Edits the file named after the running executable plus ".config" directly on
                    // disk.
                    objXmlDoc.Load(Application.ExecutablePath + ".config");
                    // Without an appSettings element this is null, and the next line throws into
                    // the log.
                    System.Xml.XmlNode appNode = objXmlDoc.SelectSingleNode("//appSettings");
                    // The // in the XPath searches the whole document, not only appSettings, so
                    // the first add with this key anywhere is used. The key is pasted inside
                    // quotes, so a key containing an apostrophe makes the expression invalid and
                    // it throws.
                    System.Xml.XmlElement objXmlEle = (System.Xml.XmlElement)appNode.SelectSingleNode("//add[@key='" + appKey + "']");
                    // For an existing key, only its value attribute changes.
                    if (objXmlEle != null)
                        objXmlEle.SetAttribute("value", appValue);
                    else
                    {
                        // For a missing key, a new add element with key and value is appended at
                        // the end of appSettings.
                        System.Xml.XmlElement aa = objXmlDoc.CreateElement("add");
                        aa.SetAttribute("key", appKey);
                        aa.SetAttribute("value", appValue);
                        appNode.AppendChild(aa);
                    }
                    // Saves back to the same path, overwriting the config file.
                    objXmlDoc.Save(Application.ExecutablePath + ".config");
            }
            catch (Exception Exp)
            {
                // The failure is recorded with the same truncating log as the other methods.
                using (StreamWriter sw = File.CreateText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + Exp.Message + "wefsdfl23k90");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// 编辑ram文件中的ip地址
        /// </summary>
        /// <param name="path"></param>
        /// <param name="ip"></param>
        public static void EditRamFiles(string path, string ip)
        {
            // Rewrites the host in the .ram files under path in place. An exception stops the
            // remaining files and is logged.
            try
            {
                if (Directory.Exists(path))
                {
                    // Only one level is examined. If path has subfolders, the .ram files inside
                    // them are edited, and files lying in path itself are not.
                    string[] driect = Directory.GetDirectories(path);

                    if (driect.Length > 0)
                    {
                        string allstr = "";
                        string ipadres = "";
                        string fontstr = "";
                        int backindex = 0;
                        string laststr = "";
                        foreach (string dir in driect)
                        {
                            string[] file = Directory.GetFiles(dir);
                            foreach (string f in file)
                            {
                                // The extension is compared in lowercase, so .RAM files are edited
                                // too.
                                if (Path.GetExtension(f).ToLower() == ".ram")
                                {
                                    using (StreamReader objReader = new StreamReader(f, System.Text.Encoding.Default))
                                    {
                                        // Only the first line is read and rewritten; later lines
                                        // are dropped. An empty file gives null here, and the
                                        // following Substring throws.
                                        allstr = objReader.ReadLine();
                                        // The reader is closed before the writer opens the same
                                        // file with append false, because the file must be
                                        // released before it can be truncated.
                                        objReader.Close();
                                        objReader.Dispose();
                                        ipadres = allstr.Substring(allstr.IndexOf("////") + 4, allstr.Length - allstr.IndexOf("////")-4);
                                        fontstr = allstr.Substring(0, allstr.IndexOf("////") + 4);
                                        // This is the index just after ////, where the old host
                                        // begins.
                                        backindex = System.Convert.ToInt32(allstr.IndexOf("////") + 4);
                                        // The tail starts at the first slash after the host, such
                                        // as /D$/Movies/a.rmvb. If there is no slash, IndexOf
                                        // returns -1 and Substring throws.
                                        laststr = allstr.Substring(allstr.IndexOf("/", backindex));
                                        allstr = fontstr + ip + laststr;
                                        using (StreamWriter wrRam = new StreamWriter(f, false, Encoding.Default))
                                        {
                                            wrRam.WriteLine(allstr);
                                            wrRam.Flush();
                                            wrRam.Close();
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // With no subfolders, the .ram files directly in path are edited instead.
                        string[] file = Directory.GetFiles(path);
                        string allstr = "";
                        string ipadres = "";
                        string fontstr = "";
                        int backindex = 0;
                        string laststr = "";
                        foreach (string f in file)
                        {
                            if (Path.GetExtension(f).ToLower() == ".ram")
                            {
                                using (StreamReader objReader = new StreamReader(f, System.Text.Encoding.Default))
                                {
                                    allstr = objReader.ReadLine();
                                    objReader.Close();
                                    objReader.Dispose();
                                    ipadres = allstr.Substring(allstr.IndexOf("////") + 4, allstr.Length - allstr.IndexOf("////")-4);
                                    fontstr = allstr.Substring(0, allstr.IndexOf("////") + 4);
                                    backindex = System.Convert.ToInt32(allstr.IndexOf("////") + 4);
                                    // Same split as above: the tail runs from the first slash
                                    // after the old host.
                                    laststr = allstr.Substring(allstr.IndexOf("/", backindex));
                                    // The old host is replaced and the URL prefix and drive path
                                    // stay as they were.
                                    allstr = fontstr + ip + laststr;
                                    using (StreamWriter wrRam = new StreamWriter(f, false, Encoding.Default))
                                    {
                                        wrRam.WriteLine(allstr);
                                        wrRam.Flush();
                                        wrRam.Close();
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception Exp)
            {
                // Logged like the other methods; files after the failing one are not edited.
                using (StreamWriter sw = File.CreateText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + Exp.Message + "wefs234234df234s");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// 编辑smpl文件中的ip地址
        /// </summary>
        /// <param name="path"></param>
        /// <param name="ip"></param>
        public static void EditSmplFiles(string path, string ip)
        {
            // Uses the same traversal as EditRamFiles, for .smpl files whose second line holds a
            // \\host\ path.
            try
            {
                if (Directory.Exists(path))
                {
                    // If subfolders exist, only their .smpl files are edited; otherwise path's own
                    // files are.
                    string[] driect = Directory.GetDirectories(path);

                    if (driect.Length > 0)
                    {
                        string fristsrt = "";
                        string twostr = "";
                        string ipadres = "";
                        int backindex = 0;
                        string fontstr = "";
                        string laststr = "";
                        foreach (string dir in driect)
                        {
                            string[] file = Directory.GetFiles(dir);
                            foreach (string f in file)
                            {
                                // Matches .smpl in any letter case.
                                if (Path.GetExtension(f).ToLower() == ".smpl")
                                {
                                    using (StreamReader objReader = new StreamReader(f, System.Text.Encoding.Default))
                                    {
                                        // The first line is copied back unchanged, and only the
                                        // second line carries the host. A file with fewer than two
                                        // lines leaves twostr null, and the next Substring throws.
                                        fristsrt = objReader.ReadLine();
                                        twostr = objReader.ReadLine();
                                        // Released here so the same file can be truncated and
                                        // rewritten below.
                                        objReader.Close();
                                        objReader.Dispose();
                                        ipadres = twostr.Substring(twostr.IndexOf(@"\\") + 2, twostr.Length - twostr.IndexOf(@"\\") - 2);
                                        // Keeps the second line's text up to and including the
                                        // first \\.
                                        fontstr = twostr.Substring(0, twostr.IndexOf(@"\\") + 2);
                                        backindex = System.Convert.ToInt32(twostr.IndexOf(@"\\") + 2);
                                        // The tail starts at the first backslash after the host,
                                        // such as \D$\a.rmvb. With no such backslash,
                                        // Substring(-1) throws.
                                        laststr = twostr.Substring(twostr.IndexOf(@"\", backindex));
                                        twostr = fontstr+ip + laststr;
                                        using (StreamWriter wrRam = new StreamWriter(f, false, Encoding.Default))
                                        {
                                            // Only these two lines are written back; a third or
                                            // later line is lost.
                                            wrRam.WriteLine(fristsrt);
                                            wrRam.WriteLine(twostr);
                                            wrRam.Flush();
                                            wrRam.Close();
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // With no subfolders, the .smpl files directly in path are edited.
                        string[] file = Directory.GetFiles(path);
                        string fristsrt = "";
                        string twostr = "";
                        string ipadres = "";
                        int backindex = 0;
                        string fontstr = "";
                        string laststr = "";
                        foreach (string f in file)
                        {
                            if (Path.GetExtension(f).ToLower() == ".smpl")
                            {
                                using (StreamReader objReader = new StreamReader(f, System.Text.Encoding.Default))
                                {
                                    fristsrt = objReader.ReadLine();
                                    twostr = objReader.ReadLine();
                                    objReader.Close();
                                    objReader.Dispose();
                                    ipadres = twostr.Substring(twostr.IndexOf(@"\\") + 2, twostr.Length - twostr.IndexOf(@"\\") - 2);
                                    fontstr = twostr.Substring(0, twostr.IndexOf(@"\\") + 2);
                                    backindex = System.Convert.ToInt32(twostr.IndexOf(@"\\") + 2);
                                    // Same split as above: the tail runs from the first backslash
                                    // after the old host.
                                    laststr = twostr.Substring(twostr.IndexOf(@"\", backindex));
                                    twostr = fontstr+ip + laststr;
                                    using (StreamWriter wrRam = new StreamWriter(f, false, Encoding.Default))
                                    {
                                        wrRam.WriteLine(fristsrt);
                                        wrRam.WriteLine(twostr);
                                        wrRam.Flush();
                                        wrRam.Close();
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception Exp)
            {
                // Logged with the same literal suffix as EditRamFiles and EditM3uFiles.
                using (StreamWriter sw = File.CreateText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + Exp.Message + "wefs234234df234s");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// pls文件修改
        /// </summary>
        /// <param name="path"></param>
        /// <param name="ip"></param>
        public static void EditM3uFiles(string path,string ip)
        {
            // Uses the same traversal as EditRamFiles, for the .pls files that CreateM3U and
            // SinglCreateM3u write.
            try
            {
                if (Directory.Exists(path))
                {
                    string[] driect = Directory.GetDirectories(path);

                    if (driect.Length > 0)
                    {
                        string allstr = "";
                        string ipadres = "";
                        string fontstr = "";
                        int backindex = 0;
                        string laststr = "";
                        foreach (string dir in driect)
                        {
                            string[] file = Directory.GetFiles(dir);
                            foreach (string f in file)
                            {
                                // Matches .pls in any letter case.
                                if (Path.GetExtension(f).ToLower() == ".pls")
                                {
                                    using (StreamReader objReader = new StreamReader(f, System.Text.Encoding.Default))
                                    {
                                        // Reads the single File1= line, so any further lines are
                                        // dropped on rewrite. An empty file gives null and throws
                                        // below.
                                        allstr = objReader.ReadLine();
                                        objReader.Close();
                                        objReader.Dispose();
                                        ipadres = allstr.Substring(allstr.IndexOf(@"\\") + 2, allstr.Length - allstr.IndexOf(@"\\")-2);
                                        // Keeps File1=\\, the part before the host.
                                        fontstr = allstr.Substring(0, allstr.IndexOf(@"\\")+2);
                                        backindex = System.Convert.ToInt32(allstr.IndexOf(@"\\")+2);
                                        // The tail starts at the first backslash after the host,
                                        // such as \D$\Movies\a.avi.
                                        laststr = allstr.Substring(allstr.IndexOf(@"\", backindex));
                                        allstr = fontstr + ip + laststr;
                                        using (StreamWriter wrRam = new StreamWriter(f, false, Encoding.Default))
                                        {
                                            wrRam.WriteLine(allstr);
                                            wrRam.Flush();
                                            wrRam.Close();
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // With no subfolders, the .pls files directly in path are edited.
                        string[] file = Directory.GetFiles(path);
                        string allstr = "";
                        string ipadres = "";
                        string fontstr = "";
                        int backindex = 0;
                        string laststr = "";
                        foreach (string f in file)
                        {
                            if (Path.GetExtension(f).ToLower() == ".pls")
                            {
                                using (StreamReader objReader = new StreamReader(f, System.Text.Encoding.Default))
                                {
                                    allstr = objReader.ReadLine();
                                    objReader.Close();
                                    objReader.Dispose();
                                    ipadres = allstr.Substring(allstr.IndexOf(@"\\") + 2, allstr.Length - allstr.IndexOf(@"\\")-2);
                                    fontstr = allstr.Substring(0, allstr.IndexOf(@"\\")+2);
                                    backindex = System.Convert.ToInt32(allstr.IndexOf(@"\\")+2);
                                    laststr = allstr.Substring(allstr.IndexOf(@"\", backindex));
                                    // The same host replacement as in the subfolder branch.
                                    allstr = fontstr+ip + laststr;
                                    using (StreamWriter wrRam = new StreamWriter(f, false, Encoding.Default))
                                    {
                                        wrRam.WriteLine(allstr);
                                        wrRam.Flush();
                                        wrRam.Close();
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception Exp)
            {
                // The failure is logged and the remaining .pls files are left as they were.
                using (StreamWriter sw = File.CreateText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + Exp.Message + "wefs234234df234s");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
    }
}
