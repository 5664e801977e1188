using System;
using System.Windows.Forms;
namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        /// <summary>
        /// Designer-generated layout; node Name keys and timer intervals drive behaviour elsewhere.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FastMovieItem.panelDownLoad));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("正在下载");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("等待下载");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("预定电影");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("已下载", 2, 2);
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("已删除");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("永不下载");
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("迅捷影视", 0, 0, new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6});
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("手机正在下载", 1, 1);
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("手机等待下载");
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("手机预定电影");
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("手机已下载", 2, 2);
            System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("手机已删除");
            System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode("手机资源", new System.Windows.Forms.TreeNode[] {
            treeNode8,
            treeNode9,
            treeNode10,
            treeNode11,
            treeNode12});
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbtnTaskStart = new System.Windows.Forms.ToolStripButton();
            this.tsbtnTaskPause = new System.Windows.Forms.ToolStripButton();
            this.tsbtnTaskDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbnCysz = new System.Windows.Forms.ToolStripSplitButton();
            this.tsbnCyszMenuWbsz = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbNetBarWebSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbnCyszMenuOperDB = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbnCyszMenuDownSet = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbnCyszMenuDelSet = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbnCyszMenuImport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbnCyszMenuModifyMovie = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSplitButton1 = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmibtnHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.在线客服534223829ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关于我们ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel5 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.tsbnGxSj = new System.Windows.Forms.ToolStripButton();
            this.spcMain = new System.Windows.Forms.SplitContainer();
            this.tbAdd = new System.Windows.Forms.Button();
            this.cmbSearch = new System.Windows.Forms.ComboBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.lvMain = new FastMovieItem.DoubleBufferListView();
            this.clMovieName = new System.Windows.Forms.ColumnHeader();
            this.clTaskState = new System.Windows.Forms.ColumnHeader();
            this.clMovieClass = new System.Windows.Forms.ColumnHeader();
            this.clMovieSize = new System.Windows.Forms.ColumnHeader();
            this.clDownLoadedSize = new System.Windows.Forms.ColumnHeader();
            this.clDownLoadSpeed = new System.Windows.Forms.ColumnHeader();
            this.clMovieLevel = new System.Windows.Forms.ColumnHeader();
            this.clmh = new System.Windows.Forms.ColumnHeader("(无)");
            this.clMovieAge = new System.Windows.Forms.ColumnHeader();
            this.clSavePath = new System.Windows.Forms.ColumnHeader();
            this.clMoviePlayer = new System.Windows.Forms.ColumnHeader();
            this.clMovieAreaName = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmibtnADD = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSetBarLevel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmibtnDel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiNotDown = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmibutShowInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmibtnReDown = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReDownPart = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReDownPartA = new System.Windows.Forms.ToolStripMenuItem();
            this.tmRefreshTask = new System.Windows.Forms.Timer(this.components);
            this.tmUpdateDownloadTB = new System.Windows.Forms.Timer(this.components);
            this.bgwForUpdateTimer = new System.ComponentModel.BackgroundWorker();
            this.tmAutoTime = new System.Windows.Forms.Timer(this.components);
            this.tmUpdateServer = new System.Windows.Forms.Timer(this.components);
            this.tmUpdateTask = new System.Windows.Forms.Timer(this.components);
            this.tmRefresh = new System.Windows.Forms.Timer(this.components);
            this.tmUpdateDelete = new System.Windows.Forms.Timer(this.components);
            this.tmTimeDownload = new System.Windows.Forms.Timer(this.components);
            this.tmUDPTDoWork = new System.Windows.Forms.Timer(this.components);
            this.tmUpdateService = new System.Windows.Forms.Timer(this.components);
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.tmRestart = new System.Windows.Forms.Timer(this.components);
            this.tsMain.SuspendLayout();
            this.spcMain.Panel1.SuspendLayout();
            this.spcMain.Panel2.SuspendLayout();
            this.spcMain.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsMain
            // 
            this.tsMain.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tsMain.BackgroundImage")));
            this.tsMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tsMain.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnTaskStart,
            this.tsbtnTaskPause,
            this.tsbtnTaskDelete,
            this.toolStripSeparator1,
            this.tsbnCysz,
            this.toolStripSeparator6,
            this.toolStripSplitButton1,
            this.toolStripLabel1,
            this.toolStripLabel2,
            this.toolStripLabel5,
            this.toolStripLabel3,
            this.tsbnGxSj});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(710, 59);
            this.tsMain.TabIndex = 0;
            // 
            // tsbtnTaskStart
            // 
            this.tsbtnTaskStart.AutoSize = false;
            this.tsbtnTaskStart.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnTaskStart.Image")));
            this.tsbtnTaskStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnTaskStart.Name = "tsbtnTaskStart";
            this.tsbtnTaskStart.Size = new System.Drawing.Size(42, 56);
            this.tsbtnTaskStart.Text = "开始";
            this.tsbtnTaskStart.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbtnTaskStart.Click += new System.EventHandler(this.tsbtnTaskStart_Click);
            // 
            // tsbtnTaskPause
            // 
            this.tsbtnTaskPause.AutoSize = false;
            this.tsbtnTaskPause.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnTaskPause.Image")));
            this.tsbtnTaskPause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnTaskPause.Name = "tsbtnTaskPause";
            this.tsbtnTaskPause.Size = new System.Drawing.Size(42, 56);
            this.tsbtnTaskPause.Text = "暂停";
            this.tsbtnTaskPause.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbtnTaskPause.Click += new System.EventHandler(this.tsbtnTaskPause_Click);
            // 
            // tsbtnTaskDelete
            // 
            this.tsbtnTaskDelete.AutoSize = false;
            this.tsbtnTaskDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnTaskDelete.Image")));
            this.tsbtnTaskDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnTaskDelete.Name = "tsbtnTaskDelete";
            this.tsbtnTaskDelete.Size = new System.Drawing.Size(42, 56);
            this.tsbtnTaskDelete.Text = "删除";
            this.tsbtnTaskDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbtnTaskDelete.Click += new System.EventHandler(this.tsbtnTaskDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 59);
            this.toolStripSeparator1.Visible = false;
            // 
            // tsbnCysz
            // 
            this.tsbnCysz.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbnCyszMenuWbsz,
            this.tsbNetBarWebSetting,
            this.tsbnCyszMenuOperDB,
            this.tsbnCyszMenuDownSet,
            this.tsbnCyszMenuDelSet,
            this.tsbnCyszMenuImport,
            this.tsbnCyszMenuModifyMovie});
            this.tsbnCysz.Image = ((System.Drawing.Image)(resources.GetObject("tsbnCysz.Image")));
            this.tsbnCysz.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbnCysz.Name = "tsbnCysz";
            this.tsbnCysz.Size = new System.Drawing.Size(69, 56);
            this.tsbnCysz.Text = "功能设置";
            this.tsbnCysz.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbnCysz.ButtonClick += new System.EventHandler(this.tsbnCysz_ButtonClick);
            // 
            // tsbnCyszMenuWbsz
            // 
            this.tsbnCyszMenuWbsz.Name = "tsbnCyszMenuWbsz";
            this.tsbnCyszMenuWbsz.Size = new System.Drawing.Size(142, 22);
            this.tsbnCyszMenuWbsz.Text = "网吧设置";
            this.tsbnCyszMenuWbsz.Click += new System.EventHandler(this.tsbnCyszMenuWbsz_Click);
            // 
            // tsbNetBarWebSetting
            // 
            this.tsbNetBarWebSetting.Name = "tsbNetBarWebSetting";
            this.tsbNetBarWebSetting.Size = new System.Drawing.Size(142, 22);
            this.tsbNetBarWebSetting.Text = "网站设置";
            this.tsbNetBarWebSetting.Visible = false;
            this.tsbNetBarWebSetting.Click += new System.EventHandler(this.tsbNetBarWebSetting_Click);
            // 
            // tsbnCyszMenuOperDB
            // 
            this.tsbnCyszMenuOperDB.Name = "tsbnCyszMenuOperDB";
            this.tsbnCyszMenuOperDB.Size = new System.Drawing.Size(142, 22);
            this.tsbnCyszMenuOperDB.Text = "数据库操作";
            this.tsbnCyszMenuOperDB.Click += new System.EventHandler(this.tsbnCyszMenuOperDB_Click);
            // 
            // tsbnCyszMenuDownSet
            // 
            this.tsbnCyszMenuDownSet.Name = "tsbnCyszMenuDownSet";
            this.tsbnCyszMenuDownSet.Size = new System.Drawing.Size(142, 22);
            this.tsbnCyszMenuDownSet.Text = "下载设置";
            this.tsbnCyszMenuDownSet.Click += new System.EventHandler(this.tsbnCyszMenuDownSet_Click);
            // 
            // tsbnCyszMenuDelSet
            // 
            this.tsbnCyszMenuDelSet.Name = "tsbnCyszMenuDelSet";
            this.tsbnCyszMenuDelSet.Size = new System.Drawing.Size(142, 22);
            this.tsbnCyszMenuDelSet.Text = "删除设置";
            this.tsbnCyszMenuDelSet.Click += new System.EventHandler(this.tsbnCyszMenuDelSet_Click);
            // 
            // tsbnCyszMenuImport
            // 
            this.tsbnCyszMenuImport.Name = "tsbnCyszMenuImport";
            this.tsbnCyszMenuImport.Size = new System.Drawing.Size(142, 22);
            this.tsbnCyszMenuImport.Text = "导入电影";
            this.tsbnCyszMenuImport.Click += new System.EventHandler(this.tsbnCyszMenuImport_Click);
            // 
            // tsbnCyszMenuModifyMovie
            // 
            this.tsbnCyszMenuModifyMovie.Name = "tsbnCyszMenuModifyMovie";
            this.tsbnCyszMenuModifyMovie.Size = new System.Drawing.Size(142, 22);
            this.tsbnCyszMenuModifyMovie.Text = "查看电影信息";
            this.tsbnCyszMenuModifyMovie.Click += new System.EventHandler(this.tsbnCyszMenuModifyMovie_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 59);
            // 
            // toolStripSplitButton1
            // 
            this.toolStripSplitButton1.AutoSize = false;
            this.toolStripSplitButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmibtnHelp,
            this.在线客服534223829ToolStripMenuItem,
            this.关于我们ToolStripMenuItem});
            this.toolStripSplitButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButton1.Image")));
            this.toolStripSplitButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButton1.Name = "toolStripSplitButton1";
            this.toolStripSplitButton1.Size = new System.Drawing.Size(66, 56);
            this.toolStripSplitButton1.Text = "客服中心";
            this.toolStripSplitButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tsmibtnHelp
            // 
            this.tsmibtnHelp.Name = "tsmibtnHelp";
            this.tsmibtnHelp.Size = new System.Drawing.Size(118, 22);
            this.tsmibtnHelp.Text = "帮助";
            this.tsmibtnHelp.Click += new System.EventHandler(this.tsmibtnHelp_Click);
            // 
            // 在线客服ToolStripMenuItem
            // 
            this.在线客服534223829ToolStripMenuItem.Name = "在线客服000000000ToolStripMenuItem";
            this.在线客服534223829ToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.在线客服534223829ToolStripMenuItem.Text = "网站客服";
            this.在线客服534223829ToolStripMenuItem.Click += new System.EventHandler(this.在线客服534223829ToolStripMenuItem_Click);
            // 
            // 关于我们ToolStripMenuItem
            // 
            this.关于我们ToolStripMenuItem.Name = "关于我们ToolStripMenuItem";
            this.关于我们ToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.关于我们ToolStripMenuItem.Text = "关于我们";
            this.关于我们ToolStripMenuItem.Click += new System.EventHandler(this.关于我们ToolStripMenuItem_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.AutoSize = false;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(2, 20);
            this.toolStripLabel1.Click += new System.EventHandler(this.toolStripLabel1_Click);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.AutoSize = false;
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(2, 20);
            this.toolStripLabel2.Click += new System.EventHandler(this.toolStripLabel2_Click);
            // 
            // toolStripLabel5
            // 
            this.toolStripLabel5.AutoSize = false;
            this.toolStripLabel5.Name = "toolStripLabel5";
            this.toolStripLabel5.Size = new System.Drawing.Size(2, 20);
            this.toolStripLabel5.Click += new System.EventHandler(this.toolStripLabel5_Click);
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.AutoSize = false;
            this.toolStripLabel3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.None;
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(330, 56);
            // 
            // tsbnGxSj
            // 
            this.tsbnGxSj.AutoSize = false;
            this.tsbnGxSj.Image = ((System.Drawing.Image)(resources.GetObject("tsbnGxSj.Image")));
            this.tsbnGxSj.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbnGxSj.Name = "tsbnGxSj";
            this.tsbnGxSj.Size = new System.Drawing.Size(52, 56);
            this.tsbnGxSj.Text = "更新升级";
            this.tsbnGxSj.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbnGxSj.Click += new System.EventHandler(this.tsbnGxSj_Click);
            // 
            // spcMain
            // 
            this.spcMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(145)))), ((int)(((byte)(207)))), ((int)(((byte)(246)))));
            this.spcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spcMain.Location = new System.Drawing.Point(0, 59);
            this.spcMain.Name = "spcMain";
            // 
            // spcMain.Panel1
            // 
            this.spcMain.Panel1.Controls.Add(this.tbAdd);
            this.spcMain.Panel1.Controls.Add(this.cmbSearch);
            this.spcMain.Panel1.Controls.Add(this.treeView1);
            // 
            // spcMain.Panel2
            // 
            this.spcMain.Panel2.Controls.Add(this.lvMain);
            this.spcMain.Size = new System.Drawing.Size(710, 368);
            this.spcMain.SplitterDistance = 163;
            this.spcMain.TabIndex = 1;
            // 
            // tbAdd
            // 
            this.tbAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAdd.Location = new System.Drawing.Point(124, 344);
            this.tbAdd.Name = "tbAdd";
            this.tbAdd.Size = new System.Drawing.Size(38, 21);
            this.tbAdd.TabIndex = 1;
            this.tbAdd.Text = "搜索";
            this.tbAdd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tbAdd.UseVisualStyleBackColor = true;
            this.tbAdd.Click += new System.EventHandler(this.tbAdd_Click);
            // 
            // cmbSearch
            // 
            this.cmbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSearch.FormattingEnabled = true;
            this.cmbSearch.Location = new System.Drawing.Point(0, 344);
            this.cmbSearch.Name = "cmbSearch";
            this.cmbSearch.Size = new System.Drawing.Size(121, 20);
            this.cmbSearch.TabIndex = 3;
            this.cmbSearch.SelectedIndexChanged += new System.EventHandler(this.cmbSearch_SelectedIndexChanged);
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Location = new System.Drawing.Point(0, 1);
            this.treeView1.Name = "treeView1";
            treeNode1.Checked = true;
            treeNode1.ImageIndex = 1;
            treeNode1.Name = "downLoading";
            treeNode1.NodeFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            treeNode1.SelectedImageKey = "Downloading.jpg";
            treeNode1.StateImageKey = "(无)";
            treeNode1.Text = "正在下载";
            treeNode2.Name = "downloadd";
            treeNode2.NodeFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            treeNode2.Text = "等待下载";
            treeNode3.Name = "downloadAll";
            treeNode3.NodeFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            treeNode3.Text = "预定电影";
            treeNode4.ImageIndex = 2;
            treeNode4.Name = "downLoaded";
            treeNode4.NodeFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            treeNode4.SelectedImageIndex = 2;
            treeNode4.Text = "已下载";
            treeNode5.Name = "downloaddel";
            treeNode5.NodeFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            treeNode5.Text = "已删除";
            treeNode6.Name = "notdown";
            treeNode6.NodeFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            treeNode6.Text = "永不下载";
            treeNode7.Checked = true;
            treeNode7.ImageIndex = 0;
            treeNode7.Name = "rootNode";
            treeNode7.SelectedImageIndex = 0;
            treeNode7.Text = "迅捷影视";
            treeNode8.ImageIndex = 1;
            treeNode8.Name = "phonedownLoading";
            treeNode8.NodeFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            treeNode8.SelectedImageIndex = 1;
            treeNode8.Text = "手机正在下载";
            treeNode9.Name = "phonedownloadd";
            treeNode9.NodeFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            treeNode9.Text = "手机等待下载";
            treeNode10.Name = "phonedownloadAll";
            treeNode10.NodeFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            treeNode10.Text = "手机预定电影";
            treeNode11.ImageIndex = 2;
            treeNode11.Name = "phonedownLoaded";
            treeNode11.NodeFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            treeNode11.SelectedImageIndex = 2;
            treeNode11.Text = "手机已下载";
            treeNode12.Name = "phonedownloaddel";
            treeNode12.NodeFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            treeNode12.Text = "手机已删除";
            treeNode13.Name = "节点0";
            treeNode13.Text = "手机资源";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode7,
            treeNode13});
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new System.Drawing.Size(169, 342);
            this.treeView1.TabIndex = 0;
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            // 
            // lvMain
            // 
            this.lvMain.BackColor = System.Drawing.SystemColors.Window;
            this.lvMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvMain.CausesValidation = false;
            this.lvMain.CheckBoxes = true;
            this.lvMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clMovieName,
            this.clTaskState,
            this.clMovieClass,
            this.clMovieSize,
            this.clDownLoadedSize,
            this.clDownLoadSpeed,
            this.clMovieLevel,
            this.clmh,
            this.clMovieAge,
            this.clSavePath,
            this.clMoviePlayer,
            this.clMovieAreaName});
            this.lvMain.ContextMenuStrip = this.contextMenuStrip1;
            this.lvMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvMain.FullRowSelect = true;
            this.lvMain.GridLines = true;
            this.lvMain.HideSelection = false;
            this.lvMain.LabelWrap = false;
            this.lvMain.Location = new System.Drawing.Point(0, 0);
            this.lvMain.Margin = new System.Windows.Forms.Padding(8);
            this.lvMain.Name = "lvMain";
            this.lvMain.Size = new System.Drawing.Size(543, 368);
            this.lvMain.SmallImageList = this.imageList1;
            this.lvMain.TabIndex = 0;
            this.lvMain.UseCompatibleStateImageBehavior = false;
            this.lvMain.View = System.Windows.Forms.View.Details;
            // 
            // clMovieName
            // 
            this.clMovieName.Text = "电影名称";
            this.clMovieName.Width = 120;
            // 
            // clTaskState
            // 
            this.clTaskState.Text = "状态";
            this.clTaskState.Width = 76;
            // 
            // clMovieClass
            // 
            this.clMovieClass.Text = "类别";
            this.clMovieClass.Width = 50;
            // 
            // clMovieSize
            // 
            this.clMovieSize.Text = "总大小";
            this.clMovieSize.Width = 50;
            // 
            // clDownLoadedSize
            // 
            this.clDownLoadedSize.Text = "完成数";
            // 
            // clDownLoadSpeed
            // 
            this.clDownLoadSpeed.Text = "下载速度";
            // 
            // clMovieLevel
            // 
            this.clMovieLevel.Text = "级别";
            this.clMovieLevel.Width = 40;
            // 
            // clmh
            // 
            this.clmh.DisplayIndex = 11;
            this.clmh.Text = "";
            this.clmh.Width = 0;
            // 
            // clMovieAge
            // 
            this.clMovieAge.DisplayIndex = 7;
            this.clMovieAge.Text = "上映年代";
            // 
            // clSavePath
            // 
            this.clSavePath.DisplayIndex = 8;
            this.clSavePath.Text = "存储地址";
            this.clSavePath.Width = 164;
            // 
            // clMoviePlayer
            // 
            this.clMoviePlayer.Text = "主要演员";
            // 
            // clMovieAreaName
            // 
            this.clMovieAreaName.DisplayIndex = 9;
            this.clMovieAreaName.Text = "地区";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmibtnADD,
            this.tsmiSetBarLevel,
            this.tsmibtnDel,
            this.tsmiNotDown,
            this.tsmibutShowInfo,
            this.tsmibtnReDown,
            this.tsmiReDownPart,
            this.tsmiReDownPartA});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(203, 180);
            // 
            // tsmibtnADD
            // 
            this.tsmibtnADD.Name = "tsmibtnADD";
            this.tsmibtnADD.Size = new System.Drawing.Size(202, 22);
            this.tsmibtnADD.Text = "加入等待下载";
            this.tsmibtnADD.Click += new System.EventHandler(this.tsmibtnADD_Click);
            // 
            // tsmiSetBarLevel
            // 
            this.tsmiSetBarLevel.Name = "tsmiSetBarLevel";
            this.tsmiSetBarLevel.Size = new System.Drawing.Size(202, 22);
            this.tsmiSetBarLevel.Text = "设置优先下载";
            this.tsmiSetBarLevel.Click += new System.EventHandler(this.tsmiSetBarLevel_Click);
            // 
            // tsmibtnDel
            // 
            this.tsmibtnDel.Name = "tsmibtnDel";
            this.tsmibtnDel.Size = new System.Drawing.Size(202, 22);
            this.tsmibtnDel.Text = "删除选定影片";
            this.tsmibtnDel.Click += new System.EventHandler(this.tsmibtnDel_Click);
            // 
            // tsmiNotDown
            // 
            this.tsmiNotDown.Name = "tsmiNotDown";
            this.tsmiNotDown.Size = new System.Drawing.Size(202, 22);
            this.tsmiNotDown.Text = "设置为永不下载";
            this.tsmiNotDown.Click += new System.EventHandler(this.tsmiNotDown_Click);
            // 
            // tsmibutShowInfo
            // 
            this.tsmibutShowInfo.Name = "tsmibutShowInfo";
            this.tsmibutShowInfo.Size = new System.Drawing.Size(202, 22);
            this.tsmibutShowInfo.Text = "查看详细信息";
            this.tsmibutShowInfo.Visible = false;
            this.tsmibutShowInfo.Click += new System.EventHandler(this.tsmibutShowInfo_Click);
            // 
            // tsmibtnReDown
            // 
            this.tsmibtnReDown.Name = "tsmibtnReDown";
            this.tsmibtnReDown.Size = new System.Drawing.Size(202, 22);
            this.tsmibtnReDown.Text = "强制用软件下载";
            this.tsmibtnReDown.Click += new System.EventHandler(this.tsmibtnReDown_Click);
            // 
            // tsmiReDownPart
            // 
            this.tsmiReDownPart.Name = "tsmiReDownPart";
            this.tsmiReDownPart.Size = new System.Drawing.Size(202, 22);
            this.tsmiReDownPart.Text = "重新用软件检查选定影片";
            this.tsmiReDownPart.Click += new System.EventHandler(this.tsmiReDownPart_Click);
            // 
            // tsmiReDownPartA
            // 
            this.tsmiReDownPartA.Name = "tsmiReDownPartA";
            this.tsmiReDownPartA.Size = new System.Drawing.Size(202, 22);
            this.tsmiReDownPartA.Text = "重新下载选定影片";
            this.tsmiReDownPartA.Click += new System.EventHandler(this.tsmiReDownPartA_Click);
            // 
            // tmRefreshTask
            // 
            this.tmRefreshTask.Interval = 2000;
            this.tmRefreshTask.Tick += new System.EventHandler(this.tmRefreshTask_Tick);
            // 
            // tmUpdateDownloadTB
            // 
            this.tmUpdateDownloadTB.Interval = 7100000;
            this.tmUpdateDownloadTB.Tick += new System.EventHandler(this.tmUpdateDownloadTB_Tick);
            // 
            // bgwForUpdateTimer
            // 
            this.bgwForUpdateTimer.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwForUpdateTimer_DoWork);
            this.bgwForUpdateTimer.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwForUpdateTimer_RunWorkerCompleted);
            // 
            // tmAutoTime
            // 
            this.tmAutoTime.Interval = 30000;
            this.tmAutoTime.Tick += new System.EventHandler(this.tmAutoTime_Tick);
            // 
            // tmUpdateServer
            // 
            this.tmUpdateServer.Interval = 87200000;
            this.tmUpdateServer.Tick += new System.EventHandler(this.tmUpdateServer_Tick);
            // 
            // tmUpdateTask
            // 
            this.tmUpdateTask.Interval = 3600000;
            this.tmUpdateTask.Tick += new System.EventHandler(this.tmUpdateTask_Tick);
            // 
            // tmRefresh
            // 
            this.tmRefresh.Interval = 600000;
            this.tmRefresh.Tick += new System.EventHandler(this.tmRefresh_Tick);
            // 
            // tmUpdateDelete
            // 
            this.tmUpdateDelete.Interval = 10800000;
            this.tmUpdateDelete.Tick += new System.EventHandler(this.tmUpdateDelete_Tick);
            // 
            // tmTimeDownload
            // 
            this.tmTimeDownload.Interval = 60000;
            this.tmTimeDownload.Tick += new System.EventHandler(this.tmTimeDownload_Tick);
            // 
            // tmUDPTDoWork
            // 
            this.tmUDPTDoWork.Tick += new System.EventHandler(this.tmUDPTDoWork_Tick);
            // 
            // tmUpdateService
            // 
            this.tmUpdateService.Interval = 3780000;
            this.tmUpdateService.Tick += new System.EventHandler(this.tmUpdateService_Tick);
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location = new System.Drawing.Point(343, 1);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(261, 56);
            this.webBrowser1.TabIndex = 1;
            this.webBrowser1.Url = new System.Uri("http://www.moviesoft.example/ruanjiangonggao.htm", System.UriKind.Absolute);
            // 
            // tmRestart
            // 
            this.tmRestart.Interval = 3600000;
            this.tmRestart.Tick += new System.EventHandler(this.tmRestart_Tick);
            // 
            // panelDownLoad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(145)))), ((int)(((byte)(207)))), ((int)(((byte)(246)))));
            this.Controls.Add(this.spcMain);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.tsMain);
            this.Name = "panelDownLoad";
            this.Size = new System.Drawing.Size(710, 427);
            this.Load += new System.EventHandler(this.panelDownLoad_Load);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.spcMain.Panel1.ResumeLayout(false);
            this.spcMain.Panel2.ResumeLayout(false);
            this.spcMain.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
