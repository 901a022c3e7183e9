namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Stretch of a font. ParseFontProperty looks for the member names in a font string, so they
    /// are the words such a string uses.
    /// </summary>
    public enum LantavoFontStretch
    {
        Normal
    }
}
