/*
 * Blocks typed characters in read-only item views while the tool is enabled and not suspended;
 * activation and the other key events do nothing.
 */
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    class ShieldKeyTool : AbstractTool, IKeyboardListener, IInteraction
    {
        public ShieldKeyTool(string name)
            : base(name)
        {
        }

        protected override void OnActivateTool()
        {
        }

        #region IKeyboardListener Members

        public void KeyDown(object sender, KeyEventArgs e)
        {

        }

        public void KeyUp(object sender, KeyEventArgs e)
        {

        }

        public void KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.Enabled && !this.IsSuspended)
            {
                // Setting Handled keeps the character from reaching the box.
                if ((sender as IItemView).ReadOnly == true)
                {
                    e.Handled = true;
                }
            }
        }

        #endregion
    }
}
