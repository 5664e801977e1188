/*
 * Drives the tray menu of a logged-in client and checks which windows its items open. Both tests
 * start from c.BehindLogin(), which returns the ReghtMenu whose items are clicked by name. Form
 * work runs inside c.Ui, and c.Pump gives the client time between steps. The first test walks
 * seven settings items that all open the same settingInfoNew host with a different page, then uses
 * its return label to get back to frmDownload. The second checks the about window, then reads the
 * account popup with a timer that runs alongside the click.
 */
using System;
using System.Windows.Forms;
using FastMovieItem;
using Xunit;

namespace Tests.ClientRun
{
    /// <summary>
    /// Being in the ClientRun collection gives these tests the shared ClientFixture and keeps xUnit
    /// from running them in parallel with the other ClientRun classes, which act on the same open
    /// forms and databases.
    /// </summary>
    [Collection("ClientRun")]
    public class MenuTests
    {
        readonly ClientFixture c;
        public MenuTests(ClientFixture c) { this.c = c; }

        [Fact]
        public void TraySettingsItemsOpenTheirPageAndReturnGoesBackToTheDownloadWindow()
        {
            ReghtMenu rm = c.BehindLogin();
            // Each pair is a tray item name and the page type the host must show for it in Panadd.
            Tuple<string, Type>[] items =
            {
                Tuple.Create("tsmiNetBarInfo", typeof(NetBarInfoNew)), Tuple.Create("tsmiWebSet", typeof(NetBarWebSettingNew)),
                Tuple.Create("tsmiDownSet", typeof(DownloadSetting)), Tuple.Create("tsmiDelSet", typeof(DelSetting)),
                Tuple.Create("tsmiImport", typeof(importMovieInfo)), Tuple.Create("tsmiOperDB", typeof(OperateDataBase)),
                Tuple.Create("tsmiModifyMovie", typeof(ModifyMovie))
            };
            foreach (Tuple<string, Type> item in items)
            {
                c.Ui(() => ClientFixture.Click(rm, item.Item1));
                // Gives the host window time to appear before it is looked up by name.
                c.Pump(300);
                c.Ui(() =>
                {
                    Form s = ClientFixture.Open("settingInfoNew");
                    Assert.True(s.Visible);
                    // The chosen page is the first control in the host's Panadd panel, so a wrong
                    // item shows up as a type mismatch here.
                    Assert.IsType(item.Item2, ((Panel)ClientFixture.Get(s, "Panadd")).Controls[0]);
                    // While the settings host is shown, the download window stays hidden.
                    Assert.False(ClientFixture.Open("frmDownload").Visible);
                    ((Label)ClientFixture.Get(s, "labReturn")).GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(ClientFixture.Get(s, "labReturn"), new object[] { EventArgs.Empty });
                    // Invoking the return label's protected OnClick raises its Click handler as a
                    // real click would; the host must then be closed, so every pass of the loop
                    // starts again from a visible frmDownload.
                    Assert.Null(ClientFixture.Open("settingInfoNew"));
                    Assert.True(ClientFixture.Open("frmDownload").Visible);
                });
            }
        }

        [Fact]
        public void TrayAboutAndAccountItemsShowTheirWindows()
        {
            ReghtMenu rm = c.BehindLogin();
            c.Ui(() => ClientFixture.Click(rm, "关于我们ToolStripMenuItem"));
            c.Ui(() =>
            {
                Form about = ClientFixture.Open("AboutDialog");
                Assert.Equal("关于我们", about.Text);
                about.Close();
                Assert.False(ClientFixture.Open("frmDownload").Visible);
                // The download item is what brings frmDownload back after the about window;
                // closing the about window alone leaves it hidden.
                ClientFixture.Click(rm, "下载专区ToolStripMenuItem");
                Assert.True(ClientFixture.Open("frmDownload").Visible);
            });
            // Seeds the account that the popup reports; 1.5 is the downloadnumbt that reappears as
            // "1.5G" in the expected text.
            ClientFixture.Sql("moviedb", "insert into user(Name, downloadnumbt) values('clientrun-user', 1.5)");
            string msg = null;
            // First tick after 1000 ms, then every 500 ms. Each tick looks for a PopForm whose Msg
            // label names the seeded user, keeps its text once (the msg == null check), and closes
            // the popup.
            System.Threading.Timer t = new System.Threading.Timer(_ => c.Ui(() =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f is PopForm && msg == null && ((Label)ClientFixture.Get(f, "Msg")).Text.Contains("clientrun-user"))
                    {
                        msg = ((Label)ClientFixture.Get(f, "Msg")).Text;
                        f.Close();
                        break;
                    }
            }), null, 1000, 500);
            try
            {
                c.Ui(() => ClientFixture.Click(rm, "账户信息ToolStripMenuItem"));
            }
            finally
            {
                // Runs even if the click throws, so no timer keeps firing into later tests and the
                // seeded user is removed.
                t.Dispose();
                ClientFixture.Sql("moviedb", "delete from user where Name='clientrun-user'");
            }
            // The expected value is the label's exact text, including its embedded newline and
            // indentation.
            Assert.Equal("提示信息：您的帐号为:clientrun-user\n        使用天数还剩下 30 天\n        今日已经下载1.5G", msg);
        }
    }
}
