/*
 * Lays out and paints two kinds of data-entry forms on an LPItemInputView board: a fixed grid
 * whose cells hold input controls, and a list that grows by lines. Each form is built from a
 * comma-separated layout string by LoadLayout, which adds rows or columns and controls to the
 * board and then calls ComputerSize to measure titles and place the controls. Paint then draws
 * titles and grid lines from those computed positions. Text moves in and out through one shared
 * list of strings: SetText consumes entries from its front in control order and GetText appends
 * them, so several forms can be filled or read in turn from the same list. Fonts and brushes come
 * from static caches shared by every form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client.FmtView
{
    public class FormItemBase
    {
       /// <summary>
       /// Added to the Y read from every layout string, so layout Y values are measured from this
       /// many pixels down the board.
       /// </summary>
       public static int START_Y = 52;
       public static int ITEM1_WIDTH = 115;
       /// <summary>
       /// Default title size. A row or column whose size equals this is treated as default by
       /// ConvFColorSize and ConvertRC and written as a blank.
       /// </summary>
       public static float FONT_SIZE = 16;
       /// <summary>
       /// Height each input control is assumed to take. Grid rows are never shorter than this, and
       /// list lines are spaced by exactly this amount.
       /// </summary>
       public static int MIN_ROW_HEIGHT = 31;
       /// <summary>
       /// Built once when the class is initialised, so changing FONT_SIZE afterwards does not
       /// change this font.
       /// </summary>
       public static Font EntryFont = new Font("MS Gothic", FONT_SIZE * 1, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));

  
       /// <summary>
       /// Caches keyed by exact size and colour, shared by every form and never disposed. Paint
       /// draws with these objects directly, so callers must not dispose what GetFont or GetBrush
       /// return.
       /// </summary>
       protected static Dictionary<float, Font> m_FontDic = new Dictionary<float, Font>();
       protected static Dictionary<Color, SolidBrush> m_BrushDic = new Dictionary<Color, SolidBrush>();

        /// <summary>
        /// The properties below write this field's members in place, which works because it is a
        /// field. RectLayout returns a copy of the struct, so changes made to that copy are lost.
        /// </summary>
        protected Rectangle m_RectLayout = Rectangle.Empty;

        public int X
        {
            get { return m_RectLayout.X; }
            set { m_RectLayout.X = value; }
        }
        public int Y
        {
            get { return m_RectLayout.Y; }
            set { m_RectLayout.Y = value; }
        }
        public int Width
        {
            get { return m_RectLayout.Width; }
            set { m_RectLayout.Width = value; }
        }
        public int Height
        {
            get { return m_RectLayout.Height; }
            set { m_RectLayout.Height = value; }
        }
        public Rectangle RectLayout
        {
            get { return m_RectLayout; }         
        }
        /// <summary>
        /// ListItem uses this to grow the view's height and to detach and reattach it as a
        /// controller observer. m_Board is the control that receives the input controls.
        /// </summary>
        public LPItemInputView MyInputView;//所属窗口     
        
        /// <summary>
        /// Input controls in the order SetText fills them and GetText reads them.
        /// </summary>
        protected List<AbstractItemView> m_Items = new List<AbstractItemView>();
        protected LPItemInputView m_Board;


        public int ShowMode;
        public virtual void Paint(Graphics g)
        {
        }
        public virtual bool AddItem(FormItem item, int row, int col)
        {
            return true;
        }
        /// <summary>
        /// Takes entries from the front of infos and removes each one, so the caller's list
        /// shrinks. Once the list runs out, the remaining controls are blanked. With three controls
        /// and [a, b], they get a, b and empty, and infos ends up empty.
        /// </summary>
        public virtual bool SetText(List<string> infos)
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (infos.Count == 0)
                {
                    m_Items[i].ItemText = "";
                }
                else
                {
                    m_Items[i].ItemText = infos[0];
                    infos.RemoveAt(0);
                }
            }
            return true;
        }
        /// <summary>
        /// Appends one entry per control without clearing infos, the reverse of SetText.
        /// </summary>
        public virtual void GetText(List<string> infos)
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                infos.Add(m_Items[i].ItemText);
            }
        }
        public virtual bool ComputerSize()
        {
            return true;
        }

        public virtual bool Hit(Point p)
        {
            return m_RectLayout.Contains(p);
        }
        /// <summary>
        /// Matches the first control whose Tag prints as itemKey; rowid is not used here. A
        /// TableItem control's Tag is its FormItem, whose ToString returns the item key, so this
        /// still matches by key.
        /// </summary>
        public virtual bool SetBackColor(string itemKey, int rowid, Color bColor)
        {
            foreach (AbstractItemView item in m_Items)
            {
                if (item.Tag.ToString() == itemKey)
                {
                    item.BackColor = bColor;
                    return true;
                }
            }
            return false;          
        }
        public virtual void SetTitleFont(float fontSize, Color fontColor, int row, int col)
        {
        }

        public virtual bool LoadLayout(string layout)
        {
            return true;
        }

      

        /// <summary>
        /// Only forgets the controls. The subclasses remove them from the board before calling
        /// this.
        /// </summary>
        public virtual void Clear()
        {
            m_Items.Clear();
        }

        /// <summary>
        /// Writes colour and size separated by a comma and leaves each one blank when it is the
        /// default. Red at 16 gives "Red,", and Black at 12 gives ",12".
        /// </summary>
        protected string ConvFColorSize(Color fontColor, float fontSize)
        {
            StringBuilder sb = new StringBuilder();
            if (fontColor != Color.Black)
            {
                sb.Append(fontColor.Name);
            }
            sb.Append(",");
            if (fontSize != FONT_SIZE)
            {
                sb.Append(fontSize);
            }
            return sb.ToString();
        }
 
        

        /// <summary>
        /// Picks a type code for a few keys. Any other key, including an empty one, falls back to
        /// type "1".
        /// </summary>
        public AbstractItemView CreateItemViewByKey(string itemKey)
        {
            if (itemKey == "SUB_DES")
            {
                return CreateItemViewByType("4");
            }
            if (itemKey == "MEDICAL_CLASS")
            {
                return CreateItemViewByType("2");
            }
            if (itemKey == "MEDIPERCENT" )
            {
                return CreateItemViewByType("3");
            }
            
            if (itemKey == "UNIT_DESP" || itemKey == "DOSAGEFORM" || itemKey == "SPECIFICATIONS")
            {
                return CreateItemViewByType("9");
            }
            if (itemKey == "UNIT")
            {
                return CreateItemViewByType("7");
            }
            if (itemKey == "SUBJECT_CODE")
            {
                return CreateItemViewByType("8");
            }
            return CreateItemViewByType("1");
        }
        /// <summary>
        /// Returns null for any code not listed, and AddItem and CreateLine then skip that cell or
        /// column. Any width set here is overwritten when ComputerSize sizes the control to its
        /// column.
        /// </summary>
        public AbstractItemView CreateItemViewByType(string type)
        {
            if (type == "1") //英字入力
            {
                EnglishItem ei = new EnglishItem();
                ei.MyKeyCtrl.SetValidRange("[N][?,.]");
                ei.Width = 115;
                return ei;
            }
            else if (type == "2")
            {
                EnglishItem ei = new EnglishItem();
                ei.MyKeyCtrl.SetValidRange("[EP]");
                return ei;
            }
            else if (type == "3")
            {
                EnglishItem ei = new EnglishItem();
                ei.MyKeyCtrl.SetValidRange("[N][?,.,%]");
                return ei;
            }
            else if (type == "4")
            {
                KanjiItem ki = new KanjiItem();
                ki.MyKeyCtrl.SetValidRange("[M]");
                ki.MyKeyCtrl.WImeMode = "CN";
                // Each call creates a new font instead of using the GetFont cache.
                ki.Font = new Font("宋体", 15, FontStyle.Regular , GraphicsUnit.Point, ((byte)(134)));
                return ki;
            }
            else if (type == "5" || type == "6" || type == "9")
            {
                // Codes 5, 6 and 9 get the same setup as code 4.
                KanjiItem ki = new KanjiItem();
                ki.MyKeyCtrl.SetValidRange("[M]");
                ki.MyKeyCtrl.WImeMode = "CN";
                ki.Font = new Font("宋体", 15, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
                return ki;
            }
            else if (type == "7")
            {
                EnglishItem ei = new EnglishItem();
                ei.MyKeyCtrl.SetValidRange("[N][?]");
                return ei;
            }
            else if (type == "8")
            {
                EnglishItem ei = new EnglishItem();
                ei.MyKeyCtrl.SetValidRange("[EPN]");
                return ei;
            }
            else if (type == "A") //包含片假名入力
            {
                // Set up like the kanji codes, with IsFreeInput also turned on and a wider valid
                // range.
                KanjiItem ki = new KanjiItem();
                ki.MyKeyCtrl.SetValidRange("[EPNM]");
                ki.MyKeyCtrl.WImeMode = "CN";
                ki.MyKeyCtrl.IsFreeInput = true;
                ki.Font = new Font("宋体", 15, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
                return ki;
            }
            return null;

        }
       
        /// <summary>
        /// Creates and caches a font the first time a size is requested. Later calls for the same
        /// size return that same instance.
        /// </summary>
        protected static Font GetFont(float fontSize)
        {
            if (m_FontDic.ContainsKey(fontSize))
            {
                return m_FontDic[fontSize];
            }
            Font f = new Font("MS Gothic", fontSize, FontStyle.Regular , GraphicsUnit.Point, ((byte)(134)));
            m_FontDic.Add(fontSize, f);
            return f;
        }
        protected static SolidBrush GetBrush(Color fontColor)
        {
            if (m_BrushDic.ContainsKey(fontColor))
            {
                return m_BrushDic[fontColor];
            }
            SolidBrush bs = new SolidBrush(fontColor);
            m_BrushDic.Add(fontColor, bs);
            return bs;
        }
        
        /// <summary>
        /// Fixed widths for known keys, and ITEM1_WIDTH for all other keys.
        /// </summary>
        protected int GetItemWidth(string itemKey)
        {
            if (itemKey == "SUB_DES")
            {
                return 300;
            }
            if (itemKey == "COPAYPERCENT" || itemKey == "MEDICAL_CLASS" || itemKey == "MEDIPERCENT")
            {
                return 40;
            }
            if (itemKey == "UNIT" || itemKey == "UNIT_DESP")
            {
                return 50;
            }
            if (itemKey == "DOSAGEFORM")
            {
                return 150;
            }
            if (itemKey == "SPECIFICATIONS")
            {
                return 250;
            }
            if (itemKey == "TOTAL_PRICE" || itemKey == "UNIT_PRICE")
            {
                return 90;
            }
            return ITEM1_WIDTH;

        }
    }
    /// <summary>
    /// 表格
    /// </summary>
    public class TableItem : FormItemBase
    {
        /// <summary>
        /// Row and column definitions. Their offsets and sizes are filled in by ComputerSize.
        /// </summary>
        private List<GridItemRow> m_Rows = new List<GridItemRow>();
        private List<GridItemCol> m_Cols = new List<GridItemCol>();
        /// <summary>
        /// Width of the row-title column and height of the column-title row. Both are set by
        /// ComputerSize and used by Paint and for control placement.
        /// </summary>
        private int m_RowTitleWidth;
        private int m_ColTitleHeight;

        /// <summary>
        /// Controls keyed by 1-based "row_col", for example "2_3". ComputerSize parses the key back
        /// to find the cell.
        /// </summary>
        private Dictionary<string, AbstractItemView> m_ItemDic = new Dictionary<string, AbstractItemView>(); 
        public TableItem(LPItemInputView board)
        {
            m_Board = board;
        }
        /// <summary>
        /// New rows and columns take the default font and colour until SetTitleFont or LoadLayout
        /// changes them.
        /// </summary>
        public bool AddRow(string rowTitle)
        {
            GridItemRow row = new GridItemRow();
            row.Title = rowTitle;
            m_Rows.Add(row);
            return true;
        }
        public bool AddCol(string colTitle)
        {
            GridItemCol col = new GridItemCol();
            col.Title = colTitle;
            m_Cols.Add(col);
            return true;         
        }
        /// <summary>
        /// Needs the board to measure text. Without it nothing is laid out and false is returned.
        /// </summary>
        public override bool ComputerSize()
        {
            if (m_Board == null)
            {
                return false;
            }
            Graphics g = m_Board.CreateGraphics();
            int y = 0;//offset
            m_RowTitleWidth = 0;
            // Each row is as tall as its title plus 2, but never less than MIN_ROW_HEIGHT, and row
            // offsets accumulate from 0. The title column is as wide as the widest title plus 4. A
            // 20-pixel title gives a 31-pixel row, and a 40-pixel title gives a 42-pixel row.
            foreach (GridItemRow r in m_Rows)
            {
                Size fsize = Size.Truncate(g.MeasureString(r.Title, GetFont(r.FontSize)));
                if (fsize.Width + 4 > m_RowTitleWidth)
                {
                    m_RowTitleWidth = fsize.Width + 4;
                }
                r.Height = Math.Max(MIN_ROW_HEIGHT, fsize.Height + 2);
                r.Y = y;
                y += r.Height;
            }
            int x = 0;
            m_ColTitleHeight = 0;
            // Each column is as wide as its title plus 4, but never narrower than ITEM1_WIDTH. The
            // header row is as tall as the tallest column title plus 2.
            foreach (GridItemCol cl in m_Cols)
            {
                Size fsize = Size.Truncate(g.MeasureString(cl.Title, GetFont(cl.FontSize)));
                if (fsize.Height + 2 > m_ColTitleHeight)
                {
                    m_ColTitleHeight = fsize.Height + 2;
                }
                cl.Width = Math.Max(ITEM1_WIDTH,fsize.Width+4);
                cl.X = x;
                x += cl.Width;
            }
            // For example, a 60-pixel title column and two 115-pixel columns give a width of 290.
            // Two 31-pixel rows give a height of the header plus 62.
            Width = m_RowTitleWidth + x;
            Height = m_ColTitleHeight + y;

            // Each control sits 1 pixel inside its cell and is centred vertically on the
            // assumption that it is MIN_ROW_HEIGHT tall, so in a 35-pixel row it sits 2 pixels
            // lower. Its width is 2 less than the column's. X and Y are added here, so the table
            // must be positioned before this runs.
            foreach (string itemKey in m_ItemDic.Keys)
            {
                string[] keys = itemKey.Split(new char[] { '_' });
                int row = Convert.ToInt32(keys[0]) - 1;
                int col = Convert.ToInt32(keys[1]) - 1;
                AbstractItemView itemView = m_ItemDic[itemKey];
                itemView.Location = new Point(m_Cols[col].X + X + m_RowTitleWidth + 1, m_Rows[row].Y + Y + m_ColTitleHeight + 1 + (m_Rows[row].Height - MIN_ROW_HEIGHT)/2);               
                itemView.Width = m_Cols[col].Width - 2; 
            }
            g.Dispose();
            return true;
        }
        /// <summary>
        /// Draws in board coordinates using the offsets from ComputerSize, so ComputerSize must
        /// have run first.
        /// </summary>
        public override void Paint(Graphics g)
        {
            Pen pen = new Pen(Color.Black,1); 
            foreach (GridItemRow r in m_Rows)
            {
                g.DrawString(r.Title, GetFont(r.FontSize), GetBrush(r.FontColor), X + 1, Y + r.Y + m_ColTitleHeight + 1);
                // Draws a line along each row's top edge. The first of these lines separates the
                // column titles from the body.
                g.DrawLine(pen, X, Y + r.Y + m_ColTitleHeight, m_RectLayout.Right,Y + r.Y + m_ColTitleHeight);
            }

            foreach (GridItemCol cl in m_Cols)
            {
                g.DrawString(cl.Title, GetFont(cl.FontSize), GetBrush(cl.FontColor), X + cl.X + m_RowTitleWidth + 1, Y + 1);
                // Draws a line along each column's left edge. The first of these lines separates
                // off the row titles.
                g.DrawLine(pen, X + cl.X + m_RowTitleWidth, Y, X + cl.X + m_RowTitleWidth, m_RectLayout.Bottom);
            }
            g.DrawRectangle(pen, m_RectLayout);
            pen.Dispose();
        }

        /// <summary>
        /// row and col are 1-based. The call fails on a cell outside the grid, an occupied cell or
        /// a key with no view type. The control is added to the board but not positioned;
        /// positioning waits for ComputerSize.
        /// </summary>
        public override bool AddItem(FormItem item, int row, int col)
        {
            if (row < 1 || row > m_Rows.Count)
                return false;
            if (col < 1 || col > m_Cols.Count)
                return false;
            string key = row + "_" + col;
            if (m_ItemDic.ContainsKey(key))
                return false;
            AbstractItemView itemView = CreateItemViewByKey(item.ItemKey);
            if (itemView == null)
                return false;
            itemView.Tag = item.ItemKey;
            itemView.Font = EntryFont;
            // The index is taken from the count of the board's ItemViews at the time the control
            // is added.
            itemView.ItemIndex = m_Board.ItemViews.Count;
            // This replaces the string Tag set above. The FormItem still prints as its key, so
            // SetBackColor keeps matching.
            itemView.Tag = item;
            m_ItemDic.Add(key, itemView);
            m_Board.Controls.Add(itemView);
            m_Items.Add(itemView);
            return true;
        }


        /// <summary>
        /// Rows and columns are styled independently. A 0 or out-of-range value skips that axis, so
        /// (12, Red, 2, 0) changes only row 2. Sizes are not recomputed here.
        /// </summary>
        public override void SetTitleFont(float fontSize, Color fontColor, int row, int col)
        {
            if (row > 0 && row <= m_Rows.Count)
            {
                m_Rows[row - 1].FontColor = fontColor;
                m_Rows[row - 1].FontSize = fontSize;
            }
            if (col > 0 && col <= m_Cols.Count)
            {
                m_Cols[col - 1].FontColor = fontColor;
                m_Cols[col - 1].FontSize = fontSize;
            }
        }


        /// <summary>
        /// Removes the cell controls from the board before forgetting them. Rows and columns are
        /// kept.
        /// </summary>
        public override void Clear()
        {
            foreach (TextBox tb in m_ItemDic.Values)
            {
                m_Board.Controls.Remove(tb);
            }
            m_ItemDic.Clear();
            base.Clear();
        }
        /// <summary>
        /// Builds one bracketed title entry in the form that GetCLItems and LoadLayout read back.
        /// Total, Black, 16 gives "[Total||]", and Total, Red, 12 gives "[Total|Red|12]".
        /// </summary>
        private string ConvertRC(string title, Color fontColor, float fontSize)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[");           
            sb.Append(title + "|");
            if (fontColor != Color.Black)
            {
                sb.Append(fontColor.Name);
            }
            sb.Append("|");
            if (fontSize != FONT_SIZE)
            {
                sb.Append(fontSize);
            }
            sb.Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// The layout is comma-separated: X after a two-character prefix in the first field, then
        /// Y, the bracketed row titles, the bracketed column titles, and then triples of row,
        /// column and item key. Any parse error returns false and leaves in place whatever rows,
        /// columns and controls were already added.
        /// </summary>
        public override bool LoadLayout(string layout)
        {
            try
            {
                string[] lays = layout.Split(new char[]{','});           
                X = Convert.ToInt32(lays[0].Substring(2));                
                // Layout Y is relative to START_Y, so a value of 20 places the table at 72.
                Y = Convert.ToInt32(lays[1]) + START_Y;
                List<string> rItem = GetCLItems(lays[2]);
                foreach (string r in rItem)
                {
                    string[] rArr = r.Split(new char[] { '|' });
                    AddRow(rArr[0]);
                    // A blank colour means black and a blank size means FONT_SIZE. A title with
                    // both blank keeps the defaults it got from AddRow.
                    if (rArr[1] != "" || rArr[2] != "")
                    {
                        GridItemRow row = m_Rows[m_Rows.Count - 1];
                        Color fColor = Color.Black;
                        if (rArr[1] != "")
                        {
                            fColor = Color.FromName(rArr[1]);
                        }
                        row.FontColor = fColor;
                        float fSize = FONT_SIZE;
                        if (rArr[2] != "")
                        {
                            fSize = Convert.ToSingle(rArr[2]);
                        }
                        row.FontSize = fSize;
                    }
                }
                List<string> cItem = GetCLItems(lays[3]);
                foreach (string c in cItem)
                {
                    string[] cArr = c.Split(new char[]{'|'});
                    AddCol(cArr[0]);
                    if (cArr[1] != "" || cArr[2] != "")
                    {
                        GridItemCol col = m_Cols[m_Cols.Count - 1];                       
                        Color fColor = Color.Black;
                        if (cArr[1] != "")
                        {
                            fColor = Color.FromName(cArr[1]);
                        }
                        col.FontColor = fColor;
                        float fSize = FONT_SIZE;
                        if (cArr[2] != "")
                        {
                            fSize = Convert.ToSingle(cArr[2]);
                        }
                        col.FontSize = fSize;
                    }
                }
                // A triple with an empty key is skipped, which leaves that cell without a control.
                // A trailing partial triple throws, and the whole load then returns false.
                for (int i = 4; i < lays.Length; i += 3)
                {
                    if (lays[i + 2] == "")
                        continue;
                    int row = Convert.ToInt32(lays[i]);
                    int col = Convert.ToInt32(lays[i + 1]);
                    FormItem item = new FormItem();
                    item.ItemKey = lays[i + 2];
                    AddItem(item, row, col);
                }
                // Controls are placed only now, after every row and column exists.
                return ComputerSize();
                  
            }
            catch
            {
                return false;
            }   
        }

        /// <summary>
        /// Collects the text inside each [ ... ] pair, so "[A||][B|Red|12]" yields "A||" and
        /// "B|Red|12". A '[' discards anything gathered so far, and text after the last ']' is
        /// dropped.
        /// </summary>
        private List<string> GetCLItems(string info)
        {
            List<string> items = new List<string>();
            StringBuilder sb = new StringBuilder();
            char c;
            foreach (char cc in info)
            {
                c = cc;
                if (c == '[')
                {
                    sb.Length = 0;
                }
                else if(c == ']')
                {
                    items.Add(sb.ToString());
                }
                else
                {
                    sb.Append(c);
                }
            }
            return items;
        }
    }
    /// <summary>
    /// 表格列
    /// </summary>
    public class GridItemCol
    {
        /// <summary>
        /// Offset from the left edge of the first data column, set by ComputerSize.
        /// </summary>
        public int X;
        public string Title = "";
        public int Width;
        public float FontSize = FormItemBase.FONT_SIZE;
        public Color FontColor = Color.Black;
    }
    public class GridItemRow
    {
        /// <summary>
        /// Offset from the top of the first body row, set by ComputerSize.
        /// </summary>
        public int Y;
        public string Title = "";
        public int Height;
        public float FontSize = FormItemBase.FONT_SIZE; 
        public Color FontColor = Color.Black;
    }

    /// <summary>
    /// 列表
    /// </summary>  
    public class ListItem: FormItemBase
    {
        private List<ListCol> m_Cols = new List<ListCol>();
        /// <summary>
        /// Holds the title height while ComputerSize lays out, then grows by MIN_ROW_HEIGHT for
        /// each line. Afterwards it equals the list's total height.
        /// </summary>
        private int m_ColHeight;
        private Button m_AddLineBtn;
        //行数
        public int RowCnt;
 

        /// <summary>
        /// The add-line button is put on the board at once. Its position is set later by
        /// ComputerSize.
        /// </summary>
        public ListItem(LPItemInputView board)
        {
            m_Board = board;
            m_AddLineBtn = new Button();
            m_AddLineBtn.Font = GetFont(10f);
            m_AddLineBtn.Text = "行追加";
            m_AddLineBtn.Width = 60;
            m_AddLineBtn.Height = 27;
            m_AddLineBtn.Click += new EventHandler(AddLineBtn_Click);
            m_Board.Controls.Add(m_AddLineBtn);
        }

        /// <summary>
        /// The input view is removed from the controller's observers while the line is created and
        /// added back afterwards. After the relayout, focus goes to the newest control of the first
        /// column that has any controls.
        /// </summary>
        private void AddLineBtn_Click(object sender, EventArgs e)
        {
            if (My.MainForm != null)
            {
                My.MainForm.Controller.RemoveObserver(MyInputView);
            }
            CreateLine();
            if (My.MainForm != null)
            {
                My.MainForm.Controller.AddObserver(MyInputView);
            }
            ComputerSize();
            foreach (ListCol cl in m_Cols)
            {
                if (cl.Items.Count > 0)
                {
                    cl.Items[cl.Items.Count - 1].Focus();
                    break;
                }
            }
        }
        /// <summary>
        /// The column starts with no item key and no data type. LoadLayout fills them in.
        /// </summary>
        public void AddCol(string colName)
        {
            ListCol col = new ListCol();
            col.ColItem.Title = colName;
            m_Cols.Add(col);
        }
        /// <summary>
        /// RowCnt is raised first, so tags are 1-based: key NAME on the second line gets the tag
        /// "NAME_2". A column with no key, or whose data type yields no view, gets no control. Each
        /// line therefore adds one control per keyed column of known type, in column order.
        /// </summary>
        public void CreateLine()
        {
            RowCnt++;
            foreach (ListCol col in m_Cols)
            {
                if (col.ColItem.ItemKey == "")
                    continue;
                AbstractItemView itemView = CreateItemViewByType(col.DataType);
                if (itemView == null)
                {
                    continue;
                }
                itemView.Tag = col.ColItem.ItemKey + "_" + RowCnt;
                itemView.Font = EntryFont;
                itemView.ItemIndex = m_Board.ItemViews.Count;
                m_Board.Controls.Add(itemView);
                col.Items.Add(itemView);
                m_Items.Add(itemView);
            }
        }
        /// <summary>
        /// Columns sit side by side, each as wide as its title plus 2 but never narrower than
        /// MinWidth. The header is as tall as the tallest title.
        /// </summary>
        public override bool ComputerSize()
        {
            if (m_Board == null)
            {
                return false;
            }
            Graphics g = m_Board.CreateGraphics();
            m_ColHeight = 0;
            int curLeft = 0;

            foreach (ListCol col in m_Cols)
            {
                Size fsize = Size.Truncate(g.MeasureString(col.Title, GetFont(col.FontSize)));
                if (fsize.Height > m_ColHeight)
                {
                    m_ColHeight = fsize.Height;
                }
                col.X = curLeft;
                col.Width = Math.Max(fsize.Width+2,col.MinWidth );
                curLeft += col.Width;
            }
            // Line r is placed at header height plus r times MIN_ROW_HEIGHT plus 1 below Y. With a
            // 20-pixel header, the third line is at Y + 83.
            for (int row = 0; row < RowCnt; row++)
            {
                foreach (ListCol col in m_Cols)
                {
                    if (col.Items.Count > row)
                    {
                        col.Items[row].Location = new Point(X + col.X,Y + m_ColHeight + 1);
                        col.Items[row].Width = col.Width;
                    }
                }
                m_ColHeight += MIN_ROW_HEIGHT;
            }
            // The height is the header plus RowCnt times MIN_ROW_HEIGHT.
            Width = curLeft;
            Height = m_ColHeight;
            // The button goes just right of the list, with its top two row heights above the
            // list's bottom.
            m_AddLineBtn.Location = new Point(X + Width + 2, Y + Height - MIN_ROW_HEIGHT*2);
            g.Dispose();
            // The input view is only ever grown here, never shrunk.
            if(MyInputView!=null && Y + Height > MyInputView.Height)
            {
                MyInputView.Height = Y + Height + 1;
            }
            return true;
        }
        /// <summary>
        /// The key is suffixed with the 1-based line number to match the tags from CreateLine, so
        /// "NAME" with 2 looks for "NAME_2".
        /// </summary>
        public override bool SetBackColor(string itemKey, int rowid, Color bColor)
        {
            itemKey = itemKey + "_" + rowid;
            foreach (AbstractItemView item in m_Items)
            {
                if (item.Tag.ToString() == itemKey)
                {
                    item.BackColor = bColor;
                    return true;
                }
            }
            return false;           
        }

       
        /// <summary>
        /// A "$L&lt;n&gt;" header is read when more than one entry is present, or when the only
        /// entry is such a header. Missing rows are created so that n rows exist, but rows are
        /// never removed, so a smaller n leaves the extra rows to be blanked by the base call.
        /// </summary>
        public override bool SetText(List<string> infos)
        {
            // A single plain entry is passed to the base call as it is. Several entries without
            // the header are rejected.
            if (infos.Count > 1 || (infos.Count == 1 && infos[0].StartsWith("$L")))
            {
                if (!infos[0].StartsWith("$L"))
                {
                    return false;
                }
                int rCnt = Convert.ToInt32(infos[0].Substring(2));
                if (RowCnt < rCnt)
                {
                    for (int i = RowCnt; i < rCnt; i++)
                    {
                        CreateLine();
                    }
                    ComputerSize();
                }
                infos.RemoveAt(0);
            }
            return base.SetText(infos);
        }

        /// <summary>
        /// Writes a "$L&lt;n&gt;" header and then every control's text line by line. It then drops
        /// trailing lines whose texts are all empty and updates the header each time.
        /// </summary>
        public override void GetText(List<string> infos)
        {
            int cnt = 0;
            foreach (ListCol col in m_Cols)
            {
                if (col.ColItem.ItemKey == "")
                    continue;
                cnt++;
            }

            // RowCnt is reset from the number of controls, because an earlier call may have
            // lowered it below the number of lines on the board.
            int rCnt = m_Items.Count / cnt;
            if (rCnt != RowCnt)
            {
                RowCnt = rCnt;
            }
            int headIdx = infos.Count;
            infos.Add("$L" + RowCnt);
            for (int i = 0; i < m_Items.Count; i++)
            {
                infos.Add(m_Items[i].ItemText);
            }
            bool notNull;
            // Each pass checks the last cnt entries and, if all are empty, removes that line and
            // lowers RowCnt. With 2 keyed columns and lines [a,b], [c,""], ["",""], only the third
            // line is dropped and the header becomes $L2. The controls themselves stay on the
            // board.
            while (RowCnt > 0) //去掉末尾空行
            {
                rCnt = infos.Count - 1;
                notNull = true;
                for (int i = 0; i < cnt; i++)
                {
                    if (infos[rCnt - i] != "")
                    {
                        notNull = false;
                        break;
                    }
                }
                if (!notNull)
                {
                    break;
                }
                RowCnt--;
                infos[headIdx] = "$L" + RowCnt;
                for (int i = 0; i < cnt; i++)
                {
                    infos.RemoveAt(infos.Count - 1);
                }
            }
        }
       

        /// <summary>
        /// Draws the column titles along the top and a line at each column's left edge, then the
        /// outer border.
        /// </summary>
        public override void Paint(Graphics g)
        {
            Pen pen = new Pen(Color.Black,1);
            foreach (ListCol col in m_Cols)
            {
                g.DrawString(col.Title, GetFont(col.FontSize), GetBrush(col.FontColor), X + col.X + 1, Y + 1);
                g.DrawLine(pen, X + col.X, Y , X + col.X, m_RectLayout.Bottom);
                    
            }            
            g.DrawLine(pen, X, Y + m_ColHeight, m_RectLayout.Right,Y + m_ColHeight);
            g.DrawRectangle(pen,m_RectLayout);
            pen.Dispose();
        }

        /// <summary>
        /// After X and Y, the fields come in groups of six per column: title, item key, minimum
        /// width, data type, colour and size. A blank colour means black and a blank size means
        /// FONT_SIZE. A parse error or a short final group returns false.
        /// </summary>
        public override bool LoadLayout(string layout)
        {
            try
            {
                string[] lays = layout.Split(new char[] { ',' });
                X = Convert.ToInt32(lays[0].Substring(2));
                Y = Convert.ToInt32(lays[1]) + START_Y;
                for (int i = 2; i < lays.Length; i += 6)
                {
                    AddCol(lays[i]);                    
                    ListCol col = m_Cols[m_Cols.Count - 1];
                    col.ColItem.ItemKey = lays[i + 1];
                    col.MinWidth = Convert.ToInt32(lays[i + 2]);
                    col.DataType = lays[i + 3];
                    if (lays[i + 4] != "" || lays[i+5] != "")
                    {                        
                        Color fColor = Color.Black;
                        if (lays[i + 4] != "")
                        {
                            fColor = Color.FromName(lays[i + 4]);
                        }
                        col.FontColor = fColor;
                        float fSize = FONT_SIZE;
                        if (lays[i + 5] != "")
                        {
                            fSize = Convert.ToSingle(lays[i + 5]);
                        }
                        col.FontSize = fSize;
                    }
                }
                // One empty line is created so the list starts with a row of controls.
                CreateLine();
                return ComputerSize();
            }
            catch
            {
                return false;
            }           
        }


        /// <summary>
        /// Removes every line's controls and the add-line button from the board. Columns and RowCnt
        /// are kept.
        /// </summary>
        public override void Clear()
        {
            foreach (ListCol cl in m_Cols)
            {
                foreach (AbstractItemView itemView in cl.Items)
                {
                    m_Board.Controls.Remove(itemView);
                }                
            }
            m_Board.Controls.Remove(m_AddLineBtn);
            base.Clear();
        }
    }
    /// <summary>
    /// 列表列
    /// </summary>
    public class ListCol
    {
        /// <summary>
        /// Reads and writes the title held by ColItem.
        /// </summary>
        public string Title { get { return ColItem.Title; } set { ColItem.Title = value; } }
        /// <summary>
        /// ColItem.ItemKey decides whether the column gets controls. An empty key makes a
        /// heading-only column.
        /// </summary>
        public FormItem ColItem = new FormItem();
        public string DataType = "";

        public int X;
        public int MinWidth;
        public int Width;
        public float FontSize = FormItemBase.FONT_SIZE;
        public Color FontColor = Color.Black;
        /// <summary>
        /// Holds one control per line, in line order.
        /// </summary>
        public List<AbstractItemView> Items = new List<AbstractItemView>();
    }

    /// <summary>
    /// 表单项: 标题和项目键
    /// </summary>
    public class FormItem
    {
        public string Title = "";
        public string ItemKey = "";

        /// <summary>
        /// 项目键，TableItem 的录入框 Tag 与项目键比较时使用
        /// </summary>
        public override string ToString()
        {
            return ItemKey;
        }
    }
}
