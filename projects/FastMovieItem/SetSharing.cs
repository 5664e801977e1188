/*
 * A Windows Forms dialog that sets how clients reach the server and how movie drives are shared.
 * On load it reads the clientip column of the information table and the stored MovieShareName
 * setting, and preselects the matching radio buttons. The first group's button validates the
 * choice (local IP, host name or a typed fixed IP), writes it to clientip, then rewrites the ram,
 * smpl and m3u files under the website folder with that address. The share button saves the share
 * name, runs net share for each drive letter found in a movie class path, and rewrites the same
 * files with the new share name. Both actions disable every open form while they work.
 */
using System;



using System.Drawing;

using System.Windows.Forms;

using System.Net;

using System.Data;

using System.Net.Sockets;

using System.Data.SqlClient;


using System.Management;


using System.IO;

using System.Diagnostics;

using System.ComponentModel;

using MySql.Data.MySqlClient;

using FastMovieItem.AppCode;





namespace FastMovieItem

{
	public class SetSharing : Form

	{

		private GroupBox groupBox2;

		private TextBox txtFixIP;

		private RadioButton radFixIP;

		private RadioButton radComputer;

		private RadioButton radIP;

		private Button button1;

		private GroupBox groupBox1;

		private RadioButton rbtnAllDisk;

		private RadioButton rbtnDefault;

		private RadioButton rbtnFolder;

		private Label label4;

		private Label label3;

		private Button btnShare;

		private IContainer components = null;

		/// <summary>
		/// Address picked in button1_Click; it is written to clientip and passed to the file
		/// editors.
		/// </summary>
		string fangwen="";

		/// <summary>
		/// Set on load to the trimmed label of the preselected share option.
		/// </summary>
		string srbtText="";


		private string connectionString=Program.connectionString;
		public SetSharing()

		{

			//

			// Required for Windows Form Designer support

			//

			InitializeComponent();

		}


