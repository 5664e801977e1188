/*
 * Reads and writes per-user records for the Hello remoting object, mostly in a MySQL user table
 * but also in monthhit, note, TimeTask, timetask, version and the downloadtaskd1/downloadtaskw1
 * tables. Every method goes straight to MySqlHelper with the class's connectionString,
 * connectionStringd or connectionStringw, so the only state shared between calls is those
 * connection strings and the database itself. Most methods catch any exception and turn it into
 * null, false, 0, true or a silent return, so callers see failure only through that value.
 * UpdateVersion writes in two steps, the user row and then the monthhit upsert, and appends
 * failures to ceshi.log. Because Hello derives from MarshalByRefObject, remote clients call these
 * methods by reference.
 */
using System;
using System.Text;
using MySql.Data.MySqlClient; //添加MySql命名空间

namespace Obdeza.Remoting
{
    public partial class Hello : MarshalByRefObject
    {
        /// <summary>
        /// Records the versions and counters a client reports on its user row, then upserts its
        /// monthly hit count. view, bCanDel, iDownNum, iMovieNum and bDriver go into the SQL text
        /// itself, not into parameters. A bool concatenates as True or False, which MySQL reads as
        /// boolean literals, and an int concatenates as its decimal digits.
        /// </summary>
        public void UpdateVersion(string UserName, string Version, string CPUInfo, string DServiceVersion, string DUpVersion, string UpSVersion, string PlayType, int view, bool bCanDel, int iDownNum, int iMovieNum, int iMonthHit, bool bDriver)
        {
            string tempsql;


            try
            {
                try
                {
                    tempsql = "";
                    string hdd = "";
                    // Reads the stored loginedtime, cpuinfo and hdd before overwriting them. If
                    // the lookup or the row indexing throws, for example because no row has this
                    // name, control goes to the inner catch below.
                    System.Data.DataRow datarow = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataRow(this.connectionString, "select loginedtime,cpuinfo,hdd from user where name=?Name", new MySqlParameter("?Name", UserName));

                    //判断与上次硬盘不相等
                    if (CPUInfo != "" && datarow["cpuinfo"].ToString().Trim() != CPUInfo.ToString().Trim())
                    {
                        // Reached when the reported CPUInfo is non-empty and differs from the
                        // stored value after trimming. The previous value is appended to the hdd
                        // history as ";loginedtime cpuinfo". For example, hdd "X", loginedtime T
                        // and cpuinfo "C1" become "X;T C1".
                        hdd = datarow["hdd"].ToString() + ";" + datarow["loginedtime"].ToString() + " " + datarow["cpuinfo"].ToString();
                        // Only this form writes HDD. The else form leaves hdd unchanged, although
                        // cpuinfo is still overwritten with CPUInfo in both forms.
                        tempsql = "update user set version=?Version,cpuinfo=?CPUInfo,DetectService=?DServiceVersion,DetectUp=?DUpVersion,UpdateS=?UpSVersion,PlayType=?PlayType,loginedtime=?LoginedTime,HDD=?HDD,view=" + view + ",candelmovie=" + bCanDel + ",AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + ",DriverNotExisted=" + bDriver + " where name=?Name";
                    }
                    else
                    {
                        // Taken when CPUInfo is empty or matches the stored value. An empty
                        // CPUInfo therefore still blanks the stored cpuinfo, because ?CPUInfo is
                        // bound to it.
                        tempsql = "update user set version=?Version,cpuinfo=?CPUInfo,DetectService=?DServiceVersion,DetectUp=?DUpVersion,UpdateS=?UpSVersion,PlayType=?PlayType,loginedtime=?LoginedTime,view=" + view + ",candelmovie=" + bCanDel + ",AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + ",DriverNotExisted=" + bDriver + "  where name=?Name";
                    }

                    // Both statements share this array. The else form never refers to ?HDD, which
                    // stays an empty string there. loginedtime is stored as
                    // DateTime.Now.ToString(), so its text follows the server's current culture.
                    MySqlParameter[] parameter = new MySqlParameter[] {
                        new MySqlParameter("?Version", Version),
                        new MySqlParameter("?CPUInfo", CPUInfo),
                        new MySqlParameter("?DServiceVersion", DServiceVersion),
                        new MySqlParameter("?DUpVersion", DUpVersion),
                        new MySqlParameter("?UpSVersion", UpSVersion),
                        new MySqlParameter("?PlayType", PlayType),
                        new MySqlParameter("?LoginedTime", System.DateTime.Now.ToString()),
                        new MySqlParameter("?HDD", hdd),
                        new MySqlParameter("?Name", UserName)
                    };
                    MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(this.connectionString, tempsql, parameter);
                }
                catch (Exception ex)
                {
                    //更新记录
                    MySqlParameter[] parameter = new MySqlParameter[] {
                        new MySqlParameter("?Version", Version),
                        new MySqlParameter("?HDD", System.DateTime.Now.ToString()),
                        new MySqlParameter("?DServiceVersion", DServiceVersion),
                        new MySqlParameter("?DUpVersion", DUpVersion),
                        new MySqlParameter("?UpSVersion", UpSVersion),
                        new MySqlParameter("?PlayType", PlayType),
                        new MySqlParameter("?LoginedTime", System.DateTime.Now.ToString()),
                        new MySqlParameter("?Name", UserName)
                    };
                    // Fallback update after any failure above. It sets cpuinfo to empty and
                    // replaces the whole hdd history with the current time text. If this statement
                    // throws too, control jumps to the outer catch, so the ceshi.log entry below
                    // and the monthhit upsert are both skipped.
                    MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(this.connectionString, "update user set version=?Version,cpuinfo='',hdd=?HDD,DetectService=?DServiceVersion,DetectUp=?DUpVersion,UpdateS=?UpSVersion,PlayType=?PlayType,loginedtime=?LoginedTime,view=" + view + ",candelmovie=" + bCanDel + ",AssistDownloadNum=" + iDownNum + ",MovieNum=" + iMovieNum + ",DriverNotExisted=" + bDriver + "  where name=?Name", parameter);

                    // AppendText creates ceshi.log if it does not exist, resolved against the
                    // process's current directory. The finally block disposes the writer even if
                    // WriteLine throws; after Close, the Dispose call has no further effect.
                    System.IO.StreamWriter sw1 = System.IO.File.AppendText("ceshi.log");
                    try
                    {
                        // The log entry holds the time, the exception message and the call's
                        // arguments, separated by spaces. bCanDel, iMonthHit and bDriver are not
                        // included.
                        string logLine = System.DateTime.Now.ToString() + "  " + ex.Message + " " + UserName + "  " + Version + "  " + CPUInfo + "  " + DServiceVersion + "  " + DUpVersion + "  " + UpSVersion + " " + PlayType + " " + view + " " + iDownNum + " " + iMovieNum;
                        sw1.WriteLine(logLine); sw1.Flush(); sw1.Close();
                    }
                    finally
                    {
                        if (sw1 != null)
                            ((IDisposable)sw1).Dispose();
                    }
                }

                // Runs only when the user update or its fallback succeeded. A new name gets
                // iMonthHit in both monthhitday1 and monthhit1. When the insert hits an existing
                // unique key, both columns are overwritten with iMonthHit rather than added to.
                MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, "insert into monthhit (name,monthhitday1,monthhit1) values (?Name," + iMonthHit + "," + iMonthHit + ") on DUPLICATE KEY UPDATE monthhitday1=VALUES(monthhitday1),monthhit1=VALUES(monthhit1) ", new MySqlParameter("?Name", UserName));
            }
            catch (Exception ex)
            {
                // Logs a shorter line than the inner catch, without iDownNum and iMovieNum. The
                // method then returns normally, so the remote caller never sees the error.
                System.IO.StreamWriter sw1 = System.IO.File.AppendText("ceshi.log");
                try
                {
                    string logLine = System.DateTime.Now.ToString() + "  " + ex.Message + " " + UserName + "  " + Version + "  " + CPUInfo + "  " + DServiceVersion + "  " + DUpVersion + "  " + UpSVersion + " " + PlayType + " " + view;
                    sw1.WriteLine(logLine); sw1.Flush(); sw1.Close();
                }
                finally
                {
                    if (sw1 != null)
                        ((IDisposable)sw1).Dispose();
                }
            }

        }

