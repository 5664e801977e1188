/*
 * Shows one movie record from a MySQL database in a read-only, two-tab form: basic details on one
 * tab and the poster on the other. Each constructor first builds the controls, then fills the
 * area, class and language drop-downs from their lookup tables. The constructors that take an id
 * then call BindInfo, which reads the record and copies its columns into the controls. Each step
 * catches its own exceptions and writes the message to LookMovieInfo.cs.log, so a failed step
 * leaves its controls empty and the form still opens.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using MySql.Data.MySqlClient;

namespace FastMovieItem
{
    /// <summary>
    /// 获取影视信息
    /// </summary>
    public class LookMovieInfo : Form
    {
        #region 窗体边框及关闭按钮。
        /// <summary>
        /// Frees the designer container only on an explicit dispose; the base call then disposes
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.txtPlayer = new System.Windows.Forms.TextBox();
            this.txtMovieSize = new System.Windows.Forms.TextBox();
            this.txtSay = new System.Windows.Forms.TextBox();
            this.MovieSize = new System.Windows.Forms.Label();
            this.lblMovieDirector = new System.Windows.Forms.Label();
            this.lblMovieOtherName = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.txtTags = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.numHitCount = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dirPath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.combArea = new System.Windows.Forms.ComboBox();
            this.lblArea = new System.Windows.Forms.Label();
            this.combMovieClass = new System.Windows.Forms.ComboBox();
            this.combLanguage = new System.Windows.Forms.ComboBox();
            this.txtMovieName = new System.Windows.Forms.TextBox();
            this.txtMovieOtherName = new System.Windows.Forms.TextBox();
            this.txtMovieDirector = new System.Windows.Forms.TextBox();
            this.lblClass = new System.Windows.Forms.Label();
            this.lblMovieLanguageID = new System.Windows.Forms.Label();
            this.lblPlayer = new System.Windows.Forms.Label();
            this.lblSay = new System.Windows.Forms.Label();
            this.lblMovieName = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lblPic = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHitCount)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // txtPlayer
            // 
            this.txtPlayer.Location = new System.Drawing.Point(89, 140);
            this.txtPlayer.Name = "txtPlayer";
            this.txtPlayer.ReadOnly = true;
            this.txtPlayer.Size = new System.Drawing.Size(330, 21);
            this.txtPlayer.TabIndex = 31;
            // 
            // txtMovieSize
            // 
            this.txtMovieSize.Location = new System.Drawing.Point(280, 79);
            this.txtMovieSize.Name = "txtMovieSize";
            this.txtMovieSize.ReadOnly = true;
            this.txtMovieSize.Size = new System.Drawing.Size(100, 21);
            this.txtMovieSize.TabIndex = 30;
            // 
            // txtSay
            // 
            this.txtSay.Location = new System.Drawing.Point(89, 281);
            this.txtSay.Multiline = true;
            this.txtSay.Name = "txtSay";
            this.txtSay.ReadOnly = true;
            this.txtSay.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSay.Size = new System.Drawing.Size(330, 115);
            this.txtSay.TabIndex = 29;
            // 
            // MovieSize
            // 
            this.MovieSize.AutoSize = true;
            this.MovieSize.Location = new System.Drawing.Point(209, 82);
            this.MovieSize.Name = "MovieSize";
            this.MovieSize.Size = new System.Drawing.Size(65, 12);
            this.MovieSize.TabIndex = 28;
            this.MovieSize.Text = "文件大小：";
            // 
            // lblMovieDirector
            // 
            this.lblMovieDirector.AutoSize = true;
            this.lblMovieDirector.Location = new System.Drawing.Point(8, 111);
            this.lblMovieDirector.Name = "lblMovieDirector";
            this.lblMovieDirector.Size = new System.Drawing.Size(41, 12);
            this.lblMovieDirector.TabIndex = 27;
            this.lblMovieDirector.Text = "导演：";
            // 
            // lblMovieOtherName
            // 
            this.lblMovieOtherName.AutoSize = true;
            this.lblMovieOtherName.Location = new System.Drawing.Point(8, 50);
            this.lblMovieOtherName.Name = "lblMovieOtherName";
            this.lblMovieOtherName.Size = new System.Drawing.Size(65, 12);
            this.lblMovieOtherName.TabIndex = 26;
            this.lblMovieOtherName.Text = "影视别名：";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(443, 437);
            this.tabControl1.TabIndex = 2;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.txtTags);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.numHitCount);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.dirPath);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.combArea);
            this.tabPage1.Controls.Add(this.lblArea);
            this.tabPage1.Controls.Add(this.combMovieClass);
            this.tabPage1.Controls.Add(this.combLanguage);
            this.tabPage1.Controls.Add(this.txtMovieName);
            this.tabPage1.Controls.Add(this.txtMovieOtherName);
            this.tabPage1.Controls.Add(this.txtMovieDirector);
            this.tabPage1.Controls.Add(this.txtPlayer);
            this.tabPage1.Controls.Add(this.txtMovieSize);
            this.tabPage1.Controls.Add(this.txtSay);
            this.tabPage1.Controls.Add(this.MovieSize);
            this.tabPage1.Controls.Add(this.lblMovieDirector);
            this.tabPage1.Controls.Add(this.lblMovieOtherName);
            this.tabPage1.Controls.Add(this.lblClass);
            this.tabPage1.Controls.Add(this.lblMovieLanguageID);
            this.tabPage1.Controls.Add(this.lblPlayer);
            this.tabPage1.Controls.Add(this.lblSay);
            this.tabPage1.Controls.Add(this.lblMovieName);
            this.tabPage1.Location = new System.Drawing.Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(435, 412);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "基本资料";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // txtTags
            // 
            this.txtTags.Location = new System.Drawing.Point(89, 204);
            this.txtTags.Multiline = true;
            this.txtTags.Name = "txtTags";
            this.txtTags.ReadOnly = true;
            this.txtTags.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtTags.Size = new System.Drawing.Size(330, 62);
            this.txtTags.TabIndex = 345;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 213);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 344;
            this.label4.Text = "标签：";
            // 
            // numHitCount
            // 
            this.numHitCount.Enabled = false;
            this.numHitCount.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.numHitCount.Location = new System.Drawing.Point(362, 109);
            this.numHitCount.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.numHitCount.Name = "numHitCount";
            this.numHitCount.ReadOnly = true;
            this.numHitCount.Size = new System.Drawing.Size(58, 21);
            this.numHitCount.TabIndex = 343;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(300, 111);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 12);
            this.label3.TabIndex = 342;
            this.label3.Text = "点击率:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(386, 73);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(11, 12);
            this.label1.TabIndex = 43;
            this.label1.Text = "M";
            // 
            // dirPath
            // 
            this.dirPath.Location = new System.Drawing.Point(419, 180);
            this.dirPath.Name = "dirPath";
            this.dirPath.ReadOnly = true;
            this.dirPath.Size = new System.Drawing.Size(330, 21);
            this.dirPath.TabIndex = 42;
            this.dirPath.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(333, 183);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 41;
            this.label2.Text = "文件存放路径：";
            this.label2.Visible = false;
            // 
            // combArea
            // 
            this.combArea.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combArea.Enabled = false;
            this.combArea.FormattingEnabled = true;
            this.combArea.Location = new System.Drawing.Point(263, 170);
            this.combArea.Name = "combArea";
            this.combArea.Size = new System.Drawing.Size(121, 20);
            this.combArea.TabIndex = 40;
            // 
            // lblArea
            // 
            this.lblArea.AutoSize = true;
            this.lblArea.Location = new System.Drawing.Point(216, 173);
            this.lblArea.Name = "lblArea";
            this.lblArea.Size = new System.Drawing.Size(41, 12);
            this.lblArea.TabIndex = 39;
            this.lblArea.Text = "地区：";
            // 
            // combMovieClass
            // 
            this.combMovieClass.DropDownHeight = 156;
            this.combMovieClass.Enabled = false;
            this.combMovieClass.FormattingEnabled = true;
            this.combMovieClass.IntegralHeight = false;
            this.combMovieClass.Location = new System.Drawing.Point(89, 79);
            this.combMovieClass.MaxDropDownItems = 15;
            this.combMovieClass.Name = "combMovieClass";
            this.combMovieClass.Size = new System.Drawing.Size(100, 20);
            this.combMovieClass.TabIndex = 36;
            // 
            // combLanguage
            // 
            this.combLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combLanguage.Enabled = false;
            this.combLanguage.FormattingEnabled = true;
            this.combLanguage.Location = new System.Drawing.Point(89, 170);
            this.combLanguage.Name = "combLanguage";
            this.combLanguage.Size = new System.Drawing.Size(121, 20);
            this.combLanguage.TabIndex = 35;
            // 
            // txtMovieName
            // 
            this.txtMovieName.Location = new System.Drawing.Point(89, 15);
            this.txtMovieName.Name = "txtMovieName";
            this.txtMovieName.ReadOnly = true;
            this.txtMovieName.Size = new System.Drawing.Size(147, 21);
            this.txtMovieName.TabIndex = 34;
            // 
            // txtMovieOtherName
            // 
            this.txtMovieOtherName.Location = new System.Drawing.Point(89, 47);
            this.txtMovieOtherName.Name = "txtMovieOtherName";
            this.txtMovieOtherName.ReadOnly = true;
            this.txtMovieOtherName.Size = new System.Drawing.Size(330, 21);
            this.txtMovieOtherName.TabIndex = 33;
            // 
            // txtMovieDirector
            // 
            this.txtMovieDirector.Location = new System.Drawing.Point(89, 108);
            this.txtMovieDirector.Name = "txtMovieDirector";
            this.txtMovieDirector.ReadOnly = true;
            this.txtMovieDirector.Size = new System.Drawing.Size(185, 21);
            this.txtMovieDirector.TabIndex = 32;
            // 
            // lblClass
            // 
            this.lblClass.AutoSize = true;
            this.lblClass.Location = new System.Drawing.Point(8, 82);
            this.lblClass.Name = "lblClass";
            this.lblClass.Size = new System.Drawing.Size(65, 12);
            this.lblClass.TabIndex = 25;
            this.lblClass.Text = "影视类型：";
            // 
            // lblMovieLanguageID
            // 
            this.lblMovieLanguageID.AutoSize = true;
            this.lblMovieLanguageID.Location = new System.Drawing.Point(8, 173);
            this.lblMovieLanguageID.Name = "lblMovieLanguageID";
            this.lblMovieLanguageID.Size = new System.Drawing.Size(41, 12);
            this.lblMovieLanguageID.TabIndex = 24;
            this.lblMovieLanguageID.Text = "语言：";
            // 
            // lblPlayer
            // 
            this.lblPlayer.AutoSize = true;
            this.lblPlayer.Location = new System.Drawing.Point(8, 143);
            this.lblPlayer.Name = "lblPlayer";
            this.lblPlayer.Size = new System.Drawing.Size(41, 12);
            this.lblPlayer.TabIndex = 23;
            this.lblPlayer.Text = "演员：";
            // 
            // lblSay
            // 
            this.lblSay.AutoSize = true;
            this.lblSay.Location = new System.Drawing.Point(8, 307);
            this.lblSay.Name = "lblSay";
            this.lblSay.Size = new System.Drawing.Size(65, 12);
            this.lblSay.TabIndex = 22;
            this.lblSay.Text = "影视简介：";
            // 
            // lblMovieName
            // 
            this.lblMovieName.AutoSize = true;
            this.lblMovieName.Location = new System.Drawing.Point(8, 18);
            this.lblMovieName.Name = "lblMovieName";
            this.lblMovieName.Size = new System.Drawing.Size(65, 12);
            this.lblMovieName.TabIndex = 21;
            this.lblMovieName.Text = "影视名称：";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.lblPic);
            this.tabPage2.Controls.Add(this.pictureBox1);
            this.tabPage2.Location = new System.Drawing.Point(4, 21);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(435, 412);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "查看海报";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // lblPic
            // 
            this.lblPic.AutoSize = true;
            this.lblPic.Location = new System.Drawing.Point(8, 15);
            this.lblPic.Name = "lblPic";
            this.lblPic.Size = new System.Drawing.Size(41, 12);
            this.lblPic.TabIndex = 1;
            this.lblPic.Text = "海报：";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(10, 30);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(417, 374);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // LookMovieInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(443, 437);
            this.Controls.Add(this.tabControl1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LookMovieInfo";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "查看影视信息";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHitCount)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and the check in
        /// Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        /// <summary>
        /// The field initializer runs before any constructor body, so every Bind method sees the
        /// connection string.
        /// </summary>
        private string connectionString = Program.connectionString;
        /// <summary>
        /// Binds the lookup lists but loads no record, so the text boxes stay empty and every
        /// drop-down shows no selection.
        /// </summary>
        public LookMovieInfo()
        {
            try
            {
                InitializeComponent();

                // The lookup lists must be bound before BindInfo, which selects entries in them by
                // value.
                BindArea();
                BindMovieClass();
                BindLanguage();
            }
            catch (Exception ex)
            {
                // File.CreateText overwrites an existing log, so only the latest failure is kept.
                // The Bind methods catch their own errors, so this handler mostly sees failures in
                // InitializeComponent.
                using (StreamWriter sw = File.CreateText("LookMovieInfo.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssd34sdffd342342fd3sd2342342f2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Binds the lists before BindInfo so that the record's IDs can select matching entries.
        /// </summary>
        public LookMovieInfo(string id)
        {
            try
            {
                InitializeComponent();

                BindArea();
                BindMovieClass();
                BindLanguage();
                BindInfo(id);
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("LookMovieInfo.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssd34sdffd342342fd3sdf2ass234sdfdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Runs the same steps as LookMovieInfo(string id), loading the record by id through
        /// BindInfo.
        /// </summary>
        public LookMovieInfo(string id, string tableName)
        {
            try
            {
                InitializeComponent();

                BindArea();
                BindMovieClass();
                BindLanguage();
                BindInfo(id);
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("LookMovieInfo.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssd34s34sdf234dffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// 绑定具体信息
        /// </summary>
        /// <param name="id"></param>
        private void BindInfo(string id)
        {
            try
            {
                string strSql = string.Empty;
                // Only rows with isdelete=0 qualify, and limit 1 keeps at most one. The id is
                // passed as the @MovieId parameter rather than joined into the SQL text.
                strSql = "select MovieName,MovieOtherName,MovieClassID,MovieDirector,MoviePlayer,MovieLanguageID,MovieAreaID,MovieSize,MovieBrief,MoviePlacard,FilePath,HitCount,Tags from movie a where a.isdelete=0 and a.MovieId=@MovieId limit 1 ";
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, strSql, new MySqlParameter("@MovieId", id)).Tables[0];
                // movie_m is queried only when movie has no live row for this id. If both are
                // empty, the controls keep their unselected or empty state.
                if (dt.Rows.Count <= 0)
                {
                    strSql = "select MovieName,MovieOtherName,MovieClassID,MovieDirector,MoviePlayer,MovieLanguageID,MovieAreaID,MovieSize,MovieBrief,MoviePlacard,FilePath,HitCount,Tags from movie_m a where a.isdelete=0 and a.MovieId=@MovieId limit 1 ";
                    dt = MySqlHelper.ExecuteDataset(connectionString, strSql, new MySqlParameter("@MovieId", id)).Tables[0];
                }
                if (dt.Rows.Count > 0)
                {
                    this.txtMovieName.Text = dt.Rows[0]["MovieName"].ToString();
                    this.txtMovieOtherName.Text = dt.Rows[0]["MovieOtherName"].ToString();
                    // MovieClassID is matched against the MovieClassID values bound in
                    // BindMovieClass; if nothing matches, the combo keeps the -1 selection.
                    this.combMovieClass.SelectedValue = dt.Rows[0]["MovieClassID"];
                    this.txtMovieDirector.Text = dt.Rows[0]["MovieDirector"].ToString();
                    this.txtPlayer.Text = dt.Rows[0]["MoviePlayer"].ToString();
                    // Matching by SelectedValue depends on BindLanguage and BindArea having set
                    // ValueMember. An ID with no matching entry leaves the drop-down unselected.
                    this.combLanguage.SelectedValue = dt.Rows[0]["MovieLanguageID"].ToString();
                    this.combArea.SelectedValue = dt.Rows[0]["MovieAreaID"].ToString();
                    this.txtMovieSize.Text = dt.Rows[0]["MovieSize"].ToString();
                    this.txtSay.Text = dt.Rows[0]["MovieBrief"].ToString();
                    // Setting ImageLocation makes the PictureBox load the poster itself from that
                    // path or URL. The Zoom mode set in the designer scales it to fit.
                    this.pictureBox1.ImageLocation = dt.Rows[0]["MoviePlacard"].ToString();
                    // A HitCount that is null or not numeric falls back to 0. For example, DBNull
                    // turns into "", int.Parse throws, and the empty catch leaves hitCount at 0.
                    int hitCount = 0;
                    try
                    {
                        hitCount = int.Parse(dt.Rows[0]["HitCount"].ToString());
                    }
                    catch 
                    { }
                    // numHitCount allows 0 to 99999. A larger count makes this setter throw, the
                    // outer catch logs it, and Tags is then left blank.
                    this.numHitCount.Value = hitCount;
                    this.txtTags.Text = dt.Rows[0]["Tags"].ToString();
                }
                // The window title becomes the movie name, or an empty string when no row was
                // found.
                this.Text = this.txtMovieName.Text;
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("LookMovieInfo.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssd34sdffd342342fd3s234sdf23df2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// 绑定影视类
        /// </summary>
        private void BindMovieClass()
        {
            try
            {
                // Rows come back ordered by ID, so the drop-down lists classes in ID order.
                string strSql = "select * from movieclass order by MovieClassID";
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, strSql).Tables[0];
                // The class list is bound only when the table has rows. The SelectedIndex reset
                // below runs either way, so no class is preselected.
                if (dt.Rows.Count > 0)
                {
                    this.combMovieClass.DataSource = dt.DefaultView;
                    this.combMovieClass.DisplayMember = "MovieClassName";
                    this.combMovieClass.ValueMember = "MovieClassID";
                }
                this.combMovieClass.SelectedIndex = -1;
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("LookMovieInfo.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4s324sdf23sd34sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// 绑定语言
        /// </summary>
        private void BindLanguage()
        {
            try
            {
                // An empty table still binds here, which gives an empty drop-down with nothing
                // selected.
                string strSql = "select * from movielanguage order by MovieLanguageID";
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, strSql).Tables[0];
                this.combLanguage.DataSource = dt.DefaultView;
                this.combLanguage.DisplayMember = "MovieLanguage";
                this.combLanguage.ValueMember = "MovieLanguageID";
                // Clearing the selection after binding stops the first language from showing when
                // the record does not set one.
                this.combLanguage.SelectedIndex = -1;
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("LookMovieInfo.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssd34sdffd342323423442fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// 绑定地区
        /// </summary>
        private void BindArea()
        {
            try
            {
                // DisplayMember shows MovieAreaName while ValueMember holds MovieAreaID, which is
                // what BindInfo matches against.
                string strSql = "select * from moviearea order by MovieAreaID";
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, strSql).Tables[0];
                this.combArea.DataSource = dt.DefaultView;
                this.combArea.DisplayMember = "MovieAreaName";
                this.combArea.ValueMember = "MovieAreaID";
                // Without this reset, binding would select the first area by default.
                this.combArea.SelectedIndex = -1;
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("LookMovieInfo.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sd34234234f4ssd34sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        private TextBox txtPlayer;
        private TextBox txtMovieSize;
        private TextBox txtSay;
        private Label MovieSize;
        private Label lblMovieDirector;
        private Label lblMovieOtherName;
        private TabPage tabPage1;
        private ComboBox combArea;
        private Label lblArea;
        private ComboBox combLanguage;
        private TextBox txtMovieName;
        private TextBox txtMovieOtherName;
        private TextBox txtMovieDirector;
        private Label lblClass;
        private Label lblMovieLanguageID;
        private Label lblPlayer;
        private Label lblSay;
        private Label lblMovieName;
        private TabPage tabPage2;
        private Label lblPic;
        private PictureBox pictureBox1;
        private Label label2;
        /// <summary>
        /// dirPath is hidden and read-only; it is the only source of the path that button1_Click
        /// opens.
        /// </summary>
        private TextBox dirPath;
        private ComboBox combMovieClass;
        private Label label1;
        internal TabControl tabControl1;

        /// <summary>
        /// Asks the shell to open the stored path, so a folder opens in the file browser and a file
        /// opens in its default program. A blank path does nothing.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(dirPath.Text.Trim()))
                {
                    // Trim lets a path with surrounding spaces open, while a path of spaces only
                    // counts as blank.
                    System.Diagnostics.Process.Start(dirPath.Text.Trim());
                }
            }
            catch (Exception ex) 
            {
                // A path that cannot be opened is logged here rather than shown to the user.
                using (StreamWriter sw = File.CreateText("LookMovieInfo.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4234234324ssd34sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        private TextBox txtTags;
        private Label label4;
        /// <summary>
        /// It is disabled and read-only, so the hit count can only be displayed, never edited.
        /// </summary>
        private NumericUpDown numHitCount;
        private Label label3;
    }
}
