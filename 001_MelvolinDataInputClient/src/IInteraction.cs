namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 操作（キー・マウス）を受け取るクラスの目印インタフェース
    /// </summary>
    public interface IInteraction
    {
    }
}
