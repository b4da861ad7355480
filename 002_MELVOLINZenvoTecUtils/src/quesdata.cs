/*
 * Loads, edits and saves a question-bank file in three parts: a first text line giving the
 * image-data length in bytes, that many raw image bytes, then XML whose QS root carries the
 * project id and one Q child per question. Each QuesNodeData keeps a question's attributes, its
 * question and answer markup, and its own slice of the image bytes, located by its s and l values
 * through GetRange. QuesData keeps a running image total, so each new image is offset after the
 * existing ones. When saving, it writes the images back and rebuilds the XML from the nodes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;

namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary>
    /// 題庫管理類別
    /// </summary>
    public class QuesData
    {
        private String ProjectID;
        /// <summary>
        /// Total bytes of image data held so far. Each new image takes its offset from this value
        /// before the total grows, and save writes it as the first line.
        /// </summary>
        private Int64 ImageDataSize = 0;

        private List<QuesNodeData> QNodeList = new List<QuesNodeData>();

        /// <summary>
        /// Returns 0 on success and -1 if the file is missing or unreadable or a question fails to
        /// load; an XML parse error in createNodeData is not caught and propagates. Nodes are
        /// appended to any already loaded, with their offsets shifted past the image bytes loaded
        /// earlier.
        /// </summary>
        public int loadQuesDataFile(String filename)
        {
            List<byte> imgsdata = new List<byte>();
            String xmlcontent = String.Empty;

            // 讀取檔案
            if (readDataFile(filename, out imgsdata, out xmlcontent) == -1)
                return -1;
            
            // 建立題庫節點資料
            if (createNodeData(imgsdata.Count, imgsdata, xmlcontent) == -1)
                return -1;
            return 0;
        }

        private int readDataFile(String filename, out List<byte> imgdata, out string xmlcontent)
        {
            imgdata = new List<byte>();
            xmlcontent = String.Empty;

            if (!File.Exists(filename))
                return -1;

            FileStream filestream = null;
            StreamReader sr = null;

            try
            {
                filestream = File.OpenRead(filename);
                sr = new StreamReader(filestream);

                String lenstrings = sr.ReadLine();          // 讀取第一筆字串
                // Convert.ToInt64 returns 0 for null, so the null check below runs after the
                // conversion without throwing; a non-numeric first line throws and ends in the
                // catch.
                Int64 datasize = Convert.ToInt64(lenstrings);    // 轉換為圖檔長度數字

                if (lenstrings == null)
                {
                    sr.Close();
                    filestream.Close();
                    return -1;
                }
                // 把filestream移到資料開始處
                filestream.Position = 0;
                Int32 nb;
                // The StreamReader may have buffered past the first line, so the position is reset
                // and bytes are skipped up to and including the first 0x0A. This leaves the stream
                // on the first image byte, and any CR before the 0x0A stays with the text line.
                while ((nb = filestream.ReadByte()) != 0x0A && nb != -1)           // 移到第一個0x0A
                { }

                Int64 i = 0;
                Int32 rb;
                // Reads exactly datasize bytes, one at a time; a file shorter than that returns
                // -1.
                for (i = 0; i < datasize; i++)             // 讀取圖檔資料
                {
                    rb = filestream.ReadByte();
                    if (rb == -1)
                    {
                        sr.Close();
                        filestream.Close();
                        return -1;
                    }
                    imgdata.Add(Convert.ToByte(rb));
                }

                Int32 ib;
                List<byte> xmldata = new List<byte>();

                // 把剩餘的資料全部抓出來
                while ((ib = filestream.ReadByte()) != -1)
                {
                    xmldata.Add(Convert.ToByte(ib));
                }

                // 讀取xml字串
                MemoryStream ms = new MemoryStream(xmldata.ToArray());
                StreamReader msr = new StreamReader(ms);

                // StreamReader decodes the remaining bytes as text, detecting a byte-order mark
                // and otherwise assuming UTF-8.
                xmlcontent = msr.ReadToEnd();

                msr.Close();
                ms.Close();

                sr.Close();
                filestream.Close();
            }
            catch
            {
                // Only the outer reader and file stream are closed here.
                if (sr != null)
                    sr.Close();

                if (filestream != null)
                    filestream.Close();
                
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Offsets in a file count from the start of that file's own image block. Each node's s is
        /// therefore moved by the bytes loaded before it: a node with s=0 in a second file loaded
        /// after 500 bytes ends up with s=500.
        /// </summary>
        private int createNodeData(Int64 imgdatasize, List<byte> imgdata, String xmlcontent)
        {
            XmlDataDocument docs = new XmlDataDocument();
            // With no resolver, DTDs and entities that refer to outside resources are not fetched.
            docs.XmlResolver = null;
            docs.LoadXml(xmlcontent);

            // FirstChild is taken as the QS root, so the XML must begin with that element, and the
            // element must carry a p attribute or this line throws.
            ProjectID = docs.FirstChild.Attributes["p"].Value;

            QuesNodeData qnd;
            // Every child of the root is treated as a question. A failure returns -1, but nodes
            // added before it stay in the list.
            foreach (XmlNode node in docs.FirstChild.ChildNodes)
            {
                qnd = new QuesNodeData();
                if (!qnd.LoadData(node, imgdata))
                    return -1;
                // LoadData has already sliced the image with the file-relative offset; only after
                // that is s moved into the combined numbering.
                qnd.AttrS += Convert.ToInt32(ImageDataSize);
                QNodeList.Add(qnd);
            }
            ImageDataSize += imgdatasize;
            return 0;
        }

        /// <summary>
        /// Creates the target folder if needed, then writes the length line, the image bytes and
        /// the rebuilt XML. Returns false if the rebuilt XML does not parse or writing it fails.
        /// </summary>
        public bool saveQuesDataFile(String filename)
        {
            String filepath = Path.GetDirectoryName(filename);
            if (!String.IsNullOrEmpty(filepath) && !Directory.Exists(filepath))
                Directory.CreateDirectory(filepath);

            XmlDataDocument docs = new XmlDataDocument();
            docs.XmlResolver = null;

            // The XML is re-parsed from getXmlContent, so it must be well-formed; if not,
            // false comes back before the file is touched.
            try
            {
                docs.LoadXml(this.getXmlContent());
            }
            catch
            {
                return false;
            }

            // File.Create replaces any existing file; this point is reached only after the XML has
            // parsed.
            FileStream filestream = File.Create(filename);
            StreamWriter sw = new StreamWriter(filestream);

            // The header is the running image total, and the image loop below must write exactly
            // that many bytes for loadQuesDataFile to split the file correctly.
            sw.WriteLine(ImageDataSize.ToString());
            sw.Flush();

            // Length just after the header line, so filestream.Length - offsetlen is the number of
            // image bytes written so far.
            Int64 offsetlen = filestream.Length;

            foreach (QuesNodeData qn in QNodeList)
            {
                // A node's image is written only if its s is not behind what has been written.
                // Nodes that share an earlier image have null ImgData and are skipped, and a
                // repeated offset is not written twice. For example, 100-byte and 50-byte images
                // at s=0 and s=100 are written at 0 (0>=0) and then at 100 (100>=100). The stored
                // offsets line up only when nodes come in ascending s with no gaps.
                if ((qn.ImgData != null) && (qn.AttrS >= filestream.Length - offsetlen))
                    filestream.Write(qn.ImgData, 0, qn.ImgData.Length);
            }

            try
            {
                // XmlDocument.Save writes the document from the current stream position, right
                // after the last image byte.
                docs.Save(filestream);
                filestream.Close();
            }
            catch
            {
                if (filestream != null)
                    filestream.Close();
                
                return false;
            }

            return true;
        }

        /// <summary>
        /// 取得ProjectID
        /// </summary>
        /// <returns></returns>
        public String getProjectID()
        {
            return ProjectID;
        }

        public void setProjectID(String projectID)
        {
            ProjectID = projectID;
        }

        /// <summary>
        /// 取得題庫數量
        /// </summary>
        /// <returns></returns>
        public int getQuesCnt()
        {
            return QNodeList.Count;
        }

        /// <summary>
        /// These getters check only id &gt;= count and return a fallback (-1, 0, an empty string or
        /// null). A negative id still reaches the list indexer and throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int getQuesSByID(int id)
        {
            if (id >= QNodeList.Count)
                return -1;

            return QNodeList[id].AttrS;
        }

        public int getQuesLByID(int id)
        {
            if (id >= QNodeList.Count)
                return -1;

            return QNodeList[id].AttrL;
        }

        public int getQuesBByID(int id)
        {
            if (id >= QNodeList.Count)
                return -1;

            return QNodeList[id].AttrB;
        }

        public int getQuesIdxByID(int id)
        {
            if (id >= QNodeList.Count)
                return 0;
            else
                return QNodeList[id].AttrIdx;
        }

        public String getQuesNByID(int id)
        {
            if (id >= QNodeList.Count)
                return "";
            else
                return QNodeList[id].AttrN;
        }

        public String getQuesOFByID(int id)
        {
            if (id >= QNodeList.Count)
                return "";
            else
                return QNodeList[id].OrgFileName;
        }

        public String getImgTypeByID(int id)
        {
            if (id >= QNodeList.Count)
                return "";

            return QNodeList[id].AttrImgType;
        }

        public String getImgStatusByID(int id)
        {
            if (id >= QNodeList.Count)
                return "";

            return QNodeList[id].AttrImgStatus;
        }

        /// <summary>
        /// If a question with the same name exists, the new node reuses that node's s and l and
        /// stores no image bytes, so the file keeps one copy. Otherwise the image is appended at
        /// the current total: with 500 bytes held, a 120-byte image gets s=500 and l=120, and the
        /// total becomes 620. img may be null only when the name matches, and status and answer
        /// start empty.
        /// </summary>
        public void addQues(String t, Int32 i, String content, String name, Int32 b, Byte[] img)
        {
            QuesNodeData qnd = new QuesNodeData();

            foreach (QuesNodeData node in QNodeList)
            {
                if (node.AttrN == name)
                {
                    qnd.LoadData(t, "", i, b, name, content, node);
                    QNodeList.Add(qnd);
                    return;
                }
            }

            // Argument order is type, status, index, s, l, b, name, question, answer, bytes.
            qnd.LoadData(t, "", i, Convert.ToInt32(ImageDataSize), img.Length, b, name, content, "", img);            
            QNodeList.Add(qnd);
            ImageDataSize += img.Length;
        }

        /// <summary>
        /// Unlike the other getters, this one has no bounds check.
        /// </summary>
        public String getQuesContent(int id)
        {
            return QNodeList[id].QuesContent;
        }

        public void setImgStatusByID(int id, string value)
        {
            if (id >= QNodeList.Count)
                return;

            QNodeList[id].AttrImgStatus = value;
        }

        public String getAnsContent(int id)
        {
            if (id >= QNodeList.Count)
                return "";

            return QNodeList[id].AnsContent;
        }

        public void setAnsContent(int id, String ans)
        {
            if (id >= QNodeList.Count)
                return;

            QNodeList[id].AnsContent = ans;
        }

        public void setOrgFile(int id, string filename)
        {
            if (id >= QNodeList.Count)
                return;
            QNodeList[id].OrgFileName = filename;
        }

        public Byte[] getImgByID(int id)
        {
            if (id >= QNodeList.Count)
                return null;

            return QNodeList[id].ImgData;
        }

        /// <summary>
        /// Values are appended without XML escaping, so the project id and attribute values must
        /// not contain quotes, ampersands or angle brackets, or the re-parse in saveQuesDataFile
        /// fails. Question and answer content is inserted as raw markup.
        /// </summary>
        public String getXmlContent()
        {
            StringBuilder sb = new StringBuilder("<QS p=\"")
                .Append(ProjectID).Append("\">");

            foreach (QuesNodeData node in QNodeList)
            {
                sb.Append(node.getXmlContent());
            }

            sb.Append("</QS>");

            return sb.ToString();
        }
    }

    /// <summary>
    /// One question: the attributes read from or written to a Q element, the inner XML of its
    /// question (C) and optional answer (A), and its image bytes.
    /// </summary>
    class QuesNodeData
    {
        private int attrS;
        private int attrL;
        private int attrB;
        private String attrN;
        private String attrImgType;
        private String attrImgStatus;
        private Int32 attrIdx;
        private String quesContent;
        private String ansContent;
        private Byte[] imgData;
        private XmlNode QNode = null;
        private String orgFileName = "";

        public int AttrS
        {
            get { return attrS; }
            set { attrS = value; }
        }

        public int AttrL
        {
            get { return attrL; }
            set { attrL = value; }
        }

        public int AttrB
        {
            get { return attrB; }
            set { attrB = value; }
        }

        public String AttrN
        {
            get { return attrN; }
            set { attrN = value; }
        }

        public String AttrImgType
        {
            get { return attrImgType; }
            set { attrImgType = value; }
        }

        public String AttrImgStatus
        {
            get { return attrImgStatus; }
            set { attrImgStatus = value; }
        }

        public Int32 AttrIdx
        {
            get { return attrIdx; }
            set { attrIdx = value; }
        }

        public String QuesContent
        {
            get { return quesContent; }
            set { quesContent = value; }
        }

        public String AnsContent
        {
            get { return ansContent; }
            set { ansContent = value; }
        }

        public String OrgFileName
        {
            get { return orgFileName; }
            set { orgFileName = value; }
        }


        public Byte[] ImgData
        {
            get { return imgData; }
            set { imgData = value; }
        }

        public bool LoadData(XmlNode QNode, List<byte> imgsdata)
        {
            this.QNode = QNode;
            if (QNode == null)
                return false;

            try
            {
                attrS = Convert.ToInt32(QNode.Attributes["s"].Value);
                attrL = Convert.ToInt32(QNode.Attributes["l"].Value);
                attrB = Convert.ToInt32(QNode.Attributes["b"].Value);
                attrN = QNode.Attributes["N"].Value;

                if (QNode.Attributes["I"] == null)  // check attribute I
                    attrIdx = 0;
                else
                    attrIdx = Convert.ToInt32(QNode.Attributes["I"].Value);
                
                attrImgType = QNode.Attributes["t"].Value;
                attrImgStatus = QNode.Attributes["status"].Value;

                if (QNode.Attributes["OF"] != null)
                    OrgFileName = QNode.Attributes["OF"].Value;

                // The first child is taken as the question, and the second as the answer only when
                // there are exactly two children. InnerXml keeps their markup.
                quesContent = QNode.ChildNodes[0].InnerXml;
                if(QNode.ChildNodes.Count == 2)
                    ansContent = QNode.ChildNodes[1].InnerXml;
                // GetRange copies l bytes starting at s from this file's image block. For example,
                // s=100 and l=50 give bytes 100 to 149.
                imgData = imgsdata.GetRange(attrS, attrL).ToArray();
            }
            catch
            {
                return false;
            }
            return true;
        }

        public bool LoadData(String type, String status, Int32 i , int s, int l, int b, String n, String quescontent, String anscontent, Byte[] imgData)
        {
            attrImgType = type;
            attrImgStatus = status;
            attrS = s;
            attrL = l;
            attrB = b;
            attrN = n;
            attrIdx = i;
            quesContent = quescontent;
            ansContent = anscontent;
            this.imgData = imgData;
            return true;
        }

        /// <summary>
        /// Only s and l are copied from the existing node, so both questions point at the same
        /// stored image, and this node's image bytes stay null.
        /// </summary>
        public bool LoadData(String type, String status, Int32 i, Int32 b, String n, String quescontent, QuesNodeData node)
        {
            attrImgType = type;
            attrImgStatus = status;
            attrS = node.attrS;
            attrL = node.attrL;
            attrB = b;
            attrN = n;
            attrIdx = i;
            quesContent = quescontent;
            ansContent = "";
            imgData = null;
            return true;
        }

        /// <summary>
        /// Attributes are joined without escaping. OF is always written, and the A element only
        /// when the answer contains non-whitespace text.
        /// </summary>
        public String getXmlContent()
        {
            StringBuilder sb = new StringBuilder("<Q t=\"")
                .Append(attrImgType).Append("\" status=\"")
                .Append(attrImgStatus).Append("\" s=\"")
                .Append(attrS).Append("\" l=\"")
                .Append(attrL).Append("\" b=\"")
                .Append(attrB).Append("\" N=\"")
                .Append(attrN).Append("\" I=\"")
                .Append(AttrIdx).Append("\" OF=\"")
                .Append(OrgFileName)
                .Append("\"><C>")
                .Append(quesContent).Append("</C>");

            if (ansContent != null)
            {
                if (!ansContent.Trim().Equals(String.Empty))
                {
                    sb.Append("<A>").Append(ansContent).Append("</A>");
                }
            }
            return sb.Append("</Q>").ToString();
        }
    }
}
