namespace Melvolin.DataInput.Client
{
    partial class FuncPanel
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FuncPanel));
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbHelp = new System.Windows.Forms.ToolStripButton();
            this.tsbSysHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbPageUp = new System.Windows.Forms.ToolStripButton();
            this.tsbPageDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbRotateImg = new System.Windows.Forms.ToolStripButton();
            this.tsbLRotateImg = new System.Windows.Forms.ToolStripButton();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.tsbCallCS = new System.Windows.Forms.ToolStripButton();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.toolStrip1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 260);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(480, 25);
            this.panel1.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripMargin = new System.Windows.Forms.Padding(4);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbHelp,
            this.tsbSysHelp,
            this.toolStripSeparator1,
            this.tsbPageUp,
            this.tsbPageDown,
            this.toolStripSeparator2,
            this.tsbRotateImg,
            this.tsbLRotateImg,
            this.tsbCallCS});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(480, 25);
            this.toolStrip1.TabIndex = 6;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbHelp
            // 
            this.tsbHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbHelp.Image = ((System.Drawing.Image)(resources.GetObject("tsbHelp.Image")));
            this.tsbHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbHelp.Name = "tsbHelp";
            this.tsbHelp.Size = new System.Drawing.Size(23, 22);
            this.tsbHelp.Text = "录入帮助";
            this.tsbHelp.Click += new System.EventHandler(this.tsbHelp_Click);
            // 
            // tsbSysHelp
            // 
            this.tsbSysHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSysHelp.Image = ((System.Drawing.Image)(resources.GetObject("tsbSysHelp.Image")));
            this.tsbSysHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSysHelp.Name = "tsbSysHelp";
            this.tsbSysHelp.Size = new System.Drawing.Size(23, 22);
            this.tsbSysHelp.Text = "系统帮助";
            this.tsbSysHelp.Click += new System.EventHandler(this.tsbSysHelp_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbPageUp
            // 
            this.tsbPageUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbPageUp.Image = ((System.Drawing.Image)(resources.GetObject("tsbPageUp.Image")));
            this.tsbPageUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPageUp.Name = "tsbPageUp";
            this.tsbPageUp.Size = new System.Drawing.Size(23, 22);
            this.tsbPageUp.Text = "上一件（Shift+PgUp）";
            this.tsbPageUp.Click += new System.EventHandler(this.tsbPageUp_Click);
            // 
            // tsbPageDown
            // 
            this.tsbPageDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbPageDown.Image = ((System.Drawing.Image)(resources.GetObject("tsbPageDown.Image")));
            this.tsbPageDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbPageDown.Name = "tsbPageDown";
            this.tsbPageDown.Size = new System.Drawing.Size(23, 22);
            this.tsbPageDown.Text = "下一件（Shift+PgDn）";
            this.tsbPageDown.Click += new System.EventHandler(this.tsbPageDown_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbRotateImg
            // 
            this.tsbRotateImg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRotateImg.Image = ((System.Drawing.Image)(resources.GetObject("tsbRotateImg.Image")));
            this.tsbRotateImg.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRotateImg.Name = "tsbRotateImg";
            this.tsbRotateImg.Size = new System.Drawing.Size(23, 22);
            this.tsbRotateImg.Text = "右旋转图像";
            this.tsbRotateImg.Click += new System.EventHandler(this.tsbRotateImg_Click);
            // 
            // tsbLRotateImg
            // 
            this.tsbLRotateImg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbLRotateImg.Image = ((System.Drawing.Image)(resources.GetObject("tsbLRotateImg.Image")));
            this.tsbLRotateImg.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLRotateImg.Name = "tsbLRotateImg";
            this.tsbLRotateImg.Size = new System.Drawing.Size(23, 22);
            this.tsbLRotateImg.Text = "左旋转图像";
            this.tsbLRotateImg.Click += new System.EventHandler(this.tsbLRotateImg_Click);
            // 
            // pnlMain
            // 
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(480, 260);
            this.pnlMain.TabIndex = 1;
            // 
            // tsbCallCS
            // 
            this.tsbCallCS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCallCS.Image = ((System.Drawing.Image)(resources.GetObject("tsbCallCS.Image")));
            this.tsbCallCS.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCallCS.Name = "tsbCallCS";
            this.tsbCallCS.Size = new System.Drawing.Size(23, 22);
            this.tsbCallCS.Text = "toolStripButton1";
            this.tsbCallCS.Visible = false;
            this.tsbCallCS.Click += new System.EventHandler(this.tsbCallCS_Click);
            // 
            // FuncPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(243)))), ((int)(((byte)(246)))));
            this.ClientSize = new System.Drawing.Size(480, 285);
            this.ControlBox = false;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FuncPanel";
            this.Load += new System.EventHandler(this.FuncPanel_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbHelp;
        private System.Windows.Forms.ToolStripButton tsbSysHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbPageUp;
        private System.Windows.Forms.ToolStripButton tsbPageDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbRotateImg;
        private System.Windows.Forms.ToolStripButton tsbLRotateImg;
        private System.Windows.Forms.ToolStripButton tsbCallCS;
        private System.Windows.Forms.RichTextBox rtbMsg;
    }
}
