/*
 * Sets up one shared environment for the ClientRun collection and holds it for the collection's
 * lifetime. The constructor moves into a temp folder, gives the runner's config a DownPath, starts
 * a copied HelloHost under mono on port 9886 and points the client's "Tcp" resource strings at it.
 * It also serves a random movie over HTTP on 9887 and seeds rows in the taskd, netclientdb and
 * moviedbd databases. Last, it starts an STA thread running a message loop. Tests reach forms only
 * through Ui, Pump and WaitFor, which marshal onto that thread. Dispose undoes every step in
 * roughly reverse order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using FastMovieItem;
using Xunit;

namespace Tests.ClientRun
{
    // Runs the client's forms on one UI thread, against a copy of build/HelloHost on port 9886 (the client's Hello
    // URLs from FastMovie.resx are pointed there). Message boxes are closed as they open and their texts kept.
    public class ClientFixture : IDisposable
    {
        /// <summary>
        /// Ends with "database=" so that Sql can append the database name; e.g. Sql("taskd", …)
        /// connects to taskd.
        /// </summary>
        public const string Net = "server=127.0.0.1;port=3308;uid=root;pwd=your_password;charset=utf8mb4;database=";
        /// <summary>
        /// Every reflection lookup by type name (GetType("FastMovieItem.…")) goes through this
        /// assembly.
        /// </summary>
        public static readonly Assembly Client = typeof(FastMovieItem.frmDownload).Assembly;
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "clientrun-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled by CloseBoxes on the UI thread under a lock on the list itself.
        /// </summary>
        public readonly List<string> Boxes = new List<string>();
        readonly string oldDir = Environment.CurrentDirectory;
        /// <summary>
        /// Killed and waited for in Dispose.
        /// </summary>
        readonly Process hello;
        // A movie file on this machine's HTTP server, and the server's download task for it (FileUrl is stored
        // DES-encrypted, as the client decrypts it); a server album.
        public static readonly byte[] Movie = new byte[300000];
        /// <summary>
        /// Fixed ids, so Cleanup can find rows that a run failed to remove, and tests can look
        /// these rows up.
        /// </summary>
        public const string MovieId = "clientrun-m1", FileId = "clientrun-f1", MovieName = "客户端测试片", AlbumId = "clientrun-a1";
        readonly System.Net.HttpListener web = new System.Net.HttpListener();
        // The client keeps its settings in <exe>.config, here the test runner's; the fixture gives it an appSettings
        // node and puts the file back after.
        readonly string config = Application.ExecutablePath + ".config";
        /// <summary>
        /// The config text with any appSettings element cut out; Dispose writes this text back.
        /// </summary>
        readonly string oldConfig;
        /// <summary>
        /// Created on the UI thread; Ui and Ui&lt;T&gt; invoke through it.
        /// </summary>
        Control ui;

        public ClientFixture()
        {
            Directory.CreateDirectory(Dir);
            Environment.CurrentDirectory = Dir;
            // Singleline lets ".*" span lines, so a multi-line appSettings block is removed whole
            // before one is added.
            oldConfig = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(config), "<appSettings>.*</appSettings>", "", System.Text.RegularExpressions.RegexOptions.Singleline);
            // DownPath Z:\dl\ is the prefix that DownloadTests expects in MovieUrl.
            File.WriteAllText(config, oldConfig.Replace("</configuration>", "<appSettings><add key=\"DownPath\" value=\"Z:\\dl\\\" /></appSettings></configuration>"));
            string helloDir = Path.Combine(Dir, "hello");
            Directory.CreateDirectory(helloDir);
            // HelloHost's files are taken from a HelloHost folder beside the test's base
            // directory.
            foreach (string f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "HelloHost")))
                File.Copy(f, Path.Combine(helloDir, Path.GetFileName(f)));
            string helloConfig = Path.Combine(helloDir, "HelloHost.exe.config");
            // Moves the host off 8086; TestResources moves the client's URLs to the same port,
            // 9886.
            File.WriteAllText(helloConfig, File.ReadAllText(helloConfig).Replace("\"8086\"", "\"9886\""));
            hello = Process.Start(new ProcessStartInfo("mono", "HelloHost.exe") { WorkingDirectory = helloDir, UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the host writes its first line of output.
            hello.StandardOutput.ReadLine();
            Type res = Client.GetType("FastMovieItem.FastMovie");
            // Reading the property first makes the generated class create its own ResourceManager;
            // the wrapper then replaces the cached resourceMan field, so later lookups pass
            // through TestResources.
            ResourceManager rm = (ResourceManager)res.GetProperty("ResourceManager", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            res.GetField("resourceMan", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new TestResources(rm));
            // A fixed seed gives the same bytes on every run. Torrent hashes these bytes and the
            // listener serves them, so the two agree.
            new Random(9).NextBytes(Movie);
            web.Prefixes.Add("http://127.0.0.1:9887/");
            web.Start();
            // Answers every request with the whole Movie, whatever the path. Exceptions are
            // swallowed, so a failed request does not end the thread; the loop stops once Stop
            // clears IsListening.
            new Thread(() =>
            {
                while (web.IsListening)
                {
                    try
                    {
                        System.Net.HttpListenerContext x = web.GetContext();
                        x.Response.ContentLength64 = Movie.Length;
                        // A "slow" file comes in ten parts, 0.6 s apart: a download that runs for a while.
                        int part = x.Request.Url.AbsolutePath.Contains("slow") ? Movie.Length / 10 : Movie.Length;
                        for (int i = 0; i < Movie.Length; i += part)
                        {
                            x.Response.OutputStream.Write(Movie, i, Math.Min(part, Movie.Length - i));
                            x.Response.OutputStream.Flush();
                            if (part < Movie.Length) Thread.Sleep(600);
                        }
                        x.Response.Close();
                    }
                    catch { }
                }
            }) { IsBackground = true }.Start();
            // Encrypts the served URL with the client's own sKey and sLV resources, giving the
            // form that the FileUrl column holds.
            string url = (string)Client.GetType("FastMovieItem.panelDownLoad").GetMethod("Encrypt").Invoke(null, new object[] {
                "http://127.0.0.1:9887/movie.rmvb", Resource("sKey"), Resource("sLV") });
            // Runs before the inserts, because the ids are fixed and rows left by an aborted run
            // would otherwise clash.
            Cleanup();
            Sql("taskd", "insert into newdownloadtask(MovieID,MovieName,MovieClassID,Torrent,FileUrl,TaskJoinTime,FileID,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID,D,W)"
                + " values(@m,@n,1,@t,@u,now(),@f,'','rmvb','A',2009,'',2,1,1)", new MySqlParameter("@m", MovieId), new MySqlParameter("@n", MovieName),
                new MySqlParameter("@t", Torrent("movie.rmvb", Movie)), new MySqlParameter("@u", url), new MySqlParameter("@f", FileId));
            // A download rule under the fixed RuleID -9876, which Cleanup deletes by that id.
            Sql("netclientdb", "insert into downloadrule(RuleID,MovieClassID,MovieAreaID,MovieLevel) values(-9876,'0','0','A')");
            Sql("moviedbd", "insert into album(albumID,albumName,albumIntroduced,albumPic,albumClass,updateTime,letters) values(@a,'客户端专辑','','','电影',now(),'K')", new MySqlParameter("@a", AlbumId));
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread t = new Thread(() =>
            {
                // Reading Handle creates the window on this thread, which Invoke needs before any
                // test calls Ui.
                ui = new Control();
                IntPtr h = ui.Handle;
                System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer { Interval = 100 };
                boxes.Tick += CloseBoxes;
                boxes.Start();
                // Set only after the timer is running, so no message box can open before something
                // is there to close it.
                ready.Set();
                // Run with no form keeps the loop alive until Dispose calls ExitThread.
                Application.Run();
            });
            // WinForms controls and modal dialogs need a single-threaded apartment.
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
            ready.WaitOne();
        }

        /// <summary>
        /// Reads a non-public static string property of the generated resource class. It goes
        /// through the replaced ResourceManager, so "Tcp" keys come back already rewritten.
        /// </summary>
        internal static string Resource(string key)
        {
            return (string)Client.GetType("FastMovieItem.FastMovie").GetProperty(key, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        // A single-file torrent of the data.
        internal static byte[] Torrent(string name, byte[] data)
        {
            // SHA-1 of each 262144-byte piece, concatenated. For 300000 bytes there are two pieces
            // (262144 and 37856 bytes), giving 40 bytes of hashes.
            MemoryStream pieces = new MemoryStream();
            using (System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create())
                for (int i = 0; i < data.Length; i += 262144)
                {
                    byte[] h = sha.ComputeHash(data, i, Math.Min(262144, data.Length - i));
                    pieces.Write(h, 0, h.Length);
                }
            System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
            MemoryStream t = new MemoryStream();
            // Bencode length prefixes count bytes, so the name's prefix uses its UTF-8 byte count
            // and not its character count; the pieces prefix is the hash total, e.g.
            // "6:pieces40:".
            byte[] head = utf8.GetBytes("d4:infod6:lengthi" + data.Length + "e4:name" + utf8.GetByteCount(name) + ":" + name + "12:piece lengthi262144e6:pieces" + pieces.Length + ":");
            t.Write(head, 0, head.Length);
            pieces.WriteTo(t);
            // The first "e" closes the info dictionary and the second closes the outer one.
            t.Write(utf8.GetBytes("ee"), 0, 2);
            return t.ToArray();
        }

        /// <summary>
        /// Removes the seeded rows, plus anything the client copied into netclientdb under the same
        /// ids; the album is deleted from both moviedbd and netclientdb.
        /// </summary>
        void Cleanup()
        {
            Sql("taskd", "delete from newdownloadtask where FileID=@f", new MySqlParameter("@f", FileId));
            Sql("netclientdb", "delete from downloadrule where RuleID=-9876");
            Sql("moviedbd", "delete from album where albumID=@a", new MySqlParameter("@a", AlbumId));
            Sql("netclientdb", "delete from album where albumID=@a", new MySqlParameter("@a", AlbumId));
            // Table names come only from this fixed list; the id is still passed as a parameter.
            foreach (string table in new[] { "downloadnew", "downloadext", "movie", "childmovie" })
                Sql("netclientdb", "delete from " + table + " where MovieID=@m", new MySqlParameter("@m", MovieId));
        }

        // The client's Hello URLs on the test's host.
        class TestResources : ResourceManager
        {
            readonly ResourceManager inner;
            public TestResources(ResourceManager inner) { this.inner = inner; }
            /// <summary>
            /// Only names starting with "Tcp" are rewritten, and only ":8086/" is replaced with
            /// ":9886/"; any other string and every object pass through unchanged.
            /// </summary>
            public override string GetString(string name, CultureInfo culture)
            {
                string v = inner.GetString(name, culture);
                return name.StartsWith("Tcp") ? v.Replace(":8086/", ":9886/") : v;
            }
            public override object GetObject(string name, CultureInfo culture) { return inner.GetObject(name, culture); }
        }

        /// <summary>
        /// Runs every 100 ms on the UI thread. Forms are matched by Mono's type name, and the text
        /// comes from its private msgbox_text field, falling back to the caption if that field is
        /// missing. Setting DialogResult ends the box's ShowDialog, so the client's code continues
        /// as if a user had clicked.
        /// </summary>
        void CloseBoxes(object sender, EventArgs e)
        {
            // Walks backwards because a closing form can drop out of OpenForms while the loop
            // runs.
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
            {
                Form f = Application.OpenForms[i];
                if (f.GetType().Name == "MessageBoxForm")
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    lock (Boxes) Boxes.Add(text == null ? f.Text : (string)text.GetValue(f));
                    // The user's answer: Yes where the box asks, else OK.
                    FieldInfo buttons = f.GetType().GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance);
                    string kind = buttons == null ? "" : buttons.GetValue(f).ToString();
                    f.DialogResult = kind.StartsWith("Yes") ? DialogResult.Yes : DialogResult.OK;
                }
            }
        }

        // What the login sets after Hello accepts an account, then the login's own hand-over to the tray form.
        public ReghtMenu BehindLogin()
        {
            return Ui(() =>
            {
                if (Open("ReghtMenu") == null)
                {
                    SetStatic("FastMovieItem.Program", "UserName", "clientrun-user");
                    SetStatic("FastMovieItem.Program", "VersionID", 1);
                    SetStatic("FastMovieItem.Program", "View", "1");
                    SetStatic("FastMovieItem.Program", "Day", 30);
                    Form1 login = new Form1();
                    login.Show();
                    login.ShowMain();
                }
                return (ReghtMenu)Open("ReghtMenu");
            });
        }

        public void Ui(Action a)
        {
            // Invoke blocks until the action has run on the UI thread and rethrows its exception
            // here, so an Assert inside the action fails the calling test.
            ui.Invoke(a);
        }

        public T Ui<T>(Func<T> f)
        {
            return (T)ui.Invoke(f);
        }

        // Lets the UI thread run its messages and timers for a while.
        public void Pump(int ms)
        {
            Thread.Sleep(ms);
            // The sleep gives background threads and timers time first, then one DoEvents handles
            // whatever they posted.
            Ui(() => Application.DoEvents());
        }

        /// <summary>
        /// Checks on the UI thread every 200 ms, up to seconds × 5 times; e.g. 30 gives 150 checks,
        /// about 30 s plus the time the checks take. Returns false instead of throwing, so callers
        /// assert the result.
        /// </summary>
        public bool WaitFor(Func<bool> done, int seconds)
        {
            for (int i = 0; i < seconds * 5; i++)
            {
                if (Ui(done)) return true;
                Thread.Sleep(200);
            }
            return false;
        }

        public static object Get(object o, string name)
        {
            // GetField on a derived type does not return a base class's private fields, so each
            // base type is searched in turn.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (f != null) return f.GetValue(o);
            }
            // Names the runtime type, not the declaring type.
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>
        /// The named field must hold a ToolStripItem, or the cast throws.
        /// </summary>
        public static void Click(object form, string name)
        {
            ((ToolStripItem)Get(form, name)).PerformClick();
        }

        public static void SetStatic(string type, string name, object value)
        {
            Client.GetType(type).GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        // The panel's hourly update (tmUpdateTask) as its timer runs it, once the tags and play-URL sync of an earlier
        // run is over (their threads write the same files, and the timer is an hour apart).
        public void UpdateTick()
        {
            Quiet();
            // Calls the timer's handler directly on the UI thread, without waiting an hour for the
            // timer.
            Ui(() => ((panelDownLoad)Get(Open("frmDownload"), "panelDownLoad1")).tmUpdateTask_Tick(null, EventArgs.Empty));
        }

        void Quiet()
        {
            Type panel = typeof(panelDownLoad);
            // Waits while either static flag is true, at most 150 × 200 ms = 30 s, and then
            // returns even if a flag is still set.
            for (int i = 0; i < 150 && new[] { "bIsTagsRun", "bIsUrlListRun" }.Any(f => (bool)panel.GetField(f, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)); i++)
                Thread.Sleep(200);
        }

        // An appSettings value of the client's config, "" when missing (read on the UI thread, after the sync threads
        // that write it).
        public string Setting(string key)
        {
            Quiet();
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // The load runs on the UI thread, after Quiet, so it does not race the sync threads
            // that write the file.
            Ui(() => doc.Load(config));
            System.Xml.XmlElement e = (System.Xml.XmlElement)doc.SelectSingleNode("//appSettings/add[@key='" + key + "']");
            return e == null ? "" : e.GetAttribute("value");
        }

        public static object Sql(string db, string sql, params MySqlParameter[] p)
        {
            // ExecuteScalar returns the first column of the first row, so inserts and deletes give
            // back whatever the driver returns for no result set.
            return MySqlHelper.ExecuteScalar(Net + db, sql, p);
        }

        public static Form Open(string name)
        {
            // Looks the form up by its Name; null when no such form is open.
            return Application.OpenForms[name];
        }

        public void Dispose()
        {
            Ui(() =>
            {
                // Disposes forms from the last one back, on the thread that owns them, before
                // ending the loop.
                for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                    Application.OpenForms[i].Dispose();
                Application.ExitThread();
            });
            web.Stop();
            Cleanup();
            hello.Kill();
            hello.WaitForExit();
            File.WriteAllText(config, oldConfig);
            Environment.CurrentDirectory = oldDir;
            // A file in the temp folder may still be in use; then the folder is left behind rather
            // than failing the run.
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Every class marked [Collection("ClientRun")] shares one ClientFixture instance, and xUnit
    /// does not run those classes in parallel with one another.
    /// </summary>
    [CollectionDefinition("ClientRun")]
    public class ClientCollection : ICollectionFixture<ClientFixture>
    {
    }
}
