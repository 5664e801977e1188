/*
 * Hosts the download panel in a window that survives a user close, so the panel keeps its state
 * while hidden.
 */
using System;
using System.Windows.Forms;

namespace FastMovieItem
{
    /// <summary>
    /// 下载专区窗口：放一个panelDownLoad，Owner是ReghtMenu；关闭时只隐藏
    /// </summary>
    public class frmDownload : Form
    {
        internal panelDownLoad panelDownLoad1;

        public frmDownload()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.panelDownLoad1 = new panelDownLoad();
            this.SuspendLayout();
            this.panelDownLoad1.Dock = DockStyle.Fill;
            this.panelDownLoad1.Name = "panelDownLoad1";
            this.ClientSize = new System.Drawing.Size(900, 560);
            this.Controls.Add(this.panelDownLoad1);
            this.Name = "frmDownload";
            this.Text = "迅捷影视";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosing += new FormClosingEventHandler(this.frmDownload_FormClosing);
            this.ResumeLayout(false);
        }

        private void frmDownload_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is turned into hiding. Application.Exit and other close reasons
            // still close the form, which lets Form1's exit path end the process.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }
    }
}
