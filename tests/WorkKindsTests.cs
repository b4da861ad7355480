using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Melvolin.DataInput.Client;
using MELVOLIN.ZenvoTec.Utils;
using Xunit;

// each work kind (Cmd) of 001 on samples/001 (page 0 a Kanji item of letters, page 1 a 4-digit
// Num item that ends the page when full) with passes typed in, run on DataInputTests' UI thread.
[Collection("001")]
public class WorkKindsTests
{
    readonly string m_Data = Path.Combine(Path.GetTempPath(), "wk" + Guid.NewGuid().ToString("N") + ".data");
    readonly List<string> m_Boxes = new List<string>();
    readonly Queue<DialogResult> m_Answers = new Queue<DialogResult>();
    DataInput m_Di;

    static string Sample(string name)
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "samples"))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, "samples", "001", name);
    }

    // The sample with the passes E1 (ABC, e1b) and E2 typed in.
    static EntryData Batch(string e1b = "1234", string e2a = "ABD", string e2b = "1234")
    {
        EntryData ed = new EntryData();
        ed.loadDataFile(Sample("sample.data"));
        return Pass(Pass(ed, "E1", "ABC", e1b), "E2", e2a, e2b);
    }

    static EntryData Pass(EntryData ed, string step, string a, string b)
    {
        ed.addEntryStep(step, "t" + step);
        ed.addData(0, step, a, "");
        ed.addData(1, step, b, "");
        return ed;
    }

    EntryData Save(EntryData ed)
    {
        Assert.True(ed.saveDataFile(m_Data));
        return ed;
    }

    EntryData Load()
    {
        EntryData ed = new EntryData();
        Assert.Equal(0, ed.loadDataFile(m_Data));
        return ed;
    }

    string Saved(string step, int img)
    {
        string v = "";
        return Load().getDataByT(img, step, ref v) == step ? v : null;
    }

    // A session of the kind as Program.Main starts it; message boxes are answered No unless queued.
    void Session(string work, string cmd, string dep, Action<DataInput> body, params string[] ew)
    {
        DataInputTests.OnUi(delegate
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    m_Boxes.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.DialogResult = m_Answers.Count > 0 ? m_Answers.Dequeue() : DialogResult.No;
                }
            };
            timer.Start();
            m_Di = new DataInput(m_Data, Sample("sample.imgs"), work, cmd, dep, "t9", ew.ToDictionary(x => x.Split('=')[0], x => x.Split('=')[1]));
            try
            {
                m_Di.Show();
                Application.DoEvents();
                Assert.Equal("Controller" + cmd, m_Di.Controller.GetType().Name);
                body(m_Di);
            }
            finally
            {
                m_Answers.Clear();
                if (!m_Di.IsDisposed) m_Di.Close();
                timer.Stop();
            }
        });
    }

    static Control Item()
    {
        return (Control)My.CurrentInputView.ItemViews[My.CurItemIdx];
    }

    static string Text { get { return My.CurrentInputView.Text; } }

    static void Send(int msg, int wParam)
    {
        typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(Item(), new object[] { Message.Create(Item().Handle, msg, (IntPtr)wParam, IntPtr.Zero) });
        Application.DoEvents();
    }

    // key down, the character, key up (as the X11 driver delivers them)
    static void Key(Keys key, char ch = '\0')
    {
        Send(0x100, (int)key);
        if (ch != 0) Send(0x102, ch);
        if (My.CurrentInputView != null) Send(0x101, (int)key);
    }

    static void Type(string text)
    {
        foreach (char ch in text) Key((Keys)char.ToUpper(ch), ch);
    }

    static void Enter() { Key(Keys.Return, '\r'); }

    static void ShiftKey(Keys key)
    {
        KeyEventArgs e = new KeyEventArgs(key | Keys.Shift);
        foreach (string m in new[] { "OnKeyDown", "OnKeyUp" })
            typeof(Control).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Item(), new object[] { e });
        Application.DoEvents();
    }

    // Yes to the question the key asks, and the work is done.
    void Commit(Keys key)
    {
        m_Answers.Enqueue(DialogResult.Yes);
        Key(key, key == Keys.Return ? '\r' : key == Keys.Escape ? (char)27 : '\0');
        Assert.Equal("9", m_Di.GetCompleteStatus());
    }

    // Yes to "save the change?" when an earlier page is left.
    void EnterChanged(string text)
    {
        Item().Text = text;
        m_Answers.Enqueue(DialogResult.Yes);
        Enter();
        Assert.Contains(StrDic.GetStr("INFO100"), m_Boxes);
    }

    static IEnumerable<Control> All(Control c)
    {
        return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
    }

    [Fact]
    public void PREV_EntersAndCommits()
    {
        Save(Batch());
        Session("PREV1", "PREV", "E1", di =>
        {
            Type("AB");
            Enter();
            Type("12");
            Commit(Keys.F7);
        });
        Assert.Equal("12", Saved("PREV1", 1));
    }

    // V: each key is compared with E1; a difference locks the keyboard until Back.
    [Fact]
    public void V_LocksOnDifferenceUntilBack()
    {
        Save(Batch());
        Session("V1", "V", "E1", di =>
        {
            Type("ABX");
            Assert.False(di.Controller.Enabled);
            Type("Z");
            Assert.Equal("ABX", Text);
            Key(Keys.Back, '\b');
            Assert.True(di.Controller.Enabled);
            Type("C");
            Enter();
            Type("1234");
            Commit(Keys.Return);
        });
        Assert.Equal("ABC", Saved("V1", 0));
    }

    // T: proof-reading against E1 locks the same way; nothing is written.
    [Fact]
    public void T_ComparesWithPass()
    {
        Save(Batch());
        Session("T1", "T", "E1", di =>
        {
            Type("AX");
            Assert.False(di.Controller.Enabled);
            Key(Keys.Back, '\b');
            Type("BC");
            Enter();
            m_Answers.Enqueue(DialogResult.Yes);
            Type("1234");
            Assert.Equal("9", di.GetCompleteStatus());
            Assert.Equal(1, di.Model.Output("ErrorCount"));
        });
        Assert.Null(Saved("T1", 0));
    }

    // C: the page where E1 and E2 differ, merged with a star that holds the item until resolved.
    [Fact]
    public void C_MergesPasses()
    {
        Save(Batch());
        Session("C1", "C", "E1,E2", di =>
        {
            Assert.Equal(1, di.Model.ImageInfos.Count);
            Assert.Equal("AB\u2605", Text);
            Enter();
            Assert.False(di.IsDisposed);
            Item().Text = "ABD";
            Commit(Keys.Return);
        });
        Assert.Equal("ABD", Saved("C1", 0));
    }

    // CE: the item must be typed as in E1, or it is cleared; the file is not written.
    [Fact]
    public void CE_ChecksAgainstFirstPass()
    {
        Save(Batch());
        Session("CE1", "CE", "E1,E2", di =>
        {
            Item().Text = "ABD";
            Enter();
            Assert.Equal("", Text);
            Type("ABC");
            Commit(Keys.Return);
        });
        Assert.Null(Saved("CE1", 0));
    }

    // CM: pages with check entries; F5 runs the validators again and lists the errors.
    [Fact]
    public void CM_F5ListsValidatorErrors()
    {
        // every page checked, page 1 with an error (EntryData.addEPValue leaves its node detached)
        string xml = Save(Batch("0500")).getDataText().Replace("</IMG>", "<C/></IMG>");
        int at = xml.LastIndexOf("<C/>");
        File.WriteAllText(m_Data, xml.Remove(at, 4).Insert(at, "<C><E CF=\"chkMinIntValue(1000,1,0)\">-</E></C>"));
        Session("CM1", "CM", "E1", di =>
        {
            Assert.Equal("0500", Text);
            Key(Keys.F5);
            ListView lv = All(My.HelpPanel).OfType<ListView>().First();
            Assert.Equal(new[] { "录入值小于最小值（1000）" }, lv.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
            Enter();
            Assert.Contains(StrDic.GetStr("ErrorCMHasError"), m_Boxes);
            Item().Text = "1500";
            Key(Keys.F5);
            Assert.Empty(lv.Items);
            Commit(Keys.Return);
        });
        Assert.Equal("1500", Saved("CM1", 1));
    }

    // QC marks each differing item (C: corrected here); QCM refuses to leave a page unmarked.
    [Theory]
    [InlineData("QC", "C", "1")]
    [InlineData("QCM", "2", "3")]
    public void QC_QCM_MarkItems(string cmd, string mark0, string mark1)
    {
        Save(Pass(Batch(e2b: "1235"), "C1", "ABX", "1234"));
        Session(cmd + "1", cmd, "E1,E2,C1", di =>
        {
            Assert.Equal("ABX", Text);
            if (cmd == "QCM")
            {
                Enter();
                Assert.Equal(new[] { StrDic.GetStr("ErrorQCSelect") }, m_Boxes);
                Assert.True(Item().Focused);
            }
            Key((Keys)mark0[0], char.ToLower(mark0[0]));
            Item().Text = "ABC";
            Enter();
            Key((Keys)mark1[0], mark1[0]);
            Commit(Keys.Escape);
        });
        Assert.Equal(mark0, Load().getPropValue(0, "QCM"));
        Assert.Equal(mark1, Load().getPropValue(1, "QCM"));
        Assert.Equal(cmd == "QC" ? "ABC" : null, Saved(cmd + "1", 0));
    }

    // CQC: the items QC marked C are emptied and typed again.
    [Fact]
    public void CQC_RetypesMarkedItems()
    {
        EntryData ed = Pass(Batch(), "QC1", "ABX", "1234");
        ed.setPropValue(0, "QCM", "C");
        Save(ed);
        Session("CQC1", "CQC", "QC1", di =>
        {
            Assert.Equal(1, di.Model.ImageInfos.Count);
            Assert.Equal("", Text);
            Type("ABC");
            Commit(Keys.Return);
        });
        Assert.Equal("ABC", Saved("CQC1", 0));
    }

    // SM: every page starts from E1; only the changed ones are written.
    [Fact]
    public void SM_EditsAPass()
    {
        Save(Batch());
        Session("SM1", "SM", "E1", di =>
        {
            Assert.Equal("ABC", Text);
            EnterChanged("ABCD");
            Commit(Keys.F7);
        });
        Assert.Equal("ABCD", Saved("SM1", 0));
        Assert.Null(Saved("SM1", 1));
    }

    // SMTE and TE: the pages whose pass still holds a star.
    [Theory]
    [InlineData("SMTE")]
    [InlineData("TE")]
    public void SMTE_TE_ResolveStars(string cmd)
    {
        Save(Pass(Batch(), "C1", "AB\u2605", "1234"));
        Session(cmd + "1", cmd, "C1", di =>
        {
            Assert.Equal(1, di.Model.ImageInfos.Count);
            Assert.Equal("AB\u2605", Text);
            Item().Text = "ABC";
            Commit(Keys.F7);
        });
        Assert.Equal("ABC", Saved(cmd + "1", 0));
    }

    // SE: each page starts from E1.
    [Fact]
    public void SE_StartsFromPass()
    {
        Save(Batch());
        Session("SE1", "SE", "E1", di =>
        {
            Assert.Equal("ABC", Text);
            Item().Text = "ABD";
            Enter();
            Commit(Keys.F7);
        });
        Assert.Equal("ABD", Saved("SE1", 0));
        Assert.Equal("1234", Saved("SE1", 1));
    }

    // ME: the items of the pass holding '*' are emptied and typed again.
    [Fact]
    public void ME_RetypesStarredItems()
    {
        Save(Batch(e2a: "A*C"));
        Session("ME1", "ME", "E2", di =>
        {
            Assert.Equal("", Text);
            Type("ABC");
            Enter();
            Assert.Equal("1234", Text);
            Commit(Keys.F7);
        });
        Assert.Equal("ABC", Saved("ME1", 0));
    }

    // RST: the pages where two passes differ, shown with the second; the file stays as it was.
    [Fact]
    public void RST_ShowsPassesReadOnly()
    {
        Save(Batch());
        byte[] before = File.ReadAllBytes(m_Data);
        Session("RST", "RST", "E1,E2", di =>
        {
            Assert.Equal(1, di.Model.ImageInfos.Count);
            Assert.Equal("ABD", Text);
            Type("Q");
            Commit(Keys.Escape);
        });
        Assert.Equal(before, File.ReadAllBytes(m_Data));
    }

    // EXAM: typed against the answers; once the commit was asked, a page shows its prompt.
    [Fact]
    public void EXAM_ShowsPromptsAfterFirstCommitQuestion()
    {
        EntryData ed = Pass(Batch(), "ANS", "ABC", "1234");
        ed.setPropValue(0, "EP", "name in capitals");
        Save(ed);
        Session("EXAM", "EXAM", "ANS", di =>
        {
            Type("ABC");
            Enter();
            Type("1234");
            Enter();
            Assert.Equal(new[] { StrDic.GetStr("CommitMsg") }, m_Boxes);
            ShiftKey(Keys.PageUp);
            Assert.Equal("name in capitals", All(My.HelpPanel).OfType<RichTextBox>().First().Text);
            ShiftKey(Keys.PageDown);
            Commit(Keys.Return);
        });
        Assert.Equal("ABC", Saved("EXAM", 0));
    }

    // ANS: the answers themselves are edited.
    [Fact]
    public void ANS_EditsAnswers()
    {
        Save(Pass(Batch(), "ANS", "ABC", "1234"));
        Session("ANS", "ANS", "", di =>
        {
            Assert.Equal("ABC", Text);
            EnterChanged("ABE");
            Commit(Keys.F7);
        });
        Assert.Equal("ABE", Saved("ANS", 0));
    }

    // DA: the one page the host names.
    [Fact]
    public void DA_EditsNamedPage()
    {
        Save(Batch());
        Session("DA1", "DA", "", di =>
        {
            Assert.Equal(1, di.Model.ImageInfos.Count);
            Assert.Equal("1234", Text);
            Item().Text = "4321";
            Commit(Keys.F7);
        }, Constants.EW_IMAGE_NAME + "=1_2_1_1_2.png");
        Assert.Equal("4321", Saved("DA1", 1));
    }

    // FDV: every page from its last data; closing suspends with the pages confirmed.
    [Fact]
    public void FDV_EditsAndSuspends()
    {
        Save(Batch());
        Session("FDV1", "FDV", "", di =>
        {
            Assert.Equal("ABD", Text);
            EnterChanged("ABE");
            m_Answers.Enqueue(DialogResult.Yes);
            di.Close();
            Assert.Equal("1", di.GetCompleteStatus());
        });
        Assert.Equal("ABE", Saved("FDV1", 0));
        Assert.Equal("1234", Saved("FDV1", 1));
    }

    // IG: the pages a pass was told to ignore.
    [Fact]
    public void IG_EntersIgnoredPages()
    {
        EntryData ed = Batch();
        ed.SetIgnoreD(1, "E2", true);
        Save(ed);
        Session("IG1", "IG", "E2", di =>
        {
            Assert.Equal(1, di.Model.ImageInfos.Count);
            Item().Text = "1243";
            Commit(Keys.F7);
        });
        Assert.Equal("1243", Saved("IG1", 1));
    }

    // ET: typed against the last pass, which is kept as the step ETAns.
    [Fact]
    public void ET_TypesAgainstLastPass()
    {
        Save(Batch());
        Session("ET1", "ET", "", di =>
        {
            Type("ABD");
            Enter();
            Type("1234");
            Commit(Keys.F7);
        });
        Assert.Equal("ABD", Saved("ET1", 0));
        Assert.Equal("ABD", Saved("ETAns", 0));
    }

    // The pause window is shown again for each pause; its clock starts from zero every time.
    [Fact]
    public void PauseClockStartsAgain()
    {
        string shown = null;
        DataInputTests.OnUi(delegate
        {
            PauseForm f = new PauseForm();
            Timer t = new Timer();
            t.Tick += delegate
            {
                shown = All(f).OfType<Label>().Select(l => l.Text).First(x => x.Contains("秒"));
                f.Close();
            };
            t.Interval = 1500;
            t.Start();
            f.ShowDialog();
            Assert.Contains("0分1秒", shown);
            t.Interval = 200;
            f.ShowDialog();
            t.Stop();
        });
        Assert.Contains("0分0秒", shown);
    }

    // 004 shows an exam's errors (RST disables the items without a difference), then the next exam
    // in the same process gets views of its own: every item takes typing again.
    [Fact]
    public void EXAM_AfterRSTTakesEveryItem()
    {
        string xml = "<BAT><IP><C TempID=\"1\" CtrlNo=\"1\" CtrlDef=\"JpName\" /></IP><IMG N=\"1_1_1_1_1.png\" S=\"0\" L=\"0\"><D T=\"ANS\">\"A\"|\"B\"</D>";
        File.WriteAllText(m_Data, xml + "<D T=\"EXAM\">\"A\"|\"C\"</D></IMG></BAT>");
        Session("RST", "RST", "ANS,EXAM", di => Assert.Equal(1, My.CurItemIdx));
        File.WriteAllText(m_Data, xml + "</IMG></BAT>");
        Session("EXAM", "EXAM", "ANS", delegate
        {
            Assert.Equal(0, My.CurItemIdx);
            Assert.All(My.CurrentInputView.ItemViews.Cast<Control>(), c => Assert.True(c.Enabled));
        });
    }

    // C keeps only page 1 (page 0 agrees): the picture marked is that page's, not the list position's.
    [Fact]
    public void C_ShowsPictureOfSkippedToPage()
    {
        Save(Batch(e2a: "ABC", e2b: "1235"));
        Session("C1", "C", "E1,E2", di =>
        {
            Assert.Equal(1, di.Model.ImageInfos[0].ID);
            Assert.True(di.CurImgInfo.IsCurImg);
        });
    }

    // Three pages: Kanji of letters, Kanji of digits and '-', Num.
    const string ThreePages = "<BAT><IP><C TempID=\"1\" CtrlNo=\"1\" CtrlDef=\"Kanji\" ValidChars=\"[E]\" />"
        + "<C TempID=\"1\" CtrlNo=\"3\" CtrlDef=\"Kanji\" ValidChars=\"[N][-]\" /><C TempID=\"1\" CtrlNo=\"2\" CtrlDef=\"Num\" /></IP>"
        + "<IMG N=\"1_1_1_1_1.png\" S=\"0\" L=\"0\" /><IMG N=\"1_3_1_1_3.png\" S=\"0\" L=\"0\" /><IMG N=\"1_2_1_1_2.png\" S=\"0\" L=\"0\" /></BAT>";

    static void ClickPanel(string button)
    {
        ((ToolStripButton)typeof(FuncPanel).GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(My.HelpPanel)).PerformClick();
        Application.DoEvents();
    }

    // The second Kanji page takes its own rules; the panel's 上一件 / 下一件 move one page
    // whatever Shift key came before.
    [Fact]
    public void E_PageRulesAndPanelPaging()
    {
        File.WriteAllText(m_Data, ThreePages);
        Session("E1", "E", "", di =>
        {
            Type("AB");
            Enter();
            Type("12");
            Assert.Equal("12", Text);
            Enter();
            ShiftKey(Keys.Home);
            ClickPanel("tsbPageDown");
            Assert.Equal(1, di.Model.CurrentDataIndex);
            ShiftKey(Keys.End);
            ClickPanel("tsbPageUp");
            Assert.Equal(1, di.Model.CurrentDataIndex);
            ShiftKey(Keys.Home);
            ClickPanel("tsbPageDown");
            Assert.Equal(1, di.Model.CurrentDataIndex);
        });
    }

    // MLStr: Enter in the middle of the last row moves the rest of the row into a new row.
    [Fact]
    public void E_MultiLineEnterKeepsTheRest()
    {
        File.WriteAllText(m_Data, "<BAT><IP><C TempID=\"1\" CtrlNo=\"1\" CtrlDef=\"MLStr\" RowCnt=\"1\" ColCharCnt=\"8\" /></IP><IMG N=\"1_1_1_1_1.png\" S=\"0\" L=\"0\" /></BAT>");
        Session("E1", "E", "", di =>
        {
            TextBox row = (TextBox)Item();
            row.Text = "ABCD";
            row.SelectionStart = 2;
            Enter();
            Assert.Equal(ItemsStrUtil.combStrs(new List<string> { "AB", "CD" }), Text);
        });
    }

    // UDB: image above, entry area below with room for the item.
    [Fact]
    public void UDB_ShowsEntryArea()
    {
        Save(Batch());
        Session("E3", "E", "", di => Assert.True(di.InpAreaHeight >= Item().Height), Constants.EW_LAYOUT_TYPE + "=UDB");
    }

    // QCM on a page where all passes agree (its item disabled): Enter to the window goes on.
    [Fact]
    public void QCM_PageWithoutEnabledItemTakesKeys()
    {
        Save(Pass(Batch(e2a: "ABC", e2b: "1235"), "C1", "ABC", "1234"));
        Session("QCM1", "QCM", "E1,E2,C1", di =>
        {
            Assert.False(Item().Enabled);
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(di, new object[] { Message.Create(di.Handle, 0x100, (IntPtr)Keys.Return, IntPtr.Zero) });
            Application.DoEvents();
            Assert.Equal(1, di.Model.CurrentDataIndex);
        });
    }

    // A Dynamic page takes its items from the layout file's form (EW_LAYOUT_FILE, EW_FORM_ID).
    [Fact]
    public void Dynamic_ItemsFromLayoutFile()
    {
        File.Copy(Sample("dynamic.data"), m_Data);
        Session("E1", "E", "", di =>
        {
            Assert.Equal(new[] { "KanaItem", "NumberItem" }, My.CurrentInputView.ItemViews.Select(v => v.GetType().Name));
            foreach (char ch in "ヤマダ") Key(Keys.ProcessKey, ch);
            Enter();
            Type("1234");
            Commit(Keys.Return);
        }, Constants.EW_LAYOUT_FILE + "=" + Sample("dynamic.fl"), Constants.EW_FORM_ID + "=1");
        Assert.Equal("\"ヤマダ\"|\"1234\"", Saved("E1", 0));
    }

    // A WAV entry: its page shows the player in the image area, the next page the picture again.
    [Fact]
    public void Wav_PageShowsPlayer()
    {
        File.Copy(Sample("wav.data"), m_Data);
        Session("E1", "E", "", di =>
        {
            Assert.Single(All(di).OfType<WavPlay>());
            Type("1234");
            Assert.Empty(All(di).OfType<WavPlay>());
            Assert.Contains(di.picImage, All(di));
            m_Answers.Enqueue(DialogResult.Yes);
            Type("5678");
        });
        Assert.Equal("1234", Saved("E1", 0));
    }

    // LPD: one detail entry, registered once, serves every page; a row it takes back from an
    // earlier page (行追加, paging back) starts empty and shows whole.
    [Fact]
    public void LPD_OneDetailEntryForEveryPage()
    {
        File.Copy(Sample("sample.data"), m_Data);
        Session("E1", "E", "", di =>
        {
            Melvolin.DataInput.Client.LPViews.LPDetailEntry entry = Assert.IsType<Melvolin.DataInput.Client.LPViews.LPDetailEntry>(My.CurrentInputView);
            Button addLine = All(entry).OfType<Button>().Single(b => b.Text == "行追加");
            Type("AB");
            addLine.PerformClick();
            entry.ItemViews[2].ItemText = "SATO";
            entry.NextPage();
            Assert.Equal(1, di.Model.CurrentDataIndex);
            Assert.Same(entry, My.CurrentInputView);
            Assert.Equal("", Item().Text);
            Assert.Empty(m_Boxes);
            ShiftKey(Keys.PageUp);
            Assert.Equal(new[] { "AB", "", "SATO", "" }, entry.ItemViews.Select(v => v.ItemText));
            Assert.True(((Control)entry.ItemViews[3]).Bottom <= entry.Height);
            ShiftKey(Keys.PageDown);
            Type("CD");
            addLine.PerformClick();
            Assert.Equal(new[] { "CD", "", "", "" }, entry.ItemViews.Select(v => v.ItemText));
            Assert.True(((Control)entry.ItemViews[3]).Bottom <= entry.Height);
            Commit(Keys.F7);
        }, Constants.EW_LAYOUT_TYPE + "=LPD");
        Assert.Equal("AB", Saved("E1", 0).Split('|')[0].Trim('"'));
        Assert.DoesNotContain("SATO", Saved("E1", 1));
    }
}
