/*
 * Shows the main form's answer content in the help panel under a label, then deactivates itself;
 * any exception while showing it is discarded.
 */
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    class DAShowTool : AbstractTool
    {
        public DAShowTool(string name)
            : base(name)
        {

        }

        protected override void OnActivateTool()
        {
            try
            {
                My.HelpPanel.ShowMsg("回答信息：" + My.MainForm.AnswerContent, true, null);
            }
            catch { }
            finally
            {
                this.DeactivateTool();
            }
        }
    }
}
