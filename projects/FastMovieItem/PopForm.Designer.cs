namespace FastMovieItem
{
    partial class PopForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer Timer;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button butOk;
        private System.Windows.Forms.Button butdel;
        private System.Windows.Forms.Button butShaohou;
        private System.Windows.Forms.Label Msg;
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PopForm));
            this.Timer = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.butOk = new System.Windows.Forms.Button();
            this.butdel = new System.Windows.Forms.Button();
            this.butShaohou = new System.Windows.Forms.Button();
            this.Msg = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Timer
            // 
            this.Timer.Interval = 50;
            this.Timer.Tick += new System.EventHandler(this.Timer_Tick);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(248)))), ((int)(((byte)(251)))));
            this.panel1.Controls.Add(this.butOk);
            this.panel1.Controls.Add(this.butdel);
            this.panel1.Controls.Add(this.butShaohou);
            this.panel1.Controls.Add(this.Msg);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(225, 134);
            this.panel1.TabIndex = 0;
            this.panel1.Tag = "9999";
            // 
            // butOk
            // 
            this.butOk.Location = new System.Drawing.Point(85, 90);
            this.butOk.Name = "butOk";
            this.butOk.Size = new System.Drawing.Size(59, 23);
            this.butOk.TabIndex = 1;
            this.butOk.Text = "确定";
            this.butOk.UseVisualStyleBackColor = true;
            this.butOk.Visible = false;
            this.butOk.Click += new System.EventHandler(this.butOk_Click);
            // 
            // butdel
            // 
            this.butdel.Location = new System.Drawing.Point(146, 90);
            this.butdel.Name = "butdel";
            this.butdel.Size = new System.Drawing.Size(67, 23);
            this.butdel.TabIndex = 2;
            this.butdel.Text = "关闭";
            this.butdel.UseVisualStyleBackColor = true;
            this.butdel.Visible = false;
            this.butdel.Click += new System.EventHandler(this.butdel_Click);
            // 
            // butShaohou
            // 
            this.butShaohou.Location = new System.Drawing.Point(12, 90);
            this.butShaohou.Name = "butShaohou";
            this.butShaohou.Size = new System.Drawing.Size(70, 23);
            this.butShaohou.TabIndex = 0;
            this.butShaohou.Text = "确定";
            this.butShaohou.UseVisualStyleBackColor = true;
            this.butShaohou.Visible = false;
            this.butShaohou.Click += new System.EventHandler(this.butShaohou_Click);
            // 
            // Msg
            // 
            this.Msg.AutoSize = true;
            this.Msg.BackColor = System.Drawing.Color.White;
            this.Msg.ForeColor = System.Drawing.Color.Blue;
            this.Msg.Location = new System.Drawing.Point(12, 21);
            this.Msg.Name = "Msg";
            this.Msg.Size = new System.Drawing.Size(77, 12);
            this.Msg.TabIndex = 9;
            this.Msg.Text = "今日更新完毕";
            // 
            // PopForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(225, 134);
            this.Controls.Add(this.panel1);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PopForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "迅捷影视友情提示";
            this.TopMost = true;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
