/*
 * Shows a settings window with a left column of labels, each of which swaps one of seven pre-built
 * page controls into the right-hand panel Panadd. The constructor overloads pick the first page:
 * the parameterless one shows nbin, the string overload maps a key to a page, and the int overload
 * leaves Panadd empty. Closing the window sets the static flags OperateDataBase.b and
 * ReghtMenu.bTask and disposes the form's controls. The return label closes other open forms
 * except ReghtMenu, Login and frmDownload, then shows frmDownload again. Exceptions are appended
 * to settingInfoNew.cs.log in the working directory.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FastMovieItem
{
    public partial class settingInfoNew : Form
    {
        /// <summary>
        /// Each page is created once per window by a field initializer, which runs before any
        /// constructor body. Switching pages reuses the same instance, so a page keeps its state
        /// between clicks.
        /// </summary>
        OperateDataBase odb = new OperateDataBase();
        DownloadSetting ds = new DownloadSetting();
        NetBarInfoNew nbin = new NetBarInfoNew();
        NetBarWebSettingNew nwsn = new NetBarWebSettingNew();
        DelSetting dels = new DelSetting();
        importMovieInfo imn = new importMovieInfo();
        ModifyMovie mm = new ModifyMovie();
        public settingInfoNew()
        {
            try
            {
                InitializeComponent();
                // Clearing before Add keeps a single page in Panadd. Controls.Clear removes the
                // page without disposing it, so a later click can add the same instance again.
                this.Panadd.Controls.Clear();
                this.Panadd.Controls.Add(nbin);
            }
            catch (Exception ex)
            {
                // File.AppendText creates the log file if it is missing and otherwise appends to
                // it.
                using (StreamWriter sw = File.AppendText("settingInfoNew.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "wesdfd32a2346f23fsdffwsdf2df234f23j556j56j41234s234k767k23234234ssd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Each key is the name of a page field, for example "ds" opens the window on the download
        /// settings page.
        /// </summary>
        public settingInfoNew(string hh)
        {
            try
            {
                // InitializeComponent runs inside each matching case, not before the switch.
                switch (hh)
                {
                    case "odb":
                        InitializeComponent();
                        this.Panadd.Controls.Clear();
                        this.Panadd.Controls.Add(odb);
                        break;
                    case "ds":
                        InitializeComponent();
                        this.Panadd.Controls.Clear();
                        this.Panadd.Controls.Add(ds);
                        break;
                    case "nbin":
                        InitializeComponent();
                        this.Panadd.Controls.Clear();
                        this.Panadd.Controls.Add(nbin);
                        break;
                    case "nwsn":
                        InitializeComponent();
                        this.Panadd.Controls.Clear();
                        this.Panadd.Controls.Add(nwsn);
                        break;
                    case "dels":
                        InitializeComponent();
                        this.Panadd.Controls.Clear();
                        this.Panadd.Controls.Add(dels);
                        break;
                    case "imn":
                        InitializeComponent();
                        this.Panadd.Controls.Clear();
                        this.Panadd.Controls.Add(imn);
                        break;
                    case "mm":
                        InitializeComponent();
                        this.Panadd.Controls.Clear();
                        this.Panadd.Controls.Add(mm);
                        break;
                    // For any other key the key text is shown in a message box and
                    // InitializeComponent is not called, so the form gets none of the designer's
                    // controls.
                    default:
                        MessageBox.Show(hh);
                        break;
                }
            }
            catch (Exception ex)
            {
                StreamWriter sw = File.AppendText("settingInfoNew.cs.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "wesdfd32a2346ffwsdf2d23rgf234f23j556j56j41234s234k767k23234234ssd");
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

        /// <summary>
        /// Builds the window with Panadd left empty until a label is clicked.
        /// </summary>
        public settingInfoNew(int aa)
        {
            try
            {
                InitializeComponent();
                this.Panadd.Controls.Clear();
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText("settingInfoNew.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "wesdfd32a2346ffwsdf2df234f23j5562h54hj56j41234s234k767k23234234ssd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Sets OperateDataBase.b to true and ReghtMenu.bTask to false whenever the window closes,
        /// including when labReturn closes it. The loop disposes the form's direct children,
        /// panLieBiao and Panadd, along with the page currently inside Panadd. Pages that are not
        /// shown at that moment are not children of the form, so this loop does not reach them.
        /// </summary>
        private void settingInfoNew_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                OperateDataBase.b = true;
                ReghtMenu.bTask = false;
                foreach (Control con in this.Controls)
                {
                    con.Dispose();
                }
            }
            catch (Exception ex)
            {
                StreamWriter sw = File.AppendText("settingInfoNew.cs.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "wesdfd32a2346ffw23fsdfhjsdfsdf2df234f23j556j56j41234s234k767k23234234ssd");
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
        private void label2_Click(object sender, EventArgs e)
        {
            try
            {
                //此处关闭打开的所有窗口
                int i = 0;
                FormCollection forms = Application.OpenForms;
                // The loop walks backwards because Close removes a form from Application.OpenForms
                // and shifts the forms that come after it. A forward loop would skip the form that
                // follows each closed one.
                for (i = forms.Count - 1; i >= 0; i--)
                {
                    // The three named forms stay open and frmDownload is only hidden for now.
                    // Every other form is closed, including this settings window.
                    if (forms[i].Name == "ReghtMenu" || forms[i].Name == "Login" || forms[i].Name=="frmDownload")
                    {
                        if (forms[i].Name == "frmDownload")
                        {
                            forms[i].Visible = false;
                        }

                    }
                    else
                    {
                        forms[i].Close();
                    }
                }
                // The name indexer finds frmDownload after the loop. If no open form has that name
                // it returns null, and the resulting exception goes to the log.
                forms["frmDownload"].Visible = true;
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText("settingInfoNew.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "wesdfd32a2346ffw23fsd6j5sdf2df234f23j556j56j41234s234k767k23234234ssd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Each label handler below follows the same pattern: empty Panadd, then add that label's
        /// page.
        /// </summary>
        private void labOperDB_Click(object sender, EventArgs e)
        {
            this.Panadd.Controls.Clear();
            this.Panadd.Controls.Add(odb);
        }
        private void labDownSetting_Click(object sender, EventArgs e)
        {
            this.Panadd.Controls.Clear();
            this.Panadd.Controls.Add(ds);
        }

        private void labNetBarInfo_Click(object sender, EventArgs e)
        {
            this.Panadd.Controls.Clear();
            this.Panadd.Controls.Add(nbin);
        }

        private void labWebInfo_Click(object sender, EventArgs e)
        {
            this.Panadd.Controls.Clear();
            this.Panadd.Controls.Add(nwsn);
        }

        private void labDelSetting_Click(object sender, EventArgs e)
        {
            this.Panadd.Controls.Clear();
            this.Panadd.Controls.Add(dels);
        }

        private void labImport_Click(object sender, EventArgs e)
        {
            this.Panadd.Controls.Clear();
            this.Panadd.Controls.Add(imn);
        }

        private void labModify_Click(object sender, EventArgs e)
        {
            this.Panadd.Controls.Clear();
            this.Panadd.Controls.Add(mm);
        }



        //返回下载专区
        private void labReturn_Click(object sender, EventArgs e)
        {
            try
            {
                // Sets OperateDataBase.b early only if a task is flagged. Closing this window in
                // the loop below then runs settingInfoNew_FormClosing, which sets b to true and
                // clears bTask in every case.
                if (ReghtMenu.bTask)
                {
                    OperateDataBase.b = true;
                }

                //此处关闭打开的所有窗口
                int i = 0;
                FormCollection forms = Application.OpenForms;
                // Same backward walk as label2_Click, so closing forms does not shift forms that
                // have not been visited yet.
                for (i = forms.Count - 1; i >= 0; i--)
                {
                    if (forms[i].Name == "ReghtMenu" || forms[i].Name == "Login" || forms[i].Name =="frmDownload")
                    {
                        if (forms[i].Name == "frmDownload")
                        {
                            forms[i].Visible = false;
                        }
                        
                    }
                    else
                    {
                        forms[i].Close();
                    }
                }
                // Shows the download form again after hiding it in the loop. This runs even though
                // this window has already closed, since the handler keeps running after Close
                // returns.
                forms["frmDownload"].Visible = true;
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText("settingInfoNew.cs.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "wesdfd32a2346ffw23fsd6j5sdf2df234f23j556j56j41234s234k767k23234234ssd");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
    }
}
