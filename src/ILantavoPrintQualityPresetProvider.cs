namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Adds lookups keyed by a print quality setting plus the print mode, given either as a subset
    /// or as a numeric tag.
    /// </summary>
    public interface ILantavoPrintQualityPresetProvider
        : ILantavoListEntryProvider<LantavoPrintQualityPreset>
    {

        /// <summary>
        /// Liefert den ersten "aktiven" Eintrag mit dem gegebenen Setting
        /// </summary>
        /// <param name="setting">Ein Setting</param>
        LantavoPrintQualityPreset FindActiveListEntryBySetting(
            LantavoPrintQualitySetting setting, LantavoPrintModeSubset printModeSubset);

        /// <summary>
        /// Liefert den ersten "aktiven" Eintrag mit dem gegebenen Setting
        /// </summary>
        /// <param name="setting">Ein Setting</param>
        LantavoPrintQualityPreset FindActiveListEntryBySetting(
            LantavoPrintQualitySetting setting, int printModeTag);

        /// <summary>
        /// Liefert den ersten "aktiven" Eintrag mit dem gegebenen Setting
        /// </summary>
        /// <param name="setting">Ein Setting</param>
        LantavoPrintQualityPreset FindActiveListEntryBySetting(
            LantavoUnitaryPrintQualitySetting setting, LantavoPrintModeSubset printModeSubset);

        /// <summary>
        /// Liefert den ersten "aktiven" Eintrag mit dem gegebenen Setting
        /// </summary>
        /// <param name="setting">Ein Setting</param>
        LantavoPrintQualityPreset FindActiveListEntryBySetting(
            LantavoUnitaryPrintQualitySetting setting, int printModeTag);


        /// <summary>
        /// User-scoped variants of the lookups above, with the same four setting and print-mode
        /// combinations.
        /// </summary>
        LantavoPrintQualityPreset FindActiveListEntryByUserSidAndSetting(
            string userSid,
            LantavoPrintQualitySetting setting,
            LantavoPrintModeSubset printModeSubset);

        LantavoPrintQualityPreset FindActiveListEntryByUserSidAndSetting(
            string userSid,
            LantavoPrintQualitySetting setting,
            int printModeTag);

        LantavoPrintQualityPreset FindActiveListEntryByUserSidAndSetting(
            string userSid,
            LantavoUnitaryPrintQualitySetting setting,
            LantavoPrintModeSubset printModeSubset);

        LantavoPrintQualityPreset FindActiveListEntryByUserSidAndSetting(
            string userSid,
            LantavoUnitaryPrintQualitySetting setting,
            int printModeTag);
    }
}
