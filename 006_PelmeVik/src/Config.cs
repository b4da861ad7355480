using System.Drawing;

namespace PelmeVik
{
    /// <summary>
    /// 微录入设定（宿主程序在使用前设定）
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// 内网调用（直接读数据库）；否则经 ExamExer 服务接口
        /// </summary>
        public static bool isInnerNetCall = false;
        /// <summary>
        /// 主库连接字符串
        /// </summary>
        public static string ConnStr_D8MainDB = "Data Source=127.0.0.1,14330;Initial Catalog=MainDB;User ID=sa;Password=standin";
        /// <summary>
        /// 默认录入时长
        /// </summary>
        public static int WorkTimeLong = 30;
        /// <summary>
        /// 微信绑定表名
        /// </summary>
        public static string BindTableName = "WX_BIND_INFO";
        /// <summary>
        /// 规范助手页面目录（以"/"结尾）
        /// </summary>
        public static string GetEntryHelpNetDir = "http://127.0.0.1/WXEntryHelp/";
        /// <summary>
        /// 网页单元格背景色
        /// </summary>
        public static Color CellColor = Color.White;
        /// <summary>
        /// PC端标题背景色
        /// </summary>
        public static Color TitleColor = Color.FromArgb(221, 235, 247);
    }
}
