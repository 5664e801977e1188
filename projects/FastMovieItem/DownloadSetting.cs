/*
 * Settings page that fills four text boxes and two checkboxes from the exe.config appSettings on
 * Load. On Save it validates all four numbers and writes every value back through
 * MhPublic.SetValue. The speed limit is pushed to the running downloads at once through
 * panelDownLoad.DownloadMaxSpeed_OnChange. The rule and time-period buttons each open a separate
 * window.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FastMovieItem.AppCode;

namespace FastMovieItem
{
    /// <summary>
    /// 功能设置中的"下载设置"页：下载任务数、保留空间、限速、重启间隔、下载哪些资源(写入exe.config的appSettings)，
    /// 并打开下载规则和下载时间段的设置窗口
    /// </summary>
    public class DownloadSetting : UserControl
    {
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBox txtMaxNum;
        private TextBox txtMessage;
        private TextBox txtSudu;
        private TextBox txtRestart;
        private CheckBox chkLanbeDex;
        private CheckBox chkPhone;
        private Button btnSave;
        private Button btnRule;
        private Button btnTime;

        public DownloadSetting()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.txtMaxNum = new TextBox();
            this.txtMessage = new TextBox();
            this.txtSudu = new TextBox();
            this.txtRestart = new TextBox();
            this.chkLanbeDex = new CheckBox();
            this.chkPhone = new CheckBox();
            this.btnSave = new Button();
            this.btnRule = new Button();
            this.btnTime = new Button();
            this.SuspendLayout();
            this.label1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(20, 15);
            this.label1.Size = new System.Drawing.Size(200, 20);
            this.label1.Text = "下载设置";
            this.label2.Location = new System.Drawing.Point(30, 55);
            this.label2.Size = new System.Drawing.Size(180, 20);
            this.label2.Text = "同时下载的任务数:";
            this.txtMaxNum.Location = new System.Drawing.Point(215, 52);
            this.txtMaxNum.Name = "txtMaxNum";
            this.txtMaxNum.Size = new System.Drawing.Size(80, 21);
            this.label3.Location = new System.Drawing.Point(30, 90);
            this.label3.Size = new System.Drawing.Size(180, 20);
            this.label3.Text = "磁盘保留空间(GB):";
            this.txtMessage.Location = new System.Drawing.Point(215, 87);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(80, 21);
            this.label4.Location = new System.Drawing.Point(30, 125);
            this.label4.Size = new System.Drawing.Size(180, 20);
            this.label4.Text = "最大下载速度(KB/s,0为不限):";
            this.txtSudu.Location = new System.Drawing.Point(215, 122);
            this.txtSudu.Name = "txtSudu";
            this.txtSudu.Size = new System.Drawing.Size(80, 21);
            this.label5.Location = new System.Drawing.Point(30, 160);
            this.label5.Size = new System.Drawing.Size(180, 20);
            this.label5.Text = "每隔几小时重启下载(1-36):";
            this.txtRestart.Location = new System.Drawing.Point(215, 157);
            this.txtRestart.Name = "txtRestart";
            this.txtRestart.Size = new System.Drawing.Size(80, 21);
            this.chkLanbeDex.Location = new System.Drawing.Point(30, 195);
            this.chkLanbeDex.Name = "chkLanbeDex";
            this.chkLanbeDex.Size = new System.Drawing.Size(250, 20);
            this.chkLanbeDex.Text = "下载迅捷影视资源";
            this.chkPhone.Location = new System.Drawing.Point(30, 225);
            this.chkPhone.Name = "chkPhone";
            this.chkPhone.Size = new System.Drawing.Size(250, 20);
            this.chkPhone.Text = "下载手机资源";
            this.btnSave.Location = new System.Drawing.Point(215, 260);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 26);
            this.btnSave.Text = "保存";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnRule.Location = new System.Drawing.Point(30, 320);
            this.btnRule.Name = "btnRule";
            this.btnRule.Size = new System.Drawing.Size(120, 26);
            this.btnRule.Text = "设置下载规则";
            this.btnRule.Click += new EventHandler(this.btnRule_Click);
            this.btnTime.Location = new System.Drawing.Point(175, 320);
            this.btnTime.Name = "btnTime";
            this.btnTime.Size = new System.Drawing.Size(120, 26);
            this.btnTime.Text = "设置时间段下载";
            this.btnTime.Click += new EventHandler(this.btnTime_Click);
            this.BackColor = System.Drawing.Color.White;
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Controls.AddRange(new Control[] { this.label1, this.label2, this.label3, this.label4, this.label5, this.txtMaxNum, this.txtMessage, this.txtSudu, this.txtRestart, this.chkLanbeDex, this.chkPhone, this.btnSave, this.btnRule, this.btnTime });
            this.Name = "DownloadSetting";
            this.Size = new System.Drawing.Size(531, 464);
            this.Load += new EventHandler(this.DownloadSetting_Load);
            this.ResumeLayout(false);
        }

        private void DownloadSetting_Load(object sender, EventArgs e)
        {
            txtMaxNum.Text = MhPublic.GetXLInfo("MaxDownloadNumberNew");
            txtMessage.Text = MhPublic.GetXLInfo("message");
            txtSudu.Text = MhPublic.GetXLInfo("sudu");
            txtRestart.Text = MhPublic.GetXLInfo("Restart");
            // IsUseLanbeDex counts as checked unless it is exactly "0", so a missing key checks
            // it. IsUsePhone is checked only when it is "1".
            chkLanbeDex.Checked = MhPublic.GetXLInfo("IsUseLanbeDex") != "0";
            chkPhone.Checked = MhPublic.GetXLInfo("IsUsePhone") == "1";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            int maxNum, restart;
            float message, sudu;
            // Required ranges: task count of at least 1, reserve space of at least 0, speed of at
            // least 0 (a blank speed counts as 0), and restart hours from 1 to 36. Any failure,
            // such as restart "40", shows one message and saves nothing.
            if (!int.TryParse(txtMaxNum.Text.Trim(), out maxNum) || maxNum < 1
                || !float.TryParse(txtMessage.Text.Trim(), out message) || message < 0
                || !float.TryParse(txtSudu.Text.Trim() == "" ? "0" : txtSudu.Text.Trim(), out sudu) || sudu < 0
                || !int.TryParse(txtRestart.Text.Trim(), out restart) || restart < 1 || restart > 36)
            {
                MessageBox.Show("请输入正确的数字!");
                return;
            }
            try
            {
                MhPublic.SetValue("MaxDownloadNumberNew", maxNum.ToString());
                // The reserve space is stored as the trimmed text that was typed, while the speed
                // is stored as the parsed number, so a blank speed is saved as "0".
                MhPublic.SetValue("message", txtMessage.Text.Trim());
                MhPublic.SetValue("sudu", sudu.ToString());
                MhPublic.SetValue("Restart", restart.ToString());
                MhPublic.SetValue("IsUseLanbeDex", chkLanbeDex.Checked ? "1" : "0");
                MhPublic.SetValue("IsUsePhone", chkPhone.Checked ? "1" : "0");
                //限速立即生效，其余设置下次启动下载时生效
                panelDownLoad.DownloadMaxSpeed_OnChange();
                MessageBox.Show("保存成功!");
            }
            catch (Exception ex)
            {
                // The log goes to the current working directory. Values saved before the failing
                // call are not undone here.
                using (StreamWriter sw = File.AppendText("DownloadSetting.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "保存下载设置出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        private void btnRule_Click(object sender, EventArgs e)
        {
            SetDownRule rule = new SetDownRule();
            // Show is modeless, so each click opens another window.
            rule.Show();
        }

        private void btnTime_Click(object sender, EventArgs e)
        {
            TimeSpanSetNew tsSet = new TimeSpanSetNew();
            tsSet.Show();
        }
    }
}
