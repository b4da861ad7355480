/*
 * Commits the finished work. KeyDown sets a flag when Escape is pressed on the last image, or
 * Enter is pressed there with Util.IsLastItem() true. The following KeyUp then activates the tool
 * unless an input error is pending. Activation stores the input view text in the current record
 * and asks for confirmation. It refuses if any record holds the 0x07 character or '★'; otherwise
 * it stops the timer, saves the data file and hands the counter output to the main form.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// internalize the data
    /// <remarks>
    /// save data
    /// </remarks>
    /// </summary>
    class CommitCTool : AbstractTool, IKeyboardListener, IInteraction
    {
        #region fields

        /// <summary>
        /// Reset to false on every KeyDown, so only the key just pressed on the last image can
        /// trigger the commit in KeyUp.
        /// </summary>
        private bool m_CommitFlg = false;

        #endregion

        #region constructor

        /// <summary>
        /// create commit Tool
        /// </summary>
        /// <param name="name"></param>
        public CommitCTool(string name)
            : base(name)
        {
        }

        #endregion

        #region AbstractTool Members

        protected override void OnActivateTool()
        {
            try
            {
                //Keep the correct record
                Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;

                // Button2 (No) is the default, so pressing Enter on the dialog cancels. Cancelling
                // keeps the text already stored above but does not save the file.
                if (MessageBox.Show(StrDic.GetStr("CommitMsg"), StrDic.GetStr("QUES"),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    char conChar = Convert.ToChar(0x07);
                    char sCHar = '★';
                    // The first record containing either marker ends the scan with an error and
                    // returns before the timer is stopped or anything is saved.
                    for (int dataCount = 0; dataCount < Controller.Model.DataInfos.Count; dataCount++)
                    {
                        
                        char[] chars = Controller.Model.DataInfos[dataCount].Data.ToCharArray();
                        foreach (char c in chars)
                        {
                            if (c == conChar || c == sCHar)
                            {
                                MessageBox.Show(StrDic.GetStr("INFO109"), StrDic.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                 m_CommitFlg = false;
                                return;
                            }
                        }
                    }

                    //  停止计时
                    Controller.Model.Counter.StopTimeCount();
                    string resCount = Controller.Model.Counter.Output();

                    // 保存数据记录文件
                    Controller.Model.SaveDataFile();
                    My.MainForm.CommitData(9, resCount);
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
                DeactivateTool();
            }
        }

        #endregion

        #region IKeyboardListener Members

        public void KeyDown(object sender, KeyEventArgs e)
        {
            m_CommitFlg = false;
            // The last image is the one where CurrentDataIndex equals Count - 1; with 5 images,
            // only index 4 qualifies.
            if (e.KeyCode == Keys.Return && Controller.Model.CurrentDataIndex == Controller.Model.ImageInfos.Count - 1)
            {
                if( Util.IsLastItem() ){ m_CommitFlg = true; return; }
            }

            if (e.KeyCode == Keys.Escape && Controller.Model.CurrentDataIndex == Controller.Model.ImageInfos.Count - 1)
            {
                m_CommitFlg = true;
            }
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            if (My.mHaveInputErr)
                return;
            if (m_CommitFlg)
            {
                try
                {
                    ActivateTool();
                    e.Handled = true;
                }
                catch (Exception ex)
                {
                    // Activation errors are shown instead of rethrown, and the tool is deactivated
                    // again.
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
