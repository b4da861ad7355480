using System.Windows.Forms;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 录入画面的共有状态。DataInput 设置主画面、当前录入视图、帮助面板等，工具、视图和模型从这里读取。
    /// </summary>
    public static class My
    {
        /// <summary>
        /// 主画面
        /// </summary>
        public static DataInput MainForm;

        /// <summary>
        /// 当前录入视图
        /// </summary>
        public static IInputView CurrentInputView;

        /// <summary>
        /// 当前项目、前一项目的索引
        /// </summary>
        public static int CurItemIdx;
        public static int PrevItemIdx;

        /// <summary>
        /// 左手功能键：0 未判断，1 无效，2 有效
        /// </summary>
        public static int ValidKey;

        /// <summary>
        /// 无按键的秒数
        /// </summary>
        public static int KeyTimer;

        public static int ProjectID;

        /// <summary>
        /// 帮助面板
        /// </summary>
        public static FuncPanel HelpPanel;

        /// <summary>
        /// 当前显示的图像
        /// </summary>
        public static ShowImgArea.ImageBoard CurPictureBox;

        public static DIRunTime RunTime;

        /// <summary>
        /// 质疑信息的定义
        /// </summary>
        public static NotesInfo QuestionInfos;

        /// <summary>
        /// 暂停画面
        /// </summary>
        public static PauseForm PauseForm;

        /// <summary>
        /// 标识、质疑信息的显示
        /// </summary>
        public static Label MarkText;
        public static Label NoteText;

        public static LanguageType Language = LanguageType.Cn;

        public static bool MaskSysPrgm;
        public static bool mHaveInputErr;
        public static bool ChangeMask;
        public static bool mShowReviseImg;
        public static bool ShowImgRect = true;
        public static bool ASD;
        public static bool ShowExpArea;
        public static bool InWeb;
        public static bool MaskCCtrl;
        public static bool EnableImgCtrl;

        /// <summary>
        /// 主库(设定 MainDBConnStr)：全图模式从这里取得图像库
        /// </summary>
        public static MELVOLIN.ZenvoTec.Utils.DBAccess DB = new MELVOLIN.ZenvoTec.Utils.DBAccess(System.Configuration.ConfigurationManager.AppSettings["MainDBConnStr"] ?? "Data Source=127.0.0.1,14330;Initial Catalog=MainDB;User ID=sa;Password=standin");
    }
}
