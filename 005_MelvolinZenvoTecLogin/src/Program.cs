/*
 * Starts the login program. Main picks the UI language from the OEM code page, reads a
 * command-line switch that turns off the upgrade check, and opens the ConnectWaiting form. Program
 * also holds process-wide values read elsewhere, such as the version token sent to the server and
 * the web service wrapper. StrDic serves message text in the chosen language and reads
 * Program.Language on every call, so a later change takes effect at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Melvolin.ZenvoTec.Login;
using System.Runtime.InteropServices;

namespace Melvolin.ZenvoTec.Login
{
    static class Program
    {
        public static string Token = "";
        public static bool CheckUpgrade = true;
        public static string ServerUrl = "";
        public static int GetOEMCP()
        {
            return System.Globalization.CultureInfo.CurrentCulture.TextInfo.OEMCodePage;
        }

        public static string Language = "CN";
        /// <summary>
        /// Sent as the only argument of the GetClientVerByToken call in
        /// ConfigHelper.GetServerVerNo.
        /// </summary>
        public static string VER_TOKEN = "WEBTRAIN";

        /// <summary>
        /// 応用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //判断系统语言
            if (GetOEMCP() == 932)
            {
                // Any other OEM code page keeps the default CN.
                Program.Language = "JP";
            }
            foreach(string s in args)
            {
                // Matching ignores case, so -U and U also work, and the first match ends the scan.
                if (s.ToLower() == "-u" || s.ToLower() == "u")
                {
                    CheckUpgrade = false;
                    break;
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ConnectWaiting());
        }

        /// <summary>
        /// Stays null until it is assigned elsewhere. ConfigHelper.GetServerVerNo dereferences it,
        /// so the assignment must come first.
        /// </summary>
        public static Melvolin.ZenvoTec.ExamExer.WebServiceMethod Service = null;

        //旧的FTP更新程序(EntryAutoUpdate/UpdateProgress)使用
        public static InitIniInfo ConfigInfo;
    }

    public class StrDic
    {
        private static Dictionary<string, string> m_DicCn;
        private static Dictionary<string, string> m_DicJp;
        /// <summary>
        /// Both tables are filled once, on the first use of StrDic. Add rejects duplicate keys, so
        /// a repeated key in either list would make that first use fail.
        /// </summary>
        static StrDic()
        {
            m_DicCn = new Dictionary<string, string>();
            m_DicJp = new Dictionary<string, string>();

            InitCnStr(m_DicCn);
            InitJpStr(m_DicJp);
        }

        /// <summary>
        /// Returns an empty string, never null, when the language is neither CN nor JP or when the
        /// key is absent, so callers get blank text rather than an exception.
        /// </summary>
        public static string GetStr(string key)
        {
            Dictionary<string, string> dic = null;
            if (Program.Language == "CN")
            {
                dic = m_DicCn;
            }
            else if (Program.Language == "JP")
            {
                dic = m_DicJp;
            }
            else
            {
                return "";
            }

            if (dic.ContainsKey(key))
            {
                return dic[key];
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// The CN and JP lists define the same keys, so a key added to one belongs in the other
        /// too, or GetStr returns empty text in that language. Entries containing {0} are format
        /// templates that the caller fills in, for example the server in INFO113.
        /// </summary>
        private static void InitCnStr(Dictionary<string, string> dic)
        {
            dic.Add("ERR", "错误信息");
            dic.Add("PROMPT", "提示信息");
            dic.Add("QUES", "确认信息");
            dic.Add("UPDATE", "自动升级工具");

            dic.Add("INFO100", "连接服务器失败，请和示例公司技术支持人员联系！");
            dic.Add("INFO101", "更新任务执行失败！");
            dic.Add("INFO102", "系统版本已更新，需要更新程序！");
            dic.Add("INFO103", "系统更新完成！");
            dic.Add("INFO104", "无法获取服务器最新版本！");
            dic.Add("INFO105", "用户注销失败！请和管理人员联系。");
            dic.Add("INFO106", "请输入用户名！");
            dic.Add("INFO107", "用户名或密码错误，请重新输入！");
            dic.Add("INFO108", "强制登录失败，请重新登录！");
            dic.Add("INFO109", "文件取得中。。。");
            dic.Add("INFO110", "下载文件{0}失败！");
            dic.Add("INFO111", "更新程序不存在，无法更新！");
            dic.Add("INFO112", "系统初始化...");
            dic.Add("INFO113", "尝试连接到{0}服务器...");
            dic.Add("INFO114", "成功");
            dic.Add("INFO115", "失败");
            dic.Add("INFO116", "（用时{0}毫秒）");
            dic.Add("INFO117", "选择较快的{0}服务器...");
            dic.Add("INFO118", "检查版本更新...");
        }

        private static void InitJpStr(Dictionary<string, string> dic)
        {
            dic.Add("ERR", "エラーメッセージ");
            dic.Add("PROMPT", "メッセージ");
            dic.Add("QUES", "確認メッセージ");
            dic.Add("UPDATE", "自動更新ツール");

            dic.Add("INFO100", "サーバーに接続できません。サポート窓口までご連絡ください。");
            dic.Add("INFO101", "更新が失敗！");
            dic.Add("INFO102", "最新版があります、今更新します。");
            dic.Add("INFO103", "更新完了！");
            dic.Add("INFO104", "サーバーの最新バージョンを取得できません！");
            dic.Add("INFO105", "ユーザーのログアウトに失敗しました。サポート窓口までご連絡ください。");
            dic.Add("INFO106", "登録ＩＤを入力ください。");
            dic.Add("INFO107", "登録ＩＤ或いはパスワードが正しくないです。再入力ください。");
            dic.Add("INFO108", "強制登録が失敗です。もう一度登録ください。");
            dic.Add("INFO109", "更新ファイルを取得しています…");
            dic.Add("INFO110", "更新できませんでした：{0}");
            dic.Add("INFO111", "更新プログラムが存在しない、更新が失敗。");
            dic.Add("INFO112", "システム初期化...");
            dic.Add("INFO113", "{0}サーバーを接続しています...");
            dic.Add("INFO114", "OK");
            dic.Add("INFO115", "失敗");
            dic.Add("INFO116", "（{0}ms）かかりました");
            dic.Add("INFO117", "{0}サーバーを使用します...");
            dic.Add("INFO118", "更新プログラムの有無を確認しています...");
        }
    }
}
