using System;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

namespace FastMovieItem
{
    /// <summary>
    /// 设置播放信息：information.PlayType
    /// </summary>
    public class SetPlayInfo : Form
    {
        private ComboBox comPlayType;
        private Button btnOK;

        public SetPlayInfo()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.comPlayType = new ComboBox();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.comPlayType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comPlayType.Items.AddRange(new object[] {
            "请选择播放方式",
            "realplayer10播放",
            "webplayer9(网页形式)",
            "暴风影音播放",
            "暴风2007完美版",
            "网页内嵌新暴风,real,宝丽通",
            "远古播放方式",
            "宝丽通流媒体播放",
            "远古2010流媒体播放",
            "其他播放共享方式",
            "客户端播放"});
            this.comPlayType.Location = new System.Drawing.Point(20, 20);
            this.comPlayType.Size = new System.Drawing.Size(220, 20);
            this.comPlayType.Name = "comPlayType";
            this.btnOK.Location = new System.Drawing.Point(90, 60);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.ClientSize = new System.Drawing.Size(260, 100);
            this.Controls.Add(this.comPlayType);
            this.Controls.Add(this.btnOK);
            this.Name = "SetPlayInfo";
            this.Text = "设置播放信息";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new EventHandler(this.SetPlayInfo_Load);
            this.ResumeLayout(false);
        }

        private void SetPlayInfo_Load(object sender, EventArgs e)
        {
            try
            {
                object o = MySqlHelper.ExecuteScalar(Program.connectionString, "select PlayType from information where ID=1");
                int i = 0;
                int.TryParse(o == null ? "" : o.ToString(), out i);
                this.comPlayType.SelectedIndex = i >= 0 && i < this.comPlayType.Items.Count ? i : 0;
            }
            catch
            {
                this.comPlayType.SelectedIndex = 0;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.comPlayType.SelectedIndex <= 0)
            {
                MessageBox.Show("请选择播放方式");
                return;
            }
            try
            {
                MySqlHelper.ExecuteNonQuery(Program.connectionString, "update information set PlayType=?PlayType where ID=1",
                    new MySqlParameter("?PlayType", this.comPlayType.SelectedIndex.ToString()));
                MessageBox.Show("设置成功！");
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("设置失败：" + ex.Message);
            }
        }
    }
}
