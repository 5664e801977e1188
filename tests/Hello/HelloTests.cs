/*
 * Calls the Hello service's lookup, task queue, sync, image, upload, shutdown-time and account
 * methods, and checks both their return values and the MySQL rows they write. Each test seeds rows
 * under a per-instance Guid id and name, then deletes them in finally. The static Sql helper turns
 * positional values into ?p0, ?p1 parameters for HelloHostFixture.Sql. AddMovie and RemoveMovies
 * pair a movieinfo row with its moviename entry. One test starts the host from its shell script
 * instead of using the fixture's host.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using MySql.Data.MySqlClient;
using Xunit;

namespace Tests.Hello
{
    // Each test calls Hello over TCP remoting on the host that HelloHostFixture runs, against its own rows.
    public class HelloTests : IClassFixture<HelloHostFixture>
    {
        /// <summary>
        /// IClassFixture gives every test in the class the same host instance, so it is started
        /// once for the whole class.
        /// </summary>
        readonly HelloHostFixture host;
        /// <summary>
        /// xUnit creates a new instance for each test, so id and name are fresh per test and one
        /// test's rows never match another's filters.
        /// </summary>
        readonly string id = Guid.NewGuid().ToString();
        /// <summary>
        /// The name is "片" plus a Guid without hyphens, and RemoveMovies deletes by that text as a
        /// LIKE prefix.
        /// </summary>
        readonly string name = "片" + Guid.NewGuid().ToString("N");

        public HelloTests(HelloHostFixture host)
        {
            this.host = host;
        }

        /// <summary>
        /// Values are numbered in argument order, so placeholders must match positions. Example:
        /// Sql(db, "...values(?p0,?p0)", ip) binds one value to both columns.
        /// </summary>
        static object Sql(string db, string sql, params object[] values)
        {
            MySqlParameter[] p = new MySqlParameter[values.Length];
            for (int i = 0; i < values.Length; i++) p[i] = new MySqlParameter("?p" + i, values[i]);
            return HelloHostFixture.Sql(db, sql, p);
        }

        void AddMovie(string db, string movieName)
        {
            // The movie gets album id "A"+id and recommend level 3, which the sync test later
            // reads back.
            Sql(db, "insert into movieinfo(Id,MovieName,MovieClassID,MovieRecommendLevel,MoviePlacard,TagsTime,albumIDs,MovieJoinTime) values(?p0,?p1,1,3,'',now(),?p2,now())", id, movieName, "A" + id);
            Sql(db, "insert into moviename(MovieName,MovieId) values(?p0,?p1)", movieName, id);
        }

        /// <summary>
        /// The LIKE prefix also removes rows whose names only begin with the given text, such as
        /// the HD and 3D clones.
        /// </summary>
        void RemoveMovies(string db, string like)
        {
            Sql(db, "delete from movieinfo where MovieName like ?p0", like + "%");
            Sql(db, "delete from moviename where MovieName like ?p0", like + "%");
        }

        [Fact]
        public void MovieLookupByNameFindsTheRowOrLogsTheUnknownTitle()
        {
            AddMovie("moviedbd", name);
            try
            {
                // With a name and a user, returnMovieInfod finds the movie through its name; the
                // single-argument call at the next line looks it up by id.
                DataTable found = host.Hello.returnMovieInfod(name, "u" + id).Tables[0];
                Assert.Equal(id, found.Rows[0]["Id"].ToString());
                Assert.Equal(name, host.Hello.returnMovieInfod(id).Tables[0].Rows[0]["MovieName"]);
                // An unknown name returns an empty table and records that name under the user in
                // moviedb.customermovie, as the next assert checks.
                Assert.Equal(0, host.Hello.returnMovieInfod(name + "x", "u" + id).Tables[0].Rows.Count);
                Assert.Equal(name + "x", Sql("moviedb", "select MovieName from customermovie where Name=?p0", "u" + id));
            }
            finally
            {
                RemoveMovies("moviedbd", name);
                // The customermovie row is keyed by user name, not movie name, so it needs its own
                // delete.
                Sql("moviedb", "delete from customermovie where Name=?p0", "u" + id);
            }
        }

        [Fact]
        public void HdAnd3DTitlesAreClonedFromTheBaseTitle()
        {
            AddMovie("moviedbd", name);
            try
            {
                // Asking for name + "(高清版)" yields a new row with another id, class 16 and a join
                // time in the current year.
                DataRow hd = host.Hello.returnMovieInfod(name + "(高清版)", "u").Tables[0].Rows[0];
                Assert.NotEqual(id, hd["Id"].ToString());
                Assert.Equal(16, hd["MovieClassID"]);
                Assert.Equal(DateTime.Now.Year, ((DateTime)hd["MovieJoinTime"]).Year);
                DataRow d3 = host.Hello.returnMovieInfod(name + "(3D版)", "u").Tables[0].Rows[0];
                Assert.Equal(19, d3["MovieClassID"]);
                // A second ask for the 3D title returns the same id, so the clone is made once and
                // then reused.
                Assert.Equal(d3["Id"], host.Hello.returnMovieInfod(name + "(3D版)", "u").Tables[0].Rows[0]["Id"]);
            }
            finally
            {
                // The clones' names begin with name, so this prefix delete removes them too.
                RemoveMovies("moviedbd", name);
            }
        }

        [Fact]
        public void FilterMovienameStripsMarksBracketsAndDates()
        {
            AddMovie("moviedbd", name);
            string show = "测试综艺(综艺版)";
            // A second moviename entry points at the same id, so a dated episode title can resolve
            // to this show.
            Sql("moviedbd", "insert into moviename(MovieName,MovieId) values(?p0,?p1)", show, id);
            try
            {
                string found;
                // filterMoviename returns the movie id and, through found, the stored name it
                // matched. Surrounding text, 《》 marks and [..] tags are stripped first.
                Assert.Equal(id, host.Hello.filterMoviename("看《" + name + "》", out found, HelloConn()));
                Assert.Equal(name, found);
                Assert.Equal(id, host.Hello.filterMoviename(name + "[高清]", out found, HelloConn()));
                Assert.Equal(id, host.Hello.filterMoviename("[" + name + "]x", out found, HelloConn()));
                Assert.Equal(id, host.Hello.filterMoviename("《" + name + "》《续", out found, HelloConn()));
                // The date and 期 are removed, so "测试综艺20110305期" matches the entry "测试综艺(综艺版)".
                Assert.Equal(id, host.Hello.filterMoviename("测试综艺20110305期", out found, HelloConn()));
                Assert.Equal(show, found);
                Assert.Equal("", host.Hello.filterMoviename("无此片x", out found, HelloConn()));
                // With no match, the id is empty and found holds the input followed by '|'.
                Assert.Equal("无此片x|", found);
            }
            finally
            {
                RemoveMovies("moviedbd", name);
                // The show's name doesn't start with name, so RemoveMovies misses it and it is
                // deleted on its own.
                Sql("moviedbd", "delete from moviename where MovieName=?p0", show);
            }
        }

        /// <summary>
        /// filterMoviename is given this connection string to moviedbd on the local server at port
        /// 3308.
        /// </summary>
        static string HelloConn()
        {
            return "server=127.0.0.1;port=3308;uid=root;pwd=your_password;charset=utf8mb4;database=moviedbd";
        }

        [Fact]
        public void TaskQueueIsWrittenFlaggedAndRead()
        {
            Sql("searchmovie", "insert into movieinfo(ID,MovieName,MovieClassID,MovieAge,MovieAreaID) values(?p0,?p1,1,2010,1)", id, name);
            try
            {
                byte[] torrent = { 1, 2, 3 };
                // The file type is passed as "flv", yet the next assert expects "lanbedex" in
                // newdownloadtask.
                Assert.True(host.Hello.insertTorrent(id, torrent, "http://f", name + ".flv", "flv", "A", "", "7000", "v", "sha" + id, "t", true));
                Assert.Equal("lanbedex", Sql("taskd", "select FileType from newdownloadtask where MovieID=?p0", id));
                DataTable open = HelloHostFixture.Table(host.Hello.GetDownloadTaskNewFileIDd());
                // A freshly inserted task is not yet in the open list.
                Assert.Empty(open.Select("MovieID='" + id + "'"));
                // SetTaskInfo(false, sha) is what makes the task appear in
                // GetDownloadTaskNewFileIDd, and the task is then looked up by its FileID.
                host.Hello.SetTaskInfo(false, "sha" + id);
                open = HelloHostFixture.Table(host.Hello.GetDownloadTaskNewFileIDd());
                string fileId = open.Select("MovieID='" + id + "'")[0]["FileID"].ToString();
                // RefreshDownloadNewd returns the stored torrent bytes unchanged.
                Assert.Equal(torrent, HelloHostFixture.Table(host.Hello.RefreshDownloadNewd(fileId)).Rows[0]["Torrent"]);
                host.Hello.SetTaskUpInfo(true, "sha" + id);
                // SetTaskUpInfo(true, sha) sets UpD to 1 on the row found by that same sha.
                Assert.Equal(1, Convert.ToInt32(Sql("taskd", "select UpD from newdownloadtask where MovieID=?p0", id)));
            }
            finally
            {
                Sql("searchmovie", "delete from movieinfo where ID=?p0", id);
                Sql("taskd", "delete from newdownloadtask where MovieID=?p0", id);
            }
        }

        [Fact]
        public void SyncListsCarryTheServerRows()
        {
            AddMovie("moviedbd", name);
            Sql("moviedbd", "insert into album(albumID,albumName) values(?p0,?p1)", "A" + id, name);
            try
            {
                // The album, the movie's albumIDs "A"+id, its tag row and recommend level 3 all
                // come from the rows AddMovie and the album insert made.
                Assert.Single(host.Hello.Getalbumd().Tables[0].Select("albumID='A" + id + "'"));
                Assert.Equal("A" + id, host.Hello.GetalbumIDsd().Tables[0].Select("id='" + id + "'")[0]["albumIDs"]);
                Assert.Single(HelloHostFixture.Table(host.Hello.GetMovieTagsNewbyted()).Select("ID='" + id + "'"));
                Assert.Equal(3, host.Hello.GetMovieRecommendLeveld(id).Tables[0].Rows[0]["MovieRecommendLevel"]);
            }
            finally
            {
                RemoveMovies("moviedbd", name);
                Sql("moviedbd", "delete from album where albumID=?p0", "A" + id);
            }
        }

        [Fact]
        public void ImagesAreReadFromTheServersDisk()
        {
            // The files are written into the host's folder, and their full paths are stored in
            // MoviePlacard and albumPic.
            string file = Path.Combine(host.Dir, id + ".jpg");
            File.WriteAllBytes(file, new byte[] { 9, 8, 7 });
            File.WriteAllBytes(file + "a", new byte[] { 6 });
            AddMovie("moviedbd", name);
            Sql("moviedbd", "update movieinfo set MoviePlacard=?p0 where Id=?p1", file, id);
            Sql("moviedbd", "insert into album(albumID,albumPic) values(?p0,?p1)", "A" + id, file + "a");
            try
            {
                // GetFileImaged reads the file named by the movie's MoviePlacard, and GetalbumPicd
                // reads the file named by albumPic.
                Assert.Equal(new byte[] { 9, 8, 7 }, host.Hello.GetFileImaged(id));
                Assert.Equal(new byte[] { 9, 8, 7 }, host.Hello.GetFile(file));
                Assert.Equal(new byte[] { 6 }, host.Hello.GetalbumPicd("A" + id));
                // A path with no file behind it returns null rather than throwing.
                Assert.Null(host.Hello.GetFile(file + "x"));
                // a file on the server that is no poster is not handed out
                Assert.Null(host.Hello.GetFile(Path.Combine(host.Dir, "HelloHost.exe.config")));
            }
            finally
            {
                RemoveMovies("moviedbd", name);
                Sql("moviedbd", "delete from album where albumID=?p0", "A" + id);
            }
        }

        [Fact]
        public void UploadedMovieGetsTheNextSerialNumber()
        {
            DataSet ds = new DataSet();
            DataTable t = ds.Tables.Add();
            // Every column is a string except Torrent, which holds bytes; the row fills them in
            // this order.
            foreach (string c in new[] { "MovieName", "MovieOtherName", "MovieClassID", "MovieAreaID", "MovieLanguageID", "MovieRecommendLevel", "MovieDirector", "MoviePlayer", "MovieDefinition", "MovieBrief", "MovieSize", "IsAudited", "IsLock", "MoviePlacard", "MovieAge" })
                t.Columns.Add(c);
            t.Columns.Add("Torrent", typeof(byte[]));
            t.Rows.Add(name, "", 1, 1, 1, 0, "", "", "", "", 700, false, false, "", 2010, new byte[] { 5 });
            // ifnull turns an empty table into 0, so the first movie ever uploaded gets serial 1.
            // Example: if the max is 41, the upload must get 42.
            int last = Convert.ToInt32(Sql("moviedb", "select ifnull(max(MovieSN),0) from movieinfo"));
            string movieId = host.Hello.InsertMovieToServer(ds);
            try
            {
                Assert.Equal(last + 1, Convert.ToInt32(Sql("moviedb", "select MovieSN from movieinfo where Id=?p0", movieId)));
                Assert.Equal(name, Sql("moviedb", "select MovieName from movie where MovieID=?p0", movieId));
                // Asked from last with int.MaxValue, the first table of the first DataSet must
                // start with the new movie.
                Assert.Equal(name, host.Hello.GetServerData(last, int.MaxValue)[0].Tables[0].Rows[0]["MovieName"]);
            }
            finally
            {
                Sql("moviedb", "delete from movieinfo where Id=?p0", movieId);
                Sql("moviedb", "delete from movie where MovieID=?p0", movieId);
            }
        }

        [Fact]
        public void ShutdownTimesAreListedOnlyForARegisteredIp()
        {
            string ip = "ip" + id;
            // ?p0 is used twice, so Name and IP are both the registered ip.
            Sql("moviedb", "insert into user(Name,IP) values(?p0,?p0)", ip);
            try
            {
                host.Hello.AddTime("22:00", "08:00", ip, "mac");
                Assert.Equal("22:00", host.Hello.GetTimeList(ip).Tables[0].Rows[0]["StartTime"]);
                host.Hello.AddTime("22:00", "08:00", "x" + ip, "mac");
                // For an ip with no user row, AddTime stores nothing usable and GetTimeList
                // returns a DataSet with no tables at all.
                Assert.Equal(0, host.Hello.GetTimeList("x" + ip).Tables.Count);
                // DeleteTime returns true and leaves the ip's list empty.
                Assert.True(host.Hello.DeleteTime("22:00", "08:00", ip, "mac"));
                Assert.Equal(0, host.Hello.GetTimeList(ip).Tables[0].Rows.Count);
            }
            finally
            {
                Sql("moviedb", "delete from user where Name=?p0", ip);
                // The leading % matches any UserIp ending in ip, which also catches a row written
                // for "x"+ip.
                Sql("moviedb", "delete from timetask where UserIp like ?p0", "%" + ip);
            }
        }

        // The host as scripts/hello.sh starts it, from a shell without Mono's path mapping: Hello's error log is in its folder.
        [Fact]
        public void TheHostScriptKeepsHellosLogInItsFolder()
        {
            // The log is expected in build/HelloHost under the repository root, and it is deleted
            // first so the later read sees only this run.
            string log = Path.Combine(Tests.Servers.UpdateTests.Root, "build", "HelloHost", "出错.log");
            File.Delete(log);
            Sql("searchmovie", "insert into movieinfo(Id,MovieName) values(?p0,?p1)", id, name);
            ProcessStartInfo start = Tests.Servers.UpdateTests.Script("hello.sh");
            start.RedirectStandardOutput = true;
            start.EnvironmentVariables.Remove("MONO_IOMAP");
            Process script = Process.Start(start);
            try
            {
                // Reading one line blocks until the host prints, so the remoting call below does
                // not run before Hello is published.
                script.StandardOutput.ReadLine(); // printed once Hello is published
                // Activator.GetObject only builds a proxy to port 8086, and the connection is made
                // on the first call.
                Obdeza.Remoting.Hello hello = (Obdeza.Remoting.Hello)Activator.GetObject(typeof(Obdeza.Remoting.Hello), "tcp://localhost:8086/Hello");
                // The unknown type "xyz" makes insertTorrentPhone return false and write "格式错误
                // xyz" to the log.
                Assert.False(hello.insertTorrentPhone(id, new byte[0], "", "", "xyz", "A", "u", "", "", "", "", true));
                Assert.Contains("格式错误 xyz", File.ReadAllText(log));
            }
            finally
            {
                // WaitForExit after Kill ensures the process is gone before the log is deleted.
                script.Kill();
                script.WaitForExit();
                Sql("searchmovie", "delete from movieinfo where Id=?p0", id);
                File.Delete(log);
            }
        }

        [Fact]
        public void ClientReportsAndDaysAreKeptOnTheAccount()
        {
            string user = "u" + id;
            Sql("moviedb", "insert into user(Name,LeftDays,Password) values(?p0,5,'pw')", user);
            Sql("moviedbd", "insert into movieinfo(Id) values(?p0)", id);
            try
            {
                // UpdateVersion stamps loginedtime with today's date.
                host.Hello.UpdateVersion(user, "2.0", "cpu", "1", "1", "1", "p", 1, true, 2, 3, 4, false);
                Assert.Equal(DateTime.Today, Convert.ToDateTime(Sql("moviedb", "select loginedtime from user where Name=?p0", user)).Date);
                host.Hello.SetDownloadNumBT(user, 1.5);
                // GetColumnInfo returns a column's value as text for the user, and it returns null
                // for Password.
                Assert.Equal("1.5", host.Hello.GetColumnInfo("downloadnumbt", user));
                Assert.Null(host.Hello.GetColumnInfo("Password", user));
                Assert.Equal(1, host.Hello.CDays(user));
                // With LeftDays seeded at 5, CheckUserDays reads 4 after these calls.
                Assert.Equal(4, host.Hello.CheckUserDays(user));
                // UpdateMovieCT marks the movie, and it is then listed once by
                // GetMovieIsCompletedd.
                Assert.True(host.Hello.UpdateMovieCT(id, 1));
                Assert.Single(host.Hello.GetMovieIsCompletedd().Tables[0].Select("id='" + id + "'"));
            }
            finally
            {
                Sql("moviedb", "delete from user where Name=?p0", user);
                // monthhit rows for the user are written by these calls, so they are removed as
                // well.
                Sql("moviedb", "delete from monthhit where name=?p0", user);
                Sql("moviedbd", "delete from movieinfo where Id=?p0", id);
            }
        }
    }
}
