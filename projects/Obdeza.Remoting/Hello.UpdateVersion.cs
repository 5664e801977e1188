/*
 * Records a client's reported software versions, hardware and counters on its row in the MySQL
 * user table, through five UpdateVersion overloads that differ only in which extra columns they
 * write. Each overload reads the stored loginedtime, cpuinfo and hdd. If the reported CPU text
 * differs from the stored one, it appends the old values to the hdd history, then issues one
 * UPDATE. If the lookup or that update throws, a fallback UPDATE blanks cpuinfo and stamps hdd
 * with the current time. The two overloads that take iMonthHit then upsert a monthhit row, and
 * errors end in silence or in a line appended to ceshi.log.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Forms;
using MySql.Data.MySqlClient;


namespace Obdeza.Remoting
{
    public partial class Hello : MarshalByRefObject 
    {
        /// <summary>
        /// Builds the ten named parameters shared by every UPDATE in this class, turning each null
        /// into an empty string. Callers can pass null for values whose placeholders their SQL
        /// doesn't use. Values sent this way are bound rather than spliced into the SQL text; view
        /// and the counters are concatenated by the callers instead.
        /// </summary>
        private static MySqlParameter[] CreateUserParameters(string UserName, string Version, string CPUInfo, string DServiceVersion, string DUpVersion, string UpSVersion, string PlayType, string adNum, string allNum, string hdd)
        {
            return new MySqlParameter[]
            {
                new MySqlParameter("@name", UserName ?? ""),
                new MySqlParameter("@version", Version ?? ""),
                new MySqlParameter("@cpuinfo", CPUInfo ?? ""),
                new MySqlParameter("@detectservice", DServiceVersion ?? ""),
                new MySqlParameter("@detectup", DUpVersion ?? ""),
                new MySqlParameter("@updates", UpSVersion ?? ""),
                new MySqlParameter("@playtype", PlayType ?? ""),
                new MySqlParameter("@adnum", adNum ?? ""),
                new MySqlParameter("@allnum", allNum ?? ""),
                new MySqlParameter("@hdd", hdd ?? "")
            };
        }

        /// <summary>
        /// Writes the version fields plus the AD and total computer counts. Every exception,
        /// including one from the fallback UPDATE, is swallowed, so the caller never learns whether
        /// the row changed.
        /// </summary>
        public void UpdateVersion(string UserName, string Version, string CPUInfo, string DServiceVersion, string DUpVersion, string UpSVersion, string PlayType, int view, string adNum, string allNum)
        {
            try
            {
                string sql = "";
                string hdd = "";

                try
                {
                    sql = "";
                    // Only @name is bound here. The old hdd, loginedtime and cpuinfo read back are
                    // what the history string at the next step is built from.
                    DataRow row = MySqlHelper.ExecuteDataRow(connectionString, "select loginedtime,cpuinfo,hdd from user where name=@name", new MySqlParameter("@name", UserName ?? ""));
                    // A CPU change is recorded only when CPUInfo is non-empty and differs after
                    // trimming both sides. A null CPUInfo passes the first test and then throws on
                    // ToString(), which sends control to the fallback UPDATE below.
                    if (CPUInfo != "" && row["cpuinfo"].ToString().Trim() != CPUInfo.ToString().Trim())
                    {
                        // For example, stored hdd "A", loginedtime "T1" and cpuinfo "X", with a
                        // new CPUInfo "Y", give "A;T1 X". Each CPU change therefore grows the
                        // history by one ";time cpu" entry.
                        hdd = row["hdd"].ToString() + ";" + row["loginedtime"].ToString() + " " + row["cpuinfo"].ToString();
                        // Only this branch sets HDD=@hdd. loginedtime is written as quoted text
                        // from DateTime.Now.ToString(), so its format follows the server's current
                        // culture.
                        sql = @"update user set version=@version,cpuinfo=@cpuinfo,DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',HDD=@hdd,view=" + view + ",ADComputerNum=@adnum,AllComputerNum=@allnum where name=@name";
                    }
                    else
                    {
                        // With an unchanged or empty CPU report, HDD is left out, so the stored
                        // history stays as it was while cpuinfo is still overwritten with
                        // @cpuinfo.
                        sql = @"update user set version=@version,cpuinfo=@cpuinfo,DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',view=" + view + ",ADComputerNum=@adnum,AllComputerNum=@allnum where name=@name";
                    }

                    // hdd is still "" on the no-change path, and the statement in that case
                    // doesn't reference @hdd.
                    MySqlHelper.ExecuteNonQuery(connectionString, sql, CreateUserParameters(UserName, Version, CPUInfo, DServiceVersion, DUpVersion, UpSVersion, PlayType, adNum, allNum, hdd));
                }
                catch
                {
                    // Runs when the lookup or the update above throws. It keeps the version fields
                    // but sets cpuinfo to '' and replaces the whole hdd history with the current
                    // timestamp. If this statement also throws, the outer catch discards the
                    // error.
                    MySqlHelper.ExecuteNonQuery(connectionString, @"update user set version=@version,cpuinfo='',hdd='" + DateTime.Now.ToString() + "',DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',view=" + view + ",ADComputerNum=@adnum,AllComputerNum=@allnum where name=@name",
                        CreateUserParameters(UserName, Version, CPUInfo, DServiceVersion, DUpVersion, UpSVersion, PlayType, adNum, allNum, null));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same read-compare-update flow as the first overload, but it writes candelmovie,
        /// AssistDownloadNum and MovieNum instead of the computer counts. Failures of the main path
        /// and of the fallback are appended to ceshi.log.
        /// </summary>
        public void UpdateVersion(string UserName, string Version, string CPUInfo, string DServiceVersion, string DUpVersion, string UpSVersion, string PlayType, int view, bool bCanDel, int iDownNum, int iMovieNum)
        {
            try
            {
                try
                {
                    string sql = "";
                    string hdd = "";
                    DataRow row = MySqlHelper.ExecuteDataRow(connectionString, "select loginedtime,cpuinfo,hdd from user where name=@name", new MySqlParameter("@name", UserName ?? ""));

                    if (CPUInfo != "" && row["cpuinfo"].ToString().Trim() != CPUInfo.ToString().Trim())
                    {
                        hdd = row["hdd"].ToString() + ";" + row["loginedtime"].ToString() + " " + row["cpuinfo"].ToString();
                        // bCanDel is concatenated as "True" or "False", which MySQL reads as the
                        // boolean literals TRUE and FALSE.
                        sql = @"update user set version=@version,cpuinfo=@cpuinfo,DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',HDD=@hdd,view=" + view +
                             ",candelmovie=" + bCanDel + ",AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + " where name=@name";
                    }
                    else
                    {
                        sql = @"update user set version=@version,cpuinfo=@cpuinfo,DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',view=" + view +
                             ",candelmovie=" + bCanDel + ",AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + "  where name=@name";
                    }
                    // adNum and allNum are passed as null because this statement has no @adnum or
                    // @allnum. They become empty strings.
                    MySqlHelper.ExecuteNonQuery(connectionString, sql, CreateUserParameters(UserName, Version, CPUInfo, DServiceVersion, DUpVersion, UpSVersion, PlayType, null, null, hdd));
                }
                catch (Exception ex)
                {
                    // The fallback writes the same counters, so they are saved even when the CPU
                    // comparison failed.
                    MySqlHelper.ExecuteNonQuery(connectionString, @"update user set version=@version,cpuinfo='',hdd='" + DateTime.Now.ToString() + "',DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',view=" + view +
                             ",candelmovie=" + bCanDel + ",AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + "  where name=@name",
                             CreateUserParameters(UserName, Version, CPUInfo, DServiceVersion, DUpVersion, UpSVersion, PlayType, null, null, null));

                    #region 测试时使用
                    // The file is opened relative to the process's current directory and appended
                    // to, so it grows with each failure. This line runs only if the fallback
                    // UPDATE succeeded; otherwise the outer catch writes the entry.
                    using (StreamWriter sw1 = System.IO.File.AppendText("ceshi.log"))
                    {
                        sw1.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + " " + UserName + "  " + Version + "  " + CPUInfo + "  " + DServiceVersion + "  " + DUpVersion + "  " + UpSVersion + " " + PlayType + " " + view + " " + iDownNum + " " + iMovieNum);
                        sw1.Flush();
                        sw1.Close();
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Catches a failure of the fallback UPDATE or of the inner log write. It logs
                // without the counters.
                using (StreamWriter sw1 = System.IO.File.AppendText("ceshi.log"))
                {
                    sw1.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + " " + UserName + "  " + Version + "  " + CPUInfo + "  " + DServiceVersion + "  " + DUpVersion + "  " + UpSVersion + " " + PlayType + " " + view);
                    sw1.Flush();
                    sw1.Close();
                }
            }
        }

        /// <summary>
        /// Combines the first overload's computer counts with the download and movie counters. Like
        /// the first overload, it discards every exception without logging.
        /// </summary>
        public void UpdateVersion(string UserName, string Version, string CPUInfo, string DServiceVersion, string DUpVersion, string UpSVersion, string PlayType, int view, string adNum, string allNum, int iDownNum, int iMovieNum)
        {
            try
            {
                string sql = "";
                string hdd = "";

                try
                {
                    sql = "";
                    DataRow row = MySqlHelper.ExecuteDataRow(connectionString, "select loginedtime,cpuinfo,hdd from user where name=@name", new MySqlParameter("@name", UserName ?? ""));
                    if (CPUInfo != "" && row["cpuinfo"].ToString().Trim() != CPUInfo.ToString().Trim())
                    {
                        hdd = row["hdd"].ToString() + ";" + row["loginedtime"].ToString() + " " + row["cpuinfo"].ToString();
                        sql = @"update user set version=@version,cpuinfo=@cpuinfo,DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',HDD=@hdd,view=" + view + ",ADComputerNum=@adnum,AllComputerNum=@allnum,AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + "  where name=@name";
                    }
                    else
                    {
                        sql = @"update user set version=@version,cpuinfo=@cpuinfo,DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',view=" + view + ",ADComputerNum=@adnum,AllComputerNum=@allnum,AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + "  where name=@name";
                    }

                    MySqlHelper.ExecuteNonQuery(connectionString, sql, CreateUserParameters(UserName, Version, CPUInfo, DServiceVersion, DUpVersion, UpSVersion, PlayType, adNum, allNum, hdd));
                }
                catch
                {
                    // Same fallback as elsewhere: cpuinfo is cleared and hdd becomes the current
                    // time, while all counters are still written.
                    MySqlHelper.ExecuteNonQuery(connectionString, @"update user set version=@version,cpuinfo='',hdd='" + DateTime.Now.ToString() + "',DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',view=" + view + ",ADComputerNum=@adnum,AllComputerNum=@allnum,AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + "  where name=@name",
                        CreateUserParameters(UserName, Version, CPUInfo, DServiceVersion, DUpVersion, UpSVersion, PlayType, adNum, allNum, null));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Extends the second overload with a monthhit upsert that runs after the inner try/catch.
        /// That upsert runs whether the main UPDATE or the fallback saved the row. It is skipped
        /// only when the fallback itself throws and control jumps to the outer catch. The upsert
        /// sets both monthhitday1 and monthhit1 to iMonthHit. When the insert collides with an
        /// existing key, it overwrites those two columns with the same value.
        /// </summary>
        public void UpdateVersion(string UserName, string Version, string CPUInfo, string DServiceVersion, string DUpVersion, string UpSVersion, string PlayType, int view, bool bCanDel, int iDownNum, int iMovieNum, int iMonthHit)
        {
            try
            {
                try
                {
                    string sql = "";
                    string hdd = "";
                    DataRow row = MySqlHelper.ExecuteDataRow(connectionString, "select loginedtime,cpuinfo,hdd from user where name=@name", new MySqlParameter("@name", UserName ?? ""));

                    if (CPUInfo != "" && row["cpuinfo"].ToString().Trim() != CPUInfo.ToString().Trim())
                    {
                        hdd = row["hdd"].ToString() + ";" + row["loginedtime"].ToString() + " " + row["cpuinfo"].ToString();
                        sql = @"update user set version=@version,cpuinfo=@cpuinfo,DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',HDD=@hdd,view=" + view +
                             ",candelmovie=" + bCanDel + ",AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + " where name=@name";
                    }
                    else
                    {
                        sql = @"update user set version=@version,cpuinfo=@cpuinfo,DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',view=" + view +
                             ",candelmovie=" + bCanDel + ",AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + "  where name=@name";
                    }
                    // The bool overloads never bind @adnum or @allnum, so the computer-count
                    // columns are left untouched by this method.
                    MySqlHelper.ExecuteNonQuery(connectionString, sql, CreateUserParameters(UserName, Version, CPUInfo, DServiceVersion, DUpVersion, UpSVersion, PlayType, null, null, hdd));
                }
                catch (Exception ex)
                {
                    MySqlHelper.ExecuteNonQuery(connectionString, @"update user set version=@version,cpuinfo='',hdd='" + DateTime.Now.ToString() + "',DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',view=" + view +
                             ",candelmovie=" + bCanDel + ",AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + "  where name=@name",
                             CreateUserParameters(UserName, Version, CPUInfo, DServiceVersion, DUpVersion, UpSVersion, PlayType, null, null, null));

                    #region 测试时使用
                    using (StreamWriter sw1 = System.IO.File.AppendText("ceshi.log"))
                    {
                        sw1.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + " " + UserName + "  " + Version + "  " + CPUInfo + "  " + DServiceVersion + "  " + DUpVersion + "  " + UpSVersion + " " + PlayType + " " + view + " " + iDownNum + " " + iMovieNum);
                        sw1.Flush();
                        sw1.Close();
                    }
                    #endregion
                }

                //更新月辐射量
                MySqlHelper.ExecuteNonQuery(connectionString, "insert into monthhit (name,monthhitday1,monthhit1) values (@name," + iMonthHit + "," + iMonthHit + ") on DUPLICATE KEY UPDATE monthhitday1=VALUES(monthhitday1),monthhit1=VALUES(monthhit1) ", new MySqlParameter("@name", UserName ?? ""));
            }
            catch (Exception ex)
            {
                // Reached when the fallback UPDATE, the inner log write or the monthhit upsert
                // throws. Because the upsert comes last, a failure here may follow a user row that
                // was already updated.
                using (StreamWriter sw1 = System.IO.File.AppendText("ceshi.log"))
                {
                    sw1.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + " " + UserName + "  " + Version + "  " + CPUInfo + "  " + DServiceVersion + "  " + DUpVersion + "  " + UpSVersion + " " + PlayType + " " + view);
                    sw1.Flush();
                    sw1.Close();
                }
            }
        }

        /// <summary>
        /// Combines the third overload's columns with the same trailing monthhit upsert as the
        /// overload taking bCanDel. Unlike the third overload, it logs failures to ceshi.log.
        /// </summary>
        public void UpdateVersion(string UserName, string Version, string CPUInfo, string DServiceVersion, string DUpVersion, string UpSVersion, string PlayType, int view, string adNum, string allNum, int iDownNum, int iMovieNum, int iMonthHit)
        {
            try
            {
                string sql = "";
                string hdd = "";

                try
                {
                    sql = "";
                    DataRow row = MySqlHelper.ExecuteDataRow(connectionString, "select loginedtime,cpuinfo,hdd from user where name=@name", new MySqlParameter("@name", UserName ?? ""));
                    if (CPUInfo != "" && row["cpuinfo"].ToString().Trim() != CPUInfo.ToString().Trim())
                    {
                        hdd = row["hdd"].ToString() + ";" + row["loginedtime"].ToString() + " " + row["cpuinfo"].ToString();
                        sql = @"update user set version=@version,cpuinfo=@cpuinfo,DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',HDD=@hdd,view=" + view + ",ADComputerNum=@adnum,AllComputerNum=@allnum,AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + "  where name=@name";
                    }
                    else
                    {
                        sql = @"update user set version=@version,cpuinfo=@cpuinfo,DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',view=" + view + ",ADComputerNum=@adnum,AllComputerNum=@allnum,AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + "  where name=@name";
                    }

                    MySqlHelper.ExecuteNonQuery(connectionString, sql, CreateUserParameters(UserName, Version, CPUInfo, DServiceVersion, DUpVersion, UpSVersion, PlayType, adNum, allNum, hdd));
                }
                catch (Exception ex)
                {
                    // Clears cpuinfo and stamps hdd with the time while keeping the computer
                    // counts and counters. Control then continues to the monthhit upsert.
                    MySqlHelper.ExecuteNonQuery(connectionString, @"update user set version=@version,cpuinfo='',hdd='" + DateTime.Now.ToString() + "',DetectService=@detectservice,DetectUp=@detectup,UpdateS=@updates,PlayType=@playtype,loginedtime='" + DateTime.Now.ToString() + "',view=" + view + ",ADComputerNum=@adnum,AllComputerNum=@allnum,AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + "  where name=@name",
                        CreateUserParameters(UserName, Version, CPUInfo, DServiceVersion, DUpVersion, UpSVersion, PlayType, adNum, allNum, null));

                    #region 测试时使用
                    using (StreamWriter sw1 = System.IO.File.AppendText("ceshi.log"))
                    {
                        // Unlike the bCanDel variants, this entry omits iDownNum and iMovieNum.
                        sw1.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + " " + UserName + "  " + Version + "  " + CPUInfo + "  " + DServiceVersion + "  " + DUpVersion + "  " + UpSVersion + " " + PlayType + " " + view);
                        sw1.Flush();
                        sw1.Close();
                    }
                    #endregion
                }

                //更新月辐射量
                MySqlHelper.ExecuteNonQuery(connectionString, "insert into monthhit (name,monthhitday1,monthhit1) values (@name," + iMonthHit + "," + iMonthHit + ") on DUPLICATE KEY UPDATE monthhitday1=VALUES(monthhitday1),monthhit1=VALUES(monthhit1) ", new MySqlParameter("@name", UserName ?? ""));
            }
            catch (Exception ex)
            {
                // Catches a failure of the fallback, the inner log write or the upsert.
                using (StreamWriter sw1 = System.IO.File.AppendText("ceshi.log"))
                {
                    sw1.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + " " + UserName + "  " + Version + "  " + CPUInfo + "  " + DServiceVersion + "  " + DUpVersion + "  " + UpSVersion + " " + PlayType + " " + view);
                    sw1.Flush();
                    sw1.Close();
                }
            }
        }
    }
}
