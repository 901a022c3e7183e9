namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Narrows the two-setting lookups to a pair of settings on top of the single-setting provider;
    /// the pair's type parameters are contravariant, so a provider over a base setting type serves
    /// derived ones (TSetting1 stays invariant like in the base interface).
    /// </summary>
    public interface ILantavoListEntryProvider<T, TSetting1, in TSetting2A, in TSetting2B>
        : ILantavoListEntryProvider<T, TSetting1>
        where T : ILantavoListEntry
    {
        /// <summary>
        /// Liefert den ersten "aktiven" Eintrag mit dem gegebenen Setting (wenn include-All true ist, auch mit All) zurück
        /// </summary>
        /// <param name="settingA">Ein Setting</param>
        /// <param name="settingB">Ein zweites Setting</param>
        T FindActiveListEntryBySetting(TSetting2A settingA, TSetting2B settingB);
        /// <summary>
        /// Same lookup restricted to entries visible to the given user SID.
        /// </summary>
        T FindActiveListEntryByUserSidAndSetting(string userSid, TSetting2A settingA, TSetting2B settingB);
    }
}