		protected override void Dispose(bool disposing)
		{
			if(disposing && components!=null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			this.groupBox2 = new GroupBox();
			this.button1 = new Button();
			this.txtFixIP = new TextBox();
			this.radFixIP = new RadioButton();
			this.radComputer = new RadioButton();
			this.radIP = new RadioButton();
			this.groupBox1 = new GroupBox();
			this.rbtnAllDisk = new RadioButton();
			this.rbtnDefault = new RadioButton();
			this.rbtnFolder = new RadioButton();
			this.label4 = new Label();
			this.label3 = new Label();
			this.btnShare = new Button();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.button1);
			this.groupBox2.Controls.Add(this.txtFixIP);
			this.groupBox2.Controls.Add(this.radFixIP);
			this.groupBox2.Controls.Add(this.radComputer);
			this.groupBox2.Controls.Add(this.radIP);
			this.groupBox2.Location = new Point(15, 20);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(464, 107);
			this.groupBox2.TabIndex = 156;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "共享访问服务器的方式-设置慎改";
			// 
			// button1
			// 
			this.button1.Location = new Point(202, 79);
			this.button1.Name = "button1";
			this.button1.Size = new Size(75, 23);
			this.button1.TabIndex = 4;
			this.button1.Text = "设置";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.button1_Click);
			// 
			// txtFixIP
			// 
			this.txtFixIP.Location = new Point(185, 53);
			this.txtFixIP.Name = "txtFixIP";
			this.txtFixIP.Size = new Size(157, 21);
			this.txtFixIP.TabIndex = 3;
			// 
			// radFixIP
			// 
			this.radFixIP.AutoSize = true;
			this.radFixIP.Location = new Point(48, 58);
			this.radFixIP.Name = "radFixIP";
			this.radFixIP.Size = new Size(131, 16);
			this.radFixIP.TabIndex = 2;
			this.radFixIP.TabStop = true;
			this.radFixIP.Text = "设置成用固定IP访问";
			this.radFixIP.UseVisualStyleBackColor = true;
			this.radFixIP.CheckedChanged += new EventHandler(this.radFixIP_CheckedChanged);
			// 
			// radComputer
			// 
			this.radComputer.AutoSize = true;
			this.radComputer.Location = new Point(48, 38);
			this.radComputer.Name = "radComputer";
			this.radComputer.Size = new Size(143, 16);
			this.radComputer.TabIndex = 1;
			this.radComputer.TabStop = true;
			this.radComputer.Text = "设置成用计算机名访问";
			this.radComputer.UseVisualStyleBackColor = true;
			this.radComputer.CheckedChanged += new EventHandler(this.radComputer_CheckedChanged);
			// 
			// radIP
			// 
			this.radIP.AutoSize = true;
			this.radIP.Checked = true;
			this.radIP.Location = new Point(48, 19);
			this.radIP.Name = "radIP";
			this.radIP.Size = new Size(107, 16);
			this.radIP.TabIndex = 0;
			this.radIP.TabStop = true;
			this.radIP.Text = "设置成用IP访问";
			this.radIP.UseVisualStyleBackColor = true;
			this.radIP.CheckedChanged += new EventHandler(this.radIP_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rbtnAllDisk);
			this.groupBox1.Controls.Add(this.rbtnDefault);
			this.groupBox1.Controls.Add(this.rbtnFolder);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.btnShare);
			this.groupBox1.Location = new Point(15, 144);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(464, 117);
			this.groupBox1.TabIndex = 157;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "共享设置区";
			// 
			// rbtnAllDisk
			// 
			this.rbtnAllDisk.AutoSize = true;
			this.rbtnAllDisk.Checked = true;
			this.rbtnAllDisk.Location = new Point(48, 71);
			this.rbtnAllDisk.Name = "rbtnAllDisk";
			this.rbtnAllDisk.Size = new Size(95, 16);
			this.rbtnAllDisk.TabIndex = 17;
			this.rbtnAllDisk.TabStop = true;
			this.rbtnAllDisk.Text = "共享整个硬盘";
			this.rbtnAllDisk.UseVisualStyleBackColor = true;
			// 
			// rbtnDefault
			// 
			this.rbtnDefault.AutoSize = true;
			this.rbtnDefault.Location = new Point(48, 49);
			this.rbtnDefault.Name = "rbtnDefault";
			this.rbtnDefault.Size = new Size(131, 16);
			this.rbtnDefault.TabIndex = 16;
			this.rbtnDefault.Text = "使用系统的默认共享";
			this.rbtnDefault.UseVisualStyleBackColor = true;
			// 
			// rbtnFolder
			// 
			this.rbtnFolder.AutoSize = true;
			this.rbtnFolder.Location = new Point(48, 24);
			this.rbtnFolder.Name = "rbtnFolder";
			this.rbtnFolder.Size = new Size(119, 16);
			this.rbtnFolder.TabIndex = 15;
			this.rbtnFolder.Text = "光共享电影文件夹";
			this.rbtnFolder.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new Point(185, 26);
			this.label4.Name = "label4";
			this.label4.Size = new Size(251, 12);
			this.label4.TabIndex = 14;
			this.label4.Text = "请确保硬盘下的MOVIE文件夹里包括所有的电影";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new Point(185, 51);
			this.label3.Name = "label3";
			this.label3.Size = new Size(167, 12);
			this.label3.TabIndex = 13;
			this.label3.Text = "可以使用系统的默认共享即:D$";
			// 
			// btnShare
			// 
			this.btnShare.BackColor = SystemColors.Control;
			this.btnShare.Location = new Point(202, 88);
			this.btnShare.Name = "btnShare";
			this.btnShare.Size = new Size(75, 23);
			this.btnShare.TabIndex = 12;
			this.btnShare.Text = "设置共享";
			this.btnShare.UseVisualStyleBackColor = false;
			this.btnShare.Click += new EventHandler(this.btnShare_Click);
			// 
			// SetSharing
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(505, 273);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Name = "SetSharing";
			this.Text = "SetSharing";
			this.Load += new EventHandler(this.SetSharing_Load);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}


		public bool IsValidIP(string strIP)

		{

			// RegularExpression for IP Address

			bool r = System.Text.RegularExpressions.Regex.IsMatch(strIP, @"^(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$");

			return r;

		}


		private void SetSharing_Load(object sender, System.EventArgs e)

		{

			//取得互联网服务器的

			string sql=" select * from information";

			DataSet ds=MySqlHelper.ExecuteDataset(connectionString,sql,null);

			// Only the first row of information is read; an empty clientip selects access by
			// computer name.
			if(ds.Tables[0].Rows[0]["clientip"].ToString()=="")

			{

				this.radComputer.Checked = true;

				this.txtFixIP.Enabled = false;

			}
			else
			{
				// A value equal to the current local IP selects IP access and one equal to the
				// host name selects name access; anything else is treated as a typed fixed IP and
				// shown in the text box.
				if(ds.Tables[0].Rows[0]["clientip"].ToString()==MhPublic.GetIP())
				{
					this.radIP.Checked = true;
					this.txtFixIP.Enabled = false;
				}
				else if(ds.Tables[0].Rows[0]["clientip"].ToString()==Dns.GetHostName().ToString())
				{
					this.radComputer.Checked = true;
					this.txtFixIP.Enabled = false;
				}
				else
				{
					this.radFixIP.Checked = true;
					this.txtFixIP.Text = ds.Tables[0].Rows[0]["clientip"].ToString();
					this.txtFixIP.Enabled=true;
				}
			}

			//取得下载盘符的共享情况

			string v="";

			// Any exception while reading the setting leaves v empty, which falls through to the
			// whole-disk option.
			try
			{
				v=MhPublic.GetXLInfo("MovieShareName").ToString();
			}
			catch
			{}

			// "$" maps to the default share, "MOVIE" to the folder share, and any other value,
			// including empty, to the whole disk.
			if( v== "$" )
			{
				this.rbtnDefault.Checked = true;
				srbtText = this.rbtnDefault.Text.ToString().Trim();

			}

			else if (v== "MOVIE" )
			{
				this.rbtnFolder.Checked = true;
				srbtText = this.rbtnFolder.Text.ToString().Trim();

			}

			else
			{
				this.rbtnAllDisk.Checked = true;
				srbtText = this.rbtnAllDisk.Text.ToString().Trim();

			}

		}



		private void radIP_CheckedChanged(object sender, System.EventArgs e)

		{

			this.txtFixIP.Enabled = false;

		}



		private void radComputer_CheckedChanged(object sender, System.EventArgs e)

		{

			this.txtFixIP.Enabled = false;

		}



		private void radFixIP_CheckedChanged(object sender, System.EventArgs e)

		{

			// Only the fixed-IP option enables the text box; the other two handlers disable it.
			this.txtFixIP.Enabled = true;

		}



		private void btnShare_Click(object sender, System.EventArgs e)

		{

			SetShare();

		}


		//电影文件共享设置

		private void SetShare()

		{

			// One ClassPath row is taken, skipping class IDs 0 and 15.
			string sqlStr="select ClassPath from movieclass where MovieClassID<>0 and MovieClassID<>15 limit 1";

			DataTable dt=MySqlHelper.ExecuteDataset(connectionString,sqlStr,null).Tables[0];

				string classPath=dt.Rows[0]["ClassPath"].ToString();

			// Sharing goes ahead only when that path contains "MOVIE"; otherwise the user is told
			// to set the download drive first.
			if(classPath.Contains("MOVIE"))



			{

				try

				{

					if(MessageBox.Show("你确认要修改共享的设置吗？此过程可能会持续一段时间（视电影文件多少而定），请稍侯！", "友情提示", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question)==DialogResult.Yes)

					{

						string sPath="";

						string sName="";

						// sName is "$" for the default share, "MOVIE" for the folder share and
						// empty for the whole disk; SetValue stores it so the next load can
						// preselect it.
						if(this.rbtnDefault.Checked)

						{

							sName="$";

						}

						else if(this.rbtnFolder.Checked)

						{

							sName="MOVIE";

						}

						MhPublic.SetValue("MovieShareName",sName);

						foreach(Form child in Application.OpenForms)

						{

							child.Enabled=false;

						}

						try

						{

							// A comma-separated path yields one share per entry, using its first
							// character as the drive letter: "D:\MOVIE,E:\MOVIE" shares D and E.
							if(classPath.Contains(",")==true)

							{

								foreach(string sss in classPath.Split(','))

								{

									sPath=sss.ToString().Substring(0,1);

									SetMovieShare(sPath,sName);

								}

							}

							else

							{

								sPath=classPath.Substring(0,1);

								SetMovieShare(sPath,sName);

							}



							//改共享方式后，要把自己编辑以前的文件内容

							string local =MhPublic.GetInformationIP();

							// The existing files are rewritten with the new share name only when
							// GetInformationIP returns a non-empty value.
							if(local.Length!=0)

							{

								MhPublic.EditRamFilesShareName(MhPublic.GetWebSitePath()+"\\FastMovieWebSite\\movieram",sName,local);

								MhPublic.EditSmplFilesShareName(MhPublic.GetWebSitePath()+"\\FastMovieWebSite\\movieqd",sName,local);

								MhPublic.EditM3uFilesShareName(MhPublic.GetWebSitePath()+"\\FastMovieWebSite\\movieqd",sName,local);




							}

						}

						catch(Exception e1)

						{

							// Errors are appended to this log in the working directory; forms are
							// still re-enabled and success is still reported afterwards.
							StreamWriter srT=File.AppendText("DownLoadPathNew.cs.log");

							srT.WriteLine(DateTime.Now.ToString()+" "+e1.Message+"34swefasdfdffdfs2dfdfw34f");

							srT.Flush();

							srT.Close();

						}

						foreach(Form child in Application.OpenForms)

						{

							child.Enabled=true;

						}

						MessageBox.Show("设置成功！");

					}

					else

					return ;

				}



				catch(Exception e1)

				{
					StreamWriter srT=File.AppendText("DownLoadPathNew.cs.log");

					srT.WriteLine(DateTime.Now.ToString()+" "+e1.Message+"34swefasdfdfdsfs2dfdfw34f");

					srT.Flush();

					srT.Close();
				
				}

			}

			else

			{

				MessageBox.Show("请先设置下载盘符");

			}

		}

		/// <summary>
		/// Returns without action unless sPath is exactly one letter.
		/// </summary>
		private void SetMovieShare(string sPath,string sName)

		{

			//先设置文件夹共享,没有共享文件夹，没有建立文件夹

			if(sPath==null || sPath.Length!=1 || !char.IsLetter(sPath[0]))
			{
				return;
			}
			//创建实例
			Process p = new Process();
			//设置要启动的应用程序
			p.StartInfo.FileName = "cmd.exe";
			p.StartInfo.UseShellExecute = false;
			p.StartInfo.RedirectStandardInput = true;
			p.StartInfo.RedirectStandardOutput = true;
			p.StartInfo.RedirectStandardError = true;
			p.StartInfo.CreateNoWindow = true;
			//开始
			p.Start();
			if(sName!="MOVIE")
			{
				// The share name is the letter plus sName: "D" with "$" gives "net share D$=D:\",
				// and with an empty name gives "D=D:\"; the MOVIE branch shares D:\MOVIE as
				// "DMOVIE".
				p.StandardInput.WriteLine("net share "+sPath+""+sName+"="+sPath+":\\ /y /grant:Everyone,read");

			}
			else
			{
				p.StandardInput.WriteLine("net share "+sPath+""+sName+"="+sPath+":\\MOVIE /y /grant:Everyone,read");

			}
			// Waits at most 300 milliseconds, then Close releases the process handle.
			p.WaitForExit(300);
			p.Close();

		}



		private void button1_Click(object sender, System.EventArgs e)

		{

			//验证

			if(this.radFixIP.Checked)

			{

				if(this.txtFixIP.Text.Trim()=="")

				{

					MessageBox.Show("请输入固定IP的地址！(如192.168.0.5)","提示");

					this.txtFixIP.Focus();

					return;

				}

				// Format is checked only for the fixed-IP choice, after the empty check.
				if(!this.IsValidIP(this.txtFixIP.Text))

				{

					MessageBox.Show("固定IP格式不正确！(如192.168.0.5)","提示");

					this.txtFixIP.Focus();

					this.txtFixIP.SelectAll();

					return;

				}

			}

			// Exactly one of the three blocks sets fangwen, according to the checked option.
			if(this.radIP.Checked)

			{

				fangwen=MhPublic.GetIP();

				this.radComputer.Checked = false;

				this.radFixIP.Checked = false;

				this.txtFixIP.Enabled = false;

			}

			if(this.radComputer.Checked)

			{

				this.radFixIP.Checked = false;

				this.radIP.Checked = false;

				this.txtFixIP.Enabled = false;

				fangwen=Dns.GetHostName().ToString();

			}

			if(this.radFixIP.Checked)

			{

				fangwen=this.txtFixIP.Text.ToString().Trim();

				this.radComputer.Checked = false;

				this.radIP.Checked = false;

			}

			// No WHERE clause, so every row of information gets the new clientip.
			string CommandStr="update information set clientip=@clientip";

			if(MessageBox.Show("由于您设置的播放方式涉及到访问服务器的方式,程序将要进行处理.处理过程中,程序将暂时锁定,如果您修改了访问服务器的方式，请选择是，否则，选否","警告", System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Exclamation)==DialogResult.Yes)

			{
				foreach(Form child in Application.OpenForms)
				{
					child.Enabled=false;
				}

				// The finally block re-enables all forms even if the update or a file rewrite
				// throws; the exception still propagates.
				try
				{
					MySqlHelper.ExecuteNonQuery(connectionString,CommandStr,new MySqlParameter("@clientip",fangwen.ToString()));
					//如果改了访问服务器的方式，那么以前的所有文件全要重新生成



					//改ram文件里的名称
					MhPublic.EditRamFiles(MhPublic.GetWebSitePath()+"\\FastMovieWebSite\\movieram",fangwen.ToString());
					//改smpl文件里的名称
					MhPublic.EditSmplFiles(MhPublic.GetWebSitePath()+"\\FastMovieWebSite\\movieqd",fangwen.ToString());
					//改m3u文件里的名称
					MhPublic.EditM3uFiles(MhPublic.GetWebSitePath()+"\\FastMovieWebSite\\movieqd",fangwen.ToString());
				}
				finally
				{
					foreach(Form child in Application.OpenForms)
					{
						child.Enabled=true;
					}
				}
			}

		}

	}

}
