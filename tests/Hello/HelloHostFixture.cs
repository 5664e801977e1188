/*
 * The constructor copies the build into a fresh temp directory and moves the port in its config
 * from 8086 to 9186. It then writes three GB2312 word lists beside the host and blocks until the
 * host prints its first line. Hello hands out remoting proxies to that port, Sql reads single
 * values from the test database, and Table decodes DataSet replies.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using MySql.Data.MySqlClient;

namespace Tests.Hello
{
    // Runs a copy of build/HelloHost on port 9186 (with the test's word lists beside it) for the tests, and stops it after.
    public class HelloHostFixture : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "hellohost-" + Guid.NewGuid().ToString("N"));
        readonly Process host;

        public HelloHostFixture()
        {
            Directory.CreateDirectory(Dir);
            foreach (string f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "HelloHost")))
                File.Copy(f, Path.Combine(Dir, Path.GetFileName(f)));
            string config = Path.Combine(Dir, "HelloHost.exe.config");
            // Only the quoted "8086" is replaced, so the port setting changes without touching
            // other text that contains those digits.
            File.WriteAllText(config, File.ReadAllText(config).Replace("\"8086\"", "\"9186\""));
            Encoding gb = Encoding.GetEncoding("GB2312");
            File.WriteAllText(Path.Combine(Dir, "sign.txt"), "[|]:", gb);
            File.WriteAllText(Path.Combine(Dir, "key.txt"), "高清|", gb);
            File.WriteAllText(Path.Combine(Dir, "zongyi.txt"), "测试综艺|", gb);
            host = Process.Start(new ProcessStartInfo("mono", "HelloHost.exe") { WorkingDirectory = Dir, UseShellExecute = false, RedirectStandardOutput = true });
            host.StandardOutput.ReadLine(); // printed once Hello is published
        }

        public Obdeza.Remoting.Hello Hello
        {
            // Activator.GetObject makes a remoting proxy without contacting the host; each read of
            // this property builds a new proxy to the same tcp endpoint.
            get { return (Obdeza.Remoting.Hello)Activator.GetObject(typeof(Obdeza.Remoting.Hello), "tcp://localhost:9186/Hello"); }
        }

        public static object Sql(string db, string sql, params MySqlParameter[] p)
        {
            return MySqlHelper.ExecuteScalar("server=127.0.0.1;port=3308;uid=root;pwd=your_password;charset=utf8mb4;database=" + db, sql, p);
        }

        public static DataTable Table(byte[] b)
        {
            // Expects the bytes of a BinaryFormatter-serialized DataSet and returns its first
            // table.
            return ((DataSet)new BinaryFormatter().Deserialize(new MemoryStream(b))).Tables[0];
        }

        public void Dispose()
        {
            host.Kill();
            // Waits for the killed host to exit before deleting its directory, so its files are no
            // longer in use.
            host.WaitForExit();
            Directory.Delete(Dir, true);
        }
    }
}
