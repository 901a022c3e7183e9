namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// An entry of a list offered by an <see cref="ILantavoListEntryProvider{T}"/> (presets, tags).
    /// </summary>
    public interface ILantavoListEntry : ILantavoIdAndTagType, ILantavoLocalizedDisplayNameReadOnly
    {
        bool IsActive { get; }

        bool IsVisible { get; }

        bool IsPrivate { get; }

        bool IsInUse { get; }

        int Order { get; }

        string UserSid { get; }

        /// <summary>
        /// Compares the values; <paramref name="ignoreIsActive"/> leaves IsActive and Order out.
        /// </summary>
        bool ValueEquals(ILantavoListEntry other, bool ignoreId, bool ignoreIsActive);

        /// <summary>
        /// Compares the content only (what makes two entries the same for a user).
        /// </summary>
        bool ContentEquals(ILantavoListEntry other);

        /// <summary>
        /// Copies the content of <paramref name="sourceEntry"/>; false when nothing was copied.
        /// </summary>
        bool CopyContentFrom(ILantavoListEntry sourceEntry, bool ignoreId);
    }
}
