/*
 * Builds the episode playlist for one movie. It picks an ordering query from movieClassID and from
 * whether every PartNumber is numeric, loads the childmovie rows, and turns each SavePath into a
 * URL. Paths with a colon map to drive-letter URLs on the requested host; other paths go through
 * jiajiemi.Decrypt and point at the listen port from getNgInfo. The entries are joined into
 * ViewState["BLTUrls"], and then the movie's hit counters are raised.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class BLTLB : System.Web.UI.Page
{    
    protected void Page_Load(object sender, EventArgs e)
    {
        int listenPort = 0;
        // Backslashes and single quotes are doubled because the ID is placed inside quoted SQL
        // literals; a missing movieID becomes an empty string.
        string serverStrIn = (Request.QueryString["movieID"] ?? "").Replace("\\", "\\\\").Replace("'", "''");        
        string cMID =Request.QueryString["movieClassID"] ?? "";
        LanbeDexConnMySqlDB xjConnDB = new LanbeDexConnMySqlDB();
        string keyStr = xjConnDB.getNgInfo();

        // Response.End ends the request here, so no query runs without a streaming configuration.
        if (keyStr == "")
        {
            Response.Write("服务器配置有问题，请正确配置流媒体服务器！");
            Response.End();
        }

        // If the listen value is missing or not a number, listenPort stays at 0.
        int.TryParse(xjConnDB.getKeyValue(keyStr,"listen"),out listenPort);

        string ascStrord = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", serverStrIn);    ////中文格式也能正常按升序排列，符要在前，再是数字，最后是中文
        string descStord = string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", serverStrIn);
        string descStord_dianShi =string.Format("select * from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) desc", serverStrIn);//动漫加了
        
        
        
        
        // The bare PartNumber in WHERE keeps only rows whose value converts to a nonzero number,
        // and PartNumber+0 sorts them numerically, so 10 follows 9.
        string numberStord = string.Format("select * from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", serverStrIn);
        string numberStrAll = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' order by Convert(Replace(PartNumber,' ','') using gbk) asc", serverStrIn);
        string numberInStr = string.Format("select count(PartNumber) as allCount from childmovie where MovieID='{0}' and PartNumber order by PartNumber+0 asc", serverStrIn);                
        string serverStr;

        if (cMID == "13")// "1"为电影，"13"为动漫 动漫的顺序弄成电视风格
        {            
            serverStr = descStord_dianShi;
        }
        else
        {
            // The two counts are compared as strings: 12 numeric parts out of 12 selects numeric
            // order, while 11 of 12 falls back to the GBK text order.
            string numberIn = xjConnDB.getAValue(numberInStr).ToString();
            string numberAll = xjConnDB.getAValue(numberStrAll).ToString();
            if (numberIn == numberAll)//如果part值有值并且是数字，按照数字顺序排
            {
                serverStr = numberStord;
            }
            else
            {
                serverStr = descStord;
            }
        }
        

        System.Data.DataSet ds = xjConnDB.getMySqlDataSet(serverStr);
        
        string urlsTemp = "";
        string strTemp = "";
        string pathTemp = "";
        string movieNameTemp = "";
        string partNTemp = "";       
        string urlAppend = "";
        string siteName = "";
        string movieID = "";
        string rnValue = "";


        Uri uriRquest = HttpContext.Current.Request.Url;
        siteName = uriRquest.ToString();        
        if (siteName != null && siteName != "" && siteName.Contains("http://"))
        {
            siteName = siteName.Substring(7);
            siteName = siteName.Remove(siteName.IndexOf("/"));
        }       
        else
        {
            Response.Redirect("Default.aspx");
            return;
        }

        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            pathTemp = ds.Tables[0].Rows[i]["SavePath"].ToString();////存电影的硬盘标志，判断读取哪个配置文件
            partNTemp = ds.Tables[0].Rows[i]["PartNumber"].ToString().Trim();////把文本都去空格，保证一致
            if (pathTemp.Contains(":"))
            {
                strTemp = pathTemp.Substring(0, 1);
                movieNameTemp = pathTemp.Remove(pathTemp.LastIndexOf("\\"));
                movieNameTemp = movieNameTemp.Substring(movieNameTemp.LastIndexOf("\\") + 1);
                urlAppend = pathTemp.Substring(3);
                urlAppend = urlAppend.Replace("\\", "/");
                urlAppend = "http://" + siteName + "/" + strTemp + "/" + urlAppend;

                if (urlAppend.Contains(" "))
                {
                    urlAppend = urlAppend.Replace(" ", "%20");
                }
            }
            else
            {
                // siteName is rewritten on each such row, so its old port is stripped first;
                // otherwise a second row would get host:port:port.
                if (siteName.Contains(":"))
                {
                    siteName = siteName.Remove(siteName.IndexOf(":"));
                }

                siteName = siteName + ":" + listenPort.ToString();

                movieID = ds.Tables[0].Rows[i]["ChildMovieID"].ToString();
                rnValue = ds.Tables[0].Rows[i]["randomNumber"].ToString();
                pathTemp = jiajiemi.Decrypt(pathTemp, jiajiemi.sKey2, jiajiemi.sLV2);////解密
                pathTemp = pathTemp.Substring(2);                
                pathTemp = pathTemp.Replace("\\", "/");

                urlAppend = "http://" + siteName + pathTemp;
                string urlAppendTemp = urlAppend;
                // The doubled braces write a literal {start_bytes} into the URL.
                urlAppend = urlAppendTemp + string.Format("?start={{start_bytes}}&mid={0}&pn={1}&rn={2}&lanbedex={3}", movieID, partNTemp,rnValue,xjConnDB.getRadomNumber());//组合pn执行的是在ngx_src的参数               
 
            }
            // Each entry takes the form caption|url*. The else branch does not set movieNameTemp,
            // so those rows reuse the previous row's name.
            urlsTemp = urlsTemp + "正在播放《" + movieNameTemp + "》第" + partNTemp + "集|" + urlAppend + "*";
        }

        this.ViewState.Add("BLTUrls", urlsTemp);

        // Counter errors are swallowed, so the playlist already stored in ViewState is unaffected.
        try//数据库增加点击次数
        {            
            string updateClickCountStr = string.Format("update movie set HitCount=HitCount+1,MonthHit=MonthHit+1 where isdelete=0 and  MovieID='{0}'", serverStrIn);
            xjConnDB.clearMonthHit();
            xjConnDB.excuteSqlStr(updateClickCountStr);//播放前点击次数按一次点击处理            
        }
        catch { }
        
    }
}
