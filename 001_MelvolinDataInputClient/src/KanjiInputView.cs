/*
 * A view with a single KanjiItem, added as a child control, which makes it the view's only item.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    public class KanjiInputView : InputViewBase
    {
        private KanjiItem kanjiItem;

        public KanjiInputView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The item takes the properties first; the base then stores them and widens the view from
        /// the item's width.
        /// </summary>
        public override void SetProperties(Dictionary<string, string> properties)
        {
            if (properties == null)
            {
                return;
            }

            kanjiItem.SetProperties(properties);
            base.SetProperties(properties);
        }

        private void InitializeComponent()
        {
            this.kanjiItem = new KanjiItem();
            this.SuspendLayout();
            this.kanjiItem.Font = new System.Drawing.Font("MS Gothic", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.kanjiItem.IsEndPage = false;
            this.kanjiItem.ItemIndex = 0;
            this.kanjiItem.ItemText = "";
            this.kanjiItem.ItemType = "KanjiItem";
            this.kanjiItem.Location = new System.Drawing.Point(5, 54);
            this.kanjiItem.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.kanjiItem.Name = "kanjiItem";
            this.kanjiItem.Required = false;
            this.kanjiItem.Size = new System.Drawing.Size(600, 34);
            this.kanjiItem.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.Controls.Add(this.kanjiItem);
            this.Margin = new System.Windows.Forms.Padding(11, 8, 11, 8);
            this.Name = "KanjiInputView";
            this.ReadOnly = false;
            this.Size = new System.Drawing.Size(680, 140);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
