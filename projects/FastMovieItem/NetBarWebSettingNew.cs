/*
 * Each time the page becomes visible, shows the movie site's address and template from the first
 * row of the information table. Its two buttons open the site-template window and the sharing
 * window.
 */
using System;
using System.Data;
using System.Windows.Forms;
using FastMovieItem.AppCode;
using MySql.Data.MySqlClient;

namespace FastMovieItem
{
    /// <summary>
    /// 功能设置中的"网站设置"页：显示电影站的访问地址和模版，打开网站模版/端口和共享的设置窗口
    /// </summary>
    public class NetBarWebSettingNew : UserControl
    {
        private Label label1;
        private Label lblUrl;
        private Label lblTemplate;
        private Button btnSetWebSite;
        private Button btnSetShare;
        private string connectionString = Program.connectionString;

        public NetBarWebSettingNew()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.lblUrl = new Label();
            this.lblTemplate = new Label();
            this.btnSetWebSite = new Button();
            this.btnSetShare = new Button();
            this.SuspendLayout();
            this.label1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(20, 15);
            this.label1.Size = new System.Drawing.Size(200, 20);
            this.label1.Text = "网站设置";
            this.lblUrl.Location = new System.Drawing.Point(30, 55);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Size = new System.Drawing.Size(450, 20);
            this.lblTemplate.Location = new System.Drawing.Point(30, 85);
            this.lblTemplate.Name = "lblTemplate";
            this.lblTemplate.Size = new System.Drawing.Size(450, 20);
            this.btnSetWebSite.Location = new System.Drawing.Point(30, 125);
            this.btnSetWebSite.Name = "btnSetWebSite";
            this.btnSetWebSite.Size = new System.Drawing.Size(120, 26);
            this.btnSetWebSite.Text = "设置网站模版";
            this.btnSetWebSite.Click += new EventHandler(this.btnSetWebSite_Click);
            this.btnSetShare.Location = new System.Drawing.Point(175, 125);
            this.btnSetShare.Name = "btnSetShare";
            this.btnSetShare.Size = new System.Drawing.Size(120, 26);
            this.btnSetShare.Text = "设置共享";
            this.btnSetShare.Click += new EventHandler(this.btnSetShare_Click);
            this.BackColor = System.Drawing.Color.White;
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Controls.AddRange(new Control[] { this.label1, this.lblUrl, this.lblTemplate, this.btnSetWebSite, this.btnSetShare });
            this.Name = "NetBarWebSettingNew";
            this.Size = new System.Drawing.Size(531, 464);
            this.VisibleChanged += new EventHandler(this.NetBarWebSettingNew_VisibleChanged);
            this.ResumeLayout(false);
        }

        private void NetBarWebSettingNew_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged also fires on hiding, so the query runs only when the page is shown
            // and refreshes the values each time.
            if (!this.Visible)
            {
                return;
            }
            try
            {
                DataRow dr = MySqlHelper.ExecuteDataRow(connectionString, "select clientip,template from information limit 1", null);
                string ip = dr == null || dr["clientip"].ToString() == "" ? MhPublic.GetIP() : dr["clientip"].ToString();
                lblUrl.Text = "电影站访问地址: http://" + ip;
                lblTemplate.Text = "网站模版: " + (dr == null ? "" : dr["template"].ToString());
            }
            catch (Exception ex)
            {
                lblUrl.Text = "读取网站信息出错:" + ex.Message;
            }
        }

        private void btnSetWebSite_Click(object sender, EventArgs e)
        {
            SetWebSite setwebsite = new SetWebSite();
            setwebsite.Show();
        }

        private void btnSetShare_Click(object sender, EventArgs e)
        {
            SetSharing sharing = new SetSharing();
            sharing.Show();
        }
    }
}
