/*
 * Lets a user go back while editing: on key release with Shift held, PageUp moves the current
 * entry back by one and Home moves it to the first entry. Before moving, the tool checks that the
 * text in the input view equals the stored data and that the image has no check of type 1;
 * otherwise it shows a message and stays put. The tool is deactivated and the key reset to PageUp
 * whatever the outcome.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
	/// <summary>
	/// 登记员翻页简便修改功能（修改前一行）
	/// </summary>
	internal class PageUpCMTool : AbstractTool,IKeyboardListener,IInteraction
	{
        /// <summary>
        /// Set by KeyUp just before activation; any value other than PageUp makes the jump go to
        /// the first entry.
        /// </summary>
        private Keys key = Keys.Prior;
		//构造函数
		public PageUpCMTool(string name) : base(name)
		{
		}

		//重载父类OnActivateTool方法
		protected override void OnActivateTool()
		{
            try
            {
                // The data and image lists are read at the same index, CurrentDataIndex.
                DataInfo dataInfo = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];
                ImageInfo imageInfo = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex];
                // Text that differs from the stored data blocks the jump, so an unconfirmed edit
                // cannot be left behind.
                if (!dataInfo.Data.Equals(My.CurrentInputView.Text))
                {
                    MessageBox.Show(StrDic.GetStr("ErrorCMModify"));
                    return;
                }
                // A single check of type 1 on the image is enough to block the jump.
                foreach (CheckInfo checkInfo in imageInfo.CheckInfos)
                {
                    if (checkInfo.Type == 1)
                    {
                        MessageBox.Show(StrDic.GetStr("ErrorCMHasError"));
                        return;
                    }
                }
                dataInfo.Data = My.CurrentInputView.Text;
                dataInfo.FileName = imageInfo.FileName;
                // At index 0 there is nowhere to go back to, so the index is left unchanged.
                if (Controller.Model.CurrentDataIndex > 0)
                {
                    //执行跳转
                    if (key == Keys.Prior)
                    {
                        Controller.Model.CurrentDataIndex -= 1;
                    }
                    else
                    {
                        Controller.Model.CurrentDataIndex = 0;
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
            finally
            {
                // Runs after success, refusal or an exception, so the tool never stays active and
                // the next activation starts from PageUp.
                DeactivateTool();
                key = Keys.Prior;
            }
		}
        #region IKeyboardListener 成员

        public void KeyDown(object sender, KeyEventArgs e)
        {
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            // Only Shift with PageUp or Home triggers the tool, and only while it is enabled and
            // not suspended; the event is then marked handled.
            if (this.Enabled && !IsSuspended && e.Shift)
            {
                if (e.KeyCode == Keys.Prior || e.KeyCode == Keys.Home)
                {
                    key = e.KeyCode;
                    ActivateTool();
                    e.Handled = true;
                }
            }
        }
       
        public void KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        #endregion
	}
}
