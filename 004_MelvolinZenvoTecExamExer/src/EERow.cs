/*
 * Models one hour row of the same grid: CreateRow stores its index, its height and the width its
 * grid line spans, and derives a two-digit hour label from the shared first-hour setting. Y places
 * the row below the date header area. Paint draws the left heading cell with its label, a short
 * tick at mid-row and the horizontal grid line at the row's top.
 */
using System;
using System.Drawing;

namespace Melvolin.ZenvoTec.ExamExer
{
    public class EERow
    {
        #region 変数定義
        /// <summary>
        /// 行キー（数値文字）
        /// </summary>
        public string RowKey = "";
        /// <summary>
        /// 行番号
        /// </summary>
        public int RowID;
        /// <summary>
        /// 行の高さ
        /// </summary>
        private float m_RowHeight;
        /// <summary>
        /// 行の幅
        /// </summary>
        private int m_RowWidth;
        #endregion

        #region 実装関数
        public void CreateRow(int rowID, float rowHeight, int rowWidth)
        {
            this.RowID    = rowID;
            m_RowHeight    = rowHeight;
            m_RowWidth = rowWidth;
            // Hours wrap past midnight: with FirstRowInfo 6, RowID 20 gives (6 + 20) % 24 = 2,
            // shown as "02".
            RowKey = Convert.ToString((UCSelHours.FirstRowInfo + RowID) % 24).PadLeft(2,'0');
        }

        public float X
        {
            get
            {
                return 0;
            }
        }

        public float Y
        {
            get
            {
                // Rows start below the date header, so height 20, RowID 3 and header height 30
                // give Y = 90.
                return m_RowHeight * RowID + UCSelHours.DayAreaHeight;
            }
        }

        /// <summary>
        /// Rowの高さ
        /// </summary>
        public float Height
        {
            get
            {
                return m_RowHeight;
            }
        }

        public string DispInfo
        {
            get
            {
                return RowKey;
            }
        }


        public void Paint(Graphics g)
        {
            SolidBrush styleBrush = new SolidBrush(UCSelHours.TitleLeftColor);
            RectangleF rowArea = new RectangleF(0, UCSelHours.RowHeight * RowID + UCSelHours.DayAreaHeight, UCSelHours.RowHeadWidth, UCSelHours.RowHeight);
            Rectangle rectArea = new Rectangle((int)rowArea.X, (int)rowArea.Y, (int)rowArea.Width, (int)rowArea.Height);
            g.FillRectangle(styleBrush, rectArea);

            // The tick is ScaleWidth long, ends at the right edge of the row-head strip and sits
            // at the vertical middle of the row.
            Point p1 = new Point(UCSelHours.RowHeadWidth - UCSelHours.ScaleWidth, Convert.ToInt32(UCSelHours.RowHeight * RowID + UCSelHours.RowHeight / 2 + UCSelHours.DayAreaHeight));
            Point p2 = new Point(UCSelHours.RowHeadWidth, Convert.ToInt32(UCSelHours.RowHeight * RowID + UCSelHours.RowHeight / 2 + UCSelHours.DayAreaHeight));
            g.DrawLine(new Pen(Color.Black), p1, p2);

            styleBrush = new SolidBrush(Color.Black);
            // The label is drawn 8 pixels in from the left edge and 2 pixels below the row top.
            g.DrawString(DispInfo, UCSelHours.CtrlFont, styleBrush, rowArea.X + 8, rowArea.Y + 2);

            // The grid line starts at x = 10, not 0, and runs to the row width passed to
            // CreateRow.
            p1 = new Point(10, Convert.ToInt32(UCSelHours.RowHeight * RowID + UCSelHours.DayAreaHeight));
            p2 = new Point(m_RowWidth, Convert.ToInt32(UCSelHours.RowHeight * RowID + UCSelHours.DayAreaHeight));

            g.DrawLine(new Pen(UCSelHours.LineColor), p1, p2);
        }
        #endregion
    }
}
