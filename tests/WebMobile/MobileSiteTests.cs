using System;
using System.Text.RegularExpressions;
using Tests.WebAdmin;
using Xunit;

namespace Tests.WebMobile
{
    // The jobs of the mobile site m/ (021) through the running site, on the tests' own rows of the phone tables.
    public class MobileSiteTests
    {
        static readonly string Tag = "mob" + Guid.NewGuid().ToString("N").Substring(0, 8);
        static readonly string AlbumID = "alb" + Tag + "-0000-0000-0000-000000";

        public MobileSiteTests()
        {
            new WebSession().Get("lanbedexAdmin/Default.aspx"); // the site's start creates the member and level tables
        }

        static string AddMovie(string name, int classID, int areaID = 1, int age = 2010, int hits = 0, int minutes = 0)
        {
            string id = Guid.NewGuid().ToString();
            WebSession.Exec("insert into movie_m(MovieID,MovieName,MovieClassID,MovieAreaID,userLevelID,HitCount,MonthHit,MovieJoinTime,MoviePlayer,MovieDirector,MovieAge,MoviePlacard,MovieBrief,AlbumIDs,IsDelete) " +
                "values(@0,@1,@2,@3,0,@4,0,@5,'演员甲','导演乙',@6,'D:\\\\pic\\\\p.jpg','简介文字',@7,false)", id, name, classID, areaID, hits, DateTime.Now.AddDays(1).AddMinutes(minutes), age, AlbumID);
            return id;
        }

        static void Drop()
        {
            WebSession.Exec("delete from childmovie_m where MovieID in (select MovieID from movie_m where MovieName like @0)", Tag + "%");
            WebSession.Exec("delete from movie_m where MovieName like @0", Tag + "%");
            WebSession.Exec("delete from album_m where albumName like @0", Tag + "%");
        }

        static string AddParts(string movieID, string savePath)
        {
            int first = new Random().Next(100000000, 200000000);
            WebSession.Exec("insert into childmovie_m(ChildMovieID,MovieID,PartNumber,SavePath,randomNumber) values(@0,@1,'1',@2,'11'),(@3,@1,'2',@2,'22')", first, movieID, savePath, first + 1);
            return first.ToString();
        }

        [Fact]
        public void Home_shows_the_newest_of_each_kind()
        {
            try
            {
                string film = AddMovie(Tag + "片", 2), tv = AddMovie(Tag + "剧", 11);
                var phone = new WebSession { UserAgent = "Mozilla/5.0 (Linux; Android 13) Mobile" };
                phone.Get("");
                var html = phone.Get(phone.Location);
                Assert.Contains("mv.aspx?movieID=" + film + "\">" + Tag + "片<", html);
                Assert.Contains("mv.aspx?movieID=" + tv + "\">" + Tag + "剧<", html);
                Assert.True(html.IndexOf(Tag + "片") < html.IndexOf(Tag + "剧"));
                Assert.Contains("src=\"../pic/p.jpg\"", html);
            }
            finally { Drop(); }
        }

        [Fact]
        public void Albums_and_the_movies_of_an_album()
        {
            try
            {
                string id = AddMovie(Tag + "片", 1);
                WebSession.Exec("insert into album_m(albumID,albumName,albumClass,movieCount,letters) values(@0,@1,'国外明星',1,'a')", AlbumID, Tag + "专辑");
                var web = new WebSession();
                web.Get("m/album.aspx?albumClass=" + WebSession.Encode("国外明星"));
                Assert.Contains("<span class=\"al\">" + Tag + "专辑</span>", web.Html);
                web.Get("m/" + Regex.Match(web.Html, "albumList.aspx\\?albumID=" + AlbumID + "&albumName=[^\"]*").Value);
                Assert.Contains("<h2>" + Tag + "专辑</h2>", web.Html);
                Assert.Contains("mv.aspx?movieID=" + id, web.Html);
                Assert.Contains("演员：演员甲", web.Html);
            }
            finally { Drop(); }
        }

        [Fact]
        public void Movie_detail_with_a_link_per_part()
        {
            try
            {
                string id = AddMovie(Tag + "片", 1), mid = AddParts(id, "ABC123");
                var html = new WebSession().Get("m/mv.aspx?movieID=" + id);
                Assert.Contains("导演：导演乙", html);
                Assert.Contains("简介文字", html);
                Assert.Contains("mPlay.aspx?pu=ABC123&movieID=" + id + "&rn=22&mid=" + (int.Parse(mid) + 1) + "&pn=2\" target=\"_blank\">2</a>", html);
                Assert.Contains("mPlay.aspx?pu=ABC123&movieID=" + id + "&rn=11&mid=" + mid + "&pn=1\" target=\"_blank\"><img", html);
            }
            finally { Drop(); }
        }

