using System;
using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Diagnostics;


namespace EMUtils.CommonClass
{
    public static class Utils
    {
        /// <summary>
        /// Excelのプロセスを終了する
        /// </summary>
        /// <param name="excel"></param>
        public static void Kill(Excel.Application excel)
        {
            // Finds the process that owns the Excel main window and kills it. Any open workbooks
            // are lost without saving. No window (handle 0) means no process to end.
            IntPtr t = new IntPtr(excel.Hwnd);
            foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcesses())
                if (t != IntPtr.Zero && p.MainWindowHandle == t) p.Kill();
        }
    }
}
