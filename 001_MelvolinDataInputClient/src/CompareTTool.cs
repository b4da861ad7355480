/*
 * Checks keyed input field by field against an expected value stored under StardValue on the
 * current record. On each key release the typed text must remain a prefix of the expected value,
 * and on Enter it must equal it. A mismatch writes ErrorCount, shows the ErrorMsgTDiff hint and
 * locks the keyboard. curViewIdx, curItemIdx and errcnt carry state between key events, so
 * repeated failures on one field reveal the expected value. Records without StardValue hand
 * control to FunKeyTool.
 */
using System;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    class CompareTTool : AbstractTool, IKeyboardListener, IValidate, IInteraction
    {
        /// <summary>
        /// Record and item index of the field being tracked; errcnt counts its mismatching key
        /// releases and resets when either index changes.
        /// </summary>
        private int curViewIdx;
        private int curItemIdx;
        private int errcnt;
        private int m_flg;

        public CompareTTool(String name) : base(name) { }

        protected override void OnActivateTool()
        {
        }

        public void KeyDown(object sender, KeyEventArgs e)
        {
        }

        private bool IsStart(String src, String s)
        {
            // Prefix test: true when s is no longer than src and matches its leading characters,
            // e.g. with src "ABC", s "AB" or "" gives true, while "ABD" or "ABCD" gives false.
            Char[] c1 = src.ToCharArray();
            Char[] c2 = s.ToCharArray();

            if (c2.Length > c1.Length)
                return false;

            for (int i = 0; i < c2.Length; i++)
            {
                if (c1[i] != c2[i])
                    return false;
            }
            return true;
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            if (Enabled && !IsSuspended)
            {
                if (My.CurrentInputView == null)
                    return;

                if (!(sender is IItemView))
                    return;

                DataInfo di = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];
                // Without StardValue there is nothing to compare, so control passes to the tool
                // named FunKeyTool.
                if (di["StardValue"] == null)
                {
                    Controller.ActivateTool("FunKeyTool");
                    return;
                }

                int idx = My.CurrentInputView.GetCurrentIndex();
                // StardValue is split by ItemsStrUtil.divStr and indexed by the input view's
                // current item index.
                String _oldValue = ItemsStrUtil.divStr(di["StardValue"])[idx];
                String _newValue = (sender as IItemView).ItemText;

                if (curViewIdx != Controller.Model.CurrentDataIndex || curItemIdx != idx)
                {
                    curViewIdx = Controller.Model.CurrentDataIndex;
                    curItemIdx = idx;
                    errcnt = 0;
                }

                //控制开关
                if (IsStart(_oldValue, _newValue) ||
                    IsStart((sender as IItemView).GetInputText(_oldValue), _newValue))
                {
                    // Text that is still a prefix of the expected value, either raw or as
                    // GetInputText renders it, is accepted and clears any hint.
                    My.MainForm.EndHint();
                    return;
                }

                Controller.Model.Write("ErrorCount", false);

                // From the third mismatch on the same field, the expected value is shown in the
                // help panel.
                errcnt++;
                if (errcnt > 2)
                {
                    My.HelpPanel.ShowMsg(_oldValue, true, null);
                }

                My.MainForm.BeginHint(StrDic.GetStr("ErrorMsgTDiff"));
                My.MainForm.LockKeyBoard(ErrorTypes.DiffV);
            }
        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Enabled && !IsSuspended)
            {
                // On Enter, any difference from the expected value writes ErrorCount, shows the
                // hint, locks the keyboard and swallows the Enter.
                if (e.KeyChar == '\r')
                {
                    if (My.CurrentInputView == null)
                        return;

                    if (!(sender is IItemView))
                        return;

                    DataInfo di = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];
                    if (di["StardValue"] == null)
                    {
                        Controller.ActivateTool("FunKeyTool");
                        return;
                    }

                    int idx = My.CurrentInputView.GetCurrentIndex();


                    String _oldValue = ItemsStrUtil.divStr(di["StardValue"])[idx];
                    String _newValue = (sender as IItemView).ItemText;


                    if (_oldValue != _newValue)
                    {
                        Controller.Model.Write("ErrorCount", false);
                        m_flg++;
                        My.MainForm.BeginHint(StrDic.GetStr("ErrorMsgTDiff"));
                        My.MainForm.LockKeyBoard(ErrorTypes.DiffV);
                        e.Handled = true;
                    }
                }
            }
        }

        #region IValidate 成员

        public void Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        #endregion
    }
}
