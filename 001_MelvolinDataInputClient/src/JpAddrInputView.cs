/*
 * A Windows Forms address entry view with a zip box and up to four address lines, which act as one
 * text wrapped at LineMaxChar characters: Enter, Backspace and Delete move text across lines
 * through FormatEnter and FormatBackSpace. While cbPrompt is checked, typing in the zip box or the
 * first line queries My.MainForm.GetPromptsInfo and shows an AddrListView near that box, raised to
 * the front of MainPanle. MyMask is raised around programmatic edits so the TextChanged handlers
 * and HidePromptFrm do nothing during them. In work names starting with "E", SelInfo stores the
 * recognised address as AutoValue data, and GetValidChars counts against it for lblChars.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;


namespace Melvolin.DataInput.Client
{
    public partial class JpAddrInputView : InputViewBase, IPromptInput
    {
        /// <summary>
        /// Last search key sent for the first line; an equal key is not queried again, so
        /// TextChanged and KeyUp don't repeat the same lookup.
        /// </summary>
        string AddrSearchKey = "";
        /// <summary>
        /// One prompt list shared by the zip box and the first line; BindTextBox replaces it if it
        /// has been disposed.
        /// </summary>
        AddrListView m_PromptFrm = new AddrListView();

        /// <summary>
        /// Width used for every split and reflow of the address lines, while each box's MaxLength
        /// is set to 80.
        /// </summary>
        static int LineMaxChar = 40;

        public JpAddrInputView()
        {
            InitializeComponent();

            // Line-moving key handlers are attached only when there is no main form or its work
            // name starts with "QI"; kjAddr4 gets KeyPress but no KeyDown handler.
            if (My.MainForm == null || My.MainForm.WorkName.StartsWith("QI"))
            {
                kjAddr1.KeyPress += new KeyPressEventHandler(kjAddr_KeyPress);
                kjAddr2.KeyPress += new KeyPressEventHandler(kjAddr_KeyPress);
                kjAddr3.KeyPress += new KeyPressEventHandler(kjAddr_KeyPress);
                kjAddr4.KeyPress += new KeyPressEventHandler(kjAddr_KeyPress);

                kjAddr1.KeyDown += new KeyEventHandler(kjAddr_KeyDown);
                kjAddr2.KeyDown += new KeyEventHandler(kjAddr_KeyDown);
                kjAddr3.KeyDown += new KeyEventHandler(kjAddr_KeyDown);
            }

            Dictionary<String, String> temp = new Dictionary<string, string>();

            temp.Add("ValidChars", "[N][?]");
            eZip.SetProperties(temp);

            // One dictionary instance is passed to all four address lines, so they share the same
            // character rules and MaxLength.
            temp = new Dictionary<string, string>();
            temp.Add("ValidChars", "[M]");
            temp.Add("MaxLength", "80");

            kjAddr1.SetProperties(temp);
            kjAddr2.SetProperties(temp);
            kjAddr3.SetProperties(temp);
            kjAddr4.SetProperties(temp);

            // Indices 1 to 4 are cast to KanjiItem, so mItemViews must hold the four address lines
            // after one leading entry; nothing has been removed by SetProperties yet.
            for (int i = 1; i < 5; i++)
            {
                KanjiItem item = (KanjiItem)mItemViews[i];

                item.MyKeyCtrl.KanjiValid = false;
                item.MyKeyCtrl.MyImeValid = true;
            }

            m_PromptFrm.AddrView = this;
            m_PromptFrm.Visible = false;
            if (My.Language == LanguageType.Jp)
            {
                cbPrompt.Text = "郵便番号表を表示";
                lblAddr.Text = "住所";
                lblMsg.Text = "";
                cbPrompt.Checked = false;
            }
        }

        #region IOCR結果セット
        public string SelInfo
        {
            set
            {
                // MyMask stays raised while the boxes are filled so the zip and first-line
                // TextChanged handlers don't open the prompt list; both exits lower it.
                MyMask = true;

                // "1234567--ABCDEF" splits into zip "1234567" and address "ABCDEF"; a "--" at
                // index 0 is not taken as a separator, and the whole value goes to the address
                // lines.
                int pos = value.IndexOf("--");
                if (pos > 0)
                {
                    // With a separator present, work names starting with "C" or "QC" leave every
                    // box untouched.
                    if (My.MainForm.WorkName.StartsWith("C") || My.MainForm.WorkName.StartsWith("QC"))
                    {
                        MyMask = false;
                        return;
                    }
                    eZip.Text = value.Substring(0, pos);
                    value = value.Substring(pos + 2);

                    // The address part becomes the AutoValue data of the current image, adding
                    // that entry if the image has none; GetValidChars later compares the typed
                    // lines against it.
                    if (My.MainForm!=null && My.MainForm.WorkName.StartsWith("E"))
                    {
                        ImageInfo curImgInfo = My.MainForm.CurImgInfo;
                        AutoDI = curImgInfo.GetDataByType("AutoValue");
                        if (AutoDI == null)
                        {
                            AutoDI = new DataInfo();
                            AutoDI.Type = "AutoValue";
                            curImgInfo.DataInfos.Add(AutoDI);
                        }
                        AutoDI.Data = value;
                    }
                }

                // Only two lines are filled: shorter than 40 stays in kjAddr1, otherwise 40 go to
                // kjAddr1 and all the rest to kjAddr2, e.g. 50 characters give 40 and 10, and
                // exactly 40 gives 40 and an empty kjAddr2.
                if (value.Length < JpAddrInputView.LineMaxChar)
                {
                    kjAddr1.Text = value;
                }
                else
                {
                    kjAddr1.Text = value.Substring(0, JpAddrInputView.LineMaxChar);
                    kjAddr2.Text = value.Substring(JpAddrInputView.LineMaxChar);
                }

                // Separated input leaves the caret at the start of kjAddr1 without moving focus;
                // plain input focuses kjAddr1 with the caret at its end.
                if (pos > 0)
                {
                    kjAddr1.SelectionStart = 0;
                }
                else
                {
                    kjAddr1.Focus();
                    kjAddr1.SelectionStart = kjAddr1.Text.Length;
                }
                ShowEndPrompt();

                MyMask = false;
            }
        }   
        #endregion

        #region Other
        /// <summary>
        /// AutoValue entry of the current image, loaded in SelInfo and the Text setter; while null,
        /// GetValidChars returns 0.
        /// </summary>
        DataInfo AutoDI;
        /// <summary>
        /// Sum of parent offsets between MyInput and MainPanle from GetXY, added to the input's own
        /// Location when placing the list.
        /// </summary>
        private int m_StartX = 0;
        private int m_StartY = 0;

        private bool MyMask = false;
        /// <summary>
        /// Set by kjAddr1_TextChanged and consumed by kjAddr1_KeyUp, so a key release that changed
        /// no text skips the lookup.
        /// </summary>
        private bool ChangeFlg = false;

        private TextBox MyInput;
        private Control MainPanle;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="properties"></param>
        public override void SetProperties(Dictionary<string, string> properties)
        {
            // Base settings go first; boxes removed from mItemViews afterwards are invisible to
            // later IndexOf and inpID lookups.
            base.SetProperties(properties);

            // "1" keeps only kjAddr1 and "2" keeps kjAddr1 and kjAddr2; any other value or a
            // missing key keeps all four lines.
            if (properties.ContainsKey("AddrInpCnt"))
            {
                if (properties["AddrInpCnt"] == "1")
                {
                    kjAddr2.Visible = false;
                    kjAddr3.Visible = false;
                    kjAddr4.Visible = false;

                    mItemViews.Remove(kjAddr2);
                    mItemViews.Remove(kjAddr3);
                    mItemViews.Remove(kjAddr4);
                }
                else if (properties["AddrInpCnt"] == "2")
                {
                    kjAddr3.Visible = false;
                    kjAddr4.Visible = false;
                    mItemViews.Remove(kjAddr3);
                    mItemViews.Remove(kjAddr4);
                }
            }

            // Compared case-insensitively; after the zip box is removed, each remaining ItemIndex
            // is lowered by one to fill its slot.
            if (properties.ContainsKey("HideZip") && properties["HideZip"].ToLower()=="true")
            {
                lblZip.Visible = false;
                eZip.Visible = false;
                mItemViews.Remove(eZip);
                foreach (IItemView item in mItemViews)
                {
                    item.ItemIndex--;
                }
                lblMsg.Visible = false;
            }
        }
        #endregion

        #region controllor Event

        /// <summary>
        /// 加载窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JpAddrInputView_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// all kanji inputViews KeyPress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void kjAddr_KeyPress(object sender, KeyPressEventArgs e)
        {
            //enter key
            if (e.KeyChar == '\r')
            {
                // Clearing KeyChar keeps the TextBox from handling Enter itself, even when the
                // caret is at the end and nothing else happens.
                e.KeyChar = '\0';
                TextBox tb = (TextBox)sender;
                int pos = tb.SelectionStart;
                if (pos >= tb.Text.Length)
                {
                    return;
                }

                // The line's place in mItemViews, which AddrInpCnt and HideZip may have shortened.
                int inpID = mItemViews.IndexOf((IItemView)tb);
                FormatEnter(inpID, pos);
            }
            else if (e.KeyChar == (char)8)
            {
                // Backspace inside a line is left to the TextBox; only at position 0 does it join
                // this line onto the one above.
                TextBox tb = (TextBox)sender;
                if (tb.SelectionStart != 0)
                {
                    
                    return;
                }
                e.KeyChar = '\0';
                int inpID = mItemViews.IndexOf((IItemView)tb);
                FormatBackSpace(inpID);
            }
        }

        private int GetValidChars()
        {
            if (AutoDI == null)
            {
                return 0;
            }

            // The count starts with the zip length; with empty AutoValue data every address
            // character is added, otherwise the joined length minus the length of after (without
            // "★").
            int TextWordCount = eZip.Text.Length;

            string tmpString = "";
            // The loop starts at line 1, past the zip field unless HideZip removed it.
            for(int i = mItemViews.IndexOf(kjAddr1) ; i < mItemViews.Count; i++)
            {
                TextBox itemView = (TextBox)mItemViews[i];

                tmpString += itemView.Text.Replace("★", "");
            }
            if (AutoDI.Data == "")
            {
                TextWordCount += tmpString.Length;

            }
            else
            {
                string after = "";
                MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.CompareString(AutoDI.Data, tmpString, ref after);
                after = after.Replace("★", "");

                TextWordCount += tmpString.Length - after.Length;
            }
            return TextWordCount;
        }
        /// <summary>
        /// 处理退格键删除信息
        /// </summary>
        /// <param name="inpID"></param>
        private void FormatBackSpace(int inpID)
        {
            // Joining needs a line above, so the first address line and anything before it return
            // here.
            if (inpID <= mItemViews.IndexOf(kjAddr1))
            {
                return;
            }

            MyMask = true;

            List<string> itemTexts = new List<string>();

            int curSelectStart = mItemViews[inpID - 1].ItemText.Length;
            // The upper line plus the current line become one entry, followed by each later line,
            // which is emptied here and refilled below.
            itemTexts.Add(mItemViews[inpID - 1].ItemText + mItemViews[inpID].ItemText);

            for (int i = inpID + 1; i < mItemViews.Count; i++)
            {
                itemTexts.Add(mItemViews[i].ItemText);
                mItemViews[i].ItemText = "";
            }

            string leftPart = "";

            // Each entry over 40 keeps 40 and passes its rest to the next. Example with lines of
            // 30, 25, 10 and 0 and Backspace at the start of the second: entries 55, 10, 0 become
            // 40, 25, 0, written to lines one to three.
            for (int i = 0; i < itemTexts.Count; i++)
            {
                if (leftPart != "")
                {
                    itemTexts[i] = leftPart + itemTexts[i];
                    leftPart = "";
                }
                if (itemTexts[i].Length > JpAddrInputView.LineMaxChar)
                {
                    leftPart = itemTexts[i].Substring(JpAddrInputView.LineMaxChar);
                    itemTexts[i] = itemTexts[i].Substring(0, JpAddrInputView.LineMaxChar);
                }
            }
            // A remainder after the last entry becomes one more entry, which the write-back puts
            // into the last box.
            if (leftPart != "")
            {
                itemTexts.Add(leftPart);
            }

            for (int i = 0; i < itemTexts.Count; i++)
            {
                mItemViews[inpID + i - 1].ItemText = itemTexts[i];
            }

            // Without that extra entry the writes stop one short of the last box, whose text has
            // moved up, so it is cleared.
            if (inpID + itemTexts.Count - 1 < mItemViews.Count)
            {
                mItemViews[inpID + itemTexts.Count - 1].ItemText = "";
            }
            // The caret goes to the join point measured before the merge, the old end of the upper
            // line.
            TextBox tbFocus = (TextBox)mItemViews[inpID - 1];
            tbFocus.Focus();
            tbFocus.SelectionStart = curSelectStart;
            tbFocus.SelectionLength = 0;

            MyMask = false;
        }

        /// <summary>
        /// 处理回车键
        /// </summary>
        /// <param name="inpID"></param>
        private void FormatEnter(int inpID, int SelStart)
        {
            // Enter on the last line does nothing; only kjAddr1's ReadOnly flag is checked,
            // whichever line has the caret.
            if (inpID >= mItemViews.Count - 1 || kjAddr1.ReadOnly)
            {
                return;
            }

            // Text after the caret is pushed down: "ABCDEFG" with the caret at 3 leaves "ABC", and
            // the next line becomes "DEFG" plus its old text.
            string curLeftPart = mItemViews[inpID].ItemText.Substring(0, SelStart);
            string curRightPart = mItemViews[inpID].ItemText.Substring(SelStart);
            MyMask = true;

            mItemViews[inpID].ItemText = curLeftPart;
            for (int i = inpID + 1; i < mItemViews.Count; i++)
            {
                String curStr = curRightPart + mItemViews[i].ItemText;

                // If the joined text fits in 40 the push stops with the caret at the start of that
                // line; otherwise the line keeps 40 and the overflow moves on, with focus ending
                // on the last line if the push reaches it.
                if (curStr.Length <= JpAddrInputView.LineMaxChar)
                {
                    TextBox tb = (TextBox)mItemViews[i];

                    tb.Text = curStr;
                    tb.Focus();
                    tb.SelectionStart = 0;
                    tb.SelectionLength = 0;

                    break;
                }

                mItemViews[i].ItemText = curStr.Substring(0, JpAddrInputView.LineMaxChar);
                curRightPart = curStr.Substring(JpAddrInputView.LineMaxChar);

                if (i == mItemViews.Count - 1)
                {
                    TextBox tb = (TextBox)mItemViews[i];

                    tb.Focus();
                }
            }

            MyMask = false;
        }

        /// <summary>
        /// 自动显示前缀
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void kjAddr1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (!cbPrompt.Checked)
            {
                return;
            }

            // One character or less hides an open list instead of querying.
            if (kjAddr1.Text.Length > 1)
            {
                if (!ChangeFlg)
                {       
                    return;
                }
                ChangeFlg = false;
                string SearchKey = GetSearchKey(kjAddr1.Text);
                if (SearchKey == AddrSearchKey)
                {
                    return;
                }
                AddrSearchKey = SearchKey;
                if (My.MainForm != null)
                {
                    // BindTextBox sets MyInput to kjAddr1 and refreshes the offsets before they
                    // are used for placement.
                    BindTextBox(kjAddr1, My.MainForm);
                    m_PromptFrm.SetWords(kjAddr1, My.MainForm.GetPromptsInfo("ADDR", AddrSearchKey));
                    if (m_PromptFrm.Visible)
                    {
                        // The list sits right of the typed text at 22 pixels per character plus
                        // 40, e.g. 5 characters put it 150 pixels right of the box's left edge,
                        // and 70 pixels above it.
                        m_PromptFrm.Location = new System.Drawing.Point(m_StartX + MyInput.Location.X + 22 * kjAddr1.Text.Length + 40, m_StartY + MyInput.Location.Y - 70);

                        SetMeTop(m_PromptFrm);
                        kjAddr1.Focus();
                    }
                }
            }
            else if (m_PromptFrm.Visible)
            {
                HidePromptFrm();
            }
        }
        /// <summary>
        /// 自动显示邮编
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void eZip_TextChanged(object sender, EventArgs e)
        {
            // The zip lookup needs cbPrompt checked, is skipped during programmatic edits and
            // starts only at the fourth character.
            if (!cbPrompt.Checked || MyMask)
            {
                return;
            }

            if (eZip.Text.Length > 3)
            {
                if (My.MainForm != null)
                {
                    BindTextBox(eZip, My.MainForm);
                    // "?" becomes "%" and a trailing "%" is added if missing, e.g. "123?5" becomes
                    // "123%5%".
                    string SearchKey = eZip.ItemText.Replace('?', '%');
                    if (!SearchKey.EndsWith("%"))
                    {
                        SearchKey += '%';
                    }

                    // cbDDFXMask selects the "ZIP2" prompt category instead of "ZIP".
                    if (cbDDFXMask.Checked)
                    {
                        m_PromptFrm.SetWords(eZip, My.MainForm.GetPromptsInfo("ZIP2", SearchKey));
                    }
                    else
                    {
                        m_PromptFrm.SetWords(eZip, My.MainForm.GetPromptsInfo("ZIP", SearchKey));
                    }

                    if (m_PromptFrm.Visible)
                    {
                        // Placed 10 pixels right of the zip box and 50 pixels above MyInput, which
                        // BindTextBox has just set to eZip.
                        m_PromptFrm.Location = new System.Drawing.Point(m_StartX + eZip.Location.X + eZip.Width + 10, m_StartY + MyInput.Location.Y - 50);
                        SetMeTop(m_PromptFrm);
                        eZip.Focus();
                    }
                }
            }
            else if (m_PromptFrm.Visible)
            {
                // Short zip text hides the list directly, without HidePromptFrm's focus check.
                m_PromptFrm.Hide();
            }
        }
        /// <summary>
        /// 得到编辑信息
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Setting the text under MyMask keeps the TextChanged handlers from opening the
                // list; the end label and, in "E" work, the count are then refreshed.
                MyMask = true;
                base.Text = value;

                ShowEndPrompt();

                if (My.MainForm != null && My.MainForm.WorkName.StartsWith("E"))
                {
                    if (!lblChars.Visible)
                    {
                        lblChars.Visible = true;
                    }
                    // AutoDI is reloaded from the image now shown before counting.
                    AutoDI = My.MainForm.CurImgInfo.GetDataByType("AutoValue");
                    this.lblChars.Text = "有效字符数:" + GetValidChars();
                }
                MyMask = false;
            }
        }

        private void ShowEndPrompt()
        {
            // Pieces from index 1 onward, as split by divStr, are joined and the last five shown,
            // e.g. 12 joined characters show those at 7 to 11; five or fewer show a single space.
            List<string> tmpStr = MELVOLIN.ZenvoTec.Utils.ItemsStrUtil.divStr(this.Text);
            StringBuilder strLast5Chars = new StringBuilder();
            for (int i = 1; i < tmpStr.Count; i++)
            {
                strLast5Chars.Append(tmpStr[i]);
            }
            if (strLast5Chars.Length > 5)
            {
                this.lblEndPrompt.Text = strLast5Chars.ToString().Substring(strLast5Chars.Length - 5);
            }
            else
            {
                this.lblEndPrompt.Text = " ";
            }
        }

        /// <summary>
        /// 初始化输入面板控件
        /// </summary>
        /// <param name="tbInp"></param>
        /// <param name="pnlMain"></param>
        public void BindTextBox(TextBox tbInp, Control pnlMain)
        {
            // Rebinding the same box is skipped, so offsets are recomputed only when the list
            // moves to another box.
            if (MyInput == tbInp)
            {
                return;
            }

            if (m_PromptFrm.IsDisposed)
            {
                m_PromptFrm = new AddrListView();
            }

            MyInput = tbInp;
            MainPanle = pnlMain;

            GetXY();
            // Offsets are measured up to MainPanle, the control the list becomes a child of, so
            // its Location is in MainPanle coordinates.
            m_PromptFrm.Parent = MainPanle;
        }

        /// <summary>
        /// 得到绝对坐标
        /// </summary>
        private void GetXY()
        {
            m_StartX = 0;
            m_StartY = 0;
            Control tmpItem = MyInput;

            // Adds each parent's Location from MyInput upward; callers add MyInput's own Location.
            // If the chain ends before MainPanle, the sums so far are kept.
            while (tmpItem.Parent != MainPanle)
            {
                if (tmpItem.Parent == null)
                {
                    return;
                }

                m_StartX += tmpItem.Parent.Location.X;
                m_StartY += tmpItem.Parent.Location.Y;

                tmpItem = tmpItem.Parent;
            }
        }

        /// <summary>
        /// 调整控件级别
        /// </summary>
        /// <param name="obj"></param>
        private void SetMeTop(Control obj)
        {
            // Child index 0 is the front of the Windows Forms z-order, so the list moves only when
            // something else is in front.
            int id = MainPanle.Controls.GetChildIndex(obj);
            if (id == 0)
            {
                return;
            }
            MyMask = true;
            MainPanle.Controls.SetChildIndex(obj, 0);
            MyMask = false;
        }

        /// <summary>
        /// </summary>
        /// <param name="addr"></param>
        /// <returns></returns>
        private string GetSearchKey(string addr)
        { 
            // Full-width "？" becomes "%" and a trailing "%" is ensured, e.g. "ABC？D" becomes
            // "ABC%D%".
            addr = addr.Replace('？', '%');
            if (!addr.EndsWith("%"))
            {
                addr += "%";
            }
            return addr;
        }
        #endregion

        #region ipromptinput 成员
        protected override void InputView_OnKeyDown(object sender, KeyEventArgs e)
        {
            EndHint();

            // Down from the zip box or the first line moves focus into an open prompt list and
            // consumes the key.
            if (sender == eZip || sender == kjAddr1)
            {
                if (m_PromptFrm.Visible && e.KeyCode == Keys.Down)
                {
                    m_PromptFrm.Focus();
                    e.Handled = true;
                    return;
                }
            }
            if (e.KeyCode == Keys.Return)
            {
                if (My.MainForm != null && My.MainForm.WorkName.StartsWith("E"))
                {
                    if (!lblChars.Visible)
                    {
                        lblChars.Visible = true;
                    }
                    lblChars.Text = "有效字符数:" + GetValidChars();
                }
            }

            // Listeners may handle the key first; unhandled Up and Down then move to the previous
            // or next control, ignoring TabStop, not entering nested children and wrapping around.
            RaiseOnKeyDownEvent(sender, e);
            
            if (e.Handled)
            {
                return;
            }

            if (e.KeyCode == Keys.Up)
            {
                SelectNextControl((Control)sender, false, false, false, true);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Down)
            {
                SelectNextControl((Control)sender, true, false, false, true);
                e.Handled = true;
            }

        }
        #endregion

        #region Kanji Delete Handle
        private void HidePromptFrm()
        {
            // Nothing is hidden during programmatic edits or while the list has focus, e.g. after
            // Down moved the user into it.
            if (MyMask)
            {
                return;
            }

            if (m_PromptFrm.Focused)
            {
                return;
            }

            if (m_PromptFrm.Visible)
            {
                m_PromptFrm.Hide();
            }            
        }

        private void kjAddr_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                TextBox tb = (TextBox)sender;
                // Delete is only taken over at the end of the text, where it pulls the next line
                // up. The +1 targets the following line for FormatBackSpace.
                if (tb.SelectionStart < tb.Text.Length)
                {
                    return;
                }

                e.Handled = true;
                // E.g. kjAddr2 gives 2, so FormatBackSpace receives 3.
                int inpID = Convert.ToInt32(tb.Name.Substring(tb.Name.Length - 1)) + 1;
                FormatBackSpace(inpID);
            }
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void InputViewBase_GotFocus(object sender, EventArgs e)
        {
            base.InputViewBase_GotFocus(sender, e);

            if (sender == kjAddr1)
            {
                // Unless m_ItemSelPos.ItemIdx is 1, the caret goes just after the first "★", or
                // failing that after the first character with code 7; with neither, the base
                // selection stays.
                if (m_ItemSelPos.ItemIdx != 1)
                {
                    int pos = kjAddr1.Text.IndexOf('★');
                    if (pos >= 0)
                    {
                        kjAddr1.SelectionStart = pos + 1;
                    }
                    else
                    {
                        pos = kjAddr1.Text.IndexOf((char)7);
                        if (pos >= 0)
                        {
                            kjAddr1.SelectionStart = pos + 1;
                        }
                    }
                    if (pos >= 0)
                    {
                        kjAddr1.SelectionLength = 0;
                    }
                }
            }
        }

        private void kjAddr1_TextChanged(object sender, EventArgs e)
        {
            if (MyMask || !cbPrompt.Checked)
            {
                return;
            }

            // ChangeFlg records the change for kjAddr1_KeyUp; outside Japanese mode with the IME
            // flag set, the lookup also runs here at once, sharing AddrSearchKey with KeyUp so one
            // key is queried only once.
            ChangeFlg = true;
            if (kjAddr1.Text.Length > 1 && My.Language != LanguageType.Jp && kjAddr1.MyKeyCtrl.MyImeValid)
            {
                string SearchKey = GetSearchKey(kjAddr1.Text);
                if (SearchKey == AddrSearchKey)
                {
                    return;
                }
                AddrSearchKey = SearchKey;
                if (My.MainForm != null)
                {
                    BindTextBox(kjAddr1, My.MainForm);
                    m_PromptFrm.SetWords(kjAddr1, My.MainForm.GetPromptsInfo("ADDR", AddrSearchKey));
                    if (m_PromptFrm.Visible)
                    {
                        // Same placement as in kjAddr1_KeyUp, but 20 pixels past the typed text
                        // instead of 40.
                        m_PromptFrm.Location = new System.Drawing.Point(m_StartX + MyInput.Location.X + 22 * kjAddr1.Text.Length + 20, m_StartY + MyInput.Location.Y - 70);

                        SetMeTop(m_PromptFrm);
                        kjAddr1.Focus();
                    }
                }
            }
        }

        private void eZip_Enter(object sender, EventArgs e)
        {
            // Entering a box closes an open list, subject to HidePromptFrm's checks.
            HidePromptFrm();
        }

        private void kjAddr1_Enter(object sender, EventArgs e)
        {
            HidePromptFrm();
            // KanjiValid returns to false on each entry, as the constructor set it.
            kjAddr1.MyKeyCtrl.KanjiValid = false;
        }

    }
}
