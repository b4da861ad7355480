/*
 * Draws a month as a six-row by seven-column grid of WorkDay cells under a row of weekday names,
 * and reports the chosen day through the DoWCSelDay event. Load computes the cell size, and
 * ShowMonth uses it to build the 42 cells from a yyyyMM string, so ShowMonth needs to run after
 * Load. The Paint handler draws the header, then lets each cell paint itself, then draws a frame
 * and outlines the selected cell. A mouse click picks a cell by hit-testing, while SelWorkDay
 * selects one from code. Both store m_CurWorkDay, raise the event and repaint.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Melvolin.ZenvoTec.ExamExer
{
	/// <summary>
	/// Summary description for UCWorkCalendar.
	/// </summary>
	public class UCWorkCalendar : System.Windows.Forms.UserControl
	{
		#region 变量设置
		public static float HeightTitleTop = 25;
		public static Color ColorTitleTopBgd = Color.FromArgb(111, 184, 219);
		public static Font FontTitleTop = new Font("宋体", 11F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(134)));
		public static Font FontDay = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(134)));
		//日期名称显示
		public static string TitleTopDisp="日,一,二,三,四,五,六";
		public static Color ColorDayLine = Color.FromArgb(127, 166, 221);
		public static Color ColorDayFont = Color.FromArgb(126, 149, 181);
		public static Color ColorFrame = Color.FromArgb(127, 166, 221);

		public static Font FontHaveHours = new Font("宋体", 8.7F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(134)));
		public static Color ColorHaveHoursFont = Color.White;
		public static Color ColorHaveHoursBgd = Color.FromArgb(222, 140, 18);

		private System.ComponentModel.IContainer components;
		List<WorkDay> m_WorkDays = new List<WorkDay>();
		Dictionary<int,string> m_DicWeek = new Dictionary<int,string>();
		private System.Windows.Forms.Panel pnlMain;
		/// <summary>
		/// Set in Load as panel width / 7 and (panel height − HeightTitleTop) / 6; a 477×290 panel
		/// gives about 68.1 × 44.2.
		/// </summary>
		private float m_WidthWorkDay;
		private float m_HeightWorkDay;

		/// <summary>
		/// The selected cell, or null; ShowMonth clears it.
		/// </summary>
		private WorkDay m_CurWorkDay;
		#endregion

		public delegate void WCSelDay(WorkDay wd);
		public event WCSelDay DoWCSelDay;

		#region 构造函数
		public UCWorkCalendar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//readTitleTop
			if (m_DicWeek.Count == 0)
			{
				// Keys 0–6 run Sunday first, which matches GetWeekIdxByName and the column order
				// in Paint.
				string[] tempTop = TitleTopDisp.Split(new char[] { ',' });
				if (tempTop.Length != 7)
				{
					MessageBox.Show("日期名设置有误！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				for (int i = 0; i < 7; i++)
				{
					m_DicWeek.Add(i, tempTop[i]);
				}
			}
			
		}
		#endregion

		#region UCWorkCalendar_Load
		private void UCWorkCalendar_Load(object sender, System.EventArgs e)
		{
			m_WidthWorkDay = Convert.ToSingle(pnlMain.Width*1.0/7);
			m_HeightWorkDay = Convert.ToSingle((pnlMain.Height*1.0 - HeightTitleTop)/6);
		}
		#endregion

		#region 初始化月历(ShowMonth())
		public void ShowMonth(string month)
		{
			DateTime madeDay = new DateTime(Convert.ToInt32(month.Substring(0, 4)), Convert.ToInt32(month.Substring(4, 2)), 1);
			int firstDay = GetWeekIdxByName(madeDay.DayOfWeek.ToString());
			// Starts one day early, so the first AddDays(1), at cell firstDay, lands on the 1st.
			madeDay = madeDay.AddDays(-1);
			m_WorkDays.Clear();
			bool starDay = false;
			for (int i = 0; i < 42; i++)
			{
				WorkDay wd = new WorkDay();
				// If the 1st is a Wednesday, firstDay is 3: cells 0–2 keep the previous month's
				// last date and are out of month, and cell 3 gets the 1st.
				if (i >= firstDay)
				{
					starDay = true;
					madeDay = madeDay.AddDays(1);
				}
				// Cells after the month's end still get real dates but are flagged out of month.
				if (madeDay.ToString("yyyyMM") != month)
				{
					starDay = false;
				}
				wd.CreateDay(i, m_WidthWorkDay, m_HeightWorkDay, starDay, madeDay, null);
				m_WorkDays.Add(wd);
			}
			m_CurWorkDay = null;
			RefreshCalendar();
		}
		#endregion

		#region RefreshCalendar()
		public void RefreshCalendar()
		{
			pnlMain.Invalidate();
		}

		/// <summary>
		/// The leading cells share the previous month's last date, so that date returns the first
		/// of them.
		/// </summary>
		public WorkDay GetWorkDay(string day)
		{
			foreach (WorkDay wd in m_WorkDays)
			{
				if (wd.Date.ToString("yyyyMMdd") == day)
				{
					return wd;
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike a click, this selects without checking IsEnable, WorkInfo or a repeat selection,
		/// and it raises the event every time.
		/// </summary>
		public void SelWorkDay(WorkDay wd)
		{
			m_CurWorkDay = wd;
			if (DoWCSelDay != null)
			{
				DoWCSelDay(m_CurWorkDay);
			}
			RefreshCalendar();
		}
		#endregion

		#region GetWeekIdxByName()
		/// <summary>
		/// Maps a DayOfWeek name to a Sunday-first index; any other name shows an error and returns
		/// -1.
		/// </summary>
		private int GetWeekIdxByName(string weekName)
		{
			if(weekName == DayOfWeek.Sunday.ToString())
			{
				return 0;
			}
			if (weekName == DayOfWeek.Monday.ToString())
			{
				return 1;
			}
			if (weekName == DayOfWeek.Tuesday.ToString())
			{
				return 2;
			}
			if (weekName == DayOfWeek.Wednesday.ToString())
			{
				return 3;
			}
			if (weekName == DayOfWeek.Thursday.ToString())
			{
				return 4;
			}
			if (weekName == DayOfWeek.Friday.ToString())
			{
				return 5;
			}
			if (weekName == DayOfWeek.Saturday.ToString())
			{
				return 6;
			}
			MessageBox.Show("获取星期时，出现错误！", "错误消息", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return -1;
		}
		#endregion

		#region pnlMain Click 双击
		private void pnlMain_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			WorkDay wd = GetWorDay(e.X, e.Y);
			// Clicks outside any cell, on a disabled cell or on a cell without work info are
			// ignored.
			if (wd == null || !wd.IsEnable || wd.WorkInfo.Count == 0)
			{
				return;
			}
			// Clicking the cell that is already selected (same DayId) neither raises the event nor
			// repaints.
			if(m_CurWorkDay != null && m_CurWorkDay.DayId==wd.DayId)
			{
				return;
			}
			m_CurWorkDay = wd;
			if (DoWCSelDay != null)
			{
				DoWCSelDay(m_CurWorkDay);
			}
			pnlMain.Invalidate();
		}

		private WorkDay GetWorDay(int x, int y)
		{
			foreach (WorkDay wd in m_WorkDays)
			{
				if (wd.Hit(new Point(x, y)))
				{
					return wd;
				}
			}
			return null;
		}

		private void pnlMain_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Shows a hand only over cells with work info; when no cell is hit, the cursor stays
			// as it was.
			foreach (WorkDay wd in m_WorkDays)
			{
				if (wd.Hit(e.Location))
				{
					if (wd.WorkInfo.Count == 0)
					{
						this.Cursor = Cursors.Default;
					}
					else
					{
						this.Cursor = Cursors.Hand;
					}
				}
			}
		}

		private void pnlMain_MouseLeave(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.Default;
		}
		#endregion

		#region pnlMain_Paint 绘制surface
		private void pnlMain_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			#region 绘制周时间
			//绘制周时间
			for (int i = 0; i < 7; i++)
			{
				Rectangle rect = new Rectangle((int)(i * m_WidthWorkDay), 0,
					(int)m_WidthWorkDay, (int)HeightTitleTop);
				e.Graphics.DrawRectangle(new Pen(Color.Gray), rect);
				e.Graphics.FillRectangle(new SolidBrush(ColorTitleTopBgd), rect);

				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				// Making the box 8 px taller than the header moves the centred name 4 px lower.
				RectangleF rf = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height + 8);
				e.Graphics.DrawString(m_DicWeek[i], FontTitleTop, new SolidBrush(Color.White), rf, sf);
			}
			#endregion

			#region 绘制工作日信息
			// Cells are painted after the header, so the frame and selection outline drawn next
			// end up on top.
			foreach (WorkDay wd in m_WorkDays)
			{
				wd.Paint(e.Graphics);
			}
			#endregion

			#region 绘制屏幕framework
			Rectangle rFrame = new Rectangle(1, (int)HeightTitleTop, pnlMain.Width-2,
				pnlMain.Height - (int)HeightTitleTop - 1);
			e.Graphics.DrawRectangle(new Pen(ColorFrame, 2), rFrame);
			#endregion

			#region Selected day
			// A selected cell with empty WorkInfo is not outlined.
			if (m_CurWorkDay != null && m_CurWorkDay.WorkInfo.Count != 0)
			{
				m_CurWorkDay.Selected(e.Graphics, Color.Red);
			}
			#endregion
		}
		#endregion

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlMain = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.AliceBlue;
            this.pnlMain.Location = new System.Drawing.Point(12, 22);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(477, 290);
            this.pnlMain.TabIndex = 0;
            this.pnlMain.MouseLeave += new System.EventHandler(this.pnlMain_MouseLeave);
            this.pnlMain.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMain_Paint);
            this.pnlMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseMove);
            this.pnlMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseClick);
            // 
            // UCWorkCalendar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Name = "UCWorkCalendar";
            this.Size = new System.Drawing.Size(533, 468);
            this.Load += new System.EventHandler(this.UCWorkCalendar_Load);
            this.Resize += new System.EventHandler(this.UCWorkCalendar_Resize);
            this.ResumeLayout(false);

		}

		private void UCWorkCalendar_Resize(object sender, EventArgs e)
		{
			// The panel fills the control; cell sizes change only in Load.
			pnlMain.Location = new System.Drawing.Point(0, 0);
			pnlMain.Width = this.Width;
			pnlMain.Height = this.Height;
		}
		#endregion
	}
}
