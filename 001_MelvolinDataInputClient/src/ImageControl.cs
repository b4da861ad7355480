/*
 * A scrollable, zoomable image view in which the image, origin and zoom properties and the zoom
 * commands pass straight through to the embedded DrawingBoard, while this control keeps the two
 * scroll bars and the board's Origin in step. When the board raises SetScrollPositions, the bars
 * are sized to the image and set from Origin. When a bar moves or the control is resized, Origin
 * is rebuilt from both bar values. Scroll bar units are image pixels, not screen pixels.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
	/// <summary>
	/// ImageControl 的摘要说明。
	/// </summary>
	public class ImageControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.HScrollBar hScrollBar1;
		protected System.Windows.Forms.VScrollBar vScrollBar1;
        private DrawingBoard drawingBoard1;

		public bool m_ScrollVisible = true;
		public ImageControl()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
            InitializeComponent();
            // These handlers are added after InitializeComponent, so on resize they run after the
            // designer's own SizeChanged handler that places the horizontal bar.
            drawingBoard1.SetScrollPositions += new DrawingBoard.SetScrollPositionsEventHanlder(DrawingBoard1_SetScrollPositions);
            this.SizeChanged += new System.EventHandler(this.ScrollBar_ValueChanged);
            this.vScrollBar1.ValueChanged += new System.EventHandler(this.ScrollBar_ValueChanged);
            this.hScrollBar1.ValueChanged += new System.EventHandler(this.ScrollBar_ValueChanged);
		}
		/// <summary>
		/// 图片缩放比例
		/// </summary>
		public double ZoomFactor
		{
			get
			{
                return drawingBoard1.ZoomFactor;
			}
			set
			{
                drawingBoard1.ZoomFactor = value;
			}
		}
		/// <summary>
		/// 图片坐标
		/// </summary>
		public Point Origin
		{
			set
			{
                drawingBoard1.Origin = value;
			}
			get
			{
				return (drawingBoard1.Origin);
			}
		}
		/// <summary>
		/// 屏幕显示的图片大小.根据缩放比例来确定
		/// </summary>
		public Size ApparentImageSize
		{
			get
			{
				return (drawingBoard1.ApparentImageSize);
			}
		}
		/// <summary>
		/// 按画面大小
		/// </summary>
		public void FitToScreen()
		{
            drawingBoard1.fittoscreen();
		}
		/// <summary>
		/// 按比例放大
		/// </summary>
		public void ZoomIn()
		{
            drawingBoard1.ZoomIn();
		}
		/// <summary>
		/// 按比例缩小
		/// </summary>
		public void ZoomOut()
		{
            drawingBoard1.ZoomOut();
		}
		public bool ScrollbarsVisible
		{
			set
			{
				this.m_ScrollVisible = value;
				// Only visibility changes here; whether each bar is enabled is still decided by
				// DrawingBoard1_SetScrollPositions.
				this.hScrollBar1.Visible = value;
				this.vScrollBar1.Visible = value;
			}
			get
			{
				return m_ScrollVisible;
			}
		}
		public Image Image
		{
			set
			{
                drawingBoard1.Image = value;
                // A null image leaves nothing to scroll, so both bars are disabled; this setter
                // does not re-enable them for a non-null image.
                if (value == null)
                {
                    this.vScrollBar1.Enabled =false;
                    this.hScrollBar1.Enabled = false;
                }
			}
			get
			{
				return (drawingBoard1.Image);
			}
		}
        public DrawingBoard DrawingBoard
        {
            get { return drawingBoard1; }
        }
		/// <summary>
		/// 滚动条的设定
		/// </summary>
		private void DrawingBoard1_SetScrollPositions()
		{
            int rx, ry, rw, rh;
            rx = this.drawingBoard1.Origin.X;
            ry = this.drawingBoard1.Origin.Y;
            // rw and rh are the visible area measured in image pixels: a 198×135 board at
            // ZoomFactor 2 shows 99×67 pixels of the image.
            rw = (int)(this.drawingBoard1.Width / this.drawingBoard1.ZoomFactor);
            rh = (int)(this.drawingBoard1.Height / this.drawingBoard1.ZoomFactor);
            this.hScrollBar1.Maximum = this.drawingBoard1.Image.Width;
            this.vScrollBar1.Maximum = this.drawingBoard1.Image.Height;
            // When the whole width fits, scrolling is turned off and the view snaps to the left
            // edge. For example, rw 99 against a 500-pixel-wide image instead enables the bar with
            // LargeChange 100 and a Value taken from Origin.X.
            if (rw >= this.drawingBoard1.Image.Width)
            {
                hScrollBar1.Enabled = false;
                // Changing Value raises ValueChanged, which runs ScrollBar_ValueChanged and writes
                // Origin back to the board.
                hScrollBar1.Value = 0;
            }
            else
            {
                hScrollBar1.LargeChange = rw + 1;
                hScrollBar1.Enabled = true;
                hScrollBar1.Value = rx;
            }
            if (rh >= this.drawingBoard1.Image.Height)
            {
                vScrollBar1.Enabled = false;
                vScrollBar1.Value = 0;
            }
            else
            {
                vScrollBar1.Enabled = true;
                vScrollBar1.LargeChange = rh + 1;
                vScrollBar1.Value = ry;
            }
		}
		/// <summary>
		/// 根据滚动条移动图片
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ScrollBar_ValueChanged(object sender, EventArgs e)
		{
			// Both coordinates are rebuilt from the bars on every event, so a disabled bar left at
			// 0 pins that axis of Origin to 0.
			this.drawingBoard1.Origin = new Point(hScrollBar1.Value, vScrollBar1.Value);
		}
		/// <summary>
		/// 改变图片控件大小,调整滚动条位置
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ImageControl_SizeChanged(object sender, System.EventArgs e)
		{
			this.hScrollBar1.Location = new Point(0,this.Height - this.hScrollBar1.Height);
		}
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.drawingBoard1 = new Melvolin.DataInput.Client.DrawingBoard();
            this.SuspendLayout();
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hScrollBar1.Enabled = false;
            this.hScrollBar1.LargeChange = 20;
            this.hScrollBar1.Location = new System.Drawing.Point(0, 135);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(198, 17);
            this.hScrollBar1.TabIndex = 3;
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vScrollBar1.Enabled = false;
            this.vScrollBar1.LargeChange = 20;
            this.vScrollBar1.Location = new System.Drawing.Point(198, 0);
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(17, 135);
            this.vScrollBar1.TabIndex = 4;
            // 
            // drawingBoard1
            // 
            this.drawingBoard1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.drawingBoard1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(238)))), ((int)(((byte)(251)))));
            this.drawingBoard1.CtrlBound = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.drawingBoard1.Image = null;
            this.drawingBoard1.Initialimage = null;
            this.drawingBoard1.IsShowBound = true;
            this.drawingBoard1.Location = new System.Drawing.Point(0, 0);
            this.drawingBoard1.Name = "drawingBoard1";
            this.drawingBoard1.Origin = new System.Drawing.Point(0, 0);
            this.drawingBoard1.Size = new System.Drawing.Size(198, 135);
            this.drawingBoard1.TabIndex = 5;
            this.drawingBoard1.ZoomFactor = 1;
            // 
            // ImageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.drawingBoard1);
            this.Controls.Add(this.vScrollBar1);
            this.Controls.Add(this.hScrollBar1);
            this.Name = "ImageControl";
            this.Size = new System.Drawing.Size(215, 153);
            this.SizeChanged += new System.EventHandler(this.ImageControl_SizeChanged);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
