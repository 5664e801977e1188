using System;
using System.Data;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

namespace FastMovieItem
{
    /// <summary>
    /// 未导入的电影(import表)
    /// </summary>
    public class NotIntroductioned : Form
    {
        private DataGridView dgvImport;
        private bool bAuto = false;

        public NotIntroductioned()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 导入结束后自动打开
        /// </summary>
        public NotIntroductioned(bool auto)
        {
            bAuto = auto;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.dgvImport = new DataGridView();
            this.SuspendLayout();
            this.dgvImport.Dock = DockStyle.Fill;
            this.dgvImport.ReadOnly = true;
            this.dgvImport.AllowUserToAddRows = false;
            this.dgvImport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvImport.Name = "dgvImport";
            this.ClientSize = new System.Drawing.Size(640, 400);
            this.Controls.Add(this.dgvImport);
            this.Name = "NotIntroductioned";
            this.Text = "未导入的电影";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new EventHandler(this.NotIntroductioned_Load);
            this.ResumeLayout(false);
        }

        private void NotIntroductioned_Load(object sender, EventArgs e)
        {
            try
            {
                this.dgvImport.DataSource = MySqlHelper.ExecuteDataset(Program.connectionString,
                    "select MovieName as 电影名称,Type as 类型,DirectoryPath as 目录 from import order by id").Tables[0];
                if (bAuto)
                {
                    this.Text = "以下电影没有导入";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
