/*
 * Draws one fixed 80×120 time-slot cell for a booking plan. The top band holds the slot's time
 * range, and a centered status icon sits below it. Text under the icon depends on `Status`: for
 * status 0 or 1 it shows the remaining booking count, and other values show a single caption.
 * Clicking the icon toggles the status between 0 and 1. Hovering the icon copies `WorkNote` into
 * an optional shared `NoteLable` and clears it again on leave.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;

namespace Melvolin.ZenvoTec.ExamExer
{
    public partial class UCPlanCell : UserControl
    {
        public UCPlanCell()
        {
            InitializeComponent();
        }

        private int m_Status;

        /// <summary>
        /// The setter swaps the icon at once: 0 shows `booking_yes`, 1 `booking`, 2
        /// `booking_confirm`, and any other value `booking_no`.
        /// </summary>
        public int Status
        {
            get 
	        { 
		        return m_Status;
	        }
            set 
	        { 
		        m_Status = value;
                if (m_Status == 0)
                {
                    pbStatus.Image = global::Melvolin.ZenvoTec.ExamExer.Properties.Resources.booking_yes;
                }
                else if (m_Status == 1)
                {
                    pbStatus.Image = global::Melvolin.ZenvoTec.ExamExer.Properties.Resources.booking;
                }
                else if (m_Status == 2)
                {
                    pbStatus.Image = global::Melvolin.ZenvoTec.ExamExer.Properties.Resources.booking_confirm;
                }
                else
                {
                    pbStatus.Image = global::Melvolin.ZenvoTec.ExamExer.Properties.Resources.booking_no;
                }
	        }
        }

        private string m_StartTime = "";
        private string m_EndTime = "";
        private string m_Title = "";
        private int m_BookingNum;
        public string WorkNote = "";

        public void SetInfo(int status, string startTime, string endTime, int num, string note)
        {
            Status = status;
            m_StartTime = startTime;
            m_EndTime = endTime;
            // The title joins both formatted times with a full-width tilde, so "0930" and "1145"
            // give "09:30～11:45".
            m_Title = FormatTime(startTime) + "～" + FormatTime(endTime);
            m_BookingNum = num;
            WorkNote = note;
        }

        public string StartTime
        {
            get
            {
                return m_StartTime;
            }
        }
        public string EndTime
        {
            get
            {
                return m_EndTime;
            }
        }

        /// <summary>
        /// Times are read as HHMM. For example, "0930" to "1145" gives 9 + 30/60 = 9.5 and 11 +
        /// 45/60 = 11.75, so the result is 2.25. A string that is too short, null or non-numeric
        /// makes this return 0, and an end time earlier than the start gives a negative result.
        /// </summary>
        public float GetHourNum()
        {
            try
            {
                float budgin = Convert.ToSingle(m_StartTime.Substring(0, 2)) + 
                    Convert.ToSingle(m_StartTime.Substring(2)) / 60;
                float budend = Convert.ToSingle(m_EndTime.Substring(0, 2)) + 
                    Convert.ToSingle(m_EndTime.Substring(2)) / 60;

                return budend - budgin;
            }
            catch
            {
                return 0;
            }
        }

        private string FormatTime(string time)
        {
            // Only strings of exactly four characters get a colon inserted; anything else passes
            // through unchanged.
            if(time.Length == 4)
            {
                return time.Substring(0, 2) + ":" + time.Substring(2);
            }
            return time;
        }

        private void UCPlanCell_Paint(object sender, PaintEventArgs e)
        {
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Center;
            SolidBrush sb = new SolidBrush(CellTitleColor);

            // The title band spans the full width and is `HeadHeight` (14) pixels tall, with the
            // title centered inside it in white.
            Rectangle rtTitle = new Rectangle(0, 0, this.Width, HeadHeight);

            e.Graphics.FillRectangle(sb, rtTitle);
            sb.Dispose();

            sb = new SolidBrush(Color.White);

            e.Graphics.DrawString(m_Title, CellChrFont, sb, rtTitle, sf);
            sb.Dispose();

            sb = new SolidBrush(Color.DarkGray);

            // Text is placed relative to the icon. With the icon at y 30 and 32 pixels high, the
            // captions start at y 70 and 90, and the orange count starts at y 66.
            if (m_Status < 2)
            {
                e.Graphics.DrawString("还有", CellChrFont, sb, pbStatus.Location.X - 12, pbStatus.Location.Y + pbStatus.Height + 8);
                e.Graphics.DrawString("预约机会", CellChrFont, sb, pbStatus.Location.X - 10, pbStatus.Location.Y + pbStatus.Height + 28);
                sb.Dispose();
                sb = new SolidBrush(Color.DarkOrange);
                e.Graphics.DrawString(m_BookingNum + "个", CellNumFont, sb, pbStatus.Location.X + 12, pbStatus.Location.Y + pbStatus.Height + 4);
            }
            else if (m_Status == 2)
            {
                e.Graphics.DrawString("预约成功", CellChrFont, sb, pbStatus.Location.X - 12, pbStatus.Location.Y + pbStatus.Height + 8);
            }
            else
            {
                e.Graphics.DrawString("已预约满", CellChrFont, sb, pbStatus.Location.X - 12, pbStatus.Location.Y + pbStatus.Height + 8);
            }
            sb.Dispose();
        }

        private void UCPlanCell_Load(object sender, EventArgs e)
        {

        }

        private void UCPlanCell_Resize(object sender, EventArgs e)
        {
            // This keeps the icon horizontally centered at y 30; at the fixed width of 80, that
            // puts it at x (80 - 32) / 2 = 24.
            pbStatus.Location = new Point((this.Width - pbStatus.Width) / 2, 30);
        }

        private void pbStatus_Click(object sender, EventArgs e)
        {
            // Only statuses 0 and 1 respond to a click, flipping between the available and
            // selected icons; other statuses ignore it.
            if (Status == 0)
            {
                Status = 1;
            }
            else if (Status == 1)
            {
                Status = 0;
            }
        }

        public Label NoteLable;
        private void pbStatus_MouseEnter(object sender, EventArgs e)
        {
            // The hand cursor appears only on the clickable statuses below 2, while the note is
            // shown for every status whenever a label has been assigned.
            if (Status < 2)
            {
                this.Cursor = Cursors.Hand;
            }
            if (NoteLable != null)
            {
                NoteLable.Text = WorkNote;
            }
        }

        private void pbStatus_MouseLeave(object sender, EventArgs e)
        {
            if (Status < 2)
            {
                this.Cursor = Cursors.Default;
            }
            if (NoteLable != null)
            {
                NoteLable.Text = "";
            }
        }


    }/////end class
}
