/*
 * Runs the exam and exercise screens of one window: two lists bound to the exam and exercise sets
 * of MyEEProc, a help button, and three BackgroundWorkers that download help or prepare data off
 * the UI thread. Each worker raises MyWorkFinish when its work is done, which hides the shared
 * wait form through Invoke, and its completion handler then goes on on the UI thread. Exams run as
 * one sequence of modal DataInput windows that fill m_ExanRst, while exercises run one at a time
 * and leave their stat string in m_ExerMsg. Both work on a copy of each data file whose name ends
 * in "n", and the review buttons later reopen that copy.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net;

namespace Melvolin.ZenvoTec.ExamExer
{
    using Melvolin.DataInput.Client;

    public class MainFrm : Form
    {
        /// <summary>
        /// Signature of MyWorkFinish, which the workers raise from their background threads.
        /// </summary>
        public delegate void WorkFinish();
        /// <summary>
        /// Load subscribes CloseWaitFrm here, so raising it before the form has loaded would find
        /// no handler.
        /// </summary>
        public event WorkFinish MyWorkFinish;
        /// <summary>
        /// Parameterless delegate used only to pass DoCloseWaitFrm to Control.Invoke.
        /// </summary>
        private delegate void EndWait();
        /// <summary>
        /// Supplies the exam list, exercise list, help settings and data preparation; it must be
        /// set before the form loads, because MainFrm_Load reads it at once.
        /// </summary>
        public EEProc MyEEProc;
        
        /// <summary>
        /// One wait form shared by all three downloads; it is shown on the UI thread and hidden
        /// through CloseWaitFrm.
        /// </summary>
        private frmWait m_WaitFrm = new frmWait();
        /// <summary>
        /// Help files are cached here, relative to the startup folder, so a file already on disk is
        /// opened without downloading it again.
        /// </summary>
        private string HelpDir = Application.StartupPath + "\\..\\temp\\RunEntry\\Forms\\";

        /// <summary>
        /// Set once every exam has prepared its data; after that, exam clicks skip the download
        /// step.
        /// </summary>
        private bool m_ExamIsReady;
        /// <summary>
        /// One stat string per exam whose window closed with status "9", added in ExamList order,
        /// so index i matches ExamList[i] when every exam finishes.
        /// </summary>
        private List<string> m_ExanRst = new List<string>();
        /// <summary>
        /// The exercise chosen in the list; bgwExer reads it on its thread, which is why
        /// btnExec_Click refuses to change it while that worker is busy.
        /// </summary>
        private CertTestInfo m_CurExer;
        /// <summary>
        /// Stat string of the last exercise window closed with status "9"; empty means the run did
        /// not finish and no result is shown.
        /// </summary>
        private string m_ExerMsg = "";
        /// <summary>
        /// Set by a closing handler when a DataInput window closes without status "9"; the exam and
        /// review loops check it before opening their next window.
        /// </summary>
        private bool m_ExamEndFlg;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tcMain;
        private System.Windows.Forms.TabPage tbExam;
        private System.Windows.Forms.TabPage tbExercise;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnExam;
        private System.Windows.Forms.ListBox lbExam;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnView;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnViewErr;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnExec;
        private System.Windows.Forms.ListBox lbExer;
        private System.Windows.Forms.Label label3;
        private System.ComponentModel.BackgroundWorker bgwDownload;
        private System.ComponentModel.BackgroundWorker bgwExam;
        private System.ComponentModel.BackgroundWorker bgwExer;
        private System.Windows.Forms.TextBox tbExamRst;
        private System.Windows.Forms.TextBox tbExerRst;
        
        public MainFrm()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void MainFrm_Load(object sender, EventArgs e)
        {
            // With an empty list, the list box stays unbound and its run button is disabled
            // instead.
            if (MyEEProc.ExamList.Count > 0)
            {
                this.lbExam.DisplayMember = "Name";
                this.lbExam.DataSource = MyEEProc.ExamList;
            }
            else
            {
                this.btnExam.Enabled = false;
            }

            if (MyEEProc.ExerList.Count > 0)
            {
                this.lbExer.DisplayMember = "Name";
                this.lbExer.DataSource = MyEEProc.ExerList;
            }
            else
            {
                this.btnExec.Enabled = false;
            }

            // Subscribed here, not in the constructor, so every worker started from this form
            // hides the wait form on finishing.
            this.MyWorkFinish += new WorkFinish(CloseWaitFrm);

            // Help stays available if either a help file name or a demo group is set; only when
            // both are absent is the button disabled.
            if (MyEEProc.HelpFile == "" && MyEEProc.GroupID == 0)
                this.btnHelp.Enabled = false;
            else
                this.btnHelp.Enabled = true;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // A positive group ID shows the demo dialog with cached images and returns before any
            // help file handling.
            if (MyEEProc.GroupID > 0)
            {
                ShowDemos ShowDemosFrm = new ShowDemos();
                ShowDemosFrm.GroupID = MyEEProc.GroupID;
                ShowDemosFrm.GetHelpImageEvent += new DataInput.GetHelpImage(dataInput_GetHelpImage);
                ShowDemosFrm.ShowDialog();
                return;
            }

            // Disabled so a second click cannot start bgwDownload while it runs; ShowHelp enables
            // it again on both paths.
            this.btnHelp.Enabled = false;
            if (!File.Exists(HelpDir + MyEEProc.HelpFile))
            {
                m_WaitFrm.Msg = StrDic.GetStr("DOWNHELP");
                m_WaitFrm.Show();

                this.bgwDownload.RunWorkerAsync();
                return;
            }

            ShowHelp();
        }

        /// <summary>
        /// Returns the cached image list for the group, or null when EEProc.HelpImgDic has no entry
        /// for it.
        /// </summary>
        private List<byte[]> dataInput_GetHelpImage(int groupid)
        {
            if (EEProc.HelpImgDic.ContainsKey(groupid))
                return EEProc.HelpImgDic[groupid];

            return null;
        }

        private void btnExam_Click(object sender, EventArgs e)
        {
            // After the first successful preparation, later clicks start the exam at once.
            if (m_ExamIsReady) DoExam();
            else
            {
                // Stays disabled during preparation; DoExam or the failure branch of
                // bgwExam_RunWorkerCompleted enables it again.
                this.btnExam.Enabled = false;
                m_WaitFrm.Msg = StrDic.GetStr("DOWNEXAM");
                m_WaitFrm.Show();

                this.bgwExam.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on a worker thread: fetches the help file for the current EEProc.Language into
        /// HelpDir, creating the folder first.
        /// </summary>
        private void bgwDownload_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string URL_0 = "http://help.example/EMHelp/" + EEProc.Language + "/" + MyEEProc.HelpFile;

            try
            {
                WebClient MyClient = new WebClient();
                if (!Directory.Exists(HelpDir))
                    Directory.CreateDirectory(HelpDir);
                MyClient.DownloadFile(URL_0, HelpDir + MyEEProc.HelpFile);

                // Hides the wait form on success; RunWorkerCompleted then calls ShowHelp on the UI
                // thread.
                this.MyWorkFinish();
            }
            catch
            {
                // The exception is caught here, so RunWorkerCompleted still runs and ShowHelp
                // re-enables the button but opens nothing if the file was not written.
                this.MyWorkFinish();
                MessageBox.Show(StrDic.GetStr("ERR303"),
                    StrDic.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enables the help button again and opens the cached help file with the Open verb when it
        /// exists; a failed start shows the ERR300 message.
        /// </summary>
        private void ShowHelp()
        {
            this.btnHelp.Enabled = true;

            if (File.Exists(HelpDir + MyEEProc.HelpFile))
            {
                try
                {
                    System.Diagnostics.Process Proc = new System.Diagnostics.Process();
                    Proc.StartInfo.FileName = HelpDir + MyEEProc.HelpFile;
                    Proc.StartInfo.Verb = "Open";
                    Proc.StartInfo.CreateNoWindow = true;
                    Proc.Start();
                }
                catch
                {
                    MessageBox.Show(StrDic.GetStr("ERR300"),
                        StrDic.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void bgwDownload_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Called through MyWorkFinish on a worker thread; Invoke carries the hide onto the UI
        /// thread that owns m_WaitFrm and blocks the worker until it is done.
        /// </summary>
        private void CloseWaitFrm()
        {
            EndWait MyEndWait = new EndWait(DoCloseWaitFrm);
            this.Invoke(MyEndWait);            
        }

        private void DoCloseWaitFrm()
        {
            m_WaitFrm.Hide();
        }

        /// <summary>
        /// Prepares data for every exam on the worker thread; whether each one succeeded is read
        /// from IsReady in the completion handler.
        /// </summary>
        private void bgwExam_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            MyEEProc.RunPrepData(MyEEProc.ExamList);
            MyWorkFinish();
        }

        private void bgwExam_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (!m_ExamIsReady)
            {
                // A single exam that is not ready aborts the run with ERR301 and re-enables the
                // button, so the next click retries the whole preparation.
                foreach (CertTestInfo ExamInfo in MyEEProc.ExamList)
                {
                    if (!ExamInfo.IsReady)
                    {
                        this.btnExam.Enabled = true;
                        MessageBox.Show(StrDic.GetStr("ERR301"),
                            StrDic.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                m_ExamIsReady = true;
            }

            DoExam();
        }

        /// <summary>
        /// Opens each exam in ExamList order as a full-screen modal DataInput window with the main
        /// form hidden, then grades all of them only if none was left unfinished.
        /// </summary>
        private void DoExam()
        {
            this.btnExam.Enabled = true;
            this.btnView.Enabled = false;
            m_ExamEndFlg = false;

            // Cleared first because Exam_FormClosing appends to it, and the grading loop reads it
            // by index.
            this.m_ExanRst.Clear();
            this.Hide();

            foreach (CertTestInfo ExamInfo in MyEEProc.ExamList)
            {
                // The flag was set when the previous window closed unfinished, so the remaining
                // exams are skipped and the status label marks the exam as interrupted.
                if (m_ExamEndFlg)
                {
                    this.lblStatus.Text = StrDic.GetStr("EXAMINPT");
                    break;
                }

                // The DataInput window works on the "n" copy, overwritten on each run, so the
                // prepared data file stays unchanged; btnView_Click reopens this copy for review.
                File.Copy(ExamInfo.DataFile, ExamInfo.DataFile + "n", true);
                DataInput dataInput = new DataInput(ExamInfo.DataFile + "n",
                    ExamInfo.ImgsFile, "EXAM", "EXAM", "ANS", "exam", ExamInfo.EWInfos);
                dataInput.StartPosition = FormStartPosition.Manual;
                dataInput.Location = new System.Drawing.Point(0, 0);
                // Sized to the first screen, leaving a 28-pixel strip at its bottom.
                dataInput.Width = Screen.AllScreens[0].Bounds.Width;
                dataInput.Height = Screen.AllScreens[0].Bounds.Height - 28;
                dataInput.Text = StrDic.GetStr("TESTTITLE");

                dataInput.FormClosing += new FormClosingEventHandler(Exam_FormClosing);

                if (ExamInfo.ImgDic.Count > 0)
                    dataInput.GetDivImageEvent += new DataInput.GetDivImage(ExamInfo.GetDivImg);
                dataInput.GetHelpImageEvent += new DataInput.GetHelpImage(ExamInfo.GetHelpImage);
                dataInput.GetPromptEvent += new DataInput.GetPrompt(ExamInfo.GetPromptEvent);
                dataInput.InWeb = EEProc.InWeb;
                dataInput.ShowInTaskbar = false;
                // Sets a global language for the DataInput library; any other language value
                // leaves the previous setting as it was.
                if (EEProc.Language == "JP")
                    Melvolin.DataInput.Client.My.Language = Melvolin.DataInput.Client.LanguageType.Jp;
                else if (EEProc.Language == "EN")
                    Melvolin.DataInput.Client.My.Language = Melvolin.DataInput.Client.LanguageType.En;
                dataInput.ShowDialog();
            }

            this.Show();

            // Leaves the review button disabled and the old result text in place when the run was
            // interrupted.
            if (m_ExamEndFlg)
                return;

            this.btnView.Enabled = true;

            StringBuilder RstMsg = new StringBuilder();
            bool AllPass = true;
            for (int i = 0; i < MyEEProc.ExamList.Count; i++)
            {
                CertTestInfo ExamInfo = MyEEProc.ExamList[i];
                // SetResult runs for every exam even after a failure, so each one gets its
                // ExamMsg; AllPass only ever changes from true to false. For results true, false,
                // true, AllPass ends as false.
                AllPass = ExamInfo.SetResult(m_ExanRst[i]) ? AllPass : false;
                RstMsg.AppendLine(StrDic.GetStr("TESTTITLE") + ExamInfo.Name + ExamInfo.ExamMsg);
            }
            this.tbExamRst.Text = RstMsg.ToString();
            if (AllPass)
            {
                this.lblStatus.Text = StrDic.GetStr("EXAMPASS");
                MyEEProc.FinishExam(true);
            }
            else
            {
                this.lblStatus.Text = StrDic.GetStr("EXAMFAIL");
                MyEEProc.FinishExam(false);
            }
        }

        public void Exam_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a window closed with status "9" adds its stat string; any other close stops the
            // exam loop.
            DataInput dataInput = sender as DataInput;
            if (dataInput.GetCompleteStatus() == "9")
            {
                m_ExanRst.Add(dataInput.GetStatInfo());
            }
            else
            {
                m_ExamEndFlg = true;
            }
        }

        private void btnExec_Click(object sender, EventArgs e)
        {
            // A click while the exercise data is still downloading does nothing.
            if (lbExer.SelectedIndex < 0 || this.bgwExer.IsBusy)
                return;

            // An exercise already prepared runs at once; otherwise bgwExer prepares it and its
            // completion handler starts it.
            m_CurExer = (CertTestInfo)lbExer.SelectedItem;
            if (m_CurExer.IsReady)
                DoExer();
            else
            {
                m_WaitFrm.Msg = StrDic.GetStr("DOWNEXER");
                m_WaitFrm.Show();

                this.bgwExer.RunWorkerAsync();
            }
        }

        private void bgwExer_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // RunPrepData takes a list, so the single chosen exercise is wrapped in a one-item
            // list.
            List<CertTestInfo> ExerList = new List<CertTestInfo>();
            ExerList.Add(m_CurExer);
            MyEEProc.RunPrepData(ExerList);
            MyWorkFinish();
        }

        private void bgwExer_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // A failed preparation shows ERR302 and leaves m_CurExer unprepared, so the next click
            // tries it again.
            if (!m_CurExer.IsReady)
            {
                MessageBox.Show(StrDic.GetStr("ERR302"),
                    StrDic.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            DoExer();
        }

        /// <summary>
        /// Runs the chosen exercise on a fresh "n" copy; FinishFile and m_ExerMsg are cleared first
        /// so an unfinished run leaves no stale result.
        /// </summary>
        private void DoExer()
        {
            this.btnExec.Enabled = true;
            m_ExerMsg = "";
            m_CurExer.FinishFile = "";

            File.Copy(m_CurExer.DataFile, m_CurExer.DataFile + "n", true);
            DataInput dataInput = new DataInput(m_CurExer.DataFile + "n",
                    m_CurExer.ImgsFile, "EXAM", "EXAM", "ANS", "exam", m_CurExer.EWInfos);
            dataInput.StartPosition = FormStartPosition.Manual;
            dataInput.Location = new System.Drawing.Point(0, 0);
            dataInput.Width = Screen.AllScreens[0].Bounds.Width;
            dataInput.Height = Screen.AllScreens[0].Bounds.Height - 28;
            dataInput.Text = StrDic.GetStr("TESTTITLE");

            dataInput.FormClosing += new FormClosingEventHandler(Exer_FormClosing);

            if (m_CurExer.ImgDic.Count > 0)
                dataInput.GetDivImageEvent += new DataInput.GetDivImage(m_CurExer.GetDivImg);
            dataInput.GetHelpImageEvent += new DataInput.GetHelpImage(m_CurExer.GetHelpImage);
            dataInput.GetPromptEvent += new DataInput.GetPrompt(m_CurExer.GetPromptEvent);
            dataInput.ShowInTaskbar = false;
            if (EEProc.Language == "JP")
                Melvolin.DataInput.Client.My.Language = Melvolin.DataInput.Client.LanguageType.Jp;
            else if (EEProc.Language == "EN")
                Melvolin.DataInput.Client.My.Language = Melvolin.DataInput.Client.LanguageType.En;
            dataInput.ShowDialog();

            if (m_ExerMsg != "")
            {
                // FinishFile is set only after a finished run, and btnViewErr_Click needs it to be
                // non-empty.
                m_CurExer.FinishFile = m_CurExer.DataFile + "n";
                m_CurExer.SetResult(m_ExerMsg);
                this.tbExerRst.Text = GetExerStatus();
            }
            
        }

        /// <summary>
        /// Splits the stat string on commas: field 0 is the average time, field 7 the error count
        /// and the last field the count used for the speed. For count 120 and average 60, speed is
        /// 120 * 3600 / 60 = 7200. The string needs at least eight fields.
        /// </summary>
        private string GetExerStatus()
        {
            string[] rstArr = m_ExerMsg.Split(new char[] { ',' });
            int errCnt = Convert.ToInt32(rstArr[7]);
            int mscnt = Convert.ToInt32(rstArr[rstArr.Length - 1]);
            double avgTime = Convert.ToDouble(rstArr[0]);
            int timePerHour = Convert.ToInt32(mscnt * 3600d / avgTime);

            StringBuilder rst = new StringBuilder();
            rst.AppendLine(string.Format(StrDic.GetStr("PMPERR"), errCnt));
            rst.AppendLine(string.Format(StrDic.GetStr("PMPSPD"), timePerHour));

            return rst.ToString();
        }

        public void Exer_FormClosing(object sender, FormClosingEventArgs e)
        {
            DataInput dataInput = sender as DataInput;
            // Any status but "9" leaves m_ExerMsg empty, so DoExer shows no result.
            if (dataInput.GetCompleteStatus() == "9")
            {
                m_ExerMsg = dataInput.GetStatInfo();
            }
        }

        /// <summary>
        /// Reopens the current exercise's finished copy in RST mode, but only when the last run
        /// finished and recorded at least one error.
        /// </summary>
        private void btnViewErr_Click(object sender, EventArgs e)
        {
            if (lbExer.SelectedIndex < 0)
                return;

            if (m_CurExer == null)
                return;

            if (m_CurExer.ErrCnt == 0 || m_CurExer.FinishFile == "")
                return;

            DataInput dataInput = new DataInput(m_CurExer.FinishFile,
                    m_CurExer.ImgsFile, "RST", "RST", "ANS,EXAM", "exam1", m_CurExer.EWInfos);

            dataInput.StartPosition = FormStartPosition.Manual;
            dataInput.Location = new System.Drawing.Point(0, 0);
            dataInput.Width = Screen.AllScreens[0].Bounds.Width;
            dataInput.Height = Screen.AllScreens[0].Bounds.Height - 28;
            dataInput.Text = StrDic.GetStr("VIEWTITLE");

            dataInput.FormClosing += new FormClosingEventHandler(ExamView_FormClosing);
            if (m_CurExer.ImgDic.Count > 0)
                dataInput.GetDivImageEvent += new DataInput.GetDivImage(m_CurExer.GetDivImg);
            dataInput.GetHelpImageEvent += new DataInput.GetHelpImage(m_CurExer.GetHelpImage);
            dataInput.InWeb = EEProc.InWeb;
            dataInput.ShowInTaskbar = false;
            dataInput.ShowDialog();
        }

        /// <summary>
        /// Reviews, in list order, each exam with errors from its "n" copy; closing a review window
        /// without status "9" stops the remaining reviews.
        /// </summary>
        private void btnView_Click(object sender, EventArgs e)
        {
            if (lbExam.SelectedIndex < 0)
                return;

            m_ExamEndFlg = false;
            this.Hide();

            foreach (CertTestInfo ExamInfo in MyEEProc.ExamList)
            {
                if (m_ExamEndFlg)
                    break;

                if (ExamInfo.ErrCnt != 0)
                {
                    DataInput dataInput = new DataInput(ExamInfo.DataFile + "n",
                        ExamInfo.ImgsFile, "RST", "RST", "ANS,EXAM", "exam1", ExamInfo.EWInfos);
                    dataInput.StartPosition = FormStartPosition.Manual;
                    dataInput.Location = new System.Drawing.Point(0, 0);
                    dataInput.Width = Screen.AllScreens[0].Bounds.Width;
                    dataInput.Height = Screen.AllScreens[0].Bounds.Height - 28;
                    dataInput.Text = StrDic.GetStr("VIEWTITLE");

                    dataInput.FormClosing += new FormClosingEventHandler(ExamView_FormClosing);
                    if (ExamInfo.ImgDic.Count > 0)
                        dataInput.GetDivImageEvent += new DataInput.GetDivImage(ExamInfo.GetDivImg);
                    dataInput.GetHelpImageEvent += new DataInput.GetHelpImage(ExamInfo.GetHelpImage);
                    dataInput.ShowDialog();
                }
            }

            this.Show();
        }

        /// <summary>
        /// Shared by both review paths; only the exam loop in btnView_Click reads the flag it sets.
        /// </summary>
        public void ExamView_FormClosing(object sender, FormClosingEventArgs e)
        {
            DataInput dataInput = sender as DataInput;
            if (dataInput.GetCompleteStatus() != "9")
            {
                m_ExamEndFlg = true;
            }
        }

        /// <summary>
        /// Disposes designer components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tab pages, lists, buttons and three BackgroundWorkers, applies localized
        /// layout and text from the form's resources by control name, and wires every click and
        /// worker handler used above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrm));
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tbExam = new System.Windows.Forms.TabPage();
            this.tbExamRst = new System.Windows.Forms.TextBox();
            this.btnView = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnExam = new System.Windows.Forms.Button();
            this.lbExam = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbExercise = new System.Windows.Forms.TabPage();
            this.tbExerRst = new System.Windows.Forms.TextBox();
            this.btnViewErr = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnExec = new System.Windows.Forms.Button();
            this.lbExer = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.bgwDownload = new System.ComponentModel.BackgroundWorker();
            this.bgwExam = new System.ComponentModel.BackgroundWorker();
            this.bgwExer = new System.ComponentModel.BackgroundWorker();
            this.tcMain.SuspendLayout();
            this.tbExam.SuspendLayout();
            this.tbExercise.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcMain
            // 
            this.tcMain.AccessibleDescription = null;
            this.tcMain.AccessibleName = null;
            resources.ApplyResources(this.tcMain, "tcMain");
            this.tcMain.BackgroundImage = null;
            this.tcMain.Controls.Add(this.tbExam);
            this.tcMain.Controls.Add(this.tbExercise);
            this.tcMain.Font = null;
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            // 
            // tbExam
            // 
            this.tbExam.AccessibleDescription = null;
            this.tbExam.AccessibleName = null;
            resources.ApplyResources(this.tbExam, "tbExam");
            this.tbExam.BackgroundImage = null;
            this.tbExam.Controls.Add(this.tbExamRst);
            this.tbExam.Controls.Add(this.btnView);
            this.tbExam.Controls.Add(this.lblStatus);
            this.tbExam.Controls.Add(this.btnExam);
            this.tbExam.Controls.Add(this.lbExam);
            this.tbExam.Controls.Add(this.label1);
            this.tbExam.Name = "tbExam";
            this.tbExam.UseVisualStyleBackColor = true;
            // 
            // tbExamRst
            // 
            this.tbExamRst.AccessibleDescription = null;
            this.tbExamRst.AccessibleName = null;
            resources.ApplyResources(this.tbExamRst, "tbExamRst");
            this.tbExamRst.BackgroundImage = null;
            this.tbExamRst.Font = null;
            this.tbExamRst.Name = "tbExamRst";
            this.tbExamRst.ReadOnly = true;
            // 
            // btnView
            // 
            this.btnView.AccessibleDescription = null;
            this.btnView.AccessibleName = null;
            resources.ApplyResources(this.btnView, "btnView");
            this.btnView.BackgroundImage = null;
            this.btnView.Font = null;
            this.btnView.Name = "btnView";
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AccessibleDescription = null;
            this.lblStatus.AccessibleName = null;
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.ForeColor = System.Drawing.Color.Fuchsia;
            this.lblStatus.Name = "lblStatus";
            // 
            // btnExam
            // 
            this.btnExam.AccessibleDescription = null;
            this.btnExam.AccessibleName = null;
            resources.ApplyResources(this.btnExam, "btnExam");
            this.btnExam.BackgroundImage = null;
            this.btnExam.Font = null;
            this.btnExam.Name = "btnExam";
            this.btnExam.UseVisualStyleBackColor = true;
            this.btnExam.Click += new System.EventHandler(this.btnExam_Click);
            // 
            // lbExam
            // 
            this.lbExam.AccessibleDescription = null;
            this.lbExam.AccessibleName = null;
            resources.ApplyResources(this.lbExam, "lbExam");
            this.lbExam.BackgroundImage = null;
            this.lbExam.Font = null;
            this.lbExam.FormattingEnabled = true;
            this.lbExam.Name = "lbExam";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // tbExercise
            // 
            this.tbExercise.AccessibleDescription = null;
            this.tbExercise.AccessibleName = null;
            resources.ApplyResources(this.tbExercise, "tbExercise");
            this.tbExercise.BackgroundImage = null;
            this.tbExercise.Controls.Add(this.tbExerRst);
            this.tbExercise.Controls.Add(this.btnViewErr);
            this.tbExercise.Controls.Add(this.label2);
            this.tbExercise.Controls.Add(this.btnExec);
            this.tbExercise.Controls.Add(this.lbExer);
            this.tbExercise.Controls.Add(this.label3);
            this.tbExercise.Font = null;
            this.tbExercise.Name = "tbExercise";
            this.tbExercise.UseVisualStyleBackColor = true;
            // 
            // tbExerRst
            // 
            this.tbExerRst.AccessibleDescription = null;
            this.tbExerRst.AccessibleName = null;
            resources.ApplyResources(this.tbExerRst, "tbExerRst");
            this.tbExerRst.BackgroundImage = null;
            this.tbExerRst.Font = null;
            this.tbExerRst.Name = "tbExerRst";
            this.tbExerRst.ReadOnly = true;
            // 
            // btnViewErr
            // 
            this.btnViewErr.AccessibleDescription = null;
            this.btnViewErr.AccessibleName = null;
            resources.ApplyResources(this.btnViewErr, "btnViewErr");
            this.btnViewErr.BackgroundImage = null;
            this.btnViewErr.Font = null;
            this.btnViewErr.Name = "btnViewErr";
            this.btnViewErr.UseVisualStyleBackColor = true;
            this.btnViewErr.Click += new System.EventHandler(this.btnViewErr_Click);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Fuchsia;
            this.label2.Name = "label2";
            // 
            // btnExec
            // 
            this.btnExec.AccessibleDescription = null;
            this.btnExec.AccessibleName = null;
            resources.ApplyResources(this.btnExec, "btnExec");
            this.btnExec.BackgroundImage = null;
            this.btnExec.Font = null;
            this.btnExec.Name = "btnExec";
            this.btnExec.UseVisualStyleBackColor = true;
            this.btnExec.Click += new System.EventHandler(this.btnExec_Click);
            // 
            // lbExer
            // 
            this.lbExer.AccessibleDescription = null;
            this.lbExer.AccessibleName = null;
            resources.ApplyResources(this.lbExer, "lbExer");
            this.lbExer.BackgroundImage = null;
            this.lbExer.Font = null;
            this.lbExer.FormattingEnabled = true;
            this.lbExer.Name = "lbExer";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // btnClose
            // 
            this.btnClose.AccessibleDescription = null;
            this.btnClose.AccessibleName = null;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackgroundImage = null;
            this.btnClose.Font = null;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.AccessibleDescription = null;
            this.btnHelp.AccessibleName = null;
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.BackgroundImage = null;
            this.btnHelp.Font = null;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // bgwDownload
            // 
            this.bgwDownload.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwDownload_DoWork);
            this.bgwDownload.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwDownload_RunWorkerCompleted);
            // 
            // bgwExam
            // 
            this.bgwExam.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwExam_DoWork);
            this.bgwExam.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwExam_RunWorkerCompleted);
            // 
            // bgwExer
            // 
            this.bgwExer.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwExer_DoWork);
            this.bgwExer.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwExer_RunWorkerCompleted);
            // 
            // MainFrm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(238)))), ((int)(((byte)(251)))));
            this.BackgroundImage = null;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tcMain);
            this.Font = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainFrm";
            this.Load += new System.EventHandler(this.MainFrm_Load);
            this.tcMain.ResumeLayout(false);
            this.tbExam.ResumeLayout(false);
            this.tbExam.PerformLayout();
            this.tbExercise.ResumeLayout(false);
            this.tbExercise.PerformLayout();
            this.ResumeLayout(false);

        }

    }
}
