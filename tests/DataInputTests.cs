/*
 * Drives the 001 data-entry window from end to end. Raw key messages go to the focused item
 * through Control.WndProc, and the state is read back through My, the window's Model and
 * EntryData. The constructor copies the sample data file to a fresh temp path. Each test then runs
 * a session inside OnUi, where Start opens the window with a timer that records every message box
 * and answers it from m_Answers. After the UI work returns, the tests reload the data file to
 * check what the window saved.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Melvolin.DataInput.Client;
using MELVOLIN.ZenvoTec.Utils;
using Xunit;

// 001 data-entry window on samples/001: page 1 holds a required Kanji item (letters too,
// at most 10), page 2 a fixed-length 4-digit Num item that commits when full.
// The window's state (My, InputViewFactory) is static: tests of 001 windows share this collection
// and run their windows through OnUi.
[Collection("001")]
public class DataInputTests
{
    // The windows of all sessions live on one thread, since InputViewFactory keeps the views.
    static readonly BlockingCollection<Action> s_Ui = new BlockingCollection<Action>();
    /// <summary>
    /// Starts the one consumer thread when the type is first used. It runs queued actions in order,
    /// one at a time, so every window any test creates lives on this thread. As a background thread
    /// it does not keep the test process alive.
    /// </summary>
    static DataInputTests()
    {
        Thread t = new Thread(delegate () { foreach (Action a in s_Ui.GetConsumingEnumerable()) a(); });
        t.IsBackground = true;
        t.Start();
    }

    /// <summary>
    /// Queues body onto the UI thread and blocks the caller until it has run, so each test stays
    /// synchronous. An exception in body is caught on that thread, which keeps the consumer loop
    /// alive. It is then rethrown here with its original stack trace.
    /// </summary>
    internal static void OnUi(Action body)
    {
        Exception error = null;
        ManualResetEvent done = new ManualResetEvent(false);
        s_Ui.Add(delegate
        {
            try { body(); } catch (Exception e) { error = e; }
            done.Set();
        });
        done.WaitOne();
        if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
    }

    /// <summary>
    /// Walks up from the test binary folder to the first ancestor that holds a samples folder, then
    /// points into samples/001.
    /// </summary>
    static string Sample(string name)
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "samples"))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, "samples", "001", name);
    }

    /// <summary>
    /// xUnit makes a new instance for each test, so each test writes its entries and typist into
    /// its own GUID-named copy and never sees another test's saves.
    /// </summary>
    readonly string m_Data = Path.Combine(Path.GetTempPath(), "di" + Guid.NewGuid().ToString("N") + ".data");
    readonly List<string> m_Boxes = new List<string>();
    /// <summary>
    /// Boxes take these answers in order; once the queue is empty every further box gets No.
    /// </summary>
    readonly Queue<DialogResult> m_Answers = new Queue<DialogResult>();

    public DataInputTests()
    {
        File.Copy(Sample("sample.data"), m_Data);
    }

    // Starts a session with a timer that answers each message box (No unless told) and keeps its text.
    DataInput Start()
    {
        // A Windows Forms timer ticks on the UI thread, and it keeps firing while a modal box runs
        // its own message loop there.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 50;
        timer.Tick += delegate
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (f.GetType().Name != "MessageBoxForm") continue;
                // The message-box form is recognised by its type name, and its text is read from
                // the private msgbox_text field by reflection.
                m_Boxes.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                // Setting DialogResult on the modal box closes it with that answer.
                f.DialogResult = m_Answers.Count > 0 ? m_Answers.Dequeue() : DialogResult.No;
            }
        };
        timer.Start();
        // The t1 passed here is what getTypist("E1") reads back after a commit.
        DataInput di = new DataInput(m_Data, Sample("sample.imgs"), "E1", "E", "", "t1", new Dictionary<string, string>());
        // Stopping the timer on close keeps it from answering boxes of a later session.
        di.FormClosed += delegate { timer.Stop(); };
        di.Show();
        // Pumping once lets the window finish showing, so My.CurrentInputView is set before any
        // key is sent.
        Application.DoEvents();
        return di;
    }

    static readonly MethodInfo s_WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);

    static Control Item()
    {
        // The item control that keys go to is the current view's item at My.CurItemIdx.
        return (Control)My.CurrentInputView.ItemViews[My.CurItemIdx];
    }

    static void Send(int msg, int wParam)
    {
        // Pumping after each message lets the window react, for example by changing page or
        // showing a box, before the next message.
        object[] args = { Message.Create(Item().Handle, msg, (IntPtr)wParam, IntPtr.Zero) };
        s_WndProc.Invoke(Item(), args);
        Application.DoEvents();
    }

    // A key as the X11 driver delivers it: key down, the character, key up.
    static void Key(Keys key, char ch)
    {
        Send(0x100, (int)key);
        Send(0x102, ch);
        // A key that commits can close the view, and then Item() would have no view to read, so
        // the key-up is dropped.
        if (My.CurrentInputView != null) Send(0x101, (int)key);
    }

    static void Type(string text)
    {
        // ASCII characters use their upper-case code as the key, for example 'a' gives 65 (Keys.A)
        // and '1' gives 49 (Keys.D1). Any other character, such as 山, goes as Keys.ProcessKey with
        // the character itself in the char message.
        foreach (char ch in text) Key(ch < 0x80 ? (Keys)char.ToUpper(ch) : Keys.ProcessKey, ch);
    }

    // Shift combinations: the key events with the modifier (the driver reads it from the X state).
    static void ShiftKey(Keys key)
    {
        // Keys.Shift is or-ed into the key data, since the raw messages sent by Key carry no
        // modifier state.
        KeyEventArgs e = new KeyEventArgs(key | Keys.Shift);
        typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Item(), new object[] { e });
        typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Item(), new object[] { e });
        Application.DoEvents();
    }

    static string Saved(EntryData ed, int img)
    {
        string v = "";
        // The value counts only when the returned name is E1; any other return yields null.
        return ed.getDataByT(img, "E1", ref v) == "E1" ? v : null;
    }

    [Fact]
    public void SessionTypesPagesAndCommits()
    {
        OnUi(delegate
        {
            DataInput di = Start();
            Assert.IsType<ControllerE>(di.Controller);
            Assert.Equal(0, di.Model.CurrentDataIndex);
            // The Kanji item takes 山田, and Return moves to page index 1.
            Type("山田");
            Key(Keys.Return, '\r');
            Assert.Equal(1, di.Model.CurrentDataIndex);
            Type("12");
            // Shift+PageUp goes back to page 0 with its text kept, and Shift+PageDown returns to
            // the digits typed so far.
            ShiftKey(Keys.PageUp);
            Assert.Equal(0, di.Model.CurrentDataIndex);
            Assert.Equal("山田", My.CurrentInputView.Text);
            ShiftKey(Keys.PageDown);
            Assert.Equal("12", My.CurrentInputView.Text);
            m_Answers.Enqueue(DialogResult.Yes);
            // The fourth digit fills the fixed-length item, which asks to commit. The Yes queued
            // above closes and disposes the window.
            Type("34");
            Assert.True(di.IsDisposed);
            Assert.Equal(new[] { StrDic.GetStr("CommitMsg") }, m_Boxes);
            Assert.Equal("9", di.GetCompleteStatus());
            string[] stat = di.GetStatInfo().Split(',');
            Assert.True(int.Parse(stat[0]) >= 0);
            Assert.Equal("6", stat[stat.Length - 1]);
        });
        // After the session, the file is reloaded from disk to prove both pages and the typist
        // were written.
        EntryData ed = new EntryData();
        Assert.Equal(0, ed.loadDataFile(m_Data));
        Assert.Equal("山田", Saved(ed, 0));
        Assert.Equal("1234", Saved(ed, 1));
        Assert.Equal("t1", ed.getTypist("E1"));

        // nothing left: the next session says so and finishes at once
        m_Boxes.Clear();
        OnUi(delegate
        {
            // With every image done, the second session shows ErrorCInit and finishes with status
            // 9 at once.
            DataInput di = Start();
            Application.DoEvents();
            Assert.Equal(new[] { StrDic.GetStr("ErrorCInit") }, m_Boxes);
            Assert.Equal("9", di.GetCompleteStatus());
            Assert.True(di.IsDisposed);
        });
    }

    [Fact]
    public void RefusedKeyRequiredAndMaxLength()
    {
        OnUi(delegate
        {
            DataInput di = Start();
            // A digit is refused by the first item, so its text stays empty.
            Type("1");
            Assert.Equal("", My.CurrentInputView.Text);
            // Return on the empty required item leaves the window on page 0.
            Key(Keys.Return, '\r');
            Assert.Equal(0, di.Model.CurrentDataIndex);
            // Eleven letters are typed, and only the first ten are kept.
            Type("ABCDEFGHIJK");
            Assert.Equal("ABCDEFGHIJ", My.CurrentInputView.Text);
            di.Close();
        });
    }

    [Fact]
    public void FixedLengthHoldsAndFullEndAsksToCommit()
    {
        OnUi(delegate
        {
            DataInput di = Start();
            Type("AB");
            Key(Keys.Return, '\r');
            Type("12");
            // Return on a half-filled fixed-length item does not finish the session, so the
            // completion status stays empty.
            Key(Keys.Return, '\r');
            Assert.Equal("", di.GetCompleteStatus());
            // Filling the item asks to commit; the default No leaves the window open.
            Type("34");
            Assert.Equal(new[] { StrDic.GetStr("CommitMsg") }, m_Boxes);
            Assert.False(di.IsDisposed);
            di.Close();
            // Closing after refusing the commit gives status 0, and image 0 gets no saved value.
            Assert.Equal("0", di.GetCompleteStatus());
        });
        Assert.Null(Saved(Load(), 0));
    }

    EntryData Load()
    {
        EntryData ed = new EntryData();
        ed.loadDataFile(m_Data);
        return ed;
    }

    [Fact]
    public void ClosingUnfinishedSuspendsAndResumes()
    {
        OnUi(delegate
        {
            DataInput di = Start();
            Type("AB");
            Key(Keys.Return, '\r');
            Type("12");
            m_Answers.Enqueue(DialogResult.Yes);
            // Closing mid-session shows INFO111; with Yes the finished page is saved, status
            // becomes 1, and the unfinished page stays unsaved.
            di.Close();
            Assert.Equal(new[] { StrDic.GetStr("INFO111") }, m_Boxes);
            Assert.Equal("1", di.GetCompleteStatus());
            Assert.NotEqual("", di.GetStatInfo());
        });
        Assert.Equal("AB", Saved(Load(), 0));
        Assert.Null(Saved(Load(), 1));

        OnUi(delegate
        {
            DataInput di = Start();
            // A new session on the same file resumes at page 1, with the item empty.
            Assert.Equal(1, di.Model.CurrentDataIndex);
            Assert.Equal("", My.CurrentInputView.Text);
            di.Close();
        });
    }
}
