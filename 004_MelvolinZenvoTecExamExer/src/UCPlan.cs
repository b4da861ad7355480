/*
 * Implements a Windows Forms control for booking work time slots. It has four parts: a weekly
 * preferred-hours picker, a tab of slot cells for the booking day, a tab summarizing the user's
 * status 2 slots with a cancel request, and a tab with a monthly statistics calendar. Every server
 * exchange passes the single m_PlanDataInfo object to MyProc.TransPlanDataInfo, and its DoType
 * picks the operation: 0 and 1 load, 100 saves hours, 101 books, 102 cancels and 200 fetches month
 * statistics. Slot cells are created as needed, kept in m_PlanCells and read back by their Status.
 * Status 1 cells are sent as new requests, while status 2 cells are counted and summarized but not
 * resent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Melvolin.ZenvoTec.ExamExer
{
    public class UCPlan : UserControl
    {
        /// <summary>
        /// Must be assigned before ShowBooking or any button or tab handler runs, because they all
        /// call TransPlanDataInfo on it without a null check.
        /// </summary>
        public EEProc MyProc = null;

        private System.ComponentModel.IContainer components;
        private Label label8;
        private UCSelHours shMyHours;
        private TabControl tcMain;
        private TabPage tpBooking;
        private Button btnRefresh;
        private Button btnMKBookiing;
        private GroupBox groupBox14;
        private Label label38;
        private PictureBox pictureBox29;
        private PictureBox pictureBox8;
        private PictureBox pictureBox7;
        private PictureBox pictureBox6;
        private Label label49;
        private Label label48;
        private Label label47;
        private TabPage tabPage11;
        private TabPage tpMonthStat;
        /// <summary>
        /// Cells in display order, where index i sits at row i / 7 and column i % 7. It must stay
        /// in step with tpBooking.Controls, so ClearBookingInfo and RefreshBooking always remove a
        /// cell from both.
        /// </summary>
        private List<UCPlanCell> m_PlanCells = new List<UCPlanCell>();
        private Label lblDay;
        /// <summary>
        /// One request and reply object reused by every call. Only DoType and the input fields are
        /// overwritten each time, so values from earlier replies (BookingInfo, MinWorkUnit,
        /// MaxWorkUnit, Today) stay available to later steps.
        /// </summary>
        private PlanDataInfo m_PlanDataInfo = new PlanDataInfo();
        private Label label1;
        private PictureBox pbHelp;
        private PictureBox pbRule;
        private GroupBox groupBox2;
        private Label label62;
        private Label label63;
        private Label label61;
        private Label label60;
        private Button btnCancelBooking;
        private TextBox tbCancelReason;
        private Label label65;
        private Button btnPlanOK;
        private UCRuleDay rdBooking;
        private Label lblWorkDay;
        private Label label3;
        private Label lblLongWorkDay;
        private Label lblWorkHour;
        private UCWorkCalendar wcMonStat;
        private Label lblBookings;
        private Label lblWorkTime;
        private Label lblMonSumUnit;
        private Label lblUnBook;
        private Label lblSumDayBook;
        private Label lblMonAvgUnit;
        private GroupBox groupBox1;
        private Label label57;
        private Label lblWorkEff;
        private Label lblMonSumHour;
        private PictureBox pictureBox1;
        private Label label19;
        private Label label16;
        private Label label17;
        private Label label18;
        private Label label15;
        private Label label14;
        private Label label13;
        private Label label12;
        private Label lblWorkNum;
        private Label label20;
        private LinkLabel llNextMon;
        private LinkLabel llPrevMon;
        private Label lblStatMonth;
        private Label lblWorkUnits;
        private Label lblWorkNote;
        /// <summary>
        /// Month shown on the statistics tab, as "yyyyMM". It stays empty until that tab is first
        /// opened, which is how first-time setup is detected.
        /// </summary>
        private string m_StatMonth = "";
        /// <summary>
        /// Grid origin inside tpBooking and cells per row, used by GetCell. For example, cell 9
        /// lands at row 1, column 2.
        /// </summary>
        private int CellStartX = 58;
        private int CellStartY = 98;
        private int CellNumOneRow = 7;

        public UCPlan()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tab indexes follow the order the pages are added in InitializeComponent: 0 is booking, 1
        /// is my booking, 2 is the monthly report.
        /// </summary>
        private void tcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Sums the hours of the status 2 cells and passes their start and end times, as
            // consecutive pairs, to rdBooking. For example, two cells of 1.5 hours each show
            // "3.0小时".
            if (tcMain.SelectedIndex == 1)
            {
                this.lblLongWorkDay.Text = m_PlanDataInfo.DispLongWorkDay;
                float sumWorkHour = 0;
                List<string> selTimes = new List<string>();
                foreach (UCPlanCell cel in m_PlanCells)
                {
                    if (cel.Status == 2)
                    {
                        sumWorkHour += cel.GetHourNum();
                        selTimes.Add(cel.StartTime);
                        selTimes.Add(cel.EndTime);
                    }
                }
                rdBooking.SetInfo(selTimes);

                lblWorkHour.Text = sumWorkHour.ToString("0.0") + "小时";
            }
            else if (tcMain.SelectedIndex == 2)
            {
                // Runs only on the first visit. ShowMonthStat sets m_StatMonth, so the calendar's
                // day-select handler is attached once and not added again on later visits. The
                // first six characters of Today are taken as the yyyyMM month.
                if (m_StatMonth == "")
                {
                    wcMonStat.DoWCSelDay += new UCWorkCalendar.WCSelDay(wcMonStat_DoWCSelDay);
                    this.ShowMonthStat(m_PlanDataInfo.Today.Substring(0, 6));
                }
            }
        }

        private void UCPlan_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// DoType 0 loads the day header, the preferred hours and the per-day slot limits.
        /// GetBookingInfo runs even when that call fails, so the cells still load.
        /// </summary>
        public void ShowBooking()
        {
            m_PlanDataInfo.DoType = 0;
            if (this.MyProc.TransPlanDataInfo(m_PlanDataInfo))
            {
                lblDay.Text = m_PlanDataInfo.DispToday;
                shMyHours.SetInfo(m_PlanDataInfo.MyHours);

                lblWorkUnits.Text = string.Format("注：每日允许的预约时段为{0}至{1}个", m_PlanDataInfo.MinWorkUnit, m_PlanDataInfo.MaxWorkUnit);
            }
            GetBookingInfo();
        }

        /// <summary>
        /// DoType 1 loads the booking day and BookingInfo. On failure every cell is removed, so no
        /// stale slots stay on screen.
        /// </summary>
        private void GetBookingInfo()
        {
            m_PlanDataInfo.DoType = 1;
            if (this.MyProc.TransPlanDataInfo(m_PlanDataInfo))
            {
                lblWorkDay.Text = m_PlanDataInfo.DispWorkDay;
                RefreshBooking();
            }
            else
            {
                ClearBookingInfo();
            }
        }

        private void ClearBookingInfo()
        {
            this.lblWorkDay.Text = "";
            this.lblWorkNote.Text = "";
            foreach (UCPlanCell cel in m_PlanCells)
            {
                if (tpBooking.Controls.Contains(cel))
                {
                    tpBooking.Controls.Remove(cel);
                }
            }
            m_PlanCells.Clear();
        }

        /// <summary>
        /// Returns the existing cell at id, or creates a new one. RefreshBooking asks for ids 0, 1,
        /// 2 and so on in order, so each new cell is appended at the same index its position is
        /// computed from. For example, id 9 is placed at X = 58 + 2 × Width and Y = 98 + Height.
        /// </summary>
        private UCPlanCell GetCell(int id)
        {
            if (id < m_PlanCells.Count)
            {
                return m_PlanCells[id];
            }
            UCPlanCell cel = new UCPlanCell();
            int row = id / CellNumOneRow;
            int col = id % CellNumOneRow;
            cel.Location = new System.Drawing.Point(CellStartX + col * cel.Width, CellStartY + row * cel.Height);
            // Every cell writes to the same shared note label on the booking page.
            cel.NoteLable = lblWorkNote;
            tpBooking.Controls.Add(cel);
            m_PlanCells.Add(cel);
            return cel;
        }

        /// <summary>
        /// tcMain uses OwnerDrawFixed, so the tab captions appear only because this handler centres
        /// each page's text in navy within its tab rectangle.
        /// </summary>
        private void tcMain_DrawItem(object sender, DrawItemEventArgs e)
        {
            Rectangle ReckTag = tcMain.GetTabRect(e.Index);
            RectangleF tabTextArea = (RectangleF)ReckTag;
            Graphics g = e.Graphics;
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Center;
            Font mfont = tcMain.Font;
            SolidBrush fs = new SolidBrush(Color.Navy);
            g.DrawString(((TabControl)sender).TabPages[e.Index].Text, mfont, fs, tabTextArea, sf);
        }

        /// <summary>
        /// Sends the picker's current hours with DoType 100. On failure it shows the server's
        /// LastErr.
        /// </summary>
        private void btnPlanOK_Click(object sender, EventArgs e)
        {
            m_PlanDataInfo.DoType = 100;
            m_PlanDataInfo.MyHours = this.shMyHours.GetInfo();
            if (MyProc.TransPlanDataInfo(m_PlanDataInfo))
            {
                System.Windows.Forms.MessageBox.Show("一周首选工作时段已经成功更新。", StrDic.GetStr("PROMPT"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(m_PlanDataInfo.LastErr, StrDic.GetStr("ERR"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            GetBookingInfo();
        }

        /// <summary>
        /// Builds NewBookingInfo from the start and end pairs of status 1 cells only, but counts
        /// status 1 and 2 cells together against the limits. For example, with Min 1 and Max 5, two
        /// status 2 cells plus four new cells give selCount 6, which is rejected.
        /// </summary>
        private void btnMKBookiing_Click(object sender, EventArgs e)
        {
            int selCount = 0;
            m_PlanDataInfo.NewBookingInfo.Clear();
            foreach (UCPlanCell cel in m_PlanCells)
            {
                if (cel.Status == 1 || cel.Status == 2)
                {
                    selCount++;
                    if (cel.Status == 1)
                    {
                        m_PlanDataInfo.NewBookingInfo.Add(cel.StartTime);
                        m_PlanDataInfo.NewBookingInfo.Add(cel.EndTime);
                    }
                }
            }
            // Checked first: a selection made up only of status 2 cells has nothing new to send.
            if (m_PlanDataInfo.NewBookingInfo.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("没有新申请的预约时段！", StrDic.GetStr("ERR"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            if (selCount < m_PlanDataInfo.MinWorkUnit)
            {
                System.Windows.Forms.MessageBox.Show("预约时段不能小于" + m_PlanDataInfo.MinWorkUnit + "个！", StrDic.GetStr("ERR"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            if (selCount > m_PlanDataInfo.MaxWorkUnit)
            {
                System.Windows.Forms.MessageBox.Show("预约时段不能大于" + m_PlanDataInfo.MaxWorkUnit + "个！", StrDic.GetStr("ERR"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            //检查是否有重合（跨界）的预约时段
            for (int i = 0; i < m_PlanCells.Count - 1; i++)
            {
                // Compares each pair of selected cells once (j starts after i). Start and end are
                // parsed as integers and treated as half-open ranges, so 900–1000 and 1000–1100
                // pass because 1000 < 1000 is false. Convert.ToInt32 throws on non-numeric text.
                if (m_PlanCells[i].Status == 1 || m_PlanCells[i].Status == 2)
                {
                    int si = Convert.ToInt32(m_PlanCells[i].StartTime);
                    int ei = Convert.ToInt32(m_PlanCells[i].EndTime);
                    for (int j = i + 1; j < m_PlanCells.Count; j++)
                    {
                        if (m_PlanCells[j].Status == 1 || m_PlanCells[j].Status == 2)
                        {
                            int sj = Convert.ToInt32(m_PlanCells[j].StartTime);
                            int ej = Convert.ToInt32(m_PlanCells[j].EndTime);
                            if (si < ej && sj < ei)
                            {
                                System.Windows.Forms.MessageBox.Show(m_PlanCells[i].StartTime + "和" + m_PlanCells[j].StartTime + "开始的预约时段时间重合，不能预约！"
                                    , StrDic.GetStr("ERR"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                return;
                            }
                        }
                    }
                }
            }
            // Sent only after every local check passes. On success the cells are redrawn from
            // BookingInfo as it stands after the call.
            m_PlanDataInfo.DoType = 101;
            if (MyProc.TransPlanDataInfo(m_PlanDataInfo))
            {
                System.Windows.Forms.MessageBox.Show("预约成功！", StrDic.GetStr("PROMPT"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                RefreshBooking();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(m_PlanDataInfo.LastErr, StrDic.GetStr("ERR"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// BookingInfo is a flat list of five fields per cell: an integer, start time, end time, an
        /// integer and a string, passed in that order to SetInfo. For example, 15 entries give
        /// cells 0 to 2. Its length must be a multiple of five or j + 4 goes out of range.
        /// </summary>
        private void RefreshBooking()
        {
            int i = 0;
            for (int j = 0; j < m_PlanDataInfo.BookingInfo.Count; j += 5)
            {
                UCPlanCell cel = GetCell(i);
                i++;
                cel.SetInfo(Convert.ToInt32(m_PlanDataInfo.BookingInfo[j]), m_PlanDataInfo.BookingInfo[j + 1],
                    m_PlanDataInfo.BookingInfo[j + 2], Convert.ToInt32(m_PlanDataInfo.BookingInfo[j + 3]), m_PlanDataInfo.BookingInfo[j + 4]);
                cel.Invalidate();
            }
            // 新计划的时段较少时，去掉多余的格子
            while (m_PlanCells.Count > i)
            {
                // The list shrinks on each pass, so index i is removed repeatedly until only i
                // cells remain.
                tpBooking.Controls.Remove(m_PlanCells[i]);
                m_PlanCells.RemoveAt(i);
            }
        }

        /// <summary>
        /// Shows a hand cursor over the help and rule icons, and the matching Leave handlers
        /// restore the default cursor.
        /// </summary>
        private void pbHelp_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void pbHelp_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void pbRule_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void pbRule_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }


        private void pbRule_Click(object sender, EventArgs e)
        {

        }

        private void pbHelp_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The trimmed reason must be at least 10 characters long. On success the text box is
        /// cleared and the booking tab is selected; index 0 does nothing in the
        /// SelectedIndexChanged handler.
        /// </summary>
        private void btnCancelBooking_Click(object sender, EventArgs e)
        {
            if (tbCancelReason.Text.Trim().Length < 10)
            {
                System.Windows.Forms.MessageBox.Show("请写明取消预约的原因！", StrDic.GetStr("ERR"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            m_PlanDataInfo.CancelReason = tbCancelReason.Text.Trim();
            m_PlanDataInfo.DoType = 102;
            if (MyProc.TransPlanDataInfo(m_PlanDataInfo))
            {
                System.Windows.Forms.MessageBox.Show("预约已经取消！", StrDic.GetStr("PROMPT"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                tbCancelReason.Text = "";
                tcMain.SelectedIndex = 0;
                RefreshBooking();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(m_PlanDataInfo.LastErr, StrDic.GetStr("ERR"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Expects "yyyyMM", so "201310" is labelled "2013年10月". MonthStats holds three month
        /// totals, followed by groups of seven: a day key and six values copied into that day's
        /// WorkInfo. For example, 3 + 2 × 7 = 17 entries describe two days.
        /// </summary>
        private void ShowMonthStat(string month)
        {
            m_StatMonth = month;
            this.lblStatMonth.Text = month.Substring(0, 4) + "年" + month.Substring(4) + "月";
            this.wcMonStat.ShowMonth(month);
            m_PlanDataInfo.DoType = 200;
            m_PlanDataInfo.StatMonth = month;
            if (MyProc.TransPlanDataInfo(m_PlanDataInfo))
            {
                this.lblMonSumUnit.Text = m_PlanDataInfo.MonthStats[0];
                this.lblMonSumHour.Text = m_PlanDataInfo.MonthStats[1];
                this.lblMonAvgUnit.Text = m_PlanDataInfo.MonthStats[2];
                WorkDay wd = null;
                for (int i = 3; i < m_PlanDataInfo.MonthStats.Count; i += 7)
                {
                    wd = this.wcMonStat.GetWorkDay(m_PlanDataInfo.MonthStats[i]);
                    if (wd != null)
                    {
                        wd.WorkInfo.Clear();
                        for (int j = 1; j < 7; j++)
                        {
                            wd.WorkInfo.Add(m_PlanDataInfo.MonthStats[i + j]);
                        }
                    }
                }
                // wd holds only the last group's lookup. With no groups, or if the last key
                // matches no day, the calendar is just refreshed; otherwise that day is selected,
                // which fills the day labels.
                if (wd == null)
                {
                    this.wcMonStat.RefreshCalendar();
                }
                else
                {
                    this.wcMonStat.SelWorkDay(wd);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(m_PlanDataInfo.LastErr, StrDic.GetStr("PROMPT"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Copies WorkInfo entries 0 to 5 into the six day labels, so each selected day needs at
        /// least six values, as ShowMonthStat supplies.
        /// </summary>
        private void wcMonStat_DoWCSelDay(WorkDay wd)
        {
            this.lblBookings.Text = wd.WorkInfo[0];
            this.lblSumDayBook.Text = wd.WorkInfo[1];
            this.lblUnBook.Text = wd.WorkInfo[2];
            this.lblWorkTime.Text = wd.WorkInfo[3];
            this.lblWorkEff.Text = wd.WorkInfo[4];
            this.lblWorkNum.Text = wd.WorkInfo[5];
        }

        /// <summary>
        /// Parses m_StatMonth as a year and month and steps back one month. For example, "201401"
        /// becomes "201312".
        /// </summary>
        private void llPrevMon_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DateTime nowMon = new DateTime(Convert.ToInt32(m_StatMonth.Substring(0, 4)),
                Convert.ToInt32(m_StatMonth.Substring(4)), 1);
            DateTime prevMon = nowMon.AddMonths(-1);
            ShowMonthStat(prevMon.ToString("yyyyMM"));
        }

        /// <summary>
        /// Blocks the move when the first day of the next month is after the current time. When
        /// viewing September in mid-October, October 1 is allowed; when viewing October, November 1
        /// is refused.
        /// </summary>
        private void llNextMon_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DateTime nowMon = new DateTime(Convert.ToInt32(m_StatMonth.Substring(0, 4)),
                Convert.ToInt32(m_StatMonth.Substring(4)), 1);
            DateTime nextMon = nowMon.AddMonths(1);
            if (nextMon > DateTime.Now)
            {
                System.Windows.Forms.MessageBox.Show("不能显示未来月的统计信息", StrDic.GetStr("ERR"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            ShowMonthStat(nextMon.ToString("yyyyMM"));
        }

        #region Component Designer generated code
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container when disposing, then lets the base control release
            // its children.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout and attaches every event handler used above. The tab control is
        /// left-aligned and owner-drawn, and pages are added as booking, my booking, then monthly
        /// report, matching the index checks in tcMain_SelectedIndexChanged.
        /// </summary>
        private void InitializeComponent()
        {
            label8 = new Label();
            tcMain = new TabControl();
            tpBooking = new TabPage();
            label3 = new Label();
            lblWorkDay = new Label();
            pbHelp = new PictureBox();
            pbRule = new PictureBox();
            label1 = new Label();
            btnRefresh = new Button();
            btnMKBookiing = new Button();
            groupBox14 = new GroupBox();
            label38 = new Label();
            pictureBox29 = new PictureBox();
            pictureBox8 = new PictureBox();
            pictureBox7 = new PictureBox();
            pictureBox6 = new PictureBox();
            label49 = new Label();
            label48 = new Label();
            label47 = new Label();
            tabPage11 = new TabPage();
            groupBox2 = new GroupBox();
            lblWorkHour = new Label();
            lblLongWorkDay = new Label();
            rdBooking = new UCRuleDay();
            label62 = new Label();
            label63 = new Label();
            label61 = new Label();
            label60 = new Label();
            btnCancelBooking = new Button();
            tbCancelReason = new TextBox();
            label65 = new Label();
            tpMonthStat = new TabPage();
            lblStatMonth = new Label();
            llNextMon = new LinkLabel();
            llPrevMon = new LinkLabel();
            pictureBox1 = new PictureBox();
            groupBox1 = new GroupBox();
            lblWorkNum = new Label();
            label20 = new Label();
            label19 = new Label();
            label16 = new Label();
            label17 = new Label();
            label18 = new Label();
            label15 = new Label();
            label14 = new Label();
            label13 = new Label();
            label12 = new Label();
            lblMonSumHour = new Label();
            lblWorkEff = new Label();
            lblMonAvgUnit = new Label();
            lblWorkTime = new Label();
            lblMonSumUnit = new Label();
            lblUnBook = new Label();
            lblSumDayBook = new Label();
            lblBookings = new Label();
            wcMonStat = new UCWorkCalendar();
            label57 = new Label();
            lblDay = new Label();
            btnPlanOK = new Button();
            shMyHours = new UCSelHours();
            lblWorkUnits = new Label();
            lblWorkNote = new Label();
            tcMain.SuspendLayout();
            tpBooking.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pbHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pbRule)).BeginInit();
            groupBox14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox29)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox6)).BeginInit();
            tabPage11.SuspendLayout();
            groupBox2.SuspendLayout();
            tpMonthStat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label8.ForeColor = System.Drawing.Color.OrangeRed;
            label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label8.Location = new System.Drawing.Point(4, 44);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(177, 15);
            label8.TabIndex = 7;
            label8.Text = "☀ 请标注您一周的首选工作时段";
            // 
            // tcMain
            // 
            tcMain.Alignment = TabAlignment.Left;
            tcMain.Controls.Add(tpBooking);
            tcMain.Controls.Add(tabPage11);
            tcMain.Controls.Add(tpMonthStat);
            tcMain.DrawMode = TabDrawMode.OwnerDrawFixed;
            tcMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            tcMain.Location = new System.Drawing.Point(284, 6);
            tcMain.Multiline = true;
            tcMain.Name = "tcMain";
            tcMain.RightToLeftLayout = true;
            tcMain.SelectedIndex = 0;
            tcMain.Size = new System.Drawing.Size(664, 546);
            tcMain.TabIndex = 9;
            tcMain.SelectedIndexChanged += new EventHandler(tcMain_SelectedIndexChanged);
            tcMain.DrawItem += new DrawItemEventHandler(tcMain_DrawItem);
            // 
            // tpBooking
            // 
            tpBooking.BorderStyle = BorderStyle.FixedSingle;
            tpBooking.Controls.Add(lblWorkNote);
            tpBooking.Controls.Add(lblWorkUnits);
            tpBooking.Controls.Add(label3);
            tpBooking.Controls.Add(lblWorkDay);
            tpBooking.Controls.Add(pbHelp);
            tpBooking.Controls.Add(pbRule);
            tpBooking.Controls.Add(label1);
            tpBooking.Controls.Add(btnRefresh);
            tpBooking.Controls.Add(btnMKBookiing);
            tpBooking.Controls.Add(groupBox14);
            tpBooking.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.05F);
            tpBooking.Location = new System.Drawing.Point(24, 4);
            tpBooking.Margin = new Padding(0);
            tpBooking.Name = "tpBooking";
            tpBooking.Size = new System.Drawing.Size(636, 538);
            tpBooking.TabIndex = 0;
            tpBooking.Text = "当 日 可 预 约 时 段　 ";
            tpBooking.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.BackColor = System.Drawing.Color.Transparent;
            label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label3.ForeColor = System.Drawing.SystemColors.HotTrack;
            label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label3.Location = new System.Drawing.Point(542, 50);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(72, 15);
            label3.TabIndex = 41;
            label3.Text = "预约工作日";
            // 
            // lblWorkDay
            // 
            lblWorkDay.AutoSize = true;
            lblWorkDay.BackColor = System.Drawing.Color.Transparent;
            lblWorkDay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblWorkDay.ForeColor = System.Drawing.SystemColors.HotTrack;
            lblWorkDay.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblWorkDay.Location = new System.Drawing.Point(530, 71);
            lblWorkDay.Name = "lblWorkDay";
            lblWorkDay.Size = new System.Drawing.Size(94, 13);
            lblWorkDay.TabIndex = 40;
            lblWorkDay.Text = "10月30日 星期一";
            // 
            // pbHelp
            // 
            pbHelp.Image = Properties.Resources.booking_help;
            pbHelp.Location = new System.Drawing.Point(582, 18);
            pbHelp.Name = "pbHelp";
            pbHelp.Size = new System.Drawing.Size(26, 26);
            pbHelp.TabIndex = 39;
            pbHelp.TabStop = false;
            pbHelp.Click += new EventHandler(pbHelp_Click);
            pbHelp.MouseEnter += new EventHandler(pbHelp_MouseEnter);
            pbHelp.MouseLeave += new EventHandler(pbHelp_MouseLeave);
            // 
            // pbRule
            // 
            pbRule.Image = Properties.Resources.Booking_info;
            pbRule.Location = new System.Drawing.Point(545, 18);
            pbRule.Name = "pbRule";
            pbRule.Size = new System.Drawing.Size(26, 26);
            pbRule.TabIndex = 38;
            pbRule.TabStop = false;
            pbRule.Click += new EventHandler(pbRule_Click);
            pbRule.MouseEnter += new EventHandler(pbRule_MouseEnter);
            pbRule.MouseLeave += new EventHandler(pbRule_MouseLeave);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.PaleTurquoise;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label1.Location = new System.Drawing.Point(23, 153);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(19, 221);
            label1.TabIndex = 37;
            label1.Text = "\r\n　\r\n　\r\n开\r\n\r\n放\r\n\r\n预\r\n\r\n约\r\n\r\n时\r\n\r\n段\r\n　\r\n　\r\n\r\n";
            // 
            // btnRefresh
            // 
            btnRefresh.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            btnRefresh.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            btnRefresh.Location = new System.Drawing.Point(423, 486);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new System.Drawing.Size(90, 28);
            btnRefresh.TabIndex = 3;
            btnRefresh.Text = "刷新预约信息";
            btnRefresh.UseVisualStyleBackColor = true;
            btnRefresh.Click += new EventHandler(btnRefresh_Click);
            // 
            // btnMKBookiing
            // 
            btnMKBookiing.BackColor = System.Drawing.Color.PowderBlue;
            btnMKBookiing.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            btnMKBookiing.Location = new System.Drawing.Point(524, 486);
            btnMKBookiing.Name = "btnMKBookiing";
            btnMKBookiing.Size = new System.Drawing.Size(90, 28);
            btnMKBookiing.TabIndex = 4;
            btnMKBookiing.Text = "预 约 申 请";
            btnMKBookiing.UseVisualStyleBackColor = false;
            btnMKBookiing.Click += new EventHandler(btnMKBookiing_Click);
            // 
            // groupBox14
            // 
            groupBox14.BackColor = System.Drawing.Color.Transparent;
            groupBox14.Controls.Add(label38);
            groupBox14.Controls.Add(pictureBox29);
            groupBox14.Controls.Add(pictureBox8);
            groupBox14.Controls.Add(pictureBox7);
            groupBox14.Controls.Add(pictureBox6);
            groupBox14.Controls.Add(label49);
            groupBox14.Controls.Add(label48);
            groupBox14.Controls.Add(label47);
            groupBox14.Location = new System.Drawing.Point(20, 11);
            groupBox14.Name = "groupBox14";
            groupBox14.Size = new System.Drawing.Size(504, 73);
            groupBox14.TabIndex = 31;
            groupBox14.TabStop = false;
            groupBox14.Text = "预约状态图例";
            // 
            // label38
            // 
            label38.AutoSize = true;
            label38.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label38.Location = new System.Drawing.Point(300, 36);
            label38.Name = "label38";
            label38.Size = new System.Drawing.Size(67, 13);
            label38.TabIndex = 8;
            label38.Text = "预约已确认";
            // 
            // pictureBox29
            // 
            pictureBox29.Image = Properties.Resources.booking_confirm;
            pictureBox29.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            pictureBox29.Location = new System.Drawing.Point(265, 27);
            pictureBox29.Name = "pictureBox29";
            pictureBox29.Size = new System.Drawing.Size(32, 32);
            pictureBox29.TabIndex = 7;
            pictureBox29.TabStop = false;
            // 
            // pictureBox8
            // 
            pictureBox8.Image = Properties.Resources.booking_no;
            pictureBox8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            pictureBox8.Location = new System.Drawing.Point(388, 28);
            pictureBox8.Name = "pictureBox8";
            pictureBox8.Size = new System.Drawing.Size(32, 32);
            pictureBox8.TabIndex = 6;
            pictureBox8.TabStop = false;
            // 
            // pictureBox7
            // 
            pictureBox7.Image = Properties.Resources.booking;
            pictureBox7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            pictureBox7.Location = new System.Drawing.Point(115, 28);
            pictureBox7.Name = "pictureBox7";
            pictureBox7.Size = new System.Drawing.Size(32, 32);
            pictureBox7.TabIndex = 5;
            pictureBox7.TabStop = false;
            // 
            // pictureBox6
            // 
            pictureBox6.Image = Properties.Resources.booking_yes;
            pictureBox6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            pictureBox6.Location = new System.Drawing.Point(20, 27);
            pictureBox6.Name = "pictureBox6";
            pictureBox6.Size = new System.Drawing.Size(32, 32);
            pictureBox6.TabIndex = 4;
            pictureBox6.TabStop = false;
            // 
            // label49
            // 
            label49.AutoSize = true;
            label49.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label49.Location = new System.Drawing.Point(150, 36);
            label49.Name = "label49";
            label49.Size = new System.Drawing.Size(103, 13);
            label49.TabIndex = 3;
            label49.Text = "已预约（未审核）";
            // 
            // label48
            // 
            label48.AutoSize = true;
            label48.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label48.Location = new System.Drawing.Point(57, 36);
            label48.Name = "label48";
            label48.Size = new System.Drawing.Size(43, 13);
            label48.TabIndex = 2;
            label48.Text = "可预约";
            // 
            // label47
            // 
            label47.AutoSize = true;
            label47.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label47.Location = new System.Drawing.Point(422, 36);
            label47.Name = "label47";
            label47.Size = new System.Drawing.Size(55, 13);
            label47.TabIndex = 1;
            label47.Text = "预约已满";
            // 
            // tabPage11
            // 
            tabPage11.Controls.Add(groupBox2);
            tabPage11.Controls.Add(btnCancelBooking);
            tabPage11.Controls.Add(tbCancelReason);
            tabPage11.Controls.Add(label65);
            tabPage11.Location = new System.Drawing.Point(24, 4);
            tabPage11.Name = "tabPage11";
            tabPage11.Padding = new Padding(3);
            tabPage11.Size = new System.Drawing.Size(636, 538);
            tabPage11.TabIndex = 2;
            tabPage11.Text = "我 的 预 约 　";
            tabPage11.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(lblWorkHour);
            groupBox2.Controls.Add(lblLongWorkDay);
            groupBox2.Controls.Add(rdBooking);
            groupBox2.Controls.Add(label62);
            groupBox2.Controls.Add(label63);
            groupBox2.Controls.Add(label61);
            groupBox2.Controls.Add(label60);
            groupBox2.Location = new System.Drawing.Point(17, 25);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(595, 217);
            groupBox2.TabIndex = 99;
            groupBox2.TabStop = false;
            // 
            // lblWorkHour
            // 
            lblWorkHour.AutoSize = true;
            lblWorkHour.Location = new System.Drawing.Point(322, 76);
            lblWorkHour.Name = "lblWorkHour";
            lblWorkHour.Size = new System.Drawing.Size(38, 15);
            lblWorkHour.TabIndex = 96;
            lblWorkHour.Text = "3小时";
            // 
            // lblLongWorkDay
            // 
            lblLongWorkDay.AutoSize = true;
            lblLongWorkDay.Location = new System.Drawing.Point(74, 33);
            lblLongWorkDay.Name = "lblLongWorkDay";
            lblLongWorkDay.Size = new System.Drawing.Size(147, 15);
            lblLongWorkDay.TabIndex = 95;
            lblLongWorkDay.Text = "2013年10月30日　星期三";
            // 
            // rdBooking
            // 
            rdBooking.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            rdBooking.Location = new System.Drawing.Point(73, 111);
            rdBooking.Name = "rdBooking";
            rdBooking.Size = new System.Drawing.Size(508, 45);
            rdBooking.TabIndex = 94;
            // 
            // label62
            // 
            label62.AutoSize = true;
            label62.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label62.Location = new System.Drawing.Point(251, 76);
            label62.Name = "label62";
            label62.Size = new System.Drawing.Size(67, 15);
            label62.TabIndex = 5;
            label62.Text = "预约时长：";
            // 
            // label63
            // 
            label63.AutoSize = true;
            label63.BackColor = System.Drawing.Color.DeepSkyBlue;
            label63.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            label63.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label63.Location = new System.Drawing.Point(228, -1);
            label63.Margin = new Padding(6, 6, 6, 6);
            label63.Name = "label63";
            label63.Padding = new Padding(6, 6, 6, 6);
            label63.Size = new System.Drawing.Size(139, 27);
            label63.TabIndex = 93;
            label63.Text = "我的预处理作业预约表";
            // 
            // label61
            // 
            label61.AutoSize = true;
            label61.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label61.Location = new System.Drawing.Point(4, 122);
            label61.Name = "label61";
            label61.Size = new System.Drawing.Size(67, 15);
            label61.TabIndex = 2;
            label61.Text = "预约时段：";
            // 
            // label60
            // 
            label60.AutoSize = true;
            label60.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label60.Location = new System.Drawing.Point(6, 33);
            label60.Name = "label60";
            label60.Size = new System.Drawing.Size(67, 15);
            label60.TabIndex = 1;
            label60.Text = "预约日期：";
            // 
            // btnCancelBooking
            // 
            btnCancelBooking.BackColor = System.Drawing.Color.PaleTurquoise;
            btnCancelBooking.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            btnCancelBooking.Location = new System.Drawing.Point(512, 477);
            btnCancelBooking.Name = "btnCancelBooking";
            btnCancelBooking.Size = new System.Drawing.Size(100, 28);
            btnCancelBooking.TabIndex = 97;
            btnCancelBooking.Text = "申请取消预约";
            btnCancelBooking.UseVisualStyleBackColor = false;
            btnCancelBooking.Click += new EventHandler(btnCancelBooking_Click);
            // 
            // tbCancelReason
            // 
            tbCancelReason.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            tbCancelReason.BackColor = System.Drawing.SystemColors.ControlLight;
            tbCancelReason.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            tbCancelReason.Location = new System.Drawing.Point(17, 293);
            tbCancelReason.Multiline = true;
            tbCancelReason.Name = "tbCancelReason";
            tbCancelReason.ScrollBars = ScrollBars.Both;
            tbCancelReason.Size = new System.Drawing.Size(595, 165);
            tbCancelReason.TabIndex = 96;
            // 
            // label65
            // 
            label65.AutoSize = true;
            label65.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label65.Location = new System.Drawing.Point(14, 260);
            label65.Name = "label65";
            label65.Size = new System.Drawing.Size(283, 15);
            label65.TabIndex = 95;
            label65.Text = "如果需要取消预约，请详细填写申请取消预约的理由";
            // 
            // tpMonthStat
            // 
            tpMonthStat.Controls.Add(lblStatMonth);
            tpMonthStat.Controls.Add(llNextMon);
            tpMonthStat.Controls.Add(llPrevMon);
            tpMonthStat.Controls.Add(pictureBox1);
            tpMonthStat.Controls.Add(groupBox1);
            tpMonthStat.Controls.Add(wcMonStat);
            tpMonthStat.Controls.Add(label57);
            tpMonthStat.Location = new System.Drawing.Point(24, 4);
            tpMonthStat.Name = "tpMonthStat";
            tpMonthStat.Size = new System.Drawing.Size(636, 538);
            tpMonthStat.TabIndex = 3;
            tpMonthStat.Text = "月 度 报 告 　";
            tpMonthStat.UseVisualStyleBackColor = true;
            // 
            // lblStatMonth
            // 
            lblStatMonth.AutoSize = true;
            lblStatMonth.Location = new System.Drawing.Point(276, 341);
            lblStatMonth.Name = "lblStatMonth";
            lblStatMonth.Size = new System.Drawing.Size(13, 15);
            lblStatMonth.TabIndex = 14;
            lblStatMonth.Text = "  ";
            // 
            // llNextMon
            // 
            llNextMon.ActiveLinkColor = System.Drawing.Color.DarkBlue;
            llNextMon.AutoSize = true;
            llNextMon.BackColor = System.Drawing.Color.PaleTurquoise;
            llNextMon.DisabledLinkColor = System.Drawing.Color.Gray;
            llNextMon.ForeColor = System.Drawing.Color.DarkBlue;
            llNextMon.LinkColor = System.Drawing.Color.DarkBlue;
            llNextMon.Location = new System.Drawing.Point(568, 341);
            llNextMon.Name = "llNextMon";
            llNextMon.Size = new System.Drawing.Size(57, 15);
            llNextMon.TabIndex = 13;
            llNextMon.TabStop = true;
            llNextMon.Text = "下一月>>";
            llNextMon.LinkClicked += new LinkLabelLinkClickedEventHandler(llNextMon_LinkClicked);
            // 
            // llPrevMon
            // 
            llPrevMon.ActiveLinkColor = System.Drawing.Color.DarkBlue;
            llPrevMon.AutoSize = true;
            llPrevMon.BackColor = System.Drawing.Color.PaleTurquoise;
            llPrevMon.DisabledLinkColor = System.Drawing.Color.Gray;
            llPrevMon.ForeColor = System.Drawing.Color.DarkBlue;
            llPrevMon.LinkColor = System.Drawing.Color.DarkBlue;
            llPrevMon.Location = new System.Drawing.Point(27, 341);
            llPrevMon.Name = "llPrevMon";
            llPrevMon.Size = new System.Drawing.Size(57, 15);
            llPrevMon.TabIndex = 12;
            llPrevMon.TabStop = true;
            llPrevMon.Text = "<<上一月";
            llPrevMon.VisitedLinkColor = System.Drawing.Color.SteelBlue;
            llPrevMon.LinkClicked += new LinkLabelLinkClickedEventHandler(llPrevMon_LinkClicked);
            // 
            // pictureBox1
            // 
            pictureBox1.Image = Properties.Resources.booking_month_stat;
            pictureBox1.Location = new System.Drawing.Point(0, 1);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(636, 30);
            pictureBox1.TabIndex = 11;
            pictureBox1.TabStop = false;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(lblWorkNum);
            groupBox1.Controls.Add(label20);
            groupBox1.Controls.Add(label19);
            groupBox1.Controls.Add(label16);
            groupBox1.Controls.Add(label17);
            groupBox1.Controls.Add(label18);
            groupBox1.Controls.Add(label15);
            groupBox1.Controls.Add(label14);
            groupBox1.Controls.Add(label13);
            groupBox1.Controls.Add(label12);
            groupBox1.Controls.Add(lblMonSumHour);
            groupBox1.Controls.Add(lblWorkEff);
            groupBox1.Controls.Add(lblMonAvgUnit);
            groupBox1.Controls.Add(lblWorkTime);
            groupBox1.Controls.Add(lblMonSumUnit);
            groupBox1.Controls.Add(lblUnBook);
            groupBox1.Controls.Add(lblSumDayBook);
            groupBox1.Controls.Add(lblBookings);
            groupBox1.Location = new System.Drawing.Point(30, 365);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(601, 147);
            groupBox1.TabIndex = 10;
            groupBox1.TabStop = false;
            // 
            // lblWorkNum
            // 
            lblWorkNum.AutoSize = true;
            lblWorkNum.ForeColor = System.Drawing.Color.Navy;
            lblWorkNum.Location = new System.Drawing.Point(425, 68);
            lblWorkNum.Name = "lblWorkNum";
            lblWorkNum.Size = new System.Drawing.Size(43, 15);
            lblWorkNum.TabIndex = 21;
            lblWorkNum.Text = "作业量";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.ForeColor = System.Drawing.Color.LightSkyBlue;
            label20.Location = new System.Drawing.Point(407, 68);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(22, 15);
            label20.TabIndex = 20;
            label20.Text = "■ ";
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.ForeColor = System.Drawing.Color.LightSkyBlue;
            label19.Location = new System.Drawing.Point(407, 107);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(22, 15);
            label19.TabIndex = 19;
            label19.Text = "■ ";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.ForeColor = System.Drawing.Color.LightSkyBlue;
            label16.Location = new System.Drawing.Point(208, 68);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(22, 15);
            label16.TabIndex = 18;
            label16.Text = "■ ";
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.ForeColor = System.Drawing.Color.LightSkyBlue;
            label17.Location = new System.Drawing.Point(208, 107);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(22, 15);
            label17.TabIndex = 17;
            label17.Text = "■ ";
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.ForeColor = System.Drawing.Color.LightSkyBlue;
            label18.Location = new System.Drawing.Point(208, 30);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(22, 15);
            label18.TabIndex = 16;
            label18.Text = "■ ";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.ForeColor = System.Drawing.Color.LightSkyBlue;
            label15.Location = new System.Drawing.Point(21, 68);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(22, 15);
            label15.TabIndex = 15;
            label15.Text = "■ ";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.ForeColor = System.Drawing.Color.LightSkyBlue;
            label14.Location = new System.Drawing.Point(21, 107);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(22, 15);
            label14.TabIndex = 14;
            label14.Text = "■ ";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.ForeColor = System.Drawing.Color.LightSkyBlue;
            label13.Location = new System.Drawing.Point(407, 30);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(22, 15);
            label13.TabIndex = 13;
            label13.Text = "■ ";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.ForeColor = System.Drawing.Color.LightSkyBlue;
            label12.Location = new System.Drawing.Point(21, 30);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(22, 15);
            label12.TabIndex = 12;
            label12.Text = "■ ";
            // 
            // lblMonSumHour
            // 
            lblMonSumHour.AutoSize = true;
            lblMonSumHour.ForeColor = System.Drawing.Color.Navy;
            lblMonSumHour.Location = new System.Drawing.Point(230, 107);
            lblMonSumHour.Name = "lblMonSumHour";
            lblMonSumHour.Size = new System.Drawing.Size(143, 15);
            lblMonSumHour.TabIndex = 11;
            lblMonSumHour.Text = "完成累计工作时间XX小时";
            // 
            // lblWorkEff
            // 
            lblWorkEff.AutoSize = true;
            lblWorkEff.ForeColor = System.Drawing.Color.Navy;
            lblWorkEff.Location = new System.Drawing.Point(230, 68);
            lblWorkEff.Name = "lblWorkEff";
            lblWorkEff.Size = new System.Drawing.Size(55, 15);
            lblWorkEff.TabIndex = 10;
            lblWorkEff.Text = "作业效率";
            // 
            // lblMonAvgUnit
            // 
            lblMonAvgUnit.AutoSize = true;
            lblMonAvgUnit.ForeColor = System.Drawing.Color.Navy;
            lblMonAvgUnit.Location = new System.Drawing.Point(425, 107);
            lblMonAvgUnit.Name = "lblMonAvgUnit";
            lblMonAvgUnit.Size = new System.Drawing.Size(131, 15);
            lblMonAvgUnit.TabIndex = 9;
            lblMonAvgUnit.Text = "当月人均作业时段XX个";
            // 
            // lblWorkTime
            // 
            lblWorkTime.AutoSize = true;
            lblWorkTime.ForeColor = System.Drawing.Color.Navy;
            lblWorkTime.Location = new System.Drawing.Point(40, 68);
            lblWorkTime.Name = "lblWorkTime";
            lblWorkTime.Size = new System.Drawing.Size(106, 15);
            lblWorkTime.TabIndex = 8;
            lblWorkTime.Text = "作业时间X.XX小时";
            // 
            // lblMonSumUnit
            // 
            lblMonSumUnit.AutoSize = true;
            lblMonSumUnit.ForeColor = System.Drawing.Color.Navy;
            lblMonSumUnit.Location = new System.Drawing.Point(40, 107);
            lblMonSumUnit.Name = "lblMonSumUnit";
            lblMonSumUnit.Size = new System.Drawing.Size(119, 15);
            lblMonSumUnit.TabIndex = 7;
            lblMonSumUnit.Text = "当月累计预约时段XX";
            // 
            // lblUnBook
            // 
            lblUnBook.AutoSize = true;
            lblUnBook.ForeColor = System.Drawing.Color.Navy;
            lblUnBook.Location = new System.Drawing.Point(425, 30);
            lblUnBook.Name = "lblUnBook";
            lblUnBook.Size = new System.Drawing.Size(99, 15);
            lblUnBook.TabIndex = 6;
            lblUnBook.Text = "有X个未预约时段";
            // 
            // lblSumDayBook
            // 
            lblSumDayBook.AutoSize = true;
            lblSumDayBook.ForeColor = System.Drawing.Color.Navy;
            lblSumDayBook.Location = new System.Drawing.Point(230, 30);
            lblSumDayBook.Name = "lblSumDayBook";
            lblSumDayBook.Size = new System.Drawing.Size(95, 15);
            lblSumDayBook.TabIndex = 5;
            lblSumDayBook.Text = "总预约时段XX个";
            // 
            // lblBookings
            // 
            lblBookings.AutoSize = true;
            lblBookings.ForeColor = System.Drawing.Color.Navy;
            lblBookings.Location = new System.Drawing.Point(40, 30);
            lblBookings.Name = "lblBookings";
            lblBookings.Size = new System.Drawing.Size(75, 15);
            lblBookings.TabIndex = 4;
            lblBookings.Text = "预约时段X个";
            // 
            // wcMonStat
            // 
            wcMonStat.BackColor = System.Drawing.Color.Transparent;
            wcMonStat.Location = new System.Drawing.Point(0, 34);
            wcMonStat.Name = "wcMonStat";
            wcMonStat.Size = new System.Drawing.Size(636, 298);
            wcMonStat.TabIndex = 3;
            // 
            // label57
            // 
            label57.AutoSize = true;
            label57.BackColor = System.Drawing.Color.LightSkyBlue;
            label57.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            label57.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label57.Location = new System.Drawing.Point(5, 372);
            label57.Margin = new Padding(3, 3, 3, 3);
            label57.Name = "label57";
            label57.Padding = new Padding(3, 3, 3, 3);
            label57.Size = new System.Drawing.Size(25, 141);
            label57.TabIndex = 2;
            label57.Text = "\r\n详\r\n\r\n细\r\n\r\n内\r\n\r\n容\r\n\r\n";
            // 
            // lblDay
            // 
            lblDay.AutoSize = true;
            lblDay.BackColor = System.Drawing.Color.DeepSkyBlue;
            lblDay.BorderStyle = BorderStyle.Fixed3D;
            lblDay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblDay.ForeColor = System.Drawing.Color.SeaShell;
            lblDay.Location = new System.Drawing.Point(3, 11);
            lblDay.Name = "lblDay";
            lblDay.Size = new System.Drawing.Size(271, 22);
            lblDay.TabIndex = 10;
            lblDay.Text = "今天是2013年10月25日　  星期五";
            // 
            // btnPlanOK
            // 
            btnPlanOK.BackColor = System.Drawing.Color.Azure;
            btnPlanOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            btnPlanOK.Location = new System.Drawing.Point(204, 39);
            btnPlanOK.Name = "btnPlanOK";
            btnPlanOK.Size = new System.Drawing.Size(68, 26);
            btnPlanOK.TabIndex = 11;
            btnPlanOK.Text = "确定时段";
            btnPlanOK.UseVisualStyleBackColor = false;
            btnPlanOK.Click += new EventHandler(btnPlanOK_Click);
            // 
            // shMyHours
            // 
            shMyHours.AutoScroll = true;
            shMyHours.BackColor = System.Drawing.Color.Transparent;
            shMyHours.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            shMyHours.Location = new System.Drawing.Point(6, 71);
            shMyHours.Margin = new Padding(3, 4, 3, 4);
            shMyHours.MinimumSize = new System.Drawing.Size(100, 93);
            shMyHours.Name = "shMyHours";
            shMyHours.Size = new System.Drawing.Size(266, 475);
            shMyHours.TabIndex = 8;
            // 
            // lblWorkUnits
            // 
            lblWorkUnits.AutoSize = true;
            lblWorkUnits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblWorkUnits.ForeColor = System.Drawing.Color.OrangeRed;
            lblWorkUnits.Location = new System.Drawing.Point(37, 501);
            lblWorkUnits.Name = "lblWorkUnits";
            lblWorkUnits.Size = new System.Drawing.Size(203, 13);
            lblWorkUnits.TabIndex = 42;
            lblWorkUnits.Text = "注：每日允许的预约时段为1至5个";
            // 
            // lblWorkNote
            // 
            lblWorkNote.AutoSize = true;
            lblWorkNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblWorkNote.ForeColor = System.Drawing.Color.OrangeRed;
            lblWorkNote.Location = new System.Drawing.Point(37, 474);
            lblWorkNote.Name = "lblWorkNote";
            lblWorkNote.Size = new System.Drawing.Size(11, 13);
            lblWorkNote.TabIndex = 43;
            lblWorkNote.Text = " ";
            // 
            // UCPlan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(btnPlanOK);
            this.Controls.Add(lblDay);
            this.Controls.Add(tcMain);
            this.Controls.Add(shMyHours);
            this.Controls.Add(label8);
            this.Name = "UCPlan";
            this.Size = new System.Drawing.Size(953, 550);
            this.Load += new EventHandler(UCPlan_Load);
            tcMain.ResumeLayout(false);
            tpBooking.ResumeLayout(false);
            tpBooking.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pbHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pbRule)).EndInit();
            groupBox14.ResumeLayout(false);
            groupBox14.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox29)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox6)).EndInit();
            tabPage11.ResumeLayout(false);
            tabPage11.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            tpMonthStat.ResumeLayout(false);
            tpMonthStat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }

}
