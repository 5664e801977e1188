/*
 * Builds the HTML for an embedded player object chosen by the b query value and stores it,
 * together with the name value as the title, in ViewState. The url value has each * turned back
 * into a backslash and is attribute-encoded before it is placed into a param tag. The values
 * "blt", "bf", "bf2009" and "real" each select their own object markup; any other value stores a
 * plain message instead.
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
        // A missing url, name or b query value makes ToString throw, so all three must be present.
        string movieUrl = Request.QueryString["url"].ToString();
        // Reverses the backslash-to-* replacement made in value.aspx; for example, D:*a*1.mp4
        // becomes D:\a\1.mp4.
        movieUrl=movieUrl.Replace("*","\\");
        // HtmlAttributeEncode writes quotes, ampersands and < as entities, so these characters
        // appear encoded inside the double-quoted value attribute.
        movieUrl = HttpUtility.HtmlAttributeEncode(movieUrl);
        string movieName = Request.QueryString["name"].ToString();
        string buttonValue = Request.QueryString["b"].ToString();
        string playerStr = "";       

        // Each branch concatenates one object tag whose url or SRC param carries movieUrl; every
        // other param value is fixed.
        if (buttonValue == "blt")
        {
            playerStr = "<object id=\"bltplayer\" name=\"bltplayer\" classid=\"CLSID:C3D8F2C7-A508-4724-BC3A-C247058D17EB\" width=\"100%\" height=\"100%\" >";
            playerStr += "<param name=\"url\" value=\"" + movieUrl + "\" />";
            playerStr += "<param name=\"uimode\" value=\"1\" />";
            playerStr += "<param name=\"playmode\" value=\"1\" />";
            playerStr += "<param name=\"autostart\" value=\"1\" />";
            playerStr += "<param name=\"playinplayer\" value=\"0\" />";
            playerStr += "</object>";
        }
        else if (buttonValue == "bf")
        {
            playerStr = "<object id=\"player\" name=\"player\" classid=\"CLSID:6BE52E1D-E586-474f-A6E2-1A85A9B4D9FB\" width=\"100%\" height=\"100%\">";
            playerStr += "<param name= \"backColor\" value=\"0\"/>";
            playerStr += "<param name= \"autoPlay\" value= \"1\"/> ";
            playerStr += "<param name= \"titleVisible\" value= \"0\"/>";
            playerStr += "<param name= \"controlBarVisible\" value= \"1\"/>";
            playerStr += "<param name= \"InfoBarVisible\" value= \"0\"/>";
            playerStr += "<param name= \"contextMenuEnable\" value= \"1\"/>";
            playerStr += "<param name= \"titleForeColor\" value=\"255\"/> ";
            playerStr += "<param name= \"titleBackColor\" value=\"3223857\"/>";
            playerStr += "<param name= \"displayMode\" value= \"1\"/>";
            playerStr += "<param name=\"url\" value=\"" + movieUrl + "\" />";
            playerStr += "<param name=\"autostart\" value=\"1\" />";
            playerStr += "<param name=\"playinplayer\" value=\"1\" />";
            playerStr += "</object>";
        }
        else if (buttonValue == "bf2009")
        {
            // The bf and bf2009 branches write the same param list and differ only in the object's
            // id, name attribute and classid.
            playerStr = "<object id=\"StormPlayer\" classid=\"clsid:BDBB259C-9729-484F-BF9D-778149B375B2\" width=\"100%\" height=\"100%\">";
            playerStr += "<param name= \"backColor\" value=\"0\"/>";
            playerStr += "<param name= \"autoPlay\" value= \"1\"/> ";
            playerStr += "<param name= \"titleVisible\" value= \"0\"/>";
            playerStr += "<param name= \"controlBarVisible\" value= \"1\"/>";
            playerStr += "<param name= \"InfoBarVisible\" value= \"0\"/>";
            playerStr += "<param name= \"contextMenuEnable\" value= \"1\"/>";
            playerStr += "<param name= \"titleForeColor\" value=\"255\"/> ";
            playerStr += "<param name= \"titleBackColor\" value=\"3223857\"/>";
            playerStr += "<param name= \"displayMode\" value= \"1\"/>";
            playerStr += "<param name=\"url\" value=\"" + movieUrl + "\" />";
            playerStr += "<param name=\"autostart\" value=\"1\" />";
            playerStr += "<param name=\"playinplayer\" value=\"1\" />";
            playerStr += "</object>";
        }
        else if (buttonValue == "real")
        {
            // The real branch writes two objects that share the console value Clip1. The upper one
            // is 90% high and carries the SRC param; the lower one is 10% high, holds the control
            // panel and status bar, and includes an embed element.
            playerStr = "<object ID=\"video1\" CLASSID=\"clsid:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA\" HEIGHT=\"90%\" WIDTH=\"100%\">";
            playerStr += "<param name=\"_ExtentX\" value=\"22304\"/>";
            playerStr += "<param name=\"_ExtentY\" value=\"14288\"/>";
            playerStr += "<param name=\"AUTOSTART\" value=\"-1\"/>";
            playerStr += "<param name=\"SHUFFLE\" value=\"0\"/>";
            playerStr += "<param name=\"PREFETCH\" value=\"0\"/>";
            playerStr += "<param name=\"NOLABELS\" value=\"-1\"/>";
            playerStr += "<param name=\"SRC\" value=\"" + movieUrl + "\"/>";
            playerStr += "<param name=\"CONTROLS\" value=\"ImageWindow\"/>";
            playerStr += "<param name=\"CONSOLE\" value=\"Clip1\"/>";
            playerStr += "<param name=\"LOOP\" value=\"0\"/>";
            playerStr += "<param name=\"NUMLOOP\" value=\"0\"/>";
            playerStr += "<param name=\"CENTER\" value=\"0\"/>";
            playerStr += "<param name=\"MAINTAINASPECT\" value=\"-1\"/>";
            playerStr += "<param name=\"BACKGROUNDCOLOR\" value=\"#000000\"/>";
            playerStr += "</object>";
            playerStr += "<object ID=\"Object1\" CLASSID=\"clsid:CFCDAA03-8BE4-11CF-B84B-0020AFBBCCFA\" HEIGHT=\"10%\" WIDTH=\"100%\">";
            playerStr += "<param name=\"controls\" value=\"ControlPanel,StatusBar\"/>";
            playerStr += "<param name=\"console\" value=\"Clip1\"/>";
            playerStr += "<embed type=\"audio/x-pn-realaudio-plugin\" CONSOLE=\"Clip1\" CONTROLS=\"ControlPanel,StatusBar\" HEIGHT=\"60\" WIDTH=\"100%\" AUTOSTART=\"true\">";
            playerStr += "</object>";
        }
        else
        {
            // Any other b value, including an empty one, stores this message text in place of
            // player markup.
            playerStr = "请安装宝丽通或者暴风影音或者real的网页插件！";
        }
        // Both values are set on every load, postbacks included, so the markup is always rebuilt
        // from the current query string.
        this.ViewState.Add("title", movieName);
        this.ViewState.Add("bofang", playerStr);
    }
}
