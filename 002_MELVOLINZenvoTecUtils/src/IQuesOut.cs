
namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary>
    /// A question output plug-in, called as StartQuesOut, then DoQuesOut for each batch, then
    /// EndQuesOut.
    /// </summary>
    public interface IQuesOut
    {
        /// <summary>
        /// The identifier the host uses to select this output.
        /// </summary>
        string Key { get; }
        string ConnStr { get; set; }
        /// <summary>
        /// 开始输出
        /// </summary>
        /// <param name="projectid">项目代号</param>
        void StartQuesOut(int projectid, string searchChar, string quesType);
        /// <summary>
        /// 输出批次内容
        /// </summary>
        /// <param name="batch">批次</param>
        /// <returns>true:成功 false:失败</returns>
        bool DoQuesOut(int batch, EntryData entryData);
        /// <summary>
        /// 结束输出
        /// </summary>
        void EndQuesOut();
    }
}
