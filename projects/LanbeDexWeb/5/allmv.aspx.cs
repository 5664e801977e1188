/*
 * Lists, for each movie class ID from 1 to 14, the single most-played undeleted movie, and under
 * each of those a nested list of every undeleted movie in that class ordered by HitCount.
 * Page_Load fills the outer DataList, and alllist_ItemCreated uses each item's MovieClassID to
 * fill that item's dlTextName list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TELVOVEL;
using System.Data.SqlClient;
using MySql.Data;
using MySql.Data.MySqlClient;

public class allmv : System.Web.UI.Page
{
    protected DataList alllist;

    private LanbeDexConnMySqlDB lanbedexConnMySqlDB = new LanbeDexConnMySqlDB();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Each query returns at most one row, and Merge appends it to dt, taking its columns from
        // the first result, so a class with no movies adds no item.
        DataTable dt = new DataTable("MovieClass");
        for (int i = 1; i < 15; i++)
        { 
        string sql = "select movie.MovieID,movie.MovieName,movie.MoviePlacard,movie.MovieClassID,movieclass.MovieClassName from movie " +
        "join movieclass on (movie.MovieClassID = movieclass.MovieClassID) " +
        "where movie.MovieClassID = " + i.ToString() + " and movie.isDelete = 0 order by HitCount desc limit 1";
        DataSet ds = lanbedexConnMySqlDB.getMySqlDataSet(sql);
        dt.Merge(ds.Tables[0]);
        }
        alllist.DataSource = dt;
        alllist.DataBind(); 
    }
    protected void alllist_ItemCreated(object sender, DataListItemEventArgs e)
    {
        DataRowView drv = e.Item.DataItem as DataRowView;
        string type = drv["MovieClassID"].ToString();
        DataList datalist = e.Item.FindControl("dlTextName") as DataList;

        string sql = string.Format("select MovieID,MovieName from movie where MovieClassID = {0} and isDelete = 0 order by HitCount desc",
            type);
        DataSet ds = lanbedexConnMySqlDB.getMySqlDataSet(sql);
        // A class with no undeleted movies leaves its nested dlTextName list unbound.
        if (ds.Tables[0].Rows.Count > 0)
        {
            datalist.DataSource = ds.Tables[0];
            datalist.DataBind();
        }
    }
}
