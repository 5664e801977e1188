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
                c.Ui(() => ((panelDownLoad)ClientFixture.Get(ClientFixture.Open("frmDownload"), "panelDownLoad1")).tmUpdateTask_Tick(null, EventArgs.Empty));
                Assert.True(c.WaitFor(() => ClientFixture.Sql("netclientdb", "select videoPlayUrl from videoplayurllist where movieid=@m and episode='1'",
                    new MySqlParameter("@m", ClientFixture.MovieId)) as string == "http://v.example/p1", 20));
            }
            finally
            {
                ClientFixture.Sql("moviedbd", "delete from videoplayurllist where movieid=@m", new MySqlParameter("@m", ClientFixture.MovieId));
                ClientFixture.Sql("netclientdb", "delete from videoplayurllist where movieid=@m", new MySqlParameter("@m", ClientFixture.MovieId));
            }
        }
    }
}
