/*
 * Shows the help text resource in a read-only, vertically scrolling text box that fills a 640x480
 * window centred on screen, titled in Japanese when My.Language is Jp and in Chinese otherwise.
 */
using System.Drawing;
using System.Windows.Forms;
using Melvolin.DataInput.Client.Properties;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 系统帮助，显示 Resources.HelpText
    /// </summary>
    public class HelpForm : Form
    {
        private TextBox m_txtHelp = new TextBox();

        public HelpForm()
        {
            m_txtHelp.Multiline = true;
            m_txtHelp.ReadOnly = true;
            m_txtHelp.ScrollBars = ScrollBars.Vertical;
            m_txtHelp.Dock = DockStyle.Fill;
            m_txtHelp.Text = Resources.HelpText;
            this.Controls.Add(m_txtHelp);
            this.Size = new Size(640, 480);
            this.StartPosition = FormStartPosition.CenterScreen;
            // Lets the form see Esc while the text box has focus, so OnKeyUp can close it.
            this.KeyPreview = true;
            if (My.Language == LanguageType.Jp)
                this.Text = "ヘルプ";
            else
                this.Text = "系统帮助";
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
            base.OnKeyUp(e);
        }
    }
}
