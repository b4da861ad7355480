/*
 * Drop-down suggestion list shown under a TextBox. The caller passes the input's text split into
 * words, the index of the word being completed, and the candidate WordInfo items. Choosing a
 * candidate with Enter or Right replaces that word, joins the words back into the TextBox with
 * single spaces, increments the candidate's UseFrequency and hides the list. Up on the first item
 * or Down on the last returns focus to the TextBox. The control hides itself on load and shows
 * again only when SetWords receives candidates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MELVOLIN.ZenvoTec.Utils
{
    public class WordTip : UserControl
    {
        #region 變數宣告

        private ListBox lbList;

        private System.ComponentModel.IContainer components = null;
  
        /// <summary>
        /// 文字輸入框控制項
        /// </summary>
        private TextBox m_Input = null;

        /// <summary>
        /// 行高
        /// </summary>
        private int m_LineHeight = 0;

        /// <summary>
        /// 單字列表
        /// </summary>
        private string[] m_Words = null;

        /// <summary>
        /// 最大高度
        /// </summary>
        private int HeightMax = 300;

        /// <summary>
        /// 單字的排序
        /// </summary>
        private int m_WordIdx = 0;

        #endregion

        public WordTip()
        {
            InitializeComponent();
        }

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
            this.lbList = new System.Windows.Forms.ListBox();
            this.SuspendLayout();

            this.lbList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbList.Location = new System.Drawing.Point(0, 0);
            this.lbList.Name = "lbList";
            this.lbList.Size = new System.Drawing.Size(350, 208);
            this.lbList.TabIndex = 0;
            this.lbList.Enter += new System.EventHandler(this.lbList_Enter);
            this.lbList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbList_KeyDown);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lbList);
            this.Name = "WordTip";
            this.Size = new System.Drawing.Size(412, 330);
            this.Load += new System.EventHandler(this.WordTip_Load);
            this.Resize += new System.EventHandler(this.WordTip_Resize);
            this.ResumeLayout(false);
        }

        private void WordTip_Load(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Called whenever the candidates change; an empty list hides the control but still stores
        /// words and idx. The width follows the input, and the height allows one line per candidate
        /// up to HeightMax: a line height of 16 with 30 candidates gives min(300, 480) = 300.
        /// </summary>
        public void SetWords(TextBox input, string[] words , int idx, List<WordInfo> ds)
        {
            m_WordIdx = idx;
            m_Words = words;

            if (ds.Count == 0)
                this.Hide();
            else
            {
                m_Input = input;

                this.Width = m_Input.Width;
                
                lbList.Font = m_Input.Font;

                // The line height is measured once, from the first candidate in the list's font,
                // and then reused; later font changes are not measured again.
                if (m_LineHeight == 0)
                {
                    // 量測字串的大小            
                    Graphics g = this.CreateGraphics();
                    Size s = Size.Truncate(g.MeasureString(ds[0].Word, lbList.Font));
                    m_LineHeight = s.Height + 1;
                }
                
                // DisplayMember is set before DataSource so the list shows each item's DispWord.
                lbList.DisplayMember = "DispWord";

                lbList.DataSource = ds;
                this.Height = Math.Min(HeightMax , m_LineHeight * ds.Count);

                if (!this.Visible)
                    this.Visible = true;

                // With the selection cleared, no item is chosen until the list gets focus, when
                // lbList_Enter selects the first item.
                lbList.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Returns an empty string when nothing is selected. Otherwise it counts one use and
        /// returns the whole rebuilt text, not just the word.
        /// </summary>
        private string GetCurWord()
        {
            if(lbList.SelectedIndex < 0)
                return "";

            WordInfo wif = (WordInfo)lbList.SelectedItem;
            wif.UseFrequency++;
            return GetResultText(wif.RealWord);
        }

        /// <summary>
        /// Does the same as GetCurWord for an item chosen by index; an out-of-range index returns
        /// an empty string and leaves m_Words untouched.
        /// </summary>
        public string GetWord(int idx)
        {
            if (idx < 0 || idx >= lbList.Items.Count)
                return "";

            WordInfo wif = (WordInfo)lbList.Items[idx];
            wif.UseFrequency++;
            return GetResultText(wif.RealWord);

        }

        /// <summary>
        /// Stores the word in m_Words at m_WordIdx, which is the caller's array, then joins all
        /// words with single spaces. For example, {"go","hom","now"} with idx 1 and "home" gives
        /// "go home now". SetWords must have run first, and m_WordIdx must lie within the array.
        /// </summary>
        private string GetResultText(string word)
        {
            this.m_Words[this.m_WordIdx] = word;

            string atext = this.m_Words[0];
            for (int i = 1; i < this.m_Words.Length; i++)
                atext += " " + this.m_Words[i];

            return atext;
        }

        private void lbList_Enter(object sender, EventArgs e)
        {
            if (lbList.Items.Count > 0)
            {
                lbList.SelectedIndex = 0;
                lbList.Focus();
            }
        }

        private void lbList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Right)
            {
                if (lbList.SelectedIndex < 0)
                    return;

                // The caret position is read before Text is replaced, and the caret then moves to
                // the first space at or after it. Example: "go hom now" with the caret at 6
                // becomes "go home now", and the space at 7 puts the caret right after "home"; if
                // no space follows, the caret goes to the end.
                int curP = m_Input.SelectionStart;

                m_Input.Text = GetCurWord();

                // 將下一個單字的辨識，置換到下一個單位
                curP = m_Input.Text.IndexOf(' ', Math.Min(curP, m_Input.Text.Length));

                if (curP < 0)
                    curP = m_Input.Text.Length;

                this.Visible = false;

                m_Input.Focus();
                m_Input.SelectionStart = curP;
                m_Input.SelectionLength = 0;

                // Marking the key handled stops the ListBox from acting on it as well.
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Up)
            {
                // Up returns to the input, with the caret at the end, only from the top item;
                // elsewhere the ListBox moves the selection itself.
                if (lbList.SelectedIndex == 0)
                {
                    m_Input.Focus();
                    m_Input.SelectionStart = m_Input.Text.Length;
                }
            }
            else if (e.KeyCode == Keys.Down)
            {
                if (lbList.SelectedIndex == lbList.Items.Count - 1)
                {
                    m_Input.Focus();
                    m_Input.SelectionStart = m_Input.Text.Length;
                }
            }
        }

        /// <summary>
        /// Keeps the list filling the control as SetWords changes its width and height.
        /// </summary>
        private void WordTip_Resize(object sender, EventArgs e)
        {
            lbList.Width = this.Width;
            lbList.Height = this.Height;
        }
    }
}
