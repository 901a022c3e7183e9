namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// List of the PostScript presets, looked up by id or by a PostScript setting (with or without
    /// the user SID). Handed in by the caller.
    /// </summary>
    public interface ILantavoPsPresetProvider : ILantavoListEntryProvider<LantavoPsPreset, LantavoPsSetting>
    {
    }
}
