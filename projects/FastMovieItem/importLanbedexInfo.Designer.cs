namespace FastMovieItem
{
    partial class importLanbedexInfo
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
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(importLanbedexInfo));
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbThread = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnImportAll = new System.Windows.Forms.Button();
            this.btnImportFolder = new System.Windows.Forms.Button();
            this.btnImportOne = new System.Windows.Forms.Button();
            this.btnBrowsePath = new System.Windows.Forms.Button();
            this.txtBrowsePath = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblMoviePath = new System.Windows.Forms.Label();
            this.lblMovieCount = new System.Windows.Forms.Label();
            this.lblFolderInfo = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.label1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(11, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(304, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "导入(驱动器号+lanbedex)文件夹中的电影信息";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnImportFolder);
            this.groupBox1.Controls.Add(this.btnImportOne);
            this.groupBox1.Controls.Add(this.btnBrowsePath);
            this.groupBox1.Controls.Add(this.txtBrowsePath);
            this.groupBox1.Location = new System.Drawing.Point(22, 149);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(481, 94);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "选择设置";
            this.groupBox1.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(475, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 11;
            this.label4.Text = "个线程";
            // 
            // cmbThread
            // 
            this.cmbThread.FormattingEnabled = true;
            this.cmbThread.Location = new System.Drawing.Point(437, 6);
            this.cmbThread.Name = "cmbThread";
            this.cmbThread.Size = new System.Drawing.Size(40, 20);
            this.cmbThread.TabIndex = 10;
            this.cmbThread.SelectedIndexChanged += new System.EventHandler(this.cmbThread_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(409, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 9;
            this.label3.Text = "开启";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(363, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(44, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnImportAll
            // 
            this.btnImportAll.Location = new System.Drawing.Point(315, 6);
            this.btnImportAll.Name = "btnImportAll";
            this.btnImportAll.Size = new System.Drawing.Size(44, 23);
            this.btnImportAll.TabIndex = 4;
            this.btnImportAll.Text = "导入";
            this.btnImportAll.UseVisualStyleBackColor = true;
            this.btnImportAll.Click += new System.EventHandler(this.btnImportAll_Click);
            // 
            // btnImportFolder
            // 
            this.btnImportFolder.Enabled = false;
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
            this.btnImportOne.Enabled = false;
            this.btnImportOne.Location = new System.Drawing.Point(21, 48);
            this.btnImportOne.Name = "btnImportOne";
            this.btnImportOne.Size = new System.Drawing.Size(75, 23);
            this.btnImportOne.TabIndex = 2;
            this.btnImportOne.Text = "单个导入";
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
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblMoviePath);
            this.groupBox2.Controls.Add(this.lblMovieCount);
            this.groupBox2.Controls.Add(this.lblFolderInfo);
            this.groupBox2.Location = new System.Drawing.Point(22, 39);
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
            this.groupBox3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox3.Location = new System.Drawing.Point(20, 281);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(481, 143);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "特别说明";
            this.groupBox3.Visible = false;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(21, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(441, 107);
            this.label2.TabIndex = 0;
            this.label2.Text = resources.GetString("label2.Text");
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // importLanbedexInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(527, 145);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.cmbThread);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnImportAll);
            this.MaximizeBox = false;
            this.Name = "importLanbedexInfo";
            this.Text = "导入电影信息";
            this.Load += new System.EventHandler(this.importMovieInfo_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtBrowsePath;
        private System.Windows.Forms.Button btnBrowsePath;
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
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbThread;
        private System.Windows.Forms.Label label3;
    }
}
