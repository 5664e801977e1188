/*
 * Manages disk space for downloads. It reads the download directories from movieclass and reports
 * whether any of them has more free space than MessageSize. When space runs short it picks one
 * movie to delete: expired variety shows first when that option is on, then low hit counts and old
 * join times. DeleteALLMovie either removes the record or only marks it deleted. The file also
 * sets the local clock from the server's Now. Database errors are appended to panelDownload.log or
 * ignored.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using FastMovieItem.AppCode;
using MySql.Data.MySqlClient;

namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        /// <summary>
        /// 下载路径：movieclass.Classpath里逗号分隔的目录，没有时为null
        /// </summary>
        private static void GetDownloadPath()
        {
            try
            {
                object o = MySqlHelper.ExecuteScalar(connectionString, "select Classpath from movieclass where MovieClassID<>0 and MovieClassID<>15 and Classpath<>'' limit 1");
                string s = o == null ? "" : o.ToString();
                // For example, 'D:\movie,E:\movie' becomes two paths. An empty result sets null,
                // which GetDriverInfo treats as no room. On an exception, the previous value is
                // kept.
                _saveDirPath = s == "" ? null : s.Split(',');
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "取得下载路径出错");
                }
            }
        }

        /// <summary>
        /// 删除电影：b为true时(旧片被新下载替换)连记录一起删除，否则标记为已删除
        /// </summary>
        private void DeleteALLMovie(DataRow dr, bool b)
        {
            if (dr == null)
                return;
            if (b)
                DeleteALLMovieD(dr);
            else
                DeleteALLMovie1(dr);
        }

        /// <summary>
        /// 为腾出空间删除一部可删除的电影(非经典大片)，盘符为""时不限盘；勾选删除综艺时先删过期综艺
        /// </summary>
        private void DeleteMovie(string driveLetter)
        {
            try
            {
                string sql = "select * from movie where isdelete=0 and ClassicFilms=0 and FilePath like ?drive";
                // When cheokdel is "1", class 13 rows older than iZY months sort first, because
                // the boolean true (1) orders before false (0) when descending. After that, fewest
                // hits and earliest join time decide. With iZY 3, a class 13 movie joined four
                // months ago is chosen before any other.
                if (cheokdel == "1")
                    sql += " order by (MovieClassID=13 and MovieJoinTime<date_add(now(),interval -" + iZY + " month)) desc, HitCount asc, MovieJoinTime asc limit 1";
                else
                    sql += " order by HitCount asc, MovieJoinTime asc limit 1";
                // driveLetter plus '%' matches FilePath by prefix. An empty driveLetter gives '%',
                // which matches any non-null path.
                DataRow dr = MySqlHelper.ExecuteDataRow(connectionString, sql, new MySqlParameter("?drive", driveLetter + "%"));
                DeleteALLMovie(dr, false);
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "删除电影腾空间出错");
                }
            }
        }

        /// <summary>
        /// 还有可自动删除的电影(非经典大片)时为true
        /// </summary>
        private bool GetIfCanDel()
        {
            try
            {
                return Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString, "select count(*) from movie where isdelete=0 and ClassicFilms=0")) > 0;
            }
            catch
            {
                // A query failure reports true, so callers still treat deletion as possible.
                return true;
            }
        }

        /// <summary>
        /// 下载路径中有一个盘的剩余空间大于保留空间时可以下载
        /// </summary>
        private void GetDriverInfo(out bool canDownload)
        {
            canDownload = false;
            if (_saveDirPath == null)
                return;
            foreach (string dir in _saveDirPath)
            {
                // The free space is compared directly with MessageSize, so both must use the same
                // unit. The first directory over the limit ends the search.
                if (Convert.ToSingle(MhPublic.GetFreeSpace(dir)) > MessageSize)
                {
                    canDownload = true;
                    return;
                }
            }
        }

        /// <summary>
        /// 按服务器时间校正本机时间
        /// </summary>
        private void CheckSystemTime()
        {
            try
            {
                Obdeza.Remoting.Hello h = (Obdeza.Remoting.Hello)Activator.GetObject(typeof(Obdeza.Remoting.Hello), tcpUrl);
                DateTime now = h.Now();
                SYSTEMTIME st = new SYSTEMTIME();
                st.year = (short)now.Year;
                st.month = (short)now.Month;
                st.dayOfWeek = (short)now.DayOfWeek;
                st.day = (short)now.Day;
                st.hour = (short)now.Hour;
                st.minute = (short)now.Minute;
                st.second = (short)now.Second;
                st.milliseconds = (short)now.Millisecond;
                // SetLocalTime treats the values as local time, so the server's Now is applied
                // without time zone conversion. If the server cannot be reached, the clock stays
                // unchanged.
                SetLocalTime(ref st);
            }
            catch
            {
            }
        }
    }
}
