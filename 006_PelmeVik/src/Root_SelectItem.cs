/*
 * Builds the selectable image-slice items for a picking task and maps a chosen item back to its
 * values. Root_SelectItem holds groups keyed by tempID and ctrlNO, and each group holds a list of
 * CutOne slices. A slice renders either as an HTML div with a clickable icon or as a WinForms
 * UC_WinFormSelectOne control pair; both are sized by scaling the slice to a body width and then
 * capping its height. Both renderings carry the ID built by MyImgID, and GetSelectOrUnSelectValue
 * uses that ID to find the slice and return its select and unselect values with its group
 * settings. Fun_CpuColumnCount uses the widest web-sized slice to decide how many columns fit.
 */
using System;
using System.Collections.Generic;

namespace PelmeVik
{
    public class Root_SelectItem
    {
        /// <summary>
        /// Callers fill this before any lookup. Every method here walks it in list order, so when
        /// two slices share an ID, or two groups share a key pair, the earlier entry wins.
        /// </summary>
        public List<CutGroupModel> cutGroupModelList = new List<CutGroupModel>();
        /// <summary>
        /// Returns how many slice columns fit across the page: the body width less 16, divided by
        /// the widest GetDivSize width plus 4. For example, bodywidth "800" and a widest slice of
        /// 96 give (800-16)/(96+4) = 7. With no slices maxW stays 0 and the result is bodyW/4. Any
        /// exception in the outer block returns 1.
        /// </summary>
        public int Fun_CpuColumnCount(string bodywidth)//ok
        {
            try
            {
                int maxW = 0;
                for (int i = 0; i < cutGroupModelList.Count; i++)
                {
                    for (int j = 0; j < cutGroupModelList[i].cutOneList.Count; j++)
                    {
                        int divW = 0; int divH = 0;
                        // Each slice sizes itself from its own bodywidth field, not from this
                        // method's argument, so the two widths can differ.
                        cutGroupModelList[i].cutOneList[j].GetDivSize(out divW, out divH);
                        maxW = (maxW > divW ? maxW : divW);
                    }
                }
                int bodyW = 400;
                // Blank or non-numeric text keeps the 400 default, because the conversion error is
                // swallowed here.
                try
                {
                    if (bodywidth != "")
                    {
                        bodyW = Convert.ToInt32(bodywidth);
                    }
                }
                catch { }
                bodyW = bodyW - 16;

                int col = bodyW / (maxW + 4);

                return col;
            }
            catch
            {
                return 1;
            }
        }

        /// <summary>
        /// Returns the first group whose tempID and ctrlNO both match, or null when List.Find finds
        /// none.
        /// </summary>
        public CutGroupModel Find_CutGroupModel(int tempID, int ctrlNO)//ok
        {
            CutGroupModel one = this.cutGroupModelList.Find(o => { return o.tempID == tempID && o.ctrlNO == ctrlNO; });
            return one;

        }
        /// <summary>
        /// Finds the slice whose MyImgID equals imgNodeID and copies out its select and unselect
        /// values, its index pair, its group's OutType and InputType, and the number of entries in
        /// its group's dAreaDef. It stops at the first match. When nothing matches it throws, so
        /// callers never see partly assigned outputs.
        /// </summary>
        public void GetSelectOrUnSelectValue(string imgNodeID, out string selectValue, out string unSelectValue,out string imgNIndex,out int subDAreaIndex,out string OutType,out string InputType,out int valueArrayNum)
        {
            for (int i = 0; i < this.cutGroupModelList.Count; i++)
            {
                CutGroupModel cutGraoupModel = this.cutGroupModelList[i];
                for (int j = 0; j < cutGraoupModel.cutOneList.Count; j++)
                {
                    CutGroupModel.CutOne cutOne = cutGraoupModel.cutOneList[j];
                    if (cutOne.MyImgID() == imgNodeID)
                    {
                        {
                            selectValue = cutOne.Vselect;
                            unSelectValue = cutOne.Vunselect;
                            imgNIndex = cutOne.imgNIndex;
                            subDAreaIndex = cutOne.subDAreaIndex;
                            OutType = cutGraoupModel.OutType;
                            InputType = cutGraoupModel.InputType;
                            valueArrayNum = cutGraoupModel.dAreaDef.Count;
                            return;
                        }
                    }
                }
            }
            throw new Exception("未找到切片选中时对应代表值");
        }
        /// <summary>
        /// Groups the slices of one template and control number. The dAreaDef entry count is
        /// reported as the value array size for every slice in the group.
        /// </summary>
        public class CutGroupModel
        {
            public int tempID = -1;
            public int ctrlNO = -1;
            public List<string[]> dAreaDef;
            public string OutType = "";
            public string InputType = "";
            public List<CutOne> cutOneList;
            /// <summary>
            /// One image slice: its image URL and size, its cut offset, the values reported when it
            /// is selected or unselected, and the body width used for scaling.
            /// </summary>
            public class CutOne
            {
                public string imgNIndex = "";
                public int subDAreaIndex = -1;
                public string imgUrl = "";

