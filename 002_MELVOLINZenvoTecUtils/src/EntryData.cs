/*
 * Loads, edits and saves a batch description held as an XML document whose root BAT element
 * contains IMG elements (one per image), an IP element of definitions and an optional ST status
 * element. Every load path (file, XML string or XmlDocument) ends in AnalyXml, which rebuilds the
 * ImageInfo list and two parallel step lists, TS and IS, from the document. After that, step edits
 * change only those in-memory lists. They are written back into the BAT attributes each time text,
 * a buffer or a file is produced. Per-image calls take a zero-based index into the image list,
 * which follows document order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using MELVOLIN.ZenvoTec.Utils.CommonClass;
using EMUtils.CommonClass;

namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary>
    /// Keeps one XmlDocument and the ImageInfo, IPInfo and status objects built over its nodes, so
    /// edits made through them change the document that is later serialized.
    /// </summary>
    public class EntryData
    {
        /// <summary>
        /// Null until a load, AddImg or SetIPDefs creates it; the save and text methods read it.
        /// </summary>
        XmlDocument m_Doc = null;
        List<ImageInfo> m_ImageList = new List<ImageInfo>();

        /// <summary>
        /// Step names from the BAT TS attribute, kept index-aligned with batIS so the entry at
        /// position n in batIS belongs to step n.
        /// </summary>
        List<String> batTS = new List<String>();
        List<String> batIS = new List<string>();
        IPInfo m_IpInfo = null;
        XmlNode m_StatusNode = null;
        /// <summary>
        /// Set by loadDataFile and used by saveDataFile as the target when no file name is given.
        /// </summary>
        String m_loadPath = "";

        /// <summary>
        /// Returns -1 for a missing file, an unreadable or unparsable file, or a file with no
        /// top-level BAT element, and otherwise the result of AnalyXml (0).
        /// </summary>
        public int loadDataFile(String filename)
        {
            if (!File.Exists(filename)) return -1;

            int Ret;
            try
            {
                m_Doc = new XmlDocument();

                using (FileStream stream = File.OpenRead(filename))
                {
                    // A first byte of 17 (0x11, the marker saveDataFile writes) means the rest of
                    // the file is compressed; any other value means the whole file is loaded as
                    // plain XML.
                    int isFileCompressed = stream.ReadByte();
                    if (isFileCompressed != 17)
                    {
                        // The stream is closed before m_Doc.Load reopens the same file by name.
                        stream.Close();
                        m_Doc.Load(filename);
                    }
                    else
                    {
                        // The payload is the file minus its marker byte; it is read from offset 0
                        // of inbuf, so inbuf[0] is the first payload byte.
                        int FileLength = (int)stream.Length - 1;
                        Byte[] inbuf = new Byte[stream.Length];
                        int n = stream.Read(inbuf, 0, FileLength);
                        // On a short read the document stays empty, so AnalyXml finds no BAT and
                        // the method returns -1.
                        if (n == FileLength)
                        {
                            UInt32 h;
                            Byte[] outBuf;
                            //zlib header
                            if (inbuf[0] == 0x78 && inbuf[1] == 0x9c)
                            {
                                // Starts with an output buffer five times the payload size and,
                                // each time CLUncompress returns -5, retries with a fresh buffer
                                // one payload size larger; a 1000-byte payload is tried with 5000,
                                // then 6000, then 7000 bytes.
                                h = (UInt32)(FileLength * 5);
                                outBuf = new Byte[h];
                                int ret = 0;
                                while (true)
                                {
                                    ret = CLUtils.CLUncompress(outBuf, ref h, inbuf, (UInt32)FileLength);
                                    if (ret == -5)
                                    {
                                        h += (UInt32)FileLength;
                                        outBuf = new Byte[h];
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                // h is passed by reference, so after the call it is used as the
                                // number of decoded bytes to turn into text.
                                m_Doc.LoadXml(Encoding.UTF8.GetString(outBuf, 0, (int)h));
                            }
                            else
                            {
                                // Payloads without the 0x78 0x9C header go through
                                // CLUtils.Decompress instead, and a null result makes the load
                                // fail with -1.
                                outBuf = CLUtils.Decompress(inbuf);
                                if (outBuf == null) return -1;
                                m_Doc.LoadXml(Encoding.UTF8.GetString(outBuf, 0, outBuf.Length));
                            }
                        }

                        stream.Close();

                    }
                }

                Ret = AnalyXml();
                // Recorded even when AnalyXml returned -1, as long as no exception was thrown.
                m_loadPath = filename;
            }
            catch
            {
                return -1;
            }

            return Ret;
        }

        /// <summary>
        /// Same two-way decoding as loadDataFile, applied to a buffer already stripped of its
        /// marker byte; returns the decoded length, or a negative code from CLUncompress or -1 from
        /// the other decoder.
        /// </summary>
        public int UncompressBuf(Byte[] buf, int length, out Byte[] outBuf)
        {
            if (buf[0] == 0x78 && buf[1] == 0x9c)
            {
                UInt32 h = (UInt32)(length * 5);
                outBuf = new Byte[h];
                int ret = 0;
                while (true)
                {
                    ret = CLUtils.CLUncompress(outBuf, ref h, buf, (UInt32)length);
                    if (ret == -5)
                    {
                        h += (UInt32)length;
                        outBuf = new Byte[h];
                    }
                    else
                    {
                        break;
                    }
                }
                // Any other negative return from CLUncompress ends the retry loop and is passed
                // straight back to the caller.
                if (ret < 0) return ret;
                return (int)h;
            }

            outBuf = CLUtils.Decompress(buf);
            if (outBuf == null) return -1;
            return outBuf.Length;
        }

        /// <summary>
        /// Any XML parse error returns -1; a well-formed document without a top-level BAT element
        /// also returns -1 through AnalyXml.
        /// </summary>
        public int loadDataXml(String xml)
        {
            int Ret;
            try
            {
                m_Doc = new XmlDocument();
                m_Doc.LoadXml(xml);
                Ret = AnalyXml();
            }
            catch
            {
                return -1;
            }
            return Ret;
        }

        /// <summary>
        /// Uses the given document directly without copying it, so later edits here also change the
        /// caller's XmlDocument object.
        /// </summary>
        public int LoadXmlDoc(XmlDocument doc)
        {
            m_Doc = doc;
            return AnalyXml();
        }

        /// <summary>
        /// Appends a new IMG element with name N, length L and start offset S, and returns its
        /// index in the image list. If no document exists yet, a BAT root with an empty IP element
        /// is created first.
        /// </summary>
        public int AddImg(String name,int length)
        {
            XmlNode batNode;
            XmlNode batNode_s;
            if (m_Doc == null)
            {
                m_Doc = XMLIO.CreateXmlDocument("BAT");
                batNode = m_Doc.SelectSingleNode("//BAT");

                batNode_s = m_Doc.CreateElement("IP");
                batNode.AppendChild(batNode_s);
                m_IpInfo = new IPInfo(batNode_s);
            }
            else batNode = m_Doc.SelectSingleNode("//BAT");

            int s = 0;//start

            // Images are laid out back to back: the new start is the last image's start plus its
            // length, so after an image with S=100 and L=50 the new one gets S=150. The first
            // image starts at 0.
            if (m_ImageList.Count > 0)
            {
                int k = m_ImageList.Count - 1;
                s = getImgSByID(k) + getImgLByID(k);
            }
            XmlNode ImgNode = m_Doc.CreateNode(XmlNodeType.Element, "IMG", null);
            XMLIO.CreateAttribute(ImgNode, "N", name);
            XMLIO.CreateAttribute(ImgNode, "S", Convert.ToString(s));
            XMLIO.CreateAttribute(ImgNode, "L", Convert.ToString(length));

            batNode.AppendChild(ImgNode);

            m_ImageList.Add(new ImageInfo(m_Doc, ImgNode));
            return m_ImageList.Count - 1;
        }

        /// <summary>
        /// Clears all derived state, then takes the first top-level BAT element. TS and IS are
        /// split on commas with each part trimmed, so TS="Entry1, QC1" gives ["Entry1","QC1"]. An
        /// empty attribute gives a single empty entry.
        /// </summary>
        int AnalyXml()
        {

            m_StatusNode = null;
            m_ImageList.Clear();
            batTS.Clear();
            batIS.Clear();

            XmlNode bat = null;
            XmlNode node;

            foreach (XmlNode xml_bd in m_Doc.ChildNodes)
            {
                node = xml_bd;
                if (node.Name.Equals("BAT"))
                {
                    String ts, batTxt;
                    String[] arr;
                    if (node.Attributes["TS"] != null)
                    {
                        ts = node.Attributes["TS"].Value;
                        batTxt = node.Attributes["TS"].Value;
                        arr = batTxt.Split(',');
                        foreach (String str1 in arr)
                        {
                            ts = str1;
                            batTS.Add(ts.Trim());
                        }
                    }

                    if (node.Attributes["IS"] != null)
                    {
                        String ISs = node.Attributes["IS"].Value;
                        batTxt = ISs;
                        arr = batTxt.Split(',');
                        foreach (String str1 in arr)
                        {
                            ts = str1;
                            batIS.Add(ts.Trim());
                        }
                    }
                    bat = node;
                    break;
                }
            }

            if (bat == null) return -1;

            // Only direct children of BAT are examined, in document order, so the list index of
            // each image equals its position among the IMG siblings. A later IP or ST element
            // replaces an earlier one.
            foreach (XmlNode xml_cd in bat)
            {
                node = xml_cd;
                if (node.Name.Equals("IMG"))
                {
                    ImageInfo img = new ImageInfo(m_Doc, node);
                    m_ImageList.Add(img);
                }
                else if (node.Name.Equals("IP"))
                {
                    m_IpInfo = new IPInfo(node);
                }
                else if(node.Name.Equals("ST"))
                {
                    m_StatusNode = node;
                }
            }

            return 0;
        }

        /// <summary>
        /// Writes the current step lists back into BAT before serializing, so text returned here
        /// reflects addEntryStep, RenameStep and CancelWK changes.
        /// </summary>
        public String getDataText()
        {
            XmlNode batNode = m_Doc.SelectSingleNode("/BAT");
            SetAttrValue(batNode, "TS", CombinList(batTS));
            SetAttrValue(batNode, "IS", CombinList(batIS));
            return m_Doc.OuterXml;
        }

        /// <summary>
        /// Produces the format loadDataFile reads: one 0x11 marker byte followed by the compressed
        /// UTF-8 XML. Missing directories are created first, and any I/O or compression error
        /// returns false.
        /// </summary>
        public bool saveDataFile(String filename)
        {
            if (m_Doc == null) return false;

            // A null or empty name falls back to the last loaded path.
            if (String.IsNullOrEmpty(filename)) filename = m_loadPath;
 
            XmlNode batNode = m_Doc.SelectSingleNode("/BAT");
            SetAttrValue(batNode, "TS", CombinList(batTS));
            SetAttrValue(batNode, "IS", CombinList(batIS));

            try
            {
                FileInfo fi = new FileInfo(filename);
                if (!Directory.Exists(fi.DirectoryName))
                {
                    Directory.CreateDirectory(fi.DirectoryName);
                }

                Byte[] buf = Encoding.UTF8.GetBytes(m_Doc.OuterXml);
                Byte[] zipBuf = CLUtils.Compress(buf);

                using (FileStream fs = File.Open(filename, FileMode.Create))
                {
                    fs.WriteByte(0x11);
                    fs.Write(zipBuf, 0, zipBuf.Length);
                    fs.Close();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the same marker-plus-compressed bytes that saveDataFile writes, without touching
        /// disk; null if there is no document or compression throws.
        /// </summary>
        public Byte[] GetDataBuf()
        {
            if (m_Doc == null) return null;
            XmlNode batNode = m_Doc.SelectSingleNode("/BAT");
            SetAttrValue(batNode, "TS", CombinList(batTS));
            SetAttrValue(batNode, "IS", CombinList(batIS));
            
            try
            {
                Byte[] buf = Encoding.UTF8.GetBytes(m_Doc.OuterXml);
                Byte[] zipBuf = CLUtils.Compress(buf);

                MemoryStream ms = new MemoryStream();
                ms.WriteByte(0x11);
                ms.Write(zipBuf, 0, zipBuf.Length);
                return ms.ToArray();
                
            }
            catch
            {
                return null;
            }
        }

        public int getImgsCnt()
        {
            return m_ImageList.Count;
        }

        /// <summary>
        /// The index checks in these accessors return -1 (or "" for text) for an out-of-range id.
        /// Missing attributes default to 0 for S and L and to 1 for V.
        /// </summary>
        public int getImgSByID(int id)
        {
            if (m_ImageList.Count > id && id >= 0)
            {
                return m_ImageList[id].GetIntAttrValue("S",0);
            }
            else
            {
                return -1;
            }
        }

        public int getImgLByID(int id)
        {
            if (m_ImageList.Count > id && id >= 0) return m_ImageList[id].GetIntAttrValue("L",0);
            return -1;
        }

        public int getImgVByID(int id)
        {
            if (m_ImageList.Count > id && id >= 0) return m_ImageList[id].GetIntAttrValue("V",1);
            return -1;
        }

        public void setImgVByID(int id, int v)
        {
            if (m_ImageList.Count > id && id >= 0) m_ImageList[id].SetAttrValue("V",v.ToString());
        }

        public void setImgNByID(int id, String name)
        {
            if (m_ImageList.Count > id && id >= 0) m_ImageList[id].SetAttrValue("N",name);
        }

        public String getImgNByID(int id)
        {
            if (m_ImageList.Count > id && id >= 0) return m_ImageList[id].GetStrAttrValue("N","");
            return "";
        }

        public String getImgLTByID(int id)
        {
            if (m_ImageList.Count > id && id >= 0) return m_ImageList[id].ImageLT;
            return "";
        }

        public int getIDByN(String name)
        {
            return getIDByN(name,0);
        }

        /// <summary>
        /// Matches by prefix, not equality, returning the first image at or after startIdx whose
        /// name starts with the given text; "12" matches both "12_..." and "123_...".
        /// </summary>
        public int getIDByN(String name,int startIdx)
        {
            for (int i = startIdx, j = m_ImageList.Count; i < j; i++)
            {
                if (m_ImageList[i].GetStrAttrValue("N","").StartsWith(name)) return i;
            }
            return -1;
        }

        /// <summary>
        /// These pass-through methods index the list without a range check, so an out-of-range id
        /// raises ArgumentOutOfRangeException from List.
        /// </summary>
        public String getLastData(int id, ref String value)
        {
            return m_ImageList[id].getLastData(ref value, batTS);
        }

        public String getDataByT(int id, String t, ref String value)
        {
            return m_ImageList[id].getDataByT(t.Trim(), batTS,ref value);
        }

        /// <summary>
        /// The step name is trimmed before lookup, matching how AnalyXml and addEntryStep store
        /// step names.
        /// </summary>
        public bool editData(int id, String t, String value,String quesInfo)
        {
            return m_ImageList[id].setImageDByName(t.Trim(), value,quesInfo);
        }

        public bool editData(int id, String t, String value)
        {
            return m_ImageList[id].setImageDByName(t.Trim(), value);
        }

        public bool addData(int id, String t, String value, String quesInfo)
        {
            return m_ImageList[id].addData(t.Trim(), value,quesInfo);
        }

        public void SetImgFV(int id, String fv)
        {
            if (id >= m_ImageList.Count) return;
            if (id < 0) return;
            m_ImageList[id].FV = fv;
        }

        public String GetImgFV(int id)
        {
            if (id >= m_ImageList.Count) return "";
            if (id < 0) return "";
            return m_ImageList[id].FV;
        }

        public bool GetIgnoreD(int id,String cmdName)
        {
            return m_ImageList[id].GetIgnoreD(cmdName.Trim());
        }

        public String GetIgnoreCmds(int id)
        {
            return m_ImageList[id].GetIgnoreCmds();
        }

        public bool HaveTWork(int id)
        { 
            return m_ImageList[id].HaveTWork();        
        }

        public bool SetIgnoreD(int id,String cmdName,bool isIngore)
        { 
            return m_ImageList[id].SetIgnoreD(cmdName.Trim(),isIngore);
        }

        public string getCtrlDef(int tempID,int ctrlNo)
        {
            return m_IpInfo.getCtrlDef(tempID, ctrlNo);
        }

        public int getParentID(int tempID, int ctrlNo)
        {
            return m_IpInfo.getParentID(tempID, ctrlNo);
        }

        public String getIPropValue(int tempID, int ctrlNo, String propName)
        {
            return m_IpInfo.getIPropValue(tempID, ctrlNo, propName);
        }

        /// <summary>
        /// Rejects a step name that already exists after trimming with -1. Otherwise it appends the
        /// name and typist together, so TS and IS stay the same length.
        /// </summary>
        public int addEntryStep(String t, String typist)
        {
            foreach (String ts in batTS)
            {
                if (ts.Equals(t.Trim())) return -1;
            }
            batTS.Add(t.Trim());
            batIS.Add(typist.Trim());
            return 0;
        }

        /// <summary>
        /// Renames the first step equal to orgName, with no trimming. Each image's entries for that
        /// step are renamed too, along with ImageLT wherever it held the old name. Returns -1 if no
        /// step matches.
        /// </summary>
        public int RenameStep(String orgName, String newName)
        {
            for (int n = 0; n < batTS.Count; n++)
            {
                if (batTS[n].Equals(orgName))
                {
                    batTS[n] = newName;
                    for (int i = 0; i < m_ImageList.Count; i++)
                    {
                        m_ImageList[i].RenameT(orgName, newName);
                        if (m_ImageList[i].ImageLT == orgName) m_ImageList[i].ImageLT = newName;
                    }
                    return 0;
                }
            }
            return -1;
        }

        void setImgLTByID(int id,String t)
        {
            if (m_ImageList.Count > id && id >= 0)
            {
                m_ImageList[id].ImageLT = t.Trim();
            }
        }

        /// <summary>
        /// Changes one image's length and shifts the start of every later image by the difference,
        /// keeping them contiguous. Going from L=50 to L=80 gives dl=-30, so each later S grows by
        /// 30.
        /// </summary>
        public void setImgLByID(int id, int l)
        {
            if (id >= m_ImageList.Count) return;
            if (id < 0) return;
            int dl = m_ImageList[id].GetIntAttrValue("L", 0) - l;
            m_ImageList[id].SetAttrValue("L", l.ToString());

            for (int i = id + 1; i < m_ImageList.Count; i++)
            {
                int s = m_ImageList[i].GetIntAttrValue("S", 0) - dl;
                m_ImageList[i].SetAttrValue("S", s.ToString());
            }
        }

        /// <summary>
        /// Expects an image name of exactly five underscore-separated parts and parses the first
        /// two as integers; "3_7_a_b_c" yields temp 3 and ctrl 7. If the second part fails to
        /// parse, temp has already been assigned before false is returned.
        /// </summary>
        public Boolean getTempCtrlByID(int id,ref int temp, ref int ctrl)
        {
            if (id >= m_ImageList.Count) return false;
            if (id < 0) return false;
            String name = m_ImageList[id].GetStrAttrValue("N", "");

            String[] arr = name.Split('_');
            if (arr.Length != 5) return false;
            try
            {
                temp = Convert.ToInt32(arr[0]);
                ctrl = Convert.ToInt32(arr[1]);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public List<String> getIPropNames(int tempID,int ctrlNo)
        {
            return m_IpInfo.getIPropNames(tempID, ctrlNo);
        }

        /// <summary>
        /// Requires an IP element to exist, since it dereferences m_IpInfo directly.
        /// </summary>
        public String GetIPDefs()
        {
            return m_IpInfo.GetXmlNode().InnerXml;
        }

        /// <summary>
        /// Replaces the IP definitions with the given inner XML. If no IPInfo exists, a new IP
        /// element is appended under BAT (creating the document first if needed) and wrapped;
        /// otherwise the existing element is emptied and refilled.
        /// </summary>
        public void SetIPDefs(String IPdefs)
        {
            XmlNode batNode,batNodeChild,xmlNode;
            if (m_IpInfo == null)
            {
                if (m_Doc == null)
                {
                    m_Doc = XMLIO.CreateXmlDocument("BAT");
                    batNode = m_Doc.SelectSingleNode("//BAT");
                    
                    batNodeChild = m_Doc.CreateElement("IP");
                    batNode.AppendChild(batNodeChild);
                }

                xmlNode = m_Doc.CreateNode(XmlNodeType.Element, "IP", "");
                xmlNode.InnerXml = IPdefs;
                m_Doc.SelectSingleNode("//BAT").AppendChild(xmlNode);

                m_IpInfo = new IPInfo(xmlNode);
            } 
            else
            {
                xmlNode = m_IpInfo.GetXmlNode();
                xmlNode.RemoveAll();
                xmlNode.InnerXml = IPdefs;
            }
        }

        /// <summary>
        /// Joins with commas and no trailing separator; an empty list gives "", which SetAttrValue
        /// then leaves out of a BAT element lacking the attribute.
        /// </summary>
        String CombinList(List<String> list)
        {
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                if (i == list.Count - 1) str.Append(list[i]);
                else str.Append(list[i] + ",");
            }

            return str.ToString();
        }

        /// <summary>
        /// Returns 1 when the attribute already existed or was skipped, and 2 when it was created.
        /// An empty value never creates a new attribute but does overwrite an existing one.
        /// </summary>
        int SetAttrValue(XmlNode node, String attrName, String attrValue)
        {
            int ret = 1;//1. attribute exits,2.new attribute
            if (node.Attributes[attrName] == null)
            {
                if (attrValue == "") return 1;

                XmlAttribute attr = (XmlAttribute)m_Doc.CreateAttribute(attrName);
                attr.Value = attrValue;
                node.Attributes.Append(attr);
                ret = 2;
            }
            else node.Attributes[attrName].Value = attrValue;

            return ret;
        }
        
        /// <summary>
        /// Reading gives "" when there is no ST element. The first assignment creates ST under the
        /// BAT root, so it needs a loaded or created document.
        /// </summary>
        public String StatusInfo
        {
            get
            {
                if (m_StatusNode == null) return "";
                return m_StatusNode.InnerText;
            }
            set
            {
                if (m_StatusNode == null)
                {
                    m_StatusNode = m_Doc.CreateNode(XmlNodeType.Element, "ST", "");
                    m_Doc.SelectSingleNode("/BAT").AppendChild(m_StatusNode);
                }
                m_StatusNode.InnerText = value;
            }
        }

        public void setPropValue(int id,String propName,String propValue)
        {
            if (m_ImageList.Count > id && id >= 0)
            {
                m_ImageList[id].SetAttrValue(propName, propValue);
            }
        }

        public String getPropValue(int id,String propName)
        {
            if (m_ImageList.Count > id && id >= 0)
            {
                return m_ImageList[id].GetStrAttrValue(propName, "");
            }
            return "";
        }

        public void addEPValue(int id, int Type, String msg, String funcName)
        {
            if (m_ImageList.Count > id && id >= 0) m_ImageList[id].addEPValue(Type, msg, funcName);
        }

        public int getEPCnt(int id)
        {
            if (m_ImageList.Count > id && id >= 0)
            {
                return m_ImageList[id].getEPMsgCnt();
            }
            return 0;
        }

        public int getECnt(int id)
        {
            if (m_ImageList.Count > id && id >= 0)
            {
                return m_ImageList[id].getErrorMsgCnt();
            }
            return 0;
        }

        /// <summary>
        /// The output strings are reset to "" first, so an out-of-range id returns type 0 with
        /// empty message and function name.
        /// </summary>
        public int getEPValue(int id, int idx, ref String msg, ref String funcName)
        {
            msg = "";
            funcName = "";

            if (m_ImageList.Count > id && id >= 0)
            {
                ImageInfo img = m_ImageList[id];
                msg = img.getChkEPMessage(idx);
                funcName = img.getChkFunctionName(idx);
                return img.getChkEPMsgType(idx);
            }
            return 0;
        }

        public void clearEP(int id)
        {
            if (m_ImageList.Count > id && id >= 0) m_ImageList[id].clearChkEPMessages();
        }

        /// <summary>
        /// Starts numbering at one more than the count of steps beginning with workType, then skips
        /// any name already taken. With steps Entry1, Entry2 and QC1, "Entry" gives "Entry3".
        /// </summary>
        public String makeWorkName(String workType)
        {
            int no = 1;
            foreach (String t in batTS)
            {
                if (t.StartsWith(workType)) no++;
            }
            while (batTS.Contains(workType + Convert.ToString(no))) no++;

            return workType + Convert.ToString(no);
        }

        public String getTS()
        {
            return CombinList(batTS);
        }

        public String getIS()
        {
            return CombinList(batIS);
        }

        /// <summary>
        /// Looks up the step's position in TS and returns the IS entry at that position. It returns
        /// "" when the step is absent or IS has no entry at that index.
        /// </summary>
        public String getTypist(String t)
        {
            int i = -1;
            if (batTS.Contains(t) && batTS.Count > 0)
            {
                for (int j = 0; j < batTS.Count; j++)
                {
                    if (batTS[j].ToString().Equals(t))
                    {
                        i = j;
                        break;
                    }
                }
               
                try
                {
                    return batIS[i].ToString();
                }
                catch
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        public void SetQuestionInfo(int id,String qt, String msg, String entryCmd)
        {
            if (m_ImageList.Count > id && id >= 0) m_ImageList[id].SetQuestionInfo(qt, msg, entryCmd);
        }

        /// <summary>
        /// Any exception thrown by the image's lookup is caught and turned into "".
        /// </summary>
        public String GetQuestionInfo(int id, String entryCmd)
        {
            try
            {
                if (m_ImageList.Count > id && id >= 0)
                {
                    return m_ImageList[id].GetQuestionInfo(entryCmd);
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }

        public int ClearQuestionInfo(int id)
        {
            if (m_ImageList.Count > id && id >= 0)
            {
                m_ImageList[id].ClearQuestionInfo();
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// An empty name removes every step; otherwise only the first exact match is removed from
        /// both lists, and an unknown name returns false before any image is touched.
        /// </summary>
        public bool CancelWK(String name)
        {
            if (name == "")
            {
                batTS.Clear();
                batIS.Clear();
            }
            else
            {
                int i = 0;
                for (i = 0; i < batTS.Count; i++)
                {
                    if (batTS[i] == name)
                    {
                        break;
                    }
                }
                if (i == batTS.Count) return false;
                batTS.RemoveAt(i);
                batIS.RemoveAt(i);
            }

            // Each image is told to cancel the same name, including "" when all steps were
            // cleared.
            foreach (ImageInfo img in m_ImageList)
            {
                img.CancelWK(name);
            }
            return true;
        }

    }
}
