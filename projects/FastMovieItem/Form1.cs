/*
 * Runs the login dialog. Load restores the saved credentials and disables login when the local
 * MySQL check fails. A click, or the auto-login after Shown, checks the account on the remote
 * Hello object and copies the user's details into Program's static fields. Success hides this form
 * and opens ReghtMenu, and the hidden form still handles Program.EXIT in WndProc. Errors appear in
 * lblInfo and are also appended to login.log.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using FastMovieItem.AppCode;
using MyCheckLib;
using Obdeza.Remoting;

namespace FastMovieItem
{
    /// <summary>
    /// 登录窗口：检查本地数据库，到服务器核对帐号，记下帐号信息后打开托盘菜单和下载专区。
    /// 登录后隐藏，但一直开着(Application.Run的窗体)，并接收"stop"发来的退出消息。
    /// </summary>
    public class Form1 : Form
    {
        private Label label1;
        private Label label2;
        private TextBox txtName;
        private TextBox txtPwd;
        private CheckBox chkSave;
        private Button btnLogin;
        private Button btnExit;
        private Label lblInfo;
        //以"start"参数启动时用保存的帐号自动登录
        private bool bAuto = false;

        public Form1()
        {
            InitializeComponent();
        }

        public Form1(string[] args)
            : this()
        {
            // Any args array turns auto-login on; its contents are not inspected here.
            bAuto = true;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.txtName = new TextBox();
            this.txtPwd = new TextBox();
            this.chkSave = new CheckBox();
            this.btnLogin = new Button();
            this.btnExit = new Button();
            this.lblInfo = new Label();
            this.SuspendLayout();
            this.label1.Location = new System.Drawing.Point(30, 30);
            this.label1.Size = new System.Drawing.Size(60, 20);
            this.label1.Text = "用户名:";
            this.label2.Location = new System.Drawing.Point(30, 65);
            this.label2.Size = new System.Drawing.Size(60, 20);
            this.label2.Text = "密  码:";
            this.txtName.Location = new System.Drawing.Point(95, 27);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(180, 21);
            this.txtPwd.Location = new System.Drawing.Point(95, 62);
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.PasswordChar = '*';
            this.txtPwd.Size = new System.Drawing.Size(180, 21);
            this.chkSave.Location = new System.Drawing.Point(95, 92);
            this.chkSave.Name = "chkSave";
            this.chkSave.Size = new System.Drawing.Size(120, 20);
            this.chkSave.Text = "记住密码";
            this.btnLogin.Location = new System.Drawing.Point(95, 120);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(80, 26);
            this.btnLogin.Text = "登录";
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            this.btnExit.Location = new System.Drawing.Point(195, 120);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(80, 26);
            this.btnExit.Text = "退出";
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            this.lblInfo.ForeColor = System.Drawing.Color.Red;
            this.lblInfo.Location = new System.Drawing.Point(10, 158);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(320, 40);
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.AcceptButton = this.btnLogin;
            this.ClientSize = new System.Drawing.Size(340, 205);
            this.Controls.AddRange(new Control[] { this.label1, this.label2, this.txtName, this.txtPwd, this.chkSave, this.btnLogin, this.btnExit, this.lblInfo });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Login";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "迅捷缓存下载";
            this.Load += new EventHandler(this.Form1_Load);
            this.Shown += new EventHandler(this.Form1_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                //读取保存的用户名和密码(用户名,密码,是否记住密码)
                ArrayList list = new MhPublic().GetNameAndPwd();
                // Fewer than three entries means nothing usable was saved, so the boxes stay
                // empty. The name is restored even when the password is not remembered, and the
                // password only when the third entry is "1".
                if (list.Count >= 3)
                {
                    txtName.Text = list[0].ToString();
                    if (list[2].ToString() == "1")
                    {
                        txtPwd.Text = list[1].ToString();
                        chkSave.Checked = true;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message + "读取保存的帐号出错");
            }
            //检查本地数据库
            if (!MyCheck.CheckMySqlDB(Program.connectionString))
            {
                lblInfo.Text = "本地数据库连接失败,请检查MySQL服务是否启动!";
                btnLogin.Enabled = false;
            }
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            // Auto-login waits for Shown so that Load has already restored the password and run
            // the database check. It needs a non-empty password, since an empty one would only
            // produce the prompt message.
            if (bAuto && btnLogin.Enabled && txtPwd.Text != "")
            {
                btnLogin_Click(sender, e);
            }
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            string pwd = txtPwd.Text;
            if (name == "" || pwd == "")
            {
                lblInfo.Text = "请输入用户名和密码!";
                return;
            }
            lblInfo.Text = "正在登录,请稍候...";
            // Refresh paints the message now, because the remote calls below block the UI thread
            // until they return.
            lblInfo.Refresh();
            try
            {
                Hello hello = (Hello)Activator.GetObject(typeof(Hello), FastMovie.TcpUrl);
                string sInfo;
                // The server receives the MAC addresses joined with ';' plus the local IP. A
                // non-empty sInfo replaces the default error text.
                if (!hello.IfUserNew(name, pwd, string.Join(";", MhPublic.getMac()), MhPublic.GetIP(), out sInfo))
                {
                    lblInfo.Text = sInfo != "" ? sInfo : "用户名或密码错误,或本机不是此帐号绑定的电脑!";
                    return;
                }
                // Rows[0] needs at least one row for an accepted name. An empty table throws and
                // is reported as a server connection failure.
                DataRow dr = hello.GetUserInfo(name).Tables[0].Rows[0];
                Program.UserName = name;
                Program.VersionID = Convert.ToInt32(dr["VersionID"]);
                Program.View = dr["view"].ToString();
                Program.Day = hello.CheckUserDays(name);
                new MhPublic().SetNameAndPwd(name, pwd, chkSave.Checked ? 1 : 0);
            }
            catch (Exception ex)
            {
                lblInfo.Text = "连接服务器失败,请稍后再试!";
                WriteLog(ex.Message + "登录出错");
                return;
            }
            // ShowMain sits outside the try, so an exception while opening the menu is not
            // reported as a login failure.
            ShowMain();
        }

        /// <summary>
        /// 登录成功：隐藏登录窗口，打开托盘菜单(它再打开下载专区)
        /// </summary>
        public void ShowMain()
        {
            this.Hide();
            ReghtMenu rm = new ReghtMenu();
            rm.Show();
            rm.Login_FormClosed();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// "stop"发来的Program.EXIT：关闭下载后退出
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Program.EXIT)
            {
                // frmDownload is found by its Name in Application.OpenForms and may not exist yet.
                // FormExit runs before Application.Exit so the panel can stop its work first.
                frmDownload frm = Application.OpenForms["frmDownload"] as frmDownload;
                if (frm != null)
                {
                    frm.panelDownLoad1.FormExit();
                }
                Application.Exit();
                return;
            }
            base.WndProc(ref m);
        }

        private static void WriteLog(string msg)
        {
            using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\login.log"))
            {
                sw.WriteLine(DateTime.Now.ToString() + " " + msg);
                sw.Flush();
                sw.Close();
            }
        }
    }
}
