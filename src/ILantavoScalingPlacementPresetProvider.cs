namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Scaling placement presets, looked up by the unitary scaling and placement settings.
    /// </summary>
    public interface ILantavoScalingPlacementPresetProvider : ILantavoListEntryProvider<LantavoScalingPlacementPreset>
    {
        /// <summary>
        /// Gets the first active preset of the user that matches both settings, or null.
        /// </summary>
        LantavoScalingPlacementPreset FindActiveListEntryByUserSidAndSetting(string userSid, LantavoUnitaryScalingSetting scalingSetting, LantavoUnitaryPlacementSetting placementSetting);
    }
}
