using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.WebMain
{
    /// <summary>The root and template pages through the running site, on the tests' own movies, album and members.</summary>
    public class MainSiteTests : IDisposable
    {
        const string Film = "webmainT-0000-0000-0000-000000000001";
        const string Series = "webmainT-0000-0000-0000-000000000002";
        const string Film3D = "webmainT-0000-0000-0000-000000000003";
        const string Album = "webmainT-album-0000-0000-00000000001";
        const string Pwd = "pass1";
        readonly string template;
        readonly Browser web = new Browser();

        public MainSiteTests()
        {
            web.Get("lanbedexAdmin/Default.aspx"); // the site's start creates the member tables
            Dispose();
            string movie = "insert into movie (MovieID,MovieName,MovieClassID,MovieAreaID,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieJoinTime,MoviePlacard,MovieAge,Recommended,Tags,AlbumIDs,HitCount,MonthHit,IsDelete,isAll,userLevelID)" +
                " values (@p0,@p1,@p2,2,'导演','网测演员','清晰','简介',date_add(now(),interval 1 day),'D:\\\\pic\\\\a.jpg',2010,@p3,@p4,@p5,5,3,0,0,@p6)";
            Db.Run(movie, Film, "网测电影甲", 1, true, "；动作；犯罪；", Album, 0);
            Db.Run(movie, Series, "网测剧集乙", 11, false, "；言情；", "", 2);
            Db.Run(movie, Film3D, "网测立体丙(3D版)", 1, false, "", "", 0);
            Db.Run("insert into childmovie (MovieID,PartNumber,SavePath,randomNumber) values (@p0,'1','D:\\\\movies\\\\jia\\\\jia 1.rmvb','11'),(@p1,'1',@p2,'21'),(@p1,'2',@p3,'22'),(@p4,'1','D:\\\\m\\\\c.mkv','31')",
                Film, Series, jiajiemi.Encrypt("E:\\tv\\yi\\01.lanbedex", jiajiemi.sKey2, jiajiemi.sLV2), jiajiemi.Encrypt("E:\\tv\\yi\\02.galvitia", jiajiemi.sKey2, jiajiemi.sLV2), Film3D);
            Db.Run("insert into album (albumID,albumName,albumPic,albumClass,albumClass1,albumClass2,letters,movieCount,localUpdateTime) values (@p0,'网测系列','D:\\\\pic\\\\al.jpg','经典系列','经典影视','电影','A',1,date_add(now(),interval 1 day))", Album);
            template = Db.Value("select Template from information").ToString() == "4" ? "4" : "5";
        }

        public void Dispose()
        {
            Db.Run("delete from childmovie where MovieID like 'webmainT-%' or MovieID like 'webmainP-%'");
            Db.Run("delete from movie where MovieID like 'webmainT-%' or MovieID like 'webmainP-%'");
            Db.Run("delete from album where albumID like 'webmainT-%'");
            Db.Run("delete from users where userName like 'webmainT%'");
            Db.Run("delete from iparea where remarks='webmainT'");
        }

        static int ChildID(string movieID, string part)
        {
            return Convert.ToInt32(Db.Value("select ChildMovieID from childmovie where MovieID=@p0 and PartNumber=@p1", movieID, part));
        }

        static void AddUser(string name, int level, int daysLeft, bool locked = false)
        {
            Db.Run("insert into users (userName,userPwd,userLevelID,userUpTime,userExpiration,userIsLock) values (@p0,@p1,@p2,now(),date_add(now(),interval @p3 day),@p4)",
                name, jiajiemi.Encrypt(Pwd, jiajiemi.sKey, jiajiemi.sLV), level, daysLeft, locked);
        }

        string Login(Browser b, string name, bool remember = true)
        {
            Dictionary<string, string> f = new Dictionary<string, string> { { "txtName", name }, { "txtPwd", Pwd }, { "btnSubmit", "登录" } };
            if (remember) f["chkboxRememberMe"] = "on";
            return b.PostBack("login.aspx", b.Get("login.aspx"), f);
        }

        [Fact]
        public void EnteringTheSiteGoesToTheTemplateOrToTheMobileSite()
        {
            web.Get("");
            Assert.Equal(302, web.Status);
            Assert.EndsWith("/" + template + "/Default.aspx", web.Location);
            web.UserAgent = "Mozilla/5.0 (iPhone; CPU iPhone OS 10_0 like Mac OS X) Mobile";
            web.Get("Default.aspx");
            Assert.EndsWith("m/default.aspx", web.Location);
        }

        [Fact]
        public void TemplateHomeShowsTheRecommendedFilmsInBothTemplateFolders()
        {
            string name = Db.Value("select Name from information").ToString();
            foreach (string t in new[] { "4", "5" })
            {
                string page = web.Get(t + "/Default.aspx");
                Assert.Equal(200, web.Status);
                Assert.Matches("<title>\\s*" + Regex.Escape(name) + "\\s*</title>", page);
                Assert.Contains("href=\"../turn.aspx?movieID=" + Film + "\" title=\"网测电影甲\"><img src=\"../pic/a.jpg\"", page);
                Assert.Contains("网测系列", page);
                Assert.Contains("本站总共有影视", page);
            }
        }

        [Fact]
        public void FilmAndTvChannelsShowTheirTitles()
        {
            Assert.Contains("网测电影甲", web.Get(template + "/dianying.aspx"));
            string tv = web.Get(template + "/dianshiju.aspx");
            Assert.Contains("网测剧集乙", tv);
            Assert.Contains("更新至2集", tv);
        }

        [Fact]
        public void ListsFilterByGenreAndAreaAndPage()
        {
            string crime = web.Get(template + "/mvlist_tag_mv.aspx?typeID=9&areaID=2");
            Assert.Contains("网测电影甲", crime);
            Assert.DoesNotContain("网测立体丙", crime);
            Assert.Contains("setFilterStr('9','2','0','0','','','','mvlist_tag_mv.aspx','0');", crime);
            Assert.Contains("网测剧集乙", web.Get(template + "/mvlist_tag_tv.aspx?typeID=1"));
            for (int i = 0; i < 19; i++)
            {
                Db.Run("insert into movie (MovieID,MovieName,MovieClassID,MovieAreaID,MovieJoinTime,IsDelete) values (@p0,@p1,1,2,now(),0)", "webmainP-0000-0000-0000-0000000000" + i.ToString("00"), "网测分页" + i);
            }
            string page1 = web.Get(template + "/mvlist_tag_mv.aspx?keyWord=" + Browser.Q("网测分页"));
            string page2 = web.Get(template + "/" + Regex.Match(page1, "mvlist_tag_mv.aspx\\?pageIndex=2[^\"]*").Value);
            Assert.Single(Regex.Matches(page2, "class=\"movieListOne\""));
            Assert.Contains("<a href=\"mvlist_tag_mv.aspx?pageIndex=1&typeID=0", page2);
            Assert.Contains("<span class=\"current\">2</span>", page2);
            Assert.Contains("downloadFirst.aspx?keyWord=" + Browser.Q("网测无此片"), web.Get(template + "/mvlist.aspx?keyWord=" + Browser.Q("网测无此片")));
            string area = Db.Value("select MovieAreaName from moviearea where MovieAreaID=2").ToString();
            Assert.Contains("网测电影甲", web.Get(template + "/" + Regex.Match(web.Get(template + "/mvlist.aspx"), "href=\"([^\"]*)\">" + area + "</a>").Groups[1].Value));
        }

        [Fact]
        public void AlbumsListTheirTitles()
        {
            string albums = web.Get(template + "/album.aspx?albumClass=" + Browser.Q("经典系列"));
            Assert.Contains("mvlist_tag.aspx?albumID=" + Album + "&albumName=" + Browser.Q("网测系列"), albums);
            Assert.Contains("src=\"../pic/al.jpg\"", albums);
            string list = web.Get(template + "/mvlist_tag.aspx?albumID=" + Album + "&albumName=" + Browser.Q("网测系列"));
            Assert.Contains("网测电影甲", list);
            Assert.DoesNotContain("网测剧集乙", list);
        }

        [Fact]
        public void AlbumIndexIsShownOutsideEditionThree()
        {
            Db.WithInformation("versionID", 1, () => Assert.Contains("经典系列:<a href=\"mvlist_tag.aspx?albumID=" + Album + "&albumName=" + Browser.Q("网测系列") + "\">", web.Get(template + "/albumClass.aspx")));
            Db.WithInformation("versionID", 3, () => Assert.DoesNotContain("网测系列", web.Get(template + "/albumClass.aspx")));
        }

        [Fact]
        public void RankingAndNewestBlocksListTheTitles()
        {
            Assert.Contains("<a href=\"turn.aspx?movieID=" + Film + "\">网测电影甲</a>", web.Get(template + "/allmv.aspx"));
            Assert.Contains("网测剧集乙", web.Get(template + "/alribex.aspx"));
        }

        [Fact]
        public void DownloadFirstMarksPendingDownloadsAsPriority()
        {
            string pending = "webmainT-0000-0000-0000-000000000009";
            Db.Run("insert into download (MovieID,MovieName,MoviePlayer,State,XLState,QvodState,IfPause,MovieLevel) values (@p0,'网测待下丁','演员',1,1,1,0,'A')", pending);
            try
            {
                Assert.Contains("<input name=\"chkbox\" type=\"checkbox\"  value=\"" + pending + "\" />《网测待下丁》", web.Get(template + "/downloadFirst.aspx?keyWord=" + Browser.Q("网测待下")));
                Assert.Contains("setTipInfo('setTip','设置软件优先下载成功!')", web.Get(template + "/downloadFirst.aspx?movieIDs=" + pending));
                Assert.Equal("G", Db.Value("select MovieLevel from download where MovieID=@p0", pending));
            }
            finally { Db.Run("delete from download where MovieID=@p0", pending); }
        }

        [Fact]
        public void DetailPageLinksEachPartForItsPlayType()
        {
            string[] links = { "../cmpPlay2.aspx?movieID=" + Series + "&num=1", "../BLTLB2.aspx?movieID=" + Series + "&num=0", "lanbedex://",
                "../wapPlay.aspx?movieID=" + Series + "&num=1", "../videoPlay.aspx?cID=" + ChildID(Series, "1"), "../playYG.aspx?movieID=" + Series + "&childMovieID=" + ChildID(Series, "1") };
            for (int t = 1; t <= 6; t++)
            {
                string page = web.Get(template + "/mv.aspx?movieID=" + Series + "&playType=" + t);
                Assert.Contains(links[t - 1], page);
                Assert.Contains("<h2>网测剧集乙</h2>", page);
            }
            Assert.Equal(11, Convert.ToInt32(Db.Value("select HitCount from movie where MovieID=@p0", Series)));
            Assert.Contains("本片属于：网测系列", web.Get(template + "/mv.aspx?movieID=" + Film));
        }

        [Fact]
        public void TurnChoosesThePlayerPage()
        {
            Assert.Contains("\"/" + template + "/vodPlay.aspx?movieID=" + Film + "&num=0&movieClassID=1&playType=&childMovieID=" + ChildID(Film, "1") + "\"", web.Get("turn.aspx?movieID=" + Film));
            Assert.Contains("\"/" + template + "/cmpPlay.aspx?movieID=" + Series + "&num=0", web.Get(template + "/turn.aspx?movieID=" + Series));
            Assert.Contains("/mv.aspx?movieID=" + Film3D + "&num=0&movieClassID=1&playType=3", web.Get("turn.aspx?movieID=" + Film3D));
            Assert.Contains("\"/" + template + "/default.aspx\"", web.Get("turn.aspx?movieID=webmainT-none"));
            web.UserAgent = "Mozilla/5.0 (Linux; Android 9) Mobile";
            Assert.Contains("\"/wapPlay.aspx?movieID=" + Film, web.Get("turn.aspx?movieID=" + Film));
        }

        [Fact]
        public void StreamPlayersPointAtTheStreamServer()
        {
            string host = new Uri(Browser.Root).Host + ":8088";
            int c1 = ChildID(Series, "1");
            Assert.Contains("第2集|http://" + host + "/tv/yi/02.galvitia?start={start_bytes}&mid=" + ChildID(Series, "2") + "&pn=2&rn=22", web.Get("BLTLB.aspx?movieID=" + Series + "&movieClassID=11"));
            Assert.Contains("src=\\\"http://" + host + "/tv/yi/01.lanbedex?start={start_bytes}&mid=" + c1, web.Get("cmpPlay2.aspx?movieID=" + Series + "&num=1"));
            string cmp = web.Get(template + "/cmpPlay.aspx?movieID=" + Series + "&num=1");
            Assert.Contains("http://" + host + "/tv/yi/02.galvitia?start={start_seconds}", cmp);
            Assert.Contains("document.getElementById(\"player\").innerHTML = htm;</script>", cmp);
            Assert.Contains("src=\"http://" + host + "/tv/yi/01.lanbedex?start={start_bytes}&amp;mid=" + c1, web.Get("wapPlayList.aspx?cs=" + Series + "|11|1"));
            Assert.Contains("src=\"http://127.0.0.1:8088/tv/yi/01.lanbedex?start={start_bytes}&mid=" + c1 + "&pn=1&rn=21&lanbedex=", web.Get("videoPlay.aspx?cID=" + c1));
            Assert.Contains("type=\"video/x-flv\"", web.Get("videoPlay.aspx?cID=" + c1));
            Assert.Contains("type=\"video/mp4\"", web.Get("videoPlay.aspx?cID=" + ChildID(Series, "2")));
            Assert.Contains("../wapPlayList.aspx?cs=" + Series + "|11|1", web.Get("wapPlay.aspx?movieID=" + Series + "&movieClassID=11&num=1"));
        }

        [Fact]
        public void PlainPathPlayersPlayFromTheDriveFolders()
        {
            string host = new Uri(Browser.Root).Authority;
            string vod = web.Get(template + "/vodPlay.aspx?movieID=" + Film);
            Assert.Contains("正在播放《网测电影甲》- 1|http://" + host + "/D/movies/jia/jia%201.rmvb*", vod);
            Assert.Contains("http://" + host + "/bfq/skin_xunlei2.zip", vod);
            string yg = web.Get("playYG.aspx?movieID=" + Film + "&childMovieID=" + ChildID(Film, "1"), Browser.Root);
            Assert.Contains("VGPDemo.PlayURL(\"http://" + host + "/D/movies%2fjia/jia 1.rmvb\",\"jia 1.rmvb\");", yg);
            Assert.Contains("src=\"BLTLB.aspx?movieID=" + Film + "&num=0&movieClassID=1\"", web.Get("BLTLB2.aspx?movieID=" + Film + "&num=0&movieClassID=1"));
        }

        [Fact]
        public void ParameterPlayersWriteThePlayerForTheGivenAddress()
        {
            Assert.Contains("classid=\"CLSID:6BE52E1D-E586-474f-A6E2-1A85A9B4D9FB\"", web.Get("play.aspx?url=D:*m*a.rmvb&name=a&b=bf"));
            Assert.Contains("value=\"D:\\m\\a.rmvb\"", web.Get("play.aspx?url=D:*m*a.rmvb&name=a&b=blt"));
            Assert.Contains("play.aspx?url=D%3a*m*a.rmvb", web.Get("value.aspx?movieurl=" + Browser.Q("D:\\m\\a.rmvb") + "&moviename=a"));
            string url = jiajiemi.Encrypt("http://h/D/a b.rmvb", jiajiemi.sKey, jiajiemi.sLV);
            Assert.Contains("value=\"http://h/D/a%20b.rmvb\"", web.Get("playBLT.aspx?movieurl=" + url + "&moviename=" + Browser.Q("<甲>")));
            Assert.Contains("&lt;甲&gt;", web.Get("playBLT.aspx?movieurl=" + url + "&moviename=" + Browser.Q("<甲>")));
            Assert.Contains("value=\"http://h/x.wmv\"", web.Get("playWP9.aspx?movieurl=http://h/x.wmv&moviename=x"));
            Assert.Contains("value=\"http://h/x.wmv\"", web.Get("playBLT2.aspx?movieurl=http://h/x.wmv&moviename=x"));
        }

        [Fact]
        public void MemberLogsInIsRememberedAndLogsOut()
        {
            AddUser("webmainT1", 1, 10);
            Login(web, "webmainT1");
            Assert.Equal(302, web.Status);
            Assert.Equal("/Default.aspx", web.Location);
            Assert.Contains("一级包月", web.Get("userInfo.aspx"));
            Assert.Equal(1, Convert.ToInt32(Db.Value("select userLoginCount from users where userName='webmainT1'")));

            Browser again = new Browser();
            again.Cookies.Add(new Uri(Browser.Root), web.Cookies.GetCookies(new Uri(Browser.Root))["lanbedexUser"]);
            again.Get(template + "/Default.aspx");
            Assert.Contains("一级包月", again.Get("userInfo.aspx"));

            web.Get("login.aspx");
            web.Get("userInfo.aspx");
            Assert.EndsWith("/login.aspx", web.Location);
            Assert.Contains("账号或者密码错误", web.PostBack("login.aspx", web.Get("login.aspx"), new Dictionary<string, string> { { "txtName", "webmainT1" }, { "txtPwd", "wrong" }, { "btnSubmit", "登录" } }));
        }

        [Fact]
        public void VisitorRegistersWhenRegistrationIsOpen()
        {
            Db.WithInformation("isUp", true, () =>
            {
                string page = web.PostBack("up.aspx", web.Get("up.aspx"), new Dictionary<string, string> { { "txtName", "webmainT2" }, { "txtPwd", Pwd }, { "btnUp", "注册" } });
                Assert.Contains("注册成功", page);
                Assert.Equal(0, Convert.ToInt32(Db.Value("select userLevelID from users where userName='webmainT2'")));
                Assert.Equal(jiajiemi.Encrypt(Pwd, jiajiemi.sKey, jiajiemi.sLV), Db.Value("select userPwd from users where userName='webmainT2'"));
                Assert.Contains("账号已存在", web.PostBack("up.aspx", web.Get("up.aspx"), new Dictionary<string, string> { { "txtName", "webmainT2" }, { "txtPwd", Pwd }, { "btnUp", "注册" } }));
            });
            Db.WithInformation("isUp", false, () => Assert.Contains("暂停注册", web.Get("up.aspx")));
        }

        [Fact]
        public void MemberSeesHisInfoAndChangesThePassword()
        {
            Db.Run("insert into users (userName,userPwd,userLevelID,userUpTime,userExpiration,userIsFree) values ('webmainT3',@p0,2,now(),'2031-01-02 03:04:05',true)", jiajiemi.Encrypt(Pwd, jiajiemi.sKey, jiajiemi.sLV));
            Login(web, "webmainT3", false);
            string info = web.Get("userInfo.aspx");
            Assert.Contains("二级包月", info);
            Assert.Contains("2031/1/2 3:04:05", info);
            Assert.Contains("是否免费：</td><td align=\"left\">是", info);
            Assert.Contains("修改成功", web.PostBack("userInfo.aspx", info, new Dictionary<string, string> { { "txtPwd", "newpass" }, { "btnChangeUserInfo", "修改密码" } }));
            Assert.Equal(jiajiemi.Encrypt("newpass", jiajiemi.sKey, jiajiemi.sLV), Db.Value("select userPwd from users where userName='webmainT3'"));
        }

        [Fact]
        public void PlayerKeepsTheVisitorOnline()
        {
            string page = web.Get("playOnLine.aspx");
            Assert.Equal(200, web.Status);
            Assert.Contains("setTimeout('reflesh()',2*60*1000)", page);
            Assert.Contains("在线活动人数：", web.Get(template + "/Default.aspx"));
        }

        [Fact]
        public void DownloadIsForTheVipEditionsOnly()
        {
            string file = Path.Combine(Path.GetTempPath(), "webmainT-download.bin");
            File.WriteAllText(file, "webmain file body");
            Db.Run("update childmovie set SavePath=@p0 where MovieID=@p1", jiajiemi.Encrypt(file, jiajiemi.sKey2, jiajiemi.sLV2), Film3D);
            string url = "xiazai.aspx?childID=" + ChildID(Film3D, "1");
            Db.WithInformation("versionID", 3, () => Assert.Contains("VIP版才有下载电影功能", web.Get(url)));
            Db.WithInformation("versionID", 4, () => Assert.Equal("webmain file body", web.Get(url)));
            File.Delete(file);
        }

        [Fact]
        public void ExpirySwitchSendsTheHomeToTheExpiredNotice()
        {
            Db.WithInformation("homepage", 1, () =>
            {
                web.Get(template + "/Default.aspx");
                Assert.EndsWith("/" + template + "/Expired.aspx?qk=1", web.Location);
            });
            Assert.Contains("您所用平台已经到期", web.Get(template + "/Expired.aspx?qk=1"));
            Assert.Contains("detect service", web.Get("Expired.aspx"));
            web.Get(template + "/Default.aspx");
            Assert.Equal(200, web.Status);
        }

        [Fact]
        public void InnerPagesCarryTheTemplateHeader()
        {
            Db.WithInformation("Name", "网测网吧", () =>
            {
                foreach (string t in new[] { "4", "5" })
                {
                    string page = web.Get(t + "/mvlist.aspx");
                    Assert.Matches("<title>\\s*网测网吧\\s*</title>", page);
                    Assert.Contains("在线活动人数：", page);
                }
            });
            Db.WithInformation("homepage", 1, () =>
            {
                web.Get(template + "/dianying.aspx");
                Assert.EndsWith("/" + template + "/Expired.aspx?qk=1", web.Location);
            });
        }

        [Fact]
        public void UserInfoGivesTheLicenseeNameTheClientStored()
        {
            string key = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "FastMovieItem", "key.xml");
            object name = typeof(FastMovieItem.AboutDialog).Assembly.GetType("FastMovieItem.AppCode.MhPublic").GetMethod("OnCode").Invoke(null, new object[] { "网测网吧", "abcdefgh12345678" });
            File.WriteAllText(key, "<key><name>" + name + "</name></key>");
            try { Assert.Equal("网测网吧", web.Get("getUserInfo.aspx")); }
            finally { File.Delete(key); }
        }

        [Fact]
        public void MemberFunctionGatesTitlesByLevelAndExpiry()
        {
            AddUser("webmainT4", 1, 10);
            AddUser("webmainT5", 4, 10, true);
            Db.WithInformation("MemberFunction", true, () =>
            {
                string url = template + "/mv.aspx?movieID=" + Series + "&playType=1";
                Assert.Contains("此影片需要登陆后观看", web.Get(url));
                Assert.Contains("../cmpPlay2.aspx?movieID=" + Film, web.Get(template + "/mv.aspx?movieID=" + Film + "&playType="));
                Assert.Contains("请先&nbsp;&nbsp;<a href='../login.aspx'>登录</a>", web.Get(template + "/Default.aspx"));
                Login(web, "webmainT4");
                Assert.Contains("会员级别在二级包月及以上的级别才能看此电影", web.Get(url));
                Browser locked = new Browser();
                Login(locked, "webmainT5");
                Assert.Contains("您账号已过期或者被管理员锁定", locked.Get(url));
            });
            Db.Run("update users set userExpiration=date_add(now(),interval -1 day) where userName='webmainT4'");
            Assert.Contains("账号已过期，请联系管理员", Login(new Browser(), "webmainT4"));
        }

        [Fact]
        public void LimitIpLetsOnlyTheAllowedRangesPlay()
        {
            string url = template + "/mv.aspx?movieID=" + Film + "&playType=1";
            Db.WithInformation("LimitIP", true, () =>
            {
                Assert.Contains("<li>限制观看</li>", web.Get(url));
                Db.Run("insert into iparea (beginIP,endIP,beginIP2,endIP2,type,remarks) values ('127.0.0.1','127.0.0.1',127000000001,127000000001,1,'webmainT')");
                Assert.Contains("../cmpPlay2.aspx?movieID=" + Film, web.Get(url));
                Db.WithInformation("MemberFunction", true, () =>
                {
                    Assert.Contains("此影片需要登陆后观看", web.Get(template + "/mv.aspx?movieID=" + Series));
                    Db.Run("insert into iparea (beginIP,endIP,beginIP2,endIP2,type,remarks) values ('127.0.0.1','127.0.0.1',127000000001,127000000001,2,'webmainT')");
                    Assert.Contains("../cmpPlay2.aspx?movieID=" + Series, web.Get(template + "/mv.aspx?movieID=" + Series));
                });
            });
        }
    }
}
