/*
 * Shows in the help panel the "P" data value for the item that has focus on the current page.
 * Pages without a "P" record show nothing, and any failure, such as a focus index past the end of
 * the values, is ignored; the tool still deactivates.
 */
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    class ShowTool : AbstractTool
    {
        #region 构造函数
        /// <summary>
        /// 旁注显示
        /// </summary>
        /// <param name="name"></param>
        public ShowTool(string name) : base(name)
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
                int startIndex = My.CurrentInputView.GetCurrentIndex();
                ImageInfo imageInfo = this.Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex];
                DataInfo dataInfo = imageInfo.GetDataByType("P");
                if (dataInfo == null)
                {
                    return;
                }
                // Example: "P" data that splits into three values, with focus on the second item,
                // shows the second value.
                My.HelpPanel.ShowMsg(ItemsStrUtil.divStr(dataInfo.Data)[startIndex],true, null);
            }
            catch
            {
            }
            finally
            {
                DeactivateTool();
            }
        }
        #endregion
    }
}
