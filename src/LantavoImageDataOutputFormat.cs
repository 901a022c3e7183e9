namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Format of an output file.
    /// </summary>
    public enum LantavoImageDataOutputFormat
    {
        None,
        Pdf,
        PlotterSpecificFormat,
        Cgm,
        Ddf,
        Tiff,
        Raw
    }
}
