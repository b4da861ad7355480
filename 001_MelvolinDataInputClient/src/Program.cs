using System;
using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// Main is marked STAThread, as Windows Forms requires for its UI thread.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
        }
    }
}
