/*
 * An item view that keeps its full text out of sight and shows only a short preview. The box is
 * read-only; F8 opens a MultiLineItemAdd dialog seeded with the stored text and m_maxlength, and
 * the edited text comes back as the item's value. Enter validates the item and moves to the next
 * one unless validation cancels.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Melvolin.DataInput.Client.ItemViews;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    public class MultiLineItem : AbstractItemView
    {
        /// <summary>
        /// Full text of the item; the visible Text holds at most its first three characters plus
        /// "...", so "hello" shows as "hel...".
        /// </summary>
        private string m_mutilinetext = "";
        private string itemType = "MultiLineItem";
        /// <summary>
        /// Copy of MaxLength that is handed to the edit dialog.
        /// </summary>
        public int m_maxlength = 0;        
        private IContainer components;

        public override int MaxLength
        {
            get
            {
                return base.MaxLength;
            }
            set
            {
                base.MaxLength = value;
                this.m_maxlength = value;
                this.Invalidate();

            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MultiLineItem
            // 
            this.Size = new System.Drawing.Size(147, 32);
            this.ResumeLayout(false);

        }
        public MultiLineItem()
        {
            this.ReadOnly = true;
        }
        public enum HotKeyModifiers : int
        {
            Ctrl = 2
        }


        protected override void AbstractItemView_KeyDown(object sender, KeyEventArgs e)
        {
            // Base key handling runs first, before F8 or Enter are acted on.
            base.AbstractItemView_KeyDown(sender, e);
            if (e.KeyCode == Keys.F8)
            {
                // The dialog is placed at the screen position of the third ancestor's location,
                // converted through the fourth ancestor, and is sized like the direct parent.
                int x = this.Parent.Parent.Parent.Location.X;
                int y = this.Parent.Parent.Parent.Location.Y;
                System.Drawing.Point clientPoints = this.Parent.Parent.Parent.Parent.PointToScreen(new Point((int)x, (int)y));
                MultiLineItemAdd form = new MultiLineItemAdd(m_maxlength, m_mutilinetext, clientPoints.X, clientPoints.Y);
                form.Height = this.Parent.Height;
                form.Width = this.Parent.Width;
                form.ShowDialog();
                m_mutilinetext = form.m_text;

                // Same preview rule as ItemText: text longer than three characters is shortened,
                // otherwise it is shown whole.
                if (m_mutilinetext.Length > 3)
                {
                    this.Text = m_mutilinetext.Substring(0, 3) + "...";
                }
                else if (form.m_text.Length == 0)
                {
                    this.Text = "";
                }
                else
                {
                    this.Text = form.m_text;
                }
                
                
            }

            //回车跳转到下一个字段
            if (e.KeyCode == Keys.Return)
            {
                CancelEventArgs cancelEventArgs = new CancelEventArgs(false);
                base.RaiseOnValidatingEvent(sender, cancelEventArgs);
                // The next item is raised only when no validating handler set Cancel.
                if (!cancelEventArgs.Cancel)
                    base.RaiseOnNextItem(new NextItemEventArgs(this));
                
            }
        }
        public override string ItemText
        {
            set
            {
                 this.m_mutilinetext = value;
                //文本框显示
                if (m_mutilinetext.Length > 3)
                {
                    this.Text = m_mutilinetext.Substring(0, 3)+"...";
                }
                else 
                {
                    this.Text = m_mutilinetext;
                }

            }
            // Returns the full text, not the shortened preview.
            get { return this.m_mutilinetext; }
        }

        public override string ItemType
        {
            get
            {
                return this.itemType;
            }
            set
            {
                this.itemType = value;
            }
        }

        public override void SetProperties(Dictionary<string, string> properties)
        {
            if (properties == null)
                return;
            if (properties.ContainsKey("MaxLength"))
            {
                // int.Parse throws on a non-numeric value; when the key is absent, MaxLength stays
                // unchanged.
                MaxLength = int.Parse(properties["MaxLength"]);
            }
           
        }

    }
}
