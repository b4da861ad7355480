/*
 * Wraps one NumberItem child control in an InputViewBase and passes the view's property dictionary
 * to that child as well as to the base class.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// NumInputView
    /// InputViewBase をベースにした数値入力コントロールです。
    /// </summary>
    partial class NumInputView : InputViewBase
    {
        private NumberItem NumItem;

        public NumInputView() : base()
        {
            // Creates NumItem, so SetProperties can be used only after construction.
            InitializeComponent();
        }

        /// <summary>
        /// XMLに記述されているプロパティを読み込みます
        /// </summary>
        /// <param name="properties">プロパティのディクショナリを指定します</param>
        public override void SetProperties(Dictionary<string, string> properties)
        {
            // The same dictionary goes to the child first, then to the base view.
            NumItem.SetProperties(properties);
            base.SetProperties(properties);
        }
    }
}
