/*
 * A kanji text-entry item view that sets up its key controller from a property dictionary.
 * SetProperties builds the valid-character range (always starting with "[M]") and the invalid
 * range, passes on the IME mode (default "JP"), switches to a Chinese font in "CN" mode and sets
 * the free-input flag. ItemText reads and writes the control's Text, with My.ChangeMask raised
 * during the write.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Melvolin.DataInput.Client
{
    public class KanjiItem : AbstractItemView
    {
        private System.ComponentModel.IContainer components = null;

        public KanjiItem()
        {
        }

        /// <summary>
        /// Default type name returned by ItemType until a caller assigns another.
        /// </summary>
        private String itemType = "KanjiItem";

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
                return this.Text;
            }

            set
            {
                // The flag is set before the write and cleared after it; because any exception
                // from the assignment is caught and discarded, the reset is always reached.
                My.ChangeMask = true;
                try
                {

                    this.Text = value;
                }
                catch
                {
                }
                My.ChangeMask = false;
            }
        }

        public override void SetProperties(Dictionary<string, string> properties)
        {
            SetCommonProps(properties);

            // ValidChars is appended to the fixed "[M]" prefix, so a ValidChars of "[A]" gives
            // "[M][A]".
            String validranges = "[M]";

            String uvlidranges = "";

            // With a null dictionary only the range setters run, getting "[M]" and an empty
            // invalid range; IME mode, font and free input stay as they were.
            if (properties != null)
            {
                if (properties.ContainsKey("ValidChars"))
                {
                    validranges += properties["ValidChars"];
                }
                if (properties.ContainsKey("UVChars"))
                {
                    uvlidranges = properties["UVChars"];
                }

                // 入力用フォントと入力用IMEモード
                String imemode = "JP";   // default

                if (properties.ContainsKey("ImeMode"))
                {
                    imemode = properties["ImeMode"];
                }
                m_KeyCtrl.WImeMode = imemode;

                // Any other mode keeps the current font.
                if ( imemode == "CN" )
                {
                   // 中国語フォント
                    this.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
                }

                //フリー入力
                if (properties.ContainsKey("FreeInput"))
                {
                    // Convert.ToBoolean accepts only "True" or "False" (case-insensitive) and
                    // throws FormatException on other text.
                    m_KeyCtrl.IsFreeInput = Convert.ToBoolean(properties["FreeInput"]);
                }
                else
                {
                    m_KeyCtrl.IsFreeInput = false;
                }
            }

            m_KeyCtrl.SetValidRange(validranges);

            m_KeyCtrl.SetUnValidRange(uvlidranges);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
