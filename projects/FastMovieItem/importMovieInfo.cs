/*
 * Imports movie records into a local MySQL database. Records come from four sources: one chosen
 * folder, the direct subfolders of a chosen folder, per-category MOVIE folders on every drive, and
 * encrypted-name files under a per-drive lanbedex folder. Details for each item are fetched from a
 * remoting object through delegates started with BeginInvoke and awaited for at most 60 seconds;
 * results go to the movie, child-movie, album and import tables. Batch scans fill listAllPaths on
 * the UI thread and then start worker threads that each take a contiguous index range. The workers
 * share listAllNum_ under a lock and raise their threadb flag when done. timer1_Tick copies the
 * status strings into labels, detects completion and, for "import all", chains the second scan.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using MySql.Data.MySqlClient;
using System.IO;
using System.Threading;
using ImportProgram;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Net;
using FastMovieItem.AppCode;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;

namespace FastMovieItem
{
    public class importMovieInfo : UserControl
    {
        /// <summary>
        /// Win32 INI reader used by ReadValue. It fills the caller's StringBuilder with the key's
        /// value, or with the default when the key is missing.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
       
        string port = "3308";
        /// <summary>
        /// Shared connection string. Every query in this control, including the threaded ones,
        /// opens its own connection from it.
        /// </summary>
        string connectionString = Program.connectionString;
        /// <summary>
        /// When this is "1", both import paths skip the server's IsDelete check and import such
        /// titles normally.
        /// </summary>
        string sView = Program.View;
        /// <summary>
        /// Read at construction. Poster bytes are only written to disk when this is non-empty after
        /// trimming.
        /// </summary>
        string picPath = FastMovie.Pic.Trim ();
        /// <summary>
        /// Only looked at by btnCancel_Click, which aborts it if it is set and still alive.
        /// </summary>
        Thread t;
        /// <summary>
        /// Status text written by worker and scan code and copied into lblFolderInfo by
        /// timer1_Tick. Because of this, workers never touch the label controls directly.
        /// </summary>
        string folderPath = "";
        /// <summary>
        /// Remaining-item count as text, copied into lblMovieCount on each timer tick.
        /// </summary>
        string movieCountStr = "";
        /// <summary>
        /// Path currently being imported, copied into lblMoviePath on each timer tick.
        /// </summary>
        string moviePath = "";
        /// <summary>
        /// Idle flag. It is false while an import runs and true when controls may be re-enabled;
        /// timer1_Tick passes it to setLeftMenu on every tick.
        /// </summary>
        bool b = false;
        /// <summary>
        /// Worker threads of the current scan. Each scan replaces the array with one sized to
        /// threadCount, so btnCancel_Click only sees the latest run's threads.
        /// </summary>
        Thread[] ths = new Thread[10];
        /// <summary>
        /// Per-worker done flags indexed by worker number. There are 10 to match the largest
        /// cmbThread choice, and endThreads reads only the first threadCount of them.
        /// </summary>
        bool [] threadb = new bool[10];
        public delegate void SetLeftMenuDelegate(bool b);

        bool bRenameExt = false;//是否自动改变文件的扩展名（防止播放器因为格式不对播放不了）
        /// <summary>
        /// Remoting URL used both for serverd and for the extra proxy created in importOneInfo.
        /// </summary>
        private static  string tcpUrld = FastMovie.TcpUrld;
        /// <summary>
        /// Category folder names searched by importAll. The list is loaded once, so later runs
        /// reuse the names read the first time.
        /// </summary>
        List<string> classNames = new List<string>();
        string[] threads = new string[10];
        /// <summary>
        /// Work list shared with the workers. A scan replaces it before starting threads, and
        /// workers only read it by index, never add to it.
        /// </summary>
        List<string> listAllPaths = new List<string>();
        /// <summary>
        /// Worker count. It starts at 10, is set from cmbThread, and is lowered to the number of
        /// paths when fewer paths are found. The lowered value stays until the combo changes or
        /// btnOpenImportLanbedexInfo re-reads it.
        /// </summary>
        int threadCount = 10;
        /// <summary>
        /// Items not yet started in the current run. The first worker sets it to the total, and
        /// each worker decrements it before handling an item. For example, 4 paths give 4, 3, 2, 1,
        /// 0.
        /// </summary>
        int listAllNum_ = 0;
        /// <summary>
        /// Boxed object used only as the lock guarding listAllNum_ and isGetAll.
        /// </summary>
        object listAllNum_o = 0;
        /// <summary>
        /// Reset by each scan so that only the first worker to take the lock loads the total into
        /// listAllNum_.
        /// </summary>
        bool isGetAll = false;
        /// <summary>
        /// True only during the first pass of btnImportAll_Click. timer1_Tick clears it and then
        /// starts importAll.
        /// </summary>
        bool isMovieAndLanbedex = false;
        /// <summary>
        /// Count of items recorded as not imported across the run. timer1_Tick opens the
        /// not-imported window at the end when it is above zero.
        /// </summary>
        int INotImport = 0;
        /// <summary>
        /// Remoting proxy created when the control is constructed. getMI, getMI2 and getMPIC send
        /// their calls through it.
        /// </summary>
        Obdeza.Remoting.Hello serverd = (Obdeza.Remoting.Hello)Activator.GetObject(typeof(Obdeza.Remoting.Hello),
                                              tcpUrld);
        /// <summary>
        /// Signature shared by getMI and getMI2 so either can be started with BeginInvoke and
        /// awaited with a timeout.
        /// </summary>
        delegate DataTable connRemoting(string mn, string un);
        delegate byte[] connRemotingPic(string moviePic);
        /// <summary>
        /// Used with Invoke, so the scan it wraps runs synchronously on the calling UI thread.
        /// </summary>
        delegate void runImprotAll();
        public importMovieInfo()
        {
            InitializeComponent();
        }

        private void btnBrowsePath_Click(object sender, EventArgs e)
        {
            try
            {
                // Whatever folder is chosen is only placed in the text box. txtBrowsePath is
                // read-only, so this dialog is the way the path gets filled.
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                DialogResult dr = fbd.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    this.txtBrowsePath.Text = fbd.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("选择路径出错，出错信息：" + ex.Message );
            }
        }

        private void btnImportOne_Click(object sender, EventArgs e)
        {
            // An empty path stops here; no flags or timer change.
            if (txtBrowsePath.Text == null || txtBrowsePath.Text == "")
            {
                MessageBox.Show("请先选择电影路径！");
            }
            else
            {
                // The timer is started so labels refresh, but importOneInfo runs on this UI
                // thread, so ticks are handled after it returns.
                timer1.Enabled = true;
                b = false;
                isMovieAndLanbedex = false;
                setLeftMenu(b);
                if (chbCheckExt.Checked)
                {
                    bRenameExt = true;
                }
                // The log key "0" sends this import's log lines to 0.log in the startup folder,
                // the same file worker 0 uses.
                importOneInfo(txtBrowsePath.Text, "0");
                b = true;
                setLeftMenu(b);
                // Restores the placeholder status strings. The timer is stopped right after, so
                // the labels keep whatever the last tick showed.
                reSetLblInfo();
                MessageBox.Show("导入完毕!");
                timer1.Enabled = false;
            }
        }
        private void importOneInfo(string folderPath, object o)
        {
            try
            {
                // Set first so the timer shows which folder is being processed even if an early
                // return follows.
                moviePath = "正在导入：" + folderPath;
                if (!Directory.Exists(folderPath))//如果路径有问题
                {
                    // Each log file is named after o: "0" for a single import, or the worker index
                    // for batch imports. Workers therefore do not write to each other's files.
                    StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                    sw1.WriteLine(DateTime.Now.ToString() + " \"" + folderPath + "\"路径有问题!");
                    sw1.Flush();
                    sw1.Close();
                    return;
                }
                DirectoryInfo folder = new DirectoryInfo(folderPath);
                FileInfo[] files = folder.GetFiles();
                if (files.Length > 0)
                {
                    // Keys are the running count n of accepted movie files starting at 1, and
                    // values are their paths. For example, if CheckMovieFileType accepts b.avi and
                    // c.mkv but not a.txt, the keys are 1 and 2.
                    Hashtable hash = new Hashtable();
                    int n = 0;
                    foreach (FileInfo f in files)
                    {
                        if (MhPublic.CheckMovieFileType(f.Name))
                        {
                            n++;
                            if (bRenameExt)
                            {
                                try
                                {
                                    string sNameExt = "";
                                    try
                                    {
                                        // Extension includes the dot, so ".AVI" becomes "avi" for
                                        // comparison with the content-based type.
                                        sNameExt = f.Extension.Replace(".", "").ToLower();
                                    }
                                    catch { }
                                    string sRealExt = MhPublic.GetExt(f.FullName);
                                    if (sRealExt.ToString() != "" && sNameExt.ToString() != "")
                                    {
                                        // Renaming is skipped only when both the real and the
                                        // named type contain "rm". Real "rmvb" with name "rm" is
                                        // left alone, while real "avi" with name "rm" goes on to
                                        // the comparison.
                                        if ((!sRealExt.ToString().Contains("rm")) || (!sNameExt.Contains("rm")))
                                        {
                                            if (sRealExt.ToString() != sNameExt.ToString())//如果文件扩展名和二进制读出来的不一样
                                            {
                                                // The new path swaps the extension text, so
                                                // "D:\m\a.rm" with a real type of "avi" becomes
                                                // "D:\m\a.avi".
                                                string nPath = f.FullName.Replace(f.Extension, "." + sRealExt + "");
                                                File.Move(f.FullName, nPath);
                                                hash.Add(n, nPath);
                                                // Skips the add below so the hash stores the renamed
                                                // path under key n instead of the old one. Adding
                                                // the same key twice would throw.
                                                continue;
                                            }
                                        }
                                    }
                                }
                                catch { }

                            }
                            // Reached for files that were not renamed, including when the rename
                            // threw. In that case the original path is recorded.
                            hash.Add(n, f.FullName);
                        }
                    }
                    if (n > 0)//如果有文件
                    {
                        string sqlJ = "select clientip from information";
                        // Rows[0] needs at least one row in information. With none, the exception
                        // reaches the outer catch and the folder is skipped with nothing logged.
                        DataTable infoDt = MySqlHelper.ExecuteDataset(connectionString, sqlJ).Tables[0];
                        string webSitePath = MhPublic.GetWebSitePath();
                        string sIP = infoDt.Rows[0]["clientip"].ToString();
                        // An empty clientip falls back to this machine's host name.
                        if (sIP == "")
                        {
                            sIP = Dns.GetHostName().ToString();
                        }
                        Obdeza.Remoting.Hello helo = (Obdeza.Remoting.Hello)Activator.GetObject(typeof(Obdeza.Remoting.Hello),
                                                             tcpUrld);
                        MovieInfo mv = new MovieInfo();
                        DataTable mvInfo =null;
                        string sMId = "";
                        try
                        {
                            connRemoting cr = new connRemoting(getMI);
                            // The lookup key is the folder name plus Program.UserName. getMI runs
                            // on a thread-pool thread so this thread can stop waiting after 60
                            // seconds.
                            IAsyncResult ar = cr.BeginInvoke(folder.Name, Program.UserName, null, null);
                            if (ar.AsyncWaitHandle.WaitOne(60000, false))
                            {
                                mvInfo = cr.EndInvoke(ar);
                            }
                            else
                            {
                                // On timeout EndInvoke is not called and the result is dropped.
                                // The folder is then treated exactly like a lookup that found
                                // nothing.
                                mvInfo = null;
                            }
                            ar = null;
                        }
                        catch (Exception ex)
                        {
                            StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                            sw1.WriteLine(DateTime.Now.ToString() + " " + folder.Name + "查询出错：" + ex.Message);
                            sw1.Flush();
                            sw1.Close();
                        }
                        // getMI returns null on any remote error, so errors, timeouts and empty
                        // results all lead to the else branch.
                        if (mvInfo != null && mvInfo.Rows.Count > 0)
                        {//有的情况下给电影设置值
                            if (sView != "1")
                            {
                                if (mvInfo.Rows[0]["IsDelete"].ToString() == "1")//如果是版权屏蔽的片子
                                {
                                    // Titles flagged IsDelete are recorded in the import table
                                    // with Type true, and no movie row is written.
                                    InsertToImportTable(string.Empty, folder.Name, true, folder.FullName);
                                    StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                                    sw1.WriteLine(DateTime.Now.ToString() + " " + folder.Name + "copyright");
                                    sw1.Flush();
                                    sw1.Close();
                                    return;
                                }
                            }
                            // Convert.ToInt32 throws on DBNull, so a server row with a null
                            // numeric column ends in the outer catch. That folder is then skipped
                            // without a log line.
                            mv.MovieAreaId = Convert.ToInt32(mvInfo.Rows[0]["MovieAreaId"]);
                            mv.MovieBrief = mvInfo.Rows[0]["MovieBrief"].ToString();
                            // Note the crossover: the server's MovieClassId1 goes to MovieClassId,
                            // and its MovieClassId goes to MovieClassID1. The same mapping is used
                            // in importLanbeDexOneInfo.
                            mv.MovieClassId = Convert.ToInt32(mvInfo.Rows[0]["MovieClassId1"]);
                            mv.MovieDefinition = mvInfo.Rows[0]["MovieDefinition"].ToString();
                            mv.MovieDirector = mvInfo.Rows[0]["MovieDirector"].ToString();
                            mv.MovieJoinTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            mv.MovieLanguageId = Convert.ToInt32(mvInfo.Rows[0]["MovieLanguageId"]);
                            // The server's Id becomes the local movie id and also the poster file
                            // name below.
                            sMId = mvInfo.Rows[0]["Id"].ToString();
                            mv.MovieId = sMId;
                            mv.MovieName = mvInfo.Rows[0]["MovieName"].ToString();
                            mv.MovieClassID1 = Convert.ToInt32(mvInfo.Rows[0]["MovieClassId"]);
                            mv.MovieOtherName = mvInfo.Rows[0]["MovieOtherName"].ToString();
                            mv.MoviePlacard = mvInfo.Rows[0]["MoviePlacard"].ToString();
                            mv.MoviePlayer = mvInfo.Rows[0]["MoviePlayer"].ToString();
                            mv.MovieRecommendLevel = Convert.ToInt32(mvInfo.Rows[0]["MovieRecommendLevel"]);
                            mv.MovieSize = Convert.ToDecimal(mvInfo.Rows[0]["MovieSize"]);
                            mv.MovieSN = Convert.ToInt32(mvInfo.Rows[0]["MovieSN"]);
                            mv.FromClient = true;
                            mv.MovieAge = Convert.ToInt32(mvInfo.Rows[0]["MovieAge"]);
                            mv.AlbumIDs = mvInfo.Rows[0]["albumIDs"].ToString();
                            mv.FilePath = folder.FullName;
                            // The hashtable of numbered file paths is handed to ImportItems, which
                            // writes the per-file rows.
                            mv.ChildMovie = hash;//文件信息

                            mv.Tags = mvInfo.Rows[0]["tags"].ToString();
                            mv.TagsTime = mvInfo.Rows[0]["tagstime"].ToString();
                            //处理图片
                            try
                            {
                                string tempPath = ".jpg";
                                byte[] picBytes = null;
                                try
                                {
                                    connRemotingPic crp = new connRemotingPic(getMPIC);
                                    // The server's MoviePlacard value is the key passed to getMPIC
                                    // to fetch the poster bytes.
                                    IAsyncResult arp = crp.BeginInvoke(mv.MoviePlacard, null, null);
                                    if (arp.AsyncWaitHandle.WaitOne(60000, false))
                                    {
                                        picBytes = crp.EndInvoke(arp);
                                    }
                                    else
                                    {
                                        picBytes = null;
                                    }
                                    arp = null;
                                }
                                catch (Exception ex)
                                {
                                    StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                                    sw1.WriteLine(DateTime.Now.ToString() + " 获取图片出错：" + ex.Message);
                                    sw1.Flush();
                                    sw1.Close();
                                }

                                // When no bytes arrive, because of a timeout, remote error or null
                                // reply, MoviePlacard keeps the server's value unchanged.
                                if (picBytes != null)
                                {
                                    // The local copies exist so this block works on fixed values:
                                    // picPath decides whether to write, and the movie id names the
                                    // file.
                                    string pic1 = picPath;
                                    string mvid = sMId;
                                    string newPath = MhPublic.GetWebSitePath() + "\\FastMovieWebSite\\Pic" ;//图片保存路径
                                    if (!Directory.Exists(newPath))
                                        Directory.CreateDirectory(newPath);
                                    // For example, Id "123" gives
                                    // "<site>\FastMovieWebSite\Pic\123.jpg".
                                    string p = Path.Combine(newPath, mvid + tempPath);//图片保存绝对路径
                                    if (!File.Exists(p))//如果文件不存在
                                    {
                                        // With an empty picPath nothing is written, yet
                                        // MoviePlacard still points at p and the miss is logged.
                                        if (pic1.Trim().Length > 0 && picBytes != null)
                                        {
                                            using (FileStream stream = new FileStream(p, FileMode.Create))
                                            {
                                                stream.Write(picBytes, 0, picBytes.Length);
                                            }
                                            mv.MoviePlacard = p;//下载发布成功
                                        }
                                        else
                                        {
                                            mv.MoviePlacard = p;
                                            StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                                            sw1.WriteLine(DateTime.Now.ToString() + " " + mv.MovieId + "-" + mv.MovieName + ":服务器无法找到图片");
                                            sw1.Flush();
                                            sw1.Close();
                                        }
                                    }
                                    else//如果图片已经存在
                                    {
                                        // An existing poster file is reused as it is and not
                                        // overwritten with the new bytes.
                                        mv.MoviePlacard = p;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                                sw1.WriteLine(DateTime.Now.ToString() + " " + mv.MovieId + "-" + mv.MovieName + "-保存图片出错:" + ex.Message);
                                sw1.Flush();
                                sw1.Close();
                                // Any failure writing the poster clears MoviePlacard, but the
                                // movie is still added below.
                                mv.MoviePlacard = string.Empty;//图片保存失败
                            }
                            // Runs for every found movie, including those whose poster step
                            // failed.
                            ImportItems.AddLocalMovieInfo(mv, connectionString, o);
                        }
                        else
                        {
                            // With checkBox1 on, a folder unknown to the server is still imported
                            // using the fixed default ids and placeholder text below.
                            if (checkBox1.Checked)
                            {
                                mv.MovieName = folder.Name;
                                mv.MovieOtherName = "";
                                mv.MovieClassId = 14;
                                mv.MovieAreaId = 14;
                                mv.MovieLanguageId = 12;
                                mv.MovieRecommendLevel = 0;
                                mv.MovieDirector = "...";
                                mv.MoviePlayer = "...";
                                mv.MovieDefinition = "一般";
                                mv.MovieBrief = "...";
                                mv.MovieSize = 0;
                                mv.MovieJoinTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                // Reuses the id of an existing movie row with the same name, so
                                // re-importing a folder name does not create a second movie id.
                                // Otherwise a new GUID is used.
                                string dsql = "select movieid,moviename from movie where moviename=?MovieName";
                                DataSet dd = MySqlHelper.ExecuteDataset(connectionString, dsql, new MySqlParameter("?MovieName", mv.MovieName));
                                if (dd.Tables[0].Rows.Count > 0) 
                                {
                                    mv.MovieId = dd.Tables[0].Rows[0]["movieID"].ToString();
                                }else
                                {
                                    mv.MovieId = Guid.NewGuid().ToString();
                                }
                                mv.MovieClassID1 = 14;//电影分类
                                mv.MoviePlacard = "";
                                mv.MovieAge = 1900;
                                mv.Recommended = false;
                                mv.ChildMovie = hash;//文件信息
                                mv.FilePath = folder.FullName;
                                ImportItems.AddLocalMovieInfo(mv, connectionString, o);
                            }
                            else 
                            {
                                // Without the fallback, the folder only goes to the import table
                                // with Type false and is counted for the end-of-run window.
                                INotImport++;
                                InsertToImportTable(string.Empty, folder.Name, false,folder.FullName);   
                            }
                            // Logged in both branches, so fallback imports are also listed as
                            // having no server data.
                            StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                            sw1.WriteLine(DateTime.Now.ToString() + " " + folder.Name + "服务器没有对应的资料，请检查名字是否正确!");
                            sw1.Flush();
                            sw1.Close();
                        }
                    }
                    else
                    {
                        // Reached when the folder has files but CheckMovieFileType accepted none
                        // of them.
                        StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                        sw1.WriteLine(DateTime.Now.ToString() + " " + folderPath + "没有可导入的电影文件");
                        sw1.Flush();
                        sw1.Close();
                    }
                }
                else//如果本文件夹为空
                {
                    // Reached when the folder contains no files at all. Subfolders are not
                    // searched.
                    StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                    sw1.WriteLine(DateTime.Now.ToString() + " " + folderPath + "没有可导入的电影文件");
                    sw1.Flush();
                    sw1.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// 向导入的数据表中添加导入内容
        /// </summary>
        /// <param name="movieId">电影编号</param>
        /// <param name="movieName">电影名称</param>
        /// <param name="b"></param>
        /// <param name="filePath"></param>
        public void InsertToImportTable(string movieId, string movieName, bool b, string filePath)
        {
            // Deduplicates by MovieName only. A second call with a name already present adds
            // nothing, whatever its id, type or path. Errors are swallowed.
            try
            {
                string checkSql = "select count(id) from import where MovieName = ?MovieName";
                MySqlParameter[] pramsCheck = { new MySqlParameter ("?MovieName", MySqlDbType.VarChar,200)};
                pramsCheck[0].Value = movieName;
                int curNum = Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString, checkSql, pramsCheck));
                if (curNum <= 0)
                {
                    string importSql = "insert into import(MovieId,MovieName,Type,DirectoryPath) values(?MovieId,?MovieName,?Type,?DirectoryPath)";
                    MySqlParameter[] prams ={
                        new MySqlParameter("?MovieId",MySqlDbType.VarChar,50),
                        new MySqlParameter ("?MovieName",MySqlDbType.VarChar,200),
                        new MySqlParameter ("?Type",MySqlDbType.Bit),
                        new MySqlParameter("?DirectoryPath",MySqlDbType.VarChar,200)
                    };
                    prams[0].Value = movieId;
                    prams[1].Value = movieName;
                    // Type is true for titles blocked by IsDelete and false for titles with no
                    // server data.
                    prams[2].Value = b;
                    prams[3].Value = filePath;
                    MySqlHelper.ExecuteNonQuery(connectionString, importSql, prams);
                }
            }
            catch { }                                                
        }

        private void btnOpenNotImportWindow_Click(object sender, EventArgs e)
        {
            // Opened with the parameterless constructor. timer1_Tick uses the bool overload at the
            // end of a run.
            NotIntroductioned ni = new NotIntroductioned();
            ni.Show();
        }

        private void btnImportFolder_Click(object sender, EventArgs e)
        {
            // The not-imported count is reset before the path check, so an empty path also clears
            // it.
            INotImport = 0;
            if (txtBrowsePath.Text == null || txtBrowsePath.Text == "")
            {
                MessageBox.Show("请先选择电影路径！");
            }
            else
            {
                b = false;
                isMovieAndLanbedex = false;
                // Clears all done flags before the scan so endThreads cannot report stale
                // completion from a previous run.
                setTFalse();
                timer1.Enabled = true;
                if (chbCheckExt.Checked)
                {
                    bRenameExt = true;
                }
                runImprotAll rImportAll = new runImprotAll(importFolder);
                // Scans on the UI thread; only the per-folder imports run on the workers started
                // inside importFolder.
                rImportAll.Invoke();
            }
        }

        /// <summary>
        /// 批量导入电影文件夹中的所有电影资料
        /// </summary>
        private void importFolder()
        {
            // A fresh list plus a reset isGetAll makes the first worker of this run load the new
            // total.
            listAllPaths = new List<string>();
            isGetAll = false;
            folderPath = "正在批量导入：" + txtBrowsePath.Text;
            if (!Directory.Exists(txtBrowsePath.Text))
            {
                return;
            }
            if (Directory.Exists(txtBrowsePath.Text))
            {
                // Only the direct subfolders of the chosen folder are queued; each is imported as
                // one movie folder.
                importFolder(txtBrowsePath.Text);
            }
            int listAllCount = 0;
            if (listAllPaths != null && listAllPaths.Count > 0)
            {
                listAllCount = listAllPaths.Count;
                // Never starts more workers than items. For example, 3 folders with 5 chosen
                // threads start 3 workers.
                if (listAllCount < threadCount)
                {
                    threadCount = listAllCount;
                }
                if (threadCount > 0)
                {
                    ths = new Thread[threadCount];
                    for (int i = 0; i < threadCount; i++)
                    {
                        // Each worker receives its index boxed as object. The index picks its
                        // slice, its log file and its threadb slot.
                        ths[i] = new Thread(new ParameterizedThreadStart(importMovieList));
                        ths[i].Start(i);
                    }
                }
                else
                {
                    b = true;
                }
            }
            else
            {
                // Nothing to import: marking all flags done and zeroing the counter lets the next
                // timer tick finish the run.
                for (int i = 0; i < threadCount; i++)
                {
                    threadb[i] = true;
                }
                listAllNum_ = 0;
                b = true;
            }
        }
        /// <summary>
        /// 获得递归到的父目录中的子目录，添加到listAllPaths中
        /// </summary>
        /// <param name="classPath"></param>
        private void importFolder(string classPath)
        {
            // Adds only immediate subdirectories to listAllPaths without recursion. It does not
            // clear the list, so repeated calls accumulate.
            if (!Directory.Exists(classPath))
            {
                return;
            }
            DirectoryInfo folder = new DirectoryInfo(classPath);
            DirectoryInfo[] folderList = folder.GetDirectories();
            if (folderList.Length > 0)//如果类型文件夹下有子文件夹
            {
                foreach (DirectoryInfo f in folderList)
                {
                    listAllPaths.Add(f.FullName);
                }
            }
            folder = null;
            folderList = null;
        }

        /// <summary>
        /// 全部导入
        /// </summary>
        private void importAll()
        {
            // Same setup as the folder import, so the counter and flags start fresh for this pass.
            listAllPaths = new List<string>();
            isGetAll = false;
            folderPath = "正在全部导入...";
            string tempDirs = "";
            // The category list is read from movieclass only once per control. A failed read
            // leaves just the two fixed names.
            if (classNames.Count < 1)
            {
                try
                {
                    MySqlDataReader dr = MySqlHelper.ExecuteReader(connectionString, "select MovieClassName from movieclass");
                    while (dr.Read())
                    {
                        classNames.Add(dr.GetString(0));
                    }
                    dr.Close();
                    dr.Dispose();
                }
                catch { }
                // These two names are appended after the database names on every first load, even
                // when the query fails.
                classNames.Add("综艺片");
                classNames.Add("其他");
            }

            string[] driversList = Directory.GetLogicalDrives();
            foreach (string s in driversList)
            {
                // Drives A and B are skipped; every other logical drive is probed.
                if (s == "A:\\" || s == "B:\\")
                {
                    continue;
                }
                foreach (string className in classNames)//从七大类中向下查找
                {
                    // For example, drive "D:\" and class "其他" give "D:\MOVIE\其他", whose subfolders
                    // become work items.
                    tempDirs = s + "MOVIE\\" + className;
                    try
                    {
                        if (Directory.Exists(tempDirs))
                        {
                            importFolder(tempDirs);
                        }
                    }
                    catch
                    {
                        continue;
                    }
                    // Keeps the UI responsive, since this scan runs on the UI thread from a click
                    // or from timer1_Tick.
                    Application.DoEvents();
                }
            }

            int listAllCount = 0;
            if (listAllPaths != null && listAllPaths.Count > 0)
            {
                listAllCount = listAllPaths.Count;
                if (listAllCount < threadCount)
                {
                    threadCount = listAllCount;
                }
                if (threadCount > 0)
                {
                    ths = new Thread[threadCount];
                    for (int i = 0; i < threadCount; i++)
                    {
                        ths[i] = new Thread(new ParameterizedThreadStart(importMovieList));
                        ths[i].Start(i);
                    }
                }
                else
                {
                    b = true;
                }
            }
            else
            {
                for (int i = 0; i < threadCount; i++)
                {
                    threadb[i] = true;
                }
                listAllNum_ = 0;
                b = true;
            }
        }

        //导入电影资料的子线程
        private void importMovieList(object o)
        {
            string picpath = "";
            // o is the worker index assigned by the scan that started this thread.
            int ienum = Convert.ToInt32(o);
            int start = 0;
            int end = 0;
            //批量添加
            int num = listAllPaths.Count;
            // Integer division spreads the work, and the last worker takes the remainder. With 10
            // paths and 3 workers, avgNum is 3: worker 0 gets 0–2, worker 1 gets 3–5, and worker 2
            // gets 6–10, which the loop bound limits to 6–9.
            int avgNum = num / threadCount ;
            start = (ienum + 1) * avgNum - avgNum;
            end = start + avgNum -1;
            if (threadCount == ienum + 1)
            {
                end = num;
            }
            // CreateText truncates this worker's log, so each batch run starts its per-worker log
            // fresh.
            StreamWriter sw = File.CreateText(Application.StartupPath + "\\" + o.ToString() + ".log");
            sw.WriteLine(DateTime.Now.ToString() + " " + ienum.ToString() + ":" + start.ToString() + "-" + end.ToString());
            sw.Flush();
            sw.Close();
            // Every worker passes this lock before its first decrement, so the total is always
            // loaded before any decrement happens.
            lock (listAllNum_o)
            {
                if (!isGetAll)
                {
                    isGetAll = true ;
                    listAllNum_ = num;
                }
            }
            try
            {
                // Walks the whole index range but only handles its own slice. Items outside the
                // slice only pump messages.
                for (int i = 0; i < num; i++)
                {
                    if (i >= start && i <= end)
                    {
                        lock (listAllNum_o)
                        {
                            // The count is decremented before the item is processed, so it reaches
                            // zero when the last item starts. That is why timer1_Tick also waits
                            // for endThreads.
                            listAllNum_--;
                        }
                        movieCountStr = listAllNum_.ToString();
                        try
                        {
                            picpath = listAllPaths[i];
                            if (Directory.Exists(picpath))
                            {
                                // Passing o keeps this folder's log lines in the worker's own
                                // file.
                                importOneInfo(picpath, o);
                                sw = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                                sw.WriteLine(DateTime.Now.ToString() + " " + picpath + ":" + i.ToString());
                                sw.Flush();
                                sw.Close();
                            }
                        }
                        catch { continue; }
                    }
                    Application.DoEvents();
                }
            }
            catch { }
            // The catches above swallow all errors, so this flag is raised even after failures.
            // Without it the timer would never see the run end.
            threadb[ienum] = true;
            Application.DoEvents();
        }

        /// <summary>
        /// 定时检测线程是否结束，结束后在临时表中插入导入数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // Status strings written by other threads are pushed into the labels here on the
                // UI thread.
                lblFolderInfo.Text = folderPath;
                lblMovieCount.Text = movieCountStr;
                lblMoviePath.Text = moviePath;
                setLeftMenu(b);
                // Completion needs both conditions: no items left to start, and every active
                // worker finished its last item.
                if (listAllNum_ == 0 && endThreads())
                {
                    for (int i = 0; i < threadCount; i++)
                    {
                        // Flags are cleared so the next tick does not run this completion block
                        // again.
                        threadb[i] = false;
                    }
                    b = true;
                    setLeftMenu(b);
                    // Aborts any thread still alive and re-enables the controls before the final
                    // status text is set.
                    btnCancel_Click(sender, e);
                    reSetLblInfo();
                    // These final strings overwrite the placeholders that reSetLblInfo just set.
                    folderPath = "导入完毕！";
                    movieCountStr = "0";
                    moviePath = "导入完毕";
                    lblFolderInfo.Text = folderPath;
                    lblMovieCount.Text = movieCountStr;
                    lblMoviePath.Text = moviePath;
                    
                    // "Import all" runs the lanbedex scan first. When that finishes, this chains the
                    // MOVIE category scan, and the not-imported window is only offered after the
                    // final pass.
                    if (isMovieAndLanbedex)
                    {
                        b = false;
                        isMovieAndLanbedex = false;
                        runImprotAll rImportAll = new runImprotAll(importAll);
                        rImportAll.Invoke();
                    }
                    else
                    {
                        // INotImport was reset only by the click handler, so after the chained
                        // second pass it covers both passes.
                        if (INotImport > 0)
                        {
                            NotIntroductioned nc = new NotIntroductioned(true);
                            nc.Show();
                        }
                    }
                }
            }
            catch { }
        }

        private void btnImportAll_Click(object sender, EventArgs e)
        {
            // threadCount is not re-read from cmbThread here, so a value lowered by an earlier run
            // still applies.
            INotImport = 0;
            b = false;
            setTFalse();
            timer1.Enabled = true;
            if (chbCheckExt.Checked)
            {
                bRenameExt = true;
            }
            // Tells timer1_Tick to start importAll once the lanbedex pass has completed.
            isMovieAndLanbedex = true;
            // The lanbedex scan runs synchronously here; its workers then report back through
            // timer1_Tick.
            runImprotAll rImportAll = new runImprotAll(importLanbeDexAll);
            rImportAll.Invoke();
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the first threadCount slots are checked, matching the array built by the
                // last scan.
                for (int i = 0; i < threadCount; i++)
                {
                    try
                    {
                        if (ths[i] != null)
                        {
                            if (ths[i].IsAlive)
                            {
                                // Abort raises a ThreadAbortException in the worker, and the slot
                                // is cleared afterwards. Errors per thread are ignored so the
                                // remaining threads are still aborted.
                                ths[i].Abort();
                                ths[i] = null;
                            }
                        }
                    }
                    catch
                    { }
                }
                if (t != null)
                {
                    if (t.IsAlive)
                    {
                        t.Abort();
                    }
                }
                // Also reached from timer1_Tick at the end of every run, which is how controls
                // come back after completion.
                reSetLblInfo();
                b = true;
                setLeftMenu(b);
            }
            catch { }
        }
        private void reSetLblInfo()
        {
            // Placeholder texts that timer1_Tick copies into the labels.
            folderPath = "导入操作信息";
            movieCountStr = "剩余个数";
            moviePath = "正在导入的电影信息";
        }

        private void setBtnEnabled(bool b)
        {
            // Covers five controls, but not labReturn or btnOpenImportLanbedexInfo, which
            // setLeftMenu also toggles.
            btnImportAll.Enabled = b;
            btnImportFolder.Enabled = b;
            btnImportOne.Enabled = b;
            cmbThread.Enabled = b;
            btnOpenNotImportWindow.Enabled = b;
        }

        private void setLeftMenu(bool b)
        {
            try
            {
                // The parent form must be settingInfoNew. Otherwise sIn is null, the exception is
                // swallowed, and no control changes.
                settingInfoNew sIn = this.ParentForm as settingInfoNew;
                if (sIn.InvokeRequired)
                {
                    settingInfoNew d = sIn as settingInfoNew;
                    SetLeftMenuDelegate sDelegate = new SetLeftMenuDelegate(setLeftMenu);
                    // Calls from worker threads are re-posted to the form's UI thread with the
                    // same argument before touching any control.
                    d.Invoke(sDelegate, new object[]{b});
                }
                else
                {
                    sIn.labReturn.Enabled = b;
                    btnImportAll.Enabled = b;
                    btnImportFolder.Enabled = b;
                    btnImportOne.Enabled = b;
                    cmbThread.Enabled = b;
                    btnOpenNotImportWindow.Enabled = b;
                    btnOpenImportLanbedexInfo.Enabled = b;
                    // Sets a busy flag on ReghtMenu that is the inverse of the idle state: true
                    // while importing.
                    ReghtMenu.bTask = !b;
                }
            }
            catch { }
        }

        private void btnImportHistory_Click(object sender, EventArgs e)
        {
            // The log sits in the startup folder. Load hides this button, so the handler is
            // reachable only if the button is shown again.
            string fileName = Application.StartupPath + "\\导入记录.log";
            if (File.Exists(fileName))
            {
                Process p = new Process();
                // Opening the log file by name lets the shell choose the viewer. Close and Dispose
                // release only this Process object, not the viewer.
                p.StartInfo.FileName = fileName;
                p.Start();
                p.Close();
                p.Dispose();
            }
            else
            {
                MessageBox.Show("暂时没有导入记录");
            }
            return;

        }

        /// <summary>
        /// 线程要用的方法，通过远程服务器端获取电影信息,根据MovieID查找电影信息
        /// </summary>
        /// <param name="mName"></param>
        /// <param name="uName"></param>
        /// <returns></returns>
        private DataTable getMI(string mName, string uName)
        {
            DataTable dt;
            try
            {
               // Any remote error becomes null, which the caller treats the same as "no data". It
               // runs on a thread-pool thread via BeginInvoke.
               dt = serverd.returnMovieInfod(mName, uName).Tables[0];
            }
            catch
            {
                dt = null;
            }
            return dt;
        }
        private DataTable getMI2(string movieID,string kong)
        {
            DataTable dt;
            try
            {
                // Looks the movie up by id alone. The second parameter is never read and only lets
                // this method match the connRemoting delegate.
                dt = serverd.returnMovieInfod(movieID).Tables[0];
            }
            catch
            {
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// 线程要用的方法通过远程服务器端获取图片的字节数组
        /// </summary>
        /// <param name="mPic"></param>
        /// <returns></returns>
        private byte[] getMPIC(string mPic)
        {
            byte[] bytes;
            try
            {
               // Returns the poster bytes for the given key, or null on any remote error.
               bytes = serverd.GetFile(mPic);
            }
            catch
            {
                bytes = null;
            }
            return bytes;
        }
        
        /// <summary>
        /// 所有线程是否结束
        /// </summary>
        /// <returns></returns>
        private bool endThreads()
        {
            // Counts raised flags among the first threadCount slots. With threadCount 3 and flags
            // true, true, false it returns false.
            int n = 0;
            for (int i = 0; i < threadCount; i++)
            {
                if (threadb[i])
                {
                    n++;
                }
            }
            if (n == threadCount)
            {
                return true;
            }
            return false;
        }

        private void setTFalse()
        {
            // Clears all 10 slots, not just threadCount, so a larger thread count in a later run
            // cannot find leftover true flags.
            for (int i = 0; i < 10; i++)
            {
                threadb[i] = false;
            }
        }

        private void importMovieInfo_Load(object sender, EventArgs e)
        {
            try
            {
                btnImportHistory.Visible = false;
                cmbThread.Items.Clear();
                // Fills the combo with the values 1 to 10.
                for (int i = 1; i < 11; i++)
                {
                    cmbThread.Items.Add(i);
                }
                // Index 4 selects the value 5 and raises SelectedIndexChanged, so threadCount
                // becomes 5 as soon as the control loads.
                cmbThread.SelectedIndex = 4;
            }
            catch { }
        }

        private void cmbThread_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items are 1 to 10, so index plus one gives the thread count.
            threadCount = cmbThread.SelectedIndex + 1;
        }

        private void btnOpenImportLanbedexInfo_Click(object sender, EventArgs e)
        {
            // A standalone lanbedex scan: the chain flag is off, so no MOVIE pass follows it.
            isMovieAndLanbedex = false;
            b = false;
            INotImport = 0;
            setTFalse();
            timer1.Enabled = true;
            // Re-reads the chosen thread count, undoing any reduction left by an earlier run.
            threadCount = cmbThread.SelectedIndex + 1;
            runImprotAll rImportAll = new runImprotAll(importLanbeDexAll);
            rImportAll.Invoke();
        }

        /// <summary>
        /// 导入所有的迅捷电影
        /// </summary>
        private void importLanbeDexAll()
        {
            listAllPaths = new List<string>();
            isGetAll = false;
            folderPath = "正在全部导入...";
            string tempDirs = "";
            string[] driversList = Directory.GetLogicalDrives();
            foreach (string s in driversList)
            {
                if (s == "A:\\" || s == "B:\\")
                {
                    continue;
                }
                // Each drive is probed for a folder named after its own letter. For example, "D:\"
                // gives "D:\Dlanbedex".
                tempDirs = s + s.Substring(0, 1) + "lanbedex";
                try
                {
                    if (Directory.Exists(tempDirs))
                    {
                        importLanbeDexFolder(tempDirs);
                    }
                }
                catch
                {
                    continue;
                }
                // Pumps messages between drives because this scan runs on the UI thread.
                Application.DoEvents();
            }
            int curTotalNum;
            if (listAllPaths != null && listAllPaths.Count > 0)
            {
                curTotalNum = listAllPaths.Count;
                if (curTotalNum < threadCount)
                {
                    threadCount = curTotalNum;
                }
                if (threadCount > 0)
                {
                    // Workers here run importLanbeDexList, which uses the same slice arithmetic as
                    // importMovieList.
                    ths = new Thread[threadCount];
                    for (int i = 0; i < threadCount; i++)
                    {
                        ths[i] = new Thread(new ParameterizedThreadStart(importLanbeDexList));
                        ths[i].Start(i);
                    }
                }
                else
                {
                    for (int i = 0; i < threadCount; i++)
                    {
                        threadb[i] = true;
                    }
                    listAllNum_ = 0;
                }
            }
            else
            {
                // No matching files: flags are set done and the counter zeroed, so the next tick
                // completes the run. If the chain flag is set, the MOVIE pass starts then.
                for (int i = 0; i < threadCount; i++)
                {
                    threadb[i] = true;
                }
                listAllNum_ = 0;
            }
        }

        private void importLanbeDexFolder(string classPath)
        {
            // Searches only one level of subfolders. Matching files directly inside classPath are
            // not queued.
            if (!Directory.Exists(classPath))
            {
                return;
            }
            DirectoryInfo folder = new DirectoryInfo(classPath);
            DirectoryInfo[] folderList = folder.GetDirectories();
            if (folderList.Length > 0)//如果类型文件夹下有子文件夹
            {
                foreach (DirectoryInfo f in folderList)
                {
                    FileInfo[] fi = f.GetFiles();
                    foreach (FileInfo f2 in fi)
                    {
                        // The extension test is case-insensitive and accepts only the three listed
                        // extensions.
                        if (f2.Extension.ToLower() == ".lanbedex" || f2.Extension.ToLower() == ".xunjie" || f2.Extension.ToLower() == ".xunjie1")
                        {
                            listAllPaths.Add(f2.FullName);
                        }
                    }
                }
            }
            folder = null;
            folderList = null;
        }

        /// <summary>
        /// Imports one lanbedex file: it parses the encrypted name, checks for duplicates, then adds
        /// the movie (if new) and a child row.
        /// </summary>
        private void importLanbeDexOneInfo(string filePath, object o)
        {
            // Shows the file being imported before any early return.
            moviePath = "正在导入：" + filePath;
            if (!File.Exists(filePath))
            {
                return;
            }
            // The encrypted full path is the SavePath value stored in the child table. The
            // duplicate check below compares against that same value.
            string shortFileName = panelDownLoad.Encrypt(filePath, FastMovie.sKey, FastMovie.sLV);
            string PartNumber = "";
            string randomNumber = "";
            string kzm = "";
            string movieID = getMovieID(filePath, out PartNumber, out randomNumber, out kzm);
            // A file whose encrypted path is already stored is skipped without any log line.
            if (isHaveFilePath(shortFileName, kzm))//如果数据是已经存在
            {
                return;
            }
            bool IsOkImportLanbeDex = false;//判断是否成功把片子导入了
            // Rejects ids of 30 characters or fewer. That includes the empty string getMovieID
            // returns when the decrypted name has 39 characters or fewer.
            if(movieID.Length > 30)
            {
                // The same movie and part number is already stored from another file. Both paths
                // and their sizes are logged and this file is not added.
                if (isHavePartnumber(movieID, PartNumber, kzm))//是否节点相同的文件
                {
                    long cFileSize = 0; long nFileSize = 0;
                    StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                    sw1.WriteLine(DateTime.Now.ToString() + "===================" + movieID + ":" + PartNumber + " 重复了：");
                    string repeatLanbedex = repeatPartnumber(movieID, PartNumber);
                    // getFileLength returns 0 for a missing path, so a missing stored file shows
                    // as size 0 in the log.
                    cFileSize = getFileLength (repeatLanbedex);
                    nFileSize = getFileLength (filePath);
                    sw1.WriteLine(repeatLanbedex + "=" + cFileSize.ToString());
                    sw1.WriteLine(filePath + "=" + nFileSize.ToString());
                    sw1.Flush();
                    sw1.Close();
                    return;
                }
                MovieInfo mv = new MovieInfo();
                DataTable mvInfo = null;
                // When the movie row already exists, the server lookup is skipped and only a child
                // row is added.
                if (!isHaveMovieID(movieID, kzm))//如果没有导入过资料
                {
                    try
                    {
                        connRemoting cr = new connRemoting(getMI2);
                        // getMI2 looks up by id alone, and the empty second argument is ignored.
                        IAsyncResult ar = cr.BeginInvoke(movieID, "", null, null);
                        if (ar.AsyncWaitHandle.WaitOne(60000, false))
                        {
                            mvInfo = cr.EndInvoke(ar);
                        }
                        else
                        {
                            // On timeout the lookup counts as "no data" and goes to the else
                            // branch below.
                            mvInfo = null;
                        }
                        ar = null;
                    }
                    catch { }
                    if (mvInfo != null && mvInfo.Rows.Count > 0)
                    {//有的情况下给电影设置值
                        if (sView != "1")
                        {
                            if (mvInfo.Rows[0]["IsDelete"].ToString() == "1")//如果是版权屏蔽的片子
                            {
                                // Blocked titles are recorded with the server's movie name, Type
                                // true, and the file path.
                                InsertToImportTable(movieID, mvInfo.Rows[0]["MovieName"].ToString(), true, filePath);
                                StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                                sw1.WriteLine(DateTime.Now.ToString() + " " + movieID + "===" + filePath + "【查版权】");
                                sw1.Flush();
                                sw1.Close();
                                return;
                            }
                        }
                        // The id parsed from the file name is used rather than the server's Id
                        // column.
                        mv.MovieId = movieID;
                        mv.MovieAreaId = Convert.ToInt32(mvInfo.Rows[0]["MovieAreaId"]);
                        mv.MovieBrief = mvInfo.Rows[0]["MovieBrief"].ToString();
                        mv.MovieClassId = Convert.ToInt32(mvInfo.Rows[0]["MovieClassId1"]);
                        mv.MovieDefinition = mvInfo.Rows[0]["MovieDefinition"].ToString();
                        mv.MovieDirector = mvInfo.Rows[0]["MovieDirector"].ToString();
                        mv.MovieJoinTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        mv.MovieLanguageId = Convert.ToInt32(mvInfo.Rows[0]["MovieLanguageId"]);
                        mv.MovieName = mvInfo.Rows[0]["MovieName"].ToString();
                        mv.MovieClassID1 = Convert.ToInt32(mvInfo.Rows[0]["MovieClassId"]);
                        mv.MovieOtherName = mvInfo.Rows[0]["MovieOtherName"].ToString();
                        mv.MoviePlacard = mvInfo.Rows[0]["MoviePlacard"].ToString();
                        mv.MoviePlayer = mvInfo.Rows[0]["MoviePlayer"].ToString();
                        mv.MovieRecommendLevel = Convert.ToInt32(mvInfo.Rows[0]["MovieRecommendLevel"]);
                        mv.MovieSize = Convert.ToDecimal(mvInfo.Rows[0]["MovieSize"]);
                        mv.MovieSN = Convert.ToInt32(mvInfo.Rows[0]["MovieSN"]);
                        mv.FromClient = true;
                        mv.MovieAge = Convert.ToInt32(mvInfo.Rows[0]["MovieAge"]);
                        mv.AlbumIDs = mvInfo.Rows[0]["albumIDs"].ToString();

                        mv.Tags = mvInfo.Rows[0]["tags"].ToString();
                        mv.TagsTime = mvInfo.Rows[0]["tagstime"].ToString();
                        //处理图片
                        try
                        {
                            string tempPath = ".jpg";
                            byte[] picBytes = null;
                            try
                            {
                                connRemotingPic crp = new connRemotingPic(getMPIC);
                                IAsyncResult arp = crp.BeginInvoke(mv.MoviePlacard, null, null);
                                if (arp.AsyncWaitHandle.WaitOne(60000, false))
                                {
                                    picBytes = crp.EndInvoke(arp);
                                }
                                else
                                {
                                    picBytes = null;
                                }
                                arp = null;
                            }
                            catch (Exception ex)
                            {
                                StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                                sw1.WriteLine(DateTime.Now.ToString() + " 获取图片出错：" + ex.Message);
                                sw1.Flush();
                                sw1.Close();
                            }

                            if (picBytes != null)
                            {
                                string pic1 = picPath;
                                string mvid = movieID;
                                string newPath = MhPublic.GetWebSitePath() + "\\FastMovieWebSite\\Pic";//图片保存路径
                                if (!Directory.Exists(newPath))
                                    Directory.CreateDirectory(newPath);
                                // The poster is named after the movie id parsed from the file
                                // name. The rules match the folder import: an existing poster file
                                // is reused.
                                string p = Path.Combine(newPath, mvid + tempPath);//图片保存绝对路径
                                if (!File.Exists(p))//如果文件不存在
                                {
                                    if (pic1.Trim().Length > 0 && picBytes != null)
                                    {
                                        using (FileStream stream = new FileStream(p, FileMode.Create))
                                        {
                                            stream.Write(picBytes, 0, picBytes.Length);
                                        }
                                        mv.MoviePlacard = p;//下载发布成功
                                    }
                                    else
                                    {
                                        mv.MoviePlacard = p;
                                        StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                                        sw1.WriteLine(DateTime.Now.ToString() + " " + mv.MovieId + "-" + mv.MovieName + ":服务器无法找到图片");
                                        sw1.Flush();
                                        sw1.Close();
                                    }
                                }
                                else//如果图片已经存在
                                {
                                    mv.MoviePlacard = p;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                            sw1.WriteLine(DateTime.Now.ToString() + " " + mv.MovieId + "-" + mv.MovieName + "-保存图片出错:" + ex.Message);
                            sw1.Flush();
                            sw1.Close();
                            mv.MoviePlacard = string.Empty;//图片保存失败
                        }
                        // Only a successful insert into the table chosen by kzm lets the child row
                        // be added.
                        if (AddLocalMovieInfo(mv, kzm))
                        {
                            IsOkImportLanbeDex = true ;
                        }
                    }
                    else 
                    {
                        INotImport++;
                        // A lookup with no data is recorded under a fixed name. Because
                        // InsertToImportTable deduplicates by name, later misses add no further
                        // rows.
                        InsertToImportTable(movieID, "查资料失败", false, filePath);
                        StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                        sw1.WriteLine(DateTime.Now.ToString() + " " + movieID + "===" + filePath + "【没资料】");
                        sw1.Flush();
                        sw1.Close();
                    }
                }
                else//如果电影资料是已经存在的
                {
                    IsOkImportLanbeDex = true;
                }
                if (IsOkImportLanbeDex)//如果成功的导入XJ文件
                {
                    // The child row links this file to the movie. FileID comes from the download
                    // table when a row matches the movie id and part number, and is empty
                    // otherwise.
                    addChildMovieInfo(PartNumber, shortFileName, movieID, getFildID(movieID, PartNumber), randomNumber, kzm);
                }
            }
            else//如果movieID不合法
            {
                StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                // Reached for names that did not decrypt into a long enough id.
                sw1.WriteLine(DateTime.Now.ToString() + " " + movieID + "===" + filePath + "【movieID错误】");
                sw1.Flush();
                sw1.Close();
            }
        }

        /// <summary>
        /// 获得电影编号和PartNumber
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="PartNumber"></param>
        /// <returns></returns>
        public string getMovieID(string filePath, out string PartNumber ,out string randomNumber,out string kzm)
        {
            string movieID = "";
            PartNumber = "";
            randomNumber = "";
            // Keeps only the file name. For example, "D:\Dlanbedex\x\N.lanbedex" becomes
            // "N.lanbedex" and then kzm ".lanbedex".
            filePath = filePath.Substring(filePath.LastIndexOf('\\') + 1);
            kzm = filePath.Substring(filePath.LastIndexOf('.'));//.lanbedex1 || .lanbedex
            filePath = filePath.Remove(filePath.LastIndexOf('.'));
            // Only the part before the last dot is decrypted.
            filePath = panelDownLoad.Decrypt(filePath, FastMovie.sKey, FastMovie.sLV);
            // A decrypted text of 39 characters or fewer leaves every output empty except kzm. A
            // longer one loses its first two characters and is split on '|'. For example, two
            // leading characters, then "ID|P" yields movieID "ID" and PartNumber "P". A text
            // without '|' throws here, and the caller's per-item catch skips the file.
            if (filePath.Length > 39)
            {
                // A random number is produced only when parsing succeeds. It is stored with the
                // child row.
                randomNumber = getRadomNumber();
                filePath = filePath.Substring(2);
                movieID = filePath.Split('|')[0];
                PartNumber = filePath.Split('|')[1];
            }
            return movieID;
        }

        /// <summary>
        /// 查询数据库中是否已经存在次Movie资料
        /// </summary>
        /// <param name="movieID"></param>
        /// <returns>没有返回false,有返回true</returns>
        public  bool isHaveMovieID(string movieID,string kzm)
        {
            // The table name comes from getRightTable, so ".xunjie1" files are checked against
            // movie_m and all others against movie. Errors are not caught here.
            string sqlStr = string.Format("select count(MovieId) from {0} where MovieId=?MovieId", getRightTable(kzm, "m"));
            int n = Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString, sqlStr, new MySqlParameter("?MovieId", movieID)));
            if (n > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 查询数据库中是否已经存在文件路径
        /// </summary>
        /// <param name="dbFilePath"></param>
        /// <returns></returns>
        public  bool isHaveFilePath(string dbFilePath,string kzm)
        {
            // A database error returns false, so the file is then treated as not yet imported.
            try
            {
                string sqlStr = string.Format("select count(ChildMovieID) from {0} where SavePath=?SavePath", getRightTable(kzm, "cm"));
                int n = Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString, sqlStr, new MySqlParameter("?SavePath", dbFilePath)));
                if (n > 0)
                {
                    return true;
                }
            }
            catch 
            { }
            return false;
        }

        /// <summary>
        /// 添加本地电影资料(从服务器电影资料导入)
        /// </summary>
        /// <param name="mi"></param>
        public  bool AddLocalMovieInfo(MovieInfo mi,string kzm)
        {
            // Inserts one movie row into the table chosen by kzm, then increments the movie count
            // of each listed album. Any exception returns false, and the connection is closed in
            // finally either way.
            bool IsAdd = true;
            MySqlConnection conn = new MySqlConnection(connectionString);
            MySqlCommand command = new MySqlCommand();
            try
            {
                conn.Open();
                // There are 27 columns with 27 placeholders. The parameter array below must follow
                // the same order, since values are assigned by index.
                string tpSql = string.Format("insert into {0}"
                + "(MovieId,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,"
                + "MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,MoviePlacard,"
                + "Torrent,MovieSN,FromClient,FilePath,MovieAge,Recommended,ClassicFilms,HitCount,MonthHit,albumIDs,movieClassID1,tags,tagstime)"
                + "   values(?MovieId,?MovieName,?MovieOtherName,?MovieClassId,?MovieAreaId,"
                + "?MovieLanguageId,?MovieRecommendLevel,?MovieDirector,?MoviePlayer,?MovieDefinition,"
                + "?MovieBrief,?MovieSize,?MovieJoinTime,?MoviePlacard,?Torrent,"
                + "?MovieSN,?FromClient,?FilePath,?MovieAge,?Recommended,?ClassicFilms,?HitCount,?MonthHit,?albumIDs,?movieClassID1,?tags,?tagstime)",getRightTable(kzm,"m"));
                MySqlParameter[] pramMovie ={
                new MySqlParameter("?MovieId",MySqlDbType.VarChar,50),
                new MySqlParameter("?MovieName",MySqlDbType.VarChar,200),
                new MySqlParameter("?MovieOtherName",MySqlDbType.VarChar,200),
                new MySqlParameter("?MovieClassId",MySqlDbType.Int32),
                new MySqlParameter("?MovieAreaId",MySqlDbType.Int32),
                new MySqlParameter("?MovieLanguageId",MySqlDbType.Int32),
                new MySqlParameter("?MovieRecommendLevel",MySqlDbType.Int32),
                new MySqlParameter("?MovieDirector",MySqlDbType.VarChar,200),
                new MySqlParameter("?MoviePlayer",MySqlDbType.VarChar,400),
                new MySqlParameter("?MovieDefinition",MySqlDbType.VarChar,50),
                new MySqlParameter("?MovieBrief",MySqlDbType.Text),
                new MySqlParameter("?MovieSize",MySqlDbType.Int32),
                new MySqlParameter("?MovieJoinTime",MySqlDbType.DateTime),
                new MySqlParameter("?MoviePlacard",MySqlDbType.VarChar,500),
                new MySqlParameter("?Torrent",MySqlDbType.Blob),
                new MySqlParameter("?MovieSN",MySqlDbType.Int32),
                new MySqlParameter("?FromClient",MySqlDbType.Bit),
                new MySqlParameter("?FilePath",MySqlDbType.VarChar,200),
                new MySqlParameter("?MovieAge",MySqlDbType.Int32),
                new MySqlParameter("?Recommended",MySqlDbType.Bit),
                new MySqlParameter("?ClassicFilms",MySqlDbType.Bit),
                new MySqlParameter("?HitCount",MySqlDbType.Int32),
                new MySqlParameter("?MonthHit",MySqlDbType.Int32),
                new MySqlParameter("?albumIDs",MySqlDbType.VarChar,500),
                new MySqlParameter("?movieClassId1",MySqlDbType.Int32),
                new MySqlParameter("?tags",MySqlDbType.VarChar,500),
                new MySqlParameter("?tagstime",MySqlDbType.VarChar,50)
                };
                pramMovie[0].Value = mi.MovieId;
                pramMovie[1].Value = mi.MovieName;
                pramMovie[2].Value = mi.MovieOtherName;
                pramMovie[3].Value = mi.MovieClassId;
                pramMovie[4].Value = mi.MovieAreaId;
                pramMovie[5].Value = mi.MovieLanguageId;
                pramMovie[6].Value = mi.MovieRecommendLevel;
                pramMovie[7].Value = mi.MovieDirector;
                pramMovie[8].Value = mi.MoviePlayer;
                pramMovie[9].Value = mi.MovieDefinition;
                pramMovie[10].Value = mi.MovieBrief;
                pramMovie[11].Value = mi.MovieSize;
                pramMovie[12].Value = mi.MovieJoinTime;
                pramMovie[13].Value = mi.MoviePlacard;
                pramMovie[14].Value = mi.Torrent;
                pramMovie[15].Value = mi.MovieSN;
                pramMovie[16].Value = mi.FromClient;
                pramMovie[17].Value = mi.FilePath;
                pramMovie[18].Value = mi.MovieAge;
                pramMovie[19].Value = mi.Recommended;
                pramMovie[20].Value = mi.ClassicFilms;
                pramMovie[21].Value = mi.HitCount;
                pramMovie[22].Value = mi.MonthHit;
                pramMovie[23].Value = mi.AlbumIDs;
                pramMovie[24].Value = mi.MovieClassID1;
                pramMovie[25].Value = mi.Tags;
                // An empty TagsTime becomes "2000-01-01 00:00:00" before parsing. A non-empty text
                // that does not parse throws and makes the method return false.
                if(mi.TagsTime.ToString()=="")
                {
                    mi.TagsTime = "2000-01-01 00:00:00";
                }
                pramMovie[26].Value = Convert.ToDateTime(mi .TagsTime).ToString("yyyy-MM-dd HH:mm:ss");
                // Command is replaced here, so the instance created at the top is the one disposed
                // only if the method fails before this line.
                command = new MySqlCommand(tpSql, conn);
                if (pramMovie != null)
                {
                    foreach (MySqlParameter parameter in pramMovie)
                        command.Parameters.Add(parameter);
                }
                command.ExecuteNonQuery();
                string strAddFild = "";
                List<MySqlParameter> albumPrams = new List<MySqlParameter>();
                // Albums are updated only when the id list is longer than 35 characters. Empty
                // pieces from '|' splitting are skipped.
                if (mi.AlbumIDs.Length > 35)
                {
                    string[] albums = mi.AlbumIDs.Split('|');
                    // The update time is formatted into the SQL text. The album ids are passed as
                    // numbered parameters.
                    strAddFild = string.Format("update {1} set localUpdateTime='{0}',movieCount=movieCount+1 where", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), getRightTable(kzm, "album"));
                    int n = 0;
                    foreach (string s1 in albums)
                    {
                        if (s1 != "")
                        {
                            n++;
                            string albumPram = "?albumID" + n.ToString();
                            albumPrams.Add(new MySqlParameter(albumPram, s1));
                            // The first id is added twice. "A|B" builds "where albumID=?albumID1
                            // or albumID=?albumID1 or albumID=?albumID2", which matches the same
                            // rows as listing each id once.
                            if (n == 1)
                            {
                                strAddFild += " albumID=" + albumPram;
                            }
                            strAddFild += " or albumID=" + albumPram;
                        }
                    }
                }
                if (strAddFild != "")
                {
                    // Runs on the same open connection as the movie insert, after that insert
                    // succeeded.
                    command = new MySqlCommand(strAddFild, conn);
                    command.Parameters.AddRange(albumPrams.ToArray());
                    command.ExecuteNonQuery();
                }
            }
            catch
            {
                IsAdd = false;
            }
            finally
            {
                // Closes and disposes the connection on both success and failure.
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                command.Dispose();
            }
            return IsAdd;
        }

        public void addChildMovieInfo(string partnumber, string savePath, string movieID,
            string fileID, string randomNumber,string kzm)
        {
            try
            {
            // Part numbers are stored left-padded with spaces to 80 characters. isHavePartnumber
            // and repeatPartnumber pad the same way so their comparisons match. "7" becomes 79
            // spaces followed by "7".
            partnumber = partnumber.PadLeft(80, ' ');
            string sqlStr = "insert into {0}(PartNumber,SavePath,MovieID,FileID,randomNumber) values(?PartNumber,?SavePath,?MovieID,?FileID,?randomNumber)";
            sqlStr = string.Format(sqlStr, getRightTable(kzm,"cm"));
            // Insert errors are swallowed, so the caller cannot tell whether the child row was
            // written.
            MySqlHelper.ExecuteNonQuery(connectionString, sqlStr,
                new MySqlParameter("?PartNumber", partnumber),
                new MySqlParameter("?SavePath", savePath),
                new MySqlParameter("?MovieID", movieID),
                new MySqlParameter("?FileID", fileID),
                new MySqlParameter("?randomNumber", randomNumber));
            }
            catch 
            { }
        }
        /// <summary>
        /// 是否有节点相同文件
        /// </summary>
        /// <param name="movieID"></param>
        /// <param name="partNumber"></param>
        /// <returns></returns>
        public bool isHavePartnumber(string movieID, string partNumber,string kzm)
        {
            try
            {
                // Padded like the stored value so the equality test can match. Errors return
                // false.
                partNumber = partNumber.PadLeft(80, ' ');
                string sqlStr = string.Format("select count(*) from {0} where movieid=?movieid and PartNumber=?PartNumber", getRightTable(kzm, "cm"));
                int n = Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString, sqlStr,
                    new MySqlParameter("?movieid", movieID),
                    new MySqlParameter("?PartNumber", partNumber)));
                if (n > 0)
                {
                    return true;
                }
            }
            catch
            { }
            return false;
        }

        public string repeatPartnumber(string movieID, string partNumber) 
        {
            try
            {
                partNumber = partNumber.PadLeft(80, ' ');
                // Reads the first matching row from childMovie and decrypts its SavePath back to a
                // file path. Any error returns "".
                string sqlStr = "select SavePath from childMovie where movieid=?movieid and PartNumber=?PartNumber limit 1";
                string repeatF = Convert.ToString(MySqlHelper.ExecuteScalar(connectionString, sqlStr,
                    new MySqlParameter("?movieid", movieID),
                    new MySqlParameter("?PartNumber", partNumber)));
                repeatF = panelDownLoad.Decrypt(repeatF, FastMovie.sKey, FastMovie.sLV);
                return repeatF;
            }
            catch 
            {
                return "";
            }
        }
        /// <summary>
        /// 根据电影编号获得文件编号（多个电影使用一个迅捷文件时使用，由服务器编辑）
        /// </summary>
        /// <param name="movieID"></param>
        /// <param name="realname"></param>
        /// <returns></returns>
        public string getFildID(string movieID,string realname)
        {
            string fildid = "";
            try
            {
                // RealName is compared with the unpadded part number passed in by
                // importLanbeDexOneInfo.
                string sqlstr = "select * from downloadNew where MovieID=?MovieID and RealName=?RealName";
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, sqlstr,
                    new MySqlParameter("?MovieID", movieID),
                    new MySqlParameter("?RealName", realname)).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    fildid = dt.Rows[0]["FileID"].ToString();
                }
                else
                {
                    fildid = "";
                }
            }
            catch (Exception ex)
            {
                // The error log is opened by relative name, so it lands in the process's current
                // directory.
                StreamWriter sw = File.AppendText("DownloadError.log");
                sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "ImportItems.cs11111");
                sw.Close();
                fildid = "";
            }
            return fildid;
        }

        public static string getMySqlPort()
        {
            string port = "3308";//默认端口号
            string path="";
            // The service name is compared case-insensitively with every installed service.
            string mySqlServiceName = "XJMySQL";
            try
            {
                ServiceController[] services = ServiceController.GetServices();
                foreach (ServiceController s in services)
                {
                    if (s.ServiceName.ToLower() == mySqlServiceName.ToLower())
                    {
                        // The install path is read from the service's ImagePath value under the
                        // ControlSet001 key.
                        RegistryKey rk = Registry.LocalMachine.OpenSubKey("SYSTEM\\ControlSet001\\Services\\" + mySqlServiceName);
                        //获取注册表中服务程序安装路径
                        if (rk != null)
                        {
                            object o = rk.GetValue("ImagePath");
                            if (o != null)
                            {
                                path = o.ToString();
                                if (path != "")
                                {
                                    //获取my.ini配置文件所在路径的目录
                                    path = path.Remove(path.LastIndexOf('\\'));//去掉bin\mysqld-imnt.exe
                                    // Two path levels are cut. For example,
                                    // "\"C:\db\bin\mysqld.exe\"" becomes "\"C:\db\bin", then
                                    // "\"C:\db\", then "C:\db\my.ini" after the quotes are
                                    // stripped.
                                    path = path.Remove(path.LastIndexOf('\\') + 1);//去掉bin
                                    path += "my.ini";
                                    path = path.Replace("\"", "");
                                    //读取配置文件获取端口号
                                    port = ReadValue("client", "port", path);
                                }
                            }
                        }
                        // The search stops at the first matching service whether or not a path was
                        // found. A missing port key leaves port as "" rather than "3308".
                        break;
                    }
                }
            }
            catch { }
            return port;
        }
        public static string ReadValue(string section, string key, string sPath)
        {
            StringBuilder sb = new StringBuilder(255);
            // Values longer than the 255-character buffer are cut. A missing key yields the empty
            // default.
            GetPrivateProfileString(section, key, "", sb, 255, sPath);
            return sb.ToString();
        }
        private string getRadomNumber() 
        {
            // Next(1, 65535) returns a value from 1 to 65534 inclusive, returned as text.
            Random random = new Random();
            return random.Next(1, 65535).ToString();
        }
        /// <summary>
        /// 导入选择文件夹A\Xunje下的所有电影
        /// </summary>
        /// <param name="o"></param>
        private void importLanbeDexList(object o)
        {
            string picpath = "";
            int ienum = Convert.ToInt32(o);
            int start = 0;
            int end = 0;
            //批量添加
            int num = listAllPaths.Count;
            // Same slice arithmetic as importMovieList. Unlike that method, this worker does not
            // create or truncate its log at start.
            int avgNum = num / threadCount;
            start = (ienum + 1) * avgNum - avgNum;
            end = start + avgNum - 1;
            if (threadCount == ienum + 1)
            {
                end = num;
            }
            // First-writer check under the counter lock, the same as in importMovieList.
            lock (listAllNum_o)
            {
                if (!isGetAll)
                {
                    isGetAll = true;
                    listAllNum_ = num;
                }
            }
            try
            {
                for (int i = 0; i < num; i++)
                {
                    if (i >= start && i <= end)
                    {
                        lock (listAllNum_o)
                        {
                            listAllNum_--;
                        }
                        movieCountStr = listAllNum_.ToString();
                        try
                        {
                            picpath = listAllPaths[i];
                            // Paths that vanished since the scan are skipped but still counted
                            // off.
                            if (File.Exists(picpath))
                            {
                                importLanbeDexOneInfo(picpath, o);
                            }
                        }
                        catch { continue; }
                    }
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                // Only errors outside the per-item catch reach this log line.
                StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\" + o.ToString() + ".log");
                sw1.WriteLine(DateTime.Now.ToString() + " " + ex.Message);
                sw1.Flush();
                sw1.Close();
            }
            // Raised even after errors so timer1_Tick can see this worker as finished.
            threadb[Convert.ToInt32(o)] = true;
            Application.DoEvents();
        }

        private void moveTheCopyright(string oldCopyrightFilePath) 
        {
            try
            {
                // Moves the given file into the fixed folder in copyFilePath under its own name.
                // Any error, including an existing target, is ignored.
                string copyFilePath = @"e:\chabanquande\";
                string curfileName = oldCopyrightFilePath.Substring(oldCopyrightFilePath.LastIndexOf("\\") + 1);
                copyFilePath += curfileName;
                FileInfo fi = new FileInfo(oldCopyrightFilePath);
                fi.MoveTo(copyFilePath);
            }
            catch { }
        }

        private long getFileLength(string repeatFilePath) 
        {
            // Returns 0 for a missing file or any error.
            long fileLength = 0;
            try
            {
                FileInfo f = new FileInfo(repeatFilePath);
                if (f.Exists)
                {
                    fileLength = f.Length;
                }
            }
            catch { }
            return fileLength;
        }

        /// <summary>
        /// 根据后缀名判断导入到哪个表中
        /// </summary>
        /// <param name="kzm"></param>
        /// <returns></returns>
        private string getRightTable(string kzm, string whichTable) 
        {
            string rightTable = "";
            // Lowercased first, so ".XUNJIE1" with "cm" gives "childMovie_m". Other extensions get
            // the base tables, and an unknown whichTable gives "".
            kzm = kzm.ToLower();
            if (whichTable == "m")
            {
                if (kzm == ".xunjie1")
                {
                    rightTable = "movie_m";
                }
                else 
                {
                    rightTable = "movie";
                }
            }
            else if (whichTable == "cm")
            {
                if (kzm == ".xunjie1")
                {
                    rightTable = "childMovie_m";
                }
                else
                {
                    rightTable = "childMovie";
                }
            }
            else if (whichTable == "album")
            {
                if (kzm == ".xunjie1")
                {
                    rightTable = "album_m";
                }
                else
                {
                    rightTable = "album";
                }
            }
            return rightTable;
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. timer1 keeps the default interval, and txtBrowsePath is read-only.
        /// cmbThread's change handler, the click handlers and Load are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(importMovieInfo));
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbThread = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chbCheckExt = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnImportAll = new System.Windows.Forms.Button();
            this.btnImportFolder = new System.Windows.Forms.Button();
            this.btnImportOne = new System.Windows.Forms.Button();
            this.btnBrowsePath = new System.Windows.Forms.Button();
            this.txtBrowsePath = new System.Windows.Forms.TextBox();
            this.btnImportHistory = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblMoviePath = new System.Windows.Forms.Label();
            this.lblMovieCount = new System.Windows.Forms.Label();
            this.lblFolderInfo = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnOpenNotImportWindow = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.btnOpenImportLanbedexInfo = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.label1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(526, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "导入电影信息";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cmbThread);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.chbCheckExt);
            this.groupBox1.Controls.Add(this.checkBox1);
            this.groupBox1.Controls.Add(this.btnCancel);
            this.groupBox1.Controls.Add(this.btnImportAll);
            this.groupBox1.Controls.Add(this.btnImportFolder);
            this.groupBox1.Controls.Add(this.btnImportOne);
            this.groupBox1.Controls.Add(this.btnBrowsePath);
            this.groupBox1.Controls.Add(this.txtBrowsePath);
            this.groupBox1.Location = new System.Drawing.Point(20, 42);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(481, 127);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "选择设置";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(432, 55);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 11;
            this.label4.Text = "个线程";
            // 
            // cmbThread
            // 
            this.cmbThread.FormattingEnabled = true;
            this.cmbThread.Location = new System.Drawing.Point(388, 51);
            this.cmbThread.Name = "cmbThread";
            this.cmbThread.Size = new System.Drawing.Size(40, 20);
            this.cmbThread.TabIndex = 10;
            this.cmbThread.SelectedIndexChanged += new System.EventHandler(this.cmbThread_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(358, 54);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 9;
            this.label3.Text = "开启";
            // 
            // chbCheckExt
            // 
            this.chbCheckExt.Location = new System.Drawing.Point(19, 100);
            this.chbCheckExt.Name = "chbCheckExt";
            this.chbCheckExt.Size = new System.Drawing.Size(456, 21);
            this.chbCheckExt.TabIndex = 8;
            this.chbCheckExt.Text = "自动把影片改成正确的格式,防止播放器因格式不对,无法正常播放";
            this.chbCheckExt.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(19, 77);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(456, 21);
            this.checkBox1.TabIndex = 6;
            this.checkBox1.Text = "服务器没有对应资料仍然导入本地数据库手动修改资料[会导入到其他这个类别]";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(277, 48);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnImportAll
            // 
            this.btnImportAll.Location = new System.Drawing.Point(193, 48);
            this.btnImportAll.Name = "btnImportAll";
            this.btnImportAll.Size = new System.Drawing.Size(75, 23);
            this.btnImportAll.TabIndex = 4;
            this.btnImportAll.Text = "全部导入";
            this.btnImportAll.UseVisualStyleBackColor = true;
            this.btnImportAll.Click += new System.EventHandler(this.btnImportAll_Click);
            // 
            // btnImportFolder
            // 
            this.btnImportFolder.Location = new System.Drawing.Point(107, 48);
            this.btnImportFolder.Name = "btnImportFolder";
            this.btnImportFolder.Size = new System.Drawing.Size(75, 23);
            this.btnImportFolder.TabIndex = 3;
            this.btnImportFolder.Text = "批量导入";
            this.btnImportFolder.UseVisualStyleBackColor = true;
            this.btnImportFolder.Click += new System.EventHandler(this.btnImportFolder_Click);
            // 
            // btnImportOne
            // 
            this.btnImportOne.Location = new System.Drawing.Point(21, 48);
            this.btnImportOne.Name = "btnImportOne";
            this.btnImportOne.Size = new System.Drawing.Size(75, 23);
            this.btnImportOne.TabIndex = 2;
            this.btnImportOne.Text = "单片导入";
            this.btnImportOne.UseVisualStyleBackColor = true;
            this.btnImportOne.Click += new System.EventHandler(this.btnImportOne_Click);
            // 
            // btnBrowsePath
            // 
            this.btnBrowsePath.Location = new System.Drawing.Point(410, 18);
            this.btnBrowsePath.Name = "btnBrowsePath";
            this.btnBrowsePath.Size = new System.Drawing.Size(56, 23);
            this.btnBrowsePath.TabIndex = 1;
            this.btnBrowsePath.Text = "浏览";
            this.btnBrowsePath.UseVisualStyleBackColor = true;
            this.btnBrowsePath.Click += new System.EventHandler(this.btnBrowsePath_Click);
            // 
            // txtBrowsePath
            // 
            this.txtBrowsePath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtBrowsePath.Location = new System.Drawing.Point(21, 20);
            this.txtBrowsePath.Name = "txtBrowsePath";
            this.txtBrowsePath.ReadOnly = true;
            this.txtBrowsePath.Size = new System.Drawing.Size(383, 21);
            this.txtBrowsePath.TabIndex = 0;
            // 
            // btnImportHistory
            // 
            this.btnImportHistory.Location = new System.Drawing.Point(373, 441);
            this.btnImportHistory.Name = "btnImportHistory";
            this.btnImportHistory.Size = new System.Drawing.Size(75, 23);
            this.btnImportHistory.TabIndex = 7;
            this.btnImportHistory.Text = "导入记录";
            this.btnImportHistory.UseVisualStyleBackColor = true;
            this.btnImportHistory.Click += new System.EventHandler(this.btnImportHistory_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblMoviePath);
            this.groupBox2.Controls.Add(this.lblMovieCount);
            this.groupBox2.Controls.Add(this.lblFolderInfo);
            this.groupBox2.Location = new System.Drawing.Point(20, 177);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(481, 84);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "导入信息";
            // 
            // lblMoviePath
            // 
            this.lblMoviePath.AutoSize = true;
            this.lblMoviePath.Location = new System.Drawing.Point(21, 53);
            this.lblMoviePath.Name = "lblMoviePath";
            this.lblMoviePath.Size = new System.Drawing.Size(113, 12);
            this.lblMoviePath.TabIndex = 2;
            this.lblMoviePath.Text = "正在导入的电影信息";
            // 
            // lblMovieCount
            // 
            this.lblMovieCount.AutoSize = true;
            this.lblMovieCount.Location = new System.Drawing.Point(413, 25);
            this.lblMovieCount.Name = "lblMovieCount";
            this.lblMovieCount.Size = new System.Drawing.Size(53, 12);
            this.lblMovieCount.TabIndex = 1;
            this.lblMovieCount.Text = "剩余个数";
            // 
            // lblFolderInfo
            // 
            this.lblFolderInfo.AutoSize = true;
            this.lblFolderInfo.Location = new System.Drawing.Point(21, 25);
            this.lblFolderInfo.Name = "lblFolderInfo";
            this.lblFolderInfo.Size = new System.Drawing.Size(173, 12);
            this.lblFolderInfo.TabIndex = 0;
            this.lblFolderInfo.Text = "正在导入的类型文件夹显示信息";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            this.groupBox3.Location = new System.Drawing.Point(20, 298);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(481, 143);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "特别说明";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.label2.Location = new System.Drawing.Point(21, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(441, 107);
            this.label2.TabIndex = 0;
            this.label2.Text = resources.GetString("label2.Text");
            // 
            // btnOpenNotImportWindow
            // 
            this.btnOpenNotImportWindow.Location = new System.Drawing.Point(20, 269);
            this.btnOpenNotImportWindow.Name = "btnOpenNotImportWindow";
            this.btnOpenNotImportWindow.Size = new System.Drawing.Size(220, 23);
            this.btnOpenNotImportWindow.TabIndex = 4;
            this.btnOpenNotImportWindow.Text = "查看未导入信息";
            this.btnOpenNotImportWindow.UseVisualStyleBackColor = true;
            this.btnOpenNotImportWindow.Click += new System.EventHandler(this.btnOpenNotImportWindow_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // btnOpenImportLanbedexInfo
            // 
            this.btnOpenImportLanbedexInfo.Location = new System.Drawing.Point(256, 269);
            this.btnOpenImportLanbedexInfo.Name = "btnOpenImportLanbedexInfo";
            this.btnOpenImportLanbedexInfo.Size = new System.Drawing.Size(245, 23);
            this.btnOpenImportLanbedexInfo.TabIndex = 8;
            this.btnOpenImportLanbedexInfo.Text = "导入(驱动器号+lanbedex)文件夹中的电影";
            this.btnOpenImportLanbedexInfo.UseVisualStyleBackColor = true;
            this.btnOpenImportLanbedexInfo.Click += new System.EventHandler(this.btnOpenImportLanbedexInfo_Click);
            // 
            // importMovieInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnOpenImportLanbedexInfo);
            this.Controls.Add(this.btnOpenNotImportWindow);
            this.Controls.Add(this.btnImportHistory);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Name = "importMovieInfo";
            this.Size = new System.Drawing.Size(526, 464);
            this.Load += new System.EventHandler(this.importMovieInfo_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtBrowsePath;
        private System.Windows.Forms.Button btnBrowsePath;
        /// <summary>
        /// When checked, folders without server data are still imported with default values.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnImportAll;
        private System.Windows.Forms.Button btnImportFolder;
        private System.Windows.Forms.Button btnImportOne;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblMoviePath;
        private System.Windows.Forms.Label lblMovieCount;
        private System.Windows.Forms.Label lblFolderInfo;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnOpenNotImportWindow;
        /// <summary>
        /// Ticks drive the label updates and completion checks for every import mode.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button btnImportHistory;
        /// <summary>
        /// When checked, an import turns on bRenameExt so movie files whose extension differs from
        /// their real type are renamed.
        /// </summary>
        private System.Windows.Forms.CheckBox chbCheckExt;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbThread;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnOpenImportLanbedexInfo;
    }
}
