/*
 * Keeps the phone-side MySQL tables in step with album data read from a remote service, and
 * repairs download and catalogue rows whose files or links have gone missing. ReOperDBPhone
 * fetches albums over .NET Remoting and inserts or updates album_m through GetAlbumParameters. It
 * then reconciles album membership between movie_m and album_m, re-fetches missing pictures and
 * re-finishes phone downloads that never reached the catalogue. ReDownMovie, ReCheckalbum and
 * ReCheckMovie each run only while a named flag read through MhPublic.GetXLInfo is not "1", and
 * can store "1" with MhPublic.SetValue. ReDown resets selected list items to download again and
 * reloads the list.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using MySql.Data;
using MySql.Data.MySqlClient;
using System.Threading;

using FastMovieItem.AppCode;
using Obdeza.Remoting;

using System.DirectoryServices;
using Microsoft.Win32;
using FastMovieItem;
namespace FastMovieItem
{
	public partial class panelDownLoad : UserControl
	{
		#region 代码

        private static MySqlParameter[] GetAlbumParameters(DataRow dr)
        {
            return new MySqlParameter[]
            {
                new MySqlParameter("@albumID", dr["albumID"].ToString()),
                new MySqlParameter("@albumName", dr["albumName"].ToString()),
                new MySqlParameter("@albumIntroduced", dr["albumIntroduced"].ToString()),
                new MySqlParameter("@albumPic", dr["albumPic"].ToString()),
                new MySqlParameter("@albumClass", dr["albumClass"].ToString()),
                new MySqlParameter("@updateTime", dr["updateTime"].ToString()),
                new MySqlParameter("@letters", dr["letters"].ToString()),
                new MySqlParameter("@albumClass1", dr["albumClass1"].ToString()),
                new MySqlParameter("@albumClass2", dr["albumClass2"].ToString()),
                new MySqlParameter("@albumClass_Order", dr["albumClass_Order"].ToString())
            };
        }

        /// <summary>
        /// Runs four stages over snapshots read once at the start: album sync against the remote
        /// list, membership reconciliation when any album changed, a poster check for live movies,
        /// and a re-finish of downloads in state 4 or 7 that lack catalogue rows. The snapshots are
        /// not re-read, so rows written during the pass are not seen by later stages. Does nothing
        /// when bIsUsePhone is false.
        /// </summary>
        private void ReOperDBPhone()
        {
            string path = "";
            
            // Every childmovie_m row; the last stage looks downloads up here by movieid or by
            // savepath.
            string sSql = "select * from childmovie_m";
            // Only the four movie_m columns the later stages use are read: id, poster path, delete
            // flag and the album id list.
            string sMovie = "select movieid,movieplacard,isdelete,albumids from movie_m";
            DataTable dtd;
            DataTable dtc;
            DataTable dto;
            DataTable dtalbum;
            string sp = "";
            // Set when an album is inserted or its updateTime changes, which opens the membership
            // stage. After being cleared, it records whether any poster was missing.
            bool bQueryAlbum = false;
            DataTable dttmp = null;
            DataRow[] tmp = null;
            DataRow[] album = null;
            DataRow[] drowo = null;
            DataRow[] drowc;

            try
            {
                if (!bIsUsePhone)
                {
                    return;
                }
                // Downloads with state 4 or higher; the last stage acts only on states 4 and 7.
                dtd = MySqlHelper.ExecuteDataset(connectionString, "select * from downloadnew_m where state>=4 ").Tables[0];
                dtc = MySqlHelper.ExecuteDataset(connectionString, sSql).Tables[0];
                dto = MySqlHelper.ExecuteDataset(connectionString, sMovie).Tables[0];
                dtalbum = MySqlHelper.ExecuteDataset(connectionString, "select * from album_m").Tables[0];

                // Gets a .NET Remoting proxy for the Hello service at tcpUrld. Nothing goes over
                // the wire until Getalbumd, so a bad address fails there, lands in the outer catch
                // and skips every stage.
                Hello obj = Activator.GetObject(typeof(Hello), tcpUrld) as Hello;

                DataTable dt;
                // The remote album list drives both the sync loop and the membership loop below.
                dt = obj.Getalbumd().Tables[0];
                foreach (DataRow dr in dt.Rows)
                {
                    // A try for each row, so one failing album is logged to dtid.log and the loop
                    // moves on.
                    try
                    {
                        sp = "";
                        // Rows with an empty albumid are skipped entirely.
                        if (dr["albumid"].ToString() != "")
                        {
                            // Looks the album up by exact albumid in the album_m snapshot taken at
                            // the start.
                            drowo = dtalbum.Select("albumid='" + dr["albumid"].ToString() + "'");
                            if (drowo.Length <= 0)
                            {
                                //插入
                                MySqlHelper.ExecuteNonQuery(connectionString, "insert into album_m(albumID, albumName, albumIntroduced, albumPic, albumClass, updateTime, letters,albumClass1,albumClass2,albumClass_Order) values(@albumID,@albumName,@albumIntroduced,@albumPic,@albumClass,@updateTime,@letters,@albumClass1,@albumClass2,@albumClass_Order)", GetAlbumParameters(dr));
                                // After the insert, fetches the picture for the new album through
                                // ReOperalbumPICPhone, then pauses 200 ms.
                                ReOperalbumPICPhone(dr["albumid"].ToString());
                                if (!bQueryAlbum)
                                {
                                    bQueryAlbum = true;  
                                }
                                Thread.Sleep(200);
                            }
                            else
                            {
                                //如果更新时间不同,则更新
                                if (dr["updateTime"].ToString() != drowo[0]["updateTime"].ToString())
                                {
                                    // Runs only when the updateTime strings differ. The comparison
                                    // is on text, so the two values must match character for
                                    // character to count as unchanged.
                                    MySqlHelper.ExecuteNonQuery(connectionString, "update album_m set albumName=@albumName, albumIntroduced=@albumIntroduced, albumClass=@albumClass, updateTime=@updateTime, letters=@letters, albumClass1=@albumClass1, albumClass2=@albumClass2, albumClass_Order=@albumClass_Order where  albumID=@albumID", GetAlbumParameters(dr));
                                    if (!bQueryAlbum)
                                    {
                                        bQueryAlbum = true;  
                                    }
                                }
                                // Checks the picture path stored locally, not the remote one. An
                                // empty path or 无 (none) means the album has no picture, so
                                // nothing is re-fetched.
                                sp = drowo[0]["albumPic"].ToString().Trim();
                                if (sp.ToString() != "" && sp.ToString() != "无")
                                {
                                    // A stored path that no longer exists on disk is logged to
                                    // ReOperPIC.log as a missing picture, and the picture is
                                    // fetched again.
                                    if (!File.Exists(sp))
                                    {
                                        Thread.Sleep(200);
                                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                                        {
                                            sw.WriteLine(DateTime.Now.ToString() + " " + sp + " 图片不存在");
                                            sw.Flush();
                                            sw.Close();
                                        }
                                        ReOperalbumPICPhone(dr["albumid"].ToString());
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the exception message is written, without the album id.
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\dtid.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message );
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }


                //movie表处理

                
                if (bQueryAlbum && dto.Rows.Count > 0)
                {
                    //当有新的数据来往用下面的处理
                    try
                    {
                        // Remote table of movie id against its albumids list, read only when some
                        // album changed and local movie_m has rows. The two passes below compare
                        // it with the local dto snapshot in both directions.
                        dttmp = obj.GetalbumIDsd().Tables[0];
                        // Iterates the same remote album list dt that the sync stage used.
                        foreach (DataRow dr in dt.Rows)
                        {
                            try
                            {
                                if (dr["albumid"].ToString() != "")
                                {
                                    //遍历所有款里存在的电影ID
                                    tmp = dttmp.Select("albumids like '%" + dr["albumid"].ToString() + "%'");

                                    // The LIKE filter is a substring match, so an albumid 12 also
                                    // matches a list holding 123. Each row is therefore checked
                                    // with HasAlbumId and skipped when that returns false.
                                    foreach (DataRow drr in tmp)
                                    {
                                        if (!HasAlbumId(drr["albumids"].ToString(), dr["albumid"].ToString()))
                                            continue;
                                        // Only movies that already have a local movie_m row are
                                        // touched; remote movies with no local row are ignored
                                        // here.
                                        drowc = dto.Select("movieid='" + drr["id"].ToString() + "'");
                                        if (drowc.Length > 0)
                                        {
                                            // The remote list holds the album but the local list
                                            // does not. The local albumIDs is replaced wholesale
                                            // by the remote string and the album's movieCount goes
                                            // up by one. For example, remote a|b against local a,
                                            // for album b, gives the movie a|b and adds one to b.
                                            if (!HasAlbumId(drowc[0]["albumids"].ToString(), dr["albumid"].ToString()))
                                            {
                                                //如果当前收到的电影ID下对应的款ID字符串不包含当当前的款ID的话，就要加1
                                                try
                                                {
                                                    // The two updates run separately, outside any
                                                    // transaction. A failure in either is logged to
                                                    // dtid.log with the album id and +1.
                                                    MySqlHelper.ExecuteNonQuery(connectionString, "update movie_m set albumIDs=@albumIDs where movieid=@movieid", new MySqlParameter("@albumIDs", drr["albumIDs"].ToString()), new MySqlParameter("@movieid", drr["id"].ToString()));
                                                    MySqlHelper.ExecuteNonQuery(connectionString, "update album_m set movieCount=movieCount+1,localUpdateTime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where albumid=@albumid", new MySqlParameter("@albumid", dr["albumid"].ToString()));
                                                }
                                                catch (Exception ex)

                                                {
                                                    using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\dtid.log"))
                                                    {

                                                        sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + dr["albumid"].ToString() + " +1");
                                                        sw.Flush();
                                                        sw.Close();
                                                    }
                                                }
                                            }

                                        }
                                    }
                                    // Pauses 100 ms between the adding pass and the removing pass
                                    // for each album.
                                    Thread.Sleep(100);
                                    //遍历所有电影中包含款ID的电影
                                    tmp = dto.Select("albumids like '%" + dr["albumid"].ToString() + "%'");

                                    // The reverse pass covers local movies whose albumids contain
                                    // this album id, again confirmed with HasAlbumId.
                                    foreach (DataRow drr in tmp)
                                    {

                                        //检查这部电影中包含的这款ID是不是对应单前的款ID

                                        if (!HasAlbumId(drr["albumids"].ToString(), dr["albumid"].ToString()))
                                            continue;
                                        // Finds the same movie in the remote table; local movies
                                        // that are absent remotely are left alone.
                                        album = dttmp.Select("id='" + drr["movieid"].ToString() + "'");
                                        if (album.Length > 0)
                                        {

                                            // The local list holds the album but the remote list
                                            // does not. The local albumIDs takes the remote string
                                            // and movieCount drops by one. For example, local a|b
                                            // against remote a, for album b, gives a and subtracts
                                            // one from b.
                                            if (!HasAlbumId(album[0]["albumids"].ToString(), dr["albumid"].ToString()))

                                            {  
                                                try
                                                {

                                                    // As in the first pass, the two updates are
                                                    // separate, and a failure is logged with the album
                                                    // id and -1.
                                                    MySqlHelper.ExecuteNonQuery(connectionString, "update movie_m set albumIDs=@albumIDs where movieid=@movieid", new MySqlParameter("@albumIDs", album[0]["albumIDs"].ToString()), new MySqlParameter("@movieid", drr["movieid"].ToString()));
                                                    MySqlHelper.ExecuteNonQuery(connectionString, "update album_m set movieCount=movieCount-1,localUpdateTime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where albumid=@albumid", new MySqlParameter("@albumid", dr["albumid"].ToString()));
                                                }
                                                catch (Exception ex)
                                                {
                                                    using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\dtid.log"))
                                                    {
                                                        sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + dr["albumid"].ToString() + " -1");
                                                        sw.Flush();
                                                        sw.Close();
                                                    }
                                                }
                                            }
                                        }
                                    }


                                }

                            }
                            catch (Exception ex)
                            {
                                // An error for one album in the membership stage is logged and the
                                // next album is tried.
                                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\dtid.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message);
                                    sw.Flush();
                                    sw.Close();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches a failure of the GetalbumIDsd call itself, which skips the whole
                        // membership stage.
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\dtid.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message);
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }

                // Cleared so that the flag can now record whether the poster check found any
                // missing file.
                bQueryAlbum = false;


                //检查图片是否存在
                foreach (DataRow dr in dto.Rows)
                {
                    try
                    {
                        sp = "";
                        // Only movies with isdelete 0 are checked. A blank movieplacard also fails
                        // File.Exists, so it triggers a re-fetch.
                        if (dr["isdelete"].ToString() == "0")
                        {
                            sp = dr["movieplacard"].ToString().Trim();
                            if (!File.Exists(sp))
                            {
                                // Pauses 500 ms for each missing poster, then logs it and
                                // re-fetches through ReOperPICPhone by movie id.
                                Thread.Sleep(500);
                                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + " " + sp + " 图片不存在");
                                    sw.Flush();
                                    sw.Close();
                                }
                                if (!bQueryAlbum)
                                {
                                    bQueryAlbum = true;
                                }
                                ReOperPICPhone(dr["movieid"].ToString());
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception for one movie is logged together with the path being
                        // checked.
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + sp + " 重新入图片错");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }
                // A completion line is written to ReOperPIC.log only when at least one poster was
                // missing.
                if (bQueryAlbum)
                {
                    using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + " 图片检查完成");
                        sw.Flush();
                        sw.Close();
                    }
                }
                //检查downloadnew里是否有没入库成功的任务
                foreach (DataRow dr in dtd.Rows)
                {
                    try
                    {
                        // Of the rows with state 4 or higher read at the start, only states 4 and
                        // 7 are verified here.
                        if (dr["state"].ToString() == "4" || dr["state"].ToString() == "7")
                        {
                            //判断电影是否已入库
                            if (dr["realname"].ToString() == "")
                            {
                                // Without a realname the download is matched to childmovie_m by
                                // movieid. Otherwise it is matched where savepath equals its
                                // movieurl.
                                drowo = dtc.Select("movieid='" + dr["movieid"].ToString() + "'");
                            }
                            else
                            {
                                path = dr["movieurl"].ToString();
                                drowo = dtc.Select("savepath='" + path + "'");
                            }
                            drowc = dto.Select("movieid='" + dr["movieid"].ToString() + "'");
                            // Calls ReFinishPhone when either the child row or the movie_m row is
                            // missing, and logs the movieurl to ReOperDB.log.
                            if (drowo.Length <= 0 || drowc.Length <= 0)
                            {
                                ReFinishPhone(dr);
                                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\ReOperDB.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + " " + dr["movieurl"].ToString() + " 入库");
                                    sw.Flush();
                                    sw.Close();
                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\ReOperDB.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "检测是否重新入库错");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }


                

            }
            catch (Exception ex)
            {
                // Any failure outside the per-row handlers, including the initial queries and the
                // remote call, ends the whole pass here.
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\ReOperDB.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "重新入库错");
                    sw.Flush();
                    sw.Close();
                }

                // The check tests the text of the message, not the exception type, and exits the
                // application on a match.
                if (ex.Message.Contains("System.OutOfMemoryException"))
                {
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Checks a single download, identified by the movieid and realname set below, while the
        /// ReDownMovie flag is not "1". If the decrypted path is missing or fails the torrent hash
        /// check, the download row is reset to state 0, ifpause 9 and an empty movieurl, and its
        /// childmovie and movie rows are deleted. When the hash matches, nothing changes and the
        /// flag stays unset, so the check runs again next time.
        /// </summary>
        private void ReDownMovie()
        {
            string folder;
            string movieid;
            string realname;
            string path;
            uint fp;
            DataTable dtTorrent;
            byte[] torrent;
            IntPtr ptrAdd;
            try
            {

                folder = "";
                movieid = "27b8f84f-85af-4bce-aebd-d243d3c54b8a";
                realname = "01";
                try
                {
                    // If reading the flag fails, folder stays empty, which counts as not done.
                    folder = MhPublic.GetXLInfo("ReDownMovie");
                }
                catch { }

                if (folder != "1")
                {

                    // An empty result from OperDB.FileIsExist ends the check without setting the
                    // flag.
                    path = OperDB.FileIsExist(movieid, realname);
                    if (path != "")
                    {
                        // A path without :\\ is decrypted with FastMovie.sKey and FastMovie.sLV. A
                        // path that already contains a drive marker such as C:\\ only sets the
                        // flag and returns.
                        if (!path.Contains(":\\"))
                        {
                            path = Decrypt(path, FastMovie.sKey, FastMovie.sLV);
                            if (!File.Exists(path))
                            {
                                // The file is missing: the download row is reset, the catalogue
                                // rows for the movie are removed, and the flag is set.
                                MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set state=0,ifpause='9',movieurl='' where movieid='" + movieid + "' and realname='" + realname + "'");
                                MySqlHelper.ExecuteNonQuery(connectionString, "delete from childmovie where movieid='" + movieid + "'");
                                MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie where movieid='" + movieid + "'");
                                MhPublic.SetValue("ReDownMovie", "1");
                                return;
                            }
                        }
                        else
                        {
                            MhPublic.SetValue("ReDownMovie", "1");
                            return;
                        }
                        fp = 0;

                        // The torrent blob stored in the download row is opened with FTKernelAPI.
                        // A null blob throws on torrent.Length into the outer catch.
                        dtTorrent = MySqlHelper.ExecuteDataset(connectionString, "select * from downloadnew where movieid='" + movieid + "' and realname='" + realname + "'").Tables[0];
                        if (dtTorrent != null)
                        {
                            if (dtTorrent.Rows.Count > 0)
                            {
                                torrent = dtTorrent.Rows[0]["torrent"] as byte[];
                                ptrAdd = (System.IntPtr)0;
                                fp = FTKernelAPI.FTK_Torrent_OpenObj(torrent, torrent.Length, 0, pwd, false, false, ptrAdd);
                                // A zero handle means the torrent could not be opened. The movie
                                // name is written with File.CreateText, which overwrites the
                                // earlier log of that name, and the flag is left unset.
                                if (0 == fp)
                                {
                                    using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\重新下载任务出错.log"))
                                    {
                                        sw.WriteLine(DateTime.Now + "   " + dtTorrent.Rows[0]["MovieName"].ToString());
                                        sw.Flush();
                                        sw.Close();
                                    }
                                    return;
                                }

                                // When MhPublic.SHA1IsEqual returns false for the handle and path,
                                // the rows are reset and deleted as above and the file itself is
                                // deleted, ignoring any delete error.
                                if (!MhPublic.SHA1IsEqual(fp, path))
                                {
                                    MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set state=0,ifpause='9',movieurl='' where movieid='" + movieid + "' and realname='" + realname + "'");
                                    MySqlHelper.ExecuteNonQuery(connectionString, "delete from childmovie where movieid='" + movieid + "'");
                                    MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie where movieid='" + movieid + "'");
                                    try
                                    {
                                        File.Delete(path);
                                    }
                                    catch { }
                                    MhPublic.SetValue("ReDownMovie", "1");
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // File.CreateText replaces the previous content of ReOperDB1.log, which
                // ReCheckalbum and ReCheckMovie also overwrite.
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\ReOperDB1.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "重新下载错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }


        /// <summary>
        /// Runs while the ReCheckalbum flag is not "1". For each live movie with a non-empty
        /// albumids, every id in its |-separated list gets movieCount raised by one in a single
        /// update. For example, a||b becomes the list 'a','b', because empty parts are dropped.
        /// Counts are added to the existing values, not reset first, and the flag is set only if
        /// the whole loop finishes.
        /// </summary>
        private void ReCheckalbum()
        {
            string folder;
            string folder1;
            string folder11;
            DataTable dtmovie;
            string[] sAlbums;

            try
            {

                folder = "";
                try
                {
                    folder = MhPublic.GetXLInfo("ReCheckalbum");
                }
                catch
                {
                }
                if (folder != "1")
                {
                    dtmovie = MySqlHelper.ExecuteDataset(connectionString, "SELECT movieid,albumids FROM movie where isdelete=0 and albumids<>''").Tables[0];
                    folder11 = "";
                    foreach (DataRow dr in dtmovie.Rows)
                    {
                        // Reset for each movie, so each update lists only that movie's albums.
                        folder11 = "";
                        folder1 = dr["albumids"].ToString();
                        sAlbums = folder1.Split('|');
                        foreach (string s in sAlbums)
                        {
                            if (s != "")
                            {
                                // Each id is escaped with MySqlHelper.EscapeString and quoted for
                                // the IN list; the trailing comma is trimmed below.
                                folder11 = folder11 + "'" + MySqlHelper.EscapeString(s) + "'" + ",";
                            }
                        }
                        if (folder11 != "")
                        {
                            folder11 = folder11.TrimEnd(',');
                            // localUpdateTime here uses DateTime.Now.ToString() in the current
                            // culture's format, unlike the fixed yyyy-MM-dd HH:mm:ss format in
                            // ReOperDBPhone.
                            MySqlHelper.ExecuteNonQuery(connectionString, " update album set localUpdateTime='" + DateTime.Now.ToString() + "',movieCount=movieCount+1 where albumid in (" + folder11 + ")");
                        }
                    }
                    MhPublic.SetValue("ReCheckalbum", "1");
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\ReOperDB1.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "检测是否重新11入库错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Runs while the ReCheckMovie flag is not "1". It covers downloads with state above 3
        /// whose movieurl has no colon, and decrypts each url with sKey and sLV. If decryption
        /// throws, the undecrypted text is tested as the path. Downloads whose file is missing are
        /// collected, reset in one update and stripped of their childmovie rows by savepath. Then
        /// every live movie with no childmovie row left is deleted.
        /// </summary>
        private void ReCheckMovie()
        {
            string folder;
            string folder1;
            DataTable dtmovie;
            bool isSetValue;
            string fileids;
            string movieurls;

            try
            {

                folder = "";
                try
                {
                    folder = MhPublic.GetXLInfo("ReCheckMovie");
                }
                catch
                {
                }
                if (folder != "1")
                {

                    folder1 = "";
                    // This query names the netclientdb schema explicitly, while the later
                    // statements use the connection's default database.
                    dtmovie = MySqlHelper.ExecuteDataset(connectionString, "SELECT fileid,movieurl FROM `netclientdb`.`downloadnew`  where state>3 and movieurl not like '%:%'").Tables[0];
                    // Turns false on any per-row exception, which keeps the flag unset so the
                    // whole check runs again next time.
                    isSetValue = true;
                    fileids = "";
                    movieurls = "";
                    foreach (DataRow dr in dtmovie.Rows)
                    {
                        try
                        {
                            folder1 = dr["movieurl"].ToString();
                            if (folder1 != "" && !folder1.Contains(":"))
                            {
                                try
                                {
				                    folder1 = Decrypt(folder1, sKey, sLV);
                                }
                                catch
                                {
                                }

                                if (!File.Exists(folder1))
                                {
                                    fileids = fileids + "'" + MySqlHelper.EscapeString(dr["fileid"].ToString()) + "',";
                                    // movieurl is collected in its stored form, not the decrypted
                                    // path, because childmovie.savepath is matched against it
                                    // below.
                                    movieurls = movieurls + "'" + MySqlHelper.EscapeString(dr["movieurl"].ToString()) + "',";
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            if (isSetValue)
                            {
                                isSetValue = false;
                            }
                            // CreateText overwrites the log, so only the message of the last
                            // failing row remains.
                            using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\ReOperDB1.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "检测是否重新入库错1");
                                sw.Flush();
                                sw.Close();
                            }
                        }
                    }
                    // Nothing is changed when no file was found missing.
                    if (fileids != "")
                    {
                        if (fileids.EndsWith(","))
                        {
                            fileids = fileids.TrimEnd(',');
                        }
                        if (movieurls.EndsWith(","))
                        {
                            movieurls = movieurls.TrimEnd(',');
                        }
                        // Resets the collected downloads with ifpause 7, where ReDownMovie uses 9.
                        MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set state=0,ifpause=7,movieurl='' where fileid in (" + fileids + ")");
                        MySqlHelper.ExecuteNonQuery(connectionString, "delete from childmovie where savepath in (" + movieurls + ")");
                        // This delete is not limited to the collected rows: any live movie that
                        // lacks childmovie rows is removed.
                        MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie where  movieid not in (select distinct(movieid) from childmovie) and isdelete=0");
                    }
                    if (isSetValue)
                    {
                        MhPublic.SetValue("ReCheckMovie", "1");
                    }
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\ReOperDB1.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "检测是否重新入库错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }


        /// <summary>
        /// Resets the list view's selected items so they download again. With bAll, each item's Tag
        /// is used as a movie id and selects every download of that movie. Otherwise, each item's
        /// Name is used as a file id and selects one download.
        /// </summary>
        private void ReDown(bool bAll)
        {
            string sMenu;
            List<string> allMovieIDs;
            string sMid;
            string sSql;
            string sSqlExt;
            string sDLTable;
            string sMTable;
            try
            {
                // Tree view text containing 手机 (phone) switches to downloadnew_m and movie_m, and
                // to the phone reload at the end.
                sMenu = this.GetTreeViewText();
                //手机目录下的处理
                try
                {
                    allMovieIDs = new List<string>();
                    sMid = "";
                    sSql = "";
                    sSqlExt = "";
                    sDLTable = "downloadnew";
                    sMTable = "movie";
                    if (sMenu.Contains("手机"))
                    {
                        sDLTable = "downloadnew_m";
                        sMTable = "movie_m";
                    }
                    foreach (ListViewItem item in lvMain.SelectedItems)
                    {
                        sSqlExt = "";
                        sMid = "";
                        if (bAll)
                        {
                            sMid = item.Tag.ToString();
                        }
                        else
                        {
                            sMid = item.Name.ToString();
                        }
                        // Deduplicates on sMid, so with bAll a movie selected through several
                        // items is processed once.
                        if (!allMovieIDs.Contains(sMid))
                        {
                            allMovieIDs.Add(sMid);
                            // Deletes the movie row only when isdelete is 1, ignoring any error,
                            // before the download is reset.
                            try
                            {
                                //如果是仅征集的，
                                //准备删掉movie_m表里的信息
                                MySqlHelper.ExecuteNonQuery(connectionString, "delete from " + sMTable + " where movieid=@movieid and isdelete=1", new MySqlParameter("@movieid", item.Tag.ToString()));
                            }
                            catch
                            {
                            }
                            try
                            {
                                // downloadext is updated by movie id in both the phone and desktop
                                // views, with notdownload 0 and movielevel 1. Errors are ignored.
                                MySqlHelper.ExecuteNonQuery(connectionString, "update downloadext set notdownload=0,movielevel=1 where movieid=@movieid", new MySqlParameter("@movieid", item.Tag.ToString()));
                            }
                            catch
                            {
                            }
                            if (bAll)
                            {
                                // Sets state 0 and ifpause 7 and clears movieurl, for every row of
                                // the movie with bAll or for just the file's row otherwise.
                                sSql = "update " + sDLTable + " set state='0',ifpause=7,movieurl='' where movieid=@id";
                                MySqlHelper.ExecuteNonQuery(connectionString, sSql, new MySqlParameter("@id", item.Tag.ToString()));
                            }
                            else
                            {
                                sSql = "update " + sDLTable + " set state='0',ifpause=7,movieurl='' where fileid=@id";
                                MySqlHelper.ExecuteNonQuery(connectionString, sSql, new MySqlParameter("@id", item.Name.ToString()));
                            }


                            // In both modes, then sets movielevel to G for each of the movie's
                            // download rows unless it is already A. If this or the reset above
                            // fails, the rest of the selection is skipped, but the reload still
                            // runs.
                            MySqlHelper.ExecuteNonQuery(connectionString, "update " + sDLTable + " set movielevel='G' where movieid=@movieid and  movielevel<>'A'", new MySqlParameter("@movieid", item.Tag.ToString()));
                        }
                    }
                }
                catch (Exception ex)
                {
                    using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\ReDown.log"))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 重新入库错");
                        sw.Flush();
                        sw.Close();
                    }
                }

                // The list is reloaded even when the reset loop failed.
                if (sMenu.Contains("手机"))
                {

                    ReLoadListViewPhone(false);
                }
                else
                {
                    ReLoadListView(false);
                }

            }
            catch (Exception ex)
            {
                // Catches failures in GetTreeViewText or in the reload.
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\ReDown.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 重新入库错sdf");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

		#endregion
	}
}
