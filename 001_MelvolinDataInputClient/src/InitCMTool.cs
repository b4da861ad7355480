/*
 * Moves the model to the next image and opens CMShowTool, starting the timer first. If there are
 * no images, or every image already has a data record, it saves the data file, stops the timer and
 * commits the counter output with type 9 instead.
 */
using System;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    class InitCMTool : AbstractTool
    {
        public InitCMTool(string name)
            : base(name)
        {

        }

        protected override void OnActivateTool()
        {
            
            try
            {
                Controller.Model.Counter.StartTimeCount();

                CollectionBase<ImageInfo> imageInfos = Controller.Model.ImageInfos;

                if (imageInfos.Count == 0 || imageInfos.Count == Controller.Model.DataInfos.Count)
                {
                    Controller.Model.SaveDataFile();
                    MessageBox.Show(StrDic.GetStr("ErrorCInit"));
                    Controller.Model.Counter.StopTimeCount();

                    int type = 9;
                    ICounter c = Controller.Model.Counter;
                    string txt = c.Output();
                    My.MainForm.CommitData(type, txt,false);
                    return;//面饺系统已经有数据了。
                }

                //当前未提交的数据后边有了已提交的数据
                DataInfo dataInfo2 = null;

                // The new record for the next image is seeded with that image's first existing
                // data, or with empty data; StardValue keeps this starting text.
                if (imageInfos[Controller.Model.CurrentDataIndex + 1].DataInfos.Count > 0)//已经有数据在dataInfos中
                {
                    dataInfo2 = Controller.Model.AddDataInfo("", imageInfos[Controller.Model.CurrentDataIndex + 1].DataInfos[0].Data
                        , My.MainForm.WorkName);

                }
                else
                {
                    dataInfo2 = Controller.Model.AddDataInfo("", "", My.MainForm.WorkName);//都以空数据形式读取。
                }
                dataInfo2["StardValue"] = dataInfo2.Data;

                Controller.Model.Write("NextPageCount", false);//写试题编码方式
                // The index is advanced before CMShowTool is activated so that tool works on the
                // new record; this tool deactivates only afterwards, in finally.
                Controller.Model.CurrentDataIndex += 1;

                Controller.ActivateTool("CMShowTool");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.DeactivateTool();
            }
        }
    }
}
