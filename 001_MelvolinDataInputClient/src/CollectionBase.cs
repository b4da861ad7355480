/*
 * Wraps a List<T> and raises events on changes. Add fires OnItemAdded, Remove and RemoveAt fire
 * OnItemRemoved with the removed element, and Clear fires OnClear without listing the items. Each
 * handler runs synchronously after the list has already changed, so it sees the new contents. The
 * indexer setter replaces an element without raising any event.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Melvolin.DataInput.Client
{
    /// <summary>
    /// 追加・削除・クリアをイベントで知らせるコレクション
    /// </summary>
    public class CollectionBase<T> : IEnumerable<T>
    {
        private List<T> m_Items = new List<T>();

        public event EventHandler<CollectionEventArgs<T>> OnItemAdded;

        public event EventHandler<CollectionEventArgs<T>> OnItemRemoved;

        public event EventHandler OnClear;

        public T this[int index]
        {
            get
            {
                return m_Items[index];
            }
            set
            {
                m_Items[index] = value;
            }
        }

        public int Count
        {
            get
            {
                return m_Items.Count;
            }
        }

        public void Add(T item)
        {
            m_Items.Add(item);
            if (OnItemAdded != null)
            {
                OnItemAdded(this, new CollectionEventArgs<T>(item));
            }
        }

        public void Clear()
        {
            // Listeners get one OnClear and no per-item removal events for the elements that were
            // cleared.
            m_Items.Clear();
            if (OnClear != null)
            {
                OnClear(this, EventArgs.Empty);
            }
        }

        public bool Contains(T item)
        {
            return m_Items.Contains(item);
        }

        /// <summary>
        /// 条件に合う最初の要素（ない時は null）
        /// </summary>
        public T Find(Predicate<T> match)
        {
            return m_Items.Find(match);
        }

        public int IndexOf(T item)
        {
            return m_Items.IndexOf(item);
        }

        public bool Remove(T item)
        {
            // When the element is missing, the method returns false and raises no event. With
            // duplicates, only the first equal element is removed.
            if (!m_Items.Remove(item))
            {
                return false;
            }
            if (OnItemRemoved != null)
            {
                OnItemRemoved(this, new CollectionEventArgs<T>(item));
            }
            return true;
        }

        public void RemoveAt(int index)
        {
            // The element is read before removal so the event can carry it. An out-of-range index
            // throws here, before the list changes.
            T item = m_Items[index];
            m_Items.RemoveAt(index);
            if (OnItemRemoved != null)
            {
                OnItemRemoved(this, new CollectionEventArgs<T>(item));
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }
}
