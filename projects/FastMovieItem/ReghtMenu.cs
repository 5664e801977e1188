/*
 * Runs the app as a hidden form that lives in the notification area, with its tray icon and
 * right-click menu as the main way in. On load it shows the icon and a balloon tip, opens the
 * download window it owns, then checks whether download folders are configured and, if not,
 * prompts and opens the timing setup. Most menu handlers call formopen to close other windows
 * first, then open a settings form whose section is picked by a string argument. State shared
 * across handlers is the single _frmDown instance and the static bTask flag. Handlers catch
 * exceptions and write them to log files named relative to the current directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using FastMovieItem.AppCode;
using Microsoft.Win32;
using System.Xml;

namespace FastMovieItem
{ 
    public partial class ReghtMenu : Form
    {
        /// <summary>
        /// The one download window, created with this form and reused for the life of the app. The
        /// menu and tray-click handlers toggle its visibility, and Login_FormClosed shows it again,
        /// so it must never be replaced or disposed while this form runs.
        /// </summary>
        private frmDownload _frmDown = new frmDownload();
        public ReghtMenu()
        {
            InitializeComponent(); 
        }

        /// <summary>
        /// Runs once when the form first loads. The designer already sets the form minimized and
        /// out of the taskbar, so the tray icon is the only visible sign of the app.
        /// </summary>
        private void ReghtMenu_Load(object sender, EventArgs e)
        {
            try
            { 
                // Hiding the form keeps its window from showing on screen; only the tray icon and
                // the download window stay visible.
                this.Hide();
                notifyIcon1.Visible = true;
                // The balloon's 1000 ms timeout is a request; Windows may keep the tip up longer
                // or shorter.
                notifyIcon1.ShowBalloonTip(1000, "提示", "正在加载数据,请稍候...", ToolTipIcon.Info);
                // Making this form the owner ties the download window's lifetime and z-order to
                // it, so closing this form also closes the download window.
                _frmDown.Owner = this;
                _frmDown.Show(); 
            }
            catch (Exception ee)
            {
                // File.CreateText replaces any existing log, so this file holds only the most
                // recent error written by any handler that uses it.
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ee.Message + "wefs23sdf4ssdfd342342fd3dfdsdf2assdfwdf23423234f");
                    logger.Flush();
                    logger.Close();
                } 
            } 
            // Sits outside the try, so the folder check runs even if showing the icon or the
            // download window failed.
            setSoft();
        }

        /// <summary>
        /// Public so it can be called again after setup. It does nothing when the save-path array
        /// is set; a null array means no download folders exist yet.
        /// </summary>
        public void setSoft()
        {
            //判断相应的电影目录是否存在
            string[] str = panelDownLoad._saveDirPath; 
            if (str == null)
            {
                // The message has three lines: a setup instruction, the movie site address built
                // from MhPublic.GetIP(), and a support contact line.
                string m = "请先设置软件的下载时间和路径，然后导入电影。\n";
                m += string.Format("电影站查看地址：http://{0}\n", MhPublic.GetIP());
                m += "如有问题请资讯技术QQ：100000005";

                //提示用户设置
                DialogResult dr = MessageBox.Show(m);
                // A box shown with only an OK button gives OK when dismissed normally, so the
                // setup form normally opens after the user closes the message.
                if (dr == DialogResult.OK)
                {
                    //显示下载器设置界面
                    try
                    {
                        // Other windows are closed before the timing setup form opens, so only one
                        // settings-type window is open at a time.
                        formopen();
                        TimeSpanSetNew tsSet = new TimeSpanSetNew();
                        tsSet.Show();
                    }
                    catch (Exception ty)
                    {
                        // Unlike the handlers that use CreateText, this appends to a separate log,
                        // so earlier entries are kept.
                        using (StreamWriter logger = File.AppendText("panelDownLoad.log"))
                        {
                            logger.WriteLine(DateTime.Now.ToString() + "        " + ty.Message + "显示网吧信息出错");
                            logger.Flush();
                            logger.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hovering the title item disables it. It stays disabled until the pointer enters the
        /// settings item, whose MouseEnter handler turns it back on.
        /// </summary>
        private void toolStripMenuItem2_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                toolStripMenuItem2.Enabled = false;
            }
            catch (Exception ex)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdsdfsd324f4ssdfd342342fd3sdf2assdfwdf23423234f");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        /// <summary>
        /// Ends the whole application, not just this form.
        /// </summary>
        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Hiding the icon before Application.Exit removes it from the notification area right
            // away; otherwise it can stay drawn there until the mouse passes over it.
            try
            {
                //退出时首先关闭托盘图标显示
                notifyIcon1.Visible = false;
                //关闭应用程序
                Application.Exit();
            }
            catch (Exception ex)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdsdf234sdff4ssdfd342342fd3sdf2assdfwdf23423234f");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        /// <summary>
        /// 当鼠标移动到常用设置菜单上面时，恢复标题菜单可用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 常用设置ToolStripMenuItem_MouseEnter(object sender, EventArgs e)
        {
            // Undoes the disabling done in toolStripMenuItem2_MouseEnter.
            try
            {
                toolStripMenuItem2.Enabled = true;
            }
            catch (Exception ex)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23ssdf3423df4ssdfd342342fd3sdf2assdfwdf23423234f");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        /// <summary>
        /// 网吧设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 网吧设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                formopen();

                settingInfoNew cSettingBar = new settingInfoNew();
                cSettingBar.Show();

            }
            catch (Exception ey)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ey.Message + "wefs23sdf4234sdfssdfd342342fd3sdf2assdfwdf23423234f");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        /// <summary>
        /// 下载路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 下载路径ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                formopen();

                settingInfoNew cSettingBar = new settingInfoNew("hh");
                cSettingBar.Show();

            }
            catch (Exception ey)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ey.Message + "wefs23sdf4ssd234sdffd342342fd3sdf2assdfwdf23423234f");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        /// <summary>
        /// 提示功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 提示功能ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                formopen();

                settingInfoNew cSettingBar = new settingInfoNew(1);
                cSettingBar.Show();

            }
            catch (Exception ey)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ey.Message + "wefs2234sdf3sdf4ssdfd342342fd3sdf2assdfwdf23423234f");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        /// <summary>
        /// 关闭其它窗口
        /// </summary>
        public static void formopen()
        {
            //关闭其它窗口
            try
            {
                // Closes every open form except this one, the login form and the download window;
                // the download window is hidden instead. Forms are matched by their Name property,
                // so renaming any of these three forms changes which windows are kept.
                int count = 0;
                FormCollection fc = Application.OpenForms;

                // Loops from the end because Close removes the form from OpenForms. A forward loop
                // would shift the later indexes and skip the form after each one it closed.
                for (count = fc.Count - 1; count >= 0; count--)
                {
                    if (fc[count].Name == "ReghtMenu" || fc[count].Name == "Login" || fc[count].Name == "frmDownload")
                    {
                        if (fc[count].Name == "frmDownload")
                        {
                            // The download window is only hidden, never closed, so the shared
                            // _frmDown instance stays usable for later toggles.
                            fc[count].Visible = false;
                        }
                    }
                    else
                    {
                        // Any form not in the keep list is closed, including settings, about and
                        // setup windows opened earlier from this menu.
                        fc[count].Close();
                    }
                }
            }
            catch (Exception ey)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ey.Message + "wefs23sdf4ss234sdfewdfd342342fd3sdf2assdfwdf23423234f");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        /// <summary>
        /// 关于我们
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 关于我们ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //关闭其它窗口
            try
            {
                formopen();

                AboutDialog cAbout = new AboutDialog();
                cAbout.Show();

            }
            catch (Exception ey)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ey.Message + "wefs23sdf4ss234234dfd342342fd3sdf2assdfwdf23423234f");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        /// <summary>
        /// 在线客服
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 在线客服ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            { 
                Process.Start("IEXPLORE.EXE", "tencent://message/?uin=100000004&Menu=yes");
            }
            catch (Exception ex)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssdfd324sdf342342fd3sdf2assdfwdf23423234f");
                    logger.Flush();
                    logger.Close();
                } 
            }
        }

        /// <summary>
        /// 下载专区
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 下载专区ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles the download window from the menu. Visibility is read after formopen has
            // run, so it reflects any hiding formopen just did.
            try
            {
                // Guards against a null instance, though the field is set when the form is
                // constructed and never changed in this class.
                if (_frmDown != null)
                {
                    formopen();
                    if (_frmDown.Visible)
                    {
                        _frmDown.Visible = false;
                        
                    }
                    else
                    {
                        _frmDown.Visible = true;
                    }                    
                }
            }
            catch (Exception ee) 
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ee.Message + "wefs23sdf4ssdfd342342f234sdfd3sdf2assdfwdf23423234f");
                    logger.Flush();
                    logger.Close();
                }
            }
        } 

        /// <summary>
        /// 升级更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 升级更新ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Everything happens in DetectUpdate; this handler only adds a second layer of
            // logging.
            try
            {
                DetectUpdate();
            }
            catch (Exception ex)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + "sadfsdfdsfdsdfd");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        /// <summary>
        /// Forces an update check by resetting the local version record, then starts the updater
        /// and exits the app.
        /// </summary>
        public void DetectUpdate()
        {
            try
            {
                //将本地版本号清零，以便强制检测更新
                string localVersionPath = Application.StartupPath + "\\version.xml";
                // If version.xml is missing next to the executable, the reset is skipped but the
                // update check and exit still run.
                if (File.Exists(localVersionPath))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(localVersionPath);
                    //返回哪个节点的所有子节点信息 
                    XmlNodeList nodList = xmlDoc.DocumentElement.ChildNodes;
                    // Covers each direct child of the root element, whatever its name.
                    for (int i = 0; i < nodList.Count; i++)
                    {
                        // Overwrites the text of each child's first node. If a child has no child
                        // node, FirstChild is null, the write throws, and the catch logs it; the
                        // file is not saved, no update check runs and the app does not exit.
                        nodList.Item(i).FirstChild.Value = "0.0.0.0.";
                    }
                    // Saves back to the same path, replacing the old version values.
                    xmlDoc.Save(localVersionPath);
                }

                // Passes the literal mode string to MhPublic.CheckUpFastMovie, which does the
                // actual update work.
                MhPublic.CheckUpFastMovie("DetectUpdateD");
                // Exit follows the update call regardless of what that call found.
                Application.Exit();
            }
            catch (Exception ex)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + "sadfsdfdsdafsdfsdfdfdsfdsdfd");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        /// <summary>
        /// Public entry for another form to show the download window again after login closes; it
        /// does not close other windows first.
        /// </summary>
        public void Login_FormClosed()
        {
            try
            {
                _frmDown.Show();
            }
            catch (Exception ey)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ey.Message + "wefs23sdf4234sdfsdssdfd342342fd3sdf2assdfwdf23423234f");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        private void notifyIcon1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only a left click toggles the download window. A right click is left to the NotifyIcon,
        /// which shows contextMenuStrip1 because the designer assigns it.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (_frmDown != null)
                    {
                        formopen();
                        // The check follows formopen, so it sees the state left after formopen may
                        // have hidden this window.
                        if (_frmDown.Visible)
                        {
                            _frmDown.Visible = false;

                        }
                        else
                        {
                            _frmDown.Visible = true;
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ee.Message + "wefs23sdf4ssdfd34234234sdfsd2fd3sdf2assdfwdf23423234f");
                    logger.Flush();
                    logger.Close();
                }
            } 
        }

        /// <summary>
        /// Opens the account form as a modal dialog, so this handler blocks until it closes. It
        /// passes the user name and day value held in static fields on Program.
        /// </summary>
        private void 账户信息ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                PopForm form = new PopForm(Program.UserName, Program.Day);
                form.ShowDialog(); 
            }
            catch (Exception ex)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssdfd342342fd3sdf2assdfwdf23423234f234sdf23");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        /// <summary>
        /// Opens a support web page in IEXPLORE.EXE. There is no try/catch, so a failure to start
        /// the process is not caught here.
        /// </summary>
        private void 技术支持100000001ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("IEXPLORE.EXE", "http://www.vendor-support.example/kefu.htm");
        }

        private void 自动下载ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                formopen();

                settingInfoNew cSettingBar = new settingInfoNew("tss");
                cSettingBar.Show();

            }
            catch (Exception ey)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ey.Message + "wefs23sdf4ssdfd342342fd3sdf2assdfwdf234234sdf23234f");
                    logger.Flush();
                    logger.Close();
                } 
            }
        }

        /// <summary>
        /// This is the handler the designer wires to the About item. It closes other windows first,
        /// then shows the about dialog modelessly.
        /// </summary>
        private void 关于我们ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            try
            {
                formopen();

                AboutDialog cAbout = new AboutDialog();
                cAbout.Show();

            }
            catch (Exception ey)
            {
                using (StreamWriter logger = File.CreateText("ReghtMenu.cs.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + "        " + ey.Message + "wefs23sd234sdfsdff4ssdfd342342fd3sdf2assdfwdf23423234f");
                    logger.Flush();
                    logger.Close();
                }
            } 
        }

        private void 软件安装100000002ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("IEXPLORE.EXE", "tencent://message/?uin=100000002&Menu=yes");
        }

        private void 客户投诉100000003ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("IEXPLORE.EXE", "tencent://message/?uin=100000003&Menu=yes");
        }

        /// <summary>
        /// This handler and the six below share one pattern: close other windows, then open
        /// settingInfoNew with a short string that picks what it shows. Only that string and the
        /// log message differ.
        /// </summary>
        private void tsmiNetBarInfo_Click(object sender, EventArgs e)
        {
            try
            {
                formopen();

                settingInfoNew cSettingBar = new settingInfoNew("nbin");
                cSettingBar.Show();

            }
            catch (Exception ey)
            {
                // These settings handlers append to ReghtMenu.log, not to the ReghtMenu.cs.log
                // that the other handlers overwrite.
                using (StreamWriter logger = File.AppendText("ReghtMenu.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + " " + ey.Message + "显示网吧信息出错");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        /// <summary>
        /// The designer hides this item, so this handler runs only if it is made visible.
        /// </summary>
        private void tsmiWebSet_Click(object sender, EventArgs e)
        {
            try
            {
                formopen();

                settingInfoNew cSettingBar = new settingInfoNew("nwsn"); 
                cSettingBar.Show();
            }
            catch (Exception ex)
            {
                using (StreamWriter logger = File.AppendText("ReghtMenu.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "显示网站设置出错");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        private void tsmiDownSet_Click(object sender, EventArgs e)
        {
            try
            {
                formopen();

                settingInfoNew cSettingBar = new settingInfoNew("ds");
                cSettingBar.Show();
            }
            catch (Exception ex)
            {
                using (StreamWriter logger = File.AppendText("ReghtMenu.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "显示下载设置出错");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        private void tsmiDelSet_Click(object sender, EventArgs e)
        {
            try
            {
                formopen();

                settingInfoNew cSettingBar = new settingInfoNew("dels");
                cSettingBar.Show();
            }
            catch (Exception ex)
            {
                using (StreamWriter logger = File.AppendText("ReghtMenu.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "显示删除设置出错");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        private void tsmiImport_Click(object sender, EventArgs e)
        {
            try
            {
                formopen();

                settingInfoNew cSettingBar = new settingInfoNew("imn");
                cSettingBar.Show();
            }
            catch (Exception ex)
            {
                using (StreamWriter logger = File.AppendText("ReghtMenu.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "显示导入设置出错");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        private void tsmiOperDB_Click(object sender, EventArgs e)
        {
            try
            {
                formopen();

                settingInfoNew cSettingBar = new settingInfoNew("odb");
                cSettingBar.Show();
            }
            catch (Exception ex)
            {
                using (StreamWriter logger = File.AppendText("ReghtMenu.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "显示数据库操作出错");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        private void tsmiModifyMovie_Click(object sender, EventArgs e)
        {
            try
            {
                formopen();

                settingInfoNew cSettingBar = new settingInfoNew("mm");
                cSettingBar.Show();
            }
            catch (Exception ex)
            {
                using (StreamWriter logger = File.AppendText("ReghtMenu.log"))
                {
                    logger.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "显示增/删/改电影出错");
                    logger.Flush();
                    logger.Close();
                }
            }
        }

        /// <summary>
        /// Static and public so other code can set it. When true, the settings and download menus
        /// are greyed out the next time the tray menu opens.
        /// </summary>
        public static bool bTask = false;
        /// <summary>
        /// Reads bTask each time the menu opens rather than when the flag changes. A change
        /// therefore takes effect on the next opening, and a menu already open is not updated.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (bTask)
            {
                // Disabling the settings parent also blocks every settings submenu item, since a
                // disabled item's dropdown cannot be opened.
                常用设置ToolStripMenuItem.Enabled = false; 
                下载专区ToolStripMenuItem.Enabled = false; 
            }
            else
            {
                // Both items are re-enabled on every opening when the flag is false, so disabling
                // them elsewhere does not last past the next opening.
                常用设置ToolStripMenuItem.Enabled = true; 
                下载专区ToolStripMenuItem.Enabled = true;   
            }
        }
    }
}
