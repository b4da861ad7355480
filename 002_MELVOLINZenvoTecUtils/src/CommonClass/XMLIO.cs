/*
 * Small System.Xml helpers for building documents and reading attributes. A new document starts
 * with a UTF-8 declaration and can have one root element added. CreateChildNode and
 * CreateAttribute then grow the document node by node, creating each node from the document that
 * owns the node they are given.
 */
using System;
using System.Xml;

namespace MELVOLIN.ZenvoTec.Utils.CommonClass
{
    /// <summary>
    /// XML文書の作成と属性の読み書き
    /// </summary>
    public class XMLIO
    {
        /// <summary>
        /// 宣言だけの空の文書
        /// </summary>
        public static XmlDocument CreateXmlDocument()
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            return doc;
        }

        /// <summary>
        /// ルート要素rootを持つ文書
        /// </summary>
        public static XmlDocument CreateXmlDocument(string root)
        {
            XmlDocument doc = CreateXmlDocument();
            // The declaration is appended first, so the root element follows it as XML requires.
            doc.AppendChild(doc.CreateElement(root));
            return doc;
        }

        /// <summary>
        /// 属性を作成してnodeに追加する。XMLで使えない名前はnull
        /// </summary>
        public static XmlAttribute CreateAttribute(XmlNode node, string name, string value)
        {
            XmlAttribute attr;
            try
            {
                attr = node.OwnerDocument.CreateAttribute(name);
            }
            catch (XmlException)
            {
                return null;
            }
            attr.Value = value;
            // If the node already has an attribute with that name, Append replaces it rather than
            // adding a second one.
            node.Attributes.Append(attr);
            return attr;
        }

        /// <summary>
        /// 子要素を作成してparentに追加する
        /// </summary>
        public static XmlNode CreateChildNode(XmlNode parent, string name)
        {
            // An XmlDocument has no OwnerDocument, so when the document itself is the parent it
            // creates the element directly.
            XmlDocument doc = parent as XmlDocument ?? parent.OwnerDocument;
            return parent.AppendChild(doc.CreateElement(name));
        }

        /// <summary>
        /// 属性の値。属性がなければ""
        /// </summary>
        public static string GetAttributeValue(XmlNode node, string name)
        {
            // Nodes that are not elements have null Attributes and also give an empty string, so
            // callers cannot tell a missing attribute from an empty one.
            if (node == null || node.Attributes == null || node.Attributes[name] == null)
                return "";
            return node.Attributes[name].Value;
        }
    }
}
