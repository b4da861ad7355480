/*
 * A borderless window placed at the given screen point for editing multi-line text, where Enter
 * inserts a line break and the length can be limited.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client.ItemViews
{
    /// <summary>
    /// 多行录入窗口 (MultiLineItem 的 F8)
    /// The text in the box is left in m_text when the window closes; Esc closes it.
    /// </summary>
    public class MultiLineItemAdd : Form
    {
        public string m_text = "";

        private TextBox m_txtInput = new TextBox();

        public MultiLineItemAdd(int maxLen, string text, int x, int y)
        {
            m_text = text;
            m_txtInput.Multiline = true;
            m_txtInput.AcceptsReturn = true;
            m_txtInput.ScrollBars = ScrollBars.Vertical;
            m_txtInput.Dock = DockStyle.Fill;
            // A maxLen of zero or less keeps the text box's default limit.
            if (maxLen > 0)
            {
                m_txtInput.MaxLength = maxLen;
            }
            m_txtInput.Text = text;
            this.Controls.Add(m_txtInput);
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.Manual;
            // With StartPosition Manual, x and y are the screen position of the top left corner.
            this.Location = new Point(x, y);
            this.ShowInTaskbar = false;
            // KeyPreview lets OnKeyDown see Esc before the text box does.
            this.KeyPreview = true;
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            // 光标放在最后，避免全选后被覆盖
            m_txtInput.Select(m_txtInput.TextLength, 0);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
            base.OnKeyDown(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            m_text = m_txtInput.Text;
            base.OnFormClosing(e);
        }
    }
}
