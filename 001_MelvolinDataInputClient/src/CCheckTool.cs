/*
 * Checks the current item of the merged input text when activated. It splits the view text into
 * items, and if the item at My.CurItemIdx contains ★ or character 0x07 it turns exclusive and sets
 * My.mHaveInputErr. It then always deactivates itself.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;
namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 检查合并后的当前项：仍有不一致标记（★或0x07）时互斥，焦点留在该项
    /// </summary>
    internal class CCheckTool : AbstractTool
    {
        bool m_Exclusive = false; // 是否互斥

        public CCheckTool(string name) : base(name)
        {
        }

        public override bool IsExclusive
        {
            get
            {
                return m_Exclusive;
            }
        }

        protected override void OnActivateTool()
        {
            try
            {
                // Reset on every run, so an earlier failed check does not keep the focus on a
                // corrected item.
                m_Exclusive = false;
                List<string> items = ItemsStrUtil.divStr(My.CurrentInputView.Text);
                // An index outside the item list lands in the empty catch with the flag still
                // false.
                string item = items[My.CurItemIdx];
                if (item.IndexOf('★') >= 0 || item.IndexOf(Convert.ToChar(0x07)) >= 0)
                {
                    m_Exclusive = true;
                    My.mHaveInputErr = true;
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
