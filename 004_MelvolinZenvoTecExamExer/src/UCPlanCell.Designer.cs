namespace Melvolin.ZenvoTec.ExamExer
{
    partial class UCPlanCell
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.pbStatus = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // pbStatus
            // 
            this.pbStatus.Image = global::Melvolin.ZenvoTec.ExamExer.Properties.Resources.booking_yes;
            this.pbStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbStatus.Location = new System.Drawing.Point(30, 30);
            this.pbStatus.Name = "pbStatus";
            this.pbStatus.Size = new System.Drawing.Size(32, 32);
            this.pbStatus.TabIndex = 5;
            this.pbStatus.TabStop = false;
            this.pbStatus.MouseLeave += new System.EventHandler(this.pbStatus_MouseLeave);
            this.pbStatus.Click += new System.EventHandler(this.pbStatus_Click);
            this.pbStatus.MouseEnter += new System.EventHandler(this.pbStatus_MouseEnter);
            // 
            // UCPlanCell
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbStatus);
            this.MaximumSize = new System.Drawing.Size(80, 120);
            this.MinimumSize = new System.Drawing.Size(80, 120);
            this.Name = "UCPlanCell";
            this.Size = new System.Drawing.Size(80, 120);
            this.Load += new System.EventHandler(this.UCPlanCell_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UCPlanCell_Paint);
            this.Resize += new System.EventHandler(this.UCPlanCell_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public static int HeadHeight = 14; 
        public static System.Drawing.Font CellNumFont = new System.Drawing.Font("宋体", 14.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        public static System.Drawing.Font CellChrFont = new System.Drawing.Font("Microsoft Sans Serif", 8.05F);
        public static System.Drawing.Color CellTitleColor = System.Drawing.Color.FromArgb(62, 185, 242);
        private System.Windows.Forms.PictureBox pbStatus;
    }
}
