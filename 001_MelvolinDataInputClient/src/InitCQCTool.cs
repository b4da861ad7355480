/*
 * Starts the timer and builds the next record for a correction pass. If there are no images, or
 * every image already has a DataInfo, it shows an error, stops the timer and commits the counts
 * with id 9. Otherwise it copies the first DataInfo of the next image, blanks some of its items,
 * adds the result as a new record and advances the index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    internal class InitCQCTool : AbstractTool
    {
        public InitCQCTool(String name)
            : base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                Controller.Model.Counter.StartTimeCount();

                if (Controller.Model.ImageInfos.Count == 0 ||
                    Controller.Model.ImageInfos.Count == Controller.Model.DataInfos.Count)
                {
                    MessageBox.Show(StrDic.GetStr("ErrorCInit"));
                    Controller.Model.Counter.StopTimeCount();
                    int id = 9;
                    ICounter counter = Controller.Model.Counter;
                    string counts = counter.Output();
                    My.MainForm.CommitData(id, counts, false);
                    return;
                }
                //复制下条未处理记录中的B栏，生成一个新的DataInfo
                DataInfo preDataInfo = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex + 1].DataInfos[0];

                List<string> lstData = ItemsStrUtil.divStr(preDataInfo.Data);

                string[] cs = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex + 1]["QCM"].Split(',');
                // QCM entries line up with data items by position. Example: QCM "N,C" clears the
                // second item if it is under 60 characters; longer values are kept.
                for (int i = 0; i < cs.Length; i++)
                {
                    if (cs[i].Equals("C") || cs[i].Equals("B"))
                    {
                        if (lstData[i].Length < 60)
                        {
                            lstData[i] = "";
                        }
                    }
                }
                Controller.Model.AddDataInfo("", ItemsStrUtil.combStrs(lstData), My.MainForm.WorkName);
                Controller.Model.Write("NextPageCount", false); 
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
