/*
 * Drives the running admin site through WebSession and checks each result three ways: the returned
 * Html, the redirect address in Location, and the database through WebSession.Scalar. Exec seeds
 * and removes rows. Movies and users are named with the class-wide Tag, so the LIKE deletes in
 * finally remove only rows made here. Tests that change shared settings (the admin login, user
 * level 4, the information switches) read the old values first and write them back in finally.
 * Location is null when a request was not redirected.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests.WebAdmin
{
    // The jobs of the admin site lanbedexAdmin/ (014) through the running site, on the tests' own rows.
    public class AdminSiteTests
    {
        /// <summary>
        /// Tag is static, so every test in the class shares one prefix: "adm" plus 8 hex digits of
        /// a Guid.
        /// </summary>
        static readonly string Tag = "adm" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Names are Tag plus a two-digit index, and both hit count and join time grow with the
        /// index. Example: count 11 gives Tag00 to Tag10, and Tag10 is the newest with the most
        /// hits. The ids come back in index order.
        /// </summary>
        static string[] AddMovies(int count, int classID, string name)
        {
            var ids = Enumerable.Range(0, count).Select(i => Guid.NewGuid().ToString()).ToArray();
            for (int i = 0; i < count; i++)
            {
                WebSession.Exec("insert into movie(MovieID,MovieName,MovieClassID,MovieAreaID,userLevelID,HitCount,MovieJoinTime,isAll,IsDelete,Recommended) values(@0,@1,@2,1,0,@3,@4,false,false,false)",
                    ids[i], name + i.ToString("00"), classID, i, DateTime.Now.AddMinutes(i));
            }
            return ids;
        }

        /// <summary>
        /// The prefix also matches longer names such as Tag + "剧01".
        /// </summary>
        static void DropMovies(string name)
        {
            WebSession.Exec("delete from movie where MovieName like @0", name + "%");
        }

        static int AddUser(string name, int level)
        {
            WebSession.Exec("insert into users(userName,userPwd,userLevelID,userUpTime,userExpiration,userUpIP) values(@0,'x',@1,now(),'2030-01-01','127.0.0.1')", name, level);
            // The generated userID is read back by name, which is unique only because the name
            // carries Tag.
            return Convert.ToInt32(WebSession.Scalar("select userID from users where userName=@0", name));
        }

        [Fact]
        public void Bootstrap_login_and_the_gate()
        {
            var web = new WebSession();
            web.Get("lanbedexAdmin/Default.aspx");
            Assert.EndsWith("lanbedexAdmin/login.aspx", web.Location);
            Assert.Equal("admin", WebSession.Scalar("select adminName from admins where adminID=1"));
            // COUNT comes back as a long, hence 5L.
            Assert.Equal(5L, WebSession.Scalar("select count(*) from userlevels"));
            Assert.NotNull(WebSession.Scalar("show tables like 'iparea'"));

            foreach (var page in new[] { "right", "adminRun", "moviesRun", "dsjIsAll", "dsjIsAllTip", "movieEditWithClass", "usersRun", "userEdit", "userLevelsRun", "usersOnLine", "ipAreasRun", "ipAreaEdit", "movieDelete", "userDelete" })
            {
                web.Get("lanbedexAdmin/" + page + ".aspx");
                // The page name is the assert's message, so a failure names the page that did not
                // redirect.
                Assert.True(web.Location != null && web.Location.EndsWith("lanbedexAdmin/login.aspx"), page);
            }
            web.Get("lanbedexAdmin/login.aspx");
            web.PostBack("txtName", "admin", "txtPwd", "wrong", "btnSubmit", "登录");
            // A failed login is not redirected; it stays on the page and shows the error.
            Assert.Null(web.Location);
            Assert.Contains("账号或者密码错误", web.Html);

            // WebSession.Admin() returns a logged-in session whose last redirect went to
            // main.aspx.
            web = WebSession.Admin();
            Assert.EndsWith("main.aspx", web.Location);
            web.Get("lanbedexAdmin/right.aspx");
            Assert.Null(web.Location);
            Assert.Contains("总共登陆了", web.Html);
        }

        [Fact]
        public void Admin_changes_name_and_password()
        {
            var web = WebSession.Admin();
            web.Get("lanbedexAdmin/adminRun.aspx");
            Assert.Contains("value=\"admin\"", web.Html);
            web.PostBack("txtName", Tag, "txtPwd", "pw" + Tag, "btnChange", "修改");
            try
            {
                Assert.Contains("修改成功", web.Html);
                Assert.EndsWith("main.aspx", WebSession.Admin(Tag, "pw" + Tag).Location);
                // After the change the default credentials no longer log in, which the null
                // Location shows.
                Assert.Null(WebSession.Admin().Location);
            }
            finally
            {
                // Logging in with the new credentials and posting the default name and password
                // back restores the login the other tests use.
                web = WebSession.Admin(Tag, "pw" + Tag);
                web.Get("lanbedexAdmin/adminRun.aspx");
                web.PostBack("txtName", "admin", "txtPwd", "admin888", "btnChange", "修改");
                Assert.EndsWith("main.aspx", WebSession.Admin().Location);
            }
        }

        [Fact]
        public void Movie_list_filters_sorts_and_pages()
        {
            // Eleven movies fill one page of ten, Tag00 to Tag09, and leave Tag10 for page 2, as
            // the asserts check.
            var ids = AddMovies(11, 3, Tag);
            try
            {
                var web = WebSession.Admin();
                web.Get("lanbedexAdmin/moviesRun.aspx?searchStr=" + Tag);
                Assert.Contains(Tag + "00", web.Html);
                Assert.DoesNotContain(Tag + "10", web.Html);
                Assert.Contains("moviesRun.aspx?pageIndex=2", web.Html);
                web.Get("lanbedexAdmin/moviesRun.aspx?pageIndex=2&movieClassID=0&movieInfoIndex=0&searchStr=" + Tag);
                Assert.Contains(Tag + "10", web.Html);
                Assert.DoesNotContain(Tag + "09", web.Html);

                web.Get("lanbedexAdmin/moviesRun.aspx?movieInfoIndex=2&searchStr=" + Tag);
                // movieInfoIndex=2 puts Tag10 before Tag09, a descending order on values that grow
                // with the index.
                Assert.True(web.Html.IndexOf(Tag + "10") < web.Html.IndexOf(Tag + "09"));

                web.Get("lanbedexAdmin/moviesRun.aspx");
                web.PostBack("txtMovieInfo", Tag, "btnSearchMovies", "搜索");
                Assert.Contains(Tag + "05", web.Html);
                string class3 = WebSession.Scalar("select MovieClassName from movieclass where MovieClassID=3").ToString();
                // Setting __EVENTTARGET to ddlMovieClass posts the drop-down change, and the class
                // is chosen by its name text, not its id.
                web.PostBack("__EVENTTARGET", "ddlMovieClass", "ddlMovieClass", class3, "txtMovieInfo", "");
                Assert.Contains("<option selected=\"selected\" value=\"" + class3 + "\">", web.Html);
                Assert.Contains("分类：" + class3, web.Html);
                Assert.DoesNotContain("分类：" + WebSession.Scalar("select MovieClassName from movieclass where MovieClassID=1"), web.Html);
            }
            finally { DropMovies(Tag); }
        }

        [Fact]
        public void Batch_edit_of_the_checked_movies()
        {
            var ids = AddMovies(3, 1, Tag);
            try
            {
                var web = WebSession.Admin();
                // editID carries two ids separated by a comma, so only those two rows change.
                web.Get("lanbedexAdmin/movieEdit.aspx?editID=" + ids[0] + "," + ids[1] + "&pageIndex=1&movieClassID=0&movieInfoIndex=0&searchStr=");
                web.PostBack("ddlMovieClass", "2", "ddlUserLevel", "3", "ddlRecommend", "是", "ddlQXD", "清晰", "btnChangeMovieInfo", "修改");
                Assert.Contains("成功", web.Html);
                // Recommending sets RecommendTime, and all four fields must have changed on both
                // edited rows.
                Assert.Equal(2L, WebSession.Scalar("select count(*) from movie where MovieName like @0 and MovieClassID=2 and userLevelID=3 and Recommended and MovieDefinition='清晰' and RecommendTime is not null", Tag + "%"));
                // The unchecked third movie keeps class 1.
                Assert.Equal(1, WebSession.Scalar("select MovieClassID from movie where MovieID=@0", ids[2]));
            }
            finally { DropMovies(Tag); }
        }

        [Fact]
        public void Level_of_a_whole_class()
        {
            AddMovies(2, 12, Tag);
            try
            {
                var web = WebSession.Admin();
                web.Get("lanbedexAdmin/movieEditWithClass.aspx");
                // The level is set on every movie of class 12, which includes both test movies.
                web.PostBack("ddlMovieClass", "12", "ddlUserLevel", "2", "btnSetMovieLevel", "设置");
                Assert.Contains("修改成功", web.Html);
                Assert.Equal(2L, WebSession.Scalar("select count(*) from movie where MovieName like @0 and userLevelID=2", Tag + "%"));
            }
            finally { DropMovies(Tag); }
        }

        [Fact]
        public void Delete_of_the_checked_movies()
        {
            var ids = AddMovies(3, 1, Tag);
            try
            {
                var web = WebSession.Admin();
                // searchStr as listArgs() sends it, in the page's encoding, comes back in the list's address
                web.Get("lanbedexAdmin/movieDelete.aspx?delID=" + ids[0] + "," + ids[1] + "&pageIndex=1&movieClassID=0&movieInfoIndex=0&searchStr=" + WebSession.Encode(Tag + "影片"));
                Assert.Contains("删除成功", web.Html);
                Assert.Contains("&searchStr=" + Tag + "影片';", web.Html);
                // One of the three movies, the unchecked one, remains.
                Assert.Equal(1L, WebSession.Scalar("select count(*) from movie where MovieName like @0", Tag + "%"));
                web.Get("lanbedexAdmin/movieDelete.aspx");
                // Without delID the page answers with 请先登录 even to the logged-in session.
                Assert.Contains("请先登录", web.Html);
            }
            finally { DropMovies(Tag); }
        }

        [Fact]
        public void TV_series_completeness_list_and_toggle()
        {
            var ids = AddMovies(2, 11, Tag + "剧");
            try
            {
                var web = WebSession.Admin();
                web.Get("lanbedexAdmin/dsjIsAll.aspx");
                web.PostBack("txtMovieInfo", Tag + "剧", "Button1", "搜索");
                // The search postback answers with a redirect, and this Get follows it.
                web.Get(web.Location);
                Assert.Contains(Tag + "剧01", web.Html);
                Assert.Contains("<td>否</td>", web.Html);
                // isAll=1 marks both listed series complete, and isAll=0 later clears one, leaving
                // a count of 1.
                web.Get("lanbedexAdmin/dsjIsAllTip.aspx?editID=" + ids[0] + "," + ids[1] + "&isAll=1");
                Assert.Contains("处理成功", web.Html);
                Assert.Equal(2L, WebSession.Scalar("select count(*) from movie where MovieName like @0 and isAll", Tag + "%"));
                web.Get("lanbedexAdmin/dsjIsAll.aspx?searchStr=" + Tag);
                Assert.Contains("<td>是</td>", web.Html);
                web.Get("lanbedexAdmin/dsjIsAllTip.aspx?editID=" + ids[0] + "&isAll=0");
                Assert.Equal(1L, WebSession.Scalar("select count(*) from movie where MovieName like @0 and isAll", Tag + "%"));
            }
            finally { DropMovies(Tag); }
        }

        [Fact]
        public void Member_list_edit_and_delete()
        {
            int id = AddUser(Tag + "a", 1), id2 = AddUser(Tag + "b", 2);
            try
            {
                // Locking the second user is what brings the red √ into the list.
                WebSession.Exec("update users set userIsLock=true where userID=@0", id2);
                var web = WebSession.Admin();
                web.Get("lanbedexAdmin/usersRun.aspx");
                Assert.Contains("<option selected=\"selected\" value=\"全部级别\">", web.Html);
                web.PostBack("txtUserName", Tag, "Button1", "搜索");
                Assert.Contains(Tag + "a", web.Html);
                Assert.Contains("<font color='red'>√</font>", web.Html);
                Assert.Contains("userEdit.aspx?userID=" + id, web.Html);

                web.Get("lanbedexAdmin/userEdit.aspx?userID=" + id + "&pageIndex=1&userLevelID=5&sortID=0&searchStr=");
                Assert.Contains("value=\"" + Tag + "a\"", web.Html);
                // The level is chosen by its name as read from userlevels, and checked boxes are
                // posted as "on".
                web.PostBack("ddlUserLevels", WebSession.Scalar("select userLevelName from userlevels where userLevelID=3").ToString(), "txtExpiration", "2031-02-03", "chkboxLock", "on", "chkboxFree", "on", "btnChangeUserInfo", "修改");
                Assert.Contains("成功", web.Html);
                Assert.Equal(1L, WebSession.Scalar("select count(*) from users where userID=@0 and userLevelID=3 and userExpiration='2031-02-03' and userIsLock and userIsFree", id));

                // Both users are deleted in one request with a comma-separated delID.
                web.Get("lanbedexAdmin/userDelete.aspx?delID=" + id + "," + id2 + "&pageIndex=1&userLevelID=5&sortID=0&searchStr=");
                Assert.Contains("删除成功", web.Html);
                Assert.Equal(0L, WebSession.Scalar("select count(*) from users where userName like @0", Tag + "%"));
            }
            finally { WebSession.Exec("delete from users where userName like @0", Tag + "%"); }
        }

        [Fact]
        public void Levels_rename_and_reprice()
        {
            // Level 4's name and price are read first so that finally can restore them.
            object name = WebSession.Scalar("select userLevelName from userlevels where userLevelID=4"), money = WebSession.Scalar("select userLevelMoney from userlevels where userLevelID=4");
            var web = WebSession.Admin();
            web.Get("lanbedexAdmin/userLevelsRun.aspx");
            Assert.Contains("id=\"levelName4\"", web.Html);
            Assert.Contains("value=\"" + name + "\"", web.Html);
            try
            {
                web.PostBack("levelName4", "四级" + Tag, "levelMoney4", "99", "btnChangeLevels", "修改");
                Assert.Contains("修改成功", web.Html);
                Assert.Equal("四级" + Tag, WebSession.Scalar("select userLevelName from userlevels where userLevelID=4 and userLevelMoney=99"));
            }
            finally { WebSession.Exec("update userlevels set userLevelName=@0,userLevelMoney=@1 where userLevelID=4", name, money); }
        }

        [Fact]
        public void IP_ranges_add_and_delete()
        {
            var web = WebSession.Admin();
            web.Get("lanbedexAdmin/ipAreasRun.aspx");
            web.PostBack("ddlIpProperty", "免费观看", "txtBeginIP", "10.9.8.1", "txtEndIP", "10.9.8.200", "txtIPContent", Tag, "btnAddIpProperty", "添加");
            try
            {
                Assert.Contains("添加成功", web.Html);
                var id = WebSession.Scalar("select ipAreaID from iparea where remarks=@0 and type=2 and beginIP2=10009008001 and endIP2=10009008200", Tag);
                Assert.NotNull(id);
                web.Get("lanbedexAdmin/ipAreasRun.aspx");
                // The list links each range to ipAreaEdit.aspx with its id as delID, and opening
                // that link deletes it.
                Assert.Contains("ipAreaEdit.aspx?delID=" + id, web.Html);
                web.Get("lanbedexAdmin/ipAreaEdit.aspx?delID=" + id);
                Assert.Contains("删除成功", web.Html);
                Assert.Null(WebSession.Scalar("select ipAreaID from iparea where remarks=@0", Tag));
            }
            finally { WebSession.Exec("delete from iparea where remarks=@0", Tag); }
        }

        [Fact]
        public void Online_members_on_the_start_page()
        {
            WebSession.Exec("insert into users(userName,userPwd,userLevelID,userUpTime,userExpiration,userUpIP) values(@0,@1,1,now(),'2030-01-01','127.0.0.1')",
                Tag + "on", jiajiemi.Encrypt("pw", jiajiemi.sKey, jiajiemi.sLV));
            try
            {
                var member = new WebSession();
                member.Get("login.aspx");
                member.PostBack("txtName", Tag + "on", "txtPwd", "pw", "btnSubmit", "登录");
                // A successful member login redirects, so Location is not null.
                Assert.NotNull(member.Location);

                var web = WebSession.Admin();
                web.Get("lanbedexAdmin/right.aspx");
                Assert.Contains("<td>" + Tag + "on</td><td>127.0.0.1</td>", web.Html);
                Assert.Equal(1L, WebSession.Scalar("select count(*) from users where userName=@0 and userOnLine", Tag + "on"));
                web.Get("lanbedexAdmin/usersOnLine.aspx");
                Assert.Contains("<td>" + Tag + "on</td>", web.Html);
                web.Get("lanbedexAdmin/usersRun.aspx?searchStr=" + Tag + "on");
                // In the member list an online member is shown by a blue √.
                Assert.Contains("<td><font color='blue'>√</font></td>", web.Html);
            }
            finally { WebSession.Exec("delete from users where userName=@0", Tag + "on"); }
        }

        static bool Info(string column)
        {
            // Reads the named column of the first information row as a bool.
            return Convert.ToBoolean(WebSession.Scalar("select " + column + " from information limit 1"));
        }

        // Sets a switch of right.aspx with its check box, then returns the member page as a visitor sees it.
        static string Switch(WebSession web, string box, string column, bool on, string memberPage)
        {
            // Posts only when the stored value differs. "on" is sent as a checked box would send
            // it, and null for off.
            if (Info(column) != on)
            {
                web.PostBack("__EVENTTARGET", box, box, on ? "on" : null);
                Assert.Contains("修改成功", web.Html);
            }
            // The stored value is checked in both branches, so a switch already in the wanted
            // state is still verified.
            Assert.Equal(on, Info(column));
            // A new WebSession has no login, so the page comes back as an anonymous visitor sees
            // it.
            return new WebSession().Get(memberPage);
        }

        [Fact]
        public void Switches_change_the_member_side()
        {
            // The three switches are read before any change so that finally can write them back
            // directly.
            var old = new[] { Info("MemberFunction"), Info("LimitIP"), Info("isUp") };
            string movie = AddMovies(1, 1, Tag)[0];
            var web = WebSession.Admin();
            web.Get("lanbedexAdmin/right.aspx");
            try
            {
                // Turning isUp off makes up.aspx show 暂停注册, and turning it back on removes it.
                Assert.Contains("暂停注册", Switch(web, "chkUp", "isUp", false, "up.aspx"));
                Assert.DoesNotContain("暂停注册", Switch(web, "chkUp", "isUp", true, "up.aspx"));
                // With MemberFunction on, the member start page asks the visitor to log in.
                Assert.Contains("请先&nbsp;&nbsp;<a href='../login.aspx'>登录</a>", Switch(web, "chkUser", "MemberFunction", true, "5/Default.aspx"));
                Assert.DoesNotContain("请先", Switch(web, "chkUser", "MemberFunction", false, "5/Default.aspx"));
                // With LimitIP on, the movie page shows 限制观看 for this visitor.
                Assert.Contains("限制观看", Switch(web, "chkIP", "LimitIP", true, "5/mv.aspx?movieID=" + movie));
                Assert.DoesNotContain("限制观看", Switch(web, "chkIP", "LimitIP", false, "5/mv.aspx?movieID=" + movie));
            }
            finally
            {
                // The old switch values are written straight to the table rather than through the
                // page, so they are restored even if a postback failed.
                WebSession.Exec("update information set MemberFunction=@0,LimitIP=@1,isUp=@2", old[0], old[1], old[2]);
                DropMovies(Tag);
            }
        }
    }
}
