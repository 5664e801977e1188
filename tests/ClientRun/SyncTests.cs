/*
 * Integration tests that seed rows into the server databases (moviedbd, taskd), make the client
 * run its hourly update or its start repair pass, and then check what arrived in the client's
 * netclientdb. Every test works through the shared ClientFixture. Because the client writes on its
 * own schedule, results are polled with WaitFor rather than read once. Each test removes its rows
 * from every database it touched in a finally block, so reruns and the other tests start from the
 * same data. The repair-pass tests open the download panel through the fixture and call its
 * private ReOperDB by reflection on a separate thread.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using FastMovieItem;
using MySql.Data.MySqlClient;
using Xunit;

namespace Tests.ClientRun
{
    /// <summary>
    /// Tests in one xUnit collection share a single ClientFixture instance and do not run in
    /// parallel with each other, so their writes to the same databases and registry value don't
    /// interleave.
    /// </summary>
    [Collection("ClientRun")]
    public class SyncTests
    {
        readonly ClientFixture c;
        /// <summary>
        /// xUnit passes in the collection's fixture, and every test reaches it through c.
        /// </summary>
        public SyncTests(ClientFixture c) { this.c = c; }

        [Fact]
        public void TheHourlyUpdateBringsTheServersPlayUrls()
        {
            c.BehindLogin();
            MySqlParameter m = new MySqlParameter("@m", ClientFixture.MovieId);
            // Seeds the server's play URL for episode '1' of the fixture's movie; the same
            // parameter object m is passed again to the later update.
            ClientFixture.Sql("moviedbd", "insert into videoplayurllist(movieid,episode,videoUrl,videoPlayUrl,updateTime,webSite,videoPlayUrl_,tagstime) values(@m,'1','http://v.example/1','http://v.example/p1',now(),'clientrun','',now())", m);
            try
            {
                // The first run must copy the row into netclientdb; the poll compares the scalar
                // as a string, so while the row is missing (null) it keeps waiting until WaitFor
                // gives up at 20.
                c.UpdateTick();
                Assert.True(c.WaitFor(() => ClientFixture.Sql("netclientdb", "select videoPlayUrl from videoplayurllist where movieid=@m and episode='1'",
                    new MySqlParameter("@m", ClientFixture.MovieId)) as string == "http://v.example/p1", 20));
                // a later change on the server replaces the episode's row on the next run
                ClientFixture.Sql("moviedbd", "update videoplayurllist set videoPlayUrl='http://v.example/p2',updateTime=now() + interval 1 minute where movieid=@m", m);
                // The update pushes updateTime a minute ahead, so it is later than anything the
                // first run stored.
                c.UpdateTick();
                // group_concat joins every row of the episode: if the second run added a row
                // beside the old one instead of replacing it, the result would hold both URLs and
                // the comparison would fail.
                Assert.True(c.WaitFor(() => ClientFixture.Sql("netclientdb", "select group_concat(videoPlayUrl) from videoplayurllist where movieid=@m and episode='1'",
                    new MySqlParameter("@m", ClientFixture.MovieId)) as string == "http://v.example/p2", 20));
            }
            finally
            {
                // Cleanup runs even when an assertion fails, removing the fixture movie's play-URL
                // rows from both the server and the client tables.
                ClientFixture.Sql("moviedbd", "delete from videoplayurllist where movieid=@m", new MySqlParameter("@m", ClientFixture.MovieId));
                ClientFixture.Sql("netclientdb", "delete from videoplayurllist where movieid=@m", new MySqlParameter("@m", ClientFixture.MovieId));
            }
        }
    
        [Fact]
        public void TheHourlyUpdateBringsTheServersTagsOfALibraryMovie()
        {
            c.BehindLogin();
            MySqlParameter[] p = { new MySqlParameter("@id", "clientrun-tags-1") };
            // The client's copy starts with empty Tags and a TagsTime a day old, so the server's
            // row, stamped now(), is the newer one.
            ClientFixture.Sql("netclientdb", "insert into movie(MovieID,MovieName,MovieClassID,Tags,TagsTime,IsUpdateTags,MovieRecommendLevel,IsDelete) values(@id,'客户端标签片',1,'',now() - interval 1 day,0,0,0)", p);
            ClientFixture.Sql("moviedbd", "insert into movieinfo(Id,MovieName,Tags,TagsTime,MovieRecommendLevel) values(@id,'客户端标签片','动作;经典',now(),5)", new MySqlParameter("@id", "clientrun-tags-1"));
            try
            {
                c.UpdateTick();
                // Tags and level are joined with '/', so one comparison checks that both the
                // server's tags and its level 5 arrived.
                Assert.True(c.WaitFor(() => ClientFixture.Sql("netclientdb", "select concat(Tags,'/',MovieRecommendLevel) from movie where MovieID=@id",
                    new MySqlParameter("@id", "clientrun-tags-1")) as string == "动作;经典/5", 20));
                // the tags time it stored is read back on the next run, which brings the server's later tags
                ClientFixture.Sql("moviedbd", "update movieinfo set Tags='动作;新片',TagsTime=now() + interval 1 minute where Id=@id", new MySqlParameter("@id", "clientrun-tags-1"));
                // The server's TagsTime moves a minute ahead, so it is later than the stamp the
                // first run stored.
                c.UpdateTick();
                Assert.True(c.WaitFor(() => ClientFixture.Sql("netclientdb", "select Tags from movie where MovieID=@id",
                    new MySqlParameter("@id", "clientrun-tags-1")) as string == "动作;新片", 20));
            }
            finally
            {
                ClientFixture.Sql("netclientdb", "delete from movie where MovieID=@id", new MySqlParameter("@id", "clientrun-tags-1"));
                ClientFixture.Sql("moviedbd", "delete from movieinfo where Id=@id", new MySqlParameter("@id", "clientrun-tags-1"));
            }
        }
    
        // A task whose level alone changed on the server gets its download rule's level on the next run.
        [Fact]
        public void TheHourlyUpdateRulesATaskWhoseLevelChangedOnTheServer()
        {
            c.BehindLogin();
            MySqlParameter m = new MySqlParameter("@m", "clientrun-level-1");
            // The server task has level 'A' while the client's rows hold 'C' and '5', so the
            // stored downloadext level must change for the poll below to succeed.
            ClientFixture.Sql("taskd", "insert into newdownloadtask(MovieID,MovieName,MovieClassID,TaskJoinTime,FileID,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID,D,W)"
                + " values(@m,'客户端级别片',1,'2020-01-01 00:00:00',@m,'','rmvb','A',2009,'',2,1,1)", m);
            ClientFixture.Sql("netclientdb", "insert into downloadnew(MovieID,MovieName,RealName,State,IfPause,MovieClassID,MovieAreaID,TaskJoinTime,FileID,MovieLevel)"
                + " values(@m,'客户端级别片','',0,'',1,2,'2020-01-01 00:00:00',@m,'C')", m);
            ClientFixture.Sql("netclientdb", "insert into downloadext(MovieID,MovieLevel,NotDownload) values(@m,'5',0)", m);
            try
            {
                // The scalar is turned into text with ToString, so the check matches '1' whether
                // the column comes back as text or as a number.
                c.UpdateTick();
                // level A is the fixture's rule, the first: level 1
                Assert.True(c.WaitFor(() => ClientFixture.Sql("netclientdb", "select MovieLevel from downloadext where MovieID=@m",
                    new MySqlParameter("@m", "clientrun-level-1")).ToString() == "1", 20));
            }
            finally
            {
                // The task row was inserted with FileID equal to the movie id, so deleting by
                // FileID removes it.
                ClientFixture.Sql("taskd", "delete from newdownloadtask where FileID=@m", m);
                ClientFixture.Sql("netclientdb", "delete from downloadnew where MovieID=@m", m);
                ClientFixture.Sql("netclientdb", "delete from downloadext where MovieID=@m", m);
            }
        }

        // The start's repair pass (ReOperDB, on a thread of its own as the panel starts it): a library movie whose poster
        // file is missing gets the server's picture in the site's pic folder under the install root.
        [Fact]
        public void TheStartsRepairPassFetchesAMissingPosterFromTheServer()
        {
            c.BehindLogin();
            MySqlParameter id = new MySqlParameter("@id", "clientrun-pic-1");
            // The server's poster is a local three-byte file, so the byte comparison at the end
            // shows the client copied this exact file.
            string poster = Path.Combine(c.Dir, "server-poster.jpg");
            File.WriteAllBytes(poster, new byte[] { 1, 2, 3 });
            // Points the install-root registry value at the fixture's directory, keeping the old
            // value to put back in finally; the site's pic folder is created beneath it.
            RegistryKey reg = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\lanbedex\path");
            object oldPath = reg.GetValue("path");
            reg.SetValue("path", c.Dir);
            Directory.CreateDirectory(Path.Combine(c.Dir, "FastMovieWebSite", "pic"));
            // The client's row names a poster path that does not exist, which is what the repair
            // pass must notice; the server row's MoviePlacard is the path of the file written
            // above.
            ClientFixture.Sql("netclientdb", "insert into movie(MovieID,MovieName,MovieClassID,MoviePlacard,IsDelete) values(@id,'客户端海报片',1,'/clientrun/none.jpg',0)", id);
            ClientFixture.Sql("moviedbd", "insert into movieinfo(Id,MovieName,MoviePlacard) values(@id,'客户端海报片',@p)", new MySqlParameter("@id", id.Value), new MySqlParameter("@p", poster));
            try
            {
                // The panel is created on the fixture's UI thread through c.Ui, while ReOperDB
                // runs on a thread of its own; Join waits at most 60 seconds and fails the test if
                // the pass has not ended.
                panelDownLoad panel = c.Ui(() => (panelDownLoad)ClientFixture.Get(ClientFixture.Open("frmDownload"), "panelDownLoad1"));
                Thread pass = new Thread(() => typeof(panelDownLoad).GetMethod("ReOperDB", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, null));
                pass.Start();
                Assert.True(pass.Join(60000));
                // The client stores the saved path with backslashes, which are turned into forward
                // slashes before the file is read here.
                string saved = ClientFixture.Sql("netclientdb", "select MoviePlacard from movie where MovieID=@id", new MySqlParameter("@id", id.Value)).ToString();
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(saved.Replace('\\', '/')));
            }
            finally
            {
                // Restores the registry value as it was: removed if there was none, otherwise set
                // back to the saved value.
                if (oldPath == null) reg.DeleteValue("path", false); else reg.SetValue("path", oldPath);
                ClientFixture.Sql("netclientdb", "delete from movie where MovieID=@id", new MySqlParameter("@id", id.Value));
                ClientFixture.Sql("moviedbd", "delete from movieinfo where Id=@id", new MySqlParameter("@id", id.Value));
            }
        }

        // The repair pass counts a library movie into the server albums that list it, by whole album id: the movie of album
        // "clientrun-a20" is none of "clientrun-a2"'s.
        [Fact]
        public void TheStartsRepairPassCountsALibraryMovieIntoItsAlbumByTheWholeId()
        {
            c.BehindLogin();
            MySqlParameter id = new MySqlParameter("@id", "clientrun-album-1");
            // Two album ids where one is a prefix of the other; the movie lists only the longer
            // one, between '|' separators.
            ClientFixture.Sql("moviedbd", "insert into album(albumID,albumName,updateTime) values('clientrun-a2','客户端专辑二',now()),('clientrun-a20','客户端专辑二十',now())");
            ClientFixture.Sql("moviedbd", "insert into movieinfo(Id,MovieName,albumIDs) values(@id,'客户端专辑片','|clientrun-a20|')", id);
            ClientFixture.Sql("netclientdb", "insert into movie(MovieID,MovieName,MovieClassID,albumIDs,IsDelete) values(@id,'客户端专辑片',1,'',1)", id);
            try
            {
                panelDownLoad panel = c.Ui(() => (panelDownLoad)ClientFixture.Get(ClientFixture.Open("frmDownload"), "panelDownLoad1"));
                Thread pass = new Thread(() => typeof(panelDownLoad).GetMethod("ReOperDB", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, null));
                pass.Start();
                Assert.True(pass.Join(60000));
                // A match by substring would also count the movie into 'clientrun-a2', since
                // '|clientrun-a20|' contains that text, giving 'clientrun-a2:1'; ordered by
                // albumID, the expected string shows 0 for it and 1 for 'clientrun-a20'.
                Assert.Equal("|clientrun-a20|", ClientFixture.Sql("netclientdb", "select albumIDs from movie where MovieID=@id", id));
                Assert.Equal("clientrun-a2:0 clientrun-a20:1", ClientFixture.Sql("netclientdb",
                    "select group_concat(albumID,':',movieCount order by albumID separator ' ') from album where albumID like 'clientrun-a2%'"));
            }
            finally
            {
                // The pattern 'clientrun-a2%' covers both test albums, in the server table and in
                // the client copies the pass made.
                ClientFixture.Sql("moviedbd", "delete from album where albumID like 'clientrun-a2%'");
                ClientFixture.Sql("netclientdb", "delete from album where albumID like 'clientrun-a2%'");
                ClientFixture.Sql("moviedbd", "delete from movieinfo where Id=@id", id);
                ClientFixture.Sql("netclientdb", "delete from movie where MovieID=@id", id);
            }
        }

        [Fact]
        public void TheStartBringsTheServersAlbums()
        {
            c.BehindLogin();
            // Only logs in and polls: the album the fixture created on the server must show up in
            // netclientdb under its name.
            Assert.True(c.WaitFor(() => ClientFixture.Sql("netclientdb", "select albumName from album where albumID=@a",
                new MySqlParameter("@a", ClientFixture.AlbumId)) as string == "客户端专辑", 20));
        }
    }
}
