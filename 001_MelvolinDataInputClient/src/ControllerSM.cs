/*
 * Sets up the controller for simple entry: an SM model and counter, the commit, init, add-data,
 * paging and show tools, and hot keys. ShowTool runs again whenever the model reports an image
 * change or any item view gains focus, but only while the controller is enabled.
 */
using System;
using System.Windows.Forms;


namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 单纯业务Controller
    /// </summary>
    public class ControllerSM : ControllerBase
    {
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            Model = new ModelSM(dataFile, WorkName, DepCmd, TypistId, inpView);

            Model.Counter = new CounterSM();

            AddTool(new CommitSMTool("CommitTool"));
            AddTool(new InitSMTool("InitTool"));
            AddTool(new AddSMDataTool("AddDataTool"));
            AddTool(new PageDownSMTool("PageDownTool"));
            AddTool(new PageUpTool("PageUpTool"));
            AddTool(new ShowTool("ShowTool"));

            KeyboardListeners.Add(new HotKeys(this));
            Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);
        }

        private void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            if (Enabled == true)
            {
                ActivateTool("ShowTool");
            }
        }

        private void itemView_OnGotFocus(object sender, EventArgs e)
        {
            if (Enabled == true)
            {
                ActivateTool("ShowTool");
            }
        }

        /// <summary>
        /// The base observer is registered first, and each item view must be a TextBox for the
        /// focus handler to attach.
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
