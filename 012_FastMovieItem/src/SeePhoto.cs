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
        private PictureBox pbPhoto;

        public SeePhoto(string imagePath)
        {
            InitializeComponent();
            try
            {
                using (FileStream fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read))
                {
                    this.pbPhoto.Image = new Bitmap(Image.FromStream(fs));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("无法打开图片：" + ex.Message);
            }
        }

        private void InitializeComponent()
        {
            this.pbPhoto = new PictureBox();
            this.SuspendLayout();
            this.pbPhoto.Dock = DockStyle.Fill;
            this.pbPhoto.SizeMode = PictureBoxSizeMode.Zoom;
            this.pbPhoto.Name = "pbPhoto";
            this.ClientSize = new System.Drawing.Size(400, 520);
            this.Controls.Add(this.pbPhoto);
            this.Name = "SeePhoto";
            this.Text = "查看图片";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
