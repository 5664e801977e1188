/*
 * Removes movies and their downloaded parts from disk and from the MySQL tables, and also holds
 * the control's shutdown, help, status, update-check and album-picture handlers. Each of the three
 * whole-movie deleters takes a DataRow and follows the same steps: it deletes the cover image,
 * reads the child part rows, changes the movie rows, passes each part's SavePath to DelFile and
 * then deletes the movie folder. DeletePartMovie instead asks PartNumIsDel about each part and
 * removes only the expired ones. DelFile accepts either a plain drive path or a hex DES string,
 * which Decrypt turns back into a path using the shared sKey and sLV. Deletion logging goes
 * through setDeleteLog, which moves each write onto the UI thread, and most steps catch their own
 * failures so that the steps after them still run.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting;
using Obdeza.Remoting;
using System.Diagnostics;
using System.IO.Compression;

namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        /// <summary>
        /// Soft-deletes a whole movie: the movie row is only flagged with isdelete=1, but its
        /// childmovie rows, part files, cover and folder are all removed. The argument is typed
        /// object and cast to DataRow, so anything else throws and is only logged by the outermost
        /// catch.
        /// </summary>
        private void DeleteALLMovie1(object dro)
        {
            try
            {

                DataRow dr = (DataRow)dro;
                // File.Exists returns false for an empty or invalid path, so a movie without a
                // cover skips the delete.
                string sPlacard = dr["MoviePlacard"].ToString();
                try
                {
                    //搂得删除封面
                    if (File.Exists(sPlacard))
                    {
                        File.Delete(sPlacard);
                    }

                }
                catch (Exception ex)
                {
                    // File.CreateText replaces any existing file, so MhPublic.cs.log only holds
                    // the most recent message written by any of these handlers.
                    StreamWriter writer = File.CreateText("MhPublic.cs.log");
                    writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "345tr234323fff4sdf12jdydfgs");
                    writer.Flush();
                    writer.Close();
                }
                string sql = "update movie set isdelete=1 where MovieId=?MovieId";
                string sSql2 = "select * from childmovie where MovieID=?MovieId";
                // The child rows are read before the childmovie delete below, because their
                // SavePath values are still needed afterwards to find the part files. If this
                // query throws, control jumps to the outer catch and the rows, part files and
                // folder are all left untouched.
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, sSql2, new MySqlParameter("MovieId", dr["MovieId"].ToString())).Tables[0];
                try
                {


                    // The flag update, the child-row delete and the file loop share one try, so an
                    // exception here skips the other two as well.
                    MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("MovieId", dr["MovieId"].ToString()));
                    string sql2 = "delete from childmovie where MovieId=?MovieId";
                    MySqlHelper.ExecuteNonQuery(connectionString, sql2, new MySqlParameter("MovieId", dr["MovieId"].ToString()));
                    if (dt.Rows.Count > 0)
                    {

                        foreach (DataRow dr2 in dt.Rows)
                        {
                            try
                            {
                                // Each part has its own try, so one undeletable file does not stop
                                // the rest.
                                DelFile(dr2["MovieId"].ToString(), dr2["SavePath"].ToString());
                            }
                            catch (Exception ex)
                            {
                                StreamWriter writer = File.CreateText("MhPublic.cs.log");
                                writer.WriteLine(DateTime.Now.ToString() + "   " + ex.Message + "345tr23ff234sdf34fydfgs");
                                writer.Flush();
                                writer.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    StreamWriter writer = File.CreateText("MhPublic.cs.log");
                    writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "3defgdsf2j767fgs");
                    writer.Flush();
                    writer.Close();
                }
                string filepath = dr["filepath"].ToString();
                // The single & evaluates both sides, which is harmless because Directory.Exists
                // returns false for an empty string. The recursive delete removes everything under
                // filepath.
                if (filepath != "" & Directory.Exists(filepath.ToString()))
                {
                    try
                    {
                        Directory.Delete(filepath.ToString(),true);
                        setDeleteLog("delete.log", filepath.ToString() + "delete123");
                    }
                    catch (Exception ex)
                    {
                        StreamWriter writer = File.CreateText("MhPublic.cs.log");
                        writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "345d6f2sdf234d643ydfgs");
                        writer.Flush();
                        writer.Close();
                    }
                }
            }
            catch (Exception ew)
            {
                StreamWriter writer = File.CreateText("MhPublic.cs.log");
                writer.WriteLine(DateTime.Now.ToString() + " " + ew.Message + "自动删除电影ALL");
                writer.Flush();
                writer.Close();
            }
        }
        /// <summary>
        /// Hard-delete variant of the same procedure, in which the movie row itself is removed
        /// rather than flagged. The movie row is deleted last, after the child rows and part files,
        /// so an exception from the childmovie delete leaves the movie row in place.
        /// </summary>
        private void DeleteALLMovieD(object dro)
        {
            try
            {
                DataRow dr = (DataRow)dro;
                string sPlacard = dr["MoviePlacard"].ToString();
                try
                {
                    //搂得删除封面
                    if (File.Exists(sPlacard))
                    {
                        File.Delete(sPlacard);
                    }

                }
                catch (Exception ex)
                {
                    StreamWriter writer = File.CreateText("MhPublic.cs.log");
                    writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "345tr234323fff4sdf12jdydfgs");
                    writer.Flush();
                    writer.Close();
                }
                string sql = "delete from movie where MovieId=?MovieId";
                string sSql2 = "select * from childmovie where MovieID=?MovieId";
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, sSql2, new MySqlParameter("MovieId", dr["MovieId"].ToString())).Tables[0];
                try
                {
                    
                    string sql2 = "delete from childmovie where MovieId=?MovieId";
                    MySqlHelper.ExecuteNonQuery(connectionString, sql2, new MySqlParameter("MovieId", dr["MovieId"].ToString()));
                    if (dt.Rows.Count > 0)
                    {

                        foreach (DataRow dr2 in dt.Rows)
                        {
                            try
                            {
                                DelFile(dr2["MovieId"].ToString(), dr2["SavePath"].ToString());
                            }
                            catch (Exception ex)
                            {
                                StreamWriter writer = File.CreateText("MhPublic.cs.log");
                                writer.WriteLine(DateTime.Now.ToString() + "   " + ex.Message + "345tr23ff234sdf34fydfgs");
                                writer.Flush();
                                writer.Close();
                            }
                        }
                    }
                    // The file loop's own catches keep a single failed file from blocking this
                    // delete.
                    MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("MovieId", dr["MovieId"].ToString()));
                }
                catch (Exception ex)
                {
                    StreamWriter writer = File.CreateText("MhPublic.cs.log");
                    writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "3defgdsf2j767fgs");
                    writer.Flush();
                    writer.Close();
                }
                string filepath = dr["filepath"].ToString();
                if (filepath != "" & Directory.Exists(filepath.ToString()))
                {
                    try
                    {
                        Directory.Delete(filepath.ToString(), true);
                        setDeleteLog("delete.log", filepath.ToString() + "delete123");
                    }
                    catch (Exception ex)
                    {
                        StreamWriter writer = File.CreateText("MhPublic.cs.log");
                        writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "345d6f2sdf234d643ydfgs");
                        writer.Flush();
                        writer.Close();
                    }
                }
            }
            catch (Exception ew)
            {
                StreamWriter writer = File.CreateText("MhPublic.cs.log");
                writer.WriteLine(DateTime.Now.ToString() + " " + ew.Message + "自动删除电影ALL");
                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Phone-table variant that works on movie_m and childmovie_m and takes the DataRow
        /// directly. Here the child rows and part files are removed only when the isdelete update
        /// reports at least one affected row, so a MovieId with no movie_m row leaves its parts
        /// alone. The cover and folder are still deleted in either case.
        /// </summary>
        private void DeleteALLMoviePhone(DataRow dr)
        {
            try
            {
                string sPlacard = dr["MoviePlacard"].ToString();
                try
                {
                    //搂得删除封面
                    if (File.Exists(sPlacard))
                    {
                        File.Delete(sPlacard);
                    }

                }
                catch (Exception ex)
                {
                    StreamWriter writer = File.CreateText("MhPublic.cs.log");
                    writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "345tr234323fff4sdf12jdydfgs");
                    writer.Flush();
                    writer.Close();
                }
                string sql = "update movie_m set isdelete=1 where MovieId=?MovieId";
                string sSql2 = "select * from childmovie_m where MovieID=?MovieId";
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, sSql2, new MySqlParameter("MovieId", dr["MovieId"].ToString())).Tables[0];
                try
                {
                    int iR = MySqlHelper.ExecuteNonQuery(connectionString, sql, new MySqlParameter("MovieId", dr["MovieId"].ToString()));
                    // iR is the affected-row count returned by ExecuteNonQuery; a value of zero
                    // skips the whole child cleanup.
                    if (iR > 0)
                    {
                        string sql2 = "delete from childmovie_m where MovieId=?MovieId";
                        MySqlHelper.ExecuteNonQuery(connectionString, sql2, new MySqlParameter("MovieId", dr["MovieId"].ToString()));
                        if (dt.Rows.Count > 0)
                        {

                            foreach (DataRow dr2 in dt.Rows)
                            {
                                try
                                {
                                    DelFile(dr2["MovieId"].ToString(), dr2["SavePath"].ToString());
                                }
                                catch (Exception ex)
                                {
                                    StreamWriter writer = File.CreateText("MhPublic.cs.log");
                                    writer.WriteLine(DateTime.Now.ToString() + "   " + ex.Message + "345tr23ff234sdf34fydfgs");
                                    writer.Flush();
                                    writer.Close();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    StreamWriter writer = File.CreateText("MhPublic.cs.log");
                    writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "3defgdsf2j767fgs");
                    writer.Flush();
                    writer.Close();
                }

                string filepath = dr["filepath"].ToString();
                if (filepath != "" & Directory.Exists(filepath.ToString()))
                {
                    try
                    {
                        Directory.Delete(filepath.ToString(), true);
                        setDeleteLog("delete.log", filepath.ToString() + "delete123");
                    }
                    catch (Exception ex)
                    {
                        StreamWriter writer = File.CreateText("MhPublic.cs.log");
                        writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "345d6f2sdf234d643ydfgs");
                        writer.Flush();
                        writer.Close();
                    }
                }
            }
            catch (Exception ew)
            {
                StreamWriter writer = File.CreateText("MhPublic.cs.log");
                writer.WriteLine(DateTime.Now.ToString() + " " + ew.Message + "自动删除电影ALL");
                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Appends one timestamped line to the file slogname. When called from another thread, the
        /// method re-enters itself through Invoke on the control's thread, so every write to the
        /// log happens on that one thread. SetDel must match this method's two-string signature.
        /// </summary>
        private void setDeleteLog(string slogname, string stext)
        {
            try
            {
                if(this.InvokeRequired)
                {
                    SetDel sr = setDeleteLog;
                    // Invoke blocks the calling thread until the control's thread has finished the
                    // write.
                    this.Invoke(sr, slogname, stext);
                }
                else
                {
                    StreamWriter writer = File.AppendText(slogname);
                    writer.WriteLine(DateTime.Now.ToString() + " " + stext);
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                StreamWriter writer = File.CreateText("MhPublic.cs.log");
                writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " setDelete");
                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Returns true when a part counts as expired, meaning its date moved forward by i months
        /// falls before today. sNum may be a date, a compact yyyyMMdd value followed by letters A
        /// to F, or a short plain number; sTime supplies the date for short numbers. An unparseable
        /// sTime in that fallback ends in the outer catch and returns false, so the part is kept.
        /// </summary>
        private bool PartNumIsDel(string sNum,string sTime,int i)
        {
            try
            {

                sNum = sNum.Trim();
                try
                {
                    // Letters are stripped only when the text is longer than eight characters. A
                    // nine-character compact date with one suffix letter therefore loses the
                    // letter, while an eight-character value is left as it is.
                    if (sNum.Length > 8)
                    {
                        sNum = sNum.TrimEnd(new char[] { 'A', 'B', 'C', 'D', 'E', 'F' });
                    }

                    // This parse only tests the format; its result is discarded and sNum is parsed
                    // again below.
                    DateTime dn = Convert.ToDateTime(sNum);
                }
                catch
                {
                    // If the first parse fails, any value of eight or more characters is read as
                    // yyyyMMdd and rebuilt from its first eight characters as yyyy-MM-dd, a form
                    // Convert.ToDateTime accepts. Anything after the eighth character is dropped.
                    if (sNum.Length > 7)
                    {
                        sNum = sNum.Substring(0, 4) + "-" + sNum.Substring(4, 2) + "-" + sNum.Substring(6, 2);
                    }

                }


                try
                {
                    DateTime dn = Convert.ToDateTime(sNum);
                    DateTime drn = System.DateTime.Now.Date;
                    // Example with i = 3: a part dated four months ago becomes one month ago,
                    // which is earlier than today, so the result is true. A part dated two months
                    // ago moves to next month and gives false. A date exactly i months back lands
                    // on today and also gives false, because the comparison is strict.
                    dn = dn.AddMonths(i);
                    if (dn < drn)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }
                catch
                {
                    // A value that is not a date is handled by length. One or two characters are
                    // treated as a part number and aged by sTime instead; longer unparseable text
                    // returns true, so the part is deleted.
                    if (sNum.Length < 3)
                    {
                        DateTime dA = Convert.ToDateTime(sTime).Date;
                        dA = dA.AddMonths(i);
                        DateTime drn = System.DateTime.Now.Date;
                        if (dA < drn)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }

            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Deletes the expired parts of one movie and returns true if at least one part row was
        /// removed. Each expired part has its file deleted through DelFile and then its childmovie
        /// row removed by MovieID and partnumber. When no child rows remain, or the movie had none
        /// to begin with, the movie is flagged isdelete=1. In the no-children case the method still
        /// returns false.
        /// </summary>
        private bool DeletePartMovie(string sMovieID,string sTime,int i)
        {
            bool bIsDel = false;
            try
            {
                string sSql = "select * from childmovie where MovieID=?MovieID";
                DataTable dt = MySqlHelper.ExecuteDataset(connectionString, sSql, new MySqlParameter("MovieID", sMovieID)).Tables[0];
               
                if (dt.Rows.Count > 0)
                {

                    foreach (DataRow dr in dt.Rows)
                    {

                        //删除

                        if (PartNumIsDel(dr["partnumber"].ToString(),sTime,i))
                        {
                            //删除文件
                            try
                            {
                                // DelFile runs first. If it throws, for example when a failed
                                // decryption leaves an empty path, the row delete and bIsDel are
                                // skipped for that part, and the row stays in the table.
                                DelFile(sMovieID, dr["SavePath"].ToString());
                                string sSql2 = "delete from childmovie where MovieID=?MovieID and partnumber=?partnumber";
                                MySqlHelper.ExecuteNonQuery(connectionString, sSql2, new MySqlParameter("MovieID", sMovieID), new MySqlParameter("partnumber", dr["partnumber"].ToString()));
                                bIsDel = true;
                            }
                            catch (Exception ex)
                            {
                                StreamWriter writer = File.CreateText("MhPublic.cs.log");
                                writer.WriteLine(DateTime.Now.ToString() + "   " + ex.Message + "345tr23ff234fdserwdf34fydfgs");
                                writer.Flush();
                                writer.Close();
                            }
                        }
                    }

                    //查数据库清空,剩余文件数量
                    if (bIsDel)
                    {
                        // The table is read again rather than counted in memory, so the movie is
                        // flagged only when the database really holds no parts for it.
                        dt = MySqlHelper.ExecuteDataset(connectionString, sSql, new MySqlParameter("MovieID", sMovieID)).Tables[0];
                        if (dt.Rows.Count == 0)
                        { 
                            MySqlHelper.ExecuteNonQuery(connectionString, "update movie set isdelete=1 where movieid=?MovieID", new MySqlParameter("MovieID", sMovieID));
                        }
                        
                    }
                }
                else
                {
                    MySqlHelper.ExecuteNonQuery(connectionString, "update movie set isdelete=1 where movieid=?MovieID", new MySqlParameter("MovieID", sMovieID));
                }
            }
            catch (Exception ex)
            {
                StreamWriter writer = File.CreateText("MhPublic.cs.log");
                writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "3defgdsdfsdf67fgs");
                writer.Flush();
                writer.Close();
            }
            return bIsDel;
           
        }
        /// <summary>
        /// Deletes one part file, and its folder too if that leaves the folder empty. A path
        /// containing ":\\" is used as it is; any other value is decrypted as hex DES with sKey and
        /// sLV. A failed decryption yields an empty path, which makes the FileInfo constructor
        /// throw to the caller. The downloaders for sMovieID are closed before the delete, and a
        /// missing file skips everything, including that close.
        /// </summary>
        private void DelFile(string sMovieID, string sFilePath)
        {
            try
            {

                if (!sFilePath.Contains(":\\"))
                {
                    sFilePath = Decrypt(sFilePath, sKey, sLV);
                }

            }
            catch
            {

            }
            FileInfo fi = new FileInfo(sFilePath);
            if (fi.Exists)
            {
                // 去掉只读属性
                try
                {
                    //关闭连接
                    OnCloseDownloaderDel(sMovieID);
                    if(bIsUsePhone)
                     OnCloseDownloaderDelPhone(sMovieID);
                    
                    // The attribute flags are checked through their string form. A read-only file
                    // is reset to Normal first, because FileInfo.Delete refuses to remove
                    // read-only files.
                    if (!((fi.Attributes).ToString().IndexOf("ReadOnly") == -1))
                        fi.Attributes = FileAttributes.Normal;

                    fi.Delete();
                    setDeleteLog("delete.log", fi.FullName + "deleewrwere43455565");
                    try
                    {
                        DirectoryInfo df = new DirectoryInfo(fi.DirectoryName);
                        // The parent folder is removed only when it has no files and no subfolders
                        // left. Failures here are ignored, so the file deletion still counts as
                        // done.
                        if (df.GetFiles().Length < 1 && df.GetDirectories().Length < 1)
                        {
                            df.Delete();
                            setDeleteLog("delete.log", df.FullName + "deleewrwere43455565");
                        }
                    }
                    catch
                    {
                        
                    }
                }
                catch (Exception ex)
                {
                    using (StreamWriter writer = File.CreateText("MhPublic.cs.log"))
                    {
                        writer.WriteLine(DateTime.Now.ToString() + "   " + ex.Message + "345tr23ff234dfsd343wdf34fydfgs");
                        writer.Flush();
                        writer.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Shuts the program down in this order: close both downloader sets, free handles, release
        /// the BT context, then end every process named FastMovieItem, which can include this
        /// process itself. Each close step has its own empty catch so later steps still run.
        /// HandleFree is not wrapped, so an exception there goes to the outer catch and skips the
        /// process shutdown.
        /// </summary>
        public void FormExit()
        {
            try
            {
                try
                {
                    OnCloseDownloader(false);
                }
                catch
                { 
                }
                try
                {
                    OnCloseDownloaderPhone(false);
                }
                catch
                {
                }
                HandleFree();
                try
                {
                    BTAPI.ReleaseContext();
                }
                catch
                {
                }


                Process[] temp = Process.GetProcessesByName("FastMovieItem");
                foreach (Process pPort in temp)
                {
                    // CloseMainWindow returns false when a process has no main window or the close
                    // request cannot be sent; such processes are killed outright.
                    if (!pPort.CloseMainWindow())
                    {
                        pPort.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                StreamWriter writer = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "pdsfsdfsdfsdfsdffd");
                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Encrypts text with DES, using the ASCII bytes of sKey as the key and sLV as the IV, and
        /// returns uppercase hex with two characters per byte. DES needs exactly eight bytes for
        /// each, so other lengths make the setter throw to the caller. The default PKCS7 padding
        /// rounds the input up to the next multiple of eight bytes: 5 bytes become 8 bytes and 16
        /// hex characters, while 8 bytes become 16 bytes and 32 characters.
        /// </summary>
        public static string Encrypt(string pToEncrypt, string sKey,string sLV)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray = Encoding.Default.GetBytes(pToEncrypt);
            des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
            des.IV = ASCIIEncoding.ASCII.GetBytes(sLV);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();

            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }

        /// <summary>
        /// Reverses Encrypt: each pair of hex digits becomes one byte, and the bytes are decrypted
        /// with the same key and IV and read back with Encoding.Default. An odd-length input loses
        /// its last character because of the integer division. Any failure, such as bad hex, a
        /// wrong key or bad padding, is logged together with the input, and the method returns an
        /// empty string instead of throwing.
        /// </summary>
        public static string Decrypt(string pToDecrypt,string sKey,string sLV)
        {
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
                for (int x = 0; x < pToDecrypt.Length / 2; x++)
                {
                    int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                    inputByteArray[x] = (byte)i;
                }

                des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
                des.IV = ASCIIEncoding.ASCII.GetBytes(sLV);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                return System.Text.Encoding.Default.GetString(ms.ToArray());
            }
            catch (Exception ex)
            {
                StreamWriter writer = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "asdfsdfsdfe123 " + pToDecrypt);
                writer.Flush();
                writer.Close();
                return "";
            }
        }

        /// <summary>
        /// Stores the selected row's column-7 value as an unsigned number in downloaderShow, then
        /// opens ShowInfo. More than one selection is refused with a message, and an empty column
        /// returns without opening anything. With nothing selected, the loop does not run and the
        /// window opens with whatever downloaderShow already held.
        /// </summary>
        private void toolStripLabel1_Click(object sender, EventArgs e)
        {
            try
            {
                if (lvMain.SelectedItems.Count > 1)
                {
                    MessageBox.Show("一次只能查询一条信息！");
                    return;
                }
                foreach (ListViewItem li in lvMain.SelectedItems)
                {
                    if (li.SubItems[7].Text.ToString() == "")
                    {
                        return;
                    }
                    downloaderShow = Convert.ToUInt32(li.SubItems[7].Text.ToString());
                }
                ShowInfo s1 = new ShowInfo();
                s1.Show();
            }
            catch (Exception ex)
            {
                StreamWriter writer = File.AppendText("panelDownLoad.log");
                writer.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "we1d");
                writer.Flush();
                writer.Close();
            }

        }

        /// <summary>
        /// Opens help.chm from the program folder through the shell's file association. A failure
        /// is both logged and shown to the user.
        /// </summary>
        private void tsmibtnHelp_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Application.StartupPath + "\\help.chm");
            }
            catch (Exception ew)
            {
                using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                { writer.WriteLine(DateTime.Now.ToString() + " " + ew.Message + "帮助"); writer.Flush(); writer.Close(); }
                MessageBox.Show(ew.Message);
            }
        }

        /// <summary>
        /// Starts Internet Explorer on a fixed web page; a failure, such as IEXPLORE.EXE not being
        /// found, is only logged.
        /// </summary>
        private void 在线客服534223829ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("IEXPLORE.EXE", "http://www.vendor-support.example/kefu.htm");
            }
            catch(Exception ex)
            {
                using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\panelDownload.log"))
                { writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "asdf32342334"); writer.Flush(); writer.Close(); }
            }
           
        }

     




        /// <summary>
        /// Shows three comma-separated figures from the torrent engine: the number of uploading
        /// torrents, the upload rate and the download rate. The leading empty string makes the
        /// whole + chain a string concatenation from the start.
        /// </summary>
        private void toolStripLabel2_Click(object sender, EventArgs e)
        {
            try
            {
                MessageBox.Show("" + FTKernelAPI.FTK_Context_GetUploadingTorrentCount() + "," + BTAPI.FormatBytes(Convert.ToUInt64(FTKernelAPI.FTK_Context_GetUploadRate())) + "," + BTAPI.FormatBytes(Convert.ToUInt64(FTKernelAPI.FTK_Context_GetDownloadRate())) + "");

            }
            catch (Exception ex)
            {
                StreamWriter writer = File.AppendText(Application.StartupPath + "\\panelDownload.log");
                writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "pdsfsdfdfdf2342sdfsdfsdffd");
                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Asks the remoting service at tcpUrl for the current user's mapping value and returns the
        /// first cell of the first table as an int. Activator.GetObject only builds a proxy, so
        /// connection errors surface at the GetIsMappingInfo call. Those errors, an empty table or
        /// a non-integer cell all fall back to 1.
        /// </summary>
        private static int GetIsMapping()
        { 
            string sUser = Program.UserName;
            int i = 1;
            try
            {
                Hello objSDInterface = Activator.GetObject(
                 typeof(Hello),
                 tcpUrl) as Hello;
                DataTable dtv = objSDInterface.GetIsMappingInfo(sUser).Tables[0];
                i = int.Parse(dtv.Rows[0][0].ToString());
            }
            catch (Exception ex)
            {
                using(StreamWriter writer = File.CreateText("getismapping.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "sdfdfsdfsadf");
                    writer.Flush();
                    writer.Close();
                }
            }

            return i;

        }

        /// <summary>
        /// Starts UpdateSD.exe when no process of that name is running and MhPublic.isDownS returns
        /// true for the local version.xml, the update URL and "service". If an UpdateSD process
        /// already exists, nothing is started and that fact is logged. The logs here use relative
        /// names, so they land in the current working directory.
        /// </summary>
        private void CheckUPService()
        {
            try
            {
                //判断服务
                bool bIs = false;
                Process[] pUP = Process.GetProcessesByName("UpdateSD");
                string url = FastMovie.UpdateUrld;
                string sExe = Application.StartupPath + "\\UpdateSD.exe";
                if (pUP.Length > 0)
                {
                    bIs = true;
                }
                if (!bIs)
                {
                    string loVersion = System.Windows.Forms.Application.StartupPath + "\\version.xml";
                    if(FastMovieItem.AppCode.MhPublic.isDownS(loVersion, url, "service"))
                    {
                        Process.Start(sExe);
                    }
                }
                else
                {
                    //有服务在运行
                    using (StreamWriter writer = File.AppendText("updateservicesisuse.log"))
                    {
                        writer.WriteLine(DateTime.Now.ToString() + "服务已经在升级");
                        writer.Flush();
                        writer.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter writer = File.AppendText("updateservices.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "sdfsadf");
                    writer.Flush();
                    writer.Close();
                }
            }
        }
        /// <summary>
        /// Runs the update check on each tick; this catch only sees what CheckUPService itself lets
        /// through.
        /// </summary>
        private void tmUpdateService_Tick(object sender, EventArgs e)
        {
            try
            {
                CheckUPService();
            }
            catch (Exception ex)
            {
                using (StreamWriter writer = File.AppendText("updateservices.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "sdfsdfsd234sadf");
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Ends the program on the first tick. Application.Exit closes all forms and stops the
        /// message loops rather than killing the process.
        /// </summary>
        private void tmRestart_Tick(object sender, EventArgs e)
        {
            Application.Exit();
        }

        //执行重新操作图片
        private void ReOperalbumPIC(string id)
        { 
            // Makes sure pic\{id}.jpg exists under the web site folder and points album.albumPic
            // at that path. A missing file is fetched from the remoting service at tcpUrld. If
            // that call fails or returns null, the method logs and returns before the database is
            // touched. An empty array writes no file but still updates the row.
            byte[] data = null;
            string sPath = "";
            try
            {
                sPath = FastMovieItem.AppCode.MhPublic.GetWebSitePath() + "\\FastMovieWebSite\\pic\\" + id + ".jpg";
            }
            catch (Exception ex)
            {
                using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " 得到路径错误");
                    writer.Flush();
                    writer.Close();
                }
                return;
            }
            try
            {
                // The check uses "pic" and the create uses "Pic"; Windows paths ignore case, so
                // both name the same folder.
                if (!Directory.Exists(FastMovieItem.AppCode.MhPublic.GetWebSitePath() + "\\FastMovieWebSite\\pic"))
                {
                    Directory.CreateDirectory(FastMovieItem.AppCode.MhPublic.GetWebSitePath() + "\\FastMovieWebSite\\Pic");
                }
                if (!File.Exists(sPath))
                {
                    //从服务器下载图片 
                    Hello objSDInterface = Activator.GetObject(
                            typeof(Hello),
                            tcpUrld) as Hello;

                    try
                    {
                        data = objSDInterface.GetalbumPicd(id.ToString());
                    }
                    catch (Exception ex)
                    {
                        using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                        {
                            writer.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " btyeArray");
                            writer.Flush();
                            writer.Close();
                        }
                        return;
                    }
                    objSDInterface = null;
                    if (data == null)
                    {
                        using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                        {
                            writer.WriteLine(DateTime.Now.ToString() + " 服务器暂时没有此图片");
                            writer.Flush();
                            writer.Close();
                        }
                        return;
                    }
                    if (data.Length > 0)
                    {
                        // FileMode.Create overwrites any file that appeared after the existence
                        // check above.
                        using (FileStream writer = new FileStream(sPath, FileMode.Create))
                        {
                            writer.Write(data, 0, data.Length);
                        }
                    }

                }
                else
                {
                    //不需要图片                
                    using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                    {
                        writer.WriteLine(DateTime.Now.ToString() + " " + sPath + " 图片存在");
                        writer.Flush();
                        writer.Close();
                    }
                }
                //修改数据库状态
                MySqlParameter[] parms = new MySqlParameter[]
							{
								new MySqlParameter("MoviePlacard",MySqlDbType.VarChar),
								new MySqlParameter("MovieID", MySqlDbType.VarChar)
							};
                // The parameter names only have to match the ?MoviePlacard and ?MovieID
                // placeholders; ? is the MySQL connector's parameter marker used throughout this
                // file.
                parms[0].Value = sPath;
                parms[1].Value = id;
                MySqlHelper.ExecuteNonQuery(connectionString, "update album set albumPic = ?MoviePlacard where albumid=?MovieID", parms);
                using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " " + sPath + " 图片修复成功");
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception ex1)
            {
                using (StreamWriter writer = File.AppendText(Application.StartupPath + "\\ReOperPIC.log"))
                {
                    writer.WriteLine(DateTime.Now.ToString() + " " + ex1.Message + " 重新入图片错");
                    writer.Flush();
                    writer.Close();
                }
            }
        }
    }
}
