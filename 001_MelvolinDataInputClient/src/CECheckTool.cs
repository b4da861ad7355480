/*
 * Compares the item under the cursor in the current input view with the same item of a reference
 * data record and clears the item when the two differ. The reference is the current image's record
 * of the first DepCmd type, and the check runs only when DepCmd has exactly two comma-separated
 * entries. IsExclusive reports whether the last check failed. A counter of consecutive failures
 * turns on the help panel message from the third failure on.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;
namespace Melvolin.DataInput.Client
{
    internal class CECheckTool : AbstractTool
    {
        int m_Times = 0; // 连续检查失败的次数
        bool m_Exclusive = false; // 是否互斥

        public CECheckTool(string name): base(name)
        {
        }
        // 自动处理，不需要验证时为false
        public override bool IsExclusive
        {
            get
            {
                return m_Exclusive;
            }
        }

        protected override void OnActivateTool ()
        {
            try
            {
                m_Exclusive = false;
                string[] DepCmds = My.MainForm.DepCmd.Split(new char[] { ',' });
                if (DepCmds.Length != 2)
                {
                    return;
                }
                // The message is hidden at the start of each check and shown again only once the
                // failure count passes 2.
                My.HelpPanel.IsShowMsg = false;
                CollectionBase<ImageInfo> ImgInfos = Controller.Model.ImageInfos;
                ImageInfo dataInfo = ImgInfos[Controller.Model.CurrentDataIndex];
                DataInfo ce1Info = dataInfo.GetDataByType(DepCmds[0]);
                // Both texts are split with the same utility, so the index from My.CurItemIdx
                // addresses matching items; trailing spaces do not count in the comparison.
                List<string> ce1List = ItemsStrUtil.divStr(ce1Info.Data);
                int idx = My.CurItemIdx;
                List<string> ce2List = ItemsStrUtil.divStr(My.CurrentInputView.Text);
                if (ce2List[idx].TrimEnd() != ce1List[idx].TrimEnd())
                {
                    m_Exclusive = true;
                    My.mHaveInputErr = true;
                    ce2List[idx] = "";
                    // The list with the emptied item is rejoined and written back to the view, so
                    // that item must be typed again.
                    My.CurrentInputView.Text = ItemsStrUtil.combStrs(ce2List);
                    // 若连续失败3次以上则显示错误信息
                    m_Times ++;
                    if (m_Times > 2)
                    {
                        My.HelpPanel.IsShowMsg = true;
                    }
                } else { // 成功 则将失败次数清零
                    m_Times = 0;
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
