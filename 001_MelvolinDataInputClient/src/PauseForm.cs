/*
 * Shows how long a pause has lasted and an analog clock of the current time. Loading restarts the
 * stopwatch and starts the one-second timer. Each tick rewrites the elapsed-time label in the
 * language set by My.Language and re-aims the clock hands. Pressing Enter, caught at form level
 * because KeyPreview is on, or the hidden start button stops both and closes the form.
 */
using System;
using System.Diagnostics; //不要缺少这个，stopwatch须有
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 暂停等待也顺便统计一下
    /// </summary>
    public partial class PauseForm : Form
    {
        /// <summary>
        /// 需要统计所花的时间
        /// </summary>
        Stopwatch mStopWatch;

        //此处输出的记录要三国语言
        private String timeFormat = "已暂停{0}小时{1}分{2}秒，请按回车键再开始！";
        /// <summary>
        /// Each format takes hours, minutes and seconds as {0}, {1} and {2}, filled from the
        /// TimeSpan components, so a 25-hour pause shows as 1 hour.
        /// </summary>
        private String timeJPFormat = "一時休止…{0}時間{1}分{2}秒、作業を再開するにはEnterキーを押してください。";
        private String timeEnFormat = "Suspended {0} hour {1} minutes {2} seconds, Press Enter to start";

        public PauseForm()
        {
            InitializeComponent();
            mStopWatch = new Stopwatch();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Stopping the timer first keeps a late tick from rewriting the label while the form
            // closes.
            timer1.Stop(); //结束定时器
            mStopWatch.Stop();
            Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (My.Language == LanguageType.Jp)
            {
                lblTime.Text = String.Format(timeJPFormat, mStopWatch.Elapsed.Hours, mStopWatch.Elapsed.Minutes, mStopWatch.Elapsed.Seconds);
            }
            else if (My.Language == LanguageType.En)
            {
                lblTime.Text = String.Format(timeEnFormat, mStopWatch.Elapsed.Hours, mStopWatch.Elapsed.Minutes, mStopWatch.Elapsed.Seconds);
            }
            else
            {
                lblTime.Text = String.Format(timeFormat, mStopWatch.Elapsed.Hours, mStopWatch.Elapsed.Minutes, mStopWatch.Elapsed.Seconds);
            }
            CanculateTime();
        }

        private void PauseForm_Load(object sender, EventArgs e)
        {
            mStopWatch.Restart();
            // The label is filled here at once because the first tick only comes one second later.
            timer1.Start();
            if (My.Language == LanguageType.Jp)
            {
                this.Text = "一時休止";
                lblTime.Text = String.Format(timeJPFormat, mStopWatch.Elapsed.Hours, mStopWatch.Elapsed.Minutes, mStopWatch.Elapsed.Seconds);
            }
            else if (My.Language == LanguageType.En)
            {
                this.Text = "Suspend";
                lblTime.Text = String.Format(timeEnFormat, mStopWatch.Elapsed.Hours, mStopWatch.Elapsed.Minutes, mStopWatch.Elapsed.Seconds);
            }
            else
            {
                this.Text = "暂停";
                lblTime.Text = String.Format(timeFormat, mStopWatch.Elapsed.Hours, mStopWatch.Elapsed.Minutes, mStopWatch.Elapsed.Seconds);
            }
            CanculateTime();
        }
        private void CanculateTime()
        {
            TimeSpan span = DateTime.Now.TimeOfDay;
            // Degrees per unit are 30 per hour and 6 per minute or second, less 90; the +360 keeps
            // the value non-negative before the modulo. At 15:30:00 the hour value is
            // (465-90+360)%360 = 15 and the minute value is 90.
            this.clock1.Value_Hour = (int)((span.TotalHours * 30 - 90 + 360) % 360);
            // Whole minutes only, so the minute hand jumps once a minute while the hour hand moves
            // smoothly through TotalHours.
            this.clock1.Value_Minute = (span.Minutes * 6 - 90 + 360) % 360;
            this.clock1.Value_Second = (span.Seconds * 6 - 90 + 360) % 360;
        }
        private void PauseForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                btnOk_Click(sender, EventArgs.Empty);
                e.Handled = true;
            }
        }

    }
}
