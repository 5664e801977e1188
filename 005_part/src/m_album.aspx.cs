/*
 * Lists the albums of one category that have at least one movie, ordered by the letters column.
 * Each album links to albumList.aspx with its ID and name. The category comes from the query
 * string and defaults to "经典系列". The link HTML and the encoded category name go to ViewState.
 */
using System;
using System.Data;
using System.Web;

using System.Text;


public partial class m_album : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e) {
        string albumClass = Request.QueryString["albumClass"] ?? "经典系列";

        string albumID = "";
        string albumName = "";

        StringBuilder sb = new StringBuilder();
        
        string sqlStr = "";
        // Only the value "经典影视" is matched against the albumClass1 column. Every other value is
        // matched against albumClass.
        if (albumClass == "经典影视")
        {
            sqlStr = string.Format("select albumID,albumName,albumPic from album where movieCount>0 and albumClass1='{0}' order by letters asc", albumClass.Replace("\\", "\\\\").Replace("'", "''"));
        }
        else
        {
            sqlStr = string.Format("select albumID,albumName,albumPic from album where movieCount>0 and albumClass='{0}' order by letters asc", albumClass.Replace("\\", "\\\\").Replace("'", "''"));
        }
        DataSet ds = null;
        LanbeDexConnMySqlDB myConn = new LanbeDexConnMySqlDB();
        ds = myConn.getMySqlDataSet(sqlStr);
        // A null DataSet and an empty result both produce the same single placeholder link.
        if (ds != null)
        {
            int count = ds.Tables[0].Rows.Count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    albumID=ds.Tables[0].Rows[i]["albumID"].ToString();
                    albumName=ds.Tables[0].Rows[i]["albumName"].ToString();

                    // The ID and name are URL-encoded for the query string, and the name is
                    // HTML-encoded for display. Passing the name lets albumList.aspx show a title
                    // without looking the album up.
                    sb.AppendFormat("<a href=\"albumList.aspx?albumID={0}&albumName={1}\"><span class=\"al\">{2}</span><span class=\"ar\">》</span></a>", HttpUtility.UrlEncode(albumID), Server.UrlEncode(albumName), HttpUtility.HtmlEncode(albumName));
                }
                
            }
            else
            {
                sb.Append("<a href=\"#\">没有您想查看的信息</a>");
            }
        }
        else
        {
            sb.Append("<a href=\"#\">没有您想查看的信息</a>");
        }




        // The category is stored already HTML-encoded.
        ViewState.Add("albumClass", HttpUtility.HtmlEncode(albumClass));
        ViewState.Add("albumClassHtml", sb.ToString());
    }
}
