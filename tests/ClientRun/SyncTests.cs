using System;
using FastMovieItem;
using MySql.Data.MySqlClient;
using Xunit;

namespace Tests.ClientRun
{
    [Collection("ClientRun")]
    public class SyncTests
    {
        readonly ClientFixture c;
        public SyncTests(ClientFixture c) { this.c = c; }

        [Fact]
        public void TheHourlyUpdateBringsTheServersPlayUrls()
        {
            c.BehindLogin();
            MySqlParameter m = new MySqlParameter("@m", ClientFixture.MovieId);
            ClientFixture.Sql("moviedbd", "insert into videoplayurllist(movieid,episode,videoUrl,videoPlayUrl,updateTime,webSite,videoPlayUrl_,tagstime) values(@m,'1','http://v.example/1','http://v.example/p1',now(),'clientrun','',now())", m);
            try
            {
                c.UpdateTick();
                Assert.True(c.WaitFor(() => ClientFixture.Sql("netclientdb", "select videoPlayUrl from videoplayurllist where movieid=@m and episode='1'",
                    new MySqlParameter("@m", ClientFixture.MovieId)) as string == "http://v.example/p1", 20));
            }
            finally
            {
                ClientFixture.Sql("moviedbd", "delete from videoplayurllist where movieid=@m", new MySqlParameter("@m", ClientFixture.MovieId));
                ClientFixture.Sql("netclientdb", "delete from videoplayurllist where movieid=@m", new MySqlParameter("@m", ClientFixture.MovieId));
            }
        }
    
        [Fact]
        public void TheHourlyUpdateBringsTheServersTagsOfALibraryMovie()
        {
            c.BehindLogin();
            MySqlParameter[] p = { new MySqlParameter("@id", "clientrun-tags-1") };
            ClientFixture.Sql("netclientdb", "insert into movie(MovieID,MovieName,MovieClassID,Tags,TagsTime,IsUpdateTags,MovieRecommendLevel,IsDelete) values(@id,'客户端标签片',1,'',now() - interval 1 day,0,0,0)", p);
            ClientFixture.Sql("moviedbd", "insert into movieinfo(Id,MovieName,Tags,TagsTime,MovieRecommendLevel) values(@id,'客户端标签片','动作;经典',now(),5)", new MySqlParameter("@id", "clientrun-tags-1"));
            try
            {
                c.UpdateTick();
                Assert.True(c.WaitFor(() => ClientFixture.Sql("netclientdb", "select concat(Tags,'/',MovieRecommendLevel) from movie where MovieID=@id",
                    new MySqlParameter("@id", "clientrun-tags-1")) as string == "动作;经典/5", 20));
            }
            finally
            {
                ClientFixture.Sql("netclientdb", "delete from movie where MovieID=@id", new MySqlParameter("@id", "clientrun-tags-1"));
                ClientFixture.Sql("moviedbd", "delete from movieinfo where Id=@id", new MySqlParameter("@id", "clientrun-tags-1"));
            }
        }
    
        [Fact]
        public void TheStartBringsTheServersAlbums()
        {
            c.BehindLogin();
            Assert.True(c.WaitFor(() => ClientFixture.Sql("netclientdb", "select albumName from album where albumID=@a",
                new MySqlParameter("@a", ClientFixture.AlbumId)) as string == "客户端专辑", 20));
        }
    }
}
