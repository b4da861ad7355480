/*
 * Commits the current record's answer once the typist leaves the last image. KeyDown sets
 * m_CommitFlg when Enter is pressed at the last image index while Util.IsLastItem() is true, or
 * when Escape is pressed at the last image index. KeyUp then activates the tool, unless an input
 * error is pending. OnActivateTool refuses the QCM command when every QCM flag of the record is
 * empty. Otherwise it asks for confirmation, copies the view text into the current DataInfo, stops
 * the timer, saves the data file and passes the counter output to the main form. The finally block
 * deactivates the tool every time.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    #region 回答を保存CQC
    /// <summary>
    /// 回答を保存CQCTool
    /// </summary>
    internal class CommitQCTool : AbstractTool, IKeyboardListener, IInteraction
    {
        /// <summary>
        /// KeyDown sets this flag and KeyUp reads it, so a commit fires on key release only after
        /// the matching key press qualified. It is also cleared when the user declines the
        /// confirmation.
        /// </summary>
        private bool m_CommitFlg;

        public CommitQCTool(string name)
            : base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                // Under the QCM command, a record whose QCM flags are all empty must not be
                // committed. The error box is shown, and the finally block still deactivates the
                // tool.
                if (My.MainForm.Cmd == "QCM" && this.IsNecessary())
                {
                    MessageBox.Show(StrDic.GetStr("ErrorQCSelect"), StrDic.GetStr("PROMPT"),
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                if (MessageBox.Show(StrDic.GetStr("CommitMsg"), StrDic.GetStr("QUES"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // The on-screen text is copied into the model before saving, so SaveDataFile
                    // writes what the typist sees.
                    Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
					//入力結果計数器の取得
					Controller.Model.Counter.StopTimeCount();
					// The timer is stopped first so that the counter output includes the whole
					// elapsed time.
					ICounter counter = Controller.Model.Counter;
					string countResult = counter.Output();
                    Controller.Model.SaveDataFile();
                    My.MainForm.CommitData(9, countResult);
                }
                else
                {
                    m_CommitFlg = false;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                this.DeactivateTool();
            }
        }

        public void KeyDown(object sender, KeyEventArgs e)
        {
            // The flag is reset on every key down, so a flag left over from an earlier key cannot
            // trigger a commit.
            m_CommitFlg = false;
            if (e.KeyCode == Keys.Return &&
                Controller.Model.CurrentDataIndex == Controller.Model.ImageInfos.Count - 1 &&
                Util.IsLastItem())
            {
                m_CommitFlg = true;
                return;
            }
            if (e.KeyCode == Keys.Escape &&
                Controller.Model.CurrentDataIndex == Controller.Model.ImageInfos.Count - 1)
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
            if (m_CommitFlg)
            {
                try
                {
                    // Activation runs OnActivateTool. The key is marked handled only if activation
                    // succeeds; an escaping exception is shown and the tool is deactivated.
                    ActivateTool();
                    e.Handled = true;
                }
                catch (Exception exp)
                {
                    MessageBox.Show(exp.Message);
                    DeactivateTool();
                }
            }
        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// 必須が設定されてるかどうか
        /// </summary>
        /// <returns>設定されれば</returns>
        private bool IsNecessary()
        {
            DataInfo di = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];
            // Example: "a,,b" splits into three entries, and the first non-empty entry makes the
            // result false. ",," or "" gives only empty entries, so the result stays true.
            string[] NecessaryFlag = di["QCM"].Split(new char[] { ',' });
            bool isNecessary = true;
            foreach (string flag in NecessaryFlag)
            {
                if (flag != "")
                {
                    isNecessary = false;
                    break;
                }
            }
            return isNecessary;
        }
    }
    #endregion
}
