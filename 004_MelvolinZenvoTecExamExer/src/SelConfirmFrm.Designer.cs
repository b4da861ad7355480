namespace Melvolin.ZenvoTec.ExamExer
{
    partial class SelConfirmFrm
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
            System.Windows.Forms.ListView lvType;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelConfirmFrm));
            lvType = new System.Windows.Forms.ListView();
            this.COL_PRJ = new System.Windows.Forms.ColumnHeader();
            this.COL_BAT = new System.Windows.Forms.ColumnHeader();
            this.COL_CNT = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.btnDo = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.bgwSelfChk = new System.ComponentModel.BackgroundWorker();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lvType
            // 
            lvType.AccessibleDescription = null;
            lvType.AccessibleName = null;
            resources.ApplyResources(lvType, "lvType");
            lvType.BackgroundImage = null;
            lvType.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.COL_PRJ,
            this.COL_BAT,
            this.COL_CNT});
            lvType.Font = null;
            lvType.FullRowSelect = true;
            lvType.GridLines = true;
            lvType.MultiSelect = false;
            lvType.Name = "lvType";
            lvType.UseCompatibleStateImageBehavior = false;
            lvType.View = System.Windows.Forms.View.Details;
            // 
            // COL_PRJ
            // 
            resources.ApplyResources(this.COL_PRJ, "COL_PRJ");
            // 
            // COL_BAT
            // 
            resources.ApplyResources(this.COL_BAT, "COL_BAT");
            // 
            // COL_CNT
            // 
            resources.ApplyResources(this.COL_CNT, "COL_CNT");
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // btnDo
            // 
            this.btnDo.AccessibleDescription = null;
            this.btnDo.AccessibleName = null;
            resources.ApplyResources(this.btnDo, "btnDo");
            this.btnDo.BackgroundImage = null;
            this.btnDo.Font = null;
            this.btnDo.Name = "btnDo";
            this.btnDo.UseVisualStyleBackColor = true;
            this.btnDo.Click += new System.EventHandler(this.btnDo_Click);
            // 
            // btnClose
            // 
            this.btnClose.AccessibleDescription = null;
            this.btnClose.AccessibleName = null;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackgroundImage = null;
            this.btnClose.Font = null;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // bgwSelfChk
            // 
            this.bgwSelfChk.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwSelfChk_DoWork);
            this.bgwSelfChk.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwSelfChk_RunWorkerCompleted);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // SelConfirmFrm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(238)))), ((int)(((byte)(251)))));
            this.BackgroundImage = null;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnDo);
            this.Controls.Add(lvType);
            this.Controls.Add(this.label1);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelConfirmFrm";
            this.Load += new System.EventHandler(this.SelConfirmFrm_Load);
            this.Shown += new System.EventHandler(this.SelConfirmFrm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ColumnHeader COL_PRJ;
        private System.Windows.Forms.ColumnHeader COL_BAT;
        private System.Windows.Forms.ColumnHeader COL_CNT;
        private System.Windows.Forms.Button btnDo;
        private System.Windows.Forms.Button btnClose;
        private System.ComponentModel.BackgroundWorker bgwSelfChk;
        private System.Windows.Forms.Label label2;
    }
}
