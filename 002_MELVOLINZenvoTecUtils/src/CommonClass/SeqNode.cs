/*
 * Holds one XML element named C with a SEQ attribute and collects check messages under it as child
 * elements named E or P. The first constructor builds the element in its own new XmlDocument. The
 * second wraps an existing node together with the document that must own it, because new children
 * are created from that document. Messages can be read back as flat strings, ranked by severity or
 * cleared, and GetXmlNode returns the live element itself.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace MELVOLIN.ZenvoTec.Utils.CommonClass
{
    internal class SeqNode
    {
        private XmlDocument m_Doc = new XmlDocument();
        private XmlNode m_SeqNode = null;

        /// <summary>
        /// 新規作成
        /// </summary>
        /// <param name="seqno"></param>
        public SeqNode(string seqno)
        {
            m_SeqNode = m_Doc.CreateNode(XmlNodeType.Element, "C", "");
            XmlAttribute atr = m_Doc.CreateAttribute("SEQ");
            atr.Value = seqno;
            m_SeqNode.Attributes.Append(atr);
        }
        /// <summary>
        /// doc must be the owner document of seqNode, since addChkMsg creates children from m_Doc
        /// and XmlNode.AppendChild rejects nodes created by another document.
        /// </summary>
        public SeqNode(XmlDocument doc, XmlNode seqNode)
        {
            m_Doc=doc;
            m_SeqNode = seqNode;
        }

        public void addChkMsg(string msgType, string msg)
        {
            XmlNode node;
            // Only types E and P, in either case, add a child; any other type is ignored.
            if (msgType.ToUpper().Equals("E"))
            {
                node = m_Doc.CreateNode(XmlNodeType.Element, "E", "");
                node.InnerText = msg;
                m_SeqNode.AppendChild(node);
            }
            else if (msgType.ToUpper().Equals("P"))
            {
                node = m_Doc.CreateNode(XmlNodeType.Element, "P", "");
                node.InnerText = msg;
                m_SeqNode.AppendChild(node);
            }
        }

        public void clearChkMsg()
        {
            // Removing index 0 repeatedly empties the live ChildNodes list.
            while (m_SeqNode.ChildNodes.Count > 0)
            {
                m_SeqNode.RemoveChild(m_SeqNode.ChildNodes[0]);
            }
        }

        public List<string> getChkMsg()
        {
            List<string> msg = new List<string> ();
            foreach (XmlNode node in m_SeqNode.ChildNodes)
            {
               // Each entry is the tag name joined to its text, e.g. an E node with text "bad"
               // gives "Ebad".
               msg.Add(node.Name + node.InnerText);                
            }
            return msg;
        }

        /// <summary>
        /// エラー存在チェク メソッド
        /// </summary>
        /// <returns></returns>
        public int isHaveErr()
        {
            // Returns 1 at the first E, 2 if only P nodes were seen and 0 if there are no
            // children, so E outranks P in any order.
            int ret=0;
            foreach (XmlNode node in m_SeqNode.ChildNodes)
            {
                if (node.Name == "E") return 1;
                if (node.Name == "P") ret = 2;
            }
            return ret;
        }

        /// <summary>
        /// XmlNode 情報取得　メソッド
        /// </summary>
        /// <returns></returns>
        public XmlNode GetXmlNode() {
            return m_SeqNode;
        }


    }
}
