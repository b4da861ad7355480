using System.IO;

namespace MELVOLIN.ZenvoTec.Utils
{
    /// <summary>
    /// 文件接口，用于 CSV、XML等文件的输出
    /// </summary>
    public interface IDMFile
    {
        void SetDMInfo(string dir, string dmTime, string fileKey);

        /// <summary>
        /// FileFactory expects the first 14 characters of this name to be the directory part.
        /// </summary>
        string GetFileName();

        /// <param name="stream"></param>
        /// <returns>返回保存记录条数，小于0表示失败</returns>
        int SaveFile(Stream stream);
        /// <summary>
        /// The parameterless overload writes to the file's own output path.
        /// </summary>
        int SaveFile();

        int GetRecCnt();

        /// <summary>
        /// Called by FileFactory.renameKey before the dictionary entry is moved.
        /// </summary>
        void RenameKey(string newKey);
		/// <summary>
        ///获取输出路径
        /// </summary>
        /// <returns></returns>
        string GetOutFile();
    }
}
