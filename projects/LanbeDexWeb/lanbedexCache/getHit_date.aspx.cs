/*
 * Builds gbk XML of cache hit statistics from cachechildmovie for an admin session: overall
 * totals, average hits per site, a five-band count of files by hit count, and per-site hit sums,
 * file counts and file sizes. Every query uses the same window, which is either everything cached
 * before testTimeStr or the single day named by searchDate. Sites are matched by joining the last
 * two dot-separated labels of srvhost to cacheSite.httphost. Each section adds its own element
 * type to the one root, in a fixed order.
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

public  class getHit_date : System.Web.UI.Page, IRequiresSessionState {
    
    protected void Page_Load(object sender, EventArgs e) {
        String searcDate = Request.QueryString["searchDate"] ?? "";
        // The encoding named in this declaration and the Charset set at the end are both gbk, and
        // they must match for non-ASCII site names to decode.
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
            // An aggregate query without grouping returns exactly one row even when no files
            // match, so Rows[0] exists. In that case count is 0, while sum, max and avg are NULL
            // and are written as empty text.
            nowSql = String.Format("select count(*) as all_files,sum(hitCount) as all_hit,max(hitCount) as all_hit_highest,avg(hitCount) as all_hit_avg from cachechildmovie where cacheTime<'{0}' and cacheTime>='{1}'",
                                    end.ToString(), start.ToString()
                                    );
            xDs = xConn.getMySqlDataSet( nowSql );
            xmlStr += "<all>";
            xmlStr += String.Format("<all_files>{0}</all_files>", xDs.Tables[0].Rows[0]["all_files"].ToString());
            xmlStr += String.Format("<all_hit>{0}</all_hit>", xDs.Tables[0].Rows[0]["all_hit"].ToString());
            xmlStr += String.Format("<all_hit_highest>{0}</all_hit_highest>", xDs.Tables[0].Rows[0]["all_hit_highest"].ToString());
            xmlStr += String.Format("<all_hit_avg>{0}</all_hit_avg>", xDs.Tables[0].Rows[0]["all_hit_avg"].ToString());
            xmlStr += "</all>";
            
            
            //按照站点去统计该站点的总命中数，计算文件的平均命中数
            int recordCount = 0; //站点个数
            // SUBSTRING_INDEX with -2 keeps the text after the second-to-last dot, so a srvhost of
            // a.b.c becomes b.c. The inner join drops hosts that have no matching cacheSite row,
            // and sites are listed by average hits, highest first.
            nowSql = String.Format("select avg(fi.hitCount) as cacheSite_hit_avg,cs.siteName from cachechildmovie as fi,cacheSite as cs where SUBSTRING_INDEX(fi.srvhost,'.',-2)=cs.httphost and fi.cacheTime<'{0}' and fi.cacheTime>='{1}' group by SUBSTRING_INDEX(fi.srvhost,'.',-2) order by cacheSite_hit_avg desc",
                                    end.ToString(), start.ToString()
                                    );
            xDs = xConn.getMySqlDataSet( nowSql );
            recordCount = xDs.Tables[0].Rows.Count;
            // Each site gets one cacheSites_hit_avg element pairing its siteName with its average.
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
            // The five counts are written as unlabeled file_hit elements, so readers rely on their
            // order: 0 hits, 1 to 5, 6 to 10, 11 to 20, and over 20. The bands do not overlap and
            // together cover every non-negative hitCount; for example, a file with 7 hits falls
            // only in the third band.
            for( int i = 0; i < nowSqlArr.Length; i++)
            {                                    
                xmlStr += "<file_hit>";
                // Each band's count comes back as a single value from getAValue and is written as
                // text.
                xmlStr += String.Format( "<files>{0}</files>", xConn.getAValue(nowSqlArr[i]).ToString() );
                xmlStr += "</file_hit>";
            }
            //按照站点统计命中的次数
            nowSql = String.Format("select sum(fi.hitCount) as webSite_hit_sum,cs.siteName from cachechildmovie as fi,cacheSite as cs where SUBSTRING_INDEX(fi.srvhost,'.',-2)=cs.httphost and fi.cacheTime<'{0}' and fi.cacheTime>='{1}' group by SUBSTRING_INDEX(fi.srvhost,'.',-2)",
                                    end.ToString(), start.ToString()
                                    );
            // The per-site sum, count and size sections repeat the same join and grouping but with
            // no ORDER BY, so their site order is whatever MySQL returns and need not match the
            // order of the average section.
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
        // A non-admin request gets just the empty root, because every query sits inside the
        // session check.
        xmlStr += "</root>";
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gbk"; //设置响应文件使用的关键字
        Response.Write( xmlStr );
        // End finishes the request after the XML, so no page markup is added after it.
        Response.End();
    }
}
