/*
 * Exercises two windows reached from settingInfoNew pages: the class hiding window from the café
 * info page and the download paths window from the download settings schedule. Each test logs in
 * with c.BehindLogin(), drives the forms inside c.Ui and pumps messages. It then checks the
 * message boxes collected in c.Boxes and reads netclientdb back through ClientFixture.Sql. Every
 * change to movieclass, timetask, the registry path value, panelDownLoad._saveDirPath or the
 * created folder is undone in a finally block, because the other tests share the same database and
 * process.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Forms;
using FastMovieItem;
using MySql.Data.MySqlClient;
using Xunit;

namespace Tests.ClientRun
{
    // The windows that the café info page (网吧信息) opens.
    [Collection("ClientRun")]
    public class NetBarFormsTests
    {
        readonly ClientFixture c;
        public NetBarFormsTests(ClientFixture c) { this.c = c; }

        /// <summary>
        /// Opens the host on the "nbin" page, clicks the named button on that page (the first
        /// control in Panadd) and returns the form it opened, looked up by form name. Callers run
        /// it inside c.Ui.
        /// </summary>
        static Form OpenFromCafePage(string button, string form)
        {
            settingInfoNew s = new settingInfoNew("nbin");
            s.Show();
            ((Button)ClientFixture.Get(((Panel)ClientFixture.Get(s, "Panadd")).Controls[0], button)).PerformClick();
            return ClientFixture.Open(form);
        }

        [Fact]
        public void TheClassHidingWindowHidesAClassInATimeWindow()
        {
            c.BehindLogin();
            try
            {
                c.Ui(() =>
                {
                    Form f = OpenFromCafePage("btnHideClass", "TimeClassSet");
                    Assert.Equal("显示隐藏电影设置", f.Text);
                    ListBox shown = (ListBox)ClientFixture.Get(f, "lboxClass");
                    // Selecting a class in the shown list and pressing hide moves it to the hidden
                    // list, which the assertion below checks.
                    shown.SelectedItem = "纪录片";
                    ((Button)ClientFixture.Get(f, "buttHide")).PerformClick();
                    Assert.Contains("纪录片", ((ListBox)ClientFixture.Get(f, "lboxHideClass")).Items.Cast<object>());
                    ((TextBox)ClientFixture.Get(f, "startTime")).Text = "01:17";
                    ((TextBox)ClientFixture.Get(f, "endTime")).Text = "05:17";
                    ((Button)ClientFixture.Get(f, "buttAdd")).PerformClick();
                    ((Button)ClientFixture.Get(f, "buttOK")).PerformClick();
                    // Closes the host window left open by OpenFromCafePage.
                    ClientFixture.Open("settingInfoNew").Close();
                });
                c.Pump(300);
                Assert.Contains("设置成功！", c.Boxes);
                // ServerID 3 marks the class as hidden; the finally block and the next test treat
                // 10 as shown.
                Assert.Equal("3", ClientFixture.Sql("netclientdb", "select ServerID from movieclass where MovieClassName='纪录片'").ToString());
                // The time window is stored as a timetask row with config '0', keyed here by its
                // start time.
                Assert.Equal("05:17", ClientFixture.Sql("netclientdb", "select EndTime from timetask where config='0' and StartTime='01:17'"));
            }
            finally
            {
                // Resets every class to 10, not only the one this test hid.
                ClientFixture.Sql("netclientdb", "update movieclass set ServerID=10");
                ClientFixture.Sql("netclientdb", "delete from timetask where config='0' and StartTime='01:17'");
            }
        }

        // A class moved back to the shown list is shown at once; OK without a time window changes no class.
        [Fact]
        public void TheClassHidingWindowShowsAClassAgainAndKeepsTheOthersWithoutATimeWindow()
        {
            c.BehindLogin();
            // Seeds two hidden classes, so the test can show one and check that the other keeps
            // its value.
            ClientFixture.Sql("netclientdb", "update movieclass set ServerID=3 where MovieClassName in ('纪录片','微电影')");
            try
            {
                c.Ui(() =>
                {
                    Form f = OpenFromCafePage("btnHideClass", "TimeClassSet");
                    ((ListBox)ClientFixture.Get(f, "lboxHideClass")).SelectedItem = "纪录片";
                    ((Button)ClientFixture.Get(f, "buttView")).PerformClick();
                    ((Button)ClientFixture.Get(f, "buttOK")).PerformClick();
                    f.Close();
                    ClientFixture.Open("settingInfoNew").Close();
                });
                c.Pump(300);
                Assert.Contains("您还没有设置您的委托时间段！", c.Boxes);
                // group_concat joins each name with its ServerID in MovieClassID order. For
                // example, "纪录片10,微电影3" means the class moved back is shown (10) and the other is
                // still hidden (3).
                Assert.Equal("纪录片10,微电影3", ClientFixture.Sql("netclientdb",
                    "select group_concat(MovieClassName,ServerID order by MovieClassID) from movieclass where MovieClassName in ('纪录片','微电影')"));
            }
            finally
            {
                ClientFixture.Sql("netclientdb", "update movieclass set ServerID=10");
            }
        }

        // The download paths window, opened when the weekly schedule closes with no library folder set. This machine's
        // one drive is "/": the window lists it, and OK makes its 36 library folders, stores the path for every class (the
        // panel reads it back) and writes the café web server's nginx.conf under the install root.
        [Fact]
        public void TheDownloadPathsWindowSetsTheLibraryFolders()
        {
            c.BehindLogin();
            // Class 1's path is saved for the finally block, which writes it back to every class.
            object classpath = ClientFixture.Sql("netclientdb", "select Classpath from movieclass where MovieClassID=1");
            string[] saveDirs = panelDownLoad._saveDirPath;
            // Remembers whether the folder was already there, so cleanup deletes it only if this
            // test created it.
            bool existed = Directory.Exists("/LANBEDEX");
            // The install root is read from this registry value; pointing it at c.Dir makes
            // nginx.conf land under the fixture's folder.
            RegistryKey reg = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\lanbedex\path");
            object oldPath = reg.GetValue("path");
            reg.SetValue("path", c.Dir);
            try
            {
                // With no saved library folder, closing the weekly schedule hands over to the
                // DownPath window.
                panelDownLoad._saveDirPath = null;
                c.Ui(() =>
                {
                    settingInfoNew s = new settingInfoNew("ds");
                    s.Show();
                    ((Button)ClientFixture.Get(((Panel)ClientFixture.Get(s, "Panadd")).Controls[0], "btnTime")).PerformClick();
                    ((Button)ClientFixture.Get(ClientFixture.Open("TimeSpanSetNew"), "btnCancel")).PerformClick();
                    Form f = ClientFixture.Open("DownPath");
                    ListBox disks = (ListBox)ClientFixture.Get(f, "listBendi");
                    // "/" is the only drive entry on this machine, as the comment above notes.
                    disks.SelectedItem = "/";
                    ((Button)ClientFixture.Get(f, "butaddpath")).PerformClick();
                    ((Button)ClientFixture.Get(f, "butOK")).PerformClick();
                    f.Close();
                    // The host may already be gone after the schedule's hand-over, so it is closed
                    // only if still found.
                    if (ClientFixture.Open("settingInfoNew") != null) ClientFixture.Open("settingInfoNew").Close();
                    // Back to the download window, which the schedule's hand-over hid.
                    ClientFixture.Click(ClientFixture.Open("ReghtMenu"), "下载专区ToolStripMenuItem");
                });
                c.Pump(300);
                Assert.Contains("路径更新成功！", c.Boxes);
                // The C# literal is the text /\/LANBEDEX, which is the drive "/", a backslash,
                // then "/LANBEDEX".
                Assert.Equal("/\\/LANBEDEX", ClientFixture.Sql("netclientdb", "select Classpath from movieclass where MovieClassID=1"));
                // The panel's static array is read back directly, showing that the panel picked up
                // the new path.
                Assert.Equal(new[] { "/\\/LANBEDEX" }, panelDownLoad._saveDirPath);
                // Z is checked as one of the 36 library folders created under /LANBEDEX.
                Assert.True(Directory.Exists("/LANBEDEX/Z"));
                // nginx serves the library folder at the path the site's players put in their stream URLs
                string conf = Path.Combine(c.Dir, "nginx", "conf", "nginx.conf");
                Assert.Contains("location /LANBEDEX/ { alias /LANBEDEX/; }", File.ReadAllText(conf));
                // nginx -t tests the configuration without serving, -q hides non-error output, -p
                // sets the prefix to the install root and -c names the written file; exit code 0
                // means the file is valid.
                Process nginx = Process.Start(new ProcessStartInfo("nginx", "-t -q -p " + c.Dir + " -c " + conf) { UseShellExecute = false });
                nginx.WaitForExit();
                Assert.Equal(0, nginx.ExitCode);
            }
            finally
            {
                // Restores the static array because it outlives this test in the shared process.
                panelDownLoad._saveDirPath = saveDirs;
                // DeleteValue with false does not throw if the value is already missing.
                if (oldPath == null) reg.DeleteValue("path", false); else reg.SetValue("path", oldPath);
                // A parameter carries the saved value, which may be DBNull or contain backslashes.
                ClientFixture.Sql("netclientdb", "update movieclass set Classpath=@p", new MySqlParameter("@p", classpath));
                if (!existed && Directory.Exists("/LANBEDEX")) Directory.Delete("/LANBEDEX", true);
            }
        }
    }
}
