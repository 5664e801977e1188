using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

using MySql.Data;
using MySql.Data.MySqlClient;

using System.Management;
using Microsoft.Win32;
using System.Drawing.Drawing2D;
using System.Data.SqlClient;
using FastMovieItem;
namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        private void tsbtnTaskPause_Click(object sender, EventArgs e)
        {
            try
            {
  
                foreach (ListViewItem LVI in lvMain.SelectedItems)
                {
               
                    this.DownlaodTaskPause(LVI.Name);
                    LVI.SubItems[1].Text = "暂停";
                    LVI.SubItems[5].Text = null;
                    LVI.SubItems[7].Text = "";

                }
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwf32a23423ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }

 

        private void tsbtnTaskDelete_Click(object sender, EventArgs e)
        {
            try
            {
                

                    this.DelTaskPart();


            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsdsdffd32a23423ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void tsbtnSelectAll_Click(object sender, EventArgs e)
        {
            try
            {

                foreach (ListViewItem LVI in lvMain.Items)
                {
                    LVI.Selected = true;
                }
              

            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weff23dsdfd32a23423ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void tsbtnSelectUp_Click(object sender, EventArgs e)
        {
            try
            {

                ListViewItem theLVI = new ListViewItem();
                int index = -1;

                foreach (ListViewItem LVI in lvMain.SelectedItems)
                {
                    index = LVI.Index;
                    if (index == 0)
                    {
                        return;
                    }
                    theLVI = LVI;
                    LVI.Remove();
                    lvMain.Items.Insert(index - 1, theLVI);
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "we34123d4sdfd32a23423ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void tsbtnSelectDown_Click(object sender, EventArgs e)
        {
            try
            {
       
                List<int> index = new List<int>();
                foreach (ListViewItem LVI in lvMain.SelectedItems)
                {
                    index.Add(LVI.Index);
                }
                index.Sort();
                for (int i = index.Count - 1; i >= 0; i--)
                {
                    if (index[i] == lvMain.Items.Count - 1)
                    {
                        break;
                    }
                    ListViewItem LVI = lvMain.Items[index[i] + 1];
                    ListViewItem theLVI = new ListViewItem();
                    int theIndex = LVI.Index;
                    if (theIndex == 0)
                    {
                        return;
                    }
                    theLVI = LVI;
                    LVI.Remove();
                    lvMain.Items.Insert(theIndex - 1, theLVI);
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdd23423ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void tsbtnSelectTop_Click(object sender, EventArgs e)
        {
            try
            {
                ListViewItem theLVI = new ListViewItem();
                int index = 0;
                string sqlText="";
                if (lvMain.CheckBoxes)
                {
                    foreach (ListViewItem LVI in lvMain.CheckedItems)
                    {
                        try
                        {
                            theLVI = LVI;
                            LVI.Remove();
                            lvMain.Items.Insert(index, theLVI);
                            index++;
                            sqlText = "call P_Set_MovieLevel(@movieId,1,'1')";
                            MySqlHelper.ExecuteNonQuery(connectionString, sqlText, new MySqlParameter("@movieId", Convert.ToString(LVI.Tag)));
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    foreach (ListViewItem LVI in lvMain.SelectedItems)
                    {
                        try
                        {
                            theLVI = LVI;
                            LVI.Remove();
                            lvMain.Items.Insert(index, theLVI);
                            index++;
                            sqlText = "call P_Set_MovieLevel(@movieId,1,'1')";
                            MySqlHelper.ExecuteNonQuery(connectionString, sqlText, new MySqlParameter("@movieId", Convert.ToString(LVI.Tag)));
                        }
                        catch
                        {
                        }
                    }
                }
                ReLoadListView(false);
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwds3232a23423ssd");
                    w.Flush();
                    w.Close();
                }
                
            }
        }

        private void tsbtnSelectBottom_Click(object sender, EventArgs e)
        {
            try
            {

                ListViewItem theLVI = new ListViewItem();
                int index = lvMain.Items.Count - 1;
                foreach (ListViewItem LVI in lvMain.SelectedItems)
                {
                    theLVI = LVI;
                    LVI.Remove();
                    lvMain.Items.Insert(index, theLVI);
                }

            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsds234123dsd423ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void tmUpdateDownloadTB_Tick(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                this.tmUpdateDownloadTB.Stop();
                this._frmRM.notifyIcon1.ShowBalloonTip(1000, "提示", "更新下载任务中,请稍候", ToolTipIcon.Info);
               
                this.bgwForUpdateTimer.RunWorkerAsync();

            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsdsdfsd3423ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void bgwForUpdateTimer_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
               
                this.addTask();

            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffw234234134ddssd");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void AutoStartTask(object b)
        {
            try
            {

                bool theb = (bool)b;

                if (this.dttime == null)
                {
                    try
                    {
                        if (theb)
                        {
                            this.AutoStart();
                        }
                    }
                    catch (Exception ex)
                    {
                        using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                        {
                            w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsjsdfsdf2sdf3j23423ssd");
                            w.Flush();
                            w.Close();
                        }
                    }
                }
                else
                {
                   
                    this.autoDown(theb);
                }
            }
            catch (Exception exx)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + exx.Message + "wef自动开始下载423ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void bgwForUpdateTimer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    using (StreamWriter w = File.CreateText(Application.StartupPath + "\\adddownloadtask.log"))
                    {
                        w.WriteLine(DateTime.Now.ToString() + " " + e.Error.Message);
                        w.Flush();
                        w.Close();
                    }
                }
                else
                {
                   
                    if (this.dttime == null)
                    {
                        try
                        {
                            this.AutoStart();
                        }
                        catch (Exception ex)
                        {
                            using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                            {
                                w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsjsdfsdf2sdf3j23423ssd");
                                w.Flush();
                                w.Close();
                            }
                        }
                    }
                    else
                    {
                        
                    }

                }
                this._frmRM.notifyIcon1.ShowBalloonTip(1000, "提示", "下载任务更新完毕", ToolTipIcon.Info);
                this.Enabled = true;
                try
                {
                    

                }
                catch (Exception ex)
                {
                    using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                    {
                        w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsds32jfs234sdfd32a23423ssd");
                        w.Flush();
                        w.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffio2sdf34fs234sdfd32a23423ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }
    
        private void tmAutoTime_Tick(object sender, EventArgs e)
        {
            try
            {
                if (this._autoClassTimes != null && this._autoClassTimes.Count > 0)
                {
                    this.autoHideClass();
                }
                if (this._autoRStartTimes.Count >0)
                    this.autoReStartComputer();
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "判断定时下载");
                    w.Flush();
                    w.Close();
                }
            }

        }

        private void DownloadCount(bool b)
        {
            try
            {
                if (this.dttime == null)
                {
                    if (b)
                    {
                        this.AutoStart();
                    }
                }
                else
                {
                   
                    this.autoDown(b);
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "downloadcount");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void tmTimeDownload_Tick(object sender, EventArgs e)
        {
            try
            {
                bool istime = this.autoDown(true);
              
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "自动下载");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private bool autoDown(bool b)
        {
            try
            {
                if (_saveDirPath == null)
                {
                    return false;
                }
                bool istime = false;
                istime = this.IfInAutoDownTimeNew();
                if (istime)
                {
                    if (!this.down)
                    {
                        if (b)
                        {
                            this.AutoStart();
                        }

                        this.down = true;
                        this.notdown = false;
                    }
                }
                else
                {
                    if (!this.notdown)
                    {
                        if (b)
                        {
                            DataRow[] drs;
                            if (bIsUseLanbeDex)
                            {
                                drs = this.dtAllTask.Select("mh<>'0' and state<>'4'");
                                foreach (DataRow dr in drs)
                                {
                                    this.OnCloseDownloader(dr["fileid"].ToString(), "0");
                                }
                            }
                            if (bIsUsePhone)
                            {
                                drs = this.dtPhone.Select("mh<>'0' and state<>'4'");
                                foreach (DataRow dr in drs)
                                {
                                    this.OnCloseDownloader(dr["fileid"].ToString(), "0");
                                }

                                
                            }
                        }
                        this.notdown = true;
                        this.down = false;
                    }
                }
                return istime;
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "根据设定的时间下载");
                    w.Flush();
                    w.Close();
                    return false;
                }
            }
        }

        private void AutoStart()
        {
            try
            {

                if (!this.bIsRun)
                {
                    if (!this.bIsAutoRun)
                    {
                        this.bIsAutoRun = true;
                        if (bIsUseLanbeDex && dtAllTask!= null)
                        {
                            int downcount = this.dtAllTask.Select("mh<>'0' and state<>'4'").Length;
                            int theincount = 0;
                            if (downcount <= _MaxDownloadNumber)
                            {

                                theincount = _MaxDownloadNumber - downcount;
                                if (theincount > 0)
                                {
                                    if (lvMain.Items.Count < theincount)
                                    {
                                        this.DownloadTaskRandomStart();
                                    }
                                    else
                                    {
                                        for (int i = 0; i < theincount; i++)
                                        {
                                            this.DownloadTaskRandomStart();
                                            Thread.Sleep(_pauseSecond);
                                        }
                                    }
                                  
                                    theincount = 0;

                                }
                            }
                        }
                        this.bIsAutoRun = false;
                    }
                }
                if (bIsUsePhone)
                {
                    this.AutoStartPhone();
                }
            }
            catch (Exception ex)
            {
                this.bIsAutoRun = false;
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weff23412dfsdfsdfdf34wds223ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void AutoStartPhone()
        {
            try
            {

                if (!this.bIsRunPhone)
                {
                    if (!this.bIsAutoRunPhone)
                    {
                        this.bIsAutoRunPhone = true;
                        if (dtPhone != null)
                        {
                            int downcount = this.dtPhone.Select("mh<>'0' and state<>'4'").Length;
                            int theincount = 0;
                            if (downcount <= _MaxDownloadNumber)
                            {

                                theincount = _MaxDownloadNumber - downcount;
                                if (theincount > 0)
                                {
                                    if (lvMain.Items.Count < theincount)
                                    {
                                        this.DownloadTaskRandomStartPhone();
                                    }
                                    else
                                    {
                                        for (int i = 0; i < theincount; i++)
                                        {
                                            this.DownloadTaskRandomStartPhone();
                                            Thread.Sleep(_pauseSecond);
                                        }
                                    }

                                    theincount = 0;

                                }
                            }
                        }
                        this.bIsAutoRunPhone = false;
                    }
                }
            }
            catch (Exception ex)
            {
                this.bIsAutoRunPhone = false;
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoadm.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weff23412dfsdfsdfdf34wds223ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void autoHideClass()
        {
            try
            {
                
               
                bool istime = false;
                foreach (string[] s in this._autoClassTimes)
                {
                    DateTime nowtime = DateTime.Now;
                    if (DateTime.Compare(nowtime, Convert.ToDateTime(s[0].ToString())) > 0
                        && DateTime.Compare(Convert.ToDateTime(s[1].ToString()), nowtime) > 0)
                    {
                       
                            istime = true;
                       
                        break;
                    }
                }
                if (istime)
                {
                 
                        if (!this.hide)
                        {
                            string sqlhd = "update movie m,movieclass c set m.isdelete=1 where m.movieclassid1=c.movieclassid and c.serverid='3'";
                            MySqlHelper.ExecuteNonQuery(connectionString, sqlhd);//老数据库
                            sqlhd = "update movie_m m,movieclass c set m.isdelete=1 where m.movieclassid1=c.movieclassid and c.serverid='3'";
                            MySqlHelper.ExecuteNonQuery(connectionString, sqlhd);//新数据库
                            Thread.Sleep(_pauseSecond);
                            this.hide = true;
                            this.view = false;
                            sqlhd = null;
                         
                        }
                  
                }
                else
                {
                   

                        if (!this.view)
                        {
                            string sqlvw = "update movie m,movieclass c set m.isdelete=0 where m.movieclassid1=c.movieclassid and c.serverid='3'";
                            MySqlHelper.ExecuteNonQuery(connectionString, sqlvw);//老数据库
                            sqlvw = "update movie_m m,movieclass c set m.isdelete=0 where m.movieclassid1=c.movieclassid and c.serverid='3'";
                            MySqlHelper.ExecuteNonQuery(connectionString, sqlvw);//新数据库
                            Thread.Sleep(_pauseSecond);
                            this.view = true;
                            this.hide = false;
                            sqlvw = null;
                        }
                  
                }
                

            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weff2341234wds223ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }
        private void autoReStartComputer()
        {
            try
            {

                foreach (DateTime[] s in this._autoRStartTimes)
                {
                        if (s[0].TimeOfDay.Hours == DateTime.Now.TimeOfDay.Hours && s[0].TimeOfDay.Minutes == DateTime.Now.TimeOfDay.Minutes)
                        {
                            this.ReStartComputer();
                        }
                   
                   
                }


            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wef123fdgsdg223ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }      
      

        private void tsbnCyszMenuWbsz_Click(object sender, EventArgs e)
        {
            try
            {

                ReghtMenu.formopen();
                settingInfoNew f = new settingInfoNew("nbin");
                f.Show();
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "显示网吧信息出错");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void tsbNetBarWebSetting_Click(object sender, EventArgs e)
        {
            try
            {

                ReghtMenu.formopen();
                settingInfoNew f = new settingInfoNew("nwsn");
                f.Show();
            }
            catch (Exception ex)
            {
               
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "显示网站设置出错");
                    w.Flush();
                    w.Close();
                }
            }
        }

       

        private void tsbnCyszMenuOperDB_Click(object sender, EventArgs e)
        {
            try
            {

                ReghtMenu.formopen();
                settingInfoNew f = new settingInfoNew("odb");
                f.Show();
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "显示数据库操作出错");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void tsbnCyszMenuDownSet_Click(object sender, EventArgs e)
        {
            try
            {

                ReghtMenu.formopen();
                settingInfoNew f = new settingInfoNew("ds");
                f.Show();
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "显示下载设置出错");
                    w.Flush();
                    w.Close();
                }
            }
        }

     

        private void tsbnCyszMenuDelSet_Click(object sender, EventArgs e)
        {
            try
            {
               
                ReghtMenu.formopen();
                settingInfoNew f = new settingInfoNew("dels");
                f.Show();
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "显示删除设置出错");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void tsbnCyszMenuImport_Click(object sender, EventArgs e)
        {
            try
            {
              
                ReghtMenu.formopen();
                settingInfoNew f = new settingInfoNew("imn");
                f.Show();
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "显示导入设置出错");
                    w.Flush();
                    w.Close();
                }
            }
        }


        private void tsbnCyszMenuModifyMovie_Click(object sender, EventArgs e)
        {
            try
            {
                ReghtMenu.formopen();
                settingInfoNew f = new settingInfoNew("mm");
                f.Show();
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "显示增/删/改电影出错");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void tsbnGxSj_Click(object sender, EventArgs e)
        {
            try
            {
                this._frmRM.DetectUpdate();
            
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdsdsdfdsf23423ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void 在线客服telrenixToolStripMenuItem_Click(object sender, EventArgs e)
        {
           
            System.Diagnostics.Process.Start("IEXPLORE.EXE", "tencent://message/?uin=100000001&Menu=yes");
        }

        private void 关于我们ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FastMovieItem.AboutDialog aboutDialog1 = new FastMovieItem.AboutDialog();
                aboutDialog1.Show();
            }
            catch (Exception ex)
            {
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + "AboutDialog");
                    w.Flush();
                    w.Close();
                }
            }
        }
        private void tsbnCysz_ButtonClick(object sender, EventArgs e)
        {
            try
            {
               
                ReghtMenu.formopen();
                settingInfoNew f = new settingInfoNew();
                f.Show();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Process.Start(Application.StartupPath + "\\regServices.bat");
                using (StreamWriter w = System.IO.File.AppendText("panelDownLoad.log"))
                {
                    w.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weff4d32a23423ssd");
                    w.Flush();
                    w.Close();
                }
            }
        }

    }
}
