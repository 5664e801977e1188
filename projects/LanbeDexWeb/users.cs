/*
 * Reads and writes the users table. It counts users, renders a paged, sortable and filterable
 * admin table as HTML, checks an address against stored IP ranges, sets online flags, checks
 * expiry and restores a login from a cookie. Queries are built as strings, and caller strings pass
 * through escapeSql first. The IP checks turn a dotted address into the number from
 * WebHelper.returnBigIP and look for an iparea row whose beginIP2 and endIP2 contain it. A
 * successful cookie check fills the session keys that WebHelper.isUser reads.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
public class users
{
    /// <summary>
    /// Instance connection helper used by getPageHTML; the static methods and usersCount use
    /// lanbedexConnMySqlDB_.
    /// </summary>
    LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
    public users()
    {
    }
    //统计用户数
    public int usersCount(int userShows)
    {
        string sqlStr = "select count(*) as usersCount from users";
        int usersCount = 0;
        // Any failure, including an empty result, leaves the count at 0.
        try
        {
            DataSet ds = new DataSet();
            ds = lanbedexConnMySqlDB_.getMySqlDataSet(sqlStr);
            int.TryParse( ds.Tables[0].Rows[0][0].ToString(), out usersCount);
        }
        catch { }
        
        return usersCount;
    }
    
    //分页按条件获取数据
    public string getPageHTML(int pageIndex, int userShows, int userLevelID,string searchStr,int sortID,out int usersCount)
    {
        StringBuilder sb = new StringBuilder();
        int UsersCountTemp=0;
        sb.Append("<table cellpadding=\"5px\" border=\"1px\" cellspacing=\"0\" bordercolor=\"#BED1E5\">") ;
        sb.Append("<thead><tr class=\"tablibg\">") ;
        sb.Append("<td><input id=\"chkboxAll\" name=\"chkboxAll\" type=\"checkbox\" class=\"chk\" onclick=\"checkAll('chkboxAll','chkbox')\" /></td>") ;
        try
        {
            // Example: pageIndex 3 with userShows 10 gives offset 20, so the later "limit 20,10"
            // returns matching rows 21 to 30.
            int beginID = (pageIndex - 1) * userShows;
            StringBuilder sqlStr = new StringBuilder();
            sqlStr.Append("select u.*,ul.userLevelName from users as u,userLevels as ul" );
            sqlStr.Append(" where u.userLevelID = ul.userLevelID");
            // A non-empty search ignores userLevelID. Without a search, only values 0 to 4 filter
            // by level, and any other value lists all levels.
            if (searchStr == "")
            {
                if (userLevelID > -1 && userLevelID < 5)
                {
                    sqlStr.AppendFormat(" and u.userLevelID={0}", userLevelID);
                }
            }
            else
            {
                sqlStr.AppendFormat(" and u.userName like '%{0}%'", escapeSql(searchStr));
            }

            #region 排序select

            // Each sortID adds a descending ORDER BY and its header row. Values 0 to 4 mark the
            // sorted column with a red arrow and 5 to 7 do not. A value outside 0 to 7 adds
            // neither, leaving only the checkbox and 操作 header cells.
            if (sortID == 0)
            {
                sqlStr.Append(" order by u.userID desc");
                sb.Append("<td>ID<font color='red'>↓</font></td><td>用户名</td><td>级别</td><td>注册时间</td><td>最后登录</td><td>到期时间</td><td>在线</td><td>锁定</td><td>免费</td>");   
            }
            else if (sortID == 1)
            {
                sqlStr.Append(" order by u.userLevelID desc");
                sb.Append("<td>ID</td><td>用户名</td><td>级别<font color='red'>↓</font></td><td>注册时间</td><td>最后登录</td><td>到期时间</td><td>在线</td><td>锁定</td><td>免费</td>");   
            }
            else if (sortID == 2)
            {
                sqlStr.Append(" order by u.userUpTime desc");
                sb.Append("<td>ID</td><td>用户名</td><td>级别</td><td>注册时间<font color='red'>↓</font></td><td>最后登录</td><td>到期时间</td><td>在线</td><td>锁定</td><td>免费</td>");   
            }
            else if (sortID == 3)
            {
                sqlStr.Append(" order by u.userEndTime desc");
                sb.Append("<td>ID</td><td>用户名</td><td>级别</td><td>注册时间</td><td>最后登录<font color='red'>↓</font></td><td>到期时间</td><td>在线</td><td>锁定</td><td>免费</td>");
            }
            else if (sortID == 4)
            {
                sqlStr.Append(" order by u.userExpiration desc");
                sb.Append("<td>ID</td><td>用户名</td><td>级别</td><td>注册时间</td><td>最后登录</td><td>到期时间<font color='red'>↓</font></td><td>在线</td><td>锁定</td><td>免费</td>");
            }
            else if (sortID == 5)
            {
                sqlStr.Append(" order by u.userOnLine desc");
                sb.Append("<td>ID</td><td>用户名</td><td>级别</td><td>注册时间</td><td>最后登录</td><td>到期时间</td><td>在线</td><td>锁定</td><td>免费</td>");
            }
            else if (sortID == 6)
            {
                sqlStr.Append(" order by u.userIsLock desc");
                sb.Append("<td>ID</td><td>用户名</td><td>级别</td><td>注册时间</td><td>最后登录</td><td>到期时间</td><td>在线</td><td>锁定</td><td>免费</td>");
            }
            else if (sortID == 7)
            {
                sqlStr.Append(" order by u.userIsFree desc");
                sb.Append("<td>ID</td><td>用户名</td><td>级别</td><td>注册时间</td><td>最后登录</td><td>到期时间</td><td>在线</td><td>锁定</td><td>免费</td>");
            }
            #endregion

            sb.Append("<td>操作</td></tr></thead><tbody id=\"users\">"); 

            DataSet dsTemp = new DataSet();
            dsTemp = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr.ToString());
            // The total comes from running the full query before the limit is added and counting
            // its rows, so usersCount is the number of matches, not the page size.
            int.TryParse(dsTemp.Tables[0].Rows.Count.ToString(), out UsersCountTemp);

            // The limit is appended to the same builder, so the page query keeps the filter and
            // order used for the count.
            sqlStr.AppendFormat(" limit {0},{1}",beginID,userShows);
            dsTemp = lanbedexConnMySqlDB.getMySqlDataSet(sqlStr.ToString());
            bool isFree = false;
            for (int i = 0; i < dsTemp.Tables[0].Rows.Count; i++)
            {
                sb.Append("<tr>");
                sb.Append("<td><input class=\"chk\" name=\"chkbox\" value=\"" + dsTemp.Tables[0].Rows[i]["userID"].ToString() + "\" type=\"checkbox\" /></td>");
                sb.Append("<td>" + dsTemp.Tables[0].Rows[i]["userID"].ToString() + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dsTemp.Tables[0].Rows[i]["userName"].ToString()) + "</td>");
                sb.Append("<td>" + dsTemp.Tables[0].Rows[i]["userLevelName"].ToString() + "</td>");
                sb.Append("<td>" + dsTemp.Tables[0].Rows[i]["userUpTime"].ToString() + "</td>");
                sb.Append("<td>" + dsTemp.Tables[0].Rows[i]["userEndTime"].ToString() + "</td>");
                sb.Append("<td>" + dsTemp.Tables[0].Rows[i]["userExpiration"].ToString() + "</td>");
                if (Convert.ToBoolean(dsTemp.Tables[0].Rows[i]["userOnLine"]))
                {
                    sb.Append("<td><font color='blue'>√</font></td>");
                }
                else { sb.Append("<td>×</td>"); }
                if (Convert.ToBoolean(dsTemp.Tables[0].Rows[i]["userIsLock"]))
                {
                    sb.Append("<td><font color='red'>√</font></td>");
                }
                else { sb.Append("<td>×</td>"); }
                isFree = Convert.ToBoolean(dsTemp.Tables[0].Rows[i]["userIsFree"]);
                if (isFree)
                {
                    sb.Append("<td><font color='green'>√</font></td>");
                }
                else { sb.Append("<td>×</td>"); }
                // The search text is URL-encoded and then escaped for a JavaScript string, because
                // it sits inside a quoted ops() argument in an onclick attribute. The links carry
                // the page, level, sort and search along with the user ID.
                sb.Append("<td><a href='#' onclick=\"javascript:ops('userEdit.aspx?userID=" + dsTemp.Tables[0].Rows[i]["userID"].ToString() + "&pageIndex=" + pageIndex + "&userLevelID=" + userLevelID + "&sortID=" + sortID + "&searchStr=" + HttpUtility.JavaScriptStringEncode(HttpContext.Current.Server.UrlEncode(searchStr)) + "','255','400')\">编辑</a>，");
                sb.Append("<a href='#' onclick=\"javascript:ops('userDelete.aspx?delID=" + dsTemp.Tables[0].Rows[i]["userID"].ToString() + "&pageIndex=" + pageIndex + "&userLevelID=" + userLevelID + "&sortID=" + sortID + "&searchStr=" + HttpUtility.JavaScriptStringEncode(HttpContext.Current.Server.UrlEncode(searchStr)) + "','110','230')\">删除</a></td>");
                sb.Append("</tr>");
                }
            if (dsTemp.Tables[0].Rows.Count == 0)
            {
                // colspan 11 covers the checkbox, the nine data columns and the operation column.
                sb.Append("<tr><td colspan=\"11\">该页没有数据了！点击其他页数继续！</td></tr>");
            }


        }
        catch { }

        // Also runs after a caught failure, so the caller always gets closed markup; usersCount
        // then holds whatever total was read before the failure, or 0.
        sb.Append("</tbody></table>"); 
	    
        usersCount = UsersCountTemp;
        return sb.ToString();
    }
    //万能判断IP
    public static Boolean isLimitIP(String ip)
    {
        // Returns true, meaning blocked, when no type=1 range contains the address, and false when
        // one does; a string without exactly four dot-separated parts returns false. A non-numeric
        // part makes Convert.ToInt32 throw. An out-of-range octet makes returnBigIP return "", on
        // which Convert.ToInt64 throws. Neither exception is caught here.
        Boolean isLimit = false;
        String[] ips = ip.Split('.');
        if (ips.Length == 4)
        {
            Int64 ipInt64 = Convert.ToInt64( WebHelper.returnBigIP(Convert.ToInt32(ips[0]), Convert.ToInt32(ips[1]), Convert.ToInt32(ips[2]), Convert.ToInt32(ips[3])));
            String sqlStr = string.Format("select ipAreaID from iparea where beginIP2<={0} and {1}<=endIP2 and type=1", ipInt64,ipInt64);
            DataSet ds = new DataSet();
            ds = lanbedexConnMySqlDB_.getMySqlDataSet(sqlStr);
            if (ds.Tables[0].Rows.Count > 0)
            {
                isLimit = false;//允许
            }
            else { isLimit = true; ;//禁止
            }
        }
        return isLimit;
    }
    //万能判断免费IP
    public static Boolean isFree(String ip)
    {
        // Works in the opposite sense to isLimitIP: it returns true when some type=2 range
        // contains the address, and false otherwise or when the string lacks four parts; the same
        // conversion exceptions apply.
        Boolean isLimit = false;
        String[] ips = ip.Split('.');
        if (ips.Length == 4)
        {
            Int64 ipInt64 = Convert.ToInt64(WebHelper.returnBigIP(Convert.ToInt32(ips[0]), Convert.ToInt32(ips[1]), Convert.ToInt32(ips[2]), Convert.ToInt32(ips[3])));
            String sqlStr = string.Format("select ipAreaID from iparea where beginIP2<={0} and {1}<=endIP2 and type=2", ipInt64,ipInt64);
            DataSet ds = new DataSet();
            ds = lanbedexConnMySqlDB_.getMySqlDataSet(sqlStr);
            if (ds.Tables[0].Rows.Count > 0)
            {
                isLimit = true;//允许
            }
            else
            {
                isLimit = false; ;//禁止
            }
        }
        return isLimit;
    }
    //更改数据库在线状态
    public static void updateUserOnLine(Boolean b,int userID)
    {
        // The bool formats as "True" or "False", which MySQL accepts as boolean literals; errors
        // are swallowed, so a failed update goes unreported.
        string strSql = string.Format("update users set userOnLine = {0} where userID={1}", b, userID);
        try
        {
            lanbedexConnMySqlDB_.excuteSqlStr(strSql);
        }
        catch { }
    }
    public static void updateUserOnLine(Boolean b, string userIDs)
    {
        // Sets every user offline first, so userIDs must list every user who should end up with
        // flag b, as checkOnLineInDB passes it.
        string strSql = "update users set userOnLine=false";
        try
        {
            lanbedexConnMySqlDB_.excuteSqlStr(strSql);
        }
        catch { }
        string[] userIDArray = userIDs.Split(',');
        // An empty list skips the second update and leaves everyone offline.
        if (userIDs != "" && userIDs != null && userIDArray.Length > 0)
        {
            StringBuilder strSqlNew = new StringBuilder();
            strSqlNew.AppendFormat("update users set userOnLine={0} where", b);

            // Example: "12,34," gives "where userID='12' or userID='34'"; the empty piece after
            // the last comma is skipped.
            strSqlNew.AppendFormat(" userID='{0}'", escapeSql(userIDArray[0].ToString()));
            for (int i = 1; i < userIDArray.Length; i++)
            {
                if (userIDArray[i].ToString() != "")
                {
                    strSqlNew.AppendFormat(" or userID='{0}'", escapeSql(userIDArray[i].ToString()));
                }
            }
                try
                {
                    lanbedexConnMySqlDB_.excuteSqlStr(strSqlNew.ToString());
                }
                catch { }
           
        }
    }

    public static Boolean isExpiration(string userID)
    {
        // Returns false when the user exists, is unlocked and is either free or expires after now.
        // It returns true otherwise, including when the query fails.
        Boolean isOK = true;
        // DateTime.Now goes into the query as text in the current culture's format.
        string sqlStr = string.Format("select userId from users where userID='{0}' and (userExpiration>'{1}' or userIsFree = true) and userIsLock=false",escapeSql(userID),DateTime.Now);
        DataSet ds = new DataSet();
        try
        {
          ds =  lanbedexConnMySqlDB_.getMySqlDataSet(sqlStr);
            if (ds.Tables[0].Rows.Count > 0)
            {
                isOK = false;//没有过期（未到期或免费会员
            }
        }
        catch
        {
            
        }
        return isOK;
    }
    //检查 是否有合法cookie并自动登录
    public static Boolean isUserWithCookie(string userName,string userInfo)
    {
        // Restores a login only when a user with this name has not expired and userInfo equals
        // jiajiemi.Encrypt of the name followed by the stored password; only the first matching
        // row is used.
        string sqlStr = string.Format("select * from users where userName='{0}' and userExpiration>='{1}'", escapeSql(userName),DateTime.Now);
        DataSet ds = new DataSet();
        ds = lanbedexConnMySqlDB_.getMySqlDataSet(sqlStr);
        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            string pwd=ds.Tables[0].Rows[0]["userPwd"].ToString();
            if (userInfo == jiajiemi.Encrypt(userName + pwd, jiajiemi.sKey, jiajiemi.sLV))
            {

                System.Web.HttpContext.Current.Session["userID"] =ds.Tables[0].Rows[0]["userID"].ToString();
                System.Web.HttpContext.Current.Session["userName"] = ds.Tables[0].Rows[0]["userName"].ToString();
                System.Web.HttpContext.Current.Session["userLevelID"] = ds.Tables[0].Rows[0]["userLevelID"].ToString();
                if (Convert.ToBoolean(ds.Tables[0].Rows[0]["userIsFree"]))
                {
                    System.Web.HttpContext.Current.Session["userIsFree"] = "1";
                }
                else
                {
                    System.Web.HttpContext.Current.Session["userIsFree"] = "0";
                }

                // Setting "userLogin" to "yes" is what WebHelper.isUser checks.
                System.Web.HttpContext.Current.Session["userLogin"] = "yes";
                return true;
            }
        }
        return false;
    }
    //转义SQL字符串中的特殊字符
    private static string escapeSql(string value)
    {
        // Null becomes "" so callers can format the result straight into a query.
        if (value == null)
        {
            return "";
        }
        return MySql.Data.MySqlClient.MySqlHelper.EscapeString(value);
    }
    /// <summary>
    /// Shared static helper; usersCount reaches it from an instance method too.
    /// </summary>
    private static LanbeDexConnMySqlDB lanbedexConnMySqlDB_ = new LanbeDexConnMySqlDB();

    //用户每页显示数
    public static int userShows = 10;
}
