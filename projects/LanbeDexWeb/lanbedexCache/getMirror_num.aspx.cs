/*
 * Produces gb2312 XML of mirrorInfo traffic for an admin session, over the 24 hours ending at
 * testTimeStr or over the day named by searchDate. Every row is echoed in a result element with
 * its minute-level time and its flow, flow_web and flow_video values. The flow value alone is also
 * summed per hour into result2 elements. result3 carries the first row's start time and is written
 * after that row's result.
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
            
            // hourI advances only when a row from a new hour appears, so empty hours take no slot
            // and a one-day window uses at most 24 slots.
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
                
                    // The previous hour's total is written before the current row is added. For
                    // example, with flows of 5 at 10:05, 7 at 10:35 and 3 at 11:10, the 11:10 row
                    // first writes hour 10 with 12.
                    xmlStr += "<result2>";
                    xmlStr += String.Format("<dateTime>{0}</dateTime>", lastTimeStr );
                    xmlStr += String.Format("<alls_hour>{0}</alls_hour>", accumulateFlow_hour[hourI].ToString() );
                    xmlStr += "</result2>";
                    
                    
                    
                    
                    
                    hourI ++; //往后推
                    lastTimeStr = thisNowTime.ToString("yyyy-MM-dd HH");
                }
                // Only flow is added into the hourly sum; flow_web and flow_video appear only in
                // the per-row elements.
                accumulateFlow_hour[hourI] = accumulateFlow_hour[hourI] + flow;
                //判断是否到最后一个记录
                if(i == recordNum-1 ){
                //结束时间
                xmlStr += "<result2>";
                // The final row writes out its own hour because no later hour change will. With
                // the rows above this writes hour 11 with 3, and it comes before that row's own
                // result element.
                xmlStr += String.Format("<dateTime>{0}</dateTime>", lastTimeStr );
                xmlStr += String.Format("<alls_hour>{0}</alls_hour>", accumulateFlow_hour[hourI].ToString() );
                xmlStr += "</result2>";
                }
                
                xmlStr += "<result>";
                // Per-row times keep the minutes, unlike the hour keys used in result2.
                xmlStr += String.Format("<dateTime>{0}</dateTime>", thisNowTime.ToString("yyyy-MM-dd HH:mm"));
                xmlStr += String.Format("<flow_web>{0}</flow_web>", flow_web.ToString() );
                xmlStr += String.Format("<flow_video>{0}</flow_video>", flow_video.ToString() );
                xmlStr += String.Format("<flow>{0}</flow>", flow.ToString() );
                xmlStr += "</result>";
                
                // On the first row, result3 comes after that row's result rather than before it.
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
        // Without an admin session, the reply is just an empty root element.
        xmlStr += "</root>";
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312"; //设置响应文件使用的关键字
        Response.Write( xmlStr );
        Response.End();
    }
}
