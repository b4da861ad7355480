/*
 * Handles keyboard shortcuts for a data-entry view. KeyDown turns Ctrl+F, Ctrl+K, Alt combinations
 * and Escape into actions on the image at the model's CurrentDataIndex, and writes every key code
 * to Controller.Model. The mSelected flag set in KeyDown is read by KeyPress and KeyUp, so the
 * follow-up events of a handled shortcut are also marked handled. Only KeyUp clears it. For
 * Ctrl+K, ShowRawIamge is handed to the view as a callback; it receives a file path and an
 * optional template path and shows the raw image in the view's picture box.
 */
#region using
using System;
using System.Windows.Forms;
#endregion using
namespace Melvolin.DataInput.Client
{
    class HotKeysPartial : IKeyboardListener, IInteraction
    {
        private IController mController;
        /// <summary>
        /// Single dialog instance reused for every Ctrl+F zoom.
        /// </summary>
        private RawImageForm mImageZoom;
        /// <summary>
        /// True while a shortcut from the current key press is being handled; KeyDown sets it and
        /// KeyUp resets it.
        /// </summary>
        private bool mSelected;
        /// <summary>
        /// Reused for every raw image; Alt+S toggles its area display while a raw image is showing.
        /// </summary>
        private RawImageForm mRawImgFrm;

        public IController Controller
        {
            get { return mController; }
        }

        public HotKeysPartial(IController controller)
        {
            mController = controller;
            mImageZoom = new RawImageForm();
            mRawImgFrm = new RawImageForm();
        }

