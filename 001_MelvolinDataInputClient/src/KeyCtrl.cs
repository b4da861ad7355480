/*
 * Checks typing in one item view through the three handlers the constructor subscribes. A key
 * press first clears LastErrMsg; Enter then runs the whole-text checks (required, fixed length,
 * CheckRegex), and other printable characters are tested against the maximum length, the forbidden
 * range and the allowed range, in that order. TextChanged repeats the whole-text checks once the
 * box is full, and entering the item switches the input language and IME mode.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 录入项的按键校验类
    /// Hooks the box's KeyPress, Enter and TextChanged before AbstractItemView does; a refused key
    /// is marked Handled and its message kept in LastErrMsg.
    /// Ranges are bracket groups: [N] digits, [E] letters, [P] ASCII punctuation and space,
    /// [K] kana, [M] multi-byte; any other group is a comma-separated list of characters, e.g.
    /// "[N][?,.,%]".
    /// </summary>
    public class KeyCtrl
    {
        /// <summary>
        /// A bracket group made up only of these letters is a code group; any other group is read
        /// as literal characters.
        /// </summary>
        private const string RANGE_CODES = "NEPKM";

        private AbstractItemView m_Item;
        /// <summary>
        /// The valid and invalid code and character strings are filled by ParseRange; an empty
        /// valid pair means any character is allowed.
        /// </summary>
        private string m_ValidCodes = "";
        private string m_ValidChars = "";
        private string m_UnValidCodes = "";
        private string m_UnValidChars = "";
        /// <summary>
        /// An empty string means no error; IsHaveErr reads it.
        /// </summary>
        private string m_LastErrMsg = "";

        /// <summary>
        /// 最大长度，0为不限
        /// </summary>
        public int MaxLength = 0;
        public int DicIdx = 0;
        public bool IsFixed = false;
        public bool Required = false;
        public bool FullEnd = false;
        public bool IsFreeInput = false;
        /// <summary>
        /// 进入项目时输入法切换到片假名
        /// </summary>
        public bool KanaValid = false;
        /// <summary>
        /// 进入项目时输入法切换到平假名(汉字)
        /// </summary>
        public bool KanjiValid = false;
        public bool MyImeValid = false;
        public bool ChangeMask = false;
        /// <summary>
        /// Matched against the whole text with Regex.IsMatch, which finds a match anywhere unless
        /// the pattern is anchored.
        /// </summary>
        public string CheckRegex = "";
        public string Format = "";
        /// <summary>
        /// 汉字项目的输入法语言 "JP" / "CN"
        /// </summary>
        public string WImeMode = "";

        public KeyCtrl(AbstractItemView item)
        {
            m_Item = item;
            m_Item.KeyPress += new KeyPressEventHandler(m_Item_KeyPress);
            m_Item.Enter += new EventHandler(m_Item_Enter);
            m_Item.TextChanged += new EventHandler(m_Item_TextChanged);
        }

        /// <summary>
        /// 可输入汉字
        /// </summary>
        public bool IsHanzi
        {
            get { return m_ValidCodes.IndexOf('M') >= 0; }
        }

        public bool IsHaveErr
        {
            get { return m_LastErrMsg != ""; }
        }

        public bool IsFull
        {
            // With MaxLength 5, a text of 5 characters is full; MaxLength 0 is never full.
            get { return MaxLength > 0 && m_Item.TextLength >= MaxLength; }
        }

        public string LastErrMsg
        {
            get { return m_LastErrMsg; }
        }

        /// <summary>
        /// 设置有效字符范围，空则不限
        /// </summary>
        public void SetValidRange(string range)
        {
            // Replaces the previous range entirely; an empty range lifts the restriction.
            ParseRange(range, out m_ValidCodes, out m_ValidChars);
        }

        /// <summary>
        /// 设置禁止字符范围
        /// </summary>
        public void SetUnValidRange(string range)
        {
            ParseRange(range, out m_UnValidCodes, out m_UnValidChars);
        }

        /// <summary>
        /// 光标左右移动一个字符，移不动时返回false
        /// </summary>
        public bool MoveCusor(bool left)
        {
            if (!m_Item.Enabled)
            {
                return false;
            }
            // With text "abc" and the caret at 3, moving right gives 4, which is past the end, so
            // the caret stays and false is returned; moving left gives 2.
            int pos = m_Item.SelectionStart + (left ? -1 : 1);
            if (pos < 0 || pos > m_Item.TextLength)
            {
                return false;
            }
            // Focus comes first, then the caret is placed with an empty selection.
            m_Item.Focus();
            m_Item.SelectionStart = pos;
            m_Item.SelectionLength = 0;
            return true;
        }

        private static void ParseRange(string range, out string codes, out string chars)
        {
            codes = "";
            chars = "";
            // Text outside brackets is ignored. For "[N][?,.,%]" codes becomes "N" and chars
            // "?.%"; "[NE]" adds codes "NE".
            foreach (Match m in Regex.Matches(range, @"\[([^\]]*)\]"))
            {
                string s = m.Groups[1].Value;
                // A group such as "[NX]" is not made only of code letters, so it adds the literal
                // characters N and X.
                if (s != "" && s.Trim(RANGE_CODES.ToCharArray()) == "")
                {
                    codes += s;
                }
                else
                {
                    // Commas are removed, so a group cannot list the comma itself.
                    chars += s.Replace(",", "");
                }
            }
        }

        private static bool InRange(char c, string codes, string chars)
        {
            // Listed characters are tested before the codes.
            if (chars.IndexOf(c) >= 0)
            {
                return true;
            }
            foreach (char code in codes)
            {
                switch (code)
                {
                    case 'N':
                        if (c >= '0' && c <= '9') return true;
                        break;
                    case 'E':
                        if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z')) return true;
                        break;
                    case 'P':
                        // Space through '~' minus letters and digits, so '!' matches and 'a' does
                        // not.
                        if (c >= ' ' && c < 0x7F && !char.IsLetterOrDigit(c)) return true;
                        break;
                    case 'K':
                        // The katakana block U+30A0 to U+30FF and the halfwidth forms U+FF61 to
                        // U+FF9F.
                        if ((c >= '\u30A0' && c <= '\u30FF') || (c >= '\uFF61' && c <= '\uFF9F')) return true;
                        break;
                    case 'M':
                        // Any character above U+00FF, so kana and CJK match too, while Latin-1
                        // letters such as U+00E9 match no code.
                        if (c > 0xFF) return true;
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// 校验必输、固定长度和正则
        /// </summary>
        private bool CheckText()
        {
            string text = m_Item.Text;
            if (Required && text == "")
            {
                m_LastErrMsg = StrDic.GetStr("ErrorMsgRequired");
                return false;
            }
            // Empty text passes unless Required; otherwise the length must equal MaxLength
            // exactly, so with MaxLength 4 "123" fails.
            if (IsFixed && text != "" && text.Length != MaxLength)
            {
                m_LastErrMsg = string.Format(StrDic.GetStr("ErrorFixLen"), MaxLength);
                return false;
            }
            if (CheckRegex != "" && text != "")
            {
                try
                {
                    // The checks run in order and the first failure sets the message and returns
                    // false.
                    if (!Regex.IsMatch(text, CheckRegex))
                    {
                        m_LastErrMsg = StrDic.GetStr("ErrorMsgFormat");
                        return false;
                    }
                }
                catch (ArgumentException)
                {
                    // An invalid pattern in CheckRegex is reported as its own error rather than as
                    // a format mismatch.
                    m_LastErrMsg = StrDic.GetStr("ErrorMsgRegex");
                    return false;
                }
            }
            return true;
        }

        private void m_Item_KeyPress(object sender, KeyPressEventArgs e)
        {
            m_LastErrMsg = "";
            char c = e.KeyChar;
            if (c == '\r')
            {
                // Handled is set only when the whole-text check fails, and the message stays in
                // LastErrMsg.
                e.Handled = !CheckText();
                return;
            }
            // 控制键不校验
            if (c < ' ')
            {
                return;
            }
            // Selected text counts as replaced: with MaxLength 5, 5 characters and 2 of them
            // selected, 5 - 2 = 3 is below 5, so the key is accepted.
            if (MaxLength > 0 && m_Item.TextLength - m_Item.SelectionLength >= MaxLength)
            {
                m_LastErrMsg = string.Format(StrDic.GetStr("ErrorMaxLen"), MaxLength);
                e.Handled = true;
            }
            else if (InRange(c, m_UnValidCodes, m_UnValidChars))
            {
                // The forbidden range is tested before the allowed one, so a character in both is
                // refused with ErrorChar.
                m_LastErrMsg = string.Format(StrDic.GetStr("ErrorChar"), c);
                e.Handled = true;
            }
            else if ((m_ValidCodes != "" || m_ValidChars != "") && !InRange(c, m_ValidCodes, m_ValidChars))
            {
                // The allowed range is tested only when one has been set.
                m_LastErrMsg = StrDic.GetStr("INFO117");
                e.Handled = true;
            }
        }

        /// <summary>
        /// 输满时校验内容，有错误则不自动跳转
        /// </summary>
        private void m_Item_TextChanged(object sender, EventArgs e)
        {
            m_LastErrMsg = "";
            // A message set by this check stays until the next key press or text change.
            if (IsFull)
            {
                CheckText();
            }
        }

        /// <summary>
        /// 进入项目时切换输入法
        /// </summary>
        private void m_Item_Enter(object sender, EventArgs e)
        {
            if (IsHanzi && WImeMode != "")
            {
                // "CN" selects zh-CN and any other non-empty value selects ja-JP; the language is
                // changed only when one is returned for that culture.
                InputLanguage lang = InputLanguage.FromCulture(new CultureInfo(WImeMode == "CN" ? "zh-CN" : "ja-JP"));
                if (lang != null)
                {
                    InputLanguage.CurrentInputLanguage = lang;
                }
            }
            // KanaValid takes precedence over KanjiValid; with neither set, the IME mode is left
            // unchanged.
            if (KanaValid)
            {
                m_Item.ImeMode = ImeMode.KatakanaHalf;
            }
            else if (KanjiValid)
            {
                m_Item.ImeMode = ImeMode.Hiragana;
            }
        }
    }
}
