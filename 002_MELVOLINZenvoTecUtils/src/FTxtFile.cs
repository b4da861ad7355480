/*
 * Builds a fixed-width text file in memory as a list of lines, addressed by 1-based line numbers,
 * and writes it out in the encoding held in m_defaultEncode. Callers add or insert blank lines of
 * a set width, then place values into byte ranges with setItemValue, which encodes the line,
 * overwrites bytes and decodes it back. SetDMInfo supplies the output folder and the two parts of
 * the file name. SaveFile(Stream) serialises the lines with the chosen line break, and SaveFile()
 * routes that through a MemoryStream before replacing the file on disk.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using MELVOLIN.ZenvoTec.Utils.CommonClass;

namespace MELVOLIN.ZenvoTec.Utils
{
    public class FTxtFile : IDMFile 
    {
        private System.Collections.ArrayList arrList = new System.Collections.ArrayList();
        private string m_FilePath = "";
        private string m_dir = "";
        private string m_dmTime = "";
        private string m_fileKey = "";
        private Encoding m_defaultEncode = Encoding.GetEncoding(932);
        /// <summary>
        /// The null char means each line ends with WriteLine; any other value is written after
        /// every line, the last one included.
        /// </summary>
        private char m_changeLineCHar = '\0'; 
        private string m_fileExt = null;
        public string OutDir
        {
            get
            {
                return m_dir;
            }
        }
        /// <summary>
        /// Return File Extension
        /// </summary>
        public string FileExt
        {
            get
            {
                return m_fileExt;
            }
            set
            {
                m_fileExt = value;
            }
        }

        /// <summary>
        /// Changes only the key part of the name that GetFileName builds; a file already written
        /// keeps its old name.
        /// </summary>
        public void RenameKey(string newKey)
        {
            m_fileKey = newKey;
        }
        public char ChangeLineChar
        {
            set
            {
                m_changeLineCHar = value;
            }
            get
            {
                return m_changeLineCHar;
            }
        }

        private Boolean File_exits(string File_path) 
        {
            if (File.Exists(File_path))
                return true;
            else
                return false;
        }

        public int addLine(int length)
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            // A length of zero adds an empty line; a negative length adds nothing and returns -1.
            if (length >= 0)
            {
                for (int i = 0; i < length; i++)
                {

                    strBuilder.Append(' ');
                }
                arrList.Add(strBuilder.ToString());
            }
            else
            {
                return -1;
            }
            return arrList.Count;
        }

        public int insLine(int lineIdx, int length)
        {
            // The new line goes before line lineIdx, so this cannot append after the last line,
            // and unlike addLine a zero width is refused.
            if (lineIdx > arrList.Count || lineIdx <= 0 || length <= 0)
            {
                return -1;
            }
            else
            {
                string line = "".PadRight(length, ' ');
                arrList.Insert(lineIdx - 1, line);
            }
            return arrList.Count;

        }

        public int delLine(int lineIdx)
        {
            if (lineIdx > 0 && lineIdx <= arrList.Count)
            {
                arrList.RemoveAt(lineIdx - 1);
            }
            else
            {
                return -1;
            }
            return arrList.Count;
        }

        public void AddTrail(int lineIdx, string content)
        {
            if (lineIdx > 0 && lineIdx <= arrList.Count)
            {
                arrList[lineIdx - 1] = arrList[lineIdx - 1].ToString() + content;
            }
        }
        public int setItemValue(int lineIdx, int startPos, int maxLen, string value, string format)
        {
            if (lineIdx <= 0 || lineIdx > arrList.Count || startPos <= 0 || maxLen <= 0)
            {
                return -1;
            }
            else
            {
                // startPos and maxLen count bytes of the encoded line, not characters, so with
                // multi-byte text they differ from the count getLineLen returns.
                byte[] strByte = m_defaultEncode.GetBytes(arrList[lineIdx - 1].ToString());
                if ((maxLen + startPos - 1) > strByte.Length)
                {
                    return -1;
                }
                else
                {
                    char replaceChar = char.Parse(" ");
                    bool IsLeftValid = false ;
                    // The second character of a two-character format is the fill character;
                    // otherwise the fill stays a space.
                    if (format.Length==2)
                        replaceChar = format.ToCharArray()[1];
                    format = format.ToUpper();
                    // L trims the value and pads it on the left, right-aligning it in the field.
                    // For example, a 10-space line with startPos 3, maxLen 4, value "12" and
                    // format "L0" gets "0012" in bytes 3 to 6, giving "  0012    ". A value that
                    // is empty after trimming writes nothing and leaves the field as it was.
                    if (format.StartsWith("L"))
                    {
                        value = value.Trim();
                        if (value != "")
                        {
                            value = value.PadLeft(maxLen, replaceChar);
                            IsLeftValid = true;
                        }
                    }
                    else if (format.StartsWith("R") && replaceChar!=' ')
                        value = value.PadRight(maxLen, replaceChar);


                    // For R with a space fill, or for any other format, the value is copied
                    // unpadded, so field bytes past its end keep their old content. R with any
                    // other fill pads the value to maxLen first.
                    byte[] modifyByte = m_defaultEncode.GetBytes(value);
                    if (IsLeftValid)
                    {
                        for (int i = (maxLen - 1); i >= 0; i--)
                        {
                            strByte[(startPos + i) - 1] = ((byte)modifyByte[i]);
                        }
                    }
                    else
                    {
                        // Copying stops at maxLen, so a longer value is cut off at the end of the
                        // field.
                        for (int i = 0; i < Math.Min(modifyByte.Length, maxLen); i++)
                        {
                            strByte[(startPos + i) - 1] = ((byte)modifyByte[i]);
                        }
                    }
                    arrList[lineIdx - 1] = m_defaultEncode.GetString(strByte);
                }
                return 1;
            }
        }

        public int getLineCnt()
        {
            return arrList.Count;
        }

        public string getLine(int lineIdx)
        {
            if (lineIdx > 0 && lineIdx <= arrList.Count)
            {
                return arrList[lineIdx - 1].ToString();
            }
            else
            {
                // An out-of-range index returns this fixed text instead of null, so callers should
                // check the range first.
                return "the line is not live";
            }
        }

        public int getLineLen(int lineIdx)
        {
            if (lineIdx > arrList.Count || lineIdx <= 0)
                return -1;
            return arrList[lineIdx - 1].ToString().Length;
        }

        public void SetDMInfo(string dir, string dmTime, string fileKey)
        {
            m_dir = dir;
            m_dmTime = dmTime;
            m_fileKey = fileKey;
        }

        public string GetFileName()
        {
            // A null FileExt gives a .txt name and an empty one gives no extension. For example,
            // dmTime "A1", key "K" and FileExt "csv" give "A1K.csv".
            if (FileExt == null)
                return m_dmTime + m_fileKey + ".txt";
            else if (FileExt == "")
                return m_dmTime + m_fileKey;
            else
                return m_dmTime + m_fileKey + "." + FileExt;
        }

        public int GetRecCnt()
        {
            return getLineCnt();
        }

        public int SaveFile()
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                // The whole content is built in memory first, so a failed serialisation leaves any
                // existing file untouched.
                if (SaveFile(ms) < 0) return -1;
                m_FilePath = m_dir + "\\" + GetFileName();

                if (File_exits(m_FilePath))
                {
                    File.Delete(m_FilePath);
                }
                // ToArray still works even though SaveFile(Stream) has already closed the
                // MemoryStream.
                File.WriteAllBytes(m_FilePath, ms.ToArray());
                ms.Dispose();
            }
            catch
            {
                return -1;
            }
            return 0;
        }

        public string GetOutFile()
        {
            string retfile = m_dir + "\\" + GetFileName();
            // An existing file is returned as is, even if lines changed since it was written. Only
            // a missing file triggers SaveFile, and an empty string means that save failed.
            if (!File_exits(retfile))
            {
                if (SaveFile() < 0) return "";
            }
            return retfile;
        }

        public int SaveFile(Stream stream)
        {
            try
            {
                StreamWriter streamWriter = new StreamWriter(stream, m_defaultEncode);
                System.Collections.ArrayList modifyArr = new System.Collections.ArrayList();
                modifyArr.Clear();
                for (int i = 0; i < arrList.Count; i++)
                {
                    streamWriter.Write(arrList[i].ToString());
                    if (ChangeLineChar == (char)0)
                        streamWriter.WriteLine();
                    else
                        streamWriter.Write(ChangeLineChar);
                }
                streamWriter.Flush();
                // Closing the writer also closes the stream passed in, so the caller cannot write
                // to it afterwards.
                streamWriter.Close();
            }
            catch
            {
                return -1;
            }
            return 0;
        }

        public System.Text.Encoding Encode
        {
            get 
            {
                return m_defaultEncode;
            }
            set
            {
                m_defaultEncode = value;
            }
        }

    }
}
