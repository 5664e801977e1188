/*
 * Lists members page by page, with a level filter, a sort choice and a name search. Page_Load
 * restores those settings and the page number from the query string and calls bindUsers. bindUsers
 * gets the rows' HTML and the total from users.getPageHTML, sizes a PagingBar whose links carry
 * the same settings, and keeps the HTML in ViewState. The drop-downs and the search button rebuild
 * the list from page 1 with the current selections.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class lanbedexAdmin_usersRun : System.Web.UI.Page
{
    /// <summary>
    /// The order of these options is the sort ID: each list position is passed to getPageHTML as
    /// sortID, and the sortID query value selects the item back by index.
    /// </summary>
    private void loadUserInfo()
    {
        this.ddlUserInfo.Items.Clear();
        this.ddlUserInfo.Items.Add("ID排序");
        this.ddlUserInfo.Items.Add("用户级别");
        this.ddlUserInfo.Items.Add("注册时间");
        this.ddlUserInfo.Items.Add("最后登录时间");
        this.ddlUserInfo.Items.Add("到期时间");
        this.ddlUserInfo.Items.Add("在线状态");
        this.ddlUserInfo.Items.Add("锁定状态");
        this.ddlUserInfo.Items.Add("免费状态");
    }

    #region
    private void bindUsers(int index,int userShows,int userLevelID,string searchStr,int sortID)
    {
        users myUsers = new users();
        int usersCount = 0;
        //获取会员html
        string userInfo = myUsers.getPageHTML(index, userShows,userLevelID,searchStr, sortID, out usersCount);
        //分页
        int pageCount = usersCount / userShows;
        // Ceiling division, for example 45 users at 20 per page gives 45/20 = 2 plus 1 for the
        // remainder of 5, so 3 pages.
        if (usersCount % userShows > 0)
        {
            pageCount++;
        }

        PagingBar pb = new PagingBar("quotes");
        pb.PageCount = pageCount;
        pb.PageIndex = index;
        pb.LeftSize = 4;
        // {0} is the page-number slot; level, sort and search are carried along so paging keeps
        // the same filter.
        pb.Url = "usersRun.aspx?pageIndex={0}&userLevelID=" + userLevelID + "&sortID=" + sortID + "&searchStr="+searchStr;

        //和数据显示到页面
        Literal1.Text = pb.BuildLinkHtml();
        this.ViewState.Add("users", userInfo);
    }
    #endregion
    protected void Page_Load(object sender, EventArgs e)
    {
        WebHelper.isAdmin();
        if (!IsPostBack)
        {
            //加载会员级别清单
            userLevels.loadUserLevels(this.ddlUserLevels);
            loadUserInfo();
            string pageIndex = Request.QueryString["pageIndex"] ?? "1";
            int index = 1;
            int.TryParse(pageIndex, out index);
            int userShows = users.userShows;
            //会员级别
            string userLevelID = Request.QueryString["userLevelID"] ?? "5";
            string sortID = Request.QueryString["sortID"] ?? "0";
            string searchStr = Request.QueryString["searchStr"] ?? "";

            int _userLevelID = -1;
            int _sortID = 0;
            // TryParse always assigns its out value, so a non-numeric level becomes 0 rather than
            // staying -1; the number is used directly as the ddlUserLevels index and as the filter
            // passed to bindUsers.
            int.TryParse(userLevelID, out _userLevelID);
            this.ddlUserLevels.SelectedIndex = _userLevelID;
            int.TryParse(sortID, out _sortID);
            this.ddlUserInfo.SelectedIndex = _sortID;
            bindUsers(index, userShows, _userLevelID, searchStr, _sortID);       
        }
    }
    #region ddl事件
    protected void ddlUserLevels_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Changing either list drops any search text and returns to page 1.
        bindUsers(1, users.userShows, this.ddlUserLevels.SelectedIndex, "", this.ddlUserInfo.SelectedIndex);
    }
    protected void ddlUserInfo_SelectedIndexChanged(object sender, EventArgs e)
    {
        bindUsers(1, users.userShows, this.ddlUserLevels.SelectedIndex, "", this.ddlUserInfo.SelectedIndex);
    }
    #endregion
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Searches with the textbox text as typed, together with the current level and sort.
        bindUsers(1, users.userShows, this.ddlUserLevels.SelectedIndex, txtUserName.Text, this.ddlUserInfo.SelectedIndex);
    }
}
