/*
 * Exposes, through .NET remoting, calls that read and write two MySQL databases: a movie catalogue
 * (the moviename, movieinfo and download tables, reached through connSearchMovie) and a task queue
 * (newdownloadtask for ordinary downloads and phonedownloadtask for phone downloads, reached
 * through connectionStringtaskd). The constructor loads the connection strings from the
 * application configuration, and each public method then runs its own short queries, so the calls
 * share no state other than those strings. Query results come back as byte arrays produced by
 * DataSetToByte, with null or a one-byte array signalling failure or no rows. Each write method
 * picks between a pair of d- and w-suffixed columns or flags with its bD argument. Errors are
 * either swallowed or appended to ceshi.log with a timestamp.
 */
using System; 
using System.IO; 
using System.Data ;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;

namespace Obdeza.Remoting
{
 //继承自MarshalByRefObject的对象在应用程序域的边界传递时，是作为引用来传递的
 [Serializable] 
	
	public partial class Hello:MarshalByRefObject
	{ 
		string connectionString = "";//电影库
		string connectionStringd = "";//电影库
		string connectionStringw = "";//电影库

		/// <summary>
		/// Every task-queue query below, on both newdownloadtask and phonedownloadtask, goes
		/// through connectionStringtaskd.
		/// </summary>
		string connectionStringtaskd = "";//任务队列
		string connectionStringtaskw = "";//任务队列

		/// <summary>
		/// Every movie-catalogue query below, on moviename, movieinfo and download, goes through
		/// connSearchMovie.
		/// </summary>
		string connSearchMovie = "";
		string connSearchBD = "";
		string connSearchQvod = "";
		string fuhao = "";
		string fuhao_keys = "";
		string zys = "";
		string replaceKeys = "";
		string replaceKeys2 = "";		

		public Hello()//构架函数
		{  
			// Each of the eight names must exist in the connectionStrings section, because the
			// collection's indexer returns null for an unknown name and reading ConnectionString
			// then throws, so the object cannot be constructed. No connection is opened here; the
			// strings are only stored for later calls.
			System.Configuration.ConnectionStringSettingsCollection conns = System.Configuration.ConfigurationManager.ConnectionStrings;
			connectionString = conns["connectionString"].ConnectionString;
			connectionStringd = conns["connectionStringd"].ConnectionString;
			connectionStringw = conns["connectionStringw"].ConnectionString;
			connectionStringtaskd = conns["connectionStringtaskd"].ConnectionString;
			connectionStringtaskw = conns["connectionStringtaskw"].ConnectionString;
			connSearchMovie = conns["connSearchMovie"].ConnectionString;
			connSearchBD = conns["connSearchBD"].ConnectionString;
			connSearchQvod = conns["connSearchQvod"].ConnectionString;
		} 
		
		//返回
		public byte[] GetMovieInfo(string moviename)// 
		{
            // Works in two steps: the name is first resolved to a MovieId through the moviename
            // table, and that id is then used to fetch the movieinfo row. Only the first matching
            // id is used when a name maps to several rows. Null comes back both when no name
            // matches and when any query or the conversion throws, so callers cannot tell the two
            // apart.
            try
            {
                // One fixed MovieId is excluded from the name lookup, so a name whose only match
                // is that id yields null.
                string sql = "select MovieId from moviename where MovieName = ?moviename and movieid<>'b8d1b962-f5a9-4187-8745-2c8abd6542ef'";
                DataSet dst = MySqlHelper.ExecuteDataset(connSearchMovie, sql, new MySqlParameter("?moviename", moviename));
                string movieid = string.Empty;
                if (dst.Tables[0].Rows.Count > 0)
                {
                    movieid = dst.Tables[0].Rows[0][0].ToString();
                    sql = "select ID,MovieName,MovieClassID,MovieAge,MoviePlayer,MovieAreaID,MovieRecommendLevel  from movieinfo where Id = ?id";
                    // The id is trimmed before the second lookup, so surrounding spaces in the
                    // moviename value do not prevent a match. If movieinfo has no such Id, the
                    // empty result set is still converted and returned rather than null.
                    dst = MySqlHelper.ExecuteDataset(connSearchMovie, sql, new MySqlParameter("?id", movieid.Trim()));
                    byte[] movie = DataSetToByte(dst);
                    return movie;
                }
                return null;
            }
            catch
            {
                return null;
            }
		}

