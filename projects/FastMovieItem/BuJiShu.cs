/*
 * Lists download tasks from the downloadnew table whose State is 0 and ifpause is below '6', keeps
 * only those whose MovieID also appears in ChildMovie, and shows them 14 rows per page in
 * dgvMovieList. Bind_ds builds the query from the category box or the name box. Bind runs it and
 * stores the filtered rows in dtInfo. InitDataSet, Back and Next then set the paging fields that
 * LoadData reads to copy one page into the grid, so LoadData must only run after one of them has
 * set pageCurrent, pageCount and nCurrent. Bu and btnBuAll_Click set ifpause to '6' for the chosen
 * rows, which drops them from every later query, and then reload the list. Most methods catch
 * their errors and write the message to a log file instead of raising it.
 */
using System;
using System.Windows.Forms;
using System.IO;
using MySql.Data;
using MySql.Data.MySqlClient;
using System.Data;
using System.Collections.Generic;

namespace FastMovieItem
{
    public partial class BuJiShu : Form
    {
        /// <summary>
        /// Every query and update in this form runs against this shared connection string.
        /// </summary>
        private string connectionString = Program.connectionString;
        /// <summary>
        /// Holds the last successful query result after the ChildMovie filter; Bind replaces it
        /// with a fresh table on each call.
        /// </summary>
        private DataTable dt = new DataTable();
        private string _lastSql;

        public BuJiShu()
        {
            InitializeComponent();
        }

        #region 变量申明
        private int pageSize = 0;//每页记录数
        private int nMax = 0;//总记录数
        private int pageCount = 0;//页数
        private int pageCurrent = 0;//当前页
        /// <summary>
        /// Row index in dtInfo where LoadData starts copying; LoadData advances it past each copied
        /// row, so after a page is shown it equals that page's end.
        /// </summary>
        private int nCurrent = 0;//当前位置
        /// <summary>
        /// Set to true by the marking paths and read only when the form closes; nothing shown here
        /// resets it.
        /// </summary>
        private bool bIsUp = false;//用于判断是否补了集
        #endregion

        /// <summary>
        /// LoadData pages through this table. Bind points it at the filtered result, or clears it
        /// when nothing matched.
        /// </summary>
        private DataTable dtInfo = new DataTable();//要显示的数据集 
         
        /// <summary>
        /// 加载信息
        /// </summary>
        private void LoadData()
        {

            try
            {
                int nStart = 0;
                int nEnd = 0;
                // Clone copies only the columns, so the grid receives the rows of the current page
                // and nothing else.
                DataTable dtResult = dtInfo.Clone();
                //确定每页记录取值范围
                if (pageCurrent == pageCount) 
                    nEnd = nMax; 
                else 
                    nEnd = pageSize * pageCurrent;
                // The last page ends at nMax so that a short tail is still shown; any other page
                // ends at pageSize * pageCurrent. With nMax 30, page 2 copies rows 14 to 27 and
                // page 3 copies rows 28 and 29.
                nStart = nCurrent;
                pageNum.Text = "当前页：" + Convert.ToString(pageCurrent) + "/" + pageCount.ToString();
                SumNum.Text = "共有" + nMax + "条记录";

                try
                {
                    // An index past dtInfo's last row throws here and lands in the catch below,
                    // which shows the no-data message; in that case the rows imported so far are
                    // never bound to the grid.
                    for (int nIndex = nStart; nIndex < nEnd; nIndex++)
                    {

                        dtResult.ImportRow(dtInfo.Rows[nIndex]);
                        nCurrent++;
                    }              
                    dgvMovieList.DataSource = dtResult.DefaultView;
                }
                catch(Exception crap)
                {
                    MessageBox.Show("访问的页数没有数据");
                    // File.CreateText overwrites bujishu.log, so only the most recently logged
                    // error is kept.
                    using (StreamWriter a = File.CreateText("bujishu.log"))
                    {
                        a.WriteLine(DateTime.Now.ToString() + "        " + crap.Message + "weff1234ssd");
                        a.Flush();
                        a.Close();
                    }
                }
                
            }
            catch (Exception crap)
            {
                using (StreamWriter a = File.CreateText("bujishu.log"))
                {
                    a.WriteLine(DateTime.Now.ToString() + "        " + crap.Message + "we3423dd43ssd");
                    a.Flush();
                    a.Close();
                }
            }
        }

