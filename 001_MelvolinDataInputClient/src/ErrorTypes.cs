namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// エラーの種類
    /// </summary>
    public enum ErrorTypes
    {
        /// <summary>
        /// Xを修正した場合
        /// </summary>
        DiffV = 0,

        /// <summary>
        /// Warning
        /// </summary>
        Warning = 1,

        /// <summary>
        /// Information
        /// </summary>
        Info = 2
    }
}
