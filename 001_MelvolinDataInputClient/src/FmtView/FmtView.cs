/*
 * Lays out and paints form items on an LPItemInputView board from comma-separated layout strings.
 * SingleItem pairs one title with one entry control, LabelItem draws only a title, and GroupItem
 * arranges titled cells in a row/column grid where each cell may have an entry. LoadLayout parses
 * the position and item data. For SingleItem and GroupItem it also creates entries through
 * CreateItemViewByKey and adds them to the board's Controls and to m_Items. It then calls
 * ComputerSize to size the item and place its entries, and Paint later draws titles and frames
 * offset by X and Y.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Text;

namespace Melvolin.DataInput.Client.FmtView
{
    #region 单项
    /// <summary>
    /// Holds one FormItem and its entry control: ShowMode 0 puts the entry right of the title, and
    /// any other mode puts it below.
    /// </summary>
    public class SingleItem : FormItemBase
    {
        /// <summary>
        /// Row and col are ignored and the item simply replaces the current one; no entry control
        /// is created here, only in LoadLayout.
        /// </summary>
        public override bool AddItem(FormItem item, int row, int col)
        {
            m_MyItem = item; return true;
        }

        private FormItem m_MyItem;
        private AbstractItemView m_MyEntry;

        /// <summary>
        /// The old brush is disposed before a new one is made; assigning the same colour keeps the
        /// existing brush.
        /// </summary>
        public Color FontColor
        {
            get { return m_TitleBrush.Color; }
            set
            {
                if (m_TitleBrush.Color == value) { return; }
                m_TitleBrush.Dispose();
                m_TitleBrush = new SolidBrush(value);
            }
        }
        private SolidBrush m_TitleBrush = new SolidBrush(Color.Black);
        /// <summary>
        /// A different size builds a new MS Gothic font at that point size; an equal size keeps the
        /// current font.
        /// </summary>
        public float FontSize
        {
            get { return m_TitleFont.Size; }
            set
            {
                if (m_TitleFont.Size == value) { return; }
                m_TitleFont = new Font("MS Gothic", value, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            }
        }
        /// <summary>
        /// Starts as the shared EntryFont, so FontSize reports that font's size until another size
        /// is set.
        /// </summary>
        private Font m_TitleFont = EntryFont;

        public SingleItem(LPItemInputView board)
        {
            m_Board = board;
        }

        /// <summary>
        /// The entry control is taken off the board first, so it does not stay visible after the
        /// item is cleared.
        /// </summary>
        public override void Clear()
        {
            m_Board.Controls.Remove(m_MyEntry);
            base.Clear();

        }

        /// <summary>
        /// Row and col are ignored; a new font is always built, while the brush is replaced only
        /// when the colour differs.
        /// </summary>
        public override void SetTitleFont(float fontSize, Color fontColor, int row, int col)
        {
            if (m_TitleBrush.Color != fontColor) { m_TitleBrush = new SolidBrush(fontColor); }
            m_TitleFont = new Font("MS Gothic", fontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        }

        /// <summary>
        /// Needs m_MyEntry to be set, which LoadLayout does. Example in mode 0: a title of 40x14
        /// and an entry height of 20 give Width = ITEM1_WIDTH + 42 and Height = 22, and the entry
        /// goes to X + 41, Y + 1.
        /// </summary>
        public override bool ComputerSize()
        {
            if (m_Board == null) { return false; }
            // The Graphics object is used only to measure text and is disposed before returning.
            Graphics g = m_Board.CreateGraphics();
            // Truncate drops fractions, so a measured 40.7 by 14.3 becomes 40 by 14.
            Size titleSize = Size.Truncate(g.MeasureString(m_MyItem.Title, m_TitleFont));
            if (ShowMode == 0)
            {
                Width = ITEM1_WIDTH + titleSize.Width + 2;
                Height = Math.Max(titleSize.Height, m_MyEntry.Height) + 2;
                m_MyEntry.Location = new Point(X + titleSize.Width + 1, Y + (Height - m_MyEntry.Height) / 2);
            }
            else
            {
                Width = Math.Max(ITEM1_WIDTH + 2, titleSize.Width + 2);
                Height = titleSize.Height + 2 + m_MyEntry.Height;
                m_MyEntry.Location = new Point(X + 1, Y + titleSize.Height + 1);
            }
            g.Dispose();
            return true;
        }

        public override void Paint(Graphics g)
        {
            g.DrawString(m_MyItem.Title, m_TitleFont, m_TitleBrush, X + 1, Y + 1);
            Pen aPen;
            // A missing item key is marked with a red frame, and a keyed item gets a gray one.
            if (m_MyItem.ItemKey == "")
            { aPen = new Pen(Color.Red, 1); }
            else
            { aPen = new Pen(Color.Gray, 1); }
            // Width - 1 and Height - 1 keep the one-pixel outline inside the item's Width by
            // Height area.
            g.DrawRectangle(aPen, X, Y, Width - 1, Height - 1);
            aPen.Dispose();
        }

        /// <summary>
        /// Expects seven fields: X (its first two characters skipped), Y, ShowMode, title, item
        /// key, colour name and font size. An empty colour or size falls back to black or
        /// FONT_SIZE, and any parse error or missing field returns false.
        /// </summary>
        public override bool LoadLayout(string layout)
        {
            try
            {
                string[] parts = layout.Split(new char[] { ',' });
                X = Convert.ToInt32(parts[0].Substring(2));
                // Layout Y values are relative and are shifted down by START_Y.
                Y = Convert.ToInt32(parts[1]) + START_Y;
                this.ShowMode = Convert.ToInt32(parts[2]);
                m_MyItem = new FormItem();
                m_MyItem.Title = parts[3];
                m_MyItem.ItemKey = parts[4];
                Color fontColor = Color.Black;
                if (parts[5] != "") { fontColor = Color.FromName(parts[5]); }
                this.FontColor = fontColor;
                float fontSize = FONT_SIZE;
                if (parts[6] != "") { fontSize = Convert.ToSingle(parts[6]); }
                this.FontSize = fontSize;
                m_MyEntry = CreateItemViewByKey(m_MyItem.ItemKey);
                // When no entry view exists for the key, loading fails and nothing is added to the
                // board.
                if (m_MyEntry == null) { return false; }
                m_MyEntry.Tag = m_MyItem.ItemKey;
                m_MyEntry.Font = EntryFont;
                // The index is the board's ItemViews count at this moment, so entries are numbered
                // in load order.
                m_MyEntry.ItemIndex = m_Board.ItemViews.Count;
                m_Board.Controls.Add(m_MyEntry);
                m_Items.Add(m_MyEntry);
                return ComputerSize();
            }
            catch { }
            return false;
        }
    }
    #endregion

    #region 标签项
    /// <summary>
    /// Draws a title only, with no entry control and no frame.
    /// </summary>
    public class LabelItem : FormItemBase
    {
        public override bool AddItem(FormItem item, int row, int col)
        {
            m_MyItem = item; return true;
        }

        private FormItem m_MyItem;

        public Color FontColor
        {
            get { return m_TitleBrush.Color; }
            set
            {
                if (m_TitleBrush.Color == value) { return; }
                m_TitleBrush.Dispose();
                m_TitleBrush = new SolidBrush(value);
            }
        }
        private SolidBrush m_TitleBrush = new SolidBrush(Color.Black);
        public float FontSize
        {
            get { return m_TitleFont.Size; }
            set
            {
                if (m_TitleFont.Size == value) { return; }
                m_TitleFont = new Font("MS Gothic", value, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            }
        }
        private Font m_TitleFont = EntryFont;

        public LabelItem(LPItemInputView board)
        {
            m_Board = board;
        }

        public override void SetTitleFont(float fontSize, Color fontColor, int row, int col)
        {
            if (m_TitleBrush.Color != fontColor) { m_TitleBrush = new SolidBrush(fontColor); }
            m_TitleFont = new Font("MS Gothic", fontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
        }

        /// <summary>
        /// The size is the measured title plus one pixel of margin on each side.
        /// </summary>
        public override bool ComputerSize()
        {
            if (m_Board == null) { return false; }
            Graphics g = m_Board.CreateGraphics();
            Size titleSize = Size.Truncate(g.MeasureString(m_MyItem.Title, m_TitleFont));
            Width = titleSize.Width + 2;
            Height = titleSize.Height + 2;
            g.Dispose();
            return true;
        }

        public override void Paint(Graphics g)
        {
            g.DrawString(m_MyItem.Title, m_TitleFont, m_TitleBrush, X + 1, Y + 1);
        }

        /// <summary>
        /// Expects five fields: X (first two characters skipped), Y, title, colour name and font
        /// size, with the same empty-field defaults as SingleItem.
        /// </summary>
        public override bool LoadLayout(string layout)
        {
            try
            {
                string[] parts = layout.Split(new char[] { ',' });
                X = Convert.ToInt32(parts[0].Substring(2));
                Y = Convert.ToInt32(parts[1]) + START_Y;
                m_MyItem = new FormItem();
                m_MyItem.Title = parts[2];
                Color fontColor = Color.Black;
                if (parts[3] != "") { fontColor = Color.FromName(parts[3]); }
                this.FontColor = fontColor;
                float fontSize = FONT_SIZE;
                if (parts[4] != "") { fontSize = Convert.ToSingle(parts[4]); }
                this.FontSize = fontSize;
                return ComputerSize();
            }
            catch { }
            return false;
        }
    }
    #endregion

    #region 编排项
    /// <summary>
    /// Lays out titled cells in a grid; every cell is indexed by column and by row so sizes can be
    /// equalised along both directions.
    /// </summary>
    public class GroupItem : FormItemBase
    {
        public GroupItem(LPItemInputView board)
        {
            m_Board = board;
        }

        /// <summary>
        /// Maps a column to its cells sorted by ascending Row; m_RowDic maps a row to its cells
        /// sorted by ascending Col.
        /// </summary>
        private Dictionary<int, List<GroupCell>> m_ColDic = new Dictionary<int, List<GroupCell>>();
        private Dictionary<int, List<GroupCell>> m_RowDic = new Dictionary<int, List<GroupCell>>();

        /// <summary>
        /// Inserts the cell in sorted order into both indexes. Example: if column 2 holds rows 1
        /// and 3, adding row 2 inserts it at index 1. A duplicate row/col is found in the column
        /// pass before anything is inserted, and false is returned.
        /// </summary>
        public override bool AddItem(FormItem item, int row, int col)
        {
            GroupCell aCell = new GroupCell();
            aCell.Row = row;
            aCell.Col = col;
            aCell.CellItem = item;
            if (m_ColDic.ContainsKey(col))
            {
                List<GroupCell> cells = m_ColDic[col];
                int i = 0;
                for (; i < cells.Count; i++)
                {
                    if (cells[i].Row == row) { return false; }
                    if (cells[i].Row > row)
                    {
                        cells.Insert(i, aCell);
                        break;
                    }
                }
                // No later row was found, so the cell goes at the end.
                if (i == cells.Count) { cells.Add(aCell); }
            }
            else
            {
                List<GroupCell> tmpList = new List<GroupCell>();
                tmpList.Add(aCell);
                m_ColDic.Add(col, tmpList);
            }

            if (m_RowDic.ContainsKey(row))
            {
                List<GroupCell> cells = m_RowDic[row];
                int i = 0;
                for (; i < cells.Count; i++)
                {
                    if (cells[i].Col == col) { return false; }
                    if (cells[i].Col > col)
                    {
                        cells.Insert(i, aCell);
                        break;
                    }
                }
                if (i == cells.Count) { cells.Add(aCell); }
            }
            else
            {
                List<GroupCell> tmpList = new List<GroupCell>();
                tmpList.Add(aCell);
                m_RowDic.Add(row, tmpList);
            }
            // An empty key makes a title-only cell whose MyEntry stays null.
            if (item.ItemKey == "") { return true; }

            AbstractItemView entry = CreateItemViewByKey(item.ItemKey);
            // On failure the cell stays in both indexes without an entry.
            if (entry == null) { return false; }
            entry.Tag = item.ItemKey;
            entry.Font = EntryFont;
            aCell.MyEntry = entry;
            entry.ItemIndex = m_Board.ItemViews.Count;
            m_Board.Controls.Add(entry);
            m_Items.Add(entry);
            return true;
        }

        /// <summary>
        /// First sets every cell in a row to the row's tallest height and every cell in a column to
        /// the column's widest width. Then it adds up Y and X offsets over rows and columns 1 to
        /// the maximum, skipping missing indices. Finally it positions the entries inside their
        /// cells.
        /// </summary>
        public override bool ComputerSize()
        {
            if (m_Board == null) { return false; }
            Graphics g = m_Board.CreateGraphics();

            int maxRow = 0;
            foreach (int row in m_RowDic.Keys)
            {
                if (row > maxRow) { maxRow = row; }
                int maxHeight = 0;
                foreach (GroupCell aCell in m_RowDic[row])
                {
                    Size titleSize = Size.Truncate(g.MeasureString(aCell.CellItem.Title, GetFont(aCell.FontSize)));
                    if (ShowMode == 0)
                    {
                        aCell.CellRect.Width = GetItemWidth(aCell.CellItem.ItemKey) + titleSize.Width + 2;
                        // In mode 0 the title and entry share one line, which is at least
                        // MIN_ROW_HEIGHT tall.
                        aCell.CellRect.Height = Math.Max(titleSize.Height + 2, MIN_ROW_HEIGHT);
                    }
                    else if (ShowMode == 1)
                    {
                        aCell.CellRect.Width = Math.Max(GetItemWidth(aCell.CellItem.ItemKey) + 2, titleSize.Width + 2);
                        // In mode 1 the title sits above an entry band of MIN_ROW_HEIGHT; any
                        // other ShowMode leaves the cell sizes unchanged.
                        aCell.CellRect.Height = titleSize.Height + 2 + MIN_ROW_HEIGHT;
                    }
                    if (aCell.CellRect.Height > maxHeight) { maxHeight = aCell.CellRect.Height; }
                }
                foreach (GroupCell aCell in m_RowDic[row])
                {
                    aCell.CellRect.Height = maxHeight;
                }
            }
            int maxCol = 0;
            foreach (int col in m_ColDic.Keys)
            {
                if (col > maxCol) { maxCol = col; }
                int maxWidth = 0;
                foreach (GroupCell aCell in m_ColDic[col])
                {
                    if (aCell.CellRect.Width > maxWidth) { maxWidth = aCell.CellRect.Width; }
                }
                foreach (GroupCell aCell in m_ColDic[col])
                {
                    aCell.CellRect.Width = maxWidth;
                    if (ShowMode == 1 && aCell.MyEntry != null)
                    { aCell.MyEntry.Width = maxWidth - 2; }
                }
            }
            int maxY = 0;
            // Counting starts at 1, so a row numbered 0 or below gets no offset and adds no
            // height. Example: rows 1 and 3 with heights 20 and 30 get Y values 0 and 20, and
            // Height becomes 50.
            for (int i = 1; i <= maxRow; i++)
            {
                if (m_RowDic.ContainsKey(i))
                {
                    foreach (GroupCell aCell in m_RowDic[i])
                    {
                        aCell.CellRect.Y = maxY;
                    }
                    // The first cell stands for the whole row because every cell in it was given
                    // the same height.
                    maxY += m_RowDic[i][0].CellRect.Height;
                }
            }
            int maxX = 0;
            for (int i = 1; i <= maxCol; i++)
            {
                if (m_ColDic.ContainsKey(i))
                {
                    foreach (GroupCell aCell in m_ColDic[i])
                    {
                        aCell.CellRect.X = maxX;
                    }
                    maxX += m_ColDic[i][0].CellRect.Width;
                }
            }
            Width = maxX;
            Height = maxY;
            foreach (int row in m_RowDic.Keys)
            {
                foreach (GroupCell aCell in m_RowDic[row])
                {
                    if (aCell.MyEntry != null)
                    {
                        if (ShowMode == 0)
                        {
                            // Mode 0 places the entry ITEM1_WIDTH left of the cell's right edge,
                            // centred vertically on a MIN_ROW_HEIGHT line.
                            aCell.MyEntry.Location = new Point(
                                X + aCell.CellRect.Right - ITEM1_WIDTH,
                                Y + aCell.CellRect.Y + (aCell.CellRect.Height - MIN_ROW_HEIGHT) / 2 + 1);
                        }
                        else
                        {
                            // Mode 1 places the entry in the bottom MIN_ROW_HEIGHT band of the
                            // cell.
                            aCell.MyEntry.Location = new Point(
                                X + aCell.CellRect.Left + 1,
                                Y + aCell.CellRect.Bottom - MIN_ROW_HEIGHT + 1);
                        }
                    }
                }
            }
            g.Dispose();
            return true;
        }

        /// <summary>
        /// Entries are removed from the board before both indexes are emptied, because once emptied
        /// they can no longer be found.
        /// </summary>
        public override void Clear()
        {
            foreach (int row in m_RowDic.Keys)
            {
                foreach (GroupCell aCell in m_RowDic[row])
                {
                    m_Board.Controls.Remove(aCell.MyEntry);
                }
            }
            m_RowDic.Clear();
            m_ColDic.Clear();
            base.Clear();
        }

        public override void Paint(Graphics g)
        {
            Pen aPen = new Pen(Color.Black, 1);
            foreach (int row in m_RowDic.Keys)
            {
                foreach (GroupCell aCell in m_RowDic[row])
                {
                    // Cell rectangles are relative to the group, so X and Y are added when
                    // drawing.
                    g.DrawString(aCell.CellItem.Title, GetFont(aCell.FontSize), GetBrush(aCell.FontColor),
                        aCell.CellRect.X + X + 1, aCell.CellRect.Y + Y + 1);
                    g.DrawRectangle(aPen,
                        new Rectangle(aCell.CellRect.X + X, aCell.CellRect.Y + Y,
                        aCell.CellRect.Width, aCell.CellRect.Height));
                }
            }
            // After the cells, the base class's m_RectLayout is framed as well.
            g.DrawRectangle(aPen, m_RectLayout);
            aPen.Dispose();
        }

        /// <summary>
        /// After X (first two characters skipped), Y and ShowMode, the fields repeat in groups of
        /// six: row, col, title, key, colour name and font size. For example, "1,1,Name,K1,," adds
        /// a black cell at FONT_SIZE.
        /// </summary>
        public override bool LoadLayout(string layout)
        {
            try
            {
                string[] parts = layout.Split(new char[] { ',' });
                X = Convert.ToInt32(parts[0].Substring(2));
                Y = Convert.ToInt32(parts[1]) + START_Y;
                this.ShowMode = Convert.ToInt32(parts[2]);
                for (int i = 3; i < parts.Length; i += 6)
                {
                    int row = Convert.ToInt32(parts[i]);
                    int col = Convert.ToInt32(parts[i + 1]);
                    FormItem aItem = new FormItem();
                    aItem.Title = parts[i + 2];
                    aItem.ItemKey = parts[i + 3];
                    AddItem(aItem, row, col);
                    // Font settings are applied only when the colour or size field is filled;
                    // otherwise the cell keeps the GroupCell defaults.
                    if (parts[i + 4] != "" || parts[i + 5] != "")
                    {
                        GroupCell aCell = FindCell(row, col);
                        Color fontColor = Color.Black;
                        if (parts[i + 4] != "") { fontColor = Color.FromName(parts[i + 4]); }
                        aCell.FontColor = fontColor;
                        float fontSize = FONT_SIZE;
                        if (parts[i + 5] != "") { fontSize = Convert.ToSingle(parts[i + 5]); }
                        aCell.FontSize = fontSize;
                    }
                }
                return ComputerSize();
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Looks only in the row index, because both indexes hold the same cells; returns null when
        /// the position is empty.
        /// </summary>
        public GroupCell FindCell(int row, int col)
        {
            if (m_RowDic.ContainsKey(row))
            {
                foreach (GroupCell aCell in m_RowDic[row])
                {
                    if (aCell.Col == col) { return aCell; }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// One grid cell. CellRect holds its size and its offset from the group's X and Y, and MyEntry
    /// is null for title-only cells.
    /// </summary>
    public class GroupCell
    {
        public int Row;
        public int Col;
        public FormItem CellItem;

        public AbstractItemView MyEntry;
        public Rectangle CellRect;

        /// <summary>
        /// Produces row,col,title,key; the colour and size are not included.
        /// </summary>
        public string GetLayout()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Row + "," + Col);
            sb.Append("," + CellItem.Title + "," + CellItem.ItemKey);
            return sb.ToString();
        }

        /// <summary>
        /// These are the defaults used when a layout leaves both font fields empty.
        /// </summary>
        public float FontSize = FormItemBase.FONT_SIZE;
        public Color FontColor = Color.Black;
    }
    #endregion
}