        #region IKeyboardListener Member
        public void KeyDown(object sender, KeyEventArgs e)
        {
            // Reset on every key down, so a flag left by an earlier shortcut cannot suppress this
            // key.
            mSelected = false;
            Controller.Model.Write(e.KeyCode.ToString());
            if (e.KeyCode == Keys.F && e.Modifiers == Keys.Control)
            {
                // zoom image.
                mSelected = true;
                Controller.Model.Write("FunKeyCount", false);
                // CurrentDataIndex must be a valid index into ImageInfos here and in every branch
                // below.
                ImageInfo img = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex];
                mImageZoom.MyImage = img.Image;
                mImageZoom.ShowDialog();
            }
            else if (e.KeyCode == Keys.K && e.Control && !e.Shift)
            {
                // 本影像区域.
                mSelected = true;
                // The view's event receives the current image's file name and this callback, which
                // later gets the raw image path and template path.
                GetRawImageCallBack callBack = new GetRawImageCallBack(ShowRawIamge);
                DataInput view = Controller.View as DataInput;
                view.RaiseGetRawImageEvent(Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName,
                    callBack);
                Controller.Model.Write("FunKeyCount", false);
            }
            else if ((e.Modifiers == Keys.Alt ))
            {
                #region Alt + Key
                // Alt+C empties the note box and the current image's question info.
                if (e.KeyCode == Keys.C)
                {
                    // clear notes.
                    My.NoteText.Text = string.Empty;
                    Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].QuestionInfo.Clear();
                    Controller.Model.Write("FunKeyCount", false);
                    Controller.Model.Write("QuesCount", false);
                }
                else if( e.KeyCode == Keys.S )
                {
                    // While a raw image is shown, Alt+S toggles the area on the raw form;
                    // otherwise it flips My.ShowImgRect and invalidates the box so it repaints.
                    if ((Controller.View as DataInput).picImage.ShowingRawImg)
                    {
                        if (mRawImgFrm != null)
                        {
                            mRawImgFrm.ChangeShowAreaStatus();
                        }
                    }
                    else
                    {
                        My.ShowImgRect = !My.ShowImgRect;
                        My.CurPictureBox.Invalidate();
                    }
                }
                else
                {
                    // 查看问题单
                    int idx = My.QuestionInfos.Hit(e.KeyCode);
                    // Hit returns a negative index when the key matches no question entry; then
                    // nothing happens except marking the key handled.
                    if (idx >= 0)
                    {
                        string msg = My.QuestionInfos.GetType(idx);
                        // Type "Q" opens a free-text question dialog; any other type stores the
                        // returned text directly as the message.
                        if (msg == "Q")
                        {
                        	QuestionForm quesForm=new QuestionForm();
                            	string ime="JP";
                            	// The current input item's "ImeMode" property picks the dialog's
                            	// IME: "CN" gives CN, any other value gives JP.
                            	if(My.CurrentInputView.ItemViews[My.CurItemIdx].GetPropValue("ImeMode")=="CN")
                            	{
                            		ime="CN";
                            	}
                            	quesForm.Ime=ime;
                                quesForm.SetQuesInfo(Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].QuestionInfo.Msg);
                                if (quesForm.ShowDialog() == DialogResult.OK)
                                {
                                    Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].QuestionInfo.Msg
                                        = quesForm.GetQuesInfo();
                                }
                            
                        }
                        else
                        {
                            Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].QuestionInfo.Msg
                                = msg;
                        }
                        // After either path, the note box shows the entry's Prompt.
                        My.NoteText.Text = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].QuestionInfo.Prompt;
                        Controller.Model.Write("FunKeyCount", false);
                        Controller.Model.Write("QuesCount", false);
                    }
                }
                #endregion Alt + Key
                // Every Alt combination is marked handled, even when no question entry matched.
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                mSelected = true;
                Controller.View.Close();
            }
            if (mSelected)
            {
                e.Handled = true;
            }

            // This switch runs after the branches above, so a key such as Escape also writes
            // "FunKeyCount" after its shortcut action.
            switch (e.KeyCode)
            {
                case Keys.Prior:
                case Keys.Next:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Back:
                case Keys.Tab:
                case Keys.Return:
                case Keys.Escape:
                case Keys.Capital:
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
                case Keys.Snapshot:
                case Keys.Insert:
                case Keys.Delete:
                case Keys.NumLock:
                case Keys.Scroll:
                case Keys.LWin:
                case Keys.RWin:
                    Controller.Model.Write("FunKeyCount", false);
                    break;
            }
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            // Swallows the key-up of a shortcut that KeyDown handled, then clears the flag for the
            // next key.
            if (mSelected)
            {
                e.Handled = true;
            }
            mSelected = false;
        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {
            // Does not clear the flag, so suppression lasts until KeyUp.
            if (mSelected)
            {
                e.Handled = true;
            }
        }
        #endregion IKeyboardListener Member

        private void ShowRawIamge(string filePath,string imgTempPath)
        {
            // An empty or missing path shows the INFO112 message instead.
            if (!string.IsNullOrEmpty(filePath) && System.IO.File.Exists(filePath))
            {
                mRawImgFrm.ImagePath = filePath;
                // Reset to Empty so a rectangle from an earlier image is not reused when there is
                // no template or it fails to load.
                mRawImgFrm.CtrlBound = System.Drawing.Rectangle.Empty;
                if (!string.IsNullOrEmpty(imgTempPath) && System.IO.File.Exists(imgTempPath))
                {
                    MELVOLIN.ZenvoTec.Utils.ImageTemp imgTemp = new MELVOLIN.ZenvoTec.Utils.ImageTemp();
                    // A return value of 0 is taken as a successful load.
                    if (imgTemp.loadTempFile(imgTempPath) == 0)
                    {
                        string wkFileName = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName;
                        // For "scan_12.jpg", the part after the last '_' is "12.jpg", and
                        // splitting on '.' gives "12", which becomes 12. A name with no '_' is
                        // used whole, and a non-numeric ID makes Convert.ToInt32 throw.
                        string strID=wkFileName.Substring(wkFileName.LastIndexOf('_')+1).Split(new char[]{'.'})[0];
                        mRawImgFrm.CtrlBound = imgTemp.getRealRect(Convert.ToInt32(strID));
                    }
                }
                (Controller.View as DataInput).picImage.ShowRawImg(mRawImgFrm);
            }
            else
            {
                MessageBox.Show(StrDic.GetStr("INFO112"), StrDic.GetStr("PROMPT"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
