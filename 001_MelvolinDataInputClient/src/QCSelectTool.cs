/*
 * Marks the focused item with a "C" flag on F9 and filters typing around that mark. KeyDown
 * records the key and activates the tool. OnActivateTool writes "C" into the item's slot of the
 * record's comma-separated "QCM" value, shows it in MarkText and then clears the key. KeyPress
 * blocks every character except Enter unless the mark box shows "B" or "C".
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    class QCSelectTool : AbstractTool, IKeyboardListener, IInteraction
    {
        /// <summary>
        /// Set only by F9 in KeyDown and cleared after every activation, so an activation from
        /// elsewhere changes nothing.
        /// </summary>
        private System.Windows.Forms.Keys key = System.Windows.Forms.Keys.None;
        /// <summary>
        /// True only from an F9 KeyDown until the next KeyDown, so the keypress belonging to F9 is
        /// swallowed.
        /// </summary>
        private bool isMark = false;

        public QCSelectTool(string name)
            : base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                // Runs only when F9 was recorded and no modifier key is held at that moment.
                if (key != System.Windows.Forms.Keys.None && System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.None)
                {

                    string strFlag = "C";
                    Controller.Model.Write("QCB_CCount", false);
                    DataInfo currDataInfo = Controller.Model.DataInfos[Controller.Model.CurrentDataIndex];
                    string[] marks = currDataInfo["QCM"].Split(',');
                    int index = My.CurrentInputView.GetCurrentIndex();
                    // Replaces the slot at the item index: QCM ",,," with index 1 becomes ",C,,".
                    marks.SetValue(strFlag, index);

                    currDataInfo["QCM"] = string.Join(",", marks);

                    My.MarkText.Text = strFlag;

                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                if (My.MarkText != null)
                {
                    My.MarkText.Text = "";
                }
            }
            finally
            {
                key = System.Windows.Forms.Keys.None;
                DeactivateTool();
            }
        }

        #region IKeyboardListener Members

        public void KeyDown(object sender, KeyEventArgs e)
        {
            this.isMark = false;
            if (this.Enabled && !this.IsSuspended && e.KeyCode == System.Windows.Forms.Keys.F9)
            {
                // An item already marked "C" is marked again only while Ctrl is held.
                if (My.MarkText.Text == "C" && System.Windows.Forms.Control.ModifierKeys != System.Windows.Forms.Keys.Control)
                {
                    return;
                }
                this.isMark = true;
                key = e.KeyCode;
                this.ActivateTool();
                (sender as TextBox).ReadOnly = false;
                e.Handled = true;
            }
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            
        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (this.isMark)
                {
                    e.Handled = true;
                }
                else
                {
                    // Outside a mark, every character but Enter is swallowed unless MarkText shows
                    // "B" or "C", so only marked items accept typed text.
                    if (this.Enabled && !this.IsSuspended && e.KeyChar != '\r' && My.MarkText.Text != "B" && My.MarkText.Text != "C")
                    {
                        e.Handled = true;
                    }
                }
            }
            catch
            { }
        }

        #endregion
    }
}
