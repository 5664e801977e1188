/*
 * Drives the library pages of settingInfoNew ("imn" for import, "mm" for view movies) and their
 * dialogs on the fixture's UI thread. Each test inserts its own rows under a fixed id and name,
 * acts through the controls, and checks netclientdb rows or the message box texts that the fixture
 * recorded. Its finally block deletes what it inserted or what the client wrote. Modal and
 * InViewMovies carry the shared steps, and Modal lets a test fill in a dialog that blocks inside
 * the same UI call.
 */
using System.IO;
using System.Windows.Forms;
using FastMovieItem;
using MySql.Data.MySqlClient;
using Xunit;

namespace Tests.ClientRun
{
    [Collection("ClientRun")]
    public class ImportTests
    {
        readonly ClientFixture c;
        public ImportTests(ClientFixture c) { this.c = c; }

        [Fact]
        public void ImportFindsAFolderOnTheServerAndPutsItInTheLibrary()
        {
            c.BehindLogin();
            const string id = "clientrun-import-1", name = "客户端导入片";
            // The folder takes the movie's name, and the moviedbd rows below give that name an id
            // for the import to find.
            string folder = Path.Combine(c.Dir, "movies", name);
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "01.rmvb"), new byte[1000]);
            MySqlParameter[] p = { new MySqlParameter("@id", id), new MySqlParameter("@n", name) };
            // The same parameter array is used twice, once in each statement.
            ClientFixture.Sql("moviedbd", "insert into moviename(MovieName,MovieId) values(@n,@id)", p);
            ClientFixture.Sql("moviedbd", "insert into movieinfo(Id,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,MoviePlacard,MovieAge,MovieClassID1)"
                + " values(@id,@n,'',1,2,1,'导演','演员','高清','简介',700,now(),'',2009,1)", new MySqlParameter("@id", id), new MySqlParameter("@n", name));
            try
            {
                c.Ui(() =>
                {
                    settingInfoNew s = new settingInfoNew("imn");
                    s.Show();
                    // Each page is the first control in the form's Panadd panel.
                    Control page = ((Panel)ClientFixture.Get(s, "Panadd")).Controls[0];
                    ((TextBox)ClientFixture.Get(page, "txtBrowsePath")).Text = Path.Combine(c.Dir, "movies");
                    ((Button)ClientFixture.Get(page, "btnImportFolder")).PerformClick();
                });
                // Polls for up to 30 s rather than asserting right after the click, because the
                // child row is written some time after the click.
                Assert.True(c.WaitFor(() => ClientFixture.Sql("netclientdb", "select count(*) from childmovie where MovieID=@id", new MySqlParameter("@id", id)).ToString() == "1", 30));
                Assert.Equal(name, ClientFixture.Sql("netclientdb", "select MovieName from movie where MovieID=@id", new MySqlParameter("@id", id)));
            }
            finally
            {
                // The import table is cleared both by MovieID and by MovieName, to catch rows
                // stored either way.
                c.Ui(() => ClientFixture.Open("settingInfoNew").Close());
                ClientFixture.Sql("moviedbd", "delete from moviename where MovieId=@id", new MySqlParameter("@id", id));
                ClientFixture.Sql("moviedbd", "delete from movieinfo where Id=@id", new MySqlParameter("@id", id));
                foreach (string table in new[] { "movie", "childmovie", "import" })
                    ClientFixture.Sql("netclientdb", "delete from " + table + " where MovieID=@id", new MySqlParameter("@id", id));
                ClientFixture.Sql("netclientdb", "delete from import where MovieName=@n", new MySqlParameter("@n", name));
            }
        }
    
        [Fact]
        public void ViewMoviesFindsALibraryMovieByNameAndDeletesItsInfo()
        {
            c.BehindLogin();
            const string id = "clientrun-view-1", name = "客户端查看片";
            ClientFixture.Sql("netclientdb", "insert into movie(MovieID,MovieName,MovieClassID,MovieAreaID,MovieAge,MoviePlayer,IsDelete,MovieJoinTime) values(@id,@n,1,2,2009,'演员',0,now())",
                new MySqlParameter("@id", id), new MySqlParameter("@n", name));
            try
            {
                string found = c.Ui(() =>
                {
                    settingInfoNew s = new settingInfoNew("mm");
                    s.Show();
                    Control page = ((Panel)ClientFixture.Get(s, "Panadd")).Controls[0];
                    ((ComboBox)ClientFixture.Get(page, "cmbsel")).SelectedIndex = 0;
                    ((TextBox)ClientFixture.Get(page, "txtSel")).Text = name;
                    ((Button)ClientFixture.Get(page, "btnFind")).PerformClick();
                    DataGridView grid = (DataGridView)ClientFixture.Get(page, "dgwSelMovie");
                    // Row count, name and class are read before the delete changes the grid; class
                    // id 1 is expected to show as 动作片.
                    string text = grid.Rows.Count + " " + grid.Rows[0].Cells["moviename"].Value + " " + grid.Rows[0].Cells["movieclass"].Value;
                    grid.Rows[0].Selected = true;
                    ((ToolStripItem)ClientFixture.Get(page, "btnDelInfo")).PerformClick();
                    s.Close();
                    return text;
                });
                Assert.Equal("1 " + name + " 动作片", found);
                // After the delete, no row is left, so ExecuteScalar returns null.
                Assert.Null(ClientFixture.Sql("netclientdb", "select MovieName from movie where MovieID=@id", new MySqlParameter("@id", id)));
            }
            finally
            {
                ClientFixture.Sql("netclientdb", "delete from movie where MovieID=@id", new MySqlParameter("@id", id));
            }
        }

        // A movie added by hand from view movies: its file and poster on this machine, the poster copied into the web
        // site's pictures under the install root.
        [Fact]
        public void AMovieAddedByHandFromViewMoviesIsInTheLibrary()
        {
            c.BehindLogin();
            const string name = "客户端添加片";
            string dir = Path.Combine(c.Dir, "add");
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "movie.rmvb"), new byte[2048]);
            File.WriteAllBytes(Path.Combine(dir, "poster.jpg"), new byte[16]);
            // The client takes its install root from this registry value; pointing it at Dir
            // places the copied poster inside the temp folder.
            Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\lanbedex\path");
            object oldPath = reg.GetValue("path");
            reg.SetValue("path", c.Dir);
            try
            {
                c.Ui(() =>
                {
                    settingInfoNew s = new settingInfoNew("mm");
                    s.Show();
                    ClientFixture.Click(((Panel)ClientFixture.Get(s, "Panadd")).Controls[0], "btnAddMovie");
                    Form add = ClientFixture.Open("AddMovie");
                    foreach (string[] f in new[] { new[] { "txtMovieName", name }, new[] { "txtMovieOtherName", "别名" }, new[] { "txtMovieDirector", "导演乙" },
                        new[] { "txtMoviePlayer", "演员乙" }, new[] { "txtMovieAge", "2010" }, new[] { "txtSavePath", Path.Combine(dir, "movie.rmvb") },
                        new[] { "txtMoviePlacard", Path.Combine(dir, "poster.jpg") }, new[] { "richTextBox1", "简介" } })
                        ((Control)ClientFixture.Get(add, f[0])).Text = f[1];
                    ((Button)ClientFixture.Get(add, "btnADD")).PerformClick();
                    add.Close();
                    s.Close();
                });
                c.Pump(300);
                Assert.Contains("信息填写成功", c.Boxes);
                System.Data.DataRow movie = MySqlHelper.ExecuteDataRow(ClientFixture.Net + "netclientdb", "select * from movie where MovieName=@n", new MySqlParameter("@n", name));
                Assert.Equal("导演乙", movie["MovieDirector"]);
                // MoviePlacard is stored with backslashes; turning them into slashes lets
                // File.Exists find it under mono.
                Assert.True(File.Exists(movie["MoviePlacard"].ToString().Replace('\\', '/')));
                Assert.Equal(Path.Combine(dir, "movie.rmvb"), ClientFixture.Sql("netclientdb", "select SavePath from childmovie where MovieID=@id", new MySqlParameter("@id", movie["MovieID"])));
            }
            finally
            {
                // Puts back the earlier value, or deletes the value if there was none before.
                if (oldPath == null) reg.DeleteValue("path", false); else reg.SetValue("path", oldPath);
                ClientFixture.Sql("netclientdb", "delete from childmovie where MovieID in (select MovieID from movie where MovieName=@n)", new MySqlParameter("@n", name));
                ClientFixture.Sql("netclientdb", "delete from movie where MovieName=@n", new MySqlParameter("@n", name));
            }
        }

        // Runs the modal window that the action opens, filled and confirmed by fill from its own message loop.
        static void Modal(Control owner, string name, System.Action<Form> fill, System.Action open)
        {
            // Queued with BeginInvoke before open runs, because open shows the dialog with
            // ShowDialog and does not return until it closes. The dialog's own message loop then
            // runs step, which queues itself again until the named form is open and visible. fill
            // must close the form, or open never returns.
            System.Action step = null;
            step = () =>
            {
                Form f = ClientFixture.Open(name);
                if (f == null || !f.Visible) { owner.BeginInvoke(step); return; }
                fill(f);
            };
            owner.BeginInvoke(step);
            open();
        }

        // Finds the movie by name on the view movies page (in the phone library when phone), selects it and runs act
        // on the page.
        void InViewMovies(string name, bool phone, System.Action<Control> act)
        {
            c.Ui(() =>
            {
                settingInfoNew s = new settingInfoNew("mm");
                s.Show();
                Control page = ((Panel)ClientFixture.Get(s, "Panadd")).Controls[0];
                // Index 1 of cmbLanbeDex switches the page to the phone library.
                if (phone) ((ComboBox)ClientFixture.Get(page, "cmbLanbeDex")).SelectedIndex = 1;
                ((ComboBox)ClientFixture.Get(page, "cmbsel")).SelectedIndex = 0;
                ((TextBox)ClientFixture.Get(page, "txtSel")).Text = name;
                ((Button)ClientFixture.Get(page, "btnFind")).PerformClick();
                ((DataGridView)ClientFixture.Get(page, "dgwSelMovie")).Rows[0].Selected = true;
                act(page);
                s.Close();
            });
        }

        // The editor gives the selected movie the alias 新别名.
        static void EditAlias(Control page)
        {
            // btnUpdate opens the EditMovie dialog for the selected row; button1 saves the new
            // alias.
            Modal(page, "EditMovie", f =>
            {
                ((TextBox)ClientFixture.Get(f, "m_othername")).Text = "新别名";
                ((Button)ClientFixture.Get(f, "button1")).PerformClick();
                f.Close();
            }, () => ClientFixture.Click(page, "btnUpdate"));
        }

        // The tags window gives the selected movie these tags.
        static void EditTags(Control page, string tags)
        {
            // tsmiModifyTags opens the tags dialog; its text box takes the tags separated by ';'.
            Modal(page, "ModifyMovieTag", f =>
            {
                ((RichTextBox)ClientFixture.Get(f, "richTextBox1")).Text = tags;
                ((Button)ClientFixture.Get(f, "btnOK")).PerformClick();
                f.Close();
            }, () => ClientFixture.Click(page, "tsmiModifyTags"));
        }

        [Fact]
        public void ViewMoviesEditsAMovieAndItsTags()
        {
            c.BehindLogin();
            const string id = "clientrun-edit-1", name = "客户端修改片";
            ClientFixture.Sql("netclientdb", "insert into movie(MovieID,MovieName,MovieOtherName,MovieClassID,MovieClassID1,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieAge,MovieDirector,MoviePlayer,MovieSize,MovieBrief,Tags,HitCount,IsDelete,MovieJoinTime)"
                + " values(@id,@n,'旧别名',1,1,2,2,3,2009,'导演丙','演员丙',100,'简介','动作',3,0,now())", new MySqlParameter("@id", id), new MySqlParameter("@n", name));
            try
            {
                // Both edits run in one page session, one after the other, each in its own dialog.
                InViewMovies(name, false, page => { EditAlias(page); EditTags(page, "动作;客户端"); });
                // Lets queued messages run, so the boxes from the save are recorded before the
                // asserts.
                c.Pump(300);
                Assert.Contains("信息更新成功！", c.Boxes);
                Assert.Contains("修改成功!", c.Boxes);
                // Editing the tags also sets IsUpdateTags to 1.
                Assert.Equal("新别名|动作;客户端|1", ClientFixture.Sql("netclientdb", "select concat(MovieOtherName,'|',Tags,'|',IsUpdateTags) from movie where MovieID=@id", new MySqlParameter("@id", id)));
            }
            finally
            {
                ClientFixture.Sql("netclientdb", "delete from movie where MovieID=@id", new MySqlParameter("@id", id));
            }
        }

        // With the phone source chosen, the editor loads and saves the phone library's movie.
        [Fact]
        public void ViewMoviesEditsAPhoneMovie()
        {
            c.BehindLogin();
            const string id = "clientrun-edit-3", name = "客户端手机片";
            ClientFixture.Sql("netclientdb", "insert into movie_m(MovieID,MovieName,MovieOtherName,MovieClassID,MovieClassID1,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieAge,MovieDirector,MoviePlayer,MovieSize,MovieBrief,IsDelete,MovieJoinTime)"
                + " values(@id,@n,'旧别名',1,1,2,2,3,2009,'导演丁','演员丁',100,'简介',0,now())", new MySqlParameter("@id", id), new MySqlParameter("@n", name));
            try
            {
                InViewMovies(name, true, EditAlias);
                // Only movie_m is checked, since the row exists in that table only.
                Assert.Equal("新别名", ClientFixture.Sql("netclientdb", "select MovieOtherName from movie_m where MovieID=@id", new MySqlParameter("@id", id)));
            }
            finally
            {
                ClientFixture.Sql("netclientdb", "delete from movie_m where MovieID=@id", new MySqlParameter("@id", id));
            }
        }

        // A movie played more often than the tags window's hit count box holds (99999) keeps its count when only its
        // tags are edited.
        [Fact]
        public void ViewMoviesKeepsAHitCountAboveTheBoxWhenTheTagsAreEdited()
        {
            c.BehindLogin();
            const string id = "clientrun-edit-2", name = "客户端热门片";
            // HitCount 150000 is above the box's 99999 limit, and the test expects it to stay
            // 150000 after only the tags are saved.
            ClientFixture.Sql("netclientdb", "insert into movie(MovieID,MovieName,MovieClassID,MovieAreaID,MovieLanguageID,Tags,HitCount,IsDelete,MovieJoinTime)"
                + " values(@id,@n,1,2,2,'动作',150000,0,now())", new MySqlParameter("@id", id), new MySqlParameter("@n", name));
            try
            {
                InViewMovies(name, false, page => EditTags(page, "动作;热门"));
                Assert.Equal("150000|动作;热门", ClientFixture.Sql("netclientdb", "select concat(HitCount,'|',Tags) from movie where MovieID=@id", new MySqlParameter("@id", id)));
            }
            finally
            {
                ClientFixture.Sql("netclientdb", "delete from movie where MovieID=@id", new MySqlParameter("@id", id));
            }
        }
    }
}
