/*
 * Manages the download task list of this control against MySQL tables: it flags incomplete series,
 * queues child movies, searches for and promotes movies, deletes tasks and rebuilds the list view.
 * Priority changes go through the stored procedure P_Set_MovieLevel or direct updates to
 * downloadnew and downloadext, and each user action ends with ReLoadListView or
 * ReLoadListViewPhone. Deletions work in two stages: per-item helpers stop or mark rows in the
 * in-memory tables dtAllTask and dtPhone and collect ids, then the caller writes state 3 for those
 * ids in one SQL statement. The flags bIsRun, bIsRunPhone and bIsAddChildRun are shared with other
 * members and keep a rebuild or a child scan from starting while one is already running. Errors
 * are appended to local log files rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;

using System.Data;

using System.IO;


using System.Windows.Forms;
using Obdeza.Remoting;

using MySql.Data.MySqlClient;

namespace FastMovieItem
{
        public partial class panelDownLoad : System.Windows.Forms.UserControl
        {
            /// <summary>
            /// Marks as movielevel 9 the in-progress movies of classes 10, 11, 17 and 20 that have
            /// child rows with a colon-free savepath in dtchild and no downloadnew row joined in
            /// the last 7 days for classes 10, 11, 12, 13, 17 or 20. It also reports to the remote
            /// Hello object how many dtdown rows exceed the child count. When b is true, every
            /// existing level-9 flag is reset to 0 before the scan, so movies that no longer
            /// qualify lose the flag.
            /// </summary>
            public static void SetIfpause(DataTable dtchild, DataTable dtdown, bool b)
            {
                try
                {
                    string str = "";
                    string str2 = "";
                    int tochildcount = 0;
                    int entercount = 0;
                    int leftcount = 0;
                    List<string> list = new List<string>();
                    // With no child rows there is nothing to compare, so the method returns before
                    // the reset at the b branch and leaves existing level-9 flags in place.
                    if (dtchild.Rows.Count <= 0)
                    {
                        return;
                    }

                    if (b)
                    {
                        MySqlHelper.ExecuteNonQuery(connectionString, "update downloadext set movielevel=0 where movielevel=9", null);
                    }

                    // dtdown can hold several rows per movieid, one per file, so the same movie
                    // can come back many times here; the list below makes sure each one is handled
                    // only once.
                    DataRow[] drNT = dtdown.Select("state<3  and movieclassid in (10,11,17,20) ");
                    foreach (DataRow row in drNT)
                    {
                        try
                        {

                            str2 = row["movieid"].ToString();
                            // list records every movieid already seen, whether or not it had child
                            // rows, so later duplicate rows skip the child lookup and cannot add
                            // to leftcount a second time.
                            if (!list.Contains(str2))
                            {

                                // Only child rows whose savepath contains no ':' count toward
                                // tochildcount; a movie whose child rows all contain a colon is
                                // treated as having none.
                                DataRow[] drs = dtchild.Select("movieid='" + str2 + "' and savepath not like '%:%'");
                                if (drs.Length > 0)
                                {
                                    // Builds a quoted, comma-separated list for a SQL IN clause,
                                    // for example 'a','b','c', with a trailing comma that is
                                    // trimmed later. Each id is escaped for MySQL.
                                    str = str + "'" + MySqlHelper.EscapeString(str2) + "',";
                                    // tochildcount and entercount are overwritten for every movie;
                                    // only leftcount accumulates across the loop.
                                    tochildcount = drs.Length;
                                    drs = dtdown.Select("movieid='" + str2 + "'");
                                    if (drs.Length > 0)
                                    {
                                        entercount = drs.Length;
                                        // The surplus counts only when dtdown has more rows than
                                        // dtchild. For example, 3 child rows and 5 download rows
                                        // add 2 to leftcount, while 5 child rows and 3 download
                                        // rows add nothing.
                                        if (entercount > tochildcount)
                                        {
                                            leftcount += entercount - tochildcount;
                                        }
                                    }


                                }
                                list.Add(str2);



                            }
                        }
                        catch (Exception exc)
                        {
                            // A failure on one row is logged and the loop moves on to the next
                            // row, so a single bad row does not stop the scan.
                            using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                            {
                                writer.WriteLine(System.DateTime.Now.ToString() + "  " + exc.Message + "设置补集出错");
                                writer.Flush();
                                writer.Close();
                            }
                        }

                    }

                    // leftcount is only reported inside this block, so it is sent only when at
                    // least one movie had child rows.
                    if (str.ToString() != "")
                    {
                        str = str.TrimEnd(new char[] { ',' });

                        // Finds which of the candidate movies had a downloadnew task joined in the
                        // last 7 days in the listed classes; those movies are dropped from the
                        // flag list below.
                        DataTable dtcomplete = MySqlHelper.ExecuteDataset(connectionString, "select distinct(movieid) movieid from downloadnew where movieid in (" + str + ") and  movieclassid in (10,11,12,13,17,20) and TaskJoinTime>=(SELECT date_add(now(),interval -7 day))").Tables[0];
                        foreach (DataRow row in dtcomplete.Rows)
                        {
                            if (row["movieid"].ToString() != "")
                            {
                                // Removes the quoted id from the list and closes the gap it
                                // leaves. For example, removing 'b' from 'a','b','c' gives
                                // 'a',,'c', which becomes 'a','c'. Removing the first or last id
                                // leaves a leading or trailing comma, which is trimmed next.
                                str = str.Replace("'" + row["movieid"].ToString() + "'", "").Replace(",,", ",");
                            }
                        }

                        // If every candidate was removed, str ends up empty and the update is
                        // skipped, but leftcount is still reported.
                        str = str.TrimEnd(new char[] { ',' }).TrimStart(new char[] { ',' });

                        if (str != "")
                        {
                            // Level 9 is the value that the third branch of the search in
                            // tbAdd_Click matches on, so flagged movies can still be found there
                            // however old they are.
                            MySqlHelper.ExecuteNonQuery(connectionString, "update downloadext set movielevel=9 where movieid in (" + str + ")", null);
                        }


                        if (leftcount > 0)
                        {
                            // Activator.GetObject returns a .NET Remoting proxy for the Hello
                            // object at FastMovie.TcpUrl, so SetMissNum runs on the remote side
                            // with the current user name.
                            Hello tcpHelloObject = (Hello)Activator.GetObject(typeof(Hello), FastMovie.TcpUrl);
                            tcpHelloObject.SetMissNum(leftcount, Program.UserName);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Catches failures outside the per-row loop, such as the reset, the 7-day
                    // query or the remoting call, and logs them with a distinct suffix.
                    using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                    {
                        writer.WriteLine(System.DateTime.Now.ToString() + "   " + exc.Message + "设置补集出错a");
                        writer.Flush();
                        writer.Close();
                    }
                }

            }


            /// <summary>
            /// 自动把这个下载的电影包含真子集的电影加入下载
            /// </summary>
            public static void AddChildMovie()
            {
                // For each in-progress class-11 task with an empty ifpause whose movieid appears
                // in childmovie, calls P_Set_MovieLevel with level 7. bIsAddChildRun keeps a
                // second call from running while a scan is in progress.
                try
                {
                    if (!bIsAddChildRun)
                    {
                        bIsAddChildRun = true;
                        DataTable dt = null;
                        DataTable dt1 = null;
                        string sql = "";
                        string str = "";
                        try
                        {
                            // Both id sets are loaded up front; each downloadnew movie is then
                            // matched against childmovie in memory with DataTable.Select instead
                            // of one query per movie.
                            dt = MySqlHelper.ExecuteDataset(connectionString, "select distinct(movieid) from childmovie").Tables[0];

                            dt1 = MySqlHelper.ExecuteDataset(connectionString, "select distinct(movieid) from downloadnew where state<3  and movieclassid=11 and ifpause=''").Tables[0];

                            foreach (DataRow row in dt1.Rows)
                            {
                                str = row["movieid"].ToString();
                                DataRow[] drs = dt.Select("movieid='" + str + "'");
                                if (drs.Length > 0)
                                {
                                    sql = "call P_Set_MovieLevel(@movieid,7,'0')";
                                    MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("@movieid", str));
                                }
                                else
                                {
                                    // Movies with no childmovie row skip the pause below, so the
                                    // 100 ms wait only follows an actual procedure call.
                                    continue;
                                }
                                // Pauses 100 ms between procedure calls. For example, 20 matching
                                // movies add about 2 seconds to the scan.
                                System.Threading.Thread.Sleep(100); 
                                
                            }
                        }
                        catch (Exception exc)
                        {
                            // A query or procedure failure ends the loop early, but execution
                            // still falls through to the Dispose calls and the flag reset.
                            using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                            {
                                writer.WriteLine(System.DateTime.Now.ToString() + "        " + exc.Message + "we dfsdff23sdfsdfsd12423ssd");
                                writer.Flush();
                                writer.Close();
                            }
                        }


                        // If a query failed, dt or dt1 is still null here, so Dispose throws and
                        // the outer handler below clears bIsAddChildRun instead of the line after.
                        dt.Dispose();
                        dt1.Dispose();

                        bIsAddChildRun = false;
                    }
                }
                catch (Exception exc)
                {
                    // File.CreateText replaces AddChildMovie.log each time, so it only holds the
                    // most recent outer failure.
                    using (StreamWriter writer = System.IO.File.CreateText("AddChildMovie.log"))
                    {
                        writer.WriteLine(System.DateTime.Now.ToString() + " " + exc.Message + "we dfsdff23sdfsdfsd12423ssd");
                        writer.Flush();
                        writer.Close();
                    }
                    // Clearing the flag here as well keeps a failed run from blocking every later
                    // call.
                    bIsAddChildRun = false;
                }
            }


            /// <summary>
            /// Fills cmbSearch with the names of movies that match the typed text and could be
            /// given priority, then opens the drop-down so that picking a name triggers
            /// cmbSearch_SelectedIndexChanged.
            /// </summary>
            private void tbAdd_Click(object sender, EventArgs e)
            {

                try
                {
                    cmbSearch.Items.Clear();
                    if (cmbSearch.Text.ToString().Trim() != "")
                    {
                        // Four OR branches, each complete on its own because AND binds tighter
                        // than OR. The first covers classes outside 10, 11, 12, 13, 17, 20 joined
                        // in 15 days; the second covers those classes joined in 7 days; the third
                        // covers any age with downloadext movielevel 9 and NotDownload 0; the
                        // fourth covers d.movielevel 'A'. Every branch requires state<3 and
                        // IsAutoAudit '0', and all but the third exclude movies with a nonzero
                        // NotDownload.
                        string str = "select distinct moviename from downloadnew d,movieclass m where TaskJoinTime>=(SELECT date_add(now(),interval -15 day)) " +
                                        "and d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and movieid not in (select movieid from downloadext where  NotDownload<>0) and d.movieclassid not in (10,11,12,13,17,20) and moviename like @moviename" +
                                        " or " +
                                        "TaskJoinTime>=(SELECT date_add(now(),interval -7 day)) and d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and movieid not in (select movieid from downloadext where  NotDownload<>0) and d.movieclassid in (10,11,12,13,17,20) and moviename like @moviename" +
                                        " or " +
                                        "state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and movieid  in (select movieid from downloadext where  NotDownload=0 and movielevel=9) and moviename like @moviename" +
                                        " or " +
                                        "d.movielevel='A' and state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and movieid not in (select movieid from downloadext where  NotDownload<>0) and moviename like @moviename";

                        // The trimmed text is wrapped in % so LIKE matches it anywhere in the
                        // name, and it is passed as a parameter rather than pasted into the SQL.
                        DataTable dt = MySqlHelper.ExecuteDataset(connectionString, str, new MySqlParameter("@moviename", "%" + cmbSearch.Text.ToString().Trim() + "%")).Tables[0];
                        if (dt.Rows.Count > 0)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                cmbSearch.Items.Add(dt.Rows[i]["moviename"].ToString());

                            }
                        }
                        if (cmbSearch.Items.Count > 0)
                        {
                            MessageBox.Show("搜索完毕!请在左边的下拉列表选择要优先下载的电影");
                            // Opening the list right away lets the user pick immediately; a pick
                            // raises SelectedIndexChanged, which asks for confirmation and applies
                            // the priority.
                            cmbSearch.DroppedDown = true;
                        }
                        else
                        {
                            MessageBox.Show("暂时没有你要搜索的电影");
                        }

                    }
                    else
                    {
                        MessageBox.Show("您没有输入电影名称,请重新输入", "提示");
                    }


                }
                catch (Exception exc)
                {
                    using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                    {
                        writer.WriteLine(System.DateTime.Now.ToString() + "        " + exc.Message + "we１２３sdfsdfffw23sdfsdfsd12423ssd");
                        writer.Flush();
                        writer.Close();
                    }
                    MessageBox.Show("搜索失败!请重试");
                }
            }



            /// <summary>
            /// Gives priority to the picked movie after a Yes/No confirmation. It looks up its
            /// movieid by exact name, calls P_Set_MovieLevel with level 1, sets downloadnew
            /// movielevel to 'G', and rebuilds the list.
            /// </summary>
            private void cmbSearch_SelectedIndexChanged(object sender, EventArgs e)
            {
                try
                {
                    if (cmbSearch.SelectedItem.ToString().Trim() != "")
                    {
                        if (MessageBox.Show("你确定要优先下载'" + cmbSearch.SelectedItem.ToString() + "'吗?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {

                            try
                            {
                                // The lookup is by name, so when several downloadnew rows share
                                // that name only the movieid of the first returned row gets the
                                // priority.
                                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, "select movieid from downloadnew where moviename=@moviename", new MySqlParameter("@moviename", cmbSearch.SelectedItem.ToString())).Tables[0];
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    string id = dt.Rows[0][0].ToString();
                                    string sql = "call P_Set_MovieLevel(@movieid,1,'1')";
                                    MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("@movieid", id));

                                        // 'A' rows are left as they are; every other row of the
                                        // movie becomes 'G'. 'A' rows are also found by the fourth
                                        // branch of the search.
                                        MySqlHelper.ExecuteNonQuery(connectionString, "update downloadnew set movielevel='G' where movieid=@movieid and movielevel<>'A'", new MySqlParameter("@movieid", id));
                                    ReLoadListView(false);
                                }
                            }
                            catch (Exception exc)
                            {
                                using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                                {
                                    writer.WriteLine(System.DateTime.Now.ToString() + "  " + exc.Message + "  " + cmbSearch.SelectedItem.ToString() + "设置优先下载失败");
                                    writer.Flush();
                                    writer.Close();
                                }
                            }
                            // The candidates are cleared after a Yes answer, whether or not the
                            // update worked, so a new search is needed before the next pick.
                            cmbSearch.Items.Clear();
                        }
                    }
                }
                catch (Exception exc)
                {
                    using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                    {
                        writer.WriteLine(System.DateTime.Now.ToString() + "        " + exc.Message + "weffw23sdfsdfsd12423ssd");
                        writer.Flush();
                        writer.Close();
                    }
                    MessageBox.Show("设置优先下载失败!");
                }
            }

            /// <summary>
            /// Runs UpdateDownloadTask on a new background thread so the UI thread is not blocked.
            /// IsBackground means the thread does not keep the process alive on exit.
            /// </summary>
            private void addTask()
            {
                try
                {
                    System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(UpdateDownloadTask));
                    thread.IsBackground = true;
                    // A thread that was just constructed is always Unstarted, so this check always
                    // passes and Start is called once per addTask call.
                    if (thread.ThreadState == System.Threading.ThreadState.Unstarted)
                    {
                        thread.Start();
                    }
                }
                catch (Exception exc)
                {
                    using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                    {
                        writer.WriteLine(System.DateTime.Now.ToString() + "        " + exc.Message + "weffw2fdfdfdd423ssd");
                        writer.Flush();
                        writer.Close();
                    }
                }
            }

            /// <summary>
            /// Calls P_Set_MovieLevel with level 1 for every chosen row, using the movieid kept in
            /// each item's Tag, then rebuilds the list once at the end.
            /// </summary>
            private void tsmibtnADD_Click(object sender, EventArgs e)
            {
                if (MessageBox.Show("你确认要把选定的电影加入等待下载吗？", "确认", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    string str = "";

                    // When the list shows checkboxes, the checked rows are the selection;
                    // otherwise the highlighted rows are. The same rule is used by the delete
                    // methods.
                    if (lvMain.CheckBoxes)
                    {

                        foreach (ListViewItem lvi in lvMain.CheckedItems)
                        {
                            str = "call P_Set_MovieLevel(@movieid,1,'1')";

                            MySqlHelper.ExecuteNonQuery(connectionString, str, new MySqlParameter("@movieid", Convert.ToString(lvi.Tag)));

                        }
                    }
                    else
                    {
                        foreach (ListViewItem lvi in lvMain.SelectedItems)
                        {
                            str = "call P_Set_MovieLevel(@movieid,1,'1')";
                            MySqlHelper.ExecuteNonQuery(connectionString, str, new MySqlParameter("@movieid", Convert.ToString(lvi.Tag)));

                        }
                    }

                    ReLoadListView(false);
                }
            }

            private void tsmibtnDel_Click(object sender, EventArgs e)
            {
                DelTaskPart();
            }

            /// <summary>
            /// Stops or marks every in-memory task row whose fileid matches the item's Name and
            /// removes its list item. The fileid is added to list, which the caller turns into one
            /// SQL update. Duplicate fileids in the selection are handled only once.
            /// </summary>
            private void DelTaskPart(ListViewItem lvi, ref List<string> list)
            {
                try
                {
                    string fileid = "";

                    fileid = lvi.Name.ToString();
                    if (!list.Contains(fileid))
                    {
                        list.Add(fileid);
                        // dtAllTask is searched only when bIsUseLanbeDex is set and dtPhone only
                        // when bIsUsePhone is set; a fileid found in both tables is handled in
                        // each.
                        if (bIsUseLanbeDex && dtAllTask != null)
                        {
                            DataRow[] drs2 = dtAllTask.Select("fileid='" + fileid + "'");

                            if (drs2.Length > 0)
                            {
                                foreach (DataRow dr2 in drs2)
                                {
                                    try
                                    {
                                        // An mh of 0 means no OnCloseDownloader call is made: the
                                        // row's State is set to "3" in memory only. A nonzero mh
                                        // is passed to OnCloseDownloader with the fileid and state
                                        // "3" before the item is removed.
                                        if (Convert.ToUInt32(dr2["mh"].ToString()) == 0)
                                        {
                                            dr2["State"] = "3";
                                            DelListViewItemByName(dr2["fileid"].ToString());
                                        }
                                        else
                                        {
                                            try
                                            {

                                                OnCloseDownloader(dr2["fileid"].ToString(), "3");
                                                DelListViewItemByName(dr2["fileid"].ToString());

                                            }
                                            catch (Exception exce)
                                            {
                                                using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                                                {
                                                    writer.WriteLine(System.DateTime.Now.ToString() + " " + exce.Message + "panelDownload.cs15");
                                                    writer.Flush();
                                                    writer.Close();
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
                        // Same steps as above, applied to the phone task table.
                        if (bIsUsePhone && dtPhone != null)
                        {
                            DataRow[] drs2 = dtPhone.Select("fileid='" + fileid + "'");

                            if (drs2.Length > 0)
                            {
                                foreach (DataRow dr2 in drs2)
                                {
                                    try
                                    {
                                        if (Convert.ToUInt32(dr2["mh"].ToString()) == 0)
                                        {
                                            dr2["State"] = "3";
                                            DelListViewItemByName(dr2["fileid"].ToString());
                                        }
                                        else
                                        {
                                            try
                                            {

                                                OnCloseDownloader(dr2["fileid"].ToString(), "3");
                                                DelListViewItemByName(dr2["fileid"].ToString());

                                            }
                                            catch (Exception exce)
                                            {
                                                using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                                                {
                                                    writer.WriteLine(System.DateTime.Now.ToString() + " " + exce.Message + "panelDownload.cs15");
                                                    writer.Flush();
                                                    writer.Close();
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



                    }
                }
                catch (Exception exc)
                {
                    using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                    {
                        writer.WriteLine(System.DateTime.Now.ToString() + " " + exc.Message + "wedeldedeleldf1d");
                        writer.Flush();
                        writer.Close();
                    }
                }
            }

            /// <summary>
            /// 删除下载任务
            /// </summary>
            private void DelTaskPart()
            {
                try
                {
                    if (MessageBox.Show("你确认只把选定的电影删除吗？", "确认", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {


                        string str2 = "";
                        string sql = "";


                        List<string> list = new List<string>();

                        if (lvMain.CheckBoxes)
                        {
                            foreach (ListViewItem item in lvMain.CheckedItems)
                            {
                                DelTaskPart(item, ref list);
                            }
                        }
                        else
                        {
                            foreach (ListViewItem item in lvMain.SelectedItems)
                            {
                                DelTaskPart(item, ref list);
                            }
                        }
                        str2 = "";
                        if (list.Count > 0)
                        {
                            foreach (string uuu in list)
                            {
                                // Each fileid is escaped and quoted, then joined with commas for
                                // the IN clause, for example 'f1','f2'. The trailing comma is cut
                                // off just below.
                                str2 = str2 + "'" + MySqlHelper.EscapeString(uuu) + "',";
                            }
                            if (str2.EndsWith(","))
                            {
                                str2 = str2.Substring(0, str2.Length - 1);
                            }


                            string treeviewtext = GetTreeViewText();
                            // The tree view text decides which table gets the update: text
                            // containing "手机" targets downloadnew_m and rebuilds the phone view;
                            // anything else targets downloadnew and rebuilds the main view.
                            if (treeviewtext.Contains("手机"))
                            {
                                sql = "update downloadnew_m set state='3' where fileid in (" + str2 + ")";
                                MySqlHelper.ExecuteNonQuery(connectionString, sql, null);
                                ReLoadListViewPhone(false);
                            }
                            else
                            {
                                sql = "update downloadnew set state='3' where fileid in (" + str2 + ")";
                                MySqlHelper.ExecuteNonQuery(connectionString, sql, null);
                                ReLoadListView(false);
                            }
                        }

                    }
                }
                catch (Exception exc)
                {
                    using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                    {
                        writer.WriteLine(System.DateTime.Now.ToString() + " " + exc.Message + "wedeldedeldeleldf1d");
                        writer.Flush();
                        writer.Close();
                    }
                }
            }

            /// <summary>
            /// Works like the fileid overload of DelTaskPart, but is keyed on the movieid in the
            /// item's Tag. Every task row of that movie is stopped or marked, and the movieid is
            /// collected once for the caller's updates.
            /// </summary>
            private void DelTask(ListViewItem lvi, ref List<string> list)
            {
                try
                {

                    string movieid = "";
                    movieid = lvi.Tag.ToString();
                    if (!list.Contains(movieid))
                    {
                        list.Add(movieid);

                        if (bIsUseLanbeDex && dtAllTask != null)
                        {

                            // Matching on movieid catches every file row of the movie, so one
                            // selected item can remove several list items.
                            DataRow[] drs2 = dtAllTask.Select("movieid='" + movieid + "'");

                            if (drs2.Length > 0)
                            {
                                foreach (DataRow dr2 in drs2)
                                {
                                    try
                                    {
                                        // As in DelTaskPart, an mh of 0 only marks the row as "3"
                                        // in memory; any other value goes through
                                        // OnCloseDownloader first. Parse errors are swallowed by
                                        // the empty catch.
                                        if (Convert.ToUInt32(dr2["mh"].ToString()) == 0)
                                        {
                                            dr2["State"] = "3";
                                            DelListViewItemByName(dr2["fileid"].ToString());
                                        }
                                        else
                                        {
                                            try
                                            {

                                                OnCloseDownloader(dr2["fileid"].ToString(), "3");
                                                DelListViewItemByName(dr2["fileid"].ToString());

                                            }
                                            catch (Exception exce)
                                            {
                                                using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                                                {
                                                    writer.WriteLine(System.DateTime.Now.ToString() + " " + exce.Message + "panelDownload.cs15");
                                                    writer.Flush();
                                                    writer.Close();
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
                        if (bIsUsePhone && dtPhone != null)
                        {
                            DataRow[] drs2 = dtPhone.Select("movieid='" + movieid + "'");

                            if (drs2.Length > 0)
                            {
                                foreach (DataRow dr2 in drs2)
                                {
                                    try
                                    {
                                        if (Convert.ToUInt32(dr2["mh"].ToString()) == 0)
                                        {
                                            dr2["State"] = "3";
                                            DelListViewItemByName(dr2["fileid"].ToString());
                                        }
                                        else
                                        {
                                            try
                                            {

                                                OnCloseDownloader(dr2["fileid"].ToString(), "3");
                                                DelListViewItemByName(dr2["fileid"].ToString());

                                            }
                                            catch (Exception exce)
                                            {
                                                using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                                                {
                                                    writer.WriteLine(System.DateTime.Now.ToString() + " " + exce.Message + "panelDownload.cs15");
                                                    writer.Flush();
                                                    writer.Close();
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
                    }
                }
                catch (Exception exc)
                {
                    using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                    {
                        writer.WriteLine(System.DateTime.Now.ToString() + " " + exc.Message + "wedeldedeleldf1d");
                        writer.Flush();
                        writer.Close();
                    }
                }
            }

            /// <summary>
            /// 删除下载任务
            /// </summary>
            private void DelTask()
            {
                try
                {

                    if (MessageBox.Show("你确认要把选定的设置为永不下载吗？", "确认", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        bool bIsTogether = false;
                        if (MessageBox.Show("已下载完成的这些电影的部分集数是否一起删除？", "选择", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            bIsTogether = true;
                        }

                        List<string> list = new List<string>();

                        // Collects the distinct movieids through the per-item overload, which also
                        // stops running downloaders before any database update is made.
                        if (lvMain.CheckBoxes)
                        {
                            foreach (ListViewItem item in lvMain.CheckedItems)
                            {
                                DelTask(item, ref list);
                            }
                        }
                        else
                        {
                            foreach (ListViewItem item in lvMain.SelectedItems)
                            {
                                DelTask(item, ref list);
                            }
                        }



                        string str2 = "";

                        if (list.Count > 0)
                        {

                            foreach (string ii in list)
                            {
                                // Blank movieids are skipped both for the IN list and for file
                                // deletion.
                                if (ii.Trim() != "")
                                {
                                    str2 = str2 + "'" + MySqlHelper.EscapeString(ii) + "',";
                                    try
                                    {
                                        if (bIsTogether)
                                        {
                                            DataTable dt1;

                                            //删除最近下载任务,已下载完成的集
                                            try
                                            {
                                                // For the "delete together" answer, every movie row
                                                // of this movieid goes to DeleteALLMovie with false.
                                                // A failure is logged and the phone rows below are
                                                // still tried.
                                                dt1 = MySqlHelper.ExecuteDataset(connectionString, "select * from movie where movieid=@movieid", new MySqlParameter("@movieid", ii)).Tables[0];
                                                if (dt1.Rows.Count > 0)
                                                {
                                                    foreach (DataRow drrr in dt1.Rows)
                                                    {
                                                        DeleteALLMovie(drrr, false);
                                                    }
                                                }
                                            }
                                            catch (Exception exce)
                                            {
                                                using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                                                {
                                                    writer.WriteLine(System.DateTime.Now.ToString() + " " + exce.Message + "wedelededdd1d");
                                                    writer.Flush();
                                                    writer.Close();
                                                }
                                            }

                                            try
                                            {
                                                // The phone table movie_m is handled separately
                                                // through DeleteALLMoviePhone, so a failure in one
                                                // table does not stop the other.
                                                dt1 = MySqlHelper.ExecuteDataset(connectionString, "select * from movie_m where movieid=@movieid", new MySqlParameter("@movieid", ii)).Tables[0];
                                                if (dt1.Rows.Count > 0)
                                                {
                                                    foreach (DataRow drrr in dt1.Rows)
                                                    {
                                                        DeleteALLMoviePhone(drrr);
                                                    }
                                                }
                                            }
                                            catch (Exception exce)
                                            {
                                                using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                                                {
                                                    writer.WriteLine(System.DateTime.Now.ToString() + " " + exce.Message + "wedelededdd1d11111");
                                                    writer.Flush();
                                                    writer.Close();
                                                }
                                            }
                                        }


                                    }
                                    catch
                                    {

                                    }
                                }

                            }
                            if (str2.EndsWith(","))
                            {
                                str2 = str2.TrimEnd(new char[] { ',' });
                            }



                            ///取消接收任务
                            string sql = "update downloadnew set state='3' where movieid in (" + str2 + ") ";
                            if (bIsUseLanbeDex)
                            {
                                MySqlHelper.ExecuteNonQuery(connectionString, sql, null);
                            }
                            if (bIsUsePhone)
                            {
                                sql = "update downloadnew_m set state='3' where movieid in (" + str2 + ") ";
                                MySqlHelper.ExecuteNonQuery(connectionString, sql, null);
                            }



                            try
                            {
                                //取消电影下载
                                MySqlHelper.ExecuteNonQuery(connectionString, "update downloadext set notdownload=3 where movieid in (" + str2 + ")", null);
                            }
                            catch (Exception exc)
                            {
                                using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                                {
                                    writer.WriteLine(System.DateTime.Now.ToString() + " " + exc.Message + "wedesadfsdafsdfsdflededdd1d");
                                    writer.Flush();
                                    writer.Close();
                                }
                            }
                        }

                        // Only the main list is rebuilt here, even when phone rows were changed,
                        // and it runs even when nothing was selected.
                        ReLoadListView(false);
                    }
                }
                catch (Exception exc)
                {
                    using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                    {
                        writer.WriteLine(System.DateTime.Now.ToString() + " " + exc.Message + "wedeldedeldeleldf1d");
                        writer.Flush();
                        writer.Close();
                    }
                }
            }

            /// <summary>
            /// Rebuilds the main task list in a fixed order: close downloaders (b is passed
            /// through), bind work tasks, bind finished tasks, share torrents, clear tasks and show
            /// started tasks. bIsRun is set for the duration, so a second call made during a
            /// rebuild returns at once.
            /// </summary>
            public void ReLoadListView(bool b)
            {
                try
                {
                    if (!bIsRun)
                    {
                        bIsRun = true;
                        OnCloseDownloader(b);
                        BindWorkTask();
               
                        BindworkFinish();
                        
                        ShareTorrent();
                        
                        ClearTasks();

                        ShowStartTasks();

                        // The flag is cleared before AutoStart, so AutoStart runs outside the
                        // guard, and the UDPT timer can pump events again from this point.
                        bIsRun =false;
                        AutoStart();
                    }
                }
                catch (Exception exc)
                {
                    using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                    {
                        writer.WriteLine(System.DateTime.Now.ToString() + " " + exc.Message + "pandfsdfdsfsdf");
                        writer.Flush();
                        writer.Close();
                    }

                    // Resetting the flag on failure keeps one exception from blocking every later
                    // rebuild and the UDPT timer for good.
                    bIsRun =false;
                }
            }

            /// <summary>
            /// Rebuilds the phone task list under its own flag bIsRunPhone, so it can run next to a
            /// main rebuild. It has no ClearTasks or ShowStartTasks step.
            /// </summary>
            public void ReLoadListViewPhone(bool b)
            {
                try
                {
                    if (!bIsRunPhone)
                    {
                        bIsRunPhone = true;
                        OnCloseDownloaderPhone(b);
                        BindWorkTaskPhone();

                        BindworkFinishPhone();
                        ShareTorrentPhone();
                        bIsRunPhone =false;
                        AutoStartPhone();
                    }
                }
                catch (Exception exc)
                {
                    using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                    {
                        writer.WriteLine(System.DateTime.Now.ToString() + " " + exc.Message + "pandfsdfdsfsdf");
                        writer.Flush();
                        writer.Close();
                    }

                    bIsRunPhone =false;
                }
            }

            /// <summary>
            /// Opens a ShowInfo window for a single selected row after storing the number from the
            /// row's eighth column (index 7) in downloaderShow. More than one selected row is
            /// refused, and an empty column value stops without opening anything.
            /// </summary>
            private void tsmibutShowInfo_Click(object sender, EventArgs e)
            {

                try
                {
                    if (lvMain.SelectedItems.Count > 1)
                    {
                        MessageBox.Show("一次只能查询一条信息！");
                        return;
                    }
                    // With nothing selected the loop does not run, and ShowInfo opens with
                    // whatever value downloaderShow already held.
                    foreach (ListViewItem lvi in lvMain.SelectedItems)
                    {
                        if (lvi.SubItems[7].Text.ToString() == "")
                        {
                            return;
                        }

                        // Convert.ToUInt32 throws on text that is not a non-negative whole number;
                        // that exception is logged below and no window is opened.
                        downloaderShow = Convert.ToUInt32(lvi.SubItems[7].Text.ToString());
                    }

                    ShowInfo si = new ShowInfo();
                    si.Show();

                }
                catch (Exception exc)
                {
                    using (StreamWriter writer = File.AppendText("panelDownLoad.log"))
                    {
                        writer.WriteLine(System.DateTime.Now.ToString() + " " + exc.Message + "we1d");
                        writer.Flush();
                        writer.Close();
                    }
                }

            }
            #region 检查Nat类型



            /// <summary>
            /// Turns the code from FTK_UDPT_GetNatType into a display label: 1 maps to "公网", 2 to 5
            /// map to the four "内网" labels, and any other value keeps "未知".
            /// </summary>
            private string GetNatType()
            {
                string strNat = "未知";
                int i = FTKernelAPI.FTK_UDPT_GetNatType();
                if (i == 1)
                {
                    strNat = "公网";
                }
                else if (i == 2)
                {
                    strNat = "内网U";
                }
                else if (i == 3)
                {
                    strNat = "内网S";
                }
                else if (i == 4)
                {
                    strNat = "内网C";
                }
                else if (i == 5)
                {
                    strNat = "内网M";
                }
                return strNat;
            }





            /// <summary>
            /// On each timer tick, pumps the FTKernel UDPT events, except while bIsRun shows that a
            /// main list rebuild is in progress.
            /// </summary>
            private void tmUDPTDoWork_Tick(object sender, EventArgs e)
            {
                try
                {
                    if (!bIsRun)
                    {
                        FTKernelAPI.FTK_UDPT_DoEvents();
                    }
                }
                catch (Exception exc)
                {
                    // File.CreateText overwrites dowork.log, so only the latest tick failure is
                    // kept.
                    using (StreamWriter writer = File.CreateText("dowork.log"))
                    {
                        writer.WriteLine(System.DateTime.Now.ToString() + " " + exc.Message + "wdfdsfe1d");
                        writer.Flush();
                        writer.Close();
                    }
                }
            }

            #endregion



            /// <summary>
            /// Shows the current NAT type label from GetNatType in a message box.
            /// </summary>
            private void button1_Click(object sender, EventArgs e)
            {
                MessageBox.Show(@"" + GetNatType() + "");
            }

            /// <summary>
            /// Resolves the host name in FastMovie.UDPDNS through AppCode.MhPublic.DNSToIP and
            /// returns what that helper gives back without any checks.
            /// </summary>
            private static string GetchuantouIP()
            {
                string result = "";

                string str1 = FastMovie.UDPDNS.ToString();
                result = AppCode.MhPublic.DNSToIP(str1);
                return result;
            }


        }
    }
