/*
 * Answers an admin's request with an XML report of upload and download flow read from the runInfo
 * table, and without an adminLogin session value of "yes" the reply is an empty root. The window
 * is the 23 hours before the connection object's testTimeStr, or the day starting at searchDate
 * when one is given. Rows come back in runtime order and are grouped by their "yyyy-MM-dd HH"
 * text. Each row gives a <result>, each hour group gives a <result2> with its summed flow, and the
 * first row also gives a <result3> with its time split into parts.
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

public  class getRun_date : System.Web.UI.Page, IRequiresSessionState {
    
    protected void Page_Load(object sender, EventArgs e) {
        //默认为日出入展示最近24个小时
        String searcDate = Request.QueryString["searchDate"] ?? "";
        // The declared gb2312 encoding matches the Charset set on the response below.
        String xmlStr = "<?xml version='1.0' encoding='gb2312'?><root>";
        if( Session["adminLogin"] != null && Session["adminLogin"].ToString()=="yes" ){
            LanbeDexConnMySqlDB xConn = new LanbeDexConnMySqlDB();
            DataSet xDs = null;
            DateTime end = Convert.ToDateTime( xConn.testTimeStr );
            //默认开始时间为23小时以前
            DateTime start = end.AddHours(-23);
            // searchDate replaces the default window with the 24 hours from that time; text
            // Convert.ToDateTime cannot parse throws here, and nothing in this method catches it.
            if(searcDate != ""){
                start = Convert.ToDateTime( searcDate );
                end = start.AddDays(1);
            }
            // Only the hour is kept, so the window opens at the start of that hour: an end of
            // 14:20 gives a start of 15:20 the day before and a lower bound of that day's hour 15.
            String startStr = start.ToString("yyyy-MM-dd HH");
            //1.执行全部流量的查询
            String nowSql = String.Format("select flow_up,flow_down,runtime from runInfo where runtime<'{0}' and runtime>='{1}' order by runtime asc",
                                            end, startStr );
            xDs = xConn.getMySqlDataSet(nowSql); //使用数据集对象将存储操作流量表
            
            
            // With no rows the loop never runs and the reply is just the empty root, with no
            // <result3>.
            int recordNum = xDs.Tables[0].Rows.Count; //将获取的记录数存储下来
            
            // One slot per hour group, filled in order; hourI moves on only when a row's hour text
            // differs from the last, so an hour with no rows takes no slot.
            long[] accumulateUpHour = new long[24];
            long[] accumulateDownHour = new long[24];
            
            DateTime thisNowTime = end;
            int hourI = 0;
            
            long up, down;
            up = 0;down=0;
            String lastTimeStr = "";
            for( int i = 0; i < recordNum; i++ ){
            
                    
                thisNowTime = Convert.ToDateTime( xDs.Tables[0].Rows[i]["runtime"].ToString() );
                up = Convert.ToInt64( xDs.Tables[0].Rows[i]["flow_up"].ToString() );
                down = Convert.ToInt64( xDs.Tables[0].Rows[i]["flow_down"].ToString() );
                
                // Seeding lastTimeStr from the first row keeps the hour check below from writing
                // an empty group before any row is added.
                if(i ==0) lastTimeStr = thisNowTime.ToString("yyyy-MM-dd HH");

                //判断截止小时时间
                if(lastTimeStr != thisNowTime.ToString("yyyy-MM-dd HH"))
                {
                
                    // The previous hour's total is written before this row goes into the next
                    // slot. Example: rows at 10:05, 10:35 and 11:10 make a 10 group of the first
                    // two, written when the 11:10 row arrives.
                    xmlStr += "<result2>";
                    xmlStr += String.Format("<dateTime>{0}</dateTime>", lastTimeStr );
                    xmlStr += String.Format("<alls_hour_up>{0}</alls_hour_up>", accumulateUpHour[hourI].ToString() );
                    xmlStr += String.Format("<alls_hour_down>{0}</alls_hour_down>", accumulateDownHour[hourI].ToString() );
                    xmlStr += "</result2>";
                    
                    
                    
                    
                    
                    hourI ++; //往后推
                    lastTimeStr = thisNowTime.ToString("yyyy-MM-dd HH");
                }
                accumulateUpHour[hourI] = accumulateUpHour[hourI] + up;
                accumulateDownHour[hourI] = accumulateDownHour[hourI] + down;
                //判断是否到最后一个记录
                if(i == recordNum-1 ){
                //结束时间
                xmlStr += "<result2>";
                // The last row writes its own hour's total, which no later hour change would do,
                // ahead of that row's <result>; in the example above the 11 group holds only the
                // 11:10 row.
                xmlStr += String.Format("<dateTime>{0}</dateTime>", lastTimeStr );
                xmlStr += String.Format("<alls_hour_up>{0}</alls_hour_up>", accumulateUpHour[hourI].ToString() );
                xmlStr += String.Format("<alls_hour_down>{0}</alls_hour_down>", accumulateDownHour[hourI].ToString() );
                xmlStr += "</result2>";
                }
                
                // Every row is also reported on its own with minute precision.
                xmlStr += "<result>";
                xmlStr += String.Format("<dateTime>{0}</dateTime>", thisNowTime.ToString("yyyy-MM-dd HH:mm"));
                xmlStr += String.Format("<up>{0}</up>", up.ToString() );
                xmlStr += String.Format("<down>{0}</down>", down.ToString() );
                xmlStr += "</result>";
                
                // Only the first row, the earliest, fills <result3>.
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
        // Anything already buffered is cleared so the reply is only this XML, and Response.End
        // stops the rest of the page from running.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312"; //设置响应文件使用的关键字
        Response.Write( xmlStr );
        Response.End();
    }
}
