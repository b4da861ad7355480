/*
 * Confirms the current record and steps to the next image when the tool is activated. Activation
 * first checks that the input view still matches the stored data and that the current image has no
 * type-1 check. It then copies the image's file name onto the record and, when the next image has
 * no record yet, adds a seeded one before advancing CurrentDataIndex.
 */
using System;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    class AddCMDataTool:AbstractTool
    {
        public AddCMDataTool(String name) : base(name) { }

        protected override void OnActivateTool()
        {
            try
            {
                DataInfo di = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];
                ImageInfo imgInfo = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex];

                // Refuses to go on when the input view's text differs from the stored data; the
                // finally block still deactivates the tool on this early return.
                if (!di.Data.Equals(My.CurrentInputView.Text))
                {
                    MessageBox.Show(StrDic.GetStr("ErrorCMModify"));
                    return;
                }

                foreach (CheckInfo ci in imgInfo.CheckInfos)
                {
                    // A single check of type 1 on the current image blocks the step.
                    if (ci.Type == 1)
                    {
                        MessageBox.Show(StrDic.GetStr("ErrorCMHasError"));
                        return;
                    }
                }

                di.Data = My.CurrentInputView.Text;
                di.FileName = imgInfo.FileName;

                CollectionBase<ImageInfo> imgs = Controller.Model.ImageInfos;
                // An image must follow for the index to move; on the last image the record is
                // updated but the index stays put.
                if (Controller.Model.CurrentDataIndex < Controller.Model.ImageInfos.Count - 1)
                {
                    DataInfo newDataInfo = null;
                    // A new record is needed only when the current one is the last in DataInfos;
                    // e.g. with 3 images and 2 records at index 1, one record is added and the
                    // index becomes 2.
                    if (Controller.Model.CurrentDataIndex
                        == (Controller.Model.DataInfos.Count - 1))
                    {
                        // The new record is seeded with the data of the next image's first record,
                        // or left empty when that image has none.
                        if (imgs[Controller.Model.CurrentDataIndex + 1].DataInfos.Count > 0)
                        {
                            newDataInfo = Controller.Model.AddDataInfo(
                                "", imgs[Controller.Model.CurrentDataIndex + 1].DataInfos[0].Data,My.MainForm.WorkName);
                        }
                        else
                        {
                            newDataInfo = Controller.Model.AddDataInfo(
                                "", "",My.MainForm.WorkName);
                        }
                        // The seeded data is also stored under StardValue, which CompareTTool
                        // splits per item and compares typed text against.
                        newDataInfo["StardValue"] = newDataInfo.Data;
                        Controller.Model.Write("NextPageCount", false);
                    }
                    Controller.Model.CurrentDataIndex += 1;
                }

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
