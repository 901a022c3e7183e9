namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// List of the technical label presets. Handed in by the caller.
    /// </summary>
    public interface ILantavoTechnicalLabelPresetProvider : ILantavoListEntryProvider<LantavoTechnicalLabelPreset>
    {
    }
}
