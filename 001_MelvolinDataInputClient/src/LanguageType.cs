namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 语言类型
    /// </summary>
    public enum LanguageType
    {
        /// <summary>
        /// 中文
        /// </summary>
        Cn = 0,
        /// <summary>
        /// 日文
        /// </summary>
        Jp = 1,
        /// <summary>
        /// 英文
        /// </summary>
        En = 2
    }
}
