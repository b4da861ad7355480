/*
 * Records a quality-check mark for the item under the cursor. KeyDown accepts the listed mark
 * keys, stores the key and activates the tool, which maps it to mark B, 1, 2, C or 3 and updates
 * the matching QC counters. The tool then writes the mark into the comma-separated QCM property of
 * the current data record at the current item index and shows it in MarkText. While the shown mark
 * is B or C, a mark changes only with Ctrl held. KeyPress blocks typing on other items except
 * Enter, and isMark carries KeyDown's decision over to the KeyPress that follows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace Melvolin.DataInput.Client
{
    internal class QCMSelectTool : AbstractTool, IKeyboardListener, IInteraction
    {
        /// <summary>
        /// Only these keys count as mark keys; every other key passes through KeyDown untouched.
        /// </summary>
        List<Keys> keys;

        /// <summary>
        /// This field carries the key from KeyDown to OnActivateTool. It is reset to None after
        /// each run, so an activation without a key writes nothing.
        /// </summary>
        Keys key;

        /// <summary>
        /// True when the last KeyDown set a mark, which tells KeyPress to swallow the character
        /// that key produces.
        /// </summary>
        bool isMark;

        public QCMSelectTool(string name): base(name)
        {
            keys = new List<Keys>();
            keys.Add(Keys.D0);
            keys.Add(Keys.D1);
            keys.Add(Keys.D2);
            keys.Add(Keys.C);
            keys.Add(Keys.B);
            keys.Add(Keys.D3);

            keys.Add(Keys.NumPad0);
            keys.Add(Keys.NumPad2);
            keys.Add(Keys.NumPad3);
            keys.Add(Keys.NumPad1);
        }

        protected override void OnActivateTool()
        {
            try
            {
                if (key != Keys.None)
                {
                    // Marks apply with no modifier or with Ctrl alone; combinations with Shift or
                    // Alt are ignored.
                    if (Control.ModifierKeys == Keys.None || Control.ModifierKeys == Keys.Control)
                    {
                        String mark = null;
                        switch (key)
                        {
                            case Keys.D0:
                            case Keys.B:
                            case Keys.NumPad0:
                                // Mark B changes no counter; mark 3 below counts toward both the 1
                                // and the 2 counter.
                                mark = "B";
                                break;
                            case Keys.D1:
                            case Keys.NumPad1:
                                mark = "1";
                                Controller.Model.Write("QC1Count", false);
                                break;
                            case Keys.D2:
                            case Keys.NumPad2:
                                mark = "2";
                                Controller.Model.Write("QC2Count", false);
                                break;
                            case Keys.C:
                                mark = "C";
                                Controller.Model.Write("QCB_CCount", false);
                                break;
                            case Keys.D3:
                            case Keys.NumPad3:
                                mark = "3";
                                Controller.Model.Write("QC1Count", false);
                                Controller.Model.Write("QC2Count", false);
                                break;
                        }

                        DataInfo dataInfo = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];
                        // QCM holds one entry per item. Example: "1,,2" with item index 1 and key
                        // C becomes "1,C,2". An index past the end throws, and the handler then
                        // clears MarkText.
                        string[] QCMs = dataInfo["QCM"].Split(',');
                        int i = My.CurrentInputView.GetCurrentIndex();
                        QCMs.SetValue(mark, i);
                        dataInfo["QCM"] = String.Join(",", QCMs);
                        My.MarkText.Text = mark;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                if (My.MarkText != null)
                {
                    My.MarkText.Text = "";
                }
            }
            finally
            {
                key = Keys.None;
                DeactivateTool();
            }
        }

        public void KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                isMark = false;
                if (Enabled && !IsSuspended && keys.Contains(e.KeyCode))
                {
                    // Once an item is marked B or C, a mark key without Ctrl returns unhandled, so
                    // it is typed as normal input.
                    if (My.MarkText.Text == "B" || My.MarkText.Text == "C")
                    {
                        if (Control.ModifierKeys != Keys.Control)
                        {
                            return;
                        }
                    }
                    isMark = true;
                    key = e.KeyCode;
                    ActivateTool();
                    // MarkText now holds the new mark. The box becomes read-only unless that mark
                    // is B or C and the key was not B. Example: key C or key 0 leaves the box
                    // editable, while key B locks it.
                    bool b = true;
                    if (My.MarkText.Text == "B" || My.MarkText.Text == "C")
                    {
                        if (e.KeyCode != Keys.B)
                        {
                            b = false;
                        }
                    }
                    (sender as System.Windows.Forms.TextBox).ReadOnly = b;
                    e.Handled = true;
                }
            }
            catch { }
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (isMark)
                {
                    e.Handled = true;
                }
                else if (Enabled && !IsSuspended)
                {
                    // With no mark pending, every character except Enter is blocked unless the
                    // item's mark is B or C.
                    if (e.KeyChar != (char)13 && My.MarkText.Text != "B" && My.MarkText.Text != "C")
                    {
                        e.Handled = true;
                    }
                }
            }
            catch { }
        }
    }
}
