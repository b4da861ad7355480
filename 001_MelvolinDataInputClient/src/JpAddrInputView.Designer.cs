namespace Melvolin.DataInput.Client
{
    partial class JpAddrInputView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblZip = new System.Windows.Forms.Label();
            this.lblAddr = new System.Windows.Forms.Label();
            this.eZip = new EnglishItem();
            this.kjAddr4 = new KanjiItem();
            this.kjAddr3 = new KanjiItem();
            this.kjAddr2 = new KanjiItem();
            this.kjAddr1 = new KanjiItem();
            this.cbPrompt = new System.Windows.Forms.CheckBox();
            this.lblMsg = new System.Windows.Forms.Label();
            this.cbDDFXMask = new System.Windows.Forms.CheckBox();
            this.lblChars = new System.Windows.Forms.Label();
            this.lblEndPrompt = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblZip
            // 
            this.lblZip.Font = new System.Drawing.Font("MS Mincho", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblZip.Location = new System.Drawing.Point(8, 55);
            this.lblZip.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblZip.Name = "lblZip";
            this.lblZip.Size = new System.Drawing.Size(154, 37);
            this.lblZip.TabIndex = 6;
            this.lblZip.Text = "郵便番号";
            // 
            // lblAddr
            // 
            this.lblAddr.AutoSize = true;
            this.lblAddr.Font = new System.Drawing.Font("MS Mincho", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddr.Location = new System.Drawing.Point(8, 98);
            this.lblAddr.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblAddr.Name = "lblAddr";
            this.lblAddr.Size = new System.Drawing.Size(58, 24);
            this.lblAddr.TabIndex = 7;
            this.lblAddr.Text = "地址";
            // 
            // eZip
            // 
            this.eZip.Font = new System.Drawing.Font("MS Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.eZip.IsEndPage = false;
            this.eZip.ItemIndex = 0;
            this.eZip.ItemText = "";
            this.eZip.ItemType = "EnglishItem";
            this.eZip.Location = new System.Drawing.Point(128, 55);
            this.eZip.Margin = new System.Windows.Forms.Padding(5);
            this.eZip.MaxLength = 7;
            this.eZip.Name = "eZip";
            this.eZip.Required = false;
            this.eZip.Size = new System.Drawing.Size(138, 29);
            this.eZip.TabIndex = 1;
            this.eZip.Enter += new System.EventHandler(this.eZip_Enter);
            this.eZip.TextChanged += new System.EventHandler(this.eZip_TextChanged);
            // 
            // kjAddr4
            // 
            this.kjAddr4.Font = new System.Drawing.Font("MS Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.kjAddr4.IsEndPage = false;
            this.kjAddr4.ItemIndex = 4;
            this.kjAddr4.ItemText = "";
            this.kjAddr4.ItemType = "KanjiItem";
            this.kjAddr4.Location = new System.Drawing.Point(12, 250);
            this.kjAddr4.Margin = new System.Windows.Forms.Padding(5);
            this.kjAddr4.MaxLength = 40;
            this.kjAddr4.Name = "kjAddr4";
            this.kjAddr4.Required = false;
            this.kjAddr4.Size = new System.Drawing.Size(600, 27);
            this.kjAddr4.TabIndex = 5;
            // 
            // kjAddr3
            // 
            this.kjAddr3.Font = new System.Drawing.Font("MS Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.kjAddr3.IsEndPage = false;
            this.kjAddr3.ItemIndex = 3;
            this.kjAddr3.ItemText = "";
            this.kjAddr3.ItemType = "KanjiItem";
            this.kjAddr3.Location = new System.Drawing.Point(12, 211);
            this.kjAddr3.Margin = new System.Windows.Forms.Padding(5);
            this.kjAddr3.MaxLength = 40;
            this.kjAddr3.Name = "kjAddr3";
            this.kjAddr3.Required = false;
            this.kjAddr3.Size = new System.Drawing.Size(600, 27);
            this.kjAddr3.TabIndex = 4;
            // 
            // kjAddr2
            // 
            this.kjAddr2.Font = new System.Drawing.Font("MS Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.kjAddr2.IsEndPage = false;
            this.kjAddr2.ItemIndex = 2;
            this.kjAddr2.ItemText = "";
            this.kjAddr2.ItemType = "KanjiItem";
            this.kjAddr2.Location = new System.Drawing.Point(12, 173);
            this.kjAddr2.Margin = new System.Windows.Forms.Padding(5);
            this.kjAddr2.MaxLength = 40;
            this.kjAddr2.Name = "kjAddr2";
            this.kjAddr2.Required = false;
            this.kjAddr2.Size = new System.Drawing.Size(600, 27);
            this.kjAddr2.TabIndex = 3;
            // 
            // kjAddr1
            // 
            this.kjAddr1.Font = new System.Drawing.Font("MS Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.kjAddr1.IsEndPage = false;
            this.kjAddr1.ItemIndex = 1;
            this.kjAddr1.ItemText = "";
            this.kjAddr1.ItemType = "KanjiItem";
            this.kjAddr1.Location = new System.Drawing.Point(12, 136);
            this.kjAddr1.Margin = new System.Windows.Forms.Padding(5);
            this.kjAddr1.MaxLength = 40;
            this.kjAddr1.Name = "kjAddr1";
            this.kjAddr1.Required = false;
            this.kjAddr1.Size = new System.Drawing.Size(600, 27);
            this.kjAddr1.TabIndex = 2;
            this.kjAddr1.Enter += new System.EventHandler(this.kjAddr1_Enter);
            this.kjAddr1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.kjAddr1_KeyUp);
            this.kjAddr1.TextChanged += new System.EventHandler(this.kjAddr1_TextChanged);
            // 
            // cbPrompt
            // 
            this.cbPrompt.AutoSize = true;
            this.cbPrompt.Checked = true;
            this.cbPrompt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbPrompt.Location = new System.Drawing.Point(631, 53);
            this.cbPrompt.Margin = new System.Windows.Forms.Padding(5);
            this.cbPrompt.Name = "cbPrompt";
            this.cbPrompt.Size = new System.Drawing.Size(124, 24);
            this.cbPrompt.TabIndex = 8;
            this.cbPrompt.TabStop = false;
            this.cbPrompt.Text = "启动自动提示";
            this.cbPrompt.UseVisualStyleBackColor = true;
            // 
            // lblMsg
            // 
            this.lblMsg.AutoSize = true;
            this.lblMsg.Font = new System.Drawing.Font("黑体", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMsg.ForeColor = System.Drawing.Color.Blue;
            this.lblMsg.Location = new System.Drawing.Point(175, 105);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(569, 20);
            this.lblMsg.TabIndex = 9;
            this.lblMsg.Text = "温馨提示：生成内容和图片内容不一致时，请按规则进行修改！";
            // 
            // cbDDFXMask
            // 
            this.cbDDFXMask.AutoSize = true;
            this.cbDDFXMask.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbDDFXMask.Location = new System.Drawing.Point(478, 53);
            this.cbDDFXMask.Margin = new System.Windows.Forms.Padding(5);
            this.cbDDFXMask.Name = "cbDDFXMask";
            this.cbDDFXMask.Size = new System.Drawing.Size(140, 24);
            this.cbDDFXMask.TabIndex = 10;
            this.cbDDFXMask.TabStop = false;
            this.cbDDFXMask.Text = "不生成都道府县";
            this.cbDDFXMask.UseVisualStyleBackColor = true;
            // 
            // lblChars
            // 
            this.lblChars.AutoSize = true;
            this.lblChars.Font = new System.Drawing.Font("MS Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblChars.Location = new System.Drawing.Point(634, 82);
            this.lblChars.Name = "lblChars";
            this.lblChars.Size = new System.Drawing.Size(88, 16);
            this.lblChars.TabIndex = 11;
            this.lblChars.Text = "有效字符数";
            this.lblChars.Visible = false;
            // 
            // lblEndPrompt
            // 
            this.lblEndPrompt.AutoSize = true;
            this.lblEndPrompt.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblEndPrompt.Font = new System.Drawing.Font("黑体", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblEndPrompt.ForeColor = System.Drawing.Color.Red;
            this.lblEndPrompt.Location = new System.Drawing.Point(287, 52);
            this.lblEndPrompt.Name = "lblEndPrompt";
            this.lblEndPrompt.Size = new System.Drawing.Size(33, 35);
            this.lblEndPrompt.TabIndex = 12;
            this.lblEndPrompt.Text = " ";
            // 
            // JpAddrInputView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblEndPrompt);
            this.Controls.Add(this.lblChars);
            this.Controls.Add(this.cbDDFXMask);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.cbPrompt);
            this.Controls.Add(this.eZip);
            this.Controls.Add(this.kjAddr1);
            this.Controls.Add(this.kjAddr2);
            this.Controls.Add(this.kjAddr3);
            this.Controls.Add(this.kjAddr4);
            this.Controls.Add(this.lblAddr);
            this.Controls.Add(this.lblZip);
            this.Font = new System.Drawing.Font("MS Gothic", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.Margin = new System.Windows.Forms.Padding(10, 8, 10, 8);
            this.Name = "JpAddrInputView";
            this.ReadOnly = false;
            this.Size = new System.Drawing.Size(921, 307);
            this.Load += new System.EventHandler(this.JpAddrInputView_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblAddr;
        private System.Windows.Forms.Label lblZip;
        private KanjiItem kjAddr4;
        private KanjiItem kjAddr3;
        private KanjiItem kjAddr2;
        private KanjiItem kjAddr1;
        private EnglishItem eZip;
        private System.Windows.Forms.CheckBox cbPrompt;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.CheckBox cbDDFXMask;
        private System.Windows.Forms.Label lblChars;
        private System.Windows.Forms.Label lblEndPrompt;
    }
}
