using System;
using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Diagnostics;


namespace EMUtils.CommonClass
{
    public static class Utils
    {
        #region API
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int ID);
        #endregion
        /// <summary>
        /// Excelのプロセスを終了する
        /// </summary>
        /// <param name="excel"></param>
        public static void Kill(Excel.Application excel)
        {
            // Finds the process that owns the Excel main window and kills it. Any open workbooks
            // are lost without saving.
            IntPtr t = new IntPtr(excel.Hwnd);
            int k = 0;
            GetWindowThreadProcessId(t, out k);
            System.Diagnostics.Process p = System.Diagnostics.Process.GetProcessById(k);
            p.Kill();
        }
    }
}
