/*
 * Saves the current input view's text into the current data record, then moves forward.
 * Shift+PageDown steps one record and Shift+End jumps to the last existing record. At the last
 * record on a non-final image, Shift+PageDown appends a new data record built from the next
 * image's first data record and steps onto it. The triggering key is kept in a field and reset to
 * PageDown after every run.
 */
using System;
using System.Windows.Forms;
namespace Melvolin.DataInput.Client
{
    internal class PageDownSMTool : AbstractTool, IKeyboardListener, IInteraction
    {
        /// <summary>
        /// KeyUp sets this before activation; PageDown (Keys.Next) steps one record and End jumps.
        /// </summary>
        Keys key = Keys.Next;

        public PageDownSMTool(string name) : base(name)
        {

        }

        protected override void OnActivateTool()
        {
            try
            {
                if (My.CurrentInputView == null)
                {
                    return;
                }
                // Below the last record, changed text replaces the stored data only after the user
                // answers Yes; at the last record it is written without asking.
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
                // The file name is refreshed from the image at the same index on every run, even
                // when the user declined the overwrite.
                Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].FileName = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName;
                if (Controller.Model.CurrentDataIndex < Controller.Model.DataInfos.Count - 1)
                {
                    if (key == Keys.Next)
                    {
                        Controller.Model.CurrentDataIndex++;
                    }
                    else
                    {
                        // End goes to the last existing data record, not to the last image.
                        Controller.Model.CurrentDataIndex = Controller.Model.DataInfos.Count - 1;
                    }
                }
                else
                {
                    // End at the last record does nothing more; only PageDown can create a record.
                    if (Controller.Model.CurrentDataIndex < Controller.Model.ImageInfos.Count - 1 && key == Keys.Next)
                    {
                        CollectionBase<ImageInfo> imageInfos = Controller.Model.ImageInfos;
                        DataInfo dataInfo = null;
                        // The next image's first data record supplies the data passed to
                        // AddDataInfo, and the new record's resulting Data is also kept as
                        // StardValue. If that image has no records, the index error is reported
                        // and the index does not advance.
                        dataInfo = Controller.Model.AddDataInfo("", imageInfos[Controller.Model.CurrentDataIndex + 1].DataInfos[0].Data, My.MainForm.WorkName);
                        dataInfo["StardValue"] = dataInfo.Data;
                        Controller.Model.CurrentDataIndex++;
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
                key = Keys.Next;
            }
        }

        #region IKeyboardListener 成员

        public void KeyDown(object sender, KeyEventArgs e)
        {
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            // Only key-up with Shift triggers the tool, so PageDown or End alone are left to other
            // listeners.
            if (Enabled && !IsSuspended && e.Shift && (e.KeyCode == Keys.Next || e.KeyCode == Keys.End))
            {
                key = e.KeyCode;
                ActivateTool();
                e.Handled = true;
            }
        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        #endregion
    }
}