        [Fact]
        public void Play_redirects_an_iPhone_and_gives_other_phones_a_video()
        {
            try
            {
                string id = AddMovie(Tag + "片", 1);
                string pu = jiajiemi.Encrypt(@"D:\movies\a.mp4", jiajiemi.sKey2, jiajiemi.sLV2);
                string query = "m/mPlay.aspx?pu=" + pu + "&movieID=" + id + "&rn=11&mid=77&pn=1";
                var web = new WebSession { UserAgent = "Mozilla/5.0 (iPhone; CPU iPhone OS 16_0 like Mac OS X) Mobile/15E148" };
                web.Get(query);
                Assert.Matches(@"^http://127\.0\.0\.1:\d+/movies/a\.mp4\?lanbedex=\d+&mid=77&pn=1&rn=11$", web.Location);
                web.UserAgent = "Mozilla/5.0 (Linux; Android 13) Mobile";
                web.Get(query);
                Assert.Null(web.Location);
                Assert.Matches("<video [^>]*type=\"video/mp4\" src=\"http://127.0.0.1:\\d+/movies/a.mp4\\?lanbedex=\\d+&amp;mid=77&amp;pn=1&amp;rn=11\"", web.Html);
                Assert.Equal(2, WebSession.Scalar("select HitCount from movie_m where MovieID=@0", id));
                web.Get("m/mPlay.aspx?pu=D:\\a.mp4&movieID=" + id);
                Assert.Contains("不支持此电影格式的播放!", web.Html);
            }
            finally { Drop(); }
        }

        [Fact]
        public void List_feed_filters_sorts_and_pages()
        {
            try
            {
                for (int i = 0; i < 12; i++) AddMovie(Tag + i.ToString("00"), 8, 12, 1985, hits: i, minutes: i);
                AddMovie(Tag + "x", 8, 12, 2001);
                var web = new WebSession();
                web.Get("m/hiddenMvList.aspx?typeID=8&areaID=12&timeID=1985&portID=1&start=0");
                Assert.Equal("text/xml; charset=gb2312", web.ContentType);
                Assert.StartsWith("<?xml version='1.0' encoding='gb2312'?><root>", web.Html);
                Assert.True(web.Html.IndexOf(Tag + "11") < web.Html.IndexOf(Tag + "10"));
                Assert.DoesNotContain(Tag + "01", web.Html);
                Assert.DoesNotContain(Tag + "x", web.Html);
                Assert.Contains("<moviePlayer>演员甲</moviePlayer>", web.Html);
                web.Get("m/hiddenMvList.aspx?typeID=8&areaID=12&timeID=1985&portID=1&start=10");
                Assert.Contains("<movieName>" + Tag + "01</movieName>", web.Html);
                Assert.Equal(2, web.Html.Split(new[] { "<movie>" }, StringSplitOptions.None).Length - 1);
                web.Get("m/hiddenMvList.aspx?typeID=15&areaID=12&timeID=2001");
                Assert.Contains("<movieName>" + Tag + "x</movieName>", web.Html);
                AddMovie(Tag + "y & z", 9, 12);
                web.Get("m/hiddenMvList.aspx?typeID=9&areaID=12");
                Assert.Contains("<movieName>" + Tag + "y &amp; z</movieName>", web.Html);
            }
            finally { Drop(); }
        }

        [Fact]
        public void Search_feed_with_its_length_check()
        {
            try
            {
                string id = AddMovie(Tag + "搜索+片", 1);
                var web = new WebSession();
                web.Get("m/hiddenSearch.aspx?txt=" + WebSession.Encode(Tag + "搜索") + "%252B"); // "+" as sou.aspx sends it
                Assert.Equal("text/xml; charset=gb2312", web.ContentType);
                Assert.Contains("<movieID>" + id + "</movieID>", web.Html);
                Assert.Contains("<movieName>" + Tag + "搜索+片</movieName>", web.Html);
                web.Get("m/hiddenSearch.aspx?txt=" + WebSession.Encode(Tag + "搜索片12345678"));
                Assert.DoesNotContain("<movie>", web.Html);
            }
            finally { Drop(); }
        }

        [Fact]
        public void Expired_site_sends_phones_to_the_notice()
        {
            var old = WebSession.Scalar("select homepage from information limit 1");
            try
            {
                WebSession.Exec("update information set homepage='1'");
                var web = new WebSession();
                web.Get("m/default.aspx");
                Assert.EndsWith("/Expired.aspx?qk=1", web.Location);
                web.Get("m/mv.aspx?movieID=x");
                Assert.EndsWith("/Expired.aspx?qk=1", web.Location);
            }
            finally { WebSession.Exec("update information set homepage=@0", old); }
        }
    }
}
