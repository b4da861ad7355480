/*
 * Tests the WX entry classes both as web tables and as WinForms panels, along with the WX service
 * wrappers and the inner-network database paths. The static constructor logs in once and sets the
 * database connection string. New gives an entry that service, token, control parameter and image
 * callbacks. Web renders GenerateTableGUI to HTML by reflection, and BuildPC keeps the PC panel's
 * outputs in a Pc. Tests click tiles by reflection, run the panel's checks and submit, asserting
 * on returned text and on values written to the Pc's EntryData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Melvolin.ZenvoTec.ExamExer;
using MELVOLIN.ZenvoTec.Utils;
using PelmeVik;
using Xunit;

// 006 micro-entry as examples/PelmeVikExample hosts it: outer network through the SOAP
// stand-in (EMMainCtrlSvr on SOAP_PORT or 8081, WX_WebServiceHX on 8082), inner network on the
// SQL Server stand-in (SQLSERVER_PORT or 14330). Sample images: stubs/soap/data/images.
public class PelmeVikTests
{
    // Mono posts BackgroundWorker completions to the thread of the first control: make it the OnUi one.
    public PelmeVikTests() { DataInputTests.OnUi(delegate { new Control().Dispose(); }); }

    /// <summary>
    /// Project id used in sample image file names, for the PC panels and for their submissions.
    /// </summary>
    const int PID = 1001;
    /// <summary>
    /// Image node ids passed to the entries. Img maps each one to a sample file.
    /// </summary>
    static readonly string[] Forms = { "13_1_3_1_1", "13_1_3_1_2" };
    static readonly string[] Chars = { "11_1_2_1_1", "11_1_2_1_2", "11_1_2_1_3", "11_1_2_1_4" };
    static readonly string[] Answers = { "1_1_2_1_1", "1_1_2_1_2", "2_1_2_1_3", "2_1_2_1_4" };
    /// <summary>
    /// One value per Answers image, passed as last for WXEntrySelectDiff.
    /// </summary>
    static readonly string[] Last = { "永", "永", "永", "氷" };
    static WebServiceMethod s_Svr;
    static string s_Token;

    static PelmeVikTests()
    {
        s_Svr = new WebServiceMethod("http://127.0.0.1:" + (Environment.GetEnvironmentVariable("SOAP_PORT") ?? "8081") + "/Service.asmx", "EMMainCtrlSvr", "Service");
        s_Svr.InvokeWebService(null);
        // Using as gives null rather than an exception if the login result is not a string.
        s_Token = s_Svr.GetResult("DoLogin", "zhao06", "pass06") as string;
        Config.ConnStr_D8MainDB = "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "14330") + ";Initial Catalog=MainDB;User ID=sa;Password=standin";
    }

    static string Img(string imgNIndex)
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
        // Keeps the third to fifth parts of the id: "13_1_3_1_2" maps to 1001_3_1_2.png.
        string[] f = imgNIndex.Split('_');
        return Path.Combine(dir, "stubs", "soap", "data", "images", PID + "_" + f[2] + "_" + f[3] + "_" + f[4] + ".png");
    }

    static T New<T>(T entry, string ctrlParm, bool inner = false) where T : WXEntryBase
    {
        // Config.isInnerNetCall is static, so each New call sets the network for every entry that
        // follows.
        Config.isInnerNetCall = inner;
        entry.ExamExer_WebService = s_Svr;
        entry.ExamExer_Token = s_Token;
        entry.WXEntryCtrlParm = ctrlParm;
        entry.AnswerImage_2428 = Convert.ToBase64String(File.ReadAllBytes(Img("0_0_2_1_1")));
        // The mix callback returns one of two sample images depending on right, so each case gets
        // its own picture.
        entry.GetMixSandFun = (mode, temp, ctrl, ans, rate, right) => File.ReadAllBytes(Img(right ? "0_0_2_1_1" : "0_0_2_1_2"));
        return entry;
    }

    // GenerateTableGUI's Table rendered as the page gets it (through reflection: the test project
    // has no System.Web reference); args: js, FxMixNum, ZxMixNum
    static string Web(WXEntryBase entry, int pid, string[] imgs, string[] last, object[] outs)
    {
        // Slots 6 to 8 are out parameters. Invoke writes their results back into args, and
        // Array.Copy hands them to the caller as js, FxMixNum and ZxMixNum.
        object[] args = { pid, imgs, "600", last, 10, 2, null, 0, 0 };
        object table = entry.GetType().GetMethod("GenerateTableGUI").Invoke(entry, args);
        Array.Copy(args, 6, outs, 0, 3);
        StringWriter sw = new StringWriter();
        // HtmlTextWriter is taken from the table's own assembly and built over the StringWriter.
        object writer = Activator.CreateInstance(table.GetType().Assembly.GetType("System.Web.UI.HtmlTextWriter"), sw);
        table.GetType().GetMethod("RenderControl").Invoke(table, new[] { writer });
        return sw.ToString();
    }

    /// <summary>
    /// The results of GenerateTableGUI_ForPC kept together: the panel, its check callbacks, key
    /// handler, Fx and Zx counts, and the EntryData that Submit writes into.
    /// </summary>
    class Pc
    {
        public TableLayoutPanel Panel;
        public List<Action<TableLayoutPanel>> Checks;
        public Action<KeyEventArgs> Keys;
        public int Fx, Zx;
        public EntryData Ed = new EntryData();
        /// <summary>
        /// The panel keeps its tile list in Tag.
        /// </summary>
        public IList Tiles { get { return (IList)Panel.Tag; } }
    }

    static Pc BuildPC(WXEntryBase entry, string[] imgs, string[] last)
    {
        Pc pc = new Pc();
        List<byte[]> bytes = new List<byte[]>();
        foreach (string n in imgs)
        {
            bytes.Add(File.ReadAllBytes(Img(n)));
            // Each image is registered in Ed in the order given; Submit reads the values back by
            // the same index.
            pc.Ed.AddImg(n, 0);
        }
        pc.Panel = entry.GenerateTableGUI_ForPC(PID, imgs, "900", last, 0, 0, out pc.Checks, bytes, out pc.Fx, out pc.Zx, out pc.Keys);
        return pc;
    }

    static string Submit(WXEntryBase entry, Pc pc, string[] imgs, string[] last, out string act)
    {
        string info;
        byte[] job;
        bool ok = entry.SubmitSolution_ForPC(PID, "B1", imgs, pc.Panel, "WX1", s_Token, DateTime.Now.AddSeconds(-12), DateTime.Now, out info, last, "900", 0, 0, pc.Ed, out job, out act, pc.Fx, pc.Zx, "zhao06");
        string ret = ok + ":";
        // On success, joins each image's WX1 value from Ed with ";" after "True:", e.g.
        // "True:1;2;". On failure, returns the info message instead.
        for (int i = 0; ok && i < imgs.Length; i++)
        {
            string v = "";
            pc.Ed.getDataByT(i, "WX1", ref v);
            ret += v + ";";
        }
        return ok ? ret : info;
    }

    static string Check(Pc pc)
    {
        // Checks report by throwing. Messages starting with [true] pass, and the first other
        // message (such as [ask] or [false]) is returned.
        foreach (Action<TableLayoutPanel> check in pc.Checks)
        {
            try { check(pc.Panel); }
            catch (Exception ex) { if (!ex.Message.StartsWith("[true]")) return ex.Message; }
        }
        return "[true]";
    }

    static void Click(object tile)
    {
        // Invokes the tile's click handler with a left click, as a user click would.
        tile.GetType().GetMethod("ucPic_Click").Invoke(tile, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
    }

    static int Mix(object tile)
    {
        // IsMix read by reflection. The tests treat 0 as an ordinary tile and branch separately on
        // 1 and 2.
        return (int)tile.GetType().GetField("IsMix").GetValue(tile);
    }

    // web tables; planted tiles carry two different ids; 2428 refuses the web
    [Fact]
    public void WebTables_2419_2426_2427()
    {
        object[] outs = new object[3];
        string html = Web(New(new WXEntrySelectItem(), ""), PID, Forms, null, outs);
        // The two form images give 4 tile img tags.
        Assert.Equal(4, html.Split(new[] { "<img id=\"UC_IMG_13_1_3_1_" }, StringSplitOptions.None).Length - 1);
        Assert.Contains("colspan=\"3\"", html);
        // outs[0] holds the page script, which refers to the second image's tile.
        Assert.Contains("document.getElementById('UC_IMG_13_1_3_1_2_1')", (string)outs[0]);
        html = Web(New(new WXEntrySelectDiff(), "?,?,100,200"), PID, Answers, Last, outs);
        // No script, and one planted tile counted in each of Fx and Zx.
        Assert.Equal(new object[] { "", 1, 1 }, outs);
        Assert.Contains("请选择不是'", html);
        html = Web(New(new WXEntrySelectByRule(), "100,200"), PID, Chars, null, outs);
        Assert.Equal(new object[] { "", 1, 1 }, outs);
        Assert.Contains("id=\"UC_IMG_11_1_0_0_0\"", html);
        Assert.Contains("id=\"UC_IMG_11_1_0_0_1\"", html);
        // Invoke wraps the entry's refusal in a TargetInvocationException.
        Exception ex = Assert.Throws<TargetInvocationException>(() => Web(New(new WXEntrySelectByPic(), ""), PID, Answers, null, outs));
        Assert.Equal("*2428不再支持微信!", ex.InnerException.Message);
    }

    // 2419 panels (cut, and full picture with two images of one template), answers
    [Fact]
    public void PcPanel_2419_CutAndFullPicture()
    {
        string act;
        foreach (string mode in new[] { "", "F" })
        {
            WXEntrySelectItem entry = New(new WXEntrySelectItem(), mode);
            Pc pc = BuildPC(entry, Forms, null);
            Assert.Equal(4, pc.Tiles.Count);
            // Nothing picked yet, so the checks ask.
            Assert.StartsWith("[ask]", Check(pc));
            Click(pc.Tiles[0]);
            Click(pc.Tiles[1]);
            Assert.StartsWith("[false]", Check(pc));   // single choice
            Click(pc.Tiles[1]);
            Click(pc.Tiles[1]);
            Click(pc.Tiles[3]);
            Assert.Equal("[true]", Check(pc));
            // The values of images 1 and 2 come back from Ed as "1;2;".
            Assert.Equal("True:1;2;", Submit(entry, pc, Forms, null, out act));
            Assert.StartsWith("12,2,2,2,0,0,", act);
            // A second submission of the same batch is refused.
            Assert.Equal("提交失败(已录入该批次作业)", Submit(entry, pc, Forms, null, out act));
        }
        // images of two groups (output types A and B): each answer takes its own group's type
        string[] mixed = { "12_1_1_1_1", Forms[0] };
        WXEntrySelectItem two = New(new WXEntrySelectItem(), "");
        Pc pc2 = BuildPC(two, mixed, null);
        Click(pc2.Tiles[0]);
        Click(pc2.Tiles[3]);
        Assert.Equal("[true]", Check(pc2));
        Assert.Equal("True:\"S1\"|\"U2\";2;", Submit(two, pc2, mixed, null, out act));
    }

    // 2426 and 2427 plant a reverse (to mark) and a positive (to leave) tile
    [Fact]
    public void PcPanel_2426_2427_PlantedTiles()
    {
        string act;
        WXEntryBase[] entries = { New(new WXEntrySelectDiff(), "?,?,100,200"), New(new WXEntrySelectByRule(), "100,200") };
        string[][] imgs = { Answers, Chars };
        string[][] last = { Last, null };
        string[] expect = { "True:Y;B;Y;Y;", "True:0;1;0;0;" };
        for (int k = 0; k < 2; k++)
        {
            Pc pc = BuildPC(entries[k], imgs[k], last[k]);
            // Four images plus two planted tiles give six tiles.
            Assert.Equal(6, pc.Tiles.Count);
            Assert.Equal(1, pc.Fx);
            Assert.Equal(1, pc.Zx);
            foreach (object tile in pc.Tiles)
            {
                // Selects the tiles of mix kind 2 and the tiles whose node id ends in _1_2_1_2.
                // The checks stop this submission.
                if (Mix(tile) == 2 || ((string)tile.GetType().GetField("imgNodeID").GetValue(tile)).EndsWith("_1_2_1_2")) Click(tile);
            }
            Assert.StartsWith("[false][StopSubmit]", Check(pc));
            foreach (object tile in pc.Tiles)
            {
                // Over both loops, each kind-2 tile is clicked three times and each kind-1 tile
                // once more, leaving a state the checks accept.
                if (Mix(tile) != 0) Click(tile);
                if (Mix(tile) == 2) Click(tile);
            }
            Assert.Equal("[true]", Check(pc));
            Assert.Equal(expect[k], Submit(entries[k], pc, imgs[k], last[k], out act));
            Assert.Contains(",0,2,", act);
        }
    }

    // 2428 with two groups: a click takes its own group's mark; D1-D4 set every group
    [Fact]
    public void PcPanel_2428_MarksPerGroup()
    {
        string act;
        WXEntrySelectByPic entry = New(new WXEntrySelectByPic(), "");
        Pc pc = BuildPC(entry, Answers, null);
        // One mark panel per group. The second one's Tag is set to 24282 by hand, so a click in
        // that group takes that mark.
        Control[] marks = pc.Panel.Controls.Find("pnMarkType2428", true);
        Assert.Equal(2, marks.Length);
        marks[1].Tag = "24282";
        Click(pc.Tiles[3]);
        Click(pc.Tiles[0]);
        Assert.StartsWith("[false]", Check(pc));
        // Key D4 sets both groups' marks to 24284.
        pc.Keys(new KeyEventArgs(Keys.D4));
        Assert.Equal("24284", marks[0].Tag);
        Assert.Equal("24284", marks[1].Tag);
        Click(pc.Tiles[1]);
        Click(pc.Tiles[2]);
        Assert.Equal("[true]", Check(pc));
        // Unmarked images come back as "?".
        Assert.Equal("True:1;?;?;2;", Submit(entry, pc, Answers, null, out act));
    }

    // WX service calls and the outer-network calls through 004's WebServiceMethod
    [Fact]
    public void WxService_Calls()
    {
        WxWebServiceHX wx = new WxWebServiceHX();
        // State changes are checked through later calls: a cancelled task is no longer the
        // typist's, and a finished error report drops the count to 0.
        string[] task = wx.GetWebEntryWorkFromSG("pv-typist", 0);
        Assert.Equal(5, task.Length);
        Assert.True(wx.IsMyDoingWork("pv-typist", task[0], task[1]));
        Assert.True(wx.CancelEntryWork("pv-typist", task[0], task[1]));
        Assert.False(wx.IsMyDoingWork("pv-typist", task[0], task[1]));
        Assert.Equal(0, wx.CommitData("pv-typist", task[0], task[1], "WXP", 9, "1,1", new byte[] { 1 }));
        Assert.Equal(1, wx.GetWebWorkload("pv-typist").Rows.Count);
        Assert.Equal(1, wx.GetErrRptCnt("li02"));
        Assert.Equal("2426", wx.GetErrRptDetail("li02", wx.GetErrRpt("li02")[0])[5]);
        Assert.True(wx.ComplaintErr("li02", "1002-B0001-1", "申诉"));
        Assert.Empty(wx.GetComplaintItem("li02"));
        // Finishing an unknown report id fails; finishing the known one succeeds.
        Assert.False(wx.FinishErrRpt("li02", new[] { "none" }));
        Assert.True(wx.FinishErrRpt("li02", new[] { "1002-B0001-1" }));
        Assert.Equal(0, wx.GetErrRptCnt("li02"));

        WxWebServiceHX_ExamExer ex = new WxWebServiceHX_ExamExer();
        Assert.Equal(new[] { 80, 80 }, ex.GetModeImgSize(s_Svr, s_Token, PID, 2, 1, 1, 0, 0, 0, 0, 0, 0));
        Assert.Equal("请选出正确的字", ex.GetWXEntryModeParam(s_Svr, s_Token, 11, 1, 2427)[0]);
        // An unknown mode gives null.
        Assert.Null(ex.GetWXEntryModeParam(s_Svr, s_Token, 99, 1, 2427));
        Assert.Equal(0, ex.CommitWXData(s_Svr, s_Token, "1001", "B9", "WXP", 9, "1", new byte[] { 1 }));
    }

    // a web submission the WX service did not take is reported as failed
    [Fact]
    public void WebSubmit_FailedCommitIsFailure()
    {
        // ConfigurationManager is loaded by name and its AppSettings made writable through the
        // non-public IsReadOnly flag, so the test can change the WX service setting.
        NameValueCollection settings = (NameValueCollection)Type.GetType("System.Configuration.ConfigurationManager, System.Configuration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a").GetProperty("AppSettings").GetValue(null);
        typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, false);
        WXEntryBase entry = New(new WXEntrySelectByRule(), "");
        string msg, act;
        byte[] job;
        try
        {
            // First an address on port 1, where the commit fails and the submission reports
            // failure; then null, where it reports success.
            foreach (string url in new[] { "http://127.0.0.1:1/Service.asmx", null })
            {
                settings.Set("PelmeVik_WX_WebServiceHX_Service", url);
                EntryData ed = new EntryData();
                ed.AddImg("1_1_1_1_1", 0);
                Assert.Equal(url == null, entry.RetSelItems(1, "7", new[] { "1" }, "WXF", "pv-fail", 5, "2024-01-02 03:04:05", out msg, 1, 1, ed, 1, "", out job, out act, 0, 1));
                Assert.Equal(url == null ? "提交成功" : "提交失败", msg);
            }
        }
        finally
        {
            // AppSettings is process-wide, so the key is removed afterwards.
            settings.Remove("PelmeVik_WX_WebServiceHX_Service");
        }
    }

    // P5 + P6 inner network (SQL Server stand-in): help path, points rule, work time, error report
    [Fact]
    public void InnerNet_HelpPointsTimeErrorReport()
    {
        // inner = true makes the entry use the SQL Server paths.
        WXEntrySelectByRule entry = New(new WXEntrySelectByRule(), "100,200", true);
        Assert.Equal(Config.GetEntryHelpNetDir + "10_1/20240501.html", entry.GetHelpHtmlPath(10, 1));
        Assert.Equal(Config.GetEntryHelpNetDir + "NullHelpInfo.html", entry.GetHelpHtmlPath(10, 2));
        Assert.Contains("每\"图片\"<br />录入正确累积(1.5)积分<br />录入错误扣减(2)积分", entry.GetJFHtml(10, 1));
        Assert.Equal(30, entry.GetWorkTimeLong(10, 1));
        Assert.Equal(45, entry.GetWorkTimeLong(10, 2));
        // An unknown pair has no work time and throws.
        Assert.Throws<Exception>(() => entry.GetWorkTimeLong(99, 1));
        string a, b, txt, a7, b7;
        entry.Get_MyErrReportInfo("1", "1", "1", "1", "1", "10", "2", "1", ItemsStrUtil.combStrs(new List<string> { "1", "√", "?" }), "400", out a, out b, out txt, out a7, out b7);
        Assert.Equal("样本", txt);
        Assert.Contains("width: 140px;height:70px", a);
        Assert.Contains("picwlr/select32.png", a);
        Assert.Contains("picwlr/unknown32.png", b);
        // Outside the inner network, asking for the help path throws.
        Assert.Throws<Exception>(() => New(new WXEntrySelectItem(), "", false).GetHelpHtmlPath(10, 1));
    }

    // P3 inner network: the web submission reads the batch from the data DB; a step it holds is refused
    [Fact]
    public void InnerNet_WebSubmit()
    {
        WXEntrySelectByRule entry = New(new WXEntrySelectByRule(), "100,200", true);
        string[] imgs = { "1_1_1_1_1" };
        string info;
        object[] outs = new object[3];
        // as the browser posts the table back: lower-case attribute names, &amp;, img not self-closed
        string post = Web(entry, 1, imgs, null, outs).Replace("myCurrValue", "mycurrvalue").Replace("&", "&amp;").Replace(" />", ">");
        // fx and zx come from the render. Adding one to fx makes the count check refuse the post.
        int fx = (int)outs[1], zx = (int)outs[2];
        // Process E1 is refused because the batch is already entered. WXT is accepted and appears
        // in T002's workload.
        Assert.False(entry.SubmitSolution(1, "1", imgs, post, "E1", "T002", DateTime.Now.AddMinutes(-1), DateTime.Now, out info, null, "600", 10, 2, fx, zx));
        Assert.Equal("提交失败(已录入该批次作业)", info);
        Assert.False(entry.SubmitSolution(1, "1", imgs, post, "WXT", "T002", DateTime.Now.AddMinutes(-1), DateTime.Now, out info, null, "600", 10, 2, fx + 1, zx));
        Assert.Equal("网站前台答案反馈数量有误", info);
        Assert.True(entry.SubmitSolution(1, "1", imgs, post, "WXT", "T002", DateTime.Now.AddMinutes(-1), DateTime.Now, out info, null, "600", 10, 2, fx, zx), info);
        Assert.Equal(1, new WxWebServiceHX().GetWebWorkload("T002").Select("流程名 = 'WXT'").Length);
    }
}
