/*
 * Copies files and folders between local disk and an FTP server, and also lists, creates and
 * deletes server folders and files. It works through the FTPClient type. Most public methods take
 * server, port, user and password. They strip the server string with getIP, open a client, hand it
 * to the overload that takes an FTPClient, then disconnect. Server paths may use either slash and
 * are turned into '/' paths. Uploads enter the target folder first, creating each missing level
 * through CreateDir, and then put the file by its bare name. Every method reports its outcome as a
 * bool, and most return false on an exception instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MELVOLIN.ZenvoTec.Utils.CommonClass
{
    //====================================================================
    // 类名  FTPTransData
    //--------------------------------------------------------------------
    // 说明  FTP数据操作支持类
    //====================================================================
    public class FTPTransData
    {
        #region 文件/文件夹操作等

        //连接FTP服务器
        public static bool connectToServer(string ftpServer, string port, string name, string password)
        {
            return true;
        }

        //多文件上传
        public static bool UploadFiles(string ftpServer, string port, string name, string password,
            List<string> ServerFiles, List<string> destFileNames)
        {
            // Server names and local files pair up by index, so lists of unequal length return
            // false before any connection is made.
            if (ServerFiles.Count != destFileNames.Count)return false;
            try
            {
                bool flag = true;
                ftpServer = getIP(ftpServer);
                FTPClient ftpClient = new FTPClient(ftpServer, "", name, password, Convert.ToInt32(port));
                // Counts failed puts across the whole batch. It is not reset for each file, so the
                // loop repeats a failed put at most three times in total.
                int tryNum = 0;
                for (int i = 0; i < ServerFiles.Count; i++)
                {
                    string ServerFile = ServerFiles[i];
                    string destFileName = destFileNames[i];
                    string serverFolder = "";
                    // Splits "a\\b\\c.txt" into folder "a/b" and name "c.txt". A path whose only
                    // slash is at index 0 keeps its full text as the name, and the folder stays
                    // empty.
                    ServerFile = ServerFile.Replace("\\", "/");
                    int index = ServerFile.LastIndexOf('/');
                    if (index > 0)
                    {
                        serverFolder = ServerFile.Substring(0, index);
                        ServerFile = ServerFile.Substring(index + 1,
                            ServerFile.Length - index - 1);
                    }
                    // The folder is entered by its absolute path. If that fails, CreateDir builds
                    // each missing level and leaves the client inside the last one, so the bare
                    // name below lands in the right folder.
                    if (!ftpClient.ChDir("/" + serverFolder))
                    {
                        if (!CreateDir(ftpClient, serverFolder))
                        {
                            flag = false;
                            break;
                        }
                    }
                    // i-- cancels the loop's i++, so the same pair is tried again on the next
                    // pass.
                    if (!ftpClient.Put(ServerFile, destFileName))
                    {
                        if (tryNum < 3)
                        {
                            tryNum++;
                            i--;
                        }
                        else
                        {
                            flag = false;
                            break;
                        }
                    }
                }
                ftpClient.DisConnect();
                return flag;
            }
            catch
            {
                return false;
            }
        }

        //单文件上传
        public static bool UploadData(string ftpServer, string port, string name, string password,
            string ServerFile, string destFileName)
        {
            ftpServer = getIP(ftpServer);
            FTPClient ftpClient = new FTPClient(ftpServer, "", name, password, Convert.ToInt32(port));
            // The connection is checked before any path work, so an unreachable server returns
            // false without calling Put.
            if (!ftpClient.IsConnect)
            {
                return false;
            }
            bool flag = UploadData(ftpClient, ServerFile, destFileName);
            ftpClient.DisConnect();
            return flag;
        }

        //单文件上传
        public static bool UploadData(FTPClient ftpClient,string ServerFile, string destFileName)
        {
            string serverFolder = "";
            ServerFile = ServerFile.Replace("\\", "/");
            int index = ServerFile.LastIndexOf('/');
            // The path split matches the one in UploadFiles. For example, "x/y/f.dat" becomes
            // folder "x/y" and name "f.dat", and a name with no slash goes into the root "/".
            if (index > 0)
            {
                serverFolder = ServerFile.Substring(0, index);
                ServerFile = ServerFile.Substring(index + 1,
                    ServerFile.Length - index - 1);
            }
            try
            {
                // Put below uses the bare name relative to the current folder, so it only works
                // because ChDir or CreateDir has left the client in serverFolder.
                if (!ftpClient.ChDir("/" + serverFolder))
                {
                    if (!CreateDir(ftpClient, serverFolder))
                    {
                        return false;
                    }
                }
                if (!ftpClient.Put(ServerFile, destFileName))
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        //单文件上传
        public static bool UploadData(FTPClient ftpClient,string ServerFile, byte[] data)
        {
            string serverFolder = "";
            ServerFile = ServerFile.Replace("\\", "/");
            int index = ServerFile.LastIndexOf('/');
            if (index > 0)
            {
                serverFolder = ServerFile.Substring(0, index);
                ServerFile = ServerFile.Substring(index + 1,
                    ServerFile.Length - index - 1);
            }
            try
            {
                if (!ftpClient.ChDir("/" + serverFolder))
                {
                    if (!CreateDir(ftpClient, serverFolder))
                    {
                        return false;
                    }
                }
                if (!ftpClient.Put(ServerFile, data))
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        //上传文件夹
        public static bool UploadDataFolder(string ftpServer, string port, string name, string password,
            string serverFolder, string destFolderName)
        {
            try
            {
                ftpServer = getIP(ftpServer);
                // Taken from the root: CreateDir enters the folder, and the puts name it again.
                serverFolder = "/" + serverFolder.Replace("\\", "/").TrimStart('/');
                FTPClient ftpClient = new FTPClient(ftpServer, serverFolder, name, password, Convert.ToInt32(port));
                bool flag = UploadDataFolder(ftpClient, serverFolder, destFolderName);
                ftpClient.DisConnect();
                return flag;
            }
            catch
            {
                return false;
            }
        }

        //上传文件夹
        private static bool UploadDataFolder(FTPClient ftpClient, string serverFolder, string destFolderName)
        {
            // Recurses over local folders, building the server path with '/' and the local path
            // with '\\' at each level. The first failure stops the whole walk with false.
            DirectoryInfo di = new DirectoryInfo(destFolderName);
            DirectoryInfo[] directory = di.GetDirectories();
            FileInfo[] file = di.GetFiles();
            // Subfolders are uploaded first, depth-first. The current folder is then created if
            // missing, and each file is put by its full server path.
            foreach (DirectoryInfo d in directory)
            {   
                if (!UploadDataFolder(ftpClient, serverFolder + "/" + d.Name, destFolderName + "\\" + d.Name))
                {
                    return false;
                }
            }
            if (!CreateDir(ftpClient, serverFolder))
            {
                return false;
            }
            foreach (FileInfo f in file)
            {
                if (!ftpClient.Put(serverFolder + "/" + f.Name, f.FullName)) return false;
            }
            return true;
        }

        /// <summary>
        /// Downloads one server file to destFileFullName through a fresh connection. Connection or
        /// conversion errors come back as false.
        /// </summary>
        public static bool DownloadData(string ftpServer, string port, string name, string password,
            string ServerFile, string destFileFullName)
        {
            try
            {
                ftpServer = getIP(ftpServer);
                FTPClient ftpClient = new FTPClient(ftpServer, "", name, password, Convert.ToInt32(port));
                bool flag = DownloadData(ftpClient, ServerFile, destFileFullName);
                ftpClient.DisConnect();
                return flag;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 异步下载文件
        /// </summary>
        /// <param name="obj"></param>
        public static void AsyDownloadData(object obj) 
        {
            // The single object argument must be a List<object> that holds, in order, an
            // FTPClient, the server file path and the local target path. The method returns
            // nothing, and a wrong shape throws here, because nothing in this method catches the
            // exception.
            List<object> para = (List<object>)obj;
            FTPClient ftpClient = (FTPClient)para[0];
            string ServerFile = (string)para[1];
            string destFileFullName = (string)para[2];
            ServerFile = ServerFile.Replace("\\", "/");
            for (int i = 0; i < 1; i++)
            {
                       if (ftpClient.AsyncGetFile(ServerFile, destFileFullName))
                return;
            }
        }

        //下载文件
        public static bool DownloadData(FTPClient ftpClient,string ServerFile, string destFileFullName)
        {
            ServerFile = ServerFile.Replace("\\", "/");
            // The result is just GetSingleFile's success flag. The server path only has its
            // backslashes changed to '/'.
            return ftpClient.GetSingleFile(ServerFile, destFileFullName);
        }

        //下载文件夹
        public static bool DownloadDataFolder(string ftpServer, string port, string name, string password,
            string ServerFolder, string destFolderName)
        {
            try
            {
                ftpServer = getIP(ftpServer);
                ServerFolder = ServerFolder.Replace("\\", "/");
                FTPClient ftpClient = new FTPClient(ftpServer, "", name, password, Convert.ToInt32(port));
                bool flag = DownloadDataFolder(ftpClient, ServerFolder, destFolderName);
                ftpClient.DisConnect();
                return flag;
            }
            catch
            {
                return false;
            }
        }

        //下载文件夹
        public static bool DownloadDataFolder(FTPClient ftpClient, string ServerFolder, string destFolderName)
        {
            // The local target folder is created if missing, so each file below has somewhere to
            // land.
            if (!System.IO.Directory.Exists(destFolderName))
            {
                Directory.CreateDirectory(destFolderName);
            }
            // Each non-blank listing entry is fetched as a file under ServerFolder. Names are
            // trimmed for the local path but used as listed for the server path.
            string[] str = ftpClient.Dir(ServerFolder);
            foreach (string file in str)
            {
                if (!file.Trim().Equals(""))
                {
                    string localFile = destFolderName + "\\" + file.Trim();
                    // An entry whose name resolves outside destFolderName, such as "..\\x", stops
                    // the download with false before anything is written.
                    if (!IsInsideFolder(destFolderName, localFile))
                    {
                        return false;
                    }
                    if (!ftpClient.GetSingleFile(ServerFolder + "/" + file, localFile))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        //判断本地路径是否位于指定文件夹内
        private static bool IsInsideFolder(string baseFolder, string fullPath)
        {
            try
            {
                // A separator is appended so that "C:\\data" does not count as containing
                // "C:\\data2\\f". Any path that cannot be resolved gives false.
                string root = Path.GetFullPath(baseFolder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                string target = Path.GetFullPath(fullPath);
                return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        //创建文件夹
        public static bool CreateDir(string ftpServer, string port, string name, string password,
            string ServerFolder)
        {
            try
            {
                ftpServer = getIP(ftpServer);
                ServerFolder = ServerFolder.Replace("\\", "/");
                FTPClient ftpClient = new FTPClient(ftpServer, ServerFolder, name, password, Convert.ToInt32(port));
                bool flag = CreateDir(ftpClient, ServerFolder);
                ftpClient.DisConnect();
                return flag;
            }
            catch
            {
                return false;
            }
        }

        //创建文件夹
        public static bool CreateDir(FTPClient ftpClient, string ServerFolder)
        {
            // Each path segment is tried with an absolute ChDir. A missing segment is created
            // by its absolute path from the root, and then entered.
            char[] chrSplit = new char[] { '/' };
            // "a/b" yields the segments "a" and "b", tried as "/a" and then "/a/b". An empty or
            // all-slash path has no segments and returns true with nothing changed.
            string[] strFolders = ServerFolder.Split(chrSplit,
                StringSplitOptions.RemoveEmptyEntries);
            string newFolder = "";
            for (int i = 0; i < strFolders.Length; i++)
            {
                newFolder = newFolder + "/" + strFolders[i];
                if(!ftpClient.ChDir(newFolder))
                {
                    if (!ftpClient.MkDir(newFolder))
                    {
                        return false;
                    }
                    // Entering the new folder leaves the client in the deepest level, which the
                    // upload methods rely on when they put a bare name.
                    ftpClient.ChDir(newFolder);
                }
            }
            return true;
        }

        //删除文件夹
        public static bool DeleteDir(string ftpServer, string port, string name, string password,
            string ServerFolder)
        {
            try
            {
                // The folder's contents go first, so it is empty when RmDir runs against it from
                // its parent.
                if (!DeleteDirFolder(ftpServer, port, name, password, ServerFolder))
                {
                    return false;
                }
                ftpServer = getIP(ftpServer);
                ServerFolder = ServerFolder.Replace("\\", "/");
                // "/a/b/c/" is trimmed to "a/b/c", which gives parent "a/b" and name "c". A single
                // name such as "c" keeps the parent empty, so the client opens at the root.
                ServerFolder = ServerFolder.Trim(new char[] { '/' });
                int index = ServerFolder.LastIndexOf('/');
                string file = "";
                string serverFolder = "";
                if (index > 0)
                {
                    serverFolder = ServerFolder.Substring(0, index);
                    file = ServerFolder.Substring(index + 1);
                }
                else
                {
                    file = ServerFolder;
                }
                FTPClient ftpClient = new FTPClient(ftpServer, serverFolder, name, password, Convert.ToInt32(port));
                // The folder is found by listing its parent. If no entry matches, nothing is
                // removed and the method still returns true.
                string[] ftpFiles = ftpClient.Dir("");
                foreach (string ftpFile in ftpFiles)
                {
                    if (ftpFile.Trim().Equals(file.Trim()))
                    {
                        if (!ftpClient.RmDir(ftpFile))
                        {
                            ftpClient.DisConnect();
                            return false;
                        }
                        break;
                    }
                }
                ftpClient.DisConnect();
                return true;
            }
            catch
            {
                return false;
            }
        }

        //删除文件夹下的文件和子文件夹
        private static bool DeleteDirFolder(string ftpServer, string port, string name, string password,
            string ServerFolder)
        {
            try
            {
                ftpServer = getIP(ftpServer);
                ServerFolder = ServerFolder.Replace("\\", "/");
                FTPClient ftpClient = new FTPClient(ftpServer, ServerFolder, name, password, Convert.ToInt32(port));
                // Each non-blank entry is handled in turn. Any failed delete or removal
                // disconnects and returns false, and entries already handled stay deleted.
                string[] ftpFiles = ftpClient.Dir("");
                foreach (string ftpFile in ftpFiles)
                {
                    if (!ftpFile.Trim().Equals(""))
                    {
                        FTPClient ftpClient1 = new FTPClient(ftpServer, ServerFolder + "/" + ftpFile, name,
                            password, Convert.ToInt32(port));
                        // A client that could change into the entry means it is a folder, which is
                        // emptied recursively and then removed; otherwise the entry is deleted as
                        // a file.
                        if (ftpClient1.CurPath != "")
                        {
                            ftpClient1.DisConnect();
                            if (!DeleteDirFolder(ftpServer, port, name, password, ServerFolder + "/" + ftpFile))
                            {
                                ftpClient.DisConnect();
                                return false;
                            }
                            if (!ftpClient.RmDir(ftpFile))
                            {
                                ftpClient.DisConnect();
                                return false;
                            }
                        }
                        else
                        {
                            ftpClient1.DisConnect();
                            if (!ftpClient.Delete(ftpFile))
                            {
                                ftpClient.DisConnect();
                                return false;
                            }
                        }
                    }
                }
                ftpClient.DisConnect();
                return true;
            }
            catch
            {
                return false;
            }
        }

        //删除文件
        public static bool DeleteFile(string ftpServer, string port, string name, string password,
            string ServerFileName)
        {
            try
            {
                ftpServer = getIP(ftpServer);
                string serverFolder = "";
                ServerFileName = ServerFileName.Replace("\\", "/");
                int index = ServerFileName.LastIndexOf('/');
                if (index > 0)
                {
                    serverFolder = ServerFileName.Substring(0, index);
                    ServerFileName = ServerFileName.Substring(index + 1,
                        ServerFileName.Length - index - 1);
                }
                // The client opens in the file's folder, so Delete gets only the bare name. For
                // example, "a\\b.txt" connects to "a" and deletes "b.txt".
                FTPClient ftpClient = new FTPClient(ftpServer, serverFolder, name, password, Convert.ToInt32(port));
                if (!ftpClient.Delete(ServerFileName))
                {
                    ftpClient.DisConnect();
                    return false;
                }
                ftpClient.DisConnect();
                return true;
            }
            catch
            {
                return false;
            }
        }

        //取得当前文件夹下的文件夹和文件列表
        public static string[] Dir(string ftpServer, string port, string name, string password,
            string ServerPath)
        {
            // The server string is used as given and is not passed through getIP.
            ServerPath = ServerPath.Replace("\\", "/");
            FTPClient ftpClient = new FTPClient(ftpServer, "", name, password, Convert.ToInt32(port));
            string[] ftpFiles = ftpClient.Dir(ServerPath);
            ftpClient.DisConnect();
            return ftpFiles;
        }

        /// <summary>
        /// 当服务器地址错误时获取ip
        /// </summary>
        /// <param name="ftpServer"></param>
        /// <returns></returns>
        private static string getIP(string ftpServer)
        {
            ftpServer = ftpServer.Replace("\\", "/");
            int index = ftpServer.LastIndexOf('/');
            if (index > 0)
            {
                return ftpServer.Substring(index + 1, ftpServer.Length - index - 1);
            }
            else 
                return ftpServer;
        }
        #endregion
    }
}
