namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary>
    /// Merges old and new data for each PID: StartMerge, then DoMerge for each PID, then EndMerge.
    /// </summary>
    public interface IMergeFile
    {
        /// <summary>
        /// 数据唯一标识   PID
        /// </summary>
        string Key { get; }

        /// <summary>
        /// 开始合并工作
        /// </summary>
        /// <param name="connStr"></param>
        void StartMerge(string connStr);

        /// <summary>
        /// 合并pid对应的单位数据
        /// </summary>
        /// <param name="PID"></param>
        /// <param name="newFile"></param>
        /// <param name="oldFile"></param>
        void DoMerge(string PID, string newFile, string oldFile);

        /// <summary>
        /// 合并工作结束
        /// </summary>
        void EndMerge();

    }
}
