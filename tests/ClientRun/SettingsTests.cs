/*
 * Fills in pages of the settingInfoNew host and checks what they save. Page opens the host under a
 * page key and returns the page control from Panadd. Each test sets fields inside c.Ui, clicks
 * buttons, closes the host and pumps, then reads results from c.Setting, c.Boxes or netclientdb
 * through ClientFixture.Sql. Child windows are found by form name, and the modal rule dialog is
 * filled by a callback queued with BeginInvoke before the click that opens it. Rows a test seeds
 * or changes are undone in finally blocks, because later tests share the same database.
 */
using System;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using FastMovieItem;
using Xunit;

namespace Tests.ClientRun
{
    [Collection("ClientRun")]
    public class SettingsTests
    {
        readonly ClientFixture c;
        public SettingsTests(ClientFixture c) { this.c = c; }

        /// <summary>
        /// Shows a host on the given page key and returns that page. It creates a form, so callers
        /// run it inside c.Ui.
        /// </summary>
        static Control Page(string key)
        {
            settingInfoNew s = new settingInfoNew(key);
            s.Show();
            return ((Panel)ClientFixture.Get(s, "Panadd")).Controls[0];
        }

        [Fact]
        public void DownloadSettingsAreSavedForThePanel()
        {
            c.BehindLogin();
            c.Ui(() =>
            {
                Control page = Page("ds");
                ((TextBox)ClientFixture.Get(page, "txtMaxNum")).Text = "5";
                ((TextBox)ClientFixture.Get(page, "txtMessage")).Text = "2";
                ((TextBox)ClientFixture.Get(page, "txtSudu")).Text = "500";
                ((TextBox)ClientFixture.Get(page, "txtRestart")).Text = "12";
                ((CheckBox)ClientFixture.Get(page, "chkPhone")).Checked = true;
                ((Button)ClientFixture.Get(page, "btnSave")).PerformClick();
                page.FindForm().Close();
            });
            c.Pump(300);
            // Each field maps to one stored setting, and the checked phone box is stored as "1".
            // IsUseLanbeDex is not set on the page but must also read "1" after saving.
            Assert.Equal(new[] { "5", "2", "500", "12", "1", "1" }, new[] { c.Setting("MaxDownloadNumberNew"), c.Setting("message"),
                c.Setting("sudu"), c.Setting("Restart"), c.Setting("IsUsePhone"), c.Setting("IsUseLanbeDex") });
            Assert.Contains("保存成功!", c.Boxes);
        }

        [Fact]
        public void DownloadSettingsRefuseARestartOutsideOneToThirtySixHours()
        {
            c.BehindLogin();
            c.Ui(() =>
            {
                // The first save of 24 is in range and is stored. The second, 48, is refused with
                // a message box, so the stored value must still be 24.
                Control page = Page("ds");
                ((TextBox)ClientFixture.Get(page, "txtRestart")).Text = "24";
                ((Button)ClientFixture.Get(page, "btnSave")).PerformClick();
                ((TextBox)ClientFixture.Get(page, "txtRestart")).Text = "48";
                ((Button)ClientFixture.Get(page, "btnSave")).PerformClick();
                page.FindForm().Close();
            });
            c.Pump(300);
            Assert.Equal("24", c.Setting("Restart"));
            Assert.Contains("请输入正确的数字!", c.Boxes);
        }

        [Fact]
        public void DeleteSettingsSetTheVarietyExpiry()
        {
            c.BehindLogin();
            c.Ui(() =>
            {
                Control page = Page("dels");
                ((CheckBox)ClientFixture.Get(page, "chkDel")).Checked = true;
                ((NumericUpDown)ClientFixture.Get(page, "numMonth")).Value = 6;
                ((Button)ClientFixture.Get(page, "btnSave")).PerformClick();
                page.FindForm().Close();
            });
            c.Pump(300);
            // The checked delete box is stored as "1", and the month count is stored as entered.
            Assert.Equal("1", c.Setting("cheOk"));
            Assert.Equal("6", c.Setting("DeleteVariety"));
        }
    
