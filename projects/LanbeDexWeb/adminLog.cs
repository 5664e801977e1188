using System;
using MySql.Data.MySqlClient;

/// <summary>
/// adminLog 缓存管理的操作日志（表adminLog）
/// runType：0登录 1管理 2缓存 3修改密码 4重启 5关机 6删除日志 7网卡 8磁盘 9站点
/// </summary>
public class adminLog
{
    public enum eventType
    {
        admin = 1,
        cache = 2
    }

    public adminLog()
    {
    }

    public int insertAdminLog(string adminName, string ip, int runType, string runInfo)
    {
        return MySqlHelper.ExecuteNonQuery(connDB.connstr, "insert into adminLog(adminName,runIP,runType,runInfo,runTime) values(@adminName,@runIP,@runType,@runInfo,now())",
            new MySqlParameter("@adminName", adminName), new MySqlParameter("@runIP", ip), new MySqlParameter("@runType", runType), new MySqlParameter("@runInfo", runInfo));
    }
}
