/*
 * Writes a fixed one-entry XML play list, in the same <list>/<m> form as the other play list
 * pages, as a text/xml response with caching turned off, then ends the request.
 */
using System;

using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class cmpPlayList : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{
        string queryString = Request.QueryString["id"];

        string playListString = "";

        try
        {
            playListString += "<list>";

            // This text does not go through string.Format, so {start_bytes} is written with single
            // braces.
            playListString += "<m type=\"2\" src=\"http://192.168.1.121/exunje/01.flv?start={start_bytes}\" lrc=\"\" stream=\"true\" label=\"11\" />";

            playListString += "</list>";
        }
        catch
        {
            playListString = "<list></list>";
        }
        


        // Buffered output is cleared so the response holds only the XML.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Write(playListString);

        Response.Expires = 0;
        Response.Buffer = true;
        Response.ExpiresAbsolute = DateTime.Now.AddSeconds(-1);
        Response.AddHeader("pragma", "no-cache");
        Response.CacheControl = "no-cache";

        Response.End();
	}
}
