/*
 * Each request goes through Send, which keeps cookies in one container and turns off automatic
 * redirects, so a test can read Location. Send also decodes the reply as GB2312 and keeps it in
 * Html. PostBack rebuilds the form fields of that stored page with FormFields, applies the test's
 * overrides and posts them to the URL the page came from. Scalar and Exec run SQL against
 * netclientdb with positional parameters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;

namespace Tests.WebAdmin
{
    // One browser on the running site (SITE_URL): its cookies, GB2312 pages, and WebForms postbacks
    // that send the fields of the last page as a browser would.
    public class WebSession
    {
        public const string Db = "server=127.0.0.1;port=3308;uid=root;pwd=your_password;database=netclientdb;charset=utf8mb4";
        /// <summary>
        /// SITE_URL overrides the default local address; paths passed to Get are resolved against
        /// it.
        /// </summary>
        public static readonly string Site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/";
        static readonly Encoding Gb = Encoding.GetEncoding("gb2312");
        readonly CookieContainer cookies = new CookieContainer();
        public string Html = "";
        public string Location;
        public string ContentType;
        public string UserAgent;
        /// <summary>
        /// The absolute URL of the last request, sent as the next request's Referer and used as
        /// PostBack's target.
        /// </summary>
        string url;

        public string Get(string path)
        {
            return Send(path, null);
        }

        // Posts the form of the last page back to it; fields are name/value pairs, a null value leaves the field out.
        public string PostBack(params string[] fields)
        {
            var form = FormFields(Html);
            // fields alternates name and value: ("txtName", "x", "flag", null) sets txtName to x
            // and drops flag from what the page had.
            for (int i = 0; i < fields.Length; i += 2)
            {
                if (fields[i + 1] == null) form.Remove(fields[i]); else form[fields[i]] = fields[i + 1];
            }
            // Values are percent-encoded with Encode, while names go as they are, in the
            // dictionary's order.
            return Send(url, string.Join("&", form.Select(f => f.Key + "=" + Encode(f.Value))));
        }

        string Send(string path, string body)
        {
            string referer = url;
            // A path with a leading slash resolves from the host root, one without from Site's
            // path, and an absolute URL replaces it.
            url = new Uri(new Uri(Site), path).ToString();
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Referer = referer;
            request.CookieContainer = cookies;
            // Redirects are not followed, so a 302 leaves its target in Location and its body in
            // Html.
            request.AllowAutoRedirect = false;
            request.UserAgent = UserAgent;
            if (body != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // The body is sent as ASCII, which fits the values because Encode leaves only
                // ASCII letters, digits and %XX escapes.
                byte[] data = Encoding.ASCII.GetBytes(body);
                using (var s = request.GetRequestStream()) s.Write(data, 0, data.Length);
            }
            HttpWebResponse response;
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), Gb))
            {
                Location = response.Headers["Location"];
                ContentType = response.ContentType;
                Html = reader.ReadToEnd();
            }
            return Html;
        }

        // A query or form value as the site reads it (GB2312, percent-encoded).
        public static string Encode(string value)
        {
            // Each GB2312 byte below 128 that is a letter or digit stays as is, and every other
            // byte becomes %XX in upper-case hex: a space becomes %20, and each Chinese character
            // yields two escapes.
            return string.Concat(Gb.GetBytes(value).Select(b => char.IsLetterOrDigit((char)b) && b < 128 ? ((char)b).ToString() : "%" + b.ToString("X2")));
        }

        static Dictionary<string, string> FormFields(string html)
        {
            var form = new Dictionary<string, string>();
            // Inputs without a name, submit and button inputs, and unchecked checkboxes are left
            // out, so a postback names its button itself, as Admin does; a checked box with no
            // value sends "on".
            foreach (Match m in Regex.Matches(html, "<input [^>]*>"))
            {
                string name = Attr(m.Value, "name"), type = Attr(m.Value, "type") ?? "text";
                // "checked" is looked for anywhere in the tag's text.
                if (name == null || type == "submit" || type == "button" || (type == "checkbox" && !m.Value.Contains("checked"))) continue;
                form[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : ""));
            }
            foreach (Match m in Regex.Matches(html, "<select [^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // The option marked selected wins, otherwise the first one; options without a
                // double-quoted value attribute are not seen.
                var options = Regex.Matches(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"").Cast<Match>().ToList();
                var chosen = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? options.FirstOrDefault();
                if (chosen != null) form[m.Groups[1].Value] = WebUtility.HtmlDecode(chosen.Groups[1].Value);
            }
            return form;
        }

        static string Attr(string tag, string name)
        {
            // Only double-quoted attributes preceded by a space are found; anything else gives
            // null.
            var m = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        // Logs in as the site's administrator (bootstrapping the admin tables first, as the admin start page does).
        public static WebSession Admin(string name = "admin", string password = "admin888")
        {
            var web = new WebSession();
            web.Get("lanbedexAdmin/Default.aspx");
            web.Get("lanbedexAdmin/login.aspx");
            // The postback carries any fields of the login page plus the name, password and
            // button; the returned session keeps whatever cookies the site set.
            web.PostBack("txtName", name, "txtPwd", password, "btnSubmit", "登录");
            return web;
        }

        public static object Scalar(string sql, params object[] args)
        {
            // Arguments become @0, @1 and so on in order, so Scalar("select count(*) from t where
            // a=@0", 5) binds 5 to @0; each call opens its own connection.
            return MySqlHelper.ExecuteScalar(Db, sql, args.Select((a, i) => new MySqlParameter("@" + i, a)).ToArray());
        }

        public static int Exec(string sql, params object[] args)
        {
            return MySqlHelper.ExecuteNonQuery(Db, sql, args.Select((a, i) => new MySqlParameter("@" + i, a)).ToArray());
        }
    }
}
