/*
 * Serves an XML traffic report from the runInfo table for the hour ending at the connection's
 * testTimeStr, but only to sessions whose adminLogin value is "yes". Page_Load reads the rows in
 * time order. It writes the first row's time as startDateTime and each row as a result element,
 * with its three flow columns converted from bytes to megabytes. It then sends the string as
 * gb2312 text/xml. Other sessions, or an hour with no rows, get an empty root element.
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

/// <summary>
/// IRequiresSessionState gives the page the session state that the adminLogin check reads.
/// </summary>
public  class getMirror_1 : System.Web.UI.Page, IRequiresSessionState {
    
    protected void Page_Load(object sender, EventArgs e) {
        String xmlStr = "<?xml version='1.0' encoding='gb2312'?><root>";
        if( Session["adminLogin"] != null && Session["adminLogin"].ToString()=="yes" ){
            LanbeDexConnMySqlDB xConn = new LanbeDexConnMySqlDB();
            DataSet xDs = null;
            // The window ends at testTimeStr, not the server clock, and reaches back one hour; for
            // example, an end of 10:30 gives a start of "09:30".
            DateTime end = Convert.ToDateTime( xConn.testTimeStr );
            DateTime start = end.AddHours(-1);
            String startStr = start.ToString("yyyy-MM-dd HH:mm");
            // Both bounds are inclusive, and the ascending order makes row 0 the earliest, which
            // the i==0 block relies on.
            String nowSql = String.Format("select * from runInfo where runTime<='{0}' and runTime>='{1}' order by runTime asc",end, startStr );
            xDs = xConn.getMySqlDataSet(nowSql); //使用数据集对象将存储操作流量表
            
            
            int recordNum = xDs.Tables[0].Rows.Count; //将获取的记录数存储下来
            
            
            DateTime thisNowTime = end;
            
            double flow, flowWeb, flowVideo;
            flow=0;flowWeb=0;flowVideo=0;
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

                flow = Convert.ToDouble(xDs.Tables[0].Rows[i]["flow"].ToString());//原始字节数
                flowWeb = Convert.ToDouble(xDs.Tables[0].Rows[i]["flow_web"].ToString());
                flowVideo = Convert.ToDouble(xDs.Tables[0].Rows[i]["flow_video"].ToString());
                        
                xmlStr += "<result>";
                xmlStr += String.Format("<dateTime>{0}</dateTime>", thisNowTime.ToString("yyyy-MM-dd HH:mm"));
                // 1048576 is 1024*1024, so 1572864 bytes becomes 1.5.
                xmlStr += String.Format("<flow>{0}</flow>", Math.Round(flow / 1048576,2));
                xmlStr += String.Format("<flow_web>{0}</flow_web>", Math.Round(flowWeb / 1048576,2));
                xmlStr += String.Format("<flow_video>{0}</flow_video>", Math.Round(flowVideo / 1048576,2));
                xmlStr += "</result>";
                
            }
        }
        // The closing tag is added on every path, so even a refused request gets a complete root
        // element.
        xmlStr += "</root>";
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312"; //设置响应文件使用的关键字
        Response.Write( xmlStr );
        // Response.End stops the rest of the page output, so only the XML is sent.
        Response.End();
    }
}
