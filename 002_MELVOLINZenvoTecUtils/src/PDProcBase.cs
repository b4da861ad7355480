using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Data;
using MELVOLIN.ZenvoTec.Utils.CommonClass;
using System.Diagnostics;
namespace MELVOLIN.ZenvoTec.Utils
{
    //===============================================================
    //  ZenvoTec 处理内容基本类
    //===============================================================
    public abstract class PDProcBase : IProc
    {
        /// <summary>
        /// Name, key, tree position and description that the IProc getters return. The key also
        /// names the status and settings files.
        /// </summary>
        protected string m_procName;
        protected string m_procKey;
        protected string m_procTreePos;
        protected string m_procDesp;

        public abstract string GetProcSets();
        public abstract bool IsProcSetChange();
        public abstract System.Windows.Forms.Form MakeProcResultView(XmlDocument document, string prjpath, string pos, string procno);
        public abstract System.Windows.Forms.Form MakeProcSetView();
        public abstract void SetProcSets(XmlDocument xmldoc);
        public abstract int RunProc(XmlDocument procDoc, string prjpath, string pos, string procno, int project_id);
        public abstract XmlDocument MakeProcXml(string procSet, string procPath);

        /// <summary>
        /// Connection string read and written only through IProc.ConnStr.
        /// </summary>
        protected string m_procConnStr = "";
        protected bool m_isHaveDBInfo = true;
        /// <summary>
        /// When true, several instances of the step may exist, and their file names gain "_" plus
        /// m_procIdenKey.
        /// </summary>
        protected bool m_isCanAddMulti = false;
        /// <summary>
        /// Returned by IProc.DoMultiThread.
        /// </summary>
        protected bool m_isDoMultiThread = true;
        protected bool m_isDependPrevProc = true;
        protected bool m_isNeedFileCtrl = false;
        protected System.Windows.Forms.Form m_ProcSetView = null;
        protected System.Windows.Forms.Form m_ProcResultView = null;
        /// <summary>
        /// Instance key for multi-instance steps. Empty means the settings have not been loaded
        /// from ic.xml yet.
        /// </summary>
        protected string m_procIdenKey = "";
        /// <summary>
        /// Stopwatches add up time across Start/Stop pairs until ResetTimeWatch.
        /// </summary>
        private Stopwatch m_RunWatch = new Stopwatch();
        private Stopwatch m_ViewWatch = new Stopwatch();

        /// <summary>
        /// The statistics table is already built when this runs, because field initializers run
        /// before the constructor body.
        /// </summary>
        public PDProcBase()
        {
            m_statisticDT.Columns.Add("IMG_NUM");
            m_statisticDT.Columns.Add("WORK_TIME");
            m_statisticDT.Columns.Add("EXT_NUM1");
            m_statisticDT.Columns.Add("EXT_NUM2");
            m_statisticDT.Columns.Add("EXT_NUM3");
            m_statisticDT.Columns.Add("EXT_STR1");
            m_statisticDT.Columns.Add("EXT_STR2");
            m_statisticDT.Columns.Add("EXT_STR3");

            // The first five columns, IMG_NUM through EXT_NUM3, hold integers, and the three
            // EXT_STR columns keep the default string type.
            for (int i = 0; i < 5; i++)
            {
                m_statisticDT.Columns[i].DataType = System.Type.GetType("System.Int32");
            }
        }
        //--------------------------------------------------------------

        private System.Data.DataTable m_statisticDT = new System.Data.DataTable();

        public void StartWorkWatch()
        {
            m_RunWatch.Start();
        }
        public void StartViewWatch()
        {
            m_ViewWatch.Start();
        }
        public void EndWorkWatch()
        {
            m_RunWatch.Stop();
        }
        public void EndViewWatch()
        {
            m_ViewWatch.Stop();
        }
        public int GetWorkTime()
        {
            // Whole seconds, truncated: 2999 ms gives 2.
            return (int)(m_RunWatch.ElapsedMilliseconds / 1000);
        }
        public int GetViewTime()
        {
            return (int)(m_ViewWatch.ElapsedMilliseconds / 1000);
        }
        public void ResetTimeWatch()
        {
            m_RunWatch.Reset();
            m_ViewWatch.Reset();
        }
        /// <summary>
        /// Values must follow the column order set in the constructor. Subclasses call this from
        /// MakeStatInfo.
        /// </summary>
        protected void AddStatusInfo(int imgNum, int workTime,
            int num1, int num2, int num3,
            string str1, string str2, string str3)
        {
            m_statisticDT.Rows.Add(imgNum, workTime, num1, num2, num3, str1, str2, str3);
        }

