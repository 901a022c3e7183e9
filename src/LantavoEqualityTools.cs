using System;
using System.Collections.Generic;
using System.Linq;

namespace De.Lantavo.Common
{
    /// <summary>
    /// Provides some methods for comparison or support them.
    /// </summary>
    public static class LantavoEqualityTools
    {
        /// <summary>
        /// Returns whether two binary values are equal
        /// </summary>
        /// <param name="binaryValue1">
        /// First value to compare to.
        /// </param>
        /// <param name="binaryValue2">
        /// Second value to compare to.
        /// </param>
        /// <returns>
        /// True if the binary values are equal
        /// </returns>
        public static bool BinaryEquals(IList<byte> binaryValue1, IList<byte> binaryValue2)
        {
            // Two null lists count as equal, and so does the same list passed twice.
            if (ReferenceEquals(binaryValue1, binaryValue2))
            {
                return true;
            }

            if (ReferenceEquals(binaryValue1, null) ||
                ReferenceEquals(binaryValue2, null))
            {
                return false;
            }

            // Comparing lengths first makes the loop below index safely into both lists.
            if (binaryValue1.Count != binaryValue2.Count)
            {
                return false;
            }

            for (int i = 0; i < binaryValue1.Count; i++)
            {
                if (binaryValue1[i] != binaryValue2[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares two <see cref="IList{T}"/>-Instances item wise to check for content equality
        /// </summary>
        /// <typeparam name="T">
        /// Type type of the collections items
        /// </typeparam>
        /// <param name="collection">
        /// This collection.
        /// </param>
        /// <param name="other">
        /// Other collection
        /// </param>
        /// <param name="ignoreId">
        /// Indicates that the ValueEqauls method should ignore LANTAVO-Entity <see cref="ILantavoEntityId">id</see>s when comparing relevant data
        /// </param>
        /// <returns>
        /// true if the contents of the collections are equals, otherwise false
        /// </returns>
        public static bool ValueEqualsItemWise<T>(this IList<T> collection, IList<T> other, bool ignoreId)
           where T : ILantavoValueEquatable<T>
        {
            // A null receiver is a caller error and throws, but a null other only yields false, so
            // the two arguments are not symmetric.
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(collection, other))
            {
                return true;
            }

            if (collection.Count != other.Count)
            {
                return false;
            }

            for (int i = 0; i < collection.Count; i++)
            {
                // first compare whether both entries are either null or not
                if (collection[i] == null ? other[i] != null : !collection[i].ValueEquals(other[i], ignoreId))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This method tries to retrieve and return an existing object with the id of the given <paramref name="other"/> object passed.<br/>
        /// If there is an object with the given id, it will be initialized by the calling <paramref name="other"/> object and the initialized object is returned.<br/>
        /// If there is no object with the given id, the other object is returned.
        /// </summary>
        /// <typeparam name="T">
        /// Type of the objects
        /// </typeparam>
        /// <param name="instance">
        /// Object before receiving update via service
        /// </param>
        /// <param name="other">
        /// New object to initialize, if existing object has the same id.
        /// </param>
        /// <param name="comparer">
        /// The comparer that tells whether both objects are the same entity (e.g. an IdComparer).
        /// </param>
        /// <param name="actionWhenRemoved">
        /// This actions will be called on objects, which are not provided anymore
        /// </param>
        /// <returns>
        /// The initialized <paramref name="instance"/> if the ids match, otherwise the <paramref name="other"/> object.
        /// </returns>
        public static T GetValueEqualized<T>(
           T instance,
           T other,
           IEqualityComparer<T> comparer,
           Action<object> actionWhenRemoved)
           where T : class, ILantavoValueEqualizable<T>
        {
            // With no previous instance, the incoming object is taken as-is and nothing is
            // reported removed.
            if (instance == null)
            {
                return other;
            }
            
            // A missing or differently identified incoming object replaces the old one. The old
            // one is passed to actionWhenRemoved, which must not be null here.
            if (other == null || !comparer.Equals(other, instance))
            {
                actionWhenRemoved(instance);
                return other;
            }
            
            // When the ids match, the existing instance is kept and updated in place, so
            // references held elsewhere stay valid.
            instance.ValueEqualizeTo(other, actionWhenRemoved);
            return instance;        
        }
    }
}
