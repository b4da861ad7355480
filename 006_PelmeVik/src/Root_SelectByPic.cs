/*
 * Keeps groups of image slices and turns each slice into either an HTML div or a pair of WinForms
 * controls that a user clicks to mark. Root_SelectByPic owns cutGroupModelList. Each CutGroupModel
 * carries a tempID/ctrlNO pair and a list of CutOne slices, and each slice's imgNIndex builds the
 * element ids "UC_DIV_…" and "UC_IMG_…". The same image id is copied into
 * UC_WinFormSelectOne.imgNodeID, which lets GetSelectOrUnSelectValue map a clicked control back to
 * its slice's imgNIndex. Fun_CpuColumnCount sizes a grid from the widest slice, and each WinForms
 * control keeps its mark in MyCheck, which clicks toggle against a tag read from a neighbouring
 * panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace PelmeVik
{
    public class Root_SelectByPic
    {
        /// <summary>
        /// Every method here reads this list. The lookups scan it in list order, so when two groups
        /// or slices match, the earlier one wins.
        /// </summary>
        public List<CutGroupModel> cutGroupModelList=new List<CutGroupModel>();
        /// <summary>
        /// Returns how many slices fit in one row of a page bodywidth pixels wide. Each cell takes
        /// the widest slice width (from GetDivSize) plus 4 pixels, and 16 pixels come off the body
        /// first. Example: bodywidth "800" and a widest slice of 96 give (800 - 16) / (96 + 4) = 7.
        /// An empty list leaves maxCol at 0, so an empty bodywidth gives (400 - 16) / 4 = 96.
        /// </summary>
        public int Fun_CpuColumnCount(string bodywidth)
        {
            try
            {
                int maxCol = 0;
                for (int i = 0; i < this.cutGroupModelList.Count; i++)
                {
                    for (int j = 0; j < this.cutGroupModelList[i].cutOneList.Count; j++)
                    {
                        int divW, divH;
                        this.cutGroupModelList[i].cutOneList[j].GetDivSize(out divW, out divH);
                        maxCol = (maxCol > divW ? maxCol : divW);
                    }
                }
                // The inner catch swallows a conversion error, so 400 stays in use when bodywidth
                // is empty or fails to parse. A null string passes the check, and Convert.ToInt32
                // turns it into 0, giving a width of -16.
                int bodyWidth = 400;
                try
                {
                    if (bodywidth != "")
                    {
                        bodyWidth = Convert.ToInt32(bodywidth);
                    }
                }
                catch
                {
                }
                bodyWidth = bodyWidth - 16;
                // Integer division rounds down. Any exception in the scan or here, such as a group
                // whose cutOneList is null, lands in the outer catch, and the method then reports
                // 1 column.
                return bodyWidth / (maxCol + 4);
            }
            catch
            {
                return 1;
            }
        }

        /// <summary>
        /// Returns the first group whose tempID and ctrlNO both match, or null when none does,
        /// because List.Find returns the default value.
        /// </summary>
        public CutGroupModel Find_CutGroupModel(int tempID, int ctrlNO)
        {
            CutGroupModel theResult = this.cutGroupModelList.Find(
                (CutGroupModel o) => { return (o.tempID == tempID && o.ctrlNO == ctrlNO); });
            return theResult;
        }
        /// <summary>
        /// Maps an element id such as "UC_IMG_5" back to the owning slice's imgNIndex ("5") by
        /// comparing it with each slice's MyImgID across all groups. It throws when no slice
        /// matches, so the id must be one produced by MyImgID, as UC_WinFormSelectOne.imgNodeID is.
        /// </summary>
        public void GetSelectOrUnSelectValue(string imgNodeID, out string imgNIndex)
        {
            for (int i1 = 0; i1 < this.cutGroupModelList.Count; i1++)
            {
                CutGroupModel theGroup1 = this.cutGroupModelList[i1];
                for (int j1 = 0; j1 < theGroup1.cutOneList.Count; j1++)
                {
                    CutGroupModel.CutOne theOneCut = theGroup1.cutOneList[j1];
                    if (theOneCut.MyImgID() == imgNodeID)
                    {
                        imgNIndex = theOneCut.imgNIndex;
                        return;
                    }
                }
            }
            throw new Exception("未找到切片选中时对应代表值");
        }


        /// <summary>
        /// 需被定义的数据
        /// </summary>
        public class CutGroupModel
        {
            public int ctrlW;
            public int ctrlH;
            /// <summary>
            /// tempID and ctrlNO stay -1 until assigned; together they form the key
            /// Find_CutGroupModel searches on.
            /// </summary>
            public int tempID=-1;
            public int ctrlNO=-1;

            /// <summary>
            /// Must be assigned before Fun_CpuColumnCount or GetSelectOrUnSelectValue scan the
            /// group. The two filtered properties below return null while it is null.
            /// </summary>
            public List<CutOne> cutOneList;
            /// <summary>
            /// Builds a new list on each read holding the slices whose IsMix is 0, in their
            /// original order. Adding to or removing from the returned list leaves cutOneList
            /// unchanged.
            /// </summary>
            public List<CutOne> cutOneListNoMix_废除
            {
                get
                {
                    if (this.cutOneList != null)
                    {
                        List<CutOne> rety = new List<CutOne>();
                        for (int i = 0; i < this.cutOneList.Count; i++)
                        {
                            if (this.cutOneList[i].IsMix == 0)
                            {
                                rety.Add(this.cutOneList[i]);
                            }
                        }
                        return rety;
                    }
                    return null;
                }
            }

            /// <summary>
            /// Counterpart of the property above, taking every slice with a non-zero IsMix, so any
            /// value other than 0 counts. Together the two split cutOneList into disjoint parts.
            /// </summary>
            public List<CutOne> cutOneListIsMix_废除
            {
                get
                {
                    if (this.cutOneList != null)
                    {
                        List<CutOne> rety = new List<CutOne>();
                        for (int i = 0; i < this.cutOneList.Count; i++)
                        {
                            if (this.cutOneList[i].IsMix != 0)
                            {
                                rety.Add(this.cutOneList[i]);
                            }
                        }
                        return rety;
                    }
                    return null;
                }
            }


            /// <summary>
            /// 需传递至客户端的数据的数据
            /// </summary>
            public class CutOne
            {
                /// <summary>
                /// Pixel size of the slice. GetDivSize and GetDivSizeWinFormPC return it unchanged,
                /// so the HTML div, the WinForms control and the column count all use the same
                /// size.
                /// </summary>
                public int imgW;
                public int imgH;
                /// <summary>
                /// Copied to the WinForms control. The filtered lists above only tell 0 apart from
                /// non-zero.
                /// </summary>
                public int IsMix;

                /// <summary>
                /// Produces one clickable div whose background is the slice image stretched to divW
                /// x divH, with a placeholder icon img inside. Clicking calls the page function
                /// FunImgItemSelect with imgNIndex and the img id. Example: imgNIndex "5" gives div
                /// "UC_DIV_5", img "UC_IMG_5" and onclick FunImgItemSelect('5','UC_IMG_5').
                /// </summary>
                public string GetImgItemHtml()
                {
                    int divW, divH;
                    GetDivSize(out divW, out divH);
                    string mySelectFun = " onclick=\"FunImgItemSelect('" + this.imgNIndex + "','" + this.MyImgID() + "')\" ";
                    // Every "~/" in the URL is removed, so an app-relative path like
                    // "~/pics/a.jpg" becomes "pics/a.jpg", relative to the page.
                    string strImgUrl = this.imgUrl.Replace("~/", "");
                    string htmlDivIn = "<div id=\"" + this.MyDivID() + "\" " +
                    "style=\"background:url(" + strImgUrl + ") 0 0 no-repeat ; " +
                    "background-size:100% 100%; " +
                    "width: " + divW + "px;" +
                    "height:" + divH + "px " + "\" " + mySelectFun + " >";
                    // The img starts with the empty-mark icon and a myCurrValue attribute set to a
                    // fixed initial string. Its id is what GetSelectOrUnSelectValue later
                    // resolves.
                    htmlDivIn += "<img id=\"" + this.MyImgID() + "\" src=\"picwlr/null24.png\" style=\"padding-top:6px;padding-left:10px\" " +
                        "myCurrValue=\"空\" " +
                        "/>";
                    htmlDivIn += "</div>";
                    return htmlDivIn;
                }
                public void GetDivSize(out int divW, out int divH)
                {

                    divW = this.imgW;
                    divH = this.imgH;
                }
                /// <summary>
                /// Key of the slice, from which the div and img ids are built. When two slices
                /// share a value, GetSelectOrUnSelectValue resolves the first one in list order.
                /// </summary>
                public string imgNIndex = "";
                private string MyDivID()
                {
                    return "UC_DIV_" + imgNIndex;
                }
                public string MyImgID()
                {
                    return "UC_IMG_" + imgNIndex;
                }
                public string imgUrl = "";
                public string bodywidth = "";

                /// <summary>
                /// Builds the WinForms counterpart of GetImgItemHtml at the same size. Copying
                /// MyImgID into imgNodeID lets a clicked control be traced back through
                /// GetSelectOrUnSelectValue.
                /// </summary>
                public UC_WinFormSelectOne GetImgItemWinFormUC()
                {
                    int divW, divH;
                    GetDivSizeWinFormPC(out divW, out divH);
                    UC_WinFormSelectOne itemResult = new UC_WinFormSelectOne(divW, divH);
                    itemResult.imgNodeID = this.MyImgID();
                    itemResult.IsMix =this.IsMix;
                    return itemResult;
                }


                public int? IsNoMixImgIndex = null;

                private void GetDivSizeWinFormPC(out int divW, out int divH)
                {
                    divW = this.imgW;
                    divH = this.imgH;
                }

                /// <summary>
                /// Pairs an outer control covering the slice area with a 32 x 32 mark icon inside
                /// it, and stores the current mark in MyCheck.
                /// </summary>
                public class UC_WinFormSelectOne : Interface_UC_WinFormSelectOne
                {
                    public UserControl ucPic;
                    public UserControl ucIcon;
                    /// <summary>
                    /// 0 means no mark; otherwise it holds the integer last read from the mark
                    /// panel's Tag.
                    /// </summary>
                    public int MyCheck;
                    public string imgNodeID;

                    public int IsMix;

                    public UserControl Get_ucPic
                    {
                        get { return this.ucPic; }
                    }

                    public UC_WinFormSelectOne(int divW, int divH)
                    {
                        this.imgNodeID = "";


                        // The outer control is transparent, with a single border and a hand
                        // cursor, and is sized to the slice.
                        this.ucPic = new UserControl();
                        this.ucPic.Size = new System.Drawing.Size(divW, divH);
                        this.ucPic.BorderStyle = BorderStyle.FixedSingle;
                        this.ucPic.Cursor = System.Windows.Forms.Cursors.Hand;
                        this.ucPic.BackColor = Color.Transparent;

                        this.ucIcon = new UserControl();
                        this.ucIcon.Size = new System.Drawing.Size(32, 32);
                        this.ucIcon.Location = new System.Drawing.Point(8, 8);
                        this.ucIcon.Cursor = System.Windows.Forms.Cursors.Hand;
                        this.ucIcon.BackgroundImageLayout = ImageLayout.None;
                        // Starts with the same empty-mark image that ucPic_Click restores when
                        // MyCheck returns to 0.
                        this.ucIcon.BackgroundImage = PicRes.ResourcePic.null24;

                        this.ucPic.Controls.Add(this.ucIcon);

                        // Clicks and double-clicks on both the outer control and the icon go to
                        // one handler. Clicking the icon therefore marks the slice too, and a
                        // quick second click, which WinForms reports as a double-click, still
                        // toggles.
                        this.ucPic.MouseClick += new MouseEventHandler(ucPic_Click);
                        this.ucIcon.MouseClick += new MouseEventHandler(ucPic_Click);
                        this.ucPic.MouseDoubleClick += new MouseEventHandler(ucPic_Click);
                        this.ucIcon.MouseDoubleClick += new MouseEventHandler(ucPic_Click);
                        this.BrToZ_RedFrame();
                    }

                    /// <summary>
                    /// Toggles the mark on a left-button press. When the control sits in a row of
                    /// the container named tableLayoutPanel_Canvas, it reads the integer Tag of
                    /// pnMarkType2428 from the control before that row. The same value clears the
                    /// mark and any other value replaces it. Example: MyCheck 0 and Tag "24282" set
                    /// 24282; a second click with the same Tag sets 0; a click after the Tag
                    /// becomes "24281" switches straight to 24281.
                    /// </summary>
                    public void ucPic_Click(object sender, MouseEventArgs e)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            // Outside that container the mark stays as it is, and only the icon
                            // refresh below runs.
                            if (this.Get_ucPic.Parent.Parent.Name == "tableLayoutPanel_Canvas")
                            {
                                // The group's header (with its mark panel) is the control added just
                                // before the group's image row.
                                Control[] ctrl2 = this.Get_ucPic.Parent.Parent.Controls[this.Get_ucPic.Parent.Parent.Controls.GetChildIndex(this.Get_ucPic.Parent) - 1].Controls.Find("pnMarkType2428", true);
                                if (ctrl2 != null && ctrl2.Length > 0)
                                {
                                    // Tag must hold an integer string, or Convert.ToInt32 throws.
                                    string strTag = ctrl2[0].Tag.ToString();
                                    int number2428 = Convert.ToInt32(strTag);
                                    if (this.MyCheck == number2428)
                                    {
                                        this.MyCheck = 0;
                                    }
                                    else
                                    {
                                        this.MyCheck = number2428;
                                    }

                                }
                            }
                            // 0 shows the empty image and each of the four listed values picks its
                            // own icon. Any other non-zero value keeps the icon already shown.
                            if (this.MyCheck == 0)
                            {
                                this.ucIcon.BackgroundImage = PicRes.ResourcePic.null24;
                            }
                            else
                            {
                                if (this.MyCheck == 24281)
                                {
                                    this.ucIcon.BackgroundImage = PicRes.ResourcePic._24281_32;
                                }
                                else
                                    if (this.MyCheck == 24282)
                                    {
                                        this.ucIcon.BackgroundImage = PicRes.ResourcePic._24282_32;
                                    }
                                    else
                                        if (this.MyCheck == 24283)
                                        {
                                            this.ucIcon.BackgroundImage = PicRes.ResourcePic._24283_32;
                                        }
                                        else
                                            if (this.MyCheck == 24284)
                                            {
                                                this.ucIcon.BackgroundImage = PicRes.ResourcePic._24284_32;
                                            }
                            }
                            // Raises any red border panels to the top of the z-order so they stay
                            // drawn over the icon.
                            this.BrToZ_RedFrame();
                        }
                    }

                    /// <summary>
                    /// Text form of MyCheck, which is "0" when unmarked.
                    /// </summary>
                    public string GetMyCheckTxt
                    {
                        get
                        {
                            return this.MyCheck.ToString();
                        }
                    }

                    /// <summary>
                    /// Draws a red border by docking four 1-pixel red panels to the edges of ucPic.
                    /// Each call adds another four, and they stack until ClearRedFrame removes
                    /// them.
                    /// </summary>
                    public void SetRedFrame()
                    {
                        Panel pl0 = new Panel();
                        pl0.Dock = DockStyle.Top;
                        pl0.Height = 1;
                        pl0.BackColor = Color.Red;
                        this.ucPic.Controls.Add(pl0);
                        pl0.BringToFront();

                        Panel pl1 = new Panel();
                        pl1.Dock = DockStyle.Bottom;
                        pl1.Height = 1;
                        pl1.BackColor = Color.Red;
                        this.ucPic.Controls.Add(pl1);
                        pl1.BringToFront();

                        Panel pl2 = new Panel();
                        pl2.Dock = DockStyle.Left;
                        pl2.Width = 1;
                        pl2.BackColor = Color.Red;
                        this.ucPic.Controls.Add(pl2);
                        pl2.BringToFront();


                        Panel pl3 = new Panel();
                        pl3.Dock = DockStyle.Right;
                        pl3.Width = 1;
                        pl3.BackColor = Color.Red;
                        this.ucPic.Controls.Add(pl3);
                        pl3.BringToFront();
                    }

                    /// <summary>
                    /// Removes every Panel child whose BackColor is red. That covers the panels
                    /// SetRedFrame adds and leaves the icon, a UserControl, in place.
                    /// </summary>
                    public void ClearRedFrame()
                    {
                        for (int i = 0; i < this.ucPic.Controls.Count; i++)
                        {
                            if (this.ucPic.Controls[i] is Panel && this.ucPic.Controls[i].BackColor == Color.Red)
                            {
                                this.ucPic.Controls.Remove(this.ucPic.Controls[i]);
                                // Removing a control shifts the next one into index i, so i steps
                                // back to check that slot again.
                                i--;
                            }
                        }
                    }
                    /// <summary>
                    /// Raises each red border panel above its siblings; when there are none, as in
                    /// the constructor, nothing changes.
                    /// </summary>
                    public void BrToZ_RedFrame()
                    {
                        for (int i = 0; i < this.ucPic.Controls.Count; i++)
                        {
                            if (this.ucPic.Controls[i] is Panel && this.ucPic.Controls[i].BackColor == Color.Red)
                            {
                                this.ucPic.Controls[i].BringToFront();
                            }
                        }
                    }
                }
            }
        }
    }
}
