/*
 * Draws a stored copy of a bitmap at a clamped zoom factor and can outline one rectangle given in
 * image pixels. The Image, ZoomFactor and Origin setters all go through Changed, which clamps the
 * origin, notifies the owner and invalidates; CtrlBound and IsShowBound only invalidate. OnPaint
 * stretches a window of Width/ZoomFactor by Height/ZoomFactor image pixels, starting at the
 * origin, over the whole control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 按比例显示图片的画板
    /// Origin is the image pixel shown at the top left corner. SetScrollPositions is raised after
    /// the image, the zoom or the origin change, so the owner can set its scroll bars.
    /// </summary>
    public class DrawingBoard : UserControl
    {
        public delegate void SetScrollPositionsEventHanlder();
        public event SetScrollPositionsEventHanlder SetScrollPositions;

        /// <summary>
        /// The board owns this copy and disposes it when it is replaced, so callers keep and
        /// dispose their own image.
        /// </summary>
        private Bitmap m_Image;
        private double m_ZoomFactor = 1.0;
        private Point m_Origin = new Point(0, 0);
        /// <summary>
        /// In image pixel coordinates; Rectangle.Empty means nothing is outlined.
        /// </summary>
        private Rectangle m_CtrlBound = Rectangle.Empty;
        private bool m_IsShowBound = true;
        private Pen m_BoundPen = new Pen(Color.Red, 2);

        public DrawingBoard()
        {
            // All painting happens in OnPaint into a double buffer, and ResizeRedraw repaints on
            // resize because the visible image window depends on Width and Height.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// 画板保存图片的副本
        /// </summary>
        public Image Image
        {
            get { return m_Image; }
            set
            {
                if (m_Image != null)
                {
                    m_Image.Dispose();
                }
                m_Image = (value == null) ? null : new Bitmap(value);
                // The old origin may lie outside the new image, so viewing restarts at the top
                // left.
                m_Origin = new Point(0, 0);
                Changed();
            }
        }

        public Image Initialimage
        {
            get { return m_Image; }
            set
            {
                // Image resets the origin first, then the zoom returns to 1.0; Changed runs once
                // for each.
                Image = value;
                ZoomFactor = 1.0;
            }
        }

        /// <summary>
        /// 缩放比例，限制在0.05到15之间
        /// </summary>
        public double ZoomFactor
        {
            get { return m_ZoomFactor; }
            set
            {
                // Clamped, e.g. 20 gives 15 and 0.01 gives 0.05, so later divisions by the zoom
                // never divide by zero.
                m_ZoomFactor = Math.Min(15.0, Math.Max(0.05, value));
                Changed();
            }
        }

        public Point Origin
        {
            get { return m_Origin; }
            set
            {
                m_Origin = value;
                Changed();
            }
        }

        public Size ApparentImageSize
        {
            get
            {
                if (m_Image == null)
                {
                    return Size.Empty;
                }
                return new Size((int)(m_Image.Width * m_ZoomFactor), (int)(m_Image.Height * m_ZoomFactor));
            }
        }

        /// <summary>
        /// 图片上要框出的区域
        /// </summary>
        public Rectangle CtrlBound
        {
            get { return m_CtrlBound; }
            set
            {
                m_CtrlBound = value;
                Invalidate();
            }
        }

        public bool IsShowBound
        {
            get { return m_IsShowBound; }
            set
            {
                m_IsShowBound = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 整张图片按画面大小显示
        /// </summary>
        public void fittoscreen()
        {
            if (m_Image == null)
            {
                return;
            }
            m_Origin = new Point(0, 0);
            // The smaller ratio makes the whole image fit: an 800x600 control and a 1600x900 image
            // give min(0.5, 0.667) = 0.5.
            ZoomFactor = Math.Min(Width / (double)m_Image.Width, Height / (double)m_Image.Height);
        }

        public void ZoomIn()
        {
            // Steps of 1.25, e.g. 1.0 to 1.25 to 1.5625, up to the clamp at 15; ZoomOut divides by
            // the same factor.
            ZoomFactor = m_ZoomFactor * 1.25;
        }

        public void ZoomOut()
        {
            ZoomFactor = m_ZoomFactor / 1.25;
        }

        /// <summary>
        /// 原点限制在图片内，然后通知滚动条并重画
        /// </summary>
        private void Changed()
        {
            if (m_Image != null)
            {
                // The largest origin is the image size minus the visible span in image pixels: an
                // image 1000 wide in a control 400 wide at zoom 1 allows X up to 600; an image
                // narrower than the view gives a negative limit and the outer Max pins X at 0.
                m_Origin.X = Math.Max(0, Math.Min(m_Origin.X, m_Image.Width - (int)(Width / m_ZoomFactor)));
                m_Origin.Y = Math.Max(0, Math.Min(m_Origin.Y, m_Image.Height - (int)(Height / m_ZoomFactor)));
                if (SetScrollPositions != null)
                {
                    SetScrollPositions();
                }
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);
            if (m_Image != null)
            {
                // At zoom 2 a 400x300 control shows a 200x150 pixel window of the image, enlarged.
                Rectangle src = new Rectangle(m_Origin.X, m_Origin.Y, (int)(Width / m_ZoomFactor), (int)(Height / m_ZoomFactor));
                e.Graphics.DrawImage(m_Image, new Rectangle(0, 0, Width, Height), src, GraphicsUnit.Pixel);
                if (m_IsShowBound && m_CtrlBound != Rectangle.Empty)
                {
                    // Image coordinates become control coordinates by subtracting the origin and
                    // scaling: X 150 with origin X 100 at zoom 2 is drawn at 100.
                    e.Graphics.DrawRectangle(m_BoundPen,
                        (float)((m_CtrlBound.X - m_Origin.X) * m_ZoomFactor), (float)((m_CtrlBound.Y - m_Origin.Y) * m_ZoomFactor),
                        (float)(m_CtrlBound.Width * m_ZoomFactor), (float)(m_CtrlBound.Height * m_ZoomFactor));
                }
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Left empty so the background is not erased separately; OnPaint clears with BackColor
        /// itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
