/*
 * Searches movie names for the trimmed, URL-decoded txt parameter and returns up to 100 ID and
 * name pairs as gb2312 XML. Text that is empty or 20 characters or longer gives an empty root.
 */
using System;
using System.Web;
using System.Text;

using System.Data;

public partial class m_hiddenSearch : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendLine("<?xml version='1.0' encoding='gb2312'?><root>");


        LanbeDexConnMySqlDB myConn = new LanbeDexConnMySqlDB();

        

        // An absent txt defaults to "0", so the request then searches for names that contain "0".
        string txt = Request.QueryString["txt"] ?? "0";

        txt = Server.UrlDecode(txt);

        txt = txt.Trim();


        string sqlStr="select movieID,movieName from movie where IsDelete=false";
        // Only text of 1 to 19 characters after trimming is searched.
        if (txt.Length > 0 && txt.Length<20)
        {
            // Backslashes and single quotes are doubled before the text goes into the LIKE
            // literal. A % or _ in the text still acts as a wildcard.
            sqlStr += string.Format(" and movieName like '%{0}%'", txt.Replace("\\", "\\\\").Replace("'", "''"));
            sqlStr += " limit 100";

            DataSet ds = myConn.getMySqlDataSet(sqlStr);
            int count = ds.Tables[0].Rows.Count;
            if (count > 0)
            {
                string movieID = "";
                string movieName = "";
                for (int i = 0; i < count; i++)
                {
                    sb.AppendLine("<movie>");
                    movieID = ds.Tables[0].Rows[i]["movieID"].ToString();
                    sb.AppendLine(string.Format("<movieID>{0}</movieID>", movieID));

                    movieName = ds.Tables[0].Rows[i]["movieName"].ToString();
                    sb.AppendLine(string.Format("<movieName>{0}</movieName>", System.Security.SecurityElement.Escape(movieName)));

                    sb.AppendLine("</movie>");
                }
            }
        }

        sb.AppendLine("</root>");

        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312";

        Response.Write(sb);

        Response.End();
    }
}
