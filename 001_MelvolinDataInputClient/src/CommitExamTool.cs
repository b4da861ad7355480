/*
 * Commits the current record after the typist confirms, triggered from the keyboard. KeyDown sets
 * a flag only when the key is Return on the last image with Util.IsLastItem() true, or Escape on
 * the last image. KeyUp reads that flag and, unless My.mHaveInputErr is set, activates the tool.
 * Activation copies the input view's text into the current data record and asks a Yes/No question.
 * On Yes it stops the counter, saves the data file and passes state 9 with the counter output to
 * the main form. The tool is deactivated afterwards in every case.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    class CommitEXAMTool : AbstractTool, IKeyboardListener, IInteraction
    {
        /// <summary>
        /// Written by KeyDown and read by the KeyUp that follows; KeyDown first resets it to false,
        /// so only a qualifying key press arms the commit.
        /// </summary>
        private bool m_CommitFlg;

        private int m_ViewTimes;    //用于计算所见次数

        /// <summary>
        /// Rises on every activation, whether the answer is Yes or No, so it counts how many times
        /// the prompt was shown.
        /// </summary>
        public int ViewTimes
        {
            get { return m_ViewTimes; }
        }

        public CommitEXAMTool(string name)
            : base(name)
        {
            m_ViewTimes = 0;
        }

        protected override void OnActivateTool()
        {
            m_ViewTimes++;
            try
            {
                //convert the value of crrinpview into modelctrl,so that we can save
                Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;  
                // Button2 makes No the default button, so pressing Enter at the dialog does not
                // commit.
                if (MessageBox.Show(StrDic.GetStr("CommitMsg"), StrDic.GetStr("QUES"), System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // Timing stops before the counter output is read and before the file is saved,
                    // so those steps run on the stopped count.
                    Controller.Model.Counter.StopTimeCount();
                    int state = 9;  //9 -> COMMITTED
                    ICounter counter = Controller.Model.Counter;
                    string outrslt = counter.Output();
                    Controller.Model.SaveDataFile();
                    My.MainForm.CommitData(state, outrslt);    //COMMIT资料.
                }
                else
                {
                    m_CommitFlg = false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs even when the dialog, the save or the commit throws, so the tool never
                // stays active.
                DeactivateTool();
            }
        }

        #region IKeyboardListener Members

        public void KeyDown(object sender, KeyEventArgs e)
        {
            m_CommitFlg = false;
            // Both conditions must hold: with 5 images, the current index must be 4 and
            // Util.IsLastItem() must be true.
            if (e.KeyCode == System.Windows.Forms.Keys.Return
                  && Controller.Model.CurrentDataIndex == Controller.Model.ImageInfos.Count - 1
                  && Util.IsLastItem())
            {
                m_CommitFlg = true;
                return;
            }

            // Escape has no last-item check, so on the last image it arms the commit from any
            // item.
            if (e.KeyCode == System.Windows.Forms.Keys.Escape
                && Controller.Model.CurrentDataIndex == Controller.Model.ImageInfos.Count - 1)
            {
                m_CommitFlg = true;
                return;
            }
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            // An input error blocks the commit even when KeyDown armed it.
            if (My.mHaveInputErr)
            {
                return;
            }
            if (m_CommitFlg)
            {
                try
                {
                    ActivateTool();
                    // Marked handled only after activation returns; if it throws, the message is
                    // shown and the tool is deactivated instead.
                    e.Handled = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    DeactivateTool();
                }
            }
        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        #endregion
    }
}
