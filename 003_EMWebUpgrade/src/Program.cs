/*
 * Entry point of the upgrade program. It reads the server URL and version token from its first two
 * arguments, and optionally a program to start afterwards with one string of parameters. It then
 * picks the language and loads the settings before running AutoUpgradeDialog.
 */
namespace EMWebUpgrade
{
    using System;
    using System.Windows.Forms;
    using Melvolin.ZenvoTec.Login;

    static class Program
    {
        public static string ServerUrl = "";
        public static string VerToken = "";
        public static string StartProgram = "";
        public static string StartParams = "";

        /// <summary>
        /// 参数：服务器URL 版本标识 [更新后启动的程序 [其参数]]
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // At least two arguments are required; with fewer, startup throws before any window
            // appears.
            ServerUrl = args[0];
            VerToken = args[1];
            if (args.Length > 2) StartProgram = args[2];
            if (args.Length > 3) StartParams = args[3];
            // OEM code page 932, the Japanese one, switches the shared login language to JP.
            if (Melvolin.ZenvoTec.Login.Program.GetOEMCP() == 932) Melvolin.ZenvoTec.Login.Program.Language = "JP";
            ConfigHelper.Load();

            Application.EnableVisualStyles();
            Application.Run(new AutoUpgradeDialog());
        }
    }
}
