/*
 * Brings the local MySQL downloadnew table into line with a task list fetched as a binary dataset
 * from a remoting object at tcpTaskd, moving, rehashing or deleting saved files on the way. Each
 * server row is matched by FileID against a local snapshot. A matched row gets its movie id, level
 * and torrent refreshed, and an unmatched row is inserted. Local rows no longer on the server are
 * then deleted, after a hash check of the saved file for class 11, area 1 rows. The bIsUpTaskRun
 * flag keeps a call from running the body while another run holds it. The run ends with the
 * downloadext rules, SetIfpause, an optional list reload and, if bIsUsePhone,
 * UpdateDownloadTaskPhone.
 */
using Microsoft.Win32;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        /// <summary>
        /// Takes no arguments and returns nothing. It reads the fields connectionString, tcpTaskd,
        /// pwd, sKey and sLV and the flags, and it acts on the database, on saved files and on log
        /// files, some named relative to the working directory and some to the startup path.
        /// </summary>
        private void UpdateDownloadTask()
        {
            try
            {
                // When a run already holds the flag, the body is skipped, but
                // UpdateDownloadTaskPhone at the end is still reached if bIsUsePhone is set.
                if (!bIsUpTaskRun)
                {
                    bIsUpTaskRun = true;
                    // Start time of the run; each server row is checked against it for the
                    // 30-minute limit below.
                    var dt1 = DateTime.Now;
                    DataTable dtLocal, dt;
                    // Snapshot of local rows taken once; matches in the loop are made against this
                    // table, not against rows the loop writes to the database.
                    dtLocal = MySqlHelper.ExecuteDataset(connectionString, "select MovieID,FileID,TaskJoinTime,MovieLevel,MovieUrl,RealName from downloadnew ").Tables[0];
                    byte[] bd = null;
                    DataTable dtNew = null;
                    DataRow drNew = null;
                    // Activator.GetObject only builds a remoting proxy; the first network call
                    // happens on the next line, and a failure there lands in the outer catch.
                    Obdeza.Remoting.Hello obj = Activator.GetObject(typeof(Obdeza.Remoting.Hello), tcpTaskd) as Obdeza.Remoting.Hello;
                    bd = obj.GetDownloadTaskNewFileIDd();
                    // The byte array is turned into a DataSet by GetBinaryUserData, and its first
                    // table is the server's list of tasks.
                    dt = FastMovieItem.AppCode.MhPublic.GetBinaryUserData(bd).Tables[0];
                    // This log sits beside the executable, while the timeout message below goes to
                    // a downloadtask.log resolved against the current working directory, which can
                    // be a different file.
                    using (StreamWriter sw = File.AppendText(System.Windows.Forms.Application.StartupPath + @"\downloadtask.log"))
                    {
                        // Records how many server rows were received before any change is made.
                        sw.WriteLine(DateTime.Now.ToString() + " " + dt.Rows.Count + "##更新前服务器的数据条数");
                        sw.Flush();
                        sw.Close();
                    }
                    byte[] btorrent;
                    byte[] btorrentLocal;
                    string sSql1 = "";
                    // Nonzero values are treated as open torrent handles; they are closed and set
                    // back to 0 after each check.
                    uint hhGood = 0;
                    uint hhBad = 0;
                    // Passed as the password argument to every FTK_Torrent_OpenObj call.
                    string strSha512Pwd = pwd;
                    var ptr = new IntPtr(0);
                    // Loaded once and edited in memory when a part is deleted, so the later "any
                    // parts left for this movie" counts see the removal.
                    var dtChild = MySqlHelper.ExecuteDataset(connectionString, "select * from childmovie").Tables[0];
                    // These locals carry over between iterations; strRealePath is reassigned
                    // before each use.
                    string strFileID = "", strMovieID = "", strMovieIDLocal = "", strChildMovieID = "", strNewPath = "", strRealePath = "";
                    // Builds a comma-separated list of quoted, escaped movie ids, for example
                    // "'5','9',", which is later spliced into an IN clause.
                    string strNoImportMovieID = "";
                    foreach (DataRow dr in dt.Rows)
                    {
                        drNew = dr;
                        var dt2 = DateTime.Now;
                        // Duration makes the span positive. Once the run exceeds 30 minutes, the
                        // method logs and returns, skipping the remaining rows, the delete phase,
                        // SetIfpause, the reload and the phone update.
                        var ts = dt1.Subtract(dt2).Duration();
                        if (ts.TotalMinutes > 30)
                        {
                            using (var sw = File.AppendText(@"downloadtask.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + "请检查你的线路和程序的版本是否一致！");
                                sw.Flush();
                                sw.Close();
                            }
                            bIsUpTaskRun = false;
                            return;
                        }
                        strFileID = drNew["FileID"].ToString();
                        // Only the first local row with this FileID is used below; no match sends
                        // the row to the insert branch.
                        var drArry = dtLocal.Select(string.Format("FileID='{0}'", strFileID));
                        if (drArry.Length > 0)
                        {
                            // The same file has a new movie id on the server, so the saved file is
                            // renamed under the new id and the local records are moved.
                            if (drNew["MovieID"].ToString() != drArry[0]["MovieID"].ToString())
                            {
                                strMovieID = drNew["MovieID"].ToString();
                                strMovieIDLocal = drArry[0]["MovieID"].ToString();
                                try
                                {
                                    // partnumber is stored left-padded to 80 characters with
                                    // spaces, so realname is padded the same way to match; for
                                    // example "CD1" becomes 77 spaces followed by "CD1".
                                    var dcArry = dtChild.Select("movieid='" + strMovieIDLocal + "' and partnumber='" + drArry[0]["realname"].ToString().PadLeft(80, ' ') + "'");
                                    if (dcArry.Length > 0)
                                    {
                                        strRealePath = dcArry[0]["savepath"].ToString();
                                        try
                                        {
                                            // savepath is held either as a plain path containing
                                            // ":\" or in encrypted form; only the second is
                                            // decrypted. A decrypt failure is ignored, and the
                                            // stored text goes on to the File.Exists test.
                                            if (!strRealePath.Contains(":\\"))
                                            {
                                                strRealePath = Decrypt(strRealePath, sKey, sLV);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // If the child row exists but the file is missing, nothing
                                        // is updated for this movie id change.
                                        if (File.Exists(strRealePath))
                                        {
                                            var fi = new FileInfo(strRealePath);
                                            // The name without its extension is decrypted, the old
                                            // movie id inside it is replaced by the new one, and
                                            // the result is encrypted again. For example, a name
                                            // that decrypts to text containing old id 12 and new
                                            // id 34 is renamed with 34 in place of 12.
                                            strChildMovieID = fi.Name.Replace(fi.Extension, "");
                                            strChildMovieID = Decrypt(strChildMovieID, sKey, sLV);
                                            strChildMovieID = strChildMovieID.Replace(strMovieIDLocal, strMovieID);
                                            strChildMovieID = Encrypt(strChildMovieID, sKey, sLV);
                                            strNewPath = fi.DirectoryName + @"\" + strChildMovieID + fi.Extension;
                                            // CopyTo without overwrite throws if the target
                                            // already exists. That sends control to the catch
                                            // below, which logs, and no table is updated.
                                            fi.CopyTo(strNewPath);
                                            try
                                            {
                                                // A failed delete is ignored, so the old file can
                                                // remain while the tables point to the new path.
                                                fi.Delete();
                                            }
                                            catch
                                            {
                                            }
                                            // The path is stored encrypted in both downloadnew and
                                            // childmovie.
                                            strNewPath = Encrypt(strNewPath, sKey, sLV);
                                            // Keeps the in-memory snapshot row in line with the
                                            // update written next.
                                            drArry[0]["movieurl"] = strNewPath;
                                            drArry[0]["movieid"] = strMovieID;

                                            MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set movieid=?MovieID,movieurl=?MovieUrl where fileid=?FileID", new MySqlParameter("MovieID", strMovieID), new MySqlParameter("MovieUrl", strNewPath), new MySqlParameter("FileID", strFileID));
                                            MySqlHelper.ExecuteNonQuery(connectionString, "update childmovie set movieid=?MovieID,savepath=?SavePath where ChildMovieID=?ChildMovieID", new MySqlParameter("MovieID", strMovieID), new MySqlParameter("SavePath", strNewPath), new MySqlParameter("ChildMovieID", dcArry[0]["ChildMovieID"].ToString()));

                                            // The movie row under the old id is removed before the
                                            // two OperDB calls run with the new id.
                                            MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie where movieid=?MovieID", new MySqlParameter("MovieID", strMovieIDLocal));
                                            OperDB.DownOKInToDB(strMovieID);
                                            OperDB.DownloadPicByMovieID(strMovieID);
                                        }
                                    }
                                    else
                                    {
                                        // No child part exists, so only the movie id of the
                                        // download row changes.
                                        MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set movieid=?MovieID where fileid=?FileID", new MySqlParameter("MovieID", strMovieID), new MySqlParameter("FileID", strFileID));
                                    }
                                }
                                catch (Exception ex) {
                                    using (var sw = File.AppendText("panelDownLoad.log")){
                                        sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " movieid");
                                        sw.Flush();
                                        sw.Close();
                                    }
                                }
                            }
                            // A local level equal to FastMovie.NetBarDownLevel is kept, except for
                            // the G to A case below. Any other differing level is overwritten and
                            // isDelete is reset to 0; for example local "B" and server "C" gives
                            // "C", provided "B" is not NetBarDownLevel.
                            if (drArry[0]["MovieLevel"].ToString() != FastMovie.NetBarDownLevel.ToString() && drNew["MovieLevel"].ToString() != drArry[0]["MovieLevel"].ToString())
                            {
                                try
                                {
                                    MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set MovieLevel=?MovieLevel,isDelete=0 where fileid=?FileID", new MySqlParameter("MovieLevel", drNew["MovieLevel"].ToString()), new MySqlParameter("FileID", strFileID));
                                }
                                catch
                                {
                                }
                                // Only non-empty ids not already in the list are added.
                                // EscapeString is applied because the list goes into the SQL text
                                // itself, not into a parameter.
                                if ((drNew["MovieID"].ToString() != "") && (!strNoImportMovieID.Contains(drNew["MovieID"].ToString())))
                                {
                                    strNoImportMovieID += "'" + MySqlHelper.EscapeString(drNew["MovieID"].ToString()) + "',";
                                }
                            }
                            else
                            {
                                // When the local level equals NetBarDownLevel, only a local "G"
                                // with a server "A" is changed, to "A".
                                if (drNew["MovieLevel"].ToString() == "A" && drArry[0]["MovieLevel"].ToString() == "G")
                                {
                                    try
                                    {
                                        MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set MovieLevel='A' where fileid=?FileID", new MySqlParameter("FileID", strFileID));
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            // Join times are compared as strings. If they are equal, the torrent
                            // is taken as current and the next server row follows.
                            if (drNew["TaskJoinTime"].ToString() == drArry[0]["TaskJoinTime"].ToString())
                            {
                                continue;
                            }
                            try
                            {
                                // The full server row is fetched. drNew is reloaded from the local
                                // database because the snapshot query has no Torrent column, while
                                // dr still holds the server row used for TaskJoinTime.
                                bd = obj.RefreshDownloadNewd(strFileID);
                                dtNew = FastMovieItem.AppCode.MhPublic.GetBinaryUserData(bd).Tables[0];
                                drNew = MySqlHelper.ExecuteDataRow(connectionString, "select MovieID,Torrent,FileID,TaskJoinTime,MovieLevel,RealName from downloadnew where fileid=?FileID", new MySqlParameter("FileID", strFileID));
                                btorrent = dtNew.Rows[0]["Torrent"] as byte[];
                                btorrentLocal = drNew["Torrent"] as byte[];
                                sSql1 = "";
                                // The parameter names match the ?Name placeholders. The same array
                                // serves either statement chosen for sSql1, and each one uses all
                                // four.
                                var myParams = new MySqlParameter[]{
                                                                    new MySqlParameter("Torrent",MySqlDbType.LongBlob),
                                                                    new MySqlParameter("TaskJoinTime",MySqlDbType.MediumText),
                                                                    new MySqlParameter("FileUrl",MySqlDbType.MediumText),
                                                                    new MySqlParameter("FileID",MySqlDbType.MediumText),
                                                               };
                                myParams[0].Value = btorrent;
                                // The join time is normalized to "yyyy-MM-dd HH:mm:ss".
                                // Convert.ToDateTime parses with the current culture, and a parse
                                // failure skips this row's update through the catch below.
                                myParams[1].Value = Convert.ToDateTime(dr["TaskJoinTime"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss");
                                myParams[2].Value = dtNew.Rows[0]["FileUrl"].ToString();
                                myParams[3].Value = strFileID;

                                // The default statement refreshes the torrent, source url and join
                                // time; it is replaced when the saved file must be discarded.
                                sSql1 = "update downloadnew set Torrent=?Torrent,MovieFromUrl=?FileUrl, TaskJoinTime=?TaskJoinTime where FileID=?FileID";
                                // The file is checked only when both torrents exist and their
                                // lengths differ. Equal-length torrents get only the default
                                // update, even if their bytes differ.
                                if (btorrent != null && btorrentLocal != null)
                                {
                                    if (btorrent.Length != btorrentLocal.Length)
                                    {
                                        var dcArry = dtChild.Select("movieid='" + drNew["movieid"].ToString() + "' and partnumber='" + drNew["realname"].ToString().PadLeft(80, ' ') + "'");
                                        if (dcArry.Length > 0)
                                        {
                                            strRealePath = dcArry[0]["savepath"].ToString();
                                            try
                                            {
                                                if (!strRealePath.Contains(":\\"))
                                                {
                                                    strRealePath = Decrypt(strRealePath, sKey, sLV);
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            if (File.Exists(strRealePath))
                                            {
                                                // Both the server torrent and the local torrent are
                                                // opened; the check runs only if both handles are
                                                // nonzero.
                                                hhGood = FTKernelAPI.FTK_Torrent_OpenObj(btorrent, btorrent.Length, 0, strSha512Pwd, false, false, ptr);
                                                hhBad = FTKernelAPI.FTK_Torrent_OpenObj(btorrentLocal, btorrentLocal.Length, 0, strSha512Pwd, false, false, ptr);
                                                if (hhBad != 0 && hhGood != 0)
                                                {
                                                    // A false result marks the saved file for
                                                    // replacement: the downloader is closed, the file is
                                                    // deleted and the row is reset for a fresh download.
                                                    if (!FastMovieItem.AppCode.MhPublic.SHA1IsEqual(hhGood, hhBad, strRealePath))
                                                    {
                                                        using (var sw = File.AppendText(@"fugai.log"))
                                                        {
                                                            sw.WriteLine(DateTime.Now.ToString() + " " + strRealePath + " 需要覆盖");
                                                            sw.Flush();
                                                            sw.Close();
                                                        }
                                                        try
                                                        {
                                                            // Called before File.Delete; any exception from it
                                                            // is ignored, so the delete is still attempted.
                                                            this.OnCloseDownloaderDel(drNew["movieid"].ToString());
                                                        }
                                                        catch
                                                        { }
                                                        File.Delete(strRealePath);
                                                        // Besides the refreshed torrent, url and time, this
                                                        // resets State to '0', clears movieurl and sets
                                                        // ifpause to '7'.
                                                        sSql1 = "update downloadnew set State='0',movieurl='',ifpause='7',TaskJoinTime=?TaskJoinTime,Torrent=?Torrent,MovieFromUrl=?FileUrl where FileID=?FileID";
                                                        MySqlHelper.ExecuteNonQuery(connectionString, "delete from childmovie where childmovieid=?ChildMovieID", new MySqlParameter("ChildMovieID", dcArry[0]["childmovieid"].ToString()));
                                                        // The part is removed from the in-memory table too.
                                                        // The count below then shows whether the movie has
                                                        // any parts left; for example, deleting CD1 of a
                                                        // CD1/CD2 movie leaves one, so the movie row stays.
                                                        dtChild.Rows.Remove(dcArry[0]);
                                                        if (dtChild.Select("movieid='" + drNew["movieid"].ToString() + "'").Length <= 0)
                                                        {
                                                            using (var sw = File.AppendText(@"fugai.log"))
                                                            {
                                                                sw.WriteLine(DateTime.Now.ToString() + " " + strRealePath + " 删除资料");
                                                                sw.Flush();
                                                                sw.Close();
                                                            }
                                                            MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie where movieid=?MovieID", new MySqlParameter("MovieID", drNew["movieid"].ToString()));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        using (var sw = File.AppendText(@"fugai.log"))
                                                        {
                                                            sw.WriteLine(DateTime.Now.ToString() + " " + strRealePath + " 不需要覆盖");
                                                            sw.Flush();
                                                            sw.Close();
                                                        }
                                                    }
                                                    // Both handles are closed whether or not the hashes
                                                    // matched, and reset to 0.
                                                    FTKernelAPI.FTK_Torrent_Close(hhGood);
                                                    FTKernelAPI.FTK_Torrent_Close(hhBad);
                                                    hhGood = 0;
                                                    hhBad = 0;
                                                }
                                            }
                                            else
                                            {
                                                using (var sw = File.AppendText(@"fugai.log"))
                                                {
                                                    sw.WriteLine(DateTime.Now.ToString() + " " + strRealePath + " 不存在");
                                                    sw.Flush();
                                                    sw.Close();
                                                }
                                            }
                                        }
                                    }
                                }
                                // Exactly one statement runs per refreshed row: the default one,
                                // or the reset chosen above.
                                MySqlHelper.ExecuteNonQuery(connectionString, sSql1, myParams as MySqlParameter[]);
                            }
                            catch (Exception ex)
                            {
                                using (var sw = File.AppendText("panelDownLoad.cs.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "更正下载列表出错");
                                    sw.Flush();
                                    sw.Close();
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                // New FileID: the full task row is fetched from the server and
                                // inserted with State '0'.
                                bd = obj.GetDownloadTaskNewd(strFileID);
                                dtNew = FastMovieItem.AppCode.MhPublic.GetBinaryUserData(bd).Tables[0];
                                btorrent = dtNew.Rows[0]["Torrent"] as byte[];
                                var myParams = new MySqlParameter[]{
                                                                    new MySqlParameter("MovieID",MySqlDbType.MediumText),
                                                                    new MySqlParameter("MovieName",MySqlDbType.MediumText),
                                                                    new MySqlParameter("MovieClassID",MySqlDbType.MediumText),
                                                                    new MySqlParameter("Torrent",MySqlDbType.LongBlob),
                                                                    new MySqlParameter("TaskJoinTime",MySqlDbType.MediumText),
                                                                    new MySqlParameter("FileID",MySqlDbType.MediumText),
                                                                    new MySqlParameter("FileUrl",MySqlDbType.MediumText),
                                                                    new MySqlParameter("RealName",MySqlDbType.MediumText),
                                                                    new MySqlParameter("FileType",MySqlDbType.MediumText),
                                                                    new MySqlParameter("MovieLevel",MySqlDbType.MediumText),
                                                                    new MySqlParameter("MovieAge",MySqlDbType.Int16),
                                                                    new MySqlParameter("MoviePlayer",MySqlDbType.MediumText),
                                                                    new MySqlParameter("MovieAreaID",MySqlDbType.Int16),
                                };
                                // Each value is trimmed text from the server row. TaskJoinTime is
                                // reformatted the same way as in the refresh branch.
                                myParams[0].Value = dtNew.Rows[0]["MovieID"].ToString().Trim();
                                myParams[1].Value = dtNew.Rows[0]["MovieName"].ToString().Trim();
                                myParams[2].Value = dtNew.Rows[0]["MovieClassID"].ToString().Trim();
                                myParams[3].Value = btorrent;
                                myParams[4].Value = Convert.ToDateTime(dtNew.Rows[0]["TaskJoinTime"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss");
                                myParams[5].Value = dtNew.Rows[0]["FileID"].ToString().Trim();
                                myParams[6].Value = dtNew.Rows[0]["FileUrl"].ToString().Trim();
                                myParams[7].Value = dtNew.Rows[0]["RealName"].ToString().Trim();
                                myParams[8].Value = dtNew.Rows[0]["FileType"].ToString().Trim();
                                myParams[9].Value = dtNew.Rows[0]["MovieLevel"].ToString().Trim();
                                myParams[10].Value = dtNew.Rows[0]["MovieAge"].ToString().Trim();
                                myParams[11].Value = dtNew.Rows[0]["MoviePlayer"].ToString().Trim();
                                myParams[12].Value = dtNew.Rows[0]["MovieAreaID"].ToString().Trim();
                                try
                                {
                                    // The insert has its own catch so its failure can be logged
                                    // with the FileID in myParams[5].
                                    MySqlHelper.ExecuteNonQuery(connectionString, "insert into downloadnew(MovieID,MovieName,MovieClassID,Torrent,State,TaskJoinTime,FileID,MovieFromUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID) values(?MovieID,?MovieName,?MovieClassID,?Torrent,'0',?TaskJoinTime,?FileID,?FileUrl,?RealName,?FileType,?MovieLevel,?MovieAge,?MoviePlayer,?MovieAreaID)", myParams as MySqlParameter[]);
                                }
                                catch (Exception ex)
                                {
                                    using (var sw = File.AppendText("panelDownLoad.log"))
                                    {
                                        sw.WriteLine(DateTime.Now.ToString() + "  " + myParams[5].Value + "  " + ex.Message + "weffw2342fsadfasdfdf3ssd");
                                        sw.Flush();
                                        sw.Close();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Reached when the fetch or parameter setup fails; the row is
                                // skipped and the loop continues.
                                using (var sw = File.AppendText("panelDownLoad.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + "      " + ex.Message + "追加下载列表出错");
                                    sw.Flush();
                                    sw.Close();
                                }

                            }
                        }
                    }
                    // Reloaded so the delete phase sees the rows inserted or updated above; this
                    // table is also what SetIfpause gets if the later reload fails.
                    dtLocal = MySqlHelper.ExecuteDataset(connectionString, "select MovieClassid,MovieAreaID, FileID,MovieID,State,Ifpause from downloadnew ").Tables[0];
                    //本地和服务器删除数据
                    if ((dtLocal.Rows.Count > dt.Rows.Count) && (dt.Rows.Count > 0))
                    {
                        // Class 11, area 1 rows with their torrents, used for the hash check
                        // before a saved file is deleted.
                        var dtNet = MySqlHelper.ExecuteDataset(connectionString, "select MovieID,RealName,Torrent, FileID from downloadnew where movieclassid='11' and movieareaid='1' ").Tables[0];
                        foreach (DataRow dr in dtLocal.Rows)
                        {
                            drNew = dr;
                            try
                            {
                                strFileID = drNew["FileID"].ToString();
                                // Rows still present on the server are kept.
                                var drArry = dt.Select(string.Format("FileID='{0}'", strFileID));
                                if (drArry.Length > 0)
                                {
                                    continue;
                                }
                                // Rows outside class 11, area 1 go straight to the delete of the
                                // download row.
                                if (drNew["movieclassid"].ToString() == "11" && drNew["movieareaid"].ToString() == "1")
                                {
                                    var drNets = dtNet.Select("fileid='" + strFileID + "'");
                                    if (drNets.Length > 0)
                                    {
                                        // The saved file is checked only when its movie id still
                                        // appears in the server list.
                                        if (dt.Select("movieid='" + drNets[0]["movieid"] + "'").Length > 0)
                                        {
                                            var dcArry = dtChild.Select("movieid='" + drNets[0]["movieid"] + "' and partnumber='" + drNets[0]["realname"].ToString().PadLeft(80, ' ') + "'");
                                            if (dcArry.Length > 0)
                                            {
                                                strRealePath = dcArry[0]["savepath"].ToString();
                                                try
                                                {
                                                    if (!strRealePath.Contains(":\\"))
                                                    {
                                                        strRealePath = Decrypt(strRealePath, sKey, sLV);
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                                if (File.Exists(strRealePath))
                                                {
                                                    btorrentLocal = drNets[0]["torrent"] as byte[];
                                                    // A row without a torrent skips the delete below, so
                                                    // its downloadnew row remains.
                                                    if (btorrentLocal != null && btorrentLocal.Length > 0)
                                                    {
                                                        hhBad = FTKernelAPI.FTK_Torrent_OpenObj(btorrentLocal, btorrentLocal.Length, 0, strSha512Pwd, false, false, ptr);
                                                        if (hhBad != 0)
                                                        {
                                                            // Here a true result leads to deletion, unlike the
                                                            // refresh branch, where a false result does.
                                                            if (FastMovieItem.AppCode.MhPublic.SHA1IsEqual(hhBad, strRealePath))
                                                            {
                                                                using (var sw = File.AppendText(@"fugai.log"))
                                                                {
                                                                    sw.WriteLine(DateTime.Now.ToString() + " " + strRealePath + " 需要删除");
                                                                    sw.Flush();
                                                                    sw.Close();
                                                                }
                                                                try
                                                                {
                                                                    this.OnCloseDownloaderDel(drNew["movieid"].ToString());
                                                                }
                                                                catch
                                                                { }
                                                                File.Delete(strRealePath);
                                                                MySqlHelper.ExecuteNonQuery(connectionString, "delete from childmovie where childmovieid=?ChildMovieID", new MySqlParameter("ChildMovieID", dcArry[0]["childmovieid"].ToString()));
                                                                dtChild.Rows.Remove(dcArry[0]);
                                                                // The same parts-left count as in the refresh branch
                                                                // decides whether the movie row goes too.
                                                                if (dtChild.Select("movieid='" + drNets[0]["movieid"] + "'").Length <= 0)
                                                                {
                                                                    using (var sw = File.AppendText(@"fugai.log"))
                                                                    {
                                                                        sw.WriteLine(DateTime.Now.ToString() + " " + strRealePath + " 删除资料");
                                                                        sw.Flush();
                                                                        sw.Close();
                                                                    }
                                                                    MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie where movieid=?MovieID", new MySqlParameter("MovieID", drNets[0]["movieid"].ToString()));
                                                                }
                                                            }
                                                            // Closed only when the open succeeded; the value is
                                                            // reset to 0.
                                                            FTKernelAPI.FTK_Torrent_Close(hhBad);
                                                            hhBad = 0;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        continue;
                                                    }
                                                }
                                                else
                                                {
                                                    using (var sw = File.AppendText(@"fugai.log"))
                                                    {
                                                        sw.WriteLine(DateTime.Now.ToString() + " " + strRealePath + " 不存在");
                                                        sw.Flush();
                                                        sw.Close();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Reached for every non-skipped case, including a missing file, no
                                // child row or a failed hash check.
                                MySqlHelper.ExecuteNonQuery(connectionString, "delete from downloadnew where fileid=?FileID", new MySqlParameter("FileID", strFileID));
                            }
                            catch (Exception ex)
                            {
                                using (var sw = File.AppendText("panelDownLoad.cs.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + " dfdfdsfdsfsdf");
                                    sw.Flush();
                                    sw.Close();
                                }
                            }
                        }
                    }
                    // The server table is not used after this point.
                    dt.Dispose();

                    // dtNew is non-null once any server row was fetched in the refresh or insert
                    // branch; with neither that nor queued ids, only a message is logged.
                    if (dtNew != null || strNoImportMovieID != "")
                    {
                        try
                        {
                            if (strNoImportMovieID != "")
                            {
                                // Drops the trailing comma, for example "'5','9'," becomes
                                // "'5','9'".
                                if (strNoImportMovieID.EndsWith(","))
                                {
                                    strNoImportMovieID = strNoImportMovieID.TrimEnd(',');
                                }
                                // Sets movielevel to 0 in downloadext for every queued movie id; a
                                // failure is ignored.
                                MySqlHelper.ExecuteNonQuery(connectionString, "update downloadext set movielevel=0 where movieid in (" + strNoImportMovieID.ToString() + ")");
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            // Runs with false after the level reset above, and its failure is
                            // logged.
                            FastMovieItem.AppCode.MhPublic.Rule_UpTo_downloadext(false);
                        }
                        catch (Exception ex) {
                            using (var sw = File.AppendText("panelDownLoad.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + "weffw2sdfsdffdf3ssd");
                                sw.Flush();
                                sw.Close();
                            }
                        }
                        try
                        {
                            // Reloaded to log the final local row count and to give SetIfpause the
                            // current rows.
                            dtLocal = MySqlHelper.ExecuteDataset(connectionString, "select  MovieClassid,MovieID,State from downloadnew ").Tables[0];
                            using (var sw = File.AppendText(System.Windows.Forms.Application.StartupPath + @"\downloadtask.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + " " + dtLocal.Rows.Count + "##更新后网吧的数据条数");
                                sw.Flush();
                                sw.Close();
                            }

                            // dtNew is disposed only on this path.
                            if (dtNew != null) dtNew.Dispose();
                        }
                        catch (Exception ex) {
                            using (var sw = File.AppendText("panelDownLoad.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + "weffw23sdfsdfdfdf3ssd");
                                sw.Flush();
                                sw.Close();
                            }
                        }

                    }
                    else
                    {
                        using (var sw = File.AppendText(System.Windows.Forms.Application.StartupPath + @"\downloadtask.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + "没有要更新的数据");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                    // Runs in both branches, with dtChild minus any parts deleted above and the
                    // most recent local table.
                    SetIfpause(dtChild, dtLocal, true);
                    try
                    {
                        // Control.Invoke blocks until the UI thread has run the delegate, so the
                        // flag is cleared only after the reload finishes.
                        if (bIsUseLanbeDex)
                        {
                            // This runs on a worker thread: the list is the UI thread's (X11 allows no other thread).
                            Invoke((MethodInvoker)delegate { ReLoadListView(true); });
                        }
                        // Clears the guard on the normal path; the catch below clears it when the
                        // reload fails.
                        bIsUpTaskRun = false;
                    }
                    catch (Exception ex)
                    {
                        using (var sw = File.AppendText("panelDownLoad.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + "weffw23dfdf3ssd");
                            sw.Flush();
                            sw.Close();
                        }
                        bIsUpTaskRun = false;
                    }
                    obj = null;
                }
            }
            catch (Exception ex)
            {
                using (var sw = File.AppendText("panelDownLoad.log"))
                {

                    sw.WriteLine(DateTime.Now.ToString() + "      " + ex.Message + "weffw234fdfdfsdfdf3ssd");
                    sw.Flush();
                    sw.Close();
                }
                // Clears the guard after any exception escaping the body, so the next call can
                // run.
                bIsUpTaskRun = false;
                // The message text is checked for the out-of-memory type name, and the application
                // exits when it is found.
                if (ex.Message.Contains(@"System.OutOfMemoryException"))
                { System.Windows.Forms.Application.Exit(); }
            }
            // Runs after the guard, whether or not the body ran this time, but not after the
            // 30-minute return.
            if (bIsUsePhone) UpdateDownloadTaskPhone();
        }
    }
}
