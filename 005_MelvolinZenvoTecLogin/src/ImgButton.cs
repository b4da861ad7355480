/*
 * Draws the button's image from its top-left corner on a plain background filled with BackColor,
 * in place of the standard button look; a button with no image paints normally.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.ZenvoTec.Login
{
    public class ImgButton : Button
    {
        protected override void OnPaint(PaintEventArgs pevent)
        {
            if (this.Image == null)
            {
                base.OnPaint(pevent);
                return;
            }

            pevent.Graphics.Clear(this.BackColor);
            pevent.Graphics.DrawImage(this.Image, new Rectangle(0, 0, this.Image.Width, this.Image.Height), new Rectangle(0, 0, this.Image.Width, this.Height), GraphicsUnit.Pixel);
        }
    }
}
