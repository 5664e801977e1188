using System;
using System.Windows.Forms;

namespace UpdateSD
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点: UpdateSD.exe [part to update, e.g. FastMovieItem]
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(args.Length > 0 ? new Form1(args[0]) : new Form1());
        }
    }
}
