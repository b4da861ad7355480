/*
 * A keyboard listener for a view that compares two entries. F11 sets My.MaskCCtrl and enables
 * every item view. Ctrl+Shift+F12 lists the typist ID recorded for each DepCmd type on the current
 * image, adding a name from CNameDic when one exists. F8 shows the current image's data of type
 * "P". Key up and key press do nothing.
 */
using System;
using System.Text;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    internal class HotKeysC : IKeyboardListener, IInteraction
    {
        public HotKeysC(IController controller)
        {
            mController = controller;
        }

        public void KeyDown(object sender, KeyEventArgs e)
        {
            //F11 取消(客户修改)模式
            if (e.KeyCode == Keys.F11 && !e.Shift && !e.Control && !e.Alt)
            {
                // Enabling all the views undoes any per-item disabling, so every item becomes
                // editable.
                My.MaskCCtrl = true;
                for (int i = 0; i < My.CurrentInputView.ItemViews.Count; i++)
                {
                    (My.CurrentInputView.ItemViews[i] as Control).Enabled = true;
                }

                return;
            }

            //Ctrl+Shift+F12 显示各作业的键入者ID
            if (e.KeyCode == Keys.F12 && e.Shift && e.Control && !e.Alt)
            {
                string[] cmds = ((mController.View as DataInput).DepCmd.Split(','));
                // The list is shown only when DepCmd names exactly two types.
                if (cmds.Length != 2)
                {
                    return;
                }

                ImageInfo imageInfo = (mController.View as DataInput).Model.ImageInfos[My.MainForm.Model.CurrentDataIndex];
                StringBuilder sb = new StringBuilder();
                foreach (string cmd in cmds)
                {
                    string cname = "";
                    // CNameDic is optional; if it is null or lacks the type, the line has no name
                    // suffix.
                    if ((mController.View as DataInput).CNameDic != null
                        && (mController.View as DataInput).CNameDic.ContainsKey(cmd))
                    {
                        cname = " " + (mController.View as DataInput).CNameDic[cmd];
                    }

                    sb.AppendLine(cmd + "作业的用户ID：" + imageInfo.GetDataByType(cmd).TypistId + cname);
                }

                MessageBox.Show(sb.ToString(), StrDic.GetStr("PROMPT"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (e.KeyCode == Keys.F8 && !e.Shift && !e.Control && !e.Alt)
            {
                ImageInfo imageInfo = mController.Model.ImageInfos[mController.Model.CurrentDataIndex];
                DataInfo dataInfo_P = imageInfo.GetDataByType("P");
                // Nothing is shown when the "P" entry is absent or empty.
                if (dataInfo_P == null || dataInfo_P.Data == "")
                {
                    return;
                }

                MessageBox.Show(dataInfo_P.Data, StrDic.GetStr("PROMPT"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {

        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private IController mController;
    }
}
