#pragma warning disable 1591

namespace FastMovieItem
{
    partial class OperateDataBase
    {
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.btnRepairDataBase = new System.Windows.Forms.Button();
            this.btnRepairPart = new System.Windows.Forms.Button();
            this.btnRefreshTask = new System.Windows.Forms.Button();
            this.btnAlterState = new System.Windows.Forms.Button();
            this.btnAddPart = new System.Windows.Forms.Button();
            this.btnClearData = new System.Windows.Forms.Button();
            this.btnClearTask = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnRestore = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnBackup = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.button6 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnClearBarLevel = new System.Windows.Forms.Button();
            this.btnClearAllDownList = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.lbTask = new System.Windows.Forms.Label();
            this.lbAll = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.btnChangeCache = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(2, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(521, 31);
            this.label1.TabIndex = 0;
            this.label1.Text = "数据操作";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnRepairDataBase
            // 
            this.btnRepairDataBase.Location = new System.Drawing.Point(61, 20);
            this.btnRepairDataBase.Name = "btnRepairDataBase";
            this.btnRepairDataBase.Size = new System.Drawing.Size(75, 23);
            this.btnRepairDataBase.TabIndex = 1;
            this.btnRepairDataBase.Text = "修复数据库";
            this.btnRepairDataBase.UseVisualStyleBackColor = true;
            this.btnRepairDataBase.Click += new System.EventHandler(this.btnRepairDataBase_Click);
            // 
            // btnRepairPart
            // 
            this.btnRepairPart.Location = new System.Drawing.Point(114, 16);
            this.btnRepairPart.Name = "btnRepairPart";
            this.btnRepairPart.Size = new System.Drawing.Size(75, 23);
            this.btnRepairPart.TabIndex = 2;
            this.btnRepairPart.Text = "修复集数";
            this.btnRepairPart.UseVisualStyleBackColor = true;
            this.btnRepairPart.Visible = false;
            this.btnRepairPart.Click += new System.EventHandler(this.btnRepairPart_Click);
            // 
            // btnRefreshTask
            // 
            this.btnRefreshTask.Location = new System.Drawing.Point(40, 20);
            this.btnRefreshTask.Name = "btnRefreshTask";
            this.btnRefreshTask.Size = new System.Drawing.Size(86, 23);
            this.btnRefreshTask.TabIndex = 3;
            this.btnRefreshTask.Text = "更新下载列表";
            this.btnRefreshTask.UseVisualStyleBackColor = true;
            this.btnRefreshTask.Click += new System.EventHandler(this.btnRefreshTask_Click);
            // 
            // btnAlterState
            // 
            this.btnAlterState.Location = new System.Drawing.Point(177, 20);
            this.btnAlterState.Name = "btnAlterState";
            this.btnAlterState.Size = new System.Drawing.Size(85, 23);
            this.btnAlterState.TabIndex = 5;
            this.btnAlterState.Text = "暂停改为等待";
            this.btnAlterState.UseVisualStyleBackColor = true;
            this.btnAlterState.Click += new System.EventHandler(this.btnAlterState_Click);
            // 
            // btnAddPart
            // 
            this.btnAddPart.Location = new System.Drawing.Point(252, 0);
            this.btnAddPart.Name = "btnAddPart";
            this.btnAddPart.Size = new System.Drawing.Size(85, 23);
            this.btnAddPart.TabIndex = 6;
            this.btnAddPart.Text = "补集";
            this.btnAddPart.UseVisualStyleBackColor = true;
            this.btnAddPart.Visible = false;
            this.btnAddPart.Click += new System.EventHandler(this.btnAddPart_Click);
            // 
            // btnClearData
            // 
            this.btnClearData.Location = new System.Drawing.Point(312, 26);
            this.btnClearData.Name = "btnClearData";
            this.btnClearData.Size = new System.Drawing.Size(156, 23);
            this.btnClearData.TabIndex = 9;
            this.btnClearData.Text = "清除入库的全部电影资料";
            this.btnClearData.UseVisualStyleBackColor = true;
            this.btnClearData.Click += new System.EventHandler(this.btnClearData_Click);
            // 
            // btnClearTask
            // 
            this.btnClearTask.Location = new System.Drawing.Point(162, 26);
            this.btnClearTask.Name = "btnClearTask";
            this.btnClearTask.Size = new System.Drawing.Size(122, 23);
            this.btnClearTask.TabIndex = 10;
            this.btnClearTask.Text = "清除下载列表";
            this.btnClearTask.UseVisualStyleBackColor = true;
            this.btnClearTask.Click += new System.EventHandler(this.btnClearTask_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnRestore);
            this.groupBox1.Controls.Add(this.progressBar1);
            this.groupBox1.Controls.Add(this.btnBackup);
            this.groupBox1.Controls.Add(this.btnSelect);
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(14, 252);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(495, 89);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "备份恢复数据";
            // 
            // btnRestore
            // 
            this.btnRestore.Location = new System.Drawing.Point(448, 50);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(37, 23);
            this.btnRestore.TabIndex = 13;
            this.btnRestore.Text = "恢复";
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.ForeColor = System.Drawing.Color.SpringGreen;
            this.progressBar1.Location = new System.Drawing.Point(14, 50);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(415, 23);
            this.progressBar1.Step = 1;
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 21;
            // 
            // btnBackup
            // 
            this.btnBackup.Location = new System.Drawing.Point(448, 21);
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new System.Drawing.Size(37, 23);
            this.btnBackup.TabIndex = 12;
            this.btnBackup.Text = "备份";
            this.btnBackup.UseVisualStyleBackColor = true;
            this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(392, 25);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(20, 17);
            this.btnSelect.TabIndex = 20;
            this.btnSelect.Text = "…";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.textBox1.Location = new System.Drawing.Point(89, 23);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(324, 21);
            this.textBox1.TabIndex = 18;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(23, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 19;
            this.label2.Text = "备份数据:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.button6);
            this.groupBox2.Controls.Add(this.button4);
            this.groupBox2.Location = new System.Drawing.Point(14, 351);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(495, 89);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "备份恢复说明";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(23, 27);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(445, 42);
            this.label3.TabIndex = 23;
            this.label3.Text = "备份数据时选择一个存放数据的文件夹点击备份，等待成功提示；恢复时选择这个\r\n\r\n文件夹点击恢复，等待提示成功";
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(405, 109);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(63, 23);
            this.button6.TabIndex = 22;
            this.button6.Text = "取消(&N)";
            this.button6.UseVisualStyleBackColor = true;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(118, 104);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 18;
            this.button4.Text = "备份(&B)";
            this.button4.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnAddPart);
            this.groupBox3.Controls.Add(this.btnClearBarLevel);
            this.groupBox3.Controls.Add(this.btnClearAllDownList);
            this.groupBox3.Controls.Add(this.btnClearTask);
            this.groupBox3.Controls.Add(this.btnClearData);
            this.groupBox3.Location = new System.Drawing.Point(14, 132);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(488, 59);
            this.groupBox3.TabIndex = 13;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "删除操作";
            // 
            // btnClearBarLevel
            // 
            this.btnClearBarLevel.Location = new System.Drawing.Point(14, 26);
            this.btnClearBarLevel.Name = "btnClearBarLevel";
            this.btnClearBarLevel.Size = new System.Drawing.Size(122, 23);
            this.btnClearBarLevel.TabIndex = 12;
            this.btnClearBarLevel.Text = "清除优先下载的信息";
            this.btnClearBarLevel.UseVisualStyleBackColor = true;
            this.btnClearBarLevel.Click += new System.EventHandler(this.btnClearBarLevel_Click);
            // 
            // btnClearAllDownList
            // 
            this.btnClearAllDownList.Location = new System.Drawing.Point(170, 0);
            this.btnClearAllDownList.Name = "btnClearAllDownList";
            this.btnClearAllDownList.Size = new System.Drawing.Size(114, 23);
            this.btnClearAllDownList.TabIndex = 11;
            this.btnClearAllDownList.Text = "清除全部下载列表";
            this.btnClearAllDownList.UseVisualStyleBackColor = true;
            this.btnClearAllDownList.Visible = false;
            this.btnClearAllDownList.Click += new System.EventHandler(this.btnClearAllDownList_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnAlterState);
            this.groupBox4.Controls.Add(this.btnRefreshTask);
            this.groupBox4.Location = new System.Drawing.Point(204, 42);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(298, 59);
            this.groupBox4.TabIndex = 14;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "下载列表操作";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.btnRepairDataBase);
            this.groupBox5.Location = new System.Drawing.Point(14, 42);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(181, 59);
            this.groupBox5.TabIndex = 7;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "修复操作";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(437, 16);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(53, 12);
            this.linkLabel1.TabIndex = 15;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "操作说明";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // progressBar2
            // 
            this.progressBar2.ForeColor = System.Drawing.Color.SpringGreen;
            this.progressBar2.Location = new System.Drawing.Point(14, 103);
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new System.Drawing.Size(392, 23);
            this.progressBar2.Step = 1;
            this.progressBar2.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar2.TabIndex = 21;
            this.progressBar2.Visible = false;
            // 
            // lbTask
            // 
            this.lbTask.AutoSize = true;
            this.lbTask.Location = new System.Drawing.Point(412, 114);
            this.lbTask.Name = "lbTask";
            this.lbTask.Size = new System.Drawing.Size(0, 12);
            this.lbTask.TabIndex = 22;
            this.lbTask.Visible = false;
            // 
            // lbAll
            // 
            this.lbAll.AutoSize = true;
            this.lbAll.Location = new System.Drawing.Point(466, 114);
            this.lbAll.Name = "lbAll";
            this.lbAll.Size = new System.Drawing.Size(0, 12);
            this.lbAll.TabIndex = 22;
            this.lbAll.Visible = false;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.btnChangeCache);
            this.groupBox6.Location = new System.Drawing.Point(14, 203);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(488, 43);
            this.groupBox6.TabIndex = 23;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "批量修改缓存文件为电影名文件夹和集数的形式";
            this.groupBox6.Visible = false;
            // 
            // btnChangeCache
            // 
            this.btnChangeCache.Location = new System.Drawing.Point(162, 14);
            this.btnChangeCache.Name = "btnChangeCache";
            this.btnChangeCache.Size = new System.Drawing.Size(120, 23);
            this.btnChangeCache.TabIndex = 0;
            this.btnChangeCache.Text = "批量修改缓存文件";
            this.btnChangeCache.UseVisualStyleBackColor = true;
            this.btnChangeCache.Click += new System.EventHandler(this.btnChangeCache_Click);
            // 
            // OperateDataBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnRepairPart);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.lbAll);
            this.Controls.Add(this.lbTask);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.progressBar2);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Name = "OperateDataBase";
            this.Size = new System.Drawing.Size(526, 464);
            this.Load += new System.EventHandler(this.OperateDataBase_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnRepairDataBase;
        private System.Windows.Forms.Button btnRepairPart;
        private System.Windows.Forms.Button btnRefreshTask;
        private System.Windows.Forms.Button btnAlterState;
        private System.Windows.Forms.Button btnAddPart;
        private System.Windows.Forms.Button btnClearData;
        private System.Windows.Forms.Button btnClearTask;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnRestore;
        private System.Windows.Forms.Button btnBackup;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Button btnClearAllDownList;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.ProgressBar progressBar2;
        private System.Windows.Forms.Label lbTask;
        private System.Windows.Forms.Label lbAll;
        private System.Windows.Forms.Button btnClearBarLevel;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Button btnChangeCache;
        private System.Diagnostics.Process proc1;
    }
}

#pragma warning restore 1591
