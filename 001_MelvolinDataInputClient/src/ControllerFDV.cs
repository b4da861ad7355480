/*
 * Sets up the FDV controller with an FDV model and a CounterSM, the init, add-data, page-down and
 * page-up tools, and the shared hot keys.
 */
namespace Melvolin.DataInput.Client
{
    class ControllerFDV : ControllerBase
    {
        public override void Init(string dataFile,string WorkName,string DepCmd,string TypistId,DataInput inpView)
        {
            Model = new ModelFDV(dataFile,WorkName,DepCmd,TypistId,inpView);

            Model.Counter = new CounterSM();
            
            AddTool(new InitFDVTool("InitTool"));
            AddTool(new AddSMDataTool("AddDataTool"));
            AddTool(new PageDownTool("PageDownTool"));
            AddTool(new PageUpTool("PageUpTool"));

            KeyboardListeners.Add(new HotKeys(this));
        }
    }
}
