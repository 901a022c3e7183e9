namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Explanation shown with one result of a simple check, for example what to do when the check
    /// failed.
    /// </summary>
    public class LantavoSimpleCheckResultInformation : ILantavoLocalizedDisplayNameReadOnly
    {
        #region constructor(s)

        public LantavoSimpleCheckResultInformation(string displayName, string localizationKey)
        {
            DisplayName = displayName;
            LocalizationKey = localizationKey;
        }

        #endregion

        #region ILantavoLocalizedDisplayNameReadOnly

        public string DisplayName { get; }

        public string LocalizationKey { get; }

        #endregion
    }
}