        [Fact]
        public void TheScheduleOpenedFromDownloadSettingsSavesAnHourOfTheWeek()
        {
            c.BehindLogin();
            // ToString turns the column into text whatever its type, so later checks accept both
            // "1" and "True" as set.
            string before = ClientFixture.Sql("netclientdb", "select time3 from timetasknew where ID=0").ToString();
            try
            {
                c.Ui(() =>
                {
                    Control page = Page("ds");
                    Form settings = page.FindForm();
                    ((Button)ClientFixture.Get(page, "btnTime")).PerformClick();
                    Form schedule = ClientFixture.Open("TimeSpanSetNew");
                    ((CheckBox)ClientFixture.Get(schedule, "checkBox1")).Checked = false;
                    DataGridView grid = (DataGridView)ClientFixture.Get(schedule, "dataGridView1");
                    System.Data.DataTable t = (System.Data.DataTable)grid.DataSource;
                    // Flips the ID 0 row's time3 cell in the grid's bound table: a set value (1 or
                    // True) becomes 0, anything else becomes 1. Committing this must change the
                    // stored value.
                    t.Select("ID=0")[0]["time3"] = before == "1" || before == "True" ? 0 : 1;
                    ((Button)ClientFixture.Get(schedule, "btnCommit")).PerformClick();
                    // The host may already be disposed once the schedule commits, so it is closed
                    // only if still alive.
                    if (!settings.IsDisposed) settings.Close();
                });
                c.Pump(300);
                Assert.NotEqual(before, ClientFixture.Sql("netclientdb", "select time3 from timetasknew where ID=0").ToString());
                Assert.Contains("保存成功", c.Boxes);
            }
            finally
            {
                // Puts config.isAgency back to 1 along with the original time3 value, written as 1
                // or 0 from the text read at the start.
                ClientFixture.Sql("netclientdb", "update config set isAgency=1");
                ClientFixture.Sql("netclientdb", "update timetasknew set time3=@v where ID=0", new MySql.Data.MySqlClient.MySqlParameter("@v", before == "1" || before == "True" ? 1 : 0));
            }
        }

        [Fact]
        public void CafeInfoIsSavedWithTheRebootTimeAndTheWatchdogInstalled()
        {
            c.BehindLogin();
            // The build puts the watchdog beside FastMovieItem.exe; here the running exe is the test runner.
            string watchdog = System.IO.Path.Combine(Application.StartupPath, "FastMovieItemServers.exe");
            // Copies the watchdog from the sibling FastMovieItem output folder beside the runner's
            // base directory; the finally block deletes the copy.
            System.IO.File.Copy(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "..", "FastMovieItem", "FastMovieItemServers.exe"), watchdog, true);
            try
            {
                c.Ui(() =>
                {
                    Control page = Page("nbin");
                    ((TextBox)ClientFixture.Get(page, "txtName")).Text = "客户端网吧";
                    ((RichTextBox)ClientFixture.Get(page, "rtboxNetBar")).Text = "今日公告";
                    ((RadioButton)ClientFixture.Get(page, "rbtnRestart")).Checked = true;
                    ((TextBox)ClientFixture.Get(page, "txtTime")).Text = "04:30";
                    ((Button)ClientFixture.Get(page, "btnOK")).PerformClick();
                    page.FindForm().Close();
                });
                c.Pump(300);
                Assert.Contains("更新成功！", c.Boxes);
                // Name and abort are joined with '|' so one query checks both saved fields.
                Assert.Equal("客户端网吧|今日公告", ClientFixture.Sql("netclientdb", "select concat(Name,'|',abort) from information where ID=1"));
                // The reboot time is stored as the StartTime of the timetask row with config '2',
                // which cleanup deletes.
                Assert.Equal("04:30", ClientFixture.Sql("netclientdb", "select StartTime from timetask where config='2'"));
            }
            finally
            {
                System.IO.File.Delete(watchdog);
                ClientFixture.Sql("netclientdb", "update information set Name='',abort='' where ID=1");
                ClientFixture.Sql("netclientdb", "delete from timetask where config='2'");
            }
        }

