using System;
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
    }
}
