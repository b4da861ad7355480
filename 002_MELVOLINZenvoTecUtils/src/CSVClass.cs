/*
 * Holds a CSV table in memory as rows of string cells, edits it through 1-based row and column
 * numbers, and writes it out with a chosen separator, line break and encoding. SetDMInfo or
 * RenameKey supply the directory, time and key from which GetFileName and GetOutFile build the
 * path. SaveFile(Stream) does the actual writing. SaveFile() and GetOutFile call it through a
 * memory buffer and then write the file. SortByCol reorders rows in place through LineCompare, so
 * row numbers used before a sort no longer point to the same rows afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;


namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary> 
    /// CSV文件操作类
    /// </summary> 
    public class CSVFile : IDMFile
    {
        /// <summary>
        /// Rows in order, each a list of cells; every public index is 1-based and maps to position
        /// index - 1 here.
        /// </summary>
        List<List<string>> arrLine=new List<List<string>>();
        int arr_length = 0;
        string m_FileName = "";
        string m_dir = "";
        string m_dmTime = "";
        string m_fileKey = "";
        /// <summary>
        /// Encoding that SaveFile(Stream) writes with; callers can replace it through the Encode
        /// property.
        /// </summary>
        Encoding m_defaultEncode = Encoding.GetEncoding(932);

        private string m_fileExt = "csv";
        private string m_Separator = ",";
        /// <summary>
        /// The default '\0' makes SaveFile(Stream) end rows with WriteLine; any other character is
        /// written as the row break instead.
        /// </summary>
        private char m_changeLineCHar = '\0';

        public string FileExt
        {
            get { return m_fileExt; }
            set { m_fileExt = value; }
        }

        public string Separator
        {
            get { return m_Separator; }
            set { m_Separator = value; }
        }

        /// <summary>
        /// Keeps the stored DM time and swaps only the key, so after SetDMInfo(dir, "T", "K1") a
        /// call with "K2" makes the name "TK2".
        /// </summary>
        public void RenameKey(string newKey)
        {
            m_fileKey = newKey;
            m_FileName = m_dmTime + newKey;
        }

        public char ChangeLineChar
        {
            get { return m_changeLineCHar; }
            set { m_changeLineCHar = value; }
        }

        private bool File_exits(string File_path)
        {
            if (File.Exists(File_path))
                return true;
            return false;
        }
        /// <summary>
        /// 在CSV中增加一行
        /// </summary>
        public int addLine()
        {
            // The new row starts with one empty cell; the returned count equals the new row's
            // 1-based number.
            List<string> arr= new List<string>();
            arr.Add("");

            arrLine.Add(arr);

            return arrLine.Count;
        }
        /// <summary>
        /// 在CSV指定行前插入
        /// </summary>
        /// <param name="lineIdx">插入行号</param>
		/// <returns>插入行的总行数</returns>
		public int insLine(int lineIdx)
        {
            // Valid positions are 1 to Count, so a row can't be appended here (use addLine); with
            // 3 rows, insLine(1) puts the new row first and shifts the others down by one.
            if (lineIdx <= 0 || lineIdx > arrLine.Count)
                return -1;

            // Unlike addLine, the inserted row has no cells, which SaveFile writes as an empty
            // line.
            arrLine.Insert(lineIdx - 1, new List<string>());
           

            return arrLine.Count;
        }
		/// <summary>
		/// 在CSV中删除指定行
		/// </summary>
		/// <param name="lineIdx">删除行号</param>
		/// <returns>删除行的总行数</returns>
		public int delLine(int lineIdx)
        {
            if (lineIdx <= 0 || lineIdx > arrLine.Count)
                return -1;

            arrLine.RemoveAt(lineIdx - 1);
            return arrLine.Count;
        }

        /// <summary>
        /// CSV中的行数
        /// </summary>
        public int getLineCnt()
        {
            return arrLine.Count;
        }

        /// <summary>
        /// CSV中指定行的内容
        /// </summary>
        /// <param name="lineIdx">位置编号</param>
        public string getLine(int lineIdx)
        {
            // Out-of-range numbers return "", the same as a row whose only cell is empty.
            if (lineIdx > 0 && lineIdx <= arrLine.Count)
            {
                List<string> arr = arrLine[lineIdx - 1];
                string sArr="";
                // Cells are joined with a comma here, whatever Separator is set to.
                for (int i = 0; i < arr.Count; i++)
                {
                    if (i == 0)
                        sArr = sArr + arr[i];
                    else
                        sArr = sArr + "," + arr[i];
                }
                return sArr;
            }
            else
                return "";
        }

        /// <summary>
        /// 向CSV中写入内容
        /// </summary>
        /// <param name="lineIdx">行编号,从1开始</param>
        /// <param name="itemId">列编号,从1开始</param>
        /// <param name="value">写入值</param>
        public int setItemValue(int lineIdx, int itemId, string value)
        {
            // The row must already exist; missing columns are created as empty cells.
            if (arrLine.Count < lineIdx || lineIdx <= 0)
                return -1;

            if (itemId <= 0)
                return -1;
            else
            {
                List<string> arr = arrLine[lineIdx - 1];
                if (arr.Count < itemId)
                {
                    // Pads the row, so setItemValue(1, 4, "x") on a one-cell row leaves [old, "",
                    // "", "x"].
                    for (int i = arr.Count; i < itemId; i++)
                        arr.Add("");
                }
                // Stored unquoted; SaveFile writes it raw, so a separator inside the value splits
                // the cell in the output file.
                arr[itemId - 1] = value;

                return 0;
            }
        }
		
		/// <summary>
		/// 向CSV中写入内容(即自动加上双引号)。
		/// </summary>
		/// <param name="lineIdx">行编号,从1开始</param>
		/// <param name="itemId">列编号,从1开始</param>
		/// <param name="value">写入值</param>
		public int setItemText(int lineIdx, int itemId, string value)
		{
			if (arrLine.Count < lineIdx || lineIdx <= 0)
				return -1;
			
			if (itemId <= 0)
				return -1;
			else
			{
				List<string> arr = arrLine[lineIdx - 1];
				if (arr.Count < itemId)
				{
					for (int i = arr.Count; i < itemId; i++)
						arr.Add("");
				}
				// Quotes are added around the value; embedded quotes are doubled.
				arr[itemId - 1] = '"' + (value ?? "").Replace("\"", "\"\"") + '"';
				
				// For example, a"b is stored as "a""b", including the outer quotes.
				return 0;
			}
		}

        /// <summary>
        /// 取得文件指定位置的内容
        /// </summary>
        /// <param name="lineIdx">行编号,从1开始</param>
        /// <param name="itemId">列编号,从1开始</param>
        public string GetItemValue(int lineIdx, int itemId)
        {
            // Returns the stored text as is, including any quotes added by setItemText;
            // out-of-range numbers give "".
            if (arrLine.Count < lineIdx || lineIdx <= 0)
                return "";

            if (itemId <= 0)
                return "";
            else
            {
                List<string> arr = arrLine[lineIdx - 1];
                if (arr.Count < itemId)
                {
                    return "";
                }
                return arr[itemId - 1].ToString();
            }
        }
		
		private string getItemValue(int lineIdx, int itemId)
        {
            if (arrLine.Count < lineIdx || lineIdx <= 0)
                return "";

            List<string> arr = arrLine[lineIdx - 1];
            if (arr.Count < itemId || itemId <= 0)
            {
                return "";
            }
            return arr[itemId - 1].ToString();
        }
		private string getItemText(int lineIdx, int itemId)
        {
            if (arrLine.Count < lineIdx || lineIdx <= 0)
                return "";

            List<string> arr = arrLine[lineIdx - 1];
            if (arr.Count < itemId || itemId <= 0)
            {
                return "";
            }
            return arr[itemId-1].ToString();
        }

        /// <summary>
        /// 按行中指定列的内容排序
        /// </summary>
		/// <param name="colIdx">列序号，从1开始</param>
		/// <param name="isAsc">排序方式是升序还是降序</param>
		public void SortByCol(int colIdx, bool isAsc)
		{
			// The 1-based column becomes the 0-based index LineCompare reads; List.Sort is
			// unstable, so rows with equal keys may change their order.
			LineCompare compare = new LineCompare();
			compare.CompareCol = colIdx - 1;
			compare.IsAsc = isAsc;
			arrLine.Sort(compare);
		}
        /// <summary>
        /// 设置文件的DM号等信息
        /// </summary>
        /// <param name="dir">目录名</param>
        /// <param name="dmTime">DM时间</param>
        /// <param name="fileKey">文件编号</param>
        public void SetDMInfo(string dir, string dmTime, string fileKey)
        {
            // The file name is the DM time followed by the file key; RenameKey rebuilds it.
            m_FileName = dmTime + fileKey;
            // The directory is kept apart from the name and joined with a backslash by GetOutFile
            // and SaveFile.
            m_dir = dir;
            m_dmTime = dmTime;
            m_fileKey = fileKey;
        }

        /// <summary>
        /// 文件名（带后缀名）
        /// </summary>
        /// <returns>文件名</returns>
        public string GetFileName()
        {
            // With an empty extension no dot is added.
            if (m_fileExt == "")
                return m_FileName;
            else
                return m_FileName + "." + m_fileExt;
        }
		
		/// <summary>
		/// CSV中的行数
		/// </summary>
		/// <returns>总行数</returns>
		public int GetRecCnt()
		{
			return getLineCnt();
		}

        public string GetOutFile()
        {
            string fileName = m_dir + "\\" + GetFileName();
            // Saves only when the file is missing, so an existing file is returned unchanged even
            // if the rows were edited since.
            if (File_exits(fileName) == false)
            {
                // A failed save returns "" instead of a path.
                if (SaveFile() < 0)
                    return "";
            }
            return fileName;
        }

        #region 保存文件
        /// <summary>
        /// 保存文件
        /// </summary>
        /// <returns>成功为0，失败为-1</returns>
        public int SaveFile()
        {
            try
            {
                // The whole table is built in memory first, so the file on disk is only touched
                // once writing has succeeded.
                MemoryStream memo = new MemoryStream();
                if (SaveFile(memo) < 0) return -1;

                string fileName = m_dir + "\\" + GetFileName();
                // Deletes the old file before writing. Any exception in this sequence returns -1.
                if (File_exits(fileName)) File.Delete(fileName);
                File.WriteAllBytes(fileName, memo.ToArray());
                memo.Dispose();

                return 0;
            }catch
            {
                return -1;
            }
        }

        public int SaveFile(Stream stream)
        {
            // Closing this writer at the end also closes the given stream, so callers can't write
            // to it afterwards.
            StreamWriter memo = new StreamWriter(stream, m_defaultEncode);
            for (int i = 0; i < arrLine.Count; i++)
            {
                List<string> arr = arrLine[i];
                for (int j = 0; j < arr.Count; j++)
                {
                    // The separator goes only between cells, so there is no trailing separator.
                    if (j < arr.Count - 1)
                        memo.Write(arr[j].ToString() + Separator);
                    else
                        memo.Write(arr[j].ToString());
                }
				// Breaks go only between rows, so the output has no final line break.
				if (i != arrLine.Count - 1)
				{
					if (ChangeLineChar == '\0')
						memo.WriteLine();
					else
						memo.Write(ChangeLineChar);
				}
            }
            memo.Flush();
            memo.Close();

            return 0;
        }
        #endregion

        #region 类属性

        public Encoding Encode
        {
            get { return m_defaultEncode; }
            set { m_defaultEncode = value; }
        }
        #endregion
    }

	/// <summary>
	/// Compares rows by one column as text with string.CompareTo, so "10" sorts before "9".
	/// </summary>
	class LineCompare : IComparer<List<string>>
	{
		public int CompareCol = 0;
		public bool IsAsc = true;
		int IComparer<List<string>>.Compare(List<string> data1, List<string> data2)
		{
			// Rows too short for the sort column are compared as if that cell were empty.
			try
			{
				String a = CompareCol < data1.Count ? data1[CompareCol].ToString() : "";
				String b = CompareCol < data2.Count ? data2[CompareCol].ToString() : "";

				if (IsAsc)
					return a.CompareTo(b);
				else
					return b.CompareTo(a);
			}catch
			{
				// Any error while reading the cells makes the two rows compare as equal.
				return 0;
			}
		}
	}
}
