/*
 * Sets up a controller with a standard Model, a CounterSM counter, commit, SE init, SM add,
 * page-down and page-up tools and the common hot keys, and allows skipping. It registers no show
 * tool and no image-change or focus handlers.
 */
namespace Melvolin.DataInput.Client
{
    internal class ControllerSE : ControllerBase
    {
        public override void Init(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView)
        {
            Model = new Model(dataFile, WorkName, DepCmd, TypistId, inpView);
            Model.Counter = new CounterSM();
            this.AddTool(new CommitTool("CommitTool"));
            this.AddTool(new InitSETool("InitTool"));
            this.AddTool(new AddSMDataTool("AddDataTool"));
            this.AddTool(new PageDownTool("PageDownTool"));
            this.AddTool(new PageUpTool("PageUpTool"));
            KeyboardListeners.Add(new HotKeys(this));
            CanSkip = true;
        }
    }
}
