/*
 * One-shot tool that shows the current image's exam prompt in the help panel and then deactivates
 * itself.
 */
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    class EPShowTool:AbstractTool
    {
        public bool CanEdit = false;

        public EPShowTool(string name) : base(name)
        { }

        protected override void OnActivateTool()
        {
            try
            {
                IInputView inputView = My.CurrentInputView;

                int nIndex = inputView.GetCurrentIndex();

                ImageInfo img = Controller.Model.ImageInfos[Controller.Model.CurrentDataIndex];

                // CanEdit chooses the text and flag: ExamPrompt with false, or DispExamPrompt with
                // true.
                if (CanEdit)
                {
                    My.HelpPanel.ShowMsg(img.ExamPrompt, false, img);
                }
                else
                {
                    My.HelpPanel.ShowMsg(img.DispExamPrompt, true, img);
                }
            }
            catch { }
            finally
            {
                // Runs even after a swallowed error, so the tool never stays active.
                this.DeactivateTool();
            }
        }

    }

}