        #region IProc 成员

        string IProc.ConnStr
        {
            get { return m_procConnStr; }
            set { m_procConnStr = value; }
        }

        int IProc.ProjectID
        {
            get { return m_ProjectID; }
            set { m_ProjectID = value; }
        }
        /// <summary>
        /// Set by RunProc, MakeProcResultView and UnDo before they delegate, so subclasses can read
        /// the current project.
        /// </summary>
        protected int m_ProjectID = 0;

        void IProc.CloseProcResultView()
        {
            if (m_ProcResultView != null)
            {
                m_ProcResultView.Hide();
            }
        }

        /// <summary>
        /// The form is only hidden, so MakeSettingView can return the same form again. The result
        /// is always 1.
        /// </summary>
        int IProc.CloseProcSetView()
        {
            if (m_ProcSetView != null)
            {
                m_ProcSetView.Hide();
            }
            return 1;
        }

        bool IProc.DoMultiThread()
        {
            return m_isDoMultiThread;
        }

        string IProc.GetProcDesp()
        {
            return m_procDesp;
        }

        string IProc.GetProcKey()
        {
            return m_procKey;
        }

        string IProc.GetProcName()
        {
            return m_procName;
        }

        string IProc.GetProcSets()
        {
            return GetProcSets();
        }

        string IProc.GetTreePos()
        {
            return m_procTreePos;
        }

        bool IProc.GetWorkFinish(string prjpath, string pos, string procno)
        {
            bool rtnValue = false;
            try
            {
                // A multi-instance step with no key loads its settings first. procno is a
                // zero-based index into the PROC nodes of ic.xml, so "2" picks the third.
                if (m_isCanAddMulti)
                {
                    if (m_procIdenKey.Equals(""))
                    {
                        string tc = prjpath + "\\ImgConfig\\ic.xml";
                        if (File.Exists(tc))
                        {
                            XmlDocument xmlDocument = new XmlDocument();
                            xmlDocument.Load(tc);
                            string strXML = xmlDocument.SelectNodes("//PROC")[int.Parse(procno)].OuterXml;
                            (this as IProc).SetProcSets(strXML);
                        }
                    }
                }
                string s = getProcStatusPath(prjpath);

                // Makes sure the status file exists. With fewer than two FOLDER nodes it is not
                // created, the reader below throws, and the result is false.
                CreateProcStatusFile(prjpath + "\\ImgConfig\\ic.xml", s);
                string statusStr = "";
                using (StreamReader reader = new StreamReader(s))
                {
                    statusStr = reader.ReadLine();
                    reader.Close();
                }
                int i = 0;
                if ("ROOT" != pos.ToUpper()) i = System.Convert.ToInt32(pos);
                if (i < statusStr.Length)
                {
                    if (statusStr.Substring(i, 1) == "1") rtnValue = true;
                    else rtnValue = false;
                }
            }
            catch
            {
                return rtnValue;
            }
            return rtnValue;
        }

