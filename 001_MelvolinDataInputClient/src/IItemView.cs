namespace Melvolin.DataInput.Client
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// 項目のビューのインタフェース
    /// </summary>
    public interface IItemView
    {
        /// <summary>
        /// 次項目へ進むイベントが発生した時、発動するイベント
        /// </summary>
        event EventHandler<NextItemEventArgs> OnNextItem;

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
        /// OnItemEnterイベント
        /// </summary>
        event EventHandler OnItemEnter;

        /// <summary>
        /// 必須
        /// </summary>
        bool Required { get; set; }

        /// <summary>
        /// テキスト
        /// </summary>
        string ItemText { get; set; }

        /// <summary>
        /// 読み取り専用
        /// </summary>
        bool ReadOnly { get; set; }

        /// <summary>
        /// タイプ
        /// </summary>
        string ItemType { get; set; }

        /// <summary>
        /// インデックス
        /// </summary>
        int ItemIndex { get; set; }

        /// <summary>
        /// ページの最後項目であるかどうかの状態取得または設定
        /// </summary>
        bool IsEndPage { get; set; }

        /// <summary>
        /// プロパティの取得
        /// </summary>
        /// <param name="propName">プロパティ</param>
        /// <returns></returns>
        string GetPropValue(string propName);

        /// <summary>
        /// プロパティの設定
        /// </summary>
        /// <param name="propName">プロパティ</param>
        /// <param name="propValue">value</param>
        void SetPropValue(string propName, string propValue);

        /// <summary>
        /// プロパティの設定
        /// </summary>
        /// <param name="properties">プロパティ</param>
        void SetProperties(Dictionary<string, string> properties);

        /// <summary>
        /// フォーカスの獲得
        /// </summary>
        void GetFocus();

        /// <summary>
        /// AutoValue属性に基づいて項目がEnableであるかどうか設定
        /// </summary>
        /// <param name="data1">データ１</param>
        /// <param name="data2">データ２</param>
        /// <param name="ques1">疑問1</param>
        /// <param name="ques2">疑問2</param>
        void SetEnable(string data1, string data2, string ques1, string ques2);

        /// <summary>
        /// AutoValue属性に基づいて項目がEnableであるかどうか設定
        /// </summary>
        /// <param name="idInfos">入力データ</param>
        /// <param name="idx">インデックス</param>
        void SetEnable(List<InpDataInfo> idInfos, int idx);

        /// <summary>
        /// サイズ変更
        /// </summary>
        void ComputeSize();

        /// <summary>
        /// 入力内容取得
        /// </summary>
        /// <returns></returns>
        string GetInputText(string content);
    }
}
