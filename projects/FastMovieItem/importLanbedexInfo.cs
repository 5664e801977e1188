/*
 * Imports movie records for encrypted video files on local drives into a local MySQL database,
 * fetching each unknown movie's metadata and poster from a .NET Remoting server. A scan fills
 * listAllPaths, either from one chosen folder or from a fixed-named folder on every drive. Up to
 * ten worker threads then each take a contiguous slice of that list and run importOneInfo per
 * file. Workers publish progress through shared string fields and a shared remaining-count. timer1
 * copies those to the labels and detects completion once the count is zero and every worker has
 * set its threadb flag. A movie row is written once per movie ID, and a childMovie row once per
 * distinct encrypted file path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using MySql.Data.MySqlClient;
using Obdeza.Remoting;
using ImportProgram;
using System.Security.Cryptography;
using System.DirectoryServices;
using System.Runtime.InteropServices;

using System.Data;
namespace FastMovieItem
{
    /// <summary>
    /// 导入xunje源电影信息
    /// </summary>
    public partial class importLanbedexInfo : Form
    {

        //未导入的电影数
        private int INotImport = 0;
        //是否联合导入
        private bool isJointImport = false;

        //MySql端口
        private string port = "3308";
        //数据库连接字符串
        private string connectionString = FastMovie.connectionString;
        //远程连接字符串
        private string tcpUrld = FastMovie.TcpUrld;
        //电影图片存放地址
        private string picPath = FastMovie.Pic.Trim();

        /// <summary>
        /// Status text for lblFolderInfo; written by the scan methods and reSetLblInfo, and only
        /// shown when timer1 ticks.
        /// </summary>
        private string folderPath = "";
        /// <summary>
        /// Remaining-file count as text for lblMovieCount, rewritten by each worker after it
        /// decrements listAllNum_.
        /// </summary>
        private string movieCountStr = "";

        /// <summary>
        /// Current file text for lblMoviePath, set at the start of every importOneInfo call from
        /// whichever thread runs it.
        /// </summary>
        private string moviePath = "";


        //标识是否都已导入
        bool b = false;

        /// <summary>
        /// Never assigned in the methods shown here; btnCancel_Click aborts it only when it is
        /// non-null and alive.
        /// </summary>
        Thread t = null;

        //10个上传线程
        Thread[] ths = new Thread[10];
        //标识线程是否导入完
        bool[] threadb = new bool[10];

        //导入数据库关键信息
        string[] threads = new string[10];

        //获取磁盘下全部视频信息
        List<string> listAllPaths = new List<string>();
        //线程个数
        int threadCount = 10;
        //需导入个数
        int listAllNum_ = 0;
        /// <summary>
        /// Boxed object used as the lock that guards the decrements of listAllNum_ across worker
        /// threads.
        /// </summary>
        object listAllNum_o = 0;
        /// <summary>
        /// Reset to false before each scan so that the first worker to start copies the list size
        /// into listAllNum_.
        /// </summary>
        bool isGetAll = false;

        /// <summary>
        /// A standalone import. The MySQL port found in the local service's my.ini is appended to
        /// the shared connection string, so every query in this form uses that port.
        /// </summary>
        public importLanbedexInfo()
        {
            // Starting at zero means the not-imported window opens at the end only if a remote
            // lookup in this run times out.
            INotImport = 0;
            InitializeComponent();
            port = getMySqlPort();
            connectionString += ";port=" + port;
        }

        /// <summary>
        /// A joint import that carries over a count of movies already not imported. isJointImport
        /// makes the Load handler start a full import at once, so the form runs without user input.
        /// </summary>
        public importLanbedexInfo(int ini)
        {
            // Adds to the timeout count kept during this run; a value above zero at completion
            // opens NotIntroductioned instead of the done message.
            INotImport = ini;
            isJointImport = true;
            InitializeComponent();
            port = getMySqlPort();
            connectionString += ";port=" + port;
        }


        /// <summary>
        /// Fills the read-only path box from a folder picker; Cancel leaves the previous path
        /// unchanged.
        /// </summary>
        private void btnBrowsePath_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                DialogResult dr = fbd.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    txtBrowsePath.Text = fbd.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("选择路径出错，出错信息：" + ex.Message);
            }
        }

        /// <summary>
        /// Imports the single file named in the path box on the UI thread, so timer1 ticks cannot
        /// update the labels until importOneInfo returns.
        /// </summary>
        private void btnImportOne_Click(object sender, EventArgs e)
        {
            if (txtBrowsePath.Text == null || txtBrowsePath.Text == "")
            {
                MessageBox.Show("请先选择电影路径！");
                return;
            }

            timer1.Enabled = true;
            b = false;

            // File.CreateText truncates the shared log, so this start line replaces any earlier
            // content of 导入记录.log.
            using (StreamWriter sw = File.CreateText(Application.StartupPath + @"\导入记录.log"))
            {
                sw.WriteLine(DateTime.Now.ToString() + " 单片导入\"" + txtBrowsePath.Text + "\"开始===============================================");
                sw.Flush();
                sw.Close();
            }
            // "0" is only used to name the log file for picture errors, so single-file errors go
            // to 0.log, the same file worker 0 uses.
            importOneInfo(txtBrowsePath.Text, "0");
            // Setting b and clearing the status strings before stopping the timer leaves the
            // labels at their defaults on the next batch start.
            b = true;
            reSetLblInfo();
            MessageBox.Show("导入完毕!");
            timer1.Enabled = false;
        }
        /// <summary>
        /// 导入单个电影
        /// </summary>
        /// <param name="filePath"></param>
        private void importOneInfo(string filePath, object o)
        {
            // Rest of the method: skip missing files and paths already recorded; parse the movie
            // ID and part number from the decrypted file name. If the movie is new, pull metadata
            // and a poster from the remote server and insert a movie row; then add the childMovie
            // row for this file. Any early return leaves both tables untouched.
            moviePath = "正在导入：" + filePath;

            if (!File.Exists(filePath))
            {
                return;
            }

            // Paths are stored encrypted, so the duplicate check and the later childMovie insert
            // both use this encrypted form, not the plain path.
            string dbFilePath = panelDownLoad.Encrypt(filePath, FastMovie.sKey, FastMovie.sLV);
            //是否已存在该数据
            if (isHaveFilePath(dbFilePath))
            {
                return;
            }

            string PartNumber = "";
            string randomNumber = "";
            // An empty ID comes back when the decrypted name is 39 characters or shorter; the
            // length test below then skips the file with nothing written.
            string movieID = getMovieID(filePath, out PartNumber, out randomNumber);





            // Set only when the movie row exists or was just inserted, so a childMovie row never
            // points at a movie that is not in the local table.
            bool canAddCPartnumber = false;

            if (movieID.Length > 30)
            {

                // Another file already supplied this part of the movie, so this file adds nothing.
                if (isHavePartnumber(movieID, PartNumber))
                {
                    return;
                }

                MovieInfo mi = new MovieInfo();
                DataTable dt = null;
                if (!isHaveMovieID(movieID))
                {
                    try
                    {
                        // The remote call runs through the delegate's BeginInvoke so that WaitOne
                        // can cap it at 60000 ms. On timeout the result is dropped and INotImport
                        // counts the movie as not imported. Any exception, including one rethrown
                        // by EndInvoke, is swallowed and leaves dt null.
                        connRemoting cr = new connRemoting(getMI);
                        IAsyncResult ar = cr.BeginInvoke(movieID, null, null);
                        if (ar.AsyncWaitHandle.WaitOne(60000, false))
                        {
                            dt = cr.EndInvoke(ar);
                        }
                        else
                        {
                            dt = null;
                            INotImport++;
                        }
                        ar = null;
                    }
                    catch
                    { }

                    // A null or empty table (remote failure, timeout, unknown ID) skips the
                    // insert. canAddCPartnumber stays false, so no child row is written either.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        mi.MovieId = movieID;
                        mi.MovieAreaId = Convert.ToInt32(dt.Rows[0]["MovieAreaId"]);
                        mi.MovieBrief = dt.Rows[0]["MovieBrief"].ToString();
                        mi.MovieClassId = Convert.ToInt32(dt.Rows[0]["MovieClassId1"]);
                        mi.MovieDefinition = dt.Rows[0]["MovieDefinition"].ToString();
                        mi.MovieDirector = dt.Rows[0]["MovieDirector"].ToString();
                        // The join time is the local import time in the yyyy-MM-dd HH:mm:ss form,
                        // not a value from the server.
                        mi.MovieJoinTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        mi.MovieLanguageId = Convert.ToInt32(dt.Rows[0]["MovieLanguageId"]);
                        mi.MovieName = dt.Rows[0]["MovieName"].ToString();
                        mi.MovieClassID1 = Convert.ToInt32(dt.Rows[0]["MovieClassId"]);
                        mi.MovieOtherName = dt.Rows[0]["MovieOtherName"].ToString();
                        mi.MoviePlacard = dt.Rows[0]["MoviePlacard"].ToString();
                        mi.MoviePlayer = dt.Rows[0]["MoviePlayer"].ToString();
                        mi.MovieRecommendLevel = Convert.ToInt32(dt.Rows[0]["MovieRecommendLevel"]);
                        mi.MovieSize = Convert.ToDecimal(dt.Rows[0]["MovieSize"]);
                        mi.MovieSN = Convert.ToInt32(dt.Rows[0]["MovieSN"]);
                        // Marks the row as created by this client import rather than entered
                        // elsewhere.
                        mi.FromClient = true;

                        mi.MovieAge = Convert.ToInt32(dt.Rows[0]["MovieAge"]);
                        mi.AlbumIDs = dt.Rows[0]["albumIDs"].ToString();
                        mi.Tags = dt.Rows[0]["tags"].ToString();
                        mi.TagsTime = dt.Rows[0]["tagstime"].ToString();

                        try
                        {
                            // Every poster is saved with .jpg, whatever format the server bytes
                            // are in.
                            string imageType = ".jpg";
                            byte[] f = null;
                            try
                            {
                                // The poster uses the same 60-second BeginInvoke/WaitOne pattern
                                // as the metadata. It sends the server-side placard value and
                                // expects the file's bytes back; a timeout or null result leaves
                                // MoviePlacard at the server value.
                                connRemotingPic crpic = new connRemotingPic(getMPIC);
                                IAsyncResult ar = crpic.BeginInvoke(mi.MoviePlacard, null, null);
                                if (ar.AsyncWaitHandle.WaitOne(60000, false))
                                {
                                    f = crpic.EndInvoke(ar);
                                }
                                else
                                {
                                    f = null;
                                }
                                ar = null;
                            }
                            catch (Exception ex)
                            {
                                // The log is named after the worker index passed as o (0.log to
                                // 9.log), so each thread writes mostly to its own file.
                                using (StreamWriter sw = File.AppendText(Application.StartupPath + @"\" + o.ToString() + ".log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + " 获取图片出错：" + ex.Message);
                                    sw.Flush();
                                    sw.Close();
                                }
                            }

                            if (f != null)
                            {
                                // The poster goes under the website's Pic folder, named by movie
                                // ID. For example, ID X gives "<site>\FastMovieWebSite\Pic\X.jpg".
                                // picPath is only checked for being non-empty and is not part of
                                // the path.
                                string dpic = picPath//电影图片存放地址
                                    , fname = movieID//电影ID为文件名
                                    //保存电影的绝对路径
                                    , pp = AppCode.MhPublic.GetWebSitePath() + @"\FastMovieWebSite\Pic";

                                //如果存放路径不存在，创建路径
                                if (!Directory.Exists(pp))
                                {
                                    Directory.CreateDirectory(pp);
                                }
                                //图片最终保存路径
                                string finalPath = Path.Combine(pp, fname + imageType);

                                // A poster saved by an earlier import of the same ID is kept and
                                // reused; it is not overwritten.
                                if (!File.Exists(finalPath))
                                {

                                    // With an empty picPath the bytes are not written, yet
                                    // MoviePlacard still points at finalPath and the case is
                                    // logged.
                                    if (dpic.Trim().Length > 0 && f != null)
                                    {
                                        using (FileStream fs = new FileStream(finalPath, FileMode.Create))
                                        {
                                            fs.Write(f, 0, f.Length);
                                        }

                                        mi.MoviePlacard = finalPath;
                                    }
                                    else
                                    {
                                        mi.MoviePlacard = finalPath;

                                        using (StreamWriter sw = File.AppendText(Application.StartupPath + @"\" + o.ToString() + ".log"))
                                        {
                                            sw.WriteLine(DateTime.Now.ToString() + " " + mi.MovieId + "-" + mi.MovieName + ":服务器无法找到图片");
                                            sw.Flush();
                                            sw.Close();
                                        }
                                    }
                                }
                                else//已存在图片信息
                                {
                                    mi.MoviePlacard = finalPath;
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            using (StreamWriter sw = File.AppendText(Application.StartupPath + @"\" + o.ToString() + ".log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + " " + mi.MovieId + "-" + mi.MovieName + "-保存图片出错:" + ex.Message);
                                sw.Flush();
                                sw.Close();
                            }
                            // Any failure while saving blanks the placard, so the movie row is
                            // still inserted, just without a poster path.
                            mi.MoviePlacard = string.Empty;
                        }

                        //添加电影信息到本地数据库
                        if (AddLocalMovieInfo(mi))
                        {
                            //只有当添加电影信息数据库成功后才向子表中添加数据
                            canAddCPartnumber = true;
                        }
                    }
                }
                else
                {
                    // The movie row already exists locally, so only the child row for this file is
                    // needed and no remote call is made.
                    canAddCPartnumber = true;
                }

                if (canAddCPartnumber)
                {
                    //添加子电影信息
                    addChildMovieInfo(PartNumber, dbFilePath, movieID, getFildID(movieID, PartNumber), randomNumber);
                }
            }

        }

        /// <summary>
        /// 添加未导入电影信息到数据库
        /// </summary>
        /// <param name="movieId">电影ID</param>
        /// <param name="movieName">电影名称</param>
        /// <param name="b">未导入类型：true为数据库已存在，json文件不存在；false为数据库不存在，json文件已存在</param>
        /// <param name="filePath">电影绝对路径</param>
        private void InsertToImportTable(string movieId, string movieName, bool b, string filePath)
        {
            // Records a movie that could not be imported, at most once per movie name. The count
            // query makes a repeated name a no-op; the Type bit keeps the meaning given in the
            // summary above. Errors are appended to 导入记录.log and not rethrown.
            try
            {
                string sql = "select count(id) from import where MovieName = ?MovieName";
                MySqlParameter[] param = {
									    new MySqlParameter("?MovieName",MySqlDbType.VarChar,200),
								    };
                param[0].Value = movieName;

                int count = Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString, sql, param));

                if (count <= 0)
                {
                    sql = "insert into import(MovieId,MovieName,Type,DirectoryPath) values(?MovieId,?MovieName,?Type,?DirectoryPath)";
                    MySqlParameter[] param2 = {
									   new MySqlParameter("?MovieId",MySqlDbType.VarChar,50),
									   new MySqlParameter("?MovieName",MySqlDbType.VarChar,200),
									   new MySqlParameter("?Type",MySqlDbType.Bit),
                                       new MySqlParameter("?DirectoryPath",MySqlDbType.VarChar,200),
								   };
                    param2[0].Value = movieId;
                    param2[1].Value = movieName;
                    param2[2].Value = b;
                    param2[3].Value = filePath;

                    MySqlHelper.ExecuteNonQuery(connectionString, sql, param2);
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + @"\导入记录.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " 存入未导入记录出错，出错信息" + ex.Message);
                    sw.Flush();
                    sw.Close();
                }
            }

        }




        /// <summary>
        /// 打开未导入电影窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpenNotImportWindow_Click(object sender, EventArgs e)
        {
            // Opens the not-imported list as a separate non-modal window.
            NotIntroductioned NoIn = new NotIntroductioned();
            NoIn.Show();
        }

        /// <summary>
        /// Batch-imports the chosen folder. The delegate's Invoke runs importFolder synchronously
        /// on the UI thread, so the scan blocks the form; the imports themselves run on the worker
        /// threads it starts.
        /// </summary>
        private void btnImportFolder_Click(object sender, EventArgs e)
        {
            if (txtBrowsePath.Text == null || txtBrowsePath.Text == "")
            {
                MessageBox.Show("请先选择电影路径！");
                return;
            }
            // Flags are cleared before the timer starts so that endThreads cannot see finished
            // flags left over from a previous run.
            b = false;
            setTFalse();
            timer1.Enabled = true;

            runImprotAll ri = new runImprotAll(importFolder);
            ri.Invoke();
        }

        /// <summary>
        /// 批量化导入
        /// </summary>
        private void importFolder()
        {
            // A new list per run; a previous run's paths are dropped, not merged.
            listAllPaths = new List<string>();
            isGetAll = false;
            folderPath = "正在批量导入：" + txtBrowsePath.Text;
            if (!Directory.Exists(txtBrowsePath.Text))
            {
                //参数有问题
                using (StreamWriter sw = File.AppendText(Application.StartupPath + @"\导入记录.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " \"" + txtBrowsePath.Text + "\"路径有问题");
                    sw.Flush();
                    sw.Close();

                }
            }
            else
            {
                // Gathers candidate files, then starts min(threadCount, file count) workers. When
                // the list is empty, the run ends at once with a message and no threads.
                if (Directory.Exists(txtBrowsePath.Text))
                {
                    importFolder(txtBrowsePath.Text);
                }

                int listAllNum = 0;

                if (listAllPaths != null && listAllPaths.Count > 0)
                {
                    listAllNum = listAllPaths.Count;

                    if (listAllNum < threadCount)
                    {
                        // The reduced threadCount stays in the field after this run. For example,
                        // with 3 files and 5 chosen threads, later runs also use 3 until the combo
                        // box changes again.
                        threadCount = listAllNum;
                    }


                    if (threadCount > 0)
                    {
                        ths = new Thread[threadCount];

                        for (int i = 0; i < threadCount; i++)
                        {
                            ths[i] = new Thread(new ParameterizedThreadStart(importMovieList));

                            // Each worker gets its index as the start argument. importMovieList
                            // uses it to pick its slice and to name its error log.
                            ths[i].Start(i);
                        }
                    }
                    else
                    {
                        MessageBox.Show("导入完!");
                        b = true;
                    }
                }
                else
                {
                    MessageBox.Show("导入完!");
                    b = true;
                }
            }
        }
        /// <summary>
        /// 获取所有下载视频
        /// </summary>
        /// <param name="classPath"></param>
        private void importFolder(string classPath)
        {
            // Collects files only from the immediate subfolders of classPath; files directly in
            // classPath and in deeper folders are ignored. Extension matching is exact and
            // case-sensitive: only ".lanbedex" or ".xunjie" are added.
            if (!Directory.Exists(classPath))
            {
                return;
            }

            DirectoryInfo d = new DirectoryInfo(classPath);
            DirectoryInfo[] dirs = d.GetDirectories();
            if (dirs.Length > 0)
            {
                foreach (DirectoryInfo dir in dirs)
                {
                    FileInfo[] file = dir.GetFiles();
                    foreach (FileInfo file2 in file)
                    {
                        if (file2.Extension == ".lanbedex" || file2.Extension == ".xunjie")
                        {
                            listAllPaths.Add(file2.FullName);
                        }
                    }
                }
            }
            d = null;
            dirs = null;
        }


        /// <summary>
        /// 全部导入
        /// </summary>
        private void importAll()
        {
            // Scans every logical drive except A:\ and B:\ for one folder named after the drive
            // letter. Matching files from all drives go into one list before any worker starts.
            listAllPaths = new List<string>();
            isGetAll = false;
            folderPath = "正在全部导入...";
            string txtStr = "";
            string[] drive = Directory.GetLogicalDrives();
            int listAllNum = 0;
            foreach (var strDrive in drive)
            {
                if (strDrive == "A:\\" || strDrive == "B:\\")
                {
                    continue;
                }

                if (strDrive != null)
                {
                    // The folder is the drive root plus its letter plus "lanbedex"; for example
                    // "D:\" gives "D:\Dlanbedex".
                    txtStr = strDrive + @"" + strDrive.Substring(0, 1) + @"lanbedex";
                    try
                    {
                        if (Directory.Exists(txtStr))
                        {
                            importFolder(txtStr);
                        }
                    }
                    catch
                    {
                        // A drive that throws (for example an unready removable drive) is skipped
                        // without stopping the scan.
                        continue;
                    }
                    // Keeps the form responsive between drives, since this scan runs on the UI
                    // thread.
                    Application.DoEvents();
                }
            }


            if (listAllPaths != null && listAllPaths.Count > 0)
            {
                listAllNum = listAllPaths.Count;
                if (listAllNum < threadCount)
                {
                    // Same trimming as in the folder import: never more workers than files, and
                    // the lowered count stays in threadCount.
                    threadCount = listAllNum;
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
                    MessageBox.Show("导入完!");
                    b = true;
                    reSetLblInfo();
                }
            }
            else
            {
                MessageBox.Show("导入完!");
                b = true;
                reSetLblInfo();
            }
        }

        /// <summary>
        /// Worker body. It handles a contiguous index range of listAllPaths and then sets its
        /// threadb flag for endThreads. The loop walks the whole list but skips indexes outside its
        /// range.
        /// </summary>
        private void importMovieList(object o)
        {
            string filePath = "";
            int i = Convert.ToInt32(o);

            int listAllNum = listAllPaths.Count;

            int m = 0;
            int n = 0;

            // Slice size is the integer quotient, and the last worker takes the remainder. For 10
            // files and 3 threads, j = 3: worker 0 gets 0..2, worker 1 gets 3..5, and worker 2
            // gets m = 6 and n = 10, so indexes 6..9.
            int j = listAllNum / threadCount;

            m = ((i + 1) * j) - j;

            n = m + j - 1;

            if (threadCount == i + 1)
            {
                // n is set to the list size, one past the last index; the num < listAllNum bound
                // keeps the real maximum at listAllNum - 1.
                n = listAllNum;
            }

            if (!isGetAll)
            {
                // Only the first worker to reach this seeds the shared remaining-count with the
                // full list size; the others skip it.
                isGetAll = true;
                listAllNum_ = listAllNum;
            }

            //只循环属于自己的部分
            try
            {
                for (int num = 0; num < listAllNum; num++)
                {
                    if (num < m || num > n)
                    {
                        Application.DoEvents();
                        continue;
                    }
                    lock (listAllNum_o)
                    {
                        // Decremented once per file in this worker's range, before the import
                        // runs. After every file is taken the count reaches zero, which timer1
                        // requires for completion.
                        listAllNum_--;
                    }
                    movieCountStr = listAllNum_ + "";
                    try
                    {
                        filePath = listAllPaths[num];
                        if (File.Exists(filePath))
                        {
                            importOneInfo(filePath, o);
                        }
                    }
                    catch (Exception exc)
                    {
                        // CreateText overwrites 导入记录.log, so this keeps only the latest per-file
                        // error. The trailing "1" separates it from the outer handler's "2".
                        using (StreamWriter sw = File.CreateText(Application.StartupPath + @"\导入记录.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + "：" + filePath + " " + exc.Message + "1");
                            sw.Flush();
                            sw.Close();
                        }

                        // One bad file is logged and skipped; the worker goes on with the rest of
                        // its range.
                        continue;
                    }
                    Application.DoEvents();
                }

            }
            catch (Exception exc)
            {
                using (StreamWriter sw = File.CreateText(Application.StartupPath + @"\导入记录.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "：" + filePath + " " + exc.Message + "2");
                    sw.Flush();
                    sw.Close();
                }

            }
            // Set on both normal and exceptional exit from the loop, so one failing worker does
            // not keep endThreads from returning true.
            threadb[i] = true;
            Application.DoEvents();
        }


        /// <summary>
        /// Runs on the UI thread. It copies the status strings written by the workers into the
        /// labels, then finishes the run once the remaining-count is zero and all workers have
        /// flagged completion.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                lblFolderInfo.Text = folderPath;
                lblMovieCount.Text = movieCountStr;
                lblMoviePath.Text = moviePath;

                if (listAllNum_ == 0 && endThreads())
                {
                    timer1.Enabled = false;

                    for (int i = 0; i < threadCount; i++)
                    {
                        // Clears only the first threadCount flags, the same range endThreads
                        // checks.
                        threadb[i] = false;
                    }

                    b = true;
                    // Called here to abort any worker still alive and mark the run finished; it
                    // also clears the status strings, which are then shown below.
                    btnCancel_Click(sender, e);
                    reSetLblInfo();
                    lblFolderInfo.Text = folderPath;
                    lblMovieCount.Text = movieCountStr;
                    lblMoviePath.Text = moviePath;
                    // INotImport counts only remote metadata lookups that timed out, so a run with
                    // none ends with a plain message.
                    if (INotImport > 0)
                    {
                        NotIntroductioned NoIn = new NotIntroductioned(true);
                        NoIn.Show();
                    }
                    else
                    {
                        MessageBox.Show("导入完毕!");
                    }
                }

            }
            catch
            {
                // CreateText replaces the log contents with this single line.
                using (StreamWriter sw = File.CreateText(Application.StartupPath + @"\导入记录.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " timer_lbl显示出错!");
                    sw.Flush();
                    sw.Close();
                }
            }

        }


        /// <summary>
        /// Matches getMI so it can be called through BeginInvoke/EndInvoke with a timeout.
        /// </summary>
        private delegate DataTable connRemoting(string movieID);

        /// <summary>
        /// Matches getMPIC for the same timeout pattern on poster downloads.
        /// </summary>
        private delegate byte[] connRemotingPic(string moviePic);



        /// <summary>
        /// Starts a full-drive import. isJointImport is cleared so a later Load cannot trigger it
        /// again. importAll is invoked synchronously on the UI thread; only its worker threads run
        /// in the background.
        /// </summary>
        private void btnImportAll_Click(object sender, EventArgs e)
        {
            b = false;
            isJointImport = false;
            setTFalse();
            timer1.Enabled = true;
            runImprotAll ri = new runImprotAll(importAll);
            ri.Invoke();
        }



        /// <summary>
        /// Parameterless delegate used to call importAll and importFolder.
        /// </summary>
        private delegate void runImprotAll();


        /// <summary>
        /// Aborts every live worker in the first threadCount slots and nulls its slot, then also
        /// aborts t if it is running. Errors on single threads and in the method as a whole are
        /// swallowed. It is also called by timer1 on normal completion.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {

            try
            {
                for (int i = 0; i < threadCount; i++)
                {
                    try
                    {
                        if (ths[i] != null)
                        {
                            if (ths[i].IsAlive)
                            {
                                ths[i].Abort();
                                ths[i] = null;
                            }
                        }
                    }
                    catch
                    {
                    }
                }


                if (t != null)
                {
                    if (t.IsAlive)
                    {
                        t.Abort();
                    }
                }

                reSetLblInfo();
                b = true;
            }
            catch
            { }
        }
        /// <summary>
        /// 重置lbl文本显示值
        /// </summary>
        private void reSetLblInfo()
        {
            // Restores the default label texts; they reach the labels only on the next timer tick
            // or when timer1_Tick copies them directly.
            folderPath = "导入操作信息";
            movieCountStr = "剩余个数";
            moviePath = "正在导入的电影信息";
        }


        /// <summary>
        /// Switches the three import buttons and the thread selector together.
        /// </summary>
        private void setBtnEnabled(bool b)
        {
            btnImportAll.Enabled = b;
            btnImportFolder.Enabled = b;
            btnImportOne.Enabled = b;
            cmbThread.Enabled = b;
        }


        /// <summary>
        /// 获得电影信息
        /// </summary>
        /// <param name="movieID"></param>
        /// <returns></returns>
        private DataTable getMI(string movieID)
        {
            // Creates a Remoting proxy for Hello at tcpUrld and returns the first table of the
            // reply. Any exception, such as an unreachable server, becomes null, which
            // importOneInfo treats as no data.
            try
            {
                Hello hello = (Hello)Activator.GetObject(typeof(Hello), tcpUrld);
                return hello.returnMovieInfod(movieID).Tables[0];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获得电影图片
        /// </summary>
        /// <param name="mPic"></param>
        /// <returns></returns>
        private byte[] getMPIC(string mPic)
        {
            try
            {
                // Same proxy set-up as getMI; returns the poster bytes, or null on any exception.
                Hello hello = (Hello)Activator.GetObject(typeof(Hello), tcpUrld);
                return hello.GetFile(mPic);
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// True only when each of the first threadCount completion flags is set. For example, with
        /// threadCount 3 and flags [true, true, false], num is 2 and the result is false.
        /// </summary>
        private bool endThreads()
        {
            int num = 0;
            for (int i = 0; i < threadCount; i++)
            {
                if (threadb[i])
                {
                    num++;
                }
            }
            if (num == threadCount)
            {
                return true;
            }
            else
                return false;
        }

        private void setTFalse()
        {
            // Clears all ten slots, not just threadCount, so no stale flag survives a change in
            // thread count.
            for (int i = 0; i < 10; i++)
            {
                threadb[i] = false;
            }
        }

        private void importMovieInfo_Load(object sender, EventArgs e)
        {
            try
            {
                // Fills the selector with 1 to 10. SelectedIndex 4 fires
                // cmbThread_SelectedIndexChanged, which sets threadCount to 5 before any import
                // can start.
                cmbThread.Items.Clear();
                for (int i = 1; i < 11; i++)
                {
                    cmbThread.Items.Add(i);
                }
                cmbThread.SelectedIndex = 4;

                // A joint import starts itself as soon as the form loads.
                if (isJointImport)
                {
                    btnImportAll_Click(sender, e);
                }
            }
            catch
            { }
        }

        private void cmbThread_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0..9 maps to 1..10 threads, matching the size of threadb.
            threadCount = cmbThread.SelectedIndex + 1;
        }
        #region 公共函数


        /// <summary>
        /// 获取电影ID
        /// </summary>
        /// <param name="filePath">电影绝对路径</param>
        /// <returns></returns>
        string getMovieID(string filePath, out string PartNumber, out string randomNumber)
        {
            // Reads the movie ID and part number from an encrypted file name. The directory part
            // and the last extension are removed, and the rest is decrypted. A decrypted name over
            // 39 characters loses its first 2 characters and is split on '|': field 0 is the ID
            // and field 1 the part number. Shorter names give empty strings for all three outputs.
            string movieId = "";
            PartNumber = "";
            randomNumber = "";

            //获取文件名
            filePath = filePath.Substring(filePath.LastIndexOf('\\') + 1);
            //去除扩展名
            filePath = filePath.Remove(filePath.LastIndexOf('.'));
            //解密文件名
            filePath = panelDownLoad.Decrypt(filePath, FastMovie.sKey, FastMovie.sLV);
            if (filePath.Length > 39)
            {
                // The random number is drawn only for names that parse, and is stored with the
                // child row.
                randomNumber = getRadomNumber();

                filePath = filePath.Substring(2);
                movieId = filePath.Split('|')[0];
                PartNumber = filePath.Split('|')[1];
            }

            return movieId;
        }

        /// <summary>
        /// 是否存在该电影ID
        /// </summary>
        /// <param name="movieID"></param>
        /// <returns></returns>
        private bool isHaveMovieID(string movieID)
        {
            // True when the local movie table already holds this ID, which lets importOneInfo skip
            // the remote lookup.
            string sql = "select count(MovieId) from movie where MovieId=?MovieId";
            MySqlParameter[] param = { new MySqlParameter("?MovieId", movieID) };
            int count = Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString, sql, param));
            if (count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 是否存在该子电影路径
        /// </summary>
        /// <param name="dbFilePath">子电影绝对路径</param>
        /// <returns></returns>
        private bool isHaveFilePath(string dbFilePath)
        {

            // Matches on the encrypted path, so the same file imported again is recognised before
            // any parsing or remote work.
            string sql = "select count(ChildMovieID) from childMovie where SavePath=?SavePath";
            MySqlParameter[] param = { new MySqlParameter("?SavePath", dbFilePath) };
            int count = Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString, sql, param));
            if (count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 添加电影信息(不包括有多个文件的情况，添加的都为第一个文件)
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        private bool AddLocalMovieInfo(MovieInfo mi)
        {
            // Inserts the movie row and then increments the movie count of each album it belongs
            // to, on one connection. Returns false if opening the connection or the insert fails.
            // A failed album update is ignored and still returns true.
            try
            {
                using (MySqlConnection conn = new MySqlConnection(connectionString))
                {
                    conn.Open();


                    string sql = "insert into movie(MovieId,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,MoviePlacard,Torrent,MovieSN,FromClient,FilePath,MovieAge,Recommended,ClassicFilms,HitCount,MonthHit,albumIDs,movieClassID1,tags,tagstime) " +
                                    "values(?MovieId,?MovieName,?MovieOtherName,?MovieClassId,?MovieAreaId,?MovieLanguageId,?MovieRecommendLevel,?MovieDirector,?MoviePlayer,?MovieDefinition,?MovieBrief,?MovieSize,?MovieJoinTime,?MoviePlacard,?Torrent,?MovieSN,?FromClient,?FilePath,?MovieAge,?Recommended,?ClassicFilms,?HitCount,?MonthHit,?albumIDs,?movieClassID1,?tags,?tagstime)";
                    MySqlParameter[] param = {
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
                             new MySqlParameter("?tagstime",MySqlDbType.VarChar,50)};
                    param[0].Value = mi.MovieId;
                    param[1].Value = mi.MovieName;
                    param[2].Value = mi.MovieOtherName;
                    param[3].Value = mi.MovieClassId;
                    param[4].Value = mi.MovieAreaId;
                    param[5].Value = mi.MovieLanguageId;
                    param[6].Value = mi.MovieRecommendLevel;
                    param[7].Value = mi.MovieDirector;
                    param[8].Value = mi.MoviePlayer;
                    param[9].Value = mi.MovieDefinition;
                    param[10].Value = mi.MovieBrief;
                    param[11].Value = mi.MovieSize;
                    param[12].Value = mi.MovieJoinTime;
                    param[13].Value = mi.MoviePlacard;
                    param[14].Value = mi.Torrent;
                    param[15].Value = mi.MovieSN;
                    param[16].Value = mi.FromClient;
                    param[17].Value = mi.FilePath;
                    param[18].Value = mi.MovieAge;
                    param[19].Value = mi.Recommended;
                    param[20].Value = mi.ClassicFilms;
                    param[21].Value = mi.HitCount;
                    param[22].Value = mi.MonthHit;
                    param[23].Value = mi.AlbumIDs;
                    param[24].Value = mi.MovieClassID1;
                    param[25].Value = mi.Tags;

                    // An empty tags time is replaced with a fixed default before binding, so the
                    // column never receives an empty string.
                    if (mi.TagsTime.ToString() == "")
                    {
                        mi.TagsTime = "2000-01-01 00:00:00";
                    }

                    param[26].Value = mi.TagsTime.ToString();

                    MySqlCommand myCmd = new MySqlCommand(sql, conn);
                    if (param != null)
                    {
                        foreach (MySqlParameter parm in param)
                            myCmd.Parameters.Add(parm);
                    }
                    try
                    {
                        myCmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        return false;
                    }

                    string strSql1 = "";
                    List<MySqlParameter> albumParams = new List<MySqlParameter>();
                    // Album IDs are '|'-separated. Only a string longer than 35 characters
                    // triggers the update; shorter ones leave every album unchanged.
                    if (mi.AlbumIDs.Length > 35)
                    {
                        string[] albumIDs = mi.AlbumIDs.Split('|');
                        strSql1 = string.Format("update album set localUpdateTime='{0}',movieCount=movieCount+1 where", DateTime.Now.ToString());

                        int errorNum = 0;

                        foreach (string id in albumIDs)
                        {
                            if (id != "")
                            {
                                errorNum++;
                                string paramName = "?albumID" + errorNum;
                                albumParams.Add(new MySqlParameter(paramName, id));
                                if (errorNum == 1)
                                {
                                    // The first ID appears twice in the WHERE clause. For IDs
                                    // "a|b" the clause is " albumID=?albumID1 or albumID=?albumID1
                                    // or albumID=?albumID2", so each listed album is still updated
                                    // once.
                                    strSql1 += " albumID=" + paramName;
                                }
                                strSql1 += " or albumID=" + paramName;
                            }
                        }

                    }
                    if (strSql1 != "")
                    {
                        MySqlCommand myCmd2 = new MySqlCommand(strSql1, conn);
                        foreach (MySqlParameter albumParam in albumParams)
                            myCmd2.Parameters.Add(albumParam);
                        try
                        {
                            myCmd2.ExecuteNonQuery();
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 添加子电影信息到数据
        /// </summary>
        /// <param name="partnumber">电影种子ID(第几集)</param>
        /// <param name="savePath">电影存放路径</param>
        /// <param name="movieID">电影ID</param>
        /// <param name="fileID">文件名</param>
        /// <param name="randomNumber">自定义随机数</param>
        private void addChildMovieInfo(string partnumber, string savePath, string movieID, string fileID, string randomNumber)
        {
            try
            {
                // Left-pads the part number with spaces to 80 characters; for example "3" becomes
                // 79 spaces then "3". Values of 80 or more characters are left as they are.
                partnumber = partnumber.PadLeft(80, ' ');
                string sql = "insert into childmovie(PartNumber,SavePath,MovieID,FileID,randomNumber) values(?PartNumber,?SavePath,?MovieID,?FileID,?randomNumber)";
                MySqlParameter[] param = {
                         new MySqlParameter("?PartNumber", partnumber),
                         new MySqlParameter("?SavePath", savePath),
                         new MySqlParameter("?MovieID", movieID),
                         new MySqlParameter("?FileID", fileID),
                         new MySqlParameter("?randomNumber", randomNumber)};
                // Insert errors, such as a constraint failure, are swallowed, so importOneInfo
                // gets no signal when a child row is not written.
                MySqlHelper.ExecuteNonQuery(connectionString, sql, param);
            }
            catch
            { }
        }


        /// <summary>
        /// 检查是否存在该PartNumber(种子id)
        /// </summary>
        /// <param name="partNumber"></param>
        /// <returns></returns>
        private bool isHavePartnumber(string movieID, string partNumber)
        {
            try
            {
                // True when this movie already has a child row with this exact PartNumber string.
                // On any database error it returns false, so the import goes ahead.
                String sqlExistPNum = "select count(*) from childMovie where movieid=?movieid and PartNumber=?PartNumber";
                MySqlParameter[] param = {
                         new MySqlParameter("?movieid", movieID),
                         new MySqlParameter("?PartNumber", partNumber)};
                int isHave = Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString, sqlExistPNum, param));
                if (isHave > 0)
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// 获取真实文件名
        /// </summary>
        /// <returns></returns>
        private string getFildID(string movieID, string realname)
        {
            // Looks up FileID in downloadNew by movie ID and real name; importOneInfo passes the
            // part number as the real name. Returns the first matching row's FileID, or an empty
            // string when there is no match or on error.
            string fileID = "";
            try
            {
                //获取FileID
                string sql = "select * from downloadNew where MovieID=?MovieID and RealName=?RealName";
                MySqlParameter[] param = {
                         new MySqlParameter("?MovieID", movieID),
                         new MySqlParameter("?RealName", realname)};
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, sql, param).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    fileID = dt.Rows[0]["FileID"].ToString();
                }
                else
                {
                    fileID = "";
                }
            }
            catch (Exception exce)
            {
                // The relative path writes this log in the process's current directory, not the
                // startup folder.
                using (StreamWriter w = File.AppendText("DownloadError.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + " " + exce.Message + "ImportItems.cs11111");
                }
                fileID = "";
            }
            return fileID;
        }

        /// <summary>
        /// 获取MySql连接端口
        /// </summary>
        /// <returns></returns>
        public static string getMySqlPort()
        {
            // Finds the Windows service XJMySQL (case-insensitive) and reads its ImagePath from
            // the registry. It derives my.ini as the folder two levels above the executable and
            // reads [client] port. For "\"C:\db\bin\mysqld.exe\"" the steps give "\"C:\db\bin",
            // then "\"C:\db\", then "C:\db\my.ini". When the service or registry value is missing,
            // or any step throws, it returns 3308.
            string port = "3308";
            string path1 = "";
            string ServName = "XJMySQL";
            try
            {
                foreach (System.ServiceProcess.ServiceController s in System.ServiceProcess.ServiceController.GetServices())
                {
                    if (s.ServiceName.ToLower() == ServName.ToLower())
                    {
                        Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine;
                        Microsoft.Win32.RegistryKey rk2 = rk.OpenSubKey(@"SYSTEM\ControlSet001\Services\" + ServName);
                        if (rk2 != null)
                        {
                            object ss = rk2.GetValue("ImagePath");
                            if (ss != null)
                            {
                                path1 = ss.ToString();
                                if (path1 != "")
                                {
                                    path1 = path1.Remove(path1.LastIndexOf('\\'));
                                    path1 = path1.Remove(path1.LastIndexOf('\\') + 1);
                                    path1 += "my.ini";
                                    path1 = path1.Replace(@"""", "");
                                    // ReadValue returns an empty string when the key is absent,
                                    // which then replaces the 3308 default.
                                    port = ReadValue("client", "port", path1);
                                }
                            }
                        }
                        // Stops after the first matching service; further services are not
                        // checked.
                        break;
                    }
                }
            }
            catch
            { }
            return port;
        }

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        //读取ini文件
        public static string ReadValue(string section, string key, string sPath)
        {
            StringBuilder temp = new StringBuilder(255);
            // Reads up to 254 characters of the value, falling back to the empty default when the
            // section or key is missing.
            int i = GetPrivateProfileString(section, key, "", temp, 255, sPath);
            return temp.ToString();
        }
        /// <summary>
        /// 随机数
        /// </summary>
        /// <returns></returns>
        private string getRadomNumber()
        {
            // Next's upper bound is exclusive, so the result is a number from 1 to 65534 in
            // decimal text.
            Random r = new Random();
            return r.Next(1, 65535).ToString();
        }
        #endregion
    }
}
