/*
 * Holds UI message texts in Chinese, Japanese and English, each in its own static table under the
 * same keys. InitStr fills all three tables once, and GetStr returns the text for a key in the
 * language chosen by My.Language. Until InitStr has run, or for a key or language not listed,
 * GetStr returns an empty string instead of throwing.
 */
using System.Collections.Generic;

namespace Melvolin.DataInput.Client
{
    public class StrDic
    {
        /// <summary>
        /// The three tables are shared by the whole process, and entries are added only through
        /// InitStr.
        /// </summary>
        static Dictionary<string, string> m_DicCn = new Dictionary<string, string>();
        static Dictionary<string, string> m_DicJp = new Dictionary<string, string>();
        static Dictionary<string, string> m_DicEn = new Dictionary<string, string>();

        public static void InitStr()
        {
            // The Chinese table doubles as the filled-once flag: once it has entries, later calls
            // return here, which keeps Dictionary.Add from throwing on keys already present.
            if (m_DicCn.Count > 0) return;

            // Each language method adds the same 41 keys, so switching language never turns a
            // listed key into an empty result.
            InitCnStr(m_DicCn);
            InitJpStr(m_DicJp);
            InitEnStr(m_DicEn);
        }

        private static void InitCnStr(Dictionary<string, string> dic)
        {
            // Short labels for the error, prompt and question categories.
            dic.Add("ERR","错误信息");
            dic.Add("PROMPT", "提示信息");
            dic.Add("QUES", "确认信息");

            // Messages about committing entries, checking a single item, and differences from a
            // previous entry.
            dic.Add("CommitMsg", "是否提交录入内容");
            dic.Add("ErrorMsgRequired", "当前录入项目为必输项");
            dic.Add("ErrorMsgFixLength", "当前录入项目固定长度");
            dic.Add("ErrorMsgRegex", "请设置Format属性");
            dic.Add("ErrorMsgFormat", "输入格式错误");
            dic.Add("ErrorMsgTDiff", "录入错误，请确认！");
            dic.Add("ErrorMsgDiff", "录入和前一次的内容不一致，请确认！");

            // Messages for comparison and quality-check steps; two of them name the F5 key.
            dic.Add("ErrorCInit", "所有要比较的数据都相同或者已经都处理完了,将关闭录入界面并提交数据");
            dic.Add("ErrorQCInit", "没有数据或者所有数据都已经处理完了，将关闭录入界面并提交数据");
            dic.Add("ErrorCMModify", "你已经对数据进行修改，请按[F5]键进行质检");
            dic.Add("ErrorCMHasError", "该数据含有错误信息，请进行修改并按[F5]键进行质检");
            dic.Add("ErrorQCSelect", "每一个需要标识的项目必须进行标识");

            // Templates with a {0} slot for the caller to fill with the character or the length.
            dic.Add("ErrorChar", "字符{0}禁止录入");
            dic.Add("ErrorFixLen", "项目输入字符数必须为{0}个!");
            dic.Add("ErrorMaxLen", "项目最大长度为{0},无法继续录入!");


            // Numbered general messages INFO100 to INFO122; INFO106 and INFO110 also carry a {0}
            // slot.
            dic.Add("INFO100", "数据已经修改，是否保存？");
            dic.Add("INFO101", "有新的录入式样需要下载！");
            dic.Add("INFO102", "帮助文件打开失败！请安装PDF文件阅读工具。");
            dic.Add("INFO103", "帮助文件下载失败！");
            dic.Add("INFO104", "帮助阅读工具下载完成！");
            dic.Add("INFO105", "帮助阅读工具下载失败！");
            dic.Add("INFO106", "指定的帮助文件{0}不存在！");
            dic.Add("INFO107", "图形文件错误，无法显示！");
            dic.Add("INFO108", "创建窗体失败，请确认窗体指定是否正确！");
            dic.Add("INFO109", "C作业敏感字符还存在！");
            dic.Add("INFO110", "第{0}项必须录入，不能跳过！");
            dic.Add("INFO111", "当前作业未完成。是否需要系统保存这个作业等你随后来完成？");
            dic.Add("INFO112", "无法取得原图，请和管理员联系！");
            dic.Add("INFO113", "请确认是否为问题图像？有问题的图像不用录入，不计入积分。");
            dic.Add("INFO114", "取消图像有问题的状态。");
            dic.Add("INFO115", "图像有问题，无法录入。");
            dic.Add("INFO116", "录入内容不一致，无法比较，请确认录入是否完成！");
            dic.Add("INFO117", "输入字符非法，请确认！");
            dic.Add("INFO118", "正确数据：");
            dic.Add("INFO119", " 付签为:");
            dic.Add("INFO120", " 录入说明");
            dic.Add("INFO121", " 前一件数据为空，不能粘贴");
            dic.Add("INFO122", "当前作业未录入字符。请确认是否提交？");
        }

