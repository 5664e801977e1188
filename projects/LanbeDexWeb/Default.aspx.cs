/*
 * Sends mobile browsers to m/default.aspx and all other browsers to Default.aspx inside a numbered
 * template folder. The folder number comes from the template column of the first information row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
/// <summary>
/// Default.aspx 的摘要说明
/// </summary>
public partial class _Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            checkMobile mobileCheck = new checkMobile();

            if (mobileCheck.isMobileDevice())
            {
                Response.Redirect("m/default.aspx");
                return;
            }
            
            int templateID = 5;
            string strIn = "select versionID,template from information";//查询模板样式

            LanbeDexConnMySqlDB sqlDB;
            DataSet ds;
            try
            {
                sqlDB = new LanbeDexConnMySqlDB();
                ds = new DataSet();
                ds = sqlDB.getMySqlDataSet(strIn);
                templateID = Convert.ToInt32(ds.Tables[0].Rows[0]["template"].ToString());
            }
            catch { }

            // If the query or the conversion fails, the default 5 remains, and any value other
            // than 4 or 5 is also forced to 5.
            if (templateID != 4 && templateID !=5)
            {
                templateID = 5;
            }           
         

            string requestUrl = Request.Url.ToString();////重新定向 网址      

            requestUrl = requestUrl.Remove(requestUrl.LastIndexOf('/') + 1) + templateID.ToString() + "/Default.aspx";
            Response.Redirect(requestUrl);
        }
    }
}
