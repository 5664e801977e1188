namespace FastMovieItem
{
    partial class AddMovie
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddMovie));
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnViewPic = new System.Windows.Forms.Button();
            this.chkRecommend = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnSelFile = new System.Windows.Forms.Button();
            this.txtSavePath = new System.Windows.Forms.TextBox();
            this.btnSelPlacard = new System.Windows.Forms.Button();
            this.txtMoviePlacard = new System.Windows.Forms.TextBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.mingcheng = new System.Windows.Forms.Label();
            this.yanyuan = new System.Windows.Forms.Label();
            this.daoyan = new System.Windows.Forms.Label();
            this.other = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtMoviePlayer = new System.Windows.Forms.TextBox();
            this.txtMovieDirector = new System.Windows.Forms.TextBox();
            this.txtMovieName = new System.Windows.Forms.TextBox();
            this.txtMovieOtherName = new System.Windows.Forms.TextBox();
            this.btnADD = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtMovieAge = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.cmbDirector = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.btnCheckName = new System.Windows.Forms.Button();
            this.cmbRecommendLevel = new System.Windows.Forms.ComboBox();
            this.cmbLanguageId = new System.Windows.Forms.ComboBox();
            this.cmbArea = new System.Windows.Forms.ComboBox();
            this.cmdClassId = new System.Windows.Forms.ComboBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbMovie = new System.Windows.Forms.ComboBox();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.cmbMovie);
            this.panel2.Controls.Add(this.btnViewPic);
            this.panel2.Controls.Add(this.chkRecommend);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.btnSelFile);
            this.panel2.Controls.Add(this.txtSavePath);
            this.panel2.Controls.Add(this.btnSelPlacard);
            this.panel2.Controls.Add(this.txtMoviePlacard);
            this.panel2.Controls.Add(this.btnClear);
            this.panel2.Controls.Add(this.mingcheng);
            this.panel2.Controls.Add(this.yanyuan);
            this.panel2.Controls.Add(this.daoyan);
            this.panel2.Controls.Add(this.other);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.txtMoviePlayer);
            this.panel2.Controls.Add(this.txtMovieDirector);
            this.panel2.Controls.Add(this.txtMovieName);
            this.panel2.Controls.Add(this.txtMovieOtherName);
            this.panel2.Controls.Add(this.btnADD);
            this.panel2.Controls.Add(this.label15);
            this.panel2.Controls.Add(this.label14);
            this.panel2.Controls.Add(this.label13);
            this.panel2.Controls.Add(this.label12);
            this.panel2.Controls.Add(this.label11);
            this.panel2.Controls.Add(this.label10);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.txtMovieAge);
            this.panel2.Controls.Add(this.label21);
            this.panel2.Controls.Add(this.cmbDirector);
            this.panel2.Controls.Add(this.label18);
            this.panel2.Controls.Add(this.btnCheckName);
            this.panel2.Controls.Add(this.cmbRecommendLevel);
            this.panel2.Controls.Add(this.cmbLanguageId);
            this.panel2.Controls.Add(this.cmbArea);
            this.panel2.Controls.Add(this.cmdClassId);
            this.panel2.Controls.Add(this.richTextBox1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.ImeMode = System.Windows.Forms.ImeMode.On;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(530, 437);
            this.panel2.TabIndex = 2;
            // 
            // btnViewPic
            // 
            this.btnViewPic.Location = new System.Drawing.Point(429, 180);
            this.btnViewPic.Name = "btnViewPic";
            this.btnViewPic.Size = new System.Drawing.Size(75, 23);
            this.btnViewPic.TabIndex = 14;
            this.btnViewPic.Text = "预览";
            this.btnViewPic.UseVisualStyleBackColor = true;
            this.btnViewPic.Click += new System.EventHandler(this.btnViewPic_Click);
            // 
            // chkRecommend
            // 
            this.chkRecommend.AutoSize = true;
            this.chkRecommend.Location = new System.Drawing.Point(396, 156);
            this.chkRecommend.Name = "chkRecommend";
            this.chkRecommend.Size = new System.Drawing.Size(48, 16);
            this.chkRecommend.TabIndex = 11;
            this.chkRecommend.Text = "推荐";
            this.chkRecommend.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(333, 157);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 12);
            this.label4.TabIndex = 348;
            this.label4.Text = "网吧推荐:";
            // 
            // btnSelFile
            // 
            this.btnSelFile.Location = new System.Drawing.Point(484, 214);
            this.btnSelFile.Name = "btnSelFile";
            this.btnSelFile.Size = new System.Drawing.Size(20, 19);
            this.btnSelFile.TabIndex = 16;
            this.btnSelFile.Text = "…";
            this.btnSelFile.UseVisualStyleBackColor = true;
            this.btnSelFile.Click += new System.EventHandler(this.btnSelFile_Click);
            // 
            // txtSavePath
            // 
            this.txtSavePath.Location = new System.Drawing.Point(91, 213);
            this.txtSavePath.Name = "txtSavePath";
            this.txtSavePath.Size = new System.Drawing.Size(414, 21);
            this.txtSavePath.TabIndex = 15;
            // 
            // btnSelPlacard
            // 
            this.btnSelPlacard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnSelPlacard.Location = new System.Drawing.Point(402, 183);
            this.btnSelPlacard.Name = "btnSelPlacard";
            this.btnSelPlacard.Size = new System.Drawing.Size(20, 19);
            this.btnSelPlacard.TabIndex = 13;
            this.btnSelPlacard.Text = "…";
            this.btnSelPlacard.UseVisualStyleBackColor = true;
            this.btnSelPlacard.Click += new System.EventHandler(this.btnSelPlacard_Click);
            // 
            // txtMoviePlacard
            // 
            this.txtMoviePlacard.Location = new System.Drawing.Point(91, 182);
            this.txtMoviePlacard.Name = "txtMoviePlacard";
            this.txtMoviePlacard.Size = new System.Drawing.Size(332, 21);
            this.txtMoviePlacard.TabIndex = 12;
            // 
            // btnClear
            // 
            this.btnClear.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnClear.BackgroundImage")));
            this.btnClear.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnClear.FlatAppearance.BorderSize = 0;
            this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClear.Location = new System.Drawing.Point(299, 395);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 19;
            this.btnClear.Text = "清除";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // mingcheng
            // 
            this.mingcheng.AutoSize = true;
            this.mingcheng.ForeColor = System.Drawing.Color.Red;
            this.mingcheng.Location = new System.Drawing.Point(238, 37);
            this.mingcheng.Name = "mingcheng";
            this.mingcheng.Size = new System.Drawing.Size(11, 12);
            this.mingcheng.TabIndex = 341;
            this.mingcheng.Text = "*";
            this.mingcheng.Visible = false;
            // 
            // yanyuan
            // 
            this.yanyuan.AutoSize = true;
            this.yanyuan.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.yanyuan.ForeColor = System.Drawing.Color.Red;
            this.yanyuan.Location = new System.Drawing.Point(238, 68);
            this.yanyuan.Name = "yanyuan";
            this.yanyuan.Size = new System.Drawing.Size(14, 14);
            this.yanyuan.TabIndex = 338;
            this.yanyuan.Text = "*";
            this.yanyuan.Visible = false;
            // 
            // daoyan
            // 
            this.daoyan.AutoSize = true;
            this.daoyan.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.daoyan.ForeColor = System.Drawing.Color.Red;
            this.daoyan.Location = new System.Drawing.Point(238, 126);
            this.daoyan.Name = "daoyan";
            this.daoyan.Size = new System.Drawing.Size(14, 14);
            this.daoyan.TabIndex = 337;
            this.daoyan.Text = "*";
            this.daoyan.Visible = false;
            // 
            // other
            // 
            this.other.AutoSize = true;
            this.other.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.other.ForeColor = System.Drawing.Color.Red;
            this.other.Location = new System.Drawing.Point(238, 96);
            this.other.Name = "other";
            this.other.Size = new System.Drawing.Size(14, 14);
            this.other.TabIndex = 336;
            this.other.Text = "*";
            this.other.UseMnemonic = false;
            this.other.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(203, 160);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(101, 12);
            this.label3.TabIndex = 333;
            this.label3.Text = "*在1900-2999之间";
            // 
            // txtMoviePlayer
            // 
            this.txtMoviePlayer.Location = new System.Drawing.Point(91, 66);
            this.txtMoviePlayer.Name = "txtMoviePlayer";
            this.txtMoviePlayer.Size = new System.Drawing.Size(142, 21);
            this.txtMoviePlayer.TabIndex = 3;
            // 
            // txtMovieDirector
            // 
            this.txtMovieDirector.Location = new System.Drawing.Point(91, 124);
            this.txtMovieDirector.Name = "txtMovieDirector";
            this.txtMovieDirector.Size = new System.Drawing.Size(142, 21);
            this.txtMovieDirector.TabIndex = 7;
            // 
            // txtMovieName
            // 
            this.txtMovieName.Location = new System.Drawing.Point(90, 33);
            this.txtMovieName.Name = "txtMovieName";
            this.txtMovieName.Size = new System.Drawing.Size(142, 21);
            this.txtMovieName.TabIndex = 0;
            // 
            // txtMovieOtherName
            // 
            this.txtMovieOtherName.Location = new System.Drawing.Point(91, 95);
            this.txtMovieOtherName.Name = "txtMovieOtherName";
            this.txtMovieOtherName.Size = new System.Drawing.Size(142, 21);
            this.txtMovieOtherName.TabIndex = 5;
            // 
            // btnADD
            // 
            this.btnADD.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnADD.BackgroundImage")));
            this.btnADD.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnADD.FlatAppearance.BorderSize = 0;
            this.btnADD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnADD.Location = new System.Drawing.Point(176, 395);
            this.btnADD.Name = "btnADD";
            this.btnADD.Size = new System.Drawing.Size(76, 23);
            this.btnADD.TabIndex = 18;
            this.btnADD.Text = "添加";
            this.btnADD.UseVisualStyleBackColor = true;
            this.btnADD.Click += new System.EventHandler(this.btnADD_Click);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(28, 185);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(59, 12);
            this.label15.TabIndex = 309;
            this.label15.Text = "海报图片:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(52, 128);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(35, 12);
            this.label14.TabIndex = 308;
            this.label14.Text = "导演:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(357, 9);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(35, 12);
            this.label13.TabIndex = 307;
            this.label13.Text = "类别:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(52, 70);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(35, 12);
            this.label12.TabIndex = 306;
            this.label12.Text = "演员:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(357, 90);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(35, 12);
            this.label11.TabIndex = 305;
            this.label11.Text = "地区:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(52, 243);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(35, 12);
            this.label10.TabIndex = 304;
            this.label10.Text = "简介:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(333, 117);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 12);
            this.label7.TabIndex = 302;
            this.label7.Text = "推荐级别:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(28, 99);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 12);
            this.label6.TabIndex = 301;
            this.label6.Text = "影视别名:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(345, 63);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 12);
            this.label5.TabIndex = 300;
            this.label5.Text = "清晰度:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(357, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 12);
            this.label2.TabIndex = 298;
            this.label2.Text = "语言:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(27, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 297;
            this.label1.Text = "影视名称:";
            // 
            // txtMovieAge
            // 
            this.txtMovieAge.Location = new System.Drawing.Point(91, 151);
            this.txtMovieAge.Name = "txtMovieAge";
            this.txtMovieAge.Size = new System.Drawing.Size(106, 21);
            this.txtMovieAge.TabIndex = 9;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(28, 160);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(59, 12);
            this.label21.TabIndex = 327;
            this.label21.Text = "发行年代:";
            // 
            // cmbDirector
            // 
            this.cmbDirector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDirector.FormattingEnabled = true;
            this.cmbDirector.Items.AddRange(new object[] {
            "一般",
            "中",
            "清晰"});
            this.cmbDirector.Location = new System.Drawing.Point(398, 61);
            this.cmbDirector.Name = "cmbDirector";
            this.cmbDirector.Size = new System.Drawing.Size(107, 20);
            this.cmbDirector.TabIndex = 6;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(28, 216);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(59, 12);
            this.label18.TabIndex = 332;
            this.label18.Text = "文件路径:";
            // 
            // btnCheckName
            // 
            this.btnCheckName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCheckName.BackgroundImage")));
            this.btnCheckName.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCheckName.FlatAppearance.BorderSize = 0;
            this.btnCheckName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCheckName.Location = new System.Drawing.Point(255, 31);
            this.btnCheckName.Name = "btnCheckName";
            this.btnCheckName.Size = new System.Drawing.Size(70, 23);
            this.btnCheckName.TabIndex = 1;
            this.btnCheckName.Text = "检测名称";
            this.btnCheckName.UseVisualStyleBackColor = true;
            this.btnCheckName.Click += new System.EventHandler(this.btnCheckName_Click);
            // 
            // cmbRecommendLevel
            // 
            this.cmbRecommendLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRecommendLevel.FormattingEnabled = true;
            this.cmbRecommendLevel.Items.AddRange(new object[] {
            "一级",
            "二级",
            "三级",
            "四级",
            "五级"});
            this.cmbRecommendLevel.Location = new System.Drawing.Point(398, 113);
            this.cmbRecommendLevel.Name = "cmbRecommendLevel";
            this.cmbRecommendLevel.Size = new System.Drawing.Size(107, 20);
            this.cmbRecommendLevel.TabIndex = 10;
            // 
            // cmbLanguageId
            // 
            this.cmbLanguageId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguageId.FormattingEnabled = true;
            this.cmbLanguageId.Location = new System.Drawing.Point(398, 35);
            this.cmbLanguageId.Name = "cmbLanguageId";
            this.cmbLanguageId.Size = new System.Drawing.Size(107, 20);
            this.cmbLanguageId.TabIndex = 4;
            // 
            // cmbArea
            // 
            this.cmbArea.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbArea.FormattingEnabled = true;
            this.cmbArea.Location = new System.Drawing.Point(398, 87);
            this.cmbArea.Name = "cmbArea";
            this.cmbArea.Size = new System.Drawing.Size(107, 20);
            this.cmbArea.TabIndex = 8;
            // 
            // cmdClassId
            // 
            this.cmdClassId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmdClassId.FormattingEnabled = true;
            this.cmdClassId.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdClassId.Location = new System.Drawing.Point(398, 9);
            this.cmdClassId.Name = "cmdClassId";
            this.cmdClassId.Size = new System.Drawing.Size(107, 20);
            this.cmdClassId.TabIndex = 2;
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(91, 240);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(413, 146);
            this.richTextBox1.TabIndex = 17;
            this.richTextBox1.Text = FastMovie.XmlPath;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "GIF文件|*.gif|JPG文件|*.jpg|位图文件|*.bmp";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(40, 12);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(47, 12);
            this.label8.TabIndex = 350;
            this.label8.Text = "添加到:";
            // 
            // cmbMovie
            // 
            this.cmbMovie.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMovie.FormattingEnabled = true;
            this.cmbMovie.Items.AddRange(new object[] {
            "迅捷影视",
            "手机资源"});
            this.cmbMovie.Location = new System.Drawing.Point(91, 6);
            this.cmbMovie.Name = "cmbMovie";
            this.cmbMovie.Size = new System.Drawing.Size(107, 20);
            this.cmbMovie.TabIndex = 349;
            // 
            // AddMovie
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 437);
            this.Controls.Add(this.panel2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AddMovie";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "添加影片";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnViewPic;
        private System.Windows.Forms.CheckBox chkRecommend;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnSelFile;
        private System.Windows.Forms.TextBox txtSavePath;
        private System.Windows.Forms.Button btnSelPlacard;
        private System.Windows.Forms.TextBox txtMoviePlacard;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Label mingcheng;
        private System.Windows.Forms.Label yanyuan;
        private System.Windows.Forms.Label daoyan;
        private System.Windows.Forms.Label other;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtMoviePlayer;
        private System.Windows.Forms.TextBox txtMovieDirector;
        private System.Windows.Forms.TextBox txtMovieName;
        private System.Windows.Forms.TextBox txtMovieOtherName;
        private System.Windows.Forms.Button btnADD;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtMovieAge;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ComboBox cmbDirector;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Button btnCheckName;
        private System.Windows.Forms.ComboBox cmbRecommendLevel;
        private System.Windows.Forms.ComboBox cmbLanguageId;
        private System.Windows.Forms.ComboBox cmbArea;
        private System.Windows.Forms.ComboBox cmdClassId;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cmbMovie;
    }
}
