namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon of a PostScript preset.
    /// </summary>
    public enum LantavoPsPresetIconKey
    {
    }
}
