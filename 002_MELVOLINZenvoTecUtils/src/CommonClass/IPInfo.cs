/*
 * Looks up per-control properties stored as XML attributes. Each child of the wrapped node is
 * keyed by its TempID and CtrlNo attributes. getIPropValue returns a named attribute from the
 * first matching child. getCtrlDef and getParentID are shortcuts to it. getIPropNames lists the
 * other attribute names of every matching child.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

namespace MELVOLIN.ZenvoTec.Utils.CommonClass
{
    class IPInfo
    {
        XmlNode IPNode;
        public IPInfo(XmlNode ipInfoNode)
        {
            IPNode = ipInfoNode;
        }  

        public string getCtrlDef(int tempID, int ctrlNo)
        {
            return getIPropValue(tempID, ctrlNo, "CtrlDef");
        }

        public int getParentID(int tempID, int ctrlNo)
        {
            // A missing or empty ParentID gives -1; any other value is parsed as a whole number.
            string ret = getIPropValue(tempID, ctrlNo, "ParentID");
            if (ret.Equals(""))
            {
                return -1;
            }
            return Convert.ToInt32(ret);
        }

        public string getIPropValue(int tempID, int ctrlNo, String propName)
        {
            foreach (XmlNode node in IPNode.ChildNodes)
            {
                // Child nodes lacking TempID or CtrlNo, such as comments or text, are skipped;
                // Attributes is null for those when the node is not an element.
                if (node.Attributes == null || node.Attributes["TempID"] == null || node.Attributes["CtrlNo"] == null)
                    continue;

                // Convert.ToInt32 throws if either key attribute isn't a whole number, so one bad
                // child stops the lookup.
                if (Convert.ToInt32(node.Attributes["TempID"].Value) == tempID && Convert.ToInt32(node.Attributes["CtrlNo"].Value) == ctrlNo)
                {
                    // Only the first matching child is read; a missing attribute gives "".
                    if (node.Attributes[propName] == null)
                        return "";
                    return node.Attributes[propName].Value;
                }
            }
            return "";
        }

        public List<String> getIPropNames(int tempID, int ctrlNo)
        {
            List<String> retList = new List<String>();
            foreach (XmlNode node in IPNode.ChildNodes)
            {
                if (node.Attributes == null || node.Attributes["TempID"] == null || node.Attributes["CtrlNo"] == null)
                    continue;

                // Unlike getIPropValue, this keeps scanning, so two children with the same keys
                // both add their names and names can repeat.
                if (Convert.ToInt32(node.Attributes["TempID"].Value) == tempID && Convert.ToInt32(node.Attributes["CtrlNo"].Value) == ctrlNo)
                {
                    foreach (XmlAttribute attr in node.Attributes)
                    {
                        if (!attr.Name.Equals("TempID") && !attr.Name.Equals("CtrlNo"))
                        {
                            retList.Add(attr.Name);
                        }
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// 取得实际结点
        /// </summary>
        /// <returns>结点</returns>
        public XmlNode GetXmlNode()
        {
            return IPNode;
        }
    }
}
