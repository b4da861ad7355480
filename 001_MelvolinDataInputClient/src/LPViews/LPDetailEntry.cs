/*
 * Collects item views added as child controls of this control into ItemViews, arranged in detail
 * rows (LPDetailLine), and presents them to the input client through IInputView. The Text getter
 * joins every item view's text with ItemsStrUtil.combStrs, and the setter splits a value with
 * divStr, adding or freeing rows so all items fit before filling the views in order. Rows that are
 * freed stay cached in m_MakLines and CreateLine reuses them. Each item view's key, mouse,
 * validation, error and next-item events are wired once and re-raised from this control; Up and
 * Down arrows move between views, next-item events skip disabled views, and the last view leads to
 * the next page. A 500 ms timer blinks a red hint in a strip near the top, and caret positions are
 * remembered across focus changes.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client.LPViews
{
    /// <summary>
    /// 明細列入力エリア
    /// </summary>
    public class LPDetailEntry : UserControl, IInputView
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnAddLine;

        /// <summary>
        /// Every collected IItemView in the order it was added. Its indices drive Text, navigation
        /// and GetCurrentIndex, and each addition triggers event wiring in mItemViews_OnItemAdded.
        /// </summary>
        private CollectionBase<IItemView> m_ItemViews = new CollectionBase<IItemView>();
        /// <summary>
        /// Name/value pairs stored by SetProperty and returned by GetProperty; nothing else in this
        /// control reads them.
        /// </summary>
        private Dictionary<string, string> m_PropCollection = new Dictionary<string, string>();
        /// <summary>
        /// Item index and caret position recorded when an item view loses focus, used once by
        /// InputViewBase_GotFocus to put the caret back when the same item regains focus.
        /// </summary>
        private ItemSelPos m_ItemSelPos = new ItemSelPos();//2017/3/1
        /// <summary>
        /// Each tick repaints the hint strip and flips m_HindFlg, which makes the hint blink.
        /// </summary>
        private Timer m_AlertTimer = new Timer();
        /// <summary>
        /// Current hint text; when it is empty, OnPaint draws no hint.
        /// </summary>
        private string m_Hind = "";
        /// <summary>
        /// The hint is drawn only while this is true at paint time.
        /// </summary>
        private bool m_HindFlg = true;

        /// <summary>
        /// Rows currently in use, in display order.
        /// </summary>
        List<LPDetailLine> m_Lines = new List<LPDetailLine>();
        /// <summary>
        /// Every row ever built, indexed by row number. Rows dropped from m_Lines stay here so
        /// CreateLine can reactivate them instead of constructing new ones.
        /// </summary>
        List<LPDetailLine> m_MakLines = new List<LPDetailLine>();

        public LPDetailEntry()
        {
            InitializeComponent();

            // The timer runs from construction onward; while the hint is empty its ticks only
            // repaint a blank strip.
            m_AlertTimer.Enabled = true;
            m_AlertTimer.Interval = 500;
            m_AlertTimer.Tick += new EventHandler(timer_Tick);
            // Hooked before the first row is created, so any item view that row adds as a child
            // control is already collected.
            this.ControlAdded += new ControlEventHandler(pnlItems_ControlAdded);
            // Registered before CreateLine so views collected for the first row get their events
            // wired.
            m_ItemViews.OnItemAdded += new EventHandler<CollectionEventArgs<IItemView>>(mItemViews_OnItemAdded);

            // The control always starts with one row.
            CreateLine();//第一列

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnAddLine = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(78, 30);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "项目名称";
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(556, 3);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(108, 29);
            this.btnHelp.TabIndex = 1;
            this.btnHelp.Text = "显示录入帮助";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnAddLine
            // 
            this.btnAddLine.Location = new System.Drawing.Point(670, 3);
            this.btnAddLine.Name = "btnAddLine";
            this.btnAddLine.Size = new System.Drawing.Size(74, 29);
            this.btnAddLine.TabIndex = 2;
            this.btnAddLine.Text = "行追加";
            this.btnAddLine.UseVisualStyleBackColor = true;
            this.btnAddLine.Click += new System.EventHandler(this.btnAddLine_Click);
            // 
            // LPDetailEntry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnAddLine);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "LPDetailEntry";
            this.Size = new System.Drawing.Size(1200, 622);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region 自定义事件

        public event EventHandler<NextItemEventArgs> OnNextItem;
        public event EventHandler<NextPageEventArgs> OnNextPage;
        public event KeyEventHandler OnKeyDownEvent;
        public event KeyEventHandler OnKeyUpEvent;
        public event KeyPressEventHandler OnKeyPressEvent;
        public event MouseEventHandler OnMouseDownEvent;
        public event MouseEventHandler OnMouseUpEvent;
        public event MouseEventHandler OnMouseMoveEvent;
        public event CancelEventHandler OnValidatingEvent;
        public event EventHandler<ErrorEventArgs> OnErrorEvent;

        /// <summary>
        /// My.RunTime.EndItem runs after the subscribers, and also when there are none.
        /// </summary>
        protected internal void RaiseOnNextItem(NextItemEventArgs e)
        {
            if (this.OnNextItem != null)
                this.OnNextItem(this, e);
            My.RunTime.EndItem();
        }

        protected internal void RaiseOnNextPage(NextPageEventArgs e)
        {
            if (this.OnNextPage != null)
                this.OnNextPage(this, e);
        }

        protected internal void RaiseOnKeyDownEvent(object sender, KeyEventArgs e)
        {
            if (this.OnKeyDownEvent != null)
                this.OnKeyDownEvent(sender, e);
        }

        protected internal void RaiseOnKeyUpEvent(object sender, KeyEventArgs e)
        {
            if (this.OnKeyUpEvent != null)
                this.OnKeyUpEvent(sender, e);
        }

        protected internal void RaiseOnKeyPressEvent(object sender, KeyPressEventArgs e)
        {
            if (this.OnKeyPressEvent != null)
                this.OnKeyPressEvent(sender, e);
        }

        protected internal void RaiseOnMouseDownEvent(object sender, MouseEventArgs e)
        {
            if (this.OnMouseDownEvent != null)
                this.OnMouseDownEvent(sender, e);
        }

        protected internal void RaiseOnMouseUpEvent(object sender, MouseEventArgs e)
        {
            if (this.OnMouseUpEvent != null)
                this.OnMouseUpEvent(sender, e);
        }

        protected internal void RaiseOnMouseMoveEvent(object sender, MouseEventArgs e)
        {
            if (this.OnMouseMoveEvent != null)
                this.OnMouseMoveEvent(sender, e);
        }

        protected internal void RaiseOnValidatingEvent(object sender, CancelEventArgs e)
        {
            if (this.OnValidatingEvent != null)
                this.OnValidatingEvent(sender, e);
        }

        protected internal void RaiseOnErrorEvent(object sender, ErrorEventArgs e)
        {
            if (this.OnErrorEvent != null)
                this.OnErrorEvent(sender, e);
        }

        #endregion 自定义事件
        #region ヒント表示
        /// <summary>
        /// ヒントメッセージ調査開始のメソッド
        /// </summary>
        /// <param name="hint">ヒントメッセージ内容</param>
        public virtual void BeginHint(string hint)
        {
            // The timer then blinks the stored text; it is visible whenever m_HindFlg is true at
            // paint time.
            this.m_Hind = hint;
            m_HindFlg = true;
            m_AlertTimer.Start();
        }

        /// <summary>
        /// ヒントメッセージ調査完了のメソッド
        /// </summary>
        public virtual void EndHint()
        {
            // Stops blinking, clears the text and invalidates the hint strip so the next paint
            // erases it.
            m_AlertTimer.Stop();
            this.m_Hind = "";
            m_HindFlg = false;
            Rectangle Area = new Rectangle(0, 26, this.Width, 28);
            this.Invalidate(Area);
        }

        /// <summary>
        /// ヒントメッセージエリア再描画
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            Pen pen = new Pen(Color.Black, 1);

            // Each row in use is outlined with a one-pixel black rectangle at that row's bounds.
            foreach (LPDetailLine line in m_Lines)
            {
                Rectangle rect = new Rectangle(line.X, line.Y , line.Width , line.Height );
                e.Graphics.DrawRectangle(pen , rect);
            }
            pen.Dispose();

            //ヒント表示エリア再描画
            Brush brush = new SolidBrush(this.BackColor);
            // The strip is always cleared to the background first, so a hidden blink phase or an
            // emptied hint erases the earlier text.
            e.Graphics.FillRectangle(brush, new Rectangle(0, 26, 500, 28));
            if (m_Hind != "" && m_HindFlg == true)
                e.Graphics.DrawString(m_Hind, this.Font, Brushes.Red, 1, 26);
            brush.Dispose();
        }
        #endregion ヒント表示

        #region IInputView 成员

        /// <summary>
        /// 入力エリアの実体
        /// </summary>
        public override string Text
        {
            get
            {
                // Texts are joined in ItemViews order; an empty item view contributes an empty
                // string.
                List<string> lst = new List<string>();
                foreach (IItemView itemView in this.ItemViews)
                {
                    lst.Add(itemView.ItemText);
                }

                return ItemsStrUtil.combStrs(lst);
            }
            set
            {
                // The remembered caret is cleared so a focus change after new content does not
                // restore a stale position.
                m_ItemSelPos.Clear();//2017/3/1 更新前后のカーソル位置クリアロジック

                try {
                    // divStr turns the combined string back into a list of item texts.
                    List<string> Items = ItemsStrUtil.divStr(value);
                    // The division rounds up so a partial row gets a line, and an empty value still
                    // yields one row. For example, 7 items with an ItemCnt of 3 gives 3 rows. The
                    // loop below then fills every view in order and blanks any view past the last
                    // item; items past the view count are ignored.
                    int rowCnt = Math.Max(1, (Items.Count + LPDetailLine.ItemCnt - 1) / LPDetailLine.ItemCnt );
                    // Rows are added or freed only when the needed count differs from the rows in
                    // use.
                    if (rowCnt != m_Lines.Count)
                    {
                        this.LayoutView(rowCnt);
                    }
                    for (int i = 0; i < this.ItemViews.Count; i++)
                    {
                        if (i < Items.Count)
                            this.ItemViews[i].ItemText = Items[i];
                        else
                            this.ItemViews[i].ItemText = "";
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while splitting, laying out or filling is shown in a message
                    // box, and the rows and texts already set stay as they are.
                    MessageBox.Show(ex.Message);
                }
            }
        }
        /// <summary>
        /// Makes the number of rows in use equal rowCnt. When shrinking, FreeItems is called on
        /// each row from index rowCnt to the end, and that row is removed from m_Lines but kept in
        /// m_MakLines. When shrinking, rowCnt must be at least 1, which the Text setter guarantees.
        /// </summary>
        private void LayoutView(int rowCnt)
        {
            if (rowCnt < m_Lines.Count)
            {
                while (rowCnt < m_Lines.Count)
                {
                    m_Lines[rowCnt].FreeItems(); 
                    m_Lines.RemoveAt(rowCnt);
                }
                // The height fits the last kept row plus a 10-pixel margin; a last row at Y 100
                // with height 30 gives 140.
                this.Height = m_Lines[rowCnt - 1].Y + m_Lines[rowCnt - 1].Height + 10;

                return;
            }
            
            // When growing, CreateLine runs once per missing row and reuses cached rows first.
            for (int i = m_Lines.Count; i < rowCnt; i++)
            {
                this.CreateLine();
            }
        }
        /// <summary>
        /// ReadOnly, Label, Status and IsUsing are fixed at false, empty, empty and true, and their
        /// setters discard the value.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return false;
            }
            set
            {
                
            }
        }

        public string Label
        {
            get { return ""; }
            set { }
        }

        public string Status
        {
            get
            {
                return "";
            }
            set
            {

            }
        }

        public bool IsUsing
        {
            get
            {
                return true;
            }
            set
            {

            }
        }

        public CollectionBase<IItemView> ItemViews
        {
            get
            {
                return m_ItemViews;
            }
        }

        public void GetFocus()
        {
            // With no item views this does nothing; otherwise the first view takes focus.
            if (this.ItemViews.Count == 0)
                return;
            this.ItemViews[0].GetFocus();
        }

        /// <summary>
        /// Returns the index of the first focused view, or 0 when none has focus, which is the same
        /// result as the first view having focus.
        /// </summary>
        public int GetCurrentIndex()
        {
            int iRet = 0;
            for (int i = 0; i < this.ItemViews.Count; i++)
            {
                if ((this.ItemViews[i] as TextBox).Focused)
                {
                    iRet = i;
                    break;
                }
            }
            return iRet;
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        /// <param name="properties">プロパティコレクション</param>
        public void SetProperties(Dictionary<string, string> properties)
        {
            // A null dictionary is ignored; otherwise each entry goes through SetProperty, so
            // existing names are overwritten and new ones added.
            if (properties == null)
                return;
            foreach (string propItem in properties.Keys)
            {
                this.SetProperty(propItem, properties[propItem]);
            }
        }

        /// <summary>
        /// 指定プロパティ
        /// </summary>
        /// <param name="name">プロパティの名前</param>
        /// <param name="value">プロパティの値</param>
        public void SetProperty(string name, string value)
        {
            if (m_PropCollection.ContainsKey(name))
                m_PropCollection[name] = value;
            else
                m_PropCollection.Add(name, value);
        }

        public string GetProperty(string name)
        {
            // Unknown names give null.
            if (m_PropCollection.ContainsKey(name))
                return m_PropCollection[name];
            else
                return null;
        }

        public void SetEndPage(bool isEndPage)
        {
        }

        #endregion

        #region プライベートイベント
        /// <summary>
        /// Wires a newly collected item view to this control's handlers. IsRegEvent is set last, so
        /// a view added to the collection again is not subscribed twice and its events are not
        /// raised twice. For an item that is not an AbstractItemView or TextBox, the cast gives
        /// null, the exception is swallowed, and wiring stops partway.
        /// </summary>
        private void mItemViews_OnItemAdded(object sender, CollectionEventArgs<IItemView> e)
        {
            try
            {
                if ((e.Item as AbstractItemView).IsRegEvent)
                {
                    return;//すでに登録済みの場合、処理しない。
                }

                e.Item.OnKeyDownEvent += new KeyEventHandler(InputView_OnKeyDown);
                e.Item.OnKeyPressEvent += new KeyPressEventHandler(InputView_OnKeyPress);
                e.Item.OnKeyUpEvent += new KeyEventHandler(InputView_OnKeyUp);
                e.Item.OnMouseDownEvent += new MouseEventHandler(InputView_OnMouseDown);
                e.Item.OnMouseMoveEvent += new MouseEventHandler(InputView_OnMouseMove);
                e.Item.OnMouseUpEvent += new MouseEventHandler(InputView_OnMouseUp);
                e.Item.OnValidatingEvent += new CancelEventHandler(InputView_OnValidating);
                e.Item.OnErrorEvent += new EventHandler<ErrorEventArgs>(InputView_OnErrorEvent);
                e.Item.OnNextItem += new EventHandler<NextItemEventArgs>(InputView_OnNextItemEvent);
                e.Item.OnItemEnter += new EventHandler(InputView_OnEnterEvent);
                (e.Item as TextBox).GotFocus += new EventHandler(InputViewBase_GotFocus);
                (e.Item as TextBox).LostFocus += new EventHandler(InputViewBase_LostFocus);
                (e.Item as TextBox).SizeChanged += new EventHandler(InputViewBase_SizeChanged);

                (e.Item as AbstractItemView).IsRegEvent = true;
            }
            catch
            {
            }
        }

        protected void InputView_SizeChanged(object sender, EventArgs e)
        {
        }

        #endregion

        #region 事件处理
        private void InputViewBase_SizeChanged(object sender, EventArgs e)
        {
        }
        private void pnlItems_ControlAdded(object sender, ControlEventArgs e)
        {

            // Only children that implement IItemView are collected; the buttons and the label are
            // not.
            if (e.Control is IItemView)
            {
                this.ItemViews.Add(e.Control as IItemView);
            }
        }

        public void NextPage()
        {
            // Raises OnNextPage directly, without the My.RunTime calls that
            // InputView_OnNextItemEvent makes.
            RaiseOnNextPage(new NextPageEventArgs(this));
        }


        /// <summary>
        /// 次項目へ移動
        /// </summary>
        /// <param name="sender">item</param>
        /// <param name="e"></param>
        protected virtual void InputView_OnNextItemEvent(object sender, NextItemEventArgs e)
        {
            // A cancelled move does nothing and leaves any hint running.
            if (e.Cancel)
                return;

            // When the sender is the last view, EndItem and EndPage run and then OnNextPage is
            // raised; the method stops after either call if My.MaskSysPrgm is true.
            if (this.ItemViews.IndexOf(sender as IItemView) == this.ItemViews.Count - 1)
            {
                My.RunTime.EndItem();
                if (My.MaskSysPrgm)
                    return;

                My.RunTime.EndPage();
                if (My.MaskSysPrgm)
                    return;

                RaiseOnNextPage(new NextPageEventArgs(this));
            }
            else
            {
                // RaiseOnNextItem also calls My.RunTime.EndItem.
                RaiseOnNextItem(e);//item向前翻页
                if (My.MaskSysPrgm)
                    return;
                //以下ロジックは自動フォーカスを次の項目へ飛ばすためのロジック。
                //例だ：一問目と二問目を飛ばして、５問目へ飛ばす。
                for (int i = this.GetCurrentIndex() + 1; i < this.ItemViews.Count; i++)
                {
                    // The search starts after the focused view, skips disabled views and focuses
                    // the first enabled one. With five views, focus on index 0 and indices 1 to 3
                    // disabled, index 4 gets focus. If every remaining view is disabled, reaching
                    // the last one ends the page and raises OnNextPage.
                    if ((this.ItemViews[i] as TextBox).Enabled == false) //只读hua该处还为TRUE
                    {
                        if (i == this.ItemViews.Count - 1)//如果是只者的最后一个。
                        {
                            My.RunTime.EndPage();
                            RaiseOnNextPage(new NextPageEventArgs(this));
                        }
                        continue;
                    }
                    else//不是只读，一号项目或者5号项目
                    {
                        this.ItemViews[i].GetFocus();//光标调到是原来画面的第一号项目
                        break;
                    }

                }
                
            }            

            // The hint is cleared after every move that does not return early.
            EndHint();
        }


        bool IInputView.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        protected virtual void InputView_OnErrorEvent(object sender, ErrorEventArgs e)
        {
            // Info-level errors become a blinking hint here and are not passed on; every other
            // type is re-raised through OnErrorEvent.
            if (e.ErrorType == ErrorTypes.Info)
            {
                BeginHint(e.ErrorMsg);
                return;
            }

            RaiseOnErrorEvent(sender, e);
        }

        protected virtual void InputView_OnEnterEvent(object sender, EventArgs e)
        {
            try
            {
                
                    // Stores the entered item's ItemIndex in My.CurItemIdx and calls
                    // My.RunTime.StartItem. When both the model and My.NoteText exist, it shows
                    // the current image's QuestionInfo.Prompt, then calls SetSelectArea with the
                    // same index. Any exception is ignored, and the remaining steps are skipped.
                    My.CurItemIdx = (sender as IItemView).ItemIndex;
                    My.RunTime.StartItem();
                     //フッタガイドエリアに説明を表示する
                    if (My.MainForm.Model != null && My.NoteText!=null)
                   {
                        My.NoteText.Text =
                         My.MainForm.Model.ImageInfos[My.MainForm.Model.CurrentDataIndex].QuestionInfo.Prompt;
                   }
                   //入力フィールドに対応するマスク
                   My.CurPictureBox.SetSelectArea(My.CurItemIdx);
            }
            catch
            {
                
            }
        }

        public virtual void InputView_OnValidating(object sender, CancelEventArgs e)
        {
            RaiseOnValidatingEvent(sender, e);
        }

        protected virtual void InputView_OnMouseUp(object sender, MouseEventArgs e)
        {
            RaiseOnMouseUpEvent(sender, e);
        }

        protected virtual void InputView_OnMouseMove(object sender, MouseEventArgs e)
        {
            RaiseOnMouseMoveEvent(sender, e);
        }

        protected virtual void InputView_OnMouseDown(object sender, MouseEventArgs e)
        {
            RaiseOnMouseDownEvent(sender, e);
        }

        protected virtual void InputView_OnKeyUp(object sender, KeyEventArgs e)
        {
            RaiseOnKeyUpEvent(sender, e);
        }

        protected virtual void InputView_OnKeyPress(object sender, KeyPressEventArgs e)
        {
            RaiseOnKeyPressEvent(sender, e);
        }

        protected virtual void InputView_OnKeyDown(object sender, KeyEventArgs e)
        {

            // External handlers run first and can set Handled to stop the arrow-key navigation
            // below.
            RaiseOnKeyDownEvent(sender, e);

            if (e.Handled)
                return;

            if (e.KeyCode == Keys.Up)
            {
                // Up selects the previous control and Down the next one. The search covers all
                // selectable children regardless of TabStop and wraps at the ends; setting Handled
                // keeps the key from the text box.
                this.SelectNextControl((sender as Control), false, false, false, true);
                e.Handled = true;
                return;
            }

            if (e.KeyCode == Keys.Down)
            {
                this.SelectNextControl((sender as Control), true, false, false, true);
                e.Handled = true;
                return;


            }
        }
        #endregion 
        #region BugFix 2017/3/1 Use ArrowKeys to Move Cursor
        /// <summary>
        /// ボックスに入力するカーソルを移動する時、ボックス先頭または最後にメモリーする。
        /// </summary>
        protected virtual void InputViewBase_GotFocus(object sender, EventArgs e)
        {
            if (sender is AbstractItemView)
            {
                // When the item that last lost focus regains it and a position was recorded, the
                // caret returns there; otherwise GetSelectionStart supplies the start and, through
                // the ref argument, a length.
                if ((sender as AbstractItemView).ItemIndex == m_ItemSelPos.ItemIdx && m_ItemSelPos.SelPos >= 0)
                {//同じ項目の場合、経由で記録された位置へ移動する
                    (sender as TextBox).SelectionStart = m_ItemSelPos.SelPos;
                }
                else
                {//最後の場合　ボックス先頭／末尾へ移動する
                    int length = 0;
                    (sender as TextBox).SelectionStart = (sender as AbstractItemView).GetSelectionStart(ref length
                        );
                    (sender as TextBox).SelectionLength = length;
                }

                (sender as TextBox).SelectionLength = 0;
                // The selection length is forced to 0 in both branches, and resetting ItemIdx to
                // -1 means the recorded position is used only once.
                m_ItemSelPos.ItemIdx = -1;
            }
        }
        protected virtual void InputViewBase_LostFocus(object sender, EventArgs e)
        {
            if (sender is AbstractItemView)
            {
                // Records which item lost focus and where its caret was, for the next GotFocus.
                m_ItemSelPos.ItemIdx = (sender as AbstractItemView).ItemIndex;
                m_ItemSelPos.SelPos = (sender as TextBox).SelectionStart;
            }
        }



        #endregion 

        #region 
        private void timer_Tick(object sender, EventArgs e)
        {
            // Invalidate only queues the paint, so the paint sees the flipped flag and the hint
            // alternates between shown and hidden every 500 ms.
            Rectangle Area = new Rectangle(0, 26, this.Width, 28);
            this.Invalidate(Area);
            m_HindFlg = !m_HindFlg;
        }
        #endregion 

        #region 明細每一行选择按钮
        private void btnHelp_Click(object sender, EventArgs e)
        {
        }

        #endregion 明細每一行选择按钮
        #region スクロールバー生成:明細追加ボタン。追加すると改行する＝＞スクロールバー生成
        private void btnAddLine_Click(object sender, EventArgs e)
        {
            // Each click appends one row.
            CreateLine();
        }

        /// <summary>
        /// The new row's index equals the number of rows in use. A cached row at that index is
        /// reactivated with UseItems; otherwise a new LPDetailLine is built with that index and
        /// this control and is added to the cache. Either way it is appended to m_Lines, so m_Lines
        /// always matches the start of m_MakLines.
        /// </summary>
        private void CreateLine()
        {
            int idx = m_Lines.Count;
            LPDetailLine lpdLine =null;
            if (idx < this.m_MakLines.Count)
            {
                lpdLine = m_MakLines[idx];
                lpdLine.UseItems();
                
            }
            else
            {
                lpdLine = new LPDetailLine(idx, this);
                this.m_MakLines.Add(lpdLine);      
            }
            m_Lines.Add(lpdLine);

        }

        #endregion スクロールバー生成:明細追加ボタン。追加すると改行する＝＞スクロールバー生成

    }
}
