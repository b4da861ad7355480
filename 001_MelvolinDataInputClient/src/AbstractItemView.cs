/*
 * Abstract text box that serves as one data-entry item. It keeps a dictionary of string properties
 * and pushes them into a KeyCtrl that checks input. It sets its width from the measured width of
 * MaxLength repeated characters, and re-raises its key, mouse, focus and validation events to its
 * own subscribers. Moving on is signalled through OnNextItem, raised either when Enter is pressed
 * or, with FullEnd set, when KeyCtrl reports the box full. Text assigned through ItemText turns
 * each ★ into character 7, and WndProc paints a red dot over every such character. My.ChangeMask
 * is raised around text set by code so TextChanged skips auto-advance, and My.mHaveInputErr
 * carries a key press's error state from KeyPress until KeyUp clears it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 属性
    /// </summary>
    public abstract class AbstractItemView : TextBox, IItemView
    {
        /// <summary>
        /// Standard Windows clipboard message numbers; in this class only WM_PAST is tested, in
        /// WndProc, to drop paste requests while input is restricted.
        /// </summary>
        protected const int WM_COPY = 0x301;
        protected const int WM_PAST = 0x302;

        /// <summary>
        /// 属性集合
        /// </summary>
        protected Dictionary<string, string> mPropertyItmes;

        /// <summary>
        /// 校验类
        /// </summary>
        protected KeyCtrl m_KeyCtrl;
        /// <summary>
        /// 必须输入
        /// </summary>
        private bool m_required = false;
        /// <summary>
        /// 输完后自动移到下一项
        /// </summary>
        protected bool m_fullend = false;

        /// <summary>
        /// 索引值
        /// </summary>
        private int m_Index;

        /// <summary>
        /// Only TextChanged reads this flag, through IsEndPage.
        /// </summary>
        private bool m_IsEndPage = false;
        /// <summary>
        /// Character count and character last passed to SetTbxWidth; ComputeSize reuses them, and
        /// m_markChar stays '\0' until the first SetTbxWidth call.
        /// </summary>
        private int m_maxLen = 0;
        private char m_markChar;

        public bool IsRegEvent;

        public event EventHandler<NextItemEventArgs> OnNextItem;//跳到下项
        public event KeyEventHandler OnKeyDownEvent;
        public event KeyEventHandler OnKeyUpEvent;
        public event KeyPressEventHandler OnKeyPressEvent;
        public event MouseEventHandler OnMouseDownEvent;
        public event MouseEventHandler OnMouseUpEvent;
        public event MouseEventHandler OnMouseMoveEvent;
        public event CancelEventHandler OnValidatingEvent;
        public event EventHandler<ErrorEventArgs> OnErrorEvent;
        public event EventHandler OnItemEnter;

        /// <summary>
        /// KeyCtrl is created before any handler can run. FontChanged is attached last, so the
        /// default font set here does not trigger a width recalculation.
        /// </summary>
        protected AbstractItemView()
            : base()
        {
            m_KeyCtrl = new KeyCtrl(this);
            KeyDown+=AbstractItemView_KeyDown;
            KeyPress += AbstractItemView_KeyPress;
            KeyUp += AbstractItemView_KeyUp;
            MouseDown += AbstractItemView_MouseDown;
            MouseMove += AbstractItemView_MouseMove;
            MouseUp += AbstractItemView_MouseUp;
            TextChanged += AbstractItemView_TextChanged;
            Enter += AbstractItemView_Enter;
            mPropertyItmes = new Dictionary<string, string>();
            Font = new Font("MS Gothic", 16, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            FontChanged += AbstractItemView_FontChanged;
        }

        public int MaxLen
        {
            get
            {
                return m_maxLen;
            }
        }

        /// <summary>
        /// Any font change re-measures the width with 'A' as the sample character, which also
        /// replaces the mark character ComputeSize would use.
        /// </summary>
        private void AbstractItemView_FontChanged(object sender, EventArgs e)
        {
            SetTbxWidth('A', m_KeyCtrl.MaxLength);
        }

        public bool Required
        {
            get
            {
                return this.m_required;
            }
            set
            {
                m_required = value;
            }
        }

        /// <summary>
        /// Read-only; only SetCommonProps sets it, from the FullEnd key.
        /// </summary>
        public bool FullEnd
        {
            get
            {
                return m_fullend;
            }
        }

        public int ItemIndex
        {
            get
            {
                return m_Index;
            }
            set
            {
                m_Index = value;
            }
        }
        /// <summary>
        /// Stops the FullEnd auto-advance in TextChanged, but not the Enter-key path in KeyPress.
        /// </summary>
        public bool IsEndPage
        {
            get
            {
                return m_IsEndPage;
            }
            set
            {
                m_IsEndPage = value;
            }
        }

        public KeyCtrl MyKeyCtrl
        {
            get
            {
                return m_KeyCtrl;
            }

        }

        public virtual string ItemText
        {
             get
            {
                return Text;

            }
            set
            {
                // ChangeMask stays true while Text is assigned, so AbstractItemView_TextChanged
                // returns at once and no auto-advance or error fires for text set by code; value
                // must not be null.
                My.ChangeMask = true;
                StringBuilder sb = new StringBuilder();
                foreach (char c in value.ToCharArray())
                {
                    if (c == '\u2605')
                    {
                        sb.Append(Convert.ToChar(7));
                    }
                    else
                    {
                        sb.Append(c);
                    }
                }
                // Any exception from the Text assignment is ignored, and the flag is still cleared
                // below.
                try
                {
                    Text = sb.ToString();
                }
                catch
                {
                }

                My.ChangeMask = false;
                // GetSelectionStart never writes len, so the selection length is always 0 and only
                // the caret position changes.
                int len = 0;
                SelectionStart = GetSelectionStart(ref len);
                SelectionLength = len;

            }
        }

        /// <summary>
        /// 光标位置
        /// </summary>
        public int GetSelectionStart(ref int selLen)
        {
            // A CurAtFir property of "true" in any letter case puts the caret at the start. A
            // missing property reads as "" and falls through.
            if (GetPropValue("CurAtFir").ToLower() == "true")
            {
                return 0;
            }
            
            int iCnt = 0;
            // When the main form's Cmd is "C", the caret goes just after the first ★ or
            // character-7 marker: for "ab", a marker, then "cd", it returns 3. With no marker, the
            // loop ends and the caret goes to the end.
            if (My.MainForm != null && My.MainForm.Cmd == "C")
            {
                iCnt = 0;
                foreach (char c in Text.ToCharArray())
                {
                    if (c == '\u2605' || c == Convert.ToChar(7))
                    {
                        return iCnt + 1;
                    }
                    iCnt++;
                }
            }

            return Text.Length;
        }
        /// <summary>
        /// 根据格式端获得最后需要受到框的内容
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public string GetInputText(string content)
        {
            // A two-character Format is a side letter plus a pad character: "L0" turns "0012" into
            // "12" by trimming leading zeros, and "R " trims trailing spaces. Any other Format,
            // including empty, returns content unchanged.
            if (m_KeyCtrl.Format != "" && m_KeyCtrl.Format.Length == 2)
            {
                char[] pc = m_KeyCtrl.Format.ToCharArray();
                if (pc[0] == 'L' || pc[0] == 'l')//内容在左边 右对齐，去掉前面的格式符
                {
                    return content.TrimStart(new char[] { pc[1] });
                }
                else if (pc[0] == 'R' || pc[0] == 'r')
                {
                    return content.TrimEnd(new char[] { pc[1] });
                }
            }
            return content;
        }

        public bool IsHanzi
        {
            get
            {
                if (m_KeyCtrl == null) return false;
                return m_KeyCtrl.IsHanzi;
            }
        }

        /// <summary>
        /// A missing name reads as an empty string rather than null, so callers can call string
        /// methods on the result, as GetSelectionStart does.
        /// </summary>
        public virtual string GetPropValue(string propName)
        {
            if (mPropertyItmes.ContainsKey(propName))
            {
                return mPropertyItmes[propName];
            }
            return "";
        }

        public virtual void SetPropValue(string propName, string propValue)
        {
            if (mPropertyItmes.ContainsKey(propName))
            {
                mPropertyItmes[propName] = propValue;
            }
            else
            {
                mPropertyItmes.Add(propName, propValue);
            }
        }

        /// <summary>
        /// Copies the known keys into m_KeyCtrl. An absent key resets its setting to false or
        /// empty, except MaxLength and BindDic, which keep their previous values. MaxLength must
        /// parse as an integer, and the boolean keys must be true or false in any case, or
        /// int.Parse or Convert.ToBoolean throws.
        /// </summary>
        public void SetCommonProps(Dictionary<string, string> properties)
        {
            this.mPropertyItmes = properties;
            if (properties.ContainsKey("MaxLength"))
            {
                m_KeyCtrl.MaxLength = int.Parse(properties["MaxLength"]);

                // The width is recomputed at once from MaxLength copies of 'A'.
                SetTbxWidth('A', m_KeyCtrl.MaxLength);
            }
            if (properties.ContainsKey("IsFixLen"))
            {
                m_KeyCtrl.IsFixed = Convert.ToBoolean(properties["IsFixLen"]);
            }
            else
            {
                m_KeyCtrl.IsFixed = false;
            }
            // Required is cleared first, so a dictionary without that key leaves the item
            // optional.
            m_required = false;
            if (properties.ContainsKey("Required"))
            {
                m_KeyCtrl.Required = Convert.ToBoolean(properties["Required"]);
                this.Required = m_KeyCtrl.Required;
            }
            else
            {
                m_KeyCtrl.Required = false;
            }
            if (properties.ContainsKey("Regex"))
            {
                m_KeyCtrl.CheckRegex = properties["Regex"];
            }
            else
            {
                m_KeyCtrl.CheckRegex = "";
            }

            m_fullend = false;
            if (properties.ContainsKey("FullEnd"))
            {
                m_KeyCtrl.FullEnd = Convert.ToBoolean(properties["FullEnd"]);
                this.m_fullend = m_KeyCtrl.FullEnd;
            }
            else
            {
                m_KeyCtrl.FullEnd = false;
            }
            if (properties.ContainsKey("Format"))
            {
                m_KeyCtrl.Format = properties["Format"];
            }
            else
            {
                m_KeyCtrl.Format = "";
            }
            // An empty BindDic leaves DicIdx unchanged, while text that fails to parse sets it to
            // 0.
            if (properties.ContainsKey("BindDic"))
            {
                try
                {
                    if (properties["BindDic"] != "")
                    {
                        m_KeyCtrl.DicIdx = Int32.Parse(properties["BindDic"]);
                    }
                }
                catch
                {
                    m_KeyCtrl.DicIdx = 0;
                }

            }
        }

        /// <summary>
        /// 获得焦点
        /// </summary>
        public void GetFocus()
        {
            Focus();
        }

        /// <summary>
        /// The item is disabled only when both the data values and the question values match; data1
        /// must not be null.
        /// </summary>
        public virtual void SetEnable(String data1, String data2, String ques1, String ques2)
        {
            if (data1.Equals(data2) && ques1 == ques2)
            {
                Enabled = false;
            }
            else
            {
                Enabled = true;
            }
        }

        /// <summary>
        /// 根据选可双录的个数设置是否enable
        /// </summary>
        /// <param name="idInfos"></param>
        /// <param name="idx"></param>
        public virtual void SetEnable(List<InpDataInfo> idInfos, int idx)
        {
            // Every entry is compared with the first at position idx, and any difference in data
            // or question enables the item. With zero or one entry the loop does not run and the
            // item is disabled.
            bool isDif = false;
            for (int i = 1; i < idInfos.Count; i++)
            {
                if (idInfos[0].GetItemData(idx) != idInfos[i].GetItemData(idx) || idInfos[0].GetItemQues(idx) != idInfos[i].GetItemQues(idx))
                {
                    isDif = true;
                    break;
                }
            }
            Enabled = isDif;
        }



        #region Mask

        /// <summary>
        /// Does nothing until SetTbxWidth has stored a mark character; after that it re-measures
        /// with the stored character and count.
        /// </summary>
        public virtual void ComputeSize()
        {
            if (m_markChar == 0)
            {
                return;
            }
            SetTbxWidth(m_markChar, m_maxLen);
        }

        #endregion //Mask
        protected virtual void AbstractItemView_Validating(object sender, CancelEventArgs e)
        {
            RaiseOnValidatingEvent(sender, e);
        }

        protected virtual void AbstractItemView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            RaiseOnMouseUpEvent(sender, e);
        }

        protected virtual void AbstractItemView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            RaiseOnMouseMoveEvent(sender, e);

        }

        protected virtual void AbstractItemView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)

        {
            RaiseOnMouseDownEvent(sender, e);

            // A right click turns TextBox shortcuts and the context menu on only when KeyCtrl
            // allows free input; the setting lasts until the next right click.
            if (e.Button == MouseButtons.Right)
            {
                ShortcutsEnabled = m_KeyCtrl.IsFreeInput;
            }
            
        }

        protected virtual void AbstractItemView_KeyUp(object sender, KeyEventArgs e)
        {
            RaiseOnKeyUpEvent(sender, e);
            // The shared error flag is cleared after subscribers run, so it only spans one
            // press-to-release cycle.
            My.mHaveInputErr = false;
        }

        protected virtual void AbstractItemView_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // A zero character is ignored entirely.
            if (e.KeyChar == 0)
                return;
            // A press that arrives already handled is recorded as an input error, then unmarked so
            // subscribers see it as unhandled.
            My.mHaveInputErr = e.Handled;
            if (e.Handled)
            {
                e.Handled = false;
            }
            RaiseOnKeyPressEvent(sender, e);
            // If a subscriber handled the key, the error flag is left as recorded and nothing else
            // runs.
            if (e.Handled)
                return;
            
            // Otherwise the recorded state is restored. An erroneous key is swallowed and, when
            // KeyCtrl holds an error, reported as an Info error with its last message.
            e.Handled = My.mHaveInputErr;
            if (My.mHaveInputErr)
            {
                if (m_KeyCtrl.IsHaveErr)
                {
                    RaiseOnErrorEvent(sender, new ErrorEventArgs(ErrorTypes.Info, m_KeyCtrl.LastErrMsg));
                }
                return;
            }

            //处理键盘输入，避免日后 空格键和回车键可以自定义输入值
            My.RunTime.ItemKeyPress(this, e);
            if (e.KeyChar == '\r')
            {
                // Enter moves on for free-length items at any length. Fixed-length items move on
                // only when empty or holding exactly MaxLength characters: with MaxLength 4, three
                // characters keep the caret here.
                if (!m_KeyCtrl.IsFixed || (m_KeyCtrl.IsFixed && (TextLength == 0 || TextLength == m_KeyCtrl.MaxLength)))
                {
                    CancelEventArgs cea = new CancelEventArgs(false);
                    RaiseOnValidatingEvent(sender, cea);
                    // The key is marked handled for every language except Jp, and
                    // OnValidatingEvent subscribers can cancel the move by setting Cancel.
                    if (My.Language != LanguageType.Jp)
                    {
                        e.Handled = true;
                    }
                    if (!cea.Cancel)
                    {
                        RaiseOnNextItem(new NextItemEventArgs(this));
                    }
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Keys keyCode = keyData;

            // Ctrl+M and Ctrl+Shift+M are consumed here, so they never reach the key events.
            if (keyCode == (Keys.M | Keys.Control) || keyCode == (Keys.M | Keys.Shift | Keys.Control))
            {
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        protected virtual void AbstractItemView_KeyDown(object sender, KeyEventArgs e)
        {
            RaiseOnKeyDownEvent(sender, e);
        }


        /// <summary>
        /// When true, and KeyCtrl disallows free input with a main form present, WndProc drops
        /// paste messages.
        /// </summary>
        public bool MaskCopy = true;


        /// <summary>
        /// When true under the same conditions, WndProc also swallows left-button down, up and
        /// double-click messages.
        /// </summary>
        public bool MaskMouse = true;

        protected override void WndProc(ref Message m)
        {
            if (!m_KeyCtrl.IsFreeInput && My.MainForm != null && MaskCopy)
            {
                if (m.Msg == WM_PAST)
                {
                    m.Result = IntPtr.Zero;
                    return;
                }
                // Left-button messages 0x201 to 0x203 are swallowed, and focus is sent back to the
                // item at My.CurItemIdx, or to the first item when that index is past the end. Any
                // exception while refocusing is ignored.
                if (m.Msg >= 0x201 && m.Msg <= 0x203 && MaskMouse)
                {
                    try
                    {
                        if (My.CurItemIdx < My.CurrentInputView.ItemViews.Count)
                        {
                            My.CurrentInputView.ItemViews[My.CurItemIdx].GetFocus();
                        }
                        else
                        {
                            My.CurrentInputView.ItemViews[0].GetFocus();
                        }
                    }
                    catch
                    {
                    }

                    return;
                }
            }
            base.WndProc(ref m);
            #region 在框架下部画行

            // After default handling, for non-client paint, paint, key down, key up and
            // left-button down messages, the markers are drawn on top of what the control just
            // painted.
            if (m.Msg == 0x85 || m.Msg == 0x000F || m.Msg == 0x00000100 || m.Msg == 0x00000101 || m.Msg == 0x00000201)
            {
                char mark = Convert.ToChar(7);
                string[] strs = Text.Split(mark);
                // Splitting on character 7 gives one more piece than there are markers, so each
                // loop pass draws one dot.
                if (strs.Length > 1)
                {
                    Graphics g = Graphics.FromHwnd(m.HWnd);
                    SolidBrush b = new SolidBrush(Color.Red);
                    StringBuilder sb = new StringBuilder();
                    sb.Append(strs[0]);
                    for (int i = 1; i < strs.Length; i++)
                    {
                        SizeF frontLen = g.MeasureString(sb.ToString(), Font);
                        sb.Append(mark);
                        SizeF curLen = g.MeasureString(sb.ToString(), Font);
                        // The dot diameter is half the marker's measured width, but at least 3
                        // pixels: a marker 10 pixels wide gives 5, and one 4 pixels wide gives 3.
                        // The dot sits 2 pixels right of the preceding text and is centred
                        // vertically.
                        float h = Math.Max(3f, (curLen.Width - frontLen.Width) / 2f);
                        g.FillEllipse(b, frontLen.Width + 2, (Height - h) / 2, h, h);
                        sb.Append(strs[i]);
                    }
                    b.Dispose();
                    g.Dispose();
                }
            }
            #endregion
        }

        /// <summary>
        /// 设置框的宽度及在框的四周画一个框
        /// </summary>
        /// <param name="markChar">画框的字符</param>
        /// <param name="maxLength">画框的个数</param>
        protected void SetTbxWidth(char markChar, int maxLength)
        {
            // The character and count are stored even when maxLength is 0, but the width changes
            // only for a positive count.
            m_maxLen = maxLength;
            m_markChar = markChar;
            if (maxLength > 0)
            {
                Graphics value = this.CreateGraphics();
                Font font = this.Font;
                string stringMark = new string(markChar, maxLength);
                // The width becomes the truncated measured width of maxLength copies of markChar
                // in the current font.
                Size maskSize = Size.Truncate(value.MeasureString(stringMark, font));
                value.Dispose();
                this.Width = maskSize.Width;
                // At font size 15 the width shrinks by one pixel per five characters, using
                // integer division: maxLength 12 loses 2 pixels, and maxLength 4 loses none.
                if (font.Size == 15)
                {
                    this.Width -= maxLength / 5;

                }
            }
        }

        #region 处理事件
        /// <summary>
        /// Each Raise method invokes its event only when it has subscribers. RaiseOnNextItem passes
        /// this as sender, while the others pass on the sender they received.
        /// </summary>
        protected internal void RaiseOnNextItem(NextItemEventArgs e)
        {
            if (this.OnNextItem != null)
            {
                this.OnNextItem(this, e);
            }
        }
        protected internal void RaiseOnKeyDownEvent(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (this.OnKeyDownEvent != null)
            {
                this.OnKeyDownEvent(sender, e);
            }

        }
        protected internal void RaiseOnKeyUpEvent(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (this.OnKeyUpEvent != null)
            {
                this.OnKeyUpEvent(sender, e);
            }
        }
        protected internal void RaiseOnKeyPressEvent(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (this.OnKeyPressEvent != null)
            {
                this.OnKeyPressEvent(sender, e);
            }
        }
        protected internal void RaiseOnMouseDownEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.OnMouseDownEvent != null)
            {
                this.OnMouseDownEvent(sender, e);
            }
        }
        protected internal void RaiseOnMouseUpEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.OnMouseUpEvent != null)
            {
                this.OnMouseUpEvent(sender, e);
            }
        }
        protected internal void RaiseOnMouseMoveEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.OnMouseMoveEvent != null)
            {
                this.OnMouseMoveEvent(sender, e);
            }
        }
        protected internal void RaiseOnValidatingEvent(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.OnValidatingEvent != null)
            {
                this.OnValidatingEvent(sender, e);
            }
        }
        protected virtual void AbstractItemView_TextChanged(object sender, EventArgs e)
        {
            // Text set through ItemText, or while KeyCtrl's own ChangeMask flag is raised, is
            // ignored here.
            if (My.ChangeMask || this.m_KeyCtrl.ChangeMask)
            {
                return;
            }
            // With FullEnd set, filling the box moves on automatically. A pending KeyCtrl error is
            // reported instead, an item marked IsEndPage stays put, and otherwise the move happens
            // unless validation cancels it.
            if (m_fullend && m_KeyCtrl.IsFull)
            {
                if (m_KeyCtrl.IsHaveErr)
                {
                    RaiseOnErrorEvent(sender, new ErrorEventArgs(ErrorTypes.Info, m_KeyCtrl.LastErrMsg));
                    return;
                }

                if (IsEndPage)
                {
                    return;
                }
                CancelEventArgs cea = new CancelEventArgs(false);
                RaiseOnValidatingEvent(sender, cea);
                if (!cea.Cancel)
                {
                    RaiseOnNextItem(new NextItemEventArgs(this));
                }
            }
        }
        protected internal void RaiseOnErrorEvent(object sender, ErrorEventArgs e)
        {
            if (this.OnErrorEvent != null)
            {
                this.OnErrorEvent(sender, e);
            }
        }
        protected virtual void AbstractItemView_Enter(object sender, EventArgs e)
        {
            RaiseOnEnter(sender, e);
        }
        protected internal void RaiseOnEnter(object sender, EventArgs e)
        {
            if (this.OnItemEnter != null)
            {
                this.OnItemEnter(sender, e);
            }
        }
        #endregion


        #region IItemView 成员
        public abstract string ItemType
        {
            get;
            set;
        }
        /// <summary>
        /// Explicit interface member that reads and writes the TextBox ReadOnly property.
        /// </summary>
        bool IItemView.ReadOnly
        {
            get
            {
                return this.ReadOnly;
            }
            set
            {
                this.ReadOnly = value;
            }
        }

        public abstract void SetProperties(Dictionary<string, string> properties);


        #endregion
    }
}
