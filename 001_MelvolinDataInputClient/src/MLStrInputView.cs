/*
 * A multi-line text input built from rows of KanjiItem. The row texts are combined into Text and
 * split back out of it through ItemsStrUtil. Rows are pooled in MyItems, and LayoutView places the
 * first rowCnt of them and resizes the control. The view grows when a Text value, the add-row
 * button or overflowing input needs more rows. The key handlers make the rows act as one wrapped
 * text holding half of ColCharCnt characters per row. Enter, and typing into a full row, push text
 * down through FormatEnter. Backspace at the start of a row, or Delete at its end, pull text up
 * through FormatBackSpace. MyMask is true while those methods rewrite rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    public class MLStrInputView : InputViewBase
    {
        /// <summary>
        /// The default row count, set from RowCnt with a minimum of one. It is also the lowest row
        /// count used when Text is set.
        /// </summary>
        private int m_DefRowCnt = 5;
        /// <summary>
        /// The number of rows currently laid out. The reflow methods ignore rows at or beyond this
        /// count.
        /// </summary>
        private int m_CurRowCnt = 1;
        /// <summary>
        /// ColCharCnt, passed to each row as MaxLength. The wrapping logic fills only half of this
        /// many characters per row.
        /// </summary>
        private int m_LineCharCnt = 80;
        private bool MyMask = false;
        /// <summary>
        /// Set on every key down from the Control modifier, so KeyPress skips wrapping while Ctrl
        /// is held.
        /// </summary>
        private bool m_CtrlKey = false;
        private int RightMargin = 20;
        private int TopMargin = 60;
        private int LeftMargin = 10;
        private int BottomMargin = 20;
        private int RowHeight = 36;
        private System.Windows.Forms.Button btnAddRow;
        private List<KanjiItem> MyItems = new List<KanjiItem>();

        public MLStrInputView()
        {
            InitializeComponent();
            // Builds the default five rows up front. They come from the pool, so LayoutView later
            // reuses these same controls.
            for (int i = 0; i < m_DefRowCnt; i++)
            {
                KanjiItem item = this.GetKanjiItem(i);
                Controls.Add(item);
            }
        }

        public override void SetProperties(Dictionary<string, string> properties)
        {
            base.SetProperties(properties);

            if (properties.ContainsKey("ColCharCnt"))
            {
                m_LineCharCnt = Convert.ToInt32(properties["ColCharCnt"]);
            }
            if(properties.ContainsKey("RowCnt"))
            {
                m_DefRowCnt = Math.Max(1, Convert.ToInt32(properties["RowCnt"]));
            }
            
            LayoutView(m_DefRowCnt);
        }

        public override string Text
        {
            get
            {
                List<string> strs = new List<string>();
                foreach (IItemView itemView in ItemViews)
                {
                    strs.Add(itemView.ItemText);
                }
                return ItemsStrUtil.combStrs(strs);
            }
            set
            {
                m_ItemSelPos.Clear();
                try
                {
                    List<string> strs = ItemsStrUtil.divStr(value);
                    // The row count never drops below the default and grows to fit every line of
                    // the value. Example: a default of 5 and a 7-line value lay out 7 rows. Rows
                    // beyond the value's lines are cleared.
                    int newRowCnt = Math.Max(m_DefRowCnt, strs.Count);
                    if (newRowCnt != m_CurRowCnt)
                    {
                        LayoutView(newRowCnt);
                    }
                    for (int i = 0; i < ItemViews.Count; i++)
                    {
                        if (i < strs.Count)
                        {
                            ItemViews[i].ItemText = strs[i];
                        }
                        else
                        {
                            ItemViews[i].ItemText = "";
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                
            }
        }
        /// <summary>
        /// レイアウトをセットする
        /// </summary>
        /// <param name="rowCnt">行の数</param>
        private void LayoutView(int rowCnt)
        {
            // The current rows are detached first. The pooled controls for indexes 0 to rowCnt - 1
            // are then added again, so rows that stay keep their text.
            foreach (IItemView view in mItemViews)
            {
                Controls.Remove(view as Control);
            }
            mItemViews.Clear();
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("MaxLength", m_LineCharCnt.ToString());
            if (GetProperty("ImeMode") != null)
            {
                dic.Add("ImeMode", GetProperty("ImeMode"));
            }
            if (GetProperty("FreeInput") != null)
            {
                dic.Add("FreeInput", GetProperty("FreeInput"));
            }
            for (int i = 0; i < rowCnt; i++)
            {
                KanjiItem itemView = this.GetKanjiItem(i);
                itemView.SetProperties(dic);
                itemView.Location = new Point(this.LeftMargin, this.TopMargin + i * RowHeight);
                Controls.Add(itemView);
                // Rows that were not shown before are emptied, because a pooled row may still hold
                // text from an earlier, larger layout.
                if (i >= m_CurRowCnt)
                {
                    itemView.ItemText = "";
                }
            }//for
            m_CurRowCnt = rowCnt;
            // The width is the first row's width plus both side margins, so rowCnt must be at
            // least one. The height is 60 + 20 + 36 per row, for example 260 for five rows.
            this.Size = new System.Drawing.Size(this.LeftMargin + RightMargin + (mItemViews[0] as TextBox).Width, 
                this.TopMargin + BottomMargin + RowHeight * rowCnt);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnAddRow = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnAddRow
            // 
            this.btnAddRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddRow.Location = new System.Drawing.Point(808, 7);
            this.btnAddRow.Name = "btnAddRow";
            this.btnAddRow.Size = new System.Drawing.Size(86, 32);
            this.btnAddRow.TabIndex = 101;
            this.btnAddRow.Text = "行追加";
            this.btnAddRow.UseVisualStyleBackColor = true;
            this.btnAddRow.Click += new System.EventHandler(this.btnAddRow_Click);
            // 
            // MLStrInputView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.Controls.Add(this.btnAddRow);
            this.Margin = new System.Windows.Forms.Padding(11, 8, 11, 8);
            this.Name = "MLStrInputView";
            this.Size = new System.Drawing.Size(920, 140);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// KanjiItemを取得する
        /// </summary>
        /// <param name="idx">idx一般的には行数の数</param>
        /// <returns>KanjiItem</returns>
        private KanjiItem GetKanjiItem(int idx)
        {
            // Each index gets a row created once and reused afterwards. A new row is named
            // "inpItem" plus its index; the key handlers parse the index back from character 7 on
            // to find the row. Tab order follows the index plus two.
            if (idx < MyItems.Count)
            {
                return MyItems[idx];
            }
            else
            {
                KanjiItem inpView = new KanjiItem();
                inpView.IsEndPage = false;
                inpView.ItemIndex = idx;
                inpView.ItemText = "";
                inpView.ItemType = "KanjiItem";
                inpView.Name = "inpItem" + idx;
                inpView.TabIndex = idx + 2;
                MyItems.Add(inpView);
                inpView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.item_KeyPress);
                inpView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.item_KeyDown);
                return inpView;
            }
        }

        private void btnAddRow_Click(object sender, EventArgs e)
        {
            // Grows the view by one row, keeping the current text, then focuses the last row held
            // in the pool.
            this.LayoutView(m_CurRowCnt + 1);
            MyItems[MyItems.Count - 1].Focus();
        }
        /// <summary>
        /// item_KeyPressは行データを自動的に繰り上がる・繰り下がる
        /// 又、行内にデータが十分に満足てない場合、行内の文字数は自動的に隣りから数文字取り
        /// し、補う。(折り返し対応)
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">KeyPressEventArgs</param>
        private void item_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter never inserts a character. At the end of a row it does nothing; elsewhere, the
            // text after the caret moves into the following rows through FormatEnter.
            if (e.KeyChar == '\r')
            {
                e.KeyChar = '\0';
                TextBox inp = (TextBox)sender;
                int selStart = inp.SelectionStart;
                if (selStart >= inp.Text.Length)
                {
                    return;
                }
                int id = Convert.ToInt32(inp.Name.Substring(7));
                this.FormatEnter(id, selStart);
            }
            else if (e.KeyChar == (char)Keys.Back)
            {
                TextBox inp = (TextBox)sender;
                // Backspace is handled only at the start of a row, where it joins this row onto
                // the previous one. Anywhere else, the TextBox deletes as usual.
                if (inp.SelectionStart != 0)
                {
                    return;
                }
                e.KeyChar = '\0';
                int id = Convert.ToInt32(inp.Name.Substring(7));
                this.FormatBackSpace(id);
            }
            else
            {
                if (!this.m_CtrlKey)
                {
                    // Applies when the row already holds half of ColCharCnt characters. At the end
                    // of the row, the key is left to the TextBox. Elsewhere, the row's last
                    // character is pushed down through FormatEnter, and the row becomes the first
                    // iHalf characters of the text with the key inserted. Example: with ColCharCnt
                    // 80 and a 40-character row, typing at position 10 keeps 40 characters here
                    // and moves the old 40th character to the next row.
                    int iHalf = this.m_LineCharCnt / 2;
                    TextBox inp = (TextBox)sender;
                    if (inp.Text.Length == iHalf)
                    {
                        int selStart = inp.SelectionStart;
                        if (selStart == iHalf)
                        {
                            return;
                        }
                        string text = inp.Text.Substring(0, selStart) + e.KeyChar + inp.Text.Substring(selStart + inp.SelectionLength);
                        if (text.Length > iHalf)
                        {
                            e.KeyChar = '\0';
                            this.FormatEnter(Convert.ToInt32(inp.Name.Substring(7)), iHalf - 1);
                            this.MyMask = true;
                            inp.Focus();
                            inp.Text = text.Substring(0, iHalf);
                            inp.SelectionStart = Math.Min(selStart + 1, iHalf);
                            inp.SelectionLength = 0;
                            if (e.Handled)
                            {
                                this.EndHint();
                            }
                            this.MyMask = false;
                        }
                    }
                }
            }
        }

        private void item_KeyDown(object sender, KeyEventArgs e)
        {
            m_CtrlKey = e.Control;
            // Delete at the end of a row pulls the next row up through FormatBackSpace. Anywhere
            // else, Delete works normally.
            if (e.KeyCode == Keys.Delete)
            {
                TextBox textBox = (TextBox)sender;
                if (textBox.SelectionStart < textBox.Text.Length)
                {
                    return;
                }
                e.Handled = true;
                int sid = Convert.ToInt32(textBox.Name.Substring(7)) + 1;
                this.FormatBackSpace(sid);
            }
        }
        /// <summary>
        /// backspace-key:行の前のデータを保つ・選択がない時に行を自動的に繰り下げる
        /// </summary>
        /// <param name="inpID">始めの行の位置</param>
        private void FormatBackSpace(int inpID)
        {
            // Row 0 has no row above to join onto, and rows at or beyond m_CurRowCnt are not
            // shown, so both are ignored.
            if (inpID < 1 || inpID >= m_CurRowCnt)
            {
                return;
            }
            MyMask = true;
            int iHalf = m_LineCharCnt / 2;
            // The row is joined to the one above, and the rows below are collected and emptied.
            // The list is then rewrapped so each entry holds at most iHalf characters, with the
            // overflow carried to the front of the next entry. Example: with iHalf 40, a
            // 30-character row above and a 20-character current row give an entry of 50. It keeps
            // 40 characters, and 10 carry into the next entry.
            List<string> str = new List<string>();
            int iLength = mItemViews[inpID - 1].ItemText.Length;
            str.Add(mItemViews[inpID - 1].ItemText + mItemViews[inpID].ItemText);
            int num2 = inpID + 1;
            while (num2 < m_CurRowCnt)
            {
                str.Add(mItemViews[num2].ItemText);
                mItemViews[num2].ItemText = "";
                num2++;
            }
            string txt = "";
            for (int i = 0; i < str.Count; i++)
            {
                if (txt != "")
                {
                    str[i] = txt + str[i];
                    txt = "";
                }
                if (str[i].Length > iHalf)
                {
                    txt = str[i].Substring(iHalf);
                    str[i] = str[i].Substring(0, iHalf);
                }
            }
            if (txt != "")
            {
                str.Add(txt);
            }
            for (int i = 0; i < str.Count; i++)
            {
                mItemViews[inpID + i - 1].ItemText = str[i];
            }
            // This clears the row after the last filled row, when such a row exists.
            if (inpID + str.Count - 1 < m_CurRowCnt)
            {
                mItemViews[inpID + str.Count - 1].ItemText = "";
            }
            TextBox textBox = (TextBox)mItemViews[inpID - 1];
            textBox.Focus();
            // The caret is placed where the joined text begins, at the old length of the row
            // above.
            textBox.SelectionStart = iLength;
            textBox.SelectionLength = 0;
            MyMask = false;
        }
        /// <summary>
        /// 該当な位置からカーソルの後のデータを移動次の行に残し、行の後のデータを自動的にひとつ下げる
        /// </summary>
        /// <param name="inpID">行の位置</param>
        /// <param name="SelStart">カーソルの位置</param>
        private void FormatEnter(int inpID, int SelStart)
        {
            // Rows at or beyond the current row count are ignored.
            if (inpID >= m_CurRowCnt)
            {
                return;
            }
            // The row keeps the text before SelStart; the text from SelStart on is carried into
            // the following rows.
            string inpText = mItemViews[inpID].ItemText.Substring(0, SelStart);
            string text2 = mItemViews[inpID].ItemText.Substring(SelStart);
            MyMask = true;
            int iHalfLineCharCnt = m_LineCharCnt / 2;
            mItemViews[inpID].ItemText = inpText;
            for (int i = inpID + 1; i < m_CurRowCnt; i++)
            {
                string s = text2 + mItemViews[i].ItemText;
                // The carried text stops at the first row it fits in; otherwise it overflows
                // downward, and anything left after the last row goes into added rows.
                if (s.Length <= iHalfLineCharCnt)
                {
                    TextBox box1 = (TextBox)mItemViews[i];
                    box1.Text = s;
                    box1.Focus();
                    box1.SelectionStart = 0;
                    box1.SelectionLength = 0;
                    text2 = "";
                    break;
                }
                mItemViews[i].ItemText = s.Substring(0, iHalfLineCharCnt);
                text2 = s.Substring(iHalfLineCharCnt);
                if (i == 4)
                {
                    TextBox box2 = (TextBox)mItemViews[i];
                    box2.Focus();
                }
            }
            // Each leftover chunk of up to iHalf characters adds a new row through LayoutView and
            // is written there, and focus moves to the newest row.
            while (text2 != "")
            {
                LayoutView(m_CurRowCnt + 1);
                TextBox box3 = (TextBox)mItemViews[m_CurRowCnt - 1];
                box3.Text = text2.Length > iHalfLineCharCnt ? text2.Substring(0, iHalfLineCharCnt) : text2;
                text2 = text2.Length > iHalfLineCharCnt ? text2.Substring(iHalfLineCharCnt) : "";
                box3.Focus();
                box3.SelectionStart = 0;
                box3.SelectionLength = 0;
            }
            MyMask = false;
        }
    }
}
