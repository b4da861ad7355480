/*
 * Saves the current input view's text into the current data record, asking before overwriting any
 * record other than the last, then moves back. Shift+PageUp steps back one record and Shift+Home
 * jumps to the first. Up on the first item also steps back one record when the main form reports
 * more than one image on the current page. At index 0 the text is saved but nothing moves, and the
 * triggering key is reset to PageUp after every run.
 */
using System;
using System.Windows.Forms;
namespace Melvolin.DataInput.Client
{
    internal class PageUpTool : AbstractTool, IKeyboardListener, IInteraction
    {
        /// <summary>
        /// KeyUp sets this before activation; PageUp (Keys.Prior) steps back one record and Home
        /// jumps to index 0.
        /// </summary>
        Keys key = Keys.Prior;
        public PageUpTool(string name): base(name)
        {

        }
   
        protected override void OnActivateTool()
        {
            try
            {
                if (Controller.Model.CurrentDataIndex < Controller.Model.DataInfos.Count - 1)
                {
                    if (Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data != My.CurrentInputView.Text)
                    {
                        if (MessageBox.Show(StrDic.GetStr("INFO100"), StrDic.GetStr("QUES"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
                        }
                    }
                    
                }
                else
                {
                    Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
                }
                // The file name is copied from the image at the same index whether or not the text
                // was saved.
                Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].FileName = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName;
                // At index 0 the text is still saved but the index stays at 0.
                if (Controller.Model.CurrentDataIndex > 0)
                {
                    if (key == Keys.Prior)
                    {
                        Controller.Model.CurrentDataIndex--;
                    }
                    else
                    {
                        Controller.Model.CurrentDataIndex = 0;
                    }

                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            finally
            {
                DeactivateTool();
                key = Keys.Prior;
            }
        }

        #region IKeyboardListener 成员

        public void KeyDown(object sender, KeyEventArgs e)
        {
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            if (Enabled && !IsSuspended)
            {
                if (e.Shift && (e.KeyCode == Keys.Prior || e.KeyCode == Keys.Home))
                {
                    key = e.KeyCode;
                    ActivateTool();
                    e.Handled = true;
                    return;
                }
                // Up acts as PageUp only on the first item and when CurPageImgCnt is above 1;
                // otherwise the key is not handled here.
                if (e.KeyCode == Keys.Up && My.MainForm != null && My.MainForm.CurPageImgCnt>1
                    && My.CurItemIdx == 0)
                {
                    key = Keys.Prior;
                    ActivateTool();
                    e.Handled = true;
                    return;
                } 
            }
        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        #endregion
    }
}