        public void Setportnum(string movieid, string realname, string portnum, string virtualdir, string sha1, string type, bool bD)
		{
			// Works as an upsert keyed on movieid plus realname: a select first decides whether
			// the download row exists, and then one of four statements is built. bD picks the
			// d-suffixed columns (portnumd, virtualdird, sha1d, typed) when true and the
			// w-suffixed ones otherwise. An update leaves the other side's columns untouched, and
			// an insert leaves them at their column defaults.
			try 
			{ 
				string sql;
				
				string sqlSel = "select id from download where movieid=?movieid and realname=?realname" ;
				// ExecuteDataRow yields null when the select returns no rows, and that null is
				// what routes the call to the insert branch.
				DataRow query2 = MySqlHelper.ExecuteDataRow(connSearchMovie, sqlSel, new MySqlParameter("?movieid", movieid), new MySqlParameter("?realname", realname));
				if(query2 != null)//返回结果不为空说明下载表里有此电影
				{
                    if (bD)
                    {
                        sql = "update download set  portnumd= ?portnum,virtualdird=?virtualdir,sha1d=?sha1,typed=?type where movieid=?movieid and realname=?realname";
                    }
                    else
                    {
                        sql = "update download set  portnumw= ?portnum,virtualdirw=?virtualdir,sha1w=?sha1,typew=?type where movieid=?movieid and realname=?realname";
                    }
				}
				else
				{
                    if (bD)
                    {
                        sql = "insert into download(movieid,realname,portnumd,virtualdird,sha1d,typed) values(?movieid,?realname, ?portnum,?virtualdir,?sha1,?type)";
                    }
                    else
                    {
                        sql = "insert into download(movieid,realname,portnumw,virtualdirw,sha1w,typew) values(?movieid,?realname, ?portnum,?virtualdir,?sha1,?type)";
                    }
				}

                // All four statements use the same six parameter names, so one parameter list
                // serves whichever SQL text was chosen. The updates reuse ?movieid and ?realname
                // in their where clause.
                MySqlHelper.ExecuteNonQuery(connSearchMovie, sql,
                    new MySqlParameter("?movieid", movieid),
                    new MySqlParameter("?realname", realname),
                    new MySqlParameter("?portnum", portnum),
                    new MySqlParameter("?virtualdir", virtualdir),
                    new MySqlParameter("?sha1", sha1),
                    new MySqlParameter("?type", type));
			} 

			catch(Exception e) 
			{ 
				// Failures are not rethrown. The message is appended to ceshi.log, resolved
				// against the process's current directory and tagged with the method name and
				// movie id, and the call returns normally.
				System.IO.StreamWriter sw = System.IO.File.AppendText("ceshi.log");
				try
				{
					sw.WriteLine(DateTime.Now.ToString() + " " + e.Message + " Setportnum " + movieid);
					sw.Flush();
					sw.Close();
				}
				finally
				{
					if (sw != null) sw.Dispose();
				}
			}
		}

		public void Getportnum(string movieid, string realname, out string portnum, out string sha1, out string type)
		{
			// The three out values are set to empty strings before the query, so a missing row
			// gives "", "", "" while any exception gives null for all three. Callers can use that
			// difference to tell "not found" from "failed".
			try 
			{ 
				portnum = ""; 
				sha1 = "";
				type = "";
			
                DataRow dr = MySqlHelper.ExecuteDataRow(connSearchMovie, "select * from download where movieid=?movieid and realname=?realname", new MySqlParameter("?movieid", movieid), new MySqlParameter("?realname", realname));

                // Each output is resolved on its own: the d column is preferred, and the w column
                // is used only when the d value is empty. DBNull converts to an empty string
                // through ToString, so a NULL column counts as empty. Example: portnumd NULL and
                // portnumw "8080" give portnum "8080", while a non-empty sha1d wins over any
                // sha1w. Because the choice is made per field, portnum may come from the w side
                // while sha1 comes from the d side.
                if (dr != null)
                {
                    if (dr["portnumd"].ToString() != "")
                        portnum = dr["portnumd"].ToString();
                    else if (dr["portnumw"].ToString() != "")
                        portnum = dr["portnumw"].ToString();
                    if (dr["sha1d"].ToString() != "")
                        sha1 = dr["sha1d"].ToString();
                    else if (dr["sha1w"].ToString() != "")
                        sha1 = dr["sha1w"].ToString();
                    if (dr["typed"].ToString() != "")
                        type = dr["typed"].ToString();
                    else if (dr["typew"].ToString() != "")
                        type = dr["typew"].ToString();
                }
			} 

			catch 
			{ 
				portnum = null; 
				sha1 = null;
				type = null;
			} 
		}

