/*
 * A ListView that turns on optimized double buffering and full painting in WM_PAINT, reducing
 * redraw flicker.
 */
using System.Windows.Forms;


namespace FastMovieItem
{
    internal class DoubleBufferListView : ListView
    {
        public DoubleBufferListView()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            UpdateStyles();
        }


    }
}
