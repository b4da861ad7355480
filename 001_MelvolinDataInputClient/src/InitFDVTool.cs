/*
 * When activated, starts the input timer, writes false to the model's NextPageCount item, advances
 * CurrentDataIndex by one and then deactivates itself. Any exception is swallowed, so the index
 * stays unchanged if an earlier step throws.
 */
using System.Collections;
using System.Windows.Forms;

using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 初期化FDVToolC
    /// </summary>
    internal class InitFDVTool : AbstractTool
    {
        public InitFDVTool(string name)
            : base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                Controller.Model.Counter.StartTimeCount();//入力計器のスタート
                CollectionBase<ImageInfo> collection = Controller.Model.ImageInfos;
                //次ページの入力を終わったデータ件数
                Controller.Model.Write("NextPageCount", false);
                Controller.Model.Counter.StartTimeCount();//入力計器のスタート
                Controller.Model.CurrentDataIndex++;
            }
            catch
            {
            }
            finally
            {
                this.DeactivateTool();
            }
        }
    }
}
