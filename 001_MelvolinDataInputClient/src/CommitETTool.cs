/*
 * Commits the whole job's input. On confirmation it settles the current page's data, stops the
 * counter, saves the data file and reports to the main form with status 9 when every image has a
 * data record, or 2 otherwise. As a keyboard listener it triggers itself on F7, on Enter at the
 * last item of the last page, or when typing fills a full-end item on the last page to its maximum
 * length. KeyDown clears the flags and detects the explicit keys; KeyUp adds the auto-fill case
 * and activates the tool, so the two work as a pair for each key press.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 提交数据工具
    /// </summary>
    class CommitETTool : AbstractTool, IKeyboardListener
    {
        /// <summary>
        /// True when the commit came from Enter or a filled item rather than F7; the current view's
        /// text is then saved to the current page without the record-count checks.
        /// </summary>
        private bool m_IsAutoCommit = false;
        /// <summary>
        /// Set by KeyDown or KeyUp for the key being pressed and cleared again at every KeyDown.
        /// </summary>
        private bool m_CommitFlg = false;
        /// <summary>
        /// Set when the typist answers No, so the KeyUp of that same key does not ask again; the
        /// next KeyDown clears it.
        /// </summary>
        private bool m_IsNoCommit = false;
        #region 构造函数
        /// <summary>
        /// 提交数据工具
        /// </summary>
        /// <param name="name"></param>
        public CommitETTool(string name)
            : base(name)
        {
        }
        #endregion

        #region 重载函数
        /// <summary>
        /// 当工具被激活时触发
        /// </summary>
        protected override void OnActivateTool()
        {
            try
            {
                // Button2 is the default, so No is preselected and pressing Enter on the prompt
                // does not commit.
                if (MessageBox.Show(StrDic.GetStr("CommitMsg")
                    , StrDic.GetStr("QUES")
                    , MessageBoxButtons.YesNo
                    , MessageBoxIcon.Asterisk
                    , MessageBoxDefaultButton.Button2)
                    == DialogResult.Yes)
                {
                    if (m_IsAutoCommit)
                    {
                        Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
                    }
                    else
                    {
                        //第一个图片没有输入结束，直接结束输入。
                        if (Controller.Model.DataInfos.Count != Controller.Model.ImageInfos.Count)
                        {
                            if (Controller.Model.DataInfos.Count > 0)
                            {
                                Controller.Model.DataInfos.RemoveAt(Controller.Model.DataInfos.Count - 1);
                                if (Controller.Model.CurrentDataIndex >= Controller.Model.DataInfos.Count)
                                {
                                    Controller.Model.CurrentDataIndex -= 1;
                                }
                            }
                        }
                        else if (Controller.Model.CurrentDataIndex == (Controller.Model.ImageInfos.Count - 1))
                        {
                            Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
                        }
                    }
                    //报告当前输入文件
                    //报告当前结束输入 结束状态9 结束状态2
                    Controller.Model.Counter.StopTimeCount();
                    Controller.Model.SaveDataFile();
                    // Example: 5 images with 5 records report status 9; after the removal above, 4
                    // records of 5 report status 2.
                    int status = 2;
                    if(Controller.Model.DataInfos.Count == Controller.Model.ImageInfos.Count)
                        status = 9;
                    string logInfo = Controller.Model.Counter.Output();
                    My.MainForm.CommitData(status, logInfo, CommitType.SataInfo);
                }
                else
                    m_IsNoCommit = true;
            }
            catch (Exception ex)
            {
                // The finally block still deactivates the tool before the exception reaches the
                // caller, such as the catch in KeyUp.
                throw ex;
            }
            finally
            {
                DeactivateTool();
            }
        }
        /// <summary>
        /// 当输入器中按下键盘时触发 KeyDown 事件，返回一个 KeyEventArgs 事件参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void KeyDown(object sender, KeyEventArgs e)
        {
            // Both flags are reset at each key down so the previous key's outcome does not carry
            // over.
            m_CommitFlg = false;
            m_IsNoCommit = false;
            //在最后一个图片且所有输入控件输入到最后位置
            if (e.KeyCode == Keys.F7
                || (e.KeyCode == Keys.Enter
                    && Controller.Model.CurrentDataIndex == (Controller.Model.ImageInfos.Count - 1)
                    && Util.IsLastItem()))
            {
                m_CommitFlg = true;
            }
        }
        /// <summary>
        /// 当输入器中按键弹起时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void KeyUp(object sender, KeyEventArgs e)
        {
            // While an input error is flagged, or after the typist declined on this key, key up
            // triggers nothing.
            if (My.mHaveInputErr || m_IsNoCommit)
            {
                return;
            }
            //当最后一个输入器中输入到最后一个字符时自动提交
            if (!m_CommitFlg && Controller.Model.CurrentDataIndex == (Controller.Model.ImageInfos.Count - 1) && Util.IsLastItem()
                && sender.GetType().GetInterface("Melvolin.DataInput.Client.IItemView") != null)
            {
                AbstractItemView itemView = (AbstractItemView)sender;
                // Example: a full-end item with MaxLen 10 triggers the commit once its 10th
                // character is typed; an item with MaxLen 0 never triggers.
                if (itemView.FullEnd && itemView.MaxLen > 0 && itemView.TextLength == itemView.MaxLen)
                {
                    m_CommitFlg = true;
                }
            }
            if (m_CommitFlg)
            {
                // F7 marks a manual commit, so OnActivateTool runs the record-count checks; any
                // other trigger counts as automatic.
                if (e.KeyCode == Keys.F7)
                {
                    m_IsAutoCommit = false;
                }
                else
                {
                    m_IsAutoCommit = true;
                }

                try
                {
                    this.ActivateTool();
                    // Handled is set only when the activation returned without throwing.
                    e.Handled = true;

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// 当输入器中按键触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void KeyPress(object sender, KeyPressEventArgs e)
        {

        }
        #endregion
    }
}
