/*
 * Represents one selected time span inside a single day column, stored as a start and end row plus
 * a slot position within each row, where the end position names the last occupied slot. CreateArea
 * takes these grid coordinates directly, while SetAreaInfo parses hour-minute strings; both keep
 * the shared column and row lists and call ComputeSize, which turns the coordinates into MyRect
 * for Paint and Hit. GetAreaInfo converts back to a column index and two four-digit times.
 * ComputeSize and GetChangeArea index the stored lists, so ColID and the row values must be valid
 * indices there.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Melvolin.ZenvoTec.ExamExer
{
    public class EESelArea
    {
        /// <summary>
        /// 列Id
        /// </summary>
        public int ColID;
        /// <summary>
        /// 開始行
        /// </summary>
        public int StartRow;
        /// <summary>
        /// 開始行内の位置
        /// </summary>
        public int StartRowPos;
        /// <summary>
        /// 終了行
        /// </summary>
        public int EndRow;
        /// <summary>
        /// 終了行内の位置
        /// </summary>
        public int EndRowPos;
        /// <summary>
        /// 選択状態
        /// </summary>
        public bool IsSelected;
        /// <summary>
        /// 矩形エリア
        /// </summary>
        public RectangleF MyRect;//矩形エリア

        private List<EECol> m_Cols = new List<EECol>();
        private List<EERow> m_Rows = new List<EERow>();

        /// <summary>
        /// Inset of one pixel on each side of the column, which narrows the rectangle by two pixels
        /// in total.
        /// </summary>
        private int m_Off = 1;

        public void CreateArea(List<EECol> cols, List<EERow> rows, int colid, int startRow, int startRowPos, int endRow, int endRowPos)
        {
            m_Cols          = cols;
            m_Rows          = rows;
            this.ColID      = colid;
            this.StartRow   = startRow;
            this.StartRowPos = startRowPos;
            this.EndRow     = endRow;
            this.EndRowPos  = endRowPos;
            ComputeSize();
        }

        public bool SetAreaInfo(List<EECol> cols, List<EERow> rows, int colid, string startTime, string endTime)
        {
            try
            {
                // ConvertTime writes straight into the fields, so if the end string fails to
                // parse, the start fields already hold the new values when false is returned.
                ConvertTime(startTime, out StartRow, out StartRowPos);
                ConvertTime(endTime, out EndRow, out EndRowPos);
                // The end time is turned into the last occupied slot: "1030" gives position 1,
                // which becomes position 0 of the same row, while "1100" gives position 0, so the
                // row steps back one hour and takes position 1; stepping back from row 0 wraps to
                // row 23.
                if (EndRowPos == 1)
                {
                    EndRowPos = 0;
                }
                else
                {
                    EndRow--;
                    if (EndRow < 0) EndRow = 23;
                    EndRowPos = 1;
                }
                m_Cols = cols;
                m_Rows = rows;
                ColID = colid;
                ComputeSize();
                return true;
            }catch
            {
                return false;
            }
        }

        public void GetAreaInfo(List<string> infos)
        {
            infos.Add(ColID.ToString());
            // The start hour adds 6 to the row index and wraps past 23, so row 20 gives hour 02.
            int hour = StartRow + 6;
            int min  = StartRowPos * 60 / UCSelHours.ScaleCount;
            if (hour > 23) hour -= 24;
            infos.Add(hour.ToString("00") + min.ToString("00"));
            hour = EndRow + 6;
            // One slot is added to report where the last slot ends; with ScaleCount 2, EndRow 4
            // and position 1 give 60 minutes, which rolls over to minute 0 of hour 11, written
            // "1100".
            min  = (EndRowPos + 1) *  60 / UCSelHours.ScaleCount;
            if (min == 60)
            {
                min = 0;
                hour++;
            }
            if (hour > 23) hour -= 24;
            infos.Add(hour.ToString("00") + min.ToString("00"));
        }

        private void ConvertTime(string time,out int row, out int pos)
        {
            // The first two characters are read as the hour and shifted by FirstRowInfo, wrapping
            // negatives: with FirstRowInfo 6, "0230" gives -4 + 24 = row 20. Short or non-numeric
            // strings throw, which SetAreaInfo turns into false.
            row = Convert.ToInt32( time.Substring( 0, 2 ) ) - UCSelHours.FirstRowInfo ;
            if( row < 0 )
            {
                row = row + 24 ;
            }
            // Any time not ending in "00" counts as the second position, so this parser yields
            // only positions 0 and 1.
            if( time.EndsWith("00"))
            {
                pos = 0;
            }
            else
            {
                pos = 1;
            }
        }

        public void Paint(Graphics g)
        {
            // Selected and unselected areas differ only in fill colour; each brush is disposed
            // after the fill.
            if (IsSelected)
            {
                SolidBrush styleBrush = new SolidBrush(UCSelHours.AreaSelColor);
                g.FillRectangle(styleBrush, MyRect);
                styleBrush.Dispose();
            }
            else
            {
                SolidBrush styleBrush = new SolidBrush(UCSelHours.AreaColor);
                g.FillRectangle(styleBrush, MyRect);
                styleBrush.Dispose();
            }
        }

        /// <summary>
        /// Returns the rectangle the area would have with a new start slot and the current end,
        /// leaving MyRect unchanged.
        /// </summary>
        public RectangleF GetChangeArea(int newRow, int newPos)
        {
            EECol col = m_Cols[this.ColID];
            float startY = m_Rows[newRow].Y + newPos * m_Rows[newPos].Height / UCSelHours.ScaleCount;
            float endY   = m_Rows[this.EndRow].Y + this.EndRowPos * m_Rows[this.EndRow].Height / UCSelHours.ScaleCount;

            return new RectangleF(UCSelHours.RowHeadWidth + col.X + m_Off, Math.Min(startY, endY), col.Width - m_Off * 2, Math.Abs(endY - startY) + UCSelHours.RowHeight / UCSelHours.ScaleCount);
        }

        /// <summary>
        /// 矩形エリアの再計算
        /// </summary>
        public void ComputeSize()
        {
            EECol col = m_Cols[this.ColID];
            // Each edge lies at its row's top plus a fraction of the row height: height 20,
            // ScaleCount 2, header 30, row 2 and position 1 give 20 * 2 + 30 + 10 = 80.
            float startY = m_Rows[this.StartRow].Y + this.StartRowPos * m_Rows[this.StartRow].Height / UCSelHours.ScaleCount;
            float endY = m_Rows[this.EndRow].Y + this.EndRowPos * m_Rows[this.EndRow].Height / UCSelHours.ScaleCount;
            // Min and Abs let the start lie below the end, and one slot height is added because
            // the end coordinates mark the top of the last included slot.
            MyRect = new RectangleF(UCSelHours.RowHeadWidth + col.X + m_Off, Math.Min(startY, endY), col.Width - m_Off * 2, Math.Abs(endY - startY) + UCSelHours.RowHeight / UCSelHours.ScaleCount);
        }
        /// <summary>
        /// エリアのヒット値取得
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool Hit(Point p)
        {
            if (MyRect.Contains(p))
            {
                return true;
            }
            return false;
        }
    }
}
