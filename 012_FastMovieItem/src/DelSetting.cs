using System.Windows.Forms;

namespace FastMovieItem
{
    public class DelSetting : UserControl
    {
    }
}