        /// <summary>
        /// 按指定页初始化分页并显示数据
        /// </summary>
        /// <param name="num">页数</param>
        private void InitDataSet(int num)
        {


            try
            {
                pageSize = 14;
                nMax = dtInfo.Rows.Count;
                // Ceiling division: 30 rows give 30 / 14 = 2, and the remainder of 2 adds a third
                // page; 0 rows give 0 pages.
                pageCount = nMax / pageSize;
                if (nMax % pageSize > 0) pageCount++;//当余数不为零时加一页
                pageCurrent = num;
                // Start offset of page num: num 3 gives 3 * 14 - 14 = 28. The method does not
                // check num against pageCount; Bu clamps it before calling.
                nCurrent = num * 14 - pageSize;
                LoadData();
            }
            catch (Exception crap)
            {
                using (StreamWriter a = File.CreateText("bujishu.log"))
                {
                    a.WriteLine(DateTime.Now.ToString() + "        " + crap.Message + "asdf3d");
                    a.Flush();
                    a.Close();
                }

            }
        }
        /// <summary>
        /// Same setup as InitDataSet(int), except that it always opens page 1 at row 0; Bind calls
        /// it after every non-empty query.
        /// </summary>
        private void InitDataSet()
        {

            try
            {
                pageSize = 14;
                nMax = dtInfo.Rows.Count;
                pageCount = nMax / pageSize;
                if (nMax % pageSize > 0) pageCount++;//当余数不为零时加一页
                pageCurrent = 1;
                nCurrent = 0;
                LoadData();
            }
            catch (Exception crap)
            {
                using (StreamWriter a = File.CreateText("bujishu.log"))
                {
                    a.WriteLine(DateTime.Now.ToString() + "        " + crap.Message + "w3423dsssd");
                    a.Flush();
                    a.Close();
                }

            }
        }

        /// <summary>
        /// 查询数据库中要补的集数
        /// </summary>
        /// <param name="str">查询条件</param>
        /// <param name="parms">查询参数</param>
        private void Bind(string str, params MySqlParameter[] parms)
        {
            try
            {
                
                _lastSql = str;

                //执行查询数据库
                try
                {
                    // Values reach the query only through parms; the category queries pass none.
                    DataTable dt1 = MySqlHelper.ExecuteDataset(connectionString, str, parms).Tables[0];
                    dt = dt1.Clone();
                    // This second query returns each MovieID present in ChildMovie, and a task row
                    // is kept only when its MovieID is in this set.
                    DataTable dt_cm = MySqlHelper.ExecuteDataset(connectionString, "Select distinct(MovieID) from ChildMovie").Tables[0];


                    foreach (DataRow dr in dt1.Rows)
                    {
                        DataRow[] drs = dt_cm.Select("movieid='"+dr["movieid"].ToString()+"'");

                            // Values are added in the select list's order (id, MovieID, MovieName,
                            // RealName, MovieClassName, TaskJoinTime), which has to match the
                            // columns cloned from dt1.
                            if(drs.Length>0)
                            dt.Rows.Add(new Object[] { dr["id"].ToString(), dr["movieid"].ToString(), dr["moviename"].ToString(), dr["realname"].ToString(), dr["MovieClassName"].ToString(), dr["TaskJoinTime"].ToString() });
                    }
                }
                catch (Exception crap)
                {
                    using (StreamWriter a = File.CreateText("bujishu.log"))
                    {
                        a.WriteLine(DateTime.Now.ToString() + "    " + crap.Message + "wefwer32dfgffgfhhg3423ssd");
                        a.Flush();
                        a.Close();
                    }

                    // Returning here leaves dtInfo, the grid and the paging fields exactly as they
                    // were before the call.
                    MessageBox.Show("查询出错,可能是你的查询量太大,请选择类别查询");
                    return;
                
                }

                //判断查询记录数是否大于零,若大于零则把记录数执行加入数据集填充数据显示            
                if (dt.Rows.Count > 0)
                {
                    // The grid columns bind to these column names through DataPropertyName, so the
                    // select list must keep the same names.
                    dtInfo = dt;
                    InitDataSet();//初始化
                    btnShang.Enabled = true;
                    btnXia.Enabled = true;
                   
                }
                else//否则执行清数据库出来的数据的动作
                {
                    //清数据集数据
                    dt.Clear();
                    // Clearing dtInfo and rebinding it empties the grid. The paging buttons are
                    // disabled because pageCount is not recomputed on this path.
                    dtInfo.Clear();
                    //按钮设为不可用            
                    btnShang.Enabled = false;
                    btnXia.Enabled = false;
                    //清除显示控件中的数据           
                    dgvMovieList.DataSource = dtInfo;
                    pageNum.Text = "页码：0/0";
                    SumNum.Text = "共有0条记录";
                }
            }
            catch (Exception crap)
            {
                using (StreamWriter a = File.CreateText("bujishu.log"))
                {
                    a.WriteLine(DateTime.Now.ToString() + "        " + crap.Message + "wefwer323423ssd");
                    a.Flush();
                    a.Close();
                }
            }
        }
        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="xx">0全部影片，15全部电影，其它类型</param>
        private void Bind_ds(int xx)
        {
            try
            {
                string sql = "";
                // xx is the category box index, used directly as MovieClassID. 0 lists every
                // class, 15 lists the classes with an id below 10, and any other value lists that
                // single class, so index 3 adds MovieClassID=3.
                if (xx == 0)
                {

                    // The ifpause<'6' condition hides rows already marked by Bu or btnBuAll_Click,
                    // because both set ifpause to '6'.
                    sql = "select a.id,a.MovieID,a.MovieName,a.RealName,b.MovieClassName,a.TaskJoinTime from downloadnew a,movieclass b where b.MovieClassID=a.MovieClassID and a.State=0  and ifpause<'6' order by TaskJoinTime desc";
                }
                else {
                    if (xx == 15)
                    {
                        sql = "select a.id,a.MovieID,a.MovieName,a.RealName,b.MovieClassName,a.TaskJoinTime from downloadnew a,movieclass b where b.MovieClassID=a.MovieClassID and a.State=0  and ifpause<'6' and b.MovieClassID<10 order by TaskJoinTime desc";
                    }
                    else
                    {
                        sql = "select a.id,a.MovieID,a.MovieName,a.RealName,b.MovieClassName,a.TaskJoinTime from downloadnew a,movieclass b where b.MovieClassID=a.MovieClassID and a.State=0 and ifpause<'6' and b.MovieClassID=" + xx + " order by TaskJoinTime desc";
                    }
                
                }
                Bind(sql);
              
            }
            catch (Exception crap)
            {
                using (StreamWriter a = File.CreateText("bujishu.log"))
                {
                    a.WriteLine(DateTime.Now.ToString() + "        " + crap.Message + "weffdfera23423ssd");
                    a.Flush();
                    a.Close();
                }

            }
            
        }