		//任务队列获取某个特定记录
        public byte[] GetTaskInfo(string smovieid, string srealname)
		{
			// There are three distinct results: the converted DataSet when the movieid and
			// realname pair has at least one task row, a one-byte array holding 0 when it has
			// none, and null, after logging, when the query or conversion throws. Callers must
			// check for null before testing for the single zero byte.
			try
			{
                // The d, w, upd and upw columns return the flags that SetTaskInfo, SetTaskUpInfo,
                // UpdateTorrent and insertTorrent set, so the caller can see which of the two
                // sides are already flagged for this task.
                string sql = "select movieurl,portnum,virtualdir,sha1,type,d,w,upd,upw from newdownloadtask where movieid = ?movieid and realname=?realname";
				DataSet dst = MySqlHelper.ExecuteDataset(connectionStringtaskd, sql, new MySqlParameter("?movieid", smovieid), new MySqlParameter("?realname", srealname));
                if (dst.Tables[0].Rows.Count > 0)
                {
                    byte[] mymovie = DataSetToByte(dst);
                    return mymovie;
                }
                else
                {
                    byte[] z = { 0 };
                    return z;
                }
			} 
			catch (Exception e)
			{
                System.IO.StreamWriter sw = System.IO.File.AppendText("ceshi.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + "  " + e.Message);
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Dispose();
                }
				return null;
			}
		}

        //任务队列手机获取某个特定记录
        public byte[] GetTaskInfoPhone(string smovieid, string srealname)
        {
            // Uses the same query shape and gives the same three results (data, a single 0 byte,
            // or null after logging) as the two-argument GetTaskInfo, but reads from
            // phonedownloadtask.
            try
            {
                string sql = "select movieurl,portnum,virtualdir,sha1,type,d,w,upd,upw from phonedownloadtask where movieid = ?movieid and realname=?realname";
                DataSet dst = MySqlHelper.ExecuteDataset(connectionStringtaskd, sql, new MySqlParameter("?movieid", smovieid), new MySqlParameter("?realname", srealname));
                if (dst.Tables[0].Rows.Count > 0)
                {
                    byte[] mymovie = DataSetToByte(dst);
                    return mymovie;
                }
                else
                {
                    byte[] z = { 0 };
                    return z;
                }
            }
            catch (Exception e)
            {
                System.IO.StreamWriter sw = System.IO.File.AppendText("ceshi.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + "  " + e.Message);
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Dispose();
                }
                return null;
            }
        }

        //任务队列获取所有记录
        public byte[] GetAllTaskInfo()
        {
            // Reads every newdownloadtask row with no filter and returns only the location
            // columns. An empty table yields the single 0 byte, and an error yields null after
            // logging.
            try
            {
                string sql = "select movieurl,portnum,virtualdir,sha1,type from newdownloadtask ";
                DataSet dst = MySqlHelper.ExecuteDataset(connectionStringtaskd, sql);
                if (dst.Tables[0].Rows.Count > 0)
                {
                    byte[] mymovie = DataSetToByte(dst);
                    return mymovie;
                }
                else
                {
                    byte[] z = { 0 };
                    return z;
                }
            }
            catch (Exception e)
            {
                System.IO.StreamWriter sw = System.IO.File.AppendText("ceshi.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + "  " + e.Message);
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Dispose();
                }
                return null;
            }
        }

        //任务队列获取所有记录
        public byte[] GetTaskInfo()
        {
            // This parameterless overload also returns every newdownloadtask row, but with the
            // name, realname, sha1 and movieurl columns instead of the location ones. It uses the
            // same 0-byte and null conventions.
            try
            {
                string sql = "select moviename,realname,sha1,movieurl from newdownloadtask ";
                DataSet dst = MySqlHelper.ExecuteDataset(connectionStringtaskd, sql);
                if (dst.Tables[0].Rows.Count > 0)
                {
                    byte[] mymovie = DataSetToByte(dst);
                    return mymovie;
                }
                else
                {
                    byte[] z = { 0 };
                    return z;
                }
            }
            catch (Exception e)
            {
                System.IO.StreamWriter sw = System.IO.File.AppendText("ceshi.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + "  " + e.Message);
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Dispose();
                }
                return null;
            }
        }

