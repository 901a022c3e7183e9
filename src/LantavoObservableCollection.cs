using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// An <see cref="ObservableCollection{T}"/> that can take several items at once.
    /// </summary>
    /// <typeparam name="T">Type of the items.</typeparam>
    public class LantavoObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Adds the items one after the other (each raises its CollectionChanged).
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }
    }
}
