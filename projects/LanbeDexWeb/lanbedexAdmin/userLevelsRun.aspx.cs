using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class lanbedexAdmin_userLevelsRun : System.Web.UI.Page
{
    protected TextBox levelName0;
    protected TextBox levelMoney0;
    protected TextBox levelName1;
    protected TextBox levelMoney1;
    protected TextBox levelName2;
    protected TextBox levelMoney2;
    protected TextBox levelName3;
    protected TextBox levelMoney3;
    protected TextBox levelName4;
    protected TextBox levelMoney4;
    protected Button btnChangeLevels;
    protected HtmlForm form1;
    LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
    private static string escapeSql(string value)
    {
        return (value ?? "").Replace("\\", "\\\\").Replace("'", "''");
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, before either the load branch or the click
        // handler.
        WebHelper.isAdmin();
        if (!IsPostBack)
        {
            string selectStr = "select * from userlevels";
            DataSet ds = new DataSet();
            ds = lanbedexConnMySqlDB.getMySqlDataSet(selectStr);
            // Rows are taken by position, so fewer than five rows makes the indexing throw. The
            // box-to-row pairing here follows the query's row order, while the updates match by
            // id.
            this.levelName0.Text = ds.Tables[0].Rows[0]["userLevelName"].ToString();
            this.levelMoney0.Text = ds.Tables[0].Rows[0]["userLevelMoney"].ToString();
            this.levelName1.Text = ds.Tables[0].Rows[1]["userLevelName"].ToString();
            this.levelMoney1.Text = ds.Tables[0].Rows[1]["userLevelMoney"].ToString();
            this.levelName2.Text = ds.Tables[0].Rows[2]["userLevelName"].ToString();
            this.levelMoney2.Text = ds.Tables[0].Rows[2]["userLevelMoney"].ToString();
            this.levelName3.Text = ds.Tables[0].Rows[3]["userLevelName"].ToString();
            this.levelMoney3.Text = ds.Tables[0].Rows[3]["userLevelMoney"].ToString();
            this.levelName4.Text = ds.Tables[0].Rows[4]["userLevelName"].ToString();
            this.levelMoney4.Text = ds.Tables[0].Rows[4]["userLevelMoney"].ToString();
        }
    }
    protected void btnChangeLevels_Click(object sender, EventArgs e)
    {
        // Convert.ToInt32 throws on an empty price box or non-integer text such as "9.5". Because
        // all five strings are built first, that happens before any update runs, so nothing is
        // written.
        string strSql1 = string.Format("update userlevels set userLevelName='{0}',userLevelMoney={1} where userLevelID=0", escapeSql(this.levelName0.Text), Convert.ToInt32(this.levelMoney0.Text));
        string strSql2 = string.Format("update userlevels set userLevelName='{0}',userLevelMoney={1} where userLevelID=1", escapeSql(this.levelName1.Text), Convert.ToInt32(this.levelMoney1.Text));
        string strSql3 = string.Format("update userlevels set userLevelName='{0}',userLevelMoney={1} where userLevelID=2", escapeSql(this.levelName2.Text), Convert.ToInt32(this.levelMoney2.Text));
        string strSql4 = string.Format("update userlevels set userLevelName='{0}',userLevelMoney={1} where userLevelID=3", escapeSql(this.levelName3.Text), Convert.ToInt32(this.levelMoney3.Text));
        string strSql5 = string.Format("update userlevels set userLevelName='{0}',userLevelMoney={1} where userLevelID=4", escapeSql(this.levelName4.Text), Convert.ToInt32(this.levelMoney4.Text));
        int pos = 0;
        string[] strSql = new string[] { strSql1, strSql2, strSql3, strSql4, strSql5 };
        // Statements run one at a time in id order. An exception partway through leaves the
        // earlier levels updated and the later ones unchanged.
        for (int i = 0; i < 5; i++)
        {
            this.lanbedexConnMySqlDB.excuteSqlStr(strSql[i]);
            pos++;
        }
        if (pos == 5)
        {
            WebHelper.msgBox(this, "修改成功！", "");
        }
        else
        {
            WebHelper.msgBox(this, "修改失败！", "");
        }
    }
}
