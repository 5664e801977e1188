/*
 * Finds key.xml in a FastMovie folder beside the folder of the requested page. It reads the first
 * "name" element within the first ten nodes and transforms its text character by character with
 * OffCode. The result is written as the response body, and a missing file or element gives an
 * empty body.
 */
using System;
using System.Data.Odbc;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

using System.Xml;

public partial class getUserInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string getValue = "";

        string nowpath = Request.Url.ToString();
        nowpath = nowpath.Replace("http://", "");
        nowpath = nowpath.Substring(nowpath.IndexOf("/"));

        string keyPath = Server.MapPath("~" + nowpath);
        // Continuing the example, if MapPath gives "C:\web\site\getUserInfo.aspx", the first
        // Remove drops the file name ("C:\web\site"). The second keeps text up to the next
        // separator ("C:\web\"), and the combine gives "C:\web\FastMovie\key.xml".
        keyPath = keyPath.Remove(keyPath.LastIndexOf(Path.DirectorySeparatorChar));
        keyPath = keyPath.Remove(keyPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
        keyPath += Path.Combine("FastMovie", "key.xml");

        if (File.Exists(keyPath))
        {
            getValue = GetNameValue(keyPath);
        }


        Response.Write(getValue);
    }

    /// <summary>
    /// 获取名称
    /// </summary>
    public string GetNameValue(string keyPath)
    {
        string value = "";


        XmlReader reader = XmlReader.Create(keyPath);
        int xmlHang = 0;
        while (reader.Read())
        {
            // xmlHang counts the nodes read; after ten nodes without a "name" element the loop
            // stops and "" is returned.
            xmlHang++;

            if (reader.NodeType == XmlNodeType.Element && reader.Name == "name")
            {
                // ReadString takes the element's text, and "\0" characters left by the transform
                // are removed.
                value = OffCode(reader.ReadString(), "abcdefgh12345678");
                value = value.Replace("\0", "");
                break;
            }

            if (xmlHang == 10)
            {
                break;
            }
        }
        reader.Close();


        return value;
    }

    /// <summary>
    /// 解密
    /// </summary>
    public string OffCode(string key, string code)
    {
        // Copies code into mi, then for each character of key stores key[i] minus mi[i] as a
        // character; e.g. 100 minus 48 gives character 52. Any exception returns "". This happens
        // when key is longer than code, which overruns mi, or when a difference is negative, which
        // makes Convert.ToChar throw.
        char[] mi = new char[code.Length];
        string mw = "";
        try
        {
            for (int i = 0; i < code.Length; i++)
            {
                mi[i] = Convert.ToChar(code[i]);
            }

            int x = 0;
            int y = 0;

            for (int i = 0; i < key.Length; i++)
            {
                x = Convert.ToInt32(key[i]);
                y = Convert.ToInt32(mi[i]);
                mi[i] = Convert.ToChar(x - y);
                // A whitespace result fails this test and is left out, so the output can be
                // shorter than key.
                if (mi[i].ToString().Trim().Length > 0 && mi[i].ToString().Trim() != "")
                {
                    mw += mi[i].ToString();
                }
            }
        }
        catch
        {
            mw = "";
        }
        return mw;
    }
}
