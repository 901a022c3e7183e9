namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// List of the HPGL presets, looked up by id or by an HPGL setting (with or without the user
    /// SID). Handed in by the caller.
    /// </summary>
    public interface ILantavoHpglPresetProvider : ILantavoListEntryProvider<LantavoHpglPreset, LantavoHpglSetting>
    {
    }
}
