/*
 * Moves project files between a local work folder and three kinds of storage: database blobs, a
 * shared folder reached by a UNC path, and an FTP server. Each transfer method picks its route
 * from the server string. A string starting with "\\" is a share path, handled by File.Copy or
 * File.Exists. Any other string is a server name, which initFTPClient turns into one cached
 * FTPClient, using the FILE_SVR_INFO rows that InitByDB loaded or the settings that InitByFtp
 * stored. Blob data goes through the main DBAccess, a data database whose connection string is
 * read from SYS_SET, and a per-project image database that is reopened whenever the project id
 * changes. Download calls record project ids so that Clear can delete those local folders, and
 * most methods report 1 for success and 0 for failure instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MELVOLIN.ZenvoTec.Utils.CommonClass;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Data;

namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary>
    /// Dispose only drops the FTP connection. The downloaded files under the work folder stay until
    /// Clear is called.
    /// </summary>
    public class CSFileUtil : IDisposable
    {
        #region Members

        /// <summary>
        /// Set by either InitByFtp or InitByDB. The FTP routes return 0 while it is false, but the
        /// share and database routes do not check it.
        /// </summary>
        private bool m_initFinish = false;
        /// <summary>
        /// The constructor gives it a trailing backslash, so paths can be built by plain
        /// concatenation. For example, "C:\tmp" becomes "C:\tmp\", and the images for project 5 go
        /// under "C:\tmp\5\imgs\".
        /// </summary>
        private string m_tempdir = "";
        /// <summary>
        /// This and the next four fields hold the FTP settings. When InitByDB was used,
        /// initFTPClient overwrites them from the matching FILE_SVR_INFO row before each new
        /// connection.
        /// </summary>
        private string m_ftpServer = "";
        private string m_port = "";
        private string m_userName = "";
        private string m_password = "";
        /// <summary>
        /// Kept with a trailing backslash when not empty, and put in front of every remote path.
        /// For example, "root\" + "EXAM\42.imgs" gives "root\EXAM\42.imgs".
        /// </summary>
        private string m_ftpServRoot = "";
        /// <summary>
        /// Empty means there is no usable connection. A non-empty value equal to the requested
        /// server name lets initFTPClient reuse m_FtpClient without reconnecting.
        /// </summary>
        private string m_ServerStr = string.Empty;//记录上次链接的服务器
        /// <summary>
        /// Main database. It supplies the server table and is passed to DBUtils to find each
        /// project's image database connection string, so those paths need InitByDB.
        /// </summary>
        private DBAccess m_DBAccess = null;
        /// <summary>
        /// Opened from the first row of SYS_SET. It stays null when that table is empty, and then
        /// the data, outdata and OS methods return 0.
        /// </summary>
        private DBAccess m_dataDB = null;
        private DBAccess m_ImgDB = null;
        /// <summary>
        /// Project whose image database m_ImgDB currently points at. It starts at 0, so the first
        /// call for a nonzero project opens m_ImgDB.
        /// </summary>
        private int m_CurPrj = 0;
        /// <summary>
        /// Copy of FILE_SVR_INFO read once in InitByDB and searched in memory by initFTPClient.
        /// </summary>
        private DataTable m_dtSvrInfo = new DataTable();

        /// <summary>
        /// Single client shared by every FTP upload and download, and by any background download
        /// thread. It is replaced when a different server is requested.
        /// </summary>
        private FTPClient m_FtpClient = null;

        /// <summary>
        /// Distinct ids passed to AddProject by the download methods. Clear deletes m_tempdir plus
        /// each id.
        /// </summary>
        private List<int> m_DLProjects = new List<int>();

        #endregion

        #region Constructor

        /// <summary>
        /// The work folder is created here if it is missing.
        /// </summary>
        public CSFileUtil(string tempdir)
        {
            m_tempdir = tempdir;
            if (!m_tempdir.EndsWith(@"\")) m_tempdir += @"\";

            try
            {
                // Any failure to create the folder is ignored, so the object is still built and
                // later writes into the folder fail inside the methods and return 0.
                if (!Directory.Exists(m_tempdir))
                    Directory.CreateDirectory(m_tempdir);
            }
            catch (Exception) { }
        }

        #endregion

        #region Operation

        /// <summary>
        /// Returns the folder with its trailing backslash.
        /// </summary>
        public string WorkDir
        {
            get { return m_tempdir; }
        }

        /// <summary>
        /// Stores one fixed FTP server. Because m_DBAccess is then null, initFTPClient uses these
        /// settings for every non-UNC server string and only compares that string to decide whether
        /// to reconnect. Returns 0 in every case.
        /// </summary>
        public int InitByFtp(string ftpServer, string port, string userName, string password, string rootDir)
        {
            m_ftpServer = ftpServer;
            m_port = port;
            m_userName = userName;
            m_password = password;
            m_ftpServRoot = rootDir;
            // For example, "root" becomes "root\". An empty root is left empty, so remote paths
            // are used as they are.
            if (!string.IsNullOrEmpty(m_ftpServRoot) && !m_ftpServRoot.EndsWith(@"\")) m_ftpServRoot += @"\";
            m_initFinish = true;
            return 0;
        }
        /// <summary>
        /// Loads the file server table and then opens the data database. Returns 0 in every case.
        /// </summary>
        public int InitByDB(string connstr)
        {
            m_DBAccess = new DBAccess(connstr);
            m_DBAccess.getDataFromDb("select * from FILE_SVR_INFO", m_dtSvrInfo);
            m_initFinish = true;
            // Runs after m_DBAccess is assigned, because ConnectDataDB queries it.
            ConnectDataDB();

            return 0;
        }

        /// <summary>
        /// Uses the first column of the first SYS_SET row as a connection string. When no row comes
        /// back, m_dataDB is left unchanged.
        /// </summary>
        private void ConnectDataDB()
        {
            DataTable dt = new DataTable();
            m_DBAccess.getDataFromDb("SELECT DATA_CONSTR FROM SYS_SET", dt);
            if (dt.Rows.Count > 0)
            {
                m_dataDB = new DBAccess(dt.Rows[0][0].ToString());
            }
        }

        /// <summary>
        /// Stores a file's bytes in the table DATA_&lt;projectid&gt;, keyed by BATCH_ID. When
        /// exactly one row matches, that row is updated; any other count takes the insert branch.
        /// The server argument is not read.
        /// </summary>
        public int uploadDataFile(string server, int projectid, int batchid, string upfile)
        {
            if (m_dataDB == null) return 0;

            try
            {
                // FileShare.ReadWrite lets the file be read while another process still has it
                // open for writing.
                FileStream upStrm = new FileStream(upfile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                byte[] imageByte = new byte[upStrm.Length];
                upStrm.Read(imageByte, 0, imageByte.Length);
                upStrm.Close();
                upStrm.Dispose();
                List<System.Data.SqlClient.SqlParameter> parms = new List<System.Data.SqlClient.SqlParameter>();
                // The bytes travel as an Image parameter named @Img, which the update and insert
                // statements below both refer to.
                SqlParameter parm = new SqlParameter("@Img", SqlDbType.Image);
                parm.Value = imageByte;
                parms.Add(parm);

                DataTable dt = new DataTable();
                // For example, project 12 uses table DATA_12.
                string tblname = "DATA_" + projectid;
                m_dataDB.getDataFromDb("Select BATCH_ID From " + tblname + " Where BATCH_ID=" + batchid, dt);
                int recCount = 0;
                if (dt.Rows.Count == 1)
                {
                    recCount = m_dataDB.UpdateDataWithParameters("Update " + tblname + " Set DATA = @Img Where BATCH_ID=" + batchid, parms);
                }
                else
                {
                    // The insert gives no column list, so the values must match the table's column
                    // order: batch id, then data.
                    recCount = m_dataDB.UpdateDataWithParameters("Insert " + tblname + " Values(" + batchid + ", @Img)", parms);
                }

                // Returns 1 when at least one row was affected, and 0 otherwise.
                if (recCount <= 0) return 0;
                return 1;
            }
            catch
            {
                // A missing file, a read error or a database error all end here as 0.
                return 0;
            }
        }

        /// <summary>
        /// For a share, server "\\fs\img", project 3 and batch 17 give "\\fs\img\3\imgs\17.imgs".
        /// For FTP, the same ids give the remote path root + "PRJS_DATA\3\imgs\17.imgs", so the
        /// PRJS_DATA level appears only on the FTP route.
        /// </summary>
        public int uploadImgFile(string server, int projectid, int batchid, string upfile)
        {
            // The leading "\\" is the only test that chooses the shared-folder route over FTP.
            if (server.StartsWith(@"\\"))
            {
                if (!server.EndsWith(@"\")) server += @"\";
                string strFilePath = server + projectid + @"\imgs\" + batchid + ".imgs";
                return uploadSharedFile(strFilePath, upfile);
            }
            else
            {
                return uploadFTPFile(server, @"PRJS_DATA\" + projectid + @"\imgs\" + batchid + ".imgs", upfile);
            }
        }

        /// <summary>
        /// 上传 EXAM 数据
        /// </summary>
        /// <param name="server">服务器地址</param>
        /// <param name="examid">EXAM ID</param>
        public int uploadExamImg(string server, int examid, string upfile)
        {
            // Exam 42 goes to "<share>\exam\42.imgs" on a share, or to "EXAM\42.imgs" under the
            // FTP root.
            if (server.StartsWith(@"\\"))
            {
                if (!server.EndsWith(@"\")) server += @"\";
                string strFilePath = server + @"exam\" + examid + ".imgs";
                return uploadSharedFile(strFilePath, upfile);
            }
            else
            {
                return uploadFTPFile(server, @"EXAM\" + examid + ".imgs", upfile);
            }
        }

        /// <summary>
        /// 将QC发现的错误图传回服务器
        /// </summary>
        public int UploadQCErrFiles(string server, string name, string datafile, string imgfile)
        {
            // Sends the image first and the data file only if the image succeeded. The result of
            // the data upload is returned, so 1 means both were sent, while a failed data upload
            // leaves the image in place on the server.
            int res;
            if (server.StartsWith(@"\\"))
            {
                if (!server.EndsWith(@"\")) server += @"\";
                // The server variable now holds the base path without an extension; ".imgs" and
                // ".data" are appended to it below.
                server = server + @"QCERR\" + name;
                res = uploadSharedFile(server + ".imgs", imgfile);
                if (res == 0) return 0;
                return uploadSharedFile(server + ".data", datafile);
            }
            else
            {
                res = uploadFTPFile(server, @"QCERR\" + name + ".imgs", imgfile);
                if (res == 0) return 0;
                return uploadFTPFile(server, @"QCERR\" + name + ".data", datafile);
            }
        }

        /// <summary>
        /// Reads the whole file and hands the bytes to the array overload. It returns that
        /// overload's 1, 0 or -1. Exceptions from either the read or the overload become 0.
        /// </summary>
        public int UploadRawimgFile(int projectid, int wd, string name, string upfile)
        {
            try
            {
                FileStream upStrm = new FileStream(upfile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                byte[] imageByte = new byte[upStrm.Length];
                upStrm.Read(imageByte, 0, imageByte.Length);
                upStrm.Close();
                upStrm.Dispose();

                return UploadRawimgFile(projectid, wd, name, imageByte);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Upserts one raw image into ORGIMG_&lt;projectid&gt;, keyed by batch (wd) and file id.
        /// This overload has no try block, so a bad name or a database error reaches the caller.
        /// </summary>
        public int UploadRawimgFile(int projectid, int wd, string name, byte[] data)
        {
            if (m_CurPrj != projectid)
            {
                m_CurPrj = projectid;
                // m_CurPrj is set before the table check, so a later call for the same project
                // does not repeat the check even if it fails here.
                m_ImgDB = new DBAccess(DBUtils.GetImgDBConnStr(m_DBAccess, m_CurPrj.ToString()));
                if (DBUtils.ImgDBType == 0)
                {
                    // When ImgDBType is 0, the tables are created on demand, and -1 reports that
                    // they still cannot be found.
                    if (!CreateTbl(m_ImgDB)) return -1;
                }
            }

            // The file id is the part of the name before the first dot. For example, "0007.tif"
            // gives "0007" and then 7, and "12" gives 12. A name starting with a dot is parsed
            // whole, non-digits throw FormatException, and values above 32767 throw
            // OverflowException.
            int pos = name.IndexOf('.');
            int fileid;

            if (pos > 0) fileid = Convert.ToInt16(name.Substring(0, pos));
            else fileid = Convert.ToInt16(name);

            List<System.Data.SqlClient.SqlParameter> parms = new List<System.Data.SqlClient.SqlParameter>();
            SqlParameter parm = new SqlParameter("@Img", SqlDbType.Image);
            parm.Value = data;
            parms.Add(parm);

            DataTable dt = new DataTable();
            // Checks whether the (batch, file) pair already exists to choose between update and
            // insert.
            m_ImgDB.getDataFromDb("Select FILE_ID From ORGIMG_" + projectid
                + " where BATCH_ID=" + wd + " And FILE_ID=" + fileid, dt);
            int recCount = 0;
            if (dt.Rows.Count == 1)
            {
                recCount = m_ImgDB.UpdateDataWithParameters("Update ORGIMG_" + projectid + " Set IMG = @Img"
                + " Where BATCH_ID=" + wd + " And FILE_ID=" + fileid, parms);
            }
            else
            {
                // The values follow the column order of GetCreateOrgTblSql: BATCH_ID, FILE_ID,
                // IMG.
                recCount = m_ImgDB.UpdateDataWithParameters("Insert ORGIMG_" + projectid + " Values("
                    + wd + "," + fileid + ", @Img)", parms);
            }

            if (recCount <= 0) return 0;
            return 1;
        }

        /// <summary>
        /// Checks sysobjects for the user table ORGIMG_&lt;m_CurPrj&gt;. If it is missing, creates
        /// both the ORGIMG and TEMPLATE tables and looks again. It depends on m_CurPrj being set
        /// first.
        /// </summary>
        private bool CreateTbl(DBAccess ImgDB)
        {
            string sql = "Select name From sysobjects Where name='ORGIMG_" + m_CurPrj + "' And type='U'";
            DataTable dt = new DataTable();
            ImgDB.getDataFromDb(sql, dt);
            if (dt.Rows.Count == 0)
            {
                ImgDB.UpdateData(GetCreateOrgTblSql());
                // Both tables are created in the same step, so finding ORGIMG is taken to mean
                // that both exist.
                ImgDB.UpdateData(GetCreateTmpTblSql());

                dt = new DataTable();
                ImgDB.getDataFromDb(sql, dt);
                // Only the second ORGIMG lookup decides the result. For example, project 9 is true
                // once ORGIMG_9 is present.
                if (dt.Rows.Count == 0) return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the ORGIMG table with a clustered key on (BATCH_ID, FILE_ID) and a nullable image
        /// column. The row and text data are placed on the PRIMARY filegroup.
        /// </summary>
        private string GetCreateOrgTblSql()
        {
            StringBuilder temp = new StringBuilder();
            temp.AppendLine("CREATE TABLE [dbo].[ORGIMG_" + m_CurPrj + "] (");
            temp.AppendLine("[BATCH_ID] [int] NOT NULL,");
            temp.AppendLine("[FILE_ID] [int] NOT NULL,");
            temp.AppendLine("CONSTRAINT ORGIMG_" + m_CurPrj + "_PK");
            temp.AppendLine("PRIMARY KEY CLUSTERED (BATCH_ID, FILE_ID),");
            temp.AppendLine("[IMG] [image] NULL");
            temp.AppendLine(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
            return temp.ToString();
        }
        /// <summary>
        /// Same layout as the ORGIMG table, with the blob column named TEMP_INFO.
        /// </summary>
        private string GetCreateTmpTblSql()
        {
            StringBuilder temp = new StringBuilder();
            temp.AppendLine("CREATE TABLE [dbo].[TEMPLATE_" + m_CurPrj + "] (");
            temp.AppendLine("[BATCH_ID] [int] NOT NULL ,");
            temp.AppendLine("[FILE_ID] [int] NOT NULL ,");
            temp.AppendLine("CONSTRAINT TEMPLATE_" + m_CurPrj + "_PK");
            temp.AppendLine("PRIMARY KEY CLUSTERED (BATCH_ID, FILE_ID),");
            temp.AppendLine("[TEMP_INFO] [image] NULL");
            temp.AppendLine(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
            return temp.ToString();
        }

        /// <summary>
        /// Upserts into the shared OUTDATA_INFO table, keyed by project, WD_NAME and FILE_NAME. The
        /// name passes through SqlText, so "a'b.txt" is written into the statement as 'a''b.txt'.
        /// </summary>
        public int uploadOutdataFile(string server, int projectid, int wd, string name, string upfile)
        {
            if (m_dataDB == null) return 0;

            try
            {
                FileStream upStrm = new FileStream(upfile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                byte[] imageByte = new byte[upStrm.Length];
                upStrm.Read(imageByte, 0, imageByte.Length);
                upStrm.Close();
                upStrm.Dispose();
                List<System.Data.SqlClient.SqlParameter> parms = new List<System.Data.SqlClient.SqlParameter>();
                SqlParameter parm = new SqlParameter("@Img", SqlDbType.Image);
                parm.Value = imageByte;
                parms.Add(parm);

                DataTable dt = new DataTable();
                // WD_NAME is compared as an unquoted number, while FILE_NAME is a quoted literal.
                m_dataDB.getDataFromDb("Select FILE_NAME From OUTDATA_INFO where PROJECT_ID=" + projectid
                    + " And WD_NAME=" + wd + " And FILE_NAME='" + SqlText(name) + "'", dt);
                int recCount = 0;
                if (dt.Rows.Count == 1)
                {
                    recCount = m_dataDB.UpdateDataWithParameters("Update OUTDATA_INFO Set DATA = @Img"
                    + " Where PROJECT_ID=" + projectid + " And WD_NAME=" + wd + " And FILE_NAME='" + SqlText(name) + "'", parms);
                }
                else
                {
                    // The insert relies on column order: project, wd, file name, data.
                    recCount = m_dataDB.UpdateDataWithParameters("Insert OUTDATA_INFO Values("
                    + projectid + "," + wd + ",'" + SqlText(name) + "', @Img)", parms);
                }

                if (recCount <= 0) return 0;
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// File-reading overload for templates. It mirrors UploadRawimgFile and returns 1, 0 or -1.
        /// </summary>
        public int UploadTemplateFile(int projectid, int wd, string name, string upfile)
        {
            try
            {
                FileStream upStrm = new FileStream(upfile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                byte[] imageByte = new byte[upStrm.Length];
                upStrm.Read(imageByte, 0, imageByte.Length);
                upStrm.Close();
                upStrm.Dispose();

                return UploadTemplateFile(projectid, wd, name, imageByte);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Same flow as the raw image upload, but it writes the TEMP_INFO column of
        /// TEMPLATE_&lt;projectid&gt;. The table check still looks for ORGIMG, which CreateTbl
        /// creates together with TEMPLATE.
        /// </summary>
        public int UploadTemplateFile(int projectid, int wd, string name, byte[] data)
        {
            if (m_CurPrj != projectid)
            {
                m_CurPrj = projectid;
                m_ImgDB = new DBAccess(DBUtils.GetImgDBConnStr(m_DBAccess, m_CurPrj.ToString()));
                if (DBUtils.ImgDBType == 0)
                {
                    if (!CreateTbl(m_ImgDB)) return -1;
                }
            }

            int pos = name.IndexOf('.');
            int fileid;

            if (pos > 0) fileid = Convert.ToInt16(name.Substring(0, pos));
            else fileid = Convert.ToInt16(name);

            List<System.Data.SqlClient.SqlParameter> parms = new List<System.Data.SqlClient.SqlParameter>();
            SqlParameter parm = new SqlParameter("@Img", SqlDbType.Image);
            parm.Value = data;
            parms.Add(parm);

            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select FILE_ID From TEMPLATE_" + projectid
                + " where BATCH_ID=" + wd + " And FILE_ID=" + fileid, dt);
            int recCount = 0;
            if (dt.Rows.Count == 1)
            {
                recCount = m_ImgDB.UpdateDataWithParameters("Update TEMPLATE_" + projectid + " Set TEMP_INFO = @Img"
                + " Where BATCH_ID=" + wd + " And FILE_ID=" + fileid, parms);
            }
            else
            {
                recCount = m_ImgDB.UpdateDataWithParameters("Insert TEMPLATE_" + projectid + " Values("
                    + wd + "," + fileid + ", @Img)", parms);
            }

            if (recCount <= 0) return 0;
            return 1;
        }

        /// <summary>
        /// Returns 0 when the local file is missing. The remote folder is created outside the try
        /// block, so errors there are thrown. An existing remote file is overwritten.
        /// </summary>
        private int uploadSharedFile(string serverfilepath, string localfilepath)
        {
            if (!File.Exists(localfilepath)) return 0;

            string serverdir = new FileInfo(serverfilepath).DirectoryName;
            if (!Directory.Exists(serverdir))
                Directory.CreateDirectory(serverdir);

            try
            {
                File.Copy(localfilepath, serverfilepath, true);
            }
            catch
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Deletes any existing file before writing, so a failed write can leave no file at the
        /// path.
        /// </summary>
        private int uploadSharedFile(string serverfilepath, byte[] data)
        {
            if (data == null) return 0;

            string serverdir = new FileInfo(serverfilepath).DirectoryName;
            if (!Directory.Exists(serverdir))
                Directory.CreateDirectory(serverdir);

            try
            {
                if (File.Exists(serverfilepath))
                    File.Delete(serverfilepath);

                File.WriteAllBytes(serverfilepath, data);
            }
            catch
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Needs InitByFtp or InitByDB first. The remote path is the root plus servpath, with
        /// backslashes kept as built.
        /// </summary>
        private int uploadFTPFile(string server, string servpath, string localpath)
        {
            if (!m_initFinish) return 0;
            if (!File.Exists(localpath)) return 0;
            if (!initFTPClient(server)) return 0;

            // Makes at most two attempts and returns 1 on the first success.
            for (int i = 0; i < 2; i++)
            {
                if (FTPTransData.UploadData(m_FtpClient, m_ftpServRoot + servpath, localpath))
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// Same two-attempt flow, sending bytes instead of a local file.
        /// </summary>
        private int uploadFTPFile(string server, string servpath, byte[] data)
        {
            if (!m_initFinish) return 0;
            if (data == null) return 0;
            if (!initFTPClient(server)) return 0;

            for (int i = 0; i < 2; i ++)
            {
                if (FTPTransData.UploadData(m_FtpClient, m_ftpServRoot + servpath, data))
                    return 1;
            }
            return 0;
        }

        /// <summary>
        /// Fetches a batch's data blob first and fetches the images only if that worked. On a share
        /// the image is copied into m_tempdir\&lt;project&gt;\imgs\. The FTP route goes through
        /// DownloadImgFile, which downloads into the same local path.
        /// </summary>
        public int DownloadBatFile(string server, int projectid, int batchid)
        {
            AddProject(projectid);
            string result;
            // Only the return value matters here; the path is overwritten by the image download
            // below.
            if (this.DownloadDataFile(server, projectid, batchid, out result) == 0) return 0;

            if (server.StartsWith(@"\\"))
            {
                if (!server.EndsWith(@"\")) server += @"\";
                string serverimgfilepath = server + projectid + @"\imgs\" + batchid + ".imgs";
                string localimgfilepath = m_tempdir + projectid + @"\imgs\" + batchid + ".imgs";
                return downloadSharedFile(serverimgfilepath, localimgfilepath);
            }
            else
            {
                return DownloadImgFile(server, projectid, batchid, out result);
            }
        }

        /// <summary>
        /// Writes the first DATA row for the batch to
        /// m_tempdir\&lt;project&gt;\data\&lt;batch&gt;.data. For example, project 3 and batch 17
        /// give "C:\tmp\3\data\17.data".
        /// </summary>
        public int DownloadDataFile(string server, int projectid, int batchid, out string outfilepath)
        {
            AddProject(projectid);
            outfilepath = "";

            if (m_dataDB == null) return 0;

            string tblname = "DATA_" + projectid;
            DataTable dt = new DataTable();
            m_dataDB.getDataFromDb("Select DATA From " + tblname + " Where BATCH_ID=" + batchid, dt);
            if (dt.Rows.Count == 0) return 0;

            try
            {
                // A NULL DATA value fails this cast, and the catch below returns 0.
                byte[] imgdata = (byte[])dt.Rows[0][0];
                //judge the directory is exist
                if(!Directory.Exists(m_tempdir+projectid+@"\data"))
                    Directory.CreateDirectory(m_tempdir + projectid + @"\data");

                outfilepath = m_tempdir + projectid + @"\data\" + batchid + ".data";
                // File.Create replaces any earlier copy of the file.
                FileStream fs = File.Create(outfilepath);

                fs.Write(imgdata, 0, imgdata.Length);
                fs.Close();
                fs.Dispose();

                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 下载一个OS的输出结果文件
        /// </summary>
        public int DownloadOSDataFile(int projectid, int batchid, string cmd, out string outfilepath)
        {
            AddProject(projectid);
            outfilepath = "";

            if (m_dataDB == null) return 0;

            DataTable dt = new DataTable();
            m_dataDB.getDataFromDb("Select DATA From OS_DATA_INFO Where PROJECT_ID=" + projectid 
                + " And BATCH_ID=" + batchid + " And CMD='" + SqlText(cmd) + "'", dt);
            if (dt.Rows.Count == 0) return 0;

            try
            {
                byte[] imgdata = (byte[])dt.Rows[0][0];
                //judge the directory is exist
                string sDir = m_tempdir + projectid + @"\data\";
                if (!Directory.Exists(sDir))
                    Directory.CreateDirectory(sDir);

                outfilepath = sDir +cmd + "_" + batchid;
                FileStream fs = File.Create(outfilepath);

                fs.Write(imgdata, 0, imgdata.Length);
                fs.Close();
                fs.Dispose();

                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 下载OS的prj文件
        /// </summary>
        public int DownloadOSPrjFile(int projectid, string oskey, out string outfilepath)
        {
            outfilepath = "";
            if (m_DBAccess == null) return 0;

            DataTable dt = new DataTable();
            m_DBAccess.getDataFromDb("Select OSPRJ_INFO From OS_DATA_INFO Where OSKEY='" + SqlText(oskey) + "'", dt);
            if (dt.Rows.Count == 0) return 0;

            try
            {
                byte[] imgdata = (byte[])dt.Rows[0][0];
                //judge the directory is exist
                if (!Directory.Exists(m_tempdir + projectid))
                    Directory.CreateDirectory(m_tempdir + projectid);

                outfilepath = m_tempdir + projectid + @"\" + oskey + ".emd";
                FileStream fs = File.Create(outfilepath);

                fs.Write(imgdata, 0, imgdata.Length);
                fs.Close();
                fs.Dispose();

                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// On a share, nothing is copied: outfilepath is the server path itself, and the result
        /// only says whether that file exists. On FTP, the file is downloaded into the local imgs
        /// folder.
        /// </summary>
        public int DownloadImgFile(string server, int projectid, int batchid, out string outfilepath)
        {
            AddProject(projectid);
            if (server.StartsWith(@"\\"))
            {
                if (!server.EndsWith(@"\")) server += @"\";
                string serverimgfilepath = server + projectid + @"\imgs\" + batchid + ".imgs";
                outfilepath = serverimgfilepath;
                if (File.Exists(serverimgfilepath)) return 1;
                else return 0;
            }
            else
            {
                outfilepath = m_tempdir + projectid + @"\imgs\" + batchid + ".imgs";
                return downloadFTPFile(server, @"PRJS_DATA\" + projectid + @"\imgs\" + batchid + ".imgs", outfilepath);
            }
        }

        /// <summary>
        /// 下载QC错误图片文件
        /// </summary>
        public int DownloadQCErrImgFile(string server, string name, out string outfilepath)
        {
            // QC files go under m_tempdir\QCERR\, which no project id covers, so Clear leaves them
            // in place.
            if (server.StartsWith(@"\\"))
            {
                if (!server.EndsWith(@"\")) server += @"\";
                outfilepath = server + @"QCERR\" + name + ".imgs";
                if (File.Exists(outfilepath)) return 1;
                else return 0;
            }
            else
            {
                outfilepath = m_tempdir + @"QCERR\" + name + ".imgs";
                return downloadFTPFile(server, @"QCERR\" + name + ".imgs", outfilepath);
            }
        }

        /// <summary>
        /// 下载QC错误数据文件
        /// </summary>
        public int DownloadQCErrDataFile(string server, string name, out string outfilepath)
        {
            // Same split as the image version, with the .data extension.
            if (server.StartsWith(@"\\"))
            {
                if (!server.EndsWith(@"\")) server += @"\";
                outfilepath = server + @"QCERR\" + name + ".data";
                if (File.Exists(outfilepath)) return 1;
                else return 0;
            }
            else
            {
                outfilepath = m_tempdir + @"QCERR\" + name + ".data";
                return downloadFTPFile(server, @"QCERR\" + name + ".data", outfilepath);
            }
        }

        /// <summary>
        /// Unlike the out overload, the share route copies the file into the local work folder.
        /// </summary>
        public int DownloadImgFile(string server, int projectid, int batchid)
        {
            AddProject(projectid);
            string localimgfilepath;

            if (server.StartsWith(@"\\"))
            {
                if (!server.EndsWith(@"\")) server += @"\";
                string serverimgfilepath = server + projectid + @"\imgs\" + batchid + ".imgs";
                localimgfilepath = m_tempdir + projectid + @"\imgs\" + batchid + ".imgs";
                return downloadSharedFile(serverimgfilepath, localimgfilepath);
            }
            else
            {
                localimgfilepath = m_tempdir + projectid + @"\imgs\" + batchid + ".imgs";
                return downloadFTPFile(server, @"PRJS_DATA\" + projectid + @"\imgs\" + batchid + ".imgs", localimgfilepath);
            }
        }

        /// <summary>
        /// 使用断点续传的方式下载图片
        /// </summary>
        public int DLImgFileByFtp(string server, int projectid, int batchid, out string outfilepath)
        {
            AddProject(projectid);
            outfilepath = m_tempdir + projectid + @"\imgs\" + batchid + ".imgs";
            return GetBrokenFile(server, @"PRJS_DATA\" + projectid + @"\imgs\" + batchid + ".imgs", outfilepath);
        }

        /// <summary>
        /// The exam id is recorded like a project id, so Clear deletes m_tempdir\&lt;examid&gt;,
        /// while the exam file itself goes under m_tempdir\exam\.
        /// </summary>
        public int DownloadExamImg(string server, int examid, out string outfilepath)
        {
            AddProject(examid);
            if (server.StartsWith(@"\\"))
            {
                if (!server.EndsWith(@"\")) server += @"\";
                string serverexamfilepath = server + @"exam\" + examid + ".imgs";
                outfilepath = serverexamfilepath;
                if (File.Exists(serverexamfilepath)) return 1;
                else return 0;
            }
            else
            {
                outfilepath = m_tempdir + @"exam\" + examid + ".imgs";
                return downloadFTPFile(server, @"EXAM\" + examid + ".imgs", outfilepath);
            }
        }

        /// <summary>
        /// 异步下载
        /// </summary>
        public int AsyDownloadExamImg(string server, int examid, out string outfilepath)
        {
            AddProject(examid);
            if (server.StartsWith(@"\\"))
            {
                if (!server.EndsWith(@"\")) server += @"\";
                string serverexamfilepath = server + @"exam\" + examid + ".imgs";
                outfilepath = serverexamfilepath;
                if (File.Exists(serverexamfilepath)) return 1;
                else return 0;
            }
            else
            {
                outfilepath = m_tempdir + @"exam\" + examid + ".imgs";
                return asyDownloadFTPFile(server, @"EXAM\" + examid + ".imgs", outfilepath);
            }
        }

        /// <summary>
        /// Project image version of the asynchronous download, with the same early return on the
        /// FTP route.
        /// </summary>
        public int AsyDownloadImgFile(string server, int projectid, int batchid, out string outfilepath)
        {
            AddProject(projectid);
            if (server.StartsWith(@"\\"))
            {
                if (!server.EndsWith(@"\")) server += @"\";
                string serverimgfilepath = server + projectid + @"\imgs\" + batchid + ".imgs";
                outfilepath = serverimgfilepath;
                if (File.Exists(serverimgfilepath)) return 1;
                else return 0;
            }
            else
            {
                outfilepath = m_tempdir + projectid + @"\imgs\" + batchid + ".imgs";
                return asyDownloadFTPFile(server, @"PRJS_DATA\" + projectid + @"\imgs\" + batchid + ".imgs", outfilepath);
            }
        }

        /// <summary>
        /// outfilepath is set before the download runs, so it holds the target path even when the
        /// result is 0.
        /// </summary>
        public int DownloadRawimgFile(string server, int projectid, int wd, string name, out string outfilepath)
        {
            outfilepath = m_tempdir + projectid + @"\Rawimgs\" + wd + @"\" + name;
            return DownloadRawimgFile(server, projectid, wd, name);
        }

        /// <summary>
        /// A project switch checks the tables as the uploads do, since an upload for the same
        /// project then skips that check.
        /// </summary>
        public int DownloadRawimgFile(string server, int projectid, int wd, string name)
        {
            AddProject(projectid);
            if (m_CurPrj != projectid)
            { 
                m_CurPrj = projectid;
                m_ImgDB = new DBAccess(DBUtils.GetImgDBConnStr(m_DBAccess, m_CurPrj.ToString()));
                // Unlike the uploads, the result of CreateTbl is ignored here; the select below
                // decides the outcome.
                if (DBUtils.ImgDBType == 0) CreateTbl(m_ImgDB);
            }

            int pos = name.IndexOf('.');
            int fileid;

            // Parsing happens outside the try block, so a non-numeric name throws to the caller.
            if (pos > 0) fileid = Convert.ToInt16(name.Substring(0, pos));
            else fileid = Convert.ToInt16(name);

            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select IMG From ORGIMG_" + projectid
                + " Where BATCH_ID=" + wd + " And FILE_ID=" + fileid, dt);
            if (dt.Rows.Count == 0) return 0;

            try
            {
                byte[] imgdata = (byte[])dt.Rows[0][0];
                if(!Directory.Exists(m_tempdir+projectid+@"\Rawimgs\"+wd))
                    Directory.CreateDirectory(m_tempdir + projectid + @"\Rawimgs\" + wd);

                // The file keeps its given name, extension included. For example, project 3, wd 2
                // and name "7.tif" give "...\3\Rawimgs\2\7.tif".
                FileStream fs = File.Create(m_tempdir + projectid + @"\Rawimgs\" + wd + @"\" + name);
                fs.Write(imgdata, 0, imgdata.Length);
                fs.Close();
                fs.Dispose();

                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Writes the matching OUTDATA_INFO blob to
        /// m_tempdir\&lt;project&gt;\outdata\&lt;wd&gt;\&lt;name&gt;.
        /// </summary>
        public int DownloadOutdataFile(string server, int projectid, int wd, string name, out string outfilepath)
        {
            AddProject(projectid);
            outfilepath = "";

            if (m_dataDB == null) return 0;

            DataTable dt = new DataTable();
            m_dataDB.getDataFromDb("Select DATA From OUTDATA_INFO Where PROJECT_ID=" + projectid 
                + " And WD_NAME=" + wd + " And FILE_NAME='" + SqlText(name) + "'", dt);
            if (dt.Rows.Count == 0) return 0;

            try
            {
                byte[] imgdata = (byte[])dt.Rows[0][0];
                if (!Directory.Exists(m_tempdir + projectid + @"\outdata\" + wd))
                    Directory.CreateDirectory(m_tempdir + projectid + @"\outdata\" + wd);

                outfilepath = m_tempdir + projectid + @"\outdata\" + wd + @"\" + name;
                FileStream fs = File.Create(outfilepath);

                fs.Write(imgdata, 0, imgdata.Length);
                fs.Close();
                fs.Dispose();

                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the blob as UTF-8 text instead of writing a file, and does not record the
        /// project for Clear.
        /// </summary>
        public int DownloadOutdataFile(int projectid, int wd, string name, out string result)
        {
            result = "";

            if (m_dataDB == null) return 0;

            DataTable dt = new DataTable();
            m_dataDB.getDataFromDb("Select DATA From OUTDATA_INFO Where PROJECT_ID=" + projectid
                + " And WD_NAME=" + wd + " And FILE_NAME='" + SqlText(name) + "'", dt);
            if (dt.Rows.Count == 0) return 0;

            try
            {
                // A NULL value fails the byte[] cast and gives 0.
                result = Encoding.UTF8.GetString((byte[])dt.Rows[0][0]);

                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// outfilepath is filled before the download, whatever the result.
        /// </summary>
        public int DownloadTemplateFile(string server, int projectid, int wd, string name, out string outfilepath)
        {
            outfilepath = m_tempdir + projectid + @"\template\" + wd + @"\" + name;
            return DownloadTemplateFile(server, projectid, wd, name);
        }

        /// <summary>
        /// Template version of DownloadRawimgFile: it reads TEMP_INFO and writes under the template
        /// folder.
        /// </summary>
        public int DownloadTemplateFile(string server, int projectid, int wd, string name)
        {
            AddProject(projectid);
            if (m_CurPrj != projectid)
            {
                m_CurPrj = projectid;
                m_ImgDB = new DBAccess(DBUtils.GetImgDBConnStr(m_DBAccess, m_CurPrj.ToString()));
                // The result of CreateTbl is ignored here, as in the raw image download.
                if (DBUtils.ImgDBType == 0) CreateTbl(m_ImgDB);
            }

            int pos = name.IndexOf('.');
            int fileid;

            if (pos > 0) fileid = Convert.ToInt16(name.Substring(0, pos));
            else fileid = Convert.ToInt16(name);

            DataTable dt = new DataTable();
            m_ImgDB.getDataFromDb("Select TEMP_INFO From TEMPLATE_" + projectid
                + " Where BATCH_ID=" + wd + " And FILE_ID=" + fileid, dt);
            if (dt.Rows.Count == 0) return 0;

            try
            {
                byte[] imgdata = (byte[])dt.Rows[0][0];
                if (!Directory.Exists(m_tempdir + projectid + @"\template\" + wd))
                    Directory.CreateDirectory(m_tempdir + projectid + @"\template\" + wd);

                FileStream fs = File.Create(m_tempdir + projectid + @"\template\" + wd + @"\" + name);
                fs.Write(imgdata, 0, imgdata.Length);
                fs.Close();
                fs.Dispose();

                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 前端中断下载时有效
        /// </summary>
        /// <returns></returns>
        public string GetLogInfo()
        {
            // Returns an empty string when no FTP client exists. The download routes clear the log
            // before each transfer, so it reflects the latest one.
            if (m_FtpClient == null) return "";
            return m_FtpClient.GetLogInfo();
        }

        private int downloadSharedFile(string serverfilepath, string localfilepath)
        {
            // Returns 0 when the server file is missing. An existing local copy is overwritten.
            if (!File.Exists(serverfilepath)) return 0;

            string localdir = new FileInfo(localfilepath).DirectoryName;
            if (!Directory.Exists(localdir))
                Directory.CreateDirectory(localdir);

            try
            {
                File.Copy(serverfilepath, localfilepath, true);
            }
            catch
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// 使用断点续传的方法
        /// </summary>
        private int GetBrokenFile(string server, string serverfilepath, string localfilepath)
        {
            // Every step, including the init checks, runs inside the try block, so any exception
            // gives 0.
            try
            {
                if (!m_initFinish) return 0;
                if (!initFTPClient(server)) return 0;

                string localdir = new FileInfo(localfilepath).DirectoryName;
                if (!Directory.Exists(localdir)) Directory.CreateDirectory(localdir);

                // Clearing the log first lets GetLogInfo show only this transfer.
                m_FtpClient.ClearLog();

                string remoteFilePath = m_ftpServRoot + serverfilepath;
                // Only this route turns backslashes into slashes. For example,
                // "root\PRJS_DATA\3\imgs\17.imgs" becomes "root/PRJS_DATA/3/imgs/17.imgs".
                remoteFilePath = remoteFilePath.Replace(@"\", "/");

                if (m_FtpClient.GetBrokenFile(remoteFilePath, localfilepath))
                    return 1;
                else
                    return 0;
            }
            catch
            {
                return 0;
            }
        }

        public void SetEnd()
        {
            // Has no effect when no client exists yet.
            if(m_FtpClient!=null) m_FtpClient.EndFlg = true;
        }

        private int downloadFTPFile(string server, string serverfilepath, string localfilepath)
        {
            try
            {
                if (!m_initFinish) return 0;
                if (!initFTPClient(server)) return 0;

                string localdir = new FileInfo(localfilepath).DirectoryName;
                if (!Directory.Exists(localdir))
                    Directory.CreateDirectory(localdir);

                m_FtpClient.ClearLog();
                // The loop runs once, so FTP downloads make a single attempt, unlike the two
                // attempts for uploads.
                for (int i = 0; i < 1; i ++)
                {
                    if (FTPTransData.DownloadData(m_FtpClient, m_ftpServRoot + serverfilepath, localfilepath))
                        return 1;
                }
                 return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Starts FTPTransData.AsyDownloadData on a new thread and polls for the local file. The
        /// wait is 20 checks 300 ms apart, about 6 seconds. It returns 1 once the file exists, even
        /// if it is still growing, and 0 after the wait while the thread may keep running.
        /// </summary>
        private int asyDownloadFTPFile(string server, string serverfilepath, string localfilepath)
        {
            if (!m_initFinish) return 0;
            if (!initFTPClient(server)) return 0;

            string localdir = new FileInfo(localfilepath).DirectoryName;
            if (!Directory.Exists(localdir))
                Directory.CreateDirectory(localdir);
            // Any old copy is deleted first, so the file's appearance can only come from this
            // download.
            if (File.Exists(localfilepath))
                File.Delete(localfilepath);

            try
            {
                m_FtpClient.ClearLog();
                System.Threading.Thread ftpThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(FTPTransData.AsyDownloadData));
                // The thread receives a list holding the client, the remote path and the local
                // path, in that order.
                List<Object> parms = new List<object>();
                parms.Add(m_FtpClient);
                parms.Add(m_ftpServRoot + serverfilepath);
                parms.Add(localfilepath);
                //传递几个参数
                ftpThread.Start((Object)parms);

                for (int i = 0; i < 20; i++)
                {
                    System.Threading.Thread.Sleep(300);
                    if (File.Exists(localfilepath))
                        return 1;
                }
            }
            catch { }

            return 0;
        }

        #endregion

        #region Privates

        /// <summary>
        /// Doubles single quotes, so "a'b" becomes "a''b", and returns null unchanged. Both SQL
        /// text and DataTable.Select filters use this escaping.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Linear search that keeps the list free of duplicates, so Clear deletes each folder once.
        /// </summary>
        private void AddProject(int pid)
        {
            foreach (int p in m_DLProjects)
            {
                if (p == pid) return;
            }

            m_DLProjects.Add(pid);
        }

        /// <summary>
        /// Reuses the current client when the same server name last connected successfully.
        /// Otherwise it loads settings, from FILE_SVR_INFO when InitByDB was used or from the
        /// InitByFtp values otherwise, and reconnects. A non-numeric port throws FormatException
        /// from Convert.ToInt32.
        /// </summary>
        private bool initFTPClient(string server)
        {
            if (!string.IsNullOrEmpty(m_ServerStr) && m_ServerStr.Equals(server)) return true;
            if (m_DBAccess != null)
            {
                // Matches by FILE_SVR_NAME and uses only the first matching row.
                DataRow[] drs = m_dtSvrInfo.Select("FILE_SVR_NAME = '" + SqlText(server) + "'");
                if (drs == null || drs.Length == 0)
                {
                    // An unknown name resets the cache, so the next call looks the server up
                    // again.
                    m_ServerStr = string.Empty;
                    return false;
                }
                m_ftpServer = drs[0]["FILE_SVR_ADDR"].ToString();
                m_port = drs[0]["FILE_SVR_PORT"].ToString();
                m_userName = drs[0]["FILE_SVR_USER"].ToString();
                m_password = drs[0]["FILE_SVR_PWD"].ToString();
                m_ftpServRoot = drs[0]["FILE_SVR_ROOT"].ToString();
                if (!string.IsNullOrEmpty(m_ftpServRoot) && !m_ftpServRoot.EndsWith(@"\")) m_ftpServRoot += @"\";
            }
            if (m_ftpServer == "") return false;

            // The previous client is disconnected before the new one replaces it.
            if (m_FtpClient != null) m_FtpClient.DisConnect();

            m_FtpClient = new FTPClient(m_ftpServer, "", m_userName, m_password, Convert.ToInt32(m_port));
            // The name is recorded only when the connect worked, so a failed one is tried again
            // on the next call.
            m_ServerStr = m_FtpClient.IsConnect ? server : string.Empty;
            return m_FtpClient.IsConnect;
        }

        public void DisConnect()
        {
            // Acts only on a connected client. A client whose connect failed stays in place until
            // initFTPClient replaces it.
            if (m_FtpClient != null && m_FtpClient.IsConnect )
            {
                m_ServerStr = "";
                m_FtpClient.DisConnect();
                m_FtpClient = null;
            }
        }

        /// <summary>
        /// Disconnects, then deletes m_tempdir\&lt;id&gt; for each recorded id, ignoring errors. It
        /// returns true whatever happens, and the id list is kept, so a later Clear tries the same
        /// folders again.
        /// </summary>
        public bool Clear()
        {
            DisConnect();

            string dir;

            foreach (int p in m_DLProjects)
            {
                dir = m_tempdir + p.ToString();
                try
                {
                    if (Directory.Exists(dir)) Directory.Delete(dir, true);
                }
                catch { }
            }

            return true;
        }

        public void Dispose()
        {
            // Only closes the FTP connection and leaves downloaded files in place.
            DisConnect();
        }
        #endregion
    }

}
