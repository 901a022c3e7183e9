using System;
using System.Collections.Generic;

namespace De.Lantavo.Common
{
    /// <summary>
    /// Compares objects by a key taken from each of them (e.g. their id).
    /// </summary>
    /// <typeparam name="T">Type of the compared objects.</typeparam>
    /// <typeparam name="TKey">Type of the key.</typeparam>
    public class LantavoTransformationComparer<T, TKey> : IEqualityComparer<T>
    {
        private readonly Func<T, TKey> _transformation;

        /// <summary>
        /// Creates a comparer that compares the keys <paramref name="transformation"/> takes from the objects.
        /// </summary>
        public LantavoTransformationComparer(Func<T, TKey> transformation)
        {
            _transformation = transformation;
        }

        /// <summary>
        /// Two nulls are equal; null and an object are not; otherwise the keys decide.
        /// </summary>
        public bool Equals(T x, T y)
        {
            if (x == null || y == null)
            {
                return x == null && y == null;
            }

            return EqualityComparer<TKey>.Default.Equals(_transformation(x), _transformation(y));
        }

        public int GetHashCode(T obj)
        {
            if (obj == null)
            {
                return 0;
            }

            var key = _transformation(obj);
            return key == null ? 0 : key.GetHashCode();
        }
    }
}
