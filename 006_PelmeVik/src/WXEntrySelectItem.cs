/*
 * Implements an entry mode tagged "2419": the worker marks each cropped region of a page image as
 * selected, unclear or empty. Generate_RootSelectItem turns each "book_folder_pid_page_seq" index
 * into region definitions, read from SqlText or the exam web service depending on isInnerNetCall.
 * It groups them into a Root_SelectItem by the first two index fields, and also builds a
 * JavaScript submit check and WinForm check actions. The web path renders the model with
 * GenerateTableGUI, and SubmitSolution parses the posted table HTML back into one answer string
 * per image for RetSelItems. The WinForm path does the same through GenerateTableGUI_ForPC, in
 * tile or full-picture mode, and SubmitSolution_ForPC, with the controls kept in the layout's Tag.
 * Both submit methods rebuild the model from the same index list, so the number of posted controls
 * must equal the number of regions generated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Web.UI;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace PelmeVik
{
    /// <summary>
    /// 多选验证练习
    /// </summary>
    public class WXEntrySelectItem : WXEntryBase
    {
        /// <summary>
        /// WEB端 生成提交校验
        /// </summary>
        /// <param name="pid">pid</param>
        /// <param name="imgNIndexList">输入格式:1_1_1_1_0, 1_1_1_1_1,代表:2个图片</param>
        /// <returns></returns>
        public override Table GenerateTableGUI(int pid, string[] imgNIndexList, string bodywidth, string[] imgLastAnswerList, int POLI_ID, int STEP_ID, out string WebJs_FunSubmitCheck_Code, out int FxMixNum, out int ZxMixNum)
        {
            // Neither counter is filled in this mode; both are zeroed only to satisfy the out
            // parameters of the override.
            FxMixNum = 0;
            ZxMixNum = 0;
            int frameNum = 0;
            string webJs = "";
            List<Action<TableLayoutPanel>> WinForm_ActionCheckFunList = null;
            // Only the grouped model and the JavaScript check text are used here; the region count
            // and the WinForm check list produced by the same call are ignored on the web path.
            Root_SelectItem root = Generate_RootSelectItem(pid, imgNIndexList, out frameNum, bodywidth, out webJs, out WinForm_ActionCheckFunList);
            WebJs_FunSubmitCheck_Code = webJs;

            //添加IMG容器
            Table table = new Table();
            table.BorderWidth = Unit.Pixel(1);
            table.BorderColor = System.Drawing.Color.FromArgb(255, 153, 0, 51);
            table.CellPadding = 1;
            table.CellSpacing = 1;
            table.GridLines = GridLines.Both;
            table.Width = Unit.Parse("100%");
            table.Rows.Clear();
            // The column count computed from bodywidth fixes how many image cells go in each row
            // and how wide the title cell spans.
            int tableCols = root.Fun_CpuColumnCount(bodywidth);
            // Each group yields a title row followed by its image rows, and groups are numbered 1,
            // 2, 3 in the order Generate_RootSelectItem created them.
            for (int i = 0; i < root.cutGroupModelList.Count; i++)
            {
                Root_SelectItem.CutGroupModel o = root.cutGroupModelList[i];
                List<TableRow> _TableRowList = new List<TableRow>();

                //添加题号标题
                TableRow titleTableRow = new TableRow();
                TableCell titleTableCell = new TableCell();
                // Spanning all tableCols columns keeps the title across the whole grid instead of
                // occupying one image cell.
                titleTableCell.ColumnSpan = tableCols;    //合并列数
                titleTableCell.Height = System.Web.UI.WebControls.Unit.Pixel(40);    //高度
                System.Web.UI.WebControls.Label tlb = new System.Web.UI.WebControls.Label();
                tlb.Text = (i + 1).ToString() + ".";
                tlb.Font.Name = "微软雅黑";
                tlb.Font.Size = FontUnit.Larger;
                tlb.ForeColor = System.Drawing.Color.Red;
                tlb.Font.Bold = true;
                titleTableCell.Controls.Add(tlb);

                System.Web.UI.WebControls.Label tlb2 = new System.Web.UI.WebControls.Label();
                // The instruction tells the worker that repeated clicks cycle an item through the
                // states selected, unclear and empty.
                tlb2.Text = "请点选下列选中项。(多次点选切换\"选中|不明|空\")";
                tlb2.Font.Name = "微软雅黑";
                tlb2.Font.Size = FontUnit.Larger;
                tlb2.ForeColor = System.Drawing.Color.Blue;
                titleTableCell.Controls.Add(tlb2);

                titleTableRow.Cells.Add(titleTableCell);
                _TableRowList.Add(titleTableRow);
                //添加图片目录
                TableRow tableRow = null;
                for (int m = 0; m < o.cutOneList.Count; m++)
                {
                    //图片添加Literal
                    Literal aLiteral = new Literal();
                    // SubmitSolution later expects exactly one img element with a mycurrvalue
                    // attribute per region in the posted table HTML, so this per-region markup and
                    // the region count must stay in step.
                    aLiteral.Text = o.cutOneList[m].GetImgItemHtml();
                    TableCell c = new TableCell();
                    c.BackColor = Config.CellColor;
                    c.Controls.Add(aLiteral);
                    // The row is created lazily on the first image, so a group's row list begins
                    // empty.
                    if (tableRow == null)
                    {
                        tableRow = new TableRow();
                    }
                    // A full row is flushed before the next cell is added; for example, with
                    // tableCols 3 and 7 regions the rows hold 3, 3 and then 1 cell.
                    if (tableRow.Cells.Count >= tableCols)
                    {
                        _TableRowList.Add(tableRow);
                        tableRow = new TableRow();
                    }
                    tableRow.Cells.Add(c);
                }
                // The last row is padded with blank cells to the full width; in the 7-region,
                // 3-column example the final row gets 2 empty cells so the grid lines stay even.
                int supplementNum = tableCols - tableRow.Cells.Count; //不足tableCols_退换为空格
                for (int nn = 0; nn < supplementNum; nn++)
                {
                    TableCell ce = new TableCell();
                    ce.BackColor = Config.CellColor;
                    tableRow.Cells.Add(ce);
                }
                _TableRowList.Add(tableRow);
                // All rows of a group, title first, are appended to the table in one call, so
                // groups never interleave.
                table.Rows.AddRange(_TableRowList.ToArray());
            }
            return table;
        }

        /// <summary>
        /// WEB端 生成提交解决
        /// </summary>
        /// <param name="pid"></param>
        /// <param name="bid"></param>
        /// <param name="tableInnerHtml"></param>
        /// <param name="workName"></param>
        /// <param name="typistId"></param>
        /// <param name="workBeginTime"></param>
        /// <param name="finishTime"></param>
        /// <param name="showSubmitInfo"></param>
        /// <returns></returns>
        public override bool SubmitSolution(int pid, string bid, string[] imgNIndexList, string tableInnerHtml, string workName, string typistId, DateTime workBeginTime, DateTime finishTime, out string showSubmitInfo, string[] imgLastAnswerList, string bodywidth, int POLI_ID, int STEP_ID, int FxMixNum, int ZxMixNum)
        {
            // Stays empty on success unless RetSelItems sets it; on any exception the message is
            // returned here together with false.
            showSubmitInfo = "";
            //以下部分需要每个里实现
            try
            {
                // A null typistId throws here, and the catch below turns it into a false result
                // with the exception message.
                typistId = typistId.Trim();

                // The elapsed time is rounded to whole seconds by the "0" format and parsed back;
                // for example 90.6 seconds becomes 91.
                int WorkSec = Convert.ToInt32((finishTime - workBeginTime).TotalSeconds.ToString("0"));
                string TypeistSubmitTime = finishTime.ToString("yyyy-MM-dd HH:mm:ss");

                string[] Answers = null;
                int yesNum = 0;
                int cutImgCount = 0;
                // Allcount just sums the two counters passed back by the caller; the web
                // generation in this mode always hands them out as 0.
                int Allcount = FxMixNum + ZxMixNum;

                #region 获取选择框状态
                XmlNodeList xnl = null;
                String str = tableInnerHtml;
                // The lowercased patterns make a space and slash follow the mycurrvalue attribute,
                // so an img tag whose last attribute it is becomes self-closing and the HTML
                // fragment can load as XML; only lowercase attribute text matches these patterns.
                str = str.Replace("myCurrValue=\"空\"".ToLower(), "myCurrValue=\"空\" /".ToLower());
                str = str.Replace("myCurrValue=\"选中\"".ToLower(), "myCurrValue=\"选中\" /".ToLower());
                str = str.Replace("myCurrValue=\"不明\"".ToLower(), "myCurrValue=\"不明\" /".ToLower());
                XmlDocument xmld = new XmlDocument();
                // With no resolver, loading does not fetch any external DTD or entity that the
                // posted markup might reference.
                xmld.XmlResolver = null;
                // Markup that still is not well-formed XML throws here, and the catch reports the
                // parser message as the submit result.
                xmld.LoadXml(str);
                // XPath matching is case-sensitive, so only img elements whose attribute name is
                // spelled exactly "mycurrvalue" are found, the same lowercase form the
                // replacements produce.
                xnl = xmld.SelectNodes("//img[@mycurrvalue]");

                string webJs = "";
                List<Action<TableLayoutPanel>> WinForm_ActionCheckFunList = null;
                // The model is rebuilt from the same index list used to draw the page, which is
                // what lets the posted image ids be mapped back to groups and region positions.
                Root_SelectItem root = Generate_RootSelectItem(pid, imgNIndexList, out cutImgCount, bodywidth, out webJs, out WinForm_ActionCheckFunList);

                // Counts every CutOne across groups, one per region per image; two images sharing
                // a group with 4 regions each give 8.
                int parm_frameNum = 0; //参数配置中截图数量
                for (int i = 0; i < root.cutGroupModelList.Count; i++)
                {
                    for (int j = 0; j < root.cutGroupModelList[i].cutOneList.Count; j++)
                    {
                        parm_frameNum++;
                    }
                }

                // An empty or missing set of posted states is rejected before any answer is built.
                if (xnl == null || xnl.Count == 0)
                {
                    throw new Exception("网站前台答案反馈数量为0");
                }

                // A mismatch means the posted table does not correspond to the regions configured
                // for these images, so the submission is refused instead of producing misaligned
                // answers.
                if (xnl.Count != parm_frameNum)
                {
                    throw new Exception("网站前台答案反馈数量有误");
                }

                // yesNum counts regions marked selected or unclear; empty regions are not counted.
                for (int i = 0; i < xnl.Count; i++)
                {
                    string checkValue = xnl[i].Attributes["mycurrvalue"].Value;
                    if (checkValue == "选中")
                    {
                        yesNum++;
                    }
                    else if (checkValue == "不明")
                    {
                        yesNum++;
                    }
                }
                #endregion

                // One answer string per input image, kept in the same order as imgNIndexList.
                Answers = new string[imgNIndexList.Length];
                for (int j = 0; j < imgNIndexList.Length; j++)
                {
                    string imgNIndex = imgNIndexList[j];
                    string[] xy = null;
                    string[] checkValueS = null;

                    string dealTypePZ = "";
                    string InputTypePZ = "";
                    int dealAreaCountPZ = -1;
                    // Every posted image is scanned for each input image, so the work grows as
                    // images times regions.
                    for (int i = 0; i < xnl.Count; i++)
                    {
                        string imgId = xnl[i].Attributes["id"].Value;
                        string checkValue = xnl[i].Attributes["mycurrvalue"].Value;
                        string xx = "";
                        string imgNIndex_pz = "";
                        int bigSeq = -1;
                        string dealTypePz = "";
                        string InputType = "";
                        string outType = "";
                        int areaCount = -1;
                        // The lookup runs for every posted image. Only images of this imgNIndex
                        // set dealTypePZ and dealAreaCountPZ below, so they hold the output type
                        // and area count of this image's group.
                        root.GetSelectOrUnSelectValue(imgId, out dealTypePz, out InputType, out imgNIndex_pz, out bigSeq, out outType, out InputTypePZ, out areaCount);
                        // Maps the state to the text stored for the region: selected gives the
                        // dealTypePz value, empty gives the InputType value, and unclear or any
                        // other value gives "?".
                        if (checkValue == "选中")
                        {
                            xx = dealTypePz;
                        }
                        else if (checkValue == "空")
                        {
                            xx = InputType;
                        }
                        else if (checkValue == "不明")
                        {
                            xx = "?";
                        }
                        else
                        {
                            xx = "?";
                        }

                        // Only regions belonging to the current image are stored, each at its own
                        // position bigSeq inside that image's area list.
                        if (imgNIndex == imgNIndex_pz)
                        {
                            dealTypePZ = outType;
                            dealAreaCountPZ = areaCount;
                            // Both arrays are sized from the first matching region's areaCount,
                            // and every later bigSeq for the same image must fall below that size.
                            if (xy == null)
                            {
                                xy = new string[dealAreaCountPZ];
                            }
                            if (checkValueS == null)
                            {
                                checkValueS = new string[dealAreaCountPZ];
                            }
                            xy[bigSeq] = checkValue;
                            checkValueS[bigSeq] = xx;
                        }
                    }

                    // submitStr stays empty when the group's output type is neither "A" nor "B".
                    string submitStr = "";
                    // Type "A" submits every region's mapped value, in region order, combined by
                    // ItemsStrUtil.combStrs.
                    if (dealTypePZ == "A")
                    {
                        List<string> listStr = new List<string>();
                        foreach (string s in checkValueS)
                        {
                            listStr.Add(s);
                        }
                        submitStr = ItemsStrUtil.combStrs(listStr);
                    }
                    else if (dealTypePZ == "B")
                    {
                        // Type "B" keeps only regions marked selected or unclear, comma-joined in
                        // region order; states [selected, empty, unclear] with values [v0, v1,
                        // "?"] give "v0,?".
                        for (int i = 0; i < xy.Length; i++)
                        {
                            if (xy[i] == "选中")
                            {
                                if (submitStr == "")
                                {
                                    submitStr = checkValueS[i];
                                }
                                else
                                {
                                    submitStr = submitStr + "," + checkValueS[i];
                                }
                            }
                            else if (xy[i] == "不明")
                            {
                                if (submitStr == "")
                                {
                                    submitStr = checkValueS[i];
                                }
                                else
                                {
                                    submitStr = submitStr + "," + checkValueS[i];
                                }
                            }
                        }
                    }

                    // An image with no recognised output type stores an empty answer at its
                    // position.
                    Answers[j] = submitStr;
                }

                #region 答题数据处理
                EntryData ed = null;
                // The data database connection string is itself read through the main database
                // connection, so the main one must be reachable first.
                DBAccess csDBAC = new DBAccess(Config.ConnStr_D8MainDB);
                DBAccess dataDBAC = new DBAccess(DBUtils.GetDataDBConnStr(csDBAC));
                ed = new EntryData();
                // Fills ed with the stored entry data for this pid and bid before it is handed to
                // RetSelItems.
                PDInfoUtils.GetEntryData(dataDBAC, ed, pid, bid);  //获取dataDB数据
                int AnswerSegcount = Answers.Length;
                int frameNum = cutImgCount;
                int yesNumReceive = yesNum;
                string showSubmitInfoReceive = "";

                byte[] outImgBytes3 = null;
                string outActInfo3 = "";
                // Passes 1 where SubmitSolution_ForPC passes 2, with an empty token; the image
                // bytes and action text returned by RetSelItems are not used on the web path.
                bool backValue = RetSelItems(pid, bid, Answers, workName, typistId, WorkSec, TypeistSubmitTime, out showSubmitInfoReceive, AnswerSegcount, frameNum, ed, 1, "", out outImgBytes3, out outActInfo3, Allcount, yesNumReceive);
                showSubmitInfo = showSubmitInfoReceive;
                return backValue;
                #endregion
            }
            catch (Exception ex)
            {
                // Every failure, including parse errors and count mismatches, reaches the caller
                // only as this message with a false result.
                showSubmitInfo = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 错误报告:正确答案与录入答案对比
        /// </summary>
        public override void Get_MyErrReportInfo(string myErrProPici, string myErrImgGID, string myErrImgSID, string myErrCutID, string myErrLrPiciID, string myErrPoiID, string myErrStepID, string myErrKouChu, string myErrDataInfo, string bodywidth, out string htmlA, out string htmlB, out string lrTxt, out string htmlA_IE7, out string htmlB_IE7)
        {
            // All four HTML outputs start empty and gain one table row for each region whose
            // correct and entered answers differ.
            htmlA = "";
            htmlB = "";
            htmlA_IE7 = "";
            htmlB_IE7 = "";
            string picpartflag = "2419";
            int cutflag = 0;
            int biandu = 0;
            int cutX = 0;
            int cutY = 0;
            int cutW = 0;
            int cutH = 0;
            int isBinV = 0;
            int tempID = -1;
            int ctrlNO = -1;
            // The error-report fields arrive as strings and are parsed here; a non-numeric value
            // throws FormatException, which this method does not catch.
            SqlText.GetTEMPInfo(out tempID, out ctrlNO, Convert.ToInt32(myErrProPici), Convert.ToInt32(myErrImgGID), Convert.ToInt32(myErrImgSID), Convert.ToInt32(myErrCutID));
            string TmpType = "";
            string CheckType = "";
            List<string[]> dAreaDef = null;
            // The same SqlText lookup that Generate_RootSelectItem uses supplies the output type,
            // check type and region list for the template and control.
            SqlText.Get_WXEntrySelectItem_SubDArea_Parm_2419(tempID, ctrlNO, out TmpType, out CheckType, out dAreaDef);
            for (int i = 0; i < dAreaDef.Count; i++)
            {
                cutflag = 1;
                biandu = 1;
                // Each region row holds x, y, width and height, followed by the two node ids that
                // stand for the selected and unselected values.
                cutX = Convert.ToInt32(dAreaDef[i][0]);
                cutY = Convert.ToInt32(dAreaDef[i][1]);
                cutW = Convert.ToInt32(dAreaDef[i][2]);
                cutH = Convert.ToInt32(dAreaDef[i][3]);
                string imgNodeID1 = dAreaDef[i][4];
                string imgNodeID2 = dAreaDef[i][5];

                // The reqTime part changes with the clock second, so URLs built at different
                // seconds differ even for the same region.
                string imgUrl = "~/WXZenvoTecNew.ashx?pid=" + myErrProPici + "&workmodel=" + picpartflag + "&nbid=" + myErrImgGID + "&nfid=" + myErrImgSID
                    + "&nimgSeq=" + myErrCutID
                    + "&isCut=" + cutflag.ToString() + "&isAccuracy=" + biandu.ToString() + "&cutX=" + cutX.ToString() + "&cutY=" + cutY.ToString() + "&cutW=" + cutW.ToString() + "&cutH=" + cutH.ToString() + "&isBinV=" + isBinV.ToString() + "&reqTime=" + System.DateTime.Now.ToString("HHmmss");
                // Removing the "~/" prefix leaves a relative URL that can be placed straight into
                // the generated style attribute.
                imgUrl = imgUrl.Replace("~/", "");

                //A:正确答案  B:录入答案
                string answerA = "";
                string answerB = "";
                // For type "A" the error data divides into triples of 1-based region number,
                // correct answer and entered answer; items ["2","x","y"] give region index 1 the
                // answers "x" and "y".
                if (TmpType == "A")
                {
                    List<string> items = ItemsStrUtil.divStr(myErrDataInfo);
                    // Integer division ignores a trailing incomplete triple, and the first triple
                    // whose number matches i + 1 is used.
                    for (int n = 0; n < items.Count / 3; n++)
                    {
                        if (Convert.ToInt32(items[n * 3]) == i + 1)
                        {
                            answerA = items[n * 3 + 1];
                            answerB = items[n * 3 + 2];
                            break;
                        }
                    }
                }
                else if (TmpType == "B")
                {
                    List<string> items = ItemsStrUtil.divStr(myErrDataInfo);
                    // For type "B" the second and third items are comma lists of correct and
                    // entered answers, read at the current region's index.
                    if (items.Count >= 3)
                    {
                        string[] answersA = items[1].Split(',');
                        string[] answersB = items[2].Split(',');
                        if (i < answersA.Length)
                        {
                            answerA = answersA[i];
                            answerB = answersB[i];
                        }
                    }
                }

                // Only differing regions are rendered; a region with no matching data keeps both
                // answers empty, which are equal, so it is skipped.
                if (answerA != answerB)
                {
                    string divIdA = "div_A";
                    string divIdB = "div_B";
                    int showW = 0;
                    int showH = 0;
                    // Wide or square regions are capped at 70 px high and tall ones at 150 px.
                    int maxH = cutW >= cutH ? 70 : 150;
                    int maxW = 400;
                    try
                    {
                        // A bodywidth that is not a number is ignored and the 400 px default is
                        // kept.
                        if (bodywidth != "")
                        {
                            maxW = Convert.ToInt32(bodywidth);
                        }
                    }
                    catch
                    {
                    }
                    // 36 px are reserved beside the picture before fitting the region to the
                    // width.
                    maxW -= 36;
                    // Width scaling keeps the aspect ratio; with bodywidth "300", maxW becomes
                    // 264, so a 528x100 region shows at 264x50, which is under the 70 px cap and
                    // stays.
                    if (maxW >= cutW)
                    {
                        showW = cutW;
                        showH = cutH;
                    }
                    else
                    {
                        showW = maxW;
                        showH = Convert.ToInt32(maxW * 1d / (cutW * 1d) * cutH);
                    }
                    // Height is capped afterwards with the width scaled to match; a 200x300 region
                    // fits a 364 px width unchanged, then the 150 px cap makes it 100x150.
                    if (maxH < showH)
                    {
                        showW = Convert.ToInt32(maxH * 1d / (showH * 1d) * showW);
                        showH = maxH;
                    }
                    int ie7W = showW;
                    int ie7H = showH;
                    // The IE7 variant stretches the picture with the AlphaImageLoader filter in
                    // place of background-size, using the same computed width and height.
                    string ie7Filter = " background-size: cover; filter: progid:DXImageTransform.Microsoft.AlphaImageLoader(src='" + imgUrl + "',sizingMethod='scale'); ";

                    //正确答案
                    string iconA = "picwlr/null24.png";
                    // The correct answer shows the selected icon when it equals the first node id
                    // and the empty icon otherwise.
                    if (answerA == imgNodeID2)
                    {
                        iconA = "picwlr/null24.png";
                    }
                    else if (answerA == imgNodeID1)
                    {
                        iconA = "picwlr/select32.png";
                    }
                    string borderA = " border-style: solid; border-width: 1px; border-color: #a10000; ";
                    // The icon's myCurrValue is fixed at "空" (empty), since this markup only
                    // displays an answer and is not read back.
                    string imgA = "<img id=\"" + divIdA + "\" src=\"" + iconA + "\" style=\"padding-top:6px;padding-left:10px; float:left; \" myCurrValue=\"空\" />";
                    string divA = "<div id=\"" + divIdA + "\" style=\"background:url(" + imgUrl + ") 0 0 no-repeat ; background-size:100% 100%;" + borderA + " width: " + showW.ToString() + "px;height:" + showH.ToString() + "px \"   >";
                    divA = divA + imgA + "</div>";
                    htmlA = htmlA + "<tr><td>" + divA + "</td></tr>";
                    // The filter is appended only to the IE7 border style, and the IE7 div omits
                    // background-size.
                    borderA += ie7Filter;
                    string divA_IE7 = "<div id=\"" + divIdA + "\" style=\"background:url(" + imgUrl + ") 0 0 no-repeat ; " + borderA + " width: " + ie7W.ToString() + "px;height:" + ie7H.ToString() + "px \"   >";
                    divA_IE7 = divA_IE7 + imgA + "</div>";
                    htmlA_IE7 = htmlA_IE7 + "<tr><td>" + divA_IE7 + "</td></tr>";

                    //录入答案
                    string iconB = "picwlr/null24.png";
                    // The entered answer can also be "?", the value an unclear mark produces on
                    // submit, and that shows the unknown icon.
                    if (answerB == "?")
                    {
                        iconB = "picwlr/unknown32.png";
                    }
                    else if (answerB == imgNodeID1)
                    {
                        iconB = "picwlr/select32.png";
                    }
                    else if (answerB == imgNodeID2)
                    {
                        iconB = "picwlr/null24.png";
                    }
                    string borderB = " border-style: solid; border-width: 1px; border-color: #a10000; ";
                    string imgB = "<img id=\"" + divIdB + "\" src=\"" + iconB + "\" style=\"padding-top:6px;padding-left:10px; float:left; \" myCurrValue=\"空\" />";
                    string divB = "<div id=\"" + divIdB + "\" style=\"background:url(" + imgUrl + ") 0 0 no-repeat ; background-size:100% 100%;" + borderB + " width: " + showW.ToString() + "px;height:" + showH.ToString() + "px \"   >";
                    divB = divB + imgB + "</div>";
                    htmlB = htmlB + "<tr><td>" + divB + "</td></tr>";
                    borderB += ie7Filter;
                    string divB_IE7 = "<div id=\"" + divIdB + "\" style=\"background:url(" + imgUrl + ") 0 0 no-repeat ; " + borderB + " width: " + ie7W.ToString() + "px;height:" + ie7H.ToString() + "px \"   >";
                    divB_IE7 = divB_IE7 + imgB + "</div>";
                    htmlB_IE7 = htmlB_IE7 + "<tr><td>" + divB_IE7 + "</td></tr>";
                }
            }
            // lrTxt is the same instruction text shown to the worker in the WinForm title.
            lrTxt = "请点选下列选中项。";
            // Rows are first wrapped in a shrink-to-fit table, then centred inside a full-width
            // table, separately for the normal and IE7 variants.
            htmlA = "<table style=\"padding-top:0px;padding-left:0px; width:0%; \"  >" + htmlA + "</table>";
            htmlB = "<table style=\"padding-top:0px;padding-left:0px; width:0%; \"  >" + htmlB + "</table>";
            htmlA = "<table style=\"width:100%; \"  ><tr><td align=\"center\">" + htmlA + "</td></tr></table>";
            htmlB = "<table style=\"width:100%; \"  ><tr><td align=\"center\">" + htmlB + "</td></tr></table>";
            htmlA_IE7 = "<table style=\"padding-top:0px;padding-left:0px; width:0%; \"  >" + htmlA_IE7 + "</table>";
            htmlB_IE7 = "<table style=\"padding-top:0px;padding-left:0px; width:0%; \"  >" + htmlB_IE7 + "</table>";
            htmlA_IE7 = "<table style=\"width:100%; \"  ><tr><td align=\"center\">" + htmlA_IE7 + "</td></tr></table>";
            htmlB_IE7 = "<table style=\"width:100%; \"  ><tr><td align=\"center\">" + htmlB_IE7 + "</td></tr></table>";
        }

        /// <summary>
        /// Builds the grouped model, the region count, the JavaScript check and the WinForm check
        /// actions in one pass over the index list, so every caller gets groups and CutOnes in the
        /// same order.
        /// </summary>
        private Root_SelectItem Generate_RootSelectItem(int pid, string[] imgNIndexList, out int frameNum, string bodywidth, out string WebJs_FunSubmitCheck_2419, out List<Action<TableLayoutPanel>> PC_ActionCheckFunList)
        {
            frameNum = 0;
            PC_ActionCheckFunList = null;

            WebJs_FunSubmitCheck_2419 = "";
            // The JavaScript function is opened here, gets one block per image whose check type is
            // "S", and is closed with "return true;" after the loop.
            WebJs_FunSubmitCheck_2419 += "function FunSubmitCheck_2419(){\r\n";

            Root_SelectItem rt = new Root_SelectItem();
            for (int j = 0; j < imgNIndexList.Length; j++)
            {
                string imgNIndex = imgNIndexList[j];
                // Each index has five underscore-separated integers; "1_1_1_1_0" gives book 1,
                // folder 1, pid 1, page 1 and seq 0, and any non-numeric part throws.
                string[] xy = imgNIndex.Split('_');
                int timgNBookID = Convert.ToInt32(xy[0]);
                int timgNFolderID = Convert.ToInt32(xy[1]);
                int timgPid = Convert.ToInt32(xy[2]);
                int timgPage = Convert.ToInt32(xy[3]);
                int timgSeq = Convert.ToInt32(xy[4]);

                string TmpType = "";
                string CheckType = "";
                List<string[]> dAreaDef = null;
                // isInnerNetCall chooses between reading the parameters directly through SqlText
                // and requesting them from the exam web service.
                if (isInnerNetCall)
                {
                    SqlText.Get_WXEntrySelectItem_SubDArea_Parm_2419(timgNBookID, timgNFolderID, out TmpType, out CheckType, out dAreaDef);
                }
                else
                {
                    WxWebServiceHX_ExamExer _WxWebServiceHX_ExamExer = new WxWebServiceHX_ExamExer();
                    // The service result holds the output type and check type, followed by six
                    // fields per region; 14 fields give two regions.
                    string[] retFlds = _WxWebServiceHX_ExamExer.GetWXEntryModeParam(ExamExer_WebService, ExamExer_Token, timgNBookID,timgNFolderID,2419);
                    TmpType = retFlds[0];
                    CheckType = retFlds[1];
                    dAreaDef = new List<string[]>();
                    for (int nn = 2; nn < retFlds.Length; nn += 6)
                    {
                        string[] aDAreaDef = new string[6];
                        aDAreaDef[0] = retFlds[nn+0];
                        aDAreaDef[1] = retFlds[nn+1];
                        aDAreaDef[2] = retFlds[nn+2];
                        aDAreaDef[3] = retFlds[nn+3];
                        aDAreaDef[4] = retFlds[nn+4];
                        aDAreaDef[5] = retFlds[nn+5];
                        dAreaDef.Add(aDAreaDef);
                    }
                }

                // Images sharing the first two index fields share one group, and the first image's
                // types and region list define it; later images' fetched parameters are used only
                // for the check type below.
                Root_SelectItem.CutGroupModel cutGroupModel = rt.Find_CutGroupModel(timgNBookID, timgNFolderID);
                if (cutGroupModel == null)
                {
                    cutGroupModel = new Root_SelectItem.CutGroupModel();
                    cutGroupModel.tempID = timgNBookID;
                    cutGroupModel.ctrlNO = timgNFolderID;
                    cutGroupModel.OutType = TmpType;
                    cutGroupModel.InputType = CheckType;
                    cutGroupModel.dAreaDef = dAreaDef;
                    cutGroupModel.cutOneList = new List<Root_SelectItem.CutGroupModel.CutOne>();
                    rt.cutGroupModelList.Add(cutGroupModel);
                }
                // For type "A" every image adds its region count and for type "B" each image adds
                // 1; two type "A" images with 3 regions each give 6, two type "B" images give 2.
                if (cutGroupModel.OutType == "A")
                {
                    frameNum = frameNum + cutGroupModel.dAreaDef.Count;
                }
                else if (cutGroupModel.OutType == "B")
                {
                    frameNum = frameNum + 1;
                }

                // One CutOne is made per region of each image and appended to the group, so a
                // group shared by several images holds all their tiles in image order.
                for (int i = 0; i < cutGroupModel.dAreaDef.Count; i++)
                {
                    string picpartflag = "2419";

                    int cutflag = 1;
                    int biandu = 1; ;
                    int cutX = Convert.ToInt32(cutGroupModel.dAreaDef[i][0]);
                    int cutY = Convert.ToInt32(cutGroupModel.dAreaDef[i][1]);
                    int cutW = Convert.ToInt32(cutGroupModel.dAreaDef[i][2]);
                    int cutH = Convert.ToInt32(cutGroupModel.dAreaDef[i][3]);
                    string imgNodeID1 = cutGroupModel.dAreaDef[i][4];
                    string imgNodeID2 = cutGroupModel.dAreaDef[i][5];

                    Root_SelectItem.CutGroupModel.CutOne _CutOne = new Root_SelectItem.CutGroupModel.CutOne();
                    _CutOne.imgNIndex = imgNIndex;
                    _CutOne.subDAreaIndex = i;
                    // Unlike the error report URL, this one also carries tempID and ctrlNO from
                    // the index.
                    _CutOne.imgUrl = "~/WXZenvoTecNew.ashx?pid=" + pid.ToString() + "&workmodel=" + picpartflag.ToString() + "&nbid=" + timgPid.ToString() + "&nfid=" + timgPage.ToString()
                        + "&nimgSeq=" + timgSeq.ToString()
                        + "&tempID=" + timgNBookID.ToString() + "&ctrlNO=" + timgNFolderID.ToString()
                        + "&isCut=" + cutflag.ToString() + "&isAccuracy=" + biandu.ToString() + "&cutX=" + cutX.ToString() + "&cutY=" + cutY.ToString() + "&cutW=" + cutW.ToString() + "&cutH=" + cutH.ToString() + "&isBinV=0&reqTime=" + System.DateTime.Now.ToString("HHmmss");
                    _CutOne.imgW = cutW;
                    _CutOne.imgH = cutH;
                    // Node id 4 is the value of the selected state and node id 5 the value of the
                    // unselected state.
                    _CutOne.Vselect = imgNodeID1;
                    _CutOne.Vunselect = imgNodeID2;
                    _CutOne.bodywidth = bodywidth;
                    _CutOne.isCut = cutflag;
                    _CutOne.cutX = cutX;
                    _CutOne.cutY = cutY;
                    // The full picture is left unset here; GenerateTableGUI_ForPC assigns it once
                    // the image bytes are known.
                    _CutOne.fullImg = null;
                    cutGroupModel.cutOneList.Add(_CutOne);
                }

                // The JavaScript single-choice block is added per image whose own check type is
                // "S", covering that image's regions through the group's region count.
                if (CheckType == "S")
                {
                    WebJs_FunSubmitCheck_2419 += funJs(imgNIndex, cutGroupModel.dAreaDef.Count);
                }

                if (CheckType == "S")
                {
                    #region 添加WinForm提交校验
                    // The clear-red-frame action is created once and put first in the list, so
                    // frames are reset before any single-choice check runs.
                    if (PC_ActionCheckFunList == null)
                    {
                        PC_ActionCheckFunList = new List<Action<TableLayoutPanel>>();   //容器为空创建容器

                        //清除红框
                        Action<TableLayoutPanel> _Action_ClearRedFrame_Check = new Action<TableLayoutPanel>(delegate(TableLayoutPanel tableLayoutPanel)
                        {
                            // The action relies on the Tag holding the control list set by the
                            // WinForm layout methods and does nothing if it does not.
                            List<Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne> ucOneList = tableLayoutPanel.Tag as List<Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne>;
                            if (ucOneList != null)
                            {
                                for (int i = 0; i < ucOneList.Count; i++)
                                {
                                    Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne uc = ucOneList[i];
                                    uc.ClearRedFrame();
                                }
                            }
                        });
                        PC_ActionCheckFunList.Add(_Action_ClearRedFrame_Check);
                    }
                    //单项选择校验
                    {
                        // Because imgNIndex is declared inside the loop, each action captures its
                        // own image index and checks only that image's controls.
                        Action<TableLayoutPanel> _Action_SelectSingle_Check = new Action<TableLayoutPanel>(delegate(TableLayoutPanel tableLayoutPanel)
                        {
                            bool? isDoSingleActionCheckFun = null;
                            // Unlike the clear action, this check treats a missing control list as
                            // an error.
                            List<Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne> ucOneList = tableLayoutPanel.Tag as List<Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne>;
                            if (ucOneList == null)
                            {
                                throw new Exception("[Exception]ucOneList is null!");
                            }

                            int select_count = 0; //选中个数
                            for (int i = 0; i < ucOneList.Count; i++)
                            {
                                Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne uc = ucOneList[i];
                                // Only controls of the captured image with MyCheck 1 or 2 are
                                // counted.
                                if (uc.GetCutOne.imgNIndex == imgNIndex)
                                {
                                    if (uc.MyCheck == 1 || uc.MyCheck == 2)
                                    {
                                        select_count++;
                                    }
                                }

                            }

                            // Two or more counted controls fail the check; one control at 1 and
                            // another at 2 in the same image already count as 2.
                            if (select_count >= 2)   //单项选择
                            {
                                isDoSingleActionCheckFun = false;
                            }
                            else
                            {
                                isDoSingleActionCheckFun = true;
                            }

                            // On failure, every control of this image is framed in red so the
                            // worker can see which group broke the rule.
                            if (isDoSingleActionCheckFun == false)
                            {
                                //标红框
                                for (int i = 0; i < ucOneList.Count; i++)
                                {
                                    Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne uc = ucOneList[i];
                                    if (uc.GetCutOne.imgNIndex == imgNIndex)
                                    {
                                        uc.SetRedFrame(); //标红框;
                                    }
                                }
                            }

                            //单项选择校验
                            if (isDoSingleActionCheckFun == null)
                            {
                                // The action reports its result only through the exception message
                                // prefix: "[true]" for a pass, "[false]" plus a prompt for a
                                // failure.
                                throw new Exception("[Exception]提示：单选验证发生异常，请联系客户人员!");
                            }
                            else if (isDoSingleActionCheckFun == false)
                            {
                                throw new Exception("[false]提示：红色框组合为单项选择，至多选择一项，再提交!");
                            }
                            else if (isDoSingleActionCheckFun == true)
                            {
                                throw new Exception("[true]");
                            }
                        });
                        PC_ActionCheckFunList.Add(_Action_SelectSingle_Check);
                    }
                    #endregion
                }



            }

            // The function returns true only after every image block has passed; a failing block
            // returns false before this point.
            WebJs_FunSubmitCheck_2419 += "return true;}";
            return rt;
        }

        /// <summary>
        /// Produces one JavaScript block for an image: it hides every region's frame div, counts
        /// regions whose img says selected or unclear, and if more than one is counted it shows all
        /// frames, alerts and returns false.
        /// </summary>
        private string funJs(string NImageStr, int cutImgCount)
        {
            string js = "";
            // Element ids are "UC_DIV_" or "UC_IMG_" plus the image index and region number, for
            // example UC_DIV_1_1_1_1_0_0, so the page markup must use the same ids.
            js += myformat(NImageStr, cutImgCount, 0, "if (1 == 1){");
            js += myformat(NImageStr, cutImgCount, 1, "var div{1} = document.getElementById('UC_DIV_{0}_{1}'); ");
            js += myformat(NImageStr, cutImgCount, 1, "var img{1} = document.getElementById('UC_IMG_{0}_{1}'); ");
            js += myformat(NImageStr, cutImgCount, 1, "var checkValue{1} = img{1}.attributes['myCurrValue'].value;  ");
            js += myformat(NImageStr, cutImgCount, 1, "div{1}.className = 'checkHideDiv'; ");
            js += myformat(NImageStr, cutImgCount, 0, "var selectCount = 0;");
            // var is function-scoped in JavaScript, so selectCount and the per-region variables
            // are reset and reused by each image's block inside the single check function.
            js += myformat(NImageStr, cutImgCount, 1, "if (checkValue{1} == '选中' || checkValue{1} == '不明')selectCount++;");
            js += myformat(NImageStr, cutImgCount, 0, "if (selectCount > 1)");
            js += myformat(NImageStr, cutImgCount, 0, "{ ");
            js += myformat(NImageStr, cutImgCount, 1, "    div{1}.className = 'checkShowDiv'; ");
            js += myformat(NImageStr, cutImgCount, 0, "    alert('提示：红色框组合为单项选择，至多选择一项，再提交!');");
            js += myformat(NImageStr, cutImgCount, 0, "    return false;");
            js += myformat(NImageStr, cutImgCount, 0, "} ");
            js += myformat(NImageStr, cutImgCount, 0, "}");
            return js;
        }

        /// <summary>
        /// 拼字符串
        /// </summary>
        /// <param name="NImageStr"></param>
        /// <param name="cutImgCount"></param>
        /// <param name="isLoop"></param>
        /// <param name="subString"></param>
        /// <returns></returns>
        private string myformat(string NImageStr, int cutImgCount, int isLoop, string subString)
        {
            string js = "";
            // Mode 0 emits the text once, mode 1 repeats it per region with {0} as the image index
            // and {1} as the region number, mode 2 repeats it unformatted, and any other mode
            // returns an empty string.
            if (isLoop == 0)
            {
                js = subString + "\r\n";
            }
            else if (isLoop == 1)
            {
                // Templates used with mode 1 must contain no braces other than the placeholders,
                // or string.Format throws FormatException.
                for (int i = 0; i < cutImgCount; i++)
                {
                    js += string.Format(subString, NImageStr, i.ToString()) + "\r\n";
                }
            }
            else if (isLoop == 2)
            {
                for (int i = 0; i < cutImgCount; i++)
                {
                    js += subString + "\r\n";
                }
            }
            return js;
        }

        /// <summary>
        /// 2419 WinForm端 生成提交校验
        /// </summary>
        /// <param name="pid"></param>
        /// <param name="imgNIndexList">输入格式:1_1_1_1_0, 1_1_1_1_1,代表:2个图片</param>
        /// <param name="PC_ActionCheckFunList"></param>
        /// <returns></returns>
        public override TableLayoutPanel GenerateTableGUI_ForPC(int pid, string[] imgNIndexList, string bodywidth, string[] imgLastAnswerList, int POLI_ID, int STEP_ID, out List<Action<TableLayoutPanel>> PC_ActionCheckFunList, List<byte[]> imgBytesInfo, out int FxMixNum, out int ZxMixNum, out Action<KeyEventArgs> DEF_ShortcutKey)
        {
            // When WXEntryCtrlParm is "F", regions are overlaid on the scaled full picture instead
            // of being shown as separate cropped tiles.
            if (this.WXEntryCtrlParm == "F")
            {
                return GenerateTableGUI_ForPC_FullPicMode(pid, imgNIndexList, bodywidth, imgLastAnswerList, POLI_ID, STEP_ID,out PC_ActionCheckFunList, imgBytesInfo, out FxMixNum, out ZxMixNum, out DEF_ShortcutKey);
            }

            // The counters and shortcut key are unused in this mode and are set only because they
            // are out parameters.
            FxMixNum = 0;
            ZxMixNum = 0;
            DEF_ShortcutKey = null;
            int frameNum = 0;    //图片个数统计
            string webJs = "";
            List<Action<TableLayoutPanel>> WinForm_ActionCheckFunList = null;
            Root_SelectItem root = Generate_RootSelectItem(pid, imgNIndexList, out frameNum, bodywidth, out webJs, out WinForm_ActionCheckFunList);

            // Checks from Generate_RootSelectItem come first, in creation order, and the minimal
            // check built below is added last.
            PC_ActionCheckFunList = new List<Action<TableLayoutPanel>>();
            if (WinForm_ActionCheckFunList != null)
            {
                PC_ActionCheckFunList.AddRange(WinForm_ActionCheckFunList);
            }

            #region 添加最外层
            TableLayoutPanel tableLayoutPanel = new TableLayoutPanel();
            tableLayoutPanel.Name = "tableLayoutPanel_Canvas";
            tableLayoutPanel.Padding = new Padding(0);
            tableLayoutPanel.Margin = new Padding(0);
            tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;     //top
            tableLayoutPanel.AutoSize = true;
            tableLayoutPanel.TabIndex = 0;

            //布局
            tableLayoutPanel.ColumnCount = 1;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            // Each group takes a title row and a content row, plus one last row sized to 100% that
            // takes up the remaining space.
            tableLayoutPanel.RowCount = root.cutGroupModelList.Count * 2 + 1;//2为标题和图片组合
            for (int i = 0; i < tableLayoutPanel.RowCount - 1; i++)
            {
                tableLayoutPanel.RowStyles.Add(new RowStyle());
            }
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            List<Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne> allupane = new List<Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne>();
            // The Tag list of every control, in group and region order, is what the check actions
            // and SubmitSolution_ForPC read back, so its count must match the model's region
            // count.
            tableLayoutPanel.Tag = allupane;
            //排版 
            for (int i = 0; i < root.cutGroupModelList.Count; i++)
            {
                //标题
                Root_SelectItem.CutGroupModel o = root.cutGroupModelList[i];
                System.Windows.Forms.Panel titlePanel = new System.Windows.Forms.Panel();
                titlePanel.Padding = new Padding(0);
                titlePanel.Margin = new Padding(0);
                titlePanel.Location = new System.Drawing.Point(0, 0);
                titlePanel.Dock = System.Windows.Forms.DockStyle.Fill;
                titlePanel.BackColor = Config.TitleColor;
                FlowLayoutPanel titleflowLayoutPanel = new FlowLayoutPanel();
                titleflowLayoutPanel.Padding = new Padding(0);
                titleflowLayoutPanel.Margin = new Padding(0);
                titleflowLayoutPanel.Location = new System.Drawing.Point(3, 3);
                titleflowLayoutPanel.AutoSize = true;
                titlePanel.Controls.Add(titleflowLayoutPanel);
                int tileheight = 0;
                //1.添加序号
                {
                    Font font = new Font("微软雅黑", 14.25F);
                    System.Windows.Forms.Label titleLabel = new System.Windows.Forms.Label();
                    titleLabel.Padding = new Padding(0);
                    titleLabel.Margin = new Padding(0);
                    titleLabel.Location = new System.Drawing.Point(0, 0);
                    titleLabel.AutoSize = true;
                    titleLabel.TextAlign = ContentAlignment.BottomCenter;
                    titleLabel.Text = (i + 1).ToString() + ".";
                    titleLabel.Font = font;
                    titleLabel.ForeColor = System.Drawing.Color.Red;
                    titleflowLayoutPanel.Controls.Add(titleLabel);
                    tileheight = titleLabel.Height > tileheight ? titleLabel.Height : tileheight;
                }
                //2.添加文字
                {
                    Font font = new Font("微软雅黑", 14.25F);
                    System.Windows.Forms.Label titleLabel = new System.Windows.Forms.Label();
                    titleLabel.Padding = new Padding(0);
                    titleLabel.Margin = new Padding(0);
                    titleLabel.Location = new System.Drawing.Point(0, 0);
                    titleLabel.AutoSize = true;
                    titleLabel.TextAlign = ContentAlignment.BottomCenter;
                    titleLabel.Text = "请点选下列选中项。";
                    titleLabel.Font = font;
                    titleLabel.ForeColor = System.Drawing.Color.Blue;
                    titleflowLayoutPanel.Controls.Add(titleLabel);
                    tileheight = titleLabel.Height > tileheight ? titleLabel.Height : tileheight;
                }
                //end
                titlePanel.Height = tileheight + 6;
                // Group i places its title in row i * 2 and its content in row i * 2 + 1.
                tableLayoutPanel.Controls.Add(titlePanel, 0, i * 2 + 0);

                //内容
                FlowLayoutPanel questionflowLayoutPanel = new FlowLayoutPanel();
                questionflowLayoutPanel.Padding = new Padding(0);
                questionflowLayoutPanel.Margin = new Padding(0);
                questionflowLayoutPanel.Location = new System.Drawing.Point(0, 0);
                questionflowLayoutPanel.AutoSize = true;
                //图片  

                for (int m = 0; m < o.cutOneList.Count; m++)
                {
                    Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne uc = null;
                    // Each tile control is created from its CutOne, and the CutOne's own region
                    // feeds the crop below.
                    uc = o.cutOneList[m].GetImgItemWinFormUC();
                    uc.ucPic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom; //显示

                    // imgBytesInfo must be parallel to imgNIndexList, since the picture bytes are
                    // found through the position of the tile's index in that list; a tile with no
                    // match gets no picture.
                    for (int l = 0; l < imgNIndexList.Length; l++)
                    {
                        if (o.cutOneList[m].imgNIndex == imgNIndexList[l])
                        {
                            o.cutOneList[m].fullImg = System.Drawing.Image.FromStream(new MemoryStream(ImageBaseTool.GetImg(imgBytesInfo[l])));  //查找对应的全图 ::子图
                            // The tile's picture is cut from the full image bytes using the
                            // region's x, y, width and height.
                            byte[] cutImage = ImageBaseTool.CutImg(imgBytesInfo[l], o.cutOneList[m].cutX, o.cutOneList[m].cutY, o.cutOneList[m].imgW, o.cutOneList[m].imgH);
                            uc.ucPic.BackgroundImage = System.Drawing.Image.FromStream(new MemoryStream(ImageBaseTool.GetImg(cutImage)));
                            uc.BrToZ_RedFrame(); //按设计要求,压入就鸟型红框
                            break;
                        }
                    }
                    // Tile icons are set to 28 here, while the full-picture mode sizes them from
                    // each region.
                    uc.ChangeIconToSmall(28);
                    questionflowLayoutPanel.Controls.Add(uc.ucPic);
                    // The control is recorded even when no picture bytes were found, so the submit
                    // count still matches.
                    allupane.Add(uc);
                }
                tableLayoutPanel.Controls.Add(questionflowLayoutPanel, 0, i * 2 + 1);
            }

            //加校验
            Action<TableLayoutPanel> _Action_Minimal_Check = new Action<TableLayoutPanel>(delegate(TableLayoutPanel tlp)
            {
                // The minimal check passes with "[true]" if any control's MyCheck is non-zero and
                // otherwise asks with "[ask]" whether to submit with nothing selected.
                bool isAction = false;    //默认未做
                List<Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne> ucOneList = tlp.Tag as List<Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne>;
                if (ucOneList != null)
                {
                    for (int i = 0; i < ucOneList.Count; i++)
                    {
                        if (ucOneList[i].MyCheck != 0)   //已做
                        {
                            isAction = true;
                            break;
                        }
                    }
                }

                if (isAction)
                {
                    throw new Exception("[true]");
                }
                else
                {
                    throw new Exception("[ask]询问：未选中任何项，是否继续提交!");
                }
            });
            PC_ActionCheckFunList.Add(_Action_Minimal_Check);
            #endregion
            return tableLayoutPanel;

        }

        /// <summary>
        /// Uses the same layout as the tile mode, but each group's content is one panel showing its
        /// first image scaled to the width, with a transparent control over each region.
        /// </summary>
        public System.Windows.Forms.TableLayoutPanel GenerateTableGUI_ForPC_FullPicMode(int pid, string[] imgNIndexList, string bodywidth, string[] imgLastAnswerList, int POLI_ID, int STEP_ID, out List<Action<TableLayoutPanel>> PC_ActionCheckFunList, List<byte[]> imgBytesInfo, out int FxMixNum, out int ZxMixNum, out Action<KeyEventArgs> DEF_ShortcutKey)
        {
            FxMixNum = 0;
            ZxMixNum = 0;
            DEF_ShortcutKey = null;
            int frameNum = 0;    //图片个数统计
            string webJs = "";
            List<Action<TableLayoutPanel>> WinForm_ActionCheckFunList = null;
            // The model is built exactly as in the tile mode, so the regions, groups and checks
            // match what SubmitSolution_ForPC rebuilds.
            Root_SelectItem root = Generate_RootSelectItem(pid, imgNIndexList, out frameNum, bodywidth, out webJs, out WinForm_ActionCheckFunList);

            PC_ActionCheckFunList = new List<Action<TableLayoutPanel>>();
            if (WinForm_ActionCheckFunList != null)
            {
                PC_ActionCheckFunList.AddRange(WinForm_ActionCheckFunList);
            }

            #region 添加最外层
            TableLayoutPanel tableLayoutPanel = new TableLayoutPanel();
            tableLayoutPanel.Name = "tableLayoutPanel_Canvas";
            tableLayoutPanel.Padding = new Padding(0);
            tableLayoutPanel.Margin = new Padding(0);
            tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;     //top
            tableLayoutPanel.AutoSize = true;
            tableLayoutPanel.TabIndex = 0;

            //布局
            tableLayoutPanel.ColumnCount = 1;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel.RowCount = root.cutGroupModelList.Count * 2 + 1;//2为标题和图片组合
            for (int i = 0; i < tableLayoutPanel.RowCount - 1; i++)
            {
                tableLayoutPanel.RowStyles.Add(new RowStyle());
            }
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            List<Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne> allupane = new List<Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne>();
            // The Tag list is filled in the same order as in the tile mode and is read back the
            // same way.
            tableLayoutPanel.Tag = allupane;
            //排版 
            for (int i = 0; i < root.cutGroupModelList.Count; i++)
            {
                //标题
                Root_SelectItem.CutGroupModel o = root.cutGroupModelList[i];
                System.Windows.Forms.Panel titlePanel = new System.Windows.Forms.Panel();
                titlePanel.Padding = new Padding(0);
                titlePanel.Margin = new Padding(0);
                titlePanel.Location = new System.Drawing.Point(0, 0);
                titlePanel.Dock = System.Windows.Forms.DockStyle.Fill;
                titlePanel.BackColor = Config.TitleColor;
                FlowLayoutPanel titleflowLayoutPanel = new FlowLayoutPanel();
                titleflowLayoutPanel.Padding = new Padding(0);
                titleflowLayoutPanel.Margin = new Padding(0);
                titleflowLayoutPanel.Location = new System.Drawing.Point(3, 3);
                titleflowLayoutPanel.AutoSize = true;
                titlePanel.Controls.Add(titleflowLayoutPanel);
                int tileheight = 0;
                //1.添加序号
                {
                    Font font = new Font("微软雅黑", 14.25F);
                    System.Windows.Forms.Label titleLabel = new System.Windows.Forms.Label();
                    titleLabel.Padding = new Padding(0);
                    titleLabel.Margin = new Padding(0);
                    titleLabel.Location = new System.Drawing.Point(0, 0);
                    titleLabel.AutoSize = true;
                    titleLabel.TextAlign = ContentAlignment.BottomCenter;
                    titleLabel.Text = (i + 1).ToString() + ".";
                    titleLabel.Font = font;
                    titleLabel.ForeColor = System.Drawing.Color.Red;
                    titleflowLayoutPanel.Controls.Add(titleLabel);
                    tileheight = titleLabel.Height > tileheight ? titleLabel.Height : tileheight;
                }
                //2.添加文字
                {
                    Font font = new Font("微软雅黑", 14.25F);
                    System.Windows.Forms.Label titleLabel = new System.Windows.Forms.Label();
                    titleLabel.Padding = new Padding(0);
                    titleLabel.Margin = new Padding(0);
                    titleLabel.Location = new System.Drawing.Point(0, 0);
                    titleLabel.AutoSize = true;
                    titleLabel.TextAlign = ContentAlignment.BottomCenter;
                    titleLabel.Text = "请点选下列选中项。";
                    titleLabel.Font = font;
                    titleLabel.ForeColor = System.Drawing.Color.Blue;
                    titleflowLayoutPanel.Controls.Add(titleLabel);
                    tileheight = titleLabel.Height > tileheight ? titleLabel.Height : tileheight;
                }
                //end
                titlePanel.Height = tileheight + 6;
                tableLayoutPanel.Controls.Add(titlePanel, 0, i * 2 + 0);

                //内容
                #region 全图召唤
                //1.先获取全图
                System.Drawing.Image fullImg = null;
                // Only the first tile's image is used as the group's background; tiles from other
                // images in a shared group are placed on this same picture by their own regions.
                for (int l = 0; l < imgNIndexList.Length; l++)
                {
                    if (o.cutOneList[0].imgNIndex == imgNIndexList[l])
                    {
                        fullImg = System.Drawing.Image.FromStream(new MemoryStream(ImageBaseTool.GetImg(imgBytesInfo[l])));
                        break;
                    }
                }

                //2.添加可容纳图片大小的Panel
                System.Windows.Forms.Panel flowlLayoutPanel = new System.Windows.Forms.Panel();
                flowlLayoutPanel.Padding = new Padding(0);
                flowlLayoutPanel.Margin = new Padding(0);
                flowlLayoutPanel.Location = new System.Drawing.Point(0, 0);
                flowlLayoutPanel.AutoSize = false;
                // If no bytes match, the panel stays empty and the group adds no controls, so
                // SubmitSolution_ForPC later sees too few controls and rejects the submission.
                if (fullImg != null)
                {
                    //计算出flowlayout的大小
                    flowlLayoutPanel.Width = fullImg.Width < (Convert.ToInt32(bodywidth) - 20) ? fullImg.Width : (Convert.ToInt32(bodywidth) - 20);
                    // The panel is as wide as the image or bodywidth minus 20, whichever is
                    // smaller, and its height uses the same rate; an 1200x1600 image with
                    // bodywidth "820" gives 800 px wide, rate 0.667 and 1067 px high.
                    double rate = flowlLayoutPanel.Width * 1d / (fullImg.Width * 1d);
                    flowlLayoutPanel.Height = Convert.ToInt32(fullImg.Height * rate);

                    // Because the panel has the image's own aspect ratio, Zoom fills it exactly,
                    // and region coordinates scaled by rate line up with the picture.
                    flowlLayoutPanel.BackgroundImageLayout = ImageLayout.Zoom;
                    flowlLayoutPanel.BackgroundImage = fullImg;
                    //3.添加小图Pane
                    for (int m = 0; m < o.cutOneList.Count; m++)
                    {
                        Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne uc = null;
                        uc = o.cutOneList[m].GetImgItemWinFormUC();
                        uc.ucPic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom; //显示

                        {
                            //获取坐标相关信息并解析(宽度,高度)=CutOne
                            Bitmap bitmapMark = null;
                            // dAreaDef is indexed by the tile's own region, so a group holding
                            // several images' regions still finds each tile's area.
                            List<string[]> listIndex = o.dAreaDef;
                            // The region size is scaled by the same rate as the picture; a 90x30
                            // region at rate 0.667 becomes 60x20.
                            int thisW = Convert.ToInt32(listIndex[o.cutOneList[m].subDAreaIndex][2]);
                            int thisH = Convert.ToInt32(listIndex[o.cutOneList[m].subDAreaIndex][3]);
                            thisW = Convert.ToInt32(thisW * ((rate)));
                            thisH = Convert.ToInt32(thisH * ((rate)));
                            //注意绘制范围:
                            bitmapMark = new Bitmap(thisW, thisH);
                            // The scaled width and height must stay at least 1, since Bitmap
                            // rejects a zero size.
                            int[] thisList = { 0, 0, thisW - 1, thisH - 1 };
                            System.Drawing.Graphics grap = System.Drawing.Graphics.FromImage(bitmapMark);
                            // A nearly transparent fill with alpha 5 shades the region, and a
                            // border with alpha 60 outlines it.
                            System.Drawing.SolidBrush br3 = new SolidBrush(Color.FromArgb(5, 0, 0, 200));
                            //绘制 - 2424问题复原图片.因为直线和矩形大小不一致的原因.
                            grap.FillRectangle(br3, thisList[0], thisList[1], thisList[2], thisList[3]);

                            // The four lines run along the bitmap's edges, from 0 to width − 1 and
                            // height − 1, so the whole outline stays inside the bitmap.
                            SolidBrush br4 = new SolidBrush(Color.FromArgb(60, 0, 0, 255));
                            grap.DrawLine(new System.Drawing.Pen(br4, 1f), new System.Drawing.Point(thisList[0], thisList[1]), new System.Drawing.Point(thisList[0] + thisList[2], thisList[1]));
                            grap.DrawLine(new System.Drawing.Pen(br4, 1f), new System.Drawing.Point(thisList[0], thisList[1]), new System.Drawing.Point(thisList[0], thisList[1] + thisList[3]));
                            grap.DrawLine(new System.Drawing.Pen(br4, 1f), new System.Drawing.Point(thisList[0] + thisList[2], thisList[1]), new System.Drawing.Point(thisList[0] + thisList[2], thisList[1] + thisList[3]));
                            grap.DrawLine(new System.Drawing.Pen(br4, 1f), new System.Drawing.Point(thisList[0], thisList[1] + thisList[3]), new System.Drawing.Point(thisList[0] + thisList[2], thisList[1] + thisList[3]));

                            // The drawing surface is released before the bitmap is handed to the
                            // control as its background.
                            grap.Dispose();
                            uc.ucPic.BackgroundImage = bitmapMark;
                            uc.Get_ucPic.BorderStyle = System.Windows.Forms.BorderStyle.None;
                            // The icon fits the shorter side, capped at 30, minus 2; a 45x20
                            // region gives 18.
                            int iconSize = bitmapMark.Width < bitmapMark.Height ? bitmapMark.Width : bitmapMark.Height;
                            iconSize = iconSize > 30 ? 30 : iconSize;
                            uc.ChangeIconToSmall(iconSize - 2);

                            //获取坐标相关信息并解析(Panel位置,宽度,高度,X,Y)=全图
                            List<string[]> list = o.dAreaDef;
                            // The region's position is read again and scaled by the same rate as
                            // the picture, so the control sits exactly over its area.
                            int x = Convert.ToInt32(list[o.cutOneList[m].subDAreaIndex][0]);
                            int y = Convert.ToInt32(list[o.cutOneList[m].subDAreaIndex][1]);
                            int w = Convert.ToInt32(list[o.cutOneList[m].subDAreaIndex][2]);
                            int h = Convert.ToInt32(list[o.cutOneList[m].subDAreaIndex][3]);

                            x = Convert.ToInt32(x * (rate));
                            y = Convert.ToInt32(y * ((rate)));
                            w = Convert.ToInt32(w * ((rate)));
                            h = Convert.ToInt32(h * ((rate)));

                            // The control is sized to the scaled region, the same size as its
                            // marker bitmap.
                            uc.ucPic.Location = new System.Drawing.Point(x, y);
                            uc.ucPic.Size = new System.Drawing.Size(w, h);
                            //把UC_label放到flowlayout上
                            flowlLayoutPanel.Controls.Add(uc.ucPic);
                        }
                        allupane.Add(uc);
                    }
                }
                #endregion

                // The picture panel fills the group's content row, right under its title.
                tableLayoutPanel.Controls.Add(flowlLayoutPanel, 0, i * 2 + 1);
            }

            //加校验
            Action<TableLayoutPanel> _Action_Minimal_Check = new Action<TableLayoutPanel>(delegate(TableLayoutPanel tlp)
            {
                // Same rule as the tile mode: any control with a non-zero MyCheck passes,
                // otherwise the worker is asked to confirm.
                bool isAction = false;    //默认未做
                List<Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne> ucOneList = tlp.Tag as List<Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne>;
                if (ucOneList != null)
                {
                    for (int i = 0; i < ucOneList.Count; i++)
                    {
                        if (ucOneList[i].MyCheck != 0)   //已做
                        {
                            isAction = true;
                            break;
                        }
                    }
                }

                if (isAction)
                {
                    throw new Exception("[true]");
                }
                else
                {
                    throw new Exception("[ask]询问：未选中任何项，是否继续提交!");
                }
            });
            // Added after the checks from Generate_RootSelectItem, so it runs last.
            PC_ActionCheckFunList.Add(_Action_Minimal_Check);
            #endregion
            return tableLayoutPanel;

        }

        /// <summary>
        /// WinForm 端 生成提交解决
        /// </summary>
        /// <param name="tableLayoutPanel"></param>
        /// <param name="bid"></param>
        /// <param name="JobBuffBytes"></param>
        /// <param name="JobActInfo"></param>
        /// <returns></returns>
        public override bool SubmitSolution_ForPC(int pid, string bid, string[] imgNIndexList, System.Windows.Forms.TableLayoutPanel tableLayoutPanel, string workName, string token, DateTime workBeginTime, DateTime finishTime, out string showSubmitInfo, string[] imgLastAnswerList, string bodywidth, int POLI_ID, int STEP_ID, EntryData ed, out byte[] JobBuffBytes, out string JobActInfo
        , int FxMixNum, int ZxMixNum // 为兼容前台:输出注意
        , string typistId_NoRightVer
            )
        {
            // Outputs start empty; on failure only showSubmitInfo carries the exception message.
            showSubmitInfo = "";
            JobBuffBytes = null;
            JobActInfo = "";

            //以下部分需要每个里实现
            try
            {
                // A null token throws here and is turned into a false result by the catch.
                token = token.Trim();
                //本来统计时间在WEB端,现在只能在WinForm端统计
                int WorkSec = Convert.ToInt32((finishTime - workBeginTime).TotalSeconds.ToString("0"));
                string TypeistSubmitTime = finishTime.ToString("yyyy-MM-dd HH:mm:ss");

                string[] Answers = null;
                int yesNum = 0;
                int cutImgCount = 0;
                // As on the web path, this only sums the counters handed back by the caller.
                int Allcount = FxMixNum + ZxMixNum;   // 为兼容前台:输出注意

                #region 获取选择框状态

                // The control list comes from the Tag set by GenerateTableGUI_ForPC or its
                // full-picture variant; anything else gives null and the submission is refused
                // below.
                List<Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne> upList = tableLayoutPanel.Tag as List<Root_SelectItem.CutGroupModel.CutOne.UC_WinFormSelectOne>;

                string webJs = "";
                List<Action<TableLayoutPanel>> WinForm_ActionCheckFunList = null;
                // Rebuilding from the same index list gives the region count and the id lookup
                // that the controls are checked against.
                Root_SelectItem root = Generate_RootSelectItem(pid, imgNIndexList, out cutImgCount, bodywidth, out webJs, out WinForm_ActionCheckFunList);
                int parm_frameNum = 0; //参数配置中截图数量
                for (int i = 0; i < root.cutGroupModelList.Count; i++)
                {
                    for (int j = 0; j < root.cutGroupModelList[i].cutOneList.Count; j++)
                    {
                        parm_frameNum++;
                    }
                }

                // A missing or empty control list is rejected before any answer is built.
                if (upList == null || upList.Count == 0)
                {
                    throw new Exception("--答案反馈数量为0");
                }
                // The controls must correspond one-for-one with the configured regions, or answers
                // would be misaligned.
                if (upList.Count != parm_frameNum)
                {
                    throw new Exception("--答案反馈数量有误");
                }

                // The control's state text uses the same three words as the web page, so yesNum is
                // counted the same way.
                for (int j = 0; j < upList.Count; j++)
                {
                    string checkValue = upList[j].GetMyCheckTxt;
                    if (checkValue == "选中")
                    {
                        yesNum++;
                    }
                    else if (checkValue == "不明")
                    {
                        yesNum++;
                    }
                }
                #endregion

                // Answers are assembled exactly as in SubmitSolution, one per image in input
                // order.
                Answers = new string[imgNIndexList.Length];
                for (int j = 0; j < imgNIndexList.Length; j++)
                {
                    string imgNIndex = imgNIndexList[j];
                    string[] xy = null;
                    string[] checkValueS = null;

                    string dealTypePZ = "";
                    string InputTypePZ = "";
                    int dealAreaCountPZ = -1;
                    for (int i = 0; i < upList.Count; i++)
                    {
                        // Each control is looked up by its imgNodeID instead of a posted HTML id,
                        // but the state-to-value mapping is the same as on the web path.
                        string imgId = upList[i].imgNodeID;
                        string checkValue = upList[i].GetMyCheckTxt;
                        string xx = "";
                        string imgNIndex_pz = "";
                        int bigSeq = -1;
                        string dealTypePz = "";
                        string InputType = "";
                        string outType = "";
                        int areaCount = -1;
                        root.GetSelectOrUnSelectValue(imgId, out dealTypePz, out InputType, out imgNIndex_pz, out bigSeq, out outType, out InputTypePZ, out areaCount);
                        if (checkValue == "选中")
                        {
                            xx = dealTypePz;
                        }
                        else if (checkValue == "空")
                        {
                            xx = InputType;
                        }
                        else if (checkValue == "不明")
                        {
                            xx = "?";
                        }
                        else
                        {
                            xx = "?";
                        }

                        // Only controls of the current image fill the area arrays at their bigSeq
                        // position.
                        if (imgNIndex == imgNIndex_pz)
                        {
                            dealTypePZ = outType;
                            dealAreaCountPZ = areaCount;
                            if (xy == null)
                            {
                                xy = new string[dealAreaCountPZ];
                            }
                            if (checkValueS == null)
                            {
                                checkValueS = new string[dealAreaCountPZ];
                            }
                            xy[bigSeq] = checkValue;
                            checkValueS[bigSeq] = xx;
                        }
                    }

                    // As on the web path, output type "A" keeps every region's value and type "B"
                    // keeps only selected or unclear ones, comma-joined.
                    string submitStr = "";
                    if (dealTypePZ == "A")
                    {
                        List<string> listStr = new List<string>();
                        foreach (string s in checkValueS)
                        {
                            listStr.Add(s);
                        }
                        submitStr = ItemsStrUtil.combStrs(listStr);
                    }
                    else if (dealTypePZ == "B")
                    {
                        for (int i = 0; i < xy.Length; i++)
                        {
                            if (xy[i] == "选中")
                            {
                                if (submitStr == "")
                                {
                                    submitStr = checkValueS[i];
                                }
                                else
                                {
                                    submitStr = submitStr + "," + checkValueS[i];
                                }
                            }
                            else if (xy[i] == "不明")
                            {
                                if (submitStr == "")
                                {
                                    submitStr = checkValueS[i];
                                }
                                else
                                {
                                    submitStr = submitStr + "," + checkValueS[i];
                                }
                            }
                        }
                    }
                    // An image whose group has no recognised output type stores an empty answer.
                    Answers[j] = submitStr;
                }

                #region 答题数据处理
                // Unlike SubmitSolution, this path does not load entry data itself and passes on
                // the ed supplied by the caller.
                int AnswerSegcount = Answers.Length;
                int frameNum = cutImgCount;
                int yesNumReceive = yesNum;
                string showSubmitInfoReceive = "";
                // The typist id comes from typistId_NoRightVer, while the trimmed token is passed
                // separately to RetSelItems.
                string typistId = typistId_NoRightVer;
                // Passes 2 with the token, and hands the job bytes and action text from
                // RetSelItems straight back to the caller.
                bool backValue = RetSelItems(pid, bid, Answers, workName, typistId, WorkSec, TypeistSubmitTime, out showSubmitInfoReceive, AnswerSegcount, frameNum, ed, 2, token, out JobBuffBytes, out JobActInfo, Allcount, yesNumReceive);
                showSubmitInfo = showSubmitInfoReceive;
                return backValue;

                #endregion
            }
            catch (Exception ex)
            {
                // Any failure, including a count mismatch, is reported only through this message
                // and a false result.
                showSubmitInfo = ex.Message;
                return false;
            }

        }


    }
}
