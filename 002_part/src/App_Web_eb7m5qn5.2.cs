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

public  class getMirror_1 : System.Web.UI.Page, IRequiresSessionState {
    
    protected void Page_Load(object sender, EventArgs e) {
        String xmlStr = "<?xml version='1.0' encoding='gb2312'?><root>";
        if( Session["adminLogin"] != null && Session["adminLogin"].ToString()=="yes" ){
            LanbeDexConnMySqlDB xConn = new LanbeDexConnMySqlDB();
            DataSet xDs = null;
            // The window is the last hour up to the time from testTimeStr, and both ends are
            // inclusive.
            DateTime end = Convert.ToDateTime( xConn.testTimeStr );
            DateTime start = end.AddHours(-1);
            String startStr = start.ToString("yyyy-MM-dd HH:mm");
            String nowSql = String.Format("select * from runInfo where runTime<='{0}' and runTime>='{1}' order by runTime asc",end, startStr );
            xDs = xConn.getMySqlDataSet(nowSql); //使用数据集对象将存储操作流量表
            
            
            int recordNum = xDs.Tables[0].Rows.Count; //将获取的记录数存储下来
            
            
            DateTime thisNowTime = end;
            
            double iUp, iLow, iNow;
            iUp=0;iLow=0;iNow=0;
            for( int i = 0; i < recordNum; i++ ){
                thisNowTime = Convert.ToDateTime( xDs.Tables[0].Rows[i]["runTime"].ToString() );
                
                    //开始时间
                if(i==0){
                    xmlStr += "<startDateTime>";
                    xmlStr += String.Format("<year>{0}</year>", thisNowTime.Year.ToString() );
                    xmlStr += String.Format("<month>{0}</month>", thisNowTime.Month.ToString() );
                    xmlStr += String.Format("<day>{0}</day>", thisNowTime.Day.ToString() );
                    xmlStr += String.Format("<hour>{0}</hour>", thisNowTime.Hour.ToString() );
                    xmlStr += String.Format("<second>{0}</second>", thisNowTime.Second.ToString() );
                    xmlStr += "</startDateTime>";
                }

                iUp = Convert.ToDouble(xDs.Tables[0].Rows[i]["flow"].ToString());//原始字节数
                iLow = Convert.ToDouble(xDs.Tables[0].Rows[i]["flow_web"].ToString());
                iNow = Convert.ToDouble(xDs.Tables[0].Rows[i]["flow_video"].ToString());
                        
                xmlStr += "<result>";
                xmlStr += String.Format("<dateTime>{0}</dateTime>", thisNowTime.ToString("yyyy-MM-dd HH:mm"));
                // Dividing raw bytes by 1048576 gives megabytes rounded to two places. For
                // example, 5767168 bytes gives 5.5.
                xmlStr += String.Format("<flow>{0}</flow>", Math.Round(iUp / 1048576,2));
                xmlStr += String.Format("<flow_web>{0}</flow_web>", Math.Round(iLow / 1048576,2));
                xmlStr += String.Format("<flow_video>{0}</flow_video>", Math.Round(iNow / 1048576,2));
                xmlStr += "</result>";
                
            }
        }
        xmlStr += "</root>";
        // Clear removes anything already buffered so the reply is only the XML. End stops further
        // page output after the write.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312"; //设置响应文件使用的关键字
        Response.Write( xmlStr );
        Response.End();
    }
}

public  class getDiskInfo : System.Web.UI.Page, IRequiresSessionState {
    
    protected void Page_Load(object sender, EventArgs e) {
    }
}

public  class videoCache : System.Web.UI.MasterPage {
    
    protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    
    protected void Page_Load(object sender, EventArgs e) {
        // Pages without the admin session get a script that shows a timeout message and goes back
        // to the login page. The page content is still rendered after the script.
        if(Session["adminLogin"]!=null && Session["adminLogin"].ToString() == "yes") //先做安全验证
        {
            String serverInfo = "";
            this.ViewState.Add("serverInfo", serverInfo);
        }
        else
        {
            this.Response.Write("<script>alert('操作超时!请重新登录！');location.replace('default.aspx','_self');</script>");
        }
    }
}

public  class getRun_date : System.Web.UI.Page, IRequiresSessionState {
    
