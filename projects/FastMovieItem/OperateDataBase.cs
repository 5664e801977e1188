/*
 * Maintains the local MySQL download database and site data from a settings panel, with one
 * maintenance step per button: repairing MySQL through cmd, rebuilding part numbers, marking
 * paused tasks as waiting, clearing tables, and backing up or restoring through a generated batch
 * file. The longest path is the download-list refresh. btnRefreshTask starts RefreshTask on a
 * background thread, which pulls the server task list over .NET Remoting and reconciles it row by
 * row with downloadnew and childmovie. When phone use is on, RefreshTask then hands over to
 * RefreshTaskPhone for the _m tables. Progress reaches the UI only through setenable, setnuma and
 * setlbtask, which marshal onto the UI thread. Restore stops the web and media services with
 * killYG before overwriting data and brings them back with startYG.
 */
#pragma warning disable 1591

using System;
using System.IO;
using System.Data;
using System.ServiceProcess;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using MySql.Data.MySqlClient;
namespace FastMovieItem
{
    /// <summary>
    /// OperateDataBase 的摘要说明。
    /// </summary>
    public partial class OperateDataBase : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Copied once when the control is constructed, so later changes to
        /// Program.connectionString are not seen here. The refresh, repair-part and alter-state
        /// code use this copy; the clear handlers read Program.connectionString directly.
        /// </summary>
        string connectionString = Program.connectionString;
        /// <summary>
        /// Folder of the MySQL client tools, resolved once at construction. The backup and restore
        /// batch lines append \mysqldump.exe and \mysql.exe to it.
        /// </summary>
        string mysqlpath = AppCode.MhPublic.GetMySqlPath();
        /// <summary>
        /// Expanded Program Files path. Backup copies the WebMedia\Server\Data folder beneath it,
        /// and restore deletes data.ldb there and copies data.mdb back into it.
        /// </summary>
        string systemPath = Environment.ExpandEnvironmentVariables("%ProgramFiles%");
        //系统目录
        string windowsPath = Environment.SystemDirectory;
        /// <summary>
        /// Remoting endpoints, read from FastMovie once when the class is first used. RefreshTask
        /// and RefreshTaskPhone pass them to Activator.GetObject to obtain a Hello proxy.
        /// </summary>
        static string tcpUrld = FastMovie.TcpTaskd.ToString();  //电脑
        static string tcpUrlPhone = FastMovie.TcpTaskPhone.ToString(); //手机
        /// <summary>
        /// Stop flag for both refresh loops. RefreshTask sets it to false on entry, and each loop
        /// returns, after clearing ReghtMenu.bTask, as soon as it reads true before handling the
        /// next server row. Because it is public and static, every instance of this control shares
        /// it.
        /// </summary>
        public static bool b=false;
        /// <summary>
        /// Only builds the controls; all database and file work starts from the click handlers.
        /// </summary>
        public OperateDataBase()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

        }

        /// <summary>
        /// Runs a repair through a hidden cmd.exe fed over standard input. It changes to the MySQL
        /// folder, silently re-registers wshom.ocx, runs the command text held in
        /// FastMovie.RepairAllMysql, then restarts the XJMySQL service. The output is never read,
        /// so the success message only means that no exception was thrown while starting cmd and
        /// writing the lines. When GetMySqlPath returns an empty string, nothing runs and no
        /// message appears.
        /// </summary>
        private void btnRepairDataBase_Click(object sender, EventArgs e)
        {
            try
            {
                
                string filepath = AppCode.MhPublic.GetMySqlPath();
                if (filepath != "")
                {
                    if (MessageBox.Show("你确认要修复数据库吗?", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // UseShellExecute must be false for stdin and stdout redirection.
                        // Redirecting stdin lets each command be written as a line, and
                        // CreateNoWindow keeps the console hidden.
                        System.Diagnostics.Process myproc = new System.Diagnostics.Process();
                        myproc.StartInfo.FileName = "cmd.exe";
                        myproc.StartInfo.UseShellExecute = false;
                        myproc.StartInfo.RedirectStandardInput = true;
                        myproc.StartInfo.RedirectStandardOutput = true;
                        myproc.StartInfo.RedirectStandardError = true;
                        myproc.StartInfo.CreateNoWindow = true;
                        myproc.Start();
                        // The /d switch also changes the drive, which is needed when the MySQL
                        // folder is on a different drive from cmd's starting directory.
                        myproc.StandardInput.WriteLine("cd /d " + filepath + "");
                        myproc.StandardInput.WriteLine("regsvr32 /s %systemroot%\\system32\\wshom.ocx");//解析cbox-x.ocx错误
                        myproc.StandardInput.WriteLine(FastMovie.RepairAllMysql.ToString());
                        // While stdin stays open, cmd does not exit on its own. This call
                        // therefore normally waits the full two seconds before the service restart
                        // line is written.
                        myproc.WaitForExit(2000);
                        // The && operator runs net start only when net stop succeeded. If the
                        // service was not running, the stop fails and it is not started here.
                        myproc.StandardInput.WriteLine("net stop XJMySQL && net start XJMySQL");
                        // Close releases this Process object. It does not wait for the queued
                        // commands to finish, and the success message follows at once.
                        myproc.Close();
                        MessageBox.Show("修复数据库成功!");


                    }
                    else
                    {
                        // Declining the confirmation leaves the handler without showing any
                        // message.
                        return;
                    }
                }
            }
            catch
            {
                // Any exception from starting cmd or writing to its input shows the failure
                // message. Nothing is logged on this path.
                MessageBox.Show("修复数据库失败!");
            }
        }

        /// <summary>
        /// Rebuilds childmovie.PartNumber from each saved file name: the text after the last
        /// backslash and before the last dot, left-padded with spaces to 80 characters. RefreshTask
        /// finds child rows by the same rule, matching partnumber against RealName padded to 80.
        /// Both sides must keep this padding in step. The whole panel is disabled while rows are
        /// updated one by one, and it is re-enabled on both the success and the error path.
        /// </summary>
        private void btnRepairPart_Click(object sender, EventArgs e)
        {
            try
            {
                string sql_1 = "select childmovieid, savepath from childmovie";
                string PartNumber = "";
                // Widens PartNumber to 80 characters so the padded values written below fit. sql_3
                // widens downloadnew.RealName the same way.
                string sql_2 = "ALTER   TABLE   `childmovie`   CHANGE   `PartNumber`   `PartNumber`   VARCHAR(80)  not null default 0";//修改PartNumber字段的长度 20110228
                string sql_3 = "ALTER TABLE `netclientdb`.`downloadnew` MODIFY COLUMN `RealName` VARCHAR(80) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL COMMENT '每个电影真正的名字，特别是连续剧';";
                string childmovieid = "";
                // Both ALTER statements share one try whose errors are ignored. A repeated run
                // still reaches the update loop, but an error in the first statement skips the
                // second.
                try
                {
                    MySqlHelper.ExecuteNonQuery(connectionString, sql_2, null);
                    MySqlHelper.ExecuteNonQuery(connectionString, sql_3, null);
                }
                catch { }
                // All child rows are loaded before the panel is disabled, so a failure here goes
                // straight to the catch with the panel still enabled.
                DataTable Dt = MySqlHelper.ExecuteDataset(connectionString, sql_1).Tables[0];
                label1.Text = "数据库操作--正在修复集数,请稍侯...";
                // The loop below runs on the UI thread. The disabled panel and the new title will
                // not repaint until the handler returns.
                this.Enabled = false;

                if (Dt.Rows.Count > 0)
                {
                    for (int i = 0; i < Dt.Rows.Count; i++)
                    {
                        // Worked example: a savepath of D:\films\07.rmvb gives 07.rmvb, then 07,
                        // then 78 spaces followed by 07. A file name with no dot passes a length
                        // of -1 to Substring, which throws. That ends the whole loop in the catch,
                        // and rows already updated stay changed.
                        PartNumber = Dt.Rows[i]["savepath"].ToString().Substring(Dt.Rows[i]["savepath"].ToString().LastIndexOf("\\") + 1);
                        PartNumber = PartNumber.Substring(0, PartNumber.LastIndexOf(".")).ToString();
                        PartNumber = PartNumber.PadLeft(80, ' ');
                        // PadLeft never shortens a string. This check therefore skips only names
                        // already longer than 80 characters, which would not fit the widened
                        // column.
                        if (PartNumber.Length > 80)  //20110402 防止序列值超过字段长度的意外情况
                            continue;
                        childmovieid = Dt.Rows[i]["childmovieid"].ToString();
                        // Each row is updated on its own, keyed by childmovieid, with no
                        // transaction around the loop.
                        MySqlHelper.ExecuteNonQuery(connectionString, "update childmovie set partnumber=?partnumber where childmovieid=?childmovieid", new MySqlParameter("partnumber", PartNumber), new MySqlParameter("childmovieid", childmovieid));

                    }
                }
                MessageBox.Show("修复集数成功!");
                this.Enabled = true;
                label1.Text = "数据库操作";
                Dt.Dispose();
            }
            catch (Exception reader)
            {
                // The failure is appended to OperateDB.log, a relative path resolved against the
                // current working directory. The panel and title are then restored exactly as on
                // success.
                StreamWriter SW = File.AppendText("OperateDB.log");
                try
                {
                    SW.WriteLine(DateTime.Now.ToString() + "        " + reader.Message + "修复集数失败");
                    SW.Flush();
                    SW.Close();
                }
                finally
                {
                    if (SW != null) SW.Dispose();
                }
                MessageBox.Show("修复集数失败!");
                this.Enabled = true;
                label1.Text = "数据库操作";
            }
        }

        /// <summary>
        /// Lets setenable re-invoke itself on the UI thread with the same flag.
        /// </summary>
        public delegate void SetEnableTask(bool b);
        

        /// <summary>
        /// Switches the panel between refreshing and idle. With false it shows progressBar2 and
        /// both counter labels, disables the refresh button and the parent form's labReturn, sets
        /// ReghtMenu.bTask and changes the title; true reverses each of these. It tests
        /// InvokeRequired and calls Invoke on the parent form rather than on this control. It
        /// expects that form to be a settingInfoNew, because it reaches that form's labReturn.
        /// </summary>
        private void setenable(bool b)
        {
            settingInfoNew o = this.ParentForm as settingInfoNew;

            if (o.InvokeRequired)//InvokeRequired需要同包含此控件的基础窗口句柄所在的线程中创建或编组,为true是不再这个线程上
            {
                SetEnableTask dg = new SetEnableTask(setenable);
                o.Invoke(dg, new object[] { b });
            }
            else
            {
                progressBar2.Visible = !b;
                btnRefreshTask.Enabled = b;
                o.labReturn.Enabled = b;
                lbAll.Visible = !b;
                lbTask.Visible = !b;
                // ReghtMenu.bTask reads true for as long as a refresh is marked as running.
                ReghtMenu.bTask = !b;
                if (b)
                {
                    label1.Text = "数据库操作";
                }
                else
                {
                    label1.Text = "数据库操作--正在更新下载列表,请稍侯...";
                }
            }
        }
        /// <summary>
        /// Lets setlbtask re-invoke itself on the UI thread with the same count.
        /// </summary>
        public delegate void SetLbTask(int m);
        /// <summary>
        /// Shows how many server rows have been handled by moving progressBar2 to m and printing it
        /// as the current row. m must lie inside the range set by setnuma, or the ProgressBar.Value
        /// setter throws. The refresh loops pass values from 1 up to the row count.
        /// </summary>
        private void setlbtask(int m)
        {
            if (this.InvokeRequired)
            {
                SetLbTask dg = new SetLbTask(setlbtask);
                this.Invoke(dg, new object[] { m });
            }
            else
            {
                progressBar2.Value = m;
                lbTask.Text = "第" + m + "条";
            }
        }
        /// <summary>
        /// Lets setnuma re-invoke itself on the UI thread with the same total.
        /// </summary>
        public delegate void SetNumAll(int m);
        
        /// <summary>
        /// Sets the progress range to 0..m and shows m as the total. Each refresh pass calls it
        /// once before its loop, so the phone pass resets the range for its own row count.
        /// </summary>
        private void setnuma(int m)
        {
            if (this.InvokeRequired)
            {
                SetNumAll dg = new SetNumAll(setnuma);
                this.Invoke(dg, new object[] { m });
            }
            else
            {
                progressBar2.Minimum = 0;
                progressBar2.Maximum = m;
                lbAll.Text = "/共" + m + "条";
            }
        }

        /// <summary>
        /// Brings the local PC download list in line with the server's list. For each server row it
        /// either updates the matching local row or inserts a new one. An update can mean a new
        /// movie id with a file rename, a level change, or a fresh torrent and URL when
        /// TaskJoinTime differs. Afterwards it deletes local rows the server no longer lists,
        /// resets the level in downloadext for changed movies, and either hands over to
        /// RefreshTaskPhone or finishes with the tag and play-list reloads. It runs on a worker
        /// thread, and most per-row failures are logged and skipped rather than ending the pass.
        /// </summary>
        private void RefreshTask()
        {
            try
            {
                
                // Cleared before starting, so a stop request left over from an earlier run does
                // not end this one straight away.
                b = false;
                setenable(false);
                // Snapshot of the local list, taken once. Every FileID match in the loop uses it,
                // so rows inserted during the loop are not in it.
                string sql_downnow = "select MovieID,FileID,TaskJoinTime,MovieLevel,MovieUrl,RealName from downloadnew ";
                DataTable dt_downnow = MySqlHelper.ExecuteDataset(connectionString, sql_downnow).Tables[0];
                DataTable dt2_down = null;
                byte[] data = null;
                DataTable dt = null;
                DataRow dr = null;
                // Activator.GetObject only builds the remoting proxy. The first network call, and
                // any connection error, comes with GetDownloadTaskNewFileIDd on the next line, and
                // such an error ends the whole refresh in the outer catch.
                Obdeza.Remoting.Hello aObject = Activator.GetObject(typeof(Obdeza.Remoting.Hello), tcpUrld) as Obdeza.Remoting.Hello;
                data = aObject.GetDownloadTaskNewFileIDd();
                // GetBinaryUserData turns the byte array into a DataSet. Its first table has one
                // row per server task and carries at least FileID, MovieID, MovieLevel and
                // TaskJoinTime, as read below.
                dt2_down = AppCode.MhPublic.GetBinaryUserData(data).Tables[0];
                // k counts down the rows left while k2 keeps the total, so k2 - k is the 1-based
                // position passed to setlbtask. With 5 server rows, the label reads 1, 2, 3, 4 and
                // 5 in turn.
                int k = dt2_down.Rows.Count;
                int k2 = k;
                setnuma(k);
                var SW = File.AppendText(Application.StartupPath + "\\downloadtask.log");
                try
                {

                    SW.WriteLine(DateTime.Now.ToString() + " " + k + "##更新前服务器的数据条数");
                    SW.Flush();
                    SW.Close();
                }
                finally
                {
                    if (SW != null) SW.Dispose();
                }
                byte[] MovieTorrent, MovieTorrent1;
                string moviepath = "";
                IntPtr ptrA = IntPtr.Zero;
                // Fixed string passed unchanged to every FTK_Torrent_OpenObj call in this method.
                string s1 = "lanbedex";
                uint Loadedu = 0, ServermanifestId = 0;
                // In-memory copy of childmovie, used to find a task's saved file by movieid and
                // padded partnumber. Rows are removed from it as their files are deleted, so later
                // lookups in the same pass see those deletions.
                DataTable dt_child = MySqlHelper.ExecuteDataset(connectionString, "select * from childmovie").Tables[0];
                DataRow[] drs;
                string fileid = "", oldMovieID = "", MovieID = "", strPath = "", newPath = "";
                FileInfo fi;
                string sKey = FastMovie.sKey;
                string sLV = FastMovie.sLV;
                // Comma-separated list of quoted, escaped movie ids whose level changed, later
                // placed inside an IN (...) clause. For example, ids 12 and 34 build '12','34',
                // and the trailing comma is trimmed before use.
                string movieid_zero = "";
                foreach (DataRow dr_down in dt2_down.Rows)
                {
                    // Checked once per server row, so a stop takes effect before the next row. The
                    // return skips the deletion phase, the downloadext update, the phone pass and
                    // the final setenable(true).
                    if (b == true)
                    {
                        ReghtMenu.bTask = false;
                        return;
                    }
                    k--;
                    setlbtask(k2 - k);
                    // FileID is the key linking the server list to downloadnew. Every update and
                    // delete on the task table below is filtered by it.
                    fileid = dr_down["FileID"].ToString();
                    // The id is placed inside quotes in a DataTable filter expression, so FileID
                    // is compared as text.
                    DataRow[] drsSame1 = dt_downnow.Select(string.Format("FileID='{0}'", fileid));
                    if (drsSame1.Length > 0)
                    {//如果有一样的fileid
                        #region 修改movieid
                        // The server has moved this task to another movie id. The saved file is
                        // renamed so its encrypted name carries the new id, and the task, child
                        // and movie rows are moved over to it.
                        if (dr_down["MovieID"].ToString() != drsSame1[0]["MovieID"].ToString())
                        {//修改movieid//<~~~~~~
                            MovieID = dr_down["MovieID"].ToString();
                            oldMovieID = drsSame1[0]["MovieID"].ToString();
                            try
                            {
                                //不能用childmovieid来修改，因为android更新到主库时需要的movieid就变了
                                drs = dt_child.Select("movieid='" + oldMovieID + "' and partnumber='" + drsSame1[0]["realname"].ToString().PadLeft(80, ' ') + "'");//如果更改了movieid电视电影以外的电影其他电影会覆盖
                                // A child row exists only when a file for this task was saved. It
                                // is matched by the old movie id plus RealName padded to 80
                                // characters, which is the form btnRepairPart writes into
                                // partnumber.
                                if (drs.Length > 0)
                                {
                                    moviepath = drs[0]["savepath"].ToString();
                                    try
                                    {
                                        // Stored paths are normally encrypted, but a value
                                        // containing :\ is already a plain drive path and is used
                                        // as it is. If decryption throws, the stored text is kept,
                                        // and File.Exists below decides whether anything is
                                        // renamed.
                                        if (!moviepath.Contains(":\\"))
                                        {
                                            moviepath = panelDownLoad.Decrypt(moviepath, sKey, sLV);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    // When the saved file is missing, nothing is renamed or
                                    // updated for this task, not even its movieid column.
                                    if (System.IO.File.Exists(moviepath))
                                    {
                                        #region 获取新的文件名
                                        fi = new FileInfo(moviepath);
                                        // The file name without its extension is itself encrypted.
                                        // It is decrypted, every occurrence of the old id is
                                        // replaced with the new one, and the result is encrypted
                                        // again. Example: a name that decrypts to 100_03, with old
                                        // id 100 and new id 205, becomes 205_03 before
                                        // re-encryption.
                                        strPath = fi.Name.Replace(fi.Extension, "");
                                        strPath = panelDownLoad.Decrypt(strPath, sKey, sLV);
                                        strPath = strPath.Replace(oldMovieID, MovieID);
                                        strPath = panelDownLoad.Encrypt(strPath, sKey, sLV);
                                        newPath = fi.DirectoryName + "\\" + strPath + fi.Extension;
                                        #endregion
                                        // CopyTo without overwrite throws when the new name
                                        // already exists; the catch below then logs the error and
                                        // the database rows keep the old id. The old file is
                                        // deleted only after the copy succeeds, and a failed
                                        // delete is ignored, which leaves both files on disk.
                                        fi.CopyTo(newPath);
                                        try
                                        {
                                            fi.Delete();
                                        }
                                        catch
                                        {
                                        }
                                        #region 更新MovieID
                                        // The full new path is encrypted before it is stored, so
                                        // movieurl and savepath hold the same encrypted form that
                                        // the lookups above decrypt. The snapshot row is updated
                                        // to match the database.
                                        newPath = panelDownLoad.Encrypt(newPath, sKey, sLV);
                                        drsSame1[0]["movieurl"] = newPath;
                                        drsSame1[0]["movieid"] = MovieID;
                                        // The task row receives the new id and encrypted movieurl.
                                        // The child row, found by ChildMovieID, receives the new
                                        // id and the same encrypted path as its savepath.
                                        MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set movieid=?movieid,movieurl=?movieurl where fileid=?fileid", new MySqlParameter("movieid", MovieID), new MySqlParameter("movieurl", newPath), new MySqlParameter("fileid", fileid));
                                        MySqlHelper.ExecuteNonQuery(connectionString, "update childmovie set movieid=?movieid,savepath=?savepath where ChildMovieID=?childmovieid", new MySqlParameter("movieid", MovieID), new MySqlParameter("savepath", newPath), new MySqlParameter("childmovieid", drs[0]["ChildMovieID"].ToString()));
                                       
                                        // The old movie record is removed first. DownOKInToDB then
                                        // registers the new id, and DownloadPicByMovieID fetches
                                        // its picture last.
                                        MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie where movieid=?movieid", new MySqlParameter("movieid", oldMovieID));
                                        OperDB.DownOKInToDB(MovieID);
                                        #endregion  
                                        OperDB.DownloadPicByMovieID(MovieID);
                                    }
                                    //20110520保留老影片资料，新下载的文件用新的资料

                                }
                                else
                                {
                                    // With no child row, nothing has been saved for this task yet,
                                    // so only its movie id changes.
                                    MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set movieid=?movieid where fileid=?fileid", new MySqlParameter("movieid", MovieID), new MySqlParameter("fileid", fileid));
                                }

                            }
                            catch (Exception e1)
                            {
                                // Any failure in the rename step is logged to panelDownLoad.log,
                                // and the row continues with the level check below.
                                SW = File.AppendText("panelDownLoad.log");
                                try
                                {
                                    SW.WriteLine(DateTime.Now.ToString() + " " + e1.Message + " movieid");
                                    SW.Flush();
                                    SW.Close();
                                }
                                finally
                                {
                                    if (SW != null) SW.Dispose();
                                }
                            }
                        }
                        #endregion
                        // Level sync: a local row whose level equals FastMovie.NetBarDownLevel
                        // keeps that level. Otherwise a differing server level is copied, isDelete
                        // is reset to 0, and the movie id is queued for the downloadext reset.
                        if (drsSame1[0]["MovieLevel"].ToString() != FastMovie.NetBarDownLevel.ToString() && dr_down["MovieLevel"].ToString() != drsSame1[0]["MovieLevel"].ToString())
                        {
                            //修改movielevel
                            try
                            {
                                MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set MovieLevel=?MovieLevel,isDelete=0 where fileid=?fileid", new MySqlParameter("MovieLevel", dr_down["MovieLevel"].ToString()), new MySqlParameter("fileid", fileid));

                            }
                            catch { }
                            // Empty movie ids are not queued, and the Contains check on the
                            // accumulated text keeps an id from being added twice.
                            if (dr_down["MovieID"].ToString() != "" && !movieid_zero.Contains(dr_down["MovieID"].ToString()))
                            {
                                movieid_zero = movieid_zero + "'" + MySqlHelper.EscapeString(dr_down["MovieID"].ToString()) + "'" + ",";
                            }
                        }
                        else
                        {
                            // Reached when the local level is NetBarDownLevel or equals the
                            // server's level. Only the pair of server A over local G is changed,
                            // to A.
                            if (dr_down["MovieLevel"].ToString() == "A" && drsSame1[0]["MovieLevel"].ToString() == "G")
                            {
                                try
                                {
                                    MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set MovieLevel='A' where fileid=?fileid", new MySqlParameter("fileid", fileid));
                                }
                                catch { }
                            }
                        }
                        // An unchanged TaskJoinTime means the server entry has not been
                        // republished, so the torrent refresh below is skipped. Both sides are
                        // compared as the strings their DataRows give.
                        if (dr_down["TaskJoinTime"].ToString() == drsSame1[0]["TaskJoinTime"].ToString())
                            continue;
                        try
                        {
                            #region 刷新
                            // Fetches this task's current server detail. dt keeps the last fetched
                            // table, and after the loop a non-null dt shows that at least one
                            // fetch happened.
                            data = aObject.RefreshDownloadNewd(fileid);
                            dt = AppCode.MhPublic.GetBinaryUserData(data).Tables[0];
                            // The stored torrent is read fresh from the database, because the
                            // snapshot does not select the Torrent column.
                            dr = MySqlHelper.ExecuteDataRow(connectionString, "select MovieID,Torrent,FileID,TaskJoinTime,MovieLevel,RealName from downloadnew where fileid=?fileid", new MySqlParameter("fileid", fileid));
                            // The as byte[] cast yields null for a DBNull column, and a null on
                            // either side skips the file check below.
                            MovieTorrent = (dt.Rows[0]["Torrent"] as byte[]);
                            MovieTorrent1 = (dr["Torrent"] as byte[]);
                            string sql1 = "";
                            // Parameters are bound by name, so their order here does not have to
                            // match their order in the SQL text.
                            MySqlParameter[] data1 = new MySqlParameter[]
                        {
							new MySqlParameter("Torrent", MySqlDbType.Blob),
                            new MySqlParameter("TaskJoinTime", MySqlDbType.String),
							new MySqlParameter("FileUrl", MySqlDbType.String),
                            new MySqlParameter("FileID", MySqlDbType.String)};
                            data1[0].Value = MovieTorrent;
                            // The server TaskJoinTime is reparsed and written as yyyy-MM-dd
                            // HH:mm:ss. A value Convert.ToDateTime cannot parse throws, and this
                            // row's refresh is logged and skipped.
                            data1[1].Value = Convert.ToDateTime(dr_down["TaskJoinTime"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss");
                            data1[2].Value = dt.Rows[0]["FileUrl"].ToString();
                            data1[3].Value = fileid;
                            sql1 = "update downloadnew set Torrent=?Torrent,MovieFromUrl=?FileUrl, TaskJoinTime=?TaskJoinTime where FileID=?FileID";
                            // The saved file is checked only when both torrents exist and their
                            // byte lengths differ. Torrents of equal length just get the plain
                            // update.
                            if (MovieTorrent != null && MovieTorrent1 != null)
                            {
                                if (MovieTorrent.Length != MovieTorrent1.Length)
                                {
                                    // The child row is looked up by the movieid and realname of
                                    // the task row just read from the database.
                                    drs = dt_child.Select("movieid='" + dr["movieid"].ToString() + "' and partnumber='" + dr["realname"].ToString().PadLeft(80, ' ') + "'");
                                    if (drs.Length > 0)
                                    {
                                        moviepath = drs[0]["savepath"].ToString();
                                        try
                                        {
                                            if (!moviepath.Contains(":\\"))
                                            {
                                                moviepath = panelDownLoad.Decrypt(moviepath, FastMovie.sKey, FastMovie.sLV);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // A missing file is only logged as not present, and the
                                        // plain torrent, URL and time update still runs.
                                        if (System.IO.File.Exists(moviepath))
                                        {

                                            // Both torrents are opened as handles. A zero return
                                            // means the open failed, which skips the file
                                            // comparison, but the plain update still runs.
                                            Loadedu = FTKernelAPI.FTK_Torrent_OpenObj(MovieTorrent, MovieTorrent.Length, 0, s1, false, false, ptrA);
                                            ServermanifestId = FTKernelAPI.FTK_Torrent_OpenObj(MovieTorrent1, MovieTorrent1.Length, 0, s1, false, false, ptrA);
                                            if (ServermanifestId != 0 && Loadedu != 0)
                                            {
                                                // When the helper reports that the saved file does
                                                // not agree with the two torrents, the file is
                                                // deleted and the task is queued to download again.
                                                // Otherwise the file is kept and the decision is
                                                // only logged.
                                                if (!AppCode.MhPublic.SHA1IsEqual(Loadedu, ServermanifestId, moviepath))
                                                {
                                                    SW = File.AppendText("fugai.log");
                                                    try
                                                    {
                                                        SW.WriteLine(DateTime.Now.ToString() + " " + moviepath + " 需要覆盖");
                                                        SW.Flush();
                                                        SW.Close();
                                                    }
                                                    finally
                                                    {
                                                        if (SW != null) SW.Dispose();
                                                    }
                                                    // fugai.log records each decision about a saved
                                                    // file: overwrite needed, not needed, missing, or
                                                    // movie record removed. After this delete, sql1 is
                                                    // switched so the final update also sets State to 0,
                                                    // clears movieurl and sets ifpause to 7.
                                                    System.IO.File.Delete(moviepath);

                                                    //6.24 更新时要将EDonkeyPath改为，暂且为net，但是会覆盖掉ifpause=9(P2P)，不覆盖的话看不到ifpause改变
                                                    sql1 = "update downloadnew set State='0',movieurl='',ifpause='7',TaskJoinTime=?TaskJoinTime,Torrent=?Torrent,MovieFromUrl=?FileUrl where FileID=?FileID";
                                                    MySqlHelper.ExecuteNonQuery(connectionString, "delete from childmovie where childmovieid=?childmovieid", new MySqlParameter("childmovieid", drs[0]["childmovieid"].ToString()));
                                                    dt_child.Rows.Remove(drs[0]);//这条是对的，因为该表是更新之前的表了，不应该包括刚删除的电影，如果不判断会出现两部电影名字都修改的情况

                                                    // When no other part of this movie remains in the
                                                    // child snapshot, the movie record itself is removed
                                                    // too. A series with other saved parts keeps its
                                                    // record.
                                                    if (dt_child.Select("movieid='" + dr["movieid"].ToString() + "'").Length <= 0)
                                                    {
                                                        SW = File.AppendText("fugai.log");
                                                        try
                                                        {
                                                            SW.WriteLine(DateTime.Now.ToString() + " " + moviepath + " 删除资料");
                                                            SW.Flush();
                                                            SW.Close();
                                                        }
                                                        finally
                                                        {
                                                            if (SW != null) SW.Dispose();
                                                        }
                                                        MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie where movieid=?movieid", new MySqlParameter("movieid", dr["movieid"].ToString()));
                                                    }
                                                    
                                                }
                                                else
                                                {
                                                    SW = File.AppendText("fugai.log");
                                                    try
                                                    {
                                                        SW.WriteLine(DateTime.Now.ToString() + " " + moviepath + " 不需要覆盖");
                                                        SW.Flush();
                                                        SW.Close();
                                                    }
                                                    finally
                                                    {
                                                        if (SW != null) SW.Dispose();
                                                    }

                                                }
                                                // Both handles are closed and zeroed after each
                                                // comparison, so no stale handle carries into the
                                                // next row.
                                                FTKernelAPI.FTK_Torrent_Close(Loadedu);
                                                FTKernelAPI.FTK_Torrent_Close(ServermanifestId);
                                                Loadedu = 0;
                                                ServermanifestId = 0;
                                            }
                                        }
                                        else
                                        {
                                            SW = File.AppendText("fugai.log");
                                            try
                                            {
                                                SW.WriteLine(DateTime.Now.ToString() + " " + moviepath + " 不存在");
                                                SW.Flush();
                                                SW.Close();
                                            }
                                            finally
                                            {
                                                if (SW != null) SW.Dispose();
                                            }
                                        }
                                    }
                                }
                            }
                            // Runs either the plain torrent, URL and time update or the reset
                            // version chosen above, with the same four parameters.
                            MySqlHelper.ExecuteNonQuery(connectionString, sql1, data1);

                            #endregion

                        }
                        catch (Exception e1)
                        {
                            // Errors in fetching the detail, parsing it or touching the file skip
                            // only this row's refresh.
                            SW = File.AppendText("panelDownLoad.cs.log");
                            try
                            {
                                SW.WriteLine(DateTime.Now.ToString() + " " + e1.Message + "更正下载列表出错");
                                SW.Flush();
                                SW.Close();
                            }
                            finally
                            {
                                if (SW != null) SW.Dispose();
                            }
                        }
                    }
                    else
                    {//追加下一集或者新的下载资源
                        #region 追加下载
                        try
                        {
                            // This FileID is new to the local list. The full server row is fetched
                            // and inserted with State '0', the waiting state that btnAlterState
                            // also sets.
                            data = aObject.GetDownloadTaskNewd(fileid);
                            dt = AppCode.MhPublic.GetBinaryUserData(data).Tables[0];

                            MovieTorrent = (dt.Rows[0]["Torrent"] as byte[]);
                            MySqlParameter[] data1 = new MySqlParameter[]
							{
                                new MySqlParameter("MovieID", MySqlDbType.String), 
                                new MySqlParameter("MovieName", MySqlDbType.String), 
                                new MySqlParameter("MovieClassID", MySqlDbType.String), 
								new MySqlParameter("Torrent", MySqlDbType.Blob),
                                new MySqlParameter("TaskJoinTime", MySqlDbType.String),
                                new MySqlParameter("FileID", MySqlDbType.String),
                                new MySqlParameter("FileUrl", MySqlDbType.String),
                                new MySqlParameter("RealName", MySqlDbType.String),
                                new MySqlParameter("FileType", MySqlDbType.String),
                                new MySqlParameter("MovieLevel", MySqlDbType.String),
							    new MySqlParameter("MovieAge", MySqlDbType.Int16),
                                new MySqlParameter("MoviePlayer", MySqlDbType.String),
                                new MySqlParameter("MovieAreaID",MySqlDbType.Int16)
							};
                            data1[0].Value = dt.Rows[0]["MovieID"].ToString().Trim();
                            data1[1].Value = dt.Rows[0]["MovieName"].ToString().Trim();
                            data1[2].Value = dt.Rows[0]["MovieClassID"].ToString().Trim();
                            data1[3].Value = MovieTorrent;
                            // A TaskJoinTime that cannot be parsed throws here and falls to the
                            // outer catch, and nothing is inserted.
                            data1[4].Value = Convert.ToDateTime(dt.Rows[0]["TaskJoinTime"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss");
                            data1[5].Value = dt.Rows[0]["FileID"].ToString().Trim();
                            data1[6].Value = dt.Rows[0]["FileUrl"].ToString().Trim();
                            data1[7].Value = dt.Rows[0]["RealName"].ToString().Trim();
                            data1[8].Value = dt.Rows[0]["FileType"].ToString().Trim();
                            data1[9].Value = dt.Rows[0]["MovieLevel"].ToString().Trim();
                            data1[10].Value = dt.Rows[0]["MovieAge"].ToString().Trim();
                            data1[11].Value = dt.Rows[0]["MoviePlayer"].ToString().Trim();
                            data1[12].Value = dt.Rows[0]["MovieAreaID"].ToString().Trim();
                            // The insert has its own catch so that the log line carries the
                            // FileID. Failures in fetching or converting the row go to the outer
                            // catch instead.
                            try
                            {
                                MySqlHelper.ExecuteNonQuery(connectionString, "insert into downloadnew(MovieID,MovieName,MovieClassID,Torrent,State,TaskJoinTime,FileID,MovieFromUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID) values(?MovieID,?MovieName,?MovieClassID,?Torrent,'0',?TaskJoinTime,?FileID,?FileUrl,?RealName,?FileType,?MovieLevel,?MovieAge,?MoviePlayer,?MovieAreaID)", data1);
                            }
                            catch (Exception e1)
                            {
                                SW = File.AppendText("panelDownLoad.cs.log");
                                try
                                {
                                    SW.WriteLine(DateTime.Now.ToString() + "  " + fileid + "  " + e1.Message + "weffw2342fsadfasdfdf3ssd");
                                    SW.Flush();
                                    SW.Close();
                                }
                                finally
                                {
                                    if (SW != null) SW.Dispose();
                                }
                            }
                        }
                        catch (Exception e1)
                        {
                            SW = File.AppendText("panelDownLoad.cs.log");
                            try
                            {
                                SW.WriteLine(DateTime.Now.ToString() + "      " + e1.Message + "追加下载列表出错");
                                SW.Flush();
                                SW.Close();
                            }
                            finally
                            {
                                if (SW != null) SW.Dispose();
                            }
                        }
                        #endregion

                    }
                }
                // Re-read after the loop, so rows inserted above count in the size comparison and
                // are found in the server list.
                dt_downnow = MySqlHelper.ExecuteDataset(connectionString, "select MovieClassid,MovieAreaID, FileID,MovieID,State,Ifpause from downloadnew ").Tables[0];
                // Stale rows are removed only when the local list is longer than the server's and
                // the server list is not empty. Example: 120 local and 100 server rows run the
                // cleanup; 100 and 100 skip it even if some FileIDs differ; an empty server reply
                // never empties the local list.
                if (dt_downnow.Rows.Count > dt2_down.Rows.Count && dt2_down.Rows.Count > 0)
                {
                    #region 删除其他的下载列表
                    // Tasks with movieclassid 11 and movieareaid 1 get extra handling. Their
                    // torrents are loaded here so that a stale entry's saved file can be checked
                    // before its row goes.
                    DataTable dtmoviephoto = MySqlHelper.ExecuteDataset(connectionString, "select MovieID,RealName,Torrent, FileID from downloadnew where movieclassid='11' and movieareaid='1'").Tables[0];
                    foreach (DataRow dr_down in dt_downnow.Rows)
                    {
                        try
                        {
                            fileid = dr_down["FileID"].ToString();
                            // Any local FileID still present on the server keeps its row.
                            DataRow[] drsSame1 = dt2_down.Select(string.Format("FileID='{0}'", fileid));
                            if (drsSame1.Length > 0)
                            {
                                continue;//如果资源库中有一样的fileid则再循环；
                            }
                            if (dr_down["movieclassid"].ToString() == "11" && dr_down["movieareaid"].ToString() == "1")
                            {
                                DataRow[] drsPhoto = dtmoviephoto.Select("fileid='" + fileid + "'");//电影拷机里边专用的欢迎图
                                if (drsPhoto.Length > 0)
                                {
                                    // The saved file is considered only while the same movie id is
                                    // still on the server list. Otherwise only the task row is
                                    // deleted below.
                                    if (dt2_down.Select("movieid='" + drsPhoto[0]["movieid"].ToString() + "'").Length > 0)
                                    {
                                        drs = dt_child.Select("movieid='" + drsPhoto[0]["movieid"].ToString() + "' and partnumber='" + drsPhoto[0]["realname"].ToString().PadLeft(80, ' ') + "'");
                                        if (drs.Length > 0)
                                        {
                                            moviepath = drs[0]["savepath"].ToString();
                                            try
                                            {
                                                if (!moviepath.Contains(":\\"))
                                                {
                                                    moviepath = panelDownLoad.Decrypt(moviepath, FastMovie.sKey, FastMovie.sLV);
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            if (System.IO.File.Exists(moviepath))
                                            {

                                                MovieTorrent1 = (drsPhoto[0]["torrent"] as byte[]);
                                                // A missing or empty torrent skips this row
                                                // entirely, including the downloadnew delete at the
                                                // end.
                                                if (MovieTorrent1 != null && MovieTorrent1.Length > 0)
                                                {
                                                    ServermanifestId = FTKernelAPI.FTK_Torrent_OpenObj(MovieTorrent1, MovieTorrent1.Length, 0, s1, false, false, ptrA);
                                                    if (ServermanifestId != 0)
                                                    {
                                                        // Here the file is deleted when the helper reports a
                                                        // match with the stale task's torrent, the opposite
                                                        // test from the refresh branch. Its child row goes
                                                        // too, and if that was the movie's last child, the
                                                        // movie record as well.
                                                        if (AppCode.MhPublic.SHA1IsEqual(ServermanifestId, moviepath))
                                                        {
                                                            SW = File.AppendText("fugai.log");
                                                            try
                                                            {
                                                                SW.WriteLine(DateTime.Now.ToString() + " " + moviepath + " 需要删除");
                                                                SW.Flush();
                                                                SW.Close();
                                                            }
                                                            finally
                                                            {
                                                                if (SW != null) SW.Dispose();
                                                            }
                                                            // The file goes first, then the child row from the
                                                            // database and from the snapshot, so the
                                                            // remaining-children count below is correct.
                                                            System.IO.File.Delete(moviepath);
                                                            MySqlHelper.ExecuteNonQuery(connectionString, "delete from childmovie where childmovieid=?childmovieid", new MySqlParameter("childmovieid", drs[0]["childmovieid"].ToString()));
                                                            dt_child.Rows.Remove(drs[0]);//这条是对的，因为该表是更新之前的表了，不应该包括刚删除的电影，如果不判断会出现两部电影名字都修改的情况

                                                            if (dt_child.Select("movieid='" + drsPhoto[0]["movieid"].ToString() + "'").Length <= 0)
                                                            {
                                                                SW = File.AppendText("fugai.log");
                                                                try
                                                                {
                                                                    SW.WriteLine(DateTime.Now.ToString() + " " + moviepath + " 删除资料");
                                                                    SW.Flush();
                                                                    SW.Close();
                                                                }
                                                                finally
                                                                {
                                                                    if (SW != null) SW.Dispose();
                                                                }
                                                                MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie where movieid=?movieid", new MySqlParameter("movieid", drsPhoto[0]["movieid"].ToString()));
                                                            }
                                                        }
                                                        FTKernelAPI.FTK_Torrent_Close(ServermanifestId);
                                                        ServermanifestId = 0;

                                                    }
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                            }
                                            else
                                            {
                                                SW = File.AppendText("fugai.log");
                                                try
                                                {
                                                    SW.WriteLine(DateTime.Now.ToString() + " " + moviepath + " 不存在");
                                                    SW.Flush();
                                                    SW.Close();
                                                }
                                                finally
                                                {
                                                    if (SW != null) SW.Dispose();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Every stale row that reaches this point is removed from downloadnew,
                            // whether or not a file was touched.
                            MySqlHelper.ExecuteNonQuery(connectionString, "delete from downloadnew where fileid=?fileid", new MySqlParameter("fileid", fileid));
                        }
                        catch (Exception e1)
                        {
                            SW = File.AppendText("panelDownLoad.cs.log");
                            try
                            {
                                SW.WriteLine(DateTime.Now.ToString() + "  " + e1.Message + " dfdfdsfdsfsdf");
                                SW.Flush();
                                SW.Close();
                            }
                            finally
                            {
                                if (SW != null) SW.Dispose();
                            }
                        }
                    }
                    #endregion
                }
                // The server list is no longer read after both phases; only the count comparison
                // above and the loops used it.
                dt2_down.Dispose();
                // dt is non-null once any server detail was fetched, by a refresh or an insert,
                // and movieid_zero is non-empty once a level changed. With neither, only a
                // no-change line is logged.
                if (dt != null || movieid_zero != "")
                {
                    try
                    {
                        if (movieid_zero != "")
                        {
                            // Removes the trailing comma so the IN list is valid SQL.
                            if (movieid_zero.EndsWith(","))
                            {
                                movieid_zero = movieid_zero.TrimEnd(',');
                            }
                            // The ids were quoted and escaped when queued, so they are joined
                            // straight into the IN list. Movielevel 0 is written for each queued
                            // movie.
                            MySqlHelper.ExecuteNonQuery(connectionString, "update downloadext set movielevel=0 where movieid in (" + movieid_zero.ToString() + ")");
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        // Runs after the level reset. Its failure is logged under its own marker
                        // text and does not stop the remaining steps.
                        AppCode.MhPublic.Rule_UpTo_downloadext(false);
                    }
                    catch (Exception e1)
                    {
                        SW = File.AppendText("panelDownLoad.cs.log");
                        try
                        {
                            SW.WriteLine(DateTime.Now.ToString() + "  " + e1.Message + "weffw2sdfsdffdf3ssd");
                            SW.Flush();
                            SW.Close();
                        }
                        finally
                        {
                            if (SW != null) SW.Dispose();
                        }
                    }
                    try
                    {
                        // The after-count goes to downloadtask.log beside the before-count written
                        // at the start, so the two can be compared.
                        dt_downnow = MySqlHelper.ExecuteDataset(connectionString, "select  MovieClassid,MovieID,State from downloadnew ").Tables[0];
                        SW = File.AppendText(Application.StartupPath + "\\downloadtask.log");
                        try
                        {
                            SW.WriteLine(DateTime.Now.ToString() + " " + dt_downnow.Rows.Count + "##更新后网吧的数据条数");
                            SW.Flush();
                            SW.Close();
                        }
                        finally
                        {
                            if (SW != null) SW.Dispose();
                        }
                    }
                    catch (Exception e1)
                    {
                        SW = File.AppendText("panelDownLoad.cs.log");
                        try
                        {
                            SW.WriteLine(DateTime.Now.ToString() + "  " + e1.Message + "weffw23sdfsdfdfdf3ssd");
                            SW.Flush();
                            SW.Close();
                        }
                        finally
                        {
                            if (SW != null) SW.Dispose();
                        }
                    }
                    try
                    {
                        
                        if (dt != null) dt.Dispose();
                    }
                    catch (Exception e1)
                    {
                        SW = File.AppendText("panelDownLoad.cs.log");
                        try
                        {
                            SW.WriteLine(DateTime.Now.ToString() + "  " + e1.Message + "weffw23dfdf3ssd");
                            SW.Flush();
                            SW.Close();
                        }
                        finally
                        {
                            if (SW != null) SW.Dispose();
                        }
                    }
                    
                }
                else
                {
                    // Neither a detail fetch nor a level change happened in this pass.
                    SW = File.AppendText(Application.StartupPath + "\\downloadtask.log");
                    try
                    {
                        SW.WriteLine(DateTime.Now.ToString() + " 没有要更新的数据");
                        SW.Flush();
                        SW.Close();
                    }
                    finally
                    {
                        if (SW != null) SW.Dispose();
                    }
                }
                // Receives the child snapshot, with deleted rows already removed, and the latest
                // local list. That list is the table read after the loop, or the smaller re-read
                // in the block above when that block ran.
                panelDownLoad.SetIfpause(dt_child, dt_downnow, true);//ifpause
                // With phone use on, RefreshTaskPhone runs next on the same thread and does the
                // tag reload, the re-enable and the success message itself. Otherwise these are
                // done here.
                if(panelDownLoad.bIsUsePhone)
                    RefreshTaskPhone();//更新完手机直接进行
                else
                {
                    try
                    {
                        // Tag and play-list reloads are inside their own catch, so a failure here
                        // still re-enables the panel and reports success.
                        panelDownLoad.GetMovieTags();//更新完成更新一下标签
                        panelDownLoad.Getvideoplayurllist();//更新时更新播放路径列表
                    }
                    catch (Exception e)
                    {
                        SW = File.AppendText("downloadtask.cs.log");
                        try
                        {
                            SW.WriteLine(DateTime.Now.ToString() + "  " + e.Message + "更新标签错误");
                            SW.Flush();
                            SW.Close();
                        }
                        finally
                        {
                            if (SW != null) SW.Dispose();
                        }
                    }
                    // Re-enabling only after the reloads keeps the refresh button off until the
                    // whole pass has finished.
                    setenable(true);
                    MessageBox.Show("更新下载列表成功！");
                }
                
            }
            catch (Exception e)
            {
                // Any error outside the per-row catches ends the pass here: it is logged, the
                // panel is re-enabled and the failure message is shown.
                var SW = File.AppendText(Application.StartupPath + "\\downloadtask.log");
                try
                {
                    SW.WriteLine(DateTime.Now.ToString() + e.Message);
                    SW.Flush();
                    SW.Close();
                }
                finally
                {
                    if (SW != null) SW.Dispose();
                }

                setenable(true);
                MessageBox.Show("更新下载列表失败！");
            }
        }
        /// <summary>
        /// 刷新手机列表
        /// 2012.4.17
        /// </summary>
        private void RefreshTaskPhone()
        {
            // Applies the same reconciliation as RefreshTask to downloadnew_m, childmovie_m and
            // movie_m, using the phone endpoint and the Phone variants of the remoting and helper
            // calls. It neither clears the stop flag nor calls setenable(false), and it runs while
            // the PC pass has left the panel in the busy state. Level changes are still reset in
            // downloadext.
            try
            {
                string sql_downnow = "select MovieID,FileID,TaskJoinTime,MovieLevel,MovieUrl,RealName from downloadnew_m ";
                DataTable dt_downnow = MySqlHelper.ExecuteDataset(connectionString, sql_downnow).Tables[0];
                DataTable dt2_down = null;
                byte[] data = null;
                DataTable dt = null;
                DataRow dr = null;
                // The proxy targets tcpUrlPhone. As with the PC pass, a connection error appears
                // at the first call and ends this pass in its outer catch.
                Obdeza.Remoting.Hello aObject = Activator.GetObject(typeof(Obdeza.Remoting.Hello), tcpUrlPhone) as Obdeza.Remoting.Hello;
                data = aObject.GetDownloadTaskNewFileIDdPhone();
                dt2_down = AppCode.MhPublic.GetBinaryUserData(data).Tables[0];
                int k = dt2_down.Rows.Count;
                int k2 = k;
                // Resets progressBar2 to this pass's own row count, so the counter starts again
                // from 1 for the phone list.
                setnuma(k);
                var SW = File.AppendText(Application.StartupPath + "\\downloadtask.log");
                try
                {

                    SW.WriteLine(DateTime.Now.ToString() + " " + k + "##手机更新前服务器的数据条数");
                    SW.Flush();
                    SW.Close();
                }
                finally
                {
                    if (SW != null) SW.Dispose();
                }
                byte[] MovieTorrent, MovieTorrent1;
                string moviepath = "";
                IntPtr ptrA = IntPtr.Zero;
                string s1 = "lanbedex";
                uint Loadedu = 0, ServermanifestId = 0;
                // Child snapshot from childmovie_m. Phone saved files are looked up and removed
                // only through this table.
                DataTable dt_child = MySqlHelper.ExecuteDataset(connectionString, "select * from childmovie_m").Tables[0];
                DataRow[] drs;
                string fileid = "", oldMovieID = "", MovieID = "", strPath = "", newPath = "";
                FileInfo fi;
                string sKey = FastMovie.sKey;
                string sLV = FastMovie.sLV;
                string movieid_zero = "";
                // Reads the same static stop flag as the PC pass. A stop here also skips this
                // method's final setenable(true).
                foreach (DataRow dr_down in dt2_down.Rows)
                {
                    if (b == true)
                    {
                        ReghtMenu.bTask = false;
                        return;
                    }
                    k--;
                    setlbtask(k2 - k);
                    fileid = dr_down["FileID"].ToString();
                    DataRow[] drsSame1 = dt_downnow.Select(string.Format("FileID='{0}'", fileid));
                    if (drsSame1.Length > 0)
                    {//如果有一样的fileid
                        #region 修改movieid
                        if (dr_down["MovieID"].ToString() != drsSame1[0]["MovieID"].ToString())
                        {//修改movieid//<~~~~~~
                            MovieID = dr_down["MovieID"].ToString();
                            oldMovieID = drsSame1[0]["MovieID"].ToString();
                            try
                            {
                                //不能用childmovieid来修改，因为android更新到主库时需要的movieid就变了
                                drs = dt_child.Select("movieid='" + oldMovieID + "' and partnumber='" + drsSame1[0]["realname"].ToString().PadLeft(80, ' ') + "'");//如果更改了movieid电视电影以外的电影其他电影会覆盖
                                if (drs.Length > 0)
                                {
                                    moviepath = drs[0]["savepath"].ToString();
                                    try
                                    {
                                        if (!moviepath.Contains(":\\"))
                                        {
                                            moviepath = panelDownLoad.Decrypt(moviepath, sKey, sLV);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    if (System.IO.File.Exists(moviepath))
                                    {
                                        #region 获取新的文件名
                                        fi = new FileInfo(moviepath);
                                        strPath = fi.Name.Replace(fi.Extension, "");
                                        strPath = panelDownLoad.Decrypt(strPath, sKey, sLV);
                                        strPath = strPath.Replace(oldMovieID, MovieID);
                                        strPath = panelDownLoad.Encrypt(strPath, sKey, sLV);
                                        newPath = fi.DirectoryName + "\\" + strPath + fi.Extension;
                                        #endregion
                                        fi.CopyTo(newPath);
                                        try
                                        {
                                            fi.Delete();
                                        }
                                        catch
                                        {
                                        }
                                        #region 更新MovieID
                                        newPath = panelDownLoad.Encrypt(newPath, sKey, sLV);
                                        drsSame1[0]["movieurl"] = newPath;
                                        drsSame1[0]["movieid"] = MovieID;
                                        // The same move as in the PC pass, applied to
                                        // downloadnew_m and childmovie_m, with movie_m losing the
                                        // old id below.
                                        MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew_m set movieid=?movieid,movieurl=?movieurl where fileid=?fileid", new MySqlParameter("movieid", MovieID), new MySqlParameter("movieurl", newPath), new MySqlParameter("fileid", fileid));
                                        MySqlHelper.ExecuteNonQuery(connectionString, "update childmovie_m set movieid=?movieid,savepath=?savepath where ChildMovieID=?childmovieid", new MySqlParameter("movieid", MovieID), new MySqlParameter("savepath", newPath), new MySqlParameter("childmovieid", drs[0]["ChildMovieID"].ToString()));

                                        MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie_m where movieid=?movieid", new MySqlParameter("movieid", oldMovieID));

                                        // The Phone helper variants register the moved movie and
                                        // fetch its picture for the phone tables.
                                        OperDB.DownOKInToDBPhone(MovieID);
                                        #endregion  
                                        OperDB.DownloadPicByMovieIDPhone(MovieID);
                                    }
                                    //20110520保留老影片资料，新下载的文件用新的资料

                                }
                                else
                                {
                                    MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew_m set movieid=?movieid where fileid=?fileid", new MySqlParameter("movieid", MovieID), new MySqlParameter("fileid", fileid));
                                }

                            }
                            catch (Exception e1)
                            {
                                SW = File.AppendText("panelDownLoad.log");
                                try
                                {
                                    SW.WriteLine(DateTime.Now.ToString() + " " + e1.Message + " movieid");
                                    SW.Flush();
                                    SW.Close();
                                }
                                finally
                                {
                                    if (SW != null) SW.Dispose();
                                }
                            }
                        }
                        #endregion
                        if (drsSame1[0]["MovieLevel"].ToString() != FastMovie.NetBarDownLevel.ToString() && dr_down["MovieLevel"].ToString() != drsSame1[0]["MovieLevel"].ToString())
                        {
                            //修改movielevel
                            try
                            {
                                // Uses the same level rule as the PC pass, with isDelete reset in
                                // downloadnew_m.
                                MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew_m set MovieLevel=?MovieLevel,isDelete=0 where fileid=?fileid", new MySqlParameter("MovieLevel", dr_down["MovieLevel"].ToString()), new MySqlParameter("fileid", fileid));

                            }
                            catch { }
                            if (dr_down["MovieID"].ToString() != "" && !movieid_zero.Contains(dr_down["MovieID"].ToString()))
                            {
                                movieid_zero = movieid_zero + "'" + MySqlHelper.EscapeString(dr_down["MovieID"].ToString()) + "'" + ",";
                            }
                        }
                        else
                        {
                            if (dr_down["MovieLevel"].ToString() == "A" && drsSame1[0]["MovieLevel"].ToString() == "G")
                            {
                                try
                                {
                                    MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew_m set MovieLevel='A' where fileid=?fileid", new MySqlParameter("fileid", fileid));
                                }
                                catch { }
                            }
                        }
                        if (dr_down["TaskJoinTime"].ToString() == drsSame1[0]["TaskJoinTime"].ToString())
                            continue;
                        try
                        {
                            #region 刷新
                            // Fetches the phone detail; dt again records that a fetch happened.
                            data = aObject.RefreshDownloadNewdPhone(fileid);
                            dt = AppCode.MhPublic.GetBinaryUserData(data).Tables[0];
                            dr = MySqlHelper.ExecuteDataRow(connectionString, "select MovieID,Torrent,FileID,TaskJoinTime,MovieLevel,RealName from downloadnew_m where fileid=?fileid", new MySqlParameter("fileid", fileid));
                            MovieTorrent = (dt.Rows[0]["Torrent"] as byte[]);
                            MovieTorrent1 = (dr["Torrent"] as byte[]);
                            string sql1 = "";
                            MySqlParameter[] data1 = new MySqlParameter[]
                        {
							new MySqlParameter("Torrent", MySqlDbType.Blob),
                            new MySqlParameter("TaskJoinTime", MySqlDbType.String),
							new MySqlParameter("FileUrl", MySqlDbType.String),
                            new MySqlParameter("FileID", MySqlDbType.String)};
                            data1[0].Value = MovieTorrent;
                            data1[1].Value = Convert.ToDateTime(dr_down["TaskJoinTime"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss");
                            data1[2].Value = dt.Rows[0]["FileUrl"].ToString();
                            data1[3].Value = fileid;
                            sql1 = "update downloadnew_m set Torrent=?Torrent,MovieFromUrl=?FileUrl, TaskJoinTime=?TaskJoinTime where FileID=?FileID";
                            if (MovieTorrent != null && MovieTorrent1 != null)
                            {
                                if (MovieTorrent.Length != MovieTorrent1.Length)
                                {
                                    drs = dt_child.Select("movieid='" + dr["movieid"].ToString() + "' and partnumber='" + dr["realname"].ToString().PadLeft(80, ' ') + "'");
                                    if (drs.Length > 0)
                                    {
                                        moviepath = drs[0]["savepath"].ToString();
                                        try
                                        {
                                            if (!moviepath.Contains(":\\"))
                                            {
                                                moviepath = panelDownLoad.Decrypt(moviepath, FastMovie.sKey, FastMovie.sLV);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        if (System.IO.File.Exists(moviepath))
                                        {

                                            Loadedu = FTKernelAPI.FTK_Torrent_OpenObj(MovieTorrent, MovieTorrent.Length, 0, s1, false, false, ptrA);
                                            ServermanifestId = FTKernelAPI.FTK_Torrent_OpenObj(MovieTorrent1, MovieTorrent1.Length, 0, s1, false, false, ptrA);
                                            if (ServermanifestId != 0 && Loadedu != 0)
                                            {
                                                if (!AppCode.MhPublic.SHA1IsEqual(Loadedu, ServermanifestId, moviepath))
                                                {
                                                    SW = File.AppendText("fugai.log");
                                                    try
                                                    {
                                                        // The 1 suffix on these fugai.log texts tells phone
                                                        // entries apart from those of the PC pass.
                                                        SW.WriteLine(DateTime.Now.ToString() + " " + moviepath + " 需要覆盖1");
                                                        SW.Flush();
                                                        SW.Close();
                                                    }
                                                    finally
                                                    {
                                                        if (SW != null) SW.Dispose();
                                                    }
                                                    System.IO.File.Delete(moviepath);

                                                    //6.24 更新时要将EDonkeyPath改为，暂且为net，但是会覆盖掉ifpause=9(P2P)，不覆盖的话看不到ifpause改变
                                                    sql1 = "update downloadnew_m set State='0',movieurl='',ifpause='7',TaskJoinTime=?TaskJoinTime,Torrent=?Torrent,MovieFromUrl=?FileUrl where FileID=?FileID";
                                                    MySqlHelper.ExecuteNonQuery(connectionString, "delete from childmovie_m where childmovieid=?childmovieid", new MySqlParameter("childmovieid", drs[0]["childmovieid"].ToString()));
                                                    dt_child.Rows.Remove(drs[0]);//这条是对的，因为该表是更新之前的表了，不应该包括刚删除的电影，如果不判断会出现两部电影名字都修改的情况

                                                    if (dt_child.Select("movieid='" + dr["movieid"].ToString() + "'").Length <= 0)
                                                    {
                                                        SW = File.AppendText("fugai.log");
                                                        try
                                                        {
                                                            SW.WriteLine(DateTime.Now.ToString() + " " + moviepath + " 删除资料1");
                                                            SW.Flush();
                                                            SW.Close();
                                                        }
                                                        finally
                                                        {
                                                            if (SW != null) SW.Dispose();
                                                        }
                                                        MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie_m where movieid=?movieid", new MySqlParameter("movieid", dr["movieid"].ToString()));
                                                    }
                                                }
                                                else
                                                {
                                                    SW = File.AppendText("fugai.log");
                                                    try
                                                    {
                                                        SW.WriteLine(DateTime.Now.ToString() + " " + moviepath + " 不需要覆盖1");
                                                        SW.Flush();
                                                        SW.Close();
                                                    }
                                                    finally
                                                    {
                                                        if (SW != null) SW.Dispose();
                                                    }

                                                }
                                                FTKernelAPI.FTK_Torrent_Close(Loadedu);
                                                FTKernelAPI.FTK_Torrent_Close(ServermanifestId);
                                                Loadedu = 0;
                                                ServermanifestId = 0;
                                            }
                                        }
                                        else
                                        {
                                            SW = File.AppendText("fugai.log");
                                            try
                                            {
                                                SW.WriteLine(DateTime.Now.ToString() + " " + moviepath + " 不存在1");
                                                SW.Flush();
                                                SW.Close();
                                            }
                                            finally
                                            {
                                                if (SW != null) SW.Dispose();
                                            }
                                        }
                                    }
                                }
                            }
                            MySqlHelper.ExecuteNonQuery(connectionString, sql1, data1);

                            #endregion

                        }
                        catch (Exception e1)
                        {
                            SW = File.AppendText("panelDownLoad.cs.log");
                            try
                            {
                                SW.WriteLine(DateTime.Now.ToString() + " " + e1.Message + "更正下载列表出错1");
                                SW.Flush();
                                SW.Close();
                            }
                            finally
                            {
                                if (SW != null) SW.Dispose();
                            }
                        }
                    }
                    else
                    {//追加下一集或者新的下载资源
                        #region 追加下载
                        try
                        {
                            // The new phone task is inserted into downloadnew_m with State '0'.
                            data = aObject.GetDownloadTaskNewdPhone(fileid);
                            dt = AppCode.MhPublic.GetBinaryUserData(data).Tables[0];

                            MovieTorrent = (dt.Rows[0]["Torrent"] as byte[]);
                            MySqlParameter[] data1 = new MySqlParameter[]
							{
                                new MySqlParameter("MovieID", MySqlDbType.String), 
                                new MySqlParameter("MovieName", MySqlDbType.String), 
                                new MySqlParameter("MovieClassID", MySqlDbType.String), 
								new MySqlParameter("Torrent", MySqlDbType.Blob),
                                new MySqlParameter("TaskJoinTime", MySqlDbType.String),
                                new MySqlParameter("FileID", MySqlDbType.String),
                                new MySqlParameter("FileUrl", MySqlDbType.String),
                                new MySqlParameter("RealName", MySqlDbType.String),
                                new MySqlParameter("FileType", MySqlDbType.String),
                                new MySqlParameter("MovieLevel", MySqlDbType.String),
							    new MySqlParameter("MovieAge", MySqlDbType.Int16),
                                new MySqlParameter("MoviePlayer", MySqlDbType.String),
                                new MySqlParameter("MovieAreaID",MySqlDbType.Int16)
							};
                            data1[0].Value = dt.Rows[0]["MovieID"].ToString().Trim();
                            data1[1].Value = dt.Rows[0]["MovieName"].ToString().Trim();
                            data1[2].Value = dt.Rows[0]["MovieClassID"].ToString().Trim();
                            data1[3].Value = MovieTorrent;
                            data1[4].Value = Convert.ToDateTime(dt.Rows[0]["TaskJoinTime"].ToString().Trim()).ToString("yyyy-MM-dd HH:mm:ss");
                            data1[5].Value = dt.Rows[0]["FileID"].ToString().Trim();
                            data1[6].Value = dt.Rows[0]["FileUrl"].ToString().Trim();
                            data1[7].Value = dt.Rows[0]["RealName"].ToString().Trim();
                            data1[8].Value = dt.Rows[0]["FileType"].ToString().Trim();
                            data1[9].Value = dt.Rows[0]["MovieLevel"].ToString().Trim();
                            data1[10].Value = dt.Rows[0]["MovieAge"].ToString().Trim();
                            data1[11].Value = dt.Rows[0]["MoviePlayer"].ToString().Trim();
                            data1[12].Value = dt.Rows[0]["MovieAreaID"].ToString().Trim();
                            try
                            {
                                MySqlHelper.ExecuteNonQuery(connectionString, "insert into downloadnew_m(MovieID,MovieName,MovieClassID,Torrent,State,TaskJoinTime,FileID,MovieFromUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID) values(?MovieID,?MovieName,?MovieClassID,?Torrent,'0',?TaskJoinTime,?FileID,?FileUrl,?RealName,?FileType,?MovieLevel,?MovieAge,?MoviePlayer,?MovieAreaID)", data1);
                            }
                            catch (Exception e1)
                            {
                                SW = File.AppendText("panelDownLoad.cs.log");
                                try
                                {
                                    SW.WriteLine(DateTime.Now.ToString() + "  " + fileid + "  " + e1.Message + "weffw2342fsadfasdfdf3ssd");
                                    SW.Flush();
                                    SW.Close();
                                }
                                finally
                                {
                                    if (SW != null) SW.Dispose();
                                }
                            }
                        }
                        catch (Exception e1)
                        {
                            SW = File.AppendText("panelDownLoad.cs.log");
                            try
                            {
                                SW.WriteLine(DateTime.Now.ToString() + "      " + e1.Message + "追加下载列表出错");
                                SW.Flush();
                                SW.Close();
                            }
                            finally
                            {
                                if (SW != null) SW.Dispose();
                            }
                        }
                        #endregion

                    }
                }
                // Uses the same cleanup rule as the PC pass: it runs only when downloadnew_m is
                // longer than a non-empty server list.
                dt_downnow = MySqlHelper.ExecuteDataset(connectionString, "select MovieClassid,MovieAreaID, FileID,MovieID,State,Ifpause from downloadnew_m ").Tables[0];
                if (dt_downnow.Rows.Count > dt2_down.Rows.Count && dt2_down.Rows.Count > 0)
                {
                    #region 删除其他的下载列表
                    DataTable dtmoviephoto = MySqlHelper.ExecuteDataset(connectionString, "select MovieID,RealName,Torrent, FileID from downloadnew_m where movieclassid='11' and movieareaid='1'").Tables[0];
                    foreach (DataRow dr_down in dt_downnow.Rows)
                    {
                        try
                        {
                            fileid = dr_down["FileID"].ToString();
                            DataRow[] drsSame1 = dt2_down.Select(string.Format("FileID='{0}'", fileid));
                            if (drsSame1.Length > 0)
                            {
                                continue;//如果资源库中有一样的fileid则再循环；
                            }
                            if (dr_down["movieclassid"].ToString() == "11" && dr_down["movieareaid"].ToString() == "1")
                            {
                                DataRow[] drsPhoto = dtmoviephoto.Select("fileid='" + fileid + "'");//电影拷机里边专用的欢迎图
                                if (drsPhoto.Length > 0)
                                {
                                    if (dt2_down.Select("movieid='" + drsPhoto[0]["movieid"].ToString() + "'").Length > 0)
                                    {
                                        drs = dt_child.Select("movieid='" + drsPhoto[0]["movieid"].ToString() + "' and partnumber='" + drsPhoto[0]["realname"].ToString().PadLeft(80, ' ') + "'");
                                        if (drs.Length > 0)
                                        {
                                            moviepath = drs[0]["savepath"].ToString();
                                            try
                                            {
                                                if (!moviepath.Contains(":\\"))
                                                {
                                                    moviepath = panelDownLoad.Decrypt(moviepath, FastMovie.sKey, FastMovie.sLV);
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            if (System.IO.File.Exists(moviepath))
                                            {

                                                MovieTorrent1 = (drsPhoto[0]["torrent"] as byte[]);
                                                if (MovieTorrent1 != null && MovieTorrent1.Length > 0)
                                                {
                                                    ServermanifestId = FTKernelAPI.FTK_Torrent_OpenObj(MovieTorrent1, MovieTorrent1.Length, 0, s1, false, false, ptrA);
                                                    if (ServermanifestId != 0)
                                                    {
                                                        if (AppCode.MhPublic.SHA1IsEqual(ServermanifestId, moviepath))
                                                        {
                                                            SW = File.AppendText("fugai.log");
                                                            try
                                                            {
                                                                SW.WriteLine(DateTime.Now.ToString() + " " + moviepath + " 需要删除1");
                                                                SW.Flush();
                                                                SW.Close();
                                                            }
                                                            finally
                                                            {
                                                                if (SW != null) SW.Dispose();
                                                            }
                                                            System.IO.File.Delete(moviepath);
                                                            MySqlHelper.ExecuteNonQuery(connectionString, "delete from childmovie_m where childmovieid=?childmovieid", new MySqlParameter("childmovieid", drs[0]["childmovieid"].ToString()));
                                                            dt_child.Rows.Remove(drs[0]);//这条是对的，因为该表是更新之前的表了，不应该包括刚删除的电影，如果不判断会出现两部电影名字都修改的情况

                                                            if (dt_child.Select("movieid='" + drsPhoto[0]["movieid"].ToString() + "'").Length <= 0)
                                                            {
                                                                SW = File.AppendText("fugai.log");
                                                                try
                                                                {
                                                                    SW.WriteLine(DateTime.Now.ToString() + " " + moviepath + " 删除资料1");
                                                                    SW.Flush();
                                                                    SW.Close();
                                                                }
                                                                finally
                                                                {
                                                                    if (SW != null) SW.Dispose();
                                                                }
                                                                MySqlHelper.ExecuteNonQuery(connectionString, "delete from movie_m where movieid=?movieid", new MySqlParameter("movieid", drsPhoto[0]["movieid"].ToString()));
                                                            }
                                                        }
                                                        FTKernelAPI.FTK_Torrent_Close(ServermanifestId);
                                                        ServermanifestId = 0;

                                                    }
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                            }
                                            else
                                            {
                                                SW = File.AppendText("fugai.log");
                                                try
                                                {
                                                    SW.WriteLine(DateTime.Now.ToString() + " " + moviepath + " 不存在1");
                                                    SW.Flush();
                                                    SW.Close();
                                                }
                                                finally
                                                {
                                                    if (SW != null) SW.Dispose();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Deletes the stale phone task row unless the torrent check above
                            // skipped it.
                            MySqlHelper.ExecuteNonQuery(connectionString, "delete from downloadnew_m where fileid=?fileid", new MySqlParameter("fileid", fileid));
                        }
                        catch (Exception e1)
                        {
                            SW = File.AppendText("panelDownLoad.cs.log");
                            try
                            {
                                SW.WriteLine(DateTime.Now.ToString() + "  " + e1.Message + " dfdfdsfdsfsdf");
                                SW.Flush();
                                SW.Close();
                            }
                            finally
                            {
                                if (SW != null) SW.Dispose();
                            }
                        }
                    }
                    #endregion
                }
                dt2_down.Dispose();
                if (dt != null || movieid_zero != "")
                {
                    try
                    {
                        if (movieid_zero != "")
                        {
                            if (movieid_zero.EndsWith(","))
                            {
                                movieid_zero = movieid_zero.TrimEnd(',');
                            }
                            // Writes to downloadext, not to a _m table, so level changes from
                            // either pass land in the same table.
                            MySqlHelper.ExecuteNonQuery(connectionString, "update downloadext set movielevel=0 where movieid in (" + movieid_zero.ToString() + ")");
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        // The Phone variant of the rule update, called with false, as in the PC
                        // pass.
                        AppCode.MhPublic.Rule_UpTo_downloadextPhone(false);
                    }
                    catch (Exception e1)
                    {
                        SW = File.AppendText("panelDownLoad.cs.log");
                        try
                        {
                            SW.WriteLine(DateTime.Now.ToString() + "  " + e1.Message + "weffw2sdfsdffdf3ssd");
                            SW.Flush();
                            SW.Close();
                        }
                        finally
                        {
                            if (SW != null) SW.Dispose();
                        }
                    }
                    try
                    {
                        dt_downnow = MySqlHelper.ExecuteDataset(connectionString, "select  MovieClassid,MovieID,State from downloadnew_m ").Tables[0];
                        SW = File.AppendText(Application.StartupPath + "\\downloadtask.log");
                        try
                        {
                            SW.WriteLine(DateTime.Now.ToString() + " " + dt_downnow.Rows.Count + "##手机更新后网吧的数据条数");
                            SW.Flush();
                            SW.Close();
                        }
                        finally
                        {
                            if (SW != null) SW.Dispose();
                        }
                    }
                    catch (Exception e1)
                    {
                        SW = File.AppendText("panelDownLoad.cs.log");
                        try
                        {
                            SW.WriteLine(DateTime.Now.ToString() + "  " + e1.Message + "weffw23sdfsdfdfdf3ssd");
                            SW.Flush();
                            SW.Close();
                        }
                        finally
                        {
                            if (SW != null) SW.Dispose();
                        }
                    }
                    try
                    {
                        if (dt != null) dt.Dispose();
                    }
                    catch (Exception e1)
                    {
                        SW = File.AppendText("panelDownLoad.cs.log");
                        try
                        {
                            SW.WriteLine(DateTime.Now.ToString() + "  " + e1.Message + "weffw23dfdf3ssd");
                            SW.Flush();
                            SW.Close();
                        }
                        finally
                        {
                            if (SW != null) SW.Dispose();
                        }
                    }

                }
                else
                {
                    SW = File.AppendText(Application.StartupPath + "\\downloadtask.log");
                    try
                    {
                        SW.WriteLine(DateTime.Now.ToString() + " 没有要更新的数据1");
                        SW.Flush();
                        SW.Close();
                    }
                    finally
                    {
                        if (SW != null) SW.Dispose();
                    }
                }
                // Passing false is the only difference from the PC call; the helper receives the
                // phone child snapshot and list.
                panelDownLoad.SetIfpause(dt_child, dt_downnow,false);//ifpause
 
                try
                {
                    panelDownLoad.GetMovieTags();//更新完成更新一下标签
                    panelDownLoad.Getvideoplayurllist();//更新时更新播放路径列表
                }
                catch (Exception e)
                {
                    SW = File.AppendText("downloadtask.cs.log");
                    try
                    {
                        SW.WriteLine(DateTime.Now.ToString() + "  " + e.Message + "更新标签错误");
                        SW.Flush();
                        SW.Close();
                    }
                    finally
                    {
                        if (SW != null) SW.Dispose();
                    }
                }
                // This method always ends with setenable(true) and the success message unless it
                // was stopped or failed, because it is the last step of a refresh with phone use
                // on.
                setenable(true);
                MessageBox.Show("更新下载列表成功！");
            }
            catch (Exception e)
            {
                var SW = File.AppendText(Application.StartupPath + "\\downloadtask.log");
                try
                {
                    SW.WriteLine(DateTime.Now.ToString() + e.Message);
                    SW.Flush();
                    SW.Close();
                }
                finally
                {
                    if (SW != null) SW.Dispose();
                }

                setenable(true);
                MessageBox.Show("更新下载列表失败！");
            }
        }
        /// <summary>
        /// Runs RefreshTask on a background thread so the window stays responsive, and the thread
        /// does not keep the process alive on exit. setenable(false) in RefreshTask then disables
        /// this button for the duration.
        /// </summary>
        private void btnRefreshTask_Click(object sender, EventArgs e)
        {
            try
            {
                Thread thrLi = new Thread(new ThreadStart(RefreshTask));
                thrLi.IsBackground = true;
                thrLi.Start();
            }
            catch (Exception ex)
            {
                // Only failures in creating or starting the thread land here; errors inside
                // RefreshTask are handled there.
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\downloadtask.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + ex.Message);
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Per the confirmation text, State '2' is paused and '0' is waiting. Both the PC and phone
        /// task tables are changed after confirmation.
        /// </summary>
        private void btnAlterState_Click(object sender, EventArgs e)
        {
            try
            {
                string m = "update downloadnew set State='0' where State='2'";
                if (MessageBox.Show("你确认要把正在下载列表中所有状态为暂停的修改为等待吗?", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    MySqlHelper.ExecuteNonQuery(connectionString, m);
                   
                    // If the first update succeeded and this one fails, the PC change stays and
                    // the failure message is shown.
                    m = "update downloadnew_m set State='0' where State='2'";
                    MySqlHelper.ExecuteNonQuery(connectionString, m);
                    MessageBox.Show("操作成功！");
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText("panelDownLoad.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "状态为暂停的修改为等待出错");
                    sw.Flush();
                    sw.Close();
                }
                MessageBox.Show("操作失败！");
            }
        }

        /// <summary>
        /// Opens a BuJiShu window without waiting for it; this control keeps no reference to it.
        /// </summary>
        private void btnAddPart_Click(object sender, EventArgs e)
        {
            BuJiShu bj = new BuJiShu();
            bj.Show();
        }

        /// <summary>
        /// Yes removes rows with State below 3, No removes every row, and Cancel or closing the box
        /// returns without change.
        /// </summary>
        private void btnClearTask_Click(object sender, EventArgs e)
        {
            string sql = "";
            switch (MessageBox.Show("(是)只清除未下载完成的列表;(否)清除全部下载列表(包括已删除和已下载)", "请选择", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    sql = "delete from `netclientdb`.`downloadnew` where State<3 ";
                    break;
                case DialogResult.No:
                    sql = "delete from `netclientdb`.`downloadnew` ";
                    break;
                default:
                    return;
            }
            try
            {
                MySqlHelper.ExecuteNonQuery(Program.connectionString, sql);
                // Reuses the chosen statement for the phone table by text replacement:
                // `netclientdb`.`downloadnew` becomes `netclientdb`.`downloadnew_m`, with the same
                // filter.
                sql = sql.Replace("downloadnew", "downloadnew_m");
                MySqlHelper.ExecuteNonQuery(Program.connectionString, sql);
                MessageBox.Show("清除下载列表完成！");
            }
            catch
            {
                MessageBox.Show("清除下载列表失败！");
            }
        }

        /// <summary>
        /// Empties movie, import and childmovie and zeroes the album counters, then repeats for the
        /// phone tables. import has no phone counterpart. The statements run one by one without a
        /// transaction, so a failure partway leaves the earlier deletes in place.
        /// </summary>
        private void btnClearData_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("你确认要清除所有的资料吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                String sql = "delete FROM `netclientdb`.`movie`";
                String sql2 = "delete FROM `netclientdb`.`import`";
                String sql3 = "delete FROM `netclientdb`.`childmovie`";

                string sql5 = "update album set movieCount=0,hitCount=0 ";
                try
                {
                    MySqlHelper.ExecuteNonQuery(Program.connectionString, sql);
                    MySqlHelper.ExecuteNonQuery(Program.connectionString, sql2);
                    MySqlHelper.ExecuteNonQuery(Program.connectionString, sql3);
                    MySqlHelper.ExecuteNonQuery(Program.connectionString, sql5);

                    // Replace swaps every match in the text, and netclientdb contains no movie, so
                    // only the table name changes: `movie` becomes `movie_m`. sql3 and sql5 turn
                    // into their _m forms the same way.
                    sql = sql.Replace("movie", "movie_m");
                    sql3 = sql3.Replace("childmovie", "childmovie_m");
                    sql5 = sql5.Replace("album", "album_m");
                    MySqlHelper.ExecuteNonQuery(Program.connectionString, sql);
                    MySqlHelper.ExecuteNonQuery(Program.connectionString, sql3);
                    MySqlHelper.ExecuteNonQuery(Program.connectionString, sql5);
                    MessageBox.Show("清除成功！");
                }
                catch
                {
                    MessageBox.Show("清除失败！");
                }
            }
            else
            {
            }
        }

        /// <summary>
        /// All the work and its error handling are in ClearBarLevel; its boolean result chooses the
        /// message.
        /// </summary>
        private void btnClearBarLevel_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("你确认要清除所有设置过优先下载的信息吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                if (AppCode.MhPublic.ClearBarLevel())
                {
                    MessageBox.Show("清除成功！");
                }
                else
                {
                    MessageBox.Show("清除失败！");
                }
            }
            else
            {
            }
        }

        /// <summary>
        /// Attaches hover texts to the buttons; no data is loaded when the control loads.
        /// </summary>
        private void OperateDataBase_Load(object sender, EventArgs e)
        {
            ToolTip tt = new ToolTip();
            tt.SetToolTip(this.btnRepairDataBase, "修复数据库");
            tt.SetToolTip(this.btnRepairPart, "网站上集数排列错乱，点击修复");
            tt.SetToolTip(this.btnRefreshTask, "更新下载列表的数据");
            tt.SetToolTip(this.btnAlterState, "把下载列表里边的暂停状态改为等待");
            tt.SetToolTip(this.btnAddPart, "对没有下载完毕的电视剧，动漫等连载的进行查询补充下载");
            tt.SetToolTip(this.btnClearTask, "清空当前正在下载列表里的电影");
            tt.SetToolTip(this.btnClearAllDownList, "把所有的下载列表清空，重起软件可加载最近更新的下载列表");
            tt.SetToolTip(this.btnClearData, "清空已经下载的电影资料信息");
            tt.SetToolTip(this.btnSelect,"选择存放数据的文件夹");
        }

        /// <summary>
        /// After confirmation, empties both task tables in full. The phone table is reached only
        /// when the first delete succeeds.
        /// </summary>
        private void btnClearAllDownList_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("你确认要清除下载列表吗？（包括你原先手动删除的）", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                string sql1 = "delete from `netclientdb`.`downloadnew` ";
                try
                {
                    MySqlHelper.ExecuteNonQuery(Program.connectionString, sql1);
                    sql1 = "delete from `netclientdb`.`downloadnew_m` ";
                    MySqlHelper.ExecuteNonQuery(Program.connectionString, sql1);
                    MessageBox.Show("彻底清除下载列表完成！");
                }
                catch
                {
                    MessageBox.Show("彻底清除下载列表失败！");
                }
            }
            else
            {
            }
        }
    

        /// <summary>
        /// textBox1 is read-only, so this dialog is the way to fill it. Backup writes into this
        /// folder and restore reads from it.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                textBox1.Text = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// Locks the backup controls while a batch runs. setenable is a different method, which
        /// handles the refresh controls.
        /// </summary>
        private void SetEnable(bool _bool)
        {
            this.textBox1.Enabled = _bool;
            this.btnSelect.Enabled = _bool;
            this.btnBackup.Enabled = _bool;
            this.btnRestore.Enabled = _bool;
        }
        #region 执行批处理
        /// <summary>
        /// Starts Bak.bat hidden with standard output redirected and keeps the process in proc1, so
        /// the backup and restore loops can poll HasExited and read its lines. Each call replaces
        /// proc1 with a new Process.
        /// </summary>
        private void Proc_Start()
        {
            proc1 = new System.Diagnostics.Process();

            proc1.StartInfo.FileName = Application.StartupPath + "\\Bak.bat";
            proc1.StartInfo.Arguments = "";

            //不使用系统外壳程序启动
            proc1.StartInfo.UseShellExecute = false;
            //重定向标准输入
            proc1.StartInfo.RedirectStandardInput = true;
            //重定向标准输出
            proc1.StartInfo.RedirectStandardOutput = true;
            //重定向错误输出
            proc1.StartInfo.RedirectStandardError = true;

            proc1.StartInfo.CreateNoWindow = true;
            proc1.Start();
        }
        #endregion
        // Starts again what killYG stopped, after a restore or when it is given up.
        private void startYG()
        {
            // startP runs first. Each runS call starts its service only when it is not already
            // running or starting, so a second call changes nothing.
            startP();
            runS("VIEWGOOD MediaService", "start");
            runS("IIS Admin Service", "start");
            runS("World Wide Web Publishing Service", "start");
        }
        #region 杀进程
        /// <summary>
        /// Shuts things down before a restore overwrites files. Web publishing and the media
        /// service each get a stop request, then IIS Admin and the media service are polled until
        /// they report Stopped. Finally one w3wp and one WATCHPROCESS process are killed. An
        /// exception in either polling loop, such as a missing service, ends that loop.
        /// </summary>
        private void killYG()
        {
            runS("World Wide Web Publishing Service", "stop");
            runS("VIEWGOOD MediaService", "stop");
            ServiceController sc = new ServiceController("IIS Admin Service");
            ServiceController scs = new ServiceController("VIEWGOOD MediaService");
            try
            {
                sc.Refresh();
                // Each pass issues Stop again and re-reads the status. The loop is left only on a
                // Stopped status or an exception, with no delay between passes.
                while (sc.Status != ServiceControllerStatus.Stopped)
                {
                    sc.Stop();
                    sc.Refresh();
                }

            }
            catch
            {
            }
            try
            {
                scs.Refresh();
                while (scs.Status != ServiceControllerStatus.Stopped)
                {
                    scs.Stop();
                    scs.Refresh();
                }

            }
            catch
            {
            }

            // killProcess ends only the first process found with each name.
            killProcess("w3wp");
            killProcess("WATCHPROCESS");
        }
        #endregion
        #region 服务的启动停止
        /// <summary>
        /// Starts or stops one Windows service by name; any run value other than start or stop does
        /// nothing. Start is skipped when the service is Running or StartPending, and stop when it
        /// is Stopped or StopPending. Errors are written to s.log at the root of the current drive.
        /// </summary>
        private void runS(string sName, string run)
        {

            ServiceController sc = new ServiceController(sName);
            if (run == "start")
            {
                try
                {
                    sc.Refresh();
                    if (sc.Status != ServiceControllerStatus.Running && sc.Status != ServiceControllerStatus.StartPending)

                        sc.Start();
                }
                catch
                {
                    // File.CreateText replaces s.log, so it holds only the most recent service
                    // error.
                    StreamWriter SW = File.CreateText("\\s.log");
                    try
                    {
                        SW.WriteLine(DateTime.Now.ToString() + " 启动服务--" + sName + "出错");
                        SW.Flush();
                        SW.Close();
                    }
                    finally
                    {
                        if (SW != null) SW.Dispose();
                    }
                }
            }
            else if (run == "stop")
            {
                try
                {
                    sc.Refresh();
                    if (sc.Status != ServiceControllerStatus.Stopped && sc.Status != ServiceControllerStatus.StopPending)
                    {
                        sc.Stop();
                    }
                }
                catch
                {
                    StreamWriter SW = File.CreateText("\\s.log");
                    try
                    {
                        SW.WriteLine(DateTime.Now.ToString() + " 停止服务--" + sName + "出错");
                        SW.Flush();
                        SW.Close();
                    }
                    finally
                    {
                        if (SW != null) SW.Dispose();
                    }
                }
            }
        }
        #endregion
        #region 杀死进程方法
        /// <summary>
        /// 杀死进程
        /// </summary>
        /// <param name="processName">进程名(不含.exe)</param>
        public void killProcess(string processName)
        {
            // Kills the first process with the given name found in the full process list, then
            // stops searching, so other instances keep running. An error on one process, such as
            // access being denied, is ignored and the search moves on.
            Process[] myproc = Process.GetProcessesByName(processName);
            //判断打开的进程是否存在
            if (myproc.Length > 0)
            {
                Process[] p2 = System.Diagnostics.Process.GetProcesses();
                foreach (Process p in p2)
                {
                    try
                    {
                        // ProcessName is compared exactly and without the .exe extension, matching
                        // the name given to GetProcessesByName.
                        if (p.ProcessName == processName)
                        {
                            p.Kill();
                            break;
                        }
                    }
                    catch
                    { }
                }
            }
        }
        #endregion


        /// <summary>
        /// Starts the first of three candidate executables that exists in the WebMedia folder under
        /// the system directory, with that folder as the working directory. If none exists, it
        /// returns without starting anything; start errors are ignored.
        /// </summary>
        private void startP()
        {

            try
            {
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                // The order of these checks decides which file runs when more than one is present.
                if (File.Exists(windowsPath + @"\viewgood\WebMedia\MicroDog.exe"))
                {
                    proc.StartInfo.FileName = windowsPath + @"\viewgood\WebMedia\MicroDog.exe";
                }
                else
                {
                    if (File.Exists(windowsPath + @"\viewgood\WebMedia\远古守护.exe"))
                    {
                        proc.StartInfo.FileName = windowsPath + @"\viewgood\WebMedia\远古守护.exe";
                    }
                    else
                    {
                        if (File.Exists(windowsPath + @"\viewgood\WebMedia\5.0.exe"))
                        {
                            proc.StartInfo.FileName = windowsPath + @"\viewgood\WebMedia\5.0.exe";
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                // The trailing backslash is part of the working directory string; the executable
                // path above is built from the same folder.
                proc.StartInfo.WorkingDirectory = windowsPath + @"\viewgood\WebMedia\";
                proc.Start();
            }
            catch
            {
            }
        }

        #region 备份
        /// <summary>
        /// Writes Bak.bat and runs it. The batch dumps netclientdb with mysqldump into lanbedex.sql
        /// in the chosen folder, then xcopies the pic, movieram and movieqd folders of the sibling
        /// FastMovieWebSite directory and the WebMedia server Data folder. Restore expects exactly
        /// this layout. The handler runs on the UI thread and blocks it until the batch exits.
        /// </summary>
        private void btnBackup_Click(object sender, EventArgs e)
        {
            try
            {

                progressBar1.Value = 0;
                // An empty folder choice stops here, after the bar has been reset.
                if (textBox1.Text.Trim().Length < 1)
                {
                    MessageBox.Show("请先选择要备份的文件路径");
                    return;
                }
                string fi = Application.StartupPath;
                // Strips the last path segment to reach the parent of the program folder. Example:
                // D:\App\Client gives D:\App, and the picture folder D:\App\FastMovieWebSite\pic.
                fi = fi.Remove(fi.LastIndexOf("\\"));
                string picpath = "", movieram = "", movieqd = "";
                // Covers a parent that already ends in a backslash, so no second separator is
                // added.
                if (fi.EndsWith("\\"))
                {
                    picpath = fi + "FastMovieWebSite\\pic";
                    movieram = fi + "FastMovieWebSite\\movieram";
                    movieqd = fi + "FastMovieWebSite\\movieqd";
                }
                else
                {
                    picpath = fi + @"\FastMovieWebSite\pic";
                    movieram = fi + @"\FastMovieWebSite\movieram";
                    movieqd = fi + @"\FastMovieWebSite\movieqd";
                }
                // A leftover batch is deleted first, because FileMode.OpenOrCreate would otherwise
                // keep any old text beyond what is written now.
                if (File.Exists(Application.StartupPath + "\\Bak.bat"))
                {
                    File.Delete(Application.StartupPath + "\\Bak.bat");
                }
                FileStream fs = new FileStream(Application.StartupPath + "\\Bak.bat", FileMode.OpenOrCreate);
                // Encoding.Default writes the batch in the system's ANSI code page.
                StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
                sw.WriteLine("\"" + mysqlpath + "\\mysqldump.exe\" -u root -pDB_PASSWORD_PLACEHOLDER netclientdb > \"" + textBox1.Text.Trim() + "\\lanbedex.sql\"");
                sw.WriteLine("xcopy \"" + picpath + "\\*.*\" \"" + textBox1.Text + "\\pic\\*.*\" /s/c/y");
                sw.WriteLine("xcopy \"" + movieram + "\\*.*\" \"" + textBox1.Text + "\\movieram\\*.*\" /s/c/y");
                sw.WriteLine("xcopy \"" + movieqd + "\\*.*\" \"" + textBox1.Text + "\\movieqd\\*.*\" /s/c/y");
                // Copies the whole Data folder straight into the chosen folder's root, which is
                // where restore later looks for data.mdb.
                sw.WriteLine("xcopy \"" + systemPath + "\\viewgood\\WebMedia\\Server\\Data\\*.*\" \"" + textBox1.Text + "\\*.*\" /s/c/y");
                // exit ends cmd after the last command, which is what lets HasExited become true.
                sw.WriteLine("exit");
                sw.Flush();
                sw.Close();
                // Locks the backup controls just before the batch starts; they are unlocked after
                // the loop below.
                SetEnable(false);
                Proc_Start();
                System.Text.StringBuilder strOutput = new System.Text.StringBuilder();
                //读取内容
                while (true)
                {
                    // Each pass checks for exit first, then blocks on ReadLine until the batch
                    // prints a line. The success message depends only on the batch having exited,
                    // not on its exit code.
                    if (proc1.HasExited == true)
                    {
                        File.Delete(Application.StartupPath + "\\Bak.bat");
                        progressBar1.Value = 100;
                        MessageBox.Show("数据备份成功!");
                        break;
                    }
                    strOutput.Append(proc1.StandardOutput.ReadLine() + "\r\n");

                    // The bar moves one step per output line; reaching 100 sets it back to 1, so
                    // it cycles while the batch runs.
                    progressBar1.Value = progressBar1.Value + 1;
                    if (progressBar1.Value == 100)
                    { progressBar1.Value = 1; }
                }
                SetEnable(true);

            }
            catch (Exception ex)
            {
                // File.CreateText overwrites Backup.cs.log, so it holds only the latest failure,
                // and restore writes to the same file.
                StreamWriter SW = File.CreateText("Backup.cs.log");
                try
                {
                    SW.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffsdf34fs23423413423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    SW.Flush();
                    SW.Close();
                }
                finally
                {
                    if (SW != null) SW.Dispose();
                }
            }
        }
        #endregion

        #region 恢复
        /// <summary>
        /// Stops the services, deletes the data.ldb lock file, then writes and runs a Bak.bat. The
        /// batch loads lanbedex.sql into netclientdb with mysql and copies pic, movieram, movieqd
        /// and data.mdb back to where backup took them from. startYG runs again whether the folder
        /// was empty, the batch finished or an exception was caught.
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            killYG();//先关闭服务再删除
            // The one-second pause comes between stopping the services and deleting data.ldb.
            System.Threading.Thread.Sleep(1000);
            try
            {
                // data.ldb sits beside the data.mdb that the batch overwrites; a failed delete is
                // ignored.
                if (File.Exists(systemPath + @"\viewgood\WebMedia\Server\Data\data.ldb"))
                {
                    File.Delete(systemPath + @"\viewgood\WebMedia\Server\Data\data.ldb");
                }
            }
            catch { }
            try
            {
                progressBar1.Value = 0;
                // An empty choice restarts the stopped services before returning, because this
                // path bypasses the startYG call at the end.
                if (textBox1.Text.Trim().Length < 1)
                {
                    MessageBox.Show("请先选择要恢复的文件");
                    startYG();
                    return;
                }
                string ps = Application.StartupPath;
                // Source names inside the chosen folder mirror the names backup wrote: pic,
                // movieram, movieqd, lanbedex.sql and data.mdb.
                string restorePath = textBox1.Text;
                ps = ps.Remove(ps.LastIndexOf("\\"));
                string picpath = "", movieram = "",movieqd="";
                string pic = "", mvram = "",mvqd="",lanbedex_sql="",data_mdb="";

                if (ps.EndsWith("\\"))
                {
                    picpath = ps + "FastMovieWebSite\\pic";
                    movieram = ps + "FastMovieWebSite\\movieram";
                    movieqd = ps + "FastMovieWebSite\\movieqd";
                }
                else
                {
                    picpath = ps + @"\FastMovieWebSite\pic";
                    movieram = ps + @"\FastMovieWebSite\movieram";
                    movieqd = ps + @"\FastMovieWebSite\movieqd";
                }
                // A separator is added only when the chosen folder lacks a trailing backslash.
                // D:\bak\ and D:\bak both give D:\bak\pic.
                if (restorePath.EndsWith("\\"))
                {
                    pic = restorePath + "pic";
                    mvram = restorePath + "movieram";
                    mvqd = restorePath + "movieqd";
                    lanbedex_sql = restorePath + "lanbedex.sql";
                    data_mdb = restorePath + "data.mdb";
                }
                else
                {
                    pic = restorePath + @"\pic";
                    mvram = restorePath + @"\movieram";
                    mvqd = restorePath + @"\movieqd";
                    lanbedex_sql = restorePath + @"\lanbedex.sql";
                    data_mdb = restorePath + @"\data.mdb";
                }
                if (File.Exists(Application.StartupPath + "\\Bak.bat"))
                {
                    File.Delete(Application.StartupPath + "\\Bak.bat");
                }
                FileStream fs = new FileStream(Application.StartupPath + "\\Bak.bat", FileMode.OpenOrCreate);
                StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
                // -b runs mysql in batch mode, reading lanbedex.sql from standard input into
                // netclientdb.
                sw.WriteLine("\"" + mysqlpath + "\\mysql.exe\" -u root -pDB_PASSWORD_PLACEHOLDER -b netclientdb < \"" + lanbedex_sql + "\"");
                sw.WriteLine("xcopy \"" + pic + "\\*.*\" \"" + picpath + "\\*.*\" /s/c/y");
                sw.WriteLine("xcopy \"" + mvram + "\\*.*\" \"" + movieram + "\\*.*\" /s/c/y");
                sw.WriteLine("xcopy \"" + mvqd + "\\*.*\" \"" + movieqd + "\\*.*\" /s/c/y");
                // Copies data.mdb from the chosen folder's root into the Data folder under Program
                // Files, the folder backup copied from.
                sw.WriteLine("xcopy \"" + data_mdb + "\" \"" + systemPath + "\\viewgood\\WebMedia\\Server\\Data\\*.*\" /s/c/y");
                sw.WriteLine("exit");
                sw.Flush();
                sw.Close();
                SetEnable(false);
                Proc_Start();
                
                System.Text.StringBuilder strOutput = new System.Text.StringBuilder();
                //读取内容
                while (true)
                {
                    // Uses the same polling loop as backup: success means only that the batch
                    // exited.
                    if (proc1.HasExited == true)
                    {
                        File.Delete(Application.StartupPath + "\\Bak.bat");
                        progressBar1.Value = 100;
                        MessageBox.Show("数据恢复成功!");
                        break;
                    }
                    strOutput.Append(proc1.StandardOutput.ReadLine() + "\r\n");
                    progressBar1.Value = progressBar1.Value + 1;
                    if (progressBar1.Value == 100)
                    { progressBar1.Value = 1; }

                }
                SetEnable(true);
            }
            catch (Exception ex)
            {
                // Shares Backup.cs.log with the backup handler, replacing whatever was there.
                StreamWriter SW = File.CreateText("Backup.cs.log");
                try
                {
                    SW.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffsdf34fs23234134423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    SW.Flush();
                    SW.Close();
                }
                finally
                {
                    if (SW != null) SW.Dispose();
                }
            }
            // Runs after both success and failure, because the catch above does not return.
            startYG();
        }
        #endregion

        /// <summary>
        /// Opens the local help page through an MhPublic instance; any error is ignored.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                AppCode.MhPublic mh = new AppCode.MhPublic();
                mh.openHelp("数据操作功能说明.htm");
            }
            catch { }
        }

        private void btnChangeCache_Click(object sender, EventArgs e)
        {
            
        }

    }
}
