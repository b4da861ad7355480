/*
 * Prepares a page for QC correction. It reads the current image's comma-separated QCM field, which
 * holds one entry per item view. It enables the item views marked "C" or "B", disables the rest,
 * and focuses the first enabled one. The finally block deactivates the tool, so each activation is
 * a single pass.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Data.OleDb;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    class CQCShowTool : AbstractTool
    {
        public CQCShowTool(string name) : base(name) { }

        protected override void OnActivateTool()
        {
            try
            {
                CollectionBase<ImageInfo> iis = Controller.Model.ImageInfos;
                List<int> cCol = new List<int>();
                // Example: a QCM of "A,C,B" enables item views 1 and 2 and disables item view 0.
                string[] qcms = iis[Controller.Model.CurrentDataIndex]["QCM"].Split(',');
                for (int i = 0; i < qcms.Length; i++)
                {
                    if (qcms[i].Equals("C") || qcms[i].Equals("B"))
                    {
                        (My.CurrentInputView.ItemViews[i] as TextBox).Enabled = true;
                        cCol.Add(i);
                    }
                    else
                    {
                        (My.CurrentInputView.ItemViews[i] as TextBox).Enabled = false;
                    }
                }

                // Focus goes to the lowest-index enabled item. If no item is enabled, the focus
                // stays where it was.
                for (int i = 0; i < My.CurrentInputView.ItemViews.Count; i++)
                {
                    if ((My.CurrentInputView.ItemViews[i] as Control).Enabled)
                    {
                        My.CurrentInputView.ItemViews[i].GetFocus();
                        break;
                    }
                }
            }
            finally
            {
                DeactivateTool();
            }
        }       
    }
}
