/*
 * Handles the F5 key. While the tool is enabled and not suspended, F5 activates the tool, marks
 * the key handled and writes "CheckFunCount" to the model. Activation reads the data and image
 * records at the current index and compares the stored data with the input view text.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
	/// <summary>
	/// invoke excuse process
	/// </summary>
	class CMTool : AbstractTool, IKeyboardListener, IInteraction
	{
		#region constructor
		public CMTool(string name)
			: base(name)
		{
		}
		#endregion

		#region AbstractTool Members

		protected override void OnActivateTool()
		{
			try
			{
				DataInfo dataInfo = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];
				ImageInfo imgInfo = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex];

				//计算检查单记录
				if (!dataInfo.Data.Equals(My.CurrentInputView.Text))
				{
					System.Collections.Generic.List<CheckInfo> checkInfos = imgInfo.CheckInfos;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				// This runs even when the lookup throws, for example when CurrentDataIndex is past
				// either list, so the tool does not stay active.
				DeactivateTool();
			}
		}
		#endregion

		#region IKeyboardListener Members

		public void KeyDown(object sender, KeyEventArgs e)
		{
			if (!Enabled || IsSuspended)
				return;
			if (e.KeyCode == Keys.F5)
			{
				ActivateTool();
				e.Handled = true;

				Controller.Model.Write("CheckFunCount", false);
			}
		}

		public void KeyUp(object sender, KeyEventArgs e)
		{
		}

		public void KeyPress(object sender, KeyPressEventArgs e)
		{
		}
		#endregion
	}
}
