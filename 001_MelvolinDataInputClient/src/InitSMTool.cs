/*
 * Starts the time counter and advances the current data index by one, appending a data record
 * first when there are fewer records than images. With no images at all, it shows an error, stops
 * the counter and commits at once without advancing.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
	/// <summary>
	/// Initialize SM
	/// </summary>
	class InitSMTool : AbstractTool
	{
		#region constructor
		public InitSMTool(string name)
			: base(name)
		{
		}

		#endregion

		#region AbstractTool Members

		protected override void OnActivateTool()
		{
			try
			{
				Controller.Model.Counter.StartTimeCount(); // start time count

				CollectionBase<ImageInfo> imageInfos = Controller.Model.ImageInfos;

				if (imageInfos.Count == 0)
				{
					MessageBox.Show(StrDic.GetStr("ErrorCInit"));
					Controller.Model.Counter.StopTimeCount();

					ICounter counter = Controller.Model.Counter;
					string countStr = counter.Output();
					// Count is already zero here, so the branch rests on ImgsCnt: a zero count
					// commits with CommitType.None.
					if (imageInfos.Count == 0 && Controller.Model.ImgsCnt == 0)
					{
						My.MainForm.CommitData(9, countStr, CommitType.None, false);
					}
					else
					{
						My.MainForm.CommitData(9, countStr, false);
					}
					return;
				}

				if (Controller.Model.DataInfos.Count < imageInfos.Count)
				{
					DataInfo newDataInfo = null;
					// 如果接下来的图像已经存在数据
					if (imageInfos[Controller.Model.CurrentDataIndex + 1].DataInfos.Count > 0)
					{
						newDataInfo = Controller.Model.AddDataInfo("", imageInfos[Controller.Model.CurrentDataIndex + 1].DataInfos[0].Data, My.MainForm.WorkName);
					}
					else
					{
						newDataInfo = Controller.Model.AddDataInfo("", "", My.MainForm.WorkName);
					}
					// 添加星标初始值
					newDataInfo["StardValue"] = newDataInfo.Data;

					Controller.Model.Write("NextPageCount", false);
				}
				Controller.Model.CurrentDataIndex += 1;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				DeactivateTool();
			}
		}
		#endregion
	}
}
