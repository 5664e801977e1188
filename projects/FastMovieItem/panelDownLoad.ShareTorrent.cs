/*
 * Sets up the FTKernel UDP tunnel layer, passes its native peer callbacks to the main window,
 * announces finished items for sharing and tears them down at close. The callbacks copy 20-byte
 * info hash and peer ID buffers into new unmanaged blocks and post them to m_hMainWnd with TEST or
 * TEST_UP. ShareTorrent and ShareTorrentPhone read dtFinish and dtFinishPhone and write each
 * unique info hash into the row's SHA1 column. OnCloseFinish and OnCloseFinishPhone later read
 * that column to remove the hashes, then release and close every downloader handle held in the mh
 * column. Failures are written to log files under the startup folder instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using FastMovieItem.Properties;
using FastMovieItem.AppCode;
using System.Timers;
using System.Security.Cryptography;
using Microsoft.Win32.SafeHandles;


namespace FastMovieItem
{
    public partial class panelDownLoad : UserControl
    {
        

        /// <summary>
        /// Brings up the UDP tunnel in a fixed order: user agent, log setup, peer callback
        /// registration, tunnel address, Init2, Connect, then MapPort. If Init2 or Connect returns
        /// false, the method returns quietly, skips the later steps and logs nothing.
        /// </summary>
        public static void UDPTContext()
        {
            try
            {
                // The single address from GetchuantouIP is used for the tunnel info, Init2 and
                // Connect alike.
                string sLocalIp = GetchuantouIP();
                ushort nLocalPort = 28888;
                ushort nNatStunPort =26666;
                
                // The path is built under the Log folder beside the executable and is passed only
                // to Init2.
                string sLogFile = Application.StartupPath + @"\Log\" + @"UDPxAPI.log";

                FTKernelAPI.FTK_Http_UserAgent("Mozilla/5.0 (Windows; U; Windows NT 5.2; zh-CN; rv:1.9.2.8) Gecko/20100722 Firefox/3.6.8");
                FTKernelAPI.FTK_UDPT_PreInitLog(-1);
                // Native code keeps only a function pointer to this delegate. The GCHandle stored
                // in ftkHandle keeps the delegate reachable, so the collector cannot free it while
                // the library may still call it.
                FTKernelAPI.FTK_UDPT_PreInitPeerCallCB(ftk_udpt_func);
                ftkHandle = GCHandle.Alloc(ftk_udpt_func);
                // The tunnel address and port are set before Init2 runs.
                FTKernelAPI.FTK_UDPT_SetTunnelInfo(sLocalIp, nLocalPort);
                // Init2 gets the two library DLL names, the local address, port 8888 and the log
                // path. If it fails, Connect and MapPort are never reached.
                if (!FTKernelAPI.FTK_UDPT_Init2("FTKUDPxAPI.dll", "FTKTCPxAPI.dll", sLocalIp, 8888, sLogFile))
                {
                    return;
                }

                // Connect uses nNatStunPort, not nLocalPort, and a false result skips MapPort.
                if (!FTKernelAPI.FTK_UDPT_Connect(sLocalIp, nNatStunPort))
                {
                    return;
                }

                // MapPort runs only when both Init2 and Connect have succeeded.
                FTKernelAPI.FTK_UDPT_MapPort();
            }
            catch (Exception ex)
            {
                // CreateText empties the file on every call, and this relative name resolves
                // against the current directory, not StartupPath, so only the latest failure
                // stays. Any exception during setup then ends the application through
                // Application.Exit.
                using (StreamWriter sw = File.CreateText("sdfudp.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "wsdfsdf1d");
                    sw.Flush();
                    sw.Close();
                }
                Application.Exit();
            }
          
        }
      
        /// <summary>
        /// Native peer callback. It copies the 20-byte info hash and peer ID into managed arrays,
        /// then into fresh unmanaged blocks, and posts both to the main window as TEST. It returns
        /// true once the message is posted and false after logging an exception.
        /// </summary>
        public static bool ftk_nat_peer_cb(IntPtr pInfoHash, string lpszIP, ushort nPort, IntPtr pPeerID)
        {
            try
            {
                byte[] byInfoHash = new byte[20];
                // If the copy throws, BytePtr_to_Byte logs the error and leaves the array at its
                // initial zeros, so the posted block then holds 20 zero bytes and the callback
                // still returns true.
                BytePtr_to_Byte(pInfoHash, byInfoHash, 20);
                byte[] byPeerID = new byte[20];
                BytePtr_to_Byte(pPeerID, byPeerID, 20);
                // New blocks are allocated because the pointers from the native side are only used
                // inside this call, while PostMessage delivers later. Nothing here frees them, so
                // the handler of TEST owns both blocks.
                IntPtr pinfo = MarshalExt.AllocHGlobal(20);
                IntPtr ppeer = MarshalExt.AllocHGlobal(20);
                Marshal.Copy(byInfoHash, 0, pinfo, 20);
                Marshal.Copy(byPeerID, 0, ppeer, 20);
                // PostMessage queues the message and returns at once. Its result is not checked,
                // so true is returned even if queuing failed.
                PostMessage(m_hMainWnd, TEST, pinfo, ppeer);
                return true;
            }
            catch (Exception e)
            {
                // fktest.log is emptied on each write and is shared with ftk_nat_peer_cbUP, so an
                // error from either callback overwrites the other's.
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\fktest.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + m_hMainWnd + " " + e.Message + "dfdfdfddf");
                    sw.Flush();
                    sw.Close();
                }
                return false;
            }
        }
        /// <summary>
        /// Same steps, message id TEST and log file as ftk_nat_peer_cb, so the window procedure
        /// cannot tell which of the two callbacks posted a given message.
        /// </summary>
        public static bool ftk_nat_peer_cbUP( IntPtr pInfoHash, string lpszIP, ushort nPort, IntPtr pPeerID) {
            try {
                byte[] byInfoHash = new byte[20];
                BytePtr_to_Byte(pInfoHash, byInfoHash,20);
                byte[] byPeerID = new byte[20];
                BytePtr_to_Byte(pPeerID, byPeerID,20);
                
                IntPtr pinfo = MarshalExt.AllocHGlobal(20);
                IntPtr ppeer = MarshalExt.AllocHGlobal(20);
                Marshal.Copy(byInfoHash, 0, pinfo, 20);
                Marshal.Copy(byPeerID, 0, ppeer, 20);
                PostMessage(m_hMainWnd, TEST, pinfo, ppeer);
                return true;
            }
            catch (Exception e)
            {
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\fktest.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + m_hMainWnd + " " + e.Message + "dfdfdfddf");
                    sw.Flush();
                    sw.Close();
                }
                return false;
            }
        }
        /// <summary>
        /// Turns on share publishing in the library context. A failure is written to callback.log,
        /// which is emptied each time, and is not rethrown, so the caller carries on.
        /// </summary>
        private void CallBack_Init() {
            try
            {
                FTKernelAPI.FTK_Context_EnableSharePub(true);
            }
            catch (Exception e)
            {
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\callback.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + m_hMainWnd + " " + e.Message + "dfdfdasdfsfddf");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Connection callback. Only the 20-byte info hash is copied to a new unmanaged block and
        /// posted as TEST_UP with a zero lParam, so the handler has just one block to free. It
        /// returns true after posting and false after logging an exception.
        /// </summary>
        public static bool ftk_udpt_cnt_func(byte nActive, string sPeerIP, ushort nTCPPort, IntPtr pPeerID, IntPtr pInfoHash, byte nNetType, string sTransIP, ushort nTransPort) {
            try
            {
                byte[] byInfoHash = new byte[20];
                BytePtr_to_Byte(pInfoHash, byInfoHash, 20);
                IntPtr pinfo = MarshalExt.AllocHGlobal(20);
                Marshal.Copy(byInfoHash, 0, pinfo, 20);
                PostMessage(m_hMainWnd, TEST_UP, pinfo, IntPtr.Zero);
                return true;
            }
            catch (Exception e)
            {
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\tttuddp.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + m_hMainWnd + " " + e.Message + "dfsdfsdfsdfsd");
                    sw.Flush();
                    sw.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// Copies nLength bytes from pData into byData starting at index 0, so byData must hold at
        /// least nLength bytes. A failure such as a null pointer or a short array is logged to
        /// marshalcopy.log and swallowed. The array keeps what it held before, and callers get no
        /// sign of the failure.
        /// </summary>
        public static void BytePtr_to_Byte(IntPtr pData, byte[] byData, int nLength) {
            try
            {
                Marshal.Copy(pData, byData, 0, nLength);
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\marshalcopy.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + m_hMainWnd + " " + ex.Message + @"asdfsdfdfdf");
                    sw.Flush();
                    sw.Close();
                }
            }
        }


        /// <summary>
        /// Finds the unique info hashes of finished rows in dtFinish and shares each with
        /// sAnnounce. bIsShareRun is the guard: while it is set, a call does nothing. It is cleared
        /// at the normal end and in the outer catch.
        /// </summary>
        private void ShareTorrent()
        {
            try
            {
                if (bIsShareRun == false)
                {
                    bIsShareRun = true;
                // AppendText keeps earlier runs in Share.log, unlike the callback logs, which are
                // replaced on each write.
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\Share.log"))
                {
                        
                        sw.WriteLine(DateTime.Now.ToString() + " " + "Share开始");
                        sw.Flush();
                        sw.Close();

                 }
               
                    
                // These locals are reused for every row. lsSHA1 collects hashes in the order they
                // are first seen.
                byte[] torrent = null;
                uint ntorrent = 0;
                IntPtr pExcf = IntPtr.Zero;
                bool bisDir = false;
                String m_strDirAPeth = "";
                List<string> lsSHA1 = new List<string>();

            foreach (DataRow dr in dtFinish.Rows)
            {
                        try
                        {
                            m_strDirAPeth = dr["MovieUrl"].ToString();
               
                            // An empty MovieUrl means there is nothing to share, so the row is
                            // skipped.
                            if (m_strDirAPeth == "")
                            {
                                continue;
                            }
                            
                            // A value containing ":\\", for example "D:\\Movies\\a.mkv", is
                            // skipped. Only values without that pair go on to Decrypt.
                            if (m_strDirAPeth.Contains(":\\"))
                            {
                                continue;
                            }
            
                             // Decrypt uses the shared sKey and sLV. If it throws, the bare catch
                             // below skips the row without logging.
                             m_strDirAPeth = Decrypt(m_strDirAPeth, sKey, sLV);


                            // When ISFile returns true the row passes with no further check. When
                            // it returns false, the path must be an existing directory, so a
                            // folder path that no longer exists is skipped.
                            bisDir = MhPublic.ISFile(m_strDirAPeth);
                            if (bisDir)
                            {
                              
                                
                            }
                            else
                            {
                                if (Directory.Exists(m_strDirAPeth) == false) {
                                    continue;
                                }
             
                            }
                             
                        }
                        catch
                        {
                            // Any failure while reading MovieUrl, decrypting or checking the path
                            // skips the row and writes nothing to any log.
                            continue;
                        }


                        // The `as` cast gives null when the cell holds DBNull or a non-array
                        // value. torrent.Length then throws inside the try below, and that row is
                        // logged with "读取数据失败1" and gets no SHA1.
                        torrent = dr["torrent"] as byte[];

                        try
                        {
                            // Opens the torrent from the in-memory bytes with pwd. A result of 0
                            // means failure, which is logged with the row's FileID before the row
                            // is skipped.
                            ntorrent = FTKernelAPI.FTK_Torrent_OpenObj(torrent, torrent.Length, 0, pwd, false, false, pExcf);
                            if (0 == ntorrent)
                            {
                                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\Share.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + " " + dr["FileID"].ToString() + " 读取数据失败");
                                    sw.Flush();
                                    sw.Close();

                                }
                                continue;
                            }

                          // The hex info hash comes back as an ANSI string from the returned
                          // pointer. After every '%' is removed, this text is the key for the
                          // duplicate check, the SHA1 column and the share call.
                          String  m_strInfoHash = Marshal.PtrToStringAnsi(FTKernelAPI.FTK_Torrent_GetHexInfoHash(ntorrent));
                            m_strInfoHash = m_strInfoHash.Replace("%", "");
                            // The handle is closed at once because only the hash string is needed
                            // afterwards, and ntorrent goes back to 0.
                            FTKernelAPI.FTK_Torrent_Close(ntorrent);
                            ntorrent = 0;
                            // Contains compares the exact text, so the same hash written in
                            // different letter case counts as two.
                            if (!lsSHA1.Contains(m_strInfoHash))
                            {
                                lsSHA1.Add(m_strInfoHash);
                            }
                            else {
                                // A hash seen a second time stays in the list once, so it is
                                // shared once; the repeat row is only logged.
                                            using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\sharetorrent2.log"))
                                            {
                                                sw.WriteLine(DateTime.Now.ToString() + " " + dr["MovieName"].ToString() + "  " + dr["RealName"].ToString() + "  " + m_strInfoHash);                                            
                                               sw.Flush();
                                               sw.Close();

                                            }
                                    
                                    continue;
                            }
                           
                            // Only the first row carrying a hash gets its SHA1 set. OnCloseFinish
                            // later reads this column to remove the hash from the library.
                            dr["SHA1"] = m_strInfoHash;

                        }
                        catch (Exception ex)
                        {
                            // A failure in one row is logged, and the loop moves on to the next
                            // row.
                            using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\Share.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + dr["FileID"].ToString() + " 读取数据失败1");
                                sw.Flush();
                                sw.Close();

                            }
                        }

                        
                     }
                       
                        // Sharing starts only after every row has been scanned, once per unique
                        // hash in first-seen order. If a share call throws, the outer catch is
                        // taken, the remaining hashes are not shared and the flag is cleared.
                        foreach (string sfileName in lsSHA1)
                        {
                           
                                FTKernelAPI.FTk_Context_ShareTorrent(sfileName, sAnnounce);
                          
                        }

                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\Share.log"))
                        {

                            // Logs the number of unique hashes. For example, five rows in which
                            // two repeat earlier hashes log 3.
                            sw.WriteLine(DateTime.Now.ToString() + " " + lsSHA1.Count + " " + "Share结束");
                            sw.Flush();
                            sw.Close();

                        }
                        
                // The guard is cleared only after all hashes are shared and the closing log line
                // is written.
                bIsShareRun = false;
                
                    
            }
            }
            catch (Exception ex)
            {
                // Clearing the flag here lets the next call run after a failure.
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\Share.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "panfownlodfasdfsadfsdf008");
                    sw.Flush();
                    sw.Close();

                }
                bIsShareRun = false;
            }
                
        }
        ////////////////手机共享/////////////////////////////
        private void ShareTorrentPhone()
        {
            // Phone counterpart of ShareTorrent: same steps on dtFinishPhone, announced with
            // sAnnouncePhone and guarded by bIsShareRunPhone. Because the two flags are separate,
            // each method blocks only calls to itself and not to the other.
            try
            {
                if (bIsShareRunPhone == false)
                {
                    bIsShareRunPhone = true;
                    using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\Sharem.log"))
                    {

                        sw.WriteLine(DateTime.Now.ToString() + " " + "Share开始");
                        sw.Flush();
                        sw.Close();

                    }


                    byte[] torrent = null;
                    uint ntorrent = 0;
                    IntPtr pExcf = IntPtr.Zero;
                    bool bisDir = false;
                    String m_strDirAPeth = "";
                    List<string> lsSHA1 = new List<string>();

                    // Phone rows go through the same filter as PC rows: non-empty, no ":\\",
                    // decryptable, and either a file or an existing directory.
                    foreach (DataRow dr in dtFinishPhone.Rows)
                    {
                        try
                        {
                            m_strDirAPeth = dr["MovieUrl"].ToString();

                            if (m_strDirAPeth == "")
                            {
                                continue;
                            }

                            if (m_strDirAPeth.Contains(":\\"))
                            {
                                continue;
                            }

                            m_strDirAPeth = Decrypt(m_strDirAPeth, sKey, sLV);


                            bisDir = MhPublic.ISFile(m_strDirAPeth);
                            if (bisDir)
                            {


                            }
                            else
                            {
                                if (Directory.Exists(m_strDirAPeth) == false)
                                {
                                    continue;
                                }

                            }

                        }
                        catch
                        {
                            continue;
                        }


                        torrent = dr["torrent"] as byte[];

                        try
                        {
                            // As in the PC list, a zero handle means the torrent bytes could not
                            // be opened, and the row is skipped after logging.
                            ntorrent = FTKernelAPI.FTK_Torrent_OpenObj(torrent, torrent.Length, 0, pwd, false, false, pExcf);
                            if (0 == ntorrent)
                            {
                                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\Sharem.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + " " + dr["FileID"].ToString() + " 读取数据失败");
                                    sw.Flush();
                                    sw.Close();

                                }
                                continue;
                            }

                            String m_strInfoHash = Marshal.PtrToStringAnsi(FTKernelAPI.FTK_Torrent_GetHexInfoHash(ntorrent));
                            m_strInfoHash = m_strInfoHash.Replace("%", "");
                            FTKernelAPI.FTK_Torrent_Close(ntorrent);
                            ntorrent = 0;
                            if (!lsSHA1.Contains(m_strInfoHash))
                            {
                                lsSHA1.Add(m_strInfoHash);
                            }
                            else {
                                // A second sighting of a hash is only logged, the same as the PC
                                // list; the hash is shared once.
                                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\sharetorrent2m.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + " " + dr["MovieName"].ToString() + "  " + dr["RealName"].ToString() + "  " + m_strInfoHash);
                                    sw.Flush();
                                    sw.Close();

                                }

                                continue;
                            }

                            // OnCloseFinishPhone reads this column to remove the hash at close.
                            dr["SHA1"] = m_strInfoHash;

                        }
                        catch (Exception ex)
                        {
                            // Per-row exceptions here go to Share.log, while the other phone
                            // entries go to Sharem.log.
                            using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\Share.log"))
                            {
                                sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + dr["FileID"].ToString() + " 读取数据失败1");
                                sw.Flush();
                                sw.Close();

                            }
                        }


                    }

                    foreach (string sfileName in lsSHA1)
                    {

                        // Phone hashes are announced with sAnnouncePhone instead of sAnnounce.
                        FTKernelAPI.FTk_Context_ShareTorrent(sfileName, sAnnouncePhone);

                    }

                    using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\Sharem.log"))
                    {

                        sw.WriteLine(DateTime.Now.ToString() + " " + lsSHA1.Count + " " + "Share结束");
                        sw.Flush();
                        sw.Close();

                    }

                    bIsShareRunPhone = false;


                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\Sharem.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "panfownlodfasdfsadfsdf008");
                    sw.Flush();
                    sw.Close();

                }
                bIsShareRunPhone = false;
            }

        }

        /// <summary>
        /// Cleans up dtFinish at close in two phases. First, rows whose mh is '0' have their hash
        /// removed and SHA1 cleared. Then up to three passes go over rows whose mh differs from
        /// '0': each removes the hash, calls Release and then Close on the handle, and sets mh to
        /// 0, which drops the row from the next pass.
        /// </summary>
        private void OnCloseFinish()
        {
            try
            {
            try
            {
                // This return sits inside the inner try, so it leaves the whole method and the
                // pass loop below never runs.
                if (dtFinish == null)
                {
                    return;
                }
                // Select returns an array of rows, so writing to the rows inside the loop does not
                // change what this loop visits.
                foreach (DataRow dr in dtFinish.Select("mh='0'"))
                {
                    try
                    {
                        // Only rows with a non-empty SHA1 are touched. A failed removal is logged,
                        // but SHA1 is still cleared, so the removal is not tried again.
                        if (dr["SHA1"].ToString() != "")
                        {
                            try
                            {
                                FTKernelAPI.FTK_GlobalVar_RemoveTorrentSHA1(dr["SHA1"].ToString());
                            }
                            catch (Exception ex)
                            {
                                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + dr["MovieUrl"].ToString() + " " + "RemoveTorrent错误11114");
                                    sw.Flush();
                                    sw.Close();
                                }
                            }
                            dr["SHA1"] = "";
                        }
                    }
                    catch
                    {
                    }

                }
            }
            catch (Exception ex)
            {
                // An error here, such as a missing column, is logged, and the handle passes below
                // still run.
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + "RemoveTorrent错误asdf4");
                    sw.Flush();
                    sw.Close();
                }
            }

            // The number of passes is fixed at three. A row whose mh cannot be converted lands in
            // the catch below with mh unchanged, shows up again in each pass, and is left as it is
            // after the third pass.
            for (int i = 0; i < 3; i++) {
                        DataRow[] dr = dtFinish.Select("mh<>'0'");
                        if (dr.Length > 0)
                        {
                            foreach (DataRow drf in dr)
                            {
                                try
                                {

                                // The hash is removed before the handle check, so rows skipped
                                // below still get their SHA1 cleared.
                                if (drf["SHA1"].ToString() != "")
                                {
                                    try
                                    {
                                        FTKernelAPI.FTK_GlobalVar_RemoveTorrentSHA1(drf["SHA1"].ToString());
                                    }
                                    catch (Exception ex)
                                    {
                                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log"))
                                        {
                                            sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + drf["MovieUrl"].ToString() + " " + "RemoveTorrent错误4");
                                            sw.Flush();
                                            sw.Close();
                                        }
                                    }
                                    drf["SHA1"] = "";
                                }
                                // A value that passes the filter but converts to 0 skips Release
                                // and Close and keeps its mh text, so the next pass selects it
                                // again.
                                if (0 == Convert.ToUInt32(drf["mh"].ToString()))
                                    {
                                        continue;
                                    }
                                }
                                catch
                                {
                                    continue;
                                }
                                try
                                {
                                    // Release is called before Close for each handle.
                                    FTKernelAPI.FTK_Downloader_Release(Convert.ToUInt32(drf["mh"].ToString()));
                                }
                                catch (Exception ex)
                                {
                                    using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log"))
                                    {
                                        sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + drf["MovieUrl"].ToString() + " " + drf["mh"].ToString() + " " + "Release错误4");
                                        sw.Flush();
                                        sw.Close();
                                    }
                                    // If Release throws, mh is set to 0 before Close, so the Close
                                    // below receives 0 as its handle. When the message is the .NET
                                    // text for an exception from unmanaged code, in its Chinese or
                                    // English form, the application is told to exit.
                                    drf["mh"] = 0;
                                    if (ex.Message.Contains("外部组件发生异常") || ex.Message.Contains("External component has thrown an exception"))
                                    {
                                        Application.Exit();
                                    }
                                }

                                try
                                {
                                    // Close runs whether or not Release threw, and a failure is
                                    // only logged.
                                    FTKernelAPI.FTK_Downloader_Close(Convert.ToUInt32(drf["mh"].ToString()));
                                }
                                catch (Exception ex)
                                {
                                    using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log"))
                                    {
                                        sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + drf["MovieUrl"].ToString() + " " + drf["mh"].ToString() + " " + "Close错误4");
                                        sw.Flush();
                                        sw.Close();
                                }
                            }
                                // mh is set to 0 whatever the outcome, so the row is not selected
                                // in the next pass.
                                drf["mh"] = 0;
                            }
                        }
                        else {
                            // Once no row with a non-'0' mh remains, the passes stop early.
                            break;
                        }
            }
            }
            catch (Exception ex)
            {
                // Any exception not caught above ends the cleanup with a log entry, and the rows
                // not yet reached keep their handles.
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "paddfsdfdsfsdffg");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Phone counterpart of OnCloseFinish for dtFinishPhone. It writes to the same
        /// OnCloseDownloader.log with the same tags, so entries from both tables appear together in
        /// one file.
        /// </summary>
        private void OnCloseFinishPhone()
        {
            try
            {
            try
            {
                // As in OnCloseFinish, this return leaves the whole method, so no handle passes
                // run for a null table.
                if (dtFinishPhone == null)
                {
                    return;
                }
                foreach (DataRow dr in dtFinishPhone.Select("mh='0'"))
                {
                    try
                    {
                        if (dr["SHA1"].ToString() != "")
                        {
                            try
                            {
                                FTKernelAPI.FTK_GlobalVar_RemoveTorrentSHA1(dr["SHA1"].ToString());
                            }
                            catch (Exception ex)
                            {
                                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + dr["MovieUrl"].ToString() + " " + "RemoveTorrent错误11114");
                                    sw.Flush();
                                    sw.Close();
                                }
                            }
                            dr["SHA1"] = "";
                        }
                    }
                    catch
                    {
                    }

                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + "RemoveTorrent错误asdf4");
                    sw.Flush();
                    sw.Close();
                }
            }

            // Up to three passes, as in OnCloseFinish. Rows whose mh cannot be converted stay
            // selected until the passes run out.
            for (int i = 0; i < 3; i++)
            {
                    DataRow[] dr = dtFinishPhone.Select("mh<>'0'");
                    if (dr.Length > 0)
                    {
                        foreach (DataRow drf in dr)
                        {
                            try
                            {

                                if (drf["SHA1"].ToString() != "")
                                {
                                    try
                                    {
                                        FTKernelAPI.FTK_GlobalVar_RemoveTorrentSHA1(drf["SHA1"].ToString());
                                    }
                                    catch (Exception ex)
                                    {
                                        using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log"))
                                        {
                                            sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + drf["MovieUrl"].ToString() + " " + "RemoveTorrent错误4");
                                            sw.Flush();
                                            sw.Close();
                                        }
                                    }
                                    drf["SHA1"] = "";
                                }
                                // A value that converts to 0 keeps its mh and skips Release and
                                // Close.
                                if (0 == Convert.ToUInt32(drf["mh"].ToString()))
                                {
                                    continue;
                                }
                            }
                            catch
                            {
                                continue;
                            }
                            try
                            {
                                FTKernelAPI.FTK_Downloader_Release(Convert.ToUInt32(drf["mh"].ToString()));
                            }
                            catch (Exception ex)
                            {
                                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + drf["MovieUrl"].ToString() + " " + drf["mh"].ToString() + " " + "Release错误4");
                                    sw.Flush();
                                    sw.Close();
                                }
                                // After a failed Release, mh becomes 0, so the Close below is
                                // given 0 as its handle.
                                drf["mh"] = 0;
                                if (ex.Message.Contains("外部组件发生异常") || ex.Message.Contains("External component has thrown an exception"))
                                {
                                    Application.Exit();
                                }
                            }

                            try
                            {
                                FTKernelAPI.FTK_Downloader_Close(Convert.ToUInt32(drf["mh"].ToString()));
                            }
                            catch(Exception ex)
                            {
                                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log"))
                                {
                                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + " " + drf["MovieUrl"].ToString() + " " + drf["mh"].ToString() + " " + "Close错误4");
                                    sw.Flush();
                                    sw.Close();
                                }
                            }
                            // Setting mh to 0 removes the row from the next Select, so a pass that
                            // finds no rows ends the loop.
                            drf["mh"] = 0;
                        }
                    }
                    else
                    {
                        break;
                    }
            }
            }
            catch (Exception ex)
            {
                using (StreamWriter sw = File.AppendText(Application.StartupPath + "\\OnCloseDownloader.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "paddfsdfdsfsdffg");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
    }
}
