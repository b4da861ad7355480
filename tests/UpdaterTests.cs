/*
 * Runs the updater's AutoUpgradeDialog in-process against the server at LauncherTests.Url and
 * checks what it leaves on disk. Each test builds a fresh client tree with LauncherTests.NewRoot
 * and LauncherTests.Bin, sets the updater's static Program fields, and runs the dialog through
 * Run. The first test covers a full update: a resumed download, a replaced file, a deleted file, a
 * delete row outside the client tree left alone, the new version written to SysConfig.config, and
 * the launcher restarted. The second test checks that the EMWebLogin token fetches only the
 * launcher and then runs the given start program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using EMWebUpgrade;
using Melvolin.ZenvoTec.ExamExer;
using Xunit;

// 003 updater against the SOAP stand-in's client package (stubs/soap/data/client: its
// delete row ..\Outside.txt climbs out of the client folder; Bin\EMWebLogin.exe is the built
// launcher), in the layout <client>\Bin (programs, config), <client>\temp, run from Bin.
// The dialog ends other processes of the test host's name, as it does the updater's.
[Collection("001")]
public class UpdaterTests : IDisposable
{
    /// <summary>
    /// Restored in Dispose, so a change of current directory during a test (the client is run from
    /// Bin) does not carry over into later tests of collection 001.
    /// </summary>
    readonly string m_Dir = Environment.CurrentDirectory;

    public void Dispose()
    {
        Environment.CurrentDirectory = m_Dir;
    }

    static WebServiceMethod Server()
    {
        // A new proxy for each call. InvokeWebService has to succeed before GetResult can be used,
        // so a server that cannot be reached fails the test here.
        WebServiceMethod server = new WebServiceMethod(LauncherTests.Url, "EMMainCtrlSvr", "Service");
        Assert.True(server.InvokeWebService(null));
        return server;
    }

    // Runs the dialog as the updater's Main does; it restarts Bin\EMWebLogin.exe (a script here).
    static List<string> Run(string root, string token, string startProgram)
    {
        Melvolin.ZenvoTec.Login.ConfigHelper.Load();
        LauncherTests.NoteScript(Path.Combine(root, "Bin", "EMWebLogin.exe"), Path.Combine(root, "restart.txt"));
        Program.ServerUrl = LauncherTests.Url;
        Program.VerToken = token;
        Program.StartProgram = startProgram;
        // Application.Run blocks until the dialog closes, so every file the update wrote can be
        // checked as soon as this returns.
        return LauncherTests.WithDialogs(delegate { Application.Run(new AutoUpgradeDialog()); });
    }

    [Fact]
    public void UpdateResumesReplacesDeletesAndRestartsTheLauncher()
    {
        string root = LauncherTests.NewRoot();
        string bin = LauncherTests.Bin(root, 100, LauncherTests.Port);
        // The server's version for WEBTRAIN names the resume log temp\<ver>.log and is expected to
        // end up as localVerNo in SysConfig.config.
        int serverVerNo = (int)Server().GetResult("GetClientVerByToken", "WEBTRAIN");
        Directory.CreateDirectory(Path.Combine(root, "temp", "Doc"));
        Directory.CreateDirectory(Path.Combine(root, "config"));
        Directory.CreateDirectory(Path.Combine(root, "Doc"));
        // A log line and the matching file under temp make the update resume. Readme.txt must come
        // from temp ("resumed"), not from the server.
        File.WriteAllText(Path.Combine(root, "temp", serverVerNo + ".log"), "Doc\\Readme.txt\n");
        File.WriteAllText(Path.Combine(root, "temp", "Doc", "Readme.txt"), "resumed");
        // Old contents that the update must overwrite with the server's bytes (Notice.txt) or
        // remove (Doc\Old.txt).
        File.WriteAllText(Path.Combine(root, "config", "Notice.txt"), "old");
        File.WriteAllText(Path.Combine(root, "Doc", "Old.txt"), "old");
        // One level above the client root, where the package's delete row points. This file must
        // survive the update.
        File.WriteAllText(Path.Combine(root, "..", "Outside.txt"), "outside");

        Assert.Empty(Run(root, "WEBTRAIN", ""));
        Assert.Equal("resumed", File.ReadAllText(Path.Combine(root, "Doc", "Readme.txt")));
        Assert.Equal((byte[])Server().GetResult("GetClientFile", "config\\Notice.txt", serverVerNo), File.ReadAllBytes(Path.Combine(root, "config", "Notice.txt")));
        Assert.False(File.Exists(Path.Combine(root, "Doc", "Old.txt")));
        Assert.True(File.Exists(Path.Combine(root, "..", "Outside.txt")));
        Assert.False(File.Exists(Path.Combine(root, "temp", serverVerNo + ".log")));
        Assert.Contains("localVerNo=\"" + serverVerNo + "\"", File.ReadAllText(Path.Combine(bin, "config", "SysConfig.config")));
        Assert.Equal("-u", LauncherTests.WaitFor(Path.Combine(root, "restart.txt")));
    }

    [Fact]
    public void LoginOnlyUpdateFetchesOnlyTheLauncher()
    {
        string root = LauncherTests.NewRoot();
        // Bin starts at version 100. Updating only the launcher leaves that number as it is and
        // creates no Doc folder.
        string bin = LauncherTests.Bin(root, 100, LauncherTests.Port);
        LauncherTests.NoteScript(Path.Combine(root, "start.sh"), Path.Combine(root, "started.txt"));

        Assert.Empty(Run(root, "EMWebLogin", Path.Combine(root, "start.sh")));
        Assert.Equal((byte[])Server().GetResult("GetClientFile", "Bin\\EMWebLogin.exe", 23464), File.ReadAllBytes(Path.Combine(bin, "EMWebLogin.exe")));
        Assert.False(Directory.Exists(Path.Combine(root, "Doc")));
        Assert.Contains("localVerNo=\"100\"", File.ReadAllText(Path.Combine(bin, "config", "SysConfig.config")));
        Assert.Equal("", LauncherTests.WaitFor(Path.Combine(root, "started.txt")));
    }
}
