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
            string folder = Path.Combine(c.Dir, "movies", name);
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "01.rmvb"), new byte[1000]);
            MySqlParameter[] p = { new MySqlParameter("@id", id), new MySqlParameter("@n", name) };
            ClientFixture.Sql("moviedbd", "insert into moviename(MovieName,MovieId) values(@n,@id)", p);
            ClientFixture.Sql("moviedbd", "insert into movieinfo(Id,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,MoviePlacard,MovieAge,MovieClassID1)"
                + " values(@id,@n,'',1,2,1,'导演','演员','高清','简介',700,now(),'',2009,1)", new MySqlParameter("@id", id), new MySqlParameter("@n", name));
            try
            {
                c.Ui(() =>
                {
                    settingInfoNew s = new settingInfoNew("imn");
                    s.Show();
                    Control page = ((Panel)ClientFixture.Get(s, "Panadd")).Controls[0];
                    ((TextBox)ClientFixture.Get(page, "txtBrowsePath")).Text = Path.Combine(c.Dir, "movies");
                    ((Button)ClientFixture.Get(page, "btnImportFolder")).PerformClick();
                });
                Assert.True(c.WaitFor(() => ClientFixture.Sql("netclientdb", "select count(*) from childmovie where MovieID=@id", new MySqlParameter("@id", id)).ToString() == "1", 30));
                Assert.Equal(name, ClientFixture.Sql("netclientdb", "select MovieName from movie where MovieID=@id", new MySqlParameter("@id", id)));
            }
            finally
            {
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
                    string text = grid.Rows.Count + " " + grid.Rows[0].Cells["moviename"].Value + " " + grid.Rows[0].Cells["movieclass"].Value;
                    grid.Rows[0].Selected = true;
                    ((ToolStripItem)ClientFixture.Get(page, "btnDelInfo")).PerformClick();
                    s.Close();
                    return text;
                });
                Assert.Equal("1 " + name + " 动作片", found);
                Assert.Null(ClientFixture.Sql("netclientdb", "select MovieName from movie where MovieID=@id", new MySqlParameter("@id", id)));
            }
            finally
            {
                ClientFixture.Sql("netclientdb", "delete from movie where MovieID=@id", new MySqlParameter("@id", id));
            }
        }
    }
}