        /// <summary>
        /// 按影片名称搜索
        /// </summary>
        /// <param name="xx">影片名称</param>
        private void Bind_ds(string xx)
        {
            try
            {
                string sql = "select a.id,a.MovieID,a.MovieName,a.RealName,b.MovieClassName,a.TaskJoinTime from downloadnew a,movieclass b where b.MovieClassID=a.MovieClassID and a.State=0  and ifpause<'6' and a.MovieName like @MovieName order by TaskJoinTime desc";
                // The name is wrapped in % for a substring match and sent as a parameter; an empty
                // box matches every non-null name.
                Bind(sql, new MySqlParameter("@MovieName", "%" + xx + "%"));
            }
            catch (Exception crap)
            {
                using (StreamWriter a = File.CreateText("bujishu.log"))
                {
                    a.WriteLine(DateTime.Now.ToString() + "        " + crap.Message + "weffw332a23d3ssd");
                    a.Flush();
                    a.Close();
                }

            }

        }

        /// <summary>
        /// 向前
        /// </summary>
        private void Back()
        {
            try
            {
                pageCurrent--;
                // At page 1 the decrement is undone and nothing reloads.
                if (pageCurrent <= 0)
                {
                    pageCurrent++;
                    return;
                }
                // Going back to page 2 starts at 14 * (2 - 1) = 14, and LoadData then copies up to
                // row 27.
                nCurrent = pageSize * (pageCurrent - 1);
                LoadData();
            }
            catch (Exception crap)
            {
                using (StreamWriter a = File.CreateText("bujishu.log"))
                {
                    a.WriteLine(DateTime.Now.ToString() + "        " + crap.Message + "weffwdd32a23423ssd");
                    a.Flush();
                    a.Close();
                }

            }
        }

        /// <summary>
        /// 向后
        /// </summary>
        private void Next()
        {
            try
            {
                pageCurrent++;
                // Stops at the last page. On an empty list pageCount is 0, but Bind has disabled
                // the buttons by then.
                if (pageCurrent > pageCount)
                {
                    pageCurrent--;
                    return;
                }
                nCurrent = pageSize * (pageCurrent - 1);
                LoadData();
            }
            catch (Exception crap)
            {
                using (StreamWriter a = File.CreateText("bujishu.log"))
                {
                    a.WriteLine(DateTime.Now.ToString() + "        " + crap.Message + "wef34dddssd");
                    a.Flush();
                    a.Close();
                }

            }
        }

