/*
 * Wraps a native BT kernel exposed through FTKernelAPI. StartContext applies cache settings from
 * AppCode.MhPublic.GetXLInfo, initializes the kernel from Config.ini beside the executable and
 * starts it. ReleseInit and ReleaseContext tear it down, so a start call comes before kernel
 * queries and a release call at the end. The other helpers turn raw kernel output into managed
 * values: byte counts and ratios into text, 20-byte hashes into hex, and native struct blocks into
 * FTKernelAPI structs read field by field. Failures go to btapi.log instead of being thrown, and
 * File.CreateText truncates that file on each write, so it keeps only the latest entry.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace FastMovieItem{

	/// <summary>
	/// 此类是BT功能操作的内核方法所封装类的公开接口
	/// </summary>
    internal static class BTAPI
    {
		/// <summary>
		/// Returns quietly once the context is running or was already initialized. Each failure
		/// point writes its own marker to btapi.log, so the log shows which step stopped.
		/// </summary>
		public static void StartContext()
		{
			try
			{
				// These are the defaults used when a setting is missing or is not a valid unsigned
				// integer. Each setting is parsed in its own try, so one bad value keeps the
				// others.
				uint nMinCacheSize = 1;
				uint nMaxCacheSize = 5;
				uint nPhyMemorySize = 100;

				// UInt32.Parse throws on null, empty, negative or non-numeric text, and the catch
				// then restores the default, e.g. "-3" gives 1.
				try
				{
					nMinCacheSize = UInt32.Parse(AppCode.MhPublic.GetXLInfo("MinCacheSize"));
				}
				catch
				{
					nMinCacheSize = 1;
				}

				try
				{
					nMaxCacheSize = UInt32.Parse(AppCode.MhPublic.GetXLInfo("MaxCacheSize"));
				}
				catch
				{
					nMaxCacheSize = 5;
				}

				try
				{
					nPhyMemorySize = UInt32.Parse(AppCode.MhPublic.GetXLInfo("PhyMemorySize"));
				}
				catch
				{
					nPhyMemorySize = 100;
				}
				// The cache sizes are applied on every call, before the init check, so they change
				// even when the context is already initialized.
				FTKernelAPI.FTK_Disk_SetCache(nMinCacheSize,nMaxCacheSize,nPhyMemorySize);
				// An already initialized context skips init and run entirely, so repeated calls do
				// not re-run either step.
				if(!FTKernelAPI.FTK_Context_IsInit())
				{
					// The config path is built from the executable folder, while btapi.log is a
					// relative path and lands in the current working directory.
					string ConfigFile = Application.StartupPath;
					ConfigFile = ConfigFile + "\\";
					string configFilePath = ConfigFile + "Config.ini";
					if(FTKernelAPI.FTK_Context_Init(configFilePath, true))
					{
						FTKernelAPI.FTK_Context_TorrentFile(false, false);
						// Run is attempted only when the kernel reports not running, and success
						// is confirmed by asking the kernel again rather than by the call itself.
						if(!FTKernelAPI.FTK_FTK_Context_IsRunning())
						{
							FTKernelAPI.FTK_Context_Run();
							if(FTKernelAPI.FTK_FTK_Context_IsRunning())
								return;
							else
							{
								using (System.IO.StreamWriter w = System.IO.File.CreateText("btapi.log"))
								{
									w.WriteLine(System.DateTime.Now.ToString() + "elseContext_IsRunning");
									w.Flush();
									w.Close();
								}                
							}
						}
						else
						{
							// Reached when the kernel already reports running right after init;
							// Run is not called on this path and the marker records that case.
							using (System.IO.StreamWriter w = System.IO.File.CreateText("btapi.log"))
							{
								w.WriteLine(System.DateTime.Now.ToString() + "else!Context_IsRunning");
								w.Flush();
								w.Close();
							}
						}
					}
					else
					{
						using (System.IO.StreamWriter w = System.IO.File.CreateText("btapi.log"))
						{
							w.WriteLine(System.DateTime.Now.ToString() + "elseContext_Init");
							w.Flush();
							w.Close();
						}
					}
				}
			}
			catch(Exception exp)
			{
				// Catches any exception from the settings reader, the kernel calls or the path
				// lookup. The kernel can be left part way, e.g. initialized but not running.
				using (System.IO.StreamWriter w = System.IO.File.CreateText("btapi.log"))
				{
					w.WriteLine(System.DateTime.Now.ToString() + " " + exp.Message + "StartContext");
					w.Flush();
					w.Close();
				}
			}
		}
        /// <summary>
        /// 代码后运行
        /// </summary>
        public static void ReleseInit()
        {
            // Release is guarded by the init check, so this does nothing when StartContext never
            // initialized the context. Unlike ReleaseContext, it leaves the UDPT calls alone.
            try
            {
                if (FTKernelAPI.FTK_Context_IsInit())
                {
					FTKernelAPI.FTK_Context_Release();
                }

            }
            catch (Exception exp)
            {
                using (System.IO.StreamWriter w = System.IO.File.CreateText("btapi.log"))
                {
                    w.WriteLine(System.DateTime.Now.ToString() + " " + exp.Message + "ReleseInit");
                    w.Flush();
                    w.Close();
                }
            }
        }
		/// <summary>
		/// Full shutdown. The UDPT disconnect and release come first, and each swallows its own
		/// exception, so a failure there still lets the context release run.
		/// </summary>
		public static void ReleaseContext()
		{
			try
			{
				try
				{
					FTKernelAPI.FTK_UDPT_Disconnect();
				}
				catch 
				{
				}
				try
				{
					FTKernelAPI.FTK_UDPT_Release();
				}
				catch
				{
				}
				if(FTKernelAPI.FTK_Context_IsInit())
					FTKernelAPI.FTK_Context_Release();
			}
			catch(Exception exp)
			{
				using (System.IO.StreamWriter w = System.IO.File.CreateText("btapi.log"))
				{
					w.WriteLine(System.DateTime.Now.ToString() + " " + exp.Message + "ReleaseContext");
					w.Flush();
					w.Close();
				}
			}
		}
		/// <summary>
		/// Returns n as a percentage of d, e.g. n=25 and d=200 give 12.5. Because 100.0 makes the
		/// arithmetic double, d=0 does not throw: it yields positive infinity, or NaN when n is
		/// also 0. The fallback 0 is returned only when an exception occurs.
		/// </summary>
		public static double PERCENT(ulong n, ulong d) 
		{
			try
			{
				return 100.0 * n / d; 
			}
			catch(Exception ex)
			{
				System.IO.StreamWriter w=System.IO.File.CreateText("btapi.log");
				w.WriteLine(System.DateTime.Now.ToString() + " " + ex.Message + "PERCENT");
				w.Flush();
				w.Close();
			}

			return 0;
		}

		/// <summary>
		/// Renders each byte as two uppercase hex digits, e.g. {0x0A, 0xFF} gives "0AFF". A null
		/// array throws on b.Length inside the try, is logged, and gives an empty result.
		/// </summary>
		public static string Bytes2HexString(byte[] b)
		{
			string ret = "";
			try
			{
				for(int i = 0; i < b.Length; i++)
				{
					int v = b[i] & 0xFF;
					string hv = v.ToString("X");
					if (hv.Length == 1)
					{
						// Format "X" drops the leading zero below 16, so 0x0A becomes "A". Adding
						// the int 0 concatenates as text, giving "0A".
						hv = 0 + hv;
					}
					ret += hv.ToUpper();
				}
			}
			catch(Exception exp)
			{
                using (System.IO.StreamWriter w = System.IO.File.CreateText("btapi.log"))
                {
                    w.WriteLine(System.DateTime.Now.ToString() + " " + exp.Message + "Bytes2HexString");
                    w.Flush();
                    w.Close();
                }
			}
			return ret;

		}

		/// <summary>
		/// Copies nLength bytes from unmanaged memory into the start of byData. byData must hold at
		/// least nLength bytes, and pData must point to that many readable bytes.
		/// </summary>
		public static void BytePtr_to_Byte(IntPtr pData,byte[] byData,int nLength)
		{
			Marshal.Copy(pData,byData,0,nLength);
		}
		/// <summary>
		/// Reads exactly 20 bytes at pData and returns them as a 40-character uppercase hex string.
		/// </summary>
		public static string getStringHashHex(IntPtr pData)
		{
			byte[] byHash = new byte[20];
			BytePtr_to_Byte(pData,byHash,20);
			string szHash = BTAPI.Bytes2HexString(byHash);
			return szHash;
		}

        /// <summary>
        /// Picks the largest unit the value reaches, using binary multiples of 1024. Only the G
        /// branch divides as double and keeps two decimals. The T, M and K branches divide as
        /// integers before storing into k, so the fraction is dropped.
        /// </summary>
        public static string FormatBytes(ulong nBytes)
        {
            string szBytes;
            try
            {
                double k = 0.0;
                // 1099511627776 is 1024 to the fourth power; e.g. 1.5 TiB prints "1T".
                if (nBytes >= 1099511627776)
                {
                    k = nBytes / 1099511627776;
                    szBytes = k.ToString();
                    szBytes = szBytes + "T";
                    return szBytes;
                }
                // For example, 1610612736 bytes is 1.5 times 1073741824 and prints "1.50G".
                if (nBytes >= 1024 * 1024 * 1024)
                {
                    k = nBytes / 1073741824.0;
                    szBytes = k.ToString(".00");
                    szBytes = szBytes + "G";
                    return szBytes;
                }
                // For example, 5767168 bytes (5.5 MiB) divides to 5 and prints "5M".
                if (nBytes >= 1024 * 1024)
                {
                    k = nBytes / 1024 / 1024;
                    szBytes = k.ToString();
                    szBytes = szBytes + "M";
                    return szBytes;
                }
                // For example, 1536 prints "1K", and values under 1024 print as they are, e.g. 500
                // gives "500B".
                if (nBytes >= 1024)
                {
                    k = nBytes / 1024;
                    szBytes = k.ToString();
                    szBytes = szBytes + "K";
                    return szBytes;
                }
                else
                {
                    szBytes = nBytes.ToString();
                    szBytes = szBytes + "B";
                    return szBytes;
                }
            }
            catch(System.Exception exp)
            {
                using (System.IO.StreamWriter w = System.IO.File.CreateText("btapi.log"))
                {
                    w.WriteLine(System.DateTime.Now.ToString() + " " + exp.Message + "FormatBytes");
                    w.Flush();
                    w.Close();
                }
            }
            // Reached only when formatting throws.
            return "0B";
        }

		/// <summary>
		/// Fills AnnounceData from a native block at pData. Marshal.OffsetOf gives each field's
		/// position under the struct's marshalling layout, and each value is read at that address
		/// with a width matching the field.
		/// </summary>
		public static void BytePtr_to_AnnounceData(IntPtr pData, ref FTKernelAPI._tagAnnounceData AnnounceData)
		{
			IntPtr offsetPoint = new IntPtr();
			System.Type typeOfclass = AnnounceData.GetType();

            int nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_szURL").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			// PtrToStringAnsi at the field's own offset reads characters stored inline in the
			// block, up to the first zero byte.
			AnnounceData.m_szURL = Marshal.PtrToStringAnsi(offsetPoint);

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_bWorking").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			AnnounceData.m_bWorking = Marshal.ReadByte(offsetPoint);

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_bHeader").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			AnnounceData.m_bHeader = Marshal.ReadByte(offsetPoint);

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_nCount").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			// The value is read as signed and cast back to uint, which keeps the bit pattern, so
			// raw 0xFFFFFFFF becomes 4294967295.
			AnnounceData.m_nCount = (uint)Marshal.ReadInt32(offsetPoint);

			nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_nFailed").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			AnnounceData.m_nFailed = (uint)Marshal.ReadInt32(offsetPoint);

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_fTimeLeft").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			// Marshal has no float reader, so a one-element array is filled with Marshal.Copy.
			float[] fTimeLeft=new float[1];
			Marshal.Copy(offsetPoint,fTimeLeft, 0, 1);
			AnnounceData.m_fTimeLeft = fTimeLeft[0];

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_fLastTime").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			// Reuses the same array. The copy overwrites element 0 before it is read, so the
			// earlier value does not carry over.
			Marshal.Copy(offsetPoint,fTimeLeft, 0, 1);
			AnnounceData.m_fLastTime = fTimeLeft[0];

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_szExtInfo").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			AnnounceData.m_szExtInfo = Marshal.PtrToStringAnsi(offsetPoint);
		}

		/// <summary>
		/// Walks nAnnounceCount consecutive structs, moving pData ahead by the marshalled struct
		/// size each step. AnnounceData[0] is read for the size even when the count is 0, so an
		/// empty array throws. The array must hold at least nAnnounceCount entries.
		/// </summary>
		public static void BytePtr_to_Announces_Data(IntPtr pData,FTKernelAPI._tagAnnounceData[] AnnounceData,int nAnnounceCount)
		{
			int structSize = Marshal.SizeOf(AnnounceData[0]);
			for(int i=0; i<nAnnounceCount; i++)
			{
				BytePtr_to_AnnounceData(pData,ref AnnounceData[i]);
				pData = (IntPtr)(pData.ToInt32()+ structSize);
			}
		}


		/// <summary>
		/// Reads the inline file name, then the 64-bit size, which is read signed and cast to
		/// ulong.
		/// </summary>
		public static void BytePtr_to_FileInfo(IntPtr pData, ref FTKernelAPI._tagFileInfo pFileInfo)
		{
			IntPtr offsetPoint = new IntPtr();
			System.Type typeOfclass = pFileInfo.GetType();

            int nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_szFileName").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			pFileInfo.m_szFileName = Marshal.PtrToStringAnsi(offsetPoint);

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_ulFileSize").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			pFileInfo.m_ulFileSize = (ulong)Marshal.ReadInt64(offsetPoint);
		}
		public static void BytePtr_to_TunelInfo(IntPtr pData, ref FTKernelAPI._tagTunelInfo pTunelInfo)
		{
			IntPtr offsetPoint = new IntPtr();
			System.Type typeOfclass = pTunelInfo.GetType();

            int nOffsetOf = Marshal.OffsetOf(typeOfclass, "_szIP").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			pTunelInfo._szIP = Marshal.PtrToStringAnsi(offsetPoint);

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "_nPort").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32()+ nOffsetOf);
			// ReadInt16 returns a signed value, and the cast restores the port, e.g. raw 0xC350
			// reads as -15536 and becomes 50000.
			pTunelInfo._nPort = (ushort)Marshal.ReadInt16(offsetPoint);

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "_pPeerID").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			// The peer ID and info hash each get a fresh 20-byte array on every call, so results
			// never share a buffer.
			byte[] myPeerID=new byte[20];
			Marshal.Copy(offsetPoint,myPeerID, 0, 20);
			pTunelInfo._pPeerID=myPeerID;

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "_pInfoHash").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			byte[] myInfoHash=new byte[20];
			Marshal.Copy(offsetPoint,myInfoHash, 0, 20);
			pTunelInfo._pInfoHash=myInfoHash;
		}

		/// <summary>
		/// Uses the same offset-by-offset reading as BytePtr_to_AnnounceData, for a single peer
		/// record.
		/// </summary>
		public static void BytePtr_to_PeerData(IntPtr pData, ref FTKernelAPI._tagPeerData PeerData)
		{
			IntPtr offsetPoint = new IntPtr();
			System.Type typeOfclass = PeerData.GetType();

            int nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_dwIP").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			// The IP keeps the raw 32-bit value read from memory, with no byte-order conversion.
			PeerData.m_dwIP = (uint)Marshal.ReadInt32(offsetPoint);

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_nPort").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			PeerData.m_nPort = (ushort)Marshal.ReadInt16(offsetPoint);

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_pPeerID").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			byte[] PeerID=new byte[20];
			Marshal.Copy(offsetPoint,PeerID, 0, 20);
			PeerData.m_pPeerID=PeerID;

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_bIsLocal").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			PeerData.m_bIsLocal = Marshal.ReadByte(offsetPoint);

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_szVersion").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			PeerData.m_szVersion =Marshal.PtrToStringAnsi(offsetPoint);

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_ulPeerHaveSize").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			PeerData.m_ulPeerHaveSize = (ulong)Marshal.ReadInt64(offsetPoint);

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_fDownRate").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			// One buffer serves all four floats. Each copy overwrites element 0 before it is
			// assigned.
			float[] f_DownRate=new float[1];
			Marshal.Copy(offsetPoint,f_DownRate, 0, 1);
			PeerData.m_fDownRate = f_DownRate[0];

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_fUpRate").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			Marshal.Copy(offsetPoint,f_DownRate, 0, 1);
			PeerData.m_fUpRate = f_DownRate[0];

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_ulDownloaded").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			PeerData.m_ulDownloaded = (ulong)Marshal.ReadInt64(offsetPoint);

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_ulUploaded").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			PeerData.m_ulUploaded = (ulong)Marshal.ReadInt64(offsetPoint);

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_fTimeElapsed").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			Marshal.Copy(offsetPoint,f_DownRate, 0, 1);
			PeerData.m_fTimeElapsed = f_DownRate[0];

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_fPeerDownRate").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			Marshal.Copy(offsetPoint,f_DownRate, 0, 1);
			PeerData.m_fPeerDownRate = f_DownRate[0];

            nOffsetOf = Marshal.OffsetOf(typeOfclass, "m_szExtInfo").ToInt32();
			offsetPoint =(IntPtr)(pData.ToInt32() + nOffsetOf);
			PeerData.m_szExtInfo = Marshal.PtrToStringAnsi(offsetPoint);

		}

		/// <summary>
		/// Uses the same stride walk as BytePtr_to_Announces_Data, over file records. pFilesInfo
		/// must be non-empty and hold at least nFileCount entries.
		/// </summary>
		public static void BytePtr_to_pFileInfo_Data(IntPtr pData,FTKernelAPI._tagFileInfo[] pFilesInfo,int nFileCount)
		{
			int structSize = Marshal.SizeOf(pFilesInfo[0]);
			for(int i=0; i<nFileCount; i++)
			{
				BytePtr_to_FileInfo(pData,ref pFilesInfo[i]);
				pData = (IntPtr)(pData.ToInt32()+ structSize);
			}
		}

		/// <summary>
		/// Uses the same stride walk over peer records. PeersData must be non-empty and hold at
		/// least nPeerCount entries.
		/// </summary>
		public static void BytePtr_to_Peers_Data(IntPtr pData,FTKernelAPI._tagPeerData[] PeersData,int nPeerCount)
		{
			int structSize = Marshal.SizeOf(PeersData[0]);
			for(int i=0; i<nPeerCount; i++)
			{
				BytePtr_to_PeerData(pData,ref PeersData[i]);
				pData = (IntPtr)(pData.ToInt32()+ structSize);
			}
		}
	}
}
