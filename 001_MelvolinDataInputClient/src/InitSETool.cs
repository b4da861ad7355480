/*
 * Starts a session: it starts the timer, checks that pages remain to be entered, creates the
 * record for the next page and moves to it. The new record is seeded with the first recorded data
 * of the next image, and that seed is stored as "StardValue" for later comparison. When there are
 * no images, or every image already has a record, the session is closed at once through CommitData
 * with its last argument false.
 */
using System;
using System.Windows.Forms;


namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 開始工具
    /// </summary>
    internal class InitSETool : AbstractTool
    {
        public InitSETool(string name)
            : base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                //开始计时
                Controller.Model.Counter.StartTimeCount();

                CollectionBase<ImageInfo> imageInfos = Controller.Model.ImageInfos;

                //不允许没有图档
                if (imageInfos.Count == 0
                    || imageInfos.Count == Controller.Model.DataInfos.Count)
                {
                    MessageBox.Show(StrDic.GetStr("ErrorCInit"));

                    //停止计时
                    Controller.Model.Counter.StopTimeCount();
                    int errCount = 9;
                    ICounter cnt = Controller.Model.Counter;
                    string infomation = cnt.Output();
                    My.MainForm.CommitData(errCount, infomation, false);

                    return;
                }

                //如果是翻历史图詹则不增加记录
                if (Controller.Model.DataInfos.Count < imageInfos.Count)
                {
                    DataInfo dataInfo = null;
                    // CurrentDataIndex + 1 is the image the new record belongs to. If that image
                    // has no recorded data, the record starts empty.
                    if (imageInfos[Controller.Model.CurrentDataIndex + 1].DataInfos.Count > 0)
                    {
                        dataInfo = Controller.Model.AddDataInfo("", imageInfos[Controller.Model.CurrentDataIndex + 1].DataInfos[0].Data, My.MainForm.WorkName);
                    }
                    else
                    {
                        dataInfo = Controller.Model.AddDataInfo("", "", My.MainForm.WorkName);
                    }

                    ///异常判定，判定开始值为初次显示值
                    dataInfo["StardValue"] = dataInfo.Data;

                    Controller.Model.Write("NextPageCount", false);
                }

                // Example: at index 2 with 3 records and 5 images, a record is added for image 3
                // and the index moves to 3.
                Controller.Model.CurrentDataIndex++;
            }
            catch (Exception e)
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
