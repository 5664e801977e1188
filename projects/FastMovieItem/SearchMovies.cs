/*
 * Form that looks up movies by name through a remote object and shows the first table of the
 * returned DataSet in a grid. Both the constructor that takes a name and the search button go
 * through getDB. getDB calls the remoting endpoint held in tcpUrld and returns null after logging
 * any failure. A further button opens a folder next to the executable.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Obdeza.Remoting;


namespace FastMovieItem
{
    public class SearchMovies : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtMovieName;
        private System.Windows.Forms.Button btnSearchMovie;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnOpen;

        private System.ComponentModel.IContainer components = null;

        public SearchMovies()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the text box and runs the search at once, so the grid is already bound when the
        /// form is shown; a null result only shows a message and leaves the grid empty.
        /// </summary>
        public SearchMovies(string mName)
        {
            this.InitializeComponent();
            this.txtMovieName.Text = mName;
            System.Data.DataSet ds = getDB(mName);
            if (ds == null)
            {
                MessageBox.Show("查询出错！");
            }
            else
            {

                // Only the first table of the result is shown, through its default view.
                this.dataGridView1.DataSource = ds.Tables[0].DefaultView;
            }

        }

        #region 远程接口



        /// <summary>
        /// Copied from FastMovie.TcpUrld when the form is constructed, so a later change to that
        /// value does not reach a form that is already open.
        /// </summary>
        string tcpUrld = FastMovie.TcpUrld;




        /// <summary>
        /// Returns the remote search result, or null when building the proxy or making the remote
        /// call throws.
        /// </summary>
        private System.Data.DataSet getDB(string mName)
        {
            try
            {
                // Activator.GetObject only builds a client proxy for the URL, so an unreachable
                // endpoint first shows up as an exception from GetSearchMovieInfo.
                Obdeza.Remoting.Hello ObjectRemoting = (Obdeza.Remoting.Hello)Activator.GetObject(typeof(Obdeza.Remoting.Hello), tcpUrld);
                System.Data.DataSet dst = new System.Data.DataSet();
                dst = ObjectRemoting.GetSearchMovieInfo(mName);
                return dst;
            }
            catch (Exception ex)
            {
                // AppendText opens the log relative to the current working directory and keeps
                // earlier entries.
                StreamWriter sw = File.AppendText("IntroductionMovie.cs.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "查询未导入电影出错!");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Dispose();
                }
                return null;
            }

        }



        #endregion 远程接口
        private void SearchMovies_Load(object sender, EventArgs e)
        {

        }

        private void btnSearchMovie_Click(object sender, EventArgs e)
        {
            try
            {
                // A blank or whitespace-only name skips the search and leaves the grid as it was.
                if (txtMovieName.Text.Trim().Length > 0)
                {
                    // When getDB returns null, reading Tables throws, and the catch below shows
                    // the retry message instead.
                    this.dataGridView1.DataSource = getDB(txtMovieName.Text).Tables[0].DefaultView;
                }
            }
            catch
            {
                MessageBox.Show("查询出错,请稍侯重试");

            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // The folder is looked up under the executable's directory; Process.Start on a
            // directory opens it in the shell.
            string strPath = Application.StartupPath + "\\批量改名";
            if (Directory.Exists(strPath))
            {
                Process.Start(strPath);
            }
            else
            {
                MessageBox.Show("文件不存在！");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Load handler wired here has an empty body, so all searching happens in the
        /// constructor or the button handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchMovies));
            this.label1 = new System.Windows.Forms.Label();
            this.txtMovieName = new System.Windows.Forms.TextBox();
            this.btnSearchMovie = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(149, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "请输入要查询的电影名字：";
            // 
            // txtMovieName
            // 
            this.txtMovieName.Location = new System.Drawing.Point(164, 22);
            this.txtMovieName.Name = "txtMovieName";
            this.txtMovieName.Size = new System.Drawing.Size(176, 21);
            this.txtMovieName.TabIndex = 1;
            // 
            // btnSearchMovie
            // 
            this.btnSearchMovie.Location = new System.Drawing.Point(373, 22);
            this.btnSearchMovie.Name = "btnSearchMovie";
            this.btnSearchMovie.Size = new System.Drawing.Size(75, 23);
            this.btnSearchMovie.TabIndex = 2;
            this.btnSearchMovie.Text = "查 询";
            this.btnSearchMovie.UseVisualStyleBackColor = true;
            this.btnSearchMovie.Click += new System.EventHandler(this.btnSearchMovie_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(11, 55);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(618, 266);
            this.dataGridView1.TabIndex = 3;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(558, 21);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(70, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "关闭窗口";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(454, 22);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(85, 23);
            this.btnOpen.TabIndex = 5;
            this.btnOpen.Text = "打开修改工具";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // SearchMovies
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 335);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.btnSearchMovie);
            this.Controls.Add(this.txtMovieName);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchMovies";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "查询电影结果";
            this.Load += new System.EventHandler(this.SearchMovies_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
