/*
 * Drives the client's download panel the way a user would, on the fixture's UI thread, and checks
 * the result in netclientdb. The first test follows the server task that the fixture seeded:
 * fetched at login, listed, then started, paused and deleted, with State going 1, 2 and 3. The
 * other tests insert their own waiting task with WaitingTask and remove it in finally. Controls
 * are reached by their private field names through ClientFixture.Get.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FastMovieItem;
using MySql.Data.MySqlClient;
using Xunit;

namespace Tests.ClientRun
{
    [Collection("ClientRun")]
    public class DownloadTests
    {
        readonly ClientFixture c;
        public DownloadTests(ClientFixture c) { this.c = c; }

        static DataRow Task()
        {
            // Only the first matching row is returned.
            return MySqlHelper.ExecuteDataRow(ClientFixture.Net + "netclientdb", "select * from downloadnew where FileID=@f", new MySqlParameter("@f", ClientFixture.FileId));
        }

        // The tree node's click, as a user's.
        internal static void ClickNode(panelDownLoad panel, TreeNode node)
        {
            // Calls the private NodeMouseClick handler directly with a left single click, because
            // setting the selected node alone would not run it.
            typeof(panelDownLoad).GetMethod("treeView1_NodeMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(panel, new object[] { ClientFixture.Get(panel, "treeView1"), new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
        }

        [Fact]
        public void AServerTaskIsFetchedAtStartListedAsWaitingThenStartedPausedAndDeletedFromTheToolbar()
        {
            c.BehindLogin();
            // Just after login the server task must already be in downloadnew under the same movie
            // name, so the fetch runs as part of BehindLogin.
            Assert.Equal(ClientFixture.MovieName, Task()["MovieName"]);
            // The download folders (DownPath's job, movieclass.Classpath) on drive Z, as DownPath.DownPath sets them.
            panelDownLoad._saveDirPath = new[] { "Z:\\" };
            c.Ui(() =>
            {
                panelDownLoad panel = (panelDownLoad)ClientFixture.Get(ClientFixture.Open("frmDownload"), "panelDownLoad1");
                TreeView tree = (TreeView)ClientFixture.Get(panel, "treeView1");
                // Nodes[0].Nodes[1] is the waiting list here, and the item is keyed by FileID.
                ClickNode(panel, tree.Nodes[0].Nodes[1]);
                ListView lv = (ListView)ClientFixture.Get(panel, "lvMain");
                // The listed text is the movie name followed by a backslash.
                Assert.Equal(ClientFixture.MovieName + "\\", lv.Items[ClientFixture.FileId].Text);
                lv.Items[ClientFixture.FileId].Selected = true;
                ((ToolStripButton)ClientFixture.Get(panel, "tsbtnTaskStart")).PerformClick();
            });
            DataRow t = Task();
            // MovieSize equals the 300000 bytes that the fixture's listener serves, and MovieUrl
            // sits under the Z:\dl\ DownPath from the rewritten config.
            Assert.Equal("1", t["State"].ToString());
            Assert.Equal("300000", t["MovieSize"].ToString());
            Assert.Equal("Z:\\dl\\" + ClientFixture.MovieName + "\\.rmvb", t["MovieUrl"]);
            string shown = c.Ui(() =>
            {
                panelDownLoad panel = (panelDownLoad)ClientFixture.Get(ClientFixture.Open("frmDownload"), "panelDownLoad1");
                ListViewItem item = ((ListView)ClientFixture.Get(panel, "lvMain")).Items[ClientFixture.FileId];
                item.Selected = true;
                ((ToolStripButton)ClientFixture.Get(panel, "tsbtnTaskPause")).PerformClick();
                // Column 1 is the status shown to the user; it is read before leaving the UI
                // thread.
                return item.SubItems[1].Text;
            });
            Assert.Equal("暂停", shown);
            Assert.Equal("2", Task()["State"].ToString());
            bool listed = c.Ui(() =>
            {
                panelDownLoad panel = (panelDownLoad)ClientFixture.Get(ClientFixture.Open("frmDownload"), "panelDownLoad1");
                ListView lv = (ListView)ClientFixture.Get(panel, "lvMain");
                // Delete works on checked items, not selected ones; the fixture answers its
                // confirmation box with OK.
                lv.Items[ClientFixture.FileId].Checked = true;
                ((ToolStripButton)ClientFixture.Get(panel, "tsbtnTaskDelete")).PerformClick();
                return lv.Items.ContainsKey(ClientFixture.FileId);
            });
            Assert.False(listed);
            Assert.Equal("3", Task()["State"].ToString());
            Assert.Contains("你确认只把选定的电影删除吗？", c.Boxes);
        }

        // A waiting task of the test's own (downloadnew with its downloadext level), removed by the returned action.
        static System.Action WaitingTask(string movieId, string name)
        {
            // Inserts a task with State 0, FileID equal to MovieID and level 'C', plus a
            // downloadext row with level '5' and NotDownload 0.
            MySqlParameter[] p = { new MySqlParameter("@m", movieId), new MySqlParameter("@n", name) };
            ClientFixture.Sql("netclientdb", "insert into downloadnew(MovieID,MovieName,RealName,State,IfPause,mh,MovieClassID,MovieAreaID,TaskJoinTime,FileID,MovieLevel)"
                + " values(@m,@n,'',0,'','0',1,2,now(),@m,'C')", p);
            ClientFixture.Sql("netclientdb", "insert into downloadext(MovieID,MovieLevel,NotDownload) values(@m,'5',0)", new MySqlParameter("@m", movieId));
            // Deletes both rows by MovieID; each test calls it in finally.
            return () =>
            {
                ClientFixture.Sql("netclientdb", "delete from downloadnew where MovieID=@m", new MySqlParameter("@m", movieId));
                ClientFixture.Sql("netclientdb", "delete from downloadext where MovieID=@m", new MySqlParameter("@m", movieId));
            };
        }

        [Fact]
        public void TheSearchFindsAWaitingTaskAndPutsItFirst()
        {
            c.BehindLogin();
            System.Action clean = WaitingTask("clientrun-m5", "客户端搜索片");
            try
            {
                c.Ui(() =>
                {
                    panelDownLoad panel = (panelDownLoad)ClientFixture.Get(ClientFixture.Open("frmDownload"), "panelDownLoad1");
                    ComboBox search = (ComboBox)ClientFixture.Get(panel, "cmbSearch");
                    // Part of the inserted name, so the search has to match on a substring.
                    search.Text = "客户端搜索";
                    ((Button)ClientFixture.Get(panel, "tbAdd")).PerformClick();
                    // The user's pick from the list the search opens (Mono's list picks its first item as it opens).
                    search.DroppedDown = false;
                    if (search.Items.Count > 0) search.SelectedIndex = 0;
                });
                Assert.Contains("搜索完毕!请在左边的下拉列表选择要优先下载的电影", c.Boxes);
                // The fixture answers this question with Yes, which makes the task first.
                Assert.Contains("你确定要优先下载'客户端搜索片'吗?", c.Boxes);
                // Putting the task first sets its level to 'G' in downloadnew and to '1' in
                // downloadext.
                Assert.Equal("G", ClientFixture.Sql("netclientdb", "select MovieLevel from downloadnew where MovieID='clientrun-m5'"));
                Assert.Equal("1", ClientFixture.Sql("netclientdb", "select MovieLevel from downloadext where MovieID='clientrun-m5'"));
            }
            finally
            {
                clean();
            }
        }

        [Fact]
        public void TheListMenuSetsATaskNeverToDownloadAndAddsItBackToTheWaitingList()
        {
            c.BehindLogin();
            System.Action clean = WaitingTask("clientrun-m6", "客户端菜单片");
            try
            {
                c.Ui(() =>
                {
                    panelDownLoad panel = (panelDownLoad)ClientFixture.Get(ClientFixture.Open("frmDownload"), "panelDownLoad1");
                    TreeView tree = (TreeView)ClientFixture.Get(panel, "treeView1");
                    ListView lv = (ListView)ClientFixture.Get(panel, "lvMain");
                    ClickNode(panel, tree.Nodes[0].Nodes[1]);
                    // The menu acts on checked items.
                    lv.Items["clientrun-m6"].Checked = true;
                    ClientFixture.Click(panel, "tsmiNotDown");
                    Assert.False(lv.Items.ContainsKey("clientrun-m6"));
                    // Nodes[0].Nodes[5] is the never-download list; there the item is found by its
                    // Tag and not by its key.
                    ClickNode(panel, tree.Nodes[0].Nodes[5]);
                    lv.Items.Cast<ListViewItem>().First(i => "clientrun-m6".Equals(i.Tag)).Selected = true;
                    ClientFixture.Click(panel, "tsmibtnADD");
                    ClickNode(panel, tree.Nodes[0].Nodes[1]);
                    // Back in the waiting list, the task is keyed by its id again.
                    Assert.True(lv.Items.ContainsKey("clientrun-m6"));
                });
                Assert.Contains("你确认要把选定的设置为永不下载吗？", c.Boxes);
                // Adding the task back resets NotDownload to 0.
                Assert.Equal("0", ClientFixture.Sql("netclientdb", "select NotDownload from downloadext where MovieID='clientrun-m6'").ToString());
            }
            finally
            {
                clean();
            }
        }
    }
}
