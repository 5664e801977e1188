using System;
using System.Windows.Forms;

namespace FastMovieItem
{
    /// <summary>
    /// 关于我们
    /// </summary>
    public class AboutDialog : Form
    {
        private Label lblInfo;
        private Button btnOK;

        public AboutDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblInfo = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.lblInfo.Location = new System.Drawing.Point(20, 20);
            this.lblInfo.Size = new System.Drawing.Size(300, 60);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Text = "迅捷影视\n版本 " + Application.ProductVersion;
            this.btnOK.Location = new System.Drawing.Point(130, 90);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "确定";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.ClientSize = new System.Drawing.Size(340, 130);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDialog";
            this.Text = "关于我们";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
