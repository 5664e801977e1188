/*
 * Fills the shared list view lvMain with download tasks for one view at a time, each view in a
 * desktop form that reads downloadnew and a phone form that reads downloadnew_m. Every Show method
 * first sets which toolbar and menu items are visible for its view. It then gets rows by filtering
 * the in-memory tables dtAllTask or dtPhone, or by querying MySQL through connectionString, and
 * turns each row into a DownloadMovieInfoBean for ListView_AddItem or ListView_AddItemALL. The
 * Show methods only add items, so a caller wanting a fresh list calls ClearTasks first.
 * BindworkFinish and BindworkFinishPhone instead load rows with state '4' into the fields dtFinish
 * and dtFinishPhone and save their schema beside the executable. Errors raised inside the try
 * blocks are appended to panelDownload.log or swallowed, not rethrown.
 */
using System;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Data;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting.Lifetime;
using Microsoft.Win32;

using System.Management;
namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        /// <summary>
        /// Replaces the dtFinish field with a fresh table of every downloadnew row whose state is
        /// '4', adds a string SHA1 column to it, and writes the resulting schema to
        /// datafinishtable.schema in the startup folder. On any failure dtFinish may be left as the
        /// new table without the extra column, or unchanged if the query itself failed.
        /// </summary>
        void BindworkFinish()
        {
            // The state is compared as the string '4', so this matches the same rows
            // ShowStartTasks would label 完成 (finished).
            string strSql = "select * from downloadnew where state='4'";
            try
            {
                // ExecuteDataset opens its own connection from connectionString and returns a new
                // DataSet; only its first table is kept.
                dtFinish = MySqlHelper.ExecuteDataset(connectionString, strSql).Tables[0];
                // The query result has no SHA1 column of its own; if it ever did, Add would throw
                // a DuplicateNameException and the catch below would log it.
                dtFinish.Columns.Add("SHA1", typeof(string));

                // DefaultValue is set after the column is added, so it applies to rows added to
                // dtFinish from now on, while rows already fetched keep DBNull in SHA1.
                dtFinish.Columns["SHA1"].DefaultValue = "";

                // The true argument writes the schema of this table together with any child
                // tables, so the file describes the table exactly as it stands after the SHA1
                // column was added.
                dtFinish.WriteXmlSchema(Application.StartupPath + "\\datafinishtable.schema", true);
            }
            catch (Exception ex)
            {

                // Each failure appends one line to panelDownload.log in the startup folder: the
                // current time, the exception message, then a fixed tag that identifies this call
                // site in the log.
                using (StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message +"panelDow0fdsfdfs2");
                    sw.Flush();
                    sw.Close();
                }

                // Only a message whose text contains this type name leads to shutdown; every other
                // failure is logged and the method returns normally.
                if (ex.Message.Contains("System.OutOfMemoryException"))
                {
                    Application.Exit();
                }
            }
        }
        /// <summary>
        /// Phone twin of BindworkFinish: same steps against downloadnew_m, storing the table in
        /// dtFinishPhone and its schema in datafinishtablephone.schema, so the two schema files
        /// stay separate.
        /// </summary>
        void BindworkFinishPhone()
        {
            string strSql = "select * from downloadnew_m where state='4'";
            try
            {
                dtFinishPhone = MySqlHelper.ExecuteDataset(connectionString, strSql).Tables[0];
                dtFinishPhone.Columns.Add("SHA1", typeof(string));

                dtFinishPhone.Columns["SHA1"].DefaultValue = "";

                dtFinishPhone.WriteXmlSchema(Application.StartupPath + "\\datafinishtablephone.schema", true);
            }
            catch (Exception ex)
            {

                using (StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    // Same log file as the desktop method, with its own tag so the two call sites
                    // can be told apart.
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "panelDow0fasdfsddsfdfs2");
                    sw.Flush();
                    sw.Close();
                }

                if (ex.Message.Contains("System.OutOfMemoryException"))
                {
                    Application.Exit();
                }
            }
        }

       
        /// <summary>
        /// Removes every row from lvMain; the Show methods below never clear the list themselves,
        /// so this is the step that keeps one view's rows from piling onto another's.
        /// </summary>
        void ClearTasks()
        {
            if (lvMain.Items.Count > 0)
            {
                lvMain.Items.Clear();
            }
        }

        //正在下载的
        public void ShowStartTasks()
        {
            // Shows tasks that are in progress or queued, taken from the in-memory table dtAllTask
            // rather than the database, so the list reflects whatever that table held when this
            // was called.
            try
            {
                // Toolbar layout for this view: delete and the not-download item are offered, add
                // and redownload are hidden, and rows carry no checkboxes, so nothing here can be
                // ticked for a level change.
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = true;
                tsmibtnReDown.Visible = false;
                tsmiNotDown.Visible = true;
                tsMain.Enabled = true;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = false;
                tsmiReDownPartA.Visible = false;


                string state = "";
                // Select filters with a DataTable expression, keeping rows whose State is below 3,
                // that is 0, 1 or 2. Sorting puts IfPause descending first, then lower MovieLevel,
                // higher State, newer TaskJoinTime, then RealName A to Z; for example, two rows
                // with equal IfPause and levels 1 and 3 list the level 1 row first.
                DataRow[] drArr = dtAllTask.Select("State <3", "IfPause desc,MovieLevel asc,State desc, TaskJoinTime desc,RealName asc");
                foreach (DataRow dr in drArr)
                {


                    // State codes become display text: 0 gives 等待 (waiting), 2 gives 暂停 (paused),
                    // 4 gives 完成 (finished), and anything else, such as 1, falls to the default
                    // and also shows as waiting.
                    state = dr["State"].ToString();
                    switch (state)
                    {
                        case "0":
                            state = "等待";
                            break;
                        case "4":
                            state = "完成";
                            break;
                        case "2":
                            state = "暂停";
                            break;
                        default:
                            state = "等待";
                            break;
                    }


                    // The displayed name joins MovieName and RealName with a backslash, for
                    // example a movie folder and its file name. The sixth, eighth and tenth
                    // arguments are null here, while ShowFinishTasks fills the sixth with
                    // FinishTime and leaves the last one, the area name, null instead.
                    ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(), 
                        dr["MovieClassName"].ToString(), dr["MovieSize"].ToString(), dr["MovieRate"].ToString(), null, state,
                        null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), dr["MovieAreaName"].ToString()));

                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Phone twin of ShowStartTasks that reads the in-memory table dtPhone instead of
        /// dtAllTask; any exception, such as a missing column, stops the loop and is silently
        /// swallowed, leaving the rows added so far.
        /// </summary>
        public void ShowStartTasksPhone()
        {
            try
            {
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = true;
                tsmibtnReDown.Visible = false;
                tsmiNotDown.Visible = true;
                tsMain.Enabled = true;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = false;
                tsmiReDownPartA.Visible = false;


                string state = "";
                // Same filter expression and sort order as the desktop form, so both lists order
                // paused, low-level, recent tasks the same way.
                DataRow[] drArr = dtPhone.Select("State <3", "IfPause desc,MovieLevel asc,State desc, TaskJoinTime desc,RealName asc");
                foreach (DataRow dr in drArr)
                {


                    state = dr["State"].ToString();
                    switch (state)
                    {
                        case "0":
                            state = "等待";
                            break;
                        case "4":
                            state = "完成";
                            break;
                        case "2":
                            state = "暂停";
                            break;
                        default:
                            state = "等待";
                            break;
                    }


                    ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(),
                        dr["MovieClassName"].ToString(), dr["MovieSize"].ToString(), dr["MovieRate"].ToString(), null, state,
                        null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), dr["MovieAreaName"].ToString()));

                }
            }
            catch
            {
            }
        }

        //未下载的
        public void ShowWaitTasks()
        {
            // Queries downloadnew for tasks not yet downloaded and turns checkboxes on, with
            // tsmiSetBarLevel shown, so rows in this view can be ticked and given a level.
            tsmibtnADD.Visible = false;
            tsmibtnDel.Visible = true;
            tsmibtnReDown.Visible = false;
            tsmiNotDown.Visible = true;
            tsMain.Enabled = true;
            lvMain.CheckBoxes = true;
            tsmiSetBarLevel.Visible = true;
            tsmiReDownPart.Visible = false;
            tsmiReDownPartA.Visible = false;

            // Declared outside the try so the Dispose call after the catch can still reach a table
            // that was fetched before a later row failed.
            DataTable dt=null;
            try
            {
                // AND binds tighter than OR, so a row is kept if it meets any of four branches,
                // each also needing IsAutoAudit='0', a matching area and notdownload=0. The
                // branches are: joined within 15 days with mh='0', level above 0 and a class
                // outside 11, 13, 17, 20; joined within 7 days in one of those four classes with a
                // nonzero level; level 9 at any age; or d.movielevel='A' with a nonzero level. For
                // example, a class 13 task joined 10 days ago at level 2 is shown only through the
                // level 9 or 'A' branch.
                dt = MySqlHelper.ExecuteDataset(connectionString, "select  d.fileid,d.movieid,d.moviename,d.state,d.moviesize,d.movierate,d.realname,m.movieclassname,d.mh,e.movielevel,d.movieage,d.movieplayer,a.movieareaname  from downloadnew d,movieclass m,downloadext e,moviearea a where TaskJoinTime>=(SELECT date_add(now(),interval -15 day)) and d.State<3 and mh='0' and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.MovieID=e.MovieID and e.MovieLevel>0 and d.movieareaid=a.movieareaid and e.notdownload=0 and d.movieclassid not in (11,13,17,20) or TaskJoinTime>=(SELECT date_add(now(),interval -7 day)) and d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0 and d.movieclassid in (11,13,17,20)  or state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel=9 and d.movieareaid=a.movieareaid and e.notdownload=0 or d.movielevel='A' and state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0  order by d.ifpause desc, e.MovieLevel asc, d.TaskJoinTime desc,RealName asc").Tables[0];
                if (dt.Rows.Count > 0)
                {
                    string state = "";
                    foreach (DataRow dr in dt.Rows)
                    {

                        // Same code-to-text mapping as ShowStartTasks; the query keeps only states
                        // below 3, so 0 and 1 read as waiting and 2 as paused.
                        state=dr["State"].ToString();
                        switch (state)
                        {
                            case "0":
                                state = "等待";
                                break;
                            case "4":
                                state = "完成";
                                break;
                            case "2":
                                state = "暂停";
                                break;
                            default:
                                state = "等待";
                                break;
                        }
                      
                       
                            // MovieLevel here is the downloadext value e.movielevel, the same one
                            // the query sorts on, not the downloadnew column.
                            ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString()+"\\"+dr["RealName"].ToString(),
                                dr["MovieClassName"].ToString(), dr["MovieSize"].ToString(), dr["MovieRate"].ToString(), null, state,
                                null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), dr["MovieAreaName"].ToString()));
                      

                    }
                }
            }
            catch
            {

            }
            // Runs whether the query succeeded or failed; when ExecuteDataset threw, dt is still
            // null and nothing is disposed.
            if (dt != null)
            {
                dt.Dispose();
            }
        }
        /// <summary>
        /// Phone twin of ShowWaitTasks, with the same toolbar layout and checkboxes.
        /// </summary>
        public void ShowWaitTasksPhone()
        {
            tsmibtnADD.Visible = false;
            tsmibtnDel.Visible = true;
            tsmibtnReDown.Visible = false;
            tsmiNotDown.Visible = true;
            tsMain.Enabled = true;
            lvMain.CheckBoxes = true;
            tsmiSetBarLevel.Visible = true;
            tsmiReDownPart.Visible = false;
            tsmiReDownPartA.Visible = false;

            DataTable dt = null;
            try
            {
                // Reads downloadnew_m, but still joins the same movieclass, downloadext and
                // moviearea tables as the desktop query, with identical branch conditions, so both
                // lists apply the same 15-day, 7-day, level 9 and 'A' rules.
                dt = MySqlHelper.ExecuteDataset(connectionString, "select  d.fileid,d.movieid,d.moviename,d.state,d.moviesize,d.movierate,d.realname,m.movieclassname,d.mh,e.movielevel,d.movieage,d.movieplayer,a.movieareaname  from downloadnew_m d,movieclass m,downloadext e,moviearea a where TaskJoinTime>=(SELECT date_add(now(),interval -15 day)) and d.State<3 and mh='0' and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.MovieID=e.MovieID and e.MovieLevel>0 and d.movieareaid=a.movieareaid and e.notdownload=0 and d.movieclassid not in (11,13,17,20) or TaskJoinTime>=(SELECT date_add(now(),interval -7 day)) and d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0 and d.movieclassid in (11,13,17,20)  or state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel=9 and d.movieareaid=a.movieareaid and e.notdownload=0 or d.movielevel='A' and state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0  order by d.ifpause desc, e.MovieLevel asc, d.TaskJoinTime desc,RealName asc").Tables[0];
                if (dt.Rows.Count > 0)
                {
                    string state = "";
                    foreach (DataRow dr in dt.Rows)
                    {

                        state = dr["State"].ToString();
                        switch (state)
                        {
                            case "0":
                                state = "等待";
                                break;
                            case "4":
                                state = "完成";
                                break;
                            case "2":
                                state = "暂停";
                                break;
                            default:
                                state = "等待";
                                break;
                        }


                        ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(),
                                dr["MovieClassName"].ToString(), dr["MovieSize"].ToString(), dr["MovieRate"].ToString(), null, state,
                                null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), dr["MovieAreaName"].ToString()));


                    }
                }
            }
            catch
            {

            }
            if (dt != null)
            {
                dt.Dispose();
            }
        }
        /// <summary>
        /// Class-filtered form of ShowWaitTasks: the same four branches, each also requiring
        /// d.movieclassid to equal the given id. The first branch tests e.MovieLevel&lt;&gt;0
        /// rather than &gt;0, so a negative level passes there.
        /// </summary>
        public void ShowWaitTasks(string MovieClassID)
        {
            tsmibtnADD.Visible = false;
            tsmibtnDel.Visible = true;
            tsmibtnReDown.Visible = false;
            tsmiNotDown.Visible = true;
            tsMain.Enabled = true;
            lvMain.CheckBoxes = true;
            tsmiSetBarLevel.Visible = true;
            tsmiReDownPart.Visible = false;
            tsmiReDownPartA.Visible = false;
            DataTable dt=null;
            try
            {
                // The id is sent as a parameter instead of being pasted into the text; a null id
                // is sent as an empty string, not SQL NULL.
                dt = MySqlHelper.ExecuteDataset(connectionString, "select d.id,d.fileid,d.movieid,d.moviename,d.state,d.moviesize,d.movierate,d.realname,m.movieclassname,d.mh,e.movielevel,d.movieage,d.movieplayer,a.movieareaname  from downloadnew d,movieclass m,downloadext e,moviearea a where TaskJoinTime>=(SELECT date_add(now(),interval -15 day)) and d.State<3 and mh='0' and d.MovieID=e.MovieID and e.MovieLevel<>0 and d.movieclassid=@MovieClassID and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieareaid=a.movieareaid and e.notdownload=0 and d.movieclassid not in (11,13,17,20) or TaskJoinTime>=(SELECT date_add(now(),interval -7 day)) and d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0 and d.movieclassid in (11,13,17,20) and d.movieclassid=@MovieClassID  or d.movieclassid=@MovieClassID and state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel=9 and d.movieareaid=a.movieareaid and e.notdownload=0 or d.movielevel='A' and state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0 and d.movieclassid=@MovieClassID order by d.ifpause desc, e.MovieLevel asc, d.TaskJoinTime desc,RealName asc",
                    new MySqlParameter("@MovieClassID", MovieClassID ?? "")).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        
                            // The status text is fixed at 等待 (waiting) here instead of being
                            // mapped from State, so a paused row with state 2 shows as waiting in
                            // this view, unlike in the parameterless overload.
                            ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(),
                                dr["MovieClassName"].ToString(), dr["MovieSize"].ToString(), dr["MovieRate"].ToString(), null, "等待",
                                null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), dr["MovieAreaName"].ToString()));
                        
                    }
                }
            }
            catch
            {

            }
            if (dt != null)
            {
                dt.Dispose();
            }
        }
        /// <summary>
        /// Phone twin of ShowWaitTasks(string), querying downloadnew_m with the same class filter
        /// and the same fixed waiting status.
        /// </summary>
        public void ShowWaitTasksPhone(string MovieClassID)
        {
            tsmibtnADD.Visible = false;
            tsmibtnDel.Visible = true;
            tsmibtnReDown.Visible = false;
            tsmiNotDown.Visible = true;
            tsMain.Enabled = true;
            lvMain.CheckBoxes = true;
            tsmiSetBarLevel.Visible = true;
            tsmiReDownPart.Visible = false;
            tsmiReDownPartA.Visible = false;
            DataTable dt = null;
            try
            {
                // Same four branches and parameter handling as the desktop class-filtered query,
                // only the main table differs.
                dt = MySqlHelper.ExecuteDataset(connectionString, "select d.id,d.fileid,d.movieid,d.moviename,d.state,d.moviesize,d.movierate,d.realname,m.movieclassname,d.mh,e.movielevel,d.movieage,d.movieplayer,a.movieareaname  from downloadnew_m d,movieclass m,downloadext e,moviearea a where TaskJoinTime>=(SELECT date_add(now(),interval -15 day)) and d.State<3 and mh='0' and d.MovieID=e.MovieID and e.MovieLevel<>0 and d.movieclassid=@MovieClassID and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieareaid=a.movieareaid and e.notdownload=0 and d.movieclassid not in (11,13,17,20) or TaskJoinTime>=(SELECT date_add(now(),interval -7 day)) and d.State<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0 and d.movieclassid in (11,13,17,20) and d.movieclassid=@MovieClassID  or d.movieclassid=@MovieClassID and state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel=9 and d.movieareaid=a.movieareaid and e.notdownload=0 or d.movielevel='A' and state<3 and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieid=e.movieid and e.movielevel<>0 and d.movieareaid=a.movieareaid and e.notdownload=0 and d.movieclassid=@MovieClassID order by d.ifpause desc, e.MovieLevel asc, d.TaskJoinTime desc,RealName asc",
                    new MySqlParameter("@MovieClassID", MovieClassID ?? "")).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {

                        ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(),
                            dr["MovieClassName"].ToString(), dr["MovieSize"].ToString(), dr["MovieRate"].ToString(), null, "等待",
                            null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), dr["MovieAreaName"].ToString()));

                    }
                }
            }
            catch
            {

            }
            if (dt != null)
            {
                dt.Dispose();
            }
        }

        //下载完成的
        void ShowFinishTasks()
        {
            // Shows finished tasks, those whose State is above 3, newest FinishTime first, with
            // RealName descending as the tie-breaker.
            try
            {
                // Finished view toolbar: delete is hidden, while redownload and both
                // partial-redownload items are shown.
                tsmibtnADD.Visible = false;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = true;
                tsmiNotDown.Visible = true;
                tsMain.Enabled = true;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = true;
                tsmiReDownPartA.Visible = true;
                // No join to movieclass here; the class name is looked up locally from
                // _htMovieClass, keyed by the class id as text.
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, "select MovieID,Moviename,RealName,MovieClassID,MovieLevel,fileid,MovieAge,MoviePlayer,MovieSize,MovieRate,FinishTime  from downloadnew where  State>3 order by FinishTime desc,RealName desc").Tables[0];
                if (dt.Rows.Count > 0)
                {
                    string state = "完成";
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Rows whose MovieClassID is not a key in _htMovieClass are skipped
                        // without notice, so a finished task of an unknown class never appears in
                        // the list.
                        if (_htMovieClass.Contains(dr["MovieClassID"].ToString()))
                        {
                            // FinishTime fills the sixth argument, which the in-progress and
                            // waiting views leave null, and the last argument, the area name, is
                            // null because no area is selected.
                            ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(),
                            _htMovieClass[dr["MovieClassID"].ToString()].ToString(), dr["MovieSize"].ToString(), dr["MovieRate"].ToString(), dr["FinishTime"].ToString(), state,
                            null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), null));
                        }
                    }
                }
                // Reached only when every row was added; if an exception is thrown first, control
                // goes straight to the catch and this line is skipped.
                dt.Dispose();
            }
            catch (Exception ex)
            {
                // Logs with the tag panelDownload.cs0006, which ShowFinishTasksPhone also writes,
                // so log lines from the two read alike.
                using (StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "panelDownload.cs0006");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Phone twin of ShowFinishTasks, reading downloadnew_m with the same State&gt;3 rule,
        /// class lookup and sort order.
        /// </summary>
        void ShowFinishTasksPhone()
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
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, "select MovieID,Moviename,RealName,MovieClassID,MovieLevel,fileid,MovieAge,MoviePlayer,MovieSize,MovieRate,FinishTime  from downloadnew_m where  State>3 order by FinishTime desc,RealName desc").Tables[0];
                if (dt.Rows.Count > 0)
                {
                    string state = "完成";
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (_htMovieClass.Contains(dr["MovieClassID"].ToString()))
                        {
                            ListView_AddItem(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString() + "\\" + dr["RealName"].ToString(),
                            _htMovieClass[dr["MovieClassID"].ToString()].ToString(), dr["MovieSize"].ToString(), dr["MovieRate"].ToString(), dr["FinishTime"].ToString(), state,
                            null, dr["MovieLevel"].ToString(), null, dr["fileid"].ToString(), dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), null));
                        }
                    }
                }
                dt.Dispose();
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "panelDownload.cs0006");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        //全部分类的
        void ShowAllTasks()
        {
            // Shows candidate movies for adding: only the add item is visible, and tsMain is
            // disabled so its items cannot be used in this view.
            try
            {
                tsmibtnADD.Visible = true;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = false;
                tsmiNotDown.Visible = false;
                tsMain.Enabled = false;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = false;
                tsmiReDownPartA.Visible = false;
                DataTable dt = null;
                // Keeps rows joined within 7 days with State below 3, an empty ifpause and a
                // MovieLevel different from BarLevel. It drops any movie that has a downloadext
                // row with notdownload below 1 or movielevel above 0. For example, a movie whose
                // extension row has notdownload=1 and movielevel=0 is kept, one with notdownload=0
                // is dropped, and one with no extension row is kept. Since ifpause is always empty
                // here, the order comes from MovieLevel and then the newest TaskJoinTime.
                dt = MySqlHelper.ExecuteDataset(connectionString, "select distinct d.moviename ,d.movieid,m.movieclassname,d.MovieLevel,d.movieage,d.movieplayer,a.movieareaname  from downloadnew d,movieclass m,moviearea a where TaskJoinTime>=(SELECT date_add(now(),interval -7 day)) and d.State<3 and d.ifpause='' and d.MovieLevel<>@BarLevel and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieareaid=a.movieareaid and d.MovieID not in(select MovieID from downloadext where notdownload<1 or movielevel>0)  order by d.ifpause desc,d.MovieLevel asc,  d.TaskJoinTime desc",
                    new MySqlParameter("@BarLevel", BarLevel ?? "")).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Goes through ListView_AddItemALL instead of ListView_AddItem. The name
                        // is MovieName alone, without RealName, and size, rate and fileid are
                        // null. DISTINCT applies to all selected columns, so a movie repeats only
                        // if those columns differ between its rows.
                        ListView_AddItemALL(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString(),
                           dr["MovieClassName"].ToString(), null, null, null, "等待",
                           null, dr["MovieLevel"].ToString(), null, null, dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), dr["MovieAreaName"].ToString()));
                    }
                }
                dt.Dispose();
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "panelDownload.cs0006dfasdfasf");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Phone twin of ShowAllTasks, reading downloadnew_m with the same BarLevel filter,
        /// exclusion rule and toolbar layout.
        /// </summary>
        void ShowAllTasksPhone()
        {
            try
            {
                tsmibtnADD.Visible = true;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = false;
                tsmiNotDown.Visible = false;
                tsMain.Enabled = false;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = false;
                tsmiReDownPartA.Visible = false;
                DataTable dt = null;
                // A null BarLevel is sent as an empty string, so rows are then excluded only where
                // MovieLevel equals the empty string.
                dt = MySqlHelper.ExecuteDataset(connectionString, "select distinct d.moviename ,d.movieid,m.movieclassname,d.MovieLevel,d.movieage,d.movieplayer,a.movieareaname  from downloadnew_m d,movieclass m,moviearea a where TaskJoinTime>=(SELECT date_add(now(),interval -7 day)) and d.State<3 and d.ifpause='' and d.MovieLevel<>@BarLevel and d.movieclassid=m.movieclassid and m.IsAutoAudit='0' and d.movieareaid=a.movieareaid and d.MovieID not in(select MovieID from downloadext where notdownload<1 or movielevel>0) order by d.ifpause desc,d.MovieLevel asc,  d.TaskJoinTime desc",
                    new MySqlParameter("@BarLevel", BarLevel ?? "")).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        ListView_AddItemALL(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString(),
                           dr["MovieClassName"].ToString(), null, null, null, "等待",
                           null, dr["MovieLevel"].ToString(), null, null, dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), dr["MovieAreaName"].ToString()));
                    }
                }
                dt.Dispose();
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "panelDownload.cs0006dfasdfasf");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Class-filtered form of ShowAllTasks: the same 7-day, state, pause, BarLevel and
        /// downloadext exclusion rules, plus d.movieclassid equal to the given id.
        /// </summary>
        void ShowAllTasks(string MovieClassID)
        {
            try
            {
                tsmibtnADD.Visible = true;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = false;
                tsmiNotDown.Visible = false;
                tsMain.Enabled = false;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = false;
                tsmiReDownPartA.Visible = false;
                DataTable dt = null;
                // Selects d.movieclassid in addition to the class name, because the loop below
                // looks the name up by that id.
                dt = MySqlHelper.ExecuteDataset(connectionString, "select distinct d.moviename ,d.movieclassid,d.movieid,m.MovieClassName,d.MovieLevel,d.MovieAge,d.MoviePlayer,a.MovieAreaName  from downloadnew d,movieclass m,moviearea a where TaskJoinTime>=(SELECT date_add(now(),interval -7 day)) and d.State<3 and d.ifpause='' and d.MovieLevel<>@BarLevel and d.movieclassid=m.movieclassid and d.movieclassid=@MovieClassID and m.IsAutoAudit='0' and d.movieareaid=a.movieareaid and d.MovieID not in(select MovieID from downloadext where notdownload<1 or movielevel>0) order by d.ifpause desc,d.MovieLevel asc, d.TaskJoinTime desc",
                    new MySqlParameter("@BarLevel", BarLevel ?? ""), new MySqlParameter("@MovieClassID", MovieClassID ?? "")).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    string status = "等待";
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The class name is taken from _htMovieClass by the row's class id, not
                        // from the MovieClassName column the query also returns, and this loop
                        // does no Contains check first.
                        ListView_AddItemALL(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString(),
                            _htMovieClass[dr["MovieClassID"].ToString()].ToString(), null, null, null, status,
                            null, dr["MovieLevel"].ToString(), null, null, dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), dr["MovieAreaName"].ToString()));
                    }
                }
                dt.Dispose();
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    // Tag shared with ShowAllTasksPhone(string), so these two call sites write the
                    // same text to the log.
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "panelDownload.cs00qqeweaserefasf");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Phone twin of ShowAllTasks(string), querying downloadnew_m with the same class, BarLevel
        /// and exclusion filters.
        /// </summary>
        void ShowAllTasksPhone(string MovieClassID)
        {
            try
            {
                tsmibtnADD.Visible = true;
                tsmibtnDel.Visible = false;
                tsmibtnReDown.Visible = false;
                tsmiNotDown.Visible = false;
                tsMain.Enabled = false;
                lvMain.CheckBoxes = false;
                tsmiSetBarLevel.Visible = false;
                tsmiReDownPart.Visible = false;
                tsmiReDownPartA.Visible = false;
                DataTable dt = null;
                dt = MySqlHelper.ExecuteDataset(connectionString, "select distinct d.moviename ,d.movieclassid,d.movieid,m.MovieClassName,d.MovieLevel,d.MovieAge,d.MoviePlayer,a.MovieAreaName  from downloadnew_m d,movieclass m,moviearea a where TaskJoinTime>=(SELECT date_add(now(),interval -7 day)) and d.State<3 and d.ifpause='' and d.MovieLevel<>@BarLevel and d.movieclassid=m.movieclassid and d.movieclassid=@MovieClassID and m.IsAutoAudit='0' and d.movieareaid=a.movieareaid and d.MovieID not in(select MovieID from downloadext where notdownload<1 or movielevel>0) order by d.ifpause desc,d.MovieLevel asc, d.TaskJoinTime desc",
                    new MySqlParameter("@BarLevel", BarLevel ?? ""), new MySqlParameter("@MovieClassID", MovieClassID ?? "")).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    string status = "等待";
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Same _htMovieClass lookup as the desktop form, so the class name shown
                        // comes from that local table for phone rows too.
                        ListView_AddItemALL(new DownloadMovieInfoBean(dr["MovieID"].ToString(), dr["MovieName"].ToString(),
                            _htMovieClass[dr["MovieClassID"].ToString()].ToString(), null, null, null, status,
                            null, dr["MovieLevel"].ToString(), null, null, dr["MovieAge"].ToString(), dr["MoviePlayer"].ToString(), dr["MovieAreaName"].ToString()));
                    }
                }
                dt.Dispose();
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "panelDownload.cs00qqeweaserefasf");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
    }
}
