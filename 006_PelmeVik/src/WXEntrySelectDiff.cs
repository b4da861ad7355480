/*
 * Builds and scores a task where the snippets of each group share an earlier answer and the worker
 * picks those that are not that answer, for web and WinForms screens. Generate_RootSelectItem
 * turns image keys and last answers into a Root_SelectDiff of groups, and AddMixForRootObj then
 * plants up to two check snippets in the largest group; both screen builders call them in that
 * order. The submit methods rebuild the groups without check snippets, compare the returned mark
 * count with the expected total, turn each real image's mark into a value and send it to
 * RetSelItems. Get_MyErrReportInfo renders one stored image with its recorded marks as HTML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Xml;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace PelmeVik
{
    /// <summary>
    /// Answer-type handler whose WXEntryBase overrides build the task screens, score submissions
    /// and render error reports; it declares no fields and reads WXEntryCtrlParm, GetMixSandFun,
    /// isInnerNetCall and the ExamExer settings from the base.
    /// </summary>
    public class WXEntrySelectDiff : WXEntryBase
    {
        #region 前台
        /// <summary>
        /// Builds the web form: one header row per visible group followed by rows of snippet cells,
        /// rowItemMaxCol cells wide. The snippets, planted ones included, come from
        /// Generate_RootSelectItem and then AddMixForRootObj, and the planted counts leave through
        /// FxMixNum and ZxMixNum; SubmitSolution needs those same counts back to check the number
        /// of marks. WebJs_FunSubmitCheck_Code is always empty, so no client-side submit check is
        /// produced.
        /// </summary>
        public override Table GenerateTableGUI(int pid, string[] imgNIndexList, string bodywidth, string[] imgLastAnswerList,int POLI_ID,int STEP_ID, out string WebJs_FunSubmitCheck_Code, out int FxMixNum, out int ZxMixNum)
        {
            int frameNum;
            Root_SelectDiff root = Generate_RootSelectItem(pid, imgNIndexList, out frameNum, bodywidth, imgLastAnswerList,POLI_ID,STEP_ID);
            // Must run after Generate_RootSelectItem: it picks its target from the groups already
            // built and inserts into that group's list in place.
            root = AddMixForRootObj(root, pid, bodywidth, out FxMixNum, out ZxMixNum);

            WebJs_FunSubmitCheck_Code = "";

            Table tab = new System.Web.UI.WebControls.Table();
            tab.BorderWidth = Unit.Pixel(1);
            tab.BorderColor = System.Drawing.Color.FromArgb(0xff, 0x99, 0x00, 0x33);
            tab.CellPadding = 1;
            tab.CellSpacing = 1;
            tab.GridLines = GridLines.Both;
            tab.Width = Unit.Parse("100%");
            tab.Rows.Clear();
            // One column count for the whole table: header cells span it, and the last image row
            // of each group is padded out to it.
            int rowItemMaxCol = root.Fun_CpuColumnCount(bodywidth);
            for (int iGroup = 0; iGroup < root.cutGroupModelList.Count; iGroup++)
            {
                Root_SelectDiff.CutGroupModel group = root.cutGroupModelList[iGroup];
                // Hidden groups get no rows, so their snippets never reach the form;
                // SubmitSolution leaves them out of its expected mark total as well.
                if (group.IsHideGroup == false)
                {

                    // Rows are gathered per group and added in one AddRange, header first, so each
                    // group's block stays together and in order.
                    List<TableRow> ListTower = new List<TableRow>();
                    {
                        TableRow row = new TableRow();
                        {
                            TableCell newCell = new TableCell();
                            {
                                newCell.ColumnSpan = rowItemMaxCol;
                                newCell.Height = Unit.Pixel(40);
                                {
                                    System.Web.UI.WebControls.Label explain = new System.Web.UI.WebControls.Label();
                                    {
                                        // Numbering uses the group's position in the full list, so
                                        // a hidden group between two visible ones leaves a gap in
                                        // the numbers.
                                        explain.Text = (iGroup + 1).ToString() + ".";

                                        explain.Font.Name = "微软雅黑";
                                        explain.Font.Size = FontUnit.XLarge;
                                        explain.ForeColor = System.Drawing.Color.Red;
                                        explain.Font.Bold = true;
                                    }
                                    newCell.Controls.Add(explain);
                                }
                                {
                                    string mylastvalue = group.MyLastAnswerStr;
                                    if (mylastvalue == "")
                                    {
                                        mylastvalue = @"(空)";
                                    }
                                    System.Web.UI.WebControls.Label explain = new System.Web.UI.WebControls.Label();
                                    {
                                        // The four labels read as one sentence: "choose the items
                                        // that are not '", the last answer, then the closing text
                                        // with the click hint.
                                        explain.Text = @"请选择不是'";

                                        explain.Font.Name = "微软雅黑";
                                        explain.Font.Size = FontUnit.Larger;
                                        explain.ForeColor = System.Drawing.Color.Blue;
                                    }
                                    newCell.Controls.Add(explain);
                                }
                                {
                                    string mylastvalue = group.MyLastAnswerStr;
                                    // An empty last answer is shown as "(空)" so the quoted part of
                                    // the sentence is never blank.
                                    if (mylastvalue == "")
                                    {
                                        mylastvalue = @"(空)";
                                    }
                                    System.Web.UI.WebControls.Label explain = new System.Web.UI.WebControls.Label();
                                    {
                                        explain.Text = mylastvalue;

                                        explain.Font.Name = "微软雅黑";
                                        explain.Font.Size = FontUnit.XXLarge;
                                        explain.ForeColor = System.Drawing.Color.Red;
                                    }
                                    newCell.Controls.Add(explain);
                                }
                                {
                                    
                                    System.Web.UI.WebControls.Label explain = new System.Web.UI.WebControls.Label();
                                    {
                                        // Tells the worker that repeated clicks cycle a snippet
                                        // through selected, unclear and not selected; the mark
                                        // words SubmitSolution handles are 选中, 不明 and 空.
                                        explain.Text = @"'项(多次点选切换""选中|不明|不选中"")";

                                        explain.Font.Name = "微软雅黑";
                                        explain.Font.Size = FontUnit.Larger;
                                        explain.ForeColor = System.Drawing.Color.Blue;
                                    }
                                    newCell.Controls.Add(explain);
                                }
                            }
                            row.Cells.Add(newCell);
                        }
                        ListTower.Add(row);
                    }


                    // new_row is created only when the first snippet arrives, so a group must hold
                    // at least one snippet before the padding step reads new_row; groups from
                    // Generate_RootSelectItem get a snippet as soon as they are created.
                    TableRow new_row = null;
                    for (int iOne = 0; iOne < group.cutOneList.Count; iOne++)
                    {
                        Literal imgHtml = new Literal();
                        // Each cell's markup comes from the snippet object, so planted check
                        // snippets go through the same loop as real ones.
                        imgHtml.Text = group.cutOneList[iOne].GetImgItemHtml();
                        TableCell newCell = new TableCell();
                        {
                            newCell.BackColor = Config.CellColor;
                            newCell.Controls.Add(imgHtml);
                        }

                        if (new_row == null)
                        {
                            new_row = new TableRow();
                        }
                        // A full row is flushed before the next cell is added. Example: with 4
                        // columns and 6 snippets, cells 1 to 4 fill the first row, the fifth
                        // flushes it, and the second row holds 2 cells.
                        if (new_row.Cells.Count >= rowItemMaxCol)
                        {
                            ListTower.Add(new_row);
                            new_row = new TableRow();
                        }
                        new_row.Cells.Add(newCell);
                    }
                    // Pads the last row to full width with blank cells; continuing the example, 4
                    // - 2 = 2 blanks. When the snippets divide evenly the last row is already full
                    // and nothing is added.
                    int index_lastC = rowItemMaxCol - new_row.Cells.Count;
                    for (int j = 0; j < index_lastC; j++)
                    {
                        TableCell newCell = new TableCell();
                        {
                            newCell.BackColor = Config.CellColor;
                        }
                        new_row.Cells.Add(newCell);
                    }
                    ListTower.Add(new_row);

                    tab.Rows.AddRange(ListTower.ToArray());
                }
            }
            return tab;
        }
        #endregion

        #region 提交
        /// <summary>
        /// Scores a web submission: tableInnerHtml is made into XML, the img elements carrying a
        /// mycurrvalue attribute are counted against the expected total, and each real image key
        /// gets the value of its mark. Any exception, from parsing, a count mismatch or a lookup,
        /// leaves its message in showSubmitInfo and returns false; otherwise RetSelItems gives the
        /// result and message. FxMixNum and ZxMixNum must equal the counts produced when the form
        /// was built.
        /// </summary>
        public override bool SubmitSolution(int pid, string bid, string[] imgNIndexList, string tableInnerHtml, string workName, string typistId,
            System.DateTime workBeginTime, System.DateTime finishTime, out string showSubmitInfo, string[] imgLastAnswerList, string bodywidth, int POLI_ID, int STEP_ID, 
            int FxMixNum, int ZxMixNum)
        {
            showSubmitInfo = "";

            try
            {
                // Trim throws on a null typist id, which the catch turns into a false result.
                typistId = typistId.Trim();
                // Elapsed seconds are rounded by the "0" format and parsed back. Example: 12.6
                // seconds formats as "13" and gives 13; a finish time before the start gives a
                // negative number.
                int JobSpeedTime = System.Convert.ToInt32((finishTime - workBeginTime).TotalSeconds.ToString("0"));
                // Year-first, 24-hour layout with no time zone.
                string JobCommitTime = finishTime.ToString("yyyy-MM-dd HH:mm:ss");

                //获取选中项的nimgseq，返回给纠错系统
                string[] RealSelect_Nindex = null;

                //获取Table GUI 的Xml数据
                int RunCount_Total = 0;
                int RunCount_Select = 0;
                // Counts snippets of hidden groups; ImgCount is lowered by this number below.
                int RunCount_ShowHide = 0;
                int isAccuracy = FxMixNum + ZxMixNum;

                #region [校验校验初次量]

                XmlNodeList xnList = null;

                string xmlData = tableInnerHtml;
                // Each replace inserts " /" after the myCurrValue attribute, closing the img tag
                // so LoadXml accepts the markup. Example: <img id="a" mycurrvalue="选中"> becomes
                // <img id="a" mycurrvalue="选中" />. The patterns are lowercased, so only the
                // lowercase attribute name matches, and the attribute must be the last one in the
                // tag. Only the values 空, 选中 and 不明 are patched; an img with any other value is
                // left unclosed.
                xmlData = xmlData.Replace(@"myCurrValue=""空""".ToLower(), @"myCurrValue=""空"" /".ToLower());
                xmlData = xmlData.Replace(@"myCurrValue=""选中""".ToLower(), @"myCurrValue=""选中"" /".ToLower());
                xmlData = xmlData.Replace(@"myCurrValue=""不明""".ToLower(), @"myCurrValue=""不明"" /".ToLower());

                XmlDocument xDoc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities named in the
                // posted markup.
                xDoc.XmlResolver = null;
                xDoc.LoadXml(xmlData);
                // XPath names are case-sensitive, which is why the lowercase attribute name is
                // used here and in the reads below.
                xnList = xDoc.SelectNodes("//img[@mycurrvalue]");

                // Rebuilds the groups from the same inputs, without planted snippets;
                // RunCount_Total receives the number of snippets placed in visible groups.
                Root_SelectDiff root = Generate_RootSelectItem(pid, imgNIndexList, out RunCount_Total, bodywidth, imgLastAnswerList,POLI_ID,STEP_ID);

                int OriRunCount_Total = 0;
                // Counts the real snippets: those of hidden groups go to RunCount_ShowHide, the
                // rest to OriRunCount_Total.
                for (int iGroup = 0; iGroup < root.cutGroupModelList.Count; iGroup++)
                {
                    for (int iOne = 0; iOne < root.cutGroupModelList[iGroup].cutOneList.Count; iOne++)
                    {
                        if (root.cutGroupModelList[iGroup].IsHideGroup == true)
                        {
                            RunCount_ShowHide = RunCount_ShowHide + 1;
                        }
                        else
                        {
                            OriRunCount_Total = OriRunCount_Total + 1;
                        }
                    }
                }

                // No nodes at all is reported apart from a wrong count.
                if (xnList == null || xnList.Count == 0)
                {
                    //勾选确认
                    throw new Exception("网站前台答案反馈数量为0");
                }
                // The form showed every visible real snippet plus the planted ones, so the counts
                // must agree. Example: 10 real snippets and one snippet of each planted kind need
                // 12 img nodes; 11 or 13 stops the submission.
                if (xnList.Count != (OriRunCount_Total + (FxMixNum+ZxMixNum)))
                {
                    //勾选确认
                    throw new Exception("网站前台答案反馈数量有误");
                }

                // Selected and unclear both count as answered; 空 and any other value do not.
                // Planted snippets are included in this count.
                for (int iRun = 0; iRun < xnList.Count; iRun++)
                {
                    string myCheck = xnList[iRun].Attributes["mycurrvalue"].Value;

                    if (myCheck == "选中")
                    {
                        RunCount_Select = RunCount_Select + 1;
                    }
                    else if (myCheck == "不明")
                    {
                        RunCount_Select = RunCount_Select + 1;
                    }
                }

                // Adds the planted snippets so AllCount covers every cell the worker saw.
                RunCount_Total = RunCount_Total + (FxMixNum + ZxMixNum);
                #endregion


                #region [校验通过后]

                // One result slot per image key, in key order; a key that no node maps to keeps an
                // empty string.
                RealSelect_Nindex = new string[imgNIndexList.Length];

                for (int i = 0; i < imgNIndexList.Length; i++)
                {
                    string eachImgIndex = imgNIndexList[i];
                    RealSelect_Nindex[i] = "";
                    // Scans every node for each key, so the work grows with keys times nodes; the
                    // break below makes the first node that maps to the key win.
                    for (int j = 0; j < xnList.Count; j++)
                    {
                        string id = xnList[j].Attributes["id"].Value;
                        string myCheck = xnList[j].Attributes["mycurrvalue"].Value;
                        // Ids ending in _0_0_0 or _0_0_1 are passed over; these tails match the
                        // nbid_nfid_nimgSeq parts AddMixForRootObj gives the reverse and positive
                        // check snippets. An id shorter than six characters makes Substring throw,
                        // ending in a false result.
                        if (id.Substring(id.Length - 6, 6) == "_0_0_0" || id.Substring(id.Length - 6, 6) == "_0_0_1")
                        {
                            continue;
                        }

                        string imgNIndexTemp = "";
                        string selectValue = "";
                        string unselectValue = "";

                        // The rebuilt root resolves a node id to its image key and to the values
                        // to record for a selected and an unselected mark.
                        root.GetSelectOrUnSelectValue(id, out selectValue, out unselectValue, out imgNIndexTemp);

                        if (eachImgIndex == imgNIndexTemp)
                        {
                            string selValue = "";
                            // 选中 records the select value, 空 the unselect value, and 不明 or any
                            // unexpected mark records "?".
                            if (myCheck == "选中")
                            {
                                selValue = selectValue;
                            }
                            else if (myCheck == "空")
                            {
                                selValue = unselectValue;
                            }
                            else if (myCheck == "不明")
                            {
                                selValue = "?";
                            }
                            else 
                            {
                                selValue = "?";
                            }

                            RealSelect_Nindex[i] = selValue;
                            break;
                        }
                    }
                }

                //==============================================
                EntryData deEntryData = null;
                // The data database's connection string is looked up through the main database;
                // the entry record for this pid and bid is then loaded and handed to RetSelItems.
                DBAccess DBWorkMate = new DBAccess(Config.ConnStr_D8MainDB);
                DBAccess DBDataInfo = new DBAccess(DBUtils.GetDataDBConnStr(DBWorkMate));
                deEntryData = new EntryData();
                PDInfoUtils.GetEntryData(DBDataInfo, deEntryData, pid, bid);

                // Counts the cells scored. Example: 10 keys, none in hidden groups, one snippet of
                // each planted kind: 10 - 0 + 1 + 1 = 12.
                int ImgCount = RealSelect_Nindex.Length - RunCount_ShowHide + FxMixNum + ZxMixNum;
                int AllCount = RunCount_Total;
                int MyFinishAnswerCount = RunCount_Select;

                string sErrorMsg = "";
                byte[] JobBuffBytes;
                string JobActInfo = "";
                // Mode 1 with an empty token is the web call; SubmitSolution_ForPC passes 2 and
                // its token. The job buffer and action text outputs are dropped here.
                bool submitResult = RetSelItems(pid, bid, RealSelect_Nindex, workName, typistId, JobSpeedTime, JobCommitTime, out sErrorMsg, ImgCount, AllCount, deEntryData, 1, "", out JobBuffBytes, out JobActInfo, FxMixNum + ZxMixNum, MyFinishAnswerCount);
                showSubmitInfo = sErrorMsg;

                return submitResult;
                #endregion
            }
            catch (Exception e)
            {
                // Every failure, the count checks included, reports only the exception message.
                showSubmitInfo = e.Message;
                return false;
            }
        }
        #endregion

        #region 纠错
        /// <summary>
        /// Builds the error-report view for one stored image: two HTML blocks, each in a standard
        /// and an IE7 form, showing the image with the icon of a recorded mark, plus a line naming
        /// the value the worker was asked not to choose. The image is rendered first to learn its
        /// size, the first triple of myErrDataInfo supplies both marks, and the value comes from
        /// batch myErrLrPiciID under the first control number in WXEntryCtrlParm. Numeric arguments
        /// that are not integers make Convert.ToInt32 throw FormatException.
        /// </summary>
        public override void Get_MyErrReportInfo(string myErrProPici, string myErrImgGID, string myErrImgSID, string myErrCutID, string myErrLrPiciID,string myErrPoiID,string myErrStepID,
            string myErrKouChu, string myErrDataInfo, string bodywidth,
            out string htmlA, out string htmlB, out string lrTxt, out string htmlA_IE7, out string htmlB_IE7)
        {
            string workModel = "2426";

            int isCut = 0;
            int isAccuracy = 0;
            int cutX = 0;
            int cutY = 0;
            int cutW = 0;
            int cutH = 0;
            int isBinV = 0;

            //原图

            ImageDBGet im = new ImageDBGet();

            int w;
            int h;
            // Renders the whole image, with isCut 0 and a zero crop box, and returns its pixel
            // width and height, which drive all the sizing below.
            im.Fun_GenerateImage_2427_2426_2428(
                System.Convert.ToInt32(myErrProPici)
                , System.Convert.ToInt32(myErrImgGID)
                , System.Convert.ToInt32(myErrImgSID)
                , System.Convert.ToInt32(myErrCutID), isCut, cutX, cutY, cutW, cutH, isBinV,
                out w, out h);



            string oImgUrl = "";
            {
                // The reqTime value changes every second, so requests made in different seconds
                // get different URLs.
                oImgUrl = "~/WXZenvoTecNew.ashx?pid=" + myErrProPici.ToString()
                                        + "&workmodel=" + workModel.ToString()
                                        + "&nbid=" + myErrImgGID.ToString()
                                        + "&nfid=" + myErrImgSID.ToString()
                                        + "&nimgSeq=" + myErrCutID.ToString()
                                        + "&isCut=" + isCut.ToString()
                                        + "&isAccuracy=" + isAccuracy.ToString()
                                        + "&cutX=" + cutX.ToString()
                                        + "&cutY=" + cutY.ToString()
                                        + "&cutW=" + cutW.ToString()
                                        + "&cutH=" + cutH.ToString()
                                        + "&isBinV=" + isBinV.ToString()
                                        + "&reqTime=" + System.DateTime.Now.ToString("HHmmss");
                // Removing "~/" leaves a path relative to the current page; it is used as a CSS
                // background url below.
                oImgUrl = oImgUrl.Replace("~/", "");
            }



            //lrtxt

            string showDataA = "";

            string selectValueA = "";
            string selectValueB = "";
            {
                // divStr splits the stored data into a flat list read in threes. Only the first
                // triple is used: its second entry becomes mark A and its third mark B, and the
                // break ends the loop after one pass. With fewer than three entries the body never
                // runs and both marks stay empty.
                List<string> listData = ItemsStrUtil.divStr(myErrDataInfo);
                for (int i = 0; i < listData.Count / 3; i++)
                {
                    string imgValueA = listData[i * 3 + 0];
                    string imgValueB = listData[i * 3 + 1];
                    string imgValueC = listData[i * 3 + 2];

                    selectValueA = imgValueB;
                    selectValueB = imgValueC;
                    break;
                }
            }


            //列举数据对应名称
            string myErrLrPiciID_nimg_seq = "";

            int systask_id = -1;
            int temp_arts_id = -1;

            // Looks up the task and template ids of this image; they start the key matched against
            // the entry data.
            SqlText.GetTEMPInfo(out systask_id,out temp_arts_id
                ,System.Convert.ToInt32(myErrProPici),System.Convert.ToInt32(myErrImgGID),System.Convert.ToInt32(myErrImgSID), System.Convert.ToInt32(myErrCutID));

            // Key layout is task_template_GID_SID_Cut, with SID and Cut padded to four digits.
            // Example: task 5, template 12, GID 3, SID 7 and cut 2 give "5_12_3_0007_0002".
            myErrLrPiciID_nimg_seq = systask_id+ "_" + temp_arts_id +"_"+ System.Convert.ToInt32(myErrImgGID)+"_"+ System.Convert.ToInt32(myErrImgSID).ToString().PadLeft(4,'0') + "_" + System.Convert.ToInt32(myErrCutID).ToString().PadLeft(4,'0');

            //录入流程+总控ID，获得数据内容

            string[] WXEntryCtrlParm_List = this.WXEntryCtrlParm.Split(',');
            string ctrlNoA = "";
            string ctrlNoB = "";
            // At least two comma-separated fields are required; fewer throws before any database
            // access.
            if (WXEntryCtrlParm_List.Length >= 2)
            {
                ctrlNoA = WXEntryCtrlParm_List[0];
                ctrlNoB = WXEntryCtrlParm_List[1];
            }
            else
            {
                throw new Exception(@"No Find 2426 WXEntryCtrlParm!");
            }
            
            DBAccess DBWorkMate = new DBAccess(Config.ConnStr_D8MainDB);
            DBAccess DBDataInfo = new DBAccess(DBUtils.GetDataDBConnStr(DBWorkMate));

            EntryData imagen = new EntryData();
            // Loads every image of batch myErrLrPiciID so this image's key can be searched for.
            PDInfoUtils.GetEntryData(DBDataInfo, imagen, System.Convert.ToInt32(myErrProPici), myErrLrPiciID);

            // Keys are gathered by position so that a match at index i can be read back with
            // getDataByT at the same index.
            int imagCount = imagen.getImgsCnt();
            string[] imgsData = new string[imagCount];
            for (int i = 0; i < imagCount; i++)
            {
                string imgnsigs = imagen.getImgNByID(i);
                imgsData[i] = imgnsigs;
            }

            // Takes the first image whose key matches and reads its value under ctrlNoA; an empty
            // value shows as "(空)". When no key matches, showDataA stays empty.
            if (ctrlNoA != "")
            {
                for (int i = 0; i < imagCount; i++)
                {
                    if (myErrLrPiciID_nimg_seq == imgsData[i])
                    {
                        string errDetailInfoA = "";
                        string ctrlNO = ctrlNoA;
                        imagen.getDataByT(i, ctrlNO, ref errDetailInfoA);
                        showDataA = errDetailInfoA;
                        if (showDataA == "")
                        {
                            showDataA = "(空)";
                        }
                        break;
                    }
                }
            }


            //
            // ---有个前提，图片是方的，宽高比尽量是 正比

            
            string cutElementID_ImgDivA= "div_A";
            string cutElementID_ImgDivB = "div_B";
            int ctrlW = 0;
            int ctrlH = 0;
            // Square images count as wide.
            bool isXBig = w >= h; //X数字大

            // Height cap for the preview: 70 px for wide or square images, 150 px for tall ones.
            int drawW = isXBig ? 70 : 150;

            // The width budget defaults to 400; a body width that is not a number is swallowed by
            // the catch and keeps the default. 36 is then subtracted.
            int winWidth = 400;
            try
            {
                if (bodywidth != "")
                {
                    winWidth = System.Convert.ToInt32(bodywidth);
                }
            }
            catch
            {
            }
            winWidth = winWidth - 36;

            // Images no wider than the budget keep their own size; wider ones shrink to the budget
            // with the aspect ratio kept.
            if (winWidth >= w)
            {
                ctrlW = w;
                ctrlH = h;
            }
            else
            {
                ctrlW = winWidth;
                ctrlH = System.Convert.ToInt32((ctrlW * 1.0 / (w * 1.0)) * (h));
            }
            // =================================
            if (drawW < ctrlH)
            {
                // The height is then capped at drawW, with the width scaled to match. Example:
                // 800x200 with body width 636 gives a budget of 600, so 600x150; the cap of 70
                // then gives 280x70.
                ctrlW = System.Convert.ToInt32((drawW * 1.0 / (ctrlH * 1.0)) * ctrlW);
                ctrlH = drawW;
            }

            int drawIE7W = 0;
            int drawIE7H = 0;

            try
            {
                // The IE7 size tries 1.9, 1.6 and 1.3 times the preview and keeps the first whose
                // width fits within body width minus 20. Continuing the example, 280 * 1.9 = 532
                // fits under 616, giving 532x133. If none fits, or bodywidth is empty or not a
                // number, both IE7 sizes stay 0.
                if (System.Convert.ToInt32(ctrlW * 1.9) <= (System.Convert.ToInt32(bodywidth) - 20))
                {
                    drawIE7W = System.Convert.ToInt32(ctrlW * 1.9);
                    drawIE7H = System.Convert.ToInt32(ctrlH * 1.9);
                }
                else if (System.Convert.ToInt32(ctrlW * 1.6) <= (System.Convert.ToInt32(bodywidth) - 20))
                {
                    drawIE7W = System.Convert.ToInt32(ctrlW * 1.6);
                    drawIE7H = System.Convert.ToInt32(ctrlH * 1.6);
                }
                else if (System.Convert.ToInt32(ctrlW * 1.3) <= (System.Convert.ToInt32(bodywidth) - 20))
                {
                    drawIE7W = System.Convert.ToInt32(ctrlW * 1.3);
                    drawIE7H = System.Convert.ToInt32(ctrlH * 1.3);
                }
            }
            catch
            {
            }


            //
            {
                string defPngResA = "";
                // Mark "B" shows the selected icon and "Y" the empty icon; any other mark leaves
                // src empty. Mark B below also has an icon for "?".
                if (selectValueA == "B")
                {
                    defPngResA = "picwlr/select32.png";//选中
                }
                else if (selectValueA == "Y")
                {
                    defPngResA = "picwlr/null24.png";//空
                }

                string htmlImg_useStyleDisplayShow = @" ";

                string defaultBorderSytle = @" border-style: solid; border-width: 1px; border-color: #a10000; ";

                //IE8,safari,chrome,FireFox
                {
                    // Standard form: the image is the div's background stretched to the preview
                    // size, with the icon floated at its top left.
                    string div = @"<div " +
                        "id=\"" + cutElementID_ImgDivA + "\"" +
                        " style=\"background:url(" + oImgUrl + ") 0 0 no-repeat ; " + "background-size:100% 100%;" + defaultBorderSytle + " width: " + ctrlW + "px;" + "height:" + ctrlH + @"px "" " + htmlImg_useStyleDisplayShow + @" >";
                    htmlA = div;
                    // The overlay img always carries myCurrValue 空, whatever icon it shows.
                    htmlA = htmlA + "<img " + "id=\"" + cutElementID_ImgDivA + "\"" + @" src=""" + defPngResA + @""" style=""padding-top:6px;padding-left:10px; float:left; """ + @" myCurrValue=""空"" />";
                    htmlA = htmlA + "</div>";
                }

                //IE7
                {

                    // The IE7 form adds an AlphaImageLoader filter that scales the same image, and
                    // uses the enlarged IE7 size.
                    string strFilter = @" background-size: cover; filter: progid:DXImageTransform.Microsoft.AlphaImageLoader(src='" + oImgUrl + @"',sizingMethod='scale'); ";
                    // This appends to defaultBorderSytle itself, which is why the border style is
                    // reset before mark B is drawn.
                    defaultBorderSytle = defaultBorderSytle + strFilter;

                    string div = @"<div " +
                        "id=\"" + cutElementID_ImgDivA + "\"" +
                        " style=\"background:url(" + oImgUrl + ") 0 0 no-repeat ; " + defaultBorderSytle + " width: " + drawIE7W + "px;" + "height:" + drawIE7H + @"px "" " + htmlImg_useStyleDisplayShow + @" >";
                    htmlA_IE7 = div;
                    htmlA_IE7 = htmlA_IE7 + "<img " + "id=\"" + cutElementID_ImgDivA + "\"" + @" src=""" + defPngResA + @""" style=""padding-top:6px;padding-left:10px; float:left; """ + @" myCurrValue=""空"" />";
                    htmlA_IE7 = htmlA_IE7 + "</div>";
                }


                //
                string defPngResB = "";
                if (selectValueB == "B")
                {
                    defPngResB = "picwlr/select32.png";
                }
                else if (selectValueB == "Y")
                {
                    defPngResB = "picwlr/null24.png";
                }
                else if (selectValueB == "?")
                {
                    defPngResB = "picwlr/unknown32.png";
                }

                // Without this reset, mark B's standard block would also carry the IE7 filter
                // appended above.
                defaultBorderSytle = @" border-style: solid; border-width: 1px; border-color: #a10000; ";


                //
                {
                    string div = @"<div " +
                        "id=\"" + cutElementID_ImgDivB + "\"" +
                        " style=\"background:url(" + oImgUrl + ") 0 0 no-repeat ; " + "background-size:100% 100%;" + defaultBorderSytle + " width: " + ctrlW + "px;" + "height:" + ctrlH + @"px "" " + htmlImg_useStyleDisplayShow + @" >";
                    htmlB = div;
                    htmlB = htmlB + "<img " + "id=\"" + cutElementID_ImgDivB + "\"" + @" src=""" + defPngResB + @""" style=""padding-top:6px;padding-left:10px; float:left; """ + @" myCurrValue=""空"" />";
                    htmlB = htmlB + "</div>";
                }


                //IE7
                {

                    string strFilter = @" background-size: cover; filter: progid:DXImageTransform.Microsoft.AlphaImageLoader(src='" + oImgUrl + @"',sizingMethod='scale'); ";
                    defaultBorderSytle = defaultBorderSytle + strFilter;

                    string div = @"<div " +
                        "id=\"" + cutElementID_ImgDivB + "\"" +
                        " style=\"background:url(" + oImgUrl + ") 0 0 no-repeat ; " + defaultBorderSytle + " width: " + drawIE7W + "px;" + "height:" + drawIE7H + @"px "" " + htmlImg_useStyleDisplayShow + @" >";
                    htmlB_IE7 = div;
                    htmlB_IE7 = htmlB_IE7 + "<img " + "id=\"" + cutElementID_ImgDivB + "\"" + @" src=""" + defPngResB + @""" style=""padding-top:6px;padding-left:10px; float:left; """ + @" myCurrValue=""空"" />";
                    htmlB_IE7 = htmlB_IE7 + "</div>";
                }

            }

            
            // Same sentence shape as the task header, with the stored value where the group's last
            // answer would be.
            lrTxt = "请选择不是'" + showDataA + "'项.";
            
        }
        #endregion

        #region  --求解数据
        /// <summary>
        /// Turns the image keys into groups: Find_CutGroupModel is asked for the group of each
        /// key's last answer, and a new group is started when it returns none. Each key must hold
        /// five underscore-separated integers, and imgLastAnswerList needs an entry for every key.
        /// frameNum returns the number of snippets placed in visible groups. The first key also
        /// sets the root's control number and image size through InitParm.
        /// </summary>
        private Root_SelectDiff Generate_RootSelectItem(int pid, string[] imgNIndexList, out int frameNum, string bodywidth, string[] imgLastAnswerList,int POLI_ID, int STEP_ID)
        {
            frameNum = 0;
            Root_SelectDiff root = new Root_SelectDiff();
            for (int i = 0; i < imgNIndexList.Length; i++)
            {
                string xx = imgNIndexList[i];
                // Key fields in order: template id, control number, nbid, nfid and image index.
                // Example: "12_3_100_7_2" gives 12, 3, 100, 7 and 2. A part that is not an integer
                // throws FormatException, and fewer than five parts throw
                // IndexOutOfRangeException.
                string[] xx_ay = xx.Split('_');
                int xx_tempid = System.Convert.ToInt32(xx_ay[0]);
                int xx_ctrl = System.Convert.ToInt32(xx_ay[1]);
                int xx_nbid = System.Convert.ToInt32(xx_ay[2]);
                int xx_nfid = System.Convert.ToInt32(xx_ay[3]);
                int xx_imgidx = System.Convert.ToInt32(xx_ay[4]);


                #region

                {
                    // Runs for the first key before its grouping, so the root gets its settings
                    // even when that key's answer is ignored.
                    if (i == 0)
                    {
                        string ctrlNo = "";
                        int imgW = -1;
                        int imgH = -1;
                        // Inner-network calls render the image locally for its size and take the
                        // second control field; other calls ask the exam web service for the size
                        // and take the first field.
                        if (this.isInnerNetCall == true)
                        {
                            string[] WXEntryCtrlParm_List = this.WXEntryCtrlParm.Split(',');

                            if (WXEntryCtrlParm_List.Length >= 2)
                            {
                                ctrlNo = WXEntryCtrlParm_List[1];
                            }
                            else
                            {
                                throw new Exception(@"No Find 2426 WXEntryCtrlParm!");
                            }                   

                            ImageDBGet im = new ImageDBGet();
                            im.Fun_GenerateImage_2427_2426_2428(pid, xx_nbid, xx_nfid, xx_imgidx, 0, 0, 0, 0, 0, 0,
                                out imgW, out imgH);
                        }
                        else
                        {
                            WxWebServiceHX_ExamExer ws = new WxWebServiceHX_ExamExer();
                            int[] resultWH = ws.GetModeImgSize(this.ExamExer_WebService, this.ExamExer_Token, pid, xx_nbid, xx_nfid, xx_imgidx, 0, 0, 0, 0, 0, 0);
                            imgW = resultWH[0];
                            imgH = resultWH[1];
                            //===================
                            string[] WXEntryCtrlParm_List = this.WXEntryCtrlParm.Split(',');
                            ctrlNo = WXEntryCtrlParm_List[0];
                            string ctrlNoB = WXEntryCtrlParm_List[1];
                        }
                        // Called once, with the first key's image size, before any snippet copies
                        // root.ctrlW and root.ctrlH.
                        root.InitParm(ctrlNo, imgW, imgH);
                    }
                }
                #endregion

                #region

                //循环N分类

                {
                    Root_SelectDiff.CutGroupModel cutGroup = root.Find_CutGroupModel(imgLastAnswerList[i]);

                    if (cutGroup == null)
                    {
                        cutGroup = new Root_SelectDiff.CutGroupModel();
                        cutGroup.MyLastAnswerStr = imgLastAnswerList[i];
                        cutGroup.IsHideGroup = false;


                       
                        // An answer equal to the root's ignore value is never added: the new group
                        // is dropped and the key skipped, so it gets no snippet and adds nothing
                        // to frameNum. The next key with the same answer repeats this check.
                        if (cutGroup.MyLastAnswerStr == root.IgnoreAnswerChar)
                        {
                            //如果配置为忽略项
                            cutGroup.IsHideGroup = true;
                            continue;

                        }
                        else
                        {
                            // A new group gets an empty list and joins the root's list, so groups
                            // keep first-seen order.
                            cutGroup.cutOneList = new List<Root_SelectDiff.CutGroupModel.CutOne>();
                            root.cutGroupModelList.Add(cutGroup);
                        }
                    }

                    // Only snippets of visible groups count toward frameNum, which the submit
                    // methods use as RunCount_Total.
                    if (cutGroup.IsHideGroup == false)
                    {
                        frameNum = frameNum + 1;
                    }

                    string workmodel = "2426";

                    int isCut = 0;
                    int isAccuracy = 0;
                    int cutX = 0;
                    int cutY = 0;
                    int cutW = 0;
                    int cutH = 0;
                    int isBinV = 0;
                    {

                        Root_SelectDiff.CutGroupModel.CutOne cutOne = new Root_SelectDiff.CutGroupModel.CutOne();

                        // IsMix 0 marks a real image; IsNoMixImgIndex keeps its position in
                        // imgNIndexList.
                        cutOne.imgNIndex = xx;
                        cutOne.IsMix = 0;
                        cutOne.IsNoMixImgIndex = i;
                        // tempID and ctrlNO pass the key's template and control numbers on to the
                        // image handler.
                        cutOne.imgUrl = "~/WXZenvoTecNew.ashx?pid=" + pid.ToString()
                                            + "&workmodel=" + workmodel.ToString()
                                            + "&nbid=" + xx_nbid.ToString()
                                            + "&nfid=" + xx_nfid.ToString()
                                            + "&nimgSeq=" + xx_imgidx.ToString()
                                            + "&tempID=" + xx_tempid.ToString()
                                            + "&ctrlNO=" + xx_ctrl.ToString()
                                            + "&isCut=" + isCut.ToString()
                                            + "&isAccuracy=" + isAccuracy.ToString()
                                            + "&cutX=" + cutX.ToString()
                                            + "&cutY=" + cutY.ToString()
                                            + "&cutW=" + cutW.ToString()
                                            + "&cutH=" + cutH.ToString()
                                            + "&isBinV=" + isBinV.ToString()
                                            + "&reqTime=" + System.DateTime.Now.ToString("HHmmss");
                        // Every snippet takes the display size held by the root, not its own image
                        // size.
                        cutOne.imgW = root.ctrlW;
                        cutOne.imgH = root.ctrlH;
                        cutOne.bodywidth = bodywidth;

                        cutGroup.cutOneList.Add(cutOne);
                    }
                }
                #endregion
            }
            return root;
        }

        /// <summary>
        /// Plants check snippets into one group: the visible group with the most snippets is
        /// chosen, then GetMixSandFun is asked for a reverse image, with the mode from the third
        /// control field, and a positive image, with the mode from the fourth. Each non-null result
        /// adds one snippet at a random position and sets FxMixNum or ZxMixNum to 1. The root is
        /// changed in place and returned. GetMixSandFun must be set, and when a group exists
        /// WXEntryCtrlParm needs at least four fields.
        /// </summary>
        private Root_SelectDiff AddMixForRootObj(Root_SelectDiff root, int pid, string bodywidth,
            out int FxMixNum,
            out int ZxMixNum)
        {
            FxMixNum = 0;
            ZxMixNum = 0;

            // Checked first, so a missing callback throws even when there is no group to plant
            // into.
            if (this.GetMixSandFun == null)
            {
                throw new Exception(@"WXEntryBase.GetMixSandFun is Null!");
            }
            Root_SelectDiff.CutGroupModel cutGroupWillMix = null; //选择面积最大的添加
            // The largest group wins; on equal sizes the coin flip below decides. Example: groups
            // of 3, 5 and 5 snippets give the second or third, each half the time.
            for (int iGroup = 0; iGroup < root.cutGroupModelList.Count; iGroup++)
            {
                Root_SelectDiff.CutGroupModel cutGroup = root.cutGroupModelList[iGroup];
                if (cutGroup.IsHideGroup == false)
                {
                    if (cutGroupWillMix == null)
                    {
                        cutGroupWillMix = root.cutGroupModelList[iGroup];
                    }
                    else if (cutGroup.cutOneList.Count > cutGroupWillMix.cutOneList.Count)
                    {
                        cutGroupWillMix = cutGroup;
                    }
                    else if (cutGroup.cutOneList.Count == cutGroupWillMix.cutOneList.Count)
                    {
                        System.Random rd = new System.Random();
                        // Next(1, 3) returns 1 or 2, so on a tie in size the later group replaces
                        // the one held so far half the time.
                        int rdIndex = rd.Next(1, 3);

                        if (rdIndex == 1)
                        {
                            cutGroupWillMix = cutGroup;
                        }
                        else
                        {
                        }
                    }
                }
            }

            //1个分组里面
            //添加项-[反选]
            bool checkMixFX = false;
            // With no visible group nothing is planted and both counts stay 0.
            if (cutGroupWillMix != null)
            {
                if (this.WXEntryCtrlParm == null || this.WXEntryCtrlParm.Trim() == "")
                {
                    throw new Exception(@"T-WXEntryCtrlParm is Null");
                }
                string[] WXEntryCtrlParm_List = this.WXEntryCtrlParm.Split(',');

                if (WXEntryCtrlParm_List.Length < 3)
                {
                    throw new Exception(@"T-WXEntryCtrlParm is Length<3");
                }
                // The third control field is the mode for the reverse request; a value that is not
                // an integer throws FormatException.
                int ZXMod = System.Convert.ToInt32(WXEntryCtrlParm_List[2]);
                // The bytes are only tested for null here; GenerateTableGUI_ForPC fetches them
                // again with the same arguments to display them.
                byte[] resultImg = this.GetMixSandFun(2426, cutGroupWillMix.cutOneList[0].TempID, cutGroupWillMix.cutOneList[0].CtrlNO, cutGroupWillMix.MyLastAnswerStr, ZXMod, false);
                if (resultImg != null)
                {
                    checkMixFX = true;
                }
                else
                {
                    //不处理
                }
            }


            //1个分组里面
            //添加项-[正选]
            bool checkMixZX = false;
            if (cutGroupWillMix != null)
            {
                if (this.WXEntryCtrlParm == null || this.WXEntryCtrlParm.Trim() == "")
                {
                    throw new Exception(@"T-WXEntryCtrlParm is Null");
                }
                string[] WXEntryCtrlParm_List = this.WXEntryCtrlParm.Split(',');

                if (WXEntryCtrlParm_List.Length < 4)
                {
                    throw new Exception(@"T-WXEntryCtrlParm is Length<4");
                }
                // The fourth control field is the mode for the positive request, made with true as
                // the last argument.
                int ZXSel = System.Convert.ToInt32(WXEntryCtrlParm_List[3]);
                byte[] resultImg = this.GetMixSandFun(2426, cutGroupWillMix.cutOneList[0].TempID, cutGroupWillMix.cutOneList[0].CtrlNO, cutGroupWillMix.MyLastAnswerStr, ZXSel, true);
                if (resultImg != null)
                {
                    checkMixZX = true;
                }
                else
                {
                    //不处理
                }
            }



            //自增正反项

            if (cutGroupWillMix != null && cutGroupWillMix.cutOneList.Count > 0)
            {
                if (checkMixFX)
                {
                    Root_SelectDiff.CutGroupModel cutGroup = cutGroupWillMix;

                    int temp_arts_id = cutGroup.cutOneList[0].TempID;
                    int ctrl_No = cutGroup.cutOneList[0].CtrlNO;
                    int nbid = 0;
                    int nfid = 0;
                    int nimgSeq = 0;
                    // The reverse snippet's key has zero nbid, nfid and sequence, giving
                    // template_control_0_0_0; the positive one ends in _0_0_1. SubmitSolution
                    // skips node ids with these tails.
                    string xx = temp_arts_id + "_" + ctrl_No + "_" + nbid + "_" + nfid + "_" + nimgSeq;

                    {
                        string workmodel = "2426";

                        int isCut = 0;
                        int isAccuracy = 0;
                        int cutX = 0;
                        int cutY = 0;
                        int cutW = 0;
                        int cutH = 0;
                        int isBinV = 0;
                        Root_SelectDiff.CutGroupModel.CutOne cutOne = new Root_SelectDiff.CutGroupModel.CutOne();

                        cutOne.imgNIndex = xx;
                        // IsMix 1 marks the reverse check snippet; it has no position in
                        // imgNIndexList.
                        cutOne.IsMix = 1;
                        cutOne.IsNoMixImgIndex = null;
                        cutOne.imgUrl = "~/WXZenvoTecNew.ashx?pid=" + pid.ToString()
                                            + "&workmodel=" + workmodel.ToString()
                                            + "&nbid=" + nbid.ToString()
                                            + "&nfid=" + nfid.ToString()
                                            + "&nimgSeq=" + nimgSeq.ToString()
                                            + "&tempID=" + temp_arts_id.ToString()
                                            + "&ctrlNO=" + ctrl_No.ToString()
                                            + "&isCut=" + isCut.ToString()
                                            + "&isAccuracy=" + isAccuracy.ToString()
                                            + "&cutX=" + cutX.ToString()
                                            + "&cutY=" + cutY.ToString()
                                            + "&cutW=" + cutW.ToString()
                                            + "&cutH=" + cutH.ToString()
                                            + "&isBinV=" + isBinV.ToString()
                                            + "&reqTime=" + System.DateTime.Now.ToString("HHmmss");

                        cutOne.imgW = root.ctrlW;
                        cutOne.imgH = root.ctrlH;
                        cutOne.bodywidth = bodywidth;

                        System.Random rd = new System.Random();
                        // Next's upper bound is exclusive, so the index runs from 0 to Count - 2
                        // and the snippet never lands last. Example: with 4 snippets the index is
                        // 0, 1 or 2; with 1 snippet Next(0, 0) returns 0 and it goes first.
                        int rdIndex = rd.Next(0, cutGroup.cutOneList.Count - 1);
                        cutGroup.cutOneList.Insert(rdIndex, cutOne);
                        // Raised at most once, so each count is 0 or 1.
                        FxMixNum = FxMixNum + 1;
                    }
                }

                if (checkMixZX)
                {
                    Root_SelectDiff.CutGroupModel cutGroup = cutGroupWillMix;

                    int temp_arts_id = cutGroup.cutOneList[0].TempID;
                    int ctrl_No = cutGroup.cutOneList[0].CtrlNO;
                    int nbid = 0;
                    int nfid = 0;
                    int nimgSeq = 1;
                    string xx = temp_arts_id + "_" + ctrl_No + "_" + nbid + "_" + nfid + "_" + nimgSeq;

                    {
                        string workmodel = "2426";

                        int isCut = 0;
                        int isAccuracy = 0;
                        int cutX = 0;
                        int cutY = 0;
                        int cutW = 0;
                        int cutH = 0;
                        int isBinV = 0;
                        Root_SelectDiff.CutGroupModel.CutOne cutOne = new Root_SelectDiff.CutGroupModel.CutOne();

                        cutOne.imgNIndex = xx;
                        // IsMix 2 marks the positive check snippet.
                        cutOne.IsMix = 2;
                        cutOne.IsNoMixImgIndex = null;
                        cutOne.imgUrl = "~/WXZenvoTecNew.ashx?pid=" + pid.ToString()
                                            + "&workmodel=" + workmodel.ToString()
                                            + "&nbid=" + nbid.ToString()
                                            + "&nfid=" + nfid.ToString()
                                            + "&nimgSeq=" + nimgSeq.ToString()
                                            + "&tempID=" + temp_arts_id.ToString()
                                            + "&ctrlNO=" + ctrl_No.ToString()
                                            + "&isCut=" + isCut.ToString()
                                            + "&isAccuracy=" + isAccuracy.ToString()
                                            + "&cutX=" + cutX.ToString()
                                            + "&cutY=" + cutY.ToString()
                                            + "&cutW=" + cutW.ToString()
                                            + "&cutH=" + cutH.ToString()
                                            + "&isBinV=" + isBinV.ToString()
                                            + "&reqTime=" + System.DateTime.Now.ToString("HHmmss");

                        cutOne.imgW = root.ctrlW;
                        cutOne.imgH = root.ctrlH;
                        cutOne.bodywidth = bodywidth;

                        System.Random rd = new System.Random();
                        // Drawn after the reverse snippet is inserted, so the range covers the
                        // longer list.
                        int rdIndex = rd.Next(0, cutGroup.cutOneList.Count - 1);
                        cutGroup.cutOneList.Insert(rdIndex, cutOne);
                        ZxMixNum = ZxMixNum + 1;
                    }
                }
            }

            return root;
        }
        #endregion

        #region Winform/HTML5/PC遵从

        #region Winform/HTML5/PC 交互
        /// <summary>
        /// WinForms form of GenerateTableGUI: the same root and planted snippets, laid out as a
        /// one-column TableLayoutPanel with a title row and a snippet row per visible group.
        /// imgBytesInfo must run parallel to imgNIndexList, since real snippets take their picture
        /// from the matching index. PC_ActionCheckFunList gets one check per planted snippet and a
        /// final check; every check throws, and the outcome is carried by the message prefix
        /// [true], [false][StopSubmit] or [ask]. No shortcut key handler is given.
        /// </summary>
        public override TableLayoutPanel GenerateTableGUI_ForPC(int pid, string[] imgNIndexList, string bodywidth, string[] imgLastAnswerList,int POLI_ID,int STEP_ID, out List<Action<TableLayoutPanel>> PC_ActionCheckFunList, List<byte[]> imgBytesInfo, out int FxMixNum, out int ZxMixNum, out Action<KeyEventArgs> DEF_ShortcutKey)
        {
            DEF_ShortcutKey = null;
            int frameNum;
            Root_SelectDiff root = Generate_RootSelectItem(pid, imgNIndexList, out frameNum, bodywidth, imgLastAnswerList,POLI_ID,STEP_ID);
            root = AddMixForRootObj(root, pid, bodywidth, out FxMixNum, out ZxMixNum);

            //==========================
            //接口锁
            PC_ActionCheckFunList = new List<Action<TableLayoutPanel>>();


            //==========================

            TableLayoutPanel tableLayoutPanel_Canvas = new TableLayoutPanel();
            {
                tableLayoutPanel_Canvas.Name = "tableLayoutPanel_Canvas";
                tableLayoutPanel_Canvas.Padding = new System.Windows.Forms.Padding(0);
                tableLayoutPanel_Canvas.Margin = new System.Windows.Forms.Padding(0);
                tableLayoutPanel_Canvas.Location = new System.Drawing.Point(0, 0);
                tableLayoutPanel_Canvas.Dock = DockStyle.Top;
                tableLayoutPanel_Canvas.AutoSize = true;
                tableLayoutPanel_Canvas.TabIndex = 0;
                tableLayoutPanel_Canvas.ColumnCount = 1;
                {
                    tableLayoutPanel_Canvas.ColumnStyles.Add(new ColumnStyle());
                }
                // Two rows per group plus one filler row that takes the remaining space. Example:
                // 3 groups give 7 rows; rows 0 to 5 size to content and row 6 gets 100%. Rows of
                // hidden groups stay empty.
                tableLayoutPanel_Canvas.RowCount = root.cutGroupModelList.Count * 2 + 1;
                for (int iGroup = 0; iGroup < (tableLayoutPanel_Canvas.RowCount - 1); iGroup++)
                {
                    tableLayoutPanel_Canvas.RowStyles.Add(new RowStyle());
                }
                tableLayoutPanel_Canvas.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
                
                // Every item control is collected here as it is created.
                List<Root_SelectDiff.CutGroupModel.CutOne.UC_WinFormSelectOne> root_AllCheckBoxInTable = new List<Root_SelectDiff.CutGroupModel.CutOne.UC_WinFormSelectOne>();                {
                    // The Tag carries the list of every item control; the final check and
                    // SubmitSolution_ForPC read it back from there, so it must not be replaced.
                    tableLayoutPanel_Canvas.Tag = root_AllCheckBoxInTable;
                }

                for (int iGroup = 0; iGroup < root.cutGroupModelList.Count; iGroup++)
                {
                    Root_SelectDiff.CutGroupModel group = root.cutGroupModelList[iGroup];
                    if (group.IsHideGroup == false)
                    {

                        System.Windows.Forms.Panel myPanelTitle = new System.Windows.Forms.Panel();
                        {
                            myPanelTitle.Padding = new System.Windows.Forms.Padding(0);
                            myPanelTitle.Margin = new System.Windows.Forms.Padding(0);
                            myPanelTitle.Location = new System.Drawing.Point(0, 0);
                            myPanelTitle.Dock = DockStyle.Fill;
                            myPanelTitle.BackColor = Config.TitleColor;
                            {
                                // The four labels flow in one line, and the title panel is sized
                                // from the tallest of them.
                                FlowLayoutPanel innerFlowDiv = new FlowLayoutPanel();
                                {
                                    
                                    innerFlowDiv.Padding = new System.Windows.Forms.Padding(0);
                                    innerFlowDiv.Margin = new System.Windows.Forms.Padding(0);
                                    innerFlowDiv.Location = new System.Drawing.Point(3, 3);
                                    innerFlowDiv.AutoSize = true;
                                    myPanelTitle.Controls.Add(innerFlowDiv);

                                    int myH = 0;

                                    {
                                        string mylastvalue = group.MyLastAnswerStr;
                                        if (mylastvalue == "")
                                        {
                                            mylastvalue = @"(空)";
                                        }

                                        //
                                        {
                                            System.Drawing.Font labelFont = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular);
                                            System.Windows.Forms.Label newL0 = new System.Windows.Forms.Label();
                                            {
                                                newL0.Padding = new System.Windows.Forms.Padding(0);
                                                newL0.Margin = new System.Windows.Forms.Padding(0);
                                                newL0.Location = new System.Drawing.Point(0, 0);
                                                newL0.AutoSize = true;
                                                newL0.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
                                                newL0.Text = (iGroup + 1).ToString() + ".";
                                                newL0.Font = labelFont;
                                                newL0.ForeColor = System.Drawing.Color.Red;
                                                
                                                innerFlowDiv.Controls.Add(newL0);
                                                myH = (newL0.Height > myH) ? newL0.Height : myH;
                                            }
                                        }



                                        //
                                        {
                                            System.Drawing.Font labelFont = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular);

                                            System.Windows.Forms.Label newL2 = new System.Windows.Forms.Label();
                                            {
                                                newL2.Padding = new System.Windows.Forms.Padding(0);
                                                newL2.Margin = new System.Windows.Forms.Padding(0);
                                                newL2.Location = new System.Drawing.Point(0, 0);
                                                newL2.AutoSize = true;
                                                newL2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
                                                newL2.Text = @"请选择不是'";
                                                newL2.Font = labelFont;
                                                newL2.ForeColor = System.Drawing.Color.Blue;
                                                
                                                innerFlowDiv.Controls.Add(newL2);
                                                myH = (newL2.Height > myH) ? newL2.Height : myH;
                                            }
                                        }


                                        //
                                        {
                                            System.Drawing.Font labelFont = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular);
                                            System.Windows.Forms.Label newL1 = new System.Windows.Forms.Label();
                                            {
                                                newL1.Padding = new System.Windows.Forms.Padding(0);
                                                newL1.Margin = new System.Windows.Forms.Padding(0);
                                                newL1.Location = new System.Drawing.Point(0, 0);
                                                newL1.AutoSize = true;
                                                newL1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
                                                newL1.Text = mylastvalue;
                                                newL1.Font = labelFont;
                                                newL1.ForeColor = System.Drawing.Color.Red;

                                                innerFlowDiv.Controls.Add(newL1);
                                                myH = (newL1.Height > myH) ? newL1.Height : myH;
                                            }
                                        }

                                        //
                                        {
                                            System.Drawing.Font labelFont = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular);
                                            System.Windows.Forms.Label newL4 = new System.Windows.Forms.Label();
                                            {
                                                newL4.Padding = new System.Windows.Forms.Padding(0);
                                                newL4.Margin = new System.Windows.Forms.Padding(0);
                                                newL4.Location = new System.Drawing.Point(0, 0);
                                                newL4.AutoSize = true;
                                                newL4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
                                                newL4.Text = @"'项。";
                                                newL4.Font = labelFont;
                                                newL4.ForeColor = System.Drawing.Color.Blue;

                                                innerFlowDiv.Controls.Add(newL4);
                                                myH = (newL4.Height > myH) ? newL4.Height : myH;
                                            }
                                        }

                                    }

                                    // Title height is the tallest label plus 6; the flow panel
                                    // sits 3 px in from the top left.
                                    myPanelTitle.Height = myH + 6;
                                }
                            }
                        }
                        // Group i's title goes to row 2i and its snippets to row 2i + 1, matching
                        // the row count set above.
                        tableLayoutPanel_Canvas.Controls.Add(myPanelTitle, 0, iGroup * 2);

                        //
                        FlowLayoutPanel myPanelOneCenter = new FlowLayoutPanel();
                        {
                            myPanelOneCenter.Padding = new System.Windows.Forms.Padding(0);
                            myPanelOneCenter.Margin = new System.Windows.Forms.Padding(0);
                            myPanelOneCenter.Location = new System.Drawing.Point(0, 0);
                            myPanelOneCenter.AutoSize = true;

                            for (int iOne = 0; iOne < group.cutOneList.Count; iOne++)
                            {
                                Action<TableLayoutPanel> tableLayoutPanelAction8 = null;
                                Action<TableLayoutPanel> tableLayoutPanelAction9 = null;

                                {
                                    Root_SelectDiff.CutGroupModel.CutOne.UC_WinFormSelectOne newUcItem = null;
                                    newUcItem = group.cutOneList[iOne].GetImgItemWinFormUC();
                                    // Zoom fits the picture into the control while keeping its
                                    // aspect ratio.
                                    newUcItem.ucPic.BackgroundImageLayout = ImageLayout.Zoom;

                                    //
                                    if (group.cutOneList[iOne].IsMix == 0)
                                    {
                                        // A real snippet finds its key's index in imgNIndexList
                                        // and shows imgBytesInfo at that index after
                                        // ImageBaseTool.GetImg; a key not in the list leaves no
                                        // picture.
                                        for (int i = 0; i < imgNIndexList.Length; i++)
                                        {
                                            if (group.cutOneList[iOne].imgNIndex == imgNIndexList[i])
                                            {
                                                newUcItem.ucPic.BackgroundImage = System.Drawing.Image.FromStream(new System.IO.MemoryStream((ImageBaseTool.GetImg(imgBytesInfo[i]))));
                                                break;
                                            }
                                        }

                                    }


                                    else if (group.cutOneList[iOne].IsMix == 1)
                                    {                                        
                                        if (this.GetMixSandFun == null)
                                        {
                                            throw new Exception(@"T-GetMixSandFun is Null!");
                                        }
                                        // The image is fetched again here with the configured
                                        // mode used when the snippet was planted.
                                        // group.cutOneList[0] supplies TempID and CtrlNO,
                                        // which every snippet of the group shares.
                                        byte[] resultImg = this.GetMixSandFun(2426, group.cutOneList[0].TempID, group.cutOneList[0].CtrlNO, group.MyLastAnswerStr, System.Convert.ToInt32(this.WXEntryCtrlParm.Split(',')[2]), false);
                                        // AddMixForRootObj planted this snippet only after a
                                        // non-null result, so a null now means the callback's
                                        // answer changed between the calls.
                                        if (resultImg == null)
                                        {
                                            throw new Exception(@"T-mixImg is Null!");
                                        }
                                        newUcItem.ucPic.BackgroundImage = System.Drawing.Image.FromStream(new System.IO.MemoryStream((ImageBaseTool.GetImg(resultImg))));

                                        // The red frame marks planted snippets only while the
                                        // shared switch is on.
                                        if (WXEntryBase.IsShowMixRedFrame == true)
                                        {
                                            newUcItem.SetRedFrame();
                                        }

                                        // The check captures this item control, so each planted
                                        // snippet is checked on its own state.
                                        if (tableLayoutPanelAction8 == null)
                                        {
                                            tableLayoutPanelAction8 = new Action<TableLayoutPanel>((tableLayoutPanel) =>
                                            {
                                                // The reverse check passes only when MyCheck is 1;
                                                // any other state blocks submission with the
                                                // warning.
                                                bool isWrongCheck = (newUcItem.MyCheck != 1);
                                                if (isWrongCheck)
                                                {
                                                    throw new Exception("[false][StopSubmit]敬告：有挑选错误，请认真复查，8秒后才可以再次提交!");
                                                }
                                                //
                                                else
                                                {
                                                    throw new Exception("[true]");
                                                }
                                            }
                                            );
                                        }

                                        Action<TableLayoutPanel> tableLayoutPanelAction = tableLayoutPanelAction8;

                                        PC_ActionCheckFunList.Add(tableLayoutPanelAction);
                                    }

                                    else if (group.cutOneList[iOne].IsMix == 2)
                                    {
                                        if (this.GetMixSandFun == null)
                                        {
                                            throw new Exception(@"T-GetMixSandFun is Null!");
                                        }
                                        // Same as the reverse branch, with the fourth control
                                        // field as mode and true as the last argument.
                                        byte[] resultImg = this.GetMixSandFun(2426, group.cutOneList[0].TempID, group.cutOneList[0].CtrlNO, group.MyLastAnswerStr, System.Convert.ToInt32(this.WXEntryCtrlParm.Split(',')[3]), true);
                                        if (resultImg == null)
                                        {
                                            throw new Exception(@"T-mixImg is Null!");
                                        }
                                        newUcItem.ucPic.BackgroundImage = System.Drawing.Image.FromStream(new System.IO.MemoryStream((ImageBaseTool.GetImg(resultImg))));

                                        if (WXEntryBase.IsShowMixRedFrame == true)
                                        {
                                            newUcItem.SetRedFrame();
                                        }

                                        if (tableLayoutPanelAction9 == null)
                                        {
                                            tableLayoutPanelAction9 = new Action<TableLayoutPanel>((tableLayoutPanel) =>
                                            {
                                                // The positive check passes only when MyCheck is 0.
                                                bool isWrongCheck = (newUcItem.MyCheck != 0);
                                                if (isWrongCheck)
                                                {
                                                    throw new Exception("[false][StopSubmit]敬告：有挑选错误，请认真复查，8秒后才可以再次提交!");
                                                }
                                                //
                                                else
                                                {
                                                    throw new Exception("[true]");
                                                }
                                            }
                                            );
                                        }

                                        Action<TableLayoutPanel> tableLayoutPanelAction = tableLayoutPanelAction9;

                                        PC_ActionCheckFunList.Add(tableLayoutPanelAction);
                                    }

                                    // Controls are added in list order, and
                                    // root_AllCheckBoxInTable keeps the same order, planted
                                    // snippets included.
                                    myPanelOneCenter.Controls.Add(newUcItem.ucPic);
                                    root_AllCheckBoxInTable.Add(newUcItem);
                                }
                                
                            }
                        }

                        //
                        tableLayoutPanel_Canvas.Controls.Add(myPanelOneCenter, 0, iGroup * 2 + 1);
                    }

                }
            }

            //===================================
            Action<TableLayoutPanel> tableLayoutPanelActionLast = null;
            {
                // Final check: [true] if any item control, real or planted, has MyCheck other than
                // 0; otherwise it asks whether to submit with nothing chosen. It reads the panel
                // passed in, so it needs the panel this method returns.
                tableLayoutPanelActionLast = new Action<TableLayoutPanel>((tableLayoutPanel) =>
                {
                bool isSelectAll = false;
                // as returns null for a Tag of another type, which leaves nothing found and leads
                // to the [ask] result.
                System.Collections.Generic.List<Root_SelectDiff.CutGroupModel.CutOne.UC_WinFormSelectOne> list = tableLayoutPanel.Tag as System.Collections.Generic.List<Root_SelectDiff.CutGroupModel.CutOne.UC_WinFormSelectOne>;
                if (list != null)
                {
                    for (int iRun = 0; iRun < list.Count; iRun++)
                    {
                        if (list[iRun].MyCheck != 0)
                        {
                            isSelectAll = true;
                            break;
                        }
                    }
                }


                //
                if (isSelectAll)
                {
                    throw new Exception("[true]");
                }
                //
                else
                {
                    throw new Exception("[ask]询问：未选中任何项，是否继续提交!");
                }
            }
            );
        }

                // Added after every per-snippet check, so it is always the last entry.
                PC_ActionCheckFunList.Add(tableLayoutPanelActionLast);
            
            //===================================

            return tableLayoutPanel_Canvas;
        }



        /// <summary>
        /// WinForms form of SubmitSolution: marks come from the item controls in the panel's Tag
        /// rather than posted markup, planted snippets are skipped by IsMix rather than by id, and
        /// RetSelItems is called with mode 2, the token, the given EntryData and
        /// typistId_NoRightVer as typist. Its job buffer and action text are passed out. Any
        /// exception puts its message in showSubmitInfo and returns false.
        /// </summary>
        public override bool SubmitSolution_ForPC(int pid, string bid, string[] imgNIndexList, TableLayoutPanel tableLayoutPanel, string workName, string token, System.DateTime workBeginTime, System.DateTime finishTime, out string showSubmitInfo,
            //添加参数列表
            string[] imgLastAnswerList, string bodywidth, int POLI_ID, int STEP_ID, EntryData ed,
            out byte[] JobBuffBytes,
            out string JobActInfo,

            int FxMixNum,
            int ZxMixNum,


            //编辑模式传参
            string typistId_NoRightVer
            )
        {
            showSubmitInfo = "";
            JobBuffBytes = null;
            JobActInfo = "";

            try
            {
                // Trim throws on a null token, ending in a false result.
                token = token.Trim();
                int JobSpeedTime = System.Convert.ToInt32((finishTime - workBeginTime).TotalSeconds.ToString("0"));
                string JobCommitTime = finishTime.ToString("yyyy-MM-dd HH:mm:ss");

                //获取选中项的nimgseq，返回给纠错系统
                string[] RealSelect_Nindex = null;

                int RunCount_Total = 0;
                int RunCount_Select = 0;
                int RunCount_ShowHide = 0;
                int isAccuracy = (FxMixNum + ZxMixNum);


                // Null when the Tag is not the list set by GenerateTableGUI_ForPC; the count check
                // below turns that into an error.
                System.Collections.Generic.List<Root_SelectDiff.CutGroupModel.CutOne.UC_WinFormSelectOne> aaUcs = 
                    tableLayoutPanel.Tag as System.Collections.Generic.List<Root_SelectDiff.CutGroupModel.CutOne.UC_WinFormSelectOne>;

                // Rebuilds the groups without planted snippets, to count the expected cells and
                // map control ids back to keys.
                Root_SelectDiff root = Generate_RootSelectItem(pid, imgNIndexList, out RunCount_Total, bodywidth, imgLastAnswerList,POLI_ID,STEP_ID);

                int OriRunCount_Total = 0;
                for (int iGroup = 0; iGroup < root.cutGroupModelList.Count; iGroup++)
                {
                    for (int iOne = 0; iOne < root.cutGroupModelList[iGroup].cutOneList.Count; iOne++)
                    {
                        if (root.cutGroupModelList[iGroup].IsHideGroup == true)
                        {
                            RunCount_ShowHide = RunCount_ShowHide + 1;
                        }
                        else
                        {
                            OriRunCount_Total = OriRunCount_Total + 1;
                        }
                    }
                }

                //
                if (aaUcs == null || aaUcs.Count == 0)
                {
                    throw new Exception(@"--答案反馈数量为0");
                }
                // Same count rule as the web path: visible real snippets plus planted ones.
                if (aaUcs.Count != (OriRunCount_Total + (FxMixNum+ZxMixNum)))
                {
                    throw new Exception(@"--答案反馈数量有误");
                }

                // Selected and unclear count as answered, planted snippets included, compared
                // against the same words as the web path.
                for (int iRun = 0; iRun < aaUcs.Count; iRun++)
                {
                    string myCheck = aaUcs[iRun].GetMyCheckTxt;

                    if (myCheck == "选中")
                    {
                        RunCount_Select = RunCount_Select + 1;
                    }
                    else if (myCheck == "不明")
                    {
                        RunCount_Select = RunCount_Select + 1;
                    }
                }

                RunCount_Total = RunCount_Total + (FxMixNum + ZxMixNum);

                #region [校验通过后]

                // One slot per key; a key no control maps to keeps an empty string, as on the web
                // path.
                RealSelect_Nindex = new string[imgNIndexList.Length];

                for (int i = 0; i < imgNIndexList.Length; i++)
                {
                    string eachImgIndex = imgNIndexList[i];
                    RealSelect_Nindex[i] = "";
                    for (int j = 0; j < aaUcs.Count; j++)
                    {
                        if (aaUcs[j].IsMix != 0) //仅考虑 Mix==0 的情况,即非mix
                        {
                            continue;
                        }
                        string id = aaUcs[j].imgNodeID;
                        string myCheck = aaUcs[j].GetMyCheckTxt;

                        string imgNIndexTemp = "";
                        string selectValue = "";
                        string unselectValue = "";

                        root.GetSelectOrUnSelectValue(id, out selectValue, out unselectValue, out imgNIndexTemp);

                        if (eachImgIndex == imgNIndexTemp)
                        {
                            string selValue = "";
                            if (myCheck == "选中")
                            {
                                selValue = selectValue;
                            }
                            else if (myCheck == "空")
                            {
                                selValue = unselectValue;
                            }
                            else if (myCheck == "不明")
                            {
                                selValue = "?";
                            }
                            else
                            {
                                selValue = "?";
                            }

                            RealSelect_Nindex[i] = selValue;
                            break;
                        }
                    }
                }

                //==============================================

                int ImgCount = RealSelect_Nindex.Length - RunCount_ShowHide + FxMixNum + ZxMixNum;
                // Same totals as the web path: AllCount includes planted snippets, and
                // MyFinishAnswerCount counts 选中 and 不明 marks.
                int AllCount = RunCount_Total;
                int MyFinishAnswerCount = RunCount_Select;

                string sErrorMsg = "";
                // Mode 2 with the token is the PC call; the job buffer and action text go straight
                // to this method's outputs.
                bool submitResult = RetSelItems(pid, bid, RealSelect_Nindex, workName, typistId_NoRightVer,
                    JobSpeedTime, JobCommitTime, out sErrorMsg, ImgCount, AllCount, ed, 2, token, out JobBuffBytes, out JobActInfo, FxMixNum + ZxMixNum, MyFinishAnswerCount);
                showSubmitInfo = sErrorMsg;

                return submitResult;
                #endregion
            }
            catch (Exception e)
            {
                showSubmitInfo = e.Message;
                return false;
            }
        }
        #endregion

        #endregion

    }
}
