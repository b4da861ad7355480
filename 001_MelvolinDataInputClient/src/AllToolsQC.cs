/*
 * Holds the question codes attached to entry items. NotesInfo parses a comma-separated list of
 * "code:prompt" pairs into parallel lists, and it maps a Q key or a digit key to a code and a
 * prompt text. QuestionInfo keeps one question string per item, split from a combined string, and
 * reads or writes the slot at My.CurItemIdx. Its Prompt property passes the current item's code to
 * My.QuestionInfos.GetPrompt to build the display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MELVOLIN.ZenvoTec.Utils;

namespace Melvolin.DataInput.Client
{
    public class NotesInfo
    {
        /// <summary>
        /// The three lists run in parallel: index i in each describes the same parsed entry.
        /// </summary>
        List<string> mPrompt = new List<string>();
        List<Keys> mType = new List<Keys>();
        List<string> mQuesType = new List<string>();
        public NotesInfo(string notes)
        {
            mType.Clear();
            mPrompt.Clear();
            mQuesType.Clear();
            if (notes == "")
            {
                return;
            }
            // Example: "1:abc,Q:xyz" yields keys D1 and Q, prompts "abc" and "xyz", and codes "1"
            // and "Q"; pieces without exactly one colon are skipped.
            string[] nInfos = notes.Split(',');
            foreach (string info in nInfos)
            {
                string[] ss = info.Split(':');
                if (ss.Length == 2)
                {
                    if (ss[0] == "Q")
                    {
                        mType.Add(Keys.Q);
                    }
                    else
                    {
                        // A code such as "3" becomes Keys.D3. A code that does not form a Keys
                        // member name after the "D" prefix makes Enum.Parse throw out of the
                        // constructor.
                        mType.Add((Keys)Enum.Parse(typeof(Keys), "D" + ss[0]));
                    }
                    mPrompt.Add(ss[1]);
                    mQuesType.Add(ss[0]);
                }
            }
        }
        /// <summary>
        /// Returns the index of the first entry whose key matches, or -1 if none does; GetType
        /// turns that index into its code.
        /// </summary>
        public int Hit(Keys key)
        {
            for (int i = 0; i < mType.Count; i++)
            {
                if (key.Equals(mType[i]))
                {
                    return i;
                }
            }
            return -1;
        }
        public string GetType(int idx)
        {
            if (mQuesType.Count > idx && idx >= 0)
            {
                return mQuesType[idx];
            }
            return "";
        }
        /// <summary>
        /// A matching code returns "code：prompt". An unmatched code returns "Q：code" only if a Q
        /// entry exists, and otherwise "". Example: with entries "1:abc,Q:xyz", type "5" gives
        /// "Q：5".
        /// </summary>
        public string GetPrompt(string type)
        {
            if (type == "")
            {
                return "";
            }
            bool have = false;
            for (int i = 0; i < mQuesType.Count; i++)
            {
                if (type == mQuesType[i])
                {
                    return type + "：" + mPrompt[i];
                }
                if (mQuesType[i] == "Q")
                {
                    have = true;
                }
            }
            if (have)
            {
                return "Q：" + type;
            }
            return "";
        }
    }
    public sealed class QuestionInfo
    {
        /// <summary>
        /// Holds one question string per entry item, indexed by My.CurItemIdx.
        /// </summary>
        List<string> lstQ = new List<string>();
        public QuestionInfo()
        {
        }
        public void SetQuestionInfo(string quesInfo)
        {
            if (quesInfo == "")
            {
                lstQ.Clear();
                return;
            }
            lstQ = ItemsStrUtil.divStr(quesInfo);
        }
        public string QuesInfo
        {
            get
            {
                // All-blank slots give "" rather than a combined string of blanks.
                bool have = false;
                foreach (string s in lstQ)
                {
                    if (s != "")
                    {
                        have = true;
                        break;
                    }
                }
                if (have)
                {
                    return ItemsStrUtil.combStrs(lstQ);
                }
                return "";
            }
        }
        public string QuestionType
        {
            get
            {
                string msg = Msg;
                // IndexOf does a substring search, so any single digit such as "5" is returned as
                // is, "x" gives "Q", and an empty message gives "" because IndexOf("") is 0.
                if ("0123456789".IndexOf(msg) >= 0)
                {
                    return msg;
                }
                return "Q";
            }
        }
        public string Prompt
        {
            get
            {
                return My.QuestionInfos.GetPrompt(Msg);
            }
        }
        public string Msg
        {
            get
            {
                if (lstQ.Count > My.CurItemIdx)
                {
                    return lstQ[My.CurItemIdx];
                }
                return "";
            }
            set
            {
                // Pads with empty slots so the current index exists. Example: Count 1 and
                // CurItemIdx 3 adds three blanks before the assignment.
                while (lstQ.Count <= My.CurItemIdx)
                {
                    lstQ.Add("");
                }
                lstQ[My.CurItemIdx] = value;
            }
        }
        public void Clear()
        {
            // Blanks only the current slot and keeps the list length unchanged.
            if (lstQ.Count > My.CurItemIdx)
            {
                lstQ[My.CurItemIdx] = "";
            }
        }
    }
}
