using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Melvolin.ZenvoTec.ExamExer
{
	/// <summary>
	/// Summary description for UCRuleDay.
	/// </summary>
	public class UCRuleDay : System.Windows.Forms.UserControl
	{
		#region 变量设置
		/// <summary>
		/// StartHour and HourInterval are static, so SetInfo on one ruler changes every ruler.
		/// ShowHours is per instance.
		/// </summary>
		public static int StartHour = 8;
		public static int HourInterval = 2;
		public int ShowHours = 24;
		public static Color RuleBgColor = Color.FromArgb(211, 211, 216);
		public static Color SelAreaBgColor = Color.FromArgb(8, 136, 197);
		public static Font CtrlFont = new Font("宋体", 9, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(134)));
		public static float TopHeight = 17;
		public static float ScaleHourHeight = 15;
		public static bool IsEnable = false;
		public static float MarginLR = 15;

		private System.ComponentModel.IContainer components;
		List<string> m_Infos = new List<string>();

		private float m_HourWidth;
		private System.Windows.Forms.Panel pnlDay;
		#endregion

		#region 构造函数
		public UCRuleDay()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		#region Dispose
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

		#region UCRuleDay_Resize
		private void UCRuleDay_Resize(object sender, System.EventArgs e)
		{
			pnlDay.Location = new System.Drawing.Point(0, 0);
			pnlDay.Width = this.Width;
		}
		#endregion

		#region UCRuleDay_Load
		private void UCRuleDay_Load(object sender, System.EventArgs e)
		{
			pnlDay.BackColor = RuleBgColor;
			//设置日历程尺
			m_HourWidth = Convert.ToSingle((pnlDay.Width*1.0 - MarginLR*2)/ShowHours);
		}
		#endregion

		#region pnlDay_Paint
		private void pnlDay_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Draw ShowHours+1 hour ticks so both ends get one, with a half-height tick inside
			// each hour.
			for (int i = 0; i < ShowHours+1; i++)
			{
				Point p1 = new Point((int)(m_HourWidth * i) + (int)MarginLR, (int)TopHeight);
				Point p2 = new Point((int)(m_HourWidth * i) + (int)MarginLR, (int)(TopHeight + ScaleHourHeight));
				e.Graphics.DrawLine(new Pen(Color.Black), p1, p2);
				// Labels wrap past midnight. With StartHour 22 and interval 2, the labels read 22,
				// 00, 02.
				if ((StartHour + i) % HourInterval == 0)
				{
					string disp = Convert.ToString((StartHour + i) % 24).PadLeft(2, '0');
					SolidBrush fontBrush = new SolidBrush(Color.Black);
					e.Graphics.DrawString(disp, CtrlFont, fontBrush, (int)(m_HourWidth * i) - 7 + (int)MarginLR, (int)TopHeight - 13);
				}

				if (i != ShowHours)
				{
					p1 = new Point(p1.X + (int)m_HourWidth / 2, (int)TopHeight);
					p2 = new Point(p2.X + (int)m_HourWidth / 2, (int)(TopHeight + ScaleHourHeight / 2));
					e.Graphics.DrawLine(new Pen(Color.Black), p1, p2);
				}
			}
			SetInfo(m_Infos, e.Graphics);
		}

		/// <summary>
		/// "HHmm" becomes decimal hours, so "0930" is 9.5. Any other length gives -1.
		/// </summary>
		private float ConvertToHour(string hour)
		{
			if (hour.Length != 4)
			{
				return -1;
			}

			return Convert.ToSingle(hour.Substring(0, 2)) + Convert.ToSingle(hour.Substring(2)) / 60;
		}
		#endregion

		#region SetInfo()
		/// <summary>
		/// infos holds start/end pairs of "HHmm". An empty list or an odd count restores the
		/// 24-hour view from 08. This method does not repaint.
		/// </summary>
		public void SetInfo(List<string> infos)
		{
			m_Infos = infos;
			StartHour = 8;
			HourInterval = 2;
			ShowHours = 24;
			m_HourWidth = Convert.ToSingle((pnlDay.Width*1.0 - MarginLR*2)/ShowHours);
			if (infos.Count == 0 || infos.Count % 2 != 0)
			{
				return;
			}
			// Parse errors are ignored, and the settings reached so far are kept.
			try
			{
				float min = ConvertToHour(infos[0]), max = ConvertToHour(infos[1]), minEn = min;
				for (int i = 2; i < infos.Count; i += 2)
				{
					if ((24 + ConvertToHour(infos[i])) % 24 < (24 + minEn) % 24)
					{
						minEn = ConvertToHour(infos[i]);
					}
					if (min > ConvertToHour(infos[i]))
					{
						min = ConvertToHour(infos[i]);
					}
					if (max < ConvertToHour(infos[i + 1]))
					{
						max = ConvertToHour(infos[i + 1]);
					}
				}
				// An end before the start is on the next day, so 2200-0200 spans 4 hours.
				if (max < min) max += 24;
				// A span under 8 hours zooms to 8 hours centred on it. For 0900-1200,
				// (int)(9+24-2.5)%24 gives StartHour 6, so the view shows 06-14.
				if (max - min < 8)
				{//limited ShowHours
					ShowHours = 8;
					m_HourWidth = Convert.ToSingle((pnlDay.Width*1.0 - MarginLR*2)/ShowHours);
					HourInterval = 1;
					StartHour = (int)(minEn + 24 - (8 - (max - min)) / 2) % 24;
				}
			}
			catch { }
		}
		private void SetInfo(List<string> infos, Graphics g)
		{
			if (infos.Count == 0 || infos.Count % 2 != 0)
			{
				return;
			}

			int ytop = (int)(TopHeight + ScaleHourHeight / 2), height = pnlDay.Height - ytop;
			for (int i = 0; i < infos.Count; i += 2)
			{
				float start = 0, end = 0;
				try
				{
					start = Convert.ToSingle(infos[i].Substring(0, 2)) + Convert.ToSingle(infos[i].Substring(2, 2)) / 60;
					end = Convert.ToSingle(infos[i + 1].Substring(0, 2)) + Convert.ToSingle(infos[i + 1].Substring(2, 2)) / 60;
				}
				catch
				{
					MessageBox.Show("设置信息时，出现错误！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
					break;
				}
				// Both terms are taken modulo 24, so a range across midnight still draws. With
				// StartHour 8, 2200-0200 starts 14 hours in and is 4 hours wide.
				int xstart = Convert.ToInt32(MarginLR + m_HourWidth * ((24 - StartHour + start) % 24)), width = Convert.ToInt32(m_HourWidth*((end - start + 24) % 24));
				Rectangle rect = new Rectangle(xstart, ytop, width, height);
				g.FillRectangle(new SolidBrush(SelAreaBgColor), rect);
			}
		}
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlDay = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// pnlDay
			// 
			this.pnlDay.BackColor = System.Drawing.Color.AliceBlue;
			this.pnlDay.ForeColor = System.Drawing.SystemColors.Desktop;
			this.pnlDay.Location = new System.Drawing.Point(18, 17);
			this.pnlDay.Name = "pnlDay";
			this.pnlDay.Size = new System.Drawing.Size(529, 32);
			this.pnlDay.TabIndex = 0;
			this.pnlDay.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlDay_Paint);
			// 
			// UCRuleDay
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.Controls.Add(this.pnlDay);
			this.Name = "UCRuleDay";
			this.Size = new System.Drawing.Size(563, 65);
			this.Load += new System.EventHandler(this.UCRuleDay_Load);
			this.Resize += new System.EventHandler(this.UCRuleDay_Resize);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
