/*
 * Serves gb2312 XML of runInfo upload and download traffic summed per hour, for an admin session
 * only. The window is the 24 hours ending at testTimeStr, or the whole day named by the searchDate
 * query value. Rows are read in time order and added into accumulateUpHour and accumulateDownHour.
 * Each time the hour changes, the finished hour is written out, and the last row writes the final
 * hour. Download sums go into result2 as videos_hour, upload sums into result as alls_hour, and
 * result3 carries the first row's start time down to the minute.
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
            // A searchDate replaces the default window with that day: start is its midnight and
            // end is one day later, and end itself is excluded by runTime<end.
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
            // lastTimeStr holds the hour being summed and hourI holds its slot. A slot advances
            // only when a row from a new hour appears, so hours without rows take no slot and
            // produce no element, and a 24-hour window needs at most 24 slots.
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
                    // The previous hour is written out before the current row is added, so each
                    // row counts in its own hour. For example, rows at 10:05 (up 5), 10:35 (up 7)
                    // and 11:10 (up 3) write hour 10 with 12 when the 11:10 row arrives.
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
                // Adds the row into the slot for its hour, which is the new slot if the hour just
                // changed.
                accumulateUpHour[hourI] = accumulateUpHour[hourI] + up;
                accumulateDownHour[hourI] = accumulateDownHour[hourI] + down;
                //判断是否到最后一个记录
                if(i == recordNum-1 ){
                    //结束时间
                    xmlStr += "<result2>";
                    // The last row has no later hour change to flush it, so its hour is written
                    // here; in the example above this writes hour 11 with 3. With no rows at all,
                    // nothing is written.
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
