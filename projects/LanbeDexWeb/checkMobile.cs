/*
 * Decides from the current request whether the client looks like a mobile device: it lower-cases
 * the User-Agent and searches it for any key in mobileKeys, and if none matches, the presence of
 * an X-Wap-Profile header counts as mobile.
 */
using System;
using System.Web;

/// <summary>
/// checkMobile 按当前请求的User-Agent判断是否手机访问
/// </summary>
public class checkMobile
{
    private static string[] mobileKeys = new string[] { "iphone", "ipod", "ipad", "android", "windows phone", "windows ce", "symbian", "blackberry", "opera mini", "opera mobi", "ucweb", "midp", "wap", "mobile" };

    public checkMobile()
    {
    }

    private string userAgent()
    {
        // A missing User-Agent becomes an empty string, which matches no key.
        return (HttpContext.Current.Request.UserAgent ?? "").ToLower();
    }

    public bool isMobileDevice()
    {
        string ua = userAgent();
        foreach (string key in mobileKeys)
        {
            if (ua.Contains(key))
            {
                return true;
            }
        }
        return HttpContext.Current.Request.Headers["X-Wap-Profile"] != null;
    }

    public bool isIphone()
    {
        return userAgent().Contains("iphone");
    }
}
