/*
 * A window that shows the sample input pictures for one group in a single scrolling column and
 * closes on Escape. The owner sets GroupID and subscribes to GetHelpImageEvent before showing it.
 * OnLoad asks that handler for the group's byte arrays and turns each one into an auto-sized
 * picture box, stacked top to bottom.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 录入示例图片
    /// The images of GroupID come from GetHelpImageEvent each time the window loads, one under
    /// the other.
    /// </summary>
    public class ShowDemos : Form
    {
        public int GroupID;
        public event DataInput.GetHelpImage GetHelpImageEvent;

        private FlowLayoutPanel m_pnlImgs = new FlowLayoutPanel();

        public ShowDemos()
        {
            m_pnlImgs.Dock = DockStyle.Fill;
            m_pnlImgs.AutoScroll = true;
            m_pnlImgs.FlowDirection = FlowDirection.TopDown;
            m_pnlImgs.WrapContents = false;
            this.Controls.Add(m_pnlImgs);
            this.Size = new Size(800, 600);
            // KeyPreview lets the form see key presses even when the panel or a picture has focus,
            // so Escape in OnKeyUp works anywhere in the window.
            this.KeyPreview = true;
            if (My.Language == LanguageType.Jp)
                this.Text = "入力例";
            else
                this.Text = "录入示例";
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Clearing first means pictures from an earlier load are not added a second time.
            m_pnlImgs.Controls.Clear();
            List<byte[]> imgs = null;
            if (GetHelpImageEvent != null)
            {
                imgs = GetHelpImageEvent(GroupID);
            }
            // With no handler, or a null list, the panel stays empty; an empty list gives the same
            // result through the loop.
            if (imgs == null)
            {
                return;
            }
            foreach (byte[] buf in imgs)
            {
                PictureBox pb = new PictureBox();
                pb.SizeMode = PictureBoxSizeMode.AutoSize;
                // The memory stream is not disposed, because a GDI+ image reads from its stream
                // for as long as the image lives.
                pb.Image = Image.FromStream(new MemoryStream(buf));
                m_pnlImgs.Controls.Add(pb);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
            base.OnKeyUp(e);
        }
    }
}
