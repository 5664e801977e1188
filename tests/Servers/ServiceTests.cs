/*
 * Tests of the watchdog Service1, mostly run by calling its private Check directly through Tick.
 * Check's heartbeat is FastMovie.log in the startup folder. The tests delete it as the client
 * would, then read the private icount to see how many checks found it still present. A fake client
 * is a hard link of sleep named FastMovieItem, so a process lookup by that name finds it. One test
 * starts the service through scripts/service.sh; another checks that GetIfStart launches the
 * update detector against a local HTTP listener.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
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
            // Starts with no heartbeat file, so the first Check is the one that writes it.
            File.Delete(log);
            Service1 s = new Service1();
            s.Stop();
            FieldInfo count = typeof(Service1).GetField("icount", BindingFlags.NonPublic | BindingFlags.Instance);
            Tick(s);
            Assert.True(File.Exists(log));
            Tick(s);
            Tick(s);
            // Three checks give a count of 2: the check that writes the file does not count, and
            // the next two each find it still there.
            Assert.Equal(2, count.GetValue(s));
            File.Delete(log); // what the client does on each refresh
            Tick(s);
            // A check that finds the file gone resets the count to 0.
            Assert.Equal(0, count.GetValue(s));
            File.Delete(log);
        }

        // a process listed as FastMovieItem (a hard link of sleep) that runs for the seconds given
        static Process Client(int seconds)
        {
            string client = Path.Combine(Path.GetTempPath(), "FastMovieItem");
            // ln -f replaces any earlier link, so repeated runs reuse one path; the link's file
            // name is what the process is listed under.
            Process.Start("ln", "-f /bin/sleep " + client).WaitForExit();
            return Process.Start(client, seconds.ToString());
        }

        [Fact]
        public void ClientSilentForSixteenChecksIsKilled()
        {
            // a silent client, that never deletes FastMovie.log
            Process p = Client(120);
            File.Delete(Path.Combine(Application.StartupPath, "FastMovie.log"));
            Service1 s = new Service1();
            s.Stop();
            // The loop runs 17 checks: the first writes the file and the next 16 count up to 16,
            // which the client survives; the 18th check must kill it within five seconds.
            for (int i = 0; i <= 16; i++)
                Tick(s);
            Assert.False(p.HasExited);
            Tick(s);
            Assert.True(p.WaitForExit(5000));
        }

        // The service as scripts/service.sh starts it under mono-service: it reads its own settings (ImportTimeSpan).
        [Fact]
        public void TheServiceScriptStartsTheServiceWithItsSettings()
        {
            string dir = Path.Combine(UpdateTests.Root, "build", "FastMovieItem"), log = Path.Combine(dir, "FastMovieItem.log");
            // Removes the log, the heartbeat file and the mono-service config left by earlier
            // runs, so the checks below see only what this start produces.
            foreach (string f in new[] { log, Path.Combine(dir, "FastMovie.log"), Path.Combine(dir, "mono-service.exe.config") })
                File.Delete(f);
            // a running client, so the service's first check starts nothing
            Process running = Client(60);
            Process.Start(UpdateTests.Script("service.sh start")).WaitForExit();
            try
            {
                // the heartbeat file is written once the service has started
                for (int i = 0; i < 200 && !File.Exists(Path.Combine(dir, "FastMovie.log")); i++)
                    System.Threading.Thread.Sleep(100);
                // The loop before this waits up to 200 × 100 ms, 20 seconds, for the heartbeat
                // file to appear.
                Assert.True(File.Exists(Path.Combine(dir, "FastMovie.log")));
                // A missing service log counts as empty; the check fails only if the log contains
                // that error text.
                Assert.DoesNotContain("得到信息出错", File.Exists(log) ? File.ReadAllText(log) : "");
            }
            finally
            {
                // Stops the service through the same script and ends the fake client whether or
                // not the asserts passed.
                Process.Start(UpdateTests.Script("service.sh stop")).WaitForExit();
                running.Kill();
                running.WaitForExit();
            }
        }

        [Fact]
        public void DetectorIsStartedWhenNoClientRuns()
        {
            // DetectUpdateD.exe beside the service, its serverURL setting pointing at a server here
            string dir = Application.StartupPath;
            // Copies the detector from beside the test assembly into the startup folder,
            // overwriting any earlier copy, together with a config whose serverURL points at the
            // listener on port 9381.
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(ServiceTests).Assembly.Location), "DetectUpdateD.exe"), Path.Combine(dir, "DetectUpdateD.exe"), true);
            File.WriteAllText(Path.Combine(dir, "DetectUpdateD.exe.config"), "<configuration><appSettings><add key=\"serverURL\" value=\"http://127.0.0.1:9381\"/></appSettings></configuration>");
            List<string> requests = new List<string>();
            // The listener has no files, so it answers 404, but it still records each request
            // path.
            HttpListener server = UpdateTests.Serve(9381, new Dictionary<string, byte[]>(), requests);
            try
            {
                Service1 s = new Service1();
                s.Stop();
                // A request for /version.xml within the 20-second poll shows that GetIfStart
                // started the detector and that the detector read the config written above.
                typeof(Service1).GetMethod("GetIfStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s, null);
                for (int i = 0; i < 200 && !requests.Contains("/version.xml"); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Contains("/version.xml", requests);
            }
            finally
            {
                server.Stop();
                File.Delete(Path.Combine(dir, "DetectUpdateD.exe"));
                File.Delete(Path.Combine(dir, "DetectUpdateD.exe.config"));
            }
        }
    }
}
