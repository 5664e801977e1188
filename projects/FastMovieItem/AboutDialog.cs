/*
 * Shows the program name and the version from Application.ProductVersion in a fixed-size, centred
 * dialog; the OK button, which is also the Enter key's button, closes it.
 */
using System;
using System.Windows.Forms;

namespace FastMovieItem
{
    /// <summary>
    /// 关于我们：软件名称和版本
    /// </summary>
    public class AboutDialog : Form
    {
        private Label lblName;
        private Label lblVersion;
        private Button btnOK;

        public AboutDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.lblVersion = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.lblName.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.lblName.Location = new System.Drawing.Point(20, 20);
            this.lblName.Size = new System.Drawing.Size(260, 25);
            this.lblName.Text = "迅捷影视";
            this.lblVersion.Location = new System.Drawing.Point(20, 55);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(260, 20);
            this.lblVersion.Text = "版本: " + Application.ProductVersion;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(105, 90);
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(300, 130);
            this.Controls.AddRange(new Control[] { this.lblName, this.lblVersion, this.btnOK });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "关于我们";
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
