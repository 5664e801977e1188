namespace FastMovieItem.Properties {
    using System;
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// 强类型资源类(Resources.resx)
    /// </summary>
    internal class Resources {

        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new ResourceManager("FastMovieItem.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap software3 {
            get { return (Bitmap)ResourceManager.GetObject("software3"); }
        }

        internal static Bitmap payment3 {
            get { return (Bitmap)ResourceManager.GetObject("payment3"); }
        }

        internal static Bitmap tuichu {
            get { return (Bitmap)ResourceManager.GetObject("tuichu"); }
        }
    }
}
