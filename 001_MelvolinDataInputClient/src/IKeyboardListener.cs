namespace Melvolin.DataInput.Client
{
    using System.Windows.Forms;

    /// <summary>
    /// イベントインタフェース
    /// </summary>
    public interface IKeyboardListener : IInteraction
    {
        /// <summary>
        /// キーダウンイベント
        /// </summary>
        /// <param name="sender">イベント発生</param>
        /// <param name="e">イベントデータ</param>
        void KeyDown(object sender, KeyEventArgs e);

        /// <summary>
        /// キーアップイベント
        /// </summary>
        /// <param name="sender">イベント発生</param>
        /// <param name="e">イベントデータ</param>
        void KeyUp(object sender, KeyEventArgs e);

        /// <summary>
        /// キープレスイベント
        /// </summary>
        /// <param name="sender">イベント発生</param>
        /// <param name="e">イベントデータ</param>
        void KeyPress(object sender, KeyPressEventArgs e);
    }
}
