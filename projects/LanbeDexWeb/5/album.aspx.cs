/*
 * Lists the albums of one albumClass, taken from the query string with a fixed class name as
 * default, as linked poster cards. The class value is escaped for backslashes and quotes before it
 * goes into the SQL. Rows with movieCount above zero come back ordered by letters, and each card
 * links to mvlist_tag.aspx with the album ID and URL-encoded name. The finished HTML, with a
 * header tip and an empty-result message, is stored in ViewState under albumClassHtml on every
 * request, postbacks included.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class album : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing albumClass parameter falls back to a fixed class name; an empty one stays
        // empty.
        string albumClass = Request.QueryString["albumClass"] ?? "经典系列";
        string albumPic = "";
        string albumId = "";
        string albumName = "";

        System.Text.StringBuilder str = new System.Text.StringBuilder();
        str.Append("<div class=\"mAlbumTip\">");
        str.Append(HttpUtility.HtmlEncode(albumClass));
        str.Append("：排列顺序是按名字第一个字的拼音首字母从0→9→A→Z</div>");

        // Backslashes are doubled first, then single quotes, so a value like O'x becomes O''x
        // inside the quoted literal.
        string albumSql = string.Format("select albumID,albumName,albumPic from album where movieCount>0 and albumClass='{0}' order by letters asc", albumClass.Replace("\\", "\\\\").Replace("'", "''"));
        DataSet ds = null;
        LanbeDexConnMySqlDB cc = new LanbeDexConnMySqlDB();
        ds = cc.getMySqlDataSet(albumSql);

        str.Append("<div class=\"movieList\">");
        // A null DataSet and an empty result both produce the same message inside the movieList
        // div.
        if (ds != null)
        {
            int num = ds.Tables[0].Rows.Count;
            
            if (num > 0)
            {
                for (int i = 0; i < num; i++)
                {
                    str.Append("<div class=\"movieListOne\">");
                    albumId = ds.Tables[0].Rows[i]["albumID"].ToString();
                    albumName = ds.Tables[0].Rows[i]["albumName"].ToString();
                    albumPic = ds.Tables[0].Rows[i]["albumPic"].ToString();
                    
                    // A stored path like "x\y\a.jpg" becomes "../pic/a.jpg"; a value with no
                    // backslash is treated as missing and shows the placeholder image.
                    albumPic = albumPic.Contains("\\") ? "../pic/" + albumPic.Substring(albumPic.LastIndexOf("\\") + 1) : "images/nopicture.jpg";
                    
                    // The album name is URL-encoded in the query string and HTML-encoded in alt,
                    // title and link text.
                    str.AppendFormat("<a href=\"mvlist_tag.aspx?albumID={0}&albumName={1}\"><img alt=\"{2}\" src=\"{3}\" onerror=\"src='images/nopicture.jpg'\" /></a>", albumId, Server.UrlEncode(albumName), HttpUtility.HtmlEncode(albumName), albumPic);
                    str.AppendFormat("<h3><a href=\"mvlist_tag.aspx?albumID={0}&albumName={1}\" title=\"{2}\">{3}</a></h3>", albumId, Server.UrlEncode(albumName), HttpUtility.HtmlEncode(albumName), HttpUtility.HtmlEncode(albumName));
                    str.Append("</div>");
                }
            }
            else
            {
                str.Append("没有您想查看的信息");
            }
        }
        else
        {
            str.Append("没有您想查看的信息");
        }
        str.Append("</div>");
        ViewState.Add("albumClassHtml", str.ToString());
    }
}
