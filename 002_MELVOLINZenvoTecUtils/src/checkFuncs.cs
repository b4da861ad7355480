/*
 * Static checks for entered values. Most take the item at itemIdx from the list
 * ItemsStrUtil.divStr returns for the record string, and return 0 when it passes. On failure they
 * return a nonzero code (1, 2 or a caller-supplied errType) and put the text in msg. checkKana
 * applies half-width katakana rules through doCheck_kana_Z, docheck_char2 and check_live over the
 * static character tables. checkName looks up name readings through the shared infoDB connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Data;

namespace MELVOLIN.ZenvoTec.Utils
{
    public class checkFuncs
    {
        /// <summary>
        /// Kana from the ka, sa, ta and ha rows. Checked against the preceding kana, it lists those
        /// that may take the voicing mark ﾞ; checked against the following kana, it lists those
        /// that may come after the small ｯ.
        /// </summary>
        private static string[] m_strKana_Z = { "ｶ", "ｷ", "ｸ", "ｹ", "ｺ", "ｻ", "ｼ", "ｽ", "ｾ", "ｿ", "ﾀ", "ﾁ", "ﾂ", "ﾃ", "ﾄ", "ﾊ", "ﾋ", "ﾌ", "ﾍ", "ﾎ" };     // 半角カタカナ
        /// <summary>
        /// Ha-row kana, the only ones allowed before the semi-voiced mark ﾟ.
        /// </summary>
        private static string[] m_strKana_HZ = { "ﾊ", "ﾋ", "ﾌ", "ﾍ", "ﾎ" };     // 半角カタカナ[HZ]
        /// <summary>
        /// Kana allowed directly before a small ｬ, ｭ or ｮ; docheck_char2 also accepts a few voiced
        /// or semi-voiced pairs.
        /// </summary>
        private static string[] m_strKana_O = { "ｷ", "ｼ", "ﾁ", "ﾆ", "ﾋ", "ﾐ", "ﾘ" };     // 半角カタカナ[O]

        // CSVファイルの中の文字をチェック
        private static string[] m_check_str = { "ﾞ", "ﾟ", "ｯ", "ｬ", "ｭ", "ｮ" };

        /// <summary>
        /// Shared by every name check. A static instance means every caller uses the same
        /// connection object. The connection string is the host's appSettings key InfoDBConnStr.
        /// </summary>
        static DBAccess infoDB = new DBAccess(System.Configuration.ConfigurationManager.AppSettings["InfoDBConnStr"] ?? "Data Source=dbserver.example;Initial Catalog=InfoDB;User ID=sa;Password=<password>");

        /// <summary>
        /// 番号最後ゼロチェック
        /// </summary>
        /// <param name="strvalue">対象文字列</param>
        /// <param name="itemIdx"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static int chkDravaroEndWith0(string strvalue, int itemIdx, ref string msg)
        {
            // A blank item or X passes; any other item must end in 0. The blank test trims but
            // EndsWith does not, so "120 " fails while " 120" passes. Nothing here catches an
            // itemIdx beyond the list, so that exception leaves the method.
            List<String> strList = ItemsStrUtil.divStr(strvalue);

            if (!(strList[itemIdx].Trim().Equals("")) && !(strList[itemIdx].Trim().Equals("X")) && !strList[itemIdx].EndsWith("0"))
            {
                // Item 2 gets the first message; every other index gets the second.
                if (itemIdx == 2)
                {
                    msg = "教材番号入力错误！";
                    return 1;
                }
                else
                {
                    msg = "学習枚数入力错误！";
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Intチェック　MIN
        /// </summary>
        /// <param name="strvalue">対象</param>
        /// <param name="minValue">最小チェック値</param>
        /// <returns></returns>
        public static int chkMinIntValue(string strvalue, string minValue, string errType, int itemIdx, ref string msg)
        {
            List<String> strList = ItemsStrUtil.divStr(strvalue);

            try
            {
                // A parse failure or an out-of-range itemIdx lands in the catch and counts as a
                // pass (0).
                int i = int.Parse(strList[itemIdx]);
                int min = int.Parse(minValue);
                int errTp = int.Parse(errType);
                // msg is assigned before the comparison, so it changes even when the value passes
                // and 0 is returned. Example: item 5 with minValue 10 and errType 2 returns 2.
                msg = "录入值小于最小值（" + minValue + "）";

                if (i < min) return errTp;
            }
            catch
            {
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// Intチェック　MAX
        /// </summary>
        /// <param name="strvalue">対象</param>
        /// <param name="maxValue">最大チェック値</param>
        /// <returns></returns>
        public static int chkMaxIntValue(string strvalue, string maxValue, string errType, int itemIdx, ref string msg)
        {
            List<String> strList = ItemsStrUtil.divStr(strvalue);
            try
            {
                int i = int.Parse(strList[itemIdx]);
                int max = int.Parse(maxValue);
                int errTp = int.Parse(errType);
                // Only a failing value sets msg. Example: item 120 with maxValue 99 and errType 1
                // returns 1.
                if (i > max)
                {
                    msg = "录入值超过最大值（" + maxValue + "）";
                    return errTp;
                }
            }
            catch
            {
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// 数値検査既定値以下
        /// </summary>
        /// <param name="strvalue">対象</param>
        /// <param name="maxValue">最大値</param>
        /// <param name="minValue">最小値</param>
        /// <param name="itemIdx"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static int chkIntRange(string strvalue, string maxValue, string minValue, int itemIdx, ref string msg)
        {
            List<String> strList = ItemsStrUtil.divStr(strvalue);

            try
            {
                int i = int.Parse(strList[itemIdx]);
                int max = int.Parse(maxValue);
                int min = int.Parse(minValue);

                // Both bounds are inclusive: with 1 and 12, items 1 and 12 pass and 13 fails,
                // always with code 1.
                if (i > max || i < min)
                {
                    msg = "录入值不在范围" + minValue + "到" + maxValue + "内";
                    return 1;
                }
            }
            catch
            {
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// 規格番号チェック (TW)
        /// 規格番号の最後の１位を検算する
        /// </summary>
        /// <param name="strvalue"></param>
        /// <param name="itemIdx"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static int chkCode(string strvalue, string errType, int itemIdx, ref string msg)
        {
            // Works on strvalue as a whole; an empty string is accepted without any check.
            if (strvalue == "")
                return 0;

            // Stays 1 if errType is not an integer, because the parse below throws before
            // assigning.
            int errTp = 1;
            try
            {
                errTp = int.Parse(errType);
                char[] chr_ary = strvalue.ToString().ToCharArray();
                int iSum = 0;
                // Every digit except the last is weighted 1, 3, 1, 3… from the left and summed.
                // The check digit is 10 minus the sum's last digit, and 10 becomes 0. For 123: 1×1
                // + 2×3 = 7, so the check digit is 3 and 123 passes, while 125 fails with a
                // message naming 3.
                for (int j = 0; j < chr_ary.Length - 1; j++)
                {
                    iSum = iSum + (int.Parse(chr_ary[j].ToString()) * (j % 2 == 0 ? 1 : 3));
                }
                int iKeta = 10 - int.Parse(iSum.ToString()[iSum.ToString().Length - 1].ToString());
                if (iKeta == 10)
                    iKeta = 0;

                if (iKeta == int.Parse(chr_ary[chr_ary.Length - 1].ToString()))
                {
                    return 0;
                }
                else
                {
                    msg = "编码不符合校验规则,校验位为" + iKeta.ToString() + "。";
                    return errTp;
                }
            }
            catch
            {
                // Any non-digit character makes int.Parse throw. The code is then reported with
                // this message and errTp rather than as a mismatch.
                msg = "编码校验时发生异常!";
                return errTp;
            }
        }


        /// <summary>
        /// カタカナ文字純語法チェック
        /// ルール①-1：直前が（ピ／プ／ペ／ポ）の時"ﾟ"はエラー
        /// ルール②：""で始まる時エラー
        /// ルール③：""で終わる時エラー
        /// ルール④：直前が（カ／キ／ク／ケ／コ／サ／シ／ス／セ／ソ／タ／チ／ツ／テ／ト行以外）の時"ﾞ"はエラー
        /// ルール⑤：直前が（ハ／ヒ／フ／ヘ／ホ行以外）の時"ﾟ"はエラー
        /// ルール⑥-1：直前が（キ／シ／チ／ニ／ヒ／ミ)時の時"ヤ行は小文字"はエラー
        /// </summary>
        /// <param name="str_text">カタカナ半角の文字列</param>
        /// <returns></returns>
        private static int doCheck_kana_Z(string str_text)
        {
            // Scans the text once per mark in m_check_str and returns 1 at the first broken rule.
            // The order of that table matters: its first three entries (ﾞ, ﾟ, ｯ) are checked here,
            // and the last three (ｬ, ｭ, ｮ) go to docheck_char2.
            string str_moji = "";
            string str_fen = "";

            for (int i = 0; i < m_check_str.Length; i++)
            {
                for (int j = 0; j < str_text.Length; j++)
                {
                    if (str_text[j].ToString().Equals(m_check_str[i].ToString()))
                    {
                        if (i < 3)    // ルール①②③④
                        {
                            // j - 1 stays inside the string only because checkKana rejects text
                            // starting with any of these marks. Likewise j + 1 below stays inside
                            // because checkKana rejects a trailing ｯ.
                            str_moji = str_text[j - 1].ToString();
                            if (m_check_str[i].ToString().Equals("ｯ"))
                            {
                                // After ｯ, the next kana must be in m_strKana_Z: ｱｯﾀ passes, ｱｯﾅ
                                // fails.
                                str_fen = str_text[j + 1].ToString();
                                if (check_live(str_fen, m_strKana_Z) == 1)
                                    return 1;
                            }
                            else
                            {
                                if (m_check_str[i].ToString().Equals("ﾟ"))
                                {
                                    // ﾊﾟ passes; ｶﾟ fails, because only the ha row may take ﾟ.
                                    if (check_live(str_moji, m_strKana_HZ) == 1)//「P」の文字を語法チェック
                                        return 1;
                                }
                                else
                                {
                                    // Before ﾞ, the kana must be in m_strKana_Z: ｶﾞ passes, ｱﾞ
                                    // fails.
                                    if (check_live(str_moji, m_strKana_Z) == 1)
                                        return 1;
                                }
                            }
                        }
                        else
                        {
                            if (!docheck_char2(j, str_text))
                                return 1;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// カタカナ文字純語法チェック内部用
        /// ルール⑥-2：直前が（キ／シ／チ／ニ／ヒ／ミ)時の時"ヤ行は小文字"はエラー
        /// </summary>
        /// <param name="n"></param>
        /// <param name="str_text"></param>
        /// <returns></returns>
        private static bool docheck_char2(int n, string str_text)
        {
            // n must be at least 1, because str_text[n - 1] is read first; checkKana ensures this
            // by rejecting a leading small kana.
            string str_moji = str_text[n - 1].ToString();
            string str_fen = "";
            // An allowed predecessor passes at once, so ｷｬ is accepted. Otherwise the small kana
            // may still follow a mark, as in ﾋﾟｬ, ｷﾞｬ, ｼﾞｬ, ﾁﾞｬ or ﾋﾞｬ; anything else, such as ｶｬ,
            // fails.
            if (n >= 1)
                if (check_live(str_moji, m_strKana_O) == 0) //「P」の文字を語法チェック
                    return true;
                else
                {
                    // When n is 1 there is no character two back, so the pair tests below fail and
                    // false is returned.
                    str_fen = n >= 2 ? str_text[n - 2].ToString() : "";
                    if (str_moji.Equals("ﾟ") && str_fen.Equals("ﾋ"))
                        return true;
                    else if (str_moji.Equals("ﾞ") && (str_fen.Equals("ｷ") || str_fen.Equals("ｼ") || str_fen.Equals("ﾁ") || str_fen.Equals("ﾋ")))
                        return true;
                    return false;
                }
            return true;
        }

        /// <summary>
        /// Returns 0 when str is in the array and 1 when it is not, which is why callers treat 1 as
        /// a broken rule.
        /// </summary>
        private static int check_live(string str, string[] str_arr)
        {
            for (int i = 0; i < str_arr.Length; i++)
            {
                if (str_arr[i].ToString().Equals(str))
                {
                    return 0;
                }
            }
            return 1;
        }

        #region 除外

        /// <summary>
        /// 日付チェック
        /// </summary>
        /// <param name="value"></param>
        /// <param name="format"></param>
        /// <param name="itemIdx"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static int CheckDate(string value, string format, int itemIdx, ref string msg)
        {
            // The tests run in this order, and the first hit decides: empty value, empty format, a
            // value starting with 00 (code 2), then a length of 3 or 4 (code 1). So 000 returns 2,
            // not 1. format is only tested for being empty and is not applied to value.
            if (String.IsNullOrEmpty(value))
            {
                msg = "日期为空 警报信息";
                return 1;
            }
            else if (String.IsNullOrEmpty(format))
            {
                msg = "没有指定日期 警报信息";
                return 1;
            }
            else if (itemIdx.ToString().Length == 0)
            {
                msg = "没有指定开始的位置";
                return 1;
            }
            else if (value.StartsWith("00"))
            {
                msg = "测试用的提示信息";
                return 2;
            }
            // judge it's length is invalid or not.
            else if (value.Length == 4 || value.Length == 3)
            {
                msg = "测试用的错误信息";
                return 1;
            }
            return 0;
        }
        #endregion

        #region 除外
#pragma warning disable IDE0060 // หลีกเลี่ยงพารามิเตอร์ที่ไม่ได้ใช้
        public static int CheckNum(string strvalue, int itemIdx, ref string msg)
        {
            // Only the first two characters matter: 23… is an error (1), 24… a warning (2), and
            // anything else passes. A null strvalue throws.
            if (strvalue.StartsWith("23"))
            {
                msg = "输入错误";
                return 1;
            }
            else if (strvalue.StartsWith("24"))
            {
                msg = "提示信息";
                return 2;
            }
            return 0;
        }
#pragma warning restore IDE0060 // หลีกเลี่ยงพารามิเตอร์ที่ไม่ได้ใช้
        #endregion

        #region 清派關連　

        /// <summary>
        /// 假名チェック
        /// </summary>
        /// <param name="kana"></param>
        /// <returns></returns>
        public static int checkKana(string kana, int itemIdx, ref string msg)
        {
            // With itemIdx 0 or below, the whole string is checked, not item 0 of the list; only a
            // positive index selects an item.
            string kana2 = kana;
            if (itemIdx > 0)
            {
                List<String> kanaList = ItemsStrUtil.divStr(kana2);
                kana2 = kanaList[itemIdx];
            }
            string str_moji = "";
            // カタカナ文字純語法チェック
            if (kana2.Length == 0)
            {
                return 0;
            }

            // ルール①-2：ﾟの文字のチェック
            str_moji = kana2[0].ToString();
            // Rejects text that starts with any entry of m_check_str (check_live returns 0 on a
            // match) or ends with ｯ. These two tests also keep the neighbour lookups in
            // doCheck_kana_Z and docheck_char2 inside the string.
            if (check_live(str_moji, m_check_str) == 0 || kana2[kana2.Length - 1].ToString().Equals("ｯ"))
            {
                msg = "假名不符合语法";
                return 1;
            }

            // ②~⑤
            if (doCheck_kana_Z(kana2) == 1)
            {
                msg = "假名不符合语法";
                return 1;
            }

            return 0;
        }
        #endregion
        #region 清派関連
        #region 除外
#pragma warning disable IDE0060 // หลีกเลี่ยงพารามิเตอร์ที่ไม่ได้ใช้
        /// <summary>
        /// 姓名チェック
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static int checkName(string name, int itemIdx, ref string msg)
        {
            // Item 0 must hold two parts split by a half-width space, and item 1 two parts split
            // by a full-width space. If either item is missing, empty or lacks its space, nothing
            // is looked up and 0 is returned.
            string str漢字 = name;
            List<String> strList = ItemsStrUtil.divStr(str漢字);

            string lastName = "";
            string firstName = "";

            DataTable 苗字dt = new DataTable();
            DataTable 名前dt = new DataTable();

            bool flg苗 = true;
            bool flg名 = true;
            bool flg姓名 = true;

            try
            {
                if (strList[0].Length == 0 || strList[1].Length == 0) { return 0; }
                if (!strList[0].Contains(" ")) { return 0; }
                if (!strList[1].Contains("　")) { return 0; }

                lastName = strList[0];
                firstName = strList[1];
            }
            catch { return 0; }

            // Only the first space splits a part, so any further spaces stay in the second part.
            string tmp姓 = lastName.Substring(0, lastName.IndexOf(" "));
            string tmpミドル = lastName.Substring(lastName.IndexOf(" ") + 1);

            string tmp名 = firstName.Substring(0, firstName.IndexOf("　"));
            string tmp名前 = firstName.Substring(firstName.IndexOf("　") + 1);

            string lastNameInfo = getLastNameInfo(tmp名, tmp姓);

            // Runs through the shared infoDB, which opens and closes its connection for each
            // query. A failed query leaves the table empty, so it reads as not found.
            infoDB.getDataFromDb(lastNameInfo, 苗字dt);
            if (苗字dt.Rows.Count == 0) { flg苗 = false; }

            string firstNameInfo = getFirstNameInfo(tmp名前, tmpミドル);

            infoDB.getDataFromDb(firstNameInfo, 名前dt);
            if (名前dt.Rows.Count == 0) { flg名 = false; }

            if (!flg苗 && !flg名) { flg姓名 = false; }

            // A missing reading is a warning (2), never an error; the message names which of the
            // two lookups found nothing.
            if (!flg姓名)
            {
                msg = "姓和名的假名发音数据库不存在，请确认";
                return 2;
            }
            else if (!flg苗)
            {
                msg = "姓的假名发音数据库不存在，请确认";
                return 2;
            }
            else if (!flg名)
            {
                msg = "名的假名发音数据库不存在，请确认";
                return 2;
            }
            else
            {
                return 0;
            }
        }
#pragma warning restore IDE0060 // หลีกเลี่ยงพารามิเตอร์ที่ไม่ได้ใช้

        /// <summary>
        /// lastnameのSQLを返す
        /// </summary>
        /// <param name="str1">苗字</param>
        /// <param name="str2">苗字読み</param>
        /// <returns></returns>
        public static string getLastNameInfo(string str1, string str2)
        {
            // Returns SQL text only. Both values are escaped with ToSqlString, and only rows with
            // IS_VALID = 1 count.
            StringBuilder sql = new StringBuilder();

            sql.Append("Select * from LASTNAME_INFO  ");
            sql.Append("Where LN_NAME = '" + ToSqlString(str1) + "'");
            sql.Append("And LN_KANA = '" + ToSqlString(str2) + "'");
            sql.Append("And IS_VALID = 1");

            return sql.ToString();
        }

        /// <summary>
        /// firstnameのSQLを返す
        /// </summary>
        /// <param name="str1">名前</param>
        /// <param name="str2">名前読み</param>
        /// <returns></returns>
        public static string getFirstNameInfo(string str1, string str2)
        {
            // Built like getLastNameInfo, but against FIRSTNAME_INFO.
            StringBuilder sql = new StringBuilder();

            sql.Append("Select * from FIRSTNAME_INFO  ");
            sql.Append("Where FN_NAME = '" + ToSqlString(str1) + "'");
            sql.Append("And FN_KANA = '" + ToSqlString(str2) + "'");
            sql.Append("And IS_VALID = 1");

            return sql.ToString();
        }

        /// <summary>
        /// SQL文字列リテラル用にエスケープする
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSqlString(string value)
        {
            // Escapes as TypistInfo does: each single quote is doubled, and null becomes an empty
            // string.
            return value == null ? "" : value.Replace("'", "''");
        }
        #endregion
        #endregion
    }
}
