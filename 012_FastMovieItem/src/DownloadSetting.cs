using System.Windows.Forms;

namespace FastMovieItem
{
    public class DownloadSetting : UserControl
    {
    }
}
