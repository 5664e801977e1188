namespace FastMovieItem
{
    partial class BuJiShu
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
            this.button1 = new System.Windows.Forms.Button();
            this.txtMovie = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.combMovieType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnBuPian = new System.Windows.Forms.Button();
            this.btnXia = new System.Windows.Forms.Button();
            this.btnShang = new System.Windows.Forms.Button();
            this.pageNum = new System.Windows.Forms.Label();
            this.SumNum = new System.Windows.Forms.Label();
            this.dgvMovieList = new System.Windows.Forms.DataGridView();
            this.movieName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MovieID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RealName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.movieType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.jionTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnBuAll = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMovieList)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(435, 9);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(78, 21);
            this.button1.TabIndex = 9;
            this.button1.Text = "按名称搜索";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // txtMovie
            // 
            this.txtMovie.Location = new System.Drawing.Point(277, 9);
            this.txtMovie.Name = "txtMovie";
            this.txtMovie.Size = new System.Drawing.Size(152, 21);
            this.txtMovie.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(206, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "影片搜索：";
            // 
            // combMovieType
            // 
            this.combMovieType.FormattingEnabled = true;
            this.combMovieType.Items.AddRange(new object[] {
            "全部影片",
            "动作片",
            "爱情片",
            "喜剧片",
            "科幻片",
            "恐怖片",
            "战争片",
            "伦理片",
            "剧情片",
            "犯罪片",
            "动画片",
            "连续剧",
            "体育节目",
            "综艺节目",
            "其它",
            "全部电影"});
            this.combMovieType.Location = new System.Drawing.Point(79, 9);
            this.combMovieType.Name = "combMovieType";
            this.combMovieType.Size = new System.Drawing.Size(101, 20);
            this.combMovieType.TabIndex = 6;
            this.combMovieType.SelectedIndexChanged += new System.EventHandler(this.combMovieType_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "影片类别：";
            // 
            // btnBuPian
            // 
            this.btnBuPian.Location = new System.Drawing.Point(16, 405);
            this.btnBuPian.Name = "btnBuPian";
            this.btnBuPian.Size = new System.Drawing.Size(88, 22);
            this.btnBuPian.TabIndex = 12;
            this.btnBuPian.Text = "赶紧补上";
            this.btnBuPian.UseVisualStyleBackColor = true;
            this.btnBuPian.Click += new System.EventHandler(this.btnBuPian_Click);
            // 
            // btnXia
            // 
            this.btnXia.Location = new System.Drawing.Point(459, 405);
            this.btnXia.Name = "btnXia";
            this.btnXia.Size = new System.Drawing.Size(54, 22);
            this.btnXia.TabIndex = 11;
            this.btnXia.Text = "下一页";
            this.btnXia.UseVisualStyleBackColor = true;
            this.btnXia.Click += new System.EventHandler(this.btnXia_Click);
            // 
            // btnShang
            // 
            this.btnShang.Location = new System.Drawing.Point(388, 406);
            this.btnShang.Name = "btnShang";
            this.btnShang.Size = new System.Drawing.Size(54, 21);
            this.btnShang.TabIndex = 10;
            this.btnShang.Text = "上一页";
            this.btnShang.UseVisualStyleBackColor = true;
            this.btnShang.Click += new System.EventHandler(this.btnShang_Click);
            // 
            // pageNum
            // 
            this.pageNum.AutoSize = true;
            this.pageNum.Location = new System.Drawing.Point(215, 410);
            this.pageNum.Name = "pageNum";
            this.pageNum.Size = new System.Drawing.Size(0, 12);
            this.pageNum.TabIndex = 13;
            // 
            // SumNum
            // 
            this.SumNum.AutoSize = true;
            this.SumNum.Location = new System.Drawing.Point(291, 410);
            this.SumNum.Name = "SumNum";
            this.SumNum.Size = new System.Drawing.Size(0, 12);
            this.SumNum.TabIndex = 14;
            // 
            // dgvMovieList
            // 
            this.dgvMovieList.AllowUserToAddRows = false;
            this.dgvMovieList.AllowUserToDeleteRows = false;
            this.dgvMovieList.BackgroundColor = System.Drawing.Color.White;
            this.dgvMovieList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMovieList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.movieName,
            this.ID,
            this.MovieID,
            this.RealName,
            this.movieType,
            this.jionTime});
            this.dgvMovieList.ImeMode = System.Windows.Forms.ImeMode.On;
            this.dgvMovieList.Location = new System.Drawing.Point(-1, 39);
            this.dgvMovieList.Name = "dgvMovieList";
            this.dgvMovieList.ReadOnly = true;
            this.dgvMovieList.RowHeadersVisible = false;
            this.dgvMovieList.RowTemplate.Height = 23;
            this.dgvMovieList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvMovieList.Size = new System.Drawing.Size(521, 357);
            this.dgvMovieList.TabIndex = 1;
            this.dgvMovieList.Tag = "9999";
            // 
            // movieName
            // 
            this.movieName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.movieName.DataPropertyName = "MovieName";
            this.movieName.HeaderText = "影片名称";
            this.movieName.Name = "movieName";
            this.movieName.ReadOnly = true;
            // 
            // ID
            // 
            this.ID.DataPropertyName = "id";
            this.ID.HeaderText = "ID";
            this.ID.Name = "ID";
            this.ID.ReadOnly = true;
            this.ID.Visible = false;
            // 
            // MovieID
            // 
            this.MovieID.DataPropertyName = "MovieID";
            this.MovieID.HeaderText = "MovieID";
            this.MovieID.Name = "MovieID";
            this.MovieID.ReadOnly = true;
            this.MovieID.Visible = false;
            // 
            // RealName
            // 
            this.RealName.DataPropertyName = "RealName";
            this.RealName.HeaderText = "集数";
            this.RealName.Name = "RealName";
            this.RealName.ReadOnly = true;
            // 
            // movieType
            // 
            this.movieType.DataPropertyName = "MovieClassName";
            this.movieType.HeaderText = "类别";
            this.movieType.Name = "movieType";
            this.movieType.ReadOnly = true;
            // 
            // jionTime
            // 
            this.jionTime.DataPropertyName = "TaskJoinTime";
            this.jionTime.HeaderText = "加入时间";
            this.jionTime.Name = "jionTime";
            this.jionTime.ReadOnly = true;
            // 
            // btnBuAll
            // 
            this.btnBuAll.Location = new System.Drawing.Point(110, 405);
            this.btnBuAll.Name = "btnBuAll";
            this.btnBuAll.Size = new System.Drawing.Size(88, 22);
            this.btnBuAll.TabIndex = 12;
            this.btnBuAll.Text = "全部补齐";
            this.btnBuAll.UseVisualStyleBackColor = true;
            this.btnBuAll.Click += new System.EventHandler(this.btnBuAll_Click);
            // 
            // BuJiShu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(518, 433);
            this.Controls.Add(this.dgvMovieList);
            this.Controls.Add(this.SumNum);
            this.Controls.Add(this.pageNum);
            this.Controls.Add(this.btnBuAll);
            this.Controls.Add(this.btnBuPian);
            this.Controls.Add(this.btnXia);
            this.Controls.Add(this.btnShang);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.txtMovie);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.combMovieType);
            this.Controls.Add(this.label1);
            this.Name = "BuJiShu";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "查看缺集信息";
            this.Load += new System.EventHandler(this.BuPian_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BuJiShu_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMovieList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox txtMovie;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox combMovieType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnBuPian;
        private System.Windows.Forms.Button btnXia;
        private System.Windows.Forms.Button btnShang;
        private System.Windows.Forms.Label pageNum;
        private System.Windows.Forms.Label SumNum;
        private System.Windows.Forms.DataGridView dgvMovieList;
        private System.Windows.Forms.DataGridViewTextBoxColumn movieName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ID;
        private System.Windows.Forms.DataGridViewTextBoxColumn MovieID;
        private System.Windows.Forms.DataGridViewTextBoxColumn RealName;
        private System.Windows.Forms.DataGridViewTextBoxColumn movieType;
        private System.Windows.Forms.DataGridViewTextBoxColumn jionTime;
        private System.Windows.Forms.Button btnBuAll;
        static public string movie_id = "";
        static public string movie_name;
        static public string picpath = "";
        static public string path = "";
    }
}
