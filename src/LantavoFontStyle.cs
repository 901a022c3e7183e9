namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Style of a font. ParseFontProperty looks for the member names in a font string, so they
    /// are the words such a string uses. It takes the first member in this order whose name occurs,
    /// so Normal comes last and "Bold Italic Normal" gives Italic.
    /// </summary>
    public enum LantavoFontStyle
    {
        Italic,
        Normal
    }
}
