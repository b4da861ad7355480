/*
 * Interface that exposes a write-only SelInfo string to prompt-input implementers.
 */
namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 予製ツールのインターフェースです。
    /// </summary>
    public interface IPromptInput
    {
        string SelInfo { set; }
        
    }
}