        private static void InitJpStr(Dictionary<string, string> dic)
        {
            // Same keys in Japanese, partly in a different order, which a dictionary lookup
            // ignores.
            dic.Add("ERR", "エラーメッセージ");
            dic.Add("PROMPT", "メッセージ");
            dic.Add("QUES", "確認メッセージ");

            dic.Add("CommitMsg", "入力データを送信しますか？");
            dic.Add("ErrorMsgRequired", "入力必須項目です");
            dic.Add("ErrorMsgFixLength", "全桁入力の項目です");
            dic.Add("ErrorMsgRegex", "フォーマットの属性を設定してください");
            dic.Add("ErrorMsgFormat", "入力ルールに違反しています");
            dic.Add("ErrorMsgTDiff", "入力ミスです。確認してください");
            dic.Add("ErrorMsgDiff", "前回の入力内容と不一致です。確認してください");

            dic.Add("ErrorCInit", "このデータは既に実施済みか、合格したテストと同様のものです。データを送信して画面を閉じます");
            dic.Add("ErrorQCInit", "データが存在しないか、すべて処理が終了しました。データを送信して画面を閉じます");
            dic.Add("ErrorCMModify", "データが修正されました。[F5]キーを押して品質検査をおこなってください");
            dic.Add("ErrorCMHasError", "当該のデータに入力ミスがあります。修正して[F5]キーを押して品質検査をおこなってください");
            dic.Add("ErrorQCSelect", "每一个需要标识的项目必须进行标识");


            // Here ErrorMaxLen has no {0} slot, unlike its Chinese and English entries, so the
            // length is not part of this text.
            dic.Add("ErrorChar", "文字{0}が入力禁止です。");
            dic.Add("ErrorMaxLen", "桁オーバーです。");
            dic.Add("ErrorFixLen", "项目输入字符数必须为{0}个!");


            // INFO keys match the Chinese table one for one, with the same {0} slots in INFO106
            // and INFO110.
            dic.Add("INFO100", "データが変更されました。保存しますか？");
            dic.Add("INFO101", "新しい入力仕様書がありますので、ダウンロードをおこないます。");
            dic.Add("INFO102", "入力仕様ファイルが表示できません。PDF閲覧ソフトをインストールしてください。");
            dic.Add("INFO103", "入力仕様書のダウンロードに失敗しました。");
            dic.Add("INFO104", "PDF閲覧ソフトのダウンロードが完了しました。");
            dic.Add("INFO105", "PDF閲覧ソフトのダウンロードに失敗しました。");
            dic.Add("INFO106", "指定した入力仕様書{0}は存在しません。");
            dic.Add("INFO107", "画像ファイルが異常のため、表示することができません。");
            dic.Add("INFO108", "画面の編集ができませんでした。入力項目が正しく指定されているか確認してください。");
            dic.Add("INFO109", "C作業に記号文字が残っています。");
            dic.Add("INFO110", "項目{0}は入力必須項目です。飛ばして進むことはできません。");
            dic.Add("INFO111", "現在のバッチは完了していません。後で続きから作業できるように、システムに保存しておきますか？");
            dic.Add("INFO112", "画像ファイルのダウンロードに失敗しました。");
            dic.Add("INFO113", "画像が不備・不鮮明の場合入力不要です。不備画像にするとポイントは発生しません。");
            dic.Add("INFO114", "不備状態を取り消します。");
            dic.Add("INFO115", "画像不備です。入力できません。");
            dic.Add("INFO116", "录入内容不一致，无法比较，请确认录入是否完成！");
            dic.Add("INFO117", "入力する文字種類を確認してください！");
            dic.Add("INFO118", "正しい値：");
            dic.Add("INFO119", " 付箋：");
            dic.Add("INFO120", " 入力仕様");
            dic.Add("INFO121", " 前一件数据为空，不能粘贴");
            dic.Add("INFO122", "当前作业未录入字符。请确认是否提交？");


        }



