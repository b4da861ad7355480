/*
 * An input view whose items are multiline text columns laid out from right to left. It starts with
 * a default number of columns and grows through the add-column button, Ctrl+M, or a Text value
 * with more parts. Created columns are cached in MyItems and reused whenever the layout is
 * rebuilt, so LayoutView only removes and re-adds controls. Text joins column texts up to the
 * first empty one, and validation rejects empty columns between filled ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    public class TrdCnInputView : InputViewBase
    {
        private IContainer components;

        #region Designer definition
        private Button btnAddCol;
        /// <summary>
        /// Minimum column count used by Text and SetProperties; ColCnt sets it, at least 1.
        /// </summary>
        private int m_DefColCnt = 5;
        /// <summary>
        /// Number of columns in the current layout; it stays 1 until the first LayoutView, as the
        /// constructor adds its columns directly.
        /// </summary>
        private int m_CurColCnt = 1;
        /// <summary>
        /// Maximum characters per column, passed to each item as MaxLength; half of it triggers the
        /// automatic move to the next column.
        /// </summary>
        private int m_LineCharCnt = 60;
        private int RightMargin = 30;
        private int TopMargin = 60;
        private int LeftMargin = 30;
        private int BottomMargin = 20;
        private int ColWidth = 50;

        public TrdCnInputView()
        {
            this.InitializeComponent();

            for (int i = 0; i < m_DefColCnt; i++)
            {
                TrdCnItem item=GetTrdCnItem(i);
                this.Controls.Add(item);
            }
        }

        private void TrdCnInputView_Load(object sender, EventArgs e)
        {
        }

        public override string Text
        {
            get
            {
                List<string> rets = new List<string>();

                foreach (IItemView iv in this.ItemViews)
                {
                    // Reading stops at the first empty column, so text in columns after a gap is
                    // not returned.
                    if (iv.ItemText == "") break;
                    rets.Add(iv.ItemText);
                }

                return ItemsStrUtil.combStrs(rets);
            }



            set
            {
                m_ItemSelPos.Clear();



                try
                {
                    List<string> values= ItemsStrUtil.divStr(value);
                    // Column count is the larger of the default and the number of parts, e.g. 7
                    // parts with a default of 5 give 7 columns; the layout is rebuilt only when
                    // that count changes.
                    int cnt = Math.Max(m_DefColCnt, values.Count);

                    if (cnt!=m_CurColCnt)
                    {
                        LayoutView(cnt);
                    }

                    for (int i = 0; i < this.ItemViews.Count; i++)
                    {
                        if (i < values.Count)
                        {
                            this.ItemViews[i].ItemText = values[i];
                        }
                        else
                        {
                            this.ItemViews[i].ItemText = "";
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private List<TrdCnItem> MyItems = new List<TrdCnItem>();

        public override void SetProperties(Dictionary<string, string> properties)
        {
            base.SetProperties(properties);
            if (properties.ContainsKey("ColCharCnt"))
            {
                this.m_LineCharCnt = Convert.ToInt32( properties["ColCharCnt"]);
            }
            if (properties.ContainsKey("ColCnt"))
            {
                this.m_DefColCnt = Math.Max(1,Convert.ToInt32(properties["ColCnt"]));
            }

            // Always rebuilds with the default count, which can drop columns added earlier.
            LayoutView(this.m_DefColCnt);
        }

        /// <summary>
        /// Returns the cached item at idx or creates, wires and caches a new one; callers ask for
        /// indexes in ascending order from 0, so the cache position matches ItemIndex.
        /// </summary>
        private TrdCnItem GetTrdCnItem(int idx)
        {
            if (idx < this.MyItems.Count)
            {
                return this.MyItems[idx];
            }

            TrdCnItem item = new TrdCnItem();
            item.IsEndPage = false;
            item.ItemIndex = idx;
            item.ItemText = "";
            item.ItemType = "TrdCnItem";
            item.Multiline = true;
            item.Name = "inpItem" + idx;
            item.ImeMode = System.Windows.Forms.ImeMode.On;
            item.TextChanged += new System.EventHandler(this.item_TextChanged);
            item.KeyUp += new KeyEventHandler(item_KeyUp);
            this.MyItems.Add(item);
            return item;
        }

        void item_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode ==  Keys.M)
            {
                this.LayoutView(this.m_CurColCnt + 1);
                this.MyItems[this.MyItems.Count - 1].Focus();
            }
        }

        private void item_TextChanged(object sender, EventArgs e)
        {
            TrdCnItem item=(TrdCnItem)sender;

            // Moves on when the length equals exactly half of m_LineCharCnt, using integer
            // division: 60 gives 30.
            if (item.TextLength == this.m_LineCharCnt/2)
            {
                this.SelectNextControl(((Control)sender), true, true, false, false);
            }
        }

        /// <summary>
        /// Removes every current view and adds colCnt cached items, column i at x = LeftMargin +
        /// (colCnt - i - 1) * ColWidth, so column 0 is rightmost. With 5 columns, column 0 sits at
        /// 230 and column 4 at 30, and the width becomes 30 + 30 + 50 * 5 = 310.
        /// </summary>
        private void LayoutView(int colCnt)
        {
            foreach (IItemView iv in this.mItemViews)
            {
                this.Controls.Remove((Control)iv);
            }
            this.mItemViews.Clear();

            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties.Add("MaxLength", this.m_LineCharCnt.ToString());

            for (int i = 0; i < colCnt; i++)
            {
                TrdCnItem item = GetTrdCnItem(i);
                item.SetProperties(properties);
                item.Location = new Point(this.LeftMargin + (colCnt - i - 1) * this.ColWidth, TopMargin);
                this.Controls.Add(item);
                // Columns beyond the previous count are cleared so a reused item from an earlier,
                // wider layout does not bring back old text; this relies on m_CurColCnt still
                // holding the old count.
                if (i >=m_CurColCnt) item.ItemText = "";
            }
            this.m_CurColCnt = colCnt;

            this.Size = new Size(this.LeftMargin + this.RightMargin + this.ColWidth * colCnt,
               this.TopMargin + this.BottomMargin + ((TextBox)this.mItemViews[0]).Height);
        }


        public override void InputView_OnValidating(object sender, CancelEventArgs e)
        {
            My.mHaveInputErr = false;

            int cnt = 0;
            //向前获得非空的Item个数
            for (int i = this.ItemViews.Count; i > 0; i--)
            {
                if (this.ItemViews[i-1].ItemText != "")
                {
                    cnt = i;
                    break;
                }
            }

            StringBuilder retStr = new StringBuilder();
            for (int i = 0; i < cnt; i++)
            {
                if (this.ItemViews[i].ItemText == "")
                {
                    MessageBox.Show("录入内容之间不要有空列！", "错误信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    My.mHaveInputErr = true;
                    return;
                }
                retStr.Append(this.ItemViews[i].ItemText);
            }
            

            if (My.MainForm == null) return;
            if (!My.MainForm.WorkName.StartsWith("E") && !My.MainForm.WorkName.StartsWith("SM")) return;

            if (My.CurItemIdx < this.ItemViews.Count - 1)
            {
            }
        }

        private void btnAddCol_Click(object sender, EventArgs e)
        {
            this.LayoutView(this.m_CurColCnt + 1);
            this.MyItems[this.MyItems.Count-1].Focus();
        }
        #endregion


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnAddCol = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnAddCol
            // 
            this.btnAddCol.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddCol.Location = new System.Drawing.Point(392, 1);
            this.btnAddCol.Name = "btnAddCol";
            this.btnAddCol.Size = new System.Drawing.Size(86, 28);
            this.btnAddCol.TabIndex = 100;
            this.btnAddCol.TabStop = false;
            this.btnAddCol.Text = "列追加";
            this.btnAddCol.UseVisualStyleBackColor = true;
            this.btnAddCol.Click += new System.EventHandler(this.btnAddCol_Click);
            // 
            // TrdCnInputView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnAddCol);
            this.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(11, 8, 11, 8);
            this.Name = "TrdCnInputView";
            this.Size = new System.Drawing.Size(494, 590);
            this.Load += new System.EventHandler(this.TrdCnInputView_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
