using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

public class lanbedexAdmin_moviesRun : System.Web.UI.Page
{
    protected DropDownList ddlMovieClass;
    protected DropDownList ddlMovieInfo;
    protected TextBox txtMovieInfo;
    protected Button btnSearchMovies;
    protected Literal Literal1;
    protected HtmlForm form1;
    /// <summary>
    /// One connection helper per page instance, shared by bindMC and getMoviePageHTML.
    /// </summary>
    LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
    private static string escapeSql(string value)
    {
        return (value ?? "").Replace("\\", "\\\\").Replace("'", "''");
    }
    /// <summary>
    /// 绑定电影类别
    /// </summary>
    private void bindMC()
    {
        // Only classes with id below 15 are listed, in ascending id order. Callers pass
        // ddlMovieClass.SelectedIndex as the class id, so this order ties each list position to a
        // class.
        string searchSql = "select movieClassID,movieclassName from movieclass where movieclassid<15 order by movieClassID asc";
        DataSet ds = new DataSet();
        ds = this.lanbedexConnMySqlDB.getMySqlDataSet(searchSql);
        ddlMovieClass.DataSource = ds.Tables[0].DefaultView;
        ddlMovieClass.DataValueField = "movieClassName";
        ddlMovieClass.DataMember = "movieClassID";
        ddlMovieClass.DataBind();
    }
    /// <summary>
    /// 绑定电影信息
    /// </summary>
    private void bindMI()
    {
        // Clearing first keeps repeated calls from stacking items. The order of the five items
        // gives the movieInfoIndex values 0 to 4 that getMoviePageHTML maps to sort columns.
        this.ddlMovieInfo.Items.Clear();
        this.ddlMovieInfo.Items.Add("电影名称");
        this.ddlMovieInfo.Items.Add("添加时间");
        this.ddlMovieInfo.Items.Add("观看次数");
        this.ddlMovieInfo.Items.Add("推荐时间");
        this.ddlMovieInfo.Items.Add("开放级别");
    }
    /// <summary>
    /// 构建前台页面
    /// </summary>
    private string getMoviePageHTML(int pageIndex, int movieShows, int movieClassID, int movieInfoIndex, string searchStr, out int moviesCount)
    {
        // Builds the whole table as a string: a header row that shows which column is sorted, then
        // one row per movie on the requested page. The total count of matching movies is returned
        // through moviesCount for paging.
        StringBuilder sb = new StringBuilder();
        int Counts = 0, starIndex;
        sb.Append("<table cellpadding=\"5px\" border=\"1px\" cellspacing=\"0\" bordercolor=\"#BED1E5\">");
        sb.Append("<thead><tr class=\"tablibg\">");
        sb.Append("<td><input id=\"chkboxAll\" name=\"chkboxAll\" type=\"checkbox\" class=\"chk\" onclick=\"checkAll('chkboxAll','chkbox')\" /></td>");
        try
        {
            // Offset of the first row on the page. For example, pageIndex 3 with movieShows 20
            // gives 40, used later as "limit 40,20".
            starIndex = (pageIndex - 1) * movieShows;
            StringBuilder sc = new StringBuilder();
            sc.Append("select m.*,mc.movieClassName,ma.movieareaName,ul.userLevelName from movie as m,movieClass as mc,moviearea as ma,userlevels as ul");
            sc.Append(" where m.movieClassID = mc.movieClassID and m.movieareaID=ma.movieareaID and m.userLevelID=ul.userLevelID");
            // The class filter applies only when there is no search text and the class id is above
            // 0. Otherwise the filter is a name LIKE on the search text, and an empty search gives
            // '%%', which matches every non-null name.
            if (searchStr == "" && movieClassID > 0)
            {
                sc.AppendFormat(" and m.movieClassID={0}", movieClassID);
            }
            else
            {
                sc.AppendFormat(" and m.movieName like '%{0}%'", escapeSql(searchStr));
            }
            // Each sort index adds both the ORDER BY clause and a header row with an arrow on that
            // column. An index outside 0 to 4 adds neither, leaving only the checkbox header cell.
            if (movieInfoIndex == 0)
            {
                sc.Append(" order by m.MovieName asc");
                sb.Append("<td>影片<font color='red'>↑</font></td><td>人气</td><td>添加时间</td><td>推荐</td><td>推荐时间</td><td>显示</td><td>开放级别</td><td>清晰度</td>");
            }
            else if (movieInfoIndex == 1)
            {
                sc.Append(" order by m.MovieJoinTime desc");
                sb.Append("<td>影片</td><td>人气</td><td>添加时间<font color='red'>↓</font></td><td>推荐</td><td>推荐时间</td><td>显示</td><td>开放级别</td><td>清晰度</td>");
            }
            else if (movieInfoIndex == 2)
            {
                sc.Append(" order by m.HitCount desc");
                sb.Append("<td>影片</td><td>人气<font color='red'>↓</font></td><td>添加时间</td><td>推荐</td><td>推荐时间</td><td>显示</td><td>开放级别</td><td>清晰度</td>");
            }
            else if (movieInfoIndex == 3)
            {
                sc.Append(" order by m.RecommendTime desc");
                sb.Append("<td>影片</td><td>人气</td><td>添加时间</td><td>推荐</td><td>推荐时间<font color='red'>↓</font></td><td>显示</td><td>开放级别</td><td>清晰度</td>");
            }
            else if (movieInfoIndex == 4)
            {
                sc.Append(" order by m.userLevelID desc");
                sb.Append("<td>影片</td><td>人气</td><td>添加时间</td><td>推荐</td><td>推荐时间</td><td>显示</td><td>开放级别<font color='red'>↓</font></td><td>清晰度</td>");
            }
            sb.Append("</tr></thead><tbody id=\"movies\">");
            DataSet ds = new DataSet();
            ds = this.lanbedexConnMySqlDB.getMySqlDataSet(sc.ToString());
            // The query first runs without LIMIT only to count all matching rows for the page
            // count. It then runs again with LIMIT to fetch the rows shown.
            int.TryParse(ds.Tables[0].Rows.Count.ToString(), out Counts);
            sc.AppendFormat(" limit {0},{1}", starIndex, movieShows);
            ds = lanbedexConnMySqlDB.getMySqlDataSet(sc.ToString());
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                sb.Append("<tr>");
                // The checkbox value is the movie id. The name chkbox matches the
                // checkAll('chkboxAll','chkbox') call in the header.
                sb.Append("<td><input class=\"chk\" name=\"chkbox\" value=\"" + ds.Tables[0].Rows[i]["movieid"].ToString() + "\" type=\"checkbox\" /></td>");
                string movieTipID = "ID：" + ds.Tables[0].Rows[i]["movieID"].ToString();
                string movieTipPlayer = "主演：" + ds.Tables[0].Rows[i]["MoviePlayer"].ToString();
                string movieTipArea = "产地：" + ds.Tables[0].Rows[i]["movieareaName"].ToString();
                string movieTipAge = "年代：" + ds.Tables[0].Rows[i]["MovieAge"].ToString();
                string movieTipClass = "分类：" + ds.Tables[0].Rows[i]["movieClassName"].ToString();
                string movieTipLevel = "级别：" + ds.Tables[0].Rows[i]["userLevelName"].ToString();
                string movieTipName = ds.Tables[0].Rows[i]["movieName"].ToString();
                sb.Append("<td><div>\n" +
                "<script language=\"JavaScript\">\n");
                // Each value is JavaScript-string-encoded because it goes inside a single-quoted
                // argument of the inline writeTip call.
                sb.AppendFormat("writeTip('{0}','{1}','{2}','{3}','{4}','{5}','{6}');\n", HttpUtility.JavaScriptStringEncode(movieTipID), HttpUtility.JavaScriptStringEncode(movieTipPlayer), HttpUtility.JavaScriptStringEncode(movieTipArea), HttpUtility.JavaScriptStringEncode(movieTipAge), HttpUtility.JavaScriptStringEncode(movieTipClass), HttpUtility.JavaScriptStringEncode(movieTipLevel), HttpUtility.JavaScriptStringEncode(movieTipName));
                sb.Append("</script>\n" +
                "</div></td>");
                sb.Append("<td>" + ds.Tables[0].Rows[i]["HitCount"].ToString() + "</td>");
                sb.Append("<td>" + ds.Tables[0].Rows[i]["MovieJoinTime"].ToString() + "</td>");
                if (Convert.ToBoolean(ds.Tables[0].Rows[i]["Recommended"]))
                {
                    sb.Append("<td><font color='blue'>√</font></td>");
                }
                else
                {
                    sb.Append("<td>×</td>");
                }
                sb.Append("<td>" + ds.Tables[0].Rows[i]["RecommendTime"].ToString() + "</td>");
                // IsDelete true is shown as the red cross in the display column, and false as a
                // check mark.
                if (Convert.ToBoolean(ds.Tables[0].Rows[i]["IsDelete"]))
                {
                    sb.Append("<td><font color='red'>×</font></td>");
                }
                else
                {
                    sb.Append("<td>√</td>");
                }
                sb.Append("<td>" + ds.Tables[0].Rows[i]["userLevelName"].ToString() + "</td>");
                sb.Append("<td>" + ds.Tables[0].Rows[i]["MovieDefinition"].ToString() + "</td>");
                
                sb.Append("</tr>");
            }
            // Zero rows here means the LIMIT window is past the end, for example page 5 when only
            // 3 pages exist.
            if (ds.Tables[0].Rows.Count == 0)
            {
                sb.Append("<tr><td colspan=\"11\">该页没有数据了！点击其他页数继续！</td></tr>");
            }
        }
        catch
        {
        }
        // An exception anywhere in the try stops adding rows, but the table is still closed.
        // Counts keeps whatever it held, which is 0 if the count query had not finished.
        sb.Append("</tbody></table>");
        moviesCount = Counts;
        return sb.ToString();
    }
    /// <summary>
    /// 绑定电影数据
    /// </summary>
    private void bindMovies(int pageIndex, int movieShows, int movieClassID, int movieInfoIndex, string searchStr)
    {
        int moviesCount = 0;
        this.ViewState.Add("movies", getMoviePageHTML(pageIndex, movieShows, movieClassID, movieInfoIndex, searchStr, out moviesCount));
        // Rounds up. For example, 45 movies at 20 per page gives 2, plus 1 for the remainder of 5,
        // so 3 pages; 0 movies gives 0 pages.
        int pageCount = (moviesCount) / movieShows;
        if (moviesCount % movieShows > 0)
        {
            pageCount++;
        }
        PagingBar pb = new PagingBar("quotes");
        pb.LeftSize = 4;
        pb.PageCount = pageCount;
        pb.PageIndex = pageIndex;
        // The class, sort and search values are carried in the link so later pages keep the same
        // filter and order.
        pb.Url = "moviesRun.aspx?pageIndex={0}&movieClassID=" + movieClassID + "&movieInfoIndex=" + movieInfoIndex + "&searchStr=" + searchStr;
        Literal1.Text = pb.BuildLinkHtml();
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            WebHelper.isAdmin();
            bindMC();
            bindMI();
            // Missing values default to page 1, class 0, sort 0 and no search. A non-numeric value
            // makes TryParse set 0.
            string curPageIndex = Request.QueryString["pageIndex"] ?? "1";
            int pageIndex = 1;
            int.TryParse(curPageIndex, out pageIndex);
            // users.userShows supplies the number of movies per page.
            int moveShowsIndex = users.userShows;
            string classIDStr = Request.QueryString["movieClassID"] ?? "0";
            string infoIndexStr = Request.QueryString["movieInfoIndex"] ?? "0";
            string searchStr = Request.QueryString["searchStr"] ?? "";
            int movieClassID = -1;
            int infoIndex = 0;
            int.TryParse(classIDStr, out movieClassID);
            // The class id from the URL is used directly as the dropdown position, matching how
            // the event handlers pass the position back as the id.
            ddlMovieClass.SelectedIndex = movieClassID;
            int.TryParse(infoIndexStr, out infoIndex);
            ddlMovieInfo.SelectedIndex = infoIndex;
            bindMovies(pageIndex, moveShowsIndex, movieClassID, infoIndex, searchStr);
        }

    }
    protected void ddlMovieClass_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Changing either dropdown restarts at page 1 with no search text, passing the dropdown
        // positions as the class id and sort index.
        bindMovies(1, users.userShows, ddlMovieClass.SelectedIndex, ddlMovieInfo.SelectedIndex, "");
    }
    protected void ddlMovieInfo_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindMovies(1, users.userShows, ddlMovieClass.SelectedIndex, ddlMovieInfo.SelectedIndex, "");
    }
    protected void btnSearchMovies_Click(object sender, EventArgs e)
    {
        // Searching keeps the class position, but getMoviePageHTML ignores the class whenever the
        // text is non-empty.
        bindMovies(1, users.userShows, ddlMovieClass.SelectedIndex, ddlMovieInfo.SelectedIndex, txtMovieInfo.Text);
    }
}
