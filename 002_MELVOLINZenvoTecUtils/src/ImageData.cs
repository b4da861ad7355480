/*
 * Keeps one form's field values in memory, reading them from and writing them back to an XML
 * document whose root ID element holds plain AD fields, DL loops of DR rows of AD fields, and C
 * check-message elements. Each field is a row of m_dtDataItem keyed by seq, and a loop member
 * points to its loop through parentId and to its row through rowId. Attributes beyond CTRLNO, SEQ
 * and Q go to m_dtOtherInfo, and check messages go to m_SeqNodeList, both keyed by seq. Data comes
 * in through loadData or loadDataFile, or is built with create, addData and then AddFinish, which
 * numbers loop rows and pads incomplete ones. GetData serialises all stores in the shape loadXml
 * reads, and saveDataFile writes that text to disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace MELVOLIN.ZenvoTec.Utils
{
    public class ImageData
    {
        /// <summary>
        /// Values of the root ID element's WD, F and T attributes. As a struct field, m_docHeader
        /// is never null, and its fields stay null and 0 until create or loadXml sets them.
        /// </summary>
        struct DocHeader
        {
            public string wd;
            public string filename;
            public int TempId;
        }
        private DocHeader m_docHeader;

        /// <summary>
        /// Set only by loadDataFile, and used by saveDataFile when it is given no file name.
        /// </summary>
        private string m_loadPath = "";                                         // save file load path

        /// <summary>
        /// When SetDBInfo has set a non-null connection, AddFinish reads the loop layout from the
        /// TEMPLATE_&lt;m_ProjectID&gt; table instead of guessing it from the data alone.
        /// </summary>
        private DBAccess m_DB = null;
        private int m_ProjectID = 0;

        /// <summary>
        /// Keyed by loop ctrlNo as a string. loadXml fills it from each DL's MAXCNT attribute,
        /// using 25 when that is blank, setMaxRowCnt replaces entries, and GetData writes them back
        /// as MAXCNT.
        /// </summary>
        private Dictionary<string, int> maxCntDict = new Dictionary<string, int>();// max row count of each loop
        /// <summary>
        /// Maps a seq, held as a string, to its CommonClass.SeqNode of check messages. loadXml
        /// fills it from ID/C elements and GetData writes every entry back after the loops.
        /// </summary>
        private Hashtable m_SeqNodeList = new Hashtable();
        /// <summary>
        /// One row per field. Top-level fields have parentId 0 and rowId 0. Each loop adds a header
        /// row with seq 0 and its own number as ctrlNo, and its members carry that number as
        /// parentId.
        /// </summary>
        private DataTable m_dtDataItem = new DataTable("dtDataItem");
        /// <summary>
        /// Extra XML attributes of a field, one row per attribute, linked to m_dtDataItem by seq so
        /// that MakeAD can write them back.
        /// </summary>
        private DataTable m_dtOtherInfo = new DataTable("dtOther");

        public ImageData()
        {
            // add columns to store node info
            m_dtDataItem.Columns.Add("parentId", typeof(int));                  // id of parent node
            // Rows.Add calls in this class pass values by position, so the column order parentId,
            // seq, ctrlNo, rowId, data, ques must stay as declared.
            m_dtDataItem.Columns.Add("seq", typeof(int));                       // value of node seq
            m_dtDataItem.Columns.Add("ctrlNo", typeof(int));                    // value of node ctrlNo
            m_dtDataItem.Columns.Add("rowId", typeof(int));                     // row id of loop nodes
            m_dtDataItem.Columns.Add("data", typeof(string));                   // data which to fill in
            m_dtDataItem.Columns.Add("ques", typeof(string));

            m_dtOtherInfo.Columns.Add("seq", typeof(int));                  // value of attr'seq
            m_dtOtherInfo.Columns.Add("key", typeof(string));                // value of attr's name
            m_dtOtherInfo.Columns.Add("value", typeof(string));              // value of attr's value
        }
        /// <summary>
        /// Passing a non-null connection changes how AddFinish splits loop rows and works out
        /// padding seqs.
        /// </summary>
        public void SetDBInfo(DBAccess imgDB, int pid)
        {
            m_DB = imgDB;
            m_ProjectID = pid;
        }
        /// <summary>
        /// A negative ctrlNo returns the seq of every row, with 0 for each loop header. Otherwise
        /// it returns the seqs of the rows whose parentId equals ctrlNo, leaving out seq 0, so 0
        /// gives the top-level fields without loop headers. Either way the list is sorted by
        /// ascending seq.
        /// </summary>
        public List<int> getChildSeqNoList(int ctrlNo)
        {
            List<int> seqList = new List<int>();
            string sortStr = "seq ASC";
            DataRow[] rows;
            if (ctrlNo < 0)
            {
                rows = m_dtDataItem.Select(null, sortStr);
            }
            else
            {
                rows = m_dtDataItem.Select("seq <> 0 And parentId = " + ctrlNo, sortStr);
            }
            if (rows.Length > 0)
            {
                foreach (DataRow row in rows)
                {
                    seqList.Add(Convert.ToInt32(row["seq"]));
                }
            }
            return seqList;
        }
        /// <summary>
        /// Unlike getChildSeqNoList, this keeps table order and includes a 0 for every loop header
        /// row.
        /// </summary>
        public List<int> GetAllSeq()
        {
            List<int> seqList = new List<int>();
            foreach (DataRow row in m_dtDataItem.Rows)
            {
                seqList.Add(Convert.ToInt32(row["seq"]));
            }
            return seqList;
        }
        /// <summary>
        /// Returns 0 and the first matching row's data and parentId. When no row has this seq, it
        /// returns -1 with data set to "" and parentID set to -1.
        /// </summary>
        public int getDataBySeqNo(out string data, out int parentID, int seqNo)
        {
            DataRow[] rows = m_dtDataItem.Select("seq = " + seqNo);
            if (rows.Length > 0)
            {
                data = Convert.ToString(rows[0]["data"]);
                parentID = Convert.ToInt32(rows[0]["parentId"]);
                return 0;
            }
            data = "";
            parentID = -1;
            return -1;
        }
        /// <summary>
        /// A row with this seq must exist, because rows[0] on an empty result throws instead of
        /// returning a value.
        /// </summary>
        public int GetCtrlNoBySeq(int seq)
        {
            DataRow[] rows = m_dtDataItem.Select("seq = " + seq);
            return Convert.ToInt32(rows[0]["ctrlNo"]);
        }

        /// <summary>
        /// Clears only the field rows. Extra attributes, check messages and max row counts from an
        /// earlier load stay in place.
        /// </summary>
        public void create(string wd, string filename, int TempId)
        {
            m_dtDataItem.Rows.Clear();
            m_docHeader = new DocHeader();
            m_docHeader.wd = wd;
            m_docHeader.filename = filename;
            m_docHeader.TempId = TempId;
        }
        /// <summary>
        /// Inserts or updates by seq. A new row gets rowId 0 until AddFinish numbers the loop rows,
        /// and an updated row keeps its current rowId.
        /// </summary>
        public void addData(string data, string ques, int ctrlNo, int seq, int parentId)
        {
            DataRow[] rows = m_dtDataItem.Select("seq = " + seq);
            if (rows.Length == 0)
            {
                m_dtDataItem.Rows.Add(parentId, seq, ctrlNo, 0, data, ques);
            }
            else
            {
                rows[0]["parentId"] = parentId;
                rows[0]["seq"] = seq;
                rows[0]["ctrlNo"] = ctrlNo;
                rows[0]["data"] = data;
                rows[0]["ques"] = ques;
            }
        }
        /// <summary>
        /// Does nothing when no field has this seq.
        /// </summary>
        public void addQuesInfo(int seq, string content)
        {
            DataRow[] rows = m_dtDataItem.Select("seq = " + seq);
            if (rows.Length <= 0) return;
            rows[0]["ques"] = content;
        }
        /// <summary>
        /// Finishes a build made with addData by setting rowId on every loop member and padding
        /// rows that lack a column. It returns 0 when all rows of each loop have the same column
        /// count, and -1 when they differ or the template lookup fails. With a database set, it
        /// also returns 0 when any checked loop's template has a REG with E='0'.
        /// </summary>
        public int AddFinish()
        {
            // Stays true in the path without a database, so that path always returns retry.
            bool ifTopRowIgnore = true;
            List<int> idList = getLoopIDs();
            // With no loop members there is nothing to number, so this ends with 0.
            if (idList.Count < 1)
            {
                DataRow[] ques = m_dtDataItem.Select("parentId<>'0'");
                if (ques != null && ques.Length > 0) return -1;
                return 0;
            }
            // Shared by every loop. Once one loop is found ragged, later loops also go through the
            // padding pass, which skips their complete rows.
            int retry = 0;
            if (m_DB == null)
            {
                foreach (int parentId in idList)
                {
                    // check if column count is same in different rows
                    DataRow[] parRows0 = m_dtDataItem.Select("parentId='" + parentId + "'", "seq,ctrlNo");
                    // Sorting by seq and then ctrlNo gives the field order used to detect where a
                    // new row begins.
                    if (parRows0 == null || parRows0.Length == 0) continue;
                    // count column num
                    List<int> sameCtrlNos = new List<int>();
                    // Parallel to sameCtrlNos: the ItemsStrUtil.divStr item count of the first
                    // data seen for each ctrlNo, which sizes any empty data added later for that
                    // column.
                    List<int> itemCntSame = new List<int>();
                    foreach (DataRow row0 in parRows0)
                    {
                        int ctrl = Convert.ToInt32(row0["ctrlNo"]);
                        if (sameCtrlNos.IndexOf(ctrl) >= 0) continue;
                        sameCtrlNos.Add(ctrl);
                        itemCntSame.Add(ItemsStrUtil.divStr(row0["data"].ToString()).Count);
                    }
                    // get row index
                    int ctrlNo0 = 0;
                    int seq0 = 0;
                    int rowIndex = 0;
                    int columnCnt = 0;
                    List<int> columnCount = new List<int>();
                    foreach (DataRow row0 in parRows0)
                    {
                        int ctrlNo = Convert.ToInt32(row0["ctrlNo"]);
                        int seq = Convert.ToInt32(row0["seq"]);
                        // A ctrlNo no higher than the previous one starts a new row. For example,
                        // ctrlNos 5,6,7,5,6,7,5,6 in seq order get rowIds 0,0,0,1,1,1,2,2, and
                        // columnCount becomes [3,3,2].
                        if (ctrlNo <= ctrlNo0)
                        {
                            rowIndex += 1;
                            columnCount.Add(columnCnt);
                            columnCnt = 0;
                        }
                        ctrlNo0 = ctrlNo;
                        seq0 = seq;
                        row0["rowId"] = rowIndex;
                        columnCnt += 1;
                    }
                    // check if data is complete.
                    rowIndex += 1;
                    columnCount.Add(columnCnt);
                    // A loop with a single row has nothing to compare, so it is neither checked
                    // nor padded.
                    if (columnCount.Count <= 1) continue;
                    for (int j = 1; j < columnCount.Count; j++)
                    {
                        if (columnCount[j] != columnCount[0])
                        {
                            retry = -1;
                            break;
                        }
                    }
                    if (retry == 0) continue;
                    for (int rowId = 0; rowId < rowIndex; rowId++)
                    {
                        parRows0 = m_dtDataItem.Select("parentId='" + parentId + "' And rowId=" + rowId, "seq");
                        // A row that already has as many fields as there are distinct ctrlNos is
                        // left alone.
                        if (parRows0.Length == sameCtrlNos.Count) continue;
                        for (int i = 0; i < sameCtrlNos.Count; i++)
                        {
                            int ctrl = sameCtrlNos[i];
                            bool ifHave = false;
                            foreach (DataRow row in parRows0)
                            {
                                if (ctrl == Convert.ToInt32(row["ctrlNo"]))
                                {
                                    ifHave = true;
                                    break;
                                }
                            }
                            if (ifHave) continue;
                            // Without a template, seqs are assumed to follow ctrlNos within a row.
                            // If the row's first field is seq 107 with ctrlNo 5, a missing ctrlNo
                            // 7 gets seq 107 + 7 - 5 = 109.
                            int seq = Convert.ToInt32(parRows0[0]["seq"]) + ctrl - Convert.ToInt32(parRows0[0]["ctrlNo"]);
                            m_dtDataItem.Rows.Add(parentId, seq, ctrl, rowId, GetNullData(itemCntSame[i]), "");
                        }
                    }
                }
            }
            else
            {
                long batchId;
                // WD must hold the numeric batch id, and the part of F before the first dot is
                // taken as the numeric file id for the query.
                if (!long.TryParse(m_docHeader.wd, out batchId)) return -1;
                DataTable dtTemp = new DataTable();
                m_DB.getDataFromDb("Select TEMP_INFO From TEMPLATE_" + m_ProjectID + " Where BATCH_ID=" + batchId + " And FILE_ID=" + Convert.ToInt32(m_docHeader.filename.Split('.')[0]), dtTemp);
                if (dtTemp.Rows.Count == 0) return -1;
                XmlDocument tmpXml = new XmlDocument();
                // TEMP_INFO is read as a byte array and decoded as UTF-8 XML.
                tmpXml.LoadXml(Encoding.UTF8.GetString((byte[])dtTemp.Rows[0][0]));
                foreach (int parentId in idList)
                {
                    // check if column count is same in different rows
                    DataRow[] parRows0 = m_dtDataItem.Select("parentId='" + parentId + "'", "seq,ctrlNo");
                    if (parRows0 == null || parRows0.Length == 0) continue;
                    // Only the first REGROW under the REGLOOP for this loop is used. A loop that
                    // has members but no template row stops the whole method with -1.
                    XmlNode RegRows = tmpXml.SelectSingleNode("//REGLOOP[@CTRLNO='" + parentId + "']//REGROW");
                    if (RegRows == null) return -1;
                    XmlNodeList Regs = RegRows.SelectNodes("./REG");
                    // Column order from the template: the CTRLNO of each REG child, followed by
                    // each REGGROUP child.
                    List<int> tmpNodeList = new List<int>();
                    foreach (XmlNode nd in Regs)
                    {
                        tmpNodeList.Add(Convert.ToInt32(nd.Attributes["CTRLNO"].Value));
                    }
                    // Checked only until one loop's template has a REG with E='0'. After that the
                    // method returns 0 no matter what retry ends as.
                    if (ifTopRowIgnore)
                    {
                        XmlNode ignoreNd = tmpXml.SelectSingleNode("//REGLOOP[@CTRLNO='" + parentId + "']//REG[@E='0']");
                        if (ignoreNd != null) ifTopRowIgnore = false;
                    }
                    Regs = RegRows.SelectNodes("./REGGROUP");
                    foreach (XmlNode nd in Regs)
                    {
                        tmpNodeList.Add(Convert.ToInt32(nd.Attributes["CTRLNO"].Value));
                    }

                    List<int> sameCtrlNos = new List<int>();
                    List<int> itemCntSame = new List<int>();
                    foreach (DataRow row0 in parRows0)
                    {
                        int ctrl = Convert.ToInt32(row0["ctrlNo"]);
                        if (sameCtrlNos.IndexOf(ctrl) >= 0) continue;
                        sameCtrlNos.Add(ctrl);
                        itemCntSame.Add(ItemsStrUtil.divStr(row0["data"].ToString()).Count);
                    }
                    // get row
                    int ctrlNo0 = 0;
                    int seq0 = 0;
                    int rowIndex = 0;
                    int columnCnt = 0;
                    List<int> columnCount = new List<int>();
                    foreach (DataRow row0 in parRows0)
                    {
                        int ctrlNo = Convert.ToInt32(row0["ctrlNo"]);
                        int seq = Convert.ToInt32(row0["seq"]);
                        // Also starts a new row when seq jumps further than the template's column
                        // count. With 3 template columns, seq 103 followed by seq 110 opens a new
                        // row even if ctrlNo rises. The seq0 > 0 test keeps the first field out of
                        // this check.
                        if (ctrlNo <= ctrlNo0 || (seq0 > 0 && seq - seq0 > tmpNodeList.Count))
                        {
                            rowIndex += 1;
                            columnCount.Add(columnCnt);
                            columnCnt = 0;
                        }
                        ctrlNo0 = ctrlNo;
                        seq0 = seq;
                        row0["rowId"] = rowIndex;
                        columnCnt += 1;
                    }
                    // check if data is complete.
                    rowIndex += 1;
                    columnCount.Add(columnCnt);
                    if (columnCount.Count <= 1) continue;
                    for (int j = 1; j < columnCount.Count; j++)
                    {
                        if (columnCount[j] != columnCount[0])
                        {
                            retry = -1;
                            break;
                        }
                    }
                    if (retry == 0) continue;
                    for (int rowId = 0; rowId < rowIndex; rowId++)
                    {
                        parRows0 = m_dtDataItem.Select("parentId='" + parentId + "' And rowId=" + rowId, "seq");
                        if (parRows0.Length == sameCtrlNos.Count) continue;
                        int seq = Convert.ToInt32(parRows0[0]["seq"]);
                        // Template position of the row's first field, which anchors the seq worked
                        // out for each missing column.
                        int thisSeq0 = tmpNodeList.IndexOf(Convert.ToInt32(parRows0[0]["ctrlNo"]));
                        for (int i = 0; i < sameCtrlNos.Count; i++)
                        {
                            int ctrl = sameCtrlNos[i];
                            bool ifHave = false;
                            foreach (DataRow row in parRows0)
                            {
                                if (ctrl == Convert.ToInt32(row["ctrlNo"]))
                                {
                                    ifHave = true;
                                    break;
                                }
                            }
                            if (ifHave) continue;
                            // With template order [5,6,7] and a row whose first field is seq 110
                            // with ctrlNo 6 at index 1, a missing ctrlNo 5 gets seq 110 + 0 - 1 =
                            // 109.
                            int newSeq = seq + tmpNodeList.IndexOf(ctrl) - thisSeq0;
                            m_dtDataItem.Rows.Add(parentId, newSeq, ctrl, rowId, GetNullData(itemCntSame[i]), "");
                        }
                    }
                }
            }
            if (ifTopRowIgnore) return retry;
            else return 0;
        }
        /// <summary>
        /// A single-item field gets "". Otherwise itemsCnt empty strings are joined by
        /// ItemsStrUtil.combStrs, so a padded cell matches the item layout of its column.
        /// </summary>
        private string GetNullData(int itemsCnt)
        {
            if (itemsCnt == 1) return "";
            List<string> tmpListDat = new List<string>();
            for (int i = 0; i < itemsCnt; i++)
            {
                tmpListDat.Add("");
            }
            return ItemsStrUtil.combStrs(tmpListDat);
        }
        /// <summary>
        /// Replaces all four stores with the document's content and returns 0, or -1 when anything
        /// throws. Stores cleared before the failure stay partly filled. The header is only
        /// overwritten when a root ID element exists.
        /// </summary>
        public int loadXml(XmlDocument doc)
        {
            try
            {
                maxCntDict.Clear();
                m_dtDataItem.Rows.Clear(); // clear
                m_dtOtherInfo.Clear();
                m_SeqNodeList.Clear();

                // get file addtional attribute
                XmlNode idNode = doc.SelectSingleNode("ID");
                if (idNode != null)
                {
                    m_docHeader.wd = GetAttributeValue(idNode, "WD");
                    // int.Parse makes a missing or non-numeric T attribute a load failure.
                    m_docHeader.TempId = int.Parse(GetAttributeValue(idNode, "T"));
                    m_docHeader.filename = GetAttributeValue(idNode, "F");
                }

                // get REG node info from xml file
                XmlNodeList regList = doc.SelectNodes("ID/AD");
                if (regList != null && regList.Count > 0)
                {
                    foreach (XmlNode regNode in regList)
                    {
                        string strSeq = GetAttributeValue(regNode, "SEQ");
                        string strCtrlNo = GetAttributeValue(regNode, "CTRLNO");
                        string ques = GetAttributeValue(regNode, "Q");

                        // Top-level AD: parentId 0 and rowId 0. An empty SEQ or CTRLNO is stored
                        // as 0, and the DataTable converts the numeric strings to int, so "0007"
                        // becomes 7.
                        m_dtDataItem.Rows.Add(0,
                            strSeq == string.Empty ? "0" : strSeq,
                            strCtrlNo == string.Empty ? "0" : strCtrlNo,
                            0,
                            regNode.InnerText,
                            ques);

                        SaveOtherAttrs(regNode, strSeq);
                    }
                }

                // get REGLOOP node info from xml file
                XmlNodeList regLoopList = doc.SelectNodes("//DL");
                if (regLoopList != null && regLoopList.Count > 0)
                {
                    foreach (XmlNode reggroupNode in regLoopList)
                    {
                        string strCtrlNo = GetAttributeValue(reggroupNode, "CTRLNO");
                        string tmpMaxCnt = GetAttributeValue(reggroupNode, "MAXCNT").Trim();
                        // Dictionary.Add throws on a CTRLNO that repeats, so a document with two
                        // DL elements for the same loop fails to load.
                        if (tmpMaxCnt != "") maxCntDict.Add(strCtrlNo, int.Parse(tmpMaxCnt)); else maxCntDict.Add(strCtrlNo, 25);

                        // Loop header row with only five values, so its ques stays DBNull. GetData
                        // skips it when writing AD elements because its ctrlNo is a loop id.
                        m_dtDataItem.Rows.Add(0,
                            0,
                            strCtrlNo == string.Empty ? "0" : strCtrlNo,
                            0,
                            "");
                        // get row in a group
                        XmlNodeList regrowList = reggroupNode.SelectNodes("DR");
                        if (regrowList != null && regrowList.Count > 0)
                        {
                            foreach (XmlNode regrowNode in regrowList)
                            {
                                // get id special attribute of row
                                string strID = GetAttributeValue(regrowNode, "ID");

                                XmlNodeList regList2 = regrowNode.SelectNodes("AD");
                                if (regList2 != null && regList2.Count > 0)
                                {
                                    foreach (XmlNode regNode2 in regList2)
                                    {
                                        string strSeq = GetAttributeValue(regNode2, "SEQ");
                                        string strCtrlNo2 = GetAttributeValue(regNode2, "CTRLNO");
                                        string ques = GetAttributeValue(regNode2, "Q");

                                        m_dtDataItem.Rows.Add(
                                            strCtrlNo == string.Empty ? "0" : strCtrlNo,
                                            strSeq == string.Empty ? "0" : strSeq,
                                            strCtrlNo2 == string.Empty ? "0" : strCtrlNo2,
                                            strID == string.Empty ? "0" : strID,
                                            regNode2.InnerText,
                                            ques);

                                        SaveOtherAttrs(regNode2, strSeq);
                                    }
                                }
                            }
                        }
                    }
                }

                foreach (XmlNode nd in doc.SelectNodes("ID/C"))
                {
                    // The SEQ attribute is used as the key. A repeated SEQ makes Hashtable.Add
                    // throw and the load return -1.
                    m_SeqNodeList.Add(nd.Attributes["SEQ"].Value, new CommonClass.SeqNode(doc, nd));
                }

                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Parse errors and load errors both come back as -1.
        /// </summary>
        public int loadData(string mydata)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(mydata);
                return loadXml(doc);
            }
            catch (Exception)
            {
                return -1;
            }
        }
        public int loadDataFile(string filename)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filename);
                // Set after the file parses but before loadXml, so the path is kept even when
                // loadXml then fails.
                m_loadPath = filename;
                return loadXml(doc);
            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Saves every attribute except the three that already have columns, paired with the
        /// field's seq, so that MakeAD can restore them.
        /// </summary>
        private void SaveOtherAttrs(XmlNode curNode, string strSeq)
        {
            int seq = Convert.ToInt32(strSeq);
            foreach (XmlAttribute attr in curNode.Attributes)
            {
                if (attr.Name != "CTRLNO" && attr.Name != "SEQ" && attr.Name != "Q")
                {
                    m_dtOtherInfo.Rows.Add(seq,
                        attr.Name,attr.Value);
                }
            }
        }
        public int saveDataFile(string filename)
        {
            try
            {
                // An empty or null name writes back to the path last given to loadDataFile.
                if (string.IsNullOrEmpty(filename)) filename = m_loadPath;
                // StreamWriter overwrites any existing file. Any exception, including a missing
                // path, gives -1.
                StreamWriter sw = new StreamWriter(filename);
                sw.Write(GetData());
                sw.Close();
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }
        // collect file info
        public string GetData()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<ID WD=\"" + m_docHeader.wd +
                          "\" F=\"" + m_docHeader.filename +
                          "\" T=\"" + m_docHeader.TempId + "\">");
            // Includes loop header rows, which the loop below filters out by ctrlNo.
            DataRow[] rows = m_dtDataItem.Select("parentId='0'");
            List<int> loopList = getLoopIDs();
            bool ifNeedLoopRowCnt = false;
            if (loopList != null && loopList.Count > 0)
            {
                ifNeedLoopRowCnt = true;
            }

            foreach (DataRow row in rows)
            {
                if (loopList.Contains(Convert.ToInt32(row["ctrlNo"]))) continue;
                MakeAD(sb, row);
            }

            if (ifNeedLoopRowCnt)
            {
                foreach (int loopNo in loopList)
                {
                    // get biggest rowId and Column
                    int maxRowId = int.Parse(m_dtDataItem.Compute("MAX(rowId)+1", "parentId='" + loopNo + "'").ToString());
                    // MAXCNT is 0 for a loop with no entry in maxCntDict.
                    sb.AppendLine("<DL CTRLNO=\"" + loopNo + "\" ROWCNT=\"" + maxRowId + "\" MAXCNT=\"" + getMaxRowCnt(loopNo.ToString()) + "\">");
                    for (int i = 0; i < maxRowId; i++)
                    {
                        sb.AppendLine("<DR ID=\"" + i + "\">");
                        // Inside a row, fields are written by ctrlNo and then seq.
                        DataRow[] rows2 = m_dtDataItem.Select("parentId='" + loopNo + "' AND rowId='" + i + "'", "ctrlNo, seq");
                        if (rows2 != null && rows2.Length > 0)
                        {
                            foreach (DataRow row in rows2)
                            {
                                MakeAD(sb, row);
                            }
                        }
                        sb.AppendLine("</DR>");
                    }
                    sb.AppendLine("</DL>");
                }
            }

            // add comment
            foreach (object val in m_SeqNodeList.Values)
            {
                CommonClass.SeqNode node = (CommonClass.SeqNode)val;
                sb.AppendLine(node.GetXmlNode().OuterXml);
            }

            sb.AppendLine("</ID>");

            return sb.ToString();
        }
        /// <summary>
        /// Builds the element through XmlDocument so that OuterXml escapes its attribute values and
        /// text. SEQ is padded to four digits, so 7 is written as "0007" while 12345 stays as it
        /// is.
        /// </summary>
        private void MakeAD(StringBuilder sb, DataRow row)
        {
            XmlDocument tmpDoc = new XmlDocument();
            XmlNode tmpAD = tmpDoc.CreateElement("AD");
            CreateAttrInNode(tmpDoc, tmpAD, "CTRLNO", row["ctrlNo"].ToString());
            CreateAttrInNode(tmpDoc, tmpAD, "SEQ", int.Parse(row["seq"].ToString()).ToString("0000"));
            string ques = row["ques"].ToString();
            // Q is written only when non-empty, which also drops a DBNull ques because it prints
            // as "".
            if (ques != "") CreateAttrInNode(tmpDoc, tmpAD, "Q", ques);

            // Adds each stored extra attribute for this seq, in stored order, after CTRLNO, SEQ
            // and Q.
            DataRow[] otherRow = m_dtOtherInfo.Select("seq=" + row["seq"].ToString(), null);
            foreach (DataRow row2 in otherRow)
            {
                CreateAttrInNode(tmpDoc, tmpAD, row2["key"].ToString(), row2["value"].ToString());
            }
            tmpAD.InnerText = row["data"].ToString();
            sb.AppendLine(tmpAD.OuterXml);
        }
        private void CreateAttrInNode(XmlDocument doc, XmlNode node, string name, string value)
        {
            XmlAttribute attr = doc.CreateAttribute(name);
            attr.Value = value;
            node.Attributes.Append(attr);
        }
        /// <summary>
        /// Finds a field by loop, row and ctrlNo, using parentId 0 and rowId 0 for top-level
        /// fields. Returns 0 with the first match's data, or -1 with "" when nothing matches or the
        /// select throws.
        /// </summary>
        public int getDataByCtrlNo(out string data, int ctrlNo, int rowId, int parentId)
        {
            data = "";
            try
            {
                DataRow[] rows = m_dtDataItem.Select("parentId='" + parentId + "' AND ctrlNo='" + ctrlNo + "' AND rowId='" + rowId + "'");
                if (rows == null || rows.Length < 1)
                {
                    return -1;
                }
                data = rows[0]["data"].ToString();
                return 0;
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// Changes only the first matching field and returns -1 when none exists. It never adds a
        /// row.
        /// </summary>
        public int setDataByCtrlNo(string data, int ctrlNo, int rowId, int parentId)
        {
            try
            {
                DataRow[] rows = m_dtDataItem.Select("parentId='" + parentId + "' AND ctrlNo='" + ctrlNo + "' AND rowId='" + rowId + "'");
                if (rows == null || rows.Length < 1)
                {
                    return -1;
                }
                rows[0]["data"] = data;
                return 0;
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// Distinct non-zero parentId values in table order, which are the loops that have at least
        /// one member.
        /// </summary>
        public List<int> getLoopIDs()
        {
            return getCtrlNoList("parentId", 0, false);
        }
        /// <summary>
        /// ctrlNos of the members of one loop, leaving out any ctrlNo that is itself a loop.
        /// </summary>
        public List<int> getCtrlNosInLoop(int loopCtrlNo)
        {
            return getCtrlNoList("ctrlNo", loopCtrlNo, true);
        }
        /// <summary>
        /// Top-level ctrlNos. A loop header is left out only when the loop already has members.
        /// </summary>
        public List<int> getCtrlNos()
        {
            return getCtrlNoList("ctrlNo", 0, true);
        }
        /// <summary>
        /// Returns 0 with the seq of the first field matching the loop, row and ctrlNo, or -1 with
        /// seq 0.
        /// </summary>
        public int getSeqByCtrlNo(out int seq, int ctrlNo, int rowId, int parentId)
        {
            seq = 0;
            try
            {
                DataRow[] rows = m_dtDataItem.Select("parentId='" + parentId + "' AND ctrlNo='" + ctrlNo + "' AND rowId='" + rowId + "'");
                if (rows == null || rows.Length < 1)
                {
                    return -1;
                }
                seq = Convert.ToInt32(rows[0]["seq"]);
                return 0;
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// Returns "" both when no field has this seq and when its question is empty or DBNull.
        /// </summary>
        public string GetQuesInfoBySeqNo(int seqNo)
        {
            DataRow[] rows = m_dtDataItem.Select("seq = " + seqNo);
            if (rows.Length > 0) return rows[0]["ques"].ToString();
            return "";
        }
        public void ClearQuesInfoBySeqNo(int seqNo)
        {
            DataRow[] rows = m_dtDataItem.Select("seq = " + seqNo);
            if (rows == null || rows.Length == 0) return;
            rows[0]["ques"] = "";
        }
        /// <summary>
        /// Creates the SeqNode on the first message for a seq and adds to it afterwards.
        /// </summary>
        public void addChkMsg(int seq, string msgType, string msg)
        {
            CommonClass.SeqNode node;
            string strKey = Convert.ToString(seq);
            if (m_SeqNodeList.ContainsKey(strKey))
            {
                node = (CommonClass.SeqNode)m_SeqNodeList[strKey];
                node.addChkMsg(msgType, msg);
            }
            else
            {
                node = new CommonClass.SeqNode(strKey);
                node.addChkMsg(msgType, msg);
                m_SeqNodeList.Add(strKey, node);
            }
        }
        /// <summary>
        /// Seq 0 clears every node and empties the map. Any other seq clears and removes only that
        /// node. Either way the cleared nodes are no longer written out by GetData.
        /// </summary>
        public void clearChkMsg(int seq)
        {
            CommonClass.SeqNode node;
            if (seq == 0)
            {
                foreach (object val in m_SeqNodeList.Values)
                {
                    node = (CommonClass.SeqNode)val;
                    node.clearChkMsg();
                }
                m_SeqNodeList.Clear();
            }
            else
            {
                string strKey = Convert.ToString(seq);
                if (m_SeqNodeList.ContainsKey(strKey))
                {
                    node = (CommonClass.SeqNode)m_SeqNodeList[strKey];
                    node.clearChkMsg();
                    m_SeqNodeList.Remove(strKey);
                }
            }
        }
        /// <summary>
        /// Returns null, not an empty list, when the seq has no node.
        /// </summary>
        public List<string> getChkMsg(int seq)
        {
            string strKey = Convert.ToString(seq);
            if (m_SeqNodeList.ContainsKey(strKey))
            {
                CommonClass.SeqNode node = (CommonClass.SeqNode)m_SeqNodeList[strKey];
                return node.getChkMsg();
            }
            return null;
        }
        /// <summary>
        /// Returns 1 as soon as any node reports 1. Otherwise it returns 2 if any node reported 2,
        /// and 0 if none did, so the unordered Hashtable walk does not change the result.
        /// </summary>
        public int isHaveErr()
        {
            int retErr = 0;
            CommonClass.SeqNode node;
            int retStatus;

            foreach (object key in m_SeqNodeList.Keys)
            {
                node = (CommonClass.SeqNode)m_SeqNodeList[key];
                retStatus = node.isHaveErr();
                if (retStatus == 1) return retStatus;
                if (retStatus == 2) retErr = retStatus;
            }
            return retErr;
        }

        public string getWD()
        {
            if (m_docHeader.Equals(null) || m_docHeader.wd == null)
            {
                return string.Empty;
            }
            return m_docHeader.wd;
        }
        /// <summary>
        /// Returns the header's F value, or an empty string when no header has been loaded or
        /// created.
        /// </summary>
        public string getF()
        {
            if (m_docHeader.Equals(null) || m_docHeader.filename == null)
            {
                return string.Empty;
            }
            return m_docHeader.filename;
        }
        /// <summary>
        /// A TempId of 0 and an unset header both give 0.
        /// </summary>
        public int getT()
        {
            if (m_docHeader.Equals(null) || m_docHeader.TempId == 0)
            {
                return 0;
            }
            return m_docHeader.TempId;
        }
        /// <summary>
        /// Both values are compared with case-sensitive string Equals. An unset header never
        /// matches.
        /// </summary>
        public bool isEqual(string wd, string filename)
        {
            if (m_docHeader.Equals(null) || m_docHeader.filename == null || m_docHeader.wd == null)
            {
                return false;
            }
            return m_docHeader.wd.Equals(wd) && m_docHeader.filename.Equals(filename);
        }
        /// <summary>
        /// Row count is the highest rowId plus one. For a parent with no rows, Compute returns
        /// DBNull, which prints as empty and gives 0. Passing "0" gives 1 whenever any top-level
        /// field exists.
        /// </summary>
        public int getRowCnt(string parentId)
        {
            string cntStr = m_dtDataItem.Compute("MAX(rowId)+1", "parentId='" + parentId + "'").ToString();
            if (cntStr == null || cntStr == string.Empty)
            {
                return 0;
            }
            return Convert.ToInt32(cntStr);
        }
        /// <summary>
        /// Integer division of field count by row count. For example, 7 fields over 3 rows gives 2
        /// columns, and a padded loop divides evenly.
        /// </summary>
        public int getColumnCnt(string parentId)
        {
            int rlt = getRowCnt(parentId);
            DataRow[] rows = m_dtDataItem.Select("parentId='" + parentId + "'");
            int cnt = rows.Length;
            if (rlt == 0 || cnt == 0)
            {
                return 0;
            }
            return cnt / getRowCnt(parentId);
        }
        /// <summary>
        /// Remove followed by Add replaces an existing value and adds a missing one without
        /// throwing.
        /// </summary>
        public void setMaxRowCnt(string parentId, int maxRow)
        {
            maxCntDict.Remove(parentId);
            maxCntDict.Add(parentId, maxRow);
        }
        /// <summary>
        /// Returns 0 when the loop has no stored maximum.
        /// </summary>
        public int getMaxRowCnt(string parentId)
        {
            foreach (KeyValuePair<string, int> str_int in maxCntDict)
            {
                if (str_int.Key.Equals(parentId))
                {
                    return str_int.Value;
                }
            }
            return 0;
        }
        /// <summary>
        /// CtrlName names the column collected. With ifWithCtrlNo true, it takes rows whose
        /// parentId is loopCtrlNo and drops ctrlNos that have children of their own. With false, it
        /// takes the parentId of every row not at top level. Values are distinct and kept in the
        /// order first seen.
        /// </summary>
        private List<int> getCtrlNoList(string CtrlName, int loopCtrlNo, bool ifWithCtrlNo)
        {
            List<int> ctrlNoList = new List<int>();
            DataRow[] ctrlNoRows;
            if (ifWithCtrlNo)
            {
                ctrlNoRows = m_dtDataItem.Select("parentId='" + loopCtrlNo + "'");
            }
            else
            {
                ctrlNoRows = m_dtDataItem.Select("parentId<>'0'");
            }
            if (ctrlNoRows != null && ctrlNoRows.Length > 0)
            {
                foreach (DataRow row in ctrlNoRows)
                {
                    int ctrlNo = int.Parse(row[CtrlName].ToString());
                    DataRow[] rows = m_dtDataItem.Select(CtrlName + "='" + ctrlNo + "'");
                    if (rows != null && rows.Length > 0)
                    {
                        if (ifWithCtrlNo)
                        {
                            DataRow[] rows2 = m_dtDataItem.Select("parentId='" + ctrlNo + "'");
                            if (rows2 != null && rows2.Length > 0)
                            {
                                // If it has child elements within it, it is not included.
                                continue;
                            }
                        }
                        if (ctrlNoList.Count < 1)
                        {
                            ctrlNoList.Add(ctrlNo);
                        }
                        else
                        {
                            bool ifHave = false;
                            foreach (int value in ctrlNoList)
                            {
                                if (value == ctrlNo)
                                {
                                    ifHave = true;
                                    break;
                                }
                            }
                            if (!ifHave)
                            {
                                ctrlNoList.Add(ctrlNo);
                            }
                        }
                    }
                }
            }
            return ctrlNoList;
        }
        /// <summary>
        /// Returns string.Empty for a null node or a missing attribute, and callers treat that as
        /// "0" or blank.
        /// </summary>
        private string GetAttributeValue(XmlNode node, string attributeName)
        {
            string rlt = string.Empty;
            if (node != null)
            {
                XmlAttribute attrNode = node.Attributes[attributeName];
                if (attrNode != null)
                {
                    rlt = attrNode.Value;
                }
            }
            return rlt;
        }
        /// <summary>
        /// Lists every seq that has a check-message node, whatever that node's status, in Hashtable
        /// order.
        /// </summary>
        public List<int> getErrorSeqNoList()
        {
            List<int> lstSeqNo = new List<int>();
            if (m_SeqNodeList == null) return lstSeqNo;
            foreach (object node in m_SeqNodeList.Keys)
            {
                lstSeqNo.Add(Convert.ToInt32(node.ToString()));
            }
            return lstSeqNo;
        }

        /// <summary>
        /// Updates only the data of the first field with this seq. It returns -1 instead of adding
        /// a row.
        /// </summary>
        public int setDataBySeqNo(string data, int seqNo)
        {
            DataRow[] rows = m_dtDataItem.Select("seq = " + seqNo);
            if (rows.Length > 0)
            {
                rows[0]["data"] = data;
                return 0;
            }
            return -1;
        }
        /// <summary>
        /// Inserts the attribute or replaces its value, keyed by seq and name, and always returns 0
        /// whether or not a field with that seq exists.
        /// </summary>
        public int setAttrBySeqNo(string key, string value, int seqNo)
        {
            DataRow[] rows = m_dtOtherInfo.Select("seq=" + seqNo + " and key='" + key + "'");
            if (rows.Length == 0)
            {
                m_dtOtherInfo.Rows.Add(seqNo, key, value);
            }
            else rows[0]["value"] = value;
            return 0;
        }
        /// <summary>
        /// Resolves the seq through getSeqByCtrlNo first, returning -1 when no field matches.
        /// </summary>
        public int setAttrByCtrlNo(string key, string value, int ctrlNo, int rowId, int pareanId)
        {
            int seqNo = 0;
            if (this.getSeqByCtrlNo(out seqNo, ctrlNo, rowId, pareanId) < 0) return -1;
            return this.setAttrBySeqNo(key, value, seqNo);
        }
        /// <summary>
        /// Returns "" unless exactly one attribute row matches this seq and key.
        /// </summary>
        public string getAttrBySeqNo(string key, int seqNo)
        {
            DataRow[] rows = m_dtOtherInfo.Select("seq=" + seqNo + " and key='" + key + "'");
            if (rows.Length == 1) return rows[0]["value"].ToString();
            return "";
        }
        public string getAttrByCtrlNo(string key, int ctrlNo, int rowId, int pareanId)
        {
            int seqNo = 0;
            if (this.getSeqByCtrlNo(out seqNo, ctrlNo, rowId, pareanId) < 0) return "";
            return this.getAttrBySeqNo(key, seqNo);
        }
        /// <summary>
        /// Seq 0 asks whether any extra attribute is stored at all. Any other seq asks only about
        /// that field.
        /// </summary>
        public bool haveOtherAttr(int seq)
        {
            if (seq == 0)
            {
                if (m_dtOtherInfo.Rows.Count == 0) return false;
                return true;
            }
            else
            {
                DataRow[] rows = m_dtOtherInfo.Select("seq=" + seq);
                if (rows.Length == 0) return false;
                return true;
            }
        }
    }
}