        [Fact]
        public void ARuleAddedInTheDownloadRulesWindowIsStored()
        {
            c.BehindLogin();
            try
            {
                c.Ui(() =>
                {
                    Control page = Page("ds");
                    ((Button)ClientFixture.Get(page, "btnRule")).PerformClick();
                    Form rules = ClientFixture.Open("SetDownRule");
                    // The rule dialog is modal: its fields are filled from its own message loop.
                    Action fill = null;
                    fill = () =>
                    {
                        Form info = ClientFixture.Open("DownRuleInfo");
                        // Until the rule window is open and visible, the callback queues itself
                        // again, so it keeps polling from the message loop. Once the window is
                        // found, it fills in the actor and presses OK.
                        if (info == null || !info.Visible) { rules.BeginInvoke(fill); return; }
                        ((TextBox)ClientFixture.Get(info, "txtMoviePlayer")).Text = "客户端演员";
                        ((Button)ClientFixture.Get(info, "btnOK")).PerformClick();
                    };
                    // The callback is queued before the click, because the click opens the modal
                    // window and only its loop will run queued work.
                    rules.BeginInvoke(fill);
                    ClientFixture.Click(rules, "tsmiAdd");
                    rules.Close();
                    page.FindForm().Close();
                });
                c.Pump(300);
                Assert.Contains("保存成功", c.Boxes);
                // A rule added in this window is stored with IsAdd 0.
                Assert.Equal("0", ClientFixture.Sql("netclientdb", "select IsAdd from downloadrule where MoviePlayer='客户端演员'").ToString());
            }
            finally
            {
                ClientFixture.Sql("netclientdb", "delete from downloadrule where MoviePlayer='客户端演员'");
            }
        }

        [Fact]
        public void ARuleDeletedInTheDownloadRulesWindowMovesTheRulesAfterItUp()
        {
            c.BehindLogin();
            // Seeds two rules with RuleIDs 901 and 902, so deleting 901 must leave the second rule
            // renumbered to 901.
            ClientFixture.Sql("netclientdb", "insert into downloadrule(RuleID,MovieClassID,MovieAreaID,MovieAgeB,MovieAgeE,MoviePlayer,MovieLevel,IsAdd) values " +
                "(901,'','','','','客户端删规则1','1','0'),(902,'','','','','客户端删规则2','1','0')");
            try
            {
                c.Ui(() =>
                {
                    Control page = Page("ds");
                    ((Button)ClientFixture.Get(page, "btnRule")).PerformClick();
                    Form rules = ClientFixture.Open("SetDownRule");
                    DataGridView grid = (DataGridView)ClientFixture.Get(rules, "dgvRule");
                    // Clears the grid's default selection so the delete acts only on the 901 row.
                    grid.ClearSelection();
                    foreach (DataGridViewRow r in grid.Rows)
                        if (r.Cells["RuleID"].Value != null && r.Cells["RuleID"].Value.ToString() == "901") r.Selected = true;
                    ClientFixture.Click(rules, "tsmiDel");
                    rules.Close();
                    page.FindForm().Close();
                });
                Assert.Equal(0L, Convert.ToInt64(ClientFixture.Sql("netclientdb", "select count(*) from downloadrule where MoviePlayer='客户端删规则1'")));
                Assert.Equal("901", ClientFixture.Sql("netclientdb", "select RuleID from downloadrule where MoviePlayer='客户端删规则2'").ToString());
            }
            finally
            {
                ClientFixture.Sql("netclientdb", "delete from downloadrule where MoviePlayer like '客户端删规则%'");
            }
        }

