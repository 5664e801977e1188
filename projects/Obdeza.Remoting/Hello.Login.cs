/*
 * Checks client logins against the MySQL user table and keeps related rows. Each IfUser overload,
 * IfUserNew and IfUserCPU looks for a row matching name and password, plus a contains-match on MAC
 * and usually IsConsign. In all but the first IfUser and IfUserCPU, a miss leads to a second
 * lookup by name alone. That lookup may write the supplied MAC into an unbound row and append an
 * entry to recordchanges, which counts as a successful login. Every LIKE value passes through
 * EscapeLikePattern and is then wrapped in % signs. The remaining methods read or set IsDeleteed,
 * test whether an IP or MAC is already used, delete a timetask row and read a movie Torrent;
 * errors become false or null.
 */
using System;
using MySql.Data.MySqlClient;
using System.IO;
using System.Data;

namespace Obdeza.Remoting
{
    public partial class Hello : MarshalByRefObject
    {
        //接受请求处理，用户名及密码验证
        public bool IfUser(string name, string pwd, string ip, string mac, string IsConsign, string version)
        {
            try
            {
                bool status = true;
                // The MAC is matched by containment: for mac "00-1A_2B" the parameter is
                // "%00-1A\_2B%", so a stored "00-1A_2B;11-22" matches but "00-1AX2B" does not,
                // because the underscore is escaped.
                string queryString = "select Name,Password,MAC,IsConsign from user where Name=@name and Password=@pwd and MAC like @mac and IsConsign=@isConsign";
                DataSet cutInfor = MySqlHelper.ExecuteDataset(connectionString, queryString,
                    new MySqlParameter("@name", name),
                    new MySqlParameter("@pwd", pwd),
                    new MySqlParameter("@mac", "%" + EscapeLikePattern(mac) + "%"),
                    new MySqlParameter("@isConsign", IsConsign));
                // Any returned row counts as success; the selected column values are never read.
                if ((cutInfor.Tables[0].Rows.Count == 0) || (cutInfor.Tables[0].Rows.Count == -1))
                {
                    status = false;
                }
                else
                {
                    status = true;
                }
                return status;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// On a miss, this overload can still succeed by binding the client's MAC to an account
        /// that has none stored, with no version filter.
        /// </summary>
        public bool IfUser(string name, string pwd, string mac, string IsConsign, string sinfo)
        {
            try
            {
                bool status = false;
                string queryString = "select Name from user where Name=@name and Password=@pwd and MAC like @mac and IsConsign=@isConsign";
                DataSet cutInfor = MySqlHelper.ExecuteDataset(connectionString, queryString,
                    new MySqlParameter("@name", name),
                    new MySqlParameter("@pwd", pwd),
                    new MySqlParameter("@mac", "%" + EscapeLikePattern(mac) + "%"),
                    new MySqlParameter("@isConsign", IsConsign));
                if ((cutInfor.Tables[0].Rows.Count == 0) || (cutInfor.Tables[0].Rows.Count == -1))
                {
                    queryString = "select name, mac,xiugai from user where name=@name";
                    // The name-only lookup finds the account even when the password or IsConsign
                    // differ, and only its first row is examined.
                    DataTable tablecheck = MySqlHelper.ExecuteDataset(connectionString, queryString, new MySqlParameter("@name", name)).Tables[0];
                    if (tablecheck != null && tablecheck.Rows.Count > 0)
                    {
                        // Binding happens only when the stored mac trims to empty and xiugai is
                        // not "4"; an account already bound to another MAC stays rejected.
                        if (tablecheck.Rows[0]["mac"].ToString().Trim() == "" && tablecheck.Rows[0]["xiugai"].ToString().Trim() != "4") //满足条件才更新
                        {
                            //进行提交绑定操作
                            string updateSql = "update user set mac=@mac,recordchanges=concat(recordchanges,@change) where name=@name ";
                            // The raw mac, unescaped, is written to the row, and a timestamped
                            // entry is appended to recordchanges; success needs at least one
                            // affected row.
                            if (MySqlHelper.ExecuteNonQuery(connectionString, updateSql,
                                new MySqlParameter("@mac", mac),
                                new MySqlParameter("@change", System.DateTime.Now.ToString() + ",从新提交MAC,新:" + mac + "=="),
                                new MySqlParameter("@name", name)) > 0)
                            {
                                status = true;
                            }
                        }
                    }
                }
                else
                {
                    status = true;
                }
                return status;
            }
            catch
            {
                return false;
            }
        }
        public bool IfUser(string name, string pwd, string mac, string IsConsign)
        {
            try
            {
                bool status = false;
                // Same flow as the previous overload, but the full match also requires versionid
                // '7'; the fallback lookup and update ignore versionid.
                string queryString = "select Name from user where Name=@name and Password=@pwd and MAC like @mac and IsConsign=@isConsign and versionid='7'";
                DataSet cutInfor = MySqlHelper.ExecuteDataset(connectionString, queryString,
                    new MySqlParameter("@name", name),
                    new MySqlParameter("@pwd", pwd),
                    new MySqlParameter("@mac", "%" + EscapeLikePattern(mac) + "%"),
                    new MySqlParameter("@isConsign", IsConsign));
                if ((cutInfor.Tables[0].Rows.Count == 0) || (cutInfor.Tables[0].Rows.Count == -1))
                {
                    queryString = "select name, mac,xiugai from user where name=@name";
                    DataTable tablecheck = MySqlHelper.ExecuteDataset(connectionString, queryString, new MySqlParameter("@name", name)).Tables[0];
                    if (tablecheck != null && tablecheck.Rows.Count > 0)
                    {
                        if (tablecheck.Rows[0]["mac"].ToString().Trim() == "" && tablecheck.Rows[0]["xiugai"].ToString().Trim() != "4") //满足条件才更新
                        {
                            //进行提交绑定操作
                            string updateSql = "update user set mac=@mac,recordchanges=concat(recordchanges,@change) where name=@name ";
                            if (MySqlHelper.ExecuteNonQuery(connectionString, updateSql,
                                new MySqlParameter("@mac", mac),
                                new MySqlParameter("@change", System.DateTime.Now.ToString() + ",从新提交MAC,新:" + mac + "=="),
                                new MySqlParameter("@name", name)) > 0)
                            {
                                status = true;
                            }
                        }
                    }
                }
                else
                {
                    status = true;
                }
                return status;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// IsDeleteed returns the matched row's IsDeleteed, "True" after a new binding, a fixed
        /// message when the account is not enabled, or "" otherwise.
        /// </summary>
        public bool IfUser(string name, string pwd, string mac, string IsConsign, string sinfo, out string IsDeleteed)
        {
            IsDeleteed = "";
            try
            {
                bool status = false;
                // A null mac throws on Contains, which lands in the catch below, is logged and
                // gives false.
                string mac_find = string.Empty;
                //只要一组mac匹配上，就会允许登录
                if (mac.Contains(";"))
                {
                    string[] mac_arr = mac.Split(';');
                    for (int i = 0; i < mac_arr.Length; i++)
                    {
                        if (mac_arr[i].ToString().Trim() != "")
                        {
                            // The entry is kept untrimmed, so surrounding spaces become part of
                            // the LIKE pattern.
                            mac_find = mac_arr[i].ToString(); ;
                            break;
                        }
                    }
                }
                else
                {
                    mac_find = mac;
                }

                //消除用户传递进来的分割符";"
                mac_find = mac_find.Replace(";", "");
                // When every entry is blank, for example ";;" or " ", no query runs and the method
                // returns false with IsDeleteed "".
                if (mac_find.ToString().Trim() != "")
                {
                    string queryString = "select IsDeleteed from user where Name=@name and Password=@pwd and MAC like @mac and IsConsign=@isConsign";
                    DataSet cutInfor = MySqlHelper.ExecuteDataset(connectionString, queryString,
                        new MySqlParameter("@name", name),
                        new MySqlParameter("@pwd", pwd),
                        new MySqlParameter("@mac", "%" + EscapeLikePattern(mac_find) + "%"),
                        new MySqlParameter("@isConsign", IsConsign));
                    if ((cutInfor.Tables[0].Rows.Count == 0) || (cutInfor.Tables[0].Rows.Count == -1))
                    {
                        queryString = "select name, mac,xiugai,IsConsign from user where name=@name";
                        DataTable tablecheck = MySqlHelper.ExecuteDataset(connectionString, queryString, new MySqlParameter("@name", name)).Tables[0];
                        if (tablecheck != null && tablecheck.Rows.Count > 0)
                        {
                            // An account whose xiugai is "4" gets neither a binding nor the
                            // not-enabled message: the result is false with IsDeleteed "".
                            if (tablecheck.Rows[0]["xiugai"].ToString().Trim() != "4")
                            {
                                if (tablecheck.Rows[0]["mac"].ToString().Trim() == "") //满足条件才更新
                                {
                                    //进行提交绑定操作
                                    string updateSql = "update user set mac=@mac,recordchanges=concat(recordchanges,@change) where name=@name ";
                                    if (MySqlHelper.ExecuteNonQuery(connectionString, updateSql,
                                        new MySqlParameter("@mac", mac),
                                        new MySqlParameter("@change", System.DateTime.Now.ToString() + ",从新提交MAC,新:" + mac + "=="),
                                        new MySqlParameter("@name", name)) > 0)
                                    {
                                        // After a binding, IsDeleteed is set to "True" without
                                        // reading the stored flag.
                                        IsDeleteed = "True";
                                        status = true;
                                    }
                                }
                                else
                                {
                                    //先判断是否开启权限，带开启再绑定
                                    if (tablecheck.Rows[0]["IsConsign"].ToString().ToLower() == "false")
                                    {
                                        IsDeleteed = "此帐号还没有开通,请联系客服开通!";
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Only the first matched row supplies IsDeleteed.
                        IsDeleteed = cutInfor.Tables[0].Rows[0]["IsDeleteed"].ToString();
                        status = true;
                    }
                }
                return status;
            }
            catch (Exception ex)
            {
                //将服务端异常写入日志
                StreamWriter sw = File.AppendText("ceshi.log");
                try
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + "  " + ex.Message);
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    // Close has already disposed the writer, so this second dispose changes
                    // nothing.
                    if (sw != null) ((IDisposable)sw).Dispose();
                }
                return false;
            }
        }

        /// <summary>
        /// Unlike the IfUser overloads, this takes no IsConsign argument: the match filters on
        /// versionid 1, 4 or 6 and checks IsConsign after the row is found.
        /// </summary>
        public bool IfUserNew(string name, string pwd, string mac, string sinfo, out string IsDeleteed)
        {
            IsDeleteed = "";
            try
            {
                bool status = false;
                string mac_find = string.Empty;
                //只要一组mac匹配上，就会允许登录
                if (mac.Contains(";"))
                {
                    string[] mac_arr = mac.Split(';');
                    for (int i = 0; i < mac_arr.Length; i++)
                    {
                        if (mac_arr[i].ToString().Trim() != "")
                        {
                            mac_find = mac_arr[i].ToString(); ;
                            break;
                        }
                    }
                }
                else
                {
                    mac_find = mac;
                }

                //消除用户传递进来的分割符";"
                mac_find = mac_find.Replace(";", "");
                if (mac_find.ToString().Trim() != "")
                {
                    string queryString = "select IsDeleteed,IsConsign from user where Name=@name and Password=@pwd and MAC like @mac and versionid in (1,4,6) ";
                    DataSet cutInfor = MySqlHelper.ExecuteDataset(connectionString, queryString,
                        new MySqlParameter("@name", name),
                        new MySqlParameter("@pwd", pwd),
                        new MySqlParameter("@mac", "%" + EscapeLikePattern(mac_find) + "%"));
                    // A wrong password and a disabled account are told apart here, since IsConsign
                    // is not part of the WHERE clause.
                    if (cutInfor.Tables[0].Rows.Count > 0)
                    {
                        //查找进来，再判断是否开启
                        if (cutInfor.Tables[0].Rows[0]["IsConsign"].ToString().ToLower() == "true")
                        {
                            IsDeleteed = cutInfor.Tables[0].Rows[0]["IsDeleteed"].ToString();
                            status = true;
                        }
                        else
                        {
                            IsDeleteed = "此帐号暂时不能登陆,请联系客服开通!";
                            return false;
                        }
                    }
                    else
                    {
                        // The fallback keeps the version filter, but the update below selects rows
                        // by name alone.
                        queryString = "select name, mac,xiugai,IsConsign from user where name=@name and versionid in (1,4,6)";
                        DataTable tablecheck = MySqlHelper.ExecuteDataset(connectionString, queryString, new MySqlParameter("@name", name)).Tables[0];
                        if (tablecheck != null && tablecheck.Rows.Count > 0)
                        {
                            if (tablecheck.Rows[0]["mac"].ToString().Trim() == "" && tablecheck.Rows[0]["xiugai"].ToString().Trim() != "4") //满足条件才更新
                            {
                                //进行提交绑定操作
                                string updateSql = "update user set mac=@mac,recordchanges=concat(recordchanges,@change) where name=@name ";
                                if (MySqlHelper.ExecuteNonQuery(connectionString, updateSql,
                                    new MySqlParameter("@mac", mac),
                                    new MySqlParameter("@change", System.DateTime.Now.ToString() + ",从新提交MAC,新:" + mac + "=="),
                                    new MySqlParameter("@name", name)) > 0)
                                {
                                    IsDeleteed = "True";
                                    status = true;
                                }
                            }
                        }
                    }
                }
                return status;
            }
            catch (Exception ex)
            {
                //将服务端异常写入日志
                StreamWriter sw = File.AppendText("ceshi.log");
                try
                {
                    sw.WriteLine(System.DateTime.Now.ToString() + "  " + ex.Message);
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) ((IDisposable)sw).Dispose();
                }
                return false;
            }
        }

        /// <summary>
        /// sinfo gets the text of the matched row's RegisterTime; after a binding it stays "".
        /// </summary>
        public bool IfUser(string name, string pwd, string mac, string IsConsign, out string sinfo)
        {
            sinfo = "";
            try
            {
                bool status = false;
                string queryString = "select RegisterTime from user where Name=@name and Password=@pwd and MAC like @mac and IsConsign=@isConsign";
                DataSet cutInfor = MySqlHelper.ExecuteDataset(connectionString, queryString,
                    new MySqlParameter("@name", name),
                    new MySqlParameter("@pwd", pwd),
                    new MySqlParameter("@mac", "%" + EscapeLikePattern(mac) + "%"),
                    new MySqlParameter("@isConsign", IsConsign));
                if ((cutInfor.Tables[0].Rows.Count == 0) || (cutInfor.Tables[0].Rows.Count == -1))
                {
                    queryString = "select name, mac,xiugai from user where name=@name";
                    DataTable tablecheck = MySqlHelper.ExecuteDataset(connectionString, queryString, new MySqlParameter("@name", name)).Tables[0];
                    if (tablecheck != null && tablecheck.Rows.Count > 0)
                    {
                        if (tablecheck.Rows[0]["mac"].ToString().Trim() == "" && tablecheck.Rows[0]["xiugai"].ToString().Trim() != "4") //满足条件才更新
                        {
                            //进行提交绑定操作
                            string updateSql = "update user set mac=@mac,recordchanges=concat(recordchanges,@change) where name=@name ";
                            if (MySqlHelper.ExecuteNonQuery(connectionString, updateSql,
                                new MySqlParameter("@mac", mac),
                                new MySqlParameter("@change", System.DateTime.Now.ToString() + ",从新提交MAC,新:" + mac + "=="),
                                new MySqlParameter("@name", name)) > 0)
                            {
                                status = true;
                            }
                        }
                    }
                }
                else
                {
                    sinfo = cutInfor.Tables[0].Rows[0]["RegisterTime"].ToString();
                    status = true;
                }
                return status;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Combines the first-entry MAC selection with both outputs. After a binding, both sinfo
        /// and IsDeleteed stay "", so callers see true with empty strings.
        /// </summary>
        public bool IfUser(string name, string pwd, string mac, string IsConsign, out string sinfo, out string IsDeleteed)
        {
            sinfo = "";
            IsDeleteed = "";
            try
            {
                bool status = false;
                string mac_find = string.Empty;
                //只要一组mac匹配上，就会允许登录
                if (mac.Contains(";"))
                {
                    string[] mac_arr = mac.Split(';');
                    for (int i = 0; i < mac_arr.Length; i++)
                    {
                        if (mac_arr[i].ToString().Trim() != "")
                        {
                            mac_find = mac_arr[i].ToString(); ;
                            break;
                        }
                    }
                }
                else
                {
                    mac_find = mac;
                }

                //消除用户传递进来的分割符";"
                mac_find = mac_find.Replace(";", "");
                if (mac_find.ToString().Trim() != "")
                {
                    string queryString = "select RegisterTime,IsDeleteed from user where Name=@name and Password=@pwd and MAC like @mac and IsConsign=@isConsign";
                    DataSet cutInfor = MySqlHelper.ExecuteDataset(connectionString, queryString,
                        new MySqlParameter("@name", name),
                        new MySqlParameter("@pwd", pwd),
                        new MySqlParameter("@mac", "%" + EscapeLikePattern(mac_find) + "%"),
                        new MySqlParameter("@isConsign", IsConsign));
                    if ((cutInfor.Tables[0].Rows.Count == 0) || (cutInfor.Tables[0].Rows.Count == -1))
                    {
                        queryString = "select name, mac,xiugai from user where name=@name";
                        DataTable tablecheck = MySqlHelper.ExecuteDataset(connectionString, queryString, new MySqlParameter("@name", name)).Tables[0];
                        if (tablecheck != null && tablecheck.Rows.Count > 0)
                        {
                            if (tablecheck.Rows[0]["mac"].ToString().Trim() == "" && tablecheck.Rows[0]["xiugai"].ToString().Trim() != "4") //满足条件才更新
                            {
                                //进行提交绑定操作
                                string updateSql = "update user set mac=@mac,recordchanges=concat(recordchanges,@change) where name=@name ";
                                if (MySqlHelper.ExecuteNonQuery(connectionString, updateSql,
                                    new MySqlParameter("@mac", mac),
                                    new MySqlParameter("@change", System.DateTime.Now.ToString() + ",从新提交MAC,新:" + mac + "=="),
                                    new MySqlParameter("@name", name)) > 0)
                                {
                                    status = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Both outputs come from the first matched row only.
                        sinfo = cutInfor.Tables[0].Rows[0]["RegisterTime"].ToString();
                        IsDeleteed = cutInfor.Tables[0].Rows[0]["IsDeleteed"].ToString();
                        status = true;
                    }
                }
                return status;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// The IsConsign filter in SQL is the literal '1', and cpuinfo must contain cpu, escaped
        /// the same way as mac. This method has no binding fallback, and an error leaves status
        /// false.
        /// </summary>
        public bool IfUserCPU(string name, string pwd, string ip, string mac, string cpu, string IsConsign)
        {
            bool status = false;
            try
            {
                string queryString = "select Name from user where Name=@name and Password=@pwd and MAC like @mac and cpuinfo like @cpu and IsConsign='1'";
                DataSet cutInfor = MySqlHelper.ExecuteDataset(connectionString, queryString,
                    new MySqlParameter("@name", name),
                    new MySqlParameter("@pwd", pwd),
                    new MySqlParameter("@mac", "%" + EscapeLikePattern(mac) + "%"),
                    new MySqlParameter("@cpu", "%" + EscapeLikePattern(cpu) + "%"));
                if ((cutInfor.Tables[0].Rows.Count == 0) || (cutInfor.Tables[0].Rows.Count == -1))
                {
                    status = false;
                }
                else
                {
                    status = true;
                }
            }
            catch
            {
            }
            return status;

        }
        // 客户端身份确认完毕后检查IP及Mac
        public bool CheckClientIP(string ip, string mac)
        {
            // Starting from false means a failed query also reports the client as not acceptable.
            bool status = false;

            try
            {
                // Both columns are compared by exact equality, not LIKE, so a stored MAC list such
                // as "AA;BB" does not equal "AA". True is returned only when no row has this IP or
                // this MAC.
                string queryString = "select IP from user where IP=@ip or MAC=@mac";
                DataSet cutInfor = MySqlHelper.ExecuteDataset(connectionString, queryString,
                    new MySqlParameter("@ip", ip),
                    new MySqlParameter("@mac", mac));
                if (cutInfor.Tables[0].Rows.Count > 0)
                {
                    status = false;
                }
                else
                {
                    status = true;
                }
            }
            catch
            {
            }
            return status;
        }
        // 获取删除标记
        public DataSet GetIfDeleted(string sName)
        {
            // An unknown name gives a DataSet with an empty table; only an exception gives null.
            try
            {
                string queryString = "select IsDeleteed from user where Name=@name";
                DataSet cutInfor = MySqlHelper.ExecuteDataset(connectionString, queryString, new MySqlParameter("@name", sName));
                return cutInfor;
            }
            catch
            {
                return null;
            }
        }
        // 设置删除标记
        public void SetIsDeleted(string sName)
        {
            try
            {
                // Every row with that name is flagged, and errors are swallowed, so the caller
                // cannot tell whether anything changed.
                string queryString = "update user set IsDeleteed=1 where Name=@name";
                MySqlHelper.ExecuteNonQuery(connectionString, queryString, new MySqlParameter("@name", sName));
            }
            catch
            {
            }
        }
        // 删除定时下载任务:用户IP，用户Mac
        public bool DeleteTime(string startTime, string endTime, string userIp, string mac)
        {
            string strQuery;
            // All four values must be equal for a row to be deleted.
            strQuery = "delete from timetask where StartTime=@startTime and EndTime=@endTime and UserIp=@userIp and UserMac=@mac";
            try
            {
                // The affected-row count is ignored, so true is returned even when no row was
                // deleted.
                MySqlHelper.ExecuteNonQuery(connectionString, strQuery,
                    new MySqlParameter("@startTime", startTime),
                    new MySqlParameter("@endTime", endTime),
                    new MySqlParameter("@userIp", userIp),
                    new MySqlParameter("@mac", mac));
                return true;
            }
            catch
            {
                return false;
            }
        }
        // 根据MovieID查询下载表中的Torrent
        public DataSet GetTorrent(string movie_id)
        {
            try
            {
                // An unknown MovieID yields an empty table; an exception yields null.
                string strQuery = "select Torrent from movie where MovieID=@movieId";
                DataSet torrent = MySqlHelper.ExecuteDataset(connectionString, strQuery, new MySqlParameter("@movieId", movie_id));
                return torrent;
            }
            catch
            {
                return null;
            }
        }
        // LIKE 模式中的通配符按普通字符匹配
        private static string EscapeLikePattern(string value)
        {
            // Null passes through unchanged; when concatenated with "%" it acts as an empty
            // string, giving "%%".
            if (value == null)
            {
                return value;
            }
            // Backslashes are doubled first so that the backslashes added for % and _ are not
            // doubled again: "50%_x\" becomes "50\%\_x\\". MySQL uses backslash as its default
            // LIKE escape character.
            return value.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
        }
    }
}
