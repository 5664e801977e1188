/*
 * Renders one page of an admin movie table, plus a paging bar, on the first (non-postback) load.
 * Page_Load reads the page number and search text from the query string and calls
 * getMoviePageHTML. That method runs the same filtered query twice: first to count every matching
 * row, then with a LIMIT for the requested page. The count sizes the PagingBar. Each row's tooltip
 * fields pass through jsEncode before they are written into an inline script call. Button1_Click
 * builds no results itself; it redirects back with the search text so the next load does the work.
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

public partial class lanbedexAdmin_dsjIsAll : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            WebHelper.isAdmin();
            // A missing searchStr becomes "", which getMoviePageHTML treats as the unfiltered
            // series list rather than as a name search.
            string searchStr = Request.QueryString["searchStr"] ?? "";
            int userShows = 0;
            int moviesCount = 0;
            // The page size of 13 is passed as movieShows and used both for the LIMIT size and for
            // the page count below, so both stay in step.
            int movieShows = 13;
            string pageIndex = Request.QueryString["pageIndex"] ?? "1";

            // userShows ends up holding the page number, not a row count; TryParse stores 0 for a
            // non-numeric pageIndex, and page 0 gives an offset of -13 in getMoviePageHTML.
            int.TryParse(pageIndex, out userShows);
            string movieInfo = this.getMoviePageHTML(searchStr, userShows, movieShows, out moviesCount);
            // Ceiling division: 27 matching movies at 13 per page gives 27/13 = 2 with remainder
            // 1, so 3 pages; 26 movies gives exactly 2.
            int pageCount = moviesCount / movieShows;
            if (moviesCount % movieShows > 0)
            {
                pageCount++;
            }

            PagingBar pb = new PagingBar("quotes");
            pb.PageCount = pageCount;
            pb.PageIndex = userShows;
            pb.LeftSize = 4;
            // {0} is the slot PagingBar fills with each page number; the search text is carried
            // along so that paging stays inside the same search results.
            pb.Url = "dsjIsAll.aspx?pageIndex={0}&searchStr=" + searchStr;
            this.Literal1.Text = pb.BuildLinkHtml();

            // The finished table is kept in ViewState under "movies"; postbacks skip this block
            // and keep whatever the first load stored.
            this.ViewState.Add("movies", movieInfo);
        }
    }
    #region 影片字符串
    //pageIndex:当前页码，movieShows：每页显示影片数
    private string getMoviePageHTML(string searchStr, int pageIndex, int movieShows, out int moviesCount)
    {
        // iCount stays 0 if the count query throws, so the caller then computes 0 pages.
        StringBuilder sb = new StringBuilder();

        int iCount = 0;
        sb.Append("<table cellpadding=\"5px\" border=\"1px\" cellspacing=\"0\" bordercolor=\"#BED1E5\">");
        sb.Append("<thead><tr class=\"tablibg\">");
        sb.Append("<td><input id=\"chkboxAll\" name=\"chkboxAll\" type=\"checkbox\" class=\"chk\" onclick=\"checkAll('chkboxAll','chkbox')\" /></td>");
        // An exception from either query or from any row conversion lands in the catch, which adds
        // an error row instead of data rows; the table is still closed after the try.
        try
        {
            //计算偏移量
            int offsetIndex = (pageIndex - 1) * movieShows;
            // Offset example: page 3 with 13 per page gives (3-1)*13 = 26, so the page query ends
            // in "limit 26,13".
            StringBuilder sqlMovies = new StringBuilder();
            sqlMovies.Append("select m.*,mc.movieClassName,ma.movieareaName,ul.userLevelName from movie as m,movieClass as mc,moviearea as ma,userlevels as ul");
            //movieclassid=11是全集列表
            sqlMovies.Append(" where m.movieClassID = mc.movieClassID and m.movieareaID=ma.movieareaID and m.userLevelID=ul.userLevelID");
            // With no search text, only class 11 rows whose isAll is false are listed; a search
            // instead matches names across every class and either isAll value.
            if (searchStr == "")
            {
                sqlMovies.AppendFormat(" and m.isAll = false and m.movieClassID={0}", 11);
            }
            else
            {
                // Backslashes and single quotes are doubled before the text goes inside the quoted
                // LIKE '%...%' pattern; % and _ are left as they are, so they still act as
                // wildcards.
                sqlMovies.AppendFormat(" and m.movieName like '%{0}%'", searchStr.Replace("\\", "\\\\").Replace("'", "''"));
            }
            // Oldest first; the header's time column carries the matching arrow marker.
            sqlMovies.Append(" order by m.MovieJoinTime asc");

            DataSet dt = new DataSet();
            LanbeDexConnMySqlDB DBconn = new LanbeDexConnMySqlDB();

            dt = DBconn.getMySqlDataSet(sqlMovies.ToString());

            // The total comes from loading every matching row without a LIMIT; only this unpaged
            // count is returned through moviesCount.
            int.TryParse(dt.Tables[0].Rows.Count.ToString(), out iCount);
            //获取分页查询的字符串sqlMovies
            sqlMovies.AppendFormat(" limit {0},{1}", offsetIndex, movieShows);

            sb.Append("<td>影片</td><td>人气</td><td>添加时间<font color='red'>↓</font></td><td>推荐</td><td>推荐时间</td><td>显示</td><td>全集状态</td>");
            sb.Append("</tr></thead><tbody id=\"movies\">");
            // The LIMIT was appended to the same builder, so the page query differs from the count
            // query only by its offset and size.
            dt = DBconn.getMySqlDataSet(sqlMovies.ToString());
            for (int i = 0; i < dt.Tables[0].Rows.Count; i++)
            {
                sb.Append("<tr>");
                // Each row checkbox carries the movie ID as its value and shares the name chkbox,
                // which the header checkbox's checkAll call targets.
                sb.Append("<td><input class=\"chk\" name=\"chkbox\" value=\"" + dt.Tables[0].Rows[i]["movieid"].ToString() + "\" type=\"checkbox\" /></td>");
                string id = "ID：" + dt.Tables[0].Rows[i]["movieID"].ToString();
                string zhuyan = "主演：" + dt.Tables[0].Rows[i]["MoviePlayer"].ToString();
                string caidi = "产地：" + dt.Tables[0].Rows[i]["movieareaName"].ToString();
                string niandai = "年代：" + dt.Tables[0].Rows[i]["MovieAge"].ToString();
                string fenlei = "分类：" + dt.Tables[0].Rows[i]["movieClassName"].ToString();
                string dengji = "级别：" + dt.Tables[0].Rows[i]["userLevelName"].ToString();
                string name = dt.Tables[0].Rows[i]["movieName"].ToString();
                sb.Append("<td><div>\n<script language=\"JavaScript\">\n");
                // All seven tooltip fields go through jsEncode because they are written as
                // single-quoted JavaScript arguments inside an inline script block.
                sb.AppendFormat("writeTip('{0}','{1}','{2}','{3}','{4}','{5}','{6}');\n", jsEncode(id), jsEncode(zhuyan), jsEncode(caidi), jsEncode(niandai), jsEncode(fenlei), jsEncode(dengji), jsEncode(name));
                sb.Append("</script>\n</div></td>");
                sb.Append("<td>" + dt.Tables[0].Rows[i]["HitCount"].ToString() + "</td>");
                sb.Append("<td>" + dt.Tables[0].Rows[i]["MovieJoinTime"].ToString() + "</td>");

                // Convert.ToBoolean on the Recommended, IsDelete and isAll columns throws on
                // values it cannot convert, which sends the whole table to the catch.
                if (Convert.ToBoolean(dt.Tables[0].Rows[i]["Recommended"]))
                {
                    sb.Append("<td><font color='blue'>√</font></td>");
                }
                else
                {
                    sb.Append("<td>×</td>");
                }
                sb.Append("<td>" + dt.Tables[0].Rows[i]["RecommendTime"].ToString() + "</td>");
                // A true IsDelete renders as the red cross in the display column, so that column
                // shows the inverse of the flag.
                if (Convert.ToBoolean(dt.Tables[0].Rows[i]["IsDelete"]))
                {
                    sb.Append("<td><font color='red'>×</font></td>");
                }
                else
                {
                    sb.Append("<td>√</td>");
                }
                if (Convert.ToBoolean(dt.Tables[0].Rows[i]["isAll"]))
                {
                    sb.Append("<td>是</td>");
                }
                else
                {
                    sb.Append("<td>否</td>");
                }
                sb.Append("</tr>");
            }
            // An empty page, for example a page number past the last page, shows a single notice
            // row.
            if (dt.Tables[0].Rows.Count == 0)
            {
                sb.Append("<tr><td colspan=\"11\">该页没有数据了！点击其他页数继续！</td></tr>");
            }
        }
        catch
        {
            sb.Append("<tr><td colspan=\"11\">查询出错！</td></tr>");
        }
        sb.Append("</tbody></table>");
        moviesCount = iCount;
        return sb.ToString();
    }
    #endregion
    private static string jsEncode(string s)
    {
        StringBuilder r = new StringBuilder();
        foreach (char c in s)
        {
            if (c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < ' ' || c == '\u2028' || c == '\u2029')
                r.AppendFormat("\\u{0:x4}", (int)c);
            else
                r.Append(c);
        }
        return r.ToString();
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Blank or whitespace-only input shows a prompt instead of redirecting.
        if (this.txtMovieInfo.Text.Trim() != "")
        {
            // The trimmed text is URL-encoded into a fresh GET, so the first-load branch of
            // Page_Load renders the search starting at page 1, because pageIndex is absent and
            // defaults to "1".
            Response.Redirect("dsjIsAll.aspx?searchStr=" + Server.UrlEncode(this.txtMovieInfo.Text.Trim()));
        }
        else
        {
            WebHelper.msgBox(this, "请输入电影名!", "");
        }
    }
}
