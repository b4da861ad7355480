namespace Melvolin.DataInput.Client
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// フーカスが外れたときに実行するイベント(入力チェックは行う)
    /// </summary>
    public interface IValidate : IInteraction
    {
        /// <summary>
        /// フーカスが外れたときに実行するイベント
        /// </summary>
        /// <param name="sender">イベント発生</param>
        /// <param name="e">イベントデータ</param>
        void Validating(Object sender, CancelEventArgs e);
    }
}
