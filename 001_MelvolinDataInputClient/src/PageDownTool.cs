/*
 * Saves the current record's input and moves forward when Shift+PageDown or Shift+End is released.
 * KeyUp stores the key and activates the tool. OnActivateTool saves the text, asking first unless
 * on the last record, and copies the image file name. It then steps one record or jumps to the
 * last, and always deactivates and resets the key.
 */
using System;

using MELVOLIN.ZenvoTec.Utils;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    class PageDownTool : AbstractTool,IKeyboardListener,IInteraction
    {
        /// <summary>
        /// Key behind the activation: Next steps one record and End jumps to the last.
        /// </summary>
        private Keys key = Keys.Next;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">名称</param>
        public PageDownTool(String name) : base(name) { }

        protected override void OnActivateTool()
        {
            try
            {
                // 前提条件：输入视图存在
                if (My.CurrentInputView == null)
                    return;

                // if the index is not the last one, ask the user before
                // saving the changed input
                if (Controller.Model.CurrentDataIndex < Controller.Model.DataInfos.Count - 1  )
                {

                    // if the input text has been changed, ask whether to
                    // save it to the current data.
                    if (Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data !=
                        My.CurrentInputView.Text)
                    {

                        // if the user answers yes, save the data in
                        // the input; otherwise the data stays the same
                        if (MessageBox.Show(
                                StrDic.GetStr("INFO100"),
                                StrDic.GetStr("QUES"),
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                            Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data =
                                My.CurrentInputView.Text;
                        }
                    }
                }
                else
                {
                    // On the last record the input is saved without asking.
                    Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data =
                               My.CurrentInputView.Text;
                }
                // The file name is copied from the image at the same index whether or not the data
                // was saved.
                Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].FileName =
                    Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName;

                // E.g. with 5 records at index 1, PageDown moves to 2 and End moves to 4; at index
                // 4 nothing moves.
                if (Controller.Model.CurrentDataIndex < Controller.Model.DataInfos.Count - 1)
                {
                    if (key == Keys.Next)
                    {
                        Controller.Model.CurrentDataIndex += 1;
                    }
                    else
                    {
                        Controller.Model.CurrentDataIndex = Controller.Model.DataInfos.Count - 1;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                DeactivateTool();
                // The reset makes any activation not started by KeyUp step a single record.
                key = Keys.Next;
            }
        }

        public void KeyDown(object sender, KeyEventArgs e)
        {
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            if (Enabled && !IsSuspended)
            {
                // Only Shift with PageDown or End on key release activates the tool; the key is
                // stored before ActivateTool so OnActivateTool can branch on it.
                if (e.Shift)
                {
                    if (e.KeyCode == Keys.Next || e.KeyCode == Keys.End)
                    {
                        key = e.KeyCode;
                        ActivateTool();
                        e.Handled = true;
                    }
                }
            }
        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {
        }
    }
}
