/*
 * Window that lists the peers of one download handle, one row per peer. On load, the handle copied
 * from panelDownLoad.downloaderShow is passed to GetPeersData. GetPeersData asks FTKernelAPI for
 * up to ten peer records through an unmanaged buffer, formats each record into a
 * DownloadMovieInfoBean1 and adds it to the list view. The bean's constructor order, its ToStrings
 * order and the list view's column order list the same eleven fields in the same sequence, so all
 * three must change together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

namespace FastMovieItem
{
    public class ShowInfo : Form
    {
        private System.Windows.Forms.ColumnHeader m_dwIP;
        private System.Windows.Forms.ColumnHeader m_nPort;
        private System.Windows.Forms.ColumnHeader m_bIsLocal;
        private System.Windows.Forms.ColumnHeader m_szVersion;
        private System.Windows.Forms.ColumnHeader m_ulPeerHaveSize;
        private System.Windows.Forms.ColumnHeader m_fDownRate;
        private System.Windows.Forms.ColumnHeader m_fUpRate;
        private System.Windows.Forms.ColumnHeader m_ulDownloaded;
        private System.Windows.Forms.ColumnHeader m_ulUploaded;
        private System.Windows.Forms.ColumnHeader m_fTimeElapsed;
        private System.Windows.Forms.ColumnHeader m_fPeerDownRate;
        private System.Windows.Forms.ListView listView1;

        /// <summary>
        /// Read once when the form is constructed; when it is zero, Load skips the query and the
        /// list stays empty.
        /// </summary>
        uint m_hDownloader = panelDownLoad.downloaderShow;

        private System.ComponentModel.IContainer components = null;

        public ShowInfo()
        {
            InitializeComponent();
        }

        #region 获得详细信息
        /// <summary>
        /// Works on a fixed capacity of ten peers, so any peers beyond ten never reach the list.
        /// </summary>
        private void GetPeersData(uint m_hDownloader)
        {
            FTKernelAPI._tagPeerData[] peers_data = new FTKernelAPI._tagPeerData[10];

            int peers = 10;
            // Size of one marshalled peer record; times ten it gives the size of the unmanaged
            // buffer.
            int bytes = Marshal.SizeOf(peers_data[0]);
            IntPtr peersdata = MarshalExt.AllocHGlobal(bytes * 10);
            // The count goes in by reference with the capacity of ten, and the value it holds
            // after the call bounds both the copy and the loop below.
            peers = 10;
            FTKernelAPI.FTK_Stat_GetPeerData(m_hDownloader, peersdata, ref peers, 10);
            // Copies that many records from the unmanaged buffer into the managed array.
            BTAPI.BytePtr_to_Peers_Data(peersdata, peers_data, peers);
            for (int i = 0; i < peers; i++)
            {
                // Arguments follow the column order, with PeerDownRate before DownRate; the three
                // rate fields are converted to UInt64 before FormatBytes.
                ListView_AddItem(new DownloadMovieInfoBean1(
                    ConvertToIP(peers_data[i].m_dwIP).ToString(),
                    peers_data[i].m_nPort.ToString(),
                    peers_data[i].m_bIsLocal.ToString(),
                    BTAPI.FormatBytes(peers_data[i].m_ulPeerHaveSize).ToString(),
                    BTAPI.FormatBytes(Convert.ToUInt64(peers_data[i].m_fPeerDownRate)).ToString(),
                    BTAPI.FormatBytes(Convert.ToUInt64(peers_data[i].m_fDownRate)).ToString(),
                    BTAPI.FormatBytes(Convert.ToUInt64(peers_data[i].m_fUpRate)).ToString(),
                    BTAPI.FormatBytes(peers_data[i].m_ulDownloaded).ToString(),
                    BTAPI.FormatBytes(peers_data[i].m_ulUploaded).ToString(),
                    peers_data[i].m_fTimeElapsed.ToString(),
                    peers_data[i].m_szVersion.ToString()));
            }
            // Frees the buffer once its records have been copied into peers_data.
            MarshalExt.FreeHGlobal(peersdata);
        }

        /// <summary>
        /// Wraps the bean's strings in one row; the first string becomes the item text and the rest
        /// become subitems.
        /// </summary>
        public void ListView_AddItem(DownloadMovieInfoBean1 dminfo)
        {
            ListViewItem lvitem = new ListViewItem(dminfo.ToStrings());
            // Using the IP as the item Name lets rows be found by key through listView1.Items.
            lvitem.Name = dminfo.IP;
            lvitem.Tag = dminfo.Port;
            try
            {
                listView1.Items.Add(lvitem);
            }
            catch (System.Exception e1)
            {
                // CreateText truncates the file, so this log keeps only the latest failure.
                using (StreamWriter sw = File.CreateText(System.Windows.Forms.Application.StartupPath + "\\panelDownload.log")) 
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + e1.Message + "panelDdfdffdd08fdss");
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        #endregion
        /// <summary>
        /// Any exception from the native query or the formatting is caught here and written to
        /// showinfo.log in the working directory, replacing the file's previous content.
        /// </summary>
        private void ShowInfo_Load(object sender, EventArgs e)
        {
            try
            {
                if (m_hDownloader != 0)
                {
                    GetPeersData(m_hDownloader);
                }
            }
            catch (System.Exception e1)
            {
                using (StreamWriter sw = File.CreateText("showinfo.log"))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " " + e1.Message + "wdde1d");
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        #region 根据长整型的ip得到传统的 192.168.1.1形式的ip
        /// <summary>
        /// Splits the number into bytes by dividing by 2^24, 2^16 and 2^8. For 16885952, ip1 = 1,
        /// the remainder 108736 gives ip2 = 1, the remainder 43200 gives ip3 = 168 and ip4 = 192.
        /// </summary>
        public string ConvertToIP(Int64 ipLong)
        {
            String strIP = "";
            String ip1 = Convert.ToString(ipLong / 16777216);
            String ip2 = Convert.ToString(((ipLong % 16777216) / 65536));
            String ip3 = Convert.ToString(((ipLong % 16777216) % 65536) / 256);
            String ip4 = Convert.ToString(((ipLong % 16777216) % 65536) % 256);
            strIP = ip4 + "." + ip3 + "." + ip2 + "." + ip1;
            return strIP;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column headers are created in field order but added to the list view in display order in
        /// the AddRange call below.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowInfo));
            this.m_dwIP = new System.Windows.Forms.ColumnHeader();
            this.m_nPort = new System.Windows.Forms.ColumnHeader();
            this.m_bIsLocal = new System.Windows.Forms.ColumnHeader();
            this.m_szVersion = new System.Windows.Forms.ColumnHeader();
            this.m_ulPeerHaveSize = new System.Windows.Forms.ColumnHeader();
            this.m_fDownRate = new System.Windows.Forms.ColumnHeader();
            this.m_fUpRate = new System.Windows.Forms.ColumnHeader();
            this.m_ulDownloaded = new System.Windows.Forms.ColumnHeader();
            this.m_ulUploaded = new System.Windows.Forms.ColumnHeader();
            this.m_fTimeElapsed = new System.Windows.Forms.ColumnHeader();
            this.m_fPeerDownRate = new System.Windows.Forms.ColumnHeader();
            this.listView1 = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // m_dwIP
            // 
            this.m_dwIP.Text = "对方IP";
            this.m_dwIP.Width = 100;
            // 
            // m_nPort
            // 
            this.m_nPort.Text = "对方端口";
            // 
            // m_bIsLocal
            // 
            this.m_bIsLocal.Text = "主动发起";
            // 
            // m_szVersion
            // 
            this.m_szVersion.Text = "对方软件";
            // 
            // m_ulPeerHaveSize
            // 
            this.m_ulPeerHaveSize.Text = "对方已下载大小";
            this.m_ulPeerHaveSize.Width = 100;
            // 
            // m_fDownRate
            // 
            this.m_fDownRate.Text = "从对方下载速度";
            this.m_fDownRate.Width = 100;
            // 
            // m_fUpRate
            // 
            this.m_fUpRate.Text = "给对方上传速度";
            this.m_fUpRate.Width = 100;
            // 
            // m_ulDownloaded
            // 
            this.m_ulDownloaded.Text = "已经从队方下载的大小";
            this.m_ulDownloaded.Width = 100;
            // 
            // m_ulUploaded
            // 
            this.m_ulUploaded.Text = "给对方上传的大小";
            this.m_ulUploaded.Width = 100;
            // 
            // m_fTimeElapsed
            // 
            this.m_fTimeElapsed.Text = "连接时间";
            // 
            // m_fPeerDownRate
            // 
            this.m_fPeerDownRate.Text = "对方的下载速度";
            this.m_fPeerDownRate.Width = 100;
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_dwIP,
            this.m_nPort,
            this.m_bIsLocal,
            this.m_ulPeerHaveSize,
            this.m_fPeerDownRate,
            this.m_fDownRate,
            this.m_fUpRate,
            this.m_ulDownloaded,
            this.m_ulUploaded,
            this.m_fTimeElapsed,
            this.m_szVersion});
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(17, 17);
            this.listView1.Margin = new System.Windows.Forms.Padding(8);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(678, 273);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // ShowInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(702, 348);
            this.Controls.Add(this.listView1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ShowInfo";
            this.Text = "显示详细信息";
            this.Load += new System.EventHandler(this.ShowInfo_Load);
            this.ResumeLayout(false);

        }
    }
    /// <summary>
    /// Plain holder for the eleven display strings of one peer row.
    /// </summary>
    public class DownloadMovieInfoBean1
    {
        private String m_dwIP;//IP地址
        private String m_nPort;//端口号
        private String m_bIsLocal;//是否主动发起连接
        private String m_ulPeerHaveSize;//对方已经下载的大小
        private String m_fDownRate;//我下载的速度
        private String m_fUpRate;//我上传的速度
        private String m_ulDownloaded;//已经下载的大小
        private String m_ulUploaded;//已经上传的大小
        private String m_fTimeElapsed;//连接到对方的时间
        private String m_fPeerDownRate;//对方的下载速度
        private String m_szVersion;

        public String IP
        {
            get { return m_dwIP; }
            set { m_dwIP = value; }
        }

        public String Port
        {
            get { return m_nPort; }
            set { m_nPort = value; }
        }

        public String ISLocal
        {
            get { return m_bIsLocal; }
            set { m_bIsLocal = value; }
        }

        public String PeerHaveSize
        {
            get { return m_ulPeerHaveSize; }
            set { m_ulPeerHaveSize = value; }
        }

        public String DownRate
        {
            get { return m_fDownRate; }
            set { m_fDownRate = value; }
        }

        public String UPRate
        {
            get { return m_fUpRate; }
            set { m_fUpRate = value; }
        }

        public String Downloaded
        {
            get { return m_ulDownloaded; }
            set { m_ulDownloaded = value; }
        }

        public String UPloaded
        {
            get { return m_ulUploaded; }
            set { m_ulUploaded = value; }
        }

        public String Time
        {
            get { return m_fTimeElapsed; }
            set { m_fTimeElapsed = value; }
        }

        public String PeerDownRate
        {
            get { return m_fPeerDownRate; }
            set { m_fPeerDownRate = value; }
        }

        public String Version
        {
            get { return m_szVersion; }
            set { m_szVersion = value; }
        }


        /// <summary>
        /// 所有参数初始化的那个构造函数
        /// </summary>
        /// <param name="IP"></param>
        /// <param name="Port"></param>
        /// <param name="ISLocal"></param>
        /// <param name="PeerHaveSize"></param>
        /// <param name="PeerDownRate"></param>
        /// <param name="DownRate"></param>
        /// <param name="UPRate"></param>
        /// <param name="Downloaded"></param>
        /// <param name="UPloaded"></param>
        /// <param name="Time"></param>
        /// <param name="Version"></param>
        public DownloadMovieInfoBean1(String IP, String Port, String ISLocal, String PeerHaveSize,

                    String PeerDownRate, String DownRate, String UPRate, String Downloaded,

                    String UPloaded, String Time, String Version)
        {
            // Assigns through the properties; the parameter order places PeerDownRate before
            // DownRate to match ToStrings and the columns, not the field declarations.
            this.IP = IP;
            this.Port = Port;
            this.ISLocal = ISLocal;
            this.PeerHaveSize = PeerHaveSize;
            this.PeerDownRate = PeerDownRate;
            this.DownRate = DownRate;
            this.UPRate = UPRate;
            this.Downloaded = Downloaded;
            this.UPloaded = UPloaded;
            this.Time = Time;
            this.Version = Version;
        }

        /// <summary>
        /// Returns the values in list view column order, which is the order ListViewItem uses for
        /// its text and subitems.
        /// </summary>
        public String[] ToStrings()
        {
            String[] strArr = { IP, Port, ISLocal, 
            PeerHaveSize, PeerDownRate,DownRate, UPRate, 
            Downloaded, UPloaded, Time, Version};

            return strArr;
        }

    }
 }
