/*
 * Sets up the quality-check controller with a ModelQC, a CounterQC, QC versions of the tools, a QC
 * selection tool, and both the common and the QC hot keys. With an empty TypistId it stops once
 * the model is built, so no counter, tools, listeners or image-change handler are set up. While
 * enabled, image changes and item focus run QCShowTool, and script running is turned off.
 */
using System;
namespace Melvolin.DataInput.Client
{
    public class ControllerQC : ControllerBase
    {
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            Model = new ModelQC(dataFile, WorkName, DepCmd, TypistId, inpView);
            if (TypistId == "")
            {
                return;
            }

            Model.Counter = new CounterQC();
            // The QC tools are registered under the standard names CommitTool, InitTool,
            // AddDataTool, PageDownTool and PageUpTool, so activation by those names reaches the
            // QC versions.
            this.AddTool(new CommitQCTool("CommitTool"));
            this.AddTool(new InitQCTool("InitTool"));
            this.AddTool(new AddQCMDataTool("AddDataTool"));
            this.AddTool(new QCMSelectTool("QCSelectTool"));
            this.AddTool(new PageDownQCTool("PageDownTool"));
            this.AddTool(new PageUpQCTool("PageUpTool"));
            this.AddTool(new QCShowTool("QCShowTool"));
            KeyboardListeners.Add(new HotKeys(this));
            KeyboardListeners.Add(new HotKeysQC(this));
            CanRunScript = false;
            Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);
        }

        void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            if (Enabled)
            {
                ActivateTool("QCShowTool");
            }
        }

        private void itemView_OnGotFocus(object sender, EventArgs e)
        {
            if (Enabled)
            {
                ActivateTool("QCShowTool");
            }
        }

        public override void AddObserver(IInputView inputView)
        {
            base.AddObserver(inputView);
            foreach (IItemView itemView in inputView.ItemViews)
            {
                (itemView as System.Windows.Forms.TextBox).GotFocus += new EventHandler(itemView_OnGotFocus);
            }
        }
    }
}
