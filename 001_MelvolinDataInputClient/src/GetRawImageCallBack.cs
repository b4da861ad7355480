namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 获取暂存区的原图
    /// </summary>
    /// <param name="filePath">源文件名</param>
    /// <param name="imgTempPath">临时目录</param>
    public delegate void GetRawImageCallBack(string filePath, string imgTempPath);
}
