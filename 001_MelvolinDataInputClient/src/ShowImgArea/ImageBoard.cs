/*
 * Shows a private copy of a bitmap at a zoom factor from a scroll origin, and keeps a list of
 * rectangular areas drawn over it in image coordinates. SrcRect is the visible part of the image,
 * sized as the control size divided by the zoom. DestRect is the whole client area, so painting
 * stretches one onto the other, and the area overlay uses the matching translate and scale. Areas
 * come from a comma list, from margins, or cover the whole view, and while IsCurImg is set only
 * the selected one is painted. Zoom and origin changes repaint, and ZoomFactorChange reports every
 * zoom assignment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;
using Melvolin.DataInput.Client;

namespace ShowImgArea
{
	// very basic drawing board
	public class ImageBoard : UserControl
	{
        public ImageInfo MyImageInfo;
        public delegate void TemplateChange();
        private TemplateChange TemplateChangeHandler;
        /// <summary>
        /// This event is raised only from AddShape(Point), before the new area is added.
        /// </summary>
        public event TemplateChange OnTemplateChange
        {
            
            add
            {
                this.TemplateChangeHandler += value;
            }
            remove
            {
                this.TemplateChangeHandler -= value;
            }
        }

        private double m_ZoomFactor = 1.0F;
        private Bitmap m_OriginalImage;
        public delegate void ZoomFactorChangeEventHandler(double zoomFactor);
        private ZoomFactorChangeEventHandler ZoomFactorChangeHandler; //event delegate
        public event ZoomFactorChangeEventHandler ZoomFactorChange
        {
            add
            {
                ZoomFactorChangeHandler += value;
            }
            remove
            {
                ZoomFactorChangeHandler -= value;
            }
        }
        /// <summary>
        /// The origin is in image pixels; DrawImage and the paint transform both read it.
        /// </summary>
        private Point m_Origin = new Point(0, 0);      // upper left hand corner of visible area
        private Rectangle SrcRect;
        private Rectangle DestRect;

        protected ShapeCollection shapes;

        protected Entity selectedEntity;

        private bool m_IsCurImg = false;
        public ShapeCollection Shapes
        {
            get { return shapes; }
            set { shapes = value; }
        }

        public bool IsCurImg
        {
            get { return m_IsCurImg; }
            set 
            { 
                m_IsCurImg = value;
                // Becoming current selects the first area, if there is one. Clearing the flag
                // leaves the selection flags as they are.
                if (m_IsCurImg && shapes.Count > 0)
                {
                    shapes[0].IsSelected = true;
                }
            }
        }

		public Image Image
		{
            get
            {
                return m_OriginalImage;
            }
			set
			{
				// Replacing an image disposes the old copy and resets the origin to the top left.
				if (m_OriginalImage != null)
				{
					m_OriginalImage.Dispose();
					this.m_Origin = new Point(0, 0);
					GC.Collect();	// sledgehammer technique
				}
                if (value == null)
                {
                    m_OriginalImage = null;
                    return;
                }
                // The given image is copied into a new Bitmap owned by the board, so the caller
                // keeps its own image.
                m_OriginalImage = new Bitmap(value);
			}
		}

        public void Clear()
        {
            this.Image = null;
            selectedEntity = null;
            if (shapes != null)
            {
                shapes.Clear();
            }
        }

        /// <summary>
        /// def lists groups of four numbers: x, y, width and height. The offsets shift only x and
        /// y, so "10,20,30,40" with offsets 5 and 5 gives one area at (15, 25) sized 30 by 40.
        /// </summary>
        public void SetAreas(string def, int xOff, int yOff)
        {
            string[] arr = def.Split(',');
            try
            {
                shapes.Clear();
                for (int i = 0; i < arr.Length; i += 4)
                {
                    ImgArea area = new ImgArea();
                    area.X = Convert.ToInt32(arr[i]) + xOff;
                    area.Y = Convert.ToInt32(arr[i + 1]) + yOff;
                    area.Width = Convert.ToInt32(arr[i + 2]);
                    area.Height = Convert.ToInt32(arr[i + 3]);
                    AddShape(area);
                }
            }
            catch
            {
            }
            // A parse error or an incomplete last group ends the loop silently and keeps the areas
            // already added. Only when none were added does a single full-view area replace them.
            if (shapes.Count == 0)
            {
                InitArea();
            }
            
        }

        /// <summary>
        /// The new area is added to the existing ones without clearing them. At zoom 1 on a 400 by
        /// 300 board, "10,10,5,5" gives height 300 - 8 = 292, width 400 - 18 = 382, X = 9 and Y =
        /// 4.
        /// </summary>
        public void SetExpInfo(string info)
        {
            try
            {             
               string[] entArr=info.Split(',');
               int up=Convert.ToInt16(entArr[0]);
               int dw=Convert.ToInt16(entArr[1]);
               int lt=Convert.ToInt16(entArr[2]);
               int rt=Convert.ToInt16(entArr[3]);
               ImgArea area = new ImgArea();
               // The four values are margins: left, right, top, bottom (held in up, dw, lt, rt).
               // The area is the view size in image pixels minus those margins, plus 2. X comes
               // from the left margin and Y from the top one.
               area.Height = Convert.ToInt32(this.Height / this.m_ZoomFactor)-(lt+rt-2);
               area.Width = Convert.ToInt32(this.Width / this.m_ZoomFactor)-(up+dw-2);
               area.X = up-1;
               area.Y = lt-1;
               AddShape(area);
            }
            catch
            {
               // Any parse failure, including fewer than four values or values outside the Int16
               // range, falls back to a single full-view area.
               InitArea(); 
            }

        }

        public void InitArea()
        {
            shapes.Clear();
            ImgArea area = new ImgArea();
            // The area is the view size in image pixels less one, at 0,0: a 200 by 100 board at
            // zoom 2 gives 99 by 49.
            area.Height = Convert.ToInt32(this.Height / this.m_ZoomFactor) - 1;
            area.Width = Convert.ToInt32(this.Width / this.m_ZoomFactor) - 1;

            area.X = 0;
            area.Y = 0;
            AddShape(area);
        }

        public void SetSelectArea(int id)
        {
            // Ids out of range do nothing.
            if (id >= this.shapes.Count || id < 0)
            {
                return;
            }
            if (this.selectedEntity != null)
            {
                // A pending offset on the previously selected area is applied to every area and
                // then cleared, so all areas move together before the selection changes.
                if (this.selectedEntity.OffX != 0 || this.selectedEntity.OffY != 0)
                {
                    for (int i = 0; i < shapes.Count; i++)
                    {
                        shapes[i].X += selectedEntity.OffX;
                        shapes[i].Y += selectedEntity.OffY;
                    }
                    selectedEntity.OffX = 0;
                    selectedEntity.OffY = 0;
                }
            }

            // Exactly one area ends up selected, and it becomes selectedEntity.
            for (int i = 0; i < shapes.Count; i++)
            {
                if (i == id)
                {
                    selectedEntity = shapes[i];
                    shapes[i].IsSelected = true;
                }
                else
                {
                    shapes[i].IsSelected = false;
                }
            }
            
            ComputeDrawingArea();
            this.Invalidate();
        }

        private int m_DrawWidth;
        private int m_DrawHeight;
        public void MoveImage(int xOff, int yOff)
        {
            // For an image 1000 pixels wide with a draw width of 200, origin 750 and xOff 100, the
            // new origin of 850 is capped to 800.
            this.m_Origin.X = Math.Max(0, this.m_Origin.X + xOff);
            if (this.m_Origin.X > this.m_OriginalImage.Width - this.m_DrawWidth)
            {
                this.m_Origin.X = this.m_OriginalImage.Width - this.m_DrawWidth;
            }

            this.m_Origin.Y = Math.Max(0, this.m_Origin.Y + yOff);
            if (this.m_Origin.Y > this.m_OriginalImage.Height - this.m_DrawHeight)
            {
                this.m_Origin.Y = this.m_OriginalImage.Height - this.m_DrawHeight;
            }

            this.Invalidate();
        }

        public void MoveArea(int id, int xOff, int yOff)
        {
            // A lone area is never moved here.
            if (id >= this.shapes.Count || id < 0 ||this.shapes.Count==1)
            {
                return;
            }
            shapes[id].Move(new Point(xOff, yOff));
        }

        private void ComputeDrawingArea()
        {
            // Without an image, the draw size stays as it was; DrawImage uses
            // this size.
            if (this.m_OriginalImage == null)
            {
                return;
            }
            // A 400 by 300 board at zoom 2 shows a 200 by 150 pixel part of the image.
            m_DrawHeight = (int)(this.Height / this.m_ZoomFactor);
            m_DrawWidth = (int)(this.Width / this.m_ZoomFactor);
        }

		public Image Initialimage
		{
            get
            {
                return m_OriginalImage;
            }
            set
            {
                // Setting the image through Initialimage also resets the zoom to 1, which
                // recomputes the draw size and clamps the origin.
                Image = value;
                ZoomFactor = 1.0F;                
            }
		}

		public double ZoomFactor
		{
			get
			{
				return m_ZoomFactor;
			}
			set
			{
				m_ZoomFactor = value;
				// The zoom is held between 0.05 and 15, and the handler receives the clamped
				// value.
				if (m_ZoomFactor > 15.0)
					m_ZoomFactor = 15.0;
				if (m_ZoomFactor < 0.05)
					m_ZoomFactor = 0.05;
				if (m_OriginalImage != null)
				{
					this.ComputeDrawingArea();
					this.CheckBounds();
				}
                if (ZoomFactorChangeHandler != null)
                {
                    ZoomFactorChangeHandler(this.m_ZoomFactor);
                }
                this.Invalidate();
			}
		}
        public Point Origin
        {
            get
            {
                return m_Origin;
            }
            // The origin is stored without clamping; only a zoom change runs CheckBounds.
            set
            {
                m_Origin = value;
                this.Invalidate();
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);
            DrawImage(e.Graphics);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.None;
            e.Graphics.InterpolationMode = InterpolationMode.Default;
            // Translating and then scaling maps the image point (x, y) to ((x - Origin.X) * zoom,
            // (y - Origin.Y) * zoom). That lines up the areas, stored in image pixels, with the
            // stretched image.
            e.Graphics.TranslateTransform((float)ZoomFactor * -this.Origin.X, (float)ZoomFactor * -this.Origin.Y);
            e.Graphics.ScaleTransform((float)ZoomFactor, (float)ZoomFactor);
            if (this.IsCurImg)
            {
                for (int i = 0; i < shapes.Count; i++)
                {
                    // Only the first selected area is painted.
                    if (shapes[i].IsSelected)
                    {
                        shapes[i].Paint(e.Graphics);
                        break;
                    }
                }
            }

            base.OnPaint(e);
            // Resetting the transform keeps any later painting on this Graphics unscaled.
            e.Graphics.ResetTransform();
        }
		private void DrawImage(Graphics g)
		{
			if (m_OriginalImage == null)
				return;

            // The source rectangle is in image pixels and is stretched over the whole client area.
            SrcRect = new Rectangle(this.m_Origin.X, this.m_Origin.Y, m_DrawWidth, m_DrawHeight);
            g.DrawImage(m_OriginalImage, DestRect, SrcRect, GraphicsUnit.Pixel);
		}
        protected override void OnSizeChanged(EventArgs e)
        {
            // DestRect follows the client size, and the draw size is recomputed so the zoom stays
            // the same after a resize.
            DestRect = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
            ComputeDrawingArea();
            base.OnSizeChanged(e);
        }
        private void DrawingBoard_Resize(object sender, EventArgs e)
        {
            ComputeDrawingArea();
        }
        private void CheckBounds()
        {
            if (m_OriginalImage == null)
                return;
            if (m_Origin.X < 0)
                m_Origin.X = 0;
            if (m_Origin.Y < 0)
                m_Origin.Y = 0;
            // The upper limit is the image size minus the visible size in image pixels. The final
            // zero checks win when the image is smaller than the view.
            if (m_Origin.X > m_OriginalImage.Width - this.ClientSize.Width / m_ZoomFactor)
                m_Origin.X = (int)(m_OriginalImage.Width - this.ClientSize.Width / m_ZoomFactor);
            if (m_Origin.Y > m_OriginalImage.Height - this.ClientSize.Height / m_ZoomFactor)
                m_Origin.Y = (int)(m_OriginalImage.Height - this.ClientSize.Height / m_ZoomFactor);
            if (m_Origin.X < 0)
                m_Origin.X = 0;
            if (m_Origin.Y < 0)
                m_Origin.Y = 0;
        }
        
        public ImgArea AddShape(ImgArea shape)
        {
            // ControlNo counts from one in order of addition, so the third area added gets 3. It
            // restarts after the list is cleared.
            shape.ControlNo = shapes.Count + 1;
            this.shapes.Add(shape);
            shape.Site = this;
            this.Invalidate();
            return shape;
        }

        public ImgArea AddShape(Point location)
        {
            // A point at (100, 50) at zoom 2 with origin (30, 10) becomes (80, 35) in image
            // pixels.
            ImgArea shape = new ImgArea(this);
            location = new Point(
                (int)(location.X / (float)this.ZoomFactor),
                (int)(location.Y / (float)this.ZoomFactor))
                + new Size(this.Origin.X, this.Origin.Y);
            shape.Location = location;

            if (this.TemplateChangeHandler!=null)
            {
                this.TemplateChangeHandler();
            }
            return AddShape(shape);
        }
        public ImageBoard()
		{
			InitializeComponent();
            // These styles make the control paint everything itself, double buffered, and repaint
            // on resize.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SizeChanged += new System.EventHandler(this.DrawingBoard_Resize);

            shapes = new ShapeCollection();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ImageBoard
            // 
            this.Name = "ImageBoard";
            this.Size = new System.Drawing.Size(189, 152);
            this.ResumeLayout(false);

        }
        #endregion

		#region Overridden OnPaintBackground function
		/// <summary>
		/// Background painting is skipped because OnPaint clears the surface with BackColor itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) 
		{
		}
		#endregion
	}
}
