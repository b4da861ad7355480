/*
 * Sets up exam data entry. Init builds a ModelExam and stores it both as the base Model and as a
 * typed field. It gives the model a CounterV, registers the commit, init, add-data, page-down,
 * page-up and show tools plus the hot keys, and then listens for image changes.
 */
using System;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;


namespace Melvolin.DataInput.Client
{
    class ControllerEXAM : ControllerBase
    {
        CommitEXAMTool m_CommitTool;
        ModelExam m_Model;

        public override void Init(string dataFile,string WorkName,string DepCmd,string TypistId, DataInput inpView)
        {
            m_Model = new ModelExam(dataFile,WorkName,DepCmd,TypistId,inpView);
            // Model and m_Model hold the same ModelExam; the typed field lets the image handler
            // read HaveExamPrompt.
            Model = m_Model;
            Model.Counter = new CounterV();

            m_CommitTool = new CommitEXAMTool("CommitTool");
            AddTool(m_CommitTool);

            AddTool(new InitExamTool("InitTool"));

            AddTool(new AddTDataTool("AddDataTool"));


            AddTool(new PageDownTool("PageDownTool"));

            AddTool(new PageUpTool("PageUpTool"));

            AddTool(new EPShowTool("ShowTool"));

            KeyboardListeners.Add(new HotKeys(this));

            // Model must already be assigned here, since the subscription goes through it.
            this.Model.OnImageChanged += new EventHandler<ImageEventArgs>(Model_OnImageChanged);

            AutoPause = false;
            CanSkip = true;
        }

        private void Model_OnImageChanged(object sender, ImageEventArgs e)
        {
            // ShowTool opens only when the commit tool's ViewTimes is exactly 1 and the model has
            // an exam prompt.
            if (m_CommitTool.ViewTimes == 1 && m_Model.HaveExamPrompt)
            {
                ActivateTool("ShowTool"); 
            }
        }
           
    }
}
