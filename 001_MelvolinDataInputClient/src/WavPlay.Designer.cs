using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    partial class WavPlay
    {
        private IContainer components = null;
        private Button btnPlay;
        private GroupBox groupBox1;
        private Color C = Color.FromArgb(228, 238, 251);
        private Color CW = Color.Blue;
        private Label lblwavelen2;
        public Point[] px11 = new Point[4096];
        public Point[] px12 = new Point[4096];

        private double step = 0.1;
        private int[] WaveX = new int[4096];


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
        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            panel2 = new Panel();
            pb1 = new PictureBox();
            pb2 = new PictureBox();
            panel1 = new Panel();
            lblwavelen2 = new Label();
            btnPlay = new Button();
            groupBox1.SuspendLayout();
            panel2.SuspendLayout();
            ((ISupportInitialize)pb1).BeginInit();
            ((ISupportInitialize)pb2).BeginInit();
            panel1.SuspendLayout();
            SuspendLayout();
            //
            // groupBox1
            //
            groupBox1.Controls.Add(panel2);
            groupBox1.Controls.Add(panel1);
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.Location = new System.Drawing.Point(0, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(772, 132);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            //
            // panel2
            //
            panel2.Controls.Add(pb1);
            panel2.Controls.Add(pb2);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(97, 16);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(672, 113);
            panel2.TabIndex = 3;
            //
            // pb1
            //
            pb1.Dock = DockStyle.Fill;
            pb1.Location = new System.Drawing.Point(0, 0);
            pb1.Name = "pb1";
            pb1.Size = new System.Drawing.Size(672, 98);
            pb1.TabIndex = 0;
            pb1.TabStop = false;
            pb1.MouseUp += new MouseEventHandler(pb1_MouseUp);

            //
            // pb2
            //
            pb2.Dock = DockStyle.Bottom;
            pb2.Location = new System.Drawing.Point(0, 98);
            pb2.Name = "pb2";
            pb2.Size = new System.Drawing.Size(672, 15);
            pb2.TabIndex = 1;
            pb2.TabStop = false;
            //
            // panel1
            //
            panel1.Controls.Add(lblwavelen2);
            panel1.Controls.Add(btnPlay);
            panel1.Dock = DockStyle.Left;
            panel1.Location = new System.Drawing.Point(3, 16);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(94, 113);
            panel1.TabIndex = 2;
            //
            // lblwavelen2
            //
            lblwavelen2.Location = new System.Drawing.Point(3, 113);
            lblwavelen2.Name = "lblwavelen2";
            lblwavelen2.Size = new System.Drawing.Size(80, 16);
            lblwavelen2.TabIndex = 100;
            //
            // btnPlay
            //
            btnPlay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnPlay.Location = new System.Drawing.Point(6, 38);
            btnPlay.Name = "btnPlay";
            btnPlay.Size = new System.Drawing.Size(80, 29);
            btnPlay.TabIndex = 2;
            btnPlay.Text = "播放";
            btnPlay.UseVisualStyleBackColor = true;
            btnPlay.Click += new System.EventHandler(this.button1_Click_1);
            //
            // WavPlay
            //
            Controls.Add(groupBox1);
            Name = "OneWave";
            Size = new System.Drawing.Size(772, 132);
            Load += new System.EventHandler(OneWave_Load);
            Resize += new System.EventHandler(OneWave_Resize);
            groupBox1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ((ISupportInitialize)pb1).EndInit();
            ((ISupportInitialize)pb2).EndInit();
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
