namespace Melvolin.DataInput.Client
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// 項目のビューの共通インタフェース
    /// </summary>
    public interface IInput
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
        /// テキスト
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// 可視
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// 最大長
        /// </summary>
        int MaxLength { get; set; }

        /// <summary>
        /// 読み取り専用
        /// </summary>
        bool ReadOnly { get; set; }

        /// <summary>
        /// 項目のビューコレクション
        /// </summary>
        CollectionBase<Control> ItemViews { get; set; }

        /// <summary>
        /// フォーカスの獲得
        /// </summary>
        void GetFocus();
    }
}
