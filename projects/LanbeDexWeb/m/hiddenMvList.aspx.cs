/*
 * Answers a set of query-string filters with up to ten movies as an XML document. Page_Load parses
 * the type, area, year, sort and offset parameters as integers, appends a filter clause for each
 * positive one, picks an order, and pages the result with limit start,10. Each row becomes a movie
 * element holding the ID, escaped name, poster path, actors, join time and a hit figure that
 * follows the chosen sort. The XML replaces the page output and the request then ends.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

public partial class m_hiddenMvList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("<?xml version='1.0' encoding='gb2312'?><root>");

        LanbeDexConnMySqlDB LanbeDexConnDB = new LanbeDexConnMySqlDB();

        string typeID = Request.QueryString["typeID"] ?? "0";
        string areaID = Request.QueryString["areaID"] ?? "0";
        string timeID = Request.QueryString["timeID"] ?? "0";
        string portID = Request.QueryString["portID"] ?? "0";
        string start = Request.QueryString["start"] ?? "0";

        int itypeID = 0, iareaID = 0, itimeID = 0, iportID=0, iCount=0, istart=0;

        // A missing or non-numeric parameter leaves its value at 0, which skips that filter; for
        // start, 0 means the first page.
        int.TryParse(typeID, out itypeID);
        int.TryParse(areaID, out iareaID);
        int.TryParse(timeID, out itimeID);
        int.TryParse(portID, out iportID);
        int.TryParse(start, out istart);

        string sqlStr = "select movieID,movieName,MoviePlacard,MoviePlayer,MovieJoinTime,HitCount,MonthHit from movie_m where IsDelete=false";

        if (itypeID > 0)
        {
            // Values 1 to 14 match MovieClassID exactly, while 15 and above select every class
            // below 10, the same set the home page's first block uses.
            if (itypeID < 15)
            {
                sqlStr += string.Format(" and MovieClassID={0}", itypeID);
            }
            else {
                sqlStr += " and MovieClassID<10";
            }
        }
        if (iareaID > 0)
        {
            sqlStr += string.Format(" and MovieAreaID={0}", iareaID);
        }
        if (itimeID > 0)
        {
            // Traced: 2005 matches MovieAge 2005 exactly, 1995 selects 1990 to 1999, 1985 selects
            // 1980 to 1989, and 1980 or below selects ages before 1980.
            if (itimeID > 1999)
            {
                sqlStr += string.Format(" and MovieAge={0}", itimeID);
            }
            else if (itimeID > 1989)
            {
                sqlStr += string.Format(" and MovieAge>1989 and MovieAge<2000");
            }
            else if (itimeID > 1980)
            {
                sqlStr += string.Format(" and MovieAge>1979 and MovieAge<1990");
            }
            else {
                sqlStr += " and MovieAge<1980";
            }
        }
        // 0 sorts newest first, 1 sorts by HitCount, and any other value sorts by MonthHit.
        if (iportID == 0)
        {
            sqlStr += " order by MovieJoinTime desc";
        }
        else if (iportID == 1)
        {
            sqlStr += " order by HitCount desc";
        }
        else {
            sqlStr += " order by MonthHit desc";
        }
        // start is the row offset: start=20 gives limit 20,10, which returns rows 21 to 30 of the
        // sorted result.
        sqlStr += string.Format(" limit {0},10", istart);

        DataSet dSet = LanbeDexConnDB.getMySqlDataSet(sqlStr);

        iCount = dSet.Tables[0].Rows.Count;

        if (iCount > 0)
        {

            string movieID = "";
            string moviename = "";
            string MoviePlacard = "";
            string MoviePlayer = "";
            string MovieJoinTime = "";
            string hitCount = "";
            string monthHit = "";
            string hitType = "";

            for (int i = 0; i < iCount; i++)
            {
                sb.AppendLine("<movie>");

                movieID = dSet.Tables[0].Rows[i]["movieID"].ToString();
                sb.AppendLine(string.Format("<movieID>{0}</movieID>", movieID)); 

                moviename = dSet.Tables[0].Rows[i]["movieName"].ToString();
                // SecurityElement.Escape turns &, <, >, quotes and apostrophes into entities, so
                // the name stays plain element text.
                sb.AppendLine(string.Format("<movieName>{0}</movieName>", System.Security.SecurityElement.Escape(moviename))); 

                MoviePlacard = dSet.Tables[0].Rows[i]["MoviePlacard"].ToString();
                if (MoviePlacard.Contains(@"\"))
                {
                    MoviePlacard = "../pic/" + MoviePlacard.Substring(MoviePlacard.LastIndexOf(@"\") + 1);
                }
                sb.AppendLine(string.Format("<pic>{0}</pic>", MoviePlacard)); 

                MoviePlayer = dSet.Tables[0].Rows[i]["moviePlayer"].ToString();
                // An empty actor list becomes 无. Otherwise ? characters become ·, and ・ is then
                // normalised to · as well.
                if (MoviePlayer == "" || MoviePlayer == null)
                {
                    MoviePlayer = "无";
                }
                else if (MoviePlayer.Contains("?"))
                {
                    MoviePlayer = MoviePlayer.Replace("?", "·");
                }
                if (MoviePlayer.Contains("・"))
                {
                    MoviePlayer = MoviePlayer.Replace("・", "·");
                }
                sb.AppendLine(string.Format("<moviePlayer>{0}</moviePlayer>", MoviePlayer));

                MovieJoinTime = dSet.Tables[0].Rows[i]["MovieJoinTime"].ToString();
                if (MovieJoinTime == "" || MovieJoinTime == null)
                {
                    MovieJoinTime = "未知";
                }
                sb.AppendLine(string.Format("<MovieJoinTime>{0}</MovieJoinTime>", MovieJoinTime));

                hitCount = dSet.Tables[0].Rows[i]["hitCount"].ToString();
                monthHit = dSet.Tables[0].Rows[i]["MonthHit"].ToString();
                // The hit figure follows the sort: portID 2 reports MonthHit and every other value
                // reports HitCount, so portID 3 sorts by MonthHit but reports HitCount.
                if (iportID == 2)
                {
                    hitType = monthHit;
                }
                else {
                    hitType = hitCount;
                }
                sb.AppendLine(string.Format("<hitCount>{0}</hitCount>", hitType));
                

                sb.AppendLine("</movie>");
            }
        }

        sb.AppendLine("</root>"); 
        // Clearing first drops any markup already buffered, and Response.End then stops the
        // request so the page's own markup is not appended.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312";
        Response.Write(sb);
        Response.End();
    }
}
