namespace EMWebUpgrade
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Melvolin.ZenvoTec.ExamExer;
    using Melvolin.ZenvoTec.Login;
    using LanguageHelper = Melvolin.ZenvoTec.Login.StrDic;

    public class AutoUpgradeDialog : Form
    {
        const string LoginAppName = @"Bin\EMWebLogin.exe";
        const int LoginAppVerNo = 23464;


        #region private member variable
        private int m_LocalVerNo;
        private int m_ServerVerNo;
        private int m_CompletedCount;
        private string m_TempDir = "";
        private string m_RootDir = @"..\";
        private WebServiceMethod m_WebService = null;
        #endregion

        private IContainer components = null;
        private Label label1;
        private ProgressBar progressBar1;

        public AutoUpgradeDialog()
        {
            this.InitializeComponent();
        }       



        #region private member
        private void AutoUpgradeDialog_Load(object sender, EventArgs e)
        {
            this.Activate();

            this.Text = LanguageHelper.GetStr("UPDATE");
            label1.Text = LanguageHelper.GetStr("INFO109");

            m_TempDir = Path.Combine(m_RootDir, "temp");
            if (!Directory.Exists(m_TempDir)) Directory.CreateDirectory(m_TempDir);

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(m_UpgradeWorker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_UpgradeWorker_RunWorkerCompleted);
            worker.RunWorkerAsync();

            Application.DoEvents();
        }

        private void m_UpgradeWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            KillCurrentRunProgram();

            m_WebService = new WebServiceMethod(Program.ServerUrl, "EMMainCtrlSvr", "Service");
            if(!m_WebService.InvokeWebService(null))
            {
                MessageBox.Show(LanguageHelper.GetStr("INFO100"), LanguageHelper.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (Program.VerToken == "EMWebLogin")
            {
                UpgradeLoginProgram();
            }
            else
            {
                //get version no
                m_ServerVerNo = GetServerNo();
                m_LocalVerNo = ConfigHelper.GetLocalVerNo();
                if (m_ServerVerNo == m_LocalVerNo || m_ServerVerNo < 0 || m_LocalVerNo < 0) return;

                //get file list
                string[][] filelist = m_WebService.GetResult("GetWebClientDirInfo", new object[] { m_LocalVerNo.ToString(), Program.VerToken }) as string[][];
                if (filelist == null)
                {
                    MessageBox.Show(LanguageHelper.GetStr("INFO111"), LanguageHelper.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                List<string> completedList = GetCompletedFileList();                

                //do file upgrade
                if(DoFileUpgrade(completedList,filelist))
                    ConfigHelper.SetLocalVerNo(m_ServerVerNo);
                else
                    File.WriteAllLines(GetLogFileName(), completedList.ToArray());
            }   
        }

        private void m_UpgradeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {            
            if (e.Error != null)
            {
                MessageBox.Show(string.Format(LanguageHelper.GetStr("INFO110"), e.Error.Message), LanguageHelper.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Process psCall = new Process();
            if (string.IsNullOrEmpty(Program.StartProgram) || !File.Exists(Program.StartProgram))
            {
                psCall.StartInfo.Arguments = @"-u"; 
                psCall.StartInfo.FileName = @".\EMWebLogin.exe";
            }
            else
            {
                psCall.StartInfo.Arguments = Program.StartParams; 
                psCall.StartInfo.FileName = Program.StartProgram;
            }
            psCall.Start();

            this.Close();
        }

        private bool DoFileUpgrade(List<string> okList, string[][] filelist)
        {
            int i = 0;
            foreach (string[] file in filelist)
            {
                //down file from server
                if (file[1].Equals("0"))      //have newest version
                {
                    if (Array.IndexOf(okList.ToArray(), file[0]) >= 0) continue;

                    if (DownloadFile(file))
                    {
                        okList.Add(file[0]);
                    }
                    else
                    {
                        MessageBox.Show(string.Format(LanguageHelper.GetStr("INFO110"), file[0]), LanguageHelper.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                else      //del file
                {
                    string targetName = GetPathInside(m_RootDir, file[0].ToString());
                    if (targetName != null && File.Exists(targetName)) File.Delete(targetName);
                }

                //refresh process
                m_CompletedCount = Convert.ToInt32((++i) * 100d / filelist.Length);
                RefreshUpgradeProgress();
                Thread.Sleep(10);
            }

            //file replace
            foreach (string fileRelPath in okList)
            {
                string sourceFileName = GetPathInside(m_TempDir, fileRelPath.Replace('/', '\\'));
                string targetName = GetPathInside(m_RootDir, fileRelPath.Replace('/', '\\'));
                if (sourceFileName == null || targetName == null) continue;
                FileInfo target = new FileInfo(targetName);
                if (!target.Directory.Exists) target.Directory.Create();

                //crash when upgrade self (EMWebUpgrade.exe)
                if (target.Name.ToLower().EndsWith("EMWebUpgrade.exe".ToLower()))
                {
                    targetName += ".new";
                }

                File.Copy(sourceFileName, targetName, true);
                File.Delete(sourceFileName);
            }

            return true;
        }


        private delegate void UpdateProcess();
        private void RefreshUpgradeProgress()
        {
            if (progressBar1.InvokeRequired)
            {
                progressBar1.Invoke(new UpdateProcess(RefreshUpgradeProgress));
            }
            else
            {
                progressBar1.Value = m_CompletedCount;
                Application.DoEvents();
            }
        }

        private List<string> GetCompletedFileList()
        {
            List<string> list = new List<string>();

            string logName = GetLogFileName();
            if (File.Exists(logName))
            {
                try
                {
                    list.AddRange(File.ReadAllLines(logName));
                    File.Delete(logName);
                }
                catch { }
            }

            return list;
        }

        private static string GetPathInside(string baseDir, string relPath)
        {
            string basePath = Path.GetFullPath(baseDir);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) basePath += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, relPath));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)) return null;
            return fullPath;
        }

        private string GetLogFileName()
        {
            string logName = string.Format("{0}.log", m_ServerVerNo);
            string logFullName = Path.Combine(m_TempDir, logName);
            
            return logFullName;
        }
        #endregion

        #region file download
        private int GetServerNo()
        {
            object result = m_WebService.GetResult("GetClientVerByToken", new object[] { Program.VerToken });
            if (result == null) return -1;

            return Convert.ToInt32(result);
        }

        private bool DownloadFile(string[] fileinfo)
        {
            int tryCount=0;
            bool ok = false;
            string localname = GetPathInside(m_TempDir, fileinfo[0].Replace('/', '\\'));
            if (localname == null) return false;
            do
            {
                object result = m_WebService.GetResult("GetClientFile", new object[] { fileinfo[0], Convert.ToInt32(fileinfo[2]) });
                if(result != null)
                {
                    FileInfo file = new FileInfo(localname);
                    if (!file.Directory.Exists) file.Directory.Create();
                    File.WriteAllBytes(file.FullName, (byte[])result);
                    ok = true;
                    break;
                }
            }while(++tryCount < 3);

            return ok;
        }

        private void UpgradeLoginProgram()
        {
            string[] fileinfo = new string[] { AutoUpgradeDialog.LoginAppName, "0", AutoUpgradeDialog.LoginAppVerNo.ToString() };
            if (!DownloadFile(fileinfo))
            {
                MessageBox.Show(string.Format(LanguageHelper.GetStr("INFO110"), AutoUpgradeDialog.LoginAppName), LanguageHelper.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string localname = Path.Combine(m_TempDir, AutoUpgradeDialog.LoginAppName);
            string targetname = Path.Combine(m_RootDir, AutoUpgradeDialog.LoginAppName);
            File.Copy(localname, targetname, true);
            File.Delete(localname);

            //refresh process
            m_CompletedCount = 100;
            RefreshUpgradeProgress();
            Thread.Sleep(1000);
        }
        #endregion

        #region 
        private void KillCurrentRunProgram()
        {
            //for member exit first
            Thread.Sleep(500);

            //kill other Main/Login/Mobile program
            Process curProcess = Process.GetCurrentProcess();
            Process[] allProcess = Process.GetProcesses();
            foreach (Process process in allProcess)
            {
                try
                {
                    if ((process.ProcessName.ToLower() == curProcess.ProcessName.ToLower() && process.Id != curProcess.Id)
                        || process.ProcessName.ToLower() == "EMWebLogin".ToLower()
                        || process.ProcessName.ToLower() == "EMWebEntry".ToLower())
                    {
                        process.Kill();
                    }
                }
                catch { }                
            }

        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AutoUpgradeDialog));
            this.label1 = new Label();
            this.progressBar1 = new ProgressBar();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(33, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(371, 25);
            this.label1.TabIndex = 2;
            this.label1.Text = "文件取得中。。。";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(35, 80);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(369, 23);
            this.progressBar1.TabIndex = 3;
            // 
            // AutoUpgradeDialog
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(444, 172);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label1);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoUpgradeDialog";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "自动升级工具";
            this.Load += new EventHandler(this.AutoUpgradeDialog_Load);
            this.ResumeLayout(false);
        }

    }
}
