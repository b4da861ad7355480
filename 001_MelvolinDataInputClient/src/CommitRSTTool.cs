/*
 * Commits result-view or compare jobs from the keyboard. KeyDown decides whether the pressed key
 * is a commit key. KeyUp then activates the tool unless an input error is pending. OnActivateTool
 * asks for confirmation, stores the view text into the current data entry, stops the timer, saves,
 * and reports status with the counter output. The flag set in KeyDown is the only link between the
 * two key events.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
	/// <summary>
	/// 结果查看(RST)和比较(CE)的提交：Model不回写数据文件，只送出统计结果
	/// </summary>
	class CommitRSTTool : AbstractTool, IKeyboardListener, IInteraction
	{
		public CommitRSTTool(string name) : base(name) { }

		private bool m_CommitFlg = false;//F7或最后一页的回车、ESC

		protected override void OnActivateTool()
		{
			try
			{
				if (MessageBox.Show(StrDic.GetStr("CommitMsg"), StrDic.GetStr("QUES"), MessageBoxButtons.YesNo
					, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
				{
					// When the user declines, nothing is saved or committed, but the finally block
					// still deactivates the tool.
					m_CommitFlg = false;
					return;
				}
				Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
				Controller.Model.Counter.StopTimeCount();
				Controller.Model.SaveDataFile();

				// 全部页面都看过时记帐(9)，否则提交(2)
				int commitFlag = 2;
				if (Controller.Model.DataInfos.Count == Controller.Model.ImageInfos.Count)
					commitFlag = 9;
				My.MainForm.CommitData(commitFlag, Controller.Model.Counter.Output());
			}
			finally
			{
				DeactivateTool();
			}
		}

		#region IKeyboardListener Members

		public void KeyDown(object sender, KeyEventArgs e)
		{
			// Cleared on every key, so only the key just pressed can trigger a commit on its
			// release.
			m_CommitFlg = false;
			// Enter commits only on the last item of the last image. Escape commits on the last
			// image at any item.
			if (e.KeyCode == Keys.F7 || (
				e.KeyCode == Keys.Enter && Controller.Model.CurrentDataIndex == Controller.Model.ImageInfos.Count - 1 && Util.IsLastItem()))
			{
				m_CommitFlg = true;
			}
			else if (e.KeyCode == Keys.Escape &&
				Controller.Model.CurrentDataIndex == Controller.Model.ImageInfos.Count - 1)
			{
				m_CommitFlg = true;
			}
		}

		public void KeyUp(object sender, KeyEventArgs e)
		{
			// An error flagged by a check tool, such as CCheckTool, blocks the commit even when
			// the key qualifies.
			if (My.mHaveInputErr || !m_CommitFlg)
			{
				return;
			}
			try
			{
				ActivateTool();
				e.Handled = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		public void KeyPress(object sender, KeyPressEventArgs e)
		{
		}

		#endregion
	}
}
