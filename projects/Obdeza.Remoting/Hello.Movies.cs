/*
 * Answers movie catalogue queries from a MySQL store through a remoting object, and nearly every
 * operation comes in two copies: methods ending in d use connectionStringd, those ending in w use
 * connectionStringw, and a few use connectionString or the task connection strings. The central
 * path, returnMovieInfod/returnMovieInfow, resolves a title to a movieinfo row through the
 * moviename table. When a title carrying an edition marker is missing, it copies the unmarked
 * title's row under a new Guid and registers the marked name, so later calls find it directly.
 * Most other methods run one SELECT through MySqlHelper.ExecuteDataset and return the DataSet, or
 * null if anything throws. The byte[] variants pass the same kind of result through DataSetToByte
 * before returning it.
 */
using System;
using System.Data;
using System.IO.IsolatedStorage;
using System.IO.Compression;
using System.Windows.Forms;

using System.Security.Cryptography;

using MySql.Data.MySqlClient;

namespace Obdeza.Remoting
{
    public partial class Hello : MarshalByRefObject
    {
        /// <summary>
        /// Tries the exact title first, then the edition-marker copy, then filterMoviename.
        /// Example: "X(高清版)" has no moviename entry but "X" maps to id A. A new movieinfo row G is
        /// copied from A, moviename gains ("X(高清版)", G), and row G is returned. A title holding
        /// both markers only goes through the (高清版) branch, because the 3D check is an else-if. Any
        /// exception inside the try, including the NullReferenceException raised when a lookup
        /// returns null, is swallowed, and control drops to the filterMoviename fallback.
        /// </summary>
        public DataSet returnMovieInfod(string movieName, string userName)
        {
            string movieID = "";
            string movieNameN = "";

            DataSet ds;

            try
            {

                ds = CheckServerMovied(movieName);

                // An exact hit returns at once, so a title that was cloned earlier is never cloned
                // again.
                if (ds.Tables[0].Rows.Count > 0)
                    return ds;

                if (movieName.Contains("(高清版)")) //如果影片中带有(高清版)这种字样
                {
                    string sMovieName = movieName.Replace("(高清版)", "");
                    ds = CheckServerMovied(sMovieName); //如果高清版不存在，就查找原始版的影片信息
                    if (ds.Tables[0].Rows.Count > 0) //以原始片名为基础，插入一部新的片名相同，片源不同的影片
                    {
                        movieID = Guid.NewGuid().ToString();
                        // INSERT...SELECT copies most columns from the source row. Only Id,
                        // MovieName, MovieOtherName (a fixed literal), MovieClassID (16 in this
                        // branch), MovieJoinTime and IsChecked (1) are set here. MovieJoinTime is
                        // DateTime.Now converted to text with the current culture's default
                        // format.
                        string sql = "insert into movieinfo(Id,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,UploadUserID,IsAudited,IsLock,MoviePlacard,MovieAge,IsEdit,downcount,MovieClassID1,IsChecked,tags,tagsTime) select '" + movieID + "',@movieName,'无'," + 16 + ",MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,'" + DateTime.Now + "',UploadUserID,IsAudited,IsLock,MoviePlacard,MovieAge,IsEdit,downcount,MovieClassID1," + 1 + ",tags,tagsTime from movieInfo where id=@sourceId";
                        // Uses only the first row the base-title lookup returned. If that row no
                        // longer exists, the count is 0 and the method falls through to the
                        // fallback.
                        int exeQueryCount = MySqlHelper.ExecuteNonQuery(connectionStringd, sql, new MySqlParameter("@movieName", movieName), new MySqlParameter("@sourceId", ds.Tables[0].Rows[0]["id"].ToString()));
                        if (exeQueryCount > 0)
                        {
                            string sql1 = "insert into moviename(MovieName,MovieId) values(@movieName,'" + movieID + "')";
                            MySqlHelper.ExecuteNonQuery(connectionStringd, sql1, new MySqlParameter("@movieName", movieName));

                            // Re-reads the new row, so the caller gets the same full movieinfo row
                            // shape as an exact hit.
                            return CheckServerMovieIDd(movieID);
                        }
                    }
                }
                else if (movieName.Contains("(3D版)")) //如果影片带有(3D版)这种字样
                {
                    string sMovieName = movieName.Replace("(3D版)", "");
                    ds = CheckServerMovied(sMovieName); //如果3D版不存在，就查找原始版的影片信息
                    if (ds.Tables[0].Rows.Count > 0) //以原始片名为基础，插入一部新的片名相同，片源不同的影片
                    {
                        movieID = Guid.NewGuid().ToString();
                        // Same copy as the (高清版) branch, except MovieClassID is set to 19.
                        string sql = "insert into movieinfo(Id,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,UploadUserID,IsAudited,IsLock,MoviePlacard,MovieAge,IsEdit,downcount,MovieClassID1,IsChecked,tags,tagsTime) select '" + movieID + "',@movieName,'无'," + 19 + ",MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,'" + DateTime.Now + "',UploadUserID,IsAudited,IsLock,MoviePlacard,MovieAge,IsEdit,downcount,MovieClassID1," + 1 + ",tags,tagsTime from movieInfo where id=@sourceId";
                        int exeQueryCount = MySqlHelper.ExecuteNonQuery(connectionStringd, sql, new MySqlParameter("@movieName", movieName), new MySqlParameter("@sourceId", ds.Tables[0].Rows[0]["id"].ToString()));
                        if (exeQueryCount > 0)
                        {
                            string sql1 = "insert into moviename(MovieName,MovieId) values(@movieName,'" + movieID + "')";
                            MySqlHelper.ExecuteNonQuery(connectionStringd, sql1, new MySqlParameter("@movieName", movieName));

                            return CheckServerMovieIDd(movieID);
                        }
                    }
                }
            }
            catch
            {

            }
            // Reached when no branch returned. filterMoviename yields an id and fills movieNameN,
            // and both are used below.
            movieID = filterMoviename(movieName, out movieNameN, connectionStringd);
            string strSql = "select * from movieinfo where Id = @movieID";

            // An id shorter than 2 characters counts as not found. AddServerMovieInfo then
            // receives the original title, the user and movieNameN, but the query below still uses
            // this short id.
            if (movieID.Length < 2)
            {
                AddServerMovieInfo(movieName, userName, movieNameN);
            }

            // The id is trimmed before the lookup, so surrounding spaces from filterMoviename do
            // not stop a match.
            return MySqlHelper.ExecuteDataset(connectionStringd, strSql, new MySqlParameter("@movieID", movieID.Trim()));
        }

