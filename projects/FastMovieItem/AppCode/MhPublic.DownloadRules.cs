/*
 * Finds a movie on local fixed drives, compares one version entry between a local and a server XML
 * document, starts an updater executable, and turns the rows of the downloadrule table into
 * priority levels stored in downloadext. The three Rule_UpTo methods share one flow. Each reads
 * every rule ordered by RuleID and builds a filter per rule from its age, level, player, class and
 * area columns. It then selects matching MovieIDs from downloadnew or downloadnew_m, upserts them
 * into downloadext with the rule's position as level, and sets isdelete='1' on them so later rules
 * skip them. Failures are caught and written to small log files, each write replacing the file's
 * earlier content, and a last helper posts an empty form request to a page and returns the first
 * line holding a given text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using MySql.Data.MySqlClient;
using System.Diagnostics;
using System.Xml;
using System.Windows.Forms;

namespace FastMovieItem.AppCode
{
    partial class MhPublic
    {

        #region 检查本地电影存在情况
        /// <summary>
        /// 检查本地电影存在情况
        /// </summary>
        /// <param name="movieName"></param>
        /// <returns></returns>
        public static string[] CheckLocalFiles(string movieName)
        {
            // Extensions tried after the movie name, in this order; each entry becomes one exact
            // file pattern such as movieName + ".MKV". On Windows the match ignores case, so the
            // entry Mpeg also finds a file ending in .MPEG.
            string[] sFiles = new string[14];
            sFiles[0] = "RM";
            sFiles[1] = "RMVB";
            sFiles[2] = "AVI";
            sFiles[3] = "WMV";
            sFiles[4] = "WMA";
            sFiles[5] = "ASF";
            sFiles[6] = "WMS";
            sFiles[7] = "WAV";
            sFiles[8] = "MP3";
            sFiles[9] = "MPG";
            sFiles[10] = "Mpeg";
            sFiles[11] = "Vob";
            sFiles[12] = "MOV";
            sFiles[13] = "MKV";
            System.IO.DriveInfo[] arrayDriveInfo;
            arrayDriveInfo = System.IO.DriveInfo.GetDrives();
            // Collects both matching folder paths and matching file paths as full paths, in the
            // order they are found.
            List<string> listFolder = new List<string>();
            foreach (System.IO.DriveInfo drive in arrayDriveInfo)
            {
                // Only fixed drives are searched; removable, network and optical drives are
                // skipped entirely.
                if (drive.DriveType == System.IO.DriveType.Fixed)
                {
                    // Matches folders named exactly movieName anywhere on the drive. Wildcards in
                    // movieName are applied by GetDirectories. An inaccessible folder, such as a
                    // protected system folder, is skipped.
                    AddLocalMatches(drive.RootDirectory.FullName, movieName, true, listFolder);
                    // Each extension runs its own full walk of the drive, so one call walks every
                    // fixed drive fifteen times: once for folders, then fourteen times for files.
                    foreach (string sFile in sFiles)
                    {
                        AddLocalMatches(drive.RootDirectory.FullName, movieName + "." + sFile, false, listFolder);
                    }
                }
            }
            // Results are grouped by drive in GetDrives order; within a drive, matching folders
            // come first, then files in extension order. An empty array means nothing matched on
            // any fixed drive.
            return listFolder.ToArray();
        }

        /// <summary>
        /// Walks dir depth first, appending the entries of dir that match pattern (folders when
        /// folders is true, otherwise files) before descending into each subfolder, so a parent's
        /// matches precede its children's.
        /// </summary>
        private static void AddLocalMatches(string dir, string pattern, bool folders, List<string> list)
        {
            try
            {
                // If this listing throws UnauthorizedAccessException, the catch below also skips
                // every subfolder of dir. Other exceptions, such as an IOException from a folder
                // that vanished during the walk, are not caught here and reach the caller of
                // CheckLocalFiles.
                list.AddRange(folders ? Directory.GetDirectories(dir, pattern) : Directory.GetFiles(dir, pattern));
                // The recursion uses an unfiltered listing so every subfolder is visited, not only
                // the ones whose names match pattern.
                foreach (string sub in Directory.GetDirectories(dir))
                {
                    AddLocalMatches(sub, pattern, folders, list);
                }
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
        #endregion

        #region 检查服务端文件是否比本地文件新

        /// <summary>
        /// 是否需要更新
        /// </summary>
        /// <param name="xmlPath"></param>
        /// <param name="serverPath"></param>
        /// <param name="xmlName"></param>
        /// <returns></returns>
        public static bool isDownS(string xmlPath,string serverPath,string xmlName)
        {
            // Returns true only when the text of the xmlName element differs between the local
            // file and the server document. An unreadable server document, malformed XML or any
            // other exception gives false instead of throwing.
            try
            {
                // Folder part of xmlPath up to its last backslash; a path with no backslash makes
                // LastIndexOf return -1, Remove throws, and the method returns false.
                string serverDirectory = xmlPath.Remove(xmlPath.LastIndexOf("\\"));
                if (!Directory.Exists(serverDirectory))
                {
                    DirectoryInfo serDirectory = new DirectoryInfo(serverDirectory);
                    serDirectory.Create();
                }
                if (!File.Exists(xmlPath))
                {
                    using (StreamWriter sw = File.CreateText(xmlPath))
                    {
                        sw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                        sw.WriteLine("<version>");
                        sw.WriteLine("<FastMovieItem>1.0.0.0</FastMovieItem>");
                        sw.WriteLine("<service>1.0.0.0</service>");
                        sw.WriteLine("</version>");
                        sw.Flush();
                        sw.Close();
                    }
                }
                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;
                xd.Load(xmlPath);
                string sVersionLocal = "";
                string sVersionServ = "";
                // Scans only the direct children of the root for the first element named xmlName
                // and takes its first child's value, that is, the element's text. An empty element
                // has no first child, so the access throws and false is returned; when no element
                // matches, the version stays empty.
                XmlNodeList nodelist = xd.DocumentElement.ChildNodes;
                for (int i = 0; i < nodelist.Count; i++)
                {
                    if (nodelist.Item(i).Name == xmlName)
                    {
                        sVersionLocal = nodelist.Item(i).FirstChild.Value;
                        break;
                    }
                }
                // The same XmlDocument is reused and Load replaces the local content, so the local
                // version must be read before this call. serverPath goes straight to Load, which
                // takes a file path or a URL.
                xd.Load(serverPath);
                nodelist = xd.DocumentElement.ChildNodes;
                for (int i = 0; i < nodelist.Count; i++)
                {
                    if (nodelist.Item(i).Name == xmlName)
                    {
                        sVersionServ = nodelist.Item(i).FirstChild.Value;
                        break;
                    }
                }
                if (sVersionLocal != sVersionServ)
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// 启动升级程序
        /// </summary>
        /// <param name="sUPName">名称</param>
        public static void CheckUpFastMovie(string sUPName)
        {
            try
            {
                bool exist = false;
                // sUPName is matched as a process name without the .exe extension, the form
                // GetProcessesByName expects; the same name plus .exe is then started from the
                // program folder.
                Process[] processlist = Process.GetProcessesByName(sUPName);
                if (processlist.Length > 0)
                {
                    exist = true;
                }
                if (!exist)
                {
                    // Starts the updater only when no process of that name is running, so a repeat
                    // call during an update does not launch a second copy.
                    Process.Start(Application.StartupPath + "\\" + sUPName + ".exe");
                }
                else
                {
                    // Relative path: the log lands in the current working directory, and
                    // CreateText replaces any earlier content, so only the latest message is kept.
                    using (StreamWriter sw = File.CreateText("updatefastmovie.log"))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + "软件已经在升级");
                        sw.Flush();
                        sw.Close();
                    }
                }

            }
            catch (Exception er)
            {
                // Any failure, such as a missing executable, is recorded in the same log instead
                // of reaching the caller.
                using (StreamWriter sw = File.CreateText("updatefastmovie.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + er.Message+ "sdfssdsdadf");
                    sw.Flush();
                    sw.Close();
                }

            }

        }

        #region  检查文件是否存在

        /// <summary>
        /// Returns the result of File.Exists, which is false rather than an exception for a null,
        /// empty or invalid path and for a file the caller cannot access.
        /// </summary>
        public static bool ISFile(string path)
        {
            if (File.Exists(path))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion


        /// <summary>
        /// 更新规则列表
        /// </summary>
        public static void Rule_UpTo_downloadext____old(bool bIsReset)
        {
            // Runs the rule-to-level pass over downloadnew. Unlike Rule_UpTo_downloadext, it
            // clears isdelete and ifpause only when bIsReset is true, so without a reset, movies
            // flagged by earlier runs stay excluded; it also processes every rule, including the
            // ninth.
            try
            {
                string conn = Program.connectionString;
                string sql = "select * from downloadrule order by RuleID ";
                if (bIsReset)
                {
                    // Reset mode unflags every movie and clears ifpause, so every movie is again
                    // open to the rules below.
                    MySqlHelper.ExecuteNonQuery(conn, "update downloadnew set isdelete=0,ifpause='' ");
                }

                // Rules run in RuleID order, and a rule's position in this list, not its RuleID,
                // becomes the level written to downloadext.
                DataTable dt = MySqlHelper.ExecuteDataset(conn, sql).Tables[0];

                string sql1 = "";
                string sql2 = "";
                string sql3 = "";//分类
                string sql4 = "";//地区
                string sql5 = "";
                string[] arrClass;
                string[] arrArea;
                DataTable dt1;
                List<MySqlParameter> listParam;
                string allMovieId = "";
                int iLevel = 0;
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        try
                        {
                            // Level is the 1-based position: rules with RuleID 4, 7 and 12 get
                            // levels 1, 2 and 3.
                            iLevel = i + 1;
                            sql1 = "select distinct(MovieID) from downloadnew d where ";
                            listParam = new List<MySqlParameter>();
                            // Every query requires isdelete='0'. Movies matched by an earlier rule
                            // were set to '1' below, so each movie keeps the level of the first
                            // rule that matches it. Without reset, only movies with State below 3
                            // are considered.
                            if (bIsReset)
                            {
                                sql2 = " d.isdelete='0' and";
                            }
                            else
                            {
                                sql2 = " d.isdelete='0' and d.State<3 and";

                            }
                            // An empty rule column adds no condition, and DBNull also turns into
                            // an empty string here; each filled column adds one parameterized
                            // clause ending in and.
                            if (dt.Rows[i]["MovieAgeB"].ToString() != "")
                            {
                                sql2 += " d.MovieAge>=@MovieAgeB and";
                                listParam.Add(new MySqlParameter("@MovieAgeB", dt.Rows[i]["MovieAgeB"].ToString()));
                            }

                            if (dt.Rows[i]["MovieAgeE"].ToString() != "")
                            {
                                sql2 += " d.MovieAge<=@MovieAgeE and";
                                listParam.Add(new MySqlParameter("@MovieAgeE", dt.Rows[i]["MovieAgeE"].ToString()));
                            }
                            if (dt.Rows[i]["MovieLevel"].ToString() != "")
                            {
                                sql2 += " d.MovieLevel=@MovieLevel and";
                                listParam.Add(new MySqlParameter("@MovieLevel", dt.Rows[i]["MovieLevel"].ToString()));
                            }
                            if (dt.Rows[i]["MoviePlayer"].ToString() != "")
                            {
                                sql2 += " d.MoviePlayer like @MoviePlayer and";
                                // The player text is wrapped in % so it matches anywhere inside
                                // MoviePlayer.
                                listParam.Add(new MySqlParameter("@MoviePlayer", "%" + dt.Rows[i]["MoviePlayer"].ToString() + "%"));
                            }
                            //电影类型
                            if (dt.Rows[i]["MovieClassID"].ToString() != "0" && dt.Rows[i]["MovieClassID"].ToString() != "")
                            {
                                // A class value of 0 or empty means no class filter. The list is
                                // split on semicolons; 15 expands to 1 through 9, and any other
                                // entry must parse as an integer, or the whole rule fails and is
                                // logged. Example: 3;15 gives " movieclassid in
                                // (3,1,2,3,4,5,6,7,8,9 ) and".
                                sql3 = " movieclassid in (";
                                arrClass = dt.Rows[i]["MovieClassID"].ToString().Trim().Split(';');
                                foreach (string s in arrClass)
                                {
                                    string s1 = s;
                                    if (s1 == "15")
                                    {
                                        sql3 += "1,2,3,4,5,6,7,8,9,";
                                    }
                                    else
                                    {
                                        sql3 += int.Parse(s1).ToString() + ",";
                                    }
                                }
                                if (sql3.EndsWith(","))
                                {
                                    // Drops the comma left by the last entry before the list is
                                    // closed.
                                    sql3 = sql3.Substring(0, sql3.Length - 1);
                                }
                                sql3 += " ) and";
                            }
                            //电影地区
                            if (dt.Rows[i]["MovieAreaID"].ToString() != "0" && dt.Rows[i]["MovieAreaID"].ToString() != "")
                            {
                                // Area entries up to 14 are copied as written, 20 becomes 1, 21
                                // becomes 5,6, 23 becomes 2,3, and any other value above 14
                                // becomes 4,7,8,9,10,11,12,13. Example: 2;21 gives " movieareaid
                                // in (2,5,6 )". A non-numeric entry throws in int.Parse and the
                                // rule is logged and skipped.
                                sql4 = " movieareaid in (";
                                arrArea = dt.Rows[i]["MovieAreaID"].ToString().Trim().Split(';');
                                foreach (string s2 in arrArea)
                                {
                                    string s1 = s2;
                                    if (int.Parse(s1) <= 14)
                                    {
                                        sql4 += s1 + ",";
                                    }
                                    else
                                    {
                                        if (s1 == "20")
                                        {
                                            sql4 += "1,";
                                        }
                                        else if (s1 == "21")
                                        {
                                            sql4 += "5,6,";
                                        }
                                        else if (s1 == "23")
                                        {
                                            sql4 += "2,3,";
                                        }
                                        else
                                        {
                                            sql4 += "4,7,8,9,10,11,12,13,";
                                        }
                                    }
                                }
                                if (sql4.EndsWith(","))
                                {
                                    sql4 = sql4.Substring(0, sql4.Length - 1);
                                }
                                // The area clause is always the last one, so it gets no trailing
                                // and.
                                sql4 += " )";
                            }
                            sql1 = sql1 + sql2 + sql3 + sql4;
                            // Removes the dangling and when the area clause is absent; when it is
                            // present the query ends in ) and nothing is cut. sql2 always ends in
                            // and, so the string is always longer than three characters.
                            if (sql1.Substring(sql1.Length - 3, 3) == "and")
                            {
                                sql1 = sql1.Substring(0, sql1.Length - 3);
                            }
                            // sql3 and sql4 live outside the loop; clearing them here stops the
                            // next rule from inheriting this rule's class or area list.
                            sql4 = "";
                            sql3 = "";
                            // Only the four column filters use parameters; the class and area
                            // lists sit in the query text and hold only entries that passed
                            // int.Parse or came from the fixed expansions.
                            dt1 = MySqlHelper.ExecuteDataset(conn, sql1, listParam.ToArray()).Tables[0];
                            if (dt1.Rows.Count > 0)
                            {
                                allMovieId = "";
                                // All matches go into one multi-row insert, and a row whose key
                                // already exists in downloadext gets its movielevel replaced by
                                // this rule's level. Example: movies A and B under level 2 give
                                // ('A',2),('B',2).
                                sql5 = "insert into downloadext(movieid,movielevel) values ";
                                foreach (DataRow row in dt1.Rows)
                                {
                                    try
                                    {
                                        // Each movie ID is escaped and quoted as a string, both
                                        // for the insert and for the IN list used to flag it.
                                        sql5 += "('" + MySqlHelper.EscapeString(row["movieid"].ToString()) + "'," + iLevel.ToString() + "),";
                                        allMovieId += "'" + MySqlHelper.EscapeString(row["movieid"].ToString()) + "',";
                                        // DoEvents lets the window process pending messages while
                                        // this loop runs on the calling thread.
                                        Application.DoEvents();
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure here logs that movie and moves on; sql5 and
                                        // allMovieId keep the entries already added.
                                        using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\setdownrule.log"))
                                        {
                                            sw.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "   " + row["MovieID"].ToString() + "   添加到列表出错");
                                            sw.Flush();
                                            sw.Close();
                                        }
                                    }
                                }
                                // Removes the comma after the last value tuple and after the last
                                // ID before the statements are finished.
                                if (sql5.EndsWith(","))
                                {
                                    sql5 = sql5.TrimEnd(',');
                                }
                                if (allMovieId.EndsWith(","))
                                {
                                    allMovieId = allMovieId.TrimEnd(',');
                                }
                                sql5 = sql5 + " on DUPLICATE KEY UPDATE movielevel=VALUES(movielevel) ";
                                MySqlHelper.ExecuteNonQuery(conn, sql5);
                                sql5 = "";

                                // Flags the matched movies so the isdelete='0' condition of later
                                // rules excludes them. The insert runs first, so if it throws, the
                                // flagging is skipped and those movies stay open to later rules.
                                sql5 = "update downloadnew set isdelete='1' where movieid in (" + allMovieId.ToString() + ")";
                                if (sql5 != "")
                                {
                                    MySqlHelper.ExecuteNonQuery(conn, sql5);
                                }

                            }
                        }
                        catch (Exception ex1)
                        {
                            // A failing rule is logged with its RuleID and the loop goes on with
                            // the next rule; CreateText overwrites the log, so only the latest
                            // failure remains.
                            using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\setdownrule.log"))
                            {
                                sw.WriteLine(System.DateTime.Now.ToString() + " " + dt.Rows[i]["RuleID"].ToString() + ex1.Message + "添加到列表查询出错");
                                sw.Flush();
                                sw.Close();
                            }
                        }
                        // Yields to the window once per rule as well as once per movie.
                        Application.DoEvents();

                    }
                }
            }
            catch (Exception ex2)
            {
                // Reached when reading downloadrule, or the reset update, fails; then no rule is
                // applied in this call.
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + " " + ex2.Message + "查询列表出错");
                    sw.Flush();
                    sw.Close();
                }
            }


        }




        /// <summary>
        /// 更新规则列表
        /// </summary>
        public static void Rule_UpTo_downloadext(bool bIsReset)
        {
            // Same per-rule steps as Rule_UpTo_downloadext____old, with two differences: every
            // call first sets isdelete=0 on all of downloadnew regardless of bIsReset, and the
            // ninth rule by position is skipped. bIsReset here only decides whether the State<3
            // condition applies.
            try
            {
                string conn = Program.connectionString;
                string sql = "select * from downloadrule order by RuleID ";
                try
                {
                    // Errors from the unflagging are swallowed, so the pass goes on with whatever
                    // flags remain in the table; ifpause is not touched here.
                    MySqlHelper.ExecuteNonQuery(conn, "update downloadnew set isdelete=0 ");
                }
                catch
                {
                }
                DataTable dt = MySqlHelper.ExecuteDataset(conn, sql).Tables[0];

                string sql1 = "";
                string sql2 = "";
                string sql3 = "";//分类
                string sql4 = "";//地区
                string sql5 = "";
                string[] arrClass;
                string[] arrArea;
                DataTable dt1;
                List<MySqlParameter> listParam;
                string allMovieId = "";
                int iLevel = 0;
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {


                        try
                        {
                            iLevel = i + 1;
                            // The ninth rule by position writes nothing, while later rules keep
                            // their positional levels, so the tenth still writes level 10. The
                            // continue also skips the DoEvents at the loop end for that turn.
                            if (iLevel == 9)
                            {
                                continue;
                            }
                            sql1 = "select distinct(MovieID) from downloadnew d where ";
                            listParam = new List<MySqlParameter>();
                            if (bIsReset)
                            {
                                sql2 = " d.isdelete='0' and";
                            }
                            else
                            {
                                sql2 = " d.isdelete='0' and d.State<3 and";

                            }
                            if (dt.Rows[i]["MovieAgeB"].ToString() != "")
                            {
                                sql2 += " d.MovieAge>=@MovieAgeB and";
                                listParam.Add(new MySqlParameter("@MovieAgeB", dt.Rows[i]["MovieAgeB"].ToString()));
                            }

                            if (dt.Rows[i]["MovieAgeE"].ToString() != "")
                            {
                                sql2 += " d.MovieAge<=@MovieAgeE and";
                                listParam.Add(new MySqlParameter("@MovieAgeE", dt.Rows[i]["MovieAgeE"].ToString()));
                            }
                            if (dt.Rows[i]["MovieLevel"].ToString() != "")
                            {
                                sql2 += " d.MovieLevel=@MovieLevel and";
                                listParam.Add(new MySqlParameter("@MovieLevel", dt.Rows[i]["MovieLevel"].ToString()));
                            }
                            if (dt.Rows[i]["MoviePlayer"].ToString() != "")
                            {
                                sql2 += " d.MoviePlayer like @MoviePlayer and";
                                listParam.Add(new MySqlParameter("@MoviePlayer", "%" + dt.Rows[i]["MoviePlayer"].ToString() + "%"));
                            }
                            //电影类型
                            if (dt.Rows[i]["MovieClassID"].ToString() != "0" && dt.Rows[i]["MovieClassID"].ToString() != "")
                            {
                                sql3 = " movieclassid in (";
                                arrClass = dt.Rows[i]["MovieClassID"].ToString().Trim().Split(';');
                                foreach (string s in arrClass)
                                {
                                    string s1 = s;
                                    if (s1 == "15")
                                    {
                                        sql3 += "1,2,3,4,5,6,7,8,9,";
                                    }
                                    else
                                    {
                                        sql3 += int.Parse(s1).ToString() + ",";
                                    }
                                }
                                if (sql3.EndsWith(","))
                                {
                                    sql3 = sql3.Substring(0, sql3.Length - 1);
                                }
                                sql3 += " ) and";
                            }
                            //电影地区
                            if (dt.Rows[i]["MovieAreaID"].ToString() != "0" && dt.Rows[i]["MovieAreaID"].ToString() != "")
                            {
                                sql4 = " movieareaid in (";
                                arrArea = dt.Rows[i]["MovieAreaID"].ToString().Trim().Split(';');
                                foreach (string s2 in arrArea)
                                {
                                    string s1 = s2;
                                    if (int.Parse(s1) <= 14)
                                    {
                                        sql4 += s1 + ",";
                                    }
                                    else
                                    {
                                        
                                        if (s1 == "20")
                                        {
                                            sql4 += "1,";
                                        }
                                        else if (s1 == "21")
                                        {
                                            sql4 += "5,6,";
                                        }
                                        else if (s1 == "23")
                                        {
                                            sql4 += "2,3,";
                                        }
                                        else
                                        {
                                            sql4 += "4,7,8,9,10,11,12,13,";
                                        }
                                    }
                                }
                                if (sql4.EndsWith(","))
                                {
                                    sql4 = sql4.Substring(0, sql4.Length - 1);
                                }
                                sql4 += " )";
                            }
                            sql1 = sql1 + sql2 + sql3 + sql4;
                            if (sql1.Substring(sql1.Length - 3, 3) == "and")
                            {
                                sql1 = sql1.Substring(0, sql1.Length - 3);
                            }
                            sql4 = "";
                            sql3 = "";
                            // The level of a movie comes from the first rule, other than the
                            // skipped ninth, that matches it during this run.
                            dt1 = MySqlHelper.ExecuteDataset(conn, sql1, listParam.ToArray()).Tables[0];
                            if (dt1.Rows.Count > 0)
                            {
                                allMovieId = "";
                                sql5 = "insert into downloadext(movieid,movielevel) values ";
                                foreach (DataRow row in dt1.Rows)
                                {
                                    try
                                    {
                                        sql5 += "('" + MySqlHelper.EscapeString(row["movieid"].ToString()) + "'," + iLevel.ToString() + "),";
                                        allMovieId += "'" + MySqlHelper.EscapeString(row["movieid"].ToString()) + "',";
                                        Application.DoEvents();
                                    }
                                    catch (Exception ex)
                                    {
                                        using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\setdownrule.log"))
                                        {
                                            sw.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "   " + row["MovieID"].ToString() + "   添加到列表出错");
                                            sw.Flush();
                                            sw.Close();
                                        }
                                    }
                                }
                                if (sql5.EndsWith(","))
                                {
                                    sql5 = sql5.TrimEnd(',');
                                }
                                if (allMovieId.EndsWith(","))
                                {
                                    allMovieId = allMovieId.TrimEnd(',');
                                }
                                sql5 = sql5 + " on DUPLICATE KEY UPDATE movielevel=VALUES(movielevel) ";
                                MySqlHelper.ExecuteNonQuery(conn, sql5);
                                sql5 = "";

                                // Flags downloadnew rows so later rules in this run skip them; the
                                // next call unflags them all again before it starts.
                                sql5 = "update downloadnew set isdelete='1' where movieid in (" + allMovieId.ToString() + ")";
                                if (sql5 != "")
                                {
                                    MySqlHelper.ExecuteNonQuery(conn, sql5);
                                }

                            }
                        }
                        catch (Exception ex1)
                        {
                            using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\setdownrule.log"))
                            {
                                sw.WriteLine(System.DateTime.Now.ToString() + " " + dt.Rows[i]["RuleID"].ToString() + ex1.Message + "添加到列表查询出错");
                                sw.Flush();
                                sw.Close();
                            }
                        }
                        Application.DoEvents();

                    }
                }
            }
            catch (Exception ex2)
            {
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + " " + ex2.Message + "查询列表出错");
                    sw.Flush();
                    sw.Close();
                }
            }


        }


        /// <summary>
        /// 更新规则列表
        /// </summary>
        public static void Rule_UpTo_downloadextPhone(bool bIsReset)
        {
            // Runs the same pass as Rule_UpTo_downloadext against downloadnew_m: it unflags,
            // selects and flags rows of downloadnew_m but writes levels into the same downloadext
            // table, then trims levels above the rule count.
            try
            {
                string conn = Program.connectionString;
                string sql = "select * from downloadrule order by RuleID ";
                try
                {
                    // Only downloadnew_m is unflagged; the flags on downloadnew are left as they
                    // are.
                    MySqlHelper.ExecuteNonQuery(conn, "update downloadnew_m set isdelete=0 ");
                }
                catch
                {
                }
                DataTable dt = MySqlHelper.ExecuteDataset(conn, sql).Tables[0];

                string sql1 = "";
                string sql2 = "";
                string sql3 = "";//分类
                string sql4 = "";//地区
                string sql5 = "";
                string[] arrClass;
                string[] arrArea;
                DataTable dt1;
                List<MySqlParameter> listParam;
                string allMovieId = "";
                int iLevel = 0;
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {


                        try
                        {
                            iLevel = i + 1;
                            // As in Rule_UpTo_downloadext, the ninth rule by position is skipped
                            // and later rules keep their positional levels.
                            if (iLevel == 9)
                            {
                                continue;
                            }
                            sql1 = "select distinct(MovieID) from downloadnew_m d where ";
                            listParam = new List<MySqlParameter>();
                            if (bIsReset)
                            {
                                sql2 = " d.isdelete='0' and";
                            }
                            else
                            {
                                sql2 = " d.isdelete='0' and d.State<3 and";

                            }
                            if (dt.Rows[i]["MovieAgeB"].ToString() != "")
                            {
                                sql2 += " d.MovieAge>=@MovieAgeB and";
                                listParam.Add(new MySqlParameter("@MovieAgeB", dt.Rows[i]["MovieAgeB"].ToString()));
                            }

                            if (dt.Rows[i]["MovieAgeE"].ToString() != "")
                            {
                                sql2 += " d.MovieAge<=@MovieAgeE and";
                                listParam.Add(new MySqlParameter("@MovieAgeE", dt.Rows[i]["MovieAgeE"].ToString()));
                            }
                            if (dt.Rows[i]["MovieLevel"].ToString() != "")
                            {
                                sql2 += " d.MovieLevel=@MovieLevel and";
                                listParam.Add(new MySqlParameter("@MovieLevel", dt.Rows[i]["MovieLevel"].ToString()));
                            }
                            if (dt.Rows[i]["MoviePlayer"].ToString() != "")
                            {
                                sql2 += " d.MoviePlayer like @MoviePlayer and";
                                listParam.Add(new MySqlParameter("@MoviePlayer", "%" + dt.Rows[i]["MoviePlayer"].ToString() + "%"));
                            }
                            //电影类型
                            if (dt.Rows[i]["MovieClassID"].ToString() != "0" && dt.Rows[i]["MovieClassID"].ToString() != "")
                            {
                                sql3 = " movieclassid in (";
                                arrClass = dt.Rows[i]["MovieClassID"].ToString().Trim().Split(';');
                                foreach (string s in arrClass)
                                {
                                    string s1 = s;
                                    if (s1 == "15")
                                    {
                                        sql3 += "1,2,3,4,5,6,7,8,9,";
                                    }
                                    else
                                    {
                                        sql3 += int.Parse(s1).ToString() + ",";
                                    }
                                }
                                if (sql3.EndsWith(","))
                                {
                                    sql3 = sql3.Substring(0, sql3.Length - 1);
                                }
                                sql3 += " ) and";
                            }
                            //电影地区
                            if (dt.Rows[i]["MovieAreaID"].ToString() != "0" && dt.Rows[i]["MovieAreaID"].ToString() != "")
                            {
                                sql4 = " movieareaid in (";
                                arrArea = dt.Rows[i]["MovieAreaID"].ToString().Trim().Split(';');
                                foreach (string s2 in arrArea)
                                {
                                    string s1 = s2;
                                    if (int.Parse(s1) <= 14)
                                    {
                                        sql4 += s1 + ",";
                                    }
                                    else
                                    {
                                        if (s1 == "20")
                                        {
                                            sql4 += "1,";
                                        }
                                        else if (s1 == "21")
                                        {
                                            sql4 += "5,6,";
                                        }
                                        else if (s1 == "23")
                                        {
                                            sql4 += "2,3,";
                                        }
                                        else
                                        {
                                            sql4 += "4,7,8,9,10,11,12,13,";
                                        }
                                    }
                                }
                                if (sql4.EndsWith(","))
                                {
                                    sql4 = sql4.Substring(0, sql4.Length - 1);
                                }
                                sql4 += " )";
                            }
                            sql1 = sql1 + sql2 + sql3 + sql4;
                            if (sql1.Substring(sql1.Length - 3, 3) == "and")
                            {
                                sql1 = sql1.Substring(0, sql1.Length - 3);
                            }
                            sql4 = "";
                            sql3 = "";
                            dt1 = MySqlHelper.ExecuteDataset(conn, sql1, listParam.ToArray()).Tables[0];
                            if (dt1.Rows.Count > 0)
                            {
                                allMovieId = "";
                                // Levels go to downloadext, the table Rule_UpTo_downloadext also
                                // writes, so rows written by this pass can replace movielevel on
                                // rows with the same key written there.
                                sql5 = "insert into downloadext(movieid,movielevel) values ";
                                foreach (DataRow row in dt1.Rows)
                                {
                                    try
                                    {
                                        sql5 += "('" + MySqlHelper.EscapeString(row["movieid"].ToString()) + "'," + iLevel.ToString() + "),";
                                        allMovieId += "'" + MySqlHelper.EscapeString(row["movieid"].ToString()) + "',";
                                        Application.DoEvents();
                                    }
                                    catch (Exception ex)
                                    {
                                        using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\setdownrule.log"))
                                        {
                                            sw.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "   " + row["MovieID"].ToString() + "   添加到列表出错");
                                            sw.Flush();
                                            sw.Close();
                                        }
                                    }
                                }
                                if (sql5.EndsWith(","))
                                {
                                    sql5 = sql5.TrimEnd(',');
                                }
                                if (allMovieId.EndsWith(","))
                                {
                                    allMovieId = allMovieId.TrimEnd(',');
                                }
                                sql5 = sql5 + " on DUPLICATE KEY UPDATE movielevel=VALUES(movielevel) ";
                                MySqlHelper.ExecuteNonQuery(conn, sql5);
                                sql5 = "";

                                // Flags downloadnew_m, the table this pass reads, not downloadnew.
                                sql5 = "update downloadnew_m set isdelete='1' where movieid in (" + allMovieId.ToString() + ")";
                                if (sql5 != "")
                                {
                                    MySqlHelper.ExecuteNonQuery(conn, sql5);
                                }

                            }
                        }
                        catch (Exception ex1)
                        {
                            using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\setdownrule.log"))
                            {
                                sw.WriteLine(System.DateTime.Now.ToString() + " " + dt.Rows[i]["RuleID"].ToString() + ex1.Message + "添加到列表查询出错");
                                sw.Flush();
                                sw.Close();
                            }
                        }
                        Application.DoEvents();

                    }
                    try
                    {
                        // This runs only when downloadrule has at least one row. It compares the
                        // stored level with the number of rules, matching the position-based
                        // level written above.
                        ReUpdateLevel_RuleNotIn();//将下载库中不属于已经设定等级列表的设置为0
                    }
                    catch { }
                }
            }
            catch (Exception ex2)
            {
                // A failure while reading the rules also skips ReUpdateLevel_RuleNotIn, since that
                // call sits inside the same outer try.
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + " " + ex2.Message + "查询列表出错");
                    sw.Flush();
                    sw.Close();
                }
            }

        }

        /// <summary>
        /// Resets to 0 the level of any downloadext row whose level exceeds the rule count. Rows already
        /// at 0 are left alone. Errors are logged to a relative path, which resolves against the
        /// current working directory rather than StartupPath.
        /// </summary>
        public static void ReUpdateLevel_RuleNotIn()
        {
            try
            {
                // With no rows in downloadrule, the count is 0, so every nonzero
                // level becomes 0.
                string sql = "update downloadext set movielevel=0 where movielevel > (select count(*) from downloadrule) and movielevel<>'0'";
                // Example: with 12 rules, a row at level 13 or above drops to 0, while levels 1 to
                // 12 stay as they are.
                MySqlHelper.ExecuteNonQuery(Program.connectionString, sql);
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + "   " + ex.Message + "设置列表出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }


        //获取客户端ip地址  IP
        public static string getIPInfo11(string IP_URL, string infoAbout, string enCoding)
        {
            // Returns the first response line containing infoAbout with HTML tags stripped and
            // &nbsp; turned into spaces, an empty string when no line matches, or a fixed failure
            // text when both attempts throw.
            string strValue = "";
            try
            {
                Uri url1 = new Uri(IP_URL);
                System.Net.HttpWebRequest hr = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url1);
                // Sends an empty POST body: ContentLength 0 and a zero-byte write to the request
                // stream; the new CookieContainer holds cookies only for this one request.
                hr.Method = "POST";
                hr.ContentType = "application/x-www-form-urlencoded";
                hr.ContentLength = 0000;
                hr.CookieContainer = new System.Net.CookieContainer();
                hr.GetRequestStream().Write(new byte[0], 0, 0000);
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)hr.GetResponse();
                // enCoding names the charset used to read the response, chosen by the caller
                // rather than taken from the response headers; an unknown name makes GetEncoding
                // throw and triggers the retry.
                StreamReader sr2 = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(enCoding));
                while (!sr2.EndOfStream)
                {
                    string strLine = sr2.ReadLine();
                    // Reading stops at the first matching line, so later matches are ignored.
                    // Example: the line <td>Name:&nbsp;<b>value</b></td> with infoAbout Name:
                    // gives Name: value.
                    if (strLine.Contains(infoAbout))
                    {
                        //获取并转换网页源码字符类型  
                        string strIP = (System.Text.RegularExpressions.Regex.Replace(strLine, @"<[^>]*>", ""));
                        // The regex removes every <...> tag; only &nbsp; is decoded, and other
                        // entities stay as written.
                        strIP = strIP.Replace("&nbsp;", " ");
                        strValue = strIP;

                        break;
                    }
                }
                sr2.Close();
                hr.Abort();
                response.Close();
            }
            catch
            {
                // A failure of the first attempt repeats the identical request once, with the same
                // method, headers and empty body.
                try
                {
                    Uri url1 = new Uri(IP_URL);
                    System.Net.HttpWebRequest hr = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url1);
                    hr.Method = "POST";
                    hr.ContentType = "application/x-www-form-urlencoded";
                    hr.ContentLength = 0000;
                    hr.CookieContainer = new System.Net.CookieContainer();
                    hr.GetRequestStream().Write(new byte[0], 0, 0000);
                    System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)hr.GetResponse();
                    StreamReader sr2 = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(enCoding));
                    while (!sr2.EndOfStream)
                    {
                        string strLine = sr2.ReadLine();
                        if (strLine.Contains(infoAbout))
                        {
                            //获取并转换网页源码字符类型  
                            string strIP = (System.Text.RegularExpressions.Regex.Replace(strLine, @"<[^>]*>", ""));
                            strIP = strIP.Replace("&nbsp;", " ");
                            strValue = strIP;

                            break;
                        }
                    }
                    sr2.Close();
                    hr.Abort();
                    response.Close();
                }
                catch (Exception ex)
                {
                    // After the second failure the caller gets the fixed failure text, and the
                    // reason goes to ipInfo.log in the working directory, replacing its earlier
                    // content.
                    strValue = "失败";
                    using (StreamWriter sw1 = File.CreateText("ipInfo.log"))
                    {
                        sw1.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "--未能打开连接");
                        sw1.Flush();
                        sw1.Close();
                    }
                }

            }
            return strValue;

        }

    }
}
