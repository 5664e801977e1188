namespace FastMovieItem
{
    partial class settingInfoNew
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(settingInfoNew));
            this.Panadd = new System.Windows.Forms.Panel();
            this.panLieBiao = new System.Windows.Forms.Panel();
            this.labReturn = new System.Windows.Forms.Label();
            this.labModify = new System.Windows.Forms.Label();
            this.labImport = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.labDelSetting = new System.Windows.Forms.Label();
            this.labWebInfo = new System.Windows.Forms.Label();
            this.labNetBarInfo = new System.Windows.Forms.Label();
            this.labDownSetting = new System.Windows.Forms.Label();
            this.labOperDB = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panLieBiao.SuspendLayout();
            this.SuspendLayout();
            // 
            // Panadd
            // 
            this.Panadd.AutoSize = true;
            this.Panadd.BackColor = System.Drawing.Color.White;
            this.Panadd.Location = new System.Drawing.Point(128, 5);
            this.Panadd.Name = "Panadd";
            this.Panadd.Size = new System.Drawing.Size(531, 464);
            this.Panadd.TabIndex = 1;
            // 
            // panLieBiao
            // 
            this.panLieBiao.BackColor = System.Drawing.Color.White;
            this.panLieBiao.Controls.Add(this.labReturn);
            this.panLieBiao.Controls.Add(this.labModify);
            this.panLieBiao.Controls.Add(this.labImport);
            this.panLieBiao.Controls.Add(this.panel3);
            this.panLieBiao.Controls.Add(this.labDelSetting);
            this.panLieBiao.Controls.Add(this.labWebInfo);
            this.panLieBiao.Controls.Add(this.labNetBarInfo);
            this.panLieBiao.Controls.Add(this.labDownSetting);
            this.panLieBiao.Controls.Add(this.labOperDB);
            this.panLieBiao.Controls.Add(this.panel2);
            this.panLieBiao.Controls.Add(this.panel1);
            this.panLieBiao.Location = new System.Drawing.Point(4, 5);
            this.panLieBiao.Name = "panLieBiao";
            this.panLieBiao.Size = new System.Drawing.Size(118, 464);
            this.panLieBiao.TabIndex = 2;
            this.panLieBiao.Tag = "9999";
            // 
            // labReturn
            // 
            this.labReturn.BackColor = System.Drawing.Color.FromArgb(239, 240, 242);
            this.labReturn.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.labReturn.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labReturn.Location = new System.Drawing.Point(2, 167);
            this.labReturn.Name = "labReturn";
            this.labReturn.Size = new System.Drawing.Size(113, 25);
            this.labReturn.TabIndex = 11;
            this.labReturn.Text = "返回下载专区";
            this.labReturn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labReturn.Click += new System.EventHandler(this.labReturn_Click);
            // 
            // labModify
            // 
            this.labModify.BackColor = System.Drawing.Color.FromArgb(239, 240, 242);
            this.labModify.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.labModify.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labModify.Location = new System.Drawing.Point(2, 141);
            this.labModify.Name = "labModify";
            this.labModify.Size = new System.Drawing.Size(113, 25);
            this.labModify.TabIndex = 11;
            this.labModify.Text = "查看电影信息";
            this.labModify.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labModify.Click += new System.EventHandler(this.labModify_Click);
            // 
            // labImport
            // 
            this.labImport.BackColor = System.Drawing.Color.FromArgb(239, 240, 242);
            this.labImport.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.labImport.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labImport.Location = new System.Drawing.Point(2, 87);
            this.labImport.Name = "labImport";
            this.labImport.Size = new System.Drawing.Size(113, 25);
            this.labImport.TabIndex = 11;
            this.labImport.Text = "导入电影";
            this.labImport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labImport.Click += new System.EventHandler(this.labImport_Click);
            // 
            // panel3
            // 
            this.panel3.AutoSize = true;
            this.panel3.Location = new System.Drawing.Point(124, 7);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(531, 464);
            this.panel3.TabIndex = 1;
            // 
            // labDelSetting
            // 
            this.labDelSetting.BackColor = System.Drawing.Color.FromArgb(239, 240, 242);
            this.labDelSetting.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.labDelSetting.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labDelSetting.Location = new System.Drawing.Point(2, 61);
            this.labDelSetting.Name = "labDelSetting";
            this.labDelSetting.Size = new System.Drawing.Size(113, 25);
            this.labDelSetting.TabIndex = 11;
            this.labDelSetting.Text = "删除设置";
            this.labDelSetting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labDelSetting.Click += new System.EventHandler(this.labDelSetting_Click);
            // 
            // labWebInfo
            // 
            this.labWebInfo.BackColor = System.Drawing.Color.FromArgb(239, 240, 242);
            this.labWebInfo.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.labWebInfo.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labWebInfo.Location = new System.Drawing.Point(3, 193);
            this.labWebInfo.Name = "labWebInfo";
            this.labWebInfo.Size = new System.Drawing.Size(113, 25);
            this.labWebInfo.TabIndex = 11;
            this.labWebInfo.Text = "网站设置";
            this.labWebInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labWebInfo.Visible = false;
            this.labWebInfo.Click += new System.EventHandler(this.labWebInfo_Click);
            // 
            // labNetBarInfo
            // 
            this.labNetBarInfo.BackColor = System.Drawing.Color.FromArgb(239, 240, 242);
            this.labNetBarInfo.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.labNetBarInfo.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labNetBarInfo.Location = new System.Drawing.Point(2, 7);
            this.labNetBarInfo.Name = "labNetBarInfo";
            this.labNetBarInfo.Size = new System.Drawing.Size(113, 25);
            this.labNetBarInfo.TabIndex = 11;
            this.labNetBarInfo.Text = "网吧信息";
            this.labNetBarInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labNetBarInfo.Click += new System.EventHandler(this.labNetBarInfo_Click);
            // 
            // labDownSetting
            // 
            this.labDownSetting.BackColor = System.Drawing.Color.FromArgb(239, 240, 242);
            this.labDownSetting.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.labDownSetting.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labDownSetting.Location = new System.Drawing.Point(3, 34);
            this.labDownSetting.Name = "labDownSetting";
            this.labDownSetting.Size = new System.Drawing.Size(113, 25);
            this.labDownSetting.TabIndex = 11;
            this.labDownSetting.Text = "下载设置";
            this.labDownSetting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labDownSetting.Click += new System.EventHandler(this.labDownSetting_Click);
            // 
            // labOperDB
            // 
            this.labOperDB.BackColor = System.Drawing.Color.FromArgb(239, 240, 242);
            this.labOperDB.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.labOperDB.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labOperDB.Location = new System.Drawing.Point(2, 114);
            this.labOperDB.Name = "labOperDB";
            this.labOperDB.Size = new System.Drawing.Size(113, 25);
            this.labOperDB.TabIndex = 11;
            this.labOperDB.Text = "数据库操作";
            this.labOperDB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labOperDB.Click += new System.EventHandler(this.labOperDB_Click);
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(118, 5);
            this.panel2.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 220);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(118, 9);
            this.panel1.TabIndex = 0;
            // 
            // settingInfoNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(658, 469);
            this.Controls.Add(this.panLieBiao);
            this.Controls.Add(this.Panadd);
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "settingInfoNew";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "功能设置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.settingInfoNew_FormClosing);
            this.panLieBiao.ResumeLayout(false);
            this.panLieBiao.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel Panadd;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.Panel panLieBiao;
        private System.Windows.Forms.Label labOperDB;
        private System.Windows.Forms.Label labModify;
        private System.Windows.Forms.Label labImport;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label labDelSetting;
        private System.Windows.Forms.Label labWebInfo;
        private System.Windows.Forms.Label labNetBarInfo;
        private System.Windows.Forms.Label labDownSetting;
        public System.Windows.Forms.Label labReturn;
    }
}
