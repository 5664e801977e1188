using System.Windows.Forms;
using FastMovieItem;
using Xunit;

namespace Tests.ClientRun
{
    [Collection("ClientRun")]
    public class SettingsTests
    {
        readonly ClientFixture c;
        public SettingsTests(ClientFixture c) { this.c = c; }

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
            Assert.Equal("1", c.Setting("cheOk"));
            Assert.Equal("6", c.Setting("DeleteVariety"));
        }
    }
}
