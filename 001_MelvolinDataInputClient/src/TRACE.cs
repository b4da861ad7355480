/*
 * Appends one line, stamped with the 24-hour local time, to trace.log in the application's base
 * folder, so the current working directory does not matter. Each call opens and closes the file.
 */
using System;
using System.IO;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// トレースログ（実行ファイルと同じフォルダの trace.log に追記する）
    /// </summary>
    public static class TRACE
    {
        public static void AddTrace(string msg)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "trace.log"),
                DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " " + msg + "\r\n");
        }
    }
}