        /// <summary>
        /// 判断一个是否在列表中
        /// </summary>
        private  bool IsInStrings(string sName,ref List<string> sNames)
        {
            // Checks and adds in one call: it returns true when sName is already in sNames, and
            // otherwise appends sName to the caller's list and returns false. Callers use this to
            // build the distinct name list for the update.
            bool bIs = false ;
            if (sNames.Count >0)
            {
                foreach (string sname in sNames)
                {
                    if (sname == sName)
                    {
                        bIs=true;
                    }
                }

            }
               if(bIs)
               {
                   return true;
               }
               else
               {
                   sNames.Add(sName);
                   return bIs;
               }
        }

        /// <summary>
        /// 补全片
        /// </summary>
        private void Bu()
        {
            try
            {
                try
                {
                    // Yes marks every row that shares a selected title's name, No marks only the
                    // selected rows by id, and Cancel returns before the reload below.
                    DialogResult rs = MessageBox.Show("请选择是自动补齐选择的电影的所有集数还是只补选择的相应集数:(是)自动补齐选择的电影,(否)只补选择的相应集数", "选择补集方式", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (rs == DialogResult.Yes)
                    {
                        string sql = "";
                        string movie_name = "";
                        List<string> sMovieNameList = new List<string>();
                        for (int i = 0; i < dgvMovieList.Rows.Count; i++)
                        {
                            if (dgvMovieList.Rows[i].Selected)
                            {
                                movie_name = dgvMovieList.Rows[i].Cells["MovieName"].Value.ToString();
                                if (movie_name != "")
                                {
                                    // Only the first occurrence of a name is added; later selected
                                    // rows with the same name are skipped.
                                    if (!IsInStrings(movie_name, ref sMovieNameList))
                                    {
                                        if (!bIsUp)
                                        { bIsUp = true; }
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }

                            }

                        }
                        if (sMovieNameList.Count > 0)
                        {
                            movie_name = "";
                            List<MySqlParameter> parms = new List<MySqlParameter>();
                            foreach (string ss in sMovieNameList)
                            {
                                if (ss.ToString().Trim() != "")
                                {
                                    // Both the placeholder and the parameter take their name from
                                    // parms.Count before Add, so they match: names A and B give
                                    // "@n0,@n1", with @n0=A and @n1=B.
                                    movie_name += "@n" + parms.Count + ",";
                                    parms.Add(new MySqlParameter("@n" + parms.Count, ss));
                                }
                            }
                            // Removes the trailing comma.
                            movie_name = movie_name.Substring(0, movie_name.Length - 1);
                             // Rows are matched by MovieName only, so every downloadnew row with
                             // that name is marked, including rows on other pages or rows not
                             // shown in the list.
                             sql = "update downloadnew set ifpause='6' where MovieName in (" + movie_name + ")";
                             MySqlHelper.ExecuteNonQuery(connectionString, sql, parms.ToArray());
                        
                        
                        }
                    }
                    else
                    {

                        if (rs == DialogResult.No)
                        {
                            string ids = "";
                            List<MySqlParameter> parms = new List<MySqlParameter>();
                            for (int i = 0; i < dgvMovieList.Rows.Count; i++)
                            {
                                if (dgvMovieList.Rows[i].Selected)
                                {
                                    // Reads the hidden ID column, which is bound to id, and stores
                                    // the value in the static movie_id.
                                    movie_id = dgvMovieList.Rows[i].Cells["ID"].Value.ToString();

                                    if (movie_id.ToString().Trim() != "")
                                    {
                                        ids += "@i" + parms.Count + ",";
                                        parms.Add(new MySqlParameter("@i" + parms.Count, movie_id));
                                        if (!bIsUp)
                                        { bIsUp = true; }
                                    }
                                }
                            }
                            // ids stays empty when nothing usable is selected, and then no update
                            // runs.
                            if (ids.Length > 1)
                            {
                                ids = ids.Substring(0, ids.Length - 1);
                                string sql1 = "update downloadnew set ifpause='6' where id in (" + ids + ")";
                                // Each selected row's id becomes its own parameter, named @i0, @i1
                                // and so on.
                                MySqlHelper.ExecuteNonQuery(connectionString, sql1, parms.ToArray());

                            }
                        }
                        else
                        {
                            return;
                        }
                      
                    }
                    
                }
                catch (Exception crap)
                {
                    // Execution still reaches the reload below after a failure.
                    MessageBox.Show("补片失败");
                    using (StreamWriter a = File.CreateText("bujishu.log"))
                    {
                        a.WriteLine(DateTime.Now.ToString() + "        " + crap.Message + "wsdfd3ssd");
                        a.Flush();
                        a.Close();
                    }
                }

                int num = pageCurrent;
                // Reloads by the category box even when the list came from a name search. Bind
                // resets the view to page 1, and the code below then restores the saved page.
                Bind_ds(combMovieType.SelectedIndex);
                // Marked titles leave the list, which can shrink pageCount. When the saved page is
                // now past the end, the view moves to the last page.
                if (num > pageCount)
                {
                    num = pageCount;
                }
                // Reopens the chosen page at offset (num - 1) * 14 instead of the first page. An
                // emptied list stays as Bind_ds left it.
                if (num > 0 && dtInfo.Rows.Count > 0)
                {
                    pageCurrent = num;
                    InitDataSet(num);
                }
            }
            catch (Exception crap)
            {
                using (StreamWriter a = File.CreateText("bujish.log"))
                {
                    a.WriteLine(DateTime.Now.ToString() + "        " + crap.Message + "wef3423ssd");
                    a.Flush();
                    a.Close();
                }
            }
        }

        /// <summary>
        /// Reloads whenever the category changes, including the change made in BuPian_Load.
        /// </summary>
        private void combMovieType_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind_ds(combMovieType.SelectedIndex);
        }

        private void btnShang_Click(object sender, EventArgs e)
        {
            Back();
        }

        private void btnXia_Click(object sender, EventArgs e)
        {
            Next();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Bind_ds(txtMovie.Text.ToString());
        }

        private void btnBuPian_Click(object sender, EventArgs e)
        {
            Bu();
        }

        private void BuPian_Load(object sender, EventArgs e)
        {
            // Setting the index fires combMovieType_SelectedIndexChanged, so the form opens with
            // category 1 already loaded.
            combMovieType.SelectedIndex = 1;
        }

        private void BuJiShu_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // bIsUp is true once any mark was attempted while the form was open, even if the
                // update then failed.
                if (bIsUp)
                {
                    MessageBox.Show("你设置了补集,请重新启动迅捷影视或等一个小时后自动更新", "友情提示");
                }
            }
            catch (Exception crap)
            {
                using (StreamWriter a = File.CreateText("bujish.log"))
                {
                    a.WriteLine(DateTime.Now.ToString() + "        " + crap.Message + "wef342dfd3ssd");
                    a.Flush();
                    a.Close();
                }
            }
        }
    
