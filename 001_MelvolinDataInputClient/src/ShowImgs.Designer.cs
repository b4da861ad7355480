namespace Melvolin.DataInput.Client
{
	partial class ShowImgs
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
				m_imgs = null;
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowImgs));
			this.scMain = new System.Windows.Forms.SplitContainer();
			this.tvBatch = new System.Windows.Forms.TreeView();
			this.ilImgs = new System.Windows.Forms.ImageList(this.components);
			this.pnlCtrl = new System.Windows.Forms.Panel();
			this.cbShowTree = new System.Windows.Forms.CheckBox();
			this.cbMode = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.pbAnsImg = new System.Windows.Forms.PictureBox();
			this.scMain.Panel1.SuspendLayout();
			this.scMain.Panel2.SuspendLayout();
			this.scMain.SuspendLayout();
			this.pnlCtrl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbAnsImg)).BeginInit();
			this.SuspendLayout();
			// 
			// scMain
			// 
			this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scMain.Location = new System.Drawing.Point(0, 0);
			this.scMain.Name = "scMain";
			// 
			// scMain.Panel1
			// 
			this.scMain.Panel1.Controls.Add(this.tvBatch);
			this.scMain.Panel1.Controls.Add(this.pnlCtrl);
			this.scMain.Panel1Collapsed = true;
			this.scMain.Panel1MinSize = 1;
			// 
			// scMain.Panel2
			// 
			this.scMain.Panel2.Controls.Add(this.pbAnsImg);
			this.scMain.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.scMain_Panel2_Paint);
			this.scMain.Size = new System.Drawing.Size(700, 559);
			this.scMain.SplitterDistance = 200;
			this.scMain.SplitterWidth = 3;
			this.scMain.TabIndex = 0;
			this.scMain.Resize += new System.EventHandler(this.scMain_Resize);
			// 
			// tvBatch
			// 
			this.tvBatch.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvBatch.FullRowSelect = true;
			this.tvBatch.ImageIndex = 0;
			this.tvBatch.ImageList = this.ilImgs;
			this.tvBatch.ItemHeight = 18;
			this.tvBatch.Location = new System.Drawing.Point(0, 0);
			this.tvBatch.Name = "tvBatch";
			this.tvBatch.SelectedImageIndex = 0;
			this.tvBatch.Size = new System.Drawing.Size(200, 9);
			this.tvBatch.TabIndex = 0;
			this.tvBatch.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvBatch_AfterSelect);
			// 
			// ilImgs
			// 
			this.ilImgs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilImgs.ImageStream")));
			this.ilImgs.TransparentColor = System.Drawing.Color.Transparent;
			this.ilImgs.Images.SetKeyName(0, "Folder-Closed.ico");
			this.ilImgs.Images.SetKeyName(1, "folder.ico");
			this.ilImgs.Images.SetKeyName(2, "closeimg.png");
			this.ilImgs.Images.SetKeyName(3, "openimg.png");
			// 
			// pnlCtrl
			// 
			this.pnlCtrl.Controls.Add(this.cbShowTree);
			this.pnlCtrl.Controls.Add(this.cbMode);
			this.pnlCtrl.Controls.Add(this.label1);
			this.pnlCtrl.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlCtrl.Location = new System.Drawing.Point(0, 9);
			this.pnlCtrl.Name = "pnlCtrl";
			this.pnlCtrl.Size = new System.Drawing.Size(200, 91);
			this.pnlCtrl.TabIndex = 0;
			// 
			// cbShowTree
			// 
			this.cbShowTree.AutoSize = true;
			this.cbShowTree.Location = new System.Drawing.Point(11, 65);
			this.cbShowTree.Name = "cbShowTree";
			this.cbShowTree.Size = new System.Drawing.Size(122, 17);
			this.cbShowTree.TabIndex = 0;
			this.cbShowTree.Text = "显示批次原图信息";
			this.cbShowTree.UseVisualStyleBackColor = true;
			this.cbShowTree.CheckedChanged += new System.EventHandler(this.cbShowTree_CheckedChanged);
			// 
			// cbMode
			// 
			this.cbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMode.FormattingEnabled = true;
			this.cbMode.Items.AddRange(new object[] {
			"切分图模式",
			"全图模式"});
			this.cbMode.Location = new System.Drawing.Point(11, 34);
			this.cbMode.Name = "cbMode";
			this.cbMode.Size = new System.Drawing.Size(179, 21);
			this.cbMode.TabIndex = 0;
			this.cbMode.SelectedIndexChanged += new System.EventHandler(this.cbMode_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(91, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "图形区显示模式";
			// 
			// pbAnsImg
			// 
			this.pbAnsImg.Location = new System.Drawing.Point(1, 1);
			this.pbAnsImg.Name = "pbAnsImg";
			this.pbAnsImg.Size = new System.Drawing.Size(85, 82);
			this.pbAnsImg.TabIndex = 0;
			this.pbAnsImg.TabStop = false;
			// 
			// ShowImgs
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.scMain);
			this.Name = "ShowImgs";
			this.Size = new System.Drawing.Size(700, 559);
			this.SizeChanged += new System.EventHandler(this.ShowImgs_SizeChanged);
			this.scMain.Panel1.ResumeLayout(false);
			this.scMain.Panel2.ResumeLayout(false);
			this.scMain.ResumeLayout(false);
			this.pnlCtrl.ResumeLayout(false);
			this.pnlCtrl.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbAnsImg)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.SplitContainer scMain;
		private System.Windows.Forms.TreeView tvBatch;
		private System.Windows.Forms.Panel pnlCtrl;
		private System.Windows.Forms.ComboBox cbMode;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox cbShowTree;
		private System.Windows.Forms.ImageList ilImgs;
		private System.Windows.Forms.PictureBox pbAnsImg;
	}
}
