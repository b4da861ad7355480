/*
 * Sets up a controller for one job: it builds the model with a CounterE counter, registers the
 * tools under string names, adds the hot-key listener and turns off auto pause. The tool
 * registered as "ShowTool" is re-run whenever the model reports an image change or any item view
 * gains focus, but only while the controller is enabled. Focus handlers are attached to each item
 * view when an input view is added as an observer.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    class ControllerME : ControllerBase
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="dataFile"></param>
        /// <param name="WorkName"></param>
        /// <param name="DepCmd"></param>
        /// <param name="TypistId"></param>
        /// <param name="inpView"></param>
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            Model = new Model(dataFile, WorkName, DepCmd, TypistId, inpView);
            Model.Counter = new CounterE();

            // These string names are the keys ActivateTool looks up, as in the "ShowTool" calls
            // below.
            AddTool(new CommitTool("CommitTool"));
            AddTool(new InitMETool("InitTool"));
            AddTool(new AddMEDataTool("AddDataTool"));

            AddTool(new PageDownTool("PageDownTool"));
            AddTool(new PageUpTool("PageUpTool"));
            AddTool(new MEShowTool("ShowTool"));
            KeyboardListeners.Add(new HotKeys(this));
            this.Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);
            this.AutoPause = false;
        }

        void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            if (this.Enabled)
            {
                this.ActivateTool("ShowTool");
            }
        }

        void itemView_OnGotFocus(object sender, EventArgs e)
        {
            if (this.Enabled)
            {
                this.ActivateTool("ShowTool");
            }
        }

        public override void AddObserver(IInputView inputView)
        {
            base.AddObserver(inputView);
            // Each item view is cast to TextBox to reach GotFocus; a view of another type gives
            // null here and the subscription throws.
            foreach (IItemView itemView in inputView.ItemViews)
            {
                (itemView as TextBox).GotFocus += new EventHandler(itemView_OnGotFocus);
            }
        }
    }
}
