/*
 * Runs once per activation to prepare the current image's input screen for comparing several
 * sources. It reads the comma-separated source types from DepCmd and loads each type's data for
 * the current image. It then enables or disables the item views from that data, moves focus to a
 * usable item, and shows every source's value for the focused item in the help panel. Line marks,
 * $L followed by a positive number, occupy data slots but have no item view, so data indexes are
 * shifted past them. lastIndex lets focus stay put while the same image is shown again.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    class CShowTool : AbstractTool
    {
        /// <summary>
        /// Data index handled by the previous activation; -1 means none, so the first activation
        /// always takes the first-focus branch.
        /// </summary>
        private int lastIndex = -1;
        public CShowTool(string name)
            : base(name)
        {

        }

        protected override void OnActivateTool()
        {
            try
            {
                // When MaskCCtrl is set nothing is updated, but the finally block still
                // deactivates the tool.
                if (My.MaskCCtrl) return;

                string[] sourceArr = My.MainForm.DepCmd.Split(',');
                // At least two sources are needed for a comparison; with a single type the tool
                // just deactivates.
                if (sourceArr.GetLength(0) < 2) return;

                CollectionBase<ImageInfo> imageInfos = Controller.Model.ImageInfos;
                ImageInfo imageInfo = imageInfos[Controller.Model.CurrentDataIndex];

                List<InpDataInfo> mLInpDataInfos = new List<InpDataInfo>();
                for (int i = 0; i < sourceArr.Length; i++)
                {
                    InpDataInfo inpDataInfo = new InpDataInfo();
                    inpDataInfo.SetInfo(imageInfo.GetDataByType(sourceArr[i]));
                    mLInpDataInfos.Add(inpDataInfo);
                }

                // Data slots and item views are walked together: i is the data index and markCnt
                // counts the line marks passed, so view i - markCnt gets slot i, and the loop
                // bound grows by one per mark. Example: data a, $L1, b with two views gives view 0
                // slot 0, skips slot 1, and gives view 1 slot 2.
                int markCnt=0;
                //根据换行标记设置Item的可用性
                for (int i = 0; i < My.CurrentInputView.ItemViews.Count + markCnt; i++)
                {
                    string itemData = mLInpDataInfos[0].GetItemData(i);
                    if (IsLineMark(itemData))
                    {
                        markCnt++;
                    }
                    else
                    {
                        My.CurrentInputView.ItemViews[i - markCnt].SetEnable(mLInpDataInfos, i);
                    }
                }


                // A new image gets focus on its first enabled view; on the same image the existing
                // focus is kept and only replaced when no view holds it.
                if (lastIndex != Controller.Model.CurrentDataIndex)
                {
                    //寻找第一个可用的焦点Item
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
                else
                {//如果之前已有焦点，则判断第一个有焦点Item是否可用，不可用则切换到第一个可用焦点
                    bool focus = false;
                    for (int i = 0; i < My.CurrentInputView.ItemViews.Count; i++)
                    {
                        if ((My.CurrentInputView.ItemViews[i] as Control).Focused)
                        {
                            focus = true;
                            break;
                        }
                    }
                    if (!focus)
                    {
                        for (int i = 0; i < My.CurrentInputView.ItemViews.Count; i++)
                        {
                            if ((My.CurrentInputView.ItemViews[i] as Control).Enabled)
                            {
                                My.CurrentInputView.ItemViews[i].GetFocus();
                                break;
                            }
                        }
                    }
                }

                //显示各数据的提示
                int currentIndex = My.CurrentInputView.GetCurrentIndex();
                // Hints are shown only while the current view is enabled.
                if ((My.CurrentInputView.ItemViews[currentIndex] as Control).Enabled)
                {
                    List<string> datas = ItemsStrUtil.divStr(mLInpDataInfos[0].Data);

                    // The view index is turned back into a data index by counting line marks in
                    // the first source up to it, the same shift used when enabling views.
                    markCnt = 0;
                    for (int i = 0; i <= currentIndex + markCnt; i++)
                    {
                        if (IsLineMark(datas[i]))
                        {
                            markCnt++;
                        }
                    }

                    List<string> itemDatas = new List<string>();
                    for (int j = 0; j < mLInpDataInfos.Count; j++)
                    {
                        string t = mLInpDataInfos[j].GetItemData(currentIndex + markCnt);
                        // Each source contributes its item text, with its question note appended
                        // when it has one, in the order the types appear in DepCmd.
                        if (mLInpDataInfos[j].GetItemQues(currentIndex + markCnt) != "")
                        {
                            t += " 付签为:" + mLInpDataInfos[j].GetItemQues(currentIndex + markCnt);

                        }
                        itemDatas.Add(t);
                    }

                    My.HelpPanel.ShowMsg(itemDatas);
                }
            }
            catch { }
            finally
            {
                // The tool deactivates itself whether it finished, returned early or failed;
                // exceptions above are discarded.
                this.DeactivateTool();
            }
        }

        private bool IsLineMark(string d)
        {
            // True only for $L followed by a number above zero; $L0, a non-numeric suffix or a
            // bare $L give false, the parse failure being caught.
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
