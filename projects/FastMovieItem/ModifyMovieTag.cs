/*
 * A Windows Forms dialog that shows one movie, chosen by ModifyMovie.movie_id, and lets the user
 * change its hit count and tags. On load, Bind_Movie reads the movie row joined to its class,
 * retrying against movie_m if that throws, and keeps the loaded tags and hit count in sHitCount
 * and sTags as a baseline. On OK, btnOK_Click compares the controls with that baseline and builds
 * an UPDATE that sets only the changed columns. It runs the UPDATE on movie and then on movie_,
 * then closes the form. Errors go to ModifyMovieTag.cs.log in the working directory, which
 * File.CreateText overwrites each time.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.IO;

namespace FastMovieItem
{
	public class ModifyMovieTag : Form
	{
		private NumericUpDown numHitCount;

		private Label label3;

		private Label label10;

		private Button btnOK;

		private Button btnClose;

		private TextBox m_name;

		private TextBox m_othername;

		private Label label13;

		private Label label6;

		private Label label1;

		private TextBox txtclass;

		private RichTextBox richTextBox1;

		private IContainer components;

		/// <summary>
		/// Baseline hit count for change detection; it stays "0" if loading never sets it.
		/// </summary>
		private string sHitCount = "0";

		/// <summary>
		/// Baseline tags; if loading fails it stays empty, so any nonempty text in the tags box
		/// counts as a change.
		/// </summary>
		private string sTags = "";

		private string sconn = Program.connectionString;

		public ModifyMovieTag()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Builds a new array on each call, with the hit count as a decimal string and the tags
		/// trimmed the same way the comparison in btnOK_Click trims them.
		/// </summary>
		private MySqlParameter[] BuildUpdateParameters()
		{
			return new MySqlParameter[]
			{
				new MySqlParameter("@hitcount", this.numHitCount.Value.ToString()),
				new MySqlParameter("@tags", this.richTextBox1.Text.ToString().Trim()),
				new MySqlParameter("@movieid", ModifyMovie.movie_id.ToString())
			};
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				string sql = "update movie set ";
				// Example: with only the tags changed, sql becomes "update movie set
				// tags=@tags,isUpdateTags=1 where movieid=@movieid ". With both changed,
				// hitcount=@hitcount, comes before the tags part.
				if (this.sHitCount != this.numHitCount.Value.ToString() || this.sTags != this.richTextBox1.Text.ToString().Trim())
				{
					if (this.sHitCount != this.numHitCount.Value.ToString())
					{
						sql = sql + "hitcount=@hitcount,";
					}
					if (this.sTags != this.richTextBox1.Text.ToString().Trim())
					{
						sql = sql + "tags=@tags,isUpdateTags=1";
					}
					// A trailing comma remains only when the hit count alone changed.
					if (sql.EndsWith(","))
					{
						sql = sql.Substring(0, sql.Length - 1);
					}
					sql = sql + " where movieid=@movieid ";

                    // All three parameters are passed even when the SQL names only some of them.
                    // An error here goes to the outer handler, which logs it and reports the
                    // failure.
                    try { MySqlHelper.ExecuteNonQuery(this.sconn, sql, BuildUpdateParameters()); }
                    catch { throw; }
                    // Sends the same statement to table movie_. Its errors are ignored, so the
                    // success message depends only on the update to movie.
                    sql = sql.Replace("update movie set", "update movie_ set");

                    try{MySqlHelper.ExecuteNonQuery(this.sconn, sql, BuildUpdateParameters());}
                    catch { ;}
					
					MessageBox.Show("修改成功!");
					base.Close();
				}
				else
				{
					MessageBox.Show("没有要修改的东西!");
				}
			}
			catch (Exception ex)
			{
                // Logs the failure and tells the user; the form stays open so the edit can be
                // retried.
                StreamWriter sw = File.CreateText("ModifyMovieTag.cs.log");
                try
                {
                    sw.WriteLine(System.DateTime.Now + "  " + ex.Message + "设置错误");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null)
                        sw.Dispose();
                }

				MessageBox.Show("修改失败! " + ex.Message);
			}
		}

		private void ModifyMovieTag_Load(object sender, EventArgs e)
		{
			Bind_Movie();
		}

		private void Bind_Movie()
		{
			try
			{
				string movieId = ModifyMovie.movie_id.ToString().Trim();
				// The isdelete=0 filter means a deleted movie yields no row, and reading its
				// columns then throws into the fallback.
				string sql = "select moviename,movieothername,movieclassname,tags, HitCount from movie m,movieclass c where m.movieclassid=c.movieclassid and isdelete=0 and MovieID=@movieid ";
				try
				{
					try
					{
	                    // Any exception in this block, including a failed column read, triggers
	                    // the same query against movie_m.
	                    DataRow dr = MySqlHelper.ExecuteDataRow(sconn, sql, new MySqlParameter("@movieid", movieId));
	                    this.m_name.Text = dr["MovieName"].ToString().Trim();
						this.m_othername.Text = dr["MovieOtherName"].ToString().Trim();
						this.txtclass.Text = dr["movieclassname"].ToString();
						this.sTags = dr["tags"].ToString().Trim();
						this.richTextBox1.Text = this.sTags;
						try
						{
							// sHitCount is set only after the control is. If the parse fails or the
							// value exceeds the 99999 maximum, both keep their values, and OK
							// does not see the hit count as changed.
							this.numHitCount.Value = new decimal(int.Parse(dr["HitCount"].ToString()));
							this.sHitCount = dr["HitCount"].ToString();
						}
						catch
						{
						}
					}
					catch
					{
	                    // If this retry also throws, the handler below logs it and the controls
	                    // keep their designer values.
	                    sql = sql.Replace("from movie m", "from movie_m m");
	                    DataRow dr = MySqlHelper.ExecuteDataRow(sconn, sql, new MySqlParameter("@movieid", movieId));
	                    this.m_name.Text = dr["MovieName"].ToString().Trim();
	                    this.m_othername.Text = dr["MovieOtherName"].ToString().Trim();
	                    this.txtclass.Text = dr["movieclassname"].ToString();
	                    this.sTags = dr["tags"].ToString().Trim();
	                    this.richTextBox1.Text = this.sTags;
	                    try
	                    {
	                        this.numHitCount.Value = new decimal(int.Parse(dr["HitCount"].ToString()));
	                        this.sHitCount = dr["HitCount"].ToString();
	                    }
	                    catch
	                    {
	                    }
					}
				}
				catch (Exception ex)
				{
	                StreamWriter sw = File.CreateText("ModifyMovieTag.cs.log");
	                try
	                {
	                    sw.WriteLine(System.DateTime.Now + "  " + ex.Message + "初始化错误");
	                    sw.Flush();
	                    sw.Close();
	                }
	                finally
	                {
	                    if (sw != null)
	                        sw.Dispose();
	                }
				}
			}
			catch (Exception ex)
			{
                // Catches what the inner handler lets through, such as a failure while writing its
                // own log entry.
                StreamWriter sw = File.CreateText("ModifyMovieTag.cs.log");
                try
                {
                    sw.WriteLine(System.DateTime.Now + "        " + ex.Message + "weffwdsdsdsdfsdffsdfsdf2sdf34fs234sdfd32a23423ssd");
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null)
                        sw.Dispose();
                }
			}
        }

		private void btnClose_Click(object sender, EventArgs e)
		{
            base.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// numHitCount allows 0 to 99999. The tags box starts with FastMovie.XmlPath as its text
		/// until Bind_Movie replaces it. The name, alias and class boxes are disabled and
		/// read-only, and the Load event is wired to Bind_Movie.
		/// </summary>
		private void InitializeComponent()
		{
			this.numHitCount = new NumericUpDown();
			this.label3 = new Label();
			this.label10 = new Label();
			this.btnOK = new Button();
			this.btnClose = new Button();
			this.m_name = new TextBox();
			this.m_othername = new TextBox();
			this.label13 = new Label();
			this.label6 = new Label();
			this.label1 = new Label();
			this.txtclass = new TextBox();
			this.richTextBox1 = new RichTextBox();
			((ISupportInitialize)this.numHitCount).BeginInit();
			base.SuspendLayout();
			this.numHitCount.ImeMode = ImeMode.Off;
			this.numHitCount.Location = new Point(81, 71);
			this.numHitCount.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
			this.numHitCount.Name = "numHitCount";
			this.numHitCount.Size = new Size(66, 21);
			this.numHitCount.TabIndex = 341;
			this.label3.AutoSize = true;
			this.label3.Location = new Point(14, 74);
			this.label3.Name = "label3";
			this.label3.Size = new Size(47, 12);
			this.label3.TabIndex = 340;
			this.label3.Text = "点击率:";
			this.label10.AutoSize = true;
			this.label10.Location = new Point(14, 112);
			this.label10.Name = "label10";
			this.label10.Size = new Size(35, 12);
			this.label10.TabIndex = 343;
			this.label10.Text = "标签:";
			this.btnOK.Location = new Point(148, 250);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 344;
			this.btnOK.Text = "修改";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnClose.Location = new Point(266, 250);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(75, 23);
			this.btnClose.TabIndex = 345;
			this.btnClose.Text = "关闭";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			this.m_name.Enabled = false;
			this.m_name.Location = new Point(81, 12);
			this.m_name.Name = "m_name";
			this.m_name.ReadOnly = true;
			this.m_name.Size = new Size(364, 21);
			this.m_name.TabIndex = 346;
			this.m_othername.Enabled = false;
			this.m_othername.Location = new Point(81, 37);
			this.m_othername.Name = "m_othername";
			this.m_othername.ReadOnly = true;
			this.m_othername.Size = new Size(364, 21);
			this.m_othername.TabIndex = 347;
			this.label13.AutoSize = true;
			this.label13.Location = new Point(252, 74);
			this.label13.Name = "label13";
			this.label13.Size = new Size(59, 12);
			this.label13.TabIndex = 351;
			this.label13.Text = "显示类别:";
			this.label6.AutoSize = true;
			this.label6.Location = new Point(14, 40);
			this.label6.Name = "label6";
			this.label6.Size = new Size(59, 12);
			this.label6.TabIndex = 350;
			this.label6.Text = "影视别名:";
			this.label1.AutoSize = true;
			this.label1.Location = new Point(14, 16);
			this.label1.Name = "label1";
			this.label1.Size = new Size(59, 12);
			this.label1.TabIndex = 349;
			this.label1.Text = "影视名称:";
			this.txtclass.Enabled = false;
			this.txtclass.Location = new Point(332, 71);
			this.txtclass.Name = "txtclass";
			this.txtclass.ReadOnly = true;
			this.txtclass.Size = new Size(113, 21);
			this.txtclass.TabIndex = 352;
			this.richTextBox1.Location = new Point(81, 109);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.Size = new Size(364, 112);
			this.richTextBox1.TabIndex = 342;
			this.richTextBox1.Text = FastMovie.XmlPath;
            this.AutoScaleDimensions = new SizeF(6f, 12f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(239, 240, 242);
			base.ClientSize = new Size(478, 292);
			base.Controls.Add(this.txtclass);
			base.Controls.Add(this.m_name);
			base.Controls.Add(this.m_othername);
			base.Controls.Add(this.label13);
			base.Controls.Add(this.label6);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.btnClose);
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.richTextBox1);
			base.Controls.Add(this.label10);
			base.Controls.Add(this.numHitCount);
			base.Controls.Add(this.label3);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "ModifyMovieTag";
			this.ShowIcon = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "修改电影点击率和标签";
			base.Load += new EventHandler(this.ModifyMovieTag_Load);
			((ISupportInitialize)this.numHitCount).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
