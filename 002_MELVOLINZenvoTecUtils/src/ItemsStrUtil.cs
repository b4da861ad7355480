/*
 * Provides static string helpers for several tasks: converting between half-width and full-width
 * katakana through parallel lookup tables, and packing or unpacking string lists with escaped
 * delimiters. It also validates half-width kana spellings, aligns two strings to count differing
 * characters, builds XML file names, shifts ASCII to and from full-width forms, tests membership
 * in a fixed character set, and maps Chinese text through LCMapStringA. The only mutable state is
 * the lazily built m_Lev3Chars string; the other tables are fixed. For difference counting,
 * GetGroupDiffChars splits both inputs with divStr and sums GetDiffChars per item. GetDiffChars
 * calls CompareString, which runs an exhaustive recursive search for short inputs and a greedy
 * recursive walk for long ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

 namespace MELVOLIN.ZenvoTec.Utils
{
	public class ItemsStrUtil
	{
		/// <summary>
		/// Passed as dwMapFlags to LCMapString by TradToSimp (simplified) and SimpToTrad
		/// (traditional).
		/// </summary>
		private const int LCMAP_SIMPLIFIED_CHINESE = 0x02000000;
		private const int LCMAP_TRADITIONAL_CHINESE = 0x04000000;

		/// <summary>
		/// The ANSI entry point works on bytes, which is why the wrappers below encode with
		/// Encoding.Default before the call.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "LCMapStringA")]

		private static extern int LCMapString(int locale, int dwMapFlags, byte[] lpSrcStr, int cchSrc, byte[] lpDestStr, int cchDest);

		#region "常量定义"
		//有效读音
		static string[] m_strKana_Z = new string[] {"ｶ","ｷ","ｸ","ｹ","ｺ","ｻ","ｼ","ｽ","ｾ","ｿ"
													,"ﾀ","ﾁ","ﾂ","ﾃ","ﾄ","ﾊ","ﾋ","ﾌ","ﾍ","ﾎ"}; //浊音基调字
		/// <summary>
		/// Only these bases may precede ﾟ, as checked in doCheck_kana_Z.
		/// </summary>
		static string[] m_strKana_HZ = new string[] {"ﾊ","ﾋ","ﾌ","ﾍ","ﾎ"}; //半浊音
		/// <summary>
		/// A small ｬ, ｭ or ｮ is accepted right after one of these bases, as checked by
		/// docheck_char2.
		/// </summary>
		static string[] m_strKana_O = new string[] {"ｷ","ｼ","ﾁ","ﾆ","ﾋ","ﾐ","ﾘ"}; //拗音基调字
		/// <summary>
		/// Order matters: doCheck_kana_Z treats indices 0 to 2 (ﾞ, ﾟ, ｯ) as marks tied to a
		/// neighbour and indices 3 to 5 as small ya/yu/yo.
		/// </summary>
		static string[] m_check_str = new string[] {"ﾞ","ﾟ","ｯ","ｬ","ｭ","ｮ"}; //假名特殊字符

		/// <summary>
		/// Entry 0 holds single half-width characters and entry 1 holds two-character voiced pairs,
		/// so voiced pair k sits at offsets 2k and 2k+1. Both entries run parallel by index to
		/// sGetH[0]/[1] (katakana) and sGetH[2]/[3] (hiragana).
		/// </summary>
		static string[] sGetK = new string[] { "ｱｲｳｴｵｶｷｸｹｺｻｼｽｾｿﾀﾁﾂﾃﾄﾅﾆﾇﾈﾉﾊﾋﾌﾍﾎﾏﾐﾑﾒﾓﾔﾕﾖﾗﾘﾙﾚﾛﾜﾝｦｧｨｩｪｫｬｭｮｯ-","ｶﾞｷﾞｸﾞｹﾞｺﾞｻﾞｼﾞｽﾞｾﾞｿﾞﾀﾞﾁﾞﾂﾞﾃﾞﾄﾞﾊﾞﾋﾞﾌﾞﾍﾞﾎﾞﾊﾟﾋﾟﾌﾟﾍﾟﾎﾟｳﾞ" };
		static string[] sGetH = new string[] { "アイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワンヲァィゥェォャュョッー","ガギグゲゴザジズゼゾダヂヅデドバビブベボパピプペポヴ","あいうえおかきくけこさしすせそたちつてとなにぬねのはひふへほまみむめもやゆよらりるれろわんヲぁぃぅぇぉゃゅょっー","がぎぐげござじずぜぞだぢづでどばびぶべぼぱぴぷぺぽヴ" };

		#endregion
		//半角转全角
		public static string ToFullKana(string data)
		{
			StringBuilder sb = new StringBuilder();
			char[] chars = data.ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				char chTemp = chars[i];
				//符号
				if (chTemp == '+')
				{
					sb.Append("●");
					continue;
				}
				//空白
				else if (chTemp == ' ')
				{
					sb.Append("　");
					continue;
				}
				else
				{
					
					if (i < chars.Length - 1) //浊音
					{
						// A voiced pair found at offset idx maps to entry idx/2, e.g. "ｶﾞ" at 0
						// gives "ガ" and "ｷﾞ" at 2 gives "ギ". Then i++ consumes the mark.
						int idx = sGetK[1].IndexOf(data.Substring(i,2));
						if (idx >= 0)
						{
							sb.Append(sGetH[1].Substring(idx / 2, 1));
							i++;
							continue;
						}
					}
					//五十音
					int iIdx = sGetK[0].IndexOf(chTemp);
					if (iIdx >= 0) sb.Append(sGetH[0].Substring(iIdx, 1));
				}
			}
			return sb.ToString();
		}
		//全角转半角
		public static string ToKana(string data)
		{
			StringBuilder sb = new StringBuilder();
			char[] chars = data.ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				char chTemp = chars[i];
				// No continue follows, so the full-width space then falls through the lookups
				// below, which find nothing and add nothing more.
				if (chTemp == '　') sb.Append(' ');
				int iIdx = sGetH[0].IndexOf(chTemp);
				// Hiragana uses the same index as katakana, so "あ" and "ア" both become "ｱ".
				if (iIdx < 0)  iIdx = sGetH[2].IndexOf(chTemp);
				if (iIdx >= 0)
				{
					sb.Append(sGetK[0].Substring(iIdx, 1));
				}
				else
				{
					iIdx = sGetH[1].IndexOf(chTemp);
					if (iIdx < 0) iIdx = sGetH[3].IndexOf(chTemp);
					// Index times two selects the pair, e.g. "ガ" at index 0 gives "ｶﾞ". Characters
					// not found anywhere are dropped.
					if (iIdx >= 0) sb.Append(sGetK[1].Substring(iIdx*2, 2));
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Encodes the list as "a"|"b" with each '|' inside an item doubled. For example,
		/// ["a|b","c"] becomes "a||b"|"c" with the quotes. A single item is returned with its
		/// surrounding quotes trimmed, and an empty list gives "".
		/// </summary>
		public static string combStrs(List<string> items)
		{
			if (items.Count == 1)
			{
				return items[0].Trim('"');
			}

			StringBuilder sbOutput = new StringBuilder();
			int iCount = 0;
			foreach (string item in items)
			{
				if (iCount > 0)
				{
					sbOutput.Append('|');
				}
				sbOutput.Append('\"' + item.Replace("|", "||") + '\"');
				iCount++;
			}
			return sbOutput.ToString();
		}
		/// <summary>
		/// Same scheme as combStrs with '$' as the quote and '-' as the separator, so ["a-b","c"]
		/// becomes $a--b$-$c$.
		/// </summary>
		public static string combStrs2(List<string> items)
		{
			if (items.Count == 1)
			{
				return items[0].Trim('$');
			}

			StringBuilder sbOutput = new StringBuilder();
			int iCount = 0;
			foreach (string item in items)
			{
				if (iCount > 0)
				{
					sbOutput.Append('-');
				}
				sbOutput.Append('$' + item.Replace("-", "--") + '$');
				iCount++;
			}
			return sbOutput.ToString();
		}

		public static List<string> divStr(string itemsStr)
		{
			List<string> items = new List<string> { };

			// Splitting on quote-bar-quote reverses combStrs: "a||b"|"c" splits into "a||b and c"
			// (each with one stray quote), which become a|b and c.
			string theSeparator = "\"|\"";
			string theString = "";
			string[] chkResult = itemsStr.Split(new string[] { theSeparator }, StringSplitOptions.None);
			// Without a separator the input is treated as one item, matching combStrs' single-item
			// form.
			if (chkResult.Length == 1)
			{
				items.Add(chkResult[0].Trim('"'));
				return items;
			}
			for (int i = 0; i < chkResult.Length; i++)
			{
				// Doubled bars are restored before the outer quote characters are cut from the
				// first and last pieces.
				theString = chkResult[i].Replace("||", "|");
				if (i == 0)
				{
					theString = theString.Substring(1);
				}
				if (i == chkResult.Length - 1)
				{
					theString = theString.Substring(0,theString.Length-1);
				}
				items.Add(theString);
			}
			return items;
		}

		public static List<string> divStr2(string itemsStr)
		{
			List<string> items = new List<string> { };

			// Mirrors divStr for the combStrs2 form, splitting on "$-$" and restoring "--" to "-".
			string theSeparator = "$-$";
			string theString = "";
			string[] chkResult = itemsStr.Split(new string[] { theSeparator }, StringSplitOptions.None);
			if (chkResult.Length == 1)
			{
				items.Add(chkResult[0].Trim('$'));
				return items;
			}
			for (int i = 0; i < chkResult.Length; i++)
			{
				theString = chkResult[i].Replace("--", "-");
				if (i == 0)
				{
					theString = theString.Substring(1);
				}
				if (i == chkResult.Length - 1)
				{
					theString = theString.Substring(0, theString.Length - 1);
				}
				items.Add(theString);
			}
			return items;
		}


		/// <summary>
		/// Counts equal characters in both strings starting start places past each current index,
		/// stopping at the first mismatch or either end. It returns -1 if either string is empty.
		/// For example, "axyz" and "bxyz" with both indices at 0 and start 1 gives 3.
		/// </summary>
		private static int SameHead(string string1, string string2, int curIdx1,int curIdx2, int start)
		{
			int iLength1 = string1.Length;
			int iLength2 = string2.Length;
			if (iLength1 == 0 || iLength2 == 0) return -1;
			int i = start;
			while (i < iLength1- curIdx1  && i < iLength2- curIdx2)
			{
				if (string1.Substring(i + curIdx1, 1) == string2.Substring(i + curIdx2, 1))
					i++;
				else
				{
					break;
				}
			}
			return i - start;
		}
		/// <summary>
		/// find string2 in string1
		/// </summary>
		/// <param name="string1"></param>
		/// <param name="string2"></param>
		/// <param name="curIdx1"></param>
		/// <param name="curIdx2"></param>
		/// <param name="mnum"></param>
		/// <returns></returns>
		private static int FindPos(string string1, string string2, ref int curIdx1, ref int curIdx2, ref int mnum)
		{
			// Finds the first position from curIdx1 where string1 holds string2[curIdx2] and
			// returns its distance from curIdx1, or -1. mnum is set to the length of the run that
			// matches from there, bounded by the end of string1. The ref indices are only read.
			// For example, "xab" and "ab" at 0 return 1 with mnum 2.
			int iLength1 = string1.Length;
			int iLength2 = string2.Length;
			mnum = 0;
			for (int i = curIdx1; i < iLength1 ; i++)
			{
				if (string1.Substring(i, 1) == string2.Substring(curIdx2, 1))
				{
					for (int i2 = curIdx2; i2 < iLength2; i2++)
					{
						if (i2 - curIdx2 + i == iLength1)
						{
							break;
						}
						if (string1.Substring(i2 + i - curIdx2, 1) != string2.Substring(i2, 1))
						{
							break;
						}
						mnum++;
					}
					return i - curIdx1;
				}
			}
			return -1;
		}
		/// <summary>
		/// 获取两个汉字串中的不同字符数，不考虑连接符
		/// </summary>
		/// <param name="rightStr">欲比较的第1个字符串</param>
		/// <param name="errStr">欲比较的第2个字符串</param>
		public static int GetDiffChars(string rightStr, string errStr)
		{
			// The count is the longer length minus the characters kept by CompareString. For "abc"
			// and "axc" the alignment is "a★c", giving 3 - 2 = 1.
			if (rightStr == errStr) return 0;
			string rst = "";
			CompareString(rightStr, errStr, ref rst);
			// An alignment equal to either input means one string fits wholly into the other, and
			// this is counted as no difference.
			if (rst == errStr || rightStr ==rst ) return 0;
			// Markers are stripped only when errStr contains neither ★ nor character code 6;
			// otherwise each ★ counts as a kept character.
			if (!errStr.Contains("★") && !errStr.Contains(Convert.ToChar(6).ToString()))
				rst = rst.Replace("★", "");
			return Math.Max(rightStr.Length, errStr.Length) - rst.Length;
		}

		/// <summary>
		/// 获取两个汉字串中的不同字符数，使用连接符
		/// </summary>
		/// <param name="rightStr">欲比较的第1个字符串</param>
		/// <param name="errStr">欲比较的第2个字符串</param>
		public static int GetGroupDiffChars(string rightStr, string errStr)
		{
			// Each input is unpacked with the quoted '|' format from combStrs.
			List<string> lsStr1 = divStr(rightStr);
			List<string> lsStr2 = divStr(errStr);
			// Lists of different lengths are compared as whole strings, separators included.
			if (lsStr1.Count != lsStr2.Count) return GetDiffChars(rightStr, errStr);
			// With equal item counts, differences are summed item by item in order.
			int iCount = 0;
			for(int i=0;i< lsStr1.Count;i++)
			{
				iCount += GetDiffChars(lsStr1[i], lsStr2[i]);
			}
			return iCount;

		}
		/// <summary>
		/// 查找指定字符的位置
		/// </summary>
		/// <param name="startIdx"></param>
		/// <param name="array"></param>
		/// <param name="cFind"></param>
		/// <returns></returns>
		private static List<int> FindCharPoss(int startIdx,char[] array, int cFind)
		{
			// Returns ascending indices from startIdx on. The ascending order lets CompareStr stop
			// its loop early.
			List<int> lsPoss = new List<int>();
			for(int i=startIdx;i<array.Length;i++)
			{
				if (cFind == array[i])  lsPoss.Add(i);
			}
			return lsPoss;
		}
		

		/// <summary>
		/// Stores an alignment of the two strings in Result: matching characters are kept in order,
		/// and each run of gaps becomes one ★.
		/// </summary>
		public static void CompareString(string str1, string str2, ref string Result)
		{
			int len1 = str1.Length;
			int len2 = str2.Length;
			
			// The exhaustive search below recurses over every match position, so larger pairs go
			// to the greedy overload starting at index 0 of both strings.
			if (Math.Min(len1, len2)>18 || Math.Max(len1, len2)>30)
			{
				int curIdx1 = 0;
				int curIdx2 = 0;
				CompareString(str1, str2, ref curIdx1, ref curIdx2, ref Result);
				return;
			}
			if (str1 == str2)
			{
				Result = str1;
				return;
			}
			Char[] arrayBass;
			Char[] arrayC;
			// The longer string is the base and the shorter one is walked through; on equal
			// lengths str1 is the base.
			if (len1 < len2)
			{
				arrayBass = str2.ToCharArray();
				arrayC = str1.ToCharArray();
			}
			else
			{
				arrayBass = str1.ToCharArray();
				arrayC = str2.ToCharArray();
			}
			// Two empty strings were already handled as equal (Result ""), so this covers exactly
			// one empty side.
			if (len1 == 0 || len2 == 0)
			{
				Result = "★";
				return;
			}
			Result = "";
			CompareStr(ref Result, arrayBass, -1,arrayC, -1, "");
		}

		/// <summary>
		/// Depth-first search over every way to match CArray characters, in order, to increasing
		/// BassArray positions. bidx and cidx are the last matched indices (-1 at start). head
		/// holds the kept characters with ★ at gaps, and each finished path is offered to
		/// CompareResult.
		/// </summary>
		private static void CompareStr(ref string result, char[] BassArray, int bidx, char[] CArray, int cidx, string head)
		{
			if (cidx >= 0)  head += CArray[cidx].ToString();
			if (cidx == CArray.Length - 1)
			{
				if (bidx == BassArray.Length - 1)
					CompareResult(ref result, head);
				else
					CompareResult(ref result, head + "★");
				return;
			}
			if (bidx == BassArray.Length - 1)
			{
				CompareResult(ref result, head+"★");
				return;
			}

			// mlen is the number of kept characters in the best result so far, used to prune
			// branches.
			int mlen = result.Replace("★", "").Length;
			for (int i = cidx + 1; i < CArray.Length; i++)
			{
				List<int> pos = FindCharPoss(bidx + 1, BassArray, CArray[i]);
				if (pos.Count == 0)
				{
					// Consecutive gaps collapse into one ★ because one is added only when head
					// does not already end with it.
					if (!head.EndsWith("★")) head += "★";
				}
				else
				{
					foreach (int idx in pos)
					{
						if (idx > bidx + 1)
						{
							if (!head.EndsWith("★")) head += "★";
						}
						// head's kept count plus every base character from idx on is an upper
						// bound for this branch. Later positions only lower it, so the loop breaks
						// instead of continuing.
						if (mlen > head.Replace("★", "").Length + BassArray.Length-idx)
						{
							break;
						}
						CompareStr(ref result, BassArray, idx, CArray, i, head);
						mlen = result.Replace("★", "").Length;
					}
				}
			}
			// If no path reached an end, the partial head is used.
			if (result == "") result = head;
		}
		/// <summary>
		/// Keeps the candidate with more non-★ characters; on a tie, the shorter one (fewer
		/// markers) wins; otherwise orgRst stays.
		/// </summary>
		private static void CompareResult(ref string orgRst,string newRst)
		{
			int len1 = orgRst.Length;
			string neworg = orgRst.Replace("★", "");
			int len2 = newRst.Length;
			string newnew = newRst.Replace("★", "");
			if (newnew.Length > neworg.Length)
				orgRst = newRst;
			else if (newnew.Length == neworg.Length)
			{
				if (len2 < len1)
					orgRst = newRst;
			}
		}
		/// <summary>
		/// 比较两个汉字字符串
		/// 相同的字符依次保留，发生变化的部分用★标出
		/// </summary>
		/// <param name="string1">字符串1</param>
		/// <param name="string2">字符串2</param>
		/// <param name="curIdx1">字符串1起始位置</param>
		/// <param name="curIdx2">字符串2起始位置</param>
		/// <param name="result"></param>
		public static void CompareString(string string1, string string2,ref int curIdx1,ref int curIdx2, ref string result)
		{
			// Each call consumes characters from the current indices, appends to result and
			// recurses until both strings are exhausted. The indices are ref, so the caller sees
			// the final positions.
			var len1 = string1.Length - curIdx1;
			int len2 = string2.Length - curIdx2;
			int i;
			int oldresultlength = result.Length;
			if (len1 == 0 && len2 == 0) return; 
			// When one side runs out, its leftover part in the other string is marked by a single
			// ★.
			if (len1 == 0 || len2 == 0)
			{
				if (!result.EndsWith("★")) result = result + "★";
				return;
			}
			if (string1.Substring(curIdx1, 1) == string2.Substring(curIdx2, 1))
			{
				result = result + string1.Substring(curIdx1, 1);
				curIdx1++;
				curIdx2++;
				CompareString(string1, string2, ref curIdx1, ref curIdx2, ref result);
				return;
			}
			if (len1 == 1 && len2 == 1)
			{
				if (!result.EndsWith("★")) result = result + "★";

				return;
			}
			int sameHeadnum = -1;
			if (len1 > 1 && len2 > 1)
				sameHeadnum = SameHead(string1, string2, curIdx1, curIdx2, 2);
			// Handles a swapped first pair followed by at least two matching characters. For
			// example, "abxy" and "baxy" give "★xy", and both indices advance by 4.
			if (len1 > 1 && len2 > 1 && string1.Substring(curIdx1, 1) == string2.Substring(curIdx2 + 1, 1)
				&& string2.Substring(curIdx2, 1) == string1.Substring(curIdx1 + 1, 1)
				&& (sameHeadnum == -1 || sameHeadnum > 1))
			{
				if (!result.EndsWith("★")) result = result + "★";
				for (i = 2; i < sameHeadnum + 2; i++)
				{
					result = result + string1.Substring(curIdx1 + i, 1);
				}
				curIdx1 = curIdx1 + (sameHeadnum + 2);
				curIdx2 = curIdx2 + (sameHeadnum + 2);
				CompareString(string1, string2, ref curIdx1, ref curIdx2, ref result);
				return;
			}
			// Handles a single substitution followed by two or more matches. For example, "axyz"
			// and "bxyz" give "★xyz".
			sameHeadnum = SameHead(string1, string2, curIdx1, curIdx2, 1);
			if (sameHeadnum > 1)
			{
				if (!result.EndsWith("★")) result = result + "★";
				for (i = 1; i < sameHeadnum + 1; i++)
				{
					result = result + string1.Substring(curIdx1 + i, 1);
				}
				curIdx1 = curIdx1 + (sameHeadnum + 1);
				curIdx2 = curIdx2 + (sameHeadnum + 1);
				CompareString(string1, string2, ref curIdx1, ref curIdx2, ref result);
				return;
			}
			int mlen1 = 0;
			int mlen2 = 0;
			// The first characters differ here, so any position found is at least 1. pos1/mlen1
			// tell how far string2's current character lies ahead in string1 and how long a run
			// matches there; pos2/mlen2 are the reverse.
			var pos1 = FindPos(string1, string2, ref curIdx1, ref curIdx2, ref mlen1);
			var pos2 = FindPos(string2, string1, ref curIdx2, ref curIdx1, ref mlen2);
			// When no run is at least as long as the characters it would skip, one ★ is added.
			// Both sides step by one if nothing was found; otherwise each side jumps by its skip
			// distance.
			if ((pos1 == -1 || pos1 >= mlen1) && (pos2 == -1 || pos2 >= mlen2))
			{
				if (!result.EndsWith("★")) result = result + "★";

				if (pos1 == -1 && pos2 == -1)
				{
					curIdx1++;
					curIdx2++;
				}
				else
				{
					if (pos1 > 0) curIdx1 = curIdx1 + pos1;
					if (pos2 > 0) curIdx2 = curIdx2 + pos2;
				}
				CompareString(string1, string2, ref curIdx1, ref curIdx2, ref result);
				return;
			}
			// Prefers skipping in string1 when its run is longer once the skip difference is
			// weighed. For example, "xab" and "ab" give "★ab", with curIdx1 ending at 3 and
			// curIdx2 at 2.
			if (pos1 != -1 && (pos2 == -1 || mlen1 > mlen2 + pos1 - pos2))
			{
				if (!result.EndsWith("★")) result = result + "★";
				for (i = pos1; i < pos1 + mlen1; i++)
					result = result + string1.Substring(curIdx1 + i, 1);
				curIdx1 = curIdx1 + (pos1 + mlen1);
				curIdx2 = curIdx2 + mlen1;
				CompareString(string1, string2, ref curIdx1, ref curIdx2, ref result);
				return;
			}

			// Otherwise the gap is taken in string2, symmetric to the branch above.
			if (!result.EndsWith("★")) result = result + "★";
			for (i = pos2; i < pos2 + mlen2; i++)
				result = result + string2.Substring(curIdx2 + i, 1);
			curIdx1 = curIdx1 + mlen2;
			curIdx2 = curIdx2 + (pos2 + mlen2);
			CompareString(string1, string2, ref curIdx1, ref curIdx2, ref result);
		}

		public static List<string> divStr(string itemsStr, char[] chSeparator)
		{
			List<string> items = new List<string> { };
			// An empty string gives an empty list. Otherwise every piece from Split is kept, empty
			// pieces included.
			if (!"".Equals(itemsStr))
			{
				string[] strArray = itemsStr.Split(chSeparator);
				foreach (string str in strArray)
				{
					items.Add(str);
				}
			}
			return items;
		}
		/// <summary>
		/// 判断读音是否正确 
		/// </summary>
		/// <param name="str_text">读音</param>
		/// <returns></returns>
		public static bool CheckKana(string str_text)
		{
			// Empty input counts as valid.
			if (str_text.Length == 0)
			{
				return true;
			}
			string strK = "" + str_text[0];
			// Rejecting a leading mark and a trailing ｯ guarantees the neighbour reads in
			// doCheck_kana_Z and docheck_char2 stay inside the string.
			if (check_live(strK, m_check_str) || str_text[str_text.Length - 1].ToString() == "ｯ")
			{
				return false;
			}
			else if (doCheck_kana_Z(str_text))
				return true;
			return false;
		}

		/// <summary>
		/// 进行有效读音检测方法
		/// </summary>
		/// <param name="str_text"></param>
		/// <returns></returns>
		private static bool doCheck_kana_Z(string str_text)
		{
			// Checks every occurrence of each special mark. ﾞ needs a preceding base in
			// m_strKana_Z (so "ｶﾞ" passes and "ｱﾞ" fails), ﾟ needs one in m_strKana_HZ, and ｯ
			// needs a following base in m_strKana_Z (so "ｶｯﾀ" passes). Small ya/yu/yo go to
			// docheck_char2.
			string c1 = "";
			string c2 = "";
			for (int i = 0; i < m_check_str.Length; i++)
			{
				for (int j = 0; j < str_text.Length; j++)
				{
					if (str_text[j].ToString() == m_check_str[i].ToString())
					{
						if (i > 2 && !docheck_char2(j, str_text))
							return false;
						if (i <= 2)
						{
							c1 = str_text[j - 1].ToString();
							if (m_check_str[i].ToString() == "ｯ")
							{
								c2 = str_text[j + 1].ToString(); //取当前字符右边的第一个字符
								if (!check_live(c2, m_strKana_Z))
									return false;
							}
							else
							{
								if (m_check_str[i].ToString() == "ﾟ")
								{
									if (!check_live(c1, m_strKana_HZ))
										return false;
								}
								else
								{
									if (!check_live(c1, m_strKana_Z))
										return false;
								}
							}

						}
					}
				}

			}
			return true;
		}
		/// <summary>
		/// 检测拗音ｬｭｮ是否加载正确
		/// </summary>
		/// <param name="n"></param>
		/// <param name="str_text"></param>
		/// <returns></returns>
		private static bool docheck_char2(int n, string str_text)
		{
			// Accepts a small ya/yu/yo after a base in m_strKana_O (e.g. "ｷｬ"). It also accepts
			// one after the voiced pairs ﾋﾟ, ｷﾞ, ｼﾞ, ﾁﾞ and ﾋﾞ (e.g. "ｼﾞｮ").
			string c1 = str_text[n - 1].ToString();
			string c2 = "";
			if (n >= 1 && check_live(c1, m_strKana_O))
			{
				return true;
			}
			else if (n > 1)
			{
				c2 = str_text[n - 2].ToString();
				if (c1 == "ﾟ" && c2 == "ﾋ")
					return true;
				if (c1 == "ﾞ" && (c2 == "ｷ" || c2 == "ｼ" || c2 == "ﾁ" || c2 == "ﾋ"))
					return true;
			}
			return false;
		}


		#region "判断比较字符串"

		/// <param name="str">check string</param>
		/// <param name="str_arr">array write in value</param>
		/// <returns>check out values</returns>

		private static bool check_live(string str, string[] str_arr)
		{
			// Exact, case-sensitive string equality, checked entry by entry.
			for (int i = 0; i < str_arr.Length; i++)
			{
				if (str_arr[i].ToString() == str)
					return true;
			}
			return false;
		}



		#endregion "判断比较字符串"


		public static string GetTempFilePath(string procKey, string dir, string file)
		{
			string fileName = "";
			// Only text before the first '.' is kept, and only when the dot is not the first
			// character.
			int idx = file.IndexOf('.');
			if (idx > 0)
				file = file.Substring(0, idx);
			try
			{
				// A numeric dir is zero-padded to four digits, so dir "7" with file "a.tif" gives
				// "0007a.xml". A dir that fails conversion is used as is, e.g. "x" gives "xa.xml".
				idx = Convert.ToInt32(dir);
				fileName = idx.ToString("0000")+file + ".xml";
			}
			catch
			{
				fileName = dir + file + ".xml";
			}
			


			return @"ImgConfig\"+procKey+@"\" + fileName;
		}
		/// <summary>
		/// Builds the same name as GetTempFilePath but without the ImgConfig\procKey\ folder.
		/// </summary>
		public static string GetTempFileName(string dir, string file)
		{
			string fileName = "";
			int idx = file.IndexOf('.');
			if (idx > 0)
				file = file.Substring(0, idx);
			try
			{

				idx = Convert.ToInt32(dir);
				fileName = idx.ToString("0000") + file + ".xml";
			}
			catch
			{
				fileName = dir + file + ".xml";
			}
			return fileName;
		}
		/// <summary>   
		/// 转全角的函数(SBC case)   
		/// </summary>   
		/// <param name="input">任意字符串</param>   
		/// <returns>全角字符串</returns>   
		///<remarks>   
		///全角空格为12288，半角空格为32   
		///其他字符半角(33-126)与全角(65281-65374)的对应关系是：均相差65248   
		///</remarks>   
		public static string SBCToMBC(String input)
		{
			//半角转全角：   
			char[] c = input.ToCharArray();
			// Space becomes U+3000, and codes 33 to 126 shift up by 65248, so 'A' (65) becomes 'Ａ'
			// (65313). All other characters are kept.
			for (int i = 0; i < c.Length; i++)
			{
				if (c[i] == 32)
				{
					c[i] = (char)12288;
					continue;
				}
				if (c[i] < 127 && c[i] > 32)
					c[i] = (char)(c[i] + 65248);
			}
			return new string(c);
		}
		public static string MBCToSBC(String input)
		{
			//全角转半角  
			char[] c = input.ToCharArray();
			// The inverse of SBCToMBC: U+3000 becomes a space, and codes 65281 to 65374 shift down
			// by 65248.
			for (int i = 0; i < c.Length; i++)
			{

				if (c[i] == 12288)
				{
					c[i] = (char)32;
					continue;
				}

				if (c[i] > 65280 && c[i] < 65375)
					c[i] = (char)(c[i] - 65248);
			}
			return new string(c);
		}

		/// <summary>
		/// Cache for IncludeLev3Char; an empty value means it has not been built yet.
		/// </summary>
		private static string m_Lev3Chars = "";

		public static bool IncludeLev3Char(char s)
		{
			// The set is assembled once on first use and reused by later calls.
			if (m_Lev3Chars=="")
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("ⅰⅱⅲⅳⅴⅵⅶⅷⅸⅹⅠⅡⅢⅣⅤⅥ");
				sb.Append("ⅦⅧⅨⅩ￢￤＇＂㈱№℡∵纊褜鍈銈");
				sb.Append("蓜俉炻昱棈鋹曻彅丨仡仼伀伃伹佖侒");
				sb.Append("侊侚侔俍偀倢俿倞偆偰偂傔僴僘兊");
				sb.Append("兤冝冾凬刕劜劦勀勛匀匇匤卲厓厲叝");
				sb.Append("﨎咜咊咩哿喆坙坥垬埈埇﨏塚增墲夋");
				sb.Append("奓奛奝奣妤妺孖寀甯寘寬尞岦岺峵崧");
				sb.Append("嵓﨑嵂嵭嶸嶹巐弡弴彧德忞恝悅悊惞");
				sb.Append("惕愠惲愑愷愰憘戓抦揵摠撝擎敎昀昕");
				sb.Append("昻昉昮昞昤晥晗晙晴晳暙暠暲暿曺朎");
				sb.Append("朗杦枻桒柀栁桄棏﨓楨﨔榘槢樰橫橆");
				sb.Append("橳橾櫢櫤毖氿汜沆汯泚洄涇浯");
				sb.Append("涖涬淏淸淲淼渹湜渧渼溿澈澵濵瀅瀇");
				sb.Append("瀨炅炫焏焄煜煆煇凞燁燾犱犾猤猪獷");
				sb.Append("玽珉珖珣珒琇珵琦琪琩琮瑢璉璟甁畯");
				sb.Append("皂皜皞皛皦益睆劯砡硎硤硺礰礼神");
				sb.Append("祥禔福禛竑竧靖竫箞精絈絜綷綠緖繒");
				sb.Append("罇羡羽茁荢荿菇菶葈蒴蕓蕙蕫﨟薰蘒");
				sb.Append("﨡蠇裵訒訷詹誧誾諟諸諶譓譿賰賴贒");
				sb.Append("赶﨣軏﨤逸遧郞都鄕鄧釚釗釞釭釮釤");
				sb.Append("釥鈆鈐鈊鈺鉀鈼鉎鉙鉑鈹鉧銧鉷鉸鋧");
				sb.Append("鋗鋙鋐﨧鋕鋠鋓錥錡鋻﨨錞鋿錝錂鍰");
				sb.Append("鍗鎤鏆鏞鏸鐱鑅鑈閒隆﨩隝隯霳霻靃");
				sb.Append("靍靏靑靕顗顥飯飼餧館馞驎髙");
				sb.Append("髜魵魲鮏鮱鮻鰀鵰鵫鶴鸙黑");
				sb.Append("靏神槇");
				sb.Append("莵藪將");
				m_Lev3Chars = sb.ToString();
			}
			if (m_Lev3Chars.IndexOf(s) >=0) return true;
			return false;
		}
		/// <summary>
		/// 把简体字转换成繁体字
		/// </summary>
		public static string SimpToTrad(string src)
		{
			// The input is encoded in the system ANSI code page for the A-suffixed API. The output
			// buffer matches the input byte count and is decoded back with the same encoding.
			byte[] buffer1 = Encoding.Default.GetBytes(src);
			byte[] buffer2 = new byte[buffer1.Length];
			LCMapString(0x0804, LCMAP_TRADITIONAL_CHINESE, buffer1, -1, buffer2, buffer1.Length);
			return Encoding.Default.GetString(buffer2);
		}
		/// <summary>
		/// 把繁体字转换成简体字
		/// </summary>
		public static string TradToSimp(string src)
		{
			// Same steps as SimpToTrad with the simplified-Chinese flag.
			byte[] buffer1 = Encoding.Default.GetBytes(src);
			byte[] buffer2 = new byte[buffer1.Length];
			LCMapString(0x0804, LCMAP_SIMPLIFIED_CHINESE, buffer1, -1, buffer2, buffer1.Length);
			return Encoding.Default.GetString(buffer2);
		}
	}

}
