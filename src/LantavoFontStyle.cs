namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Style of a font. ParseFontProperty looks for the member names in a font string, so they
    /// are the words such a string uses.
    /// </summary>
    public enum LantavoFontStyle
    {
        Normal,
        Italic
    }
}
