/*
 * A WinForms user control for marking time ranges on a grid of seven day columns by 24 rows, with
 * each row split into two halves. Load builds the column and row objects once from the panel size.
 * A mouse down on an empty cell starts a pending area, mouse moves stretch it vertically within
 * its column, and mouse up either drops it or commits it, merging it with touching areas in the
 * same column. Paint draws the grid, then the committed areas, then the pending one, then the
 * borders. GetInfo and SetInfo turn the committed areas into a string list and back, and both need
 * Load to have filled the columns and rows first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.ZenvoTec.ExamExer
{
    /// <summary>
    /// 时间选择控件
    /// </summary>
    public partial class UCSelHours : UserControl
    {
        // 显示天数
        private int m_ShowDays = 7;
        // 列宽度
        private float m_ColWidth;
        // 期望显示字段
        private List<EECol> m_Cols = new List<EECol>();
        /// <summary>
        /// Filled once in Load with RowCnt entries; Paint reads its last entry to place the bottom
        /// border.
        /// </summary>
        private List<EERow> m_Rows = new List<EERow>();
        // 当前选择区域
        private List<EESelArea> m_CurSelAreas = new List<EESelArea>();
        // 正在选区域
        private EESelArea m_NewArea;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UCSelHours()
        {
            InitializeComponent();

            // Fits the 15 px day header plus 24 rows of 22 px, which is 543 px, taller than the
            // 466 px designer size, so AutoScroll shows a vertical scrollbar.
            pnlMain.Height = Convert.ToInt32(RowCnt * RowHeight + DayAreaHeight);
        }

        /// <summary>
        /// 改变大小
        /// </summary>
        private void UCSelHours_Resize(object sender, EventArgs e)
        {
            pnlMain.Location = new System.Drawing.Point(0, 0);
            if (pnlMain.Height > Height)
            {
                // Keeps 18 px clear beside the panel while it is taller than the control and the
                // vertical scrollbar is shown.
                pnlMain.Width = Width - 18;
            }
            else
            {
                pnlMain.Width = Width;
            }
        }

        /// <summary>
        /// 加载页面
        /// </summary>
        private void UCSelHours_Load(object sender, EventArgs e)
        {
            // Spreads the width right of the 30 px row header evenly over the days; a 552 px panel
            // gives (552 - 30) / 7 ≈ 74.57 px per column. Columns and rows are built only here, so
            // later resizes do not change their sizes.
            m_ColWidth = Convert.ToSingle((pnlMain.Width - RowHeadWidth) * 1.0 / m_ShowDays);

            for (int i = 0; i < m_ShowDays; i++)
            {
                EECol col = new EECol();
                col.CreateCol(i, m_ColWidth, pnlMain.Height);
                m_Cols.Add(col);
            }

            for (int i = 0; i < RowCnt; i++)
            {
                EERow row = new EERow();
                row.CreateRow(i, RowHeight, pnlMain.Width);
                m_Rows.Add(row);
            }
        }
        /// <summary>
        /// 获取选择范围
        /// </summary>
        /// <returns></returns>
        public List<string> GetInfo()
        {
            List<string> infos = new List<string>();
            for (int i = 0; i < m_CurSelAreas.Count; i++)
            {
                // Each area appends its own strings to the shared list, in the order the areas
                // were committed.
                m_CurSelAreas[i].GetAreaInfo(infos);
            }
            return infos;
        }
        /// <summary>
        /// 还原数据
        /// </summary>
        /// <param name="infos"></param>
        public void SetInfo(List<string> infos)
        {
            EESelArea area = null;
            int colID = 0;
            // Reads the list in groups: a one-character entry sets the column id, and the entries
            // after it are taken in pairs whose first item must have four characters. The first
            // entry of any other length ends the group. Restored areas are added after the current
            // ones, not in place of them.
            for (int i = 0; i < infos.Count; i++)
            {
                if (infos[i].Length == 1)
                {
                    colID = Convert.ToInt32(infos[i]);
                    for (int j = i + 1; j < infos.Count; j += 2)
                    {
                        area = new EESelArea();
                        if (infos[j].Length == 4)
                        {
                            // Only areas that SetAreaInfo accepts against the current columns and
                            // rows are kept.
                            if (area.SetAreaInfo(m_Cols, m_Rows, colID, infos[j], infos[j + 1]))
                            {
                                m_CurSelAreas.Add(area);
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 重画界面
        /// </summary>
        private void pnlMain_Paint(object sender, PaintEventArgs e)
        {
            // 画字段
            foreach (EECol col in m_Cols)
            {
                // Drawing order sets the layering: the grid first, committed areas over it, and
                // the pending area last so it shows above them.
                col.Paint(e.Graphics);
            }
            foreach (EERow row in m_Rows)
            {
                row.Paint(e.Graphics);
            }

            foreach (EESelArea area in m_CurSelAreas)
            {
                area.Paint(e.Graphics);
            }
            // 正在划线的
            if (m_NewArea != null)
            {
                m_NewArea.Paint(e.Graphics);
            }

            // 补充最左面
            PainLeftTop(e.Graphics);
            // 补充顶
            e.Graphics.DrawLine(new System.Drawing.Pen(System.Drawing.Color.Black), new Point(0, DayAreaHeight + 1), new Point(pnlMain.Width, DayAreaHeight + 1));
            // 补充底
            int bottom = (int)(m_Rows[m_Rows.Count - 1].Y + RowHeight);
            // The right edge sits at Width - 1 so it falls inside the panel, and it runs down to
            // the bottom of the last row.
            e.Graphics.DrawLine(new System.Drawing.Pen(System.Drawing.Color.Black), new Point(pnlMain.Width - 1, 0), new Point(pnlMain.Width - 1, bottom));
            e.Graphics.DrawLine(new System.Drawing.Pen(System.Drawing.Color.Black), new Point(0, bottom), new Point(pnlMain.Width, bottom));
        }
        /// <summary>
        /// 移出区域
        /// </summary>
        private void pnlMain_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // MouseDown runs before the double click, so the area under the pointer is already
            // marked selected. Only the first area the user confirms is removed. Its rectangle is
            // grown by 2 px before invalidating so that its border is erased too.
            for (int i = 0; i < m_CurSelAreas.Count; i++)
            {
                if (m_CurSelAreas[i].IsSelected
                    && MessageBox.Show("是否删除当前区域？", "确认信息", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    EESelArea oldArea = m_CurSelAreas[i];
                    m_CurSelAreas.RemoveAt(i);
                    Rectangle r = new Rectangle(Convert.ToInt32(oldArea.MyRect.X), Convert.ToInt32(oldArea.MyRect.Y), Convert.ToInt32(oldArea.MyRect.Width), Convert.ToInt32(oldArea.MyRect.Height));
                    r.Inflate(2, 2);
                    pnlMain.Invalidate(r);
                    return;
                }
            }
        }


        private void pnlMain_MouseDown(object sender, MouseEventArgs e)
        {
            // 刷掉选择区域
            foreach (EESelArea area in m_CurSelAreas)
            {
                // Clears every earlier selection and repaints it, so at most one area ends up
                // selected.
                if (area.IsSelected)
                {
                    area.IsSelected = false;
                    Rectangle r = new Rectangle(Convert.ToInt32(area.MyRect.X), Convert.ToInt32(area.MyRect.Y), Convert.ToInt32(area.MyRect.Width), Convert.ToInt32(area.MyRect.Height));
                    pnlMain.Invalidate(r);
                }
            }

            for (int j = 0; j < m_CurSelAreas.Count; j++)
            {
                // Committed areas take priority: clicking inside one selects it and starts no new
                // area. Hit testing uses the raw panel point, while the cell lookup below uses a
                // point shifted left by the row header width.
                if (m_CurSelAreas[j].Hit(new System.Drawing.Point(e.X, e.Y)))
                {
                    EESelArea area = m_CurSelAreas[j];
                    area.IsSelected = true;
                    Rectangle r = new Rectangle(Convert.ToInt32(area.MyRect.X), Convert.ToInt32(area.MyRect.Y), Convert.ToInt32(area.MyRect.Width), Convert.ToInt32(area.MyRect.Height));
                    pnlMain.Invalidate(r);
                    return;
                }
            }

            System.Drawing.Point hitPoint = new System.Drawing.Point(e.X - RowHeadWidth, e.Y);

            int col = GetColIDByPoint(hitPoint);
            // 没有选择到周列表
            if (col < 0)
            {
                return;
            }
            int rowID = 0, scaleValue = 0;
            GetRowIDByPoint(hitPoint, ref rowID, ref scaleValue);
            if (rowID < 0)
            {
                return;
            }
            // 划线
            m_NewArea = new EESelArea();
            // The pending area starts as one half-row with start equal to end. Its column stays
            // fixed for the whole drag, because only the vertical position is read afterwards.
            m_NewArea.CreateArea(m_Cols, m_Rows, col, rowID, scaleValue, rowID, scaleValue);
        }

        /// <summary>
        /// 移动
        /// </summary>
        private void pnlMain_MouseMove(object sender, MouseEventArgs e)
        {
            // 不处于划线位置
            if (m_NewArea == null)
            {
                // Active only between a MouseDown that started an area and the next MouseUp.
                return;
            }
            ResizeNewArea(new System.Drawing.Point(e.X - RowHeadWidth, e.Y));
        }

        /// <summary>
        /// 改变区域范围
        /// </summary>
        private void ResizeNewArea(System.Drawing.Point hitPoint)
        {
            int rowID = 0, scaleValue = 0;
            GetRowIDByPoint(hitPoint, ref rowID, ref scaleValue);
            // A pointer outside every row leaves the last valid end in place.
            if (rowID < 0)
            {
                return;
            }
            // 位置发生变化
            if (m_NewArea.EndRow != rowID || m_NewArea.EndRowPos != scaleValue)
            {
                // Asked before EndRow and EndRowPos are overwritten, so the area still holds its
                // old end while the changed region is worked out.
                RectangleF r1 = m_NewArea.GetChangeArea(rowID, scaleValue);
                m_NewArea.EndRow = rowID;
                m_NewArea.EndRowPos = scaleValue;
                m_NewArea.ComputeSize();

                Rectangle r = new Rectangle(Convert.ToInt32(r1.X), Convert.ToInt32(r1.Y), Convert.ToInt32(r1.Width), Convert.ToInt32(r1.Height));
                // Grown by 2 px so the edges of the old and new outlines are repainted as well.
                r.Inflate(2, 2);
                pnlMain.Invalidate(r);
            }
        }

        /// <summary>
        /// 抬起鼠标
        /// </summary>
        private void pnlMain_MouseUp(object sender, MouseEventArgs e)
        {
            // 不处于划线位置
            if (m_NewArea == null)
            {
                return;
            }
            ResizeNewArea(new System.Drawing.Point(e.X - RowHeadWidth, e.Y));

            // An area shorter than one row is dropped. Its rectangle is invalidated, and because
            // m_NewArea is cleared below, the next paint no longer draws it.
            if (m_NewArea.MyRect.Height < RowHeight)
            {
                Rectangle r = new Rectangle(Convert.ToInt32(m_NewArea.MyRect.X), Convert.ToInt32(m_NewArea.MyRect.Y), Convert.ToInt32(m_NewArea.MyRect.Width), Convert.ToInt32(m_NewArea.MyRect.Height));
                pnlMain.Invalidate(r);
            }
            else
            {
                // An area overlapping one in the same column is folded into that one instead of
                // being added.
                if (!MergeArea(m_NewArea))
                {
                    m_CurSelAreas.Add(m_NewArea);
                }
            }

            m_NewArea = null;
        }

        /// <summary>
        /// 合并区域
        /// </summary>
        /// <param name="newArea"></param>
        private bool MergeArea(EESelArea newArea)
        {
            bool result = false;
            // Returns true if any existing area absorbed the new one, in which case the caller
            // does not add it.
            for (int i = 0; i < m_CurSelAreas.Count; i++)
            {
                EESelArea area = m_CurSelAreas[i];
                // 相同周，并且有重合区域，则合并
                if (area.ColID == newArea.ColID)
                {
                    RectangleF r = area.MyRect;
                    // Growing the existing rectangle by 3 px up and down lets areas that only
                    // touch, or sit a few pixels apart, still merge.
                    r.Inflate(0, 3);
                    r.Intersect(newArea.MyRect);
                    if (!r.IsEmpty)
                    {
                        // Positions are encoded as row * 10 + half, so row 5 lower half is 51.
                        // Taking the extremes over both starts and both ends also covers areas
                        // dragged upward, whose start lies below their end. For example, existing
                        // 20..51 and new 41..80 give 20..80, which decodes to StartRow 2, pos 0,
                        // EndRow 8, pos 0.
                        int minX = Math.Min(MinPos(area.StartRow, area.StartRowPos, newArea.StartRow, newArea.StartRowPos),
                                            MinPos(area.EndRow, area.EndRowPos, newArea.EndRow, newArea.EndRowPos));
                        int maxX = Math.Max(MaxPos(area.StartRow, area.StartRowPos, newArea.StartRow, newArea.StartRowPos),
                                            MaxPos(area.EndRow, area.EndRowPos, newArea.EndRow, newArea.EndRowPos));

                        area.StartRow = minX / 10;
                        area.StartRowPos = minX % 10;

                        area.EndRow = maxX / 10;
                        area.EndRowPos = maxX % 10;
                        area.ComputeSize();

                        // When newArea is an earlier list entry, it has just been absorbed into
                        // this one, so it is removed and i is moved back to keep the indices
                        // aligned. The pending area is never in the list, so it is skipped here.
                        if (newArea != m_NewArea)
                        {
                            m_CurSelAreas.Remove(newArea);
                            i--;
                        }
                        // Later areas in the same column are compared against the grown area, so a
                        // chain of touching areas collapses into the last one matched.
                        newArea = area; // 这样可能会有新的交叉区域

                        result = true;
                    }
                }
            }

            return result;
        }

        private int MinPos(int row1, int pos1, int row2, int pos2)
        {
            // The factor 10 keeps the half digit apart from the row number; this holds while
            // positions stay below 10, and ScaleCount is 2.
            int value1 = row1 * 10 + pos1;
            int value2 = row2 * 10 + pos2;
            return Math.Min(value1, value2);
        }

        private int MaxPos(int row1, int pos1, int row2, int pos2)
        {
            int value1 = row1 * 10 + pos1;
            int value2 = row2 * 10 + pos2;
            return Math.Max(value1, value2);
        }


        /// <summary>
        /// 根据x座标获取选择字段
        /// </summary>
        private int GetColIDByPoint(System.Drawing.Point p)
        {
            foreach (EECol col in m_Cols)
            {
                // The bounds are strict, so a point exactly on a column edge gives -1. Callers
                // pass a point already shifted left by RowHeadWidth.
                if (col.X < p.X && col.X + m_ColWidth > p.X)
                {
                    return col.ColID;
                }
            }

            return -1;
        }

        /// <summary>
        /// 根据y座标获取选择行数
        /// </summary>
        private void GetRowIDByPoint(System.Drawing.Point p, ref int rowId, ref int scaleValue)
        {
            // These defaults mean no row when no row strictly contains y, including a point
            // exactly on a row edge.
            rowId = -1;
            scaleValue = 0;
            foreach (EERow row in m_Rows)
            {
                if (row.Y < p.Y && row.Y + RowHeight > p.Y)
                {
                    rowId = row.RowID;
                    // Splits the row at its middle: with RowHeight 22 and ScaleCount 2, an offset
                    // of 12 px gives 24 > 22, the lower half (1), while 11 px gives 22, the upper
                    // half (0).
                    if ((p.Y - row.Y) * ScaleCount > RowHeight)
                    {
                        scaleValue = 1;
                    }
                    else
                    {
                        scaleValue = 0;
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// 补充区域
        /// </summary>
        private void PainLeftTop(Graphics g)
        {
            // Painted after the grid and areas, so the corner above the row header ends up as a
            // plain 30 by 16 px block of TitleLeftColor.
            SolidBrush myBrush = new SolidBrush(TitleLeftColor);
            Rectangle r = new Rectangle(0, 0, RowHeadWidth, DayAreaHeight + 1);
            g.FillRectangle(myBrush, r);
        }
    }
}
