/*
 * Answers every request with a fixed XML document, a msg element and a read list of four items,
 * sent as text/xml in UTF-8.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Text;
public partial class lanbedexAdmin_web_ajax : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("<?xml version='1.0' encoding='UTF-8' ?>");
        sb.AppendLine("<body>");
        sb.AppendLine("<msg>abcdefghigkmlnopqwstuvwxyz</msg>");
        sb.AppendLine("<read>");
        sb.AppendLine("<li>html</li>");
        sb.AppendLine("<li>Css</li>");
        sb.AppendLine("<li>Js</li>");
        sb.AppendLine("<li>ajax</li>");
        sb.AppendLine("</read>");
        sb.AppendLine("</body>");
        // The content type and charset tell the client to parse the written body as UTF-8 XML.
        this.Response.ContentType = "text/xml";
        this.Response.Charset = "UTF-8";
        this.Response.Write(sb.ToString());
    }
}
