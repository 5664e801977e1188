/*
 * Loads one movie record into an edit form, checks the user's changes and writes them back to both
 * the movie and movie_m tables through MySqlHelper. The constructor fills the class, second-class,
 * area and language lists first, then Bind_Movie reads the record whose ID is ModifyMovie.movie_id
 * from the table that ModifyMovie.iIndex selects and keeps it in the ds field. The save and
 * poster-fetch handlers later read the stored poster path and MovieID from ds's first row, so they
 * depend on Bind_Movie having found that row. The name check can set isflag to 0, which stops a
 * later save. Caught errors go to EditMovie.cs.log, which File.CreateText recreates on each write,
 * so it keeps only the latest message.
 */
using System;
using System.Windows.Forms;
using System.Data;
using MySql.Data.MySqlClient;
using System.IO;
using System.Text.RegularExpressions;
using Obdeza.Remoting;
using FastMovieItem.AppCode;
using System.ServiceProcess;
using System.Drawing;

namespace FastMovieItem
{
    public partial class EditMovie : Form
    {

        /// <summary>
        /// Result of Bind_Movie; its first row is the record being edited and supplies the stored
        /// poster path and MovieID to button1_Click_1 and button5_Click.
        /// </summary>
        private DataSet ds;

        /// <summary>
        /// Set by button3_Click_1: 0 after a matching name was found, 1 otherwise. button1_Click_1
        /// returns without saving while it is 0. It starts at 1, so saving works without running
        /// the check.
        /// </summary>
        int isflag = 1;
        /// <summary>
        /// Remoting endpoint that button5_Click uses to fetch the poster bytes.
        /// </summary>
        string tcpUrl = FastMovie.TcpUrld;
        string connectionString = Program.connectionString;

        /// <summary>
        /// Class IDs read from the record, kept as strings; Bind_Movie overwrites both before use.
        /// </summary>
        string movieClassID = "8";
        string movieClassID1 = "8";
        /// <summary>
        /// Class IDs that Bind_Movie treats like an empty class and replaces with "8" before
        /// selecting in m_class.
        /// </summary>
        string yueyuID = "18";
        string gaoqingID = "16";
        string tvbID = "17";

        /// <summary>
        /// 0 selects the movie table and any other value the movie_m table, both for loading and
        /// for the name check; the save writes both tables either way.
        /// </summary>
        int iIndex = 0;

        public EditMovie()
        {
            // Each Bind method catches and logs its own errors, so a failed list or record still
            // leaves the form open; this catch covers the rest, such as InitializeComponent.
            try
            {
                InitializeComponent();
                Bind_MovieClass();
                Bind_MovieClass1();
                Bind_Area();
                Bind_Lanvage();
                // The combo boxes are bound first so that the SelectedValue assignments in
                // Bind_Movie can find matching items.
                // iIndex is set before Bind_Movie so that it reads from the selected table.
                iIndex = ModifyMovie.iIndex;
                Bind_Movie();
            }
            catch (Exception ex)
            {
                // File.CreateText replaces any existing log, so only this latest message is kept.
                using (StreamWriter sw = File.CreateText("EditMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsdfsdfsdf2sdf34fs234sdfd32a23423ssd");
                    sw.Flush(); sw.Close();
                }
            }
        }

