/*
 * Binds every row of the userlevels table to a DropDownList through a shared static connection
 * helper. loadUserLevels also appends a "全部级别" item and selects index 5, while loadUserLevels2
 * binds the rows only.
 */
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class userLevels
{
    private static LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
	public userLevels()
	{
	}
    public static void loadUserLevels(System.Web.UI.WebControls.DropDownList ddl)
    {
        string strSql = "select * from userlevels";
        System.Data.DataSet ds = new DataSet();
        ds = lanbedexConnMySqlDB.getMySqlDataSet(strSql);
        ddl.DataSource = ds.Tables[0].DefaultView;
        ddl.DataMember = "userLevelID";
        ddl.DataValueField = "userlevelName";
        ddl.DataBind();
        ddl.Items.Add("全部级别");
        // Index 5 is the appended item only when the table has exactly five rows; with more rows
        // this selects a level instead.
        ddl.SelectedIndex = 5;
    }
    public static void loadUserLevels2(System.Web.UI.WebControls.DropDownList ddl)
    {
        string strSql = "select * from userlevels";
        System.Data.DataSet ds = new DataSet();
        ds = lanbedexConnMySqlDB.getMySqlDataSet(strSql);
        ddl.DataSource = ds.Tables[0].DefaultView;
        ddl.DataMember = "userLevelID";
        ddl.DataValueField = "userlevelName";
        ddl.DataBind();
    }
}
