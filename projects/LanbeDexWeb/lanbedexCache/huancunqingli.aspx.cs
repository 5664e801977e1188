/*
 * On the first request, reads the one row of cleanInfo used here and turns it into a JavaScript
 * variable declaration holding a JSON-like string, which is kept in ViewState; postbacks skip the
 * query.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class huancunqingli : System.Web.UI.Page
{
    /// <summary>
    /// Holds the script prefix; Page_Load appends the object text plus the closing quote and
    /// semicolon, and each request's new page instance starts it afresh.
    /// </summary>
    public string cleanInfoStr = "var cleanInfoStr='";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LanbeDexConnMySqlDB con = new LanbeDexConnMySqlDB();
            // Only Rows[0] is read, so an empty cleanInfo table throws here.
            System.Data.DataSet ds = con.getMySqlDataSet("select * from cleanInfo");
            cleanInfoStr += string.Format("{{\"mininum_restSpace\":\"{0}\",",ds.Tables[0].Rows[0]["miniNum_restSpace"].ToString());
            cleanInfoStr += string.Format("\"maxnum_deleteSpace\":\"{0}\",", ds.Tables[0].Rows[0]["maxNum_deleteSpace"].ToString());
            cleanInfoStr += string.Format("\"daysago_cacheTime\":\"{0}\",", ds.Tables[0].Rows[0]["daysAgo_cacheTime"].ToString());
            cleanInfoStr += string.Format("\"hitCount_lessthan\":\"{0}\",", ds.Tables[0].Rows[0]["hitCount_lessthan"].ToString());
            cleanInfoStr += string.Format("\"days_hit0\":\"{0}\",", ds.Tables[0].Rows[0]["days_hitTime"].ToString());
            cleanInfoStr += string.Format("\"isAuto\":\"{0}\"}}';", ds.Tables[0].Rows[0]["isAuto"].ToString());
            this.ViewState.Add("cleanInfoStr", cleanInfoStr);

            Page.Title = "缓存清理";
        }
    }
}
