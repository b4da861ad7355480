using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Xml;
using System.IO;

namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary>
    /// The form count is a separate field and not the list's length. It comes from the FN attribute
    /// on load and grows in addForm, and every index check below tests against it.
    /// </summary>
    public class FormLayout
    {
        //Form정보
        private int m_formCnt = 0;
        private int m_formWidth = 0;
        private int m_formHeight = 0;

        // 폼 리스트
        private List<XmlFormNode> m_formList = new List<XmlFormNode>();

        // Form Layout Data를 파일에 읽어 들임
        public int loadFormLayoutFile(string filename)
        {
            // A missing file returns -1 before the state is reset, so the current layout stays as
            // it was.
            if (!File.Exists(filename))
                return -1;

            try
            {
                // The reset happens inside the try, so a parse that fails partway leaves an empty
                // or partly filled model rather than the previous one.
                m_formCnt = 0;
                m_formWidth = 0;
                m_formHeight = 0;
                m_formList = new List<XmlFormNode>();

                XmlDocument doc = new XmlDocument();
                // With no resolver, the document does not fetch external resources such as DTDs or
                // entities while loading.
                doc.XmlResolver = null;
                doc.Load(filename);
                getDataFromXmlDoc(doc);                
            }
            catch
            {
                // Any failure reports -1. This includes malformed XML, an unreadable file, and a
                // numeric attribute that Convert.ToInt16 cannot parse or that falls outside
                // -32768..32767.
                return -1;
            }           

            return 0;
        }

        // Form Layout Data를 XML string에 읽어 들임
        public int loadFormLayoutXML(string xml)
        {
            // An empty string returns -1 before the reset, so the loaded layout is kept.
            if (xml.Equals(""))
                return -1;

            try
            {
                m_formCnt = 0;
                m_formWidth = 0;
                m_formHeight = 0;
                m_formList = new List<XmlFormNode>();

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xml);
                getDataFromXmlDoc(doc);                
            }
            catch
            {
                return -1;
            }

            return 0;
        }

        // Xml Document에서 Form Layout Data를 읽어 들임
        private void getDataFromXmlDoc(XmlDocument doc)
        {
            // Only the first top-level node named FL is read, and the break stops the loop there.
            // Other top-level nodes, such as the XML declaration or comments, are skipped.
            foreach (XmlNode nRoot in doc.ChildNodes)
            {
                if (nRoot.Name.Equals("FL"))
                {
                    // Form Layout 정보
                    getFLRootAttributes(nRoot);

                    // Children not named FORM are ignored. Forms are appended in document order,
                    // so a form's list position follows its place in the XML, not its FI
                    // attribute.
                    foreach (XmlNode nForm in nRoot)
                    {
                        if (nForm.Name.Equals("FORM"))
                        {
                            m_formList.Add(getFormNodeAttributes(nForm));
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Finds the first form whose FormName equals the decimal text of fid (fid 3 matches the
        /// name "3"), then rebuilds its items from the first FORM element in layout. Returns false
        /// when no form name matches.
        /// </summary>
        public bool SetFormLayout(string layout, int fid)
        {
            foreach (XmlFormNode xmlForm in m_formList)
            {
                if (xmlForm.FormName != fid.ToString())
                    continue;

                XmlDocument newDoc = new XmlDocument();
                newDoc.XmlResolver = null;
                newDoc.LoadXml(layout);

                xmlForm.Clear();
                XmlNode rootNode = newDoc.SelectSingleNode("//FORM");
                foreach (XmlNode ndItem in rootNode.ChildNodes)
                {
                    xmlForm.ItemList.Add(getItemNodeAttributes(ndItem));
                }

                return true;
            }

            return false;
        }

        // 폼 노드의 정보를 추출
        private XmlFormNode getFormNodeAttributes(XmlNode formNode)
        {
            // A missing FI leaves the id at -1, and a missing FT leaves the name empty.
            int idx = -1;
            if (formNode.Attributes["FI"] != null)
            {
                idx = Convert.ToInt16(formNode.Attributes["FI"].Value);
            }

            string name = "";
            if (formNode.Attributes["FT"] != null)
            {
                name = formNode.Attributes["FT"].Value;
            }

            List<XmlItemNode> items = new List<XmlItemNode>();
            foreach (XmlNode ndItem in formNode.ChildNodes)
            {
                if (ndItem.Name.Equals("I"))
                {
                    items.Add(getItemNodeAttributes(ndItem));
                }
            }


            XmlFormNode xmlForm = new XmlFormNode(idx, name, items);

            return xmlForm;
        }

        // Item 노드의 정보를 추출
        private XmlItemNode getItemNodeAttributes(XmlNode itemNode)
        {
            // Attributes that are absent keep these defaults: -1 for the numbers and empty strings
            // for the text.
            int x = -1;
            int y = -1;
            int w = -1;
            int ti = -1;
            string ctrlDef = "";
            string name = "";

            Hashtable propList = new Hashtable();

            foreach (XmlAttribute itemAttr in itemNode.Attributes)
            {
                switch (itemAttr.Name)
                {
                    case "X":
                        if (itemAttr != null)
                        {
                            x = Convert.ToInt16(itemAttr.Value);
                            // A negative X or Y becomes 1, not 0. For example, X="-5" is stored as
                            // 1. W and Ti keep negative values as read.
                            if (x < 0)
                                x = 1;
                        }
                        break;
                    case "Y":
                        if (itemAttr != null)
                        {
                            y = Convert.ToInt16(itemAttr.Value);
                            if (y < 0)
                                y = 1;
                        }
                        break;
                    case "W":
                        if (itemAttr != null)
                        {
                            w = Convert.ToInt16(itemAttr.Value);
                        }
                        break;
                    case "Name":
                        if (itemAttr != null)
                        {
                            name = itemAttr.Value;
                        }
                        break;
                    case "Ti":
                        if (itemAttr != null)
                        {
                            ti = Convert.ToInt16(itemAttr.Value);
                        }
                        break;
                    case "CtrlDef":
                        if (itemAttr != null)
                        {
                            ctrlDef = itemAttr.Value;
                        }
                        break;
                    // Every other attribute is kept as a property under its own name. An element
                    // cannot repeat an attribute name, so Add never meets a duplicate key here.
                    default:
                        propList.Add(itemAttr.Name, itemAttr.Value);
                        break;
                }
            }

            XmlItemNode xmlItem = new XmlItemNode(x, y, w, ti, ctrlDef, name, propList);

            return xmlItem;
        }

        // Form Layout 루트 노드의 정보를 추출
        private void getFLRootAttributes(XmlNode ndRoot)
        {
            // An attribute that is absent keeps the 0 set by the loader. FN alone sets the count
            // used by the index checks: with FN="2" and three FORM elements, the third form cannot
            // be reached by any index-based method.
            if (ndRoot.Attributes["FN"] != null)
            {
                m_formCnt = Convert.ToInt16(ndRoot.Attributes["FN"].Value);
            }

            if (ndRoot.Attributes["W"] != null)
            {
                m_formWidth = Convert.ToInt16(ndRoot.Attributes["W"].Value);
            }

            if (ndRoot.Attributes["H"] != null)
            {
                m_formHeight = Convert.ToInt16(ndRoot.Attributes["H"].Value);
            }
        }

        // Form Layout Data를 파일로 저장
        public bool saveFormLayouFile(string filename)
        {
            // If the document cannot be built, this returns null, the Save call inside the try
            // fails, and the method returns false.
            XmlDocument doc = GetFormLayoutDoc();

            try
            {
                if (!File.Exists(filename))
                {
                    // Close releases the handle from File.Create before Save opens the same path.
                    File.Create(filename).Close();
                }
                doc.Save(filename);
            }
            catch
            {
                return false;
            }            

            return true;
        }

        // FormLayout 정보를 담은 XmlDoc 반환
        private XmlDocument GetFormLayoutDoc()
        {
            XmlDocument newDoc = CommonClass.XMLIO.CreateXmlDocument();

            // Uses the same element and attribute names the loaders read, so the output can be
            // passed back to loadFormLayoutXML.
            XmlNode ndRoot = newDoc.CreateElement("FL");
            newDoc.AppendChild(ndRoot);
            CommonClass.XMLIO.CreateAttribute(ndRoot, "FN", m_formCnt.ToString());
            CommonClass.XMLIO.CreateAttribute(ndRoot, "W", m_formWidth.ToString());
            CommonClass.XMLIO.CreateAttribute(ndRoot, "H", m_formHeight.ToString());            
            
            // Form
            foreach (XmlFormNode xmlForm in m_formList)
            {
                XmlNode ndForm = CommonClass.XMLIO.CreateChildNode(ndRoot, "FORM");

                CommonClass.XMLIO.CreateAttribute(ndForm, "FI", xmlForm.FormID.ToString());
                CommonClass.XMLIO.CreateAttribute(ndForm, "FT", xmlForm.FormName);

                // Item
                foreach (XmlItemNode xmlItem in xmlForm.ItemList)
                {
                    XmlNode ndItem = CommonClass.XMLIO.CreateChildNode(ndForm, "I");

                    CommonClass.XMLIO.CreateAttribute(ndItem, "X", xmlItem.m_xValue.ToString());
                    CommonClass.XMLIO.CreateAttribute(ndItem, "Y", xmlItem.m_yValue.ToString());
                    CommonClass.XMLIO.CreateAttribute(ndItem, "W", xmlItem.m_ItemWidth.ToString());
                    CommonClass.XMLIO.CreateAttribute(ndItem, "Ti", xmlItem.m_tabIndex.ToString());
                    CommonClass.XMLIO.CreateAttribute(ndItem, "Name", xmlItem.m_ItemName);
                    CommonClass.XMLIO.CreateAttribute(ndItem, "CtrlDef", xmlItem.m_ctrlDef);

                    // Property
                    foreach (string propName in xmlItem.m_propList.Keys)
                    {
                        // If any property attribute cannot be created, the whole document is
                        // abandoned and null is returned. Property names are trimmed when written.
                        if (CommonClass.XMLIO.CreateAttribute(ndItem, propName.Trim(), xmlItem.m_propList[propName].ToString()) == null) return null;
                    }
                }
            }

            return newDoc;
        }

        public XmlDocument GetFormLayoutXML(int formIdx)
        {
            foreach (XmlFormNode xmlForm in m_formList)
            {
                if (xmlForm.FormName != formIdx.ToString())
                    continue;

                XmlDocument formDoc = CommonClass.XMLIO.CreateXmlDocument();
                XmlNode ndForm = formDoc.CreateElement("FORM");

                CommonClass.XMLIO.CreateAttribute(ndForm, "FI", xmlForm.FormID.ToString());
                CommonClass.XMLIO.CreateAttribute(ndForm, "FT", xmlForm.FormName);
                formDoc.AppendChild(ndForm);

                // Item
                foreach (XmlItemNode xmlItem in xmlForm.ItemList)
                {
                    XmlNode ndItem = CommonClass.XMLIO.CreateChildNode(ndForm, "I");

                    CommonClass.XMLIO.CreateAttribute(ndItem, "X", xmlItem.m_xValue.ToString());
                    CommonClass.XMLIO.CreateAttribute(ndItem, "Y", xmlItem.m_yValue.ToString());
                    CommonClass.XMLIO.CreateAttribute(ndItem, "W", xmlItem.m_ItemWidth.ToString());
                    CommonClass.XMLIO.CreateAttribute(ndItem, "Ti", xmlItem.m_tabIndex.ToString());
                    CommonClass.XMLIO.CreateAttribute(ndItem, "Name", xmlItem.m_ItemName);
                    CommonClass.XMLIO.CreateAttribute(ndItem, "CtrlDef", xmlItem.m_ctrlDef);

                    // Property
                    foreach (string propName in xmlItem.m_propList.Keys)
                    {
                        if (CommonClass.XMLIO.CreateAttribute(ndItem, propName.Trim(), xmlItem.m_propList[propName].ToString()) == null) return null;
                    }
                }

                return formDoc;
            }            

            return null;
        }

        public string getFormLayoutXML()
        {
            XmlDocument doc = GetFormLayoutDoc();
            // An empty string stands for a document that could not be built.
            if(doc == null) return "";
            return doc.OuterXml;
        }

        // 폼 정보를 셋팅
        public void setFormName(int formId, string formName)
        {
            // The id is used as a position in m_formList. Ids at or above the form count are
            // ignored.
            if (formId >= m_formCnt)
                return;

            m_formList[formId].FormName = formName;
        }

        // 폼 정보를 여는 함수
        public string getFormName(int formId)
        {
            // Ids at or above the form count give an empty name.
            if (formId < m_formCnt)
            {
                return m_formList[formId].FormName;
            }

            return "";
        }

        // 폼 정보를 셋팅
        public void setFormSize(int w, int h)
        {
            // Only the stored values change. They are written as the W and H attributes of FL on
            // save.
            m_formHeight = h;
            m_formWidth = w;
        }

        // 폼 정보를 여는 함수
        public int getFormWidth()
        {
            return m_formWidth;
        }

        // 폼 정보를 여는 함수
        public int getFormHeight()
        {
            return m_formHeight;
        }

        // 전체 폼 갯수를 반환
        public int getFormCount() 
        {
            return m_formCnt;
        }

        // 입력된 폼에 들어간 아이템 갯수
        public int getItemCount(int formId)
        {
            // With a count of 2, ids 0 and 1 pass and 2 returns -1. Checking the item id is left
            // to the form node.
            if (formId >= m_formCnt || formId < 0)
                return -1;

            return m_formList[formId].getItemCount();
        }

        // 입력된 아이템의 타입
        public string getItemType(int formId, int itemId)
        {
            // The string getters signal a bad form id with an empty string, and the numeric
            // getters use -1.
            if (formId >= m_formCnt || formId < 0)
                return "";

            return m_formList[formId].getItemType(itemId);
        }

        // 입력된 아이템의 이름
        public string getItemName(int formId, int itemId)
        {
            if (formId >= m_formCnt || formId < 0)
                return "";

            return m_formList[formId].getItemName(itemId);
        }

        // 입력된 아이템의 길이
        public int getItemWidth(int formId, int itemId)
        {
            if (formId >= m_formCnt || formId < 0)
                return -1;

            return m_formList[formId].getItemWidth(itemId);
        }

        // 입력된 아이템의 X좌표
        public int getItemX(int formId, int itemId)
        {
            if (formId >= m_formCnt || formId < 0)
                return -1;

            return m_formList[formId].getItemX(itemId);
        }

        // 입력된 아이템의 Y좌표
        public int getItemY(int formId, int itemId)
        {
            if (formId >= m_formCnt || formId < 0)
                return -1;

            return m_formList[formId].getItemY(itemId);
        }

        // 입력된 아템이 속성에 대한 속성값
        public string getItemPropValue(int formId, int itemId, string propName)
        {
            if (formId >= m_formCnt || formId < 0)
                return "";

            return m_formList[formId].getItemPropValue(itemId, propName);
        }

        // 입력된 아이템의 Tab Index
        public int getItemTi(int formId, int itemId)
        {
            if (formId >= m_formCnt || formId < 0)
                return -1;

            return m_formList[formId].getItemTi(itemId);
        }

        // 폼추가
        public int addForm()
        {
            // The new form takes the current count as its id and an empty name, and is appended at
            // the end. Id and list position agree only while the count equals the list length.
            XmlFormNode newForm = new XmlFormNode(m_formCnt, "", new List<XmlItemNode>());

            m_formList.Add(newForm);

            m_formCnt++;

            // Returns the count after the increment, which is the new id plus one: with 2 forms,
            // the new form gets id 2 and the call returns 3.
            return m_formCnt;
        }

        // 폼클리어
        public void formClear( int formId )
        {
            // Out-of-range ids are ignored without any result.
            if( formId >= m_formCnt || formId < 0 )
                return;

            m_formList[formId].Clear();
        }


        // 아이템추가
        public int addItem(int formId, string name, string ctrlDef,
                            int w, int x, int y, int tabIdx)
        {
            if (formId >= m_formCnt || formId < 0)
                return -1;

            // Values are stored as given, so a negative X or Y is not raised to 1 as the loader
            // does. The item starts with an empty property table.
            XmlItemNode nItem = new XmlItemNode(x, y, w, tabIdx, ctrlDef, name, new Hashtable());

            m_formList[formId].ItemList.Add( nItem );

            // Returns 0 on success. The new item's index is the item count as it was before this
            // call.
            return 0;
        }

        // 입력된 아템이 속성에 대한 속성값
        public int setItemPropValue(int formId, int itemId, string propName, string propValue)
        {
            if (formId >= m_formCnt || formId < 0)
                return -1;

            // For a valid form id, the result comes from the form node.
            return m_formList[formId].setItemPropValue(itemId, propName, propValue);
        }

        // 아이템 속성리스트
        public Dictionary<string, string> getProperties(int formId, int itemId)
        {
            // Only the upper bound is tested here. A form id at or above the count gives an empty
            // dictionary.
            if (formId >= m_formCnt)
                return new Dictionary<string, string>();

            return m_formList[formId].getProperties(itemId);
        }

        // 입력된 아이템의 Type
        public int setItemType(int formId, int itemId, string ctrlDef)
        {
            if (formId >= m_formCnt || formId < 0)
                return -1;

            // The item setters return -1 for a bad form id; otherwise they return whatever the
            // form node's setter returns.
            return m_formList[formId].setItemType(itemId, ctrlDef);
        }

        // 입력된 아이템의 이름
        public int setItemName(int formId, int itemId, string name)
        {
            if (formId >= m_formCnt || formId < 0)
                return -1;

            return m_formList[formId].setItemName(itemId, name);
        }

        // 입력된 아이템의 길이
        public int setItemWidth(int formId, int itemId, int w)
        {
            if (formId >= m_formCnt || formId < 0)
                return -1;

            return m_formList[formId].setItemWidth(itemId, w);
        }

        // 입력된 아이템의 X좌표
        public int setItemX(int formId, int itemId, int x)
        {
            if (formId >= m_formCnt || formId < 0)
                return -1;

            return m_formList[formId].setItemX(itemId, x);
        }

        // 입력된 아이템의 Y좌표
        public int setItemY(int formId, int itemId, int y)
        {
            if (formId >= m_formCnt || formId < 0)
                return -1;

            return m_formList[formId].setItemY(itemId, y);
        }

        // 입력된 아이템의 Tab Index
        public int setItemTi(int formId, int itemId, int Ti)
        {
            if (formId >= m_formCnt || formId < 0)
                return -1;

            return m_formList[formId].setItemTi(itemId, Ti);
        }
    }
}