        /// <summary>
        /// Same flow as returnMovieInfod, but every query and insert uses connectionStringw and the
        /// w lookups. filterMoviename gets connectionStringw, while AddServerMovieInfo gets no
        /// connection string, so that call is identical for both variants.
        /// </summary>
        public DataSet returnMovieInfow(string movieName, string userName)
        {
            string movieID = "";
            string movieNameN = "";

            DataSet ds;

            try
            {

                ds = CheckServerMoview(movieName);

                if (ds.Tables[0].Rows.Count > 0)
                    return ds;

                if (movieName.Contains("(高清版)")) //如果影片中带有(高清版)这种字样
                {
                    string sMovieName = movieName.Replace("(高清版)", "");
                    ds = CheckServerMoview(sMovieName); //如果高清版不存在，就查找原始版的影片信息
                    if (ds.Tables[0].Rows.Count > 0) //以原始片名为基础，插入一部新的片名相同，片源不同的影片
                    {
                        movieID = Guid.NewGuid().ToString();
                        string sql = "insert into movieinfo(Id,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,UploadUserID,IsAudited,IsLock,MoviePlacard,MovieAge,IsEdit,downcount,MovieClassID1,IsChecked,tags,tagsTime) select '" + movieID + "',@movieName,'无'," + 16 + ",MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,'" + DateTime.Now + "',UploadUserID,IsAudited,IsLock,MoviePlacard,MovieAge,IsEdit,downcount,MovieClassID1," + 1 + ",tags,tagsTime from movieInfo where id=@sourceId";
                        int exeQueryCount = MySqlHelper.ExecuteNonQuery(connectionStringw, sql, new MySqlParameter("@movieName", movieName), new MySqlParameter("@sourceId", ds.Tables[0].Rows[0]["id"].ToString()));
                        if (exeQueryCount > 0)
                        {
                            string sql1 = "insert into moviename(MovieName,MovieId) values(@movieName,'" + movieID + "')";
                            MySqlHelper.ExecuteNonQuery(connectionStringw, sql1, new MySqlParameter("@movieName", movieName));

                            return CheckServerMovieIDw(movieID);
                        }
                    }
                }
                else if (movieName.Contains("(3D版)")) //如果影片带有(3D版)这种字样
                {
                    string sMovieName = movieName.Replace("(3D版)", "");
                    ds = CheckServerMoview(sMovieName); //如果3D版不存在，就查找原始版的影片信息
                    if (ds.Tables[0].Rows.Count > 0) //以原始片名为基础，插入一部新的片名相同，片源不同的影片
                    {
                        movieID = Guid.NewGuid().ToString();
                        string sql = "insert into movieinfo(Id,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,UploadUserID,IsAudited,IsLock,MoviePlacard,MovieAge,IsEdit,downcount,MovieClassID1,IsChecked,tags,tagsTime) select '" + movieID + "',@movieName,'无'," + 19 + ",MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,'" + DateTime.Now + "',UploadUserID,IsAudited,IsLock,MoviePlacard,MovieAge,IsEdit,downcount,MovieClassID1," + 1 + ",tags,tagsTime from movieInfo where id=@sourceId";
                        int exeQueryCount = MySqlHelper.ExecuteNonQuery(connectionStringw, sql, new MySqlParameter("@movieName", movieName), new MySqlParameter("@sourceId", ds.Tables[0].Rows[0]["id"].ToString()));
                        if (exeQueryCount > 0)
                        {
                            string sql1 = "insert into moviename(MovieName,MovieId) values(@movieName,'" + movieID + "')";
                            MySqlHelper.ExecuteNonQuery(connectionStringw, sql1, new MySqlParameter("@movieName", movieName));

                            return CheckServerMovieIDw(movieID);
                        }
                    }
                }
            }
            catch
            {

            }
            movieID = filterMoviename(movieName, out movieNameN, connectionStringw);
            string strSql = "select * from movieinfo where Id = @movieID";

            if (movieID.Length < 2)
            {
                AddServerMovieInfo(movieName, userName, movieNameN);
            }

            return MySqlHelper.ExecuteDataset(connectionStringw, strSql, new MySqlParameter("@movieID", movieID.Trim()));
        }


