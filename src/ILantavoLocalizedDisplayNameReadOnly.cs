namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A display name together with the key it is localized by.
    /// </summary>
    public interface ILantavoLocalizedDisplayNameReadOnly
    {
        string DisplayName { get; }

        string LocalizationKey { get; }
    }
}
