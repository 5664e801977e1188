/*
 * Imports a MySQL backup by writing a temporary batch script and running it as a child process.
 * The script asks through choice whether to create the database, and on yes runs the mysql client
 * with the backup file redirected as its input. The password reaches mysql through the MYSQL_PWD
 * environment variable rather than the command line. The call returns as soon as the process
 * starts, and the Exited handler deletes the script afterwards. Two helpers escape values so cmd
 * and the client's argument parser read them literally.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Diagnostics;
using MySql.Data.MySqlClient;
using System.IO;

namespace MyCheckLib
{
    /// <summary>
    /// 数据放置到数据库里bat命令
    /// </summary>
   public class MySqlBat
    {
       public static void DataIntoMySqlBat(string MySqlUserName, string MySqlUserPwd, string BackupFilePath, string mysqlexePath)
        {
            //获取数据转换到数据库的命令dos格式
            StringBuilder sbr = new StringBuilder();
            // Quotes keep spaces in the path together; inside quotes cmd still expands percent
            // signs, so only % is escaped.
            sbr.Append("\"");
            sbr.Append(EscapeBatchPercent(mysqlexePath));
            sbr.Append("\"");
            sbr.Append(" -u ");
            // The user name is quoted with full command-line rules because it may hold quotes,
            // backslashes or cmd metacharacters.
            sbr.Append(QuoteBatchArgument(MySqlUserName));
            // The password is handed to mysql through the MYSQL_PWD variable of the process below.
            // The mysql client reads the backup through input redirection, so the script runs its
            // statements as given.
            sbr.Append(" < \"");
            sbr.Append(EscapeBatchPercent(BackupFilePath));
            sbr.Append("\"");


            //清空整个bat
            string batPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bat");
            FileStream fs = File.Create(batPath);
            fs.Close();

            //写整个Bat
            TextWriter tw = new StreamWriter(batPath, false, Encoding.Default);
            tw.WriteLine("@echo off");
            tw.WriteLine("echo 数据库没有找到!");
            // choice waits 30 seconds and defaults to N; N sets errorlevel 2 and Y sets 1, and
            // because "if errorlevel" means greater than or equal, the 2 test must come first.
            tw.WriteLine("choice /t 30 /d N /M \"您是否要创建数据库\"");
            tw.WriteLine("if errorlevel 2 goto :exit");
            tw.WriteLine("if errorlevel 1 goto :ok");
            tw.WriteLine(":ok");
            tw.WriteLine("echo 数据库创建中,请耐心等待!");
            tw.WriteLine(sbr.ToString());
            tw.WriteLine("echo 数据库创建完成,程序即将关闭!");
            tw.WriteLine("pause");
            // exit ends cmd here so the yes branch does not fall through into the :exit branch.
            tw.WriteLine("exit");
            tw.WriteLine(":exit");
            tw.WriteLine("echo 您选择了No,程序即将关闭!");
            tw.WriteLine("pause");
            tw.WriteLine("exit");
            tw.Flush();
            tw.Close();

            //运行bat将数据的insert语句导入到数据库里

            //创建数据库
            Process subProc = new Process();//创建子进程           
            // Exited fires only when EnableRaisingEvents is true; without it the script file would
            // never be deleted.
            subProc.EnableRaisingEvents = true;//当该进程终止时引发
            subProc.Exited += new EventHandler(p_Exited);
            subProc.StartInfo.FileName = batPath;
            // EnvironmentVariables apply to the child only when UseShellExecute is false.
            subProc.StartInfo.UseShellExecute = false;
            // A null password is stored as an empty value rather than left out.
            subProc.StartInfo.EnvironmentVariables["MYSQL_PWD"] = MySqlUserPwd ?? string.Empty;
            // Start does not wait, so the import is still running when this method returns.
            subProc.Start();//启动子进程  
        }

        private static void p_Exited(object sender, EventArgs e)
        {

            // The script path is read back from the exiting process, so no field has to track it.
            File.Delete(((Process)sender).StartInfo.FileName);
        }

        // 路径在bat里只需转义%
        private static string EscapeBatchPercent(string value)
        {
            // Doubling stops cmd from treating %...% as a variable; for example a%b becomes a%%b.
            return (value ?? string.Empty).Replace("%", "%%");
        }

        // 参数按程序命令行规则加引号, 再对bat特殊字符转义
        private static string QuoteBatchArgument(string value)
        {
            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value ?? string.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Backslashes are counted and written only once the next character is known:
                // before a quote they are doubled plus one, otherwise kept as they are, so a\"b
                // becomes a\\\"b.
                quoted.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                quoted.Append(c);
            }
            // Trailing backslashes are doubled so the closing quote is not escaped; for example
            // ab\ becomes "ab\\".
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');

            StringBuilder escaped = new StringBuilder();
            foreach (char c in quoted.ToString())
            {
                if (c == '%')
                {
                    escaped.Append("%%");
                    continue;
                }
                // Caret-escaping the quotes as well keeps cmd from switching into quoted mode, so
                // every metacharacter stays escaped; for example "x&y" is written as ^"x^&y^" and
                // cmd passes "x&y" on.
                if ("^&|<>()\"".IndexOf(c) >= 0)
                {
                    escaped.Append('^');
                }
                escaped.Append(c);
            }
            return escaped.ToString();
        }
    }
}
