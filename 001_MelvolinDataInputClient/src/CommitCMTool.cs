/*
 * Commits the last page when the user presses Enter on its last item, or Escape anywhere on that
 * page. KeyDown only decides whether a commit is due and stores that decision in m_CommitFlg.
 * KeyUp then activates the tool unless My.mHaveInputErr is set. Activation refuses to commit while
 * the input differs from the stored data or the image has a check of Type 1. Otherwise, after the
 * user confirms, it stops the timer, saves the data file and passes the counter output to
 * CommitData.
 */
using System;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 提交
    /// </summary>
    internal class CommitCMTool : AbstractTool, IKeyboardListener, IInteraction
    {
        public CommitCMTool(string name) : base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                DataInfo currDataInfo = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];
                ImageInfo currImageInfo = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex];
                // The text must already equal the stored data, so edits that have not been saved
                // block the commit.
                if (!currDataInfo.Data.Equals(My.CurrentInputView.Text))
                {
                    MessageBox.Show(StrDic.GetStr("ErrorCMModify"));
                    return;
                }
                foreach (CheckInfo checkInfo in currImageInfo.CheckInfos)
                {
                    // Any check entry with Type 1 blocks the commit.
                    if (checkInfo.Type == 1)
                    {
                        MessageBox.Show(StrDic.GetStr("ErrorCMHasError"));
                        return;
                    }
                }

                if (MessageBox.Show(StrDic.GetStr("CommitMsg"), StrDic.GetStr("QUES"), 
                        MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
                    Controller.Model.Counter.StopTimeCount();

                    int errCount = 9;
                    ICounter cnt = Controller.Model.Counter;
                    string infomation = cnt.Output();

                    //存盘
                    Controller.Model.SaveDataFile();

                    //走完流程
                    My.MainForm.CommitData(errCount, infomation);
                }
                else
                {
                    // Declining clears the flag, so a later KeyUp does not reopen the dialog.
                    m_CommitFlg = false;
                }
            }
            catch (Exception)
            {
                // Errors are passed on to the caller; finally still deactivates the tool first.
                throw;
            }
            finally
            {
                DeactivateTool();
            }
        }

        public void KeyDown(object sender, KeyEventArgs e)
        {
            // The flag is reset on every key down, so only the key that set it can trigger a
            // commit when released.
            m_CommitFlg = false;

            //回车
            if (e.KeyCode == Keys.Return && Controller.Model.CurrentDataIndex == (Controller.Model.ImageInfos.Count - 1) &&
                Util.IsLastItem())
            {
                m_CommitFlg = true;
            }
            else if (e.KeyCode == Keys.Escape && Controller.Model.CurrentDataIndex == (Controller.Model.ImageInfos.Count - 1))
            {
                m_CommitFlg = true;
            }
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            if (My.mHaveInputErr)
            {
                return;
            }

            if (m_CommitFlg == true)
            {
                try
                {
                    ActivateTool();
                    e.Handled = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    // If activation throws, the message is shown and the tool is deactivated
                    // again.
                    DeactivateTool();
                }
            }
        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private bool m_CommitFlg;
    }
}
