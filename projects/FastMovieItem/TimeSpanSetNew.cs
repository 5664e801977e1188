/*
 * Edits a weekly download schedule stored in the timetasknew table, along with a config flag named
 * isAgency that the checkbox switches. On load, isAgency "0" unchecks the box and binds the grid
 * to freshly queried rows, and any other value leaves the box checked and the grid disabled and
 * empty. Toggling the checkbox writes isAgency at once, then either removes the grid rows or
 * reloads them. Commit saves only the changed rows, inside a transaction, through an adapter that
 * dbconn prepares. Both buttons finish with ShowDownPath before closing.
 */
namespace FastMovieItem
{
    using MySql.Data.MySqlClient;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class TimeSpanSetNew : Form
    {
        private Button btnCancel;
        private Button btnCommit;
        private IContainer components = null;
        /// <summary>
        /// Copied from Program when the form is constructed, so a later change to
        /// Program.connectionString does not reach this instance.
        /// </summary>
        private string connectionString = Program.connectionString;
        private CheckBox checkBox1;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn hour;
        private LinkLabel linkLabel1;
        private DataGridViewCheckBoxColumn time0;
        private DataGridViewCheckBoxColumn time1;
        private DataGridViewCheckBoxColumn time10;
        private DataGridViewCheckBoxColumn time11;
        private DataGridViewCheckBoxColumn time12;
        private DataGridViewCheckBoxColumn time13;
        private DataGridViewCheckBoxColumn time14;
        private DataGridViewCheckBoxColumn time15;
        private DataGridViewCheckBoxColumn time16;
        private DataGridViewCheckBoxColumn time17;
        private DataGridViewCheckBoxColumn time18;
        private DataGridViewCheckBoxColumn time19;
        private DataGridViewCheckBoxColumn time2;
        private DataGridViewCheckBoxColumn time20;
        private DataGridViewCheckBoxColumn time21;
        private DataGridViewCheckBoxColumn time22;
        private DataGridViewCheckBoxColumn time23;
        private DataGridViewCheckBoxColumn time3;
        private DataGridViewCheckBoxColumn time4;
        private DataGridViewCheckBoxColumn time5;
        private DataGridViewCheckBoxColumn time6;
        private DataGridViewCheckBoxColumn time7;
        private DataGridViewCheckBoxColumn time8;
        private DataGridViewCheckBoxColumn time9;
        private DataGridViewTextBoxColumn id;
        /// <summary>
        /// Static, so it is shared by every instance of the form and replaced by each load or
        /// reload.
        /// </summary>
        private static DataTable timelist = null;
        /// <summary>
        /// Serves both to load the grid and as the adapter's select text, from which the command
        /// builder derives the save commands.
        /// </summary>
        private string sql = "SELECT * FROM timetasknew";

        /// <summary>
        /// conn and adapter are assigned by dbconn and reused afterwards by the save code, so
        /// dbconn must run before any save.
        /// </summary>
        private MySqlConnection conn;
        private MySqlDataAdapter adapter;
        private MySqlTransaction trans;
        
        public TimeSpanSetNew()
        {
            this.InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Opens a new connection, fills a table through a new adapter and closes the connection
        /// again. The connection and adapter stay in fields so that a save can reopen conn and call
        /// adapter.Update.
        /// </summary>
        private DataTable dbconn(string strSql)
        {
            this.conn = new MySqlConnection();
            this.conn.ConnectionString = connectionString;
            this.conn.Open();
            this.adapter = new MySqlDataAdapter(strSql, this.conn);
            
            
            DataTable dt = new DataTable();
            int n = this.adapter.Fill(dt);
           
            this.conn.Close();
            return dt;

        }
        /// <summary>
        /// Same save path as btnCommit_Click but without messages on success. Returns true when
        /// nothing changed or the save committed, and false after showing the error and rolling
        /// back.
        /// </summary>
        private bool dbUpdate()
        {
            DataTable dt = new DataTable();
            dt = dbconn(sql);
            // The filled rows are thrown away and only the side effect of preparing conn and
            // adapter is kept.
            dt.Rows.Clear();

            DataTable dt1 = new DataTable();
            dt1 = (DataTable)(dataGridView1.DataSource);

            // GetChanges returns null when nothing is modified, and the short-circuit keeps Rows
            // from being read on null.
            if ((dt1.GetChanges() == null) || (dt1.GetChanges().Rows.Count <= 0))
            {
                return true;
            }
            dt = dt1.GetChanges();
            try
            {
                conn.Open();
                trans = conn.BeginTransaction();
                // The builder generates the update statements from the adapter's SELECT, which
                // needs the key column (ID) in the result.
                MySqlCommandBuilder builder = new MySqlCommandBuilder(adapter);
                int i = adapter.Update(dt);
                trans.Commit();
                conn.Close();
                return true;

            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                trans.Rollback();
                return false;
            }
        }

        /// <summary>
        /// Grid columns are added in the order hour, time0 to time23, then id. Each one binds by
        /// DataPropertyName to a table column: hour to weekday, timeN to timeN, and the hidden id
        /// to ID. The checkbox starts checked before its handler is attached, so that initial value
        /// raises no event.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TimeSpanSetNew));
            this.btnCancel = new Button();
            this.btnCommit = new Button();
            this.dataGridView1 = new DataGridView();
            this.time0 = new DataGridViewCheckBoxColumn();
            this.time1 = new DataGridViewCheckBoxColumn();
            this.time3 = new DataGridViewCheckBoxColumn();
            this.time4 = new DataGridViewCheckBoxColumn();
            this.time5 = new DataGridViewCheckBoxColumn();
            this.time6 = new DataGridViewCheckBoxColumn();
            this.time7 = new DataGridViewCheckBoxColumn();
            this.time8 = new DataGridViewCheckBoxColumn();
            this.time9 = new DataGridViewCheckBoxColumn();
            this.time10 = new DataGridViewCheckBoxColumn();
            this.time11 = new DataGridViewCheckBoxColumn();
            this.time12 = new DataGridViewCheckBoxColumn();
            this.time13 = new DataGridViewCheckBoxColumn();
            this.time14 = new DataGridViewCheckBoxColumn();
            this.time15 = new DataGridViewCheckBoxColumn();
            this.time16 = new DataGridViewCheckBoxColumn();
            this.time17 = new DataGridViewCheckBoxColumn();
            this.time18 = new DataGridViewCheckBoxColumn();
            this.time19 = new DataGridViewCheckBoxColumn();
            this.time20 = new DataGridViewCheckBoxColumn();
            this.time21 = new DataGridViewCheckBoxColumn();
            this.time22 = new DataGridViewCheckBoxColumn();
            this.time23 = new DataGridViewCheckBoxColumn();
            this.time2 = new DataGridViewCheckBoxColumn();
            this.hour = new DataGridViewTextBoxColumn();
            this.linkLabel1 = new LinkLabel();
            this.checkBox1 = new CheckBox();
            this.id = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)this.dataGridView1).BeginInit();
            base.SuspendLayout();
            this.btnCancel.Location = new Point(0x14c, 0x169);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x4b, 20);
            this.btnCancel.TabIndex = 0x1c;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnCommit.Location = new Point(0xbb, 0x169);
            this.btnCommit.Name = "btnCommit";
            this.btnCommit.Size = new Size(0x4b, 20);
            this.btnCommit.TabIndex = 0x18;
            this.btnCommit.Text = "提交";
            this.btnCommit.UseVisualStyleBackColor = true;
            this.btnCommit.Click += new EventHandler(this.btnCommit_Click);
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.ColumnHeadersHeight = 0x12;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.hour, this.time0, this.time1, this.time2, this.time3, this.time4, this.time5, this.time6, this.time7, this.time8, this.time9, this.time10, this.time11, this.time12, this.time13, this.time14, this.time15, this.time16, this.time17, this.time18, this.time19, this.time20, this.time21, this.time22, this.time23, this.id });
            this.dataGridView1.Location = new Point(7, 0x4b);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidth = 4;
            this.dataGridView1.RowTemplate.Height = 30;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dataGridView1.Size = new Size(600, 0xf8);
            this.dataGridView1.TabIndex = 0x1b;
            this.time0.DataPropertyName = "time0";
            this.time0.HeaderText = "0";
            this.time0.Name = "time0";
            this.time0.Resizable = DataGridViewTriState.True;
            this.time0.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time0.Width = 0x16;
            this.time1.DataPropertyName = "time1";
            this.time1.HeaderText = "1";
            this.time1.Name = "time1";
            this.time1.Resizable = DataGridViewTriState.True;
            this.time1.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time1.Width = 0x1a;
            this.time3.DataPropertyName = "time3";
            this.time3.HeaderText = "3";
            this.time3.Name = "time3";
            this.time3.Resizable = DataGridViewTriState.True;
            this.time3.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time3.Width = 0x16;
            this.time4.DataPropertyName = "time4";
            this.time4.HeaderText = "4";
            this.time4.Name = "time4";
            this.time4.Resizable = DataGridViewTriState.True;
            this.time4.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time4.Width = 0x16;
            this.time5.DataPropertyName = "time5";
            this.time5.HeaderText = "5";
            this.time5.Name = "time5";
            this.time5.Resizable = DataGridViewTriState.True;
            this.time5.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time5.Width = 0x16;
            this.time6.DataPropertyName = "time6";
            this.time6.HeaderText = "6";
            this.time6.Name = "time6";
            this.time6.Resizable = DataGridViewTriState.True;
            this.time6.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time6.Width = 0x16;
            this.time7.DataPropertyName = "time7";
            this.time7.HeaderText = "7";
            this.time7.Name = "time7";
            this.time7.Resizable = DataGridViewTriState.True;
            this.time7.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time7.Width = 0x16;
            this.time8.DataPropertyName = "time8";
            this.time8.HeaderText = "8";
            this.time8.Name = "time8";
            this.time8.Resizable = DataGridViewTriState.True;
            this.time8.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time8.Width = 0x16;
            this.time9.DataPropertyName = "time9";
            this.time9.HeaderText = "9";
            this.time9.Name = "time9";
            this.time9.Resizable = DataGridViewTriState.True;
            this.time9.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time9.Width = 0x16;
            this.time10.DataPropertyName = "time10";
            this.time10.HeaderText = "10";
            this.time10.Name = "time10";
            this.time10.Resizable = DataGridViewTriState.True;
            this.time10.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time10.Width = 0x16;
            this.time11.DataPropertyName = "time11";
            this.time11.HeaderText = "11";
            this.time11.Name = "time11";
            this.time11.Resizable = DataGridViewTriState.True;
            this.time11.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time11.Width = 0x16;
            this.time12.DataPropertyName = "time12";
            this.time12.HeaderText = "12";
            this.time12.Name = "time12";
            this.time12.Resizable = DataGridViewTriState.True;
            this.time12.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time12.Width = 0x16;
            this.time13.DataPropertyName = "time13";
            this.time13.HeaderText = "13";
            this.time13.Name = "time13";
            this.time13.Resizable = DataGridViewTriState.True;
            this.time13.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time13.Width = 0x16;
            this.time14.DataPropertyName = "time14";
            this.time14.HeaderText = "14";
            this.time14.Name = "time14";
            this.time14.Resizable = DataGridViewTriState.True;
            this.time14.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time14.Width = 0x16;
            this.time15.DataPropertyName = "time15";
            this.time15.HeaderText = "15";
            this.time15.Name = "time15";
            this.time15.Resizable = DataGridViewTriState.True;
            this.time15.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time15.Width = 0x16;
            this.time16.DataPropertyName = "time16";
            this.time16.HeaderText = "16";
            this.time16.Name = "time16";
            this.time16.Resizable = DataGridViewTriState.True;
            this.time16.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time16.Width = 0x16;
            this.time17.DataPropertyName = "time17";
            this.time17.HeaderText = "17";
            this.time17.Name = "time17";
            this.time17.Resizable = DataGridViewTriState.True;
            this.time17.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time17.Width = 0x16;
            this.time18.DataPropertyName = "time18";
            this.time18.HeaderText = "18";
            this.time18.Name = "time18";
            this.time18.Resizable = DataGridViewTriState.True;
            this.time18.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time18.Width = 0x16;
            this.time19.DataPropertyName = "time19";
            this.time19.HeaderText = "19";
            this.time19.Name = "time19";
            this.time19.Resizable = DataGridViewTriState.True;
            this.time19.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time19.Width = 0x16;
            this.time20.DataPropertyName = "time20";
            this.time20.HeaderText = "20";
            this.time20.Name = "time20";
            this.time20.Resizable = DataGridViewTriState.True;
            this.time20.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time20.Width = 0x16;
            this.time21.DataPropertyName = "time21";
            this.time21.HeaderText = "21";
            this.time21.Name = "time21";
            this.time21.Resizable = DataGridViewTriState.True;
            this.time21.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time21.Width = 0x16;
            this.time22.DataPropertyName = "time22";
            this.time22.HeaderText = "22";
            this.time22.Name = "time22";
            this.time22.Resizable = DataGridViewTriState.True;
            this.time22.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time22.Width = 0x16;
            this.time23.DataPropertyName = "time23";
            this.time23.HeaderText = "23";
            this.time23.Name = "time23";
            this.time23.Resizable = DataGridViewTriState.True;
            this.time23.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time23.Width = 0x16;
            this.time2.DataPropertyName = "time2";
            this.time2.HeaderText = "2";
            this.time2.Name = "time2";
            this.time2.Resizable = DataGridViewTriState.True;
            this.time2.SortMode = DataGridViewColumnSortMode.Automatic;
            this.time2.Width = 0x16;
            this.hour.DataPropertyName = "weekday";
            this.hour.HeaderText = @"星期\小时";
            this.hour.Name = "hour";
            this.hour.ReadOnly = true;
            this.hour.Width = 0x41;
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new Point(530, 0x182);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new Size(0x4d, 12);
            this.linkLabel1.TabIndex = 0x1a;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "设置详细说明";
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = CheckState.Checked;
            this.checkBox1.ForeColor = Color.DeepSkyBlue;
            this.checkBox1.Location = new Point(7, 20);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.RightToLeft = RightToLeft.Yes;
            this.checkBox1.Size = new Size(600, 0x23);
            this.checkBox1.TabIndex = 20;
            this.checkBox1.Text = "若您勾选中右边的选择框,您的自定义时间点下载将被取消,改为一直下载影片;如果没有勾选则按照您在下边一周内每天设置的时间点下载.该设置将在下一次启动程序生效";
            this.checkBox1.TextAlign = ContentAlignment.MiddleRight;
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
            this.id.DataPropertyName = "ID";
            this.id.HeaderText = "ID";
            this.id.Name = "id";
            this.id.Visible = false;
            this.id.Width = 5;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x269, 0x1a3);
            base.Controls.Add(this.checkBox1);
            base.Controls.Add(this.dataGridView1);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnCommit);
            base.Controls.Add(this.linkLabel1);
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "TimeSpanSetNew";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "设置时间段下载";
            base.Load += new EventHandler(this.TimeSpanSet1_Load);
            ((ISupportInitialize)this.dataGridView1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
        private void TimeSpanSet1_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Reads the first config row. An empty result throws, and the catch below logs it.
                string isAgency = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, "select isAgency from config limit 1").Tables[0].Rows[0]["isAgency"].ToString();

                if (isAgency == "0")
                {
                    // Setting Checked raises CheckedChanged, but the grid is still enabled here,
                    // so the handler's unchecked branch does nothing. No extra query or config
                    // write happens.
                    checkBox1.Checked = false;
                    dataGridView1.Enabled = true;
                    timelist = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, sql).Tables[0];               
                    dataGridView1.DataSource = timelist;
                }
                else
                {
                    // The box is already checked from InitializeComponent, so no event fires and
                    // the grid stays unbound.
                    checkBox1.Checked = true;
                    dataGridView1.Enabled = false;
                }
                
            }
            catch (Exception ex)
            {
                // Appends to a log file in the current working directory with a timestamp and the
                // message.
                using (StreamWriter sw = File.AppendText("TemeSpanSet.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "初始化设置下载时间段出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (checkBox1.Checked)
                {
                    // The Enabled test means the handler only acts when the state actually
                    // changes.
                    if (dataGridView1.Enabled == true)
                    {
                        dataGridView1.Enabled = false;
                        // Removes at most seven rows from the top of the grid. The Count check
                        // stops early if fewer rows are shown.
                        for (int i = 0; i < 7; i++)
                        {
                            if (dataGridView1.Rows.Count > 0)
                            {
                                dataGridView1.Rows.Remove(dataGridView1.Rows[0]);
                            }
                        }
                        // Persisted immediately, so pressing Cancel does not undo it.
                        MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "update config set isAgency = 1");
                    }
                }
                else
                {
                    // The grid is enabled again and reloaded from the database, which drops any
                    // earlier unsaved edits.
                    if (dataGridView1.Enabled == false)
                    {
                        dataGridView1.Enabled = true;
                        timelist = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, sql).Tables[0];
                        dataGridView1.DataSource = timelist;
                        MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "update config set isAgency = 0");
                    }
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText("TemeSpanSet.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "设置是否自动下载出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        private void btnCommit_Click(object sender, System.EventArgs e)
        {
            try
            {
                // When the box is checked, no grid data is saved.
                if (checkBox1.Checked == true)
                {
                    this.ShowDownPath();
                    this.Close();
                }
                else
                {

                    DataTable datatable = new DataTable();
                    datatable = (DataTable)dataGridView1.DataSource;
                    if ((datatable.GetChanges() == null) || (datatable.GetChanges().Rows.Count <= 0))
                    {
                        MessageBox.Show("没有要保存的数据");
                        return;
                    }
                   

                    // dbconn is called only to leave conn and adapter ready, and its rows are
                    // replaced by the changed rows.
                    DataTable dt = new DataTable();
                    dt = dbconn(sql);
                    dt.Rows.Clear();
                    dt = datatable.GetChanges();

                    try
                    {
                        conn.Open();
                        trans = conn.BeginTransaction();
                        MySqlCommandBuilder builder = new MySqlCommandBuilder(adapter);
                        int i = adapter.Update(dt);
                        trans.Commit();
                        conn.Close();
                        // The form closes only after a successful commit. After a rollback it
                        // stays open with the edits still pending.
                        MessageBox.Show("保存成功");

                        this.ShowDownPath();
                        this.Close();
                    }

                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message.ToString());
                        trans.Rollback();

                    }                    
                }
            }
            catch (Exception ex1)
            {
                using (StreamWriter sw = File.AppendText("TemeSpanSet.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + "设置是否1自动下载出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Closes without saving grid edits, while an isAgency change made through the checkbox
        /// stays written.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.ShowDownPath();
                this.Close();
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText("TemeSpanSet.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "设置时间出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// When panelDownLoad._saveDirPath is null, calls ReghtMenu.formopen and shows a new
        /// DownPath form. Otherwise it does nothing.
        /// </summary>
        private void ShowDownPath()
        {
            string[] _saveDirPath = panelDownLoad._saveDirPath;
            if (_saveDirPath == null)
            {
                ReghtMenu.formopen();
                DownPath f1 = new DownPath();
                f1.Show();
                return;
            }
        }

    }
}
