/*
 * Fills the download panel's list view (lvMain) with tasks grouped by state, and polls running
 * downloads to keep their rows current. Deleted tasks (State '3'), tasks flagged in
 * downloadext.notdownload and finished tasks (State > 3) come from MySQL queries. Waiting and
 * paused tasks are filtered from the in-memory tables dtAllTask and dtPhone. Each Show method
 * first sets which toolbar and menu items are visible, then adds one list item per row; the
 * "Phone" variants read downloadnew_m or dtPhone instead. RefreshTask uses GetTreeViewText to
 * learn which view is open, asks FTKernelAPI for each state-'1' task's progress, and passes
 * finished rows to dlMant_OnDownLoadFinish; every method writes failures to panelDownload.log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using ImportProgram;
using MySql.Data.MySqlClient;
using System.Net.Sockets;

namespace FastMovieItem
{
    /// <summary>
    /// 下载界面
    /// </summary>
    public partial class panelDownLoad : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// 显示删除中的任务
        /// </summary>
        private void ShowDelTasks()
        {
            try
            {
                // In the deleted view only the re-download, not-download and partial re-download
                // items are offered; add, delete and bar-level are hidden, and rows carry no check
                // boxes.
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = true;
                tsmiNotDown.Visible = true;
                tsMain.Enabled = true;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = true;
                tsmiReDownPartA.Visible = true;
                // Reads deleted tasks (State '3') whose class has IsAutoAudit '0'. The join drops
                // tasks with no matching movieclass row. Rows come newest-joined first, and ties
                // go by RealName descending.
                DataTable dt2 = MySqlHelper.ExecuteDataset(connectionString, "select d.MovieID,d.Moviename,d.RealName,m.MovieClassName,d.MovieLevel,d.fileid,d.MovieAge,d.MoviePlayer from downloadnew d,movieclass m where d.State='3' and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' order by  d.TaskJoinTime desc,d.RealName desc").Tables[0];
                // When there are no rows nothing is added, and the list keeps whatever it already
                // held.
                if (dt2.Rows.Count > 0)
                {
                    string state = "删除";
                    foreach (DataRow dr in dt2.Rows)
                    {
                        // The shown name joins folder and file with a backslash: MovieName "A" and
                        // RealName "b.avi" give "A\b.avi". The state column always reads "删除", and
                        // size, rate and area are passed as null.
                        ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(), dr["MovieClassName"].ToString(), null, null, null, state, null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(),null));
                    }
                }
                // The DataTable comes from a fresh query and is not used after the loop, so it is
                // disposed here. An exception in the loop skips this call.
                dt2.Dispose();
            }
            catch (Exception ex1)
            {
                // Any failure in the query or the list fill lands here. It appends one line to
                // panelDownload.log in the startup folder: the time, the message, and a fixed
                // marker that tells which method wrote it.
                StreamWriter file = File.AppendText(System.Windows.Forms.Application.StartupPath+"\\panelDownload.log");
                file.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + "panelDownload.cs0006dfasd123123fasf");
                file.Flush();
                file.Close();
            }
        }

        /// <summary>
        /// 显示删除中的任务
        /// </summary>
        private void ShowDelTasksPhone()
        {
            try
            {
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = true;
                tsmiNotDown.Visible = true;
                tsMain.Enabled = true;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = true;
                tsmiReDownPartA.Visible = true;
                // Same as ShowDelTasks, but it reads the downloadnew_m table instead of
                // downloadnew.
                DataTable dt2 = MySqlHelper.ExecuteDataset(connectionString, "select d.MovieID,d.Moviename,d.RealName,m.MovieClassName,d.MovieLevel,d.fileid,d.MovieAge,d.MoviePlayer from downloadnew_m d,movieclass m where d.State='3' and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' order by  d.TaskJoinTime desc,d.RealName desc").Tables[0];
                if (dt2.Rows.Count > 0)
                {
                    string state = "删除";
                    foreach (DataRow dr in dt2.Rows)
                    {
                        ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(), dr["MovieClassName"].ToString(), null, null, null, state, null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), null));
                    }
                }
                dt2.Dispose();
            }
            catch (Exception ex1)
            {
                StreamWriter file = File.AppendText(System.Windows.Forms.Application.StartupPath + "\\panelDownload.log");
                file.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + "panelDownload.cs0006dfasd123123fasf");
                file.Flush();
                file.Close();
            }
        }

        /// <summary>
        /// 显示删除中的任务
        /// </summary>
        private void ShowDelTasks(string MovieClassID)
        {
            try
            {
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = true;
                tsmiNotDown.Visible = true;
                tsMain.Enabled = true;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = true;
                tsmiReDownPartA.Visible = true;
                // Same query as ShowDelTasks with one more filter on the class id. The id is
                // passed as a MySqlParameter, so its text is never pasted into the SQL.
                DataTable dt2 = MySqlHelper.ExecuteDataset(connectionString, "select d.MovieID,d.Moviename,d.RealName,m.MovieClassName,d.MovieLevel,d.fileid,d.MovieAge,d.MoviePlayer from downloadnew d,movieclass m where d.State='3' and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieclassid=@MovieClassID order by  d.TaskJoinTime desc,d.RealName desc", new MySqlParameter("@MovieClassID", MovieClassID)).Tables[0];
                if (dt2.Rows.Count > 0)
                {
                    string state = "删除";
                    foreach (DataRow dr in dt2.Rows)
                    {
                        ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(), dr["MovieClassName"].ToString(), null, null, null, state, null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(),null));
                    }
                }
                dt2.Dispose();
            }
            catch (Exception ex1)
            {
                StreamWriter file = File.AppendText(System.Windows.Forms.Application.StartupPath + "\\panelDownload.log");
                file.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + "panelDownload.cs0qqq31qqfasf");
                file.Flush();
                file.Close();
            }
        }

        /// <summary>
        /// 显示删除中的任务
        /// </summary>
        private void ShowDelTasksPhone(string MovieClassID)
        {
            try
            {
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = true;
                tsmiNotDown.Visible = true;
                tsMain.Enabled = true;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = true;
                tsmiReDownPartA.Visible = true;
                // Phone version of the class-filtered deleted view: it filters downloadnew_m by
                // the given class id.
                DataTable dt2 = MySqlHelper.ExecuteDataset(connectionString, "select d.MovieID,d.Moviename,d.RealName,m.MovieClassName,d.MovieLevel,d.fileid,d.MovieAge,d.MoviePlayer from downloadnew_m d,movieclass m where d.State='3' and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieclassid=@MovieClassID order by  d.TaskJoinTime desc,d.RealName desc", new MySqlParameter("@MovieClassID", MovieClassID)).Tables[0];
                if (dt2.Rows.Count > 0)
                {
                    string state = "删除";
                    foreach (DataRow dr in dt2.Rows)
                    {
                        ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(), dr["MovieClassName"].ToString(), null, null, null, state, null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), null));
                    }
                }
                dt2.Dispose();
            }
            catch (Exception ex1)
            {
                StreamWriter file = File.AppendText(System.Windows.Forms.Application.StartupPath + "\\panelDownload.log");
                file.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + "panelDownload.cs0qqq31qqfasf");
                file.Flush();
                file.Close();
            }
        }

        /// <summary>
        /// 显示永不下载中的任务
        /// </summary>
        private void ShowNotDownTasks()
        {
            try
            {
                // The never-download view is read only. Every toolbar and menu item is hidden and
                // the whole tsMain strip is disabled; the views that make tsMain visible and
                // enabled again turn it back on.
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = false;
                tsmiNotDown.Visible = false;
                tsMain.Enabled = false;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = false;
                tsmiReDownPartA.Visible = false;
                // Lists movies that have a downloadext row with notdownload of 1 or more. DISTINCT
                // covers the whole selected column list, not only MovieID, so one movie yields one
                // row while its selected columns agree.
                DataTable dt5 = MySqlHelper.ExecuteDataset(connectionString, "select distinct(d.MovieID),d.Moviename,m.MovieClassName,d.MovieLevel,d.MovieAge,d.MoviePlayer from downloadnew d,movieclass m,downloadext e where d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.notdownload>=1 order by  d.TaskJoinTime desc,d.RealName desc").Tables[0];
                if (dt5.Rows.Count > 0)
                {
                    string state = "不下载";
                    foreach (DataRow dr in dt5.Rows)
                    {
                        // These rows go through ListView_AddItemALL rather than ListView_AddItem.
                        // The name is MovieName alone, because RealName is not selected, and
                        // fileid is null.
                        ListView_AddItemALL(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString(), dr["MovieClassName"].ToString(), null, null, null, state, null, dr["MovieLevel"].ToString(), null, null, dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(),null));
                    }
                }
                dt5.Dispose();
            }
            catch (Exception ex1)
            {
                StreamWriter file = File.AppendText(System.Windows.Forms.Application.StartupPath + "\\panelDownload.log");
                file.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + " 显示永不下载出错");
                file.Flush();
                file.Close();
            }
        }

        /// <summary>
        /// 显示永不下载中的任务
        /// </summary>
        private void ShowNotDownTasksPhone()
        {
            try
            {
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = false;
                tsmiNotDown.Visible = false;
                tsMain.Enabled = false;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = false;
                tsmiReDownPartA.Visible = false;
                // Phone version: it joins downloadnew_m with downloadext.
                DataTable dt5 = MySqlHelper.ExecuteDataset(connectionString, "select distinct(d.MovieID),d.Moviename,m.MovieClassName,d.MovieLevel,d.MovieAge,d.MoviePlayer from downloadnew_m d,movieclass m,downloadext e where d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.notdownload>=1 order by  d.TaskJoinTime desc,d.RealName desc").Tables[0];
                if (dt5.Rows.Count > 0)
                {
                    string state = "不下载";
                    foreach (DataRow dr in dt5.Rows)
                    {
                        ListView_AddItemALL(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString(), dr["MovieClassName"].ToString(), null, null, null, state, null, dr["MovieLevel"].ToString(), null, null, dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), null));
                    }
                }
                dt5.Dispose();
            }
            catch (Exception ex1)
            {
                StreamWriter file = File.AppendText(System.Windows.Forms.Application.StartupPath + "\\panelDownload.log");
                file.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + " 显示永不下载出错");
                file.Flush();
                file.Close();
            }
        }

        /// <summary>
        /// 显示永不下载中的任务
        /// </summary>
        private void ShowNotDownTasks(string sMovieClassID)
        {
            try
            {
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = false;
                tsmiNotDown.Visible = false;
                tsMain.Enabled = false;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = false;
                tsmiReDownPartA.Visible = false;
                // Adds a parameterized filter on the class id to the never-download query.
                DataTable dt5 = MySqlHelper.ExecuteDataset(connectionString, "select distinct(d.MovieID),d.Moviename,m.MovieClassName,d.MovieLevel,d.MovieAge,d.MoviePlayer from downloadnew d,movieclass m,downloadext e where d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.notdownload>=1 and d.movieclassid=@MovieClassID order by  d.TaskJoinTime desc,d.RealName desc", new MySqlParameter("@MovieClassID", sMovieClassID)).Tables[0];
                if (dt5.Rows.Count > 0)
                {
                    string state = "不下载";
                    foreach (DataRow dr in dt5.Rows)
                    {
                        ListView_AddItemALL(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString(), dr["MovieClassName"].ToString(), null, null, null, state, null, dr["MovieLevel"].ToString(), null, null, dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), null));
                    }
                }
                dt5.Dispose();
            }
            catch (Exception ex1)
            {
                StreamWriter file = File.AppendText(System.Windows.Forms.Application.StartupPath + "\\panelDownload.log");
                file.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + " 按类别显示永不下载出错");
                file.Flush();
                file.Close();
            }
        }

        /// <summary>
        /// 显示永不下载中的任务
        /// </summary>
        private void ShowNotDownTasksPhone(string sMovieClassID)
        {
            try
            {
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = false;
                tsmiNotDown.Visible = false;
                tsMain.Enabled = false;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = false;
                tsmiReDownPartA.Visible = false;
                // Phone version of the class-filtered never-download query, read from
                // downloadnew_m.
                DataTable dt5 = MySqlHelper.ExecuteDataset(connectionString, "select distinct(d.MovieID),d.Moviename,m.MovieClassName,d.MovieLevel,d.MovieAge,d.MoviePlayer from downloadnew_m d,movieclass m,downloadext e where d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.notdownload>=1 and d.movieclassid=@MovieClassID order by  d.TaskJoinTime desc,d.RealName desc", new MySqlParameter("@MovieClassID", sMovieClassID)).Tables[0];
                if (dt5.Rows.Count > 0)
                {
                    string state = "不下载";
                    foreach (DataRow dr in dt5.Rows)
                    {
                        ListView_AddItemALL(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString(), dr["MovieClassName"].ToString(), null, null, null, state, null, dr["MovieLevel"].ToString(), null, null, dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), null));
                    }
                }
                dt5.Dispose();
            }
            catch (Exception ex1)
            {
                StreamWriter file = File.AppendText(System.Windows.Forms.Application.StartupPath + "\\panelDownload.log");
                file.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + " 按类别显示永不下载出错");
                file.Flush();
                file.Close();
            }
        }

        /// <summary>
        /// 根据MovieClassID以及State来写任务
        /// </summary>
        private void ShowTasksForClassAndState(string MovieClassID)
        {
            try
            {

                // Unlike the deleted and finished views, this one reads no database. It filters
                // the in-memory dtAllTask, so it shows only what that table held at the time of
                // the call.
                DataRow[] taskSelected;
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = true;
                tsmibtnReDown.Visible = false;
                tsmiNotDown.Visible = true;
                tsMain.Enabled = true;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = false;
                tsmiReDownPartA.Visible = false;
                // DataTable.Select keeps states '0', '1' and '2' for the class. Sorting puts rows
                // with a higher IfPause first, then lower MovieLevel, then higher State, newer
                // TaskJoinTime, and RealName A to Z.
                taskSelected = dtAllTask.Select(string.Format("State in ('1','2','0') and MovieClassID='{0}'", MovieClassID),
                    "IfPause desc,MovieLevel asc, State desc, TaskJoinTime desc, RealName asc"); 
                if (taskSelected.Length > 0)
                {
                    string state = "";
                    foreach (DataRow dr in taskSelected)
                    {
                        state = dr["State"].ToString();
                        // Turns the state code into a label. '2' becomes "暂停", while '0' and any
                        // other code, including '1', become "等待". In the downloading view
                        // RefreshTask later rewrites this cell from the live downloader state.
                        switch (state)
                        {
                            case "5":
                                state = "出错";
                                break;
                            case "2":
                                state = "暂停";
                                break;
                            case "0":
                                state = "等待";
                                break;
                            default:
                                state = "等待";
                                break;
                        }
                        // Unlike the deleted view, these rows carry MovieSize, MovieRate and
                        // MovieAreaName. That means dtAllTask must hold those columns, or the
                        // indexer throws and the catch logs it.
                        ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(), dr["MovieClassName"].ToString(), dr["MovieSize"].ToString(), dr["MovieRate"].ToString(), null, state, null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(),dr["MovieAreaName"].ToString()));
                    }
                }
                
            }
            catch (Exception ex1)
            {
                StreamWriter file = File.AppendText(System.Windows.Forms.Application.StartupPath + "\\panelDownload.log");
                file.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + "asppppppppppppppppppp333333333");
                file.Flush();
                file.Close();
            }
        }

        /// <summary>
        /// 根据MovieClassID以及State来写任务
        /// </summary>
        private void ShowTasksForClassAndStatePhone(string MovieClassID)
        {
            try
            {

                // There is no Dispose here: the selected rows belong to the shared table, not to a
                // copy made for this method.
                DataRow[] taskSelected;
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = true;
                tsmibtnReDown.Visible = false;
                tsmiNotDown.Visible = true;
                tsMain.Enabled = true;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = false;
                tsmiReDownPartA.Visible = false;
                // Phone version: it filters dtPhone with the same state set and sort order.
                taskSelected = dtPhone.Select(string.Format("State in ('1','2','0') and MovieClassID='{0}'", MovieClassID),
                    "IfPause desc,MovieLevel asc, State desc, TaskJoinTime desc, RealName asc");
                if (taskSelected.Length > 0)
                {
                    string state = "";
                    foreach (DataRow dr in taskSelected)
                    {
                        state = dr["State"].ToString();
                        switch (state)
                        {
                            case "5":
                                state = "出错";
                                break;
                            case "2":
                                state = "暂停";
                                break;
                            case "0":
                                state = "等待";
                                break;
                            default:
                                state = "等待";
                                break;
                        }
                        ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(), dr["MovieClassName"].ToString(), dr["MovieSize"].ToString(), dr["MovieRate"].ToString(), null, state, null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), dr["MovieAreaName"].ToString()));
                    }
                }

            }
            catch (Exception ex1)
            {
                StreamWriter file = File.AppendText(System.Windows.Forms.Application.StartupPath + "\\panelDownload.log");
                file.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + "asppppppppppppppppppp333333333");
                file.Flush();
                file.Close();
            }
        }

        /// <summary>
        /// 根据MovieClassID以及State来写任务
        /// </summary>
        private void ShowTasksForClassAndState(string movieClassID, string state)
        {
            try
            {
                // The finished view offers re-download, partial re-download and not-download, but
                // not add or delete.
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = true;
                tsmiNotDown.Visible = true;
                tsMain.Enabled = true;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = true;
                tsmiReDownPartA.Visible = true;
                // Finished tasks are those with State above 3. The query has no ORDER BY, so row
                // order is whatever the server returns, and the state argument is not used in it.
                string sqlstr = "select MovieID,Moviename,RealName,MovieClassID,MovieLevel,fileid,MovieAge,MoviePlayer,MovieSize,MovieRate,FinishTime from downloadnew where MovieClassID=@MovieClassID and State>3 ";
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, sqlstr, new MySqlParameter("@MovieClassID", movieClassID)).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The class name comes from _htMovieClass, keyed by the MovieClassID text.
                        // If that id has no entry, the lookup or its ToString throws, the catch
                        // logs it, and later rows are not added. Every row is labelled "完成" and
                        // shows FinishTime.
                        ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(), _htMovieClass[dr["MovieClassID"].ToString()].ToString(), dr["MovieSize"].ToString(), dr["MovieRate"].ToString(), dr["FinishTime"].ToString(), "完成", null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), null));
                    }
                }
                dt.Dispose();
            }
            catch (Exception ex1)
            {
                StreamWriter file = File.AppendText(System.Windows.Forms.Application.StartupPath + "\\panelDownload.log");
                file.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + "panelDownload.cs0008");
                file.Flush();
                file.Close();
            }
        }

        /// <summary>
        /// 根据MovieClassID以及State来写任务
        /// </summary>
        private void ShowTasksForClassAndStatePhone(string movieClassID, string state)
        {
            try
            {
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = true;
                tsmiNotDown.Visible = true;
                tsMain.Enabled = true;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = true;
                tsmiReDownPartA.Visible = true;
                // Phone version: it reads finished tasks from downloadnew_m.
                string sqlstr = "select MovieID,Moviename,RealName,MovieClassID,MovieLevel,fileid,MovieAge,MoviePlayer,MovieSize,MovieRate,FinishTime from downloadnew_m where MovieClassID=@MovieClassID and State>3 ";
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, sqlstr, new MySqlParameter("@MovieClassID", movieClassID)).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(), _htMovieClass[dr["MovieClassID"].ToString()].ToString(), dr["MovieSize"].ToString(), dr["MovieRate"].ToString(), dr["FinishTime"].ToString(), "完成", null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), null));
                    }
                }
                dt.Dispose();
            }
            catch (Exception ex1)
            {
                StreamWriter file = File.AppendText(System.Windows.Forms.Application.StartupPath + "\\panelDownload.log");
                file.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + "panelDownload.cs0008");
                file.Flush();
                file.Close();
            }
        }


        /// <summary>
        /// 取得treeview选择的类别
        /// </summary>
        private string GetTreeViewText()
        {
            string sReturn = "";
            try
            {
                // Level 2 is the third tier of the tree (the root is level 0). A node there
                // reports its parent's text, so its children count as that parent's category, for
                // example the "正在下载" view that RefreshTask checks for.
                if (treeView1.SelectedNode.Level == 2)
                {
                    sReturn = treeView1.SelectedNode.Parent.Text.ToString();
                }
                else
                {
                    sReturn = treeView1.SelectedNode.Text;
                }
            }
            catch
            { }
            // When no node is selected, the SelectedNode access throws, the empty catch swallows
            // it, and the result is "". RefreshTask then treats the view as something other than
            // "正在下载".
            return sReturn;
        }

        #region 刷新任务
        /// <summary>
        /// 刷新任务
        /// </summary>
        private void RefreshTask()
        {
            // Holds the downloader handle for the current row. It is declared outside the try so
            // each row can reset it.
            uint dlmantask = 0;
            try
            {
                DataRow[] FindRows = null;
                string tvText;
                ListViewItem item;
                int iPercent;
                string strDownSpeed;
                
                // Until dtAllTask is loaded, a refresh does nothing.
                if (dtAllTask != null)
                {


                    // Only rows with state '1' are polled; paused and waiting rows are skipped.
                    FindRows = dtAllTask.Select("state='1'");
                    // The tree text is read once per pass, so changing the selection mid-pass does
                    // not change which branch the remaining rows take.
                    tvText = GetTreeViewText();

                    iPercent = 0;
                    ulong dSize;

                    #region 有效任务
                    foreach (DataRow rows in FindRows)
                    {
                        // Lets the UI handle pending messages between rows while the downloader is
                        // polled. Other handlers can therefore run in the middle of this loop.
                        System.Windows.Forms.Application.DoEvents();
                        try
                        {
                            // Column mh holds the downloader handle as text. If it cannot be
                            // parsed as a uint, the row is skipped.
                            dlmantask = System.Convert.ToUInt32(rows["mh"].ToString());
                        }
                        catch
                        {
                            continue;
                        }
                        // A handle of 0 means no downloader is attached, so the row is skipped.
                        if (0 == dlmantask)
                            continue;

                        try
                        {
                            #region 显示下载中的任务
                            // Only in the downloading view are list cells updated. In the other
                            // views a running task is just checked for completion below.
                            if (tvText == "正在下载")
                            {
                                // Rows are matched to list items by fileid. If no item is found,
                                // the code falls through to the plain completion check below.
                                item = GetListViewItemByName(rows["fileid"].ToString());
                                if (item != null)
                                {
                                    // Only DLSTATE_DOWNLOAD leaves the switch and goes on to the
                                    // progress code. Every other state writes its label into cell
                                    // 1 and moves to the next row.
                                    switch (FTKernelAPI.FTK_Downloader_GetState(dlmantask))
                                    {

                                        case FTKernelAPI.DLSTATE.DLSTATE_DOWNLOAD: item.SubItems[1].Text = "下载"; break;
                                        case FTKernelAPI.DLSTATE.DLSTATE_CHECKING: item.SubItems[1].Text = "检查中..."; continue;
                                        case FTKernelAPI.DLSTATE.DLSTATE_FETALERR: item.SubItems[1].Text = "错误"; continue;
                                        case FTKernelAPI.DLSTATE.DLSTATE_TERMINATE: item.SubItems[1].Text = "停止"; continue;
                                        case FTKernelAPI.DLSTATE.DLSTATE_PAUSING: item.SubItems[1].Text = "暂停"; continue;
                                        default: item.SubItems[1].Text = "等待"; continue;
                                    }
                                    // The state is read from the downloader again here. Only the
                                    // states DLSTATE_PLAYED to DLSTATE_PAUSING go on to progress,
                                    // speed and the finish check.
                                    if ((int)FTKernelAPI.FTK_Downloader_GetState(dlmantask) >= (int)FTKernelAPI.DLSTATE.DLSTATE_PLAYED && (int)FTKernelAPI.FTK_Downloader_GetState(dlmantask) < (int)FTKernelAPI.DLSTATE.DLSTATE_BOTTOM)
                                    {

                                        // Reset per row so a value from the previous row is never
                                        // shown.
                                        iPercent = 0;

                                        // Bytes received so far for all files of the task.
                                        dSize = FTKernelAPI.FTK_Stat_GetTotalFileHaveSize(dlmantask);
                                        // Progress comes from bytes received against the moviesize
                                        // column, which must parse as a UInt64. A value that does
                                        // not parse throws into the per-row catch below.
                                        iPercent = (int)BTAPI.PERCENT(dSize, System.Convert.ToUInt64(rows["moviesize"].ToString()));

                                        strDownSpeed = BTAPI.FormatBytes((ulong)FTKernelAPI.FTK_Stat_GetDownloadRate(dlmantask));
                                        // Cell 5 shows the current download rate as text from
                                        // BTAPI.FormatBytes; cell 7 shows the handle.
                                        item.SubItems[5].Text = strDownSpeed;
                                        item.SubItems[7].Text = dlmantask.ToString();
                                        // A task counts as done when BTAPI.PERCENT gives 100 or
                                        // more, or when the downloader itself reports it finished.
                                        if (iPercent >= 100 || FTKernelAPI.FTK_Downloader_IsFinished(dlmantask))
                                        {
                                            // Re-selects every dtAllTask row with this fileid,
                                            // whatever its state, because dlMant_OnDownLoadFinish
                                            // takes an array of rows.
                                            DataRow[] DR = dtAllTask.Select("fileid='" + rows["fileid"].ToString() + "'");
                                            item.SubItems[1].Text = "完成";
                                            dlMant_OnDownLoadFinish(DR);
                                            // The finished item is removed from the downloading
                                            // list.
                                            item.Remove();
                                            // This break leaves the whole foreach, not the switch.
                                            // Rows after the finished one wait for the next
                                            // RefreshTask call.
                                            break;
                                        }
                                        else
                                        {
                                            try
                                            {
                                                // Cell 4 shows the bytes received, cell 3 the total
                                                // size and cell 9 the movieurl. A failure here is
                                                // ignored, so the progress cells set above stay in
                                                // place.
                                                item.SubItems[4].Text = BTAPI.FormatBytes(dSize);
                                                item.SubItems[3].Text = BTAPI.FormatBytes(System.Convert.ToUInt64( rows["moviesize"].ToString()));
                                                item.SubItems[9].Text = rows["movieurl"].ToString();
                                            }
                                            catch
                                            { }
                                            
                                            // Moves on to the next row once the progress cells are
                                            // filled in.
                                            continue;
                                        }
                                    }
                                    // Reached when the state read again is outside DLSTATE_PLAYED
                                    // to DLSTATE_BOTTOM. It ends the whole refresh, so the rows
                                    // after this one are not polled this pass.
                                    return;

                                }

                            }
                            #endregion
                            {
                                // Runs for other views and for tasks with no list item. It checks
                                // only for completion, and a finished task is handed to
                                // dlMant_OnDownLoadFinish without touching any list item.
                                dSize = FTKernelAPI.FTK_Stat_GetTotalFileHaveSize(dlmantask);
                                iPercent = (int)BTAPI.PERCENT(dSize, System.Convert.ToUInt64(rows["moviesize"].ToString()));
                                if (iPercent >= 100 || FTKernelAPI.FTK_Downloader_IsFinished(dlmantask))
                                {
                                    DataRow[] DR = dtAllTask.Select("fileid='" + rows["fileid"].ToString() + "'");
                                    dlMant_OnDownLoadFinish(DR);
                                }
                            }
                        }
                        catch
                        {
                            // Any exception while polling a row, such as a bad moviesize or a
                            // failing downloader call, passes the row's fileid and "0" to
                            // OnCloseDownloader. The loop then goes on to the next row.
                            OnCloseDownloader(rows["fileid"].ToString(),"0");
                        }


                    }
                    #endregion

                }

            }
            catch (Exception ex1)
            {
                // Only failures outside the per-row handling reach here, such as a failing Select
                // or GetTreeViewText. They are appended to panelDownload.log.
                StreamWriter filess = File.AppendText(System.Windows.Forms.Application.StartupPath+"\\panelDownload.log");
                filess.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + "panfsdf00dfdf");
                filess.Flush();
                filess.Close();
            }
        }
        #endregion

    }
}
