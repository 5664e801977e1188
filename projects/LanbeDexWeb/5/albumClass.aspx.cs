/*
 * Builds an HTML list of albums in the 经典影视 top category, grouped by albumClass: first the 电影
 * (movie) subcategory, then the 电视剧 (TV series) one. The result goes into ViewState under
 * "albumHtmlStr" for the page markup. The first row of the information table gates everything:
 * with versionID "3" the string stays empty. For each distinct albumClass, a second query fetches
 * that class's albums with movieCount>0. Classes with no such albums add nothing, and a section
 * heading appears only when at least one class produced links.
 */
using System;
using System.Data;
public partial class albumClass : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LanbeDexConnMySqlDB ConnDataFac = new LanbeDexConnMySqlDB();
        string albumClass = "";
        string albumID = "";
        string albumName = "";
        string albumHtmlStr = "";
        string movieClass = "";
        string tvClass = "";
        string sql = "";
        sql = "select * from information";
        DataSet infoDs = ConnDataFac.getMySqlDataSet(sql);
        string versionID = infoDs.Tables[0].Rows[0]["versionID"].ToString();
        // Rows[0] is read without checking the row count, so the information table must hold at
        // least one row.
        if (versionID != "3")
        {
            int count = 0;
            int album_count = 0;
            DataSet ds = null;
            // "group by albumClass" yields one row per distinct class. Only the albumClass column
            // of those rows is used, as the key for the per-class query inside the loop.
            sql = "SELECT * FROM `netclientdb`.`album` where albumClass1='经典影视' and albumClass2='电影' group by albumClass";
            string sql2 = "SELECT * FROM `netclientdb`.`album` where albumClass1='经典影视' and albumClass2='电视剧' group by albumClass";
            DataSet classDs = ConnDataFac.getMySqlDataSet(sql);
            count = classDs.Tables[0].Rows.Count;
            for (int i = 0; i < count; i++)
            {
                albumClass = classDs.Tables[0].Rows[i]["albumClass"].ToString();
                // Backslashes and single quotes in the class value are doubled so the value stays
                // inside the quoted SQL literal under MySQL's default escaping.
                sql = string.Format("SELECT * FROM `netclientdb`.`album` where albumClass1='经典影视' and albumClass2='电影' and movieCount>0 and albumClass='{0}'", albumClass.Replace("\\", "\\\\").Replace("'", "''"));
                ds = ConnDataFac.getMySqlDataSet(sql);
                album_count = ds.Tables[0].Rows.Count;
                if (album_count > 0)
                {
                    // Each value is encoded for the context it lands in: the class label and link
                    // text are HTML-encoded, while the query-string values are URL-encoded.
                    movieClass += (Server.HtmlEncode(albumClass) + ":");
                    for (int j = 0; j < album_count; j++)
                    {

                        albumID = ds.Tables[0].Rows[j]["albumID"].ToString();
                        albumName = ds.Tables[0].Rows[j]["albumName"].ToString();
                        movieClass += string.Format("<a href=\"mvlist_tag.aspx?albumID={0}&albumName={1}\">{2}</a>&nbsp;&nbsp;", Server.UrlEncode(albumID), Server.UrlEncode(albumName), Server.HtmlEncode(albumName));
                    }
                    movieClass += "<br /><br />";
                }
            }
            if (movieClass.Length > 0)
            {
                albumHtmlStr += "<span class=\"albumClass2\">电影：</span><br /><br />" + movieClass;
            }
            // The TV-series class query was prepared as sql2 before the movie loop because the
            // loop overwrites sql with its per-class queries.
            classDs = ConnDataFac.getMySqlDataSet(sql2);
            count = classDs.Tables[0].Rows.Count;
            for (int i = 0; i < count; i++)
            {
                albumClass = classDs.Tables[0].Rows[i]["albumClass"].ToString();
                sql = string.Format("SELECT * FROM `netclientdb`.`album` where albumClass1='经典影视' and albumClass2='电视剧' and movieCount>0 and albumClass='{0}'", albumClass.Replace("\\", "\\\\").Replace("'", "''"));
                ds = ConnDataFac.getMySqlDataSet(sql);
                album_count = ds.Tables[0].Rows.Count;
                if (album_count > 0)
                {
                    tvClass += (Server.HtmlEncode(albumClass) + ":");
                    for (int j = 0; j < album_count; j++)
                    {

                        albumID = ds.Tables[0].Rows[j]["albumID"].ToString();
                        albumName = ds.Tables[0].Rows[j]["albumName"].ToString();
                        tvClass += string.Format("<a href=\"mvlist_tag.aspx?albumID={0}&albumName={1}\">{2}</a>&nbsp;&nbsp;", Server.UrlEncode(albumID), Server.UrlEncode(albumName), Server.HtmlEncode(albumName));
                    }
                    tvClass += "<br /><br />";
                }
            }
            if (tvClass.Length > 0)
            {
                albumHtmlStr += "<span class=\"albumClass2\">电视剧：</span><br /><br />" + tvClass;
            }
        }
        // The key is added even when the string is empty (versionID "3" or no matching albums), so
        // the markup can always read it.
        this.ViewState.Add("albumHtmlStr", albumHtmlStr);
    }
}
