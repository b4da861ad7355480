namespace Melvolin.DataInput.Client
{
    partial class PauseForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PauseForm));
            this.btnOk = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lblTime = new System.Windows.Forms.Label();
            this.clock1 = new Melvolin.DataInput.Client.Clock();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(329, 153);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 25);
            this.btnOk.TabIndex = 0;
            this.btnOk.TabStop = false;
            this.btnOk.Text = "开始";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Visible = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lblTime
            // 
            this.lblTime.ForeColor = System.Drawing.Color.Firebrick;
            this.lblTime.Location = new System.Drawing.Point(172, 10);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(232, 96);
            this.lblTime.TabIndex = 1;
            this.lblTime.Text = "label1";
            // 
            // clock1
            // 
            this.clock1.BackColor = System.Drawing.Color.Transparent;
            this.clock1.BackColorLower = System.Drawing.Color.FromArgb(((int)(((byte)(87)))), ((int)(((byte)(142)))), ((int)(((byte)(194)))));
            this.clock1.BackColorUpper = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(110)))), ((int)(((byte)(166)))));
            this.clock1.FirstShadeColor = System.Drawing.Color.White;
            this.clock1.FontColor = System.Drawing.Color.White;
            this.clock1.FontSize = 13;
            this.clock1.Location = new System.Drawing.Point(0, 0);
            this.clock1.Name = "clock1";
            this.clock1.NeedleColor_Center = System.Drawing.Color.White;
            this.clock1.NeedleColor_Minute = System.Drawing.Color.White;
            this.clock1.NeedleColorCenter_Hour = System.Drawing.Color.White;
            this.clock1.NeedleColorCenter_Second = System.Drawing.Color.Moccasin;
            this.clock1.NeedleLength_Hour = 25F;
            this.clock1.NeedleLength_Minute = 35F;
            this.clock1.NeedleLength_Second = 47F;
            this.clock1.NeedleWidth_Hour = 3F;
            this.clock1.NeedleWidth_Minute = 2.5F;
            this.clock1.NeedleWidth_Second = 2F;
            this.clock1.NumberOfSlashes = 12;
            this.clock1.NumberPadding = 20;
            this.clock1.ShadeTransparency = 100;
            this.clock1.Size = new System.Drawing.Size(150, 163);
            this.clock1.SlashColor = System.Drawing.Color.White;
            this.clock1.SlashLength = 6;
            this.clock1.SlashWidth = 1F;
            this.clock1.TabIndex = 2;
            this.clock1.Value_Hour = 352;
            this.clock1.Value_Minute = 190;
            this.clock1.Value_Second = 115;
            // 
            // PauseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(243)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(437, 190);
            this.ControlBox = false;
            this.Controls.Add(this.clock1);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "PauseForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "暂停";
            this.Load += new System.EventHandler(this.PauseForm_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.PauseForm_KeyUp);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label lblTime;
        private Clock clock1;
    }
}
