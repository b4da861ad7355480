/*
 * Sets up the RST input controller: Init creates the model and counter, registers the tools by
 * name and hooks image changes. Both an image change and focus entering any item text box activate
 * the tool registered as "ShowTool", a DEPShowTool, but only while the controller is enabled.
 */
using System;
using Melvolin.DataInput.Client;
namespace Melvolin.DataInput.Client
{
    class ControllerRST : ControllerBase
    {
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            // The model is built first because the counter and the OnImageChanged subscription
            // both attach to it.
            this.Model = new ModelRST(dataFile, WorkName, DepCmd, TypistId, inpView);
            this.Model.Counter = new CounterE();
            #region 输入工具
            this.AddTool(new CommitRSTTool("CommitTool"));
            this.AddTool(new InitCTool("InitTool"));
            this.AddTool(new AddCDataTool("AddDataTool"));
            this.AddTool(new PageDownTool("PageDownTool"));
            this.AddTool(new PageUpTool("PageUpTool"));
            // Registered under "ShowTool", the name that both event handlers activate.
            this.AddTool(new DEPShowTool("ShowTool"));

            this.KeyboardListeners.Add(new HotKeys(this));
            this.AutoPause = false;
            this.CanRunScript = false;
            #endregion
            this.Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);
        }

        private void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            if(this.Enabled)
                this.ActivateTool("ShowTool");
        }

        void itemView_OnGotFocus(object sender, EventArgs e)
        {
            if (this.Enabled)
                this.ActivateTool("ShowTool");
        }

        public override void AddObserver(IInputView inputView)
        {
            base.AddObserver(inputView);
            // Each item view is treated as a TextBox so that its GotFocus can be hooked.
            foreach (IItemView itemView in inputView.ItemViews)
            {
                (itemView as System.Windows.Forms.TextBox).GotFocus += new EventHandler(itemView_OnGotFocus);
            }
        }
        public override void RemoveObserver(IInputView inputView)
        {
            base.RemoveObserver(inputView);
            // A freshly built delegate removes the one added in AddObserver, because delegates
            // with the same target and method compare equal.
            foreach (IItemView itemView in inputView.ItemViews)
            {
                (itemView as System.Windows.Forms.TextBox).GotFocus -= new EventHandler(itemView_OnGotFocus);
            }
        }
    }
}
