/*
 * A settings dialog that edits the local IIS site whose ServerComment is "fastmoviewebsite", that
 * site's Web.Config, and the MySQL information table. On load it finds the install folder in the
 * registry and reads isPlay and isAllVodPlay from Web.Config. It then looks up the site's metabase
 * number and port through ADSI and reads Template from the information table. Checkbox and radio
 * handlers save each change at once, to Web.Config or to the table, and the change button rewrites
 * the port in the site's first ServerBindings entry. On closing, the current isAllVodPlay is
 * copied to PlayType; the private fields carry this state between the handlers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.DirectoryServices;
using Microsoft.Win32;
using System.Xml;
using ImportProgram;
using MySql.Data.MySqlClient;

namespace FastMovieItem
{
    /// <summary>
    /// SetWebSite 的摘要说明。
    /// </summary>
    public class SetWebSite : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnChange;
        private System.Windows.Forms.TextBox txtWebSitePort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox ckbIsPlay;
        private System.Windows.Forms.Label lblIsPlay;
        private System.Windows.Forms.Label lblIsAllVodPlay;
        private System.Windows.Forms.RadioButton rabtnPartBLT;
        private System.Windows.Forms.RadioButton rabtnAllBLT;
        private System.Windows.Forms.RadioButton rabtnPartYG;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbtnWhite;
        private System.Windows.Forms.RadioButton rbtnBlack;
        private System.Windows.Forms.Label lblTemplate;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Metabase site number used to build the IIS path in btnChange_Click; ListAllWebSites
        /// replaces it when the site is found, otherwise this initial value stays.
        /// </summary>
        private string webSiteNum = "234235";
        /// <summary>
        /// Full Web.Config path, set in SetWebSite_Load; while it is empty, File.Exists fails and
        /// both config helpers do nothing.
        /// </summary>
        string filename = "";
        /// <summary>
        /// "1" means direct play and "0" means popup play, matching ckbIsPlay.
        /// </summary>
        string isPlay = "1";
        /// <summary>
        /// "0", "1" and "2" select rabtnPartBLT, rabtnAllBLT and rabtnPartYG, and the same value is
        /// later stored in PlayType.
        /// </summary>
        string isAllVodPlay = "0";
        /// <summary>
        /// "5" pairs with rbtnBlack and "4" with rbtnWhite; any other value read at load is reset
        /// to "5".
        /// </summary>
        string template = "5";
        int portNum = 80;
        public SetWebSite()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }


        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnChange = new System.Windows.Forms.Button();
            this.txtWebSitePort = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ckbIsPlay = new System.Windows.Forms.CheckBox();
            this.lblIsPlay = new System.Windows.Forms.Label();
            this.lblIsAllVodPlay = new System.Windows.Forms.Label();
            this.rabtnPartBLT = new System.Windows.Forms.RadioButton();
            this.rabtnAllBLT = new System.Windows.Forms.RadioButton();
            this.rabtnPartYG = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.rbtnBlack = new System.Windows.Forms.RadioButton();
            this.rbtnWhite = new System.Windows.Forms.RadioButton();
            this.lblTemplate = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnChange
            // 
            this.btnChange.Location = new System.Drawing.Point(174, 10);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(64, 23);
            this.btnChange.TabIndex = 27;
            this.btnChange.Text = "修 改";
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // txtWebSitePort
            // 
            this.txtWebSitePort.Location = new System.Drawing.Point(88, 11);
            this.txtWebSitePort.Name = "txtWebSitePort";
            this.txtWebSitePort.Size = new System.Drawing.Size(63, 21);
            this.txtWebSitePort.TabIndex = 24;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(21, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 23;
            this.label3.Text = "网站端口：";
            // 
            // ckbIsPlay
            // 
            this.ckbIsPlay.Location = new System.Drawing.Point(23, 84);
            this.ckbIsPlay.Name = "ckbIsPlay";
            this.ckbIsPlay.Size = new System.Drawing.Size(230, 29);
            this.ckbIsPlay.TabIndex = 28;
            this.ckbIsPlay.Text = "选择后点影片图片或者名字直接播放\r\n取消选择可弹出窗口播放";
            this.ckbIsPlay.UseVisualStyleBackColor = true;
            this.ckbIsPlay.Click += new System.EventHandler(this.ckbIsPlay_Click);
            // 
            // lblIsPlay
            // 
            this.lblIsPlay.AutoSize = true;
            this.lblIsPlay.Location = new System.Drawing.Point(256, 101);
            this.lblIsPlay.Name = "lblIsPlay";
            this.lblIsPlay.Size = new System.Drawing.Size(0, 12);
            this.lblIsPlay.TabIndex = 30;
            // 
            // lblIsAllVodPlay
            // 
            this.lblIsAllVodPlay.AutoSize = true;
            this.lblIsAllVodPlay.Location = new System.Drawing.Point(243, 120);
            this.lblIsAllVodPlay.Name = "lblIsAllVodPlay";
            this.lblIsAllVodPlay.Size = new System.Drawing.Size(0, 12);
            this.lblIsAllVodPlay.TabIndex = 31;
            // 
            // rabtnPartBLT
            // 
            this.rabtnPartBLT.AutoSize = true;
            this.rabtnPartBLT.Location = new System.Drawing.Point(23, 143);
            this.rabtnPartBLT.Name = "rabtnPartBLT";
            this.rabtnPartBLT.Size = new System.Drawing.Size(323, 16);
            this.rabtnPartBLT.TabIndex = 32;
            this.rabtnPartBLT.TabStop = true;
            this.rabtnPartBLT.Text = "新下的用Flash播放,旧软件下的(rm格式等)用宝利通播放";
            this.rabtnPartBLT.UseVisualStyleBackColor = true;
            this.rabtnPartBLT.CheckedChanged += new System.EventHandler(this.rabtnPartBLT_CheckedChanged);
            // 
            // rabtnAllBLT
            // 
            this.rabtnAllBLT.AutoSize = true;
            this.rabtnAllBLT.Location = new System.Drawing.Point(23, 166);
            this.rabtnAllBLT.Name = "rabtnAllBLT";
            this.rabtnAllBLT.Size = new System.Drawing.Size(119, 16);
            this.rabtnAllBLT.TabIndex = 33;
            this.rabtnAllBLT.TabStop = true;
            this.rabtnAllBLT.Text = "全部用宝丽通播放";
            this.rabtnAllBLT.UseVisualStyleBackColor = true;
            this.rabtnAllBLT.CheckedChanged += new System.EventHandler(this.rabtnAllBLT_CheckedChanged);
            // 
            // rabtnPartYG
            // 
            this.rabtnPartYG.AutoSize = true;
            this.rabtnPartYG.Location = new System.Drawing.Point(23, 189);
            this.rabtnPartYG.Name = "rabtnPartYG";
            this.rabtnPartYG.Size = new System.Drawing.Size(335, 16);
            this.rabtnPartYG.TabIndex = 34;
            this.rabtnPartYG.TabStop = true;
            this.rabtnPartYG.Text = "新下的用Flash播放,旧软件下的(rm格式等)用远古2010播放";
            this.rabtnPartYG.UseVisualStyleBackColor = true;
            this.rabtnPartYG.CheckedChanged += new System.EventHandler(this.rabtnPartYG_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 120);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 35;
            this.label1.Text = "请选择播放方式：";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblTemplate);
            this.panel1.Controls.Add(this.rbtnWhite);
            this.panel1.Controls.Add(this.rbtnBlack);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(22, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(333, 36);
            this.panel1.TabIndex = 36;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "选择模版：";
            // 
            // rbtnBlack
            // 
            this.rbtnBlack.AutoSize = true;
            this.rbtnBlack.Location = new System.Drawing.Point(74, 10);
            this.rbtnBlack.Name = "rbtnBlack";
            this.rbtnBlack.Size = new System.Drawing.Size(71, 16);
            this.rbtnBlack.TabIndex = 1;
            this.rbtnBlack.TabStop = true;
            this.rbtnBlack.Text = "黑色模版";
            this.rbtnBlack.UseVisualStyleBackColor = true;
            this.rbtnBlack.Click += new System.EventHandler(this.rbtnBlack_Click);
            // 
            // rbtnWhite
            // 
            this.rbtnWhite.AutoSize = true;
            this.rbtnWhite.Location = new System.Drawing.Point(163, 10);
            this.rbtnWhite.Name = "rbtnWhite";
            this.rbtnWhite.Size = new System.Drawing.Size(71, 16);
            this.rbtnWhite.TabIndex = 2;
            this.rbtnWhite.TabStop = true;
            this.rbtnWhite.Text = "白色模版";
            this.rbtnWhite.UseVisualStyleBackColor = true;
            this.rbtnWhite.Click += new System.EventHandler(this.rbtnWhite_Click);
            // 
            // lblTemplate
            // 
            this.lblTemplate.AutoSize = true;
            this.lblTemplate.Location = new System.Drawing.Point(256, 11);
            this.lblTemplate.Name = "lblTemplate";
            this.lblTemplate.Size = new System.Drawing.Size(0, 12);
            this.lblTemplate.TabIndex = 3;
            // 
            // SetWebSite
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(405, 217);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rabtnPartYG);
            this.Controls.Add(this.rabtnAllBLT);
            this.Controls.Add(this.rabtnPartBLT);
            this.Controls.Add(this.lblIsAllVodPlay);
            this.Controls.Add(this.lblIsPlay);
            this.Controls.Add(this.ckbIsPlay);
            this.Controls.Add(this.btnChange);
            this.Controls.Add(this.txtWebSitePort);
            this.Controls.Add(this.label3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetWebSite";
            this.Text = "网站信息设置--设置的是FastMovieWebSite站名";
            this.Load += new System.EventHandler(this.SetWebSite_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetWebSite_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        /// <summary>
        /// Maps an IIS server state code from 1 to 7 to display text; any other code yields an
        /// empty string.
        /// </summary>
        private string webSiteState(int s)
        {
            string str = "";
            if (s == 1)
            {
                str = "正在启动";
            }
            else if (s == 2)
            {
                str = "正在运行";
            }
            else if (s == 3)
            {
                str = "正在停止";
            }
            else if (s == 4)
            {
                str = "已停止";
            }
            else if (s == 5)
            {
                str = "正在暂停";
            }
            else if (s == 6)
            {
                str = "已暂停";
            }
            else if (s == 7)
            {
                str = "Continuing";
            }
            return str;
        }

        private void ListAllWebSites()
        {
            try
            {
                string AdPath;
                AdPath = string.Format("IIS://{0}/w3svc", "localhost");
                DirectoryEntry Root = new DirectoryEntry(AdPath);
                foreach (DirectoryEntry Site in Root.Children)
                {
                    if (Site.SchemaClassName == "IIsWebServer")
                    {
                        // A missing ServerComment value throws here, and the outer catch then
                        // abandons the whole scan.
                        string ServerComment = Site.Properties["ServerComment"].Value.ToString();//取得站点名称
                        if (ServerComment.ToLower() == "fastmoviewebsite")
                        {
                            webSiteNum = Site.Name.ToString();
                            // ServerBindings is an array when a site has several bindings, or a
                            // single value otherwise; only the first binding is read.
                            object tmpBind = Site.Properties["ServerBindings"].Value;
                            string serverBindings = "";
                            if (tmpBind is Array)
                            {
                                Object[] objBind = (Object[])tmpBind;
                                serverBindings = objBind[0].ToString();
                            }
                            else
                            {
                                serverBindings = tmpBind.ToString();
                            }
                            // Bindings have the form IP:Port:Host, so ":8080:" splits into "",
                            // "8080" and "", and index 1 is the port.
                            char[] p ={ ':' };
                            string[] sportHelp = serverBindings.Split(p);
                            txtWebSitePort.Text = sportHelp[1];
                            break;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Order matters: filename must be set before the config reads, and ListAllWebSites fills
        /// the port box before the template is read from the database.
        /// </summary>
        private void SetWebSite_Load(object sender, System.EventArgs e)
        {
            filename = getFastMovieItemPath() + "\\FastMovieWebSite\\Web.Config";
            // A missing file or key gives "", which leaves the checkbox unchecked and falls
            // through to rabtnPartBLT below.
            isPlay = ReadValueByKey("isPlay");
            isAllVodPlay = ReadValueByKey("isAllVodPlay");
            if (isPlay == "1")
            {
                ckbIsPlay.Checked = true;
            }
            else
            {
                ckbIsPlay.Checked = false;
            }
            // Setting Checked here raises CheckedChanged, so the chosen radio handler writes the
            // same value back to Web.Config and shows its status text on load. Setting
            // ckbIsPlay.Checked does not raise Click, so that setting is not rewritten.
            if (isAllVodPlay == "0")
            {
                rabtnPartBLT.Checked = true;
            }
            else if (isAllVodPlay == "1")
            {
                rabtnAllBLT.Checked = true;
            }
            else if (isAllVodPlay == "2")
            {
                rabtnPartYG.Checked = true;
            }
            else
            {
                rabtnPartBLT.Checked = true;
            }
            ListAllWebSites();

            // Only the first row of information is used.
            string sSQL = "select * from information";
            DataSet ds = MySqlHelper.ExecuteDataset(Program.connectionString, sSQL);
            template = ds.Tables[0].Rows[0]["Template"].ToString();
            if (template == "4")
            {
                rbtnWhite.Checked = true;
            }
            else if (template == "5")
            {
                rbtnBlack.Checked = true;
            }
            else
            {
                // An unexpected template such as "7" is rewritten as "5" in the table; checking
                // rbtnBlack does not raise Click, so lblTemplate stays blank.
                try
                {
                    template = "5";
                    updateTemplate();
                    rbtnBlack.Checked = true;
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Validates the port, then replaces only the port part of the site's first binding and
        /// keeps its IP and host. For example, ":80:" with 8080 entered becomes ":8080:".
        /// </summary>
        private void btnChange_Click(object sender, System.EventArgs e)
        {
            try
            {
                char[] sp = { ':' };
                try
                {
                    portNum = Convert.ToInt32(txtWebSitePort.Text.Trim());
                    // Text such as "abc" fails conversion and "70000" fails this range test; both
                    // show the same message and return before IIS is touched.
                    if (portNum < 1 || portNum > 65535)
                    {
                        MessageBox.Show("端口必须为数字，并且在1-65535之间!");
                        txtWebSitePort.Focus();
                        return;
                    }
                }
                catch
                {
                    MessageBox.Show("端口必须为数字，并且在1-65535之间!");
                    txtWebSitePort.Focus();
                    return;
                }

                // Relies on webSiteNum found by ListAllWebSites at load.
                DirectoryEntry mydirectoryEntry = new DirectoryEntry("IIS://localhost/W3SVC/" + webSiteNum + "");
                object tmpBind = mydirectoryEntry.Properties["ServerBindings"].Value;
                string serverBindings = "";
                if (tmpBind is Array)
                {
                    Object[] objBind = (Object[])tmpBind;
                    serverBindings = objBind[0].ToString();
                    string[] sporttmp = serverBindings.Split(sp);
                    objBind[0] = sporttmp[0] + ":" + portNum + ":" + sporttmp[2];
                    tmpBind = objBind;
                    mydirectoryEntry.Properties["ServerBindings"].Value = tmpBind;
                }
                else
                {
                    serverBindings = tmpBind.ToString();
                    string[] sporttmp = serverBindings.Split(sp);
                    mydirectoryEntry.Properties["ServerBindings"].Value = sporttmp[0] + ":" + portNum + ":" + sporttmp[2]; ;
                }
                // Until CommitChanges runs, the new binding exists only in this DirectoryEntry and
                // is not written to the metabase.
                mydirectoryEntry.CommitChanges();
            }
            catch
            {
                // Catches failures in the ADSI lookup, the binding split and the commit alike.
                MessageBox.Show("设置端口失败!");
                return;
            }
            MessageBox.Show("设置成功！");
        }

        /// <summary>
        /// Looks under HKLM\SOFTWARE\lanbedex for a subkey named "path" holding a value also named
        /// "path". It returns "" when that subkey or value is absent.
        /// </summary>
        public string getFastMovieItemPath()
        {
            string ret = "";
            RegistryKey root = Registry.LocalMachine;
            RegistryKey reg_soft = root.OpenSubKey("SOFTWARE");
            RegistryKey reg_name = reg_soft.OpenSubKey("lanbedex");
            string[] names = reg_name.GetSubKeyNames();
            foreach (string name in names)
            {
                if (name == "path")
                {
                    RegistryKey reg_child = reg_name.OpenSubKey(name);
                    string[] childkeyname = reg_child.GetValueNames();
                    foreach (string childkey in childkeyname)
                    {
                        if (childkey == "path")
                        {
                            ret = reg_child.GetValue(childkey).ToString();
                            return ret;
                        }
                    }
                }
            }
            return ret;
        }


        /// <summary>
        /// 根据key得到AppSettings中的配置Value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string ReadValueByKey(string key)
        {
            // Returns "" when the file is absent or no matching add element exists.
            string ret = "";
            if (System.IO.File.Exists(filename))
            {
                XmlDocument xDoc = new XmlDocument();
                // A null resolver keeps the XML load from fetching external resources such as
                // DTDs.
                xDoc.XmlResolver = null;
                xDoc.Load(filename);
                XmlNode xNode;
                XmlElement xElem1;
                xNode = xDoc.SelectSingleNode("//appSettings");
                // The leading "//" searches from the document root, so this matches the first add
                // element with that key anywhere in the file, not only inside appSettings.
                xElem1 = (XmlElement)xNode.SelectSingleNode("//add[@key='" + key + "']");
                if (xElem1 != null)
                    ret = xElem1.GetAttribute("value");
            }

            return ret;
        }

        /// <summary>
        /// 更新AppSettings与Value键-值对
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public bool UpdateOrCreateAppSetting(string key, string value)
        {
            // Returns true only when the file exists and the rewrite succeeds. Exceptions from
            // Load and from the appSettings lookup are outside the try and reach the caller.
            bool flag = false;
            if (System.IO.File.Exists(filename))
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.Load(filename);
                XmlNode xNode;
                XmlElement xElem1;
                xNode = xDoc.SelectSingleNode("//appSettings");
                try
                {
                    xElem1 = (XmlElement)xNode.SelectSingleNode("//add[@key='" + key + "']");
                    if (xElem1 != null)
                    {
                        xElem1.SetAttribute("value", value);
                    }
                    else
                    {
                        // A key not yet present is appended as a new add element at the end of
                        // appSettings.
                        XmlElement xElem2 = xDoc.CreateElement("add");
                        xElem2.SetAttribute("key", key);
                        xElem2.SetAttribute("value", value);
                        xNode.AppendChild(xElem2);
                    }

                    // The whole document is rewritten to the same path with indentation; a null
                    // encoding makes XmlTextWriter write UTF-8.
                    using (XmlTextWriter xtw = new XmlTextWriter(filename, null) { Formatting = Formatting.Indented })
                    {
                        xDoc.WriteTo(xtw);
                        xtw.Flush();
                    }
                    flag = true;
                }
                catch
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// Click fires after the checkbox has toggled, so Checked already holds the new state.
        /// </summary>
        private void ckbIsPlay_Click(object sender, System.EventArgs e)
        {
            string sResult = "";
            if (ckbIsPlay.Checked)
            {
                isPlay = "1";
                sResult = "设置直接播放";
            }
            else
            {
                isPlay = "0";
                sResult = "取消直接播放";
            }
            if (UpdateOrCreateAppSetting("isPlay", isPlay))
                sResult += "成功！";
            else
                sResult += "失败！";
            lblIsPlay.Text = sResult;
        }

        /// <summary>
        /// Writes the current isAllVodPlay unchanged, and the label shows only the success or
        /// failure word.
        /// </summary>
        private void ckbIsAllVodPlay_Click(object sender, System.EventArgs e)
        {
            string sResult = "";

            if (UpdateOrCreateAppSetting("isAllVodPlay", isAllVodPlay))
                sResult += "成功！";
            else
                sResult += "失败！";
            lblIsAllVodPlay.Text = sResult;
        }

        /// <summary>
        /// CheckedChanged fires on both the button losing and the one gaining the check. The
        /// Checked test makes only the newly selected button write its value.
        /// </summary>
        private void rabtnPartBLT_CheckedChanged(object sender, EventArgs e)
        {
            if (rabtnPartBLT.Checked)
            {
                string sResult = "设置部分用宝丽通播放";
                isAllVodPlay = "0";
                if (UpdateOrCreateAppSetting("isAllVodPlay", isAllVodPlay))
                    sResult += "成功！";
                else
                    sResult += "失败！";
                lblIsAllVodPlay.Text = sResult;
            }
        }

        private void rabtnAllBLT_CheckedChanged(object sender, EventArgs e)
        {
            if (rabtnAllBLT.Checked)
            {
                string sResult = "设置全部用宝丽通播放";
                isAllVodPlay = "1";
                if (UpdateOrCreateAppSetting("isAllVodPlay", isAllVodPlay))
                    sResult += "成功！";
                else
                    sResult += "失败！";
                lblIsAllVodPlay.Text = sResult;
            }
        }

        private void rabtnPartYG_CheckedChanged(object sender, EventArgs e)
        {
            if (rabtnPartYG.Checked)
            {
                string sResult = "设置部分用远古2010播放";
                isAllVodPlay = "2";
                if (UpdateOrCreateAppSetting("isAllVodPlay", isAllVodPlay))
                    sResult += "成功！";
                else
                    sResult += "失败！";
                lblIsAllVodPlay.Text = sResult;
            }
        }

        /// <summary>
        /// Copies isAllVodPlay into PlayType on every row of information, since there is no WHERE
        /// clause. Errors are ignored so that closing is never blocked.
        /// </summary>
        private void SetWebSite_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                string sql = "update information set PlayType=@playType";
                MySqlHelper.ExecuteNonQuery(Program.connectionString, sql, new MySqlParameter("@playType", isAllVodPlay));
            }
            catch { }
        }

        /// <summary>
        /// Saves the black template at once and reports whether any row was updated.
        /// </summary>
        private void rbtnBlack_Click(object sender, EventArgs e)
        {
            template = "5";
            if (updateTemplate() > 0)
            {
                lblTemplate.Text = "设置成功";
            }
            else
            {
                lblTemplate.Text = "设置失败";
            }
        }

        /// <summary>
        /// Saves the white template at once, with the same success test as rbtnBlack_Click.
        /// </summary>
        private void rbtnWhite_Click(object sender, EventArgs e)
        {
            template = "4";
            if (updateTemplate() > 0)
            {
                lblTemplate.Text = "设置成功";
            }
            else
            {
                lblTemplate.Text = "设置失败";
            }
        }

        /// <summary>
        /// 更新网站模版，保存至数据表
        /// </summary>
        /// <returns></returns>
        private int updateTemplate()
        {
            // Returns the affected row count from ExecuteNonQuery, or 0 when the update throws;
            // callers treat any positive count as success.
            int result = 0;
            try
            {
                string sql = "update information set template=@template";
                result = MySqlHelper.ExecuteNonQuery(Program.connectionString, sql, new MySqlParameter("@template", template));
            }
            catch { }
            return result;
        }
    }
}
