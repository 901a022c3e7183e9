using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Implements a collection with enhanced behavior.<br />
    /// It is derived from ObservableCollection and can be used for databining in WPF or Silverlight.
    /// </summary>
    /// <typeparam name="T">
    /// Type of the collection elements
    /// </typeparam>
    [CollectionDataContract]
    public class LantavoTrackableCollection<T> : ObservableCollection<T>
    {
        #region [Operations]

        #region Overrides of Collection<T>

        /// <summary>
        /// This implementation removes all items one by one to enable removal tracking for each individual item.
        /// </summary>
        protected override void ClearItems()
        {
            // The items are iterated over a snapshot, because Remove changes Items during the
            // loop. Each Remove raises its own notification instead of one Reset.
            foreach (var item in new System.Collections.Generic.List<T>(Items))
            {
                Remove(item);
            }
        }

        /// <summary>
        /// Inserts an item into the collection at the specified index.
        /// If item is already in the collection, this methods does noting.
        /// </summary>
        /// <param name="index">
        /// The zero-based index at which item should be inserted.
        /// </param>
        /// <param name="item">
        /// The object to insert. The value can be null for reference types.
        /// </param>
        protected override void InsertItem(int index, T item)
        {
            // Duplicates are dropped silently, so Add of an existing item leaves Count unchanged
            // and raises no event. This check is linear in the item count.
            if (Items.Contains(item) == false)
            {
                base.InsertItem(index, item);
            }
        }

        #endregion

        #region Extensions

        /// <summary>
        /// Executes a passed action for every item of this collection
        /// </summary>
        /// <param name="action">
        /// The action to execute for this collection's items
        /// </param>
        public void CallOnItems(Action<T> action)
        {
            // A null action is ignored rather than rejected.
            if (action != null)
            {
                // A snapshot lets the action add or remove items without invalidating the
                // enumeration. Items added during the loop are not visited.
                foreach (var item in Items.ToList())
                {
                    action(item);
                }
            }
        }

        /// <summary>
        /// Reverses the order of the items by moving them, so each move is tracked.
        /// </summary>
        /// <param name="restoreOrderProperty">
        /// False, as its caller passes it: the job pages keep their OrderIndex, so a later
        /// reorder by OrderIndex restores the former order.
        /// </param>
        public void ReverseCollection(bool restoreOrderProperty)
        {
            for (int i = 0; i < Count - 1; i++)
            {
                Move(Count - 1, i);
            }
        }

        #endregion

        #endregion
    }
}
