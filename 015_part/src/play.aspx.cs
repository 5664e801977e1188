/*
 * Turns query parameters into the markup for an embedded media player and stores it, with the
 * movie name, in ViewState for the page template. The url parameter arrives with "*" in place of
 * backslashes. It is restored, HTML-attribute-encoded and placed into the url or SRC parameter of
 * one of several ActiveX object blocks, chosen by the player code in b. An unknown code yields a
 * plain-text request to install a plugin instead of markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class play : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Each of url, name and b is required: if one is missing, QueryString returns null and
        // ToString throws.
        string movieurl = Request.QueryString["url"].ToString();
        // Reverses the "*" substitution made in value.aspx, so "D:*movies*a.rmvb" becomes
        // "D:\movies\a.rmvb".
        movieurl = movieurl.Replace("*", @"\");
        // Encoding after the restore keeps quotes and ampersands in the path from ending the value
        // attributes below early.
        movieurl = HttpUtility.HtmlAttributeEncode(movieurl);
        string moviename = Request.QueryString["name"].ToString();
        string playerType = Request.QueryString["b"].ToString();

        string bofang = "";
        // Player codes are compared case-sensitively, so "BLT" falls through to the install
        // message.
        if (playerType == "blt")
        {
            bofang = "<object id=\"bltplayer\" name=\"bltplayer\" classid=\"CLSID:C3D8F2C7-A508-4724-BC3A-C247058D17EB\" width=\"100%\" height=\"100%\" >";
            bofang += "<param name=\"url\" value=\"" + movieurl + "\" />";
            bofang += "<param name=\"uimode\" value=\"1\" />";
            bofang += "<param name=\"playmode\" value=\"1\" />";
            bofang += "<param name=\"autostart\" value=\"1\" />";
            bofang += "<param name=\"playinplayer\" value=\"0\" />";
            bofang += "</object>";
        }
        else if (playerType == "bf")
        {
            // The bf and bf2009 blocks set the same parameters and differ only in the control id
            // and classid.
            bofang = "<object id=\"player\" name=\"player\" classid=\"CLSID:6BE52E1D-E586-474f-A6E2-1A85A9B4D9FB\" width=\"100%\" height=\"100%\">";
            bofang += "<param name= \"backColor\" value=\"0\"/>";
            bofang += "<param name= \"autoPlay\" value= \"1\"/> ";
            bofang += "<param name= \"titleVisible\" value= \"0\"/>";
            bofang += "<param name= \"controlBarVisible\" value= \"1\"/>";
            bofang += "<param name= \"InfoBarVisible\" value= \"0\"/>";
            bofang += "<param name= \"contextMenuEnable\" value= \"1\"/>";
            bofang += "<param name= \"titleForeColor\" value=\"255\"/> ";
            bofang += "<param name= \"titleBackColor\" value=\"3223857\"/>";
            bofang += "<param name= \"displayMode\" value= \"1\"/>";
            bofang += "<param name=\"url\" value=\"" + movieurl + "\" />";
            bofang += "<param name=\"autostart\" value=\"1\" />";
            bofang += "<param name=\"playinplayer\" value=\"1\" />";
            bofang += "</object>";
        }
        else if (playerType == "bf2009")
        {
            bofang = "<object id=\"StormPlayer\" classid=\"clsid:BDBB259C-9729-484F-BF9D-778149B375B2\" width=\"100%\" height=\"100%\">";
            bofang += "<param name= \"backColor\" value=\"0\"/>";
            bofang += "<param name= \"autoPlay\" value= \"1\"/> ";
            bofang += "<param name= \"titleVisible\" value= \"0\"/>";
            bofang += "<param name= \"controlBarVisible\" value= \"1\"/>";
            bofang += "<param name= \"InfoBarVisible\" value= \"0\"/>";
            bofang += "<param name= \"contextMenuEnable\" value= \"1\"/>";
            bofang += "<param name= \"titleForeColor\" value=\"255\"/> ";
            bofang += "<param name= \"titleBackColor\" value=\"3223857\"/>";
            bofang += "<param name= \"displayMode\" value= \"1\"/>";
            bofang += "<param name=\"url\" value=\"" + movieurl + "\" />";
            bofang += "<param name=\"autostart\" value=\"1\" />";
            bofang += "<param name=\"playinplayer\" value=\"1\" />";
            bofang += "</object>";
        }
        else if (playerType == "real")
        {
            // The real player is split into two controls linked by the same console name, "Clip1".
            // The upper 90% shows the picture and the lower 10% holds the control panel and status
            // bar.
            bofang = "<object ID=\"video1\" CLASSID=\"clsid:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA\" HEIGHT=\"90%\" WIDTH=\"100%\">";
            bofang += "<param name=\"_ExtentX\" value=\"22304\"/>";
            bofang += "<param name=\"_ExtentY\" value=\"14288\"/>";
            bofang += "<param name=\"AUTOSTART\" value=\"-1\"/>";
            bofang += "<param name=\"SHUFFLE\" value=\"0\"/>";
            bofang += "<param name=\"PREFETCH\" value=\"0\"/>";
            bofang += "<param name=\"NOLABELS\" value=\"-1\"/>";
            bofang += "<param name=\"SRC\" value=\"" + movieurl + "\"/>";
            bofang += "<param name=\"CONTROLS\" value=\"ImageWindow\"/>";
            bofang += "<param name=\"CONSOLE\" value=\"Clip1\"/>";
            bofang += "<param name=\"LOOP\" value=\"0\"/>";
            bofang += "<param name=\"NUMLOOP\" value=\"0\"/>";
            bofang += "<param name=\"CENTER\" value=\"0\"/>";
            bofang += "<param name=\"MAINTAINASPECT\" value=\"-1\"/>";
            bofang += "<param name=\"BACKGROUNDCOLOR\" value=\"#000000\"/>";
            bofang += "</object>";
            bofang += "<object ID=\"Object1\" CLASSID=\"clsid:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA\" HEIGHT=\"10%\" WIDTH=\"100%\">";
            bofang += "<param name=\"controls\" value=\"ControlPanel,StatusBar\"/>";
            bofang += "<param name=\"console\" value=\"Clip1\"/>";
            // The nested embed repeats the console and controls settings for browsers that use the
            // plugin type rather than the ActiveX classid.
            bofang += "<embed type=\"audio/x-pn-realaudio-plugin\" CONSOLE=\"Clip1\" CONTROLS=\"ControlPanel,StatusBar\" HEIGHT=\"60\" WIDTH=\"100%\" AUTOSTART=\"true\">";
            bofang += "</object>";
        }
        else
        {
            // This is plain text, not markup, but it is stored under the same ViewState key as the
            // player blocks.
            bofang = "请安装宝丽通或者暴风影音或者real的网页插件！";
        }
        // The movie name is stored as received, without the encoding applied to the url.
        ViewState.Add("title", moviename);
        ViewState.Add("bofang", bofang);
    }
}
