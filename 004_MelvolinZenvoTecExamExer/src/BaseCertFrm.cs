using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Melvolin.ZenvoTec.ExamExer
{
    public class BaseCertFrm : Form
    {
        public BCProc MyProc;
        frmWait m_WaitFrm = new frmWait();
        List<string> m_ExanRst = new List<string>();
        BaseCertInfo m_CurCert;
        private bool m_ExamIsReady = false;
        private bool m_ExamEndFlg = false;
        private string m_ExerMsg = "";

        public BaseCertFrm()
        {
            InitializeComponent();
        }

        #region 事件

        private void BaseCertFrm_Load(object sender, EventArgs e)
        {
			MyProc.GetBCInfo(0);
			SetListView(lvCerts, MyProc.BCList);
            this.MyWorkFinish += new WorkFinish(CloseWaitFrm);
        }

        private void tcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 基础认证为类型0，分类数据认证为类型1
            MyProc.GetBCInfo(tcMain.SelectedIndex);
            SetListView(tcMain.SelectedIndex == 0 ? lvCerts : lvTCerts, MyProc.BCList);
        }

        #region 辅助方法

        public delegate void WorkFinish();
        public event WorkFinish MyWorkFinish;
        private delegate void EndWait();
        private void CloseWaitFrm()
        {
            EndWait dlg = new EndWait(DoCloseWaitFrm);
            this.Invoke(dlg);
        }
        private void DoCloseWaitFrm()
        {
            m_WaitFrm.Hide();
        }

        /// <summary>
        /// 设置Listview展示项目
        /// </summary>
        /// <param name="Infos">待展示的数据集</param>
        private void SetListView(ListView lv, List<BaseCertInfo> Infos)
        {
            lv.Items.Clear();

            ListViewItem li;
            foreach (BaseCertInfo bci in Infos)
            {
                li = new ListViewItem();
                li.Tag = bci;
                lv.Items.Add(li);
                li.Text = bci.CertName;
                li.SubItems.Add(bci.PassPrompt);
            }
            if (Infos.Count > 0)
            {
                ShowExams(lv.Items[0].Tag as BaseCertInfo);
            }
        }

        private void ShowExams(BaseCertInfo bci)
        {
            m_CurCert = bci;
            m_ExamIsReady = false;
            ListBox lb;
            if (tcMain.SelectedIndex == 0)
            {
                tbBCertDesp.Text = bci.CertDesp;
                lb = lbExam;
                btnView.Enabled = false;
                tbExamRst.Text = "";
            }
            else
            {
                tbTCertDesp.Text = bci.CertDesp;
                lb = lbTExam;
                if (bci.IsPass)
                {
                    rbLove3.Enabled = false;
                    rbLove2.Enabled = false;
                    rbLove1.Enabled = false;
                }
                else
                {
                    rbLove3.Enabled = true;
                    rbLove2.Enabled = true;
                    rbLove1.Enabled = true;

                    if (bci.LoveLev == 0)
                    {
                        rbLove3.Checked = true;
                    }
                    else if (bci.LoveLev == 1)
                    {
                        rbLove2.Checked = true;
                    }
                    else
                    {
                        rbLove1.Checked = true;
                    }
                }
                btnTView.Enabled = false;
                tbTExamRst.Text = "";
            }
            lb.DisplayMember = "Name";
            lb.DataSource = bci.ExamList;
        }

        #endregion

        private void lvCerts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvCerts.SelectedItems.Count == 0)
            {
                return;
            }
            ShowExams(lvCerts.SelectedItems[0].Tag as BaseCertInfo);
        }

        private void lvTCerts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvTCerts.SelectedItems.Count == 0)
            {
                return;
            }
            ShowExams(lvTCerts.SelectedItems[0].Tag as BaseCertInfo);
        }

        private void btnTExam_Click(object sender, EventArgs e)
        {
            if (m_ExamIsReady)
            {
                DoExam();
            }
            else
            {
                btnTExam.Enabled = false;
                m_WaitFrm.Msg = StrDic.GetStr("DOWNEXAM");
                m_WaitFrm.Show();
                bgwExam.RunWorkerAsync();
            }
        }

        private void bgwExam_DoWork(object sender, DoWorkEventArgs e)
        {
            MyProc.RunPrepData(m_CurCert.ExamList);
            MyWorkFinish();
        }

        private void bgwExam_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!m_ExamIsReady)
            {
                foreach (CertTestInfo cti in m_CurCert.ExamList)
                {
                    if (!cti.IsReady)
                    {
                        btnExam.Enabled = true;
                        btnTExam.Enabled = true;
                        MessageBox.Show(StrDic.GetStr("ERR301"), StrDic.GetStr("ERR"),
                            MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                }
                // 全部下载成功
                m_ExamIsReady = true;
            }
            DoExam();
        }

        private void DoExam()
        {
            // 当前页的控件
            Button btnCurView = btnView;
            Label lblCurStatus = lblStatus;
            TextBox tbCurRst = tbExamRst;
            if (tcMain.SelectedIndex == 1)
            {
                btnCurView = btnTView;
                lblCurStatus = label4;
                tbCurRst = tbTExamRst;
            }
            btnExam.Enabled = true;
            btnTExam.Enabled = true;
            btnCurView.Enabled = false;
            m_ExamEndFlg = false;
            m_ExanRst.Clear();
            // 隐藏主窗体
            this.Hide();

            foreach (CertTestInfo cti in m_CurCert.ExamList)
            {
                if (m_ExamEndFlg)
                {
                    lblCurStatus.Text = StrDic.GetStr("EXAMINPT");
                    break;
                }
                // 做试验
                File.Copy(cti.DataFile, cti.DataFile + "n", true);
                Melvolin.DataInput.Client.DataInput CertDataInput = 
                    new Melvolin.DataInput.Client.DataInput(cti.DataFile + "n", cti.ImgsFile,
                    "EXAM", "EXAM", "ANS", "exam", cti.EWInfos);
                CertDataInput.StartPosition = FormStartPosition.Manual;
                CertDataInput.Location = new System.Drawing.Point(0, 0);
                CertDataInput.Width = Screen.AllScreens[0].Bounds.Width;
                CertDataInput.Height = Screen.AllScreens[0].Bounds.Height - 28;
                CertDataInput.Text = StrDic.GetStr("TESTTITLE");
                // 关闭时获取返回数据
                CertDataInput.FormClosing += new FormClosingEventHandler(Exam_FormClosing);
                // 分割图
                if (cti.ImgDic.Count > 0)
                {
                    CertDataInput.GetDivImageEvent += cti.GetDivImg;
                }
                // 帮助图
                CertDataInput.GetHelpImageEvent += cti.GetHelpImage;
                CertDataInput.InWeb = EEProc.InWeb;
                CertDataInput.ShowInTaskbar = false;
#if (!DBG)
                if (EEProc.Language == "JP")
                {
                    Melvolin.DataInput.Client.My.Language = Melvolin.DataInput.Client.LanguageType.Jp;
                }
#endif
                CertDataInput.ShowDialog();
            }
            // 显示主窗体
            this.Show();
            if (m_ExamEndFlg)
            {
                return;
            }
            // 显示考试结果
            btnCurView.Enabled = true;
            StringBuilder sbEMsg = new StringBuilder();
            bool bIsPass = true;
            for (int i = 0; i < m_CurCert.ExamList.Count; i++)
            {
                CertTestInfo cti = m_CurCert.ExamList[i];
                bIsPass = cti.SetResult(m_ExanRst[i]) ? bIsPass : false;
                sbEMsg.AppendLine(StrDic.GetStr("TESTTITLE") + cti.Name + cti.ExamMsg);
            }
            tbCurRst.Text = sbEMsg.ToString();
            // 给出结果提示
            if (bIsPass)
            {
                lblCurStatus.Text = StrDic.GetStr("EXAMPASS");
                MyProc.FinishExam(m_CurCert.CertID);
            }
            else
            {
                lblCurStatus.Text = StrDic.GetStr("EXAMFAIL");
            }
        }

        public void Exam_FormClosing(object sender, FormClosingEventArgs e)
        {
            Melvolin.DataInput.Client.DataInput di = sender as Melvolin.DataInput.Client.DataInput;
            if (di.GetCompleteStatus() == "9")
            {
                m_ExanRst.Add(di.GetStatInfo());
            }
            else
            {
                m_ExamEndFlg = true;
            }
        }

        private void btnExam_Click(object sender, EventArgs e)
        {
            if (m_ExamIsReady)
            {
                DoExam();
            }
            else
            {
                btnExam.Enabled = false;
                m_WaitFrm.Msg = StrDic.GetStr("DOWNEXAM");
                m_WaitFrm.Show();
                bgwExam.RunWorkerAsync();
            }
        }

        private void btnView_Click(object sender, EventArgs e)
        {
            if (lbExam.SelectedIndex < 0 || m_CurCert == null)
            {
                return;
            }
            ShowRst();
        }
        public void ExamView_FormClosing(object sender, FormClosingEventArgs e)
        {
            Melvolin.DataInput.Client.DataInput di = sender as Melvolin.DataInput.Client.DataInput;
            if (di.GetCompleteStatus() != "9")
            {
                m_ExamEndFlg = true;
            }
        }
        private void btnTView_Click(object sender, EventArgs e)
        {
            if (lbTExam.SelectedIndex < 0 || m_CurCert == null)
            {
                return;
            }
            ShowRst();
        }

        private void ShowRst()
        {
            m_ExamEndFlg = false;
            // 隐藏主窗体
            this.Hide();

            foreach (CertTestInfo cti in m_CurCert.ExamList)
            {
                if (m_ExamEndFlg)
                {
                    break;
                }
                if (cti.ErrCnt != 0)
                {
                    // 查看错误
                    Melvolin.DataInput.Client.DataInput di =
                        new Melvolin.DataInput.Client.DataInput(cti.DataFile + "n", cti.ImgsFile,
                        "RST", "RST", "ANS,EXAM", "exam1", cti.EWInfos);
                    di.StartPosition = FormStartPosition.Manual;
                    di.Location = new System.Drawing.Point(0, 0);
                    di.Width = Screen.AllScreens[0].Bounds.Width;
                    di.Height = Screen.AllScreens[0].Bounds.Height - 28;
                    di.Text = StrDic.GetStr("VIEWTITLE");
                    // 关闭时获取返回数据
                    di.FormClosing += new FormClosingEventHandler(ExamView_FormClosing);
                    // 分割图
                    if (cti.ImgDic.Count > 0)
                    {
                        di.GetDivImageEvent += cti.GetDivImg;
                    }
                    // 帮助图
                    di.GetHelpImageEvent += cti.GetHelpImage;
                    di.ShowDialog();
                }
            }
            // 显示主窗体
            this.Show();
        }

        #endregion

        private void BaseCertFrm_Shown(object sender, EventArgs e)
        {
            if (tcMain.SelectedIndex == 0 && lvCerts.Items.Count > 0)
            {
                lvCerts.Items[0].Selected = true;
                lvCerts.Items[0].Focused = true;
                lvCerts.Focus();
            }
        }

        #region 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseCertFrm));
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpBaseCert = new System.Windows.Forms.TabPage();
            this.tbExamRst = new System.Windows.Forms.TextBox();
            this.btnView = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnExam = new System.Windows.Forms.Button();
            this.lbExam = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbBCertDesp = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lvCerts = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chStatus = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.tpTypeCert = new System.Windows.Forms.TabPage();
            this.rbLove3 = new System.Windows.Forms.RadioButton();
            this.rbLove2 = new System.Windows.Forms.RadioButton();
            this.rbLove1 = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.tbTExamRst = new System.Windows.Forms.TextBox();
            this.btnTView = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.btnTExam = new System.Windows.Forms.Button();
            this.lbTExam = new System.Windows.Forms.ListBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbTCertDesp = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.lvTCerts = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.label7 = new System.Windows.Forms.Label();
            this.bgwExam = new System.ComponentModel.BackgroundWorker();
            this.tcMain.SuspendLayout();
            this.tpBaseCert.SuspendLayout();
            this.tpTypeCert.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcMain
            // 
            this.tcMain.Controls.Add(this.tpBaseCert);
            this.tcMain.Controls.Add(this.tpTypeCert);
            this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcMain.Location = new System.Drawing.Point(0, 0);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            this.tcMain.Size = new System.Drawing.Size(731, 507);
            this.tcMain.TabIndex = 0;
            this.tcMain.SelectedIndexChanged += new System.EventHandler(this.tcMain_SelectedIndexChanged);
            // 
            // tpBaseCert
            // 
            this.tpBaseCert.Controls.Add(this.tbExamRst);
            this.tpBaseCert.Controls.Add(this.btnView);
            this.tpBaseCert.Controls.Add(this.lblStatus);
            this.tpBaseCert.Controls.Add(this.btnExam);
            this.tpBaseCert.Controls.Add(this.lbExam);
            this.tpBaseCert.Controls.Add(this.label3);
            this.tpBaseCert.Controls.Add(this.tbBCertDesp);
            this.tpBaseCert.Controls.Add(this.label2);
            this.tpBaseCert.Controls.Add(this.lvCerts);
            this.tpBaseCert.Controls.Add(this.label1);
            this.tpBaseCert.Location = new System.Drawing.Point(4, 22);
            this.tpBaseCert.Name = "tpBaseCert";
            this.tpBaseCert.Padding = new System.Windows.Forms.Padding(3);
            this.tpBaseCert.Size = new System.Drawing.Size(723, 481);
            this.tpBaseCert.TabIndex = 0;
            this.tpBaseCert.Text = "基础认证";
            this.tpBaseCert.UseVisualStyleBackColor = true;
            // 
            // tbExamRst
            // 
            this.tbExamRst.Location = new System.Drawing.Point(500, 215);
            this.tbExamRst.Multiline = true;
            this.tbExamRst.Name = "tbExamRst";
            this.tbExamRst.ReadOnly = true;
            this.tbExamRst.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbExamRst.Size = new System.Drawing.Size(190, 183);
            this.tbExamRst.TabIndex = 10;
            // 
            // btnView
            // 
            this.btnView.Enabled = false;
            this.btnView.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnView.Location = new System.Drawing.Point(600, 414);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(90, 26);
            this.btnView.TabIndex = 9;
            this.btnView.Text = "查看错误";
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblStatus.ForeColor = System.Drawing.Color.Fuchsia;
            this.lblStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStatus.Location = new System.Drawing.Point(497, 191);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(33, 13);
            this.lblStatus.TabIndex = 8;
            this.lblStatus.Text = "状态";
            // 
            // btnExam
            // 
            this.btnExam.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnExam.Location = new System.Drawing.Point(500, 414);
            this.btnExam.Name = "btnExam";
            this.btnExam.Size = new System.Drawing.Size(90, 26);
            this.btnExam.TabIndex = 7;
            this.btnExam.Text = "测试开始";
            this.btnExam.UseVisualStyleBackColor = true;
            this.btnExam.Click += new System.EventHandler(this.btnExam_Click);
            // 
            // lbExam
            // 
            this.lbExam.FormattingEnabled = true;
            this.lbExam.Location = new System.Drawing.Point(288, 215);
            this.lbExam.Name = "lbExam";
            this.lbExam.Size = new System.Drawing.Size(196, 225);
            this.lbExam.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(285, 191);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(127, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "认证中包含的测试项目";
            // 
            // tbBCertDesp
            // 
            this.tbBCertDesp.Location = new System.Drawing.Point(288, 55);
            this.tbBCertDesp.Multiline = true;
            this.tbBCertDesp.Name = "tbBCertDesp";
            this.tbBCertDesp.ReadOnly = true;
            this.tbBCertDesp.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbBCertDesp.Size = new System.Drawing.Size(402, 117);
            this.tbBCertDesp.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(285, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "认证讲解";
            // 
            // lvCerts
            // 
            this.lvCerts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chStatus});
            this.lvCerts.FullRowSelect = true;
            this.lvCerts.GridLines = true;
            this.lvCerts.Location = new System.Drawing.Point(29, 55);
            this.lvCerts.MultiSelect = false;
            this.lvCerts.Name = "lvCerts";
            this.lvCerts.Size = new System.Drawing.Size(237, 385);
            this.lvCerts.TabIndex = 2;
            this.lvCerts.UseCompatibleStateImageBehavior = false;
            this.lvCerts.View = System.Windows.Forms.View.Details;
            this.lvCerts.SelectedIndexChanged += new System.EventHandler(this.lvCerts_SelectedIndexChanged);
            // 
            // chName
            // 
            this.chName.Text = "认证名";
            this.chName.Width = 149;
            // 
            // chStatus
            // 
            this.chStatus.Text = "状态";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(26, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "基础认证一览";
            // 
            // tpTypeCert
            // 
            this.tpTypeCert.Controls.Add(this.rbLove3);
            this.tpTypeCert.Controls.Add(this.rbLove2);
            this.tpTypeCert.Controls.Add(this.rbLove1);
            this.tpTypeCert.Controls.Add(this.label8);
            this.tpTypeCert.Controls.Add(this.tbTExamRst);
            this.tpTypeCert.Controls.Add(this.btnTView);
            this.tpTypeCert.Controls.Add(this.label4);
            this.tpTypeCert.Controls.Add(this.btnTExam);
            this.tpTypeCert.Controls.Add(this.lbTExam);
            this.tpTypeCert.Controls.Add(this.label5);
            this.tpTypeCert.Controls.Add(this.tbTCertDesp);
            this.tpTypeCert.Controls.Add(this.label6);
            this.tpTypeCert.Controls.Add(this.lvTCerts);
            this.tpTypeCert.Controls.Add(this.label7);
            this.tpTypeCert.Location = new System.Drawing.Point(4, 22);
            this.tpTypeCert.Name = "tpTypeCert";
            this.tpTypeCert.Padding = new System.Windows.Forms.Padding(3);
            this.tpTypeCert.Size = new System.Drawing.Size(723, 481);
            this.tpTypeCert.TabIndex = 1;
            this.tpTypeCert.Text = "分类数据认证";
            this.tpTypeCert.UseVisualStyleBackColor = true;
            // 
            // rbLove3
            // 
            this.rbLove3.AutoSize = true;
            this.rbLove3.Location = new System.Drawing.Point(549, 187);
            this.rbLove3.Name = "rbLove3";
            this.rbLove3.Size = new System.Drawing.Size(73, 17);
            this.rbLove3.TabIndex = 25;
            this.rbLove3.TabStop = true;
            this.rbLove3.Text = "拒绝录入";
            this.rbLove3.UseVisualStyleBackColor = true;
            // 
            // rbLove2
            // 
            this.rbLove2.AutoSize = true;
            this.rbLove2.Location = new System.Drawing.Point(423, 187);
            this.rbLove2.Name = "rbLove2";
            this.rbLove2.Size = new System.Drawing.Size(73, 17);
            this.rbLove2.TabIndex = 24;
            this.rbLove2.TabStop = true;
            this.rbLove2.Text = "可以录入";
            this.rbLove2.UseVisualStyleBackColor = true;
            // 
            // rbLove1
            // 
            this.rbLove1.AutoSize = true;
            this.rbLove1.Location = new System.Drawing.Point(291, 187);
            this.rbLove1.Name = "rbLove1";
            this.rbLove1.Size = new System.Drawing.Size(73, 17);
            this.rbLove1.TabIndex = 23;
            this.rbLove1.TabStop = true;
            this.rbLove1.Text = "优先录入";
            this.rbLove1.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(288, 168);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(277, 13);
            this.label8.TabIndex = 22;
            this.label8.Text = "个人偏好(录入作业分配时将根据个人的偏好来进行)";
            // 
            // tbTExamRst
            // 
            this.tbTExamRst.Location = new System.Drawing.Point(500, 241);
            this.tbTExamRst.Multiline = true;
            this.tbTExamRst.Name = "tbTExamRst";
            this.tbTExamRst.ReadOnly = true;
            this.tbTExamRst.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbTExamRst.Size = new System.Drawing.Size(190, 157);
            this.tbTExamRst.TabIndex = 20;
            // 
            // btnTView
            // 
            this.btnTView.Enabled = false;
            this.btnTView.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnTView.Location = new System.Drawing.Point(600, 414);
            this.btnTView.Name = "btnTView";
            this.btnTView.Size = new System.Drawing.Size(90, 26);
            this.btnTView.TabIndex = 19;
            this.btnTView.Text = "查看错误";
            this.btnTView.UseVisualStyleBackColor = true;
            this.btnTView.Click += new System.EventHandler(this.btnTView_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label4.ForeColor = System.Drawing.Color.Fuchsia;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(497, 217);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(33, 13);
            this.label4.TabIndex = 18;
            this.label4.Text = "状态";
            // 
            // btnTExam
            // 
            this.btnTExam.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnTExam.Location = new System.Drawing.Point(500, 414);
            this.btnTExam.Name = "btnTExam";
            this.btnTExam.Size = new System.Drawing.Size(90, 26);
            this.btnTExam.TabIndex = 17;
            this.btnTExam.Text = "测试开始";
            this.btnTExam.UseVisualStyleBackColor = true;
            this.btnTExam.Click += new System.EventHandler(this.btnTExam_Click);
            // 
            // lbTExam
            // 
            this.lbTExam.FormattingEnabled = true;
            this.lbTExam.Location = new System.Drawing.Point(288, 241);
            this.lbTExam.Name = "lbTExam";
            this.lbTExam.Size = new System.Drawing.Size(191, 199);
            this.lbTExam.TabIndex = 16;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(285, 216);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(127, 13);
            this.label5.TabIndex = 15;
            this.label5.Text = "认证中包含的测试项目";
            // 
            // tbTCertDesp
            // 
            this.tbTCertDesp.Location = new System.Drawing.Point(288, 55);
            this.tbTCertDesp.Multiline = true;
            this.tbTCertDesp.Name = "tbTCertDesp";
            this.tbTCertDesp.ReadOnly = true;
            this.tbTCertDesp.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbTCertDesp.Size = new System.Drawing.Size(402, 100);
            this.tbTCertDesp.TabIndex = 14;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(285, 29);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(55, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "认证讲解";
            // 
            // lvTCerts
            // 
            this.lvTCerts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvTCerts.FullRowSelect = true;
            this.lvTCerts.GridLines = true;
            this.lvTCerts.Location = new System.Drawing.Point(29, 55);
            this.lvTCerts.MultiSelect = false;
            this.lvTCerts.Name = "lvTCerts";
            this.lvTCerts.Size = new System.Drawing.Size(237, 385);
            this.lvTCerts.TabIndex = 12;
            this.lvTCerts.UseCompatibleStateImageBehavior = false;
            this.lvTCerts.View = System.Windows.Forms.View.Details;
            this.lvTCerts.SelectedIndexChanged += new System.EventHandler(this.lvTCerts_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "认证名";
            this.columnHeader1.Width = 149;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "状态";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(26, 29);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(103, 13);
            this.label7.TabIndex = 11;
            this.label7.Text = "分类数据认证一览";
            // 
            // bgwExam
            // 
            this.bgwExam.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwExam_DoWork);
            this.bgwExam.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwExam_RunWorkerCompleted);
            // 
            // BaseCertFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(228, 238, 251);
            this.ClientSize = new System.Drawing.Size(731, 507);
            this.Controls.Add(this.tcMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseCertFrm";
            this.Text = "用户认证";
            this.Load += new System.EventHandler(this.BaseCertFrm_Load);
            this.Shown += new System.EventHandler(this.BaseCertFrm_Shown);
            this.tcMain.ResumeLayout(false);
            this.tpBaseCert.ResumeLayout(false);
            this.tpBaseCert.PerformLayout();
            this.tpTypeCert.ResumeLayout(false);
            this.tpTypeCert.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tcMain;
        private System.Windows.Forms.TabPage tpBaseCert;
        private System.Windows.Forms.TabPage tpTypeCert;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListView lvCerts;
        private System.Windows.Forms.ColumnHeader chName;
        private System.Windows.Forms.ColumnHeader chStatus;
        private System.Windows.Forms.TextBox tbBCertDesp;
        private System.Windows.Forms.ListBox lbExam;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbExamRst;
        private System.Windows.Forms.Button btnView;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnExam;
        private System.Windows.Forms.TextBox tbTExamRst;
        private System.Windows.Forms.Button btnTView;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnTExam;
        private System.Windows.Forms.ListBox lbTExam;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbTCertDesp;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ListView lvTCerts;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.RadioButton rbLove3;
        private System.Windows.Forms.RadioButton rbLove2;
        private System.Windows.Forms.RadioButton rbLove1;
        private System.Windows.Forms.Label label8;
        private System.ComponentModel.BackgroundWorker bgwExam;

        #endregion
    }
}
