using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FastMovieItemServers;
using Xunit;

namespace Tests.Servers
{
    public class ServiceTests
    {
        static void Tick(Service1 s)
        {
            typeof(Service1).GetMethod("Check", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s, null);
        }

        [Fact]
        public void HeartbeatCountsChecksUntilTheClientDeletesTheFile()
        {
            string log = Path.Combine(Application.StartupPath, "FastMovie.log");
            File.Delete(log);
            Service1 s = new Service1();
            s.Stop();
            FieldInfo count = typeof(Service1).GetField("icount", BindingFlags.NonPublic | BindingFlags.Instance);
            Tick(s);
            Assert.True(File.Exists(log));
            Tick(s);
            Tick(s);
            Assert.Equal(2, count.GetValue(s));
            File.Delete(log); // what the client does on each refresh
            Tick(s);
            Assert.Equal(0, count.GetValue(s));
            File.Delete(log);
        }

        [Fact]
        public void ClientSilentForSixteenChecksIsKilled()
        {
            // a silent client: a process listed as FastMovieItem (a hard link of sleep) that never deletes FastMovie.log
            string client = Path.Combine(Path.GetTempPath(), "FastMovieItem");
            Process.Start("ln", "-f /bin/sleep " + client).WaitForExit();
            Process p = Process.Start(client, "120");
            File.Delete(Path.Combine(Application.StartupPath, "FastMovie.log"));
            Service1 s = new Service1();
            s.Stop();
            for (int i = 0; i <= 16; i++)
                Tick(s);
            Assert.False(p.HasExited);
            Tick(s);
            Assert.True(p.WaitForExit(5000));
        }
    }
}
