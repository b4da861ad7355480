using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    partial class RawImageForm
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
            this.icImg = new Melvolin.DataInput.Client.ImageControl();
            this.SuspendLayout();
            // 
            // icImg
            // 
            this.icImg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.icImg.Image = null;
            this.icImg.Location = new System.Drawing.Point(0, 0);
            this.icImg.Name = "icImg";
            this.icImg.Origin = new System.Drawing.Point(0, 0);
            this.icImg.ScrollbarsVisible = true;
            this.icImg.Size = new System.Drawing.Size(375, 332);
            this.icImg.TabIndex = 0;
            this.icImg.ZoomFactor = 1;
            // 
            // RawImageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(375, 332);
            this.ControlBox = false;
            this.Controls.Add(this.icImg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RawImageForm";
            this.Load += new System.EventHandler(this.RawImageForm_Load);
            this.Shown += new System.EventHandler(this.RawImageForm_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RawImageForm_FormClosed);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.RawImageForm_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RawImageForm_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private ImageControl icImg;

    }
}
