/*
 * Static lookups for one project at a time, read from a main database, a per-project image
 * database and a data database. Tables such as RST_, ORGIMG_, DIVIMG_, TEMPLATE_, DATA_ and DREF_
 * are named by appending the current project id. Init must run first: it opens the connections and
 * resets every cache. Later calls share that state: per-action batch ranges, parsed templates,
 * decoded reference entries and the project name and type. Preprocessing results are
 * comma-separated strings: four header numbers, then pairs whose first value is a flag and whose
 * second is a size. Entry data is stored as a marker byte followed by gzip-compressed UTF-8 XML.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Drawing;
using System.Xml;
using System.IO;

namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary>
    /// All members are static, so every caller in the process shares one current project and its
    /// caches.
    /// </summary>
    public class PDInfoUtils
    {
        /// <summary>
        /// Zero means Init has not yet set a project; GetPDPath, GetProjectName and GetProjectType
        /// return "" while it is zero.
        /// </summary>
        private static int m_ProjectID = 0;

        /// <summary>
        /// Caches the PD_BATCH_ID range for each action name, so GetPBBatchRange queries the main
        /// database once per action per project.
        /// </summary>
        private static Dictionary<string, PBBatchRange> m_PDBatDic = new Dictionary<string, PBBatchRange>();
        /// <summary>
        /// Caches parsed templates under the key "batch_file", for example "12_3".
        /// </summary>
        private static Dictionary<string, ImageTemp> m_TempDic = new Dictionary<string, ImageTemp>();
        /// <summary>
        /// Holds rows from every entry batch that GetRefData has decoded. Columns are BID, FID,
        /// SEQ, DATA, QUES and ENTRY. Rows from earlier calls stay until Init clears them.
        /// </summary>
        private static DataTable m_RefData = new DataTable();
        /// <summary>
        /// Lists the entry batches already added to m_RefData, so each batch is decoded only once
        /// per project.
        /// </summary>
        private static List<int> m_EntryBats = new List<int>();

        private static string m_PrjType = "";
        private static string m_PrjName = "";
        private static DBAccess m_MainDB, m_ImgDB;

        /// <summary>
        /// Re-initialising with the same project id returns at once, so a new connection string is
        /// ignored and the caches stay. Any other id reopens both connections and clears every
        /// cache.
        /// </summary>
        public static void Init(string ConnStr, int projectid)
        {
            if (projectid == m_ProjectID) return;
            m_MainDB = new DBAccess(ConnStr);
            // The image database connection string is looked up through the main connection, so
            // m_MainDB must be assigned first.
            m_ImgDB = new DBAccess(DBUtils.GetImgDBConnStr(m_MainDB, projectid.ToString()));
            m_ProjectID = projectid;
            m_PDBatDic.Clear();
            m_TempDic.Clear();
            m_EntryBats.Clear();
            m_PrjType = "";
            m_PrjName = "";

            // The m_RefData schema is created only on the first Init; later calls only drop its
            // rows.
            if (m_RefData.Columns.Count == 0)
            {
                m_RefData.Columns.Add("BID", typeof(Int32));
                m_RefData.Columns.Add("FID", typeof(Int32));
                m_RefData.Columns.Add("SEQ", typeof(Int32));
                m_RefData.Columns.Add("DATA");
                m_RefData.Columns.Add("QUES");
                m_RefData.Columns.Add("ENTRY", typeof(Int32));
            }
            else m_RefData.Rows.Clear();

        }

        //有效校验所需数据
        public static List<int> GetValidRows(string actName, int batid, int fileid)
        {
            // The action's PD batch range limits the RST_ query to result rows written by that
            // action's preprocessing batches.
            PBBatchRange bat = GetPBBatchRange(actName);
            if (bat == null) return null;
            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select WK_RESULT From RST_" + m_ProjectID +
                " Where BATCH_ID=" + batid + " And FILE_ID="+fileid+
                " And PD_BATCH_ID<="+bat.EndBat+" And PD_BATCH_ID>="+ bat.StartBat, dt);
            if (dt.Rows.Count == 0) return null;
            string str = dt.Rows[0][0].ToString();
            string[] line = str.Split(',');
            List<int> ret = new List<int>();
            // i is the 1-based row number; j walks the flag of each pair after the four header
            // fields. For "10,100,500,90,1,30,0,25,1,30" the flags at j=4, 6 and 8 are 1, 0 and 1,
            // so the method returns [1, 3].
            int i = 1;
            for (int j = 4; j < line.Length; j+=2, i++)
            {
                if (line[j] == "1") ret.Add(i);
            }
            return ret;
        }

        //标记校验所需数据
        public static List<int> GetMarkRows(string loopAct, string markAct, int batid, int fileid)
        {
            // The loop result supplies the row layout: field 1 is the top Y and each pair's second
            // value is a row height.
            string allres = GetResult(loopAct, batid, fileid);
            if (allres == "")
                return null;
            string[] items = allres.Split(',');
            List<int> ret = new List<int>();
            List<int> pos = new List<int>();
            // pos gets one more entry than ret, the start of each row plus the end of the last.
            // For "10,100,500,90,1,30,1,30,1,30" pos is [100,130,160,190] and ret is [0,0,0].
            int Y = Convert.ToInt32(items[1]);
            float f = 0.0f;
            pos.Add(Y);
            for (int i = 4; i < items.Length; i+=2)
            {
                ret.Add(0);
                // Heights are summed as a float and rounded only when each boundary is taken, so
                // fractional heights do not pile up rounding error from row to row.
                f+=Convert.ToSingle(items[i + 1]);
                pos.Add(Y+Convert.ToInt32(f));
            }

            // The mark result is applied last; it raises the counters of the rows each mark
            // rectangle covers.
            GetMarkLine(ret, pos, GetResult(markAct, batid, fileid));

            return ret;
        }

        /// <summary>
        /// mrs holds one counter per row and pos holds the row boundaries, so pos must have
        /// mrs.Count + 1 entries. The method changes mrs in place.
        /// </summary>
        private static void GetMarkLine(List<int> mrs, List<int> pos, string mark)
        {
            List<Rectangle> markRoi = new List<Rectangle>();

            // The mark string holds groups of four integers, x, y, width and height. An empty
            // string splits into one element and returns here without changes.
            string[] shapes = mark.Split(',');
            if (shapes.Length < 4) return;
            for (int i = 0; i < shapes.Length; i += 4)
            {
                markRoi.Add(new Rectangle(Convert.ToInt32(shapes[i]), Convert.ToInt32(shapes[i + 1]), Convert.ToInt32(shapes[i + 2]), Convert.ToInt32(shapes[i + 3])));
            }

            foreach (Rectangle rect in markRoi)
            {
                // flag turns on at the row whose span (pos[i], pos[i+1]] holds the rectangle's
                // top. From that row on, each row is counted until the row whose span [pos[i],
                // pos[i+1]) holds the bottom. With pos [100,130,160,190] and a mark at Y=135 and
                // height 30, the bottom is 165, so rows 1 and 2 are counted and mrs becomes
                // [0,1,1]. If the top is at or above pos[0], the mark counts no row.
                bool flag = false;

                for (int i = 0; i < mrs.Count; i++)
                {
                    if (pos[i] < rect.Y && pos[i + 1] >= rect.Y)
                        flag = true;
                    if (flag)
                    {
                        mrs[i]++;
                        if (pos[i] <= rect.Y + rect.Height && pos[i + 1] > rect.Y +rect.Height)
                        {
                            break;
                        }
                    }

                }
            }
        }

        //获取预处理结果
        public static string GetResult(string actName, int batid, int fileid)
        {
            // Returns "" when the action has no cached range or no result row exists. Callers
            // treat "" as "no result".
            PBBatchRange bat = GetPBBatchRange(actName);
            if (bat == null) return "";
            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select WK_RESULT From RST_" + m_ProjectID +
                " Where BATCH_ID=" + batid + " And FILE_ID=" + fileid +
                " And PD_BATCH_ID<=" + bat.EndBat + " And PD_BATCH_ID>=" + bat.StartBat, dt);
            if (dt.Rows.Count == 0) return "";

            return dt.Rows[0][0].ToString();
        }

        public static List<Rectangle> GetLoopRowsRect(string actName, int batid, int fileid, bool isVertical)
        {
            List<Rectangle> ret = new List<Rectangle>();

            // An empty or short result gives fewer than six fields, and the method returns an
            // empty list.
            string str = GetResult(actName, batid, fileid);

            string[] line = str.Split(',');
            if (line.Length < 6) return ret;
            float x = Convert.ToSingle(line[0]);
            float y = Convert.ToSingle(line[1]);
            float w = Convert.ToSingle(line[2]);
            float h = Convert.ToSingle(line[3]);

            // Each pair's second value is the row size. Vertical layout stacks rows of that height
            // down from the header y at a fixed x and width. Horizontal layout places columns of
            // that width rightward at a fixed height. For "10,100,500,90,1,30,1,25" in vertical
            // mode the result is (10,100,500,30) and (10,130,500,25).
            for (int i = 4; i < line.Length; i += 2)
            {
                if (isVertical)
                {
                    ret.Add(new Rectangle(Convert.ToInt32(x), Convert.ToInt32(y), Convert.ToInt32(w), Convert.ToInt32(Convert.ToSingle(line[i + 1]))));
                    y += Convert.ToSingle(line[i + 1]);
                }
                else
                {
                    ret.Add(new Rectangle(Convert.ToInt32(x), Convert.ToInt32(y), Convert.ToInt32(Convert.ToSingle(line[i + 1])), Convert.ToInt32(h)));
                    x += Convert.ToSingle(line[i + 1]);
                }
            }

            return ret;
        }

        public static int GetAlertID(string actName, int batid, int fileid)
        {
            // Returns 0 both when the action range is unknown and when no result row matches.
            PBBatchRange bat = GetPBBatchRange(actName);
            if (bat == null) return 0;
            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select ALERT_ID From RST_" + m_ProjectID +
                " Where BATCH_ID=" + batid + " And FILE_ID=" + fileid +
                " And PD_BATCH_ID<=" + bat.EndBat + " And PD_BATCH_ID>=" + bat.StartBat, dt);
            if (dt.Rows.Count == 0) return 0;

            return Convert.ToInt32(dt.Rows[0][0]);
        }

        public static List<string> GetExpAlertList()
        {
            DataTable dt = new DataTable();
            // GROUP BY removes duplicates, so each batch/file pair appears once, formatted as
            // "batch_file".
            m_ImgDB.getDataFromDb("Select BATCH_ID, FILE_ID From RST_" + m_ProjectID + " Where ALERT_ID=9 Group By BATCH_ID, FILE_ID", dt);
            List<string> ret = new List<string>();
            foreach (DataRow dr in dt.Rows)
            {
                ret.Add(dr[0] + "_" + dr[1]);
            }
            return ret;
        }
        //获取文件路径
        public static string GetFileDir(int pid, int batid, int fileid)
        {
            // The lookup uses only batid and fileid against the current project's ORGIMG_ table.
            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select ORG_DIR From ORGIMG_" + m_ProjectID +
                " Where BATCH_ID=" + batid + " And FILE_ID=" + fileid, dt);
            if (dt.Rows.Count == 0) return "";

            return dt.Rows[0][0].ToString();
        }

        //获取例外文件信息
        public static int GetExcpInfo(List<string> names, List<string> reasons, List<string> types)
        {
            List<string> ret = new List<string>();
            DataTable dt = new DataTable();
            // isnull turns missing reasons and types into "". The caller's lists are appended to
            // in parallel and are not cleared, so index k in each list belongs to the same image.
            // The count of new rows is returned.
            m_ImgDB.getDataFromDb("Select ORG_NAME, isnull(EXCP_REASON,'') EXCP_REASON, isnull(IMG_TYPE,'') IMG_TYPE From ORGIMG_" + m_ProjectID + " Where IS_EXCP=1", dt);
            foreach (DataRow dr in dt.Rows)
            {
                names.Add(dr[0].ToString());
                reasons.Add(dr[1].ToString());
                types.Add(dr[2].ToString());
            }
            return dt.Rows.Count;

        }

        public static int GetExcpInfo(List<string> names, List<string> reasons, List<string> types, List<string> poss)
        {
            List<string> ret = new List<string>();
            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select ORG_NAME, isnull(EXCP_REASON,'') EXCP_REASON, isnull(IMG_TYPE,'') IMG_TYPE, BATCH_ID, FILE_ID From ORGIMG_" + m_ProjectID + " Where IS_EXCP=1", dt);
            foreach (DataRow dr in dt.Rows)
            {
                names.Add(dr[0].ToString());
                reasons.Add(dr[1].ToString());
                types.Add(dr[2].ToString());
                // Positions use the same "batch_file" format as GetExpAlertList, so the two can be
                // matched.
                poss.Add(dr[3] + "_" + dr[4]);
            }
            return dt.Rows.Count; 
        }


        //获取类票种类
        public static string GetImgType(int batid, int fileid)
        {
            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select IMG_TYPE From ORGIMG_" + m_ProjectID +
                " Where BATCH_ID=" + batid + " And FILE_ID=" + fileid, dt);
            if (dt.Rows.Count == 0) return "";

            return dt.Rows[0][0].ToString();
        }

        //获取文件名
        public static string GetImgName(int batid, int fileid)
        {
            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select ORG_DIR, ORG_NAME From ORGIMG_" + m_ProjectID +
                " Where BATCH_ID=" + batid + " And FILE_ID=" + fileid, dt);
            if (dt.Rows.Count == 0) return "";

            // Joins directory and file name with a backslash. The result is "" when the image row
            // is missing.
            return dt.Rows[0][0] + "\\" + dt.Rows[0][1];
        }

        //div是否有效
        public static bool IsValidImg(int batid, int fileid, int seq)
        {
            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select IS_VALID From DIVIMG_" + m_ProjectID +
                " Where BATCH_ID=" + batid + " And FILE_ID=" + fileid + " And IMG_SEQ=" + seq, dt);
            // A missing DIVIMG_ row counts as not valid.
            if (dt.Rows.Count == 0) return false;

            return Convert.ToBoolean(dt.Rows[0][0]);
        }

        //获取divImg数据
        public static string GetDivImgData(int batid, int fileid, int seq)
        {
            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select DATA From DIVIMG_" + m_ProjectID +
                " Where BATCH_ID=" + batid + " And FILE_ID=" + fileid + " And IMG_SEQ=" + seq, dt);
            if (dt.Rows.Count == 0) return "";

            return Convert.ToString(dt.Rows[0][0]);
        }

        //获取最后操作
        public static string GetLastWorkName(int batid, int fileid, int seq)
        {
            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select WORK_NAME, isnull(ENTRY_BATCH, 0) ENTRY_BATCH From DIVIMG_" + m_ProjectID +
                " Where BATCH_ID=" + batid + " And FILE_ID=" + fileid + " And IMG_SEQ=" + seq, dt);
            // The WORK_NAME stored on the divided image wins. Otherwise the method falls back to
            // the newest STAT_INFO record, by FINISH_TIME, of the image's entry batch. An entry
            // batch of 0 means there is nothing to fall back to.
            if (dt.Rows.Count == 0) 
                return "";
            
            string wn = dt.Rows[0][0].ToString();
            if (wn != "")
                return wn;

            int ebat = Convert.ToInt32(dt.Rows[0][1]);
            if (ebat == 0) return "";
            dt = new DataTable();
            m_MainDB.getDataFromDb("Select Top 1 WORK_NAME From STAT_INFO Where PROJECT_ID=" + m_ProjectID + " And BATCH_ID=" + ebat + " Order By FINISH_TIME desc", dt);
            if (dt.Rows.Count == 0) return "";
            return dt.Rows[0][0].ToString();
        }

        public static int GetEntryBatch(int batid, int fileid, int seq)
        {
            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select isnull(ENTRY_BATCH, 0) ENTRY_BATCH From DIVIMG_" + m_ProjectID +
                " Where BATCH_ID=" + batid + " And FILE_ID=" + fileid + " And IMG_SEQ=" + seq, dt);
            // Returns 0 when the row is missing. A NULL entry batch is also 0, through isnull.
            if (dt.Rows.Count == 0) return 0;
            return Convert.ToInt32(dt.Rows[0][0]);
        }

        /// <summary>
        /// Unlike the other overload, this one queries STAT_INFO whenever the entry batch is
        /// positive, even when WORK_NAME is set. That way OperCnt always reports how many STAT_INFO
        /// rows exist for that batch.
        /// </summary>
        public static string GetLastWorkName(int batid, int fileid, int seq, out int OperCnt)
        {
            OperCnt = 0;
            string ret = "";
            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select WORK_NAME, isnull(ENTRY_BATCH, 0) ENTRY_BATCH From DIVIMG_" + m_ProjectID +
                " Where BATCH_ID=" + batid + " And FILE_ID=" + fileid + " And IMG_SEQ=" + seq, dt);
            if (dt.Rows.Count > 0)
                ret = dt.Rows[0][0].ToString();
            int ebat = dt.Rows.Count > 0 ? Convert.ToInt32(dt.Rows[0][1]) : 0;
            if (ebat > 0)
            {
                dt = new DataTable();
                m_MainDB.getDataFromDb("Select WORK_NAME From STAT_INFO Where PROJECT_ID=" + m_ProjectID + " And BATCH_ID=" + ebat + " Order By FINISH_TIME desc", dt);
                OperCnt = dt.Rows.Count;
            }

            if (ret != "") return ret;

            // dt was replaced by the STAT_INFO result only when OperCnt is positive, so its first
            // row is the newest operation.
            if (OperCnt > 0)
                return dt.Rows[0][0].ToString();
            else
            return "";
        }

        //获取PD路径
        public static string GetPDPath()
        {
            if (m_ProjectID == 0) return "";
            DataTable dt = new DataTable();
            m_MainDB.getDataFromDb("Select IMG_PATH From PROJECT_INFO Where PROJECT_ID=" + m_ProjectID, dt);
            if (dt.Rows.Count == 0) return "";

            return dt.Rows[0][0].ToString();
        }

        public static string GetProjectName()
        {
            if (m_ProjectID == 0) return "";
            // The name is cached until Init switches project. An empty name is never cached, so it
            // is queried again on each call.
            if (m_PrjName != "") return m_PrjName;
            DataTable dt = new DataTable();
            m_MainDB.getDataFromDb("Select PROJECT_NAME From PROJECT_INFO Where PROJECT_ID=" + m_ProjectID, dt);
            if (dt.Rows.Count == 0) return "";
            m_PrjName = dt.Rows[0][0].ToString();
            return m_PrjName;
        }

        public static string GetProjectType()
        {
            if (m_ProjectID == 0) return "";
            // Cached the same way as the project name: kept until a project switch, re-queried
            // while empty.
            if (m_PrjType != "") return m_PrjType;
            DataTable dt = new DataTable();
            m_MainDB.getDataFromDb("Select PROJECT_TYPE From PROJECT_INFO Where PROJECT_ID=" + m_ProjectID, dt);
            if (dt.Rows.Count == 0) return "";
            m_PrjType = dt.Rows[0][0].ToString();
            return m_PrjType;
        }

        //获取工程预处理工程范围
        private static PBBatchRange GetPBBatchRange(string actName)
        {
            // Cache hit: no database access. Init clears this dictionary when the project changes.
            if (m_PDBatDic.ContainsKey(actName))
                return m_PDBatDic[actName];

            PBBatchRange ret = new PBBatchRange();
            DataTable dt = new DataTable();
            // Single quotes in the action name are doubled for the N'' literal. The aggregate has
            // no GROUP BY, so one row comes back even when no batch matches. In that case the
            // range is 0 to 0 and is cached like any other.
            m_MainDB.getDataFromDb("Select isnull(min(PD_BATCH_ID), 0) minbat, isnull(Max(PD_BATCH_ID), 0) maxbat From PD_BATCH_INFO" +
                " Where PROJECT_ID=" + m_ProjectID + " And ACTION_NAME=N'" + actName.Replace("'", "''") + "'", dt);
            if(dt.Rows.Count == 0) return null;
            ret.StartBat = Convert.ToInt32(dt.Rows[0][0]);
            ret.EndBat = Convert.ToInt32(dt.Rows[0][1]);
            m_PDBatDic.Add(actName, ret);
            return ret;
        }

        public static Rectangle GetAreaBySeq(int batid, int fileid, int seq)
        {
            // Templates are cached per batch and file; seq only picks a region inside the
            // template.
            string key = batid + "_" + fileid;
            ImageTemp imgTemp;
            if (m_TempDic.ContainsKey(key))
                imgTemp = m_TempDic[key];
            else
            {
                DataTable dt = new DataTable();
                m_ImgDB.getDataFromDb("Select TEMP_INFO From TEMPLATE_" + m_ProjectID + 
                    " Where BATCH_ID=" + batid + " And FILE_ID=" + fileid, dt);
                if (dt.Rows.Count == 0) return Rectangle.Empty;
                // TEMP_INFO holds UTF-8 bytes of an XML document. A missing row or a template that
                // LoadFromXmlDoc rejects gives Rectangle.Empty and is not cached, so the next call
                // tries again.
                string temp = System.Text.Encoding.UTF8.GetString((byte[])dt.Rows[0][0]);
                XmlDocument xd = new XmlDocument();
                xd.LoadXml(temp);
                imgTemp = new ImageTemp();
                if (imgTemp.LoadFromXmlDoc(xd) < 0)
                    return Rectangle.Empty;
                m_TempDic.Add(key, imgTemp);
            }

            return imgTemp.getRealRect(seq);
        }

        public static DataTable GetExpAreaInfo()
        {
            DataTable dt = new DataTable();
            m_MainDB.getDataFromDb("Select BATCH_ID, FILE_ID, IMG_SEQ, NOTE From PD_EXPAREA_INFO Where PROJECT_ID=" + m_ProjectID, dt);
            return dt;
        }

        public static DataTable GetExpUnChkAreaInfo()
        {
            DataTable dt = new DataTable();
            // Same columns as GetExpAreaInfo, limited to rows whose IS_CHECKED is 0.
            m_MainDB.getDataFromDb("Select BATCH_ID, FILE_ID, IMG_SEQ, NOTE From PD_EXPAREA_INFO Where PROJECT_ID=" + m_ProjectID + " And IS_CHECKED=0", dt);
            return dt;
        }

        // 获取参照框录入信息
        public static bool GetRefData(int batid, int fileid, int seq, out string data, out string ques)
        {
            data = "";
            ques = "";
            DataTable dt = new DataTable();
            // An image can have several entry batches in DREF_. Each one not yet seen is decoded
            // into m_RefData, then the answer is looked up there.
            m_ImgDB.getDataFromDb("Select ENTRY_BATCH From DREF_" + m_ProjectID +
                " Where BATCH_ID=" + batid + " And FILE_ID=" + fileid + " And IMG_SEQ=" + seq
                , dt);
            if (dt.Rows.Count == 0) return false;
            foreach (DataRow dr in dt.Rows)
            {
                int entry = Convert.ToInt32(dr[0]);
                if (m_EntryBats.IndexOf(entry) < 0)
                {
                    // The batch is recorded before it is loaded. A batch with no DATA_ row, or one
                    // that fails to decode, is therefore skipped on later calls too.
                    m_EntryBats.Add(entry);
                    DBAccess entryDB = new DBAccess(DBUtils.GetDataDBConnStr(m_MainDB));
                    DataTable dtEntry = new DataTable();
                    entryDB.getDataFromDb("Select DATA From DATA_" + m_ProjectID + " Where BATCH_ID=" + entry, dtEntry);
                    if (dtEntry.Rows.Count == 0)
                    {
                        continue;
                    }

                    EntryData ed = new EntryData();
                    if (!GetEntryData((byte[])dtEntry.Rows[0][0], ed))
                    {
                        continue;
                    }
                    for (int i = 0; i < ed.getImgsCnt(); i++)
                    {
                        string fileName = ed.getImgNByID(i);

                        // The image name is split on '_'; fields 2, 3 and 4 give batch, file and
                        // sequence. For "A_B_12_3_5" that is batch 12, file 3, seq 5.
                        string[] infos = fileName.Split('_');
                        int bat = Convert.ToInt32(infos[2]);
                        int fid = Convert.ToInt32(infos[3]);
                        int s = Convert.ToInt32(infos[4]);

                        string dt1 = "";
                        string ques1 = ed.GetQuestionInfo(i, "");
                        ed.getLastData(i, ref dt1);

                        m_RefData.Rows.Add(bat, fid, s, dt1, ques1, entry);
                    }
                }
            }

            // m_RefData holds rows from every batch loaded so far, so the first matching row wins.
            // It can come from a batch loaded by an earlier call.
            DataRow[] dret = m_RefData.Select("BID=" + batid + " And FID=" + fileid + " And SEQ=" + seq);
            if (dret.Length == 0) return false;

            data = dret[0][3].ToString();
            ques = dret[0][4].ToString();

            return true;
        }

        // 获取参照框范围录入信息
        public static bool GetRefData(int batid, int fileid, int seq, int minbid, int maxbid, out string data, out string ques)
        {
            data = "";
            ques = "";
            DataTable dt = new DataTable();
            // The range is half-open: minbid is included and maxbid is not. It narrows only which
            // entry batches get loaded by this call.
            m_ImgDB.getDataFromDb("Select ENTRY_BATCH From DREF_" + m_ProjectID +
                " Where BATCH_ID=" + batid + " And FILE_ID=" + fileid + " And IMG_SEQ=" + seq
                + " And ENTRY_BATCH>=" + minbid + " And ENTRY_BATCH<" + maxbid
                , dt);
            if (dt.Rows.Count == 0) return false;
            foreach (DataRow dr in dt.Rows)
            {
                int entry = Convert.ToInt32(dr[0]);
                if (m_EntryBats.IndexOf(entry) < 0)
                {
                    m_EntryBats.Add(entry);
                    DBAccess entryDB = new DBAccess(DBUtils.GetDataDBConnStr(m_MainDB));
                    DataTable dtEntry = new DataTable();
                    entryDB.getDataFromDb("Select DATA From DATA_" + m_ProjectID + " Where BATCH_ID=" + entry, dtEntry);
                    if (dtEntry.Rows.Count == 0)
                    {
                        continue;
                    }

                    EntryData ed = new EntryData();
                    if (!GetEntryData((byte[])dtEntry.Rows[0][0], ed))
                    {
                        continue;
                    }
                    for (int i = 0; i < ed.getImgsCnt(); i++)
                    {
                        string fileName = ed.getImgNByID(i);

                        string[] infos = fileName.Split('_');
                        int bat = Convert.ToInt32(infos[2]);
                        int fid = Convert.ToInt32(infos[3]);
                        int s = Convert.ToInt32(infos[4]);

                        string dt1 = "";
                        string ques1 = ed.GetQuestionInfo(i, "");
                        ed.getLastData(i, ref dt1);

                        m_RefData.Rows.Add(bat, fid, s, dt1, ques1, entry);
                    }
                }
            }

            // Rows loaded earlier from batches outside the range can match too. A single match is
            // returned as it is; with several, the ENTRY column is checked against the same
            // half-open range.
            DataRow[] dret = m_RefData.Select("BID=" + batid + " And FID=" + fileid + " And SEQ=" + seq);
            if (dret.Length == 0) return false;
            else if (dret.Length == 1)
            {
                data = dret[0][3].ToString();
                ques = dret[0][4].ToString();
                return true;
            }
            else//通过任务范围作进一步的校验
            {
                foreach (DataRow dr in dret)
                {
                    int entry = Convert.ToInt32(dr["ENTRY"]);
                    if (entry >= minbid && entry < maxbid)
                    {
                        data = dr[3].ToString();
                        ques = dr[4].ToString();
                        return true;
                    }
                }
            }

            return false;
        }

        // 获取全数据表格所需数据
        public static bool LoadAllEntryData(string wkNames, DataTable dtAllData)
        {
            // The caller's table is reused. Its rows are always dropped, and the schema is rebuilt
            // only when it does not already have exactly eight columns.
            if (dtAllData.Rows.Count > 0)
                dtAllData.Rows.Clear();
            if (!(dtAllData.Columns.Count == 8))
            {
                dtAllData.Columns.Clear();
                dtAllData.Columns.Add("BID", typeof(Int32));
                dtAllData.Columns.Add("FID", typeof(Int32));
                dtAllData.Columns.Add("SEQ", typeof(Int32));
                dtAllData.Columns.Add("WKNAME");
                dtAllData.Columns.Add("DATA");
                dtAllData.Columns.Add("QUES");
                dtAllData.Columns.Add("FLG", typeof(Int32));
                dtAllData.Columns.Add("BATCH", typeof(Int32));
            }

            DBAccess entryDB = new DBAccess(DBUtils.GetDataDBConnStr(m_MainDB));
            DataTable dt = new DataTable();
            // Every entry batch of the project is read and decoded. For each image, one row is
            // added per work name.
            entryDB.getDataFromDb("Select BATCH_ID, DATA From DATA_" + m_ProjectID, dt);
            bool b = false;
            string[] wnames = wkNames.Split(',');
            // An empty wkNames means "use each batch's own list". b stays true, so the list is
            // taken again from getTS for every batch.
            if (wkNames == "") b = true;
            foreach (DataRow dr in dt.Rows)
            {
                int entry = Convert.ToInt32(dr[0]);
                EntryData ed = new EntryData();
                if (!GetEntryData((byte[])dr[1], ed))
                {
                    // The first batch that fails to decode stops the load with false. Rows added
                    // before it stay in dtAllData.
                    return false;
                }
                if (b)
                {
                    wnames = ed.getTS().Split(',');
                }
                for (int i = 0; i < ed.getImgsCnt(); i++)
                {
                    string fileName = ed.getImgNByID(i);

                    string[] infos = fileName.Split('_');
                    int bat = Convert.ToInt32(infos[2]);
                    int fid = Convert.ToInt32(infos[3]);
                    int s = Convert.ToInt32(infos[4]);

                    string dt1 = "";
                    string ques = "";

                    foreach (string wn in wnames)
                    {
                        int flg = 0;
                        // FLG is 1 when getDataByT returns the requested work name, meaning that
                        // work name has data for the image. Otherwise the row is written with FLG
                        // 0.
                        if (wn == ed.getDataByT(i, wn, ref dt1))
                        {
                            ques = ed.GetQuestionInfo(i, wn);
                            flg = 1;
                        }
                        dtAllData.Rows.Add(bat, fid, s, wn, dt1, ques, flg, entry);
                    }
                }
            }

            return true;
        }

        // 从数据库读取批次的作业数据
        public static bool GetEntryData(DBAccess dataDB, EntryData ed, int pid, string bid)
        {
            DataTable dt = new DataTable();
            // The batch id is bound as @bid on the adapter's select command before the query uses
            // it.
            dataDB.dataAdapter.SelectCommand.Parameters.AddWithValue("@bid", Convert.ToInt32(bid));
            dataDB.getDataFromDb("Select DATA From DATA_" + pid + " Where BATCH_ID=@bid", dt);
            // Returns false when the batch has no row. Otherwise the result comes from decoding
            // the blob.
            return dt.Rows.Count > 0 && GetEntryData((byte[])dt.Rows[0][0], ed);
        }

        private static bool GetEntryData(byte[] data, EntryData ed)
        {
            try
            {
                // The blob must start with the byte 0x11; the remaining bytes are the gzip stream.
                // A null blob returns false here. An empty one throws on data[0], and the catch
                // below turns that into false.
                if (data == null || data[0] != 0x11) return false; ;
                int len = data.Length - 1;
                byte[] zipdata = new byte[len];
                System.Array.Copy(data, 1, zipdata, 0, len);
                byte[] xmldata = Decompress(zipdata);
                if (xmldata == null) return false;

                // The decompressed bytes are read as UTF-8 XML. Any exception, from gzip or from
                // loadDataXml, makes the method return false.
                ed.loadDataXml(System.Text.Encoding.UTF8.GetString(xmldata, 0, xmldata.Length));
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static byte[] Decompress(byte[] buf)
        {
            // The stream is read in 2048-byte chunks until Read returns 0, and the chunks are
            // joined in order.
            byte[] buff = new byte[2048];
            MemoryStream ms = new MemoryStream(buf);
            System.IO.Compression.GZipStream gs = new System.IO.Compression.GZipStream(ms,
                System.IO.Compression.CompressionMode.Decompress);
            MemoryStream buffer = new MemoryStream();
            int c;
            while (true)
            {
                c = gs.Read(buff, 0, buff.Length);
                if (c > 0)
                {
                    buffer.Write(buff, 0, c);
                }
                else
                    break;
            }
            ms.Close();
            byte[] data = buffer.ToArray();
            buffer.Close();

            return data;
        }

    }

    /// <summary>
    /// Both bounds are inclusive in the RST_ queries (&gt;= StartBat and &lt;= EndBat). A range of
    /// 0 to 0 comes from an action with no PD batches.
    /// </summary>
    class PBBatchRange
    {
        public int StartBat;
        public int EndBat;
    }

}
