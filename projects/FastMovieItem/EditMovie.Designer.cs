namespace FastMovieItem
{
    partial class EditMovie
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditMovie));
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.numHitCount = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.button5 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.cboxRecommended = new System.Windows.Forms.CheckBox();
            this.mingcheng_m = new System.Windows.Forms.Label();
            this.daxiao_ = new System.Windows.Forms.Label();
            this.shuoming = new System.Windows.Forms.Label();
            this.l_niandai = new System.Windows.Forms.Label();
            this.daoyan = new System.Windows.Forms.Label();
            this.yanyuan = new System.Windows.Forms.Label();
            this.other = new System.Windows.Forms.Label();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.m_size = new System.Windows.Forms.TextBox();
            this.m_photo = new System.Windows.Forms.TextBox();
            this.m_daoyan = new System.Windows.Forms.TextBox();
            this.m_name = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.m_othername = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_niandai = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.m_clear = new System.Windows.Forms.ComboBox();
            this.m_image = new System.Windows.Forms.PictureBox();
            this.button3 = new System.Windows.Forms.Button();
            this.m_level = new System.Windows.Forms.ComboBox();
            this.button2 = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this.m_player = new System.Windows.Forms.TextBox();
            this.m_language = new System.Windows.Forms.ComboBox();
            this.m_where = new System.Windows.Forms.ComboBox();
            this.m_class1 = new System.Windows.Forms.ComboBox();
            this.m_class = new System.Windows.Forms.ComboBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHitCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_image)).BeginInit();
            this.SuspendLayout();
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "GIF文件|*.gif|JPG文件|*.jpg|位图文件|*.bmp";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.numHitCount);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.button5);
            this.panel1.Controls.Add(this.button4);
            this.panel1.Controls.Add(this.cboxRecommended);
            this.panel1.Controls.Add(this.mingcheng_m);
            this.panel1.Controls.Add(this.daxiao_);
            this.panel1.Controls.Add(this.shuoming);
            this.panel1.Controls.Add(this.l_niandai);
            this.panel1.Controls.Add(this.daoyan);
            this.panel1.Controls.Add(this.yanyuan);
            this.panel1.Controls.Add(this.other);
            this.panel1.Controls.Add(this.richTextBox1);
            this.panel1.Controls.Add(this.m_size);
            this.panel1.Controls.Add(this.m_photo);
            this.panel1.Controls.Add(this.m_daoyan);
            this.panel1.Controls.Add(this.m_name);
            this.panel1.Controls.Add(this.label15);
            this.panel1.Controls.Add(this.m_othername);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.label14);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.m_niandai);
            this.panel1.Controls.Add(this.label21);
            this.panel1.Controls.Add(this.m_clear);
            this.panel1.Controls.Add(this.m_image);
            this.panel1.Controls.Add(this.button3);
            this.panel1.Controls.Add(this.m_level);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.label19);
            this.panel1.Controls.Add(this.m_player);
            this.panel1.Controls.Add(this.m_language);
            this.panel1.Controls.Add(this.m_where);
            this.panel1.Controls.Add(this.m_class1);
            this.panel1.Controls.Add(this.m_class);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.ImeMode = System.Windows.Forms.ImeMode.On;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(537, 432);
            this.panel1.TabIndex = 0;
            this.panel1.Tag = "9999";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(185, 145);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(89, 12);
            this.label9.TabIndex = 341;
            this.label9.Text = "显示隐藏电影用";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 145);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(59, 12);
            this.label8.TabIndex = 340;
            this.label8.Text = "标记类别:";
            // 
            // numHitCount
            // 
            this.numHitCount.Enabled = false;
            this.numHitCount.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.numHitCount.Location = new System.Drawing.Point(338, 94);
            this.numHitCount.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.numHitCount.Name = "numHitCount";
            this.numHitCount.ReadOnly = true;
            this.numHitCount.Size = new System.Drawing.Size(66, 21);
            this.numHitCount.TabIndex = 339;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(277, 99);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 12);
            this.label3.TabIndex = 338;
            this.label3.Text = "点击率:";
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(346, 280);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(75, 23);
            this.button5.TabIndex = 14;
            this.button5.Text = "获取图片";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(453, 387);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 18;
            this.button4.Text = "关闭";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // cboxRecommended
            // 
            this.cboxRecommended.AutoSize = true;
            this.cboxRecommended.Location = new System.Drawing.Point(269, 68);
            this.cboxRecommended.Name = "cboxRecommended";
            this.cboxRecommended.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cboxRecommended.Size = new System.Drawing.Size(96, 16);
            this.cboxRecommended.TabIndex = 5;
            this.cboxRecommended.Text = "  :网吧推荐 ";
            this.cboxRecommended.UseVisualStyleBackColor = true;
            // 
            // mingcheng_m
            // 
            this.mingcheng_m.AutoSize = true;
            this.mingcheng_m.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.mingcheng_m.ForeColor = System.Drawing.Color.Red;
            this.mingcheng_m.Location = new System.Drawing.Point(276, 15);
            this.mingcheng_m.Name = "mingcheng_m";
            this.mingcheng_m.Size = new System.Drawing.Size(14, 14);
            this.mingcheng_m.TabIndex = 336;
            this.mingcheng_m.Text = "*";
            this.mingcheng_m.Visible = false;
            // 
            // daxiao_
            // 
            this.daxiao_.AutoSize = true;
            this.daxiao_.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.daxiao_.ForeColor = System.Drawing.Color.Red;
            this.daxiao_.Location = new System.Drawing.Point(444, 46);
            this.daxiao_.Name = "daxiao_";
            this.daxiao_.Size = new System.Drawing.Size(14, 14);
            this.daxiao_.TabIndex = 335;
            this.daxiao_.Text = "*";
            this.daxiao_.Visible = false;
            // 
            // shuoming
            // 
            this.shuoming.AutoSize = true;
            this.shuoming.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.shuoming.ForeColor = System.Drawing.Color.Red;
            this.shuoming.Location = new System.Drawing.Point(427, 354);
            this.shuoming.Name = "shuoming";
            this.shuoming.Size = new System.Drawing.Size(14, 14);
            this.shuoming.TabIndex = 334;
            this.shuoming.Text = "*";
            this.shuoming.Visible = false;
            // 
            // l_niandai
            // 
            this.l_niandai.AutoSize = true;
            this.l_niandai.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.l_niandai.ForeColor = System.Drawing.Color.Red;
            this.l_niandai.Location = new System.Drawing.Point(190, 283);
            this.l_niandai.Name = "l_niandai";
            this.l_niandai.Size = new System.Drawing.Size(14, 14);
            this.l_niandai.TabIndex = 333;
            this.l_niandai.Text = "*";
            this.l_niandai.Visible = false;
            // 
            // daoyan
            // 
            this.daoyan.AutoSize = true;
            this.daoyan.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.daoyan.ForeColor = System.Drawing.Color.Red;
            this.daoyan.Location = new System.Drawing.Point(170, 67);
            this.daoyan.Name = "daoyan";
            this.daoyan.Size = new System.Drawing.Size(14, 14);
            this.daoyan.TabIndex = 332;
            this.daoyan.Text = "*";
            this.daoyan.Visible = false;
            // 
            // yanyuan
            // 
            this.yanyuan.AutoSize = true;
            this.yanyuan.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.yanyuan.ForeColor = System.Drawing.Color.Red;
            this.yanyuan.Location = new System.Drawing.Point(234, 97);
            this.yanyuan.Name = "yanyuan";
            this.yanyuan.Size = new System.Drawing.Size(14, 14);
            this.yanyuan.TabIndex = 331;
            this.yanyuan.Text = "*";
            this.yanyuan.Visible = false;
            // 
            // other
            // 
            this.other.AutoSize = true;
            this.other.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.other.ForeColor = System.Drawing.Color.Red;
            this.other.Location = new System.Drawing.Point(170, 40);
            this.other.Name = "other";
            this.other.Size = new System.Drawing.Size(14, 14);
            this.other.TabIndex = 330;
            this.other.Text = "*";
            this.other.Visible = false;
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(74, 314);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(349, 96);
            this.richTextBox1.TabIndex = 16;
            this.richTextBox1.Text = FastMovie.XmlPath;
            // 
            // m_size
            // 
            this.m_size.Location = new System.Drawing.Point(350, 43);
            this.m_size.Name = "m_size";
            this.m_size.Size = new System.Drawing.Size(54, 21);
            this.m_size.TabIndex = 3;
            // 
            // m_photo
            // 
            this.m_photo.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.m_photo.Location = new System.Drawing.Point(279, 250);
            this.m_photo.Name = "m_photo";
            this.m_photo.ReadOnly = true;
            this.m_photo.Size = new System.Drawing.Size(249, 21);
            this.m_photo.TabIndex = 12;
            // 
            // m_daoyan
            // 
            this.m_daoyan.Location = new System.Drawing.Point(75, 63);
            this.m_daoyan.Name = "m_daoyan";
            this.m_daoyan.Size = new System.Drawing.Size(86, 21);
            this.m_daoyan.TabIndex = 4;
            // 
            // m_name
            // 
            this.m_name.Location = new System.Drawing.Point(75, 12);
            this.m_name.Name = "m_name";
            this.m_name.Size = new System.Drawing.Size(198, 21);
            this.m_name.TabIndex = 0;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(212, 253);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(59, 12);
            this.label15.TabIndex = 306;
            this.label15.Text = "海报图片:";
            // 
            // m_othername
            // 
            this.m_othername.Location = new System.Drawing.Point(75, 37);
            this.m_othername.Name = "m_othername";
            this.m_othername.Size = new System.Drawing.Size(86, 21);
            this.m_othername.TabIndex = 2;
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
            this.button1.Location = new System.Drawing.Point(453, 351);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 17;
            this.button1.Text = "修改";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(8, 66);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(35, 12);
            this.label14.TabIndex = 305;
            this.label14.Text = "导演:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(8, 119);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(59, 12);
            this.label13.TabIndex = 304;
            this.label13.Text = "显示类别:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(8, 90);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(35, 12);
            this.label12.TabIndex = 303;
            this.label12.Text = "演员:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 175);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(35, 12);
            this.label11.TabIndex = 302;
            this.label11.Text = "地区:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 317);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(35, 12);
            this.label10.TabIndex = 301;
            this.label10.Text = "说明:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 232);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 12);
            this.label7.TabIndex = 300;
            this.label7.Text = "推荐级别:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 40);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 12);
            this.label6.TabIndex = 299;
            this.label6.Text = "影视别名:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 257);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 12);
            this.label5.TabIndex = 298;
            this.label5.Text = "清晰度:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(277, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 12);
            this.label4.TabIndex = 297;
            this.label4.Text = "影视大小:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 201);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 12);
            this.label2.TabIndex = 296;
            this.label2.Text = "语言:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 295;
            this.label1.Text = "影视名称:";
            // 
            // m_niandai
            // 
            this.m_niandai.Location = new System.Drawing.Point(75, 282);
            this.m_niandai.Name = "m_niandai";
            this.m_niandai.Size = new System.Drawing.Size(109, 21);
            this.m_niandai.TabIndex = 13;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(8, 282);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(59, 12);
            this.label21.TabIndex = 325;
            this.label21.Text = "发行年代:";
            // 
            // m_clear
            // 
            this.m_clear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_clear.FormattingEnabled = true;
            this.m_clear.Items.AddRange(new object[] {
            "一般",
            "中",
            "清晰"});
            this.m_clear.Location = new System.Drawing.Point(75, 256);
            this.m_clear.Name = "m_clear";
            this.m_clear.Size = new System.Drawing.Size(109, 20);
            this.m_clear.TabIndex = 11;
            // 
            // m_image
            // 
            this.m_image.Location = new System.Drawing.Point(279, 119);
            this.m_image.Name = "m_image";
            this.m_image.Size = new System.Drawing.Size(249, 123);
            this.m_image.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_image.TabIndex = 327;
            this.m_image.TabStop = false;
            // 
            // button3
            // 
            this.button3.BackColor = System.Drawing.SystemColors.Control;
            this.button3.Location = new System.Drawing.Point(296, 12);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(74, 23);
            this.button3.TabIndex = 1;
            this.button3.Text = "检测名称";
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new System.EventHandler(this.button3_Click_1);
            // 
            // m_level
            // 
            this.m_level.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_level.FormattingEnabled = true;
            this.m_level.Items.AddRange(new object[] {
            "一级",
            "二级",
            "三级",
            "四级",
            "五级"});
            this.m_level.Location = new System.Drawing.Point(75, 231);
            this.m_level.Name = "m_level";
            this.m_level.Size = new System.Drawing.Size(109, 20);
            this.m_level.TabIndex = 10;
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(242)))));
            this.button2.Location = new System.Drawing.Point(453, 280);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 15;
            this.button2.Text = "浏览";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.button2_Click_1);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(421, 46);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(17, 12);
            this.label19.TabIndex = 324;
            this.label19.Text = "Ｍ";
            // 
            // m_player
            // 
            this.m_player.Location = new System.Drawing.Point(74, 90);
            this.m_player.Name = "m_player";
            this.m_player.Size = new System.Drawing.Size(152, 21);
            this.m_player.TabIndex = 6;
            // 
            // m_language
            // 
            this.m_language.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_language.FormattingEnabled = true;
            this.m_language.Location = new System.Drawing.Point(75, 200);
            this.m_language.Name = "m_language";
            this.m_language.Size = new System.Drawing.Size(109, 20);
            this.m_language.TabIndex = 9;
            // 
            // m_where
            // 
            this.m_where.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_where.FormattingEnabled = true;
            this.m_where.Location = new System.Drawing.Point(75, 172);
            this.m_where.Name = "m_where";
            this.m_where.Size = new System.Drawing.Size(109, 20);
            this.m_where.TabIndex = 8;
            // 
            // m_class1
            // 
            this.m_class1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_class1.FormattingEnabled = true;
            this.m_class1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_class1.Location = new System.Drawing.Point(74, 142);
            this.m_class1.Name = "m_class1";
            this.m_class1.Size = new System.Drawing.Size(109, 20);
            this.m_class1.TabIndex = 7;
            // 
            // m_class
            // 
            this.m_class.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_class.FormattingEnabled = true;
            this.m_class.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_class.Location = new System.Drawing.Point(74, 116);
            this.m_class.Name = "m_class";
            this.m_class.Size = new System.Drawing.Size(109, 20);
            this.m_class.TabIndex = 7;
            // 
            // EditMovie
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(537, 432);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "EditMovie";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "修改影片";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHitCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_image)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label mingcheng_m;
        private System.Windows.Forms.Label daxiao_;
        private System.Windows.Forms.Label shuoming;
        private System.Windows.Forms.Label l_niandai;
        private System.Windows.Forms.Label daoyan;
        private System.Windows.Forms.Label yanyuan;
        private System.Windows.Forms.Label other;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.TextBox m_size;
        private System.Windows.Forms.TextBox m_photo;
        private System.Windows.Forms.TextBox m_daoyan;
        private System.Windows.Forms.TextBox m_name;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox m_othername;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_niandai;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ComboBox m_clear;
        private System.Windows.Forms.PictureBox m_image;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.ComboBox m_level;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox m_player;
        private System.Windows.Forms.ComboBox m_language;
        private System.Windows.Forms.ComboBox m_where;
        private System.Windows.Forms.ComboBox m_class;
        private System.Windows.Forms.CheckBox cboxRecommended;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numHitCount;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox m_class1;
        private System.Windows.Forms.Label label9;
    }
}