        bool IProc.SetWorkFinish(string prjpath, string pos, bool isFinish)
        {
            try
            {
                string s = "0";
                if (isFinish) s = "1";

                int i = 0;
                // "root" in any case is position 0, as in GetWorkFinish.
                if (pos.ToUpper() != "ROOT") i = System.Convert.ToInt32(pos);

                string statusStr = "";
                FileStream readFStream = new FileStream(getProcStatusPath(prjpath), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using (StreamReader reader = new StreamReader(readFStream))
                {
                    statusStr = reader.ReadLine();
                    reader.Close();
                }
                readFStream.Close();
                if (i == 0)
                {
                    if (isFinish) statusStr = statusStr.Replace('0', '1');
                    else statusStr = statusStr.Replace('1', '0');
                }
                else
                {
                    // Sets one folder's flag and then recomputes root: root is '1' only if no '0'
                    // remains from index 1 on. For example, "0101" with pos 2 finished becomes
                    // "0111" and then "1111".
                    statusStr = statusStr.Substring(0, i) + s + statusStr.Substring(i + 1);
                    string setS = "0";
                    if (statusStr.IndexOf('0', 1) < 0) setS = "1";
                    statusStr = setS + statusStr.Substring(1);
                }
                using (FileStream writeFStream = new FileStream(getProcStatusPath(prjpath), FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                {
                    writeFStream.Seek(0, SeekOrigin.Begin);
                    byte[] write_stat = System.Text.Encoding.ASCII.GetBytes(statusStr);
                    writeFStream.Write(write_stat, 0, write_stat.Length);
                    writeFStream.Close();
                }

                //如果是撤销操作，并且需要控制文件情况，则相应需要做状态设置
                if (!isFinish && m_isNeedFileCtrl)
                {
                    // Undoing root clears the file lines of every folder, and undoing one folder
                    // clears only its own line.
                    if (i == 0)     //文件夹一节：全部撤销
                    {
                        for (int j = 1; j < statusStr.Length; j++)
                            SetAllFileStatus(prjpath, j.ToString(), '0');
                    }
                    else            //文件夹的处理过程
                    {
                        SetAllFileStatus(prjpath, i.ToString(), '0');
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public string GetFileStatus(string prjpath, string pos, string file)
        {
            string rtnValue = "";
            if (!m_isNeedFileCtrl) return rtnValue;
            try
            {
                // pos picks the status line. The file's numeric stem picks the column, so "12.tif"
                // reads character index 11.
                int i = System.Convert.ToInt32(pos);
                int pi = file.IndexOf('.');
                if (pi > 0) file = file.Substring(0, pi);
                int j = System.Convert.ToInt32(file) - 1;

                FileStream readFs = new FileStream(getProcStatusPath(prjpath), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using (StreamReader reader = new StreamReader(readFs))
                {
                    pi = 0;
                    string s;
                    // Returns "" if the line does not exist or any step throws.
                    while ((s = reader.ReadLine()) != null)
                    {
                        if (pi == i)
                        {
                            rtnValue = s.Substring(j, 1);
                            break;
                        }
                        pi++;
                    }
                    reader.Close();
                }
                readFs.Close();            
            }
            catch
            {
            }
            return rtnValue;
        }

        public bool SetAllFileStatus(string prjpath, string pos, char value)
        {
            string s;
            string ps = getProcStatusPath(prjpath);
            // Only lowercase "root" is refused here. Any pos that is not a number fails in the
            // conversion and returns false.
            if (!m_isNeedFileCtrl || pos == "root") return false;
            int pos_move = 0;
            try
            {
                //文件夹节点
                int i = System.Convert.ToInt32(pos);

                FileStream readFs = new FileStream(ps, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using (StreamReader reader = new StreamReader(readFs))
                {
                    int j = 0;
                    while ((s = reader.ReadLine()) != null)
                    {
                        if (j == i)
                        {
                            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                            for (int k = 0; k < s.Length; k++) sb.Append(value);
                            s = sb.ToString();
                            break;
                        }
                        // Adds two bytes per line for the CRLF that CreateProcStatusFile writes,
                        // which gives the byte offset of line i.
                        pos_move += (s.Length + 2);
                        j++;
                    }
                    reader.Close();
                }
                readFs.Close();
                
                FileStream writeFStream = new FileStream(ps, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                using (writeFStream)
                {
                    // The line is overwritten with the same number of bytes, so every flag in it
                    // becomes value and the later lines do not move.
                    writeFStream.Seek(pos_move, SeekOrigin.Begin);
                    byte[] write_stat = System.Text.Encoding.ASCII.GetBytes(s);
                    writeFStream.Write(write_stat, 0, write_stat.Length);
                    writeFStream.Close();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool SetFileStatus(string prjpath, string pos, string file, char value)
        {
            if (!m_isNeedFileCtrl) return false;
            
            string ps = getProcStatusPath(prjpath); 
            int pos_move = 0;
            try
            {
                int i = System.Convert.ToInt32(pos);
                int pi = file.IndexOf('.');
                if (pi > 0) file = file.Substring(0, pi);
                int j = System.Convert.ToInt32(file) - 1;
                FileStream readFs = new FileStream(ps, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using (StreamReader reader = new StreamReader(readFs))
                {
                    pi = 0;
                    string stat;
                    while ((stat = reader.ReadLine()) != null)
                    {
                        if (pi == i)
                        {
                            pos_move += j;
                            break;
                        }
                        pos_move += (stat.Length + 2);
                        pi++;
                    }
                    reader.Close();
                }
                readFs.Close();

                FileStream writeFStream = new FileStream(getProcStatusPath(prjpath), FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                using (writeFStream)
                {
                    writeFStream.Seek(pos_move, SeekOrigin.Begin);
                    // Writes a single byte, so value must be an ASCII flag such as '0' or '1'.
                    writeFStream.WriteByte(System.Convert.ToByte(value));
                    writeFStream.Close();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True when status line pos holds no '0', which includes an empty line. With file control
        /// off, or on a read error, the result is false.
        /// </summary>
        public bool IsFolderFinish(string prjpath, string pos)
        {
            if (!m_isNeedFileCtrl) return false;
            string ps = getProcStatusPath(prjpath);
            bool isFinish = false;            
            try
            {
                FileStream readFStream = new FileStream(ps, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                int i = System.Convert.ToInt32(pos);
                using (StreamReader reader = new StreamReader(readFStream))
                {
                    string s;
                    int j = 0;
                    while ((s = reader.ReadLine()) != null)
                    {
                        if (j == i)
                        {
                            if (s.IndexOf('0') < 0) isFinish = true;
                            break;
                        }
                        j++;
                    }
                    reader.Close();
                }
                readFStream.Close();
                return isFinish;
            }
            catch
            {
                return false;
            }
        }

        protected void CreateProcStatusFile(string xmlPath, string statusPath)
        {
            // Never replaces an existing status file, and does nothing if ic.xml is absent.
            if (File.Exists(statusPath) || !File.Exists(xmlPath))return;
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(xmlPath);
            XmlNodeList folders = doc.SelectNodes("//FOLDER");
            if (folders.Count < 2)return;

            List<string> values = new List<string>();
            if (m_isNeedFileCtrl)
            {
                for (int i = 0; i < folders.Count; i++)
                {
                    values.Add("");
                    values[0] += "0";
                }
                foreach (XmlNode n in folders)
                {
                    string att = n.Attributes["NAME"].Value;
                    if (att == "root") continue;
                    // Non-root NAME attributes must be integers below the folder count. Otherwise
                    // the exception goes to the caller and the file is not written.
                    int j = System.Convert.ToInt32(att);
                   
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    
                    for (int k = 0; k < n.ChildNodes.Count; k++) sb.Append("0");
                    values[j] = sb.ToString();
                }
            }
            else
            {
                values.Add("");
                for (int i = 0; i < folders.Count; i++) values[0] += "0";
            }

            using (StreamWriter sw = new StreamWriter(statusPath))
            {
                // The flag offsets count CRLF line ends, on every platform.
                sw.NewLine = "\r\n";
                for (int i = 0; i < values.Count; i++)
                    sw.WriteLine(values[i]);
                sw.Close();
            }
        }

        /// <summary>
        /// Settings file for this step. For example, key "K" with instance "3" gives
        /// prjpath\ImgConfig\K_3.xml.
        /// </summary>
        protected string getProcXMLPath(string prjpath)
        {
            if (m_isCanAddMulti)
            {
                return prjpath + "\\ImgConfig\\" + m_procKey + "_" + m_procIdenKey + ".xml";
            }
            else return prjpath + "\\ImgConfig\\" + m_procKey + ".xml";
        }

        /// <summary>
        /// Status file, named the same way as the settings file but with ".stat".
        /// </summary>
        protected string getProcStatusPath(string prjpath)
        {
            if (m_isCanAddMulti)
            {
                return prjpath + "\\ImgConfig\\" + m_procKey + "_" + m_procIdenKey + ".stat";
            }
            else return prjpath + "\\ImgConfig\\" + m_procKey + ".stat";
        }

        public string GetTempFilePath(string procKey,string dir, string file)
        {
            return ItemsStrUtil.GetTempFilePath(procKey, dir, file);
        }

        bool IProc.IsProcSetChange()
        {
            return IsProcSetChange();
        }

        System.Windows.Forms.Form IProc.MakeProcResultView(string prjpath, string pos, string procno, int projectid)
        {
            m_ProjectID = projectid;
            string tc = prjpath + "\\ImgConfig\\ic.xml";
            if (File.Exists(tc))
            {
                try
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    // Settings are loaded from ic.xml only on the first call, which sets isLodSet.
                    if (!isLodSet)
                    {
                        xmlDocument.Load(tc);
                        string strXML = xmlDocument.SelectNodes("//PROC")[int.Parse(procno)].OuterXml;
                        (this as IProc).SetProcSets(strXML);
                        isLodSet = true;
                    }
                    // Uses the stored settings XML if present. Otherwise MakeProcXml builds the
                    // document, which is then passed to the subclass view. Errors are shown in a
                    // message box, and the result is null.
                    string s = getProcXMLPath(prjpath);
                    if (File.Exists(s))
                        xmlDocument.Load(s);
                    else
                        xmlDocument = MakeProcXml(prjpath, s);
                    return this.MakeProcResultView(xmlDocument, prjpath, pos, procno);
                }
                catch (Exception x)
                {
                    MessageBox.Show(x.Message);
                }
            }
            return null;
        }
        /// <summary>
        /// Set only in MakeProcResultView. RunProc reads it but does not set it, so RunProc reloads
        /// the settings on each call until a result view has been made.
        /// </summary>
        private bool isLodSet = false;
        /// <summary>
        /// Hook that runs before GetStatInfo returns, so a subclass can add rows with
        /// AddStatusInfo.
        /// </summary>
        public virtual void MakeStatInfo()
        {
        }
        /// <summary>
        /// The settings form is built once and then reused.
        /// </summary>
        System.Windows.Forms.Form IProc.MakeSettingView()
        {
            if (m_ProcSetView != null)
                return m_ProcSetView;

            m_ProcSetView = MakeProcSetView();
            return m_ProcSetView;
        }

        /// <summary>
        /// An XML parse error, or an exception from the subclass setter, is reported in a message
        /// box instead of being thrown.
        /// </summary>
        void IProc.SetProcSets(string strXML)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(strXML);
                this.SetProcSets(xmlDocument);
            }
            catch
            {
                MessageBox.Show("处理过程参数设置错误！", "错误提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        int IProc.RunProc(string prjpath, string pos, string procno, int project_id)
        {
            m_ProjectID = project_id;
            string tc = prjpath + "\\ImgConfig\\ic.xml";
            if (File.Exists(tc))
            {
                try
                {
                    // Work time covers loading and running. The finally below stops the watch on
                    // every path taken after the ic.xml check.
                    StartWorkWatch();
                    XmlDocument xmlDocument = new XmlDocument();
                    if (!isLodSet)
                    {
                        xmlDocument.Load(tc);
                        string strIcXML = xmlDocument.SelectNodes("//PROC")[int.Parse(procno)].OuterXml;
                        (this as IProc).SetProcSets(strIcXML);
                    }
                    string xmlpath = getProcXMLPath(prjpath);
                    // The status file is created before the subclass runs, so the step can update
                    // flags during the run.
                    CreateProcStatusFile(tc, getProcStatusPath(prjpath));
                    if (File.Exists(xmlpath))
                        xmlDocument.Load(xmlpath);
                    else
                        xmlDocument = MakeProcXml(prjpath, xmlpath);
                    // Returns the subclass result. A missing ic.xml or any exception gives 0.
                    return this.RunProc(xmlDocument, prjpath, pos, procno, project_id);
                }
                catch (Exception x)
                {                    
                    MessageBox.Show(x.Message);
                    return 0;
                }
                finally { EndWorkWatch(); }
            }
            return 0;
        }

        /// <summary>
        /// Events are ignored unless a subclass provides its own.
        /// </summary>
        void IProc.SendEvent(string eventType, string pos, object param)
        {
        }
        #endregion

        bool IProc.DoValid()
        {
            return true;
        }

        #region IProc 成员


        bool IProc.IsCanAddMulti()
        {
            return m_isCanAddMulti;
        }

        #endregion


        #region IProc 成员


        bool IProc.IsHaveDBInfo()
        {
            return m_isHaveDBInfo;
        }

        #endregion


        #region IProc 成员

        /// <summary>
        /// Returns the same table each time. Rows add up until ClearStatInfo.
        /// </summary>
        DataTable IProc.GetStatInfo()
        {
            this.MakeStatInfo();
            return m_statisticDT;
        }

        void IProc.ClearStatInfo()
        {
            m_statisticDT.Rows.Clear();
        }

        #endregion

        #region IProc 成员

        bool IProc.IsDependPrevProc()
        {
            return m_isDependPrevProc;
        }

        #endregion

        #region IProc 成员


        void IProc.UnDo(string prjpath, string pos, string procno, int projectid)
        {
            m_ProjectID = projectid;
            // An override of CancelWK that returns true handles the undo itself, and the status
            // flags are left alone. Otherwise the flag for pos is cleared.
            if (CancelWK(prjpath, pos, procno, projectid))
                return;
            (this as IProc).SetWorkFinish(prjpath, pos, false);
        }
        public virtual bool CancelWK(string prjpath, string pos, string procno, int projectid)
        {
            return false;
        }
        #endregion
    }
}
