/*
 * Wraps a native download engine reached through FTKernelAPI: it starts and releases the engine's
 * context, and turns raw pointers the engine hands back into managed structs, hex strings and
 * readable sizes. Callers start the engine with StartContext and shut it down with ReleaseContext,
 * or use ReleseInit to drop only the context. The BytePtr_to_ readers find each field at the
 * offset Marshal.OffsetOf gives for the managed declaration, and their plural forms step through a
 * native array one Marshal.SizeOf at a time. The engine calls and the formatting helpers catch
 * exceptions and log one line to btapi.log; the pointer readers let exceptions pass to the caller.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
namespace FastMovieItem
{
    static class BTAPI
    {

        /// <summary>
        /// Sets the disk cache on every call, even when the context already exists. Only when the
        /// context is not yet initialised does it set up the context, run it if it is not already
        /// running, and set the HTTP user agent.
        /// </summary>
        public static void StartContext()  //开启下载引擎
        {
            uint nIndex = 1;
            uint nBlockNum = 5;
            uint nBlockFileM = 100;
            try
            {
                // Runs before the IsInit check, so calling this again resets the cache settings
                // without touching a running context.
                FTKernelAPI.FTK_Disk_SetCache(nIndex, nBlockNum, nBlockFileM);

                if (FTKernelAPI.FTK_Context_IsInit() == false)
                {

                    FTKernelAPI.FTK_Context_TorrentFile(false, false);
                    if (FTKernelAPI.FTK_FTK_Context_IsRunning() == false)
                    {
                        // The IsRunning check after Run has an empty body, so a context that fails
                        // to start goes unnoticed here.
                        FTKernelAPI.FTK_Context_Run();
                        if (FTKernelAPI.FTK_FTK_Context_IsRunning())
                        {
                        }
                    }
                    FTKernelAPI.FTK_Http_UserAgent("Mozilla/4.0 (compatible; MSIE 6.0; WindowsNT 5.2)");
                }

            }
            catch (Exception ex)
            {
                // File.CreateText creates or truncates btapi.log, so each caught error replaces
                // the one logged before it, and the file holds one line at most.
                using (StreamWriter sr = File.CreateText("btapi.log"))
                {

                    sr.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "StartContext");
                    sr.Flush();

                    sr.Close();
                }
            }

        }

        //首次加载时
        public static void ReleseInit()						//首次加载，释放掉以前的种子内容
        {
            try
            {
                if (FTKernelAPI.FTK_Context_IsInit())
                {
                    FTKernelAPI.FTK_Context_Release();
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sr = File.CreateText("btapi.log"))
                {
                    sr.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "ReleseInit");
                    sr.Flush();

                    sr.Close();
                }
            }
        }

        /// <summary>
        /// Disconnects UDPT, then releases UDPT, then releases the context. Each UDPT call has its
        /// own empty catch, so a failure in one still lets the next steps run.
        /// </summary>
        public static void ReleaseContext()						//全部释放掉
        {
            try
            {
                try
                {
                    FTKernelAPI.FTK_UDPT_Disconnect();
                }
                catch { };

                try
                {
                    FTKernelAPI.FTK_UDPT_Release();
                }
                catch { }
                // The IsInit guard keeps the context release from running twice when ReleseInit
                // has already released it.
                if (FTKernelAPI.FTK_Context_IsInit())
                {
                    FTKernelAPI.FTK_Context_Release();
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sr = File.CreateText("btapi.log"))
                {
                    sr.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "ReleaseContext");
                    sr.Flush();

                    sr.Close();
                }
            }
        }

        /// <summary>
        /// The multiply by 100.0 makes the whole expression double arithmetic, so n = 3, d = 12
        /// gives 25.0. A d of zero divides in floating point and gives positive infinity for n &gt;
        /// 0 and NaN for n = 0.
        /// </summary>
        public static double PERCENT(ulong n, ulong d)
        {
            try
            {
                return 100.0 * (n) / d;
            }
            catch (Exception ex)
            {
                using (StreamWriter sr = File.CreateText("btapi.log"))
                {
                    sr.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "PERCENT");
                    sr.Flush();

                    sr.Close();
                }
                return 0;
            }

        }

        /// <summary>
        /// Builds an upper-case hex string of two characters per byte, so 20 bytes give 40
        /// characters. If b is null, the exception is logged and the empty string is returned.
        /// </summary>
        public static string Bytes2HexString(byte[] b)
        {
            string ret = "";
            try
            {
                for (int i = 0; i < b.Length; i++)
                {
                    int v = b[i] & 0xFF;

                    // The "X" format drops leading zeros, so 0x0A becomes "A". The check below
                    // pads it to "0A" so that every byte keeps its width.
                    string hv = v.ToString("X");
                    if (hv.Length == 1)
                    {
                        hv = '0' + hv;
                    }
                    ret += hv.ToUpper();
                }
            }
            catch (Exception ex)
            {
                using (StreamWriter sr = File.CreateText("btapi.log"))
                {
                    sr.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "Bytes2HexString");
                    sr.Flush();

                    sr.Close();
                }
            }
            return ret;

        }

        /// <summary>
        /// Copies nLength bytes from native memory into byData starting at index 0. byData must
        /// hold at least nLength bytes, or Marshal.Copy throws.
        /// </summary>
        public static void BytePtr_to_Byte(IntPtr pData, byte[] byData, int nLength)
        {
            Marshal.Copy(pData, byData, 0, nLength);
        }

        /// <summary>
        /// Reads exactly 20 bytes at pData and returns them as 40 hex characters. pData must point
        /// to at least 20 readable bytes.
        /// </summary>
        public static string getStringHashHex(IntPtr pData)
        {
            byte[] b = new byte[20];
            BytePtr_to_Byte(pData, b, 20);
            string s = Bytes2HexString(b);
            return s;
        }


        /// <summary>
        /// Picks the largest binary unit (2^40, 2^30, 2^20, 2^10) that nBytes reaches. Only the G
        /// branch divides by a double literal and shows two decimals, e.g. 1610612736 gives
        /// "1.50G".
        /// </summary>
        public static string FormatBytes(ulong nBytes)
        {
            string szBytes;
            double nRes = 0;

            try
            {
                if (nBytes >= 1099511627776)
                {
                    // Both operands are integers here, so the quotient is whole before it becomes
                    // a double: 1.5 × 2^40 bytes shows as "1T".
                    nRes = nBytes / 1099511627776;
                    szBytes = nRes.ToString();
                    szBytes += "T";
                }
                else if (nBytes >= 1073741824)
                {
                    nRes = nBytes / 1073741824.0;
                    szBytes = nRes.ToString(".00");
                    szBytes += "G";
                }
                else if (nBytes >= 1048576)
                {
                    // Integer division again: 1572864 bytes (1.5 MB) shows as "1M", and 1536 bytes
                    // in the branch below shows as "1K".
                    nRes = nBytes / 1024 / 1024;
                    szBytes = nRes.ToString();
                    szBytes += "M";
                }
                else if (nBytes >= 1024)
                {
                    nRes = nBytes / 1024;
                    szBytes = nRes.ToString();
                    szBytes += "K";
                }
                else
                {
                    szBytes = nBytes.ToString();
                    szBytes += "B";
                }
                return szBytes;
            }
            catch (Exception ex)
            {
                using (StreamWriter sr = File.CreateText("btapi.log"))
                {
                    sr.WriteLine(DateTime.Now.ToString() + " " + ex.Message + "FormatBytes");
                    sr.Flush();

                    sr.Close();
                }
                return "0B";
            }
        }

        /// <summary>
        /// Each field is read at pData plus its managed offset. This matches native memory only
        /// while the _tagAnnounceData declaration keeps the native layout. The struct is passed by
        /// ref so the filled-in fields reach the caller.
        /// </summary>
        public static void BytePtr_to_AnnounceData(IntPtr pData, ref FTKernelAPI._tagAnnounceData AnnounceData)
        {
            IntPtr pValue = (IntPtr)0;
            IntPtr pOffset = (IntPtr)0;

            pOffset = Marshal.OffsetOf(AnnounceData.GetType(), "m_szURL");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            // PtrToStringAnsi reads from the field's own address up to the first zero byte, so the
            // string is stored inline in the struct rather than behind a pointer.
            AnnounceData.m_szURL = Marshal.PtrToStringAnsi(pValue);

            pOffset = Marshal.OffsetOf(AnnounceData.GetType(), "m_bWorking");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            AnnounceData.m_bWorking = Marshal.ReadByte(pValue);

            pOffset = Marshal.OffsetOf(AnnounceData.GetType(), "m_bHeader");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            AnnounceData.m_bHeader = Marshal.ReadByte(pValue);

            pOffset = Marshal.OffsetOf(AnnounceData.GetType(), "m_nCount");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            AnnounceData.m_nCount = (uint)Marshal.ReadInt32(pValue);

            pOffset = Marshal.OffsetOf(AnnounceData.GetType(), "m_nFailed");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            AnnounceData.m_nFailed = (uint)Marshal.ReadInt32(pValue);

            pOffset = Marshal.OffsetOf(AnnounceData.GetType(), "m_fTimeLeft");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            // Floats are read by copying into a one-element array. The same array is reused for
            // m_fLastTime below, after m_fTimeLeft has already been copied out.
            float[] pftimeLeft = new float[1];
            Marshal.Copy(pValue, pftimeLeft, 0, 1);
            AnnounceData.m_fTimeLeft = pftimeLeft[0];

            pOffset = Marshal.OffsetOf(AnnounceData.GetType(), "m_fLastTime");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            Marshal.Copy(pValue, pftimeLeft, 0, 1);
            AnnounceData.m_fLastTime = pftimeLeft[0];

            pOffset = Marshal.OffsetOf(AnnounceData.GetType(), "m_szExtInfo");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            AnnounceData.m_szExtInfo = Marshal.PtrToStringAnsi(pValue);
        }

        /// <summary>
        /// Fills the first nAnnounceCount entries from a contiguous native array. Element 0 is read
        /// for the stride, so the array must be non-empty even when the count is zero, and the
        /// count must not exceed its length.
        /// </summary>
        public static void BytePtr_to_Announces_Data(IntPtr pData, FTKernelAPI._tagAnnounceData[] AnnounceData, int nAnnounceCount)
        {
            int size = Marshal.SizeOf(AnnounceData[0]);
            for (int i = 0; i < nAnnounceCount; ++i)
            {
                BytePtr_to_AnnounceData(pData, ref AnnounceData[i]);
                // Advances by the marshalled size of one element. This assumes the native elements
                // are packed at exactly that stride.
                pData = (IntPtr)((int)pData + size);
            }
        }

        /// <summary>
        /// Reads only the inline ANSI file name and the 64-bit size. ReadInt64 is signed, and the
        /// cast back to ulong keeps the bit pattern.
        /// </summary>
        public static void BytePtr_to_FileInfo(IntPtr pData, ref FTKernelAPI._tagFileInfo pFileInfo)
        {
            IntPtr pValue = (IntPtr)0;
            IntPtr pOffset = (IntPtr)0;

            pOffset = Marshal.OffsetOf(pFileInfo.GetType(), "m_szFileName");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            pFileInfo.m_szFileName = Marshal.PtrToStringAnsi(pValue);

            pOffset = Marshal.OffsetOf(pFileInfo.GetType(), "m_ulFileSize");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            pFileInfo.m_ulFileSize = (ulong)Marshal.ReadInt64(pValue);
        }

        public static void BytePtr_to_TunelInfo(IntPtr pData, ref FTKernelAPI._tagTunelInfo pTunelInfo)
        {
            IntPtr pValue = (IntPtr)0;
            IntPtr pOffset = (IntPtr)0;

            pOffset = Marshal.OffsetOf(pTunelInfo.GetType(), "_szIP");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            pTunelInfo._szIP = Marshal.PtrToStringAnsi(pValue);

            pOffset = Marshal.OffsetOf(pTunelInfo.GetType(), "_nPort");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            // ReadInt16 returns a signed value, and the ushort cast restores the port: stored
            // bytes 0xC350 read as -15536 and cast to 50000.
            pTunelInfo._nPort = (ushort)Marshal.ReadInt16(pValue);

            pOffset = Marshal.OffsetOf(pTunelInfo.GetType(), "_pPeerID");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            // Peer ID and info hash are 20 bytes each, copied into fresh arrays so the struct does
            // not share them with native memory.
            byte[] byData1 = new byte[20];
            Marshal.Copy(pValue, byData1, 0, 20);
            pTunelInfo._pPeerID = byData1;

            pOffset = Marshal.OffsetOf(pTunelInfo.GetType(), "_pInfoHash");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            byte[] byData2 = new byte[20];
            Marshal.Copy(pValue, byData2, 0, 20);
            pTunelInfo._pInfoHash = byData2;
        }

        /// <summary>
        /// Fills a peer record field by field in the same way as the announce reader. m_dwIP is
        /// taken as a raw 32-bit value with no change of byte order.
        /// </summary>
        public static void BytePtr_to_PeerData(IntPtr pData, ref FTKernelAPI._tagPeerData PeerData)
        {
            IntPtr pValue = (IntPtr)0;
            IntPtr pOffset = (IntPtr)0;

            pOffset = Marshal.OffsetOf(PeerData.GetType(), "m_dwIP");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            PeerData.m_dwIP = (uint)Marshal.ReadInt32(pValue);

            pOffset = Marshal.OffsetOf(PeerData.GetType(), "m_nPort");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            PeerData.m_nPort = (ushort)Marshal.ReadInt16(pValue);

            pOffset = Marshal.OffsetOf(PeerData.GetType(), "m_pPeerID");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            byte[] byData1 = new byte[20];
            Marshal.Copy(pValue, byData1, 0, 20);
            PeerData.m_pPeerID = byData1;

            pOffset = Marshal.OffsetOf(PeerData.GetType(), "m_bIsLocal");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            PeerData.m_bIsLocal = Marshal.ReadByte(pValue);

            pOffset = Marshal.OffsetOf(PeerData.GetType(), "m_szVersion");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            PeerData.m_szVersion = Marshal.PtrToStringAnsi(pValue);

            pOffset = Marshal.OffsetOf(PeerData.GetType(), "m_ulPeerHaveSize");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            PeerData.m_ulPeerHaveSize = (ulong)Marshal.ReadInt64(pValue);

            pOffset = Marshal.OffsetOf(PeerData.GetType(), "m_fDownRate");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            // One float buffer serves all four float fields. Each value is stored into PeerData
            // before the next Copy overwrites the buffer.
            float[] pfdownRate = new float[1];
            Marshal.Copy(pValue, pfdownRate, 0, 1);
            PeerData.m_fDownRate = pfdownRate[0];

            pOffset = Marshal.OffsetOf(PeerData.GetType(), "m_fUpRate");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            Marshal.Copy(pValue, pfdownRate, 0, 1);
            PeerData.m_fUpRate = pfdownRate[0];

            pOffset = Marshal.OffsetOf(PeerData.GetType(), "m_ulDownloaded");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            PeerData.m_ulDownloaded = (ulong)Marshal.ReadInt64(pValue);

            pOffset = Marshal.OffsetOf(PeerData.GetType(), "m_ulUploaded");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            PeerData.m_ulUploaded = (ulong)Marshal.ReadInt64(pValue);

            pOffset = Marshal.OffsetOf(PeerData.GetType(), "m_fTimeElapsed");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            Marshal.Copy(pValue, pfdownRate, 0, 1);
            PeerData.m_fTimeElapsed = pfdownRate[0];

            pOffset = Marshal.OffsetOf(PeerData.GetType(), "m_fPeerDownRate");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            Marshal.Copy(pValue, pfdownRate, 0, 1);
            PeerData.m_fPeerDownRate = pfdownRate[0];

            pOffset = Marshal.OffsetOf(PeerData.GetType(), "m_szExtInfo");
            pValue = (IntPtr)((int)pData + (int)pOffset);
            PeerData.m_szExtInfo = Marshal.PtrToStringAnsi(pValue);
        }

        /// <summary>
        /// Same stepping as the announce array reader: pFilesInfo must hold at least one element
        /// and at least nFileCount entries.
        /// </summary>
        public static void BytePtr_to_pFileInfo_Data(IntPtr pData, FTKernelAPI._tagFileInfo[] pFilesInfo, int nFileCount)
        {
            int size = Marshal.SizeOf(pFilesInfo[0]);
            for (int i = 0; i < nFileCount; ++i)
            {
                BytePtr_to_FileInfo(pData, ref pFilesInfo[i]);
                pData = (IntPtr)((int)pData + size);
            }
        }
        /// <summary>
        /// Same stepping again, for peer records: PeersData must be non-empty and at least
        /// nPeerCount long, and each step advances by the marshalled _tagPeerData size.
        /// </summary>
        public static void BytePtr_to_Peers_Data(IntPtr pData, FTKernelAPI._tagPeerData[] PeersData, int nPeerCount)
        {
            int size = Marshal.SizeOf(PeersData[0]);
            for (int i = 0; i < nPeerCount; i++)
            {
                BytePtr_to_PeerData(pData, ref PeersData[i]);
                pData = (IntPtr)((int)pData + size);
            }
        }
    }
}
