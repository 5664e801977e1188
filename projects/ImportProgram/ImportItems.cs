/*
 * Moves movie records between folders, XML list files and two MySQL databases. CheckLocalMovieInfo
 * and CheckServerMovieInfo turn a name into a MovieInfo whose ChildMovie table maps integer keys
 * to saved file paths. AddMovieInfoByXml appends records or bare names under the movie root of an
 * XML file, which CreateXml creates first, and ImportDataFromXml or NotImportDataFromXml read that
 * file back into a DataTable. AddLocalMovieInfo inserts a movie with its album counts and child
 * rows, or, for a movie already stored, adds only the children that isYes and isJiShu do not find.
 * Write paths mostly log errors to DownloadError.log, while the lookups and readers throw.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Collections;

//这个是用来导入电影的类
namespace ImportProgram
{
    /// <summary>
    /// Holds no instance state; every member is static except isYes and isJiShu, which
    /// AddLocalMovieInfo reaches by creating a throwaway ImportItems instance for each child path.
    /// </summary>
    public class ImportItems
    {
        /// <summary>
        /// Shown in a message box by CreateXml(name, path) when the target folder does not exist;
        /// no file is created in that case.
        /// </summary>
        private const string message = "指定的文件夹不存在！";

        #region 创建XML文件
        /// <summary>
        /// 创建XML
        /// </summary>
        /// <param name="xmlName">XML文件名</param>
        /// <param name="path">路径</param>
        public static void CreateXml(string name,string path)
        {
            // Creates an XML file holding only an empty movie root, and only when the folder
            // exists and the file does not, so calling it again never overwrites entries that
            // AddMovieInfoByXml has already appended.
            try
            {
                // For any non-null folder JoinPath returns a non-empty string, so this test always
                // passes; a null folder throws inside JoinPath and is logged by the catch below.
                string filePath = JoinPath(name, path);
                if (!string.IsNullOrEmpty(filePath))
                {
                    // The folder test uses path, not filePath, so a missing folder shows the
                    // message box and the method returns without creating anything.
                    if (Directory.Exists(path))
                    {
                        if (!File.Exists(filePath))
                        {
                            // Indented output with one attribute per line keeps the file readable;
                            // the result is an XML declaration followed by an empty movie element,
                            // the root that AddMovieInfoByXml later finds with //movie and appends
                            // to.
                            XmlWriterSettings settings = new XmlWriterSettings();
                            settings.Indent = true;
                            settings.NewLineOnAttributes = true;
                            XmlWriter writer = XmlWriter.Create(filePath, settings);
                            writer.WriteStartDocument();
                            writer.WriteStartElement("movie");
                            writer.WriteEndElement();
                            writer.WriteEndDocument();
                            writer.Flush();
                            writer.Close();
                        }
                    }
                    else
                    {
                        MessageBox.Show(message);
                    }
                }                
            }
            catch (Exception ee)
            {
                // Errors are only appended, with a local timestamp, to DownloadError.log relative
                // to the current working directory; nothing is rethrown, so callers cannot tell
                // whether the file was created.
                using (StreamWriter sw = File.AppendText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "wefs234sdfd32assdfwdf23423234f");
                }
            }
        }
        #endregion

        //获取文件ID
        public static string getFildID(string moviename, string realname, string connectionString)
        {
            // Looks up the FileID stored in downloadNew for an exact MovieName and RealName pair,
            // both passed as query parameters.
            string theid = "";
            try
            {
                string sql = "select * from downloadNew where MovieName=?MovieName and RealName=?RealName";
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, sql, new MySqlParameter("?MovieName", moviename), new MySqlParameter("?RealName", realname)).Tables[0];
                // When several rows match, only the first one returned is used; no match gives an
                // empty string.
                if (dt.Rows.Count > 0)
                {
                    theid = dt.Rows[0]["FileID"].ToString();
                }
                else
                {
                    theid = "";
                }
            }
            catch (Exception ee)
            {
                // A query failure is logged and also yields an empty string, so callers get the
                // same result for a missing row and for a database error.
                using (StreamWriter sw = File.AppendText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "ImportItems.cs11111");
                }
                theid = "";
            }
            return theid;
        }

        #region 判断本地和服务器上的子影片是否注册:chd、jishu
        /// <summary>
        /// Reports whether childmovie already holds a row with this SavePath for this movie.
        /// </summary>
        public bool isYes(string path, string conn, string movieid)
        {
            try
            {
                bool biaozhi = false;
                // AddLocalMovieInfo passes the path with each backslash already doubled; inside
                // this quoted literal, MySQL's default escaping reads each pair back as one
                // backslash, so the comparison is made against the path as stored. Single quotes
                // in the path are backslash-escaped here, and the movie id goes through
                // EscapeString.
                string sql = "select * from childmovie where SavePath='" + path.Replace("'", "\\'") + "' and MovieID ='" + MySqlHelper.EscapeString(movieid) + "'";
                DataTable dt = MySqlHelper.ExecuteDataset(conn, sql).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    biaozhi = true;
                }
                else
                {
                    biaozhi = false;
                }
                return biaozhi;
            }
            catch
            {
                // Any exception, including a connection failure, is reported as not registered,
                // which makes AddLocalMovieInfo go on to the part-number check and possibly an
                // insert.
                return false;
            }
        }

        /// <summary>
        /// Reports whether the movie already has a child row with this PartNumber; callers pass the
        /// 80-character, space-padded form, so only rows stored with the same padding match.
        /// </summary>
        public bool isJiShu(string jishu, string conn, string movieid)
        {
            try
            {
                bool biaozhi = false;
                string sql = "select PartNumber from childmovie where PartNumber=?PartNumber and MovieID =?MovieID";
                DataTable dt = MySqlHelper.ExecuteDataset(conn, sql, new MySqlParameter("?PartNumber", jishu), new MySqlParameter("?MovieID", movieid)).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    biaozhi = true;
                }
               
                return biaozhi;
            }
            catch
            {
                // As with isYes, a failed query reads as false, so the caller goes on towards an
                // insert.
                return false;
            }
        }
        #endregion

        #region 重载CreateXml-将路径合并
        /// <summary>
        /// 重载CreateXml-将路径合并
        /// </summary>
        /// <param name="path"></param>
        public static void CreateXml(string path)
        {
            // Creates the same empty document as the two-argument overload, but from a full file
            // path and with no folder check: if the folder is missing, XmlWriter.Create throws and
            // the error is only logged. An existing file is left alone.
            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    if (!File.Exists(path))
                    {
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Indent = true;
                        settings.NewLineOnAttributes = true;
                        XmlWriter writer = XmlWriter.Create(path, settings);
                        writer.WriteStartDocument();
                        writer.WriteStartElement("movie");
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        writer.Flush();
                        writer.Close();
                    }
                }             
            }
            catch (Exception ee)
            {
                // Logged like the other overload; the caller continues, and its following Load
                // fails if no file was made.
                using (StreamWriter sw = File.AppendText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "wefs234sdfd32234sdfassdfwdf234f");
                }
            }
        }
        #endregion

        #region 组合路径
        /// <summary>
        /// 组合路径
        /// </summary>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string JoinPath(string name, string path)
        {
            // Joins folder and file name with exactly one backslash between them: ("list.xml",
            // @"C:\data") and ("list.xml", @"C:\data\") both give @"C:\data\list.xml". An empty
            // folder gives @"\list.xml", and a null folder throws NullReferenceException at
            // EndsWith.
            string filePath = string.Empty;
            if (path.EndsWith("\\"))
            {
                filePath = path + name;
            }
            else
            {
                filePath = path + "\\" + name;
            }
            return filePath;
        }

        #endregion

        #region 导入电影信息
        /// <summary>
        /// 导入电影名称:空连接
        /// </summary>
        /// <param name="name">电影名称</param>
        /// <param name="xmlName">XML文件名</param>
        /// <param name="xmlPath">XML文件地址</param>
        public static void AddMovieInfoByXml(string name, string xmlName, string xmlPath, string filePath)
        {
            // Appends an entry holding only the name and its source folder, a movieinfo element
            // wrapping a MovieName with a DirectoryPath attribute. The whole file is loaded,
            // changed and saved on every call, and no check is made for an entry with the same
            // name.
            try
            {
                string theXmlPath = JoinPath(xmlName, xmlPath);
                if (!string.IsNullOrEmpty(theXmlPath))
                {
                    // A missing file is created through CreateXml(name, path); if the folder does
                    // not exist, that shows a message instead, and the Load below then throws and
                    // is logged.
                    if (!File.Exists(theXmlPath))
                    {
                        CreateXml(xmlName, xmlPath);
                    }
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(theXmlPath);
                    // //movie finds the first movie element anywhere in the file; if the file has
                    // none, rootNode is null, AppendChild throws, and nothing is saved.
                    XmlNode rootNode = xmlDoc.SelectSingleNode("//movie");

                    XmlNode movieInfoNode = xmlDoc.CreateElement("movieinfo");
                    rootNode.AppendChild(movieInfoNode);

                    XmlElement movieName = xmlDoc.CreateElement("MovieName");
                    movieName.SetAttribute("DirectoryPath", filePath);
                    movieName.InnerText = name;
                    movieInfoNode.AppendChild(movieName);

                    xmlDoc.Save(theXmlPath);
                }               
            }
            catch (Exception ee)
            {
                // The error is logged and swallowed, so the caller cannot tell whether the entry
                // was written.
                using (StreamWriter sw = File.AppendText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "wefs234sdfd32assdfwdf2234sdf34f");
                }
            }
        }
        /// <summary>
        /// 导入文件名称和标记:不含电影信息
        /// </summary>
        /// <param name="name">文件名称</param>
        /// <param name="stateName">标记</param>
        /// <param name="xmlName">XML文件名</param>
        /// <param name="xmlPath">XML文件地址</param>
        public static void AddMovieInfoByXml(string name, string stateName, string xmlName, string xmlPath, string filePath)
        {
            // Works like the name-only overload, plus a State element carrying stateName, appended
            // after MovieName.
            try
            {
                string theXmlPath = JoinPath(xmlName, xmlPath);
                if (!string.IsNullOrEmpty(theXmlPath))
                {
                    if (!File.Exists(theXmlPath))
                    {
                        CreateXml(xmlName, xmlPath);
                    }

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(theXmlPath);
                    XmlNode rootNode = xmlDoc.SelectSingleNode("//movie");

                    // Unlike the other two overloads, this wrapper is named movieInfo; XML names
                    // are case-sensitive, so the //movie//movieinfo path in DeleteMovieInfoByXml
                    // does not select these entries, while the two readers at the end of the class
                    // take every child of the root, whatever its name.
                    XmlNode movieInfoNode = xmlDoc.CreateElement("movieInfo");
                    rootNode.AppendChild(movieInfoNode);

                    XmlElement movieName = xmlDoc.CreateElement("MovieName");
                    movieName.SetAttribute("DirectoryPath", filePath);
                    movieName.InnerText = name;
                    XmlElement state = xmlDoc.CreateElement("State");
                    state.InnerText = stateName;

                    movieInfoNode.AppendChild(movieName);
                    movieInfoNode.AppendChild(state);

                    xmlDoc.Save(theXmlPath);
                }       
            }
            catch (Exception ee)
            {
                using (StreamWriter sw = File.AppendText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "wefs234sdfd32assdfwdf2341df234f");
                }
            }
        }

        /// <summary>
        /// 导入电影信息
        /// </summary>
        /// <param name="mi"></param>
        /// <param name="xmlName"></param>
        /// <param name="xmlPath"></param>
        /// <param name="filePath"></param>
        public static void AddMovieInfoByXml(MovieInfo mi, string xmlName, string xmlPath, string filePath)
        {
            // Writes a full MovieInfo as one movieinfo entry. When the movie already has known
            // child files, it also lists every file now in filePath as numbered SavePath entries
            // and adds those files to mi.ChildMovie.
            try
            {
                string theXmlPath = JoinPath(xmlName, xmlPath);
                if (!string.IsNullOrEmpty(theXmlPath))
                {
                    if (!File.Exists(theXmlPath))
                    {
                        // This overload creates the file from the joined path, so no folder check
                        // or message box happens; a missing folder shows up as a logged exception
                        // at Load.
                        CreateXml(theXmlPath);
                    }

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(theXmlPath);
                    XmlNode rootNode = xmlDoc.SelectSingleNode("//movie");
                    XmlNode movieInfoNode = xmlDoc.CreateElement("movieinfo");
                    rootNode.AppendChild(movieInfoNode);


                    #region 电影信息生成
                    // Elements are written in a fixed order and ImportDataFromXml matches them by
                    // name, so renaming one here needs the same change in its switch.
                    XmlElement movieId = xmlDoc.CreateElement("MovieId");
                    movieId.InnerText = mi.MovieId.ToString();
                    movieInfoNode.AppendChild(movieId);

                    XmlElement movieName = xmlDoc.CreateElement("MovieName");
                    movieName.SetAttribute("DirectoryPath", filePath);
                    movieName.InnerText = mi.MovieName;
                    movieInfoNode.AppendChild(movieName);

                    XmlElement movieOtherName = xmlDoc.CreateElement("MovieOtherName");
                    movieOtherName.InnerText = mi.MovieOtherName;
                    movieInfoNode.AppendChild(movieOtherName);

                    XmlElement movieClassID = xmlDoc.CreateElement("MovieClassID");
                    movieClassID.InnerText = mi.MovieClassId.ToString();
                    movieInfoNode.AppendChild(movieClassID);

                    XmlElement movieAreaID = xmlDoc.CreateElement("MovieAreaID");
                    movieAreaID.InnerText = mi.MovieAreaId.ToString();
                    movieInfoNode.AppendChild(movieAreaID);

                    XmlElement movieLanguageID = xmlDoc.CreateElement("MovieLanguageID");
                    movieLanguageID.InnerText = mi.MovieLanguageId.ToString();
                    movieInfoNode.AppendChild(movieLanguageID);

                    XmlElement movieRecommendLevel = xmlDoc.CreateElement("MovieRecommendLevel");
                    movieRecommendLevel.InnerText = mi.MovieRecommendLevel.ToString();
                    movieInfoNode.AppendChild(movieRecommendLevel);

                    XmlElement movieDirector = xmlDoc.CreateElement("MovieDirector");
                    movieDirector.InnerText = mi.MovieDirector;
                    movieInfoNode.AppendChild(movieDirector);

                    XmlElement moviePlayer = xmlDoc.CreateElement("MoviePlayer");
                    moviePlayer.InnerText = mi.MoviePlayer;
                    movieInfoNode.AppendChild(moviePlayer);

                    XmlElement movieDefinition = xmlDoc.CreateElement("MovieDefinition");
                    movieDefinition.InnerText = mi.MovieDefinition;
                    movieInfoNode.AppendChild(movieDefinition);

                    XmlElement movieBrief = xmlDoc.CreateElement("MovieBrief");
                    movieBrief.InnerText = mi.MovieBrief;
                    movieInfoNode.AppendChild(movieBrief);

                    XmlElement movieSize = xmlDoc.CreateElement("MovieSize");
                    movieSize.InnerText = mi.MovieSize.ToString();
                    movieInfoNode.AppendChild(movieSize);

                    XmlElement movieJoinTime = xmlDoc.CreateElement("MovieJoinTime");
                    movieJoinTime.InnerText = mi.MovieJoinTime;
                    movieInfoNode.AppendChild(movieJoinTime);

                    XmlElement torrent = xmlDoc.CreateElement("Torrent");
                    // Torrent bytes are turned into text with Encoding.Default, the platform's
                    // default code page; when Torrent is null, the element is written empty.
                    if (mi.Torrent != null)
                    {
                        torrent.InnerText = Encoding.Default.GetString(mi.Torrent);
                    }

                    movieInfoNode.AppendChild(torrent);

                    XmlElement moviePlacard = xmlDoc.CreateElement("MoviePlacard");
                    moviePlacard.InnerText = mi.MoviePlacard;
                    movieInfoNode.AppendChild(moviePlacard);

                    // DirectoryPath starts empty; SavePath children are added below only when
                    // ChildMovie already has entries, otherwise it stays an empty element.
                    XmlElement directoryPath = xmlDoc.CreateElement("DirectoryPath");
                    movieInfoNode.AppendChild(directoryPath);

                    XmlElement albumIDs = xmlDoc.CreateElement("albumIDs");
                    albumIDs.InnerText = mi.AlbumIDs;
                    movieInfoNode.AppendChild(albumIDs);

                    XmlElement movieClassID1 = xmlDoc.CreateElement("movieClassID1");
                    movieClassID1.InnerText = mi.MovieClassID1.ToString();
                    movieInfoNode.AppendChild(movieClassID1);

                    // If mi.ChildMovie is null, GetEnumerator throws here and the catch logs it,
                    // so the file is not saved at all.
                    Hashtable hashTable = mi.ChildMovie;
                    IDictionaryEnumerator idicEnumerator = hashTable.GetEnumerator();
                    if (hashTable.Count > 0)
                    {
                        // Finds the largest existing key, starting from 0; every key must convert
                        // to int, or Convert.ToInt32 throws. CheckLocalMovieInfo and
                        // CheckServerMovieInfo number child paths from 0 to n−1, so with three
                        // known parts the maximum is 2.
                        int maxvalue = 0;
                        while (idicEnumerator.MoveNext())
                        {
                            int key = Convert.ToInt32(idicEnumerator.Key.ToString());
                            if (maxvalue < key)
                            {
                                maxvalue = key;
                            }
                        }

                        // Every file directly in filePath is taken, whatever its type, and
                        // subfolders are not searched; the order is whatever Directory.GetFiles
                        // returns.
                        string[] files = Directory.GetFiles(filePath);

                        foreach (string file in files)
                        {
                            // Numbering continues after the maximum: with a maximum of 2 and two
                            // files in the folder, they get PartNumber 3 and 4. Keys above the
                            // maximum never collide, so Hashtable.Add cannot fail on a duplicate
                            // key, but a file already present in ChildMovie under an older key is
                            // added again under a new one.
                            maxvalue = maxvalue + 1;
                            XmlElement savePath = xmlDoc.CreateElement("SavePath");
                            savePath.InnerText = file;
                            savePath.SetAttribute("PartNumber", Convert.ToString(maxvalue));
                            directoryPath.AppendChild(savePath);
                            // This changes the caller's MovieInfo, so a later AddLocalMovieInfo
                            // call with the same object also sees these files.
                            mi.ChildMovie.Add(maxvalue, file);

                        }
                    }
                    #endregion
                    xmlDoc.Save(theXmlPath);
                }
            }
            catch (Exception ee)
            {
                using (StreamWriter sw = File.AppendText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "wefs234sdfd32a234sdfssdfwdf234f");
                }
            }
        }

        #endregion

        #region 删除目录
        /// <summary>
        /// Removes a folder only when it exists and is empty: Directory.Delete without the
        /// recursive flag throws for a folder with contents, and that is only logged. An empty
        /// string shows a message box; a null path throws at path.Length and is logged.
        /// </summary>
        private static void DeleteDirectory(string path)
        {
            try
            {
                if (path.Length>0)
                {
                    if (Directory.Exists(path))
                    {
                        Directory.Delete(path);
                    }
                }
                else
                {
                    MessageBox.Show("目录不存在！");
                }
            }
            catch (Exception ee)
            {
                using (StreamWriter sw = File.AppendText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "wefs234sdfd32234sdfassdfwdf234f");
                }
            }

        }
        #endregion

        #region 删除节点
        /// <summary>
        /// 删除节点
        /// </summary>
        /// <param name="name">英文名</param>
        /// <param name="xmlName">XML文件名</param>
        /// <param name="b">是否删除源文件</param>
        /// <param name="xmlPath"></param>
        public static void DeleteMovieInfoByXml(string name, string xmlName, bool b, string xmlPath)
        {
            // Removes the first movieinfo entry whose trimmed MovieName equals the trimmed name
            // and, when b is true, also tries to delete the folder named in that entry's
            // DirectoryPath attribute. The file is saved even when nothing matched, and a missing
            // file is silently skipped.
            try
            {
                string theXmlPath = JoinPath(xmlName, xmlPath);
                string path = string.Empty;
                if (!string.IsNullOrEmpty(theXmlPath))
                {
                    if (File.Exists(theXmlPath))
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.Load(theXmlPath);
                        // Candidates are MovieName elements at any depth below movieinfo elements,
                        // which are themselves at any depth below movie.
                        XmlNodeList nodeList = xmlDoc.SelectNodes("//movie//movieinfo//MovieName");
                        foreach (XmlNode node in nodeList)
                        {
                            if (node.InnerText.Trim() == name.Trim())
                            {
                                // The attribute is read before removal; if the matched MovieName
                                // has no DirectoryPath attribute, this throws, the catch logs it,
                                // and the file is not saved.
                                path = node.Attributes["DirectoryPath"].InnerText;
                                // node.ParentNode is the movieinfo wrapper and its parent is the
                                // movie root, so the whole entry is removed, not just the name.
                                node.ParentNode.ParentNode.RemoveChild(node.ParentNode);
                                if (b)
                                {
                                    // The folder deletion runs before Save; DeleteDirectory
                                    // catches its own errors, so a folder that cannot be deleted
                                    // still lets the entry removal be saved.
                                    DeleteDirectory(path);
                                }
                                // Only the first match is removed; further entries with the same
                                // name stay in the file.
                                break;
                            }
                        }
                        xmlDoc.Save(theXmlPath);
                    }
                }               
            }
            catch (Exception ee)
            {
                using (StreamWriter sw = File.AppendText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "wefs234sdfd32assdfw234sdf1df234f");
                }

            }

        }

        #endregion

        #region 判断所选类型是否支持
        /// <summary>
        /// 判断所选类型是否支持
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool CheckMovieFileType(string filePath)
        {
            // Path.GetExtension keeps the dot, so ".MKV" becomes ".mkv"; a path with no extension
            // gives an empty string and returns false. A bare extension also works, because
            // GetExtension(".mkv") is ".mkv".
            string fileExtension = Path.GetExtension(filePath).ToLower();
            string movieExt = "rm|rmvb|wav|mpg|mpeg|mpv|mps|m2v|m1v|mpe|mpa|avi|mp4|m4e|asf|asx|wm|wmx|mkv|3gp|mov|wmv|ts|dat|vob|m2ts|flv|tp|";
            // A length above 2 means at least two characters after the dot, so ".ts" (length 3) is
            // tested, while a one-letter extension such as ".m" is rejected.
            if (fileExtension.Length>2)
            {
                // Strips the dot and runs a plain substring search on the list: "mkv" is found and
                // returns true, while "txt" is not found and returns false.
                if (movieExt.IndexOf(fileExtension.Substring(1,fileExtension.Length-1)) >= 0)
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
        #endregion

        #region 检查本地数据库信息
        /// <summary>
        /// 查找本地库MySQL数据中的电影信息并形成一个Hashtable哈希表返回给调用者
        /// </summary>
        /// <param name="list">网页上提交数据表列</param>
        /// <param name="connectionString">本地库连接字符串</param>
        /// <returns>返回回来的结果集的哈希表</returns>
        public static Hashtable CheckLocalMovieInfo(List<string> list, string connectionString)
        {
            // Builds one MovieInfo per submitted entry, keyed by the name used for lookup, and
            // fills it from the local movie table when a row with that exact MovieName exists.
            // Nothing here catches exceptions, so a database failure or a NULL in a converted
            // column reaches the caller and ends the whole batch.
            Hashtable hashTable = new Hashtable();//新建一个哈希表用来写入返回的数据
            //以下循环用来执行多个提交的文件或文件夹
            foreach (string s in list)
            {
                MovieInfo mi = new MovieInfo();//创建一个实体类用于放入返回的信息
                string fileName = s;//文件名称

                //判断传入的文件类型是否支持
                string ext = Path.GetExtension(s);
                // Only the extension is passed; CheckMovieFileType extracts it again, which leaves
                // it unchanged, while mi.Extension keeps its original case.
                if (CheckMovieFileType(Path.GetExtension(s)))
                {
                    mi.IsFile = true;//这说明这个文件是一个合法的视频文件
                    mi.Extension = ext;//获取文件类型，给出后缀文件名
                    // Only a supported movie file loses its folder and extension, so
                    // @"D:\in\Film.mkv" is looked up as "Film"; any other entry, such as a folder
                    // path, is looked up exactly as given.
                    fileName = Path.GetFileNameWithoutExtension(s);//获取不包含路径的文件名
                }
                else
                {
                    mi.IsFile = false;
                    mi.Extension = string.Empty;
                }

                //查询本地库中的电影信息。和MySQL相连接，获取数据库中对应的数据。
                string sql = "select MovieAreaID,MovieBrief,MovieClassID,MovieDefinition,MovieDirector,MovieID,MovieJoinTime,MovieLanguageID,MovieName,MovieOtherName,MoviePlacard,MoviePlayer,MovieRecommendLevel,MovieSize,Torrent,MovieSN,FromClient,MovieAge,Recommended,ClassicFilms,HitCount,MonthHit,albumIDs,movieClassID1 from movie where MovieName=?MovieName";
                // When several movies share the name, only the first row returned is used.
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, sql, new MySqlParameter("?MovieName", fileName)).Tables[0];//按上一条语句执行SQL语句，将结果存放到一个数据集里面。
                if (dt.Rows.Count > 0)//如果这个数据集合中有值，就填充电影信息。
                {               
                    mi.MovieAreaId = Convert.ToInt32(dt.Rows[0]["MovieAreaID"]);
                    mi.MovieBrief = dt.Rows[0]["MovieBrief"].ToString();
                    // MovieClassId is read from column MovieClassID1, and MovieClassID1, further
                    // down, from column MovieClassID.
                    mi.MovieClassId = Convert.ToInt32(dt.Rows[0]["MovieClassID1"]);
                    mi.MovieDefinition = dt.Rows[0]["MovieDefinition"].ToString();
                    mi.MovieDirector = dt.Rows[0]["MovieDirector"].ToString();
                    mi.MovieId = dt.Rows[0]["MovieID"].ToString();
                    // A DataRow field is never null, only DBNull, so the DBNull test is the one
                    // that matters: a NULL join time leaves MovieJoinTime unset, and any other
                    // value is stored as text in yyyy-MM-dd HH:mm:ss form.
                    if (dt.Rows[0]["MovieJoinTime"] != null && dt.Rows[0]["MovieJoinTime"] != DBNull.Value)
                    {
                        mi.MovieJoinTime = Convert.ToDateTime(dt.Rows[0]["MovieJoinTime"]).ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    // These Convert calls throw InvalidCastException on a NULL column.
                    mi.MovieLanguageId = Convert.ToInt32(dt.Rows[0]["MovieLanguageID"]);
                    mi.MovieName = dt.Rows[0]["MovieName"].ToString();
                    mi.MovieOtherName = dt.Rows[0]["MovieOtherName"].ToString();
                    mi.MoviePlacard = dt.Rows[0]["MoviePlacard"].ToString();
                    mi.MoviePlayer = dt.Rows[0]["MoviePlayer"].ToString();
                    mi.MovieRecommendLevel = Convert.ToInt32(dt.Rows[0]["MovieRecommendLevel"]);
                    mi.MovieSize = Convert.ToDecimal(dt.Rows[0]["MovieSize"]);
                    // The as cast yields null for a NULL Torrent instead of throwing.
                    mi.Torrent = dt.Rows[0]["Torrent"] as byte[];
                    mi.MovieSN = Convert.ToInt32(dt.Rows[0]["MovieSN"]);
                    mi.FromClient = Convert.ToBoolean(dt.Rows[0]["FromClient"]);
                    mi.MovieAge = Convert.ToInt32(dt.Rows[0]["MovieAge"]);
                    mi.Recommended = Convert.ToBoolean(dt.Rows[0]["Recommended"]);
                    mi.ClassicFilms = Convert.ToBoolean(dt.Rows[0]["ClassicFilms"]);
                    mi.HitCount = Convert.ToInt32(dt.Rows[0]["HitCount"]);
                    mi.MonthHit = Convert.ToInt32(dt.Rows[0]["MonthHit"]);
                    mi.AlbumIDs = dt.Rows[0]["albumIDs"].ToString();
                    mi.MovieClassID1 = Convert.ToInt32(dt.Rows[0]["MovieClassID"]);

                    string sql2 = "select * from childmovie where MovieID=?MovieID";
                    // Child rows are found by the MovieID of the matched movie row.
                    DataTable dt2 = MySqlHelper.ExecuteDataset(connectionString, sql2, new MySqlParameter("?MovieID", dt.Rows[0]["MovieID"].ToString())).Tables[0];
                    if (dt2.Rows.Count > 0)
                    {
                        // Child paths are keyed 0, 1, 2 and so on in row order; AddMovieInfoByXml
                        // relies on these integer keys to number newly found files after the
                        // largest one. With no child rows, ChildMovie is not assigned here and
                        // keeps whatever MovieInfo starts with.
                        Hashtable theHashtable = new Hashtable();
                        for (int i = 0; i < dt2.Rows.Count; i++)
                        {
                            theHashtable.Add(i, dt2.Rows[i]["SavePath"].ToString());
                        }
                        mi.ChildMovie = theHashtable;
                    }
                    // IsNull is set to false only on a match; an unmatched entry keeps MovieInfo's
                    // initial IsNull value.
                    mi.IsNull = false;

                }
                // Entries that reduce to the same name, such as "a.mkv" and "a.avi" both becoming
                // "a", keep only the first MovieInfo; later ones are dropped without notice.
                if (!hashTable.ContainsKey(fileName))
                {
                    hashTable.Add(fileName, mi);
                }
                
            }
            return hashTable;
        }
        #endregion

        #region 检查服务器数据库信息
        /// <summary>
        /// 查询服务器MySql数据库中的信息:没有分页
        /// </summary>
        /// <param name="name">电影中文名称</param>
        /// <param name="connectionString">服务器库连接字符串</param>
        /// <returns>返回电影信息实体</returns>
        public static MovieInfo CheckServerMovieInfo(string name, string connectionString)
        {
            //这个方法是用来检查同一部电影是否重复的，MovieName是才是完整的名称列
            MovieInfo mi = new MovieInfo();
            // Works in two steps: the moviename table maps the exact full name to a MovieId, then
            // movieinfo is read with that id as Id. If either step finds nothing, the freshly made
            // MovieInfo is returned untouched.
            string sql = "select MovieId from moviename where MovieName=?MovieName";
            DataTable dt = MySqlHelper.ExecuteDataset(connectionString, sql, new MySqlParameter("?MovieName", name)).Tables[0];//初始是记录查询影片是否已经存在
            if (dt.Rows.Count > 0)
            {
                string sql2 = "select MovieAreaId,MovieBrief,MovieClassId,MovieDefinition,MovieDirector,Id,MovieJoinTime,MovieLanguageId,MovieName,MovieOtherName,MoviePlacard,MoviePlayer,MovieRecommendLevel,MovieSize,Torrent,MovieSN,FromClient,MovieAge,Recommended,ClassicFilms,albumIDs,MovieClassId1 from movieinfo where Id=?Id";
                // If the name appears more than once in moviename, only the first MovieId is used.
                DataTable dt2 = MySqlHelper.ExecuteDataset(connectionString, sql2, new MySqlParameter("?Id", dt.Rows[0]["MovieID"].ToString())).Tables[0];
                if (dt2.Rows.Count > 0)
                {
                    mi.MovieAreaId = Convert.ToInt32(dt2.Rows[0]["MovieAreaId"]);
                    mi.MovieBrief = dt2.Rows[0]["MovieBrief"].ToString();

                    // As in the local lookup, MovieClassId comes from column MovieClassId1, and
                    // MovieClassID1 comes from column MovieClassId.
                    mi.MovieClassId = Convert.ToInt32(dt2.Rows[0]["MovieClassId1"]);

                    mi.MovieDefinition = dt2.Rows[0]["MovieDefinition"].ToString();
                    mi.MovieDirector = dt2.Rows[0]["MovieDirector"].ToString();
                    mi.MovieId = dt2.Rows[0]["Id"].ToString();
                    // There is no DBNull test here, so a NULL join time makes Convert.ToDateTime
                    // throw; nothing in this method catches, so the caller gets the exception.
                    mi.MovieJoinTime = Convert.ToDateTime(dt2.Rows[0]["MovieJoinTime"]).ToString("yyyy-MM-dd HH:mm:ss");
                    mi.MovieLanguageId = Convert.ToInt32(dt2.Rows[0]["MovieLanguageId"]);
                    mi.MovieName = dt2.Rows[0]["MovieName"].ToString();
                    mi.MovieOtherName = dt2.Rows[0]["MovieOtherName"].ToString();
                    mi.MoviePlacard = dt2.Rows[0]["MoviePlacard"].ToString();
                    mi.MoviePlayer = dt2.Rows[0]["MoviePlayer"].ToString();
                    mi.MovieRecommendLevel = Convert.ToInt32(dt2.Rows[0]["MovieRecommendLevel"]);
                    mi.MovieSize = Convert.ToDecimal(dt2.Rows[0]["MovieSize"]);
                    mi.Torrent = dt2.Rows[0]["Torrent"] as byte[];
                    mi.MovieSN = Convert.ToInt32(dt2.Rows[0]["MovieSN"]);
                    mi.FromClient = Convert.ToBoolean(dt2.Rows[0]["FromClient"]);
                    mi.MovieAge = Convert.ToInt32(dt2.Rows[0]["MovieAge"]);
                    mi.Recommended = Convert.ToBoolean(dt2.Rows[0]["Recommended"]);
                    mi.ClassicFilms = Convert.ToBoolean(dt2.Rows[0]["ClassicFilms"]);
                    // HitCount and MonthHit are not selected on this side and keep their initial
                    // values.
                    mi.AlbumIDs = dt2.Rows[0]["AlbumIDs"].ToString();
                    mi.MovieClassID1 = Convert.ToInt32(dt2.Rows[0]["MovieClassId"]);

                    string sql3 = "select * from childmovie where MovieID=?MovieID";
                    // Child rows come from childmovie by the movieinfo Id and are numbered from 0,
                    // the same way as in CheckLocalMovieInfo.
                    DataTable dt3 = MySqlHelper.ExecuteDataset(connectionString, sql3, new MySqlParameter("?MovieID", dt2.Rows[0]["Id"].ToString())).Tables[0];
                    if (dt3.Rows.Count > 0)
                    {
                        Hashtable theHashtable = new Hashtable();
                        for (int i = 0; i < dt3.Rows.Count; i++)
                        {
                            theHashtable.Add(i, dt3.Rows[i]["SavePath"].ToString());
                        }
                        mi.ChildMovie = theHashtable;
                    }
                    mi.IsNull = false;//电影信息已存在
                    return mi;
                }
            }

            return mi;
        }
        #endregion

        #region 处理特殊字符'-\$


        public static string Encode(string chr)
        {
            // Null or empty input gives an empty string.
            if (string.IsNullOrEmpty(chr))
            {
                return "";
            }
            else
            {
                // Backslashes are doubled first, so the backslashes added afterwards for quotes
                // and dollar signs are not doubled again: a'b\c becomes a\'b\\c, and 5$ becomes
                // 5\$.
                chr = chr.Replace(@"\", @"\\");
                chr = chr.Replace("'", "\\'");
                chr = chr.Replace("\"", "\\\"");
                chr = chr.Replace("$", "\\$");
                return chr;
            }
        }
        #endregion
        #region 加入本地库指定NEW
        /// <summary>
        /// 加入本地的MySql数据库
        /// </summary>
        /// <param name="mi"></param>
        /// <param name="connectionString"></param>
        /// <param name="o"></param>
        public static void AddLocalMovieInfo(MovieInfo mi, string connectionString,object o)
        {
            // Either fills in missing child rows for a movie already in the local movie table, or
            // inserts the movie, updates its albums and inserts all its children. Each statement
            // runs on its own through MySqlHelper with no transaction, so work done before a
            // failure stays in the database.
            try
            {
                string sql = "select count(movieid) from movie where movieid=?movieid";
                int retval = 0;
                try
                {
                    // If the count query fails, the error goes to a log named after o in the
                    // program folder, and retval stays 0, so the method goes on to try a fresh
                    // insert.
                    retval = Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString, sql, new MySqlParameter("?movieid", mi.MovieId)));
                }catch(Exception ee)
                {
                    // o.ToString() names the log file, so a null o throws here, and the outer
                    // catch logs that exception instead.
                    using(StreamWriter sw = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log"))
                    {
                        sw.WriteLine(DateTime.Now.ToString()+" 入本地库："+ee.Message);
                        sw.Flush();
                        sw.Close();
                    }
                }
                // For an existing movie, only child rows are added; the movie row itself is not
                // updated.
                if(retval>0)
                {
                    Hashtable hashTable = mi.ChildMovie;//获取一个哈希表作为更新依据
                    string theMovieId = mi.MovieId;
                    IDictionaryEnumerator idicEnumerator = hashTable.GetEnumerator();
                    if (hashTable.Count > 0)
                    {
                        while (idicEnumerator.MoveNext())
                        {
                            // The doubled backslashes serve the quoted literal in isYes and are
                            // used only in that call and in the duplicate log line; the insert
                            // below stores the original path.
                            string strpath = idicEnumerator.Value.ToString().Replace(@"\", @"\\");
                            // Any failure for one child, including inside isYes or isJiShu, is
                            // swallowed by the empty catch, and the loop moves on to the next
                            // path.
                            try
                            {
                                ImportItems item = new ImportItems();
                                // A path already registered for this movie is skipped without
                                // logging.
                                if (!item.isYes(strpath, connectionString, theMovieId))
                                {
                                    // The part number is the file name without its last extension:
                                    // @"D:\films\X\02.mkv" gives "02", which PadLeft turns into 78
                                    // spaces followed by "02"; names of 80 characters or more are
                                    // left unpadded.
                                    string partNumber = idicEnumerator.Value.ToString();
                                    string[] spans = partNumber.Split('\\');
                                    partNumber = spans[spans.Length - 1].ToString();
                                    // A file name without a dot makes LastIndexOf return -1 and
                                    // Remove throw; the empty catch then skips that file without
                                    // notice.
                                    partNumber = partNumber.Remove(partNumber.LastIndexOf("."));
                                    string partNumber1 = partNumber.PadLeft(80, ' ');
                                    // The padded part number must be new for this movie; a second
                                    // file with the same name in another folder is only written to
                                    // 导入记录.log in the program folder.
                                    if (!item.isJiShu(partNumber1, connectionString, theMovieId))
                                    {
                                        string sql1 = "insert into childmovie(PartNumber,SavePath,MovieID,FileID) values(?PartNumber,?SavePath,?MovieID,'')";
                                        MySqlHelper.ExecuteNonQuery(connectionString, sql1, new MySqlParameter("?PartNumber", partNumber1),
                                            new MySqlParameter("?SavePath", idicEnumerator.Value.ToString()), new MySqlParameter("?MovieID", theMovieId));
                                    } 
                                    else
                                    {
                                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\导入记录.log"))
                                        {
                                            sw.WriteLine(DateTime.Now.ToString() + " " + mi.MovieName + "-" + strpath + "重复了,,,,,,,,,,,,,,,,,,,,,");
                                            sw.Flush();
                                            sw.Close();
                                        }
                                    }                             
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }else
                {
                    #region 影片总数据插入
                    

                    // For a new movie, the insert lists 27 columns and 27 placeholders; each
                    // placeholder needs a parameter of the same name in spt, so adding a column
                    // means changing the SQL, the array size, the definitions and the values
                    // together.
                    string pt = "insert into movie(MovieId,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector," +
                     "MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,MoviePlacard,Torrent,MovieSN,FromClient,FilePath,MovieAge,Recommended,ClassicFilms," +
                     "HitCount,MonthHit,albumIDs,movieClassID1,tags,tagstime)   values(?MovieId,?MovieName,?MovieOtherName,?MovieClassId,?MovieAreaId" +
                     ",?MovieLanguageId,?MovieRecommendLevel,?MovieDirector,?MoviePlayer,?MovieDefinition," +
                     "?MovieBrief,?MovieSize,?MovieJoinTime,?MoviePlacard,?Torrent,?MovieSN,?FromClient,?FilePath,?MovieAge,?Recommended,?ClassicFilms,?HitCount,?MonthHit,?albumIDs,?movieClassID1,?tags,?tagstime)";
                    MySqlParameter[] spt = new MySqlParameter[27];
                    spt[0] = new MySqlParameter("?MovieId", MySqlDbType.VarChar,50);
                    spt[1] = new MySqlParameter("?MovieName", MySqlDbType.VarChar,200);
                    spt[2] = new MySqlParameter("?MovieOtherName", MySqlDbType.VarChar,200);
                    spt[3] = new MySqlParameter("?MovieClassId", MySqlDbType.Int32);
                    spt[4] = new MySqlParameter("?MovieAreaId", MySqlDbType.Int32);
                    spt[5] = new MySqlParameter("?MovieLanguageId", MySqlDbType.Int32);
                    spt[6] = new MySqlParameter("?MovieRecommendLevel", MySqlDbType.Int32);
                    spt[7] = new MySqlParameter("?MovieDirector", MySqlDbType.VarChar,200);
                    spt[8] = new MySqlParameter("?MoviePlayer", MySqlDbType.VarChar,400);
                    spt[9] = new MySqlParameter("?MovieDefinition", MySqlDbType.VarChar,50);
                    spt[10] = new MySqlParameter("?MovieBrief", MySqlDbType.Text);
                    spt[11] = new MySqlParameter("?MovieSize", MySqlDbType.Int32);
                    spt[12] = new MySqlParameter("?MovieJoinTime", MySqlDbType.DateTime);
                    spt[13] = new MySqlParameter("?MoviePlacard", MySqlDbType.VarChar,500);
                    spt[14] = new MySqlParameter("?Torrent", MySqlDbType.Blob);
                    spt[15] = new MySqlParameter("?MovieSN", MySqlDbType.Int32);
                    spt[16] = new MySqlParameter("?FromClient", MySqlDbType.Bit);
                    spt[17] = new MySqlParameter("?FilePath", MySqlDbType.VarChar,200);
                    spt[18] = new MySqlParameter("?MovieAge", MySqlDbType.Int32);
                    spt[19] = new MySqlParameter("?Recommended", MySqlDbType.Bit);
                    spt[20] = new MySqlParameter("?ClassicFilms", MySqlDbType.Bit);
                    spt[21] = new MySqlParameter("?HitCount", MySqlDbType.Int32);
                    spt[22] = new MySqlParameter("?MonthHit", MySqlDbType.Int32);
                    spt[23] = new MySqlParameter("?albumIDs", MySqlDbType.VarChar,500);
                    spt[24] = new MySqlParameter("?movieClassId1", MySqlDbType.Int32);
                    spt[25] = new MySqlParameter("?tags", MySqlDbType.VarChar,500);
                    spt[26] = new MySqlParameter("?tagstime", MySqlDbType.VarChar,50);
                    

                    spt[0].Value = mi.MovieId;
                    spt[1].Value = mi.MovieName;
                    spt[2].Value = mi.MovieOtherName;
                    spt[3].Value = mi.MovieClassId;
                    spt[4].Value = mi.MovieAreaId;
                    spt[5].Value = mi.MovieLanguageId;
                    spt[6].Value = mi.MovieRecommendLevel;
                    spt[7].Value = mi.MovieDirector;
                    spt[8].Value = mi.MoviePlayer;
                    spt[9].Value = mi.MovieDefinition;
                    spt[10].Value = mi.MovieBrief;
                    spt[11].Value = mi.MovieSize;
                    spt[12].Value = mi.MovieJoinTime;
                    spt[13].Value = mi.MoviePlacard;
                    spt[14].Value = mi.Torrent;
                    spt[15].Value = mi.MovieSN;
                    spt[16].Value = mi.FromClient;
                    spt[17].Value = mi.FilePath;
                    spt[18].Value = mi.MovieAge;
                    spt[19].Value = mi.Recommended;
                    spt[20].Value = mi.ClassicFilms;
                    spt[21].Value = mi.HitCount;
                    spt[22].Value = mi.MonthHit;
                    spt[23].Value = mi.AlbumIDs;
                    spt[24].Value = mi.MovieClassID1;
                    spt[25].Value = mi.Tags;
                   // An empty TagsTime is replaced with a fixed default on mi itself before
                   // parsing; any other text must parse as a date, or Convert.ToDateTime throws
                   // and the outer catch logs it before the movie insert. The value is sent
                   // normalised to yyyy-MM-dd HH:mm:ss.
                   if (mi.TagsTime.ToString()=="")
                    {
                        mi.TagsTime = "2000-01-01 00:00:00";
                    }
                   spt[26].Value = Convert.ToDateTime(mi.TagsTime).ToString("yyyy-MM-dd HH:mm:ss");

                    try
                    {
                        // The movie insert commits on its own, so a later failure in this method
                        // does not undo it.
                        MySqlHelper.ExecuteNonQuery(connectionString, pt, spt);
                    }
                    catch (Exception ee)
                    {
                        // The failure is logged with the movie name, so the title that was not
                        // added can be found in DownloadError.log.
                        using (StreamWriter sw = File.AppendText("DownloadError.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + mi.MovieName + "数据没加入:" + ee.Message);
                        }
                        return;
                    }
                    
                    //对album表进行修改
                    string sql1 = "";
                    List<MySqlParameter> albumParams = new List<MySqlParameter>();
                    // Album ids are processed only when the list is longer than 35 characters; a
                    // shorter list leaves sql1 empty and skips the update. A null AlbumIDs throws
                    // here, after the movie row has already been written.
                    if(mi.AlbumIDs.Length>35)
                    {
                        string[] ddd = mi.AlbumIDs.Split('|');
                        // Each listed album gets movieCount raised by one; this is reached only
                        // when the movie insert above succeeded.
                        sql1 = string.Format("update album set localUpdateTime='{0}',movieCount=movieCount+1 where",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        // Trace for a list like "X|Y|": the pieces X, Y and an empty one give ii
                        // values 1 and 2 and the condition albumID=?albumID1 or albumID=?albumID1
                        // or albumID=?albumID2, with X and Y bound to the two parameters. The
                        // first id appears twice but binds one parameter, and because the
                        // conditions are joined by OR, each album row is updated at most once.
                        int ii = 0;
                        foreach(string dd in ddd)
                        {
                            // Empty pieces from leading, trailing or doubled separators are
                            // skipped and get no parameter number.
                            if(dd!="")
                            {
                                ii++;
                                if(ii==1)
                                {
                                    sql1 = sql1 + " albumID=?albumID" + ii;
                                }
                                sql1 = sql1 + " or albumID=?albumID" + ii;
                                albumParams.Add(new MySqlParameter("?albumID" + ii, dd));
                            }
                        }
                    }
                    // If the list was long enough but held only separators, sql1 ends in a bare
                    // where, the statement fails, and only Album.log records it.
                    if(sql1!="")
                    {
                        try
                        {
                            // An album failure is logged to Album.log and does not stop the child
                            // inserts that follow.
                            MySqlHelper.ExecuteNonQuery(connectionString,sql1,albumParams.ToArray());
                        }
                        catch
                        {
                            using (StreamWriter sw = File.AppendText("Album.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + " " + mi.MovieName + "专辑信息修改错误");
                            }
                        }
                    }
                    #endregion
                    #region 子影片数据记录插入
                    // For a new movie, every child path is inserted without an isYes or isJiShu
                    // check.
                    Hashtable hashTable=mi.ChildMovie;//获取一个哈希表作为更新依据
                    string theMovieId = mi.MovieId;
                    IDictionaryEnumerator idicEnumerator = hashTable.GetEnumerator();
                    if (hashTable.Count > 0)
                    {
                        while (idicEnumerator.MoveNext())
                        {
                            // Backslashes are doubled before the text after the last backslash is
                            // taken; the file name itself is unaffected, so @"D:\films\X\02.mkv"
                            // still yields "02" and then the 80-character padded form.
                            string partNumber = idicEnumerator.Value.ToString().Replace(@"\", @"\\");
                            partNumber = partNumber.Substring(partNumber.LastIndexOf("\\") + 1);
                            partNumber = partNumber.Remove(partNumber.LastIndexOf(@"."));
                            string partNumber1 = partNumber.PadLeft(80, ' ');

                            string sql2 = "insert into childmovie(PartNumber,SavePath,MovieID,FileID) values(?PartNumber,?SavePath,?MovieID,'')";
                            // Any exception here leaves the loop for the outer catch: rows already
                            // inserted stay, the remaining children are skipped, and a later call
                            // finds the movie row and takes the existing-movie branch, which adds
                            // only the missing paths.
                            MySqlHelper.ExecuteNonQuery(connectionString, sql2, new MySqlParameter("?PartNumber", partNumber1),
                                new MySqlParameter("?SavePath", idicEnumerator.Value.ToString()), new MySqlParameter("?MovieID", theMovieId));
                        }
                    }

                    #endregion

                }
            }
            catch (Exception ee)
            {
                using (StreamWriter sw = File.AppendText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "wefs234sdfd32assdfw23sdkdf234f");
                }
            }
        }
        #endregion


        /// <summary>
        /// 加入本地的MySql数据库:ADO set Command
        /// </summary>
        /// <param name="mi"></param>
        /// <param name="connectionString"></param>
        public static void AddLocalMovieInfo(MovieInfo mi, string connectionString)
        {
            // Has the same two branches as the overload above, but a failed count query is not
            // caught on its own, and the new-movie branch runs the movie insert, album update and
            // child inserts in one transaction.
            try
            {
                string sql = "select count(MovieId) from movie where MovieId=?MovieId";
                MySqlParameter[] parameters = new MySqlParameter[]{
                        new MySqlParameter("?MovieId", MySqlDbType.VarChar,50)
                };
                parameters[0].Value = mi.MovieId;
                // A failed count goes straight to the outer catch, so nothing is inserted, unlike
                // the other overload, which then tries an insert.
                int retval=Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString,sql,parameters));
                if(retval>0)
                {
                    Hashtable hashTable = mi.ChildMovie;//获取一个哈希表作为更新依据
                    string theMovieId = mi.MovieId;
                    IDictionaryEnumerator idicEnumerator = hashTable.GetEnumerator();
                    if (hashTable.Count > 0)
                    {
                        while (idicEnumerator.MoveNext())
                        {
                            string strpath = idicEnumerator.Value.ToString().Replace(@"\", @"\\");
                            // Each child path opens its own connection for the insert, while isYes
                            // and isJiShu still query through MySqlHelper on their own
                            // connections. Open is outside the inner try, so a failure here ends
                            // the loop in the outer catch.
                            MySqlConnection mycon = new MySqlConnection(connectionString);
                            mycon.Open();
                           
                            try
                            {
                                ImportItems item = new ImportItems();
                                if (!item.isYes(strpath, connectionString, theMovieId))
                                {
                                    // Uses the same part-number rule, padding and duplicate
                                    // logging as the other overload.
                                    string partNumber = idicEnumerator.Value.ToString();
                                    string[] spans = partNumber.Split('\\');
                                    partNumber = spans[spans.Length - 1].ToString();
                                    partNumber = partNumber.Remove(partNumber.LastIndexOf("."));
                                    string partNumber1 = partNumber.PadLeft(80, ' ');
                                    if (!item.isJiShu(partNumber1, connectionString, theMovieId))
                                    {
                                        string sql1 = "insert into childmovie(PartNumber,SavePath,MovieID,FileID) values(?PartNumber,?SavePath,?MovieID,'')";
                                        MySqlCommand mycmd1 = new MySqlCommand(sql1, mycon);
                                        mycmd1.Parameters.AddWithValue("?PartNumber", partNumber1);
                                        mycmd1.Parameters.AddWithValue("?SavePath", idicEnumerator.Value.ToString());
                                        mycmd1.Parameters.AddWithValue("?MovieID", theMovieId);
                                        mycmd1.ExecuteNonQuery();
                                    }
                                    else
                                    {
                                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\导入记录.log"))
                                        {
                                            sw.WriteLine(DateTime.Now.ToString() + " " + mi.MovieName + "-" + strpath + "重复了,,,,,,,,,,,,,,,,,,,,,");
                                            sw.Flush();
                                            sw.Close();
                                        }
                                    }     
                                }
                            }
                            catch
                            {
                            }
                            finally
                            {
                                // The connection is closed after each path, whether the insert
                                // ran, was skipped or failed.
                                mycon.Close();
                            }
                        }
                    }
                }else
                {
                    #region 影片总数据插入
                    MySqlConnection mycon = new MySqlConnection(connectionString);
                    mycon.Open();
                    // Every write in the new-movie branch uses this transaction on this one
                    // connection.
                    MySqlTransaction sqlTrans = mycon.BeginTransaction();
                    string pt = "insert into movie(MovieId,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector," +
                     "MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,MoviePlacard,Torrent,MovieSN,FromClient,FilePath,MovieAge,Recommended,ClassicFilms," +
                     "HitCount,MonthHit,albumIDs,movieClassID1,tags,tagstime)   values(?MovieId,?MovieName,?MovieOtherName,?MovieClassId,?MovieAreaId" +
                     ",?MovieLanguageId,?MovieRecommendLevel,?MovieDirector,?MoviePlayer,?MovieDefinition," +
                     "?MovieBrief,?MovieSize,?MovieJoinTime,?MoviePlacard,?Torrent,?MovieSN,?FromClient,?FilePath,?MovieAge,?Recommended,?ClassicFilms,?HitCount,?MonthHit,?albumIDs,?movieClassID1,?tags,?tagstime)";
                    // Parameter names, types and values match the other overload one for one.
                    MySqlParameter[] spt = new MySqlParameter[27];
                    spt[0] = new MySqlParameter("?MovieId", MySqlDbType.VarChar,50);
                    spt[1] = new MySqlParameter("?MovieName", MySqlDbType.VarChar,200);
                    spt[2] = new MySqlParameter("?MovieOtherName", MySqlDbType.VarChar,200);
                    spt[3] = new MySqlParameter("?MovieClassId", MySqlDbType.Int32);
                    spt[4] = new MySqlParameter("?MovieAreaId", MySqlDbType.Int32);
                    spt[5] = new MySqlParameter("?MovieLanguageId", MySqlDbType.Int32);
                    spt[6] = new MySqlParameter("?MovieRecommendLevel", MySqlDbType.Int32);
                    spt[7] = new MySqlParameter("?MovieDirector", MySqlDbType.VarChar,200);
                    spt[8] = new MySqlParameter("?MoviePlayer", MySqlDbType.VarChar,400);
                    spt[9] = new MySqlParameter("?MovieDefinition", MySqlDbType.VarChar,50);
                    spt[10] = new MySqlParameter("?MovieBrief", MySqlDbType.Text);
                    spt[11] = new MySqlParameter("?MovieSize", MySqlDbType.Int32);
                    spt[12] = new MySqlParameter("?MovieJoinTime", MySqlDbType.DateTime);
                    spt[13] = new MySqlParameter("?MoviePlacard", MySqlDbType.VarChar,500);
                    spt[14] = new MySqlParameter("?Torrent", MySqlDbType.Blob);
                    spt[15] = new MySqlParameter("?MovieSN", MySqlDbType.Int32);
                    spt[16] = new MySqlParameter("?FromClient", MySqlDbType.Bit);
                    spt[17] = new MySqlParameter("?FilePath", MySqlDbType.VarChar,200);
                    spt[18] = new MySqlParameter("?MovieAge", MySqlDbType.Int32);
                    spt[19] = new MySqlParameter("?Recommended", MySqlDbType.Bit);
                    spt[20] = new MySqlParameter("?ClassicFilms", MySqlDbType.Bit);
                    spt[21] = new MySqlParameter("?HitCount", MySqlDbType.Int32);
                    spt[22] = new MySqlParameter("?MonthHit", MySqlDbType.Int32);
                    spt[23] = new MySqlParameter("?albumIDs", MySqlDbType.VarChar,500);
                    spt[24] = new MySqlParameter("?movieClassId1", MySqlDbType.Int32);
                    spt[25] = new MySqlParameter("?tags", MySqlDbType.VarChar,500);
                    spt[26] = new MySqlParameter("?tagstime", MySqlDbType.VarChar,50);

                    spt[0].Value = mi.MovieId;
                    spt[1].Value = mi.MovieName;
                    spt[2].Value = mi.MovieOtherName;
                    spt[3].Value = mi.MovieClassId;
                    spt[4].Value = mi.MovieAreaId;
                    spt[5].Value = mi.MovieLanguageId;
                    spt[6].Value = mi.MovieRecommendLevel;
                    spt[7].Value = mi.MovieDirector;
                    spt[8].Value = mi.MoviePlayer;
                    spt[9].Value = mi.MovieDefinition;
                    spt[10].Value = mi.MovieBrief;
                    spt[11].Value = mi.MovieSize;
                    spt[12].Value = mi.MovieJoinTime;
                    spt[13].Value = mi.MoviePlacard;
                    spt[14].Value = mi.Torrent;
                    spt[15].Value = mi.MovieSN;
                    spt[16].Value = mi.FromClient;
                    spt[17].Value = mi.FilePath;
                    spt[18].Value = mi.MovieAge;
                    spt[19].Value = mi.Recommended;
                    spt[20].Value = mi.ClassicFilms;
                    spt[21].Value = mi.HitCount;
                    spt[22].Value = mi.MonthHit;
                    spt[23].Value = mi.AlbumIDs;
                    spt[24].Value = mi.MovieClassID1;
                    spt[25].Value = mi.Tags;
                    // Uses the same TagsTime default and parsing as the other overload; a parse
                    // failure throws to the outer catch before any statement runs.
                    if (mi.TagsTime.ToString() == "")
                    {
                        mi.TagsTime = "2000-01-01 00:00:00";
                    }
                    spt[26].Value = Convert.ToDateTime(mi.TagsTime).ToString("yyyy-MM-dd HH:mm:ss");

                    // The command is bound to the transaction, and all 27 parameters are attached
                    // to it.
                    MySqlCommand mycmd = new MySqlCommand(pt, mycon);
                    //开始处理事务
                    mycmd.Transaction = sqlTrans;
                    if (spt != null)
                    {
                        foreach (MySqlParameter parm in spt)
                            mycmd.Parameters.Add(parm);
                    }
                    // A failed movie insert is logged, the transaction is rolled back and no
                    // album or child rows are written.
                    try
                    {                  
                        mycmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        using (StreamWriter sw = File.AppendText("DownloadError.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + mi.MovieName + "数据没加入");
                        }
                        sqlTrans.Rollback();
                        mycon.Close();
                        return;
                    }
                    
                    //对album表进行修改
                    string sql1 = "";
                    List<MySqlParameter> albumParams = new List<MySqlParameter>();
                    // Builds the album condition the same way as the other overload, traced there.
                    if(mi.AlbumIDs.Length>35)
                    {
                        string[] ddd = mi.AlbumIDs.Split('|');
                        sql1 = string.Format("update album set localUpdateTime='{0}',movieCount=movieCount+1 where",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        int ii = 0;
                        foreach(string dd in ddd)
                        {
                            if(dd!="")
                            {
                                ii++;
                                if(ii==1)
                                {
                                    sql1 = sql1 + " albumID=?albumID" + ii;
                                }
                                sql1 = sql1 + " or albumID=?albumID" + ii;
                                albumParams.Add(new MySqlParameter("?albumID" + ii, dd));
                            }
                        }
                    }
                    if(sql1!="")
                    {
                        MySqlCommand mycmd1 = new MySqlCommand(sql1, mycon);
                        // The update runs inside the transaction; if it fails, only Album.log
                        // records it and the code goes on to the child inserts and the commit, so
                        // the movie and child rows can be committed without the album change.
                        mycmd1.Transaction = sqlTrans;
                        foreach (MySqlParameter albumParam in albumParams)
                            mycmd1.Parameters.Add(albumParam);
                        try
                        {
                            mycmd1.ExecuteNonQuery();
                        }
                        catch
                        {
                            using (StreamWriter sw = File.AppendText("Album.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + " " + mi.MovieName + "专辑信息修改错误");
                            }
                        }
                    }
                    #endregion
                    #region 子影片数据记录插入
                    Hashtable hashTable=mi.ChildMovie;//获取一个哈希表作为更新依据
                    string theMovieId = mi.MovieId;
                    IDictionaryEnumerator idicEnumerator = hashTable.GetEnumerator();
                    if(hashTable.Count>0)
                    {
                        try
                        {
                        while(idicEnumerator.MoveNext())
                        {
                            // Derives the part number exactly as in the other overload's new-movie
                            // branch.
                            string partNumber = idicEnumerator.Value.ToString().Replace(@"\", @"\\");
                            partNumber = partNumber.Substring(partNumber.LastIndexOf("\\")+1);
                            partNumber = partNumber.Remove(partNumber.LastIndexOf(@"."));
                            string partNumber1 = partNumber.PadLeft(80, ' ');

                            string sql2 = "insert into childmovie(PartNumber,SavePath,MovieID,FileID) values(?PartNumber,?SavePath,?MovieID,'')";
                            MySqlCommand mycmd11 = new MySqlCommand(sql2, mycon);
                            mycmd11.Transaction = sqlTrans;
                            mycmd11.Parameters.AddWithValue("?PartNumber", partNumber1);
                            mycmd11.Parameters.AddWithValue("?SavePath", idicEnumerator.Value.ToString());
                            mycmd11.Parameters.AddWithValue("?MovieID", theMovieId);
                            // An exception here skips the commit; the transaction is rolled back
                            // and the connection closed before the outer catch logs it.
                            mycmd11.ExecuteNonQuery();
                        }
                        }
                        catch
                        {
                            sqlTrans.Rollback();
                            mycon.Close();
                            throw;
                        }
                    }

                    #endregion
                    #region DataTransaction提交事务
                    try
                    {
                         // Commit makes the movie row, album change and child rows visible
                         // together.
                         sqlTrans.Commit();
                    }
                    catch(SystemException)
                    {
                        // A commit failure is rolled back and rethrown to the outer catch, which
                        // logs it; the finally block also runs and closes the connection.
                        sqlTrans.Rollback();
                        mycon.Close();
                        throw;
                    }
                    finally
                    {
                         mycon.Close();
                    }
                    #endregion

                }
            }
            catch (Exception ee)
            {
                using (StreamWriter sw = File.AppendText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "wefs234sdfd32assdfw23sdkdf234f");
                }
            }
            
        }

        #region 加入服务器库
        /// <summary>
        /// 加入服务器库
        /// </summary>
        /// <param name="name"></param>
        /// <param name="connectionString"></param>
        public static void AddServerMovieInfo(string name, string connectionString)
        {
            try
            {
                // Only MovieName is supplied to customermovie, through a parameter.
                string sql = "insert into customermovie(MovieName) values(?MovieName)";
                MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("?MovieName", name));
            }
            catch (Exception ee)
            {
                // A failed insert is logged and not reported to the caller.
                using (StreamWriter sw = File.AppendText("DownloadError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "wefs234sdfd32a98lkdfssdfwdf234f");
                }
            }
        }

        #endregion

        #region 绑定XML到表格
        /// <summary>
        /// 将XML文件信息导入进DataTable中
        /// </summary>
        /// <param name="xmlName">XML文件名</param>
        /// <param name="xmlPath">XML文件路径</param>
        /// <returns></returns>
        public static DataTable ImportDataFromXml(string xmlName, string xmlPath)
        {
            // Turns every child of the movie root into a DataRow with 19 string columns, filled
            // from child elements whose names match a column exactly; unmatched elements such as
            // State are ignored, and their columns stay DBNull.
            DataTable dt = new DataTable();
            DataColumn dc1 = new DataColumn("MovieId");
            DataColumn dc2 = new DataColumn("MovieName");
            DataColumn dc3 = new DataColumn("MovieOtherName");
            DataColumn dc4 = new DataColumn("MovieClassID");
            DataColumn dc5 = new DataColumn("MovieAreaID");
            DataColumn dc6 = new DataColumn("MovieLanguageID");
            DataColumn dc7 = new DataColumn("MovieRecommendLevel");
            DataColumn dc8 = new DataColumn("MovieDirector");
            DataColumn dc9 = new DataColumn("MoviePlayer");
            DataColumn dc10 = new DataColumn("MovieDefinition");
            DataColumn dc11 = new DataColumn("MovieBrief");
            DataColumn dc12 = new DataColumn("MovieSize");
            DataColumn dc13 = new DataColumn("MovieJoinTime");
            DataColumn dc14 = new DataColumn("Torrent");
            DataColumn dc15 = new DataColumn("MoviePlacard");
            DataColumn dc16 = new DataColumn("PartNumber");
            DataColumn dc17 = new DataColumn("DirectoryPath");
            DataColumn dc18 = new DataColumn("albumIDs");
            DataColumn dc19 = new DataColumn("movieClassID1");
            dt.Columns.Add(dc1);
            dt.Columns.Add(dc2);
            dt.Columns.Add(dc3);
            dt.Columns.Add(dc4);
            dt.Columns.Add(dc5);
            dt.Columns.Add(dc6);
            dt.Columns.Add(dc7);
            dt.Columns.Add(dc8);
            dt.Columns.Add(dc9);
            dt.Columns.Add(dc10);
            dt.Columns.Add(dc11);
            dt.Columns.Add(dc12);
            dt.Columns.Add(dc13);
            dt.Columns.Add(dc14);
            dt.Columns.Add(dc15);
            dt.Columns.Add(dc16);
            dt.Columns.Add(dc17);
            dt.Columns.Add(dc18);
            dt.Columns.Add(dc19);

            XmlDocument xmlDoc = new XmlDocument();
            // There is no exception handling: a missing or malformed file throws to the caller,
            // and a file without a movie element makes rootNode null, so ChildNodes throws.
            xmlDoc.Load(JoinPath(xmlName, xmlPath));
            XmlNode rootNode = xmlDoc.SelectSingleNode("//movie");
            // Every child of the root becomes a row, whatever its name, so movieinfo and movieInfo
            // entries are both read.
            XmlNodeList mList = rootNode.ChildNodes;
            foreach (XmlNode node in mList)
            {
                DataRow dr = dt.NewRow();
                XmlNodeList childNodeList = node.ChildNodes;
                foreach (XmlNode child in childNodeList)
                {
                    switch (child.Name)
                    {
                        case "MovieId":
                            dr["MovieId"] = child.InnerText;
                            break;
                        case "MovieName":
                            dr["MovieName"] = child.InnerText;
                            break;
                        case "MovieOtherName":
                            dr["MovieOtherName"]=child.InnerText;
                            break;
                        case "MovieClassID":
                            dr["MovieClassID"] = child.InnerText;
                            break;
                        case "MovieAreaID":
                            dr["MovieAreaID"] = child.InnerText;
                            break;
                        case "MovieLanguageID":
                            dr["MovieLanguageID"] = child.InnerText;
                            break;
                        case "MovieRecommendLevel":
                            dr["MovieRecommendLevel"] = child.InnerText;
                            break;
                        case "MovieDirector":
                            dr["MovieDirector"] = child.InnerText;
                            break;
                        case "MoviePlayer":
                            dr["MoviePlayer"] = child.InnerText;
                            break;
                        case "MovieDefinition":
                            dr["MovieDefinition"] = child.InnerText;
                            break;
                        case "MovieBrief":
                            dr["MovieBrief"] = child.InnerText;
                            break;
                        case "MovieSize":
                            dr["MovieSize"] = child.InnerText;
                            break;
                        case "MovieJoinTime":
                            dr["MovieJoinTime"] = child.InnerText;
                            break;
                        case "Torrent":
                            dr["Torrent"] = child.InnerText;
                            break;
                        case "MoviePlacard":
                            dr["MoviePlacard"] = child.InnerText;
                            break;
                        case "PartNumber":
                            dr["PartNumber"] = child.InnerText;
                            break;
                        // The InnerText of DirectoryPath joins the text of all its SavePath
                        // children, so saved paths C:\a.mkv and C:\b.mkv give C:\a.mkvC:\b.mkv;
                        // the DirectoryPath attribute on MovieName is not read here.
                        case "DirectoryPath":
                            dr["DirectoryPath"] = child.InnerText;
                            break;
                        case "albumIDs":
                            dr["albumIDs"] = child.InnerText;
                            break;
                        case "movieClassID1":
                            dr["movieClassID1"] = child.InnerText;
                            break;
                        default:
                            break;

                    }
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// 读取上传失败的XML
        /// </summary>
        /// <param name="xmlName">XML文件名</param>
        /// <param name="xmlPath">XML文件路径</param>
        /// <returns>DataTable</returns>
        public static DataTable NotImportDataFromXml(string xmlName, string xmlPath)
        {
            // Reads only each entry's name and its DirectoryPath attribute into a two-column
            // table, which suits the name-only entries written by the first two AddMovieInfoByXml
            // overloads.
            DataTable dt = new DataTable();
            DataColumn dc2 = new DataColumn("MovieName");
            DataColumn dc3 = new DataColumn("DirectoryPath");

            dt.Columns.Add(dc2);
            dt.Columns.Add(dc3);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(JoinPath(xmlName, xmlPath));
            XmlNode rootNode = xmlDoc.SelectSingleNode("//movie");
            XmlNodeList mList = rootNode.ChildNodes;
            foreach (XmlNode node in mList)
            {
                DataRow dr = dt.NewRow();
                XmlNodeList childNodeList = node.ChildNodes;
                foreach (XmlNode child in childNodeList)
                {
                    switch (child.Name)
                    {
                        case "MovieName":
                            dr["MovieName"] = child.InnerText;

                            // All three AddMovieInfoByXml overloads set this attribute; a
                            // MovieName without it makes Attributes["DirectoryPath"] null, and the
                            // call throws to the caller.
                            dr["DirectoryPath"] = child.Attributes["DirectoryPath"].Value.ToString();

                            break;
                    }
                }
                // An entry with no MovieName still adds a row, with both columns DBNull.
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion
    }
}
