/*
 * Input view built from a text layout. CreateView splits the layout into blocks that each start
 * with a "$" code, and CreateItem turns each block into a form item or, for "$A", sets the view's
 * size. Getting Text joins all items' values into one string through ItemsStrUtil; setting it
 * splits a string and hands the whole list to every item in order, growing the view to fit. Items
 * paint themselves in OnPaint and take background marks from SetMark and ClearMark, where the
 * first item that accepts the key and row ends the search.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Melvolin.DataInput.Client.FmtView;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    public class LPItemInputView : InputViewBase
    {
        /// <summary>
        /// Items in layout order; Text, painting and marking all walk this list, so its order
        /// decides where each item's values sit in the combined string.
        /// </summary>
        private List<FormItemBase> m_Items = new List<FormItemBase>();

        public LPItemInputView()
        {
            InitializeComponent();
        }
        private void LPItemInputView_Load(object sender, EventArgs e)
        {

        }
        public override string Text
        {
            get
            {
                // Each item appends its own values to the shared list, so the position of a value
                // depends on the items before it.
                List<string> strs = new List<string>();
                foreach (var item in m_Items)
                {
                    item.GetText(strs);
                }
                return ItemsStrUtil.combStrs(strs);
            }
            set
            {
                this.m_ItemSelPos.Clear();
                try
                {
                    List<string> strs = ItemsStrUtil.divStr(value);
                    bool forceController = false;
                    // When the incoming string holds more values than there are item views, the
                    // view is removed from the controller while items take their text and added
                    // back once all items are filled.
                    if (My.MainForm != null && strs.Count > this.mItemViews.Count)
                    {
                        My.MainForm.Controller.RemoveObserver(this);
                        forceController = true;
                    }
                    int maxheight = 0;
                    foreach (var item in m_Items)
                    {
                        item.SetText(strs);
                        if (maxheight < item.Height + item.Y)
                        {
                            maxheight = item.Height + item.Y;
                        }
                    }
                    // Example: if the lowest item ends at 480 and the view is 450 high, the view
                    // grows to 490; it never shrinks here.
                    if (maxheight + 10 > this.Height)
                        this.Height = maxheight + 10;
                    if (forceController)
                    {
                        My.MainForm.Controller.AddObserver(this);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            foreach (var item in m_Items)
                item.Paint(e.Graphics);
            // Items are drawn before the base painting runs.
            base.OnPaint(e);
        }

        public void SetMark(string itemKey, int rowid)
        {
            foreach (var item in m_Items)
            {
                // SetBackColor returns true for the item that owns the key and row, which stops
                // the search there.
                if (item.SetBackColor(itemKey, rowid, Color.MistyRose))
                    return;
            }
        }

        public void ClearMark(string itemKey, int rowid)
        {
            foreach (var item in m_Items)
            {
                if (item.SetBackColor(itemKey, rowid, Color.White))
                    return;
            }
        }

        /// <summary>
        /// A line break ends a block only when the next character is "$"; other line breaks stay
        /// inside the block, and "\r" is dropped. Example: "$L..\n$T..\nrow\n$S.." gives three
        /// blocks, with "row" kept in the "$T" block. A line break in the last two characters also
        /// ends the block.
        /// </summary>
        public override bool CreateView(string layout)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < layout.Length; i++)
            {
                char c = layout[i];
                if (c == '\n')
                {
                    if (i < layout.Length - 2 && layout[i + 1] != '$')
                    {
                        sb.Append(c);
                        continue;
                    }
                    if (CreateItem(sb.ToString()))
                    {
                        // Clearing the builder starts the next block at the "$" that follows.
                        sb.Length = 0;
                        continue;
                    }
                    else
                    {
                        MessageBox.Show("创建窗体项目失败！！",
                            "错误信息",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return false;
                    }
                }
                else if (c == '\r')
                {
                    continue;
                }
                sb.Append(c);
            }

            // The text after the last block break still has to become an item.
            if (CreateItem(sb.ToString()))
            {
                // With a main form present, the form is switched to "BYIMG" mode and a red hint
                // label is placed at (200, 0), telling the typist to press F12 when the image is
                // unclear.
                if (My.MainForm != null)
                {
                    My.MainForm.SetELMode("BYIMG");
                    Label msgLable = new Label();
                    msgLable.Font = new Font("宋体", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
                    msgLable.Text = "图片不清晰或无法判断时按F12免责";
                    msgLable.AutoSize = true;
                    msgLable.ForeColor = Color.Red;
                    msgLable.Height = 20;
                    msgLable.Location = new Point(200, 0);
                    this.Controls.Add(msgLable);
                }
                return true;
            }
            else
            {
                MessageBox.Show("创建窗体项目失败！",
                    "错误信息",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Example: items ending at 100 and then 103 leave Height at 105, because each comparison
        /// is made against the stored value, which already includes the 5-pixel margin.
        /// </summary>
        public void FitHeight()
        {
            int maxY = 0;
            foreach (FormItemBase item in m_Items)
            {
                if (item.Y + item.Height > maxY)
                {
                    maxY = item.Y + item.Height + 5;
                }
            }
            Height = maxY;
        }

        private bool CreateItem(string layout)
        {
            // Blocks shorter than two characters, such as the empty text before a leading line
            // break, are skipped and count as success.
            if (layout.Length < 2)
            {
                return true;
            }

            FormItemBase item;
            if (layout.StartsWith("$L"))
                item = new LabelItem(this);
            else if (layout.StartsWith("$T"))
                item = new TableItem(this);
            else if (layout.StartsWith("$G"))
                item = new GroupItem(this);
            else if (layout.StartsWith("$S"))
                item = new SingleItem(this);
            else if (layout.StartsWith("$I"))
                item = new ListItem(this);
            else if (layout.StartsWith("$H"))
                item = new HelpItem(this);
            else if (layout.StartsWith("$A"))
            {
                // Example: "$A800,600" sets Width 800 and Height 600 plus FormItemBase.START_Y; no
                // item is created.
                var size = layout.Split(new char[] { ',' });
                Width = Convert.ToInt32(size[0].Substring(2));
                Height = Convert.ToInt32(size[1]) + FormItemBase.START_Y;
                return true;
            }
            else
                return false;
            if (!item.LoadLayout(layout))
                return false;

            item.MyInputView = this;
            AddItem(item);
            this.Invalidate();
            // This loop reruns over all item views for each new item; views tagged "SUB_DES" get
            // dictionary index 88.
            foreach (AbstractItemView itemView in mItemViews)
            {
                string tag = itemView.Tag.ToString();
                if (tag == "SUB_DES")
                {
                    itemView.MyKeyCtrl.DicIdx = 88;
                }
            }
            return true;
        }

        public void AddItem(FormItemBase item)
        {
            m_Items.Add(item);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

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
            // LPItemInputView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LPItemInputView";
            this.Load += new System.EventHandler(this.LPItemInputView_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
