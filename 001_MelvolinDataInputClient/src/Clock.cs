#region usings

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// All angles are in degrees, measured clockwise from 3 o'clock: 0 points right, 90 down, 180
    /// left and 270 up. Layout positions are recomputed from Width and Height only in
    /// GaugeControl_Resize.
    /// </summary>
    public class Clock : UserControl
    {
        #region Fields

        private IContainer components;
        private int numberOfSlashes = 12;
        private int radius = 115;
        private int distanceFromBorder = 10;
        private int slashWidth = 6;
        private int borderWidth = 5;
        private float shadeStartPoint=40;
        private float shadeStartY=0.1f;
        private float shadeEndY=0.8f;
        private Point center;
        private Font fontToUse;
        private Brush fontBrush;
        private Pen slashPen;
        private Color slashColor;
        private Color fontColor;
        private Color backColor;
        private Color backColorUpper;
        private Brush backBrush;
        private Brush backBrushUpper;
        private Brush shadeBrush;
        private Rectangle backColorEllipse;
        private Rectangle backColorEllipseUpper;
        private Rectangle needleEllipse;
        private int needleEllipseWidth = 5;
        private int numberWidth = 20;
        private int fontSize = 13;
        private int shadeTransparency = 100;
        private Color needleColor_Minute;
        private Color needleColor_Second;
        private Color needleColor_Hour;
        private Color needleColor_Center;
        private Brush needleBrush;
        private Color firstShadeColor;
        private int needleValue_Minute = 190;
        private float needleX_Minute;
        private float needleY_Minute;
        private float needleLength_Minute = 20;
        private float needleWidth_Minute = 3;
        private int needleValue_Second =115;
        private float needleX_Second;
        private float needleY_Second;
        private float needleLength_Second = 20;
        private float needleWidth_Second = 3;
        private int needleValue_Hour =352;
        private float needleX_Hour;
        private float needleY_Hour;
        private float needleLength_Hour = 20;
        private float needleWidth_Hour = 3;
        private Pen needlePen_Minute;
        private Pen needlePen_Second;
        private Pen needlePen_Hour;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public Clock()
        {
            //initial setup
            //--initial layout
            InitializeComponent();
            // Painting only in WM_PAINT with double buffering keeps the dial from flickering,
            // since every property change calls Invalidate.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // This must be set before BackColor becomes Transparent, because Control throws
            // ArgumentException for a transparent BackColor without it. The parent then shows
            // through the corners outside the dial.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            
            //--initial colors
            slashColor = Color.White;
            backColor = Color.FromArgb(87, 142, 194);
            backColorUpper = Color.FromArgb(51, 110, 166);
            needleColor_Minute = Color.White;
            needleColor_Hour = Color.White;
            needleColor_Second = Color.Moccasin;
            needleColor_Center = Color.White;
            fontColor = Color.White;
            firstShadeColor = Color.White;
            generatePensAndBrushes();

            //--initial size
            GaugeControl_Resize(this, null);
            Resize += GaugeControl_Resize;

            //--initial needle points
            calculateNeedlePoints();
            // This must come after generatePensAndBrushes, which builds slashPen with width 1.
            // Every later call to it does the same.
            slashPen.Width = 2f;

            //--start font
            fontToUse = new Font("Arial", 16, FontStyle.Bold, GraphicsUnit.Pixel);
        }

        #endregion

        #region Component

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion

        #region Methods

        private void setStandardNeedleLengths()
        {
            needleLength_Hour = Width / 6;
            needleLength_Minute = Width / 3.5f;
            needleLength_Second = Width / 4.5f;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Sets the color of the slashes on the gauge.
        /// </summary>
        public Color SlashColor
        {
            get { return slashColor; }
            set { slashColor = value;
            generatePensAndBrushes();
            Invalidate();
            }
        }

    

        /// <summary>
        /// The first color of the shade at the top.
        /// </summary>
        public Color FirstShadeColor
        {
            get { return firstShadeColor; }
            set { firstShadeColor = value;
            generatePensAndBrushes();
            Invalidate(); }
        }

        public Color NeedleColor_Center
        {
            get { return needleColor_Center; }
            set { needleColor_Center = value;
            generatePensAndBrushes();
            Invalidate();
            }
        }

        public Color NeedleColor_Minute
        {
            get { return needleColor_Minute; }
            set { needleColor_Minute = value;
            generatePensAndBrushes();
            Invalidate();
            }
        }

        /// <summary>
        /// The color of the needles.
        /// </summary>
        public Color NeedleColorCenter_Second
        {
            get { return needleColor_Second; }
            set { needleColor_Second = value;
            generatePensAndBrushes();
            Invalidate(); }
        }

        /// <summary>
        /// The color of the needles.
        /// </summary>
        public Color NeedleColorCenter_Hour
        {
            get { return needleColor_Hour; }
            set { needleColor_Hour = value;
            generatePensAndBrushes();
            Invalidate(); }
        }

        /// <summary>
        /// The color of the gauge.
        /// </summary>
        public Color BackColorLower
        {
            get { return backColor; }
            set { backColor = value;
            generatePensAndBrushes();
            Invalidate();
            }
        }

        /// <summary>
        /// The color of the gauge.
        /// </summary>
        public Color BackColorUpper
        {
            get { return backColorUpper; }
            set { backColorUpper = value; generatePensAndBrushes(); Invalidate(); }
        }

        /// <summary>
        /// The length of the slashes on the gauge.
        /// </summary>
        public Int32 SlashLength
        {
            get { return slashWidth; }
            set { slashWidth = value;
            Invalidate();
            }
        }

        /// <summary>
        /// The width of the slashes on the gauge.
        /// </summary>
        public float SlashWidth
        {
            get { return slashPen.Width; }
            set { slashPen.Width = value;
            Invalidate();
            }
        }

        /// <summary>
        /// The distance from the slashes to the text.
        /// </summary>
        public Int32 NumberPadding
        {
            // This is the distance from radius inward to the centre of each number, not a gap. At
            // Width 250, a radius of 105 and padding of 20 put the number centres 85 px from
            // center.
            get { return numberWidth; }
            set { numberWidth = value;
            Invalidate();
            }
        }

        /// <summary>
        /// The color of the text.
        /// </summary>
        public Color FontColor
        {
            get { return fontColor; }
            set { fontColor = value; generatePensAndBrushes(); Invalidate(); }
        }

        #endregion

        #region Events

        /// <summary>
        /// When the control paints itself.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            //set smoothing mode to anti-alias
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            //--draw gauge background
            fillBackGround(e.Graphics);

            //--draw the slashes
            drawSlashes(e.Graphics);

            //--draw the needles
            drawNeedles(e.Graphics);

            //--draw the numbers
            drawNumbers(e.Graphics);
        }

        /// <summary>
        /// The size of the text.
        /// </summary>
        public Int32 FontSize
        {
            get { return fontSize; }
            set { fontSize = value;
            // Setting FontSize also overwrites NumberPadding: a size of 13 gives 20, the default.
            // Set NumberPadding after FontSize to keep a custom value.
            numberWidth = value + 7;
            generatePensAndBrushes();
            Invalidate();
            }
        }

        /// <summary>
        /// The number of slashes on the control.
        /// </summary>
        public Int32 NumberOfSlashes
        {
            get { return numberOfSlashes; }
            set { numberOfSlashes = value; Invalidate(); }
        }

        /// <summary>
        /// The transparency of the top shade in 255(not opaque) and 0(invisible)
        /// </summary>
        public Int32 ShadeTransparency
        {
            get { return shadeTransparency; }
            // This is used as the alpha in Color.FromArgb when the brushes are rebuilt, so a value
            // outside 0–255 makes this setter throw ArgumentException.
            set { shadeTransparency = value; generatePensAndBrushes(); Invalidate(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Draws the slashes on the gauge.
        /// </summary>
        private void drawSlashes(Graphics graphics)
        {
            //we go around 360 degrees, and jump 360/numberOfSlashes degrees each time
            for (int i = 0; i < numberOfSlashes; i++)
            {
                //declarations
                float x1, y1;
                float x2 = 0, y2 = 0;

                //logic

                if (i != 0)
                {
                    // 360 / numberOfSlashes is integer division done before the cast. With 12
                    // slashes this gives 30° steps, so i = 3 is 90°, straight down, because screen
                    // Y grows downward. The loop never runs when numberOfSlashes is zero or less,
                    // so this never divides by zero.
                    float ang = (float)((360 / numberOfSlashes) * i * Math.PI) / 180;

                    x1 = (float)(center.X + radius * (Math.Cos(ang)));
                    y1 = (float)(center.Y + radius * (Math.Sin(ang)));
                    x2 = (float)(center.X + (radius - slashWidth) * (Math.Cos(ang)));
                    y2 = (float)(center.Y + (radius - slashWidth) * (Math.Sin(ang)));
                }
                else
                {
                    // Angle 0 needs no trig: the tick lies flat along +X from center.
                    x1 = center.X + radius;
                    y1 = center.Y;
                    x2 = center.X + (radius - slashWidth);
                    y2 = center.Y;
                }

                PointF p1 = new PointF(x1, y1);
                PointF p2 = new PointF(x2, y2);

                graphics.DrawLine(slashPen, p1.X, p1.Y, p2.X, p2.Y);
            }
        }

        /// <summary>
        /// Draws the numbers to the side of the slashes.
        /// </summary>
        private void drawNumbers(Graphics graphics)
        {
            //go around 360 for each numberOfSlashes values
            for (int i = 0; i < numberOfSlashes; i++)
            {
                //declarations
                float x1, y1;
                // Slash 0 sits at 3 o'clock because angle 0 points along +X, so it is labelled 3.
                // With 12 slashes, i = 9 gives 12 at the top, and i = 10 gives 13, which wraps to
                // 1.
                int numberPrinted = i + 3;
                if (numberPrinted > 12)
                    numberPrinted -= 12;

                //calculation
                if (i != 0)
                {
                    float ang = (float)((360 / numberOfSlashes) * i * Math.PI) / 180;

                    x1 = (float)(center.X + (radius - numberWidth) * (Math.Cos(ang)));
                    y1 = (float)(center.Y + (radius - numberWidth) * (Math.Sin(ang)));

                    //measure the string and do margins
                    x1 -= graphics.MeasureString("" + numberPrinted, fontToUse).Width / 2;
                    // DrawString places the text's top-left corner at the point, so half the
                    // measured size is taken off to centre the text on its spot.
                    y1 -= graphics.MeasureString("" + numberPrinted, fontToUse).Height / 2;
                }
                else
                {
                    x1 = center.X + (radius - numberWidth);

                    //margins
                    x1 -= graphics.MeasureString("" + numberPrinted, fontToUse).Width / 2;
                    // At angle 0 the number is centred vertically on center.Y.
                    y1 = center.Y - graphics.MeasureString("" + numberPrinted, fontToUse).Height / 2;
                }

                //actual drawing
                PointF p1 = new PointF(x1, y1);
                graphics.DrawString("" + numberPrinted, fontToUse, fontBrush, p1);
            }
        }

        /// <summary>
        /// draws the needles on the gauge.
        /// </summary>
        private void drawNeedles(Graphics graphics)
        {
            // The hub is filled first so the three hands draw over it. The hour hand is drawn last
            // and ends up on top where the hands cross.
            graphics.FillEllipse(needleBrush, needleEllipse);
            graphics.DrawLine(needlePen_Minute, center, new PointF(needleX_Minute, needleY_Minute));
            graphics.DrawLine(needlePen_Second, center, new PointF(needleX_Second, needleY_Second));
            graphics.DrawLine(needlePen_Hour, center, new PointF(needleX_Hour, needleY_Hour));
        }
        #endregion

        #region Logical-Gauge-Properties

        /// <summary>
        /// The width of the minute needle.
        /// </summary>
        [Browsable(true), Description("Where the needle is placed, must be between 0 and 360")]
        public float NeedleWidth_Minute
        {
            get { return needleWidth_Minute; }
            set { needleWidth_Minute = value; generatePensAndBrushes(); Invalidate(); }
        }

        /// <summary>
        /// The width of the second needle.
        /// </summary>
        [Browsable(true), Description("Where the needle is placed, must be between 0 and 360")]
        public float NeedleWidth_Second
        {
            get { return needleWidth_Second; }
            set { needleWidth_Second = value; generatePensAndBrushes(); Invalidate(); }
        }

        /// <summary>
        /// The width of the hour needle.
        /// </summary>
        [Browsable(true), Description("Where the needle is placed, must be between 0 and 360")]
        public float NeedleWidth_Hour
        {
            get { return needleWidth_Hour; }
            set { needleWidth_Hour = value; generatePensAndBrushes(); Invalidate(); }
        }

        /// <summary>
        /// The current needle value, must be between 0 and 360 degrees.
        /// </summary>
        [Browsable(true), Description("Where the needle is placed, must be between 0 and 360")]
        public Int32 Value_Minute
        {
            get { return needleValue_Minute; }
            set {
                
                    // There is no range check here. Any value works because cos and sin repeat
                    // every 360°, so 450 draws like 90.
                    needleValue_Minute = value;
                    calculateNeedlePoints();
                    Invalidate(); 
            }
        }

        /// <summary>
        /// The current needle value, must be between 0 and 360 degrees.
        /// </summary>
        [Browsable(true), Description("Where the needle is placed, must be between 0 and 360")]
        public Int32 Value_Second
        {
            get { return needleValue_Second; }
            set {
                
                    // As with Value_Minute, any integer is accepted.
                    needleValue_Second = value;
                    calculateNeedlePoints();
                    Invalidate(); 
            }
        }

        /// <summary>
        /// The current needle value, must be between 0 and 360 degrees.
        /// </summary>
        [Browsable(true), Description("Where the needle is placed, must be between 0 and 360")]
        public Int32 Value_Hour
        {
            get { return needleValue_Hour; }
            set {
                // Values outside 0–360 are ignored and the hand stays where it was. 0 and 360
                // point the same way.
                if (value >= 0 && value <= 360)
                {
                    needleValue_Hour = value;
                    calculateNeedlePoints();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The length between the center and the tip of the needle.
        /// </summary>
        [Browsable(true), Description("How long the needle is")]
        public float NeedleLength_Minute
        {
            get { return needleLength_Minute; }
            set
            {
                // The length is limited to half the width, the distance from center to the
                // control's side. Width/2 is integer division, so Width 251 allows up to 125.
                // Rejected values leave the length unchanged.
                if (value >= 0 && value <= Width/2)
                {
                    needleLength_Minute = value;
                    calculateNeedlePoints();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The length between the center and the tip of the needle.
        /// </summary>
        [Browsable(true), Description("How long the needle is")]
        public float NeedleLength_Second
        {
            get { return needleLength_Second; }
            set
            {
                if (value >= 0 && value <= Width / 2)
                {
                    needleLength_Second = value;
                    calculateNeedlePoints();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The length between the center and the tip of the needle.
        /// </summary>
        [Browsable(true), Description("How long the needle is")]
        public float NeedleLength_Hour
        {
            get { return needleLength_Hour; }
            set
            {
                // The hour hand accepts lengths up to the full Width, not half of it like the
                // other two hands.
                if (value >= 0 && value <= Width)
                {
                    needleLength_Hour = value;
                    calculateNeedlePoints();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Fills the background of the control.
        /// </summary>
        /// <param name="graphics">the graphics object.</param>
        private void fillBackGround(Graphics graphics)
        {
            graphics.FillEllipse(backBrush, backColorEllipse);
            graphics.FillEllipse(backBrushUpper, backColorEllipseUpper);
            // Drawn last so the shade lies over both fills. At 250 × 250: x = 40, y = 25, width
            // 170, height 250 × 0.68 = 170. The gradient runs from y = 25 to y = 200, so the
            // ellipse has faded almost fully by its bottom edge at y = 195.
            graphics.FillEllipse(shadeBrush, shadeStartPoint, Height*shadeStartY, Width - shadeStartPoint*2, Height*(shadeEndY-0.12f));
        }

        /// <summary>
        /// Calculates where we should place the needle.
        /// </summary>
        private void calculateNeedlePoints()
        {
            //radians = pii * something / 180, this turns the degree into a calculatable value
            //calculate for minutes

            var radians = (float)((needleValue_Minute * Math.PI) / 180);

            // The tip is center + length × (cos, sin). At center (125,125), length 20 and 270°,
            // the tip is (125, 105), straight up.
            needleX_Minute = (float)(center.X + needleLength_Minute * Math.Cos(radians));
            needleY_Minute = (float)(center.Y + needleLength_Minute * Math.Sin(radians));

			//calculate for seconds

            var radians2 = (float)((needleValue_Second * Math.PI) / 180);

            needleX_Second = (float)(center.X + needleLength_Second * Math.Cos(radians2));
            needleY_Second = (float)(center.Y + needleLength_Second * Math.Sin(radians2));

			//calculate for hours
            
            var radians3 = (float)((needleValue_Hour * Math.PI) / 180);

            needleX_Hour = (float)(center.X + needleLength_Hour * Math.Cos(radians3));
            needleY_Hour = (float)(center.Y + needleLength_Hour * Math.Sin(radians3));


        }

        /// <summary>
        /// When we resize the gauge, we set new starting points.
        /// </summary>
        private void GaugeControl_Resize(object sender, EventArgs e)
        {
            //needle points
            calculateNeedlePoints();

            //other points
            shadeStartPoint = this.Width / 6.25f;

            // Halving is integer division, so a control 251 wide gets center X 125.
            center = new Point(Width / 2, Height / 2);

            // Width 250 gives 250/2 - 20 = 105. With the default length of 6, ticks run from 105
            // to 99 px, inside the upper fill of radius 110. Only Width sets the radius; Height is
            // not used here.
            radius = Width / 2 - distanceFromBorder * 2;

            // This is a square of side 2 × needleEllipseWidth centred on the control: 10 × 10 at
            // the default of 5.
            needleEllipse = new Rectangle(Width / 2 - needleEllipseWidth, Height / 2 - needleEllipseWidth, needleEllipseWidth * 2, needleEllipseWidth * 2);

            backColorEllipse = new Rectangle(distanceFromBorder, distanceFromBorder, this.Width - distanceFromBorder * 2, this.Height - distanceFromBorder * 2);

            // This is inset by borderWidth from backColorEllipse, so the lower colour shows as a
            // ring borderWidth wide. At 250 × 250 the rectangles are (10,10,230,230) and
            // (15,15,220,220).
            backColorEllipseUpper = new Rectangle(distanceFromBorder + borderWidth, distanceFromBorder + borderWidth, this.Width - (distanceFromBorder + borderWidth) * 2, this.Height - (distanceFromBorder + borderWidth) * 2);

            generatePensAndBrushes();
        }

        /// <summary>
        /// Generates pens and brushes according to current width, color variables..
        /// </summary>
        private void generatePensAndBrushes()
        {
            //generate the pen for drawing the slashes
            slashPen = new Pen(slashColor);

            //generate the brush for backcolor
            backBrush = new SolidBrush(backColor);
            backBrushUpper = new SolidBrush(backColorUpper);

            //generate brush for font color
            fontBrush = new SolidBrush(fontColor);

            //generate the brush for the gradient

            //shade from top to bottom
            shadeBrush = new LinearGradientBrush(new PointF(Width / 2, Height * shadeStartY), new PointF(Width/2, Height * shadeEndY), Color.FromArgb(shadeTransparency, firstShadeColor), Color.Transparent);

            //generate other brushes and pens
            needleBrush = new SolidBrush(needleColor_Center);
            needlePen_Minute = new Pen(needleColor_Minute);
            needlePen_Minute.Width = needleWidth_Minute;
            needlePen_Second = new Pen(needleColor_Second);
            needlePen_Second.Width = needleWidth_Second;
            needlePen_Hour = new Pen(needleColor_Hour);
            needlePen_Hour.Width = needleWidth_Hour;

            // The size is in pixels because of GraphicsUnit.Pixel, so FontSize 13 means a 13 px em
            // height.
            fontToUse = new Font("Arial", fontSize, FontStyle.Bold, GraphicsUnit.Pixel);

        }
        #endregion
    }
}
