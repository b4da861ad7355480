namespace Melvolin.DataInput.Client
{
    partial class NumInputView
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary> 使用中のリソースをすべてクリーンアップします。</summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード
        private void InitializeComponent()
        {
            this.NumItem = new NumberItem();
            this.SuspendLayout();
            //
            // NumItem
            //
            this.NumItem.Font = new System.Drawing.Font("MS Gothic", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.NumItem.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.NumItem.IsEndPage = false;
            this.NumItem.ItemIndex = 0;
            this.NumItem.ItemText = "";
            this.NumItem.ItemType = "NumberItem";
            this.NumItem.Location = new System.Drawing.Point(5, 54);
            this.NumItem.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.NumItem.Name = "NumItem";
            this.NumItem.Required = false;
            this.NumItem.Size = new System.Drawing.Size(600, 34);
            this.NumItem.TabIndex = 0;
            //
            // NumInputView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.Controls.Add(this.NumItem);
            this.ReadOnly = false;
            this.Margin = new System.Windows.Forms.Padding(11, 8, 11, 8);
            this.Name = "NumInputView";
            this.Size = new System.Drawing.Size(680, 140);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
