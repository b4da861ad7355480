/*
 * Moves backward through pages: Shift+PageUp steps back one page and Shift+Home jumps to the first
 * page. KeyUp stores the pressed key in key before activating. Activation first saves the current
 * text and file name, then moves the index if it is above zero. key is reset to PageUp afterwards,
 * so an activation from anywhere else steps back one page.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    internal class PageUpQCTool : AbstractTool, IKeyboardListener, IInteraction
    {
        public PageUpQCTool(string name)
            : base(name)
        {
        }

        protected override void OnActivateTool()
        {
            try
            {
                // The text is saved even on the first page, where the index does not move.
                Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].Data = My.CurrentInputView.Text;
                Controller.Model.DataInfos[Controller.Model.CurrentDataIndex].FileName = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex].FileName;

                if (Controller.Model.CurrentDataIndex > 0)
                {
                    if (key == Keys.PageUp)
                    {
                        Controller.Model.CurrentDataIndex--;
                    }
                    else
                    {
                        Controller.Model.CurrentDataIndex = 0;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            finally
            {
                DeactivateTool();
                key = Keys.PageUp;
            }
        }

        public void KeyDown(object sender, KeyEventArgs e)
        {
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            // Keys are ignored while the tool is disabled or suspended, and are acted on only with
            // Shift held.
            if (Enabled == true && IsSuspended == false)
            {
                if (e.Shift == true)
                {
                    if (e.KeyCode == Keys.PageUp || e.KeyCode == Keys.Home)
                    {
                        key = e.KeyCode;
                        ActivateTool();
                        e.Handled = true;
                    }
                }
            }
        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private Keys key = Keys.PageUp;
    }
}
