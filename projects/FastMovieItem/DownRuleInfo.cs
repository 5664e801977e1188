/*
 * Edits or creates one row of the downloadrule table through a WinForms dialog. On load it fills
 * the category and area checklists from the movieclass and moviearea tables and, in edit mode,
 * puts the saved filters back into the controls. On OK it turns the controls back into strings,
 * looks for an identical existing row, and then updates or inserts. Checklist positions double as
 * stored IDs, with fixed remaps between the two. The loading, saving and checking methods catch
 * their own exceptions and overwrite downruleinfo.log in the startup folder with the latest
 * message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using MySql.Data.MySqlClient;

namespace FastMovieItem
{
    public partial class DownRuleInfo : Form
    {
        /// <summary>
        /// Every query in this form uses this connection string through MySqlHelper.
        /// </summary>
        private string connect = Program.connectionString;
        /// <summary>
        /// Field initializers run before the constructor body, so these three values are snapshots
        /// of SetDownRule's static fields when the form is created and must be set before that.
        /// Later changes there are not seen. bIsEdit picks restore-and-update over
        /// defaults-and-insert in both Load and btnOK_Click.
        /// </summary>
        private bool bIsEdit = SetDownRule.bIsEdit;
        /// <summary>
        /// On insert the saved RuleID becomes this value plus one, or 1 when it is zero or
        /// negative.
        /// </summary>
        private int iRuleID = SetDownRule.iRuleID;
        /// <summary>
        /// Row id of downloadrule that is loaded and updated in edit mode; the insert path does not
        /// use it.
        /// </summary>
        private int iID = SetDownRule.iViewID;
        public DownRuleInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once when the form opens: it binds the categories, then either restores a stored
        /// rule or sets defaults for a new one.
        /// </summary>
        private void DownRuleInfo_Load(object sender, EventArgs e)
        {
            try
            {
                // The category list must be filled before any check state is restored, because
                // SetItemChecked indexes into its existing items.
                BindClass();
                if (bIsEdit == true)
                {
                    // If no row matches iID, every control keeps its designer default, and the
                    // area list stays empty because neither area binder is called on that path.
                    DataTable Table = MySqlHelper.ExecuteDataset(connect, "select * from downloadrule where id='" + iID + "'").Tables[0];
                    if (Table.Rows.Count > 0)
                    {
                        txtMoviePlayer.Text = Table.Rows[0]["MoviePlayer"].ToString().Trim();
                        cbBoxYearB.Text = Table.Rows[0]["MovieAgeB"].ToString().Trim();
                        cbBoxYearE.Text = Table.Rows[0]["MovieAgeE"].ToString().Trim();
                        // An empty stored level selects entry 0, "不限", which btnOK_Click saves
                        // back as an empty string.
                        if (Table.Rows[0]["MovieLevel"].ToString() != "")
                        {
                            cbboxLevel.Text = Table.Rows[0]["MovieLevel"].ToString().Trim();
                        }
                        else
                        {
                            cbboxLevel.SelectedIndex = 0;
                        }
                        // Only the exact text "1" selects Yes; anything else leaves rbtnNo checked
                        // from the designer.
                        if (Table.Rows[0]["IsAdd"].ToString() == "1")
                        {
                            rbtnYes.Checked = true;
                        }
                        if (Table.Rows[0]["MovieClassID"].ToString().Trim() != "")
                        {
                            // Stored categories look like "3;7;20". Each entry is a list position,
                            // except that 20 maps back to position 19, mirroring btnOK_Click,
                            // which writes 20 for position 19. For example, "3;20" checks items 3
                            // and 19. A non-numeric entry makes int.Parse throw, which abandons
                            // the rest of the load into the log.
                            string[] sArray = Table.Rows[0]["MovieClassID"].ToString().Trim().Split(';');
                            foreach (string i in sArray)
                            {
                                if (i != "")
                                {
                                    int j = int.Parse(i);
                                    if (j >= 0)
                                    {
                                        if (j == 20)
                                        {
                                            clboxClass.SetItemChecked(j - 1, true);
                                        }
                                        else
                                        {
                                            clboxClass.SetItemChecked(j, true);
                                        }
                                    }
                                }
                            }

                        }
                        else
                        {
                            // An empty stored list means no category filter, which is shown by
                            // checking item 0.
                            clboxClass.SetItemChecked(0, true);
                        }
                        // Any of the substrings 20 to 23 in the stored areas selects simple mode.
                        // Setting rbtnSimp.Checked raises CheckedChanged on both radio buttons,
                        // which already rebinds the list. The explicit BindAreaSimp call then
                        // rebinds it once more, before any item is checked.
                        if (Table.Rows[0]["MovieAreaID"].ToString().Contains("20") || Table.Rows[0]["MovieAreaID"].ToString().Contains("21")
                            || Table.Rows[0]["MovieAreaID"].ToString().Contains("22") || Table.Rows[0]["MovieAreaID"].ToString().Contains("23"))
                        {
                            rbtnSimp.Checked = true;
                            BindAreaSimp();
                        }
                        else
                        {
                            // In detail mode rbtnDetail stays checked from the designer, so only
                            // this call fills the area list.
                            BindAreaDetail();
                        }
                        if (Table.Rows[0]["MovieAreaID"].ToString().Trim() != "")
                        {
                            string[] sArray = Table.Rows[0]["MovieAreaID"].ToString().Trim().Split(';');
                            foreach (string i in sArray)
                            {
                                if (i != "")
                                {
                                    int j = int.Parse(i);
                                    // In simple mode, stored IDs of 20 and above become positions
                                    // by subtracting 19 (20→1, 23→4), which reverses btnOK_Click's
                                    // "2" + (i - 1). In detail mode the stored ID is the position
                                    // itself.
                                    if (rbtnSimp.Checked && j >= 20)
                                    {
                                        j = j - 19;
                                    }
                                    if (j >= 0)
                                    {
                                        clboxArea.SetItemChecked(j, true);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // No stored areas means no area filter, which is shown by checking
                            // item 0.
                            clboxArea.SetItemChecked(0, true);
                        }
                    }
                    
                }
                else
                {
                    // A new rule starts with the detailed area list and all three combos on entry
                    // 0, "不限".
                    BindAreaDetail();
                    cbBoxYearB.SelectedIndex = 0;
                    cbBoxYearE.SelectedIndex = 0;
                    cbboxLevel.SelectedIndex = 0;
                }
            }
            catch (Exception exp)
            {
                // File.CreateText truncates the file, so the log keeps only the most recent error.
                // The fixed Chinese text after exp.Message tells which step failed.
                StreamWriter sw = File.CreateText(System.Windows.Forms.Application.StartupPath + "\\downruleinfo.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + exp.Message + "初始化出错");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null)
                        sw.Dispose();
                }
            }
        }

        /// <summary>
        /// Fills the category checklist in MovieClassID order. The position in this list is what
        /// gets saved and restored, so the row order of movieclass fixes what each stored number
        /// means.
        /// </summary>
        private void BindClass()
        {
            try
            {
                clboxClass.Items.Clear();
                string strSql = "select * from movieclass order by MovieClassID";
                DataTable Table = MySqlHelper.ExecuteDataset(connect, strSql).Tables[0];
                foreach (DataRow dr in Table.Rows)
                {
                    clboxClass.Items.Add(dr["MovieClassName"].ToString());
                }
            }
            catch (Exception exp)
            {
                StreamWriter sw = File.CreateText(System.Windows.Forms.Application.StartupPath + "\\downruleinfo.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + exp.Message + "初始化类别出错");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null)
                        sw.Dispose();
                }
            }

        }

        /// <summary>
        /// Lists areas with MovieAreaID below 19. Clearing the items drops every check mark, so
        /// callers restore checks only after binding.
        /// </summary>
        private void BindAreaDetail()
        {
            try
            {
                clboxArea.Items.Clear();
                string strSql = "select * from moviearea where MovieAreaID<19 order by MovieAreaID";
                DataTable Table = MySqlHelper.ExecuteDataset(connect, strSql).Tables[0];
                foreach (DataRow dr in Table.Rows)
                {
                    clboxArea.Items.Add(dr["MovieAreaName"].ToString());
                }
            }
            catch (Exception exp)
            {
                StreamWriter sw = File.CreateText(System.Windows.Forms.Application.StartupPath + "\\downruleinfo.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + exp.Message + "初始化详细地区出错");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null)
                        sw.Dispose();
                }
            }
        
        
        }

        /// <summary>
        /// Lists area 0 plus the areas above 19, ordered by ID, so area 0 lands at position 0.
        /// Positions from 1 upward pair with stored IDs from 20 upward in the load and save remaps.
        /// </summary>
        private void BindAreaSimp()
        {
            try
            {
                clboxArea.Items.Clear();
                string strSql = "select * from moviearea where MovieAreaID>19 or MovieAreaID=0 order by MovieAreaID";
                DataTable Table = MySqlHelper.ExecuteDataset(connect, strSql).Tables[0];
                foreach (DataRow dr in Table.Rows)
                {
                    clboxArea.Items.Add(dr["MovieAreaName"].ToString());
                }
            }
            catch (Exception exp)
            {
                StreamWriter sw = File.CreateText(System.Windows.Forms.Application.StartupPath + "\\downruleinfo.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + exp.Message + "初始化简单地区出错");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null)
                        sw.Dispose();
                }
            }

        }

        #region rbtnSimp_CheckedChanged
        /// <summary>
        /// Both radio buttons' CheckedChanged events are wired here, so one toggle calls this
        /// twice: once for the button losing its check and once for the one gaining it. Each call
        /// reads rbtnDetail.Checked, so both calls bind the same list, and any area checks the user
        /// made are lost.
        /// </summary>
        private void rbtnSimp_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbtnDetail.Checked)
                {
                    BindAreaDetail();
                }
                else
                {
                    BindAreaSimp();
                }
            }
            catch (Exception exp)
            {
                // The using block disposes the writer even if WriteLine throws.
                using (StreamWriter sw = File.CreateText(System.Windows.Forms.Application.StartupPath + "\\downruleinfo.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + exp.Message + "选择类别出错");
                    sw.Flush();
                    sw.Close();
                }
            }

        }
        #endregion

        #region btnOK_Click
        /// <summary>
        /// Steps run in a fixed order: normalize the checklists, build the filter strings, require
        /// at least one filter, pick update or insert, fill the parameters, reject duplicates, then
        /// write and close.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                //保存


                clboxAreaCheck();
                // Normalizing first means a checked item 0 clears the other checks, so the loops
                // below produce an empty string for that list.
                clboxClassCheck();

                string strAct = txtMoviePlayer.Text.ToString().Trim();
                string strLevel = "";
                string strIsAdd = "0";
                if (rbtnYes.Checked)
                {
                    strIsAdd = "1";
                }
                string strYearB = "";
                string strYearE = "";

                string strSql = "";
                // "不限" is saved as an empty string, meaning no bound; any other year text is
                // stored as shown.
                if (cbBoxYearB.Text.ToString() != "不限")
                {
                    strYearB = cbBoxYearB.Text.ToString();
                }

                if (cbBoxYearE.Text.ToString() != "不限")
                {
                    strYearE = cbBoxYearE.Text.ToString();
                }
                if (cbboxLevel.Text.ToString() != "不限")
                {
                    strLevel = cbboxLevel.Text.ToString();
                }

                string strClassID = "";
                string strAreaID = "";

                // Position 0 is never written. Other positions are written as their number, except
                // 19, which becomes "20". With positions 2, 5 and 19 checked the loop builds
                // "2;5;20;", and the trim below gives "2;5;20".
                for (int i = 0; i < clboxClass.Items.Count; i++)
                {
                    if (clboxClass.GetItemChecked(i))
                    {
                        
                        if (i != 0)
                        {
                            if (i == 19)
                            {
                                strClassID += (i + 1).ToString();//微电影为20,而数组为19
                            }
                            else
                            {
                                strClassID += i.ToString();
                            }
                            
                            strClassID += ";";
                        }
                    }
                }
                if (strClassID != "")
                {
                    // Cutting at the last separator removes the trailing ';' added by the loop.
                    strClassID = strClassID.Substring(0, strClassID.LastIndexOf(";"));
                }

                // Simple mode writes position i as "2" followed by i - 1, so position 1 becomes
                // "20" and position 3 becomes "22". Detail mode writes the position directly.
                if (rbtnSimp.Checked)//简单类别
                {
                    for (int i = 0; i < clboxArea.Items.Count; i++)
                    {
                        if (clboxArea.GetItemChecked(i))
                        {
                            if (i != 0)
                            {
                                strAreaID += "2" + (i - 1).ToString() + ";";
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < clboxArea.Items.Count; i++)
                    {
                        if (clboxArea.GetItemChecked(i))
                        {
                            if (i != 0)
                            {
                                strAreaID += i.ToString() + ";";
                            }
                        }
                    }
                }
                if (strAreaID != "")
                {
                    strAreaID = strAreaID.Substring(0,strAreaID.LastIndexOf(";"));
                }

                // When actor, both years, categories, areas and level are all empty, nothing is
                // saved and the form stays open.
                if (strAct.ToString() == "" && strYearB.ToString() == "" && strYearE.ToString() == "" && 
                    strClassID.ToString() == "" && strAreaID.ToString() == "" && strLevel.ToString()=="")
                {
                    MessageBox.Show("请至少选择一项!");
                    return;
                }

                // The update finds the row by iID and does not touch RuleID; only the insert sets
                // it.
                if (bIsEdit)
                {
                    strSql = "update downloadrule set MovieAgeB=?MovieAgeB,MovieAgeE=?MovieAgeE,MoviePlayer=?MoviePlayer,MovieAreaID=?MovieAreaID," +
                "MovieClassID=?MovieClassID,IsAdd=?IsAdd,MovieLevel=?MovieLevel where ID=" + iID + "";
                }
                else
                {
                    strSql = "insert into downloadrule (MovieAgeB,MovieAgeE,MoviePlayer,MovieAreaID,MovieClassID,RuleID,IsAdd,MovieLevel) " +
                "Values(?MovieAgeB,?MovieAgeE,?MoviePlayer,?MovieAreaID,?MovieClassID,?RuleID,?IsAdd,?MovieLevel)";
                }
                // The duplicate check, the update and the insert all share this array. The indices
                // used below must follow this order: 0 start year, 1 end year, 2 actor, 3 areas, 4
                // categories, 5 RuleID, 6 IsAdd, 7 level.
                MySqlParameter[] param = { new MySqlParameter("MovieAgeB", MySqlDbType.VarChar),
                                           new MySqlParameter("MovieAgeE", MySqlDbType.VarChar), 
                                           new MySqlParameter("MoviePlayer", MySqlDbType.String), 
                                           new MySqlParameter("MovieAreaID", MySqlDbType.VarChar),
                                           new MySqlParameter("MovieClassID", MySqlDbType.VarChar), 
                                           new MySqlParameter("RuleID", MySqlDbType.UInt16,4), 
                                           new MySqlParameter("IsAdd", MySqlDbType.VarChar), 
                                           new MySqlParameter("MovieLevel", MySqlDbType.VarChar)};

                param[2].Value = strAct.ToString();
                param[0].Value = strYearB;
                param[1].Value = strYearE;
                param[3].Value = strAreaID.ToString();
                param[4].Value = strClassID.ToString();
                
                // Example: iRuleID 0 stores 1; iRuleID 4 stores 5.
                if (iRuleID <= 0)
                {
                    param[5].Value = 1;
                }
                else
                {
                    param[5].Value = iRuleID + 1;
                }
                param[6].Value = strIsAdd;
                param[7].Value = strLevel;


                #region 重复判断

                // Compares all seven filter columns across the whole table regardless of RuleID.
                // Any exact match cancels the save without writing.
                string strCheckSql = "select * from downloadrule where ";
                strCheckSql += " MovieAgeB=?MovieAgeB and";
                strCheckSql += " MovieAgeE=?MovieAgeE and";
                strCheckSql += " MovieLevel=?MovieLevel and";
                strCheckSql += " MovieClassID=?MovieClassID and";
                strCheckSql += " MovieAreaID=?MovieAreaID and";
                strCheckSql += " IsAdd=?IsAdd and";
                strCheckSql += " MoviePlayer=?MoviePlayer ";
                if (strCheckSql.Substring(strCheckSql.Length - 3, 3) == "and")
                    strCheckSql = strCheckSql.Substring(0, strCheckSql.Length - 3);
                if (MySqlHelper.ExecuteDataset(connect, strCheckSql, param).Tables[0].Rows.Count > 0)
                {
                    MessageBox.Show("此规则已经存在,此次添加将被取消");
                    return;
                }
                #endregion
                // Success shows a message and closes the form. An exception instead is logged,
                // shown to the user, and leaves the form open.
                MySqlHelper.ExecuteNonQuery(connect, strSql, param);
                MessageBox.Show("保存成功");
                Close();
            }
            catch (Exception exp)
            {
                using (StreamWriter sw = File.CreateText(System.Windows.Forms.Application.StartupPath + "\\downruleinfo.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + exp.Message + "保存出错");
                    sw.Flush();
                    sw.Close();
                }
                MessageBox.Show("保存出错  " + exp.Message + "");
            }
        }
        #endregion

        #region clboxClassCheck
        /// <summary>
        /// When item 0 is checked, every other category is unchecked. Otherwise, when item 15 is
        /// checked, items 0 to 9 are unchecked. Reading item 15 throws when the list has fewer than
        /// 16 items, and that exception is caught and logged.
        /// </summary>
        private void clboxClassCheck()
        {
            try
            {
                if (clboxClass.GetItemChecked(0))
                {
                    for (int i = 1; i < clboxClass.Items.Count; i++)
                    {
                        clboxClass.SetItemCheckState(i, CheckState.Unchecked);
                    }
                }
                else
                {
                    if (clboxClass.GetItemChecked(15))
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            clboxClass.SetItemCheckState(i, CheckState.Unchecked);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                using (StreamWriter sw = File.CreateText(System.Windows.Forms.Application.StartupPath + "\\downruleinfo.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + exp.Message + "选择类别出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        #endregion

        #region clboxAreaCheck
        /// <summary>
        /// Item 0 excludes all other areas; no other area rule is applied.
        /// </summary>
        private void clboxAreaCheck()
        {
            try
            {
                if (clboxArea.GetItemChecked(0))
                {
                    for (int i = 1; i < clboxArea.Items.Count; i++)
                    {
                        clboxArea.SetItemCheckState(i, CheckState.Unchecked);
                    }
                }
            }
            catch (Exception exp)
            {
                using (StreamWriter sw = File.CreateText(System.Windows.Forms.Application.StartupPath + "\\downruleinfo.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + exp.Message + "选择地区出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        #endregion




        /// <summary>
        /// Normalizes the categories whenever the selection moves; btnOK_Click repeats the step
        /// before saving.
        /// </summary>
        private void clboxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            clboxClassCheck();
        }

        /// <summary>
        /// Same as the category handler, applying the item-0 rule to the area list.
        /// </summary>
        private void clboxArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            clboxAreaCheck();
        }


        /// <summary>
        /// Closes without saving anything.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Starts Internet Explorer on the page describing the levels. A failure to launch is only
        /// written to the log and is not shown.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("IEXPLORE.EXE", "http://www.movielevels.example/Level.htm");
            }
            catch (Exception exp)
            {
                using (StreamWriter sw = File.CreateText(System.Windows.Forms.Application.StartupPath + "\\downruleinfo.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + exp.Message + "显示各级别说明出错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }









        #region declarations

        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Checked positions here are the category numbers that get stored, with position 19 stored
        /// as 20.
        /// </summary>
        private CheckedListBox clboxClass; 
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        /// <summary>
        /// Its items, and so the meaning of its positions, depend on which area radio button is
        /// checked.
        /// </summary>
        private CheckedListBox clboxArea;
        private Label label1;
        private TextBox txtMoviePlayer;
        private Label label2;
        private ComboBox cbBoxYearB;
        private Label label3;
        private ComboBox cbBoxYearE;
        private Label label4;
        private RadioButton rbtnDetail;
        private RadioButton rbtnSimp;
        private Button btnOK;
        private Button btnCancel;
        private GroupBox groupBox3;
        private RadioButton rbtnYes;
        private RadioButton rbtnNo;
        private Label label5;
        private ComboBox cbboxLevel;
        private LinkLabel linkLabel1;

        #endregion

        #region dispose

        /// <summary>
        /// Releases the designer components before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Designer layout. Defaults are rbtnDetail and rbtnNo checked, and both checklists toggle
        /// on a single click. The year combos are DropDownList, but the level combo accepts typed
        /// text, which is saved as typed unless it equals "不限".
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownRuleInfo));
            this.clboxClass = new System.Windows.Forms.CheckedListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbtnDetail = new System.Windows.Forms.RadioButton();
            this.rbtnSimp = new System.Windows.Forms.RadioButton();
            this.clboxArea = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtMoviePlayer = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbBoxYearB = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbBoxYearE = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbtnYes = new System.Windows.Forms.RadioButton();
            this.rbtnNo = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.cbboxLevel = new System.Windows.Forms.ComboBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // clboxClass
            // 
            this.clboxClass.CheckOnClick = true;
            this.clboxClass.FormattingEnabled = true;
            this.clboxClass.Location = new System.Drawing.Point(6, 20);
            this.clboxClass.MultiColumn = true;
            this.clboxClass.Name = "clboxClass";
            this.clboxClass.Size = new System.Drawing.Size(467, 100);
            this.clboxClass.TabIndex = 0;
            this.clboxClass.SelectedIndexChanged += new System.EventHandler(this.clboxClass_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.clboxClass);
            this.groupBox1.Location = new System.Drawing.Point(24, 89);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(479, 130);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "电影类别";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbtnDetail);
            this.groupBox2.Controls.Add(this.rbtnSimp);
            this.groupBox2.Controls.Add(this.clboxArea);
            this.groupBox2.Location = new System.Drawing.Point(24, 225);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(479, 137);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "电影地区";
            // 
            // rbtnDetail
            // 
            this.rbtnDetail.AutoSize = true;
            this.rbtnDetail.Checked = true;
            this.rbtnDetail.Location = new System.Drawing.Point(86, 17);
            this.rbtnDetail.Name = "rbtnDetail";
            this.rbtnDetail.Size = new System.Drawing.Size(47, 16);
            this.rbtnDetail.TabIndex = 2;
            this.rbtnDetail.TabStop = true;
            this.rbtnDetail.Text = "详细";
            this.rbtnDetail.UseVisualStyleBackColor = true;
            this.rbtnDetail.CheckedChanged += new System.EventHandler(this.rbtnSimp_CheckedChanged);
            // 
            // rbtnSimp
            // 
            this.rbtnSimp.AutoSize = true;
            this.rbtnSimp.Location = new System.Drawing.Point(15, 17);
            this.rbtnSimp.Name = "rbtnSimp";
            this.rbtnSimp.Size = new System.Drawing.Size(47, 16);
            this.rbtnSimp.TabIndex = 1;
            this.rbtnSimp.Text = "简单";
            this.rbtnSimp.UseVisualStyleBackColor = true;
            this.rbtnSimp.CheckedChanged += new System.EventHandler(this.rbtnSimp_CheckedChanged);
            // 
            // clboxArea
            // 
            this.clboxArea.CheckOnClick = true;
            this.clboxArea.FormattingEnabled = true;
            this.clboxArea.Location = new System.Drawing.Point(7, 39);
            this.clboxArea.MultiColumn = true;
            this.clboxArea.Name = "clboxArea";
            this.clboxArea.Size = new System.Drawing.Size(466, 84);
            this.clboxArea.TabIndex = 0;
            this.clboxArea.SelectedIndexChanged += new System.EventHandler(this.clboxArea_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "演员:";
            // 
            // txtMoviePlayer
            // 
            this.txtMoviePlayer.Location = new System.Drawing.Point(67, 19);
            this.txtMoviePlayer.Name = "txtMoviePlayer";
            this.txtMoviePlayer.Size = new System.Drawing.Size(118, 21);
            this.txtMoviePlayer.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(22, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "上映年代从:";
            // 
            // cbBoxYearB
            // 
            this.cbBoxYearB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBoxYearB.FormattingEnabled = true;
            this.cbBoxYearB.Items.AddRange(new object[] {
            "不限",
            "2014",
            "2013",
            "2012",
            "2011",
            "2010",
            "2009",
            "2008",
            "2007",
            "2006",
            "2005",
            "2004",
            "2003",
            "2002",
            "2001",
            "2000",
            "1999",
            "1998",
            "1997",
            "1996",
            "1995",
            "1994",
            "1993",
            "1990",
            "90年以前"});
            this.cbBoxYearB.Location = new System.Drawing.Point(110, 55);
            this.cbBoxYearB.Name = "cbBoxYearB";
            this.cbBoxYearB.Size = new System.Drawing.Size(75, 20);
            this.cbBoxYearB.TabIndex = 12;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(199, 58);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 13;
            this.label3.Text = "年到:";
            // 
            // cbBoxYearE
            // 
            this.cbBoxYearE.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBoxYearE.FormattingEnabled = true;
            this.cbBoxYearE.Items.AddRange(new object[] {
            "不限",
            "2014",
            "2013",
            "2012",
            "2011",
            "2010",
            "2009",
            "2008",
            "2007",
            "2006",
            "2005",
            "2004",
            "2003",
            "2002",
            "2001",
            "2000",
            "1999",
            "1998",
            "1997",
            "1996",
            "1995",
            "1994",
            "1993",
            "1990",
            "90年以前"});
            this.cbBoxYearE.Location = new System.Drawing.Point(251, 55);
            this.cbBoxYearE.Name = "cbBoxYearE";
            this.cbBoxYearE.Size = new System.Drawing.Size(75, 20);
            this.cbBoxYearE.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(332, 58);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 12);
            this.label4.TabIndex = 14;
            this.label4.Text = "年";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(154, 380);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(276, 380);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbtnYes);
            this.groupBox3.Controls.Add(this.rbtnNo);
            this.groupBox3.Location = new System.Drawing.Point(365, 16);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(138, 67);
            this.groupBox3.TabIndex = 16;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "该规则是否允许补集";
            // 
            // rbtnYes
            // 
            this.rbtnYes.AutoSize = true;
            this.rbtnYes.Location = new System.Drawing.Point(23, 29);
            this.rbtnYes.Name = "rbtnYes";
            this.rbtnYes.Size = new System.Drawing.Size(35, 16);
            this.rbtnYes.TabIndex = 17;
            this.rbtnYes.Text = "是";
            this.rbtnYes.UseVisualStyleBackColor = true;
            // 
            // rbtnNo
            // 
            this.rbtnNo.AutoSize = true;
            this.rbtnNo.Checked = true;
            this.rbtnNo.Location = new System.Drawing.Point(74, 29);
            this.rbtnNo.Name = "rbtnNo";
            this.rbtnNo.Size = new System.Drawing.Size(35, 16);
            this.rbtnNo.TabIndex = 18;
            this.rbtnNo.TabStop = true;
            this.rbtnNo.Text = "否";
            this.rbtnNo.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(194, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 12);
            this.label5.TabIndex = 17;
            this.label5.Text = "级别:";
            // 
            // cbboxLevel
            // 
            this.cbboxLevel.FormattingEnabled = true;
            this.cbboxLevel.Items.AddRange(new object[] {
            "不限",
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "K1",
            "K2",
            "L",
            "L1",
            "L2",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z"});
            this.cbboxLevel.Location = new System.Drawing.Point(235, 19);
            this.cbboxLevel.Name = "cbboxLevel";
            this.cbboxLevel.Size = new System.Drawing.Size(48, 20);
            this.cbboxLevel.TabIndex = 18;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(289, 22);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(65, 12);
            this.linkLabel1.TabIndex = 19;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "各级别说明";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // DownRuleInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(514, 416);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.cbboxLevel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbBoxYearE);
            this.Controls.Add(this.cbBoxYearB);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtMoviePlayer);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownRuleInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "规则的详细信息";
            this.Load += new System.EventHandler(this.DownRuleInfo_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
