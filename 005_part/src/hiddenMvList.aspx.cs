/*
 * Serves one page of a filtered movie list as gb2312 XML. Query string ids choose the class, area
 * and year filters, the sort order and the row offset, and each page holds at most 10 movies. A
 * missing or non-numeric parameter counts as 0, which means no filter, newest first and offset 0.
 * The response replaces the page output entirely.
 */
using System;
using System.Web;
using System.Text;

using System.Data;

public partial class m_hiddenMvList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("<?xml version='1.0' encoding='gb2312'?><root>");

        LanbeDexConnMySqlDB myConn = new LanbeDexConnMySqlDB();

        string typeID = Request.QueryString["typeID"] ?? "0";
        string areaID = Request.QueryString["areaID"] ?? "0";
        string timeID = Request.QueryString["timeID"] ?? "0";
        string portID = Request.QueryString["portID"] ?? "0";
        string start = Request.QueryString["start"] ?? "0";

        int id_typeID=0;
        int id_areaID=0;
        int id_timeID=0;
        int id_portID=0;
        int id_count=0;
        int id_start=0;

        // TryParse leaves 0 when parsing fails, so bad input behaves the same as an absent
        // parameter.
        int.TryParse(typeID, out id_typeID);
        int.TryParse(areaID, out id_areaID);
        int.TryParse(timeID, out id_timeID);
        int.TryParse(portID, out id_portID);
        int.TryParse(start, out id_start);

        string sqlStr = "select movieID,movieName,MoviePlacard,MoviePlayer,MovieJoinTime,HitCount,MonthHit from movie where IsDelete=false";

        // A typeID from 1 to 14 selects that exact class. A value of 15 or more selects every
        // class below 10, the same set the home page shows first.
        if (id_typeID > 0) {
            if (id_typeID < 15)
            {
                sqlStr += string.Format(" and MovieClassID={0}", id_typeID);
            }
            else { sqlStr += " and MovieClassID<10"; }
        }
        if (id_areaID > 0) {
            sqlStr += string.Format(" and MovieAreaID={0}", id_areaID);
        }
        if (id_timeID > 0) {
            // Year buckets: above 1999 means that exact year, 1990–1999 means the 1990s, and
            // 1981–1989 means the 1980s. For example, 1985 passes the "> 1980" test and adds
            // MovieAge>1979 and MovieAge<1990. Any value from 1 to 1980 means before 1980.
            if (id_timeID > 1999)
            {
                sqlStr += string.Format(" and MovieAge={0}",id_timeID);

            }
            else if (id_timeID > 1989)
            {
                sqlStr += string.Format(" and MovieAge>1989 and MovieAge<2000");
            }
            else if (id_timeID > 1980)
            {

                sqlStr += string.Format(" and MovieAge>1979 and MovieAge<1990");
            }
            else { sqlStr += " and MovieAge<1980"; }


        }
        // portID 0 sorts by newest, 1 sorts by total hits, and any other value, including
        // negatives, sorts by monthly hits. The hitCount element below follows the same rule.
        if (id_portID == 0) { sqlStr += " order by MovieJoinTime desc"; }
        else if (id_portID == 1) { sqlStr += " order by HitCount desc"; }
        else { sqlStr += " order by MonthHit desc"; }

        // MySQL LIMIT offset,count: start=20 returns rows 21 to 30. A negative start is written
        // into the SQL as is.
        sqlStr += string.Format(" limit {0},10", id_start);

        DataSet ds = myConn.getMySqlDataSet(sqlStr);
        id_count = ds.Tables[0].Rows.Count;
        // With no rows, the response is just an empty root element.
        if (id_count > 0)
        {
            string movieID = "";
            string movieName = "";
            string pic = "";
            string player = "";
            string joinTime = "";
            string hitCount = "";
            string monthHit = "";
            string result_hit = "";

            for (int i = 0; i < id_count; i++)
            {
                sb.AppendLine("<movie>");
                movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                sb.AppendLine(string.Format("<movieID>{0}</movieID>", movieID));
                movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                // The name goes through SecurityElement.Escape so that characters such as & and <
                // keep the XML well-formed.
                sb.AppendLine(string.Format("<movieName>{0}</movieName>", System.Security.SecurityElement.Escape(movieName)));
                pic = ds.Tables[0].Rows[i]["MoviePlacard"].ToString();
                if (pic.Contains("\\"))
                {
                    pic = "../pic/" + pic.Substring(pic.LastIndexOf("\\") + 1);
                }
                sb.AppendLine(string.Format("<pic>{0}</pic>", pic));
                player = ds.Tables[0].Rows[i]["moviePlayer"].ToString();
                // An empty actor field becomes "无". Otherwise "?" and the halfwidth "・" are both
                // turned into the middle dot "·".
                if (player == "" || player == null) { player = "无"; }
                else if (player.Contains("?"))
                {
                    player = player.Replace("?", "·");
                }
                if (player.Contains("・"))
                {
                    player = player.Replace("・", "·");
                }
                sb.AppendLine(string.Format("<moviePlayer>{0}</moviePlayer>", player));
                joinTime = ds.Tables[0].Rows[i]["MovieJoinTime"].ToString();
                if (joinTime == "" || joinTime == null) { joinTime = "未知"; }
                sb.AppendLine(string.Format("<MovieJoinTime>{0}</MovieJoinTime>", joinTime));
                hitCount = ds.Tables[0].Rows[i]["hitCount"].ToString();
                monthHit=ds.Tables[0].Rows[i]["MonthHit"].ToString();
                // When sorting by monthly hits, the hitCount element carries the monthly count, so
                // the number shown matches the sort key.
                if (id_portID == 2) { result_hit = monthHit; }
                else { result_hit = hitCount; }


                sb.AppendLine(string.Format("<hitCount>{0}</hitCount>", result_hit));

                sb.AppendLine("</movie>");
            }
        }


        sb.AppendLine("</root>");

        // Clear drops any buffered page output and End stops the request after the write, so the
        // client receives only this XML.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312";

        Response.Write(sb);

        Response.End();
    }
}
