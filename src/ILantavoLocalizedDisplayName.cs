namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A display name that can be changed.
    /// </summary>
    public interface ILantavoLocalizedDisplayName
    {
        string DisplayName { get; set; }
    }
}
