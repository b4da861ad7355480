/*
 * Startup window that, once shown, runs server selection and the optional version check on a
 * BackgroundWorker, then acts on the outcome on the UI thread. DoWork stores an empty string for
 * success or a message key. RunWorkerCompleted turns that key into an error box, an upgrade launch
 * or the login dialog, and closes the window in every branch. Progress text goes to one label
 * through AddInfo, which marshals to the UI thread because the checks run on the worker. The
 * chosen service and URL are left in Program for StartUpgrade, ShowLogin and later callers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Melvolin.ZenvoTec.ExamExer;

namespace Melvolin.ZenvoTec.Login
{
    /// <summary>
    /// 启动画面：连接服务器，检查版本，启动更新程序或者登录
    /// </summary>
    public class ConnectWaiting : Form
    {
        /// <summary>
        /// This is a relative path, so the file checks and Process.Start both resolve it against
        /// the current working directory.
        /// </summary>
        private const string UpgradeAppName = @".\EMWebUpgrade.exe";

        private System.ComponentModel.IContainer components = null;
        private Label lblInfo;
        private BackgroundWorker m_Worker;

        public ConnectWaiting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 依次连接各服务器并计时，选择较快的服务器；都连接失败时返回"INFO100"
        /// </summary>
        public string ConnectServer()
        {
            AddInfo(StrDic.GetStr("INFO112") + "\r\n");
            ConfigHelper.Load();

            WebServiceMethod fastService = null;
            string fastUrl = "";
            string fastName = "";
            long fastTime = long.MaxValue;
            // Every configured server is probed in turn. A server counts only when the call with
            // null arguments reports success, and its time is measured around that call alone.
            foreach (ServerConfigElement server in ConfigHelper.ServerConfig.Servers)
            {
                AddInfo(string.Format(StrDic.GetStr("INFO113"), server.Name));
                string url = "http://" + server.Host + ":" + server.Port + "/Service.asmx";
                WebServiceMethod service = new WebServiceMethod(url, "EMMainCtrlSvr", "Service");
                Stopwatch watch = Stopwatch.StartNew();
                bool ok = service.InvokeWebService(null);
                watch.Stop();
                AddInfo(StrDic.GetStr(ok ? "INFO114" : "INFO115") + string.Format(StrDic.GetStr("INFO116"), watch.ElapsedMilliseconds) + "\r\n");

                // Strict less-than keeps the earlier server on a tie; with A answering in 120 ms
                // and B in 80 ms, B is chosen.
                if (ok && watch.ElapsedMilliseconds < fastTime)
                {
                    fastService = service;
                    fastUrl = url;
                    fastName = server.Name;
                    fastTime = watch.ElapsedMilliseconds;
                }
            }
            // An empty string means success, and DoWork relies on that to decide whether to run
            // the version check.
            if (fastService == null) return "INFO100";

            AddInfo(string.Format(StrDic.GetStr("INFO117"), fastName) + "\r\n");
            Program.Service = fastService;
            Program.ServerUrl = fastUrl;
            return "";
        }

        /// <summary>
        /// 检查版本：无法取得服务器版本时返回"INFO104"，服务器版本较新时返回"INFO102"
        /// </summary>
        public string CheckVersion()
        {
            AddInfo(StrDic.GetStr("INFO118") + "\r\n");
            int serverVerNo = ConfigHelper.GetServerVerNo();
            // A result of -1 means the server version could not be read. A number larger than the
            // local one means an upgrade is needed; an equal or smaller number means none.
            if (serverVerNo == -1) return "INFO104";
            if (serverVerNo > ConfigHelper.GetLocalVerNo()) return "INFO102";
            return "";
        }

        /// <summary>
        /// 启动更新程序，参数：服务器URL 版本标识；更新程序不存在时返回false
        /// </summary>
        public bool StartUpgrade()
        {
            //更新程序更新自身时写入EMWebUpgrade.exe.new，在此替换
            if (File.Exists(UpgradeAppName + ".new"))
            {
                // Overwrite is enabled so the current upgrade program is replaced, and the .new
                // file is deleted only after the copy succeeds.
                File.Copy(UpgradeAppName + ".new", UpgradeAppName, true);
                File.Delete(UpgradeAppName + ".new");
            }
            if (!File.Exists(UpgradeAppName)) return false;

            // These two arguments are what the upgrade program's Main reads as args[0] and
            // args[1].
            Process.Start(UpgradeAppName, Program.ServerUrl + " " + Program.VER_TOKEN);
            return true;
        }

        /// <summary>
        /// 在选择的服务器上登录，成功时保存Token
        /// </summary>
        public void ShowLogin()
        {
            using (Loginfrm login = new Loginfrm())
            {
                login.ConnList.Add(Program.ServerUrl);
                // The startup window is hidden while the modal login dialog is open;
                // RunWorkerCompleted closes it afterwards.
                this.Hide();
                if (login.ShowDialog() == DialogResult.OK)
                {
                    // When the dialog is cancelled, Program.Token is left as it was.
                    Program.Token = login.Token;
                }
            }
        }

        private delegate void AddInfoHandler(string info);
        private void AddInfo(string info)
        {
            // Invoke blocks the worker until the label is updated, so messages appear in the order
            // they were added.
            if (lblInfo.InvokeRequired)
            {
                lblInfo.Invoke(new AddInfoHandler(AddInfo), info);
            }
            else
            {
                lblInfo.Text += info;
            }
        }

        private void ConnectWaiting_Shown(object sender, EventArgs e)
        {
            m_Worker.RunWorkerAsync();
        }

        private void m_Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = ConnectServer();
            // The version check runs only after a server was chosen, and only when
            // Program.CheckUpgrade is set.
            if (e.Result.Equals("") && Program.CheckUpgrade) e.Result = CheckVersion();
        }

        private void m_Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string info = (string)e.Result;
            if (info.Equals("INFO100"))
            {
                MessageBox.Show(StrDic.GetStr("INFO100"), StrDic.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (info.Equals("INFO102"))
            {
                MessageBox.Show(StrDic.GetStr("INFO102"), StrDic.GetStr("PROMPT"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                if (!StartUpgrade())
                {
                    MessageBox.Show(StrDic.GetStr("INFO111"), StrDic.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                // A failed version read is reported but still leads to login; only the no-server
                // and upgrade cases close without showing the login dialog.
                if (info.Equals("INFO104"))
                {
                    MessageBox.Show(StrDic.GetStr("INFO104"), StrDic.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                ShowLogin();
            }
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblInfo = new Label();
            this.m_Worker = new BackgroundWorker();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new Point(12, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(420, 148);
            // 
            // m_Worker
            // 
            this.m_Worker.DoWork += new DoWorkEventHandler(this.m_Worker_DoWork);
            this.m_Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.m_Worker_RunWorkerCompleted);
            // 
            // ConnectWaiting
            // 
            this.ClientSize = new Size(444, 172);
            this.ControlBox = false;
            this.Controls.Add(this.lblInfo);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "ConnectWaiting";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ZenvoTec";
            this.Shown += new EventHandler(this.ConnectWaiting_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
