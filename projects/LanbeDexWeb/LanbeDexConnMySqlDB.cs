/*
 * Gathers the website's database helpers. These include thin MySqlHelper wrappers that open a
 * connection on connDB.connstr per call, episode-label and album-name lookups, delegation of
 * schema setup and monthly hit resets to mysqlRun and connDB, and small text utilities. No fields
 * are kept between calls. getMySqlDataSet turns errors into null, while the other query wrappers
 * let exceptions propagate.
 */
using System;
using System.Data;
using System.Text;
using MySql.Data.MySqlClient;

/// <summary>
/// LanbeDexConnMySqlDB 网站共用的数据库类，每次调用在connDB.connstr上开关自己的连接
/// </summary>
public class LanbeDexConnMySqlDB
{
    public LanbeDexConnMySqlDB()
    {
    }

    /// <summary>
    /// 查询，出错时返回null
    /// </summary>
    public DataSet getMySqlDataSet(string sqlStr)
    {
        // Any failure, from a bad connection to bad SQL, returns null, so callers must check
        // before touching Tables.
        try
        {
            return MySqlHelper.ExecuteDataset(connDB.connstr, sqlStr);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// 执行SQL，返回影响的行数，出错时抛出异常
    /// </summary>
    public int excuteSqlStr(string sqlStr)
    {
        return MySqlHelper.ExecuteNonQuery(connDB.connstr, sqlStr);
    }

    /// <summary>
    /// 取第一行第一列的值，没有行时返回null
    /// </summary>
    public object getAValue(string sqlStr)
    {
        // ExecuteScalar gives null when there are no rows and DBNull.Value when the first column
        // is NULL.
        return MySqlHelper.ExecuteScalar(connDB.connstr, sqlStr);
    }

    /// <summary>
    /// 电视剧、综艺的最新一集（PartNumber），没有子集时为"0"
    /// </summary>
    public string getJishu(string movieID)
    {
        // PartNumber+0 sorts numerically in MySQL, so '10' follows '9'. Text order breaks ties
        // between equal numeric values. For example, parts '2', '10' and '9' return '10'.
        object partNumber = MySqlHelper.ExecuteScalar(connDB.connstr, "select PartNumber from childmovie where MovieID=@movieID order by PartNumber+0 desc,PartNumber desc limit 1", new MySqlParameter("@movieID", movieID));
        if (partNumber == null || partNumber == DBNull.Value)
        {
            return "0";
        }
        return partNumber.ToString().Trim();
    }

    /// <summary>
    /// 海报下的说明：电视剧（11）全集时为"全N集"，否则为"更新至N集"；综艺（13）为最新一期
    /// </summary>
    public string getJishu(string movieID, string movieClassID, bool isAll)
    {
        // Only class "11" gets a prefix. Any other class, including "13", returns the bare latest
        // part number.
        if (movieClassID == "11")
        {
            if (isAll)
            {
                // count(*) counts child rows, so 20 rows give '全20集' even if some share a
                // PartNumber.
                object count = MySqlHelper.ExecuteScalar(connDB.connstr, "select count(*) from childmovie where MovieID=@movieID", new MySqlParameter("@movieID", movieID));
                return "全" + count + "集";
            }
            return "更新至" + getJishu(movieID) + "集";
        }
        return getJishu(movieID);
    }

    /// <summary>
    /// 读取流媒体服务器（nginx）的配置，没有时返回""
    /// </summary>
    public string getNgInfo()
    {
        string iniFilePath = System.Environment.ExpandEnvironmentVariables("%ProgramFiles%");
        iniFilePath = System.IO.Path.Combine(iniFilePath, "lanbedex", "log", "temp.dat");

        if (System.IO.File.Exists(iniFilePath))
        {
            System.IO.FileStream fs = new System.IO.FileStream(iniFilePath,System.IO.FileMode.Open);
            System.IO.StreamReader sr = new System.IO.StreamReader(fs,System.Text.Encoding.GetEncoding("GB2312"));

            string strNGinxIni = sr.ReadToEnd();
            sr.Close();
            fs.Close();

            strNGinxIni = strNGinxIni.Replace("/r/n", "");
            strNGinxIni = strNGinxIni.Replace("/n", "");
            strNGinxIni = strNGinxIni.Replace("  ", " ");
            return strNGinxIni;
        }
        return "";
    }

    public string getKeyValue(string str, string key)
    {
        // Returns the text between the key plus one following character and the next ';'. For str
        // 'port=80;' and key 'port', it skips 'port=' and returns '80'.
        str = str.Substring(str.IndexOf(key) + key.Length + 1);
        str = str.Substring(0, str.IndexOf(";"));
        return str;
    }

    public string getRadomNumber()
    {
        Random ran = new Random();
        // Next(1, 99) excludes its upper bound, so the result is 1 to 98 as text.
        return ran.Next(1, 99).ToString();
    }

    /// <summary>
    /// 每到新的一月把影片的MonthHit置为0，上次的日期记在网站目录的monthHit.xml中
    /// </summary>
    public void clearMonthHit()
    {
        new connDB().clearMonthHit(AppDomain.CurrentDomain.BaseDirectory + "monthHit.xml");
    }

    public bool isField(string fieldName, string tableName)
    {
        return new mysqlRun().isField(fieldName, tableName);
    }

    /// <summary>
    /// 管理员登录前建立缺少的管理员、会员、级别和IP库表
    /// </summary>
    public void runMysql()
    {
        mysqlRun mr = new mysqlRun();
        // The && short-circuits, so default rows are inserted only when the table was missing and
        // its creation reported success. users and ipArea are created empty.
        if (!mr.isTable("admins") && mr.createAdmins())
        {
            mr.insertAdmins();
        }
        if (!mr.isTable("users"))
        {
            mr.createUsers();
        }
        if (!mr.isTable("userLevels") && mr.createUserLevels())
        {
            mr.insertUserLevels();
        }
        if (!mr.isTable("ipArea"))
        {
            mr.createIpArea();
        }
    }

    /// <summary>
    /// 影片所属专辑的名称
    /// </summary>
    public string getAlbumInfo(string albumIDs)
    {
        // An album matches when its albumID text appears anywhere in albumIDs, through LIKE with
        // wildcards on both sides. Names are joined with single spaces in query order.
        DataSet ds = MySqlHelper.ExecuteDataset(connDB.connstr, "select albumName from album where @albumIDs like concat('%',albumID,'%')", new MySqlParameter("@albumIDs", albumIDs));
        StringBuilder sb = new StringBuilder();
        foreach (DataRow row in ds.Tables[0].Rows)
        {
            if (sb.Length > 0)
            {
                sb.Append(" ");
            }
            sb.Append(row["albumName"].ToString());
        }
        return sb.ToString();
    }

    /// <summary>
    /// 字节数转换成B、KB、MB、GB、TB
    /// </summary>
    public string GetDiskSizeString(long bytes)
    {
        string[] units = new string[] { "B", "KB", "MB", "GB", "TB" };
        double size = bytes;
        int i = 0;
        // Division stops at TB, so larger values stay in TB, and Math.Abs lets negative sizes
        // scale too. For example, 1536 bytes becomes 1.5 after one step, giving '1.5KB', and 0
        // stays '0B'.
        while (Math.Abs(size) >= 1024 && i < units.Length - 1)
        {
            size /= 1024;
            i++;
        }
        return size.ToString("0.##") + units[i];
    }

    /// <summary>
    /// 当前时间，报表时间段的终点
    /// </summary>
    public string testTimeStr
    {
        get { return DateTime.Now.ToString(); }
    }
}
