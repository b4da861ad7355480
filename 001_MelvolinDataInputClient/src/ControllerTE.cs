/*
 * Sets up the controller for the TE input mode, which has no check step. Init always builds a
 * ModelTE. When TypistId is empty it returns before setting a counter, tools, hotkeys or the image
 * handler. Otherwise it registers six named tools. While Enabled, both an image change and a
 * focused text box activate ShowTool.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    class ControllerTE : ControllerBase
    {
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            this.Model = new ModelTE(dataFile, WorkName, DepCmd, TypistId, inpView);

            // With an empty typist id the model has no counter, and no tools or listeners are
            // added.
            if (TypistId == "") { return; }
            this.Model.Counter = new CounterTE();

            AddTool(new CommitTool("CommitTool"));
            AddTool(new InitSMTool("InitTool"));
            AddTool(new AddSMDataTool("AddDataTool"));
            AddTool(new PageDownTool("PageDownTool"));
            AddTool(new PageUpTool("PageUpTool"));
            AddTool(new ShowTool("ShowTool"));

            KeyboardListeners.Add(new HotKeys(this));
            Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);
        }
        private void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            if (Enabled) { ActivateTool("ShowTool"); }
        }
        private void itemView_OnGotFocus(object sender, EventArgs e)
        {
            if (Enabled) { ActivateTool("ShowTool"); }
        }

        /// <summary>
        /// Only GotFocus is wired here, because this mode has no validating check.
        /// </summary>
        public override void AddObserver(IInputView inputView)
        {
            base.AddObserver(inputView);
            foreach (IItemView itemView in inputView.ItemViews)
            {
                (itemView as TextBox).GotFocus += new EventHandler(itemView_OnGotFocus);
            }
        }
    }
}
