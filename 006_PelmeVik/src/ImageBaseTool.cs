/*
 * Turns stored image bytes into PNG bytes, either the whole image or a cut-out rectangle. Both
 * paths decode with GDI+ and encode through the shared ToPng helper.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace PelmeVik
{
    /// <summary>
    /// 图像数据处理
    /// </summary>
    public static class ImageBaseTool
    {
        /// <summary>
        /// 存储的图像数据转为可显示的图像数据(PNG)
        /// </summary>
        public static byte[] GetImg(byte[] raw)
        {
            using (Image img = Image.FromStream(new MemoryStream(raw)))
            {
                return ToPng(img);
            }
        }

        /// <summary>
        /// 从图像数据中切出 (x, y, w, h) 区域
        /// </summary>
        public static byte[] CutImg(byte[] raw, int x, int y, int w, int h)
        {
            using (Image img = Image.FromStream(new MemoryStream(raw)))
            using (Bitmap cut = new Bitmap(w, h))
            {
                using (Graphics g = Graphics.FromImage(cut))
                {
                    // The source rectangle is mapped onto the whole w×h target. With x=100, y=50,
                    // w=200, h=80, the result holds source columns 100–299 and rows 50–129, and
                    // any part beyond the source edge stays transparent.
                    g.DrawImage(img, new Rectangle(0, 0, w, h), new Rectangle(x, y, w, h), GraphicsUnit.Pixel);
                }
                return ToPng(cut);
            }
        }

        private static byte[] ToPng(Image img)
        {
            MemoryStream ms = new MemoryStream();
            img.Save(ms, ImageFormat.Png);
            return ms.ToArray();
        }
    }
}
