namespace Melvolin.DataInput.Client
{
    using System;

    /// <summary>
    /// カウントのインターフェース
    /// </summary>
    public interface ICounter
    {
        /// <summary>
        /// モデル
        /// </summary>
        IModel Model { get; set; }

        /// <summary>
        /// カウントをクリアします。
        /// </summary>
        void ClearAll();

        /// <summary>
        /// カウント
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Raised when a count changes.
        /// </summary>
        event EventHandler<CountEventArgs> OnCounterChange;

        /// <summary>
        /// Raised when the counts are cleared.
        /// </summary>
        event EventHandler<StringEventArgs> OnCounterClear;

        /// <summary>
        /// 計測します。
        /// </summary>
        void Write();

        /// <summary>
        /// 計測します。
        /// </summary>
        /// <param name="key">キー</param>
        void Write(string key);

        /// <summary>
        /// 計測します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="isSum">true:総数に加える、false:総数に加えない</param>
        void Write(string key, bool isSum);

        /// <summary>
        /// 計測します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="count">件数</param>
        void Write(string key, int count);

        /// <summary>
        /// 計測します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="count">件数</param>
        /// <param name="isSum">true:総数に加える、false:総数に加えない</param>
        void Write(string key, int count, bool isSum);

        /// <summary>
        /// 実績を出力します。
        /// </summary>
        /// <returns>実績</returns>
        int Output(string item);

        /// <summary>
        /// 実績を出力します。
        /// </summary>
        /// <returns>実績</returns>
        string Output();

        /// <summary>
        /// タイマーを起動します。
        /// </summary>
        void StartTimeCount();

        /// <summary>
        /// タイマーを一時停止します。
        /// </summary>
        void PauseTimeCount();

        /// <summary>
        /// タイマーを停止します。
        /// </summary>
        void StopTimeCount();

        /// <summary>
        /// 復元
        /// </summary>
        /// <param name="status">復元の状態</param>
        void Restore(string status);
    }
}
