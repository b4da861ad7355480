namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// ツールのインタフェース
    /// </summary>
    public interface ITool
    {
        /// <summary>
        /// Whether the tool can be used; this is separate from IsActive and IsSuspended.
        /// </summary>
        bool Enabled { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// ツールの有効状態
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// ツールが起動できるかどうかを示す値を取得する
        /// </summary>
        bool CanActivate { get; }

        /// <summary>
        /// ツールを停止する。
        /// </summary>
        /// <returns>ツールが停止した時、true</returns>
        bool DeactivateTool();

        /// <summary>
        /// ツールを起動する。
        /// </summary>
        /// <returns>ツールが起動の時、true</returns>
        bool ActivateTool();

        /// <summary>
        /// コントローラ
        /// </summary>
        IController Controller { get; set; }

        /// <summary>
        /// サスペンド
        /// </summary>
        bool IsSuspended { get; set; }
    }
}
