/*
 * Shows a Windows Forms dialog that collects a film's details, poster and media files and saves
 * them to MySQL, in either the main tables or the _m tables chosen by cmbMovie. The constructor
 * fills the class, area and language lists from lookup tables. The add button runs Check, builds a
 * MovieInfo, copies the poster, collects the episode files and re-runs the name check with a null
 * sender. Only when that check sets isflag to 1 does it call AddLocalMovieInfoPhone. Most handlers
 * catch their own exceptions and append them to log files in the working directory.
 */
using ImportProgram;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FastMovieItem.AppCode;
using MySql.Data.MySqlClient;
namespace FastMovieItem
{
    public partial class AddMovie : Form
    {
        /// <summary>
        /// Result of the last duplicate-name check: 0 when a match was found, 1 when none was. It
        /// starts at 0. btnADD_Click reads it right after calling btnCheckName_Click, so it only
        /// gates a save through that call.
        /// </summary>
        private int isflag;
        /// <summary>
        /// Copied once from Program when the form is built. Every query and insert on this form
        /// uses this value, including the one passed to AddLocalMovieInfoPhone.
        /// </summary>
        private string connectionString = Program.connectionString;
        public AddMovie()
        {
            try
            {
                // The designer code also fills richTextBox1 with FastMovie.XmlPath, so the brief
                // box starts non-empty and passes Check's empty test unless the user clears it.
                this.InitializeComponent();
                // Each Bind_ method catches and logs its own errors, so a failed lookup query
                // leaves that list empty and the constructor still goes on to the next step.
                this.Bind_MovieClass();
                this.Bind_Area();
                this.Bind_Lanvage();
                // Index 0 is the first fixed item: level one for recommendation, the first
                // definition entry and the main film tables for cmbMovie.
                this.cmbRecommendLevel.SelectedIndex = 0;
                this.cmbDirector.SelectedIndex = 0;
                this.cmbMovie.SelectedIndex = 0;
            }
            catch (Exception exception)
            {
                // File.AppendText with a bare name writes to the process's current directory and
                // creates the file if needed. Each entry is the local time, spaces, the message
                // and a fixed suffix.
                using (StreamWriter writer = File.AppendText("AddMovieView.cs.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + "        " + exception.Message + "wef32412341234fsdf34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    writer.Flush();
                    writer.Close();
                }
            }
        }
        /// <summary>
        /// Loads film classes into cmdClassId, showing MovieClassName and using MovieClassID as
        /// SelectedValue, which btnADD_Click later converts to int.
        /// </summary>
        private void Bind_MovieClass()
        {
            try
            {
                // Only IDs below 15 are read, in ascending ID order.
                string str = "select MovieClassID, MovieClassName from MovieClass where MovieClassID<15 order by MovieClassID";
                DataSet set = MySqlHelper.ExecuteDataset(this.connectionString, str, null);
                // Drops the first row, which is the lowest MovieClassID returned, so that class is
                // never offered. If the query returns no rows, RemoveAt throws and the catch below
                // logs it, leaving the list unbound.
                set.Tables[0].Rows.RemoveAt(0);
                this.cmdClassId.DataSource = set.Tables[0].DefaultView;
                this.cmdClassId.DisplayMember = "MovieClassName";
                this.cmdClassId.ValueMember = "MovieClassID";
                // With one or more rows left this selects the first class. With none it throws and
                // is logged.
                this.cmdClassId.SelectedIndex = 0;
            }
            catch (Exception exception)
            {
                using (StreamWriter writer = File.AppendText("AddMovieView.cs.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + "        " + exception.Message + "weff2341234sdf34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    writer.Flush();
                    writer.Close();
                }
            }
        }
        /// <summary>
        /// Binds the area list with MovieAreaName shown and MovieAreaID as the value. An empty
        /// result makes SelectedIndex = 0 throw, and the catch logs it.
        /// </summary>
        private void Bind_Area()
        {
            try
            {
                string str = "select MovieAreaID, MovieAreaName from MovieArea order by movieareaid";
                DataSet set = MySqlHelper.ExecuteDataset(this.connectionString, str, null);
                this.cmbArea.DataSource = set.Tables[0].DefaultView;
                this.cmbArea.DisplayMember = "MovieAreaName";
                this.cmbArea.ValueMember = "MovieAreaID";
                this.cmbArea.SelectedIndex = 0;
            }
            catch (Exception exception)
            {
                using (StreamWriter writer = File.AppendText("AddMovieView.cs.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + "        " + exception.Message + "weffsd3421341234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    writer.Flush();
                    writer.Close();
                }
            }
        }
        /// <summary>
        /// Binds the language list with MovieLanguage shown and MovieLanguageID as the value. It
        /// fails the same way as Bind_Area on an empty table.
        /// </summary>
        private void Bind_Lanvage()
        {
            try
            {
                string str = "select MovieLanguageID, MovieLanguage from movielanguage order by movielanguageid";
                DataSet set = MySqlHelper.ExecuteDataset(this.connectionString, str, null);
                this.cmbLanguageId.DataSource = set.Tables[0].DefaultView;
                this.cmbLanguageId.DisplayMember = "MovieLanguage";
                this.cmbLanguageId.ValueMember = "MovieLanguageID";
                this.cmbLanguageId.SelectedIndex = 0;
            }
            catch (Exception exception)
            {
                using (StreamWriter writer = File.AppendText("AddMovieView.cs.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + "        " + exception.Message + "we324214ffsdf34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    writer.Flush();
                    writer.Close();
                }
            }
        }
        /// <summary>
        /// Returns true only when all eight text inputs are non-blank after trimming and the year
        /// is four digits starting with 1 or 2. Along the way it shows or hides the red asterisk
        /// beside the name, alias, director and actor boxes.
        /// </summary>
        private bool Check()
        {
            bool flag = true;
            // First pass: shows the asterisk for each of the four boxes that is blank.
            if (this.txtMovieName.Text.ToString().Trim() == "")
            {
                this.mingcheng.Visible = true;
            }
            if (this.txtMovieOtherName.Text.ToString().Trim() == "")
            {
                this.other.Visible = true;
            }
            if (this.txtMovieDirector.Text.ToString().Trim() == "")
            {
                this.daoyan.Visible = true;
            }
            if (string.IsNullOrEmpty(this.txtMoviePlayer.Text.Trim()))
            {
                this.yanyuan.Visible = true;
            }
            // Second pass: hides the asterisk for each box that now has text, so asterisks left
            // over from an earlier call are cleared.
            if (this.txtMovieName.Text.ToString().Trim() != "")
            {
                this.mingcheng.Visible = false;
            }
            if (this.txtMovieOtherName.Text.ToString().Trim() != "")
            {
                this.other.Visible = false;
            }
            if (this.txtMovieDirector.Text.ToString().Trim() != "")
            {
                this.daoyan.Visible = false;
            }
            if (this.txtMoviePlayer.Text.ToString().Trim() != "")
            {
                this.yanyuan.Visible = false;
            }
            // Accepts exactly four digits whose first digit is 1 or 2, so 1000 to 2999. For
            // example "1999" and "2010" match, while "0999", "3000" and "99" do not.
            Regex regex = new Regex(@"^[1]{1}[0-9]{3}$|^[2]{1}[0-9]{3}$");
            Regex regex2 = new Regex(@"^[0-9]{1,3}$");
            // Save path, name, alias, actor, director, poster path, year and brief must all be
            // non-blank. The combo boxes are not checked here.
            if ((((((this.txtSavePath.Text.ToString().Trim() == "") || (this.txtMovieName.Text.ToString().Trim() == "")) || (this.txtMovieOtherName.Text.ToString().Trim() == "")) || (this.txtMoviePlayer.Text.ToString().Trim() == "")) || (this.txtMovieDirector.Text.ToString().Trim() == "")) || ((this.txtMoviePlacard.Text.ToString().Trim() == "") || ((this.txtMovieAge.Text.ToString().Trim() == "") || (this.richTextBox1.Text.ToString().Trim() == ""))))
            {
                flag = false;
            }
            // The year must also match the pattern, so a later Convert.ToInt32 on it gets a
            // four-digit number.
            if (!regex.IsMatch(this.txtMovieAge.Text.ToString().Trim()))
            {
                flag = false;
            }
            return flag;
        }
        /// <summary>
        /// Doubles each backslash, so "C:\a" becomes "C:\\a". A null argument throws
        /// NullReferenceException.
        /// </summary>
        public static string Bybacklash(string theContent)
        {
            return theContent.Replace(@"\", @"\\");
        }

        /// <summary>
        /// Looks up the trimmed name in movie, or movie_m when cmbMovie is on its second item, and
        /// also asks MhPublic.isMovieOtherName. It sets isflag to 0 if either reports a match, and
        /// to 1 otherwise.
        /// </summary>
        private void btnCheckName_Click(object sender, EventArgs e)
        {
            try
            {
                // Single quotes are removed from the name before the lookup, so "Ocean's" is
                // searched as "Oceans". The alias box is read but not used in the query.
                string movieName = this.txtMovieName.Text.ToString().Trim().Replace("'", "");
                string otherMovieName = this.txtMovieOtherName.Text.ToString().Trim();
                if (string.Empty == movieName)
                {
                    // An empty name returns without touching isflag, so the flag keeps its earlier
                    // value.
                    return;
                }
                bool isOtherName = false;
                string str = "select MovieName , MovieOtherName from movie where MovieName=?MovieName";
                MySqlParameter[] paras = new MySqlParameter[]{
                        new MySqlParameter("?MovieName", movieName)};
                // The default lookup targets the main table. The two lines below redo both the SQL
                // and this check for the _m table when the phone target is chosen.
                isOtherName = MhPublic.isMovieOtherName(movieName,"Movie");
                if (this.cmbMovie.SelectedIndex == 1)
                {
                    // The replace depends on the exact text "from movie " with its trailing space
                    // in the query above.
                    str = str.Replace("from movie ", "from movie_m ");
                    isOtherName = MhPublic.isMovieOtherName(movieName,"Movie_m");
                }
                  
                DataSet set = MySqlHelper.ExecuteDataset(this.connectionString, str, paras);
                if ((set.Tables[0].Rows.Count > 0)||isOtherName)
                {
                    MessageBox.Show("影片已存在！", "提示");
                    this.isflag = 0;
                    return;
                }
                else
                {
                    // btnADD_Click calls this with a null sender. The "can continue" message only
                    // appears for a real button click, while a match is always reported.
                    if (sender != null)
                    {
                        MessageBox.Show("该影片不存在，可以继续！", "提示");
                    }
                    this.isflag = 1;
                }
            }
            catch (Exception exception)
            {
                // On an exception isflag keeps whatever value it had before this call.
                using (StreamWriter writer = File.AppendText("AddMovieView.cs.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + "        " + exception.Message + "weffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Validates, builds the MovieInfo and files, checks for duplicates and then saves. Each
        /// step can end the method early with a message.
        /// </summary>
        private void btnADD_Click(object sender, EventArgs e)
        {
            try
            {
                if (Check())
                {
                MovieInfo movieInfo = new MovieInfo();
                movieInfo.MovieName = txtMovieName.Text.ToString().Trim();
                movieInfo.MovieOtherName = txtMovieOtherName.Text.ToString().Trim();
                // SelectedValue is the MovieClassID bound in Bind_MovieClass. If the list never
                // bound, SelectedValue is null and the outer catch logs the failure.
                movieInfo.MovieClassId = Convert.ToInt32(cmdClassId.SelectedValue.ToString().Trim());
                movieInfo.MovieAreaId = Convert.ToInt32(cmbArea.SelectedValue);
                movieInfo.MovieLanguageId = Convert.ToInt32(cmbLanguageId.SelectedValue);
                // Recommend level is the one-based list position, so "一级" at index 0 is stored as
                // 1 and "五级" as 5.
                movieInfo.MovieRecommendLevel = Convert.ToInt32(cmbRecommendLevel.SelectedIndex) + 1;
                movieInfo.MovieDirector = txtMovieDirector.Text.ToString().Trim();
                movieInfo.MoviePlayer = txtMoviePlayer.Text.ToString().Trim();
                // The definition text comes from cmbDirector, which the designer fills with
                // definition choices, not director names.
                movieInfo.MovieDefinition = cmbDirector.Text.ToString().Trim();
                movieInfo.MovieBrief = richTextBox1.Text.ToString().Trim();
                // A placeholder. The real size in megabytes is set further down once the files are
                // scanned.
                movieInfo.MovieSize = 0;
                movieInfo.MovieJoinTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // A fresh GUID each time. AddLocalMovieInfoPhone's existing-MovieId branch can
                // therefore not be reached from this form.
                movieInfo.MovieId = Guid.NewGuid().ToString();
                
                movieInfo.MovieClassID1 = Convert.ToInt32(cmdClassId.SelectedValue.ToString().Trim());

                // The poster folder is the web site path from MhPublic plus \FastMovieWebSite\Pic,
                // created on first use.
                string picDir = MhPublic.GetWebSitePath().Trim() + "\\FastMovieWebSite\\Pic";
                if (!Directory.Exists(picDir))
                {
                    Directory.CreateDirectory(picDir);
                }
                // The poster is renamed to the film's GUID and keeps its extension. For example
                // D:\img\a.jpg becomes <site>\FastMovieWebSite\Pic\<guid>.jpg.
                string placardPath = picDir + @"\" + movieInfo.MovieId + Path.GetExtension(txtMoviePlacard.Text.Trim());
                // Overwrite is on. The copy happens before the duplicate-name check below, so a
                // film rejected there still leaves its copied poster in the folder.
                File.Copy(txtMoviePlacard.Text, placardPath, true);
                movieInfo.MoviePlacard = placardPath;
                movieInfo.MovieAge = Convert.ToInt32(txtMovieAge.Text.ToString().Trim());
                if (this.chkRecommend.Checked)
                {
                    movieInfo.Recommended = true;
                }
                else
                {
                    movieInfo.Recommended = false;
                }
                 Hashtable hashtable = new Hashtable();
                // A path whose last segment has an extension is treated as one file, and anything
                // else as a folder. A folder named like "v1.0" therefore takes the file branch,
                // where reading Length throws and the outer catch logs it.
                FileInfo info = new FileInfo(this.txtSavePath.Text.Trim());
                string extension = info.Extension;
                string filePath = string.Empty;
                decimal totalSize = 0M;
                if (extension.Length > 0)
                {
                    // A single file goes into the episode table as part 1 only if
                    // MhPublic.CheckMovieFileType accepts its name. FilePath and size are set
                    // either way.
                    if (MhPublic.CheckMovieFileType(info.Name))
                    {
                        hashtable.Add(1, info.FullName);
                    }
                    filePath = info.FullName;
                    totalSize = info.Length;
                }
                else
                {
                    DirectoryInfo info2 = new DirectoryInfo(this.txtSavePath.Text.Trim());
                    // Only the folder's top level is scanned. Part numbers are given in the order
                    // GetFiles returns, counting only accepted files.
                    FileInfo[] files = info2.GetFiles();
                    int partNo = 0;
                    // An empty folder stops here with a message. A folder whose files are all
                    // rejected passes this test and continues with no episodes and a size of 0.
                    if (files.Length > 0)
                    {
                        foreach (FileInfo info3 in files)
                        {
                            if (MhPublic.CheckMovieFileType(info3.Name))
                            {
                                partNo++;
                                totalSize += info3.Length;
                                hashtable.Add(partNo, info3.FullName);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("没有找到有效的电影文件，请检查您选择的目录是否正确！", "提示");
                        return;
                    }
                    filePath = info2.FullName;
                }
                movieInfo.ChildMovie = hashtable;
                movieInfo.FilePath = filePath;
                // Bytes to megabytes: 734003200 bytes / 1048576 = 700.
                movieInfo.MovieSize = totalSize / 1048576M;
                
                // The null sender keeps the check silent on success. It runs after the poster copy
                // and file scan, so those happen even for a duplicate.
                this.btnCheckName_Click(null, e);
                    if (isflag == 0)
                    {
                        return;
                    }
                    try
                    {
                    // cmbMovie index 0 saves to the main tables. Any other index passes true and
                    // uses the _m tables.
                    if (this.cmbMovie.SelectedIndex == 0)
                    {
                        this.AddLocalMovieInfoPhone(movieInfo, this.connectionString, false);
                    }
                    else 
                    {
                        this.AddLocalMovieInfoPhone(movieInfo, this.connectionString, true);
                    }

                }
                    catch
                    {
                        // AddLocalMovieInfoPhone logs its own errors to DownloadError.log and
                        // rethrows them, so this message is shown whenever the save fails.
                        MessageBox.Show("发生异常,信息没有保存成功");
                        return;
                    }
                    MessageBox.Show("信息填写成功");
                }
                else
                {
                    MessageBox.Show("影片信息可能不正确或不完整，请检查后，再次保存");
                }
            }
            catch (Exception exception)
            {
                // Catches failures in building the record, the poster copy and the file scan.
                // These are logged without any message to the user.
                using (StreamWriter writer = File.AppendText("AddMovieView.cs.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + "        " + exception.Message + "wesdfffsdsd2342342f234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Reports whether the episode table (childmovie, or childmovie_m when bphone is true)
        /// already has a row with this SavePath and MovieID.
        /// </summary>
        public bool isYes(string path,string conn,string movieid,bool bphone)
        {
            bool ret = false;
            try
            {
                string sql = "select * from childmovie where SavePath=?SavePath and MovieID =?MovieID";
                if (bphone)
                    sql = "select * from childmovie_m where SavePath=?SavePath and MovieID =?MovieID";
                // The caller passes a path with doubled backslashes, and this replace turns it
                // back into single ones. For example D:\\m\\1.mp4 becomes D:\m\1.mp4, which is the
                // form the inserts store. A null path is sent as null.
                MySqlParameter[] paras = new MySqlParameter[]{
                        new MySqlParameter("?SavePath", path == null ? null : path.Replace(@"\\", @"\")),
                        new MySqlParameter("?MovieID", movieid)};
                DataTable dt = MySqlHelper.ExecuteDataset(conn, sql, paras).Tables[0];


                if (dt.Rows.Count > 0)
                    ret = true;
                else
                    ret = false;


            }
            catch { return false; }
            return ret;
        }
        /// <summary>
        /// Reports whether the episode table already has this PartNumber for the MovieID. Callers
        /// pass the 80-character padded form, so the value must match exactly as stored.
        /// </summary>
        public bool isJiShu(string jishu, string conn, string movieid, bool bphone)
        {
            bool ret = false;
            try
            {
                string sql = "select PartNumber from childmovie where PartNumber=?PartNumber and MovieID =?MovieID";
                if (bphone)
                    sql = "select PartNumber from childmovie_m where PartNumber=?PartNumber and MovieID =?MovieID";
                MySqlParameter[] paras = new MySqlParameter[]{
                        new MySqlParameter("?PartNumber", jishu),
                        new MySqlParameter("?MovieID", movieid)};
                DataTable dt = MySqlHelper.ExecuteDataset(conn, sql, paras).Tables[0];


                if (dt.Rows.Count > 0)
                    ret = true;


            }
            catch { return false; }
            return ret;
        }


        /// <summary>
        /// Saves the film and its episodes to the main tables, or to the _m tables when bphone is
        /// true. An existing MovieId only gets any new episode files added. A new MovieId gets the
        /// film row, album counters and episodes inside one transaction. Errors that stop the save
        /// are logged and rethrown to the caller.
        /// </summary>
        public void AddLocalMovieInfoPhone(MovieInfo mi, string connectionString,bool bphone)
        {
            try
            {
                // Table names are joined into the SQL text, while values go through parameters.
                // The three names switch together so film, episode and album rows stay in the same
                // set.
                string sqlMovie = "movie";
                string sqlChild = "childmovie";
                string sqlAlbum = "album";
                if (bphone)
                {
                    sqlMovie = "movie_m";
                    sqlChild = "childmovie_m";
                    sqlAlbum = "album_m";
                }
                //先判断是否已存在
                string sql = "select count(MovieId) from " + sqlMovie + " where MovieId=?MovieId";
                MySqlParameter[] paras2 = new MySqlParameter[]{   
                        new MySqlParameter("?MovieId",MySqlDbType.VarChar,50)};
                paras2[0].Value = mi.MovieId;

                // Counts rows with this MovieId. A value above 0 takes the update branch, and
                // anything else inserts a new film.
                int i = Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString, sql, paras2));

                if (i > 0) //说明存在这个名称，更新他的文件
                {
                    Hashtable h = mi.ChildMovie;
                    string movieId = mi.MovieId;
                    // Each entry's key is the part number and its value the full file path, as
                    // built in btnADD_Click.
                    IDictionaryEnumerator rm = h.GetEnumerator();
                    if (h.Count > 0)
                    {
                        while (rm.MoveNext())
                        {
                            // The doubled backslashes only feed isYes, which undoes them. The
                            // insert below stores the original path.
                            string fs = rm.Value.ToString().Replace(@"\", @"\\");
                            // A separate connection is opened and closed for each file. These
                            // inserts use no transaction, so each one stands alone.
                            MySqlConnection connection = new MySqlConnection(connectionString); //数据库连接
                            connection.Open();

                            // Any error for one file, including a name with no dot that makes
                            // Remove throw, is swallowed by the empty catch. That file is skipped
                            // and the loop moves on.
                            try
                            {
                                //判断是否已存在了
                                if (!isYes(fs, connectionString, movieId,bphone))
                                {
                                    // Part number is the file name with no directory and no last
                                    // extension. For example D:\m\02.mp4 gives "02".
                                    string s = rm.Value.ToString();
                                    string[] sa = s.Split(new char[] { '\\' });
                                    s = sa[sa.Length - 1].ToString();
                                    s = s.Remove(s.LastIndexOf("."));

                                    // Left-padded with spaces to 80 characters, so "02" is stored
                                    // as 78 spaces then "02". Names longer than 80 stay as they
                                    // are.
                                    string zipCode = s.PadLeft(80, ' ');
                                    //判断是否已存在了,用集数判断
                                    if (!isJiShu(zipCode, connectionString, movieId,bphone))
                                    {
                                        // FileID is written as an empty string literal.
                                        string sql2 = "insert into " + sqlChild + "(PartNumber,SavePath,MovieID,FileID) values(?PartNumber,?SavePath,?MovieID,'')";
                                        MySqlCommand cmd2 = new MySqlCommand(sql2, connection);//执行操作
                                        cmd2.Parameters.AddWithValue("?PartNumber", zipCode);
                                        cmd2.Parameters.AddWithValue("?SavePath", rm.Value.ToString());
                                        cmd2.Parameters.AddWithValue("?MovieID", movieId);
                                        cmd2.ExecuteNonQuery();
                                    }

                                }
                            }
                            catch { }
                            finally { connection.Close(); }

                        }
                    }
                }
                else //不存在
                {

                    // One connection and one transaction cover the film row, the album update and
                    // all episode rows.
                    MySqlConnection connection = new MySqlConnection(connectionString); //数据库连接
                    connection.Open();
                    MySqlTransaction trans = connection.BeginTransaction();//事务处理

                    //安装电影
                    string sql1 = "insert into " + sqlMovie + "(MovieId,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,MoviePlacard,Torrent,MovieSN,FromClient,FilePath,MovieAge,Recommended,ClassicFilms,HitCount,MonthHit,albumIDs,movieClassID1,tags,tagstime)   values(?MovieId,?MovieName,?MovieOtherName,?MovieClassId,?MovieAreaId,?MovieLanguageId,?MovieRecommendLevel,?MovieDirector,?MoviePlayer,?MovieDefinition,?MovieBrief,?MovieSize,?MovieJoinTime,?MoviePlacard,?Torrent,?MovieSN,?FromClient,?FilePath,?MovieAge,?Recommended,?ClassicFilms,?HitCount,?MonthHit,?albumIDs,?movieClassID1,?tags,?tagstime)";
                    // The 27 parameters follow the column order of sql1. Values not filled in by
                    // btnADD_Click come from MovieInfo as they stand.
                    MySqlParameter[] paras = new MySqlParameter[27];
                    paras[0] = new MySqlParameter("?MovieId", MySqlDbType.VarChar, 50);
                    paras[1] = new MySqlParameter("?MovieName", MySqlDbType.VarChar, 200);
                    paras[2] = new MySqlParameter("?MovieOtherName", MySqlDbType.VarChar, 200);
                    paras[3] = new MySqlParameter("?MovieClassId", MySqlDbType.Int32);
                    paras[4] = new MySqlParameter("?MovieAreaId", MySqlDbType.Int32);
                    paras[5] = new MySqlParameter("?MovieLanguageId", MySqlDbType.Int32);
                    paras[6] = new MySqlParameter("?MovieRecommendLevel", MySqlDbType.Int32);
                    paras[7] = new MySqlParameter("?MovieDirector", MySqlDbType.VarChar, 200);
                    paras[8] = new MySqlParameter("?MoviePlayer", MySqlDbType.VarChar, 400);
                    paras[9] = new MySqlParameter("?MovieDefinition", MySqlDbType.VarChar, 50);
                    paras[10] = new MySqlParameter("?MovieBrief", MySqlDbType.Text);
                    paras[11] = new MySqlParameter("?MovieSize", MySqlDbType.Int32);
                    paras[12] = new MySqlParameter("?MovieJoinTime", MySqlDbType.DateTime);
                    paras[13] = new MySqlParameter("?MoviePlacard", MySqlDbType.VarChar, 500);
                    paras[14] = new MySqlParameter("?Torrent", MySqlDbType.Blob);
                    paras[15] = new MySqlParameter("?MovieSN", MySqlDbType.Int32);
                    paras[16] = new MySqlParameter("?FromClient", MySqlDbType.Bit);
                    paras[17] = new MySqlParameter("?FilePath", MySqlDbType.VarChar, 200);
                    paras[18] = new MySqlParameter("?MovieAge", MySqlDbType.Int32);
                    paras[19] = new MySqlParameter("?Recommended", MySqlDbType.Bit);
                    paras[20] = new MySqlParameter("?ClassicFilms", MySqlDbType.Bit);
                    paras[21] = new MySqlParameter("?HitCount", MySqlDbType.Int32);
                    paras[22] = new MySqlParameter("?MonthHit", MySqlDbType.Int32);

                    paras[23] = new MySqlParameter("?albumIDs", MySqlDbType.VarChar,500);
                    paras[24] = new MySqlParameter("?movieClassId1", MySqlDbType.Int32);

                    paras[25] = new MySqlParameter("?tags", MySqlDbType.VarChar,500);
                paras[26] = new MySqlParameter("?tagstime", MySqlDbType.VarChar,50); 
                    paras[0].Value = mi.MovieId;
                    paras[1].Value = mi.MovieName;
                    paras[2].Value = mi.MovieOtherName;
                    paras[3].Value = mi.MovieClassId;
                    paras[4].Value = mi.MovieAreaId;
                    paras[5].Value = mi.MovieLanguageId;
                    paras[6].Value = mi.MovieRecommendLevel;
                    paras[7].Value = mi.MovieDirector;
                    paras[8].Value = mi.MoviePlayer;
                    paras[9].Value = mi.MovieDefinition;
                    paras[10].Value = mi.MovieBrief;
                    paras[11].Value = mi.MovieSize;
                    paras[12].Value = mi.MovieJoinTime;
                    paras[13].Value = mi.MoviePlacard;
                    paras[14].Value = mi.Torrent;
                    paras[15].Value = mi.MovieSN;
                    paras[16].Value = mi.FromClient;
                    paras[17].Value = mi.FilePath;
                    paras[18].Value = mi.MovieAge;
                    paras[19].Value = mi.Recommended;
                    paras[20].Value = mi.ClassicFilms;
                    paras[21].Value = mi.HitCount;
                    paras[22].Value = mi.MonthHit;
                    paras[23].Value = mi.AlbumIDs;
                    paras[24].Value = mi.MovieClassID1;

                    paras[25].Value = mi.Tags;
                    // An empty TagsTime defaults to 2000-01-01 00:00:00. The value is then parsed
                    // and rewritten as yyyy-MM-dd HH:mm:ss, and a string that will not parse
                    // throws to the outer catch.
                    if (mi.TagsTime.ToString() == "")
                    {
                        mi.TagsTime = "2000-01-01 00:00:00";
                    }
                    paras[26].Value = Convert.ToDateTime(mi.TagsTime).ToString("yyyy-MM-dd HH:mm:ss");
                    MySqlCommand cmd1 = new MySqlCommand(sql1, connection);//执行操作
                    cmd1.Transaction = trans;
                    if (paras != null)
                    {
                        foreach (MySqlParameter parameter in paras)
                            cmd1.Parameters.Add(parameter);
                    }
                    try
                    {
                        // A failed film insert is logged, the transaction is rolled back and the
                        // error is rethrown.
                        cmd1.ExecuteNonQuery();
                    }
                    catch
                    {
                        using (StreamWriter writer = File.AppendText("DownloadError.log"))
                        {
                            writer.WriteLine(DateTime.Now.ToString() + " " + mi.MovieName + "数据没加入");
                        }
                        trans.Rollback();
                        connection.Close();
                        throw;
                    }
                    //改变专辑信息
                    string loc = "";
                    List<MySqlParameter> albumParas = new List<MySqlParameter>();
                    // The album update only runs when AlbumIDs is longer than 35 characters.
                    // Shorter values, including an empty one, skip it.
                    if (mi.AlbumIDs.Length > 35)
                    {
                         // IDs are '|'-separated, and empty pieces from leading, trailing or
                         // doubled bars are ignored.
                         string[] ids = mi.AlbumIDs.Split(new char[] { '|' });
                        // The timestamp is formatted into the SQL text, while the album IDs are
                        // bound as numbered parameters. Every matched album gets movieCount
                        // increased by one.
                        loc = string.Format(@"update "+ sqlAlbum + " set localUpdateTime='{0}',movieCount=movieCount+1 where", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        int albumIndex=0;
                        foreach (string s in ids)
                        {
                            if (s != "")
                            {
                                albumIndex++;
                                // For the first ID both appends run. For "a|b" the clause becomes
                                // albumID=?albumID1 or albumID=?albumID1 or albumID=?albumID2,
                                // which still matches exactly a and b.
                                if (albumIndex == 1)
                                    loc += " albumID=?albumID" + albumIndex;
                                loc += " or albumID=?albumID" + albumIndex;
                                albumParas.Add(new MySqlParameter("?albumID" + albumIndex, s));
                            }
                        }
                    }
                    // loc stays empty when the length test fails or every piece is empty.
                    if (loc != "")
                    {
                        MySqlCommand cmd3 = new MySqlCommand(loc, connection);//执行操作
                        cmd3.Transaction = trans;
                        foreach (MySqlParameter albumPara in albumParas)
                            cmd3.Parameters.Add(albumPara);
                        // A failed album update is logged to Album.log and not rethrown, so the
                        // film and episode rows are still committed.
                        try 
                        {
                            cmd3.ExecuteNonQuery();
                        }
                        catch
                        {
                            using (StreamWriter writer = File.AppendText("Album.log"))
                            {
                                writer.WriteLine(DateTime.Now.ToString() + " " + mi.MovieName + "专辑信息修改错误");
                            }
                        }
                    }

                    //安装电影附件
                    Hashtable h = mi.ChildMovie;
                    string movieId = mi.MovieId;
                    IDictionaryEnumerator rm = h.GetEnumerator();
                    if (h.Count > 0)
                    {
                        while (rm.MoveNext())
                        {
                            // The doubled backslashes are only used to find the last separator.
                            // For example D:\m\01.mp4 becomes D:\\m\\01.mp4, then 01.mp4, then
                            // "01". The stored SavePath uses the original path.
                            string s = rm.Value.ToString().Replace(@"\", @"\\");
                            s = s.Substring(s.LastIndexOf(@"\") + 1);
                            // A file name with no dot makes Remove throw. Nothing catches that
                            // here, so the outer catch logs it and rethrows without a commit.
                            s = s.Remove(s.LastIndexOf("."));
                            
                            string zipCode = "1";
                            // The same 80-character left padding as the update branch, so both
                            // branches store matching PartNumber values.
                            zipCode = s.PadLeft(80, ' ');
                            string child = "insert into " + sqlChild + "(PartNumber,SavePath,MovieID,FileID) values(?PartNumber,?SavePath,?MovieID,'')";
                            MySqlCommand cmd3 = new MySqlCommand(child, connection);//执行操作
                            cmd3.Transaction = trans;
                            cmd3.Parameters.AddWithValue("?PartNumber", zipCode);
                            cmd3.Parameters.AddWithValue("?SavePath", rm.Value.ToString());
                            cmd3.Parameters.AddWithValue("?MovieID", movieId);
                            // An insert failure here is not caught locally and goes straight to
                            // the outer catch. The transaction is then never committed.
                            cmd3.ExecuteNonQuery();
                        }
                    }
                    

                    // Commit makes the film, album and episode writes visible together. A failed
                    // commit is rolled back and rethrown, and finally closes the connection on
                    // every path.
                    try { trans.Commit(); }
                    catch
                    {
                        trans.Rollback();
                        connection.Close();
                        throw;
                    }
                    finally { connection.Close(); }
                }
            }
            catch (Exception e)
            {
                // Every error that reaches here is logged to DownloadError.log and rethrown to the
                // caller.
                using (StreamWriter writer = File.AppendText("DownloadError.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " " + e.Message + "wefs234sdfd32assdfw23sdkdf234f");
                }
                throw;
            }

        }
        /// <summary>
        /// Empties the text inputs, unticks the recommend box and sets every list except cmbMovie
        /// back to its first item. The red asterisks keep their state until Check runs again.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                this.txtMovieAge.Text = "";
                this.txtMovieDirector.Text = "";
                this.txtMovieName.Text = "";
                this.txtMovieOtherName.Text = "";
                this.txtMoviePlayer.Text = "";
                this.txtSavePath.Text = "";
                this.richTextBox1.Text = "";
                this.txtMoviePlacard.Text = "";
                this.chkRecommend.Checked = false;
                // Setting index 0 on a list that failed to bind throws. The catch logs it, and any
                // reset lines after it are skipped.
                this.cmbArea.SelectedIndex = 0;
                this.cmbDirector.SelectedIndex = 0;
                this.cmbLanguageId.SelectedIndex = 0;
                this.cmbRecommendLevel.SelectedIndex = 0;
                this.cmdClassId.SelectedIndex = 0;
            }
            catch (Exception exception)
            {
                using (StreamWriter writer = File.AppendText("AddMovieView.cs.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + "        " + exception.Message + "weffsdsdf2234213434234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// The picker only selects folders, so a path chosen here takes the folder branch in
        /// btnADD_Click. Only a file path typed by hand takes the single-file branch.
        /// </summary>
        private void btnSelFile_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult result = this.folderBrowserDialog1.ShowDialog();
                if (result == DialogResult.OK)
                {
                    this.txtSavePath.Text = this.folderBrowserDialog1.SelectedPath;
                }
            }
            catch (Exception exception)
            {
                using (StreamWriter writer = File.AppendText("AddMovieView.cs.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + "        " + exception.Message + "weffsdsdf23422342134434f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// The dialog's filter offers GIF, JPG and BMP files. Cancelling leaves the current poster
        /// path unchanged.
        /// </summary>
        private void btnSelPlacard_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult result = this.openFileDialog1.ShowDialog();
                if (result == DialogResult.OK)
                {
                    this.txtMoviePlacard.Text = this.openFileDialog1.FileName;
                }
            }
            catch (Exception exception)
            {
                using (StreamWriter writer = File.AppendText("AddMovieView.cs.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + "        " + exception.Message + "weffsds234124df234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Any path longer than one character is handed to a modal SeePhoto dialog as typed. A
        /// shorter one shows a prompt instead.
        /// </summary>
        private void btnViewPic_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.txtMoviePlacard.Text.Trim().Length > 1)
                {
                    SeePhoto photo = new SeePhoto(this.txtMoviePlacard.Text);
                    photo.ShowDialog();
                }
                else
                {
                    MessageBox.Show("请先选择图片");
                    return;
                }
            }
            catch (Exception exception)
            {
                using (StreamWriter writer = File.AppendText("AddMovieView.cs.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + "        " + exception.Message + "we23412sdf2423ssd");
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Marks a key as handled, which drops it, unless char.IsNumber accepts it or it is
        /// backspace. Other Unicode numeric characters also pass this test and are then rejected by
        /// the year pattern in Check.
        /// </summary>
        private void txtMovieAge_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!char.IsNumber(e.KeyChar))
                    if ((e.KeyChar != '0') && (e.KeyChar != '\b'))
                        e.Handled = true;
            }
            catch (Exception exception)
            {
                using (StreamWriter writer = File.AppendText("AddMovieView.cs.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + "        " + exception.Message + "weffsds23423441df234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    writer.Flush();
                    writer.Close();
                }
            }

        }
    }
}
