/*
 * Wraps MySQL access for the movie site. exec and getDS run raw SQL text on a shared connection
 * and command, which are opened on demand and disposed after each call. addClick, clearMonthHit
 * and GetPlayType call MySqlHelper with the static connstr instead. The query helpers tuijian,
 * remen, remen_lx, gengxin and get build SELECT text and pass it to getDS, so each returns null
 * when getDS fails. addClick runs the monthly MonthHit reset before it counts a hit, and a small
 * XML file records when that was last checked.
 */
using System;
using System.Data;
using System.Data.OleDb;
using MySql.Data.MySqlClient;
using System.IO;
using System.Xml;


/// <summary>
/// connDB 的摘要说明
/// </summary>
public class connDB
{

    /// <summary>
    /// Shared by every instance and by other pages that call MySqlHelper directly, such as the
    /// cache admin login.
    /// </summary>
    public static String connstr = "server=localhost;database=netclientdb;uid=root;pwd=your_password;port=3308";
    private MySqlConnection myConn = new MySqlConnection();
    private MySqlCommand myComm = new MySqlCommand();

    public connDB()
    {}

    private void openMyConn()
    {
        //This function opens connection, if not opened.

        if (myConn.State == System.Data.ConnectionState.Closed)
        {
            try
            {
                // The connection string is assigned again before each open because closeMyConn
                // disposes the connection after every call.
                myConn.ConnectionString = connstr;
                myComm.Connection = myConn;
                myConn.Open();
            }
            catch (Exception e)
            {
                // Only the message is kept; the original exception type and stack trace are lost.
                throw new Exception(e.Message);
            }
        }
    }

    private void closeMyConn()
    {
        //this function closes connection, if found opened.
        if (myConn.State == System.Data.ConnectionState.Open) { myConn.Close(); }
        myConn.Dispose(); myComm.Dispose();
    }

    public void exec(String sqlStr)
    {
        try
        {
            openMyConn();
            myComm.CommandType = System.Data.CommandType.Text;
            myComm.CommandText = sqlStr;
            myComm.ExecuteNonQuery();
        }
        catch
        { throw; }
        finally
        {
            closeMyConn();
        }
    }


    public DataSet getDS(string sqlStr)
    {
        DataSet ds = new DataSet();
        MySqlDataAdapter myadapter = new MySqlDataAdapter();
        try
        {
            openMyConn();
            myComm.CommandType = System.Data.CommandType.Text;
            myComm.CommandText = sqlStr;

            myadapter.SelectCommand = myComm;
            myadapter.Fill(ds);

        }
        catch
        {
            // Any failure, including bad SQL, yields null rather than an exception, so callers
            // such as get must check for null.
            ds = null;
        }
        finally
        {
            closeMyConn();
        }
        return ds;

    }

    public void addClick(string movieid, string xmlPath)
    {
        // The reset runs first so that the first hit of a new month lands on a zeroed MonthHit.
        clearMonthHit(xmlPath);
        string strTemp = "";
        strTemp = "update movie set HitCount=HitCount+1,MonthHit=MonthHit+1 where isdelete=0 and  MovieID=@movieid";

        try
        {
            MySqlHelper.ExecuteNonQuery(connstr, strTemp, new MySqlParameter("@movieid", movieid));
        }
        catch
        { }
    }

    //每到新的一月，把影片的MonthHit置为0，上次的日期记在xmlPath文件中
    public void clearMonthHit(string xmlPath)
    {
        // On first use the file is created holding the current time, so the month check below
        // finds no change and nothing is reset.
        if (!System.IO.File.Exists(xmlPath))
        {
            using (StreamWriter sw = System.IO.File.CreateText(xmlPath))
            {
                sw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                sw.WriteLine("<config>" + DateTime.Now.ToString() + "</config>");
            }
        }

        XmlDocument x = new XmlDocument();
        x.Load(xmlPath);
        
        DateTime dtTemp;
        dtTemp = DateTime.Parse(x.DocumentElement.FirstChild.Value);
        // Only the month number is compared; for example, stored month 3 against current month 4
        // resets MonthHit on every non-deleted movie.
        if (dtTemp.Month != DateTime.Now.Month)
        {
            //被删除的影片, 其MonthHit不用置为0
            try
            {
                MySqlHelper.ExecuteNonQuery(connstr, "update movie set MonthHit = 0 where isdelete =0", null);
            }
            catch
            { }

            // Stores today's date at midnight, so the hour check below then rewrites the full
            // current time unless it is the midnight hour.
            x.DocumentElement.FirstChild.Value = DateTime.Now.Date.ToString();
            x.Save(xmlPath);
        }
        dtTemp = DateTime.Parse(x.DocumentElement.FirstChild.Value);
        if (dtTemp.Hour != DateTime.Now.Hour)
        {
            x.DocumentElement.FirstChild.Value = DateTime.Now.ToString();
            x.Save(xmlPath);
        }
    }

    public int GetPlayType()
    {
        string strTemp = "select PlayType from information";
        DataSet tempDataSet = MySqlHelper.ExecuteDataset(connstr, strTemp);
        
        if (tempDataSet == null)
        {
            // 0 is also returned when the table is empty or PlayType is not an integer, through
            // the swallowed exception below.
            return 0;
        }

        int n_type = 0;

        try
        {
            n_type = Convert.ToInt32(tempDataSet.Tables[0].Rows[0]["PlayType"].ToString());
        }
        catch
        { }

        return n_type;
    }

    public DataSet tuijian(int count)
    {
        string strTemp = "";
        // A count of 0 means no limit; otherwise count caps the rows, e.g. 5 appends limit 5.
        if (count == 0)
        {
            strTemp = "select a.moviename,a.MovieId,a.MovieClassID,b.MovieClassName from movie a,movieclass b where a.IsDelete = false and a.MovieClassID=b.MovieClassID and a.Recommended = true order by a.HitCount desc";
        }
        else
        {
            strTemp = "select a.moviename,a.MovieId,a.MovieClassID,b.MovieClassName from movie a,movieclass b where a.IsDelete = false and a.MovieClassID=b.MovieClassID and a.Recommended = true order by a.HitCount desc limit " + count;
        }
        return getDS(strTemp);
    }

    public DataSet remen()
    {
        string strTemp = "select MovieId,MoviePlacard,moviename,MovieBrief from movie where IsDelete = false order by HitCount desc limit 3";
        return getDS(strTemp);
    }
    public DataSet remen_lx(string tiaojian,int limit)
    {
        // tiaojian is inserted as raw condition text between the IsDelete filter and the ordering,
        // so it must be a complete SQL condition.
        string strTemp = "select MovieId,moviename,MoviePlacard,HitCount from movie where IsDelete = false and " + tiaojian + " order by HitCount desc limit " + limit;
        return getDS(strTemp);
    }


    public DataSet gengxin(string sql)
    {
        return getDS(sql);
    }
    public string get(string table, string ziduan, string tiaojian)
    {
        // tiaojian is used verbatim as the whole WHERE clause, and only the first row's ziduan
        // column is read.
        string strTemp = "select * from " + table + " where "+ tiaojian;
        DataSet ds = new DataSet();
        ds=this.getDS(strTemp);
        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            return ds.Tables[0].Rows[0][ziduan].ToString();
        }
        else
        {
            // An empty string stands for both no matching row and a failed query.
            return "";
        }
    }
}
