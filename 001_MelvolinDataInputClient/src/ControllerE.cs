/*
 * Sets up a controller with a standard Model, a CounterE counter, commit, init, add, page-down,
 * page-up and show tools and the common hot keys, and allows skipping. While the controller is
 * enabled, both an image change in the model and focus entering any item text box run ShowTool.
 */
using System;

namespace Melvolin.DataInput.Client
{
    public class ControllerE : ControllerBase
    {
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            Model = new Model(dataFile, WorkName, DepCmd, TypistId, inpView);
            Model.Counter = new CounterE();
            this.AddTool(new CommitTool("CommitTool"));
            this.AddTool(new InitTool("InitTool"));
            this.AddTool(new AddDataTool("AddDataTool"));
            this.AddTool(new PageDownTool("PageDownTool"));
            this.AddTool(new PageUpTool("PageUpTool"));
            this.AddTool(new ShowTool("ShowTool"));
            KeyboardListeners.Add(new HotKeys(this));
            Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);
            CanSkip = true;
        }

        void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            if (Enabled)
            {
                ActivateTool("ShowTool");
            }
        }

        private void itemView_OnGotFocus(object sender, EventArgs e)
        {
            if (Enabled)
            {
                ActivateTool("ShowTool");
            }
        }

        public override void AddObserver(IInputView inputView)
        {
            base.AddObserver(inputView);
            // Each item view is treated as a WinForms TextBox so that its GotFocus event can
            // trigger ShowTool; this is added after the base registration.
            foreach (IItemView itemView in inputView.ItemViews)
            {
                (itemView as System.Windows.Forms.TextBox).GotFocus += new EventHandler(itemView_OnGotFocus);
            }
        }
    }
}
