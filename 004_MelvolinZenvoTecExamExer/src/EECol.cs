/*
 * Models one day column of an hour-selection grid: CreateCol fixes its index, width and height and
 * labels it with today's date shifted by the index. X, Y and Width place the column, and Paint
 * draws its header cell and left grid line, offset by the static UCSelHours row-head width and
 * header height read at paint time.
 */
using System;
using System.Drawing;

namespace Melvolin.ZenvoTec.ExamExer
{
    public class EECol
    {
        #region 変数定義
        /// <summary>
        /// 日付Key（月/日）
        /// </summary>
        public string ColKey ="";
        /// <summary>
        /// 日付キーの番号
        /// </summary>
        public int ColID;
        /// <summary>
        /// 日付Col列の幅
        /// </summary>
        private float m_ColWidth;
        /// <summary>
        /// 日付Col列の高さ
        /// </summary>
        private int m_ColHeight;
        #endregion

        #region 実装関数
        public void CreateCol(int colID, float colWidth, int colHeight)
        {
            this.ColID    = colID;
            m_ColWidth    = colWidth;
            m_ColHeight    = colHeight;
            // The label is taken from the clock when CreateCol runs, where index 0 is today and
            // index 2 is two days later, written as month/day such as 03/07; it is not recomputed
            // afterwards.
            ColKey = DateTime.Now.AddDays(ColID).ToString("MM/dd");
        }

        /// <summary>
        /// 開始Ｘ座標
        /// </summary>
        public float X
        {
            get
            {
                // Columns sit edge to edge with equal widths, measured from the end of the
                // row-head strip, so width 40 and ColID 3 give X = 120.
                return m_ColWidth * ColID;
            }
        }

        public float Y
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Col列の幅
        /// </summary>
        public float Width
        {
            get
            {
                return m_ColWidth;
            }
        }
        /// <summary>
        /// Col化エリアの表示情報
        /// </summary>
        public string DispInfo
        {
            get
            {
                return ColKey;
            }
        }

        public void Paint(Graphics g)
        {
            StringFormat styleColumn = new StringFormat();
            styleColumn.LineAlignment = StringAlignment.Center;
            styleColumn.Alignment     = StringAlignment.Center;

            SolidBrush styleBrush = new SolidBrush(UCSelHours.TitleTopColor);
            RectangleF rowArea    = new RectangleF(UCSelHours.RowHeadWidth + X, Y, Width, UCSelHours.DayAreaHeight);
            // The integer copy is one pixel wider, so truncating float coordinates leaves no gap
            // between neighbouring header fills.
            Rectangle rectArea    = new Rectangle((int)rowArea.X, (int)rowArea.Y, (int)rowArea.Width+1, (int)rowArea.Height);
            g.FillRectangle(styleBrush, rectArea);
            styleBrush            = new SolidBrush(Color.Black);
            g.DrawString(DispInfo, UCSelHours.CtrlFont, styleBrush, rowArea, styleColumn);
            // The vertical line runs from the header top down to the column height at the column's
            // left edge.
            g.DrawLine(new Pen(UCSelHours.LineColor), new Point((int)rowArea.X, (int)rowArea.Y), new Point((int)rowArea.X, m_ColHeight));
        }

        #endregion
    }
}