    protected void Page_Load(object sender, EventArgs e) {
        //默认为日出入展示最近24个小时
        String searcDate = Request.QueryString["searchDate"] ?? "";
        String xmlStr = "<?xml version='1.0' encoding='gb2312'?><root>";
        if( Session["adminLogin"] != null && Session["adminLogin"].ToString()=="yes" ){
            LanbeDexConnMySqlDB xConn = new LanbeDexConnMySqlDB();
            DataSet xDs = null;
            DateTime end = Convert.ToDateTime( xConn.testTimeStr );
            //默认开始时间为23小时以前
            DateTime start = end.AddHours(-23);
            if(searcDate != ""){
                start = Convert.ToDateTime( searcDate );
                end = start.AddDays(1);
            }
            // The start is cut to the hour. With the 23-hour default, the current hour plus the 23
            // before it make up 24 hourly buckets. With searchDate, the window is that day's 24
            // hours and the end is excluded.
            String startStr = start.ToString("yyyy-MM-dd HH");
            //1.执行全部流量的查询
            String nowSql = String.Format("select flow_up,flow_down,runtime from runInfo where runtime<'{0}' and runtime>='{1}' order by runtime asc",
                                            end, startStr );
            xDs = xConn.getMySqlDataSet(nowSql); //使用数据集对象将存储操作流量表
            
            
            int recordNum = xDs.Tables[0].Rows.Count; //将获取的记录数存储下来
            
            long[] accumulateUpHour = new long[24];
            long[] accumulateDownHour = new long[24];
            
            DateTime thisNowTime = end;
            int hourI = 0;
            
            long up, down;
            up = 0;down=0;
            String lastTimeStr = "";
            // The rows must arrive sorted by time, as the query orders them. A bucket is flushed
            // only when the hour text changes, so out-of-order rows would split one hour into
            // several buckets.
            for( int i = 0; i < recordNum; i++ ){
            
                    
                thisNowTime = Convert.ToDateTime( xDs.Tables[0].Rows[i]["runtime"].ToString() );
                up = Convert.ToInt64( xDs.Tables[0].Rows[i]["flow_up"].ToString() );
                down = Convert.ToInt64( xDs.Tables[0].Rows[i]["flow_down"].ToString() );
                
                // The hour key is seeded from the first row so that row does not trigger a flush
                // of an empty bucket.
                if(i ==0) lastTimeStr = thisNowTime.ToString("yyyy-MM-dd HH");

                //判断截止小时时间
                if(lastTimeStr != thisNowTime.ToString("yyyy-MM-dd HH"))
                {
                
                    xmlStr += "<result2>";
                    xmlStr += String.Format("<dateTime>{0}</dateTime>", lastTimeStr );
                    xmlStr += String.Format("<alls_hour_up>{0}</alls_hour_up>", accumulateUpHour[hourI].ToString() );
                    xmlStr += String.Format("<alls_hour_down>{0}</alls_hour_down>", accumulateDownHour[hourI].ToString() );
                    xmlStr += "</result2>";
                    
                    
                    
                    
                    
                    hourI ++; //往后推
                    lastTimeStr = thisNowTime.ToString("yyyy-MM-dd HH");
                }
                // The current row is added after any flush, so it counts toward its own hour and
                // not the one just emitted.
                accumulateUpHour[hourI] = accumulateUpHour[hourI] + up;
                accumulateDownHour[hourI] = accumulateDownHour[hourI] + down;
                //判断是否到最后一个记录
                if(i == recordNum-1 ){
                //结束时间
                xmlStr += "<result2>";
                xmlStr += String.Format("<dateTime>{0}</dateTime>", lastTimeStr );
                xmlStr += String.Format("<alls_hour_up>{0}</alls_hour_up>", accumulateUpHour[hourI].ToString() );
                xmlStr += String.Format("<alls_hour_down>{0}</alls_hour_down>", accumulateDownHour[hourI].ToString() );
                xmlStr += "</result2>";
                }
                
                xmlStr += "<result>";
                xmlStr += String.Format("<dateTime>{0}</dateTime>", thisNowTime.ToString("yyyy-MM-dd HH:mm"));
                // Per-row values are sent as raw counts, with no unit conversion, unlike the
                // per-minute mirror page.
                xmlStr += String.Format("<up>{0}</up>", up.ToString() );
                xmlStr += String.Format("<down>{0}</down>", down.ToString() );
                xmlStr += "</result>";
                
                if(i==0){
                    //开始时间
                    xmlStr += "<result3>";
                    xmlStr += String.Format("<dtStar_year>{0}</dtStar_year>", thisNowTime.Year );
                    xmlStr += String.Format("<dtStar_month>{0}</dtStar_month>", thisNowTime.Month );
                    xmlStr += String.Format("<dtStar_day>{0}</dtStar_day>", thisNowTime.Day );
                    xmlStr += String.Format("<dtStar_hour>{0}</dtStar_hour>", thisNowTime.Hour );
                    xmlStr += String.Format("<dtStar_minute>{0}</dtStar_minute>", thisNowTime.Minute );
                    xmlStr += "</result3>";
                }
                
            }
        }
        xmlStr += "</root>";
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312"; //设置响应文件使用的关键字
        Response.Write( xmlStr );
        Response.End();
    }
}

