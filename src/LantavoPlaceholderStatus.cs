namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Holds information of the status of the <see cref="LantavoPlaceholder{T}"/>.
    /// </summary>
    public enum LantavoPlaceholderStatus
    {
        /// <summary>
        /// Reference resolving is not pending
        /// </summary>
        Normal,

        /// <summary>
        /// Reference resolving is pending
        /// </summary>
        Pending,

        /// <summary>
        /// Reference resolving caused an exception.
        /// </summary>
        Error
    }
}
