/*
 * Starts the next entry record. If there are no images, or every image already has a record, it
 * shows an error, stops the timer and commits the counts with id 9. That commit uses
 * CommitType.None only when the model has no image infos and ImgsCnt is also zero. Otherwise it
 * adds an empty DataInfo, advances the index and, when DepCmd is set, seeds the new record's
 * StardValue from the new image. Exceptions are silently ignored.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    internal class InitTool : AbstractTool
    {
        public InitTool(String name)
            : base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                Controller.Model.Counter.StartTimeCount();
                CollectionBase<ImageInfo> imgInfos = Controller.Model.ImageInfos;
                if (imgInfos.Count == 0 || imgInfos.Count == Controller.Model.DataInfos.Count)
                {
                    MessageBox.Show(StrDic.GetStr("ErrorCInit"));
                    Controller.Model.Counter.StopTimeCount();
                    int id = 9;
                    ICounter counter = Controller.Model.Counter; 
                    string counts = counter.Output();
                    // Both the loaded list and ImgsCnt must be zero to take the CommitType.None
                    // path.
                    if (imgInfos.Count == 0 && Controller.Model.ImgsCnt == 0)
                    {
                        My.MainForm.CommitData(id, counts, CommitType.None, false);
                    }
                    else
                    {
                        My.MainForm.CommitData(id, counts, false);
                    }
                    return;
                }
                DataInfo info = null;
                info = Controller.Model.AddDataInfo("", "", My.MainForm.WorkName);
                Controller.Model.Write("NextPageCount", false);

                #region 新下一张图

                Controller.Model.Counter.StartTimeCount();
                Controller.Model.CurrentDataIndex += 1;
                #endregion

                #region 调出定源的数据
                if (!string.IsNullOrEmpty(My.MainForm.DepCmd))
                {
                    foreach (DataInfo dataInfo in Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].DataInfos)
                    {
                        // The first DataInfo whose type appears anywhere in the DepCmd list wins;
                        // later matches are ignored.
                        if (Array.IndexOf(My.MainForm.DepCmd.Split(','), dataInfo.Type) >= 0)
                        {
                            // StardValue is the baseline that CounterCM compares against when
                            // counting modified items.
                            info["StardValue"] = dataInfo.Data;
                            break;
                        }
                    }
                }
                #endregion
            }
            catch
            {
            }
            finally
            {
                DeactivateTool();
            }
        }
    }
}
