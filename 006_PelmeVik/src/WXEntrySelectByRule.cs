/*
 * Builds the entry screen for work model 2427, where each image in a batch is marked by clicking
 * through the selected, unclear and empty states, and turns those marks back into answer values.
 * Generate_RootSelectItem groups the incoming image indexes by their first two fields into a
 * Root_SelectByRule tree. AddMixForRootObj may then insert up to two check images into the largest
 * group, and both the web table and the WinForms panel are drawn from that tree. The submit
 * methods rebuild the tree without check images and require the returned mark count to equal the
 * image count plus the check-image counts the GUI reported. They then map each mark to the group's
 * select value, unselect value or "?" and pass the list to RetSelItems. Get_MyErrReportInfo
 * separately renders a two-sided HTML view for one error-report entry, and callers must pass the
 * same index list and the FxMixNum and ZxMixNum from the GUI call into the matching submit call.
 */
using System; 
using System.Collections.Generic; 
using System.Linq; 
using System.IO;  
using System.Data.SqlClient;  
using System.Net.NetworkInformation; 
using MELVOLIN.ZenvoTec.Utils;    
using System.Web.UI.WebControls; 
using System.Drawing;   
using System.Windows.Forms; 
using System.Xml; 

namespace PelmeVik
{
    /// <summary>
    /// 原始输入 前台录入和后台浏览 2427
    /// </summary>
    public class WXEntrySelectByRule : WXEntryBase
    {   
        /// <summary>
        /// 前台网页控件
        /// </summary> 
        public override Table GenerateTableGUI(int pid, string[] imgNIndexList  , string bodywidth, string[] imgLastAnswerList, int POLI_ID, int STEP_ID, out string WebJs_FunSubmitCheck_Code, out int FxMixNum, out int ZxMixNum)
        {
            // Receives the number of entries in imgNIndexList; only the tree built here is used to
            // draw the table.
            int frameNum = 0;
            // The tree holds exactly one item per entry of imgNIndexList, grouped by template and
            // control number, so every group built here has at least one item.
            Root_SelectByRule root = Generate_RootSelectItem(pid, imgNIndexList, out frameNum, bodywidth);
            // Check images are added only after grouping. FxMixNum and ZxMixNum (each 0 or 1) tell
            // the later submit call how many extra marks to expect in the returned page.
            root = AddMixForRootObj(root, pid, bodywidth, out FxMixNum, out ZxMixNum);
            // No client-side check script is produced for this model, so the caller receives an
            // empty string.
            WebJs_FunSubmitCheck_Code = "";
             
            //
            Table retOneTable = new Table();
            retOneTable.BorderWidth = 1;
            retOneTable.BorderColor = Color.FromArgb(255, 153, 0, 51);
            retOneTable.CellPadding = 1;
            retOneTable.CellSpacing = 1;
            retOneTable.GridLines = GridLines.Both;
            retOneTable.Width = Unit.Parse("100%");
            //
            retOneTable.Rows.Clear();
            // One column count drives both the caption span and the number of image cells per row,
            // so the padding below fills exactly to the caption width.
            int columnCount = root.Fun_CpuColumnCount(bodywidth);
            for (int rootId = 0; rootId < root.cutGroupModelList.Count; rootId++)
            {
                Root_SelectByRule.CutGroupModel rootChild = root.cutGroupModelList[rootId];
                List<TableRow> rowList = new List<TableRow>();
                //
                TableRow capWordRow = new TableRow();
                TableCell capWordCell = new TableCell();
                // The caption cell spans every column so that the group number and title sit on
                // their own full-width row above the images.
                capWordCell.ColumnSpan = columnCount;//合并列
                capWordCell.Height = Unit.Pixel(40);
                System.Web.UI.WebControls.Label capWordLabel = new System.Web.UI.WebControls.Label();
                // Groups are numbered from 1 in the order they were first seen in imgNIndexList.
                capWordLabel.Text = (rootId + 1).ToString() + ".";                 
                capWordLabel.Font.Name = "微软雅黑";
                capWordLabel.Font.Size = FontUnit.Larger;
                capWordLabel.ForeColor = System.Drawing.Color.Red;
                capWordLabel.Font.Bold = true;
                capWordCell.Controls.Add(capWordLabel);

                System.Web.UI.WebControls.Label lab = new System.Web.UI.WebControls.Label();
                // The hint lists the three click states. The same three Chinese words are the
                // mycurrvalue values that SubmitSolution reads back and maps to answers.
                lab.Text = rootChild.ShowTitle + "(多次点选切换\"选中|不明|空\")";
                lab.Font.Name = "微软雅黑";
                lab.Font.Size = FontUnit.Larger;
                lab.ForeColor = System.Drawing.Color.Blue;
                capWordCell.Controls.Add(lab);

                capWordRow.Cells.Add(capWordCell);
                rowList.Add(capWordRow);

                // The row is created lazily on the first item and replaced each time it fills up.
                TableRow tableRow = null;
                for (int i = 0; i < rootChild.cutOneList.Count; i++)
                { 
                    Literal htmlTxt = new Literal();
                    // SubmitSolution expects one img element carrying a mycurrvalue attribute per
                    // item in the posted table, so this item markup and the count check there must
                    // agree.
                    htmlTxt.Text = rootChild.cutOneList[i].GetImgItemHtml();
                    //
                    TableCell tableCell = new TableCell();
                    tableCell.BackColor = Config.CellColor;
                    tableCell.Controls.Add(htmlTxt);
                    //
                    if (tableRow == null)
                    {
                        tableRow = new TableRow();
                    }
                    //
                    if (tableRow.Cells.Count >= columnCount )
                    {
                        rowList.Add(tableRow);
                        tableRow = new TableRow();
                    }
                    tableRow.Cells.Add(tableCell);
                }
                 
                //补齐
                int lessC = columnCount - tableRow.Cells.Count;
                for (int i = 0; i < lessC; i++)
                {
                    TableCell tableCell = new TableCell();
                    tableCell.BackColor = Config.CellColor;
                    tableRow.Cells.Add(tableCell);
                }
                // The last, padded row has not been committed by the wrap check above, so it is
                // added here.
                rowList.Add(tableRow);
                //
                retOneTable.Rows.AddRange(rowList.ToArray());
            }
            //
            return retOneTable;
        }
 
