/*
 * Advances to the next page and seeds its data from the department entry. Activation starts the
 * time count and then takes one of two paths. It either reports that there is nothing left and
 * commits the counter output with op 9, or adds a DataInfo built from the next image's DepCmd data
 * with every '*'-marked piece blanked. On the second path it counts the page and moves
 * CurrentDataIndex forward. The tool deactivates after each run.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    class InitMETool : AbstractTool
    {
        public InitMETool(string name)
            : base(name)
        { 

        }
        protected override void OnActivateTool()
        {
            try
            {
                Controller.Model.Counter.StartTimeCount();
                CollectionBase<ImageInfo> imageInfos = Controller.Model.ImageInfos;
                // Equal counts mean every image already has a data record, so there is no next
                // page to open.
                if (imageInfos.Count == 0 || imageInfos.Count == Controller.Model.DataInfos.Count)
                {
                    System.Windows.Forms.MessageBox.Show(StrDic.GetStr("ErrorCInit"));
                    Controller.Model.Counter.StopTimeCount();
                    #region//set timestamp
                    int op = 9;
                    ICounter ICount = Controller.Model.Counter;
                    My.MainForm.CommitData(op, ICount.Output(), false);
                    #endregion
                    return;
                }
                // The image after the current one is the page being opened; the index is only
                // advanced after its data has been added.
                ImageInfo imageInfo = imageInfos[Controller.Model.CurrentDataIndex + 1];
                if (imageInfo.GetDataByType(My.MainForm.DepCmd) == null)
                {
                    Controller.Model.AddDataInfo("", "",My.MainForm.WorkName);
                }
                else
                {
                    List<string> values = ItemsStrUtil.divStr(imageInfo.GetDataByType(My.MainForm.DepCmd).Data);
                    // t_values is the same list as values, so each item is rewritten in place.
                    List<string> t_values = values;
                    for (int i = 0; i < values.Count; i++)
                    {
                        List<string> char_values = ItemsStrUtil.divStr2(values[i]);

                        for (int j = 0; j < char_values.Count; j++)
                        {
                            // A piece containing '*' anywhere becomes empty before the pieces are
                            // recombined.
                            if (char_values[j].IndexOf('*') >= 0)
                            {
                                char_values[j] = "";
                            }
                        }
                        t_values[i] = ItemsStrUtil.combStrs2(char_values);
                    }
                    Controller.Model.AddDataInfo("", ItemsStrUtil.combStrs(t_values), My.MainForm.WorkName);
                }
                Controller.Model.Write("NextPageCount", false);
                Controller.Model.CurrentDataIndex += 1;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            finally
            {
                DeactivateTool();
            }
        }
    }
}
