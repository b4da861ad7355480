namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 常数定义
    /// </summary>
    public static class Constants
    {
        #region 共通

        /// <summary>
        /// 最大长度
        /// </summary>
        public const string MaxLength = "MaxLength";

        /// <summary>
        /// 控制定义
        /// </summary>
        public const string CtrlDef = "CtrlDef";

        /// <summary>
        /// データ登録ツール
        /// </summary>
        public const string Title = "录入界面";

        #endregion

        /// <summary>
        /// 改行の区切り記号
        /// </summary>
        public const string E = "E";

        /// <summary>
        /// 値の区切り記号
        /// </summary>
        public const string V = "V";

        /// <summary>
        /// 校验模式
        /// 1:模式1
        /// 2:模式2
        /// C:模式3
        /// B:模式4
        /// E:模式5
        /// 3：全校验模式
        /// </summary>
        public const string QCM = "QCM";

        /// <summary>
        /// 源数据
        /// </summary>
        public const string ORGC = "ORGC";

        /// <summary>
        /// 标准值
        /// </summary>
        public const string StardValue = "StardValue";

        /// <summary>
        /// 预处理关键字
        /// </summary>
        public const string PROMPTCMD = "P";

        /// <summary>
        /// 题头关键字
        /// </summary>
        public const string EXAMPROMPT = "EP";

        /// <summary>
        /// 预处理的特殊缺省值关键字
        /// </summary>
        public const string BASECMD = "BASE";

        /// <summary>
        /// 字体大小
        /// </summary>
        public const float FontSize = 16f;

        /// <summary>
        /// 自动赋值特殊常量
        /// </summary>
        public const string AUTOVALUE = "AutoValue";

        #region 计数器的名称

        /// <summary>
        /// 回车次数
        /// </summary>
        public const string EnterCount = "EnterCount";

        /// <summary>
        /// 翻页次数
        /// </summary>
        public const string NextPageCount = "NextPageCount";

        /// <summary>
        /// 警告数量
        /// </summary>
        public const string ErrorCount = "ErrorCount";

        /// <summary>
        /// 退格次数
        /// </summary>
        public const string BackCount = "BackCount";

        /// <summary>
        /// 领用时间
        /// </summary>
        public const string AllTimeCount = "AllTimeCount";

        /// <summary>
        /// 暂停时间
        /// </summary>
        public const string PauseTimeCount = "PauseTimeCount";

        /// <summary>
        /// 不一致次数
        /// </summary>
        public const string DifferentCount = "DifferentCount";

        /// <summary>
        /// 一致次数
        /// </summary>
        public const string SameCount = "SameCount";

        /// <summary>
        /// QC1核对字符个数
        /// </summary>
        public const string QC1Count = "QC1Count";

        /// <summary>
        /// QC2核对字符个数
        /// </summary>
        public const string QC2Count = "QC2Count";

        /// <summary>
        /// QC比较核对字符个数
        /// </summary>
        public const string QCBORCCount = "QCB_CCount";

        /// <summary>
        /// 功能按键次数(pgup,tab,pgdn)
        /// </summary>
        public const string FunKeyCount = "FunKeyCount";

        /// <summary>
        /// Modify键的次数
        /// </summary>
        public const string ModifyCount = "ModifyCount";

        /// <summary>
        /// 按CheckFun按钮的次数
        /// </summary>
        public const string CheckFunCount = "CheckFunCount";

        /// <summary>
        /// 问题数
        /// </summary>
        public const string QuesCount = "QuesCount";

        #endregion

        /// <summary>
        /// 复核1
        /// </summary>
        public const string QC1 = "1";

        /// <summary>
        /// 复核2
        /// </summary>
        public const string QC2 = "2";

        /// <summary>
        /// 模式3
        /// </summary>
        public const string QCC = "C";

        /// <summary>
        /// 模式4
        /// </summary>
        public const string QCB = "B";

        /// <summary>
        /// 模式5
        /// </summary>
        public const string QCE = "E";

        /// <summary>
        /// 全模式校对
        /// </summary>
        public const string QC3 = "3";

        #region 页面配置文件

        /// <summary>
        /// 作业提示
        /// </summary>
        public const string EW_PROMPT = "EW_PROMPT";

        /// <summary>
        /// 帮助文件
        /// </summary>
        public const string EW_HELP = "EW_HELP";

        /// <summary>
        /// 提示备注信息
        /// </summary>
        public const string EW_NOTE_INFO = "EW_NOTE_INFO";

        /// <summary>
        /// 表单ID
        /// </summary>
        public const string EW_FORM_ID = "EW_FORM_ID";

        /// <summary>
        /// 布局方向
        /// </summary>
        public const string EW_LAYOUT_TYPE = "EW_LAYOUT_TYPE";

        /// <summary>
        /// 布局文件
        /// </summary>
        public const string EW_LAYOUT_FILE = "EW_LAYOUT_FILE";

        /// <summary>
        /// 图片文件名
        /// </summary>
        public const string EW_IMAGE_NAME = "EW_IMAGE_NAME";

        /// <summary>
        /// 便签
        /// </summary>
        public const string EW_FUSEN = "EW_FUSEN";

        /// <summary>
        /// 源数据文字内容
        /// </summary>
        public const string EW_ANSWER_CONTENT = "EW_ANSWER_CONTENT";

        /// <summary>
        /// 原图个数
        /// </summary>
        public const string EW_SHOWIMG_CNT = "EW_SHOWIMG_CNT";

        /// <summary>
        /// 录入控制命令字符串
        /// </summary>
        public const string EW_RUNTIME_CTRL = "EW_RUNTIME_CTRL";

        /// <summary>
        /// 显示图片效验
        /// </summary>
        public const string EW_EL_BYIMG = "EW_EL_BYIMG";

        #endregion
    }
}