        #region 全部补齐
        private void btnBuAll_Click(object sender, EventArgs e)
        {
            // Works on every row in dtInfo across all pages, not only on the selected rows.
            if (dtInfo.Rows.Count > 0)
            {
                DialogResult rs = MessageBox.Show("你确认要补齐所查询到的所有影视吗？", "友情提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (rs == DialogResult.OK)
                {
                    string movie_name = "";
                    List<string> sMovieNameList = new List<string>();
                    string sql1 = "";
                    // Collects the distinct non-empty names through IsInStrings, the same way as
                    // the Yes path of Bu.
                    foreach (DataRow drInfo in dtInfo.Rows)
                    {
                        movie_name = drInfo["MovieName"].ToString();
                        if (movie_name != "")
                        {
                            if (!IsInStrings(movie_name, ref sMovieNameList))
                            {
                                if (!bIsUp)
                                { bIsUp = true; }   
                            }
                            else
                            {
                                continue;
                            }
                        }

                    }
                    if (sMovieNameList.Count > 0)
                    {
                        movie_name = "";
                        List<MySqlParameter> parms = new List<MySqlParameter>();
                        foreach (string ss in sMovieNameList)
                        {
                            if (ss.ToString().Trim() != "")
                            {
                                movie_name += "@n" + parms.Count + ",";
                                parms.Add(new MySqlParameter("@n" + parms.Count, ss));
                            }
                        }
                        movie_name = movie_name.Substring(0, movie_name.Length - 1);
                        sql1 = "update downloadnew set ifpause='6' where MovieName in (" + movie_name + ")";
                        // A single update marks every downloadnew row that has any of these names.
                        MySqlHelper.ExecuteNonQuery(connectionString, sql1, parms.ToArray());


                    }
                    // The message appears once the update returns; the category reload that
                    // follows drops the marked rows and shows page 1.
                    MessageBox.Show("全部补齐成功！");
                    Bind_ds(combMovieType.SelectedIndex);
                   
                }
            }
            else
            {
                MessageBox.Show("没有查询到要补集的信息");
            }
        }
        #endregion
    }
}
