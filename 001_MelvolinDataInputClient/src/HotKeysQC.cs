/*
 * Handles QC shortcut keys on key down; KeyUp and KeyPress do nothing. Plain F11 clears the
 * current item's entry in the "QCM" list and then activates "QCShowTool". Ctrl+Shift+F12 lists the
 * typist ID for each of the three DepCmd work types on the current image.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    class HotKeysQC : IKeyboardListener
    {
        private IController mController;  

        public HotKeysQC(IController controller)
        {
            mController = controller;
        }

        #region IInteraction Members

        //在此处响应快捷键
        public void KeyDown(object sender, KeyEventArgs e)
        {
            //Translator 快捷键
            if (e.KeyCode == System.Windows.Forms.Keys.F11 && !e.Shift && !e.Control && !e.Alt)
            {
                // Any exception while clearing the tag is ignored, and the tool is still
                // activated.
                try
                {
                    //清除一个付签.
                    int currIndex = My.CurrentInputView.GetCurrentIndex();
                    DataInfo currDataInfo = (mController.View as DataInput).Model.DataInfos[My.MainForm.Model.CurrentDataIndex];
                    string[] qcmArr = currDataInfo["QCM"].Split(',');
                    // QCM is a comma list indexed by item. For "x,y,z" and item 1 it becomes
                    // "x,,z".
                    qcmArr[currIndex] = "";
                    currDataInfo["QCM"] = string.Join(",", qcmArr);
                }
                catch { }

                //激活一个工具.
                mController.ActivateTool("QCShowTool");
            }
            else if (e.KeyCode == Keys.F12 && e.Shift && e.Control && !e.Alt) //display current command and user id.
            {
                String[] depCmdArr = ((mController.View as DataInput).DepCmd as string).Split(',');
                // Nothing is shown unless DepCmd has exactly three entries.
                if (depCmdArr.Length != 3)
                {
                    return;
                }

                ImageInfo currImgInfo = mController.Model.ImageInfos[mController.Model.CurrentDataIndex];
                StringBuilder userNameList = new StringBuilder();
                foreach (string depCmd in depCmdArr)
                {
                    // The typist ID is read from the current image's data of that work type.
                    userNameList.AppendLine(depCmd + "作业的用户ID：" + currImgInfo.GetDataByType(depCmd).TypistId);
                }

                MessageBox.Show(userNameList.ToString(), StrDic.GetStr("PROMPT"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            // do nothing.
        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {
            // do nothing.
        }

        #endregion
    }
}
