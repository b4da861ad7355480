/*
 * On activation, shows every step's value for the focused item in the help panel and sets that
 * item's mark and read-only state. The main form's DepCmd is a comma-separated list of steps, and
 * nothing happens with fewer than three. When the page changes, the data of all steps but the last
 * feeds each item view's SetEnable; the first enabled item gets focus and every later enabled one
 * becomes read-only. The mark shown comes from the page's "QCM" value at the item's position, and
 * only "C" or "B" leave that item editable. Errors just clear the mark box.
 */
using System;
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    class QCShowTool : AbstractTool
    {
        /// <summary>
        /// Page whose item states were last set up; starting at -1 makes the first activation
        /// always do the setup.
        /// </summary>
        int lastIndex = -1;
        #region 构造函数
        /// <summary>
        /// 旁注显示
        /// </summary>
        /// <param name="name"></param>
        public QCShowTool(string name)
            : base(name)
        {
        }
        #endregion

        #region 重载函数
        /// <summary>
        /// 激活
        /// </summary>
        protected override void OnActivateTool()
        {
            try
            {
                //当前准备的步骤
                string[] steps = My.MainForm.DepCmd.Split(',');
                // Example: DepCmd "E1,E2,QC" gives three steps.
                if (steps.Length < 3)
                {
                    return;
                }
                //当前图片的资料信息
                ImageInfo imageInfo = this.Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex];
                //当前页的资料信息
                DataInfo curPageData = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];

                //装载资料
                List<InpDataInfo> datas = new List<InpDataInfo>();
                // With "E1,E2,QC", E1 and E2 are loaded here; QC's data is added only after the
                // enabling step, so it shows in the help panel but does not affect SetEnable.
                for (int i = 0; i < steps.Length-1; i ++)
                {
                    InpDataInfo data = new InpDataInfo();
                    data.SetInfo(imageInfo.GetDataByType(steps[i]));
                    datas.Add(data);
                }
                // Item states and focus are reset only when the page has changed, so moving
                // between items on one page keeps them.
                if (lastIndex != Controller.Model.CurrentDataIndex)
                {
                    //重置显示状态
                    for (int i = 0; i < My.CurrentInputView.ItemViews.Count; i++)
                    {
                        My.CurrentInputView.ItemViews[i].SetEnable(datas, i);
                    }
                    bool setFocus = false;
                    for (int i = 0; i < My.CurrentInputView.ItemViews.Count; i++)
                    {
                        if ((My.CurrentInputView.ItemViews[i] as Control).Enabled)
                        {
                            if (!setFocus)
                            {
                                My.CurrentInputView.ItemViews[i].GetFocus();
                                setFocus = true;
                            }
                            else
                                (My.CurrentInputView.ItemViews[i] as TextBox).ReadOnly = true;
                        }
                    }
                    this.lastIndex = Controller.Model.CurrentDataIndex;
                }
                int curIndex = My.CurrentInputView.GetCurrentIndex();

                InpDataInfo infoLast = new InpDataInfo();
                infoLast.SetInfo(imageInfo.GetDataByType(steps[steps.Length - 1]));
                datas.Add(infoLast);
                                
                List<string> msg = new List<string>();
                for (int i = 0; i < datas.Count; i++)
                {
                    // Each line is one step's value for the item, followed by a signed note with
                    // that step's question text when it has one.
                    string curMsg = datas[i].GetItemData(curIndex);
                    if (datas[i].GetItemQues(curIndex) != "")
                    {
                        curMsg += " 付签为:" + datas[i].GetItemQues(curIndex);
                    }
                    msg.Add(curMsg);
                }
                My.HelpPanel.ShowMsg(msg);
                //当前输入项
                string qcs = curPageData["QCM"];
                // Example: a "QCM" value of "A,,C" with the third item focused shows "C"; an index
                // past the end, or a null "QCM", throws and lands in the catch, which clears the
                // mark box.
                My.MarkText.Text = qcs.Split(',')[curIndex];

                bool isReadOnly = true;
                if (My.MarkText.Text == "C" || My.MarkText.Text == "B")
                {
                    isReadOnly = false;
                }
                (My.CurrentInputView.ItemViews[curIndex] as TextBox).ReadOnly = isReadOnly;

            }
            catch
            {
                if (My.MarkText != null)
                {
                    My.MarkText.Text = "";
                }
            }
            finally
            {
                DeactivateTool();
            }
        }

        /// <summary>
        /// Variant for exactly three steps: each item of the current page is enabled from the first
        /// two steps' values and questions. A missing question at an index reads as empty; for
        /// example, with three items and one step-1 question, items 2 and 3 get "". The marks, by
        /// contrast, are indexed directly.
        /// </summary>
        private void SetEnables()
        {
            string[] steps = My.MainForm.DepCmd.Split(',');
            if (steps.Length != 3)
            {
                return;
            }
            ImageInfo imageInfo = this.Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex];
            DataInfo curPageData = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];

            DataInfo step1 = imageInfo.GetDataByType(steps[0]);
            DataInfo step2 = imageInfo.GetDataByType(steps[1]);

            List<string> curMarks = ItemsStrUtil.divStr(curPageData.Data);
            List<string> step1Marks = ItemsStrUtil.divStr(step1.Data);
            List<string> step2Marks = ItemsStrUtil.divStr(step2.Data);

            List<string> step1Questions = ItemsStrUtil.divStr(step1.QuesInfo);
            List<string> step2Questions = ItemsStrUtil.divStr(step2.QuesInfo);
            for (int i = 0; i < curMarks.Count; i++)
            {
                string curQues = "";
                string preQues ="";
                if (step1Questions.Count > i)
                    curQues = step1Questions[i];
                if (step2Questions.Count > i)
                    preQues = step2Questions[i];
                My.CurrentInputView.ItemViews[i].SetEnable(step1Marks[i], step2Marks[i], curQues, preQues);
            }
            // The same focus rule as in OnActivateTool: first enabled item focused, later enabled
            // items read-only.
            bool setFocus = false;
            for (int i = 0; i < My.CurrentInputView.ItemViews.Count; i++)
            {
                if ((My.CurrentInputView.ItemViews[i] as Control).Enabled)
                {
                    if (!setFocus)
                    {
                        My.CurrentInputView.ItemViews[i].GetFocus();
                        setFocus = true;
                    }
                    else
                        (My.CurrentInputView.ItemViews[i] as TextBox).ReadOnly = true;
                }
            }
        }
        #endregion
    }
}
