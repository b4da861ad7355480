/*
 * Wraps one "D" element of an XmlDocument and reads and writes its text and its "T", "Q" and "I"
 * attributes in place, so every change lands directly in the document's node. Both constructors
 * produce a node that the caller places in the tree through GetXmlNode. The string getters go
 * through GetStrAttrValue, which falls back to "" when an attribute is absent. The setters go
 * through SetAttrValue, which treats "" as a request to remove the attribute.
 */
namespace MELVOLIN.ZenvoTec.Utils.CommonClass
{
    using System.Collections.Generic;
    using System.Xml;
    /// <summary> WK column data / WK column </summary>
    class ImageD
    {
        XmlDocument m_Doc = null;
        XmlNode m_ImageDNode = null;
        public ImageD(XmlDocument doc, XmlNode imageDNode)
        {
            m_Doc = doc;
            m_ImageDNode = imageDNode;
            // A null node yields a fresh, parentless "D" element created by m_Doc; it stays
            // outside the tree until a caller appends the node returned by GetXmlNode.
            if (m_ImageDNode == null) m_ImageDNode = m_Doc.CreateNode(XmlNodeType.Element, "D", "");
        }
        public ImageD(XmlDocument doc, string imageDT, string imageDValue, string quesInfo)
        {
            m_Doc = doc;
            // Only "T" is always written; "Q" and the text are added only when non-empty, so
            // ImageD(doc, "A", "", "") gives an element with T="A" and no text.
            m_ImageDNode = m_Doc.CreateNode(XmlNodeType.Element, "D", "");
            XmlAttribute newDT = m_Doc.CreateAttribute("T");
            newDT.Value = imageDT;
            m_ImageDNode.Attributes.Append(newDT);
            if (quesInfo != "")
            {
                XmlAttribute newQ = m_Doc.CreateAttribute("Q");
                newQ.Value = quesInfo;
                m_ImageDNode.Attributes.Append(newQ);
            }
            if (imageDValue != "")
                m_ImageDNode.InnerText = imageDValue;
        }
        /// <summary> Change the image column value. </summary>
        public string ImageDValue
        {
            get { return m_ImageDNode.InnerText; }
            set { m_ImageDNode.InnerText = value; }
        }
        /// <summary>i-WK Detected question message</summary>
        public string QusInfo
        {
            get { return GetStrAttrValue("Q", ""); }
            set { SetAttrValue("Q", value); }
        }
        /// <summary> Change the i-WK column name. </summary>
        public string ImageDT
        {
            get { return GetStrAttrValue("T", ""); }
            set { SetAttrValue("T", value); }
        }
        /// <summary> Data Ignore(略過)功能 </summary>
        public string Ignore
        {
            get { return GetStrAttrValue("I", ""); }
            set { SetAttrValue("I", value); }
        }
        /// <summary>
        /// 由Xml取得屬性的值
        /// </summary>
        /// <param name="attrName"></param>
        /// <returns></returns>
        private string GetStrAttrValue(string attrName, string defaultV)
        {
            if (m_ImageDNode.Attributes[attrName] == null)
                return defaultV;
            else
                return m_ImageDNode.Attributes[attrName].Value;
        }
        /// <summary>
        /// 傳回1:Update; 2:Insert
        /// </summary>
        /// <param name="attrName"></param>
        /// <param name="attrValue"></param>
        private int SetAttrValue(string attrName, string attrValue)
        {
            // Returns 2 only when a missing attribute is created; updating, removing, or ignoring
            // an empty value for a missing attribute all return 1. Example: setting "I" to "" on a
            // node with I="1" removes the attribute and returns 1.
            int nSet = 1;
            if (m_ImageDNode.Attributes[attrName] == null)
            {
                if (attrValue == "")
                    return 1;
                XmlAttribute newOut = m_Doc.CreateAttribute(attrName);
                newOut.Value = attrValue;
                m_ImageDNode.Attributes.Append(newOut);
                nSet = 2;
            }
            else
            {
                if (attrValue == "")
                    m_ImageDNode.Attributes.Remove(m_ImageDNode.Attributes[attrName]);
                else
                    m_ImageDNode.Attributes[attrName].Value = attrValue;
            }
            return nSet;
        }
        /// <summary> Xml Node ID. </summary>
        public XmlNode GetXmlNode()
        {
            return m_ImageDNode;
        }
    }
}
