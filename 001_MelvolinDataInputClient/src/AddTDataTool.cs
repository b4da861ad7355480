/*
 * Saves the text in the current input view to the current data entry, then moves to the next
 * image. If that image has no entry yet, it first appends one, typed by the main form's work name,
 * which may start with the next image's P data. The first data of that image is recorded under
 * StardValue, and the counter's NextPageCount key is written.
 */
namespace Melvolin.DataInput.Client {
    using System;
    using System.Windows.Forms;
    using Melvolin.DataInput.Client.Properties;
    
    internal class AddTDataTool : AbstractTool {
        public AddTDataTool(string name) : 
                base(name) {
        }

        protected override void OnActivateTool() {
            try {
                Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
                Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].FileName = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName;
                if (Controller.Model.CurrentDataIndex < Controller.Model.ImageInfos.Count - 1) {
                    DataInfo di = null;
                    // The index setter refuses any value at or beyond DataInfos.Count, so the
                    // entry must be appended before the increment. For example, with 3 entries and
                    // index 2, a fourth entry is added, which makes index 3 valid.
                    if (Controller.Model.CurrentDataIndex == Controller.Model.DataInfos.Count - 1) {
                        string pTDataStr = "";
                        // 如果题干中含有P信息，那么在增加下一题的时候自动复制
                        if (!My.MainForm.ShowImgSet.Contains("P")) {
                            DataInfo TempStem;
                            TempStem = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex + 1].GetDataByType("P");
                            if (TempStem != null) {
                                pTDataStr = TempStem.Data;
                            }
                        }
                        di = Controller.Model.AddDataInfo(Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex + 1].FileName, pTDataStr, My.MainForm.WorkName);
                        Controller.Model.Write("NextPageCount", false);
                        di["StardValue"] = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex + 1].DataInfos[0].Data;
                    }
                    Controller.Model.CurrentDataIndex += 1;
                }
            } catch (Exception exp) {
                MessageBox.Show(exp.Message);
            } finally {
                // This runs after success and after an error alike, so the tool never stays
                // active.
                DeactivateTool();
            }
        }
    }
}
