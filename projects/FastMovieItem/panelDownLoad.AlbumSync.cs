/*
 * Keeps the local MySQL movie and album data and poster files in step with a remote object reached
 * through .NET Remoting at tcpUrld. ReOperDB, when bIsUseLanbeDex is set, copies new or changed
 * albums from the site's album table into the local album table. If anything changed, it then
 * reconciles each movie's pipe-separated albumids with the site's copy and moves the album
 * movieCount by one for each change. Next it repairs missing posters through ReOperPIC, and it
 * passes unmatched download rows to ReFinish. The three picture methods share one flow: build a
 * path under the site's pic folder from the id, fetch bytes only when that file is absent, write
 * them, store the path in a table column, and log to ReOperPIC.log.
 */
using System;
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ImportProgram;
using FastMovieItem.AppCode;
using System.Net.Sockets;
using MySql.Data.MySqlClient;
using Obdeza.Remoting;
using System.Timers;
namespace FastMovieItem
{
    public partial class panelDownLoad: UserControl
    {
        /// <summary>
        /// Repairs an album picture for the album_m table using GetalbumPicd. When the server
        /// returns null it logs and returns without touching album_m, whereas the two movie
        /// variants below store a fixed placeholder path in that case.
        /// </summary>
        private void ReOperalbumPICPhone(string id)
        {
            try
            {
                byte[] btyeArray = null;
                string newPath = "";
                try
                {
                    // For id "105" this gives "<site>\FastMovieWebSite\pic\105.jpg"; the id is
                    // used unchanged as the file name.
                    newPath = AppCode.MhPublic.GetWebSitePath()+@"\FastMovieWebSite\pic\" + id + ".jpg";
                    // IsPathInFolder resolves the path fully, so an id containing "..\" that leads
                    // out of the pic folder fails here and nothing is written or updated.
                    if (!IsPathInFolder(AppCode.MhPublic.GetWebSitePath() + @"\FastMovieWebSite\pic", newPath))
                    {
                        // Thrown only so that the catch below logs the rejected path, carried in
                        // ex.Message, and returns early.
                        throw new ArgumentException(newPath);
                    }
                }
                catch (System.Exception ex)
                {
                    using (System.IO.StreamWriter sw5 = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                    {
                        sw5.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 得到路径错误");
                        sw5.Flush();
                        sw5.Close();
                    }
                    return;
                }
                // Windows paths ignore case, so creating "Pic" gives the same folder that this
                // line checks for "pic".
                if (!Directory.Exists(AppCode.MhPublic.GetWebSitePath() + @"\FastMovieWebSite\pic"))
                {
                    Directory.CreateDirectory(AppCode.MhPublic.GetWebSitePath() + @"\FastMovieWebSite\Pic");
                }
                // The server is called only when the file is missing. An existing file is kept and
                // only logged, but the database update further down still runs for it.
                if (!System.IO.File.Exists(newPath))
                {
                    // Activator.GetObject builds a proxy without contacting the server. If the
                    // "as" cast yields null, the call below throws and the inner catch logs it and
                    // returns.
                    Obdeza.Remoting.Hello t = Activator.GetObject(
                                                        typeof(Obdeza.Remoting.Hello),
                                                        tcpUrld) as Obdeza.Remoting.Hello;
                    try
                    {
                        btyeArray = t.GetalbumPicd(id);
                    }
                    catch (System.Exception ex)
                    {
                        using (System.IO.StreamWriter sw5 = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                        {
                            sw5.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " btyeArray");
                            sw5.Flush();
                            sw5.Close();
                        }
                        return;
                    }
                    t = null;
                    // A null result means the server has no picture for this id, so the method
                    // returns before the update and albumPic keeps its old value.
                    if (btyeArray == null)
                    {
                        using (System.IO.StreamWriter sw5 = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                        {
                            sw5.WriteLine(DateTime.Now.ToString() + " 服务器暂时没有此图片");
                            sw5.Flush();
                            sw5.Close();
                        }
                        return;
                    }
                    //创建文件流 
                    if (btyeArray.Length > 0)
                    {
                        // FileMode.Create truncates any existing file. An empty array writes
                        // nothing, yet execution still goes on to the update and logs a success.
                        using (System.IO.FileStream fs = new FileStream(newPath, System.IO.FileMode.Create))
                        {
                            fs.Write(btyeArray, 0, btyeArray.Length);
                        }
                    }
                }
                else
                {
                    using (System.IO.StreamWriter sw5 = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                    {
                        sw5.WriteLine(DateTime.Now.ToString() + " " + newPath + " 图片存在");
                        sw5.Flush();
                        sw5.Close();
                    }
                }
                // The connector binds ?-prefixed names. The parameter names are reused unchanged
                // for the album_m columns in the statement below.
                MySqlParameter[] mySqlParams = new MySqlParameter[]{
                                             new MySqlParameter("MoviePlacard",MySqlDbType.VarChar),
                                             new MySqlParameter("MovieID",MySqlDbType.VarChar)
                                             };
                mySqlParams[0].Value = newPath;
                mySqlParams[1].Value = id;//影片id
                // Stores the full local path, not a URL, so later File.Exists checks on this
                // column compare against the same disk location.
                MySqlHelper.ExecuteNonQuery(connectionString, "update album_m set albumPic = ?MoviePlacard where albumid=?MovieID", mySqlParams);
                using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + newPath + " 图片修复成功");
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (System.Exception ex)
            {
                // Catches failures from the directory, file write and database steps, so the
                // caller's loop keeps going.
                using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 重新入图片错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Same flow as ReOperalbumPICPhone, but it fetches the picture with GetFileImaged and
        /// writes the result to movie.MoviePlacard, keyed by MovieID.
        /// </summary>
        private void ReOperPIC(string id)
        {
            try
            {
                byte[] btyeArray = null;
                string newPath = "";
                try
                {
                    newPath = AppCode.MhPublic.GetWebSitePath()+@"\FastMovieWebSite\pic\" + id + ".jpg";
                    if (!IsPathInFolder(AppCode.MhPublic.GetWebSitePath() + @"\FastMovieWebSite\pic", newPath))
                    {
                        throw new ArgumentException(newPath);
                    }
                }
                catch (System.Exception ex)
                {
                    using (System.IO.StreamWriter sw5 = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                    {
                        sw5.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 得到路径错误");
                        sw5.Flush();
                        sw5.Close();
                    }
                    return;
                }
                if (!Directory.Exists(AppCode.MhPublic.GetWebSitePath() + @"\FastMovieWebSite\pic"))
                {
                    Directory.CreateDirectory(AppCode.MhPublic.GetWebSitePath() + @"\FastMovieWebSite\Pic");
                }
                if (!System.IO.File.Exists(newPath))
                {
                    Obdeza.Remoting.Hello t = Activator.GetObject(
                                                        typeof(Obdeza.Remoting.Hello),
                                                        tcpUrld) as Obdeza.Remoting.Hello;
                    try
                    {
                        // A remote failure is logged and the method returns, leaving MoviePlacard
                        // unchanged for this movie.
                        btyeArray = t.GetFileImaged(id);
                    }
                    catch (System.Exception ex)
                    {
                        using (System.IO.StreamWriter sw5 = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                        {
                            sw5.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " btyeArray");
                            sw5.Flush();
                            sw5.Close();
                        }
                        return;
                    }
                    t = null;
                    // When the server has no image, the movie still gets a path in MoviePlacard:
                    // the fixed one below. No success line is logged for it.
                    if (btyeArray == null)
                    {
                        using (System.IO.StreamWriter sw5 = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                        {
                            sw5.WriteLine(DateTime.Now.ToString() + " 服务器暂时没有此图片");
                            sw5.Flush();
                            sw5.Close();
                        }
                        MySqlParameter[] mySqlparamx = new MySqlParameter[]{
                                             new MySqlParameter("MoviePlacard",MySqlDbType.VarChar),
                                             new MySqlParameter("MovieID",MySqlDbType.VarChar)
                                             };
                        // This fixed path lies outside the pic folder. ReOperDB's File.Exists
                        // check applies to it like any other stored path.
                        mySqlparamx[0].Value = @"f:\nopicture.jpg";
                        mySqlparamx[1].Value = id;//影片id
                        MySqlHelper.ExecuteNonQuery(connectionString, "update movie set MoviePlacard = ?MoviePlacard where MovieID=?MovieID", mySqlparamx);
                        return;
                    }
                    //创建文件流 
                    if (btyeArray.Length > 0)
                    {
                        // The file is written first and MoviePlacard is updated after it. If the
                        // write throws, the outer catch runs and the row keeps its old path.
                        using (System.IO.FileStream fs = new FileStream(newPath, System.IO.FileMode.Create))
                        {
                            fs.Write(btyeArray, 0, btyeArray.Length);
                        }
                    }
                }
                else
                {
                    using (System.IO.StreamWriter sw5 = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                    {
                        sw5.WriteLine(DateTime.Now.ToString() + " " + newPath + " 图片存在");
                        sw5.Flush();
                        sw5.Close();
                    }
                }
                MySqlParameter[] mySqlParams = new MySqlParameter[]{
                                             new MySqlParameter("MoviePlacard",MySqlDbType.VarChar),
                                             new MySqlParameter("MovieID",MySqlDbType.VarChar)
                                             };
                mySqlParams[0].Value = newPath;
                mySqlParams[1].Value = id;//影片id
                // Runs both after a fresh download and when the file already existed, so the
                // column always ends up pointing at the expected pic path.
                MySqlHelper.ExecuteNonQuery(connectionString, "update movie set MoviePlacard = ?MoviePlacard where MovieID=?MovieID", mySqlParams);
                using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + newPath + " 图片修复成功");
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (System.Exception ex)
            {
                using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 重新入图片错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Identical to ReOperPIC except that both updates target movie_m instead of movie.
        /// </summary>
        private void ReOperPICPhone(string id)
        {
            try
            {
                byte[] btyeArray = null;
                string newPath = "";
                try
                {
                    newPath = AppCode.MhPublic.GetWebSitePath() + @"\FastMovieWebSite\pic\" + id + ".jpg";
                    if (!IsPathInFolder(AppCode.MhPublic.GetWebSitePath() + @"\FastMovieWebSite\pic", newPath))
                    {
                        throw new ArgumentException(newPath);
                    }
                }
                catch (Exception ex)
                {
                    using (System.IO.StreamWriter sw5 = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                    {
                        sw5.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 得到路径错误");
                        sw5.Flush();
                        sw5.Close();
                    }
                    return;
                }
                if (!Directory.Exists(AppCode.MhPublic.GetWebSitePath() + @"\FastMovieWebSite\pic"))
                {
                    Directory.CreateDirectory(AppCode.MhPublic.GetWebSitePath() + @"\FastMovieWebSite\Pic");
                }
                if (!System.IO.File.Exists(newPath))
                {
                    Obdeza.Remoting.Hello t = Activator.GetObject(
                                                        typeof(Obdeza.Remoting.Hello),
                                                        tcpUrld) as Obdeza.Remoting.Hello;
                    try
                    {
                        btyeArray = t.GetFileImaged(id);
                    }
                    catch (Exception ex)
                    {
                        using (System.IO.StreamWriter sw5 = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                        {
                            sw5.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " btyeArray");
                            sw5.Flush();
                            sw5.Close();
                        }
                        return;
                    }
                    t = null;
                    if (btyeArray == null)
                    {
                        using (System.IO.StreamWriter sw5 = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                        {
                            sw5.WriteLine(DateTime.Now.ToString() + " 服务器暂时没有此图片");
                            sw5.Flush();
                            sw5.Close();
                        }
                        MySqlParameter[] mySqlparamx = new MySqlParameter[]{
                                             new MySqlParameter("MoviePlacard",MySqlDbType.VarChar),
                                             new MySqlParameter("MovieID",MySqlDbType.VarChar)
                                             };
                        mySqlparamx[0].Value = @"f:\nopicture.jpg";
                        mySqlparamx[1].Value = id;//影片id
                        // In the no-image case movie_m also receives the fixed placeholder path,
                        // and the method returns before the normal update.
                        MySqlHelper.ExecuteNonQuery(connectionString, "update movie_m set MoviePlacard = ?MoviePlacard where MovieID=?MovieID", mySqlparamx);
                        return;
                    }
                    //创建文件流 
                    if (btyeArray.Length > 0)
                    {
                        using (System.IO.FileStream fs = new FileStream(newPath, System.IO.FileMode.Create))
                        {
                            fs.Write(btyeArray, 0, btyeArray.Length);
                        }
                    }
                }
                else
                {
                    using (System.IO.StreamWriter sw5 = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                    {
                        sw5.WriteLine(DateTime.Now.ToString() + " " + newPath + " 图片存在");
                        sw5.Flush();
                        sw5.Close();
                    }
                }
                MySqlParameter[] mySqlParams = new MySqlParameter[]{
                                             new MySqlParameter("MoviePlacard",MySqlDbType.VarChar),
                                             new MySqlParameter("MovieID",MySqlDbType.VarChar)
                                             };
                mySqlParams[0].Value = newPath;
                mySqlParams[1].Value = id;//影片id
                // Records the pic path for this id in movie_m, whether or not a file was actually
                // written above.
                MySqlHelper.ExecuteNonQuery(connectionString, "update movie_m set MoviePlacard = ?MoviePlacard where MovieID=?MovieID", mySqlParams);
                using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + newPath + " 图片修复成功");
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 重新入图片错");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        
        private static bool IsPathInFolder(string folder, string path)
        {
            // Appending a separator to the trimmed root keeps a sibling such as "pic2\x.jpg" from
            // matching the "pic" prefix.
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Both sides are resolved by GetFullPath before comparing, and the comparison ignores
            // case to match Windows path rules.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Exact membership test on a '|'-separated id list. For "3|112" and "12" it checks the
        /// pieces "3" and "112" and returns false, unlike the LIKE filters that use it.
        /// </summary>
        private static bool HasAlbumId(string albumIds, string albumId)
        {
            // An empty list splits into one empty piece, so it matches only an empty albumId. A
            // null list throws.
            foreach (string s in albumIds.Split('|'))
            {
                // Whitespace around each piece is trimmed, so "3| 12" still contains "12". The
                // albumId argument itself is not trimmed.
                if (s.Trim() == albumId)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the full repair pass and then the phone pass. Every stage catches its own errors,
        /// so a failure in one album or movie row does not stop the others.
        /// </summary>
        private void ReOperDB()
        {
            try
            {
                // Only the album, membership, poster and download stages depend on this flag. The
                // phone pass at the end runs either way.
                if (bIsUseLanbeDex)
                {
                    string albumPic = "";
                    string movieNews = "select * from childmovie";
                    string movieNewsPlacard = "select movieid,movieplacard,isdelete,albumids from movie";
                    // Rows with state 4 or more are loaded, but the download loop at the end acts
                    // only on states 4 and 7.
                    DataTable dtPlay = MySqlHelper.ExecuteDataset(connectionString, "select * from downloadnew where state>=4 ").Tables[0];
                    // All local tables are read once, before any writes. Updates made later in
                    // this method are not seen in these snapshots, for example the albumids values
                    // in dtb11.
                    DataTable dtb = MySqlHelper.ExecuteDataset(connectionString, movieNews).Tables[0];
                    DataTable dtb11 = MySqlHelper.ExecuteDataset(connectionString, movieNewsPlacard).Tables[0];
                    DataTable dtbAlbum = MySqlHelper.ExecuteDataset(connectionString, "select * from album").Tables[0];//专辑的数据
                    string PlacardA = "";
                    bool bIsUpdate = false;
                    DataTable dtAlbumIds = null;
                    Obdeza.Remoting.Hello t = Activator.GetObject(
                                                        typeof(Obdeza.Remoting.Hello),
                                                        tcpUrld) as Obdeza.Remoting.Hello;
                    // If fetching the site albums throws, the outer catch logs it and control goes
                    // straight to the phone check.
                    DataTable dtbAlbumWeb = t.Getalbumd().Tables[0];//网站专辑的数据
                    foreach (DataRow dr in dtbAlbumWeb.Rows)//遍历网站专辑
                    {
                        try
                        {
                            PlacardA = "";
                            // Site albums with an empty id are skipped by every stage that
                            // follows.
                            if (dr["albumid"].ToString() != "")
                            {
                                // The id is placed inside single quotes in a DataTable filter
                                // expression and matched exactly against the local album snapshot.
                                DataRow[] dr3 = dtbAlbum.Select("albumid='" + dr["albumid"].ToString() + "'");
                                // An album missing locally is inserted with every site column,
                                // including the site's albumPic value, and then ReOperalbumPIC is
                                // called for its picture.
                                if (dr3.Length < 1)
                                {
                                    MySqlParameter[] albumParams = new MySqlParameter[]{
                                             new MySqlParameter("albumID", dr["albumID"].ToString()),
                                             new MySqlParameter("albumName", dr["albumName"].ToString()),
                                             new MySqlParameter("albumIntroduced", dr["albumIntroduced"].ToString()),
                                             new MySqlParameter("albumPic", dr["albumPic"].ToString()),
                                             new MySqlParameter("albumClass", dr["albumClass"].ToString()),
                                             new MySqlParameter("updateTime", dr["updateTime"].ToString()),
                                             new MySqlParameter("letters", dr["letters"].ToString()),
                                             new MySqlParameter("albumClass1", dr["albumClass1"].ToString()),
                                             new MySqlParameter("albumClass2", dr["albumClass2"].ToString()),
                                             new MySqlParameter("albumClass_Order", dr["albumClass_Order"].ToString())
                                             };
                                    MySqlHelper.ExecuteNonQuery(connectionString, "insert into album(albumID, albumName, albumIntroduced, albumPic, albumClass, updateTime, letters,albumClass1,albumClass2,albumClass_Order) values(?albumID,?albumName,?albumIntroduced,?albumPic,?albumClass,?updateTime,?letters,?albumClass1,?albumClass2,?albumClass_Order)", albumParams);
                                    ReOperalbumPIC(dr["albumid"].ToString());//重新下载专辑图像
                                    // bIsUpdate is what allows the membership reconciliation below
                                    // to run at all.
                                    if(!bIsUpdate)
                                    {
                                        bIsUpdate=true;
                                    }
                                    System.Threading.Thread.Sleep(200);
                                }
                                else
                                {
                                    // A change is detected only by comparing updateTime as text.
                                    // This update leaves albumPic and movieCount untouched.
                                    if (dr["updateTime"].ToString() != dr3[0]["updateTime"].ToString())
                                    {
                                        MySqlParameter[] albumParams = new MySqlParameter[]{
                                             new MySqlParameter("albumName", dr["albumName"].ToString()),
                                             new MySqlParameter("albumIntroduced", dr["albumIntroduced"].ToString()),
                                             new MySqlParameter("albumClass", dr["albumClass"].ToString()),
                                             new MySqlParameter("updateTime", dr["updateTime"].ToString()),
                                             new MySqlParameter("letters", dr["letters"].ToString()),
                                             new MySqlParameter("albumClass1", dr["albumClass1"].ToString()),
                                             new MySqlParameter("albumClass2", dr["albumClass2"].ToString()),
                                             new MySqlParameter("albumClass_Order", dr["albumClass_Order"].ToString()),
                                             new MySqlParameter("albumID", dr["albumID"].ToString())
                                             };
                                        MySqlHelper.ExecuteNonQuery(connectionString, "update album set albumName=?albumName, albumIntroduced=?albumIntroduced, albumClass=?albumClass, updateTime=?updateTime, letters=?letters, albumClass1=?albumClass1, albumClass2=?albumClass2, albumClass_Order=?albumClass_Order where  albumID=?albumID", albumParams);
                                        if (!bIsUpdate)
                                        {
                                            bIsUpdate = true;
                                        }
                                    }
                                    // The path comes from the snapshot taken before this loop, so
                                    // an album updated just above is still checked against its
                                    // stored picture path.
                                    PlacardA = dr3[0]["albumPic"].ToString().Trim();
                                    // An empty value or the placeholder text shown counts as
                                    // having no picture and is not repaired. Any other path that
                                    // is missing on disk triggers a fresh download.
                                    if(PlacardA.ToString() != "" && PlacardA.ToString() != "无" && !File.Exists(PlacardA))
                                    {
                                        System.Threading.Thread.Sleep(200);
                                        using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                                        {
                                            sw.WriteLine(DateTime.Now.ToString() + " " + PlacardA + " 图片不存在");
                                            sw.Flush();
                                            sw.Close();
                                        }
                                        ReOperalbumPIC(dr["albumid"].ToString());//重新下载专辑图像
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Per-album errors go to dtid.log and the loop moves on to the next
                            // site album.
                            using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\dtid.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message);
                                sw.Flush();
                                sw.Close();
                            }
                        }
                    }

                    //专辑id和影片id数量
                    if (bIsUpdate && dtb11.Rows.Count > 0)
                    {
                        try
                        {
                            // The site's movie-to-album table; the code reads its columns id and
                            // albumids.
                            dtAlbumIds = t.GetalbumIDsd().Tables[0];//获得影片的albumIDs数据
                            foreach (DataRow dr in dtbAlbumWeb.Rows)//遍历网站专辑
                            {
                                try
                                {
                                    if (dr["albumid"].ToString() != "")//这个专辑id不为空
                                    {
                                        // The album id is matched as a substring, so id "12" also
                                        // selects movies whose albumids text is "3|112". Any movie
                                        // found here is checked again for the whole id before the
                                        // count changes.
                                        DataRow[] dra11 = dtAlbumIds.Select("albumids like '%" + dr["albumid"].ToString() + "%'");   //在网站影片中遍历  影片的专辑ID
                                        // Add direction. For album 12, site movie 7 with "3|12"
                                        // and local movie 7 with "3": the local row is set to
                                        // "3|12" and album 12's movieCount goes up by one.
                                        foreach (DataRow dr11 in dra11)
                                        {
                                            if (!HasAlbumId(dr11["albumids"].ToString(), dr["albumid"].ToString()))
                                                continue;
                                            // Movies the site lists but that are missing locally
                                            // are skipped.
                                            DataRow[] dra111 = dtb11.Select("movieid='" + dr11["id"].ToString() + "'");   //在本地影片中遍历  影片ID
                                            if (dra111.Length > 0)
                                            {
                                                if (!HasAlbumId(dra111[0]["albumids"].ToString(), dr["albumid"].ToString()))//如果本地数据库影片对应专辑ID不包含 专辑id
                                                {
                                                    try
                                        {
                                            // The site's whole albumIDs string replaces the local
                                            // one, so other album memberships of this movie change
                                            // at the same time.
                                            MySqlHelper.ExecuteNonQuery(connectionString, "update movie set albumIDs=?albumIDs where movieid=?movieid", new MySqlParameter[] { new MySqlParameter("albumIDs", dr11["albumIDs"].ToString()), new MySqlParameter("movieid", dr11["id"].ToString()) });
                                            MySqlHelper.ExecuteNonQuery(connectionString, "update album set movieCount=movieCount+1,localUpdateTime=?localUpdateTime where albumid=?albumid", new MySqlParameter[] { new MySqlParameter("localUpdateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), new MySqlParameter("albumid", dr["albumid"].ToString()) });
                                        }
                                        catch (System.Exception ex)
                                        {
                                            using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\dtid.log"))
                                            {
                                                sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + dr["albumid"].ToString() + " +1");
                                                sw.Flush();
                                                sw.Close();
                                            }
                                        }
                                                }
                                            }
                                        }

                                        // Waits 100 ms between the add and remove passes for each
                                        // album.
                                        System.Threading.Thread.Sleep(100);

                                        // Remove direction, with the same substring-then-exact
                                        // matching as above. For local movie 7 with "3|12" and
                                        // site "3": the local row becomes "3" and album 12's
                                        // movieCount drops by one.
                                        DataRow[] dra = dtb11.Select("albumids like '%" + dr["albumid"].ToString() + "%'");   //在本地影片中遍历  影片ID
                                        foreach (DataRow dr1 in dra)
                                        {
                                            if (!HasAlbumId(dr1["albumids"].ToString(), dr["albumid"].ToString()))
                                                continue;
                                            // Movies that are absent from the site's table keep
                                            // their local albumids unchanged.
                                            DataRow[] dra1 = dtAlbumIds.Select("id='" + dr1["movieid"].ToString() + "'");//在网站影片中遍历  影片的专辑ID
                                            if (dra1.Length > 0)
                                            {
                                                if (!HasAlbumId(dra1[0]["albumids"].ToString(), dr["albumid"].ToString()))
                                                {
                                                    try
                                                    {
                                                        MySqlHelper.ExecuteNonQuery(connectionString, "update movie set albumIDs=?albumIDs where movieid=?movieid", new MySqlParameter[] { new MySqlParameter("albumIDs", dra1[0]["albumIDs"].ToString()), new MySqlParameter("movieid", dr1["movieid"].ToString()) });
                                                        MySqlHelper.ExecuteNonQuery(connectionString, "update album set movieCount=movieCount-1,localUpdateTime=?localUpdateTime where albumid=?albumid", new MySqlParameter[] { new MySqlParameter("localUpdateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), new MySqlParameter("albumid", dr["albumid"].ToString()) });
                                                    }
                                                    catch (System.Exception ex)
                                                    {
                                                        using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\dtid.log"))
                                                        {
                                                            sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + dr["albumid"].ToString() + " -1");
                                                            sw.Flush();
                                                            sw.Close();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    // Errors in one album's reconciliation are logged, and the
                                    // next album is still processed.
                                    using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\dtid.log"))
                                    {
                                        sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message);
                                        sw.Flush();
                                        sw.Close();
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Reached mainly when GetalbumIDsd fails. In that case only
                            // reconciliation is skipped and the poster check still runs.
                            using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\dtid.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message);
                                sw.Flush();
                                sw.Close();
                            }
                        }
                    }
                    //专辑id和影片id数量

                    bool bo = false;
                    //检查数据库的图片不存在的情况
                    foreach (DataRow dr in dtb11.Rows)
                    {
                        try
                        {
                            // PlacardA is reset for each row so that the catch below logs this
                            // row's path and not the previous one's.
                            PlacardA = "";
                            // Only movies whose isdelete is "0" are checked. An empty movieplacard
                            // fails File.Exists and is repaired as well.
                            if (dr["isdelete"].ToString() == "0")
                            {
                                PlacardA = dr["movieplacard"].ToString().Trim();
                                if (!File.Exists(PlacardA))
                                {
                                    // Waits 500 ms before each poster repair.
                                    Thread.Sleep(500);
                                    using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                                    {
                                        sw.WriteLine(DateTime.Now.ToString() + " " + PlacardA + " 图片不存在");
                                        sw.Flush();
                                        sw.Close();
                                    }
                                    // bo only decides whether the completion line is written after
                                    // the loop.
                                    bo = true;
                                    // ReOperPIC builds the target path from the movie id alone and
                                    // ignores the missing path stored in the row.
                                    ReOperPIC(dr["movieid"].ToString());//重新下载图片
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + PlacardA + " 重新入图片错");
                                sw.Flush();
                                sw.Close();
                            }
                        }
                    }
                    // The completion line is written only if at least one poster was missing.
                    if (bo)
                    {
                        using (System.IO.StreamWriter sw3 = System.IO.File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                        {
                            sw3.WriteLine(DateTime.Now.ToString() + " 图片检查完成");
                            sw3.Flush();
                            sw3.Close();
                        }
                    }
                    foreach (DataRow dr in dtPlay.Rows)
                    {
                        try
                        {
                            // Only states 4 and 7 are examined here, out of the rows with state 4
                            // or more that were loaded.
                            if (dr["state"].ToString() == "4" || dr["state"].ToString() == "7")
                            {
                                DataRow[] dr1;
                                // A row with no realname is matched to childmovie by movieid.
                                // Otherwise its movieurl is matched against childmovie.savepath,
                                // and albumPic is reused here to hold that URL.
                                if (dr["realname"].ToString() == "")//不为压缩的，判断影片ID
                                {
                                    dr1 = dtb.Select("movieid='" + dr["movieid"].ToString() + "'");
                                }
                                else
                                {
                                    albumPic = dr["movieurl"].ToString();
                                    dr1 = dtb.Select("savepath='" + albumPic + "'");
                                }
                                // The movie must also exist in the local movie snapshot.
                                DataRow[] dr8 = dtb11.Select("movieid='" + dr["movieid"].ToString() + "'");
                                // If either the childmovie match or the movie match is missing,
                                // the row is passed to ReFinish and its movieurl is logged to
                                // ReOperDB.log.
                                if (dr1.Length == 0 || dr8.Length == 0)
                                {
                                    ReFinish(dr);
                                    using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ReOperDB.log"))
                                    {
                                        sw.WriteLine(DateTime.Now.ToString() + " " + dr["movieurl"].ToString() + " 入库");
                                        sw.Flush();
                                        sw.Close();
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ReOperDB.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "检测是否重新入库错");
                                sw.Flush();
                                sw.Close();
                            }
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                using (System.IO.StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ReOperDB.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "重新入库错");
                    sw.Flush();
                    sw.Close();
                }
                // Checked by the message text rather than the exception type. On a match the
                // application exits after the log line has been written.
                if (ex.Message.Contains(@"System.OutOfMemoryException"))
                {
                    Application.Exit();
                }
            }
            // Runs after the main pass even when bIsUseLanbeDex is false or the pass above failed
            // and was logged.
            if (bIsUsePhone)
                ReOperDBPhone();
        }
    }
}
