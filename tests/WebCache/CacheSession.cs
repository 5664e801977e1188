using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using MySql.Data.MySqlClient;

namespace Tests.WebCache
{
    // A browser session of the cache admin site (lanbedexCache/) on the running site at SITE_URL,
    // and the database rows of the tests.
    public class CacheSession
    {
        public const string Conn = "server=127.0.0.1;port=3308;uid=root;pwd=your_password;database=netclientdb";
        static readonly Encoding Gb = Encoding.GetEncoding("GB2312");
        readonly CookieContainer cookies = new CookieContainer();
        public int Status;
        public string Location;

        public static string Url(string path)
        {
            return (Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/") + "lanbedexCache/" + path;
        }

        // GET or (with a form) POST; redirects are not followed. The referer is a page of lanbedexCache/.
        public string Send(string path, string form = null, string referer = null)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Url(path));
            req.CookieContainer = cookies;
            req.AllowAutoRedirect = false;
            if (referer != null) req.Referer = Url(referer);
            if (form != null)
            {
                byte[] body = Gb.GetBytes(form);
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                using (Stream s = req.GetRequestStream()) s.Write(body, 0, body.Length);
            }
            HttpWebResponse res;
            try { res = (HttpWebResponse)req.GetResponse(); }
            catch (WebException e) when (e.Response != null) { res = (HttpWebResponse)e.Response; }
            using (res)
            using (StreamReader r = new StreamReader(res.GetResponseStream(), Gb))
            {
                Status = (int)res.StatusCode;
                Location = res.Headers["Location"];
                return r.ReadToEnd();
            }
        }

        public XmlDocument Xml(string path, string referer = null)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Send(path, null, referer));
            return doc;
        }

        public static string Msg(XmlDocument doc)
        {
            return doc.SelectSingleNode("/root/result/msg").InnerText;
        }

        // The login form's post as the given admin (a row of adminInfo).
        public static CacheSession LoggedIn(string adminID, string password)
        {
            CacheSession s = new CacheSession();
            s.Send("default.aspx", "txtUserName=" + adminID + "&txtPassword=" + password);
            return s;
        }

        public static int Exec(string sql, params object[] args)
        {
            return MySqlHelper.ExecuteNonQuery(Conn, sql, Params(args));
        }

        public static object Scalar(string sql, params object[] args)
        {
            return MySqlHelper.ExecuteScalar(Conn, sql, Params(args));
        }

        static MySqlParameter[] Params(object[] args)
        {
            MySqlParameter[] p = new MySqlParameter[args.Length];
            for (int i = 0; i < args.Length; i++) p[i] = new MySqlParameter("@" + i, args[i]);
            return p;
        }
    }
}
