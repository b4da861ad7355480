namespace Melvolin.DataInput.Client
{
    using System.Windows.Forms;

    /// <summary>
    /// マウスコントロールのインタフェース
    /// </summary>
    public interface IMouseListener : IInteraction
    {
        /// <summary>
        /// マウスダウンのイベント
        /// </summary>
        /// <param name="sender">発生するイベント</param>
        /// <param name="e">イベントのデータ</param>
        /// <returns>true:イベントを処理した、false:イベントが中断された</returns>
        bool MouseDown(object sender, MouseEventArgs e);

        /// <summary>
        /// マウスムーブイベント
        /// </summary>
        /// <param name="sender">発生するイベント</param>
        /// <param name="e">イベントのデータ</param>
        void MouseMove(object sender, MouseEventArgs e);

        /// <summary>
        /// マウスアップイベント
        /// </summary>
        /// <param name="sender">発生するイベント</param>
        /// <param name="e">イベントのデータ</param>
        void MouseUp(object sender, MouseEventArgs e);
    }

}
