/*
 * Computes CRC-32 checksums. GetCRC32Table fills a shared 256-entry lookup table, and each of the
 * string and file methods rebuilds that table before running the same byte-at-a-time loop over its
 * input. The string version returns the checksum as a number, and the file version returns it as
 * eight hex digits.
 */
using System;
using System.Text;
using System.IO;

namespace MELVOLIN.ZenvoTec.Utils.CommonClass
{
    class CRC32
    {
        /// <summary>
        /// CRC32 缓冲表。
        /// </summary>
        protected static ulong[] Crc32Table;
        /// <summary>
        /// 取得CRC32缓冲表。
        /// </summary>
        public static void GetCRC32Table()
        {
            // Each entry is the result of its index byte after eight shift-and-XOR steps, so the
            // main loop can process a whole input byte with one lookup.
            Crc32Table = new ulong[256];
            ulong dwPolynomial = 0xEDB88320;
            ulong i;
            int j;
            for (int iCounter = 0; iCounter < 256; iCounter++)
            {
                i = (ulong)iCounter;
                for (j = 8; j > 0; j--)
                {
                    if ((i & 1) == 1)
                        i = (i >> 1) ^ dwPolynomial;
                    else
                        i >>= 1;
                }
                Crc32Table[iCounter] = i;
            }
        }
        /// <summary>
        /// 返回字符串的CRC32值。
        /// </summary>
        /// <param name="sInputString">字符串。</param>
        /// <returns>输入字符串的CRC值。</returns>
        public static ulong GetCRC32Str(string sInputString)
        {
            GetCRC32Table();
            byte[] buffer = Encoding.ASCII.GetBytes(sInputString);
            ulong dwCrc32 = 0xFFFFFFFF;
            for (int iLen = buffer.Length, i = 0; i < iLen; i++)
            {
                // The low byte of the running value, XORed with the input byte, picks the table
                // entry; the running value then shifts right eight bits and takes that entry in.
                dwCrc32 = ((dwCrc32) >> 8) ^ Crc32Table[(dwCrc32 & 0x000000FF) ^ buffer[i]];
            }
            return dwCrc32 ^ 0xffffffff;
        }

        public static string GetCRC32File(string fileName)
        {
            GetCRC32Table();
            byte[] buffer = File.ReadAllBytes(fileName);
            ulong dwCrc32 = 0xFFFFFFFF;
            int iLen = buffer.Length;
            for (int i = 0; i < iLen; i++)
            {
                dwCrc32 = ((dwCrc32) >> 8) ^ Crc32Table[(dwCrc32 & 0x000000FF) ^ buffer[i]];
            }
            // BitConverter gives eight bytes, lowest first on a little-endian machine, so joining
            // parts 3 down to 0 prints the 32-bit result most significant byte first; for example,
            // 0x1A2B3C4D becomes "1A2B3C4D".
            byte[] crcBox = BitConverter.GetBytes(dwCrc32 ^ 0xffffffff);
            string crcCode = BitConverter.ToString(crcBox);

            string[] crc = crcCode.Split('-');

            return crc[3] + crc[2] + crc[1] + crc[0];
        }
    }
}