        /// <summary>
        /// Returns FileID and MovieLevel for every row of downloadtaskd1, read through
        /// connectionStringd. Any error gives null instead of an exception.
        /// </summary>
        public System.Data.DataSet RefreshMovieLeveld()
        {
            try
            {
                string sqlword = "select FileID,MovieLevel from downloadtaskd1 ";

                System.Data.DataSet df = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(this.connectionStringd, sqlword);
                return df;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same as RefreshMovieLeveld but reads downloadtaskw1 through connectionStringw.
        /// </summary>
        public System.Data.DataSet RefreshMovieLevelw()
        {
            try
            {
                string sqlword = "select FileID,MovieLevel from downloadtaskw1 ";

                System.Data.DataSet df = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(this.connectionStringw, sqlword);
                return df;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns FileID, FileUrl and XLUrl for every downloadtaskd1 row through
        /// connectionStringd, or null on any error.
        /// </summary>
        public System.Data.DataSet RefreshMovieUrld()
        {
            try
            {
                string sqlword = "select FileID,FileUrl,XLUrl from downloadtaskd1 ";

                System.Data.DataSet df = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(this.connectionStringd, sqlword);
                return df;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same URL query against downloadtaskw1 through connectionStringw, or null on any error.
        /// </summary>
        public System.Data.DataSet RefreshMovieUrlw()
        {
            try
            {
                string sqlword = "select FileID,FileUrl,XLUrl from downloadtaskw1 ";

                System.Data.DataSet df = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(this.connectionStringw, sqlword);
                return df;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true only when the user's row is found and its NetIP is empty or NULL;
        /// DBNull.ToString() yields "". It returns false when NetIP holds any text, and also when
        /// anything throws, such as a lookup that finds no row.
        /// </summary>
        public bool CheckNetIP(string UserName)
        {
            try
            {
                string sqlword = "select NetIP from user where Name=?Name";

                System.Data.DataRow dataRow = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataRow(connectionString, sqlword, new MySqlParameter("?Name", UserName));

                if (dataRow["NetIP"].ToString() != null && dataRow["NetIP"].ToString() != "")
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        ///检查每天下载量
        public bool ReadDayNumBT(string UserName)
        {
            try
            {
                // Compares the user's day allowance, read from agencybt, with downloadnumbt. The
                // user may download only while the allowance is strictly greater.
                string sqlword = "select leftdays,alowdays,downloadnumbt,agencybt from user where name=?Name ";
                System.Data.DataRow dataRow = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataRow(this.connectionString, sqlword, new MySqlParameter("?Name", UserName.ToString()));

                int leftday = System.Convert.ToInt32(dataRow["leftdays"].ToString());
                int alowday = System.Convert.ToInt32(dataRow["alowdays"].ToString());
                double downloadnum = System.Convert.ToDouble(dataRow["downloadnumbt"].ToString());
                double readNum = System.Convert.ToDouble(dataRow["agencybt"].ToString());

                // Users with alowdays below 30 get a fixed allowance of 10 whatever agencybt
                // holds. For example, alowdays 20 with downloadnumbt 9.5 gives true, while
                // downloadnumbt 10 gives false.
                if (alowday < 30) readNum = 10;
                if (readNum > downloadnum) return true;

                return false;
            }
            catch
            {
                return true;
            }

        }
        ///记录下载量
        public void SetDownloadNumBT(string UserName, double downnum)
        {
            try
            {
                //获取累计下载量
                string sqlword = "select downloadnumbt,downloadallnumbt from user where name=?Name";
                // Reads both counters first, then adds downnum to each in memory. The read and the
                // following update are separate statements with no transaction around them.
                System.Data.DataRow dataRow = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataRow(this.connectionString, sqlword, new MySqlParameter("?Name", UserName.ToString()));
                //获取累计下载总量
                double downnumAll = System.Convert.ToDouble(dataRow["downloadallnumbt"].ToString()) + downnum;
                //获取下载量
                double downnumNews = System.Convert.ToDouble(dataRow["downloadnumbt"].ToString()) + downnum;
                //记录下载量
                string sqlwords = "update user set downloadnumbt='" + downnumNews.ToString(".000") + "', downloadallnumbt='" + downnumAll.ToString(".000") + "' where name=?Name";
                // The ".000" format keeps three decimals and drops a leading zero: 0.5 becomes
                // ".500" and 12.3456 becomes "12.346". The decimal separator comes from the
                // current culture, and the value is sent as quoted text. Any error is swallowed,
                // leaving both counters unchanged.
                MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(this.connectionString, sqlwords, new MySqlParameter("?Name", UserName.ToString()));
            }
            catch
            {
            }
        }//记录BT下载量

        public int GetVersionID(string sUserName)
        {
            try
            {
                string sqlword = "select versionid from user where name=?Name";
                // Parses the first matching row's versionid. A missing row throws on Rows[0] and a
                // NULL value makes int.Parse("") throw, so both, like any other error, return 0.
                System.Data.DataTable dt = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, sqlword, new MySqlParameter("?Name", sUserName.ToString())).Tables[0];
                return int.Parse(dt.Rows[0][0].ToString());
            }
            catch
            {
                return 0;
            }
        }

        public string GetColumnInfo(string sColumns, string sUserName)
        {
            try
            {
                // The stored password is never handed out.
                if (sColumns.Trim().Equals("Password", StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                // The column name goes inside backticks with each backtick doubled, so the whole
                // argument is read as a single identifier. For example, a`b becomes `a``b`.
                string sqlword = "select `" + sColumns.ToString().Replace("`", "``") + "` from user where name=?Name";
                System.Data.DataTable dt = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, sqlword, new MySqlParameter("?Name", sUserName.ToString())).Tables[0];
                // Returns the first column of the first matching row; NULL comes back as "". A
                // missing name, an unknown column or any other error returns null.
                return dt.Rows[0][0].ToString();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// An unknown name gives a DataSet whose table is empty, not null. Null comes back only
        /// when the query throws.
        /// </summary>
        public System.Data.DataSet GetUserInfo(string sUserName)
        {
            try
            {
                string sqlword = "select VersionID,ClearTime,view,viewnew from user where name=?Name";
                System.Data.DataSet df = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, sqlword, new MySqlParameter("?Name", sUserName.ToString()));
                return df;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The server's local time, formatted with the server's current culture, so clients parsing
        /// it need the same format rules.
        /// </summary>
        public string GetServerTime()
        {
            return System.DateTime.Now.ToString();
        }

        public string GetVersionName(string versionid)
        {
            try
            {
                // versionid is passed as a string parameter and compared by MySQL. No match throws
                // on Rows[0], which returns null.
                string sqlword = "select versionName from version where versionid=?VersionID";
                System.Data.DataTable dt = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, sqlword, new MySqlParameter("?VersionID", versionid)).Tables[0];
                return dt.Rows[0][0].ToString();
            }
            catch
            {
                return null;
            }
        }

        public string GetClearTime(string sUserName)
        {
            try
            {
                string sqlword = "select ClearTime from user where name=?Name";
                // Returns ClearTime as text, "" if it is NULL, or null when no row has this name
                // or the query fails.
                System.Data.DataTable dt = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, sqlword, new MySqlParameter("?Name", sUserName)).Tables[0];
                return dt.Rows[0][0].ToString();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true whenever the update runs without an exception, even if no row has this
        /// name, because the affected-row count is ignored.
        /// </summary>
        public bool SetReSetDown(string sUserName)
        {
            try
            {
                string sqlword = "update user set ReSetDown=1 where name=?Name";
                MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(connectionString, sqlword, new MySqlParameter("?Name", sUserName));
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool Note(string msg, string mac)
        {
            // isSus turns true only after the note insert succeeds. An unknown MAC or a failed
            // lookup leaves it false.
            bool isSus = false;
            try
            {
                    string sqlword = "select Address,TEL from user where MAC=?MAC";
                    // The MAC parameter is typed VarChar with size 100, and its value is set
                    // separately below.
                    MySqlParameter[] parameter = new MySqlParameter[] { new MySqlParameter("?MAC", MySqlDbType.VarChar, 100) };
                    parameter[0].Value = mac;

                    System.Data.DataSet df = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(connectionString, sqlword, parameter);
                    if (df.Tables[0].Rows.Count > 0)
                    {
                        // Copies Address and TEL from the first user row with this MAC into the
                        // note, stamped with the server's current time.
                        sqlword = "insert into note(Msg,Time,wb_address,wb_tel) values(?Msg,?Time,?wb_address,?wb_tel)";
                        parameter = new MySqlParameter[]{
                            new MySqlParameter("?Msg", MySqlDbType.VarChar, 5000),
                            new MySqlParameter("?Time", MySqlDbType.DateTime),
                            new MySqlParameter("?wb_address", MySqlDbType.VarChar, 300),
                            new MySqlParameter("?wb_tel", MySqlDbType.VarChar, 50)
                        };
                        parameter[0].Value = msg;
                        parameter[1].Value = DateTime.Now;
                        parameter[2].Value = df.Tables[0].Rows[0]["Address"].ToString();
                        parameter[3].Value = df.Tables[0].Rows[0]["TEL"].ToString();
                        try
                        {
                            // Any insert failure returns false at once from the nested catch. The
                            // outer catch covers only the lookup.
                            MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(this.connectionString, sqlword, parameter);
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                        isSus = true;
                    }
            }
            catch
            {
                
            }
            return isSus;
        }

        /// <summary>
        /// 检测用户名
        /// </summary>
        /// <param name="name">用户名</param>
        /// <returns>bool</returns>
        public bool CheckUserName(string name)
        {
            // Returns true when no user has this name, meaning the name is free. This method has
            // no try/catch, so database errors reach the caller, unlike the neighbouring methods.
            string sqlword = "select Name from user where Name=?Name";
            System.Data.DataSet df = MySql.Data.MySqlClient.MySqlHelper.ExecuteDataset(this.connectionString, sqlword, new MySqlParameter("?Name", name));
            if (df.Tables[0].Rows.Count > 0)
            {
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// 进行网吧网卡注册
        /// </summary>
        /// <param name="ip">ip地址</param>
        /// <param name="mac">mac地址</param>
        public bool RegisterNetIP(string name, string pwd, string ip, string mac, string tel, string address, string netBarName, string keepMan, string Province, string City, string CPUInfo)
        {
            try
            {
                // Inserts a new user row with 13 columns. Success means ExecuteNonQuery reported
                // at least one affected row.
                string sqlword = "insert into user(Name,Password,IP,MAC,TEL,Address,RegisterTime,NetBarName,keepMan,Province,City,CPUInfo,OrderTime) values(?Name,?Password,?IP,?MAC,?TEL,?Address,?RegisterTime,?NetBarName,?keepMan,?Province,?City,?CPUInfo,?OrderTime)";
                MySqlParameter[] mySqlParameter = new MySqlParameter[13] {
                        new MySqlParameter("?Name",MySqlDbType.VarChar,100),
                        new MySqlParameter("?Password",MySqlDbType.VarChar,100),
                        new MySqlParameter("?IP",MySqlDbType.VarChar,50),
                        new MySqlParameter("?MAC",MySqlDbType.VarChar,50),
                        new MySqlParameter("?TEL",MySqlDbType.VarChar,100),
                        new MySqlParameter("?Address",MySqlDbType.VarChar,200),
                        new MySqlParameter("?RegisterTime",MySqlDbType.DateTime),
                        new MySqlParameter("?NetBarName",MySqlDbType.VarChar,100),
                        new MySqlParameter("?keepMan",MySqlDbType.VarChar,100),
                        new MySqlParameter("?Province",MySqlDbType.VarChar,50),
                        new MySqlParameter("?City",MySqlDbType.VarChar,50),
                        new MySqlParameter("?CPUInfo",MySqlDbType.VarChar,100),
                        new MySqlParameter("?OrderTime",MySqlDbType.VarChar,20)
                    };
                mySqlParameter[0].Value = name;
                mySqlParameter[1].Value = pwd;
                mySqlParameter[2].Value = ip;
                mySqlParameter[3].Value = mac;
                mySqlParameter[4].Value = tel;
                mySqlParameter[5].Value = address;
                // RegisterTime is typed DateTime but given fixed-format text, so the stored value
                // does not depend on culture. OrderTime below is a separate DateTime.Now call and
                // may differ by a tick.
                mySqlParameter[6].Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                mySqlParameter[7].Value = netBarName;
                mySqlParameter[8].Value = keepMan;
                mySqlParameter[9].Value = Province;
                mySqlParameter[10].Value = City;
                mySqlParameter[11].Value = CPUInfo;
                mySqlParameter[12].Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // Any exception returns false, including an insert rejected by a key constraint,
                // so a duplicate registration and a database outage look the same to the caller.
                int isSus = Convert.ToInt32(MySqlHelper.ExecuteNonQuery(connectionString, sqlword, mySqlParameter));
                if (isSus > 0)
                {
                    return true;
                }


                return false;
            }
            catch
            {
                return false;
            }



        }

        /// <summary>
        /// 进行网吧网卡注册
        /// </summary>
        /// <param name="ip">ip地址</param>
        /// <param name="mac">mac地址</param>
        public bool RegisterNetIP(string name, string pwd, string ip, string mac, string tel, string address, string netBarName, string keepMan, string Province, string City, string CPUInfo, string ipinfo)
        {
            try
            {
                // Same insert as the 13-column overload, plus IpInfo from ipinfo.
                string sqlword = "insert into user(Name,Password,IP,MAC,TEL,Address,RegisterTime,NetBarName,keepMan,Province,City,CPUInfo,OrderTime,IpInfo) values(?Name,?Password,?IP,?MAC,?TEL,?Address,?RegisterTime,?NetBarName,?keepMan,?Province,?City,?CPUInfo,?OrderTime,?IpInfo)";
                MySqlParameter[] mySqlParameter = new MySqlParameter[14] {
                        new MySqlParameter("?Name",MySqlDbType.VarChar,100),
                        new MySqlParameter("?Password",MySqlDbType.VarChar,100),
                        new MySqlParameter("?IP",MySqlDbType.VarChar,50),
                        new MySqlParameter("?MAC",MySqlDbType.VarChar,50),
                        new MySqlParameter("?TEL",MySqlDbType.VarChar,100),
                        new MySqlParameter("?Address",MySqlDbType.VarChar,200),
                        new MySqlParameter("?RegisterTime",MySqlDbType.DateTime),
                        new MySqlParameter("?NetBarName",MySqlDbType.VarChar,100),
                        new MySqlParameter("?keepMan",MySqlDbType.VarChar,100),
                        new MySqlParameter("?Province",MySqlDbType.VarChar,50),
                        new MySqlParameter("?City",MySqlDbType.VarChar,50),
                        new MySqlParameter("?CPUInfo",MySqlDbType.VarChar,100),
                        new MySqlParameter("?OrderTime",MySqlDbType.VarChar,20),
                        new MySqlParameter("?IpInfo",MySqlDbType.VarChar,200)
                    };
                mySqlParameter[0].Value = name;
                mySqlParameter[1].Value = pwd;
                mySqlParameter[2].Value = ip;
                mySqlParameter[3].Value = mac;
                mySqlParameter[4].Value = tel;
                mySqlParameter[5].Value = address;
                mySqlParameter[6].Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                mySqlParameter[7].Value = netBarName;
                mySqlParameter[8].Value = keepMan;
                mySqlParameter[9].Value = Province;
                mySqlParameter[10].Value = City;
                mySqlParameter[11].Value = CPUInfo;
                mySqlParameter[12].Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                mySqlParameter[13].Value = ipinfo;
                int isSus = Convert.ToInt32(MySqlHelper.ExecuteNonQuery(connectionString, sqlword, mySqlParameter));
                if (isSus > 0)
                {
                    return true;
                }


                return false;
            }
            catch
            {
                return false;
            }



        }

        /// <summary>
        /// 进行网吧网卡注册
        /// </summary>
        /// <param name="ip">ip地址</param>
        /// <param name="mac">mac地址</param>
        public bool RegisterNetIP(string name, string pwd, string ip, string mac, string tel, string address, string netBarName, string keepMan, string Province, string City, string CPUInfo, string ipinfo, string isconsign)
        {
            try
            {
                // Like the IpInfo overload, but also sets versionID and AlowDays to fixed values.
                string sqlword = "insert into user(Name,Password,IP,MAC,TEL,Address,RegisterTime,NetBarName,keepMan,Province,City,CPUInfo,OrderTime,IpInfo,versionID,AlowDays) values(?Name,?Password,?IP,?MAC,?TEL,?Address,?RegisterTime,?NetBarName,?keepMan,?Province,?City,?CPUInfo,?OrderTime,?IpInfo,?versionID,?AlowDays)";
                MySqlParameter[] mySqlParameter = new MySqlParameter[16] {
                        new MySqlParameter("?Name",MySqlDbType.VarChar,100),
                        new MySqlParameter("?Password",MySqlDbType.VarChar,100),
                        new MySqlParameter("?IP",MySqlDbType.VarChar,50),
                        new MySqlParameter("?MAC",MySqlDbType.VarChar,50),
                        new MySqlParameter("?TEL",MySqlDbType.VarChar,100),
                        new MySqlParameter("?Address",MySqlDbType.VarChar,200),
                        new MySqlParameter("?RegisterTime",MySqlDbType.DateTime),
                        new MySqlParameter("?NetBarName",MySqlDbType.VarChar,100),
                        new MySqlParameter("?keepMan",MySqlDbType.VarChar,100),
                        new MySqlParameter("?Province",MySqlDbType.VarChar,50),
                        new MySqlParameter("?City",MySqlDbType.VarChar,50),
                        new MySqlParameter("?CPUInfo",MySqlDbType.VarChar,100),
                        new MySqlParameter("?OrderTime",MySqlDbType.VarChar,20),
                        new MySqlParameter("?IpInfo",MySqlDbType.VarChar,200),
                        new MySqlParameter("?versionID",MySqlDbType.Int16,2),
                        new MySqlParameter("?AlowDays",MySqlDbType.Int16,10)
                    };
                mySqlParameter[0].Value = name;
                mySqlParameter[1].Value = pwd;
                mySqlParameter[2].Value = ip;
                mySqlParameter[3].Value = mac;
                mySqlParameter[4].Value = tel;
                mySqlParameter[5].Value = address;
                mySqlParameter[6].Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                mySqlParameter[7].Value = netBarName;
                mySqlParameter[8].Value = keepMan;
                mySqlParameter[9].Value = Province;
                mySqlParameter[10].Value = City;
                mySqlParameter[11].Value = CPUInfo;
                mySqlParameter[12].Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                mySqlParameter[13].Value = ipinfo;
                // versionID is always 3 and AlowDays always 30 for accounts made here. With
                // AlowDays at 30, ReadDayNumBT's "below 30" rule does not apply, so agencybt
                // governs the daily allowance.
                mySqlParameter[14].Value = 3;
                mySqlParameter[15].Value = 30;
                int isSus = Convert.ToInt32(MySqlHelper.ExecuteNonQuery(connectionString, sqlword, mySqlParameter));
                if (isSus > 0)
                {
                    return true;
                }


                return false;
            }
            catch
            {
                return false;
            }



        }

        /// <summary>
        /// 添加服务器关机时间
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        public void AddTime(string startTime, string endTime, string userIp, string mac)
        {
            try
            {
                // Start and end times are stored exactly as the caller's strings; no parsing or
                // validation happens here. Errors are swallowed.
                MySqlParameter[] info = new MySqlParameter[] {
                    new MySqlParameter("?StartTime", startTime),
                    new MySqlParameter("?EndTime", endTime),
                    new MySqlParameter("?UserIp", userIp),
                    new MySqlParameter("?UserMac", mac)
                };
                string sqlword = "insert into TimeTask(StartTime,EndTime,UserIp,UserMac) values(?StartTime,?EndTime,?UserIp,?UserMac)";
                MySql.Data.MySqlClient.MySqlHelper.ExecuteNonQuery(this.connectionString, sqlword, info);
            }
            catch
            {
            }
        }

        public System.Data.DataSet GetTimeList(string userIp)
        {
            try
            {
                // An unregistered IP gets this empty DataSet with no tables. A registered IP gets
                // the matching timetask rows, and an exception gives null, so callers must handle
                // three shapes.
                System.Data.DataSet ds = new System.Data.DataSet();
                if (CheckUserIp(userIp))
                {
                    string sqlword = "select * from timetask where UserIp =?UserIp";
                    ds = MySqlHelper.ExecuteDataset(connectionString, sqlword, new MySqlParameter("?UserIp", userIp));
                }
                return ds;
            }
            catch
            {
                return null;
            }
        }

        public bool CheckUserIp(string userIp)
        {
            try
            {
                string sqlword = "select count(UserId) from user where Ip = ?Ip";

                // Counts user rows whose Ip matches. True when at least one exists, and false when
                // none exist or the query fails.
                int count = Convert.ToInt32(MySqlHelper.ExecuteScalar(connectionString, sqlword, new MySqlParameter("?Ip", userIp)));
                if (count > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        private int ASC(string Data)
        {
            // Bytes come from Encoding.Default, so the result depends on the system code page. An
            // empty string skips the loop and returns 0.
            byte[] Temp = System.Text.Encoding.Default.GetBytes(Data);
            int Res = 0;
            // A single-byte character returns its byte value, for example 65 for "A".
            if (Temp.Length == 1) return (Temp[0]);
            for (int i = 0; i + 1 < Temp.Length; i++)
            {
                Res = Temp[i];
                // Res is overwritten on each pass, so only the last two bytes count: first*256 +
                // second - 65536. For example, bytes 176 and 161 give 45056 + 161 - 65536 =
                // -20319.
                Res = ((Res) * 256 + Temp[i + 1] - 65536);
            }
            return (Res);
        }
    }
}
