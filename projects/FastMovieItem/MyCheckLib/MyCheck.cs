/*
 * Checks whether a MySQL server and network hosts can be reached, and returns a bool instead of
 * throwing for the MySQL check. CheckMySqlDB opens a connection and pings the server; on any
 * exception it writes a timestamped line to a log file and returns false. The three CheckNet
 * overloads each send one blocking ICMP echo to an IP address, a host string or a URL's host, and
 * return true only when the reply status is Success.
 */
using System;
using System.Net.NetworkInformation;
using MySql.Data.MySqlClient;
using System.IO;


namespace MyCheckLib
{
    /// <summary>
    /// 检测库文件
    /// </summary>
    public class MyCheck
    {
        public MyCheck()
        { }

        /// <summary>
        /// 检测MySql连接协议
        /// </summary>
        public static bool CheckMySqlDB(string MySqlConnectionString)
        {
            bool ok = false;
            try
            {
                MySqlConnection conn = new MySqlConnection(MySqlConnectionString);
                conn.Open();
                // Open throws when the server cannot be reached or refuses the login, so Ping runs
                // only on an opened connection and its answer becomes the result.
                ok = conn.Ping(); ;
                conn.Close();
                conn.Dispose();
            }
            catch (Exception ex)
            {
                // File.CreateText overwrites Backup.cs.log in the working directory, so only the
                // most recent failure is kept; the error is then swallowed and false returned.
                using (StreamWriter logfile = File.CreateText("Backup.cs.log"))
                {
                    logfile.WriteLine(DateTime.Now.ToString() + "        " + ex.Message + "weffsdf34fs23423423sdfd32a23wdsds23414dsdfsdfs234231dfsdfsdsdffsdfsdf2423ssd");
                    logfile.Flush();
                    logfile.Close();
                }
                return false;
            }
            return ok;
        }

        /// <summary>
        /// ping  IPAddress
        /// </summary>
        public static bool CheckNet(System.Net.IPAddress ipAddress, int timeout)
        {
            Ping ping = new Ping();//创建Ping对象

            PingReply pingReply = ping.Send(ipAddress, timeout);//发送一个ping数据包到指定ip地址，这是个阻塞线程的方法，timeout为发送等待时间，单位为毫秒

            // Any other status, such as TimedOut or DestinationHostUnreachable, gives false.
            if (pingReply.Status == IPStatus.Success)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// ping  ipAddress
        /// </summary>
        public static bool CheckNet(string ipAddress, int timeout)
        {
            Ping ping = new Ping();//创建Ping对象

            // The string overload also accepts host names, and a name that cannot be resolved
            // makes Send throw rather than return false.
            PingReply pingReply = ping.Send(ipAddress, timeout);//发送一个ping数据包到指定ip地址，这是个阻塞线程的方法，timeout为发送等待时间，单位为毫秒

            if (pingReply.Status == IPStatus.Success)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// 真实的测试网络连接
        /// </summary>
        public static bool CheckNet(int timeout, string URL)
        {
            Ping ping = new Ping();//创建Ping对象     

            Uri myUri = new Uri(URL);

            // Only the host part of the URL is passed to Ping; any port is left out.
            PingReply pingReply = ping.Send(myUri.Host, timeout);//发送一个ping数据包到指定ip地址，这是个阻塞线程的方法，timeout为发送等待时间，单位为毫秒
            if (pingReply.Status == IPStatus.Success)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
