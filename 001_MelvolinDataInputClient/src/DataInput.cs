/*
 * Hosts the data entry screen. The constructor reads job settings from the EW dictionary. Load
 * fills the shared state in My, creates the controller by reflection from Cmd, runs InitTool, and
 * starts the idle timer. Each model image change builds or reuses an input view through InputPage,
 * registers that view as the controller's observer, and loads the current data text into it. When
 * no item on the page is enabled, the form takes the keys and forwards them to the view. Closing
 * sets a status and a statistics string that the host reads back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 录入主画面：左(上)为图像区，右(下)为录入区、帮助面板和质疑信息栏。
    /// 录入种类(Cmd)决定控制器 Controller+Cmd，控制器生成模型并读入数据文件。
    /// </summary>
    public partial class DataInput : FormBase
    {
        /// <summary>
        /// Host callbacks. The form raises them when it needs images or prompts, and falls back or
        /// returns null when no handler is attached.
        /// </summary>
        public delegate byte[] GetDivImage(string key);
        public delegate List<byte[]> GetHelpImage(int groupid);
        public delegate string[] GetPrompt(string funcKey, string searchKey);
        public delegate void GetRawImage(string fileName, GetRawImageCallBack callBack);

        /// <summary>
        /// 切分图的取得(未设置时从图像文件读取)
        /// </summary>
        public event GetDivImage GetDivImageEvent;
        public event GetHelpImage GetHelpImageEvent;
        public event GetPrompt GetPromptEvent;
        /// <summary>
        /// 原图的取得(Ctrl+K、Ctrl+E)
        /// </summary>
        public event GetRawImage GetRawImageEvent;
        public event EventHandler<LockEventArgs> OnLockKeyBoard;

        /// <summary>
        /// 帮助文件的目录(与 ExamExer 相同)
        /// </summary>
        private string HelpDir = Application.StartupPath + "\\..\\temp\\RunEntry\\Forms\\";

        /// <summary>
        /// 无按键自动暂停的秒数
        /// </summary>
        private const int AUTO_PAUSE_SECONDS = 300;

        private string m_DataFile;
        /// <summary>
        /// Zip archive read by GetDivImageBuf when no host handler supplies divided images.
        /// </summary>
        private string m_ImgsFile;
        private string m_TypistId;
        /// <summary>
        /// Job settings keyed by Constants.EW_* names. The dictionary may be null, in which case
        /// GetEWInfo returns empty strings.
        /// </summary>
        private Dictionary<string, string> m_EWInfos;
        private string m_HelpFile = "";
        private InputPage m_InputPage;

        /// <summary>
        /// Empty until a commit or close decision is made. Any non-empty value makes Shown close
        /// the form and makes FormClosing skip its prompt.
        /// </summary>
        private string m_CompleteStatus = "";
        private string m_StatInfo = "";

        public string WorkName;
        public string Cmd;
        public string DepCmd;
        public string ShowImgSet;
        public string LayoutType;
        public string SaveSpecPath = "";
        public string ImageName;
        public string Fusen;
        public string AnswerContent;
        public int DemoGroupID;
        public ELMode ELMode = ELMode.Input;
        public Dictionary<string, string> CNameDic;
        public IController Controller;

        /// <summary>
        /// Stores the arguments and derives the display settings; LayoutType falls back to "LR".
        /// Setting My.MainForm makes this form the one that tools reach through My.
        /// </summary>
        public DataInput(string dataFile, string imgsFile, string workName, string cmd, string depCmd, string typistId, Dictionary<string, string> ewInfos)
        {
            InitializeComponent();
            m_DataFile = dataFile;
            m_ImgsFile = imgsFile;
            WorkName = workName;
            Cmd = cmd;
            DepCmd = depCmd;
            m_TypistId = typistId;
            m_EWInfos = ewInfos;

            ShowImgSet = GetEWInfo(Constants.EW_SHOWIMG_CNT);
            LayoutType = GetEWInfo(Constants.EW_LAYOUT_TYPE);
            if (LayoutType == "")
            {
                LayoutType = "LR";
            }
            ImageName = GetEWInfo(Constants.EW_IMAGE_NAME);
            Fusen = GetEWInfo(Constants.EW_FUSEN);
            AnswerContent = GetEWInfo(Constants.EW_ANSWER_CONTENT);
            // 帮助为数字时是演示图的组，否则是帮助文件
            if (!int.TryParse(GetEWInfo(Constants.EW_HELP), out DemoGroupID))
            {
                // Reached only when parsing fails, which also sets DemoGroupID to 0. For example,
                // "12" makes DemoGroupID 12 and leaves m_HelpFile empty.
                m_HelpFile = GetEWInfo(Constants.EW_HELP);
            }

            My.MainForm = this;
            My.ValidKey = 0;
        }

        /// <summary>
        /// A missing key and a null dictionary both yield an empty string, never null.
        /// </summary>
        public string GetEWInfo(string key)
        {
            if (m_EWInfos != null && m_EWInfos.ContainsKey(key))
            {
                return m_EWInfos[key];
            }
            return "";
        }

        private void DataInput_Load(object sender, EventArgs e)
        {
            // UDB and UDS stack the image above the input area, and the image pane takes a third
            // of the height.
            if (LayoutType == "UDB" || LayoutType == "UDS")
            {
                scMain.Orientation = Orientation.Horizontal;
                scMain.SplitterDistance = scMain.Height / 3;
            }
            My.MarkText = lblMark;
            My.NoteText = lblNote;
            StrDic.InitStr();
            My.RunTime = new DIRunTime();
            My.RunTime.InitByDll(GetEWInfo(Constants.EW_RUNTIME_CTRL));

            My.HelpPanel = new FuncPanel();
            My.HelpPanel.TopLevel = false;
            My.HelpPanel.FormBorderStyle = FormBorderStyle.None;
            My.HelpPanel.Dock = DockStyle.Fill;
            pnlHelp.Controls.Add(My.HelpPanel);
            My.HelpPanel.Show();
            // The help link shows when a demo group above zero or a help file name is set.
            My.HelpPanel.IsShowHelpLink = DemoGroupID > 0 || m_HelpFile != "";

            My.PauseForm = new PauseForm();
            My.QuestionInfos = new NotesInfo(GetEWInfo(Constants.EW_NOTE_INFO));
            m_InputPage = new InputPage();
            picImage.ShowImgSet = ShowImgSet;

            // The controller class is found by name. For example, Cmd "X" would map to
            // Melvolin.DataInput.Client.ControllerX. For a name with no such type, Type.GetType
            // returns null and CreateInstance throws.
            Controller = (IController)Activator.CreateInstance(Type.GetType(typeof(DataInput).Namespace + ".Controller" + Cmd));
            Controller.InitCtrl(m_DataFile, WorkName, DepCmd, m_TypistId, this);
            // Subscribed after InitCtrl and before InitTool runs, so image changes raised by
            // InitTool reach mModel_OnImageChanged.
            Model.OnImageChanged += new EventHandler<ImageEventArgs>(mModel_OnImageChanged);
            if (GetEWInfo(Constants.EW_PROMPT) != "")
            {
                My.HelpPanel.ShowMsg(GetEWInfo(Constants.EW_PROMPT), true, null);
            }
            Controller.ActivateTool("InitTool");
            // The idle timer starts only after InitTool has set up the first page.
            tmrKey.Start();
        }

        private void DataInput_Shown(object sender, EventArgs e)
        {
            // 开始时已没有要录入的数据(InitTool 已提交)
            if (m_CompleteStatus != "")
            {
                Close();
                return;
            }
            if (My.CurrentInputView != null)
            {
                FocusInput();
            }
        }

        /// <summary>
        /// 模态窗口(暂停、帮助、消息框)关闭时本画面重新有效：焦点回到录入中的项目
        /// </summary>
        private void DataInput_EnabledChanged(object sender, EventArgs e)
        {
            // Only the change to enabled matters; disabling needs no focus work.
            if (!Enabled)
            {
                return;
            }
            // Posted through BeginInvoke so the focus change runs after the current EnabledChanged
            // handling has finished.
            BeginInvoke((MethodInvoker)delegate
            {
                // CurItemIdx can exceed the item count of a freshly built view. The bound check
                // skips focusing in that case.
                if (My.CurrentInputView != null && My.CurItemIdx < My.CurrentInputView.ItemViews.Count)
                {
                    My.CurrentInputView.ItemViews[My.CurItemIdx].GetFocus();
                    if (KeyTarget != null)
                    {
                        Focus();
                    }
                }
            });
        }

        /// <summary>
        /// 本页没有有效的项目时(QCM 各次一致、ME 没有 * 的项目等)，按键不经过项目，直接交给控制器
        /// </summary>
        private InputViewBase KeyTarget
        {
            get
            {
                InputViewBase view = My.CurrentInputView as InputViewBase;
                if (view == null)
                {
                    return null;
                }
                // Any enabled item means the item controls receive keys themselves, so the
                // property returns null. A view that is not an InputViewBase also yields null.
                // Only a page with every item disabled returns its view.
                foreach (Control item in view.ItemViews)
                {
                    if (item.Enabled)
                    {
                        return null;
                    }
                }
                return view;
            }
        }

        /// <summary>
        /// 焦点给当前录入画面；本页没有有效的项目时给本画面，按键由本画面交给控制器
        /// </summary>
        private void FocusInput()
        {
            // The view gets focus first. When every item is disabled, the form takes the focus
            // back so that its KeyPreview handlers receive keys and forward them.
            My.CurrentInputView.GetFocus();
            if (KeyTarget != null)
            {
                Focus();
            }
        }

        private void DataInput_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyTarget is null whenever an item can take input, so keys typed into items are not
            // forwarded a second time.
            InputViewBase view = KeyTarget;
            if (view != null)
            {
                view.RaiseOnKeyDownEvent(sender, e);
                // 与最后一个项目的 Enter 相同：下一页
                if (e.KeyCode == Keys.Return && !e.Handled)
                {
                    // Runs only when the view's listeners left Enter unhandled.
                    view.NextPage();
                }
            }
        }

        private void DataInput_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (KeyTarget != null)
            {
                KeyTarget.RaiseOnKeyPressEvent(sender, e);
            }
        }

        private void DataInput_KeyUp(object sender, KeyEventArgs e)
        {
            if (KeyTarget != null)
            {
                KeyTarget.RaiseOnKeyUpEvent(sender, e);
            }
        }

        /// <summary>
        /// 未提交就关闭时，询问是否挂起(保存数据以后继续)。
        /// </summary>
        private void DataInput_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopped first so no auto-pause dialog can open during the close prompt.
            tmrKey.Stop();
            // Already committed, or never initialized: close without asking and keep the status
            // already set.
            if (m_CompleteStatus != "" || Model == null || Model.Counter == null)
            {
                return;
            }
            // Time stops before the question, so the time spent answering it is not counted.
            Model.Counter.StopTimeCount();
            if (MessageBox.Show(StrDic.GetStr("INFO111"), StrDic.GetStr("QUES"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // 与 F7 提交未完成的作业相同：正在录入的最后一件不保存。
                // 没有提交工具的作业(FDV)以关闭画面结束，各件都保存
                if (Model.DataInfos.Count > 0 && Controller.Tools.Find(t => t.Name == "CommitTool") != null)
                {
                    Model.DataInfos.RemoveAt(Model.DataInfos.Count - 1);
                }
                Model.SaveDataFile();
                // Yes means suspend with the saved data ("1"), and No means roll back ("0").
                m_CompleteStatus = "1";
            }
            else
            {
                m_CompleteStatus = "0";
            }
            // The statistics are taken in both branches, after time counting has stopped.
            m_StatInfo = Model.Counter.Output();
        }

        /// <summary>
        /// 关闭时从控制器注销当前录入画面，并移出录入区。
        /// </summary>
        private void DataInput_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (My.CurrentInputView != null)
            {
                Controller.RemoveObserver(My.CurrentInputView);
                // A new delegate instance still removes the handler added in ShowCurPage, because
                // delegates compare by target and method.
                My.CurrentInputView.OnKeyDownEvent -= new KeyEventHandler(InputView_OnKeyDownEvent);
                My.CurrentInputView = null;
            }
            pnlInput.Controls.Clear();
        }

        private void mModel_OnImageChanged(object sender, ImageEventArgs e)
        {
            // Every image change refreshes the alert label, redraws the image pane for the layout,
            // and shows or rebuilds the input page.
            llAlert.Visible = CurImgInfo.ImageAlertFlg;
            picImage.InitPage(LayoutType);
            picImage.ShowImg(Model.CurrentDataIndex, false);
            ShowCurPage(false);
        }

        /// <summary>
        /// 生成当前图像的录入画面，并作为观察者登录到控制器。
        /// </summary>
        public void ShowCurPage(bool isResize)
        {
            // With no model or a negative index, the page is left unchanged.
            if (Model == null || Model.CurrentDataIndex < 0)
            {
                return;
            }
            ImageInfo imgInfo = CurImgInfo;
            // 声音的页之后，图像区回到图像
            if (!imgInfo.IsWav && !scMain.Panel1.Controls.Contains(picImage))
            {
                // Replaces whatever the wave page put in the image pane.
                scMain.Panel1.Controls.Clear();
                scMain.Panel1.Controls.Add(picImage);
            }
            if (LayoutType == "LPD")
            {
                // LP 明细：模型的所有图像共用一个明细录入画面，由 CreateLPDPage 登录到控制器
                if (m_InputPage.GetInpView(imgInfo) == null)
                {
                    LPViews.LPDetailEntry entry = new LPViews.LPDetailEntry();
                    pnlInput.Controls.Clear();
                    pnlInput.Controls.Add(entry);
                    m_InputPage.CreateLPDPage(entry, imgInfo);
                }
            }
            else if (imgInfo.IsWav)
            {
                // 声音：图像区为播放器(WavPlay)
                m_InputPage.CreateWavPage(scMain.Panel1, pnlInput, imgInfo);
            }
            else if (CurPageImgCnt > 1)
            {
                // 同一页的多个图像共用一个画面
                if (isResize || m_InputPage.GetInpView(imgInfo) == null)
                {
                    // A rebuild happens on resize or when GetInpView has no view for this image
                    // yet. Otherwise the shared view is reused and only its text is reloaded.
                    if (!m_InputPage.CreatePage(pnlInput, imgInfo.MyImagePage))
                    {
                        // A failed build stops here, leaving the previous view registered and
                        // focused.
                        return;
                    }
                }
            }
            else if (!m_InputPage.CreatePage(pnlInput, imgInfo))
            {
                // Single-image pages are built on each image change.
                return;
            }
            // 改变大小时画面已登录
            if (isResize)
            {
                return;
            }
            IInputView view = m_InputPage.GetInpView(imgInfo);
            // Observers are swapped only when the view changes. The old view is unregistered and
            // unhooked before the new one is added, so the controller notifies one view at a time.
            if (view != My.CurrentInputView)
            {
                if (My.CurrentInputView != null)
                {
                    Controller.RemoveObserver(My.CurrentInputView);
                    My.CurrentInputView.OnKeyDownEvent -= new KeyEventHandler(InputView_OnKeyDownEvent);
                }
                My.CurrentInputView = view;
                if (LayoutType != "LPD")
                {
                    Controller.AddObserver(view);
                }
                view.OnKeyDownEvent += new KeyEventHandler(InputView_OnKeyDownEvent);
            }
            // The current data text is loaded on every call, including when the view is reused.
            My.CurrentInputView.Text = Model.DataInfos[Model.CurrentDataIndex].Data;
            FocusInput();
            My.RunTime.StartPage();
        }

        private void InputView_OnKeyDownEvent(object sender, KeyEventArgs e)
        {
            // Any key in the view restarts the idle count.
            My.KeyTimer = 0;
        }

        /// <summary>
        /// 无按键超过规定时间时自动暂停
        /// </summary>
        private void tmrKey_Tick(object sender, EventArgs e)
        {
            // The timer interval is 1000 ms, so KeyTimer counts seconds. Reaching
            // AUTO_PAUSE_SECONDS therefore means 300 idle seconds.
            My.KeyTimer++;
            // When Controller.AutoPause is false, the count keeps rising without ever pausing.
            if (My.KeyTimer >= AUTO_PAUSE_SECONDS && Controller.AutoPause)
            {
                // The timer is disabled while the modal pause dialog is open, so no second pause
                // triggers. Counter time excludes the pause.
                KeyTimerStatus = false;
                Model.Counter.PauseTimeCount();
                My.PauseForm.ShowDialog();
                Model.Counter.StartTimeCount();
                KeyTimerStatus = true;
            }
        }

        public bool KeyTimerStatus
        {
            get { return tmrKey.Enabled; }
            set
            {
                // Any change of the timer state restarts the idle count from zero.
                My.KeyTimer = 0;
                tmrKey.Enabled = value;
            }
        }

        public IModel Model
        {
            get
            {
                if (Controller == null)
                {
                    return null;
                }
                return Controller.Model;
            }
        }

        public bool InWeb
        {
            set { My.InWeb = value; }
        }

        public int InpAreaWidth
        {
            get { return pnlInput.Width; }
        }

        public int InpAreaHeight
        {
            get { return pnlInput.Height; }
        }

        public ImageInfo CurImgInfo
        {
            // Reads the model on every access, so the property follows CurrentDataIndex.
            get { return Model.ImageInfos[Model.CurrentDataIndex]; }
        }

        /// <summary>
        /// 当前图像所在页的图像数
        /// </summary>
        public int CurPageImgCnt
        {
            get
            {
                ImgPage page = CurImgInfo.MyImagePage;
                if (page == null)
                {
                    // An image without a page counts as a one-image page.
                    return 1;
                }
                return page.ImgCnt;
            }
        }

        /// <summary>
        /// "9" 作业完成，"1" 挂起，"2" 提交，"0" 回退；未提交时为空
        /// </summary>
        public string GetCompleteStatus()
        {
            return m_CompleteStatus;
        }

        /// <summary>
        /// 计数器的输出(逗号分隔：0 秒数，7 错误数，最后 字数)
        /// </summary>
        public string GetStatInfo()
        {
            return m_StatInfo;
        }

        public void CommitData(int status, string statInfo)
        {
            // The shorter overloads default to CommitType.All and closing the form.
            CommitData(status, statInfo, CommitType.All, true);
        }

        public void CommitData(int status, string statInfo, CommitType commitType)
        {
            CommitData(status, statInfo, commitType, true);
        }

        public void CommitData(int status, string statInfo, bool isClose)
        {
            CommitData(status, statInfo, CommitType.All, isClose);
        }

        /// <summary>
        /// 保留状态(0回退，1挂起，2提交，9记帐)和统计后关闭画面。
        /// CommitType.None 时不提交统计。isClose 为 false 时画面尚未显示，显示后关闭。
        /// </summary>
        public void CommitData(int status, string statInfo, CommitType commitType, bool isClose)
        {
            m_CompleteStatus = status.ToString();
            // With CommitType.None the status is still kept; only the statistics are blanked.
            m_StatInfo = commitType == CommitType.None ? "" : statInfo;
            if (isClose)
            {
                // Close triggers DataInput_FormClosing, which returns early because the status is
                // now set, so no suspend prompt appears.
                Close();
            }
        }

        public void LockKeyBoard(ErrorTypes errorType)
        {
            // Without a subscriber, the lock request has no effect.
            if (OnLockKeyBoard != null)
            {
                OnLockKeyBoard(this, new LockEventArgs(errorType));
            }
        }

        public override void BeginHint(string hint)
        {
            // Hints reach only views derived from InputViewBase; other views ignore them.
            InputViewBase view = My.CurrentInputView as InputViewBase;
            if (view != null)
            {
                view.BeginHint(hint);
            }
        }

        public override void EndHint()
        {
            InputViewBase view = My.CurrentInputView as InputViewBase;
            if (view != null)
            {
                view.EndHint();
            }
        }

        public void RaiseGetRawImageEvent(string fileName, GetRawImageCallBack callBack)
        {
            // Without a host handler, the callback gets two empty strings.
            if (GetRawImageEvent != null)
            {
                GetRawImageEvent(fileName, callBack);
            }
            else
            {
                // 没有原图
                callBack("", "");
            }
        }

        /// <summary>
        /// 切分图：主程序的 GetDivImageEvent，未设置时为图像文件(zip，项目名为图像名)中的项目。
        /// </summary>
        public byte[] GetDivImageBuf(string fileName)
        {
            // The host handler takes priority, and its result is returned as it is, null included.
            if (GetDivImageEvent != null)
            {
                return GetDivImageEvent(fileName);
            }
            if (!File.Exists(m_ImgsFile))
            {
                return null;
            }
            // The archive is opened on every call. Disposing the ZipArchive also closes the file
            // stream it was given.
            using (ZipArchive zip = new ZipArchive(File.OpenRead(m_ImgsFile)))
            {
                ZipArchiveEntry entry = zip.GetEntry(fileName);
                // A name missing from the archive yields null, as does a missing archive file.
                if (entry == null)
                {
                    return null;
                }
                MemoryStream ms = new MemoryStream();
                using (Stream stream = entry.Open())
                {
                    stream.CopyTo(ms);
                }
                // Copied into memory so the bytes remain usable after the archive closes at the
                // end of this block.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 演示图：主程序的 GetHelpImageEvent
        /// </summary>
        public List<byte[]> GetHelpImages(int groupid)
        {
            if (GetHelpImageEvent == null)
            {
                return null;
            }
            return GetHelpImageEvent(groupid);
        }

        public string[] GetPromptsInfo(string kind, string key)
        {
            if (GetPromptEvent == null)
            {
                return null;
            }
            return GetPromptEvent(kind, key);
        }

        /// <summary>
        /// 问题图像(F12)的提示：可点击取消
        /// </summary>
        public void ShowImageAlert(ImageInfo imgInfo)
        {
            llAlert.Text = StrDic.GetStr("INFO115") + StrDic.GetStr("INFO114");
            // The link covers only the INFO114 part. It starts right after the INFO115 text and
            // spans INFO114's length; for example, lengths 6 and 4 give a link over characters 6
            // to 9.
            llAlert.LinkArea = new LinkArea(StrDic.GetStr("INFO115").Length, StrDic.GetStr("INFO114").Length);
            llAlert.Visible = imgInfo.ImageAlertFlg;
            picImage.ShowImg(Model.CurrentDataIndex, true);
        }

        private void llAlert_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Clearing the flag and rerunning ShowImageAlert hides the label and redraws the
            // image.
            CurImgInfo.ImageAlertFlg = false;
            ShowImageAlert(CurImgInfo);
            My.CurrentInputView.GetFocus();
        }

        /// <summary>
        /// 保存当前图像(Ctrl+Shift+F10)
        /// </summary>
        public void SaveImg(ImageInfo imgInfo)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = imgInfo.FileName;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Cancelling the dialog saves nothing.
                imgInfo.Image.Save(dlg.FileName);
            }
        }

        /// <summary>
        /// 保存特殊图像(Ctrl+P 为 1，Ctrl+L 为 2)到 SaveSpecPath 下的 1、2 目录
        /// </summary>
        public void SaveSepcImg(string fileName, int type)
        {
            if (SaveSpecPath == "")
            {
                return;
            }
            // SaveSpecPath is joined without a separator, so it must end with one. For example,
            // "C:\spec\" with type 2 gives "C:\spec\2\".
            string path = SaveSpecPath + type + "\\";
            Directory.CreateDirectory(path);
            // The bytes come from GetDivImageBuf, so either the host handler or the zip archive
            // supplies them.
            File.WriteAllBytes(path + fileName, GetDivImageBuf(fileName));
        }

        /// <summary>
        /// F10：意见由主程序收集，本画面不处理
        /// </summary>
        public void MakeIdea(string fileName)
        {
        }

        /// <summary>
        /// 打开帮助文件
        /// </summary>
        public void ShowHelpFile()
        {
            if (!File.Exists(HelpDir + m_HelpFile))
            {
                MessageBox.Show(string.Format(StrDic.GetStr("INFO106"), m_HelpFile), StrDic.GetStr("ERR"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                // Opens the file with its associated program. Any failure to start it shows
                // INFO102.
                Process.Start(HelpDir + m_HelpFile);
            }
            catch
            {
                MessageBox.Show(StrDic.GetStr("INFO102"), StrDic.GetStr("ERR"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// LP 表单的帮助文件(帮助目录下的 表单ID.pdf)，没有时为空
        /// </summary>
        public string GetLPHelpFile(string formId)
        {
            // The caller gets the full path, or an empty string after the error box.
            string file = HelpDir + formId + ".pdf";
            if (!File.Exists(file))
            {
                MessageBox.Show(string.Format(StrDic.GetStr("INFO106"), formId + ".pdf"), StrDic.GetStr("ERR"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
            return file;
        }

        /// <summary>
        /// "BYIMG"：按图像判断(F12 设为问题图像)，其他为输入(F12 插入★)
        /// </summary>
        public void SetELMode(string mode)
        {
            // Only the exact string "BYIMG" selects Guide. Anything else, null included, falls
            // back to Input.
            if (mode == "BYIMG")
            {
                ELMode = ELMode.Guide;
            }
            else
            {
                ELMode = ELMode.Input;
            }
        }
    }
}
