/*
 * Implements a blocking FTP client over raw TCP sockets: one control socket carries text commands
 * and replies, and each listing or file transfer opens a fresh passive-mode data socket. Every
 * command goes through SendCommand, which writes the line, reads one reply through ReadReply and
 * leaves its numeric code in iReplyCode, the full line in strReply and the text after the code in
 * m_Rst. Public methods then decide success by comparing iReplyCode. These fields are shared and
 * overwritten on each exchange, so calls must not interleave on one instance. Most operations
 * reconnect on demand when IsConnect is false, and every exchange is appended with a timestamp to
 * a log that GetLogInfo returns and ClearLog resets.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace MELVOLIN.ZenvoTec.Utils.CommonClass
{
    public class FTPClient
    {
        public enum TransferType
        {
            Binary,
            ASCII
        }
        private string strRemoteHost;

        private string strRemotePath;

        private string strRemoteUser;

        private string strRemotePass;

        /// <summary>
        /// Holds the port number for the control connection despite its str prefix; Connect pairs
        /// it with the first resolved address.
        /// </summary>
        private int strRemotePort;

        /// <summary>
        /// Holds the text of the last reply after the three-digit code and its separator, with the
        /// trailing carriage return removed; Put reads it as the server's checksum after XCRC.
        /// </summary>
        private string m_Rst = "";

        /// <summary>
        /// Timestamped record of commands and replies; passwords appear as PASS **** because
        /// SendCommand masks them before logging.
        /// </summary>
        private StringBuilder sbLog = new StringBuilder();
        /// <summary>
        /// Scratch text shared by ReadLine and Dir for received data; each of them clears it before
        /// use.
        /// </summary>
        private string strMsg;

        /// <summary>
        /// Full last reply line as ReadLine returned it, trailing carriage return included;
        /// CreateDataSocket parses the PASV address from it and GetFileSize parses the size.
        /// </summary>
        private string strReply;

        /// <summary>
        /// Code of the last reply, or -1 when reading or parsing it failed; callers compare it
        /// right after SendCommand or ReadReply.
        /// </summary>
        private int iReplyCode;

        /// <summary>
        /// Lets another thread stop GetBrokenFile after the block being written; GetBrokenFile
        /// resets it to false when it starts, so setting it before the call has no effect.
        /// </summary>
        public bool EndFlg
        {
            get
            {
                return m_EndFlg;
            }
            set
            {
                m_EndFlg = value;
            }
        }
        private bool m_EndFlg = false;

        private Socket socketControl;

        /// <summary>
        /// Last type the server accepted with 200; before any TYPE command it is Binary, the enum's
        /// first value.
        /// </summary>
        private TransferType trType;

        /// <summary>
        /// Size of every receive and send buffer; ReadLine also takes a receive shorter than this
        /// as the end of a reply.
        /// </summary>
        private static int BLOCK_SIZE = 4096;

        /// <summary>
        /// Holds Encoding.Default, the runtime's default encoding, despite the field name;
        /// commands, replies and listings are all converted with it.
        /// </summary>
        Encoding ASCII = Encoding.Default;

        /// <summary>
        /// 构造方法FTPClient
        /// </summary>
        /// <param name="remoteHost">服务器IP</param>
        /// <param name="remotePath">目录</param>
        /// <param name="remoteUser">用户名</param>
        /// <param name="remotePass">口令</param>
        public FTPClient(string remoteHost, string remotePath, string remoteUser, string remotePass, int remotePort)
        {
            strRemoteHost = remoteHost;
            // The path starts empty and changes only after a successful ChDir.
            strRemotePath = "";
            strRemoteUser = remoteUser;
            strRemotePass = remotePass;
            strRemotePort = remotePort;
            // The constructor connects at once, and a failed connect or login is not reported;
            // callers can check IsConnect. After login it changes into remotePath.
            if (Connect()) ChDir(remotePath);
        }

        /// <summary>
        /// Starts a new log; entries written before are dropped.
        /// </summary>
        public void ClearLog()
        {
            sbLog = new StringBuilder();
        }

        public string GetLogInfo()
        {
            return sbLog.ToString();
        }

        public string CurPath
        {
            get
            {
                return strRemotePath;
            }
        }

        /// <summary>
        /// Reports Socket.Connected, which reflects the state at the last send or receive, so a
        /// link the server closed is noticed only after an operation fails; a socket nulled by
        /// CloseSocketConnect reads as not connected.
        /// </summary>
        public bool IsConnect
        {
            get
            {
                if (socketControl == null) return false;

                try
                {
                    return socketControl.Connected;
                }
                catch { return false; }
            }
        }

        /// <summary>
        /// 远程服务器
        /// </summary>
        public bool Connect()
        {
            socketControl = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // Only the first resolved address is tried, on an IPv4 socket. An exception from name
            // resolution is not caught here and reaches the caller, including the constructor.
            IPAddress[] IPs = Dns.GetHostAddresses(strRemoteHost);
            //通过域名解析出我们所要用的IP地址IPs[0]
            IPEndPoint ep = new IPEndPoint(IPs[0], strRemotePort);

            try
            {
                socketControl.Connect(ep);
            }
            catch
            {
                return false;
            }

            // 220 is the server's greeting; any other code sends QUIT and closes the socket.
            ReadReply();
            if (iReplyCode != 220)
            {
                DisConnect();
                return false;
            }

            //分析应答代码
            SendCommand("USER " + strRemoteUser);
            // 331 asks for a password, while 230 means USER alone logged in, so PASS is skipped in
            // that case.
            if (iReplyCode != 331 && iReplyCode != 230)
            {
                CloseSocketConnect();//关闭连接
                return false;
            }
            if (iReplyCode != 230)
            {
                SendCommand("PASS " + strRemotePass);
                // After PASS, both 230 and 202 count as logged in; any other code, for example
                // 530, closes the socket without QUIT and returns false.
                if (iReplyCode != 230 && iReplyCode != 202)
                {
                    CloseSocketConnect();//关闭连接
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 读取Socket返回信息
        /// </summary>
        private void ReadReply()
        {
            // Any failure while receiving or parsing ends with iReplyCode at -1, so callers see an
            // unexpected code rather than an exception. This includes a reply shorter than four
            // characters, because the Substring below throws after the code was already parsed.
            strMsg = "";
            try
            {
                strReply = ReadLine();

                AddLog(strReply);

                iReplyCode = Int32.Parse(strReply.Substring(0, 3));
                // Skips the code and its space; for '213 1024\r', m_Rst becomes '1024'.
                m_Rst = strReply.Substring(4).TrimEnd('\r');
            }
            catch {
                iReplyCode = -1;
            }
        }

        private void AddLog(string log)
        {
            sbLog.AppendLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + log);
        }

        /// <summary>
        ///退出远程服务器 
        /// </summary>
        public void DisConnect()
        {
            // QUIT is sent only while a socket exists. If sending fails, the exception is
            // swallowed and the finally block still closes and nulls the socket.
            try
            {
                if (socketControl != null)
                {
                    SendCommand("QUIT");
                }
            }
            catch { }
            finally
            {
                CloseSocketConnect();
            }
        }

        /// <summary>
        /// 向Socket发送命令
        /// </summary>
        /// <param name="strCommand">命令</param>
        private void SendCommand(String strCommand)
        {
            // Only the log entry is masked; the command sent below carries the real password.
            AddLog(strCommand.StartsWith("PASS ") ? "PASS ****" : strCommand);

            // Commands end in CRLF as FTP requires, and their bytes come from the default
            // encoding, so names outside ASCII reach the server in that code page.
            Byte[] cmdBytes = ASCII.GetBytes((strCommand + "\r\n").ToCharArray());
            socketControl.Send(cmdBytes, cmdBytes.Length, 0);
            // Each command waits for exactly one reply, so after a preliminary reply such as 150
            // the final one stays unread until a later ReadReply.
            ReadReply();
        }

        /// <summary>
        /// 关闭服务器连接
        /// </summary>
        private void CloseSocketConnect()
        {
            // Nulling the field makes IsConnect false, so the next operation reconnects.
            if (socketControl != null)
            {
                socketControl.Close();
                socketControl = null;
            }
        }

        /// <summary>
        /// 读取Socket返回信息
        /// </summary>
        /// <returns></returns>
        private string ReadLine()
        {
            // Keeps receiving until one Receive returns fewer than BLOCK_SIZE bytes, which is
            // taken as the end of what the server sent; a reply filling exactly 4096 bytes makes
            // it block on a further Receive.
            strMsg = "";
            while (true)
            {
                //循环调用后socket里会有上次未读完的内容，影响取下次返回的值,故加此句防止
                byte[] bytes = new byte[BLOCK_SIZE];
                socketControl.SendTimeout = 10;
                int iBytes = socketControl.Receive(bytes, bytes.Length, 0);
                if (iBytes > 0)
                    strMsg += ASCII.GetString(bytes, 0, iBytes);
                if (iBytes < BLOCK_SIZE)
                {
                    break;
                }
            }
            char[] seperator = { '\n' };
            string[] mess = strMsg.Split(seperator);
            // Received text normally ends in a newline, so the last element of the split is empty
            // and the one before it is the last complete line. For '150 Opening\r\n226 Done\r\n'
            // the result is '226 Done\r' and the 150 line is dropped, which is why transfer
            // methods also accept 226 straight after RETR or NLST.
            if (strMsg.Length > 2)
            {
                strMsg = mess[mess.Length - 2];
            }
            else
            {
                strMsg = mess[0];
            }
            // In FTP a final reply line has a space after the code, while a continuation line has
            // a dash; any other character makes it read again recursively, discarding the text
            // read so far.
            if (!strMsg.Substring(3, 1).Equals(" "))		// 返回的信息读取没有完全
                return ReadLine();
            return strMsg;
        }

        /// <summary>
        /// 用于该FTP访问的文件（二进制）设置成ASCII
        /// </summary>
        public void SetTransferType(TransferType ttType)
        {
            if (ttType == TransferType.Binary)
            {
                SendCommand("TYPE I");//binary类型传送
            }
            else
            {
                SendCommand("TYPE A");//ASCII类型传送
            }
            // trType changes only on 200, so after a refused TYPE GetTransferType still reports
            // the earlier value; the caller is not told of the failure.
            if (iReplyCode == 200)
            {
                trType = ttType;
            }
        }

        public TransferType GetTransferType()
        {
            return trType;
        }

        /// <summary>
        /// 切换目录
        /// </summary>
        /// <param name="strDirName">目录名</param>
        public bool ChDir(string strDirName)
        {
            // '.', an empty name and the stored path return true without contacting the server.
            // The test compares strings as passed, so repeating the same relative name after it
            // succeeded sends nothing.
            if (strDirName.Equals(".") || strDirName.Equals("") || strRemotePath == strDirName)
            {
                return true;
            }

            if (!IsConnect && !Connect())
            {
                return false;
            }

            SendCommand("CWD " + strDirName);
            if (iReplyCode != 250)
            {
                return false;
            }

            // Stores the argument as given, not a path reported by the server, so CurPath may be
            // relative.
            strRemotePath = strDirName;

            return true;
        }

        public bool Rename(string orgFile, string tgrFile)
        {
            if (!IsConnect && !Connect()) return false;

            // RNFR must get 350, meaning the server waits for the target name, before RNTO is
            // sent; 250 after RNTO confirms the rename.
            SendCommand("RNFR " + orgFile);

            if (iReplyCode != 350)
            {
                return false;
            }

            SendCommand("RNTO " + tgrFile);

            if (iReplyCode != 250)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 得到文件列表
        /// </summary>
        public string[] Dir(string strMask)
        {
            // Any exception, including one from a failed connect, ends in the catch and returns
            // null.
            try
            {
                if (!IsConnect) Connect();

                // In passive mode the data connection is opened before the command that uses it.
                Socket socketData = CreateDataSocket();

                if (socketData == null)
                {
                    return null;
                }


                //发送NLIST命令
                SendCommand("NLST" + " " + strMask);

                // 125 or 150 mean the listing is starting; 226 means ReadLine already saw the
                // completion line, so no further reply is read below.
                if (iReplyCode != 150 && iReplyCode != 125 && iReplyCode != 226)
                {
                    return null;
                }

                strMsg = "";
                byte[] bytes = new byte[BLOCK_SIZE];
                int iBytes;
                //接收返回信息
                while (true)
                {
                    // Receive returns 0 when the server closes the data connection, which marks
                    // the end of the listing.
                    iBytes = socketData.Receive(bytes, bytes.Length, 0);
                    if (iBytes > 0) strMsg += ASCII.GetString(bytes, 0, iBytes);
                    if (iBytes <= 0) break;
                }
                //分割信息
                strMsg = strMsg.Replace("\r\n", "\n");
                // Turns CRLF into LF and drops one trailing newline so Split yields no empty last
                // entry: 'a.txt\r\nb.txt\r\n' becomes {'a.txt', 'b.txt'}. An empty listing yields
                // one empty string.
                if (strMsg.EndsWith("\n")) strMsg = strMsg.Substring(0, strMsg.Length - 1);
                char[] seperator = { '\n' };
                string[] mess = strMsg.Split(seperator);

                socketData.Close();//关闭数据Socket
                // With the data socket closed, the 226 completion is read from the control
                // connection; any other code returns null even though names were received.
                if (iReplyCode != 226)
                {
                    ReadReply();
                    if (iReplyCode != 226)
                    {
                        return null;
                    }
                }

                return mess;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 读取文件文件，存储为本地文件格式
        /// </summary>
        /// <param name="strFileName">文件名</param>
        public bool GetSingleFile(string strRemoteFileName, string strFileName)
        {
            if (!IsConnect && !Connect()) return false;

            SetTransferType(TransferType.Binary);

            //创建本地文件目录
            int pos = strFileName.LastIndexOf('\\');
            // Creates missing local folders from the part before the last backslash; a name
            // without a backslash, or with one only at index 0, skips this.
            if (pos > 0)
            {
                String sDir = strFileName.Substring(0, pos);
                if (!Directory.Exists(sDir))
                {
                    Directory.CreateDirectory(sDir);
                }
            }

            Socket socketData = CreateDataSocket();
            if (socketData == null)
            {
                return false;
            }

            //发送RETR命令
            SendCommand("RETR" + " " + strRemoteFileName);

            // 226 and 250 are accepted as well because ReadLine returns only the last line
            // received, so the completion can arrive in place of 150.
            if (iReplyCode != 150 && iReplyCode != 125 && iReplyCode != 226 && iReplyCode != 250)
            {
                return false;
            }

            //打开文件流
            FileStream fStream = new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            byte[] bytes = new byte[BLOCK_SIZE];

            // Receive returns 0 once the server closes the data connection after the last byte,
            // ending the loop.
            while (true)		//读取数据并写入文件流中
            {
                int iBytes = socketData.Receive(bytes, bytes.Length, 0);
                if (iBytes <= 0)
                    break;
                fStream.Write(bytes, 0, iBytes);
            }
            if (socketData.Connected)
            {
                socketData.Shutdown(SocketShutdown.Both);
                socketData.Close();
            }
            fStream.Close();

            // The completion reply is read only after the data socket closes, since the server
            // sends 226 once the transfer ends; it may already have come with the RETR reply.
            if (iReplyCode != 226 && iReplyCode != 250) ReadReply();
            if (iReplyCode != 226 && iReplyCode != 250)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 文件读取（断点续传）
        /// </summary>
        /// <param name="strRemoteFileName">远程文件名</param>
        /// <param name="strFileName">本地文件名</param>
        public bool GetBrokenFile(string strRemoteFileName, string strFileName)
        {
            if (!IsConnect && !Connect()) return false;

            SetTransferType(TransferType.Binary);


            Socket socketData = CreateDataSocket();
            if (socketData == null) return false;

            FileStream fStream = null;
            m_EndFlg = false;

            try
            {
                // For a partial local file, REST asks the server to start at the local length: a
                // 10240-byte file sends REST 10240 and the data is appended from there. The REST
                // reply code is not checked before RETR is sent.
                if (File.Exists(strFileName))	//存在本地文件
                {
                    fStream = new FileStream(strFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    SendCommand("REST " + fStream.Length);
                }
                else
                {
                    //创建本地文件目录
                    int pos = strFileName.LastIndexOf('\\');
                    if (pos > 0)
                    {
                        String sDir = strFileName.Substring(0, pos);
                        if (!Directory.Exists(sDir))
                        {
                            Directory.CreateDirectory(sDir);
                        }
                    }

                    // A missing file is created after its folders, so a first call and a resumed
                    // call both end with the same RETR.
                    fStream = new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                }

                //发送RETR命令
                SendCommand("RETR" + " " + strRemoteFileName);
                if (iReplyCode != 150 && iReplyCode != 125 && iReplyCode != 226 && iReplyCode != 250)
                {
                    fStream.Close();
                    return false;
                }

                byte[] bytes = new byte[BLOCK_SIZE];

                while (true)		//读取数据并写入文件流中
                {
                    int iBytes = socketData.Receive(bytes, bytes.Length, 0);
                    if (iBytes <= 0) break;
                    fStream.Write(bytes, 0, iBytes);
                    // The stop flag is checked only after a block is written, so every byte
                    // received stays in the file and a later call can resume from its length.
                    if (m_EndFlg) break;
                }

                if (socketData.Connected)
                {
                    socketData.Shutdown(SocketShutdown.Both);
                    socketData.Close();
                }

                fStream.Close();

                if (iReplyCode != 226 && iReplyCode != 250) ReadReply();
                if (iReplyCode != 226 && iReplyCode != 250)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                // Any exception closes the local file, keeping what was written for a later
                // resume, and returns false.
                if (fStream != null) fStream.Close();
                return false;
            }
        }

        /// <summary>
        /// Runs synchronously like GetSingleFile, but opens, appends and closes the local file once
        /// per block instead of holding one stream.
        /// </summary>
        public bool AsyncGetFile(string strRemoteFileName, string strFileName)
        {
            try
            {
                if (!IsConnect) Connect();

                SetTransferType(TransferType.Binary);

                //创建本地文件目录
                int pos = strFileName.LastIndexOf('\\');
                if (pos > 0)
                {
                    String sDir = strFileName.Substring(0, pos);
                    if (!Directory.Exists(sDir))
                    {
                        Directory.CreateDirectory(sDir);
                    }
                }

                Socket socketData = CreateDataSocket();
                if (socketData == null) return false;

                //发送RETR命令
                SendCommand("RETR" + " " + strRemoteFileName);

                if (iReplyCode != 150 && iReplyCode != 125 && iReplyCode != 226 && iReplyCode != 250)
                {
                    return false;
                }

                //创建文件
                FileStream fStream = new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                fStream.Close();

                byte[] bytes = new byte[BLOCK_SIZE];

                while (true)		//读取数据并追加写入文件
                {
                    int iBytes = socketData.Receive(bytes, bytes.Length, 0);
                    if (iBytes <= 0) break;

                    //写入失败时重试
                    int retry = 0;
                    int maxRetry = 3;
                    // Each block gets up to three write attempts 50 ms apart; after the third
                    // failure the method returns false.
                    while (retry < maxRetry)
                    {
                        if (WriteFile(strFileName, bytes, iBytes)) break;
                        retry++;
                        Thread.Sleep(50);
                    }
                    if (retry == maxRetry) return false;
                }

                if (socketData.Connected)
                {
                    socketData.Shutdown(SocketShutdown.Both);
                    socketData.Close();
                }

                // Reads the completion reply, but the method returns true whatever its code is.
                if (iReplyCode != 226 && iReplyCode != 250) ReadReply();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="filename">文件路径</param>
        /// <param name="buffer">文件内容</param>
        /// <param name="iBytes">每次写入多少</param>
        /// <returns></returns>
        private bool WriteFile(String filename, byte[] buffer, int iBytes)
        {
            try
            {
                FileStream fStream = new FileStream(filename, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                fStream.Write(buffer, 0, iBytes);
                fStream.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="strFileName">本地文件名</param>
        public bool Put(string ServerFileName, string strFileName)
        {
            if (!IsConnect && !Connect()) return false;

            SetTransferType(TransferType.Binary);

            Socket socketData = CreateDataSocket();
            if (socketData == null)
            {
                return false;
            }

            try
            {
                //发送STOR命令
                SendCommand("STOR " + ServerFileName);

                // Unlike the downloads, 226 is not accepted here: the server must signal a start
                // before any data is sent.
                if (iReplyCode != 125 && iReplyCode != 150)
                {
                    return false;
                }

                //打开文件流
                FileStream fs = new FileStream(strFileName, FileMode.Open, FileAccess.Read);

                //定义缓冲区
                int readCount;
                Byte[] buffer = new Byte[BLOCK_SIZE];

                //读取数据并写入文件流中
                readCount = fs.Read(buffer, 0, buffer.Length);

                int iSendCnt = 0;

                //文件写入流
                while (readCount > 0)
                {
                    // iSendCnt totals the bytes the socket accepted and is used only in the log
                    // entry.
                    iSendCnt += socketData.Send(buffer, readCount, 0);
                    readCount = fs.Read(buffer, 0, buffer.Length);
                }


                //关闭文件流和Socket
                fs.Close();

                if (socketData.Connected)
                {
                    // Shutting down the send side tells the server the file has ended; its 226 or
                    // 225 then arrives on the control connection.
                    socketData.Shutdown(SocketShutdown.Send);
                    socketData.Close();
                }

                ReadReply();
                if (iReplyCode != 226 && iReplyCode != 225)
                {
                    return false;
                }

                AddLog("Received file " + strFileName + " successfully(" + iSendCnt + " bytes)");

                //比较CRC

                SendCommand("XCRC " + ServerFileName);

                // XCRC is an extension command; on any code but 250 the check is skipped and the
                // upload counts as successful. The reply text is left-padded with zeros to eight
                // characters, so '1A2B3C' becomes '001A2B3C', and then compared as a string with
                // CRC32.GetCRC32File's result.
                if (iReplyCode == 250)
                {
                    //得到CRC值
                    m_Rst = m_Rst.PadLeft(8, '0');

                    string FileCRC = CRC32.GetCRC32File(strFileName);

                    if (m_Rst != FileCRC)
                    {
                        AddLog("CRC check error:" + FileCRC);
                        return false;
                    }
                }

                return true;
            }
            catch (Exception er)
            {
                // Exceptions from the file or the socket are shown to the user in a message box
                // and reported as false.
                MessageBox.Show(er.Message);
                return false;
            }
        }


        /// <summary>
        /// Uses the same STOR sequence as the file overload, reading from a MemoryStream over data;
        /// no byte count is logged and no XCRC check follows.
        /// </summary>
        public bool Put(string ServerFileName, byte[] data)
        {
            if (!IsConnect && !Connect()) return false;

            SetTransferType(TransferType.Binary);

            Socket socketData = CreateDataSocket();
            if (socketData == null)
            {
                return false;
            }

            try
            {
                //发送STOR命令
                SendCommand("STOR " + ServerFileName);

                if (iReplyCode != 125 && iReplyCode != 150)
                {
                    return false;
                }

                //打开数据流
                MemoryStream mStream = new MemoryStream(data);

                //定义缓冲区
                int readCount;
                Byte[] buffer = new Byte[BLOCK_SIZE];

                //读取数据并写入文件流中
                readCount = mStream.Read(buffer, 0, buffer.Length);

                //文件写入流
                while (readCount > 0)
                {
                    socketData.Send(buffer, readCount, 0);
                    readCount = mStream.Read(buffer, 0, buffer.Length);
                }


                //关闭文件流和Socket
                mStream.Close();

                if (socketData.Connected)
                {
                    socketData.Shutdown(SocketShutdown.Send);
                    socketData.Close();
                }

                ReadReply();
                if (iReplyCode != 226 && iReplyCode != 225)
                {
                    return false;
                }

                return true;
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
                return false;
            }
        }

        /// <summary>
        /// 在当前目录创建目录
        /// </summary>
        /// <param name="strDirName"></param>
        public bool MkDir(string strDirName)
        {
            if (!IsConnect && !Connect()) return false;

            SendCommand("MKD " + strDirName);
            // Only 257 counts as created; any other reply returns false.
            if (iReplyCode != 257)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strDirName"></param>
        public bool RmDir(string strDirName)
        {
            if (!IsConnect && !Connect()) return false;

            SendCommand("RMD " + strDirName);
            // RMD succeeds only on 250.
            if (iReplyCode != 250)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strFileName"></param>
        public bool Delete(string strFileName)
        {
            if (!IsConnect && !Connect()) return false;

            SendCommand("DELE " + strFileName);
            // DELE succeeds only on 250.
            if (iReplyCode != 250)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 建立进行数据连接的socket
        /// </summary>
        /// <returns>数据socket</returns>
        private Socket CreateDataSocket()
        {
            SendCommand("PASV");
            if (iReplyCode != 227)
            {
                return null;
            }

            try
            {
                int index1 = strReply.IndexOf('(');
                int index2 = strReply.IndexOf(')');
                string ipData = strReply.Substring(index1 + 1, index2 - index1 - 1);
                int[] parts = new int[6];

                int len = ipData.Length;
                int partCount = 0;
                string buf = "";

                // Digits accumulate in buf, and a comma or the last character closes one number;
                // any other character, such as a space, logs the text and returns null.
                for (int i = 0; i < len && partCount <= 6; i++)
                {

                    char ch = char.Parse(ipData.Substring(i, 1));
                    if (char.IsDigit(ch))
                        buf += ch;
                    else if (ch != ',')
                    {
                        AddLog(ipData);
                        return null;
                    }

                    if (ch == ',' || i + 1 == len)
                    {
                        parts[partCount++] = int.Parse(buf);
                        buf = "";
                    }
                }

                string ipAddress = parts[0] + "." + parts[1] + "." + parts[2] + "." + parts[3];
                // The high byte is shifted left by 8, which is the same as multiplying by 256.
                int port = (parts[4] << 8) + parts[5];

                Socket dataSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                IPEndPoint ep = new IPEndPoint(IPAddress.Parse(ipAddress), port);

                AddLog(ipAddress + ":" + port);

                // Connect blocks until the data connection is open; a failure lands in the catch,
                // is logged, and null tells the caller to give up.
                dataSocket.Connect(ep);

                return dataSocket;
            }
            catch (Exception ex)
            {
                AddLog(ex.Message);
                return null;
            }
        }

        /// <summary>
        ///  获取当前文件大小
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public long GetFileSize(String fileName)
        {
            if (!IsConnect && !Connect()) return -1;

            // Only the file name part is sent, so the size is looked up in the server's current
            // directory: 'dir/a.bin' sends SIZE a.bin.
            SendCommand("SIZE " + Path.GetFileName(fileName));

            if (iReplyCode == 213)
            {
                // 213 carries the byte count after the code, and the trailing carriage return is
                // whitespace that Int64.Parse accepts; any other code, or a failed connect above,
                // gives -1.
                return Int64.Parse(strReply.Substring(4));
            }

            return -1;
        }
    }
}
