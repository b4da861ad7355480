/*
 * Two plain data holders: PanleText keeps a text, font, brush and image to draw at X and Y, and
 * ItemSelPos keeps an item index and a selection position, where -1 means nothing selected.
 */
using System.Windows.Forms;
using System.Drawing;
namespace Melvolin.DataInput.Client
{
	public class PanleText
	{
        public int X;
        public int Y;
        public string Text = "";
        public System.Drawing.Font MyFont;
        public System.Drawing.Brush MyBrush;
        public System.Drawing.Image Img;
		public PanleText()
		{
	    }
    }

    public class ItemSelPos
    {
        public ItemSelPos()
        {
        }

        /// <summary>
        /// Resets both fields to -1, the same state a new instance starts in.
        /// </summary>
        public void Clear()
        {
            this.ItemIdx = -1;
            this.SelPos = -1;
        }

        public int ItemIdx = -1;
        public int SelPos = -1;
    }
}