        // Opens the missing episodes window from the page. The page's button for it is hidden (Visible = false in its
        // designer): its handler runs as a click would.
        static Form MissingEpisodes(Control page)
        {
            // The handler is invoked through reflection with a null sender, since the hidden
            // button cannot be clicked.
            page.GetType().GetMethod("btnAddPart_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(page, new object[] { null, EventArgs.Empty });
            return ClientFixture.Open("BuJiShu");
        }

        [Fact]
        public void TheMissingEpisodesWindowPutsASeriesWaitingEpisodeFirst()
        {
            c.BehindLogin();
            MySqlParameter m = new MySqlParameter("@m", "clientrun-m4");
            // The childmovie part and the downloadnew task share MovieID clientrun-m4, which makes
            // the task show up as a waiting episode of that series.
            ClientFixture.Sql("netclientdb", "insert into childmovie(MovieID,PartNumber,SavePath,FileID) values(@m,'1','x','clientrun-f4a')", m);
            ClientFixture.Sql("netclientdb", "insert into downloadnew(MovieID,MovieName,RealName,State,IfPause,MovieClassID,TaskJoinTime,FileID) values(@m,'客户端缺集剧','2',0,'',11,now(),'clientrun-f4b')",
                new MySqlParameter("@m", "clientrun-m4"));
            try
            {
                c.Ui(() =>
                {
                    Control page = Page("odb");
                    Form f = MissingEpisodes(page);
                    ((TextBox)ClientFixture.Get(f, "txtMovie")).Text = "客户端缺集剧";
                    ((Button)ClientFixture.Get(f, "button1")).PerformClick();
                    DataGridView list = (DataGridView)ClientFixture.Get(f, "dgvMovieList");
                    // Searching by the series name must put its task in the first row.
                    Assert.Equal("客户端缺集剧", list.Rows[0].Cells["MovieName"].Value);
                    list.Rows[0].Selected = true;
                    ((Button)ClientFixture.Get(f, "btnBuPian")).PerformClick();
                    f.Close();
                    page.FindForm().Close();
                });
                // Marking the row sets the task's IfPause to "6".
                Assert.Equal("6", ClientFixture.Sql("netclientdb", "select IfPause from downloadnew where FileID='clientrun-f4b'"));
            }
            finally
            {
                ClientFixture.Sql("netclientdb", "delete from childmovie where MovieID=@m", new MySqlParameter("@m", "clientrun-m4"));
                ClientFixture.Sql("netclientdb", "delete from downloadnew where MovieID=@m", new MySqlParameter("@m", "clientrun-m4"));
            }
        }

        // Fifteen waiting episodes of class 1 fill two pages of 14: marking the one on page 2 leaves one page, marking the
        // rest leaves none, and the window shows what is left each time.
        [Fact]
        public void TheMissingEpisodesWindowShowsTheLastPageLeftAfterMarking()
        {
            c.BehindLogin();
            // Fifteen tasks are seeded: 14 for clientrun-m5 and one for clientrun-m6. Each gets a
            // join time i + 2 minutes in the past, so the m6 task at i = 14 is 16 minutes back,
            // the oldest, and is the one btnXia finds on page 2.
            ClientFixture.Sql("netclientdb", "insert into childmovie(MovieID,PartNumber,SavePath,FileID) values('clientrun-m5','1','x',''),('clientrun-m6','1','x','')");
            for (int i = 0; i < 15; i++)
                ClientFixture.Sql("netclientdb", "insert into downloadnew(MovieID,MovieName,RealName,State,IfPause,MovieClassID,TaskJoinTime,FileID) values(@m,@n,@r,0,'',1,now() - interval @r minute,'')",
                    new MySqlParameter("@m", i < 14 ? "clientrun-m5" : "clientrun-m6"), new MySqlParameter("@n", i < 14 ? "客户端补集甲" : "客户端补集乙"), new MySqlParameter("@r", i + 2));
            // Counts the boxes shown so far, so the final check looks only at boxes raised by this
            // test.
            int boxes = c.Boxes.Count;
            try
            {
                c.Ui(() =>
                {
                    Control page = Page("odb");
                    Form f = MissingEpisodes(page);
                    DataGridView list = (DataGridView)ClientFixture.Get(f, "dgvMovieList");
                    ((Button)ClientFixture.Get(f, "btnXia")).PerformClick();
                    Assert.Equal("客户端补集乙", list.Rows[0].Cells["MovieName"].Value);
                    list.Rows[0].Selected = true;
                    ((Button)ClientFixture.Get(f, "btnBuPian")).PerformClick();
                    // After the page 2 row is marked, one page is left and the window shows its 14
                    // rows.
                    Assert.Equal(14, list.Rows.Count);
                    list.Rows[0].Selected = true;
                    ((Button)ClientFixture.Get(f, "btnBuPian")).PerformClick();
                    Assert.Equal(0, list.Rows.Count);
                    f.Close();
                    page.FindForm().Close();
                });
                // GetRange starts at the saved count and takes only the boxes added since.
                Assert.DoesNotContain("访问的页数没有数据", c.Boxes.GetRange(boxes, c.Boxes.Count - boxes));
            }
            finally
            {
                ClientFixture.Sql("netclientdb", "delete from childmovie where MovieID in ('clientrun-m5','clientrun-m6')");
                ClientFixture.Sql("netclientdb", "delete from downloadnew where MovieID in ('clientrun-m5','clientrun-m6')");
            }
        }
    }
}
