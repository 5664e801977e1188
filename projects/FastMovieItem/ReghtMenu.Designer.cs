using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using FastMovieItem.AppCode;

namespace FastMovieItem
{
    partial class ReghtMenu
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows 窗体设计器生成的代码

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

        #region Windows 窗体设计器支持所需的方法 - 不要
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReghtMenu));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.常用设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiNetBarInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiWebSet = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDownSet = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDelSet = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiImport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOperDB = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiModifyMovie = new System.Windows.Forms.ToolStripMenuItem();
            this.下载专区ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.升级更新ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.客服中心ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.技术支持100000001ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关于我们ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.软件安装100000002ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.客户投诉100000003ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.账户信息ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.退出ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timpath = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "迅捷影视";
            this.notifyIcon1.Click += new System.EventHandler(this.notifyIcon1_Click);
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.常用设置ToolStripMenuItem,
            this.下载专区ToolStripMenuItem,
            this.升级更新ToolStripMenuItem,
            this.客服中心ToolStripMenuItem,
            this.账户信息ToolStripMenuItem,
            this.退出ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(230, 236);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem2.BackgroundImage")));
            this.toolStripMenuItem2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.toolStripMenuItem2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripMenuItem2.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.toolStripMenuItem2.ForeColor = System.Drawing.Color.Black;
            this.toolStripMenuItem2.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(229, 30);
            this.toolStripMenuItem2.Text = "迅捷影视自动更新系统";
            this.toolStripMenuItem2.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.toolStripMenuItem2.MouseEnter += new System.EventHandler(this.toolStripMenuItem2_MouseEnter);
            // 
            // 常用设置ToolStripMenuItem
            // 
            this.常用设置ToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(239)))), ((int)(((byte)(250)))));
            this.常用设置ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiNetBarInfo,
            this.tsmiWebSet,
            this.tsmiDownSet,
            this.tsmiDelSet,
            this.tsmiImport,
            this.tsmiOperDB,
            this.tsmiModifyMovie});
            this.常用设置ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("常用设置ToolStripMenuItem.Image")));
            this.常用设置ToolStripMenuItem.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.常用设置ToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.常用设置ToolStripMenuItem.Name = "常用设置ToolStripMenuItem";
            this.常用设置ToolStripMenuItem.Size = new System.Drawing.Size(229, 30);
            this.常用设置ToolStripMenuItem.Text = "常用设置";
            this.常用设置ToolStripMenuItem.MouseEnter += new System.EventHandler(this.常用设置ToolStripMenuItem_MouseEnter);
            // 
            // tsmiNetBarInfo
            // 
            this.tsmiNetBarInfo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tsmiNetBarInfo.BackgroundImage")));
            this.tsmiNetBarInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tsmiNetBarInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsmiNetBarInfo.Name = "tsmiNetBarInfo";
            this.tsmiNetBarInfo.Padding = new System.Windows.Forms.Padding(0);
            this.tsmiNetBarInfo.Size = new System.Drawing.Size(152, 20);
            this.tsmiNetBarInfo.Text = "网吧信息";
            this.tsmiNetBarInfo.Click += new System.EventHandler(this.tsmiNetBarInfo_Click);
            // 
            // tsmiWebSet
            // 
            this.tsmiWebSet.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tsmiWebSet.BackgroundImage")));
            this.tsmiWebSet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tsmiWebSet.Name = "tsmiWebSet";
            this.tsmiWebSet.Padding = new System.Windows.Forms.Padding(0);
            this.tsmiWebSet.Size = new System.Drawing.Size(152, 20);
            this.tsmiWebSet.Text = "网站设置";
            this.tsmiWebSet.Visible = false;
            this.tsmiWebSet.Click += new System.EventHandler(this.tsmiWebSet_Click);
            // 
            // tsmiDownSet
            // 
            this.tsmiDownSet.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tsmiDownSet.BackgroundImage")));
            this.tsmiDownSet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tsmiDownSet.Name = "tsmiDownSet";
            this.tsmiDownSet.Padding = new System.Windows.Forms.Padding(0);
            this.tsmiDownSet.Size = new System.Drawing.Size(152, 20);
            this.tsmiDownSet.Text = "下载设置";
            this.tsmiDownSet.Click += new System.EventHandler(this.tsmiDownSet_Click);
            // 
            // tsmiDelSet
            // 
            this.tsmiDelSet.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tsmiDelSet.BackgroundImage")));
            this.tsmiDelSet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tsmiDelSet.Name = "tsmiDelSet";
            this.tsmiDelSet.Padding = new System.Windows.Forms.Padding(0);
            this.tsmiDelSet.Size = new System.Drawing.Size(152, 20);
            this.tsmiDelSet.Text = "删除设置";
            this.tsmiDelSet.Click += new System.EventHandler(this.tsmiDelSet_Click);
            // 
            // tsmiImport
            // 
            this.tsmiImport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tsmiImport.BackgroundImage")));
            this.tsmiImport.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tsmiImport.Name = "tsmiImport";
            this.tsmiImport.Padding = new System.Windows.Forms.Padding(0);
            this.tsmiImport.Size = new System.Drawing.Size(152, 20);
            this.tsmiImport.Text = "导入设置";
            this.tsmiImport.Click += new System.EventHandler(this.tsmiImport_Click);
            // 
            // tsmiOperDB
            // 
            this.tsmiOperDB.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tsmiOperDB.BackgroundImage")));
            this.tsmiOperDB.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tsmiOperDB.Name = "tsmiOperDB";
            this.tsmiOperDB.Padding = new System.Windows.Forms.Padding(0);
            this.tsmiOperDB.Size = new System.Drawing.Size(152, 20);
            this.tsmiOperDB.Text = "数据库操作";
            this.tsmiOperDB.Click += new System.EventHandler(this.tsmiOperDB_Click);
            // 
            // tsmiModifyMovie
            // 
            this.tsmiModifyMovie.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tsmiModifyMovie.BackgroundImage")));
            this.tsmiModifyMovie.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tsmiModifyMovie.Name = "tsmiModifyMovie";
            this.tsmiModifyMovie.Padding = new System.Windows.Forms.Padding(0);
            this.tsmiModifyMovie.Size = new System.Drawing.Size(152, 20);
            this.tsmiModifyMovie.Text = "查看电影信息";
            this.tsmiModifyMovie.Click += new System.EventHandler(this.tsmiModifyMovie_Click);
            // 
            // 下载专区ToolStripMenuItem
            // 
            this.下载专区ToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(239)))), ((int)(((byte)(250)))));
            this.下载专区ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("下载专区ToolStripMenuItem.Image")));
            this.下载专区ToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.下载专区ToolStripMenuItem.Name = "下载专区ToolStripMenuItem";
            this.下载专区ToolStripMenuItem.Size = new System.Drawing.Size(229, 30);
            this.下载专区ToolStripMenuItem.Text = "下载专区";
            this.下载专区ToolStripMenuItem.Click += new System.EventHandler(this.下载专区ToolStripMenuItem_Click);
            // 
            // 升级更新ToolStripMenuItem
            // 
            this.升级更新ToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(239)))), ((int)(((byte)(250)))));
            this.升级更新ToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.升级更新ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("升级更新ToolStripMenuItem.Image")));
            this.升级更新ToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.升级更新ToolStripMenuItem.Name = "升级更新ToolStripMenuItem";
            this.升级更新ToolStripMenuItem.Size = new System.Drawing.Size(229, 30);
            this.升级更新ToolStripMenuItem.Text = "更新升级";
            this.升级更新ToolStripMenuItem.Click += new System.EventHandler(this.升级更新ToolStripMenuItem_Click);
            // 
            // 客服中心ToolStripMenuItem
            // 
            this.客服中心ToolStripMenuItem.BackColor = System.Drawing.Color.White;
            this.客服中心ToolStripMenuItem.BackgroundImage = global::FastMovieItem.Properties.Resources.software3;
            this.客服中心ToolStripMenuItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.客服中心ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.技术支持100000001ToolStripMenuItem,
            this.关于我们ToolStripMenuItem,
            this.软件安装100000002ToolStripMenuItem,
            this.客户投诉100000003ToolStripMenuItem});
            this.客服中心ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("客服中心ToolStripMenuItem.Image")));
            this.客服中心ToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.客服中心ToolStripMenuItem.Name = "客服中心ToolStripMenuItem";
            this.客服中心ToolStripMenuItem.Size = new System.Drawing.Size(229, 30);
            this.客服中心ToolStripMenuItem.Text = "客服中心";
            // 
            // 技术支持100000001ToolStripMenuItem
            // 
            this.技术支持100000001ToolStripMenuItem.BackgroundImage = global::FastMovieItem.Properties.Resources.software3;
            this.技术支持100000001ToolStripMenuItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.技术支持100000001ToolStripMenuItem.Name = "技术支持100000001ToolStripMenuItem";
            this.技术支持100000001ToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.技术支持100000001ToolStripMenuItem.Text = "网站客服";
            this.技术支持100000001ToolStripMenuItem.Click += new System.EventHandler(this.技术支持100000001ToolStripMenuItem_Click);
            // 
            // 关于我们ToolStripMenuItem
            // 
            this.关于我们ToolStripMenuItem.BackgroundImage = global::FastMovieItem.Properties.Resources.software3;
            this.关于我们ToolStripMenuItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.关于我们ToolStripMenuItem.Name = "关于我们ToolStripMenuItem";
            this.关于我们ToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.关于我们ToolStripMenuItem.Text = "关于我们";
            this.关于我们ToolStripMenuItem.Click += new System.EventHandler(this.关于我们ToolStripMenuItem_Click_1);
            // 
            // 软件安装100000002ToolStripMenuItem
            // 
            this.软件安装100000002ToolStripMenuItem.BackgroundImage = global::FastMovieItem.Properties.Resources.software3;
            this.软件安装100000002ToolStripMenuItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.软件安装100000002ToolStripMenuItem.Name = "软件安装100000002ToolStripMenuItem";
            this.软件安装100000002ToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.软件安装100000002ToolStripMenuItem.Text = "软件安装100000002";
            this.软件安装100000002ToolStripMenuItem.Visible = false;
            this.软件安装100000002ToolStripMenuItem.Click += new System.EventHandler(this.软件安装100000002ToolStripMenuItem_Click);
            // 
            // 客户投诉100000003ToolStripMenuItem
            // 
            this.客户投诉100000003ToolStripMenuItem.BackgroundImage = global::FastMovieItem.Properties.Resources.software3;
            this.客户投诉100000003ToolStripMenuItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.客户投诉100000003ToolStripMenuItem.Name = "客户投诉100000003ToolStripMenuItem";
            this.客户投诉100000003ToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.客户投诉100000003ToolStripMenuItem.Text = "客户投诉100000003";
            this.客户投诉100000003ToolStripMenuItem.Visible = false;
            this.客户投诉100000003ToolStripMenuItem.Click += new System.EventHandler(this.客户投诉100000003ToolStripMenuItem_Click);
            // 
            // 账户信息ToolStripMenuItem
            // 
            this.账户信息ToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(239)))), ((int)(((byte)(250)))));
            this.账户信息ToolStripMenuItem.Image = global::FastMovieItem.Properties.Resources.payment3;
            this.账户信息ToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.账户信息ToolStripMenuItem.Name = "账户信息ToolStripMenuItem";
            this.账户信息ToolStripMenuItem.Size = new System.Drawing.Size(229, 30);
            this.账户信息ToolStripMenuItem.Text = "账户信息";
            this.账户信息ToolStripMenuItem.Click += new System.EventHandler(this.账户信息ToolStripMenuItem_Click);
            // 
            // 退出ToolStripMenuItem
            // 
            this.退出ToolStripMenuItem.BackColor = System.Drawing.Color.White;
            this.退出ToolStripMenuItem.Image = global::FastMovieItem.Properties.Resources.tuichu;
            this.退出ToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.退出ToolStripMenuItem.Name = "退出ToolStripMenuItem";
            this.退出ToolStripMenuItem.Size = new System.Drawing.Size(229, 30);
            this.退出ToolStripMenuItem.Text = "退出";
            this.退出ToolStripMenuItem.Click += new System.EventHandler(this.退出ToolStripMenuItem_Click);
            // 
            // timpath
            // 
            this.timpath.Interval = 120000;
            // 
            // ReghtMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(247, 225);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ReghtMenu";
            this.ShowInTaskbar = false;
            this.Text = "ReghtMenu";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.ReghtMenu_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem 常用设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiNetBarInfo;
        private System.Windows.Forms.ToolStripMenuItem tsmiDownSet;
        private System.Windows.Forms.ToolStripMenuItem tsmiWebSet;
        private System.Windows.Forms.ToolStripMenuItem 下载专区ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 升级更新ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 客服中心ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 退出ToolStripMenuItem;
        private System.Windows.Forms.Timer timpath;
        public NotifyIcon notifyIcon1;
        private System.Windows.Forms.ToolStripMenuItem 账户信息ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 技术支持100000001ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 关于我们ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 软件安装100000002ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 客户投诉100000003ToolStripMenuItem;
        private ToolStripMenuItem tsmiDelSet;
        private ToolStripMenuItem tsmiOperDB;
        private ToolStripMenuItem tsmiImport;
        private ToolStripMenuItem tsmiModifyMovie;
    }
}
