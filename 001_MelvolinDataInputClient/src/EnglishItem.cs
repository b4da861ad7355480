/*
 * An entry control that restricts typing to a configurable character set. SetProperties applies
 * the shared settings, then reads ValidChars, UVChars and FreeInput from the dictionary. It passes
 * the resulting allowed and disallowed ranges to the key controller m_KeyCtrl. The item type name
 * defaults to "EnglishItem" and can be overwritten through ItemType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    public class EnglishItem : AbstractItemView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The backing value for ItemType. It starts as "EnglishItem" and can be replaced by the
        /// setter.
        /// </summary>
        private string itemType = "EnglishItem";

        public EnglishItem()
        {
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

        /// <summary>
        /// 设置录入项的属性
        /// </summary>
        /// <param name="properties">属性集</param>
        public override void SetProperties(Dictionary<string, string> properties)
        {
            SetCommonProps(properties);
            //仅限定输入公共字符
            string ValidRange = "[NEP]";//default parameter
            string UnValidRange = "";

            // With a null dictionary, IsFreeInput is left unchanged, but the default allowed range
            // and an empty disallowed range are still applied below.
            if (properties != null)
            {
                if (properties.ContainsKey("ValidChars"))
                {
                    string ChineseRange = properties["ValidChars"];
                    // An empty ValidChars counts as "not set", so the default range stays in
                    // force.
                    if (ChineseRange != "")
                        ValidRange = properties["ValidChars"];
                }
                if (properties.ContainsKey("UVChars"))
                {
                    // Unlike ValidChars, an empty UVChars is taken as is and clears the disallowed
                    // range.
                    UnValidRange = properties["UVChars"];
                }
                if (properties.ContainsKey("FreeInput"))
                {
                    // Convert.ToBoolean accepts only "True" or "False", ignoring case and
                    // surrounding spaces. Any other text throws FormatException.
                    m_KeyCtrl.IsFreeInput = Convert.ToBoolean(properties["FreeInput"]);
                }
                else
                {
                    // A missing FreeInput key turns free input off explicitly, rather than keeping
                    // an earlier setting.
                    m_KeyCtrl.IsFreeInput = false;
                }
            }

            // Both ranges are set on every call, so any values from a previous call are replaced.
            m_KeyCtrl.SetValidRange(ValidRange);
            m_KeyCtrl.SetUnValidRange(UnValidRange);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The base class disposes the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // EnglishItem
            // 
            this.Name = "EnglishItem";
            this.Size = new System.Drawing.Size(147, 32);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
