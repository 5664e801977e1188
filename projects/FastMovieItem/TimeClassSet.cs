/*
 * Lets a user sort movie categories into two lists, manage a list of time windows, and flag a
 * category's movies as deleted or not deleted straight away. On Load, the two category lists are
 * filled from movieclass according to serverid. The window list is filled from timetask rows with
 * config '0', and al_time mirrors it entry for entry as "start|end" strings. Adding a window
 * changes only those in-memory lists, while deleting one also removes its timetask row at once. OK
 * then resets every category's serverid to '10', inserts new windows, and sets serverid '3' for
 * each name in the hidden list.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Text.RegularExpressions;

namespace FastMovieItem
{
    /// <summary>
    /// Every control is created in InitializeComponent, the lists are filled on Load, and each
    /// button handler reads those lists and writes through MySqlHelper with connectString.
    /// </summary>
    public class TimeClassSet : Form
    {
        private GroupBox groupBox3;
        private Button buttViewv;
        private Button buttHideh;
        private Button buttDel;
        private Button buttOK;
        private Button buttView;
        private Label label2;
        private Button buttHide;
        private ListBox lboxHideClass;
        private Label label1;
        private GroupBox groupBox1;
        private Label label7;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label3;
        private Button buttAdd;
        private TextBox endTime;
        private TextBox startTime;
        private ListBox lboxTime;
        private ListBox lboxClass;
        private Button btnCancle;
        private LinkLabel linkLabel1;
        private IContainer components = null;
        /// <summary>
        /// Holds one "start|end" string per lboxTime row, at the same index. For example,
        /// "09:00|18:00" sits beside the row "起始时间：09:00  ---  结束时间：18:00". buttDel removes from
        /// both lists by one index and buttOK reads only this list, so entries must always be added
        /// to and removed from both lists together.
        /// </summary>
        private ArrayList al_time = new ArrayList();
        /// <summary>
        /// Read from Program.connectionString when the form is constructed and passed to every
        /// MySqlHelper call in this form.
        /// </summary>
        private string connectString = Program.connectionString;
        public TimeClassSet()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Fills the left list with each movieclass name whose serverid is not '3', skipping
        /// MovieClassID '0' and '15'. BindHideClass takes the rows whose serverid is '3', so each
        /// row lands in at most one of the two lists.
        /// </summary>
        private void BindClass()
        {
            string strsql = "select movieclassname from movieclass where  MovieClassID<>'0' and MovieClassID<>'15' and serverid<>'3'"; //绑定左侧显示电影类别
            DataSet ds = MySqlHelper.ExecuteDataset(connectString, strsql);
            if (ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    this.lboxClass.Items.Add(ds.Tables[0].Rows[i]["movieclassname"].ToString());
                }
            }
        }
        private void BindHideClass()
        {
            string strsql = "select movieclassname from movieclass where movieclassid<>'0' and MovieClassID<>'15' and serverid='3'";//绑定右侧隐藏电影类别
            DataSet ds = MySqlHelper.ExecuteDataset(connectString, strsql);
            if (ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    this.lboxHideClass.Items.Add(ds.Tables[0].Rows[i]["movieclassname"].ToString());
                }
            }
        }
        /// <summary>
        /// Last snapshot of stored windows; BindTime fills it, and buttOK reads it again before
        /// comparing and during its insert loop.
        /// </summary>
        DataSet timelist;
        /// <summary>
        /// Appends each stored window to al_time and lboxTime in the same row order, which sets up
        /// the shared index that buttDel relies on. Rows are read as "StartTime" and "EndTime";
        /// DataRow lookup by column name ignores case, so the lower-case names in the query still
        /// resolve.
        /// </summary>
        private void BindTime()
        {
            string strsql = "select starttime,endtime from timetask where config='0'";
            timelist = MySqlHelper.ExecuteDataset(connectString, strsql);
            for (int i = 0; i < timelist.Tables[0].Rows.Count; i++)
            {
                al_time.Add(timelist.Tables[0].Rows[i]["StartTime"].ToString() + "|" + timelist.Tables[0].Rows[i]["EndTime"].ToString());
                string str = "起始时间：" + timelist.Tables[0].Rows[i]["StartTime"].ToString() + "  ";
                str = str + "---  " + "结束时间：" + timelist.Tables[0].Rows[i]["EndTime"].ToString();
                this.lboxTime.Items.Add(str);
            }

        }
        /// <summary>
        /// The three binds only append items, so running them a second time would duplicate every
        /// entry.
        /// </summary>
        private void TimeClassSet_Load(object sender, EventArgs e)
        {
            BindClass();
            BindHideClass();
            BindTime();
        }

        /// <summary>
        /// Validates both boxes and rejects a pair already in al_time, then adds the window to
        /// lboxTime and al_time only. Nothing reaches timetask until buttOK.
        /// </summary>
        private void buttAdd_Click(object sender, EventArgs e)//检查添加时间段格式
        {
            // Accepts exactly two-digit HH:MM from 00:00 to 23:59. "09:30" and "23:59" match,
            // while "9:30" and "24:00" do not.
            Regex reg1 = new Regex(@"^([0-1]{1}[0-9]{1}|[2]{1}[0123]{1}):([0-5]{1}[0-9]{1})$");
            bool starttime = reg1.IsMatch(this.startTime.Text.ToString().Trim());
            bool endtime = reg1.IsMatch(this.endTime.Text.ToString().Trim());

            if (starttime && endtime)
            {
                bool flag = true;
                // A window counts as a duplicate when the box texts joined with '|' equal an
                // al_time entry exactly, for example "08:00|12:00".
                for (int i = 0; i < al_time.Count; i++)
                {
                    string str = this.startTime.Text.ToString() + "|" + this.endTime.Text.ToString();
                    if (str == al_time[i].ToString())
                    {
                        flag = false;
                        MessageBox.Show("不能添加相同的时间段");
                    }
                }
                if (flag)
                {
                    string str = "起始时间：" + this.startTime.Text.ToString() + "  ";
                    str = str + "---  " + "结束时间：" + this.endTime.Text.ToString();
                    this.lboxTime.Items.Add(str);
                    al_time.Add(this.startTime.Text.ToString() + "|" + this.endTime.Text.ToString());
                }

            }
            else
            {
                MessageBox.Show("请正确填写时间段信息");
            }

        }

        /// <summary>
        /// Writes to the database only when the hidden list has at least one category and at least
        /// one window is listed.
        /// </summary>
        private void buttOK_Click(object sender, EventArgs e)
        {
            if (lboxHideClass.Items.Count > 0)
            {
                // Nothing is written when no time window is listed; the user is
                // told to add one.
                if (al_time.Count > 0)
                {
                    // Every category is reset to serverid '10' first, so after the loop at the end
                    // only names still in lboxHideClass carry '3'. A category moved back to the
                    // left list loses '3' this way.
                    string sSQL = "update movieclass set serverid='10'"; ;
                    MySqlHelper.ExecuteNonQuery(connectString, sSQL);
                    bool flag = true;
                    bool chk_flag = true;
                    timelist = MySqlHelper.ExecuteDataset(connectString, "select starttime,endtime from timetask where config='0'");
                    string starttime, endtime;
                    for (int i = 0; i < al_time.Count; i++)
                    {
                        // The entry splits into a start and an end because BindTime and buttAdd
                        // both build it as start + "|" + end.
                        string[] str_time = al_time[i].ToString().Split('|');
                        starttime = str_time[0].ToString().Trim();
                        endtime = str_time[1].ToString().Trim();
                        // timelist holds the windows stored when OK was pressed, so windows already
                        // stored are skipped and not inserted again.
                        for (int j = 0; j < timelist.Tables[0].Rows.Count; j++) //判断该条时间段在数据库中是否存在
                        {
                            if (starttime.ToString().Trim() == timelist.Tables[0].Rows[j]["StartTime"].ToString().Trim() && endtime.ToString().Trim() == timelist.Tables[0].Rows[j]["EndTime"].ToString().Trim())
                            {
                                flag = false;
                                break;
                            }
                        }

                        // flag is set back to true so the next window starts unmatched.
                        if (!flag)
                        {
                            flag = true;
                            continue;
                        }
                        else
                        {
                            // Stored windows are read again just before the insert, and this
                            // replaces timelist, which is what the next window's first check then
                            // scans. Example: with "08:00|12:00" already stored and "14:00|18:00"
                            // new, the first window is skipped and only the second is inserted.
                            string chk_sql = " select StartTime,EndTime from timetask where config='0'";
                            timelist = MySqlHelper.ExecuteDataset(connectString, chk_sql);
                            for (int k = 0; k < timelist.Tables[0].Rows.Count; k++) //判断该时间段是否如经添加入数据库
                            {
                                if (starttime.ToString().Trim() == timelist.Tables[0].Rows[k]["StartTime"].ToString().Trim() && endtime.ToString().Trim() == timelist.Tables[0].Rows[k]["EndTime"].ToString().Trim())
                                {
                                    chk_flag = false;
                                }
                            }
                            if (chk_flag)
                            {
                                // New rows get config '0', the same value that BindTime and
                                // buttDel filter on.
                                string sql = "insert into timetask(StartTime,EndTime,config) values ( @StartTime, @EndTime,'0')";
                                MySqlHelper.ExecuteNonQuery(connectString, sql, new MySqlParameter("@StartTime", starttime), new MySqlParameter("@EndTime", endtime));
                            }
                            else
                            {
                                MessageBox.Show("已添加时间段！");
                            }
                        }
                    }

                    // Sets serverid '3' for every name in the hidden list; this loop runs whatever
                    // chk_flag holds.
                    for (int l = 0; l < this.lboxHideClass.Items.Count; l++)
                    {
                        string sql1 = "update movieclass set serverid='3' where movieclassname=@movieclassname";
                        MySqlHelper.ExecuteNonQuery(connectString, sql1, new MySqlParameter("@movieclassname", this.lboxHideClass.Items[l].ToString()));
                    }
                    // The success message and closing happen only if chk_flag is still true after
                    // the window loop.
                    if (chk_flag)
                    {
                        MessageBox.Show("设置成功！");
                        this.Close();
                    }
                }
                else
                {
                    MessageBox.Show("您还没有设置您的委托时间段！");
                }
            }
            else
            {
                MessageBox.Show("您还没有选择电影类别！");
            }
        }

        /// <summary>
        /// Removes the selected window from timetask and from both lists at the selected index. The
        /// database delete happens immediately, so pressing Cancel later does not bring it back.
        /// </summary>
        private void buttDel_Click(object sender, EventArgs e)
        {
            try
            {
                if (lboxTime.Items.Count > 0 && lboxTime.SelectedIndex!=-1)
                {
                    int row = this.lboxTime.SelectedIndex;
                    // al_time[row] is the same window as the selected lboxTime row because the two
                    // lists are kept index-aligned.
                    string[] r_time = al_time[row].ToString().Split('|');
                    string starttime = r_time[0].ToString().Trim();
                    string endtime = r_time[1].ToString().Trim();
                    try
                    {
                        // Matches on the trimmed start, the trimmed end and config '0', so every
                        // stored row with that pair is deleted.
                        string del_time = "delete from timetask where StartTime = @StartTime and EndTime = @EndTime and config='0'";
                        MySqlHelper.ExecuteNonQuery(connectString, del_time, new MySqlParameter("@StartTime", starttime), new MySqlParameter("@EndTime", endtime));
                    }
                    catch (Exception ex)
                    {
                        // Appends to TimeClassSetting.log in the process's current directory,
                        // writing one line of local time, exception message and a fixed suffix.
                        using (StreamWriter sw = File.AppendText("TimeClassSetting.log"))
                        {
                            sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "342ydfgs");
                            sw.Flush();
                            sw.Close();
                        }

                    }
                    this.lboxTime.Items.RemoveAt(row);
                    al_time.RemoveAt(row);
                }
                else
                {
                    MessageBox.Show("请选择删除行");
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText("TimeClassSetting.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "wesdfd337k23234234ssd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// With nothing selected, adding the null SelectedItem or removing index -1 throws, and the
        /// catch turns that into a prompt to choose a category.
        /// </summary>
        private void buttHide_Click(object sender, EventArgs e)//我们在左侧选中的电影类别添加到右边框中
        {
            try
            {
                // buttOK later sets serverid '3' for every name in lboxHideClass, so moving the
                // item into that list is enough for OK to store it.
                this.lboxHideClass.Items.Add(this.lboxClass.SelectedItem);
                this.lboxClass.Items.RemoveAt(this.lboxClass.SelectedIndex);
                if (this.lboxClass.SelectedItems.Count > 0)
                {
                    MySqlHelper.ExecuteNonQuery(connectString, "update movieclass set serverid='3' where movieclassname=@movieclassname", new MySqlParameter("@movieclassname", this.lboxClass.SelectedItem.ToString()));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("请在左边框中选择要自动隐藏的类别！", "提示");
            }
        }

        /// <summary>
        /// The serverid update runs before RemoveAt so that SelectedItem still names the moved
        /// category. It writes '10' at once, and OK's reset leaves the category at '10' because it
        /// is no longer in the hidden list.
        /// </summary>
        private void buttView_Click(object sender, EventArgs e)//我们在右边框中选择电影类别重新显示，添加到左边框中
        {
            try
            {
                this.lboxClass.Items.Add(this.lboxHideClass.SelectedItem);
                if (this.lboxHideClass.SelectedItems.Count > 0)
                {
                    MySqlHelper.ExecuteNonQuery(connectString, "update movieclass set serverid='10' where movieclassname=@movieclassname", new MySqlParameter("@movieclassname", this.lboxHideClass.SelectedItem.ToString()));
                }
                this.lboxHideClass.Items.RemoveAt(this.lboxHideClass.SelectedIndex);
            }
            catch (Exception ex)
            {
                MessageBox.Show("请在右边框中选择要不自动隐藏的类别！", "提示");
            }
        }
        /// <summary>
        /// Sets isdelete to 1 in both movie and movie_m for the selected category's movies, joining
        /// on movieclassid1, and sets that category's serverid to '3'. Each list that has a
        /// selection is handled in turn, with its own confirmation. Items stay in their list, and a
        /// later OK resets serverid from list membership.
        /// </summary>
        private void buttHideh_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.lboxHideClass.SelectedItems.Count > 0 || this.lboxClass.SelectedItems.Count > 0)
                {

                    if (this.lboxHideClass.SelectedItems.Count > 0)
                    {
                        if (MessageBox.Show("你确认要立即隐藏" + this.lboxHideClass.SelectedItem.ToString() + "吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {

                            // The category is matched by name, so the movies of every movieclass
                            // row bearing that name are flagged.
                            string sql = "update movieclass c,movie m set  m.isdelete=1 where c.movieclassid=m.movieclassid1 and c.movieclassname=@movieclassname";
                            MySqlHelper.ExecuteNonQuery(connectString, sql, new MySqlParameter("@movieclassname", this.lboxHideClass.SelectedItem.ToString()));

                            sql = "update movieclass c,movie_m m set  m.isdelete=1 where c.movieclassid=m.movieclassid1 and c.movieclassname=@movieclassname";
                            MySqlHelper.ExecuteNonQuery(connectString, sql, new MySqlParameter("@movieclassname", this.lboxHideClass.SelectedItem.ToString()));
                            MySqlHelper.ExecuteNonQuery(connectString, "update movieclass set serverid='3' where movieclassname=@movieclassname", new MySqlParameter("@movieclassname", this.lboxHideClass.SelectedItem.ToString()));

                            MessageBox.Show("立即隐藏" + this.lboxHideClass.SelectedItem.ToString() + "成功！");
                        }
                    }
                    if (this.lboxClass.SelectedItems.Count > 0)
                    {
                        if (MessageBox.Show("你确认要立即隐藏" + this.lboxClass.SelectedItem.ToString() + "吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {

                            string sql = "update movieclass c,movie m set  m.isdelete=1 where c.movieclassid=m.movieclassid1 and c.movieclassname=@movieclassname";
                            MySqlHelper.ExecuteNonQuery(connectString, sql, new MySqlParameter("@movieclassname", this.lboxClass.SelectedItem.ToString()));

                            sql = "update movieclass c,movie_m m set  m.isdelete=1 where c.movieclassid=m.movieclassid1 and c.movieclassname=@movieclassname";
                            MySqlHelper.ExecuteNonQuery(connectString, sql, new MySqlParameter("@movieclassname", this.lboxClass.SelectedItem.ToString()));
                            MySqlHelper.ExecuteNonQuery(connectString, "update movieclass set serverid='3' where movieclassname=@movieclassname", new MySqlParameter("@movieclassname", this.lboxClass.SelectedItem.ToString()));

                            MessageBox.Show("立即隐藏" + this.lboxClass.SelectedItem.ToString() + "成功！");
                        }
                    }
                }
                else
                {
                    MessageBox.Show("请选择要立即隐藏的类别！");
                }

            }
            catch (Exception ex)
            {
                // Any exception ends the handler here; there is no transaction, so updates already
                // run before the failing one stay in place.
                MessageBox.Show("立即隐藏失败！请检查");
            }
        }
        /// <summary>
        /// Counterpart of buttHideh: sets isdelete to 0 in movie and movie_m for the selected
        /// category and sets its serverid to '10', handling the left list first.
        /// </summary>
        private void buttViewv_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.lboxClass.SelectedItems.Count > 0 || this.lboxHideClass.SelectedItems.Count > 0)
                {


                    if (this.lboxClass.SelectedItems.Count > 0)
                    {
                        if (MessageBox.Show("你确认要立即显示" + this.lboxClass.SelectedItem.ToString() + "吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {

                            string sql = "update movieclass c,movie m set m.isdelete=0 where c.movieclassid=m.movieclassid1 and c.movieclassname=@movieclassname";
                            MySqlHelper.ExecuteNonQuery(connectString, sql, new MySqlParameter("@movieclassname", this.lboxClass.SelectedItem.ToString()));

                            sql = "update movieclass c,movie_m m set m.isdelete=0 where c.movieclassid=m.movieclassid1 and c.movieclassname=@movieclassname";
                            MySqlHelper.ExecuteNonQuery(connectString, sql, new MySqlParameter("@movieclassname", this.lboxClass.SelectedItem.ToString()));
                            MySqlHelper.ExecuteNonQuery(connectString, "update movieclass set serverid='10' where movieclassname=@movieclassname", new MySqlParameter("@movieclassname", this.lboxClass.SelectedItem.ToString()));

                            MessageBox.Show("立即显示" + this.lboxClass.SelectedItem.ToString() + "成功！");
                        }
                    }
                    if (this.lboxHideClass.SelectedItems.Count > 0)
                    {
                        if (MessageBox.Show("你确认要立即显示" + this.lboxHideClass.SelectedItem.ToString() + "吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {

                            string sql = "update movieclass c,movie m set m.isdelete=0  where c.movieclassid=m.movieclassid1 and c.movieclassname=@movieclassname";
                            MySqlHelper.ExecuteNonQuery(connectString, sql, new MySqlParameter("@movieclassname", this.lboxHideClass.SelectedItem.ToString()));

                            sql = "update movieclass c,movie_m m set m.isdelete=0  where c.movieclassid=m.movieclassid1 and c.movieclassname=@movieclassname";
                            MySqlHelper.ExecuteNonQuery(connectString, sql, new MySqlParameter("@movieclassname", this.lboxHideClass.SelectedItem.ToString()));
                            MySqlHelper.ExecuteNonQuery(connectString, "update movieclass set serverid='10' where movieclassname=@movieclassname", new MySqlParameter("@movieclassname", this.lboxHideClass.SelectedItem.ToString()));

                            MessageBox.Show("立即显示" + this.lboxHideClass.SelectedItem.ToString() + "成功！");
                        }
                    }
                }
                else
                {
                    MessageBox.Show("请选择要立即显示的类别！");
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("立即显示失败！请检查");
            }
        }
        /// <summary>
        /// Closes without writing anything further; window deletions and immediate hide or show
        /// actions already done stay in the database.
        /// </summary>
        private void btnCancle_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs on each selection change in the hidden list and calls SetSelected(i, false) on
        /// lboxClass for indices from 0 up to lboxClass's selected-item count.
        /// </summary>
        private void lboxHideClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lboxClass.SelectedItems.Count > 0)
            {
                for (int i = 0; i < lboxClass.SelectedItems.Count; i++)
                {
                    this.lboxClass.SetSelected(i, false);
                }
            }
        }

        /// <summary>
        /// Same as lboxHideClass_SelectedIndexChanged with the two lists swapped.
        /// </summary>
        private void lboxClass_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (this.lboxHideClass.SelectedItems.Count > 0)
            {
                for (int i = 0; i < lboxHideClass.SelectedItems.Count; i++)
                {
                    this.lboxHideClass.SetSelected(i, false);
                }
            }
        }

        /// <summary>
        /// Opens the help page through AppCode.MhPublic; any exception from creating it or opening
        /// the page is swallowed with no message.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                AppCode.MhPublic mhp = new AppCode.MhPublic(); 
                mhp.openHelp("显示隐藏电影设置.htm");
            }
            catch
            {}
        }

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, applies layout and text from the form's resources, and subscribes
        /// every Click, SelectedIndexChanged, LinkClicked and Load handler in this class.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TimeClassSet));
            this.groupBox3 = new GroupBox();
            this.buttViewv = new Button();
            this.buttHideh = new Button();
            this.buttDel = new Button();
            this.buttOK = new Button();
            this.buttView = new Button();
            this.label2 = new Label();
            this.buttHide = new Button();
            this.lboxHideClass = new ListBox();
            this.label1 = new Label();
            this.groupBox1 = new GroupBox();
            this.label7 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label3 = new Label();
            this.buttAdd = new Button();
            this.endTime = new TextBox();
            this.startTime = new TextBox();
            this.lboxTime = new ListBox();
            this.lboxClass = new ListBox();
            this.btnCancle = new Button();
            this.linkLabel1 = new LinkLabel();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.buttViewv);
            this.groupBox3.Controls.Add(this.buttHideh);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // buttViewv
            // 
            resources.ApplyResources(this.buttViewv, "buttViewv");
            this.buttViewv.Name = "buttViewv";
            this.buttViewv.UseVisualStyleBackColor = true;
            this.buttViewv.Click += new EventHandler(this.buttViewv_Click);
            // 
            // buttHideh
            // 
            resources.ApplyResources(this.buttHideh, "buttHideh");
            this.buttHideh.Name = "buttHideh";
            this.buttHideh.UseVisualStyleBackColor = true;
            this.buttHideh.Click += new EventHandler(this.buttHideh_Click);
            // 
            // buttDel
            // 
            resources.ApplyResources(this.buttDel, "buttDel");
            this.buttDel.Name = "buttDel";
            this.buttDel.UseVisualStyleBackColor = true;
            this.buttDel.Click += new EventHandler(this.buttDel_Click);
            // 
            // buttOK
            // 
            resources.ApplyResources(this.buttOK, "buttOK");
            this.buttOK.Name = "buttOK";
            this.buttOK.UseVisualStyleBackColor = true;
            this.buttOK.Click += new EventHandler(this.buttOK_Click);
            // 
            // buttView
            // 
            resources.ApplyResources(this.buttView, "buttView");
            this.buttView.Name = "buttView";
            this.buttView.UseVisualStyleBackColor = true;
            this.buttView.Click += new EventHandler(this.buttView_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttHide
            // 
            resources.ApplyResources(this.buttHide, "buttHide");
            this.buttHide.Name = "buttHide";
            this.buttHide.UseVisualStyleBackColor = true;
            this.buttHide.Click += new EventHandler(this.buttHide_Click);
            // 
            // lboxHideClass
            // 
            this.lboxHideClass.FormattingEnabled = true;
            resources.ApplyResources(this.lboxHideClass, "lboxHideClass");
            this.lboxHideClass.Name = "lboxHideClass";
            this.lboxHideClass.SelectedIndexChanged += new EventHandler(this.lboxHideClass_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.buttAdd);
            this.groupBox1.Controls.Add(this.endTime);
            this.groupBox1.Controls.Add(this.startTime);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoEllipsis = true;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = Color.Blue;
            this.label6.Name = "label6";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = Color.Red;
            this.label3.Name = "label3";
            // 
            // buttAdd
            // 
            resources.ApplyResources(this.buttAdd, "buttAdd");
            this.buttAdd.Name = "buttAdd";
            this.buttAdd.UseVisualStyleBackColor = true;
            this.buttAdd.Click += new EventHandler(this.buttAdd_Click);
            // 
            // endTime
            // 
            resources.ApplyResources(this.endTime, "endTime");
            this.endTime.Name = "endTime";
            // 
            // startTime
            // 
            resources.ApplyResources(this.startTime, "startTime");
            this.startTime.Name = "startTime";
            // 
            // lboxTime
            // 
            this.lboxTime.FormattingEnabled = true;
            resources.ApplyResources(this.lboxTime, "lboxTime");
            this.lboxTime.Name = "lboxTime";
            // 
            // lboxClass
            // 
            this.lboxClass.FormattingEnabled = true;
            resources.ApplyResources(this.lboxClass, "lboxClass");
            this.lboxClass.Name = "lboxClass";
            this.lboxClass.SelectedIndexChanged += new EventHandler(this.lboxClass_SelectedIndexChanged);
            // 
            // btnCancle
            // 
            resources.ApplyResources(this.btnCancle, "btnCancle");
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.UseVisualStyleBackColor = true;
            this.btnCancle.Click += new EventHandler(this.btnCancle_Click);
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // TimeClassSet
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.btnCancle);
            this.Controls.Add(this.buttDel);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.buttOK);
            this.Controls.Add(this.buttView);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttHide);
            this.Controls.Add(this.lboxHideClass);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lboxTime);
            this.Controls.Add(this.lboxClass);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimeClassSet";
            this.Load += new EventHandler(this.TimeClassSet_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
