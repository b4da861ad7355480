/*
 * Commits the current work after the user confirms, then hands a commit flag and the counter
 * output to the main form. KeyDown sets m_CommitFlg for F7, and for Enter or Escape on the last
 * image. KeyUp also sets it when the last item on the last image is typed to its full length,
 * picks manual or automatic mode and calls ActivateTool, which runs OnActivateTool. That method
 * settles the data list, stops the timer, saves the data file and commits. When the user declines,
 * m_IsNoCommit makes KeyUp return at once until the next KeyDown clears it.
 */
using System;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
	/// <summary>
	/// 此工具负责对当前的数据进行提交
	/// </summary>
	class CommitTool :AbstractTool ,IKeyboardListener
	{
		public CommitTool(string name) :base(name){}

		private bool m_IsAutoCommit = false;//TRUE-自动移行FALSE-手动移行。
		private bool m_CommitFlg = false;//F7手动移行或最后一项自动移行
		private bool m_IsNoCommit = false;//KeyUp通知不移行

		protected override void OnActivateTool()
		{
			try
			{
				// The default button is No, so pressing Enter on this dialog cancels the commit.
				if (MessageBox.Show(StrDic.GetStr("CommitMsg"),StrDic.GetStr("QUES"),MessageBoxButtons.YesNo
					,MessageBoxIcon.Information,MessageBoxDefaultButton.Button2) != DialogResult.Yes)
				{
					m_IsNoCommit = true;
					return;
				}

				// In automatic mode the text in the input view is copied into the current entry
				// before saving, so the last typed value is kept.
				if (m_IsAutoCommit)
					Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
				else 
				{ 
					// When fewer entries than images exist, the last entry is the unfinished page
					// and is dropped. For example, with 5 entries and index 4 it becomes 4 entries
					// and index 3.
					if (Controller.Model.DataInfos.Count != Controller.Model.ImageInfos.Count)
					{
						//当前作业未完成
						if (Controller.Model.DataInfos.Count > 0) // 刚开始使用直接键盘按ESC后，会导致提交异常，所以这里加个判断
						{
							Controller.Model.DataInfos.RemoveAt(Controller.Model.DataInfos.Count - 1);
							if (Controller.Model.CurrentDataIndex >= Controller.Model.DataInfos.Count)
							{
								Controller.Model.CurrentDataIndex = Controller.Model.CurrentDataIndex - 1;
							}
						}
					}
					else if (Controller.Model.CurrentDataIndex == Controller.Model.ImageInfos.Count - 1)
					{
						//当前作业已完成
						Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
					}
				}

				ICounter counter = Controller.Model.Counter;
				String countResult = counter.Output();
				//山形作业内容为空，写数也为0时提示
				if(!My.InWeb)
				{
					// The last comma-separated field of the counter output is checked. A value of
					// 0 asks again, and answering No cancels the commit.
					if(countResult.EndsWith(",0"))
					{
						if(MessageBox.Show(StrDic.GetStr("INFO122"),StrDic.GetStr("QUES"),MessageBoxButtons.YesNo
							,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2) == DialogResult.No)
						{
							m_IsNoCommit = true;
							return;
						}
					}
				}

				Controller.Model.Counter.StopTimeCount();

				Controller.Model.SaveDataFile();

				// The flag is 9 when every image has an entry, 1 in web mode while images remain,
				// and 2 otherwise.
				int commitFlag = 2;//0回退，1挂起，2提交，9记帐
				if (Controller.Model.DataInfos.Count == Controller.Model.ImageInfos.Count)
					commitFlag = 9;
				else if (My.InWeb)
					commitFlag = 1;

				// The output is read again after the timer stops and the file is saved, so the
				// committed counts reflect the final state.
				countResult = counter.Output();
				My.MainForm.CommitData(commitFlag,countResult);
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				// Runs after a commit, a declined dialog or an exception, so the tool never stays
				// active.
				DeactivateTool();
			}
		}

		#region IKeyboardListener Members

		public void KeyDown(object sender, KeyEventArgs e)
		{
			// Both flags are reset on every key press, so one refusal blocks commits only until
			// the next key.
			m_CommitFlg = false;
			m_IsNoCommit = false;
			if(e.KeyCode == Keys.F7 ||(
				e.KeyCode == Keys.Enter && Controller.Model.CurrentDataIndex == Controller.Model.ImageInfos.Count - 1	&& Util.IsLastItem()))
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
			if(My.mHaveInputErr || m_IsNoCommit)
			{
				return;
			}
			// Arrow keys never commit, even when KeyDown set the flag.
			if(e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
			{
				return;
			}

			// The sender must implement IItemView before it is cast to AbstractItemView. A field
			// with FullEnd that is filled to MaxLen commits on its own.
			if (!m_CommitFlg
				&& Controller.Model.CurrentDataIndex == Controller.Model.ImageInfos.Count - 1
				&& Util.IsLastItem()
				&& sender.GetType().GetInterface("Melvolin.DataInput.Client.IItemView") != null) 
			{
				AbstractItemView itemView =(AbstractItemView)sender; 
				if (itemView.FullEnd && itemView.MaxLen > 0 && itemView.TextLength == itemView.MaxLen)
				{
					m_CommitFlg = true;
				}
			}
			if(m_CommitFlg)
			{
				// F7 is a manual commit. Every other trigger is automatic and copies the input
				// text in OnActivateTool.
				if (e.KeyCode == Keys.F7)
					m_IsAutoCommit = false;
				else
					m_IsAutoCommit = true;
			
				try
				{
					ActivateTool();
					// Marking the key handled keeps it from reaching the next control. Exceptions
					// from the commit are shown in a message box.
					e.Handled = true;//message will not send to next control 
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}
		

		public void KeyPress(object sender, KeyPressEventArgs e)
		{
		}
		
		#endregion
	}
}
