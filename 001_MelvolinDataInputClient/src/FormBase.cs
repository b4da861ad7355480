/*
 * A base window whose timer calls the overridable Hint method every 500 ms between BeginHint and
 * EndHint, so subclasses supply what happens on each tick.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    public class FormBase : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer1;

        public FormBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposing the container also disposes the timer registered with it, so Hint stops being
        /// called.
        /// </summary>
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
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "FormBase";
            this.Text = "FormBase";
            this.ResumeLayout(false);
        }

        public virtual void BeginHint(string hint)
        {
            timer1.Start();
        }

        public virtual void EndHint()
        {
            timer1.Stop();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            this.Hint();
        }

        public virtual void Hint()
        { }
    }
}
