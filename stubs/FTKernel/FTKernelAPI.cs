// Stand-in for the FTKernel P2P/HTTP download SDK (native FTKernelAPI.dll, which loads
// FTKUDPxAPI.dll / FTKTCPxAPI.dll; Windows only, served by no package registry), as FastMovieItem
// (012 BTAPI, panelDownLoad, OperateDataBase, ShowInfo) and UpdateSD (024 Form1) call it.
// Written from those callers, with only the members they use:
// - torrents are read from the real bytes the caller passes: file count, sizes, single/multi
//   file, info hash = SHA1 of the bencoded info dictionary (40 upper-case hex digits);
// - a downloader with HTTP sources (the URL of FTK_Downloader_Init7, the web seeds of
//   FTK_Downloader_PreInitWebSeedURLPaths) fetches them over HTTP into the save path and reports
//   its real state, size and rate; FTK_Context_SetFixMaxDownloadRate caps the total rate;
// - peer-to-peer transfer, trackers, sharing and the UDP/NAT tunnel are a plain stand-in:
//   there are no peers, and FTK_UDPT_Init2 fails as it does without its tunnel server;
// - the SDK licence call accepts no key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace FastMovieItem
{
    public static class FTKernelAPI
    {
        #region 结构、委托、状态
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct _tagAnnounceData
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
            public string m_szURL;
            public byte m_bWorking;
            public byte m_bHeader;
            public uint m_nCount;
            public uint m_nFailed;
            public float m_fTimeLeft;
            public float m_fLastTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
            public string m_szExtInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct _tagFileInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string m_szFileName;
            public ulong m_ulFileSize;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct _tagTunelInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string _szIP;
            public ushort _nPort;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] _pPeerID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] _pInfoHash;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct _tagPeerData
        {
            public uint m_dwIP;
            public ushort m_nPort;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] m_pPeerID;
            public byte m_bIsLocal;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string m_szVersion;
            public ulong m_ulPeerHaveSize;
            public float m_fDownRate;
            public float m_fUpRate;
            public ulong m_ulDownloaded;
            public ulong m_ulUploaded;
            public float m_fTimeElapsed;
            public float m_fPeerDownRate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string m_szExtInfo;
        }

        public delegate bool FTK_NAT_PEER_CALLBACK(IntPtr pInfoHash, string lpszIP, ushort nPort, IntPtr pPeerID);
        public delegate bool FTK_UPDT_PEERCALL_CALLBACK(byte nActive, string sPeerIP, ushort nTCPPort, IntPtr pPeerID, IntPtr pInfoHash, byte nNetType, string sTransIP, ushort nTransPort);
        public delegate bool FTK_CALLBACK_FUNC(uint nSocket, IntPtr pData);

        // The callers treat PLAYED (3) up to BOTTOM (6) as the working range that holds DOWNLOAD.
        public enum DLSTATE
        {
            DLSTATE_TERMINATE = 0,
            DLSTATE_FETALERR = 1,
            DLSTATE_CHECKING = 2,
            DLSTATE_PLAYED = 3,
            DLSTATE_DOWNLOAD = 4,
            DLSTATE_PAUSING = 5,
            DLSTATE_BOTTOM = 6
        }
        #endregion

        private class TorrentFile
        {
            public string Path;
            public ulong Size;
        }

        private class Torrent
        {
            public string Name;
            public bool IsFile;
            public List<TorrentFile> Files = new List<TorrentFile>();
            public ulong Size;
            public IntPtr HexInfoHash;
        }

        private class Downloader
        {
            public List<string> WebSeeds = new List<string>();
            public List<string[]> Sources = new List<string[]>();
            public List<string> Targets = new List<string>();
            public List<ulong> Sizes = new List<ulong>();
            public bool Inited;
            public ulong Total;
            public long Have;
            public long Downloaded;
            public double Rate;
            public volatile DLSTATE State = DLSTATE.DLSTATE_TERMINATE;
            public volatile bool Finished;
            public volatile bool Stop;
            public Thread Worker;
        }

        private static readonly object sync = new object();
        private static uint lastHandle;
        private static readonly Dictionary<uint, Torrent> torrents = new Dictionary<uint, Torrent>();
        private static readonly Dictionary<uint, Downloader> downloaders = new Dictionary<uint, Downloader>();
        private static readonly Dictionary<string, uint> torrentSHA1 = new Dictionary<string, uint>();
        private static bool contextInit;
        private static bool contextRunning;
        private static string userAgent;
        private static double maxDownloadRate;
        private static long rateWindowStart;
        private static long rateWindowBytes;

        #region 环境
        public static void FTK_License_Set(string license)
        {
            // No key is accepted: the stand-in never records a licence.
        }

        public static void FTK_Disk_SetCache(uint nMinCacheSize, uint nMaxCacheSize, uint nPhyMemorySize)
        {
        }

        public static bool FTK_Context_IsInit()
        {
            return contextInit;
        }

        public static bool FTK_Context_Init(string lpszIniFile, bool bLog)
        {
            contextInit = true;
            return true;
        }

        public static void FTK_Context_TorrentFile(bool bSave, bool bPath)
        {
        }

        public static bool FTK_FTK_Context_IsRunning()
        {
            return contextRunning;
        }

        public static void FTK_Context_Run()
        {
            contextRunning = true;
        }

        public static void FTK_Context_Release()
        {
            List<uint> handles;
            lock (sync)
            {
                handles = new List<uint>(downloaders.Keys);
            }
            foreach (uint h in handles)
            {
                FTK_Downloader_Close(h);
            }
            contextInit = false;
            contextRunning = false;
        }

        public static void FTK_Context_NotifyCB(FTK_CALLBACK_FUNC func)
        {
        }

        public static void FTK_Http_UserAgent(string lpszUserAgent)
        {
            userAgent = lpszUserAgent;
        }

        // Bytes per second over all downloaders; 0 = no limit.
        public static void FTK_Context_SetFixMaxDownloadRate(double fMaxRate)
        {
            maxDownloadRate = fMaxRate;
        }

        public static void FTK_Context_EnableSharePub(bool bEnable)
        {
        }

        public static void FTk_Context_ShareTorrent(string lpszTorrentFile, string lpszAnnounce)
        {
        }

        public static int FTK_Context_GetUploadingTorrentCount()
        {
            return 0;
        }

        public static double FTK_Context_GetUploadRate()
        {
            return 0;
        }

        public static double FTK_Context_GetDownloadRate()
        {
            double rate = 0;
            lock (sync)
            {
                foreach (Downloader d in downloaders.Values)
                {
                    rate += d.Rate;
                }
            }
            return rate;
        }

        public static void FTK_Ext_GetDataSHA1(byte[] data, int nLength, IntPtr pHash)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                Marshal.Copy(sha1.ComputeHash(data, 0, nLength), 0, pHash, 20);
            }
        }
        #endregion

        #region 种子
        public static uint FTK_Torrent_OpenObj(byte[] data, int nLength, int nFlag, string lpszPassword, bool b1, bool b2, IntPtr pErrorCode)
        {
            Torrent t = ReadTorrent(data, nLength);
            if (t == null)
            {
                return 0;
            }
            lock (sync)
            {
                torrents[++lastHandle] = t;
                return lastHandle;
            }
        }

        public static void FTK_Torrent_Close(uint hTorrent)
        {
            lock (sync)
            {
                Torrent t;
                if (torrents.TryGetValue(hTorrent, out t))
                {
                    Marshal.FreeHGlobal(t.HexInfoHash);
                    torrents.Remove(hTorrent);
                }
            }
        }

        public static int FTK_Torrent_GetFilesCount(uint hTorrent)
        {
            return GetTorrent(hTorrent).Files.Count;
        }

        public static IntPtr FTK_Torrent_GetHexInfoHash(uint hTorrent)
        {
            return GetTorrent(hTorrent).HexInfoHash;
        }

        public static bool FTK_Torrent_IsFile(uint hTorrent)
        {
            return GetTorrent(hTorrent).IsFile;
        }

        public static ulong FTK_Torrent_GetFileSize(uint hTorrent)
        {
            return GetTorrent(hTorrent).Size;
        }

        private static Torrent GetTorrent(uint hTorrent)
        {
            lock (sync)
            {
                Torrent t;
                if (!torrents.TryGetValue(hTorrent, out t))
                {
                    throw new ArgumentException("invalid torrent handle " + hTorrent);
                }
                return t;
            }
        }

        private static Torrent ReadTorrent(byte[] data, int nLength)
        {
            try
            {
                int pos = 0, infoStart = 0, infoEnd = 0;
                Dictionary<string, object> root = Bdecode(data, nLength, ref pos, ref infoStart, ref infoEnd, 0) as Dictionary<string, object>;
                Dictionary<string, object> info = root["info"] as Dictionary<string, object>;
                Torrent t = new Torrent();
                t.Name = Encoding.UTF8.GetString((byte[])info["name"]);
                if (info.ContainsKey("files"))
                {
                    foreach (Dictionary<string, object> f in (List<object>)info["files"])
                    {
                        List<string> parts = new List<string>();
                        foreach (byte[] p in (List<object>)f["path"])
                        {
                            parts.Add(Encoding.UTF8.GetString(p));
                        }
                        TorrentFile tf = new TorrentFile();
                        tf.Path = string.Join("\\", parts.ToArray());
                        tf.Size = (ulong)(long)f["length"];
                        t.Files.Add(tf);
                    }
                }
                else
                {
                    TorrentFile tf = new TorrentFile();
                    tf.Path = t.Name;
                    tf.Size = (ulong)(long)info["length"];
                    t.Files.Add(tf);
                    t.IsFile = true;
                }
                foreach (TorrentFile tf in t.Files)
                {
                    t.Size += tf.Size;
                }
                using (SHA1 sha1 = SHA1.Create())
                {
                    byte[] hash = sha1.ComputeHash(data, infoStart, infoEnd - infoStart);
                    t.HexInfoHash = Marshal.StringToHGlobalAnsi(BitConverter.ToString(hash).Replace("-", ""));
                }
                return t;
            }
            catch
            {
                return null;
            }
        }

        // Bencoding: integers as long, strings as byte[], lists, dictionaries with string keys.
        // The span of the top-level "info" value is kept for the info hash.
        private static object Bdecode(byte[] d, int n, ref int pos, ref int infoStart, ref int infoEnd, int depth)
        {
            if (pos >= n)
            {
                throw new FormatException("torrent data ends early");
            }
            byte c = d[pos];
            if (c == 'i')
            {
                int end = Array.IndexOf(d, (byte)'e', pos, n - pos);
                long v = long.Parse(Encoding.ASCII.GetString(d, pos + 1, end - pos - 1));
                pos = end + 1;
                return v;
            }
            if (c == 'l')
            {
                pos++;
                List<object> list = new List<object>();
                while (d[pos] != 'e')
                {
                    list.Add(Bdecode(d, n, ref pos, ref infoStart, ref infoEnd, depth + 1));
                }
                pos++;
                return list;
            }
            if (c == 'd')
            {
                pos++;
                Dictionary<string, object> dict = new Dictionary<string, object>();
                while (d[pos] != 'e')
                {
                    string key = Encoding.UTF8.GetString((byte[])Bdecode(d, n, ref pos, ref infoStart, ref infoEnd, depth + 1));
                    int start = pos;
                    dict[key] = Bdecode(d, n, ref pos, ref infoStart, ref infoEnd, depth + 1);
                    if (depth == 0 && key == "info")
                    {
                        infoStart = start;
                        infoEnd = pos;
                    }
                }
                pos++;
                return dict;
            }
            int colon = Array.IndexOf(d, (byte)':', pos, n - pos);
            int len = int.Parse(Encoding.ASCII.GetString(d, pos, colon - pos));
            if (len < 0 || colon + 1 + len > n)
            {
                throw new FormatException("bad string length");
            }
            byte[] s = new byte[len];
            Array.Copy(d, colon + 1, s, 0, len);
            pos = colon + 1 + len;
            return s;
        }
        #endregion

        #region 下载
        public static uint FTK_Downloader_Open()
        {
            lock (sync)
            {
                downloaders[++lastHandle] = new Downloader();
                return lastHandle;
            }
        }

        public static void FTK_Downloader_PreInitTrackers(uint hDownloader, string lpszTrackers)
        {
            // No tracker is contacted: there are no peers.
        }

        public static void FTK_Downloader_PreInitWebSeedURLPaths(uint hDownloader, char chSeparator, string lpszURLs, string lpszURLs2)
        {
            Downloader d = GetDownloader(hDownloader);
            foreach (string urls in new string[] { lpszURLs, lpszURLs2 })
            {
                foreach (string url in (urls ?? "").Split(chSeparator))
                {
                    if (url.Trim() != "" && !d.WebSeeds.Contains(url.Trim()))
                    {
                        d.WebSeeds.Add(url.Trim());
                    }
                }
            }
        }

        public static void FTK_Downloader_SetNatPeerCB(uint hDownloader, FTK_NAT_PEER_CALLBACK func)
        {
        }

        // Torrent download into lpszSavePath (the file itself for a single-file torrent, else the
        // folder); files whose priority byte is 0 are skipped.
        public static bool FTK_Downloader_Init3(uint hDownloader, byte[] pData, int nLength, byte[] pFilesPriority, int nFilesCount, bool bOnlyCheckFile,
            string lpszSavePath, string lpszConfig, string lpszLog, string lpszExt, bool bShare, string lpszPassword, uint nFlag)
        {
            Torrent t = ReadTorrent(pData, nLength);
            if (t == null)
            {
                return false;
            }
            Marshal.FreeHGlobal(t.HexInfoHash);
            Downloader d = GetDownloader(hDownloader);
            for (int i = 0; i < t.Files.Count; i++)
            {
                if (pFilesPriority != null && i < pFilesPriority.Length && pFilesPriority[i] == 0)
                {
                    continue;
                }
                List<string> urls = new List<string>();
                foreach (string seed in d.WebSeeds)
                {
                    if (t.IsFile)
                    {
                        urls.Add(seed.EndsWith("/") ? seed + Uri.EscapeDataString(t.Name) : seed);
                    }
                    else
                    {
                        urls.Add(seed.TrimEnd('/') + "/" + (seed.EndsWith("/") ? Uri.EscapeDataString(t.Name) + "/" : "")
                            + string.Join("/", Array.ConvertAll(t.Files[i].Path.Split('\\'), Uri.EscapeDataString)));
                    }
                }
                d.Sources.Add(urls.ToArray());
                d.Targets.Add(t.IsFile ? lpszSavePath : lpszSavePath + "\\" + t.Files[i].Path);
                d.Sizes.Add(t.Files[i].Size);
                d.Total += t.Files[i].Size;
            }
            d.Inited = true;
            return true;
        }

        // HTTP download of lpszURL (lpszURL2 as a second source) into lpszTargetFile.
        public static bool FTK_Downloader_Init7(uint hDownloader, byte nMode, string lpszURL, string lpszURL2, string lpszName, string lpszHexInfoHash,
            uint nPieceSize, ulong nFileSize, ulong nStart, ulong nEnd, string lpszTorrentFile, byte[] pPasswordHash, int nHashLength,
            bool bOnlyCheckFile, string lpszTargetFile, string lpszConfig, string lpszLog, string lpszExt, bool bShare, string lpszPassword, int nFlag)
        {
            if (string.IsNullOrEmpty(lpszURL) || string.IsNullOrEmpty(lpszTargetFile))
            {
                return false;
            }
            Downloader d = GetDownloader(hDownloader);
            List<string> urls = new List<string>();
            urls.Add(lpszURL);
            if (!string.IsNullOrEmpty(lpszURL2) && lpszURL2 != lpszURL)
            {
                urls.Add(lpszURL2);
            }
            d.Sources.Add(urls.ToArray());
            d.Targets.Add(lpszTargetFile);
            d.Sizes.Add(nFileSize);
            d.Total = nFileSize;
            d.Inited = true;
            return true;
        }

        public static bool FTK_Downloader_Execute(uint hDownloader)
        {
            Downloader d = GetDownloader(hDownloader);
            if (!d.Inited || d.Worker != null)
            {
                return false;
            }
            d.State = DLSTATE.DLSTATE_CHECKING;
            d.Worker = new Thread(delegate () { Run(d); });
            d.Worker.IsBackground = true;
            d.Worker.Start();
            return true;
        }

        public static DLSTATE FTK_Downloader_GetState(uint hDownloader)
        {
            lock (sync)
            {
                Downloader d;
                return downloaders.TryGetValue(hDownloader, out d) ? d.State : DLSTATE.DLSTATE_TERMINATE;
            }
        }

        public static bool FTK_Downloader_IsFinished(uint hDownloader)
        {
            lock (sync)
            {
                Downloader d;
                return downloaders.TryGetValue(hDownloader, out d) && d.Finished;
            }
        }

        // Stops the transfer; the handle stays until FTK_Downloader_Close.
        public static void FTK_Downloader_Release(uint hDownloader)
        {
            Downloader d;
            lock (sync)
            {
                if (!downloaders.TryGetValue(hDownloader, out d))
                {
                    return;
                }
            }
            d.Stop = true;
            if (d.Worker != null)
            {
                d.Worker.Join(5000);
            }
            if (!d.Finished)
            {
                d.State = DLSTATE.DLSTATE_TERMINATE;
            }
            d.Rate = 0;
        }

        public static void FTK_Downloader_Close(uint hDownloader)
        {
            FTK_Downloader_Release(hDownloader);
            lock (sync)
            {
                downloaders.Remove(hDownloader);
            }
        }

        private static Downloader GetDownloader(uint hDownloader)
        {
            lock (sync)
            {
                Downloader d;
                if (!downloaders.TryGetValue(hDownloader, out d))
                {
                    throw new ArgumentException("invalid downloader handle " + hDownloader);
                }
                return d;
            }
        }

        private static void Run(Downloader d)
        {
            // Files already complete on disk count as had.
            bool[] done = new bool[d.Targets.Count];
            for (int i = 0; i < d.Targets.Count; i++)
            {
                FileInfo fi = new FileInfo(d.Targets[i]);
                if (fi.Exists && (ulong)fi.Length == d.Sizes[i])
                {
                    done[i] = true;
                    Interlocked.Add(ref d.Have, fi.Length);
                }
            }
            d.State = DLSTATE.DLSTATE_DOWNLOAD;
            for (int i = 0; i < d.Targets.Count && !d.Stop; i++)
            {
                if (done[i])
                {
                    continue;
                }
                if (d.Sources[i].Length == 0)
                {
                    // Only peers could bring this file, and there are none: it waits.
                    return;
                }
                bool ok = false;
                foreach (string url in d.Sources[i])
                {
                    if (d.Stop)
                    {
                        return;
                    }
                    ok = Fetch(d, url, d.Targets[i]);
                    if (ok)
                    {
                        break;
                    }
                }
                if (!ok)
                {
                    if (!d.Stop)
                    {
                        d.State = DLSTATE.DLSTATE_FETALERR;
                    }
                    return;
                }
            }
            d.Rate = 0;
            if (!d.Stop)
            {
                d.Finished = true;
            }
        }

        private static bool Fetch(Downloader d, string url, string target)
        {
            long got = 0;
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                if (userAgent != null)
                {
                    req.UserAgent = userAgent;
                }
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                using (Stream input = resp.GetResponseStream())
                {
                    string dir = Path.GetDirectoryName(target);
                    if (!string.IsNullOrEmpty(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    using (FileStream output = new FileStream(target, FileMode.Create, FileAccess.Write))
                    {
                        byte[] buffer = new byte[65536];
                        long second = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
                        long secondBytes = 0;
                        int n;
                        while (!d.Stop && (n = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, n);
                            got += n;
                            Interlocked.Add(ref d.Have, n);
                            Interlocked.Add(ref d.Downloaded, n);
                            long now = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
                            if (now != second)
                            {
                                d.Rate = secondBytes / (double)(now - second);
                                second = now;
                                secondBytes = 0;
                            }
                            secondBytes += n;
                            Throttle(n);
                        }
                    }
                }
                return !d.Stop;
            }
            catch
            {
                Interlocked.Add(ref d.Have, -got);
                return false;
            }
        }

        private static void Throttle(int n)
        {
            double max = maxDownloadRate;
            if (max <= 0)
            {
                return;
            }
            long wait = 0;
            lock (sync)
            {
                long now = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                if (now - rateWindowStart >= 1000)
                {
                    rateWindowStart = now;
                    rateWindowBytes = 0;
                }
                rateWindowBytes += n;
                if (rateWindowBytes >= max)
                {
                    wait = 1000 - (now - rateWindowStart);
                }
            }
            if (wait > 0)
            {
                Thread.Sleep((int)wait);
            }
        }
        #endregion

        #region 统计
        public static void FTK_GlobalVar_AddTorrentSHA1(string lpszSHA1, uint hDownloader)
        {
            lock (sync)
            {
                torrentSHA1[lpszSHA1 ?? ""] = hDownloader;
            }
        }

        public static void FTK_GlobalVar_RemoveTorrentSHA1(string lpszSHA1)
        {
            lock (sync)
            {
                torrentSHA1.Remove(lpszSHA1 ?? "");
            }
        }

        public static ulong FTK_Stat_GetTotalFileHaveSize(uint hDownloader)
        {
            return (ulong)Interlocked.Read(ref GetDownloader(hDownloader).Have);
        }

        public static double FTK_Stat_GetDownloadRate(uint hDownloader)
        {
            return GetDownloader(hDownloader).Rate;
        }

        public static ulong FTK_Stat_GetDownloaded(uint hDownloader)
        {
            return (ulong)Interlocked.Read(ref GetDownloader(hDownloader).Downloaded);
        }

        // No peers: nothing is written and the count comes back 0.
        public static void FTK_Stat_GetPeerData(uint hDownloader, IntPtr pPeersData, ref int nRetCount, int nMaxCount)
        {
            nRetCount = 0;
        }
        #endregion

        #region UDP 穿透
        public static void FTK_UDPT_PreInitLog(int nLevel)
        {
        }

        public static void FTK_UDPT_PreInitPeerCallCB(FTK_UPDT_PEERCALL_CALLBACK func)
        {
        }

        public static void FTK_UDPT_SetTunnelInfo(string lpszIP, ushort nPort)
        {
        }

        // The tunnel needs its server and the UDP/TCP modules, which are not here.
        public static bool FTK_UDPT_Init2(string lpszUDPDll, string lpszTCPDll, string lpszIP, ushort nPort, string lpszLog)
        {
            return false;
        }

        public static bool FTK_UDPT_Connect(string lpszIP, ushort nPort)
        {
            return false;
        }

        public static void FTK_UDPT_MapPort()
        {
        }

        public static void FTK_UDPT_DoEvents()
        {
        }

        // 0 = unknown: no tunnel connection.
        public static int FTK_UDPT_GetNatType()
        {
            return 0;
        }

        public static void FTK_UDPT_RemoteCallPeer(byte[] pPeerID, byte[] pInfoHash)
        {
        }

        public static void FTK_UDPT_Disconnect()
        {
        }

        public static void FTK_UDPT_Release()
        {
        }
        #endregion
    }
}
