/*
 * Hosts one read-only ExcelItem and exposes its stored text as this view's Text, so reading and
 * writing the view's value goes through the item. Properties are forwarded to the item before the
 * base view sees them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace Melvolin.DataInput.Client
{
    public class ExcelInputView : InputViewBase
    {
        private ExcelItem exItem;

        public ExcelInputView()
        {
            exItem = new ExcelItem();
            exItem.ReadOnly = true;
            this.Controls.Add(exItem);
        }




        public override string Text
        {
            get
            {
                return exItem.ItemText;
            }
            set
            {
                try
                {
                    // A null or empty value clears ItemText on every entry in ItemViews instead of
                    // assigning to exItem directly.
                    if (string.IsNullOrEmpty(value))
                    {
                        foreach (IItemView item in ItemViews)
                        {
                            item.ItemText = "";
                        }
                    }
                    else
                    {
                        exItem.ItemText = value;
                    }
                }
                catch (System.Exception ex)
                {

                    MessageBox.Show(ex.Message);
                }
            }
        }


        public override void SetProperties(Dictionary<string, string> properties)
        {
            exItem.SetProperties(properties);
            base.SetProperties(properties);
        }



    }
}
