using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;

namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary>
    /// 字典处理类
    /// </summary>
    public class UserDic
    {
        /// <summary>
        /// 字典
        /// </summary>
        private List<WordInfo> m_Words = new List<WordInfo>();
        
        /// <summary>
        /// The candidate list control; BindTextBox recreates it if it has been disposed.
        /// </summary>
        private WordTip m_PromptFrm = new WordTip();// 提示单词列表

        /// <summary>
        /// Display cap: the plain-prefix scan gathers up to three times this many (30) before
        /// ranking, and the wildcard scan stops at this many.
        /// </summary>
        private int MaxWord = 10;// 每次显示的单词
        private TextBox MyInput;// 要自动输入的页面
        private Control MainPanle;// 页面的父panel
        /// <summary>
        /// Offsets from GetXY, the summed locations of the containers between the box and
        /// MainPanle.
        /// </summary>
        private int m_StartX;// panel 相对于父窗体的 X 位置
        private int m_StartY;// panel 相对于父窗体的 Y 位置
        
        /// <summary>
        /// Raised only while SetMeTop reorders the panel's children, so that Inp_Leave ignores that
        /// moment.
        /// </summary>
        private bool MyMask = false;// 我被屏蔽啦 !
        private bool HideDic = false;//是否隐藏字典窗体
        /// <summary>
        /// Set by LoadDic; when true, FindWords upper-cases its input before searching.
        /// </summary>
        private bool m_IsKeyDic = false;// 是否 区分大小写

        /// <summary>
        /// Kept so UnBind removes exactly the handlers BindTextBox attached.
        /// </summary>
        private EventHandler ChangeEvent;
        private System.EventHandler LeaveEvent;
        private KeyEventHandler KeyDownEvent;
        private KeyPressEventHandler KeyPressEvent;


        /// <summary>
        /// 默认构造
        /// </summary>
        public UserDic()
        {
        }

        /// <summary>
        /// 载入字典
        /// </summary>
        /// <param name="dicContent">字典内容</param>
        /// <returns>成功载入条数</returns>
        public int LoadDic(string dicContent)
        {
            // Splits at '\n' and drops every '\r', turning each non-empty line into a WordInfo
            // appended to whatever m_Words already holds. A last line without a trailing newline
            // is added after the loop. Any exception, for example from a null string, returns -1
            // and skips sorting.
            char[] cc;
            StringBuilder sb = new StringBuilder();
            WordInfo info;
            try
            {
                cc = dicContent.ToCharArray();

                //分离每行内容
                foreach (char c in cc)
                {
                    if (c == '\n')//碰到分隔符(换行)
                    {
                        if (sb.Length > 0)
                        {
                            info = new WordInfo();
                            info.SetWordInfo(sb.ToString());
                            m_Words.Add(info);
                            sb.Length = 0;
                        }
                    }
                    else if (c == '\r')//忽略
                    {
                        continue;
                    }
                    else
                    {
                        sb.Append(c);
                    }
                }
                if (sb.Length > 0)
                {
                    info = new WordInfo();
                    info.SetWordInfo(sb.ToString());
                    m_Words.Add(info);
                }
            }
            catch//字典文件无法读取
            {
                return -1;
            }

            //检查是否区分大小写
            for (int i = 0; i < m_Words.Count; i++)
            {
                // Only the first entry with a non-empty Word is checked: if its RealWord differs
                // from Word (a "key,text" line whose second field is not a number), lookups switch
                // to upper-cased input.
                if (m_Words[i].Word == "")
                {
                    continue;
                }
                if (m_Words[i].Word != m_Words[i].RealWord) m_IsKeyDic = true;
                break;
            }

            //对于行进行排序
            m_Words.Sort(MyCompare);
            // The count includes entries from earlier loads, since the list is never cleared.
            return m_Words.Count;
        }

        /// <summary>
        /// 绑定TextBox控件
        /// </summary>
        /// <param name="tbInp">要绑定的输入框</param>
        /// <param name="pnlMain">输入框所处的面板控件</param>
        public void BindTextBox(TextBox tbInp, Control pnlMain)
        {
            // Binding a different, still-live box first detaches the old one.
            if (MyInput != null && (MyInput != tbInp) && !MyInput.IsDisposed)
            {
                UnBind();
            }
            if (m_PromptFrm.IsDisposed) m_PromptFrm = new WordTip();
            MyInput = tbInp;
            MainPanle = pnlMain;
            // Offsets are computed once here, so later moves of the intermediate containers do not
            // shift the list.
            GetXY();
            m_PromptFrm.Parent = MainPanle;

            //关联事件
            ChangeEvent = new System.EventHandler(Inp_TextChanged);
            LeaveEvent = new System.EventHandler(Inp_Leave);
            KeyDownEvent = new KeyEventHandler(Inp_OnKeyDown);
            KeyPressEvent = new KeyPressEventHandler(Inp_OnKeyPress);
            MyInput.TextChanged += ChangeEvent;
            MyInput.KeyDown += KeyDownEvent;
            MyInput.Leave += LeaveEvent;
            MyInput.KeyPress += KeyPressEvent;
        }

        /// <summary>
        /// 从输入框上脱离
        /// </summary>
        public void UnBind()
        {
            // Requires an earlier BindTextBox, otherwise MyInput is null; MyInput is left set
            // afterwards.
            MyInput.TextChanged -= ChangeEvent;
            MyInput.KeyDown -= KeyDownEvent;
            MyInput.Leave -= LeaveEvent;
            MyInput.KeyPress -= KeyPressEvent;
        }

        //输入框失去焦点的事のれ ~
        private void Inp_Leave(object sender, System.EventArgs e)
        {
            if (MyMask) return;                 //当前我被屏蔽啦 !
            // Focus may sit on the list after the Down arrow, and hiding it then would take the
            // list away mid-selection.
            if (m_PromptFrm.Focused) return;    //如果当前焦点在下拉框上则不能隐藏
            if (m_PromptFrm.Visible) m_PromptFrm.Hide();//以上两种情况全不是则隐藏下拉框
        }

        //输入框内容发生变化事件
        private void Inp_TextChanged(object sender, EventArgs e)
        {
            // When HideDic is set, the list is only ever hidden and no lookup happens.
            if (HideDic)
            {
                if (m_PromptFrm.Visible) m_PromptFrm.Hide();
            }
            else if (MyInput.Text != "")
            {
                //根据空格显示不同提示
                string[] ss = MyInput.Text.Split(' ');
                // Example: text "ab cd ef" with the caret at 4 gives s = "ab c", two pieces, so
                // curIdx = 1 and "cd" is looked up; with the caret at the end the last segment is
                // used.
                int curIdx = ss.Length - 1;
                if (ss.Length > 1 && MyInput.SelectionStart < MyInput.Text.Length)
                {
                    string s = MyInput.Text.Substring(0, MyInput.SelectionStart);
                    string[] sTmps = s.Split(' ');
                    curIdx = sTmps.Length - 1;
                }
                // The whole segment is searched, including characters after the caret; WordTip
                // receives the box, all segments, the index and the candidates.
                m_PromptFrm.SetWords(MyInput, ss, curIdx, FindWords(ss[curIdx]));
                // Only if SetWords left the list visible is it placed just below the box, brought
                // to the front and focus handed back so typing continues.
                if (m_PromptFrm.Visible)
                {
                    m_PromptFrm.Location = new Point(m_StartX + MyInput.Location.X, m_StartY + MyInput.Location.Y + MyInput.Height);
                    SetMeTop(m_PromptFrm);
                    MyInput.Focus();
                }
            }
            else m_PromptFrm.Hide();
        }

        //按键事件
        private void Inp_OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Half-width and full-width digits 1–9 select GetWord(1)–GetWord(9), and 0 selects
            // GetWord(0); any other key is typed normally.
            if (!m_PromptFrm.Visible) return;
            string str="";
            //如果是1-0 键弹出字符
            if (e.KeyChar == '1' || e.KeyChar == '１') str = m_PromptFrm.GetWord(1);
            else if (e.KeyChar == '2' || e.KeyChar == '２') str = m_PromptFrm.GetWord(2);
            else if (e.KeyChar == '3' || e.KeyChar == '３') str = m_PromptFrm.GetWord(3);
            else if (e.KeyChar == '4' || e.KeyChar == '４') str = m_PromptFrm.GetWord(4);
            else if (e.KeyChar == '5' || e.KeyChar == '５') str = m_PromptFrm.GetWord(5);
            else if (e.KeyChar == '6' || e.KeyChar == '６') str = m_PromptFrm.GetWord(6);
            else if (e.KeyChar == '7' || e.KeyChar == '７') str = m_PromptFrm.GetWord(7);
            else if (e.KeyChar == '8' || e.KeyChar == '８') str = m_PromptFrm.GetWord(8);
            else if (e.KeyChar == '9' || e.KeyChar == '９') str = m_PromptFrm.GetWord(9);
            else if (e.KeyChar == '0' || e.KeyChar == '０') str = m_PromptFrm.GetWord(0);
            else return;
            // An empty choice lets the digit be typed as usual. Setting Text raises TextChanged,
            // which may reopen the list, so Hide has to come after it.
            if (str == "") return;
            int iIdx = MyInput.SelectionStart;
            MyInput.Text = str;
            // The caret moves to the first space at or after its old position, i.e. the end of the
            // completed word, or to the text end (also when the new text is shorter than that).
            iIdx = str.IndexOf(' ', Math.Min(iIdx, str.Length));
            if (iIdx < 0) iIdx = MyInput.Text.Length;
            MyInput.SelectionStart = iIdx;
            m_PromptFrm.Hide();
            // Clearing KeyChar and setting Handled keep the digit itself out of the box.
            e.KeyChar = '\0';
            e.Handled = true;
        }
        //按键落下事件
        private void Inp_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Keys are intercepted only while the list is showing.
            if (!m_PromptFrm.Visible) return;
            if (e.KeyCode == Keys.Down)//如果按了下箭头会聚焦到下拉框
            {
                m_PromptFrm.Focus();
            }
            else if (e.KeyCode == Keys.Right)
            {
                // Right arrow accepts GetWord(0) only with the caret at the end, so elsewhere it
                // still just moves the caret.
                if (MyInput.SelectionStart != MyInput.Text.Length) return;
                string str = m_PromptFrm.GetWord(0);
                if (str == "") return;
                MyInput.Text = str;
                MyInput.SelectionStart = str.Length;
                m_PromptFrm.Hide();
                e.Handled = true;
            }
        }
        //获得输入框坐标( 相对于父容器 panel )
        private void GetXY()
        {
            // Example: a box inside a group box at (10,20) that sits directly on MainPanle gives
            // offsets (10,20); the box's own location is added when the list is placed.
            m_StartX = 0; m_StartY = 0;
            Control obj = MyInput;
            while (obj.Parent != MainPanle)
            {
                // If MainPanle is not an ancestor, the walk reaches the top and keeps the sums
                // collected so far.
                if (obj.Parent == null) return;// 如果找到头都没找到则直接退出
                m_StartX += obj.Parent.Location.X;
                m_StartY += obj.Parent.Location.Y;
                obj = obj.Parent;
            }
        }
        //把控制置到顶端
        private void SetMeTop(Control obj)
        {
            // Index 0 is the front of the panel's z-order, so the list draws over sibling
            // controls.
            int idx = MainPanle.Controls.GetChildIndex(obj);
            if (idx == 0) return;
            MyMask = true;
            MainPanle.Controls.SetChildIndex(obj, 0);
            MyMask = false;
        }

        /// <summary>
        /// 添加单词
        /// </summary>
        /// <param name="word">要添加的单词</param>
        /// <returns>true:添加成功  false:单词已经存在了</returns>
        public bool AddWord(string word)
        {
            // Binary search in MyCompare order: an equal word returns false; otherwise low ends at
            // the insertion point that keeps the list sorted. The new entry gets use count 1 and
            // no RealWord. Any exception returns false.
            try
            {
                int low = 0;
                int high = m_Words.Count - 1;
                int mid = 0;
                WordInfo info = new WordInfo();
                info.Word = word;
                info.UseFrequency = 1;
                if (m_Words.Count == 0)
                {
                    m_Words.Add(info);
                    return true;
                }

                //使用二分法进行检查
                while (low <= high)
                {
                    mid = (low + high) / 2;
                    // The order of LoadDic's sort, in which only the same word compares equal.
                    int cmp = MyCompare(info, m_Words[mid]);
                    if (cmp == 0) return false;//文字相同
                    if (cmp > 0) low = mid + 1; else high = mid - 1;
                }
                m_Words.Insert(low, info);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 查找可能的单词
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public List<WordInfo> FindWords(string word)
        {
            // Returns at most MaxWord entries whose Word starts with the given prefix, best use
            // count first, with CurIdx numbered from 0; an empty key gives an empty list.
            if (m_IsKeyDic) word = word.ToUpper();
            List<WordInfo> words = new List<WordInfo>();
            try
            {
                if (word == "") return words;
                int idx = 0;
                int starIdx = 0;
                Regex m = null;

                //全角处理
                word = word.Replace('？', '?').Replace('×', '*');

                //处理单词中?部分
                idx = word.IndexOf('?');
                starIdx = word.IndexOf('*');
                // A wildcard after the first character builds an unanchored regex and searches by
                // the text before the first wildcard. Example: "ab?d" gives regex "ab\wd" and
                // prefix "ab"; "a*c" gives "a\w*c" and prefix "a".
                if (idx > 0 || starIdx > 0)
                {
                    int cut = idx;
                    if (cut < 0 || starIdx > 0 && starIdx < idx) cut = starIdx;
                    m = new Regex(word.Replace("?", "\\w").Replace("*", "\\w*"), RegexOptions.Singleline);
                    word = word.Substring(0, cut);
                }
                bool bHave = false;
                int low = 0;
                int high = m_Words.Count - 1;
                int iIdx = 0;
                while (low <= high)
                {
                    // Rounds the midpoint up; any hit is enough because the loop below walks back
                    // to the first match.
                    iIdx = (low + high) / 2 + (low + high) % 2;
                    int cmp = Compare(word, m_Words[iIdx].Word);
                    // Compare returns 0 exactly when the entry begins with the key.
                    if (cmp == 0)
                    {
                        bHave = true;
                        break;
                    }
                    if (cmp > 0) low = iIdx + 1; else high = iIdx - 1;
                }
                //找到单词，判断这个词的前后是否相同
                if (bHave)
                {
                    //往前查找相同前缀的单词
                    for (int i = iIdx - 1; i >= 0; i--)
                    {
                        // Moves iIdx back to the first entry in the run of entries sharing the
                        // prefix.
                        if (Compare(word, m_Words[i].Word) == 0) iIdx--;
                        else break;
                    }

                    //判断每个单词是否满足要求
                    if (m == null)
                    {
                        for (int i = iIdx; i < m_Words.Count; i++)
                        {
                            // Plain prefix: the run is collected until it ends, capped at 30, so
                            // ranking chooses among more than the first ten.
                            if (Compare(word, m_Words[i].Word) == 0)
                            {
                                words.Add(m_Words[i]);
                                if (MaxWord * 3 == words.Count)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = iIdx; i < m_Words.Count; i++)
                        {
                            // Wildcards: each entry is tested against the regex and the scan stops
                            // after MaxWord hits. It also stops at the first tested entry that no
                            // longer starts with the prefix.
                            Match ma = m.Match(m_Words[i].Word);
                            if (ma.Success)
                            {
                                words.Add(m_Words[i]);
                                if (MaxWord == words.Count)
                                {
                                    break;
                                }
                            }
                            if (!m_Words[i].Word.StartsWith(word))
                            {
                                break;
                            }
                        }
                    }
                }

                //对结果进行排序
                words.Sort(FrequencyCompare);
                // Sorting by use count first means the trim keeps the most-used entries.
                if (words.Count > MaxWord)//如果多于 MaxWord 则显示 MaxWord
                {
                    List<WordInfo> wordTmp=new List<WordInfo>();
                    for (int i = 0; i < MaxWord; i++) wordTmp.Add(words[i]);
                    words = wordTmp;
                }

                // CurIdx feeds DispWord's "n:" label.
                for (int i = 0; i < words.Count; i++)
                    words[i].CurIdx = i;
            }
            catch { }
            // An exception is swallowed and whatever was gathered so far is returned.
            return words;
        }

        /// <summary>
        /// 按使用次数比较排序
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static int FrequencyCompare(WordInfo x, WordInfo y)
        {
            // Descending order: higher UseFrequency sorts first; ties compare equal.
            if (x.UseFrequency < y.UseFrequency) return 1;
            else if (x.UseFrequency == y.UseFrequency) return 0;
            else return -1;
        }

        /// <summary>
        /// 根据查找索引和单词进行比较
        /// </summary>
        /// <param name="key">索引</param>
        /// <param name="word">比较的单词</param>
        /// <returns>当索引和单词匹配时返回</returns>
        public int Compare(string key,string word)
        {
            // Compares only the common prefix. Example: key "ab" against "abc" gives 0; key "abcd"
            // against "ab" gives 1 (search right); "ac" against "ab" gives the CompareTo result.
            int length = Math.Min(key.Length, word.Length);
            int result = key.Substring(0, length).CompareTo(word.Substring(0, length));
            if (result == 0)
            {
                if (key.Length > word.Length) return 1; else return 0;
            }
            else return result;
        }

        /// <summary>
        /// Compares prefixes of growing length, then length, so "ab" sorts before "abc". FindWords'
        /// search and its neighbour scans expect words sharing a prefix to sit together in this
        /// order.
        /// </summary>
        private static int MyCompare(WordInfo x, WordInfo y)
        {
            int max = Math.Min(x.Word.Length, y.Word.Length);
            if (max == 0) return x.Word.CompareTo(y.Word);
            for (int i = 1; i <= max; i++)
            {
                int bResule = x.Word.Substring(0, i).CompareTo(y.Word.Substring(0, i));
                if (bResule != 0) return bResule;
            }
            if (x.Word.Length > y.Word.Length) return 1;
            else if (x.Word.Length == y.Word.Length) return 0;
            else return -1;
        }
    }

    /// <summary>
    /// 单词
    /// </summary>
    public class WordInfo
    {
        /// <summary>
        /// Optional display text, set by SetWordInfo from a non-numeric second field.
        /// </summary>
        private string m_RealWord = "";//真实单词
        /// <summary>
        /// The key that sorting and searching use.
        /// </summary>
        public string Word = "";//检索用单词
        public int UseFrequency = 0; // 使用次数
        public int CurIdx = 0;//当前序号

        /// <summary>
        /// 真实单词
        /// </summary>
        public string RealWord
        {
            set { m_RealWord = value; }
            get
            {
                // Falls back to Word when no display text was given.
                if (m_RealWord == "") return Word; else return m_RealWord;
            }
        }
        /// <summary>
        /// 显示结果
        /// </summary>
        public string DispWord
        {
            get
            {
                // Example: CurIdx 3 with RealWord "apple" gives "3:apple".
                if (RealWord != "") return CurIdx + ":" + RealWord;
                return CurIdx + ":" + Word;
            }
        }

        //从行获得相应单词信息
        public void SetWordInfo(string line)
        {
            // A line without a comma is the whole Word. Otherwise the first field becomes Word and
            // a later field becomes strUse; a trailing empty field leaves the previous value in
            // strUse.
            if (!line.Contains(","))
            {
                Word = line;
                return;
            }
            StringBuilder sb = new StringBuilder();
            int r = 0;
            string strUse = "";
            for (int i = 0; i < line.Length; i++)
            {
                // "\," yields a literal comma and "\\" one backslash; a backslash before any other
                // character is kept as is.
                if (line[i] == '\\')//如果是\直接忽略
                {
                    if (i + 1 < line.Length)
                    {
                        if (line[i + 1] == ',' || line[i + 1] == '\\') i++;
                    }
                }
                else if (line[i] == ',')
                {
                    if (r == 0) Word = sb.ToString(); else strUse = sb.ToString();
                    r++;
                    sb.Length = 0;
                    continue;
                }
                sb.Append(line[i]);
            }
            if (sb.Length > 0)
            {
                if (r == 0) Word = sb.ToString(); else strUse = sb.ToString();
            }
            if (strUse != "")//转换使用次数
            {
                try
                {
                    // Example: "apple,5" gives use count 5; "apple,xyz" fails to convert and
                    // becomes RealWord "xyz"; a first character of code 128 or above goes straight
                    // to RealWord.
                    if (strUse[0] < 128) UseFrequency = Convert.ToInt32(strUse);
                    else RealWord = strUse;
                }
                catch
                {
                    RealWord = strUse;
                }
            }
        }
    }
}
