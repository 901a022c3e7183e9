namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon of a file-format output preset.
    /// </summary>
    public enum LantavoOutputFileTypeIconKey
    {
        Unspecified,
        Pdf,
        Hpgl,
        Cgm,
        Ddf,
        Tiff,
        Raw
    }
}
