/*
 * Writes movie records and per-user settings to a MySQL database and reads movie search results
 * back, for callers that reach this object across remoting boundaries through MarshalByRefObject.
 * Each insert reads only the first row of the first table in the supplied DataSet and binds its
 * columns, by name, to positional MySqlParameter entries. insert_movie calls CheckMovieID first,
 * so an existing movie row is not inserted again. Almost every method catches all exceptions and
 * turns them into a status code, a null result, or nothing at all, so callers see failure only
 * through return values. The raw-SQL helpers at the end run whatever text they are given against
 * the class's connectionString.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using MySql.Data;
using MySql.Data.MySqlClient;


namespace Obdeza.Remoting
{
    #region Hello类

    public partial class Hello : MarshalByRefObject
    {
        /// <summary>
        /// 第一个接口inserMovie:
        /// </summary>
        /// <param name="dtmovie">电影计划表</param>
        /// <returns>0 表示成功，1 表示已存在或失败</returns>
        public int insert_movie(DataSet dtmovie)
        {
            // This only looks in the movie table. If the lookup itself fails, CheckMovieID returns
            // false, and the insert below is still attempted.
            bool k = this.CheckMovieID("movie", dtmovie.Tables[0].Rows[0]["MovieId"].ToString());
            if (k == false)
            {
                

                // The placeholder names must match the ParameterName of each entry in par. The
                // insert binds parameters by name, while values are assigned by array index, so
                // the two lists must stay in the same order.
                string sql = "insert into movie(MovieId,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,MoviePlacard,Torrent,MovieSN,FromClient,FilePath,MovieAge,ServerId)   values(?MovieId,?MovieName,?MovieOtherName,?MovieClassId,?MovieAreaId,?MovieLanguageId,?MovieRecommendLevel,?MovieDirector,?MoviePlayer,?MovieDefinition,?MovieBrief,?MovieSize,?MovieJoinTime,?MoviePlacard,?Torrent,?MovieSN,?FromClient,?FilePath,?MovieAge,?ServerId)";
                
                // The sizes set here, such as 50 for MovieId and 400 for MoviePlayer, are the
                // lengths declared to the provider. Torrent is sent as a Blob and FromClient as a
                // Bit.
                MySqlParameter[] par = {
										 new MySqlParameter("?MovieId",MySqlDbType.VarChar,50),
                                         new MySqlParameter("?MovieName",MySqlDbType.VarChar,200),
										 new MySqlParameter("?MovieOtherName",MySqlDbType.VarChar,200),
                                         new MySqlParameter("?MovieClassId", MySqlDbType.Int32),
                                         new MySqlParameter("?MovieAreaId", MySqlDbType.Int32),
                                         new MySqlParameter("?MovieLanguageId",MySqlDbType.Int32),
                                         new MySqlParameter("?MovieRecommendLevel",MySqlDbType.Int32),
                                         new MySqlParameter("?MovieDirector",MySqlDbType.VarChar,200),
                                         new MySqlParameter("?MoviePlayer",MySqlDbType.VarChar,400),
                                         new MySqlParameter("?MovieDefinition",MySqlDbType.VarChar,50),
                                         new MySqlParameter("?MovieBrief",MySqlDbType.Text),
                                         new MySqlParameter("?MovieSize",MySqlDbType.Int32),
                                         new MySqlParameter("?MovieJoinTime",MySqlDbType.DateTime),
                                         new MySqlParameter("?MoviePlacard",MySqlDbType.VarChar,500),
                                         new MySqlParameter("?Torrent",MySqlDbType.Blob),
                                         new MySqlParameter("?MovieSN",MySqlDbType.Int32),
                                         new MySqlParameter("?FromClient", MySqlDbType.Bit),
                                         new MySqlParameter("?FilePath", MySqlDbType.VarChar, 200),
                                         new MySqlParameter("?MovieAge", MySqlDbType.Int32),
                                         new MySqlParameter("?ServerId", MySqlDbType.Int32) };
                      
              
                // Each value is read from row 0 of table 0, so a DataSet with no tables or no rows
                // throws here, outside the try block, and the caller gets the exception. par[k]
                // must stay aligned with entry k of the par array above.
                par[0].Value = dtmovie.Tables[0].Rows[0]["MovieId"];
                par[1].Value = dtmovie.Tables[0].Rows[0]["MovieName"];
                par[2].Value = dtmovie.Tables[0].Rows[0]["MovieOtherName"];
                par[3].Value = dtmovie.Tables[0].Rows[0]["MovieClassId"];
                par[4].Value = dtmovie.Tables[0].Rows[0]["MovieAreaId"];
                par[5].Value = dtmovie.Tables[0].Rows[0]["MovieLanguageId"];
                par[6].Value = dtmovie.Tables[0].Rows[0]["MovieRecommendLevel"];
                par[7].Value = dtmovie.Tables[0].Rows[0]["MovieDirector"];
                par[8].Value = dtmovie.Tables[0].Rows[0]["MoviePlayer"];
                par[9].Value = dtmovie.Tables[0].Rows[0]["MovieDefinition"];
                par[10].Value = dtmovie.Tables[0].Rows[0]["MovieBrief"];
                par[11].Value = dtmovie.Tables[0].Rows[0]["MovieSize"];                
				par[12].Value = dtmovie.Tables[0].Rows[0]["MovieJoinTime"];
                par[13].Value = dtmovie.Tables[0].Rows[0]["MoviePlacard"];
                par[14].Value = dtmovie.Tables[0].Rows[0]["Torrent"];
                par[15].Value = dtmovie.Tables[0].Rows[0]["MovieSN"];
                par[16].Value = dtmovie.Tables[0].Rows[0]["FromClient"];
                par[17].Value = dtmovie.Tables[0].Rows[0]["FilePath"];
                par[18].Value = dtmovie.Tables[0].Rows[0]["MovieAge"];
                par[19].Value = dtmovie.Tables[0].Rows[0]["ServerId"];
               
                try
                {
                    // A failed insert caused by a duplicate key, a type mismatch or a connection
                    // error ends up in the same catch block.
                    MySqlHelper.ExecuteNonQuery(connectionString, sql, par);
                    return 0;
                }
                catch 
                {
                    // The caller gets 1 both here and when the movie already exists, so it cannot
                    // tell which case happened.
                    return 1; 
                }

            }
            // Reached only when CheckMovieID found a row with this MovieId.
            return 1; 
        }
       
        /// <summary>
        /// Inserts one part of a movie into the childmoive table, taking PartNumber, SavePath and
        /// MovieID from the first row of the first table. It does not check for duplicates and
        /// returns 0 on success or 1 on any database error.
        /// </summary>
        public int insert_childmovie(DataSet Child)
        {
            string sql = "insert into childmoive(PartNumber,SavePath,MovieID) values(?PartNumber,?SavePath,?MovieID)";

            MySqlParameter[] par = {
									   new MySqlParameter("?PartNumber",MySqlDbType.Int32,50),
									   new MySqlParameter("?SavePath", MySqlDbType.VarChar, 200),
                                       new MySqlParameter("?MovieID", MySqlDbType.VarChar,200)
								   };
            // As in insert_movie, an empty DataSet throws here, before the try block, so the
            // exception reaches the caller.
            par[0].Value = Child.Tables[0].Rows[0]["PartNumber"];
            par[1].Value = Child.Tables[0].Rows[0]["SavePath"];
            par[2].Value = Child.Tables[0].Rows[0]["MovieID"];
            try
            {
                MySqlHelper.ExecuteNonQuery(connectionString, sql, par);
                return 0;
            }
            catch 
            {
                return 1; 
            }
        }

        /// <summary>
        /// Inserts a movie into movieinfo without any existence check, so a repeated Id succeeds or
        /// fails depending only on the table's constraints. It returns 0 on success and 1 on error.
        /// FilePath and ServerId are not written.
        /// </summary>
        public int insert_movieInfo(DataSet dtmovie)
        {
            string sql = "insert into movieinfo(Id,MovieName,MovieOtherName,MovieClassID,MovieAreaID,MovieLanguageID,MovieRecommendLevel,MovieDirector,MoviePlayer,MovieDefinition,MovieBrief,MovieSize,MovieJoinTime,MoviePlacard,Torrent,MovieSN,FromClient,MovieAge)   values(?Id,?MovieName,?MovieOtherName,?MovieClassId,?MovieAreaId,?MovieLanguageId,?MovieRecommendLevel,?MovieDirector,?MoviePlayer,?MovieDefinition,?MovieBrief,?MovieSize,?MovieJoinTime,?MoviePlacard,?Torrent,?MovieSN,?FromClient,?MovieAge)";

            MySqlParameter[] par = {
									 new MySqlParameter("?Id",MySqlDbType.VarChar,50),
                                     new MySqlParameter("?MovieName",MySqlDbType.VarChar,200),
									 new MySqlParameter("?MovieOtherName",MySqlDbType.VarChar,200),
                                         new MySqlParameter("?MovieClassId", MySqlDbType.Int32),
                                         new MySqlParameter("?MovieAreaId", MySqlDbType.Int32),
                                         new MySqlParameter("?MovieLanguageId",MySqlDbType.Int32),
                                         new MySqlParameter("?MovieRecommendLevel",MySqlDbType.Int32),
                                         new MySqlParameter("?MovieDirector",MySqlDbType.VarChar,200),
                                         new MySqlParameter("?MoviePlayer",MySqlDbType.VarChar,400),
                                         new MySqlParameter("?MovieDefinition",MySqlDbType.VarChar,50),
                                         new MySqlParameter("?MovieBrief",MySqlDbType.Text),
                                         new MySqlParameter("?MovieSize",MySqlDbType.Int32),
                                         new MySqlParameter("?MovieJoinTime",MySqlDbType.DateTime),
                                         new MySqlParameter("?MoviePlacard",MySqlDbType.VarChar,500),
                                         new MySqlParameter("?Torrent",MySqlDbType.Blob),
                                         new MySqlParameter("?MovieSN",MySqlDbType.Int32),
                                         new MySqlParameter("?FromClient", MySqlDbType.Bit),
                                         new MySqlParameter("?MovieAge", MySqlDbType.Int32) };
            // The movieinfo Id column is filled from the row's MovieId column, so the same input
            // DataSet used for insert_movie can be passed here.
            par[0].Value = dtmovie.Tables[0].Rows[0]["MovieId"];
            par[1].Value = dtmovie.Tables[0].Rows[0]["MovieName"];
            par[2].Value = dtmovie.Tables[0].Rows[0]["MovieOtherName"];
            par[3].Value = dtmovie.Tables[0].Rows[0]["MovieClassId"];
            par[4].Value = dtmovie.Tables[0].Rows[0]["MovieAreaId"];
            par[5].Value = dtmovie.Tables[0].Rows[0]["MovieLanguageId"];
            par[6].Value = dtmovie.Tables[0].Rows[0]["MovieRecommendLevel"];
            par[7].Value = dtmovie.Tables[0].Rows[0]["MovieDirector"];
            par[8].Value = dtmovie.Tables[0].Rows[0]["MoviePlayer"];
            par[9].Value = dtmovie.Tables[0].Rows[0]["MovieDefinition"];
            par[10].Value = dtmovie.Tables[0].Rows[0]["MovieBrief"];
            par[11].Value = dtmovie.Tables[0].Rows[0]["MovieSize"];
            par[12].Value = dtmovie.Tables[0].Rows[0]["MovieJoinTime"];
            par[13].Value = dtmovie.Tables[0].Rows[0]["MoviePlacard"];
            par[14].Value = dtmovie.Tables[0].Rows[0]["Torrent"];
            par[15].Value = dtmovie.Tables[0].Rows[0]["MovieSN"];
            par[16].Value = dtmovie.Tables[0].Rows[0]["FromClient"];
            par[17].Value = dtmovie.Tables[0].Rows[0]["MovieAge"];
            try
            {
                MySqlHelper.ExecuteNonQuery(connectionString, sql, par);
                return 0;
            }
            catch 
            {
                return 1;
            }

        }
      
  


        /// <summary>
        /// Returns true only when the query succeeds and finds at least one row whose MovieID
        /// equals movieID in the named table. It returns false when nothing is found and also when
        /// any error occurs.
        /// </summary>
        public bool CheckMovieID(string table, string movieID)
        {
            try
            {
                // The table name cannot be sent as a parameter, so it is quoted with backticks and
                // any backtick inside it is doubled. For example, a`b becomes `a``b`. A null table
                // becomes ``, which names no table, so the query fails and the method returns
                // false.
                string sql = "select MovieID from `" + (table ?? "").Replace("`", "``") + "` where MovieID =?MovieID";
                DataSet _dataset = MySqlHelper.ExecuteDataset(connectionString, sql, new MySqlParameter("?MovieID", movieID ?? ""));
                if (_dataset.Tables[0].Rows.Count > 0)
                { return true; }
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        ///  别名过滤中更新在线监控信息表  数据插入服务
        /// </summary>
        /// <param name="iNum">0 表示不漏</param>
        /// <param name="name">用户名</param>
        public void SetMissNum(int iNum, string name)
        {
            // Updates every user row whose name matches, without checking whether any row matched.
            // Errors are swallowed, so the caller gets no feedback.
            string sql = "update user set missNum=?missNum where name=?name";
            try
            {
                // The count is sent as its string form, for example 3 becomes "3", and MySQL
                // converts it for the missNum column.
                MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("?missNum", iNum.ToString()), new MySqlParameter("?name", name ?? ""));
            }
            catch
            { }

        }

        /// <summary>
        /// 更新用户表是否做映射表
        /// </summary>
        /// <param name="IsMapping">0或1</param>
        /// <param name="name"></param>
        public void IsMapping(string IsMapping, string name)
        {
            // The flag is stored exactly as passed, for example "0" or "1", with no validation. A
            // null flag becomes an empty string.
            string sql = "update user set IsMapping=?IsMapping where name=?name";
            try
            {
                MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("?IsMapping", IsMapping ?? ""), new MySqlParameter("?name", name ?? ""));
            }
            catch
            { }
        }

  
        public void submitUserIpInfo(string IpInfo, string name)
        {
            try
            {
                // The update is skipped when the trimmed value is empty or equals the literal 失败.
                // A null IpInfo throws on ToString inside the try block, and the exception is
                // swallowed, so nothing is written.
                if (IpInfo.ToString().Trim() != "" && IpInfo.ToString().Trim() != "失败")
                {
                    string sql = "update user set IpInfo=?IpInfo where name=?name";
                    MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("?IpInfo", IpInfo), new MySqlParameter("?name", name ?? ""));
                }

            }
            catch
            { }
        }
        /// <summary>
        ///  获取辅助端是否做映射信息
        ///  在线修改别名时候需了解是否做带映射（tmovieawaittemptable）中修改
        /// </summary>
        /// <param name="sName">辅助端登陆名称</param>
        /// <returns></returns>
        public DataSet GetIsMappingInfo(string sName)
        {
            try
            {
                string sql = "select IsMapping from user where name=?name";
                // The result has a single IsMapping column, and it is empty when no user has this
                // name.
                DataSet _dataset = MySqlHelper.ExecuteDataset(connectionString, sql, new MySqlParameter("?name", sName ?? ""));
                return _dataset;
            }
            catch
            {
                // Null means the query failed. An unknown user gives an empty table instead, so
                // callers must handle both cases.
                return null;
            }
        }

        /// <summary>
        /// 查询电影信息
        /// </summary>
        /// <param name="movieName"></param>
        /// <returns></returns>
        public DataSet GetSearchMovieInfo(string movieName)
        {
            try
            {
                // AND binds tighter than OR, so the join conditions are repeated in both branches.
                // The rows then match on either MovieName or MovieOtherName while still joined to
                // movieclass and moviearea. The aliases set the display column headers.
                string sql = "select MovieName as '电影名称',MovieOtherName as '别名',MovieDirector as '导演',MoviePlayer as '演员',MovieAge as '年代',movieclassname as '影片类别',movieareaname as '影片地区' from movieinfo i ,movieclass c,moviearea a where c.movieclassid=i.movieclassid and a.movieareaid=i.movieareaid and  MovieName like ?movieName or c.movieclassid=i.movieclassid and a.movieareaid=i.movieareaid and  MovieOtherName like ?movieName";
                // This uses connSearchMovie rather than connectionString. The term is wrapped for
                // a substring match, for example abc becomes %abc%. A null term gives %%, and any
                // % or _ typed by the user acts as a wildcard.
                DataSet _dataset = MySqlHelper.ExecuteDataset(connSearchMovie, sql, new MySqlParameter("?movieName", "%" + movieName + "%"));
                return _dataset;
            }
            catch
            { return null; }
        }

 
        /// <summary>
        /// 执行非查询语句
        /// </summary>
        /// <param name="cmdText">sql语句，包括增删改语句</param>
        /// <returns>返回影响的行数，</returns>
        public int ExecuteNonQuery(string cmdText)
        {
            try
            {
                // Runs the given text unchanged, with no parameters, and returns the provider's
                // affected-row count.
                return MySqlHelper.ExecuteNonQuery(connectionString, cmdText);
            }
            catch
            {
                // -1 signals that the statement threw, rather than giving a row count.
                return -1;
            }
        }

        /// <summary>
        /// 返回查询结果集
        /// </summary>
        /// <param name="cmdText">查询语句</param>
        /// <returns>查询结果集</returns>
        public DataSet FillDataSet(string cmdText)
        {
            try
            {
                // Returns one table for each result set the text produces.
                return MySqlHelper.ExecuteDataset(connectionString, cmdText);
            }
            catch
            {
                // Null means failure, so callers must check for it before reading Tables.
                return null;
            }
        }

       

        /// <summary>
        /// 返回查询的第一行第一列
        /// </summary>
        /// <param name="cmdText"></param>
        /// <returns></returns>
        public object ExecuteScalar(string cmdText)
        {
            try
            {
                // Returns the first column of the first row. ADO.NET also gives null when there
                // are no rows and DBNull when the value is NULL.
                return MySqlHelper.ExecuteScalar(connectionString, cmdText);
            }
            catch
            {
                // A null here cannot be told apart from an empty result.
                return null;
            }
        }
    }



    #endregion
}
