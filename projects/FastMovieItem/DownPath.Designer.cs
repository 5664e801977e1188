namespace FastMovieItem
{
    partial class DownPath
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownPath));
            this.label2 = new System.Windows.Forms.Label();
            this.lblLocal = new System.Windows.Forms.Label();
            this.butShan = new System.Windows.Forms.Button();
            this.butOK = new System.Windows.Forms.Button();
            this.butaddpath = new System.Windows.Forms.Button();
            this.listpath = new System.Windows.Forms.ListBox();
            this.listBendi = new System.Windows.Forms.ListBox();
            this.btnCancle = new System.Windows.Forms.Button();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.rbtnFixed = new System.Windows.Forms.RadioButton();
            this.rbtnRandom = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(324, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(93, 16);
            this.label2.TabIndex = 17;
            this.label2.Text = "已选择磁盘";
            // 
            // lblLocal
            // 
            this.lblLocal.AutoSize = true;
            this.lblLocal.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblLocal.Location = new System.Drawing.Point(75, 56);
            this.lblLocal.Name = "lblLocal";
            this.lblLocal.Size = new System.Drawing.Size(76, 16);
            this.lblLocal.TabIndex = 18;
            this.lblLocal.Text = "本地磁盘";
            // 
            // butShan
            // 
            this.butShan.BackColor = System.Drawing.SystemColors.Control;
            this.butShan.Location = new System.Drawing.Point(214, 165);
            this.butShan.Name = "butShan";
            this.butShan.Size = new System.Drawing.Size(75, 23);
            this.butShan.TabIndex = 14;
            this.butShan.Text = "<<";
            this.butShan.UseVisualStyleBackColor = false;
            this.butShan.Click += new System.EventHandler(this.butShan_Click);
            // 
            // butOK
            // 
            this.butOK.BackColor = System.Drawing.SystemColors.Control;
            this.butOK.Location = new System.Drawing.Point(127, 330);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 16;
            this.butOK.Text = "确定";
            this.butOK.UseVisualStyleBackColor = false;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butaddpath
            // 
            this.butaddpath.BackColor = System.Drawing.SystemColors.Control;
            this.butaddpath.Location = new System.Drawing.Point(214, 111);
            this.butaddpath.Name = "butaddpath";
            this.butaddpath.Size = new System.Drawing.Size(75, 23);
            this.butaddpath.TabIndex = 13;
            this.butaddpath.Text = ">>";
            this.butaddpath.UseVisualStyleBackColor = false;
            this.butaddpath.Click += new System.EventHandler(this.butaddpath_Click);
            // 
            // listpath
            // 
            this.listpath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listpath.FormattingEnabled = true;
            this.listpath.ItemHeight = 12;
            this.listpath.Location = new System.Drawing.Point(303, 86);
            this.listpath.Name = "listpath";
            this.listpath.Size = new System.Drawing.Size(152, 122);
            this.listpath.TabIndex = 15;
            // 
            // listBendi
            // 
            this.listBendi.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listBendi.FormattingEnabled = true;
            this.listBendi.ItemHeight = 12;
            this.listBendi.Location = new System.Drawing.Point(50, 86);
            this.listBendi.Name = "listBendi";
            this.listBendi.Size = new System.Drawing.Size(152, 122);
            this.listBendi.TabIndex = 12;
            // 
            // btnCancle
            // 
            this.btnCancle.Location = new System.Drawing.Point(303, 330);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new System.Drawing.Size(75, 23);
            this.btnCancle.TabIndex = 20;
            this.btnCancle.Text = "关闭";
            this.btnCancle.UseVisualStyleBackColor = true;
            this.btnCancle.Click += new System.EventHandler(this.btnCancle_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(415, 416);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(77, 12);
            this.linkLabel1.TabIndex = 21;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "设置详细说明";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(59, 259);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(407, 37);
            this.label1.TabIndex = 22;
            this.label1.Text = "如果选择\"固定一个盘符下\"，比如一个连续局第一集先下的D盘，以后其它集也都往D盘下。如果D盘满了，自动删除的时候有可能会删除比较新的影片。";
            this.label1.Visible = false;
            // 
            // rbtnFixed
            // 
            this.rbtnFixed.AutoSize = true;
            this.rbtnFixed.ForeColor = System.Drawing.Color.Red;
            this.rbtnFixed.Location = new System.Drawing.Point(61, 230);
            this.rbtnFixed.Name = "rbtnFixed";
            this.rbtnFixed.Size = new System.Drawing.Size(179, 16);
            this.rbtnFixed.TabIndex = 23;
            this.rbtnFixed.Text = "同一个连续局固定一个盘符下";
            this.rbtnFixed.UseVisualStyleBackColor = true;
            this.rbtnFixed.Visible = false;
            // 
            // rbtnRandom
            // 
            this.rbtnRandom.AutoSize = true;
            this.rbtnRandom.Checked = true;
            this.rbtnRandom.Location = new System.Drawing.Point(263, 230);
            this.rbtnRandom.Name = "rbtnRandom";
            this.rbtnRandom.Size = new System.Drawing.Size(203, 16);
            this.rbtnRandom.TabIndex = 24;
            this.rbtnRandom.TabStop = true;
            this.rbtnRandom.Text = "同一个连续局不必固定一个盘符下";
            this.rbtnRandom.UseVisualStyleBackColor = true;
            this.rbtnRandom.Visible = false;
            // 
            // DownPath
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(518, 437);
            this.Controls.Add(this.rbtnRandom);
            this.Controls.Add(this.rbtnFixed);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.btnCancle);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblLocal);
            this.Controls.Add(this.butShan);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butaddpath);
            this.Controls.Add(this.listpath);
            this.Controls.Add(this.listBendi);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownPath";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设置下载路径及共享";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DownPath_FormClosing);
            this.Load += new System.EventHandler(this.DownPath_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblLocal;
        private System.Windows.Forms.Button butShan;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butaddpath;
        private System.Windows.Forms.ListBox listpath;
        private System.Windows.Forms.ListBox listBendi;
        private System.Windows.Forms.Button btnCancle;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbtnFixed;
        private System.Windows.Forms.RadioButton rbtnRandom;
    }
}
