/*
 * Sets up the controller for data entry. Init builds a ModelDA with a CounterSM, registers three
 * named tools and a partial hotkey listener, and turns AutoPause off. Each image change then shows
 * the new image through "DAShowTool".
 */
using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    public class ControllerDA : ControllerBase
    {
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            Model = new ModelDA(dataFile, WorkName, DepCmd, TypistId, inpView);
            Model.Counter = new CounterSM();
            AddTool(new CommitTool("CommitTool"));
            AddTool(new InitSMTool("InitTool"));
            AddTool(new DAShowTool("DAShowTool"));
            KeyboardListeners.Add(new HotKeysPartial(this));

            Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);
            AutoPause = false;
        }

        void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            // While the controller is disabled, image changes are ignored and nothing is shown.
            if (Enabled == true)
            {
                ActivateTool("DAShowTool");
            }
        }
    }
}
