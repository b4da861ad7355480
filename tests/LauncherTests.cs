using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Melvolin.ZenvoTec.ExamExer;
using Melvolin.ZenvoTec.Login;
using Xunit;

// 005 launcher against the SOAP stand-in (stubs/soap, port SOAP_PORT or 8081; user wang03
// is this file's). Its windows run on the 001 tests' UI thread, in their collection.
[Collection("001")]
public class LauncherTests : IDisposable
{
    readonly string m_Dir = Environment.CurrentDirectory;

    // Mono posts BackgroundWorker completions to the thread of the first control: make it the OnUi one.
    public LauncherTests() { DataInputTests.OnUi(delegate { new Control().Dispose(); }); }

    public void Dispose()
    {
        Environment.CurrentDirectory = m_Dir;
        Program.Language = "CN";
        Program.CheckUpgrade = true;
    }

    internal static readonly string Port = Environment.GetEnvironmentVariable("SOAP_PORT") ?? "8081";
    internal static readonly string Url = "http://127.0.0.1:" + Port + "/Service.asmx";

    // A Bin folder holding config\ServerHost.config and config\SysConfig.config, made the current folder.
    internal static string Bin(string root, int localVerNo, params string[] ports)
    {
        string bin = Path.Combine(root, "Bin");
        Directory.CreateDirectory(Path.Combine(bin, "config"));
        string servers = "";
        for (int i = 0; i < ports.Length; i++) servers += "<add name=\"S" + (i + 1) + "\" host=\"127.0.0.1\" port=\"" + ports[i] + "\" />";
        File.WriteAllText(Path.Combine(bin, "config", "ServerHost.config"), "<configuration><configSections><section name=\"serverHost\" type=\"Melvolin.ZenvoTec.Login.ServerConfigSection, EMWebLogin\" /></configSections><serverHost>" + servers + "</serverHost></configuration>");
        File.WriteAllText(Path.Combine(bin, "config", "SysConfig.config"), "<configuration><configSections><section name=\"sysConfig\" type=\"Melvolin.ZenvoTec.Login.SysConfigSection, EMWebLogin\" /></configSections><sysConfig localVerNo=\"" + localVerNo + "\" /></configuration>");
        Environment.CurrentDirectory = bin;
        return bin;
    }

    internal static string NewRoot()
    {
        return Path.Combine(Path.GetTempPath(), "zt" + Guid.NewGuid().ToString("N"), "client");
    }

    // A program that writes its arguments to the file "note" beside it.
    internal static void NoteScript(string path, string note)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, "#!/bin/sh\necho \"$@\" > '" + note + "'\n");
        Process.Start("chmod", "+x " + path).WaitForExit();
    }

    internal static string WaitFor(string path)
    {
        for (int i = 0; i < 100 && !File.Exists(path); i++) Thread.Sleep(100);
        Thread.Sleep(200);
        return File.ReadAllText(path).Trim();
    }

    // Runs body on the 001 tests' UI thread (the windows' workers report back to it) with a timer
    // that closes each message box (keeping its text) and hands every enabled Loginfrm the next user
    // and password; after a minute it closes the windows.
    internal static List<string> WithDialogs(Action body, params string[] logins)
    {
        List<string> boxes = new List<string>();
        DataInputTests.OnUi(delegate
        {
            int n = 0;
            DateTime start = DateTime.Now;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 300;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        boxes.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                        f.Close();
                    }
                    else if ((DateTime.Now - start).TotalSeconds > 60 || (f is Loginfrm && n >= logins.Length))
                    {
                        f.Close();
                    }
                    else if (f is Loginfrm && f.Controls["btnOK"].Enabled)
                    {
                        f.Controls["txtUserID"].Text = logins[n++];
                        f.Controls["txtPassword"].Text = logins[n++];
                        // clicked after this tick: the timer does not tick while its handler runs
                        f.BeginInvoke(new MethodInvoker(((Button)f.Controls["btnOK"]).PerformClick));
                    }
                    else continue;
                    return;
                }
            };
            timer.Start();
            try { body(); }
            finally { timer.Dispose(); }
        });
        return boxes;
    }

    [Fact]
    public void ChoosesTheServerThatAnswers()
    {
        Bin(NewRoot(), 1, "1", Port);
        Assert.Equal("", new ConnectWaiting().ConnectServer());
        Assert.Equal(Url, Program.ServerUrl);
        Assert.NotNull(Program.Service);

        Bin(NewRoot(), 1, "1");
        Assert.Equal("INFO100", new ConnectWaiting().ConnectServer());
    }

    [Fact]
    public void NewerServerVersionStartsTheUpdater()
    {
        string bin = Bin(NewRoot(), 1, Port);
        ConnectWaiting wait = new ConnectWaiting();
        wait.ConnectServer();
        Assert.Equal("INFO102", wait.CheckVersion());
        Assert.False(wait.StartUpgrade());

        // the updater's self-update is swapped in before it starts
        NoteScript(Path.Combine(bin, "EMWebUpgrade.exe.new"), Path.Combine(bin, "args.txt"));
        Assert.True(wait.StartUpgrade());
        Assert.Equal(Url + " WEBTRAIN", WaitFor(Path.Combine(bin, "args.txt")));
        Assert.False(File.Exists(Path.Combine(bin, "EMWebUpgrade.exe.new")));
    }

    [Fact]
    public void SameVersionGoesToTheLoginAndKeepsTheToken()
    {
        Bin(NewRoot(), 1, Port);
        ConnectWaiting wait = new ConnectWaiting();
        wait.ConnectServer();
        ConfigHelper.SetLocalVerNo(ConfigHelper.GetServerVerNo());
        Assert.Equal("", wait.CheckVersion());

        Program.Token = "";
        List<string> boxes = WithDialogs(wait.ShowLogin, "", "", "wang03", "bad", "wang03", "pass03");
        Assert.Contains("请输入用户名", boxes[0]);
        Assert.Contains("用户名或密码", boxes[1]);
        Assert.Equal(2, boxes.Count);
        Assert.NotEqual("", Program.Token);
    }

    // the launcher's Main on a Japanese system (OEM code page 932), in a Bin older than the
    // server (and no updater): the version check's messages in Japanese; with "U" no check, no messages.
    [Fact]
    public void MainChoosesJapaneseAndUSkipsTheVersionCheck()
    {
        Bin(NewRoot(), 1, Port);
        List<string> boxes = new List<string>();
        foreach (string[] args in new[] { new string[0], new[] { "x", "U" } })
            boxes.AddRange(WithDialogs(delegate
            {
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("ja-JP");
                try { typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { args }); }
                finally { Thread.CurrentThread.CurrentCulture = culture; }
            }));
        Assert.Equal(new[] { "最新版があります、今更新します。", "更新プログラムが存在しない、更新が失敗。" }, boxes);
        Assert.False(Program.CheckUpgrade);
    }

    [Fact]
    public void UnreadableServerVersionAndJapaneseCodePage()
    {
        Bin(NewRoot(), 1, Port);
        ConnectWaiting wait = new ConnectWaiting();
        wait.ConnectServer();
        Program.VER_TOKEN = "NOSUCH";
        try { Assert.Equal("INFO104", wait.CheckVersion()); }
        finally { Program.VER_TOKEN = "WEBTRAIN"; }

        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("ja-JP");
        try { Assert.Equal(932, Program.GetOEMCP()); }
        finally { Thread.CurrentThread.CurrentCulture = culture; }
    }
}
