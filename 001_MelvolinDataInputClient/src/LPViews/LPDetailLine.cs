/*
 * One row of an LPDetailEntry view, holding two free-input English items side by side and placed
 * from its row ID. Its top is LinesTop + RowID × Height, and the host view grows whenever the row
 * would reach past its bottom. FreeItems removes the items from the view's ItemViews and controls;
 * UseItems adds them back to the controls with empty text.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client.LPViews
{
    public class LPDetailLine
    {
        private List<IItemView> m_Items = new List<IItemView>();

        int m_Height = 50;
        public int Height
        {
            get { return m_Height; }
        }
        int m_Width = 1000;
        public int Width
        {
            get { return m_Width; }
        }
        /// <summary>
        /// Public fields, so changing X or LinesTop moves this row's area, though items already
        /// placed keep their locations.
        /// </summary>
        public int X = 50;
        public int LinesTop = 50;
        public int Y
        {
            get
            {
                // Example: LinesTop 50, row 3 and Height 50 give Y 200, so LineArea is (50, 200,
                // 1000, 50).
                return LinesTop + m_RowID * Height;
            }
        }
        int m_RowID;
        public int RowID
        {
            get { return m_RowID; }
        }

        public Rectangle LineArea
        {
            get { return new Rectangle(X, Y, Width, Height); }
        }
        LPDetailEntry m_View;

        /// <summary>
        /// Shared by all rows; 2 matches the number of items each constructor creates.
        /// </summary>
        public static int ItemCnt = 2;

        public LPDetailLine(int rowid, LPDetailEntry view)
        {
            m_RowID = rowid;
            m_View = view;
            // Example: row 3 ends at 250, so a view 200 high grows to 260.
            if (this.Y + Height > view.Height)
            {
                view.Height = Y + Height + 10;
            }
            Dictionary<string, string> prop = new Dictionary<string, string>();
            // Both items receive this same dictionary with "FreeInput" set to "true".
            prop.Add("FreeInput", "true");

            EnglishItem item = new EnglishItem();
            item.SetProperties(prop);
            item.Location = new Point(X + 2, Y + 2);
            item.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            AddItem(item);

            item = new EnglishItem();
            item.SetProperties(prop);
            // The second item starts 198 pixels to the right of the first, on the same line.
            item.Location = new Point(X + 200, Y + 2);
            item.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            AddItem(item);

            // Inflating by 10 on each side makes the repainted area 1020 by 70, starting 10 pixels
            // above and left of the row.
            Rectangle removeRect = this.LineArea;
            removeRect.Inflate(new Size(10,10));
            view.Invalidate(removeRect);
        }

        /// <summary>
        /// Free all items
        /// </summary>
        public void FreeItems()
        {
            foreach (IItemView item in m_Items)
            {
                m_View.ItemViews.Remove(item);
                m_View.Controls.Remove(item as Control);
            }
        }

        /// <summary>
        /// Add all items to controls
        /// </summary>
        public void UseItems()
        {
            // As the constructor does: the host view grows so the row fits, and the row starts
            // empty (its items still hold the text of the page that used them before).
            if (this.Y + Height > m_View.Height)
            {
                m_View.Height = Y + Height + 10;
            }
            foreach (IItemView item in m_Items)
            {
                item.ItemText = "";
                m_View.Controls.Add(item as Control);
            }
        }

        private void AddItem(IItemView item)
        {
            m_View.Controls.Add(item as Control);
            m_Items.Add(item);
        }
    }
}
