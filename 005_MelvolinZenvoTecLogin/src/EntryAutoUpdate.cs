/*
 * Checks whether the server reports a newer client version than the one stored in local
 * configuration and, if so, runs the update dialog and then records the new version. dealUpdate
 * drives the sequence: isNeedUpdate fills localVerNo and servVerNo, which are passed to
 * UpdateProgress.SetInfo and later written back by setLocalVersionNo. The static ErrorMessage is
 * shared with UpdateProgress, which sets it when an update step fails; dealUpdate shows it, clears
 * it and skips saving the version, so the update is attempted again on the next run.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;

namespace Melvolin.ZenvoTec.Login
{
    public class EntryAutoUpdate
    {
        public string dbConnStr;
        private string localVerNo;//client
        private string servVerNo;//server
        /// <summary>
        /// Process-wide error text, where an empty string means no failure; dealUpdate resets it to
        /// empty after showing it.
        /// </summary>
        static public string ErrorMessage = "";
        public string rootdir = "..\\";
        /// <summary>
        /// Token sent with every version and file-list request, here and in UpdateProgress.
        /// </summary>
        public static string VER_TOKEN = "WEBTRAIN";

        public void dealUpdate()
        {
            if (!isNeedUpdate())
                return;
            MessageBox.Show(
                StrDic.GetStr("INFO102"),
                StrDic.GetStr("PROMPT"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk);
            // rootdir is relative, so it resolves against the current working directory; if that
            // folder is missing the update ends without a message.
            DirectoryInfo dir = new DirectoryInfo(rootdir);
            if (!dir.Exists)
                return;
            UpdateProgress progress = new UpdateProgress();
            progress.SetInfo(dir.FullName, localVerNo, servVerNo);
            // ShowDialog blocks until the worker completes and the form closes itself, so
            // ErrorMessage is final by the time it is checked below.
            progress.ShowDialog();
            if (!ErrorMessage.Equals(""))
            {
                MessageBox.Show(ErrorMessage,
                    StrDic.GetStr("PROMPT"),
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ErrorMessage = "";
                return;
            }
            // The new version is stored only after a run with no error, and setLocalVersionNo must
            // come first because it changes memory only while saveSysConfigInfo writes the file.
            setLocalVersionNo();
            saveSysConfigInfo();
            MessageBox.Show(
                StrDic.GetStr("INFO103"),
                StrDic.GetStr("PROMPT"),
                MessageBoxButtons.OK, 
                MessageBoxIcon.Asterisk);

        }


        #region
        private bool isNeedUpdate()
        {
            //对比服务器与本机的程序版本
            int serverVer = getServerVersionNo();
            // -1 stands for a null service reply, so an unreachable server never triggers an
            // update.
            if (serverVer == -1)
            {
                ErrorMessage = StrDic.GetStr("INFO104");
                return false;
            }
            int clientVer = getLocalVersionNo();
            localVerNo = Convert.ToString(clientVer);
            servVerNo = Convert.ToString(serverVer);
            // A missing local version reads as -1, so any server version of 0 or more, e.g. 1 >
            // -1, starts an update.
            return (serverVer > clientVer);
        }

        private void setLocalVersionNo()
        {
            Program.ConfigInfo.setConfigInfo("LocalVerNo", servVerNo);
        }

        private int getLocalVersionNo()
        {
            object result = Program.ConfigInfo.getConfigInfo("LocalVerNo");
            if (result == null)
                return -1;
            // A non-numeric stored value makes Convert.ToInt32 throw, and the exception propagates
            // to dealUpdate's caller.
            return Convert.ToInt32(result);
        }

        private int getServerVersionNo()
        {
            object result = Program.ConfigInfo.WebService.getResult("GetClientVerByToken", new object[] { VER_TOKEN });
            if (result == null)
                return -1;
            return Convert.ToInt32(result);
        }

        private void saveSysConfigInfo()
        {
            Program.ConfigInfo.saveSysConfigInfo();
        }

        #endregion
    }
}
