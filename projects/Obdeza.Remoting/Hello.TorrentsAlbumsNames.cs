/*
 * Writes download-task rows for a movie and answers lookups about movie names and albums, as a
 * MarshalByRefObject whose methods can be called across application domains through remoting. The
 * two insert methods read a movie's metadata from movieinfo and then insert a task row into
 * phonedownloadtask or newdownloadtask. That row gets a fresh GUID and a mapped file type. The
 * name and album lookups each run one fixed query and swallow database errors, handing back
 * whatever DataSet they held, often null. The album picture readers are the exception and let
 * errors through. filterMoviename turns a raw title into a movie ID by trying a sequence of
 * cleaned-up candidates through chaMovieName, and it loads its punctuation and word lists from
 * text files through readTxt, caching them in shared fields.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using System.Text;
using System.IO;
using System.Windows.Forms;
namespace Obdeza.Remoting
{
    public partial class Hello : MarshalByRefObject
    {
        /// <summary>
        /// 单链接电影的添加专辑种子  手机
        /// </summary>
        /// <param name="MovieID">电影id</param>
        /// <param name="Torrent">种子文件流</param>
        /// <param name="FileUrl">种子名(m3u8)</param>
        /// <param name="rm">实际的文件名(1.flv)</param>
        /// <param name="sFileType">种子类型</param>
        /// <param name="level">清晰度</param>
        /// <param name="MovieUrl">电影的首页(用于视频下面的链接)</param>
        /// <param name="sportnum">端口</param>
        /// <param name="svirtualdir">虚拟目录</param>
        /// <param name="stype">1单连接 2HLS 3Base64</param>
        public bool insertTorrentPhone(string MovieID, byte[] Torrent, string FileUrl, string rm, string sFileType
            , string level, string MovieUrl, string sportnum, string svirtualdir, string ssha1, string stype,bool bD)
        {
            // An empty MovieID returns false at once, without touching either database.
            if (MovieID != "")
            {
                try
                {
                    // Copies name, class, age, player and area from movieinfo through
                    // connSearchMovie so the task row carries them. Any failure while reading this
                    // row lands in the outer catch, which logs it to ceshi.log and returns false.
                    DataRow dr = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataRow(connSearchMovie
                        , "select MovieName,MovieClassID,movieage,MoviePlayer,MovieAreaID from movieinfo where id=?id", new MySqlParameter("?id", MovieID));
                    string MovieName = dr["MovieName"].ToString();
                    string MovieClassID = dr["MovieClassID"].ToString();
                    string MovieAge = dr["movieage"].ToString();
                    string MoviePlayer = dr["MoviePlayer"].ToString();
                    string MovieAreaID = dr["MovieAreaID"].ToString();
                    string sql = "";
                    // bD picks which flag column, D or W, is set to 1 in the new row. The two
                    // statements differ only in that column, so the one parameter list below
                    // serves both.
                    if (bD)
                    {
                        sql = "insert into phonedownloadtask(MovieID, MovieName, MovieClassID, Torrent, FileUrl, TaskJoinTime,FileID,RealName,FileType,MovieLevel,MovieUrl,MovieAge,MoviePlayer,MovieAreaID,portnum,virtualdir,sha1,type,D) values(?MovieID, ?MovieName,?MovieClassID,?Torrent,?FileUrl,?TaskJoinTime,?FileID,?rm,?FileType,?level,?MovieUrl,?MovieAge,?MoviePlayer,?MovieAreaID,?portnum,?virtualdir,?sha1,?type,1)";
                    }
                    else
                    {
                        sql = "insert into phonedownloadtask(MovieID, MovieName, MovieClassID, Torrent, FileUrl, TaskJoinTime,FileID,RealName,FileType,MovieLevel,MovieUrl,MovieAge,MoviePlayer,MovieAreaID,portnum,virtualdir,sha1,type,W) values(?MovieID, ?MovieName,?MovieClassID,?Torrent,?FileUrl,?TaskJoinTime,?FileID,?rm,?FileType,?level,?MovieUrl,?MovieAge,?MoviePlayer,?MovieAreaID,?portnum,?virtualdir,?sha1,?type,1)";
                    }

                    // The task row goes through connectionStringtaskd, a different connection
                    // string from the one the metadata came from, so the read and the insert do
                    // not share a connection.
                    using (MySqlConnection conn = new MySqlConnection(connectionStringtaskd))
                    {
                        conn.Open();
                        try
                        {
                            MySqlCommand comm = new MySqlCommand();
                            comm.Connection = conn;
                            comm.CommandText = sql;
                            comm.CommandType = CommandType.Text;
                            comm.Parameters.Add("?MovieID", MySqlDbType.VarChar).Value = MovieID;
                            comm.Parameters.Add("?MovieName", MySqlDbType.VarChar).Value = MovieName;
                            comm.Parameters.Add("?MovieClassID", MySqlDbType.VarChar).Value = MovieClassID;
                            comm.Parameters.Add("?Torrent", MySqlDbType.Blob).Value = Torrent;
                            comm.Parameters.Add("?FileUrl", MySqlDbType.VarChar).Value = FileUrl;
                            comm.Parameters.Add("?TaskJoinTime", MySqlDbType.DateTime).Value = DateTime.Now;
                            // Each call gets a new GUID, so each call inserts a new row. Nothing
                            // here checks whether a task for this MovieID or file already exists.
                            comm.Parameters.Add("?FileID", MySqlDbType.VarChar).Value = Guid.NewGuid().ToString();
                            comm.Parameters.Add("?rm", MySqlDbType.VarChar).Value = rm;
                            // Only mp4, in any letter case, is accepted, and it is stored as
                            // xunjie1. Anything else is logged to 出错.log in the startup directory
                            // and returns false before the insert runs, while finally still closes
                            // the connection. A null sFileType throws here and goes to the catch
                            // below instead.
                            if (sFileType.ToLower() == "mp4")
                            {
                                sFileType = "xunjie1";
                            }
                            else
                            {
                                StreamWriter FS2 = File.AppendText(Application.StartupPath + "\\出错.log");
                                FS2.WriteLine(DateTime.Now.ToString() + "  格式错误 " + sFileType + " " + MovieUrl);
                                FS2.Flush();
                                FS2.Close();
                                return false;
                            }
                            comm.Parameters.Add("?FileType", MySqlDbType.VarChar).Value = sFileType;
                            comm.Parameters.Add("?level", MySqlDbType.VarChar).Value = level;
                            comm.Parameters.Add("?MovieUrl", MySqlDbType.VarChar).Value = MovieUrl;
                            comm.Parameters.Add("?MovieAge", MySqlDbType.Int32).Value = MovieAge;
                            comm.Parameters.Add("?MoviePlayer", MySqlDbType.VarChar).Value = MoviePlayer;
                            comm.Parameters.Add("?MovieAreaID", MySqlDbType.Int32).Value = MovieAreaID;
                            comm.Parameters.Add("?portnum", MySqlDbType.VarChar).Value = sportnum;
                            comm.Parameters.Add("?virtualdir", MySqlDbType.VarChar).Value = svirtualdir;
                            comm.Parameters.Add("?sha1", MySqlDbType.VarChar).Value = ssha1;
                            comm.Parameters.Add("?type", MySqlDbType.VarChar).Value = stype;
                            // Success means the server reported at least one affected row. Zero
                            // rows gives false without any log entry.
                            if (comm.ExecuteNonQuery() > 0)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        catch (Exception e)
                        {
                            // ceshi.log is opened relative to the process's current directory, not
                            // the startup path used for 出错.log. The SQL text is logged, but the
                            // parameter values are not.
                            StreamWriter FS = File.AppendText("ceshi.log");
                            FS.WriteLine(DateTime.Now.ToString() + "  " + e.Message + " " + sql);
                            FS.Flush();
                            FS.Close();
                            return false;
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }
                }
                catch (Exception e)
                {
                    StreamWriter FS = File.AppendText("ceshi.log");
                    FS.WriteLine(DateTime.Now.ToString() + "  " + e.Message);
                    FS.Flush();
                    FS.Close();
                    return false;
                }
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// 单链接电影的添加专辑种子
        /// </summary>
        /// <param name="MovieID">电影id</param>
        /// <param name="Torrent">种子文件流</param>
        /// <param name="FileUrl">种子名(m3u8)</param>
        /// <param name="rm">实际的文件名(1.flv)</param>
        /// <param name="sFileType">种子类型</param>
        /// <param name="level">清晰度</param>
        /// <param name="MovieUrl">电影的首页(用于视频下面的链接)</param>
        /// <param name="sportnum">端口</param>
        /// <param name="svirtualdir">虚拟目录</param>
        /// <param name="stype">1单连接 2HLS 3Base64</param>
        public bool insertTorrent(string MovieID, byte[] Torrent, string FileUrl, string rm, string sFileType, string level, string MovieUrl, string sportnum, string svirtualdir, string ssha1, string stype)
        {
            // Follows the same flow as insertTorrentPhone: an empty MovieID returns false, the
            // metadata comes from movieinfo, and the insert goes through connectionStringtaskd.
            // This variant writes newdownloadtask, has no D/W flag and never rejects a file type.
            if (MovieID != "")
            {
                try
                {
                    DataRow dr = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataRow(connSearchMovie
                        , "select MovieName,MovieClassID,movieage,MoviePlayer,MovieAreaID from movieinfo where id=?id", new MySqlParameter("?id", MovieID));
                    string MovieName = dr["MovieName"].ToString();
                    string MovieClassID = dr["MovieClassID"].ToString();
                    string MovieAge = dr["movieage"].ToString();
                    string MoviePlayer = dr["MoviePlayer"].ToString();
                    string MovieAreaID = dr["MovieAreaID"].ToString();
                    string sql = "";
                    sql = "insert into newdownloadtask(MovieID, MovieName, MovieClassID, Torrent, FileUrl, TaskJoinTime,FileID,RealName,FileType,MovieLevel,MovieUrl,MovieAge,MoviePlayer,MovieAreaID,portnum,virtualdir,sha1,type) values(?MovieID, ?MovieName,?MovieClassID,?Torrent,?FileUrl,?TaskJoinTime,?FileID,?rm,?FileType,?level,?MovieUrl,?MovieAge,?MoviePlayer,?MovieAreaID,?portnum,?virtualdir,?sha1,?type)";
                    using (MySqlConnection conn = new MySqlConnection(connectionStringtaskd))
                    {
                        conn.Open();
                        try
                        {
                            MySqlCommand comm = new MySqlCommand();
                            comm.Connection = conn;
                            comm.CommandText = sql;
                            comm.CommandType = CommandType.Text;
                            comm.Parameters.Add("?MovieID", MySqlDbType.VarChar).Value = MovieID;
                            comm.Parameters.Add("?MovieName", MySqlDbType.VarChar).Value = MovieName;
                            comm.Parameters.Add("?MovieClassID", MySqlDbType.VarChar).Value = MovieClassID;
                            comm.Parameters.Add("?Torrent", MySqlDbType.Blob).Value = Torrent;
                            comm.Parameters.Add("?FileUrl", MySqlDbType.VarChar).Value = FileUrl;
                            comm.Parameters.Add("?TaskJoinTime", MySqlDbType.DateTime).Value = DateTime.Now;
                            // A fresh GUID per call means repeated calls with the same arguments
                            // add repeated rows.
                            comm.Parameters.Add("?FileID", MySqlDbType.VarChar).Value = Guid.NewGuid().ToString();
                            comm.Parameters.Add("?rm", MySqlDbType.VarChar).Value = rm;
                            // This mapping is case-sensitive, unlike the phone variant. flv
                            // becomes "lanbedex" and mp4 becomes "xunjie". Any other value is stored
                            // unchanged rather than rejected.
                            if (sFileType == "flv")
                            {
                                sFileType = "lanbedex";
                            }
                            else
                            {
                                if (sFileType == "mp4")
                                {
                                    sFileType = "xunjie";
                                }
                            }
                            comm.Parameters.Add("?FileType", MySqlDbType.VarChar).Value = sFileType;
                            comm.Parameters.Add("?level", MySqlDbType.VarChar).Value = level;
                            comm.Parameters.Add("?MovieUrl", MySqlDbType.VarChar).Value = MovieUrl;
                            comm.Parameters.Add("?MovieAge", MySqlDbType.Int32).Value = MovieAge;
                            comm.Parameters.Add("?MoviePlayer", MySqlDbType.VarChar).Value = MoviePlayer;
                            comm.Parameters.Add("?MovieAreaID", MySqlDbType.Int32).Value = MovieAreaID;
                            comm.Parameters.Add("?portnum", MySqlDbType.VarChar).Value = sportnum;
                            comm.Parameters.Add("?virtualdir", MySqlDbType.VarChar).Value = svirtualdir;
                            comm.Parameters.Add("?sha1", MySqlDbType.VarChar).Value = ssha1;
                            comm.Parameters.Add("?type", MySqlDbType.VarChar).Value = stype;
                            // Returns true only when the insert reports an affected row. Any
                            // exception is logged with the SQL to ceshi.log and becomes false.
                            if (comm.ExecuteNonQuery() > 0)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        catch (Exception e)
                        {
                            StreamWriter FS = File.AppendText("ceshi.log");
                            FS.WriteLine(DateTime.Now.ToString() + "  " + e.Message+" "+sql);
                            FS.Flush();
                            FS.Close();
                            return false;
                        }
                        finally
                        {
                            conn.Close();
                        }
                    }
                }
                catch (Exception e)
                {
                    StreamWriter FS = File.AppendText("ceshi.log");
                    FS.WriteLine(DateTime.Now.ToString() + "  " + e.Message);
                    FS.Flush();
                    FS.Close();
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 根据hash值获取名字
        /// </summary>
        public DataSet GetBaiduMovieName(string hash)
        {
            DataSet ds = null;
            try
            {

                // bdzyAddress is matched as a pipe-delimited list, so the hash must sit between
                // two pipe characters. For example, hash abc matches x|abc|y but not xabcy or
                // abc|y.
                string sql = "select moviename,realname from bdzy where bdzyAddress like ?hash";
                ds = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connSearchBD, sql, new MySqlParameter("?hash", "%|" + hash + "|%"));
            }
            catch
            {
            }
            // A database error is swallowed, so callers can get null and must check for it before
            // reading Tables[0].
            return ds;
        }
        /// <summary>
        /// 根据hash值获取名字
        /// </summary>
        public DataSet GetQvodMovieName(string hash)
        {
            DataSet ds = null;
            try
            {
                string sql = "";
                try
                {
                    // qvoddownload is tried first. If that query throws, the same lookup runs on
                    // qvoddownloadold instead.
                    sql = "select moviename,realname from qvoddownload where hash=?hash";
                    ds = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connSearchQvod, sql, new MySqlParameter("?hash", hash));
                }
                catch
                {
                    sql = "select moviename,realname from qvoddownloadold where hash=?hash";
                    ds = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connSearchQvod, sql, new MySqlParameter("?hash", hash));
                }
                // Also falls back to qvoddownloadold when the first query returned no rows, so a
                // hash found only in the old table is still resolved.
                if (!(ds != null && ds.Tables[0].Rows.Count > 0))
                {
                    sql = "select moviename,realname from qvoddownloadold where hash=?hash";
                    ds = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connSearchQvod, sql, new MySqlParameter("?hash", hash));
                }
            }
            catch
            {
            }
            // An error in the fallback is swallowed and ds keeps what it held, so the result may
            // be null, empty, or from either table.
            return ds;
        }
        /// <summary>
        /// 获取所有电影的专辑ID
        /// </summary>
        public DataSet GetalbumIDs()
        {
            DataSet ds = null;
            try
            {
                // albumIDs<>'' skips rows whose albumIDs is empty. Under SQL comparison rules it
                // also skips rows where albumIDs is NULL, since the comparison is not true for
                // NULL.
                string sql = "select id,albumIDs from movieinfo where albumIDs<>''";

                ds = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connSearchMovie, sql);
            }
            catch
            {
            }
            return ds;
        }
        /// <summary>
        /// 获取所有电影的专辑ID
        /// </summary>
        public DataSet GetalbumIDsd()
        {
            DataSet ds = null;
            try
            {
                string sql = "select id,albumIDs from movieinfo where albumIDs<>''";

                // Runs the same query as GetalbumIDs, but against connectionStringd instead of
                // connSearchMovie.
                ds = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionStringd, sql);
            }
            catch
            {
            }
            return ds;
        }
        /// <summary>
        /// 获取所有电影的专辑ID
        /// </summary>
        public DataSet GetalbumIDsw()
        {
            DataSet ds = null;
            try
            {
                string sql = "select id,albumIDs from movieinfo where albumIDs<>''";

                // Runs the same query as GetalbumIDs, but against connectionStringw.
                ds = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionStringw, sql);
            }
            catch
            {
            }
            return ds;
        }
        /// <summary>
        /// 获取所有的专辑
        /// </summary>
        public DataSet Getalbum()
        {
            DataSet ds = null;
            try
            {
                // Returns every column of every album row, or null if the query fails.
                string sql = "select * from album";

                ds = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connSearchMovie, sql);
            }
            catch {
            }
            return ds;
        }
        /// <summary>
        /// 获取所有的专辑
        /// </summary>
        public DataSet Getalbumd()
        {
            DataSet ds = null;
            try
            {
                string sql = "select * from album";

                // Runs the same query as Getalbum, against connectionStringd.
                ds = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionStringd, sql);
            }
            catch
            {
            }
            return ds;
        }
        /// <summary>
        /// 获取所有的专辑
        /// </summary>
        public DataSet Getalbumw()
        {
            DataSet ds = null;
            try
            {
                string sql = "select * from album";

                // Runs the same query as Getalbum, against connectionStringw.
                ds = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionStringw, sql);
            }
            catch
            {
            }
            return ds;
        }
        /// <summary>
        /// 根据专辑的id获取专辑图片
        /// </summary>
        public byte[] GetalbumPic(string albumID)
        {
            // The albumID argument is compared against album.albumID. A null result, or a value
            // that is not a string, reaches GetFile as null. Unlike the list methods, a database
            // error here is not caught.
            string strSql = "select albumPic from album where albumID = ?albumID";
            return ReadFile(MySql.Data.MySqlClient.MySqlHelper.ExecuteScalar(connSearchMovie, strSql, new MySqlParameter("?albumID", albumID)) as string);
        }
        /// <summary>
        /// 根据专辑的id获取专辑图片
        /// </summary>
        public byte[] GetalbumPicd(string albumID)
        {
            string strSql = "select albumPic from album where albumID = ?albumID";
            // Performs the same lookup as GetalbumPic against connectionStringd. Database errors
            // propagate to the caller.
            return ReadFile(MySql.Data.MySqlClient.MySqlHelper.ExecuteScalar(connectionStringd, strSql, new MySqlParameter("?albumID", albumID)) as string);
        }
        /// <summary>
        /// 根据专辑的id获取专辑图片
        /// </summary>
        public byte[] GetalbumPicw(string albumID)
        {
            string strSql = "select albumPic from album where albumID = ?albumID";
            // Performs the same lookup as GetalbumPic against connectionStringw. Database errors
            // propagate to the caller.
            return ReadFile(MySql.Data.MySqlClient.MySqlHelper.ExecuteScalar(connectionStringw, strSql, new MySqlParameter("?albumID", albumID)) as string);
        }
        //获取过滤的多余的文字
        public string readTxt(string txtName)
        {

            // txtName is joined to the application base directory by plain concatenation and
            // normalised below.
            txtName = AppDomain.CurrentDomain.BaseDirectory + txtName;
            string txt = "";
            string zongbudefunc = "";
            try
            {
                // The base directory gets a trailing separator so that a sibling folder sharing
                // its prefix, such as app2 next to app, cannot pass the StartsWith check.
                string baseDir = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    baseDir += Path.DirectorySeparatorChar;
                }
                txtName = Path.GetFullPath(txtName);
                // A name that resolves outside the base directory, such as ..\x.txt, returns an
                // empty string without reading anything.
                if (!txtName.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                {
                    return zongbudefunc;
                }

                StreamReader sr = new StreamReader(txtName,
                                                     Encoding.GetEncoding("GB2312")
                                                    );

                // 从数据流中读取每一行，直到文件的最后一行
                while ((txt = sr.ReadLine()) != null)
                {
                    // Non-empty lines are trimmed and joined with no separator, so the list files
                    // must carry their own ':' or '|' delimiters inside the lines. For example,
                    // the lines 'a|' and 'b|' give 'a|b|'.
                    if (txt != null && txt != "")
                    {
                        zongbudefunc += txt.Trim();
                    }
                }
                //关闭此StreamReader对象
                sr.Close();
            }
            catch
            {
            }
            // On a read error the text gathered so far is returned, which may be partial or empty.
            return zongbudefunc;
        }
        /// <summary>
        /// Looks up an exact title in the moviename table on the given connection string and
        /// returns the first row's movieID as text.
        /// </summary>
        public string chaMovieName(string moviename, string connMySqlStr)
        {
            string ztmovieid = "";
            try
            {
                // When no row matches, Rows[0] throws and the catch turns that into an empty
                // string, just as it does for any database error.
                string sql = "select * from moviename where moviename=?moviename";
                DataSet ds = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connMySqlStr, sql, new MySqlParameter("?moviename", moviename));

                ztmovieid = ds.Tables[0].Rows[0]["movieID"].ToString();
            }
            catch
            {
            }
            // Callers treat a result longer than two characters as a hit, so an empty string or an
            // ID of one or two characters counts as no match.
            return ztmovieid;
        }
        /// <summary>
        /// 过滤名称
        /// </summary>
        /// <param name="moviename">名称</param>
        /// <param name="filterName">过滤后的名称</param>
        public string filterMoviename(string moviename, out string filterName, string connMySqlStr)
        {
            // fileduo records each candidate tried, each followed by '|'. Later steps use it to
            // skip repeat lookups, and it becomes filterName when nothing matches.
            string fileduo = "";
            // Lowercasing comes first, so every later lookup uses the lowercased title, and the
            // word lists are lowercased before comparing.
            moviename = moviename.ToLower();
            string ztmovieid = "";
            ztmovieid = chaMovieName(moviename, connMySqlStr);
            // The whole lowercased title is tried first. A hit returns it unchanged as filterName.
            if (ztmovieid.Length > 2)
            {
                filterName = moviename;
                return ztmovieid;
            }
            //中文标点符号
            if (moviename.Contains("《") && moviename.Contains("》"))
            {
                // Only the last 》 and the last 《 before it are used.
                int endI = moviename.LastIndexOf('》');
                // LastIndexOf searches backward from the last 》, so it finds the last 《 before it.
                // If there is none, -1 + 1 gives 0 and the text runs from the start; for example,
                // 'abc》x《' yields 'abc'.
                int startI = moviename.LastIndexOf('《', endI) + 1;
                int len = endI - startI;
                string chinese = moviename.Substring(startI, len);
                // A title in 《》 that contains spaces is tried word by word, returning on the first
                // word that hits. For example, 《a b》 tries 'a' and then 'b'.
                if (chinese.Contains(" "))
                {
                    string[] chis = chinese.Split(' ');
                    for (int i = 0; i < chis.Length; i++)
                    {
                        ztmovieid = chaMovieName(chis[i].ToString(), connMySqlStr);
                        filterName = chis[i].ToString();
                        if (ztmovieid.Length > 2)
                        {
                            fileduo = fileduo + filterName + "|";
                            return ztmovieid;
                        }
                        fileduo = fileduo + filterName + "|";
                    }
                }
                else
                {
                    ztmovieid = chaMovieName(chinese, connMySqlStr);
                    filterName = chinese;
                    if (ztmovieid.Length > 2)
                    {
                        fileduo = fileduo + filterName + "|";
                        return ztmovieid;
                    }
                    fileduo = fileduo + filterName + "|";
                }
            }
            else
            {
                //获取需要过滤的标点
                if (fuhao.Length < 1)
                {
                    // fuhao and fuhao_keys are loaded from sign.txt and key.txt only while they
                    // are empty, and later calls reuse them. A missing or empty file is therefore
                    // read again on every call.
                    fuhao = readTxt("sign.txt");
                }
                // sign.txt entries are separated by ':'. An entry containing '|' is an opening and
                // closing mark pair such as '[|]', and both loops below ignore other entries.
                string[] keys = fuhao.Split(':');//全部的标点
                if (fuhao_keys.Length < 1)
                {
                    fuhao_keys = readTxt("key.txt");
                }
                string[] keys2 = fuhao_keys.Split('|');//包含的文字
                for (int i = 0; i < keys.Length; i++)
                {
                    if (keys[i].Contains("|"))
                    {
                        string[] fuhaos = keys[i].Split('|');
                        // Convert.ToChar needs a one-character string, so each side of a mark pair
                        // must be exactly one character or this throws out of the method.
                        string[] moviechs = moviename.Split(Convert.ToChar(fuhaos[0].ToString()));
                        bool bb = true;
                        for (int j = 0; j < moviechs.Length; j++)
                        {
                            // Repeats until the title lacks either mark. Each pass takes the last
                            // opening and the last closing mark and removes at least one
                            // character, so the loop ends.
                            while (bb)
                            {
                                if (moviename.Contains(fuhaos[0].ToString()) && moviename.Contains(fuhaos[1].ToString()))
                                {
                                    int jsu = moviename.LastIndexOf(Convert.ToChar(fuhaos[0].ToString()));
                                    int jsu2 = moviename.LastIndexOf(Convert.ToChar(fuhaos[1].ToString()));
                                    // When the closing mark follows the opening one, the span
                                    // including both marks is examined. Otherwise only that stray
                                    // opening mark is dropped and the loop retries.
                                    if (jsu2 > jsu)
                                    {
                                        int lenn = jsu2 - jsu + 1;
                                        string srt = moviename.Substring(jsu, lenn);
                                        int YESNO = 0;
                                        for (int k = 0; k < keys2.Length; k++)
                                        {
                                            // A span holding any non-empty key.txt word is removed
                                            // whole. Otherwise its inner text is tried as a title.
                                            if (keys2[k].Length > 0 && srt.Contains(keys2[k].ToString().ToLower()))
                                            {
                                                YESNO++;
                                                moviename = moviename.Remove(jsu, lenn);
                                                break;
                                            }
                                        }
                                        if (YESNO == 0)
                                        {
                                            srt = srt.Replace(fuhaos[0].ToString(), "");
                                            srt = srt.Replace(fuhaos[1].ToString(), "");
                                            ztmovieid = chaMovieName(srt, connMySqlStr);
                                            filterName = srt;
                                            if (ztmovieid.Length > 2)
                                            {
                                                fileduo = fileduo + filterName + "|";
                                                return ztmovieid;
                                            }
                                            fileduo = fileduo + filterName + "|";
                                            // On a miss only the two marks are removed and the
                                            // inner text stays. The closing mark shifts left by
                                            // one after the first removal, hence jsu2 - 1. For
                                            // example, with '[|]', 'a[b]c' gives jsu 1 and jsu2 3,
                                            // 'b' is tried, and the title becomes 'abc'.
                                            moviename = moviename.Remove(jsu, 1);
                                            moviename = moviename.Remove(jsu2 - 1, 1);
                                        }
                                    }
                                    else
                                    {
                                        moviename = moviename.Remove(jsu, 1);
                                    }
                                }
                                else
                                {
                                    bb = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                // After every mark pair is handled, the cleaned whole title is tried.
                ztmovieid = chaMovieName(moviename, connMySqlStr);
                filterName = moviename;
                if (ztmovieid.Length > 2)
                {
                    fileduo = fileduo + filterName + "|";
                    return ztmovieid;
                }
                fileduo = fileduo + filterName + "|";
                //去掉日期
                if (moviename.Contains("11") || moviename.Contains("10") || moviename.Contains("09") || moviename.Contains("08") || moviename.Contains("07") || moviename.Contains("06") || moviename.Contains("05") || moviename.Contains("04") || moviename.Contains("03") || moviename.Contains("02") || moviename.Contains("01"))
                {
                    // Any of the substrings 01 through 11 triggers this step, which strips every
                    // digit and the characters 年, 月, 日 and 期. For example, 'show20110305' becomes
                    // 'show'.
                    for (int i = 0; i < 10; i++)
                    {
                        moviename = moviename.Replace(i.ToString(), "");
                    }
                    moviename = moviename.Replace("年", "");
                    moviename = moviename.Replace("月", "");
                    moviename = moviename.Replace("日", "");
                    moviename = moviename.Replace("期", "");
                    // Every mark character named in a sign.txt pair is removed here, whether or
                    // not it is part of a matched pair.
                    for (int i = 0; i < keys.Length; i++)
                    {
                        if (keys[i].Contains("|"))
                        {
                            string[] fuhaos = keys[i].Split('|');
                            moviename = moviename.Replace(fuhaos[0].ToString(), "");
                            moviename = moviename.Replace(fuhaos[1].ToString(), "");
                        }
                        else
                        {
                            continue;
                        }
                    }

                    if (zys.Length < 1)
                    {
                        // zongyi.txt is loaded the same lazy way, with entries separated by '|'.
                        zys = readTxt("zongyi.txt");
                    }
                    string[] zyss = zys.Split('|');

                    for (int i = 0; i < zyss.Length; i++)
                    {
                        if (zyss[i].ToString() == null || zyss[i].ToString() == "")
                        {
                            continue;
                        }
                        // A title containing an entry is replaced by that entry plus (综艺版). Later
                        // entries are then checked against this new value rather than the original
                        // title.
                        if (moviename.Contains(zyss[i].ToString()))
                        {
                            moviename = zyss[i].ToString() + "(综艺版)";
                        }
                    }
                    // Tries the date-stripped title. This step and those before it apply only when
                    // the title had no 《》 pair.
                    ztmovieid = chaMovieName(moviename, connMySqlStr);
                    filterName = moviename;
                    if (ztmovieid.Length > 2)
                    {
                        fileduo = fileduo + filterName + "|";
                        return ztmovieid;
                    }
                    fileduo = fileduo + filterName + "|";
                }
            }
            //移除一些常见的东西
            if (replaceKeys2.Length < 1)
            {
                // Both branches meet here. replace2.txt and then replace.txt list words to delete,
                // and each is loaded lazily into a shared field.
                replaceKeys2 = readTxt("replace2.txt");
            }
            string[] replacestr2 = replaceKeys2.Split('|');
            // moviename3 starts from moviename as it stands after the earlier steps.
            string moviename3 = moviename;
            for (int i = 0; i < replacestr2.Length; i++)
            {
                // Empty entries, such as the one after a trailing '|', are skipped because
                // String.Replace throws when the old value is empty.
                if (replacestr2[i].ToString().ToLower() == "")
                {
                    continue;
                }
                moviename3 = moviename3.Replace(replacestr2[i].ToString().ToLower(), "");
            }
            // A candidate already recorded in fileduo is not looked up again.
            if (!fileduo.Contains(moviename3 + "|"))
            {
                ztmovieid = chaMovieName(moviename3, connMySqlStr);
                filterName = moviename3;
                if (ztmovieid.Length > 2)
                {
                    fileduo = fileduo + filterName + "|";
                    return ztmovieid;
                }
                fileduo = fileduo + filterName + "|";
                // Clearing ztmovieid after a miss means an empty ID is what reaches the final
                // return from this step.
                ztmovieid = "";
            }
            if (replaceKeys.Length < 1)
            {
                replaceKeys = readTxt("replace.txt");
            }
            string[] replacestr = replaceKeys.Split('|');
            // moviename2 also starts from moviename, not from moviename3, so the replace.txt words
            // are applied on their own.
            string moviename2 = moviename;
            for (int i = 0; i < replacestr.Length; i++)
            {
                if (replacestr[i].ToString().ToLower() == "")
                {
                    continue;
                }
                moviename2 = moviename2.Replace(replacestr[i].ToString().ToLower(), "");
            }
            if (!fileduo.Contains(moviename2 + "|"))
            {
                ztmovieid = chaMovieName(moviename2, connMySqlStr);
                filterName = moviename2;
                if (ztmovieid.Length > 2)
                {
                    fileduo = fileduo + filterName + "|";
                    return ztmovieid;
                }
                fileduo = fileduo + filterName + "|";
                ztmovieid = "";
            }
            // With no hit, filterName carries the pipe-joined list of every candidate tried, such
            // as 'x|y|', instead of a single name.
            filterName = fileduo;
            return ztmovieid;
        }
    }
}
