/*
 * Saves the current input view's text into the model's current data record and moves to the next
 * image, appending a new data record when the current one is the last. Below the last record,
 * changed text replaces the stored data only after the user answers Yes. At the last record the
 * text is written without asking and the record takes the current image's file name. Errors go to
 * a message box, and the finally block deactivates the tool on every path.
 */
using System;
using System.Windows.Forms;
namespace Melvolin.DataInput.Client
{
    internal class AddDataTool : AbstractTool
    {
        public AddDataTool(string name): base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                string txt = My.CurrentInputView.Text;
                if (Controller.Model.CurrentDataIndex < Controller.Model.DataInfos.Count - 1)
                {
                    if (Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data != txt)
                    {
                        if (MessageBox.Show(StrDic.GetStr("INFO100"), StrDic.GetStr("QUES"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = txt;
                        }
                    }
                }
                else
                {
                    Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = txt;
                    Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].FileName = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName;
                }
                if (Controller.Model.CurrentDataIndex < Controller.Model.ImageInfos.Count - 1)
                {
                    DataInfo dataInfo = null;
                    // A record is appended only from the last one, so stepping over records that
                    // already exist just raises the index. Example: 3 images, 2 data records,
                    // index 1 → a record for image 2 is added and the index becomes 2.
                    if (Controller.Model.CurrentDataIndex == Controller.Model.DataInfos.Count - 1)
                    {
                        string fileName = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex+1].FileName;
                        dataInfo = Controller.Model.AddDataInfo(fileName, "", My.MainForm.WorkName);
                        // NextPageCount is written only when a new record is created, not when
                        // moving over existing records.
                        Controller.Model.Write("NextPageCount", false);
                        // DepCmd is a comma-separated list of types; the first record of the next
                        // image whose Type is in the list supplies the new record's StardValue.
                        if (!string.IsNullOrEmpty(My.MainForm.DepCmd))
                        {
                            foreach (DataInfo item in Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex + 1].DataInfos)
                            {
                                if (Array.IndexOf(My.MainForm.DepCmd.Split(','), item.Type) >= 0)
                                {
                                    dataInfo["StardValue"] = item.Data;
                                    break;
                                }
                            }
                        }
                    }
                    Controller.Model.CurrentDataIndex++;
                }
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                DeactivateTool();
            }
        }
    }
}