public  class getCache_24 : System.Web.UI.Page, IRequiresSessionState {
    protected void Page_Load(object sender, EventArgs e) {
        //默认为日出入展示最近24个小时
        String xmlStr = "<?xml version='1.0' encoding='gb2312'?><root>";
        if( Session["adminLogin"] != null && Session["adminLogin"].ToString()=="yes" ){
            LanbeDexConnMySqlDB xConn = new LanbeDexConnMySqlDB();
            DataSet xDs = null;
            DateTime end = Convert.ToDateTime( xConn.testTimeStr );
            DateTime start = end.AddHours(-23);
            String startStr = start.ToString("yyyy-MM-dd HH");
            // Rows are grouped by hour text. cacheTime comes from one row inside each group, but
            // only its hour is shown, so the choice of row does not change the output.
            String nowSql = String.Format("select count(*) as cacheCount,cacheTime from cachechildmovie where cacheTime<='{0}' and cacheTime>='{1}' group by DATE_FORMAT(cacheTime,'%Y-%m-%d %H') order by cacheTime asc",
                                            end, startStr );
            xDs = xConn.getMySqlDataSet(nowSql);
            
            
            int recordNum = xDs.Tables[0].Rows.Count; //将获取的记录数存储下来
            
            
            DateTime thisNowTime = end;
            
            for( int i = 0; i < recordNum; i++ ){
                thisNowTime = Convert.ToDateTime( xDs.Tables[0].Rows[i]["cacheTime"].ToString() );
                
                    //开始时间
                if(i==0){
                    xmlStr += "<startDateTime>";
                    xmlStr += String.Format("<year>{0}</year>", thisNowTime.Year.ToString() );
                    xmlStr += String.Format("<month>{0}</month>", thisNowTime.Month.ToString() );
                    xmlStr += String.Format("<day>{0}</day>", thisNowTime.Day.ToString() );
                    xmlStr += String.Format("<hour>{0}</hour>", thisNowTime.Hour.ToString() );
                    xmlStr += "</startDateTime>";
                }

                xmlStr += "<result>";
                // The hour format matches the grouping key, so each result is one hour's count of
                // cached files.
                xmlStr += String.Format("<dateTime>{0}</dateTime>", thisNowTime.ToString("yyyy-MM-dd HH"));
                xmlStr += String.Format("<dtCount>{0}</dtCount>", xDs.Tables[0].Rows[i]["cacheCount"].ToString() );
                xmlStr += "</result>";
            }
        }
        xmlStr += "</root>";
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312"; //设置响应文件使用的关键字
        Response.Write( xmlStr );
        Response.End();
    }
}

public  class submitCleanInfo : System.Web.UI.Page, IRequiresSessionState {
    