                public int imgW, imgH;
                public int isCut;
                public int cutX, cutY;
                public string Vselect = "";
                public string Vunselect = "";

                public string bodywidth = "";

                public System.Drawing.Image fullImg;
                /// <summary>
                /// Returns a new array on every read, ordered as cut X, cut Y, image width, image
                /// height.
                /// </summary>
                public int[] areaFrameXYWH
                {
                    get
                    {
                        int[] s = new int[4] { cutX, cutY, imgW, imgH };
                        return s;
                    }
                }

                #region ok
                /// <summary>
                /// ok前端切片选择区OK
                /// </summary>
                public string GetImgItemHtml()
                {
                    // Builds the web markup: a div that shows the slice image as its background at
                    // the scaled size and wraps a placeholder icon img. A click calls the page's
                    // FunImgItemSelect with the slice's imgNIndex and the img ID.
                    int width = 0;
                    int heigth = 0;
                    GetDivSize(out width, out heigth);
                    // Height is raised to at least 38 pixels. Width is left as scaled.
                    if (heigth < 38)
                        heigth = 38;
                    string divcontrl = " onclick=\"FunImgItemSelect('" + this.imgNIndex + "','" + MyImgID() + "')\" ";
                    // The ASP.NET application-root prefix "~/" is removed so the URL is used
                    // relative to the page.
                    string urlStr = this.imgUrl.Replace("~/", "");
                    string ostr = "<div id=\"" + MyDivID() + "\" style=\"background:url(" + urlStr + ") 0 0 no-repeat ;" + "width: " + width + "px;height:" + heigth + "px\" " + divcontrl + " >";
                    // The img carries the same ID that GetSelectOrUnSelectValue matches. It starts
                    // with myCurrValue set to the text that GetMyCheckTxt returns for state 0.
                    ostr += "<img id=\"" + MyImgID() + "\" src=\"picwlr/null24.png\" style=\"padding-top:6px;padding-left:10px\" myCurrValue=\"空\" />";

                    ostr += "</div>";
                    return ostr;
                }

                /// <summary>
                /// Web sizing. If the image fits in the body width (default 400, minus 16), its
                /// size is kept; otherwise it is scaled to that width with its aspect ratio kept.
                /// The height is then capped at 70 for images at least as wide as tall, or 150 for
                /// taller ones, and the width shrinks by the same factor. Example: a 600x200 image
                /// with a blank bodywidth becomes 384 wide and 384/600*200 = 128 high, then is
                /// capped to 70 high and 70/128*384 = 210 wide.
                /// </summary>
                public void GetDivSize(out int divW, out int divH)
                {
                    bool isHorizontalImg = imgW >= imgH;
                    int maxDivWH = isHorizontalImg ? 70 : 150;

                    int bodyW = 400;
                    try
                    {
                        if (bodywidth != "")
                        {
                            bodyW = Convert.ToInt32(bodywidth);
                        }
                    }
                    catch { }
                    bodyW = bodyW - 16;
                    //div的长比div的高宽不大时，div最宽不超过150时
                    if (bodyW >= imgW)
                    {
                        divW = imgW;
                        divH = imgH;
                    }
                    else
                    {
                        divW = bodyW;
                        // Computed in double; Convert.ToInt32 rounds to the nearest integer, and
                        // halves go to the even one.
                        divH = Convert.ToInt32((bodyW * 1.0 / (imgW * 1.0) * imgH));
                    }
                    if (maxDivWH < divH)
                    {
                        divW = Convert.ToInt32(maxDivWH * 1.0 / (divH * 1.0) * divW);
                        divH = maxDivWH;
                    }
                }
                /// <summary>
                /// Div and img IDs both combine imgNIndex and subDAreaIndex, so that pair must be
                /// unique across all groups for a lookup to reach the right slice.
                /// </summary>
                private string MyDivID()//ok
                {
                    string str = "UC_DIV_" + imgNIndex + "_" + subDAreaIndex;
                    return str;
                }
                public string MyImgID()//ok
                {
                    string str = "UC_IMG_" + imgNIndex + "_" + subDAreaIndex;
                    return str;
                }
                #endregion

