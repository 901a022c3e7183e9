namespace De.Lantavo.Common
{
    /// <summary>
    /// Copies the values of another object into this one.
    /// </summary>
    public interface ILantavoUpdateFrom<in T>
    {
        /// <summary>
        /// Takes over the values of <paramref name="other"/>.
        /// </summary>
        void UpdateFrom(T other);
    }
}
