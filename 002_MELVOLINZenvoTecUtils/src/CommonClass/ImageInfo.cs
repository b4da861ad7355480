namespace MELVOLIN.ZenvoTec.Utils.CommonClass
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    /// <summary>
    /// 單筆Image資料
    /// </summary>
    class ImageInfo
    {
        XmlDocument m_Doc = null;
        XmlNode m_ImageNode = null;
        List<ImageD> imageDList = new List<ImageD>();
        ImgChkNode m_imgChk = null;
        string m_FV = "";
        /// <summary>
        /// Wraps one image element: every "D" child becomes an ImageD and any other child except FV
        /// becomes the check node, so the last such child is the one kept.
        /// </summary>
        public ImageInfo(XmlDocument doc, XmlNode imageNode)
        {
            m_Doc = doc;
            m_ImageNode = imageNode;
            foreach (XmlNode imageChildNode in m_ImageNode.ChildNodes)
            {
                if (imageChildNode.Name.Equals("D"))
                {
                    imageDList.Add(new ImageD(m_Doc, imageChildNode));
                }
                else if (!imageChildNode.Name.Equals("FV"))
                {
                    m_imgChk = new ImgChkNode(m_Doc, imageChildNode);
                }
            }
            // FV is read separately from the child scan, so an FV element is never held as
            // m_imgChk.
            XmlNode FVNode = imageNode.SelectSingleNode("./FV");
            if (FVNode != null)
                m_FV = FVNode.InnerText;
        }
        public string FV
        {
            get { return m_FV; }
            set
            {
                m_FV = value;
                XmlNode FVNode = m_ImageNode.SelectSingleNode("./FV");
                if (FVNode == null)
                {
                    // The FV element is created on first assignment, so an image with no FV stays
                    // unchanged in the XML until the setter is used.
                    FVNode = m_Doc.CreateNode(XmlNodeType.Element, "FV", "");
                    FVNode.InnerText = value;
                    m_ImageNode.AppendChild(FVNode);
                }
                else
                    FVNode.InnerText = value;
            }
        }
        /// <summary>
        /// Check if there are any i-WK image fields whose name starts with "T".
        /// </summary>
        public bool HaveTWork()
        {
            foreach (ImageD imageD in imageDList)
            {
                if (imageD.ImageDT.StartsWith("T"))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Notice: Only the i-WK columns will allow the deleted ("")
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool CancelWK(string name)
        {
            // An empty name removes every D entry from both the XML and the list, and the result
            // is always true even when a name matches nothing.
            ImageD deld;
            if (name == "")     // Delete all i-WK images
            {
                foreach (ImageD d in imageDList)
                {
                    deld = d;
                    m_ImageNode.RemoveChild(deld.GetXmlNode());
                }
                imageDList.Clear();
            }
            else
            {
                foreach (ImageD d in imageDList)
                {
                    deld = d;
                    if (deld.ImageDT == name)
                    {
                        // Returning straight after Remove is what keeps the foreach valid;
                        // continuing the loop after changing the list would throw.
                        imageDList.Remove(deld);
                        m_ImageNode.RemoveChild(deld.GetXmlNode());
                        return true;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Returns the value of the specified attribute from Xml.
        /// </summary>
        /// <param name="attrName"></param>
        /// <returns></returns>
        public string GetStrAttrValue(string attrName, string defaultV)
        {
            if (m_ImageNode.Attributes[attrName] == null)
                return defaultV;
            else
                return m_ImageNode.Attributes[attrName].Value;
        }
        /// <summary> The i-T code field name is changed. </summary>
        public void RenameT(string orgName, string newName)
        {
            foreach (ImageD imageD in imageDList)
            {
                if (imageD.ImageDT == orgName)
                {
                    imageD.ImageDT = newName;
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the value of the specified attribute from Xml.
        /// </summary>
        /// <param name="attrName"></param>
        /// <returns></returns>
        public int GetIntAttrValue(string attrName, int defaultV)
        {
            try
            {
                // A missing attribute or a value that does not parse as an int both yield
                // defaultV.
                if (m_ImageNode.Attributes[attrName] == null)
                    return defaultV;
                return Convert.ToInt32(m_ImageNode.Attributes[attrName].Value);
            }
            catch
            {
                return defaultV;
            }
        }
        /// <summary>
        /// Set the value of the specified attribute from Xml.
        /// Return 1:Update; 2:Insert
        /// </summary>
        /// <param name="attrName"></param>
        /// <param name="attrValue"></param>
        public int SetAttrValue(string attrName, string attrValue)
        {
            int nSet = 1;
            if (m_ImageNode.Attributes[attrName] == null)
            {
                // An empty value never creates an attribute; it still reports 1, and an existing
                // attribute is set to "" rather than removed.
                if (attrValue == "")
                    return 1;
                XmlAttribute newOut = m_Doc.CreateAttribute(attrName);
                newOut.Value = attrValue;
                m_ImageNode.Attributes.Append(newOut);
                nSet = 2;
            }
            else
                m_ImageNode.Attributes[attrName].Value = attrValue;
            return nSet;
        }
        /// <summary>
        /// The i-T code of the last step to edit
        /// </summary>
        public string ImageLT
        {
            get { return GetStrAttrValue("LT", ""); }
            set { SetAttrValue("LT", value); }
        }
        /// <summary> Returns an XmlNode representation of this ImageInfo. </summary>
        public XmlNode GetXmlNode()
        {
            return m_ImageNode;
        }
        /// <summary> i-WK code ("") of the last input step, and the corresponding value is returned. </summary>
        public string getLastData(ref string value, List<string> batTS)
        {
            // With LT "P" the search walks back from the step before the last in batTS. For
            // example, with batTS of A,B,C it tries B and then A, and stops with "" once the index
            // reaches 0, so the first step is never tried.
            if (ImageLT == "P")
            {
                int stepNo = batTS.Count - 1;
                while (true)
                {
                    if (stepNo <= 0)
                    {
                        value = "";
                        return "";
                    }
                    stepNo -= 1;
                    if (getValueByName(batTS[stepNo], ref value))
                        return batTS[stepNo];
                }
            }
            // For any other LT the value for that name is looked up and LT is returned even when
            // no entry has that name, in which case value is "".
            getValueByName(ImageLT, ref value);
            return ImageLT;
        }
        /// <summary>
        /// Fetch the value of the specified i-WK column.
        /// </summary>
        /// <param name="DName"></param>
        /// <returns></returns>
        public bool getValueByName(string DName, ref string DValue)
        {
            DValue = "";
            ImageD image = GetDataByName(DName);
            if (image != null)
            {
                DValue = image.ImageDValue;
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Fetch the specified column.
        /// </summary>
        /// <param name="DName"></param>
        /// <returns></returns>
        private ImageD GetDataByName(string DName)
        {
            ImageD d = null;
            // The search runs from the end, so the newest entry wins when names repeat, and a null
            // or empty name matches the last entry of any name.
            for (int k = imageDList.Count - 1; k >= 0; k--)
            {
                if (string.IsNullOrEmpty(DName) || imageDList[k].ImageDT.Equals(DName))
                {
                    d = imageDList[k];
                    break;
                }
            }
            return d;
        }
        /// <summary>
        /// 設定該i-WK欄位的值
        /// </summary>
        /// <param name="DName"></param>
        /// <param name="DValue"></param>
        /// <returns></returns>
        public bool setImageDByName(string DName, string DValue, string quesInfo)
        {
            for (int k = imageDList.Count - 1; k >= 0; k--)
            {
                if (imageDList[k].ImageDT.Equals(DName))
                {
                    imageDList[k].ImageDValue = DValue;
                    imageDList[k].QusInfo = quesInfo;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 設定該i-WK欄位的值
        /// </summary>
        /// <param name="DName"></param>
        /// <param name="DValue"></param>
        /// <returns></returns>
        public bool setImageDByName(string DName, string DValue)
        {
            for (int k = imageDList.Count - 1; k >= 0; k--)
            {
                if (imageDList[k].ImageDT.Equals(DName))
                {
                    imageDList[k].ImageDValue = DValue;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Fetch the no of the specified i-T and the previous step.
        /// </summary>
        /// <param name="batTS"></param>
        /// <param name="curStepName"></param>
        /// <returns></returns>
        private int getCurStepNo(List<string> batTS, string curStepName)
        {
            // Index 0 is never returned, so a step found only at the first position gives -1 and
            // no earlier-step search is made.
            for (int k = batTS.Count - 1; k >= 0; k--)
            {
                if (batTS[k].Equals(curStepName) && k > 0)
                    return k;
            }
            return -1;
        }
        /// <summary> 取得Work該名稱的Value，如果為空的時候是找不到。傳回有值的WK Name, 空白是都找不到。可能會傳回null Value的情況 </summary>
        public string getDataByT(string t, List<string> batTS, ref string value)
        {
            if (getValueByName(t, ref value)) return t;
            // A leading "T" is removed and the lookup retried, so "TAB" also matches an entry
            // named "AB".
            t = t.StartsWith("T") ? t.Substring(1) : t;
            if (getValueByName(t, ref value)) return t;
            int nTStepNo = getCurStepNo(batTS, t);
            while (nTStepNo > 0)
            {
                nTStepNo -= 1;
                if (getValueByName(batTS[nTStepNo], ref value)) return batTS[nTStepNo];
            }
            // This lookup with an empty name fills value from the last entry while the method
            // still returns "", because earlier failed lookups reset value to "".
            if (batTS.Count > 0) getValueByName("", ref value);    // 重取兩次，因為有蓋掉！
            return "";
        }
        /// <summary> 新增一筆資料 </summary>
        public bool addData(string t, string value, string quesInfo)
        {
            string oV = "";
            // Duplicates are refused: an existing name returns false and LT is left unchanged.
            if (getValueByName(t, ref oV))
                return false;
            else
            {
                ImageD newOne = new ImageD(m_Doc, t, value, quesInfo);
                imageDList.Add(newOne);
                m_ImageNode.AppendChild(newOne.GetXmlNode());
                // LT is set only after the new D node is appended, so it always names an entry
                // that is present.
                ImageLT = t;
            }
            return true;
        }
        /// <summary> Use Data Ignore(略過)功能</summary>
        public bool SetIgnoreD(string t, bool isIngore)
        {
            ImageD imageD = GetDataByName(t);
            if (imageD == null)
                return false;
            else
            {
                if (isIngore)
                    imageD.Ignore = "1"; // 略過 Entry, Move cursor
                else
                    imageD.Ignore = "";
                return true;
            }
        }
        /// <summary> Chcek if there is Ignore </summary>
        public bool GetIgnoreD(string t)
        {
            ImageD imageD = GetDataByName(t);
            if (imageD == null)
                return false;
            else if (imageD.Ignore == "1")
                return true;
            else
                return false;
        }
        /// <summary> Returns the ignored columns, comma separated </summary>
        public string GetIgnoreCmds()
        {
            List<string> lstS = new List<string>();
            foreach (ImageD d in imageDList)
            {
                if (d.Ignore == "1")
                    lstS.Add(d.ImageDT);
            }
            if (lstS.Count == 0)
                return "";
            else
                return string.Join(",", lstS.ToArray());
        }
        /// <summary>
        /// qt is not used; a message for a name with no entry is dropped silently.
        /// </summary>
        public void SetQuestionInfo(string qt, string msg, string entryCmd)
        {
            ImageD imageD = GetDataByName(entryCmd);
            if (imageD != null)
                imageD.QusInfo = msg;
        }
        /// <summary> Clear Question Messages </summary>
        public void ClearQuestionInfo()
        {
            for (int x = 0; x < imageDList.Count; x++)
                imageDList[x].QusInfo = "";
        }
        public string GetQuestionInfo(string entryCmd)
        {
            string result = "";
            ImageD imageD = GetDataByName(entryCmd);
            if (imageD == null)
            {
                // As in getDataByT, a name with a leading "T" falls back to the name without it.
                if (entryCmd.StartsWith("T"))
                {
                    imageD = GetDataByName(entryCmd.Substring(1));
                    if (imageD != null)
                        result = imageD.QusInfo;
                }
            }
            else
                result = imageD.QusInfo;
            return result;
        }
        /// <summary> Add Edit Program Error/Warning Messages </summary>
        public void addEPValue(int Type, string msg, string funcName)
        {
            if (m_imgChk == null)
                m_imgChk = new ImgChkNode(m_Doc);
            m_imgChk.AddEPValue(Type, msg, funcName);
        }
        /// <summary> Get counts of Edit Program Error/Warning Messages </summary>
        public int getEPMsgCnt()
        {
            if (m_imgChk == null) return 0;
            return m_imgChk.GetErrorMsgCnt();
        }
        /// <summary> Get counts of Edit Program Error Messages </summary>
        public int getErrorMsgCnt()
        {
            if (m_imgChk == null) return 0;
            int nCount = 0;
            // Only type 1, the "E" elements, counts as an error; the total in getEPMsgCnt also
            // includes warnings.
            for (int x = 0; x < m_imgChk.GetErrorMsgCnt(); x++)
            {
                if (m_imgChk.GetChkEPMsgType(x) == 1)
                    nCount += 1;
            }
            return nCount;
        }
        /// <summary> Get type of Edit Program Error Message. 0:none; 1:Error; 2:Warning Message </summary>
        public int getChkEPMsgType(int idx)
        {
            if (m_imgChk == null)
                return 0;
            return m_imgChk.GetChkEPMsgType(idx);
        }
        /// <summary> Get Edit Program Error/Warning Message </summary>
        public string getChkEPMessage(int idx)
        {
            if (m_imgChk == null)
                return "";
            return m_imgChk.GetChkEPMessage(idx);
        }
        /// <summary> Get Function Name from Error or Warning Message </summary>
        public string getChkFunctionName(int idx)
        {
            if (m_imgChk == null)
                return "";
            return m_imgChk.GetChkFunctionName(idx);
        }
        /// <summary> Clear Edit Program Error/Warning Message </summary>
        public void clearChkEPMessages()
        {
            if (m_imgChk != null)
            {
                m_imgChk.ClearEPMessages();
            }
        }
    }
}
