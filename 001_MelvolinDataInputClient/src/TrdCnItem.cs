/*
 * Text item for Chinese input that sizes itself from its maximum length. SetProperties sets a
 * 15.75-point 宋体 font, a valid range of "[M]" plus any "ValidChars" text, and an optional
 * MaxLength that triggers resizing; it always turns on full-end and sets "CN" as the input mode.
 * Setting ItemText raises My.ChangeMask for the duration of the assignment.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Melvolin.DataInput.Client
{
    class TrdCnItem : AbstractItemView
    {
        string itemType = "TrdCnItem";

        public TrdCnItem()
        {
            this.MaskCopy = false;
        }

        public override string ItemType
        {
            get
            {
                return itemType;
            }
            set
            {
                itemType = value;
            }
        }
        public override string ItemText
        {
            get
            {
                return Text;
            }
            set
            {
                // The empty catch guarantees that the flag is lowered again even when the
                // assignment throws.
                My.ChangeMask = true;
                try
                {
                    Text = value;
                }
                catch { }
                My.ChangeMask = false;
            }
        }

        public override void SetProperties(Dictionary<string, string> properties)
        {
            // The font is set before MaxLength is handled, so ComputeSize measures with this font.
            Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            string validChars = "[M]";
            //consturct default parameters
            if (properties != null)
            {
                if (properties.ContainsKey("ValidChars"))
                {
                    validChars += properties["ValidChars"];
                }
                if (properties.ContainsKey("MaxLength"))
                {
                    this.MyKeyCtrl.MaxLength = int.Parse(properties["MaxLength"]);
                    ComputeSize();
                }
            }
            //FullEnd always be true
            this.MyKeyCtrl.FullEnd = true;
            // Full-end is set on both the key control and this item on every call, whatever the
            // properties say.
            m_fullend = true;
            this.MyKeyCtrl.WImeMode = "CN";
            this.MyKeyCtrl.SetValidRange(validChars);
        }

        //多行繁体
        public override void ComputeSize()
        {
            int maxLen = MyKeyCtrl.MaxLength;
            // MaxLength 0 leaves the current size unchanged.
            if (maxLen == 0)
            {
                return;
            }
            Graphics g = this.CreateGraphics();
            Font f = this.Font;
            Size strSize = Size.Truncate(g.MeasureString("黄", f));
            // Example: if "黄" measures 22 by 25 and maxLen is 10, the size becomes 23 wide and (25
            // − 4) × 10 / 2 = 105 high.
            this.Size = new Size(strSize.Width + 1, (strSize.Height - 4) * maxLen / 2);
        }
    }
}
