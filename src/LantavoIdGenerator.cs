using System.Threading;

namespace De.Lantavo.Common
{
    /// <summary>
    /// Hands out new ids, counting up separately for each entity type. 0 (and below) stands for
    /// "no id yet": FixTemporaryIdsOnObjectGraph asks for a new id then.
    /// </summary>
    public static class LantavoIdGenerator
    {
        /// <summary>
        /// Returns the next id for entities of type <typeparamref name="T"/> (1, 2, 3, ...). Thread safe.
        /// </summary>
        public static long GenerateNewInt64<T>()
        {
            return Interlocked.Increment(ref Counter<T>.LastId);
        }

        private static class Counter<T>
        {
            internal static long LastId;
        }
    }
}
