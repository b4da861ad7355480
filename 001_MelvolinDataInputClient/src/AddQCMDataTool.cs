/*
 * Saves the text typed for the current page into its data record, copies that page's image file
 * name onto the record, then moves to the next page. When the main form's command is "QCM", the
 * move is refused with a prompt while any enabled item on the page still has an empty mark in the
 * page's comma-separated "QCM" value. A next page whose "QCM" value is null first gets one empty
 * mark per item in its data, so later checks on that page have a value to split. The tool
 * deactivates itself in the finally block, even after the early return.
 */
using System;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    class AddQCMDataTool : AbstractTool
    {
        #region 构造函数
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="name"></param>
        public AddQCMDataTool(string name)
            : base(name)
        {
        }
        #endregion

        #region 重载函数
        protected override void OnActivateTool()
        {
            try
            {
                //保存当前输入
                Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
                // The file name is read from ImageInfos at the same index, so DataInfos and
                // ImageInfos are treated as index-aligned.
                Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].FileName = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName;
                //启用下一条输入内容
                //状态切换
                if (Controller.Model.CurrentDataIndex < (Controller.Model.ImageInfos.Count - 1))
                {
                    DataInfo nextPage = null;
                    if (My.MainForm.Cmd == "QCM" && IsNecessary())
                    {
                        MessageBox.Show(StrDic.GetStr("ErrorQCSelect"), StrDic.GetStr("PROMPT"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        // Returning here skips the index increment, so the typist stays on the
                        // page; the finally block still deactivates the tool.
                        return;
                    }

                    if (Controller.Model.DataInfos[Controller.Model.CurrentDataIndex + 1]["QCM"] == null)
                    {
                        //初始化下一条初始化数据
                        string imgFileName = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex + 1].FileName;
                        nextPage = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex + 1];
                        // Example: if divStr splits the next page's data into 3 items, an array of
                        // 3 null strings joins to ",,", which is three empty marks.
                        nextPage["QCM"] = String.Join(",", (string[])Array.CreateInstance(typeof(string), ItemsStrUtil.divStr(nextPage.Data).Count));
                        Controller.Model.Write("NextPageCount", false);
                    }
                    Controller.Model.CurrentDataIndex++;
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
            finally
            {
                DeactivateTool();
            }
        }

        /// <summary>
        /// Items are matched to marks by position, and positions past the end of the mark array
        /// count as empty through GetMark, so an enabled item with no mark makes this return true.
        /// </summary>
        private bool IsNecessary()
        {
            DataInfo data = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];
            string[] marks = data["QCM"].Split(',');
            for (int i = 0; i < My.CurrentInputView.ItemViews.Count; i++)
            {
                if ((My.CurrentInputView.ItemViews[i] as TextBox).Enabled && GetMark(marks, i) == "")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Example: "A,,B" splits into three entries, so idx 1 returns "" and idx 3, past the end,
        /// also returns "" as if unmarked.
        /// </summary>
        private string GetMark(string[] datas, int idx)
        {
            if (datas.Length > idx)
            {
                return datas[idx];
            }
            return "";
        }
        #endregion
    }
}
