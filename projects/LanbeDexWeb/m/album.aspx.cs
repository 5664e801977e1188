/*
 * Lists the albums of one album class as HTML links. Page_Load takes the class from the query
 * string and queries album_m for albums with at least one movie, sorted by letters. Each row
 * becomes a link to albumList.aspx carrying the album's ID and name, and the link HTML and the
 * encoded class name are stored in ViewState.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

public partial class m_album : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // With no albumClass parameter the default class is used, so a bare request still lists
        // something.
        string albumClass = Request.QueryString["albumClass"] ?? "经典系列";
        
        string albumClassID = "";
        string albumClassName = "";

        StringBuilder albumClassHtml = new StringBuilder();

        string sqlstr1 = "";

        // Only the exact value 经典影视 is matched against albumClass1; every other value, including
        // the default, filters on albumClass.
        if (albumClass == "经典影视")
        {
            sqlstr1 = string.Format("select albumID,albumName,albumPic from album_m where movieCount>0 and albumClass1='{0}' order by letters asc", albumClass.Replace("\\", "\\\\").Replace("'", "''"));
        }
        else {
            sqlstr1 = string.Format("select albumID,albumName,albumPic from album_m where movieCount>0 and albumClass='{0}' order by letters asc", albumClass.Replace("\\", "\\\\").Replace("'", "''"));
    }
        
        DataSet dSet = null;
        LanbeDexConnMySqlDB LanbeDexConnDB = new LanbeDexConnMySqlDB();
        dSet = LanbeDexConnDB.getMySqlDataSet(sqlstr1);

        // A null DataSet and a zero-row result both produce the same single placeholder link.
        if (dSet != null)
        {
            int iRowIndex = dSet.Tables[0].Rows.Count;
            if (iRowIndex > 0)
            {
                for (int i = 0; i < iRowIndex; i++)
                {
                    albumClassID = dSet.Tables[0].Rows[i]["albumID"].ToString();
                    albumClassName = dSet.Tables[0].Rows[i]["albumName"].ToString();

                    // The name is URL-encoded for the query string and HTML-encoded for the
                    // visible text; albumID is written as stored.
                    albumClassHtml.AppendFormat("<a href=\"albumList.aspx?albumID={0}&albumName={1}\"><span class=\"al\">{2}</span><span class=\"ar\">》</span></a>", albumClassID, Server.UrlEncode(albumClassName), HttpUtility.HtmlEncode(albumClassName));
                }
            }
            else {
                albumClassHtml.Append("<a href=\"#\">没有您想查看的信息</a>");
            }
        }
        else {
            albumClassHtml.Append("<a href=\"#\">没有您想查看的信息</a>");
        }

        this.ViewState.Add("albumClass", HttpUtility.HtmlEncode(albumClass));
        this.ViewState.Add("albumClassHtml", albumClassHtml.ToString());
    }
}
