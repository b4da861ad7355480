/*
 * Shows a topmost fixed dialog with a loading picture and a message label, and no control box. The
 * caller sets Msg before the form is shown. Load then copies it into the label, widens the form to
 * fit and shows the wait cursor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Melvolin.ZenvoTec.ExamExer
{
	/// <summary>
	/// frmWait 的摘要说明。
	/// </summary>
	public class frmWait : System.Windows.Forms.Form
	{
		#region 变量设置

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Read only in Load; later changes do not reach the label.
		/// </summary>
		public string Msg="";

        private PictureBox ptbLoading;
        private Label lblMsg;

        #endregion

		#region 构造函数

		public frmWait()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
		
		#endregion

		#region Dispose方法
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#endregion

		#region frmGetting_Load

       
        private void frmWait_Load(object sender, System.EventArgs e)
        {
            this.lblMsg.Text = Msg;
            // Keeps the form at least 100 px wider than the label; it never shrinks the form.
            if (lblMsg.Width + 100 > this.Width)
            {
                this.Width = lblMsg.Width + 100;
            }
            
            this.Cursor = Cursors.WaitCursor;
        }

		#endregion

		#region Windows 窗体设计器生成的代码
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWait));
            this.lblMsg = new System.Windows.Forms.Label();
            this.ptbLoading = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.ptbLoading)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMsg
            // 
            this.lblMsg.AccessibleDescription = null;
            this.lblMsg.AccessibleName = null;
            resources.ApplyResources(this.lblMsg, "lblMsg");
            this.lblMsg.Name = "lblMsg";
            // 
            // ptbLoading
            // 
            this.ptbLoading.AccessibleDescription = null;
            this.ptbLoading.AccessibleName = null;
            resources.ApplyResources(this.ptbLoading, "ptbLoading");
            this.ptbLoading.BackgroundImage = null;
            this.ptbLoading.Font = null;
            this.ptbLoading.Name = "ptbLoading";
            this.ptbLoading.TabStop = false;
            // 
            // frmWait
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(238)))), ((int)(((byte)(251)))));
            this.BackgroundImage = null;
            this.ControlBox = false;
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.ptbLoading);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWait";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmWait_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ptbLoading)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
