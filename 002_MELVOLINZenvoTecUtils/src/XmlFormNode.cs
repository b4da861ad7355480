/*
 * Describes one form as an id, a name and an ordered list of XmlItemNode entries, and exposes each
 * entry's position, width, tab index, control type, name and free-form properties by zero-based
 * index. Every accessor first checks the index against the list. Out-of-range getters return ""
 * for strings or -1 for numbers. Setters return -1 and change nothing when out of range, and 0
 * otherwise. XmlItemNode is a plain holder whose public fields these methods read and write
 * directly.
 */
namespace MELVOLIN.ZenvoTec.Utils
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// XML檔form的class
    /// </summary>
    class XmlFormNode
    {
        private int m_formId;
        private String m_formName;

        public int FormID
        {
            get { return m_formId; }
            set { m_formId = value; }
        }

        public String FormName
        {
            get { return m_formName; }
            set { m_formName = value; }
        }
        /// <summary>
        /// The initial empty list is replaced in the constructor by the caller's list, so this
        /// object and the caller share the same List instance.
        /// </summary>
        List<XmlItemNode> m_ItemList = new List<XmlItemNode>();
        public List<XmlItemNode> ItemList { get { return m_ItemList; } }
        public void Clear()
        {
            // Because the list is shared, clearing it here also empties the caller's list, and
            // every later index call then takes the out-of-range path.
            m_ItemList.Clear();
        }

        public XmlFormNode(int intFormId, string formName, List<XmlItemNode> itemList)
        {
            m_formId = intFormId;
            m_formName = formName;
            // Stored as given, not copied; the list must not be null, since every accessor reads
            // its Count.
            m_ItemList = itemList;
        }
        /// <summary> 傳回Item的數量 </summary>
        public int getItemCount() { return m_ItemList.Count; }

        public string getItemType(int itemId)
        {
            // An index equal to Count is already out of range; on a three-item list, itemId 3
            // returns "".
            if (itemId >= m_ItemList.Count || itemId < 0)
            {
                return "";
            }
            else return m_ItemList[itemId].m_ctrlDef;
        }
        public string getItemName(int itemId)
        {
            if (itemId >= m_ItemList.Count || itemId < 0)
            {
                return "";
            }
            else return m_ItemList[itemId].m_ItemName;
        }
        /// <summary>
        /// A stored width of -1 cannot be told apart from the out-of-range result; the same holds
        /// for getItemX, getItemY and getItemTi.
        /// </summary>
        public int getItemWidth(int itemId)
        {
            if (itemId >= m_ItemList.Count || itemId < 0)
            {
                return -1;
            }
            else return m_ItemList[itemId].m_ItemWidth;
        }
        public int getItemX(int itemId)
        {
            if (itemId >= m_ItemList.Count || itemId < 0)
            {
                return -1;
            }
            else return m_ItemList[itemId].m_xValue;
        }
        public int getItemY(int itemId)
        {
            if (itemId >= m_ItemList.Count || itemId < 0)
            {
                return -1;
            }
            else return m_ItemList[itemId].m_yValue;
        }

        /// <summary>
        /// 取得Item的指定屬性，a;k,p,v,ct,t.按照XML定義的優先順序。
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        public String getItemPropValue(int itemId, string propName)
        {
            //make sure the index is in the int range.
            if (itemId >= m_ItemList.Count || itemId < 0)
            {
                return "";
            }
            else
            {
                // Convert.ToString turns a stored null into "", so a missing key and a null value
                // both read as "". Example: with {"k": "5"}, getItemPropValue(0, "k") gives "5"
                // and getItemPropValue(0, "p") gives "".
                Hashtable ht = (m_ItemList[itemId]).m_propList;
                if (ht.ContainsKey(propName))
                {
                    return Convert.ToString(ht[propName]);
                }
                else return "";
            }
        }
        public int getItemTi(int itemId)
        {
            if (itemId >= m_ItemList.Count || itemId < 0)
            {
                return -1;
            }
            else return m_ItemList[itemId].m_tabIndex;
        }
        /// <summary>
        /// 設定Prop的值
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="propName"></param>
        /// <param name="propValue"></param>
        /// <returns></returns>
        public int setItemPropValue(int itemId, string propName, string propValue)
        {
            //make sure the index is in the int range.
            if (itemId >= m_ItemList.Count || itemId < 0)
            {
                return -1;
            }
            else
            {
                Hashtable ht = (m_ItemList[itemId]).m_propList;
                // Adds the key if it is new and overwrites it otherwise. The change goes into the
                // item's own Hashtable, which the item shares with whoever built it.
                if (ht.ContainsKey(propName))
                {
                    ht[propName] = propValue;
                }
                else
                {
                    ht.Add(propName, propValue);
                }
                return 0;
            }
        }
        /// <summary>
        /// Returns a new dictionary copied from the Hashtable, so edits to it do not reach the
        /// item; an out-of-range index gives an empty dictionary rather than a sentinel.
        /// </summary>
        public Dictionary<string, string> getProperties(int itemId)
        {
            Dictionary<string, string> qDic = new Dictionary<string, string>();
            if (itemId < m_ItemList.Count && itemId >= 0)
            {
                foreach (string key in m_ItemList[itemId].m_propList.Keys)
                {
                    qDic.Add(key, Convert.ToString(m_ItemList[itemId].m_propList[key]));
                }
            }
            return qDic;
        }
        public int setItemType(int itemId, string ctrlDef)
        {
            if (itemId >= m_ItemList.Count || itemId < 0)
            {
                return -1;
            }
            else
            {
                // The setters overwrite the field without validation, so null names or negative
                // sizes are stored as they are.
                m_ItemList[itemId].m_ctrlDef = ctrlDef;
                return 0;
            }
        }
        public int setItemName(int itemId, string name)
        {
            if (itemId >= m_ItemList.Count || itemId < 0)
            {
                return -1;
            }
            else
            {
                m_ItemList[itemId].m_ItemName = name;
                return 0;
            }
        }
        public int setItemWidth(int itemId, int w)
        {
            if (itemId >= m_ItemList.Count || itemId < 0)
            {
                return -1;
            }
            else
            {
                m_ItemList[itemId].m_ItemWidth = w;
                return 0;
            }
        }
        public int setItemX(int itemId, int x)
        {
            if (itemId >= m_ItemList.Count || itemId < 0)
            {
                return -1;
            }
            else
            {
                m_ItemList[itemId].m_xValue = x;
                return 0;
            }
        }
        public int setItemY(int itemId, int y)
        {
            if (itemId >= m_ItemList.Count || itemId < 0)
            {
                return -1;
            }
            else
            {
                m_ItemList[itemId].m_yValue = y;
                return 0;
            }
        }
        public int setItemTi(int itemId, int Ti)
        {
            if (itemId >= m_ItemList.Count || itemId < 0)
            {
                return -1;
            }
            else
            {
                m_ItemList[itemId].m_tabIndex = Ti;
                return 0;
            }
        }
    }

    /// <summary>
    /// XML output的item的基本參數
    /// </summary>
    class XmlItemNode
    {
        /// <summary>
        /// These public fields are read and written directly by XmlFormNode, so its accessors
        /// supply the only range checks around them.
        /// </summary>
        public int m_xValue;
        public int m_yValue;
        public int m_ItemWidth;
        public int m_tabIndex;
        public String m_ctrlDef;
        public String m_ItemName;
        public Hashtable m_propList;


        /// <summary>
        /// 建造一個ItemNode.
        /// </summary>
        /// <param name="intX">Item的X軸位置</param>
        /// <param name="intY">Item的Y軸位置</param>
        /// <param name="intWidth">Item的寬度</param>
        /// <param name="intIdx">TabIndex</param>
        /// <param name="strCtrlType">ShowControlType</param>
        /// <param name="strName">Name of item　ie:ck</param>
        /// <param name="propList">other attribute value</param>
        public XmlItemNode(int intX, int intY, int intWidth, int intIdx, string strCtrlType, string strName, Hashtable propList)
        {
            //set the all member variables
            m_xValue = intX;
            m_yValue = intY;
            m_ItemWidth = intWidth;
            m_tabIndex = intIdx;
            m_ctrlDef = strCtrlType;
            m_ItemName = strName;
            // The Hashtable is kept by reference, so properties set later through setItemPropValue
            // also appear in the table passed in here.
            m_propList = propList;
        }
    }
}
