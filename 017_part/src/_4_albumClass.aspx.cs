/*
 * Builds an HTML block of album links and stores it in ViewState under albumHtmlStr, but only when
 * versionID is 1 or 4. Page_Load reads versionID from the first row of the information table. It
 * then lists the distinct albumClass values for the movie category, followed by the TV-series
 * category. For each class it runs a second query for albums whose movieCount is above zero. A
 * class that yields albums adds its name, one mvlist_tag.aspx link per album carrying albumID and
 * albumName, and a break. Each category heading is added only when its text is non-empty, and for
 * any other versionID the stored string stays empty.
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
using System.Data.Odbc;
using MySql.Data;
using MySql.Data.MySqlClient;

public partial class albumClass : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        LanbeDexConnMySqlDB connMySqlDB = new LanbeDexConnMySqlDB();
        string albumClass = "";
        string albumID = "";
        string albumName = "";
        string albumHtmlStr = "";

        string movieJishu = "";
        string tvJishu = "";

        //一、自动获取系统配置当前版本信息
        string sqlVersion = "select * from information";
        DataSet ds = connMySqlDB.getMySqlDataSet(sqlVersion);
        // Assumes information has at least one row; Rows[0] throws IndexOutOfRangeException on an
        // empty table.
        string versionID = ds.Tables[0].Rows[0]["versionID"].ToString();


        if (versionID == "1" || versionID == "4")//影视版是过滤出只包含电影、电视剧的专辑信息
        {
            int maxNum = 0;
            int schemaCount = 0;
            DataSet dsChildTitle = null;

            // group by albumClass returns one row per distinct class, and only that column is
            // read, so which album row represents the group does not matter.
            string sql = "SELECT * FROM `netclientdb`.`album` where albumClass1='经典影视' and albumClass2='电影' group by albumClass";//电影查询,获取电影分类
            string sql2 = "SELECT * FROM `netclientdb`.`album` where albumClass1='经典影视' and albumClass2='电视剧' group by albumClass";//电视剧查询



            DataSet ds_movie = connMySqlDB.getMySqlDataSet(sql);
            maxNum = ds_movie.Tables[0].Rows.Count;

            for (int j = 0; j < maxNum; j++)
            {
                albumClass = ds_movie.Tables[0].Rows[j]["albumClass"].ToString();//获取电影分类
                // The class name read back from the database goes through escapeSql before being
                // inlined, since it may itself contain a quote or backslash.
                sql = string.Format("SELECT * FROM `netclientdb`.`album` where albumClass1='经典影视' and albumClass2='电影' and movieCount>0 and albumClass='{0}'", escapeSql(albumClass));//一次查出一个类型的子专辑不需要分页
                dsChildTitle = connMySqlDB.getMySqlDataSet(sql);
                schemaCount = dsChildTitle.Tables[0].Rows.Count;
                // A class whose albums all have movieCount 0 returns no rows here and adds no
                // heading, so movieJishu stays empty if no class qualifies.
                if (schemaCount > 0)
                {
                    movieJishu = movieJishu + albumClass + ":";
                    for (int i = 0; i < schemaCount; i++)
                    {
                        albumID = dsChildTitle.Tables[0].Rows[i]["albumID"].ToString();
                        albumName = dsChildTitle.Tables[0].Rows[i]["albumName"].ToString();
                        movieJishu += string.Format("<a href=\"mvlist_tag.aspx?albumID={0}&albumName={1}\">{2}</a>&nbsp;&nbsp;", albumID, albumName, albumName);
                    }
                    movieJishu += "<br /><br />";
                }
            }

            // The category heading is prepended only when some class produced links, so an empty
            // movie section leaves no title.
            if (movieJishu.Length > 0)
            {
                albumHtmlStr += "<span class=\"albumClass2\">电影：</span><br /><br />" + movieJishu;
            }
            ///////电视剧

            ds_movie = connMySqlDB.getMySqlDataSet(sql2);
            // ds_movie, maxNum and sql are reused for the TV-series pass; each is overwritten
            // before use, so nothing carries over from the movie pass.
            maxNum = ds_movie.Tables[0].Rows.Count;
            for (int j = 0; j < maxNum; j++)
            {
                albumClass = ds_movie.Tables[0].Rows[j]["albumClass"].ToString();//获取专辑分类
                sql = string.Format("SELECT * FROM `netclientdb`.`album` where albumClass1='经典影视' and albumClass2='电视剧' and movieCount>0 and albumClass='{0}'", escapeSql(albumClass));//一次查出一个类型的子专辑不需要分页
                dsChildTitle = connMySqlDB.getMySqlDataSet(sql);
                schemaCount = dsChildTitle.Tables[0].Rows.Count;
                if (schemaCount > 0)
                {
                    tvJishu = tvJishu + albumClass + ":";
                    for (int i = 0; i < schemaCount; i++)
                    {
                        albumID = dsChildTitle.Tables[0].Rows[i]["albumID"].ToString();
                        albumName = dsChildTitle.Tables[0].Rows[i]["albumName"].ToString();
                        tvJishu += string.Format("<a href=\"mvlist_tag.aspx?albumID={0}&albumName={1}\">{2}</a>&nbsp;&nbsp;", albumID, albumName, albumName);
                    }
                    tvJishu += "<br /><br />";
                }
            }
            // Same rule as for movies: no TV-series heading unless at least one class produced
            // links.
            if (tvJishu.Length > 0)
            {
                albumHtmlStr += "<span class=\"albumClass2\">电视剧：</span><br /><br />" + tvJishu;
            }
        }
        // Added outside the version check, so the key is set on every load, with an empty string
        // when versionID is neither 1 nor 4.
        ViewState.Add("albumHtmlStr",albumHtmlStr);
    }

    /// <summary>
    /// 转义SQL字符串中的特殊字符
    /// </summary>
    private static string escapeSql(string value)
    {
        // Backslashes are doubled because MySQL treats a backslash in a quoted literal as an
        // escape, and single quotes are doubled to stay inside the literal; for example a'b\c
        // becomes a''b\\c.
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
}
