/*
 * Gives operators a panel for searching the movie tables in MySQL and maintaining the records it
 * finds. The operator picks a condition in cmbsel and can add a class, an area or search text;
 * right-clicking rows in dgwSelMovie then lets them view, edit, recommend, delete, restore or
 * re-queue movies. A search runs from btnSel_Click to Bind_ds, which builds one SQL string. Bind
 * or BindGQ then executes it, switching to the _m tables when cmbLanbeDex is on its second entry,
 * and stores the rows in dtInfo. InitDataSet turns the row count into 15-row pages and LoadData
 * binds one page to the grid; Back, Next and btnGo_Click move between pages through the shared
 * fields pageCurrent, pageCount, nCurrent and nMax. ModifyMovie_Load must fill the class and area
 * lists before any search, and several row actions call Bind_ds again afterwards, so cmbsel must
 * still hold the condition of the list on screen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Obdeza.Remoting;
using MySql.Data.MySqlClient;
using ImportProgram;
using System.Management;
using System.Diagnostics;
using FastMovieItem.AppCode;


namespace FastMovieItem
{
    public partial class ModifyMovie : ViewBase
    {
        /// <summary>
        /// Builds the controls laid out in InitializeComponent. If that call throws, the message is
        /// appended to SelMovie.cs.log in the working directory and construction still completes,
        /// keeping whatever controls were created before the failure.
        /// </summary>
        public ModifyMovie()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception err)
            {
                StreamWriter sr = File.AppendText("SelMovie.cs.log");
                // Each log line holds the current time, a run of spaces, the exception message and
                // a fixed suffix string. File.AppendText creates the file if it is missing and
                // otherwise writes at its end, so earlier entries are kept.
                sr.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs23sdf4sdfd3sdf2assdfwdf23423234f");
                sr.Flush();
                sr.Close();
            }
        }
        #region 变量

        //数据库连接字符串
        private string connectionString = Program.connectionString;

        //查询结果数据集
        private DataSet ds = new DataSet();
        //每一页显示的数据物尺寸
        private int pageSize = 0;
        //共有内数据总数
        private int nMax = 0;
        //总页数
        private int pageCount = 0;
        //当前指定的页数（点转到前）
        private int pageCurrent = 0;
        //当前已读去的数据总数
        private int nCurrent = 0;
        //当前已读取的数据总数
        private int num = 0;

        /// <summary>
        /// These static fields are shared by every ModifyMovie instance and outlive any one of
        /// them. The row handlers overwrite movie_id with the id of each selected row just before
        /// they open a dialog or issue a delete, so after a loop over several rows it holds the id
        /// of the last row handled.
        /// </summary>
        public static string movie_id = "";
        /// <summary>
        /// Set from the moviename cell in btnAdd_Click, together with movie_path from the path
        /// cell; no other code here writes either field.
        /// </summary>
        public static string movie_name;
        public static string movie_path = "";
        /// <summary>
        /// Holds the MoviePlacard value of the row being viewed. checkMovie tests whether that file
        /// exists to decide whether to offer a cover download.
        /// </summary>
        public static string picpath = "";
        /// <summary>
        /// Overwritten by the delete handlers, first with the moviepath cell and then with each
        /// savepath read from the child table, so after delMovie it holds the last file path
        /// processed.
        /// </summary>
        public static string path = "";
        /// <summary>
        /// Kept equal to cmbLanbeDex.SelectedIndex by cmbLanbeDex_SelectedIndexChanged. The queries
        /// in this class read the combo box itself, not this field.
        /// </summary>
        public static int iIndex = 0;//代表迅捷影视0    手机资源1

        public static string id = "";

        //批量添加影片信息
        private DataTable dtInfo = new DataTable();

        /// <summary>
        /// Read once when the type is initialized, so a later change to FastMovie.TcpUrld does not
        /// reach it. DownloadPic uses it as the .NET Remoting address passed to
        /// Activator.GetObject.
        /// </summary>
        private static string tcpUrld = FastMovie.TcpUrld;

        //最后一次查询的语句
        private string _lastSql;

        /// <summary>
        /// Delegate attached to the parent form's FormClosing while a cover download runs, so that
        /// ParentForm_FormClosing can veto closing. It is kept in a field so DownloadPicBack can
        /// detach the same delegate instance later.
        /// </summary>
        private FormClosingEventHandler onClosing;
        #endregion


        #region 事件

        //点查询按钮
        private void btnSel_Click(object sender, EventArgs e)
        {
            // The try block covers only menu state and cmbArea visibility. The paging reset and
            // the query after the catch run even if this part throws.
            try
            {

                // Indices follow the cmbsel list: 0 name, 1 actor, 2 director, 4 year, 8 no
                // picture, 9 no actor, 10 duplicates. All of these list live rows of the movie
                // table, so every edit and delete action is enabled, while restore,
                // cancel-recommendation and re-queue are disabled.
                if (cmbsel.SelectedIndex == 0 || cmbsel.SelectedIndex == 1 || cmbsel.SelectedIndex == 2 || cmbsel.SelectedIndex == 4 || cmbsel.SelectedIndex == 8 || cmbsel.SelectedIndex == 9 || cmbsel.SelectedIndex == 10)
                {
                    cmbArea.Visible = false;
                    btnCheckMovie.Enabled = true;
                    btnUpdate.Enabled = true;
                    btnDelMovie.Enabled = true;
                    btnAdd.Enabled = true;
                    btnDelInfo.Enabled = true;
                    btnReJoinInfo.Enabled = false;
                    btnTuiJian.Enabled = true;
                    btnQuXiao.Enabled = false;
                    btnReJoinTask.Enabled = false;
                    tsmiModifyTags.Enabled = true;
                }
                else if (cmbsel.SelectedIndex == 3)
                {
                    // The area search (3) shows cmbArea over txtSel, which sits at almost the same
                    // position and size. Only two menu items change here; the rest keep whatever
                    // state the previous search left.
                    cmbArea.Visible = true;
                    btnReJoinTask.Enabled = false;
                    tsmiModifyTags.Enabled = true;
                }
                else if (cmbsel.SelectedIndex == 5)
                {
                    // Recommended list (5): recommending again is turned off and cancelling a
                    // recommendation is turned on, with the normal edit and delete actions kept.
                    cmbArea.Visible = false;
                    btnTuiJian.Enabled = false;
                    btnQuXiao.Enabled = true;
                    btnReJoinInfo.Enabled = false;
                    btnCheckMovie.Enabled = true;
                    btnUpdate.Enabled = true;
                    btnDelMovie.Enabled = true;
                    btnAdd.Enabled = true;
                    btnDelInfo.Enabled = true;
                    btnReJoinTask.Enabled = false;
                    tsmiModifyTags.Enabled = true;
                }
                else if (cmbsel.SelectedIndex == 6)
                {
                    // Deleted records (6): restore through btnReJoinInfo becomes available
                    // alongside the normal actions, and recommending stays possible.
                    cmbArea.Visible = false;
                    btnTuiJian.Enabled = true;
                    btnQuXiao.Enabled = false;
                    btnReJoinInfo.Enabled = true;
                    btnCheckMovie.Enabled = true;
                    btnUpdate.Enabled = true;
                    btnDelMovie.Enabled = true;
                    btnAdd.Enabled = true;
                    btnDelInfo.Enabled = true;
                    btnReJoinTask.Enabled = false;
                    tsmiModifyTags.Enabled = true;
                }
                else if (cmbsel.SelectedIndex == 7||cmbsel.SelectedIndex==11)
                {
                    // Deleted downloads (7) and never-download records (11) are read from
                    // downloadnew rather than movie, so only re-queueing is enabled. The view,
                    // edit, tag, delete and recommendation actions are turned off.
                    cmbArea.Visible = false;
                    btnCheckMovie.Enabled = false;
                    btnUpdate.Enabled = false;
                    btnDelMovie.Enabled = false;
                    btnAdd.Enabled = false;
                    btnDelInfo.Enabled = false;
                    btnReJoinInfo.Enabled = false;
                    btnTuiJian.Enabled = false;
                    btnQuXiao.Enabled = false;
                    btnReJoinTask.Enabled = true;
                    tsmiModifyTags.Enabled = false;
                }
            }
            catch (Exception err)
            {
                StreamWriter sr = File.AppendText("SelMovie.cs.log");
                sr.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs23sdf4sdfd3s3423423df2assdfwdf23423234f");
                sr.Flush();
                sr.Close();
            }
            // pageCurrent is reset first because Bind keeps any page above 1. Without this reset,
            // a new search would open the old page number on the new result set.
            pageCurrent = 1;
            Bind_ds();
            // Rebuilds the Go drop-down with one entry per page, using the pageCount that Bind_ds
            // left. For 31 rows the entries are 1, 2 and 3.
            comboBoxPage.Text = "1";
            comboBoxPage.Items.Clear();
            for (int i = 0; i < pageCount; i++)
            {
                comboBoxPage.Items.Add(i + 1);
            }
        }

        //查询数据库
        protected void Bind_ds()
        {
            // Builds one SQL string from cmbsel, txtSel, cmbClass and cmbArea and passes it to
            // Bind, or to BindGQ for duplicates. Any exception is appended to SelMovie.cs.log and
            // the grid keeps its previous contents.
            try
            {
                int index = 0;
                string sql = "";

                try
                {
                    // The class filter uses the list position, not SelectedValue. Position 0 means
                    // no filter, 15 stands for the class set 1 to 9 plus 16, and any other
                    // position is compared with MovieClassID directly. That comparison holds only
                    // while BindCmbClass loads classes whose ids equal their positions.
                    index = cmbClass.SelectedIndex;
                }
                catch
                { }
                // With no condition chosen, the method returns before any query runs. The caller
                // still clears the page drop-down and rebuilds it from the old pageCount.
                if (cmbsel.SelectedIndex == -1)
                {
                    MessageBox.Show("请您选择查询条件！！！", "提示");
                    return;
                }
                // The no-picture (8) and no-actor (9) views ignore both the search text and the
                // class filter. They find placard paths containing nopicture.jpg and player fields
                // equal to the literal 无.
                if (cmbsel.SelectedIndex == 8 || cmbsel.SelectedIndex == 9)
                {
                    if (cmbsel.SelectedIndex == 8)
                    {
                        sql = "select a.MovieID,a.MovieName,b.MovieClassName,a.MovieJoinTime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=0 and b.MovieClassID=a.MovieClassID and a.movieareaid=c.movieareaid and MoviePlacard like  '%nopicture.jpg%'";
                    }
                    else
                    {
                        sql = "select a.MovieID,a.MovieName,b.MovieClassName,a.MovieJoinTime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=0 and b.MovieClassID=a.MovieClassID and a.movieareaid=c.movieareaid and MoviePlayer='无'";
                    }
                }
                else
                {
                    //电影名称.
                    if (cmbsel.SelectedIndex == 0)
                    {
                        // An empty text box returns every non-deleted movie. Otherwise the text
                        // goes through MySqlHelper.EscapeString into a LIKE '%…%' pattern, so
                        // typing abc finds any name containing abc.
                        if (txtSel.Text == "")
                        {
                            sql = "select a.MovieID,a.MovieName,b.MovieClassName,a.MovieJoinTime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=0 and b.MovieClassID=a.MovieClassID and a.movieareaid=c.movieareaid";
                        }
                        else
                        {
                            sql = "select a.MovieID,a.MovieName,b.MovieClassName,a.MovieJoinTime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=0 and b.MovieClassID=a.MovieClassID and a.movieareaid=c.movieareaid and a.MovieName like '%" + MySqlHelper.EscapeString(txtSel.Text) + "%'";
                        }
                    }
                    //演员
                    else if (cmbsel.SelectedIndex == 1)
                    {
                        if (txtSel.Text == "")
                        {
                            sql = "select a.MovieID,a.MovieName,b.MovieClassName,a.MovieJoinTime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=0 and b.MovieClassID=a.MovieClassID and a.movieareaid=c.movieareaid";
                        }
                        else
                        {
                            sql = "select a.movieid,a.moviename,b.movieclassname,a.moviejointime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=0 and b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid and a.MoviePlayer like '%" + MySqlHelper.EscapeString(txtSel.Text) + "%'";
                        }
                    }
                    //导演
                    else if (cmbsel.SelectedIndex == 2)
                    {
                        if (txtSel.Text == "")
                        {
                            sql = "select a.MovieID,a.MovieName,b.MovieClassName,a.MovieJoinTime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=0 and b.MovieClassID=a.MovieClassID and a.movieareaid=c.movieareaid";
                        }
                        else
                        {
                            sql = "select a.movieid,a.moviename,b.movieclassname,a.moviejointime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=0 and b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid and a.MovieDirector like '%" + MySqlHelper.EscapeString(txtSel.Text) + "%'";
                        }
                    }
                    //地区
                    else if (cmbsel.SelectedIndex == 3)
                    {
                        // Area position 0 lists every area. Any other choice appends
                        // cmbArea.SelectedValue as an unquoted number; that value is the
                        // MovieAreaid column set as ValueMember in BindCmbArea.
                        if (cmbArea.SelectedIndex == 0)
                        {
                            sql = "select a.MovieID,a.MovieName,b.MovieClassName,a.MovieJoinTime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=0 and b.MovieClassID=a.MovieClassID and a.movieareaid=c.movieareaid";
                        }
                        else
                        {
                            sql = "select a.movieid,a.moviename,b.movieclassname,a.moviejointime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=0 and b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid and a.movieareaid =" + cmbArea.SelectedValue;
                        }
                    }
                    //年代
                    else if (cmbsel.SelectedIndex == 4)
                    {
                        if (txtSel.Text == "")
                        {
                            sql = "select a.MovieID,a.MovieName,b.MovieClassName,a.MovieJoinTime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=0 and b.MovieClassID=a.MovieClassID and a.movieareaid=c.movieareaid";
                        }
                        else
                        {
                            // Year is matched with equality, not LIKE, so the text must equal the
                            // stored MovieAge value exactly.
                            sql = "select a.movieid,a.moviename,b.movieclassname,a.moviejointime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=0 and b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid and a.MovieAge='" + MySqlHelper.EscapeString(txtSel.Text) + "'";
                        }
                    }
                    //推荐影片
                    else if (cmbsel.SelectedIndex == 5)
                    {
                        if (txtSel.Text == "")
                        {
                            // The recommended view adds Recommended=1 to the live-row conditions;
                            // search text, if given, filters by name.
                            sql = "select a.movieid,a.moviename,b.movieclassname,a.moviejointime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.Recommended=1 and a.isdelete=0 and b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid";
                        }
                        else
                        {
                            sql = "select a.movieid,a.moviename,b.movieclassname,a.moviejointime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.Recommended=1 and a.isdelete=0 and b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid and a.MovieName like '%" + MySqlHelper.EscapeString(txtSel.Text) + "%'";
                        }
                    }
                    //已删除片子
                    else if (cmbsel.SelectedIndex == 6)
                    {
                        if (txtSel.Text == "")
                        {
                            // The deleted view selects isdelete=1 instead of 0, which is the flag
                            // that delMovie and delMovieInfo_No set.
                            sql = "select a.movieid,a.moviename,b.movieclassname,a.moviejointime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=1 and b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid";
                        }
                        else
                        {
                            sql = "select a.movieid,a.moviename,b.movieclassname,a.moviejointime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=1 and b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid and a.MovieName like '%" + MySqlHelper.EscapeString(txtSel.Text) + "%'";
                        }
                    }
                    //找不到下载的数据
                    else if (cmbsel.SelectedIndex == 7)
                    {
                        // For the download views the class clause is collected in strClass here,
                        // because the shared class block below skips 7 and 11. It is appended
                        // after the name filter.
                        string strClass = "";
                        if (index > 0)
                        {
                            if (index == 15)
                            {
                                strClass += " and a.MovieClassID in (1,2,3,4,5,6,7,8,9,16) ";
                            }
                            else
                            {
                                strClass += " and a.MovieClassID='" + index + "'";
                            }
                        }
                        if (txtSel.Text == "")
                        {
                            // Rows come from downloadnew with state='3'. TaskJoinTime is aliased
                            // to moviejointime so the grid's movietime column, bound to that name,
                            // shows it. DISTINCT applies to the whole selected row, so only rows
                            // identical in every listed column collapse.
                            sql = "select distinct(a.movieid) as movieid,a.moviename,b.movieclassname,a.TaskJoinTime as moviejointime,c.MovieAreaName,a.MovieAge,a.MoviePlayer from downloadnew a,movieclass b,moviearea c where b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid and state='3' " + strClass.ToString() + " ";
                        }
                        else
                        {
                            sql = "select distinct(a.movieid) as movieid,a.moviename,b.movieclassname,a.TaskJoinTime as moviejointime,c.MovieAreaName,a.MovieAge,a.MoviePlayer from downloadnew a,movieclass b,moviearea c where b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid and state='3' and a.MovieName like '%" + MySqlHelper.EscapeString(txtSel.Text) + "%' " + strClass.ToString() + " ";
                        }
                    }
                    //永不下载影片
                    else if (cmbsel.SelectedIndex == 11)
                    {
                        string strClass = "";
                        if (index > 0)
                        {
                            if (index == 15)
                            {
                                strClass += " and a.MovieClassID in (1,2,3,4,5,6,7,8,9,16) ";
                            }
                            else
                            {
                                strClass += " and a.MovieClassID='" + index + "'";
                            }
                        }
                        if (txtSel.Text == "")
                        {
                            // Never-download records join downloadext on movieid and keep only
                            // NotDownload=3, with the same alias and class clause as view 7.
                            sql = "select distinct(a.movieid) as movieid,a.moviename,b.movieclassname,a.TaskJoinTime as moviejointime,c.MovieAreaName,a.MovieAge,a.MoviePlayer from downloadnew a,movieclass b,moviearea c,downloadext e where a.movieid=e.movieid and e.NotDownload=3 and b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid " + strClass.ToString() + " ";
                        }
                        else
                        {
                            sql = "select distinct(a.movieid) as movieid,a.moviename,b.movieclassname,a.TaskJoinTime as moviejointime,c.MovieAreaName,a.MovieAge,a.MoviePlayer from downloadnew a,movieclass b,moviearea c,downloadext e where a.movieid=e.movieid and e.NotDownload=3 and b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid and a.MovieName like '%" + MySqlHelper.EscapeString(txtSel.Text) + "%' " + strClass.ToString() + " ";
                        }
                    }
                    // Every other view gets the class filter here, including the duplicate view,
                    // whose string is discarded later. Example: class position 3 with text abc
                    // under the name view ends in like '%abc%' and a.MovieClassID='3'.
                    if (cmbsel.SelectedIndex != 7 && cmbsel.SelectedIndex != 11)
                    {
                        if (index > 0)
                        {
                            if (index == 15)
                            {
                                sql += " and a.MovieClassID in (1,2,3,4,5,6,7,8,9,16) ";
                            }
                            else
                            {
                                sql += " and a.MovieClassID='" + index + "'";
                            }
                        }
                    }
                }
                if (cmbsel.SelectedIndex != 7 && cmbsel.SelectedIndex != 11)
                {
                    // Views over the movie table sort newest first on the qualified
                    // a.MovieJoinTime.
                    sql += " order by a.MovieJoinTime desc";
                }
                else
                {
                    // Download views sort on the unqualified name, which MySQL can resolve to the
                    // moviejointime alias given to TaskJoinTime in the select list.
                    sql += " order by MovieJoinTime desc";
                }

                // The duplicate view (10) replaces the built string with every live movie ordered
                // by name and lets BindGQ find the pairs in memory. The class filter and search
                // text therefore have no effect there.
                if (cmbsel.SelectedIndex != 10)
                {
                    Bind(sql);
                }
                else
                {
                    sql = "select a.MovieID,a.MovieName,b.MovieClassName,a.MovieJoinTime,a.FilePath,c.MovieAreaName,a.MovieAge,a.MoviePlacard,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=0 and b.MovieClassID=a.MovieClassID and a.movieareaid=c.movieareaid order by moviename";
                    BindGQ(sql);
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = System.IO.File.AppendText("SelMovie.cs.log"))
                {                                    
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4sdfd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }

        }
        /// <summary>
        /// 找到重复的影片
        /// </summary>
        /// <param name="str"></param>
        private void BindGQ(string str)
        {
            // Runs the query, then keeps only base titles that also exist in a tagged HD or
            // early-release form, together with those tagged rows. That reduced table becomes the
            // list that is paged.
            try
            {
                // The query is stored before the table swap, so a later re-run through Bind
                // applies the swap again for the current source.
                _lastSql = str;
                ds.Clear();
                // The second source (cmbLanbeDex position 1) reads the _m tables. The Replace
                // needs the exact text 'from movie a,' with single spaces, so a query spelled any
                // other way stays on the first source's tables.
                if (cmbLanbeDex.SelectedIndex == 1)
                {
                    str = str.Replace("from movie a,", "from movie_m a,");
                    str = str.Replace("from downloadnew a,", "from downloadnew_m a,");
                }
                // MySqlHelper.ExecuteDataset opens a connection from the connection string for
                // this one call and returns the rows in a new DataSet.
                ds = MySqlHelper.ExecuteDataset(connectionString, str);

                DataTable dt1 = ds.Tables[0];
                // dtInfo starts as an empty copy of the result's columns, so only the duplicate
                // groups chosen below are paged.
                dtInfo = dt1.Clone();
                string oneName = "";
                string oneNameAll = "";
                DataRow[] drData;

                //查找带高清版的影片拿到该条信息
                DataRow[] dr = dt1.Select("moviename like '%(高清版)' or moviename like '%（高清版）' or moviename like '%(抢先版)' or moviename like '%（抢先版）' ");
                foreach (DataRow dd in dr)
                {
                    oneNameAll = dd["moviename"].ToString();
                    // Strips every tag and any trailing spaces to get the base title, so 'Foo
                    // (高清版)' becomes 'Foo'.
                    oneName = dd["moviename"].ToString().Replace("(高清版)", "").Replace("（高清版）", "").Replace("(抢先版)", "").Replace("（抢先版）", "").TrimEnd();
                    // Exact-name match on the base title. If no untagged row exists, the tagged
                    // row is not taken into dtInfo.
                    drData = dt1.Select("moviename='" + oneName + "'");
                    //如果原始片子也在该记录集中则进行新的拆分数据行,将高清版分离出来
                    if (drData.Length > 0)
                    {
                        //判断结果集
                        if (dtInfo.Select("moviename='" + oneNameAll + "'").Length == 0)
                        {
                            foreach (DataRow ddg in drData)
                            {
                                dtInfo.ImportRow(ddg);
                            }
                            dtInfo.ImportRow(dd);
                        }
                        else
                        {
                            dtInfo.ImportRow(dd);
                        }
                    }
                }

                if (dtInfo.Rows.Count > 0)
                {
                    // A page above 1 is kept and clamped by InitDataSet(int); otherwise the first
                    // page is shown.
                    if (pageCurrent > 1)
                    {
                        InitDataSet(pageCurrent);
                    }
                    else
                    {
                        InitDataSet();
                    }
                    btnNext.Enabled = true;
                    btnBack.Enabled = true;
                }
                else
                {
                    // On an empty result the grid is bound to the emptied dtInfo, the labels show
                    // 0/0 and zero records, and both paging buttons are turned off.
                    ds.Clear();
                    dtInfo.Clear();
                    btnBack.Enabled = false;
                    btnNext.Enabled = false;
                    dgwSelMovie.DataSource = dtInfo;
                    lblPageCount.Text = "当前页：0/0";
                    lblCurrentPage.Text = "共有0条记录";
                    comboBoxPage.Text = "0";
                }
                // The search box is cleared after each query, so repeating a search without
                // retyping runs it unfiltered.
                txtSel.Text = "";
            }
            catch (Exception err)
            {
                StreamWriter sr = File.AppendText("SelMovie.cs.log");
                sr.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs23sdf4sdfd3sdf2asssdfsdfdfwdf23423234f");
                sr.Flush();
                sr.Close();
            }
        }

        //查询
        private void Bind(string str)
        {
            // Runs a query and pages its rows. The search, the time search and the refresh after
            // restoring records all go through here.
            try
            {
                _lastSql = str;

                ds.Clear();
                // Same table swap as in BindGQ, for downloadnew as well, so callers can write
                // their queries against the first source's table names.
                if (cmbLanbeDex.SelectedIndex == 1)
                {
                    str = str.Replace("from movie a,", "from movie_m a,");
                    str = str.Replace("from downloadnew a,", "from downloadnew_m a,");
                }
                ds = MySqlHelper.ExecuteDataset(connectionString, str);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // dtInfo now shares the table held by ds rather than a copy. The ds.Clear() at
                    // the start of the next call therefore also empties the current dtInfo.
                    dtInfo = ds.Tables[0];

                    // Keeps the page across refreshes. Example: on page 3 with a refresh that
                    // leaves 20 rows, InitDataSet(3) clamps to page 2.
                    if (pageCurrent > 1)
                    {
                        InitDataSet(pageCurrent);
                    }
                    else
                    {
                        InitDataSet();
                    }
                    btnNext.Enabled = true;
                    btnBack.Enabled = true;
                }
                else
                {
                    ds.Clear();
                    dtInfo.Clear();
                    btnBack.Enabled = false;
                    btnNext.Enabled = false;
                    dgwSelMovie.DataSource = dtInfo;
                    // As in LoadData, lblPageCount receives the current-page text and
                    // lblCurrentPage the record count.
                    lblPageCount.Text = "当前页：0/0";
                    lblCurrentPage.Text = "共有0条记录";
                    comboBoxPage.Text = "0";
                }
                txtSel.Text = "";
            }
            catch (Exception err)
            {
                using (StreamWriter sw = System.IO.File.AppendText("SelMovie.cs.log"))
                {
                   sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs23sdf4sdfd3sdf2asssdfsdfdfwdf23423234f");
                   sw.Flush();
                   sw.Close();
                }               
            }
        }

        //带参数 每一页显示的记录数
        private void InitDataSet(int num)
        {
            // Recomputes page size and page count from dtInfo, then shows page num, clamped to the
            // last page.
            try
            {
                pageSize = 15;
                nMax = dtInfo.Rows.Count;
                // Ceiling division: 31 rows give 31/15 = 2 with remainder 1, so pageCount becomes
                // 3. Thirty rows give exactly 2 pages, and 0 rows give 0.
                pageCount = nMax / pageSize;
                if ((nMax % pageSize) > 0)
                    pageCount++;

                // Only the upper bound is clamped. A page of 0 or below yields a negative start
                // row, which LoadData skips, leaving an empty grid.
                if (num > pageCount)
                {
                    num = pageCount;
                    comboBoxPage.Text = Convert.ToString(num);
                }

                pageCurrent = num;
                // Start row of the page: page 2 starts at row 2*15-15 = 15. Inside this method the
                // parameter num hides the field of the same name.
                nCurrent = num * pageSize - pageSize;

                LoadData();
            }
            catch (Exception err)
            {
                using (StreamWriter sr = File.AppendText("MovieView.cs.log"))
                {
                    sr.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we324123412342341234ffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    sr.Flush();
                    sr.Close();
                }
            }
        }

        //每一页显示的记录数
        private void InitDataSet()
        {
            // Same page arithmetic as the overload that takes a page, but always opens page 1,
            // starting at row 0.
            try
            {
                pageSize = 15;
                nMax = dtInfo.Rows.Count;
                pageCount = nMax / pageSize;
                if ((nMax % pageSize) > 0)
                    pageCount++;

                pageCurrent = 1;
                nCurrent = 0;
                LoadData();
            }
            catch (Exception err)
            {
                using (StreamWriter sr = File.AppendText("SelMovie.cs.log"))
                {
                    sr.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs23sdf4sdfd3sdf2assdfwdf23423234324sdf234f");
                    sr.Flush();
                    sr.Close();
                }
            }
        }

        //遍历整个每一页
        private void LoadData()
        {
            // Copies the rows from nCurrent up to the page end from dtInfo into a new table and
            // binds the grid to it, so the grid only ever holds one page.
            try
            {
                int row = 0;
                int rowCount = 0;
                DataTable dst = dtInfo.Clone();
                // The end index is exclusive: the last page ends at nMax and every other page at
                // pageSize*pageCurrent. With 31 rows, page 3 copies only row 30 and page 2 copies
                // rows 15 to 29.
                if (pageCurrent == pageCount)
                    rowCount = nMax;
                else
                    rowCount = pageSize * pageCurrent;
                row = nCurrent;
                // lblPageCount shows 当前页 (current page) as n/pageCount, and lblCurrentPage shows
                // the total record count.
                lblPageCount.Text = "当前页：" + Convert.ToString(pageCurrent) + "/" + pageCount;
                lblCurrentPage.Text = "共有" + nMax + "条记录";

                // A negative start, from a page number of 0 or less, leaves the copy empty instead
                // of indexing outside dtInfo.
                if (row >= 0)
                {
                    for (int i = row; i < rowCount; i++)
                    {
                        // ImportRow copies each row into dst, so changes made in the grid do not
                        // reach dtInfo. nCurrent ends at the end index, but Back and Next
                        // recompute it before they use it.
                        dst.ImportRow(dtInfo.Rows[i]);
                        nCurrent++;
                    }
                }
                this.dgwSelMovie.DataSource = dst.DefaultView;
            }
            catch (Exception err)
            {
                using (StreamWriter sw = File.AppendText("SelMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs23sdf4sdfd3sdf2assdfw34sdf234df23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        //显示前一页
        private void Back()
        {
            try
            {
                // Steps back one page. On page 1 the decrement is undone and nothing reloads, so
                // the grid keeps its content.
                pageCurrent--;
                if (pageCurrent <= 0)
                {
                    pageCurrent++;
                    return;
                }

                // Page n starts at row 15*(n-1), so going back from page 3 to page 2 starts at row
                // 15.
                nCurrent = pageSize * (pageCurrent - 1);
                LoadData();
                // Keeps the Go drop-down showing the page that is now displayed.
                comboBoxPage.Text = Convert.ToString(pageCurrent);
            }
            catch (Exception err)
            {
                using (StreamWriter sw = File.AppendText("SelMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs23sdf4sdfd3sdf2assdfwdf23434sdfsdf23234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        //显示下一页
        private void Next()
        {
            try
            {
                // Forward counterpart of Back: past pageCount the increment is undone. With an
                // empty result pageCount is 0, so every press returns here.
                pageCurrent++;
                if (pageCurrent > pageCount)
                {
                    pageCurrent--;
                    return;
                }
                nCurrent = pageSize * (pageCurrent - 1);
                LoadData();
                comboBoxPage.Text = Convert.ToString(pageCurrent);
            }
            catch (Exception err)
            {
                using (StreamWriter sw = File.AppendText("SelMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs23sdf4sdfd3sdf2assdfwdf234234sdf323234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        //查询地区
        private void BindCmbArea()
        {
            try
            {
                // Loads areas with id below 15 in id order. The area query in Bind_ds treats
                // position 0 as all areas and otherwise uses the selected row's MovieAreaid.
                string sqlArea = "select * from moviearea where movieareaid<15 order by movieareaid";
                DataSet dsArea = MySqlHelper.ExecuteDataset(connectionString, sqlArea);
                cmbArea.DataSource = dsArea.Tables[0].DefaultView;
                cmbArea.ValueMember = "MovieAreaid";
                cmbArea.DisplayMember = "MovieAreaName";
                cmbArea.SelectedItem = 0;
            }
            catch (Exception err)
            {
                using (StreamWriter sw = File.AppendText("SelMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs23sdf4sdfd3sdf2assdfwdf2234sdf3423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        //查询类别
        private void BindCmbClass()
        {
            try
            {
                // Loads classes with id below 16, ordered by id. Bind_ds and btnReJoinTask_Click
                // depend on this order because they use the list position as the class id.
                string sqlClass = "select * from movieclass where movieclassid<16 order by movieclassid";
                DataSet dsClass = MySqlHelper.ExecuteDataset(connectionString, sqlClass);
                cmbClass.DataSource = dsClass.Tables[0].DefaultView;
                cmbClass.ValueMember = "movieclassid";
                cmbClass.DisplayMember = "movieclassname";
                cmbClass.SelectedItem = 0;
            }
            catch (Exception err)
            {
                using (StreamWriter sw = File.AppendText("SelMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs2dfdfwdf2234sdf3423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        //选中地区
        private void cmbArea_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        //在表格的单元格中双击鼠标事件，弹出影片的标签控件
        private void dgwSelMovie_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // RowIndex -1 is the column header, so double-clicking the header does nothing.
                if (e.RowIndex != -1)
                {
                    string sMovieID = dgwSelMovie[0, e.RowIndex].Value.ToString();
                    LookMovieInfo v = new LookMovieInfo(sMovieID);
                    // The viewer is modal, so this handler does not return until it is closed.
                    v.ShowDialog();
                }
            }
            catch (Exception err)
            {
                using (StreamWriter sw = File.AppendText("SelMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs23sdf4sdfd3sdf2assdfwdf2342323342342344f");
                    sw.Flush();
                    sw.Close();
                }

            }
        }

        //下一页
        private void btnNext_Click(object sender, EventArgs e)
        {
            Next();
        }

        //返回前一页
        private void btnBack_Click(object sender, EventArgs e)
        {
            Back();
        }

        //下载缩略图
        public static Boolean DownloadPic(String id, String connectionString)
        {
            // Fetches a cover image for a movie id over .NET Remoting and saves it as
            // <website>\FastMovieWebSite\pic\<id>.jpg. It then points movie.MoviePlacard at the
            // saved file.
            try
            {
                String savepath = MhPublic.GetWebSitePath() + "\\FastMovieWebSite\\pic\\" + id + ".jpg";
                // Windows paths are case-insensitive, so the check for 'pic' and the creation of
                // 'Pic' refer to the same folder.
                if (!Directory.Exists(MhPublic.GetWebSitePath() + "\\FastMovieWebSite\\pic"))
                {
                    Directory.CreateDirectory(MhPublic.GetWebSitePath() + "\\FastMovieWebSite\\Pic");
                }

                // An existing image counts as success: the method returns true without the remote
                // call or the database update.
                if (!File.Exists(savepath))
                {
                    // Activator.GetObject only returns a proxy for the Hello object at the tcpUrld
                    // address. The call to GetFileImaged is the step that goes over the network.
                    Hello t = Activator.GetObject(typeof(Obdeza.Remoting.Hello), tcpUrld) as Obdeza.Remoting.Hello;

                    byte[] b = t.GetFileImaged(id);
                    t = null;
                    // Null and zero-length replies both return false and leave the database
                    // unchanged.
                    if (b == null)
                    {
                        return false;
                    }
                    if (b.Length > 0)
                    {
                        // FileMode.Create creates the file, or truncates one that appeared after
                        // the existence check.
                        FileStream fs = new FileStream(savepath, FileMode.Create);
                        try
                        {
                            fs.Write(b, 0, b.Length);
                            fs.Flush();
                            fs.Close();
                        }
                        finally
                        {
                            if (fs != null) fs.Dispose();
                        }

                        // The parameters use the ?Name syntax of MySql.Data, so the saved path and
                        // the id are sent as values, not written into the SQL text.
                        MySqlParameter[] parameters = {
                                                      new MySqlParameter("MoviePlacard", MySqlDbType.VarChar),
                                                      new MySqlParameter("MovieID", MySqlDbType.VarChar)};
                        parameters[0].Value = savepath;
                        parameters[1].Value = id;
                        MySqlHelper.ExecuteNonQuery(connectionString, "update movie set MoviePlacard = ?MoviePlacard where MovieID=?MovieID", parameters);
                        return true;
                    }
                    return false;
                }
                return true;
            }
            catch (Exception err)
            {
                // Exceptions go back to the caller; CheckPic is the caller that records them.
                throw err;
            }

        }

        //下载缩略图
        public static Boolean DownloadPicPhone(String id, String connectionString)
        {
            // Same steps as DownloadPic, with the same folder and the same remote call, but the
            // placard path is written to movie_m.
            try
            {
                String savepath = MhPublic.GetWebSitePath() + "\\FastMovieWebSite\\pic\\" + id + ".jpg";
                if (!Directory.Exists(MhPublic.GetWebSitePath() + "\\FastMovieWebSite\\pic"))
                {
                    Directory.CreateDirectory(MhPublic.GetWebSitePath() + "\\FastMovieWebSite\\Pic");
                }

                if (!File.Exists(savepath))
                {
                    Hello t = Activator.GetObject(typeof(Obdeza.Remoting.Hello), tcpUrld) as Obdeza.Remoting.Hello;

                    byte[] b = t.GetFileImaged(id);
                    t = null;
                    if (b == null)
                    {
                        return false;
                    }
                    if (b.Length > 0)
                    {
                        FileStream fs = new FileStream(savepath, FileMode.Create);
                        try
                        {
                            fs.Write(b, 0, b.Length);
                            fs.Flush();
                            fs.Close();
                        }
                        finally
                        {
                            if (fs != null) fs.Dispose();
                        }

                        MySqlParameter[] parameters = {
                                                      new MySqlParameter("MoviePlacard", MySqlDbType.VarChar),
                                                      new MySqlParameter("MovieID", MySqlDbType.VarChar)};
                        parameters[0].Value = savepath;
                        parameters[1].Value = id;
                        MySqlHelper.ExecuteNonQuery(connectionString, "update movie_m set MoviePlacard = ?MoviePlacard where MovieID=?MovieID", parameters);
                        return true;
                    }
                    return false;
                }
                return true;
            }
            catch (Exception err)
            {
                throw err;
            }

        }

        //推荐影片按钮推荐影片
        private void btnTuiJian_Click(object sender, EventArgs e)
        {
            // After a yes/no confirmation, marks each selected row as recommended in both movie
            // and movie_m, whatever cmbLanbeDex shows.
            try
            {
                if (dgwSelMovie.SelectedRows.Count > 0)
                {
                    if (System.Windows.Forms.MessageBox.Show("您是否要推荐所选的影片?", "提示", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
                    {
                        foreach(DataGridViewRow row in dgwSelMovie.SelectedRows)
                        {
                            // A new parameter array is built for each row and shared by that row's
                            // two updates.
                            MySqlParameter[] parameters = {
                                          new MySqlParameter("MovieID", MySqlDbType.VarChar)};
                            try
                            {
                                parameters[0].Value = row.Cells[this.movieid.Index].Value.ToString();
                                // isdelete=0 is set as well, so recommending a row from the
                                // deleted view also restores it.
                                MySqlHelper.ExecuteNonQuery(connectionString, "update movie set Recommended = 1,isdelete=0 where MovieID = ?MovieID", parameters);
                                MySqlHelper.ExecuteNonQuery(connectionString, "update movie_m set Recommended = 1,isdelete=0 where MovieID = ?MovieID", parameters);
                            }
                            catch
                            { }
                        
                        }
                        // Failures on single rows are swallowed by the inner catch, so this
                        // message appears once the loop ends, however many updates succeeded. The
                        // grid is not refreshed here.
                        System.Windows.Forms.MessageBox.Show("推荐成功！");
                       
                    }
                }
            }
            catch (Exception err)            
            {
                using (StreamWriter sw = File.AppendText("SelMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs23sdf4sdfd3sdf2assdfwdf223423sdf3423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        //选中类别
        private void cmbsel_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Only the area condition needs cmbArea. Because it is drawn over txtSel, showing
                // it hides the text box and hiding it reveals the box again.
                if (cmbsel.SelectedIndex == 3)
                {
                    cmbArea.Visible = true;
                }
                else
                {
                    cmbArea.Visible = false;
                }
            }
            catch (Exception err)
            {
                using (StreamWriter sw = File.AppendText("SelMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs23sdf4sdfd3s3423423df2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        //取消影片推荐
        private void btnQuXiao_Click(object sender, EventArgs e)
        {
            // Clears Recommended in both movie and movie_m for the selected rows after
            // confirmation. It then reruns the current query.
            try
            {
                if (dgwSelMovie.SelectedRows.Count > 0)
                {
                    if (System.Windows.Forms.MessageBox.Show("您是否要取消所选影片的推荐?", "提示", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
                    {
                        foreach (DataGridViewRow row in dgwSelMovie.SelectedRows)
                        {
                            MySqlParameter[] parameters = {
                                          new MySqlParameter("MovieID", MySqlDbType.VarChar)};

                            try
                            {
                                parameters[0].Value = row.Cells[this.movieid.Index].Value.ToString();
                                MySqlHelper.ExecuteNonQuery(connectionString, "update movie set Recommended = 0 where MovieID = ?MovieID", parameters);
                                MySqlHelper.ExecuteNonQuery(connectionString, "update movie_m set Recommended = 0 where MovieID = ?MovieID", parameters);
                            }
                            catch
                            {
                                 
                            }
                        }
                        System.Windows.Forms.MessageBox.Show("取消推荐成功！");
                    }
                }
                // The refresh also runs when the user answers no or when nothing is selected.
                Bind_ds();
            }
            catch (Exception err)
            {
                using (StreamWriter sw = File.AppendText("SelMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs23sdf4sdfd3sdf2assdfwdf234342sdf23234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        //重置影片
        private void btnReJoin_Click(object sender, EventArgs e)
        {
            try
            {
                if (cmbsel.SelectedIndex == 6)
                {
                    //已删除影片
                    for (int i = 0; i < dgwSelMovie.Rows.Count; i++)
                    {
                        if (dgwSelMovie.Rows[i].Selected)
                        {
                            string movieID = dgwSelMovie.Rows[i].Cells["movieid"].Value.ToString();
                            string sql = "update  movie set isdelete=0 where movieid='" + MySqlHelper.EscapeString(movieID) + "'";
                            MySqlHelper.ExecuteNonQuery(connectionString, sql);
                        }
                    }

                    string str = "select a.movieid,a.moviename,b.movieclassname,a.moviejointime,a.FilePath,a.MoviePlacard,c.MovieAreaName,a.MovieAge,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=1 and b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid";
                    Bind(str);
                }
                else if (cmbsel.SelectedIndex == 7)
                {
                    //没有找到的影片
                    for (int i = 0; i < dgwSelMovie.Rows.Count; i++)
                    {
                        if (dgwSelMovie.Rows[i].Selected)
                        {
                            string movieID = dgwSelMovie.Rows[i].Cells["movieid"].Value.ToString();
                            string sql = "update  downloadnew set state='0',IfPause='6' where movieid='" + MySqlHelper.EscapeString(movieID) + "'";
                            MySqlHelper.ExecuteNonQuery(connectionString, sql);
                        }
                    }
                    string str = "select a.id as movieid,a.moviename,b.movieclassname,a.TaskJoinTime,a.FilePath,a.MoviePlacard,c.MovieAreaName,a.MovieAge,a.MoviePlayer from movie a,movieclass b,moviearea c where b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid and a.state='3'";
                    Bind(str);
                }
            }
            catch (Exception err)
            {
                using (StreamWriter sw = File.AppendText("SelMovie.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "wefs23sdf4sdfd3sdf234234232assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        //时间查询
        private void butTime_Click(object sender, EventArgs e)
        {
            // A time search does not depend on the cmbsel condition, so the three actions tied to
            // the recommended and deleted lists are turned off.
            btnQuXiao.Enabled = false;
            btnReJoinInfo.Enabled = false;
            btnTuiJian.Enabled = false;
            // The range runs from midnight of the start day to midnight after the end day, so
            // picking the same day in both pickers covers that whole day. DateTime.ToString()
            // formats in the current culture, and MySQL compares that text with moviejointime.
            string start = dtpStart.Value.Date.ToString();
            string end = dtpEnd.Value.Date.AddDays(1).ToString();
            // This query has neither the isdelete condition nor the class condition, so deleted
            // records inside the range are listed too. Bind keeps the current page number,
            // clamped, instead of returning to page 1, and the drop-down list is not rebuilt.
            string str = "select a.movieid,a.moviename,b.movieclassname,a.moviejointime,a.FilePath,a.MoviePlacard,c.MovieAreaName,a.MovieAge,a.MoviePlayer from movie a,movieclass b,moviearea c where a.moviejointime>='" + start
                + "' and a.moviejointime<='" + end + "' and b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid";
            Bind(str);
        }

        //转页数
        private void btnGo_Click(object sender, EventArgs e)
        {
            try
            {
                // Text that is not a whole number throws, and the error is logged to
                // MovieView.cs.log. A number above the page count is clamped by InitDataSet.
                int page = Convert.ToInt32(this.comboBoxPage.Text);

                InitDataSet(page);
            }
            catch (Exception err)
            {
                using (StreamWriter sr = File.AppendText("MovieView.cs.log"))
                {
                    sr.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "23423sdfwe223423241sdfsdf23423412434341234ffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    sr.Flush();
                    sr.Close();
                }
            }
        }

        private void butViewAll_Click(object sender, EventArgs e)
        {
            try
            {
                string aa = "ALTER TABLE `netclientdb`.`information` ADD COLUMN `View` INT(1) DEFAULT 1";
                string bb = "update movie set isdelete=0 ";
                try
                {
                    MySqlHelper.ExecuteNonQuery(connectionString, aa);
                }
                catch
                {
                    MySqlHelper.ExecuteNonQuery(connectionString, "update information set view='1'");

                }
                MySqlHelper.ExecuteNonQuery(connectionString, bb);
                MessageBox.Show("设置成功！");
            }
            catch
            {
                MessageBox.Show("设置失败！");
            }

        }

        private void butHide_Click(object sender, EventArgs e)
        {
            try
            {
                string aa = "update information set view=0";
                MySqlHelper.ExecuteNonQuery(connectionString, aa);
            }
            catch
            { }

        }

        private void ModifyMovie_Load(object sender, EventArgs e)
        {
            // Starts with the same menu state as the normal search views in btnSel_Click, except
            // that tsmiModifyTags keeps the state set in InitializeComponent.
            cmbArea.Visible = false;
            btnCheckMovie.Enabled = true;
            btnUpdate.Enabled = true;
            btnDelMovie.Enabled = true;
            btnAdd.Enabled = true;
            btnDelInfo.Enabled = true;
            btnReJoinInfo.Enabled = false;
            btnTuiJian.Enabled = true;
            btnQuXiao.Enabled = false;
            btnReJoinTask.Enabled = false;
            // Both lists must be bound before the SelectedIndex assignments below, because setting
            // index 0 on an empty ComboBox throws.
            BindCmbArea();
            BindCmbClass();
            cmbClass.SelectedIndex = 0;
            // Setting cmbsel fires cmbsel_SelectedIndexChanged, and setting cmbLanbeDex fires its
            // handler, so cmbArea is hidden and iIndex becomes 0. No search runs here; the grid
            // stays empty until Find is clicked.
            cmbsel.SelectedIndex = 0;
            cmbLanbeDex.SelectedIndex = 0;
        }

        private void btnAddMovie_Click(object sender, EventArgs e)
        {
            // AddMovie is shown modeless, so this control stays usable while it is open.
            AddMovie addmovie = new AddMovie();
            addmovie.Show();
        }

        /// <summary>
        /// For each selected row, in grid order, stores the id and placard path in the static
        /// fields and calls checkMovie. Several selected rows therefore open one modal viewer after
        /// another.
        /// </summary>
        private void btnCheckMovie_Click(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < dgwSelMovie.Rows.Count; i++)
                {
                    if (dgwSelMovie.Rows[i].Selected == true)
                    {
                        movie_id = dgwSelMovie.Rows[i].Cells["movieid"].Value.ToString();
                        picpath = dgwSelMovie.Rows[i].Cells["txtPic"].Value.ToString();
                        checkMovie();
                    }
                }
            }
            catch (Exception err)
            {
                // File.CreateText replaces MovieView.cs.log, so that file holds only the latest
                // entry written this way, unlike the logs written with AppendText.
                using (StreamWriter sw = System.IO.File.CreateText("MovieView.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we2sdfsdf23423241sdfsdf23423412434341234ffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    sw.Flush();
                    sw.Close();
                }
                System.Windows.Forms.MessageBox.Show("您执行错误或没选中要查看的影视");
            }
        }

        private void ParentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While attached, this handler cancels every attempt to close the parent form, which
            // keeps the form open during a cover download.
            e.Cancel = true;
        }

        /// <summary>
        /// 该线程负责在未找到封面的情况下下载封面
        /// </summary>
        /// <param name="id"></param>
        private void CheckPic(object id)
        {
            // Runs on a background thread. The first DownloadPicBack call disables this control
            // and DownloadPic fetches the image. The call in finally enables the control again and
            // refreshes the grid, even if the download threw.
            try
            {
                // The static movie_id is read here, while the calls below use the thread argument;
                // checkMovie passes the same value for both when it starts the thread.
                DownloadPicBack(movie_id);
                DownloadPic(id.ToString(), connectionString);
            }
            catch (Exception ex)
            {
                if (!File.Exists(Application.StartupPath + "\\CheckPicError.log"))
                {
                    File.CreateText(Application.StartupPath + "\\CheckPicError.log").Close();
                }
                // Errors go to CheckPicError.log in the application folder, and CreateText
                // replaces that file's content on each error.
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\CheckPicError.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 来自MovieView");
                    sw.Flush();
                    sw.Close();
                }
            }
            finally
            {
                DownloadPicBack(id.ToString());
            }
        }

        delegate void DownloadPicBackHandel(string id);
        private void DownloadPicBack(string id)
        {
            try
            {
                // Controls may only be touched on the UI thread, so a call from the download
                // thread re-enters this method through Invoke and blocks until it finishes.
                if (InvokeRequired)
                {
                    DownloadPicBackHandel pl = DownloadPicBack;
                    Invoke(pl, new object[] { id });
                }
                else
                {
                    // Works as a toggle: per download, the first call disables the control and the
                    // second enables it. The pairing depends on the control being enabled when the
                    // download starts.
                    if (Enabled == true)
                    {
                        Enabled = false;
                    }
                    else
                    {
                        Enabled = true;
                        // The grid is reloaded only when the image now exists, so the new placard
                        // path shows up in the list.
                        if (File.Exists(MhPublic.GetWebSitePath() + "\\FastMovieWebSite\\pic\\" + id + ".jpg"))
                        {
                            if (_lastSql != null)
                            {
                                // _lastSql holds either a plain query, from Bind or BindGQ, or
                                // query∑page from Bind(string,int). The second form reopens that
                                // page.
                                string[] sql = _lastSql.Split('∑');
                                if (sql.Length == 1)
                                {
                                    Bind(sql[0]);
                                }
                                else
                                {
                                    Bind(sql[0], int.Parse(sql[1]));
                                }
                            }
                            for (int i = 0; i < num - 1; i++)
                            {
                                Next();
                            }
                        }
                        // The closing guard is removed on the enabling call, so the parent form
                        // can be closed again once the download has ended.
                        ParentForm.FormClosing -= onClosing;
                    }
                }
            }
            catch (Exception err)
            {
                using (StreamWriter sw = File.CreateText("MovieView.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we2341234ff2342341sdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Like Bind, but opens the given page and stores that page with the query for
        /// DownloadPicBack. It does not swap table names or clear txtSel, and on an empty result it
        /// leaves comboBoxPage unchanged.
        /// </summary>
        private void Bind(string str, int num)
        {
            try
            {
                // Example: a query q with page 2 is stored as q∑2, which DownloadPicBack splits
                // back into q and 2.
                _lastSql = str + "∑" + num.ToString();
                ds = MySqlHelper.ExecuteDataset(connectionString, str);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    dtInfo = ds.Tables[0];

                    InitDataSet(num);
                    btnNext.Enabled = true;
                    btnBack.Enabled = true;
                }
                else
                {
                    ds.Clear();
                    dtInfo.Clear();
                    btnBack.Enabled = false;
                    btnNext.Enabled = false;
                    dgwSelMovie.DataSource = dtInfo;
                    lblPageCount.Text = "页码：0/0";
                    lblCurrentPage.Text = "共有0条记录";
                }
            }
            catch (Exception err)
            {
                using (StreamWriter sw = File.CreateText("MovieView.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we2341234f324124fsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        delegate void DownloadPicBackHandelError(bool check);
        private void DownloadPicBack(bool check)
        {
            try
            {
                if (InvokeRequired)
                {
                    DownloadPicBackHandelError pl = DownloadPicBack;

                    Invoke(pl, new object[] { check });
                }
                else
                {
                    Enabled = true;
                }
                ParentForm.FormClosing -= onClosing;
            }
            catch (Exception err)
            {
                using (StreamWriter sw = File.CreateText("MovieView.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we324312342342341234ffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Shows the movie viewer, first offering to fetch a cover when the stored placard file
        /// does not exist.
        /// </summary>
        private void checkMovie()
        {
            try
            {
                if (!File.Exists(picpath))
                {
                    if (MessageBox.Show("没有找到可用图片,是否下载?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                    {
                        Thread ch = new Thread(CheckPic);
                        // The closing guard is attached before the thread starts, so the parent
                        // form cannot close while the download writes the file and updates the
                        // database.
                        onClosing = ParentForm_FormClosing;
                        ParentForm.FormClosing += onClosing;
                        // A background thread does not keep the process alive, so exiting the
                        // application ends any unfinished download.
                        ch.IsBackground = true;
                        ch.Start(movie_id);
                    }
                }

                // The viewer opens at once, without waiting for the download. It is owned by this
                // control, starts on its first tab and has no taskbar button.
                LookMovieInfo lmi = new LookMovieInfo(movie_id);
                lmi.tabControl1.SelectedIndex = 0;
                lmi.ShowInTaskbar = false;
                lmi.ShowDialog(this);
                
            }
            catch (Exception err)
            {
                MessageBox.Show("查看出错！");
                using (StreamWriter sw = File.CreateText("MovieView.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we234234223423241sdfsdf23423412434341234ffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// EditMovie is built without arguments; the only per-row value set before it opens is the
        /// static movie_id. Each selected row opens its own modal editor in turn.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < dgwSelMovie.Rows.Count; i++)
                {
                    if (dgwSelMovie.Rows[i].Selected == true)
                    {
                        movie_id = dgwSelMovie.Rows[i].Cells["movieid"].Value.ToString();
                        updateMovie();
                    }
                }
            }
            catch (Exception err)
            {
                using (StreamWriter sw = System.IO.File.CreateText("MovieView.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we2234sdfsdfsdf23241sdfsdf23423412434341234ffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    sw.Flush();
                    sw.Close();
                }
                System.Windows.Forms.MessageBox.Show("您执行错误或没选中要修改的影视");
            }
        }

        private void updateMovie()
        {
            try
            {
                // An empty id, the field's initial value, skips the editor.
                if (movie_id != "")
                {
                    EditMovie editmovie = new EditMovie();
                    editmovie.ShowDialog();
                }
            }
            catch (Exception err)
            {
                using (StreamWriter sw = System.IO.File.CreateText("MovieView.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we2324234341234ffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        //删除电影文件
        private void delMovie()
        {
            // Deletes the files of every selected movie, marks its record deleted and removes its
            // child rows. It then refreshes the list and returns to the page shown before.
            try
            {
                try
                {
                    string sql;
                    string key = FastMovie.sKey;
                    string lv = FastMovie.sLV;
                    // Table names follow cmbLanbeDex: position 1 uses the _m tables for both the
                    // record and its files.
                    string movieTable = "movie";
                    string childTable = "childmovie";
                    if (cmbLanbeDex.SelectedIndex == 1)
                    {
                        movieTable = "movie_m";
                        childTable = "childmovie_m";
                    }
                    for (int i = 0; i < dgwSelMovie.Rows.Count; i++)
                    {
                        if (dgwSelMovie.Rows[i].Selected)
                        {
                            movie_id = dgwSelMovie.Rows[i].Cells["movieid"].Value.ToString();
                            path = dgwSelMovie.Rows[i].Cells["moviepath"].Value.ToString();
                            DataSet dt = new DataSet();
                            // Each child row holds one savepath, so a movie with several parts has
                            // several files to remove.
                            string str = "select savepath FROM " + childTable + " where movieid='" + MySqlHelper.EscapeString(movie_id) + "'";
                            dt = MySqlHelper.ExecuteDataset(connectionString, str);
                            for (int j = 0; j < dt.Tables[0].Rows.Count; j++)
                            {
                                path = dt.Tables[0].Rows[j]["savepath"].ToString();
                                try
                                {
                                    // A value without ':\\' is passed through
                                    // panelDownLoad.Decrypt with the key and lv values. If that
                                    // throws, the stored text is used unchanged.
                                    if (!path.Contains(":\\"))
                                    {
                                        path = panelDownLoad.Decrypt(path, key, lv);
                                    }
                                }
                                catch
                                { }
                                // The FileInfo is captured before the delete, so its directory can
                                // still be examined after the file is gone.
                                FileInfo fi = new FileInfo(path);
                                try
                                {
                                    if (File.Exists(path))
                                    {
                                        File.Delete(path);
                                    }
                                    // Every path processed is appended to deletemovie.log,
                                    // including paths where no file existed.
                                    StreamWriter sr = File.AppendText("deletemovie.log");
                                    sr.WriteLine(DateTime.Now.ToString() + " 删除 " + path);
                                    sr.Flush();
                                    sr.Close();
                                }
                                catch (Exception ex)
                                {
                                    StreamWriter sw = File.CreateText("MovieView.cs.log");
                                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "删除失败");
                                    sw.Flush();
                                    sw.Close();
                                }

                                try
                                {
                                    // The folder is removed only when it has no files and no
                                    // subfolders left. A folder that still holds another part
                                    // survives until its last file is deleted.
                                    if (fi.Directory.GetFiles().Length <= 0 && fi.Directory.GetDirectories().Length <= 0)
                                    {
                                        Directory.Delete(fi.DirectoryName);
                                        StreamWriter sr = File.AppendText("deletemovie.log");
                                        sr.WriteLine(DateTime.Now.ToString() + " 删除 " + fi.DirectoryName);
                                        sr.Flush();
                                        sr.Close();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    StreamWriter sw = File.CreateText("MovieView.cs.log");
                                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "删除失败111");
                                    sw.Flush();
                                    sw.Close();
                                }
                            }

                            // The record is kept, with an empty filepath and isdelete=1, so it
                            // appears in the deleted view; the child rows are removed. An
                            // exception anywhere in the loop stops at the current row, and the
                            // rows after it are not processed.
                            sql = "update " + movieTable + " set filepath='',isdelete=1 where movieid='" + MySqlHelper.EscapeString(movie_id) + "'";
                            MySqlHelper.ExecuteNonQuery(connectionString, sql);
                            sql = "delete from " + childTable + " where movieid='" + MySqlHelper.EscapeString(movie_id) + "'";
                            MySqlHelper.ExecuteNonQuery(connectionString, sql);
                        }
                    }

                }
                catch (Exception err)
                {
                    MessageBox.Show("删除失败," + err.Message + "");
                }
                // Bind_ds reruns the current query, then the page shown before is reapplied.
                // Example: with 31 rows on page 3, deleting its only row leaves 30 rows and 2
                // pages, so page 3 is clamped to 2. If the list becomes empty, the text is 0 and
                // the grid stays empty.
                Bind_ds();
                int page = Convert.ToInt32(this.comboBoxPage.Text);
                comboBoxPage.Text = Convert.ToString(page);

                // The drop-down is rebuilt from the new pageCount, so it no longer offers pages
                // that have disappeared.
                comboBoxPage.Items.Clear();
                for (int i = 0; i < pageCount; i++)
                {
                    comboBoxPage.Items.Add(i + 1);
                }
                InitDataSet(page);
            }
            catch (Exception err)
            {
                StreamWriter sw = File.CreateText("MovieView.cs.log");
                sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we2345634231dfsdfsdsdffsdfsdf2423ssd");
                sw.Flush();
                sw.Close();
                MessageBox.Show("删除失败");
            }
        }

        private void delAllMovie()
        {
            try
            {
                List<string> path1 = new List<string>();
                try
                {
                    for (int i = 0; i < dgwSelMovie.Rows.Count; i++)
                    {
                        if (dgwSelMovie.Rows[i].Selected)
                        {
                            path1.Clear();
                            movie_id = dgwSelMovie.Rows[i].Cells["movieid"].Value.ToString();
                            path = dgwSelMovie.Rows[i].Cells["moviepath"].Value.ToString();
                            if (Directory.Exists(path))
                            {
                                path1.Add(path);
                            }
                            DataSet dt = new DataSet();
                            string str = "select savepath FROM `netclientdb`.`childmovie` where movieid='" + MySqlHelper.EscapeString(movie_id) + "'";
                            dt = MySqlHelper.ExecuteDataset(connectionString, str);
                            for (int j = 0; j < dt.Tables[0].Rows.Count; j++)
                            {
                                path = dt.Tables[0].Rows[j]["savepath"].ToString();
                                FileInfo fi = new FileInfo(path);
                                if (!path1.Contains(fi.DirectoryName.ToString()))
                                {
                                    path1.Add(fi.DirectoryName.ToString());
                                }
                            }
                            foreach (string s in path1)
                            {
                                if (Directory.Exists(s))
                                {
                                    try
                                    {
                                        Directory.Delete(s, true);
                                    }
                                    catch (Exception err)
                                    {
                                        MessageBox.Show(err.Message + "  路径删除失败");
                                    }
                                }
                            }

                            // This always targets the first source's tables, whatever cmbLanbeDex
                            // shows.
                            string sql = "update movie set filepath='',isdelete=1 where movieid='" + MySqlHelper.EscapeString(movie_id) + "'";
                            MySqlHelper.ExecuteNonQuery(connectionString, sql);
                            sql = "delete from childmovie where movieid='" + MySqlHelper.EscapeString(movie_id) + "'";
                            MySqlHelper.ExecuteNonQuery(connectionString, sql);                        

                        }
                    }

                }
                catch
                {
                    MessageBox.Show("删除失败");
                }
                Bind_ds();
                int page = Convert.ToInt32(this.comboBoxPage.Text);
                comboBoxPage.Text = Convert.ToString(page);

                comboBoxPage.Items.Clear();
                for (int i = 0; i < pageCount; i++)
                {
                    comboBoxPage.Items.Add(i + 1);
                }
                InitDataSet(page);
            }
            catch (Exception err)
            {
                StreamWriter sw = File.CreateText("MovieView.cs.log");
                sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we2345634231dfsdfsdsdffsdfsdf2423ssd");
                sw.Flush();
                sw.Close();
                MessageBox.Show("删除失败");
            }
        }

        //添加集数
        private void insertMovie()
        {
            try
            {
                if (movie_id != "")
                {
                    
                }
            }
            catch (Exception err)
            {
                using (StreamWriter sw = System.IO.File.CreateText("MovieView.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we23421342234223423412434341234ffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        //删除影片资料
        private void delMovieInfo()
        {
            // Deletes the record and its child rows outright for each selected movie, leaving any
            // files on disk. It then refreshes and keeps the page the same way delMovie does.
            try
            {
                try
                {
                    string sql;
                    string movieTable = "movie";
                    string childTable = "childmovie";
                    if (cmbLanbeDex.SelectedIndex == 1)
                    {
                        movieTable = "movie_m";
                        childTable = "childmovie_m";
                    }
                    for (int i = 0; i < dgwSelMovie.Rows.Count; i++)
                    {
                        if (dgwSelMovie.Rows[i].Selected)
                        {
                            movie_id = dgwSelMovie.Rows[i].Cells["movieid"].Value.ToString();
                            sql = "delete from " + movieTable + " where MovieID='" + MySqlHelper.EscapeString(movie_id) + "'";
                            MySqlHelper.ExecuteNonQuery(connectionString, sql);
                            sql = "delete from " + childTable + " where MovieID='" + MySqlHelper.EscapeString(movie_id) + "'";
                            MySqlHelper.ExecuteNonQuery(connectionString, sql);
                        }
                    }
                }
                catch (Exception err)
                {
                    StreamWriter sw = File.CreateText("MovieView.cs.log");
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we2341234ffsdsdf234234hdf2423ssd");
                    sw.Flush();
                    sw.Close();
                }
                Bind_ds();
                int page = Convert.ToInt32(this.comboBoxPage.Text);
                comboBoxPage.Text = Convert.ToString(page);

                comboBoxPage.Items.Clear();
                for (int i = 0; i < pageCount; i++)
                {
                    comboBoxPage.Items.Add(i + 1);
                }
                InitDataSet(page);
            }
            catch (Exception err)
            {
                StreamWriter sw = File.CreateText("MovieView.cs.log");
                sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we2234234341234ffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                sw.Flush();
                sw.Close();
                MessageBox.Show("删除失败");
            }
        }

        //删除影片资料(不删除影片记录),只将影片置为已删除
        private void delMovieInfo_No()
        {
            // Soft delete: only isdelete=1 is set, so the record moves to the deleted view with
            // its filepath and child rows intact. btnReJoinInfo_Click can restore it.
            try
            {
                try
                {
                    string sql;
                    string movieTable = "movie";
                    if (cmbLanbeDex.SelectedIndex == 1)
                    {
                        movieTable = "movie_m";
                    }
                    for (int i = 0; i < dgwSelMovie.Rows.Count; i++)
                    {
                        if (dgwSelMovie.Rows[i].Selected)
                        {
                            movie_id = dgwSelMovie.Rows[i].Cells["movieid"].Value.ToString();
                            path = dgwSelMovie.Rows[i].Cells["moviepath"].Value.ToString();
                            sql = "update " + movieTable + " set isdelete=1 where MovieID='" + MySqlHelper.EscapeString(movie_id) + "'";
                            MySqlHelper.ExecuteNonQuery(connectionString, sql);
                        }
                    }
                }
                catch (Exception err)
                {
                    StreamWriter sw = File.CreateText("MovieView.cs.log");
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we2341234ffsdsh774231dfsdfsdsdffsdfsdf2423ssd");
                    sw.Flush();
                    sw.Close();
                    MessageBox.Show("删除影片资料失败");
                }
                Bind_ds();
                int page = Convert.ToInt32(this.comboBoxPage.Text);
                comboBoxPage.Text = Convert.ToString(page);

                comboBoxPage.Items.Clear();
                for (int i = 0; i < pageCount; i++)
                {
                    comboBoxPage.Items.Add(i + 1);
                }
                InitDataSet(page);
            }
            catch (Exception err)
            {
                StreamWriter sw = File.CreateText("MovieView.cs.log");
                sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we2234234341234ffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                sw.Flush();
                sw.Close();
                MessageBox.Show("删除失败");
            }
        }

        private void btnDelMovie_Click(object sender, EventArgs e)
        {
            // Nothing happens unless the user answers yes. delMovie handles its own errors, so
            // this catch only records what escapes it.
            DialogResult dr = MessageBox.Show("您是否要删除电影文件？", "提示", MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
                try
                {
                    delMovie();
                }
                catch (Exception err)
                {
                    using (StreamWriter sw = System.IO.File.CreateText("MovieView.cs.log"))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we223423241sdfsd234234f23423412434341234ffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                        sw.Flush();
                        sw.Close();
                    }
                }
            }
        }

        //添加集数
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // For each selected row, stores the name, id and path in the static fields. It then
            // writes three files for the movie through MhPublic.CreateRAM, CreateSMPL and
            // CreateM3U.
            try
            {
                for (int i = 0; i < dgwSelMovie.Rows.Count; i++)
                {
                    if (dgwSelMovie.Rows[i].Selected)
                    {
                        movie_name = dgwSelMovie.Rows[i].Cells["moviename"].Value.ToString();
                        movie_id = dgwSelMovie.Rows[i].Cells["movieid"].Value.ToString();
                        movie_path = dgwSelMovie.Rows[i].Cells["MoviePath"].Value.ToString();
                        insertMovie();

                        string sql = "select clientip from information";
                        // The client IP comes from the first row of the information table. If that
                        // table is empty, reading Rows[0] throws and the catch shows the error
                        // message.
                        DataTable info = MySqlHelper.ExecuteDataset(connectionString, sql).Tables[0];
                        string exePath = MhPublic.GetWebSitePath();
                        // The RAM output goes to FastMovieWebSite\MovieRAM and the other two to
                        // FastMovieWebSite\movieqd, under the website path.
                        MhPublic.CreateRAM(movie_path, exePath + "\\FastMovieWebSite\\MovieRAM", movie_id, info.Rows[0]["clientip"].ToString());
                        MhPublic.CreateSMPL(movie_path, exePath + "\\FastMovieWebSite\\movieqd", movie_id, info.Rows[0]["clientip"].ToString());
                        MhPublic.CreateM3U(movie_path, exePath + "\\FastMovieWebSite\\movieqd", movie_id, info.Rows[0]["clientip"].ToString());
                    }
                }
            }
            catch (Exception err)
            {
                using (StreamWriter sw = System.IO.File.CreateText("MovieView.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we22sdfsd3423241sdfsdf23423412434341234ffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    sw.Flush();
                    sw.Close();
                }
                MessageBox.Show("您执行错误或没选中哪个影视需要添加");
            }
        }

        //删除影片资料
        private void btnDelInfo_Click(object sender, EventArgs e)
        {
            // Three-way choice: yes deletes records outright through delMovieInfo, no only flags
            // them deleted through delMovieInfo_No, and cancel does nothing.
            DialogResult dr = MessageBox.Show("你确实要删除影片信息吗？",
                "提示", MessageBoxButtons.YesNoCancel);
            if (dr == DialogResult.Yes)
            {
                delMovieInfo();
            }
            else if (dr == DialogResult.No)
            {
                delMovieInfo_No();
            }
            else if (dr == DialogResult.Cancel)
            {
            }
        }

        //重新加入下载队列
        private void CheckReJoin(string sMovieID)
        {
            try
            {
                string sqlReJoin = "update downloadnew set MovieLevel='" + FastMovie.NetBarDownLevel
                    + "', ifpause='6',State='0'  where MovieID='" + MySqlHelper.EscapeString(sMovieID) + "'";
                if (cmbLanbeDex.SelectedIndex == 1)
                {
                    sqlReJoin = sqlReJoin.Replace("downloadnew", "downloadnew_m");
                }
                MySqlHelper.ExecuteNonQuery(connectionString, sqlReJoin);
                try
                {
                    string sqlLevel = "call P_Set_MovieLevel('" + MySqlHelper.EscapeString(sMovieID) + "',1,'1')";
                    MySqlHelper.ExecuteNonQuery(connectionString, sqlLevel);
                }
                catch (Exception err)
                {
                    StreamWriter sw = File.CreateText("SelMovie.log");
                    sw.WriteLine(DateTime.Now.ToString() + "  " + err.Message + "  " + sMovieID + "失败");
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (Exception err)
            {
                StreamWriter sw = File.CreateText("SelMovie.log");
                sw.WriteLine(DateTime.Now.ToString() + "  " + err.Message + "  " + sMovieID + "恢复影片失败");
                sw.Flush();
                sw.Close();
            }
        }

        /// <summary>
        /// Restores the selected records in the table of the chosen source, then lists the records
        /// still flagged deleted. There is no try/catch here, so a database error propagates out of
        /// the click handler.
        /// </summary>
        private void btnReJoinInfo_Click(object sender, EventArgs e)
        {
            //已删除影片
            for (int i = 0; i < dgwSelMovie.Rows.Count; i++)
            {
                if (dgwSelMovie.Rows[i].Selected)
                {
                    string movieID = dgwSelMovie.Rows[i].Cells["movieid"].Value.ToString();
                    string sql = "update  movie set isdelete=0 where movieid='" + MySqlHelper.EscapeString(movieID) + "'";
                    if (cmbLanbeDex.SelectedIndex == 1)
                    {
                        // The Replace needs the two spaces after update exactly as written in the
                        // statement above.
                        sql = sql.Replace("update  movie set", "update  movie_m set");
                    }
                    MySqlHelper.ExecuteNonQuery(connectionString, sql);
                }
            }

            // The refreshed list uses neither the search text nor the class filter. Bind switches
            // it to movie_m for the second source.
            string str = "select a.movieid,a.moviename,b.movieclassname,a.moviejointime,a.FilePath,a.MoviePlacard,c.MovieAreaName,a.MovieAge,a.MoviePlayer from movie a,movieclass b,moviearea c where a.isdelete=1 and b.movieclassid=a.movieclassid and a.movieareaid=c.movieareaid";
            Bind(str);
        }

        //恢复默认下载 
        private void btnReJoinTask_Click(object sender, EventArgs e)
        {
            // Yes acts on the selected rows and no on every row matching the current view and
            // class; cancel leaves without a refresh.
            DialogResult dr = MessageBox.Show("请确定是手动选择还是全部重新加入:(是)把手动选择的数据重新加入,(否)把查询到的数据全部重新加入", "迅捷友情提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            // downloadext has no per-source variant in these statements, so both sources update
            // the same table.
            string movieTable = "downloadnew";
            string movieInfoTable = "movie";
            if (cmbLanbeDex.SelectedIndex == 1)
            {
                movieTable = "downloadnew_m";
                movieInfoTable = "movie_m";
            }
            if (dr == DialogResult.Yes)
            {
                string sql = "";
                string strId = "";
                for (int i = 0; i < dgwSelMovie.Rows.Count; i++)
                {
                    if (dgwSelMovie.Rows[i].Selected)
                    {
                        // Example: selected ids 5 and 9 build " '5', '9',", and trimming the last
                        // comma gives an IN list of '5' and '9'.
                        strId += " '" + MySqlHelper.EscapeString(dgwSelMovie.Rows[i].Cells["movieid"].Value.ToString()) + "',";
                    }
                }
                if (strId != "")
                {
                    if (strId.EndsWith(","))
                    {
                        strId = strId.TrimEnd(',');
                    }
                    try
                    {
                        // Three updates: tasks are reset to state 0 with IfPause 6 and an empty
                        // movieurl, the records' deleted flag is cleared, and notdownload is
                        // cleared. An error in any of them skips the rest and shows a message.
                        sql = "update " + movieTable + " set state='0',IfPause='6',movieurl='' where movieid in (" + strId + ")";
                        MySqlHelper.ExecuteNonQuery(connectionString, sql);

                        sql = "update  " + movieInfoTable + " set isdelete=0 where movieid in (" + strId + ")";
                        MySqlHelper.ExecuteNonQuery(connectionString, sql);

                        sql = "update  downloadext set notdownload=0 where movieid in (" + strId + ")";
                        MySqlHelper.ExecuteNonQuery(connectionString, sql);
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show("恢复出错,请重试 " + err.Message);
                    }
                }
            }
            else if (dr == DialogResult.No)
            {
                int index = 0;
                string sql = "";
                // For deleted downloads (7), every state='3' task is reset and all notdownload=3
                // flags in downloadext are cleared. For any other view, a joined update resets the
                // tasks whose downloadext row has notdownload=3.
                if (cmbsel.SelectedIndex == 7)
                {
                    sql = "update " + movieTable + " set state='0',IfPause='6',movieurl='' where state='3' ";
                    try
                    {
                        MySqlHelper.ExecuteNonQuery(connectionString, "update  downloadext set notdownload=0 where notdownload=3");
                    }
                    catch
                    { }
                }
                else
                {
                    sql = "update " + movieTable + " d,downloadext e set state='0',movieurl='',notdownload=0 where d.movieid=e.movieid and notdownload=3 ";
                }
                try
                {
                    index = cmbClass.SelectedIndex;
                }
                catch
                { }
                // Same class clause as in Bind_ds: positions 1 to 14 compare the id directly, 15
                // means the set 1 to 9 plus 16, and 0 adds nothing.
                if (index > 0 && index < 15)
                {
                    sql += " and MovieClassID='" + index + "'";
                }
                else if (index == 15)
                {
                    sql += " and MovieClassID in (1,2,3,4,5,6,7,8,9,16)";
                }
                MySqlHelper.ExecuteNonQuery(connectionString, sql);
            }
            else
            {
                return;
            }
            // Both the yes and no branches end here, rerunning the current search so the re-queued
            // rows leave the list.
            Bind_ds();
        }

        private void dgwSelMovie_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Scans every row and flips the cc check box in rows whose cc cell is selected,
                // based on the value currently shown in the cell editor.
                for (int i = 0; i < dgwSelMovie.Rows.Count;i++ )
                {
                    if (dgwSelMovie.Rows[i].Cells["cc"].Selected)
                    {
                        if (dgwSelMovie.Rows[i].Cells["cc"] != null)
                        {
                            if (Equals(((DataGridViewCheckBoxCell)dgwSelMovie.Rows[i].Cells["cc"]).EditingCellFormattedValue, true))
                            {
                                dgwSelMovie.Rows[i].Cells["cc"].Value = false;
                            }
                            else
                            {
                                dgwSelMovie.Rows[i].Cells["cc"].Value = true;
                            }
                        }
                        else
                        {
                            dgwSelMovie.Rows[i].Cells["cc"].Value = false;
                        }
                    }
                }
            }
            catch (Exception err)
            { 
                using (StreamWriter sw = System.IO.File.CreateText("MovieView.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we223234234234423241sdfsdf23423412434341234ffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
 
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens the help page through MhPublic.openHelp; any error is ignored.
                MhPublic mh = new MhPublic();
                mh.openHelp("查看电影信息说明.htm");
            }
            catch
            { }
        }

        private void tsmiDelAll_Click(object sender, EventArgs e)
        {
            // Calls delMovie, the same routine as btnDelMovie_Click, which acts on the selected
            // rows of the grid.
            DialogResult dr = MessageBox.Show("您是否要删除查询到的所有电影文件吗？", "提示", MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
                try
                {
                    delMovie();
                }
                catch (Exception err)
                {
                    using (StreamWriter sw = System.IO.File.CreateText("MovieView.cs.log"))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "we223423241sdfsd234234f23423412434341234ffsdsdf234234f34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                        sw.Flush();
                        sw.Close();
                    }
                }
            }
        }

        //打开选中的影片目录
        private void btnview_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgwSelMovie.SelectedRows.Count > 0)
                {
                    if (System.Windows.Forms.MessageBox.Show("您是否要打开所选影片的文件夹?", "提示", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
                    {
                        List<String> lst = new List<string>();
                        DataTable dt = new DataTable();
                        String path = "";
                        foreach (DataGridViewRow row in dgwSelMovie.SelectedRows)
                        {
                            MySqlParameter[] parameters = {
                                          new MySqlParameter("MovieID", MySqlDbType.VarChar)};
                            try
                            {
                                parameters[0].Value = row.Cells[this.movieid.Index].Value.ToString();
                                dt = MySqlHelper.ExecuteDataset(connectionString, "select savepath from childmovie where MovieID = ?MovieID", parameters).Tables[0];

                                foreach (DataRow r in dt.Rows)
                                {
                                    try
                                    {
                                        path = r["savepath"].ToString();
                                        if (path != "")
                                        {
                                            path = path.Substring(0, path.LastIndexOf("\\"));
                                            if (!lst.Contains(path))
                                            {
                                                lst.Add(path);
                                            }
                                        }
                                    }
                                    catch
                                    { }
                                }
                            }
                            catch
                            { }
                        }
                        if (lst.Count > 0)
                        {
                            foreach (string p in lst)
                            {
                                if (Directory.Exists(p))
                                {
                                    try
                                    {
                                        Process.Start(p);
                                    }
                                    catch
                                    {
                                        MessageBox.Show("打开 " + p + " 失败!");
                                    }
                                }
                            }
                        }
                    }
                }
                Bind_ds();
            }
            catch (Exception err)
            {
                StreamWriter sw = File.AppendText("SelMovie.cs.log");
                sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "１２３dfsdf");
                sw.Flush();
                sw.Close();
                MessageBox.Show("打开文件夹失败！" + err.Message);
            }
        }

        private void tsmiModifyTags_Click(object sender, EventArgs e)
        {
            // For each selected row, in grid order, sets movie_id and opens ModifyMovieTag
            // modally; the dialog is built without arguments.
            try
            {
                for (int i = 0; i < dgwSelMovie.Rows.Count; i++)
                {
                    if (dgwSelMovie.Rows[i].Selected == true)
                    {
                        movie_id = dgwSelMovie.Rows[i].Cells["movieid"].Value.ToString();
                        ModifyMovieTag modifyTag = new ModifyMovieTag();
                        modifyTag.ShowDialog();
                    }
                }
            }
            catch (Exception err)
            {
                using (StreamWriter sw = System.IO.File.CreateText("MovieView.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + err.Message + "asdfsdfsdfdsfd");
                    sw.Flush();
                    sw.Close();
                }
                System.Windows.Forms.MessageBox.Show("您执行错误或没选中要修改的影视");
            }
        }

        private void cmbLanbeDex_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only mirrors the position into the static iIndex. The list on screen is not
            // reloaded, so the grid keeps the previous source's rows until the next search.
            iIndex = cmbLanbeDex.SelectedIndex;//修改该下拉列表的值
        }

        #endregion
    }
}
