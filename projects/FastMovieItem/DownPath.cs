/*
 * Lets the user choose which local disks hold downloads and then sets up those disks. On load,
 * BindDisk fills listBendi with the eligible drives and records them in list and sxitongpan.
 * BindPath then reads the saved ClassPath and moves the matching drive roots into listpath. The >>
 * and << buttons move drives between the two lists. butOK_Click creates the storage folders on
 * each chosen disk, runs SetVDIR for each one, saves the folder list to movieclass, notifies
 * panelDownLoad and hands list and sxitongpan to SetNginxConf, so BindDisk must have run before OK
 * is pressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Management;
using System.Windows.Forms;

using MySql.Data.MySqlClient;

namespace FastMovieItem
{
    public partial class DownPath : Form
    {
        /// <summary>
        /// Captured when the form is built. BindDisk indexes it with the same i as
        /// GetLogicalDrives, so it relies on both listing the same drives in the same order.
        /// </summary>
        private System.IO.DriveInfo[] Driver = System.IO.DriveInfo.GetDrives();
        public DownPath()
        {
            InitializeComponent();
        }
        
        private IContainer components = null;
        string conncetionString = Program.connectionString;
        /// <summary>
        /// After OK this holds the last folder created, e.g. "D:\\DLANBEDEX\Z" for a single disk D.
        /// </summary>
        public string savepath = "";

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Worked example: with drives C:\, D:\ and E:\, where C is the system drive and E is a
        /// CD-ROM, only "D:\" reaches listBendi and list. On an exception the lists stay partly
        /// filled and the message goes to a log in the working directory.
        /// </summary>
        private void BindDisk()
        {
            try
            {
                sxitongpan = Environment.GetFolderPath(System.Environment.SpecialFolder.System);
                // Keeps only the system drive letter, e.g. "C", so it can be compared with the
                // first character of each drive. Mono names no system folder: then no drive is left out.
                sxitongpan = sxitongpan.PadRight(1).Substring(0, 1);
                string[] drivers = System.Environment.GetLogicalDrives();
                // list is reset so it reflects only this scan. listBendi is not cleared, so a
                // second call would show every drive twice.
                if (list != null && list.Count > 0)
                {
                    list.Clear();
                }

                for (int i = 0; i < drivers.Length; i++)
                {
                    // Drive strings look like "D:\", so their first character is the drive letter.
                    // The comparison is case-sensitive.
                    if (drivers[i].ToString().Substring(0, 1).ToString() != "A" && Driver[i].DriveType.ToString() != "CDRom") // 去除A盘 去除光驱
                    {
                        if (drivers[i].ToString().Substring(0, 1).ToString() != sxitongpan)//去除系统盘
                        {
                            listBendi.Items.Add(drivers[i].ToString());
                            // Keeps list free of duplicates, because it is later passed whole to
                            // SetNginxConf.
                            if (!list.Contains(drivers[i].ToString()))
                            {
                                list.Add(drivers[i].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception es)
            {
                using (StreamWriter sw = File.AppendText("DownLoadPathNew.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + es.Message + "34swefassdf234sd23232341dfs2dfdf23sdf2d32fw34f");
                    sw.Flush();
                    sw.Close();
                }
            }
        
        }

        /// <summary>
        /// Holds every eligible drive found by BindDisk, not only the ones the user selects.
        /// </summary>
        private System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        //检索共享的路径
        private void BindPath()
        {
            try
            {
                // Only the first row is read. Its value is the comma-joined list that butOK_Click
                // saved, e.g. "D:\DLANBEDEX,E:\ELANBEDEX". An empty table or an empty value leaves
                // both lists as BindDisk filled them.
                string str = "select ClassPath from movieclass";
                DataTable dt = MySqlHelper.ExecuteDataset(conncetionString, str).Tables[0];

                if (dt.Rows.Count > 0)
                {
                    string path = dt.Rows[0]["ClassPath"].ToString();
                    if (path!=null &&  path!="")
                           {
                        string[] array = path.Split(new char[] { ',' });
                        string fullpath = "";
                        for (int i = 0; i < array.Length; i++)
                        {
                            // Reduces a stored folder such as "D:\DLANBEDEX" back to its root
                            // "D:\". That root matches a listBendi item, so the disk moves from
                            // the available list to the selected list.
                            fullpath =Directory .GetDirectoryRoot (array[i].Trim() );
                            // Two stored folders on the same disk add the root only once. Remove
                            // does nothing if the root is not in listBendi, for example when the
                            // drive is now missing, but the root is still shown as selected.
                            if (!listpath.Items.Contains(fullpath))
                            {
                                listpath.Items.Add(fullpath);
                                listBendi.Items.Remove(fullpath);
                            }
                        }
                    }
                }
            }
            catch (Exception er)
            {
                StreamWriter sw=File.AppendText("DownLoadPathNew.cs.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + er.Message + "34swefassdf2sdf34sd23232341dfs2dfdf23sdf2d32fw34f");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Dispose();
                }
            }
        }

        //添加下载盘
        private void butaddpath_Click(object sender, EventArgs e)
        {
            try
            {
                // With nothing selected, SelectedItem is null and Add throws. The catch then shows
                // the prompt, and listBendi is left unchanged.
                listpath.Items.Add(listBendi.SelectedItem);
                listBendi.Items.RemoveAt(listBendi.SelectedIndex);
            }
            catch (Exception)
            {
                MessageBox.Show("您还没有选择路径！", "提示");
            }
        }

        //设置磁盘权限并创建虚拟目录
        private void SetVDIR(string path)
        {
            // Expects a bare drive letter such as "D", which butOK_Click makes from "D:\". Any
            // other input returns without running commands.
            if (path == null || path.Length != 1 || !char.IsLetter(path[0]))
            {
                return;
            }
            //管理员权限
            try
            {
                // The commands are written to cmd's standard input and run in order. cacls edits
                // the permissions of the whole drive root, with /e to edit and /c to continue on
                // errors. iisvdir.vbs then creates a virtual directory named after the letter that
                // points at that root. Each WaitForExit(100) pauses at most 100 ms. ReadToEnd
                // blocks until cmd exits after "exit".
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = "cmd.exe";
                proc.StartInfo.UseShellExecute = false;    //是否使用系统外壳程序 
                proc.StartInfo.RedirectStandardInput = true;    //是否从流中读取   
                proc.StartInfo.RedirectStandardOutput = true;   //是否写入流   
                proc.StartInfo.RedirectStandardError = true;   //是否将错误信息写入流  
                proc.StartInfo.CreateNoWindow = true;    //是否在新窗口中启动进程  
                proc.Start();
                proc.StandardInput.WriteLine("cacls " + path + ": /p administrator:f administrators:f system:f everyone:r users:f guests:r /e /c");  //向流中输入字符串   
                proc.WaitForExit(100);
                proc.StandardInput.WriteLine("cscript %systemroot%\\system32\\iisvdir.vbs /create FastMovieWebSite " + path + " " + path + ":\\\\");  //向流中输入字符串   
                proc.WaitForExit(100);
                proc.StandardInput.WriteLine("exit");  //向流中输入字符串   
                string strRst = proc.StandardOutput.ReadToEnd();   //读取流  
                proc.Close();
            }
            catch (System.Exception es)
            {
                // Unlike the other logs, this one is written beside the executable.
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\错误.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + es.Message + "");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        private void GetDownPathIfFixed()
        {
            try
            {
                string downpathiffixed = "";
                try
                {
                    downpathiffixed = AppCode.MhPublic.GetXLInfo("DownPathIfFixed");
                }
                catch
                {

                }
                // Only "1" selects fixed mode. An empty value, including one left by a failed
                // read, selects random mode.
                if (downpathiffixed == "1")
                {
                    rbtnFixed.Checked = true;
                }
                else
                {
                    rbtnRandom.Checked = true;
                }
            }
            catch
            {

            }
        }
        private void butOK_Click(object sender, EventArgs e)
        {
            String strpath = "";
            try
            {
                //生成文件夹
                char[] letters ={'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' };
                string path = "";
                string tpath = "";
                if (listpath.Items.Count > 0)
                {
                    for (int i = 0; i < listpath.Items.Count; i++) //读取
                    {
                        // Upper-casing gives the same folder name whatever case the drive string
                        // has.
                        path = listpath.Items[i].ToString().ToUpper();
                        // Builds the per-disk storage root. For "D:\" this gives "D:\\DLANBEDEX",
                        // which Windows resolves as D:\DLANBEDEX.
                        tpath = path + "\\" + path.Replace(":\\", "") + "LANBEDEX";
                        // With two disks, strpath becomes "D:\\DLANBEDEX,E:\\ELANBEDEX,". The
                        // trailing comma is removed before saving.
                        strpath = strpath + tpath + ",";
                        // Creates 36 subfolders per disk, one for each entry in letters.
                        // CreateDirectory also creates tpath and does not fail if a folder already
                        // exists.
                        for (int j = 0; j < letters.Length; j++)
                        {
                            savepath = tpath + @"\" + letters[j].ToString();
                            System.IO.Directory.CreateDirectory(savepath);
                        }

                        SetVDIR(listpath.Items[i].ToString().Replace(":\\", ""));
                    }
                    //保存路径
                    strpath = strpath.Remove(strpath.LastIndexOf(",")).ToString();
                    // There is no WHERE clause, so every movieclass row gets the same path list.
                    string sql = "update movieclass set Classpath=@Classpath";
                    MySqlHelper.ExecuteNonQuery(conncetionString, sql, new MySqlParameter("@Classpath", strpath));
                    panelDownLoad.DownloadSetting_OnChange();

                    // With fewer than two disks there is nothing to fix a series to, so random
                    // mode is selected.
                    if (listpath.Items.Count<2)
                    {
                        rbtnRandom.Checked = true;
                    }
                    // Receives all eligible drives in list, not just the selected ones, together
                    // with the system drive letter.
                    if (FastMovieItem.AppCode.MhPublic.SetNginxConf(list, sxitongpan))
                    {
                        // The import check runs only after the success box is dismissed with OK.
                        if(DialogResult.OK == MessageBox.Show("路径更新成功！", "提示"))
                        {
                            openIntroductionMoiveNew();
                        }
                        
                    }
                    else
                    {
                        MessageBox.Show("路径设置错误！", "提示");
                    }

                }
                else
                {
                    MessageBox.Show("您还没有选择路径！", "提示");
                }
            }
            catch (Exception)
            {
                // Any failure in folder creation, the update or the notification lands here.
                // Folders and virtual directories made earlier stay in place.
                MessageBox.Show("路径选择错误！", "提示");
            }
        }

        //删减下载盘
        private void butShan_Click(object sender, EventArgs e)
        {
            try
            {
                // Substring(0, 3) keeps the root, e.g. "D:\". With nothing selected, SelectedItem
                // is null and the catch shows the prompt. The drive returns to the end of
                // listBendi, so the list order changes.
                string path = listpath.SelectedItem.ToString();
                path = path.Substring(0, 3).ToString();
                listBendi.Items.Add(path);
                listpath.Items.Remove(path);
            }
            catch (Exception)
            {
                MessageBox.Show("请选择要删除的路径！", "提示");
            }
        }

        //确定退出
        private void btnCancle_Click(object sender, EventArgs e)
        {
            // Runs whether or not OK was pressed, so the import window can open even when no path
            // was saved.
            openIntroductionMoiveNew();
            Close();
        }

        private void DownPath_Load(object sender, EventArgs e)
        {
            try
            {
                // BindDisk must come first so that BindPath can remove the saved roots from
                // listBendi.
                BindDisk();
                BindPath();
            }
            catch (Exception es)
            {
                using (StreamWriter sw = File.AppendText("DownPath.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + es.Message + "34swefassfs2dfdfw34f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                FastMovieItem.AppCode.MhPublic mp = new FastMovieItem.AppCode.MhPublic();
                mp.openHelp("下载路径设置.htm");
            }
            catch
            {
            }
        }
        /// <summary>
        /// Stays "C" if BindDisk fails before it reads the system folder.
        /// </summary>
        string sxitongpan = "C";
        private void DownPath_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
        /// <summary>
        /// Opens the import settings window only when the movie table has no rows. An error in the
        /// query is ignored. An error while opening the window is logged.
        /// </summary>
        private void openIntroductionMoiveNew()
        {
            try
            {
                DataTable dt = MySqlHelper.ExecuteDataset(Program.connectionString, "select moviename from movie limit 1").Tables[0];
                if (dt.Rows.Count < 1)
                {
                    try
                    {
                        ReghtMenu.formopen();
                        settingInfoNew fms = new settingInfoNew("imn");//导入设置界面
                        fms.Show();
                    }
                    catch (Exception es)
                    {
                        using (StreamWriter sw = File.AppendText("panelDownLoad.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + "        " + es.Message + "显示导入设置出错");
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
