using System;
using System.Collections.Generic;
using System.Web;
using System.Net.Cache;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace PelmeVik
{
    public class WXEntrySelectByPic : WXEntryBase
    {
        #region 组装PC版Table

        public override System.Web.UI.WebControls.Table GenerateTableGUI(int pid, string[] imgNIndexList, string bodywidth, string[] imgLastAnswerList, int POLI_ID, int STEP_ID, out string WebJs_FunSubmitCheck_Code, out int FxMixNum, out int ZxMixNum)
        {

            // The web-facing entry points always throw, so only the "_ForPC" methods build and
            // submit this entry type.
            throw new Exception("*2428不再支持微信!");
        }
        public override bool SubmitSolution(int pid, string bid, string[] imgNIndexList, string tableInnerHtml, string workName, string typistId, DateTime workBeginTime, DateTime finishTime, out string showSubmitInfo, string[] imgLastAnswerList, string bodywidth, int POLI_ID, int STEP_ID, int FxMixNum, int ZxMixNum)
        {

            throw new Exception("*2428不再支持微信!");
        }

        public override void Get_MyErrReportInfo(string myErrProPici, string myErrImgGID, string myErrImgSID, string myErrCutID, string myErrLrPiciID, string myErrPoiID, string myErrStepID, string myErrKouChu, string myErrDataInfo, string bodywidth, out string htmlA, out string htmlB, out string lrTxt, out string htmlA_IE7, out string htmlB_IE7)
        {
            throw new Exception("*2428不再支持微信!");
        }
        #endregion





        /// <summary>
        /// Builds the image model from the index list. Images that share the same first two index
        /// fields go into one group, and the groups keep the order in which each pair first
        /// appears.
        /// </summary>
        Root_SelectByPic Generate_RootSelectItem(int pid, string[] imgNIndexList, out int frameNum, string bodywidth)
        {
            // frameNum counts every index in the list, not every group. For example, five indices
            // spread over two groups give 5.
            frameNum = 0;

            Root_SelectByPic root = new Root_SelectByPic();

            for (int i = 0; i < imgNIndexList.Length; i++)
            {
                string imgNIndex = imgNIndexList[i];//1011_1_17000027_210_1
                // Each index must have at least five underscore-separated integer fields. Fewer
                // fields throw IndexOutOfRangeException, and a non-numeric field throws
                // FormatException, so one bad entry aborts the whole build.
                string[] nIndexSplit = imgNIndex.Split('_');
                int cutGroup = Convert.ToInt32(nIndexSplit[0]);
                int nbid = Convert.ToInt32(nIndexSplit[1]);
                int nfid = Convert.ToInt32(nIndexSplit[2]);
                int seq = Convert.ToInt32(nIndexSplit[3]);
                int nimgSeq = Convert.ToInt32(nIndexSplit[4]);

                #region
                // The lookup key is the pair (cutGroup, nbid). The image size is fetched only when
                // a new pair is first seen, and every later image in that group reuses that size.
                Root_SelectByPic.CutGroupModel cutGroupModel = root.Find_CutGroupModel(cutGroup, nbid);
                if (cutGroupModel == null)
                {
                    cutGroupModel = new Root_SelectByPic.CutGroupModel();
                    cutGroupModel.tempID = cutGroup;
                    cutGroupModel.ctrlNO = nbid;
                    int oldW, oldH;
                    // The -1 values stay only if a call below leaves them untouched. The
                    // inner-network path always assigns them through out parameters.
                    oldW = -1;
                    oldH = -1;
                    if (this.isInnerNetCall)
                    {

                        ImageDBGet imageDBGet = new ImageDBGet();
                        imageDBGet.Fun_GenerateImage_2427_2426_2428(pid, nfid, seq, nimgSeq
                            , 0, 0, 0, 0, 0, 0
                            , out oldW, out oldH);
                    }
                    else
                    {
                        
                        WxWebServiceHX_ExamExer ws = new WxWebServiceHX_ExamExer();
                        int[] ret = ws.GetModeImgSize(this.ExamExer_WebService, this.ExamExer_Token, pid
                            , nfid, seq, nimgSeq
                            , 0, 0, 0, 0, 0, 0);
                        // The remote result is read as width at [0] and height at [1]. A result
                        // with fewer than two elements throws.
                        oldW = ret[0];
                        oldH = ret[1];
                    }
                    cutGroupModel.ctrlW = oldW;
                    cutGroupModel.ctrlH = oldH;
                    
                    cutGroupModel.cutOneList = new List<Root_SelectByPic.CutGroupModel.CutOne>();
                    root.cutGroupModelList.Add(cutGroupModel);
                }
                #endregion

                frameNum++;

                string workmodel = "2428";//判卷工作模式2426,2427,2428
                int isCut = 0;
                int isAccuracy = 0;
                int cutX = 0;
                int cutY = 0;
                int cutW = 0;
                int cutH = 0;
                int isBinV = 0;

                cutW = cutGroupModel.ctrlW;
                cutH = cutGroupModel.ctrlH;

                Root_SelectByPic.CutGroupModel.CutOne cutOne = new Root_SelectByPic.CutGroupModel.CutOne();
                cutOne.imgNIndex = imgNIndex;
                cutOne.IsMix = 0;
                // This records the image's position in the input list, which is separate from its
                // position inside its group.
                cutOne.IsNoMixImgIndex = i;
                // The URL carries the group's width and height as the cut size, with no cut
                // offsets.
                cutOne.imgUrl = "~/WXZenvoTecNew.ashx?pid=" + pid.ToString()
                    + "&workmodel=" + workmodel.ToString()
                    + "&nbid=" + nfid.ToString()
                    + "&nfid=" + seq.ToString()
                    + "&nimgSeq=" + nimgSeq.ToString()
                    + "&tempID=" + cutGroup.ToString()
                    + "&ctrlNO=" + nbid.ToString()
                    + "&isCut=" + isCut.ToString()
                    + "&isAccuracy=" + isAccuracy.ToString()
                    + "&cutX=" + cutX.ToString()
                    + "&cutY=" + cutY.ToString()
                    + "&cutW=" + cutW.ToString()
                    + "&cutH=" + cutH.ToString()
                    + "&isBinV=" + isBinV.ToString()
                    + "&reqTime=" + DateTime.Now.ToString("HHmmss");

                cutOne.imgW = cutW;
                cutOne.imgH = cutH;
                cutOne.bodywidth = bodywidth;
                cutGroupModel.cutOneList.Add(cutOne);
            }
            return root;
        }

        /// <summary>
        /// This returns the root unchanged and sets both counts to zero. As a result, step_id in
        /// SubmitSolution_ForPC is 0 and adds nothing to the count checks.
        /// </summary>
        Root_SelectByPic AddMixForRootObj(Root_SelectByPic root, int pid, string bodywidth, out int FxMixNum, out int ZxMixNum)
        {
            FxMixNum = 0;
            ZxMixNum = 0;

            return root;

        }


        /// <summary>
        /// Builds the marking panel. Each group gets a header row, holding the answer image and the
        /// four mark buttons, followed by a row of its images. The method also returns the
        /// completeness check and the number-key handler.
        /// </summary>
        public override TableLayoutPanel GenerateTableGUI_ForPC(int pid, string[] imgNIndexList, string bodywidth, string[] imgLastAnswerList, int POLI_ID, int STEP_ID, out List<Action<TableLayoutPanel>> PC_ActionCheckFunList, List<byte[]> imgBytesInfo, out int FxMixNum, out int ZxMixNum,out Action<KeyEventArgs> DEF_ShortcutKey)
        {
            DEF_ShortcutKey = null;
            int frameNum;
            Root_SelectByPic root = Generate_RootSelectItem(pid, imgNIndexList, out frameNum, bodywidth);





            #region 自由拼图的代码
            root = AddMixForRootObj(root, pid, bodywidth, out FxMixNum, out ZxMixNum);
            #endregion




            PC_ActionCheckFunList = new List<Action<TableLayoutPanel>>();

            TableLayoutPanel tableLayoutPanel = new TableLayoutPanel();
            tableLayoutPanel.Name = "tableLayoutPanel_Canvas";
            tableLayoutPanel.Padding = new Padding(0);
            tableLayoutPanel.Margin = new Padding(0);
            tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel.Dock = DockStyle.Top;
            tableLayoutPanel.AutoSize = true;
            tableLayoutPanel.TabIndex = 0;


            tableLayoutPanel.ColumnCount = 1;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());

            // Each group needs two rows, plus one last row that takes the remaining space. For
            // example, 3 groups give 7 rows, and rows 0, 2 and 4 are headers.
            tableLayoutPanel.RowCount = root.cutGroupModelList.Count * 2 + 1;
            for (int i = 0; i < tableLayoutPanel.RowCount - 1; i++)
            {
                tableLayoutPanel.RowStyles.Add(new RowStyle());
            }
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

            List<Root_SelectByPic.CutGroupModel.CutOne.UC_WinFormSelectOne> ucRetlist = new List<Root_SelectByPic.CutGroupModel.CutOne.UC_WinFormSelectOne>();
            // The check function and SubmitSolution_ForPC both read the mark controls back from
            // Tag. Tag must therefore stay this list, in group-then-image order.
            tableLayoutPanel.Tag = ucRetlist;
            for (int i = 0; i < root.cutGroupModelList.Count; i++)
            {
                Root_SelectByPic.CutGroupModel cutGroupModel = root.cutGroupModelList[i];
                #region
                Panel panel0 = new Panel();
                panel0.Padding = new Padding(0);
                panel0.Margin = new Padding(0);
                panel0.Location = new System.Drawing.Point(0, 0);
                panel0.Dock = DockStyle.Fill;
                panel0.BackColor = Config.TitleColor;
                #region 提示
                FlowLayoutPanel fp_View = new FlowLayoutPanel();
                fp_View.Padding = new Padding(0);
                fp_View.Margin = new Padding(0);
                fp_View.Location = new System.Drawing.Point(3, 3);
                fp_View.AutoSize = true;
                panel0.Controls.Add(fp_View);
                // The 1x1 size is only a placeholder. If the answer image is not produced, the
                // method throws below.
                Image imgAns = null;
                Size imgAnsSize = new System.Drawing.Size(1, 1);
                try
                {
                    // An empty answer string, a parse failure and a null result all end in the
                    // same exception below, because the catch swallows the parse error.
                    if (!string.IsNullOrEmpty(this.AnswerImage_2428))
                    {
                        imgAns = AnswerPicFormatChange.ChangeStringToImage(this.AnswerImage_2428);
                        // The image is enlarged only when both sides are under 150. For example,
                        // 100x80 becomes 150x120, while 200x80 stays 200x80.
                        if (imgAns.Width < 150 && imgAns.Height < 150)
                        {
                            imgAnsSize = new Size(Convert.ToInt32(imgAns.Width * 1.5), Convert.ToInt32(imgAns.Height * 1.5));
                        }
                        else
                        {
                            imgAnsSize = new Size(Convert.ToInt32(imgAns.Width * 1), Convert.ToInt32(imgAns.Height * 1));
                        }
                    }
                }
                catch
                {

                }
                if (imgAns == null)
                {
                    throw new Exception("解析答案图片失败!");
                }
                int titleH = 0;
                {
                    Font font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular);
                    Label label1 = new Label();
                    label1.Padding = new Padding(0);
                    label1.Margin = new Padding(0);
                    label1.Location = new System.Drawing.Point(0, 0);
                    label1.Text = ((i + 1) + ".");
                    label1.Font = font;
                    label1.ForeColor = System.Drawing.Color.Red;
                    label1.AutoSize = false;
                    // Every header item takes the answer image's height, so the number, the
                    // labels, the picture and the button panel line up in one row.
                    label1.Height = imgAnsSize.Height;
                    label1.Width = (30);
                    label1.TextAlign = ContentAlignment.MiddleLeft;
                    fp_View.Controls.Add(label1);
                    // titleH tracks the tallest header item and later sets the header panel's
                    // height.
                    titleH = (label1.Height > titleH ? label1.Height : titleH);
                }
                {
                    Font font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular);
                    Label label1 = new Label();
                    label1.Padding = new Padding(0);
                    label1.Margin = new Padding(0);
                    label1.Location = new System.Drawing.Point(0, 0);
                    label1.Text = ("判卷子。");
                    label1.Font = font;
                    label1.ForeColor = System.Drawing.Color.Blue;
                    label1.AutoSize = false;
                    label1.Height = imgAnsSize.Height;
                    label1.Width = (90);
                    label1.TextAlign = ContentAlignment.MiddleLeft;
                    fp_View.Controls.Add(label1);
                    titleH = (label1.Height > titleH ? label1.Height : titleH);
                }
                {
                    Font font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular);
                    Label label1 = new Label();
                    label1.Padding = new Padding(0);
                    label1.Margin = new Padding(0);
                    label1.Location = new System.Drawing.Point(0, 0);
                    label1.Text = ("正确答案:");
                    label1.Font = font;
                    label1.ForeColor = System.Drawing.Color.Blue;
                    label1.AutoSize = false;
                    label1.Height = imgAnsSize.Height;
                    label1.Width = (110);
                    label1.TextAlign = ContentAlignment.MiddleRight;
                    fp_View.Controls.Add(label1);
                    titleH = (label1.Height > titleH ? label1.Height : titleH);
                }
                {
                    PictureBox pictureBox = new PictureBox();
                    pictureBox.Padding = new Padding(0);
                    pictureBox.Margin = new Padding(0);
                    pictureBox.Location = new System.Drawing.Point(0, 0);
                    pictureBox.BorderStyle = BorderStyle.FixedSingle;
                    pictureBox.Image = imgAns;
                    pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                    pictureBox.Size = imgAnsSize;
                    fp_View.Controls.Add(pictureBox);
                    titleH = (pictureBox.Height > titleH ? pictureBox.Height : titleH);
                }
                {
                    Font font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular);

                    #region 添加一个顶部标题栏
                    Font fsx = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular);
                    Font fsx_b = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold);
                    Panel pnMarkType = new Panel();
                    pnMarkType.Padding = new Padding(0);
                    pnMarkType.Margin = new Padding(0);
                    pnMarkType.Location = new System.Drawing.Point(0, 0);
                    pnMarkType.Name = "pnMarkType2428";
                    // Tag holds the selected mark code as a string. The initial "0" is replaced by
                    // "24281" once all four buttons exist.
                    pnMarkType.Tag = "0";
                    pnMarkType.Font = fsx;
                    pnMarkType.ForeColor = System.Drawing.Color.Blue;
                    pnMarkType.AutoSize = false;
                    pnMarkType.Height = imgAnsSize.Height;
                    pnMarkType.Width = 600;
                    fp_View.Controls.Add(pnMarkType);
                    titleH = (pnMarkType.Height > titleH ? pnMarkType.Height : titleH);

                    #region
                    FlowLayoutPanel fpsx = new FlowLayoutPanel();
                    fpsx.Padding = new Padding(0);
                    fpsx.Margin = new Padding(0);
                    fpsx.Location = new System.Drawing.Point(0, 0);
                    fpsx.Font = fsx;
                    fpsx.ForeColor = System.Drawing.Color.Blue;
                    fpsx.AutoSize = false;
                    fpsx.Height = 33;
                    fpsx.Width = 500;
                    // This centres the 33-pixel button strip vertically in the header. For a
                    // 120-pixel header, y = (120-33)/2 = 43.
                    fpsx.Location = new System.Drawing.Point(10, (pnMarkType.Height-fpsx.Height)/2);
                    pnMarkType.Controls.Add(fpsx);
                    Label label1 = new Label();
                    label1.Padding = new Padding(3);
                    label1.Margin = new Padding(0);
                    label1.Location = new System.Drawing.Point(0, 0);
                    label1.Text = ("鼠标模式:");
                    label1.Font = font;
                    label1.ForeColor = System.Drawing.Color.Blue;
                    label1.AutoSize = true;
                    label1.TextAlign = ContentAlignment.BottomCenter;
                    fpsx.Controls.Add(label1);
                    // The four buttons are declared first because every click closure restyles all
                    // four. The closures must not run before the fourth block assigns bt_24284,
                    // since any of them is still null until then.
                    Button bt_24281 = null;
                    Button bt_24282 = null;
                    Button bt_24283 = null;
                    Button bt_24284 = null;
                    MethodInvoker fun_btn_1_Click = null;
                    MethodInvoker fun_btn_2_Click = null;
                    MethodInvoker fun_btn_3_Click = null;
                    MethodInvoker fun_btn_4_Click = null;
                    {
                        Button bt_MT = new System.Windows.Forms.Button();
                        bt_MT.Padding = new System.Windows.Forms.Padding(3);
                        bt_MT.Margin = new System.Windows.Forms.Padding(0);
                        bt_MT.Location = new System.Drawing.Point(0, 0);
                        bt_MT.Cursor = System.Windows.Forms.Cursors.Hand;
                        bt_MT.TabStop = false;
                        bt_MT.Text = ("①对√");
                        bt_MT.Font = fsx;
                        bt_MT.ForeColor = System.Drawing.Color.Blue;
                        bt_MT.BackColor = System.Drawing.Color.White;
                        bt_MT.AutoSize = true;
                        fpsx.Controls.Add(bt_MT);
                        MethodInvoker fun_btn_MT_Click = new MethodInvoker(delegate ()
                        {
                            // All four buttons are reset to the plain style, and then only the
                            // chosen one is made bold and red. Its code is written to Tag so
                            // exactly one mode is active.
                            pnMarkType.Tag = ("");
                            bt_24281.Font = bt_24282.Font = bt_24283.Font = bt_24284.Font = fsx;
                            bt_24281.ForeColor = bt_24282.ForeColor = bt_24283.ForeColor = bt_24284.ForeColor = System.Drawing.Color.Blue;
                            pnMarkType.Tag = ("24281");
                            bt_MT.Font = fsx_b;
                            bt_MT.ForeColor = System.Drawing.Color.Red;
                            return;
                        });
                        bt_MT.Click += new EventHandler(delegate (object sender, EventArgs e)
                        {
                            fun_btn_MT_Click();
                            return;
                        });
                        bt_24281 = bt_MT;
                        fun_btn_1_Click = fun_btn_MT_Click;
                    }
                    {
                        Button bt_MT = new System.Windows.Forms.Button();
                        bt_MT.Padding = new System.Windows.Forms.Padding(3);
                        bt_MT.Margin = new System.Windows.Forms.Padding(0);
                        bt_MT.Location = new System.Drawing.Point(0, 0);
                        bt_MT.Cursor = System.Windows.Forms.Cursors.Hand;
                        bt_MT.TabStop = false;
                        bt_MT.Text = ("②错×");
                        bt_MT.Font = fsx;
                        bt_MT.ForeColor = System.Drawing.Color.Blue;
                        bt_MT.AutoSize = true;
                        bt_MT.BackColor = System.Drawing.Color.White;
                        fpsx.Controls.Add(bt_MT);
                        MethodInvoker fun_btn_MT_Click = new MethodInvoker(delegate ()
                        {
                            pnMarkType.Tag = ("");
                            bt_24281.Font = bt_24282.Font = bt_24283.Font = bt_24284.Font = fsx;
                            bt_24281.ForeColor = bt_24282.ForeColor = bt_24283.ForeColor = bt_24284.ForeColor = System.Drawing.Color.Blue;
                            pnMarkType.Tag = ("24282");
                            bt_MT.Font = fsx_b;
                            bt_MT.ForeColor = System.Drawing.Color.Red;
                            return;
                        });
                        bt_MT.Click += new EventHandler(delegate (object sender, EventArgs e)
                        {
                            fun_btn_MT_Click();
                            return;
                        });
                        bt_24282 = bt_MT;
                        fun_btn_2_Click = fun_btn_MT_Click;
                    }
                    {
                        Button bt_MT = new System.Windows.Forms.Button();
                        bt_MT.Padding = new System.Windows.Forms.Padding(3);
                        bt_MT.Margin = new System.Windows.Forms.Padding(0);
                        bt_MT.Location = new System.Drawing.Point(0, 0);
                        bt_MT.Cursor = System.Windows.Forms.Cursors.Hand;
                        bt_MT.TabStop = false;
                        bt_MT.Text = ("③未答题");
                        bt_MT.Font = fsx;
                        bt_MT.ForeColor = System.Drawing.Color.Blue;
                        bt_MT.AutoSize = true;
                        bt_MT.BackColor = System.Drawing.Color.White;
                        fpsx.Controls.Add(bt_MT);
                        MethodInvoker fun_btn_MT_Click = new MethodInvoker(delegate ()
                        {
                            pnMarkType.Tag = ("");
                            bt_24281.Font = bt_24282.Font = bt_24283.Font = bt_24284.Font = fsx;
                            bt_24281.ForeColor = bt_24282.ForeColor = bt_24283.ForeColor = bt_24284.ForeColor = System.Drawing.Color.Blue;
                            pnMarkType.Tag = ("24283");
                            bt_MT.Font = fsx_b;
                            bt_MT.ForeColor = System.Drawing.Color.Red;
                            return;
                        });
                        bt_MT.Click += new EventHandler(delegate (object sender, EventArgs e)
                        {
                            fun_btn_MT_Click();
                            return;
                        });
                        bt_24283 = bt_MT;
                        fun_btn_3_Click = fun_btn_MT_Click;
                    }
                    {
                        Button bt_MT = new System.Windows.Forms.Button();
                        bt_MT.Padding = new System.Windows.Forms.Padding(3);
                        bt_MT.Margin = new System.Windows.Forms.Padding(0);
                        bt_MT.Location = new System.Drawing.Point(0, 0);
                        bt_MT.Cursor = System.Windows.Forms.Cursors.Hand;
                        bt_MT.TabStop = false;
                        bt_MT.Text = ("④无法识别");
                        bt_MT.Font = fsx;
                        bt_MT.ForeColor = System.Drawing.Color.Blue;
                        bt_MT.AutoSize = true;
                        bt_MT.BackColor = System.Drawing.Color.White;
                        fpsx.Controls.Add(bt_MT);
                        MethodInvoker fun_btn_MT_Click = new MethodInvoker(delegate ()
                        {
                            pnMarkType.Tag = ("");
                            bt_24281.Font = bt_24282.Font = bt_24283.Font = bt_24284.Font = fsx;
                            bt_24281.ForeColor = bt_24282.ForeColor = bt_24283.ForeColor = bt_24284.ForeColor = System.Drawing.Color.Blue;
                            pnMarkType.Tag = ("24284");
                            bt_MT.Font = fsx_b;
                            bt_MT.ForeColor = System.Drawing.Color.Red;
                            return;
                        });
                        bt_MT.Click += new EventHandler(delegate (object sender, EventArgs e)
                        {
                            fun_btn_MT_Click();
                            return;
                        });
                        bt_24284 = bt_MT;
                        fun_btn_4_Click = fun_btn_MT_Click;

                        // This selects the right-mark mode by default, so a new header starts with
                        // "24281" rather than "0".
                        pnMarkType.Tag = ("");
                        bt_24281.Font = bt_24282.Font = bt_24283.Font = bt_24284.Font = fsx;
                        bt_24281.ForeColor = bt_24282.ForeColor = bt_24283.ForeColor = bt_24284.ForeColor = System.Drawing.Color.Blue;
                        pnMarkType.Tag = ("24281");
                        bt_24281.Font = fsx_b;
                        bt_24281.ForeColor = System.Drawing.Color.Red;

                        // Each group adds its handler, so the returned handler drives every
                        // group's buttons. Only the top-row digit keys D1 to D4 are matched, not
                        // the number pad keys.
                        DEF_ShortcutKey += new Action<KeyEventArgs>(delegate (KeyEventArgs e)
                        {
                            if (e.KeyCode == Keys.D1 && fun_btn_1_Click != null)
                            {
                                fun_btn_1_Click();
                                return;
                            }
                            if (e.KeyCode == Keys.D2 && fun_btn_2_Click != null)
                            {
                                fun_btn_2_Click();
                                return;
                            }
                            if (e.KeyCode == Keys.D3 && fun_btn_3_Click != null)
                            {
                                fun_btn_3_Click();
                                return;
                            }
                            if (e.KeyCode == Keys.D4 && fun_btn_4_Click != null)
                            {
                                fun_btn_4_Click();
                                return;
                            }
                        });
                    }
                    #endregion

                    #endregion


                }
                #endregion
                // This adds 3 pixels above and below the tallest header item.
                panel0.Height = titleH + 3+3;
                tableLayoutPanel.Controls.Add(panel0, 0, i * 2);
                #endregion
                #region
                FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel();
                flowLayoutPanel.Padding = new Padding(0);
                flowLayoutPanel.Margin = new Padding(0);
                flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
                flowLayoutPanel.AutoSize = true;
                for (int j = 0; j < cutGroupModel.cutOneList.Count; j++)
                {
                    Root_SelectByPic.CutGroupModel.CutOne.UC_WinFormSelectOne uc_WinFormSelectOne = null;
                    uc_WinFormSelectOne = cutGroupModel.cutOneList[j].GetImgItemWinFormUC();
                    uc_WinFormSelectOne.ucPic.BackgroundImageLayout = ImageLayout.Zoom;
                    // Only non-mix images get a picture here. The byte list must be in the same
                    // order as imgNIndexList, because the bytes at the matching index are used.
                    if (cutGroupModel.cutOneList[j].IsMix == 0)
                    {
                        // When an index appears more than once, every such image takes the bytes
                        // of its first occurrence.
                        for (int k = 0; k < imgNIndexList.Length; k++)
                        {
                            if (cutGroupModel.cutOneList[j].imgNIndex == imgNIndexList[k])
                            {
                                uc_WinFormSelectOne.ucPic.BackgroundImage = Image.FromStream(new System.IO.MemoryStream(ImageBaseTool.GetImg(imgBytesInfo[k])));
                                break;
                            }
                        }
                    }
                    flowLayoutPanel.Controls.Add(uc_WinFormSelectOne.ucPic);
                    ucRetlist.Add(uc_WinFormSelectOne);
                }
                tableLayoutPanel.Controls.Add(flowLayoutPanel, 0, i * 2 + 1);
                #endregion
            }

            // The check always throws, and the message carries the result. A message starting
            // "[true]" means every control has a mark, and "[false]" means some MyCheck is 0. A
            // missing or empty list counts as complete.
            Action<TableLayoutPanel> fun1 = new Action<TableLayoutPanel>((TableLayoutPanel checkPanel) =>
            {
                bool b = false;
                List<Root_SelectByPic.CutGroupModel.CutOne.UC_WinFormSelectOne> retlist = checkPanel.Tag as List<Root_SelectByPic.CutGroupModel.CutOne.UC_WinFormSelectOne>;
                if (retlist != null)
                {
                    for (int i = 0; i < retlist.Count; i++)
                    {
                        if (retlist[i].MyCheck == 0)
                        {
                            b = true;
                            break;
                        }
                    }
                }
                if (b == false)
                {
                    throw new Exception("[true]");
                }
                else
                {
                    throw new Exception("[false]发现未标记项，请全部标记后再提交!");
                }
            });
            PC_ActionCheckFunList.Add(fun1);

            return tableLayoutPanel;
        }
        /// <summary>
        /// Converts the marks into one string per input image and passes them to RetSelItems. Any
        /// exception becomes showSubmitInfo, and the method returns false.
        /// </summary>
        public override bool SubmitSolution_ForPC(int pid, string bid, string[] imgNIndexList, TableLayoutPanel tableLayoutPanel, string workName, string token, DateTime workBeginTime, DateTime finishTime, out string showSubmitInfo, string[] imgLastAnswerList, string bodywidth, int POLI_ID, int STEP_ID, EntryData ed, out byte[] JobBuffBytes, out string JobActInfo, int FxMixNum, int ZxMixNum, string typistId_NoRightVer)
        {
            showSubmitInfo = "";
            JobBuffBytes = null;
            JobActInfo = "";
            try
            {
                #region
                token = token.Trim();
                // Elapsed time is rounded to whole seconds by the "0" format. For example, 12.6 s
                // gives 13.
                int spendTime = Convert.ToInt32((finishTime - workBeginTime).TotalSeconds.ToString("0"));
                string sDate = finishTime.ToString("yyyy-MM-dd HH:mm:ss");
                #endregion

                #region
                string[] array = null;
                int ObjCnt = 0;
                int branch_prob_id = 0;
                // step_id is the sum of the mix counts, which is 0 as long as AddMixForRootObj
                // returns zero for both.
                int step_id = FxMixNum + ZxMixNum;
                List<Root_SelectByPic.CutGroupModel.CutOne.UC_WinFormSelectOne> retlist = tableLayoutPanel.Tag as List<Root_SelectByPic.CutGroupModel.CutOne.UC_WinFormSelectOne>;
                // The model is rebuilt from the same list so that node IDs can be mapped back to
                // indices. This repeats the size lookups, and branch_prob_id receives the image
                // count.
                Root_SelectByPic root = Generate_RootSelectItem(pid, imgNIndexList, out branch_prob_id, bodywidth);
                #endregion

                #region
                int oldOther0Mix0 = 0;
                for (int i = 0; i < root.cutGroupModelList.Count; i++)
                {
                    for (int j = 0; j < root.cutGroupModelList[i].cutOneList.Count; j++)
                    {
                        oldOther0Mix0++;
                    }
                }
                if (retlist == null || retlist.Count == 0)
                {
                    throw new Exception("--答案反馈数量为0");
                }
                // The number of controls must equal the number of images plus the mix count. For
                // example, 6 images with no mix need exactly 6 controls.
                if (retlist.Count != oldOther0Mix0 + step_id)
                {
                    throw new Exception("--答案反馈数量有误");
                }
                for (int i = 0; i < retlist.Count; i++)
                {
                    string checkTxt = retlist[i].GetMyCheckTxt;
                    ObjCnt++;
                }
                #endregion
                branch_prob_id += step_id;
                array = new string[imgNIndexList.Length];
                // array keeps the order of imgNIndexList. An index with no matching non-mix
                // control stays null.
                for (int m = 0; m < imgNIndexList.Length; m++)
                {
                    string nIndex = imgNIndexList[m];
                    for (int i = 0; i < retlist.Count; i++)
                    {
                        if (retlist[i].IsMix == 0)
                        {
                            string imgNodeID = retlist[i].imgNodeID;
                            string MyCheckTxt = retlist[i].GetMyCheckTxt;
                            string selectNIndex = "";
                            root.GetSelectOrUnSelectValue(imgNodeID, out selectNIndex);
                            if (nIndex == selectNIndex)
                            {
                                string retStr = "";
                                // Mark codes are translated as follows: right gives "1", wrong
                                // gives "2", unanswered gives an empty string, and unreadable or
                                // any other value gives "?".
                                if (MyCheckTxt == "24281")
                                {
                                    retStr = "1";
                                }
                                else if (MyCheckTxt == "24282")
                                {
                                    retStr = "2";
                                }
                                else if (MyCheckTxt == "24283")
                                {
                                    retStr = "";
                                }
                                else if (MyCheckTxt == "24284")
                                {
                                    retStr = "?";
                                }
                                else
                                {
                                    retStr = "?";
                                }
                                array[m] = retStr;
                                break;
                            }
                        }
                    }
                }
                #region
                // This passes the image count plus the mix count. With no mix images, it equals
                // the length of the input list.
                int ObjCnt_0 = array.Length + step_id;
                int branch_prob_id_0 = branch_prob_id;
                int and_bit = ObjCnt;
                string showSubmitInfoErr = "";
                bool b_RetSelItems_2425a = RetSelItems(pid, bid, array, workName, typistId_NoRightVer, spendTime, sDate, out showSubmitInfoErr 
                    , ObjCnt_0, branch_prob_id_0
                    ,ed
                    , 2, token, out JobBuffBytes, out JobActInfo, step_id, and_bit
                    );
                showSubmitInfo = showSubmitInfoErr;
                #endregion
                return b_RetSelItems_2425a;
            }
            catch (Exception ex)
            {
                showSubmitInfo = ex.Message;
                return false;
            }

        }

    }
}
