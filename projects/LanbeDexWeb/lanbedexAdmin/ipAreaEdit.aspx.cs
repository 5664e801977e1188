using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class lanbedexAdmin_ipAreaEdit : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        WebHelper.isAdmin();
        string delID = Request.QueryString["delID"] ?? "";
        int delIDValue;
        // Only a value that parses as an int is used, so the id goes into the SQL as a number. A
        // missing or non-numeric delID does nothing, and no message is shown.
        if (delID != "" && int.TryParse(delID, out delIDValue))
        {
            string deleteStr = "delete from ipArea where ipAreaID=" + delIDValue;
            LanbeDexConnMySqlDB dbc = new LanbeDexConnMySqlDB();
            int flags = dbc.excuteSqlStr(deleteStr);
            if (flags > 0)
            {
                WebHelper.msgBox(this, "删除成功！", "ipAreasRun.aspx");
            }
        }
    }
}
