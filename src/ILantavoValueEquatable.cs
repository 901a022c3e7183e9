/*
 * Compares by value with another object, optionally ignoring its id; contravariant in the compared
 * type.
 */
namespace De.Lantavo.Common
{
    public interface ILantavoValueEquatable<in T>
    {
        bool ValueEquals(T other, bool ignoreId);
    }
}
