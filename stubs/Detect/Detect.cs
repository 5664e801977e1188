// Stand-in for the "Detect Service" remoting object Detected.Detect, which is not part of this
// code base. The lanbedexCache pages reach it at tcp://localhost:12321/Hi (host: DetectHost.cs).
// It does the asked work on this machine with the MariaDB client programs and the process list;
// it restarts no service and no machine, it only records those requests. isYes is the service's
// licence answer and always says no.
using System;
using System.Diagnostics;
using System.IO;

namespace Detected
{
    public class Detect : MarshalByRefObject
    {
        public static string host = "localhost";
        public static string port = "3308";
        public static string user = "root";
        public static string password = "your_password";
        public static string database = "netclientdb";
        public static string backupFile = AppDomain.CurrentDomain.BaseDirectory + "netclientdb_backup.sql";
        public static string logFile = AppDomain.CurrentDomain.BaseDirectory + "detect.log";

        public bool isYes()
        {
            return false;
        }

        public bool runSqlFile(string path)
        {
            return File.Exists(path) && run("mysql", database, path);
        }

        public bool mysqlBackup()
        {
            return run("mysqldump", "--result-file=\"" + backupFile + "\" " + database, null);
        }

        public bool mysqlRestore()
        {
            return File.Exists(backupFile) && run("mysql", database, backupFile);
        }

        public void killProcess(string name)
        {
            foreach (Process p in Process.GetProcessesByName(name))
            {
                p.Kill();
            }
        }

        public bool reStartService(string name)
        {
            record("reStartService " + name);
            return true;
        }

        public bool DoExitWindows(bool restart)
        {
            record("DoExitWindows " + (restart ? "restart" : "shutdown"));
            return true;
        }

        private static void record(string what)
        {
            File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + what + Environment.NewLine);
        }

        //runs a MariaDB client program; input, when given, is the file fed to it
        private static bool run(string program, string args, string input)
        {
            ProcessStartInfo psi = new ProcessStartInfo(program, string.Format("--protocol=tcp --host={0} --port={1} --user={2} --password={3} {4}", host, port, user, password, args));
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = input != null;
            using (Process p = Process.Start(psi))
            {
                if (input != null)
                {
                    using (FileStream fs = File.OpenRead(input))
                    {
                        fs.CopyTo(p.StandardInput.BaseStream);
                    }
                    p.StandardInput.Close();
                }
                p.WaitForExit();
                return p.ExitCode == 0;
            }
        }
    }
}
