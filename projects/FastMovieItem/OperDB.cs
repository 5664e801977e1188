/*
 * Keeps the local MySQL movie catalogue in step with downloads: it fetches cover images, stores a
 * movie's row once its download finishes, imports movie rows from a supplied table, and records
 * each downloaded part file as a child row. Most operations come in pairs: one works on movie,
 * album and childmovie, and its Phone twin runs the same logic on movie_m, album_m and
 * childmovie_m. New movie rows come either from a remote Hello object reached over .NET Remoting
 * or from the caller's DataTable, and each insert also raises the movie count of every album
 * listed in the row. Child parts go from IntoChilldMoviebt to IntoChilldMovie, which asks
 * FileIsExist whether the part is already stored before it inserts a row or moves an existing one.
 * Each public method catches its own exceptions, writing most of them to a text log instead of
 * rethrowing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Data;
using MySql.Data.MySqlClient;
using System.Diagnostics;
using System.Runtime.Remoting;
using Obdeza;
using Obdeza.Remoting;



namespace FastMovieItem
{
    class OperDB
    {
        /// <summary>
        /// Copied from Program.connectionString once, when the class is first used; a later
        /// reassignment of Program.connectionString is not seen here, so that value must be set
        /// before any OperDB call.
        /// </summary>
        private static string connectionString = Program.connectionString;


        #region 下载封面图片

        /// <summary>
        /// 下载封面图片
        /// </summary>
        /// <param name="id"></param>
        public static void DownloadPicByMovieID(Object id)
        {
            // The object parameter matches the ParameterizedThreadStart shape, so the method can
            // be handed straight to a thread; a null id throws inside this try and is logged with
            // an empty id.
            try
            {
               // The download itself is done by ModifyMovie.DownloadPic, given the movie ID as
               // text and the shared connection string.
               ModifyMovie.DownloadPic(id.ToString() , connectionString); 
            }
            catch (Exception ex)
            {
                // AppendText keeps earlier entries, unlike the CreateText logs used elsewhere in
                // this class, which truncate the file on every error; the path is under the
                // application's startup folder rather than the working directory.
                using (StreamWriter wr = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    // Each entry is the local time, the id, the exception message and a fixed
                    // suffix string.
                    wr.WriteLine(DateTime.Now.ToString() + " " + id + "  " + ex.Message + "panelDownload.cs18");
                    wr.Flush();
                    wr.Close();
                }
            }
        }

        /// <summary>
        ///手机版下载封面图片
        /// </summary>
        /// <param name="id"></param>
        public static void DownloadPicByMovieIDPhone(Object id)
        {
            // Same as DownloadPicByMovieID but through ModifyMovie.DownloadPicPhone.
            try
            {
                ModifyMovie.DownloadPicPhone(id.ToString(), connectionString);
            }
            catch (Exception ex)
            {
                // Failures go to the same panelDownload.log with the same suffix as the desktop
                // download, so the two cannot be told apart in the log.
                using (StreamWriter wr = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    wr.WriteLine(DateTime.Now.ToString() + " " + id + "  " + ex.Message + "panelDownload.cs18");
                    wr.Flush();
                    wr.Close();
                }
            }
        }

        #endregion
        #region 下载完成后入库

        /// <summary>
        /// 下载完成后入库
        /// </summary>
        /// <param name="movieID"></param>
        public static void DownOKInToDB(string movieID)
        {
            // Two paths: if the local movie table lacks the ID, the movie's rows are fetched from
            // the remote server and inserted; otherwise only the join time and cover path of the
            // existing row are refreshed. No exception reaches the caller.
            try
            {
                // Declared outside the inner try so that its catch can log whichever statement was
                // built last.
                string strSQL = "";

                // Expected location of a locally saved cover, e.g. for ID abc it is the site path
                // followed by \FastMovieWebSite\pic\abc.jpg; it is used only when that file
                // exists.
                string pngPath = AppCode.MhPublic.GetWebSitePath() + @"\FastMovieWebSite\pic\" + movieID + ".jpg";
                //首先检查本地数据库是否存在
                MySqlParameter[] selParm = { new MySqlParameter("?MovieId", movieID) };
                // MoviePlacard is selected as well because the update branch compares it with the
                // local cover path.
                DataTable dtMovie = MySqlHelper.ExecuteDataset(connectionString, "select MovieId,MoviePlacard from movie where MovieId = ?MovieId", selParm).Tables[0];
                if (dtMovie.Rows.Count <= 0)
                {
                    // Activator.GetObject only builds a Remoting proxy for this URL; nothing is
                    // sent until CheckServerMovieIDd is called. If the proxy cannot be cast to
                    // Hello, num is null and the call throws into the outer catch.
                    string url = FastMovie.TcpUrld;
                    Hello num = Activator.GetObject(typeof(Hello), url) as Hello;
                    DataSet ds = num.CheckServerMovieIDd(movieID);
                    // An empty result table means the server returned no row for this ID, and
                    // nothing is written.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // This try wraps the whole loop, so a failure on one row stops all
                        // remaining rows as well as that row's album update.
                        try
                        {
                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                // A DBNull tagstime also reads as an empty string; the fixed
                                // default lets Convert.ToDateTime below succeed instead of
                                // throwing.
                                if (dr["tagstime"].ToString() == "")
                                {
                                    dr["tagstime"] = "2000-01-01 00:00:00";
                                }

                                // The values are set by array index below, so adding or reordering
                                // a parameter means renumbering every assignment that follows it.
                                strSQL = "INSERT INTO movie( MovieID,MovieName , MovieOtherName , MovieClassID ,MovieClassID1, MovieAreaID , MovieLanguageID , MovieRecommendLevel , MovieDirector , MoviePlayer, MovieDefinition , MovieBrief , MovieSize , MovieJoinTime ,UploadUserID, MoviePlacard ,MovieAge,HitCount,MonthHit,isFile,DownCount,FromClient,ServerID,MovieSN,albumids,tags,tagstime) values(?MovieId,?MovieName,?MovieOtherName,?MovieClassId,?movieClassId1,?MovieAreaId,?MovieLanguageId,?MovieRecommendLevel,?MovieDirector,?MoviePlayer,?MovieDefinition,?MovieBrief,?MovieSize,?MovieJoinTime,?UploadUserID,?MoviePlacard,?MovieAge,?HitCount,?MonthHit,?isFile,?DownCount,?FromClient,?ServerID,?MovieSN,?albumIDs,?tags,?tagstime)";
                                // Each parameter carries a declared MySQL type and size, while the
                                // values assigned below are mostly strings, even for the Int32
                                // parameters.
                                MySqlParameter[] parm = {
														new MySqlParameter("?MovieId", MySqlDbType.VarChar , 50),
														new MySqlParameter("?MovieName", MySqlDbType.VarChar , 200),
														new MySqlParameter("?MovieOtherName", MySqlDbType.VarChar , 200),
														new MySqlParameter("?MovieClassId", MySqlDbType.Int32),
                                                        new MySqlParameter("?movieClassId1", MySqlDbType.Int32),
														new MySqlParameter("?MovieAreaId", MySqlDbType.Int32),
														new MySqlParameter("?MovieLanguageId", MySqlDbType.Int32),
														new MySqlParameter("?MovieRecommendLevel", MySqlDbType.Int32),
														new MySqlParameter("?MovieDirector", MySqlDbType.VarChar , 200),
														new MySqlParameter("?MoviePlayer", MySqlDbType.VarChar , 400),
														new MySqlParameter("?MovieDefinition", MySqlDbType.VarChar , 50),
														new MySqlParameter("?MovieBrief", MySqlDbType.Text),
														new MySqlParameter("?MovieSize", MySqlDbType.Int32),
														new MySqlParameter("?MovieJoinTime", MySqlDbType.DateTime),
														new MySqlParameter("?UploadUserID", MySqlDbType.Int32),
														new MySqlParameter("?MoviePlacard", MySqlDbType.VarChar , 500),
														new MySqlParameter("?MovieAge", MySqlDbType.Int32),														
														new MySqlParameter("?HitCount", MySqlDbType.Int32),
														new MySqlParameter("?MonthHit", MySqlDbType.Int32),
														new MySqlParameter("?isFile", MySqlDbType.Int32),
														new MySqlParameter("?DownCount", MySqlDbType.Int32),
														new MySqlParameter("?FromClient", MySqlDbType.Int32),
                                                        new MySqlParameter("?ServerID", MySqlDbType.Int32),
                                                        new MySqlParameter("?MovieSN", MySqlDbType.Int32),
                                                        new MySqlParameter("?albumIDs", MySqlDbType.VarChar , 500),
                                                        new MySqlParameter("?tags", MySqlDbType.VarChar , 500),
                                                        new MySqlParameter("?tagstime", MySqlDbType.VarChar , 50)    
                                    };
                                // The server row's key column is ID; it is stored locally as
                                // MovieID.
                                parm[0].Value = dr["ID"].ToString();
                                parm[1].Value = dr["MovieName"].ToString();
                                parm[2].Value = dr["MovieOtherName"].ToString();
                                // The source's MovieClassId1 feeds the MovieClassID column and its
                                // MovieClassId feeds MovieClassID1, the same crossed mapping
                                // ImportXLToMovie uses.
                                parm[3].Value = dr["MovieClassId1"].ToString();
                                parm[4].Value = dr["MovieClassId"].ToString();
                                parm[5].Value = dr["MovieAreaId"].ToString();
                                parm[6].Value = dr["MovieLanguageId"].ToString();
                                parm[7].Value = dr["MovieRecommendLevel"].ToString();
                                parm[8].Value = dr["MovieDirector"].ToString();
                                parm[9].Value = dr["MoviePlayer"].ToString();
                                parm[10].Value = dr["MovieDefinition"].ToString();
                                parm[11].Value = dr["MovieBrief"].ToString();
                                parm[12].Value = dr["MovieSize"].ToString();
                                // Join time is the local time of the insert, not a value taken
                                // from the server.
                                parm[13].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                parm[14].Value = dr["UploadUserID"].ToString();
                                // Each backslash in the server's placard path is doubled, e.g. a\b
                                // becomes a\\b; this value is kept only when no local cover file
                                // exists.
                                parm[15].Value = dr["MoviePlacard"].ToString().Replace(@"\", @"\\");
                                parm[16].Value = dr["MovieAge"].ToString();
                                // HitCount, MonthHit, isFile, DownCount, FromClient and ServerID
                                // all start at zero for a newly stored movie.
                                parm[17].Value = 0;
                                parm[18].Value = 0;
                                parm[19].Value = 0;
                                parm[20].Value = 0;
                                parm[21].Value = 0;
                                parm[22].Value = 0;
                                parm[23].Value = dr["MovieSN"].ToString();
                                parm[24].Value = dr["albumIDs"].ToString();
                                parm[25].Value = dr["tags"].ToString();
                                // Normalised to yyyy-MM-dd HH:mm:ss text because the parameter is
                                // VarChar; a non-empty value that cannot be parsed throws here and
                                // ends the loop.
                                parm[26].Value = Convert.ToDateTime(dr["tagstime"]).ToString("yyyy-MM-dd HH:mm:ss");

                                // A cover already downloaded to the site folder takes precedence
                                // over the server's placard path.
                                if (File.Exists(pngPath))
                                {
                                    parm[15].Value = pngPath;
                                }

                                // The album update below runs only after this insert succeeds, so
                                // an album is never counted for a movie whose insert failed.
                                MySqlHelper.ExecuteNonQuery(connectionString, strSQL, parm);

                                //更新专辑的个数
                                string albumids = dr["albumids"].ToString();
                                // A row with no album IDs, including a DBNull value, skips the
                                // album update.
                                if (albumids != null && albumids != "")
                                {
                                    strSQL = "";
                                    // IDs are pipe-separated; trailing or doubled pipes yield
                                    // empty pieces, which are skipped below.
                                    string[] albumid = albumids.Split('|');
                                    // localUpdateTime is embedded as text in the current culture's
                                    // default DateTime format, unlike the fixed yyyy-MM-dd format
                                    // used for the movie columns.
                                    strSQL = string.Format("update album set localUpdateTime='{0}',movieCount=movieCount+1 where", DateTime.Now.ToString());
                                    List<MySqlParameter> albumParm = new List<MySqlParameter>();
                                    // For 3|5| the loop builds where albumID=?albumID1 or
                                    // albumID=?albumID1 or albumID=?albumID2; the first ID appears
                                    // twice, but each album row still matches once and gains one
                                    // in movieCount.
                                    int i = 0;
                                    foreach (string id in albumid)
                                    {
                                        if (id != "")
                                        {
                                            // The counter advances only on non-empty IDs, so
                                            // parameter names stay consecutive: albumID1, albumID2
                                            // and so on.
                                            i++;
                                            albumParm.Add(new MySqlParameter("?albumID" + i, id));
                                            if (i == 1)
                                            {
                                                strSQL = strSQL + " albumID=?albumID" + i;
                                            }
                                            strSQL = strSQL + " or albumID=?albumID" + i;

                                        }
                                    }
                                    // If every piece was empty, e.g. for a value of just |, the
                                    // statement still ends at where, and the server error it
                                    // raises is swallowed by the empty catch.
                                    if (strSQL != "")
                                    {
                                        try
                                        {
                                            // Album count failures are ignored so they neither
                                            // block nor undo the movie insert that already ran.
                                            MySqlHelper.ExecuteNonQuery(connectionString, strSQL, albumParm.ToArray());

                                        }
                                        catch { }
                                    }
                                }



                            }
                        }
                        catch (Exception ex)
                        {
                            // CreateText replaces the whole file, so the log holds only the latest
                            // error, and the relative name resolves against the current working
                            // directory; strSQL shows the insert or album statement last built.
                            using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + " asdfsadfsdf " + strSQL);
                                sw.Flush();
                                sw.Close();
                            }
                        }
                    }




                }
                else
                {
                    //更新时间
                    try
                    {
                        // Existing row: MovieJoinTime is refreshed to now, formatted and spliced
                        // into the SQL as a literal while the ID stays a parameter; any failure is
                        // ignored so the cover check still runs.
                        MySqlParameter[] timeParm = { new MySqlParameter("?MovieID", movieID) };
                        MySqlHelper.ExecuteNonQuery(connectionString, "update movie set MovieJoinTime = '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where MovieID=?MovieID", timeParm);
                    }
                    catch { }
                    // Only a local cover that exists on disk can replace the stored placard.
                    if (File.Exists(pngPath))
                    {
                        // The write is skipped when the stored path already equals the local one,
                        // e.g. on a second call for the same ID.
                        if (pngPath != dtMovie.Rows[0]["MoviePlacard"].ToString())
                        {
                            MySqlParameter[] mp ={
														 new MySqlParameter("MoviePlacard",MySqlDbType.VarChar),
														 new MySqlParameter("MovieID",MySqlDbType.VarChar)
														 };
                            mp[0].Value = pngPath;
                            mp[1].Value = movieID;
                            // Unlike the join-time update, this statement has no try of its own,
                            // so its errors go to the outer catch.
                            MySqlHelper.ExecuteNonQuery(connectionString, "update movie set MoviePlacard = ?MoviePlacard where MovieID=?MovieID", mp);
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // Same OperDB.cs.log as the inner catch, overwritten each time, with a fixed
                // suffix string instead of the SQL text.
                using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssd23sdf2334sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Same steps as DownOKInToDB, but it checks and inserts into movie_m and raises counts in
        /// album_m, while using the same cover path and the same remote lookup.
        /// </summary>
        public static void DownOKInToDBPhone(string movieID)
        {
            try
            {
                string strSQL = "";

                string pngPath = AppCode.MhPublic.GetWebSitePath() + @"\FastMovieWebSite\pic\" + movieID + ".jpg";
                //首先检查本地数据库是否存在
                MySqlParameter[] selParm = { new MySqlParameter("?MovieId", movieID) };
                // Existence is checked in movie_m only, so a movie already present in the desktop
                // movie table is still inserted here.
                DataTable dtMovie = MySqlHelper.ExecuteDataset(connectionString, "select MovieId,MoviePlacard from movie_m where MovieId = ?MovieId", selParm).Tables[0];
                if (dtMovie.Rows.Count <= 0)
                {
                    string url = FastMovie.TcpUrld;
                    Hello num = Activator.GetObject(typeof(Hello), url) as Hello;
                    // The same server query as the desktop path; no phone-specific remote call is
                    // made.
                    DataSet ds = num.CheckServerMovieIDd(movieID);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        try
                        {
                            // As in DownOKInToDB, one failing row aborts the rest of the rows.
                            foreach (DataRow dr in ds.Tables[0].Rows)
                            {
                                // The default date keeps Convert.ToDateTime below from throwing on
                                // an empty or DBNull value.
                                if (dr["tagstime"].ToString() == "")
                                {
                                    dr["tagstime"] = "2000-01-01 00:00:00";
                                }

                                // Same columns and order as the desktop insert; only the target
                                // table differs.
                                strSQL = "INSERT INTO movie_m( MovieID,MovieName , MovieOtherName , MovieClassID ,MovieClassID1, MovieAreaID , MovieLanguageID , MovieRecommendLevel , MovieDirector , MoviePlayer, MovieDefinition , MovieBrief , MovieSize , MovieJoinTime ,UploadUserID, MoviePlacard ,MovieAge,HitCount,MonthHit,isFile,DownCount,FromClient,ServerID,MovieSN,albumids,tags,tagstime) values(?MovieId,?MovieName,?MovieOtherName,?MovieClassId,?movieClassId1,?MovieAreaId,?MovieLanguageId,?MovieRecommendLevel,?MovieDirector,?MoviePlayer,?MovieDefinition,?MovieBrief,?MovieSize,?MovieJoinTime,?UploadUserID,?MoviePlacard,?MovieAge,?HitCount,?MonthHit,?isFile,?DownCount,?FromClient,?ServerID,?MovieSN,?albumIDs,?tags,?tagstime)";
                                MySqlParameter[] parm = {
														new MySqlParameter("?MovieId", MySqlDbType.VarChar , 50),
														new MySqlParameter("?MovieName", MySqlDbType.VarChar , 200),
														new MySqlParameter("?MovieOtherName", MySqlDbType.VarChar , 200),
														new MySqlParameter("?MovieClassId", MySqlDbType.Int32),
                                                        new MySqlParameter("?movieClassId1", MySqlDbType.Int32),
														new MySqlParameter("?MovieAreaId", MySqlDbType.Int32),
														new MySqlParameter("?MovieLanguageId", MySqlDbType.Int32),
														new MySqlParameter("?MovieRecommendLevel", MySqlDbType.Int32),
														new MySqlParameter("?MovieDirector", MySqlDbType.VarChar , 200),
														new MySqlParameter("?MoviePlayer", MySqlDbType.VarChar , 400),
														new MySqlParameter("?MovieDefinition", MySqlDbType.VarChar , 50),
														new MySqlParameter("?MovieBrief", MySqlDbType.Text),
														new MySqlParameter("?MovieSize", MySqlDbType.Int32),
														new MySqlParameter("?MovieJoinTime", MySqlDbType.DateTime),
														new MySqlParameter("?UploadUserID", MySqlDbType.Int32),
														new MySqlParameter("?MoviePlacard", MySqlDbType.VarChar , 500),
														new MySqlParameter("?MovieAge", MySqlDbType.Int32),														
														new MySqlParameter("?HitCount", MySqlDbType.Int32),
														new MySqlParameter("?MonthHit", MySqlDbType.Int32),
														new MySqlParameter("?isFile", MySqlDbType.Int32),
														new MySqlParameter("?DownCount", MySqlDbType.Int32),
														new MySqlParameter("?FromClient", MySqlDbType.Int32),
                                                        new MySqlParameter("?ServerID", MySqlDbType.Int32),
                                                        new MySqlParameter("?MovieSN", MySqlDbType.Int32),
                                                        new MySqlParameter("?albumIDs", MySqlDbType.VarChar , 500),
                                                        new MySqlParameter("?tags", MySqlDbType.VarChar , 500),
                                                        new MySqlParameter("?tagstime", MySqlDbType.VarChar , 50)    
                                    };
                                parm[0].Value = dr["ID"].ToString();
                                parm[1].Value = dr["MovieName"].ToString();
                                parm[2].Value = dr["MovieOtherName"].ToString();
                                // Same crossed class-ID mapping as the desktop insert.
                                parm[3].Value = dr["MovieClassId1"].ToString();
                                parm[4].Value = dr["MovieClassId"].ToString();
                                parm[5].Value = dr["MovieAreaId"].ToString();
                                parm[6].Value = dr["MovieLanguageId"].ToString();
                                parm[7].Value = dr["MovieRecommendLevel"].ToString();
                                parm[8].Value = dr["MovieDirector"].ToString();
                                parm[9].Value = dr["MoviePlayer"].ToString();
                                parm[10].Value = dr["MovieDefinition"].ToString();
                                parm[11].Value = dr["MovieBrief"].ToString();
                                parm[12].Value = dr["MovieSize"].ToString();
                                parm[13].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                parm[14].Value = dr["UploadUserID"].ToString();
                                parm[15].Value = dr["MoviePlacard"].ToString().Replace(@"\", @"\\");
                                parm[16].Value = dr["MovieAge"].ToString();
                                parm[17].Value = 0;
                                parm[18].Value = 0;
                                parm[19].Value = 0;
                                parm[20].Value = 0;
                                parm[21].Value = 0;
                                parm[22].Value = 0;
                                parm[23].Value = dr["MovieSN"].ToString();
                                parm[24].Value = dr["albumIDs"].ToString();
                                parm[25].Value = dr["tags"].ToString();
                                // An unparsable non-empty tagstime throws here and ends the loop.
                                parm[26].Value = Convert.ToDateTime(dr["tagstime"]).ToString("yyyy-MM-dd HH:mm:ss");

                                // A local cover file, when present, replaces the server's placard
                                // path.
                                if (File.Exists(pngPath))
                                {
                                    parm[15].Value = pngPath;
                                }

                                MySqlHelper.ExecuteNonQuery(connectionString, strSQL, parm);

                                //更新专辑的个数
                                string albumids = dr["albumids"].ToString();
                                if (albumids != null && albumids != "")
                                {
                                    strSQL = "";
                                    string[] albumid = albumids.Split('|');
                                    // Counts are raised in album_m, not in album.
                                    strSQL = string.Format("update album_m set localUpdateTime='{0}',movieCount=movieCount+1 where", DateTime.Now.ToString());
                                    List<MySqlParameter> albumParm = new List<MySqlParameter>();
                                    int i = 0;
                                    // For |7 the empty first piece is skipped, leaving where
                                    // albumID=?albumID1 or albumID=?albumID1 with ?albumID1 set to
                                    // 7.
                                    foreach (string id in albumid)
                                    {
                                        if (id != "")
                                        {
                                            i++;
                                            albumParm.Add(new MySqlParameter("?albumID" + i, id));
                                            if (i == 1)
                                            {
                                                strSQL = strSQL + " albumID=?albumID" + i;
                                            }
                                            strSQL = strSQL + " or albumID=?albumID" + i;

                                        }
                                    }
                                    if (strSQL != "")
                                    {
                                        try
                                        {
                                            // Failures here are ignored so the movie_m insert
                                            // stands.
                                            MySqlHelper.ExecuteNonQuery(connectionString, strSQL, albumParm.ToArray());

                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Overwrites OperDB.cs.log, the same file the desktop methods use.
                            using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + " asdfsadfsdf " + strSQL);
                                sw.Flush();
                                sw.Close();
                            }
                        }
                    }
                }
                else
                {
                    //更新时间
                    try
                    {
                        MySqlParameter[] timeParm = { new MySqlParameter("?MovieID", movieID) };
                        // The existing movie_m row only has its join time refreshed; failures are
                        // ignored.
                        MySqlHelper.ExecuteNonQuery(connectionString, "update movie_m set MovieJoinTime = '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where MovieID=?MovieID", timeParm);
                    }
                    catch { }
                    if (File.Exists(pngPath))
                    {
                        // No write when movie_m already points at the local cover.
                        if (pngPath != dtMovie.Rows[0]["MoviePlacard"].ToString())
                        {
                            MySqlParameter[] mp ={
														 new MySqlParameter("MoviePlacard",MySqlDbType.VarChar),
														 new MySqlParameter("MovieID",MySqlDbType.VarChar)
														 };
                            mp[0].Value = pngPath;
                            mp[1].Value = movieID;
                            // Errors from this statement reach the outer catch.
                            MySqlHelper.ExecuteNonQuery(connectionString, "update movie_m set MoviePlacard = ?MoviePlacard where MovieID=?MovieID", mp);
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // Overwrites OperDB.cs.log with a fixed suffix string.
                using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssd23sdf2334sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        #endregion
        #region 导入下载的电影信息
        /// <summary>
        /// 导入下载的电影信息
        /// </summary>
        /// <param name="dt"></param>
        public static void  ImportXLToMovie(DataTable dt,string sMoviePath)
        {
            // Imports each row of dt into movie: IDs already stored only get a new join time, new
            // IDs are inserted with sMoviePath as their FilePath and then counted into their
            // albums. One try wraps the loop, so an exception on any row, or a null dt, ends the
            // import and is logged.
            try
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The insert below reads this value back as TagsTime, which the DataRow
                        // resolves case-insensitively to the same column, so the default applies
                        // there too.
                        if (dr["tagstime"].ToString() == "")
                        {
                            dr["tagstime"] = "2000-01-01 00:00:00";
                        }


                        MySqlParameter[] mp ={
														 new MySqlParameter("MovieID",MySqlDbType.VarChar),
														 };
                        mp[0].Value = dr["Id"].ToString();

                        // Existence is checked only in movie; this method has no phone
                        // counterpart.
                        if (MySqlHelper.ExecuteDataset(connectionString, "select MovieId from movie where MovieId = ?MovieID", mp).Tables[0].Rows.Count > 0)
                        {

                            //更新时间
                            try
                            {
                                MySqlParameter[] timeParm = { new MySqlParameter("?MovieID", dr["Id"].ToString()) };
                                // An existing movie is not rewritten; only its join time moves to
                                // now, and failures are ignored.
                                MySqlHelper.ExecuteNonQuery(connectionString, "update movie set MovieJoinTime = '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where MovieID= ?MovieID", timeParm);
                            }
                            catch { }
                        }
                        else
                        {
                            // Unlike the DownOKInToDB insert, this one writes FilePath and leaves
                            // albumids out; HitCount through FromClient and ServerID are literal
                            // zeros in the SQL, with isFile given as the string '0'.
                            string strSQL = @"INSERT INTO movie( MovieID,MovieName , MovieOtherName , MovieClassID ,MovieClassID1 , MovieAreaID , MovieLanguageID , MovieRecommendLevel , MovieDirector , MoviePlayer, MovieDefinition , MovieBrief , MovieSize , MovieJoinTime ,UploadUserID, MoviePlacard ,MovieAge,HitCount,MonthHit,isFile,DownCount,FromClient,FilePath,ServerID,MovieSN,Tags,Tagstime) values(?MovieId,?MovieName,?MovieOtherName,?MovieClassId,?movieClassId1,?MovieAreaId,?MovieLanguageId,?MovieRecommendLevel,?MovieDirector,?MoviePlayer,?MovieDefinition,?MovieBrief,?MovieSize,?MovieJoinTime,?UploadUserID,?MoviePlacard,?MovieAge,0,0,'0',0,0,?FilePath,0,?MovieSN,?Tags,?Tagstime)";
                            // Values are bound at construction. MovieSize and MovieAge pass the
                            // raw cell objects, while the rest go through ToString, so DBNull
                            // becomes an empty string for them; the class IDs are crossed as in
                            // DownOKInToDB.
                            MySqlParameter[] parm = {
                                                        new MySqlParameter("?MovieId", dr["Id"].ToString()),
                                                        new MySqlParameter("?MovieName", dr["MovieName"].ToString()),
                                                        new MySqlParameter("?MovieOtherName", dr["MovieOtherName"].ToString()),
                                                        new MySqlParameter("?MovieClassId", dr["MovieClassID1"].ToString()),
                                                        new MySqlParameter("?movieClassId1", dr["MovieClassID"].ToString()),
                                                        new MySqlParameter("?MovieAreaId", dr["MovieAreaID"].ToString()),
                                                        new MySqlParameter("?MovieLanguageId", dr["MovieLanguageID"].ToString()),
                                                        new MySqlParameter("?MovieRecommendLevel", dr["MovieRecommendLevel"].ToString()),
                                                        new MySqlParameter("?MovieDirector", dr["MovieDirector"].ToString()),
                                                        new MySqlParameter("?MoviePlayer", dr["MoviePlayer"].ToString()),
                                                        new MySqlParameter("?MovieDefinition", dr["MovieDefinition"].ToString()),
                                                        new MySqlParameter("?MovieBrief", dr["MovieBrief"].ToString()),
                                                        new MySqlParameter("?MovieSize", dr["MovieSize"]),
                                                        new MySqlParameter("?MovieJoinTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                                                        new MySqlParameter("?UploadUserID", dr["UploadUserID"].ToString()),
                                                        new MySqlParameter("?MoviePlacard", dr["MoviePlacard"].ToString()),
                                                        new MySqlParameter("?MovieAge", dr["MovieAge"]),
                                                        new MySqlParameter("?FilePath", sMoviePath),
                                                        new MySqlParameter("?MovieSN", dr["MovieSN"].ToString()),
                                                        new MySqlParameter("?Tags", dr["Tags"].ToString()),
                                                        new MySqlParameter("?Tagstime", dr["TagsTime"].ToString())
                                    };

                            // The album update below runs only after this insert succeeds.
                            MySqlHelper.ExecuteNonQuery(connectionString, strSQL, parm);

                            //更新专辑的个数
                            string albumids = dr["albumids"].ToString();
                            // Album IDs come from the albumids cell even though this insert does
                            // not store that column in movie.
                            if (albumids != null && albumids != "")
                            {
                                strSQL = "";
                                string[] albumid = albumids.Split('|');
                                // Raises counts in album, the desktop album table.
                                strSQL = string.Format("update album set localUpdateTime='{0}',movieCount=movieCount+1 where", DateTime.Now.ToString());
                                List<MySqlParameter> albumParm = new List<MySqlParameter>();
                                int i = 0;
                                // For 12||12 the pieces are 12, empty and 12; the empty one is
                                // skipped and both 12s become parameters, yet the album row
                                // matches once, so its movieCount rises by one.
                                foreach (string id in albumid)
                                {
                                    if (id != "")
                                    {
                                        i++;
                                        albumParm.Add(new MySqlParameter("?albumID" + i, id));
                                        if (i == 1)
                                        {
                                            strSQL = strSQL + " albumID=?albumID" + i;
                                        }
                                        strSQL = strSQL + " or albumID=?albumID" + i;

                                    }
                                }
                                if (strSQL != "")
                                {
                                    try
                                    {
                                        // Failures are ignored so the movie insert stands.
                                        MySqlHelper.ExecuteNonQuery(connectionString, strSQL, albumParm.ToArray());

                                    }
                                    catch { }
                                }
                            }

                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Overwrites ImportXLToMovie.log on each error, followed by a fixed message.
                using (StreamWriter sw = File.CreateText("ImportXLToMovie.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "导入讯雷下载的电影出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        #endregion


        #region 向数据中心根据穿进来的电影BT任务ID(1支BT种子对应1部电影ID)和BT文件目录,查询对应的子电影ID,判断电影是否已经包含对应的子电影ID，如果包含则更新，如果不包含则插入

        /// <summary>
        /// 将一部电影的多个子电影入库
        /// </summary>
        /// <param name="mID">父电影ID</param>
        /// <param name="savaPath">子电影目录数组</param>
        public static void IntoChilldMoviebt(string mID, string savaPath, string[] filename)
        {
            // For each name in filename, builds the full path under savaPath, strips the extension
            // to get the part label, and records the file as a child of mID when
            // CheckMovieFileType accepts it. Each file has its own try, so one bad name is logged
            // and the loop moves on.
            try
            {
                if (filename.Length > 0)
                {
                    string filePath = null;
                    string FileName = null;
                    for (int i = 0; i < filename.Length; i++)
                    {
                        // e.g. savaPath D:\down\abc and name CD2.rmvb give D:\down\abc\CD2.rmvb.
                        filePath = savaPath + @"\" + filename[i].ToString();
                        // Everything before the last dot becomes the part label: CD2.rmvb gives
                        // CD2 and a.b.mkv gives a.b; a name with no dot makes LastIndexOf return
                        // -1, so Substring throws and that file is logged and skipped.
                        FileName = filename[i].ToString().Substring(0, filename[i].LastIndexOf("."));
                        try
                        {
                            // Only files CheckMovieFileType accepts are stored; others are passed
                            // over without a log entry.
                            if (AppCode.MhPublic.CheckMovieFileType(filePath))
                            {
                                // No file ID is known here, so an empty fID is stored.
                                OperDB.IntoChilldMovie(mID, filePath, "", FileName);

                            }
                        }
                        catch (Exception ex)
                        {
                            // Overwrites OperDB.cs.log, so after several bad files only the last
                            // one is recorded.
                            using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + "   " + ex.Message + "wefskkll23frtgfdtr234f");
                                sw.Flush();
                                sw.Close();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only for errors outside the per-file try, such as a null filename array;
                // it launches regServices.bat from the startup folder before logging, and if that
                // launch throws, the exception leaves this method.
                Process.Start(Application.StartupPath + @"\regServices.bat");
                using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefskkll23234f");
                    sw.Flush();
                    sw.Close();
                }
            }

        }

        /// <summary>
        /// 子电影入库，已存在时更新保存路径并删除旧文件
        /// </summary>
        /// <param name="savaPath"></param>
        /// <param name="mID"></param>
        /// <param name="partnumber"></param>
        public static void IntoChilldMovie(string mID, string savaPath, string fID, string partnumber)
        {

            // Inserts a childmovie row for the part, or, if FileIsExist finds the part already
            // stored under a different path, deletes the old file and repoints the row. When the
            // stored path equals savaPath nothing is written, so FileID and randomNumber keep
            // their old values.
            try
            {

                // The 123 start value is always replaced; Random.Next gives a non-negative int
                // below int.MaxValue, written as text into randomNumber on both insert and update.
                int randomNumber = 123;
                Random r1 = new Random();
                randomNumber = r1.Next();

                string strSQL = "";
                // An empty result means no stored part, but FileIsExist also returns empty when
                // its query fails, which leads to an insert.
                string find = OperDB.FileIsExist(mID, partnumber);

                if (find == "")
                {
                    try
                    {
                        // Stored right-aligned in 80 characters because FileIsExist compares
                        // against values padded the same way; CD1 becomes 77 spaces then CD1. The
                        // label itself is not renormalised, so 7 is stored as 7 yet is still found
                        // later when looked up as 07 or 007. A label over 80 characters is left
                        // unchanged.
                        partnumber = partnumber.PadLeft(80, ' ');

                        MySqlParameter[] parm = {
                                                    new MySqlParameter("?PartNumber", partnumber),
                                                    new MySqlParameter("?SavePath", savaPath),
                                                    new MySqlParameter("?MovieID", mID),
                                                    new MySqlParameter("?FileID", fID),
                                                    new MySqlParameter("?randomNumber", randomNumber.ToString())
                                                };
                        strSQL = "insert into childmovie(PartNumber,SavePath,MovieID,FileID,randomNumber)" + "values(?PartNumber,?SavePath,?MovieID,?FileID,?randomNumber)";
                        MySqlHelper.ExecuteNonQuery(connectionString, strSQL, parm);

                    }
                    catch (Exception ex)
                    {
                        // Overwrites OperDB.cs.log; the insert failure is not reported to the
                        // caller.
                        using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssd34sd2333423234f");
                            sw.Flush();
                            sw.Close();
                        }
                    }

                }
                else
                {
                    try
                    {

                        // Same path means the part is already recorded for this location, and
                        // nothing is changed.
                        if (find != savaPath)
                        {
                            try
                            {
                                // The old file is removed before the row is repointed; a missing
                                // old file is not an error.
                                if (File.Exists(find))
                                {
                                    File.Delete(find);

                                }

                                // Parent folder of the old path, e.g. D:\old\abc for
                                // D:\old\abc\CD1.rmvb; a path without a backslash makes Substring
                                // throw, which is caught and logged, and the row update below
                                // still runs.
                                string tempfilepath = find.Substring(0, find.LastIndexOf(@"\")).ToString();
                                if (Directory.Exists(tempfilepath))
                                {
                                    DirectoryInfo DTI = new DirectoryInfo(tempfilepath);
                                    // GetFiles counts files only, so a folder holding just
                                    // subfolders passes this check; the non-recursive
                                    // Directory.Delete then throws and the error is logged.
                                    if (DTI.GetFiles().Length == 0)
                                    {
                                        Directory.Delete(tempfilepath);

                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                // A failed delete is only logged; the row is still repointed to
                                // savaPath below.
                                using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdfdfdssdfd423234f");
                                    sw.Flush();
                                    sw.Close();
                                }
                            }

                            // The WHERE clause matches the row by the stored path that FileIsExist
                            // returned, so a row stored under another spelling of the part is
                            // updated as well.
                            MySqlParameter[] parm = {
                                                        new MySqlParameter("?SavePath", savaPath),
                                                        new MySqlParameter("?FileID", fID),
                                                        new MySqlParameter("?randomNumber", randomNumber.ToString()),
                                                        new MySqlParameter("?MovieID", mID),
                                                        new MySqlParameter("?OldPath", find)
                                                    };
                            strSQL = "update childmovie set SavePath=?SavePath, FileID=?FileID,randomNumber=?randomNumber where MovieID=?MovieID and SavePath=?OldPath";
                            // Every row of this movie with the old path is repointed, so two parts
                            // that shared that path would both get savaPath.
                            MySqlHelper.ExecuteNonQuery(connectionString, strSQL, parm);
                        }

                    }
                    catch (Exception ex)
                    {
                        // Overwrites OperDB.cs.log with a fixed suffix string.
                        using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sddf2ass4423234f");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssd34234sdf234sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Same steps as IntoChilldMovie, but it looks up through FileIsExistPhone and writes
        /// childmovie_m; it too deletes the old file and its emptied folder when the path changes.
        /// </summary>
        public static void IntoChilldMoviePhone(string mID, string savaPath, string fID, string partnumber)
        {

            try
            {

                // Replaced by a non-negative random int stored as text.
                int randomNumber = 123;
                Random r1 = new Random();
                randomNumber = r1.Next();

                string strSQL = "";
                // Empty means no stored phone part or a failed lookup; both lead to an insert.
                string find = OperDB.FileIsExistPhone(mID, partnumber);

                if (find == "")
                {
                    try
                    {
                        // Padded to 80 characters to match what FileIsExistPhone compares against.
                        partnumber = partnumber.PadLeft(80, ' ');

                        MySqlParameter[] parm = {
                                                    new MySqlParameter("?PartNumber", partnumber),
                                                    new MySqlParameter("?SavePath", savaPath),
                                                    new MySqlParameter("?MovieID", mID),
                                                    new MySqlParameter("?FileID", fID),
                                                    new MySqlParameter("?randomNumber", randomNumber.ToString())
                                                };
                        strSQL = "insert into childmovie_m(PartNumber,SavePath,MovieID,FileID,randomNumber)" + "values(?PartNumber,?SavePath,?MovieID,?FileID,?randomNumber)";
                        MySqlHelper.ExecuteNonQuery(connectionString, strSQL, parm);

                    }
                    catch (Exception ex)
                    {
                        using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssd34sd2333423234f");
                            sw.Flush();
                            sw.Close();
                        }
                    }

                }
                else
                {
                    try
                    {

                        // Nothing is written when the part is already stored at savaPath.
                        if (find != savaPath)
                        {
                            try
                            {
                                if (File.Exists(find))
                                {
                                    File.Delete(find);

                                }

                                // A path without a backslash throws here; the error is logged and
                                // the update below still runs.
                                string tempfilepath = find.Substring(0, find.LastIndexOf(@"\")).ToString();
                                if (Directory.Exists(tempfilepath))
                                {
                                    DirectoryInfo DTI = new DirectoryInfo(tempfilepath);
                                    // Only files are counted; a folder left with subfolders makes
                                    // the delete throw and is logged.
                                    if (DTI.GetFiles().Length == 0)
                                    {
                                        Directory.Delete(tempfilepath);

                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdfdfdssdfd423234f");
                                    sw.Flush();
                                    sw.Close();
                                }
                            }

                            // The row is found by MovieID plus the old SavePath in childmovie_m,
                            // so every part of this movie stored at that path is moved to
                            // savaPath.
                            MySqlParameter[] parm = {
                                                        new MySqlParameter("?SavePath", savaPath),
                                                        new MySqlParameter("?FileID", fID),
                                                        new MySqlParameter("?randomNumber", randomNumber.ToString()),
                                                        new MySqlParameter("?MovieID", mID),
                                                        new MySqlParameter("?OldPath", find)
                                                    };
                            strSQL = "update childmovie_m set SavePath=?SavePath, FileID=?FileID,randomNumber=?randomNumber where MovieID=?MovieID and SavePath=?OldPath";
                            MySqlHelper.ExecuteNonQuery(connectionString, strSQL, parm);
                        }

                    }
                    catch (Exception ex)
                    {
                        using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sddf2ass4423234f");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Overwrites OperDB.cs.log with a fixed suffix string.
                using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssd34234sdf234sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        #endregion 



        #region 检查是否含有播放地址是本机目录的子电影
        /// <summary>
        /// 检查是否含有播放地址是本机目录的子电影
        /// </summary>
        /// <param name="movieid"></param>
        /// <returns></returns>
        public static bool OldMovieIsExist(string movieid)
        {
            // True when any child row of the movie has a SavePath containing a colon, as a
            // drive-letter path like D:\x does; false both when none matches and when the query
            // fails.
            bool flag = false;
            try
            {
                MySqlParameter[] parm = { new MySqlParameter("?movieid", movieid) };
                // LIKE '%:%' matches a colon anywhere in the path, not only after a drive letter.
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, "select childmovieid from childmovie where movieid=?movieid and savepath like '%:%'", parm).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    flag = true;
                }
            }
            catch (Exception ex)
            {

                using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + "asdfsdfasdf");
                    sw.Flush();
                    sw.Close();
                }
            }

            return flag;
        }

        /// <summary>
        /// Same check against childmovie_m.
        /// </summary>
        public static bool OldMovieIsExistPhone(string movieid)
        {
            bool flag = false;
            try
            {
                MySqlParameter[] parm = { new MySqlParameter("?movieid", movieid) };
                // Any colon in SavePath counts; a query error returns false after logging.
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, "select childmovieid from childmovie_m where movieid=?movieid and savepath like '%:%'", parm).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    flag = true;
                }
            }
            catch (Exception ex)
            {

                using (StreamWriter sw = File.CreateText("OperDB.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + "asdfsdfasdf");
                    sw.Flush();
                    sw.Close();
                }
            }

            return flag;
        }
        #endregion


        #region 向数据中心根据穿进来的子电影ID和电影ID，判断是否已经存在相同的子电影信息
        /// <summary>
        /// 向数据中心根据穿进来的子电影ID和电影ID，判断是否已经存在相同的子电影信息
        /// </summary>
        /// <param name="movieid"></param>
        /// <param name="partnumber"></param>
        /// <returns></returns>
        public static string FileIsExist(string movieid, string partnumber)
        {
            // Looks for a stored child part of the movie under several spellings of its label and
            // returns the SavePath of the first row found, or an empty string when none matches or
            // the query fails.
            try
            {
                string replyPath = "";
                // If the label is not a whole number, int.Parse throws and the empty catch leaves
                // all three variants equal to the original text, e.g. CD1.
                string partnumber1 = partnumber;
                string partnumber2 = partnumber;
                string partnumber3 = partnumber;
                try
                {
                    // A numeric label yields unpadded, two-digit and three-digit forms: 7 gives 7,
                    // 07 and 007, while 123 gives 123 for all three.
                    partnumber1 = int.Parse(partnumber).ToString("0");
                    partnumber2 = int.Parse(partnumber).ToString("00");
                    partnumber3 = int.Parse(partnumber).ToString("000");
                }
                catch { }



                // Padded to 80 characters to match the form IntoChilldMovie stores; e.g. 07
                // becomes 78 spaces then 07.
                partnumber1 = partnumber1.PadLeft(80, ' ');
                partnumber2 = partnumber2.PadLeft(80, ' ');
                partnumber3 = partnumber3.PadLeft(80, ' ');

                // The fourth variant removes every minus sign from the padded three-digit form, so
                // for -5 the forms are -5, -05, -005 and the padded text with the minus removed.
                MySqlParameter[] parm = {
                                            new MySqlParameter("?MovieID", movieid),
                                            new MySqlParameter("?PartNumber1", partnumber1),
                                            new MySqlParameter("?PartNumber2", partnumber2),
                                            new MySqlParameter("?PartNumber3", partnumber3),
                                            new MySqlParameter("?PartNumber4", partnumber3.Replace("-", ""))
                                        };
                // AND binds tighter than OR, so the condition reads as four pairs of MovieID plus
                // one PartNumber form, with ?MovieID reused in each pair; with no ORDER BY, which
                // matching row comes first is up to the server.
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, "select SavePath from childmovie where MovieID=?MovieID and PartNumber=?PartNumber1 or MovieID=?MovieID and PartNumber=?PartNumber2 or MovieID=?MovieID and PartNumber=?PartNumber3 or MovieID=?MovieID and PartNumber=?PartNumber4", parm).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    // Only the first row's path is returned; other matches are ignored.
                    replyPath = dt.Rows[0]["SavePath"].ToString();
                    return replyPath;
                }
                else
                {
                    return replyPath;
                }
            }
            catch (Exception ex)
            {
                // Errors go to OperDBchild.cs.log, overwritten each time, and the empty return
                // makes the caller treat the part as not stored.
                using (StreamWriter sw = File.CreateText("OperDBchild.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs2 w 34f");
                    sw.Flush();
                    sw.Close();
                }

                return "";
            }
        }

        /// <summary>
        /// Same lookup against childmovie_m; IntoChilldMoviePhone takes its empty result to mean no
        /// stored part.
        /// </summary>
        public static string FileIsExistPhone(string movieid, string partnumber)
        {
            try
            {
                string replyPath = "";
                string partnumber1 = partnumber;
                string partnumber2 = partnumber;
                string partnumber3 = partnumber;
                try
                {
                    // Non-numeric labels throw here and keep their original text in all three
                    // variants.
                    partnumber1 = int.Parse(partnumber).ToString("0");
                    partnumber2 = int.Parse(partnumber).ToString("00");
                    partnumber3 = int.Parse(partnumber).ToString("000");
                }
                catch { }



                // Padded to 80 characters to match the form IntoChilldMoviePhone stores.
                partnumber1 = partnumber1.PadLeft(80, ' ');
                partnumber2 = partnumber2.PadLeft(80, ' ');
                partnumber3 = partnumber3.PadLeft(80, ' ');

                MySqlParameter[] parm = {
                                            new MySqlParameter("?MovieID", movieid),
                                            new MySqlParameter("?PartNumber1", partnumber1),
                                            new MySqlParameter("?PartNumber2", partnumber2),
                                            new MySqlParameter("?PartNumber3", partnumber3),
                                            new MySqlParameter("?PartNumber4", partnumber3.Replace("-", ""))
                                        };
                // Four MovieID and PartNumber pairs joined by OR; the first matching row wins.
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, "select SavePath from childmovie_m where MovieID=?MovieID and PartNumber=?PartNumber1 or MovieID=?MovieID and PartNumber=?PartNumber2 or MovieID=?MovieID and PartNumber=?PartNumber3 or MovieID=?MovieID and PartNumber=?PartNumber4", parm).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    replyPath = dt.Rows[0]["SavePath"].ToString();
                    return replyPath;
                }
                else
                {
                    return replyPath;
                }
            }
            catch (Exception ex)
            {
                // Logged to OperDBchild.cs.log, overwritten each time; the empty return leads the
                // caller to insert.
                using (StreamWriter sw = File.CreateText("OperDBchild.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs2 w 34f");
                    sw.Flush();
                    sw.Close();
                }

                return "";
            }
        }
        #endregion
    }
}