        /// <summary>
        /// Reads one record joined with its class, language and area rows and copies its columns
        /// into the controls. The comma joins with WHERE conditions act as inner joins, so a
        /// deleted record, or one whose class, area or language ID has no matching row, returns no
        /// rows. Rows[0] then throws, the inner catch logs it and the controls keep their defaults.
        /// </summary>
        private void Bind_Movie()
        {
            try
            {

                string strSql = "";
                if (iIndex == 0)
                {
                    strSql = @"select movie.*,MovieLanguage,movieclass.MovieClassName,moviearea.MovieAreaName from movie,movieclass,movielanguage,moviearea where isdelete=0 and MovieID=?MovieID and movie.MovieClassID=movieclass.MovieClassID and movie.MovieAreaID=moviearea.MovieAreaID and movie.MovieLanguageID=movielanguage.MovieLanguageID";
                }
                else
                {
                    strSql = @"select movie_m.*,MovieLanguage,movieclass.MovieClassName,moviearea.MovieAreaName from movie_m,movieclass,movielanguage,moviearea where isdelete=0 and MovieID=?MovieID and movie_m.MovieClassID=movieclass.MovieClassID and movie_m.MovieAreaID=moviearea.MovieAreaID and movie_m.MovieLanguageID=movielanguage.MovieLanguageID";
                }
                MySqlParameter[] parameters = {
                    new MySqlParameter("?MovieID", ModifyMovie.movie_id.ToString().Trim())
                };

                try
                {
                    // ds keeps this result for the save and poster handlers; if the query throws,
                    // ds stays unset.
                    ds = MySqlHelper.ExecuteDataset(connectionString, strSql, parameters);
                    m_name.Text = ds.Tables[0].Rows[0]["MovieName"].ToString().Trim();
                    m_othername.Text = ds.Tables[0].Rows[0]["MovieOtherName"].ToString().Trim();
                    m_daoyan.Text = ds.Tables[0].Rows[0]["MovieDirector"].ToString().Trim();
                    m_player.Text = ds.Tables[0].Rows[0]["MoviePlayer"].ToString().Trim();

                    // Convert.ToInt32 throws on a DBNull MovieAge, which ends the load here and
                    // leaves the controls below unset.
                    int nian = Convert.ToInt32(ds.Tables[0].Rows[0]["MovieAge"]);
                    // Only the exact text "1" checks the box; it starts unchecked, so any other
                    // value leaves it off.
                    if (ds.Tables[0].Rows[0]["Recommended"].ToString() == "1")
                    {
                        cboxRecommended.Checked = true;

                    }
                    // An age of 0 shows the placeholder 暂无资料 instead of a year. That text fails
                    // the year pattern in Check, so the user has to enter a year before saving.
                    if (nian == 0)
                    {
                        m_niandai.Text = "暂无资料";
                    }
                    else
                    {
                        m_niandai.Text = nian.ToString();
                    }
                    // Finds a matching item only if MovieAreaID is among the areas Bind_Area
                    // loaded (below 15 and not 0).
                    m_where.SelectedValue = Convert.ToInt32(ds.Tables[0].Rows[0]["MovieAreaID"]);
                    // Replaces the XmlPath text that InitializeComponent put in this box. The
                    // brief passes through MhPublic.Encode here and again when button1_Click_1
                    // saves it.
                    richTextBox1.Text =
                        MhPublic.Encode(ds.Tables[0].Rows[0]["MovieBrief"].ToString().Trim());

                    // Example: a stored class of 17 equals tvbID, so it becomes "8" and m_class
                    // shows class 8. Saving then writes 8 unless the user picks another class.
                    movieClassID = ds.Tables[0].Rows[0]["movieClassID"].ToString();
                    if (movieClassID == null ||
                        movieClassID == "" ||
                        movieClassID == yueyuID ||
                        movieClassID == gaoqingID ||
                        movieClassID == tvbID)
                    {
                        movieClassID = "8";
                    }
                    m_class.SelectedValue = Convert.ToInt32(movieClassID); // the list's values are numbers (Mono matches no text)


                    m_clear.Text = ds.Tables[0].Rows[0]["MovieDefinition"].ToString().Trim();
                    m_language.Text = ds.Tables[0].Rows[0]["MovieLanguage"].ToString().Trim();
                    // MovieRecommendLevel is stored 1-based and the list is 0-based: a level of 3
                    // selects index 2, and button1_Click_1 adds 1 back. A level of 0 gives -1 and
                    // clears the selection. A level above 5 or below 0 throws and ends the load.
                    m_level.SelectedIndex = int.Parse(ds.Tables[0].Rows[0]["MovieRecommendLevel"].ToString().Trim()) - 1;
                    // The definition is selected by its text, so MovieDefinition must equal one of
                    // the three item strings to show; button1_Click_1 saves this text back.
                    m_clear.SelectedItem = ds.Tables[0].Rows[0]["MovieDefinition"].ToString().Trim();
                    m_size.Text = ds.Tables[0].Rows[0]["MovieSize"].ToString().Trim();
                    // m_photo starts with the stored path, so at save time a non-empty box
                    // normally holds either this path or a newly browsed file.
                    m_photo.Text =
               ds.Tables[0].Rows[0]["MoviePlacard"].ToString();
                    string filename = ds.Tables[0].Rows[0]["MoviePlacard"].ToString();

                    // An empty second class becomes 0. If the list holds that ID, Check then
                    // refuses to save until another class is chosen.
                    movieClassID1 = ds.Tables[0].Rows[0]["movieClassID1"].ToString();
                    if (movieClassID1 == null || movieClassID1 == "")
                    {
                        movieClassID1 = "0";
                    }
                    m_class1.SelectedValue = Convert.ToInt32(movieClassID1);

               


                    // A failure while showing the poster is logged here, so the hit count below is
                    // still read.
                    try
                    {
                        m_image.ImageLocation = filename;

                    }
                    catch (Exception ex)
                    {

                        using (StreamWriter sw = File.CreateText("EditMovie.cs.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsdsdfssdfwefdffsdfsdf2sdf34fs234sdfd32a23423ssd");
                            sw.Flush(); sw.Close();
                        }

                    }

                    try
                    {
                        // A HitCount that does not parse, or that lies outside the control's 0 to
                        // 99999 range, is dropped by the empty catch and the box stays at 0.
                        numHitCount.Value = int.Parse(ds.Tables[0].Rows[0]["HitCount"].ToString());
                    }
                    catch { }

                }
                catch (Exception ex)
                {
                    using (StreamWriter sw = File.CreateText("EditMovie.cs.log"))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsdsdfsdfsdfsdffsdfsdf2sdf34fs234sdfd32a23423ssd");
                        sw.Flush(); sw.Close();
                    }
                }

            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("EditMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsdsdfsdffsdfsdf2sdf34fs234sdfd32a23423ssd");
                    sw.Flush(); sw.Close();
                }
            }
        }

        //绑定类别1
        private void Bind_MovieClass1()
        {
            try
            {
                string strSql = "select MovieClassID, MovieClassName from MovieClass where MovieClassID<>15 order by MovieClassID asc";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionString, strSql, null);

                ds.Tables[0].Rows[0]["movieClassName"] = "请选择";

                m_class1.DataSource = ds.Tables[0].DefaultView;
                m_class1.DisplayMember = "MovieClassName";
                m_class1.ValueMember = "MovieClassID";
                m_class1.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("EditMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsdsdfsdf234sdf2fsdfsdf2sdf34fs234sdfd32a23423ssd");
                    sw.Flush(); sw.Close();
                }
            }
        }

        //绑定类别
        private void Bind_MovieClass()
        {
            try
            {
                string strSql = "select MovieClassID, MovieClassName from MovieClass where MovieClassID<15 order by MovieClassID asc";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionString, strSql, null);
                // Because of the ascending order, this drops the lowest ID, so that class can't be
                // chosen here. On an empty result it throws and the list stays unbound.
                ds.Tables[0].Rows.RemoveAt(0);

                m_class.DataSource = ds.Tables[0].DefaultView;
                m_class.DisplayMember = "MovieClassName";
                m_class.ValueMember = "MovieClassID";
                m_class.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("EditMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsdsdfsdf234sdf2fsdfsdf2sdf34fs234sdfd32a23423ssd");
                    sw.Flush(); sw.Close();
                }
            }
        }

        //绑定地区
        private void Bind_Area()
        {
            try
            {
                string strSql = "select MovieAreaID, MovieAreaName from MovieArea where movieareaid<15 and movieareaid<>0 order by movieareaid asc";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionString, strSql, null);
                m_where.DataSource = ds.Tables[0].DefaultView;
                m_where.DisplayMember = "MovieAreaName";
                m_where.ValueMember = "MovieAreaID";
                m_where.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("EditMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsdsdfsd23423421ffsdfsdf2sdf34fs234sdfd32a23423ssd");
                    sw.Flush(); sw.Close();
                }
            }
        }

        //绑定语言
        private void Bind_Lanvage()
        {
            try
            {
                string strSql = "select MovieLanguageID, MovieLanguage from movielanguage";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionString, strSql, null);
                m_language.DataSource = ds.Tables[0].DefaultView;
                m_language.DisplayMember = "MovieLanguage";
                m_language.ValueMember = "MovieLanguageID";
                m_language.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("EditMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwds234sdfdsdsdfsdffsdfsdf2sdf34fs234sdfd32a23423ssd");
                    sw.Flush(); sw.Close();
                }
            }
        }


        //判断是否是正确输入
        private bool Check()
        {
            bool flag = true;
            Regex rex = new Regex(@"^[1]{1}[0-9]{3}$|^[2]{1}[0-9]{3}$");
            Regex rex2 = new Regex(@"^[0-9]{1,3}$");
            if (m_name.Text.ToString().Trim() == "")
            {
                mingcheng_m.Visible = true;
            }
            if (m_othername.Text.ToString().Trim() == "")
            {
                other.Visible = true;
            }
            if (m_daoyan.Text.ToString().Trim() == "")
            {
                daoyan.Visible = true;
            }
            if (m_player.Text.ToString().Trim() == "")
            {
                yanyuan.Visible = true;
            }
            if (m_niandai.Text.ToString().Trim() == "")
            {
                l_niandai.Visible = true;
            }
            if (m_size.Text.ToString().Trim() == "")
            {
                daxiao_.Visible = true;
            }
            if (richTextBox1.Text.ToString().Trim() == "")
            {
                shuoming.Visible = true;
            }



            if (m_name.Text.ToString().Trim() != "")
            {
                mingcheng_m.Visible = false;
            }
            if (m_othername.Text.ToString().Trim() != "")
            {
                other.Visible = false;
            }
            if (m_daoyan.Text.ToString().Trim() != "")
            {
                daoyan.Visible = false;
            }
            if (m_player.Text.ToString().Trim() != "")
            {
                yanyuan.Visible = false;
            }
            if (m_niandai.Text.ToString().Trim() != "")
            {
                l_niandai.Visible = false;
            }
            if (m_size.Text.ToString().Trim() != "")
            {
                daxiao_.Visible = false;
            }
            if (richTextBox1.Text.ToString().Trim() != "")
            {
                shuoming.Visible = false;
            }



            if (m_name.Text.ToString().Trim() == "" ||
                m_othername.Text.ToString().Trim() == "" ||
                m_player.Text.ToString().Trim() == "" ||
                m_daoyan.Text.ToString().Trim() == "" ||
                m_size.ToString().Trim() == "" ||
                m_niandai.Text.ToString().Trim() == "" ||
                 richTextBox1.Text.ToString().Trim() == "")
            {

                flag = false;
            }

            // The patterns run even on empty fields, so an empty year shows the range message in
            // place of the asterisk.
            bool yearOk = rex.IsMatch(m_niandai.Text.ToString().Trim());
            bool sizeOk = rex2.IsMatch(m_size.Text.ToString().Trim());

            if (yearOk == false)
            {
                l_niandai.Text = ("只能输入1900-2999");
                l_niandai.Visible = true;
                flag = false;
            }

            if (sizeOk == false)
            {
                flag = false;
                daxiao_.Text = ("只能输入1-999");
                daxiao_.Visible = true;
            }



            // A second class whose value is "0" fails the check and turns label9 red with a
            // prompt.
            if (m_class1.SelectedValue.ToString() == "0")
            {
                flag = false;
                label9.Text = "请选择一个类别";
                label9.ForeColor = Color.Red;

            }

            return flag;
        }

        //检查名称
        private void button3_Click_1(object sender, EventArgs e)//检查名称
        {
            try
            {
                if (m_name.Text.ToString().Trim() == "")
                {
                    MessageBox.Show("名称不能为空！", "提示");
                    return;
                }
                // Both parameters are VarChar(100); the other name is sent even when it is empty.
                MySqlParameter[] parameters = {
				new MySqlParameter("?MovieName", MySqlDbType.VarChar,100),
				new MySqlParameter("?MovieOtherName", MySqlDbType.VarChar,100),
					  };
                parameters[0].Value = m_name.Text.ToString().Trim();
                parameters[1].Value = m_othername.Text.ToString().Trim();
                string strSql = "";
                if (iIndex == 0)
                {
                    strSql = ("select MovieName , MovieOtherName from movie where isdelete=0 and MovieName=?MovieName or MovieOtherName=?MovieOtherName");
                }
                else
                {
                    strSql = ("select MovieName , MovieOtherName from movie_m where isdelete=0 and MovieName=?MovieName or MovieOtherName=?MovieOtherName");
                }
                DataSet ds = MySqlHelper.ExecuteDataset(connectionString, strSql, parameters);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    MessageBox.Show("影片已存在！", "提示");
                    isflag = 0;
                }
                else
                {
                    MessageBox.Show("该影片不存在，可以继续！", "提示");
                    isflag = 1;
                    return;
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("EditMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsdsdfsdfsdfsdfsdsdffsdfsdf2sdf34fs234sdfd32a23423ssd");
                    sw.Flush(); sw.Close();
                }
            }
        }
        /// <summary>
        /// Puts whatever path the dialog holds after it closes into the preview and m_photo. The
        /// dialog result is not checked, so cancelling keeps the previous FileName, which is empty
        /// if no file was ever picked.
        /// </summary>
        private void button2_Click_1(object sender, EventArgs e)
        {
            try
            {
                openFileDialog1.ShowDialog();
                string fileName = openFileDialog1.FileName;
                m_image.ImageLocation = fileName;
                m_photo.Text = fileName;

            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("EditMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsdsdfsdfsdfsd324sdffsdsdffsdfsdf2sdf34fs234sdfd32a23423ssd");
                    sw.Flush(); sw.Close();
                }
            }
        }

        /// <summary>
        /// Runs only when Check passes. Collects the control values, picks the poster path, then
        /// runs the same UPDATE on movie and on movie_m, keyed by the MovieID in ds. Success closes
        /// the form; a failed write shows an error and keeps the form open.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            try
            {

                if (Check())
                {
                    string MovieName = m_name.Text.ToString().Trim();
                    string MovieOtherName = m_othername.Text.ToString().Trim();
                    int MovieClassID = Convert.ToInt32(m_class.SelectedValue.ToString().Trim());
                    int MovieAreaID = (int)m_where.SelectedValue;
                    int MovieLanguageID = Convert.ToInt32(m_language.SelectedValue);
                    // Turns the list index back into the 1-based level: index 2 saves 3.
                    int MovieRecommendLevel = m_level.SelectedIndex + 1;
                    int MovieDefinition = m_clear.SelectedIndex + 1;
                    string director = m_daoyan.Text.ToString().Trim();
                    string player = m_player.Text.ToString().Trim();
                    string clear = m_clear.Text.ToString().Trim();
                    string brief = richTextBox1.Text.ToString().Trim();
                    // Check already limited the size to one to three digits, so this conversion
                    // succeeds; the same holds for the year converted into nian below.
                    decimal movieLength = Convert.ToDecimal(m_size.Text.ToString());
                    // MovieJoinTime is overwritten with the current local time on every edit.
                    string joinTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    string imageUrl = "";
                    // An empty poster box keeps the stored path. Otherwise a browsed file whose
                    // path equals the stored one, ignoring case, is refused: D:\img\a.JPG and
                    // d:\img\a.jpg match. If nothing was browsed, FileName is empty and the box's
                    // text, normally the stored path, is saved.
                    if (m_photo.Text == "" || m_photo.Text == null)
                    {
                        imageUrl = ds.Tables[0].Rows[0]["MoviePlacard"].ToString();
                    }
                    else
                    {
                        if (ds.Tables[0].Rows[0]["MoviePlacard"].ToString().ToUpper() == openFileDialog1.FileName.ToUpper())
                        {
                            MessageBox.Show("不能选择相同的图片！", "提示");
                            return;
                        }
                        imageUrl = m_photo.Text.Trim();
                    }
                    int nian = Convert.ToInt32(m_niandai.Text.ToString().Trim());

                    int iRecomand = 0;
                    if (cboxRecommended.Checked)
                    {
                        iRecomand = 1;
                    }

                    // This comes after all values are read, so a save blocked by the name check
                    // returns with no message.
                    if (isflag == 0)
                    {
                        return;
                    }

                    string strSql = "update movie set MovieName=?MovieName,MovieOtherName=?MovieOtherName,MovieClassID=?MovieClassID"
                          + ",MovieAreaID=?MovieAreaID,MovieLanguageID=?MovieLanguageID,MovieRecommendLevel=?MovieRecommendLevel"
                          + ",MovieDirector=?MovieDirector,MoviePlayer=?MoviePlayer,MovieDefinition=?MovieDefinition"
                          + ",MovieBrief=?MovieBrief,MovieSize=?MovieSize,MovieJoinTime=?MovieJoinTime"
                          + ",MoviePlacard=?MoviePlacard,Recommended=?Recommended,MovieAge=?MovieAge";

                    // The SET list must be complete before WHERE is appended. The movie_m Replace
                    // below depends on the text starting with "update movie set".
                    strSql += ",movieClassID1=?MovieClassID1";

                    strSql = strSql + " where MovieID=?MovieID";

                    // One parameter array serves both updates. MovieDefinition gets the definition
                    // text, and MovieID comes from the loaded row, not from ModifyMovie.
                    MySqlParameter[] parameters = {
                        new MySqlParameter("?MovieName", MovieName),
                        new MySqlParameter("?MovieOtherName", MovieOtherName),
                        new MySqlParameter("?MovieClassID", MovieClassID),
                        new MySqlParameter("?MovieAreaID", MovieAreaID),
                        new MySqlParameter("?MovieLanguageID", MovieLanguageID),
                        new MySqlParameter("?MovieRecommendLevel", MovieRecommendLevel),
                        new MySqlParameter("?MovieDirector", director),
                        new MySqlParameter("?MoviePlayer", player),
                        new MySqlParameter("?MovieDefinition", clear),
                        new MySqlParameter("?MovieBrief", MhPublic.Encode(brief)),
                        new MySqlParameter("?MovieSize", movieLength),
                        new MySqlParameter("?MovieJoinTime", joinTime),
                        new MySqlParameter("?MoviePlacard", imageUrl),
                        new MySqlParameter("?Recommended", iRecomand),
                        new MySqlParameter("?MovieAge", nian),
                        new MySqlParameter("?MovieClassID1", m_class1.SelectedValue),
                        new MySqlParameter("?MovieID", ds.Tables[0].Rows[0]["MovieID"])
                    };

                    try
                    {
                    
                        try
                        {
                            MySqlHelper.ExecuteNonQuery(connectionString, strSql, parameters);
                        }
                        catch
                        {
                            throw;
                        }

                        // Only the table name changes; the WHERE still matches the same MovieID.
                        strSql = strSql.Replace("update movie set", "update movie_m set");
                        // Each write passes its exception to the outer handler, so the movie_m update
                        // is skipped if the movie update fails, and success shows only when both run.
                        try
                        {
                            MySqlHelper.ExecuteNonQuery(connectionString, strSql, parameters);
                        }
                        catch
                        {
                            throw;
                        }

                        MessageBox.Show("信息更新成功！", "提示");
                        Close();
                    }
                    catch
                    {
                     
                        MessageBox.Show("发生异常，信息没有保存成功！", "提示");
                    }
                    
                }
                else
                {
                    MessageBox.Show("您输入的数据不完整或数据错误，请检查后再保存！！！", "提示");
                }

            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("EditMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsdsdfsdfsdfsdfsdsdffsdfs2342314df2sdf34fs234sdfd32a23423ssd");
                    sw.Flush(); sw.Close();
                }
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Fetches the poster bytes for ModifyMovie.movie_id from the remoting object at tcpUrl,
        /// overwrites the local file at the stored poster path and reloads the preview.
        /// Activator.GetObject only builds a proxy, so connection errors surface at the
        /// GetFileImaged call; the catch logs them along with a missing ds row.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            try
            {
                Hello helloObj = (Hello)Activator.GetObject(
                    typeof(Hello), tcpUrl);
                byte[] fileInfo = helloObj.GetFileImaged(ModifyMovie.movie_id.ToString().Trim());

                // File.Delete does not throw when the file is absent, so a first fetch still
                // writes the file; the old poster is removed before the new bytes are written.
                File.Delete(ds.Tables[0].Rows[0]["MoviePlacard"].ToString());

                using (FileStream fs = new FileStream(ds.Tables[0].Rows[0]["MoviePlacard"].ToString(), FileMode.Create))
                {
                    fs.Write(fileInfo, 0, fileInfo.Length);
                    fs.Flush(); fs.Close();
                }
                m_image.ImageLocation =
                    ds.Tables[0].Rows[0]["MoviePlacard"].ToString();
            }
            catch (Exception ex)
            {

                using (StreamWriter sw = File.CreateText("EditMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsdsdfsdfsdfsdfsdsdffs324sdf23432dfsdf2sdf34fs234sdfd32a23423ssd");
                    sw.Flush(); sw.Close();
                }
            }

        }
   
    }
}
