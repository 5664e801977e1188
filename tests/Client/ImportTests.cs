/*
 * Tests ImportItems.AddLocalMovieInfo against a live MySQL database. Each test builds a MovieInfo
 * under its own random id, imports it and reads the rows back by that id. xUnit makes a new
 * instance for every test, so each test gets a fresh id, and Dispose deletes that id's childmovie
 * rows and then its movie row.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ImportProgram;
using MySql.Data.MySqlClient;
using Xunit;

namespace Tests.Client
{
    public class ImportTests : IDisposable
    {
        const string Conn = "server=localhost;database=netclientdb;uid=root;pwd=your_password;port=3308";
        /// <summary>
        /// "test-client-" plus the first 12 hex digits of a GUID in "N" form. Every query and both
        /// deletes in Dispose are keyed on it, so rows from other tests never match.
        /// </summary>
        readonly string id = "test-client-" + Guid.NewGuid().ToString("N").Substring(0, 12);

        /// <summary>
        /// Parts are keyed from 1 in path order, so two paths become ChildMovie entries 1 and 2.
        /// The name carries the id as well, so it is unique per test.
        /// </summary>
        MovieInfo Movie(params string[] parts)
        {
            MovieInfo mi = new MovieInfo();
            mi.MovieId = id;
            mi.MovieName = "测试电影" + id;
            mi.MovieJoinTime = "2020-01-02 03:04:05";
            mi.MovieClassId = 1;
            mi.MovieSize = 700;
            for (int i = 0; i < parts.Length; i++)
                mi.ChildMovie.Add(i + 1, parts[i]);
            return mi;
        }

        object Scalar(string sql)
        {
            // Binds ?id to this test's id, so every query passed in must use that parameter name.
            return MySqlHelper.ExecuteScalar(Conn, sql, new MySqlParameter("?id", id));
        }

        [Fact]
        public void NewMovieGetsItsRowAndOneChildRowPerPart()
        {
            ImportItems.AddLocalMovieInfo(Movie(@"D:\MOVIE\m\01.rmvb", @"D:\MOVIE\m\02.rmvb"), Conn, "importtest");

            Assert.Equal("测试电影" + id, Scalar("select MovieName from movie where MovieID=?id"));
            // TagsTime is expected to be 2000-01-01 00:00:00, not the MovieJoinTime the MovieInfo
            // was given.
            Assert.Equal("2000-01-01 00:00:00", Convert.ToDateTime(Scalar("select TagsTime from movie where MovieID=?id")).ToString("yyyy-MM-dd HH:mm:ss"));
            Assert.Equal(2L, Convert.ToInt64(Scalar("select count(*) from childmovie where MovieID=?id")));
            // The stored PartNumber is expected to be the file's stem "02", left-padded with
            // spaces to 80 characters.
            Assert.Equal("02".PadLeft(80, ' '), Scalar("select PartNumber from childmovie where MovieID=?id and SavePath like '%02.rmvb'"));
        }

        [Fact]
        public void ExistingMovieGetsOnlyNewPartsAndDuplicatesAreLogged()
        {
            ImportItems.AddLocalMovieInfo(Movie(@"D:\MOVIE\m\01.rmvb"), Conn, "importtest");
            string log = Path.Combine(Application.StartupPath, "导入记录.log");
            // Deletes the log after the first import, so that ReadAllText only sees lines written
            // by the second one.
            File.Delete(log);

            // same path again, a new part, and part 01 under another folder
            ImportItems.AddLocalMovieInfo(Movie(@"D:\MOVIE\m\01.rmvb", @"D:\MOVIE\m\03.rmvb", @"E:\other\01.rmvb"), Conn, "importtest");

            Assert.Equal(1L, Convert.ToInt64(Scalar("select count(*) from movie where MovieID=?id")));
            Assert.Equal(2L, Convert.ToInt64(Scalar("select count(*) from childmovie where MovieID=?id")));
            // Part 01 is already stored from D:, so the E: copy must be rejected even though its
            // path is new; D:\MOVIE\m\01.rmvb is skipped and 03 is added, which leaves 2 rows.
            Assert.Equal(0L, Convert.ToInt64(Scalar("select count(*) from childmovie where MovieID=?id and SavePath like 'E:%'")));
            // The logged path is expected with each backslash doubled.
            Assert.Contains(@"E:\\other\\01.rmvb重复了", File.ReadAllText(log));
        }

        /// <summary>
        /// Child rows go first, then the movie row that they refer to by MovieID.
        /// </summary>
        public void Dispose()
        {
            MySqlHelper.ExecuteNonQuery(Conn, "delete from childmovie where MovieID=?id", new MySqlParameter("?id", id));
            MySqlHelper.ExecuteNonQuery(Conn, "delete from movie where MovieID=?id", new MySqlParameter("?id", id));
        }
    }
}
