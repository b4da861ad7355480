/*
 * Sets up the QC controller. When the typist id is empty, Init only builds the model. Otherwise it
 * adds a QC counter, seven named tools and two hotkey listeners, turns scripts off and subscribes
 * to image changes. Focusing any item view of an observed input view also activates "QCShowTool"
 * while the controller is enabled.
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    public class ControllerQCM : ControllerBase
    {
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            Model = new ModelQC(dataFile, WorkName, DepCmd, TypistId, inpView);

            // An empty id leaves the controller with a model only: no counter, tools, listeners or
            // image-change handler. A null id does not match and goes through full setup.
            if (TypistId == "") return;

            Model.Counter = new CounterQC();
            AddTool(new CommitQCTool("CommitTool"));
            AddTool(new InitQCTool("InitTool"));
            AddTool(new AddQCMDataTool("AddDataTool"));
            AddTool(new QCMSelectTool("QCSelectTool"));
            AddTool(new PageDownQCTool("PageDownTool"));
            AddTool(new PageUpQCTool("PageUpTool"));
            AddTool(new QCShowTool("QCShowTool"));
            // Both listeners are registered, general hotkeys first, then the QC-specific ones.
            KeyboardListeners.Add(new HotKeys(this));
            KeyboardListeners.Add(new HotKeysQC(this));
            CanRunScript = false;

            Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);
        }

        void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            if (Enabled == true)
            {
                ActivateTool("QCShowTool");
            }
        }

        /// <summary>
        /// Attached by AddObserver to every item view, so moving focus between fields refreshes the
        /// QC display the same way an image change does.
        /// </summary>
        void itemView_OnGotFocus(object sender, EventArgs e)
        {
            if (Enabled == true)
            {
                ActivateTool("QCShowTool");
            }
        }

        public override void AddObserver(IInputView inputView)
        {
            base.AddObserver(inputView);
            // Each item view must be a TextBox, because the as cast yields null for any other
            // type. Observing the same view twice attaches the handler twice.
            foreach (IItemView itemView in inputView.ItemViews)
            {
                (itemView as TextBox).GotFocus +=new EventHandler(itemView_OnGotFocus);
            }
        }

    }
}
