/*
 * Shows a poster image zoomed to fit the window, or puts the load error in the title bar.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace FastMovieItem
{
    /// <summary>
    /// 预览海报图片
    /// </summary>
    public class SeePhoto : Form
    {
        private PictureBox picPhoto;

        public SeePhoto(string imagePath)
        {
            InitializeComponent();
            // The MemoryStream stays undisposed because Image.FromStream needs its stream open for
            // as long as the image lives.
            try
            {
                //读入内存后再显示，不锁定图片文件
                picPhoto.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(imagePath)));
            }
            catch (Exception ex)
            {
                this.Text = "图片无法打开:" + ex.Message;
            }
        }

        private void InitializeComponent()
        {
            this.picPhoto = new PictureBox();
            this.SuspendLayout();
            this.picPhoto.Dock = DockStyle.Fill;
            this.picPhoto.Name = "picPhoto";
            this.picPhoto.SizeMode = PictureBoxSizeMode.Zoom;
            this.ClientSize = new System.Drawing.Size(400, 500);
            this.Controls.Add(this.picPhoto);
            this.Name = "SeePhoto";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "查看图片";
            this.ResumeLayout(false);
        }
    }
}
