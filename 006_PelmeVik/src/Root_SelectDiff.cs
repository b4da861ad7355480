/*
 * Models groups of image slices for a marking task, and renders each slice as an HTML fragment for
 * a phone page or as a WinForms tri-state picker. Groups are found by MyLastAnswerStr. Whichever
 * slice is clicked, GetSelectOrUnSelectValue reports the fixed pair of class constants. Each
 * CutOne can parse TempID and CtrlNO out of its underscore-separated imgNIndex. The image ID built
 * from imgNIndex ties both the HTML element and the picker back to GetSelectOrUnSelectValue.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace PelmeVik
{
    public class Root_SelectDiff
    {
        public List<Root_SelectDiff.CutGroupModel> cutGroupModelList = new List<CutGroupModel>();

        public const string VhideItem = "";//无效代表值隐藏项,也是Fun_GetAllValueStr的占位符
        /// <summary>
        /// Every slice in every group reports these same two constants through
        /// GetSelectOrUnSelectValue.
        /// </summary>
        public const string VselectValue = "B";//切割选中后的代表值
        public const string VunSelectValue = "Y";//切割未选中后的代表值

        /// <summary>
        /// 参数初始化
        /// </summary>
        /// <param name="_IgnoreAnswerChar">选择题真实正确选项</param>
        public void InitParm(string _IgnoreAnswerChar,int _ctrlW,int _ctrlH)
        {
            // Sets all three parameters in one call. Until it runs, ctrlW and ctrlH keep their
            // initial -1.
            IgnoreAnswerChar = _IgnoreAnswerChar;
            ctrlW = _ctrlW;
            ctrlH = _ctrlH;
        }

        public string IgnoreAnswerChar = "";//选择题真实正确选项
        public int ctrlW = -1; 
        public int ctrlH = -1;

        /// <summary>
        /// 手机端排版使用
        /// </summary>
        /// <returns>向下排版行数</returns>
        public int Fun_CpuColumnCount(string bodywidth)//名称为约定
        {
            // Any exception while measuring, such as a group whose cutOneList is null, is
            // swallowed and the method answers 1.
            try
            {
                int maxDivW = 0;
                // Finds the widest phone-layout slice. Each slice is measured with its own
                // bodywidth field, not with the bodywidth argument.
                for (int i = 0; i < this.cutGroupModelList.Count; i++)
                {
                    for (int j = 0; j < this.cutGroupModelList[i].cutOneList.Count; j++)
                    {
                        int w = 0;
                        int h = 0;
                        this.cutGroupModelList[i].cutOneList[j].GetDivSize(out w, out h);
                        maxDivW = maxDivW > w ? maxDivW : w;
                    }
                }

                // A blank bodywidth keeps the 400 default. A non-numeric one is caught here, so it
                // also keeps the default instead of making the method return 1.
                int tempBodyWidthByInt = 400;
                try
                {
                    if (bodywidth != "") tempBodyWidthByInt = Convert.ToInt32(bodywidth);
                }
                catch {}

                // Takes 16 pixels off the width and adds 4 pixels to each slice, then divides with
                // integer division. Example: bodywidth "360" and a widest slice of 80 give 344 /
                // 84 = 4. With no slices the divisor is 4, so the count is never a division by
                // zero.
                tempBodyWidthByInt = tempBodyWidthByInt - 16;
                return tempBodyWidthByInt / (maxDivW + 4);
            }
            catch
            {
                return 1;
            }
        }

       
        /// <summary>
        ///  得到目标切割题对应CutGroupModel
        /// </summary>
        /// <param name="MyAnswerStr">图标答案</param>
        /// <returns></returns>
        public CutGroupModel Find_CutGroupModel(string MyAnswerStr)
        {
            // Returns the first group whose MyLastAnswerStr equals the argument, or null when none
            // does.
            CutGroupModel DSh1 = this.cutGroupModelList.Find(delegate(CutGroupModel o) 
            {
                return o.MyLastAnswerStr == MyAnswerStr;
            });

            return DSh1;   
        }

        /// <summary>
        /// 图片被点击后响应
        /// </summary>
        /// <param name="imgNodeID">图片结点ID</param>
        /// <param name="selectValue">选中返回值</param>
        /// <param name="unSelectValue">非选中返回值</param>
        /// <param name="imgNIndex">imgNIndex</param>
        public void GetSelectOrUnSelectValue(string imgNodeID, out string selectValue, out string unSelectValue, out string imgNIndex)
        {
            // Scans groups in list order and stops at the first slice whose generated image ID
            // equals imgNodeID.
            for (int i = 0; i < this.cutGroupModelList.Count; i++)
            {
                CutGroupModel tempCutGroupModel = this.cutGroupModelList[i];

                for (int j = 0; j < tempCutGroupModel.cutOneList.Count; j++)
                {
                    CutGroupModel.CutOne tempCutOne = tempCutGroupModel.cutOneList[j];
                    if (tempCutOne.MyImgID() == imgNodeID)
                    {
                        // The values come from the class constants, not from the group, so the
                        // group only matters for locating the slice.
                        selectValue = VselectValue;
                        unSelectValue = VunSelectValue;
                        imgNIndex = tempCutOne.imgNIndex;
                        return;
                    }
                }
            }

            // Reached only when no slice matched; the caller gets this exception instead of unset
            // out values.
            throw new Exception("未找到切片选中时对应代表值");
        }
        /// <summary>
        /// One group of slices. MyLastAnswerStr is the key Find_CutGroupModel matches on.
        /// </summary>
        public class CutGroupModel
        {
            public string MyLastAnswerStr = "";//图标答案，唯一标识
            public bool IsHideGroup = false;
            public List<CutOne> cutOneList;

          
            public class CutOne
            {
                /// <summary>
                /// 图片宽
                /// </summary>
                public int imgW = 0;
                public int imgH = 0;
                public int IsMix = 0;
                /// <summary>
                /// Parses the first underscore-separated field of imgNIndex and needs at least five
                /// fields, otherwise it throws. Example: "12_3_0_1_x" gives 12. A non-numeric first
                /// field makes Convert.ToInt32 throw a FormatException.
                /// </summary>
                public int TempID
                {
                    get
                    {
                        string[] m_ImgIDs = imgNIndex.Split('_');
                        //通用"TempID_ctrlNO_IndexX_IndexY_stu"
                        if (m_ImgIDs.Length >= 5)
                        {
                            int m_TempID = Convert.ToInt32(m_ImgIDs[0]);
                            return m_TempID;
                        }

                        throw new Exception("imgNIndex.Length not >= 5!");
                    }
                }


                /// <summary>
                /// Same parsing as TempID but returns the second field. For "12_3_0_1_x" it gives
                /// 3.
                /// </summary>
                public int CtrlNO
                {
                    get
                    {
                        string[] m_ImgIDs = imgNIndex.Split('_');
                        //通用"TempID_ctrlNO_IndexX_IndexY_stu"
                        if (m_ImgIDs.Length >= 5)
                        {
                            int m_CtrlNO = Convert.ToInt32(m_ImgIDs[1]);
                            return m_CtrlNO;
                        }

                        throw new Exception("imgNIndex.Length not >= 5!");
                    }
                }

                /// <summary>
                /// Both IDs use imgNIndex as their suffix, so a duplicate imgNIndex yields
                /// duplicate IDs and lookups match only the first slice.
                /// </summary>
                private string MyDivID()
                {
                    return "UC_DIV_" + this.imgNIndex;
                }
                public string MyImgID()
                {
                    return "UC_IMG_" + this.imgNIndex;
                }

                /// <summary>
                /// Returns a div of GetDivSize dimensions with the slice image stretched over it as
                /// a background, plus a placeholder icon that carries the MyImgID that clicks are
                /// resolved by.
                /// </summary>
                public string GetImgItemHtml()
                {
                    int divW, divH;
                    GetDivSize(out divW, out divH);

                    // Passes imgNIndex and the image ID, each single-quoted, to the page-side
                    // FunImgItemSelect function.
                    string onClick = " onclick=\"FunImgItemSelect('" + this.imgNIndex + "'," + "'" + this.MyImgID() + "')\" ";
                    // Every "~/" in the URL is removed, wherever it appears.
                    string tempImgUrl = this.imgUrl.Replace("~/", "");

                    string rb = "<div id=\"" + this.MyDivID() + "\"" + " style=\"background:url(" + tempImgUrl + ") 0 0 no-repeat ; background-size:100% 100%; width: " + divW + "px;height:" + divH + "px " + "\" " + onClick + " >";
                    // The initial myCurrValue text is the one GetMyCheckTxt gives for state 0.
                    rb = rb + "<img id=\"" + this.MyImgID() + "\" src=\"picwlr/null24.png\" style=\"padding-top:6px;padding-left:10px\" myCurrValue=\"空\" />";//图片
                    rb = rb + "</div>";//一个切片结束
                    return rb;
                }
                /// <summary>
                /// Shrinks the image to the available width while keeping its aspect ratio, then
                /// caps the height at 70 for square or landscape images or 150 for portrait ones,
                /// scaling the width to match. Example with the default width: 1000x200 becomes
                /// 384x77, then 349x70.
                /// </summary>
                public void GetDivSize(out int divW, out int divH)
                {
                    bool isHdivBation = this.imgW >= this.imgH ? true : false;
                    int heightDivValue = isHdivBation ? 70 : 150;

                    int tempBodyWidthByInt = 400;
                    try
                    {
                        if (bodywidth != "") tempBodyWidthByInt = Convert.ToInt32(bodywidth);
                    }
                    catch { }
                    tempBodyWidthByInt = tempBodyWidthByInt- 16;
                    // Images that already fit keep their natural size and are never enlarged.
                    if (tempBodyWidthByInt >= this.imgW)
                    {
                        divW = this.imgW;
                        divH = this.imgH;
                    }
                    else
                    {
                        divW =tempBodyWidthByInt;//默认div宽为400;
                        // Convert.ToInt32 rounds the double to the nearest integer, sending exact
                        // halves to the even number, instead of truncating.
                        divH =Convert.ToInt32((tempBodyWidthByInt * 1.0 / (this.imgW * 1.0)) * this.imgH);
                    }

                    // Leaves early when the height is within the cap, so this step can only shrink
                    // a slice.
                    if (heightDivValue >= divH) return;
                    divW = Convert.ToInt32( (heightDivValue * 1.0 / (divH * 1.0)) * divW);
                    divH = heightDivValue;
                }
                /// <summary>
                /// Builds the desktop picker at the size from GetDivSizeWinFormPC and tags it with
                /// the same image ID the HTML uses.
                /// </summary>
                public UC_WinFormSelectOne GetImgItemWinFormUC()
                {
                    int divW, divH;
                    this.GetDivSizeWinFormPC(out divW, out divH);

                    UC_WinFormSelectOne oneUc = new UC_WinFormSelectOne(divW,divH);
                    oneUc.imgNodeID = this.MyImgID();
                    oneUc.IsMix = this.IsMix;
                    return oneUc;

                }
                /// <summary>
                /// Same two-step fit with the height caps raised by 1.5 times to 105 and 225.
                /// Example: a 300x900 portrait image fits the 384 width unchanged, then 225 / 900
                /// scales it to 75x225.
                /// </summary>
                private void GetDivSizeWinFormPC(out int divW, out int divH)
                {
                    bool isHdivBation = this.imgW >= this.imgH ? true : false;
                    int heightDivValue = isHdivBation ? Convert.ToInt32(70 * 1.5) : Convert.ToInt32(150 * 1.5);

                    int tempBodyWidthByInt = 400;
                    try
                    {
                        if (bodywidth != "") tempBodyWidthByInt = Convert.ToInt32(bodywidth);
                    }
                    catch { }

                    tempBodyWidthByInt = tempBodyWidthByInt - 16;
                    if (tempBodyWidthByInt >= this.imgW)
                    {
                        divW = this.imgW;
                        divH = this.imgH;
                    }
                    else
                    {
                        divW = tempBodyWidthByInt;//默认div宽为400;
                        divH = Convert.ToInt32( (tempBodyWidthByInt * 1.0 / (this.imgW * 1.0)) * this.imgH);
                    }

                    if (heightDivValue >= divH) return;
                    divW = Convert.ToInt32((heightDivValue * 1.0 / (divH * 1.0)) * divW);
                    divH = heightDivValue;
                }

                public string imgNIndex = "";
                public string imgUrl = "";
                public string bodywidth = "";
                public int? IsNoMixImgIndex = null;

               
                #region UC选择器

                /// <summary>
                /// Tri-state picker. ucPic is the bordered slice area, ucIcon shows the state in
                /// its top-left corner, and optional 1-pixel red panels frame ucPic.
                /// </summary>
                public class UC_WinFormSelectOne : Interface_UC_WinFormSelectOne
                {
                    /// <summary>
                    /// Not initialised here, so it starts at 0 by the C# field default.
                    /// </summary>
                    public int MyCheck;//0未选 1应选 2不明
                    public string imgNodeID;//关联图片节点Control的ID
                    public int IsMix = 0;
                    public UserControl ucPic;
                    public UserControl ucIcon;

                    public UserControl Get_ucPic
                    {
                        get
                        {
                            return ucPic;
                        }
                    }

                    public UC_WinFormSelectOne(int divW,int divH)
                    {
                        this.imgNodeID = "";

                        ucPic = new UserControl();
                        ucPic.Size = new Size(divW,divH);
                        ucPic.BorderStyle = BorderStyle.FixedSingle;
                        ucPic.Cursor = Cursors.Hand;
                        ucPic.BackColor = Color.Transparent;

                        ucIcon = new UserControl();
                        ucIcon.Size = new Size(32,32);
                        ucIcon.Location = new Point(8, 8); ;
                        ucIcon.Cursor = Cursors.Hand;
                        ucIcon.BackgroundImageLayout = ImageLayout.None;//填充
                        ucIcon.BackgroundImage = PicRes.ResourcePic.null24;

                        ucPic.Controls.Add(ucIcon);
                        // Single and double clicks on the area or the icon all reach the same
                        // handler, and each such event advances the state once.
                        ucPic.MouseClick += new MouseEventHandler(ucPic_Click);
                        ucIcon.MouseClick += new MouseEventHandler(ucPic_Click);
                        ucPic.MouseDoubleClick += new MouseEventHandler(ucPic_Click);
                        ucIcon.MouseDoubleClick += new MouseEventHandler(ucPic_Click);

                        // No red panels have been added yet, so this call does nothing until
                        // SetRedFrame has run.
                        this.BrToZ_RedFrame();
                    }

                    /// <summary>
                    /// Only the left button counts. The state cycles 0 to 1 to 2 to 0, the matching
                    /// icon is shown, and any red panels are raised again. A value outside 0 to 2
                    /// is left unchanged.
                    /// </summary>
                    public void ucPic_Click(object sender, MouseEventArgs e)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            if (this.MyCheck == 0) MyCheck = 1;
                            else if (this.MyCheck == 1) MyCheck = 2;
                            else if (this.MyCheck == 2) MyCheck = 0;
                            if (this.MyCheck == 0) ucIcon.BackgroundImage = PicRes.ResourcePic.null24;
                            else if (this.MyCheck == 1) ucIcon.BackgroundImage = PicRes.ResourcePic.select32;
                            else if (this.MyCheck == 2) ucIcon.BackgroundImage = PicRes.ResourcePic.unknown32;
                            BrToZ_RedFrame();
                        }
                    }

                    /// <summary>
                    /// Any MyCheck other than 0, 1 or 2, which is possible since the field is
                    /// public, throws here.
                    /// </summary>
                    public string GetMyCheckTxt
                    {
                        get
                        {
                            if (this.MyCheck == 0) return "空";
                            else if (this.MyCheck == 1) return "选中";
                            else if (this.MyCheck == 2) return "不明";

                            throw new Exception("GetMyCheckTxt is Err!");
                        }
                    }

                    /// <summary>
                    /// 设置外围红框
                    /// </summary>
                    public void SetRedFrame()
                    {
                        // Adds one red 1-pixel panel per edge of ucPic and brings each to the
                        // front over the icon. Repeated calls without ClearRedFrame add extra
                        // sets.
                        Panel panel = new Panel();
                        panel.Dock = DockStyle.Top;
                        panel.Height = 1;
                        panel.BackColor = Color.Red;
                        this.ucPic.Controls.Add(panel);
                        panel.BringToFront();

                        Panel panelB = new Panel();
                        panelB.Dock = DockStyle.Bottom;
                        panelB.Height = 1;
                        panelB.BackColor = Color.Red;
                        this.ucPic.Controls.Add(panelB);
                        panelB.BringToFront();

                        Panel panelL = new Panel();
                        panelL.Dock = DockStyle.Left;
                        panelL.Width = 1;
                        panelL.BackColor = Color.Red;
                        this.ucPic.Controls.Add(panelL);
                        panelL.BringToFront();

                        Panel panelR = new Panel();
                        panelR.Dock = DockStyle.Right;
                        panelR.Width = 1;
                        panelR.BackColor = Color.Red;
                        this.ucPic.Controls.Add(panelR);
                        panelR.BringToFront();
                    }
                    public void ClearRedFrame()
                    {
                        // Removes each red Panel and steps i back, because removal shifts the next
                        // control into the current index. ucIcon is not a Panel, so it stays.
                        for (int i = 0; i < this.ucPic.Controls.Count; i++)
                        {
                            if (this.ucPic.Controls[i] is Panel && this.ucPic.Controls[i].BackColor == Color.Red)//如果不加Color.Red，选择后会出现选中红色光从左到右扫描
                            {
                                this.ucPic.Controls.Remove(this.ucPic.Controls[i]);
                                i--;
                            }
                        }
                    }
                    public void BrToZ_RedFrame()
                    {
                        // Raises each red Panel to the front so the frame remains visible above
                        // ucIcon.
                        for (int i = 0; i < this.ucPic.Controls.Count; i++)
                        {
                            if (this.ucPic.Controls[i] is Panel && this.ucPic.Controls[i].BackColor == Color.Red)
                            {
                                ucPic.Controls[i].BringToFront();
                            }
                        }
                    }
                }
                #endregion
            }
        }

    }
}
