using System.Data;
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
            return MySqlHelper.ExecuteDataRow(ClientFixture.Net + "netclientdb", "select * from downloadnew where FileID=@f", new MySqlParameter("@f", ClientFixture.FileId));
        }

        // The tree node's click, as a user's.
        internal static void ClickNode(panelDownLoad panel, TreeNode node)
        {
            typeof(panelDownLoad).GetMethod("treeView1_NodeMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(panel, new object[] { ClientFixture.Get(panel, "treeView1"), new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
        }

        [Fact]
        public void AServerTaskIsFetchedAtStartListedAsWaitingThenStartedPausedAndDeletedFromTheToolbar()
        {
            c.BehindLogin();
            Assert.Equal(ClientFixture.MovieName, Task()["MovieName"]);
            // The download folders (DownPath's job, movieclass.Classpath) on drive Z, as DownPath.DownPath sets them.
            panelDownLoad._saveDirPath = new[] { "Z:\\" };
            c.Ui(() =>
            {
                panelDownLoad panel = (panelDownLoad)ClientFixture.Get(ClientFixture.Open("frmDownload"), "panelDownLoad1");
                TreeView tree = (TreeView)ClientFixture.Get(panel, "treeView1");
                ClickNode(panel, tree.Nodes[0].Nodes[1]);
                ListView lv = (ListView)ClientFixture.Get(panel, "lvMain");
                Assert.Equal(ClientFixture.MovieName + "\\", lv.Items[ClientFixture.FileId].Text);
                lv.Items[ClientFixture.FileId].Selected = true;
                ((ToolStripButton)ClientFixture.Get(panel, "tsbtnTaskStart")).PerformClick();
            });
            DataRow t = Task();
            Assert.Equal("1", t["State"].ToString());
            Assert.Equal("300000", t["MovieSize"].ToString());
            Assert.Equal("Z:\\dl\\" + ClientFixture.MovieName + "\\.rmvb", t["MovieUrl"]);
            string shown = c.Ui(() =>
            {
                panelDownLoad panel = (panelDownLoad)ClientFixture.Get(ClientFixture.Open("frmDownload"), "panelDownLoad1");
                ListViewItem item = ((ListView)ClientFixture.Get(panel, "lvMain")).Items[ClientFixture.FileId];
                item.Selected = true;
                ((ToolStripButton)ClientFixture.Get(panel, "tsbtnTaskPause")).PerformClick();
                return item.SubItems[1].Text;
            });
            Assert.Equal("暂停", shown);
            Assert.Equal("2", Task()["State"].ToString());
            bool listed = c.Ui(() =>
            {
                panelDownLoad panel = (panelDownLoad)ClientFixture.Get(ClientFixture.Open("frmDownload"), "panelDownLoad1");
                ListView lv = (ListView)ClientFixture.Get(panel, "lvMain");
                lv.Items[ClientFixture.FileId].Checked = true;
                ((ToolStripButton)ClientFixture.Get(panel, "tsbtnTaskDelete")).PerformClick();
                return lv.Items.ContainsKey(ClientFixture.FileId);
            });
            Assert.False(listed);
            Assert.Equal("3", Task()["State"].ToString());
            Assert.Contains("你确认只把选定的电影删除吗？", c.Boxes);
        }
    }
}
