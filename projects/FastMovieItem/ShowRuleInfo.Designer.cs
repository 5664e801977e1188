using System.ComponentModel;
namespace FastMovieItem
{
    partial class ShowRuleInfo
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowRuleInfo));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.MovieName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MovieClassName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MoviePlayer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MovieAge = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MovieAreaName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MovieLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelRule = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MovieName,
            this.MovieClassName,
            this.MoviePlayer,
            this.MovieAge,
            this.MovieAreaName,
            this.MovieLevel});
            this.dataGridView1.Location = new System.Drawing.Point(3, 38);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(609, 471);
            this.dataGridView1.TabIndex = 0;
            // 
            // MovieName
            // 
            this.MovieName.DataPropertyName = "MovieName";
            this.MovieName.HeaderText = "电影名称";
            this.MovieName.Name = "MovieName";
            this.MovieName.ReadOnly = true;
            this.MovieName.Width = 120;
            // 
            // MovieClassName
            // 
            this.MovieClassName.DataPropertyName = "MovieClassName";
            this.MovieClassName.HeaderText = "类别";
            this.MovieClassName.Name = "MovieClassName";
            this.MovieClassName.ReadOnly = true;
            this.MovieClassName.Width = 80;
            // 
            // MoviePlayer
            // 
            this.MoviePlayer.DataPropertyName = "MoviePlayer";
            this.MoviePlayer.HeaderText = "演员";
            this.MoviePlayer.Name = "MoviePlayer";
            this.MoviePlayer.ReadOnly = true;
            this.MoviePlayer.Width = 140;
            // 
            // MovieAge
            // 
            this.MovieAge.DataPropertyName = "MovieAge";
            this.MovieAge.HeaderText = "年代";
            this.MovieAge.Name = "MovieAge";
            this.MovieAge.ReadOnly = true;
            this.MovieAge.Width = 80;
            // 
            // MovieAreaName
            // 
            this.MovieAreaName.DataPropertyName = "MovieAreaName";
            this.MovieAreaName.HeaderText = "地区";
            this.MovieAreaName.Name = "MovieAreaName";
            this.MovieAreaName.ReadOnly = true;
            this.MovieAreaName.Width = 80;
            // 
            // MovieLevel
            // 
            this.MovieLevel.DataPropertyName = "MovieLevel";
            this.MovieLevel.HeaderText = "电影级别";
            this.MovieLevel.Name = "MovieLevel";
            this.MovieLevel.ReadOnly = true;
            this.MovieLevel.Width = 78;
            // 
            // labelRule
            // 
            this.labelRule.AutoSize = true;
            this.labelRule.Location = new System.Drawing.Point(14, 12);
            this.labelRule.Name = "labelRule";
            this.labelRule.Size = new System.Drawing.Size(11, 12);
            this.labelRule.TabIndex = 2;
            this.labelRule.Text = " ";
            // 
            // ShowRuleInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(613, 521);
            this.Controls.Add(this.labelRule);
            this.Controls.Add(this.dataGridView1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowRuleInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "电影信息";
            this.Load += new System.EventHandler(this.ShowRuleInfo_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