        //任务队列手机获取所有记录
        public byte[] GetTaskInfoPhone()
        {
            // Phone counterpart of the parameterless GetTaskInfo, reading phonedownloadtask. It
            // selects one column fewer (no movieurl), so a caller shared between the two cannot
            // rely on that column.
            try
            {
                string sql = "select moviename,realname,sha1 from phonedownloadtask ";
                DataSet dst = MySqlHelper.ExecuteDataset(connectionStringtaskd, sql);
                if (dst.Tables[0].Rows.Count > 0)
                {
                    byte[] mymovie = DataSetToByte(dst);
                    return mymovie;
                }
                else
                {
                    byte[] z = { 0 };
                    return z;
                }
            }
            catch (Exception e)
            {
                System.IO.StreamWriter sw = System.IO.File.AppendText("ceshi.log");
                try
                {
                    sw.WriteLine(DateTime.Now.ToString() + "  " + e.Message);
                    sw.Flush();
                    sw.Close();
                }
                finally
                {
                    if (sw != null) sw.Dispose();
                }
                return null;
            }
        }


		//打包Torrent
		public byte[] GetTaskInfolevel(string smovieid)
		{
            // Returns movielevel from a single task row of the movie, the one whose realname sorts
            // first in ascending order, so a movie with several files reports that file's level
            // alone. Unlike the other task readers, both "no row" and "error" give null here, and
            // nothing is logged.
            try
            {
                string sql = "select movielevel from newdownloadtask where movieid = ?movieid  order by realname asc limit 1";
                DataSet dst = MySqlHelper.ExecuteDataset(connectionStringtaskd, sql, new MySqlParameter("?movieid", smovieid));
                if (dst.Tables[0].Rows.Count > 0)
                {
                    byte[] mymovie = DataSetToByte(dst);
                    return mymovie;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
		}

        //手机打包Torrent
        public byte[] GetTaskInfolevelPhone(string smovieid)
        {
            // Same as GetTaskInfolevel but over phonedownloadtask, with the same null result for
            // both no row and error and no logging.
            try
            {
                string sql = "select movielevel from phonedownloadtask where movieid = ?movieid  order by realname asc limit 1";
                DataSet dst = MySqlHelper.ExecuteDataset(connectionStringtaskd, sql, new MySqlParameter("?movieid", smovieid));
                if (dst.Tables[0].Rows.Count > 0)
                {
                    byte[] mymovie = DataSetToByte(dst);
                    return mymovie;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }


        //将任务队列对应记录标志设置为下载任务被分配到了片源服务器，防止重复分配
        public void SetTaskInfo(bool bD, string sha1)
        {
            // bD true sets the D flag and false sets the W flag, and the other flag is left as it
            // is. Every row carrying that sha1 is updated, so all rows sharing a sha1 are marked
            // at once, and a sha1 with no rows changes nothing. Any exception is swallowed without
            // logging, so the caller gets no signal of failure.
            try
            {
                string sql = "";
                if(bD)
                {
                    sql = "update newdownloadtask set D=1 where sha1=?sha1";
                }
                else
                {
                    sql = "update newdownloadtask set W=1 where sha1=?sha1";
                }
                MySqlHelper.ExecuteNonQuery(connectionStringtaskd, sql, new MySqlParameter("?sha1", sha1));
            }
            catch
            {
            }
        }

        //将任务队列对应记录标志设置为下载任务被分配到了片源服务器，防止重复分配
        public void SetTaskInfoPhone(bool bD, string sha1)
        {
            // Phone counterpart of SetTaskInfo: it updates phonedownloadtask with the same D/W
            // choice by bD, the same match on every row with that sha1, and the same silent
            // handling of errors.
            try
            {
                string sql = "";
                if (bD)
                {
                    sql = "update phonedownloadtask set D=1 where sha1=?sha1";
                }
                else
                {
                    sql = "update phonedownloadtask set W=1 where sha1=?sha1";
                }
                MySqlHelper.ExecuteNonQuery(connectionStringtaskd, sql, new MySqlParameter("?sha1", sha1));
            }
            catch
            {
            }
        }

        public void SetTaskUpInfo(bool bD, string sha1)
        {
            // Sets UpD when bD is true and UpW otherwise, on all newdownloadtask rows with the
            // given sha1. These are the same flags UpdateTorrent sets when it replaces a torrent.
            // Exceptions are swallowed without logging.
            try
            {
                string sql = "";
                if (bD)
                {
                    sql = "update newdownloadtask set UpD=1 where sha1=?sha1";
                }
                else
                {
                    sql = "update newdownloadtask set UpW=1 where sha1=?sha1";
                }
                MySqlHelper.ExecuteNonQuery(connectionStringtaskd, sql, new MySqlParameter("?sha1", sha1));
            }
            catch
            {
            }
        }


        //将任务队列手机对应记录标志设置为下载任务被分配到了片源服务器，防止重复分配
        public void SetTaskUpInfoPhone(bool bD, string sha1)
        {
            // Sets UpD or UpW on every phonedownloadtask row with the given sha1, mirroring
            // SetTaskUpInfo, and swallows errors silently.
            try
            {
                string sql = "";
                if (bD)
                {
                    sql = "update phonedownloadtask set UpD=1 where sha1=?sha1";
                }
                else
                {
                    sql = "update phonedownloadtask set UpW=1 where sha1=?sha1";
                }
                MySqlHelper.ExecuteNonQuery(connectionStringtaskd, sql, new MySqlParameter("?sha1", sha1));
            }
            catch
            {
            }
        }

        /// <summary>
        /// 1)根据影片ID更新任务队列中对应的过期的种子文件
        /// 2)提交更新新的种子文件下载任务
        /// </summary>
        /// <param name="MovieID">影片ID</param>
        /// <param name="RealName">存储名称</param>
        /// <param name="Torrent">种子文件内容</param>
        /// <param name="FileUrl">文件URL</param>
        /// <returns>成功/失败</returns>
        public bool UpdateTorrent(string MovieID, string RealName, byte[] Torrent, string FileUrl, string MovieUrl, string sportnum, string svirtualdir, string ssha1, string stype, bool bD)
        {
            // Only an empty MovieID or RealName is rejected up front; a null value is not equal to
            // "" and passes through to the query. The result is true when at least one row matched
            // MovieID and RealName, and false for rejected input, for zero matching rows, or for
            // any exception.
            if (MovieID != "" && RealName != "")
            {
                try
                {
                    string strCommandText = "";
                    if (bD)
                    {
                        // Besides replacing the torrent, URLs and location fields, the statement
                        // moves TaskJoinTime forward one second from its stored value (10:00:00
                        // becomes 10:00:01) and sets UpD when bD is true or UpW otherwise; the D
                        // and W flags are left unchanged. Because sha1 is overwritten here, later
                        // SetTaskInfo or SetTaskUpInfo calls reach this row only through the new
                        // sha1.
                        strCommandText = "update newdownloadtask set Torrent=?Torrent, FileUrl=?FileUrl, TaskJoinTime=date_add(TaskJoinTime,interval 1 second),MovieUrl=?MovieUrl,portnum=?portnum,virtualdir=?virtualdir,sha1=?sha1,type=?type,UpD=1 where MovieID=?MovieID and RealName=?RealName";
                    }
                    else
                    {
                        strCommandText = "update newdownloadtask set Torrent=?Torrent, FileUrl=?FileUrl, TaskJoinTime=date_add(TaskJoinTime,interval 1 second),MovieUrl=?MovieUrl,portnum=?portnum,virtualdir=?virtualdir,sha1=?sha1,type=?type,UpW=1 where MovieID=?MovieID and RealName=?RealName";
                    }
                    // The connection is opened outside the inner try, so a failure to open is
                    // handled by the outer catch, which logs only the message. Failures of the
                    // command itself reach the inner catch, which logs the SQL text as well.
                    MySqlConnection conn = new MySqlConnection(connectionStringtaskd);
                    conn.Open();
                    try
                    {
                        MySqlCommand cmd = new MySqlCommand();
                        cmd.Connection = conn;
                        cmd.CommandText = strCommandText;
                        cmd.CommandType = CommandType.Text;
                        // The torrent bytes are bound as a Blob and the other eight values as
                        // VarChar. Every name must match a ?-placeholder in whichever statement
                        // was chosen above.
                        cmd.Parameters.Add("?Torrent", MySqlDbType.Blob).Value = Torrent;
                        cmd.Parameters.Add("?FileUrl", MySqlDbType.VarChar).Value = FileUrl;
                        cmd.Parameters.Add("?MovieID", MySqlDbType.VarChar).Value = MovieID;
                        cmd.Parameters.Add("?RealName", MySqlDbType.VarChar).Value = RealName;
                        cmd.Parameters.Add("?MovieUrl", MySqlDbType.VarChar).Value = MovieUrl;

                        cmd.Parameters.Add("?portnum", MySqlDbType.VarChar).Value = sportnum;
                        cmd.Parameters.Add("?virtualdir", MySqlDbType.VarChar).Value = svirtualdir;
                        cmd.Parameters.Add("?sha1", MySqlDbType.VarChar).Value = ssha1;
                        cmd.Parameters.Add("?type", MySqlDbType.VarChar).Value = stype; 
                        if (cmd.ExecuteNonQuery() > 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        StreamWriter sw = System.IO.File.AppendText("ceshi.log");
                        try
                        {
                            sw.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + " " + strCommandText);
                            sw.Flush();
                            sw.Close();
                        }
                        finally
                        {
                            if (sw != null) sw.Dispose();
                        }
                        return false;
                    }
                    finally
                    {
                        // This finally runs after either return in the try or the catch, so the
                        // connection is closed on success, on zero rows and on command failure
                        // alike.
                        conn.Close();
                    }
                }
                catch (Exception ex)
                {
                    System.IO.StreamWriter sw = System.IO.File.AppendText("ceshi.log");
                    try
                    {
                        sw.WriteLine(DateTime.Now.ToString() + "  " + ex.Message);
                        sw.Flush();
                        sw.Close();
                    }
                    finally
                    {
                        if (sw != null) sw.Dispose();
                    }

                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 1)根据影片ID更新任务队列中对应的过期的种子文件
        /// 2)提交更新新的种子文件下载任务
        /// </summary>
        /// <param name="MovieID">影片ID</param>
        /// <param name="RealName">存储名称</param>
        /// <param name="Torrent">种子文件内容</param>
        /// <param name="FileUrl">文件URL</param>
        /// <returns>成功/失败</returns>
        public bool UpdateTorrentPhone(string MovieID, string RealName, byte[] Torrent, string FileUrl, string MovieUrl, string sportnum, string svirtualdir, string ssha1, string stype, bool bD)
        {
            // Mirror of UpdateTorrent against phonedownloadtask, with the same empty-string
            // checks, the same one-second TaskJoinTime bump, the same UpD/UpW choice by bD, the
            // same two-level logging and the same true/false results.
            if (MovieID != "" && RealName != "")
            {
                try
                {
                    string strCommandText = "";
                    if (bD)
                    {
                        strCommandText = "update phonedownloadtask set Torrent=?Torrent, FileUrl=?FileUrl, TaskJoinTime=date_add(TaskJoinTime,interval 1 second),MovieUrl=?MovieUrl,portnum=?portnum,virtualdir=?virtualdir,sha1=?sha1,type=?type,UpD=1 where MovieID=?MovieID and RealName=?RealName";
                    }
                    else
                    {
                        strCommandText = "update phonedownloadtask set Torrent=?Torrent, FileUrl=?FileUrl, TaskJoinTime=date_add(TaskJoinTime,interval 1 second),MovieUrl=?MovieUrl,portnum=?portnum,virtualdir=?virtualdir,sha1=?sha1,type=?type,UpW=1 where MovieID=?MovieID and RealName=?RealName";
                    }
                    MySqlConnection conn = new MySqlConnection(connectionStringtaskd);
                    conn.Open();
                    try
                    {
                        MySqlCommand cmd = new MySqlCommand();
                        cmd.Connection = conn;
                        cmd.CommandText = strCommandText;
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("?Torrent", MySqlDbType.Blob).Value = Torrent;
                        cmd.Parameters.Add("?FileUrl", MySqlDbType.VarChar).Value = FileUrl;
                        cmd.Parameters.Add("?MovieID", MySqlDbType.VarChar).Value = MovieID;
                        cmd.Parameters.Add("?RealName", MySqlDbType.VarChar).Value = RealName;
                        cmd.Parameters.Add("?MovieUrl", MySqlDbType.VarChar).Value = MovieUrl;

                        cmd.Parameters.Add("?portnum", MySqlDbType.VarChar).Value = sportnum;
                        cmd.Parameters.Add("?virtualdir", MySqlDbType.VarChar).Value = svirtualdir;
                        cmd.Parameters.Add("?sha1", MySqlDbType.VarChar).Value = ssha1;
                        cmd.Parameters.Add("?type", MySqlDbType.VarChar).Value = stype; 
                        if (cmd.ExecuteNonQuery() > 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        StreamWriter sw = System.IO.File.AppendText("ceshi.log");
                        try
                        {
                            sw.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + " " + strCommandText);
                            sw.Flush();
                            sw.Close();
                        }
                        finally
                        {
                            if (sw != null) sw.Dispose();
                        }
                        return false;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
                catch (Exception ex)
                {
                    System.IO.StreamWriter sw = System.IO.File.AppendText("ceshi.log");
                    try
                    {
                        sw.WriteLine(DateTime.Now.ToString() + "  " + ex.Message);
                        sw.Flush();
                        sw.Close();
                    }
                    finally
                    {
                        if (sw != null) sw.Dispose();
                    }

                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 往任务队列插入下载任务记录
        /// </summary>
        /// <param name="MovieID">影片ID</param>
        /// <param name="Torrent">种子文件内容</param>
        /// <param name="FileUrl">文件URL</param>
        /// <param name="rm">从config.xml中的rm节中读出的结点，更名的Key，用于文件起名</param>
        /// <param name="sFileType">文件类型asf,flv,mpeg等</param>
        /// <param name="level">文件类型HG,SD,BT等</param>
        /// <param name="MovieUrl">电影的网址，例如http://www.movies.example/showmovie.aspx?id=XXXXXXXX</param>
        /// <returns>成功/失败</returns>
        public bool insertTorrent(string MovieID, byte[] Torrent, string FileUrl, string rm, string sFileType, string level, string MovieUrl,string sportnum, string svirtualdir, string ssha1, string stype, bool bD)
        {
            // Touches two databases in order: the movie's name, class, age, players and area are
            // read from movieinfo through connSearchMovie, and then a new task row is inserted
            // into newdownloadtask through connectionStringtaskd. Only an empty MovieID is
            // rejected up front. Returns true when the insert affects a row, and false for
            // rejected input or for any exception, which is logged first.
            if (MovieID != "")
            {
                try
                {
                    // If no movieinfo row has this id, ExecuteDataRow yields null and reading dr
                    // throws. The outer catch then logs the message and returns false before any
                    // task-database connection is opened.
                    DataRow dr = MySqlHelper.ExecuteDataRow(connSearchMovie, "select MovieName,MovieClassID,movieage,MoviePlayer,MovieAreaID from movieinfo where id=?id", new MySqlParameter("?id", MovieID));
                    string MovieName = dr["MovieName"].ToString();
                    string MovieClassID = dr["MovieClassID"].ToString();
                    string movieage = dr["movieage"].ToString();
                    string MoviePlayer = dr["MoviePlayer"].ToString();
                    string MovieAreaID = dr["MovieAreaID"].ToString();

                    string strCommandText = "";
                    if (bD)
                    {
                        // Each insert sets exactly one of D or W to 1, chosen by bD. The rm
                        // argument goes into the RealName column, which is the value UpdateTorrent
                        // and the two-argument GetTaskInfo later match on together with MovieID.
                        strCommandText = "insert into newdownloadtask(MovieID, MovieName, MovieClassID, Torrent, FileUrl, TaskJoinTime,FileID,RealName,FileType,MovieLevel,MovieUrl,MovieAge,MoviePlayer,MovieAreaID,portnum,virtualdir,sha1,type,D) values(?MovieID, ?MovieName,?MovieClassID,?Torrent,?FileUrl,?TaskJoinTime,?FileID,?rm,?FileType,?level,?MovieUrl,?MovieAge,?MoviePlayer,?MovieAreaID,?portnum,?virtualdir,?sha1,?type,1)";
                    }
                    else
                    {
                        strCommandText = "insert into newdownloadtask(MovieID, MovieName, MovieClassID, Torrent, FileUrl, TaskJoinTime,FileID,RealName,FileType,MovieLevel,MovieUrl,MovieAge,MoviePlayer,MovieAreaID,portnum,virtualdir,sha1,type,W) values(?MovieID, ?MovieName,?MovieClassID,?Torrent,?FileUrl,?TaskJoinTime,?FileID,?rm,?FileType,?level,?MovieUrl,?MovieAge,?MoviePlayer,?MovieAreaID,?portnum,?virtualdir,?sha1,?type,1)";
                    }
                    MySqlConnection conn = new MySqlConnection(connectionStringtaskd);
                    conn.Open();
                    try
                    {
                        MySqlCommand cmd = new MySqlCommand();
                        cmd.Connection = conn;
                        cmd.CommandText = strCommandText;
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.Add("?MovieID", MySqlDbType.VarChar).Value = MovieID;
                        cmd.Parameters.Add("?MovieName", MySqlDbType.VarChar).Value = MovieName;
                        cmd.Parameters.Add("?MovieClassID", MySqlDbType.VarChar).Value = MovieClassID;
                        cmd.Parameters.Add("?Torrent", MySqlDbType.Blob).Value = Torrent;
                        cmd.Parameters.Add("?FileUrl", MySqlDbType.VarChar).Value = FileUrl;
                        cmd.Parameters.Add("?TaskJoinTime", MySqlDbType.DateTime).Value = DateTime.Now;
                        // Each call generates a fresh GUID for FileID. TaskJoinTime comes from
                        // this process's local clock rather than from the database server.
                        cmd.Parameters.Add("?FileID", MySqlDbType.VarChar).Value = System.Guid.NewGuid().ToString();
                        cmd.Parameters.Add("?rm", MySqlDbType.VarChar).Value = rm;
                        // Only flv and mp4 are renamed, and they are compared case-insensitively
                        // through ToLower: "FLV" is stored as "lanbedex", "mp4" as "xunjie", and
                        // any other value such as "asf" is stored unchanged. A null sFileType
                        // throws here, inside the inner try, so it is logged with the SQL text and
                        // false is returned.
                        if (sFileType.ToLower()=="flv")
                        {
                            sFileType = "lanbedex";
                        }
                        else if (sFileType.ToLower()=="mp4")
                        {
                            sFileType = "xunjie";
                        }
                        cmd.Parameters.Add("?FileType", MySqlDbType.VarChar).Value = sFileType;
                        cmd.Parameters.Add("?level", MySqlDbType.VarChar).Value = level;
                        cmd.Parameters.Add("?MovieUrl", MySqlDbType.VarChar).Value = MovieUrl;
                        cmd.Parameters.Add("?MovieAge", MySqlDbType.Int32).Value = movieage;
                        cmd.Parameters.Add("?MoviePlayer", MySqlDbType.VarChar).Value = MoviePlayer;
                        cmd.Parameters.Add("?MovieAreaID", MySqlDbType.Int32).Value = MovieAreaID;

                        cmd.Parameters.Add("?portnum", MySqlDbType.VarChar).Value = sportnum;
                        cmd.Parameters.Add("?virtualdir", MySqlDbType.VarChar).Value = svirtualdir;
                        cmd.Parameters.Add("?sha1", MySqlDbType.VarChar).Value = ssha1;
                        cmd.Parameters.Add("?type", MySqlDbType.VarChar).Value = stype; 
                        if (cmd.ExecuteNonQuery() > 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        StreamWriter sw = System.IO.File.AppendText("ceshi.log");
                        try
                        {
                            sw.WriteLine(DateTime.Now.ToString() + "  " + ex.Message + " " + strCommandText);
                            sw.Flush();
                            sw.Close();
                        }
                        finally
                        {
                            if (sw != null) sw.Dispose();
                        }
                        return false;
                    }
                    finally
                    {
                        // Closed in finally, so every exit from the inner try and its catch,
                        // including each return, releases the connection.
                        conn.Close();
                    }
                }
                catch (Exception ex)
                {
                    System.IO.StreamWriter sw = System.IO.File.AppendText("ceshi.log");
                    try
                    {
                        sw.WriteLine(DateTime.Now.ToString() + "  " + ex.Message);
                        sw.Flush();
                        sw.Close();
                    }
                    finally
                    {
                        if (sw != null) sw.Dispose();
                    }

                    return false;
                }
            }
            else
            {
                return false;
            }

        }
  
	}
} 