        private static void InitEnStr(Dictionary<string, string> dic)
        {
            // English texts, keyed the same as the other two tables.
            dic.Add("ERR", "Error");
            dic.Add("PROMPT", "Prompt");
            dic.Add("QUES", "Question");

            dic.Add("CommitMsg", "Whether to offer the entry content?");
            dic.Add("ErrorMsgRequired", "Current entries must be input");
            dic.Add("ErrorMsgFixLength", "Current entries to a fixed length");
            dic.Add("ErrorMsgRegex", "Please set the Format property");
            dic.Add("ErrorMsgFormat", "Input format error");
            dic.Add("ErrorMsgTDiff", "Entry errors, please confirm.");
            dic.Add("ErrorMsgDiff", "Entry consistent with the previous content is not, please confirm");

            dic.Add("ErrorCInit", "All data to be compared are the same or have already done, it closes the input interface and submit data");
            dic.Add("ErrorQCInit", "No data or has finished processing all the data, submit data entry interface and will be closed");
            dic.Add("ErrorCMModify", "You have to modify the data, press [ f5 ] key to quality inspection");
            dic.Add("ErrorCMHasError", "The data contains the error message, please modify and press [ f5 ] keys to quality");
            dic.Add("ErrorQCSelect", "Identify Each item must be a need to identify");

            dic.Add("ErrorChar", "The character {0} prohibition of entry");
            dic.Add("ErrorFixLen", "Current entries enter the number of characters must be {0}");
            dic.Add("ErrorMaxLen", "Current entries with a maximum length of {0} and cannot continue recording!");


            dic.Add("INFO100", "Data has been modified, do you want to save?");
            dic.Add("INFO101", "There is a new entry help will need to download!");
            dic.Add("INFO102", "Open the Help file failed! Install the PDF file reading tools.");
            dic.Add("INFO103", "Help file download failed!");
            dic.Add("INFO104", "Help reading tool download is complete!");
            dic.Add("INFO105", "Help reading tool download failed!");
            dic.Add("INFO106", "Specifies the Help file {0} does not exist!");
            dic.Add("INFO107", "Graphics file errors to be displayed!");
            dic.Add("INFO108", "Failed to create the form, make sure that the form specified is correct!");
            dic.Add("INFO109", "Sensitive Character C job there!");
            dic.Add("INFO110", "Under Item {0} must be entry, you cannot skip!");
            dic.Add("INFO111", "The current job is not complete. If the system needs to save this job when you're done then?");
            dic.Add("INFO112", "Unable to get the image, please contact the administrator!");
            dic.Add("INFO113", "Verify that the image is a problem? There is a problem with the images don't have to entry, not included in the integral.");
            dic.Add("INFO114", "Cancel the status of the images have a problem.");
            dic.Add("INFO115", "A problem with the image, you cannot input.");
            dic.Add("INFO116", "Entry content is inconsistent and cannot be compared, verify that the entry is complete!");
            dic.Add("INFO117", "Enter the characters illegal, please confirm!");
            dic.Add("INFO118", "Correct Data：");
            dic.Add("INFO119", " Additional Markup:");
            dic.Add("INFO120", " Help");
            dic.Add("INFO121", " The previous data is empty, you cannot paste");
            dic.Add("INFO122", "Current job is not input character. Please confirm that you want to submit?");
        }

        /// <summary>
        /// Any language other than Cn, Jp or En returns an empty string before a lookup.
        /// </summary>
        public static string GetStr(string key)
        {
            Dictionary<string, string> dic = null;

            if (My.Language == LanguageType.Cn)
            {
                dic = m_DicCn;
            }
            else if (My.Language == LanguageType.Jp)
            {
                dic = m_DicJp;
            }
            else if (My.Language == LanguageType.En)
            {
                dic = m_DicEn;
            }
            else
            {
                return "";
            }

            // A missing key yields an empty string; a null key makes Dictionary.ContainsKey throw
            // ArgumentNullException.
            if (dic.ContainsKey(key))
            {
                return dic[key];
            }
            else
            {
                return "";
            }
        }
    }
}
