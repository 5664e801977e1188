/*
 * Tests of the update parts: the detector's choice of which part to update, the detector run
 * through scripts/service.sh, and the updater that downloads, unpacks and records a new version.
 * Serve answers as an update server from a path-to-bytes dictionary. StoredRar builds a minimal
 * RAR archive holding one stored file, using Block and Crc32. Xml wraps version elements in a
 * version.xml document. The extern alias brings Form1 from the updater assembly bound as updatesd,
 * and private members are reached by reflection.
 */
extern alias updatesd;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using updatesd::UpdateSD;
using Xunit;

namespace Tests.Servers
{
    public class UpdateTests
    {
        // an update server on this machine: serves files by path, HEAD included, and notes each request
        internal static HttpListener Serve(int port, Dictionary<string, byte[]> files, List<string> requests)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Requests are handled one at a time on a background thread, which never keeps the
            // test process alive; Stop makes GetContext throw, and the empty catch ends the loop.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext ctx = listener.GetContext();
                        byte[] body;
                        // Paths are added under a lock on the list because the test thread reads
                        // the same list; the query string is not part of AbsolutePath, so it plays
                        // no part in the lookup.
                        lock (requests) requests.Add(ctx.Request.Url.AbsolutePath);
                        if (!files.TryGetValue(ctx.Request.Url.AbsolutePath, out body))
                            ctx.Response.StatusCode = 404;
                        else
                        {
                            // HEAD gets the same Content-Length as GET but no body, so a client
                            // can learn a file's size before downloading it.
                            ctx.Response.ContentLength64 = body.Length;
                            if (ctx.Request.HttpMethod != "HEAD")
                                ctx.Response.OutputStream.Write(body, 0, body.Length);
                        }
                        ctx.Response.Close();
                    }
                }
                catch
                {
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        // the repository's root, and a script of scripts/ run from there as a user runs it
        internal static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));

        internal static ProcessStartInfo Script(string args)
        {
            // args holds the script's file name and its arguments separated by spaces, so
            // "service.sh start" runs bash scripts/service.sh start.
            return new ProcessStartInfo("bash", "scripts/" + args) { WorkingDirectory = Root, UseShellExecute = false };
        }

        /// <summary>
        /// Standard reflected CRC-32: the register starts as all ones, each byte's eight bits are
        /// shifted out low bit first, and the result is inverted at the end.
        /// </summary>
        static uint Crc32(byte[] b)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte x in b)
            {
                c ^= x;
                for (int k = 0; k < 8; k++)
                    c = (c >> 1) ^ (0xEDB88320 & (uint)-(int)(c & 1));
            }
            return ~c;
        }

        /// <summary>
        /// The header is built in memory first because its 16-bit check value, the low half of the
        /// CRC-32 over type, flags, size and the rest, is written before it.
        /// </summary>
        static void Block(BinaryWriter w, byte type, ushort flags, byte[] rest)
        {
            MemoryStream h = new MemoryStream();
            BinaryWriter b = new BinaryWriter(h);
            b.Write(type);
            b.Write(flags);
            // The size counts the whole header: 2 check bytes, 1 type byte, 2 flag bytes and 2
            // size bytes make 7, plus the rest; the archive header's 6 bytes give 13.
            b.Write((ushort)(7 + rest.Length));
            b.Write(rest);
            w.Write((ushort)Crc32(h.ToArray()));
            w.Write(h.ToArray());
        }

        // a RAR 1.5-4.x archive holding one stored file: marker block, archive header, file header, data
        static byte[] StoredRar(string name, byte[] data)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // The archive's fixed 7-byte marker, written as is, with no CRC.
            w.Write(new byte[] { 0x52, 0x61, 0x72, 0x21, 0x1A, 0x07, 0x00 });
            // Archive header block, type 0x73, with its 6 field bytes all zero.
            Block(w, 0x73, 0, new byte[6]);
            MemoryStream fh = new MemoryStream();
            BinaryWriter f = new BinaryWriter(fh);
            byte[] n = Encoding.ASCII.GetBytes(name);
            f.Write(data.Length); // packed size
            f.Write(data.Length); // unpacked size
            f.Write((byte)0); // host OS
            f.Write(Crc32(data));
            f.Write(0x28210000); // DOS time: 2000-01-01
            f.Write((byte)20); // version to unpack
            f.Write((byte)0x30); // method: store
            f.Write((ushort)n.Length);
            f.Write(0x20); // attributes
            f.Write(n);
            // Flag 0x8000 marks a header followed by data whose length is the packed size written
            // first; the stored bytes come right after the header.
            Block(w, 0x74, 0x8000, fh.ToArray());
            w.Write(data);
            return ms.ToArray();
        }

        static string Xml(string versions)
        {
            // Each part is an element under the version root, named for the part, with its version
            // as text.
            return "<?xml version=\"1.0\" encoding=\"utf-8\" ?><version>" + versions + "</version>";
        }

        [Fact]
        public void DetectorUpdatesTheFirstPartWhoseVersionDiffers()
        {
            string dir = Path.Combine(Path.GetTempPath(), "detect" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string local = Path.Combine(dir, "version.xml"), server = Path.Combine(dir, "server.xml");
            // Loads DetectUpdateD.exe from beside the test assembly and takes its private static
            // GetDownThing, which is called with the paths of the local and the server version
            // files.
            MethodInfo choose = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(typeof(UpdateTests).Assembly.Location), "DetectUpdateD.exe"))
                .GetType("DetectUpdateD.Program").GetMethod("GetDownThing", BindingFlags.NonPublic | BindingFlags.Static);
            File.WriteAllText(local, Xml("<FastMovieItem>1.0.0.2</FastMovieItem><FastMovieWebSite>1.0.0.0</FastMovieWebSite><service>1.0.0.0</service>"));
            File.WriteAllText(server, Xml("<FastMovieItem>1.0.0.2</FastMovieItem><FastMovieWebSite>1.0.0.1</FastMovieWebSite><FastMovieWebSite2>1.0.0.0</FastMovieWebSite2>"));
            Assert.Equal("FastMovieWebSite", choose.Invoke(null, new object[] { local, server }));
            // the client's 更新升级 zeroes every local version: the first part the server names is updated
            File.WriteAllText(local, Xml("<FastMovieItem>0.0.0.0.</FastMovieItem>"));
            Assert.Equal("FastMovieItem", choose.Invoke(null, new object[] { local, server }));
            // parts the server does not name are never updated
            File.WriteAllText(server, Xml("<FastMovieItem>0.0.0.0.</FastMovieItem>"));
            // With the same FastMovieItem text on both sides and nothing else on the server, no
            // part is chosen and an empty string comes back.
            Assert.Equal("", choose.Invoke(null, new object[] { local, server }));
            Directory.Delete(dir, true);
        }

        // The detector as scripts/service.sh runs it, against an update server whose version.xml names no part: it starts
        // the client, which stays up at its login window.
        [Fact]
        public void TheDetectorStartsTheClientWhenNoPartDiffers()
        {
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            // The version element is empty, so no part can differ.
            files["/version.xml"] = Encoding.UTF8.GetBytes(Xml(""));
            HttpListener server = Serve(9383, files, new List<string>());
            ProcessStartInfo start = Script("service.sh DetectUpdateD");
            // The test gives the script the update server's address in UPDATE_SERVER: the listener
            // on port 9383.
            start.EnvironmentVariables["UPDATE_SERVER"] = "http://127.0.0.1:9383";
            try
            {
                // The script itself must end within 30 seconds; the client it starts is then
                // polled for, up to 100 × 100 ms.
                Assert.True(Process.Start(start).WaitForExit(30000));
                Process[] client = new Process[0];
                for (int i = 0; i < 100 && client.Length == 0; i++, Thread.Sleep(100))
                    client = Process.GetProcessesByName("FastMovieItem");
                // Exactly one process of that name must exist, and the same process id must still
                // be listed five seconds later.
                Assert.Single(client);
                Thread.Sleep(5000);
                Assert.Contains(Process.GetProcessesByName("FastMovieItem"), p => p.Id == client[0].Id);
            }
            finally
            {
                server.Stop();
                // Kills every process of that name and waits up to 5 seconds for them to go, so
                // name lookups in other tests don't find leftovers.
                foreach (Process p in Process.GetProcessesByName("FastMovieItem"))
                    p.Kill();
                for (int i = 0; i < 50 && Process.GetProcessesByName("FastMovieItem").Length > 0; i++)
                    Thread.Sleep(100);
            }
        }

        [Fact]
        public void UpdaterDownloadsUnpacksAndRecordsTheVersion()
        {
            string root = Path.Combine(Path.GetTempPath(), "install" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "FastMovie"));
            byte[] content = Encoding.ASCII.GetBytes("new client file\n");
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            // The entry name uses a backslash; the assertion below expects the file unpacked into
            // the FastMovie subfolder of the install root.
            files["/FastMovieItem.rar"] = StoredRar("FastMovie\\update.txt", content);
            files["/version.xml"] = Encoding.UTF8.GetBytes(Xml("<FastMovieItem>2.0.0.0</FastMovieItem>"));
            HttpListener server = Serve(9382, files, new List<string>());
            // the install root the updater reads, and DownloadThings pointed at the server here
            RegistryKey reg = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\lanbedex\path");
            object oldPath = reg.GetValue("path");
            reg.SetValue("path", root);
            // DownloadThings is looked up in Form1's assembly, and its static serverURL and
            // serverXmlUrl fields are overwritten; nothing resets them, so they keep the local
            // server's address afterwards.
            Type things = typeof(Form1).Assembly.GetType("DetectUpdateD.DownloadThings");
            things.GetField("serverURL").SetValue(null, "http://127.0.0.1:9382");
            things.GetField("serverXmlUrl").SetValue(null, "http://127.0.0.1:9382/version.xml");
            try
            {
                string version = Path.Combine(root, "FastMovie", "version.xml");
                // on a thread of its own: the updater ends with Application.Exit, which posts a quit to its thread
                Thread updater = new Thread(() =>
                {
                    Form1 form = new Form1("FastMovieItem");
                    // Form1_Load and timer1_Tick are private handlers called by reflection with a
                    // null sender; the loop ticks every 100 ms, at most 100 times, until the
                    // updater has written version.xml under the install root.
                    typeof(Form1).GetMethod("Form1_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    for (int i = 0; i < 100 && !File.Exists(version); i++)
                    {
                        Thread.Sleep(100);
                        typeof(Form1).GetMethod("timer1_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    }
                });
                updater.Start();
                // Join has no timeout; the thread ends after at most 100 ticks.
                updater.Join();
                // Checks three results: the archive saved byte for byte at the install root, the
                // file unpacked from it, and the server's FastMovieItem version recorded locally.
                Assert.Equal(files["/FastMovieItem.rar"], File.ReadAllBytes(Path.Combine(root, "FastMovieItem.rar")));
                Assert.Equal(content, File.ReadAllBytes(Path.Combine(root, "FastMovie", "update.txt")));
                XmlDocument recorded = new XmlDocument();
                recorded.Load(version);
                Assert.Equal("2.0.0.0", recorded.DocumentElement["FastMovieItem"].InnerText);
            }
            finally
            {
                server.Stop();
                // Restores the registry value; when there was none before, the value set above is
                // deleted.
                if (oldPath == null)
                    reg.DeleteValue("path");
                else
                    reg.SetValue("path", oldPath);
                Directory.Delete(root, true);
            }
        }
    }
}
