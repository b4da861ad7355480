namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 題面の位置タイプ
    /// </summary>
    public enum LayoutType
    {
        /// <summary>
        /// 左右形式
        /// </summary>
        LR = 0,

        /// <summary>
        /// 上下形式Btn
        /// </summary>
        UDB = 1,

        /// <summary>
        /// 上下形式Slider
        /// </summary>
        UDS = 2,

        /// <summary>
        /// 上下形式Sep
        /// </summary>
        UDN = 3
    }

}
