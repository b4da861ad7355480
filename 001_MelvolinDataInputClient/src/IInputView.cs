namespace Melvolin.DataInput.Client
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Inputのインターフェース
    /// </summary>
    public interface IInputView
    {
        /// <summary>
        /// 次項目へ進むイベントが発生した時、発動するイベント
        /// </summary>
        event EventHandler<NextItemEventArgs> OnNextItem;

        /// <summary>
        /// 次ページへ進むイベントが発生した時、発動するイベント
        /// </summary>
        event EventHandler<NextPageEventArgs> OnNextPage;

        /// <summary>
        /// キーダウンイベント
        /// </summary>
        event KeyEventHandler OnKeyDownEvent;

        /// <summary>
        /// キーアップイベント
        /// </summary>
        event KeyEventHandler OnKeyUpEvent;

        /// <summary>
        /// キープレスイベント
        /// </summary>
        event KeyPressEventHandler OnKeyPressEvent;

        /// <summary>
        /// マウスダウンイベント
        /// </summary>
        event MouseEventHandler OnMouseDownEvent;

        /// <summary>
        /// マウスアップイベント
        /// </summary>
        event MouseEventHandler OnMouseUpEvent;

        /// <summary>
        /// マウスムーブイベント
        /// </summary>
        event MouseEventHandler OnMouseMoveEvent;

        /// <summary>
        /// フォーカスを失うときに実行する検証イベント
        /// </summary>
        event System.ComponentModel.CancelEventHandler OnValidatingEvent;

        /// <summary>
        /// エラーイベント
        /// </summary>
        event EventHandler<ErrorEventArgs> OnErrorEvent;

        /// <summary>
        /// テキスト
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// 可視
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// 読み取り専用
        /// </summary>
        bool ReadOnly { get; set; }

        /// <summary>
        /// ラベル
        /// </summary>
        string Label { get; set; }

        /// <summary>
        /// ステータス
        /// </summary>
        string Status { get; set; }
        
        /// <summary>
        /// 使用中
        /// </summary>
        bool IsUsing { get; set; }

        /// <summary>
        /// 項目のビュー
        /// </summary>
        CollectionBase<IItemView> ItemViews { get; }

        /// <summary>
        /// フォーカスの獲得
        /// </summary>
        void GetFocus();

        /// <summary>
        /// 現在の項目のIndex
        /// </summary>
        /// <returns>現在の項目のIndex</returns>
        int GetCurrentIndex();

        /// <summary>
        /// プロパティのセット
        /// </summary>
        /// <param name="properties">プロパティ</param>
        void SetProperties(Dictionary<string, string> properties);

        /// <summary>
        /// プロパティ
        /// </summary>
        /// <param name="name">プロパティ名</param>
        /// <param name="value">value</param>
        void SetProperty(string name, string value);

        /// <summary>
        /// プロパティ
        /// </summary>
        /// <param name="name">プロパティ名</param>
        /// <returns>value</returns>
        string GetProperty(string name);

        /// <summary>
        /// Marks whether the view is on the last page; IItemView.IsEndPage holds the same flag for
        /// each item.
        /// </summary>
        void SetEndPage(bool isEndPage);
    }
}