    protected void Page_Load(object sender, EventArgs e) {
        // The declared encoding must match Response.Charset below, or the Chinese messages will be
        // misread by the client.
        String rStr = "<?xml version='1.0' encoding='gbk'?><root>";
        String isAuto = Request.QueryString["isAuto"] ?? "";
        String mininum_restSpace = Request.QueryString["mininum_restSpace"] ?? "";
        String maxnum_deleteSpace = Request.QueryString["maxnum_deleteSpace"] ?? "";
        String daysago_cacheTime = Request.QueryString["daysago_cacheTime"] ?? "";
        String hitCount_lessthan = Request.QueryString["hitCount_lessthan"] ?? "";
        String days_hit0 = Request.QueryString["days_hit0"] ?? "";
        int mini_cacheSpace=0, maxI_deleteSpace=0;
        // These defaults are overwritten before use whenever parsing succeeds. They only remain if
        // an exception stops the method before the update.
        int daysago_cache=10, hitCount_less=3, days_hit=10;
        Boolean isAuto_B = true;
        int eventType = (int)adminLog.eventType.admin;
        String logDes = "";
        
        if(Session["adminLogin"]!=null && Session["adminLogin"].ToString() == "yes" ) //先做安全验证
        {
            try
            {
                // Only the exact value "0" selects manual mode. A missing or any other value keeps
                // automatic mode.
                if(isAuto=="0") 
                {
                    isAuto_B = false;
                }
                // The space limits are parsed and saved only in automatic mode. In manual mode the
                // stored space values are left untouched by the update below.
                if(isAuto_B)
                {
                    // Convert.ToInt32 throws on an empty or non-numeric value. The catch below
                    // turns that into a failure message, and nothing is written because the update
                    // has not run yet.
                    mini_cacheSpace = Convert.ToInt32(mininum_restSpace);
                    maxI_deleteSpace = Convert.ToInt32(maxnum_deleteSpace);
                    // Automatic-mode changes are logged under the cache event type. Manual-mode
                    // changes keep the admin type set above.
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
                    // String.Format renders the Boolean as True or False, which MySQL accepts as
                    // boolean literals in the update. The update has no where clause, so it writes
                    // every row of cleaninfo.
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
                int rint = xConn.excuteSqlStr(updateSql);
                // Zero affected rows means nothing was written, so the site flags are not touched.
                if(rint>0)
                {
                    logDes +=",";
                    if(rint>0)
                    {
                        //重置同时更新所有的网站配置记录
                        updateSql = "update cachesite set isClean = false";
                        rint=xConn.excuteSqlStr(updateSql);
                        if(rint>0)
                        {   //执行成功，则设置指定的域名更新状态
                            String siteStr = "";
                            siteStr = Request.QueryString["sitesStr"] ?? "";
                            // Splitting "-a.com-b.com" gives "", "a.com" and "b.com". The empty
                            // entries, including the leading one, are skipped by the check below,
                            // so an empty or missing sitesStr marks no site.
                            String[] sites = siteStr.Split('-'); //数组中的第一个值是不存的
                            rint=0;//重置为0
                            logDes +="选择清理的网站：";
                            object xObj = null;
                            for ( int i = 0; i < sites.Length; i++ )
                            {
                                if(sites[i]!="")
                                {
                                    updateSql = String.Format("update cachesite set isClean = true where httphost='{0}'",
                                                           escapeSqlValue(sites[i]) );
                                    rint += xConn.excuteSqlStr(updateSql);
                                    //获取网站名称
                                    xObj = xConn.getAValue(
                                            String.Format("select siteName from cacheSite where httphost='{0}'",escapeSqlValue(sites[i]))
                                                );
                                    if(xObj !=null)
                                    {
                                        // The separator depends on the array index, not on whether
                                        // a name was already added. Because the first entry is
                                        // normally empty, the first real name usually gets a
                                        // leading "+".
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
                            // rint sums the affected rows across the per-site updates. The log
                            // entry is written, and success reported, only when at least one
                            // httphost matched a row.
                            if(rint>0)
                            {
                                //更新操作流量修改日志
                                adminLog xadmLog = new adminLog();
                                // Session["adminName"] is read without a check. If it is missing,
                                // the exception is caught below and reported as a failure message,
                                // after the updates have already been applied.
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
            rStr += "<result>";
            rStr += String.Format("<msg>{0}</msg>", "登录超时！请安全退出重新登录！");
            rStr += "</result>";
        }
        rStr += "</root>";
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gbk"; //设置响应文件使用的关键字
        Response.Write( rStr );
        Response.End();
    }

    /// <summary>
    /// Backslash is doubled because MySQL treats it as an escape inside quoted literals. The quote
    /// is doubled to stay inside the literal. For example, a'b\c becomes a''b\\c.
    /// </summary>
    private static String escapeSqlValue(String value) {
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
}

public  class getHit_date : System.Web.UI.Page, IRequiresSessionState {
    
    protected void Page_Load(object sender, EventArgs e) {
        String searcDate = Request.QueryString["searchDate"] ?? "";
        String xmlStr = "<?xml version='1.0' encoding='gbk'?><root>"; 
        if( Session["adminLogin"] != null && Session["adminLogin"].ToString()=="yes" ){
            DataSet xDs = null;
            LanbeDexConnMySqlDB xConn = new LanbeDexConnMySqlDB();
            DateTime end = Convert.ToDateTime( xConn.testTimeStr );
            //开始时间为1970年1月1日
            DateTime start = Convert.ToDateTime("1970-1-1");
            if(searcDate != ""){
                start = Convert.ToDateTime( searcDate );
                end = start.AddDays(1);
            }
            //获取目标命中率分析
            String nowSql = ""; //统计总文件数，计算总文件的命中数，计算总文件的平均命中数
            nowSql = String.Format("select count(*) as all_files,sum(hitCount) as all_hit,max(hitCount) as all_hit_highest,avg(hitCount) as all_hit_avg from cachechildmovie where cacheTime<'{0}' and cacheTime>='{1}'",
                                    end.ToString(), start.ToString()
                                    );
            xDs = xConn.getMySqlDataSet( nowSql );
            xmlStr += "<all>";
            // With no rows in the window, count gives 0 while sum, max and avg give NULL. These
            // are written as empty text.
            xmlStr += String.Format("<all_files>{0}</all_files>", xDs.Tables[0].Rows[0]["all_files"].ToString());
            xmlStr += String.Format("<all_hit>{0}</all_hit>", xDs.Tables[0].Rows[0]["all_hit"].ToString());
            xmlStr += String.Format("<all_hit_highest>{0}</all_hit_highest>", xDs.Tables[0].Rows[0]["all_hit_highest"].ToString());
            xmlStr += String.Format("<all_hit_avg>{0}</all_hit_avg>", xDs.Tables[0].Rows[0]["all_hit_avg"].ToString());
            xmlStr += "</all>";
            
            
            //按照站点去统计该站点的总命中数，计算文件的平均命中数
            int recordCount = 0; //站点个数
            // Files are matched to sites by the last two dot-separated labels of srvhost. For
            // example, v1.cdn.example.com becomes example.com, which must equal httphost. Files
            // whose host does not match any site are left out of the per-site figures.
            nowSql = String.Format("select avg(fi.hitCount) as cacheSite_hit_avg,cs.siteName from cachechildmovie as fi,cacheSite as cs where SUBSTRING_INDEX(fi.srvhost,'.',-2)=cs.httphost and fi.cacheTime<'{0}' and fi.cacheTime>='{1}' group by SUBSTRING_INDEX(fi.srvhost,'.',-2) order by cacheSite_hit_avg desc",
                                    end.ToString(), start.ToString()
                                    );
            xDs = xConn.getMySqlDataSet( nowSql );
            recordCount = xDs.Tables[0].Rows.Count;
            for( int i = 0; i < recordCount; i++){
                xmlStr += "<cacheSites_hit_avg>";
                xmlStr += String.Format("<cacheSite>{0}</cacheSite>", xDs.Tables[0].Rows[i]["siteName"].ToString() );
                xmlStr += String.Format("<cacheSite_hit_avg>{0}</cacheSite_hit_avg>", xDs.Tables[0].Rows[i]["cacheSite_hit_avg"].ToString() );
                xmlStr += "</cacheSites_hit_avg>";
            }
            
            //命中0次、1～5次、6～10次、11～20次、20次以上
            String[] nowSqlArr = {String.Format("select count(*) from cachechildmovie where hitCount=0 and cacheTime<'{0}' and cacheTime>='{1}'",
                                                end.ToString(), start.ToString() 
                                                ), 
                                  String.Format("select count(*) from cachechildmovie where hitCount>0 and hitCount<6 and cacheTime<'{0}' and cacheTime>='{1}'",
                                                end.ToString(), start.ToString() 
                                                ),
                                  String.Format("select count(*) from cachechildmovie where hitCount>5 and hitCount<11 and cacheTime<'{0}' and cacheTime>='{1}'",
                                                end.ToString(), start.ToString() 
                                                ),
                                  String.Format("select count(*) from cachechildmovie where hitCount>10 and hitCount<21 and cacheTime<'{0}' and cacheTime>='{1}'",
                                                end.ToString(), start.ToString() 
                                                ),
                                  String.Format("select count(*) from cachechildmovie where hitCount>20 and cacheTime<'{0}' and cacheTime>='{1}'",
                                                end.ToString(), start.ToString() 
                                                )
                                };
            for( int i = 0; i < nowSqlArr.Length; i++)
            {                                    
                xmlStr += "<file_hit>";
                // Each query returns one count row, so getAValue yields a number even when no file
                // falls in the range.
                xmlStr += String.Format( "<files>{0}</files>", xConn.getAValue(nowSqlArr[i]).ToString() );
                xmlStr += "</file_hit>";
            }
            //按照站点统计命中的次数
            nowSql = String.Format("select sum(fi.hitCount) as webSite_hit_sum,cs.siteName from cachechildmovie as fi,cacheSite as cs where SUBSTRING_INDEX(fi.srvhost,'.',-2)=cs.httphost and fi.cacheTime<'{0}' and fi.cacheTime>='{1}' group by SUBSTRING_INDEX(fi.srvhost,'.',-2)",
                                    end.ToString(), start.ToString()
                                    );
            xDs = xConn.getMySqlDataSet( nowSql );
            recordCount = xDs.Tables[0].Rows.Count;
            for( int i = 0; i < recordCount; i++){
                xmlStr += "<webSites_hit_sum>";
                xmlStr += String.Format("<webSite>{0}</webSite>", xDs.Tables[0].Rows[i]["siteName"].ToString() );
                xmlStr += String.Format("<webSite_hit_sum>{0}</webSite_hit_sum>", xDs.Tables[0].Rows[i]["webSite_hit_sum"].ToString() );
                xmlStr += "</webSites_hit_sum>";
            }
            //按照站点统计缓存的文件数
            nowSql = String.Format("select count(*) as webSite_file_sum,cs.siteName from cachechildmovie as fi,cacheSite as cs where SUBSTRING_INDEX(fi.srvhost,'.',-2)=cs.httphost and fi.cacheTime<'{0}' and fi.cacheTime>='{1}' group by SUBSTRING_INDEX(fi.srvhost,'.',-2)",
                                    end.ToString(), start.ToString()
                                    );
            xDs = xConn.getMySqlDataSet( nowSql );
            recordCount = xDs.Tables[0].Rows.Count;
            for( int i = 0; i < recordCount; i++){
                xmlStr += "<webSites_file_sum>";
                xmlStr += String.Format("<webSite>{0}</webSite>", xDs.Tables[0].Rows[i]["siteName"].ToString() );
                xmlStr += String.Format("<webSite_file_sum>{0}</webSite_file_sum>", xDs.Tables[0].Rows[i]["webSite_file_sum"].ToString() );
                xmlStr += "</webSites_file_sum>";
            } 
            //按照站点统计缓存文件的大小
            nowSql = String.Format("select sum(filesize) as webSite_file_size,cs.siteName from cachechildmovie as fi,cacheSite as cs where SUBSTRING_INDEX(fi.srvhost,'.',-2)=cs.httphost and fi.cacheTime<'{0}' and fi.cacheTime>='{1}' group by SUBSTRING_INDEX(fi.srvhost,'.',-2)",
                                    end.ToString(), start.ToString()
                                    );
            xDs = xConn.getMySqlDataSet( nowSql );
            recordCount = xDs.Tables[0].Rows.Count;
            for( int i = 0; i < recordCount; i++){
                xmlStr += "<webSites_file_size>";
                xmlStr += String.Format("<webSite>{0}</webSite>", xDs.Tables[0].Rows[i]["siteName"].ToString() );
                xmlStr += String.Format("<webSite_file_size>{0}</webSite_file_size>", xDs.Tables[0].Rows[i]["webSite_file_size"].ToString() );
                xmlStr += "</webSites_file_size>";
            } 
        }
        xmlStr += "</root>";
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gbk"; //设置响应文件使用的关键字
        Response.Write( xmlStr );
        Response.End();
    }
}

public  class getCompare_date : System.Web.UI.Page, IRequiresSessionState {
    
    protected void Page_Load(object sender, EventArgs e) {
        //默认为日出入展示最近24个小时
        String searcDate = Request.QueryString["searchDate"] ?? "";
        String xmlStr = "<?xml version='1.0' encoding='gb2312'?><root>";
        if( Session["adminLogin"] != null && Session["adminLogin"].ToString()=="yes" ){
            LanbeDexConnMySqlDB xConn = new LanbeDexConnMySqlDB();
            DataSet xDs = null;
            DateTime end = Convert.ToDateTime( xConn.testTimeStr );
            //默认开始时间为23小时以前
            DateTime start = end.AddHours(-23);
            if(searcDate != ""){
                start = Convert.ToDateTime( searcDate );
                end = start.AddDays(1);
            }
            String startStr = start.ToString("yyyy-MM-dd HH");
            //执行流量的查询
            String nowSql = String.Format("select flow_up,flow_down,runTime from runInfo where runTime<'{0}' and runTime>='{1}' order by runTime asc",
                                            end, startStr );
            
            //定义24小时的各类型数组
            long[] accumulateUpHour = new long[24];
            long[] accumulateDownHour = new long[24];
            DateTime thisNowTime = end;
            String lastTimeStr = "";
            
            
            //每小时的时刻循环过程
            xDs = xConn.getMySqlDataSet(nowSql); //使用数据集对象将存储操作流量表
            int recordNum = xDs.Tables[0].Rows.Count; //将获取的记录数存储下来
            long up, down;
            up = 0;down=0;
            int hourI = 0;
            for( int i = 0; i < recordNum; i++ ){
                thisNowTime = Convert.ToDateTime( xDs.Tables[0].Rows[i]["runTime"].ToString() );
                up = Convert.ToInt64( xDs.Tables[0].Rows[i]["flow_up"].ToString() );
                down = Convert.ToInt64( xDs.Tables[0].Rows[i]["flow_down"].ToString() );
                // The first row both seeds the hour key and emits the start time. This has to
                // happen before the hour comparison below, or the first row would flush an empty
                // bucket.
                if(i ==0)
                {
                    lastTimeStr = thisNowTime.ToString("yyyy-MM-dd HH");
                    //开始时间
                    xmlStr += "<result3>";
                    xmlStr += String.Format("<dtStar_year>{0}</dtStar_year>", thisNowTime.Year );
                    xmlStr += String.Format("<dtStar_month>{0}</dtStar_month>", thisNowTime.Month );
                    xmlStr += String.Format("<dtStar_day>{0}</dtStar_day>", thisNowTime.Day );
                    xmlStr += String.Format("<dtStar_hour>{0}</dtStar_hour>", thisNowTime.Hour );
                    xmlStr += String.Format("<dtStar_minute>{0}</dtStar_minute>", thisNowTime.Minute );
                    xmlStr += "</result3>";
                }
                
                //判断截止小时时间
                if(lastTimeStr != thisNowTime.ToString("yyyy-MM-dd HH"))
                {
                    xmlStr += "<result2>";
                    xmlStr += String.Format("<dateTime>{0}</dateTime>", lastTimeStr );
                    xmlStr += String.Format("<videos_hour>{0}</videos_hour>", accumulateDownHour[hourI].ToString() );
                    xmlStr += "</result2>";
                    xmlStr += "<result>";
                    xmlStr += String.Format("<dateTime>{0}</dateTime>", lastTimeStr );
                    xmlStr += String.Format("<alls_hour>{0}</alls_hour>", accumulateUpHour[hourI].ToString() );
                    xmlStr += "</result>";
                    
                    hourI ++; //往后推
                    lastTimeStr = thisNowTime.ToString("yyyy-MM-dd HH");
                }
                accumulateUpHour[hourI] = accumulateUpHour[hourI] + up;
                accumulateDownHour[hourI] = accumulateDownHour[hourI] + down;
                //判断是否到最后一个记录
                if(i == recordNum-1 ){
                    //结束时间
                    xmlStr += "<result2>";
                    xmlStr += String.Format("<dateTime>{0}</dateTime>", lastTimeStr );
                    xmlStr += String.Format("<videos_hour>{0}</videos_hour>", accumulateDownHour[hourI].ToString() );
                    xmlStr += "</result2>";
                    xmlStr += "<result>";
                    xmlStr += String.Format("<dateTime>{0}</dateTime>", lastTimeStr );
                    xmlStr += String.Format("<alls_hour>{0}</alls_hour>", accumulateUpHour[hourI].ToString() );
                    xmlStr += "</result>";
                }
            }
        }
        xmlStr += "</root>";
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312"; //设置响应文件使用的关键字
        Response.Write( xmlStr );
        Response.End();
    }
}

public  class getMirror_num : System.Web.UI.Page, IRequiresSessionState {
    
    protected void Page_Load(object sender, EventArgs e) {
        //默认为日出入展示最近24个小时
        String searcDate = Request.QueryString["searchDate"] ?? "";
        String xmlStr = "<?xml version='1.0' encoding='gb2312'?><root>";
        if( Session["adminLogin"] != null && Session["adminLogin"].ToString()=="yes" ){
            LanbeDexConnMySqlDB xConn = new LanbeDexConnMySqlDB();
            DataSet xDs = null;
            DateTime end = Convert.ToDateTime( xConn.testTimeStr );
            //默认开始时间为23小时以前
            DateTime start = end.AddHours(-23);
            if(searcDate != ""){
                start = Convert.ToDateTime( searcDate );
                end = start.AddDays(1);
            }
            String startStr = start.ToString("yyyy-MM-dd HH");
            //1.执行全部流量的查询
            String nowSql = String.Format("select flow,flow_web,flow_video,mirrorTime from mirrorInfo where mirrorTime<'{0}' and mirrorTime>='{1}' order by mirrorTime asc",
                                            end, startStr );
            xDs = xConn.getMySqlDataSet(nowSql); //使用数据集对象将存储操作流量表
            
            
            int recordNum = xDs.Tables[0].Rows.Count; //将获取的记录数存储下来
            
            long[] accumulateFlow_hour = new long[24];
            
            DateTime thisNowTime = end;
            int hourI = 0;
            
            long flow_web, flow_video, flow;
            flow_web=0;flow_video=0;flow=0;
            String lastTimeStr = "";
            for( int i = 0; i < recordNum; i++ ){
            
                    
                thisNowTime = Convert.ToDateTime( xDs.Tables[0].Rows[i]["mirrorTime"].ToString() );
                flow_web = Convert.ToInt64( xDs.Tables[0].Rows[i]["flow_web"].ToString() ); //获取web的流量
                flow_video = Convert.ToInt64( xDs.Tables[0].Rows[i]["flow_video"].ToString() ); //获取视频的流量
                flow = Convert.ToInt64( xDs.Tables[0].Rows[i]["flow"].ToString() );
                
                if(i ==0) lastTimeStr = thisNowTime.ToString("yyyy-MM-dd HH");

                //判断截止小时时间
                if(lastTimeStr != thisNowTime.ToString("yyyy-MM-dd HH"))
                {
                
                    xmlStr += "<result2>";
                    xmlStr += String.Format("<dateTime>{0}</dateTime>", lastTimeStr );
                    xmlStr += String.Format("<alls_hour>{0}</alls_hour>", accumulateFlow_hour[hourI].ToString() );
                    xmlStr += "</result2>";
                    
                    
                    
                    
                    
                    hourI ++; //往后推
                    lastTimeStr = thisNowTime.ToString("yyyy-MM-dd HH");
                }
                // The sum is added after any flush, so the row counts toward its own hour.
                accumulateFlow_hour[hourI] = accumulateFlow_hour[hourI] + flow;
                //判断是否到最后一个记录
                if(i == recordNum-1 ){
                //结束时间
                xmlStr += "<result2>";
                xmlStr += String.Format("<dateTime>{0}</dateTime>", lastTimeStr );
                xmlStr += String.Format("<alls_hour>{0}</alls_hour>", accumulateFlow_hour[hourI].ToString() );
                xmlStr += "</result2>";
                }
                
                xmlStr += "<result>";
                xmlStr += String.Format("<dateTime>{0}</dateTime>", thisNowTime.ToString("yyyy-MM-dd HH:mm"));
                xmlStr += String.Format("<flow_web>{0}</flow_web>", flow_web.ToString() );
                xmlStr += String.Format("<flow_video>{0}</flow_video>", flow_video.ToString() );
                xmlStr += String.Format("<flow>{0}</flow>", flow.ToString() );
                xmlStr += "</result>";
                
                if(i==0){
                    //开始时间
                    xmlStr += "<result3>";
                    xmlStr += String.Format("<dtStar_year>{0}</dtStar_year>", thisNowTime.Year );
                    xmlStr += String.Format("<dtStar_month>{0}</dtStar_month>", thisNowTime.Month );
                    xmlStr += String.Format("<dtStar_day>{0}</dtStar_day>", thisNowTime.Day );
                    xmlStr += String.Format("<dtStar_hour>{0}</dtStar_hour>", thisNowTime.Hour );
                    xmlStr += String.Format("<dtStar_minute>{0}</dtStar_minute>", thisNowTime.Minute );
                    xmlStr += "</result3>";
                }
                
            }
        }
        xmlStr += "</root>";
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312"; //设置响应文件使用的关键字
        Response.Write( xmlStr );
        Response.End();
    }
}
