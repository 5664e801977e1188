/*
 * Drives the cache admin web site over HTTP and checks its pages and XML endpoints against rows
 * the tests put straight into the database. Each test gets a fresh instance, so the constructor
 * first seeds a uniquely tagged admin login and cache site and logs in as that admin. The test
 * then adds its own files, hits, downloads and flow rows through the helpers and compares what the
 * site returns with values worked out from those rows. Dispose removes everything matching the tag
 * or host, child rows before the rows they reference. Tests that change shared rows restore them
 * in a finally block.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

namespace Tests.WebCache
{
    // The cache admin site through the running site, logged in as the test's own adminInfo row,
    // on the test's own cache site, files, hits and downloads.
    public class CacheSiteTests : IDisposable
    {
        /// <summary>
        /// Six hex characters of a new GUID make every name, host and admin ID unique to one test
        /// instance, so the cleanup LIKE and equality filters match only this test's rows.
        /// </summary>
        readonly string tag = "ct" + Guid.NewGuid().ToString("N").Substring(0, 6);
        readonly string host;
        readonly int siteId;
        readonly CacheSession web;
        /// <summary>
        /// A fixed day far in the past, queried as searchDate=2001-02-03. Dispose's
        /// runTime&lt;'2002-01-01' and mirrorTime&lt;'2002-01-01' filters remove rows placed on it.
        /// </summary>
        static readonly DateTime Day = new DateTime(2001, 2, 3);

        /// <summary>
        /// The admin row must exist before LoggedIn runs. The site starts with isOpenHit=1 and
        /// isOpenDownLoad=0, which the site-settings test flips to prove a save happened.
        /// </summary>
        public CacheSiteTests()
        {
            host = tag + ".test";
            CacheSession.Exec("insert into adminInfo values(@0,@1,@0)", tag, "pw" + tag);
            CacheSession.Exec("insert into cacheSite(siteName,httphost,isOpenHit,isOpenDownLoad) values(@0,@1,1,0)", "站" + tag, host);
            siteId = Convert.ToInt32(CacheSession.Scalar("select id from cacheSite where httphost=@0", host));
            web = CacheSession.LoggedIn(tag, "pw" + tag);
        }

        /// <summary>
        /// cachelog and hitLog are found through subqueries on their parent tables, so they must be
        /// deleted before cachedownload and cachechildmovie. Otherwise those rows could no longer
        /// be found and would remain.
        /// </summary>
        public void Dispose()
        {
            CacheSession.Exec("delete from cachelog where cacheID in (select cacheID from cachedownload where httphost like @0)", "%" + host);
            CacheSession.Exec("delete from cachedownload where httphost like @0", "%" + host);
            CacheSession.Exec("delete from hitLog where fileID in (select cachefileID from cachechildmovie where srvhost like @0)", "%" + host);
            CacheSession.Exec("delete from cachechildmovie where srvhost like @0", "%" + host);
            CacheSession.Exec("delete from cacheSite where httphost=@0", host);
            // flow_up=1234567 is the marker value the recent-flow tests insert. Old dates catch
            // the rows placed on Day.
            CacheSession.Exec("delete from runInfo where runTime<'2002-01-01' or flow_up=1234567");
            CacheSession.Exec("delete from mirrorInfo where mirrorTime<'2002-01-01'");
            CacheSession.Exec("delete from adminLog where adminName=@0", tag);
            CacheSession.Exec("delete from adminInfo where adminID=@0", tag);
        }

        /// <summary>
        /// Returns the new row's ID by looking it up by file name, which works because every name a
        /// test passes starts with its unique tag.
        /// </summary>
        int AddFile(string name, long size, DateTime cacheTime, int hits, int cacheType = 0)
        {
            CacheSession.Exec("insert into cachechildmovie(fileName,fileSize,srvhost,disk,cacheType,cacheTime,hitCount,SavePath) values(@0,@1,@2,'D',@3,@4,@5,@6)",
                name, size, "v1." + host, cacheType, cacheTime, hits, @"D:\cache\" + name);
            return Convert.ToInt32(CacheSession.Scalar("select cachefileID from cachechildmovie where fileName=@0", name));
        }

        void AddHit(int fileId, DateTime time)
        {
            CacheSession.Exec("insert into hitLog(fileID,userIP,hitTime) values(@0,'10.7.7.7',@1)", fileId, time);
        }

        /// <summary>
        /// Adds a finished download and, through INSERT…SELECT, a cachelog row that picks up the
        /// cacheID the database just assigned to it. Both rows use the finish time.
        /// </summary>
        void AddDownload(string name, long size, DateTime finish)
        {
            CacheSession.Exec("insert into cachedownload(userIP,fileName,httphost,disk,MovieSize,downLoadSize,MovieRate,State,FinishTime) values('10.7.7.8',@0,@1,'D',@2,@2,'100',1,@3)",
                name, "www." + host, size, finish);
            CacheSession.Exec("insert into cachelog(cacheID,type,logTime) select cacheID,1,@1 from cachedownload where fileName=@0", name, finish);
        }

        /// <summary>
        /// Throws a NullReferenceException, failing the test, when the XPath matches nothing.
        /// </summary>
        static string Text(XmlDocument doc, string xpath)
        {
            return doc.SelectSingleNode(xpath).InnerText;
        }

        /// <summary>
        /// Uses a fresh, anonymous session, so the first request is redirected. The one failed
        /// login should add exactly one adminLog row for the tag.
        /// </summary>
        [Fact]
        public void Login_post_logs_in_and_the_page_itself_is_refused()
        {
            CacheSession anon = new CacheSession();
            anon.Send("default.aspx");
            Assert.Equal("/Expired.aspx", anon.Location);
            Assert.Contains("账号或密码错误", anon.Send("default.aspx", "txtUserName=" + tag + "&txtPassword=wrong"));
            Assert.Contains("操作超时", anon.Send("yunxingzhuangtai.aspx"));
            Assert.DoesNotContain("<table", anon.Send("shujujilu.aspx"));
            foreach (string page in new[] { "getCacheSiteInfo", "getDiskInfo2", "getDB_getNetCardInfo", "getDB_getNetCardInfo2" })
                Assert.Equal("操作超时！", CacheSession.Msg(anon.Xml(page + ".aspx")));
            anon.Send("default.aspx", "txtUserName=" + tag + "&txtPassword=pw" + tag);
            Assert.EndsWith("/lanbedexCache/yunxingzhuangtai.aspx", anon.Location);
            Assert.DoesNotContain("操作超时", anon.Send("yunxingzhuangtai.aspx"));
            Assert.Equal(1L, CacheSession.Scalar("select count(*) from adminLog where adminName=@0 and runType=0 and runInfo='登录失败'", tag));
        }

        /// <summary>
        /// The hit is dated one minute ahead so that it is the newest one. 3000000000 bytes / 1024³
        /// ≈ 2.794, shown as 2.79GB. The runInfo flow of 1234567 bytes / 1048576 ≈ 1.177, shown as
        /// the 1.18MB peak. The zero-size download must still be listed.
        /// </summary>
        [Fact]
        public void Run_status_shows_the_newest_hit_finished_downloads_and_the_day_peak()
        {
            int id = AddFile(tag + ".mp4", 3000000000, DateTime.Now.AddMinutes(-30), 1);
            AddHit(id, DateTime.Now.AddMinutes(1));
            AddDownload(tag + "d.mp4", 3000000000, DateTime.Now);
            AddDownload(tag + "z.mp4", 0, DateTime.Now.AddMinutes(-1));
            CacheSession.Exec("insert into runInfo(runTime,flow_up,flow_down,flow) values(@0,1234567,0,1234567)", DateTime.Now.AddMinutes(-10));
            string html = web.Send("yunxingzhuangtai.aspx");
            Assert.Matches("10\\.7\\.7\\.7</td>.*" + tag + "\\.mp4</td>.*2\\.79GB</td>.*站" + tag, html);
            Assert.Matches("10\\.7\\.7\\.8</td>.*" + tag + "d\\.mp4</td>.*2\\.79GB", html);
            Assert.Contains("最近24小时服务高峰：<span>1.18MB</span>", html);
            Assert.Contains(tag + "z.mp4", html);
        }

        /// <summary>
        /// The file's cacheTime lies two minutes ahead, so it heads the newest list. Its long name
        /// is cut to the tag, "..." and its last eight characters, with the full name kept in the
        /// title attribute. 2048 bytes shows as 2KB, and cacheType 1 shows as 导入缓存.
        /// </summary>
        [Fact]
        public void Data_record_lists_the_newest_cached_files_with_their_type()
        {
            AddFile(tag + "-a-long-file-name.mp4", 2048, DateTime.Now.AddMinutes(2), 0, 1);
            AddDownload(tag + "z.mp4", 0, DateTime.Now);
            string html = web.Send("shujujilu.aspx");
            Assert.Contains(tag + "z.mp4", html);
            Assert.Matches("title=\"" + tag + "-a-long-file-name.mp4\">" + tag + "...name.mp4</td>.*2KB</td>.*站" + tag + "</td>.*D</td>.*导入缓存", html);
        }

        [Fact]
        public void Clean_settings_are_saved_and_shown()
        {
            // Reads the single cleanInfo row first so that the finally block can write the same
            // six values back in the same column order.
            object[] old = new object[6];
            using (var r = MySql.Data.MySqlClient.MySqlHelper.ExecuteReader(CacheSession.Conn, "select isAuto,miniNum_restSpace,maxNum_deleteSpace,daysAgo_cacheTime,hitCount_lessthan,days_hitTime from cleanInfo"))
            {
                r.Read();
                r.GetValues(old);
            }
            try
            {
                // The sitesStr value "-"+host should set isClean on this test's site. The page
                // echoes the saved values as JSON, with isAuto read back as True.
                XmlDocument doc = web.Xml("submitCleanInfo.aspx?isAuto=1&mininum_restSpace=12&maxnum_deleteSpace=22&daysago_cacheTime=32&hitCount_lessthan=3&days_hit0=8&sitesStr=-" + host);
                Assert.Equal("修改成功！", CacheSession.Msg(doc));
                Assert.Equal(1, Convert.ToInt32(CacheSession.Scalar("select isClean from cacheSite where id=@0", siteId)));
                Assert.Equal(1L, CacheSession.Scalar("select count(*) from adminLog where adminName=@0 and runType=2", tag));
                Assert.Contains("var cleanInfoStr='{\"mininum_restSpace\":\"12\",\"maxnum_deleteSpace\":\"22\",\"daysago_cacheTime\":\"32\",\"hitCount_lessthan\":\"3\",\"days_hit0\":\"8\",\"isAuto\":\"True\"}';",
                    web.Send("huancunqingli.aspx"));
            }
            finally
            {
                CacheSession.Exec("update cleanInfo set isAuto=@0,miniNum_restSpace=@1,maxNum_deleteSpace=@2,daysAgo_cacheTime=@3,hitCount_lessthan=@4,days_hitTime=@5", old);
            }
        }

        /// <summary>
        /// Flows are shown in megabytes with at most two decimals: 1234567 → 1.18, 5767168 /
        /// 1048576 = 5.5, and 1048576 → 1. The XPath predicates find this test's row among others
        /// from the past hour.
        /// </summary>
        [Fact]
        public void Flow_of_the_last_hour_in_megabytes()
        {
            CacheSession.Exec("insert into runInfo(runTime,flow_up,flow_down,flow,flow_web,flow_video) values(@0,1234567,5767168,5767168,1048576,0)", DateTime.Now.AddMinutes(-10));
            XmlDocument run = web.Xml("getRun_1.aspx");
            Assert.Equal("5.5", Text(run, "//result[flow_up='1.18']/flow_down"));
            XmlDocument mirror = web.Xml("getMirror_1.aspx");
            Assert.Equal("1", Text(mirror, "//result[flow='5.5']/flow_web"));
        }

        /// <summary>
        /// Each row goes into both runInfo and mirrorInfo. The 05:12 and 05:42 rows add up to one
        /// hour, 100+200=300 and 10+20=30. The 07:00 row gives a second hour, and the next day's
        /// row falls outside the date, so runs have two result2 nodes.
        /// </summary>
        [Fact]
        public void Flow_by_hour_of_a_chosen_day()
        {
            foreach (var row in new[] { new object[] { Day.AddHours(5.2), 100, 10 }, new object[] { Day.AddHours(5.7), 200, 20 }, new object[] { Day.AddHours(7), 1, 2 }, new object[] { Day.AddDays(1), 50, 50 } })
            {
                CacheSession.Exec("insert into runInfo(runTime,flow_up,flow_down) values(@0,@1,@2)", row);
                CacheSession.Exec("insert into mirrorInfo(mirrorTime,flow,flow_web,flow_video) values(@0,@1,@2,0)", row);
            }
            XmlDocument run = web.Xml("getRun_date.aspx?searchDate=2001-02-03");
            Assert.Equal(2, run.SelectNodes("//result2").Count);
            Assert.Equal("300", Text(run, "//result2[dateTime='2001-02-03 05']/alls_hour_up"));
            Assert.Equal("2", Text(run, "//result2[dateTime='2001-02-03 07']/alls_hour_down"));
            XmlDocument compare = web.Xml("getCompare_date.aspx?searchDate=2001-02-03");
            Assert.Equal("1", Text(compare, "//result[dateTime='2001-02-03 07']/alls_hour"));
            Assert.Equal("30", Text(compare, "//result2[dateTime='2001-02-03 05']/videos_hour"));
            XmlDocument mirror = web.Xml("getMirror_num.aspx?searchDate=2001-02-03");
            Assert.Equal("300", Text(mirror, "//result2[dateTime='2001-02-03 05']/alls_hour"));
            Assert.Equal(3, mirror.SelectNodes("//result").Count);
        }

        [Fact]
        public void Cached_files_and_hits_per_hour_of_the_last_day()
        {
            // Three hours back keeps the rows inside the last 24 hours. The hour key uses the same
            // "yyyy-MM-dd HH" format the endpoints return: two files were cached in that hour and
            // three hits were logged.
            DateTime t = DateTime.Now.AddHours(-3);
            int id = AddFile(tag + "1.mp4", 1, t, 0);
            AddFile(tag + "2.mp4", 1, t, 0);
            AddHit(id, t);
            AddHit(id, t);
            AddHit(id, t);
            string hour = t.ToString("yyyy-MM-dd HH");
            Assert.Equal("2", Text(web.Xml("getCache_24.aspx"), "//result[dateTime='" + hour + "']/dtCount"));
            Assert.Equal("3", Text(web.Xml("getHit_24.aspx"), "//result[dateTime='" + hour + "']/dtCount"));
        }

        /// <summary>
        /// With hit counts of 0, 3 and 25, the total is 28, the highest is 25 and the size is
        /// 1000+2000+3000=6000. The buckets put one file in each of the first, second and fifth
        /// files nodes.
        /// </summary>
        [Fact]
        public void Hit_analysis_of_a_chosen_day()
        {
            AddFile(tag + "1.mp4", 1000, Day.AddHours(1), 0);
            AddFile(tag + "2.mp4", 2000, Day.AddHours(2), 3);
            AddFile(tag + "3.mp4", 3000, Day.AddHours(3), 25);
            XmlDocument doc = web.Xml("getHit_date.aspx?searchDate=2001-02-03");
            Assert.Equal("3", Text(doc, "/root/all/all_files"));
            Assert.Equal("28", Text(doc, "/root/all/all_hit"));
            Assert.Equal("25", Text(doc, "/root/all/all_hit_highest"));
            XmlNodeList buckets = doc.SelectNodes("/root/file_hit/files");
            Assert.Equal("1 1 0 0 1", buckets[0].InnerText + " " + buckets[1].InnerText + " " + buckets[2].InnerText + " " + buckets[3].InnerText + " " + buckets[4].InnerText);
            Assert.Equal("28", Text(doc, "//webSites_hit_sum[webSite='站" + tag + "']/webSite_hit_sum"));
            Assert.Equal("3", Text(doc, "//webSites_file_sum[webSite='站" + tag + "']/webSite_file_sum"));
            Assert.Equal("6000", Text(doc, "//webSites_file_size[webSite='站" + tag + "']/webSite_file_size"));
        }

        /// <summary>
        /// For each i, a file and a download are dated i minutes back, so i=0 is newest and comes
        /// first. With showNum=2, the three tagged 缓存 rows fill page 1 with two and page 2 with
        /// one. The " &amp; " rows are added to check that a URL-encoded space and ampersand in the
        /// filter ("%20%26") still match.
        /// </summary>
        [Fact]
        public void File_hit_and_cache_lists_are_paged()
        {
            for (int i = 0; i < 3; i++)
            {
                AddHit(AddFile(tag + "缓存" + i + ".mp4", 1, DateTime.Now.AddMinutes(-i), i), DateTime.Now.AddMinutes(-i));
                AddDownload(tag + "缓存d" + i + ".mp4", 1, DateTime.Now.AddMinutes(-i));
            }
            AddHit(AddFile(tag + " & f.mp4", 1, DateTime.Now, 0), DateTime.Now);
            AddDownload(tag + " & d.mp4", 1, DateTime.Now);
            foreach (string list in new[] { "getDB_getFileInfo", "getDB_getHitInfo", "getDB_getCacheInfo" })
            {
                // the file-name filter as cache.js q() sends it, in the page's encoding
                XmlDocument first = web.Xml(list + ".aspx?showNum=2&pageNum=1&fileName=" + tag + "%BB%BA%B4%E6");
                Assert.Equal("3", Text(first, "/root/result2/count"));
                // The cache list is read from cachedownload, whose names carry the extra "d".
                Assert.Equal(tag + "缓存" + (list == "getDB_getCacheInfo" ? "d0" : "0") + ".mp4", Text(first, "/root/result/fileName"));
                Assert.Equal(2, first.SelectNodes("/root/result").Count);
                Assert.Equal(1, web.Xml(list + ".aspx?showNum=2&pageNum=2&fileName=" + tag + "%BB%BA%B4%E6").SelectNodes("/root/result").Count);
                Assert.Equal(tag + " & " + (list == "getDB_getCacheInfo" ? "d" : "f") + ".mp4", Text(web.Xml(list + ".aspx?showNum=2&pageNum=1&fileName=" + tag + "%20%26"), "/root/result/fileName"));
            }
        }

        /// <summary>
        /// The two log rows are found again by the IDs the list returns, joined with a trailing
        /// comma. Deleting without xitonggongju.aspx as the second argument is refused. With it,
        /// both are deleted and two runType=6 rows are added for the tag.
        /// </summary>
        [Fact]
        public void Admin_log_is_listed_and_deleted_from_the_tools_page()
        {
            CacheSession.Exec("insert into adminLog(adminName,runIP,runType,runInfo,runTime) values(@0,'1.2.3.4',1,'a',now()),(@0,'1.2.3.4',1,'b',now())", tag);
            XmlDocument list = web.Xml("getDB_getAdminLog.aspx?adminLogType=1&adminName=" + tag);
            Assert.Equal("2", Text(list, "/root/result2/count"));
            string ids = "";
            foreach (XmlNode n in list.SelectNodes("/root/result/id")) ids += n.InnerText + ",";
            Assert.Equal("删除日志操作违规！删除失败！", CacheSession.Msg(web.Xml("getDB_deleteAdminLog.aspx?ids=" + ids)));
            Assert.Equal("共删除2条日志，删除成功！", CacheSession.Msg(web.Xml("getDB_deleteAdminLog.aspx?ids=" + ids, "xitonggongju.aspx")));
            Assert.Equal("0", Text(web.Xml("getDB_getAdminLog.aspx?adminLogType=1&adminName=" + tag), "/root/result2/count"));
            Assert.Equal(2L, CacheSession.Scalar("select count(*) from adminLog where adminName=@0 and runType=6", tag));
        }

        /// <summary>
        /// This test changes the shared 'admin' row, so the finally block puts the old password
        /// back even when an assertion fails. Prefixing the password with x makes it wrong for the
        /// first call.
        /// </summary>
        [Fact]
        public void Password_of_admin_is_changed_from_the_tools_page()
        {
            string old = (string)CacheSession.Scalar("select adminPwd from adminInfo where adminID='admin'");
            try
            {
                Assert.Equal("输入旧密码错误！修改失败！", CacheSession.Msg(web.Xml("getDB_updatePwd.aspx?oldPwd=x" + old + "&newPwd=" + tag, "xitonggongju.aspx")));
                Assert.Equal("修改密码成功！", CacheSession.Msg(web.Xml("getDB_updatePwd.aspx?oldPwd=" + old + "&newPwd=" + tag, "xitonggongju.aspx")));
                Assert.Equal(tag, CacheSession.Scalar("select adminPwd from adminInfo where adminID='admin'"));
            }
            finally
            {
                CacheSession.Exec("update adminInfo set adminPwd=@0 where adminID='admin'", old);
            }
        }

        /// <summary>
        /// Backup is refused without xitonggongju.aspx as the second argument. Restart and shutdown
        /// are accepted without it, and shutdown adds one runType=5 log row.
        /// </summary>
        [Fact]
        public void Backup_restore_restart_and_shutdown_reach_the_detect_service()
        {
            Assert.Equal("操作超时！", CacheSession.Msg(web.Xml("getDB_backup.aspx?backup=1")));
            Assert.Equal("备份成功!...", CacheSession.Msg(web.Xml("getDB_backup.aspx?backup=1", "xitonggongju.aspx")));
            Assert.Equal("恢复成功!...", CacheSession.Msg(web.Xml("getDB_backup.aspx?backup=0", "xitonggongju.aspx")));
            Assert.Equal("正在重启服务器...", CacheSession.Msg(web.Xml("getDB_reStartPC.aspx?bRestart=1")));
            Assert.Equal("正在关机...", CacheSession.Msg(web.Xml("getDB_reStartPC.aspx?bRestart=0")));
            Assert.Equal(1L, CacheSession.Scalar("select count(*) from adminLog where adminName=@0 and runType=5 and runInfo='正在关机'", tag));
        }

        /// <summary>
        /// Any existing '/' row is deleted first so the update starts from its absence. The call
        /// without fuwuqipeizhi.aspx returns "0", and the call with it returns "1". The 'Z' row,
        /// inserted directly, is listed under diskInfo_error, while '/' appears as diskInfo_ after
        /// updateType=0.
        /// </summary>
        [Fact]
        public void Disk_is_set_for_caching_and_listed_with_its_space_and_a_missing_one_flagged()
        {
            CacheSession.Exec("delete from diskInfo where diskName='/'");
            try
            {
                Assert.Equal("0", CacheSession.Msg(web.Xml("getDB_updateDiskInfo.aspx?updateType=1&diskName=/")));
                Assert.Equal("1", CacheSession.Msg(web.Xml("getDB_updateDiskInfo.aspx?updateType=1&diskName=/", "fuwuqipeizhi.aspx")));
                XmlDocument disks = web.Xml("getDiskInfo2.aspx");
                Assert.Equal("False", Text(disks, "//diskInfo[diskName='/']/isClean"));
                Assert.EndsWith("B", Text(disks, "//diskInfo[diskName='/']/diskSize"));
                Assert.Equal("1", CacheSession.Msg(web.Xml("getDB_updateDiskInfo.aspx?updateType=0&diskName=/", "fuwuqipeizhi.aspx")));
                CacheSession.Exec("insert into diskInfo(diskName) values('Z')");
                disks = web.Xml("getDiskInfo2.aspx");
                Assert.NotNull(disks.SelectSingleNode("//diskInfo_[diskName='/']"));
                Assert.NotNull(disks.SelectSingleNode("//diskInfo_error[diskName='Z']"));
            }
            finally
            {
                CacheSession.Exec("delete from diskInfo where diskName in ('/','Z')");
            }
        }

        /// <summary>
        /// Takes the first card the site lists. type=-1 deletes that card's networkcardinfo row,
        /// and a card row the site does not list, here the tag, is removed by the next
        /// getDB_getNetCardInfo2 call. The finally block deletes both IDs.
        /// </summary>
        [Fact]
        public void Network_card_role_is_stored_the_cache_service_restarted_and_absent_cards_dropped()
        {
            string card = Text(web.Xml("getDB_getNetCardInfo2.aspx"), "/root/netCard1/id");
            try
            {
                Assert.Equal("修改网卡信息成功！", CacheSession.Msg(web.Xml("getDB_updateNetWorkCardInfo.aspx?type=0&ip=10.9.8.7&cardID=" + card, "fuwuqipeizhi.aspx")));
                Assert.Equal(1L, CacheSession.Scalar("select count(*) from adminLog where adminName=@0 and runType=7 and runInfo='修改网卡信息成功！'", tag));
                XmlDocument cards = web.Xml("getDB_getNetCardInfo.aspx");
                Assert.Equal("10.9.8.7", Text(cards, "//netCard[id='" + card + "']/ip"));
                Assert.Equal("0", Text(cards, "//netCard[id='" + card + "']/type"));
                Assert.Equal("修改网卡信息成功！", CacheSession.Msg(web.Xml("getDB_updateNetWorkCardInfo.aspx?type=-1&ip=-&cardID=" + card, "fuwuqipeizhi.aspx")));
                Assert.Equal(0L, CacheSession.Scalar("select count(*) from networkcardinfo where cardID=@0", card));
                CacheSession.Exec("insert into networkcardinfo values(@0,0,'1.1.1.1')", tag);
                web.Xml("getDB_getNetCardInfo2.aspx");
                Assert.Equal(0L, CacheSession.Scalar("select count(*) from networkcardinfo where cardID=@0", tag));
            }
            finally
            {
                CacheSession.Exec("delete from networkcardinfo where cardID in (@0,@1)", card, tag);
            }
        }

        [Fact]
        public void Site_settings_are_saved_from_the_site_page()
        {
            // "siteId-0-1|" sets isOpenHit to 0 and isOpenDownLoad to 1, the reverse of the
            // constructor. It is refused without wangzhanpeizhi.aspx as the second argument.
            Assert.Equal("修改操作违规！修改失败！", CacheSession.Msg(web.Xml("getDB_updateCacheSite.aspx?setSiteStr=" + siteId + "-0-1|")));
            Assert.Equal("修改成功！", CacheSession.Msg(web.Xml("getDB_updateCacheSite.aspx?setSiteStr=" + siteId + "-0-1|", "wangzhanpeizhi.aspx")));
            XmlDocument sites = web.Xml("getCacheSiteInfo.aspx");
            Assert.Equal("0", Text(sites, "//cacheSite[httphost='" + host + "']/isOpenHit"));
            Assert.Equal("1", Text(sites, "//cacheSite[httphost='" + host + "']/isOpenDownLoad"));
            Assert.Equal(1L, CacheSession.Scalar("select count(*) from adminLog where adminName=@0 and runType=9 and runInfo='修改成功！'", tag));
        }

        [Fact]
        public void Player_gets_the_file_on_the_streaming_port_and_the_cpu_page_lists_processors()
        {
            // the stream server's port is the listen of conf/ProgramFiles/lanbedex/log/temp.dat
            int id = AddFile(tag + ".mp4", 1, DateTime.Now, 0);
            // The player URL is built from the file name and starts at position 0. A non-numeric
            // cachefileID gets the error page.
            Assert.Matches("<video src=\"http://127.0.0.1:8088/cache/" + tag + ".mp4\\?start=0\"", web.Send("ckplay.aspx?cachefileID=" + id));
            Assert.Contains("操作错误！", web.Send("ckplay.aspx?cachefileID=x"));
            Assert.Matches("cpu信息=*<br />Processor 0<br />", web.Send("a.aspx"));
        }
    }
}
