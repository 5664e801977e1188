/*
 * Saves cache-cleaning settings sent in the query string for a logged-in admin and answers with
 * one XML <result><msg> in gbk. All numbers are parsed first; then the cleaninfo table is updated,
 * every cachesite row has isClean cleared, and isClean is set again for each host listed in
 * sitesStr. Each step runs only if the one before changed at least one row, and a failing stage
 * gives its own message. When a host matched, the settings and site names go to the admin log
 * through adminLog; any exception ends in a failure message carrying its text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Runtime.CompilerServices;
using System.Data;
using System.Drawing.Imaging;

public  class submitCleanInfo : System.Web.UI.Page, IRequiresSessionState {
    
    protected void Page_Load(object sender, EventArgs e) {
        String rStr = "<?xml version='1.0' encoding='gbk'?><root>";
        String isAuto = Request.QueryString["isAuto"] ?? "";
        String mininum_restSpace = Request.QueryString["mininum_restSpace"] ?? "";
        String maxnum_deleteSpace = Request.QueryString["maxnum_deleteSpace"] ?? "";
        String daysago_cacheTime = Request.QueryString["daysago_cacheTime"] ?? "";
        String hitCount_lessthan = Request.QueryString["hitCount_lessthan"] ?? "";
        String days_hit0 = Request.QueryString["days_hit0"] ?? "";
        int mini_cacheSpace=0, maxI_deleteSpace=0;
        // These starting values never reach the database: each one a query uses is parsed first,
        // and a parse failure leaves for the catch before any query runs.
        int daysago_cache=10, hitCount_less=3, days_hit=10;
        Boolean isAuto_B = true;
        int eventType = (int)adminLog.eventType.admin;
        String logDes = "";
        
        if(Session["adminLogin"]!=null && Session["adminLogin"].ToString() == "yes" ) //先做安全验证
        {
            try
            {
                // Only "0" selects manual mode; any other value, including a missing one, means
                // automatic mode, which also needs the two space values.
                if(isAuto=="0") 
                {
                    isAuto_B = false;
                }
                if(isAuto_B)
                {
                    // A missing parameter arrives here as "", which Convert.ToInt32 rejects with a
                    // FormatException, so an absent or non-numeric value ends in the catch with
                    // nothing written.
                    mini_cacheSpace = Convert.ToInt32(mininum_restSpace);
                    maxI_deleteSpace = Convert.ToInt32(maxnum_deleteSpace);
                    // Automatic settings are logged as a cache event; manual mode keeps the admin
                    // event type.
                    eventType = (int)adminLog.eventType.cache;
                    logDes += "设置：最小剩余空间" + mininum_restSpace + "GB,最多删除空间" + maxnum_deleteSpace + "GB,";
                }
                else
                {
                    logDes += "设置：";
                }
                daysago_cache = Convert.ToInt32(daysago_cacheTime);
                logDes += "文件缓存时间" + daysago_cacheTime + "天以前,";
                hitCount_less = Convert.ToInt32(hitCount_lessthan);
                logDes += "文件命中次数 小于" + hitCount_lessthan + "次,";
                days_hit = Convert.ToInt32(days_hit0);
                logDes += "文件命中时间" + days_hit0 + "天内没命中,";
                //执行更新操作
                String updateSql = "";
                if(isAuto_B)
                {
                    // The statement has no WHERE, so it sets every cleaninfo row. isAuto_B is
                    // written as True or False, which MySQL reads as its boolean literals, and the
                    // other values are the parsed integers. Manual mode leaves the two space
                    // columns as they were.
                    updateSql = String.Format("update cleaninfo set isAuto={0},miniNum_restSpace={1},maxNum_deleteSpace={2},daysAgo_cacheTime={3},hitCount_lessthan={4},days_hitTime={5}",
                                                isAuto_B, mini_cacheSpace, maxI_deleteSpace, 
                                                daysago_cache, hitCount_less, days_hit );
                }
                else
                {
                    updateSql = String.Format("update cleaninfo set isAuto={0},daysAgo_cacheTime={1},hitCount_lessthan={2},days_hitTime={3}",
                                            isAuto_B, daysago_cache, hitCount_less, days_hit );
                }
                LanbeDexConnMySqlDB xConn = new LanbeDexConnMySqlDB();
                // A count of 0 or less is reported as failure and nothing further runs.
                int affectedRows = xConn.excuteSqlStr(updateSql);
                if(affectedRows>0)
                {
                    logDes +=",";
                    if(affectedRows>0)
                    {
                        //重置同时更新所有的网站配置记录
                        updateSql = "update cachesite set isClean = false";
                        affectedRows=xConn.excuteSqlStr(updateSql);
                        if(affectedRows>0)
                        {   //执行成功，则设置指定的域名更新状态
                            String siteStr = "";
                            siteStr = Request.QueryString["sitesStr"] ?? "";
                            // sitesStr holds hosts joined by '-': "-a.com-b.com" splits into "",
                            // "a.com" and "b.com", and the empty items are skipped below.
                            String[] sites = siteStr.Split('-'); //数组中的第一个值是不存的
                            affectedRows=0;//重置为0
                            logDes +="选择清理的网站：";
                            object xObj = null;
                            for ( int i = 0; i < sites.Length; i++ )
                            {
                                if(sites[i]!="")
                                {
                                    // escapeSqlValue is applied to each host before it is put
                                    // between the quotes of both queries.
                                    updateSql = String.Format("update cachesite set isClean = true where httphost='{0}'",
                                                           escapeSqlValue(sites[i]) );
                                    // A host with no cachesite row adds 0 here.
                                    affectedRows += xConn.excuteSqlStr(updateSql);
                                    //获取网站名称
                                    xObj = xConn.getAValue(
                                            String.Format("select siteName from cacheSite where httphost='{0}'",escapeSqlValue(sites[i]))
                                                );
                                    // When getAValue gives null, no name is added to the log text.
                                    if(xObj !=null)
                                    {
                                        if(i==0)
                                        {
                                            logDes += xObj.ToString();
                                        }
                                        else
                                        {
                                            logDes +="+"+ xObj.ToString();
                                        }
                                    }
                                }
                                
                            }
                            // affectedRows sums the affected rows across the per-site updates. The log
                            // entry is written, and success reported, only when at least one
                            // httphost matched a row.
                            if(affectedRows>0)
                            {
                                //更新操作流量修改日志
                                adminLog xadmLog = new adminLog();
                                // Every update has already run when this is reached; anything
                                // thrown from here, such as a missing adminName in the session,
                                // goes to the catch and is reported as a failure while the changes
                                // stay.
                                xadmLog.insertAdminLog( Session["adminName"].ToString(),
                                                        Request.UserHostAddress,eventType,logDes); //记录修改操作日志
                                rStr += "<result>";
                                rStr += String.Format("<msg>{0}</msg>", "修改成功！");
                                rStr += "</result>";
                            }
                            else
                            {
                                rStr += "<result>";
                                rStr += String.Format("<msg>{0}</msg>", "修改网站信息失败！");
                                rStr += "</result>";
                            }
                        }
                        else
                        {
                            rStr += "<result>";
                            rStr += String.Format("<msg>{0}</msg>", "修改全部网站信息失败！");
                            rStr += "</result>";
                        }
                    }
                    else
                    {   
                        rStr += "<result>";
                        rStr += String.Format("<msg>{0}</msg>", "修改信息失败！");
                        rStr += "</result>";
                    }
                    
                }
                else
                {
                    rStr += "<result>";
                    rStr += String.Format("<msg>{0}</msg>", "修改信息失败！");
                    rStr += "</result>";
                }
                
            }catch(Exception ex)
            {
                rStr += "<result>";
                rStr += String.Format("<msg>{0}</msg>", "修改信息失败：" + ex.Message );
                rStr += "</result>";
            }
            
            
        }else{
            // Without the admin session nothing is read or written.
            rStr += "<result>";
            rStr += String.Format("<msg>{0}</msg>", "登录超时！请安全退出重新登录！");
            rStr += "</result>";
        }
        rStr += "</root>";
        Response.Clear();
        Response.ContentType = "text/xml";
        // Matches the gbk declared at the top of the XML.
        Response.Charset = "gbk"; //设置响应文件使用的关键字
        Response.Write( rStr );
        Response.End();
    }

    /// <summary>
    /// Doubles each backslash and each single quote so the value stays inside a single-quoted MySQL
    /// literal: a'b\c becomes a''b\\c. A null value throws; the callers here pass only items of a
    /// split, which are never null.
    /// </summary>
    private static String escapeSqlValue(String value) {
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
}
