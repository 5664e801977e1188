/*
 * Returns gb2312 XML with the number of cachechildmovie rows cached in each hour of the last 24
 * hours, but only for a session whose adminLogin value is "yes"; any other request gets an empty
 * root element. The window ends at the connection object's testTimeStr. SQL groups the rows by
 * hour, and each group becomes one result element, preceded once by the first group's year, month,
 * day and hour.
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

public  class getCache_24 : System.Web.UI.Page, IRequiresSessionState {
    protected void Page_Load(object sender, EventArgs e) {
        //默认为日出入展示最近24个小时
        String xmlStr = "<?xml version='1.0' encoding='gb2312'?><root>";
        if( Session["adminLogin"] != null && Session["adminLogin"].ToString()=="yes" ){
            LanbeDexConnMySqlDB xConn = new LanbeDexConnMySqlDB();
            DataSet xDs = null;
            DateTime end = Convert.ToDateTime( xConn.testTimeStr );
            // startStr keeps only the date and hour of the start; for example, an end of 15:40
            // gives a start of 16:40 the previous day and a startStr ending in 16.
            DateTime start = end.AddHours(-23);
            String startStr = start.ToString("yyyy-MM-dd HH");
            String nowSql = String.Format("select count(*) as cacheCount,cacheTime from cachechildmovie where cacheTime<='{0}' and cacheTime>='{1}' group by DATE_FORMAT(cacheTime,'%Y-%m-%d %H') order by cacheTime asc",
                                            end, startStr );
            xDs = xConn.getMySqlDataSet(nowSql);
            
            
            // Hours with no cached rows return no group, so they are left out of the output rather
            // than shown as zero.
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
                xmlStr += String.Format("<dateTime>{0}</dateTime>", thisNowTime.ToString("yyyy-MM-dd HH"));
                xmlStr += String.Format("<dtCount>{0}</dtCount>", xDs.Tables[0].Rows[i]["cacheCount"].ToString() );
                xmlStr += "</result>";
            }
        }
        xmlStr += "</root>";
        // Clear drops any buffered page output so that only the XML is sent, and End stops the
        // request after writing it.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312"; //设置响应文件使用的关键字
        Response.Write( xmlStr );
        Response.End();
    }
}
