/*
 * Server-side operations that remote clients call on a Hello object: uploading a movie into the
 * movieinfo and movie tables, adding its torrent bytes later, handing out new rows by serial
 * number, recording movie lookups in customermovie, serving poster and album pictures, and small
 * account updates. Movie rows are ordered by MovieSN. InsertMovieToServer assigns the next number,
 * and CheckServerAndClientData and GetServerData let a client that knows its highest number fetch
 * the rows it lacks. Pictures are read through ReadFile, and GetFile first calls IsPicturePath so
 * that only a path stored in a database is served. Most methods catch database failures and report
 * them by a fallback return value or a log line rather than an exception.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Data;

namespace Obdeza.Remoting
{
    public partial class Hello : MarshalByRefObject
    {
        /// <summary>
        /// 客户端上传数据到服务端（上传的是单条数据）
        /// </summary>
        /// <param name="ds">客户端保存的DataSet集合，包含影片信息（Tables[0]）</param>
        /// <returns></returns>
        public string InsertMovieToServer(DataSet ds)
        {
            // A failure before the transaction, such as the serial query, a missing column in the
            // client row or a bad conversion, ends in the outer catch and returns null. A failed
            // insert returns an empty string instead, so callers can tell the two cases apart.
            try
            {
                // The next serial is the highest MovieSN in movieinfo plus one. If rows are
                // numbered up to 57, the query returns 57 and the new movie gets 58. On an empty
                // table ExecuteScalar returns null, Convert.ToInt32 turns that into 0, and the
                // first movie gets 1.
                int currentSN = Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString, "select MovieSN from movieinfo order by MovieSN desc limit 1"));
                currentSN++;
                string movieid = string.Empty;

                // When this guard fails, nothing is inserted and the empty movieid is returned.
                if (currentSN > 0)
                {
                    // Only the first row of the first table is read, and any further rows in the
                    // client's DataSet are ignored.
                    DataTable movie = ds.Tables[0];
                    if (movie.Rows.Count > 0 && movie != null)
                    {
                        // The server chooses the Id, not the client. The same GUID string is the
                        // key in both tables, which is how InsertTorrent later matches a movieinfo
                        // row to its movie row.
                        movieid = Guid.NewGuid().ToString();
                        string name = movie.Rows[0]["MovieName"].ToString();
                        string otherName = movie.Rows[0]["MovieOtherName"].ToString();
                        int classId = Convert.ToInt32(movie.Rows[0]["MovieClassID"]);
                        int areaId = Convert.ToInt32(movie.Rows[0]["MovieAreaID"]);
                        int languageId = Convert.ToInt32(movie.Rows[0]["MovieLanguageID"]);
                        int recommendLevel = Convert.ToInt32(movie.Rows[0]["MovieRecommendLevel"]);
                        string director = movie.Rows[0]["MovieDirector"].ToString();
                        string player = movie.Rows[0]["MoviePlayer"].ToString();
                        string definition = movie.Rows[0]["MovieDefinition"].ToString();
                        string brief = movie.Rows[0]["MovieBrief"].ToString();
                        int size = Convert.ToInt32(movie.Rows[0]["MovieSize"]);
                        // The join time is the server clock at upload, not a value taken from the
                        // client row.
                        DateTime dt = DateTime.Now;
                        // The as cast gives null when the column holds DBNull or anything that is
                        // not a byte array, so a movie can be stored without torrent bytes and
                        // have them set later by InsertTorrent.
                        byte[] torrent = movie.Rows[0]["Torrent"] as byte[];
                        bool isAudited = Convert.ToBoolean(movie.Rows[0]["IsAudited"]);
                        bool islock = Convert.ToBoolean(movie.Rows[0]["IsLock"]);
                        string placard = movie.Rows[0]["MoviePlacard"].ToString();
                        int movieAge = Convert.ToInt32(movie.Rows[0]["MovieAge"]);
                        int SN = currentSN;
                        // Rows inserted by this method are flagged as coming from a client.
                        bool fromclient = true;
                        // The movie table's FilePath column starts out empty.
                        string filepath = string.Empty;
                        MySqlConnection conn = new MySqlConnection(connectionString);
                        conn.Open();
                        // Both inserts share one connection and one transaction, so movieinfo and
                        // movie either both gain the row or neither does.
                        MySqlTransaction tran = conn.BeginTransaction();
                        string sql = "insert into movieinfo(Id,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,MoviePlacard,Torrent,MovieSN,FromClient,MovieAge)   values(?Id,?MovieName,?MovieOtherName,?MovieClassId,?MovieAreaId,?MovieLanguageId,?MovieRecommendLevel,?MovieDirector,?MoviePlayer,?MovieDefinition,?MovieBrief,?MovieSize,?MovieJoinTime,?MoviePlacard,?Torrent,?MovieSN,?FromClient,?MovieAge)";
                        // The movie table names its key MovieID and adds FilePath, and otherwise
                        // mirrors movieinfo column for column.
                        string sql2 = "insert into movie(MovieID,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,MoviePlacard,Torrent,MovieSN,FromClient,MovieAge,FilePath)   values(?MovieID,?MovieName,?MovieOtherName,?MovieClassId,?MovieAreaId,?MovieLanguageId,?MovieRecommendLevel,?MovieDirector,?MoviePlayer,?MovieDefinition,?MovieBrief,?MovieSize,?MovieJoinTime,?MoviePlacard,?Torrent,?MovieSN,?FromClient,?MovieAge,?FilePath)";
                        MySqlCommand comm = new MySqlCommand(sql, conn);
                        comm.Parameters.Clear();
                        comm.Transaction = tran;
                        MySqlCommand comm2 = new MySqlCommand(sql2, conn);
                        comm2.Parameters.Clear();
                        comm2.Transaction = tran;
                        // The two parameter blocks bind the same values with the same types and
                        // sizes. A change made in one block usually needs the same change in the
                        // other, because the two rows are meant to match apart from FilePath.
                        comm.Parameters.Add("?Id", MySqlDbType.String, 50).Value = movieid;
                        comm.Parameters.Add("?MovieName", MySqlDbType.String, 200).Value = name;
                        comm.Parameters.Add("?MovieOtherName", MySqlDbType.String, 200).Value = otherName;
                        comm.Parameters.Add("?MovieClassId", MySqlDbType.Int32).Value = classId;
                        comm.Parameters.Add("?MovieAreaId", MySqlDbType.Int32).Value = areaId;
                        comm.Parameters.Add("?MovieLanguageId", MySqlDbType.Int32).Value = languageId;
                        comm.Parameters.Add("?MovieRecommendLevel", MySqlDbType.Int32).Value = recommendLevel;
                        comm.Parameters.Add("?MovieDirector", MySqlDbType.String, 200).Value = director;
                        comm.Parameters.Add("?MoviePlayer", MySqlDbType.String, 400).Value = player;
                        comm.Parameters.Add("?MovieDefinition", MySqlDbType.String, 50).Value = definition;
                        comm.Parameters.Add("?MovieBrief", MySqlDbType.Text).Value = brief;
                        comm.Parameters.Add("?MovieSize", MySqlDbType.Int32).Value = size;
                        comm.Parameters.Add("?MovieJoinTime", MySqlDbType.DateTime).Value = dt;
                        comm.Parameters.Add("?MoviePlacard", MySqlDbType.String, 500).Value = placard;
                        comm.Parameters.Add("?Torrent", MySqlDbType.Blob).Value = torrent;
                        comm.Parameters.Add("?MovieSN", MySqlDbType.Int32).Value = SN;
                        comm.Parameters.Add("?FromClient", MySqlDbType.Bit).Value = fromclient;
                        comm.Parameters.Add("?MovieAge", MySqlDbType.Int32).Value = movieAge;

                        // The movie row receives the same values as the movieinfo row above, plus
                        // an empty FilePath.
                        comm2.Parameters.Add("?MovieID", MySqlDbType.String, 50).Value = movieid;
                        comm2.Parameters.Add("?MovieName", MySqlDbType.String, 200).Value = name;
                        comm2.Parameters.Add("?MovieOtherName", MySqlDbType.String, 200).Value = otherName;
                        comm2.Parameters.Add("?MovieClassId", MySqlDbType.Int32).Value = classId;
                        comm2.Parameters.Add("?MovieAreaId", MySqlDbType.Int32).Value = areaId;
                        comm2.Parameters.Add("?MovieLanguageId", MySqlDbType.Int32).Value = languageId;
                        comm2.Parameters.Add("?MovieRecommendLevel", MySqlDbType.Int32).Value = recommendLevel;
                        comm2.Parameters.Add("?MovieDirector", MySqlDbType.String, 200).Value = director;
                        comm2.Parameters.Add("?MoviePlayer", MySqlDbType.String, 400).Value = player;
                        comm2.Parameters.Add("?MovieDefinition", MySqlDbType.String, 50).Value = definition;
                        comm2.Parameters.Add("?MovieBrief", MySqlDbType.Text).Value = brief;
                        comm2.Parameters.Add("?MovieSize", MySqlDbType.Int32).Value = size;
                        comm2.Parameters.Add("?MovieJoinTime", MySqlDbType.DateTime).Value = dt;
                        comm2.Parameters.Add("?MoviePlacard", MySqlDbType.String, 500).Value = placard;
                        comm2.Parameters.Add("?Torrent", MySqlDbType.Blob).Value = torrent;
                        comm2.Parameters.Add("?MovieSN", MySqlDbType.Int32).Value = SN;
                        comm2.Parameters.Add("?FromClient", MySqlDbType.Bit).Value = fromclient;
                        comm2.Parameters.Add("?MovieAge", MySqlDbType.Int32).Value = movieAge;
                        comm2.Parameters.Add("?FilePath", MySqlDbType.String, 200).Value = filepath;
                        // If either insert or the commit throws, the transaction is rolled back
                        // and movieid is cleared. The caller then gets an empty string rather than
                        // an Id for a row that does not exist.
                        try
                        {
                            comm.ExecuteNonQuery();
                            comm2.ExecuteNonQuery();
                            tran.Commit();
                        }
                        catch
                        {
                            tran.Rollback();
                            conn.Close();
                            conn.Dispose();
                            movieid = string.Empty;
                        }
                        finally
                        {
                            // The finally block closes and disposes the connection on both the
                            // success path and the failure path.
                            conn.Close();
                            conn.Dispose();
                        }

                    }
                }
                // The result is the new GUID on success. It is an empty string when the client
                // table had no rows, the serial guard failed, or the transaction was rolled back.
                return movieid;
            }
            catch
            {
                return null;
            }
        }




        /// <summary>
        /// 检查客户端和服务端数据差异
        /// </summary>
        /// <param name="currentSN">客户端最大SN号</param>
        /// <returns>SN号大于当前SN的数据</returns>
        public int CheckServerAndClientData(int currentSN)
        {
            // Counts the server movies numbered after the client's highest MovieSN. A client
            // holding up to 40 when the server has up to 45 gets 5, which is how many single-row
            // calls to GetServerData it still needs.
            int num = 0;
            // currentSN is an int, so the formatted text is always a plain number.
            string sql = string.Format("select count(Id) from movieInfo where MovieSN > {0}", currentSN);
            try
            {
                num = Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString, sql, null));
            }
            catch
            {
                // A query failure reports 0, which a caller cannot tell apart from being up to
                // date.
                num = 0;
            }
            return num;
        }

        /// <summary>
        /// Records a movie name, a second name and the server time in customermovie. JoinTime is
        /// sent as formatted text rather than as a DateTime parameter.
        /// </summary>
        public void AddServerMovieInfo(string moviename, string name)
        {
            string sql;
            StreamWriter sw;
            try
            {
                sql = "insert into customermovie(MovieName,Name,JoinTime) values(?MovieName,?Name,?JoinTime)";
                MySqlParameter[] mParms = new MySqlParameter[] {
                    new MySqlParameter("?MovieName", moviename),
                    new MySqlParameter("?Name", name),
                    new MySqlParameter("?JoinTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
                MySqlHelper.ExecuteNonQuery(connectionString, sql, mParms);
            }
            catch (Exception e)
            {
                // On failure, the exception message is appended to AddServerMovieInfo.log, which
                // is resolved against the process's current directory. The log write itself is not
                // wrapped in a try, so an I/O error here propagates to the remote caller.
                sw = File.AppendText("AddServerMovieInfo.log");
                using (sw)
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + e.Message);
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// 记录客户端查询的影片
        /// </summary>
        /// <param name="moviename">影片名</param>
        public void AddServerMovieInfo(string name)
        {
            // This overload writes only MovieName and swallows every error, so nothing signals a
            // failed insert.
            try
            {
                string sql = "insert into customermovie(MovieName) values(?MovieName)";
                MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("?MovieName", name));
            }
            catch
            {
            }
        }

        /// <summary>
        /// 记录客户端查询的影片
        /// </summary>
        /// <param name="moviename">影片名</param>
        public void AddServerMovieInfo(string moviename, string name, string changeName)
        {
            // Works like the two-name overload but also stores changeName in its own column.
            // Failures go to the same log file.
            string sql;
            StreamWriter sw;
            try
            {
                sql = "insert into customermovie(MovieName,changeName,Name,JoinTime) values(?MovieName,?ChangeName,?Name,?JoinTime)";
                MySqlParameter[] mParms = new MySqlParameter[] {
                    new MySqlParameter("?MovieName", moviename),
                    new MySqlParameter("?ChangeName", changeName),
                    new MySqlParameter("?Name", name),
                    new MySqlParameter("?JoinTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
                MySqlHelper.ExecuteNonQuery(connectionString, sql, mParms);
            }
            catch (Exception e)
            {
                sw = File.AppendText("AddServerMovieInfo.log");
                using (sw)
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + e.Message);
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// 记录客户端查询的影片
        /// </summary>
        /// <param name="moviename">影片名</param>
        public void AddServerMovieInfod(string name)
        {
            // Identical to AddServerMovieInfo(string) except that it writes through
            // connectionStringd.
            try
            {
                string sql = "insert into customermovie(MovieName) values(?MovieName)";
                MySqlHelper.ExecuteNonQuery(connectionStringd, sql, new MySqlParameter("?MovieName", name));
            }
            catch
            {
            }
        }
        /// <summary>
        /// 记录客户端查询的影片
        /// </summary>
        /// <param name="moviename">影片名</param>
        public void AddServerMovieInfow(string name)
        {
            // Identical to AddServerMovieInfo(string) except that it writes through
            // connectionStringw.
            try
            {
                string sql = "insert into customermovie(MovieName) values(?MovieName)";
                MySqlHelper.ExecuteNonQuery(connectionStringw, sql, new MySqlParameter("?MovieName", name));
            }
            catch
            {
            }
        }

        /// <summary>
        /// 单独将二进制文件上传到服务端
        /// </summary>
        /// <param name="movieId"></param>
        /// <param name="torrent"></param>
        public void InsertTorrent(string movieId, byte[] torrent)
        {
            // This method has no outer try, so a failure while opening the connection or running
            // any statement before the commit reaches the caller as an exception.
            MySqlConnection conn = new MySqlConnection(connectionString);
            conn.Open();
            MySqlTransaction tran = conn.BeginTransaction();
            // Sets the torrent bytes on the movieinfo row with this Id. If no row matches, the
            // update changes nothing and the rest of the method still runs.
            string sql = "update movieinfo set Torrent = ?Torrent where Id =?Id";
            MySqlCommand comm = new MySqlCommand(sql, conn);
            comm.Parameters.Clear();
            comm.Parameters.Add("?Torrent", MySqlDbType.Blob).Value = torrent;
            comm.Parameters.Add("?Id", MySqlDbType.String, 50).Value = movieId;
            comm.Transaction = tran;
            comm.ExecuteNonQuery();

            string sql1 = "select count(MovieName) from movie where MovieId = ?MovieId";
            MySqlCommand comm1 = new MySqlCommand(sql1, conn);
            comm1.Parameters.Clear();
            comm1.Parameters.Add("?MovieId", MySqlDbType.String, 50).Value = movieId;
            comm1.Transaction = tran;
            // Checks whether the movie table already holds a row keyed by the same id.
            // InsertMovieToServer creates both rows together, so the copy below runs only for
            // movieinfo rows that have no movie counterpart.
            int num = Convert.ToInt32(comm1.ExecuteScalar());
            if (num <= 0)
            {
                // Reads the full movieinfo row inside the same transaction, so it sees the torrent
                // just written and the copy carries it.
                string sql2 = "select Id,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,MoviePlacard,Torrent,MovieSN,FromClient,MovieAge from movieinfo where Id = ?Id";
                MySqlCommand comm2 = new MySqlCommand(sql2, conn);
                comm2.Parameters.Clear();
                comm2.Parameters.Add("?Id", MySqlDbType.String, 50).Value = movieId;
                comm2.Transaction = tran;
                MySqlDataAdapter adapter = new MySqlDataAdapter();
                adapter.SelectCommand = comm2;
                DataSet ds = new DataSet();
                adapter.Fill(ds, "mi");
                DataTable movieinfo = ds.Tables["mi"];
                // When no movieinfo row has this Id, nothing is copied and only the commit
                // follows.
                if (movieinfo.Rows.Count > 0)
                {
                    string insertSql = "insert into movie(MovieID,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,MoviePlacard,Torrent,MovieSN,FromClient,MovieAge,FilePath)   values(?MovieID,?MovieName,?MovieOtherName,?MovieClassId,?MovieAreaId,?MovieLanguageId,?MovieRecommendLevel,?MovieDirector,?MoviePlayer,?MovieDefinition,?MovieBrief,?MovieSize,?MovieJoinTime,?MoviePlacard,?Torrent,?MovieSN,?FromClient,?MovieAge,?FilePath)";
                    MySqlCommand comm3 = new MySqlCommand(insertSql, conn);
                    comm3.Parameters.Clear();
                    // Values are copied column by column from the row just read, and FilePath is
                    // set empty as in InsertMovieToServer.
                    comm3.Parameters.Add("?MovieID", MySqlDbType.String, 50).Value = movieinfo.Rows[0]["Id"].ToString();
                    comm3.Parameters.Add("?MovieName", MySqlDbType.String, 200).Value = movieinfo.Rows[0]["MovieName"].ToString();
                    comm3.Parameters.Add("?MovieOtherName", MySqlDbType.String, 200).Value = movieinfo.Rows[0]["MovieOtherName"].ToString();
                    comm3.Parameters.Add("?MovieClassId", MySqlDbType.Int32).Value = Convert.ToInt32(movieinfo.Rows[0]["MovieClassId"]);
                    comm3.Parameters.Add("?MovieAreaId", MySqlDbType.Int32).Value = Convert.ToInt32(movieinfo.Rows[0]["MovieAreaId"]);
                    comm3.Parameters.Add("?MovieLanguageId", MySqlDbType.Int32).Value = Convert.ToInt32(movieinfo.Rows[0]["MovieLanguageId"]);
                    comm3.Parameters.Add("?MovieRecommendLevel", MySqlDbType.Int32).Value = Convert.ToInt32(movieinfo.Rows[0]["MovieRecommendLevel"]);
                    comm3.Parameters.Add("?MovieDirector", MySqlDbType.String, 200).Value = movieinfo.Rows[0]["MovieDirector"].ToString();
                    comm3.Parameters.Add("?MoviePlayer", MySqlDbType.String, 400).Value = movieinfo.Rows[0]["MoviePlayer"].ToString();
                    comm3.Parameters.Add("?MovieDefinition", MySqlDbType.String, 50).Value = movieinfo.Rows[0]["MovieDefinition"].ToString();
                    comm3.Parameters.Add("?MovieBrief", MySqlDbType.Text).Value = movieinfo.Rows[0]["MovieBrief"].ToString();
                    comm3.Parameters.Add("?MovieSize", MySqlDbType.Int32).Value = Convert.ToInt32(movieinfo.Rows[0]["MovieSize"]);
                    // MovieJoinTime keeps the movieinfo value instead of taking the current time.
                    comm3.Parameters.Add("?MovieJoinTime", MySqlDbType.DateTime).Value = Convert.ToDateTime(movieinfo.Rows[0]["MovieJoinTime"]);
                    comm3.Parameters.Add("?MoviePlacard", MySqlDbType.String, 500).Value = movieinfo.Rows[0]["MoviePlacard"].ToString();
                    comm3.Parameters.Add("?Torrent", MySqlDbType.Blob).Value = movieinfo.Rows[0]["Torrent"] as byte[];
                    comm3.Parameters.Add("?MovieSN", MySqlDbType.Int32).Value = Convert.ToInt32(movieinfo.Rows[0]["MovieSN"]);
                    comm3.Parameters.Add("?FromClient", MySqlDbType.Bit).Value = Convert.ToBoolean(movieinfo.Rows[0]["FromClient"]);
                    comm3.Parameters.Add("?MovieAge", MySqlDbType.Int32).Value = Convert.ToInt32(movieinfo.Rows[0]["MovieAge"]);
                    comm3.Parameters.Add("?FilePath", MySqlDbType.String, 200).Value = string.Empty;
                    comm3.Transaction = tran;
                    comm3.ExecuteNonQuery();
                }
            }
            try
            {
                // Only the commit sits in this try. A failed commit is rolled back and swallowed,
                // so the caller cannot tell it apart from success.
                tran.Commit();
            }
            catch
            {
                tran.Rollback();
                conn.Close();
                conn.Dispose();
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// 从服务器获取增量数据
        /// </summary>
        /// <param name="currentSN">本地影片信息SN</param>
        /// <param name="currentNameSN">本地搜索影片信息SN</param>
        /// <returns>DataSet数组，第一个数据集是影片信息，第二个数据集是搜索影片信息</returns>
        public DataSet[] GetServerData(int currentSN, int currentNameSN)
        {
            try
            {
                #region 影片信息
                // Returns only the single next movieinfo row after currentSN, so a client catching
                // up calls this repeatedly, each time passing the MovieSN it just received. With a
                // client at 40 and server rows 41 to 45, the first call returns row 41 and the
                // next call, given 41, returns 42.
                string sql1 = "select * from movieinfo where MovieSN > ?MovieSN order by MovieSN asc limit 1";
                MySqlParameter[] mParms1 = new MySqlParameter[]{
                new MySqlParameter("?MovieSN",MySqlDbType.Int32)};
                mParms1[0].Value = currentSN;
                DataSet ds = MySqlHelper.ExecuteDataset(connectionString, sql1, mParms1);
                #endregion

                #region 客户搜索影片信息
                // The moviename table is paged the same way by MovieNameSN, independently of the
                // movie serial.
                string sql2 = "select * from moviename where MovieNameSN > ?MovieNameSN order by MovieNameSN asc limit 1";
                MySqlParameter[] mParms2 = new MySqlParameter[]{
                new MySqlParameter("?MovieNameSN",MySqlDbType.Int32)};
                mParms2[0].Value = currentNameSN;
                DataSet ds1 = MySqlHelper.ExecuteDataset(connectionString, sql2, mParms2);
                #endregion
                // Index 0 holds the movie DataSet and index 1 the moviename DataSet. Either one
                // may hold an empty table when the client is already current on that table.
                DataSet[] dataSetArray = new DataSet[2] { ds, ds1 };
                return dataSetArray;
            }
            catch
            {
                // Any query failure returns null for the whole pair, not just for the table that
                // failed.
                return null;
            }
        }

        /// <summary>
        /// 从服务端获取图片文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public byte[] GetFile(string filePath)
        {
            // The file is read only when IsPicturePath finds this exact string stored as a poster
            // or album picture path. Otherwise null is returned without touching the disk.
            if (!IsPicturePath(filePath))
                return null;
            return ReadFile(filePath);
        }

        // Hello's own picture methods read the path that they have just taken from the databases, so they skip the
        // check that GetFile makes for a caller's path.
        private static byte[] ReadFile(string filePath)
        {
            // A null path or a missing file returns null, since File.Exists returns false for
            // null.
            if (File.Exists(filePath))
            {
                FileInfo fileInfo = new FileInfo(filePath);
                using (FileStream fileStream = fileInfo.OpenRead())
                {
                    // The whole file is loaded into one buffer sized from its length on disk.
                    byte[] bytes = new byte[fileInfo.Length];
                    fileStream.Read(bytes, 0, Convert.ToInt32(fileInfo.Length));
                    return bytes;
                }
            }
            return null;
        }

        // Only the poster and album picture paths that the movie databases hold are read.
        private bool IsPicturePath(string filePath)
        {
            // Each query in sqls runs against every connection string in the matching entry of
            // conns. Poster paths are looked up in movieinfo through connectionString,
            // connectionStringd and connectionStringw. Album pictures are looked up in album
            // through connSearchMovie, connectionStringd and connectionStringw.
            string[] sqls = { "select count(*) from movieinfo where MoviePlacard = ?path", "select count(*) from album where albumPic = ?path" };
            string[][] conns = { new string[] { connectionString, connectionStringd, connectionStringw }, new string[] { connSearchMovie, connectionStringd, connectionStringw } };
            // The first count above zero returns true at once, and the remaining databases are not
            // queried.
            for (int i = 0; i < sqls.Length; i++)
            {
                foreach (string conn in conns[i])
                {
                    // A database that throws is skipped rather than ending the check, so one
                    // failing connection does not hide a path that another database lists.
                    try
                    {
                        if (Convert.ToInt32(MySqlHelper.ExecuteScalar(conn, sqls[i], new MySqlParameter("?path", filePath))) > 0)
                            return true;
                    }
                    catch
                    {
                    }
                }
            }
            // Reached only when all six queries have returned zero or failed.
            return false;
        }
        /// <summary>
        /// 从服务端获取封面文件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public byte[] GetFileImage(string MovieID)
        {

            try
            {
                string sql = "select MoviePlacard from movieinfo where id = ?MovieID";
                // The stored MoviePlacard path goes straight to ReadFile without the IsPicturePath
                // check. An unknown id gives a null scalar and a DBNull column fails the as cast,
                // so both reach ReadFile as null and produce a null result.
                return ReadFile(MySqlHelper.ExecuteScalar(connectionString, sql, new MySqlParameter("?MovieID", MovieID)) as string);
            }
            catch
            {
                return null;
            }
        }
        //服务端获取图片dong
        public byte[] GetFileImaged(string MovieID)
        {

            try
            {
                string sql = "select MoviePlacard from movieinfo where id = ?MovieID";
                // Same lookup as GetFileImage, but through connectionStringd.
                return ReadFile(MySqlHelper.ExecuteScalar(connectionStringd, sql, new MySqlParameter("?MovieID", MovieID)) as string);
            }
            catch
            {
                return null;
            }
        }
        public byte[] GetFileImagew(string MovieID)
        {

            try
            {
                string sql = "select MoviePlacard from movieinfo where id = ?MovieID";
                // Same lookup as GetFileImage, but through connectionStringw.
                return ReadFile(MySqlHelper.ExecuteScalar(connectionStringw, sql, new MySqlParameter("?MovieID", MovieID)) as string);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 从服务端获取当前时间
        /// </summary>
        /// <returns></returns>
        public DateTime Now()
        {
            // Gives clients the server's local clock, so they can compare times against the server
            // rather than their own machine.
            return DateTime.Now;
        }
        /// <summary>
        /// 调用存储过程对相应账户减一天
        /// </summary>
        /// <param name="UserId">账号</param>
        /// <returns></returns>
        public int CDays(string UserId)
        {
            // Calls the stored procedure dda with the account name. The return value, 1 or -1,
            // says only whether the call threw, not what the procedure changed.
            string sql = "call dda(?UserId)";
            try
            {
                MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("?UserId", UserId));
                return 1;
            }
            catch
            {
                return -1;
            }
        }

        public bool UpdateMovieCT(string MovieID, int state)
        {
            // state is an int concatenated into the statement text, so it always appears as a
            // plain number, while MovieID goes in as a parameter. The result is true unless the
            // call threw.
            string sql = "call UpdateMovieCT(" + state.ToString() + ",?MovieID)";
            try
            {
                MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("?MovieID", MovieID));
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 更新抢播状态
        /// </summary>
        /// <param name="UName">帐号</param>
        /// <param name="state">状态</param>
        /// <returns></returns>
        public bool UpdateAgency(string UName, int state)
        {
            // A true result means the statement ran without error, even when no user row matched
            // the name.
            string sql = "update user set agency = ?state where Name = ?UName";
            try
            {
                MySqlParameter pUName = new MySqlParameter("UName", MySqlDbType.String);
                pUName.Value = UName;
                MySqlParameter pstate = new MySqlParameter("state", MySqlDbType.Int32);
                pstate.Value = state;
                MySqlParameter[] mparm = new MySqlParameter[] {pstate, pUName };
                MySqlHelper.ExecuteNonQuery(connectionString, sql, mparm);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 读取该帐号剩余时间
        /// </summary>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public int CheckUserDays(string UserId)
        {
            try
            {
                // limit 1 takes a single row if several users share the name.
                string sql = "select LeftDays from user where Name = ?UserId limit 1";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionString, sql, new MySqlParameter("?UserId", UserId));
                // An unknown account leaves the table empty, so Rows[0] throws and the catch
                // returns 0, the same as an account with no days left. A value that int.Parse
                // cannot read also ends in 0.
                return int.Parse(ds.Tables[0].Rows[0][0].ToString());
            }
            catch
            {
                return 0;
            }

        }
    }
}
