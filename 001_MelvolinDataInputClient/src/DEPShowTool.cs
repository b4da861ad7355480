/*
 * Compares the two DataInfos of the current image whose types are named in DepCmd, and drives the
 * input view from them. On the first activation for an image, it hands each item's two values and
 * two question strings to the matching item view and focuses the first enabled view. On every
 * activation it shows the current item's value and its question notes in the help panel. Items
 * that are line marks have no item view, so indexes into ItemViews are shifted by the number of
 * marks already passed. Errors are swallowed, and the tool is always deactivated.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;
namespace Melvolin.DataInput.Client
{
    internal class DEPShowTool : AbstractTool
    {
        /// <summary>
        /// The image index whose item views were last set up; the starting value -1 forces setup on
        /// the first activation.
        /// </summary>
        private int lastIndex = -1;
        public DEPShowTool(string name)
            : base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                string[] cmds = My.MainForm.DepCmd.Split(',');
                // Exactly two types are required; the early return still runs the finally block.
                if (cmds.Length != 2)
                {
                    return;
                }
                CollectionBase<ImageInfo> imgInfos = Controller.Model.ImageInfos;
                ImageInfo imgInfo = imgInfos[Controller.Model.CurrentDataIndex];
                DataInfo dataInfo1 = imgInfo.GetDataByType(cmds[0]);
                DataInfo dataInfo2 = imgInfo.GetDataByType(cmds[1]);
                List<string> lstV1 = ItemsStrUtil.divStr(dataInfo1.Data);
                List<string> lstV2 = ItemsStrUtil.divStr(dataInfo2.Data);
                List<string> lstQ1 = ItemsStrUtil.divStr(dataInfo1.QuesInfo);
                List<string> lstQ2 = ItemsStrUtil.divStr(dataInfo2.QuesInfo);
                int Count = 0;
                // Setup runs only when the image has changed; repeat activations on the same image
                // just refresh the help text.
                if (lastIndex != Controller.Model.CurrentDataIndex)
                {
                    for (int i = 0; i < Math.Max(lstV1.Count, lstV2.Count); i++)
                    {
                        string q1 = "";
                        string q2 = "";
                        if (lstQ1.Count > i)
                        {
                            q1 = lstQ1[i];
                        }
                        if (lstQ2.Count > i)
                        {
                            q2 = lstQ2[i];
                        }
                        string V1 = GetItem(lstV1, i);
                        string V2 = GetItem(lstV2, i);
                        // Line marks use up a data position but not a view. Example: for values
                        // [a, $L2, b], a goes to view 0 and b to view 1.
                        if (IsLineMark(V1))
                        {
                            Count++;
                        }
                        else
                        {
                            try
                            {
                                // An exception for a single item, such as one from a view index
                                // out of range, is ignored so the other items still get set.
                                My.CurrentInputView.ItemViews[i - Count].SetEnable(V1, V2, q1, q2);
                            }
                            catch
                            { }
                        }
                    }
                    //循环取Enable为true的获取焦点
                    for (int i = 0; i < My.CurrentInputView.ItemViews.Count; i++)
                    {
                        if ((My.CurrentInputView.ItemViews[i] as Control).Enabled)
                        {
                            My.CurrentInputView.ItemViews[i].GetFocus();
                            break;
                        }
                    }
                    lastIndex = Controller.Model.CurrentDataIndex;
                }
                int curIndex = My.CurrentInputView.GetCurrentIndex();
                Count = 0;
                string currValue = "";
                // Maps the current view index back to a data position, and the loop bound grows
                // each time a mark is found. Example: curIndex 1 with data [a, $L1, b] counts one
                // mark and ends at position 2.
                for (int i = 0; i <= curIndex + Count; i++)
                {
                    if (i >= lstV1.Count)
                    {
                        currValue = lstV2[i];
                    }
                    else
                    {
                        currValue = lstV1[i];
                    }
                    if (IsLineMark(currValue))
                    {
                        Count++;
                    }
                }
                if ((My.CurrentInputView.ItemViews[curIndex] as Control).Enabled)
                {
                    string q = "";
                    if (lstQ1.Count > curIndex + Count && lstQ1[curIndex + Count] != "")
                    {
                        q = StrDic.GetStr("INFO119") + lstQ1[curIndex + Count];
                    }
                    if (lstQ2.Count > curIndex + Count && lstQ2[curIndex + Count] != "")
                    {
                        q += StrDic.GetStr("INFO119") + lstQ2[curIndex + Count];
                    }
                    // The shown value comes from the first list only, with the question notes of
                    // each side appended; an index out of range throws into the outer catch.
                    My.HelpPanel.ShowMsg(StrDic.GetStr("INFO118") + lstV1[curIndex + Count] + q, true, null);
                }
                else
                {
                    My.HelpPanel.ShowMsg("", true, null);
                }
            }
            catch { }
            finally
            {
                DeactivateTool();
            }
        }

        /// <summary>
        /// Returns "" for positions past the end, so lists of unequal length can be walked
        /// together.
        /// </summary>
        private string GetItem(List<string> datas, int idx)
        {
            if (datas.Count > idx)
            {
                return datas[idx];
            }
            return "";
        }
        /// <summary>
        /// "$L3" is a mark; "$L0" is not, and neither is "$Lx", whose failed conversion is caught.
        /// </summary>
        private bool IsLineMark(string d)
        {
            if (d.StartsWith("$L"))
            {
                d = d.Substring(2);
                try
                {
                    if (Convert.ToInt32(d) > 0)
                    {
                        return true;
                    }
                }
                catch { }
            }
            return false;
        }
    }
}
