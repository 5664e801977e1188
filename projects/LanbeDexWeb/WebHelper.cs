/*
 * Static helpers for ASP.NET pages: emitting a script that picks a navigation entry, testing
 * whether a virtual path maps to an existing file, showing alerts, guarding pages by session login
 * flags, and packing four IPv4 octets into one digit string. The login guards read the
 * "adminLogin" and "userLogin" session values, which must be "yes" for the request to continue;
 * users.isUserWithCookie sets the latter. returnBigIP feeds the range lookups in users.isLimitIP
 * and users.isFree.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.MobileControls;
using System.IO;

	public class WebHelper
{
	public WebHelper()
	{}
	 /// <summary>
	 /// Only 4 to 7 select "nav4" to "nav7"; any other n, such as 0 or 2, falls to "nav1". The
	 /// script then calls chooseDefault(), a function the page's own script must define.
	 /// </summary>
	 public static string printM(Int32 n)
	{
	 string s="<SCRIPT type=text/javascript>";
	 if (n==4)
	 {
	   s=s+"var _choose=\"nav4\";";
	 }
	 else if (n==5)
	 {
	   s=s+"var _choose=\"nav5\";";
	 }
	 else if (n==6)
	 {
	   s=s+"var _choose=\"nav6\";";
	 }
	 else if (n==7)
	 {
	   s=s+"var _choose=\"nav7\";";
	 }
	 else
	 {
	   s=s+"var _choose=\"nav1\";";
	 }
	 s=s+"chooseDefault();";
	 s=s+"</SCRIPT>";
	 return s;
	}
	//判断文件是否存在True or False
    public static bool isFile(string xuni)
    {
    // MapPath resolves the path against the current request; any exception, including one from
    // having no current HttpContext, is swallowed and reported as false.
    try
    {        string file = System.Web.HttpContext.Current.Server.MapPath(xuni);
             if (File.Exists(file))
             {
             return true;
             }
    }
    catch { }
    return false;
    }
    //弹出提示信息
    public static string msgBox(System.Web.UI.Page page, string msg, string url)
    {
        // Both branches register under type and key "info", and ASP.NET keeps only the first
        // startup script per type and key, so a second call on the same page in one request adds
        // nothing. An empty url only alerts; otherwise the alert is followed by location.replace
        // to url.
        if (url == "")
        {
            page.ClientScript.RegisterStartupScript(page.ClientScript.GetType(), "info", "<script language=javascript>window.alert('" + msg + "')</script>");
        }
        else
        {
            page.ClientScript.RegisterStartupScript(page.ClientScript.GetType(), "info", "<script language=javascript>window.alert('" + msg + "');location.replace('" + url + "','_self');</script>");
        }
        return msg;
    }

    public static void msgBox2(System.Web.UI.Page page, string msg, string url)
    {
        page.Response.Write(msg);
        // Redirect(url) ends the request, so caller code after msgBox2 does not run.
        page.Response.Redirect(url);
        
    }
    //判断管理员权限
    public static void isAdmin()
    {
        try
        {
            // A missing session entry or any value other than "yes" redirects; the catch redirects
            // too, so a failure reading the session also lands on the login page.
            if (HttpContext.Current.Session["adminLogin"] == null || HttpContext.Current.Session["adminLogin"].ToString() != "yes")
            {
                HttpContext.Current.Response.Redirect("../lanbedexAdmin/login.aspx");
            }
        }
        catch
        {
            HttpContext.Current.Response.Redirect("../lanbedexAdmin/login.aspx");
        }
    }
    //判断用户权限
    public static void isUser()
    {
        try
        {
            if (HttpContext.Current.Session["userLogin"] == null || HttpContext.Current.Session["userLogin"].ToString() != "yes")
            {
                HttpContext.Current.Response.Redirect("~/login.aspx");
            }
        }
        catch
        {
            HttpContext.Current.Response.Redirect("~/login.aspx");
        }
    }

    public static bool testIPNum(int ipNum)
    {
        // Inclusive range: 0 and 255 pass, -1 and 256 fail.
        if (ipNum >= 0 && ipNum <= 255)
        {
            return true;
        }
        return false;
    }
    //万能 返回 IP 十二位数
    public static string returnBigIP(int ip0, int ip1, int ip2, int ip3)
    {
        // ip0 is written unpadded and ip1 to ip3 are padded to three digits, so the numeric order
        // of the result follows address order. Example: 192,168,1,20 gives "192" + "168" + "001" +
        // "020" = "192168001020"; 10,0,0,1 gives "10000000001". An ip0 outside 0 to 255 or an ip1
        // to ip3 above 255 returns "".
        String ipTemp;
        ipTemp = "";
        if (ip0 >= 0 && ip0 <= 255)
        {
            ipTemp = ipTemp + ip0;
        }
        else
        {
            return "";
        }
        if (ip1 < 10 && ip1 >= 0)
        {
            ipTemp = ipTemp + "00" + ip1;
        }
        else if (ip1 < 100)
        {
            ipTemp = ipTemp + "0" + ip1;
        }
        else if (ip1 <= 255)
        {
            ipTemp = ipTemp + ip1;
        }
        else
        {
            return "";
        }


        if (ip2 < 10 && ip2 >= 0)
        {
            ipTemp = ipTemp + "00" + ip2;
        }
        else if (ip2 < 100)
        {
            ipTemp = ipTemp + "0" + ip2;
        }
        else if (ip2 <= 255)
        {
            ipTemp = ipTemp + ip2;
        }
        else
        {
            return "";
        }


        if (ip3 < 10 && ip3 >= 0)
        {
            ipTemp = ipTemp + "00" + ip3;
        }
        else if (ip3 < 100)
        {
            ipTemp = ipTemp + "0" + ip3;
        }
        else if (ip3 <= 255)
        {
            ipTemp = ipTemp + ip3;
        }
        else
        {
            return "";
        }
        return ipTemp;
    }
}

//同一个类的另一个名字
public class AlertBox : WebHelper { }
