/*
 * Carries the single element that CollectionBase added or removed to its event handlers. The
 * element is fixed at construction and can only be read afterwards.
 */
using System;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// コレクションの追加・削除イベントのデータ
    /// </summary>
    public class CollectionEventArgs<T> : EventArgs
    {
        private T m_Item;

        public CollectionEventArgs(T item)
        {
            m_Item = item;
        }

        /// <summary>
        /// 追加・削除された要素
        /// </summary>
        public T Item
        {
            get
            {
                return m_Item;
            }
        }
    }
}
