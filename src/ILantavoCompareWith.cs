namespace De.Lantavo.Common
{
    /// <summary>
    /// Orders an object against another one, like <see cref="System.IComparable{T}"/>.
    /// </summary>
    public interface ILantavoCompareWith<in T>
    {
        /// <summary>
        /// Less than zero, zero or greater than zero when this object sorts before, with or after <paramref name="other"/>.
        /// </summary>
        int CompareWith(T other);
    }
}
