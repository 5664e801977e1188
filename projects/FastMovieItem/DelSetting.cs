/*
 * Settings page that loads the cheOk and DeleteVariety values from the exe.config appSettings into
 * a checkbox and a month spinner on Load, and writes both back through MhPublic.SetValue when Save
 * is clicked.
 */
using System;
using System.Windows.Forms;
using FastMovieItem.AppCode;

namespace FastMovieItem
{
    /// <summary>
    /// 功能设置中的"删除设置"页：是否自动删除过期的综艺节目(cheOk)，保留几个月(DeleteVariety)
    /// </summary>
    public class DelSetting : UserControl
    {
        private Label label1;
        private Label label2;
        private CheckBox chkDel;
        private NumericUpDown numMonth;
        private Button btnSave;

        public DelSetting()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.chkDel = new CheckBox();
            this.numMonth = new NumericUpDown();
            this.btnSave = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numMonth)).BeginInit();
            this.SuspendLayout();
            this.label1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(20, 15);
            this.label1.Size = new System.Drawing.Size(200, 20);
            this.label1.Text = "删除设置";
            this.chkDel.Location = new System.Drawing.Point(30, 55);
            this.chkDel.Name = "chkDel";
            this.chkDel.Size = new System.Drawing.Size(300, 20);
            this.chkDel.Text = "自动删除过期的综艺节目";
            this.label2.Location = new System.Drawing.Point(30, 90);
            this.label2.Size = new System.Drawing.Size(160, 20);
            this.label2.Text = "综艺节目保留月数:";
            this.numMonth.Location = new System.Drawing.Point(195, 88);
            this.numMonth.Minimum = 1;
            this.numMonth.Maximum = 36;
            this.numMonth.Value = 3;
            this.numMonth.Name = "numMonth";
            this.numMonth.Size = new System.Drawing.Size(60, 21);
            this.btnSave.Location = new System.Drawing.Point(195, 130);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 26);
            this.btnSave.Text = "保存";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.BackColor = System.Drawing.Color.White;
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Controls.AddRange(new Control[] { this.label1, this.label2, this.chkDel, this.numMonth, this.btnSave });
            this.Name = "DelSetting";
            this.Size = new System.Drawing.Size(531, 464);
            this.Load += new EventHandler(this.DelSetting_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numMonth)).EndInit();
            this.ResumeLayout(false);
        }

        private void DelSetting_Load(object sender, EventArgs e)
        {
            // Only the stored text "1" checks the box; a missing key reads as "".
            chkDel.Checked = MhPublic.GetXLInfo("cheOk") == "1";
            int month;
            // A missing, non-numeric or out-of-range month (outside 1 to 36) leaves the spinner at
            // its default of 3 instead of throwing.
            if (int.TryParse(MhPublic.GetXLInfo("DeleteVariety"), out month) && month >= numMonth.Minimum && month <= numMonth.Maximum)
            {
                numMonth.Value = month;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            MhPublic.SetValue("cheOk", chkDel.Checked ? "1" : "0");
            MhPublic.SetValue("DeleteVariety", numMonth.Value.ToString());
            MessageBox.Show("保存成功!");
        }
    }
}
