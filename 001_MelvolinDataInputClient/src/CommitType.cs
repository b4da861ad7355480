namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// コミットのタイプ
    /// </summary>
    public enum CommitType
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// Data項コミット
        /// </summary>
        Data = 1,

        /// <summary>
        /// SataInfo項コミット
        /// </summary>
        SataInfo = 2,

        /// <summary>
        /// All項コミット
        /// </summary>
        All = 3
    }
}
