/*
 * Moves data entry on to the next page like the other add-data tools, but seeds a new page from
 * the single type named by DepCmd on the next image. The seed is split into items and each item
 * into parts; any part containing '*' is blanked before the item is rebuilt, and the items are
 * joined back into page data. If the next image has no data of that type, the new page starts
 * empty. A record is added and "NextPageCount" written only when leaving the newest record; the
 * index then advances unless the user is on the last image.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    internal class AddMEDataTool : AbstractTool
    {
        public AddMEDataTool(string name)
            : base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                CollectionBase<ImageInfo> imageInfos = Controller.Model.ImageInfos;

                // On an earlier page, a changed text is stored only after a Yes answer, and
                // navigation continues either way.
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
                    // On the newest record, the text and the current image's file name are stored
                    // without asking.
                    Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
                    Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].FileName = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName;
                }

                if (Controller.Model.CurrentDataIndex < Controller.Model.ImageInfos.Count - 1)
                {
                    //初期化新页面，当页面数据是最后一页时才初始化
                    if (Controller.Model.CurrentDataIndex == Controller.Model.DataInfos.Count - 1)
                    {
                        ImageInfo imageInfo = imageInfos[Controller.Model.CurrentDataIndex + 1];
                        // If the next image has no data of the DepCmd type, the new page starts
                        // with empty data.
                        if (imageInfo.GetDataByType((My.MainForm as DataInput).DepCmd) == null)
                        {
                            Controller.Model.AddDataInfo(imageInfo.FileName, "", (My.MainForm as DataInput).WorkName);
                        }
                        else
                        {
                            List<string> datas = ItemsStrUtil.divStr(imageInfo.GetDataByType((My.MainForm as DataInput).DepCmd).Data);
                            //线を外したデータ用
                            List<string> resDatas = datas;
                            
                            for (int i = 0; i < datas.Count; i++)
                            {
                                string tmpStr;
                                List<string> strs = ItemsStrUtil.divStr2(datas[i]);
                                //含有*的部分置为空
                                for (int j = 0; j < strs.Count; j++)
                                {
                                    // Example: the parts "12", "3*4" and "5" become "12", "" and
                                    // "5" before being recombined with combStrs2.
                                    if (strs[j].IndexOf('*') >= 0)
                                    {
                                        strs[j] = "";
                                    }
                                }
                                
                                tmpStr = ItemsStrUtil.combStrs2(strs);
                                resDatas[i] = tmpStr;
                            }
                            Controller.Model.AddDataInfo(imageInfo.FileName, ItemsStrUtil.combStrs(resDatas), (My.MainForm as DataInput).WorkName);
                        }
                        Controller.Model.Write("NextPageCount", false);
                    }

                    //取下一页号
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
