/*
 * A user control that collects its IItemView child controls as items and wires their events into
 * itself. It relays key, mouse, validation and error events to its own subscribers and drives
 * item-to-item and page navigation when an item finishes. It paints a label, positioned prompts,
 * red underlines under selected characters in child text boxes, and a band from y 26 to 54. That
 * band shows a blinking hint, or the status text when no hint is set. The Text property spreads
 * one combined string across all items and rebuilds it from them through ItemsStrUtil.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.CodeDom;

namespace Melvolin.DataInput.Client
{
    public class InputViewBase : UserControl, IInputView
    {
        /// <summary>
        /// Items in the order their controls were added. pnlItems_ControlAdded fills this list, and
        /// mItemViews_OnItemAdded hooks up each new entry.
        /// </summary>
        protected CollectionBase<IItemView> mItemViews;
        /// <summary>
        /// Blink timer for the hint. Each 500 ms tick repaints the hint band and toggles m_HindFlg.
        /// It is enabled in the constructor, so it ticks before any BeginHint.
        /// </summary>
        private Timer timer;
        private string m_Label = "";
        private string m_Status = "";
        /// <summary>
        /// Hint text drawn in red in the band; while it is non-empty it takes the place of the
        /// status text.
        /// </summary>
        private string m_Hind = "";
        /// <summary>
        /// Blink phase: the hint is drawn only while this is true. BeginHint and the Hind setter
        /// set it to true so a new hint shows at once.
        /// </summary>
        private bool m_HindFlg = true;
        private bool m_IsUsing = false;
        /// <summary>
        /// True only while SetItemWidth runs, so the width change it makes does not send
        /// ComputeSize to every item through InputView_SizeChanged.
        /// </summary>
        private bool m_IsSetSize =  false;
        /// <summary>
        /// Values stored by SetProperty; SetItemWidth returns early while this is empty.
        /// </summary>
        protected Dictionary<string, string> propertyCollection;

        protected uint WM_CTRLKEY;
        protected IntPtr m_hImeWnd;

        /// <summary>
        /// Text or image prompts that OnPaint draws at their own positions, in the order they were
        /// added.
        /// </summary>
        private List<PanleText> m_Prompts = new List<PanleText>();
        /// <summary>
        /// Holds the index and caret position of the item that last lost focus, so that item gets
        /// its caret back when it regains focus; ItemIdx -1 means nothing is held.
        /// </summary>
        protected ItemSelPos m_ItemSelPos = new ItemSelPos();

        private System.ComponentModel.IContainer components;

        protected InputViewBase()
        {
            InitializeComponent();
            mItemViews = new CollectionBase<IItemView>();
            propertyCollection = new Dictionary<string, string>();

            timer = new Timer();
            timer.Enabled = true;
            timer.Interval = 500;
            timer.Tick += new EventHandler(timer_Tick);

            // Adding an IItemView control registers it as an item. The collection then raises
            // OnItemAdded, which wires the item's events, so adding the control is the only
            // registration step.
            this.ControlAdded += new ControlEventHandler(pnlItems_ControlAdded);
            mItemViews.OnItemAdded += new EventHandler<CollectionEventArgs<IItemView>>(mItemViews_OnItemAdded);
            // On resize every item recomputes its size, except while SetItemWidth is resizing.
            this.SizeChanged += new EventHandler(InputView_SizeChanged);

            m_Prompts.Clear();

            // The label, hint, status and same-size prompts all use this view font.
            this.Font = new Font("MS Gothic", 16, FontStyle.Regular, GraphicsUnit.Point, 128);
        }

        /// <summary>
        /// The base version ignores the layout and always returns true.
        /// </summary>
        public virtual bool CreateView(string layout)
        {
            return true;
        }

        /// <summary>
        /// Characters that OnPaint underlines in red wherever they appear in a child TextBox.
        /// </summary>
        public static string RedChars = "IOリヘニタカエロオト";

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // The label is drawn only when it contains a character with code above 250, and in red
            // when the first item is Required. An all-ASCII label such as "Name" is never drawn.
            if (m_Label.Length > 0)
            {
                bool isExist = false;
                foreach (char ch in m_Label)
                {
                    if (ch > 250)
                    {
                        isExist = true;
                        break;
                    }
                }

                if (isExist)
                {
                    if (mItemViews.Count > 0 && mItemViews[0].Required)
                    {
                        e.Graphics.DrawString(m_Label, this.Font, Brushes.Red, 1, 0);
                    }
                    else
                    {
                        e.Graphics.DrawString(m_Label, this.Font, Brushes.Black, 1, 0);
                    }
                }

            }

            // Text prompts use their own font and brush. Image prompts are drawn at the image's
            // own size with the top-left corner at (X, Y).
            foreach (PanleText f in m_Prompts)
            {
                if (f.Img == null)
                {
                    e.Graphics.DrawString(f.Text, f.MyFont, f.MyBrush, (float)f.X, (float)f.Y);
                }
                else
                {
                    Rectangle rect2 = new Rectangle(f.X, f.Y, f.Img.Width, f.Img.Height);
                    e.Graphics.DrawImage(f.Img, rect2);
                }
            }

            Pen redPen = new Pen(Color.Red, 2);

            foreach (Control ctrl in this.Controls)
            {
                if (!(ctrl is TextBox))
                    continue;

                int index = 0;
                int w = 0;

                foreach (char ch in ctrl.Text)
                {
                    if (RedChars.Contains(ch.ToString()))
                    {
                        // w is measured once per text box, from the first red character found;
                        // index counts every character, so positions follow columns.
                        if(w == 0){
                            string str1 = new string(ch, 10);
                            SizeF f = e.Graphics.MeasureString(str1, ctrl.Font);
                            Size size = Size.Truncate(f);
                            w = size.Width / 10;
                        }
                        Point p1 = new Point(ctrl.Location.X + w * index, ctrl.Location.Y + ctrl.Height + 2);
                        Point p2 = new Point(ctrl.Location.X + w * index + w + 3, p1.Y);
                        e.Graphics.DrawLine(redPen, p1, p2);
                    }
                    index++;
                }
            }
            redPen.Dispose();

            // Clear the band with the background first, so that during the off phase of the blink
            // the hint disappears and old status text leaves no trace.
            Brush br = new SolidBrush(this.BackColor);
            e.Graphics.FillRectangle(br, new Rectangle(0, 26, this.Width, 28));

            // A set hint takes precedence over status and appears only in the on phase. Status is
            // drawn steadily, and only when no hint is set.
            if (m_Hind != "")
            {
                if (m_HindFlg)
                {
                    e.Graphics.DrawString(this.m_Hind, this.Font, Brushes.Red, 1, 26);
                }
            }
            else if (this.m_Status != "")
            {
                e.Graphics.DrawString(this.m_Status, this.Font, Brushes.Black, 1, 26);
            }
        }

        /// <summary>
        /// The getter passes the item texts, in item order, to ItemsStrUtil.combStrs. The setter
        /// resets the saved caret. A null or empty value blanks every item. Otherwise the parts
        /// from divStr fill items by position. Example: two parts for three items leave the third
        /// item blank, and extra parts are dropped. Any exception is shown in a message box, not
        /// thrown.
        /// </summary>
        public override string Text
        {
            get
            {
                List<string> l = new List<string>();
                foreach (IItemView iv in this.ItemViews)
                {
                    l.Add(iv.ItemText);
                }
                return MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.combStrs(l);
            }
            set
            {
                m_ItemSelPos.Clear();

                try
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        foreach (IItemView iv in this.ItemViews)
                        {
                            iv.ItemText = "";
                        }
                    }
                        
                    else
                    {
                        List<string> l = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(value);

                        for (int i = 0; i < this.ItemViews.Count; i++)
                        {
                            if (i < l.Count)
                            {
                                this.ItemViews[i].ItemText = l[i];
                            }
                            else
                            {
                                this.ItemViews[i].ItemText = "";
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// True only when every item is read-only, and also true when there are no items; setting
        /// the value applies it to all items.
        /// </summary>
        public virtual bool ReadOnly
        {
            get
            {
                foreach (IItemView iv in this.ItemViews)
                {
                    if (!iv.ReadOnly)
                    {
                        return false;
                    }
                }

                return true;
            }
            set
            {
                foreach (IItemView iv in this.ItemViews)
                {
                    iv.ReadOnly = value;
                }
            }
        }

        public virtual bool IsUsing
        {
            get { return m_IsUsing; }
            set { m_IsUsing = value; }
        }

        /// <summary>
        /// Relayed item events. The key, mouse, validating and error events keep the originating
        /// item as sender, while OnNextItem and OnNextPage pass this view.
        /// </summary>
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

        public CollectionBase<IItemView> ItemViews
        {
            get { return mItemViews; }
        }

        public virtual string Label
        {
            get { return m_Label; }
            set { m_Label = value; }
        }

        /// <summary>
        /// Write-only. Sets the hint and restarts the blink on the visible phase, then repaints
        /// only the band. It does not start the timer, so after EndHint the hint shows without
        /// blinking.
        /// </summary>
        public string Hind
        {
            set
            {
                m_Hind = value;
                m_HindFlg = true;
                Rectangle r = new Rectangle(0, 26, this.Width, 28);
                this.Invalidate(r);
            }
            
        }
        /// <summary>
        /// Setting the status does not repaint; the new text shows on the next paint, and only
        /// while no hint is set.
        /// </summary>
        public virtual string Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }

        /// <summary>
        /// Returns without effect when the prompt is empty and there is no image. With an image,
        /// text, size and colour are ignored. A new font is created only when fontSize differs from
        /// the view font's size. No repaint is requested.
        /// </summary>
        public void AddPrompt(int x, int y, string prompt, int fontSize, System.Drawing.Color fontColor, System.Drawing.Image img)
        {
            if (prompt == "" && img == null)
            {
                return;
            }
            PanleText pp = new PanleText();
            pp.X = x;
            pp.Y = y;
            if (img == null)
            {
                pp.Text = prompt;
                if (fontSize == this.Font.Size)
                {
                    pp.MyFont = this.Font;
                }
                else
                {
                    pp.MyFont = new Font(this.Font.Name, fontSize);
                }
                pp.MyBrush = new SolidBrush(fontColor);
            }
            else
            {
                pp.Img = img;
            }
            m_Prompts.Add(pp);
        }

        /// <summary>
        /// Focuses the first item; does nothing when there are no items.
        /// </summary>
        public virtual void GetFocus()
        {
            if (this.ItemViews.Count == 0) return;

            this.ItemViews[0].GetFocus();
        }

        /// <summary>
        /// Index of the first focused item, with each item cast to TextBox. Returns 0 when none is
        /// focused, which is the same result as when the first item has focus.
        /// </summary>
        public virtual int GetCurrentIndex()
        {
            int curIndex = 0;
            for (int i = 0; i < this.ItemViews.Count; i++)
            {
                if ((this.ItemViews[i] as TextBox).Focused)
                {
                    curIndex = i;
                    break;
                }
            }
            return curIndex;
        }

        /// <summary>
        /// Adds the value or overwrites it, so the last value set for a name wins.
        /// </summary>
        public virtual void SetProperty(string name, string value)
        {
            if (propertyCollection.ContainsKey(name))
            {
                propertyCollection[name] = value;
            }
            else
            {
                propertyCollection.Add(name, value);
            }
        }

        /// <summary>
        /// Returns null for a name that was never set.
        /// </summary>
        public virtual string GetProperty(string name)
        {
            if (propertyCollection.ContainsKey(name))
            {
                return propertyCollection[name];
            }
            return null;
        }

        /// <summary>
        /// Does nothing for null. Otherwise a "Label" key is applied to Label and every pair is
        /// stored, including "Label". SetItemWidth then widens the view.
        /// </summary>
        public virtual void SetProperties(Dictionary<string, string> properties)
        {
            if (properties == null)
            {
                return;
            }

            if (properties.ContainsKey("Label"))
            {
                Label = properties["Label"];
            }

            foreach (string key in properties.Keys)
            {
                SetProperty(key, properties[key]);
            }

            SetItemWidth();
        }

        /// <summary>
        /// Sets the width to the largest of 100, the first item's width plus 15, and the current
        /// width, so the view never narrows. Example: a 600-wide item in a 680-wide view keeps 680,
        /// while a 700-wide item gives 715. Any exception here is swallowed.
        /// </summary>
        public virtual void SetItemWidth()
        {
            // The flag is set before the resize and cleared in finally, so InputView_SizeChanged
            // skips ComputeSize even on the early return.
            m_IsSetSize = true;
            try
            {
                try
                {
                    if (propertyCollection.Count == 0) return;
                    this.Width = Math.Max(100, Math.Max((this.ItemViews[0] as TextBox).Width + 15, this.Width));
                }
                catch 
                {
                }
            }
            finally
            {
                m_IsSetSize = false;
            }
        }

        /// <summary>
        /// Clears the flag on every item, then, when isEndPage is true, sets it on the last item
        /// only.
        /// </summary>
        public void SetEndPage(bool isEndPage)
        {
            foreach (IItemView iv in mItemViews)
            {
                iv.IsEndPage = false;
            }

            if (isEndPage && mItemViews.Count > 0)
            {
                mItemViews[mItemViews.Count - 1].IsEndPage = true;
            }
        }

        /// <summary>
        /// Wires the item's events into this view once; IsRegEvent on the item prevents a second
        /// subscription if it is added again. A failing cast stops wiring at that point, and the
        /// exception is swallowed.
        /// </summary>
        private void mItemViews_OnItemAdded(object sender, CollectionEventArgs<IItemView> e)
        {
            try
            {
                if ((e.Item as AbstractItemView).IsRegEvent)
                {
                    return;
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
                (e.Item as TextBox).GotFocus +=new EventHandler(InputViewBase_GotFocus);
                (e.Item as TextBox).LostFocus += new EventHandler(InputViewBase_LostFocus);
                (e.Item as TextBox).SizeChanged += new EventHandler(InputViewBase_SizeChanged);

                (e.Item as AbstractItemView).IsRegEvent = true;
            }
            catch { }
        }

        protected void InputView_SizeChanged(object sender, EventArgs e)
        {
            if (m_IsSetSize)
                return;

            foreach (IItemView itemView in this.ItemViews)
            {
                itemView.ComputeSize();
            }
        }

        private void InputViewBase_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only controls that implement IItemView become items; other controls stay plain children.
        /// </summary>
        private void pnlItems_ControlAdded(object sender, ControlEventArgs e)
        {
            if (e.Control is IItemView)
            {
                this.ItemViews.Add(e.Control as IItemView);
            }
        }

        /// <summary>
        /// Raises OnNextPage directly, without the My.RunTime calls made when the last item
        /// finishes.
        /// </summary>
        public void NextPage()
        {
            this.RaiseOnNextPage(new NextPageEventArgs(this));
        }  

        /// <summary>
        /// Cancelled events do nothing. From the last item, this calls EndItem, then EndPage, then
        /// raises OnNextPage, returning after a call whenever My.MaskSysPrgm is true. Otherwise it
        /// re-raises OnNextItem and focuses the next enabled item after the focused one. If only
        /// disabled items follow, reaching the last of them ends the page. Except after an early
        /// return, the hint is cleared.
        /// </summary>
        protected virtual void InputView_OnNextItemEvent(object sender, NextItemEventArgs e)
        {
            if (e.Cancel)
            {
                return;
            }

            if (this.ItemViews.IndexOf(sender as IItemView) == this.ItemViews.Count - 1)
            {
                My.RunTime.EndItem();
                if (My.MaskSysPrgm) 
                    return;
                
                My.RunTime.EndPage();

                if (My.MaskSysPrgm)
                    return;

                this.RaiseOnNextPage(new NextPageEventArgs(this));
            }
            else
            {
                this.RaiseOnNextItem(e);
            
                if (My.MaskSysPrgm) 
                    return;

                for (int i = GetCurrentIndex() + 1; i < this.ItemViews.Count; i++)
                {
                    if(!(this.ItemViews[i] as TextBox).Enabled)
                    {
                        if (i == this.ItemViews.Count - 1)
                        {
                            My.RunTime.EndPage();
                            this.RaiseOnNextPage(new NextPageEventArgs(this));
                        }
                    }
                    else{
                        this.ItemViews[i].GetFocus();
                        break;
                    }
                }
            }

            EndHint();
        }

        /// <summary>
        /// Info errors become a blinking hint in this view; every other type goes to OnErrorEvent
        /// subscribers.
        /// </summary>
        protected virtual void InputView_OnErrorEvent(object sender, ErrorEventArgs e)
        {
            if (e.ErrorType == ErrorTypes.Info)
            {
                BeginHint(e.ErrorMsg);
            }
            else
            {
                this.RaiseOnErrorEvent(sender, e);
            }
        }

        /// <summary>
        /// Stores the item index in My.CurItemIdx and calls StartItem. When a model and note box
        /// exist, it copies the current image's question prompt into the note box. It then selects
        /// the matching area in My.CurPictureBox. Exceptions are swallowed, so a failure skips the
        /// steps after it.
        /// </summary>
        protected virtual void InputView_OnEnterEvent(object sender, EventArgs e)
        {
            try
            {
                My.CurItemIdx = (sender as IItemView).ItemIndex;

                My.RunTime.StartItem();

                if (My.MainForm.Model != null 
                    && My.NoteText != null)
                {
                    My.NoteText.Text = My.MainForm.Model.ImageInfos[My.MainForm.Model.CurrentDataIndex].QuestionInfo.Prompt;
                }
                My.CurPictureBox.SetSelectArea(My.CurItemIdx);
            }
            catch {
            
            }
        }

        /// <summary>
        /// This handler and the ones below only re-raise item events to this view's subscribers,
        /// keeping the item as sender.
        /// </summary>
        public virtual void InputView_OnValidating(object sender, CancelEventArgs e)
        {
            this.RaiseOnValidatingEvent(sender, e);
        }

        protected virtual void InputView_OnMouseUp(object sender, MouseEventArgs e)
        {
            this.RaiseOnMouseUpEvent(sender, e);
        }

        protected virtual void InputView_OnMouseMove(object sender, MouseEventArgs e)
        {
            this.RaiseOnMouseMoveEvent(sender, e);
        }

        protected virtual void InputView_OnMouseDown(object sender, MouseEventArgs e)
        {
            this.RaiseOnMouseDownEvent(sender, e);
        }

        protected virtual void InputView_OnKeyUp(object sender, KeyEventArgs e)
        {
            this.RaiseOnKeyUpEvent(sender, e);
        }

        protected virtual void InputView_OnKeyPress(object sender, KeyPressEventArgs e)
        {
            this.RaiseOnKeyPressEvent(sender, e);
        }

        /// <summary>
        /// Clears any hint and lets subscribers see the key first. If none of them sets Handled, Up
        /// and Down move to the previous or next tab stop, wrapping at the ends.
        /// </summary>
        protected virtual void InputView_OnKeyDown(object sender, KeyEventArgs e)
        {
            EndHint();
            this.RaiseOnKeyDownEvent(sender, e);

            if (e.Handled)
            {
                return;
            }

            if (e.KeyCode == Keys.Up)
            {
                this.SelectNextControl(sender as Control, false, true, false, true);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Down)
            {
                this.SelectNextControl(sender as Control, true, true, false, true);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Repaints only the band and flips the blink phase; when no hint is set, the repaint just
        /// redraws the status.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            Rectangle r = new Rectangle(0, 26, this.Width, 28);
            this.Invalidate(r);
            m_HindFlg = !m_HindFlg;
        }

        /// <summary>
        /// A caret saved for this same item is restored; otherwise the item supplies its own
        /// selection start and length. ItemIdx is then reset, so a saved caret is used at most
        /// once.
        /// </summary>
        protected virtual void InputViewBase_GotFocus(object sender, EventArgs e)
        {
            if (sender is AbstractItemView)
            {
                if ((sender as AbstractItemView).ItemIndex == this.m_ItemSelPos.ItemIdx
                    && this.m_ItemSelPos.SelPos >= 0)
                {
                    (sender as TextBox).SelectionStart = this.m_ItemSelPos.SelPos;
                }
                else
                {
                    int selLen = 0;
                    (sender as TextBox).SelectionStart = (sender as AbstractItemView).GetSelectionStart(ref selLen);
                    (sender as TextBox).SelectionLength = selLen;
                }

                this.m_ItemSelPos.ItemIdx = -1;
            }
        }

        /// <summary>
        /// Saves the item index and caret for the next InputViewBase_GotFocus.
        /// </summary>
        protected virtual void InputViewBase_LostFocus(object sender, EventArgs e)
        {
            if (sender is AbstractItemView)
            {
                this.m_ItemSelPos.ItemIdx = (sender as AbstractItemView).ItemIndex;
                this.m_ItemSelPos.SelPos = (sender as TextBox).SelectionStart;
            }
        }

        /// <summary>
        /// Notifies subscribers, then calls My.RunTime.EndItem whether or not any subscriber
        /// exists.
        /// </summary>
        protected internal void RaiseOnNextItem(NextItemEventArgs e)
        {
            EventHandler<NextItemEventArgs> eh = OnNextItem;

            if (eh != null)
            {
                eh(this, e);
            }

            My.RunTime.EndItem();
        }

        /// <summary>
        /// Each raiser copies the delegate to a local before the null check, so a handler removed
        /// in between cannot cause a call through null.
        /// </summary>
        protected internal void RaiseOnNextPage(NextPageEventArgs e)
        {
            EventHandler<NextPageEventArgs> eh = OnNextPage;

            if (eh != null)
            {
                eh(this, e);
            }
        }

        protected internal void RaiseOnKeyDownEvent(object sender, KeyEventArgs e)
        {
            KeyEventHandler eh = OnKeyDownEvent;

            if (eh != null)
            {
                eh(sender, e);
            }
        }

        protected internal void RaiseOnKeyUpEvent(object sender, KeyEventArgs e)
        {
            KeyEventHandler eh = OnKeyUpEvent;

            if (eh != null)
            {
                eh(sender, e);
            }
        }

        protected internal void RaiseOnKeyPressEvent(object sender, KeyPressEventArgs e)
        {
            KeyPressEventHandler eh = OnKeyPressEvent;

            if (eh != null)
            {
                eh(sender, e);
            }
        }

        protected internal void RaiseOnMouseDownEvent(object sender, MouseEventArgs e)
        {
            MouseEventHandler eh = OnMouseDownEvent;

            if (eh != null)
            {
                eh(sender, e);
            }
        }

        protected internal void RaiseOnMouseUpEvent(object sender, MouseEventArgs e)
        {
            MouseEventHandler eh = OnMouseUpEvent;

            if (eh != null)
            {
                eh(sender, e);
            }
        }

        protected internal void RaiseOnMouseMoveEvent(object sender, MouseEventArgs e)
        {
            MouseEventHandler eh = OnMouseMoveEvent;

            if (eh != null)
            {
                eh(sender, e);
            }
        }

        protected internal void RaiseOnValidatingEvent(object sender, CancelEventArgs e)
        {
            CancelEventHandler eh = OnValidatingEvent;

            if (eh != null)
            {
                eh(sender, e);
            }
        }

        protected internal void RaiseOnErrorEvent(object sender, ErrorEventArgs e)
        {
            EventHandler<ErrorEventArgs> eh = OnErrorEvent;

            if (eh != null)
            {
                eh(sender, e);
            }
        }

        /// <summary>
        /// Shows the hint in red, starting on the visible phase. With no Invalidate here, the hint
        /// first appears on the next tick or paint.
        /// </summary>
        public virtual void BeginHint(string hint)
        {
            m_Hind = hint;
            m_HindFlg = true;
            timer.Start();
        }

        /// <summary>
        /// Stops the blink, clears the hint and repaints the band so any status text shows again.
        /// </summary>
        public virtual void EndHint()
        {
            timer.Stop();
            m_Hind = "";
            m_HindFlg = false;
            Rectangle r = new Rectangle(0, 26, this.Width, 28);
            this.Invalidate(r);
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "InputViewBase";
            this.Size = new System.Drawing.Size(680, 140);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The explicit IInputView.Visible maps straight to the control's Visible.
        /// </summary>
        bool IInputView.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }
    }
}