                #region Winform图片控件选择
                /// <summary>
                /// Builds the desktop counterpart: a control pair sized by the PC rules, linked
                /// back to this slice, and keyed with the same ID as the web img.
                /// </summary>
                public UC_WinFormSelectOne GetImgItemWinFormUC()
                {
                    int s_divW = 0;
                    int s_divH = 0;
                    this.GetDivSizeWinFormPC(out s_divW, out s_divH);

                    UC_WinFormSelectOne selectOne = new UC_WinFormSelectOne(s_divW, s_divH)
                    {
                        GetCutOne = this,
                        imgNodeID = MyImgID()//ok
                    };

                    return selectOne;
                }
                /// <summary>
                /// 前端切片选择区OK-PC
                /// </summary>
                private void GetDivSizeWinFormPC(out int divW, out int divH)
                {
                    // Same steps as GetDivSize, but the height cap is 105 for wide images and 225
                    // for tall ones. Example: a 100x300 image with a blank bodywidth fits in 384,
                    // so it stays 100x300; it is then capped to 225 high and 225/300*100 = 75
                    // wide.
                    bool isHorizontalImg = imgW >= imgH;
                    double d105 = 105;
                    double d225 = 225;
                    int maxDivWH = isHorizontalImg ? Convert.ToInt32(d105) : Convert.ToInt32(d225);

                    int bodyW = 400;
                    try
                    {
                        if (bodywidth != "")
                        {
                            bodyW = Convert.ToInt32(bodywidth);
                        }
                    }
                    catch { }
                    bodyW = bodyW - 16;
                    //w105 h225
                    if (bodyW >= imgW)
                    {
                        divW = imgW;
                        divH = imgH;
                    }
                    else
                    {
                        divW = bodyW;
                        divH = Convert.ToInt32((bodyW * 1.0 / (imgW * 1.0) * imgH));
                    }
                    if (maxDivWH < divH)
                    {
                        divW = Convert.ToInt32(maxDivWH * 1.0 / (divH * 1.0) * divW);
                        divH = maxDivWH;
                    }
                }
                /// <summary>
                /// Desktop selection item. ucPic covers the slice area and holds ucIcon, whose
                /// image shows the three-state MyCheck. Hovering raises ShowOrCloseFullImg with
                /// true, and leaving raises it with false.
                /// </summary>
                public class UC_WinFormSelectOne : Interface_UC_WinFormSelectOne
                {
                    public System.Windows.Forms.UserControl ucPic;
                    public System.Windows.Forms.UserControl ucIcon;
                    /// <summary>
                    /// Selection state 0, 1 or 2. Left clicks cycle it, and GetMyCheckTxt reads it.
                    /// </summary>
                    public int MyCheck;
                    public string imgNodeID;
                    public CutOne GetCutOne;
                    #region Interface_UC_WinFormSelectOne
                    public System.Windows.Forms.UserControl Get_ucPic { get { return ucPic; } }
                    public System.Windows.Forms.UserControl Get_ucIcon { get { return ucIcon; } }
                    private Action<bool> ShowOrCloseFullImg_Event;
                    #endregion
                    /// <summary>
                    /// Handlers are kept in a private delegate and combined or removed by hand. The
                    /// mouse handlers invoke it only when at least one handler is attached.
                    /// </summary>
                    public event Action<bool> ShowOrCloseFullImg
                    {
                        add
                        {
                            this.ShowOrCloseFullImg_Event = (Action<bool>)Delegate.Combine(this.ShowOrCloseFullImg_Event, value);
                        }
                        remove
                        {
                            this.ShowOrCloseFullImg_Event = (Action<bool>)Delegate.Remove(this.ShowOrCloseFullImg_Event, value);
                        }
                    }

