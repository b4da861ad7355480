/*
 * Keyboard handling for the data-entry screen. KeyDown runs the pressed key through a chain of
 * hotkey branches that open dialogs, rotate or invert the page image, edit input items and move
 * focus. It then passes the key to My.RunTime.FuncKey and reports key categories to the model.
 * KeyUp and KeyPress share the mSelected flag with KeyDown, so that after a handled hotkey the
 * follow-up key events are swallowed too. ShowRawIamge and SaveRawImg are callbacks handed to the
 * view's raw-image request event. The image helpers further down change the bitmap shown in the
 * current picture box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using Melvolin.DataInput.Client;
using Melvolin.DataInput;
using MELVOLIN.ZenvoTec.Utils;
namespace Melvolin.DataInput.Client {
    /// <summary>
    /// Takes key events from the view's input controls and turns hotkeys into actions on the
    /// controller's model and view; every branch casts Controller.View to DataInput, so it only
    /// works with that view type.
    /// </summary>
    class HotKeys : IKeyboardListener, IInteraction {
        public IController Controller {
            get { return mController; }
        }

        #region 成员变量
        /// <summary>
        /// Set once in the constructor; all model data (ImageInfos, DataInfos, CurrentDataIndex,
        /// Counter) and the view are reached through it.
        /// </summary>
        private IController mController;
        /// <summary>
        /// Record text held between left-hand hotkeys: Ctrl+C fills it, Ctrl+D reads it, and Ctrl+V
        /// reads and then empties it; while empty, both paste keys fall back to the previous
        /// record's data.
        /// </summary>
        private string mPasteStr = "";
        /// <summary>
        /// Target object for the Ctrl+X hotkey, whose public method is looked up by name through
        /// reflection at key time.
        /// </summary>
        private AutoGenFuncs mAutoFuncs = new AutoGenFuncs();
        
        /// <summary>
        /// 图形缩小显示窗体
        /// </summary>
        private RawImageForm mImageZoom;
        /// <summary>
        /// True when KeyDown handled the key itself; KeyDown resets it on entry, KeyPress reads it,
        /// and KeyUp reads and then clears it, so it lives for one key stroke.
        /// </summary>
        private bool mSelected = false;
        /// <summary>
        /// Created on the first F1 press and reused after that.
        /// </summary>
        private HelpForm mHelpForm;
        
        /// <summary>
        /// 图形显示窗体
        /// </summary>
        private RawImageForm mRawImgFrm;
        #endregion

        #region 构造函数
        public HotKeys(IController controller) {
            this.mController = controller;
            // Both image forms are built once here and reused on every show, so state such as the
            // raw form's area toggle carries over between uses.
            this.mImageZoom = new RawImageForm();
            this.mRawImgFrm = new RawImageForm();
        }
        #endregion
        #region IKeyboardListener 成员

        /// <summary>
        /// Runs in three stages. First one hotkey branch runs, chosen by key and modifiers, and
        /// ends early with return where a guard fails. Next come the left-hand Ctrl keys, enabled
        /// per work name. Last, the key is handled and reported. A return inside the try skips
        /// RunTime.FuncKey and the counter switch at the end; any exception in the try is dropped
        /// and that tail still runs.
        /// </summary>
        public void KeyDown(object sender, KeyEventArgs e) {
            // Cleared at the start so a flag left from an earlier stroke cannot suppress this one.
            mSelected = false;
            // Every key code is written to the model before any hotkey runs, including keys that
            // hit no branch.
            Controller.Model.Write(e.KeyCode.ToString());
            try {
                // This rotation check stands apart from the else-if chain below, so Ctrl+comma and
                // Ctrl+period still go on to the later checks.
                if (e.KeyCode == Keys.Oemcomma && e.Modifiers == Keys.Control) {   // rotate image up 90 degree.
                    RotateImg(My.CurPictureBox, "L90");

                } else if (e.KeyCode == Keys.OemPeriod && e.Modifiers == Keys.Control) {    // rotate image down 90 degree.
                    RotateImg(My.CurPictureBox, "R90");
                }

                // F6 pauses work: the key timer and the time counter are both stopped while the
                // modal pause form is open, and restarted in reverse order after it closes, so
                // time spent in the dialog is not counted.
                if (e.KeyCode == Keys.F6 && !e.Shift && !e.Control && !e.Alt) {
                    #region
                    DataInput inputCtrl =
                        (DataInput)Controller.View;
                    mSelected = true;

                    inputCtrl.KeyTimerStatus = false;
                    Controller.Model.Counter.PauseTimeCount();
                    My.PauseForm.ShowDialog();
                    Controller.Model.Counter.StartTimeCount(); 
                    inputCtrl.KeyTimerStatus = true;
                    #endregion
                } else if (e.KeyCode == Keys.F3 && !e.Shift && !e.Control && !e.Alt) {
                    #region 按F3键显示图形
                    // F3 only toggles the flag; nothing here redraws, and it is also reported to
                    // the model as a function key at the end.
                    My.ASD = !My.ASD;
                    #endregion
                } else if (e.KeyCode == Keys.F && e.Control && !e.Shift) {
                    #region
                    // Ctrl+F shows the current record's image in the zoom form as a modal dialog;
                    // mSelected keeps the F from reaching the focused text box.
                    mSelected = true;
                    Controller.Model.Write("FunKeyCount", false);
                    ImageInfo imageInfo =
                        Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex];
                    this.mImageZoom.MyImage = imageInfo.Image;
                    this.mImageZoom.ShowDialog();
                    #endregion
                } else if (e.KeyCode == Keys.F1) {
                    #region 按F1打开帮助文档
                    mSelected = true;
                    // The help form is made lazily; F1 then pauses the timers around the dialog in
                    // the same order as F6.
                    if (this.mHelpForm == null) {
                        this.mHelpForm = new HelpForm();
                    }
                    DataInput inputCtrl =
                        (DataInput)Controller.View;
                    inputCtrl.KeyTimerStatus = false;
                    Controller.Model.Counter.PauseTimeCount();
                    this.mHelpForm.ShowDialog();
                    Controller.Model.Counter.StartTimeCount(); 
                    inputCtrl.KeyTimerStatus = true;
                    #endregion
                } else if (e.KeyCode == Keys.F5 && !e.Control && !e.Shift) {
                    #region 同步输入数据
                    // F5 copies the input view's text into the current record only when the index
                    // is below the last position in DataInfos and the text differs; otherwise
                    // nothing is written.
                    if (Controller.Model.CurrentDataIndex < Controller.Model.DataInfos.Count - 1) {
                        if (Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data != My.CurrentInputView.Text) {
                            Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data =
                                My.CurrentInputView.Text;
                        }
                    }
                    #endregion
                } else if (e.KeyCode == Keys.F12 && !e.Control && !e.Shift) {
                    #region 按F12键跳入认证区
                    // F12 does nothing unless the controller allows skipping, and in Japanese mode
                    // only when the view command is "C".
                    if (!((ControllerBase)Controller).CanSkip) {
                        return;
                    }
                    if (My.Language == LanguageType.Jp
                        && ((DataInput)Controller.View).Cmd!="C") {
                        return;
                    }
                    // In Guide mode F12 toggles the image-alert flag of the current image; in
                    // Input mode it inserts a marker character into the current text box.
                    if (My.MainForm.ELMode == ELMode.Guide) {       // turn to confirm zone.
                        ImageInfo imgInfo = Controller.Model.ImageInfos[My.MainForm.Model.CurrentDataIndex];
                        // Confirmation is asked only when the flag is about to turn on; switching
                        // it off needs no answer.
                        if (!imgInfo.ImageAlertFlg) {
                            if (MessageBox.Show(StrDic.GetStr("INFO113"),
                                StrDic.GetStr("QUES"),
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) == DialogResult.No) {

                                return;
                            }
                        }
                        // The flag flips only after the confirmation above, and the view redraws
                        // the alert from the new value.
                        imgInfo.ImageAlertFlg = !imgInfo.ImageAlertFlg;
                        ((DataInput)Controller.View).ShowImageAlert(imgInfo);
                        // With the alert on, focus goes to the last enabled text box, searched
                        // from the end; with it off, focus goes to the first enabled box, searched
                        // from the start. If no box is enabled, focus stays where it is.
                        if (imgInfo.ImageAlertFlg) {
                            // Runs from Count down to 1 and reads index i-1, so with five items it
                            // checks items 4, 3, 2, 1, 0 in that order.
                            for (int i = My.CurrentInputView.ItemViews.Count; i > 0; i--) {
                                TextBox txtBox = (TextBox)My.CurrentInputView.ItemViews[i - 1];
                                if (txtBox.Enabled) {
                                    txtBox.Focus();
                                    break;
                                }
                            }
                        } else {
                            for (int i = 0; i < My.CurrentInputView.ItemViews.Count; i++) {
                                TextBox txtBox = (TextBox)My.CurrentInputView.ItemViews[i];

                                if (txtBox.Enabled) {
                                    txtBox.Focus();
                                    break;
                                }
                            }
                        }
                    } else {    // My.MainForm.ELMode == ELMode.Input
                        // 插入大星号
                        TextBox txtBox = (TextBox)My.CurrentInputView.ItemViews[My.CurItemIdx];
                        // Both the text and the caret position are read before Text is set,
                        // because setting Text moves the caret.
                        string strText = txtBox.Text;
                        int pos = txtBox.SelectionStart;
                        // Hanzi items get '★'; all others get the character with code 7. Either
                        // way one character is inserted at the caret.
                        if (((AbstractItemView)(My.CurrentInputView.ItemViews[My.CurItemIdx])).IsHanzi) {
                            txtBox.Text = strText.Substring(0, pos) + '★' + strText.Substring(pos);
                        } else {
                            txtBox.Text = strText.Substring(0, pos) +
                                Convert.ToChar(7) + strText.Substring(pos);
                        }
                        // Puts the caret just after the inserted character; for example, caret 3
                        // in "abcdef" gives "abc★def" with the caret at 4.
                        txtBox.SelectionStart = pos + 1;
                    }  
                    #endregion
                } else if (e.KeyCode == Keys.K && e.Control && !e.Shift) {
                    #region
                    // Ctrl+K toggles the raw image: if it is showing, the normal view comes back
                    // and focus returns to the current item; if not, the view is asked for the raw
                    // image and calls ShowRawIamge with the paths.
                    GetRawImageCallBack methodInfo = null;
                    if (((DataInput)Controller.View).picImage.ShowingRawImg) {
                        ((DataInput)Controller.View).picImage.RestoreView();
                        ((Control)(My.CurrentInputView.ItemViews[My.CurItemIdx])).Focus();
                    } else {
                        // mSelected is set only on the showing path, so only that path swallows
                        // the K.
                        mSelected = true;
                        methodInfo = new GetRawImageCallBack(ShowRawIamge);
                        ((DataInput)Controller.View).RaiseGetRawImageEvent(
                            Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName, methodInfo);
                    }
                    Controller.Model.Write("FunKeyCount", false);
                    #endregion
                } else if (e.KeyCode == Keys.E && e.Control && !e.Shift) {
                    // Ctrl+E needs a configured special-image folder and a Yes answer; then
                    // SaveRawImg gets the raw file path through the same callback event as Ctrl+K.
                    if (((DataInput)Controller.View).SaveSpecPath == "") {
                        return;
                    }
                    if (MessageBox.Show("是否保存当前图像为特殊图像?", "确认信息", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                        return;
                    }
                    GetRawImageCallBack methodInfo = new GetRawImageCallBack(SaveRawImg);
                    ((DataInput)Controller.View).RaiseGetRawImageEvent(Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName, methodInfo);
                } else if (e.KeyCode == Keys.F10 && e.Shift && e.Control && !e.Alt) {
                    #region 保存图像
                    // Ctrl+Shift+F10 saves the image only outside web mode and only for the
                    // commands SM, C and QCM.
                    if (My.InWeb) {
                        return;
                    }
                    if (((DataInput)Controller.View).Cmd == "SM" || ((DataInput)Controller.View).Cmd == "C" || ((DataInput)Controller.View).Cmd == "QCM") {
                        ImageInfo imageGetter = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex];
                        ((DataInput)Controller.View).SaveImg(imageGetter);
                    }
                    #endregion
                } else if (e.KeyCode == Keys.F10 && !e.Shift && !e.Control && !e.Alt) {
                    #region
                    ((DataInput)Controller.View).MakeIdea(Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName);
                    #endregion
                } else if (e.KeyCode == Keys.P && !e.Shift && e.Control && !e.Alt) {
                    #region
                    // Ctrl+P and Ctrl+L both call SaveSepcImg only for work names starting with
                    // "QI", and differ only in the last argument: 1 for P, 2 for L.
                    if (((DataInput)Controller.View).WorkName.StartsWith("QI")) {
                        ((DataInput)Controller.View).SaveSepcImg(Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName, 1);
                    }
                    #endregion
                } else if (e.KeyCode == Keys.L && !e.Shift && e.Control && !e.Alt) {
                    #region
                    if (((DataInput)Controller.View).WorkName.StartsWith("QI")) {
                        ((DataInput)Controller.View).SaveSepcImg(Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName, 2);
                    }
                    #endregion
                } else if (e.Shift && e.KeyCode == Keys.Down) { // 选中文本框的填充内容
                    // Shift+Down focuses the last item whatever other modifiers are held, since
                    // Control and Alt are not checked here.
                    My.CurrentInputView.ItemViews[My.CurrentInputView.ItemViews.Count - 1].GetFocus();
                } else if (e.KeyCode == Keys.Back) {    // 按 back 键删除前一空文本框内容
                    // Back in an empty item other than the first moves focus to the previous item;
                    // the key is not marked handled, so the box still gets it.
                    if (My.CurItemIdx > 0 && My.CurrentInputView.ItemViews[My.CurItemIdx].ItemText == "") {
                        My.CurrentInputView.ItemViews[My.CurItemIdx - 1].GetFocus();
                    }
                } else {
                    #region 六个控制键
                    // Ctrl+Left and Ctrl+Right ask item views in turn to move their cursor;
                    // Ctrl+Up and Ctrl+Down pass this block without any action.
                    if (e.Control && !e.Shift) {
                        if (e.KeyCode == Keys.Left
                                || e.KeyCode == Keys.Right
                                || e.KeyCode == Keys.Up
                                || e.KeyCode == Keys.Down) {
                            
                            if (e.KeyCode == Keys.Left) {       // left

                                // Walks from the current item toward the first and stops at the
                                // first view whose MoveCusor(true) returns true; that return skips
                                // the counter switch at the end.
                                for (int i = My.CurItemIdx; i >= 0 ; i--) {
                                    if(((AbstractItemView)(My.CurrentInputView.ItemViews[i])).MyKeyCtrl.MoveCusor(true)) {
                                        e.Handled = true;       // Prevent other processing
                                        return;
                                    }
                                }
                            } else if (e.KeyCode == Keys.Right) {   // right

                                // Same walk as Ctrl+Left, but toward the last item and with
                                // MoveCusor(false).
                                for (int i = My.CurItemIdx; i < My.CurrentInputView.ItemViews.Count; i++) {
                                    if (((AbstractItemView)(My.CurrentInputView.ItemViews[i])).MyKeyCtrl.MoveCusor(false)) {
                                        e.Handled = true;       // Prevent other processing
                                        return;
                                    }
                                }
                            }
                        } 
                    }

                    // Escape submits the page: check required items, focus the last item,
                    // validate, then move to the next page.
                    if (e.KeyCode == Keys.Escape) { // 提交
                        #region
                        // A view with a single item is never submitted by Escape.
                        if (My.CurrentInputView.ItemViews.Count == 1) {
                            return;
                        }


                        // 对每个必填项判断是否已填写
                        for (int i = My.CurItemIdx; i < My.CurrentInputView.ItemViews.Count; i++) {
                            // Only items from the current index onward are checked; the first
                            // empty required item stops the submit with an error naming its
                            // one-based position.
                            if (My.CurrentInputView.ItemViews[i].Required
                                && My.CurrentInputView.ItemViews[i].ItemText
                                    == "") {
                                // One-based for the message: a gap at index 2 is reported as item
                                // 3.
                                int n = i + 1;
                                MessageBox.Show(
                                    string.Format(StrDic.GetStr("INFO110"), n),
                                    StrDic.GetStr("ERR"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                                return;
                            }
                        }

                        // Passed to the input view's validator, which may set Cancel to stop the
                        // submit.
                        CancelEventArgs eCancel =
                            new CancelEventArgs(false);


                        // Focus moves to the last item before validating, so validation runs with
                        // the last item focused.
                        int n1 = My.CurrentInputView.ItemViews.Count - 1;
                        My.CurrentInputView.ItemViews[n1].GetFocus();

                        ((InputViewBase)(My.CurrentInputView)).InputView_OnValidating(My.CurrentInputView, eCancel);
                        // When validation cancels, the page stays and NextPage is not called.
                        if (eCancel.Cancel) {
                            return;
                        }
                        // RunTime is null-checked here; the FuncKey call after the try block uses
                        // it without a check.
                        if (My.RunTime != null) {
                            My.RunTime.NextPage();
                        }
                        #endregion
                    } else if(e.Modifiers == Keys.Alt) {
                        #region

                        // This chain runs only when Alt is the sole modifier; every Alt
                        // combination ends with e.Handled set.
                        if (e.KeyCode == Keys.B) {  // 每张图像同一按键
                            #region 切换显示黑白图像
                            // The flag is toggled, but ReviseImg inverts the colours whatever its
                            // new value is, so a second press inverts again.
                            My.mShowReviseImg = !My.mShowReviseImg;
                            ReviseImg(My.CurPictureBox);
                            #endregion
                        }
                        else if (e.KeyCode == Keys.S) { // Toggle to show/hide the border area, in rawImageForm
                            #region

                            // Alt+S goes to the raw image form while the raw image is showing;
                            // otherwise it toggles the item rectangles on the normal picture and
                            // repaints.
                            if (((DataInput)Controller.View).picImage.ShowingRawImg) {
                                if (this.mRawImgFrm != null) {
                                    this.mRawImgFrm.ChangeShowAreaStatus();
                                }
                            } else {
                                My.ShowImgRect = !My.ShowImgRect;
                                My.CurPictureBox.Invalidate();
                            }
                            #endregion
                        } else if (e.KeyCode == Keys.Left) {
                            // Alt+arrows move the current item's area on the picture by 15 in the
                            // given direction, negative for left and up.
                            My.CurPictureBox.MoveArea(My.CurItemIdx, -15, 0);
                        } else if (e.KeyCode == Keys.Right) {
                            My.CurPictureBox.MoveArea(My.CurItemIdx, +15, 0);
                        } else if (e.KeyCode == Keys.Up) {
                            My.CurPictureBox.MoveArea(My.CurItemIdx, 0, -15);
                        } else if (e.KeyCode == Keys.Down) {
                            My.CurPictureBox.MoveArea(My.CurItemIdx, 0, 15);
                        } else if (e.KeyCode == Keys.C) {
                            // Alt+C clears both the note text and the current image's question
                            // info, and reports the key under FunKeyCount and QuesCount.
                            My.NoteText.Text = string.Empty;
                            Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].QuestionInfo.Clear();
                            Controller.Model.Write("FunKeyCount", false);
                            Controller.Model.Write("QuesCount", false);
                        } else {
                            // Any other Alt key is looked up among the question keys; a negative
                            // result means no match, and then only e.Handled is set.
                            int iItem = My.QuestionInfos.Hit(e.KeyCode);
                            if (iItem >= 0) {
                                // Type "Q" opens the free-text question form; any other type
                                // string is stored directly as the question message.
                                string strTemp = My.QuestionInfos.GetType(iItem);
                                if (strTemp == "Q") {
                                    try {
                                        QuestionForm quesForm = new QuestionForm();

                                        // The form's IME follows the current item's ImeMode
                                        // property: "CN" stays CN, and any other value, empty
                                        // included, becomes JP.
                                        if (My.CurrentInputView.ItemViews[My.CurItemIdx].GetPropValue("ImeMode") == "CN") {
                                            quesForm.Ime = "CN";
                                        } else {
                                            quesForm.Ime = "JP";
                                        }

                                        quesForm.SetQuesInfo(Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].QuestionInfo.Msg);
                                        ((DataInput)Controller.View).KeyTimerStatus = false;
                                        // The message changes only on OK; the key timer is off
                                        // while the dialog is open. If the form throws, the error
                                        // is shown and the timer is left off.
                                        if (quesForm.ShowDialog() == DialogResult.OK) {
                                            Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].QuestionInfo.Msg = quesForm.GetQuesInfo();
                                        }
                                        ((DataInput)Controller.View).KeyTimerStatus = true;
                                    } catch(Exception ex) {
                                        MessageBox.Show(ex.Message, StrDic.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    
                                } else {
                                    // For preset question types the type string itself becomes the
                                    // message.
                                    Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].QuestionInfo.Msg = strTemp;
                                }
                                // The note shows the question info's Prompt after either path, so
                                // it reflects the message just set.
                                My.NoteText.Text = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].QuestionInfo.Prompt;

                                Controller.Model.Write("FunKeyCount", false);
                                Controller.Model.Write("QuesCount", false);
                            }
                        }

                        // Marks every Alt combination as handled, whether or not a branch matched.
                        e.Handled = true;
                        #endregion

                    }
                    #endregion

                }

                // ValidKey is worked out once: 0 means not yet checked. It is set to 1, then
                // raised to 2 if any comma-separated entry of ShowImgSet is "A" followed by the
                // current work name. For example, "A12,B3" with work name "12" gives 2.
                if (My.ValidKey == 0
                    && My.MainForm != null) {
                    My.ValidKey = 1;
                    string[] imgShowSets =
                        ((DataInput)(Controller.View)).ShowImgSet.Split(',');
                    foreach (string Item in imgShowSets) {
                        if (Item.StartsWith("A") 
                            && ((DataInput)Controller.View).WorkName == Item.Substring(1)) {
                            My.ValidKey = 2;
                            break;
                        }
                    }
                }

                // The left-hand Ctrl keys Z, C, D, V, X and U work only when ValidKey is 2.
                if (My.ValidKey == 2 && e.Control && !e.Shift) {
                    #region 左手功能键
                    // Ctrl+Z fills the current item with the previous record's same item plus one,
                    // keeping its width with leading zeros.
                    if (e.KeyCode == Keys.Z) {
                        #region
                        /// 只允许前翻一页
                        try {
                            // Only the record just before the current one is read; on the first
                            // record nothing happens.
                            int iPre = Controller.Model.CurrentDataIndex - 1;
                            if (iPre >= 0) {
                                string strPre =
                                    ItemsStrUtil.divStr(Controller.Model.DataInfos[iPre].Data)[My.CurItemIdx];
                                int iPreLen = strPre.Length;
                                // A non-numeric value throws here, and the empty catch leaves the
                                // item unchanged.
                                long lNext = Convert.ToInt64(strPre) + 1;
                                string sNext = lNext.ToString();
                                // Pads back to the old length: "0099" becomes 100, then "100",
                                // then "0100". A value that grows, such as "99" to "100", is left
                                // longer.
                                if (sNext.Length != iPreLen) {
                                    for (int i = sNext.Length; i < iPreLen; i++) {
                                        sNext = "0" + sNext;
                                    }
                                }
                                My.CurrentInputView.ItemViews[My.CurItemIdx].ItemText = sNext;
                            } 
                        } catch {
                        }
                        #endregion
                    } else if (e.KeyCode == Keys.C) {
                        #region
                        // Ctrl+C keeps the whole current record's data, all items, for later
                        // pastes.
                        mPasteStr = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data;
                        #endregion
                    } else if (e.KeyCode == Keys.D) {
                        #region
                        // Ctrl+D copies one item: from the kept text, or from the previous record
                        // when nothing is kept. The kept text is not cleared, so Ctrl+D can be
                        // repeated.
                        string pasteStr = mPasteStr;
                        if (pasteStr == "") {
                            int iPre = Controller.Model.CurrentDataIndex - 1;
                            if (iPre >= 0) {
                                pasteStr =
                                    Controller.Model.DataInfos[iPre].Data;
                            }
                        } 
                        // 只拷贝单项。
                        List<string> pasteItems = ItemsStrUtil.divStr(pasteStr);
                        // When the item counts match, the item at the same index is used;
                        // otherwise the first item goes into the current box.
                        if (pasteItems.Count == My.CurrentInputView.ItemViews.Count) {
                            My.CurrentInputView.ItemViews[My.CurItemIdx].ItemText =
                                pasteItems[My.CurItemIdx];
                        } else {
                            My.CurrentInputView.ItemViews[My.CurItemIdx].ItemText =
                                pasteItems[0];
                        }
                        #endregion
                    } else if (e.KeyCode == Keys.V) {
                        #region
                        // Ctrl+V falls back to the previous record, then refuses to paste if every
                        // item is empty.
                        if (mPasteStr == "") {
                            int iPre = Controller.Model.CurrentDataIndex - 1;
                            if (iPre >= 0) {
                                mPasteStr =
                                    Controller.Model.DataInfos[iPre].Data;
                            }
                        }
                        List<string> items = ItemsStrUtil.divStr(mPasteStr);

                        // True only when all split items are empty strings; one non-empty item
                        // allows the paste.
                        bool bEmpty = true;
                        foreach (string item in items) {
                            if (item != "") {
                                bEmpty = false;
                                break;
                            }
                        }
                        if (bEmpty) {
                            MessageBox.Show(StrDic.GetStr("INFO121"), StrDic.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        // With matching counts, the whole record replaces the view text and focus
                        // goes to the last item; otherwise only the first item goes into the
                        // current box.
                        if (items.Count == My.CurrentInputView.ItemViews.Count) {
                            My.CurrentInputView.Text = mPasteStr;

                            My.CurrentInputView.ItemViews[items.Count - 1].GetFocus();
                        } else {
                            My.CurrentInputView.ItemViews[My.CurItemIdx].ItemText =
                                items[0];
                        }
                        // Cleared after each Ctrl+V, so the next paste falls back to the previous
                        // record unless Ctrl+C runs again.
                        mPasteStr = "";
                        #endregion
                    } else if (e.KeyCode == Keys.X) {
                        #region
                        // Ctrl+X runs the method named in the current item's AutoGenFun property;
                        // an empty name does nothing.
                        string funName = My.CurrentInputView.ItemViews[My.CurItemIdx].GetPropValue("AutoGenFun");
                        if (funName != "") {
                            try {
                                string strPre = "";
                                int iPre = Controller.Model.CurrentDataIndex - 1;
                                if (iPre >= 0) {
                                    strPre = Controller.Model.DataInfos[iPre].Data;
                                }
                                List<string> items = ItemsStrUtil.divStr(strPre);

                                // The method is found by exact public name on the instance; if
                                // none exists, methodInfo is null and the item is left unchanged.
                                Type t = mAutoFuncs.GetType();
                                MethodInfo methodInfo = t.GetMethod(funName);
                                if (methodInfo != null) {
                                    List<string> paras = new List<string>();
                                    // The single argument is the previous record's item at the
                                    // current index; a wrong index or argument count throws, and
                                    // the empty catch drops it.
                                    paras.Add(items[My.CurItemIdx]);
                                    object retValue = methodInfo.Invoke(mAutoFuncs, paras.ToArray());
                                    if (retValue != null) {
                                        My.CurrentInputView.ItemViews[My.CurItemIdx].ItemText =
                                            retValue.ToString();
                                    }
                                   
                                }

                            } catch {
                            }
                        }
                        #endregion
                    } else if (e.KeyCode == Keys.U) {
                        #region
                        // Ctrl+U copies the previous item's text into the current item; it does
                        // nothing on the first item.
                        if (My.CurItemIdx > 0) {
                            try {
                                My.CurrentInputView.ItemViews[My.CurItemIdx].ItemText =
                                    My.CurrentInputView.ItemViews[My.CurItemIdx - 1].ItemText;
                                // After copying, focus moves on to the next item; on the last item
                                // the caret goes to the end of the copied text instead.
                                if (My.CurItemIdx < My.CurrentInputView.ItemViews.Count - 1) {
                                    My.CurrentInputView.ItemViews[My.CurItemIdx + 1].GetFocus();
                                } else {
                                    ((TextBox)(My.CurrentInputView.ItemViews[My.CurItemIdx])).SelectionStart =
                                        My.CurrentInputView.ItemViews[My.CurItemIdx].ItemText.Length;
                                }
                            } catch { }
                        }
                        #endregion
                    } 
                    #endregion
                }
            } catch {
            }
            // Marks the key handled for any branch that set mSelected; KeyUp and KeyPress use the
            // same flag.
            if (mSelected) {
                e.Handled = true;
            }
            // Every key reaches the runtime's function-key handler, unless a branch above returned
            // first.
            My.RunTime.FuncKey(e);

            // Reports key categories to the model after all handling; keys not listed, letters
            // included, are not reported here.
            switch (e.KeyCode) {
                // Delete and Back are reported under both ErrorCount and FunKeyCount.
                case Keys.Delete: 
                case Keys.Back: {       // 按 back 键，删除时进到这两个case中
                    Controller.Model.Write("ErrorCount", false);
                    Controller.Model.Write("FunKeyCount", false);
                    break;
                }
                    
                // Navigation, F-keys, lock keys, Tab, Escape and Return are all reported as
                // function keys.
                case Keys.Tab:
                case Keys.Escape:
                case Keys.Prior:
                case Keys.Next:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Snapshot:
                case Keys.Insert:
                case Keys.LWin:
                case Keys.RWin:
                case Keys.F1:
                case Keys.F2:
                case Keys.F3:
                case Keys.F4:
                case Keys.F5:
                case Keys.F6:
                case Keys.F7:
                case Keys.F8:
                case Keys.F9:
                case Keys.F10:
                case Keys.F11:
                case Keys.F12:
                case Keys.NumLock:
                case Keys.Scroll:
                case Keys.Return:
                case Keys.Capital: {
                    // Write is called with false here, as in every function-key report in this
                    // method.
                    Controller.Model.Write("FunKeyCount", false);
                    break;
                }
                // IME, space and similar keys are listed only so that they are explicitly not
                // reported.
                case Keys.IMEConvert:
                case Keys.IMENonconvert:
                case Keys.IMEAccept:
                case Keys.IMEModeChange:
                case Keys.Space:
                case Keys.Select:
                case Keys.Print:
                case Keys.Execute: {
                    break;
                }
            }
        }

        /// <summary>
        /// Ends the stroke: swallows the key-up if KeyDown handled the key, then clears the flag
        /// for the next stroke.
        /// </summary>
        public void KeyUp(object sender, KeyEventArgs e) {
            if (mSelected) {
                e.Handled = true;
            }
            mSelected = false;
        }

        /// <summary>
        /// Swallows the character of a handled hotkey so it is not typed into the focused box; the
        /// flag stays set until KeyUp.
        /// </summary>
        public void KeyPress(object sender, KeyPressEventArgs e) {
            if (mSelected) {
                e.Handled = true;
            }
        }
        #endregion

        #region IInteraction 成员

        /// <summary>
        /// Callback for Ctrl+K: shows the raw image file in the raw-image form inside the picture
        /// area, optionally bounded by a rectangle from a template file.
        /// </summary>
        private void ShowRawIamge(string filePath, string imgTempPath) {
            // A missing or empty path shows an info message and the view stays unchanged.
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath)) {

                this.mRawImgFrm.ImagePath = filePath;
                // The bound is reset on every show so a rectangle from an earlier image is not
                // reused.
                this.mRawImgFrm.CtrlBound = Rectangle.Empty;
                if (!string.IsNullOrEmpty(imgTempPath)
                    && File.Exists(imgTempPath)) {
                    ImageTemp imgTemp = new ImageTemp();
                    // The rectangle is applied only when loadTempFile returns 0; otherwise the
                    // empty bound stays.
                    int ret = imgTemp.loadTempFile(imgTempPath);
                    if (ret == 0) {
                        string strTemp = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName;
                        strTemp.Split(new char[] { '_' });
                        // The index is the text after the last '_' up to the first '.':
                        // "page_12.jpg" gives "12.jpg", then "12", then 12. A name without a
                        // number there throws out of the callback.
                        int imgIndex = int.Parse(strTemp.Substring(strTemp.LastIndexOf('_') + 1).Split(new char[] { '.' })[0]);
                        Rectangle rectangle = imgTemp.getRealRect(imgIndex);
                        this.mRawImgFrm.CtrlBound = rectangle;
                    }
                }

                ((DataInput)Controller.View).picImage.ShowRawImg(mRawImgFrm);
            } else {
                MessageBox.Show(StrDic.GetStr("INFO112"), StrDic.GetStr("PROMPT"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Callback for Ctrl+E: copies the raw image into a folder named from path segments under
        /// the special-image path.
        /// </summary>
        private void SaveRawImg(string filePath, string imgTempPath) {

            if (string.IsNullOrEmpty(filePath)) {
                return;
            }
            // Reads segments from the end of the path: the last is the line, the second-to-last
            // the page, and the fourth-to-last the book; the third-to-last is not used.
            string[] filePathes = filePath.Split(new char[] { '\\' });
            int iIndex = filePathes.Length - 1;
            // Numbers are parsed, so leading zeros drop: a segment "007" becomes 7. A non-numeric
            // segment throws before any folder is made.
            int lineNumber = Convert.ToInt32(filePathes[iIndex]);
            int pageNumer = Convert.ToInt32(filePathes[iIndex - 1]);
            int bookNumber = Convert.ToInt32(filePathes[iIndex - 3]);

            // The book number is appended directly to SaveSpecPath, so a missing trailing
            // separator joins the two into one name.
            string savePath = ((DataInput)Controller.View).SaveSpecPath + bookNumber.ToString();

            if (!Directory.Exists(savePath)) {
                Directory.CreateDirectory(savePath);
            }
            savePath += "\\" + pageNumer.ToString() + "_" + lineNumber.ToString();
            // An existing target folder means the line was already saved; it returns with no
            // message and without copying.
            if (Directory.Exists(savePath)) {
                return;
            }
            Directory.CreateDirectory(savePath);
            try {
                // The copy always goes to img.jpg whatever the source format; a failure is shown
                // and the created folder is left behind.
                File.Copy(filePath, savePath + "\\img.jpg");
                MessageBox.Show("图形文件保存完成！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
            } catch (Exception ex) {
                MessageBox.Show("图形文件保存错误！(" + ex.Message + ")", "确认信息", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        
        }

        /// <summary>
        /// 修改图像为黑底白字
        /// </summary>
        /// <param name="pb"></param>
        private void ReviseImg(ShowImgArea.ImageBoard pb) {
            // Inverts the colours of the picture box image; any error is dropped, so a failure
            // leaves the image as it was.
            try {

                if (pb == null || pb.Image == null) {
                    return;
                }
                System.Drawing.Image image = pb.Image;

                // Each of R, G and B is multiplied by -1 and the last row adds 1, so a channel
                // value x becomes 1-x; alpha also gets 1 added, which makes the result fully
                // opaque.
                float[][] colorMatrixElements =  {
                new float[]{-1,  0,  0,  0, 0},    //红色分量缩放比例  原始-1
                new float[]{0,  -1,  0,  0, 0},        //绿色分量缩放比例   原始-1
                new float[]{0,  0,  -1,  0, 0},        //蓝色分量缩放比例   原始-1
                new float[]{0,  0,   0,  1, 0},      //Alpha分量缩放比例
                new float[]{1,  1,  1,  1, 1}};
                // Applying the same matrix twice gives back the original colours, since 1-(1-x) =
                // x, up to rounding.
                ColorMatrix colorMatrix = new ColorMatrix(colorMatrixElements);     //把数组转换为反色颜色矩阵对象 

                ImageAttributes imageAttributes = new ImageAttributes();
                imageAttributes.SetColorMatrix(colorMatrix);

                // GDI+ cannot create a Graphics for an indexed-format image, so formats in the
                // list are redrawn into a new 32-bit ARGB bitmap, which replaces the box image.
                if (IsPixelFormatIndexed(image.PixelFormat)) {
                    Bitmap newImage = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
                    Graphics gp = Graphics.FromImage((Image)newImage);
                    Rectangle rectangle = new Rectangle(0, 0, image.Width, image.Height);
                    gp.DrawImage(image, rectangle, 0, 0, image.Width, image.Height,
                       GraphicsUnit.Pixel, imageAttributes);
                    pb.Image = newImage;
                } else {
                    // Other formats are drawn onto themselves in place, so only a repaint is
                    // needed.
                    Graphics gp = Graphics.FromImage(image);
                    Rectangle rectangle = new Rectangle(0, 0, image.Width, image.Height);
                    gp.DrawImage(image, rectangle, 0, 0, image.Width, image.Height,
                        GraphicsUnit.Pixel, imageAttributes);
                    pb.Invalidate();
                }
            } catch {

            }
        }

        /// <summary>
        /// Rotates the shown image by a quarter turn: "R90" gives -90 and any other value gives 90.
        /// The new bitmap replaces the old one, which is disposed.
        /// </summary>
        private void RotateImg(ShowImgArea.ImageBoard pb, string dir) {
            try {

                if (pb == null || pb.Image == null) {
                    return;
                }
                System.Drawing.Image image = pb.Image;                
                // RotateImage turns by 360 - angle, so 90 becomes 270 and -90 becomes 450, which
                // are opposite quarter turns.
                float angle = 90;
                if (dir == "R90") {
                    angle = -90;
                }
                Bitmap bm = RotateImage(image, angle);
                // Width is scaled by the box's ZoomFactor, while height is the bitmap height times
                // 13/10 whatever the zoom.
                pb.SetBounds(0, 0, Convert.ToInt32(bm.Width * pb.ZoomFactor), Convert.ToInt32(bm.Height * 13 / 10));

                // The old image is disposed only after RotateImage has finished reading it.
                pb.Image.Dispose();
                pb.Image = bm;
                
                pb.Invalidate();
               
            } catch {
            }

        }

        /// <summary>
        /// Returns a new bitmap just large enough to hold the rotated image, drawn about the
        /// center; the source image is not changed.
        /// </summary>
        private Bitmap RotateImage(Image b, float angle) {
            // The C# remainder keeps the sign, so -90 stays -90 and 450 would become 90.
            angle = angle % 360;

            //将角度转换为弧度    
            double radian = angle * Math.PI / 180.0;
            double cos = Math.Cos(radian);
            double sin = Math.Sin(radian);

            //原图的宽和高    
            int w = b.Width;
            int h = b.Height;
            // Bounding box of the rotated rectangle: for a 400x300 image at 90 degrees, W = 300
            // and H = 400. Tiny values of cos add only fractions, and the cast truncates them.
            int W = (int)(Math.Max(Math.Abs(w * cos - h * sin), Math.Abs(w * cos + h * sin)));
            int H = (int)(Math.Max(Math.Abs(w * sin - h * cos), Math.Abs(w * sin + h * cos)));

            //目标位图    
            Bitmap img = new Bitmap(W, H);
            // The target starts transparent; areas not covered after rotation stay empty.
            Graphics g = Graphics.FromImage(img);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            //计算偏移量    
            Point Offset = new Point((W - w) / 2, (H - h) / 2);

            //构造图像显示区域：让图像的中心与窗口的中心点一致    
            Rectangle rect = new Rectangle(Offset.X, Offset.Y, w, h);
            // The image is placed so its center matches the target's center. For 400x300 at 90
            // degrees the offset is (-50, 50) and the center is (150, 200).
            Point center = new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);

            // Translating to the center, rotating, and translating back turns the image about its
            // center rather than about the origin.
            g.TranslateTransform(center.X, center.Y);
            // The rotation is 360 - angle, not angle; for 90 this gives 270.
            g.RotateTransform(360 - angle);

            //恢复图像在水平和垂直方向的平移    
            g.TranslateTransform(-center.X, -center.Y);
            g.DrawImage(b, rect);

            //重至绘图的所有变换     
            g.ResetTransform();

            g.Save();
            g.Dispose();

            return img;
        }


        

        /// <summary>
        /// Images with any of these formats take the copy path in ReviseImg.
        /// </summary>
        private static PixelFormat[] indexedPixelFormats = {PixelFormat.Undefined, PixelFormat.DontCare,
                                                               PixelFormat.Format16bppArgb1555, PixelFormat.Format1bppIndexed, PixelFormat.Format4bppIndexed,
                                                               PixelFormat.Format8bppIndexed};

        /// <summary>
        /// Compares the format against each listed entry and returns true on the first match.
        /// </summary>
        private static bool IsPixelFormatIndexed(PixelFormat imgPixelFormat) {
            foreach (PixelFormat pf in indexedPixelFormats) {
                if (pf.Equals(imgPixelFormat)) return true;
            }

            return false;
        }

        #endregion
    }
}
