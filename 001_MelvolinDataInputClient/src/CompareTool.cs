/*
 * On key release, checks each typed item against the matching item of the current entry's
 * StardValue and locks the keyboard on a mismatch. Pressing Ctrl instead writes the typed text
 * into StardValue. When the entry has no StardValue, control passes to the tool registered as
 * FunKeyTool. The other key listener methods do nothing, and Validating never cancels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{


    class CompareTool : AbstractTool, IKeyboardListener, IValidate, IInteraction
    {
        public CompareTool(string name) : base(name) { }

        protected override void OnActivateTool()
        {
            
        }

        #region IKeyboardListener 成员

        public void KeyDown(object sender, KeyEventArgs e)
        {

        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            if (Enabled && !IsSuspended)
            {
                // 提交后画面已关闭（CompareTTool 同样）
                if (My.CurrentInputView == null)
                {
                    return;
                }
                if (!(sender is IItemView))
                {
                    return;
                }
                DataInfo curInfo = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];
                if (curInfo["StardValue"] == null)
                {
                    this.Controller.ActivateTool("FunKeyTool");
                    return;
                }
                // This is the position of the focused item. It indexes the items split out of
                // StardValue, so the split must yield more items than this index.
                int index = My.CurrentInputView.GetCurrentIndex();
                
                if (e.KeyCode == Keys.ControlKey)
                {
                    // 用于验证的数据是未对齐的数据，
                    //应该将其中空白部分替换成空格
                    //这样以保证验证的正确性
                    /// 如果验证数据进行了提单的修改，应该保存修改后的数据
                    /// 而不是从底册数据中再次获取其中一部分数据拼装成的底册数据
                    List<string> stardItems = ItemsStrUtil.divStr(curInfo["StardValue"]);
                    // Typed text replaces only its own length of the item: a standard item "ABCDE"
                    // with typed "XY" becomes "XYCDE". Typed text at least as long as the item
                    // replaces it whole.
                    if ((sender as IItemView).ItemText.Length < stardItems[index].Length)
                    {
                        stardItems[index] = (sender as IItemView).ItemText +
                                            stardItems[index].Substring((sender as IItemView).ItemText.Length);
                    }
                    else
                    {
                        stardItems[index] = (sender as IItemView).ItemText;
                    }
                    curInfo["StardValue"] = ItemsStrUtil.combStrs(stardItems);
                    My.MainForm.EndHint();
                    return;
                }
                string tmpData = ItemsStrUtil.divStr(curInfo["StardValue"])[index];

                string tmpData2 = (sender as IItemView).ItemText;
                // A prefix match counts as correct, so a partly typed item does not raise the
                // error.
                if (tmpData.StartsWith(tmpData2))
                {
                    My.MainForm.EndHint();
                    return;
                }
                // On a mismatch the error count is recorded, a hint is shown, and the keyboard is
                // locked with the DiffV error type.
                Controller.Model.Write("ErrorCount", false);

                My.MainForm.BeginHint(StrDic.GetStr("ErrorMsgDiff"));
                My.MainForm.LockKeyBoard(ErrorTypes.DiffV);

            }
        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        #endregion

        #region IValidate 成员

        public void Validating(object sender, CancelEventArgs e)
        {
            // Both branches return without touching e, so validation is never cancelled here.
            if (IsActive)
            {
                return;
            }        
        }

        #endregion
    }
}
