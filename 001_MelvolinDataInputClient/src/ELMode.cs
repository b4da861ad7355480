namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 易录モード
    /// </summary>
    public enum ELMode
    {
        /// <summary>
        /// ガイド
        /// </summary>
        Guide,

        /// <summary>
        /// 入力
        /// </summary>
        Input
    }
}
