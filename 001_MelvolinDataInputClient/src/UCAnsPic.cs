using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 答案图片
    /// Sized to its picture; a width of 1 means there is no answer picture, and ImgPage then
    /// leaves it off the panel.
    /// </summary>
    public class UCAnsPic : UserControl
    {
        public UCAnsPic()
        {
            this.Size = new Size(1, 1);
        }

        /// <summary>
        /// 保存图片的副本，调用方可以释放原图和它的流
        /// </summary>
        public Image AnsImg
        {
            set
            {
                this.BackgroundImage = new Bitmap(value);
                this.Size = value.Size;
            }
        }
    }
}
