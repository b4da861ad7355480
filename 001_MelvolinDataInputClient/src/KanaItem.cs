/*
 * Text item for kana input in a 16-point MS Mincho font. SetProperties applies the common
 * settings, then configures the key control from the property dictionary. The valid range always
 * starts with "[K]" followed by any "ValidChars" text, the invalid range is the "UVChars" text or
 * empty, and kana mode stays on unless "DefaultIME" equals "英数". Null properties leave just these
 * defaults.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Melvolin.DataInput.Client
{
    public class KanaItem : AbstractItemView
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Type string reported and replaced through ItemType.
        /// </summary>
        private string itemType = "KanaItem";

        public KanaItem()
        {
            // GDI charset 128 is the Shift-JIS character set, matching the Japanese font.
            this.Font = new System.Drawing.Font("MS Mincho", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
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
        public override void SetProperties(Dictionary<string, string> properties)
        {
            SetCommonProps(properties);

            string validChars = "[K]";
            // KanaValid is set to true on every call before the properties are read, so an earlier
            // "英数" setting does not persist into a later call.
            MyKeyCtrl.KanaValid = true;
            //类型扩展的参数
            string unValidChars = "";
            if (properties != null)
            {
                if (properties.ContainsKey("ValidChars"))
                {
                    // Extra characters are appended to "[K]" rather than replacing it.
                    validChars += properties["ValidChars"];
                }
                if (properties.ContainsKey("UVChars"))
                {
                    unValidChars += properties["UVChars"];
                }
                if (properties.ContainsKey("DefaultIME"))
                {
                    if ("英数" == properties["DefaultIME"])
                        this.MyKeyCtrl.KanaValid = false;
                }
            }
            MyKeyCtrl.SetValidRange(validChars);
            MyKeyCtrl.SetUnValidRange(unValidChars);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // KanaItem
            // 
            this.Size = new System.Drawing.Size(147, 32);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
