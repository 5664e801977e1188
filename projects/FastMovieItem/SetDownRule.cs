/*
 * A Windows Forms dialog that edits an ordered list of download rules kept in the MySQL table
 * downloadrule. On load it fills two static id-to-name maps from movieclass and moviearea. It then
 * binds the rule table to the grid, turning the semicolon-separated id lists into names and the
 * IsAdd flag into 是/否 text. Menu actions write straight to the database, set iIsUP to 1 and rebind
 * the grid; saving hands the rules to MhPublic and sets iIsUP to 2, which the closing handler
 * reads. The static fields bIsEdit, iRuleID and iViewID pass the chosen row to the DownRuleInfo
 * and ShowRuleInfo forms opened from here.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.IO;


namespace FastMovieItem
{
    /// <summary>
    /// Modal-style rule editor; all persistence goes through MySqlHelper with the shared connection
    /// string, so the grid is only a view that is rebuilt after each change.
    /// </summary>
    public class SetDownRule : System.Windows.Forms.Form
    {

        private Button btnUpToExt;
        private Label label5;
        private IContainer components;
        private ContextMenuStrip contextMenuStrip2;
        ToolStripMenuItem tsmiAdd;
        ToolStripMenuItem tsmiEdit;
        ToolStripMenuItem tsmiUP;
        ToolStripMenuItem tsmiDown;
        ToolStripMenuItem tsmiDel;
        ToolStripMenuItem tsmiShowMovie;
        private DataGridView dgvRule;
        private Label lbRule;
        /// <summary>
        /// Copied from Program when the form is constructed; every query in this form uses it.
        /// </summary>
        string connectionString = Program.connectionString;
        private DataGridViewTextBoxColumn ID;
        private DataGridViewTextBoxColumn RuleID;
        private DataGridViewTextBoxColumn MovieAgeB;
        private DataGridViewTextBoxColumn MovieAgeE;
        private DataGridViewTextBoxColumn MovieClassID;
        private DataGridViewTextBoxColumn MovieAreaID;
        private DataGridViewTextBoxColumn MoviePlayer;
        private DataGridViewTextBoxColumn IsAdd;
        private DataGridViewTextBoxColumn MovieLevel;
        private LinkLabel linkLabel1;
        private Button btnReLoad;
        ToolStripSeparator toolStripSeparator1;
        ToolStripSeparator toolStripSeparator2;
        ToolStripMenuItem tsmiDelAll;
        ToolStripSeparator toolStripSeparator3;
        /// <summary>
        /// Set to 1 by each action that changes rules (move, delete, delete all, add, edit,
        /// restore) and to 2 only after saving; the save button does nothing while it is 0.
        /// </summary>
        int iIsUP = 0;   //iIsUP=0表示没有修改,iIsUP=1表示已修改,iIsUP=2表示已更新



        /// <summary>
        /// Set to false before DownRuleInfo is opened for an add and to true before an edit; being
        /// static, it can be read without a reference to this form.
        /// </summary>
        public static bool bIsEdit = false;
        /// <summary>
        /// Maps a MovieClassID, stored as a string, to its name; the string keys match the pieces
        /// produced by splitting the grid's id lists. Static, so it is shared by every instance and
        /// refilled on each load.
        /// </summary>
        public static Hashtable _htMovieClass = new Hashtable();
        /// <summary>
        /// Same as _htMovieClass but for MovieAreaID to area name.
        /// </summary>
        public static Hashtable _htMovieArea = new Hashtable();
        /// <summary>
        /// Latest result of the ordered rule query; its DefaultView is the grid's data source.
        /// </summary>
        DataTable dtRule;
        /// <summary>
        /// ID of the selected rule row, set just before ShowRuleInfo or DownRuleInfo is opened.
        /// </summary>
        public static int iViewID;
        /// <summary>
        /// For an add, the count of rule rows; for an edit, the RuleID of the current row.
        /// </summary>
        public static int iRuleID;
        /// <summary>
        /// The batch process started by Proc_Start and polled by ImportRulesql until it exits.
        /// </summary>
        private Process proc1;
		public SetDownRule()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
            
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetDownRule));
            this.btnUpToExt = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiUP = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDown = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDelAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiShowMovie = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvRule = new System.Windows.Forms.DataGridView();
            this.ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RuleID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MovieAgeB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MovieAgeE = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MovieClassID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MovieAreaID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MoviePlayer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsAdd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MovieLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lbRule = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.btnReLoad = new System.Windows.Forms.Button();
            this.contextMenuStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRule)).BeginInit();
            this.SuspendLayout();
            // 
            // btnUpToExt
            // 
            this.btnUpToExt.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnUpToExt.Location = new System.Drawing.Point(242, 447);
            this.btnUpToExt.Name = "btnUpToExt";
            this.btnUpToExt.Size = new System.Drawing.Size(75, 23);
            this.btnUpToExt.TabIndex = 25;
            this.btnUpToExt.Text = "保存设置";
            this.btnUpToExt.UseVisualStyleBackColor = true;
            this.btnUpToExt.Click += new System.EventHandler(this.btnUpToExt_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 12);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(443, 12);
            this.label5.TabIndex = 26;
            this.label5.Text = "下载顺序将按你设置的下载规则从上到下依次自动设置.都设置完后请点击保存设置";
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAdd,
            this.tsmiEdit,
            this.toolStripSeparator1,
            this.tsmiUP,
            this.tsmiDown,
            this.toolStripSeparator2,
            this.tsmiDel,
            this.tsmiDelAll,
            this.toolStripSeparator3,
            this.tsmiShowMovie});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(167, 176);
            // 
            // tsmiAdd
            // 
            this.tsmiAdd.Name = "tsmiAdd";
            this.tsmiAdd.Size = new System.Drawing.Size(166, 22);
            this.tsmiAdd.Text = "添加";
            this.tsmiAdd.Click += new System.EventHandler(this.tsmiAdd_Click);
            // 
            // tsmiEdit
            // 
            this.tsmiEdit.Name = "tsmiEdit";
            this.tsmiEdit.Size = new System.Drawing.Size(166, 22);
            this.tsmiEdit.Text = "编辑";
            this.tsmiEdit.Click += new System.EventHandler(this.tsmiEdit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(163, 6);
            // 
            // tsmiUP
            // 
            this.tsmiUP.Name = "tsmiUP";
            this.tsmiUP.Size = new System.Drawing.Size(166, 22);
            this.tsmiUP.Text = "上移";
            this.tsmiUP.Click += new System.EventHandler(this.tsmiUP_Click);
            // 
            // tsmiDown
            // 
            this.tsmiDown.Name = "tsmiDown";
            this.tsmiDown.Size = new System.Drawing.Size(166, 22);
            this.tsmiDown.Text = "下移";
            this.tsmiDown.Click += new System.EventHandler(this.tsmiDown_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(163, 6);
            // 
            // tsmiDel
            // 
            this.tsmiDel.Name = "tsmiDel";
            this.tsmiDel.Size = new System.Drawing.Size(166, 22);
            this.tsmiDel.Text = "删除";
            this.tsmiDel.Click += new System.EventHandler(this.tsmiDel_Click);
            // 
            // tsmiDelAll
            // 
            this.tsmiDelAll.Name = "tsmiDelAll";
            this.tsmiDelAll.Size = new System.Drawing.Size(166, 22);
            this.tsmiDelAll.Text = "删除所有规则";
            this.tsmiDelAll.Click += new System.EventHandler(this.tsmiDelAll_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(163, 6);
            // 
            // tsmiShowMovie
            // 
            this.tsmiShowMovie.Name = "tsmiShowMovie";
            this.tsmiShowMovie.Size = new System.Drawing.Size(166, 22);
            this.tsmiShowMovie.Text = "查看该规则的电影";
            this.tsmiShowMovie.Click += new System.EventHandler(this.tsmiShowMovie_Click);
            // 
            // dgvRule
            // 
            this.dgvRule.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dgvRule.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRule.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ID,
            this.RuleID,
            this.MovieAgeB,
            this.MovieAgeE,
            this.MovieClassID,
            this.MovieAreaID,
            this.MoviePlayer,
            this.IsAdd,
            this.MovieLevel});
            this.dgvRule.ContextMenuStrip = this.contextMenuStrip2;
            this.dgvRule.Location = new System.Drawing.Point(3, 33);
            this.dgvRule.MultiSelect = false;
            this.dgvRule.Name = "dgvRule";
            this.dgvRule.ReadOnly = true;
            this.dgvRule.RowHeadersVisible = false;
            this.dgvRule.RowTemplate.Height = 23;
            this.dgvRule.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvRule.Size = new System.Drawing.Size(702, 395);
            this.dgvRule.TabIndex = 27;
            this.dgvRule.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRule_CellClick);
            // 
            // ID
            // 
            this.ID.DataPropertyName = "ID";
            this.ID.HeaderText = "ID";
            this.ID.Name = "ID";
            this.ID.ReadOnly = true;
            this.ID.Visible = false;
            // 
            // RuleID
            // 
            this.RuleID.DataPropertyName = "RuleID";
            this.RuleID.HeaderText = "规则";
            this.RuleID.Name = "RuleID";
            this.RuleID.ReadOnly = true;
            this.RuleID.Width = 38;
            // 
            // MovieAgeB
            // 
            this.MovieAgeB.DataPropertyName = "MovieAgeB";
            this.MovieAgeB.HeaderText = "开始年代";
            this.MovieAgeB.Name = "MovieAgeB";
            this.MovieAgeB.ReadOnly = true;
            this.MovieAgeB.Width = 78;
            // 
            // MovieAgeE
            // 
            this.MovieAgeE.DataPropertyName = "MovieAgeE";
            this.MovieAgeE.HeaderText = "结束年代";
            this.MovieAgeE.Name = "MovieAgeE";
            this.MovieAgeE.ReadOnly = true;
            this.MovieAgeE.Width = 78;
            // 
            // MovieClassID
            // 
            this.MovieClassID.DataPropertyName = "MovieClassID";
            this.MovieClassID.HeaderText = "电影类别";
            this.MovieClassID.Name = "MovieClassID";
            this.MovieClassID.ReadOnly = true;
            this.MovieClassID.Width = 140;
            // 
            // MovieAreaID
            // 
            this.MovieAreaID.DataPropertyName = "MovieAreaID";
            this.MovieAreaID.HeaderText = "地区";
            this.MovieAreaID.Name = "MovieAreaID";
            this.MovieAreaID.ReadOnly = true;
            this.MovieAreaID.Width = 120;
            // 
            // MoviePlayer
            // 
            this.MoviePlayer.DataPropertyName = "MoviePlayer";
            this.MoviePlayer.HeaderText = "主要演员";
            this.MoviePlayer.Name = "MoviePlayer";
            this.MoviePlayer.ReadOnly = true;
            // 
            // IsAdd
            // 
            this.IsAdd.DataPropertyName = "IsAdd";
            this.IsAdd.HeaderText = "补集";
            this.IsAdd.Name = "IsAdd";
            this.IsAdd.ReadOnly = true;
            this.IsAdd.Width = 38;
            // 
            // MovieLevel
            // 
            this.MovieLevel.DataPropertyName = "MovieLevel";
            this.MovieLevel.HeaderText = "电影级别";
            this.MovieLevel.Name = "MovieLevel";
            this.MovieLevel.ReadOnly = true;
            this.MovieLevel.Width = 78;
            // 
            // lbRule
            // 
            this.lbRule.AutoSize = true;
            this.lbRule.Location = new System.Drawing.Point(9, 437);
            this.lbRule.Name = "lbRule";
            this.lbRule.Size = new System.Drawing.Size(0, 12);
            this.lbRule.TabIndex = 28;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(569, 12);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(125, 12);
            this.linkLabel1.TabIndex = 29;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "下载规则设置详细说明";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // btnReLoad
            // 
            this.btnReLoad.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnReLoad.Location = new System.Drawing.Point(377, 447);
            this.btnReLoad.Name = "btnReLoad";
            this.btnReLoad.Size = new System.Drawing.Size(75, 23);
            this.btnReLoad.TabIndex = 30;
            this.btnReLoad.Text = "恢复默认";
            this.btnReLoad.UseVisualStyleBackColor = true;
            this.btnReLoad.Click += new System.EventHandler(this.btnReLoad_Click);
            // 
            // SetDownRule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(705, 482);
            this.Controls.Add(this.btnReLoad);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.dgvRule);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lbRule);
            this.Controls.Add(this.btnUpToExt);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetDownRule";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设置下载规则";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetDownRule_FormClosing);
            this.Load += new System.EventHandler(this.SetDownRule_Load);
            this.contextMenuStrip2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvRule)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
        #region 自定义方法

        /// <summary>
        /// Rebuilds both lookup maps from the database; must run before BindRuleLvg, which looks
        /// ids up in them.
        /// </summary>
        private void BindHashTable()
        {
            try
            {
                // Clearing first matters because Hashtable.Add throws on a key that is already
                // present, which would happen on a second load.
                _htMovieArea.Clear();
                _htMovieClass.Clear();

                // Tables[0] is the only result set of the select; columns are read by name, so any
                // extra columns are ignored.
                DataTable dt = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString,"select * from movieclass").Tables[0];
                foreach (DataRow dr in dt.Rows)
                {
                    // A duplicate MovieClassID in the table makes Add throw; the catch below logs
                    // it and the maps stay partly filled.
                    _htMovieClass.Add(dr["MovieClassID"].ToString(), dr["MovieClassName"].ToString());
                }
                DataTable dt2 = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, "select * from moviearea").Tables[0];
                foreach (DataRow dr in dt2.Rows)
                {
                    _htMovieArea.Add(dr["MovieAreaID"].ToString(), dr["MovieAreaName"].ToString());
                }
            }
            catch (Exception mye)
            {
                // File.CreateText replaces any earlier content, so the log holds only the latest
                // failure.
                StreamWriter sw = File.CreateText(Application.StartupPath + "\\setdownrule.log");
                sw.WriteLine(System.DateTime.Now.ToString() + " " + mye.Message + "绑定类别和地区的HashTable出错");
                sw.Flush();
                sw.Close();
            }

          
        }
        /// <summary>
        /// Reloads the rules ordered by RuleID and rewrites the display cells in place, so the row
        /// order on screen is the rule priority order that the up and down actions depend on.
        /// </summary>
        private void BindRuleLvg()
        {
            try
            {
                string sql = "Select * From downloadrule order by RuleID";
                dtRule = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString,sql).Tables[0];
                dgvRule.DataSource = dtRule.DefaultView;
                string strs,strc;

                // The last grid row is never treated as a rule anywhere in this form, so a grid of
                // one row means there is nothing to translate.
                if (dgvRule.Rows.Count>1)
                {
                    strs = "";
                    strc = "";
                   
                    // Stops before the last grid row, matching the check above.
                    for (int i = 0; i < dgvRule.Rows.Count - 1; i++)
                    {
                        string[] str;
                        string[] str1;
                        
                        // Empty id lists are left empty so ShowRuleInfo can skip them.
                        if (dgvRule.Rows[i].Cells["MovieClassID"].Value.ToString().Trim() != "")
                        {
                            strs = "";
                            // For a stored value such as "2;5" the split gives "2" and "5", and
                            // each is looked up in _htMovieClass, producing "name2;name5;".
                            str = dgvRule.Rows[i].Cells["MovieClassID"].Value.ToString().Trim().Split(';');
                            foreach (string s in str)
                            {
                                // An id absent from the map makes the indexer return null, so
                                // ToString throws and the catch ends the loop, leaving later rows
                                // untranslated.
                                strs = strs + _htMovieClass[s.ToString()].ToString() + ";";
                            }
                            if (strs != "")
                            {
                                // Removes the trailing separator added by the loop, e.g.
                                // "name2;name5;" becomes "name2;name5".
                                strs = strs.Substring(0, strs.LastIndexOf(";"));
                            }

                            // After this the cell holds names rather than ids, so later code
                            // identifies rows only by the ID and RuleID columns.
                            dgvRule.Rows[i].Cells["MovieClassID"].Value = strs.ToString();
                        }

                        // Same translation for the area list, using _htMovieArea.
                        if (dgvRule.Rows[i].Cells["MovieAreaID"].Value.ToString().Trim() != "")
                        {
                            strc = "";
                            str1 = dgvRule.Rows[i].Cells["MovieAreaID"].Value.ToString().Trim().Split(';');
                            foreach (string s in str1)
                            {
                                strc = strc + _htMovieArea[s.ToString()].ToString() + ";";
                            }
                            if (strc != "")
                            {
                                strc = strc.Substring(0, strc.LastIndexOf(";"));
                            }
                            dgvRule.Rows[i].Cells["MovieAreaID"].Value = strc.ToString();
                        }
                        // Only the exact text "1" counts as 是; any other value, including empty,
                        // is shown as 否.
                        if (dgvRule.Rows[i].Cells["IsAdd"].Value.ToString().Trim() == "1")
                            dgvRule.Rows[i].Cells["IsAdd"].Value = "是";
                        else
                            dgvRule.Rows[i].Cells["IsAdd"].Value = "否";
                     
                        
                    }
                }

            }
            catch (Exception mye)
            {
                // Failures go to bindrule.log in the program folder and the grid keeps whatever it
                // had already shown.
                StreamWriter sw = File.CreateText(Application.StartupPath + "\\bindrule.log");
                sw.WriteLine(System.DateTime.Now.ToString() + " " + mye.Message + "显示规则出错");
                sw.Flush();
                sw.Close();
            }
        }


        #endregion

        #region 窗体事件方法
        /// <summary>
        /// Order matters: the maps must exist before the rules are translated for display.
        /// </summary>
        private void SetDownRule_Load(object sender, EventArgs e)
        {
            try
            {
               

                BindHashTable();
                BindRuleLvg();
            }
            catch (Exception mye)
            {
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + " " + mye.Message + "初始化出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Swaps the RuleID values of two rows: row iIDF gets iRuleIDB and row iIDB gets iRuleIDF.
        /// For example, id 7 with RuleID 3 and the row above it, id 4 with RuleID 2, end as id 7
        /// with 2 and id 4 with 3, and the rebind shows them in the new order.
        /// </summary>
        private void SortRuleID(int iIDF,int iRuleIDF,int iIDB,int iRuleIDB)
        {
            try
            {
                string sql, sqlbf;
                // The values are integers converted by concatenation, so the statement text is
                // just the numbers.
                sql = "update downloadrule set ruleid=" + iRuleIDB + " where id=" + iIDF + "";
                sqlbf = "update downloadrule set ruleid=" + iRuleIDF + " where id=" + iIDB + "";
                MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, sql);
                MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, sqlbf);
                iIsUP = 1;
                // Rebinding re-sorts by RuleID, which is what moves the row on screen.
                BindRuleLvg();
            }
            catch (Exception mye)
            {
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + " " + mye.Message + "移动级别时出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Pushes the saved rules into downloadext, but only after something has changed in this
        /// session.
        /// </summary>
        private void btnUpToExt_Click(object sender, EventArgs e)
        {
            try
            {
                if (iIsUP != 0)
                {
                    try
                    {
                        this.Text = "正在保存设置，请稍侯...";
                        // The form is disabled so no rule can be changed while the rules are being
                        // applied.
                        this.Enabled = false;
                        try
                        {
                            // Resets movielevel on every downloadext row before the rules are
                            // reapplied; a failure here is ignored and the save continues.
                            MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString,"update downloadext set movielevel=0");
                        }
                        catch
                        {
                        }
                        FastMovieItem.AppCode.MhPublic.Rule_UpTo_downloadext(true);
                        // The phone variant runs only when the download panel has phone use
                        // switched on.
                        if(panelDownLoad.bIsUsePhone)
                            FastMovieItem.AppCode.MhPublic.Rule_UpTo_downloadextPhone(true);
                    }
                    catch (Exception mye)
                    {
                        // This and the following logs use a relative path, so the file is created
                        // in the current working directory rather than the program folder.
                        using (StreamWriter sw = File.CreateText("setdownrule.log"))
                        {
                            sw.WriteLine(System.DateTime.Now.ToString() + "  " + mye.Message + "保存设置出错1");
                            sw.Flush();
                            sw.Close();
                        }
                        MessageBox.Show("保存失败！");
                    }
                    try
                    {
                        // Recording state 2 makes the closing handler show the "already updated"
                        // message instead of the save reminder.
                        iIsUP = 2;
                        this.Enabled = true;
                        // A text-only message box has just an OK button, so the form closes once
                        // the message is dismissed.
                        if (MessageBox.Show("保存成功！") == DialogResult.OK)
                        {
                            this.Close();
                        }

                       
                    }
                    catch (Exception mye)
                    {
                        using (StreamWriter sw = File.CreateText("setdownrule.log"))
                        {
                            sw.WriteLine(System.DateTime.Now.ToString() + "  " + mye.Message + "保存设置出错");
                            sw.Flush();
                            sw.Close();
                        }
                        MessageBox.Show("保存失败！");
                    }

                }
                else
                {
                    MessageBox.Show("没有要保存的数据");
                }

            }
            catch (Exception mye)
            {
                using (StreamWriter sw = File.CreateText("setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + "  " + mye.Message + "判断UP出错");
                    sw.Flush();
                    sw.Close();
                }
                MessageBox.Show("保存失败！");
            }
        }

        /// <summary>
        /// Only informs the user; the close is never cancelled, whatever the state.
        /// </summary>
        private void SetDownRule_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (iIsUP != 0)
                {
                    if (iIsUP == 2)
                        MessageBox.Show("你的下载规则已经更新,请重新启动迅捷影视或等一个小时后自动更新下载列表", "友情提示");
                    else
                        MessageBox.Show("你还没有保存你的设置,请点击“保存设置”");
                }
            }
            catch (Exception mye)
            {
                using (StreamWriter sw = File.CreateText("setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + "        " + mye.Message + "关闭出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        private void tsmiUP_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing moves unless the user answers Yes.
                if (MessageBox.Show("你确认要上升所选规则的级别吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {

                    // MultiSelect is off, so at most one row is handled.
                    foreach (DataGridViewRow dr in this.dgvRule.SelectedRows)
                    {
                        int iIDF, iRuleIDF, iIDB, iRuleIDB;

                        // The top row has no row above it to swap with.
                        if (dr.Index == 0)
                        {
                            return;
                        }
                        else
                        {
                            // Convert.ToInt16 throws OverflowException for values above 32767; the
                            // catch logs it and nothing is changed.
                            iIDF = Convert.ToInt16(dr.Cells["ID"].Value.ToString());
                            iRuleIDF = Convert.ToInt16(dr.Cells["RuleID"].Value.ToString());
                            // The row directly above supplies the other half of the swap.
                            iIDB = Convert.ToInt16(dgvRule.Rows[dr.Index - 1].Cells["ID"].Value.ToString());
                            iRuleIDB = Convert.ToInt16(dgvRule.Rows[dr.Index - 1].Cells["RuleID"].Value.ToString());

                            this.SortRuleID(iIDF, iRuleIDF, iIDB, iRuleIDB);
                        }

                    }
                }
            }
            catch (Exception mye)
            {
                using (StreamWriter sw = File.CreateText("setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + "        " + mye.Message + "上移出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        private void tsmiDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("你确认要降低所选规则的级别吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {

                    foreach (DataGridViewRow dr in this.dgvRule.SelectedRows)
                    {
                        int iIDF, iRuleIDF, iIDB, iRuleIDB;
                        // The row must have a row below it; the bottom row returns without a
                        // change.
                        if (dr.Index < dgvRule.Rows.Count - 1)
                        {
                            iIDF = Convert.ToInt16(dr.Cells["ID"].Value.ToString());
                            iRuleIDF = Convert.ToInt16(dr.Cells["RuleID"].Value.ToString());
                            // The row directly below supplies the other half of the swap.
                            iIDB = Convert.ToInt16(dgvRule.Rows[dr.Index + 1].Cells["ID"].Value.ToString());
                            iRuleIDB = Convert.ToInt16(dgvRule.Rows[dr.Index + 1].Cells["RuleID"].Value.ToString());

                            this.SortRuleID(iIDF, iRuleIDF, iIDB, iRuleIDB);
                        }
                        else
                        {
                            return;
                        }

                    }
                }
            }
            catch (Exception mye)
            {
                using (StreamWriter sw = File.CreateText("setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + "   " + mye.Message + "下移出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        private void tsmiDel_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("你确认要把选择的规则删除吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {

                   
                    {
                        foreach (DataGridViewRow dr in this.dgvRule.SelectedRows)
                        {
                            try
                            {
                                // The last grid row is not a rule and is skipped.
                                if (dr.Index != dgvRule.Rows.Count - 1)
                                {
                                    string sql;
                                    sql = "delete from downloadrule where id=@id";
                                    // The id is passed as a parameter, taken from the hidden ID
                                    // column.
                                    MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySql.Data.MySqlClient.MySqlParameter("@id", dr.Cells["ID"].Value));

                                    //执行存储过程
                                    if (dr.Index != dgvRule.Rows.Count - 2)
                                    {
                                        // When the deleted row was not the last rule, the id of
                                        // the row that followed it is passed to the stored
                                        // procedure P_Set_DelRule.
                                        int iDelID = int.Parse(dgvRule.Rows[dr.Index + 1].Cells["ID"].Value.ToString());
                                        string strSql2 = "call P_Set_DelRule(" + iDelID + ")";
                                        MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, strSql2);
                                    }
                                    iIsUP = 1;
                                    // Rebinding inside the loop is safe because MultiSelect is
                                    // off, so the loop runs at most once.
                                    BindRuleLvg();
                                }
                            }
                            catch (Exception mye)
                            {

                                // A failure for one row is both logged and shown to the user with
                                // the error text.
                                using (StreamWriter sw = File.CreateText("setdownrule.log"))
                                {
                                    sw.WriteLine(System.DateTime.Now.ToString() + "  " + mye.Message + "删除出错1");
                                    sw.Flush();
                                    sw.Close();
                                }
                                MessageBox.Show("删除出错! " + mye.Message + "");

                            }
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception mye)
            {
                using (StreamWriter sw = File.CreateText("setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + "        " + mye.Message + "删除出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        private void tsmiDelAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("你确认要删除所有的规则吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {

                    string sql;
                    // No where clause: every rule row is removed, and the grid is then rebound
                    // empty.
                    sql = "delete from downloadrule";
                    MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString,sql);
                    iIsUP = 1;
                    BindRuleLvg();
                }
                else
                {
                    return;
                }
            }
            catch (Exception mye)
            {
                using (StreamWriter sw = File.CreateText("setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + "        " + mye.Message + "删除出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        private void tsmiShowMovie_Click(object sender, EventArgs e)
        {
            try
            {
                // Throws when there is no current row; the catch logs it and nothing opens.
                iViewID = int.Parse(dgvRule.CurrentRow.Cells["ID"].Value.ToString());
                ShowRuleInfo fm = new ShowRuleInfo();
                // Opened modeless, so this form stays usable while the movie list is shown.
                fm.Show();
            }
            catch (Exception mye)
            {
                using (StreamWriter sw = File.CreateText("setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + "        " + mye.Message + "显示该规则下的电影信息出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        private void tsmiAdd_Click(object sender, EventArgs e)
        {
            try
            {
                bIsEdit = false;

                // With five grid rows this gives 4, the number of rule rows, since the last grid
                // row is not counted.
                iRuleID = dgvRule.Rows.Count - 1;
                DownRuleInfo fm = new DownRuleInfo();
                // The grid is refreshed only when the dialog returns Cancel; any other result
                // leaves the grid and iIsUP as they were.
                if (fm.ShowDialog() == DialogResult.Cancel)
                {
                    iIsUP = 1;
                    BindRuleLvg();
                }
            }
            catch (Exception mye)
            {
                using (StreamWriter sw = File.CreateText("setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + "        " + mye.Message + "显示添加出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        private void tsmiEdit_Click(object sender, EventArgs e)
        {
            try
            {
                bIsEdit = true;
                // Edit is ignored when no rule exists or when the current row is the last grid
                // row.
                if (dgvRule.Rows.Count == 1 || dgvRule.CurrentRow.Index == dgvRule.Rows.Count - 1)
                {
                    return;
                }
                else
                {
                    // RuleID and ID are read before the dialog opens, since it is given no other
                    // reference to the row.
                    iRuleID = int.Parse(dgvRule.CurrentRow.Cells["RuleID"].Value.ToString());
                    iViewID = int.Parse(dgvRule.CurrentRow.Cells["ID"].Value.ToString());

                    DownRuleInfo fm = new DownRuleInfo();

                    // As with add, only a Cancel result triggers the refresh.
                    if (fm.ShowDialog() == DialogResult.Cancel)
                    {
                        iIsUP = 1;
                        BindRuleLvg();
                    }
                }
            }
            catch (Exception mye)
            {
                using (StreamWriter sw = File.CreateText("setdownrule.log"))
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + "        " + mye.Message + "显示编辑出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        #endregion

        private void dgvRule_CellClick(object sender, DataGridViewCellEventArgs e)
        {
           
            // Inside this class the name resolves to the private method below, not to the
            // ShowRuleInfo form type used in tsmiShowMovie_Click.
            ShowRuleInfo();
          
        }

        /// <summary>
        /// Builds a one-line description of the selected rule from the display cells (names, not
        /// ids) and puts it in lbRule.
        /// </summary>
        private void ShowRuleInfo()
        {
            foreach (DataGridViewRow dr in this.dgvRule.SelectedRows)
            {
             
                // The last grid row is skipped, so clicking it leaves the label unchanged.
                if (dr.Index != dgvRule.Rows.Count - 1)
                {
                    string strRule;
                    strRule = dr.Cells["RuleID"].Value.ToString() + "规则的信息是：";

                    // The year range reads in one of four ways. With 1990 and 2000 it gives
                    // "1990年到2000年之间所有". With only 2000 it gives "2000年之前所有", with only 1990
                    // "1990年之后所有", and with neither just "所有".
                    if (dr.Cells["MovieAgeB"].Value.ToString() != "")
                    {
                        strRule = strRule + dr.Cells["MovieAgeB"].Value.ToString() + "年";
                    }
                    if (dr.Cells["MovieAgeE"].Value.ToString() != "")
                    {
                        if (dr.Cells["MovieAgeB"].Value.ToString() != "")
                        {
                            strRule = strRule + "到" + dr.Cells["MovieAgeE"].Value.ToString() + "年之间所有";
                        }
                        else
                        {
                            strRule = strRule + dr.Cells["MovieAgeE"].Value.ToString() + "年之前所有";
                        }
                    }
                    else
                    {
                        if (dr.Cells["MovieAgeB"].Value.ToString() != "")
                        {
                            strRule = strRule + "之后所有";
                        }
                        else
                        {
                            strRule = strRule + "所有";
                        }
                    }
                    // Area, class, actor and level parts are appended only when their cells are
                    // non-empty, in that fixed order.
                    if (dr.Cells["MovieAreaID"].Value.ToString() != "")
                    {
                        strRule = strRule + "地区是" + dr.Cells["MovieAreaID"].Value.ToString();
                    }
                    if (dr.Cells["MovieClassID"].Value.ToString() != "")
                    {
                        strRule = strRule + "类别是" + dr.Cells["MovieClassID"].Value.ToString();
                    }
                    if (dr.Cells["MoviePlayer"].Value.ToString() != "")
                    {
                        strRule = strRule + dr.Cells["MoviePlayer"].Value.ToString() + "主演";
                    }
                    if (dr.Cells["MovieLevel"].Value.ToString() != "")
                    {
                        strRule = strRule + dr.Cells["MovieLevel"].Value.ToString() + "级别";
                    }
                    strRule = strRule + "的影片";
                    lbRule.Text = strRule.ToString().Trim();
                }
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens the help page for this dialog through MhPublic; any error is ignored.
                FastMovieItem.AppCode.MhPublic mhp = new FastMovieItem.AppCode.MhPublic();
                mhp.openHelp("下载规则设置.htm");
            }
            catch
            {
            }
        }

        private void btnReLoad_Click(object sender, EventArgs e)
        {
                // Runs without asking for confirmation.
                ImportRulesql();
        }

        /// <summary>
        /// Restores the rules by running rule.sql from the program folder through the mysql
        /// command-line client; if rule.sql is missing, nothing happens and no message is shown.
        /// </summary>
        private void ImportRulesql()
        {
            try
            {
                string sql = Application.StartupPath + "\\rule.sql";
                if (File.Exists(sql))
                {
                    // Deleting first matters because FileMode.OpenOrCreate does not truncate, so a
                    // shorter new command would leave the tail of an older file behind.
                    if (File.Exists(Application.StartupPath + "\\Bak.bat"))
                    {
                        File.Delete(Application.StartupPath + "\\Bak.bat");
                    }
                    FileStream stream1 = new FileStream(Application.StartupPath + "\\Bak.bat", System.IO.FileMode.OpenOrCreate);
                    // The batch text is written in the system's default ANSI code page.
                    StreamWriter sw = new StreamWriter(stream1, System.Text.Encoding.Default);
                    // One command line: the mysql client from the folder returned by GetMySqlPath,
                    // in batch mode against netclientdb, reading rule.sql as input; the quotes
                    // keep paths with spaces intact.
                    sw.WriteLine("\"" + FastMovieItem.AppCode.MhPublic.GetMySqlPath() + "\\mysql.exe\" -u root -pYOUR_DB_PASSWORD -b netclientdb < \"" + sql + "\"");
                    sw.Flush();
                    sw.Close();
                    if (Proc_Start())
                    {
                        // Polls until the process ends; the loop runs on the UI thread, so the
                        // form does not respond until then.
                        while (true)
                        {
                            if (proc1.HasExited)
                            {
                                try
                                {
                                    // The message follows the batch's exit code, which is the
                                    // mysql client's. The grid is rebound afterwards.
                                    iIsUP = 1;
                                    BindRuleLvg();
                                    File.Delete(Application.StartupPath + "\\Bak.bat");
                                    MessageBox.Show(proc1.ExitCode == 0 ? "恢复成功！" : "恢复失败！");
                                }
                                catch
                                {
                                }
                                // Leaves the polling loop once the exit has been handled, even if
                                // the handling threw.
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Proc_Start has already logged why the batch could not start.
                        MessageBox.Show("恢复失败！");
                    }
                }
            }
            catch (Exception mye)
            {
                // Import errors are written to Login.log in the program folder.
                StreamWriter sw = File.CreateText(Application.StartupPath + "\\Login.log");
                sw.WriteLine(System.DateTime.Now.ToString() + " " + mye.Message + "导入rule出错");
                sw.Flush();
                sw.Close();
                MessageBox.Show("恢复失败！");
            }
        }


        /// <summary>
        /// Starts Bak.bat and reports whether it started; the caller waits for it through proc1.
        /// </summary>
        private bool Proc_Start()
        {
            try
            {
                proc1 = new System.Diagnostics.Process();
                proc1.StartInfo.FileName = Application.StartupPath + "\\Bak.bat";
                proc1.StartInfo.Arguments = "";
                // UseShellExecute must be false for the stream redirections below, and together
                // with CreateNoWindow it keeps a console window from appearing.
                proc1.StartInfo.UseShellExecute = false;
                proc1.StartInfo.RedirectStandardInput = true;
                proc1.StartInfo.RedirectStandardOutput = true;
                proc1.StartInfo.RedirectStandardError = true;
                proc1.StartInfo.CreateNoWindow = true;
                // Start returns as soon as the process is launched; the exit is detected by
                // ImportRulesql.
                proc1.Start();
                return true;
            }
            catch (Exception mye)
            {
                StreamWriter sw = File.CreateText(Application.StartupPath + "\\Login.log");
                sw.WriteLine(System.DateTime.Now.ToString() + " " + mye.Message + "执行导入rule出错");
                sw.Flush();
                sw.Close();
                // Returning false makes ImportRulesql show its failure message.
                return false;
            }
        }
	}

   
}
