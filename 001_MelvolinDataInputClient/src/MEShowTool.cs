/*
 * On activation, sets each input item's enabled state from the current image's DepCmd data and
 * then focuses the first enabled item. Items whose department value contains '*' get SetEnable
 * with "1" as the first argument, and the others get an empty one. The work runs once per record
 * index, and the tool deactivates afterwards.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    class MEShowTool : AbstractTool
    {
        /// <summary>
        /// Index last processed; -1 lets the first activation run, and a repeat on the same record
        /// returns early.
        /// </summary>
        private int m_CurIdx = -1;
        public MEShowTool(string name) : base(name)
        {

        }

        protected override void OnActivateTool()
        {
            try
            {
                if (m_CurIdx == Controller.Model.CurrentDataIndex) return;
                // Recorded before the data check, so a record without DepCmd data is not examined
                // again on later activations.
                m_CurIdx = Controller.Model.CurrentDataIndex;
                CollectionBase<ImageInfo> imageInfos = Controller.Model.ImageInfos;
                ImageInfo imageInfo = imageInfos[Controller.Model.CurrentDataIndex];
                DataInfo ME_DataInfo = imageInfo.GetDataByType(My.MainForm.DepCmd);
                if (ME_DataInfo == null) return;
                List<string> values = ItemsStrUtil.divStr(ME_DataInfo.Data);
                for (int index = 0; index < values.Count; index++)
                {
                    if (values[index].IndexOf('*') >= 0)
                    {
                        My.CurrentInputView.ItemViews[index].SetEnable("1", "", "", "");
                    }
                    else
                    {
                        My.CurrentInputView.ItemViews[index].SetEnable("", "", "", "");
                    }
                }

                for (int i = 0; i < My.CurrentInputView.ItemViews.Count; i++)
                {
                    if ((My.CurrentInputView.ItemViews[i] as System.Windows.Forms.Control).Enabled)
                    {
                        My.CurrentInputView.ItemViews[i].GetFocus();
                        break;
                    }
                }
            }
            catch { }
            finally
            {
                DeactivateTool();
            }
        }
    }
}
