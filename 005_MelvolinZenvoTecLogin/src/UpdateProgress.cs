/*
 * Borderless dialog that applies a file update on a background worker while a progress bar follows
 * it. SetInfo must be called before showing; on Shown the form wires myRF to RefreshProc and
 * starts the worker, which loads names fetched by an earlier failed attempt, calls DownloadFiles
 * and, on failure, writes the remaining names back. DownloadFiles asks the web service for FTP
 * details and a per-file action list, downloads files into a temp folder or deletes them from the
 * root, then copies the downloads into the root. Errors return through
 * EntryAutoUpdate.ErrorMessage, and completion closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;

using System.IO.Compression;
using System.Diagnostics;

namespace Melvolin.ZenvoTec.Login
{
    public partial class UpdateProgress : Form
    {
        public delegate void RefreshP();
        private RefreshP myRF;
        public event RefreshP MyRefresh
        {
            add { myRF += value; }
            remove { myRF -= value; }
        }
        private string m_TempDir = "";//临时下载目录
        /// <summary>
        /// Percentage from 0 to 100, written on the worker thread and read on the UI thread by
        /// DoRefresh.
        /// </summary>
        private int m_Proc = 1;
        private string m_rootdir;
        private string m_localVerNo;
        private string m_ServerVerNo;



        private delegate void RefreshProcess();
        public UpdateProgress()
        {
            InitializeComponent();
        }
        public ProgressBar Progress
        {
            get { return this.progressBar; }
        }
        /// <summary>
        /// 必须在显示窗体前调用
        /// </summary>
        /// <param name="rootdir">程序根目录</param>
        /// <param name="localVerNo">本地版本号</param>
        /// <param name="serverVerNo">服务器版本号</param>
        public void SetInfo(string rootdir, string localVerNo, string serverVerNo)
        {
            m_rootdir = rootdir;
            // Paths below are built by plain concatenation, so the trailing backslash is required,
            // e.g. "C:\app" becomes "C:\app\" and the temp folder "C:\app\temp\".
            if (!m_rootdir.EndsWith("\\"))
                m_rootdir += "\\";

            m_TempDir = m_rootdir + "temp\\";
            if (!Directory.Exists(m_TempDir))
                Directory.CreateDirectory(m_TempDir);
            m_localVerNo = localVerNo;
            m_ServerVerNo = serverVerNo;
            // Maximum 100 matches m_Proc being a percentage.
            Progress.Maximum = 100;
        }

        /// <summary>
        /// 同步委托：用于与主线程进行交流
        /// </summary>
        public void RefreshProc()
        {
            try
            {
                RefreshProcess fp = new RefreshProcess(DoRefresh);
                // Invoke moves the bar update onto the UI thread because DoWork runs on a pool
                // thread; any exception, such as when the form handle is already gone, is ignored.
                this.Invoke(fp);
            }
            catch { }
        }

        private void DoRefresh()
        {
            Progress.Value = m_Proc;
        }

        //下载需要更新的文件
        private bool DownloadFiles(string rootdir, string localVerNo, List<string> okList)
        {
            try
            {
                //获取文件ftp服务器信息  服务器ip，端口，用户名，密码，根目录
                object serverinfo = Program.ConfigInfo.WebService.getResult(
                    "GetFileServer",
                    new object[] { EntryAutoUpdate.VER_TOKEN });
                if (serverinfo == null)
                {
                    EntryAutoUpdate.ErrorMessage = "无法获取FTP服务器信息！";
                    return false;
                }
                // Indexes 1 to 5 are passed as server, port, user, password and root; index 0 only
                // has to be non-empty, and a reply shorter than six items throws into the catch
                // below.
                string[] server = (string[])serverinfo;
                if (server.Length == 0 || server[0].Equals(""))
                {
                    EntryAutoUpdate.ErrorMessage = "无法获取FTP服务器信息！";
                    return false;
                }
                FTPClient client = new FTPClient(server[1], server[2],
                    server[3], server[4], server[5]);

                //对比当前文件与本地目录文件
                object result = Program.ConfigInfo.WebService.getResult(
                    "GetWebClientDirInfo",
                    new object[] { localVerNo, EntryAutoUpdate.VER_TOKEN });
                if (result == null)
                {
                    EntryAutoUpdate.ErrorMessage = "无法获取程序更新列表！";
                    return false;
                }
                // Each entry is a pair: f[0] is a relative path and f[1] is "0" for download, with
                // any other value meaning delete.
                string[][] vsFiles = (string[][])result;
                int cnt = vsFiles.Length;

                //根据比对结果进行程序更新
                double current = 0d;
                foreach (string[] f in vsFiles)
                {
                    if (f[1].Equals("0"))
                    {
                        //下载
                        if (Array.IndexOf(okList.ToArray(), f[0]) >= 0)
                            continue;//之前已经下载，这次忽略
                        // Both the temp target and the final target must resolve inside their base
                        // directory, so entries with ".." segments or rooted paths abort the
                        // update before anything is written for them.
                        if (!IsUnderDir(m_TempDir, f[0].Replace('/', '\\'))
                            || !IsUnderDir(rootdir, f[0]))
                        {
                            EntryAutoUpdate.ErrorMessage = "更新文件路径无效：" + f[0];
                            return false;
                        }
                        int i = 0;
                        // Up to four tries: failures with i at 0, 1 and 2 increment i, and a
                        // fourth failure with i at 3 sets the error and aborts.
                        while (true)
                        {
                            if (client.DownloadFile(
                                f[0].Replace('\\', '/'), m_TempDir + f[0].Replace('/', '\\')))
                                break;
                            else if (i >= 3)
                            {
                                EntryAutoUpdate.ErrorMessage = string.Format(
                                    StrDic.GetStr("INFO110"), f[0].Replace('/', '\\'));
                                return false;
                            }
                            else
                                ++i;
                        }
                        // Recorded only after a successful download, so an abort later can persist
                        // the list for the next attempt.
                        okList.Add(f[0]);
                    }
                    else
                    {
                        //删除
                        string filepath = rootdir + f[0].ToString();
                        // Deletions act on the root immediately, unlike downloads, which wait in
                        // the temp folder until the copy loop below.
                        if (!IsUnderDir(rootdir, f[0].ToString()))
                        {
                            EntryAutoUpdate.ErrorMessage = "更新文件路径无效：" + f[0];
                            return false;
                        }
                        if (File.Exists(filepath))
                            File.Delete(filepath);
                    }

                    ++current;
                    // E.g. the 3rd of 8 entries gives 3*100/8 = 37.5, which Convert.ToInt32 rounds
                    // to the even value 38.
                    m_Proc = Convert.ToInt32(current * 100 / cnt);
                    // myRF is assigned in UpdateProgress_Shown before the worker starts, so it is
                    // set whenever this runs.
                    myRF();
                }
                // Iterates a copy because okList.Remove changes the list inside the loop; if a
                // copy throws, the names not yet moved stay in okList and are saved for retry.
                foreach (string df in okList.ToArray())
                {
                    if (!IsUnderDir(m_TempDir, df) || !IsUnderDir(rootdir, df))
                    {
                        EntryAutoUpdate.ErrorMessage = "更新文件路径无效：" + df;
                        return false;
                    }
                    File.Copy(m_TempDir + df, rootdir + df, true);
                    File.Delete(m_TempDir + df);
                    okList.Remove(df);
                }
                return true;
            }
            catch (Exception e)
            {
                EntryAutoUpdate.ErrorMessage = e.Message;
                return false;
            }
        }

        private static bool IsUnderDir(string baseDir, string relPath)
        {
            // Example: base "C:\app\" with relPath "..\x.dll" resolves to "C:\x.dll", which lacks
            // the "C:\app\" prefix, so the result is false; the length check also rejects a path
            // resolving to the base itself.
            string basePath = Path.GetFullPath(baseDir);
            if (!basePath.EndsWith("\\"))
                basePath += "\\";
            string fullPath = Path.GetFullPath(baseDir + relPath);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)
                && fullPath.Length > basePath.Length;
        }

        private void RegSvr(string comfilepath, bool isreg)
        {
            // Quotes the path so spaces survive the cmd.exe command line; /s runs regsvr32
            // silently and /u is added for unregistering.
            if (!comfilepath.StartsWith("\""))
                comfilepath = "\"" + comfilepath + "\"";
            System.Diagnostics.ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = "cmd.exe";
            info.Arguments = "/c regsvr32 /s " + (isreg ? "" : "/u ") + comfilepath;
            info.UseShellExecute = false;
            System.Diagnostics.Process.Start(info);
        }


        private void AutoUpdateWork_DoWork(object sender, DoWorkEventArgs e)
        {
            List<string> okList = new List<string>();
            // The log name includes the server version, so a saved list is reused only when
            // retrying that same version.
            string temp = m_TempDir + "upt" + m_ServerVerNo + ".log";
            if (File.Exists(temp))
            {
                try
                {
                    StreamReader rd = new StreamReader(temp);
                    string oklist;
                    while ((oklist = rd.ReadLine()) != null)
                    {
                        if (!oklist.Equals(""))
                            okList.Add(oklist);
                    }
                    rd.Close();
                    // The log is removed once read and recreated below only if this attempt fails.
                    File.Delete(temp);
                }
                catch { }
            }

            if (!DownloadFiles(m_rootdir, m_localVerNo, okList))
            {
                StringBuilder builder = new StringBuilder();
                foreach (string s in okList)
                    builder.AppendLine(s);
                // Writes the names still in okList, files already in temp but not yet copied, so
                // the next attempt skips downloading them again.
                File.WriteAllText(temp, builder.ToString());
            }
        }

        private void AutoUpdateWork_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Closing ends ShowDialog in EntryAutoUpdate.dealUpdate, which then checks
            // ErrorMessage.
            Close(); 
        }

        private void UpdateProgress_Shown(object sender, EventArgs e)
        {
            myRF = new RefreshP(RefreshProc);
            // Started in Shown rather than Load so the window handle already exists when
            // RefreshProc calls Invoke.
            AutoUpdateWork.RunWorkerAsync();
        }

        private void UpdateProgress_Load(object sender, EventArgs e)
        {
            label1.Text = StrDic.GetStr("INFO109");
        }
    }
}
