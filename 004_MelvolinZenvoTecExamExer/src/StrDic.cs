/*
 * Provides UI text by key in Chinese, Japanese and English. InitStr fills three static
 * dictionaries once, and GetStr picks one of them from the value of EEProc.Language and returns
 * the string stored for a key. Some entries are composite format strings with {0} and {1}
 * placeholders that callers fill in with string.Format.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Melvolin.ZenvoTec.ExamExer
{
    class StrDic
    {
        public static void InitStr()
        {
            // The Chinese table acts as the initialized flag, so once it has entries, later calls
            // return at once. This matters because Dictionary.Add throws ArgumentException on a
            // duplicate key, so a second fill would fail.
            if (m_DicCn.Count > 0) return;

            InitCnStr(m_DicCn);
            InitJpStr(m_DicJp);
            InitEnStr(m_DicEn);
        }

        /// <summary>
        /// Each key may be added only once per table, since adding an existing key throws.
        /// </summary>
        static void InitCnStr(Dictionary<string, string> dic)
        {
            dic.Add("ERR", "错误信息");
            dic.Add("PROMPT", "提示信息");
            dic.Add("QUES", "确认信息");
            dic.Add("ERR300", "帮助文件打开失败！请安装PDF文件阅读工具。");
            dic.Add("ERR301", "测试文件准备失败！请稍后再试。");
            dic.Add("ERR302", "练习文件准备失败！请稍后再试。");
            dic.Add("ERR303", "下载帮助文件失败！");
            dic.Add("DOWNHELP", "帮助文件下载中。请稍侯。。。");
            dic.Add("DOWNEXAM", "测试文件准备中。请稍侯。。。");
            dic.Add("DOWNEXER", "练习文件准备中。请稍侯。。。");

            dic.Add("EXAMINPT", "测试中断");
            dic.Add("EXAMPASS", "测试通过");
            dic.Add("EXAMFAIL", "测试未通过");
            dic.Add("TESTTITLE", "测试");
            dic.Add("VIEWTITLE", "错误查看");

            // REASON1 takes two arguments, the entry speed and the required speed in characters
            // per hour. REASON2 takes one, the error count.
            dic.Add("REASON1", "录入速度{0}字符/小时，要求速度{1}字符/小时，速度没有达到要求！");
            dic.Add("REASON2", "错误数{0}，错误过多没有达到要求！");

            // Single-placeholder labels for the error count and the entry speed.
            dic.Add("PMPERR", "错误数{0}");
            dic.Add("PMPSPD", "录入速度{0}");

            dic.Add("SELFC001", "自检信息准备中。请稍侯。。。");
            dic.Add("SELFC002", "自检信息取得失败！请稍后再试。");
            dic.Add("SELFC003", "自检");

            dic.Add("BC001", "已通过");
            dic.Add("BC002", "未通过");

            dic.Add("ERR102", "连接服务器失败！");
        }
        /// <summary>
        /// Japanese table. GetStr returns an empty string for any key not added here.
        /// </summary>
        static void InitJpStr(Dictionary<string, string> dic)
        {
            dic.Add("ERR", "エラーメッセージ");
            dic.Add("PROMPT", "メッセージ");
            dic.Add("QUES", "確認メッセージ");
            dic.Add("ERR300", "入力仕様ファイルが表示できません。PDF閲覧ソフトをインストールしてください。");
            dic.Add("ERR301", "テストデータの取得に失敗しました。少し時間を置いてから再度試してください。");
            dic.Add("ERR302", "\t練習用データの取得に失敗しました。少し時間を置いてから再度試してください。");
            dic.Add("ERR303", "入力仕様ファイルを取得できませんでした！");
            dic.Add("DOWNHELP", "入力仕様ファイルを取得中です。しばらくお待ちください…");
            dic.Add("DOWNEXAM", "テストデータを取得中です。しばらくお待ちください…");
            dic.Add("DOWNEXER", "練習用データを取得中です。しばらくお待ちください…");

            dic.Add("EXAMINPT", "テストを中断しました");
            dic.Add("EXAMPASS", "認証テスト合格");
            dic.Add("EXAMFAIL", "認証テスト不合格");
            dic.Add("TESTTITLE", "認証テスト");
            dic.Add("VIEWTITLE", "入力ミス表示");

            dic.Add("REASON1", "入力速度{0}文字／時間，合格速度{1}文字／時間，入力速度が足りませんでした！");
            dic.Add("REASON2", "入力ミス数{0}，ミスが多く存在します！");

            dic.Add("PMPERR", "入力ミス数{0}");
            dic.Add("PMPSPD", "入力速度{0}");

            dic.Add("SELFC001", "修正入力データを取得中です。しばらくお待ちください…");
            dic.Add("SELFC002", "修正入力データの取得に失敗しました。少し時間を置いてから再度試してください。");
            dic.Add("SELFC003", "修正入力");

            dic.Add("ERR102", "サーバーへの接続が失敗しました！");
        }
        static void InitEnStr(Dictionary<string, string> dic)
        {
            dic.Add("ERR", "Error");
            dic.Add("PROMPT", "Prompt");
            dic.Add("QUES", "Question");
            dic.Add("ERR300", "Open the Help file failed! Install the PDF file reading tools.");
            dic.Add("ERR301", "Test Documents failed! Please try again later.");
            dic.Add("ERR302", "Practice documents failed! Please try again later.");
            dic.Add("ERR303", "Download the Help file failed!");
            dic.Add("DOWNHELP", "In the Help file download. Please wait. . .");
            dic.Add("DOWNEXAM", "In the preparation of the test files. Please wait. . .");
            dic.Add("DOWNEXER", "In the practice file preparation. Please wait. . .");


            dic.Add("EXAMINPT", "Testing Outages");
            dic.Add("EXAMPASS", "Test pass");
            dic.Add("EXAMFAIL", "Test Failed");
            dic.Add("TESTTITLE", "Test");
            dic.Add("VIEWTITLE", "Error viewing");

            // Uses the same placeholder order as the other tables: {0} is the measured speed and
            // {1} the required speed.
            dic.Add("REASON1", "Entry speed of {0}characters/hour,Request a speed of {1}characters/hour,Speed does not meet requirements");
            dic.Add("REASON2", "Errors{0}，Too many errors does not meet requirements!");

            dic.Add("PMPERR", "Errors{0}");
            dic.Add("PMPSPD", "Entry speed{0}");

            dic.Add("SELFC001", "自检信息准备中。请稍侯。。。");
            dic.Add("SELFC002", "自检信息取得失败！请稍后再试。");
            dic.Add("SELFC003", "Self Check");
            
            dic.Add("BC001", "Passed");
            dic.Add("BC002", "No Pass");

            dic.Add("ERR102", "Connect server fail!");
        }

        /// <summary>
        /// 取得字符串
        /// </summary>
        public static string GetStr(string key)
        {
            // Starts null so that an unrecognized language returns before the lookup. Only "CN",
            // "JP" and "EN" select a table, and they are matched case-sensitively.
            Dictionary<string, string> dic = null;
            if (EEProc.Language == "CN") dic = m_DicCn;
            else if (EEProc.Language == "JP") dic = m_DicJp;
            else if (EEProc.Language == "EN") dic = m_DicEn;
            else return "";

            // A missing key yields an empty string rather than an exception. If InitStr has not
            // run, every key misses, so every call returns an empty string.
            if (dic.ContainsKey(key)) return dic[key];
            return "";
        }

        /// <summary>
        /// Static tables shared by all callers for the life of the process, filled only by InitStr.
        /// </summary>
        static Dictionary<string, string> m_DicCn = new Dictionary<string, string>();
        static Dictionary<string, string> m_DicJp = new Dictionary<string, string>();
        static Dictionary<string, string> m_DicEn = new Dictionary<string, string>();

    }
}
