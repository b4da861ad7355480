using System;
using System.Collections.Generic;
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
        /// 参数：数据文件 图像文件 作业名 作业种类 依存作业 录入员 [EW_xxx=值 ...]
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Dictionary<string, string> ewInfos = new Dictionary<string, string>();
            for (int i = 6; i < args.Length; i++)
            {
                int idx = args[i].IndexOf('=');
                ewInfos[args[i].Substring(0, idx)] = args[i].Substring(idx + 1);
            }
            DataInput dataInput = new DataInput(args[0], args[1], args[2], args[3], args[4], args[5], ewInfos);
            Application.Run(dataInput);
            // 结束状态和统计
            Console.WriteLine(dataInput.GetCompleteStatus() + " " + dataInput.GetStatInfo());
        }
    }
}
