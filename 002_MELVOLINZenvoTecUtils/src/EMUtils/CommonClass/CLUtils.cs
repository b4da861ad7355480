using System.Runtime.InteropServices;
using System.IO;
using System.IO.Compression;

namespace EMUtils.CommonClass
{
    public class CLUtils
    {
        [DllImport("CLUtils.dll")]
        public static extern int CLCompress(byte[] dest, ref uint destLen, byte[] src, uint srcLen);

        [DllImport("CLUtils.dll")]
        public static extern int CLUncompress(byte[] dest, ref uint destLen, byte[] src, uint srcLen);

        public static byte[] Decompress(byte[] buf)
        {
            // Reads in 2048-byte chunks until Read returns 0, so the output size does not need to
            // be known in advance.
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
                // leaveOpen is true, so closing gz flushes the gzip footer but leaves outputStream
                // open for ToArray. Reading the buffer before Close would give truncated data.
                gz = new GZipStream(outputStream, CompressionMode.Compress, true);
                gz.Write(imgBuf, 0, imgBuf.Length);
                gz.Close();
                byte[] retBuf = outputStream.ToArray();
                return retBuf;
            }
            catch
            {
                // Any failure gives null, not an exception. A null imgBuf also ends here.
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
