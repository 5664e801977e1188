/*
 * Shows small always-on-top notice windows that slide up from the bottom right of the primary
 * screen, wait, fade out and close themselves. Each constructor fills in the message, picks a
 * start position and starts the 50 ms timer. Timer_Tick then runs a three-stage state machine:
 * slide in, hold, fade out. Hovering the mouse over a window holds it open. The static lists list
 * and pp, together with the static id counter and each form's Name, keep the open windows in a
 * stack. When one closes, down() and chanage move the windows above it down into its slot and
 * renumber them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.IO;
using MySql.Data.MySqlClient;
using FastMovieItem.AppCode;

namespace FastMovieItem
{
    /// <summary>
    /// 自作自受窗体
    /// </summary>
    public partial class PopForm : Form
    {
        /// <summary>
        /// Open notice windows shared by every instance, in creation order; a form's Name holds its
        /// 1-based position here.
        /// </summary>
        private static List<Form> list = new List<Form>();
        /// <summary>
        /// Start points of the forms in list, index for index, so pp[k] belongs to list[k]; these
        /// are positions before the slide-in, not where the windows end up.
        /// </summary>
        private static List<Point> pp = new List<Point>();
        private String connectionString = Program.connectionString;
        private Point p = new Point();
        /// <summary>
        /// Hold time in milliseconds; divided by the 50 ms timer interval it gives 3500 / 50 = 70
        /// ticks.
        /// </summary>
        private const int time = 3500;
        /// <summary>
        /// Slide-in steps taken, from 0 up to 10; the fade stage reuses it, counting back down to 0
        /// with one opacity step per tick.
        /// </summary>
        private int count = 0;
        /// <summary>
        /// Ticks left in the hold stage before fading starts.
        /// </summary>
        private int delay;
        /// <summary>
        /// True while the mouse was over the window on the last tick, which pauses the hold
        /// countdown.
        /// </summary>
        private bool delayflag = false;
        /// <summary>
        /// Files passed to the file-notice constructor; only down(int) reads them, deleting each
        /// one after the window closes.
        /// </summary>
        private string[] path;
        /// <summary>
        /// The window's bounds for the hover test; its size is set once in the constructor, and its
        /// location is refreshed every tick.
        /// </summary>
        private Rectangle rect = new Rectangle();
        /// <summary>
        /// Count of open windows, shared by all instances; raised in each constructor and lowered
        /// in down(), so a new window's id is its position in list.
        /// </summary>
        private static int id;
        /// <summary>
        /// 0 = sliding in, 1 = holding, 2 = fading; it starts at 0.
        /// </summary>
        private int state;

        /// <summary>
        /// Plain text notice with no buttons; it starts 8 px above the screen bottom, so it ends
        /// about one window height higher and is not offset by id like the stacked variants.
        /// </summary>
        public PopForm(string sinfo)
        {
            try
            {
                InitializeComponent();
                id++;
                this.Name = id.ToString();
                list.Add(this);
                p.X = Screen.PrimaryScreen.WorkingArea.Width - this.Size.Width - 20;
                p.Y = Screen.PrimaryScreen.Bounds.Height - this.Size.Height - 8;
                this.Location = p;
                pp.Add(p);
                rect.Size = this.Size;
                Msg.Text = sinfo.ToString();
                delay = time / Timer.Interval;
                Timer.Start();
            }
            catch(Exception ex)
            {
                // AppendText keeps earlier entries, while the other handlers use CreateText, which
                // replaces the log file in the working directory.
                using (StreamWriter sw = File.AppendText("PopMsg.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssdfd342342fd3sdf2as234sdfsdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }

        }
     
        /// <summary>
        /// Notice with only the confirm button visible; the int argument is not read.
        /// </summary>
        public PopForm(int a,string b)
        {
            try
            {
                InitializeComponent();
                butOk.Visible = true;
                id++;
                this.Name = id.ToString();
                list.Add(this);
                p.X = Screen.PrimaryScreen.WorkingArea.Width - this.Size.Width - 20;
                // Stacks by id: with a height of 150 and a screen height of 1080, id 1 starts at
                // 1080 and id 2 at 1080 - 155 = 925, and each window then rises about one height
                // during the slide.
                p.Y = Screen.PrimaryScreen.Bounds.Height - (this.Size.Height + 5) * (id - 1);
                this.Location = p;
                pp.Add(p);
                rect.Size = this.Size;
                Msg.Text = b.ToString();
                delay = time / Timer.Interval;
                Timer.Start();
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("PopMsg.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs234sdf3sdf4ssdfd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// p2p3消息提示
        /// </summary>
        /// <param name="sName">用户名</param>
        /// <param name="days">天数</param>
        public PopForm(string sName,int days)
        {
            try
            {
                InitializeComponent();
                id++;
                this.Name = id.ToString();
                list.Add(this);
                p.X = Screen.PrimaryScreen.WorkingArea.Width - this.Size.Width - 20;
                p.Y = Screen.PrimaryScreen.Bounds.Height;
                this.Location = p;
                pp.Add(p);
                rect.Size = this.Size;
                string sinfo = "0";
                try
                {
                    // Asks a remote object at FastMovie.TcpUrl for a value for this user; any
                    // failure is ignored and the text shows "0".
                    Obdeza.Remoting.Hello o = Activator.GetObject(
                        typeof(Obdeza.Remoting.Hello), FastMovie.TcpUrl) as Obdeza.Remoting.Hello;
                    sinfo = o.GetColumnInfo("downloadnumbt", sName);
                }
                catch
                {
                }
                Msg.Text = "提示信息：您的帐号为:" + sName.ToString() + "\n        使用天数还剩下 " +
                           days.ToString() + " 天\n        今日已经下载" + sinfo.ToString() + "G";
                delay = time / Timer.Interval;
                Timer.Start();
            }
            catch(Exception ex)
            {
                using (StreamWriter sw = File.CreateText("PopMsg.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssd34sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }

        }

        /// <summary>
        /// Fixed-text notice with the confirm button; positioned the same way as the (int, string)
        /// constructor.
        /// </summary>
        public PopForm()
        {
            try
            {
                InitializeComponent();
                butOk.Visible = true;
                id++;
                this.Name = id.ToString();
                list.Add(this);
                p.X = Screen.PrimaryScreen.WorkingArea.Width - this.Size.Width - 20;
                p.Y = Screen.PrimaryScreen.Bounds.Height - (this.Size.Height + 5) * (id - 1);
                this.Location = p;
                pp.Add(p);
                rect.Size = this.Size;
                Msg.Text = "今日更新完毕";
                delay = time / Timer.Interval;
                Timer.Start();
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText("PopMsg.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssdfd234234342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// 记忆文件信息提示
        /// </summary>
        /// <param name="filepath">文件地址</param>
        /// <param name="message">标签信息</param>
        public PopForm(string[] filepath,string message)
        {
            try
            {
                InitializeComponent();
                butdel.Visible = true;
                butShaohou.Visible = true;
                id++;
                this.Name = id.ToString();
                list.Add(this);
                p.X = Screen.PrimaryScreen.WorkingArea.Width - this.Size.Width - 20;
                p.Y = Screen.PrimaryScreen.Bounds.Height - (this.Size.Height + 5) * (id - 1);
                this.Location = p;
                pp.Add(p);
                rect.Size = this.Size;
                Msg.Text = message.ToString();
                path = filepath;
                // A fixed tick count rather than time / Interval: 2100 ticks at 50 ms is about 105
                // seconds.
                delay = 2100;
                Timer.Start();
            }
            catch(Exception ex)
            {
                using (StreamWriter sw = File.CreateText("PopMsg.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23234sdfsdf4ssd34sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }

        }

        /// <summary>
        /// Runs every 50 ms; each stage block can move state forward, and the next block then sees
        /// the new state on the same tick.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (state == 0)
                {
                    if (count < 10)
                    {
                        // Integer division: a height of 150 gives 15 px per step, and ten steps
                        // lift the window 150 px; any remainder of the height is never covered.
                        p.Y = p.Y - Size.Height / 10;
                        Location = p;
                        count++;
                    }
                    else if (count == 10)
                    {
                        state = 1;
                    }
                }

                if (state == 1 && !delayflag)
                {
                    if (delay > 0)
                    {
                        delay--;
                    }
                    else if (delay == 0)
                    {
                        state = 2;
                    }
                }

                if (state == 2)
                {
                    if (count > 0)
                    {
                        // Ten steps of 0.1 take Opacity from 1 to 0 as count goes back from 10 to
                        // 0, after which down() closes the window.
                        Opacity -= 0.1;
                        count--;
                    }
                    else if (count == 0)
                    {
                        down();
                    }
                }
               
                // Runs after the stage logic, so hovering overrides it: state returns to 1 and
                // delay is reset to 70 ticks, and delayflag stops the countdown on later ticks
                // until the mouse leaves.
                rect.Location = Location;
                if (rect.Contains(MousePosition))
                {
                    state = 1;
                    delayflag = true;
                    delay = time / Timer.Interval;
                }
                else
                {
                    delayflag = false;
                }
            }
            catch(Exception ex)
            {
                using (StreamWriter sw = File.CreateText("PopMsg.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs234sdf2323sdf4ssd34sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }

        }

        /// <summary>
        /// 改变位置
        /// </summary>
        /// <param name="i">窗体编号</param>
        private void chanage(int i)
        {
            try
            {
                // i is the 1-based number of the closing form, so list[i] is the window just above
                // it; it is placed one height plus 5 px above pp[i - 1] and renamed to the number
                // it will have once the closing form is removed.
                list[i].Location = new Point(pp[i - 1].X, pp[i - 1].Y - this.Height - 5);
                list[i].Name = i.ToString();
                if (i == list.Count - 1)
                {

                }
                else
                {
                    // Recurses until the last form in list has been moved.
                    chanage(i + 1);
                }
            }
            catch(Exception ex)
            {
                using (StreamWriter sw = File.CreateText("PopMsg.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4ssd34234sdfsdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }

        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void down()
        {
            try
            {
                // When the closing form is last in list, nothing above it has to move.
                if (Convert.ToInt32(this.Name) == list.Count)
                {
                    list.RemoveAt(Convert.ToInt32(this.Name) - 1);
                    pp.RemoveAt(Convert.ToInt32(this.Name) - 1);
                }
                else
                {
                    int j;
                    j = Convert.ToInt32(this.Name.ToString());
                    chanage(j);
                    // Copies each start point one slot up, from the end down to the closing form's
                    // index, before that index is removed. Example with three windows closing
                    // number 2: pp[2] = pp[1], then index 1 is removed, leaving pp holding the
                    // first window's point and the second window's old point.
                    for (int i = list.Count - 1; i > Convert.ToInt32(this.Name.ToString()) - 1; i--)
                    {
                        pp[i] = pp[i - 1];
                    }
                    list.RemoveAt(j - 1);
                    pp.RemoveAt(j - 1);
                }

                Timer.Stop();
                this.Close();
                // Lowered after removal so the next constructor's id again equals its position in
                // list.
                id--;
            }
            catch(Exception ex)
            {
                using (StreamWriter sw = File.CreateText("PopMsg.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sd234sdff4ssd34sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Same removal as down(), followed by deleting the files in path.
        /// </summary>
        private void down(int meiyouyongdeyigebianliang)
        {
            try
            {
                if (Convert.ToInt32(this.Name) == list.Count)
                {
                    list.RemoveAt(Convert.ToInt32(this.Name) - 1);
                    pp.RemoveAt(Convert.ToInt32(this.Name) - 1);
                }
                else
                {
                    int j;
                    j = Convert.ToInt32(this.Name.ToString());
                    chanage(j);
                    for (int i = list.Count - 1; i > Convert.ToInt32(this.Name.ToString()) - 1; i--)
                    {

                        pp[i] = pp[i - 1];
                    }
                    list.RemoveAt(j - 1);
                    pp.RemoveAt(j - 1);
                }

                Timer.Stop();
                this.Close();
                id--;

                if (path != null && path.Length > 0)
                {
                    int o = 0;
                    for (int i = 0; i < path.Length; i++)
                    {
                        // Once retdelfile returns 2, o stays 2, so a new warning notice is shown
                        // for that file and for every file after it.
                        if (MhPublic.retdelfile(path[i]) == 2)
                            o=2;
                        if (o==2)
                        {
                            PopForm popform = new PopForm(1, "警告空间不足");
                            popform.Show();
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                using (StreamWriter sw = File.CreateText("PopMsg.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sdf4s234sdfsd34sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Same slide-down-then-close sequence as the confirm button.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            try
            {
                p.Y = pp[Convert.ToInt32(this.Name) - 1].Y - this.Height - 5;
                for (int i = 0; i < 11; i++)
                {
                    p.Y = p.Y + Size.Height / 10;
                    Location = p;
                    Thread.Sleep(100);
                }                
                down();
            }
            catch(Exception ex)
            {
                using (StreamWriter sw = File.CreateText("PopMsg.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs234sdfas23sdf4ssd34sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
    }


        private void butShaohou_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts one height plus 5 px above the stored start point; eleven steps of
                // Height/10, each followed by a 100 ms Sleep on the UI thread, move the window
                // down for about 1.1 s before it closes.
                p.Y = pp[Convert.ToInt32(this.Name) - 1].Y - this.Height - 5;
                for (int i = 0; i < 11; i++)
                {
                    p.Y = p.Y + Size.Height / 10;
                    Location = p;
                    Thread.Sleep(100);
                }
                // The only caller of down(int), so the files in path are deleted only through this
                // button.
                down(1);

            }
            catch(Exception ex)
            {
                using (StreamWriter sw = File.CreateText("PopMsg.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs234sdf2323sdf4ssd34sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Same slide-down as the other buttons, but closes through down() and leaves the files in
        /// place.
        /// </summary>
        private void butdel_Click(object sender, EventArgs e)
        {
            try
            {
                p.Y = pp[Convert.ToInt32(this.Name) - 1].Y - this.Height - 5;
                for (int i = 0; i < 11; i++)
                {
                    p.Y = p.Y + Size.Height / 10;
                    Location = p;
                    Thread.Sleep(100);
                }
                down();
            }
            catch(Exception ex)
            {
                using (StreamWriter sw = File.CreateText("PopMsg.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wefs23sd234sdff4ssd34sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Slides the window down and closes it through down(), like the other buttons.
        /// </summary>
        private void butOk_Click(object sender, EventArgs e)
        {
            try
            {
                p.Y = pp[Convert.ToInt32(this.Name) - 1].Y - this.Height - 5;
                for (int i = 0; i < 11; i++)
                {
                    p.Y = p.Y + Size.Height / 10;
                    Location = p;
                    Thread.Sleep(100);
                }
                down();
            }
            catch(Exception ex)
            {
                using (StreamWriter sw = File.CreateText("PopMsg.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "wef234sdf23s23sdf4ssd34sdffd342342fd3sdf2assdfwdf23423234f");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
     
    }
}
