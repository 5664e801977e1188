/*
 * Builds and updates a MySQL schema for admins, users, user levels and IP ranges by composing SQL
 * text and passing it to a LanbeDexConnMySqlDB helper. isTable and isField read "show tables" and
 * "describe" output so a caller can test what exists before calling the matching create, insert or
 * alter method. Create and insert methods depend on each other: insertAdmins needs admins to
 * exist, and insertUserLevels needs userLevels. Most methods catch any exception and report it as
 * false, so the caller learns only success or failure, never the reason.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// mysqlRun 的摘要说明
/// </summary>
public class mysqlRun
{
    /// <summary>
    /// Single helper instance shared by every method; all SQL in this class goes through its
    /// getMySqlDataSet or excuteSqlStr.
    /// </summary>
    LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();

    public mysqlRun()
    {
    }

    #region 判断数据库中有没有表及字段

    /// <summary>
    /// 判断数据库中有没有指定的表
    /// </summary>
    /// <param name="tableName">表名</param>
    /// <returns>true 存在，false 不存在</returns>
    public bool isTable(string tableName)
    {
        //判断表在数据库中是否存在
        string sqlStr = "show tables";
        try
        {
            DataSet tableds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
            for (int j = 0; j < tableds.Tables[0].Rows.Count; j++)
            {
                // MySQL names the "show tables" column Tables_in_ followed by the database name,
                // so a match is found only when the connected database is netclientdb; any other
                // name makes this column lookup throw, and the catch returns false. The comparison
                // ignores case on both sides.
                if (tableds.Tables[0].Rows[j]["Tables_in_netclientdb"].ToString().ToLower() == tableName.ToLower())
                {
                    return true;
                }
            }

        }
        catch
        {
            // A failed query, a missing column or a null tableName all end here, so false can mean
            // "absent" or "could not check".
            return false;
        }
        return false;
    }
    /// <summary>
    /// 判断表中有没有指定的字段
    /// </summary>
    /// <param name="fieldName">字段名</param>
    /// <param name="tableName">表名</param>
    /// <returns>true 存在，false 不存在</returns>
    public bool isField(string fieldName, string tableName)      //判断
    {
        //判断字段是否存在
        string sqlStr = "describe " + tableName;
        try
        {
            // "describe" on a table that does not exist throws, so a missing table also gives
            // false rather than an error.
            DataSet fieldds = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr);
            for (int j = 0; j < fieldds.Tables[0].Rows.Count; j++)
            {
                // Each "describe" row is one column, and its Field value is the column name; the
                // match ignores case, so "UserName" finds userName.
                if (fieldds.Tables[0].Rows[j]["Field"].ToString().ToLower() == fieldName.ToLower())
                {
                    return true;
                }
            }
        }
        catch
        {
            return false;
        }

        return false;
    }

    #endregion

    #region 创建表
    /// <summary>
    /// 创建管理员表
    /// </summary>
    /// <returns>true 成功，false 失败</returns>
    public bool createAdmins()
    {
        string sqlStr = "create table admins(";
        sqlStr += "adminID Integer not null auto_increment,";
        sqlStr += "adminName varchar(20) not null,";
        sqlStr += "adminPwd varchar(50) not null,";
        sqlStr += "adminEndIP varchar(15) not null default '首次登录',";
        sqlStr += "adminEndTime DateTime,";
        sqlStr += "adminLoginCount Integer not null default 0,";
        sqlStr += "isTest boolean not null default true,";
        // Fails, and returns false, if admins already exists, so callers should check
        // isTable("admins") first.
        sqlStr += "primary key(adminID))";
        try
        {
            lanbedexConnMySqlDB.excuteSqlStr(sqlStr);
            return true;
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// 插入默认管理员
    /// </summary>
    /// <returns>true 成功，false 失败</returns>
    public bool insertAdmins()
    {
        // Only adminName and adminPwd are given; adminEndIP, adminLoginCount and isTest take their
        // column defaults. The stored password is whatever jiajiemi.Encrypt returns for the given
        // key and vector, so login code must compare against the same transform.
        string sqlStr = "insert into admins(adminName,adminPwd) values('admin','" + jiajiemi.Encrypt("admin888",jiajiemi.sKey,jiajiemi.sLV)+ "')";
        try
        {
            lanbedexConnMySqlDB.excuteSqlStr(sqlStr);
            return true;
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// 创建用户信息表
    /// </summary>
    /// <returns>true 成功，false 失败</returns>
    public bool createUsers()
    {
        string sqlStr = "create table users(";
        sqlStr += "userID INTEGER NOT NULL AUTO_INCREMENT,";	//用户编号
        sqlStr += "userName varchar(20) not null,";             //用户名
        sqlStr += "userPwd varchar(50) not null,";     //密码
        sqlStr += "userLevelID INTEGER not null DEFAULT 0,";           //用户级别
        sqlStr += "userUpTime DATETIME not null,";       //升级时间
        sqlStr += "userExpiration DATETIME not null,";       //过期时间
        sqlStr += "userOnLine BOOLEAN not null default false,";     //是否在线
        sqlStr += "userIsLock BOOLEAN not null default false,";     //是否锁定
        sqlStr += "userIsFree BOOLEAN not null default false,";     //是否免费 
        sqlStr += "userUpIP varchar(15) not null,";
        sqlStr += "userEndIP varchar(15) not null default '首次登录',";
        sqlStr += "userEndTime DateTime,";
        sqlStr += "userLoginCount Integer not null default 0,";
        // MySQL column names are case-insensitive, so userid here refers to the userID column
        // declared above.
        sqlStr += "PRIMARY KEY(userid))";
        try
        {
            lanbedexConnMySqlDB.excuteSqlStr(sqlStr);
            return true;
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// 创建级别表
    /// </summary>
    /// <returns>true 成功，false 失败</returns>
    public bool createUserLevels()
    {
        string sqlStr = "create table userLevels(";
        sqlStr += "userLevelID INTEGER NOT NULL,";
        sqlStr += "userLevelName varchar(20) not null,";
        // No primary key is declared, so the table itself does not stop duplicate userLevelID
        // values; running insertUserLevels twice leaves two rows per level.
        sqlStr += "userLevelMoney INTEGER not null default 10)";

        try
        {
            lanbedexConnMySqlDB.excuteSqlStr(sqlStr);
            return true;
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// 插入默认ID组名数据
    /// </summary>
    /// <returns>true 成功 false 失败</returns>
    public bool insertUserLevels()
    {
        int i = 0;
        string sqlStr0 = "insert into userLevels(userLevelID,userLevelName,userLevelMoney) values(0,'免费',0)";
        string sqlStr1 = "insert into userLevels(userLevelID,userLevelName,userLevelMoney) values(1,'一级包月',10)";
        string sqlStr2 = "insert into userLevels(userLevelID,userLevelName,userLevelMoney) values(2,'二级包月',30)";
        string sqlStr3 = "insert into userLevels(userLevelID,userLevelName,userLevelMoney) values(3,'三级包月',50)";
        string sqlStr4 = "insert into userLevels(userLevelID,userLevelName,userLevelMoney) values(4,'四级包月',100)";

        string[] insertStr = new string[] { sqlStr0,sqlStr1,sqlStr2,sqlStr3,sqlStr4};
        // There is no try/catch here: a failing insert throws out of the method instead of
        // returning false, and inserts already run before it stay in the table.
        for (int j = 0; j < 5; j++)
        {
            lanbedexConnMySqlDB.excuteSqlStr(insertStr[j]);
            i++;
        }
        // i is only incremented after a statement runs without throwing, so reaching this line
        // always means i is 5 and the result is true.
        if (i == 5)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 创建IP库表
    /// </summary>
    /// <returns>true 成功，false 失败</returns>
    public bool createIpArea()
    {
        string sqlStr = "create table ipArea(";
        sqlStr += "ipAreaID Integer not null AUTO_INCREMENT,";
        sqlStr += "beginIP varchar(15) not null,";
        sqlStr += "endIP varchar(15) not null,";
        // Each range is stored twice, as dotted text in beginIP/endIP and as bigint in
        // beginIP2/endIP2.
        sqlStr += "beginIP2 bigInt not null,";
        sqlStr += "endIP2 bigInt not null,";
        sqlStr += "type Integer not null,";
        sqlStr += "remarks varchar(1000) not null,";
        sqlStr += "primary key(ipAreaID)";
        sqlStr += ")";
        try
        {
            lanbedexConnMySqlDB.excuteSqlStr(sqlStr);
            return true;
        }
        catch
        {
            return false;
        }
    }
    #endregion

    #region 修改
    /// <summary>
    /// 给表添加字段
    /// </summary>
    public bool alter(string tableName, string fieldName, string type)
    {
        // The three arguments are placed into the SQL as given; for example ("users", "userQQ",
        // "varchar(20)") produces "alter table users add userQQ varchar(20)". Adding a column that
        // already exists throws, and false is returned.
        string sqlStr = string.Format("alter table {0} add {1} {2}", tableName, fieldName, type);
        try
        {
            lanbedexConnMySqlDB.excuteSqlStr(sqlStr);
            return true;
        }
        catch
        {
        }
        return false;
    }
    /// <summary>
    /// 更新字段属性
    /// </summary>
    public bool updateField(string tableName, string fieldName, string type)
    {
        // MODIFY COLUMN replaces the whole column definition, so type must repeat any not null or
        // default clause that should be kept.
        string sqlStr = string.Format("ALTER TABLE {0} modify column {1} {2};", tableName, fieldName, type);
        try
        {
            lanbedexConnMySqlDB.excuteSqlStr(sqlStr);
            return true;
        }
        catch
        {
        }
        return false;
    }

    public bool updateUserLevelFreeValue()
    {
        // Sets the level-0 row's name and price back to the values insertUserLevels writes for it,
        // so userLevels must already exist.
        string sqlStr = string.Format("update userLevels set userLevelName='免费',userLevelMoney=0 where userLevelID=0");
        try
        {
            lanbedexConnMySqlDB.excuteSqlStr(sqlStr);
            return true;
        }
        catch
        {
        }
        return false;
    }
    #endregion
}
