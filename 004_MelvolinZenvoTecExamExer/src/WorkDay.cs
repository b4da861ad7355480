/*
 * WorkDay models one cell of a seven-column calendar grid and derives the cell's position from
 * DayId. CreateDay must run first: it stores the size, date, enabled flag and work strings, and
 * caches MyRectF. Paint draws borders, the day number and a marker band from that state, using
 * colors and fonts from static UCWorkCalendar members. Hit tests against the cached rectangle, and
 * Selected outlines the cell.
 */
using System.Collections.Generic;
using System.Drawing;


namespace Melvolin.ZenvoTec.ExamExer
{
    public class WorkDay
    {
        public int DayId;
        private float m_Width;
        private float m_Height;

        public float X
        {
            // Column is DayId % 7, so DayId 9 with width 40 lands in column 2 at X 80.
            get { return m_Width * System.Convert.ToSingle(this.DayId % 7); }
        }

        public float Y
        {
            // Row is DayId / 7 in integer division, so DayId 9 is row 1, shifted down by the title
            // height.
            get { return m_Height * System.Convert.ToSingle(this.DayId / 7) + UCWorkCalendar.HeightTitleTop; }
        }

        public bool IsEnable = true;
            
        public System.DateTime Date = new System.DateTime();
        public List<string> WorkInfo = new List<string>();

        private Color m_BgdColor = Color.White;

        public RectangleF MyRectF;

        public void CreateDay(int dayId, float width, float height, bool isEnable, System.DateTime date, List<string> timePieces)
        {
            this.DayId = dayId;

            this.IsEnable = isEnable;
            this.Date = date;
            // Clearing first keeps a reused cell from holding earlier strings; a null list leaves
            // it empty.
            this.WorkInfo.Clear();
            if (timePieces != null)
            {
                this.WorkInfo.AddRange(timePieces);
            }          

            this.m_Width = width;
            this.m_Height = height;

            // The hit rectangle is fixed here, so a later DayId change without CreateDay leaves
            // Hit testing the old position.
            this.MyRectF = new RectangleF(X, Y, m_Width, m_Height);

      

        }

        public void Paint(System.Drawing.Graphics g)
        {
            RectangleF r = new RectangleF(X, Y, m_Width, m_Height);
           
         
         
            //绘制边框先
            Pen pen = new Pen(UCWorkCalendar.ColorDayLine);
            // Each cell draws only its right and bottom edges, so neighbouring cells share a
            // single line.
            g.DrawLine(pen, new Point((int)(X + m_Width), (int)Y), new Point((int)(X + m_Width), (int)(Y + m_Height)));
            g.DrawLine(pen, new Point((int)X, (int)(Y + m_Height)), new Point((int)(X + m_Width), (int)(Y + m_Height)));
            if (this.IsEnable)
            {
                //日期
                string xtext = this.Date.ToString("dd").TrimStart('0');
                // "dd" always yields two digits from 01 to 31, so trimming turns "05" into "5" and
                // never empties the text.
                g.DrawString(xtext, UCWorkCalendar.FontDay, new SolidBrush(UCWorkCalendar.ColorDayFont), new Point((int)(X + 5), (int)(Y + 5)));


            }

            if (WorkInfo.Count != 0)
            {          
                // With height 60 the band starts 30 px down and is 22 px tall, inset 5 px on each
                // side.
                Rectangle rhavehour = new Rectangle(System.Convert.ToInt32(X + 5), System.Convert.ToInt32(Y + m_Height / 2), System.Convert.ToInt32(m_Width - 10), System.Convert.ToInt32((m_Height / 3) + 2));
            
                g.FillRectangle(new SolidBrush(UCWorkCalendar.ColorHaveHoursBgd),rhavehour);   
                  
              
                
                //时间安排
                RectangleF rt = new RectangleF(rhavehour.X,rhavehour.Y+1,rhavehour.Width,rhavehour.Height);

                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                // The label is constant, so only whether WorkInfo has entries affects the drawing.
                g.DrawString("详细内容", UCWorkCalendar.FontHaveHours, new SolidBrush(UCWorkCalendar.ColorHaveHoursFont),rt,format); 
            }

            
        }
        /// <summary>
        /// 点中时调用
        /// </summary>
        public bool Hit(Point p)
        {
            if(this.MyRectF.Contains(p))
            {
                return true;
               
            }

            return false;
        }

        /// <summary>
        /// 选中时绘制边框
        /// </summary>
        public void Selected(Graphics g,Color lineColor)
        {
            if (g == null)
                return;
           

          
            // Coordinates are truncated to int, and the 2 px pen is centred on the cell edge.
            Rectangle r = new Rectangle((int)X, (int)Y, (int)m_Width, (int)m_Height);

            Pen pen = new Pen(lineColor,2f);
            g.DrawRectangle(pen,r);
        }
    }
}
