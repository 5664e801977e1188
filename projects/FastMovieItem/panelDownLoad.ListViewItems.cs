/*
 * Keeps the lvMain list view in step with download tasks and retires movies from both memory and
 * the MySQL database. RefreshTaskPhone reads active rows from dtPhone and polls each row's
 * FTKernelAPI downloader handle, stored in the "mh" column. It writes state, rate and sizes into
 * the matching list item and passes finished rows to dlMant_OnDownLoadFinishPhone. Items are added
 * keyed by FileId or MovieName and removed by that key on the UI thread. downloadgaoqing and its
 * phone variant set matching rows to state 3, delete movie records and update the download table;
 * MinStr picks the row with the smallest numeric realname.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.IO;
using System.Management;
using System.Resources;
using System.Runtime.Remoting;

namespace FastMovieItem
{
    public partial class panelDownLoad : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Runs one polling pass over dtPhone. Only the first finished task found through the list
        /// view is handled per pass, so this is meant to be called repeatedly.
        /// </summary>
        private void RefreshTaskPhone()
        {
            try
            {
                // A zero handle, or a value Convert.ToUInt32 can't parse, makes the row be
                // skipped.
                uint mh = 0;
                DataRow[] drs = null;
                if (this.dtPhone != null)
                {
                    drs = this.dtPhone.Select("state='1'");
                    // smodel is read once per pass, so the tree view label stays the same for
                    // every row in it.
                    string smodel = GetTreeViewText();
                    int lvItemIndex = 0;

                    foreach (DataRow dr in drs)
                    {
                        // Lets queued UI messages, including other event handlers, run between
                        // rows of the pass.
                        Application.DoEvents();
                        try
                        {
                            mh = Convert.ToUInt32(dr["mh"].ToString());
                            if (mh == 0)
                            {
                                continue;
                            }
                        }
                        catch
                        {
                            continue;
                        }
                        try
                        {
                            // List items are refreshed only while the tree view shows this label.
                            // Otherwise, or when no item has this fileid, control drops to the
                            // completion check further down.
                            if (smodel == "手机正在下载")
                            {
                                //在ListView显示
                                ListViewItem lvItem = this.GetListViewItemByName(dr["fileid"].ToString());
                                // Items are matched by Name, which ListView_AddItem sets to
                                // FileId.
                                if (lvItem != null)
                                {
                                    //显示状态
                                    switch (FTKernelAPI.FTK_Downloader_GetState(mh))
                                    {
                                        case FTKernelAPI.DLSTATE.DLSTATE_DOWNLOAD: lvItem.SubItems[1].Text = "下载";
                                            break;
                                        case FTKernelAPI.DLSTATE.DLSTATE_CHECKING: lvItem.SubItems[1].Text = "检查中..."; continue;
                                        case FTKernelAPI.DLSTATE.DLSTATE_FETALERR: lvItem.SubItems[1].Text = "错误"; continue;
                                        case FTKernelAPI.DLSTATE.DLSTATE_TERMINATE: lvItem.SubItems[1].Text = "停止"; continue;
                                        case FTKernelAPI.DLSTATE.DLSTATE_PAUSING: lvItem.SubItems[1].Text = "暂停"; continue;

                                        default: lvItem.SubItems[1].Text = "等待"; continue;
                                    }

                                    //检查是否已经完成
                                    if (!((int)FTKernelAPI.FTK_Downloader_GetState(mh) >= (int)FTKernelAPI.DLSTATE.DLSTATE_PLAYED && (int)FTKernelAPI.FTK_Downloader_GetState(mh) < (int)FTKernelAPI.DLSTATE.DLSTATE_BOTTOM))
                                    {
                                        return;
                                    }

                                    lvItemIndex = 0;                                                                     

                                    ulong size = FTKernelAPI.FTK_Stat_GetTotalFileHaveSize(mh);
                                   

                                    // The percentage is compared with 100 below. For example, a
                                    // value of 100 counts as complete even if the downloader does
                                    // not yet report finished.
                                    lvItemIndex = (int)BTAPI.PERCENT(size, Convert.ToUInt64(dr["moviesize"].ToString()));                                   

                                    string s = BTAPI.FormatBytes((ulong)FTKernelAPI.FTK_Stat_GetDownloadRate(mh));
                                    lvItem.SubItems[5].Text = s;
                                    // Subitem positions 1, 3, 4, 5, 7 and 9 must match the column
                                    // layout produced by DownloadMovieInfoBean.ToStrings when the
                                    // item was added.
                                    lvItem.SubItems[7].Text = mh.ToString();


                                    // Completion is accepted from either the byte-based percentage
                                    // or the downloader's own finished flag.
                                    if (lvItemIndex >= 100 || FTKernelAPI.FTK_Downloader_IsFinished(mh))
                                    {

                                        // Every dtPhone row sharing this fileid is handed to the
                                        // finish handler, not just the current row.
                                        DataRow[] drG = this.dtPhone.Select("fileid='" + dr["fileid"].ToString() + "'");                                       
                                        lvItem.SubItems[1].Text = "完成";
                                        this.dlMant_OnDownLoadFinishPhone(drG);
                                        // The item leaves the list, and break ends the whole loop,
                                        // so any other finished rows are picked up on a later
                                        // pass.
                                        lvItem.Remove();
                                        break;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            lvItem.SubItems[4].Text = BTAPI.FormatBytes(size);
                                            lvItem.SubItems[3].Text = BTAPI.FormatBytes(Convert.ToUInt64(dr["moviesize"].ToString()));

                                            lvItem.SubItems[9].Text = dr["movieurl"].ToString();
                                        }
                                        catch { }
                                    }
                                    continue;
                                }
                            }
                            // Completion check with no list view update. There is no break here,
                            // so several rows can be finished in one pass.
                            ulong size1 = FTKernelAPI.FTK_Stat_GetTotalFileHaveSize(mh);

                            lvItemIndex = (int)BTAPI.PERCENT(size1, Convert.ToUInt64(dr["moviesize"].ToString()));

                            //判断下载完成时
                            if (lvItemIndex >= 100 || FTKernelAPI.FTK_Downloader_IsFinished(mh))
                            {
                                DataRow[] drG1 = this.dtPhone.Select("fileid='" + dr["fileid"].ToString() + "'");                                
                                dlMant_OnDownLoadFinishPhone(drG1);
                            }
                        }
                        catch
                        {
                            // Any failure while handling a row closes that row's downloader with
                            // "0", and the loop goes on to the next row.
                            OnCloseDownloader(dr["fileid"].ToString(), "0");
                        }

                    }
                }
            }
            catch (Exception e)
            {
                // Errors outside the per-row handlers are appended to panelDownload.log with a
                // fixed marker, and the pass ends.
                StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                try
                {
                    sw1.WriteLine(System.DateTime.Now.ToString() + " " + e.Message + "panfsdf00dfdf");
                    sw1.Flush();
                    sw1.Close();
                }
                finally
                {
                    if (sw1 != null)
                        sw1.Dispose();
                }
            }
        }

        /// <summary>
        /// Name is set to FileId, the key that GetListViewItemByName and DelListViewItemByName
        /// match on. Tag carries the MovieId.
        /// </summary>
        public void ListView_AddItem(DownloadMovieInfoBean dminfo)
        {

            try
            {
                ListViewItem lvItem = new ListViewItem(dminfo.ToStrings());
                lvItem.Name = dminfo.FileId;
                lvItem.Tag = dminfo.MovieId;
                this.lvMain.Items.Add(lvItem);
            }
            catch (Exception e)
            {
                using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " " + e.Message + "添加到下载框里出错");
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Keys the item on MovieName instead of FileId, so lookups by fileid will not find items
        /// added here.
        /// </summary>
        public void ListView_AddItemALL(DownloadMovieInfoBean dminfo)
        {

            try
            {
                ListViewItem lvItem = new ListViewItem(dminfo.ToStrings());
                lvItem.Name = dminfo.MovieName;
                lvItem.Tag = dminfo.MovieId;
                this.lvMain.Items.Add(lvItem);
            }
            catch (Exception e)
            {
                using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " " + e.Message + "添加到下载框里出错all");
                    writer.Flush();
                    writer.Close();
                }
            }
        }
        #region 获取listview
        /// <summary>
        /// Linear scan that returns the first item whose Name equals the argument, or null. Unlike
        /// DelListViewItemByName, it does no thread marshalling.
        /// </summary>
        ListViewItem GetListViewItemByName(string listViewItemName)
        {
            foreach (ListViewItem lvItem in this.lvMain.Items)
            {
                if (lvItem.Name == listViewItemName)
                {
                    return lvItem;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据名称删除ListView中的项
        /// </summary>
        void DelListViewItemByName(string listViewItemName)
        {
            try
            {
                // When called off the UI thread, the method re-enters itself through a synchronous
                // Invoke on lvMain's thread with the same name.
                if (this.lvMain.InvokeRequired)
                {
                    DelListViewItemCallback d = new DelListViewItemCallback(DelListViewItemByName);
                    this.lvMain.Invoke(d, new object[] { listViewItemName });
                }
                else
                {
                    // Only the first item with a matching Name is removed.
                    foreach (ListViewItem lvItem in this.lvMain.Items)
                    {
                        if (lvItem.Name.ToString() == listViewItemName)
                        {
                            lvItem.Remove();
                            break;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\paneldownload.log");
                try
                {
                    sw1.WriteLine(System.DateTime.Now.ToString() + " " + e.Message + "del");
                    sw1.Flush();
                    sw1.Close();
                }
                finally
                {
                    if (sw1 != null)
                        sw1.Dispose();
                }
            }
        }
        #endregion

        /// <summary>
        /// Marks every dtAllTask row with this movie name as state 3 and drops their list items. It
        /// then deletes the movie's database records and sets state 3 in downloadnew.
        /// </summary>
        void downloadgaoqing(string smoviename)
        {

            string smovieid = "";
            try
            {
                if (this.dtAllTask != null)
                {
                    // Single quotes are doubled so the name stays inside the filter literal, e.g.
                    // O'Neil becomes 'O''Neil'.
                    DataRow[] drs = dtAllTask.Select("moviename='" + smoviename.Replace("'", "''") + "'");
                    if (drs != null && drs.Length > 0)
                    {
                        // The movieid comes from the first matching row only. If nothing matches,
                        // smovieid stays "" for the UPDATE below.
                        smovieid = drs[0]["movieid"].ToString();
                        foreach (DataRow dr in drs)
                        {
                            try
                            {
                                // The per-row catch lets the remaining rows still be marked if one
                                // row fails.
                                dr["state"] = 3;
                                DelListViewItemByName(dr["fileid"].ToString());
                            }
                            catch { }
                        }
                    }
                }
                
                // An empty name skips all database work.
                if (smoviename != "")
                {

                    string strselect = "select * from movie where moviename=@moviename";
                    DataSet dsmovie = MySqlHelper.ExecuteDataset(connectionString, strselect, new MySqlParameter("@moviename", smoviename));
                    DataTable dtmovie = dsmovie.Tables[0];
                    if (dtmovie.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtmovie.Rows)
                        {
                            this.DeleteALLMovie(dr, false);
                        }
                    }
                    // Runs whether or not any movie rows were found and deleted above.
                    MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set state=3 where movieid=@movieid", new MySqlParameter("@movieid", smovieid));
                }
            }
            catch (System.Exception e)
            {
                StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\paneldownload.log");
                try
                {
                    sw1.WriteLine(System.DateTime.Now.ToString() + " " + e.Message + "gaoqing");
                    sw1.Flush();
                    sw1.Close();
                }
                finally
                {
                    if (sw1 != null)
                        sw1.Dispose();
                }
            }
        }

        /// <summary>
        /// Same steps as downloadgaoqing, but against dtPhone, the movie_m and downloadnew_m
        /// tables, DeleteALLMoviePhone, and the paneldownloadm.log file.
        /// </summary>
        void downloadgaoqingPhone(string smoviename)
        {

            string smovieid = "";
            try
            {
                if (this.dtPhone != null)
                {
                    DataRow[] drs = dtPhone.Select("moviename='" + smoviename.Replace("'", "''") + "'");
                    if (drs != null && drs.Length > 0)
                    {
                        smovieid = drs[0]["movieid"].ToString();
                        foreach (DataRow dr in drs)
                        {
                            try
                            {
                                dr["state"] = 3;
                                DelListViewItemByName(dr["fileid"].ToString());
                            }
                            catch { }
                        }
                    }
                }

                if (smoviename != "")
                {

                    string strselect = "select * from movie_m where moviename=@moviename";
                    DataSet dsmovie = MySqlHelper.ExecuteDataset(connectionString, strselect, new MySqlParameter("@moviename", smoviename));
                    DataTable dtmovie = dsmovie.Tables[0];
                    if (dtmovie.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtmovie.Rows)
                        {
                            this.DeleteALLMoviePhone(dr);
                        }
                    }
                    MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew_m set state=3 where movieid=@movieid", new MySqlParameter("@movieid", smovieid));
                }
            }
            catch (System.Exception e)
            {
                StreamWriter sw1 = File.AppendText(Application.StartupPath + "\\paneldownloadm.log");
                try
                {
                    sw1.WriteLine(System.DateTime.Now.ToString() + " " + e.Message + "gaoqingphone");
                    sw1.Flush();
                    sw1.Close();
                }
                finally
                {
                    if (sw1 != null)
                        sw1.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the fileid of the row whose realname has the smallest integer before its first
        /// '-'. Along the way it fills any empty ReSort with MovieID. Trace: "3-a", "1-b", "2": at
        /// i=0, cur=3 and next=1, so min=1 and j=1; at i=1, cur=1 and next=2, nothing changes; the
        /// result is the second row's fileid.
        /// </summary>
        private string MinStr(DataRow[] drs)
        {
            int cur = 1;
            int next = 1;
            int min = 1;
            int j = 0;
            string sreal = "";
            try
            {
                // Walks adjacent pairs. A single-row array skips the loop, so j stays 0 and that
                // row's ReSort is left untouched.
                for (int i = 0; i < drs.Length - 1; i++)
                {
                    sreal = drs[i]["realname"].ToString();
                    if (sreal.Contains("-"))
                    {
                        sreal = sreal.Substring(0, sreal.IndexOf("-"));
                    }
                    // int.Parse throws on a non-numeric prefix. The outer catch then falls back to
                    // the first row's fileid.
                    cur = int.Parse(sreal);

                    if (i == 0)
                    {
                        min = cur;
                    }
                    sreal = drs[i + 1]["realname"].ToString();
                    if (sreal.Contains("-"))
                    {
                        sreal = sreal.Substring(0, sreal.IndexOf("-"));
                    }
                    next = int.Parse(sreal);

                    // A strictly smaller value is needed to move j, so on ties the earlier row is
                    // kept.
                    if (next < cur)
                    {
                        if (min > next)
                        {
                            min = next;
                            j = i + 1;
                        }
                    }
                    else
                    {
                        if (min > cur)
                        {
                            min = cur;
                            j = i;
                        }
                    }


                    // ReSort is filled inside its own try, so a missing column does not stop the
                    // minimum search. Each row fills its own value, and the last row is filled on
                    // the final iteration.
                    try
                    {
                        if (drs[i]["ReSort"].ToString() == "")
                        {
                            drs[i]["ReSort"] = drs[i]["MovieID"].ToString();
                        }
                        if (i == drs.Length - 2)
                        {
                            if (drs[i + 1]["ReSort"].ToString() == "")
                            {
                                drs[i + 1]["ReSort"] = drs[i + 1]["MovieID"].ToString();
                            }
                        }

                    }
                    catch
                    { }
                }
                sreal = drs[j]["fileid"].ToString();
            }
            catch
            {
                // With an empty array this lookup throws as well, and the exception leaves the
                // method.
                sreal = drs[0]["fileid"].ToString();
            }
            return sreal;
        }
    }
}
