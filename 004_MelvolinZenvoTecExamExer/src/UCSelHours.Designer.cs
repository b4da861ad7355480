namespace Melvolin.ZenvoTec.ExamExer
{
    partial class UCSelHours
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
            this.pnlMain = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.AliceBlue;
            this.pnlMain.Location = new System.Drawing.Point(3, 3);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(531, 460);
            this.pnlMain.TabIndex = 0;
            this.pnlMain.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMain_Paint);
            this.pnlMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseMove);
            this.pnlMain.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseDoubleClick);
            this.pnlMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseDown);
            this.pnlMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseUp);
            // 
            // UCSelHours
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.pnlMain);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MinimumSize = new System.Drawing.Size(100, 93);
            this.Name = "UCSelHours";
            this.Size = new System.Drawing.Size(570, 466);
            this.Load += new System.EventHandler(this.UCSelHours_Load);
            this.Resize += new System.EventHandler(this.UCSelHours_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlMain;

        public static int RowHeadWidth = 30;
        public static int DayAreaHeight = 15;
        public static int RowHeight = 22;
        public static int RowCnt = 24;
        public static System.Drawing.Color LineColor = System.Drawing.Color.FromArgb(114, 117, 121);
        public static System.Drawing.Color TitleLeftColor = System.Drawing.Color.FromArgb(230, 230, 230);
        public static System.Drawing.Color TitleTopColor = System.Drawing.Color.FromArgb(187, 202, 234);
        public static System.Drawing.Color AreaColor = System.Drawing.Color.FromArgb(62, 185, 242);
        public static System.Drawing.Color AreaSelColor = System.Drawing.Color.Brown;
        public static System.Drawing.Font CtrlFont = new System.Drawing.Font("宋体", 7f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        public static int FirstRowInfo = 6;
        public static int ScaleCount = 2;
        public static int ScaleWidth = 5;
    }
}
