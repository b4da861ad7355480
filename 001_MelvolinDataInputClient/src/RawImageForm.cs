/*
 * Shows an image in a borderless form that nearly fills the first screen, and scrolls it so a
 * given rectangle sits in the middle of the view. The image comes from a file path, from MyImage,
 * or from ShowImage. CtrlBound is mirrored into the DrawingBoard, whose IsShowBound flag is
 * toggled by the S key and ChangeShowAreaStatus. ShowImgFile, Shown, ShowImage and ShowRect all
 * repeat one centring step that sets DrawingBoard.Origin. Escape closes the form, and F or Tab
 * gives focus back to the current input item view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    public partial class RawImageForm : Form
    {
        /// <summary>
        /// When non-empty, Load and ShowImgFile read this file and then reset it to "", so each
        /// path that is set is loaded once.
        /// </summary>
        private string imagePath = "";
        private Rectangle ctrlBound;
        private Image        m_Img;

        public RawImageForm()
        {
            InitializeComponent();
            this.ctrlBound = Rectangle.Empty;        
        }

        public Image MyImage
        {
            get { return m_Img; }
            set { m_Img = value; }
        }

        public string ImagePath
        {
            get { return imagePath; }
            set { imagePath = value; }
        }

        /// <summary>
        /// The setter writes both the form's copy and the DrawingBoard's copy. Assign through the
        /// property, not the field, or the board keeps the old rectangle.
        /// </summary>
        public Rectangle CtrlBound
        {
            set
            {
                this.ctrlBound = value;
                icImg.DrawingBoard.CtrlBound = value;
            }            
            get { return ctrlBound; }            
        }

        /// <summary>
        /// Fills the first screen's width and its height minus 28. A path takes priority over
        /// MyImage, and only the MyImage branch calls FitToScreen.
        /// </summary>
        private void RawImageForm_Load(object sender, EventArgs e)
        {
            this.Location = new Point(0,0);
            this.Width = Screen.AllScreens[0].Bounds.Width;
            this.Height = Screen.AllScreens[0].Bounds.Height-28;
            
            if(imagePath!=""){
                // The image is built from the file's bytes in memory rather than from the path.
                icImg.DrawingBoard.Image = Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(this.ImagePath)));
                imagePath = "";
            }
            else
            {
                icImg.DrawingBoard.Image = MyImage;
                icImg.FitToScreen();
            }            
        }

        public void ShowImgFile()
        {
            if (imagePath != "")
            {
                icImg.DrawingBoard.Image = Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(this.ImagePath)));
                imagePath = "";
                // The visible width in image units is the board width divided by zoom; half of
                // what is left over besides the rectangle is taken from its X. For example, X=500,
                // W=100, board width 800 and zoom 2 give 400, then (400-100)/2=150, so x=350. A
                // negative result is clamped to 0.
                double x = this.ctrlBound.X - (icImg.DrawingBoard.Width/icImg.DrawingBoard.ZoomFactor - this.ctrlBound.Width) / 2;
                if (x < 0) x = 0;
                double y = this.ctrlBound.Y - (icImg.DrawingBoard.Height / icImg.DrawingBoard.ZoomFactor - this.ctrlBound.Height) / 2;
                if (y < 0) y = 0;
                //最好结果是将识别区域图片置于光标测试区域的中心
                icImg.DrawingBoard.Origin = new Point(Convert.ToInt32(x),Convert.ToInt32(y));
            }
        }

        public void ChangeShowAreaStatus()
        {
            this.icImg.DrawingBoard.IsShowBound = (icImg.DrawingBoard.IsShowBound) ? false : true;
        }

        private void RawImageForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape does not return, so the S, F and Tab checks still run afterwards.
            if (e.KeyCode == Keys.Escape)
                Close();

            if (e.KeyCode == Keys.S)
            {
                icImg.DrawingBoard.IsShowBound = (icImg.DrawingBoard.IsShowBound) ? false : true;
            }
            else
                if (e.KeyCode == Keys.F||e.KeyCode==Keys.Tab)
                {
                    // Any exception from the item lookup, the cast or the Focus call is ignored.
                    try
                    {
                        (My.CurrentInputView.ItemViews[My.CurItemIdx] as Control).Focus();
                    }
                    catch
                    {
                    }
                }
        }

        private void RawImageForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void RawImageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This disposes whatever image the board holds, including ones passed in through
            // MyImage or ShowImage. Callers must not use those images after the form closes.
            if (icImg.DrawingBoard.Image != null)
                icImg.DrawingBoard.Image.Dispose();
            GC.Collect();
        }

        /// <summary>
        /// Runs after Load has resized the form, so the centring uses the final board size.
        /// </summary>
        private void RawImageForm_Shown(object sender, EventArgs e)
        {
            double x = this.ctrlBound.X - (icImg.DrawingBoard.Width / icImg.DrawingBoard.ZoomFactor - this.ctrlBound.Width) / 2;
            if (x < 0) x = 0;
            double y = this.ctrlBound.Y - (icImg.DrawingBoard.Height / icImg.DrawingBoard.ZoomFactor - this.ctrlBound.Height) / 2;
            if (y < 0) y = 0;
            //最好结果是将识别区域图片置于光标测试区域的中心
            icImg.DrawingBoard.Origin = new Point(Convert.ToInt32(x), Convert.ToInt32(y)); 
        }

        /// <summary>
        /// An empty rectangle only swaps the image and leaves zoom and origin unchanged.
        /// </summary>
        public void ShowImage(Image img, Rectangle rect)
        {
            this.icImg.DrawingBoard.Image = img;
           
            this.CtrlBound = rect;
          if (this.CtrlBound != Rectangle.Empty)
            {
                // Zoom goes down until the rectangle fits. For example, board width 600, rectangle
                // width 800 and zoom 1 give zoom 0.75. The height check then uses that new zoom
                // and may lower it again.
                if (icImg.DrawingBoard.Width / icImg.DrawingBoard.ZoomFactor < this.ctrlBound.Width)
                    icImg.DrawingBoard.ZoomFactor = (icImg.DrawingBoard.Width*1.0) / this.ctrlBound.Width;
                if (icImg.DrawingBoard.Height / icImg.DrawingBoard.ZoomFactor < this.ctrlBound.Height)
                    icImg.DrawingBoard.ZoomFactor = (icImg.DrawingBoard.Height*1.0) / this.ctrlBound.Height;  

                double x = this.ctrlBound.X - (icImg.DrawingBoard.Width / icImg.DrawingBoard.ZoomFactor - this.ctrlBound.Width) / 2;
                if (x < 0) x = 0;
                double y = this.ctrlBound.Y - (icImg.DrawingBoard.Height / icImg.DrawingBoard.ZoomFactor - this.ctrlBound.Height) / 2;
                if (y < 0) y = 0;
                //最好结果是将识别区域图片置于光标测试区域的中心
                icImg.DrawingBoard.Origin = new Point(Convert.ToInt32(x), Convert.ToInt32(y));  
            }
        }

        /// <summary>
        /// Recentres on a new rectangle without changing the image or the zoom.
        /// </summary>
        public void ShowRect(Rectangle rect)
        {
            this.CtrlBound = rect;
            if (this.CtrlBound != Rectangle.Empty)
            {
                double x = this.ctrlBound.X - (icImg.DrawingBoard.Width / icImg.DrawingBoard.ZoomFactor - this.ctrlBound.Width) / 2;
                if (x < 0) x = 0;
                double y = this.ctrlBound.Y - (icImg.DrawingBoard.Height / icImg.DrawingBoard.ZoomFactor - this.ctrlBound.Height) / 2;
                if (y < 0) y = 0;
                //最好结果是将识别区域图片置于光标测试区域的中心
                icImg.DrawingBoard.Origin = new Point(Convert.ToInt32(x), Convert.ToInt32(y));
            }
        }
    }
}
