using System;

using System.Net;
using System.IO;
namespace Melvolin.ZenvoTec.Login
{
    public class FTPClient
    {
        private Uri conURI;
        private NetworkCredential userInfo;

        public Uri DefURI
        {
            get { return conURI; }
            set { conURI = value; }
        }

        public FTPClient(string serv, string port)
        {
            conURI = new Uri(getServerConStr(serv, port));
        }
        public FTPClient(string serv, string port, string user, string password)
        {
            conURI = new Uri(getServerConStr(serv, port));
            userInfo = new NetworkCredential(user, password);
        }

        public FTPClient(string serv, string port, string user, string password, string root)
        {
            conURI = new Uri(getServerConStr(serv, port));
            conURI = new Uri(conURI, root);
            userInfo = new NetworkCredential(user, password);
        }

        public void ServerInfo(string serv, string port)
        {
            conURI = new Uri(getServerConStr(serv, port));
        }
        public void UserInfo(string user, string password)
        {            
            userInfo = new NetworkCredential(user,password);
        }

        //连接字符串：不包括帐号和密码
        private string getServerConStr(string ftpServer, string port)
        {
            string conStr = "";
            if (ftpServer.StartsWith("ftp://"))
                conStr = ftpServer;
            else
                conStr = "ftp://" + ftpServer;
            conStr = conStr + ":" + port;
            return conStr;
        }


        public bool DownloadFile(string servFilePath, string localPath)
        {
            // Any exception in this block, from local file access or from the FTP exchange,
            // becomes a false return, so callers see only success or failure.
            try
            {
                // The local file is removed and recreated before the request is sent, so a failed
                // download leaves an empty or partial file at localPath.
                if (File.Exists(localPath))
                    File.Delete(localPath);
                if (!Directory.Exists(Path.GetDirectoryName(localPath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(localPath));
                using (FileStream outputStream = File.Create(localPath))
                {
                    Uri u = new Uri(conURI.ToString() + "/" + servFilePath);
                    // Only ftp URIs are requested; any other scheme after joining returns false,
                    // leaving the empty file created above.
                    if (u.Scheme != Uri.UriSchemeFtp)
                        return false;
                    FtpWebRequest reqFTP;
                    reqFTP = (FtpWebRequest)WebRequest.Create(u);

                    // userInfo is still null if the two-argument constructor was used and UserInfo
                    // was never called.
                    reqFTP.Credentials = userInfo;

                    reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;

                    FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                    if (response == null)
                        return false;
                    Stream ftpStream = response.GetResponseStream();
                    int Length = -1;
                    // ReadByte returns -1 at end of stream and 0 to 255 otherwise, so
                    // Convert.ToByte never overflows here.
                    while ((Length = ftpStream.ReadByte()) != -1)
                    {
                        outputStream.WriteByte(Convert.ToByte(Length));
                    }
                    response.Close();
                    outputStream.Close();
                }

                return true;
            }
            catch { return false; }

        }
    }
}
