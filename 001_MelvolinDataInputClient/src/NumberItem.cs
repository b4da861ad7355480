/*
 * A numeric input item view that builds accepted and rejected character ranges from a property
 * dictionary and hands them to the key controller m_KeyCtrl. SetProperties applies the shared
 * properties first, then sets both ranges, and Dispose releases the designer container.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data.OleDb;
using System.Xml.XPath;
using System.ComponentModel;

namespace Melvolin.DataInput.Client
{
    public class NumberItem : AbstractItemView
    {
        private IContainer components;
        /// <summary>
        /// ItemType returns this field, which starts as "NumberItem" but can be overwritten through
        /// the setter.
        /// </summary>
        private string itemType = "NumberItem";
        public NumberItem()
        {
        }
        public override string ItemType
        {
            get { return this.itemType; }
            set { this.itemType = value; }
        }
        public override void SetProperties(Dictionary<string, string> properties)
        {
            SetCommonProps(properties);
            // The range always begins with "[N]", even when properties is null.
            string validNChars = "[N]";
            // Stays empty when properties is null or has no UVChars, so the rejected range is then
            // set to an empty string.
            string unValidNChars = "";
            if (properties != null) {
                if (properties.ContainsKey("ValidChars")) {
                    validNChars += properties["ValidChars"];
                }
                if (properties.ContainsKey("UVChars")) {
                    unValidNChars = properties["UVChars"];
                }
                if (properties.ContainsKey("AddChars")) {
                    string addChars = properties["AddChars"];
                    // Example: ValidChars "[.]" with AddChars "-" yields "[N][.][-]". ValidChars
                    // is appended raw, while AddChars is wrapped unless it already starts with
                    // "[".
                    if (addChars.StartsWith("[")) {
                        validNChars += addChars;
                    } else {
                        validNChars += "[" + properties["AddChars"] + "]";
                    }
                }
            }
            //设置有效可输入字符
            m_KeyCtrl.SetValidRange(validNChars);
            //设置无效字符
            m_KeyCtrl.SetUnValidRange(unValidNChars);
        }
        #region needed code
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // The base class is disposed whether or not disposing is true.
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // AbstractItemView
            //
            this.Size = new System.Drawing.Size(150, 19);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
