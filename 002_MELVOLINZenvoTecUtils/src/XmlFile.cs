/*
 * Holds an XmlDocument and writes its OuterXml as text, either to a caller's stream or to a file
 * in a directory. The file name is built from the dmTime and key set by SetDMInfo plus the
 * optional extension, so SetDMInfo must run before GetFileName, GetOutFile or SaveFile() give a
 * meaningful path. IsNoBOMUTF8 and AddEnterFlg shape the written text, and Encode picks the
 * encoding otherwise.
 */
namespace MELVOLIN.ZenvoTec.Utils
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    /// <summary>
    /// XML格式資料
    /// </summary>
    public class XmlFile : IDMFile
    {
        string m_Dir = "";
        string m_DMTime = "";
        string m_FileKey = "";
        string m_FileExt = null;
        public string FileExt { get { return m_FileExt; } set { m_FileExt = value; } }
        Encoding m_defaultEncode = Encoding.GetEncoding(936);      // cp936 == GB2312

        public XmlDocument XmlDoc = new XmlDocument();
        public bool AddEnterFlg = false;
        public bool IsNoBOMUTF8 = false;
        public Encoding Encode
        {
            set { m_defaultEncode = value; }
            get { return m_defaultEncode; }
        }
        public void SetDMInfo(string dir, string dmTime, string fileKey)
        {
            m_Dir = dir;
            m_DMTime = dmTime;
            m_FileKey = fileKey;
        }

        /// <summary>
        /// With dmTime "A1" and key "K7", a null FileExt gives "A1K7.xml", "" gives "A1K7", and
        /// "txt" gives "A1K7.txt".
        /// </summary>
        public string GetFileName()
        {
            if (FileExt == null)
                return m_DMTime + m_FileKey + ".xml";
            else if (FileExt == "")
                return m_DMTime + m_FileKey;
            else
                return m_DMTime + m_FileKey + '.' + FileExt;
        }
        public int SaveFile(Stream stream)
        {
            try
            {
                // When set, UTF-8 without a byte order mark replaces Encode entirely.
                if (IsNoBOMUTF8)
                {
                    UTF8Encoding noBOMUTF = new UTF8Encoding(false);
                    StreamWriter text = new StreamWriter(stream, noBOMUTF);
                    // Inserts a newline at every "><" in the serialized text, so each pair of
                    // adjacent tags is split across lines.
                    if (AddEnterFlg)
                        text.Write(XmlDoc.OuterXml.Replace("><", ">\n<"));
                    else
                        text.Write(XmlDoc.OuterXml);
                    text.Flush();
                    // Closing the writer also closes the stream the caller passed in.
                    text.Close();
                }
                else
                {
                    StreamWriter text = new StreamWriter(stream, m_defaultEncode);
                    if (AddEnterFlg)
                        text.Write(XmlDoc.OuterXml.Replace("><", ">\n<"));
                    else
                        text.Write(XmlDoc.OuterXml);
                    text.Flush();
                    text.Close();
                }
            }
            catch { return -1; }
            return 0;
        }
        /// <summary> 傳回暫存檔名稱 </summary>
        public string GetOutFile()
        {
            string m_OutFile = m_Dir + "\\" + GetFileName();

            // An existing file is returned as it is, so document changes made after it was first
            // written do not reach it until SaveFile() runs again.
            if (!File.Exists(m_OutFile))
            {
                if (SaveFile() < 0)
                    return "";
            }
            return m_OutFile;
        }
        /// <summary>
        /// 儲存檔案至m_Dir
        /// </summary>
        /// <returns>0:success; -1:fail</returns>
        public int SaveFile()
        {
            try
            {
                MemoryStream tmpM = new MemoryStream();
                // Any exception while writing makes SaveFile(Stream) return -1, which is passed on
                // here without touching the existing file.
                if (SaveFile(tmpM) < 0)
                    return -1;
                // 判斷檔案是否存在？
                string filename = m_Dir + "\\" + GetFileName();
                if (File.Exists(filename))
                    File.Delete(filename);
                // ToArray still returns the buffered bytes even though SaveFile(Stream) has
                // already closed tmpM.
                File.WriteAllBytes(filename, tmpM.ToArray());
                tmpM.Dispose();
                return 0;
            }
            catch { return -1; }
        }

        /// <summary>
        /// 傳回現在表格紀錄的數量
        /// </summary>
        public int GetRecCnt()
        {
            return 0;
        }

        /// <summary>
        /// 更新為一個Unique No
        /// </summary>
        public void RenameKey(string newKey)
        {
            // Only the key changes; a file already written under the old name is not renamed, and
            // GetOutFile will look for the new name.
            m_FileKey = newKey;
        }
    }
}
