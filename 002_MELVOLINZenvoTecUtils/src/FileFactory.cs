/*
 * Collects output file objects (text, CSV, Excel, XML) under unique keys, giving each one the
 * factory's directory and time string when it is created. SaveAllFiles then writes every file into
 * the database inside one transaction. It saves each file into memory and splits its name into a
 * 14-character directory part and the rest. It inserts a RELEASE_FILE row with the project ID and
 * the bytes, and the first failure rolls back and returns that file's key. DataDB and a nonzero
 * ProjectID must be set before saving. Keys can be listed, looked up, renamed or removed, and
 * Clear empties the set.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;

namespace MELVOLIN.ZenvoTec.Utils
{
    public class FileFactory
    {
        //定数与成员变量

        private Dictionary<string, IDMFile> m_MakeFiles = new Dictionary<string, IDMFile>();


        public string getDir
        {

            get
            {
                return m_dir;
            }
        }


        public string getdmTime
        {
            get {
                return m_dmTime;
            }
        }
        /// <summary>
        /// Must be set before SaveAllFiles, which otherwise returns an error message.
        /// </summary>
        public DBAccess DataDB = null;
        //添加生成文件的ID
        public int ProjectID = 0;


        private string m_dir = "";
        private string m_dmTime = "";

        public FileFactory(string dir, string dmTime)
        {
            m_dir = dir;
            m_dmTime = dmTime;
        }

        /// <summary>
        /// 生成文本文件
        /// </summary>
        /// <param name="key">规定文件名</param>
        /// <returns></returns>
        public FTxtFile CreateFTxtFile(string key)
        {
            // A duplicate key returns null and keeps the existing file object.
            if (m_MakeFiles.ContainsKey(key)) return null;

            FTxtFile file = new FTxtFile();
            file.SetDMInfo(m_dir, m_dmTime, key);
            m_MakeFiles.Add(key, file);
            return file;
        }

        /// <summary>
        /// 生成Csv文件
        /// </summary>
        /// <param name="key">规定文件名</param>
        /// <returns></returns>
        public CSVFile CreateCSVFile(string key)
        {
            if (m_MakeFiles.ContainsKey(key)) return null;

            CSVFile file = new CSVFile();
            file.SetDMInfo(m_dir, m_dmTime, key);
            m_MakeFiles.Add(key, file);
            return file;
        }
        public ExcelFile CreateExcelFile(string key)
        {
            if (m_MakeFiles.ContainsKey(key)) return null;

            ExcelFile file = new ExcelFile();
            file.SetDMInfo(m_dir, m_dmTime, key);
            m_MakeFiles.Add(key, file);
            return file;
        }

        public XmlFile CreateXmlFile(string key)
        {
            if (m_MakeFiles.ContainsKey(key)) return null;

            XmlFile file = new XmlFile();
            file.SetDMInfo(m_dir, m_dmTime, key);
            m_MakeFiles.Add(key, file);
            return file;
        }

        /// <summary>
        /// 保存所有文件
        /// </summary>
        /// <returns ></returns>
        public string SaveAllFiles()
        {
            // An empty string means either nothing to save or all files saved; any other result is
            // an error message or the key of the file that failed.
            if (m_MakeFiles.Count == 0) return "";
            if (DataDB == null) return "数据库信息错误";
            if (ProjectID == 0) return "项目批次不明";

            DataDB.connectToDatabase();

            DataDB.beginTransaction();

            foreach (string ky in m_MakeFiles.Keys)
            {
                MemoryStream stream = new MemoryStream();

                IDMFile file = m_MakeFiles[ky];

                // A nonzero result from SaveFile rolls back every row inserted so far and returns
                // that key.
                if (file.SaveFile(stream) != 0)
                {
                    DataDB.rollback();
                    return ky;
                }

                string filename = file.GetFileName();

                // The first 14 characters go to @Dir and the rest to @FileName, e.g. a
                // 20-character name splits 14 + 6. A name shorter than 14 characters makes
                // Substring throw.
                string dir = filename.Substring(0, 14);

                filename = filename.Substring(14);

                List<SqlParameter> paramList = new List<SqlParameter>();
                SqlParameter spImgInfo = new SqlParameter("@Img", System.Data.SqlDbType.Image);
                spImgInfo.Value = stream.ToArray();
                paramList.Add(spImgInfo);
                paramList.Add(new SqlParameter("@Dir", dir));
                paramList.Add(new SqlParameter("@FileName", filename));

                // ProjectID is an int joined into the SQL text, while the other values go in as
                // parameters; a negative result counts as failure and rolls back.
                if (DataDB.UpdateDataWithParametersWithTrans("Insert RELEASE_FILE Values(" + this.ProjectID +
                    ", @Dir, @FileName, @Img)", paramList) < 0)
                {
                    DataDB.rollback();
                    return ky;
                }
            }

            // Commits only after every file has been inserted.
            DataDB.commit();

            return "";
        }



        public List<string> getKeys()
        {
            // Returns a copy, so callers can remove or rename keys while walking the list.
            List<string> keys = new List<string>();
            foreach (string d in m_MakeFiles.Keys)
            {
                keys.Add(d);
            }
            return keys;
        }


        /// <summary>
        /// 删除key对应的文件
        /// </summary>
        /// <param name="key"></param>
        /// <returns>false:未找到对象</returns>
        public bool RemoveKey(string key)
        {
            if (m_MakeFiles.ContainsKey(key))
            {
                m_MakeFiles.Remove(key);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// 将key的内容修改为newKey
        /// </summary>
        /// <param name="oldKey">以前的key</param>
        /// <param name="newKey">修改后的key</param>
        /// <returns>false:修改为的名称已经使用。或者源对象没找到</returns>
        public bool renameKey(string oldKey, string newKey)
        {
            // Fails when newKey is taken, including when it equals oldKey.
            if (m_MakeFiles.ContainsKey(newKey)) return false;
            if (m_MakeFiles.ContainsKey(oldKey))
            {
                IDMFile value = m_MakeFiles[oldKey];

                // The file object is told its new key before the map entry moves.
                value.RenameKey(newKey);

                m_MakeFiles.Remove(oldKey);

                m_MakeFiles.Add(newKey, value);

                return true;
            }
            else
                return false;
        }


        public IDMFile getIDMFile(string key)
        {

            if (m_MakeFiles.ContainsKey(key))
                return m_MakeFiles[key];
            else
                return null;
        }


        public void Clear()
        {
            // Drops all file objects without saving them.
            m_MakeFiles.Clear();
        }
    }
}
