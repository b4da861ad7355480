/*
 * Prepares the next page when this tool starts. It starts the timer, and if there are no images or
 * every image already has data, it shows an error, stops the timer, commits with flag 9 and
 * returns. Otherwise it adds a data entry for the next image, with that image's "P" data unless
 * ShowImgSet contains "P", and its first data entry as "StardValue". Then it advances
 * CurrentDataIndex. Exceptions are shown to the user, and the tool is always deactivated.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 初期化会のツール
    /// 継続する場合に、エージェントで最後の作業が残ります
    /// </summary>
    class InitExamTool : AbstractTool
    {
        public InitExamTool(string name)
            : base(name)
        { 
        }

        protected override void OnActivateTool()
        {
            try
            {
                //教师用业务，开始计时
                Controller.Model.Counter.StartTimeCount();

                CollectionBase<ImageInfo> imageInfos = Controller.Model.ImageInfos;

                //検閲または総て入力完了したら、リトリする
                if (imageInfos.Count == 0 || imageInfos.Count == Controller.Model.DataInfos.Count)
                {
                    MessageBox.Show(StrDic.GetStr("ErrorCInit"));

                    //教师用业务，停止计时
                    Controller.Model.Counter.StopTimeCount();

                    int commitFlag = 9;//0回退，1挂起，2提交，9记帐
                    ICounter counter = Controller.Model.Counter;
                    String countResult = counter.Output();
                    //返回画面
                    My.MainForm.CommitData(commitFlag, countResult, false);
                    return;
                }

                //P分
                if (Controller.Model.DataInfos.Count < imageInfos.Count)
                {
                    //最終作業データの取得
                    string p = "";
                    if (!My.MainForm.ShowImgSet.Contains("P"))
                    {
                        // Before the entry is added, DataInfos.Count is the index of the image
                        // about to be typed.
                        DataInfo tempInfo = Controller.Model.ImageInfos[Controller.Model.DataInfos.Count].GetDataByType("P");
                        if (null != tempInfo)
                        {
                            p = tempInfo.Data;
                        }
                    }

                    DataInfo nextDataInfo = Controller.Model.AddDataInfo("", p, My.MainForm.WorkName);
                    // After adding, Count - 1 points at the same image. With 2 entries, that is
                    // image 2 both times.
                    nextDataInfo["StardValue"] = imageInfos[Controller.Model.DataInfos.Count - 1].DataInfos[0].Data;

                    Controller.Model.Write("NextPageCount", false);
                }
                // The current index moves to the entry just added.
                Controller.Model.CurrentDataIndex += 1;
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
