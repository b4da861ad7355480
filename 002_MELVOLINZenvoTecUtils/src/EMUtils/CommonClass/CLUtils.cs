/*
 * Provides two pairs of compression methods. CLCompress and CLUncompress write and read the zlib
 * format: a two-byte header, raw deflate data from DeflateStream, and a big-endian Adler-32
 * trailer computed by Adler32. They report results through zlib-style return codes and a ref
 * length. Compress and Decompress wrap GZipStream for whole byte arrays.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace EMUtils.CommonClass
{
    public class CLUtils
    {
        // zlib の compress と同じ: 0 成功、-5 出力先が小さい、destLen に書いた長さ
        public static int CLCompress(byte[] dest, ref uint destLen, byte[] src, uint srcLen)
        {
            MemoryStream ms = new MemoryStream();
            // These two bytes form the zlib header. (0x78 << 8) | 0x9C = 30876 = 31 × 996, so they
            // pass the header check in CLUncompress.
            ms.WriteByte(0x78);
            ms.WriteByte(0x9C);
            // leaveOpen true keeps ms writable after the using block. Disposing the DeflateStream
            // there flushes the last deflate block before the trailer is appended.
            using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Compress, true))
            {
                ds.Write(src, 0, (int)srcLen);
            }
            uint adler = Adler32(src, (int)srcLen);
            // Writes the checksum most significant byte first, as i steps through 24, 16, 8 and 0.
            for (int i = 24; i >= 0; i -= 8) ms.WriteByte((byte)(adler >> i));
            // When the output does not fit, dest and destLen are left unchanged; the size is known
            // only after compressing.
            if (ms.Length > destLen) return -5;
            // GetBuffer can be longer than the data written, so only ms.Length bytes are copied.
            Array.Copy(ms.GetBuffer(), dest, ms.Length);
            destLen = (uint)ms.Length;
            return 0;
        }

        // zlib の uncompress と同じ: 0 成功、-3 データ不正、-5 出力先が小さい、destLen に展開した長さ
        public static int CLUncompress(byte[] dest, ref uint destLen, byte[] src, uint srcLen)
        {
            // Rejects input too short for header plus trailer, a header whose low four bits are
            // not 8, or a 16-bit header value not divisible by 31.
            if (srcLen < 6 || (src[0] & 0x0F) != 8 || ((src[0] << 8) | src[1]) % 31 != 0) return -3;
            MemoryStream ms = new MemoryStream();
            try
            {
                // The stream starts after the header and still contains the trailer. DeflateStream
                // stops at the end of the deflate data, and the four trailing bytes are checked
                // separately below.
                using (DeflateStream ds = new DeflateStream(new MemoryStream(src, 2, (int)srcLen - 2), CompressionMode.Decompress))
                {
                    ds.CopyTo(ms);
                }
            }
            catch (InvalidDataException)
            {
                return -3;
            }
            byte[] outBuf = ms.ToArray();
            uint adler = Adler32(outBuf, outBuf.Length);
            for (int i = 0; i < 4; i++)
            {
                // Compares each stored trailer byte with the checksum of the decompressed output;
                // a mismatch returns -3 before anything is copied to dest.
                if (src[srcLen - 4 + i] != (byte)(adler >> (24 - 8 * i))) return -3;
            }
            if (outBuf.Length > destLen) return -5;
            Array.Copy(outBuf, dest, outBuf.Length);
            destLen = (uint)outBuf.Length;
            return 0;
        }

        /// <summary>
        /// a starts at 1 and adds each byte; b adds each new a; both are taken modulo 65521. For
        /// the single byte 0x61, a = 98 and b = 98, which gives 0x00620062.
        /// </summary>
        private static uint Adler32(byte[] buf, int len)
        {
            uint a = 1, b = 0;
            for (int i = 0; i < len; i++)
            {
                a = (a + buf[i]) % 65521;
                b = (b + a) % 65521;
            }
            return (b << 16) | a;
        }

        public static byte[] Decompress(byte[] buf)
        {
            // Reads in 2048-byte chunks until Read returns 0. Unlike Compress, this method catches
            // nothing, so corrupt input throws to the caller.
            byte[] ret = new byte[2048];
            MemoryStream inputStream = new MemoryStream(buf);
            GZipStream gz = new GZipStream(inputStream, CompressionMode.Decompress);
            MemoryStream outputStream = new MemoryStream();
            while (true)
            {
                int len = gz.Read(ret, 0, ret.Length);
                if (len > 0)
                {
                    outputStream.Write(ret, 0, len);
                }
                else
                {
                    break;
                }
            }
            inputStream.Close();

            byte[] retBuf = outputStream.ToArray();
            outputStream.Close();

            return retBuf;
        }

        public static byte[] Compress(byte[] imgBuf)
        {
            MemoryStream outputStream = null;
            GZipStream gz = null;
            try
            {
                outputStream = new MemoryStream();
                gz = new GZipStream(outputStream, CompressionMode.Compress, true);
                gz.Write(imgBuf, 0, imgBuf.Length);
                // Closing the GZipStream writes its final block and trailer, and leaveOpen true
                // keeps outputStream readable for ToArray. Any exception, including one from a
                // null imgBuf, returns null.
                gz.Close();
                byte[] retBuf = outputStream.ToArray();
                return retBuf;
            }
            catch
            {
                return null;
            }
            finally
            {
                if (outputStream != null)
                    outputStream.Close();
            }
        }

    }
}
