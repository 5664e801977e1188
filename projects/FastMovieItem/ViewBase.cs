using System.Windows.Forms;

namespace FastMovieItem
{
    /// <summary>
    /// 功能设置中查看类页面的基类
    /// </summary>
    public class ViewBase : UserControl
    {
    }
}
