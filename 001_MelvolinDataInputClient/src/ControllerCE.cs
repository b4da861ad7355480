/*
 * Sets up the controller for the CE input mode. Init builds a ModelCE with a CounterC, registers
 * seven named tools and a hotkey listener, turns scripting off, and subscribes to image changes.
 * While Enabled, an image change runs ShowTool and then CheckTool. Focusing an item view runs
 * ShowTool. Validating an item view runs CheckTool and cancels the validation when that tool
 * reports IsExclusive. AddObserver connects every item view of an input view to the focus and
 * validating handlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    class ControllerCE : ControllerBase
    {
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            this.Model = new ModelCE(dataFile, WorkName, DepCmd, TypistId, inpView);
            this.Model.Counter = new CounterC();

            AddTool(new CommitRSTTool("CommitTool"));
            AddTool(new InitCTool("InitTool"));
            AddTool(new AddCDataTool("AddDataTool"));
            AddTool(new PageDownTool("PageDownTool"));
            AddTool(new PageUpTool("PageUpTool"));
            AddTool(new CEShowTool("ShowTool"));
            AddTool(new CECheckTool("CheckTool"));

            KeyboardListeners.Add(new HotKeys(this));
            this.CanRunScript = false;

            Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);
        }
        private void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            if (Enabled)
            {
                ActivateTool("ShowTool");
                ActivateTool("CheckTool");
            }
        }

        private void itemView_OnGotFocus(object sender, EventArgs e)
        {
            if (Enabled) { ActivateTool("ShowTool"); }
        }
        private void itemView_OnValidating(object sender, CancelEventArgs e)
        {
            if (Enabled)
            {
                AbstractTool aTool = ActivateTool("CheckTool") as AbstractTool;
                // Setting e.Cancel stops the validation, so focus stays in the current field while
                // the check tool is exclusive.
                if (aTool.IsExclusive)
                { e.Cancel = true; }
            }
        }

        public override void AddObserver(IInputView inputView)
        {
            base.AddObserver(inputView);
            // Each item view is cast to TextBox to reach its GotFocus event.
            foreach (IItemView itemView in inputView.ItemViews)
            {
                itemView.OnValidatingEvent += new CancelEventHandler(itemView_OnValidating);
                (itemView as TextBox).GotFocus += new EventHandler(itemView_OnGotFocus);
            }
        }
    }
}
