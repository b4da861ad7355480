namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 根据什么来做易录项目的校验
    /// </summary>
    public enum ELValue
    {
        /// <summary>
        /// 图片
        /// </summary>
        ByImg = 0,

        /// <summary>
        /// 字符
        /// </summary>
        ByChar = 1
    }
}
