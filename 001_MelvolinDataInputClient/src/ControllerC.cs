/*
 * Sets up the controller for the C mode. It builds a ModelC and, when a typist id is given, also a
 * counter, the named tools and two hot-key listeners. Image changes and item focus activate
 * CShowTool. Item validation activates CCheckTool and cancels leaving the field while that tool is
 * exclusive. AddObserver attaches these handlers per item view, and RemoveObserver detaches them
 * the same way.
 */
using System;
using System.Windows.Forms;
using ShowImgArea;
using System.ComponentModel;

namespace Melvolin.DataInput.Client
{
    public class ControllerC : ControllerBase
    {
        #region common
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            Model = new ModelC(dataFile, WorkName, DepCmd, TypistId, inpView);
            // An empty typist id yields a model with no counter, tools or hot keys, and the
            // image-change handler is not attached.
            if (TypistId == "")
            {
                return;
            }
            Model.Counter = new CounterC();
            // Tools are looked up later by these names, as in ActivateTool("CShowTool"), so the
            // strings must match.
            this.AddTool(new CommitCTool("CommitTool"));
            this.AddTool(new InitCTool("InitTool"));
            this.AddTool(new AddCDataTool("AddDataTool"));
            this.AddTool(new PageDownTool("PageDownTool"));
            this.AddTool(new PageUpTool("PageUpTool"));
            this.AddTool(new CShowTool("CShowTool"));
            this.AddTool(new CCheckTool("CCheckTool"));

            KeyboardListeners.Add(new HotKeys(this));
            KeyboardListeners.Add(new HotKeysC(this));

            this.CanRunScript = false;
            this.CanSkip = true;

            Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);
        }

        void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            if (Enabled)
            {
                this.ActivateTool("CShowTool");
            }
        }

        void itemView_OnGotFocus(object sender, EventArgs e)
        {
            if (Enabled)
            {
                this.ActivateTool("CShowTool");
            }
            
        }

        private void itemView_OnValidating(object sender, CancelEventArgs e)
        {
            if (Enabled)
            {
                AbstractTool checkT = (AbstractTool)this.ActivateTool("CCheckTool");
                // While the check tool is exclusive, cancelling validation keeps focus in the
                // item.
                if (checkT.IsExclusive)
                {
                    e.Cancel = true;                
                }
            }
        }

        public override void AddObserver(IInputView inputView)
        {
            base.AddObserver(inputView);
            // Each item view is also cast to TextBox for GotFocus, so a view of any other type
            // gives null and the subscription throws.
            foreach (IItemView itemView in inputView.ItemViews)
            {
                itemView.OnValidatingEvent +=new CancelEventHandler(itemView_OnValidating);
                (itemView as TextBox).GotFocus += new EventHandler(itemView_OnGotFocus);
            }   
        }

        public override void RemoveObserver(IInputView inputView)
        {
            base.RemoveObserver(inputView);
            foreach (IItemView itemView in inputView.ItemViews)
            {
                // Removing with a fresh delegate works because delegates with the same target and
                // method compare equal.
                itemView.OnValidatingEvent -= new CancelEventHandler(itemView_OnValidating);
                (itemView as TextBox).GotFocus -= new EventHandler(itemView_OnGotFocus);
            }   
        }

        #endregion
    }
}
