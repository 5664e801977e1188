/*
 * Tests the download client's finish path from start to end, using the shared ClientFixture. The
 * first test seeds server and library rows, then calls UpdateTick to pull a task into downloadnew.
 * It starts that task through the panel's buttons, with a download folder set only around the
 * click, checks the peer details dialog, waits for State 4 and reads back the library rows and the
 * saved file. The second test puts a hand-built finished table into the panel and calls the
 * private ShareTorrent. The third calls OperDB.IntoChilldMovie directly, and Clean clears the
 * fixed ids before and after.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FastMovieItem;
using MySql.Data.MySqlClient;
using Xunit;

namespace Tests.ClientRun
{
    /// <summary>
    /// Membership in the ClientRun xUnit collection shares ClientFixture with the other classes in
    /// that collection and keeps these tests from running in parallel with them.
    /// </summary>
    [Collection("ClientRun")]
    public class FinishTests
    {
        readonly ClientFixture c;
        public FinishTests(ClientFixture c) { this.c = c; }

        /// <summary>
        /// The ids are fixed rather than random, so Clean at the start of a test also removes rows
        /// that an interrupted earlier run left behind.
        /// </summary>
        const string MovieId = "clientrun-m2", FileId = "clientrun-f2", OldMovieId = "clientrun-m3";

        /// <summary>
        /// Deletes the task, the server movieinfo row and the client rows for MovieId, plus the
        /// library movie OldMovieId, so each test starts from and leaves none of them.
        /// </summary>
        static void Clean()
        {
            MySqlParameter m = new MySqlParameter("@m", MovieId);
            ClientFixture.Sql("taskd", "delete from newdownloadtask where MovieID=@m", m);
            ClientFixture.Sql("netclientdb", "delete from movie where MovieID=@m", new MySqlParameter("@m", OldMovieId));
            ClientFixture.Sql("moviedbd", "delete from movieinfo where Id=@m", new MySqlParameter("@m", MovieId));
            // The same MovieID filter is applied to each of these client tables in turn, with a
            // fresh parameter per statement.
            foreach (string table in new[] { "downloadnew", "downloadext", "movie", "childmovie" })
                ClientFixture.Sql("netclientdb", "delete from " + table + " where MovieID=@m", new MySqlParameter("@m", MovieId));
        }

        // On this machine the one local drive is "/": the download folder and the library folder (movieclass.Classpath,
        // as DownPath writes it) are absolute paths, whose backslashes MONO_IOMAP maps. Such a download folder counts as
        // outside the library's drives, where a start needs a library movie that may be deleted for room.
        [Fact]
        public void AServerTaskIsDownloadedFromItsHttpSourceWithItsPeersShownAndFinishedIntoTheLibrary()
        {
            c.BehindLogin();
            // sDownPath is a private instance field, so reflection is the only way the test can
            // set it before a start and put it back afterwards.
            FieldInfo downPath = typeof(panelDownLoad).GetField("sDownPath", BindingFlags.NonPublic | BindingFlags.Instance);
            // The static save folder list is swapped for the test's own folder below, so the
            // original is kept here and restored in finally.
            string[] saveDirs = panelDownLoad._saveDirPath;
            // The panel is fetched inside Ui, because Windows Forms controls are touched on the
            // thread that created them.
            panelDownLoad panel = c.Ui(() => (panelDownLoad)ClientFixture.Get(ClientFixture.Open("frmDownload"), "panelDownLoad1"));
            string oldDownPath = (string)downPath.GetValue(panel);
            Clean();
            try
            {
                // Gives the library a movie other than the one being downloaded, which a start
                // from a download folder outside the library's drives requires.
                ClientFixture.Sql("netclientdb", "insert into movie(MovieID,MovieName,MovieClassID,IsDelete,ClassicFilms,HitCount) values(@m,'客户端旧片',1,0,0,0)", new MySqlParameter("@m", OldMovieId));
                // The server's information on the movie, which the finish copies into the library.
                ClientFixture.Sql("moviedbd", "insert into movieinfo(Id,MovieName,MovieClassID,MovieClassID1,MovieAreaID,MovieLanguageID,MovieSize,MovieAge,MovieDirector,UploadUserID,TagsTime)"
                    + " values(@m,'客户端完成片',1,1,2,1,1,2009,'导演甲','1',now())", new MySqlParameter("@m", MovieId));
                // No start while the task comes in (an empty download folder stops every start).
                downPath.SetValue(panel, "");
                // FileUrl is encrypted with the client's own sKey and sLV resources, the same pair
                // used later to decrypt SavePath. The torrent is built from ClientFixture.Movie,
                // so the finished file can be compared byte for byte.
                ClientFixture.Sql("taskd", "insert into newdownloadtask(MovieID,MovieName,MovieClassID,Torrent,FileUrl,TaskJoinTime,FileID,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID,D,W)"
                    + " values(@m,'客户端完成片',1,@t,@u,now(),@f,'','rmvb','A',2009,'',2,1,1)", new MySqlParameter("@m", MovieId),
                    new MySqlParameter("@t", ClientFixture.Torrent("finish.rmvb", ClientFixture.Movie)),
                    new MySqlParameter("@u", panelDownLoad.Encrypt("http://127.0.0.1:9887/slow-finish.rmvb", ClientFixture.Resource("sKey"), ClientFixture.Resource("sLV"))),
                    new MySqlParameter("@f", FileId));
                // UpdateTick makes the client poll now instead of on its timer, and the wait then
                // expects exactly one downloadnew row for FileId.
                c.UpdateTick();
                Assert.True(c.WaitFor(() => ClientFixture.Sql("netclientdb", "select count(*) from downloadnew where FileID=@f", new MySqlParameter("@f", FileId)).ToString() == "1", 20));
                c.Ui(() =>
                {
                    // Within one UI call the library is pointed at c.Dir\LANBEDEX and the download
                    // folder at c.Dir\dl\, start is clicked, and the folder is emptied again, so
                    // only this click can start a download.
                    panelDownLoad._saveDirPath = new[] { c.Dir + "\\LANBEDEX" };
                    downPath.SetValue(panel, c.Dir + "\\dl\\");
                    TreeView tree = (TreeView)ClientFixture.Get(panel, "treeView1");
                    DownloadTests.ClickNode(panel, tree.Nodes[0].Nodes[1]);
                    ListView lv = (ListView)ClientFixture.Get(panel, "lvMain");
                    // The list rows are keyed by FileID, and the start button acts on the selected
                    // row.
                    lv.Items[FileId].Selected = true;
                    ((ToolStripButton)ClientFixture.Get(panel, "tsbtnTaskStart")).PerformClick();
                    downPath.SetValue(panel, "");
                });
                // While it runs, the toolbar's details button shows its downloader's peers (the stand-in engine has none).
                Assert.True(c.WaitFor(() => ((ListView)ClientFixture.Get(panel, "lvMain")).Items[FileId].SubItems[7].Text != "", 10));
                // Single throws unless exactly one ShowInfo form is open, so the click must open
                // the dialog once. The peer count is read from its list view after Close.
                int peers = c.Ui(() =>
                {
                    ClientFixture.Click(panel, "toolStripLabel1");
                    Form info = Application.OpenForms.OfType<ShowInfo>().Single();
                    Assert.Equal("显示详细信息", info.Text);
                    info.Close();
                    return ((ListView)ClientFixture.Get(info, "listView1")).Items.Count;
                });
                Assert.Equal(0, peers);
                // State 4 is the value the test treats as finished; the wait allows 30 in
                // WaitFor's unit.
                Assert.True(c.WaitFor(() => ClientFixture.Sql("netclientdb", "select State from downloadnew where FileID=@f", new MySqlParameter("@f", FileId)).ToString() == "4", 30));
                // The finish copies the seeded movieinfo name and director into the client's movie
                // table.
                DataRow movie = MySqlHelper.ExecuteDataRow(ClientFixture.Net + "netclientdb", "select * from movie where MovieID=@m", new MySqlParameter("@m", MovieId));
                Assert.Equal("客户端完成片", movie["MovieName"]);
                Assert.Equal("导演甲", movie["MovieDirector"]);
                string saved = ClientFixture.Sql("netclientdb", "select SavePath from childmovie where MovieID=@m and FileID=@f",
                    new MySqlParameter("@m", MovieId), new MySqlParameter("@f", FileId)).ToString();
                // SavePath is stored encrypted, and decrypting it gives a backslash path that must
                // lie under the swapped save folder.
                string file = panelDownLoad.Decrypt(saved, ClientFixture.Resource("sKey"), ClientFixture.Resource("sLV"));
                Assert.StartsWith(c.Dir + "\\LANBEDEX\\", file);
                // Backslashes become slashes to read the file here, and its bytes must equal the
                // fixture movie that the torrent was built from.
                Assert.True(ClientFixture.Movie.SequenceEqual(File.ReadAllBytes(file.Replace('\\', '/'))));
            }
            finally
            {
                // The finally block restores the panel field and the static list even when an
                // assert fails, then clears the rows.
                downPath.SetValue(panel, oldDownPath);
                panelDownLoad._saveDirPath = saveDirs;
                Clean();
            }
        }

        // Two finished rows that hold the same torrent share its hash once, on the first row.
        [Fact]
        public void AFinishedTorrentHeldByTwoRowsIsSharedOnce()
        {
            c.BehindLogin();
            // Share.log is read from the client's startup folder, where ShareTorrent writes it.
            string file = Path.Combine(c.Dir, "shared.rmvb"), log = Path.Combine(Application.StartupPath, "Share.log");
            File.WriteAllBytes(file, ClientFixture.Movie);
            panelDownLoad panel = c.Ui(() => (panelDownLoad)ClientFixture.Get(ClientFixture.Open("frmDownload"), "panelDownLoad1"));
            // The finished table has string columns and a byte[] torrent column. Both rows carry
            // the same encrypted url and torrent and differ only in FileID.
            DataTable finished = new DataTable();
            foreach (string column in new[] { "MovieUrl", "FileID", "MovieName", "RealName", "SHA1" })
                finished.Columns.Add(column);
            finished.Columns.Add("torrent", typeof(byte[]));
            string url = panelDownLoad.Encrypt(file, ClientFixture.Resource("sKey"), ClientFixture.Resource("sLV"));
            byte[] torrent = ClientFixture.Torrent("shared.rmvb", ClientFixture.Movie);
            finished.Rows.Add(url, "f1", "甲", "", "", torrent);
            finished.Rows.Add(url, "f2", "甲", "", "", torrent);
            string shared = c.Ui(() =>
            {
                // The panel's own dtFinish is put back right after the call. The log is deleted
                // first, so the text read back holds only this run's lines.
                DataTable old = panel.dtFinish;
                panel.dtFinish = finished;
                File.Delete(log);
                // ShareTorrent is private and takes no arguments, so it is invoked by reflection
                // on this panel.
                typeof(panelDownLoad).GetMethod("ShareTorrent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, null);
                panel.dtFinish = old;
                return File.ReadAllText(log);
            });
            // The log reports a count of 1 before Share结束, matching one share for the two rows.
            Assert.Contains(" 1 Share结束", shared);
            // Only the first row gets a SHA1; the second keeps its empty value.
            Assert.NotEqual("", finished.Rows[0]["SHA1"]);
            Assert.Equal("", finished.Rows[1]["SHA1"]);
        }

        // A finished episode whose part the library holds under another spelling ("01" for "1") takes over that row, as
        // the row's old file is deleted.
        [Fact]
        public void AFinishedEpisodeTakesOverItsPartStoredUnderAnotherSpelling()
        {
            // Both paths use backslashes the way the library stores them, and file access replaces
            // the backslashes with slashes.
            string old = c.Dir + "\\old\\01.rmvb", saved = c.Dir + "\\LANBEDEX\\01.rmvb";
            Directory.CreateDirectory(Path.Combine(c.Dir, "old"));
            File.WriteAllBytes(old.Replace('\\', '/'), new byte[1]);
            // PartNumber "01" is space-padded to 80 characters with an empty FileID, so the row
            // differs from the new part "1" only in spelling.
            ClientFixture.Sql("netclientdb", "insert into childmovie(MovieID,PartNumber,SavePath,FileID) values(@m,@p,@s,'')",
                new MySqlParameter("@m", MovieId), new MySqlParameter("@p", "01".PadLeft(80, ' ')), new MySqlParameter("@s", old));
            try
            {
                // OperDB is looked up in the client assembly, and IntoChilldMovie is invoked as a
                // static method with the movie id, the new path, the file id and part "1".
                ClientFixture.Client.GetType("FastMovieItem.OperDB").GetMethod("IntoChilldMovie").Invoke(null, new object[] { MovieId, saved, FileId, "1" });
                // group_concat over all of the movie's rows equals saved alone only if the old row
                // was overwritten and no second row was added.
                Assert.Equal(saved, ClientFixture.Sql("netclientdb", "select group_concat(SavePath) from childmovie where MovieID=@m", new MySqlParameter("@m", MovieId)));
            }
            finally
            {
                Clean();
            }
        }
    }
}
