/*
 * Hosts a borderless form with a button toolbar docked at the bottom and a main panel that shows
 * one of two views: a rich text message box or a list of error and warning rows. The constructor
 * sets button texts for the current language. The Load handler builds the rich text box through
 * Init, so ShowMsg and IsShowMsg only work after the form has loaded. When an editable message box
 * loses focus, its text is written back to the ImageInfo given to ShowMsg. The rotation buttons
 * replace the current picture box's image with a rotated copy, and the help, paging and
 * customer-service buttons hand their work to My.MainForm or to event subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Melvolin.DataInput.Client.Properties;

namespace Melvolin.DataInput.Client
{
    public partial class FuncPanel : Form
    {
        /// <summary>
        /// Only the Jp and En branches replace the designer texts; any other language keeps them.
        /// The help button's text is set separately by IsShowHelpLink.
        /// </summary>
        public FuncPanel()
        {
            InitializeComponent();
            if (My.Language == LanguageType.Jp)
            {
                tsbPageUp.Text = "前頁";
                tsbPageDown.Text = "次頁";
                tsbSysHelp.Text = "ヘルプ";
                tsbRotateImg.Text = "右回転画像";
                tsbLRotateImg.Text = "左旋转图像";
                tsbCallCS.Text = "サービス";
            }
            else if (My.Language == LanguageType.En)
            {
                tsbPageUp.Text = "上一页(Shift+Pgdn)";
                tsbPageDown.Text = "下一页(Shift+Pgup)";
                tsbSysHelp.Text = "系统帮助";
                tsbRotateImg.Text = "右旋转图像(Ctrl+.)";
                tsbLRotateImg.Text = "左旋转图像(Ctrl+,)";
                tsbCallCS.Text = "联系客服";
            }
        }

        /// <summary>
        /// rtbMsg is created here rather than in InitializeComponent, so it is null until the form
        /// has loaded.
        /// </summary>
        private void FuncPanel_Load(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// One demo window is kept and reused across help clicks; it is created again only when it
        /// is null or has been disposed.
        /// </summary>
        private ShowDemos m_PrevFrm = null;

        /// <summary>
        /// Write-only. Enabling the button also resets its text for the current language; disabling
        /// it leaves the text as it was.
        /// </summary>
        public bool IsShowHelpLink
        {
            set
            {
                tsbHelp.Enabled = value;
                if (value)
                {
                    if (My.Language == LanguageType.Jp)
                        tsbHelp.Text = "入力仕様";
                    else if (My.Language == LanguageType.En)
                        tsbHelp.Text = "Entry Help";
                    else
                        tsbHelp.Text = "录入帮助";
                }
            }
        }

        /// <summary>
        /// The target that edited message text is copied into; ShowMsg sets it after it has
        /// refilled the box.
        /// </summary>
        private ImageInfo m_ExamImgInfo = null;
        private bool m_ShowCallCSButton;
        /// <summary>
        /// The getter returns the stored flag rather than reading the button, so it reports exactly
        /// the last value that was assigned.
        /// </summary>
        public bool IsShowCallCSButton
        {
            get { return m_ShowCallCSButton; }
            set
            {
                m_ShowCallCSButton = value;
                tsbCallCS.Visible = value;
                if (value)
                {
                    if (My.Language == LanguageType.Jp)
                        tsbCallCS.Text = "サービス";
                    else if (My.Language == LanguageType.En)
                        tsbCallCS.Text = "CustomerService";
                    else
                        tsbCallCS.Text = "联系客服";
                }
            }
        }

        /// <summary>
        /// Reads and writes rtbMsg directly, so it needs Init to have run first.
        /// </summary>
        public bool IsShowMsg
        {
            get
            {
                return rtbMsg.Visible;
            }
            set
            {
                rtbMsg.Visible = value;
            }
        }

        /// <summary>
        /// Builds the message box but does not add it to pnlMain; ShowMsg attaches it the first
        /// time a message is shown.
        /// </summary>
        private void Init()
        {
            rtbMsg = new RichTextBox();
            rtbMsg.Dock = DockStyle.Fill;
            rtbMsg.Font = new Font("MS Gothic", 20.25F, FontStyle.Regular, GraphicsUnit.Point,
                ((byte)(128)));
            rtbMsg.Location = new System.Drawing.Point(3, 3);
            rtbMsg.Name = "rtbMsg";
            rtbMsg.ReadOnly = true;
            rtbMsg.Size = new System.Drawing.Size(100, 100);
            rtbMsg.Validating += new System.ComponentModel.CancelEventHandler(this.rtbMsg_Validating);
        }

        /// <summary>
        /// Validating runs when focus leaves the box. A read-only box, or one with no ImageInfo,
        /// leaves nothing to save; otherwise the whole text becomes ExamPrompt.
        /// </summary>
        private void rtbMsg_Validating(object sender, CancelEventArgs e)
        {
            if (rtbMsg.ReadOnly)
                return;

            if (m_ExamImgInfo != null)
            {
                m_ExamImgInfo.ExamPrompt = rtbMsg.Text;
            }
        }

        /// <summary>
        /// A single list view is reused. Attaching it clears pnlMain, which takes out rtbMsg, and
        /// ShowMsg swaps back the same way. The column count check means the setup runs only on the
        /// first call; later calls only re-attach the list.
        /// </summary>
        private ListView listView = new ListView();
        public void CreateListView()
        {
            if (!this.pnlMain.Controls.Contains(listView))
            {
                this.pnlMain.Controls.Clear();
                this.pnlMain.Controls.Add(listView);
            }
            if (listView.Columns.Count <= 0)
            {
                this.listView.BackColor = Color.FromArgb(236, 243, 246);
                this.listView.View = View.Details;
                this.listView.FullRowSelect = true;
                this.listView.GridLines = true;
                this.listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
                this.listView.Location = new System.Drawing.Point(29, 120);
                this.listView.MultiSelect = false;
                this.listView.Name = "listView";
                this.listView.Size = new System.Drawing.Size(600, 156);
                this.listView.TabIndex = 0;
                this.listView.UseCompatibleStateImageBehavior = false;

                ColumnHeader columnHeader1 = new ColumnHeader();
                ColumnHeader columnHeader2 = new ColumnHeader();
                ColumnHeader columnHeader3 = new ColumnHeader();

                columnHeader1.Text = "";
                columnHeader1.Width = 27;

                columnHeader2.Text = "";
                columnHeader2.Width = 32;

                columnHeader3.Text = "说明";
                columnHeader3.Width = 536;

                listView.Columns.AddRange(new ColumnHeader[] {
                columnHeader1,
                columnHeader2,
                columnHeader3});

                ImageList imageList = new ImageList();
                imageList.TransparentColor = Color.White;
                imageList.Images.Add("Error", Resources.Error);
                imageList.Images.Add("Warn", Resources.Warn);
                listView.SmallImageList = listView.LargeImageList = imageList;
            }
        }

        public void ListViewClear()
        {
            listView.Items.Clear();
        }

        /// <summary>
        /// The item's own text stays empty, so the first column holds only the icon, the second
        /// holds id and the third holds Msg. ImageKey should be "Error" or "Warn", the keys
        /// registered in CreateListView; any other key shows no icon.
        /// </summary>
        public void ListViewAddMsg(int id, string Msg, string ImageKey)
        {
            ListViewItem lvi = new ListViewItem();
            lvi.SubItems.Add(id.ToString());
            lvi.SubItems.Add(Msg);
            lvi.ImageKey = ImageKey;
            listView.Items.Add(lvi);
        }

        /// <summary>
        /// m_ExamImgInfo is cleared before the box is refilled and set only afterwards, so the
        /// previous image's info is detached while the text changes.
        /// </summary>
        public void ShowMsg(string msg, bool isReadOnly, ImageInfo imgInfo)
        {
            if (!this.pnlMain.Controls.Contains(rtbMsg))
            {
                this.pnlMain.Controls.Clear();
                this.pnlMain.Controls.Add(rtbMsg);
            }

            m_ExamImgInfo = null;
            rtbMsg.ReadOnly = isReadOnly;
            rtbMsg.Clear();
            rtbMsg.Text = msg;
            m_ExamImgInfo = imgInfo;
        }

        /// <summary>
        /// Joins the lines with "\n"; an empty list leaves the box blank. This overload changes
        /// neither ReadOnly nor m_ExamImgInfo, so both keep the values set by the last call to the
        /// other overload.
        /// </summary>
        public void ShowMsg(List<string> msgs)
        {
            if (!this.pnlMain.Controls.Contains(rtbMsg))
            {
                this.pnlMain.Controls.Clear();
                this.pnlMain.Controls.Add(rtbMsg);
            }

            rtbMsg.Clear();
            if (msgs.Count == 0) return;
            rtbMsg.Text = msgs[0];
            for (int i = 1; i < msgs.Count; i++)
                rtbMsg.Text += "\n" + msgs[i];
            // Exactly three lines trigger colouring. A first or second line that differs from the
            // third is turned blue, and then every 'o' or 'O' in the text turns red.
            if (msgs.Count == 3)
            {
                if (msgs[0] != msgs[2])
                {
                    rtbMsg.Select(0, msgs[0].Length);
                    rtbMsg.SelectionColor = Color.Blue;
                }
                if (msgs[1] != msgs[2])
                    rtbMsg.Select(msgs[0].Length + 1, msgs[1].Length);
                rtbMsg.SelectionColor = Color.Blue;
                char[] ca = rtbMsg.Text.ToCharArray();
                for (int i = 0; i < ca.Length; i++)
                {
                    if (ca[i] == 'o' || ca[i] == 'O')
                    {
                        rtbMsg.Select(i, 1);
                        rtbMsg.SelectionColor = Color.Red;
                    }
                }
                // Moving the caret to the start removes the last selection, so no highlight is
                // left on screen.
                rtbMsg.Select(0, 0);
            }
        }

        private void llHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void llNextPage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void llPrevPage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void llSysHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        /// <summary>
        /// With no main form, nothing happens. A positive DemoGroupID opens the demo window
        /// modelessly, and a window that is already visible is only restored to normal size.
        /// Otherwise the main form's help file is shown.
        /// </summary>
        private void tsbHelp_Click(object sender, EventArgs e)
        {
            if (My.MainForm == null) return;
            if (My.MainForm.DemoGroupID > 0)
            {
                if (m_PrevFrm == null || m_PrevFrm.IsDisposed)
                    m_PrevFrm = new ShowDemos();
                if (m_PrevFrm.Visible)
                {
                    m_PrevFrm.WindowState = FormWindowState.Normal;
                    return;
                }
                m_PrevFrm.GroupID = My.MainForm.DemoGroupID;
                m_PrevFrm.GetHelpImageEvent += new DataInput.GetHelpImage(My.MainForm.GetHelpImages);
                m_PrevFrm.Show();
                return;
            }
            My.MainForm.ShowHelpFile();
        }

        /// <summary>
        /// The key timer and time counter are paused for the modal dialog. ShowDialog blocks, so
        /// they restart only after the dialog has been closed.
        /// </summary>
        private void tsbSysHelp_Click(object sender, EventArgs e)
        {
            My.MainForm.KeyTimerStatus = false;
            My.MainForm.Controller.Model.Counter.PauseTimeCount();
            HelpForm frm = new HelpForm();
            frm.ShowDialog();
            My.MainForm.Controller.Model.Counter.StartTimeCount();
            My.MainForm.KeyTimerStatus = true;
        }

        /// <summary>
        /// Paging is done by the controller's tool named by this string.
        /// </summary>
        private void tsbPageUp_Click(object sender, EventArgs e)
        {
            My.MainForm.Controller.ActivateTool("PageUpTool");
        }

        private void tsbPageDown_Click(object sender, EventArgs e)
        {
            My.MainForm.Controller.ActivateTool("PageDownTool");
        }

        /// <summary>
        /// "R90" makes RotateImg pass -90, and RotateImage draws it as 450 degrees, which is a
        /// clockwise quarter turn.
        /// </summary>
        private void tsbRotateImg_Click(object sender, EventArgs e)
        {
            RotateImg(My.CurPictureBox, "R90");
        }

        /// <summary>
        /// "L90" gives +90, which is drawn as 270 degrees, a counter-clockwise quarter turn.
        /// </summary>
        private void tsbLRotateImg_Click(object sender, EventArgs e)
        {
            RotateImg(My.CurPictureBox, "L90");
        }

        /// <summary>
        /// Does nothing if there is no board or no image. Any exception is swallowed, so a failed
        /// rotation shows no error.
        /// </summary>
        private void RotateImg(ShowImgArea.ImageBoard pb, string dir)
        {
            try
            {
                if (pb == null || pb.Image == null) return;
                Image p = pb.Image;

                float angle = 90f;
                if (dir == "R90")
                    angle = -90f;

                Bitmap tmp = RotateImage(p, angle);
                // The width is scaled by ZoomFactor, but the height uses a fixed 13/10 in integer
                // arithmetic, so a height of 1000 gives 1300 and 999 gives 1298.
                pb.SetBounds(0, 0, Convert.ToInt32((float)tmp.Width * pb.ZoomFactor),
Convert.ToInt32(tmp.Height * 13 / 10));
                // The old image is disposed before the new one is assigned; from here on the board
                // owns the bitmap from RotateImage.
                pb.Image.Dispose();
                pb.Image = tmp;
                pb.Invalidate();

            }
            catch
            {
            }
        }

        /// <summary>
        /// 旋转图片
        /// </summary>
        /// <param name="b">原始图片</param>
        /// <param name="angle">旋转角度</param>
        /// <returns>旋转好的图片</returns>
        private Bitmap RotateImage(Image b, float angle)
        {
            // In C# the remainder keeps the sign, so -90 stays -90.
            angle = angle % 360;
            //弧度转换
            double radian = angle * Math.PI / 180.0;
            double cos = Math.Cos(radian);
            double sin = Math.Sin(radian);
            //原图的宽和高
            int w = b.Width;
            int h = b.Height;
            // W and H form the rotated bounding box. For w=800, h=600 turned by ±90, cos is about
            // 0 and sin is ±1, which gives W=600 and H=800.
            int W = (int)(Math.Max(Math.Abs(w * cos - h * sin), Math.Abs(w * cos + h * sin)));
            int H = (int)(Math.Max(Math.Abs(w * sin - h * cos), Math.Abs(w * sin + h * cos)));
            //目标位图
            Bitmap bmpDest = new Bitmap(W, H);
            Graphics g = Graphics.FromImage(bmpDest);
            g.InterpolationMode = InterpolationMode.Bilinear;
            g.SmoothingMode = SmoothingMode.HighQuality;//高质量,低速度呈现平滑程度
            //计算偏移量
            Point Offset = new Point((W - w) / 2, (H - h) / 2);
            //构造图像显示区域：让图像的中心与窗口的中心点一致
            Rectangle rect = new Rectangle(Offset.X, Offset.Y, w, h);
            // With W=600, H=800, w=800, h=600, the offset is (-100, 100), so rect is (-100, 100,
            // 800, 600) and its center (300, 400) is also the center of the destination. Rotating
            // about that point fits the image exactly into the new canvas.
            Point center = new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            g.TranslateTransform(center.X, center.Y);
            // GDI+ rotates clockwise for positive degrees, so 360 - angle turns a negative angle
            // clockwise and a positive one counter-clockwise.
            g.RotateTransform(360 - angle);
            //恢复图像在水平和垂直方向的平移
            g.TranslateTransform(-center.X, -center.Y);
            g.DrawImage(b, rect);
            //重置绘图的所有变换
            g.ResetTransform();
            g.Save();
            // The Graphics is released, but the returned bitmap belongs to the caller.
            g.Dispose();
            return bmpDest;
        }

        /// <summary>
        /// Raised only by the customer-service button, which starts hidden until IsShowCallCSButton
        /// is set; with no subscribers a click does nothing.
        /// </summary>
        public event EventHandler OnCallCustomerService;
        private void tsbCallCS_Click(object sender, EventArgs e)
        {
            if (OnCallCustomerService != null)
                OnCallCustomerService(this, new EventArgs());
        }
    }
}
