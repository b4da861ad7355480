/*
 * Wraps a set of FTP operations behind one object that remembers the server, port and login.
 * Connect only stores those four values. Every later call hands them, together with its own path
 * arguments, to a static FTPTransData method and returns that method's result, so no connection is
 * held between calls. Connect must therefore run first, since until then all four fields are null.
 */
using System.Collections.Generic;
using MELVOLIN.ZenvoTec.Utils.CommonClass;

namespace MELVOLIN.ZenvoTec.Utils
{
    public class FTPUtil
    {
        /// <summary>
        /// Server, port, user name and password kept from the last Connect call and reused
        /// unchanged by every transfer, directory and delete method.
        /// </summary>
        private string m_Server;
        private string m_Port;
        private string m_UserName;
        private string m_Password;

        public bool Connect(string ftpServer, string port, string userName, string password)
        {
            m_Server = ftpServer;
            m_Port = port;
            m_UserName = userName;
            m_Password = password;
            // Nothing is contacted here, so true says nothing about whether the server or the
            // credentials are valid.
            return true;
        }

        public bool Close()
        {
            // No connection or other resource is held, so there is nothing to release.
            return true;
        }

        public bool UploadFile(string ServerFileName, string LocalFilePath)
        {
            return FTPTransData.UploadData(m_Server, m_Port, m_UserName, m_Password, ServerFileName, LocalFilePath);
        }

        public bool UploadFiles(List<string> ServerFiles, List<string> LocalFiles)
        {
            return FTPTransData.UploadFiles(m_Server, m_Port, m_UserName, m_Password, ServerFiles, LocalFiles);
        }

        public bool UploadFolder(string ServerFolderName, string LocalFolderPath)
        {
            return FTPTransData.UploadDataFolder(m_Server, m_Port, m_UserName, m_Password, ServerFolderName, LocalFolderPath);
        }

        public bool DownloadFile(string ServerFileName, string LocalFilePath)
        {
            return FTPTransData.DownloadData(m_Server, m_Port, m_UserName, m_Password, ServerFileName, LocalFilePath);
        }

        public bool DownloadFolder(string ServerFolderName, string LocalFolderPath)
        {
            return FTPTransData.DownloadDataFolder(m_Server, m_Port, m_UserName, m_Password, ServerFolderName, LocalFolderPath);
        }

        public bool MakeDir(string ServerFolderName)
        {
            return FTPTransData.CreateDir(m_Server, m_Port, m_UserName, m_Password, ServerFolderName);
        }
        public bool DeleteDir(string ServerFolderName)
        {
            return FTPTransData.DeleteDir(m_Server, m_Port, m_UserName, m_Password, ServerFolderName);
        }
        public bool DeleteFile(string ServerFileName)
        {
            return FTPTransData.DeleteFile(m_Server, m_Port, m_UserName, m_Password, ServerFileName);
        }

        public string[] Dir(string ServerFolderName)
        {
            return FTPTransData.Dir(m_Server, m_Port, m_UserName, m_Password, ServerFolderName);
        }
    }
}
