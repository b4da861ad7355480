/*
 * When the tool is activated, it saves the text in the input view into the current DataInfo and
 * then moves to the next image. If that image has no record yet, it creates one first. The current
 * record and the index it moves are both held in Controller.Model, so later tools see the new
 * position. Errors go to a message box, and the finally block always deactivates the tool.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    internal class AddSMDataTool : AbstractTool
    {
        public AddSMDataTool(String name)
            : base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                #region 判断是否打开的要修改记录
                string text = My.CurrentInputView.Text;
                // An index before the last DataInfo means an earlier record is being revisited, so
                // changed text is written back only after the user confirms; the last record is
                // saved unconditionally together with its image file name.
                if (Controller.Model.CurrentDataIndex < Controller.Model.DataInfos.Count - 1)
                {
                    if (Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data != text)
                    {
                        if (MessageBox.Show(StrDic.GetStr("INFO100"), StrDic.GetStr("QUES"),
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = text;
                        }
                    }
                }
                else
                {
                    Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = text;
                    Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].FileName = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName;
                }
                #endregion

                #region  新建一个空的DataInfo，或则调出一个新的DataInfo
                CollectionBase<ImageInfo> imgInfos = Controller.Model.ImageInfos;
                // The index moves only when a later image exists; on the last image nothing is
                // added and the index stays put.
                if (Controller.Model.CurrentDataIndex < Controller.Model.ImageInfos.Count - 1)
                {
                    DataInfo dataInfo = null;
                    // A new DataInfo is needed only when the index sits on the last record.
                    // Example: with 3 images and 2 records at index 1, a third record is added and
                    // the index becomes 2.
                    if (Controller.Model.CurrentDataIndex == Controller.Model.DataInfos.Count - 1)
                    {
                        if (imgInfos[Controller.Model.CurrentDataIndex + 1].DataInfos.Count > 0)
                        {
                            //新建一个的时候，如果后面的影像对应的DataInfo里面有记录，那么把它拿去用
                            dataInfo = Controller.Model.AddDataInfo("", imgInfos[Controller.Model.CurrentDataIndex + 1].DataInfos[0].Data, My.MainForm.WorkName);
                        }
                        else
                        {
                            dataInfo = Controller.Model.AddDataInfo("", "", My.MainForm.WorkName);
                        }
                        // StardValue keeps the record's starting value; CounterCM compares each
                        // item of Data against it to count modifications.
                        dataInfo["StardValue"] = dataInfo.Data;
                        Controller.Model.Write("NextPageCount", false); 
                    }
                    Controller.Model.CurrentDataIndex += 1;
                }
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                DeactivateTool();
            }
        }
    }
}
