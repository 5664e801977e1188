/*
 * Runs read-only queries over several MySQL download-task tables as methods of a remotable Hello
 * object, and runs one write that records a client's version details in the user table. Each
 * reader builds a fixed SELECT and runs it with MySqlHelper.ExecuteDataset against one of the
 * instance's connection-string fields. It then either returns the DataSet itself or passes it to
 * DataSetToByte and returns BinaryFormatter bytes. Most queries come in pairs that run the same
 * SQL, one returning DataSet and one returning byte[]. Every public method catches all exceptions,
 * so a reader reports any failure as null and UpdateVersion reports nothing.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using System.Runtime.Remoting.Services;

namespace Obdeza.Remoting
{
    public partial class Hello
        : MarshalByRefObject
    {

        /// <summary>
        /// Reads four columns of the downloadtaskw1 rows matching one FileID through
        /// connectionStringw and returns them serialized. An unknown FileID yields bytes for an
        /// empty table, not null. Null comes only from a thrown exception or a failed
        /// serialization.
        /// </summary>
        public byte[] RefreshDownloadNeww1(string sFileID)
        {
            try
            {
                string strSql = "select TaskJoinTime,Torrent,FileUrl,XLUrl from downloadtaskw1 where FileID=@FileID";

                // FileID is sent as a bound parameter, so its value is never placed into the SQL
                // text.
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, new MySqlParameter("@FileID", sFileID));
                // DataSetToByte returns null instead of throwing when serialization fails, and
                // that null passes straight back to the caller.
                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                // Connection, SQL and parameter errors all end here as the same null, so the
                // caller cannot tell them apart.
                return null;
            }
        }

        /************download_taskd1*********/
        public System.Data.DataSet GetDownloadTaskd1()
        {
            // Returns ten columns of every downloadtaskd1 row through connectionStringd. There is
            // no WHERE or ORDER BY, so row order is whatever MySQL returns.
            try
            {
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel from downloadtaskd1 ";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetDownloadTaskd1FileID()
        {
            // Lists every downloadtaskd1 row with five columns, including QvodHash but without
            // Torrent or the URL columns. This keeps the result small when only identifiers and
            // join times are needed.
            try
            {
                string strSql = "select TaskJoinTime,FileID,MovieID,MovieLevel,QvodHash from downloadtaskd1 ";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetDownloadTaskd1FileIDNew()
        {
            try
            {
                // Reads the same five columns as GetDownloadTaskd1FileID but with MovieID first,
                // and returns them as bytes. A client that reads columns by index must expect this
                // order.
                string strSql = "select MovieID,TaskJoinTime,FileID,MovieLevel,QvodHash from downloadtaskd1 ";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, null);

                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetDownloadTaskNewFileIDd()
        {
            try
            {
                // Reads newdownloadtask rows where both d=1 and w=1, through
                // connectionStringtaskd.
                string strSql = "select MovieID,TaskJoinTime,FileID,MovieLevel from newdownloadtask where d=1 and w=1";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringtaskd, strSql, null);

                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetDownloadTaskNewFileIDdPhone()
        {
            try
            {
                // Has the same column layout and filter as GetDownloadTaskNewFileIDd, but reads
                // phonedownloadtask on the same connection. One reader can therefore handle both
                // results.
                string strSql = "select MovieID,TaskJoinTime,FileID,MovieLevel from phonedownloadtask where d=1 and w=1";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringtaskd, strSql, null);

                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            } 
        }

        public byte[] GetDownloadTaskNewFileIDw()
        {
            try
            {
                // Runs SQL identical to GetDownloadTaskNewFileIDd, but through
                // connectionStringtaskw. Only the connection field decides which database answers.
                string strSql = "select MovieID,TaskJoinTime,FileID,MovieLevel from newdownloadtask where d=1 and w=1";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringtaskw, strSql, null);

                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetAssistDownloadTaskFileIDd()
        {
            try
            {
                // Lists TaskJoinTime and FileID for every assistdownloadtaskd row, returned as a
                // DataSet.
                string strSql = "select TaskJoinTime,FileID from assistdownloadtaskd ";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Converts a DataSet to bytes with BinaryFormatter after setting its RemotingFormat to
        /// Binary, which writes the tables in binary form rather than the XML form a DataSet uses
        /// by default. The receiver must deserialize with a BinaryFormatter to get a DataSet back.
        /// Any exception, including one from a null ds, is swallowed, and null is returned.
        /// </summary>
        private byte[] DataSetToByte(DataSet ds)
        {
            // Stays null unless both Serialize and ToArray complete, so any failure falls through
            // to returning null.
            byte[] byteSet = null;
            System.IO.MemoryStream ms = null;
            try
            {
                // Sets the format on the caller's DataSet itself, so the DataSet keeps the Binary
                // setting after this method returns.
                ds.RemotingFormat = SerializationFormat.Binary;
                ms = new System.IO.MemoryStream();
                System.Runtime.Serialization.IFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Serialize(ms, ds);
                // ToArray copies exactly the bytes written. GetBuffer, by contrast, can include
                // unused capacity past the end of the data.
                byteSet = ms.ToArray();
            }
            catch
            {
            }
            // The stream is closed after the try/catch so it is released whether or not
            // serialization threw. ms is still null only when the failure came before the stream
            // was created, as with a null ds at the RemotingFormat line.
            if (ms != null)
            {
                ms.Close();
            }
            return byteSet;
        }

        public byte[] GetAssistDownloadTaskFileIDNewd()
        {
            try
            {
                // Runs the same two-column assistdownloadtaskd listing as the DataSet overload and
                // returns it as bytes.
                string strSql = "select TaskJoinTime,FileID from assistdownloadtaskd ";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, null);

                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetAssistDownloadTaskFileIDd(string stime)
        {
            try
            {
                string strSql = "";
                // An empty string picks the unfiltered query. The @stime parameter is still bound
                // below, but that SQL has no placeholder for it. A null stime fails this test and
                // then throws at stime.ToString(), and the catch turns that into null.
                if (stime == "")
                {
                    strSql = "select TaskJoinTime,FileID from assistdownloadtaskd ";

                }
                else
                {
                    // Keeps only rows whose TaskJoinTime is at or after stime. The comparison is
                    // done by MySQL, with stime bound as a string parameter.
                    strSql = "select TaskJoinTime,FileID from assistdownloadtaskd where TaskJoinTime>=@stime ";
   
                }
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, new MySqlParameter("@stime", stime.ToString()));
                return ds;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetAssistDownloadTaskFileIDNewd(string stime)
        {
            try
            {
                string strSql = "";
                // Follows the same empty-string rule as the DataSet overload above. Only the
                // return type differs.
                if (stime == "")
                {
                    strSql = "select TaskJoinTime,FileID from assistdownloadtaskd ";

                }
                else
                {
                    strSql = "select TaskJoinTime,FileID from assistdownloadtaskd where TaskJoinTime>=@stime ";

                }
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, new MySqlParameter("@stime", stime.ToString()));

                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetAssistTaskAllFileIDd()
        {
            try
            {
                // Returns just the FileID column for every assistdownloadtaskd row.
                string strSql = "select FileID from assistdownloadtaskd ";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetAssistTaskAllFileIDNewd()
        {
            try
            {
                // Returns the FileID-only listing as bytes through DataSetToByte.
                string strSql = "select FileID from assistdownloadtaskd ";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, null);

                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetAssistDownloadTaskd(string sFileID)
        {
            try
            {
                // Reads 13 columns for one FileID from assistdownloadtaskd, including XLUrl and
                // QvodHash. This select has no Torrent or FileUrl columns, unlike the
                // downloadtaskd1 detail query.
                string strSql = "select MovieID,MovieName,TaskJoinTime,FileID,RealName,FileType,MovieLevel,MovieClassID,MovieAge,MoviePlayer,MovieAreaID,XLUrl,QvodHash from assistdownloadtaskd where FileID=@FileID";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, new MySqlParameter("@FileID", sFileID));
                return ds;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetAssistDownloadTaskNewd(string sFileID)
        {
            try
            {
                // Returns the same single-FileID detail as GetAssistDownloadTaskd, serialized to
                // bytes.
                string strSql = "select MovieID,MovieName,TaskJoinTime,FileID,RealName,FileType,MovieLevel,MovieClassID,MovieAge,MoviePlayer,MovieAreaID,XLUrl,QvodHash from assistdownloadtaskd where FileID=@FileID";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, new MySqlParameter("@FileID", sFileID));

                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetDownloadTaskd1(string sFileID)
        {
            try
            {
                // Reads the full 15-column row for one FileID. The parameterless GetDownloadTaskd1
                // overload returns only ten columns, but for every row.
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID,XLUrl,QvodHash from downloadtaskd1 where FileID=@FileID";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, new MySqlParameter("@FileID", sFileID));
                return ds;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetDownloadTaskNewd1(string sFileID)
        {
            try
            {
                // Returns the same 15 columns for one FileID from downloadtaskd1, serialized to
                // bytes.
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID,XLUrl,QvodHash from downloadtaskd1 where FileID=@FileID";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, new MySqlParameter("@FileID", sFileID));

                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetDownloadTaskNewd(string sFileID)
        {
            try
            {
                // Reads 13 columns from newdownloadtask through connectionStringtaskd. The list
                // has no XLUrl or QvodHash, so it is narrower than the downloadtaskd1 detail.
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID from newdownloadtask where FileID=@FileID";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringtaskd, strSql, new MySqlParameter("@FileID", sFileID));
                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetDownloadTaskNewdPhone(string sFileID)
        {
            try
            {
                // Runs the same 13-column lookup on phonedownloadtask, through the same
                // connectionStringtaskd.
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID from phonedownloadtask where FileID=@FileID";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringtaskd, strSql, new MySqlParameter("@FileID", sFileID));
                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetDownloadTaskNeww(string sFileID)
        {
            try
            {
                // Runs SQL identical to GetDownloadTaskNewd, but through connectionStringtaskw.
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID from newdownloadtask where FileID=@FileID";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringtaskw, strSql, new MySqlParameter("@FileID", sFileID));
                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetSingleTaskd1(int num)
        {
            try
            {
                // Returns the newest num rows by TaskJoinTime, with num appended to LIMIT as
                // decimal text. For example, num=20 produces "... desc limit 20". num=0 yields an
                // empty table, and a negative num produces SQL that MySQL rejects, so the method
                // returns null.
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID,XLUrl,QvodHash from downloadtaskd1 order by TaskJoinTime desc limit " + num + "";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetSingleTaskNewd1(int num)
        {
            try
            {
                // Builds the same LIMIT num query as GetSingleTaskd1 and returns bytes.
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID,XLUrl,QvodHash from downloadtaskd1 order by TaskJoinTime desc limit " + num + "";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringd, strSql, null);

                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetSingleTaskNewd(int num)
        {
            try
            {
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID from newdownloadtask " +
                                 " where d=1 and w=1 and movielevel in ('A','B') and movieclassid<>13 or d=1 and w=1 order by taskjointime desc limit 200";
                // num only chooses between two fixed queries and never appears in the SQL. Above
                // 100 (for example num=150), every d=1, w=1 row with MovieLevel A or B and
                // MovieClassID other than 13 comes back, with no ORDER BY or LIMIT. At 100 or
                // below (for example num=5), the 100 most recent d=1, w=1 rows come back
                // regardless of level or class.
                if (num > 100)
                {
                    strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID from newdownloadtask " +
                                 " where d=1 and w=1 and movielevel in ('A','B') and movieclassid<>13 ";
                }
                else
                {
                    strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID from newdownloadtask " +
                                 " where d=1 and w=1 order by taskjointime desc limit 100 ";
                }
               

                // Runs whichever query the branch picked through connectionStringtaskd.
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringtaskd, strSql, null);
                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetSingleTaskNewdPhone(int num)
        {
            try
            {
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID from phonedownloadtask " +
                                 " where d=1 and w=1 and movielevel in ('A','B') and movieclassid<>13 or d=1 and w=1 order by taskjointime desc limit 200";
                // Applies the same num threshold as GetSingleTaskNewd to phonedownloadtask: over
                // 100 gives the unordered filtered set, otherwise the 100 newest rows.
                if (num > 100)
                {
                    strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID from phonedownloadtask " +
                                 " where d=1 and w=1 and movielevel in ('A','B') and movieclassid<>13 ";
                }
                else
                {
                    strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID from phonedownloadtask " +
                                 " where d=1 and w=1 order by taskjointime desc limit 100 ";
                }


                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringtaskd, strSql, null);
                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetSingleTaskNeww(int num)
        {
            try
            {
                // Ignores num. In the WHERE clause AND binds tighter than OR, so the condition
                // groups as (d=1 and w=1 and level A or B and class not 13) or (d=1 and w=1).
                // ORDER BY and LIMIT apply to the combined result, giving at most the 200 newest
                // matches.
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID from newdownloadtask " +
                                 " where d=1 and w=1 and movielevel in ('A','B') and movieclassid<>13 or d=1 and w=1 order by taskjointime desc limit 200";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringtaskw, strSql, null);
                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        /************download_taskw1*********/
        public byte[] GetDownloadTaskww1()
        {
            // Serializes the ten-column downloadtaskw1 listing using the same steps as
            // DataSetToByte, written out inline here. A failure in either the query or the
            // serialization reaches the outer catch and returns null.
            try
            {
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel from downloadtaskw1 ";
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, null);

                byte[] DataStreamToReturn = null;


                // Sets Binary before serializing, as DataSetToByte does, so clients can
                // deserialize this result the same way as the other byte[] results.
                ds.RemotingFormat = SerializationFormat.Binary;
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                System.Runtime.Serialization.IFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Serialize(ms, ds);
                DataStreamToReturn = ms.ToArray();
                ms.Close();


                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetDownloadTaskw1()
        {
            try
            {
                // Returns the same ten-column downloadtaskw1 listing as GetDownloadTaskww1, but as
                // a live DataSet.
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel from downloadtaskw1 ";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetDownloadTaskw1FileID()
        {
            try
            {
                // Runs the w1 counterpart of GetDownloadTaskd1FileID: five columns for every
                // downloadtaskw1 row, read through connectionStringw.
                string strSql = "select TaskJoinTime,FileID,MovieID,MovieLevel,QvodHash from downloadtaskw1 ";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetDownloadTaskw1FileIDNew()
        {
            try
            {
                // Returns the five-column w1 listing as bytes, with MovieID first as in
                // GetDownloadTaskd1FileIDNew.
                string strSql = "select MovieID,TaskJoinTime,FileID,MovieLevel,QvodHash from downloadtaskw1 ";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, null);
                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetAssistDownloadTaskFileIDw()
        {
            try
            {
                // Reads the assistdownloadtaskw table through connectionStringw, whereas the
                // assistdownloadtaskd queries use connectionStringd.
                string strSql = "select TaskJoinTime,FileID from assistdownloadtaskw ";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, null);

                return ds;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetAssistDownloadTaskFileIDNeww()
        {
            try
            {
                // Returns the same two-column assistdownloadtaskw listing as bytes.
                string strSql = "select TaskJoinTime,FileID from assistdownloadtaskw ";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, null);

                byte[] DataStreamToReturn = this.DataSetToByte(ds);

                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetAssistDownloadTaskFileIDw(string stime)
        {
            try
            {
                string strSql = "";
                // Follows the same empty-string rule as the d overload: an empty stime returns
                // every row, and a null stime throws at ToString() and ends as null.
                if (stime == "")
                {
                    strSql = "select TaskJoinTime,FileID from assistdownloadtaskw ";

                }
                else
                {
                    strSql = "select TaskJoinTime,FileID from assistdownloadtaskw where TaskJoinTime>=@stime ";

                }
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, new MySqlParameter("@stime", stime.ToString()));

                return ds;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetAssistDownloadTaskFileIDNeww(string stime)
        {
            try
            {
                string strSql = "";
                // Byte-returning twin of the stime filter above, with identical branch logic.
                if (stime == "")
                {
                    strSql = "select TaskJoinTime,FileID from assistdownloadtaskw ";

                }
                else
                {
                    strSql = "select TaskJoinTime,FileID from assistdownloadtaskw where TaskJoinTime>=@stime ";

                }
                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, new MySqlParameter("@stime", stime.ToString()));

                byte[] DataStreamToReturn = this.DataSetToByte(ds);

                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetAssistTaskAllFileIDw()
        {
            try
            {
                // Returns only the FileID column for every assistdownloadtaskw row.
                string strSql = "select FileID from assistdownloadtaskw ";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }
 
        public byte[] GetAssistTaskAllFileIDNeww()
        {
            try
            {
                // Returns the FileID-only w listing serialized through DataSetToByte.
                string strSql = "select FileID from assistdownloadtaskw ";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, null);

                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetDownloadTaskw1(string sFileID)
        {
            try
            {
                // Reads the full 15-column downloadtaskw1 row for one FileID through
                // connectionStringw.
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID,XLUrl,QvodHash from downloadtaskw1 where FileID=@FileID";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, new MySqlParameter("@FileID", sFileID));
                return ds;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetDownloadTaskNeww1(string sFileID)
        {
            try
            {
                // Returns the same 15-column w1 detail as bytes.
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID,XLUrl,QvodHash from downloadtaskw1 where FileID=@FileID";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, new MySqlParameter("@FileID", sFileID));
                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetAssistDownloadTaskw(string sFileID)
        {
            try
            {
                // Reads 13 columns for one FileID, but MovieClassID is third here, while the
                // assistdownloadtaskd query puts it eighth. Index-based readers must handle both
                // layouts.
                string strSql = "select MovieID,MovieName,MovieClassID,TaskJoinTime,FileID,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID,XLUrl,QvodHash from assistdownloadtaskw where FileID=@FileID";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, new MySqlParameter("@FileID", sFileID));
                return ds;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetAssistDownloadTaskNeww(string sFileID)
        {
            try
            {
                // Returns the same assistdownloadtaskw detail as bytes.
                string strSql = "select MovieID,MovieName,MovieClassID,TaskJoinTime,FileID,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID,XLUrl,QvodHash from assistdownloadtaskw where FileID=@FileID";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, new MySqlParameter("@FileID", sFileID));

                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }

        public System.Data.DataSet GetSingleTaskw1(int num)
        {
            try
            {
                // Returns the newest num rows of downloadtaskw1, with num appended to LIMIT
                // exactly as in GetSingleTaskd1.
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID,XLUrl,QvodHash from downloadtaskw1 order by TaskJoinTime desc limit " + num + "";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, null);
                return ds;
            }
            catch
            {
                return null;
            }
        }

        public byte[] GetSingleTaskNeww1(int num)
        {
            try
            {
                // Builds the same LIMIT num query on downloadtaskw1 and returns bytes.
                string strSql = "select MovieID,MovieName,MovieClassID,Torrent,TaskJoinTime,FileID,FileUrl,RealName,FileType,MovieLevel,MovieAge,MoviePlayer,MovieAreaID,XLUrl,QvodHash from downloadtaskw1 order by TaskJoinTime desc limit " + num + "";

                DataSet ds = MySqlHelper.ExecuteDataset(connectionStringw, strSql, null);

                byte[] DataStreamToReturn = this.DataSetToByte(ds);
                return DataStreamToReturn;
            }
            catch
            {
                return null;
            }
        }
        /************Version*********/
        public void UpdateVersion(string UserName, string Version, string CPUInfo, string DServiceVersion, string DUpVersion, string UpSVersion, string PlayType, int view, bool bCanDel)
        {
            // Records a client's reported versions, CPU info, play type, view and delete flag on
            // its user row through connectionString, keyed by name. It reads the stored row first.
            // If that read or the chosen update throws, a fallback update runs; if the fallback
            // also throws, the outer catch discards the error. The caller gets no signal of
            // success or failure.
            try
            {
                string strSql = "";
                System.Data.DataRow dr;
                try
                {
                    strSql = "";
                    string sHdd = "";
                    // Fetches the stored loginedtime, cpuinfo and hdd for UserName. These old
                    // values feed the hdd history built below.
                    dr = MySqlHelper.ExecuteDataRow(connectionString, "select loginedtime,cpuinfo,hdd from user where name=@UserName", new MySqlParameter("@UserName", UserName));
                    // hdd is rewritten only when a non-empty CPUInfo differs, after trimming, from
                    // the stored cpuinfo. Because && short-circuits, an empty CPUInfo never reads
                    // dr and always takes the else branch.
                    if (CPUInfo != "" && dr["cpuinfo"].ToString().Trim() != CPUInfo.ToString().Trim())
                    {
                        // Appends the previous login time and CPU info to the old hdd text. For
                        // example, stored hdd "h", loginedtime "t" and cpuinfo "c" give "h;t c",
                        // so each CPU change adds one ";"-separated entry.
                        sHdd = dr["hdd"].ToString() + ";" + dr["loginedtime"].ToString() + " " + dr["cpuinfo"].ToString();
                        // loginedtime is written from DateTime.Now.ToString(), whose format
                        // follows the server's current culture. view and bCanDel are placed into
                        // the text directly; bCanDel becomes True or False, which MySQL reads as
                        // its boolean literals.
                        strSql = "update user set version=@Version,cpuinfo=@CPUInfo,DetectService=@DServiceVersion,DetectUp=@DUpVersion,UpdateS=@UpSVersion,PlayType=@PlayType" +
                            ",loginedtime='" + DateTime.Now.ToString() + "',HDD=@HDD,view=" + view + ",candelmovie=" + bCanDel + " where name=@UserName";
                    }
                    else
                    {
                        // Runs the same update without HDD, so the stored hdd history is kept.
                        // cpuinfo is still set to CPUInfo, even when that is the empty string.
                        strSql = "update user set version=@Version,cpuinfo=@CPUInfo,DetectService=@DServiceVersion,DetectUp=@DUpVersion,UpdateS=@UpSVersion,PlayType=@PlayType" +
                            ",loginedtime='" + DateTime.Now.ToString() + "',view=" + view + ",candelmovie=" + bCanDel + " where name=@UserName";
                    }
                    // @HDD is bound in both cases. In the else branch it holds the empty string,
                    // and the statement has no @HDD placeholder.
                    MySqlHelper.ExecuteNonQuery(connectionString, strSql,
                        new MySqlParameter("@Version", Version),
                        new MySqlParameter("@CPUInfo", CPUInfo),
                        new MySqlParameter("@DServiceVersion", DServiceVersion),
                        new MySqlParameter("@DUpVersion", DUpVersion),
                        new MySqlParameter("@UpSVersion", UpSVersion),
                        new MySqlParameter("@PlayType", PlayType),
                        new MySqlParameter("@HDD", sHdd),
                        new MySqlParameter("@UserName", UserName));
                }
                catch
                {
                    // Runs the fallback update. It sets cpuinfo to an empty string and replaces
                    // hdd with the current time text, dropping the stored history. It still
                    // updates the version fields, play type, loginedtime, view and candelmovie.
                    MySqlHelper.ExecuteNonQuery(this.connectionString, "update user set version=@Version,cpuinfo='" + "',hdd='" + DateTime.Now.ToString() + "',DetectService=@DServiceVersion,DetectUp=@DUpVersion,UpdateS=@UpSVersion,PlayType=@PlayType,loginedtime='" + DateTime.Now.ToString() + "',view=" + view + ",candelmovie=" + bCanDel + " where name=@UserName",
                        new MySqlParameter("@Version", Version),
                        new MySqlParameter("@DServiceVersion", DServiceVersion),
                        new MySqlParameter("@DUpVersion", DUpVersion),
                        new MySqlParameter("@UpSVersion", UpSVersion),
                        new MySqlParameter("@PlayType", PlayType),
                        new MySqlParameter("@UserName", UserName));
                }
            }
            catch
            {
            }
        }
    }
}
