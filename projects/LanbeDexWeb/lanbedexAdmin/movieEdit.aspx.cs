/*
 * Applies one batch update to one or more movies chosen by ID from the query string. On the first
 * load, Page_Load fills four drop-down lists, each with a placeholder item meaning "leave
 * unchanged". btnChangeMovieInfo_Click reads the lists, adds a SET clause only for each
 * non-placeholder choice, and builds the WHERE clause from the comma-separated editID. On success
 * it closes the window and sends the calling window back to moviesRun.aspx with the paging and
 * filter values it was opened with. sqlEscape doubles backslashes and single quotes in each string
 * literal placed in the update.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class lanbedexAdmin_movieEdit : System.Web.UI.Page
{
    //实例化
    private LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
    //绑定电影类别
    private void bindMovieClass()
    {
        ddlMovieClass.Items.Clear();
        // Only class IDs 1 to 14 are offered; the placeholder with value "0" is appended after
        // binding, so it sits last but is selected by default.
        string sqlMovieClass = "select movieClassID,movieClassName from movieclass where movieClassID>0 and movieClassID<15 order by movieClassID asc";
        //声明DataSet
        DataSet ds = new DataSet();
        //执行SQL语句得到电影类型
        ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlMovieClass);
        //绑定数据
        ddlMovieClass.DataSource = ds.Tables[0].DefaultView;
        ddlMovieClass.DataTextField = "movieClassName";
        ddlMovieClass.DataValueField = "movieClassID";
        //执行绑定
        ddlMovieClass.DataBind();
        //插入一个值
        ListItem li = new ListItem("选择类别", "0");
        ddlMovieClass.Items.Add(li);

        ddlMovieClass.SelectedValue = "0";
    }
    //绑定会员类型
    private void bindUserLevels()
    {
        ddlUserLevel.Items.Clear();
        string sqlUserLevel = "select userLevelID,userLevelName from userLevels order by userLevelId asc";
        //声明DataSet
        DataSet ds = new DataSet();
        //执行SQL语句得到会员级别
        ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlUserLevel);
        //绑定数据
        ddlUserLevel.DataSource = ds.Tables[0].DefaultView;
        ddlUserLevel.DataTextField = "userlevelname";
        ddlUserLevel.DataValueField = "userLevelID";
        //执行绑定
        ddlUserLevel.DataBind();
        //插入一个值
        ListItem li = new ListItem("选择级别", "5");
        // Value "5" marks "no level chosen"; the click handler writes userLevelID only when the
        // selected value is below 5.
        ddlUserLevel.Items.Add(li);
        //显示默认选择的那个
        ddlUserLevel.SelectedValue = "5";
    }
    //绑定是否推荐
    private void bindRecommend()
    {
        this.ddlRecommend.Items.Clear();
        // Order matters because the click handler reads SelectedIndex: index 0 means no change, 1
        // sets Recommended true and 2 sets it false.
        this.ddlRecommend.Items.Add("是否推荐");
        this.ddlRecommend.Items.Add("是");
        this.ddlRecommend.Items.Add("否");
    }
    //绑定清晰度
    private void bindQXD()
    {
        this.ddlQXD.Items.Clear();
        // Index 0 is the prompt and is never written; for any other choice the click handler
        // stores the item's own text as MovieDefinition.
        ddlQXD.Items.Add("请选择清晰度");
        ddlQXD.Items.Add("一般");
        ddlQXD.Items.Add("中");
        ddlQXD.Items.Add("清晰");
        ddlQXD.Items.Add("蓝光");
    }

    //转义SQL字符串
    private static string sqlEscape(string value)
    {
        // Example: O'Brien becomes O''Brien and a\b becomes a\\b, so the value can sit between
        // single quotes in MySQL.
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Expires = 0 asks clients not to cache the response.
        Response.Expires = 0;//不让缓存
        if (!IsPostBack)
        {
            bindMovieClass();
            bindUserLevels();
            bindRecommend();
            bindQXD();

            string editID = Request.QueryString["editID"] ?? "";
            // An empty editID only triggers a client-side alert and window close; the rest of the
            // load still runs and stores the empty value.
            if (editID == "")
            {
                Response.Write("<script>alert(' 出错！');self.close();</script>");
            }

            //储存到ViewState
            this.ViewState.Add("editID", editID);
        }
    }

    protected void btnChangeMovieInfo_Click(object sender, EventArgs e)
    {
        // The admin check runs here, on the postback that performs the update; Page_Load does not
        // call it.
        WebHelper.isAdmin();
        string pageIndex = Request.QueryString["pageIndex"] ?? "1";
        int _pageIndex = 1;
        // TryParse always assigns its out value, so a non-numeric pageIndex leaves _pageIndex at
        // 0, not 1; the redirect below uses the raw pageIndex string.
        int.TryParse(pageIndex, out _pageIndex);

        string movieClassID = Request.QueryString["movieClassID"] ?? "0";
        string movieInfoIndex = Request.QueryString["movieInfoIndex"] ?? "0";
        string searchStr = Request.QueryString["searchStr"] ?? "";

        int _movieClassID = 0;
        int _movieInfoIndex = 0;
        int.TryParse(movieClassID, out _movieClassID);
        int.TryParse(movieInfoIndex, out _movieInfoIndex);

        // Convert.ToInt32 expects the numeric IDs bound from the database or the "0" and "5"
        // placeholders.
        int selMovieClassIndex = Convert.ToInt32(ddlMovieClass.SelectedValue);//类别
        int selUserLevelID = Convert.ToInt32(ddlUserLevel.SelectedValue);//等级
        int selRecommend = this.ddlRecommend.SelectedIndex;//是否推荐
        string selQXD = this.ddlQXD.Text;
        // If all four placeholders are still selected there is nothing to set, so the handler
        // stops before building an update with an empty SET list.
        if (selMovieClassIndex == 0 && selUserLevelID == 5 && selRecommend == 0 && ddlQXD.SelectedIndex == 0)
        {
            WebHelper.msgBox(this, "请先选择你要修改的选项", "");
            return;
        }
        int updateIndex = 0;
        // updateIndex counts the clauses already added, so each later clause gets a comma prefix;
        // for example, class 3 plus Recommend index 2 yields "set movieclassID=3 ,
        // Recommended=False,RecommendTime=...".
        string updateSqlstr = "update movie set";
        if (selMovieClassIndex > 0)
        {
            updateSqlstr += " movieclassID=" + selMovieClassIndex;
            updateIndex++;
        }
        if (selUserLevelID < 5)
        {
            if (updateIndex > 0)
            {
                updateSqlstr += " ,";
            }
            updateSqlstr += " userLevelID=" + selUserLevelID;
            updateIndex++;
        }
        if (selRecommend > 0)
        {
            bool isRecommended = false;
            if (updateIndex > 0)
            {
                updateSqlstr += " ,";
            }
            if (selRecommend == 1)
            {
                isRecommended = true;
            }
            else if (selRecommend == 2)
            {
                isRecommended = false;
            }
            // The boolean is appended in its string form True or False, and the time as
            // DateTime.Now's current-culture string.
            updateSqlstr += " Recommended=" + isRecommended + ",RecommendTime='" + DateTime.Now + "'";
            updateIndex++;
        }
        // The length check guards against an empty item text; the index check skips the prompt
        // item.
        if (selQXD.Length > 0 && ddlQXD.SelectedIndex > 0)
        {
            if (updateIndex > 0)
            {
                updateSqlstr += " ,";
            }
            updateSqlstr += string.Format(" MovieDefinition='{0}'", sqlEscape(selQXD));
        }
        updateSqlstr += " where";
        // The target IDs are read from the query string again, not from the ViewState copy stored
        // on load.
        string editID = Request.QueryString["editID"] ?? "";
        if (editID.Contains(","))
        {
            // Empty pieces are skipped, so editID 12,15, produces movieID = '12' or movieID =
            // '15'.
            string[] arr_editID = editID.Split(',');
            for (int i = 0; i < arr_editID.Length; i++)
            {
                if (i == 0 && arr_editID[i] != "")
                {
                    updateSqlstr += " movieID = '" + sqlEscape(arr_editID[i]) + "'";
                }
                else if (arr_editID[i] != "")
                {
                    updateSqlstr += " or movieID = '" + sqlEscape(arr_editID[i]) + "'";
                }
            }
        }
        else
        {
            updateSqlstr += " movieID='" + sqlEscape(editID) + "'";
        }
        try
        {
            // The returned row count is not checked here; only an exception leads to the failure
            // message.
            lanbedexConnMySqlDB.excuteSqlStr(updateSqlstr);
            // String values are URL-encoded and then JavaScript-escaped because they land inside a
            // quoted script string; the class ID and row index go in as parsed integers.
            Response.Write("<script>alert('成功！');self.close();window.dialogArguments.location='moviesRun.aspx?pageIndex=" +
                HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(pageIndex)) + "&movieClassID=" + _movieClassID + "&movieInfoIndex=" + _movieInfoIndex +
                "&searchStr=" + HttpUtility.JavaScriptStringEncode(Server.UrlEncode(searchStr)) + "'</script>");
        }
        catch
        {
            WebHelper.msgBox(this, "修改失败!", "");
        }
    }
}
