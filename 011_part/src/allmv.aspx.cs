/*
 * Lists movies grouped by class. Page_Load queries each class ID from 1 to 14 for its single
 * most-hit non-deleted movie, merges the rows into one DataTable and binds it to the alllist
 * DataList. Binding raises alllist_ItemCreated for every item; it queries all non-deleted movies
 * of that item's class by HitCount and binds them to the nested dlTextName list. Both queries run
 * on every request, postbacks included.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class allmv : System.Web.UI.Page
{
    LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();
    protected void Page_Load(object sender, EventArgs e)
    {
        DataTable dataTable = new DataTable("MovieClass");
        //各个类型最热门的电影，每类只查存1部
        for (int i = 1; i < 15; i++)
        {
            string sql1 = "select movie.MovieID,movie.MovieName,movie.MoviePlacard,movie.MovieClassID,movieclass.MovieClassName from movie join movieclass on (movie.MovieClassID = movieclass.MovieClassID) where movie.MovieClassID = " + i.ToString() + " and movie.isDelete = 0 order by HitCount desc limit 1";
            DataSet dataSet1 = lanbedexConnMySqlDB.getMySqlDataSet(sql1);
            // Merge appends each one-row result. A class with no matching movie adds nothing, so
            // the table can hold fewer than 14 rows.
            dataTable.Merge(dataSet1.Tables[0]);
        }
        alllist.DataSource = dataTable;
        alllist.DataBind();
    }

    protected void alllist_ItemCreated(object sender, DataListItemEventArgs e)
    {
        // DataItem is only available while data binding is running. When items are recreated
        // without binding, row is null and the item is left as it is.
        DataRowView row = e.Item.DataItem as DataRowView;
        if (row == null)
        {
            return;
        }
        string classID = row["MovieClassID"].ToString();
        DataList innerDataList = e.Item.FindControl("dlTextName") as DataList;
        string sql2 = string.Format("select MovieID,MovieName from movie where MovieClassID = {0} and isDelete = 0 order by HitCount desc", classID);
        DataSet dataset2 = lanbedexConnMySqlDB.getMySqlDataSet(sql2);
        // An empty class leaves the nested list unbound.
        if (dataset2.Tables[0].Rows.Count > 0)
        {
            innerDataList.DataSource = dataset2.Tables[0];
            innerDataList.DataBind();
        }
    }
}
