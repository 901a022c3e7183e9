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
        /// Compares the content only (what makes two entries the same for a user).
        /// </summary>
        bool ContentEquals(ILantavoListEntry other);
    }
}
