namespace Melvolin.DataInput.Client {
    partial class JpNameInputView {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.kjName1 = new Melvolin.DataInput.Client.KanjiItem();
            this.knName1 = new Melvolin.DataInput.Client.KanaItem();
            this.kjName2 = new Melvolin.DataInput.Client.KanjiItem();
            this.knName2 = new Melvolin.DataInput.Client.KanaItem();
            this.cbPrompt = new System.Windows.Forms.CheckBox();
            this.lblPrompt1 = new System.Windows.Forms.Label();
            this.lblPrompt2 = new System.Windows.Forms.Label();
            this.lblPrompt3 = new System.Windows.Forms.Label();
            this.lblPrompt4 = new System.Windows.Forms.Label();
            this.lblPrompt5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 107);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 22);
            this.label1.TabIndex = 0;
            this.label1.Text = "假名";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 162);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 22);
            this.label2.TabIndex = 1;
            this.label2.Text = "汉字";
            // 
            // kjName1
            // 
            this.kjName1.Font = new System.Drawing.Font("MS Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.kjName1.IsEndPage = false;
            this.kjName1.ItemIndex = 0;
            this.kjName1.ItemText = "";
            this.kjName1.ItemType = "KanjiItem";
            this.kjName1.Location = new System.Drawing.Point(74, 159);
            this.kjName1.MaxLength = 40;
            this.kjName1.Name = "kjName1";
            this.kjName1.Required = false;
            this.kjName1.Size = new System.Drawing.Size(447, 29);
            this.kjName1.TabIndex = 2;
            this.kjName1.TextChanged += new System.EventHandler(this.kjName1_TextChanged);
            // 
            // knName1
            // 
            this.knName1.Font = new System.Drawing.Font("MS Mincho", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.knName1.ImeMode = System.Windows.Forms.ImeMode.HangulFull;
            this.knName1.IsEndPage = false;
            this.knName1.ItemIndex = 1;
            this.knName1.ItemText = "";
            this.knName1.ItemType = "KanaItem";
            this.knName1.Location = new System.Drawing.Point(74, 104);
            this.knName1.MaxLength = 40;
            this.knName1.Name = "knName1";
            this.knName1.Required = false;
            this.knName1.Size = new System.Drawing.Size(447, 29);
            this.knName1.TabIndex = 3;
            // 
            // kjName2
            // 
            this.kjName2.Font = new System.Drawing.Font("MS Gothic", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.kjName2.IsEndPage = false;
            this.kjName2.ItemIndex = 2;
            this.kjName2.ItemText = "";
            this.kjName2.ItemType = "KanjiItem";
            this.kjName2.Location = new System.Drawing.Point(532, 159);
            this.kjName2.MaxLength = 20;
            this.kjName2.Name = "kjName2";
            this.kjName2.Required = false;
            this.kjName2.Size = new System.Drawing.Size(227, 29);
            this.kjName2.TabIndex = 4;
            this.kjName2.TextChanged += new System.EventHandler(this.kjName2_TextChanged);
            // 
            // knName2
            // 
            this.knName2.Font = new System.Drawing.Font("MS Mincho", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.knName2.ImeMode = System.Windows.Forms.ImeMode.HangulFull;
            this.knName2.IsEndPage = true;
            this.knName2.ItemIndex = 3;
            this.knName2.ItemText = "";
            this.knName2.ItemType = "KanaItem";
            this.knName2.Location = new System.Drawing.Point(532, 104);
            this.knName2.MaxLength = 20;
            this.knName2.Name = "knName2";
            this.knName2.Required = false;
            this.knName2.Size = new System.Drawing.Size(227, 29);
            this.knName2.TabIndex = 5;
            // 
            // cbPrompt
            // 
            this.cbPrompt.AutoSize = true;
            this.cbPrompt.Checked = true;
            this.cbPrompt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbPrompt.Location = new System.Drawing.Point(633, 46);
            this.cbPrompt.Margin = new System.Windows.Forms.Padding(5);
            this.cbPrompt.Name = "cbPrompt";
            this.cbPrompt.Size = new System.Drawing.Size(124, 24);
            this.cbPrompt.TabIndex = 9;
            this.cbPrompt.TabStop = false;
            this.cbPrompt.Text = "启动自动提示";
            this.cbPrompt.UseVisualStyleBackColor = true;
            // 
            // lblPrompt1
            // 
            this.lblPrompt1.AutoSize = true;
            this.lblPrompt1.Location = new System.Drawing.Point(15, 202);
            this.lblPrompt1.Name = "lblPrompt1";
            this.lblPrompt1.Size = new System.Drawing.Size(54, 22);
            this.lblPrompt1.TabIndex = 10;
            this.lblPrompt1.Text = "提示";
            // 
            // lblPrompt2
            // 
            this.lblPrompt2.AutoSize = true;
            this.lblPrompt2.Location = new System.Drawing.Point(15, 237);
            this.lblPrompt2.Name = "lblPrompt2";
            this.lblPrompt2.Size = new System.Drawing.Size(76, 22);
            this.lblPrompt2.TabIndex = 11;
            this.lblPrompt2.Text = "label3";
            // 
            // lblPrompt3
            // 
            this.lblPrompt3.AutoSize = true;
            this.lblPrompt3.Location = new System.Drawing.Point(15, 274);
            this.lblPrompt3.Name = "lblPrompt3";
            this.lblPrompt3.Size = new System.Drawing.Size(76, 22);
            this.lblPrompt3.TabIndex = 12;
            this.lblPrompt3.Text = "label4";
            // 
            // lblPrompt4
            // 
            this.lblPrompt4.AutoSize = true;
            this.lblPrompt4.Location = new System.Drawing.Point(15, 312);
            this.lblPrompt4.Name = "lblPrompt4";
            this.lblPrompt4.Size = new System.Drawing.Size(76, 22);
            this.lblPrompt4.TabIndex = 13;
            this.lblPrompt4.Text = "label5";
            // 
            // lblPrompt5
            // 
            this.lblPrompt5.AutoSize = true;
            this.lblPrompt5.Location = new System.Drawing.Point(15, 347);
            this.lblPrompt5.Name = "lblPrompt5";
            this.lblPrompt5.Size = new System.Drawing.Size(76, 22);
            this.lblPrompt5.TabIndex = 14;
            this.lblPrompt5.Text = "label5";
            // 
            // JpNameInputView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblPrompt5);
            this.Controls.Add(this.lblPrompt4);
            this.Controls.Add(this.lblPrompt3);
            this.Controls.Add(this.lblPrompt2);
            this.Controls.Add(this.lblPrompt1);
            this.Controls.Add(this.cbPrompt);
            this.Controls.Add(this.kjName1);
            this.Controls.Add(this.knName1);
            this.Controls.Add(this.kjName2);
            this.Controls.Add(this.knName2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "JpNameInputView";
            this.ReadOnly = false;
            this.Size = new System.Drawing.Size(816, 383);
            this.Load += new System.EventHandler(this.JpNameInputView_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private KanjiItem kjName1;
        private KanaItem knName1;
        private KanjiItem kjName2;
        private KanaItem knName2;
        private System.Windows.Forms.CheckBox cbPrompt;
        private System.Windows.Forms.Label lblPrompt1;
        private System.Windows.Forms.Label lblPrompt2;
        private System.Windows.Forms.Label lblPrompt3;
        private System.Windows.Forms.Label lblPrompt4;
        private System.Windows.Forms.Label lblPrompt5;
    }
}
