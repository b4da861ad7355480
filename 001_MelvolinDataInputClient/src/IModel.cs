namespace Melvolin.DataInput.Client
{
    using System;

    /// <summary>
    /// モデルのインターフェース
    /// </summary>
    public interface IModel
    {
        /// <summary>
        /// データを追加しました。
        /// </summary>
        event EventHandler<DataEventArgs> OnDataAdded;

        /// <summary>
        /// データが削除されました。
        /// </summary>
        event EventHandler<DataEventArgs> OnDataRemoved;

        /// <summary>
        /// Raised when stored data changes.
        /// </summary>
        event EventHandler<DataEventArgs> OnDataChanged;

        /// <summary>
        /// Raised when the current image changes.
        /// </summary>
        event EventHandler<ImageEventArgs> OnImageChanged;

        /// <summary>
        /// Raised when a counter changes; the model exposes the same counter events as ICounter.
        /// </summary>
        event EventHandler<CountEventArgs> OnCounterChange;

        /// <summary>
        /// Raised when the counters are cleared.
        /// </summary>
        event EventHandler<StringEventArgs> OnCounterClear;

        /// <summary>
        /// データを取得します。
        /// </summary>
        CollectionBase<DataInfo> DataInfos { get; }

        /// <summary>
        /// イメージを取得します。
        /// </summary>
        CollectionBase<ImageInfo> ImageInfos { get; }

        /// <summary>
        /// インデックスの取得または設定
        /// </summary>
        int CurrentDataIndex { get; set; }

        /// <summary>
        /// Number of images; this property has only a getter.
        /// </summary>
        int ImgsCnt { get;}

        /// <summary>
        /// データを追加します。
        /// </summary>
        /// <param name="dataInfo">データをInfo</param>
        /// <returns>データ</returns>
        DataInfo AddDataInfo(DataInfo dataInfo);

        /// <summary>
        /// データを追加します。
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <param name="data">データ</param>
        /// <param name="type">型</param>
        /// <returns>データ</returns>
        DataInfo AddDataInfo(string fileName, string data, string type);

        /// <summary>
        /// クリアします。
        /// </summary>
        void Clear();

        /// <summary>
        /// データを削除します。
        /// </summary>
        /// <param name="dataInfo">データ</param>
        void RemoveDataInfo(DataInfo dataInfo);

        /// <summary>
        /// データファイルを読み込みます。
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <param name="WorkName">作業名</param>
        /// <param name="DepCmd">关键字</param>
        /// <param name="TypistId">入力者ID</param>
        /// <returns>読み込む結果</returns>
        bool LoadDataFile(string fileName, string WorkName, string DepCmd, string TypistId);

        /// <summary>
        /// ファイルをセーブします。
        /// </summary>
        /// <returns>ファイルをセーブします。</returns>
        bool SaveDataFile();

        /// <summary>
        /// 完了位置
        /// </summary>
        /// <returns>完了位置</returns>
        int GetCurFinishPos();

        /// <summary>
        /// カウンタ
        /// </summary>
        ICounter Counter { get; set; }

        /// <summary>
        /// カウントを出力します。
        /// </summary>
        void Write();

        /// <summary>
        /// カウントを出力します。
        /// </summary>
        /// <param name="key">キー</param>
        void Write(string key);

        /// <summary>
        /// カウントを出力します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="isSum">true:総数に加える、false:総数に加えない</param>
        void Write(string key, bool isSum);

        /// <summary>
        /// カウントを出力します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="count">件数</param>
        void Write(string key, int count);

        /// <summary>
        /// カウントを出力します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="count">件数</param>
        /// <param name="isSum">true:総数に加える、false:総数に加えない</param>
        void Write(string key, int count, bool isSum);

        /// <summary>
        /// カウントを出力します。
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        int Output(string item);
    }
}
