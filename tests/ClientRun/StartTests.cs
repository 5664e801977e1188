/*
 * Checks client start-up: a refused login leaves only the login form open, and after
 * c.BehindLogin() the tray form owns a visible download window whose panel shows the expected
 * tree.
 */
using System.Windows.Forms;
using FastMovieItem;
using Xunit;

namespace Tests.ClientRun
{
    [Collection("ClientRun")]
    public class StartTests
    {
        readonly ClientFixture c;
        public StartTests(ClientFixture c) { this.c = c; }

        [Fact]
        public void LoginShowsTheServersRefusalAndOpensNothing()
        {
            string info = c.Ui(() =>
            {
                // Counts open forms before the login attempt, so the count check below shows that
                // the refusal opened no other form.
                int forms = Application.OpenForms.Count;
                Form1 login = new Form1();
                login.Show();
                ((TextBox)ClientFixture.Get(login, "txtName")).Text = "clientrun-nobody";
                ((TextBox)ClientFixture.Get(login, "txtPwd")).Text = "x";
                ((Button)ClientFixture.Get(login, "btnLogin")).PerformClick();
                // The refusal text is read from the login form's label, so the test needs no
                // message box.
                string text = ((Label)ClientFixture.Get(login, "lblInfo")).Text;
                Assert.True(login.Visible);
                Assert.Equal(forms + 1, Application.OpenForms.Count);
                Assert.Equal("Login", login.Name);
                Assert.Equal("迅捷缓存下载", login.Text);
                login.Close();
                return text;
            });
            Assert.Equal("用户名或密码错误,或本机不是此帐号绑定的电脑!", info);
        }
    
        [Fact]
        public void BehindTheLoginTheTrayFormShowsTheDownloadWindowWithItsTree()
        {
            ReghtMenu rm = c.BehindLogin();
            // Gives the download window and its tree time to load before they are inspected.
            c.Pump(2000);
            c.Ui(() =>
            {
                Form down = ClientFixture.Open("frmDownload");
                Assert.True(down.Visible);
                // The tray form owns the download window, and its panel keeps a reference to the
                // same tray form in _frmRM.
                Assert.Same(rm, down.Owner);
                // The login form can still be found by its name after a successful login.
                Assert.NotNull(ClientFixture.Open("Login"));
                panelDownLoad panel = (panelDownLoad)ClientFixture.Get(down, "panelDownLoad1");
                Assert.Same(rm, ClientFixture.Get(panel, "_frmRM"));
                TreeView tree = (TreeView)ClientFixture.Get(panel, "treeView1");
                Assert.Equal(new[] { "迅捷影视", "手机资源" }, new[] { tree.Nodes[0].Text, tree.Nodes[1].Text });
            });
        }
    }
}
