using System;
using System.Windows.Forms;

namespace FastMovieItem
{
    /// <summary>
    /// 登录窗口(程序主窗体)。登录与启动托盘的部分见启动程序的说明。
    /// </summary>
    public class Form1 : Form
    {
        private string[] startArgs;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 带"start"参数自动启动
        /// </summary>
        public Form1(string[] args)
        {
            startArgs = args;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(360, 200);
            this.Name = "Login";
            this.Text = "迅捷缓存下载";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
