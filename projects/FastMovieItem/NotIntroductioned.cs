/*
 * Lists the import records whose Type is 0, ordered by id, in a read-only grid whose columns use
 * the Chinese aliases as headers. The bool constructor only changes the heading text after an
 * import. A query error is written into the heading instead.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

namespace FastMovieItem
{
    /// <summary>
    /// 没有导入成功的电影：import表中Type为0的记录(导入电影页写入)
    /// </summary>
    public class NotIntroductioned : Form
    {
        private Label lblInfo;
        private DataGridView dgvNotImport;

        public NotIntroductioned()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 导入结束后打开：提示本次有电影没有导入
        /// </summary>
        public NotIntroductioned(bool afterImport)
            : this()
        {
            if (afterImport)
            {
                lblInfo.Text = "导入完成，以下电影没有找到资料，没有导入：";
            }
        }

        private void InitializeComponent()
        {
            this.lblInfo = new Label();
            this.dgvNotImport = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvNotImport)).BeginInit();
            this.SuspendLayout();
            this.lblInfo.Dock = DockStyle.Top;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(600, 25);
            this.lblInfo.Text = "以下电影没有导入：";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.dgvNotImport.AllowUserToAddRows = false;
            this.dgvNotImport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvNotImport.Dock = DockStyle.Fill;
            this.dgvNotImport.Name = "dgvNotImport";
            this.dgvNotImport.ReadOnly = true;
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Controls.Add(this.dgvNotImport);
            this.Controls.Add(this.lblInfo);
            this.Name = "NotIntroductioned";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "没有导入的电影";
            this.Load += new EventHandler(this.NotIntroductioned_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvNotImport)).EndInit();
            this.ResumeLayout(false);
        }

        private void NotIntroductioned_Load(object sender, EventArgs e)
        {
            try
            {
                // The aliases become column headers because the grid auto-generates its columns
                // from the DataTable.
                dgvNotImport.DataSource = MySqlHelper.ExecuteDataset(Program.connectionString, "select MovieName as 电影名称,DirectoryPath as 路径 from import where Type=0 order by id").Tables[0];
            }
            catch (Exception ex)
            {
                lblInfo.Text = "读取没有导入的电影出错:" + ex.Message;
            }
        }
    }
}
