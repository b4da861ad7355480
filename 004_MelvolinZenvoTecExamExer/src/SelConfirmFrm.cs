/*
 * Shows a list of pending self-confirmation entries and runs the chosen one in two stages. The
 * caller fills `m_Types` through `SetTypeInfo` before the form loads, and `Load` copies them into
 * the list view. `btnDo` marks the selected entry, shows a wait form and starts `bgwSelfChk`. The
 * worker raises `DoPrepSelfC` on a pool thread, then `MyWorkFinish` hides the wait form on the UI
 * thread. On completion a modal `DataInput` editor opens, and closing it raises `DoCommitSelfC`.
 * An entry whose status comes back as 99 is removed from the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Melvolin.DataInput.Client;
using System.Drawing;

namespace Melvolin.ZenvoTec.ExamExer
{
    public partial class SelConfirmFrm : Form
    {
        public SelConfirmFrm()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// `Load` reads this list only once, so entries added after the form has loaded never
        /// appear in the view.
        /// </summary>
        List<SelfConType> m_Types = new List<SelfConType>();
        private ListView m_lvType;

        private void SelConfirmFrm_Load(object sender, EventArgs e)
        {
            // The designer keeps `lvType` as a local in `InitializeComponent`, not as a field, so
            // it is found by scanning `Controls`; if there were several list views, the last one
            // would win.
            StrDic.InitStr(); foreach (Control ctrl in this.Controls)
            {
                if (ctrl is ListView)
                {
                    m_lvType = (ListView)ctrl;
                }
            }
            foreach (var s in m_Types)
            {
                ListViewItem lvi = m_lvType.Items.Add(s.PrjType);
                lvi.SubItems.Add(s.BatGroup);
                lvi.SubItems.Add(s.Cnt);
                lvi.Tag = s;
            }

            // Each `Load` adds one more handler, so the worker's `MyWorkFinish` call reaches
            // `CloseWaitFrm`.
            MyWorkFinish += CloseWaitFrm;
            
        }

        /// <summary>
        /// Each entry takes 8 consecutive strings starting at `i`, so a 16-element array gives two
        /// entries read from offsets 0 and 8.
        /// </summary>
        public void SetTypeInfo(string[] infos)
        {
            for (int i = 0;i < infos.Length; i += 8)
            {
                SelfConType s = new SelfConType();
                s.SetInfo(infos, i);
                m_Types.Add(s);
            }
        }

        public event WorkFinish MyWorkFinish;

        public event PrepSelfC DoPrepSelfC;

        public event CommitSelfC DoCommitSelfC;
        public delegate void CommitSelfC(SelfConType sct);
        public delegate void WorkFinish();

        public delegate void PrepSelfC(SelfConType sct);
        frmWait m_WaitFrm = new frmWait();
        SelfConType m_SelfConType;

        private void btnDo_Click(object sender, EventArgs e)
        {
            if (m_lvType.SelectedItems.Count == 0)
            {
                return;
            }

            // The button stays disabled until `bgwSelfChk_RunWorkerCompleted` enables it again, so
            // only one run is in flight at a time.
            btnDo.Enabled = false;
            m_SelfConType = 
                (SelfConType)m_lvType.SelectedItems[0].Tag;

            m_SelfConType.Status = 1;


            m_WaitFrm.Msg = StrDic.GetStr("SELFC001");
            m_WaitFrm.Show();
            bgwSelfChk.RunWorkerAsync();
        }
        delegate void EndWait();

        /// <summary>
        /// This runs on the worker thread, and `Invoke` moves the hide onto the UI thread, blocking
        /// until it has finished.
        /// </summary>
        private void CloseWaitFrm()
        {
            EndWait ew = new EndWait(DoCloseWaitFrm);
            this.Invoke(ew);
        }

        private void DoCloseWaitFrm()
        {
            m_WaitFrm.Hide();
        }

        private void bgwSelfChk_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // If the preparation handler throws, `MyWorkFinish` is skipped and the exception
            // arrives as `e.Error` in the completed handler.
            DoPrepSelfC(m_SelfConType);
            MyWorkFinish();
        }

        private void bgwSelfChk_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The preparation handler can report failure by setting status 2; the wait form is
            // hidden here as well, because after an exception `CloseWaitFrm` never ran.
            if (e.Error != null || m_SelfConType.Status == 2)
            {
                m_WaitFrm.Hide();
                MessageBox.Show(StrDic.GetStr("SELFC002"), StrDic.GetStr("ERR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                DoSelfC();
            }
            btnDo.Enabled = true;
            // This check runs only after the modal editor has closed, because `DoSelfC` blocks
            // inside `ShowDialog`; status 99 comes from `SelfC_FormClosing`.
            if (m_SelfConType.Status == 99)
            {
                m_lvType.Items.Remove(m_lvType.SelectedItems[0]);
            }
        }

        private void DoSelfC()
        {
            Melvolin.DataInput.Client.DataInput dtiNew = new Melvolin.DataInput.Client.DataInput(m_SelfConType.DataFile, "", "SELFC", "SM", "E", "hx", m_SelfConType.EWInfos);

            dtiNew.StartPosition = FormStartPosition.Manual;
            dtiNew.Location = new Point(0, 0);
            // The editor covers the first screen's full width and its height minus 28 pixels.
            dtiNew.Width = Screen.AllScreens[0].Bounds.Width;
            dtiNew.Height = Screen.AllScreens[0].Bounds.Height - 28;

            dtiNew.Text = StrDic.GetStr("SELFC003");
            dtiNew.FormClosing += new FormClosingEventHandler(SelfC_FormClosing);


            // The divided-image callback is wired only when the entry holds images.
            if (m_SelfConType.ImgDic.Count > 0)
            {
                dtiNew.GetDivImageEvent += new Melvolin.DataInput.Client.DataInput.GetDivImage(m_SelfConType.GetDivImg);
            }

            if (EEProc.Language == "JP")
            {
                Melvolin.DataInput.Client.My.Language = Melvolin.DataInput.Client.LanguageType.Jp;
            }

            dtiNew.ShowInTaskbar = false;
            dtiNew.ShowDialog();


        }

        /// <summary>
        /// Status 99 is set only when the editor reports complete status "9", but `DoCommitSelfC`
        /// is raised on every close.
        /// </summary>
        public void SelfC_FormClosing(object sender, FormClosingEventArgs e)
        {
            Melvolin.DataInput.Client.DataInput dtCurr = sender as Melvolin.DataInput.Client.DataInput;
            if (dtCurr.GetCompleteStatus() == "9")
            {
                m_SelfConType.Status = 99;
            }
            DoCommitSelfC(m_SelfConType);
        }

        private void SelConfirmFrm_Shown(object sender, EventArgs e)
        {
            // Selecting and focusing the first row lets `btnDo` work without the user clicking a
            // row first.
            if (m_lvType.Items.Count > 0)
            {

                m_lvType.Items[0].Selected = true;
                m_lvType.Items[0].Focused = true;
                m_lvType.Focus();
            }
        }
    }
}
