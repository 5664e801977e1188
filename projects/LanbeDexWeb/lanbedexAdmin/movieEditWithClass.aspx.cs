/*
 * Sets the member level of every movie, or of every movie in one class, in a single update.
 * Page_Load fills the class list from movieclass rows with IDs below 15, and the level list from
 * userLevels plus a trailing placeholder. btnSetMovieLevel_Click turns the two selections into one
 * UPDATE and reports the result by the affected-row count.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


public partial class lanbedexAdmin_movieEditWithClass : System.Web.UI.Page
{
    //实例化
    private LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
    //页面第一次加载
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, before the lists are built or the update
        // handler fires.
        WebHelper.isAdmin();
        if (!IsPostBack)
        {
            this.ddlMovieClass.Items.Clear();
            // No placeholder is added to the class list; the handler reads a selected value of "0"
            // as "all classes".
            string sqlMovieClass = "select movieClassID,movieclassName from movieclass where movieclassid<15 order by movieClassID asc";
            //声明DataSet
            DataSet ds = new DataSet();
            //执行SQL语句得到电影类型
            ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlMovieClass);
            //绑定数据
            this.ddlMovieClass.DataSource = ds.Tables[0].DefaultView;
            this.ddlMovieClass.DataTextField = "movieClassName";
            this.ddlMovieClass.DataValueField = "movieClassID";
            //执行绑定
            this.ddlMovieClass.DataBind();

            this.ddlUserLevel.Items.Clear();
            string sqlUserLevel = "select userLevelID,userLevelName from userLevels order by userLevelId asc";
            //执行SQL语句得到会员级别
            ds = lanbedexConnMySqlDB.getMySqlDataSet(sqlUserLevel);
            //绑定数据
            this.ddlUserLevel.DataSource = ds.Tables[0].DefaultView;
            this.ddlUserLevel.DataTextField = "userlevelname";
            this.ddlUserLevel.DataValueField = "userLevelID";
            //执行绑定
            this.ddlUserLevel.DataBind();
            ListItem li = new ListItem("选择级别", "5");
            this.ddlUserLevel.Items.Add(li);

            this.ddlUserLevel.SelectedValue = "5";
        }
    }

    protected void btnSetMovieLevel_Click(object sender, EventArgs e)
    {
        try
        {
            string setMovieSql = "";
            // The handler compares and writes the level's list position, not its value: index 5 is
            // taken as no choice, and index 2 would set userLevelID=2.
            if (this.ddlUserLevel.SelectedIndex == 5)
            {
                WebHelper.msgBox(this, "请先选择你要修改的选项", "");
                return;
            }
            else if (this.ddlMovieClass.SelectedValue == "0")
            {
                // With class value "0" there is no WHERE clause, so every row in movie is updated.
                setMovieSql = string.Format("update movie set userLevelID={0}", this.ddlUserLevel.SelectedIndex);
            }
            else
            {
                setMovieSql = string.Format("update movie set userLevelID={0} where MovieClassID={1}", this.ddlUserLevel.SelectedIndex, this.ddlMovieClass.SelectedValue);
            }
            // Success is judged by the affected-row count, so a class that has no movies reports
            // failure.
            if (lanbedexConnMySqlDB.excuteSqlStr(setMovieSql) > 0)
            {
                WebHelper.msgBox(this, "修改成功！", "");
            }
            else
            {
                WebHelper.msgBox(this, "修改失败！", "");
            }
        }
        catch(Exception ex)
        {
            // The exception's full text is appended to the message shown.
            WebHelper.msgBox(this, "修改失败！"+ex.ToString(), "");
        }
    }
}
