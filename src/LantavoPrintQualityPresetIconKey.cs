namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon of a print-quality preset.
    /// </summary>
    public enum LantavoPrintQualityPresetIconKey
    {
    }
}
