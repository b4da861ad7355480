/*
 * Abstract base for items drawn on an ImageBoard. Subclasses supply painting, hit testing,
 * invalidation and moving, while this class holds the bounding rectangle, hover and selection
 * flags, X and Y offsets, and a default font and blue pen.
 */
using System.ComponentModel;
using System.Drawing;

namespace ShowImgArea
{
    public abstract class Entity
    {

        protected Rectangle rectangle;
        protected internal bool hovered = false;
        protected ImageBoard site = null;
        protected Font font = new Font("Verdana", 10);
        protected Pen blackPen = new Pen(Brushes.Blue, 1);
        protected bool isSelected = false;

        public int OffX = 0;
        public int OffY = 0;

        public abstract void Paint(Graphics g);

        public abstract bool Hit(Point p);

        public abstract void Invalidate();

        public abstract void Move(Point p);


        /// <summary>
        /// Browsable(false) hides this from property grids.
        /// </summary>
        [Browsable(false)]
        public bool IsSelected 
        {
            get{return isSelected;}
            set{isSelected = value;}
        }

        [Browsable(false)]
        public ImageBoard Site
        {
            get { return site; }
            set { site = value; }
        }

        /// <summary>
        /// Read-only here; only subclasses can change rectangle.
        /// </summary>
        public Rectangle Bounds
        {
            get { return rectangle; }
        }

        public Entity()
        {
        }

        public Entity(ImageBoard site)
        {
            this.site = site;
        }

    }
}
