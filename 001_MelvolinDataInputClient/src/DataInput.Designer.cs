namespace Melvolin.DataInput.Client
{
    partial class DataInput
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
            this.components = new System.ComponentModel.Container();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.picImage = new Melvolin.DataInput.Client.ShowImgs();
            this.pnlInput = new System.Windows.Forms.Panel();
            this.pnlHelp = new System.Windows.Forms.Panel();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.lblNote = new System.Windows.Forms.Label();
            this.lblMark = new System.Windows.Forms.Label();
            this.llAlert = new System.Windows.Forms.LinkLabel();
            this.tmrKey = new System.Windows.Forms.Timer(this.components);
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.pnlStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.Location = new System.Drawing.Point(0, 0);
            this.scMain.Name = "scMain";
            this.scMain.Panel1.Controls.Add(this.picImage);
            this.scMain.Panel2.Controls.Add(this.pnlInput);
            this.scMain.Panel2.Controls.Add(this.pnlHelp);
            this.scMain.Panel2.Controls.Add(this.pnlStatus);
            this.scMain.Size = new System.Drawing.Size(1016, 706);
            this.scMain.SplitterDistance = 500;
            this.scMain.TabIndex = 0;
            // 
            // picImage
            // 
            this.picImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picImage.Location = new System.Drawing.Point(0, 0);
            this.picImage.Name = "picImage";
            this.picImage.Size = new System.Drawing.Size(500, 706);
            this.picImage.TabIndex = 0;
            this.picImage.TabStop = false;
            // 
            // pnlInput
            // 
            this.pnlInput.AutoScroll = true;
            this.pnlInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInput.Location = new System.Drawing.Point(0, 0);
            this.pnlInput.Name = "pnlInput";
            this.pnlInput.Size = new System.Drawing.Size(512, 393);
            this.pnlInput.TabIndex = 0;
            // 
            // pnlHelp
            // 
            this.pnlHelp.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlHelp.Location = new System.Drawing.Point(0, 393);
            this.pnlHelp.Name = "pnlHelp";
            this.pnlHelp.Size = new System.Drawing.Size(512, 285);
            this.pnlHelp.TabIndex = 1;
            // 
            // pnlStatus
            // 
            this.pnlStatus.Controls.Add(this.lblNote);
            this.pnlStatus.Controls.Add(this.lblMark);
            this.pnlStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlStatus.Location = new System.Drawing.Point(0, 678);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Size = new System.Drawing.Size(512, 28);
            this.pnlStatus.TabIndex = 2;
            // 
            // lblNote
            // 
            this.lblNote.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNote.ForeColor = System.Drawing.Color.Blue;
            this.lblNote.Name = "lblNote";
            this.lblNote.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMark
            // 
            this.lblMark.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblMark.ForeColor = System.Drawing.Color.Red;
            this.lblMark.Name = "lblMark";
            this.lblMark.Size = new System.Drawing.Size(40, 28);
            this.lblMark.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // llAlert
            // 
            this.llAlert.AutoSize = true;
            this.llAlert.Font = new System.Drawing.Font("SimSun", 15F, System.Drawing.FontStyle.Bold);
            this.llAlert.ForeColor = System.Drawing.Color.Red;
            this.llAlert.Location = new System.Drawing.Point(3, 3);
            this.llAlert.Name = "llAlert";
            this.llAlert.Visible = false;
            this.llAlert.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llAlert_LinkClicked);
            // 
            // tmrKey
            // 
            this.tmrKey.Interval = 1000;
            this.tmrKey.Tick += new System.EventHandler(this.tmrKey_Tick);
            // 
            // DataInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1016, 706);
            this.Controls.Add(this.scMain);
            this.Name = "DataInput";
            this.Text = Constants.Title;
            this.Load += new System.EventHandler(this.DataInput_Load);
            this.Shown += new System.EventHandler(this.DataInput_Shown);
            this.EnabledChanged += new System.EventHandler(this.DataInput_EnabledChanged);
            this.KeyPreview = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DataInput_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DataInput_KeyPress);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DataInput_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataInput_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DataInput_FormClosed);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.ResumeLayout(false);
            this.pnlStatus.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer scMain;
        public ShowImgs picImage;
        private System.Windows.Forms.Panel pnlInput;
        private System.Windows.Forms.Panel pnlHelp;
        private System.Windows.Forms.Panel pnlStatus;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.Label lblMark;
        public System.Windows.Forms.LinkLabel llAlert;
        private System.Windows.Forms.Timer tmrKey;
    }
}
