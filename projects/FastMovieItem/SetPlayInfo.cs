/*
 * Shows the play type from the first row of the information table, with an OK button that closes
 * the dialog through its DialogResult.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

namespace FastMovieItem
{
    /// <summary>
    /// 设置播放信息：显示网站当前的播放方式(information.PlayType，由设置网站模版窗口写入)
    /// </summary>
    public class SetPlayInfo : Form
    {
        private Label lblPlayType;
        private Button btnOK;

        public SetPlayInfo()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblPlayType = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.lblPlayType.Location = new System.Drawing.Point(20, 25);
            this.lblPlayType.Name = "lblPlayType";
            this.lblPlayType.Size = new System.Drawing.Size(300, 20);
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(125, 60);
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.Text = "确定";
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(340, 105);
            this.Controls.AddRange(new Control[] { this.lblPlayType, this.btnOK });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "SetPlayInfo";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "设置播放信息";
            this.Load += new EventHandler(this.SetPlayInfo_Load);
            this.ResumeLayout(false);
        }

        private void SetPlayInfo_Load(object sender, EventArgs e)
        {
            try
            {
                DataRow dr = MySqlHelper.ExecuteDataRow(Program.connectionString, "select playtype from information limit 1", null);
                // With no information row, the label ends after its caption. A query error
                // replaces the whole text.
                lblPlayType.Text = "影视播放方式: " + (dr == null ? "" : dr["playtype"].ToString());
            }
            catch (Exception ex)
            {
                lblPlayType.Text = "读取播放信息出错:" + ex.Message;
            }
        }
    }
}