        /// <summary>
        /// Has no try/catch, so database errors reach the caller. A null movieID throws at Trim.
        /// </summary>
        public DataSet returnMovieInfod(string movieID)
        {
            string sql = "select * from movieinfo where Id = @movieID";
            return MySqlHelper.ExecuteDataset(connectionStringd, sql, new MySqlParameter("@movieID", movieID.Trim()));
        }
        public DataSet returnMovieInfow(string movieID)
        {
            string sql = "select * from movieinfo where Id = @movieID";
            return MySqlHelper.ExecuteDataset(connectionStringw, sql, new MySqlParameter("@movieID", movieID.Trim()));
        }


        /*********************电信服务器影片相关**********************/
        //检查电信服务器上是否有该影片；
        public DataSet CheckServerMovied(string movieName)
        {
            // Two queries: the first MovieId mapped to the trimmed title, then the movieinfo row
            // with that Id. With no mapping, the second query still runs, using an empty id, so
            // callers test Rows.Count rather than null. Null is returned only when an exception
            // occurs, for example for a null title.
            try
            {
                string sql = "select MovieId from moviename where MovieName = @movieName";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, new MySqlParameter("@movieName", movieName.Trim()));
                string movieID = string.Empty;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    movieID = ds.Tables[0].Rows[0][0].ToString();
                }
                sql = "select * from movieinfo where Id = @movieID";
                return MySqlHelper.ExecuteDataset(connectionStringd, sql, new MySqlParameter("@movieID", movieID.Trim()));
            }
            catch
            {
                return null;
            }
        }
        //检查联通服务器上是否有该影片；
        public DataSet CheckServerMoview(string movieName)
        {
            // Same two-step lookup as CheckServerMovied, against connectionStringw.
            try
            {
                string sql = "select MovieId from moviename where MovieName = @movieName";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, new MySqlParameter("@movieName", movieName.Trim()));
                string movieID = string.Empty;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    movieID = ds.Tables[0].Rows[0][0].ToString();
                }
                sql = "select * from movieinfo where Id = @movieID";
                return MySqlHelper.ExecuteDataset(connectionStringw, sql, new MySqlParameter("@movieID", movieID.Trim()));
            }
            catch
            {
                return null;
            }
        }

        #region 打标签推荐级

        public DataSet GetMovieRecommendLeveld(string ID)
        {
            // A null ID is sent as an empty string parameter rather than throwing.
            try
            {
                string sql = "select TagsTime,MovieRecommendLevel from movieinfo where id=@id";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, new MySqlParameter("@id", ID ?? ""));
                return ds;
            }
            catch
            {
                return null;
            }
        }
        public DataSet GetMovieRecommendLevelw(string ID)
        {
            // Same lookup as GetMovieRecommendLeveld, against connectionStringw.
            try
            {
                string sql = "select TagsTime,MovieRecommendLevel from movieinfo where id=@id";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, new MySqlParameter("@id", ID ?? ""));
                return ds;
            }
            catch
            {
                return null;
            }
        }

        #region dx add at 12//16
        public DataSet GetMovieTagsd(string stime)
        {
            try
            {
                return null;
            }
            catch
            {
                return null;
            }
        }
        public byte[] GetMovieTagsNewd(string stime)
        {
            // An empty stime selects every row with non-empty tags; any other value selects rows
            // whose tagstime is at least stime. A null stime takes the second branch, because null
            // is not equal to "", and is sent as "". The result is tagstime >= ''.
            try
            {

                string sql = "";
                if (stime == "")
                {
                    sql = "select ID,Tags,TagsTime,MovieRecommendLevel from movieinfo where tags<>''";
                }
                else
                {
                    sql = "select ID,Tags,TagsTime,MovieRecommendLevel from movieinfo where tagstime>=@stime ";
                }

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, new MySqlParameter("@stime", stime ?? ""));
                // Serialization runs inside the try, so a failure in DataSetToByte also yields
                // null.
                byte[] dataset = DataSetToByte(ds);
                return dataset;
            }
            catch
            {
                return null;
            }
        }
        public byte[] GetMovieTagsNewbyted()
        {
            try
            {

                string sql = "";

                sql = "select ID,Tags,TagsTime,MovieRecommendLevel from movieinfo where  MovieRecommendLevel>0 and TagsTime<>''";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, null);
                byte[] dataset = DataSetToByte(ds);
                return dataset;
            }
            catch
            {
                return null;
            }
        }

        public byte[] Getvideoplayurllistbyte()
        {
            try
            {

                string sql = "";

                // Returns the whole videoplayurllist table, serialized, with no filter.
                sql = "select * from videoplayurllist";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, null);
                byte[] dataset = DataSetToByte(ds);
                return dataset;
            }
            catch
            {
                return null;
            }
        }
        public byte[] Getvideoplayurllistbyte(string stime)
        {
            try
            {

                string sql = "";
                // Same empty-versus-nonempty stime rule as GetMovieTagsNewd, applied to the
                // tagstime column of videoplayurllist.
                if (stime == "")
                {
                    sql = "select * from videoplayurllist";
                }
                else
                {
                    sql = "select * from videoplayurllist where tagstime>=@stime ";
                }

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, new MySqlParameter("@stime", stime ?? ""));
                byte[] dataset = DataSetToByte(ds);
                return dataset;
            }
            catch
            {
                return null;
            }
        }


        public DataSet GetMovieTagsNewd()
        {
            try
            {

                string sql = "";

                sql = "select ID,Tags,TagsTime,MovieRecommendLevel from movieinfo where  MovieRecommendLevel>0 and TagsTime<>''";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        public DataSet GetMovieTagsd(string stime, string sid)
        {
            // Returns the row only when its stored TagsTime text differs from stime. For example,
            // stored "T1" with stime "T1" gives null, and stime "T2" gives the row. Null also
            // comes back for an unknown id or a null argument, which throws at ToString, so null
            // alone does not tell these cases apart.
            try
            {
                string sql = "";

                sql = "select ID,Tags,TagsTime,MovieRecommendLevel from movieinfo where ID=@sid";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, new MySqlParameter("@sid", sid.ToString()));
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["TagsTime"].ToString() != stime.ToString())
                    {
                        return ds;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        public DataSet GetMovieTagsw(string stime)
        {
            try
            {
                return null;
            }
            catch
            {
                return null;
            }
        }
        public byte[] GetMovieTagsNeww(string stime)
        {
            // Mirror of GetMovieTagsNewd against connectionStringw, with the same handling of
            // empty and null stime.
            try
            {

                string sql = "";
                if (stime == "")
                {
                    sql = "select ID,Tags,TagsTime,MovieRecommendLevel from movieinfo where tags<>''";
                }
                else
                {
                    sql = "select ID,Tags,TagsTime,MovieRecommendLevel from movieinfo where tagstime>=@stime ";
                }

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, new MySqlParameter("@stime", stime ?? ""));
                byte[] dataset = DataSetToByte(ds);
                return dataset;
            }
            catch
            {
                return null;
            }
        }
        public byte[] GetMovieTagsNewbytew()
        {
            try
            {

                string sql = "";

                sql = "select ID,Tags,TagsTime,MovieRecommendLevel from movieinfo where  MovieRecommendLevel>0 and TagsTime<>''";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, null);
                byte[] dataset = DataSetToByte(ds);
                return dataset;
            }
            catch
            {
                return null;
            }
        }

        public DataSet GetMovieTagsNeww()
        {
            try
            {

                string sql = "";

                // Unserialized form of GetMovieTagsNewbytew.
                sql = "select ID,Tags,TagsTime,MovieRecommendLevel from movieinfo where  MovieRecommendLevel>0 and TagsTime<>''";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        public DataSet GetMovieTagsw(string stime, string sid)
        {
            // Mirror of GetMovieTagsd(stime, sid) against connectionStringw: returns the row only
            // when TagsTime differs from stime.
            try
            {
                string sql = "";

                sql = "select ID,Tags,TagsTime,MovieRecommendLevel from movieinfo where ID=@sid";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, new MySqlParameter("@sid", sid.ToString()));
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["TagsTime"].ToString() != stime.ToString())
                    {
                        return ds;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }






        public DataSet GetMovieIDd(string movieName)
        {
            try
            {
                // Returns every MovieId mapped to the trimmed title, whereas CheckServerMovied
                // keeps only the first.
                string sql = "select MovieId from moviename where MovieName = @movieName";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, new MySqlParameter("@movieName", movieName.Trim()));

                return ds;
            }
            catch
            {
                return null;
            }
        }
        public DataSet GetMovieIDw(string movieName)
        {
            try
            {
                // Same raw moviename lookup, against connectionStringw.
                string sql = "select MovieId from moviename where MovieName = @movieName";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, new MySqlParameter("@movieName", movieName.Trim()));

                return ds;
            }
            catch
            {
                return null;
            }
        }
        //检查电信服务器上是否有该影片,sview为1是所有影片显示 ，为0是只显示isdelete=1的影片
        public DataSet CheckServerMovied(string movieName, string sView)
        {
            // Only sView exactly "1" returns the row unfiltered. Any other value, including "0" or
            // null, adds the isdelete=1 condition. As in the one-argument form, a missing mapping
            // leads to a query on an empty id.
            try
            {
                string sql = "select MovieId from moviename where MovieName = @movieName";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, new MySqlParameter("@movieName", movieName.Trim()));
                string movieID = string.Empty;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    movieID = ds.Tables[0].Rows[0][0].ToString();
                }
                if (sView == "1")
                {
                    sql = "select * from movieinfo where Id = @movieID";
                }
                else
                {
                    sql = "select * from movieinfo where Id = @movieID and isdelete=1";
                }
                return MySqlHelper.ExecuteDataset(connectionStringd, sql, new MySqlParameter("@movieID", movieID.Trim()));
            }
            catch
            {
                return null;
            }
        }
        //检查联通服务器上是否有该影片；
        public DataSet CheckServerMoview(string movieName, string sView)
        {
            // Mirror of the two-argument CheckServerMovied against connectionStringw, with the
            // same sView rule.
            try
            {
                string sql = "select MovieId from moviename where MovieName = @movieName";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, new MySqlParameter("@movieName", movieName.Trim()));
                string movieID = string.Empty;
                if (ds.Tables[0].Rows.Count > 0)
                {
                    movieID = ds.Tables[0].Rows[0][0].ToString();
                }
                if (sView == "1")
                {
                    sql = "select * from movieinfo where Id = @movieID";
                }
                else
                {
                    sql = "select * from movieinfo where Id = @movieID and isdelete=1";
                }
                return MySqlHelper.ExecuteDataset(connectionStringw, sql, new MySqlParameter("@movieID", movieID.Trim()));
            }
            catch
            {
                return null;
            }
        }

        //转换方法（电信）
        public DataSet CheckServerMovieIDd(string movieID)
        {
            // returnMovieInfod calls this to re-read the row it just inserted. Here a failure
            // gives null instead of an exception.
            try
            {
                string sql = "select * from movieinfo where Id = @movieID";
                return MySqlHelper.ExecuteDataset(connectionStringd, sql, new MySqlParameter("@movieID", movieID.Trim()));
            }
            catch
            {
                return null;
            }
        }

        public DataSet CheckServerMovieIDw(string movieID)
        {
            // The connectionStringw counterpart, used by returnMovieInfow after its insert.
            try
            {
                string sql = "select * from movieinfo where Id = @movieID";
                return MySqlHelper.ExecuteDataset(connectionStringw, sql, new MySqlParameter("@movieID", movieID.Trim()));
            }
            catch
            {
                return null;
            }
        }

        //更新网吧IP，以及网吧名称
        public bool UpdateNetIP(string NetIP, string netbarname, string username)
        {
            // Updates every user row whose Name matches. Null arguments are sent as empty strings.
            string sql = "update user set NetIP=@NetIP, netbarname=@netbarname where Name=@username";
            int re = Convert.ToInt32(MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("@NetIP", NetIP ?? ""), new MySqlParameter("@netbarname", netbarname ?? ""), new MySqlParameter("@username", username ?? "")));
            // True when at least one row changed. No try/catch surrounds the update, so database
            // errors propagate instead of giving false.
            if (re > 0)
            {

                return true;
            }
            else
            {
                return false;
            }
        }

        //获取影片id
        public DataSet GetMovieID(int num)
        {
            try
            {
                // num is an int, so only its decimal digits enter the LIMIT clause. There is no
                // ORDER BY, so which rows come back is left to the server.
                string sql = "select MovieID from movie limit " + num;
                DataSet ds = MySqlHelper.ExecuteDataset(connectionString, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }

        //获取指定网吧名的netip

        public DataSet GetNetIP(string username)
        {
            try
            {
                // Returns NetIP and netbarname for the matching user, the two values UpdateNetIP
                // writes. A null username is sent as an empty string.
                string sql = "select netip,netbarname from user where name=@username";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionString, sql, new MySqlParameter("@username", username ?? ""));
                return ds;
            }
            catch
            {
                return null;
            }
        }

        /*************和BT**********************/
        #region 判断影片是否完成下载

        public DataSet GetMovieIsCompletedd()
        {
            try
            {
                // Returns id and downcount for all rows whose iscompleted is 1.
                string sql = "select id,downcount from movieinfo where iscompleted=1";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        public DataSet GetMovieIsCompletedw()
        {
            try
            {
                // Same completed-movie query, against connectionStringw.
                string sql = "select id,downcount from movieinfo where iscompleted=1";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region 判断删过的影片
        public DataSet GetMovieDeleted()//(判断独立服务器)
        {
            try
            {
                string sql = "select Id from movieinfo where IsDelete='1'";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        public DataSet GetMovieDeletew()//(判断独立服务器)
        {
            try
            {
                string sql = "select Id from movieinfo where IsDelete='1'";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        #endregion
        #region 获取内容的分级系统
        public DataSet GetMovieAged()
        {
            try
            {
                // Returns the movieage of every movieinfo row, unfiltered.
                string sql = "select  id, movieage from movieinfo";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        public DataSet GetMovieAgew()
        {
            try
            {
                // Same full age listing, against connectionStringw.
                string sql = "select  id, movieage from movieinfo";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }


        #endregion
        #region 判断联通下载过的影片个数
        public DataSet GetMovieInfow()
        {
            try
            {
                // Returns every fileid and qvodhash pair in downloadtaskw1. Counting is left to
                // the caller.
                string sql = "select fileid,qvodhash from downloadtaskw1";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        #endregion
        #region 判断电信下载过的影片个数
        public DataSet GetMovieInfod()
        {
            try
            {
                // Same listing for downloadtaskd1, against connectionStringd.
                string sql = "select fileid,qvodhash from downloadtaskd1";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        #endregion
        #region 电信刷新下载表数据
        public DataSet RefreshDownloadd1()
        {
            try
            {
                // Returns the whole downloadtaskd1 table's FileID, Torrent and FileUrl columns in
                // one DataSet.
                string sql = "select FileID,Torrent,FileUrl from downloadtaskd1";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        public DataSet RefreshDownloadd1FileID()
        {
            try
            {
                // Returns TaskJoinTime, FileID and MovieID without the torrent data, giving a
                // lighter listing before per-file fetches with RefreshDownloadd1(sFileID).
                string sql = "select TaskJoinTime,FileID,MovieID from downloadtaskd1";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        public DataSet RefreshDownloadd1(string sFileID)
        {
            try
            {
                // Fetches one task by FileID, adding XLUrl. A null sFileID is sent as an empty
                // string.
                string sql = "select TaskJoinTime,Torrent,FileUrl,XLUrl from downloadtaskd1 where FileID=@fileId";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, new MySqlParameter("@fileId", sFileID ?? ""));
                return ds;
            }
            catch
            {
                return null;
            }
        }

        #endregion
        #region 刷新数据(第二版本)
        public byte[] RefreshDownloadNewd1(string sFileID)
        {
            try
            {
                // Same single-task query as RefreshDownloadd1(sFileID), returned as bytes from
                // DataSetToByte.
                string sql = "select TaskJoinTime,Torrent,FileUrl,XLUrl from downloadtaskd1 where FileID=@fileId";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, sql, new MySqlParameter("@fileId", sFileID ?? ""));
                byte[] dataset = DataSetToByte(ds);
                return dataset;
            }
            catch
            {
                return null;
            }
        }
        public byte[] RefreshDownloadNewd(string sFileID)
        {
            try
            {
                // Reads newdownloadtask through connectionStringtaskd rather than
                // connectionStringd. This table's query has no XLUrl column.
                string sql = "select TaskJoinTime,Torrent,FileUrl from newdownloadtask where FileID=@fileId";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringtaskd, sql, new MySqlParameter("@fileId", sFileID ?? ""));
                byte[] dataset = DataSetToByte(ds);
                return dataset;
            }
            catch
            {
                return null;
            }
        }
        public byte[] RefreshDownloadNewdPhone(string sFileID)
        {
            try
            {
                // Same columns as RefreshDownloadNewd, but from phonedownloadtask on the same
                // connection.
                string sql = "select TaskJoinTime,Torrent,FileUrl from phonedownloadtask where FileID=@fileId";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringtaskd, sql, new MySqlParameter("@fileId", sFileID ?? ""));
                byte[] dataset = DataSetToByte(ds);
                return dataset;
            }
            catch
            {
                return null;
            }
        }
        public byte[] RefreshDownloadNeww(string sFileID)
        {
            try
            {
                // Same newdownloadtask query through connectionStringtaskw.
                string sql = "select TaskJoinTime,Torrent,FileUrl from newdownloadtask where FileID=@fileId";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringtaskw, sql, new MySqlParameter("@fileId", sFileID ?? ""));
                byte[] dataset = DataSetToByte(ds);
                return dataset;
            }
            catch
            {
                return null;
            }
        }
        #endregion
        #region 联通刷新下载表数据
        public DataSet RefreshDownloadw1()
        {
            try
            {
                // Whole-table FileID, Torrent and FileUrl listing for downloadtaskw1.
                string sql = "select FileID,Torrent,FileUrl from downloadtaskw1";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        public DataSet RefreshDownloadw1FileID()
        {
            try
            {
                // Unlike the downloadtaskd1 listing, this also returns MovieLevel and QvodHash.
                string sql = "select TaskJoinTime,FileID,MovieID,MovieLevel,QvodHash from downloadtaskw1";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        public DataSet RefreshDownloadw1(string sFileID)
        {
            try
            {
                // Single-task fetch by FileID from downloadtaskw1, with the same null-to-empty
                // handling as RefreshDownloadd1(sFileID).
                string sql = "select TaskJoinTime,Torrent,FileUrl,XLUrl from downloadtaskw1 where FileID=@fileId";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, sql, new MySqlParameter("@fileId", sFileID ?? ""));
                return ds;
            }
            catch
            {
                return null;
            }
        }
        #endregion
        #endregion

        #endregion

    }
}
