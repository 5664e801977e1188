/*
 * Builds static download addresses from one base server URL: a version.xml address and one .rar
 * address for each package name.
 */
using System.Windows.Forms;
using FastMovieItem;

namespace DetectUpdateD
{
    class DownloadThings
    {

        public DownloadThings()
        {

        }

        public static string FastMovieItem = "FastMovieItem";
        public static string FastMovieWebSite = "FastMovieWebSite";
        public static string FastMovieWebSite2 = "FastMovieWebSite2";

        /// <summary>
        /// Static initializers run in textual order, so this must stay above the URLs built from
        /// it; the fallback is used only when the appSettings key is absent.
        /// </summary>
        public static string serverURL = System.Configuration.ConfigurationManager.AppSettings["serverURL"] ?? @"http://update-server.example:33336";

        public static string serverXmlUrl = serverURL + @"/version.xml";

        public static string FastMovieItemURL = serverURL + @"/" + FastMovieItem + ".rar";

        public static string FastMovieWebSiteURL = serverURL + @"/" + FastMovieWebSite + ".rar";

        public static string FastMovieWebSite2URL = serverURL + @"/" + FastMovieWebSite2 + ".rar";
    }
}
