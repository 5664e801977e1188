using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using FastMovieItem;
using Xunit;

namespace Tests.Client
{
    public class FTKernelStandInTests
    {
        /// <summary>
        /// UTF-8 bytes of a literal, used to build bencoded input.
        /// </summary>
        static byte[] B(string s) { return Encoding.UTF8.GetBytes(s); }

        /// <summary>
        /// Joins the pieces in order, so the info dictionary keeps its exact bytes inside the
        /// torrent and can be hashed separately.
        /// </summary>
        static byte[] Concat(params byte[][] parts)
        {
            MemoryStream ms = new MemoryStream();
            foreach (byte[] p in parts) ms.Write(p, 0, p.Length);
            return ms.ToArray();
        }

        /// <summary>
        /// SHA-1 as uppercase hex with the dashes from BitConverter.ToString removed, the form
        /// compared with GetHexInfoHash.
        /// </summary>
        static string Hex(byte[] data)
        {
            using (SHA1 sha1 = SHA1.Create()) return BitConverter.ToString(sha1.ComputeHash(data)).Replace("-", "");
        }

        [Fact]
        public void TorrentMetadataComesFromTheBytes()
        {
            // Multi-file info dictionary with two files of 700 and 300 bytes, the second under a
            // sub folder.
            byte[] info = B("d5:filesld6:lengthi700e4:pathl5:a.avieed6:lengthi300e4:pathl3:sub5:b.avieee4:name4:film12:piece lengthi262144e6:pieces20:01234567890123456789e");
            // Wraps the info dictionary in an outer dictionary with an announce key; the final "e"
            // closes the outer dictionary.
            byte[] torrent = Concat(B("d8:announce9:http://t/4:info"), info, B("e"));

            uint h = FTKernelAPI.FTK_Torrent_OpenObj(torrent, torrent.Length, 0, "pwd", false, false, IntPtr.Zero);
            Assert.NotEqual(0u, h);
            Assert.Equal(2, FTKernelAPI.FTK_Torrent_GetFilesCount(h));
            Assert.False(FTKernelAPI.FTK_Torrent_IsFile(h));
            // Total size is the sum of the file lengths: 700 + 300 = 1000.
            Assert.Equal(1000UL, FTKernelAPI.FTK_Torrent_GetFileSize(h));
            Assert.Equal(Hex(info), Marshal.PtrToStringAnsi(FTKernelAPI.FTK_Torrent_GetHexInfoHash(h)));
            FTKernelAPI.FTK_Torrent_Close(h);

            // Single-file form: length sits directly in the info dictionary and there is no files
            // list.
            byte[] single = B("d4:infod6:lengthi5e4:name5:x.rmv12:piece lengthi16e6:pieces20:01234567890123456789ee");
            h = FTKernelAPI.FTK_Torrent_OpenObj(single, single.Length, 0, "pwd", false, false, IntPtr.Zero);
            Assert.True(FTKernelAPI.FTK_Torrent_IsFile(h));
            Assert.Equal(5UL, FTKernelAPI.FTK_Torrent_GetFileSize(h));
            FTKernelAPI.FTK_Torrent_Close(h);

            // Truncated input whose dictionaries are never closed must yield the zero handle.
            byte[] broken = B("d4:infod6:lengthi5e");
            Assert.Equal(0u, FTKernelAPI.FTK_Torrent_OpenObj(broken, broken.Length, 0, "pwd", false, false, IntPtr.Zero));
        }

        [Fact]
        public void HttpDownloaderFetchesIntoTheSavePathAndReportsState()
        {
            byte[] body = new byte[300000];
            // A fixed seed makes the body the same on every run.
            new Random(7).NextBytes(body);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:9431/");
            listener.Start();
            // Answers requests until listener.Stop makes GetContext throw; the empty catch then
            // ends the thread.
            Thread server = new Thread(delegate ()
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext c = listener.GetContext();
                        if (c.Request.Url.AbsolutePath == "/flash.rar")
                            c.Response.OutputStream.Write(body, 0, body.Length);
                        else
                            c.Response.StatusCode = 404;
                        c.Response.Close();
                    }
                }
                catch { }
            });
            // A background thread does not keep the test process alive.
            server.IsBackground = true;
            server.Start();
            string dir = Path.Combine(Path.GetTempPath(), "ftk-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                uint h = Start("http://localhost:9431/flash.rar", Path.Combine(dir, "flash.rar"), (ulong)body.Length);
                // A completed download reports the DLSTATE_DOWNLOAD state, a have-size equal to
                // the body length, and the exact bytes in the save path.
                Assert.True(Wait(() => FTKernelAPI.FTK_Downloader_IsFinished(h)));
                Assert.Equal(FTKernelAPI.DLSTATE.DLSTATE_DOWNLOAD, FTKernelAPI.FTK_Downloader_GetState(h));
                Assert.Equal((ulong)body.Length, FTKernelAPI.FTK_Stat_GetTotalFileHaveSize(h));
                Assert.Equal(body, File.ReadAllBytes(Path.Combine(dir, "flash.rar")));
                FTKernelAPI.FTK_Downloader_Release(h);
                FTKernelAPI.FTK_Downloader_Close(h);

                // The server answers 404 for this path, so the downloader should reach
                // DLSTATE_FETALERR and never count as finished.
                uint bad = Start("http://localhost:9431/missing.rar", Path.Combine(dir, "missing.rar"), 10);
                Assert.True(Wait(() => FTKernelAPI.FTK_Downloader_GetState(bad) == FTKernelAPI.DLSTATE.DLSTATE_FETALERR));
                Assert.False(FTKernelAPI.FTK_Downloader_IsFinished(bad));
                FTKernelAPI.FTK_Downloader_Close(bad);
            }
            finally
            {
                listener.Stop();
                Directory.Delete(dir, true);
            }
        }

        static uint Start(string url, string target, ulong size)
        {
            uint h = FTKernelAPI.FTK_Downloader_Open();
            // Init7 must succeed before Execute; target is the save path that the first download
            // is read back from.
            Assert.True(FTKernelAPI.FTK_Downloader_Init7(h, 0x40, url, url, "flash.rar", "", 524288, size, 0, size, null, new byte[1], 1, false, target, null, null, null, false, null, 0));
            Assert.True(FTKernelAPI.FTK_Downloader_Execute(h));
            return h;
        }

        static bool Wait(Func<bool> done)
        {
            // Polls up to 200 times at 50 ms, about ten seconds, then checks once more so the
            // final state decides the result.
            for (int i = 0; i < 200 && !done(); i++) Thread.Sleep(50);
            return done();
        }
    }
}
