namespace Melvolin.DataInput.Client
{
    using System;

    /// <summary>
    /// コントローラーのインターフェース
    /// </summary>
    public interface IController
    {
        /// <summary>
        /// モデル
        /// </summary>
        IModel Model { get; set; }

        /// <summary>
        /// 画面
        /// </summary>
        FormBase View { get; set; }

        /// <summary>
        /// ツールイベント
        /// </summary>
        event EventHandler<ToolEventArgs> OnToolActivate;

        /// <summary>
        /// ツールイベント
        /// </summary>
        event EventHandler<ToolEventArgs> OnToolDeactivate;

        /// <summary>
        /// データイベント
        /// </summary>
        event EventHandler<DataEventArgs> OnDataAdded;

        /// <summary>
        /// データイベント
        /// </summary>
        event EventHandler<DataEventArgs> OnDataRemoved;

        /// <summary>
        /// ツール
        /// </summary>
        CollectionBase<ITool> Tools { get; }

        /// <summary>
        /// Whether the controller is enabled.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Whether pausing is switched on automatically.
        /// </summary>
        bool AutoPause { get; set; }

        /// <summary>
        /// Whether scripts are allowed to run.
        /// </summary>
        bool CanRunScript { get; set; }
        /// <summary>
        /// コントローラーの初期化
        /// </summary>
        /// <param name="dataFile">ファイル</param>
        void InitCtrl(string dataFile, string WorkName, string DepCmd, string TypistId, DataInput inpView);

        /// <summary>
        /// ツールの有効化
        /// </summary>
        /// <param name="toolName">ツールの名称</param>
        /// <returns>ツールの結果</returns>
        ITool ActivateTool(string toolName);

        /// <summary>
        /// ツールを追加します。
        /// </summary>
        void AddTool(ITool tool);

        /// <summary>
        /// ツールを取消す
        /// </summary>
        /// <param name="tool">ツール</param>
        /// <returns>ツールを可能</returns>
        bool DeactivateTool(ITool tool);

        /// <summary>
        /// すべてのツールをサスペンドします。
        /// </summary>
        void SuspendAllTools();

        /// <summary>
        /// すべてのツールをアンサスペンドします。
        /// </summary>
        void UnsuspendAllTools();

        /// <summary>
        /// 登録処理（Observer）
        /// </summary>
        /// <param name="inputView">画面</param>
        void AddObserver(IInputView inputView);

        /// <summary>
        /// 削除処理（Observer）
        /// </summary>
        /// <param name="inputView">画面</param>
        void RemoveObserver(IInputView inputView);
    }
}
