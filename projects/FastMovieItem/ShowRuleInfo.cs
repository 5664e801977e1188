/*
 * Shows a read-only grid of movies that match one download rule, with a label above it that
 * describes the rule in Chinese. On load, BindData reads the rule row whose id comes from
 * SetDownRule.iViewID. From that row's optional year range, actor, level, class ID list and area
 * ID list it builds a WHERE clause over downloadnew joined with movieclass and moviearea, plus the
 * matching MySqlParameter values. From the same fields and SetDownRule's class and area lookup
 * tables it builds the label text. It then runs the query, binds the result to the grid and sets
 * the label; any exception is written to a log file instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.IO;

namespace FastMovieItem
{
    public partial class ShowRuleInfo : System.Windows.Forms.Form
    {
        private DataGridView dataGridView1;
        private Label labelRule;
        /// <summary>
        /// Read once, when the form is constructed, from the setting shared through Program.
        /// </summary>
        private string connectionString = Program.connectionString;
        /// <summary>
        /// Captured when the form is constructed, so SetDownRule.iViewID must already hold the
        /// chosen rule id by then; zero or a negative id makes BindData show nothing.
        /// </summary>
        private int iID = SetDownRule.iViewID;
        private DataGridViewTextBoxColumn MovieName;
        private DataGridViewTextBoxColumn MovieClassName;
        private DataGridViewTextBoxColumn MoviePlayer;
        private DataGridViewTextBoxColumn MovieAge;
        private DataGridViewTextBoxColumn MovieAreaName;
        private DataGridViewTextBoxColumn MovieLevel;
        public ShowRuleInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to Load in InitializeComponent, so the grid and label are filled once, when the
        /// form first loads.
        /// </summary>
        private void ShowRuleInfo_Load(object sender, EventArgs e)
        {
            BindData();
        }
        private void BindData()
        {
            try
            {
                // A non-positive id skips everything and leaves the grid empty and the label
                // blank.
                if (iID > 0)
                {
                    // The description starts with this prefix, and each rule field that is present
                    // appends its own phrase in the same order the filters are checked.
                    string ruleInfoName = "所有属于";
                    string strSQL1 = "";
                    string strSQL11 = "";
                    // Holds the join conditions; every filter appended below also ends in "and",
                    // so it can be followed by a class or area clause.
                    string querySQL = " d.movieclassid=c.movieclassid and d.movieareaid=a.movieareaid and ";
                    // In MySQL, DISTINCT applies to the whole selected row; the parentheses only
                    // group the first column.
                    string strSQL = "Select distinct(d.MovieName),d.MovieAge,c.MovieClassName,a.MovieAreaName,d.MoviePlayer,d.MovieLevel From downloadnew d,movieclass c,moviearea a where ";
                    // iID is an int, so the concatenated text holds only digits.
                    string strRule = "Select * From downloadrule where id=" + iID + "";
                    List<MySqlParameter> parameters = new List<MySqlParameter>();
                    DataTable dataRule = MySqlHelper.ExecuteDataset(connectionString, strRule).Tables[0];
                    foreach (DataRow row in dataRule.Rows)
                    {
                       
                        // DBNull.ToString() returns an empty string, so null rule columns are
                        // treated the same as empty ones, and no filter is added for them.
                        if (row["MovieAgeB"].ToString() != "")
                        {
                            querySQL = querySQL + " d.MovieAge>=@MovieAgeB and";
                            parameters.Add(new MySqlParameter("@MovieAgeB", row["MovieAgeB"].ToString()));
                            ruleInfoName = ruleInfoName + row["MovieAgeB"].ToString() + "年";
                        }
                        // Year phrases trace as follows: begin 1990 and end 2000 give
                        // "…1990年到2000年之间所有"; end 2000 only gives "…2000年之前的所有"; begin 1990 only
                        // reaches the else branch below and gives "…1990年之后的所有".
                        if (row["MovieAgeE"].ToString() != "")
                        {
                            querySQL = querySQL + " d.MovieAge<=@MovieAgeE and";
                            parameters.Add(new MySqlParameter("@MovieAgeE", row["MovieAgeE"].ToString()));
                            if (row["MovieAgeB"].ToString() != "")
                            {
                                ruleInfoName = ruleInfoName + "到" + row["MovieAgeE"].ToString() + "年之间所有";
                            }
                            else
                            {
                                ruleInfoName = ruleInfoName + row["MovieAgeE"].ToString() + "年之前的所有";
                            }
                        }
                        else
                        {
                            if (row["MovieAgeB"].ToString() != "")
                            {
                                ruleInfoName = ruleInfoName + "之后的所有";
                            }
                        }
                        if (row["MoviePlayer"].ToString() != "")
                        {
                            querySQL = querySQL + " d.MoviePlayer like @MoviePlayer and";
                            // The actor name is wrapped in % so LIKE matches it anywhere in the
                            // stored actor text; "abc" becomes "%abc%".
                            parameters.Add(new MySqlParameter("@MoviePlayer", "%" + row["MoviePlayer"].ToString() + "%"));
                            ruleInfoName = ruleInfoName + row["MoviePlayer"].ToString() + "主演";
                        }
                        if (row["MovieLevel"].ToString() != "")
                        {
                            querySQL = querySQL + " d.MovieLevel= @MovieLevel and";
                            parameters.Add(new MySqlParameter("@MovieLevel", row["MovieLevel"].ToString()));
                            ruleInfoName = ruleInfoName + row["MovieLevel"].ToString() + "级别";
                        }
                        // A class ID of "0" or an empty value means no class filter, and the query
                        // falls through to the area-only or plain case.
                        if (row["MovieClassID"].ToString() != "0" && row["MovieClassID"].ToString() != "")
                        {
                            strSQL1 = "";
                            string[] mClassID = row["MovieClassID"].ToString().Trim().Split(';');
                            foreach (string mc in mClassID)
                            {
                                string mClassID1 = mc;
                                // Each class starts again from querySQL, so every OR branch
                                // repeats all the shared join and filter conditions. Because AND
                                // binds tighter than OR, each branch stands on its own.
                                strSQL1 = querySQL;
                                // Class ID "15" becomes the range MovieClassID<=9; any other ID is
                                // escaped and compared as a quoted string.
                                if (mClassID1 == "15")
                                {
                                    strSQL1 = strSQL1 + " d.MovieClassID<=9 and";
                                }
                                else
                                {
                                    strSQL1 = strSQL1 + " d.MovieClassID='" + MySqlHelper.EscapeString(mClassID1) + "' and";
                                }
                                if (row["MovieAreaID"].ToString() != "0" && row["MovieAreaID"].ToString() != "")
                                {
                                    string[] mAreaID = row["MovieAreaID"].ToString().Trim().Split(';');
                                    foreach (string ma in mAreaID)
                                    {
                                        string mAreaID1 = ma;
                                        // Each (class, area) pair becomes its own OR branch. For
                                        // classes "2;15" and area "3", the clause becomes
                                        // "…MovieClassID='2' and d.MovieAreaID=3 or
                                        // …MovieClassID<=9 and d.MovieAreaID=3 or".
                                        strSQL11 = strSQL11 + strSQL1;
                                        // A non-numeric area ID makes int.Parse throw, which ends
                                        // in the catch block below. IDs up to 14 are compared
                                        // directly; 20, 21 and 23 map to a fixed ID or range; any
                                        // other ID takes the last range.
                                        if (int.Parse(mAreaID1) <= 14)
                                        {
                                            strSQL11 = strSQL11 + " d.MovieAreaID=" + mAreaID1 + " or";
                                        }
                                        else if (mAreaID1 == "20")
                                        {
                                            strSQL11 = strSQL11 + " d.MovieAreaID=1 or";
                                        }
                                        else if (mAreaID1 == "21")
                                        {
                                            strSQL11 = strSQL11 + " d.MovieAreaID>=5 and d.MovieAreaID<=6 or";
                                        }
                                        else if (mAreaID1 == "23")
                                        {
                                            strSQL11 = strSQL11 + " d.MovieAreaID>=2 and d.MovieAreaID<=3 or";
                                        }
                                        else
                                        {
                                            strSQL11 = strSQL11 + " d.MovieAreaID>3 and d.MovieAreaID<14 and d.MovieAreaID<>5 and d.MovieAreaID<>6 or";
                                        }
                                    }
                                }
                                else
                                {
                                    // With no area filter, the trailing "and" after the class
                                    // condition is dropped and " or" is added, so each class
                                    // becomes one complete OR branch.
                                    if (strSQL1.Substring(strSQL1.Length - 3, 3) == "and")
                                    {
                                        strSQL1 = strSQL1.Substring(0, strSQL1.Length - 3);
                                    }
                                    strSQL1 = strSQL1 + " or";
                                    strSQL11 = strSQL11 + strSQL1;
                                }
                            }
                            strSQL = strSQL + strSQL11;
                            // Removes the "or" left by the last branch, so the statement ends on a
                            // complete condition.
                            if (strSQL.Substring(strSQL.Length - 2, 2) == "or")
                            {
                                strSQL = strSQL.Substring(0, strSQL.Length - 2);
                            }
                        }
                        else
                        {
                            // With no class filter, each area alone yields one OR branch, built
                            // the same way as in the class loop.
                            if (row["MovieAreaID"].ToString() != "0" && row["MovieAreaID"].ToString() != "")
                            {
                                strSQL11 = "";
                                string[] mAreaID = row["MovieAreaID"].ToString().Trim().Split(';');
                                foreach (string ma in mAreaID)
                                {
                                    string mAreaID1 = ma;
                                    // strSQL11 was reset just above, so here it collects only the
                                    // area branches, each prefixed with the full querySQL.
                                    strSQL11 = strSQL11 + querySQL;
                                    if (int.Parse(mAreaID1) <= 14)
                                    {
                                        strSQL11 = strSQL11 + " d.MovieAreaID=" + mAreaID1 + " or";
                                    }
                                    else if (mAreaID1 == "20")
                                    {
                                        strSQL11 = strSQL11 + " d.MovieAreaID=1 or";
                                    }
                                    else if (mAreaID1 == "21")
                                    {
                                        strSQL11 = strSQL11 + " d.MovieAreaID>=5 and d.MovieAreaID<=6 or";
                                    }
                                    else if (mAreaID1 == "23")
                                    {
                                        strSQL11 = strSQL11 + " d.MovieAreaID>=2 and d.MovieAreaID<=3 or";
                                    }
                                    else
                                    {
                                        strSQL11 = strSQL11 + " d.MovieAreaID>3 and d.MovieAreaID<" + 14 + " and d.MovieAreaID<>5 and d.MovieAreaID<>6 or";
                                    }
                                }
                                strSQL = strSQL + strSQL11;
                                if (strSQL.Substring(strSQL.Length - 2, 2) == "or")
                                {
                                    strSQL = strSQL.Substring(0, strSQL.Length - 2);
                                }
                            }
                            else
                            {
                                // With neither a class nor an area filter, the WHERE clause is
                                // just querySQL, and the trailing "and" from the last appended
                                // filter is trimmed.
                                strSQL = strSQL + querySQL;
                                if (strSQL.Substring(strSQL.Length - 3, 3) == "and")
                                {
                                    strSQL = strSQL.Substring(0, strSQL.Length - 3);
                                }
                            }
                        }
                        if (row["MovieClassID"].ToString() != "0" && row["MovieClassID"].ToString() != "")
                        {
                            string[] mClassID = row["MovieClassID"].ToString().Trim().Split(';');
                            ruleInfoName = ruleInfoName + "类别属于";
                            foreach (string md in mClassID)
                            {
                                string mClassID1 = md;
                                // Class and area names are looked up in SetDownRule's tables,
                                // keyed by the same ID strings that were split from the rule, and
                                // each name is followed by a space.
                                ruleInfoName = ruleInfoName + SetDownRule._htMovieClass[mClassID1].ToString() + " ";
                            }
                        }
                        if (row["MovieAreaID"].ToString() != "0" && row["MovieAreaID"].ToString() != "")
                        {
                            string[] mAreaID = row["MovieAreaID"].ToString().Trim().Split(';');
                            ruleInfoName = ruleInfoName + "地区属于";
                            foreach (string mc in mAreaID)
                            {
                                string mAreaID1 = mc;
                                ruleInfoName = ruleInfoName + SetDownRule._htMovieArea[mAreaID1].ToString() + " ";
                            }
                        }
                        // Ends the description; the label text is complete only once all rule
                        // fields have been read.
                        ruleInfoName = ruleInfoName + "的影片信息";
                        // The @ placeholders appear only inside querySQL. Every OR branch repeats
                        // them under the same names, so one value per name serves all the
                        // repetitions.
                        DataTable dataViewRule = MySqlHelper.ExecuteDataset(connectionString, strSQL, parameters.ToArray()).Tables[0];
                        // Each grid column's DataPropertyName matches a selected column name, so
                        // binding the view fills the grid's predefined columns.
                        dataGridView1.DataSource = dataViewRule.DefaultView;
                        labelRule.Text = ruleInfoName.ToString();
                    }
                }
            }
            catch (Exception ee)
            {
                // File.CreateText overwrites any existing log, so only the latest failure is kept.
                // The grid and label keep whatever they showed before the exception.
                StreamWriter writer = File.CreateText(Application.StartupPath + @"\showruleinfo.log");
                try
                {
                    writer.WriteLine(DateTime.Now.ToString() + " " + ee.Message + "显示规则下的数据出错");
                }
                finally
                {
                    // The finally block closes the log file even if WriteLine throws.
                    if (writer != null)
                        writer.Dispose();
                }
            }
        }
       
    }
}
