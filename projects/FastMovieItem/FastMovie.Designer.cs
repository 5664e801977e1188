namespace FastMovieItem {
    using System.Globalization;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class FastMovie {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal FastMovie() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FastMovieItem.FastMovie", typeof(FastMovie).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string AlowMaxDownloadTaskNumber {
            get {
                return ResourceManager.GetString("AlowMaxDownloadTaskNumber", resourceCulture);
            }
        }
        
        internal static string AlowMaxDownloadTaskNumber1 {
            get {
                return ResourceManager.GetString("AlowMaxDownloadTaskNumber1", resourceCulture);
            }
        }
        
        internal static string AlowMaxDownloadTaskNumber2 {
            get {
                return ResourceManager.GetString("AlowMaxDownloadTaskNumber2", resourceCulture);
            }
        }
        
        internal static string AlowMaxDownloadTaskNumber3 {
            get {
                return ResourceManager.GetString("AlowMaxDownloadTaskNumber3", resourceCulture);
            }
        }
        
        internal static string connectionString {
            get {
                return ResourceManager.GetString("connectionString", resourceCulture);
            }
        }
        
        internal static string ImageFormat {
            get {
                return ResourceManager.GetString("ImageFormat", resourceCulture);
            }
        }
        
        internal static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        internal static string Inexistence {
            get {
                return ResourceManager.GetString("Inexistence", resourceCulture);
            }
        }
        
        internal static string MoiveFormat {
            get {
                return ResourceManager.GetString("MoiveFormat", resourceCulture);
            }
        }
        
        internal static string NetBarDownLevel {
            get {
                return ResourceManager.GetString("NetBarDownLevel", resourceCulture);
            }
        }
        
        internal static string NotImport {
            get {
                return ResourceManager.GetString("NotImport", resourceCulture);
            }
        }
        
        internal static string Pic {
            get {
                return ResourceManager.GetString("Pic", resourceCulture);
            }
        }
        
        internal static string RepairAllMysql {
            get {
                return ResourceManager.GetString("RepairAllMysql", resourceCulture);
            }
        }
        
        internal static string RepairMysql {
            get {
                return ResourceManager.GetString("RepairMysql", resourceCulture);
            }
        }
        
        internal static string sKey {
            get {
                return ResourceManager.GetString("sKey", resourceCulture);
            }
        }
        
        internal static string sLV {
            get {
                return ResourceManager.GetString("sLV", resourceCulture);
            }
        }
        
        internal static string TcpTaskAssistd {
            get {
                return ResourceManager.GetString("TcpTaskAssistd", resourceCulture);
            }
        }
        
        internal static string TcpTaskd {
            get {
                return ResourceManager.GetString("TcpTaskd", resourceCulture);
            }
        }
        
        internal static string TcpTaskPhone {
            get {
                return ResourceManager.GetString("TcpTaskPhone", resourceCulture);
            }
        }
        
        internal static string TcpUrl {
            get {
                return ResourceManager.GetString("TcpUrl", resourceCulture);
            }
        }
        
        internal static string TcpUrld {
            get {
                return ResourceManager.GetString("TcpUrld", resourceCulture);
            }
        }
        
        internal static string TrackerServerAdress {
            get {
                return ResourceManager.GetString("TrackerServerAdress", resourceCulture);
            }
        }
        
        internal static string UDPDNS {
            get {
                return ResourceManager.GetString("UDPDNS", resourceCulture);
            }
        }
        
        internal static string UDPIP {
            get {
                return ResourceManager.GetString("UDPIP", resourceCulture);
            }
        }
        
        internal static string UpdateUrld {
            get {
                return ResourceManager.GetString("UpdateUrld", resourceCulture);
            }
        }
        
        internal static string UpdateUrlFd {
            get {
                return ResourceManager.GetString("UpdateUrlFd", resourceCulture);
            }
        }
        
        internal static string UpFNamed {
            get {
                return ResourceManager.GetString("UpFNamed", resourceCulture);
            }
        }
        
        internal static string WebRootPath {
            get {
                return ResourceManager.GetString("WebRootPath", resourceCulture);
            }
        }
        
        internal static string XlUrld {
            get {
                return ResourceManager.GetString("XlUrld", resourceCulture);
            }
        }
        
        internal static string XmlPath {
            get {
                return ResourceManager.GetString("XmlPath", resourceCulture);
            }
        }
    }
}
