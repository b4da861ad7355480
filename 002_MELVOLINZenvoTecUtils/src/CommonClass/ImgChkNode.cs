/*
 * Keeps a list of edit-program messages as children of a single check element, read back by
 * zero-based child index. AddEPValue appends an "E" child for type 1 or a "P" child for type 2,
 * each holding the message text and a "CF" attribute with the function name. The check element may
 * start null and is created on the first added message, so every reader treats a null element as
 * zero messages.
 */
namespace MELVOLIN.ZenvoTec.Utils.CommonClass
{
    using System;
    using System.Xml;
    /// <summary> 檢查Edit Program 的Error(E)、Warning(P)訊息 </summary>
    class ImgChkNode
    {
        XmlDocument m_Doc = null;
        XmlNode m_ChkCNode = null;
        /// <summary>
        /// Generate Edit Program Error and Warning msg
        /// </summary>
        public ImgChkNode(XmlDocument doc, XmlNode imgCNode)
        {
            m_Doc = doc;
            m_ChkCNode = imgCNode;
        }
        public ImgChkNode(XmlDocument doc)
        {
            m_Doc = doc;
        }
        public XmlNode GetXmlNode()
        {
            return m_ChkCNode;
        }
        public int GetErrorMsgCnt()
        {
            // This count includes every child, both E and P, and is zero if the node was never
            // created.
            return m_ChkCNode == null ? 0 : m_ChkCNode.ChildNodes.Count;
        }
        public int GetChkEPMsgType(int idx)
        {
            XmlNode tmpN = GetNodeByIdx(idx);
            if (tmpN == null) return 0;
            // Any child not named "E" is reported as type 2, including a child of a node passed to
            // the first constructor.
            return tmpN.Name == "E" ? 1 : 2;
        }
        public string GetChkFunctionName(int idx)
        {
            XmlNode tmpN = GetNodeByIdx(idx);
            if (tmpN == null) return "";
            return tmpN.Attributes["CF"] == null ? "" : tmpN.Attributes["CF"].Value;
        }
        public string GetChkEPMessage(int idx)
        {
            XmlNode tmpN = GetNodeByIdx(idx);
            if (tmpN == null) return "";
            return tmpN.InnerText;
        }
        private XmlNode GetNodeByIdx(int idx)
        {
            if (idx < 0 || idx >= GetErrorMsgCnt()) return null;
            return m_ChkCNode.ChildNodes[idx];
        }
        public void AddEPValue(int Type, string msg, string funcName)
        {
            // Types other than 1 and 2 are dropped without creating anything.
            if (Type != 1 && Type != 2) return;
            if (m_ChkCNode == null)
            {
                m_ChkCNode = m_Doc.CreateNode(XmlNodeType.Element, "C", "");
            }
            XmlNode tmpN = m_Doc.CreateNode(XmlNodeType.Element, Type == 1 ? "E" : "P", "");
            m_ChkCNode.AppendChild(tmpN);
            XmlAttribute newOut = m_Doc.CreateAttribute("CF");
            newOut.Value = funcName;
            tmpN.Attributes.Append(newOut);
            tmpN.InnerText = msg == null ? "" : msg;
        }
        /// <summary> Clear Edit Program Error and Warning msg </summary>
        public void ClearEPMessages()
        {
            // Removes children from the front until none remain; the check element itself is kept,
            // so later messages reuse it.
            while (m_ChkCNode != null && m_ChkCNode.ChildNodes.Count > 0)
            {
                m_ChkCNode.RemoveChild(m_ChkCNode.ChildNodes[0]);
            }
        }
    }
}
