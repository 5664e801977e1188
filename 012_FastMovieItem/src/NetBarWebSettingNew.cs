using System.Windows.Forms;

namespace FastMovieItem
{
    public class NetBarWebSettingNew : UserControl
    {
    }
}