                    /// <summary>
                    /// Both controls get the same click, double-click, enter and leave handlers, so
                    /// acting on the icon works like acting on the picture. The icon starts at
                    /// 32x32, offset by 8 pixels, showing the state 0 image.
                    /// </summary>
                    public UC_WinFormSelectOne(int divW, int divH)
                    {
                        imgNodeID = "";
                        ucPic = new System.Windows.Forms.UserControl();
                        ucPic.Size = new System.Drawing.Size(divW, divH);
                        ucPic.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                        ucPic.Cursor = System.Windows.Forms.Cursors.Hand;
                        ucPic.BackColor = System.Drawing.Color.Transparent;
                        ucIcon = new System.Windows.Forms.UserControl();
                        ucIcon.Size = new System.Drawing.Size(32, 32);
                        ucIcon.Location = new System.Drawing.Point(8, 8);
                        ucIcon.Cursor = System.Windows.Forms.Cursors.Hand;
                        ucIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
                        ucIcon.BackgroundImage = PicRes.ResourcePic.null24;
                        ucPic.Controls.Add(ucIcon);
                        ucPic.MouseClick += new System.Windows.Forms.MouseEventHandler(ucPic_Click);
                        ucIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(ucPic_Click);
                        ucPic.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(ucPic_Click);
                        ucIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(ucPic_Click);
                        ucPic.MouseEnter += new EventHandler(ucPic_MouseEnter);
                        ucPic.MouseLeave += new EventHandler(ucPic_MouseLeave);
                        ucIcon.MouseEnter += new EventHandler(ucPic_MouseEnter);
                        ucIcon.MouseLeave += new EventHandler(ucPic_MouseLeave);

                        this.BrToZ_RedFrame();
                    }
                    /// <summary>
                    /// Shrinks the icon to IconW pixels square (28 by default), moves it to the
                    /// top-left corner with zoomed scaling, and then lifts any red border panels
                    /// back above it.
                    /// </summary>
                    public void ChangeIconToSmall(int IconW = 28)
                    {
                        ucIcon.Size = new System.Drawing.Size(IconW, IconW);
                        ucIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
                        ucIcon.Location = new System.Drawing.Point(1, 1);
                        this.BrToZ_RedFrame();
                    }
                    /// <summary>
                    /// Left button only. Advances MyCheck from 0 to 1, 1 to 2 and 2 back to 0, and
                    /// swaps the icon image to match. Any other MyCheck value is left as it is, and
                    /// the icon stays unchanged. Raising both controls and then the red panels
                    /// keeps the border visible on top.
                    /// </summary>
                    public void ucPic_Click(object sender, System.Windows.Forms.MouseEventArgs e)
                    {
                        if (e.Button == System.Windows.Forms.MouseButtons.Left)
                        {
                            if (MyCheck == 0)
                            {
                                MyCheck = 1;
                            }
                            else if (MyCheck == 1)
                            {
                                MyCheck = 2;
                            }
                            else if (MyCheck == 2)
                            {
                                MyCheck = 0;
                            }
                            if (MyCheck == 0)
                            {
                                ucIcon.BackgroundImage = PicRes.ResourcePic.null24;
                            }
                            else if (MyCheck == 1)
                            {
                                ucIcon.BackgroundImage = PicRes.ResourcePic.select32;
                            }
                            else if (MyCheck == 2)
                            {
                                ucIcon.BackgroundImage = PicRes.ResourcePic.unknown32;
                            }
                            ucPic.BringToFront();
                            ucIcon.BringToFront();
                            this.BrToZ_RedFrame();
                        }
                    }
                    /// <summary>
                    /// Entering either control asks listeners to show the full image.
                    /// </summary>
                    private void ucPic_MouseEnter(object sender, EventArgs e)
                    {
                        if (this.ShowOrCloseFullImg_Event != null)
                        {
                            this.ShowOrCloseFullImg_Event.Invoke(true);
                        }
                    }
                    /// <summary>
                    /// Moving between the two controls is not treated as leaving. Going from ucPic
                    /// onto the icon, or from the icon to a point still inside ucPic's screen
                    /// rectangle, keeps the full image shown. Listeners get false only when the
                    /// cursor is outside the other control's bounds. The comparisons are strict, so
                    /// edge pixels count as outside.
                    /// </summary>
                    private void ucPic_MouseLeave(object sender, EventArgs e)
                    {
                        if (this.ShowOrCloseFullImg_Event != null)
                        {
                            System.Drawing.Point MousePt = System.Windows.Forms.Control.MousePosition;
                            System.Drawing.Point ucIconP1 = this.ucPic.PointToScreen(this.ucIcon.Location);
                            System.Drawing.Point ucIconP2 = this.ucPic.PointToScreen(new System.Drawing.Point(this.ucIcon.Location.X + this.ucIcon.Width, this.ucIcon.Location.Y + this.ucIcon.Size.Width));
                            System.Drawing.Point ucPicP1 = this.ucPic.PointToScreen(new System.Drawing.Point(0, 0));
                            System.Drawing.Point ucPicP2 = this.ucPic.PointToScreen(new System.Drawing.Point(this.ucPic.Width, this.ucPic.Height));

                            bool smallShowBig = false;
                            if (sender == this.ucPic && (ucIconP1.X < MousePt.X && MousePt.X < ucIconP2.X && ucIconP1.Y < MousePt.Y && MousePt.Y < ucIconP2.Y))
                            {
                                smallShowBig = true;
                            }
                            if (sender == this.ucIcon && (ucPicP1.X < MousePt.X && MousePt.X < ucPicP2.X && ucPicP1.Y < MousePt.Y && MousePt.Y < ucPicP2.Y))
                            {
                                smallShowBig = true;
                            }
                            if (smallShowBig == false)
                            {
                                this.ShowOrCloseFullImg_Event.Invoke(false);
                            }
                        }
                    }
                    /// <summary>
                    /// Returns "空", "选中" or "不明" for states 0, 1 and 2. Any other value throws.
                    /// </summary>
                    public string GetMyCheckTxt
                    {
                        get
                        {
                            if (MyCheck == 0)
                            {
                                return "空";
                            }
                            else if (MyCheck == 1)
                            {
                                return "选中";
                            }
                            else if (MyCheck == 2)
                            {
                                return "不明";
                            }
                            else
                            {
                                throw new Exception("GetMyCheckTxt is Err!");
                            }
                        }
                    }
                    /// <summary>
                    /// Draws a one-pixel red border from four panels docked to the four edges. Each
                    /// call adds four more panels; ClearRedFrame removes all of them, because it
                    /// matches by type and red color.
                    /// </summary>
                    public void SetRedFrame()
                    {
                        System.Windows.Forms.Panel p1 = new System.Windows.Forms.Panel();
                        p1.Dock = System.Windows.Forms.DockStyle.Top;
                        p1.Height = 1;
                        p1.BackColor = System.Drawing.Color.Red;
                        ucPic.Controls.Add(p1);
                        p1.BringToFront();

                        System.Windows.Forms.Panel p2 = new System.Windows.Forms.Panel();
                        p2.Dock = System.Windows.Forms.DockStyle.Bottom;
                        p2.Height = 1;
                        p2.BackColor = System.Drawing.Color.Red;
                        ucPic.Controls.Add(p2);
                        p2.BringToFront();

                        System.Windows.Forms.Panel p3 = new System.Windows.Forms.Panel();
                        p3.Dock = System.Windows.Forms.DockStyle.Left;
                        p3.Width = 1;
                        p3.BackColor = System.Drawing.Color.Red;
                        ucPic.Controls.Add(p3);
                        p3.BringToFront();

                        System.Windows.Forms.Panel p4 = new System.Windows.Forms.Panel();
                        p4.Dock = System.Windows.Forms.DockStyle.Right;
                        p4.Width = 1;
                        p4.BackColor = System.Drawing.Color.Red;
                        ucPic.Controls.Add(p4);
                        p4.BringToFront();
                    }
                    /// <summary>
                    /// Steps back one index after each removal, because the collection shifts down
                    /// and the next control would otherwise be skipped.
                    /// </summary>
                    public void ClearRedFrame()
                    {
                        for (int i = 0; i < ucPic.Controls.Count; i++)
                        {
                            if (this.ucPic.Controls[i] is System.Windows.Forms.Panel && this.ucPic.Controls[i].BackColor == System.Drawing.Color.Red)
                            {
                                this.ucPic.Controls.Remove(this.ucPic.Controls[i]);
                                i--;
                            }
                        }
                    }
                    /// <summary>
                    /// Lifts every red panel to the top of ucPic's z-order. It is called after
                    /// anything that brings the icon forward.
                    /// </summary>
                    public void BrToZ_RedFrame()
                    {
                        for (int i = 0; i < ucPic.Controls.Count; i++)
                        {
                            if (this.ucPic.Controls[i] is System.Windows.Forms.Panel && this.ucPic.Controls[i].BackColor == System.Drawing.Color.Red)
                            {
                                this.ucPic.Controls[i].BringToFront();
                            }
                        }
                    }

                }
                #endregion
            }
        }
    }

}
