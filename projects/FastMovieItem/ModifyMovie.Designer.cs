using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FastMovieItem
{
    public partial class ModifyMovie : ViewBase
    {
        private Label label1;
        private Button btnGo;
        private ComboBox comboBoxPage;
        private Label lblGo;
        private Label lblCurrentPage;
        private Label lblPageCount;
        private Button btnBack;
        private Button btnNext;
        private TextBox txtSel;
        private Button btnFind;
        private Label label3;
        private Label label4;
        private DateTimePicker dtpEnd;
        private DateTimePicker dtpStart;
        private Label label5;
        private Button butTime;
        private ContextMenuStrip contextMenuStrip1;
        private Label label6;
        private ComboBox cmbsel;
        private ToolStripMenuItem btnAddMovie;
        private ToolStripMenuItem btnUpdate;
        private ToolStripMenuItem btnDelMovie;
        private ToolStripMenuItem btnCheckMovie;
        private ToolStripMenuItem btnDelInfo;
        private ToolStripMenuItem btnTuiJian;
        private ToolStripMenuItem btnQuXiao;
        private ToolStripMenuItem btnReJoinInfo;
        private ComboBox cmbArea;
        private DataGridView dgwSelMovie;
        private ComboBox cmbClass;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem btnReJoinTask;
        private LinkLabel linkLabel1;
        private ToolStripMenuItem tsmiDelAll;
        private ToolStripMenuItem tsmiModifyTags;
        private ToolStripMenuItem btnAdd;
        private DataGridViewCheckBoxColumn cc;
        private DataGridViewTextBoxColumn movieid;
        private DataGridViewTextBoxColumn moviename;
        private DataGridViewTextBoxColumn movieclass;
        private DataGridViewTextBoxColumn movietime;
        private DataGridViewTextBoxColumn moviepath;
        private DataGridViewTextBoxColumn movieareaname;
        private DataGridViewTextBoxColumn movieage;
        private DataGridViewTextBoxColumn txtpic;
        private DataGridViewTextBoxColumn MoviePlayer;
        private ComboBox cmbLanbeDex;

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnAddMovie = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCheckMovie = new System.Windows.Forms.ToolStripMenuItem();
            this.btnUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiModifyTags = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDelMovie = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDelAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDelInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.btnReJoinInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnTuiJian = new System.Windows.Forms.ToolStripMenuItem();
            this.btnQuXiao = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnReJoinTask = new System.Windows.Forms.ToolStripMenuItem();
            this.btnGo = new System.Windows.Forms.Button();
            this.comboBoxPage = new System.Windows.Forms.ComboBox();
            this.lblGo = new System.Windows.Forms.Label();
            this.lblCurrentPage = new System.Windows.Forms.Label();
            this.lblPageCount = new System.Windows.Forms.Label();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.txtSel = new System.Windows.Forms.TextBox();
            this.btnFind = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.butTime = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbsel = new System.Windows.Forms.ComboBox();
            this.cmbArea = new System.Windows.Forms.ComboBox();
            this.dgwSelMovie = new System.Windows.Forms.DataGridView();
            this.cc = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.movieid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.moviename = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.movieclass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.movietime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.moviepath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.movieareaname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.movieage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txtpic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MoviePlayer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmbClass = new System.Windows.Forms.ComboBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.cmbLanbeDex = new System.Windows.Forms.ComboBox();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgwSelMovie)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(524, 31);
            this.label1.TabIndex = 6;
            this.label1.Text = "在搜索出的电影上选中点右键，对电影信息进行设置";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAddMovie,
            this.btnCheckMovie,
            this.btnUpdate,
            this.tsmiModifyTags,
            this.btnDelMovie,
            this.tsmiDelAll,
            this.toolStripSeparator1,
            this.btnAdd,
            this.toolStripSeparator3,
            this.btnDelInfo,
            this.btnReJoinInfo,
            this.toolStripSeparator2,
            this.btnTuiJian,
            this.btnQuXiao,
            this.toolStripSeparator4,
            this.btnReJoinTask});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(191, 292);
            // 
            // btnAddMovie
            // 
            this.btnAddMovie.Name = "btnAddMovie";
            this.btnAddMovie.Size = new System.Drawing.Size(190, 22);
            this.btnAddMovie.Text = "添加影片";
            this.btnAddMovie.Click += new System.EventHandler(this.btnAddMovie_Click);
            // 
            // btnCheckMovie
            // 
            this.btnCheckMovie.Name = "btnCheckMovie";
            this.btnCheckMovie.Size = new System.Drawing.Size(190, 22);
            this.btnCheckMovie.Text = "查看影片信息";
            this.btnCheckMovie.Click += new System.EventHandler(this.btnCheckMovie_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(190, 22);
            this.btnUpdate.Text = "修改影片";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // tsmiModifyTags
            // 
            this.tsmiModifyTags.Name = "tsmiModifyTags";
            this.tsmiModifyTags.Size = new System.Drawing.Size(190, 22);
            this.tsmiModifyTags.Text = "修改影片点击率和标签";
            this.tsmiModifyTags.Click += new System.EventHandler(this.tsmiModifyTags_Click);
            // 
            // btnDelMovie
            // 
            this.btnDelMovie.Name = "btnDelMovie";
            this.btnDelMovie.Size = new System.Drawing.Size(190, 22);
            this.btnDelMovie.Text = "删除影片";
            this.btnDelMovie.Click += new System.EventHandler(this.btnDelMovie_Click);
            // 
            // tsmiDelAll
            // 
            this.tsmiDelAll.Name = "tsmiDelAll";
            this.tsmiDelAll.Size = new System.Drawing.Size(190, 22);
            this.tsmiDelAll.Text = "删除所有影片";
            this.tsmiDelAll.Visible = false;
            this.tsmiDelAll.Click += new System.EventHandler(this.tsmiDelAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(187, 6);
            this.toolStripSeparator1.Visible = false;
            // 
            // btnAdd
            // 
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(190, 22);
            this.btnAdd.Text = "添加集数";
            this.btnAdd.Visible = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(187, 6);
            // 
            // btnDelInfo
            // 
            this.btnDelInfo.Name = "btnDelInfo";
            this.btnDelInfo.Size = new System.Drawing.Size(190, 22);
            this.btnDelInfo.Text = "删除影片资料";
            this.btnDelInfo.Click += new System.EventHandler(this.btnDelInfo_Click);
            // 
            // btnReJoinInfo
            // 
            this.btnReJoinInfo.Name = "btnReJoinInfo";
            this.btnReJoinInfo.Size = new System.Drawing.Size(190, 22);
            this.btnReJoinInfo.Text = "恢复影片资料";
            this.btnReJoinInfo.Click += new System.EventHandler(this.btnReJoinInfo_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(187, 6);
            // 
            // btnTuiJian
            // 
            this.btnTuiJian.Name = "btnTuiJian";
            this.btnTuiJian.Size = new System.Drawing.Size(190, 22);
            this.btnTuiJian.Text = "推荐影片";
            this.btnTuiJian.Click += new System.EventHandler(this.btnTuiJian_Click);
            // 
            // btnQuXiao
            // 
            this.btnQuXiao.Name = "btnQuXiao";
            this.btnQuXiao.Size = new System.Drawing.Size(190, 22);
            this.btnQuXiao.Text = "取消推荐";
            this.btnQuXiao.Click += new System.EventHandler(this.btnQuXiao_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(187, 6);
            // 
            // btnReJoinTask
            // 
            this.btnReJoinTask.Name = "btnReJoinTask";
            this.btnReJoinTask.Size = new System.Drawing.Size(190, 22);
            this.btnReJoinTask.Text = "重新加入下载队列";
            this.btnReJoinTask.Click += new System.EventHandler(this.btnReJoinTask_Click);
            // 
            // btnGo
            // 
            this.btnGo.Location = new System.Drawing.Point(495, 436);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(27, 23);
            this.btnGo.TabIndex = 28;
            this.btnGo.Text = "Go";
            this.btnGo.UseVisualStyleBackColor = true;
            this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
            // 
            // comboBoxPage
            // 
            this.comboBoxPage.FormattingEnabled = true;
            this.comboBoxPage.Location = new System.Drawing.Point(445, 438);
            this.comboBoxPage.Name = "comboBoxPage";
            this.comboBoxPage.Size = new System.Drawing.Size(46, 20);
            this.comboBoxPage.TabIndex = 27;
            // 
            // lblGo
            // 
            this.lblGo.AutoSize = true;
            this.lblGo.Location = new System.Drawing.Point(391, 443);
            this.lblGo.Name = "lblGo";
            this.lblGo.Size = new System.Drawing.Size(53, 12);
            this.lblGo.TabIndex = 26;
            this.lblGo.Text = "转到页数";
            // 
            // lblCurrentPage
            // 
            this.lblCurrentPage.AutoSize = true;
            this.lblCurrentPage.Location = new System.Drawing.Point(175, 443);
            this.lblCurrentPage.Name = "lblCurrentPage";
            this.lblCurrentPage.Size = new System.Drawing.Size(0, 12);
            this.lblCurrentPage.TabIndex = 25;
            // 
            // lblPageCount
            // 
            this.lblPageCount.AutoSize = true;
            this.lblPageCount.Location = new System.Drawing.Point(51, 443);
            this.lblPageCount.Name = "lblPageCount";
            this.lblPageCount.Size = new System.Drawing.Size(0, 12);
            this.lblPageCount.TabIndex = 24;
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(271, 439);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(54, 23);
            this.btnBack.TabIndex = 30;
            this.btnBack.Text = "上一页";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(330, 438);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(57, 23);
            this.btnNext.TabIndex = 29;
            this.btnNext.Text = "下一页";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // txtSel
            // 
            this.txtSel.Location = new System.Drawing.Point(330, 33);
            this.txtSel.Name = "txtSel";
            this.txtSel.Size = new System.Drawing.Size(141, 21);
            this.txtSel.TabIndex = 34;
            // 
            // btnFind
            // 
            this.btnFind.Location = new System.Drawing.Point(473, 32);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(51, 23);
            this.btnFind.TabIndex = 33;
            this.btnFind.Text = "查询";
            this.btnFind.UseVisualStyleBackColor = true;
            this.btnFind.Click += new System.EventHandler(this.btnSel_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(72, 37);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 31;
            this.label3.Text = "分类:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(272, 62);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 12);
            this.label4.TabIndex = 40;
            this.label4.Text = "到";
            // 
            // dtpEnd
            // 
            this.dtpEnd.Location = new System.Drawing.Point(303, 58);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(122, 21);
            this.dtpEnd.TabIndex = 39;
            // 
            // dtpStart
            // 
            this.dtpStart.Location = new System.Drawing.Point(143, 58);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Size = new System.Drawing.Size(113, 21);
            this.dtpStart.TabIndex = 38;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 62);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(125, 12);
            this.label5.TabIndex = 37;
            this.label5.Text = "查询已入库的电影从：";
            // 
            // butTime
            // 
            this.butTime.Location = new System.Drawing.Point(448, 57);
            this.butTime.Name = "butTime";
            this.butTime.Size = new System.Drawing.Size(75, 23);
            this.butTime.TabIndex = 36;
            this.butTime.Text = "按时间查询";
            this.butTime.UseVisualStyleBackColor = true;
            this.butTime.Click += new System.EventHandler(this.butTime_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(194, 37);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(29, 12);
            this.label6.TabIndex = 43;
            this.label6.Text = "条件";
            // 
            // cmbsel
            // 
            this.cmbsel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbsel.FormattingEnabled = true;
            this.cmbsel.Items.AddRange(new object[] {
            "电影名称",
            "演员",
            "导演",
            "地区",
            "年代",
            "推荐影片",
            "已删除的影片记录",
            "已删除的下载影片",
            "没有图片",
            "没有演员",
            "重复影片",
            "永不下载影片记录"});
            this.cmbsel.Location = new System.Drawing.Point(222, 34);
            this.cmbsel.Name = "cmbsel";
            this.cmbsel.Size = new System.Drawing.Size(101, 20);
            this.cmbsel.TabIndex = 42;
            this.cmbsel.SelectedIndexChanged += new System.EventHandler(this.cmbsel_SelectedIndexChanged);
            // 
            // cmbArea
            // 
            this.cmbArea.FormattingEnabled = true;
            this.cmbArea.Location = new System.Drawing.Point(329, 33);
            this.cmbArea.Name = "cmbArea";
            this.cmbArea.Size = new System.Drawing.Size(141, 20);
            this.cmbArea.TabIndex = 44;
            this.cmbArea.Visible = false;
            this.cmbArea.SelectedIndexChanged += new System.EventHandler(this.cmbArea_SelectedIndexChanged);
            // 
            // dgwSelMovie
            // 
            this.dgwSelMovie.AllowUserToAddRows = false;
            this.dgwSelMovie.BackgroundColor = System.Drawing.Color.White;
            this.dgwSelMovie.ColumnHeadersHeight = 29;
            this.dgwSelMovie.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.cc,
            this.movieid,
            this.moviename,
            this.movieclass,
            this.movietime,
            this.moviepath,
            this.movieareaname,
            this.movieage,
            this.txtpic,
            this.MoviePlayer});
            this.dgwSelMovie.ContextMenuStrip = this.contextMenuStrip1;
            this.dgwSelMovie.Location = new System.Drawing.Point(0, 85);
            this.dgwSelMovie.Name = "dgwSelMovie";
            this.dgwSelMovie.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToFirstHeader;
            this.dgwSelMovie.RowTemplate.Height = 23;
            this.dgwSelMovie.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgwSelMovie.Size = new System.Drawing.Size(522, 347);
            this.dgwSelMovie.TabIndex = 45;
            this.dgwSelMovie.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgwSelMovie_CellClick);
            this.dgwSelMovie.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgwSelMovie_CellContentDoubleClick);
            // 
            // cc
            // 
            this.cc.HeaderText = "选择";
            this.cc.Name = "cc";
            this.cc.Visible = false;
            this.cc.Width = 35;
            // 
            // movieid
            // 
            this.movieid.DataPropertyName = "movieid";
            this.movieid.HeaderText = "ID";
            this.movieid.Name = "movieid";
            this.movieid.ReadOnly = true;
            this.movieid.Visible = false;
            // 
            // moviename
            // 
            this.moviename.DataPropertyName = "moviename";
            this.moviename.HeaderText = "电影名称";
            this.moviename.Name = "moviename";
            this.moviename.ReadOnly = true;
            this.moviename.Width = 149;
            // 
            // movieclass
            // 
            this.movieclass.DataPropertyName = "movieclassname";
            this.movieclass.HeaderText = "电影类型";
            this.movieclass.Name = "movieclass";
            this.movieclass.ReadOnly = true;
            this.movieclass.Width = 78;
            // 
            // movietime
            // 
            this.movietime.DataPropertyName = "moviejointime";
            this.movietime.HeaderText = "加入时间";
            this.movietime.Name = "movietime";
            this.movietime.ReadOnly = true;
            this.movietime.Width = 78;
            // 
            // moviepath
            // 
            this.moviepath.DataPropertyName = "filepath";
            this.moviepath.HeaderText = "文件路径";
            this.moviepath.Name = "moviepath";
            this.moviepath.ReadOnly = true;
            this.moviepath.Visible = false;
            this.moviepath.Width = 5;
            // 
            // movieareaname
            // 
            this.movieareaname.DataPropertyName = "movieareaname";
            this.movieareaname.HeaderText = "地区";
            this.movieareaname.Name = "movieareaname";
            this.movieareaname.ReadOnly = true;
            // 
            // movieage
            // 
            this.movieage.DataPropertyName = "movieage";
            this.movieage.HeaderText = "年代";
            this.movieage.Name = "movieage";
            this.movieage.ReadOnly = true;
            // 
            // txtpic
            // 
            this.txtpic.DataPropertyName = "MoviePlacard";
            this.txtpic.HeaderText = "txtpic";
            this.txtpic.Name = "txtpic";
            this.txtpic.ReadOnly = true;
            this.txtpic.Visible = false;
            // 
            // MoviePlayer
            // 
            this.MoviePlayer.DataPropertyName = "MoviePlayer";
            this.MoviePlayer.HeaderText = "主演";
            this.MoviePlayer.Name = "MoviePlayer";
            this.MoviePlayer.ReadOnly = true;
            // 
            // cmbClass
            // 
            this.cmbClass.FormattingEnabled = true;
            this.cmbClass.Location = new System.Drawing.Point(105, 34);
            this.cmbClass.Name = "cmbClass";
            this.cmbClass.Size = new System.Drawing.Size(87, 20);
            this.cmbClass.TabIndex = 46;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(359, 10);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(125, 12);
            this.linkLabel1.TabIndex = 47;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "查看右键功能详细说明";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // cmbLanbeDex
            // 
            this.cmbLanbeDex.FormattingEnabled = true;
            this.cmbLanbeDex.Items.AddRange(new object[] {
            "迅捷影视",
            "手机资源"});
            this.cmbLanbeDex.Location = new System.Drawing.Point(0, 33);
            this.cmbLanbeDex.Name = "cmbLanbeDex";
            this.cmbLanbeDex.Size = new System.Drawing.Size(75, 20);
            this.cmbLanbeDex.TabIndex = 48;
            this.cmbLanbeDex.SelectedIndexChanged += new System.EventHandler(this.cmbLanbeDex_SelectedIndexChanged);
            // 
            // ModifyMovie
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.cmbLanbeDex);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.dgwSelMovie);
            this.Controls.Add(this.cmbClass);
            this.Controls.Add(this.cmbArea);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cmbsel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.dtpEnd);
            this.Controls.Add(this.dtpStart);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.butTime);
            this.Controls.Add(this.btnFind);
            this.Controls.Add(this.txtSel);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnGo);
            this.Controls.Add(this.comboBoxPage);
            this.Controls.Add(this.lblGo);
            this.Controls.Add(this.lblCurrentPage);
            this.Controls.Add(this.lblPageCount);
            this.Controls.Add(this.label1);
            this.Name = "ModifyMovie";
            this.Size = new System.Drawing.Size(526, 464);
            this.Load += new System.EventHandler(this.ModifyMovie_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgwSelMovie)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
