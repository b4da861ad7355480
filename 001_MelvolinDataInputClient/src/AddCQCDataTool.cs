/*
 * Saves the text in the current input view into the model's current data record, then prepares and
 * moves to the next image's record, blanking short items flagged C or B in that image's QCM list.
 * Each activation does this once, shows any error in a message box and always deactivates the
 * tool.
 */
using System;
using System.Windows.Forms;

using MELVOLIN.ZenvoTec.Utils;
using System.Collections.Generic;

namespace Melvolin.DataInput.Client {
    class AddCQCDataTool : AbstractTool {
        public AddCQCDataTool(string name)
            : base(name) {
        }

        protected override void OnActivateTool() {
            try
            {
                CollectionBase<ImageInfo> temp = Controller.Model.ImageInfos;
                // A record before the last one is overwritten only if its text changed and the
                // user answers Yes; the last record is written without asking.
                if (Controller.Model.CurrentDataIndex < Controller.Model.DataInfos.Count - 1)
                {
                    if (Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data != My.CurrentInputView.Text)
                    {
                        if (System.Windows.Forms.MessageBox.Show(StrDic.GetStr("INFO100"), StrDic.GetStr("QUES"), System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question)==System.Windows.Forms.DialogResult.Yes)
                        {
                            Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data =My.CurrentInputView.Text;
                        }
                    }
                }
                else {
                    Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
                    // The file name comes from the image at the same index, which keeps data and
                    // image entries paired by index.
                    Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].FileName =Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName;
                }
                // On the last image nothing more happens and the index stays where it is.
                if (Controller.Model.CurrentDataIndex < Controller.Model.ImageInfos.Count - 1)
                {
                    DataInfo temp1 = temp[Controller.Model.CurrentDataIndex+1].DataInfos[0];
                    List<string> tmp = ItemsStrUtil.divStr(temp1.Data);
                    // QCM holds one comma-separated flag per item, matched to tmp by position; for
                    // example "A,C" checks only the second item.
                    string[] value = temp[Controller.Model.CurrentDataIndex + 1]["QCM"].Split(',');
                    for (int i = 0; i < value.Length;i++ )
                    {
                        if (value[i].Equals("C")||value[i].Equals("B"))
                        {
                            // A flagged item shorter than 60 characters is blanked, and longer
                            // ones are kept.
                            if(tmp[i].Length<60){
                                tmp[i] = "";
                            }
                        }
                    }
                    // A record for the next image is appended only when at the end of the data
                    // list, so going forward from an earlier record adds nothing.
                    if (Controller.Model.CurrentDataIndex == Controller.Model.DataInfos.Count - 1)
                    {
                        Controller.Model.AddDataInfo("", ItemsStrUtil.combStrs(tmp), My.MainForm.WorkName);
                        Controller.Model.Write("NextPageCount",false);
                    }
                    Controller.Model.CurrentDataIndex += 1;
                }
            }
            catch (Exception e) {
                MessageBox.Show(e.Message);
            }
            finally {
                // Runs after success or failure, so the tool never stays active.
                this.DeactivateTool();
            }
        }
    }
}
