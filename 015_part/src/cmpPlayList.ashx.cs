/*
 * Answers with a fixed XML playlist holding one streamed flv entry, whatever id is passed, and
 * marks the response as not cacheable before ending it.
 */
using System;
using System.Web;


public partial class cmpPlayList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string id = Request.QueryString["id"];
        string strxml = "";
        try
        {

            strxml += "<list>";
            strxml += "<m type=\"2\" src=\"http://192.168.1.121/exunje/01.flv?start={start_bytes}\" lrc=\"\" stream=\"true\" label=\"11\" />";
            strxml += "</list>";



        }
        catch
        {
            // Falls back to an empty list element if building the string throws.
            strxml = "<list></list>";
        }
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Write(strxml);
        Response.Expires = 0;
        Response.Buffer = true;
        Response.ExpiresAbsolute = System.DateTime.Now.AddSeconds(-1);
        Response.AddHeader("pragma", "no-cache");
        Response.CacheControl = "no-cache";
        Response.End();

    }
}
