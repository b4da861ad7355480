/*
 * Moves data entry on to the next page after storing the edited text of the current page. When the
 * current page is the newest record and more images remain, it builds the next page's starting
 * data from the comma-separated DepCmd types recorded on the next image. It then adds that data as
 * a new record and writes "NextPageCount" before moving the index. Any error is shown in a message
 * box, and the tool is deactivated in every case.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    internal class AddCDataTool : AbstractTool
    {
        public AddCDataTool(string name)
            : base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                CollectionBase<ImageInfo> imageInfos = Controller.Model.ImageInfos;

                // This is a page before the newest record being revisited, so a changed text
                // overwrites the stored data only if the user answers Yes. Answering No keeps the
                // old data, and navigation still goes on below.
                if (Controller.Model.CurrentDataIndex < Controller.Model.DataInfos.Count - 1)
                {
                    if (Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data != My.CurrentInputView.Text)
                    {
                        if (MessageBox.Show(StrDic.GetStr("INFO100"), StrDic.GetStr("QUES"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
                        }
                    }
                }
                else
                {
                    // On the newest record, the text and the matching image's file name are
                    // written back without asking.
                    Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
                    Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].FileName = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName;
                }

                if (Controller.Model.CurrentDataIndex < Controller.Model.ImageInfos.Count - 1)
                {
                    //初期化新页面,只有当是页面数据是最后一页时才初始化数据
                    if (Controller.Model.CurrentDataIndex == Controller.Model.DataInfos.Count - 1)
                    {
                        // The next record is created only once, when leaving the newest record;
                        // revisiting earlier pages only moves the index.
                        string[] cmds = (My.MainForm as DataInput).DepCmd.Split(',');
                        ImageInfo imageInfo = imageInfos[Controller.Model.CurrentDataIndex + 1];
                        List<InpDataInfo> infos = new List<InpDataInfo>();
                        for (int i = 0; i < cmds.Length; i++)
                        {
                            InpDataInfo inpInfo = new InpDataInfo();
                            //取得指定Type的DataInfo
                            inpInfo.SetInfo(imageInfo.GetDataByType(cmds[i]));
                            infos.Add(inpInfo);
                        }

                        //把所有的指定Type数据复印到一起
                        string data = "";
                        // With Cmd "RST", the second listed type's data is taken as it is, so
                        // DepCmd must name at least two types. Otherwise each later type is merged
                        // into the first with GetDiffData, and the first type's data is used.
                        if ((My.MainForm as DataInput).Cmd == "RST")
                        {
                            data = infos[1].Data;
                        }
                        else
                        {
                            for (int i = 1; i < cmds.Length; i++)
                            {
                                infos[0].GetDiffData(infos[i]);
                            }
                            data = infos[0].Data;
                        }

                        string filename = "";
                        filename = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex + 1].FileName;

                        Controller.Model.AddDataInfo(filename, data, (My.MainForm as DataInput).WorkName);
                        Controller.Model.Write("NextPageCount", false);
                    }

                    // At the last image the index is not changed, so the user stays on the final
                    // page.
                    Controller.Model.CurrentDataIndex++;
                }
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
