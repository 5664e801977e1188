/*
 * Edits a bar's settings and writes them back to MySQL. On load it fills the name and announcement
 * from the information table and the restart time from the timetask row whose config is '2'. The
 * guard-service choice comes from MhPublic.GetXLInfo. Submit checks the input, updates information
 * row ID=1, then calls SetReBoot and SetUseFs in that order, and reports success only when all
 * three steps succeed. The remaining buttons open separate settings forms, and the play-type combo
 * box only rewrites its explanation label. Exceptions in load and submit are appended to log files
 * in the working directory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.IO;
using System.Diagnostics;
using FastMovieItem.AppCode;
using System.Text.RegularExpressions;

namespace FastMovieItem
{
    /// <summary>
    /// The name and announcement are stored in the database, while the guard-service choice is
    /// applied by installing a service through MhPublic, so Submit touches both.
    /// </summary>
    public class NetBarInfoNew : UserControl
    {
        private Label label1;
        private ComboBox comPlayType;
        private Label label7;
        private Button btnOK;
        private Label label10;
        private TextBox txtName;
        private GroupBox groupBox1;
        private RadioButton rbutNormal;
        private RadioButton rbutAge;
        private Label label3;
        private GroupBox groupBox3;
        private TextBox txtTime;
        private RadioButton rbtnNoRestart;
        private RadioButton rbtnRestart;
        private GroupBox groupBox4;
        private Button btnSetShare;
        private Label lblPlayInfo;
        private Label label6;
        private Label label2;
        private GroupBox groupBox2;
        private RadioButton rbtnNotDown;
        private RadioButton rbtnDown;
        private GroupBox groupBox5;
        private RadioButton rbtnttvncDisable;
        private RadioButton rbtttvncenable;
        private GroupBox groupBox6;
        private Label label4;
        private RadioButton rbtNotUseFS;
        private RadioButton rbtUseFS;
        private Label label5;
        private RichTextBox rtboxNetBar;
        private Label label8;
        private Label label9;
        private Button btnSetWebSite;
        private Label label11;
        private Button btnSetPlayinfo;
        private Label label12;
        private Button btnHideClass;
        /// <summary>
        /// This field is static, so every instance shares the last result of Bind_NetBarInfo, and
        /// each load replaces it.
        /// </summary>
        private static System.Data.DataSet ds;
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.comPlayType = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbutNormal = new System.Windows.Forms.RadioButton();
            this.rbutAge = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbtnNoRestart = new System.Windows.Forms.RadioButton();
            this.rbtnRestart = new System.Windows.Forms.RadioButton();
            this.txtTime = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnSetShare = new System.Windows.Forms.Button();
            this.lblPlayInfo = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbtnNotDown = new System.Windows.Forms.RadioButton();
            this.rbtnDown = new System.Windows.Forms.RadioButton();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.rbtnttvncDisable = new System.Windows.Forms.RadioButton();
            this.rbtttvncenable = new System.Windows.Forms.RadioButton();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.rbtNotUseFS = new System.Windows.Forms.RadioButton();
            this.rbtUseFS = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.rtboxNetBar = new System.Windows.Forms.RichTextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.btnSetWebSite = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.btnSetPlayinfo = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.btnHideClass = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(524, 31);
            this.label1.TabIndex = 2;
            this.label1.Text = "网吧信息";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comPlayType
            // 
            this.comPlayType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comPlayType.FormattingEnabled = true;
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
            this.comPlayType.Location = new System.Drawing.Point(585, 87);
            this.comPlayType.Name = "comPlayType";
            this.comPlayType.Size = new System.Drawing.Size(189, 20);
            this.comPlayType.TabIndex = 157;
            this.comPlayType.Visible = false;
            this.comPlayType.SelectedIndexChanged += new System.EventHandler(this.comPlayType_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(482, 89);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 12);
            this.label7.TabIndex = 156;
            this.label7.Text = "影视播放方式:";
            this.label7.Visible = false;
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.btnOK.Location = new System.Drawing.Point(219, 426);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 21);
            this.btnOK.TabIndex = 147;
            this.btnOK.Text = "提交";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.button1_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(47, 71);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(59, 12);
            this.label10.TabIndex = 148;
            this.label10.Text = "网吧名称:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(126, 68);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(189, 21);
            this.txtName.TabIndex = 139;
            this.txtName.Text = "迅捷网吧";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbutNormal);
            this.groupBox1.Controls.Add(this.rbutAge);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(495, 366);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(464, 44);
            this.groupBox1.TabIndex = 161;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "下载顺序设置";
            this.groupBox1.Visible = false;
            // 
            // rbutNormal
            // 
            this.rbutNormal.AutoSize = true;
            this.rbutNormal.Checked = true;
            this.rbutNormal.Location = new System.Drawing.Point(281, 15);
            this.rbutNormal.Name = "rbutNormal";
            this.rbutNormal.Size = new System.Drawing.Size(83, 16);
            this.rbutNormal.TabIndex = 3;
            this.rbutNormal.TabStop = true;
            this.rbutNormal.Text = "按正常顺序";
            this.rbutNormal.UseVisualStyleBackColor = true;
            // 
            // rbutAge
            // 
            this.rbutAge.AutoSize = true;
            this.rbutAge.Location = new System.Drawing.Point(146, 15);
            this.rbutAge.Name = "rbutAge";
            this.rbutAge.Size = new System.Drawing.Size(107, 16);
            this.rbutAge.TabIndex = 2;
            this.rbutAge.Text = "按影片发行年代";
            this.rbutAge.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(51, 17);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "设置下载方式：";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbtnNoRestart);
            this.groupBox3.Controls.Add(this.rbtnRestart);
            this.groupBox3.Controls.Add(this.txtTime);
            this.groupBox3.Location = new System.Drawing.Point(25, 293);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(464, 47);
            this.groupBox3.TabIndex = 160;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "每天定时重启服务器";
            // 
            // rbtnNoRestart
            // 
            this.rbtnNoRestart.AutoSize = true;
            this.rbtnNoRestart.Location = new System.Drawing.Point(301, 19);
            this.rbtnNoRestart.Name = "rbtnNoRestart";
            this.rbtnNoRestart.Size = new System.Drawing.Size(107, 16);
            this.rbtnNoRestart.TabIndex = 162;
            this.rbtnNoRestart.TabStop = true;
            this.rbtnNoRestart.Text = "不使用定时重启";
            this.rbtnNoRestart.UseVisualStyleBackColor = true;
            this.rbtnNoRestart.CheckedChanged += new System.EventHandler(this.rbtnNoRestart_CheckedChanged);
            // 
            // rbtnRestart
            // 
            this.rbtnRestart.AutoSize = true;
            this.rbtnRestart.Location = new System.Drawing.Point(36, 19);
            this.rbtnRestart.Name = "rbtnRestart";
            this.rbtnRestart.Size = new System.Drawing.Size(143, 16);
            this.rbtnRestart.TabIndex = 2;
            this.rbtnRestart.TabStop = true;
            this.rbtnRestart.Text = "使用定时重启   时间:";
            this.rbtnRestart.UseVisualStyleBackColor = true;
            this.rbtnRestart.CheckedChanged += new System.EventHandler(this.rbtnRestart_CheckedChanged);
            // 
            // txtTime
            // 
            this.txtTime.Location = new System.Drawing.Point(185, 18);
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(84, 21);
            this.txtTime.TabIndex = 1;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnSetShare);
            this.groupBox4.Controls.Add(this.lblPlayInfo);
            this.groupBox4.Location = new System.Drawing.Point(484, 124);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(463, 81);
            this.groupBox4.TabIndex = 162;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "影视播放方式说明";
            this.groupBox4.Visible = false;
            // 
            // btnSetShare
            // 
            this.btnSetShare.Location = new System.Drawing.Point(413, 21);
            this.btnSetShare.Name = "btnSetShare";
            this.btnSetShare.Size = new System.Drawing.Size(44, 45);
            this.btnSetShare.TabIndex = 1;
            this.btnSetShare.Text = "设置共享";
            this.btnSetShare.UseVisualStyleBackColor = true;
            this.btnSetShare.Click += new System.EventHandler(this.btnSetShare_Click);
            // 
            // lblPlayInfo
            // 
            this.lblPlayInfo.Location = new System.Drawing.Point(22, 17);
            this.lblPlayInfo.Name = "lblPlayInfo";
            this.lblPlayInfo.Size = new System.Drawing.Size(383, 45);
            this.lblPlayInfo.TabIndex = 0;
            this.lblPlayInfo.Text = "播放方式说明";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(784, 90);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(173, 12);
            this.label6.TabIndex = 163;
            this.label6.Text = "推荐使用宝丽通流媒体播放方式";
            this.label6.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(323, 70);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 164;
            this.label2.Text = "界面标题显示";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbtnNotDown);
            this.groupBox2.Controls.Add(this.rbtnDown);
            this.groupBox2.Location = new System.Drawing.Point(507, 261);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(464, 47);
            this.groupBox2.TabIndex = 165;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "是否允许客户机下载影片";
            this.groupBox2.Visible = false;
            // 
            // rbtnNotDown
            // 
            this.rbtnNotDown.AutoSize = true;
            this.rbtnNotDown.Location = new System.Drawing.Point(239, 19);
            this.rbtnNotDown.Name = "rbtnNotDown";
            this.rbtnNotDown.Size = new System.Drawing.Size(107, 16);
            this.rbtnNotDown.TabIndex = 162;
            this.rbtnNotDown.TabStop = true;
            this.rbtnNotDown.Text = "不可以下载影片";
            this.rbtnNotDown.UseVisualStyleBackColor = true;
            // 
            // rbtnDown
            // 
            this.rbtnDown.AutoSize = true;
            this.rbtnDown.Location = new System.Drawing.Point(62, 19);
            this.rbtnDown.Name = "rbtnDown";
            this.rbtnDown.Size = new System.Drawing.Size(95, 16);
            this.rbtnDown.TabIndex = 2;
            this.rbtnDown.TabStop = true;
            this.rbtnDown.Text = "可以下载影片";
            this.rbtnDown.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.rbtnttvncDisable);
            this.groupBox5.Controls.Add(this.rbtttvncenable);
            this.groupBox5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox5.Location = new System.Drawing.Point(507, 319);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(464, 41);
            this.groupBox5.TabIndex = 166;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "是否启用远程协助";
            this.groupBox5.Visible = false;
            // 
            // rbtnttvncDisable
            // 
            this.rbtnttvncDisable.AutoSize = true;
            this.rbtnttvncDisable.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbtnttvncDisable.Location = new System.Drawing.Point(231, 18);
            this.rbtnttvncDisable.Name = "rbtnttvncDisable";
            this.rbtnttvncDisable.Size = new System.Drawing.Size(59, 16);
            this.rbtnttvncDisable.TabIndex = 162;
            this.rbtnttvncDisable.Text = "不启用";
            this.rbtnttvncDisable.UseVisualStyleBackColor = true;
            // 
            // rbtttvncenable
            // 
            this.rbtttvncenable.AutoSize = true;
            this.rbtttvncenable.Checked = true;
            this.rbtttvncenable.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbtttvncenable.Location = new System.Drawing.Point(132, 18);
            this.rbtttvncenable.Name = "rbtttvncenable";
            this.rbtttvncenable.Size = new System.Drawing.Size(47, 16);
            this.rbtttvncenable.TabIndex = 2;
            this.rbtttvncenable.TabStop = true;
            this.rbtttvncenable.Text = "启用";
            this.rbtttvncenable.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label4);
            this.groupBox6.Controls.Add(this.rbtNotUseFS);
            this.groupBox6.Controls.Add(this.rbtUseFS);
            this.groupBox6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox6.Location = new System.Drawing.Point(25, 359);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(464, 41);
            this.groupBox6.TabIndex = 167;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "是否启用迅捷影视守护";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Red;
            this.label4.Location = new System.Drawing.Point(142, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(293, 12);
            this.label4.TabIndex = 163;
            this.label4.Text = "此服务会守护迅捷影视，并保持迅捷影视一直正常运行";
            // 
            // rbtNotUseFS
            // 
            this.rbtNotUseFS.AutoSize = true;
            this.rbtNotUseFS.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbtNotUseFS.Location = new System.Drawing.Point(77, 18);
            this.rbtNotUseFS.Name = "rbtNotUseFS";
            this.rbtNotUseFS.Size = new System.Drawing.Size(59, 16);
            this.rbtNotUseFS.TabIndex = 162;
            this.rbtNotUseFS.Text = "不启用";
            this.rbtNotUseFS.UseVisualStyleBackColor = true;
            // 
            // rbtUseFS
            // 
            this.rbtUseFS.AutoSize = true;
            this.rbtUseFS.Checked = true;
            this.rbtUseFS.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbtUseFS.Location = new System.Drawing.Point(24, 18);
            this.rbtUseFS.Name = "rbtUseFS";
            this.rbtUseFS.Size = new System.Drawing.Size(47, 16);
            this.rbtUseFS.TabIndex = 2;
            this.rbtUseFS.TabStop = true;
            this.rbtUseFS.Text = "启用";
            this.rbtUseFS.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(125, 103);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(221, 12);
            this.label5.TabIndex = 170;
            this.label5.Text = "→设置的内容将显示在网站界面的公告中";
            // 
            // rtboxNetBar
            // 
            this.rtboxNetBar.Location = new System.Drawing.Point(84, 124);
            this.rtboxNetBar.Name = "rtboxNetBar";
            this.rtboxNetBar.Size = new System.Drawing.Size(371, 43);
            this.rtboxNetBar.TabIndex = 169;
            this.rtboxNetBar.Text = FastMovie.XmlPath;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(50, 104);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 168;
            this.label8.Text = "网吧公告：";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(214, 184);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(149, 12);
            this.label9.TabIndex = 172;
            this.label9.Text = "←设置网站模版，端口信息";
            // 
            // btnSetWebSite
            // 
            this.btnSetWebSite.Location = new System.Drawing.Point(90, 179);
            this.btnSetWebSite.Name = "btnSetWebSite";
            this.btnSetWebSite.Size = new System.Drawing.Size(118, 23);
            this.btnSetWebSite.TabIndex = 171;
            this.btnSetWebSite.Text = "设置网站模版";
            this.btnSetWebSite.UseVisualStyleBackColor = true;
            this.btnSetWebSite.Click += new System.EventHandler(this.btnSetWebSite_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(217, 218);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(149, 12);
            this.label11.TabIndex = 174;
            this.label11.Text = "←设置播放端口和播放限速";
            // 
            // btnSetPlayinfo
            // 
            this.btnSetPlayinfo.Location = new System.Drawing.Point(90, 213);
            this.btnSetPlayinfo.Name = "btnSetPlayinfo";
            this.btnSetPlayinfo.Size = new System.Drawing.Size(118, 23);
            this.btnSetPlayinfo.TabIndex = 173;
            this.btnSetPlayinfo.Text = "设置播放信息";
            this.btnSetPlayinfo.UseVisualStyleBackColor = true;
            this.btnSetPlayinfo.Click += new System.EventHandler(this.btnSetPlayinfo_Click);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(214, 249);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(305, 12);
            this.label12.TabIndex = 176;
            this.label12.Text = "←可按照电影类别，可设置在特定时间段内显示隐藏电影";
            // 
            // btnHideClass
            // 
            this.btnHideClass.Location = new System.Drawing.Point(90, 244);
            this.btnHideClass.Name = "btnHideClass";
            this.btnHideClass.Size = new System.Drawing.Size(118, 23);
            this.btnHideClass.TabIndex = 175;
            this.btnHideClass.Text = "设置隐藏显示电影";
            this.btnHideClass.UseVisualStyleBackColor = true;
            this.btnHideClass.Click += new System.EventHandler(this.btnHideClass_Click);
            // 
            // NetBarInfoNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.Controls.Add(this.label12);
            this.Controls.Add(this.btnHideClass);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.btnSetPlayinfo);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.btnSetWebSite);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.rtboxNetBar);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.comPlayType);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.Name = "NetBarInfoNew";
            this.Size = new System.Drawing.Size(526, 464);
            this.Load += new System.EventHandler(this.NetBarInfoNew_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// A field initializer, so the value is read once when the control is constructed; a later
        /// change to Program.connectionString does not reach an existing instance.
        /// </summary>
        private string connectionString = Program.connectionString;

        /// <summary>
        /// 构造函数
        /// </summary>
        public NetBarInfoNew()
        {
            // This sets rtboxNetBar's text from FastMovie.XmlPath; Bind_NetBarInfo overwrites it
            // only when the information table returns a row.
            InitializeComponent();
        }

        /// <summary>
        /// 窗体装载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NetBarInfoNew_Load(object sender, EventArgs e)
        {
            // One try block covers all three loads, so an exception in the restart query skips the
            // guard-service radio setup and leaves the designer defaults.
            try
            {
                // Bind_NetBarInfo catches its own exceptions, so a failure there does not stop the
                // restart and service checks below.
                Bind_NetBarInfo();

                // Config '2' marks the daily restart task; SetReBoot reads, inserts, updates and
                // deletes by the same key.
                string sql = "select starttime from `netclientdb`.`timetask` where config='2'";
                DataRow dr = MySqlHelper.ExecuteDataRow(connectionString, sql, null);
                // If no row exists, restart is off. Checking the radio fires
                // rbtnNoRestart_CheckedChanged, which disables txtTime.
                if (dr == null)
                {
                    this.txtTime.Text = "";
                    this.rbtnNoRestart.Checked = true;
                }
                else
                {
                    // The stored text is shown unchanged, for example "03:30", and it must still
                    // match the HH:MM pattern in button1_Click before a resubmit passes.
                    this.txtTime.Text = dr["starttime"].ToString();
                    this.rbtnRestart.Checked = true;
                }

                // Only the exact string "1" selects the enabled radio; any other value, including
                // null, selects "not use".
                String UseFileServer = MhPublic.GetXLInfo("UseFastMovieItemServers");
                if (UseFileServer == "1")
                {
                    this.rbtUseFS.Checked = true;
                }
                else
                {
                    this.rbtNotUseFS.Checked = true;
                }
            }
            catch (Exception exp)
            {
                // File.AppendText creates the log if it is missing, relative to the current
                // working directory; the user sees no message on load failure.
                using (StreamWriter sw = File.AppendText("NetBarInfo.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + exp.Message + "weffwdf2sdf34fs234sdf234sdfd32a23423ssd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// 绑定数据表
        /// </summary>
        private void Bind_NetBarInfo()
        {
            try
            {
                // The whole table is read, but only the first returned row is used for display.
                string sql = " select * from information";
                ds = MySqlHelper.ExecuteDataset(connectionString, sql, null);

                // An empty table leaves the designer text in txtName and the XmlPath text in
                // rtboxNetBar.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The values come from whichever row is first in the result, while
                    // button1_Click writes to the row with ID=1.
                    String servername = (ds.Tables[0].Rows[0]["name"]).ToString();
                    txtName.Text = servername;
                    rtboxNetBar.Text = (ds.Tables[0].Rows[0]["abort"]).ToString();
                }
            }
            catch (Exception exp)
            {
                using (StreamWriter sw = File.AppendText("NetBarInfonew.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + exp.Message + "weffwdf234sdf2sdf34fs234sdfd32a23423ssd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// 判断IP地址
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public bool CheckIP(string ip)
        {
            char[] charIP1 = new char[] { '.' };
            String[] strresult = ip.Split(charIP1);
            if (strresult.Length == 4)
            {
                int IPint = 0;
                for (int i = 0; i < 4; i++)
                {
                    // int.TryParse with default styles also accepts surrounding spaces and a sign,
                    // so " 1" and "+1" pass as parts.
                    if (int.TryParse(strresult[i], out IPint))//如果此处不能转换出整数量或者未在允许范围呢剔除
                    {
                        if (IPint > 255 || IPint < 0)
                            return false;
                        else
                            continue;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        ///  验证邮箱
        /// </summary>
        /// <param name="strIn"></param>
        /// <returns></returns>
        public bool IsValidEmail(string strIn)
        {
            return Regex.IsMatch(strIn, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }

        /// <summary>
        /// 安装否启动影视守护
        /// </summary>
        /// <returns></returns>
        public bool SetUseFs()
        {
            // The executable is looked up beside the running application, not in the working
            // directory used for logs.
            string appPath = Application.StartupPath + "\\FastMovieItemServers.exe";
            if (File.Exists(appPath))
            {
                try
                {
                    // The radio state picks whether InstallService enables the guard service
                    // (true) or not (false).
                    bool bType = false;
                    if (this.rbtUseFS.Checked)
                    {
                        bType = true;
                    }
                    FastMovieItem.AppCode.MhPublic.InstallService(appPath, bType);
                    // Any exception from InstallService is swallowed and turns into the false
                    // return below, which makes button1_Click show its busy message.
                    return true;
                }
                catch
                {
                }
            }
            else
            {
                // When the executable is missing, the user is told and false is returned; the
                // information update has already been committed by then.
                MessageBox.Show("迅捷影视守护所需要的的程序不存在,请手动升级下,再试");
            }
            return false;
        }
        /// <summary>
        /// 提交按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                // Only an exactly empty name is rejected; a name of spaces passes.
                if (txtName.Text == "")
                {
                    MessageBox.Show("您没有输入网吧名称！！！", "提示");
                    txtName.Focus();
                    return;
                }

                Regex regex = new Regex(@"^[0-9]{3}-[0-9]{8}$|^[0-9]{4}-[0-9]{7,8}$|^[0-9]{11}$");

                Regex regex2 = new Regex(@"^[0-9]*[1-9][0-9]*$");

                // The time is validated only when restart is chosen. The pattern accepts two-digit
                // HH:MM from 00:00 to 23:59, so "07:30" passes, while "7:30" and "24:00" fail.
                if (this.rbtnRestart.Checked)
                {
                    Regex regex3 = new Regex(@"^([0-1]{1}[0-9]{1}|[2]{1}[0123]{1}):([0-5]{1}[0-9]{1})$");
                    if (!regex3.IsMatch(this.txtTime.Text.ToString().Trim()))
                    {
                        MessageBox.Show("请正确填写时间信息");
                        this.txtTime.Focus();
                        return;
                    }
                }

                try
                {
                    String sql = "";

                    // The SQL is built with parameters, so the name and announcement text never
                    // become part of the SQL string itself.
                    sql = "update information set ";
                    sql += "Name =@name , ";
                    sql += "abort =@abort ";//网吧公告
                    sql += " where ID=1";

                    // && short-circuits: SetReBoot runs only if the update reports more than zero
                    // rows, and SetUseFs only if SetReBoot returned true. Each step commits on its
                    // own, so a later failure leaves the earlier writes in place.
                    if (MySqlHelper.ExecuteNonQuery(connectionString, sql,
                            new MySqlParameter("@name", txtName.Text),
                            new MySqlParameter("@abort", this.rtboxNetBar.Text.ToString())) > 0 && SetReBoot() && SetUseFs())
                    {
                        MessageBox.Show("更新成功！", "提示");
                    }
                    else
                    {
                        // This branch covers a zero-row update as well as a false return from
                        // either helper, with no way to tell which step failed.
                        MessageBox.Show("系统繁忙，请稍后再试！", "提示");
                        return;
                    }

                }
                catch (Exception ee)
                {
                    // Every open form is re-enabled, so a caller that disabled forms during submit
                    // is not left locked after an exception.
                    MessageBox.Show("您没有更新成功，请检查！");
                    foreach (Form fo in Application.OpenForms)
                    {
                        fo.Enabled = true;
                    }

                    using (StreamWriter sw = File.AppendText("NetBarInfo.cs.log"))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + "   " + ee.Message + "weffwdf2s3211232423423df34fs234sdfd32a23423ssd");
                        sw.Flush();
                        sw.Close();
                    }
                }

            }
            catch (Exception ex)
            {
                // The outer catch covers failures outside the database block, such as in the
                // validation steps, and logs them without telling the user.
                using (StreamWriter sw = File.AppendText("NetBarInfo.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffwdf2s32423423df34fs234sdfd32a23423ssd");
                    sw.Flush();
                    sw.Close();
                }

            }

        }

        /// <summary>
        /// 设置定时重启信息
        /// </summary>
        /// <returns></returns>
        private bool SetReBoot()
        {
            // SetReBoot returns true when its statements run without exception, including when
            // nothing is written; only an exception gives false.
            try
            {
                // A non-empty time is saved even when "no restart" is checked, because txtTime
                // keeps its text while disabled.
                if (this.txtTime.Text.ToString().Trim() != "")
                {
                    string sql = "select starttime,config from timetask where config='2'";//定时重启为2
                    DataRow dr = MySqlHelper.ExecuteDataRow(connectionString, sql, null);
                    string sbsql = "";
                    if (dr == null)
                    {
                        // A new task row stores the same value as both starttime and endtime, with
                        // config 2.
                        sbsql = "insert into `netclientdb`.`timetask`(starttime,endtime,config) values (@time,@time,2)";
                    }
                    else
                    {
                        // An update changes only starttime, so endtime keeps whatever value it
                        // already had.
                        sbsql = "update `netclientdb`.`timetask` set starttime=@time where config='2'";
                    }
                    MySqlHelper.ExecuteNonQuery(connectionString, sbsql, new MySqlParameter("@time", this.txtTime.Text.ToString().Trim()));
                }
                
                // This runs after the upsert. With "no restart" checked and "03:30" still in the
                // box, the row is written and then deleted, so the net result is no restart row.
                if (this.rbtnNoRestart.Checked)
                {
                    MySqlHelper.ExecuteNonQuery(connectionString, "delete from `netclientdb`.`timetask` where config='2'", null);
                }
                return true;
            }
            catch (Exception exp)
            {
                // The log name differs from the other handlers' log, so restart failures land in a
                // separate file.
                using (StreamWriter sw = File.AppendText("netbarwebset.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + exp.Message + "wef14fsdfssdfdfsdfs2d");
                    sw.Flush();
                    sw.Close();
                }
                return false;
            }
        }
        /// <summary>
        /// 设置定时重启文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnNoRestart_CheckedChanged(object sender, EventArgs e)
        {
            // This only disables the box; the text stays and SetReBoot still reads it.
            this.txtTime.Enabled = false;
        }

        /// <summary>
        /// 打开或关闭设置重启文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnRestart_CheckedChanged(object sender, EventArgs e)
        {
            // Re-enabling restores the previous text, so switching back to restart shows the last
            // time entered.
            this.txtTime.Enabled = true;
        }

        /// <summary>
        /// 下载文件夹保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDownPath_Click(object sender, EventArgs e)
        {
            DownPath DownPath = new DownPath();
            DownPath.Show();
        }

        /// <summary>
        /// 视频播放方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comPlayType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null shared array, read once here, hides the share button for the play types that
            // would otherwise show it.
            string[] str = panelDownLoad._saveDirPath;
            // Each index sets the explanation text and the share button state. Indices 2, 7 and 8
            // always hide the button; index 6 always shows it with a different caption. The last
            // item, index 10, has no branch, so the label and button keep their previous state.
            if (comPlayType.SelectedIndex == 0)
            {
                lblPlayInfo.Text = "请选择播放方式！！！";
                btnSetShare.Visible = false;
            }
            else if (comPlayType.SelectedIndex == 1)//Realplayer10播放
            {
                lblPlayInfo.Text = "您选择的是 " + comPlayType.Text + " 方式,支持电影格式有[rm,rmvb]";
                btnSetShare.Visible = true;
                if (str == null)
                {
                    btnSetShare.Visible = false;
                }
                btnSetShare.Text = "设置共享";
            }
            else if (comPlayType.SelectedIndex == 2)
            {
                lblPlayInfo.Text = "您选择的是 " + comPlayType.Text + " 方式,支持电影格式有RMVB/RM/ASF/WMV/MKV";
                btnSetShare.Visible = false;
            }
            else if (comPlayType.SelectedIndex == 3)//暴风影音播放
            {
                lblPlayInfo.Text = "您选择的是 " + comPlayType.Text + " 方式,此播放器一般格式都支持";
                btnSetShare.Visible = true;
                if (str == null)
                {
                    btnSetShare.Visible = false;
                }
                btnSetShare.Text = "设置共享";
            }
            else if (comPlayType.SelectedIndex == 4)//暴风影音完美版
            {
                lblPlayInfo.Text = "您选择的是 " + comPlayType.Text + " 方式【支持高清MKV+字幕】,此播放器一般格式都支持";
                btnSetShare.Visible = true;
                if (str == null)
                {
                    btnSetShare.Visible = false;
                }
                btnSetShare.Text = "设置共享";
            }
            else if (comPlayType.SelectedIndex == 5)//网页内嵌新暴风播放
            {
                lblPlayInfo.Text = "您选择的是 " + comPlayType.Text + " 方式,支持的播放方式对应其播放器的支持";
                btnSetShare.Visible = true;
                if (str == null)
                {
                    btnSetShare.Visible = false;
                }
                btnSetShare.Text = "设置共享";
            }
            else if (comPlayType.SelectedIndex == 6)//远古播放
            {
                lblPlayInfo.Text = "您选择的是 " + comPlayType.Text + " 方式,支持电影格式有rm,rmvb,dat,wmv";
                btnSetShare.Visible = true;
                // This index shows the button whether or not the save paths exist, and
                // btnSetShare_Click checks the same index to run the helper executable instead of
                // opening SetSharing.
                btnSetShare.Text = "网卡设置";
            }
            else if (comPlayType.SelectedIndex == 7)//宝丽通流媒体播放
            {
                lblPlayInfo.Text = "您选择的是 " + comPlayType.Text + " 方式,支持电影格式有RMVB/RM/ASF/WMV/MKV";
                btnSetShare.Visible = false;
            }
            else if (comPlayType.SelectedIndex == 8)
            {
                lblPlayInfo.Text = "您选择的是 " + comPlayType.Text + " 方式【支持连播】,支持电影格式有RMVB/RM/WMV/MKV";
                btnSetShare.Visible = false;
            }
            else if (comPlayType.SelectedIndex == 9)//其他播放共享方式
            {
                lblPlayInfo.Text = "您选择的是 " + comPlayType.Text + " 方式,支持3D播放,需要共享磁盘";
                btnSetShare.Visible = true;
                if (str == null)
                {
                    btnSetShare.Visible = false;
                }
                btnSetShare.Text = "设置共享";
            }


        }

        /// <summary>
        /// 控制下载顺序
        /// </summary>
        /// <param name="gb"></param>
        /// <param name="b"></param>
        private void setControl(GroupBox gb, bool b)
        {
            // Only direct children of the group box are toggled; controls nested inside a child
            // keep their own Enabled value.
            foreach (Control c in gb.Controls)
            {
                c.Enabled = b;
            }
        }

        /// <summary>
        /// 设置共享按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetShare_Click(object sender, EventArgs e)
        {
            // The button's action depends on the combo box's current index, not on its caption.
            // Index 6 starts an executable from the startup folder, and every other index opens
            // SetSharing.
            if (comPlayType.SelectedIndex == 6)
            {
                try
                {
                    System.Diagnostics.Process.Start(Application.StartupPath + "\\updateYG.exe");
                }
                catch
                {
                    // Any failure to start the process, such as a missing file, ends in this
                    // generic message.
                    MessageBox.Show("出错！");
                }
            }
            else
            {
                SetSharing sharing = new SetSharing();
                sharing.Show();
            }
        }

        /// <summary>
        /// 设置网站模版
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetWebSite_Click(object sender, EventArgs e)
        {
            // Show is modeless, so each click opens a further SetWebSite window and this control
            // stays usable.
            SetWebSite setwebsite = new SetWebSite();
            setwebsite.Show();
        }

        /// <summary>
        /// 设置播放信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetPlayinfo_Click(object sender, EventArgs e)
        {
            // ShowDialog is modal and blocks this control until SetPlayInfo closes, unlike the
            // other buttons' Show calls.
            SetPlayInfo PlayInfo = new SetPlayInfo();
            PlayInfo.ShowDialog();
        }

        /// <summary>
        /// 隐藏或显示影片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHideClass_Click(object sender, EventArgs e)
        {
            // The window is modeless, so repeated clicks open multiple TimeClassSet windows.
            TimeClassSet setControls = new TimeClassSet();
            setControls.Show();
        }
    }
}
