/*
 * Holds a rectangle in image pixel coordinates that marks where one input item sits on a picture,
 * and is drawn by the ImageBoard that owns it. X, Y, Width, Height and Location read and write the
 * rectangle inherited from Entity. Paint draws the frame shifted by the accumulated OffX/OffY
 * offsets, and Invalidate hands repainting up to the owning board when there is one.
 */
using System.Collections.Generic;
using System.Drawing;
using Melvolin.DataInput.Client;

namespace ShowImgArea
{
    /// <summary>
    /// 图片上一个录入项的区域，坐标为图片像素
    /// Move only adds to OffX/OffY; ImageBoard.SetSelectArea later applies the offsets to all areas.
    /// </summary>
    public class ImgArea : Entity
    {
        public int ControlNo;

        public ImgArea()
        {
        }

        public ImgArea(ImageBoard site)
            : base(site)
        {
        }

        public int X
        {
            get { return rectangle.X; }
            set { rectangle.X = value; }
        }

        public int Y
        {
            get { return rectangle.Y; }
            set { rectangle.Y = value; }
        }

        public int Width
        {
            get { return rectangle.Width; }
            set { rectangle.Width = value; }
        }

        public int Height
        {
            get { return rectangle.Height; }
            set { rectangle.Height = value; }
        }

        public Point Location
        {
            get { return rectangle.Location; }
            set { rectangle.Location = value; }
        }

        /// <summary>
        /// 显示区域框(Alt+S 切换)
        /// </summary>
        public override void Paint(Graphics g)
        {
            // When My.ShowImgRect is off nothing is drawn, so flipping the flag and repainting
            // hides or shows the frame of every area at once.
            if (!My.ShowImgRect)
            {
                return;
            }
            g.DrawRectangle(blackPen, rectangle.X + OffX, rectangle.Y + OffY, rectangle.Width, rectangle.Height);
        }

        public override bool Hit(Point p)
        {
            return rectangle.Contains(p);
        }

        public override void Invalidate()
        {
            if (site != null)
            {
                site.Invalidate();
            }
        }

        public override void Move(Point p)
        {
            // Offsets accumulate and the rectangle itself stays the same: moving by (5, 0) and
            // then by (-2, 3) leaves OffX at 3 and OffY at 3.
            OffX += p.X;
            OffY += p.Y;
            Invalidate();
        }
    }

    /// <summary>
    /// 区域集合
    /// </summary>
    public class ShapeCollection : List<ImgArea>
    {
    }
}
