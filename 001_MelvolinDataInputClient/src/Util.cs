/*
 * IsLastItem compares the shared current item index with the current view's last index; with three
 * items it is true only at index 2.
 */
namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 共通処理
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// 現在の項目が入力画面の最後の項目かどうか
        /// </summary>
        public static bool IsLastItem()
        {
            return My.CurItemIdx == My.CurrentInputView.ItemViews.Count - 1;
        }
    }
}
