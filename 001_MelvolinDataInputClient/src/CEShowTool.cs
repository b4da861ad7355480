/*
 * Shows, side by side for the current page, the values from the two earlier entries named by
 * DepCmd, and keeps focus and the help panel in step with them. Each item view receives both
 * values and their question notes through SetEnable. Focus then goes to the first enabled item
 * when the page has changed since the last activation, or when no item holds focus. The help panel
 * lists both values for the current item. Any exception is discarded, and lastIndex persists
 * between activations so page changes can be detected.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    internal class CEShowTool : AbstractTool
    {
        public CEShowTool(string name)
            : base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                string[] cmds = (My.MainForm as DataInput).DepCmd.Split(',');

                // Exactly two types are required; with any other count the method returns at once,
                // and finally still deactivates the tool.
                if (cmds.Length != 2)
                {
                    return;
                }
                CollectionBase<ImageInfo> imageInfos = Controller.Model.ImageInfos;
                ImageInfo imageInfo = imageInfos[Controller.Model.CurrentDataIndex];
                DataInfo dataInfo_K = imageInfo.GetDataByType(cmds[0]);
                DataInfo dataInfo_E = imageInfo.GetDataByType(cmds[1]);
                // Items are counted from the first type, so the second type needs at least as many
                // items. If it has fewer, the indexing throws into the empty catch and nothing
                // after that point runs.
                List<string> datas_K = ItemsStrUtil.divStr(dataInfo_K.Data);
                List<string> datas_E = ItemsStrUtil.divStr(dataInfo_E.Data);
                List<string> quesDatas_K = ItemsStrUtil.divStr(dataInfo_K.QuesInfo);
                List<string> quesDatas_E = ItemsStrUtil.divStr(dataInfo_E.QuesInfo);
                for (int i = 0; i < datas_K.Count; i++)
                {
                    string ques_K = "";
                    string ques_E = "";
                    // Question lists may be shorter than the data lists; missing notes become
                    // empty strings.
                    if (quesDatas_K.Count > i)
                    {
                        ques_K = quesDatas_K[i];
                    }
                    if (quesDatas_E.Count > i)
                    {
                        ques_E = quesDatas_E[i];
                    }
                    My.CurrentInputView.ItemViews[i].SetEnable(datas_K[i], datas_E[i], ques_K, ques_E);
                }

                // lastIndex starts at -1, so the first activation always takes this branch.
                if (lastIndex != Controller.Model.CurrentDataIndex)
                {
                    for (int i = 0; i < My.CurrentInputView.ItemViews.Count; i++)
                    {
                        if ((My.CurrentInputView.ItemViews[i] as Control).Enabled == true)
                        {
                            My.CurrentInputView.ItemViews[i].GetFocus();
                            break;
                        }
                    }
                    lastIndex = Controller.Model.CurrentDataIndex;
                }
    
                else
                {
                    // On the same page, focus moves only if no item view holds it, so the user's
                    // current position is kept.
                    bool ret = false;
                    for (int i = 0; i < My.CurrentInputView.ItemViews.Count; i++)
                    {
                        if ((My.CurrentInputView.ItemViews[i] as Control).Focused)
                        {
                            ret = true;
                            break;
                        }
                    }

                    if (!ret)
                    {
                        for (int i = 0; i < My.CurrentInputView.ItemViews.Count; i++)
                        {
                            if ((My.CurrentInputView.ItemViews[i] as Control).Enabled == true)
                            {
                                My.CurrentInputView.ItemViews[i].GetFocus();
                                break;
                            }
                        }
                    }
                }

                int idx = My.CurrentInputView.GetCurrentIndex();
                if ((My.CurrentInputView.ItemViews[idx] as Control).Enabled)
                {
                    string queK = "";
                    string queE = "";

                    // An empty question note adds no suffix; a non-empty one is appended after the
                    // INFO119 text.
                    if (quesDatas_K.Count > idx && quesDatas_K[idx] != "")
                    {
                        queK = StrDic.GetStr("INFO119") + quesDatas_K[idx];
                    }

                    if (quesDatas_E.Count > idx && quesDatas_E[idx] != "")
                    {
                        queE = StrDic.GetStr("INFO119") + quesDatas_E[idx];
                    }

                    List<string> strs = new List<string>();
                    strs.Add(StrDic.GetStr("INFO118") + datas_K[idx] + queK);
                    strs.Add(datas_E[idx] + queE);
                    My.HelpPanel.ShowMsg(strs);
                }
                else
                {
                    // A disabled current item clears the help panel.
                    My.HelpPanel.ShowMsg("", true, null);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                DeactivateTool();
            }
        }

        private int lastIndex = -1;
    }
}