        /// <summary>
        /// 提交解答
        /// </summary>
        public override bool SubmitSolution(int pid, string bid, string[] imgNIndexList, string tableInnerHtml, string workName, string typistId, DateTime workBeginTime, DateTime finishTime, out string showSubmitInfo, string[] imgLastAnswerList, string bodywidth, int POLI_ID, int STEP_ID, int FxMixNum, int ZxMixNum)
        {
            showSubmitInfo = "";
            //
            try
            {
                // The trimmed id is what RetSelItems receives as the typist.
                typistId = typistId.Trim();
                // Elapsed time is rounded to whole seconds by the "0" format before conversion;
                // 12.6 seconds becomes "13" and then 13.
                int wllms = Convert.ToInt32((finishTime - workBeginTime).TotalSeconds.ToString("0"));
                string wlltime = finishTime.ToString("yyyy-MM-dd HH:mm:ss");
                //
                string[] retSelValueList = null;
                //
                int myFrameNum = 0;
                int frameNum = 0;
                // The total number of check images the GUI inserted. These produce marks in the
                // page but not answers.
                int imgMixNum = FxMixNum + ZxMixNum;
                XmlNodeList ndList = null;
                string tmpXmlStr = tableInnerHtml;
                // Each img tag in the posted HTML is left unclosed, so " /" is inserted after its
                // mycurrvalue attribute to make the tag self-closing and the whole fragment
                // parseable as XML. For example, mycurrvalue="空"> becomes mycurrvalue="空" />. The
                // search text is lowercased because the posted attribute name arrives in lower
                // case, and this only works when mycurrvalue is the last attribute of the tag.
                tmpXmlStr = tmpXmlStr.Replace("myCurrValue=\"空\"".ToLower(), "myCurrValue=\"空\" /".ToLower());
                tmpXmlStr = tmpXmlStr.Replace("myCurrValue=\"选中\"".ToLower(), "myCurrValue=\"选中\" /".ToLower());
                tmpXmlStr = tmpXmlStr.Replace("myCurrValue=\"不明\"".ToLower(), "myCurrValue=\"不明\" /".ToLower()); 
                XmlDocument xml = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities referenced by
                // the posted text.
                xml.XmlResolver = null;
                xml.LoadXml(tmpXmlStr);
                // XPath matching is case sensitive, so the lowercase attribute name is used. Only
                // img elements that carry a mark are counted.
                ndList = xml.SelectNodes("//img[@mycurrvalue]");
               //
                Root_SelectByRule root = Generate_RootSelectItem(pid, imgNIndexList, out frameNum, bodywidth);
                // Each index produces one item, so getFramNum always equals imgNIndexList.Length.
                int getFramNum = 0;
                for (int rootId = 0; rootId < root.cutGroupModelList.Count; rootId++)
                {
                    for (int i = 0; i < root.cutGroupModelList[rootId].cutOneList.Count; i++)
                    {
                        getFramNum++;
                    }
                }
                // Both count checks throw into the catch below, so the caller sees the message in
                // showSubmitInfo and a false result.
                if ( (ndList == null) || (ndList.Count == 0) )
                {
                    throw new Exception("网站前台答案反馈数量为0");
                }
                // The posted page must contain one mark per regular image plus one per check
                // image. For 10 images with FxMixNum 1 and ZxMixNum 1, exactly 12 marked img
                // elements are required.
                if ( ndList.Count != (getFramNum + imgMixNum)  )
                {
                    throw new Exception("网站前台答案反馈数量有误");
                }
                // Counts marks that are selected or unclear, check images included. Empty marks
                // and any other text are not counted.
                for (int i = 0; i < ndList.Count; i++ )
                {
                    string tmpValue = ndList[i].Attributes["mycurrvalue"].Value;
                    if (tmpValue == "选中")
                    {
                        myFrameNum++;
                    }
                    else if(tmpValue == "不明")
                    {
                        myFrameNum++;
                    }
                }
                // frameNum came back as imgNIndexList.Length and now also counts the check images,
                // for example 10 + 2 = 12.
                frameNum += imgMixNum;//混图算报解错综合提交 


                // Answers are kept parallel to imgNIndexList. An index with no matching node keeps
                // a null entry.
                retSelValueList = new string[imgNIndexList.Length];
                for (int i = 0; i < imgNIndexList.Length; i++)
                {
                    string sourceImgIndex = imgNIndexList[i];
                    // The first node whose resolved image index matches wins, and the search then
                    // moves to the next source index.
                    for (int j = 0; j < ndList.Count; j++)
                    {
                        string nd_Id = ndList[j].Attributes["id"].Value;
                        string nd_mycurrvalue = ndList[j].Attributes["mycurrvalue"].Value;
                        //混图不应存在
                        if (nd_Id.Substring(nd_Id.Length - 6, 6) == "_0_0_0" ||
                            nd_Id.Substring(nd_Id.Length - 6, 6) == "_0_0_1" )
                        {
                            continue;
                        }
                        string tmp_imgIndex = "";
                        string tmp_SelecValue = "";
                        string tmp_UnSelecValue = "";
                        //
                        root.GetSelectOrUnSelectValue(nd_Id, out tmp_SelecValue, out tmp_UnSelecValue, out tmp_imgIndex);
                        if (sourceImgIndex == tmp_imgIndex)
                        {
                            string outChar = "";
                            // Selected maps to the group's Vselect and empty maps to its
                            // Vunselect. Unclear and any unknown text both become "?". For a group
                            // with Vselect "A" and Vunselect "B", the marks 选中, 空 and 不明 give "A",
                            // "B" and "?".
                            if (nd_mycurrvalue == "选中")
                            {
                                outChar = tmp_SelecValue;
                            }
                            else if (nd_mycurrvalue == "空")
                            {
                                outChar = tmp_UnSelecValue;
                            }
                            else if (nd_mycurrvalue == "不明")
                            {
                                outChar = "?";
                            }
                            else
                            {
                                outChar = "?";
                            }
                            //
                            retSelValueList[i] = outChar;
                            // Stops at the first match so that a later node cannot overwrite the
                            // answer.
                            break;
                        }
                    }
                }



                EntryData ed = null;
                // The main database connection is used only to look up the connection string of
                // the data database, which then serves EntryData.
                DBAccess d8DBAccess = new DBAccess(Config.ConnStr_D8MainDB);
                DBAccess dataDBAccess = new DBAccess(DBUtils.GetDataDBConnStr(d8DBAccess));

                ed = new EntryData();
                // Fills ed with the entry data for this pid and bid. RetSelItems takes it as
                // input.
                PDInfoUtils.GetEntryData(dataDBAccess, ed, pid, bid); 

                //结果上传
                int iti_1_imgNum  = retSelValueList.Length + imgMixNum;
                int iti_2_frameNum = frameNum;
                int iti_3_myFrameNum = myFrameNum;
                string itemFarstInfo = "";

                byte[] JobBuffBytes = null; 
                string JobActInfo = "";

                // The web path calls RetSelItems with mode 1 and an empty token. The job buffer
                // and action info it returns are not passed back by this method.
                var retBool = this.RetSelItems(pid, bid, retSelValueList, workName, typistId,
                                 wllms, wlltime, out itemFarstInfo,
                                 iti_1_imgNum, iti_2_frameNum, ed, 1, "", out JobBuffBytes, out JobActInfo, imgMixNum, iti_3_myFrameNum);

                // On success the caller sees whatever summary RetSelItems produced.
                showSubmitInfo = itemFarstInfo;

                return retBool;
            }
            catch (Exception ex)
            {
                // Any failure, including the count checks, XML parse errors and database errors,
                // is reported through showSubmitInfo with a false result rather than thrown.
                showSubmitInfo = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 模块 IsShow报错
        /// </summary>
        public override void Get_MyErrReportInfo(string myErrProPici, string myErrImgGID, string myErrImgSID, string myErrCutID, string myErrLrPiciID, string myErrPoiID, string myErrStepID, string myErrKouChu, string myErrDataInfo, string bodywidth, out string htmlA, out string htmlB, out string lrTxt, out string htmlA_IE7, out string htmlB_IE7)
        {
            // Work model code placed in the image URL. It matches the value passed to the image
            // and parameter lookups.
            string nbb_workModel = "2427";
            //是否切图
            int nb_isCut = 0;
            //是否 多出一张 或少出一张
            int nf_isAccuracy = 0;
            //
            int cutX = 0;
            int cutY = 0;
            int cutW = 0;
            int cutH = 0;
            int isBinV = 0;
            //
            int tmp_tempID = -1;
            int tmp_ctrlNO = -1;
            // Resolves the template id and control number of the reported image. The string ids
            // are converted here, and a non-numeric one throws out of this method because nothing
            // here catches it.
            SqlText.GetTEMPInfo(out tmp_tempID, out tmp_ctrlNO, Convert.ToInt32(myErrProPici), Convert.ToInt32(myErrImgGID), Convert.ToInt32(myErrImgSID), Convert.ToInt32(myErrCutID));
            //
            string lrText = "";
            string Vselect = "";
            string Vunselect = "";
            string Hcode = "";
            string Vcode = "";
            // Loads the group caption and the select and unselect values. Those values decide
            // which state icon each side of the report shows.
            SqlText.Get_WXEntrySelectByRule_Parm_2427(tmp_tempID, tmp_ctrlNO, out lrText, out Vselect, out Vunselect, out Hcode, out Vcode);
            //
            int w = -1;
            int h = -1;
            ImageDBGet imgDB = new ImageDBGet();
            // Only the image size is needed. The zero arguments match the uncut request used
            // elsewhere in this file.
            imgDB.Fun_GenerateImage_2427_2426_2428(Convert.ToInt32(myErrProPici), Convert.ToInt32(myErrImgGID), Convert.ToInt32(myErrImgSID), Convert.ToInt32(myErrCutID), 0, 0, 0, 0, 0, 0, out w, out h);
            // The size returned by the image lookup becomes both the URL size fields and the basis
            // of the display size below.
            cutW = w;
            cutH = h;
            //
            string myUrl = "~/WXZenvoTecNew.ashx?pid=" + myErrProPici.ToString() +
                           "&workmodel=" + nbb_workModel.ToString() +
                           "&nbid=" + myErrImgGID.ToString() +
                           "&nfid=" + myErrImgSID.ToString() +
                           "&nimgSeq=" + myErrCutID.ToString() +
                           "&isCut=" + nb_isCut.ToString() +
                           "&isAccuracy=" + nf_isAccuracy.ToString() +
                           "&cutX=" + cutX.ToString() +
                           "&cutY=" + cutY.ToString() +
                           "&cutW=" + cutW.ToString() +
                           "&cutH=" + cutH.ToString() +
                           "&isBinV=" + isBinV.ToString() +
                           "&reqTime=" + DateTime.Now.ToString("HHmmss");
            // Removes the application-root prefix so the URL is relative to the current page when
            // used in CSS.
            myUrl = myUrl.Replace("~/", "");
            string idA = "";
            string idB = "";
            // The error data is read as triples of id, A value and B value. Only the first triple
            // is used; with fewer than three items, idA and idB stay empty and both sides show the
            // empty icon.
            List<string> nodeList = ItemsStrUtil.divStr(myErrDataInfo);
            for (int i = 0; i < (nodeList.Count / 3); i++)
            {
                string tmpID = nodeList[i * 3];
                idA = nodeList[i * 3 + 1];
                idB = nodeList[i * 3 + 2]; 
                break;//for 1
            }
            // Display sizing starts from the real image size and shrinks it in two steps: first to
            // the page width, then to a height cap.
            int imgWidth = cutW;
            int imgHeight = cutH;
            string myA_ctrId = "div_A";
            string myB_ctrId = "div_B";
            int myA_ctrWidth = 0;
            int myA_ctrHight = 0;
            //
            bool isXh = imgWidth >= imgHeight;
            int sizehw = isXh ? 70 : 150;
            // Page width falls back to 400 when bodywidth is empty or not a number.
            int pgK_w = 400;
            try
            {
                if (bodywidth != "")
                {
                    pgK_w = Convert.ToInt32(bodywidth);
                }
            }
            catch
            { }
            // Leaves 36 pixels of margin inside the page width.
            pgK_w = pgK_w - 36;
            //
            if (pgK_w >= imgWidth)
            {
                // The image fits the available width, so it keeps its natural size.
                myA_ctrWidth = imgWidth;
                myA_ctrHight = imgHeight; 
            }
            else
            {
                // Width is clamped and height scaled by the same ratio. An 800x200 image with
                // bodywidth 600 gives width 564 and height 564/800*200 = 141.
                myA_ctrWidth = pgK_w;
                myA_ctrHight = Convert.ToInt32( ((pgK_w * 1.0) / (imgWidth * 1.0) ) * imgHeight );
            }
            //
            if (sizehw < myA_ctrHight)
            {
                // A height above the cap shrinks both sides proportionally. Continuing the
                // example, 141 exceeds 70, so width becomes 70/141*564 = 280 and height becomes
                // 70.
                myA_ctrWidth = Convert.ToInt32((sizehw * 1.0 / (myA_ctrHight * 1.0) * myA_ctrWidth));
                myA_ctrHight = sizehw;
            }
            //
            int b_ctrWidth = 0;
            int b_ctrHight = 0;
            // The larger B size is used only by the IE7 variants. It stays 0x0 when no factor fits
            // or bodywidth is not a number, because Convert.ToInt32 throws into the empty catch.
            try
            {
                // Tries factors 1.9, 1.6 and 1.3 in that order against bodywidth minus 20. With A
                // at 280x70 and bodywidth 600, 280*1.9 = 532 fits under 580, giving 532x133.
                if (Convert.ToInt32(myA_ctrWidth * 1.9) <= Convert.ToInt32(bodywidth)  - 20)
                {
                    b_ctrWidth = Convert.ToInt32(myA_ctrWidth * 1.9);
                    b_ctrHight = Convert.ToInt32(myA_ctrHight * 1.9);
                }
                else if (Convert.ToInt32(myA_ctrWidth * 1.6) <= Convert.ToInt32(bodywidth) - 20)
                {
                    b_ctrWidth = Convert.ToInt32(myA_ctrWidth * 1.6);
                    b_ctrHight = Convert.ToInt32(myA_ctrHight * 1.6);
                }
                else if (Convert.ToInt32(myA_ctrWidth * 1.3) <= Convert.ToInt32(bodywidth) - 20)
                {
                    b_ctrWidth = Convert.ToInt32(myA_ctrWidth * 1.3);
                    b_ctrHight = Convert.ToInt32(myA_ctrHight * 1.3);
                }
            }
            catch
            { }
            //////////////////////////////////////////////////////
            //
            string htmlA_imgSrc = "picwlr/null24.png";
            if (idA == Vunselect)
            {
                htmlA_imgSrc = "picwlr/null24.png";
            }
            else if (idA == Vselect)
            {
                htmlA_imgSrc = "picwlr/select32.png";
            }
            string htmlA_BackSrcLeft = " ";
            // A one-pixel dark-red border frames each image box.
            string htmlA_BorderLine = " border-style: solid; border-width: 1px; border-color: #a10000; ";
            //
            htmlA = "<div id=\"" + myA_ctrId + "\" style=\"background:url(" + myUrl + ") 0 0 no-repeat ; background-size:100% 100%;" + htmlA_BorderLine + " width: " + myA_ctrWidth + "px;height:" + myA_ctrHight + "px \" " + htmlA_BackSrcLeft + " >";
            // The marker img carries the same id as its div and a fixed empty mycurrvalue, so it
            // shows a state but holds no live mark.
            htmlA += "<img id=\"" + myA_ctrId + "\" src=\"" + htmlA_imgSrc + "\" style=\"padding-top:6px;padding-left:10px; float:left; \" myCurrValue=\"空\" />";
            htmlA += "</div>";
            //////////////////////////////////////////////////////
            string htmlA_IE7_BackSrcLeft = " background-size: cover; filter: progid:DXImageTransform.Microsoft.AlphaImageLoader(src='" + myUrl + "',sizingMethod='scale'); ";
            htmlA_BorderLine = htmlA_BorderLine + htmlA_IE7_BackSrcLeft;
            htmlA_IE7 = "<div id=\"" + myA_ctrId + "\" style=\"background:url(" + myUrl + ") 0 0 no-repeat ; " + htmlA_BorderLine + " width: " + b_ctrWidth + "px;height:" + b_ctrHight + "px \" " + htmlA_BackSrcLeft + " >";
            htmlA_IE7 += "<img id=\"" + myA_ctrId + "\" src=\"" + htmlA_imgSrc + "\" style=\"padding-top:6px;padding-left:10px; float:left; \" myCurrValue=\"空\" />";
            htmlA_IE7 += "</div>";
            //////////////////////////////////////////////////////
            //
            string htmlB_imgSrc = "picwlr/null24.png";
            // Side B checks "?" first, so an unclear answer gets the unknown icon. Side A has no
            // such case.
            if (idB == "?")
            {
                htmlB_imgSrc = "picwlr/unknown32.png";
            }
            else if (idB == Vselect)
            {
                htmlB_imgSrc = "picwlr/select32.png";
            }
            else if (idB == Vunselect)
            {
                htmlB_imgSrc = "picwlr/null24.png";
            }
            //
            //
            string htmlB_BackSrcLeft = " ";
            // Side B is drawn with the same border and, in the standard variant, the same A-size
            // box as side A, so the two images line up.
            string htmlB_BorderLine = " border-style: solid; border-width: 1px; border-color: #a10000; ";
            //
            htmlB = "<div id=\"" + myB_ctrId + "\" style=\"background:url(" + myUrl + ") 0 0 no-repeat ; background-size:100% 100%;" + htmlB_BorderLine + " width: " + myA_ctrWidth + "px;height:" + myA_ctrHight + "px \" " + htmlB_BackSrcLeft + " >";
            htmlB += "<img id=\"" + myB_ctrId + "\" src=\"" + htmlB_imgSrc + "\" style=\"padding-top:6px;padding-left:10px; float:left; \" myCurrValue=\"空\" />";
            htmlB += "</div>";
            //////////////////////////////////////////////////////
            string htmlB_IE7_BackSrcLeft = " background-size: cover; filter: progid:DXImageTransform.Microsoft.AlphaImageLoader(src='" + myUrl + "',sizingMethod='scale'); ";
            // As with side A, the IE7 style adds the filter to the border style and takes the B
            // size.
            htmlB_BorderLine = htmlB_BorderLine + htmlB_IE7_BackSrcLeft;
            htmlB_IE7 = "<div id=\"" + myB_ctrId + "\" style=\"background:url(" + myUrl + ") 0 0 no-repeat ; " + htmlB_BorderLine + " width: " + b_ctrWidth + "px;height:" + b_ctrHight + "px \" " + htmlB_BackSrcLeft + " >";
            htmlB_IE7 += "<img id=\"" + myB_ctrId + "\" src=\"" + htmlB_imgSrc + "\" style=\"padding-top:6px;padding-left:10px; float:left; \" myCurrValue=\"空\" />";
            htmlB_IE7 += "</div>";
            //
            lrTxt = lrText;//把已知的值带回
        }
 
        #region 

        /// <summary>
        /// 提供缓存一份（减少取图调用）
        /// </summary>
        private Root_SelectByRule Generate_RootSelectItem(int pid, string[] imgNIndexList, out int frameNum, string bodywidth )
        {
            // frameNum ends up equal to imgNIndexList.Length, because it is incremented once per
            // entry regardless of grouping.
            frameNum = 0; 
            Root_SelectByRule root = new Root_SelectByRule();
            for (int i = 0; i < imgNIndexList.Length; i++)
            {
                string imgNIndex = imgNIndexList[i];
                // Each index has five underscore-separated numbers: template id, control number,
                // and three image ids. "12_3_45_6_7" gives tmpID 12, ctrlNO 3, nb_ID 45, nf_ID 6
                // and nimgSeq 7. Fewer than five fields, or a non-number, throws.
                string[] singeInfo = imgNIndex.Split('_');
                int tmpID = Convert.ToInt32(singeInfo[0]);
                int ctrlNO = Convert.ToInt32(singeInfo[1]);
                int nb_ID = Convert.ToInt32(singeInfo[2]);
                int nf_ID = Convert.ToInt32(singeInfo[3]);
                int nimgSeq = Convert.ToInt32(singeInfo[4]);
                //
                Root_SelectByRule.CutGroupModel cutGroup = root.Find_CutGroupModel(tmpID, ctrlNO);
                if (cutGroup == null)
                {
                    string lrText = "";
                    string Vselect = "";
                    string Vunselect = "";
                    string Hcode = "";
                    string Vcode = "";
                    // isInnerNetCall chooses between a direct SQL lookup and the web service. Both
                    // supply the same five values: caption, select value, unselect value and two
                    // codes.
                    if (isInnerNetCall)
                    {
                        SqlText.Get_WXEntrySelectByRule_Parm_2427(tmpID, ctrlNO, out lrText, out Vselect, out Vunselect, out Hcode, out Vcode);
                    }
                    else
                    {
                        WxWebServiceHX_ExamExer serv = new WxWebServiceHX_ExamExer();
                        // The service result is read by position 0 to 4 in the same order as the
                        // SQL out parameters.
                        var retObj = serv.GetWXEntryModeParam(ExamExer_WebService, ExamExer_Token, tmpID, ctrlNO, 2427);
                        lrText = retObj[0];
                        Vselect = retObj[1];
                        Vunselect = retObj[2];
                        Hcode = retObj[3];
                        Vcode = retObj[4];
                    }
                    //
                    cutGroup = new Root_SelectByRule.CutGroupModel();
                    cutGroup.tempID = tmpID;
                    cutGroup.ctrlNO = ctrlNO;
                    cutGroup.ShowTitle = lrText;
                    cutGroup.Vselect = Vselect;
                    cutGroup.Vunselect = Vunselect;
                    cutGroup.Hcode = Hcode;
                    cutGroup.Vcode = Vcode;
                    //
                    int w = -1;
                    int h = -1;
                    // The image size is fetched only for the first image of each group.
                    if (isInnerNetCall)
                    {
                        ImageDBGet imgDB = new ImageDBGet();
                        imgDB.Fun_GenerateImage_2427_2426_2428(pid, nb_ID, nf_ID, nimgSeq, 0, 0, 0, 0, 0, 0, out w, out h);
                    }
                    else
                    {
                        WxWebServiceHX_ExamExer serv = new WxWebServiceHX_ExamExer();
                        var retObj = serv.GetModeImgSize(ExamExer_WebService, ExamExer_Token, pid, nb_ID, nf_ID, nimgSeq, 0, 0, 0, 0, 0, 0);
                        w = retObj[0];
                        h = retObj[1];
                    }
                    //
                    cutGroup.ctrlW = w;
                    cutGroup.ctrlH = h;
                    //
                    cutGroup.cutOneList = new List<Root_SelectByRule.CutGroupModel.CutOne>();
                    //
                    root.cutGroupModelList.Add(cutGroup); 
                } 
                //
                frameNum += 1;//已知 图档和挑字 （一张图 若干槽 ）
                //工作格式代号
                string nbb_workModel = "2427";
                //是否切图
                int nb_isCut = 0;
                //是否 多出一张 或少出一张
                int nf_isAccuracy = 0;
                //
                int cutX = 0;
                int cutY = 0;
                int cutW = 0;
                int cutH = 0;
                int isBinV = 0;
                //
                cutW = cutGroup.ctrlW;
                cutH = cutGroup.ctrlH;
               // 
                Root_SelectByRule.CutGroupModel.CutOne cutItem = new Root_SelectByRule.CutGroupModel.CutOne();
                // IsMix 0 marks a regular image, and IsNoMixImgIndex records its position in
                // imgNIndexList.
                cutItem.imgNIndex = imgNIndex;
                cutItem.IsMix = 0;
                cutItem.IsNoMixImgIndex = i;
                //
                cutItem.imgUrl = "~/WXZenvoTecNew.ashx?pid=" + pid.ToString() +
                                 "&workmodel=" + nbb_workModel.ToString() +
                                 "&nbid=" + nb_ID.ToString() +
                                 "&nfid=" + nf_ID.ToString() +
                                 "&nimgSeq=" + nimgSeq.ToString() +
                                 "&tempID=" + tmpID.ToString() +
                                 "&ctrlNO=" + ctrlNO.ToString() +
                                 "&isCut=" + nb_isCut.ToString() +
                                 "&isAccuracy=" + nf_isAccuracy.ToString() +
                                 "&cutX=" + cutX.ToString() +
                                 "&cutY=" + cutY.ToString() +
                                 "&cutW=" + cutW.ToString() +
                                 "&cutH=" + cutH.ToString() +
                                 "&isBinV=" + isBinV.ToString() +
                                 "&reqTime=" + DateTime.Now.ToString("HHmmss");
                // Width, height and page width are stored on the item for its own rendering.
                cutItem.imgW = cutW;
                cutItem.imgH = cutH;
                cutItem.bodywidth = bodywidth;
                //
                cutGroup.cutOneList.Add(cutItem);  
            }
            return root;
        }
        /// <summary>
        /// 给Root添加混图
        /// </summary>
        private Root_SelectByRule AddMixForRootObj(Root_SelectByRule root, int pid, string bodywidth, out int FxMixNum, out int ZxMixNum)
        {
            // Each count ends as 0 or 1 depending on whether that kind of check image exists for
            // the chosen group.
            FxMixNum = 0;
            ZxMixNum = 0;
            // The mix-image source must be set before a GUI is generated; otherwise GUI generation
            // fails here.
            if (GetMixSandFun == null)
            {
                throw new Exception("WXEntryBase.GetMixSandFun is Null!");
            }
            Root_SelectByRule.CutGroupModel tmpMaxFram = null;
            // Starts from the first group. An empty group list, which comes from an empty
            // imgNIndexList, makes this index throw.
            tmpMaxFram = root.cutGroupModelList[0];
            // Picks the group with the most items. A tie is decided by a coin flip, since Next(1,
            // 3) returns 1 or 2. With three equal groups, the last wins half the time and each of
            // the others a quarter.
            for (int i = 1; i < root.cutGroupModelList.Count; i++)
            {
                var tmp = root.cutGroupModelList[i];
                if (tmp.cutOneList.Count > tmpMaxFram.cutOneList.Count)
                {
                    tmpMaxFram = tmp;
                }
                else if (tmp.cutOneList.Count == tmpMaxFram.cutOneList.Count)
                {
                    Random rd = new Random();
                    int rdVal = rd.Next(1, 3); //1和2
                    if (rdVal == 1)
                    {
                        tmpMaxFram = tmp;
                    }
                }
            }
            //如果不存在带已编辑混图 那么用同样方式生成一个
            bool is100Exist = false;
            bool is200Exist = false;
            //
            if (tmpMaxFram != null)
            {
                // WXEntryCtrlParm is a comma-separated list. Its first field is the template id
                // for kind-1 check images and its second for kind-2.
                if ((WXEntryCtrlParm == null) || (WXEntryCtrlParm.Trim() == ""))
                {
                    throw new Exception("T-WXEntryCtrlParm is Null");
                }
                string[] _ParmAry = WXEntryCtrlParm.Split(',');
                if (_ParmAry.Length < 1)
                {
                    throw new Exception("T-WXEntryCtrlParm is Length<1");
                }

                int TempHxOrCh_ID = Convert.ToInt32(_ParmAry[0]);
                // Asks for a kind-1 check image for the chosen group and its unselect value,
                // passing false as the last flag. Only whether bytes come back matters here.
                var mixImgBytes = GetMixSandFun(2427, tmpMaxFram.tempID, tmpMaxFram.ctrlNO, tmpMaxFram.Vunselect, TempHxOrCh_ID, false);
                is100Exist = (mixImgBytes != null);
            }
            if (tmpMaxFram != null)
            {
                if ((WXEntryCtrlParm == null) || (WXEntryCtrlParm.Trim() == ""))
                {
                    throw new Exception("T-WXEntryCtrlParm is Null");
                }
                string[] _ParmAry = WXEntryCtrlParm.Split(',');
                // A parameter with only one field throws here, even when a kind-1 image exists, so
                // both fields are required.
                if (_ParmAry.Length < 2)
                {
                    throw new Exception("T-WXEntryCtrlParm is Length<2");
                }
                   
                   
                int TempHxOrCh_ID = Convert.ToInt32(_ParmAry[1]);
                // Same request with the second template id and the flag set to true, for kind-2
                // check images.
                var mixImgBytes = GetMixSandFun(2427, tmpMaxFram.tempID, tmpMaxFram.ctrlNO, tmpMaxFram.Vunselect, TempHxOrCh_ID, true);
                is200Exist = (mixImgBytes != null);
            }
            // Check images are inserted only into a group that already has items.
            if (tmpMaxFram != null && tmpMaxFram.cutOneList.Count > 0)
            {
                //
                if (is100Exist)
                {
                    var tmp = tmpMaxFram;
                    int tmpID = tmpMaxFram.tempID;
                    int ctrlNO = tmpMaxFram.ctrlNO;
                    int nb_ID = 0;
                    int nf_ID = 0;
                    int nimgSeq = 0;
                    // The three image fields are zero, so the index ends in "_0_0_0".
                    // SubmitSolution relies on that suffix to skip this image.
                    string imgNIndex = string.Format("{0}_{1}_{2}_{3}_{4}", tmpID, ctrlNO, nb_ID, nf_ID, nimgSeq);
                    //
                    int w = -1;
                    int h = -1;
                    //工作格式代号
                    string nbb_workModel = "2427";
                    //是否切图
                    int nb_isCut = 0;
                    //是否 多出一张 或少出一张
                    int nf_isAccuracy = 0;
                    //
                    int cutX = 0;
                    int cutY = 0;
                    int cutW = 0;
                    int cutH = 0;
                    int isBinV = 0;
                    //
                    cutW = tmp.ctrlW;
                    cutH = tmp.ctrlH;
                    //
                    Root_SelectByRule.CutGroupModel.CutOne cutItem = new Root_SelectByRule.CutGroupModel.CutOne();
                    cutItem.imgNIndex = imgNIndex;
                    // IsMix 1 marks a kind-1 check image. It has no position in imgNIndexList, so
                    // IsNoMixImgIndex is null.
                    cutItem.IsMix = 1;
                    cutItem.IsNoMixImgIndex = null;
                    //
                    cutItem.imgUrl = "~/WXZenvoTecNew.ashx?pid=" + pid.ToString() +
                                     "&workmodel=" + nbb_workModel.ToString() +
                                     "&nbid=" + nb_ID.ToString() +
                                     "&nfid=" + nf_ID.ToString() +
                                     "&nimgSeq=" + nimgSeq.ToString() +
                                     "&tempID=" + tmpID.ToString() +
                                     "&ctrlNO=" + ctrlNO.ToString() +
                                     "&isCut=" + nb_isCut.ToString() +
                                     "&isAccuracy=" + nf_isAccuracy.ToString() +
                                     "&cutX=" + cutX.ToString() +
                                     "&cutY=" + cutY.ToString() +
                                     "&cutW=" + cutW.ToString() +
                                     "&cutH=" + cutH.ToString() +
                                     "&isBinV=" + isBinV.ToString() +
                                     "&reqTime=" + DateTime.Now.ToString("HHmmss");
                    cutItem.imgW = cutW;
                    cutItem.imgH = cutH;
                    cutItem.bodywidth = bodywidth;
                    //
                    Random tmpRd = new Random();
                    // Next excludes its upper bound, so the position is between 0 and Count - 2.
                    // With 5 items, positions 0 to 3 are possible and the image never lands last.
                    // With 1 item, Next(0, 0) returns 0.
                    int insertPos = tmpRd.Next(0, tmpMaxFram.cutOneList.Count - 1);
                    tmp.cutOneList.Insert(insertPos, cutItem);
                    // Reports the kind-1 image to the caller. The caller must pass this count back
                    // to the submit call.
                    FxMixNum = FxMixNum + 1;
                }
                //
                if (is200Exist)
                {
                    var tmp = tmpMaxFram;
                    int tmpID = tmpMaxFram.tempID;
                    int ctrlNO = tmpMaxFram.ctrlNO;
                    int nb_ID = 0;
                    int nf_ID = 0;
                    // nimgSeq 1 makes this index end in "_0_0_1", the second suffix SubmitSolution
                    // skips.
                    int nimgSeq = 1;
                    string imgNIndex = string.Format("{0}_{1}_{2}_{3}_{4}", tmpID, ctrlNO, nb_ID, nf_ID, nimgSeq);
                    //
                    int w = -1;
                    int h = -1;
                    //工作格式代号
                    string nbb_workModel = "2427";
                    //是否切图
                    int nb_isCut = 0;
                    //是否 多出一张 或少出一张
                    int nf_isAccuracy = 0;
                    //
                    int cutX = 0;
                    int cutY = 0;
                    int cutW = 0;
                    int cutH = 0;
                    int isBinV = 0;
                    //
                    cutW = tmp.ctrlW;
                    cutH = tmp.ctrlH;
                    //
                    Root_SelectByRule.CutGroupModel.CutOne cutItem = new Root_SelectByRule.CutGroupModel.CutOne();
                    cutItem.imgNIndex = imgNIndex;
                    // IsMix 2 marks a kind-2 check image. The PC check below requires it to be
                    // left empty.
                    cutItem.IsMix = 2;
                    cutItem.IsNoMixImgIndex = null;
                    //
                    cutItem.imgUrl = "~/WXZenvoTecNew.ashx?pid=" + pid.ToString() +
                                     "&workmodel=" + nbb_workModel.ToString() +
                                     "&nbid=" + nb_ID.ToString() +
                                     "&nfid=" + nf_ID.ToString() +
                                     "&nimgSeq=" + nimgSeq.ToString() +
                                     "&tempID=" + tmpID.ToString() +
                                     "&ctrlNO=" + ctrlNO.ToString() +
                                     "&isCut=" + nb_isCut.ToString() +
                                     "&isAccuracy=" + nf_isAccuracy.ToString() +
                                     "&cutX=" + cutX.ToString() +
                                     "&cutY=" + cutY.ToString() +
                                     "&cutW=" + cutW.ToString() +
                                     "&cutH=" + cutH.ToString() +
                                     "&isBinV=" + isBinV.ToString() +
                                     "&reqTime=" + DateTime.Now.ToString("HHmmss");
                    cutItem.imgW = cutW;
                    cutItem.imgH = cutH;
                    cutItem.bodywidth = bodywidth;
                    //
                    Random tmpRd = new Random();
                    // Count now includes any kind-1 image inserted above, so the range of
                    // positions is one wider.
                    int insertPos = tmpRd.Next(0, tmpMaxFram.cutOneList.Count - 1);
                    tmp.cutOneList.Insert(insertPos, cutItem);
                    // Reports the kind-2 image to the caller, which must pass it back to the
                    // submit call.
                    ZxMixNum = ZxMixNum + 1;
                }
            } 
            //
            return root;
        }

        /// <summary>
        /// 桌面前台网页控件
        /// </summary>
        public override TableLayoutPanel GenerateTableGUI_ForPC(int pid, string[] imgNIndexList, string bodywidth, string[] imgLastAnswerList, int POLI_ID, int STEP_ID, out List<Action<TableLayoutPanel>> PC_ActionCheckFunList, List<byte[]> imgBytesInfo, out int FxMixNum, out int ZxMixNum, out Action<KeyEventArgs> DEF_ShortcutKey)
        {
            // This model defines no keyboard shortcut handler.
            DEF_ShortcutKey = null;
            //
            int frameNum = 0;
            Root_SelectByRule root = Generate_RootSelectItem(pid, imgNIndexList, out frameNum, bodywidth);
            // Uses the same grouping and check-image steps as the web table, so the two views
            // match in layout and counts.
            root = AddMixForRootObj(root, pid, bodywidth, out FxMixNum, out ZxMixNum);

            //校验用
            PC_ActionCheckFunList = new List<Action<TableLayoutPanel>>();
            //
            TableLayoutPanel tableLayoutPanel_Canvas = new TableLayoutPanel(); //点划线表格，画布
            tableLayoutPanel_Canvas.Name = "tableLayoutPanel_Canvas";
            tableLayoutPanel_Canvas.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            tableLayoutPanel_Canvas.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            tableLayoutPanel_Canvas.Location = new System.Drawing.Point(0, 0);
            // Docked to the top and auto-sized, the canvas grows with its content instead of
            // filling the host.
            tableLayoutPanel_Canvas.Dock = DockStyle.Top;
            tableLayoutPanel_Canvas.AutoSize = true;//
            tableLayoutPanel_Canvas.TabIndex = 0;
            //
            tableLayoutPanel_Canvas.ColumnCount = 1;
            tableLayoutPanel_Canvas.ColumnStyles.Add(new ColumnStyle());

            // Each group takes two rows, a caption and its images, plus one final filler row. With
            // 3 groups there are 7 rows: 6 auto-sized and a last one at 100%.
            tableLayoutPanel_Canvas.RowCount = root.cutGroupModelList.Count * 2 + 1;// 
            for (int i = 0; i < tableLayoutPanel_Canvas.RowCount - 1; i++)
            {
                tableLayoutPanel_Canvas.RowStyles.Add(new RowStyle());
            }
            tableLayoutPanel_Canvas.RowStyles.Add(new RowStyle(SizeType.Percent, 100));//

            List<Root_SelectByRule.CutGroupModel.CutOne.UC_WinFormSelectOne> ucSelectItemList = new List<Root_SelectByRule.CutGroupModel.CutOne.UC_WinFormSelectOne>();
            // The list of selection controls is stored in Tag. The final check and
            // SubmitSolution_ForPC read it back from there, so the returned panel must keep this
            // Tag.
            tableLayoutPanel_Canvas.Tag = ucSelectItemList;
            //
            for (int rootId = 0; rootId < root.cutGroupModelList.Count; rootId++)
            {
                Root_SelectByRule.CutGroupModel rootChild = root.cutGroupModelList[rootId];
                System.Windows.Forms.Panel tmpPanel = new System.Windows.Forms.Panel();
                tmpPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);// padding;
                tmpPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);  // margin;
                tmpPanel.Location = new System.Drawing.Point(0, 0);  // location; 
                tmpPanel.Dock = DockStyle.Fill;
                // The caption band uses the configured title colour behind the number and caption
                // labels.
                tmpPanel.BackColor = Config.TitleColor;
                //
                FlowLayoutPanel capWordPanel = new FlowLayoutPanel();
                capWordPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);  // padding;
                capWordPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);  // margin;
                capWordPanel.Location = new System.Drawing.Point(3, 3);  // location; 
                capWordPanel.AutoSize = true;
                tmpPanel.Controls.Add(capWordPanel);
                int panelMaxHeight = 0;
                //
                Font labFont_1 = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular);
                System.Windows.Forms.Label labNumShow = new System.Windows.Forms.Label();
                labNumShow.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);  // padding;
                labNumShow.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);  // margin;
                labNumShow.Location = new System.Drawing.Point(0, 0);  // location; 
                labNumShow.AutoSize = true;//
                labNumShow.TextAlign = ContentAlignment.BottomCenter;//
                labNumShow.Text = (rootId + 1) + ".";
                labNumShow.Font = labFont_1;
                labNumShow.ForeColor = System.Drawing.Color.Red;
                capWordPanel.Controls.Add(labNumShow);
                // Keeps the tallest label height so that the caption panel can be sized to fit it.
                panelMaxHeight = labNumShow.Height > panelMaxHeight ? labNumShow.Height : panelMaxHeight;
                //
                 
                //
                Font labFont_2 = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular);                
                System.Windows.Forms.Label lab = new System.Windows.Forms.Label();
                lab.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);  // padding;
                lab.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);  // margin;
                lab.Location = new System.Drawing.Point(0, 0);  // location; 
                lab.AutoSize = true;//
                lab.TextAlign = ContentAlignment.BottomCenter;//
                lab.Text = rootChild.ShowTitle + "。"; 
                lab.Font = labFont_2; 
                lab.ForeColor = System.Drawing.Color.Blue;
                capWordPanel.Controls.Add(lab);
                panelMaxHeight = lab.Height > panelMaxHeight ? lab.Height : panelMaxHeight;

                // Six extra pixels leave space above and below the labels.
                tmpPanel.Height = panelMaxHeight + 6;
                //
                tableLayoutPanel_Canvas.Controls.Add(tmpPanel, 0, rootId * 2 + 0);
                //
                FlowLayoutPanel selectPanel = new FlowLayoutPanel();
                // Image controls flow left to right and wrap within this auto-sized panel.
                selectPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);  // padding;
                selectPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);  // margin;
                selectPanel.Location = new System.Drawing.Point(0, 0);  // location; 
                selectPanel.AutoSize = true;
                for (int i = 0; i < rootChild.cutOneList.Count; i++)
                {
                    //
                    Action<TableLayoutPanel> actChk;
                    //
                    {
                        Root_SelectByRule.CutGroupModel.CutOne.UC_WinFormSelectOne ucOne = null;
                        // Each tree item builds its own selection control. The background image is
                        // zoomed to fit the control while keeping its aspect ratio.
                        ucOne = rootChild.cutOneList[i].GetImgItemWinFormUC();
                        ucOne.ucPic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;                         
                        // Regular images take their bytes from imgBytesInfo at the same index as
                        // the matching entry of imgNIndexList, so the two lists must be parallel.
                        // An index with no match leaves the control without a background.
                        if (rootChild.cutOneList[i].IsMix == 0)
                        {
                            for (int j = 0; j < imgNIndexList.Length; j++)
                            {
                                if (rootChild.cutOneList[i].imgNIndex == imgNIndexList[j])
                                {
                                    ucOne.ucPic.BackgroundImage = System.Drawing.Image.FromStream( new MemoryStream(ImageBaseTool.GetImg(imgBytesInfo[j])));
                                    break;
                                }
                            }
                        }
                        else if (rootChild.cutOneList[i].IsMix == 1)
                        {
                            if (GetMixSandFun == null)
                            {
                                throw new Exception("T-GetMixSandFun is Null!");
                            }
                            // The PC view asks for the check image with the kind 1 template from
                            // WXEntryCtrlParm.
                            var mixImgBytes = GetMixSandFun(2427, rootChild.tempID, rootChild.ctrlNO, rootChild.Vunselect, Convert.ToInt32(WXEntryCtrlParm.Split(',')[0]), false);
                            // Unlike the web view, the PC view needs the actual check-image bytes
                            // and fails if none come back.
                            if (mixImgBytes == null)
                            {
                                throw new Exception("T-mixImg is Null!");
                            }
                            ucOne.ucPic.BackgroundImage = System.Drawing.Image.FromStream(new MemoryStream(ImageBaseTool.GetImg(mixImgBytes)));
                            // The red frame marks check images visibly only when IsShowMixRedFrame
                            // is set.
                            if (IsShowMixRedFrame)
                            {
                                ucOne.SetRedFrame();
                            }
                            // Checks report through exceptions. "[true]" means pass, and
                            // "[false][StopSubmit]" carries the warning shown to the user. A
                            // kind-1 check image passes only when it is marked selected, that is
                            // MyCheck 1.
                            actChk = (tableLayoutPanel) =>
                            {
                                //checked 不能搞空朋友
                                if (ucOne.MyCheck != 1)
                                {
                                    throw new Exception("[false][StopSubmit]敬告：有挑选错误，请认真复查，8秒后才可以再次提交!");
                                }
                                throw new Exception("[true]");
                            };
                            PC_ActionCheckFunList.Add(actChk);
                        }
                        else if (rootChild.cutOneList[i].IsMix == 2)
                        {
                            if (GetMixSandFun == null)
                            {
                                throw new Exception("T-GetMixSandFun is Null!");
                            }
                            // Kind-2 images use the second template id from WXEntryCtrlParm and
                            // the true flag, matching the existence check in AddMixForRootObj.
                            var mixImgBytes = GetMixSandFun(2427, rootChild.tempID, rootChild.ctrlNO, rootChild.Vunselect, Convert.ToInt32(WXEntryCtrlParm.Split(',')[1]), true);
                            if (mixImgBytes == null)
                            {
                                throw new Exception("T-mixImg is Null!");
                            }
                            ucOne.ucPic.BackgroundImage = System.Drawing.Image.FromStream(new MemoryStream(ImageBaseTool.GetImg(mixImgBytes)));
                            if (IsShowMixRedFrame)
                            {
                                ucOne.SetRedFrame();
                            }

                            // A kind-2 check image passes only when it is left empty, that is
                            // MyCheck 0.
                            actChk = (tableLayoutPanel) =>
                            {
                                //checked 不能搞空朋友
                                if (ucOne.MyCheck != 0)
                                {
                                    throw new Exception("[false][StopSubmit]敬告：有挑选错误，请认真复查，8秒后才可以再次提交!");
                                }
                                throw new Exception("[true]");
                            };
                            PC_ActionCheckFunList.Add(actChk);
                        }
                        //          
                        selectPanel.Controls.Add(ucOne.ucPic);
                        // The list keeps display order across all groups, check images included.
                        // SubmitSolution_ForPC searches it in this order.
                        ucSelectItemList.Add(ucOne);
                    }
                }
                // The image panel goes in the row just below its caption.
                tableLayoutPanel_Canvas.Controls.Add(selectPanel, 0, rootId * 2 + 1);
            }

            //最后判断
            Action<TableLayoutPanel> act = (tableLayoutPanel) =>
            {
                bool has = false;
                // Reads the controls from the Tag of the panel it is given, not from the list
                // captured here.
                List<Root_SelectByRule.CutGroupModel.CutOne.UC_WinFormSelectOne> _ucSelectItemList = tableLayoutPanel.Tag as List<Root_SelectByRule.CutGroupModel.CutOne.UC_WinFormSelectOne>;
                if(_ucSelectItemList!=null)
                {
                    for (int i = 0; i < _ucSelectItemList.Count; i++)
                    {
                        // Any control not left empty, check images included, counts as a
                        // selection.
                        if (_ucSelectItemList[i].MyCheck !=0)
                        {
                            has = true;
                            break;
                        }
                    }
                }
                //
                if (has)
                {
                    throw new Exception("[true]");
                }
                else
                {
                    // "[ask]" signals a question to the user instead of a hard stop when nothing
                    // at all was marked.
                    throw new Exception("[ask]询问：未选中任何项，是否继续提交!");
                }                      
            };           
            // The overall check is appended after every check-image check.
            PC_ActionCheckFunList.Add(act);
            //
            return tableLayoutPanel_Canvas;
        }

        /// <summary>
        /// 桌面提交解答
        /// </summary>
        public override bool SubmitSolution_ForPC(int pid, string bid, string[] imgNIndexList, TableLayoutPanel tableLayoutPanel, string workName, string token, DateTime workBeginTime, DateTime finishTime, out string showSubmitInfo, string[] imgLastAnswerList, string bodywidth, int POLI_ID, int STEP_ID, EntryData ed, out byte[] JobBuffBytes, out string JobActInfo, int FxMixNum, int ZxMixNum, string typistId_NoRightVer)
        {
            // All out values are set first so that the catch can return early with them defined.
            showSubmitInfo = "";
            JobBuffBytes = null;
            JobActInfo = "";
            //
            try
            {
                // The trimmed token is passed to RetSelItems, which uses it in mode 2.
                token = token.Trim();
                int wllms = Convert.ToInt32((finishTime - workBeginTime).TotalSeconds.ToString("0"));
                string wlltime = finishTime.ToString("yyyy-MM-dd HH:mm:ss");
                //
                string[] retSelValueList = null;
                //
                int myFrameNum = 0;
                int frameNum = 0;
                int imgMixNum = FxMixNum + ZxMixNum;            

                // The controls come from the Tag set by GenerateTableGUI_ForPC. A panel without
                // that list fails the count check below.
                List<Root_SelectByRule.CutGroupModel.CutOne.UC_WinFormSelectOne> ucSelectItemList = tableLayoutPanel.Tag as List<Root_SelectByRule.CutGroupModel.CutOne.UC_WinFormSelectOne>;
                // Rebuilt without check images, so that control ids can be resolved and the
                // expected count is imgNIndexList.Length.
                Root_SelectByRule root = Generate_RootSelectItem(pid, imgNIndexList, out frameNum, bodywidth);
                int getFramNum = 0;
                for (int rootId = 0; rootId < root.cutGroupModelList.Count; rootId++)
                {
                    for (int i = 0; i < root.cutGroupModelList[rootId].cutOneList.Count; i++)
                    {
                        getFramNum++;
                    }
                }
                if ((ucSelectItemList == null) || (ucSelectItemList.Count == 0))
                {
                    throw new Exception("--答案反馈数量为0");
                }
                // Controls must number the images plus the check images reported by the GUI call.
                // For example, 8 images with one check image of each kind need 10 controls.
                if (ucSelectItemList.Count != (getFramNum + imgMixNum))
                {
                    throw new Exception("--答案反馈数量有误");
                }
                // Counts selected and unclear marks over every control, check images included, as
                // the web path does.
                for (int i = 0; i < ucSelectItemList.Count; i++)
                {
                    string tmpValue = ucSelectItemList[i].GetMyCheckTxt;
                    if (tmpValue == "选中")
                    {
                        myFrameNum++;
                    }
                    else if (tmpValue == "不明")
                    {
                        myFrameNum++;
                    }
                }
                // frameNum becomes imgNIndexList.Length plus the check-image count.
                frameNum += imgMixNum;//混图算报解错综合提交

                retSelValueList = new string[imgNIndexList.Length];
                for (int i = 0; i < imgNIndexList.Length; i++)
                {
                    string sourceImgIndex = imgNIndexList[i];
                    for (int j = 0; j < ucSelectItemList.Count; j++)
                    {
                        // Check images are skipped by their IsMix flag, not by the id suffix the
                        // web path uses.
                        if (ucSelectItemList[j].IsMix != 0)
                        {
                            //
                            continue;
                        }
                        //
                        string nd_Id = ucSelectItemList[j].imgNodeID;
                        // The mark text uses the same three words as the web page, so the mapping
                        // below is the same.
                        string nd_mycurrvalue = ucSelectItemList[j].GetMyCheckTxt;
                        //非混图部份
                        string tmp_imgIndex = ""; //对应图片索引
                        string tmp_SelecValue = ""; //选中映射的文件
                        string tmp_UnSelecValue = ""; //非选中映射的文件 
                        //
                        root.GetSelectOrUnSelectValue(nd_Id, out tmp_SelecValue, out tmp_UnSelecValue, out tmp_imgIndex);
                        // Only the first control whose resolved image index matches fills this
                        // answer slot. Slots with no match stay null.
                        if (sourceImgIndex == tmp_imgIndex)
                        {
                            string outChar = "";
                            // Selected gives the group's Vselect and empty gives its Vunselect.
                            // Unclear and any other text become "?".
                            if (nd_mycurrvalue == "选中")
                            {
                                outChar = tmp_SelecValue;
                            }
                            else if (nd_mycurrvalue == "空")
                            {
                                outChar = tmp_UnSelecValue;
                            }
                            else if (nd_mycurrvalue == "不明")
                            {
                                outChar = "?";
                            }
                            else
                            {
                                outChar = "?";
                            }
                            //
                            retSelValueList[i] = outChar;
                            break;
                        }
                    }
                }

                //结果上传
                int iti_1_imgNum = retSelValueList.Length + imgMixNum;
                // Image and frame totals are computed as in the web path, so both submit routes
                // report the same figures for the same marks.
                int iti_2_frameNum = frameNum;
                int iti_3_myFrameNum = myFrameNum;
                string itemFarstInfo = "";
                // The PC path calls RetSelItems with mode 2 and the token, passes
                // typistId_NoRightVer as the typist and uses the caller's EntryData. The job
                // buffer and action info are returned to the caller.
                var retBool = this.RetSelItems(pid, bid, retSelValueList, workName, typistId_NoRightVer,
                                 wllms, wlltime, out itemFarstInfo,
                                 iti_1_imgNum, iti_2_frameNum, ed, 2, token, out JobBuffBytes, out JobActInfo, imgMixNum, iti_3_myFrameNum);

                showSubmitInfo = itemFarstInfo;

                return retBool;
            }
            catch (Exception ex)
            {
                // Any failure, including the count checks, ends here with its message and a false
                // result.
                showSubmitInfo = ex.Message;
                return false;
            }
        }
        #endregion

    }
}
