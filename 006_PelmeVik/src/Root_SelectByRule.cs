/*
 * Models groups of image slices that the user marks, and renders each slice either as an HTML
 * fragment for a phone page or as a WinForms tri-state picker. Root_SelectByRule holds the groups.
 * Each CutGroupModel is keyed by tempID and ctrlNO, carries its own Vselect/Vunselect values and
 * lists its CutOne slices. A slice sizes itself from its image size and its own bodywidth string,
 * then emits markup or a picker whose imgNodeID is "UC_IMG_" plus imgNIndex.
 * GetSelectOrUnSelectValue searches for that same ID when a click comes back, and
 * Fun_CpuColumnCount reuses the slice sizes to decide how many fit across.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace PelmeVik
{
    public class Root_SelectByRule
    {
        /// <summary>
        /// Every lookup below walks this list in order, so when two groups match, the earlier one
        /// wins. Each group's cutOneList must be non-null for the nested loops to run.
        /// </summary>
        public List<Root_SelectByRule.CutGroupModel> cutGroupModelList = new List<CutGroupModel>();

        /// <summary>
        /// 手机端排版使用
        /// </summary>
        /// <returns>向下排版行数</returns>
        public int Fun_CpuColumnCount(string bodywidth)//名称为约定
        {
            // Any exception in the measuring loops is swallowed and the method answers 1. A group
            // whose cutOneList is null is one such case.
            try
            {
                int maxDivW = 0;
                // Finds the widest phone-layout slice across all groups. Each slice measures
                // itself with its own bodywidth field, not with the bodywidth argument passed
                // here.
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

                // A blank bodywidth keeps the 400 default. The inner catch keeps a non-numeric
                // value on that default instead of letting it reach the outer catch, which would
                // return 1.
                int tempBodyWidthByInt = 400;
                try
                {
                    if (bodywidth != "") tempBodyWidthByInt = Convert.ToInt32(bodywidth);
                }
                catch {}

                // 16 pixels are taken off the body width, each slice is counted with 4 extra
                // pixels, and integer division floors the result. Example: bodywidth "400" and a
                // widest slice of 93 give 384 / 97 = 3. With no slices at all, maxDivW stays 0 and
                // the result is 384 / 4 = 96.
                tempBodyWidthByInt = tempBodyWidthByInt - 16;
                return tempBodyWidthByInt / (maxDivW + 4);
            }
            catch
            {
                return 1;
            }
        }

        /// <summary>
        /// 编辑页设置用
        /// </summary>
        /// <param name="tempID"></param>
        /// <param name="ctrlNO"></param>
        /// <returns></returns>
        public CutGroupModel Find_CutGroupModel(int tempID, int ctrlNO)
        {

            // List.Find returns the first group whose tempID and ctrlNO both match, or null when
            // none does, so callers have to check for null.
            CutGroupModel DSh1 = this.cutGroupModelList.Find(delegate(CutGroupModel o) 
            {
                return o.tempID == tempID && o.ctrlNO == ctrlNO;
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
            // Stops at the first slice whose generated image ID equals imgNodeID. The two values
            // returned come from that slice's group, while imgNIndex comes from the slice itself.
            for (int i = 0; i < this.cutGroupModelList.Count; i++)
            {
                CutGroupModel tempCutGroupModel = this.cutGroupModelList[i];

                for (int j = 0; j < tempCutGroupModel.cutOneList.Count; j++)
                {
                    CutGroupModel.CutOne tempCutOne = tempCutGroupModel.cutOneList[j];
                    if (tempCutOne.MyImgID() == imgNodeID)
                    {
                        selectValue = tempCutGroupModel.Vselect;
                        unSelectValue = tempCutGroupModel.Vunselect;
                        imgNIndex = tempCutOne.imgNIndex;
                        return;
                    }
                }
            }

            // Reached only when no slice matched, so the out parameters are never handed back
            // unset; the caller gets this exception instead.
            throw new Exception("未找到切片选中时对应代表值");
        }
        /// <summary>
        /// One selectable group. tempID and ctrlNO identify it for Find_CutGroupModel, and
        /// Vselect/Vunselect are the values reported when any of its slices is clicked.
        /// </summary>
        public class CutGroupModel
        {
            /// <summary>
            /// 参考值
            /// </summary>
            public int tempID = -1;
            public int ctrlNO = -1;
            public string ShowTitle = "";

            public string Vselect = "";
            public string Vunselect = "";
            public string Hcode = "";
            public string Vcode = "";
            public int ctrlW = 0;//限制值
            public int ctrlH = 0;//限制值

            public List<CutOne> cutOneList;
            /// <summary>
            /// Builds a fresh list of the slices whose IsMix is 0, in their original order. Returns
            /// null when cutOneList itself is null.
            /// </summary>
            public List<CutOne> cutOneListNoMix_废除
            {
                get
                {
                    if (this.cutOneList != null)
                    {
                        List<CutOne>  cutOneListNoMix = new List<CutOne>();
                        for (int i = 0; i < this.cutOneList.Count; i++)
                        {
                            if (this.cutOneList[i].IsMix == 0) cutOneListNoMix.Add(this.cutOneList[i]);
                        }
                        return cutOneListNoMix;
                    }
                    return null; ;
                }
            }
            /// <summary>
            /// Complement of the property above: it keeps the slices with any non-zero IsMix and
            /// also returns null when cutOneList is null. Together the two lists split cutOneList
            /// with no overlap.
            /// </summary>
            public List<CutOne> cutOneListIsMix_废除
            {
                get
                {
                    if (this.cutOneList != null)
                    {
                        List<CutOne> cutOneListIsMix = new List<CutOne>();
                        for (int i = 0; i < this.cutOneList.Count; i++)
                        {
                            if (this.cutOneList[i].IsMix != 0) cutOneListIsMix.Add(this.cutOneList[i]);
                        }
                        return cutOneListIsMix;
                    }
                    return null; ;
                }
            }

            /// <summary>
            /// One image slice. imgNIndex is the suffix of both generated element IDs, and the
            /// bodywidth string sets the width the slice has to fit into.
            /// </summary>
            public class CutOne
            {
                /// <summary>
                /// 图片宽
                /// </summary>
                public int imgW = 0;
                public int imgH = 0;
                public int IsMix = 0;

                /// <summary>
                /// Returns a div sized by GetDivSize with the slice image stretched over it as a
                /// background. Inside it is a placeholder icon whose ID is MyImgID, so a click can
                /// be traced back through GetSelectOrUnSelectValue.
                /// </summary>
                public string GetImgItemHtml()
                {
                    int divW, divH;
                    GetDivSize(out divW, out divH);

                    // The click handler receives both imgNIndex and the image ID, each inside
                    // single quotes, and passes them to the page-side FunImgItemSelect function.
                    string onClick = " onclick=\"FunImgItemSelect('" + this.imgNIndex + "'," + "'" + this.MyImgID() + "')\" ";
                    // Replace removes every "~/" in the URL, not only a leading one.
                    string tempImgUrl = this.imgUrl.Replace("~/", "");

                    string rb = "<div id=\"" + this.MyDivID() + "\"" + " style=\"background:url(" + tempImgUrl + ") 0 0 no-repeat ; background-size:100% 100%; width: " + divW + "px;height:" + divH + "px " + "\" " + onClick + " >";
                    // myCurrValue starts with the same text that GetMyCheckTxt returns for state
                    // 0.
                    rb = rb + "<img id=\"" + this.MyImgID() + "\" src=\"picwlr/null24.png\" style=\"padding-top:6px;padding-left:10px\" myCurrValue=\"空\" />";//图片
                    rb = rb + "</div>";//一个切片结束
                    return rb;
                }
                /// <summary>
                /// Two-step fit for the phone layout. First the image shrinks to the available
                /// width, keeping its aspect ratio. Then its height is capped at 70 for square or
                /// landscape images and 150 for portrait ones, with the width scaled by the same
                /// ratio. Example: 800x600 with the default width becomes 384x288, then 93x70.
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
                    // An image narrower than the available width keeps its natural size; this step
                    // never enlarges it.
                    if (tempBodyWidthByInt >= this.imgW)
                    {
                        divW = this.imgW;
                        divH = this.imgH;
                    }
                    else
                    {
                        divW =tempBodyWidthByInt;//默认div宽为400;
                        // Convert.ToInt32 on a double rounds to the nearest integer, with exact
                        // halves going to the even number, rather than truncating.
                        divH =Convert.ToInt32((tempBodyWidthByInt * 1.0 / (this.imgW * 1.0)) * this.imgH);
                    }

                    // The early return means the height cap can only shrink a slice, never stretch
                    // it.
                    if (heightDivValue >= divH) return;
                    divW = Convert.ToInt32( (heightDivValue * 1.0 / (divH * 1.0)) * divW);
                    divH = heightDivValue;
                }


                public string imgNIndex = "";
                public string imgUrl = "";
                public string bodywidth = "";
                public int? IsNoMixImgIndex = null;
               
                /// <summary>
                /// The div ID and the image ID share the imgNIndex suffix. Two slices with the same
                /// imgNIndex therefore produce the same IDs, and GetSelectOrUnSelectValue matches
                /// only the first of them.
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
                /// Builds the desktop picker at the size from GetDivSizeWinFormPC and tags it with
                /// the same image ID the HTML uses, so GetSelectOrUnSelectValue resolves clicks
                /// from either front end.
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
                /// Same algorithm as GetDivSize, but with the height caps multiplied by 1.5: 105
                /// for square or landscape images and 225 for portrait ones. Example: a 200x300
                /// image fits the 384 width unchanged, and the ratio 225 / 300 then scales it to
                /// 150x225.
                /// </summary>
                private void GetDivSizeWinFormPC(out int divW, out int divH)
                {
                    bool isHdivBation = this.imgW >= this.imgH ? true : false;
                    int heightDivValue = isHdivBation ? Convert.ToInt32(70*1.5) : Convert.ToInt32(150*1.5);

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

                #region UC选择器

                /// <summary>
                /// Tri-state picker. ucPic shows the slice area with a border, ucIcon in its
                /// top-left corner shows the current state, and optional 1-pixel red panels frame
                /// ucPic.
                /// </summary>
                public class UC_WinFormSelectOne:Interface_UC_WinFormSelectOne
                {
                    /// <summary>
                    /// ucPic_Click and GetMyCheckTxt handle only the values 0, 1 and 2.
                    /// </summary>
                    public int MyCheck = 0;//0未选 1应选 2不明
                    public string imgNodeID = "";//关联图片节点Control的ID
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

                    public UC_WinFormSelectOne(int divW, int divH)
                    {
                        this.imgNodeID = "";

                        ucPic = new UserControl();
                        ucPic.Size = new Size(divW, divH);
                        ucPic.BorderStyle = BorderStyle.FixedSingle;
                        ucPic.Cursor = Cursors.Hand;
                        ucPic.BackColor = Color.Transparent;

                        ucIcon = new UserControl();
                        ucIcon.Size = new Size(32, 32);
                        ucIcon.Location = new Point(8, 8); ;
                        ucIcon.Cursor = Cursors.Hand;
                        ucIcon.BackgroundImageLayout = ImageLayout.None;//填充
                        ucIcon.BackgroundImage = PicRes.ResourcePic.null24;

                        ucPic.Controls.Add(ucIcon);
                        // Single and double clicks on either the area or the icon all go to the
                        // same handler, so each of these events advances the state one step.
                        ucPic.MouseClick += new MouseEventHandler(ucPic_Click);
                        ucIcon.MouseClick += new MouseEventHandler(ucPic_Click);
                        ucPic.MouseDoubleClick += new MouseEventHandler(ucPic_Click);
                        ucIcon.MouseDoubleClick += new MouseEventHandler(ucPic_Click);

                        // No red panels exist yet at this point, so this call has no effect here;
                        // it matters only after SetRedFrame has run.
                        this.BrToZ_RedFrame();
                    }

                    /// <summary>
                    /// Reacts to the left button only. It cycles the state 0 to 1 to 2 to 0, shows
                    /// the matching icon, then raises any red frame panels back to the top. A
                    /// MyCheck value outside 0 to 2 is left as it is and the icon is not changed.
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
                    /// Maps the state to its display text. Any other value, which is possible
                    /// because MyCheck is public, throws.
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
                        // Adds four 1-pixel red panels docked to the edges of ucPic, each brought
                        // to the front so it is drawn over the icon. Calling this again without
                        // ClearRedFrame adds a further set.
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
                        // Removes every red Panel. The i-- steps back because a removal shifts the
                        // next control into the current index. ucIcon is a UserControl, not a
                        // Panel, so it is never removed.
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
                        // Brings each red Panel to the front so the frame stays drawn above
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
