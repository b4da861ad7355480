/*
 * Moves forward through quality-checked records on Shift+PageDown or Shift+End. It will not move
 * if the next record has no QCM value. Otherwise it saves the input text and file name into the
 * current record, then steps one record ahead or jumps to the last. The key field carries the
 * triggering key into OnActivateTool and is reset to Next afterwards, so any other activation
 * behaves like PageDown.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    internal class PageDownQCTool : AbstractTool, IKeyboardListener, IInteraction
    {
        Keys key = Keys.Next;
        public PageDownQCTool(String name)
            : base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                // The early return also skips saving the text, while the finally block still
                // deactivates the tool.
                if (Controller.Model.CurrentDataIndex < Controller.Model.DataInfos.Count - 1)
                {
                    DataInfo dataInfo = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex + 1];
                    if (dataInfo["QCM"] == null)
                    {
                        return;
                    }
                }

                Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
                Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].FileName = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName;
                #region 改变图片索引

                if (Controller.Model.CurrentDataIndex < Controller.Model.DataInfos.Count - 1)
                {
                    if (key == Keys.Next)
                    {
                        Controller.Model.CurrentDataIndex += 1;
                    }
                    else
                    {
                        // End jumps to the last record without checking QCM on the records in
                        // between.
                        Controller.Model.CurrentDataIndex = Controller.Model.DataInfos.Count - 1;
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                DeactivateTool();
                // Resetting here keeps a past End press from affecting the next activation.
                key = Keys.Next;
            }
        }
        #region IKeyboardListener 成员

        public void KeyDown(object sender, KeyEventArgs e)
        {

        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            // Reacts only while the tool is enabled and not suspended, and marks the key as
            // handled.
            if (Enabled == true && IsSuspended == false)
            {
                if (e.Shift == true)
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

        #endregion
    }
}
