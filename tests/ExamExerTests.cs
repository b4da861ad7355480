/*
 * Drives the ExamExerHost windows through scripted UI steps and checks what they leave behind.
 * Each test queues steps with When, Typing or Enter, then calls Run. Run shows a window on the
 * shared UI thread while a timer does three things: it answers message boxes, records their text
 * in m_Boxes, and posts the next step once that step's condition holds and nothing is busy. Typing
 * feeds key messages straight to the current input item through a reflected WndProc. The tests
 * then assert on the box texts, on results read from the forms, and on state left in the EEProc,
 * files or server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ExamExerHost;
using Melvolin.DataInput.Client;
using Melvolin.ZenvoTec.ExamExer;
using MELVOLIN.ZenvoTec.Utils;
using Xunit;

// 004 screens as examples/ExamExerHost joins them, on samples/004 (two images of one 4-digit
// item; exam answers 1234, 5678; the self-check batch was typed 2486, 1357) and the SOAP stand-in
// (SOAP_PORT or 8081; users zhang01 and li02 are this file's). 001 windows run on its UI thread.
[Collection("001")]
public class ExamExerTests
{
    /// <summary>
    /// Port of the local SOAP service used by the login and plan tests. The environment variable
    /// overrides the default.
    /// </summary>
    static readonly string Port = Environment.GetEnvironmentVariable("SOAP_PORT") ?? "8081";
    /// <summary>
    /// WndProc is protected, so Typing reaches it by reflection. Calling it directly handles each
    /// key message before the next one is sent, instead of queueing them.
    /// </summary>
    static readonly MethodInfo s_WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
    /// <summary>
    /// Text of every message box the Run timer answered, in order. Several tests compare the whole
    /// list, so any extra box breaks those asserts.
    /// </summary>
    readonly List<string> m_Boxes = new List<string>();
    /// <summary>
    /// Pending (ready, act) pairs. Run only ever looks at the head, so steps run strictly in queue
    /// order, and Run asserts that the queue drained.
    /// </summary>
    readonly Queue<KeyValuePair<Func<bool>, Action>> m_Steps = new Queue<KeyValuePair<Func<bool>, Action>>();
    /// <summary>
    /// The entry window last typed into. It lets EntryOpen wait for a new window rather than match
    /// the one a previous Typing step used.
    /// </summary>
    DataInput m_Typed;
    /// <summary>
    /// Set while a Typing step runs. DoEvents inside the typing loop lets timer ticks fire, and
    /// without this flag they could post the next step mid-string.
    /// </summary>
    bool m_Busy;

    public ExamExerTests()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "samples"))) dir = Path.GetDirectoryName(dir);
        Program.SampleDir = Path.Combine(dir, "samples", "004");
        // A new GUID-named work directory for each test instance, so files committed by one test
        // (such as commit/B001.data) do not mix with another's.
        Program.WorkDir = Path.Combine(Path.GetTempPath(), "ee" + Guid.NewGuid().ToString("N"));
    }

    // Adds a step: once ready() holds, act runs (posted, so it may open windows of its own).
    ExamExerTests When(Func<bool> ready, Action act)
    {
        m_Steps.Enqueue(new KeyValuePair<Func<bool>, Action>(ready, act));
        // Returning this lets tests chain steps; the chaining order is the running order.
        return this;
    }

    // A 001 entry window not typed into yet is open.
    bool EntryOpen()
    {
        // The m_Typed comparison keeps a second Typing step from matching the window the first one
        // already filled, e.g. until the second exam opens a new entry window.
        return My.MainForm != null && My.MainForm != m_Typed && My.MainForm.Visible && My.CurrentInputView != null;
    }

    // A step typing into the next 001 entry window that opens (after a second, for the speed).
    ExamExerTests Typing(string keys)
    {
        return When(EntryOpen, delegate
        {
            // Recorded before typing, so later EntryOpen checks skip this window even after the
            // typing ends.
            m_Typed = My.MainForm;
            m_Busy = true;
            Thread.Sleep(1100);
            foreach (char ch in keys)
            {
                // Each character is sent as WM_KEYDOWN, WM_CHAR, then WM_KEYUP (0x100, 0x102,
                // 0x101), the order Windows uses for a key press.
                foreach (int msg in new int[] { 0x100, 0x102, 0x101 })
                {
                    // A carriage return finishing the last item, or Escape, can close the view
                    // mid-string. The remaining messages are then dropped.
                    if (My.CurrentInputView == null) break;
                    // Re-read for every message, so after a carriage return moves to the next
                    // item, later keys go there.
                    Control item = (Control)My.CurrentInputView.ItemViews[My.CurItemIdx];
                    // WM_CHAR carries the character itself. Key down and up carry char.ToUpper(ch)
                    // as the key code: for digits and letters the upper-case character equals the
                    // virtual-key code, and '\r' (13) and '\x1b' (27) already equal Return and
                    // Escape.
                    s_WndProc.Invoke(item, new object[] { Message.Create(item.Handle, msg, (IntPtr)(msg == 0x102 ? ch : char.ToUpper(ch)), IntPtr.Zero) });
                    // Lets the window process what the keystroke triggered (moving to the next
                    // item, closing) before the next message arrives.
                    Application.DoEvents();
                }
            }
            m_Busy = false;
        });
    }

    // Runs show on the UI thread (which makes the windows there: their workers report back to the
    // thread that made the first window); a timer closes message boxes with Yes (keeping their text) and
    // posts the steps, one at a time while no box is open and no typing runs. A step waiting a
    // minute closes the windows and fails the test.
    void Run(Action show)
    {
        // Written from the UI delegate. The first failure is kept and rethrown on the calling
        // thread once the UI work returns.
        Exception error = null;
        // Time the last step was posted. The timeout counts from it, so each step gets its own
        // minute.
        DateTime last = DateTime.Now;
        DataInputTests.OnUi(delegate
        {
            Control poster = new Control();
            // The handle must exist for BeginInvoke. Posting through this hidden control runs a
            // step after the current tick returns.
            poster.CreateControl();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                bool box = false;
                // Copied with ToList because answering or closing forms changes OpenForms during
                // the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name != "MessageBoxForm") continue;
                    box = true;
                    // An answered box that has not closed yet still counts as open, which blocks
                    // steps, but its text is recorded only once.
                    if (f.DialogResult != DialogResult.None) continue;
                    // The box text is read from a non-public field by reflection.
                    m_Boxes.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    // Setting DialogResult on a modal form ends its dialog with that result.
                    f.DialogResult = DialogResult.Yes;
                }
                // Keeps the first exception, drops the remaining steps and closes every open form,
                // so nested ShowDialog calls return and show() can unwind.
                Action<Exception> fail = delegate (Exception e)
                {
                    error = error ?? e;
                    m_Busy = false;
                    m_Steps.Clear();
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
                };
                // With steps pending and none posted for 60 s, for example a condition that never
                // holds, the test fails and reports how many steps were left.
                if (m_Steps.Count > 0 && (DateTime.Now - last).TotalSeconds > 60) fail(new TimeoutException(m_Steps.Count + " steps left"));
                // A step is posted only when no box is open, no typing runs and its condition is
                // true; otherwise the tick just waits for the next one.
                if (box || m_Busy || m_Steps.Count == 0 || !m_Steps.Peek().Key()) return;
                Action act = m_Steps.Dequeue().Value;
                last = DateTime.Now;
                // Posted rather than run inline, so a step that opens a modal window does not
                // block this tick and the timer keeps answering boxes.
                poster.BeginInvoke((MethodInvoker)delegate
                {
                    try { act(); }
                    catch (Exception e) { fail(e); }
                });
            };
            timer.Start();
            // show() usually blocks in ShowDialog while the timer ticks inside its message loop.
            // The finally stops the timer however show ends.
            try { show(); }
            finally { timer.Dispose(); poster.Dispose(); }
        });
        // Wraps the step's exception, keeping its stack as the inner exception.
        if (error != null) throw new Exception("step failed", error);
        // Every queued step must have run; a window closed too early would leave some behind.
        Assert.Empty(m_Steps);
    }

    /// <summary>
    /// Finds the named button at any depth and presses it; an index error follows if the button is
    /// absent.
    /// </summary>
    static void Click(Control form, string name)
    {
        ((Button)form.Controls.Find(name, true)[0]).PerformClick();
    }

    static string Text(Control form, string name)
    {
        return form.Controls.Find(name, true)[0].Text;
    }

    static T Open<T>() where T : Control
    {
        // First tries a visible top-level form of type T, then a T placed directly on a visible
        // form, such as a UCPlan inside its window.
        return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)
            ?? Application.OpenForms.Cast<Form>().Where(f => f.Visible).SelectMany(f => f.Controls.OfType<T>()).FirstOrDefault();
    }

    static Loginfrm NewLogin(string port)
    {
        string cfg = Path.Combine(Path.GetTempPath(), "ee" + Guid.NewGuid().ToString("N") + ".ini");
        File.WriteAllText(cfg, "ServerAddress=127.0.0.1\nServerPort=" + port + "\n");
        Loginfrm login = new Loginfrm();
        login.ConfigFilePath = cfg;
        return login;
    }

    /// <summary>
    /// The login form being shown. The test assigns it inside Run before that form's Enter steps
    /// can match.
    /// </summary>
    Loginfrm m_Login;

    // Once boxes message boxes were seen (and the form is connected), types into it and presses the button.
    ExamExerTests Enter(int boxes, string user, string password, string button)
    {
        // Waits for the expected box count, the form still open, and OK enabled. Pressing Close
        // needs no enabled OK, as with the port that cannot connect.
        return When(() => m_Boxes.Count == boxes && m_Login.DialogResult == DialogResult.None && (m_Login.Controls["btnOK"].Enabled || button == "btnClose"), delegate
        {
            m_Login.Controls["txtUserID"].Text = user;
            m_Login.Controls["txtPassword"].Text = password;
            Click(m_Login, button);
        });
    }

    [Fact]
    public void LoginRefusedAndAccepted()
    {
        // Three logins. Port 1 adds the connect-failure box (1) and is closed. The real port adds
        // a box for the bad password (2), then accepts. The third attempt with the same user adds
        // the already-logged-in box (3) and is closed.
        Enter(1, "", "", "btnClose")
            .Enter(1, "zhang01", "bad", "btnOK")
            .Enter(2, "zhang01", "pass01", "btnOK")
            .Enter(2, "zhang01", "pass01", "btnOK")
            .Enter(3, "", "", "btnClose");
        List<string> results = new List<string>();
        Run(delegate
        {
            foreach (string port in new string[] { "1", Port, Port })
            {
                m_Login = NewLogin(port);
                // Cancelled logins have an empty token, giving "Cancel " with a trailing space.
                results.Add(m_Login.ShowDialog() + " " + m_Login.Token);
            }
        });
        Assert.Equal("Cancel ", results[0]);
        Assert.Matches("^OK [0-9a-f]{32}$", results[1]);
        Assert.Equal("Cancel ", results[2]);
        Assert.Equal(new[] { "连接服务器失败！", "用户名或密码，请重新输入！", "该用户已经登录，不能重复登录！" }, m_Boxes);
        // The token from the accepted login still works for a later call on the same client.
        Assert.NotNull(m_Login.WebSvr.GetResult("WPGetMyTime", results[1].Substring(3)));
    }

    // The example's exams and exercises in MainFrm, which on showing goes to tab and presses button.
    static MainFrm Main(EEProc proc, int tab, string button)
    {
        MainFrm frm = new MainFrm();
        frm.MyEEProc = proc;
        // Shown fires once the dialog is visible, so the tab switch and click run inside its modal
        // loop.
        frm.Shown += delegate
        {
            ((TabControl)frm.Controls["tcMain"]).SelectedIndex = tab;
            Click(frm, button);
        };
        return frm;
    }

    [Fact]
    public void ExamPassedThenFailedOnErrorsAndItsErrorsViewed()
    {
        EEProc proc = Program.NewEEProc(null, "");
        List<bool> passes = new List<bool>();
        // Collects the pass flag of each finished exam, in order.
        proc.DoExamPass += passes.Add;
        MainFrm frm = null;
        string rstKind = null, failText = null;
        // The first exam is typed correctly and passes. The exam button restarts it, and 1235
        // gives one error and a failure. btnView then opens the errors, its controller type is
        // noted, Escape closes it, and the main form is closed.
        Typing("1234\r5678\r")
            .When(() => passes.Count == 1, () => Click(frm, "btnExam"))
            .Typing("1235\r5678\r")
            .When(() => passes.Count == 2, delegate { failText = Text(frm, "lblStatus") + Text(frm, "tbExamRst"); Click(frm, "btnView"); })
            .When(EntryOpen, () => rstKind = My.MainForm.Controller.GetType().Name)
            .Typing("\x1b")
            .When(() => frm.Visible, () => frm.Close());
        Run(() => (frm = Main(proc, 0, "btnExam")).ShowDialog());
        Assert.Equal(new[] { true, false }, passes);
        Assert.Equal(1, proc.ExamList[0].ErrCnt);
        Assert.Contains("测试未通过", failText);
        Assert.Contains("错误数1，", failText);
        Assert.Equal("ControllerRST", rstKind);
    }

    [Fact]
    public void ExamBrokenOffShowsTheMainFormAgain()
    {
        EEProc proc = Program.NewEEProc(null, "");
        proc.AddCertTest(new CertTestInfo { ExamID = 3, Name = "2", IsExam = true });
        bool? passed = null;
        proc.DoExamPass += p => passed = p;
        MainFrm frm = null;
        string status = null;
        // Closing the entry window breaks the exam off. The main form comes back showing the
        // interrupted status, and DoExamPass never fires.
        When(EntryOpen, () => My.MainForm.Close())
            .When(() => frm.Visible, delegate { status = Text(frm, "lblStatus"); frm.Close(); });
        Run(() => (frm = Main(proc, 0, "btnExam")).ShowDialog());
        Assert.Equal("测试中断", status);
        Assert.Null(passed);
    }

    [Fact]
    public void ExerciseShowsItsResult()
    {
        EEProc proc = Program.NewEEProc(null, "");
        MainFrm frm = null;
        string result = null;
        // 5679 against the answer 5678 gives an error count of 1 in the exercise result.
        Typing("1234\r5679\r").When(() => Text(frm, "tbExerRst") != "", delegate { result = Text(frm, "tbExerRst"); frm.Close(); });
        // clicked again while its data is downloading
        Run(delegate { frm = Main(proc, 1, "btnExec"); frm.Shown += delegate { Click(frm, "btnExec"); }; frm.ShowDialog(); });
        Assert.StartsWith("错误数1", result);
        Assert.Contains("录入速度", result);
        Assert.Equal(1, proc.ExerList[0].ErrCnt);
    }

    // with a help file (the example's second argument) the help button downloads it through the
    // proxy (http_proxy in a run; here the help web stand-in, HELP_PORT or 8083) into the help folder.
    [Fact]
    public void HelpFileDownloadedIntoTheHelpFolder()
    {
        // HelpFile is set only around NewEEProc, so this proc gets it and later procs do not.
        Program.HelpFile = "ExamHelp.pdf";
        EEProc proc = Program.NewEEProc(null, "");
        Program.HelpFile = "";
        string file = Path.Combine(Application.StartupPath, "..", "temp", "RunEntry", "Forms", "ExamHelp.pdf");
        // Deleted first so that the wait condition only holds after a new download.
        File.Delete(file);
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        // The default proxy is process-wide, so it is replaced only for this run and restored in
        // the finally.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + (Environment.GetEnvironmentVariable("HELP_PORT") ?? "8083"));
        MainFrm frm = null;
        // Waits for the file and for the help button to be enabled again.
        When(() => File.Exists(file) && frm.Controls.Find("btnHelp", true)[0].Enabled, () => frm.Close());
        try { Run(() => (frm = Main(proc, 0, "btnHelp")).ShowDialog()); }
        finally { WebRequest.DefaultWebProxy = proxy; }
        // The downloaded file begins with the PDF header.
        Assert.StartsWith("%PDF", File.ReadAllText(file));
    }

    static EEProc s_Plan;

    // The example's EEProc on the stand-in, logged in as li02.
    static EEProc PlanProc()
    {
        // Cached in a static, so the plan tests share one login.
        if (s_Plan != null) return s_Plan;
        WebServiceMethod svr = new WebServiceMethod("http://127.0.0.1:" + Port + "/Service.asmx", "EMMainCtrlSvr", "Service");
        // The service must load before GetResult calls are made.
        Assert.True(svr.InvokeWebService(null));
        return s_Plan = Program.NewEEProc(svr, (string)svr.GetResult("DoLogin", "li02", "pass02"));
    }

    [Fact]
    public void PreferredHoursSavedAndReadBack()
    {
        EEProc proc = PlanProc();
        List<string> hours = new List<string> { "1", "0900", "1200", "3", "1330", "1500" };
        List<string> back = null;
        // The plan is ready once its day label shows today's date in the yyyy年MM月dd日 format.
        Func<bool> shown = () => Open<UCPlan>() != null && Text(Open<UCPlan>(), "lblDay").Contains(DateTime.Now.ToString("yyyy年MM月dd日"));
        When(shown, delegate
        {
            UCPlan plan = Open<UCPlan>();
            ((UCSelHours)plan.Controls["shMyHours"]).SetInfo(hours);
            Click(plan, "btnPlanOK");
            plan.FindForm().Close();
        });
        Run(() => Program.ShowPlan(proc));
        When(shown, delegate { back = ((UCSelHours)Open<UCPlan>().Controls["shMyHours"]).GetInfo(); Open<UCPlan>().FindForm().Close(); });
        // A second run opens a new plan window, which reads the saved hours back.
        Run(() => Program.ShowPlan(proc));
        Assert.Equal(new[] { "一周首选工作时段已经成功更新。" }, m_Boxes);
        Assert.Equal(hours, back);
    }

    [Fact]
    public void SlotBookedShownAndCancelled()
    {
        EEProc proc = PlanProc();
        List<int> status = new List<int>();
        string hours = null, month = null, zoom = null;
        // Waits for the five day cells on the booking tab.
        When(() => Open<UCPlan>() != null && Open<UCPlan>().Controls.Find("tpBooking", true)[0].Controls.OfType<UCPlanCell>().Count() == 5, delegate
        {
            UCPlan plan = Open<UCPlan>();
            TabControl tc = (TabControl)plan.Controls["tcMain"];
            List<UCPlanCell> cells = tc.TabPages[0].Controls.OfType<UCPlanCell>().ToList();
            // The second cell is marked as status 1 and booked; the test expects status 2
            // afterwards.
            cells[1].Status = 1;
            Click(plan, "btnMKBookiing");
            status.Add(cells[1].Status);
            tc.SelectedIndex = 1;
            hours = Text(plan, "lblWorkHour");
            // a slot across midnight: the ruler zooms onto it
            UCRuleDay ruler = (UCRuleDay)plan.Controls.Find("rdBooking", true)[0];
            // From 22:00 to 02:00 the ruler starts at hour 20 and shows 8 hours, the "20/8"
            // asserted below.
            ruler.SetInfo(new List<string> { "2200", "0200" });
            zoom = UCRuleDay.StartHour + "/" + ruler.ShowHours;
            tc.SelectedIndex = 2;
            month = Text(plan, "lblMonSumUnit");
            tc.SelectedIndex = 1;
            // The short reason is refused with a box asking for the reason. The longer one
            // cancels, putting the cell back to 0 while the five cells remain.
            plan.Controls.Find("tbCancelReason", true)[0].Text = "有事";
            Click(plan, "btnCancelBooking");
            plan.Controls.Find("tbCancelReason", true)[0].Text = "明天家中有事，不能按时上班。";
            Click(plan, "btnCancelBooking");
            status.Add(cells[1].Status);
            status.Add(tc.TabPages[0].Controls.OfType<UCPlanCell>().Count());
            plan.FindForm().Close();
        });
        Run(() => Program.ShowPlan(proc));
        Assert.Equal(new[] { 2, 0, 5 }, status);
        Assert.Equal("2.0小时", hours);
        Assert.Equal("20/8", zoom);
        // the booking is for tomorrow and the month shown is this one: on its last day it has no work info
        Assert.Equal(DateTime.Now.AddDays(1).Month == DateTime.Now.Month ? "当月累计预约时段1" : "当月累计预约时段XX", month);
        // Boxes about missing work information are left out, since whether they appear depends on
        // the dates shown.
        Assert.Equal(new[] { "预约成功！", "请写明取消预约的原因！", "预约已经取消！" }, m_Boxes.Where(b => !b.Contains("没有作业信息")));
    }

    [Fact]
    public void TypeCertificatePassed()
    {
        BCProc bc = Program.NewBCProc();
        List<int> passed = new List<int>();
        bc.DoExamPass += passed.Add;
        string state = null;
        // Opens the second tab and starts the typing exam there.
        When(() => Open<BaseCertFrm>() != null, delegate
        {
            ((TabControl)Open<BaseCertFrm>().Controls["tcMain"]).SelectedIndex = 1;
            Click(Open<BaseCertFrm>(), "btnTExam");
        })
            .Typing("1234\r5678\r")
            .When(() => passed.Count == 1 && Open<BaseCertFrm>() != null, delegate
            {
                BaseCertFrm frm = Open<BaseCertFrm>();
                TabControl tc = (TabControl)frm.Controls["tcMain"];
                // Switching tabs away and back before reading the status label and the list's
                // first row.
                tc.SelectedIndex = 0;
                tc.SelectedIndex = 1;
                state = Text(frm, "label4") + ((ListView)frm.Controls.Find("lvTCerts", true)[0]).Items[0].SubItems[1].Text;
                frm.Close();
            });
        Run(bc.Show);
        Assert.Equal(new[] { 11 }, passed);
        Assert.Equal("测试通过已通过", state);
    }

    [Fact]
    public void SelfCheckBatchDoneAndCommitted()
    {
        SelConfirmFrm frm = null;
        // Starts the batch, clears the first item's value, types 2468 and two returns, then closes
        // once the list holds one entry.
        When(() => frm.Visible, () => Click(frm, "btnDo"))
            .When(EntryOpen, () => ((Control)My.CurrentInputView.ItemViews[0]).Text = "")
            .Typing("2468\r\r")
            .When(() => frm.Visible && frm.Controls.OfType<ListView>().First().Items.Count == 1, () => frm.Close());
        Run(() => (frm = Program.NewSelConfirmFrm()).ShowDialog());
        EntryData ed = new EntryData();
        // loadDataFile returning 0 is the accepted result. Item 0 of the committed batch holds the
        // SELFC value 2468.
        Assert.Equal(0, ed.loadDataFile(Path.Combine(Program.WorkDir, "commit", "B001.data")));
        string v = "";
        Assert.Equal("SELFC", ed.getDataByT(0, "SELFC", ref v));
        Assert.Equal("2468", v);
    }
}
