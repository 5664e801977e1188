using System.Linq;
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
                    shown.SelectedItem = "纪录片";
                    ((Button)ClientFixture.Get(f, "buttHide")).PerformClick();
                    Assert.Contains("纪录片", ((ListBox)ClientFixture.Get(f, "lboxHideClass")).Items.Cast<object>());
                    ((TextBox)ClientFixture.Get(f, "startTime")).Text = "01:17";
                    ((TextBox)ClientFixture.Get(f, "endTime")).Text = "05:17";
                    ((Button)ClientFixture.Get(f, "buttAdd")).PerformClick();
                    ((Button)ClientFixture.Get(f, "buttOK")).PerformClick();
                    ClientFixture.Open("settingInfoNew").Close();
                });
                c.Pump(300);
                Assert.Contains("设置成功！", c.Boxes);
                Assert.Equal("3", ClientFixture.Sql("netclientdb", "select ServerID from movieclass where MovieClassName='纪录片'").ToString());
                Assert.Equal("05:17", ClientFixture.Sql("netclientdb", "select EndTime from timetask where config='0' and StartTime='01:17'"));
            }
            finally
            {
                ClientFixture.Sql("netclientdb", "update movieclass set ServerID=10");
                ClientFixture.Sql("netclientdb", "delete from timetask where config='0' and StartTime='01:17'");
            }
        }
    }
}
